/*
 * Declares a stdcall callback delegate for unmanaged code and the sequential struct it receives by
 * reference. The struct's two int arrays are marshaled inline with fixed lengths of six and two.
 */
using System;
using System.Runtime.InteropServices;

namespace Draverio.Translators.Delta.ISPs
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int DelZip179Callback(IntPtr caller, ref DelZip179CallbackInfo info);

    [StructLayout(LayoutKind.Sequential)]
    public struct DelZip179CallbackInfo
    {
        public IntPtr caller;
        public int version;
        public int iszip;
        public int actioncode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public int[] args;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public int[] refs;

    }
}
