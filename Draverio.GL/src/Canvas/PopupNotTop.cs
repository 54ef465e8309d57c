using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Draverio.GL.Canvas
{
    /// <summary>
    /// A popup that stays in its window's z-order instead of floating above every window, so the
    /// canvas scroll bars do not cover other programs.
    /// </summary>
    public class PopupNotTop : Popup
    {
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr after, int x, int y, int cx, int cy, SetWindowPosFlags flags);

        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            if (Child == null) return;
            var source = PresentationSource.FromVisual(Child) as HwndSource;
            if (source == null) return;
            SetWindowPos(source.Handle, HWND_NOTOPMOST, 0, 0, 0, 0, SetWindowPosFlags.IgnoreMove | SetWindowPosFlags.IgnoreResize | SetWindowPosFlags.DoNotActivate);
        }
    }
}
