/*
 * A WPF control for editing a network link's parameters, which are bound through the Params
 * dependency property. The converter binds the parameters' 32-bit address as dotted text. The Yes
 * and No buttons only raise the matching events, so whoever handles those events decides what
 * happens to the edited parameters.
 */
using Draverio.Common;
using Draverio.Common.Comm.Nets;
using Draverio.Common.Dialogs;
using System;
using System.Globalization;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.Dialogs.Configs.Nets
{
    /// <summary>
    /// The Ethernet link settings (address, port, timeout, station, remote download) the comm
    /// commands open on a clone of the link's parameters.
    /// </summary>
    public partial class NetSettingDialog : UserControl, IDialog
    {
        public NetSettingDialog()
        {
            InitializeComponent();
            TL_Station.Text = Common.Properties.Resources.NetSettingDialog_Station;
            CK_RemoteDownload.Content = Common.Properties.Resources.NetSettingDialog_RemoteDownload;
        }

        public static readonly DependencyProperty ParamsProperty = DependencyProperty.Register("Params", typeof(INetParams), typeof(NetSettingDialog), new PropertyMetadata(null));
        public INetParams Params
        {
            get { return (INetParams)GetValue(ParamsProperty); }
            set { SetValue(ParamsProperty, value); }
        }

        public object Title { get { return App.LS["Dialog.NetSetting"]; } }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // With no handler attached, the click does nothing.
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Shows the parameters' address (the first octet in the high byte, 192.168.1.8 is
    /// 0xC0A80108) in dotted form and reads it back.
    /// </summary>
    public class IPAddressConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Swapping to network order makes GetBytes list the octets first to last on any host,
            // so 0xC0A80108 gives the bytes C0 A8 01 08.
            byte[] bytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)value));
            return new IPAddress(bytes).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IPAddress address;
            // Non-string input becomes null and fails to parse, and IPv6 addresses fail the length
            // check. UnsetValue leaves the source value unchanged.
            if (!IPAddress.TryParse(value as string, out address) || address.GetAddressBytes().Length != 4)
                return DependencyProperty.UnsetValue;
            // This reverses Convert: the octets are read in machine order, then swapped so the
            // first octet lands in the high byte.
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(address.GetAddressBytes(), 0));
        }
    }
}
