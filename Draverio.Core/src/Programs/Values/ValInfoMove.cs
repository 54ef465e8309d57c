/*
 * Holds two small records about command values: ValInfoMove keeps a source, a destination and a
 * count that are fixed at construction, and ValInfoSequ keeps three running tallies. Combine never
 * changes either operand. It copies the receiver's tallies into a new ValInfoSequ and adds to
 * them, so a series of values can be folded into one result.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Files;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Values {
    /// <summary>コマンドの転送情報を表すクラスです。</summary>
    public class ValInfoMove : IValInfoMove {
        // キー
        private IValInfo src;
        private IValInfo dst;
        private int count;

        /// <summary>インスタンスを準備します。</summary>
        /// <param name="_src">転送元</param>
        /// <param name="_dst">転送先</param>
        /// <param name="_count">転送数</param>
        public ValInfoMove(IValInfo _src, IValInfo _dst, int _count) {
            src = _src;
            dst = _dst;
            count = _count;
        }

        /// <summary>転送元を取得します。</summary>
        public IValInfo Src { get { return src; } }
        /// <summary>転送先を取得します。</summary>
        public IValInfo Dst { get { return dst; } }
        /// <summary>設定数を取得します。</summary>
        public int Count { get { return count; } }
    }

    /// <summary>コマンドの連数情報を取得します。</summary>
    public class ValInfoSequ : IValInfoSequ {
        // キー
        private int used_count;
        private int cmts_count;
        private int used_cmts_count;

        /// <summary>使用数を取得します。</summary>
        public int Used_Count { get { return used_count; } set { used_count = value; } }
        /// <summary>コメントの数を取得します。</summary>
        public int Cmts_Count { get { return cmts_count; } set { cmts_count = value; } }
        /// <summary>使用数のうちコメント付きの数を取得します。</summary>
        public int Used_Cmts_Count { get { return used_cmts_count; } set { used_cmts_count = value; } }

        /// <summary>情報の結合を行います。</summary>
        public IContextValue Combine(IContextValue that) {
            // Copying first leaves the receiver unchanged, so one partial result can be combined
            // with several others.
            ValInfoSequ ret = new ValInfoSequ();
            ret.used_count = used_count;
            ret.cmts_count = cmts_count;
            ret.used_cmts_count = used_cmts_count;

            // A single value counts as one. It is used if it has any ladder values, commented if
            // its comment is non-empty, and counted in both if both hold. Example: tallies 2,1,1
            // combined with a used, commented value give 3,2,2.
            if (that is IValInfo) {
                IValInfo vi = (IValInfo)that;
                bool isused = vi.LadVals.Count > 0;
                bool iscmts = !string.IsNullOrEmpty(vi.Comment);
                if (isused) ret.used_count++;
                if (iscmts) ret.cmts_count++;
                if (isused && iscmts) ret.used_cmts_count++;
            }
            // Another tally is added field by field, so merging partial results gives the same
            // totals as counting each value once.
            if (that is ValInfoSequ) {
                ValInfoSequ vs = (ValInfoSequ)that;
                ret.used_count += vs.used_count;
                ret.cmts_count += vs.cmts_count;
                ret.used_cmts_count += vs.used_cmts_count;
            }
            return ret;
        }
    }
}
