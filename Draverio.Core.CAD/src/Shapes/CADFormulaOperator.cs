/*
 * Formula operators: negation, arithmetic, power, trigonometric and inverse trigonometric
 * functions, Ln, Exp and Abs.
 */
namespace Draverio.Core.CAD.Shapes
{
    public enum  CADFormulaOperator
    {
        Neg,
        Add,
        Sub,
        Mul,
        Div,
        Pow,
        Sin,
        Cos,
        Tan,
        Asin,
        Acos,
        Atan,
        Ln,
        Exp,
        Abs,
    }
}
