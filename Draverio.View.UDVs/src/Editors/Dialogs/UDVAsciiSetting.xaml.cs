/*
 * Shows or hides the setting panel for a text part's register-string source, driven entirely by
 * the bound Core: the registered change callback forwards each new Core to OnCoreChanged, which
 * decides visibility.
 */
using Draverio.Common.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVAsciiSetting.xaml 的交互逻辑：字符串文本所读写的寄存器与长度。
    /// </summary>
    public partial class UDVAsciiSetting : UserControl
    {
        public UDVAsciiSetting()
        {
            InitializeComponent();
        }

        public IUDVTextItem Core
        {
            get { return (IUDVTextItem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVTextItem), typeof(UDVAsciiSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Static callback for the Core property; it casts to the owning control and lets a
        /// subclass react through the virtual OnCoreChanged.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVAsciiSetting) ((UDVAsciiSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Only a text part whose source is a register string shows the panel.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null Core collapses the panel too.
            Visibility = Core?.Getter is IUDVPlcString ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
