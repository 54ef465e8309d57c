/*
 * Declares user32 and imm32 entry points and the structures they exchange. Each structure has
 * sequential layout, so its fields marshal in declaration order and match the native one. Only
 * GetMousePosition wraps a call; everything else is used as declared.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Draverio.Common
{
    /// <summary>
    /// The Win32 calls, constants and structures the windows, docks and GL hosts use.
    /// </summary>
    public static class Win32Helper
    {
        /// <summary>
        /// The style bits can be combined with a bitwise or for the style argument of
        /// CreateWindowEx.
        /// </summary>
        public const int WM_PAINT = 0x000F;
        public const int WS_CHILD = 0x40000000;
        public const int WS_VISIBLE = 0x10000000;
        public const int WS_CLIPSIBLINGS = 0x04000000;
        public const int WS_CLIPCHILDREN = 0x02000000;
        public const int MONITOR_DEFAULTTONEAREST = 0x00000002;

        [StructLayout(LayoutKind.Sequential)]
        public struct Win32Point
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Field order must match the native MINMAXINFO, because sequential layout places the five
        /// points in declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public Win32Point ptReserved;
            public Win32Point ptMaxSize;
            public Win32Point ptMaxPosition;
            public Win32Point ptMinTrackSize;
            public Win32Point ptMaxTrackSize;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MonitorInfo
        {
            /// <summary>
            /// GetMonitorInfo needs this size field set before the call, and the initializer does
            /// that for each new instance; as a class, MonitorInfo is passed by reference and
            /// filled in place.
            /// </summary>
            public int Size = Marshal.SizeOf(typeof(MonitorInfo));
            public RECT Monitor;
            public RECT Work;
            public int Flags;
        }

        /// <summary>
        /// With SetLastError, the failure code can be read with Marshal.GetLastWin32Error after a
        /// zero handle comes back.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style,
            int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("user32.dll")]
        public static extern bool DestroyWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern IntPtr BeginPaint(IntPtr hwnd, ref PAINTSTRUCT paint);

        [DllImport("user32.dll")]
        public static extern bool EndPaint(IntPtr hwnd, ref PAINTSTRUCT paint);

        [DllImport("user32.dll")]
        public static extern bool BringWindowToTop(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, int flags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetMonitorInfo(IntPtr monitor, MonitorInfo info);

        [DllImport("user32.dll")]
        public static extern IntPtr GetKeyboardLayout(uint threadId);

        [DllImport("imm32.dll")]
        public static extern bool ImmIsIME(IntPtr hkl);

        [DllImport("imm32.dll")]
        public static extern bool ImmSimulateHotKey(IntPtr hwnd, uint hotKeyId);

        /// <summary>
        /// Kept private; callers get the position through GetMousePosition.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point point);

        /// <summary>
        /// The cursor position on the screen, in device pixels.
        /// </summary>
        public static Point GetMousePosition()
        {
            Win32Point point = new Win32Point();
            // The return value is not checked, so if the call fails the point stays at 0,0.
            GetCursorPos(ref point);
            // The pixel values are passed through unscaled, not converted to WPF
            // device-independent units.
            return new Point(point.X, point.Y);
        }
    }

    /// <summary>
    /// What BeginPaint fills in and EndPaint takes back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PAINTSTRUCT
    {
        public IntPtr hdc;
        public bool fErase;
        public Win32Helper.RECT rcPaint;
        public bool fRestore;
        public bool fIncUpdate;
        /// <summary>
        /// The array is marshalled inline as a fixed 32-byte block at the end of the structure.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] rgbReserved;

        /// <summary>
        /// The argument sets the length of rgbReserved; the other fields start zeroed, and
        /// BeginPaint fills them.
        /// </summary>
        public PAINTSTRUCT(int reserved)
        {
            hdc = IntPtr.Zero;
            fErase = false;
            rcPaint = new Win32Helper.RECT();
            fRestore = false;
            fIncUpdate = false;
            rgbReserved = new byte[reserved];
        }
    }
}
