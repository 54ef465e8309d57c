/*
 * Tracks, within one function, which register each register was copied from, following chains back
 * to the first source. A move whose destination already traces to the same original source as its
 * operand can then be dropped. Reset must be called between functions.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies {
    public class DARV32_MOV_LoopChecker : System.IDisposable {
        public class Context {
            public string Rd;
            public string Rs;
        }
        public readonly Dictionary<string, Context> Contexts = new Dictionary<string, Context>();

        public DARV32_MOV_LoopChecker() {
        }
        public void Dispose() {
            Reset();
        }
        /// <summary>
        /// 请在换函数的时候调用。
        /// </summary>
        public void Reset() {
            Contexts.Clear();
        }

        /// <summary>返回是否应该记录。</summary>
        public bool Useful(DAThumb mov) {
            // Moves with fewer than two operands cannot be judged and are kept.
            if (mov.Operands.Count < 2) return true;

            string rd = mov.Operands[0];
            string rs = mov.Operands[1];
            string origin_rd = SourceOf(rd);
            string origin_rs = SourceOf(rs);

            // Example: after mv a1,a0 (a1 from a0) and mv a2,a1 (a2 from a0), mv a2,a0 finds a0 on
            // both sides and returns false.
            if (origin_rd == origin_rs) return false;

            SetSourceOf(rd, origin_rs);
            return true;
        }
        public string SourceOf(string rd) {
            if (!Contexts.TryGetValue(rd, out Context ctx)) return rd;
            return SourceOf(ctx);
        }
        /// <summary>
        /// Follows the chain recursively and rewrites ctx.Rs to the final source, so later lookups
        /// take one step.
        /// </summary>
        public string SourceOf(Context ctx) {
            if (string.IsNullOrEmpty(ctx.Rs)) return ctx.Rd;

            if (!Contexts.TryGetValue(ctx.Rs, out Context rs_ctx)) return ctx.Rs;

            string rs_rd = SourceOf(rs_ctx);
            ctx.Rs = rs_rd;
            return rs_rd;
        }
        public void SetSourceOf(string rd, string rs) {
            if (!Contexts.TryGetValue(rd, out Context ctx)) {
                ctx = new Context();
                ctx.Rd = rd;
                Contexts.Add(rd, ctx);
            }
            ctx.Rs = rs;
        }

    }
}
