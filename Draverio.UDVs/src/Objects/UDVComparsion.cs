/*
 * Represents a boolean value computed by comparing two typed operands with one of six relational
 * operators. The comparison can be built in code or parsed from an operator string and operand
 * strings by ParseComparsion. The result is worked out again on each read of Value through
 * IComparable<T>.CompareTo, so nothing is cached. The operand setters move PropertyChanged
 * subscriptions from the old operand to the new one, so a "Value" change on either operand is
 * raised again as this object's own "Value" change and listeners can chain comparisons on other
 * values. Equals, GetHashCode and Clone all work over the same three pieces of state: the operator
 * and the two operands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Draverio.Common.UDVs.Objects;


namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// UDV的比较类。
    /// 用于进行UDV的比较。
    /// </summary>
    public class UDVComparsion<T> : IUDVComparsion<T> where T : IComparable<T>
    {
        // ----------------------------

        /// <summary>
        /// 从字符串解析工具函数
        /// </summary>
        /// <param name="op"></param>
        /// <param name="opands"></param>
        /// <returns></returns>
        public static IUDVValue<bool> ParseComparsion(string op, IList<string> opands)
        {
            // An operator string that matches none of the six cases does not fail; it leaves
            // Operator at the enum's default value, so the result still evaluates with that
            // operator.
            UDVComparsion<T> ret = new UDVComparsion<T>();
            switch (op)
            {
                case "==":
                    ret.Operator = Enum_UDVComparsion.Equal;
                    break;
                case "!=":
                    ret.Operator = Enum_UDVComparsion.NotEqual;
                    break;
                case ">":
                    ret.Operator = Enum_UDVComparsion.Greator;
                    break;
                case "<":
                    ret.Operator = Enum_UDVComparsion.Less;
                    break;
                case ">=":
                    ret.Operator = Enum_UDVComparsion.NotLess;
                    break;
                case "<=":
                    ret.Operator = Enum_UDVComparsion.NotGreator;
                    break;
            }
            // Operands are optional: with an empty list both stay null and Value reads false, and
            // any entries beyond the second are ignored.
            if (opands.Count() > 0)
            {
                ret.Operand0 = UDVValue<T>.Parse(opands[0]);
            }
            if (opands.Count() > 1)
            {
                ret.Operand1 = UDVValue<T>.Parse(opands[1]);
            }
            return ret;
        }

        /// <summary>
        /// 输出 [T][Operand0]==[Operand1]
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Starts from "==" so an operator outside the six cases still prints as an equality;
            // the symbols match the ones ParseComparsion accepts, so the printed operator parses
            // back to the same member.
            string oper = "==";
            switch (this.Operator)
            {
                case Enum_UDVComparsion.Equal:
                    oper = "==";
                    break;
                case Enum_UDVComparsion.NotEqual:
                    oper = "!=";
                    break;
                case Enum_UDVComparsion.Less:
                    oper = "<";
                    break;
                case Enum_UDVComparsion.Greator:
                    oper = ">";
                    break;
                case Enum_UDVComparsion.NotLess:
                    oper = ">=";
                    break;
                case Enum_UDVComparsion.NotGreator:
                    oper = "<=";
                    break;
            }
            // The type part is the short type name, such as Int32, and a null operand prints as
            // empty brackets.
            return string.Format("[{0}][{1}]{2}[{3}]",
                typeof(T).Name, this.Operand0, oper, this.Operand1);
        }

        /// <summary>
        /// 判定全等。
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so a derived class, or a comparison over a
            // different T, never equals this one even when operator and operands match.
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            UDVComparsion<T> objm = (UDVComparsion<T>)obj;
            
            // 判定属性。
            if (this.Operator != objm.Operator)
            {
                return false;
            }
            // A null operand is equal only to null; two non-null operands are compared with their
            // own Equals, so operand equality is whatever the IUDVValue<T> implementation defines.
            if (this.Operand0 == null && objm.Operand0 != null)
            {
                return false;
            }
            if (this.Operand0 != null && objm.Operand0 == null)
            {
                return false;
            }
            if (this.Operand0 != null && objm.Operand0 != null)
            {
                if (object.Equals(this.Operand0, objm.Operand0) == false)
                {
                    return false;
                }
            }
            if (this.Operand1 == null && objm.Operand1 != null)
            {
                return false;
            }
            if (this.Operand1 != null && objm.Operand1 == null)
            {
                return false;
            }
            if (this.Operand1 != null && objm.Operand1 != null)
            {
                if (object.Equals(this.Operand1, objm.Operand1) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 设定哈希模板。
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR means a null operand adds nothing and swapping the operands leaves the hash
            // unchanged. This stays consistent with Equals, which needs equal operands and
            // operator. The hash follows mutable state, so changing an operand or the operator
            // while the object is a hash set member or dictionary key moves it to a different
            // bucket.
            int hash = 0;
            if (this.Operand0 != null)
            {
                hash ^= this.Operand0.GetHashCode();
            }
            if (this.Operand1 != null)
            {
                hash ^= this.Operand1.GetHashCode();
            }
            hash ^= this.Operator.GetHashCode();
            return hash;
        }

        // ----------------------------

        /// <summary>
        /// 第一个操作数。
        /// </summary>
        IUDVValue<T> operand0;
        /// <summary>
        /// 第一个操作数。
        /// </summary>
        public IUDVValue<T> Operand0
        {
            set
            {
                // Routed through _SetOperand0 so the event subscription moves from the old operand
                // to the new one.
                this._SetOperand0(value);
            }
            get
            {
                return this.operand0;
            }
        }

        /// <summary>
        /// 第一个操作数。
        /// </summary>
        IUDVValue IUDVComparsion.Operand0
        {
            get
            {
                return this.Operand0;
            }
            set
            {
                // A value that isn't an IUDVValue<T> throws InvalidCastException here; null passes
                // the cast and clears the operand.
                this.Operand0 = (IUDVValue<T>)value;
            }
        }

        /// <summary>
        /// 第二个操作数。
        /// </summary>
        IUDVValue<T> operand1;
        /// <summary>
        /// 第二个操作数。
        /// </summary>
        public IUDVValue<T> Operand1
        {
            set
            {
                this._SetOperand1(value);
            }
            get
            {
                return this.operand1;
            }
        }

        /// <summary>
        /// 第二个操作数。
        /// </summary>
        IUDVValue IUDVComparsion.Operand1
        {
            get
            {
                return this.Operand1;
            }
            set
            {
                // Same cast rule as the Operand0 interface setter: a wrong type throws and null
                // clears.
                this.Operand1 = (IUDVValue<T>)value;
            }
        }

        /// <summary>
        /// 运算符。
        /// </summary>
        Enum_UDVComparsion oper;
        /// <summary>
        /// 运算符。
        /// </summary>
        public Enum_UDVComparsion Operator
        {
            set
            {
                // Raises "Value" as well, because the computed result depends on the operator;
                // there is no equality check, so assigning the same operator still notifies.
                this.oper = value;
                this.IvProp("Operator");
                this.IvProp("Value");
            }
            get
            {
                return this.oper;
            }
        }

        /// <summary>
        /// UDV值
        /// </summary>
        protected void _SetOperand0(IUDVValue<T> value)
        {
            // Unsubscribing from the previous operand first stops a replaced operand from
            // forwarding its changes here and from holding a reference to this object through the
            // handler. Only "Operand0" is raised, not "Value".
            if (operand0 != null)
            {
                operand0.PropertyChanged -= OnOperand0PropertyChanged;
            }
            this.operand0 = value;
            if (operand0 != null)
            {
                operand0.PropertyChanged += OnOperand0PropertyChanged;
            }
            this.IvProp("Operand0");
        }

        /// <summary>
        /// UDV值
        /// </summary>
        protected void _SetOperand1(IUDVValue<T> value)
        {
            if (operand1 != null)
            {
                operand1.PropertyChanged -= OnOperand1PropertyChanged;
            }
            this.operand1 = value;
            if (operand1 != null)
            {
                operand1.PropertyChanged += OnOperand1PropertyChanged;
            }
            this.IvProp("Operand1");
        }

        // ----------------------------

        /// <summary>
        /// UDV值
        /// </summary>
        public bool Value
        {
            get
            {
                // 判定操作数是否足够。
                if (operand0 == null || operand1 == null)
                {
                    // A missing operand makes every operator, NotEqual included, read false.
                    return false;
                }

                // Each case uses only the sign of CompareTo. For T int with operand values 3 and 5
                // the result is negative, so Less, NotGreator and NotEqual read true and the other
                // three read false.
                switch (this.oper)
                {
                    case Enum_UDVComparsion.Equal:
                        // operand0 == operand1
                        return operand0.Value.CompareTo(operand1.Value) == 0;

                    case Enum_UDVComparsion.NotEqual:
                        // operand0 != operand1
                        return operand0.Value.CompareTo(operand1.Value) != 0;

                    case Enum_UDVComparsion.Less:
                        // operand0 < operand1
                        return operand0.Value.CompareTo(operand1.Value) < 0;

                    case Enum_UDVComparsion.Greator:
                        // operand0 > operand1
                        return operand0.Value.CompareTo(operand1.Value) > 0;

                    case Enum_UDVComparsion.NotLess:
                        // operand0 >= operand1
                        return operand0.Value.CompareTo(operand1.Value) >= 0;

                    case Enum_UDVComparsion.NotGreator:
                        // operand0 <= operand1
                        return operand0.Value.CompareTo(operand1.Value) <= 0;

                    // An operator value outside the six members reads false.
                    default:
                        break;
                }
                return false;
            }
            set
            {
                // A write does nothing unless both operands exist.
                if (operand0 == null || operand1 == null)
                {
                    return;
                }

                // Only Equal is writable: it copies operand1's value into operand0 and ignores the
                // bool being assigned, so even assigning false turns 3 == 5 into 5 == 5. If
                // operand0 raises a "Value" change for this, it reaches this object's listeners
                // through OnOperand0PropertyChanged.
                switch (this.oper)
                {
                    case Enum_UDVComparsion.Equal:
                        // operand0 == operand1
                        operand0.Value = operand1.Value;
                        break;

                    // Every other operator ignores the assignment.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// UDV值
        /// </summary>
        object IUDVValue.Value
        {
            get
            {
                return this.Value;
            }
            // Writes through the non-generic interface are discarded, unlike the generic Value
            // setter, which acts for Equal.
            set
            {
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public IUDVValue<bool> Clone()
        {
            // Operands are copied through their own Clone, so the copy shares no operand instance
            // with this one and subscribes to its own copies. PropertyChanged subscribers are not
            // carried over to the new instance.
            return new UDVComparsion<T>()
            {
                Operand0 = (this.Operand0 == null) ? null : this.Operand0.Clone(),
                Operand1 = (this.Operand1 == null) ? null : this.Operand1.Clone(),
                Operator = this.Operator,
            };
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        IUDVValue IUDVValue.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// 属性变化事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 设定属性
        /// </summary>
        /// <param name="name">属性名</param>
        protected void IvProp(string name)
        {
            // Invoking only when a handler is attached avoids calling a null delegate.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Operand0的属性更新。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOperand0PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only "Value" changes are passed on, and other property names from the operand are
            // dropped; both handlers raise the same "Value" event, so listeners can't tell which
            // side changed.
            if (e.PropertyName.Equals("Value"))
            {
                IvProp("Value");
            }
        }

        /// <summary>
        /// Operand1的属性更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOperand1PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                IvProp("Value");
            }
        }
    }
}
