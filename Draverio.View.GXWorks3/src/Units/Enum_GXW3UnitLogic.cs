
/*
 * Logic modes Load, And and Or with values 0, 1 and 2; Load is the default.
 */
namespace Draverio.View.GXWorks3.Units
{
    public enum Enum_GXW3UnitLogic : int
    {
        Load,
        And,
        Or,
    }
}
