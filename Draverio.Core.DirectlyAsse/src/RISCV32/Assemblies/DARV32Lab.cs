/*
 * Holds a symbol name plus an integer displacement and prints it the same way in both string
 * forms. Instances are compared by name and displacement.
 */
using System;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public class DARV32Lab : DARV32DetailItem
    {
        public DARV32Lab(string _name, int _offset)
        {
            name = _name;
            offset = _offset;
        }
        private string name;
        private int offset;

        #region 覆盖方法
        public override string ToString()
        {
            // A zero displacement prints the bare name, so DARV32Lab("loop", 0) gives "loop" while
            // DARV32Lab("loop", 4) gives "loop+4".
            if(this.offset == 0)
            {
                return this.name;
            }
            return string.Format("{0}+{1}", this.name, this.offset);
        }
        public override string ToRISCV32String(DARV32Inst inst, int opid)
        {
            return ToString();
        }

        #endregion
        #region get-set

        public string Name
        {
            get { return name; }
        }
        public int Offset
        {
            get { return offset; }
        }

        #endregion

        #region Object
        public override bool Equals(object obj)
        {
            if(!(obj is DARV32Lab))
            {
                return false;
            }
            var b = (DARV32Lab)obj;
            // String == compares names ordinally and case-sensitively.
            if(this.name != b.name)
            {
                return false;
            }
            if(offset != b.offset)
            {
                return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            // The hash mixes the same two fields that Equals checks, so labels that compare equal
            // get equal hashes.
            return 0 ^ this.name.GetHashCode() ^ offset.GetHashCode();
        }

        #endregion
    }
}
