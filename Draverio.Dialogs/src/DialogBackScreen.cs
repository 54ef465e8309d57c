/*
 * Provides a borderless, maximized, faintly tinted window that covers the screen behind dialogs.
 * Once the window handle exists, a message hook catches the WM_GETMINMAXINFO request. It rewrites
 * the maximized position and size to the work area of the nearest monitor, which keeps the taskbar
 * uncovered.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Draverio.Common;

namespace Draverio.Dialogs
{
    /// <summary>
    /// 对话框的半透明全屏背景窗口
    /// </summary>
    public class DialogBackScreen : Window
    {
        /// <summary>
        /// 初始化 Draverio.Dialogs.DialogBackScreen
        /// </summary>
        public DialogBackScreen()
        {
            // The hook is attached in SourceInitialized because the window handle does not exist
            // before then.
            SourceInitialized += new EventHandler(
                (sender, e) =>
                {
                    HwndSource hs = HwndSource.FromHwnd(
                        new WindowInteropHelper(this).Handle);
                    // FromHwnd returns null when no HwndSource owns the handle, and then the
                    // window keeps the default maximize bounds.
                    if (hs != null)
                        hs.AddHook(WinProc);
                }
            );
            WindowState = WindowState.Maximized;
            WindowStyle = WindowStyle.None;
            // AllowsTransparency is valid only with WindowStyle.None, which is set just above.
            AllowsTransparency = true;
            // An alpha of 32 out of 255 gives a light dark tint over whatever lies behind.
            Background = new SolidColorBrush(Color.FromArgb(32, 0, 0, 0));
            ShowInTaskbar = false;
        }

        // 修复关闭全屏窗口后任务栏不显示的问题
        static IntPtr WinProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {

            // Only this message is marked handled. For every other message, handled stays false
            // and default processing runs.
            if (msg == 0x0024)
            {        // Adjust the maximized size and position to fit the work area of the correct monitor
                WmGetMinMaxInfo(hwnd, lParam);
                handled = true;
            }

            return 0;
        }

        static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {

            // Copies the structure that Windows passed in so its fields can be edited, then writes
            // it back.
            Win32Helper.MINMAXINFO mmi = (Win32Helper.MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(Win32Helper.MINMAXINFO));

            // Adjust the maximized size and position to fit the work area of the correct monitor
            IntPtr monitor = Win32Helper.MonitorFromWindow(hwnd, Win32Helper.MONITOR_DEFAULTTONEAREST);

            if (monitor != IntPtr.Zero)
            {

                Win32Helper.MonitorInfo monitorInfo = new Win32Helper.MonitorInfo();
                Win32Helper.GetMonitorInfo(monitor, monitorInfo);
                Win32Helper.RECT rcWorkArea = monitorInfo.Work;
                Win32Helper.RECT rcMonitorArea = monitorInfo.Monitor;
                // Values are relative to the monitor origin. Example: a taskbar 40 pixels wide on
                // the left makes ptMaxPosition.X 40, and ptMaxSize.X is the work-area width.
                mmi.ptMaxPosition.X = Math.Abs(rcWorkArea.Left - rcMonitorArea.Left);
                mmi.ptMaxPosition.Y = Math.Abs(rcWorkArea.Top - rcMonitorArea.Top);
                mmi.ptMaxSize.X = Math.Abs(rcWorkArea.Right - rcWorkArea.Left);
                mmi.ptMaxSize.Y = Math.Abs(rcWorkArea.Bottom - rcWorkArea.Top);
            }
            // Writing the structure back into lParam is what makes the new bounds take effect.
            Marshal.StructureToPtr(mmi, lParam, true);
        }
    }
}
