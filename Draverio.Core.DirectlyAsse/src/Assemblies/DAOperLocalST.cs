/*
 * Describes a register transfer against the stack slot of an ST block variable, holding the
 * variable, a local offset and a stack index. The operands are the register and "[sp]" as given at
 * construction, and the size suffix comes from the variable's data type.
 */
using Draverio.Common.Programs.STs;
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DAOperLocalST : DAThumb
    {
        private String register;
        private IStBlockVariable local;
        private Int32 localoffset;
        private Int32 spi;

        public DAOperLocalST(String _register, IStBlockVariable _local, Int32 _localoffset, Int32 _spi, Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
            : base(_e, _enumsize, _enumcond)
        {
            register = _register;
            local = _local;
            localoffset = _localoffset;
            spi = _spi;
            Operands.Add(register);
            Operands.Add("[sp]");
        }

        public String Register { set { register = value; } get { return register; } }
        public IStBlockVariable Local { get { return local; } }
        public Int32 LocalOffset { get { return localoffset; } }
        public Int32 Spi { set { spi = value; } get { return spi; } }

        public Enum_DAThumb_Size GetEnumSize()
        {
            // Null-conditional access makes a missing variable, core or data type yield Default
            // instead of throwing, unlike the ladder local variant; an occupied size of 1 gives B
            // and 2 gives H.
            if (local?.Core?.DataType?.MemoryOccupied == 1) return Enum_DAThumb_Size.B;
            if (local?.Core?.DataType?.MemoryOccupied == 2) return Enum_DAThumb_Size.H;
            return Enum_DAThumb_Size.Default;
        }
    }
}
