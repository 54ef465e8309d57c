/*
 * Marks where a live value box sits in a source line and pairs the name expression with the
 * monitor behind it. StMonitorLine.Gather creates one for each name bound to a variable.
 * StMonitorLineView splits the text at Index, sizes and colours the box from Expr's type, and
 * reads and redraws from Monitor.
 */
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;
using System;

namespace Draverio.View.CodeSys.STs.Monitors
{
    public class StMonitorValueWindow
    {
        // ----------------
        // メンバの宣言と初期化

        #region Members

        private int index;
        private IStExpr expr;
        private ICsMonitorObject monitor;

        #endregion

        // ----------------
        // コンストラクタによる初期化

        #region Constructors

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public StMonitorValueWindow(int _index, IStExpr _expr, ICsMonitorObject _monitor)
        {
            this.index = _index;
            this.expr = _expr;
            this.monitor = _monitor;
        }

        #endregion

        // ----------------
        // プロパティ

        #region Properties

        /// <summary>
        /// 添字
        /// </summary>
        public int Index
        {
            // Absolute offset in the POU's Code just past the name's text; the box is inserted
            // there.
            get { return this.index; }
        }

        public IStExpr Expr
        {
            get { return this.expr; }
        }

        public ICsMonitorObject Monitor
        {
            get { return this.monitor; }
        }

        #endregion
    }
}
