/*
 * Wraps a ladder unit as a directly assembled unit that also holds an RV32 program and a local
 * size, both plain settable fields, and passes fixed UNDEFINED, Default and None settings to the
 * base constructor.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.Programs.Ladders.LadExs;
using System.Runtime.CompilerServices;
using System;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public class DAFromSTB : DAFromLadUnit
    {
        /// <summary>
        /// Null until the Prog setter assigns it, since the constructor never sets it.
        /// </summary>
        private DARV32Program prog;
        /// <summary>
        /// Zero until LocalSize is set.
        /// </summary>
        private Int32 localsize;
        public DAFromSTB(Draverio.Common.Programs.Ladders.ILadUnit _unit) : base(_unit, Draverio.Core.DirectlyAsse.Assemblies.Enum_DAThumb.UNDEFINED, Draverio.Core.DirectlyAsse.Assemblies.Enum_DAThumb_Size.Default, Draverio.Core.DirectlyAsse.Assemblies.Enum_DAThumb_Condition.None)
        {
        }

        public DARV32Program Prog
        {
            get
            {
                return prog;
            }
            set
            {
                prog = value;
            }
        }

        public Int32 LocalSize
        {
            get
            {
                return localsize;
            }
            set
            {
                localsize = value;
            }
        }
    }
}
