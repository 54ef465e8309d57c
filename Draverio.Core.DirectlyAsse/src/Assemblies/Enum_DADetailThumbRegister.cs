/*
 * Names six register kinds, numbered 0 to 5 in declaration order.
 */
namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public enum Enum_DADetailThumbRegister
    {
        R,
        S,
        F,
        D,
        Q,
        CPSR,
    }
}
