/*
 * Edits one analog port through form controls, writing nothing back until the confirm handler
 * runs. Assigning Port fills the enable box, mode list, sample list and limit boxes from the port.
 * On confirm the limits are checked, the form values are copied onto the port and Yes is raised.
 * Cancel only raises No and leaves the port untouched. Sample counts map to list positions one way
 * when loading and the reverse way when saving.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Core.MotionControls.Hardwares.HwPorts;
using System;
using System.Windows;

namespace Draverio.View.MotionControls.Dialogs
{
    /// <summary>
    /// 模拟配置对话框。支持输入型与输出型设置。
    /// </summary>
    public partial class AnalogPortConfigDialog : IDialog
    {
        public AnalogPortConfigDialog()
        {
            InitializeComponent();
        }

        #region Port

        public static readonly DependencyProperty PortProperty = DependencyProperty.Register(
            "Port",
            typeof(IHardwarePort),
            typeof(AnalogPortConfigDialog),
            new PropertyMetadata(null, OnPropertyChanged_Port));

        /// <summary>
        /// 正在编辑的端口
        /// </summary>
        public IHardwarePort Port
        {
            get { return (IHardwarePort)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }

        private static void OnPropertyChanged_Port(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AnalogPortConfigDialog)
                ((AnalogPortConfigDialog)d).OnPortChanged(e);
        }

        protected void OnPortChanged(DependencyPropertyChangedEventArgs e)
        {
            // Runs on every Port assignment; a null Port leaves the controls as they were.
            _Init();
        }

        private void _Init()
        {
            IHardwarePort port = Port;
            if (port == null)
                return;

            // The sample row applies only to input ports; this line only collapses it and does not
            // show it again.
            if (!port.IsInput)
                SP_Sample.Visibility = Visibility.Collapsed;

            IAnalogOutputPort _output = port as IAnalogOutputPort;
            CB_Enable.IsChecked = _output.IsEnable;
            // IndexOf gives -1 when the mode is not in AnalogOutputMode.List, which leaves the
            // list with no selection.
            CB_Mode.SelectedIndex = AnalogOutputMode.List.IndexOf(_output.Mode as AnalogOutputMode);

            if (_output.IsInput)
            {
                AnalogInputPort _input = _output as AnalogInputPort;
                // Sample counts 4, 8 and 16 map to positions 0 to 2, and any other count selects
                // position 3. A port holding 12 therefore shows position 3 and is saved back as
                // 32.
                switch (_input.Sample)
                {
                    case 4:
                        CB_Sample.SelectedIndex = 0;
                        break;
                    case 8:
                        CB_Sample.SelectedIndex = 1;
                        break;
                    case 16:
                        CB_Sample.SelectedIndex = 2;
                        break;
                    default:
                        CB_Sample.SelectedIndex = 3;
                        break;
                }
            }
            TB_Low.ValueI = _output.LimitLow;
            TB_High.ValueI = _output.LimitHigh;
        }

        #endregion

        #region IDialog

        public object Title
        {
            get { return Common.Properties.Resources.MC_Config; }
        }

        internal void FutureCategory(ISupportedCategory category)
        {
        }

        public event RoutedEventHandler Yes;

        public event RoutedEventHandler No;

        private void OnEnsure(object sender, RoutedEventArgs e)
        {
            // Only a high limit below the low one is rejected, so equal limits pass. With Low 10
            // and High 5 a warning is shown and nothing on the port changes.
            if (TB_High.ValueI < TB_Low.ValueI)
            {
                App.MW.ShowUnder(Common.Properties.Resources.MC_Range_Error, Enum_MessageBoxIcon.Warning);
                return;
            }

            // The concrete AnalogOutputPort type is needed; any other port type returns without
            // writing or raising Yes.
            AnalogOutputPort port = Port as AnalogOutputPort;
            if (port == null)
                return;

            port.IsEnable = CB_Enable.IsChecked.Value;
            // With no mode selected (-1) the port keeps its current mode.
            if (CB_Mode.SelectedIndex >= 0)
                port.Mode = AnalogOutputMode.List[CB_Mode.SelectedIndex];
            if (port.IsInput)
            {
                AnalogInputPort input = port as AnalogInputPort;
                switch (CB_Sample.SelectedIndex)
                {
                    case 0:
                        input.Sample = 4;
                        break;
                    case 1:
                        input.Sample = 8;
                        break;
                    case 2:
                        input.Sample = 16;
                        break;
                    // Position 3 and no selection (-1) both save 32.
                    default:
                        input.Sample = 32;
                        break;
                }
            }
            port.LimitLow = TB_Low.ValueI;
            port.LimitHigh = TB_High.ValueI;

            if (Yes != null)
                Yes(this, e);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            if (No != null)
                No(this, e);
        }

        #endregion
    }
}
