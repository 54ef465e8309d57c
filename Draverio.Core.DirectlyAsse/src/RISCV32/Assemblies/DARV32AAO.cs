/*
 * Pairs a base item with an offset item and gives two string forms: a bracketed pair for ToString
 * and offset-then-parenthesized-base text for ToRISCV32String. Equality and hashing use both
 * parts, so two instances are equal when both sub-items are equal.
 */
using System;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public class DARV32AAO : DARV32DetailItem
    {
        public DARV32AAO(DARV32DetailItem _bas, DARV32DetailItem _ofs)
        {
            bas = _bas;
            ofs = _ofs;
        }
        private DARV32DetailItem bas;
        private DARV32DetailItem ofs;

        #region 覆盖方法
        public override string ToString()
        {
            return string.Format("[{0}, {1}]", bas, ofs);
        }
        public override string ToRISCV32String(DARV32Inst inst, int opid)
        {
            // The format arguments are swapped so the offset goes outside and the base goes in
            // parentheses: with ofs as DARV32Lab("buf", 8) the output starts "buf+8(". Both parts
            // get the same inst and opid.
            return string.Format("{1}({0})", bas.ToRISCV32String(inst, opid), ofs.ToRISCV32String(inst, opid));
        }

        #endregion
        #region get-set

        public DARV32DetailItem Bas
        {
            get { return bas; }
        }
        public DARV32DetailItem Ofs
        {
            get { return ofs; }
        }

        #endregion

        #region Object
        public override bool Equals(object obj)
        {
            if(!(obj is DARV32AAO))
            {
                return false;
            }
            var b = (DARV32AAO)obj;
            if(!this.bas.Equals(b.bas))
            {
                return false;
            }
            if(!this.ofs.Equals(b.ofs))
            {
                return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            return 0 ^ this.bas.GetHashCode() ^ this.ofs.GetHashCode();
        }

        #endregion
    }
}
