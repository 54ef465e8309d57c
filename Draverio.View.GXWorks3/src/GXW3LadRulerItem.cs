/*
 * Data items for ruler cells, each carrying only an integer ID. The H and V subclasses let the
 * ruler control tell horizontal from vertical by type, and a negative ID hides the cell.
 */
using Draverio.Common;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.VirStacks;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.GXWorks3
{
    public class GXW3LadRulerItem
    {
        private int id;

        public GXW3LadRulerItem(int _id)
        {
            this.id = _id;
        }

        public int ID => this.id;
    }

    public class GXW3LadRulerItemH : GXW3LadRulerItem
    {
        public GXW3LadRulerItemH(int _id)
            : base(_id)
        {
        }
    }
    public class GXW3LadRulerItemV : GXW3LadRulerItem
    {
        public GXW3LadRulerItemV(int _id)
            : base(_id)
        {
        }
    }
}
