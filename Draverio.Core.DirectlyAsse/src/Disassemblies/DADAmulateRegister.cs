/*
 * Holds one named register's symbolic value. Outside an IT block SetValue overwrites the value;
 * inside one it pops the last pending condition and records it with the new value as a pair in a
 * Cases value, so successive conditional writes accumulate.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    public class DADAmulateRegister
    {
        private string name;
        private DADAmulateValue value;
        private object datacontext;

        public DADAmulateRegister(string _name)
        {
            this.name = _name;
            this.value = new DADAmulateValue();
        }

        public string Name { get { return this.name; } }
        public DADAmulateValue Value { get { return this.value; } set { this.value = value; } }
        public object DataContext { get { return this.datacontext; } set { this.datacontext = value; } }

        /// <summary>
        /// Each case is a clone of the current CPSR value with Binary overwritten by the condition,
        /// followed by the written value; after ite eq the first write creates Cases [EQ, v1] and
        /// the second appends [NE, v2]. A register already holding Cases gets new pairs appended to
        /// it. cpsr is dereferenced only when a condition is pending, and the shared list loses one
        /// condition per call.
        /// </summary>
        public void SetValue(DADAmulateValue newvalue, IList<Enum_DAThumb_Condition> ites, DADAmulateRegister cpsr)
        {
            if (ites.Count() == 0)
            {
                this.value = newvalue;
                return;
            }
            Enum_DAThumb_Condition ite_c = ites.LastOrDefault();
            DADAmulateValue ite_v = cpsr.Value.Clone();
            ite_v.Binary = (uint)ite_c;
            ites.RemoveAt(ites.Count() - 1);
            if (this.value.E != Enum_DADAmulateValue.Cases)
            {
                DADAmulateValue newvalue2 = new DADAmulateValue();
                newvalue2.E = Enum_DADAmulateValue.Cases;
                newvalue2.Items.Add(ite_v);
                newvalue2.Items.Add(newvalue);
                this.value = newvalue2;
            }
            else
            {
                this.value.Items.Add(ite_v);
                this.value.Items.Add(newvalue);
            }
        }
    }
}
