/*
 * Defines a DataGrid column whose cells show and edit ILadVal values through dedicated controls.
 * Both generated elements receive the column's Binding on DataContext, so the cell's bound value
 * becomes the control's data context, and each control's Core property reads that context back as
 * an ILadVal.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Programs.Values
{
    public class LadValDataGridColumn : System.Windows.Controls.DataGridBoundColumn
    {
        /// <summary>
        /// セルを編集状態時に生成する要素を返します
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        protected override System.Windows.FrameworkElement GenerateEditingElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            LadValTextBox tb = new LadValTextBox();
            // The editing control is bound the same way as the display one, so both see the same
            // value when the cell switches modes.
            tb.SetBinding(System.Windows.FrameworkElement.DataContextProperty, this.Binding);
            return tb;
        }
        /// <summary>
        /// セルを表示状態にするときに返す要素を返します
        /// </summary>
        /// <param name="cell">DataGridCellのインスタンス</param>
        /// <param name="dataItem">セルの行にデータバインドされているデータ</param>
        /// <returns></returns>
        protected override System.Windows.FrameworkElement GenerateElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            LadValTextBlock tb = new LadValTextBlock();
            tb.SetBinding(System.Windows.FrameworkElement.DataContextProperty, this.Binding);
            return tb;
        }
    }

    public class LadValTextBlock : System.Windows.Controls.TextBlock
    {
        public ILadVal Core
        {
            // Returns null when the data context is not an ILadVal; setting Core assigns the data
            // context directly.
            get => this.DataContext as ILadVal; set => this.DataContext = value;
        }
    }
    public class LadValTextBox : System.Windows.Controls.TextBox
    {
        public ILadVal Core
        {
            get => this.DataContext as ILadVal; set => this.DataContext = value;
        }
    }
}
