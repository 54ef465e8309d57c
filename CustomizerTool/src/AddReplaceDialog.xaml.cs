/*
 * A yes/no dialog like AddRemoveDialog, but carrying two names, OldName and NewName, both
 * dependency properties with empty-string defaults; ShowDialog returns true from the yes handler
 * and false from the no handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomizerTool
{
    public partial class AddReplaceDialog : Window
    {
        public static DependencyProperty OldNameProperty = DependencyProperty.Register("OldName", typeof(string), typeof(AddReplaceDialog), new PropertyMetadata(""));
        /// <summary>
        /// Registered against AddReplaceDialog, so these properties are kept apart from the
        /// same-named property on AddRemoveDialog.
        /// </summary>
        public static DependencyProperty NewNameProperty = DependencyProperty.Register("NewName", typeof(string), typeof(AddReplaceDialog), new PropertyMetadata(""));

        public AddReplaceDialog()
        {
            InitializeComponent();
        }

        public string OldName
        {
            get { return (string)GetValue(OldNameProperty); }
            set { SetValue(OldNameProperty, value); }
        }

        public string NewName
        {
            get { return (string)GetValue(NewNameProperty); }
            set { SetValue(NewNameProperty, value); }
        }

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
