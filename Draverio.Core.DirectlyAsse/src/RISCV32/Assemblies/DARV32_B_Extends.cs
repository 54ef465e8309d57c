/*
 * Stands in for a conditional branch whose target may lie beyond a plain branch's reach, by
 * splitting it into an inverted branch followed by an unconditional J. The constructor picks the
 * inverted opcode. MakeDetails parses this instruction's own operands first, then derives both
 * sub-instructions from them. Subs yields the pair in emission order, inverted branch first, and
 * Clone and Load carry both along with the base state.
 */
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    /// <summary>
    /// 为超过B型指令最大长度的跳转指令提供扩展
    /// </summary>
    public class DARV32_B_Extends : DARV32Inst, IDARV32InstList
    {
        /// <summary>
        /// Inverted-condition branch emitted first; when it is taken it jumps over the J that
        /// follows.
        /// </summary>
        DARV32Inst jump_anti;
        DARV32Inst jump_real;

        public DARV32_B_Extends(Enum_DARV32Inst _e) : base(_e)
        {
            // An opcode not listed below keeps its own value, so jump_anti then tests the same
            // condition rather than its opposite.
            var iinst = _e;
            switch (_e)
            {
                case Enum_DARV32Inst.BEQ: iinst = Enum_DARV32Inst.BNE; break;
                case Enum_DARV32Inst.BEQC: iinst = Enum_DARV32Inst.BNEC; break;

                case Enum_DARV32Inst.BNE: iinst = Enum_DARV32Inst.BEQ; break;
                case Enum_DARV32Inst.BNEC: iinst = Enum_DARV32Inst.BEQC; break;

                case Enum_DARV32Inst.BLT: iinst = Enum_DARV32Inst.BGE; break;
                case Enum_DARV32Inst.BLTU: iinst = Enum_DARV32Inst.BGEU; break;

                case Enum_DARV32Inst.BGE: iinst = Enum_DARV32Inst.BLT; break;
                case Enum_DARV32Inst.BGEU: iinst = Enum_DARV32Inst.BLTU; break;
            }
            jump_anti = new DARV32Inst(iinst);
            jump_real = new DARV32Inst(Enum_DARV32Inst.J);
        }

        /// <summary>
        /// 相反分支的跳转式
        /// </summary>
        public DARV32Inst Jump_Anti
        {
            get { return jump_anti; }
        }

        /// <summary>
        /// 实际分支的跳转式
        /// </summary>
        public DARV32Inst Jump_Real
        {
            get { return jump_real; }
        }

        /// <summary>
        /// 列出自身类的所有子指令
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DARV32Inst> Subs()
        {
            yield return jump_anti;
            yield return jump_real;
        }

        /// <summary>
        /// 制成详情
        /// </summary>
        public override void MakeDetails()
        {
            base.MakeDetails();
            if (Operands.Count > 0)
            {
                jump_anti.Operands.Clear();
                jump_anti.Operands.AddRange(Operands);
                // Keeps the register operands but swaps the original target for this instruction's
                // Size, used as jump_anti's own offset.
                jump_anti.Operands.RemoveAt(Operands.Count - 1);
                jump_anti.Operands.Add("#" + Size.ToString());
                jump_anti.MakeDetails();
            }
            // Runs only when the last parsed detail is an immediate; otherwise jump_real keeps
            // whatever operands it already had.
            var lastitem = Details.LastOrDefault();
            if (lastitem is DARV32Imm)
            {
                var imm = (DARV32Imm)lastitem;
                jump_real.Operands.Clear();
                // J sits after jump_anti, so its offset shrinks by jump_anti's size to reach the
                // same target. For example, an offset of 6000 with a 4-byte inverted branch gives
                // #5996.
                jump_real.Operands.Add("#" + (imm.Value - jump_anti.Size).ToString());
                jump_real.MakeDetails();
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override DARV32Inst Clone()
        {
            var res = new DARV32_B_Extends(E);
            res.Load(this);
            return res;
        }

        public override void Load(DARV32Inst _that)
        {
            base.Load(_that);
            // Sub-instructions are copied only between two extended branches; from any other
            // source only the base state is loaded.
            if (_that is DARV32_B_Extends)
            {
                var that = (DARV32_B_Extends)_that;
                jump_anti.Load(that.jump_anti);
                jump_real.Load(that.jump_real);
            }
        }
    }
}
