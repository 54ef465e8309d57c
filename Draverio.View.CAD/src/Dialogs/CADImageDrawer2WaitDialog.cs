/*
 * Shows the progress of a drawing job that reports through a native DllProgress pointer.
 * StartWaiting stores the pointer and EndWaiting clears it. The preclosing flag covers the case
 * where EndWaiting arrives first: that early call sets preclosing, and the following StartWaiting
 * clears the flag, returns false and stores no pointer. While the dialog is visible, a 20 ms
 * DispatcherTimer reads the UTF-8 message and the Total and Finished counts into TL_Message and
 * UI_Progress. The dialog only reads through the pointer and never frees it.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Shapes;
using Draverio.Core.CAD.Shapes.Images2;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// CADImageDrawer2WaitDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CADImageDrawer2WaitDialog : UserControl, IDialog
    {
        /// <summary>
        /// 创建 CADImageDrawer2WaitDialog 。
        /// </summary>
        unsafe public CADImageDrawer2WaitDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The timer exists only while the dialog is visible; it is created and disposed in
        /// OnPropertyChanged.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// 绘图进度。
        /// </summary>
        unsafe private DllProgress* progress = null;

        /// <summary>
        /// 是否正在打开。
        /// </summary>
        public bool IsOpening { get => isopening; }
        /// <summary>
        /// 是否正在打开。
        /// </summary>
        private bool isopening = false;
        /// <summary>
        /// 是否已经关闭。
        /// </summary>
        public bool CanClose { get => canclose; }
        /// <summary>
        /// 是否已经关闭。
        /// </summary>
        private bool canclose = false;
        /// <summary>
        /// 是否正在关闭。
        /// </summary>
        public bool PreClosing { get => preclosing; }
        /// <summary>
        /// 是否正在关闭。
        /// </summary>
        private bool preclosing = false;

        /// <summary>
        /// 对话框标题。
        /// </summary>
        public object Title { get => App.LS["Dialog.CAD.ImageDrawer2.Waiting"]; }

        /// <summary>
        /// 当确认编辑时执行
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 当放弃编辑时执行
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 发送开始等待的指令。
        /// </summary>
        /// <param name="_progress">绘图进度。</param>
        /// <returns>是否发送成功。</returns>
        unsafe public bool StartWaiting(DllProgress* _progress)
        {
            // When EndWaiting already ran while no pointer was set, this start is cancelled and
            // the flag is reset, so the next StartWaiting works normally.
            if (preclosing)
            {
                preclosing = false;
                return false;
            }
            // From here on, each timer tick reads this pointer until EndWaiting sets it back to
            // null.
            progress = _progress;
            canclose = false;
            isopening = true;
            return true;
        }

        /// <summary>
        /// 发送结束等待的指令。
        /// </summary>
        /// <returns>是否发送成功。</returns>
        unsafe public bool EndWaiting()
        {
            // A non-null pointer means StartWaiting succeeded, so the wait ends normally and
            // CanClose becomes true.
            if(progress != null)
            {
                progress = null;
                canclose = true;
                isopening = false;
                return true;
            }
            // No wait is active yet, so the end is remembered for the next StartWaiting to
            // consume.
            preclosing = true;
            return false;
        }

        /// <summary>
        /// 当控件的属性发生变化时被调用。
        /// </summary>
        /// <param name="e">事件数据</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only visibility changes matter; the timer runs only while the dialog is on screen.
            if (e.Property == IsVisibleProperty)
            {
                if(e.OldValue is bool _oldvalue && e.NewValue is bool _newvalue)
                {
                    if(!_oldvalue && _newvalue)
                    {
                        // A hidden-to-shown change creates and starts a fresh timer, so each
                        // showing gets its own timer.
                        timer = App.MW.CreateDispatcherTimer();
                        timer.Interval = TimeSpan.FromMilliseconds(20);
                        timer.Tick += OnTimerTick;
                        timer.Start();
                    }
                    else if(_oldvalue && !_newvalue)
                    {
                        // On a shown-to-hidden change, the tick handler is detached before
                        // disposal, so no further reads go through the pointer.
                        timer.Tick -= OnTimerTick;
                        App.MW.DisposeDispatcherTimer(timer);
                        timer = null;
                    }
                }
            }
        }

        /// <summary>
        /// 当计时器触发了新一轮的循环后。
        /// </summary>
        /// <param name="sender">触发源。</param>
        /// <param name="e">计时器数据。</param>
        unsafe private void OnTimerTick(object sender, EventArgs e)
        {
            // Without a pointer, the tick changes nothing and the controls keep their last values.
            if (progress == (void*)IntPtr.Zero)
                return;
            // Any exception while reading is swallowed, and the next tick tries again.
            try
            {
                if ((sbyte*)progress->Message == (sbyte*)IntPtr.Zero)
                    TL_Message.Text = string.Empty;
                else
                {
                    int len = 0;
                    // This counts bytes up to the NUL terminator; for the bytes "abc\0", len is 3.
                    for (sbyte* _message = (sbyte*)progress->Message; *_message != '\0'; _message++)
                        len++;
                    // Exactly len bytes are decoded as UTF-8, so the terminator is not part of the
                    // text.
                    TL_Message.Text = new string((sbyte*)progress->Message, 0, len, System.Text.Encoding.UTF8);
                }
                UI_Progress.Minimum = 0;
                // Maximum is set from Total before Value, so Finished is placed against the
                // current total rather than the previous one.
                UI_Progress.Maximum = progress->Total;
                UI_Progress.Value = progress->Finished;
            }
            catch (Exception)
            {
            }
        }
    }
}
