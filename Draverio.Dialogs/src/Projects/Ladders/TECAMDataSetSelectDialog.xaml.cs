/*
 * Dialog content that asks the user to pick a cam data set kind. Each of the four buttons stores a
 * resource string in SelectedText and then raises Yes, so a host reading SelectedText in its Yes
 * handler gets the chosen kind. Core holds a ladder unit, but its change hook is empty here; both
 * hooks are virtual so subclasses can react. No is declared but never raised in this class.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// TECAMDataSetSelectDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class TECAMDataSetSelectDialog : UserControl, IDialog
    {
        public TECAMDataSetSelectDialog()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Registered with a callback that only forwards to the virtual OnCoreChanged.
        /// </summary>
        public ILadUnit Core
        {
            get
            {
                return (ILadUnit)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }

        // 依存関係プロパティの定義
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(ILadUnit),
            typeof(TECAMDataSetSelectDialog),
            new PropertyMetadata(
                null,
                new PropertyChangedCallback(OnPropertyChanged_Core)
            ));

        // 依存関係プロパティの値が変化したイベント
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TECAMDataSetSelectDialog) ((TECAMDataSetSelectDialog)d).OnCoreChanged(e);
        }

        // コアが変わった
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Stays an empty string until a button is pressed, so a host that gets no Yes should not
        /// trust it.
        /// </summary>
        public string SelectedText
        {
            get
            {
                return (string)this.GetValue(SelectedTextProperty);
            }
            set
            {
                this.SetValue(SelectedTextProperty, value);
            }
        }

        // 依存関係プロパティの定義
        public static readonly DependencyProperty SelectedTextProperty = DependencyProperty.Register(
            "SelectedText",
            typeof(string),
            typeof(TECAMDataSetSelectDialog),
            new PropertyMetadata(
                string.Empty,
                new PropertyChangedCallback(OnPropertyChanged_SelectedText)
            ));

        // 依存関係プロパティの値が変化したイベント
        private static void OnPropertyChanged_SelectedText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TECAMDataSetSelectDialog) ((TECAMDataSetSelectDialog)d).OnSelectedTextChanged(e);
        }

        // 選択テキストが変わった
        protected virtual void OnSelectedTextChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        // ウィンドウタイトル
        public object Title
        {
            get
            {
                // Looked up by key in App.LS on every get, so it follows the current string table.
                return App.LS["Dialog.Ladders.TECAM.SelectType"];
            }
        }

        // YESボタン
        public event RoutedEventHandler Yes;

        // NOボタン
        public event RoutedEventHandler No;

        private void BN_Fly_Click(object sender, RoutedEventArgs e)
        {
            // SelectedText is set before Yes, so Yes handlers already see the new choice; the same
            // order holds for all four buttons.
            this.SelectedText = Common.Properties.Resources.TECAM_FlyKnife;
            this.Yes?.Invoke(this, e);
        }

        private void BN_Follow_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedText = Common.Properties.Resources.TECAM_FollowKnife;
            this.Yes?.Invoke(this, e);
        }

        private void BN_Custom_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedText = Common.Properties.Resources.TECAM_Custom;
            this.Yes?.Invoke(this, e);
        }

        private void BN_Custom_Interpolation_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedText = Common.Properties.Resources.TECAM_Custom_Interpolation;
            this.Yes?.Invoke(this, e);
        }
    }
}
