/*
 * Creates or renames an SDO Modbus entry. The title picks the create text when Core is null and
 * the rename text otherwise, and setting Core copies its name into the name box. Only the name is
 * copied, so the comment box keeps whatever text it already had. ModbusName and ModbusComment read
 * and write the text boxes directly, and the two buttons raise Yes and No.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Modbuses;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Modbuses
{
    public partial class CreateSDOModbusDialog : UserControl, IDialog
    {
        public CreateSDOModbusDialog() => this.InitializeComponent();

        /// <summary>コア 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ISDOModbus), typeof(CreateSDOModbusDialog), new PropertyMetadata(default(ISDOModbus), OnPropertyChanged_Core));
        /// <summary>コア プロパティ
        /// </summary>
        public ISDOModbus Core
        {
            get => (ISDOModbus)this.GetValue(CreateSDOModbusDialog.CoreProperty);
            set => this.SetValue(CreateSDOModbusDialog.CoreProperty, value);
        }
        /// <summary>インターフェイス ISDOModbus 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback shared by every instance; d is cast back to this type and other
            // objects are ignored.
            if (!(d is CreateSDOModbusDialog t)) return;
            t.OnCoreChanged(e);
        }
        /// <summary>コア 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // モバスの名前を更新
            this.ModbusName = this.Core?.Name ?? string.Empty;
        }

        /// <summary>モバスの名前
        /// </summary>
        public string ModbusName
        {
            // Reads the box live, so after Yes it returns the user's edit; a null Core or a null
            // name shows as empty text.
            get => this.TX_Name.Text;
            set => this.TX_Name.Text = value;
        }
        /// <summary>モバスのコメント
        /// </summary>
        public string ModbusComment
        {
            // Nothing here fills this box from Core, so it changes only when the user types or a
            // caller sets this property.
            get => this.TX_Comment.Text;
            set => this.TX_Comment.Text = value;
        }

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Title"/>
        public object Title => (this.Core is null) ? App.LS[@"Dialog.SDOModbus.Create"] : App.LS[@"Dialog.SDOModbus.Rename"];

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
