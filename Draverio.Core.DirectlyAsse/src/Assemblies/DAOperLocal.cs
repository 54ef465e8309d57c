/*
 * Describes a register transfer against the stack slot of a ladder local value. The operands are
 * fixed at construction to the register and "[sp]", and the size suffix comes from the local's
 * data byte size.
 */
using Draverio.Common.Programs.Ladders;
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DAOperLocal : DAThumb
    {
        private String register;
        private ILadLocalVal local;
        private Int32 spi;

        public DAOperLocal(String _register, ILadLocalVal _local, Int32 _spi, Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
            : base(_e, _enumsize, _enumcond)
        {
            register = _register;
            local = _local;
            spi = _spi;
            Operands.Add(register);
            Operands.Add("[sp]");
        }

        public String Register { set { register = value; } get { return register; } }
        public ILadLocalVal Local { get { return local; } }
        public Int32 Spi { set { spi = value; } get { return spi; } }

        public Enum_DAThumb_Size GetEnumSize()
        {
            // A byte size of 1 gives B and 2 gives H, while anything else, such as 4, keeps
            // Default; a null local or Dat throws here.
            if (local.Dat.SizeOf == 1) return Enum_DAThumb_Size.B;
            if (local.Dat.SizeOf == 2) return Enum_DAThumb_Size.H;
            return Enum_DAThumb_Size.Default;
        }
    }
}
