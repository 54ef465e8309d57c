/*
 * Dialog content that holds an Accuracy value, 64 unless changed, and turns the Yes and No button
 * clicks into the dialog's Yes and No events. A host can read Accuracy after Yes. The title is a
 * fixed string, not looked up from App.LS.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// TECAMLoadFromCADDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class TECAMLoadFromCADDialog : UserControl, IDialog
    {
        public TECAMLoadFromCADDialog()
        {
            InitializeComponent();
        }

        // ウィンドウタイトル
        public object Title
        {
            get
            {
                return "CAD生成插值点";
            }
        }

        /// <summary>
        /// Registered without a change callback or validation, so any int, including zero or a
        /// negative number, is kept as set.
        /// </summary>
        public static readonly DependencyProperty AccuracyProperty = DependencyProperty.Register(
            "Accuracy",
            typeof(int),
            typeof(TECAMLoadFromCADDialog),
            new PropertyMetadata(64));

        public int Accuracy
        {
            get
            {
                return (int)this.GetValue(AccuracyProperty);
            }
            set
            {
                this.SetValue(AccuracyProperty, value);
            }
        }

        // YESボタン
        public event RoutedEventHandler Yes;

        // NOボタン
        public event RoutedEventHandler No;

        /// <summary>
        /// Both clicks pass the original routed event args on, with this control as the sender.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}
