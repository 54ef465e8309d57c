/*
 * Shows an IUDVValue held in the Core dependency property. When Core is assigned, the control
 * moves its PropertyChanged subscription from the old value to the new one and picks which child
 * to show: BN_Boolean for boolean values, UI_LadValBox otherwise. The button's caption reads ON or
 * OFF from the boolean value and is refreshed on the UI thread when that value reports a change to
 * Value. Clicking the button inverts the value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Alerts.Dialogs
{
    /// <summary>
    /// 用于 UDVAlert 的内容值框控件
    /// </summary>
    public partial class UDVDisAlertNoticeValueBox : UserControl
    {
        public UDVDisAlertNoticeValueBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 核心
        /// </summary>
        public static readonly DependencyProperty CorePropety = DependencyProperty.Register("Core",
            typeof(IUDVValue), typeof(UDVDisAlertNoticeValueBox), new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// 核心
        /// </summary>
        public IUDVValue Core
        {
            get { return (IUDVValue)GetValue(CorePropety); }
            set { SetValue(CorePropety, value); }
        }

        /// <summary>
        /// 核心改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Dependency property callbacks are static, so this forwards the change to the
            // instance whose Core was set.
            if (d is UDVDisAlertNoticeValueBox)
                (d as UDVDisAlertNoticeValueBox).OnCoreChanged(e);
        }

        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the replaced value stops it from refreshing this control after it is
            // no longer shown.
            if (e.OldValue is IUDVValue)
                (e.OldValue as IUDVValue).PropertyChanged -= OnCorePropertyChanged;

            if (e.NewValue is IUDVValue)
                (e.NewValue as IUDVValue).PropertyChanged += OnCorePropertyChanged;

            if (Core is IUDVValue<Boolean>)
            { 
                BN_Boolean.Visibility = Visibility.Visible;
                UI_LadValBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                BN_Boolean.Visibility = Visibility.Collapsed;
                UI_LadValBox.Visibility = Visibility.Visible;
            }

            // Runs after the visibility switch so a newly assigned boolean shows its caption at
            // once instead of waiting for its first change.
            BN_Boolean_Update();
        }

        protected void BN_Boolean_Update()
        {
            // A null or non-boolean Core fails this test, leaving the caption untouched.
            if (!(Core is IUDVValue<Boolean>))
                return;
            IUDVValue<Boolean> value = (Core as IUDVValue<Boolean>);

            BN_Boolean.Content = value.Value ? "ON" : "OFF";
        }

        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties are ignored, since only a boolean's Value affects the
            // caption.
            if (sender is IUDVValue<Boolean> && "Value".Equals(e.PropertyName))
            {
                // The event may arrive on another thread, so the update is run synchronously on
                // the control's dispatcher.
                Dispatcher.Invoke(new Action(BN_Boolean_Update));
            }
        }

        private void BN_Boolean_Click(object sender, RoutedEventArgs e)
        {
            if (!(Core is IUDVValue<Boolean>))
                return;
            IUDVValue<Boolean> value = (Core as IUDVValue<Boolean>);

            // The caption is not set here; it follows through OnCorePropertyChanged if the value
            // reports the change.
            value.Value = !value.Value;
        }
    }
}
