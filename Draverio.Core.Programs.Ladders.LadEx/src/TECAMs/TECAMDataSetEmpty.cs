/*
 * A placeholder data set that reports the Empty kind, gives a fixed 0 to 100 drawing range on both
 * axes and has no key points.
 */
using System.Collections.Generic;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    public class TECAMDataSetEmpty : TECAMDataSet
    {
        #region コンストラクタ

        public TECAMDataSetEmpty() { }

        #endregion

        #region 型

        public override Enum_TECAMDataSet E { get { return Enum_TECAMDataSet.Empty; } }

        #endregion
        #region 作成

        public override Core.Programs.Ladders.LadExs.TECAMs.TECAMDataSet Create()
        {
            return new TECAMDataSetEmpty();
        }

        public override void GetDimension(out double x0, out double x1, out double y0, out double y1)
        {
            x0 = 0;
            x1 = 100;
            y0 = 0;
            y1 = 100;
        }

        /// <summary>
        /// A new list is made on each call, so callers can add to it without sharing state.
        /// </summary>
        public override IList<Curves.KeyPoint> GetKeyPoints()
        { return new List<Curves.KeyPoint>(); }

        #endregion

    }
}
