using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// アイテム
    /// </summary>
    public class GXW3LadLineCommentItem
    {
        /// <summary>
        /// 回路
        /// </summary>
        private ILadNet net;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GXW3LadLineCommentItem(ILadNet _net)
        {
            // A null circuit is accepted; the control bound to this item then stays hidden.
            net = _net;
        }

        /// <summary>
        /// 回路
        /// </summary>
        public ILadNet Net { get { return net; } }
    }
}
