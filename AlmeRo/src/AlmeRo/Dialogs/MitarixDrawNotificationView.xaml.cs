/*
 * Shows a window with the given message text and forces focus and activation each time the window
 * is activated.
 */
namespace AlmeRo.Dialogs
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Draverio.Common.UI;

    /// <summary>
    /// Interaction logic for MitarixDrawNotificationView.xaml
    /// </summary>
    public partial class MitarixDrawNotificationView : Window
    {
        public MitarixDrawNotificationView(string message)
            : base()
        {
            // InitializeComponent must run first, because Message is the XAML-named element it
            // creates.
            InitializeComponent();
            Message.Text = message;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            this.Focus();
            this.Activate();
        }
    }
}
