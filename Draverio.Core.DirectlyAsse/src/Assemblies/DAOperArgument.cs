/*
 * Describes an instruction that moves a register to or from the stack slot of a ladder argument.
 * The constructor fills the operands with the register and "[sp]", and the B or H size suffix is
 * taken from the argument's data size.
 */
using Draverio.Common.Programs.Ladders;
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DAOperArgument : DAThumb
    {
        private String register;
        private ILadArgVal argument;
        private Int32 spi;

        public DAOperArgument(String _register, ILadArgVal _argument, Int32 _spi, Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
            : base(_e, _enumsize, _enumcond)
        {
            register = _register;
            argument = _argument;
            spi = _spi;
            // Operands keeps the register text passed here, so assigning Register later does not
            // change this entry.
            Operands.Add(register);
            Operands.Add("[sp]");
        }

        public String Register { set { register = value; } get { return register; } }
        public ILadArgVal Argument { get { return argument; } }
        public Int32 Spi { set { spi = value; } get { return spi; } }

        public int GetDataSize()
        {
            return argument.GetDataSize();
        }

        public Enum_DAThumb_Size GetEnumSize()
        {
            // Only sizes 1 and 2 get a suffix, B and H; a 4-byte argument or any other size keeps
            // Default.
            switch (GetDataSize())
            {
                case 1: return Enum_DAThumb_Size.B;
                case 2: return Enum_DAThumb_Size.H;
            }
            return Enum_DAThumb_Size.Default;
        }
    }
}
