/*
 * Describes a load or store at an absolute address reached through a base register. The operand
 * text is "[reg]" or "[reg,#delta]", where delta is the address minus AddressBase, which callers
 * set after choosing a base. Byte-size estimates come in two forms: GetOccupiedSize covers the
 * whole access, and GetOccupiedSizeWithBaseAddressAs applies when a base register is already
 * loaded. Subclasses refine both estimates.
 */
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DAOperMemory : DAThumb
    {
        private String register;
        private uint address;
        /// <summary>
        /// Stays 0 until set, so by default the displacement is the full address.
        /// </summary>
        private uint addressbase;

        public DAOperMemory(String _registor, uint _address, Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
            : base(_e, _enumsize, _enumcond)
        {
            register = _registor;
            address = _address;
        }

        public String Register { set { register = value; } get { return register; } }
        public uint Address { get { return address; } }
        public uint AddressBase { set { addressbase = value; } get { return addressbase; } }


        public String GetAddressOperand()
        {
            // Example: address 0x104 with base 0x100 and register r2 gives "[r2,#4]"; equal values
            // give just "[r2]".
            if (address == addressbase) return string.Format("[{0}]", register);
            else return string.Format("[{0},#{1}]", register, address - addressbase);
        }

        /// <summary>
        /// Uses the same layout with a caller-chosen base register name in place of Register.
        /// </summary>
        public String GetAddressOperand(String basepin)
        {
            if (address == addressbase) return string.Format("[{0}]", basepin);
            else return string.Format("[{0},#{1}]", basepin, address - addressbase);
        }


        public override int GetOccupiedSize()
        {
            return 8;
        }

        public virtual int GetOccupiedSizeWithBaseAddressAs(String rb)
        {
            return 4;
        }

        /// <summary>
        /// Returns 2 only when both registers are r0 through r7 and the displacement fits the range
        /// for the size: bytes below 32, halfwords even and below 64, words multiples of 4 below
        /// 128. SB, SH and any failed register check give 4. Example: a word at offset 124 through
        /// r1 gives 2, while offset 128 gives 4.
        /// </summary>
        protected virtual int GetOccupiedSizeIO(String r0, String r1)
        {
            int id0 = 0;
            int id1 = 0;
            if (!String.IsNullOrEmpty(r0) && !String.IsNullOrEmpty(r1) && r0[0] == 'r' && r1[0] == 'r' && int.TryParse(r0.Substring(1), out id0) && int.TryParse(r1.Substring(1), out id1) && id0 >= 0 && id0 < 8 && id1 >= 0 && id1 < 8 && Address - AddressBase >= 0)
            {
                switch (EnumSize)
                {
                    case Enum_DAThumb_Size.SB:
                        break;
                    case Enum_DAThumb_Size.SH:
                        break;
                    case Enum_DAThumb_Size.B:
                        if (Address - AddressBase < 32) return 2;
                        break;
                    case Enum_DAThumb_Size.H:
                        if ((Address - AddressBase & 1) == 0 && Address - AddressBase < 64) return 2;
                        break;
                    default:
                        if ((Address - AddressBase & 3) == 0 && Address - AddressBase < 128) return 2;
                        break;
                }
            }
            return 4;
        }

        /// <summary>
        /// True for text such as "s0" or "s15", an 's' followed by characters that parse as uint.
        /// </summary>
        public static bool IsSi(String ri)
        {
            if (String.IsNullOrEmpty(ri)) return false;
            if (!ri.StartsWith("s")) return false;
            uint ui = 0;
            return uint.TryParse(ri.SafeSub(1), out ui);
        }

        /// <summary>
        /// The base answer is false; DASaveMemory overrides it to test its value register.
        /// </summary>
        public virtual bool IsWithSi()
        {
            return false;
        }
    }
}
