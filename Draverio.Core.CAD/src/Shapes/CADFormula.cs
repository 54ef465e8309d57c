/*
 * Turns a text formula in x and y into a tree of terms and evaluates that tree. Parse trims the
 * span it is given and splits it at every top-level occurrence of its loosest-binding operator. It
 * then recurses into each piece, so the result is built from constant, x, y and composite nodes
 * whose children are further parse results. Parse also merges a two-item sum or difference of a
 * bare variable and a constant into that variable's offset. GetY walks the tree with a value for x
 * and GetX with a value for y, and ToString prints the tree back as text.
 */
using Draverio.Core.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.CAD.Shapes
{
    /// <summary>
    /// Y = F(X)的算式表达
    /// </summary>
    public abstract class CADFormula
    {
        /// <summary>
        /// 编译字符串产生公式表达项
        /// </summary>
        /// <param name="text">原字符串</param>
        /// <param name="start">开始的位置</param>
        /// <param name="length">长度</param>
        /// <returns>公式表达项</returns>
        public static CADFormula Parse(string text, int start, int length)
        {
            // 删除多余的空白字符
            while (true)
            {
                // Start is an absolute index into text, not into a substring, so trimming only
                // moves start forward and shrinks length; positions carried by any
                // CompileException therefore point into the original string.
                if (length <= 0)
                {
                    break;
                }
                if (!char.IsWhiteSpace(text[start]))
                {
                    break;
                }
                start++;
                length--;
            }
            while (true)
            {
                if (length <= 0)
                {
                    break;
                }
                // The last character of the span sits at start + length - 1.
                if (!char.IsWhiteSpace(text[start + length - 1]))
                {
                    break;
                }
                length--;
            }
            // A span that is empty or only whitespace throws here. For example, in "x+" the right
            // side of '+' has length 0 + 2 - 2 = 0.
            if (length <= 0)
            {
                throw new CompileException("表达式项为空。", start, length);
            }
            // 查找最低优先级的运算符的位置
            CADFormulaOperator? minOper = null;
            // Holds every position of the chosen operator at bracket depth zero. All of them
            // become split points in one pass, so "a-b-c" yields one Sub node with three items
            // rather than nested pairs.
            List<int> minOperIndexs = new List<int>();
            // Bracket depth; operators count only while it is zero, so anything inside parentheses
            // is left for a deeper recursive call.
            int bracket = 0;
            for (int index = start; index < start + length; index++)
            {
                CADFormulaOperator? oper = null;
                switch (text[index])
                {
                    case '(':
                        bracket++;
                        break;
                    case ')':
                        bracket--;
                        break;
                    //---------- 运算符
                    case '+':
                        oper = CADFormulaOperator.Add;
                        break;
                    case '-':
                        // A minus whose nearest non-space character on its left is an operator, as
                        // in "x*-2", is a sign, not a split point, and stays part of the right
                        // operand. An empty "before" only happens at the span's first character,
                        // which the index > start test below excludes anyway.
                        string before = text.Substring(start, index - start).TrimEnd();
                        if (before.Length == 0 || "+-*/^".IndexOf(before[before.Length - 1]) < 0)
                        {
                            oper = CADFormulaOperator.Sub;
                        }
                        break;
                    case '*':
                        oper = CADFormulaOperator.Mul;
                        break;
                    case '/':
                        oper = CADFormulaOperator.Div;
                        break;
                    case '^':
                        oper = CADFormulaOperator.Pow;
                        break;
                    case ',':
                        break;
                    default:
                        break;
                }
                // A closing bracket that has no opening partner before it throws with that single
                // character's position.
                if (bracket < 0)
                {
                    throw new CompileException("不期望的右括号。", index, 1);
                }
                // The index > start test keeps a leading sign such as "+3" or "-x" out of the
                // split, so it is later parsed as a unary term or a number.
                if (bracket == 0 && oper != null && index > start)
                {
                    // A lower GetPriority value binds more loosely and wins. Because Add (0) ranks
                    // below Sub (1), "a-b+c" splits at '+' into (a-b)+c, and "a+b-c" into a+(b-c),
                    // both keeping left-to-right meaning; Mul and Div relate the same way. Any
                    // other operator with a higher value is skipped.
                    if (minOper == null || GetPriority(minOper.Value) > GetPriority(oper.Value))
                    {
                        minOper = oper;
                        minOperIndexs.Clear();
                        minOperIndexs.Add(index);
                    }
                    else if (minOper != null && minOper.Value == oper.Value)
                    {
                        minOperIndexs.Add(index);
                    }
                }
            }
            if (minOper != null)
            {
                // Each split point ends one item, and the text after the last one forms the final
                // item, so n occurrences give n + 1 items. For example, "2^3^2" gives Pow [2, 3,
                // 2].
                CADFormulaExpression expr = new CADFormulaExpression();
                int eitemStart = start;
                expr.Operator = minOper.Value;
                foreach (int index in minOperIndexs)
                {
                    // index - eitemStart is the length of the text before this split point;
                    // eitemStart then steps past the one-character operator.
                    expr.Items.Add(Parse(text, eitemStart, index - eitemStart));
                    eitemStart = index + 1;
                }
                // The tail after the last split point becomes the final item.
                expr.Items.Add(Parse(text, eitemStart, start + length - eitemStart));
                // "x+3" becomes one VariableX with Offset 3 and "x-2" one with Offset -2, instead
                // of a composite node. Only the variable-first order with exactly two items is
                // merged, so "3+x" and "x+1+2" stay composites.
                if (expr.Items.Count == 2 &&
                    expr.Items[0] is CADFormulaVariableX &&
                    expr.Items[1] is CADFormulaConst &&
                    expr.Operator == CADFormulaOperator.Add)
                {
                    CADFormulaVariableX vX = (CADFormulaVariableX)expr.Items[0];
                    CADFormulaConst cst = (CADFormulaConst)expr.Items[1];
                    // Offsets accumulate across nesting: "(x+1)+2" first folds the bracketed part
                    // to Offset 1, then this adds 2 for Offset 3.
                    vX.Offset += cst.Value;
                    return vX;
                }
                if (expr.Items.Count == 2 &&
                    expr.Items[0] is CADFormulaVariableX &&
                    expr.Items[1] is CADFormulaConst &&
                    expr.Operator == CADFormulaOperator.Sub)
                {
                    CADFormulaVariableX vX = (CADFormulaVariableX)expr.Items[0];
                    CADFormulaConst cst = (CADFormulaConst)expr.Items[1];
                    vX.Offset -= cst.Value;
                    return vX;
                }
                // The same two merges for y, adjusting the Offset of a VariableY.
                if (expr.Items.Count == 2 &&
                    expr.Items[0] is CADFormulaVariableY &&
                    expr.Items[1] is CADFormulaConst &&
                    expr.Operator == CADFormulaOperator.Add)
                {
                    CADFormulaVariableY vY = (CADFormulaVariableY)expr.Items[0];
                    CADFormulaConst cst = (CADFormulaConst)expr.Items[1];
                    vY.Offset += cst.Value;
                    return vY;
                }
                if (expr.Items.Count == 2 &&
                    expr.Items[0] is CADFormulaVariableY &&
                    expr.Items[1] is CADFormulaConst &&
                    expr.Operator == CADFormulaOperator.Sub)
                {
                    CADFormulaVariableY vY = (CADFormulaVariableY)expr.Items[0];
                    CADFormulaConst cst = (CADFormulaConst)expr.Items[1];
                    vY.Offset -= cst.Value;
                    return vY;
                }
                return expr;
            }
            // This is reached only when no operator sits at depth zero, so an outer pair of
            // brackets such as "(x+1)" can be stripped whole. "(a)*(b)" never gets here because
            // its '*' has already split it.
            if (text[start] == '(' && text[start + length - 1] == ')')
            {
                return Parse(text, start + 1, length - 2);
            }
            // Function names match case-insensitively on their leading letters, and everything
            // after the name is parsed as the argument. So "sin(x)", "SIN x" and "sinx" all give
            // the same Sin node with one item.
            switch (char.ToUpper(text[start]))
            {
                case 'X':
                    // Only a lone x is a variable; "x2" or "xy" breaks out to the syntax error
                    // below.
                    if (length == 1)
                    {
                        return new CADFormulaVariableX();
                    }
                    break;
                case 'Y':
                    if (length == 1)
                    {
                        return new CADFormulaVariableY();
                    }
                    break;
                case 'S':
                    if (length > 3 &&
                        char.ToUpper(text[start + 1]) == 'I' &&
                        char.ToUpper(text[start + 2]) == 'N')
                    {
                        CADFormulaExpression expr = new CADFormulaExpression();
                        expr.Operator = CADFormulaOperator.Sin;
                        expr.Items.Add(Parse(text, start + 3, length - 3));
                        return expr;
                    }
                    break;
                case 'C':
                    if (length > 3 &&
                        char.ToUpper(text[start + 1]) == 'O' &&
                        char.ToUpper(text[start + 2]) == 'S')
                    {
                        CADFormulaExpression expr = new CADFormulaExpression();
                        expr.Operator = CADFormulaOperator.Cos;
                        expr.Items.Add(Parse(text, start + 3, length - 3));
                        return expr;
                    }
                    break;
                case 'T':
                    if (length > 3 &&
                        char.ToUpper(text[start + 1]) == 'A' &&
                        char.ToUpper(text[start + 2]) == 'N')
                    {
                        CADFormulaExpression expr = new CADFormulaExpression();
                        expr.Operator = CADFormulaOperator.Tan;
                        expr.Items.Add(Parse(text, start + 3, length - 3));
                        return expr;
                    }
                    break;
                case 'A':
                    // Five or more characters are needed for a four-letter name plus an argument.
                    // If the three letters after 'a' are none of sin, cos or tan, the abs test
                    // below still runs.
                    if (length > 4)
                    {
                        CADFormulaOperator? oper = null;
                        // Substring(start + 1, 3) stays in range because length > 4 guarantees at
                        // least four characters after start.
                        switch (text.Substring(start + 1, 3).ToUpper())
                        {
                            case "SIN":
                                oper = CADFormulaOperator.Asin;
                                break;
                            case "COS":
                                oper = CADFormulaOperator.Acos;
                                break;
                            case "TAN":
                                oper = CADFormulaOperator.Atan;
                                break;
                        }
                        if (oper != null)
                        {
                            CADFormulaExpression expr = new CADFormulaExpression();
                            expr.Operator = oper.Value;
                            expr.Items.Add(Parse(text, start + 4, length - 4));
                            return expr;
                        }
                    }
                    // "abs" needs at least one character of argument after its three letters.
                    if (length > 3)
                    {
                        CADFormulaOperator? oper = null;
                        if (text.Substring(start + 1, 2).ToUpper() == "BS")
                        {
                            oper = CADFormulaOperator.Abs;
                        }
                        if (oper != null)
                        {
                            CADFormulaExpression expr = new CADFormulaExpression();
                            expr.Operator = oper.Value;
                            expr.Items.Add(Parse(text, start + 3, length - 3));
                            return expr;
                        }
                    }
                    break;
                case 'L':
                    // "ln" has two letters, so the argument begins at start + 2.
                    if (length > 2 &&
                        char.ToUpper(text[start + 1]) == 'N')
                    {
                        CADFormulaExpression expr = new CADFormulaExpression();
                        expr.Operator = CADFormulaOperator.Ln;
                        expr.Items.Add(Parse(text, start + 2, length - 2));
                        return expr;
                    }
                    break;
                case 'E':
                    if (length > 3 &&
                        char.ToUpper(text[start + 1]) == 'X' &&
                        char.ToUpper(text[start + 2]) == 'P')
                    {
                        CADFormulaExpression expr = new CADFormulaExpression();
                        expr.Operator = CADFormulaOperator.Exp;
                        expr.Items.Add(Parse(text, start + 3, length - 3));
                        return expr;
                    }
                    break;
                // A leading minus makes a Neg node around the rest, so "-2" becomes Neg(2), not a
                // negative constant. "-x^2" never reaches here whole: its '^' splits first, giving
                // Pow(Neg(x), 2).
                case '-':
                    if (length > 1)
                    {
                        CADFormulaExpression expr = new CADFormulaExpression();
                        expr.Operator = CADFormulaOperator.Neg;
                        expr.Items.Add(Parse(text, start + 1, length - 1));
                        return expr;
                    }
                    break;
                default:
                    // Anything else must be a whole numeric literal. double.TryParse here uses the
                    // current culture's number format, so the accepted decimal separator depends
                    // on the machine's settings.
                    double value = 0;
                    if (double.TryParse(text.Substring(start, length), out value))
                    {
                        return new CADFormulaConst()
                        {
                            Value = value,
                        };
                    }
                    break;
            }
            // Every branch that did not return falls through here, reporting the trimmed span of
            // the term that could not be read.
            throw new CompileException("语法错误。", start, length);
        }

        /// <summary>
        /// 获得运算符的优先级（数值越低优先级越低）
        /// </summary>
        /// <param name="op">运算符</param>
        /// <returns>优先级</returns>
        public static int GetPriority(CADFormulaOperator op)
        {
            // A lower value means the operator binds more loosely and Parse splits on it first.
            // Every operator other than the five binary ones gets 10, but Parse only ever passes
            // those five.
            switch (op)
            {
                case CADFormulaOperator.Add:
                    return 0;
                case CADFormulaOperator.Sub:
                    return 1;
                case CADFormulaOperator.Mul:
                    return 2;
                case CADFormulaOperator.Div:
                    return 3;
                case CADFormulaOperator.Pow:
                    return 4;
            }
            return 10;
        }

        /// <summary>
        /// 获得Y的方法
        /// </summary>
        /// <param name="x">X的值</param>
        /// <returns>Y的值</returns>
        public abstract double GetY(double x);

        /// <summary>
        /// 获得X的方法
        /// </summary>
        /// <param name="y">Y的值</param>
        /// <returns>X的值</returns>
        public abstract double GetX(double y);

        /// <summary>
        /// 编译异常
        /// </summary>
        public class CompileException : Exception
        {
            /// <summary>
            /// 异常开始的位置
            /// </summary>
            public int Start { get; private set; }

            /// <summary>
            /// 异常涉及的长度
            /// </summary>
            public int Length { get; private set; }

            /// <summary>
            /// Start and Length are absolute positions within the string given to Parse, so a
            /// caller can mark the offending text. For an unexpected ')' the length is 1.
            /// </summary>
            public CompileException(string _message, int _start, int _length) : base(_message)
            {
                this.Start = _start;
                this.Length = _length;
            }

        }
    }

    /// <summary>
    /// 常量表达项
    /// </summary>
    public class CADFormulaConst : CADFormula
    {
        /// <summary>
        /// Parse fills this through Value with the number read by double.TryParse.
        /// </summary>
        private double value = 0.0;
        /// <summary>
        /// 常量的值
        /// </summary>
        public double Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// A constant ignores its argument, so GetY and GetX both return the stored value.
        /// </summary>
        public override double GetY(double x)
        {
            return value;
        }

        public override double GetX(double y)
        {
            return value;
        }

        /// <summary>
        /// 日常的字符串表达
        /// </summary>
        /// <returns>值的字符串</returns>
        public override string ToString()
        {
            // Uses the default double formatting of the current culture.
            return value.ToString();
        }
    }

    /// <summary>
    /// X自变量表达项
    /// </summary>
    public class CADFormulaVariableX : CADFormula
    {
        /// <summary>
        /// Parse accumulates folded constants here, e.g. "(x+1)+2" ends with Offset 3.
        /// </summary>
        private double offset = 0.0;
        /// <summary>
        /// X的偏移量
        /// </summary>
        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// Evaluates x shifted by Offset; with Offset -2 and x = 5 the result is 3.
        /// </summary>
        public override double GetY(double x)
        {
            return x + offset;
        }

        /// <summary>
        /// Returns 0 whatever the Offset, so an x term contributes 0 when a tree is evaluated
        /// through GetX.
        /// </summary>
        public override double GetX(double y)
        {
            return 0.0;
        }

        /// <summary>
        /// 常见的字符串表达
        /// </summary>
        /// <returns>常数字符串</returns>
        public override string ToString()
        {
            // A nonzero offset is printed in brackets with its sign, e.g. Offset -2 gives "(x-2)".
            // That is why CADFormulaExpression.ToString adds no further brackets around variables.
            if (offset != 0)
            {
                return "(x" + (offset < 0 ? "-" + (-offset) : "+" + offset) + ")";
            }
            return "x";
        }
    }

    /// <summary>
    /// Y自变量表达项
    /// </summary>
    public class CADFormulaVariableY : CADFormula
    {
        /// <summary>
        /// Parse accumulates folded constants here, as for x.
        /// </summary>
        private double offset = 0.0;
        /// <summary>
        /// Y的偏移量
        /// </summary>
        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// A y term evaluates to 0 through GetY, whatever its Offset.
        /// </summary>
        public override double GetY(double x)
        {
            return 0.0;
        }

        /// <summary>
        /// Evaluates y shifted by Offset; with Offset 1 and y = 4 the result is 5.
        /// </summary>
        public override double GetX(double y)
        {
            return y + offset;
        }

        /// <summary>
        /// 常见的字符串表达
        /// </summary>
        /// <returns>常数字符串</returns>
        public override string ToString()
        {
            // Prints like the x term, e.g. Offset 3 gives "(y+3)".
            if (offset != 0)
            {
                return "(y" + (offset < 0 ? "-" + (-offset) : "+" + offset) + ")";
            }
            return "y";
        }
    }

    /// <summary>
    /// 复合算式表达项
    /// </summary>
    public class CADFormulaExpression : CADFormula
    {
        /// <summary>
        /// Decides how GetY, GetX and ToString combine Items.
        /// </summary>
        private CADFormulaOperator oper;
        /// <summary>
        /// 算式运算符
        /// </summary>
        public CADFormulaOperator Operator
        {
            get { return oper; }
            set { oper = value; }
        }

        /// <summary>
        /// Created with the object and exposed only through a getter, so callers fill this same
        /// list. Parse adds two or more items for the five binary operators and exactly one for Neg
        /// and the named functions.
        /// </summary>
        private List<CADFormula> items = new List<CADFormula>();
        /// <summary>
        /// 所有运算项列表
        /// </summary>
        public List<CADFormula> Items
        {
            get { return items; }
        }

        /// <summary>
        /// 算式求给定值的结果
        /// </summary>
        /// <param name="x">给定值</param>
        /// <returns>计算结果</returns>
        public override double GetY(double x)
        {
            // With no items, Add, Sub, Neg, the function cases and Pow with fewer than two items
            // leave the result at 0, while Mul and Div start from 1. An operator with no case here
            // also yields 0.
            double result = 0;
            switch (oper)
            {
                case CADFormulaOperator.Neg:
                    if (items.Count() > 0)
                    {
                        result = -items[0].GetY(x);
                    }
                    break;
                case CADFormulaOperator.Add:
                    foreach (CADFormula item in items)
                    {
                        result += item.GetY(x);
                    }
                    break;
                // The first item is added and every later one subtracted, so Sub [a, b, c] gives a
                // - b - c. The first item is recognised by reference, by comparing each node with
                // items[0].
                case CADFormulaOperator.Sub:
                    foreach (CADFormula item in items)
                    {
                        if (item == items[0])
                        {
                            result += item.GetY(x);
                        }
                        else result -= item.GetY(x);
                    }
                    break;
                case CADFormulaOperator.Mul:
                    // Starting at 1 makes the product of [2, 3, 4] come out as 24.
                    result = 1;
                    foreach (CADFormula item in items)
                    {
                        result *= item.GetY(x);
                    }
                    break;
                // The first item is multiplied into 1, then the result is divided by each later
                // one, so Div [12, 3, 2] gives 2. A zero divisor follows double rules and yields
                // infinity or NaN instead of throwing.
                case CADFormulaOperator.Div:
                    result = 1;
                    foreach (CADFormula item in items)
                    {
                        if (item == items[0])
                        {
                            result *= item.GetY(x);
                        }
                        else result /= item.GetY(x);
                    }
                    break;
                // Pow folds left to right, so Pow [2, 3, 2] gives Math.Pow(Math.Pow(2, 3), 2) =
                // 64.
                case CADFormulaOperator.Pow:
                    if (items.Count() >= 2)
                    {
                        result = items[0].GetY(x);
                        for (int i = 1; i < items.Count(); i++)
                        {
                            result = Math.Pow(result, items[i].GetY(x));
                        }
                    }
                    break;
                // The trigonometric cases treat their argument as radians, as Math.Sin and its
                // companions do.
                case CADFormulaOperator.Sin:
                    if (items.Count() > 0)
                    {
                        result = Math.Sin(items[0].GetY(x));
                    }
                    break;
                case CADFormulaOperator.Cos:
                    if (items.Count() > 0)
                    {
                        result = Math.Cos(items[0].GetY(x));
                    }
                    break;
                case CADFormulaOperator.Tan:
                    if (items.Count() > 0)
                    {
                        result = Math.Tan(items[0].GetY(x));
                    }
                    break;
                // Math.Asin and Math.Acos return NaN for input outside [-1, 1].
                case CADFormulaOperator.Asin:
                    if (items.Count() > 0)
                    {
                        result = Math.Asin(items[0].GetY(x));
                    }
                    break;
                case CADFormulaOperator.Acos:
                    if (items.Count() > 0)
                    {
                        result = Math.Acos(items[0].GetY(x));
                    }
                    break;
                case CADFormulaOperator.Atan:
                    if (items.Count() > 0)
                    {
                        result = Math.Atan(items[0].GetY(x));
                    }
                    break;
                // Math.Log with one argument is the natural logarithm, giving NaN for negative
                // input and negative infinity for zero.
                case CADFormulaOperator.Ln:
                    if (items.Count() > 0)
                    {
                        result = Math.Log(items[0].GetY(x));
                    }
                    break;
                case CADFormulaOperator.Exp:
                    if (items.Count() > 0)
                    {
                        result = Math.Exp(items[0].GetY(x));
                    }
                    break;
                case CADFormulaOperator.Abs:
                    if (items.Count() > 0)
                    {
                        result = Math.Abs(items[0].GetY(x));
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// 算式求给定值的结果
        /// </summary>
        /// <param name="y">给定值</param>
        /// <returns>计算结果</returns>
        public override double GetX(double y)
        {
            // Mirrors GetY case for case but asks each child for GetX, so x terms count as 0 and y
            // terms as y + Offset.
            double result = 0;
            switch (oper)
            {
                case CADFormulaOperator.Neg:
                    if (items.Count() > 0)
                    {
                        result = -items[0].GetX(y);
                    }
                    break;
                case CADFormulaOperator.Add:
                    foreach (CADFormula item in items)
                    {
                        result += item.GetX(y);
                    }
                    break;
                case CADFormulaOperator.Sub:
                    foreach (CADFormula item in items)
                    {
                        if (item == items[0])
                        {
                            result += item.GetX(y);
                        }
                        else result -= item.GetX(y);
                    }
                    break;
                case CADFormulaOperator.Mul:
                    result = 1;
                    foreach (CADFormula item in items)
                    {
                        result *= item.GetX(y);
                    }
                    break;
                case CADFormulaOperator.Div:
                    result = 1;
                    foreach (CADFormula item in items)
                    {
                        if (item == items[0])
                        {
                            result *= item.GetX(y);
                        }
                        else result /= item.GetX(y);
                    }
                    break;
                case CADFormulaOperator.Pow:
                    if (items.Count() >= 2)
                    {
                        result = items[0].GetX(y);
                        for (int i = 1; i < items.Count(); i++)
                        {
                            result = Math.Pow(result, items[i].GetX(y));
                        }
                    }
                    break;
                case CADFormulaOperator.Sin:
                    if (items.Count() > 0)
                    {
                        result = Math.Sin(items[0].GetX(y));
                    }
                    break;
                case CADFormulaOperator.Cos:
                    if (items.Count() > 0)
                    {
                        result = Math.Cos(items[0].GetX(y));
                    }
                    break;
                case CADFormulaOperator.Tan:
                    if (items.Count() > 0)
                    {
                        result = Math.Tan(items[0].GetX(y));
                    }
                    break;
                case CADFormulaOperator.Asin:
                    if (items.Count() > 0)
                    {
                        result = Math.Asin(items[0].GetX(y));
                    }
                    break;
                case CADFormulaOperator.Acos:
                    if (items.Count() > 0)
                    {
                        result = Math.Acos(items[0].GetX(y));
                    }
                    break;
                case CADFormulaOperator.Atan:
                    if (items.Count() > 0)
                    {
                        result = Math.Atan(items[0].GetX(y));
                    }
                    break;
                case CADFormulaOperator.Ln:
                    if (items.Count() > 0)
                    {
                        result = Math.Log(items[0].GetX(y));
                    }
                    break;
                case CADFormulaOperator.Exp:
                    if (items.Count() > 0)
                    {
                        result = Math.Exp(items[0].GetX(y));
                    }
                    break;
                case CADFormulaOperator.Abs:
                    if (items.Count() > 0)
                    {
                        result = Math.Abs(items[0].GetX(y));
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// 日常算式字符串表达
        /// </summary>
        /// <returns>算式字符串</returns>
        public override string ToString()
        {
            // Neg adds brackets only when its child is a composite with more than one item, so
            // Neg(Add(a, b)) prints "-(a+b)" but Neg(Sin(x)) prints "-sinx".
            switch (Operator)
            {
                case CADFormulaOperator.Neg:
                    if (items.Count() > 0)
                    {
                        if (items[0] is CADFormulaExpression && ((CADFormulaExpression)items[0]).Items.Count() > 1)
                        {
                            return "-(" + items[0] + ")";
                        }
                        return "-" + items[0];
                    }
                    break;
                case CADFormulaOperator.Add:
                case CADFormulaOperator.Sub:
                case CADFormulaOperator.Mul:
                case CADFormulaOperator.Div:
                case CADFormulaOperator.Pow:
                    {
                        String op = string.Empty;
                        StringBuilder buffer = new StringBuilder();
                        switch (this.Operator)
                        {
                            case CADFormulaOperator.Add: op = "+"; break;
                            case CADFormulaOperator.Sub: op = "-"; break;
                            case CADFormulaOperator.Mul: op = "*"; break;
                            case CADFormulaOperator.Div: op = "/"; break;
                            case CADFormulaOperator.Pow: op = "^"; break;
                        }
                        // Constants, variables and one-item composites such as functions print
                        // bare, and any other child is wrapped. For example, "x*2+3" parses to
                        // Add(Mul(x, 2), 3) and prints as "(x*2)+3".
                        foreach (CADFormula item in items)
                        {
                            bool breaked = false;
                            if (item is CADFormulaConst)
                            {
                                breaked = true;
                            }
                            else if (item is CADFormulaVariableX)
                            {
                                breaked = true;
                            }
                            else if (item is CADFormulaVariableY)
                            {
                                breaked = true;
                            }
                            else if (item is CADFormulaExpression && ((CADFormulaExpression)item).Items.Count() == 1)
                            {
                                breaked = true;
                            }
                            if (!breaked) buffer.Append("(");
                            buffer.Append(item);
                            if (!breaked) buffer.Append(")");
                            // The separator goes after every item except the one that is the
                            // list's last object by reference.
                            if (item != items.LastOrDefault()) buffer.Append(op);
                        }
                        return buffer.ToString();
                    }
                case CADFormulaOperator.Sin:
                case CADFormulaOperator.Cos:
                case CADFormulaOperator.Tan:
                case CADFormulaOperator.Asin:
                case CADFormulaOperator.Acos:
                case CADFormulaOperator.Atan:
                case CADFormulaOperator.Ln:
                case CADFormulaOperator.Exp:
                case CADFormulaOperator.Abs:
                    if (items.Count() > 0)
                    {
                        string op = string.Empty;
                        StringBuilder buffer = new StringBuilder();
                        // Unlike the binary case, any composite argument, even a one-item one, is
                        // bracketed. So a bare variable prints as "sinx", but a nested function
                        // prints as "sin(cosx)".
                        bool breaked = false;
                        if (items[0] is CADFormulaConst)
                        {
                            breaked = true;
                        }
                        else if (items[0] is CADFormulaVariableX)
                        {
                            breaked = true;
                        }
                        else if (items[0] is CADFormulaVariableY)
                        {
                            breaked = true;
                        }
                        switch (Operator)
                        {
                            case CADFormulaOperator.Sin: op = "sin"; break;
                            case CADFormulaOperator.Cos: op = "cos"; break;
                            case CADFormulaOperator.Tan: op = "tan"; break;
                            case CADFormulaOperator.Asin: op = "asin"; break;
                            case CADFormulaOperator.Acos: op = "acos"; break;
                            case CADFormulaOperator.Atan: op = "atan"; break;
                            case CADFormulaOperator.Ln: op = "ln"; break;
                            case CADFormulaOperator.Exp: op = "exp"; break;
                            case CADFormulaOperator.Abs: op = "abs"; break;
                        }
                        buffer.Append(op);
                        if (!breaked) buffer.Append("(");
                        buffer.Append(items[0]);
                        if (!breaked) buffer.Append(")");
                        return buffer.ToString();
                    }
                    break;
            }
            // Composites with no items, and operators with no case above, print as an empty
            // string.
            return string.Empty;
        }
    }
}
