using Draverio.Common.Programs.FBDs;
using Draverio.Common.UI.VirStacks;
using Draverio.View.Programs.Values;
using System.Windows;

namespace Draverio.View.Programs.FBDs
{
    /// <summary>
    /// ヒットテストにかかったコメントをあらわす
    /// </summary>
    public class FbdCommentHit
    {
        /// <summary>
        /// スキャンアイテム
        /// </summary>
        private IFbdScanItem scanitem = null;
        /// <summary>
        /// ヒットテスト
        /// </summary>
        private MVirStackHitTestReport hittest;
        /// <summary>
        /// 対象の値
        /// </summary>
        private IFbdVal val = null;
        /// <summary>
        /// ヒットテストの領域
        /// </summary>
        private Rect rect = default;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_scanitem">スキャンアイテム</param>
        /// <param name="_hittest">ヒットテスト</param>
        /// <param name="_val">値</param>
        /// <param name="_rect">領域</param>
        public FbdCommentHit(IFbdScanItem _scanitem, MVirStackHitTestReport _hittest, IFbdVal _val, Rect _rect)
        {
            // Holds what one hit test found on a comment: scan item, report, value and area. All
            // four are set only in this constructor and nothing reassigns them. Rect is a WPF
            // struct, so the stored area is a copy.
            scanitem = _scanitem;
            hittest = _hittest;
            val = _val;
            rect = _rect;
        }

        /// <summary>
        /// スキャンアイテム
        /// </summary>
        public IFbdScanItem ScanItem
            => scanitem;
        /// <summary>
        /// ヒットテスト
        /// </summary>
        public MVirStackHitTestReport HitTest
            => hittest;
        /// <summary>
        /// 値
        /// </summary>
        public IFbdVal Val
            => val;
        /// <summary>
        /// 領域
        /// </summary>
        public Rect Rect
            => rect;
    }
}
