/*
 * Represents one row of a statement-list network and lazily caches the comment height of the unit
 * at its position; InvalidateMeasure clears that cache.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.Ladders.LadExs;

namespace Draverio.Core.Programs.STLs
{
    public class StlRow : IStlRow
    {
        #region メンバ

        // 親
        private StlNet parent;

        // ID
        private int id;

        // ２行名での高さ
        private double? commentheight;

        #endregion // メンバ
        #region 構築と消滅

        public StlRow(StlNet _parent, int _id)
        {
            parent = _parent;
            id = _id;
        }

        #endregion // 構築と消滅

        #region プロパティ

        // 親
        public StlNet Parent
        {
            get { return parent; }
        }
        IStlNet IStlRow.Parent
        {
            get { return Parent; }
        }
        // ID
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        // 高さ
        public double CommentHeight
        {
            get
            {
                // A cached value is returned first. A parentless row uses the active item's unit
                // height, or 20, and does not cache it. Otherwise the height is read from the unit
                // at this row's ID and cached. A missing unit gives 0 and is looked up again on
                // the next read.
                if (commentheight != null)
                    return commentheight.Value;
                if (parent == null)
                    return LV.ActivedItem?.GetUnitHeight()??20.0d;
                return (commentheight = parent[id]?.CommentHeight) ?? 0.0d;
            }
        }

        #endregion // プロパティ

        #region メソッド

        public void InvalidateMeasure()
        {
            commentheight = null;
        }

        #endregion // メソッド
    }
}
