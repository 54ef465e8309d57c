/*
 * Extends DADAmulate with two index lists that MoveTo uses as markers while execution advances
 * through an entry. Each ComAddrDies pair resets the registers flagged in its bitmask once its
 * instruction index has been passed, and each ComAddrIndics index triggers a replay of the LDR/MOV
 * run that follows it. Both cursors only move forward, processing entries in list order and
 * stopping at the first one not yet reached, so MoveTo expects non-decreasing indices.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    public class DADAmulateOptimizedProgram : DADAmulate
    {
        private int comaddriter = new int();
        private int dieiter = new int();

        public List<int> ComAddrIndics { get { return this.comaddrindics; } }
        public List<KeyValuePair<int, uint>> ComAddrDies { get { return this.comaddrdies; } }

        public override void MoveTo(DADEntry entry, int index)
        {
            base.MoveTo(entry, index);

            for (; this.dieiter < this.comaddrdies.Count() && index >= this.comaddrdies[this.dieiter].Key + 1; this.dieiter++)
            {
                var die = this.comaddrdies[this.dieiter];
                var div = die.Value;
                // Bit i of the mask stands for register ri, and set bits above r12 name no tracked
                // register; mask 0x11 replaces r0 and r4 with fresh empty register objects.
                for (int i = 0; i < 16; i++)
                {
                    if (((div >> i) & 1) != 0)
                    {
                        string name = "r" + i;
                        if (this.Registers.ContainsKey(name))
                        {
                            this.Registers[name] = new DADAmulateRegister(name);
                        }
                    }
                }
            }

            for (; this.comaddriter < this.comaddrindics.Count() && index >= this.comaddrindics[this.comaddriter] + 1; this.comaddriter++)
            {
                int indic = this.comaddrindics[this.comaddriter] + 1;
                int i = indic;
                // The replay covers the LDR and MOV instructions directly after the marker,
                // stopping at any other instruction or at one whose first operand is r4.
                for (; i < entry.Thumbs.Count(); i++)
                {
                    DADThumb thumb = entry.Thumbs[i];
                    if (thumb.E != Enum_DAThumb.LDR && thumb.E != Enum_DAThumb.MOV || thumb.Operands[0].Equals("r4")) { break; }
                }
                if (i > indic)
                {
                    this.Amulate(entry, indic, i - indic);
                }
            }
        }

        private List<int> comaddrindics = new List<int>();
        private List<KeyValuePair<int, uint>> comaddrdies = new List<KeyValuePair<int, uint>>();
    }
}
