/*
 * Yes/no dialog about one name, kept in the OldName dependency property so WPF binding can reach
 * it; each button handler sets DialogResult and closes, so ShowDialog returns true for yes and
 * false for no.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomizerTool
{
    public partial class AddRemoveDialog : Window
    {
        /// <summary>
        /// Default is an empty string, not null.
        /// </summary>
        public static DependencyProperty OldNameProperty = DependencyProperty.Register("OldName", typeof(string), typeof(AddRemoveDialog), new PropertyMetadata(""));

        public AddRemoveDialog()
        {
            InitializeComponent();
        }

        public string OldName
        {
            get { return (string)GetValue(OldNameProperty); }
            set { SetValue(OldNameProperty, value); }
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
