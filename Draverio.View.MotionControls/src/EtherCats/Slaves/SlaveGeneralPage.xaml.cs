/*
 * Shows general data of one EtherCAT slave, here the link taken from its URL. Changing Core
 * rewrites the hyperlink's text and target, and a click opens the target only for web schemes.
 */
using Draverio.Common.MotionControls.Bus;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.EtherCats.Slaves
{
    /// <summary>
    /// SlaveGeneralPage.xaml 的交互逻辑
    /// </summary>
    public partial class SlaveGeneralPage : UserControl
    {
        public SlaveGeneralPage()
        {
            InitializeComponent();
        }

        #region 核心

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IEtherCatSlave), typeof(SlaveGeneralPage), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IEtherCatSlave Core
        {
            get => (IEtherCatSlave)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SlaveGeneralPage sgp)
                sgp.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.Core?.URL != null)
            {
                // The URL text is shown even when it does not parse as an absolute URI;
                // NavigateUri is then null, and clicks do nothing.
                HL_Link.NavigateUri = Uri.TryCreate(this.Core.URL, UriKind.Absolute, out var uri) ? uri : null;
                HL_Link.Inlines.Clear();
                HL_Link.Inlines.Add(this.Core.URL);
            }
            else
            {
                HL_Link.NavigateUri = null;
                HL_Link.Inlines.Clear();
            }
        }

        #endregion

        private void OnNavigate(object sender, RoutedEventArgs e)
        {
            var uri = HL_Link.NavigateUri;
            // Only http and https targets are started, so a missing target or any other scheme is
            // ignored.
            if (uri == null || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return;
            Process.Start(new ProcessStartInfo(uri.AbsoluteUri));
        }
    }
}
