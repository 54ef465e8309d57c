/*
 * Fixes the argument slot transfer to STR and adds two auxiliary register names and a value store,
 * which callers assign after construction; none of them change the operands set by the base.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DASaveArgument : DAOperArgument
    {
        private String auxregister;
        private String auxregister2;
        private IValStore store;

        public DASaveArgument(String _register, ILadArgVal _argument, Int32 _spi)
            : base(_register, _argument, _spi, Enum_DAThumb.STR)
        {
        }

        public String AuxRegister { set { auxregister = value; } get { return auxregister; } }
        public String AuxRegister2 { set { auxregister2 = value; } get { return auxregister2; } }
        public IValStore Store { set { store = value; } get { return store; } }
    }
}
