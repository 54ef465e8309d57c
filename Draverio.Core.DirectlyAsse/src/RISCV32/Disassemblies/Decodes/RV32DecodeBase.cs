/*
 * Abstract base for every decoder. Each subclass is built for one instruction value and reports
 * through Valid() whether it handles that value. It lists the bit fields the tree matches on and
 * turns a matched word into a DARV32Inst. The class also supplies static bit helpers shared by all
 * decoders.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public abstract class RV32DecodeBase
    {
        protected Enum_DARV32Inst einst;

        public abstract int BytesCount { get; }
        public abstract IEnumerable<RV32DecodeBranch> DecodeBranchs { get; }

        public abstract bool Valid();
        public abstract DARV32Inst Decode(uint data);

        /// <summary>
        /// Returns bits bit0 through bit1 inclusive, shifted down to bit 0. Example:
        /// Belt(0x00B50533, 7, 11) is 10.
        /// </summary>
        public static uint Belt(uint data, int bit0, int bit1)
        {
            return (data >> bit0) & ((1u << (bit1 - bit0 + 1)) - 1);
        }

        /// <summary>
        /// Sign-extends from bit bit1 by moving that bit to bit 31 and shifting back
        /// arithmetically. Example: Signed(0x800, 0, 11) gives 0xFFFFF800, which is -2048.
        /// </summary>
        public static uint Signed(uint data, int bit0, int bit1)
        {
            return (uint)((int)(data << (31 - bit1)) >> (31 - bit1));
        }

        /// <summary>
        /// Ids 0–31 name integer registers, and ids 32–63 name floating-point registers after
        /// subtracting 32. Names come from the ABI tables, or fall back to an 'x' or 'fx' prefix.
        /// Any other id returns an empty string.
        /// </summary>
        public static string RegOfId(int ri)
        {
            string v_n;

            if (ri >= 0 && ri < 32)
            {
                if (DARV32Inst.Id_2_ABI_Names.TryGetValue(ri, out v_n))
                {
                    return v_n;
                }
                else
                {
                    return "x" + ri.ToString();
                }
            }
            else if (ri >= 32 && ri < 32 + 32)
            {
                if (DARV32Inst.F_Id_2_ABI_Names.TryGetValue(ri - 32, out v_n))
                {
                    return v_n;
                }
                else
                {
                    return "fx" + (ri - 32).ToString();
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public RV32DecodeBase(Enum_DARV32Inst _einst)
        {
            einst = _einst;
        } 

        public Enum_DARV32Inst EInst { get { return einst; } }

        /// <summary>
        /// Rejects every word by default. The subclasses DRV32J through DRV32U each override it.
        /// </summary>
        public virtual bool Support(uint data)
        {
            return false;
        }
    }
}
