/*
 * Adapts an MDataGrid to the virtual-stack item provider contract by reporting its column and row
 * counts and handing out each row object. It creates, updates and releases MDataGridView cell
 * views through MDataGridView.Create and Free. When the grid has a left row, that first column is
 * left out of XCount, and NotifyView shifts x by one so view indices skip it. IvChanged tells
 * listeners to reset.
 */
using Draverio.Common.UI.VirStacks;
using System;
using System.Linq;
using System.Windows;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// DataGrid用のスキャナです。
    /// </summary>
    public class MDataGridScanner : IMVirStackItemProvider
    {
        private MDataGrid parent; // 親

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="_parent">親とするデータグリッド</param>
        public MDataGridScanner(MDataGrid _parent)
        {
            parent = _parent;
        }

        /// <summary>
        /// 親を取得します。
        /// </summary>
        public MDataGrid Parent { get { return parent; } }

        /// <summary>
        /// アイテムのX方向の数を取得します。
        /// </summary>
        public int XCount { get { return parent.Columns.Count() - (parent.HasLeftRow() ? 1 : 0); } }

        /// <summary>
        /// 行数を参照します。
        /// </summary>
        public int YCount { get { return parent.Items.Count; } }

        /// <summary>
        /// アイテムの大きさが均一であるかを取得します。
        /// </summary>
        public bool IsItemWidthUniform { get { return false; } }
        /// <summary>
        /// Row heights, like widths, are reported as non-uniform.
        /// </summary>
        public bool IsItemHeightUniform { get { return false; } }

        /// <summary>
        /// アイテムの横幅を参照します。
        /// </summary>
        public double ItemWidth { get { return 48; } }

        /// <summary>
        /// アイテムの縦幅を参照します。
        /// </summary>
        public double ItemHeight { get { return 16; } }

        /// <summary>
        /// 指定した座標にあるアイテムを取得します。
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public object GetItem(int x, int y)
        {
            // x is not used, so every cell slot in row y yields the same row object; a y outside
            // the item list gives null instead of throwing.
            if (y < 0 || y >= parent.Items.Count) return null;
            return parent.Items[y];
        }

        /// <summary>
        /// 不足するアイテムのビューを新規作成します。
        /// </summary>
        public UIElement CreateView()
        {
            return MDataGridView.Create();
        }

        /// <summary>
        /// アイテムのビューの情報を更新します。
        /// </summary>
        public void NotifyView(UIElement ue, int x, int y)
        {
            // Views of any other type are left untouched.
            if (!(ue is MDataGridView)) return;
            MDataGridView view = (MDataGridView)ue;
            // With a left row, view index 0 maps to Columns[1]; e.g. 5 columns give XCount 4, and
            // x = 3 maps to Columns[4].
            if (parent.HasLeftRow()) x++;
            // An index outside the column list sets Column to null rather than throwing.
            view.Column = x >= 0 && x < parent.Columns.Count() ? parent.Columns[x] : null;
            view.Row = y;
        }

        /// <summary>
        /// アイテムのビューを破棄します。
        /// </summary>
        public void DisposeView(UIElement ue)
        {
            // Only MDataGridView instances are passed to Free; anything else is ignored.
            if (!(ue is MDataGridView)) return;
            MDataGridView.Free((MDataGridView)ue);
        }

        /// <summary>
        /// アイテムの情報が変更された際に発生するイベントです。
        /// </summary>
        public event MVirStackEventHandler Changed;
        internal void IvChanged()
        {
            // The event uses the Reset kind with -1 as its index, so it is not tied to one item;
            // nothing is raised when no handler is attached.
            if (Changed != null) Changed(this, new MVirStackEventArgs(Enum_MVirStackEvent.Reset, -1));
        }
    }
}
