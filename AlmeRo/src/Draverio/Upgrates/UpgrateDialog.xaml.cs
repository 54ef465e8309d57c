using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Properties;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace Draverio.Upgrates
{
    /// <summary>
    /// UpgrateDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UpgrateDialog : UserControl, IDialog
    {
        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        public UpgrateDialog()
        {
            // Progress is pulled, not pushed. While the control is visible, a timer copies the
            // Downloader's figures into the dependency properties below.
            InitializeComponent();
        }

        #endregion

        #region 依赖属性

        /// <summary>
        /// 想要更新成的版本
        /// </summary>
        public LaterVersion LaterVersion
        {
            get
            {
                return (LaterVersion)GetValue(LaterVersionProperty);
            }
            set
            {
                SetValue(LaterVersionProperty, value);
            }
        }
        /// <summary>
        /// 是否正在下载
        /// </summary>
        public bool IsDownloading
        {
            get
            {
                return (bool)GetValue(IsDownloadingProperty);
            }
            set
            {
                SetValue(IsDownloadingProperty, value);
            }
        }
        /// <summary>
        /// 下载器
        /// </summary>
        public Downloader Downloader
        {
            get
            {
                return (Downloader)GetValue(DownloaderProperty);
            }
            set
            {
                SetValue(DownloaderProperty, value);
            }
        }
        /// <summary>
        /// 总大小
        /// </summary>
        public long BytesSize
        {
            get
            {
                return (long)GetValue(BytesSizeProperty);
            }
            set
            {
                SetValue(BytesSizeProperty, value);
            }
        }
        /// <summary>
        /// 已经完成的大小
        /// </summary>
        public long BytesDone
        {
            get
            {
                return (long)GetValue(BytesDoneProperty);
            }
            set
            {
                SetValue(BytesDoneProperty, value);
            }
        }
        /// <summary>
        /// 下载速度
        /// </summary>
        public long DownloadVelocity
        {
            get
            {
                return (long)GetValue(DownloadVelocityProperty);
            }
            set
            {
                SetValue(DownloadVelocityProperty, value);
            }
        }

        #endregion

        #region 依赖属性接口

        /// <summary>
        /// 想要更新成的版本依赖属性
        /// </summary>
        public static readonly DependencyProperty LaterVersionProperty = DependencyProperty.Register("LaterVersion", typeof(LaterVersion), typeof(UpgrateDialog),
            new PropertyMetadata(null, OnPropertyChanged_LaterVersion));
        /// <summary>
        /// 是否正在下载依赖属性
        /// </summary>
        public static readonly DependencyProperty IsDownloadingProperty = DependencyProperty.Register("IsDownloading", typeof(bool), typeof(UpgrateDialog),
            new PropertyMetadata(false, OnPropertyChanged_IsDownloading));
        /// <summary>
        /// 下载器依赖属性
        /// </summary>
        public static readonly DependencyProperty DownloaderProperty = DependencyProperty.Register("Downloader", typeof(Downloader), typeof(UpgrateDialog),
            new PropertyMetadata(null, OnPropertyChanged_Downloader));
        /// <summary>
        /// 总大小依赖属性
        /// </summary>
        public static readonly DependencyProperty BytesSizeProperty = DependencyProperty.Register("BytesSize", typeof(long), typeof(UpgrateDialog),
            new PropertyMetadata(0L, OnPropertyChanged_BytesSize));
        /// <summary>
        /// 已经完成的大小依赖属性
        /// </summary>
        public static readonly DependencyProperty BytesDoneProperty = DependencyProperty.Register("BytesDone", typeof(long), typeof(UpgrateDialog),
            new PropertyMetadata(0L, OnPropertyChanged_BytesDone));
        /// <summary>
        /// 下载速度依赖属性
        /// </summary>
        public static readonly DependencyProperty DownloadVelocityProperty = DependencyProperty.Register("DownloadVelocity", typeof(long), typeof(UpgrateDialog),
            new PropertyMetadata(0L, OnPropertyChanged_DownloadVelocity));

        #endregion

        #region 财产

        /// <summary>
        /// timer
        /// </summary>
        DispatcherTimer timer;
        /// <summary>
        /// is download completed
        /// </summary>
        bool isdownloadcompleted;

        #endregion

        #region IDialog

        /// <summary>
        /// title
        /// </summary>
        public object Title
        {
            get
            {
                return Draverio.Common.App.LS["Dialog.Upgrade"];
            }
        }

        #endregion

        #region Yes No

        /// <summary>
        /// the event - yes
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// the event - no
        /// </summary>
        public event RoutedEventHandler No;
        /// <summary>
        /// download completed
        /// </summary>
        public event EventHandler DownloadCompleted;

        /// <summary>
        /// the click - yes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The dialog, not the button, is passed as sender.
            Yes?.Invoke(this, e);
        }
        /// <summary>
        /// the click - no
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        #endregion

        #region Visible

        /// <summary>
        /// on property changed - Base Visible
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only IsVisible changes manage the timer. Every other property change only reaches
            // the base.
            if (e.Property == IsVisibleProperty)
            {
                if (this.IsVisible)
                {
                    // A new timer is made for each show. DispatcherTimer ticks on the UI thread,
                    // so the tick may set dependency properties. 200 ms sets how often the figures
                    // refresh.
                    timer = new DispatcherTimer();
                    timer.Interval = TimeSpan.FromMilliseconds(200);
                    timer.Tick += OnTimerTick;
                    timer.Start();
                }
                else
                {
                    // This is reached only when IsVisible goes from true to false, after the show
                    // that created the timer. Unhooking Tick and dropping the reference lets the
                    // next show start a new timer.
                    timer.Stop();
                    timer.Tick -= OnTimerTick;
                    timer = null;
                }
            }
        }
        /// <summary>
        /// on timer tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // update informations
            var kdownloader = this.Downloader;
            // Until a Downloader is assigned, the properties keep their defaults of 0.
            if (kdownloader == null)
            {
                return;
            }
            // The figures are read while the worker writes them, so each tick shows a snapshot
            // that may lag behind it. BytesSize reads -1 until the response arrives.
            this.BytesDone = kdownloader.BytesDone;
            this.BytesSize = kdownloader.BytesSize;
            this.DownloadVelocity = kdownloader.DownloadVelocity;

            // onlyonce
            if (kdownloader.IsCompleted && !isdownloadcompleted)
            {
                // isdownloadcompleted is never reset, so DownloadCompleted fires at most once per
                // dialog, even across hide and show or a new Downloader. IsCompleted is also true
                // after a failed download, so the event fires then too.
                isdownloadcompleted = true;
                DownloadCompleted?.Invoke(this, e);
            }
        }

        #endregion

        #region 依赖属性改变情况

        /// <summary>
        /// on property changed - LaterVersion
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_LaterVersion(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callbacks are registered with UpgrateDialog as owner, and the type test guards
            // the cast before forwarding to the instance hook.
            if (d is UpgrateDialog)
            {
                ((UpgrateDialog)d).OnLaterVersionChanged(e);
            }
        }
        /// <summary>
        /// on property changed - LaterVersion
        /// </summary>
        /// <param name="e"></param>
        protected void OnLaterVersionChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>
        /// on property changed - IsDownloading
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_IsDownloading(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog)
            {
                ((UpgrateDialog)d).OnIsDownloadingChanged(e);
            }
        }
        /// <summary>
        /// on property changed - IsDownloading
        /// </summary>
        /// <param name="e"></param>
        protected void OnIsDownloadingChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>
        /// on property changed - Downloader
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Downloader(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog)
            {
                ((UpgrateDialog)d).OnDownloaderChanged(e);
            }
        }
        /// <summary>
        /// on property changed - Downloader
        /// </summary>
        /// <param name="e"></param>
        protected void OnDownloaderChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>
        /// on property changed - BytesSize
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_BytesSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog)
            {
                ((UpgrateDialog)d).OnBytesSizeChanged(e);
            }
        }
        /// <summary>
        /// on property changed - BytesSize
        /// </summary>
        /// <param name="e"></param>
        protected void OnBytesSizeChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>
        /// on property changed - BytesDone
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_BytesDone(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog)
            {
                ((UpgrateDialog)d).OnBytesDoneChanged(e);
            }
        }
        /// <summary>
        /// on property changed - BytesDone
        /// </summary>
        /// <param name="e"></param>
        protected void OnBytesDoneChanged(DependencyPropertyChangedEventArgs e) { }
        /// <summary>
        /// on property changed - DownloadVelocity
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_DownloadVelocity(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UpgrateDialog)
            {
                ((UpgrateDialog)d).OnDownloadVelocityChanged(e);
            }
        }
        /// <summary>
        /// on property changed - DownloadVelocity
        /// </summary>
        /// <param name="e"></param>
        protected void OnDownloadVelocityChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion
    }

    #region irvc - BytesToString

    /// <summary>
    /// bytes to string
    /// </summary>
    [ValueConversion(typeof(long), typeof(string))]
    public class BytesToString : IValueConverter
    {
        /// <summary>
        /// convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value not boxed as long, null included, shows the computing text from resources.
            if (value is long)
            {
                // do the convert
                long klong = (long)value;
                // The thresholds are powers of 1024: 1,024, 1,048,576, 1,073,741,824 and
                // 1,099,511,627,776. Negative sizes such as -1 fall in this branch and show as "-1
                // bytes".
                if (klong < 1024L)
                {
                    return string.Format("{0} bytes", klong);
                }
                else if (klong < 1048576L)
                {
                    // Integer division truncates, so 2047 shows as "1 KBs".
                    return string.Format("{0} KBs", klong / (1024L));
                }
                else if (klong < 1073741824L)
                {
                    // Double division with two decimals gives "1.50 MBs" for 1,572,864.
                    // string.Format takes the decimal separator from the current culture, not from
                    // the culture argument.
                    return string.Format("{0:f2} MBs", klong / (1024.0 * 1024.0));
                }
                else if (klong < 1099511627776L)
                {
                    return string.Format("{0:f2} GBs", klong / (1024.0 * 1024.0 * 1024.0));
                }
                else
                {
                    return "> 1 tb";
                }
            }
            else
            {
                return Draverio.Common.Properties.Resources.UpgrateDialog_Computing;
            }
        }
        /// <summary>
        /// convert back
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0;
        }
    }

    #endregion

    #region irvc - VelocityToString

    /// <summary>
    /// velocity to string
    /// </summary>
    [ValueConversion(typeof(long), typeof(string))]
    public class VelocityToString : IValueConverter
    {
        /// <summary>
        /// convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is long)
            {
                // do the convert
                long klong = (long)value;
                // This uses the same scale as BytesToString with per-second units. For example,
                // 1,024,000 bytes/s from a 50 ms window shows as "1000 KB/s".
                if (klong < 1024L)
                {
                    return string.Format("{0} bytes/s", klong);
                }
                else if (klong < 1048576L)
                {
                    return string.Format("{0} KB/s", klong / (1024L));
                }
                else if (klong < 1073741824L)
                {
                    return string.Format("{0:f2} MB/s", klong / (1024.0 * 1024.0));
                }
                else if (klong < 1099511627776L)
                {
                    return string.Format("{0:f2} GB/s", klong / (1024.0 * 1024.0 * 1024.0));
                }
                else
                {
                    // Anything from 1,099,511,627,776 bytes/s upward shows as this fixed label.
                    return "> 1 tb";
                }
            }
            else
            {
                return Draverio.Common.Properties.Resources.UpgrateDialog_Computing;
            }
        }
        /// <summary>
        /// convert back
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0;
        }
    }

    #endregion
}
