/*
 * Shows a choice of three fixed options and reports the pick through a single event. Each option
 * button stores its resource string from M in SelectedText and then raises Yes, so a handler of
 * Yes reads SelectedText to learn which option was taken. Core holds a ladder unit that this class
 * stores but does not read itself. Both dependency-property change callbacks forward to
 * overridable hooks that are empty here, and Title is looked up from App.LS with a fixed key.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;
using M = Draverio.Common.Properties.Resources;

namespace Draverio.Dialogs.Projects.Ladders
{
    public partial class ECAMSelectDialog : UserControl, IDialog
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the markup half of this partial
        /// class, including the buttons whose Click handlers are below.
        /// </summary>
        public ECAMSelectDialog() => this.InitializeComponent();

        /// <summary>ラダー ユニット 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ILadUnit), typeof(ECAMSelectDialog), new PropertyMetadata(default(ILadUnit), OnPropertyChanged_Core));
        /// <summary>ラダー ユニット プロパティ
        /// </summary>
        public ILadUnit Core
        {
            // No check is made on the value: any ILadUnit or null is stored, and OnCoreChanged
            // does nothing with it here.
            get => (ILadUnit)this.GetValue(ECAMSelectDialog.CoreProperty);
            set => this.SetValue(ECAMSelectDialog.CoreProperty, value);
        }
        /// <summary>ILadUnit 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by every instance, so it casts d back to this type
            // and ignores any other object.
            if (!(d is ECAMSelectDialog t)) return;
            t.OnCoreChanged(e);
        }
        /// <summary>コア 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>選択したテキスト 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty SelectedTextProperty = DependencyProperty.Register("SelectedText", typeof(string), typeof(ECAMSelectDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_SelectedText));
        /// <summary>選択したテキスト プロパティ
        /// </summary>
        public string SelectedText
        {
            // Starts as the empty string, not null, so a reader that looks before any button is
            // clicked gets empty text.
            get => (string)this.GetValue(ECAMSelectDialog.SelectedTextProperty);
            // WPF skips the change callback when the new value equals the current one, so clicking
            // the same button twice calls OnSelectedTextChanged only once, though Yes is still
            // raised each time.
            set => this.SetValue(ECAMSelectDialog.SelectedTextProperty, value);
        }
        /// <summary>String 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_SelectedText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ECAMSelectDialog t)) return;
            t.OnSelectedTextChanged(e);
        }
        /// <summary>選択したテキスト 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnSelectedTextChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Title"/>
        public object Title => App.LS[@"Dialog.Ladders.ECAM.SelectType"];

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Yes"/>
        public event RoutedEventHandler Yes;
        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.No"/>
        public event RoutedEventHandler No;

        /// <summary>「フライングナイフ」クリック時に呼ばれます。
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時引数</param>
        void BN_Fly_Click(object sender, RoutedEventArgs e)
        {
            // 「フライングナイフ」を選んだとし
            this.SelectedText = M.TECAM_FlyKnife;
            // はい応答
            this.Yes?.Invoke(this, e);
        }
        /// <summary>「フォロテーブル」クリック時に呼ばれます。
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時引数</param>
        void BN_Follow_Click(object sender, RoutedEventArgs e)
        {
            // 「フォローテーブル」を選んだとし
            this.SelectedText = M.TECAM_FollowKnife;
            // はい応答
            this.Yes?.Invoke(this, e);
        }
        /// <summary>「カスタム」クリック時に呼ばれます。
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時引数</param>
        void BN_Custom_Click(object sender, RoutedEventArgs e)
        {
            // 「カスタム」を選んだとし
            this.SelectedText = M.TECAM_Custom;
            // はい応答
            this.Yes?.Invoke(this, e);
        }
    }
}
