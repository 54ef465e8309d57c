/*
 * Adapts a function-block-diagram branch block into a ladder block of kind Branch. The constructor
 * only stores the source; LoadOrigin copies its parent, net, coordinates and flags and wraps each
 * child block as an item. SaveOrigin writes the thumb index and count back to the source's unit.
 */
using Draverio.Core.DirectlyAsse.Ladders;
using System;

namespace Draverio.Core.DirectlyAsse.FBDs
{
    /// <summary>
    /// 表示一个 Logix 中的分支。
    /// </summary>
    public class DAFbdBlock_Branch : DALadBlock
    {
        DAFbdBlock origin;

        /// <summary>
        /// 创建本类型的新实例。
        /// </summary>
        /// <param name="_origin"> 指定源 Fbd 块。 </param>
        public DAFbdBlock_Branch(DAFbdBlock _origin)
        {
            origin = _origin;
            e = Enum_DALadBlock.Branch;
        }

        /// <summary>
        /// 获取源 Fbd 块。
        /// </summary>
        public DAFbdBlock Origin
        {
            get
            {
                return origin;
            }
        }

        /// <summary>
        /// 载入源块的数据。
        /// </summary>
        public void LoadOrigin()
        {
            if (origin == null)
            { return; }
            parent = origin.Parent;
            // The net stays null when the source has no FbdNet.
            net = origin.FbdNet?.LadNet;
            x0 = origin.X0;
            x1 = origin.X1;
            y0 = origin.Y0;
            y1 = origin.Y1;
            // The branch links to no STL or FBD block itself; each item holds its own source block
            // instead.
            stlblock = null;
            fbdblock = null;
            one = null;
            // The enum cast keeps the numeric flag value.
            flags = (Enum_DALadBlock_Flags)origin.Flags;
            // Clearing first keeps repeated loads from duplicating items.
            items.Clear();
            foreach (DAFbdBlock s in origin.Items)
            {
                DAFbdBlock_BranchItem c = new DAFbdBlock_BranchItem(s);
                items.Add(c);
            }
        }

        /// <summary>
        /// 将数据保存到源块。
        /// </summary>
        public void SaveOrigin()
        {
            if (origin == null)
            { return; }
            // Without a unit, nothing is saved.
            if (origin.DAUnit != null)
            {
                origin.DAUnit.ThumbIndex = ThumbIndex;
                origin.DAUnit.ThumbCount = ThumbCount;
            }
        }
    }
}
