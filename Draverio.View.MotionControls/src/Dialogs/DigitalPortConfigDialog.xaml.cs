/*
 * Two pieces work together to edit a hardware port's pulse settings. A value converter wraps an
 * int in a TimeFactor and unwraps it again. A dialog control rebuilds its controls from the port
 * each time Port is assigned. It shows or hides panels by port kind and hides the equivalent panel
 * for the Yuhek_101 card category. Confirming copies the control values back into the port and
 * then raises Yes. Cancelling raises No and leaves the port untouched.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Core.MotionControls.Hardwares.HwPorts;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Draverio.View.MotionControls.Dialogs
{
    [ValueConversion(typeof(int), typeof(TimeFactor))]
    public class TimeFactor_Value2Object : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a boxed int, including null, becomes a TimeFactor built from 0.
            return new TimeFactor(value is int ? (int)value : 0);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reverses Convert by reading Factor; any other value, including null, gives 0.
            return value is TimeFactor ? ((TimeFactor)value).Factor : 0;
        }
    }

    /// <summary>
    /// DigitalPortConfigDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DigitalPortConfigDialog : UserControl, IDialog
    {
        /// <summary>
        /// Defaults to null; every new value runs OnPropertyChanged_Port, which rebuilds the
        /// controls from the newly assigned port.
        /// </summary>
        public static readonly DependencyProperty PortProperty = DependencyProperty.Register("Port", typeof(IHardwarePort), typeof(DigitalPortConfigDialog), new PropertyMetadata(null, OnPropertyChanged_Port));
        public DigitalPortConfigDialog()
        {
            InitializeComponent();
        }
        public object Title { get { return Draverio.Common.Properties.Resources.MC_Config; } }
        public IHardwarePort Port { get { return (IHardwarePort)GetValue(PortProperty); } set { SetValue(PortProperty, value); } }
        static void OnPropertyChanged_Port(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Guards the cast, since the static callback receives only a DependencyObject.
            if (d is DigitalPortConfigDialog) (d as DigitalPortConfigDialog).OnPortChanged(e);
        }
        protected void OnPortChanged(DependencyPropertyChangedEventArgs e)
        {
            _Init();
        }

        /// <summary>
        /// Reads Port once and fills the controls from it. A null port, or one of neither handled
        /// kind, only gets the item sources set and leaves every other control as it was.
        /// </summary>
        private void _Init()
        {
            var port = this.Port;
            // Item sources are set before any SelectedItem assignment, so the port's mode objects
            // can be found in the lists.
            CB_InMode.ItemsSource = MPulseInputMode.List;
            CB_OutMode.ItemsSource = PulseOutputMode.List;
            if (port is HighOutputPort)
            {
                var port1 = port as HighOutputPort;
                // This port kind carries only an output mode and an equivalent, so the enable,
                // input mode and doubling panels are hidden.
                CB_Enable.Visibility = Visibility.Collapsed;
                SP_InMode.Visibility = Visibility.Collapsed;
                SP_Doubling.Visibility = Visibility.Collapsed;
                CB_OutMode.SelectedItem = port1.Mode;
                SP_Equivalent.Visibility = port1.Mapped.Category.E== Enum_SupportedCategory.Yuhek_101? Visibility.Collapsed:Visibility.Visible;
                TB_Equivalent.ValueD = port1.PulseEquivalent;
            }
            if (port is MHighOutputPort)
            {
                var port1 = port as MHighOutputPort;
                // These are set Visible explicitly because an earlier HighOutputPort on the same
                // control may have collapsed them.
                CB_Enable.Visibility = Visibility.Visible;
                SP_InMode.Visibility = Visibility.Visible;
                SP_Doubling.Visibility = Visibility.Visible;
                CB_Enable.IsChecked = port1.IsEnable;
                CB_OutMode.SelectedItem = port1.PulseOutputMode;
                CB_InMode.SelectedItem = port1.PulseInputMode;
                // Maps Doubling to an index: 1 goes to 0, 2 goes to 1, and any other value goes to
                // 2. OnEnsure turns index 2 back into 4, so a stored 3 comes back as 4 after
                // confirming.
                if (port1.Doubling == 1) CB_Doubling.SelectedIndex = 0;
                else if (port1.Doubling == 2) CB_Doubling.SelectedIndex = 1;
                else CB_Doubling.SelectedIndex = 2;
                SP_Equivalent.Visibility = port1.Mapped.Category.E == Enum_SupportedCategory.Yuhek_101 ? Visibility.Collapsed : Visibility.Visible;
                TB_Equivalent.ValueD = port1.PulseEquivalent;
            }
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// Writes the controls back into the port in the same per-kind order as _Init. With a null
        /// or unhandled port nothing is written, but Yes is still raised.
        /// </summary>
        void OnEnsure(object sender, RoutedEventArgs e)
        {
            var port = this.Port;
            
            if (port is HighOutputPort)
            {
                (port as HighOutputPort).Mode = CB_OutMode.SelectedItem as PulseOutputMode;
                (port as HighOutputPort).PulseEquivalent = TB_Equivalent.ValueD;
            }
            if (port is MHighOutputPort)
            {
                var port1 = port as MHighOutputPort;
                port1.IsEnable = (bool)CB_Enable.IsChecked;
                port1.PulseOutputMode = CB_OutMode.SelectedItem as PulseOutputMode;
                // The cast gives null when nothing is selected, and that null is stored in the
                // port.
                port1.PulseInputMode = CB_InMode.SelectedItem as MPulseInputMode;
                if (CB_Doubling.SelectedIndex == 0) port1.Doubling = 1;
                else if (CB_Doubling.SelectedIndex == 1) port1.Doubling = 2;
                else port1.Doubling = 4;
                port1.PulseEquivalent = TB_Equivalent.ValueD;
            }
            // Raised only after all writes, so Yes handlers already see the updated port.
            Yes?.Invoke(this, e);
        }
        void OnCancel(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// 根据卡类型设置当量是否可视
        /// </summary>
        /// <param name="category"></param>
        internal void FutureCategory(ISupportedCategory category)
        {
            // Uses the same Yuhek_101 rule as _Init, but on a category passed in directly instead
            // of one read from the port's Mapped property.
            SP_Equivalent.Visibility = category.E== Enum_SupportedCategory.Yuhek_101? Visibility.Collapsed:Visibility.Visible;
        }
    }
}
