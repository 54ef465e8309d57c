/*
 * Lets the user pick one Enum_UDVMovingPlacedMisleading value out of those present in Flags.
 * Setting Flags rebuilds the SP_Main panel with one localized button per matching member. Clicking
 * a button stores its value in Determined and then raises Yes, so a Yes handler can read the
 * choice.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVMisleadingDetermineDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UDVMisleadingDetermineDialog : UserControl, IDialog
    {
        /// <summary>
        /// Defaults to zero, and WPF runs the callback only on an actual change, so until Flags
        /// gets a nonzero value the panel keeps whatever the XAML put in it.
        /// </summary>
        public static readonly DependencyProperty FlagsProperty =
            DependencyProperty.Register("Flags", typeof(Enum_UDVMovingPlacedMisleading), typeof(UDVMisleadingDetermineDialog), new PropertyMetadata((Enum_UDVMovingPlacedMisleading)0, new PropertyChangedCallback(OnPropertyChanged_Flags)));

        public UDVMisleadingDetermineDialog()
        {
            InitializeComponent();
        }

        public Enum_UDVMovingPlacedMisleading Flags
        {
            get { return (Enum_UDVMovingPlacedMisleading)GetValue(FlagsProperty); }
            set { SetValue(FlagsProperty, value); }
        }
        private static void OnPropertyChanged_Flags(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMisleadingDetermineDialog) ((UDVMisleadingDetermineDialog)d).OnFlagsChanged(e);
        }
        protected virtual void OnFlagsChanged(DependencyPropertyChangedEventArgs e)
        {
            // Old buttons are unhooked and emptied before the panel is cleared, so a discarded
            // button keeps no handler to this dialog and no enum value in its Tag.
            foreach (Button _item in SP_Main.Children)
            {
                _item.Click -= OnButtonClick;
                _item.Content = null;
                _item.Tag = null;
            }
            SP_Main.Children.Clear();
            // Enum.GetValues yields members ordered by underlying value, which sets the button
            // order; Flags holding members 1 and 4 of a 1, 2, 4 enum gives buttons for 1 then 4.
            foreach (Enum_UDVMovingPlacedMisleading _value in Enum.GetValues(typeof(Enum_UDVMovingPlacedMisleading)))
            {
                if (_value == 0) continue;
                // The test is any shared bit, not full containment, so a member combining several
                // bits gets a button when one of its bits is in Flags.
                if ((Flags & _value) == 0) continue;
                MButton _button = new MButton();
                _button.Width = 100;
                _button.Height = 24;
                _button.Content = App.LS["UDV.Misleading."+_value.ToString()];
                _button.Tag = _value;
                _button.Click += OnButtonClick;
                SP_Main.Children.Add(_button);
            }
        }

        public static readonly DependencyProperty DeterminedProperty =
            DependencyProperty.Register("Determined", typeof(Enum_UDVMovingPlacedMisleading), typeof(UDVMisleadingDetermineDialog), new PropertyMetadata((Enum_UDVMovingPlacedMisleading)0, new PropertyChangedCallback(OnPropertyChanged_Determined)));
        public Enum_UDVMovingPlacedMisleading Determined
        {
            get { return (Enum_UDVMovingPlacedMisleading)GetValue(DeterminedProperty); }
            set { SetValue(DeterminedProperty, value); }
        }
        private static void OnPropertyChanged_Determined(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVMisleadingDetermineDialog) ((UDVMisleadingDetermineDialog)d).OnDeterminedChanged(e);
        }
        protected virtual void OnDeterminedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public object Title
        {
            get { return App.LS["UDV.Misleading.Determine"]; }
        }

        public event System.Windows.RoutedEventHandler Yes;
        public event System.Windows.RoutedEventHandler No;

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button)) return;
            Button _sender = (Button)sender;
            if (!(_sender.Tag is Enum_UDVMovingPlacedMisleading)) return;
            // Determined is set before Yes is raised so the handler already sees the choice; a
            // sender that is not a button or has no enum Tag raises nothing.
            this.Determined = (Enum_UDVMovingPlacedMisleading)_sender.Tag;
            if (Yes != null) Yes(this, e);
        }
    }
}
