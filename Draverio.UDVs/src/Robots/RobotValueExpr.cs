/*
 * Parses text of the form y=<expression in x> into a tree of expression objects and evaluates the
 * leaf nodes. Parse checks and strips the prefix, then ParseRight works recursively: one scan
 * finds the outer wrapping parentheses and the top-level operator to split at, a second scan cuts
 * the text there, and each part is parsed again. The result is RobotOperExpr nodes over
 * RobotInputExpr and RobotConstExpr leaves. Through GetOperatorPriotiry, + and - split before *
 * and /, and among equals the last one splits, so chains group from the left.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Draverio.UDVs.Robots
{
    using Common;
    using Interfaces.Robots;


    /// <summary>
    /// 机械臂值表达式
    /// 表达式不支持if等分支运算
    /// </summary>
    public abstract class RobotValueExpr : IRobotValueExpr
    {

        /// <summary>
        /// 阅读表达式
        /// 如果输入不合法则报错
        /// </summary>
        /// <param name="text">表达式文本</param>
        /// <returns>表达式对象</returns>
        public static RobotValueExpr Parse(string text)
        {
            // Null or empty input is rejected before trimming; whitespace-only text passes this
            // check and fails the prefix test instead.
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("输入为空");
            }
            text = text.Trim();
            // The prefix is matched case-insensitively, so Y= is accepted, but no whitespace may
            // sit between y and =.
            if (!text.StartsWith("y=", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new ArgumentException("开头必须是y=。");
            }
            // The two prefix characters are dropped and the rest is trimmed, so "y= x+1" hands
            // "x+1" to ParseRight.
            text = text.SafeSub(2).Trim();
            return ParseRight(text);
        }

        /// <summary>
        /// 阅读=右方的表达式
        /// </summary>
        /// <param name="text">表达式文本</param>
        /// <returns>表达式对象</returns>
        public static RobotValueExpr ParseRight(string text)
        {
            // div is the current bracket depth. dep is the smallest depth at which any non-blank,
            // non-bracket character appears, with 10000 meaning none yet. val is true while a
            // top-level value is still expected, and op and opPos record the operator chosen for
            // the split.
            int div = 0; // 用于处理括号
            int dep = 10000;
            bool val = true;
            char? op = null;
            int opPos = -1;
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("输入为空");
            }
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                switch (c)
                {
                // Whitespace is skipped and changes neither depth nor val.
                case '\t': case '\n': case '\r':
                case ' ':
                    continue;
                case '(':
                    div++; // 增加括号记录
                    continue;
                case ')':
                    // The depth dropping below zero means a ) with no matching (.
                    if (--div < 0) // 处理括号时，左括号增加记录，右括号减少记录
                    {
                        throw new ArgumentException("左括号丢失。");
                    }
                    if (div == 0) // 当括号闭合时相当于结束一个表达式段
                    {
                        // At depth 0 a closed group counts as one value, so it is legal only where
                        // a value is expected; "x(1)" throws here because x already supplied the
                        // value.
                        if (!val)
                        {
                            throw new ArgumentException("缺少运算符。");
                        }
                        val = false; // 括号闭合视为子表达式结束
                    }
                    continue;
                case '+': case '-': case '*': case '/':
                    // Operators also count toward dep, so in "(x)+(y)" the + at depth 0 keeps dep
                    // at 0 and the outer brackets are not stripped.
                    dep = Math.Min(dep, div);
                    if (div > 0) // 当括号大于0时运算符作为子表达式的一部分
                    {
                        continue;
                    }
                    if (val) // 连续运算符异常，除非是负号。
                    {
                        // A - where a value is expected is a unary minus: it is skipped here and
                        // peeled off later in the else branch, while +, * or / in that place
                        // throw.
                        if (c != '-')
                        {
                            throw new ArgumentException("缺少子表达式。");
                        }
                        continue;
                    }
                    // Only top-level binary operators reach this line; op ends up as the one with
                    // the highest priority number, and on a tie the last one is kept.
                    if (GetOperatorPriotiry(c) >= GetOperatorPriotiry(op))
                    {
                        op = c;
                        opPos = i;
                    }
                    // After a binary operator a value is expected again, which is how a following
                    // - is recognised as unary.
                    val = true;
                    continue;
                default:
                    break;
                }
                // Any other character belongs to an operand; at top level it marks a value as
                // present.
                dep = Math.Min(dep, div);
                if (div <= 0) // 当括号大于0时子表达式仍未结束
                {
                    val = false;
                }
            }
            if (div > 0) // 记录没有闭合
            {
                throw new ArgumentException("右括号丢失。");
            }
            if (dep > 0)
            {
                // A dep above 0 means every operand and operator sits inside at least that many
                // brackets, so the text is treated as wrapped. For "((x+1))" dep is 2, and the
                // call gets start 2 and length 7 - 4 = 3, which hands "x+1" to the next parse.
                return ParseRight(text.SafeSub(dep, text.Length - dep * 2).Trim());
            }
            if (op.HasValue)
            {
                // 运算符处理时从左往右算
                List<RobotValueExpr> subs = new List<RobotValueExpr>();
                // Second pass: p is where the current part starts, and depth and val are tracked
                // again so that unary minus signs and operators inside brackets are not taken as
                // the split point.
                int p = 0;
                string subtext = string.Empty;
                val = true;
                div = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    switch (c)
                    {
                    case '\t': case '\n': case '\r':
                    case ' ':
                        // 空格直接略过减少处理
                        continue;
                    // A bracket counts as a value here, so a - right after ) is treated as binary.
                    case '(':
                        div++;
                        val = false;
                        continue;
                    case ')':
                        div--;
                        val = false;
                        continue;
                    case '+': case '-': case '*': case '/':
                        // Operators inside brackets and unary minus signs are passed over without
                        // splitting.
                        if (div > 0 || val)
                        {
                            continue;
                        }
                        // The text is split only at the position of the chosen operator; for
                        // "x+2*3" the parts are "x" and "2*3".
                        if (i == opPos && p < i)
                        {
                            subtext = text.SafeSub(p, i - p).Trim();
                            if (string.IsNullOrEmpty(subtext))
                            {
                                throw new ArgumentException("缺少子表达式。");
                            }
                            subs.Add(ParseRight(subtext));
                            p = i + 1;
                        }
                        val = true;
                        continue;
                    default:
                        break;
                    }
                    if (div <= 0) // 当括号大于0时子表达式仍未结束
                    {
                        val = false;
                    }
                }
                // If the chosen operator was the last character, p ends past the text, so "x+"
                // throws here.
                if (p >= text.Length) // 不允许末尾为运算符
                {
                    throw new ArgumentException("缺少子表达式。");
                }
                // The text after the split point becomes the right operand. For "x-2-3" the last -
                // is chosen, the parts are "x-2" and "3", and the result is Sub(Sub(x,2),3).
                subtext = text.SafeSub(p).Trim();
                if (string.IsNullOrEmpty(subtext))
                {
                    throw new ArgumentException("缺少子表达式。");
                }
                subs.Add(ParseRight(subtext));
                Enum_RobotOper e = Enum_RobotOper.Add;
                switch (op)
                {
                case '+':
                    e = Enum_RobotOper.Add;
                    break;
                case '-':
                    e = Enum_RobotOper.Sub;
                    break;
                case '*':
                    e = Enum_RobotOper.Mul;
                    break;
                case '/':
                    e = Enum_RobotOper.Div;
                    break;
                default:
                    throw new ArgumentException("非法运算符：" + op);
                }
                // Operands are added left part first, then right, keeping the order of the text.
                RobotOperExpr oper = new RobotOperExpr(e);
                foreach (RobotValueExpr sub in subs)
                {
                    oper.Subs.Add(sub);
                }
                return oper;
            }
            else
            {
                // With no top-level operator, leading minus signs are counted and each one flips
                // neg.
                int minus_cnt = 0;
                bool neg = false;
                for (; minus_cnt < text.Length && text[minus_cnt] == '-'; minus_cnt++)
                {
                    neg = !neg;
                }
                // Text made only of minus signs, such as "-", has no operand left.
                if (minus_cnt >= text.Length)
                {
                    throw new ArgumentException("表达式不合法");
                }
                if (minus_cnt > 0)
                {
                    // The rest is parsed on its own. An odd count wraps it in one Inv node and an
                    // even count drops the signs, so "--x" is just x and "-2" becomes Inv over the
                    // constant 2 rather than a negative constant.
                    RobotValueExpr expr = ParseRight(text.SafeSub(minus_cnt));
                    if (neg)
                    {
                        // The collection initializer adds expr to the Subs list that the new node
                        // already holds.
                        return new RobotOperExpr(Enum_RobotOper.Inv) { Subs = { expr } };
                    }
                    return expr;
                }
                // Only x or X stands for the input; any other name fails below.
                if (text.Equals("x", StringComparison.CurrentCultureIgnoreCase))
                {
                    return new RobotInputExpr();
                }
                else
                {
                    // double.TryParse without a culture argument follows the current culture, so
                    // the accepted decimal separator depends on the machine's settings.
                    if (double.TryParse(text, out double value))
                    {
                        return new RobotConstExpr(value);
                    }
                    else
                    {
                        throw new ArgumentException("表达式不合法");
                    }
                }
            }
        }

        /// <summary>
        /// 从两个运算符中获取优先级更高的运算符。
        /// 运算符不区分方向。
        /// </summary>
        /// <param name="o0">运算符0。</param>
        /// <param name="o1">运算符1。</param>
        /// <returns>优先级更高的运算符。</returns>
        protected static char? GetMoreTopOperator(char? o0, char? o1)
        {
            // Returns whichever operator has the larger priority number, and o0 on a tie; a null
            // operator has -1 and so loses to any character.
            if (GetOperatorPriotiry(o1) <= GetOperatorPriotiry(o0))
            {
                return o0;
            }
            else
            {
                return o1;
            }
        }

        /// <summary>
        /// 为运算符分配优先级数字。
        /// 乘除的优先级比加减高。
        /// </summary>
        /// <param name="o">运算符。</param>
        /// <returns>优先级数字。</returns>
        protected static int GetOperatorPriotiry(char? o)
        {
            // Lower numbers bind tighter: * and / get 0, + and - get 1, any other character gets
            // 2, and null gets -1 so that the first real operator always replaces it in
            // ParseRight.
            if (o is null)
            {
                return -1;
            }
            switch (o.Value)
            {
            case '*': case '/':
                return 0;
            case '+': case '-':
                return 1;
            default:
                return 2;
            }
        }



        /// <summary>
        /// 构造
        /// </summary>
        protected RobotValueExpr()
        {
            
        }



        /// <summary>
        /// 获取正算
        /// </summary>
        /// <param name="value">输入值</param>
        /// <returns>输出值</returns>
        public abstract double GetValue(double value);


        /// <summary>
        /// 获取反算
        /// </summary>
        /// <param name="value">输出值</param>
        /// <returns>输入值</returns>
        public abstract double GetValueBack(double value);


        /// <summary>
        /// 获取表达式参数数量。
        /// </summary>
        /// <returns>参数数量。</returns>
        public abstract int GetInputCount();

    }


    /// <summary>
    /// 机械臂输入值建模
    /// </summary>
    public class RobotInputExpr : RobotValueExpr, IRobotInputExpr
    {

        /// <summary>
        /// 构造
        /// </summary>
        public RobotInputExpr()
        {
        }

        /// <summary>
        /// 获取正算
        /// </summary>
        /// <param name="value">输入值</param>
        /// <returns>输出值</returns>
        public override double GetValue(double value)
        {
            // The input expression is x itself, so both directions pass the value through
            // unchanged.
            return value;
        }

        /// <summary>
        /// 获取反算
        /// </summary>
        /// <param name="value">输出值</param>
        /// <returns>输入值</returns>
        public override double GetValueBack(double value)
        {
            return value;
        }

        /// <summary>
        /// 获取表达式参数数量。
        /// </summary>
        /// <returns>参数数量。</returns>
        public override int GetInputCount()
        {
            // Counts the single x this leaf contributes.
            return 1;
        }
    }


    /// <summary>
    /// 机械臂常量模型。
    /// </summary>
    public class RobotConstExpr : RobotValueExpr, IRobotConstExpr
    {

        /// <summary>
        /// 构造机械臂常量模型。
        /// </summary>
        /// <param name="_value">常量值。</param>
        public RobotConstExpr(double _value)
        {
            value = _value;
        }



        /// <summary>
        /// 常量值。
        /// </summary>
        public double Value
        {
            get
            {
                return value;
            }
        }
        private double value;


        /// <summary>
        /// 获取正算。固定返回常量。
        /// </summary>
        /// <param name="value">输入值</param>
        /// <returns>输出值</returns>
        public override double GetValue(double value)
        {
            // The input is ignored, and the this. prefix selects the field over the parameter of
            // the same name.
            return this.value;
        }

        /// <summary>
        /// 获取反算。固定返回常量。
        /// </summary>
        /// <param name="value">输出值</param>
        /// <returns>输入值</returns>
        public override double GetValueBack(double value)
        {
            // The reverse direction also yields the constant, whatever output value is given.
            return this.value;
        }

        /// <summary>
        /// 获取表达式参数数量。
        /// </summary>
        /// <returns>参数数量。</returns>
        public override int GetInputCount()
        {
            // A constant uses no input.
            return 0;
        }
    }
}
