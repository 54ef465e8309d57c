using Draverio.Common.Programs.Ladders;
using System;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// コマンドクラス。
    /// </summary>
    public abstract class LadCmd : ILadCmd, IDisposable
    {
        /// <summary>
        /// 自プログラムオブジェクト。
        /// </summary>
        protected Lad parent;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_parent">自プログラムオブジェクト。</param>
        public LadCmd(Lad _parent)
        {
            parent = _parent;
        }

        /// <summary>
        /// リソースの開放を要求します。
        /// </summary>
        public virtual void Dispose()
        {
            // After Dispose the command has no program, and Parent returns null.
            parent = null;
        }

        /// <summary>
        /// 自プログラムオブジェクトを取得します。
        /// </summary>
        public Lad Parent { get { return parent; } }

        /// <summary>
        /// The interface sees the same program object, typed as ILad.
        /// </summary>
        ILad ILadCmd.Parent { get { return Parent; } }

        /// <summary>
        /// プログラムの大部分を変更したかどうかを取得します。
        /// </summary>
        public virtual bool IsNetChanged { get { return false; } }

        /// <summary>
        /// Undoコマンドを生成して取得します。
        /// </summary>
        /// <returns>生成したUndoコマンド。</returns>
        public virtual ILadCmd Undo() { return this; }

        /// <summary>
        /// Redoコマンドを生成して取得します。
        /// </summary>
        /// <returns>生成したRedoコマンド。</returns>
        public virtual ILadCmd Redo() { return this; }

        /// <summary>
        /// レポートを取得します。
        /// </summary>
        /// <returns>レポート。</returns>
        public virtual ILadCmdReport GetReport()
        {
            // Each call builds a new report. Subclasses add flags and networks in _GatherReport
            // and call the base first, so flags from intermediate classes are kept.
            var rep = new LadCmdReport();
            _GatherReport(rep);
            return rep;
        }

        /// <summary>
        /// レポートをまとめます。
        /// </summary>
        /// <param name="rep">レポート。</param>
        protected virtual void _GatherReport(LadCmdReport rep) { }

        /// <summary>
        /// レポートをまとめます。
        /// </summary>
        /// <param name="cmd">コマンド。</param>
        /// <param name="rep">レポート。</param>
        protected static void __GatherReport(LadCmd cmd, LadCmdReport rep)
        {
            // A null command adds nothing, so groups can pass their entries without checking them.
            if(cmd != null)
            {
                cmd._GatherReport(rep);
            }
        }
    }
}
