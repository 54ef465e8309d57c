/*
 * Serves both to create and to rename a Modbus entry. With Core null the title is the create text,
 * otherwise it is the rename text, and setting Core fills the name and comment boxes from it.
 * ModbusName and ModbusComment read and write the text boxes directly rather than a stored value,
 * so after Yes they return whatever the user typed. Yes and No come straight from the two buttons.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Modbuses;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Modbuses
{
    public partial class CreateModbusDialog : UserControl, IDialog
    {
        public CreateModbusDialog() => this.InitializeComponent();

        /// <summary>コア 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IModbus), typeof(CreateModbusDialog), new PropertyMetadata(default(IModbus), OnPropertyChanged_Core));
        /// <summary>コア プロパティ
        /// </summary>
        public IModbus Core
        {
            // Title looks at Core each time it is read, so assigning Core before the dialog is
            // shown decides between create and rename.
            get => (IModbus)this.GetValue(CreateModbusDialog.CoreProperty);
            set => this.SetValue(CreateModbusDialog.CoreProperty, value);
        }
        /// <summary>インターフェイス IModbus 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is CreateModbusDialog t)) return;
            t.OnCoreChanged(e);
        }
        /// <summary>コア 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // モバスの名前を更新
            this.ModbusName = this.Core?.Name ?? string.Empty;
            // A null Core, or a null name or comment, puts empty text in the box instead of null,
            // so both boxes are cleared when Core is set back to null.
            this.ModbusComment = this.Core?.Comment ?? string.Empty;
        }

        /// <summary>モバスの名前
        /// </summary>
        public string ModbusName
        {
            // These are plain properties over TextBox.Text, not dependency properties, so they
            // raise no change notification and cannot be a binding target.
            get => this.TX_Name.Text;
            set => this.TX_Name.Text = value;
        }
        /// <summary>モバスのコメント
        /// </summary>
        public string ModbusComment
        {
            get => this.TX_Comment.Text;
            set => this.TX_Comment.Text = value;
        }

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Title"/>
        public object Title => (this.Core is null) ? App.LS[@"Dialog.Modbus.Create"] : App.LS[@"Dialog.Modbus.Rename"];

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Yes"/>
        public event RoutedEventHandler Yes;
        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.No"/>
        public event RoutedEventHandler No;

        /// <summary>「はい」ボタン クリック時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時データ。</param>
        void BN_Yes_Click(object sender, RoutedEventArgs e) => this.Yes?.Invoke(this, e);
        /// <summary>「いいえ」ボタン クリック時に呼び出されます。
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時データ。</param>
        void BN_No_Click(object sender, RoutedEventArgs e) => this.No?.Invoke(this, e);
    }
}
