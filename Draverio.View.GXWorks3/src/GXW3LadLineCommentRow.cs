/*
 * Blank row for a ladder net's line comment. It reuses the layout of GXW3LadRow with id, x and y
 * all 0, but it yields label, step and content cells that have no text, no pointer marker and no
 * wire or device status. It reports a comment height of 0.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.UI.VirStacks;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.GXWorks3
{
    public class GXW3LadLineCommentRow : GXW3LadRow
    {
        public GXW3LadLineCommentRow(GXW3LadNet _parent, ILadNet _net)
            : base(_parent, _net, 0, 0, 0)
        {
        }

        protected override double _GetCommentHeight()
        {
            return 0;
        }

        protected override GXW3LadItem _GetLabelItem()
        {
            var item = base._GetLabelItem();
            item.Parent = this.parent;
            item.Row = this;
            item.Text = string.Empty;
            // At x 0, y 0 the base label would carry the net's pointer text, so the text and the
            // Pointer flag are both cleared to keep the margin blank.
            item.Status &= ~Enum_GXW3LadItemStatus.Pointer;
            return item;
        }

        protected override GXW3LadItem _GetStepItem()
        {
            var item = base._GetStepItem();
            item.Parent = this.parent;
            item.Row = this;
            // The base step cell at x 0, y 0 would show a non-negative step as "(n)", so it is
            // blanked too.
            item.Text = string.Empty;
            item.Status &= ~Enum_GXW3LadItemStatus.Pointer;
            return item;
        }

        protected override GXW3LadItem _GetContentItem(int id)
        {
            // The base lookup of units and wires is skipped entirely, so every content cell of
            // this row draws as empty at net column id, row 0.
            var item = new GXW3LadItem(net, x + id, y);
            item.Parent = this.parent;
            item.Row = this;
            item.Text = string.Empty;
            item.Status = Enum_GXW3LadItemStatus.None;
            return item;
        }
    }
}
