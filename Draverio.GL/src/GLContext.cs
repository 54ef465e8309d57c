using System;
using System.Runtime.InteropServices;

namespace Draverio.GL
{
    /// <summary>
    /// The window, device context and GL rendering context a canvas draws through.
    /// </summary>
    public class ContextHandle
    {
        public IntPtr HWND { get; internal set; }

        public IntPtr HDC { get; internal set; }

        public IntPtr HGLRC { get; internal set; }
    }

    [Flags]
    internal enum PixelFormatDescriptorFlags : int
    {
        DOUBLEBUFFER = 0x01,
        DRAW_TO_WINDOW = 0x04,
        SUPPORT_OPENGL = 0x20,
    }

    /// <summary>
    /// Creates, selects and deletes the GL contexts of the canvases.
    /// </summary>
    public class GL : GLFunc
    {
        private GL() { }

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);
        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
        [DllImport("gdi32.dll")]
        private static extern int ChoosePixelFormat(IntPtr hdc, ref PixelFormatDescriptor pfd);
        [DllImport("gdi32.dll")]
        private static extern bool SetPixelFormat(IntPtr hdc, int format, ref PixelFormatDescriptor pfd);
        [DllImport("opengl32.dll")]
        private static extern IntPtr wglCreateContext(IntPtr hdc);
        [DllImport("opengl32.dll")]
        private static extern bool wglDeleteContext(IntPtr hglrc);
        [DllImport("opengl32.dll")]
        private static extern bool wglMakeCurrent(IntPtr hdc, IntPtr hglrc);
        [DllImport("opengl32.dll")]
        private static extern IntPtr wglGetCurrentContext();
        [DllImport("opengl32.dll")]
        private static extern bool wglShareLists(IntPtr hglrc1, IntPtr hglrc2);

        /// <summary>
        /// The first context made; later contexts share its lists, so buffers and programs made in
        /// one canvas are valid in the others.
        /// </summary>
        private static IntPtr sharedcontext;

        /// <summary>
        /// Gives the window a double-buffered RGBA pixel format with depth and stencil, creates a
        /// context on it and makes that context current.
        /// </summary>
        public static ContextHandle CreateContextCurrent(IntPtr hwnd)
        {
            var context = new ContextHandle { HWND = hwnd, HDC = GetDC(hwnd) };
            var pfd = new PixelFormatDescriptor
            {
                Size = 40,
                Version = 1,
                Flags = PixelFormatDescriptorFlags.DRAW_TO_WINDOW | PixelFormatDescriptorFlags.SUPPORT_OPENGL | PixelFormatDescriptorFlags.DOUBLEBUFFER,
                PixelType = PixelType.RGBA,
                ColorBits = 32,
                DepthBits = 24,
                StencilBits = 8,
            };
            SetPixelFormat(context.HDC, ChoosePixelFormat(context.HDC, ref pfd), ref pfd);
            context.HGLRC = wglCreateContext(context.HDC);
            if (sharedcontext == IntPtr.Zero) sharedcontext = context.HGLRC;
            else wglShareLists(sharedcontext, context.HGLRC);
            wglMakeCurrent(context.HDC, context.HGLRC);
            return context;
        }

        public static void MakeSureCurrentContext(ContextHandle context)
        {
            if (context == null || context.HGLRC == IntPtr.Zero) return;
            if (wglGetCurrentContext() != context.HGLRC) wglMakeCurrent(context.HDC, context.HGLRC);
        }

        public static void DeleteContext(ContextHandle context)
        {
            if (context == null || context.HGLRC == IntPtr.Zero) return;
            if (wglGetCurrentContext() == context.HGLRC) wglMakeCurrent(IntPtr.Zero, IntPtr.Zero);
            wglDeleteContext(context.HGLRC);
            if (sharedcontext == context.HGLRC) sharedcontext = IntPtr.Zero;
            ReleaseDC(context.HWND, context.HDC);
            context.HGLRC = IntPtr.Zero;
        }

        /// <summary>
        /// The first line of every shader, put in place of the "#version 330 core" line of the
        /// sources.
        /// </summary>
        public static string CreateGLSLHeader()
        {
            return "#version 330 core\n";
        }
    }
}
