/*
 * Describes a store to an absolute address whose value comes from ValueRegistor, which is set
 * after construction. Its size estimates depend on whether that register is an s register, or a
 * low r register with a short displacement.
 */
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DASaveMemory : DAOperMemory
    {
        private String valueregistor;

        public DASaveMemory(String _registor, uint _address, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
            : base(_registor, _address, Enum_DAThumb.STR, _enumsize, _enumcond)
        {

        }

        public String ValueRegistor { set { valueregistor = value; } get { return valueregistor; } }

        public override bool IsWithSi()
        {
            return IsSi(valueregistor);
        } 

        public override int GetOccupiedSize()
        {
            // Example: r0 stored through r1 at word offset 8 gives 2 + 2 = 4, while an s register
            // value gives a fixed 6.
            if (IsWithSi()) return 6;
            return 2 + GetOccupiedSizeIO(ValueRegistor, Register);
        }

        public override int GetOccupiedSizeWithBaseAddressAs(String rb)
        {
            if (IsWithSi()) return 4;
            return GetOccupiedSizeIO(ValueRegistor, rb);
        }
    }
}
