/*
 * Three overflow responses: SlowlyStop, SharplyStop or NoneInvoke, numbered 0 to 2.
 */
namespace Draverio.Common.Params
{
    public enum Enum_PlaneContactOverflowInvokeMode
    {
        SlowlyStop = 0,
        SharplyStop = 1,
        NoneInvoke = 2
    }
}
