using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// Shows the full version notice of a project being opened: the lower-version text (what
    /// changed since the project's version) or the later-version text, as OpeningNoticeCore
    /// built them. The opening notice's "more" buttons open it.
    /// </summary>
    public partial class VersionMessageDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(OpeningNoticeCore), typeof(VersionMessageDialog), new PropertyMetadata(null, OnPropertyChanged_Message));
        public static readonly DependencyProperty IsLowerVersionProperty = DependencyProperty.Register("IsLowerVersion", typeof(bool), typeof(VersionMessageDialog), new PropertyMetadata(false, OnPropertyChanged_Message));

        public VersionMessageDialog()
        {
            this.InitializeComponent();
        }

        public OpeningNoticeCore Core
        {
            get => (OpeningNoticeCore)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }

        public bool IsLowerVersion
        {
            get => (bool)GetValue(IsLowerVersionProperty);
            set => SetValue(IsLowerVersionProperty, value);
        }

        private static void OnPropertyChanged_Message(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VersionMessageDialog v)
                v.TX_Message.Text = (v.IsLowerVersion ? v.Core?.LowerVersionMessage : v.Core?.LaterVersionMessage) ?? string.Empty;
        }

        public object Title => App.LS["Dialog.VersionMessage"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e) => Yes?.Invoke(this, e);
    }
}
