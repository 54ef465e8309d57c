/*
 * Asks for a step number and answers with Yes or No. The buttons raise those events directly, and
 * while the step text box has focus, Return raises Yes and Escape raises No. Each time the control
 * turns visible, its text box is fully selected and given keyboard focus, so typing replaces the
 * old number at once. StepNumber holds the value, starting at 0, and its change callback only
 * forwards to an empty overridable hook.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.Dialogs.Projects.Ladders
{
    public partial class GotoStepDialog : UserControl, IDialog
    {
        public GotoStepDialog() => this.InitializeComponent();

        /// <summary>ステップ番号 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty StepNumberProperty = DependencyProperty.Register("StepNumber", typeof(int), typeof(GotoStepDialog), new PropertyMetadata(0, OnPropertyChanged_StepNumber));
        /// <summary>ステップ番号 プロパティ
        /// </summary>
        public int StepNumber
        {
            get => (int)this.GetValue(GotoStepDialog.StepNumberProperty);
            set => this.SetValue(GotoStepDialog.StepNumberProperty, value);
        }
        /// <summary>Int32 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_StepNumber(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is GotoStepDialog t)) return;
            t.OnStepNumberChanged(e);
        }
        /// <summary>ステップ番号 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnStepNumberChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Title"/>
        public object Title => App.LS[@"Dialog.GotoStep"];

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Yes"/>
        public event RoutedEventHandler Yes;
        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.No"/>
        public event RoutedEventHandler No;

        /// <summary>「はい」クリック時に呼ばれます。
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時引数</param>
        void BN_Yes_Click(object sender, RoutedEventArgs e) => this.Yes?.Invoke(this, e);
        /// <summary>「いいえ」クリック時に呼ばれます。
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時引数</param>
        void BN_No_Click(object sender, RoutedEventArgs e) => this.No?.Invoke(this, e);

        /// <summary>依存関係プロパティ 値を変更したときに発生します。
        /// </summary>
        /// <param name="e">イベント時データ。</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call runs first so the usual dependency-property handling is done before
            // the focus work below.
            base.OnPropertyChanged(e);
            // 表示するとき
            if (e.Property == IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue)
            {
                // Runs only on a hidden-to-visible change, tested as OldValue false and NewValue
                // true, so hiding the control and other property changes leave the selection
                // alone.
                this.TX_Step.SelectAll();
                // Keyboard focus goes straight to the text box, so the keys typed next, Return and
                // Escape included, reach TX_Step_PreviewKeyDown.
                Keyboard.Focus(this.TX_Step);
            }
        }
        /// <summary>インジンケータ ステップ テキスト プレビューキー 押下時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時データ。</param>
        void TX_Step_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels down before the text box handles the key, so Return and
            // Escape are caught here; other keys fall through untouched and edit the text.
            switch (e.Key)
            {
                case Key.Return:
                    // 決定
                    this.Yes?.Invoke(this, e);
                    // Marking the event handled keeps the text box from also processing this
                    // Return.
                    e.Handled = true;
                    break;
                case Key.Escape:
                    // 抜け
                    this.No?.Invoke(this, e);
                    e.Handled = true;
                    break;
            }
        }
    }
}
