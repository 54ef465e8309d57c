/*
 * Upgrade dialog control that relays its two buttons as Yes and No events and shows the progress
 * of a Downloader. While the control is visible, a 200 ms DispatcherTimer copies the downloader's
 * size, done count and speed into dependency properties for binding. The timer raises
 * DownloadCompleted the first time it sees the downloader finished. The timer is created when the
 * control becomes visible and discarded when it is hidden, so no polling happens while it is
 * hidden. The per-property change hooks are empty.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.Upgrates
{
    /// <summary>
    /// Interaction logic for UpgrateDialog.xaml
    /// </summary>
    public partial class UpgrateDialog : UserControl, IDialog
    {
        /// <summary>
        /// Defaults to null; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty LaterVersionProperty = DependencyProperty.Register("LaterVersion", typeof(LaterVersion), typeof(UpgrateDialog), new PropertyMetadata((LaterVersion)null, OnPropertyChanged_LaterVersion));
        /// <summary>
        /// Nothing in this class sets IsDownloading; it is state for the host and for bindings.
        /// </summary>
        public static readonly DependencyProperty IsDownloadingProperty = DependencyProperty.Register("IsDownloading", typeof(bool), typeof(UpgrateDialog), new PropertyMetadata(false, OnPropertyChanged_IsDownloading));
        /// <summary>
        /// Read on every timer tick; while it is null, ticks do nothing.
        /// </summary>
        public static readonly DependencyProperty DownloaderProperty = DependencyProperty.Register("Downloader", typeof(Downloader), typeof(UpgrateDialog), new PropertyMetadata((Downloader)null, OnPropertyChanged_Downloader));
        /// <summary>
        /// The default is cast to long because WPF rejects a metadata default whose type differs
        /// from the property type, and a plain 0 is an int.
        /// </summary>
        public static readonly DependencyProperty BytesSizeProperty = DependencyProperty.Register("BytesSize", typeof(long), typeof(UpgrateDialog), new PropertyMetadata((long)0, OnPropertyChanged_BytesSize));
        public static readonly DependencyProperty BytesDoneProperty = DependencyProperty.Register("BytesDone", typeof(long), typeof(UpgrateDialog), new PropertyMetadata((long)0, OnPropertyChanged_BytesDone));
        public static readonly DependencyProperty DownloadVelocityProperty = DependencyProperty.Register("DownloadVelocity", typeof(long), typeof(UpgrateDialog), new PropertyMetadata((long)0, OnPropertyChanged_DownloadVelocity));

        /// <summary>
        /// Exists only while the control is visible.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Never cleared in this class, so DownloadCompleted fires at most once per dialog
        /// instance, even if another Downloader is assigned later.
        /// </summary>
        private bool isdownloadcompleted;

        #region Construction

        public UpgrateDialog()
        {
            InitializeComponent();
        }

        #endregion Construction

        /// <summary>
        /// 获取更新版本
        /// </summary>
        public LaterVersion LaterVersion
        {
            get { return (LaterVersion)this.GetValue(LaterVersionProperty); }
            set { this.SetValue(LaterVersionProperty, value); }
        }
        private static void OnPropertyChanged_LaterVersion(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback routes the change to the instance that changed; the same pattern
            // is used for every property below.
            if (d is UpgrateDialog) (d as UpgrateDialog).OnLaterVersionChanged(e);
        }
        protected void OnLaterVersionChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 获取是否正在下载
        /// </summary>
        public bool IsDownloading
        {
            get { return (bool)this.GetValue(IsDownloadingProperty); }
            set { this.SetValue(IsDownloadingProperty, value); }
        }
        private static void OnPropertyChanged_IsDownloading(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog) (d as UpgrateDialog).OnIsDownloadingChanged(e);
        }
        protected void OnIsDownloadingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 获取下载器
        /// </summary>
        public Downloader Downloader
        {
            get { return (Downloader)this.GetValue(DownloaderProperty); }
            set { this.SetValue(DownloaderProperty, value); }
        }
        private static void OnPropertyChanged_Downloader(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog) (d as UpgrateDialog).OnDownloaderChanged(e);
        }
        protected void OnDownloaderChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long BytesSize
        {
            get
            {
                return (long)this.GetValue(BytesSizeProperty);
            }
            set
            {
                this.SetValue(BytesSizeProperty, value);
            }
        }
        private static void OnPropertyChanged_BytesSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog)
            {
                (d as UpgrateDialog).OnBytesSizeChanged(e);
            }
        }
        protected void OnBytesSizeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 已经下载的部分
        /// </summary>
        public long BytesDone
        {
            get
            {
                return (long)this.GetValue(BytesDoneProperty);
            }
            set
            {
                this.SetValue(BytesDoneProperty, value);
            }
        }
        private static void OnPropertyChanged_BytesDone(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog)
            {
                (d as UpgrateDialog).OnBytesDoneChanged(e);
            }
        }
        protected void OnBytesDoneChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 下载速度
        /// </summary>
        public long DownloadVelocity
        {
            get
            {
                return (long)this.GetValue(DownloadVelocityProperty);
            }
            set
            {
                this.SetValue(DownloadVelocityProperty, value);
            }
        }
        private static void OnPropertyChanged_DownloadVelocity(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog)
            {
                (d as UpgrateDialog).OnDownloadVelocityChanged(e);
            }
        }
        protected void OnDownloadVelocityChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// (实现) 获取标题
        /// </summary>
        public object Title { get { return App.LS["Dialog.Upgrade"]; } }

        /// <summary>
        /// 确认时发生
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// 否定时发生
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 下载完毕
        /// </summary>
        public event EventHandler DownloadCompleted;

        /// <summary>
        /// Raised with the dialog as sender; the null-conditional call makes a click with no
        /// subscriber do nothing.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }

        /// <summary>
        /// The base call comes first so normal property handling finishes before the timer is
        /// started or stopped.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                /// 开始独立线程协助状态变化
                if (this.IsVisible)
                {
                    // A new timer is created each time the control is shown.
                    this.timer = new DispatcherTimer();
                    this.timer.Interval = TimeSpan.FromMilliseconds(200);
                    this.timer.Tick += this.OnTimerTick;
                    this.timer.Start();
                }
                else
                {
                    // Stopping the timer and removing the handler ensures the discarded timer
                    // raises no further ticks.
                    this.timer.Stop();
                    this.timer.Tick -= this.OnTimerTick;
                    this.timer = null;
                }
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Copied into a local so that the whole tick uses one Downloader even if the property
            // changes meanwhile.
            Downloader downloader = this.Downloader;
            if (downloader == null)
            {
                return;
            }
            // Setting an equal value raises no change notification, so unchanged counters do not
            // refresh their bindings.
            this.BytesDone = downloader.BytesDone;
            this.BytesSize = downloader.BytesSize;
            this.DownloadVelocity = downloader.DownloadVelocity;

            // The flag makes sure a finished downloader raises the event once, not on every later
            // tick.
            if (downloader.IsCompleted && !this.isdownloadcompleted)
            {
                this.isdownloadcompleted = true;
                // The timer's EventArgs are passed on as the event's arguments.
                this.DownloadCompleted?.Invoke(this, e);
            }
        }
    }
}
