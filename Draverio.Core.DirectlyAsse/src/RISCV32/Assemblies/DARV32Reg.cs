/*
 * Identifies a register by its bank (X or F) and index, prints it through lookup tables held on
 * DARV32Inst, and compares by bank and index. ToRISCV32String ignores the instruction and operand
 * position and returns exactly what ToString returns.
 */
using System;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public class DARV32Reg : DARV32DetailItem
    {
        public DARV32Reg(Enum_RV32Register _e, int _index)
        {
            e = _e;
            index = _index;
        }
        private Enum_RV32Register e;
        private int index;

        #region 覆盖方法
        public override string ToString()
        {
            // For the X bank, an index found in Id_2_ABI_Names prints that table's name. Otherwise
            // the index is printed as a number, so index 40 missing from the table prints "x40".
            if (e == Enum_RV32Register.X)
            {
                if (DARV32Inst.Id_2_ABI_Names.ContainsKey(index))
                {
                    return DARV32Inst.Id_2_ABI_Names[index];
                }
                else
                {
                    return "x" + index.ToString();
                }
            }
            else if(e == Enum_RV32Register.F)
            {
                // When an F-bank index is missing from F_Id_2_ABI_Names it falls back to an "fx"
                // prefix, so index 3 prints "fx3".
                if (DARV32Inst.F_Id_2_ABI_Names.ContainsKey(index))
                {
                    return DARV32Inst.F_Id_2_ABI_Names[index];
                }
                else
                {
                    return "fx" + index.ToString();
                }
            }
            else
            {
                // Any other enum value returns a marker string instead of throwing.
                return "<!--ERROR_UNKNOWNED_REGISTER-->";
            }
        }
        public override string ToRISCV32String(DARV32Inst inst, int opid)
        {
            return this.ToString();
        }

        #endregion
        #region get-set

        public Enum_RV32Register E
        {
            get { return e; }
        }
        public int Index
        {
            get { return index; }
        }

        #endregion

        #region Object
        public override bool Equals(object obj)
        {
            if(!(obj is DARV32Reg))
            {
                return false;
            }
            var b = (DARV32Reg)obj;
            if(this.e != b.e)
            {
                return false;
            }
            if(this.index != b.index)
            {
                return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            return 0 ^ e.GetHashCode() ^ index.GetHashCode();
        }

        #endregion
    }
}
