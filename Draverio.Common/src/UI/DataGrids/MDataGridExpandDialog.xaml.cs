/*
 * Code-behind for a dialog window with an integer Expand dependency property that defaults to 1.
 * Its two click handlers only forward the button clicks as the Yes and No events, with the window
 * as sender.
 */
namespace Draverio.Common.UI.DataGrids
{
    using Draverio.Common;

    public partial class MDataGridExpandDialog : System.Windows.Window
    {
        public static readonly System.Windows.DependencyProperty ExpandProperty = System.Windows.DependencyProperty.Register("Expand", typeof(int), typeof(MDataGridExpandDialog), new System.Windows.PropertyMetadata(1));

        public MDataGridExpandDialog()
        {
            this.InitializeComponent();
        }

        public int Expand
        {
            get { return (int)this.GetValue(ExpandProperty); }
            set { this.SetValue(ExpandProperty, value); }
        }

        public event System.Windows.RoutedEventHandler Yes;
        public event System.Windows.RoutedEventHandler No;
        
        private void BN_Yes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The check skips raising when no handler is subscribed; the routed args are passed on
            // unchanged.
            if (this.Yes != null)
                this.Yes(this, e);
        }

        private void BN_No_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.No != null)
                this.No(this, e);
        }
    }
}
