/*
 * Pairs a maximum time with a multiplier as two plain int fields.
 */
namespace Draverio.Core.DirectlyAsse.Machines
{
    public struct DAMachineCodeMultiply
    {
        public int MaxTime;
        public int Multiply;
    }
}
