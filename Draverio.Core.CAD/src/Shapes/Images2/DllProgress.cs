/*
 * Progress shared with native code: total and finished counts plus a char pointer message.
 */
using System.Runtime.InteropServices;

namespace Draverio.Core.CAD.Shapes.Images2
{
    [StructLayout(LayoutKind.Sequential)]
    public struct DllProgress
    {
        public int Total;
        public int Finished;
        public unsafe char* Message;
    }
}
