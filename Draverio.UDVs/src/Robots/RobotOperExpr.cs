/*
 * An expression node that combines its sub-expressions with one operator. GetValue evaluates
 * forward for a given input, and GetValueBack solves for the input that yields a given result.
 * GetInputCount sums the subs' counts, and a sub with a nonzero count is treated as the one
 * holding the variable; GetValueBack solves only the first such sub.
 */
using Draverio.UDVs.Interfaces.Robots;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.UDVs.Robots
{
    public class RobotOperExpr : RobotValueExpr, IRobotOperExpr
    {
        /// <summary>
        /// The initial Inv is always replaced by the constructor argument.
        /// </summary>
        private Enum_RobotOper oper = Enum_RobotOper.Inv;

        private List<IRobotValueExpr> subs;

        public RobotOperExpr(Enum_RobotOper _oper)
        {
            this.oper = _oper;
            subs = new List<IRobotValueExpr>();
        }

        #region INTERFACE

        public Enum_RobotOper Oper
        {
            get
            {
                return oper;
            }
        }

        public IList<IRobotValueExpr> Subs
        {
            get
            {
                return subs;
            }
        }

        #region EXPR

        public override double GetValue(double value)
        {
            switch (oper)
            {
                case Enum_RobotOper.Inv:
                    // With no subs, Inv and Div pass the input through unchanged; otherwise Inv
                    // negates only the first sub and ignores the rest.
                    if (subs.Count() == 0)
                    {
                        return value;
                    }

                    return -subs[0].GetValue(value);

                case Enum_RobotOper.Div:
                    if (subs.Count() == 0)
                    {
                        return value;
                    }

                    // Divides left to right: subs giving 12, 3 and 2 yield 12 / 3 / 2 = 2.
                    var result = subs[0].GetValue(value);
                    for (int i = 1; i < subs.Count(); i++)
                    {
                        result /= subs[i].GetValue(value);
                    }

                    return result;

                default:
                    // Sub takes the first sub and subtracts every later one, so subs evaluating
                    // to 5 and 2 give 5 - 2.
                    double result2 = oper == Enum_RobotOper.Mul ? 1 : 0;
                    // Since the result starts at 0 for Add and Sub and at 1 for Mul, an empty list
                    // gives 0 or 1; any other operator also returns 0.
                    for (int i = 0; i < subs.Count(); i++)
                    {
                        var sub = subs[i];
                        switch (oper)
                        {
                            case Enum_RobotOper.Add:
                                result2 += sub.GetValue(value);
                                break;

                            case Enum_RobotOper.Sub:
                                result2 += i == 0 ? sub.GetValue(value) : -sub.GetValue(value);
                                break;

                            case Enum_RobotOper.Mul:
                                result2 *= sub.GetValue(value);
                                break;

                            default:
                                break;
                        }
                    }
                    return result2;
            }

        }

        /// <summary>
        /// Undoes the constant subs, evaluating each with GetValue(0) since it has no input, then
        /// hands the remaining target to the first sub with inputs. When there is no such sub, the
        /// adjusted value is returned.
        /// </summary>
        public override double GetValueBack(double value)
        {
            if (oper == Enum_RobotOper.Inv)
            {
                if (subs.Count() == 0)
                {
                    return value;
                }

                // Neg inverts its first sub for the negated target.
                return subs[0].GetValueBack(-value);
            }

            var v = value;

            // When the variable sub is not first, the first sub is the minuend or dividend.
            bool varLater = subs.Count() > 0 && subs[0].GetInputCount() <= 0 && subs.Any(_sub => _sub.GetInputCount() != 0);

            //先做纯数运算。
            for (int i = 0; i < subs.Count(); i++)
            {
                var sub = subs[i];
                if (sub.GetInputCount() <= 0)
                {
                    switch (oper)
                    {
                        case Enum_RobotOper.Add:
                            v -= sub.GetValue(0);
                            break;

                        case Enum_RobotOper.Sub:
                            // For subs 10 and x, 10 - x = 4 gives v = 10 - 4 = 6, while with the
                            // variable first, x - 3 = 4 gives v = 4 + 3 = 7. Constants after a
                            // leading one are subtracted again: 10 - x - 2 = 4 gives v = 6 - 2 =
                            // 4.
                            v = varLater ? (i == 0 ? sub.GetValue(0) - v : v - sub.GetValue(0)) : v + sub.GetValue(0);
                            break;

                        case Enum_RobotOper.Mul:
                            v /= sub.GetValue(0);
                            break;

                        case Enum_RobotOper.Div:
                            // Division mirrors this: 12 / x = 3 gives v = 12 / 3 = 4, while x / 4
                            // = 3 gives v = 3 * 4 = 12.
                            v = varLater ? (i == 0 ? sub.GetValue(0) / v : v / sub.GetValue(0)) : v * sub.GetValue(0);
                            break;
                    }
                }
            }

            //再做含有变量的一次函数。
            foreach (var sub in subs)
            {
                // Only the first sub with inputs is solved, and any later one is skipped.
                if (sub.GetInputCount() != 0)
                {
                    return sub.GetValueBack(v);
                }
            }

            return v;
        }

        public override int GetInputCount()
        {
            return subs.Sum(_sub => _sub.GetInputCount());
        }

        #endregion EXPR

        #endregion INTERFACE
    }
}
