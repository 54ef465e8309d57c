/*
 * Native interop struct, sequential layout: a Count and a raw pointer to int point data.
 */
using System.Runtime.InteropServices;

namespace Draverio.Core.CAD.Shapes.Images2
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DllBorder
    {
        public int Count;
        public unsafe int* Points;
    }
}
