/*
 * A named register in the emulation, holding its current symbolic value. ToDADRegister converts it
 * to the disassembler's register. It renames the register through the integer and floating-point
 * ABI name tables, copies the converted value, and caches the result for each instance.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;

namespace Draverio.Core.DirectlyAsse.RISCV32.Amulates
{
    public class DARV32AmulateRegister
    {
        public DARV32AmulateRegister(string _name)
        {
            this.name = _name;
            // A new register starts with a Zero-kind value rather than null.
            this.value = new DARV32AmulateValue();
        }

        private string name;
        private DARV32AmulateValue value;

        public string Name { get { return this.name; } }
        public DARV32AmulateValue Value { get { return this.value; } set { this.value = value; } }

        public void SetValue(DARV32AmulateValue newvalue)
        {
             this.value = newvalue;
        }

        /// <summary>
        /// The integer table is checked first. For example, a name that ABI_Names maps to 10
        /// becomes "r10", and a name found only in F_ABI_Names with 10 becomes "s10". A name found
        /// in neither table is returned unchanged.
        /// </summary>
        public string ToDADRegisterName()
        {
            int index = 0;
            if (DARV32Inst.ABI_Names.TryGetValue(this.name, out index)) { return $"r{index}"; }
            else if (DARV32Inst.F_ABI_Names.TryGetValue(this.name, out index)) { return $"s{index}"; }
            return this.Name;
        }

        //
        // 转换成反汇编结果
        //
        private static ConditionalWeakTable<DARV32AmulateRegister, DADAmulateRegister> _Instance2DADs = new ConditionalWeakTable<DARV32AmulateRegister, DADAmulateRegister>();
        public DADAmulateRegister ToDADRegister()
        {
            DADAmulateRegister result = null;
            // The value is converted only on the first call, so a later SetValue is not seen by
            // the cached register. A null Value gives a null converted value.
            if (DARV32AmulateRegister._Instance2DADs.TryGetValue(this, out result)) { return result; }
            DARV32AmulateRegister._Instance2DADs.Add(this, result = new DADAmulateRegister(this.ToDADRegisterName()));
            result.DataContext = this;
            result.Value = this.Value?.ToDADValue();
            return result;
        }
    }
}
