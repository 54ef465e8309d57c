/*
 * Three cdecl delegate types for native callbacks: one takes an int and returns a pointer, one
 * takes a pointer, one takes a step number.
 */
using System;
using System.Runtime.InteropServices;

namespace Draverio.Core.CAD.Shapes.Images2
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr Handler_Malloc(int sz);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void Handler_Free(IntPtr p);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void Handler_BreakAt(int step);

}
