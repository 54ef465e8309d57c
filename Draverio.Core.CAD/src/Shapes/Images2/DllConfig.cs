/*
 * Native interop settings, sequential and packed to 4 bytes: five ints and one float, in native
 * field order.
 */
using System.Runtime.InteropServices;

namespace Draverio.Core.CAD.Shapes.Images2
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct DllConfig
    {
        public int ColorTolerance;
        public int BoldLine;
        public int NoiceTolerance;
        public int ConfuseRange;
        public float ConfusePower;
        public int IntelegentConnect;
    }
}
