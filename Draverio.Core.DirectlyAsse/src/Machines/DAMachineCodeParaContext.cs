/*
 * Stores operand state for one instruction parameter as plain properties with no validation, so
 * unset slots keep their defaults: zero for the integers, false for the flag and null for the
 * register and child contexts. Child contexts are linked by reference, so one parameter forms a
 * tree whose parts are filled in separately.
 */
using System;
using System.Collections.Generic;

using Draverio.Common;


namespace Draverio.Core.DirectlyAsse.Machines
{
    /// <summary>
    /// Operand state used while encoding one instruction parameter; address and shift parts nest as
    /// child contexts of the same type.
    /// </summary>
    public class DAMachineCodeParaContext
    {
        /// <summary>
        /// Null means no register operand has been assigned.
        /// </summary>
        private Nullable<Assemblies.Enum_DADetailThumbRegister> register;

        private Disassemblies.Fulls.DADFactor factor;
        private Int32 addition;
        private Int32 wrotevalue;

        private Boolean isregistercollection;
        /// <summary>
        /// Created with the object and never replaced, so Multiplies is never null; callers add
        /// entries to this live list rather than assigning a new one.
        /// </summary>
        private List<DAMachineCodeMultiply> multiplies = new List<DAMachineCodeMultiply>();

        /// <summary>
        /// Each child slot stores only a reference, so putting one context into two slots, or into
        /// two parents, makes them share every later change.
        /// </summary>
        private DAMachineCodeParaContext addressbase;
        private DAMachineCodeParaContext addressoffset;
        private DAMachineCodeParaContext operandshifti;
        private DAMachineCodeParaContext operandshifta;

        public Nullable<Assemblies.Enum_DADetailThumbRegister> Register {
            get { return this.register; }
            set { this.register = value; }
        }

        public Disassemblies.Fulls.DADFactor Factor {
            get { return this.factor; }
            set { this.factor = value; }
        }

        public Int32 Addition {
            get { return this.addition; }
            set { this.addition = value; }
        }

        public Int32 WroteValue {
            get { return this.wrotevalue; }
            set { this.wrotevalue = value; }
        }

        /// <summary>
        /// IsRegisterCollection is set independently of Register; nothing here keeps the two
        /// consistent.
        /// </summary>
        public Boolean IsRegisterCollection {
            get { return this.isregistercollection; }
            set { this.isregistercollection = value; }
        }

        public List<DAMachineCodeMultiply> Multiplies { get { return this.multiplies; } }

        public DAMachineCodeParaContext AddressBase {
            get { return this.addressbase; }
            set { this.addressbase = value; }
        }

        public DAMachineCodeParaContext AddressOffset {
            get { return this.addressoffset; }
            set { this.addressoffset = value; }
        }

        public DAMachineCodeParaContext OperandShiftI {
            get { return this.operandshifti; }
            set { this.operandshifti = value; }
        }

        public DAMachineCodeParaContext OperandShiftA {
            get { return this.operandshifta; }
            set { this.operandshifta = value; }
        }
    }
}
