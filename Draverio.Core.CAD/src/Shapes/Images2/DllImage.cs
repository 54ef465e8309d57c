/*
 * Pixel buffer handed to native code: width, height, row stride in bytes and a pixel pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Draverio.Core.CAD.Shapes.Images2
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DllImage
    {
        public int Width;
        public int Height;
        public int Stride;
        public IntPtr Pixels;
    }
}
