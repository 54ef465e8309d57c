/*
 * Symbolically steps through a run of decoded Thumb instructions from one entry. It tracks what
 * the core registers r0–r12, the single-precision registers s0–s31 and the flags register CPSR
 * hold, and models the stack as a list of 4-byte slots. Amulate drives the work: for each
 * instruction it reads operands through GetValue or MemoryAddress, writes registers through
 * DADAmulateRegister.SetValue so that IT blocks produce conditional values, and moves the stack
 * through StackPush and StackPop. It returns DADAmulateAction records for loads, stores, calls and
 * compare-branches. State persists between Amulate calls on the same instance, so instructions
 * must be fed in program order; Clone snapshots that state.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Compile.DirectlyAsse;

namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    public class DADAmulate
    {
        /// <summary>
        /// Register state keyed by the exact, case-sensitive name written in operands; an operand
        /// naming anything not in this map, for example lr, is treated as untracked.
        /// </summary>
        private Dictionary<string, DADAmulateRegister> registers;
        /// <summary>
        /// Modeled stack with one entry per 4-byte word, the last element being the word at sp;
        /// pushing appends and popping removes from the end, so an sp offset of n bytes maps to
        /// index Count - 1 - n/4.
        /// </summary>
        private List<DADAmulateValue> stacks;
        /// <summary>
        /// Extra byte depth subtracted whenever a stack address is produced for sp, or for an sp
        /// offset beyond the modeled slots; Amulate never changes it, only the Spi property does.
        /// </summary>
        private int spi;

        public DADAmulate()
        {
            this.registers = new Dictionary<string, DADAmulateRegister>();
            this.stacks = new List<DADAmulateValue>();
            this.spi = 0;
            this.registers.Add("CPSR", new DADAmulateRegister("CPSR"));
            // Only r0–r12 are created; sp and pc are recognised by name in the operand parsers,
            // while lr and any other name fall through as untracked.
            for (int i = 0; i < 13; i++) { DADAmulateRegister r = new DADAmulateRegister("r" + i); this.registers.Add(r.Name, r); }
            for (int i = 0; i < 32; i++) { DADAmulateRegister r = new DADAmulateRegister("s" + i); this.registers.Add(r.Name, r); }
        }

        public IDictionary<string, DADAmulateRegister> Registers { get { return this.registers; } }
        public IList<DADAmulateValue> Stacks { get { return this.stacks; } }
        public int Spi { get { return this.spi; } set { this.spi = value; } }

        /// <summary>
        /// Copies each register's value by cloning it, matched by name, so only registers the
        /// constructor also creates (r0–r12, s0–s31, CPSR) carry over. The new stack list holds the
        /// same value objects as this one, so the slots are shared rather than copied.
        /// </summary>
        public virtual DADAmulate Clone()
        {
            DADAmulate newone = new DADAmulate();
            newone.spi = this.spi;
            foreach (DADAmulateRegister reg in this.registers.Values)
            {
                DADAmulateRegister newreg = null;
                if (newone.registers.TryGetValue(reg.Name, out newreg))
                {
                    newreg.Value = reg.Value.Clone();
                }
            }

            foreach (var value in this.stacks) { newone.stacks.Add(value); }

            return newone;
        }

        /// <summary>
        /// Hook for bringing the state up to a given instruction index; here it changes nothing,
        /// and subclasses override it to reset or replay state.
        /// </summary>
        public virtual void MoveTo(DADEntry entry, int index)
        {

        }

        /// <summary>
        /// Interprets instructions start through start+count-1 in order, silently skipping indices
        /// outside the entry, and returns the actions in that order. It mutates registers and stack
        /// in place. The ites list collects the conditions of an ITE and is consumed only by the
        /// SetValue calls that follow, so an IT block applies to the next register writes rather
        /// than the next instructions. Conditions still pending when the call ends are dropped.
        /// </summary>
        public virtual List<DADAmulateAction> Amulate(DADEntry entry, int start, int count)
        {
            // The global assembler system is used only to turn a resolved BL target address into a
            // symbol name.
            DASystem das = (DASystem)App.DAS;
            List<DADAmulateAction> result = new List<DADAmulateAction>();
            List<Enum_DAThumb_Condition> ites = new List<Enum_DAThumb_Condition>();
            for (int i = start; i < start + count; i++)
            {
                if (i >= 0 && i < entry.Thumbs.Count())
                {
                    DADThumb thumb = entry.Thumbs[i];
                    DADAmulateRegister register = null;
                    DADAmulateRegister offsetreg = null;
                    DADAmulateRegister cpsrreg = null;
                    DADAmulateValue value = null;
                    DADAmulateValue operand0 = null;
                    DADAmulateValue operand1 = null;
                    DADAmulateAction action = null;
                    int stackindex = -1;

                    // CPSR is fetched for every instruction because SetValue copies its current
                    // value into each conditional case.
                    this.registers.TryGetValue("CPSR", out cpsrreg);
                    switch (thumb.E)
                    {
                        case Enum_DAThumb.LDR:
                        case Enum_DAThumb.VLDR:
                            // Loads only update a destination that is a tracked register; a load
                            // into pc or another unknown name changes nothing and emits no action.
                            if (this.registers.TryGetValue(thumb.Operands[0], out register))
                            {
                                value = this.MemoryAddress(thumb, thumb.Operands[1], out stackindex, true);
                                // The address named a modeled stack slot, so the register takes a
                                // copy of that slot directly; for example, with three slots, ldr
                                // r0, [sp, #4] copies slot index 1. Stack reads emit no Load
                                // action.
                                if (stackindex >= 0)
                                {
                                    register.SetValue(value, ites, cpsrreg);
                                    break;
                                }

                                {
                                    // Otherwise the register receives a MemoryLoad wrapper around
                                    // the address, carrying the access width in bytes; size kinds
                                    // not listed here leave Size at its default.
                                    DADAmulateValue sv = new DADAmulateValue { E = Enum_DADAmulateValue.MemoryLoad };
                                    if (thumb.EnumSize == Enum_DAThumb_Size.B) { sv.Size = 1; }
                                    if (thumb.EnumSize == Enum_DAThumb_Size.SB) { sv.Size = 1; }
                                    if (thumb.EnumSize == Enum_DAThumb_Size.H) { sv.Size = 2; }
                                    if (thumb.EnumSize == Enum_DAThumb_Size.SH) { sv.Size = 2; }
                                    if (thumb.EnumSize == Enum_DAThumb_Size.Default) { sv.Size = 4; }
                                    sv.Items.Add(value);
                                    register.SetValue(sv, ites, cpsrreg);

                                    // PC-relative loads still set the register but produce no Load
                                    // action; any other address does, with Items holding the
                                    // loaded value and then the address.
                                    if (!thumb.Operands[1].Contains("pc"))
                                    {
                                        action = new DADAmulateAction(Enum_DADAmulateAction.Load);
                                        action.RelativeRegister = register;
                                        action.Items.Add(sv);
                                        action.Items.Add(value);
                                        result.Add(action);
                                    }
                                }
                            }
                            break;
                        case Enum_DAThumb.STR:
                        case Enum_DAThumb.VSTR:
                            {
                                // The stored value is a clone of the source register with its Size
                                // set from the access width, so narrowing the copy does not alter
                                // the register itself.
                                if (!this.registers.TryGetValue(thumb.Operands[0], out register)) { break; }
                                value = this.registers[thumb.Operands[0]].Value.Clone();
                                operand0 = this.MemoryAddress(thumb, thumb.Operands[1], out stackindex, false);

                                if (thumb.EnumSize == Enum_DAThumb_Size.B) { value.Size = 1; }
                                if (thumb.EnumSize == Enum_DAThumb_Size.SB) { value.Size = 1; }
                                if (thumb.EnumSize == Enum_DAThumb_Size.H) { value.Size = 2; }
                                if (thumb.EnumSize == Enum_DAThumb_Size.SH) { value.Size = 2; }
                                if (thumb.EnumSize == Enum_DAThumb_Size.Default) { value.Size = 4; }

                                // A tracked stack slot is overwritten; a store beyond the modeled
                                // slots or through another base shows up only in the Save action,
                                // whose Items are the value and then the address.
                                if (stackindex >= 0)
                                {
                                    this.stacks[stackindex] = value;
                                }

                                action = new DADAmulateAction(Enum_DADAmulateAction.Save);
                                action.RelativeRegister = register;
                                action.Items.Add(value);
                                action.Items.Add(operand0);
                                result.Add(action);
                            }
                            break;
                        // push and pop take the register list from operand 0, while stmdb and
                        // ldmia carry a base register first and the list in operand 1; the base is
                        // not examined, so every stmdb acts as a push onto the modeled stack.
                        case Enum_DAThumb.PUSH:
                            this.StackPush(thumb, thumb.Operands[0]);
                            break;
                        case Enum_DAThumb.POP:
                            this.StackPop(thumb, thumb.Operands[0]);
                            break;
                        case Enum_DAThumb.STMDB:
                            this.StackPush(thumb, thumb.Operands[1]);
                            break;
                        case Enum_DAThumb.LDMIA:
                            this.StackPop(thumb, thumb.Operands[1]);
                            break;
                        // Moves copy the source value, since GetValue already clones registers; an
                        // unrecognised source gives an empty value.
                        case Enum_DAThumb.MOV:
                        case Enum_DAThumb.VMOV:
                            {
                                if (!this.registers.TryGetValue(thumb.Operands[0], out register)) { break; }
                                value = this.GetValue(thumb, thumb.Operands[1]);
                                register.SetValue(value, ites, cpsrreg);
                            }
                            break;
                        // Unary operations become a symbolic value tagged with the instruction
                        // kind, over the single operand.
                        case Enum_DAThumb.MVN:
                        case Enum_DAThumb.CLZ:
                            {
                                if (!this.registers.TryGetValue(thumb.Operands[0], out register)) { break; }
                                operand0 = this.GetValue(thumb, thumb.Operands[1]);
                                value = new DADAmulateValue(thumb.E, operand0);
                                register.SetValue(value, ites, cpsrreg);
                            }
                            break;
                        case Enum_DAThumb.ADD:
                            // add sp releases stack slots, one per 4 bytes rounded up, so add sp,
                            // #6 pops two. Popping stops once the stack is empty, and an amount
                            // that is not a known integer leaves the stack untouched.
                            if (thumb.Operands.Count() > 0 && thumb.Operands[0] == "sp")
                            {
                                // With two operands (add sp, #n) the amount is operand 1; with
                                // three (add sp, sp, #n) it is operand 2, and the middle operand
                                // is not read.
                                if (thumb.Operands.Count() == 2) { operand0 = this.GetValue(thumb, thumb.Operands[1]); }
                                else { operand0 = this.GetValue(thumb, thumb.Operands[2]); }

                                if (operand0.E == Enum_DADAmulateValue.Integer)
                                {
                                    for (int i2 = (int)operand0.Binary; i2 > 0; i2 -= 4)
                                    {
                                        if (this.stacks.Count() == 0) { break; }
                                        this.stacks.RemoveAt(this.stacks.Count() - 1);
                                    }
                                }
                            }
                            else if (thumb.Operands.Count() > 1 && thumb.Operands[1] == "pc")
                            {
                                // add rd, pc, #imm is rewritten as the memory operand [pc, #imm],
                                // so it gets the same aligned address calculation as a PC-relative
                                // load; at address 0x1002 with #8 the register receives the
                                // constant 0x100C.
                                if (!this.registers.TryGetValue(thumb.Operands[0], out register)) { break; }
                                string oprand = string.Format("[pc, {0}]", thumb.Operands[2]);
                                value = this.MemoryAddress(thumb, oprand, out stackindex, true);
                                register.SetValue(value, ites, cpsrreg);
                            }
                            else if (this.registers.TryGetValue(thumb.Operands[0], out register))
                            {
                                // The two-operand form add rd, rm means rd = rd + rm; the
                                // three-operand form adds operands 1 and 2, and Plus builds the
                                // result.
                                if (thumb.Operands.Count() == 2)
                                {
                                    operand0 = this.GetValue(thumb, thumb.Operands[0]);
                                    operand1 = this.GetValue(thumb, thumb.Operands[1]);
                                }
                                else
                                {
                                    operand0 = this.GetValue(thumb, thumb.Operands[1]);
                                    operand1 = this.GetValue(thumb, thumb.Operands[2]);
                                }

                                value = operand0.Plus(operand1);
                                register.SetValue(value, ites, cpsrreg);
                            }
                            break;
                        case Enum_DAThumb.SUB:
                        case Enum_DAThumb.MUL:
                        case Enum_DAThumb.SDIV:
                        case Enum_DAThumb.UDIV:
                        case Enum_DAThumb.AND:
                        case Enum_DAThumb.EOR:
                        case Enum_DAThumb.ORR:
                        case Enum_DAThumb.ORN:
                        case Enum_DAThumb.BIC:
                        case Enum_DAThumb.ASR:
                        case Enum_DAThumb.LSR:
                        case Enum_DAThumb.LSL:
                        case Enum_DAThumb.ROR:
                            // sub sp reserves stack space by appending one empty slot per 4 bytes,
                            // rounding up as add sp does, so locals later addressed through [sp,
                            // #n] map onto these slots.
                            if (thumb.E == Enum_DAThumb.SUB && thumb.Operands.Count() > 0 && thumb.Operands[0].Equals("sp"))
                            {
                                if (thumb.Operands.Count() == 2) { operand0 = this.GetValue(thumb, thumb.Operands[1]); }
                                else { operand0 = this.GetValue(thumb, thumb.Operands[2]); }
                                if (operand0.E == Enum_DADAmulateValue.Integer)
                                {
                                    for (int i2 = (int)operand0.Binary; i2 > 0; i2 -= 4)
                                    {
                                        DADAmulateValue sv = new DADAmulateValue();
                                        this.stacks.Add(sv);
                                    }
                                }
                            }
                            else
                            {
                                // Every other binary operation builds a symbolic value of the
                                // instruction kind over two operands, using the destination as the
                                // first operand in the two-operand form; lsl r0, r1 gives an LSL
                                // value over r0's old value and r1.
                                if (!this.registers.TryGetValue(thumb.Operands[0], out register)) { break; }
                                if (thumb.Operands.Count() == 2)
                                {
                                    operand0 = this.GetValue(thumb, thumb.Operands[0]);
                                    operand1 = this.GetValue(thumb, thumb.Operands[1]);
                                }
                                else
                                {
                                    operand0 = this.GetValue(thumb, thumb.Operands[1]);
                                    operand1 = this.GetValue(thumb, thumb.Operands[2]);
                                }

                                value = new DADAmulateValue(thumb.E, operand0, operand1);
                                register.SetValue(value, ites, cpsrreg);
                            }
                            break;
                        case Enum_DAThumb.MLA:
                        case Enum_DAThumb.MLS:
                            {
                                // Multiply-accumulate takes the three source operands after the
                                // destination and keeps them in order in the new symbolic value.
                                if (!this.registers.TryGetValue(thumb.Operands[0], out register)) { break; }
                                operand0 = this.GetValue(thumb, thumb.Operands[1]);
                                operand1 = this.GetValue(thumb, thumb.Operands[2]);
                                DADAmulateValue operand2 = this.GetValue(thumb, thumb.Operands[3]);
                                value = new DADAmulateValue(thumb.E, operand0, operand1, operand2);
                                register.SetValue(value, ites, cpsrreg);
                            }
                            break;
                        case Enum_DAThumb.CMP:
                        case Enum_DAThumb.CMN:
                        case Enum_DAThumb.TST:
                        case Enum_DAThumb.TEQ:
                        case Enum_DAThumb.VCMP_F32:
                            // Comparisons write a symbolic comparison of the two operands into
                            // CPSR, which SetValue later copies into each IT case; inside an IT
                            // block the comparison itself also consumes a condition.
                            if (!this.registers.TryGetValue("CPSR", out register)) { break; }
                            operand0 = this.GetValue(thumb, thumb.Operands[0]);
                            operand1 = this.GetValue(thumb, thumb.Operands[1]);
                            value = new DADAmulateValue(thumb.E, operand0, operand1);
                            register.SetValue(value, ites, cpsrreg);
                            break;
                        case Enum_DAThumb.BL:
                            {
                                // A call becomes a Call value whose Items are the target, then
                                // r0–r3 for the registers present, then every stack slot from top
                                // to bottom, while s0–s31 go to VFPs. Register and slot values are
                                // cloned, so later writes do not change the recorded arguments.
                                value = new DADAmulateValue();
                                value.E = Enum_DADAmulateValue.Call;
                                value.Items.Add(this.GetValue(thumb, thumb.Operands[0]));
                                if (value.Items[0] != null)
                                {
                                    uint address = 0;
                                    // When the target resolves to a constant address, its symbol
                                    // becomes the call name; an unresolved target leaves CallName
                                    // as it was.
                                    if (DALadDisasmUnit.TryGetImme(-1, value.Items[0], entry, out address))
                                    {
                                        value.CallName = das.GetAddressSymbol(address);
                                    }
                                }
                                for (int reg_i = 0; reg_i < 4; reg_i++)
                                {
                                    if (this.registers.TryGetValue("r" + reg_i, out offsetreg))
                                    {
                                        value.Items.Add(offsetreg.Value.Clone());
                                    }
                                }
                                for (int reg_i = 0; reg_i < 32; reg_i++)
                                {
                                    if (this.registers.TryGetValue("s" + reg_i, out offsetreg))
                                    {
                                        value.VFPs.Add(offsetreg.Value.Clone());
                                    }
                                }
                                for (int si = this.stacks.Count() - 1; si >= 0; si--)
                                {
                                    operand0 = this.stacks[si].Clone();
                                    value.Items.Add(operand0);
                                }
                                // Unless the callee name starts with _assert_, the call value
                                // becomes the result in both r0 and s0. This assignment bypasses
                                // SetValue, so it neither applies nor consumes pending IT
                                // conditions.
                                if (string.IsNullOrEmpty(value.CallName) || !value.CallName.StartsWith("_assert_"))
                                {
                                    register = this.registers["r0"];
                                    register.Value = value;
                                    register = this.registers["s0"];
                                    register.Value = value;
                                }

                                // RelativeRegister is s0 when the result was written, and null for
                                // _assert_ calls because register is not assigned earlier in this
                                // case; the action's Items and VFPs mirror the call value's lists.
                                action = new DADAmulateAction(Enum_DADAmulateAction.Call);
                                action.RelativeRegister = register;
                                action.CallName = value.CallName;
                                foreach (var item in value.Items)
                                {
                                    action.Items.Add(item);
                                }
                                foreach (var vfp in value.VFPs)
                                {
                                    action.VFPs.Add(vfp);
                                }
                                result.Add(action);
                            }
                            break;
                        case Enum_DAThumb.CBZ:
                        case Enum_DAThumb.CBNZ:
                            // Compare-and-branch yields a Jump action holding the tested value
                            // and, when it resolves, the target address. Any exception while
                            // reading operands or resolving the target is swallowed, and the
                            // instruction then adds no action.
                            try
                            {
                                action = new DADAmulateAction(Enum_DADAmulateAction.Jump);

                                if (this.registers.TryGetValue(thumb.Operands[0], out register))
                                {
                                    action.RelativeRegister = register;
                                }
                                action.Items.Add(this.GetValue(thumb, thumb.Operands[0]));

                                uint address = 0;
                                if (DALadDisasmUnit.TryGetImme(-1, this.GetValue(thumb, thumb.Operands[1]), entry, out address))
                                {
                                    action.Items.Add(new DADAmulateValue(address));
                                }

                                result.Add(action);
                            }
                            catch (Exception) { }
                            break;
                    }

                    // ITE is handled after the switch so that its conditions apply to the
                    // following writes. The else condition is queued first and the then condition
                    // last, because SetValue takes from the end; ite eq; moveq r0, #1; movne r0,
                    // #2 gives r0 the cases EQ→1 then NE→2. Conditions other than these six add
                    // nothing.
                    if (thumb.E == Enum_DAThumb.ITE)
                    {
                        switch (thumb.Operands[0])
                        {
                            case "eq":
                                ites.Add(Enum_DAThumb_Condition.NE);
                                ites.Add(Enum_DAThumb_Condition.EQ);
                                break;
                            case "ne":
                                ites.Add(Enum_DAThumb_Condition.EQ);
                                ites.Add(Enum_DAThumb_Condition.NE);
                                break;
                            case "ge":
                                ites.Add(Enum_DAThumb_Condition.LT);
                                ites.Add(Enum_DAThumb_Condition.GE);
                                break;
                            case "le":
                                ites.Add(Enum_DAThumb_Condition.GT);
                                ites.Add(Enum_DAThumb_Condition.LE);
                                break;
                            case "gt":
                                ites.Add(Enum_DAThumb_Condition.LE);
                                ites.Add(Enum_DAThumb_Condition.GT);
                                break;
                            case "lt":
                                ites.Add(Enum_DAThumb_Condition.GE);
                                ites.Add(Enum_DAThumb_Condition.LT);
                                break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves an addressing operand such as [rn, #imm]: a pc base gives a constant address,
        /// an sp base gives a modeled slot or a StackAddress, and a tracked register base gives a
        /// sum. Unbracketed text, or bracketed text with any other base, is evaluated by GetValue.
        /// stackindex is set only when an sp offset falls inside the modeled stack, and isread
        /// decides whether that slot's value or the address is returned.
        /// </summary>
        internal DADAmulateValue MemoryAddress(DADThumb thumb, string operand, out int stackindex, bool isread)
        {
            stackindex = -1;
            operand = operand.Trim();
            if (operand.StartsWith("[") && operand.EndsWith("]"))
            {
                operand = operand.SafeSub(1, operand.Length - 2);
                string[] items = operand.Split(',');
                if (items.Length > 0)
                {
                    string first = items[0].Trim();
                    DADAmulateRegister register = null;
                    if (first.Equals("pc"))
                    {
                        uint address = thumb.Address;
                        if (items.Length > 1)
                        {
                            string second = items[1].Trim();
                            DADAmulateRegister offsetreg = null;
                            int offset = 0;
                            if (second.StartsWith("#") && int.TryParse(second.SafeSub(1), out offset))
                            {
                                // The address is the sum of instruction address, immediate and 4,
                                // rounded down to a multiple of 4; 0x1002 with #8 gives (0x1002 +
                                // 8 + 4) & ~3 = 0x100C.
                                address = (uint)(thumb.Address + offset + 4) & 0xFFFFFFFC;
                            }
                            else if (this.registers.TryGetValue(second, out offsetreg))
                            {
                                // A register offset is added to the unadjusted instruction
                                // address, and a pc base with no usable offset yields the
                                // instruction address itself.
                                return offsetreg.Value.Plus(address);
                            }
                        }

                        return new DADAmulateValue(address);
                    }
                    else if (first.Equals("sp"))
                    {
                        // Only an immediate offset is understood for sp; a missing, negative,
                        // register or non-numeric offset leaves 0, which addresses the top slot.
                        uint offset = 0;
                        if (items.Length > 1)
                        {
                            string second = items[1].Trim();
                            if (second.StartsWith("#"))
                            {
                                uint.TryParse(second.SafeSub(1), out offset);
                            }
                        }
                        // An offset inside the modeled stack gives slot Count - 1 - offset/4, so
                        // five slots and #8 give index 2. A write still returns the address below,
                        // and the caller fills the slot through stackindex.
                        if ((offset / 4) < this.stacks.Count())
                        {
                            stackindex = (int)(this.stacks.Count() - 1 - offset / 4);
                            if (isread)
                            {
                                return this.stacks[stackindex].Clone();
                            }
                        }
                        // Outside the slots, or for writes, the result is a stack address in the
                        // same frame as GetValue's sp, which is -(Count*4 + spi); three slots, spi
                        // 0 and #16 give 16 - 12 = 4.
                        return DADAmulateValue.StackAddress((int)(offset - this.stacks.Count() * 4 - this.spi));
                    }
                    else if (this.registers.TryGetValue(first, out register))
                    {
                        if (items.Length > 1)
                        {
                            string second = items[1].Trim();
                            DADAmulateRegister offsetreg = null;
                            int offset = 0;
                            // Immediate offsets are passed to Plus as unsigned, so #-4 becomes
                            // 0xFFFFFFFC; an offset that is neither an immediate nor a tracked
                            // register leaves just a copy of the base register's value.
                            if (second.StartsWith("#") && int.TryParse(second.SafeSub(1), out offset))
                            {
                                return register.Value.Plus((uint)offset);
                            }
                            else if (this.registers.TryGetValue(second, out offsetreg))
                            {
                                return register.Value.Plus(offsetreg.Value);
                            }
                        }

                        return register.Value.Clone();
                    }
                }
            }
            return this.GetValue(thumb, operand);
        }

        /// <summary>
        /// Evaluates a plain operand. sp in any letter case becomes the stack address -(Count*4 +
        /// spi), moving down 4 per modeled slot, and tracked registers return a clone of their
        /// value. # immediates parse as signed and then unsigned, so #-1 becomes 0xFFFFFFFF, and 0x
        /// text parses as hex. Any other text, such as lr, pc, a label or #0x10, yields an empty
        /// value rather than null.
        /// </summary>
        internal DADAmulateValue GetValue(DADThumb thumb, string operand)
        {
            DADAmulateRegister register = null;
            int sint = 0;
            uint uint0 = 0;

            operand = operand.Trim();
            if (operand.Equals("sp", StringComparison.CurrentCultureIgnoreCase))
            {
                return DADAmulateValue.StackAddress(-this.stacks.Count() * 4 - this.spi);
            }

            if (this.registers.TryGetValue(operand, out register))
            {
                return register.Value.Clone();
            }
            else if (operand.StartsWith("#") && int.TryParse(operand.SafeSub(1), out sint))
            {
                return new DADAmulateValue((uint)sint);
            }
            else if (operand.StartsWith("#") && uint.TryParse(operand.SafeSub(1), out uint0))
            {
                return new DADAmulateValue(uint0);
            }
            else if (operand.StartsWith("0x") && uint.TryParse(operand.SafeSub(2), System.Globalization.NumberStyles.HexNumber, null, out uint0))
            {
                return new DADAmulateValue(uint0);
            }

            return new DADAmulateValue();
        }

        /// <summary>
        /// Pushes a braced register list by walking it from last to first, so the first listed
        /// register ends on top; {r4, lr} appends an empty slot for untracked lr, then r4's cloned
        /// value, leaving [sp, #0] as r4. Operands without braces are ignored.
        /// </summary>
        internal void StackPush(DADThumb thumb, string operand)
        {
            operand = operand.Trim();
            if (operand.StartsWith("{") && operand.EndsWith("}"))
            {
                operand = operand.SafeSub(1, operand.Length - 2);
                string[] items = operand.Split(',');
                for (int i = items.Length - 1; i >= 0; i--)
                {
                    string item = items[i];
                    DADAmulateRegister register = null;
                    item = item.Trim();
                    if (!this.registers.TryGetValue(item, out register))
                    {
                        this.stacks.Add(new DADAmulateValue());
                    }
                    else
                    {
                        this.stacks.Add(register.Value.Clone());
                    }
                }
            }
        }

        /// <summary>
        /// Pops one slot per listed name in list order, so the top goes to the first name,
        /// mirroring StackPush. Slots popped for untracked names such as pc are discarded, and once
        /// the stack runs out the remaining registers keep their values. The popped object is
        /// assigned without cloning.
        /// </summary>
        internal void StackPop(DADThumb thumb, string operand)
        {
            operand = operand.Trim();
            if (operand.StartsWith("{") && operand.EndsWith("}"))
            {
                operand = operand.SafeSub(1, operand.Length - 2);
                string[] items = operand.Split(',');
                foreach (string item in items)
                {
                    DADAmulateRegister register = null;
                    DADAmulateValue value = this.stacks.LastOrDefault();
                    string regname = item;
                    regname = regname.Trim();
                    if (this.stacks.Count() > 0) { this.stacks.RemoveAt(this.stacks.Count() - 1); }
                    if (value != null && this.registers.TryGetValue(regname, out register))
                    {
                        register.Value = value;
                    }
                }
            }
        }
    }
}
