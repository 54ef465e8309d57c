/*
 * Stages that an IIPSynchronizer reports through E, from Free through Finish.
 */
namespace Draverio.Common.Comm.Downloads
{
    public enum Enum_IPSynchronizer
    {
        Free,
        Delay,
        CommTest,
        CatchIP,
        CommTestAfter,
        Finish,
    }
}
