/*
 * Builds the closing row of a ladder network: a one-line row whose content cells draw a horizontal
 * line and end in an END output cell. The constructor passes zeros to the base row. The overrides
 * reserve no comment height. The label cell shows the owner's LastPointer only when the row sits
 * at the origin. The label, step and content cells all carry a bottom border.
 */
using Draverio;
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// ラダー線(最終)
    /// </summary>
    public class GXW3LadEndRow : GXW3LadRow
    {
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_parent"></param>
        /// <param name="_net"></param>
        public GXW3LadEndRow(GXW3LadNet _parent, ILadNet _net)
            : base(_parent, _net, 0, 0, 0)
        {
        }

        /// <summary>
        /// コメントの高さ
        /// </summary>
        /// <returns></returns>
        protected override double _GetCommentHeight()
        {
            // Returns zero so no space is reserved for comments under this row.
            return 0.0;
        }
        /// <summary>
        /// 行先ラベルアイテム作成
        /// </summary>
        /// <returns></returns>
        protected override GXW3LadItem _GetLabelItem()
        {
            var item = base._GetLabelItem();
            // The pointer text is used only at x 0, y 0; any other position gets an empty label.
            // The null-conditional chain yields null text when either owner is missing.
            item.Text = this.x == 0 && this.y == 0 ? this.parent?.Parent?.LastPointer : string.Empty;
            item.Status = item.Status | Enum_GXW3LadItemStatus.BorderBottom;
            return item;
        }
        /// <summary>
        /// ステップラベルアイテム作成
        /// </summary>
        /// <returns></returns>
        protected override GXW3LadItem _GetStepItem()
        {
            // Starts from the base label cell, blanks its text and adds both bottom and right
            // borders.
            var item = base._GetLabelItem();
            item.Text = string.Empty;
            item.Status = item.Status | Enum_GXW3LadItemStatus.BorderBottom;
            item.Status = item.Status | Enum_GXW3LadItemStatus.BorderRight;
            return item;
        }
        /// <summary>
        /// 内容アイテム作成
        /// </summary>
        /// <returns></returns>
        protected override GXW3LadItem _GetContentItem(int id)
        {
            // Each cell's column is the row's x offset by id, on the row's own y.
            var item = new GXW3LadItem(this.net, this.x + id, this.y);
            item.Parent = this.parent;
            item.Row = this;
            item.Status = Enum_GXW3LadItemStatus.BorderBottom;
            // Only the last column becomes the END cell. With CapacityWidth 12, id 11 gets the END
            // label and a right border, while ids 0 to 10 draw a horizontal line.
            if (id == this.CapacityWidth - 1)
            {
                item.Status = item.Status | Enum_GXW3LadItemStatus.OutputLabel;
                item.Status = item.Status | Enum_GXW3LadItemStatus.BorderRight;
                item.Text = "END";
            }
            else
            {
                item.Status = item.Status | Enum_GXW3LadItemStatus.HorizontalLine;
                item.Text = string.Empty;
            }
            return item;
        }
    }
}
