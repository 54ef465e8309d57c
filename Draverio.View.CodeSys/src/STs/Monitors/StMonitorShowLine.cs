/*
 * One row of the virtual stack: the index of its first StMonitorLine in the parent core and how
 * many lines it spans. StMonitorCore.InitializeShowLines creates each row with count 1.
 * StMonitorLineView and the viewport read core.Lines[Start] only when Count is 1; the viewport
 * also bounds-checks Start first.
 */
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.View.CodeSys.STs.Monitors
{
    public class StMonitorShowLine
    {
        // ----------------
        // メンバの宣言と初期化

        #region Members

        // 親

        private StMonitorCore parent;
        /// <summary>
        /// Index into the parent's Lines, not a character offset.
        /// </summary>
        private int start;
        private int count;
        private IStObject covered;

        #endregion

        // ----------------
        // コンストラクタによる初期化

        #region Constructors

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public StMonitorShowLine(StMonitorCore _parent, int _start, int _count)
        {
            this.parent = _parent;
            this.start = _start;
            this.count = _count;
        }

        #endregion

        // ----------------
        // プロパティ

        #region Properties

        /// <summary>
        /// 親を取得します。
        /// </summary>
        public StMonitorCore Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// 開始行を取得します。
        /// </summary>
        public int Start
        {
            get { return this.start; }
        }

        /// <summary>
        /// 行数を取得します。
        /// </summary>
        public int Count
        {
            get { return this.count; }
        }

        /// <summary>
        /// 表示条件と一致するstを取得または設定します。
        /// </summary>
        public IStObject Covered
        {
            get { return this.covered; }
            set { this.covered = value; }
        }

        #endregion
    }
}
