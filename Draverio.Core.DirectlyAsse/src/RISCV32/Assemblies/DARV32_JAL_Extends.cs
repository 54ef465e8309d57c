/*
 * Builds a far jump as two sub-instructions. The first is an upper-immediate load into the scratch
 * register RAux: AUIPC relative to this instruction's Address when Use_AUIPC is set, or LUI of the
 * absolute address otherwise. The second is a JALR that adds the low 12 bits and links into RA.
 * TargetAddress and Use_AUIPC must be set before MakeDetails fills the chosen pair, and Subs
 * returns that same pair. A TargetAddress of zero counts as no target and produces placeholder
 * operands.
 */
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    /// <summary>
    /// 扩展JAL指令，以便实现对范围外的控制跳转。
    /// </summary>
    public class DARV32_JAL_Extends : DARV32Inst, IDARV32InstList
    {
        string targetname;
        uint targetaddress;
        /// <summary>
        /// Scratch register for the upper part of the target; by default it is ra, the same
        /// register as the link register.
        /// </summary>
        string raux = "ra";
        string ra = "ra";
        bool use_auipc;
        DARV32Inst lui;
        DARV32Inst auipc;
        DARV32Inst jalr;

        public DARV32_JAL_Extends() : base(Enum_DARV32Inst.JAL)
        {
            lui = new DARV32Inst(Enum_DARV32Inst.LUI);
            jalr = new DARV32Inst(Enum_DARV32Inst.JALR);
            auipc = new DARV32Inst(Enum_DARV32Inst.AUIPC);
        }

        public string RAux
        {
            get { return raux; }
            set { raux = value; }
        }

        public string RA
        {
            get { return ra; }
            set { ra = value; }
        }

        /// <summary>
        /// 目标的地址名称
        /// </summary>
        public string TargetName
        {
            get { return targetname; }
            set { targetname = value; }
        }

        /// <summary>
        /// 目标的地址
        /// </summary>
        public uint TargetAddress
        {
            get { return targetaddress; }
            set { targetaddress = value; }
        }

        public bool Use_AUIPC
        {
            get
            {
                return use_auipc;
            }

            set
            {
                use_auipc = value;
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override DARV32Inst Clone()
        {
            var res = new DARV32_JAL_Extends();
            res.Load(this);
            return res;
        }

        /// <summary>
        /// Copies the settings but not the three sub-instructions, so a clone needs MakeDetails
        /// before its Subs carry operands.
        /// </summary>
        public override void Load(DARV32Inst _that)
        {
            base.Load(_that);
            if (_that is DARV32_JAL_Extends)
            {
                var that = (DARV32_JAL_Extends)_that;
                this.raux = that.raux;
                this.ra = that.ra;
                this.targetname = that.targetname;
                this.targetaddress = that.targetaddress;
                this.use_auipc = that.use_auipc;
            }
        }

        /// <summary>
        /// 使无效
        /// </summary>
        public void Invalidate()
        {
            // Clears Valid on this instruction and on all three sub-instructions, including the
            // one Subs does not currently return.
            Valid = false;
            lui.Valid = false;
            jalr.Valid = false;
            auipc.Valid = false;
        }

        /// <summary>
        /// 制作细节
        /// </summary>
        public override void MakeDetails()
        {
            base.MakeDetails();
            if (targetaddress != 0)
            {
                if (use_auipc)
                {
                    // The unsigned subtraction wraps and the cast turns it into a signed distance.
                    // For example, target 0x1000 from Address 0x3000 gives 0xFFFFE000, which is
                    // -0x2000.
                    int addr = (int)(targetaddress - this.Address);
                    int addrLow = addr & 0xfff;
                    addr >>= 0xc;
                    // JALR sign-extends its 12-bit immediate, so a low part above 0x7ff is moved
                    // into the upper part. For example, offset 0x1800 has low part 0x800, so the
                    // upper part becomes 2 and the low part -0x800: 0x2000 - 0x800 = 0x1800.
                    if (addrLow > 0x7ff)
                    {
                        addr++;
                        addrLow -= 0x1000;
                    }
                    auipc.Operands.Clear();
                    auipc.Operands.Add(RAux);
                    auipc.Operands.Add("#" + addr);
                    auipc.MakeDetails();
                    jalr.Operands.Clear();
                    jalr.Operands.Add(RA);
                    jalr.Operands.Add(string.Format("[{0}, #{1}]", RAux, addrLow));
                    jalr.MakeDetails();
                }
                else
                {
                    // Absolute mode applies the same rounding to the target itself. For example,
                    // 0x12345FFF splits into 0x12345000 and 0xFFF, which becomes LUI #0x12346 and
                    // a JALR offset of -1.
                    var addr = this.targetaddress & 0xfffff000u;
                    var addrLow = (int)(this.targetaddress - addr);
                    if (addrLow > 0x7ff)
                    {
                        addr += 0x1000;
                        addrLow -= 0x1000;
                    }
                    lui.Operands.Clear();
                    lui.Operands.Add(RAux);
                    lui.Operands.Add("#" + ((int)addr >> 12));
                    lui.MakeDetails();
                    jalr.Operands.Clear();
                    jalr.Operands.Add(RA);
                    jalr.Operands.Add(string.Format("[{0}, #{1}]", RAux, addrLow));
                    jalr.MakeDetails();
                }
            }
            else
            {
                // All three sub-instructions get placeholder operands, so whichever pair Subs
                // returns still has details.
                auipc.Operands.Clear();
                auipc.Operands.Add(RAux);
                auipc.Operands.Add("#!!!NULL_Target!!!");
                auipc.MakeDetails();
                lui.Operands.Clear();
                lui.Operands.Add(RAux);
                lui.Operands.Add("#!!!NULL_Target!!!");
                lui.MakeDetails();
                jalr.Operands.Clear();
                jalr.Operands.Add(RA);
                jalr.Operands.Add("#!!!NULL_Target!!!");
                jalr.MakeDetails();
            }
        }

        /// <summary>
        /// 列出所属所有子指令
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DARV32Inst> Subs()
        {
            // Must agree with the branch taken in MakeDetails, so Use_AUIPC has to stay the same
            // between the two calls.
            if (use_auipc)
                yield return auipc;
            else yield return lui;
            yield return jalr;
        }
    }
}
