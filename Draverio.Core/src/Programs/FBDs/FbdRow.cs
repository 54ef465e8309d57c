/*
 * Represents one row of an FBD net, identified by its ID within the parent, and measures how tall
 * the row's comment area must be. The measured height is cached until InvalidateMeasure clears it,
 * so callers invalidate after the row's values change.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.FBDs;
using System;
using System.Linq;

namespace Draverio.Core.Programs.FBDs
{
    /// <summary>
    /// FDB段ラインの行を表します。
    /// </summary>
    public class FbdRow : IFbdRow
    {
        /// <summary>
        /// このパーツが置かれたFDB段ラインを取得します。
        /// </summary>
        public FbdNet Parent { get { return parent; } }
        IFbdNet IFbdRow.Parent { get { return this.Parent; } }
        /// <summary>
        /// このFBD行を識別するID番号を取得します。
        /// </summary>
        public int ID { get { return this.id; } }
        /// <summary>
        /// コメントが有る場合は、その高さを取得します。
        /// </summary>
        public double CommentHeight
        {
            get
            {
                // Only a height measured against a parent is cached; with no parent, the default
                // is recomputed on each call.
                if (this.commentheight != null) return this.commentheight.Value;
                double height = 20;
                if(Draverio.Common.App.LV.ActivedItem != null)
                {
                    height = Draverio.Common.App.LV.ActivedItem.GetUnitHeight();
                }
                if (parent == null) return height;
                // For each column, GetVal2 is consulted only when GetVal is null; the tallest
                // FbdVal comment wins, never dropping below the default.
                for (int i = 0; i < parent.Width; i++)
                {
                    var c = parent.GetVal(i, this.id);
                    if (c == null) c = parent.GetVal2(i, this.id);
                    if(c is FbdVal)
                        height = Math.Max(height, ((FbdVal)c).CommentHeight);
                }
                this.commentheight = height;
                return height;
            }
        }
        public void InvalidateMeasure()
        {
            this.commentheight = null;
        }
        /// <summary>
        /// Never triggers measurement, so this returns null until CommentHeight has run since the
        /// last invalidation.
        /// </summary>
        public double? TryGetCommentHeight() { return this.commentheight; }

        FbdNet parent;
        int id;
        double? commentheight;
        public FbdRow(FbdNet _parent, int _id)
        {
            this.parent = _parent;
            this.id = _id;
        }
    }
}
