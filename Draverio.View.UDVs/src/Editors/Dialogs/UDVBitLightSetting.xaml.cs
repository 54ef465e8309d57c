using Draverio.Common.Programs.Ladders;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVBitLightSetting.xaml 的交互逻辑：位灯所监视的位，与位开关的监视一样分为 ON 与 OFF 两个状态。
    /// </summary>
    public partial class UDVBitLightSetting : UserControl
    {
        public UDVBitLightSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVBitLightSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVBitLightSetting) ((UDVBitLightSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// The outgoing light is saved before the incoming one is loaded; only content controls
        /// flagged BitLight are edited here.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            _core_changing = true;
            if (e.OldValue is IUDVContentControl && ((IUDVObject)e.OldValue).Flags.HasFlag(Enum_UDVFlag.BitLight))
            {
                SaveCore((IUDVContentControl)e.OldValue);
                Visibility = Visibility.Collapsed;
            }
            if (e.NewValue is IUDVContentControl && ((IUDVObject)e.NewValue).Flags.HasFlag(Enum_UDVFlag.BitLight))
            {
                LoadCore();
                Visibility = Visibility.Visible;
            }
            _core_changing = false;
        }
        private bool _core_changing;

        public ILadVal ReadPlcValue
        {
            get { return (ILadVal)GetValue(ReadPlcValueProperty); }
            set { SetValue(ReadPlcValueProperty, value); }
        }
        public static readonly DependencyProperty ReadPlcValueProperty =
            DependencyProperty.Register("ReadPlcValue", typeof(ILadVal), typeof(UDVBitLightSetting), new PropertyMetadata(null));

        /// <summary>
        /// The monitored bit is the ON trigger's condition; a light without one gets an empty
        /// address to type into.
        /// </summary>
        public void LoadCore()
        {
            IUDVContentControl light = Core as IUDVContentControl;
            if (light == null) return;
            IUDVTriggersGroup group = light.Content as IUDVTriggersGroup;
            ReadPlcValue = (group?.Count > 0 ? group[0]?.Condition as IUDVPlcValue : null)?.PlcValue
                ?? new UDVPlcValue<bool>().PlcValue;
        }
        /// <summary>
        /// Trigger 0 (ON) follows the monitored bit and trigger 1 (OFF) is the constant-true
        /// fallback; the styles follow the same two conditions. A light without a triggers group
        /// gets one with the texts ON and OFF.
        /// </summary>
        public void SaveCore(IUDVContentControl light = null)
        {
            if (light == null) light = Core as IUDVContentControl;
            if (light == null) return;
            UDVPlcValue<bool> plcV = new UDVPlcValue<bool>();
            if (ReadPlcValue != null && plcV.PlcValue != null)
                plcV.PlcValue.Text = ReadPlcValue.Text;
            UDVTriggersGroup group = light.Content as UDVTriggersGroup;
            if (group == null || group.Count < 2)
            {
                group = new UDVTriggersGroup()
                {
                    SizeToContent = true,
                    Background = Brushes.Transparent,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                };
                group.Add(new UDVTrigger() { Value = UDVText.CreateWithText("ON"), Name = "当前值 ON" });
                group.Add(new UDVTrigger() { Value = UDVText.CreateWithText("OFF"), Name = "当前值 OFF" });
                light.Content = group;
            }
            UDVTrigger on = group[0] as UDVTrigger;
            UDVTrigger off = group[1] as UDVTrigger;
            if (on != null) on.Condition = plcV;
            if (off != null) off.Condition = new UDVValue<bool>() { Value = true };

            UDVStyleSelector styles = light.Styles as UDVStyleSelector;
            if (styles != null)
            {
                while (styles.Styles.Count < 2)
                {
                    UDVStyle style = new UDVStyle();
                    style.Background = light.Background;
                    style.Foreground = light.Foreground;
                    styles.Add(style);
                }
                styles[0].Name = on?.Name;
                styles[0].Condition = plcV;
                styles[1].Name = off?.Name;
                styles[1].Condition = new UDVValue<bool>() { Value = true };
            }
        }

        /// <summary>
        /// Hiding the panel also saves, so edits are written back when the dialog closes; not while
        /// Core changes, when the address shown still belongs to the outgoing light.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty && !IsVisible && !_core_changing && Core is IUDVContentControl
                && Core.Flags.HasFlag(Enum_UDVFlag.BitLight))
                SaveCore();
        }
    }
}
