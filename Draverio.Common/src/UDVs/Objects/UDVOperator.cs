/*
 * Plain sequential enum, not flags: Add is 0 and Not is 7.
 */
namespace Draverio.Common.UDVs.Objects
{
    public enum UDVOperator
    {
        Add,

        Sub,

        Mul,

        Div,

        And,

        Or,

        Xor,

        Not
    }
}
