/*
 * Emulates a decoded RV32 instruction list symbolically and turns the result into ladder
 * instructions. Amulate walks a range of instructions and keeps 64 register slots and a list of
 * 4-byte stack slots. It folds constants where it can and otherwise builds expression trees of
 * DARV32AmulateValue nodes. It records loads, stores, calls and flag-producing operations as
 * DARV32AmulateAction objects. BuildOne, reached through IDADAmulate_OtherASM, receives those
 * actions wrapped as DADAmulateAction, recognises comparison, global-variable and bit patterns
 * among them, and emits one ladder unit through the DALadDisasmUnit. BS_Enter can run the
 * emulation once over a whole entry; after that, Amulate answers ranges by binary search over the
 * cached, sorted actions instead of re-emulating.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Amulates
{
    /// <summary>
    /// Holds the symbolic machine state for one entry. Reset, Amulate and BS_Enter all rebuild or
    /// read the same fields, so one instance should not be driven by two callers at once.
    /// </summary>
    public class DARV32Amulate : IDADAmulate_OtherASM
    {
        /// <summary>
        /// Keys 0 to 31 are the integer registers and keys 32 to 63 the float registers, matching
        /// the offset RegisterIDKey adds for float ABI names. Key 0 is forced back to integer zero
        /// after each emulated instruction.
        /// </summary>
        private Dictionary<int, DARV32AmulateRegister> registers;
        /// <summary>
        /// Each entry models one 4-byte stack word pushed by an sp adjustment. The last element is
        /// the word nearest the current sp, which is why MemoryAddress indexes from the end.
        /// </summary>
        private List<DARV32AmulateValue> stacks;

        /// <summary>
        /// Byte size of the frame area above the emulated pushes, taken from the matching ladder's
        /// saved registers and locals. It is zero for the AtchShell entry or when no ladder
        /// matches. It is used to turn sp offsets into StackAddress values.
        /// </summary>
        private Int32 sp_address_zone;
        /// <summary>
        /// True while emulating the entry named AtchShell. In that mode sp-relative memory operands
        /// become raw offsets and are never mapped onto stack slots.
        /// </summary>
        private Boolean atch_shell;
        /// <summary>
        /// Extra byte offset subtracted when a bare "sp" operand is read in GetValue; it is only
        /// ever changed through the Spi property.
        /// </summary>
        private Int32 spi;

        /// <summary>
        /// Once true, Amulate stops emulating and only slices bs_actions; Reset clears it, and the
        /// interface Clone returns this same instance while it is set.
        /// </summary>
        private Boolean bs_mode;
        /// <summary>
        /// Every action from one full pass in BS_Enter, sorted by the InstId of the instruction
        /// that produced it.
        /// </summary>
        private List<DARV32AmulateAction> bs_actions;
        /// <summary>
        /// Number of leading bs_actions that have a HappenInst with a non-negative InstId. Only
        /// this prefix is binary searched.
        /// </summary>
        private Int32 bs_valid_size;

        public DARV32Amulate()
        {
            this.Reset();
        }

        /// <summary>
        /// Rebuilds all 64 register slots and empties the stack model and the cached actions. The
        /// register at key 3 survives the reset, so a gp set through SetGP stays set when BS_Enter
        /// or the constructor calls Reset again.
        /// </summary>
        public void Reset()
        {
            // The old gp register object is taken before the dictionary is replaced. On the first
            // call from the constructor registers is still null, so nothing is kept.
            DARV32AmulateRegister gp = null;
            if (this.registers != null)
            {
                this.registers.TryGetValue(3, out gp);
            }

            this.registers = new Dictionary<int, DARV32AmulateRegister>();
            this.stacks = new List<DARV32AmulateValue>();
            this.spi = 0;


            // 登记所有寄存器
            for (Int32 i = 0; i < 64; i++)
            {
                DARV32AmulateRegister reg = new DARV32AmulateRegister(RV32DecodeBase.RegOfId(i));
                if (i == 0)
                {
                    // Key 0 starts as integer 0; the finally block in Amulate re-establishes this
                    // after every instruction because writes to it are not blocked.
                    reg.Value = new DARV32AmulateValue(0u); 
                }

                this.registers.Add(i, reg);
            }
            // The same register object as before is put back, not a copy, so its current Value
            // carries over unchanged.
            if (gp != null)
            {
                this.registers[3] = gp;
            }

            this.bs_mode = false;
            this.bs_actions = new List<DARV32AmulateAction>();
        }

        public IDictionary<int, DARV32AmulateRegister> Registers { get { return this.registers; } }
        public IList<DARV32AmulateValue> Stacks { get { return this.stacks; } }

        public int Spi { get { return this.spi; } set { this.spi = value; } }

        /// <summary>
        /// Sets gp to a plain integer value so that gp-relative addresses fold to constants that
        /// TryGetImme can resolve into symbols.
        /// </summary>
        public void SetGP(uint value) 
        {
            DARV32AmulateValue _value = new DARV32AmulateValue(value);
            this.Registers[RegisterIDKey("gp")].Value = _value; 
        }

        /// <summary>
        /// Makes a fresh emulator through the constructor, then copies spi and a clone of every
        /// register value. The stack list is rebuilt with the same value objects, so a store in
        /// either copy replaces a slot rather than altering a shared value. bs_mode and the cached
        /// actions are not carried over, so the copy always emulates normally.
        /// </summary>
        public DARV32Amulate Clone()
        {
            DARV32Amulate _amulate = new DARV32Amulate();
            _amulate.spi = this.spi;
            foreach (KeyValuePair<int, DARV32AmulateRegister> kvp in this.registers)
            {
                DARV32AmulateRegister reg = null;
                if (_amulate.registers.TryGetValue(kvp.Key, out reg))
                {
                    reg.Value = kvp.Value.Value.Clone();
                }
            }
            // Values are added without Clone, so both emulators reference the same slot objects
            // until one of them overwrites a slot.
            foreach (DARV32AmulateValue value in this.stacks)
            {
                _amulate.stacks.Add(value);
            }

            return _amulate;
        }


        /// <summary>
        /// Hook with no behaviour here; the interface MoveTo forwards to it only when the entry is
        /// a DADRV32Entry.
        /// </summary>
        public virtual void MoveTo(DADRV32Entry entry, Int32 index) { }
        public Boolean BS_Mode { get { return this.bs_mode; } }

        /// <summary>
        /// Emulates instructions start to start+count-1 of the entry in order, updating registers
        /// and stack slots, and returns the actions raised on the way. Indices outside the
        /// instruction list are skipped silently. In BS mode the entry is ignored and the cached
        /// actions for that InstId range are returned instead; a count of zero or less gives an
        /// empty list.
        /// </summary>
        public List<DARV32AmulateAction> Amulate(DADRV32Entry entry, int start, int count)
        {
            DASystem DAS = (DASystem)App.DAS;
            List<DARV32AmulateAction> actions = new List<DARV32AmulateAction>();

            if (BS_Mode)
            {
                if (count <= 0) return actions;
                // 扫描 BS_Actions_ 以进行二分查找。
                Int32 l = BS_Actions_PosOf(start, 1);
                // l is the first cached action at or after start, r the last at or before the
                // final instruction. If the range holds no action then r ends up below l and the
                // loop below adds nothing.
                Int32 r = BS_Actions_PosOf(start + count - 1, -1);
                if (l < 0) return actions;
                if (r < 0) return actions;
                for (Int32 i = l; i <= r; i++)
                {
                    actions.Add(bs_actions[i]);
                }
                return actions;
            }
            // The frame size is recomputed on every normal call, so atch_shell and sp_address_zone
            // always describe the entry of the most recent call.
            if (entry.Name == "AtchShell")
            {
                this.atch_shell = true;
                this.sp_address_zone = 0;
            }
            else
            {
                this.atch_shell = false;

                // A ladder matches when its OtherASM_Exec is this very entry or, when it has none,
                // when its CallEntry has the same name.
                DALad dalad = DAS.LadMap.Values.FirstOrDefault((DALad _dalad) =>
                {
                    if (_dalad.OtherASM_Exec == null)
                    {
                        if (_dalad.CallEntry == null)
                        {
                            return false;
                        }
                        return (_dalad.CallEntry.Name == entry.Name);
                    }
                    return _dalad.OtherASM_Exec == entry;
                });

                // Each used register plus one more word takes 4 bytes, then the locals are added.
                // For example 2 used registers and LocalSize 8 give (2+1)*4+8 = 20.
                this.sp_address_zone = 0;
                if (dalad != null && dalad.ExeCtx != null)
                {
                    this.sp_address_zone += (dalad.ExeCtx.UsedRegisters.Count() + 1) * 4;
                    this.sp_address_zone += dalad.ExeCtx.LocalSize;
                }
            }

            for (int i = start; i < (start + count); i++)
            {
                // Out-of-range indices are skipped rather than stopping the loop, so a range that
                // overlaps the list end still processes its valid part.
                if (i < 0 || i >= entry.Insts.Count()) continue;

                DARV32Inst thumb = entry.Insts[i];
                DARV32AmulateRegister reg = null;
                DARV32AmulateRegister reg2 = null;
                DARV32AmulateValue value = null, value2 = null, value3 = null;
                DARV32AmulateAction action = null;

                Int32 memory_stack_index = -1;
                Int32 reg_name_key = 0;
                String string_reg = null;
                Int32 stack_plus;

                // Every continue inside this try still runs the finally block, so the zero
                // register is reset whichever case handled the instruction.
                try
                {
                    switch (thumb.E)
                    {
                        // Loads of every width, including float loads, are handled alike: operand
                        // 0 is the destination register and operand 1 the memory operand.
                        case Enum_DARV32Inst.LB:
                        case Enum_DARV32Inst.LH:
                        case Enum_DARV32Inst.LW:
                        case Enum_DARV32Inst.LBU:
                        case Enum_DARV32Inst.LHU:
                        case Enum_DARV32Inst.FLW:
                        case Enum_DARV32Inst.FLD:
                            if (thumb.Operands.Count < 2) continue;
                            reg_name_key = this.RegisterIDKey(thumb.Operands[0]);
                            if (!this.registers.TryGetValue(reg_name_key, out reg)) continue;
                            // A memory_stack_index of 0 or more means the address fell on a
                            // modelled stack slot, and value2 is then a clone of that slot rather
                            // than an address.
                            value2 = this.MemoryAddress(thumb, thumb.Operands[1], out memory_stack_index, isread: true);
                            // Reading a known stack slot copies its content straight into the
                            // register and raises no Load action, so spills and reloads stay
                            // invisible to BuildOne.
                            if (memory_stack_index >= 0)
                            {
                                reg.SetValue(value2);
                                continue;
                            }
                            // Any other load becomes a MemoryLoad node holding the address as its
                            // single item. Size is 1 for byte loads, 2 for halfword loads, 8 for
                            // FLD and 4 otherwise.
                            value = new DARV32AmulateValue() { E = Enum_DADAmulateValue.MemoryLoad };
                            switch (thumb.E)
                            {
                                case Enum_DARV32Inst.LB:
                                case Enum_DARV32Inst.LBU:
                                    value.Size = 1; break;
                                case Enum_DARV32Inst.LH:
                                case Enum_DARV32Inst.LHU:
                                    value.Size = 2; break;
                                case Enum_DARV32Inst.FLD:
                                    value.Size = 8; break;
                                default:
                                    value.Size = 4; break;
                            }
                            value.Items.Add(value2);
                            reg.SetValue(value);
                            // A pc-relative operand still sets the register but raises no Load
                            // action.
                            if (thumb.Operands[1].Contains("pc"))
                            {
                                continue;
                            }
                            // The action holds the loaded node at Items[0] and the address at
                            // Items[1]; BuildOne reads the address from Items[1] when it fills a
                            // missing VarName.
                            action = new DARV32AmulateAction(Enum_DARV32AmulateAction.Load);
                            action.HappenInst = thumb; 
                            action.RelativeRegister = reg;
                            action.Items.Add(value);
                            action.Items.Add(value2);
                            actions.Add(action);

                            // When the address folds to a constant, the symbol at that address
                            // becomes the action's variable name; otherwise VarName stays empty
                            // here.
                            DADAmulateValue load_value = value2.ToDADValue();
                            DADEntry load_entry = entry.ToDADEntry();
                            UInt32 load_imme = 0;

                            Boolean load_found = DALadDisasmUnit.TryGetImme(-1, load_value, load_entry, out load_imme);
                            if (load_found == false) continue;
                            action.VarName = DAS.GetAddressSymbol(load_imme);
                            continue;

                        // Stores take the value from operand 0 and the address from operand 1. The
                        // value is cloned before Size is changed so the source register keeps its
                        // own width.
                        case Enum_DARV32Inst.SB:
                        case Enum_DARV32Inst.SH:
                        case Enum_DARV32Inst.SW:
                        case Enum_DARV32Inst.FSW:
                        case Enum_DARV32Inst.FSD:
                            if (thumb.Operands.Count < 2) continue;
                            reg_name_key = this.RegisterIDKey(thumb.Operands[0]);
                            if (!this.registers.TryGetValue(reg_name_key, out reg)) continue;

                            value = reg.Value.Clone();
                            // The address is requested with isread false, so a stack hit returns a
                            // StackAddress while still reporting the slot index.
                            value2 = this.MemoryAddress(thumb, thumb.Operands[1], out memory_stack_index, isread: false);
                            switch (thumb.E)
                            {
                                case Enum_DARV32Inst.SB: value.Size = 1; break;
                                case Enum_DARV32Inst.SH: value.Size = 2; break;
                                case Enum_DARV32Inst.SW:
                                case Enum_DARV32Inst.FSW:
                                    value.Size = 4; break;
                                case Enum_DARV32Inst.FSD: value.Size = 8; break;
                            }

                            // A store to a modelled slot replaces that slot. A Save action is
                            // raised either way, so stack stores also reach BuildOne.
                            if (memory_stack_index >= 0)
                            {
                                this.stacks[memory_stack_index] = value;
                            }

                            action = new DARV32AmulateAction(Enum_DARV32AmulateAction.Save);
                            action.HappenInst = thumb;
                            action.RelativeRegister = reg;
                            action.Items.Add(value);
                            action.Items.Add(value2);
                            actions.Add(action);

                            DADAmulateValue save_value = value2.ToDADValue();
                            DADEntry save_entry = entry.ToDADEntry();
                            UInt32 save_imme = 0;

                            Boolean save_found = DALadDisasmUnit.TryGetImme(-1, save_value, save_entry, out save_imme);
                            if (save_found == false) continue;
                            action.VarName = DAS.GetAddressSymbol(save_imme);
                            continue;

                        // A register or immediate is copied into the destination; GetValue returns
                        // a clone, so later changes to the source do not leak into it.
                        case Enum_DARV32Inst.MOV:
                            if (thumb.Operands.Count < 2) continue;
                            reg_name_key = this.RegisterIDKey(thumb.Operands[0]);
                            if (!this.registers.TryGetValue(reg_name_key, out reg)) continue;

                            value = this.GetValue(thumb, thumb.Operands[1]);
                            reg.SetValue(value);
                            continue;

                        // The immediate is shifted by 12 bits, folding when it is an integer. For
                        // example an operand of #18 gives 18 << 12 = 73728.
                        case Enum_DARV32Inst.LUI:
                            if (thumb.Operands.Count < 2) continue;
                            reg_name_key = this.RegisterIDKey(thumb.Operands[0]);
                            if (!this.registers.TryGetValue(reg_name_key, out reg)) continue;

                            value = this.GetValue(thumb, thumb.Operands[1]);
                            value = this.ShlValue(value, 12);
                            reg.SetValue(value);
                            continue;


                        // Same as LUI, then the instruction address is added. An immediate of 1 at
                        // address 0x100 gives 4096 + 256 = 4352.
                        case Enum_DARV32Inst.AUIPC:
                            if (thumb.Operands.Count < 2) continue;
                            reg_name_key = this.RegisterIDKey(thumb.Operands[0]);
                            if (!this.registers.TryGetValue(reg_name_key, out reg)) continue;

                            value = this.GetValue(thumb, thumb.Operands[1]);
                            value = this.ShlValue(value, 12);
                            value = this.AddValue(value, (Int32)thumb.Address);
                            reg.SetValue(value);
                            continue;

                        // Three-operand and two-operand register arithmetic share this path. The
                        // sp forms are handled first, then constant folding, then classification
                        // of flag-producing results.
                        case Enum_DARV32Inst.ADD:
                        case Enum_DARV32Inst.SUB:
                        case Enum_DARV32Inst.MUL:
                        case Enum_DARV32Inst.DIV:
                        case Enum_DARV32Inst.DIVU:
                        case Enum_DARV32Inst.REM:
                        case Enum_DARV32Inst.AND:
                        case Enum_DARV32Inst.OR:
                        case Enum_DARV32Inst.XOR:
                        case Enum_DARV32Inst.SLL:
                        case Enum_DARV32Inst.SRL:
                        case Enum_DARV32Inst.SRA:
                        case Enum_DARV32Inst.SLT:
                        case Enum_DARV32Inst.SLTU:

                            // An ADD or SUB whose destination is sp resizes the stack model
                            // instead of writing a register. A non-integer amount makes the
                            // instruction a no-op.
                            if (thumb.E == Enum_DARV32Inst.ADD || thumb.E == Enum_DARV32Inst.SUB)
                            {
                                if (thumb.Operands.Count() > 0 && thumb.Operands[0] == "sp")
                                {
                                    value2 = this.GetValue(thumb, thumb.Operands.LastOrDefault());
                                    if (value2.E != Enum_DADAmulateValue.Integer)
                                    {
                                        continue;
                                    }
                                    stack_plus = (Int32)value2.Binary;
                                    if (thumb.E == Enum_DARV32Inst.SUB) stack_plus = -stack_plus;

                                    // Negative amounts push one empty slot per started 4 bytes. An
                                    // amount of -16 pushes 4 slots and -6 pushes 2, since -6
                                    // becomes -2 and then +2.
                                    while (stack_plus < 0)
                                    {
                                        this.stacks.Add(new DARV32AmulateValue());
                                        stack_plus += 4;
                                    }
                                    // Positive amounts pop slots from the end, and popping stops
                                    // quietly once the list is empty. An amount of +8 removes 2
                                    // slots.
                                    while (stack_plus > 0)
                                    {
                                        if (this.stacks.Count > 0)
                                        {
                                            this.stacks.RemoveAt(this.stacks.Count - 1);
                                        }
                                        stack_plus -= 4;
                                    }
                                    continue;
                                }
                            }
                            // Taking the address of a stack location, such as rd = sp + imm,
                            // yields a StackAddress measured in the same frame coordinates that
                            // MemoryAddress uses.
                            if (thumb.E == Enum_DARV32Inst.ADD || thumb.E == Enum_DARV32Inst.SUB)
                            {
                                if (thumb.Operands.Count() == 3 && thumb.Operands[1] == "sp")
                                {
                                    value2 = this.GetValue(thumb, thumb.Operands.LastOrDefault());
                                    if (value2.E == Enum_DADAmulateValue.Integer)
                                    {
                                        stack_plus = (Int32)value2.Binary;
                                        if (thumb.E == Enum_DARV32Inst.SUB) stack_plus = -stack_plus;
                                        reg_name_key = this.RegisterIDKey(thumb.Operands[0]);
                                        if (!this.registers.TryGetValue(reg_name_key, out reg)) continue;

                                        // For example with sp_address_zone 24, 6 pushed slots and
                                        // an offset of 4 the result is 24 - 6*4 + 4 = 4. A SUB
                                        // negates the offset first.
                                        value2 = new DARV32AmulateValue((UInt32)(this.sp_address_zone - (this.stacks.Count() * 4) + stack_plus));
                                        value2.E = Enum_DADAmulateValue.StackAddress;

                                        reg.SetValue(value2);
                                        continue;
                                    }
                                }
                            }

                            // The destination lookup happens before the operands are read, so an
                            // unknown destination name skips the instruction with no effect.
                            reg_name_key = this.RegisterIDKey(thumb.Operands[0]);
                            if (!this.registers.TryGetValue(reg_name_key, out reg)) continue;

                            // With two operands the destination doubles as the first source, as in
                            // rd = rd op rs.
                            if (thumb.Operands.Count() == 2)
                            {
                                value2 = this.GetValue(thumb, thumb.Operands[0]);
                                value3 = this.GetValue(thumb, thumb.Operands[1]);
                            }
                            else
                            {
                                value2 = this.GetValue(thumb, thumb.Operands[1]);
                                value3 = this.GetValue(thumb, thumb.Operands[2]);
                            }
                            // Only ADD and SLL with an integer right side are folded; AddValue and
                            // ShlValue still fold fully only when the left side is an integer too.
                            // Every other combination becomes an operation node holding both
                            // operands as Items.
                            if (thumb.E == Enum_DARV32Inst.ADD && value3.E == Enum_DADAmulateValue.Integer)
                            {
                                value = this.AddValue(value2, (Int32)value3.Binary);
                            }
                            else if (thumb.E == Enum_DARV32Inst.SLL && value3.E == Enum_DADAmulateValue.Integer)
                            {
                                value = this.ShlValue(value2, (Int32)value3.Binary);
                            }
                            else
                            {
                                value = new DARV32AmulateValue(thumb.E, value2, value3);
                            }

                            reg.SetValue(value);

                            // An SLTU whose first operand is the integer 0 becomes SLTU_0;
                            // BuildOne uses it for the not-equal forms and reads the tested value
                            // from Items[1].
                            if (value.EnumOper == Enum_DARV32Inst.SLTU
                                && value.Items.Count == 2
                                && value.Items[0].E == Enum_DADAmulateValue.Integer
                                && value.Items[0].Binary == 0)
                            {
                                action = new DARV32AmulateAction(Enum_DARV32AmulateAction.SLTU_0);
                                action.Items.Add(value);
                                action.HappenInst = thumb;
                                action.RelativeRegister = reg;
                                actions.Add(action);
                                continue;
                            }
                            // An SLTU against the integer 1 becomes SLTU_1; BuildOne reads the
                            // tested value from Items[0].
                            if (value.EnumOper == Enum_DARV32Inst.SLTU
                                && value.Items.Count == 2
                                && value.Items[1].E == Enum_DADAmulateValue.Integer
                                && value.Items[1].Binary == 1)
                            {
                                action = new DARV32AmulateAction(Enum_DARV32AmulateAction.SLTU_1);
                                action.Items.Add(value);
                                action.HappenInst = thumb;
                                action.RelativeRegister = reg;
                                actions.Add(action);
                                continue;
                            }
                            // An XOR with 1 is also tagged SLTU_1, so BuildOne treats a flipped
                            // flag the same way as an SLTU against 1.
                            if (value.EnumOper == Enum_DARV32Inst.XOR
                                && value.Items.Count == 2
                                && value.Items[1].E == Enum_DADAmulateValue.Integer
                                && value.Items[1].Binary == 1)
                            {
                                action = new DARV32AmulateAction(Enum_DARV32AmulateAction.SLTU_1);
                                action.Items.Add(value);
                                action.HappenInst = thumb;
                                action.RelativeRegister = reg;
                                actions.Add(action);
                                continue;
                            }
                            // Any SLT result is tagged SLT_any, whatever its operands; BuildOne
                            // turns it into a less-than style comparison.
                            if (value.EnumOper == Enum_DARV32Inst.SLT)
                            {
                                action = new DARV32AmulateAction(Enum_DARV32AmulateAction.SLT_any);
                                action.Items.Add(value);
                                action.HappenInst = thumb;
                                action.RelativeRegister = reg;
                                actions.Add(action);
                                continue;
                            }
                            // An AND with the integer 1 is checked before the general AND, so it
                            // becomes AND_1 and never AND_op_SLTU_1.
                            if (value.EnumOper == Enum_DARV32Inst.AND
                                && value.Items.Count == 2
                                && value.Items[1].E == Enum_DADAmulateValue.Integer
                                && value.Items[1].Binary == 1)
                            {
                                action = new DARV32AmulateAction(Enum_DARV32AmulateAction.AND_1);
                                action.Items.Add(value);
                                action.HappenInst = thumb;
                                action.RelativeRegister = reg;
                                actions.Add(action);
                                continue;
                            }
                            // For any other AND, the operands that are SLTU or XOR nodes against 1
                            // are collected after the AND node at Items[0].
                            if (value.EnumOper == Enum_DARV32Inst.AND)
                            {
                                action = new DARV32AmulateAction(Enum_DARV32AmulateAction.AND_op_SLTU_1);
                                action.Items.Add(value);

                                Int32 inspect, scan;
                                for (inspect = 0; inspect < value.Items.Count; inspect++)
                                {
                                    value2 = value.Items[inspect];
                                    if (value2.EnumOper == Enum_DARV32Inst.SLTU
                                        || value2.EnumOper == Enum_DARV32Inst.XOR)
                                    {
                                        if (value2.Items.Count == 2
                                            && value2.Items[1].E == Enum_DADAmulateValue.Integer
                                            && value2.Items[1].Binary == 1)
                                        {
                                            action.Items.Add(value2);
                                        }
                                    }
                                }

                                // With exactly one flag operand, the other operands not already
                                // present are appended, giving [AND node, flag, other]. BuildOne's
                                // global check reads Items[1] and Items[2] in that order.
                                if (action.Items.Count == 2)
                                {
                                    for (scan = 0; scan < value.Items.Count; scan++)
                                    {
                                        value2 = value.Items[scan];
                                        if (!action.Items.Contains(value2))
                                        {
                                            action.Items.Add(value2);
                                        }
                                    }
                                    action.HappenInst = thumb;
                                    action.RelativeRegister = reg;
                                    actions.Add(action);
                                    continue;
                                }
                                else if (action.Items.Count == 3)
                                {
                                    // With two flag operands the action is kept only if one of
                                    // them tests a single-address MemoryLoad whose folded address
                                    // names a symbol starting with "_global".
                                    Boolean find_global_variable = false;

                                    for (Int32 so = 1; so < action.Items.Count; so++)
                                    {
                                        value2 = action.Items[so];
                                        if (value2.EnumOper == Enum_DARV32Inst.SLTU
                                            || value2.EnumOper == Enum_DARV32Inst.XOR)
                                        {
                                            if (value2.Items.Count == 2
                                                && value2.Items[1].E == Enum_DADAmulateValue.Integer
                                                && value2.Items[1].Binary == 1
                                                && value2.Items[0].E == Enum_DADAmulateValue.MemoryLoad
                                                && value2.Items[0].Items.Count == 1)
                                            {
                                                DADAmulateValue and_value = value2.Items[0].Items[0].ToDADValue();
                                                DADEntry and_entry = entry.ToDADEntry();
                                                UInt32 and_imme = 0;

                                                if (DALadDisasmUnit.TryGetImme(-1, and_value, and_entry, out and_imme))
                                                {
                                                    String global_var = DAS.GetAddressSymbol(and_imme);
                                                    if (String.IsNullOrEmpty(global_var) == false
                                                        && global_var.StartsWith("_global"))
                                                    {
                                                        find_global_variable = true;
                                                        // When the global flag sits at Items[2] it is
                                                        // swapped into Items[1], so BuildOne always finds it
                                                        // in the same place.
                                                        if (so != 2) break;
                                                        action.Items[2] = action.Items[1];
                                                        action.Items[1] = value2;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // With no global found, or with no flag operand at all, the
                                    // AND raises no action and only the register keeps the result.
                                    if (find_global_variable == false) continue;
                                    action.HappenInst = thumb;
                                    action.RelativeRegister = reg;
                                    actions.Add(action);
                                    continue;
                                }
                            }
                            continue;

                        // These address moves and double-precision float operations change no
                        // register in this model, so later reads of their destination see its
                        // older value.
                        case Enum_DARV32Inst.MOV_CONST_ADDRESS:
                        case Enum_DARV32Inst.MOV_STRING_ADDRESS:
                            continue;

                        case Enum_DARV32Inst.FADDD:
                        case Enum_DARV32Inst.FSUBD:
                        case Enum_DARV32Inst.FMULD:
                        case Enum_DARV32Inst.FDIVD:
                            continue;

                        // JAL and JALR leave the switch by break and are the only instructions
                        // that reach the call handling after it.
                        case Enum_DARV32Inst.JAL:
                        case Enum_DARV32Inst.JALR:
                            break;

                        default:
                            continue;
                    }

                    // The JAL target is the last operand plus the instruction address, folded when
                    // the operand is an integer.
                    if (thumb.E == Enum_DARV32Inst.JAL)
                    {
                        value = new DARV32AmulateValue();
                        value.E = Enum_DADAmulateValue.Call;
                        value2 = this.GetValue(thumb, thumb.Operands.LastOrDefault());
                        value2 = this.AddValue(value2, (Int32)thumb.Address);
                        value.Items.Add(value2);
                    }
                    else
                    {
                        // The JALR target comes from MemoryAddress on the last operand, so a
                        // bracketed register plus offset becomes that register value plus the
                        // offset.
                        value = new DARV32AmulateValue();
                        value.E = Enum_DADAmulateValue.Call;
                        value2 = this.MemoryAddress(thumb, thumb.Operands.LastOrDefault(), out memory_stack_index, isread: true);
                        value.Items.Add(value2);
                    }
                    // When the target folds to a constant, the symbol at that address becomes the
                    // call name; otherwise CallName stays unset.
                    if (value.Items[0] != null)
                    {
                        UInt32 imme = 0;
                        DADAmulateValue call_target = value.Items[0].ToDADValue();
                        DADEntry call_entry = entry.ToDADEntry();
                        if (DALadDisasmUnit.TryGetImme(-1, call_target, call_entry, out imme))
                        {
                            value.CallName = DAS.GetAddressSymbol(imme);
                        }
                    }

                    // The call node's Items become the target, then a0 to a7 in order, then the
                    // stack slots from the end of the list, each a clone. BuildOne relies on this
                    // order, for example reading a0 from Items[1].
                    for (Int32 iv = 0; iv < 8; iv++)
                    {
                        reg_name_key = this.RegisterIDKey(("a" + iv.ToString()));
                        if (this.registers.TryGetValue(reg_name_key, out reg2))
                        {
                            value.Items.Add(reg2.Value.Clone());
                        }
                    }
                    // fa0 to fa7 go into the separate VFPs list, so float arguments never shift
                    // the integer argument positions.
                    for (Int32 iv = 0; iv < 8; iv++)
                    {
                        reg_name_key = this.RegisterIDKey(("fa" + iv.ToString()));
                        if (this.registers.TryGetValue(reg_name_key, out reg2))
                        {
                            value.VFPs.Add(reg2.Value.Clone());
                        }
                    }

                    // Slots are copied from the last one, nearest sp, backwards, so the word at sp
                    // offset 0 comes right after a7.
                    for (Int32 iv = this.stacks.Count() - 1; iv >= 0; iv--)
                    {
                        value2 = this.stacks[iv].Clone();
                        value.Items.Add(value2);
                    }

                    // 保存返回地址。
                    string_reg = "ra";
                    // The link register defaults to ra, and an explicit first operand is used when
                    // the instruction has at least two operands.
                    if (thumb.Operands.Count >= 2)
                    {
                        string_reg = thumb.Operands[0];
                    }

                    reg_name_key = this.RegisterIDKey(string_reg);
                    if (this.registers.TryGetValue(reg_name_key, out reg2))
                    {
                        // The link register receives the address of the following instruction, the
                        // address plus the instruction size.
                        DARV32AmulateValue return_address = new DARV32AmulateValue((UInt32)(thumb.Address + thumb.Size));
                        reg2.SetValue(return_address);
                    }

                    // Unless the callee name starts with "_assert_", a0 and fa0 are set to the
                    // call node itself, so later code that uses the return value sees this call as
                    // its value. An unresolved call name counts as not an assert.
                    if (String.IsNullOrEmpty(value.CallName) == true
                        || value.CallName.StartsWith("_assert_") == false)
                    {
                        reg2 = this.registers[this.RegisterIDKey("a0")];
                        reg2.Value = value;

                        reg2 = this.registers[this.RegisterIDKey("fa0")];
                        reg2.Value = value;
                    }

                    // RelativeRegister is the fa0 register when the return value was set, and
                    // otherwise whatever register the link lookup produced, which is null when
                    // that lookup failed.
                    action = new DARV32AmulateAction(Enum_DARV32AmulateAction.Call);
                    action.HappenInst = thumb;
                    action.RelativeRegister = reg2;
                    action.CallName = value.CallName;
                    foreach (DARV32AmulateValue item in value.Items)
                    {
                        action.Items.Add(item);
                    }
                    foreach (DARV32AmulateValue item in value.VFPs)
                    {
                        action.VFPs.Add(item);
                    }

                    actions.Add(action);
                }
                finally
                {
                    // zero 寄存器始终为 0。
                    reg = this.registers[0];
                    // The zero register is reset in place after each instruction, whichever case
                    // ran, so a write to key 0 never lasts past the instruction that made it.
                    reg.Value.E = Enum_DADAmulateValue.Integer;
                    reg.Value.Binary = 0;
                    reg.Value.Items.Clear();
                }
            }
            return actions;
        }

        /// <summary>
        /// Resolves a memory operand of the form [base, #offset] into an address value, or into the
        /// stored value of a stack slot on read. stackindex is -1 unless the address maps onto a
        /// modelled slot. Operands without brackets, and bracketed ones whose base is neither sp
        /// nor a known register, fall back to GetValue on the remaining text.
        /// </summary>
        internal DARV32AmulateValue MemoryAddress(DARV32Inst thumb, String operand, out Int32 stackindex, Boolean isread)
        {
            stackindex = -1;
            operand = operand.Trim();
            // SafeSub strips the outer brackets, then the inner text is split on commas into base
            // and offset.
            if (operand.StartsWith("[") && operand.EndsWith("]"))
            {
                operand = operand.SafeSub(1, operand.Length - 2);
                string[] args = operand.Split(new char[] { ',' });
                if (args.Length > 0)
                {
                    string sub_operand1 = args[0].Trim();
                    DARV32AmulateRegister reg = null;
                    Int32 reg_name_key;
                    // The sp offset is parsed as unsigned, and an offset without a leading #
                    // leaves it at 0.
                    if (sub_operand1.Equals("sp"))
                    {
                        UInt32 offset = 0;
                        if (args.Length > 1)
                        {
                            string off_str = args[1].Trim();
                            if (off_str.StartsWith("#"))
                            {
                                UInt32.TryParse(off_str.SafeSub(1), out offset);
                            }
                        }
                        // In AtchShell mode the raw offset is returned as a StackAddress and no
                        // slot is ever matched.
                        if (this.atch_shell)
                        {
                            return DARV32AmulateValue.StackAddress((Int32)offset);
                        }
                        else
                        {
                            // A negative result means the address lies inside the pushed area.
                            // With sp_address_zone 0, 4 slots and offset 8 it is 0-16+8 = -8, and
                            // slot 4-1-8/4 = 1 is chosen. Offsets inside one word share a slot
                            // because of the integer division.
                            Int32 stack_index = (Int32)(this.sp_address_zone - (this.stacks.Count() * 4) + offset);
                            // The slot index is reported on both read and write, but only a read
                            // returns the slot content; a write falls through and returns the
                            // StackAddress so the caller can store into the slot.
                            if (stack_index < 0 && (offset / 4) < this.stacks.Count())
                            {
                                stackindex = this.stacks.Count() - 1 - (Int32)(offset / 4);
                                if (isread) return this.stacks[stackindex].Clone();
                            }
                            return DARV32AmulateValue.StackAddress(stack_index);

                        }
                    }
                    else if ((reg_name_key = RegisterIDKey(sub_operand1)) >= 0
                        && this.registers.TryGetValue(reg_name_key, out reg))
                    {
                        // A #-prefixed signed offset is added to the base register's value through
                        // Plus. Any other offset text is ignored and the register value alone is
                        // returned.
                        if (args.Length > 1)
                        {
                            string add_operand = args[1].Trim();
                            Int32 plus_value = 0;
                            if (add_operand.StartsWith("#") && Int32.TryParse(add_operand.SafeSub(1), out plus_value))
                            {
                                return reg.Value.Plus((UInt32)plus_value);
                            }
                        }

                        // A clone is returned so the caller may change it without touching the
                        // register.
                        return reg.Value.Clone();
                    }
                }
            }

            // For bracketed text this passes the inner text with the brackets already removed.
            return GetValue(thumb, operand);
        }

        /// <summary>
        /// Turns one operand string into a value: a bare sp, a register, a #-prefixed decimal or a
        /// 0x-prefixed hex number. Anything else gives a fresh DARV32AmulateValue from the
        /// parameterless constructor.
        /// </summary>
        internal DARV32AmulateValue GetValue(DARV32Inst thumb, String operand)
        {
            DARV32AmulateRegister reg;
            Int32 nums;
            UInt32 numu;
            operand = operand.Trim();

            // Only this sp check ignores case. The result follows the current stack depth, so with
            // 3 slots and spi 0 it is StackAddress(-12).
            if (operand.Equals("sp", StringComparison.CurrentCultureIgnoreCase))
            {
                return DARV32AmulateValue.StackAddress(0 - (this.stacks.Count() * 4) - this.spi);
            }

            // Unknown names give key -1, which no register uses, so the lookup fails and the
            // number forms are tried.
            Int32 key = this.RegisterIDKey(operand);
            if (this.registers.TryGetValue(key, out reg))
            {
                return reg.Value.Clone();
            }
            else if (operand.StartsWith("#") && Int32.TryParse(operand.SafeSub(1), out nums))
            {
                // Signed parsing is tried first, so "#-4" becomes 0xFFFFFFFC through the unsigned
                // cast.
                return new DARV32AmulateValue((UInt32)nums);
            }
            else if (operand.StartsWith("#") && UInt32.TryParse(operand.SafeSub(1), out numu))
            {
                // Decimal values above Int32.MaxValue, such as "#4294967295", reach this unsigned
                // parse.
                return new DARV32AmulateValue(numu);
            }
            else if (operand.StartsWith("0x") && UInt32.TryParse(operand.SafeSub(2), System.Globalization.NumberStyles.HexNumber, null, out numu))
            {
                // Hex needs the lowercase 0x prefix; "0X10" falls through to the default value.
                return new DARV32AmulateValue(numu);
            }

            return new DARV32AmulateValue();
        }

        /// <summary>
        /// Folds a left shift on an integer, where the bits shifted past 32 are lost, or otherwise
        /// builds an SLL node with the shift as an integer operand. The input value is cloned
        /// before being changed, so it is never altered.
        /// </summary>
        internal DARV32AmulateValue ShlValue(DARV32AmulateValue value, Int32 shift)
        {
            if (value.E == Enum_DADAmulateValue.Integer)
            {
                value = value.Clone();
                value.Binary <<= shift;
                return value;
            }

            DARV32AmulateValue _shift = new DARV32AmulateValue((UInt32)shift);
            return new DARV32AmulateValue(Enum_DARV32Inst.SLL, value, _shift);
        }

        /// <summary>
        /// Adds a signed amount with 32-bit wrapping, so 0xFFFFFFFF plus 1 gives 0. Non-integer
        /// values become an ADD node, and a negative amount is stored as its unsigned two's
        /// complement.
        /// </summary>
        internal DARV32AmulateValue AddValue(DARV32AmulateValue value, Int32 plus)
        {
            if (value.E == Enum_DADAmulateValue.Integer)
            {
                value = value.Clone();
                value.Binary = (UInt32)(value.Binary + plus);
                return value;
            }

            DARV32AmulateValue _shift = new DARV32AmulateValue((UInt32)plus);
            return new DARV32AmulateValue(Enum_DARV32Inst.ADD, value, _shift);
        }

        /// <summary>
        /// Integer ABI names map straight to their key, float ABI names are offset by 32, and any
        /// other name returns -1.
        /// </summary>
        internal Int32 RegisterIDKey(String name)
        {
            Int32 key;
            if (DARV32Inst.ABI_Names.TryGetValue(name, out key))
            {
                return key;
            }
            else if (DARV32Inst.F_ABI_Names.TryGetValue(name, out key))
            {
                return (key + 32);
            }
            return -1;
        }

        /// <summary>
        /// Used by BuildOne before emitting a comparison. It consumes one queued flag from the
        /// parent ladder's DARV32FromARM and, when that flag is true, swaps the two operands and
        /// mirrors the comparison kind. The return value tells whether a swap happened.
        /// </summary>
        private Boolean IntCompare_SwitchLR(DALadDisasmUnit dasm_unit, Programs.Ladders.LadNet net,
            ref String v0, ref String v1, ref Enum_ILadUnitType cmp)
        {
            // Without a parent ladder, its execution context or a DARV32FromARM on it, nothing is
            // consumed and the operands stay as they were.
            if (net?.Parent == null) return false;
            DASystem DAS = (DASystem)App.DAS;
            if (DAS == null) return false;
            DALad dalad = null;
            if (DAS.LadMap.TryGetValue(net.Parent, out dalad) == false)
            {
                return false;
            }
            if (dalad?.ExeCtx == null) return false;
            // Only contexts whose OtherASM is a DARV32FromARM carry the IntCmp_Invs queue read
            // below.
            if (!(dalad.ExeCtx.OtherASM is DARV32FromARM)) return false;
            DARV32FromARM r_asm = (DARV32FromARM)dalad.ExeCtx.OtherASM;

            // 如果没有 int_cmp 等待队列，
            //   或者第一个值并没有翻转，
            //   就不进行改变。
            if (r_asm.IntCmp_Invs.Count == 0) return false;
            // One flag is dequeued per call even when it is false, so every comparison emitted
            // uses up one queued entry in order.
            if (r_asm.IntCmp_Invs.Dequeue() == false) return false;

            String v2;
            // 交换数值
            v2 = v0;
            v0 = v1;
            v1 = v2;
            // 切换比较符号。
            switch (cmp)
            {
                // Each ordering kind maps to the kind that gives the same truth with the operands
                // swapped. Kinds not listed, such as CMP_E and CMP_Ga, keep their value.
                case Enum_ILadUnitType.CMP_Hb:
                    cmp = Enum_ILadUnitType.CMP_Lq;
                    break;
                case Enum_ILadUnitType.CMP_H:
                    cmp = Enum_ILadUnitType.CMP_L;
                    break;

                case Enum_ILadUnitType.CMP_Lq:
                    cmp = Enum_ILadUnitType.CMP_Hb;
                    break;
                case Enum_ILadUnitType.CMP_L:
                    cmp = Enum_ILadUnitType.CMP_H;
                    break;

                case Enum_ILadUnitType.CMP_Gb:
                    cmp = Enum_ILadUnitType.CMP_Sq;
                    break;
                case Enum_ILadUnitType.CMP_G:
                    cmp = Enum_ILadUnitType.CMP_S;
                    break;

                case Enum_ILadUnitType.CMP_Sq:
                    cmp = Enum_ILadUnitType.CMP_Gb;
                    break;
                case Enum_ILadUnitType.CMP_S:
                    cmp = Enum_ILadUnitType.CMP_G;
                    break;
            }


            Int32 imm0, imm1;
            Boolean v0_hex, v1_hex;
            IValAna ana0, ana1;

            // The hex choice is taken per operand position after the swap, so a constant moved
            // into position 0 is formatted by position 0's rule.
            v0_hex = dasm_unit.IsHex(0);
            v1_hex = dasm_unit.IsHex(1);
            ana0 = App.VS.GetAna(v0);
            ana1 = App.VS.GetAna(v1);


            imm0 = imm1 = 0;
            // Operands that value analysis reports as a constant are rewritten as ladder literals.
            // For example 255 becomes "HFF" in a hex position or "K255" otherwise; values that do
            // not parse as Int32 keep their text.
            if (ana0 != null
                && ana0.E == Enum_IValAna.Const && ana0.Val != null && Int32.TryParse(ana0.Val.ToString(), out imm0))
            {
                if (v0_hex)
                {
                    v0 = String.Format("H{0:X}", imm0);
                }
                else
                {
                    v0 = String.Format("K{0:d}", imm0);
                }
            }
            if (ana1 != null
                && ana1.E == Enum_IValAna.Const && ana1.Val != null && Int32.TryParse(ana1.Val.ToString(), out imm1))
            {
                if (v1_hex)
                {
                    v1 = String.Format("H{0:X}", imm1);
                }
                else
                {
                    v1 = String.Format("K{0:d}", imm1);
                }
            }

            return true;
        }

        // 接口显式声明。
        IDADAmulate_OtherASM IDADAmulate_OtherASM.Clone()
        {
            // In BS mode the shared instance is returned, so callers share the cached action list
            // rather than copying it.
            return this.BS_Mode ? this : this.Clone();
        }

        void IDADAmulate_OtherASM.MoveTo(IDADEntry_OtherASM entry, Int32 index)
        {
            // Entries of any other instruction set are ignored.
            if (!(entry is DADRV32Entry)) return;
            this.MoveTo((DADRV32Entry)entry, index);
        }

        List<DADAmulateAction> IDADAmulate_OtherASM.Amulate(IDADEntry_OtherASM entry, Int32 index, Int32 count)
        {
            if (!(entry is DADRV32Entry)) return new List<DADAmulateAction>();

            // The interface index is moved down by one before use, so an interface index of 1
            // emulates instruction 0 of the entry.
            return this.Amulate((DADRV32Entry)entry, index - 1, count)
                .Select((_action) => _action.ToDADAction()).ToList();
        }

        /// <summary>
        /// Looks at the RISC-V actions among those given and emits at most one ladder unit for the
        /// net. It returns true when it emitted one. The checks run in a fixed order: fill variable
        /// names, refuse counter calls, try comparisons, try global-variable and bit-setting
        /// patterns, then the AND 1 question form. The first pattern that succeeds returns.
        /// </summary>
        Boolean IDADAmulate_OtherASM.BuildOne(
            DALadDisasmUnit dasm_unit, DADMemoryStream ms,
            IDADEntry_OtherASM i_entry, Programs.Ladders.LadNet net, IList<DADAmulateAction> arm_actions
            )
        {
            DADRV32Entry entry = i_entry as DADRV32Entry;
            if (entry == null) return false;
            DASystem DAS = App.DAS as DASystem;
            if (DAS == null) return false;

            // 只取出 RISCV32 自己的逻辑。
            List<DARV32AmulateAction> rsv_actions = new List<DARV32AmulateAction>();
            DARV32AmulateAction var_action;
            // Only actions whose DataContext is a DARV32AmulateAction are used, so actions from
            // other emulators in the same list are skipped.
            foreach (DADAmulateAction action in arm_actions)
            {
                DARV32AmulateAction rsv_action = action.DataContext as DARV32AmulateAction;
                if (rsv_action != null)
                {
                    rsv_actions.Add(rsv_action);
                }
            }

            // 指令分类。
            List<DARV32AmulateAction> SAVE = rsv_actions.Where((_action) => _action.E == Enum_DARV32AmulateAction.Save).ToList();
            // The actions are grouped once by kind; the checks below only count and index these
            // lists.
            List<DARV32AmulateAction> LOAD = rsv_actions.Where((_action) => _action.E == Enum_DARV32AmulateAction.Load).ToList();
            List<DARV32AmulateAction> CALL = rsv_actions.Where((_action) => _action.E == Enum_DARV32AmulateAction.Call).ToList();
            List<DARV32AmulateAction> JUMP = rsv_actions.Where((_action) => _action.E == Enum_DARV32AmulateAction.Jump).ToList();
            List<DARV32AmulateAction> SLTU1 = rsv_actions.Where((_action) => _action.E == Enum_DARV32AmulateAction.SLTU_1).ToList();
            List<DARV32AmulateAction> ANDS = rsv_actions.Where((_action) => _action.E == Enum_DARV32AmulateAction.AND_1).ToList();
            List<DARV32AmulateAction> ANDXS = rsv_actions.Where((_action) => _action.E == Enum_DARV32AmulateAction.AND_op_SLTU_1).ToList();
            List<DARV32AmulateAction> SLTA = rsv_actions.Where((_action) => _action.E == Enum_DARV32AmulateAction.SLT_any).ToList();


            #region 如有存取全局变量，请自动补齐变量名 VarName

            // Actions without a name from emulation get one from the net-aware lookup. Because
            // this runs first, every later check on VarName sees these filled names.
            foreach (DARV32AmulateAction load_action in LOAD)
            {
                if (!String.IsNullOrEmpty(load_action.VarName)) continue;
                if (load_action.Items.Count < 2) continue;
                DADAmulateValue value = load_action.Items[1].ToDADValue();
                DADEntry j_entry = entry.ToDADEntry();

                load_action.VarName = DALadDisasmUnit.GetAddressSymbol(0, value, j_entry, net);
            }
            foreach (DARV32AmulateAction save_action in SAVE)
            {
                if (!String.IsNullOrEmpty(save_action.VarName)) continue;
                if (save_action.Items.Count < 2) continue;
                DADAmulateValue value = save_action.Items[1].ToDADValue();
                DADEntry j_entry = entry.ToDADEntry();

                save_action.VarName = DALadDisasmUnit.GetAddressSymbol(0, value, j_entry, net);
            }
            #endregion

            // 计数器调用不在这里处理。
            if (CALL.Any((_call) => _call.CallName == "_ctu" || _call.CallName == "_ctd" || _call.CallName == "_ctud"))
            {
                // A call to any of the counter helpers makes this whole method return false before
                // any pattern is tried.
                return false;
            }

            #region 如果能比较两个值，输出比较指令

            // Comparisons are tried only when no Save action has a variable name, so a statement
            // that writes a named variable is never read as a bare comparison.
            if (!SAVE.Any((_save) => !String.IsNullOrEmpty(_save.VarName)))
            {
                // A < B
                if (SLTA.Count > 0)
                {
                    // The first SLT action's node gives the two compared sides as its two Items.
                    DARV32AmulateValue cmp_value = SLTA[0].Items[0];
                    DADAmulateValue vlhs = cmp_value.Items[0].ToDADValue();
                    DADAmulateValue vrhs = cmp_value.Items[1].ToDADValue();
                    DADEntry j_entry = entry.ToDADEntry();

                    Enum_IValDataType v_type = dasm_unit.GetDataType(0, vlhs, j_entry, net);
                    Enum_IValDataType v_type2 = dasm_unit.GetDataType(1, vrhs, j_entry, net);
                    Enum_ILadUnitType op = Enum_ILadUnitType.CMP_Lq;
                    UInt32 jv0 = 0, jv1 = 0;
                    // TryGetImme results only decide the type path: an operand with no immediate
                    // whose data type is STRING sends the comparison down the string branch.
                    Boolean get1 = DALadDisasmUnit.TryGetImme(0, vlhs, j_entry, out jv0);
                    Boolean get2 = DALadDisasmUnit.TryGetImme(1, vrhs, j_entry, out jv1);
                    String Var_Name = null, Var_Name2 = null;

                    // String 类型
                    if (dasm_unit.IsUnitOf(Enum_IValDataType.STRING)
                        || (!get1 && v_type == Enum_IValDataType.STRING)
                        || (!get2 && v_type2 == Enum_IValDataType.STRING))
                    {
                        Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.STRING);
                        Var_Name2 = dasm_unit.GetValueSymbol(1, vrhs, j_entry, net, Enum_IValDataType.STRING);
                        // The presence of any SLTU_1 action, which inverts the flag, picks the
                        // other comparison kind.
                        if (SLTU1.Count > 0)
                        {
                            op = Enum_ILadUnitType.CMP_G;
                        }
                        else
                        {
                            op = Enum_ILadUnitType.CMP_L;
                        }
                        // The comparison is emitted only when both sides produce symbols that the
                        // unit accepts as the chosen data type; otherwise the checks below are
                        // still tried.
                        if (String.IsNullOrEmpty(Var_Name) == false
                            && String.IsNullOrEmpty(Var_Name2) == false
                            && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.STRING)
                            && dasm_unit.CanAsDataType(net, Var_Name2, Enum_IValDataType.STRING))
                        {
                            IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref op);
                            dasm_unit.BuildOne(net, op, new String[] { Var_Name, Var_Name2 });
                            return true;
                        }
                    }
                    // INT 类型
                    else
                    {
                        Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.DWORD);
                        Var_Name2 = dasm_unit.GetValueSymbol(1, vrhs, j_entry, net, Enum_IValDataType.DWORD);
                        if (SLTU1.Count > 0)
                        {
                            op = Enum_ILadUnitType.CMP_Gb;
                        }
                        else
                        {
                            op = Enum_ILadUnitType.CMP_Lq;
                        }
                        if (String.IsNullOrEmpty(Var_Name) == false
                            && String.IsNullOrEmpty(Var_Name2) == false
                            && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.DWORD)
                            && dasm_unit.CanAsDataType(net, Var_Name2, Enum_IValDataType.DWORD))
                        {
                            IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref op);
                            dasm_unit.BuildOne(net, op, new String[] { Var_Name, Var_Name2 });
                            return true;
                        }
                    }
                }
                // A == B
                if (SLTU1.Count > 0)
                {
                    // Each SLTU_1 action is checked in turn, and the first one wrapping an XOR of
                    // two operands that both resolve becomes an equality comparison.
                    for (Int32 var_i = 0; var_i < SLTU1.Count; var_i++)
                    {
                        DARV32AmulateAction sltu_action = SLTU1[var_i];
                        if (sltu_action.Items.Count == 0) continue;
                        if (sltu_action.Items[0].Items.Count == 0) continue;
                        // The flag's first operand must itself be an XOR node, since the XOR of
                        // two values is tested against 1 here. A flag on a plain value is left to
                        // the A == 0 check.
                        if (sltu_action.Items[0].Items[0].EnumOper != Enum_DARV32Inst.XOR)
                        {
                            continue;
                        }

                        DARV32AmulateValue cmp_value = sltu_action.Items[0].Items[0];
                        DADAmulateValue vlhs = cmp_value.Items[0].ToDADValue();
                        DADAmulateValue vrhs = cmp_value.Items[1].ToDADValue();
                        DADEntry j_entry = entry.ToDADEntry();

                        Enum_IValDataType v_type = dasm_unit.GetDataType(0, vlhs, j_entry, net);
                        Enum_IValDataType v_type2 = dasm_unit.GetDataType(1, vrhs, j_entry, net);
                        // CMP_Ga serves as the integer equality kind and CMP_E as the string one;
                        // both are set just before emitting.
                        Enum_ILadUnitType op = Enum_ILadUnitType.CMP_Ga;
                        UInt32 jv0 = 0, jv1 = 0;
                        Boolean get1 = DALadDisasmUnit.TryGetImme(0, vlhs, j_entry, out jv0);
                        Boolean get2 = DALadDisasmUnit.TryGetImme(1, vrhs, j_entry, out jv1);
                        String Var_Name = null, Var_Name2 = null;

                        // String 类型
                        if (dasm_unit.IsUnitOf(Enum_IValDataType.STRING)
                            || (!get1 && v_type == Enum_IValDataType.STRING)
                            || (!get2 && v_type2 == Enum_IValDataType.STRING))
                        {
                            Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.STRING);
                            Var_Name2 = dasm_unit.GetValueSymbol(1, vrhs, j_entry, net, Enum_IValDataType.STRING);

                            if (String.IsNullOrEmpty(Var_Name) == false
                                && String.IsNullOrEmpty(Var_Name2) == false
                                && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.STRING)
                                && dasm_unit.CanAsDataType(net, Var_Name2, Enum_IValDataType.STRING))
                            {
                                op = Enum_ILadUnitType.CMP_E;
                                IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref op);
                                dasm_unit.BuildOne(net, op, new String[] { Var_Name, Var_Name2 });
                                return true;
                            }
                        }
                        // INT 类型
                        else
                        {
                            Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.DWORD);
                            Var_Name2 = dasm_unit.GetValueSymbol(1, vrhs, j_entry, net, Enum_IValDataType.DWORD);

                            if (String.IsNullOrEmpty(Var_Name) == false
                                && String.IsNullOrEmpty(Var_Name2) == false
                                && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.DWORD)
                                && dasm_unit.CanAsDataType(net, Var_Name2, Enum_IValDataType.DWORD))
                            {
                                op = Enum_ILadUnitType.CMP_Ga;
                                IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref op);
                                dasm_unit.BuildOne(net, op, new String[] { Var_Name, Var_Name2 });
                                return true;
                            }
                        }
                    }
                }

                // Only the first SLTU_0 action is considered, for both the A != B and the A != 0
                // checks.
                DARV32AmulateAction sltu0_action = rsv_actions.FirstOrDefault((_action) => { return _action.E == Enum_DARV32AmulateAction.SLTU_0; });

                // A != B
                if (sltu0_action != null
                    && sltu0_action.Items[0].Items[1].EnumOper == Enum_DARV32Inst.XOR)
                {
                    // The tested value sits at Items[1] because Items[0] is the integer 0 that
                    // identified SLTU_0.
                    DARV32AmulateValue cmp_value = sltu0_action.Items[0].Items[1];
                    DADAmulateValue vlhs = cmp_value.Items[0].ToDADValue();
                    DADAmulateValue vrhs = cmp_value.Items[1].ToDADValue();
                    DADEntry j_entry = entry.ToDADEntry();

                    Enum_IValDataType v_type = dasm_unit.GetDataType(0, vlhs, j_entry, net);
                    Enum_IValDataType v_type2 = dasm_unit.GetDataType(1, vrhs, j_entry, net);
                    Enum_ILadUnitType op = Enum_ILadUnitType.CMP_Lqb;
                    UInt32 jv0 = 0, jv1 = 0;
                    Boolean get1 = DALadDisasmUnit.TryGetImme(0, vlhs, j_entry, out jv0);
                    Boolean get2 = DALadDisasmUnit.TryGetImme(1, vrhs, j_entry, out jv1);
                    String Var_Name = null, Var_Name2 = null;

                    // STR 类型
                    if (dasm_unit.IsUnitOf(Enum_IValDataType.STRING)
                        || (!get1 && v_type == Enum_IValDataType.STRING)
                        || (!get2 && v_type2 == Enum_IValDataType.STRING))
                    {
                        Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.STRING);
                        Var_Name2 = dasm_unit.GetValueSymbol(1, vrhs, j_entry, net, Enum_IValDataType.STRING);
                        op = Enum_ILadUnitType.CMP_Gab;
                        if (String.IsNullOrEmpty(Var_Name) == false
                            && String.IsNullOrEmpty(Var_Name2) == false
                            && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.STRING)
                            && dasm_unit.CanAsDataType(net, Var_Name2, Enum_IValDataType.STRING))
                        {
                            IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref op);
                            dasm_unit.BuildOne(net, op, new String[] { Var_Name, Var_Name2 });
                            return true;
                        }
                    }
                    // INT 类型
                    else
                    {
                        Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.DWORD);
                        Var_Name2 = dasm_unit.GetValueSymbol(1, vrhs, j_entry, net, Enum_IValDataType.DWORD);
                        op = Enum_ILadUnitType.CMP_Lqb;
                        if (String.IsNullOrEmpty(Var_Name) == false
                            && String.IsNullOrEmpty(Var_Name2) == false
                            && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.DWORD)
                            && dasm_unit.CanAsDataType(net, Var_Name2, Enum_IValDataType.DWORD))
                        {
                            IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref op);
                            dasm_unit.BuildOne(net, op, new String[] { Var_Name, Var_Name2 });
                            return true;
                        }
                    }
                }

                // A == 0
                if (SLTU1.Count == 1)
                {
                    // This runs only when exactly one SLTU_1 action exists; its flag's first
                    // operand is the value compared with zero.
                    DADAmulateValue vlhs = SLTU1[0].Items[0].Items[0].ToDADValue();
                    DADEntry j_entry = entry.ToDADEntry();

                    Enum_IValDataType v_type = dasm_unit.GetDataType(0, vlhs, j_entry, net);

                    Enum_ILadUnitType cmp = Enum_ILadUnitType.CMP_Ga;
                    UInt32 jv0 = 0;
                    Boolean get = DALadDisasmUnit.TryGetImme(0, vlhs, j_entry, out jv0);
                    String Var_Name = null, Var_Name2 = null;

                    // STR 类型
                    if (dasm_unit.IsUnitOf(Enum_IValDataType.STRING)
                        || (!get && v_type == Enum_IValDataType.STRING))
                    {
                        Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.STRING);
                        if (String.IsNullOrEmpty(Var_Name) == false && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.STRING))
                        {
                            cmp = Enum_ILadUnitType.CMP_E;
                            // The zero literal goes in decimal form first and becomes "H0" below
                            // only when its position, after any swap, is a hex position.
                            Var_Name2 = "K0";

                            IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref cmp);
                            if (Var_Name == "K0" && dasm_unit.IsHex(0)) { Var_Name = "H0"; }
                            if (Var_Name2 == "K0" && dasm_unit.IsHex(1)) { Var_Name2 = "H0"; }
                            dasm_unit.BuildOne(net, cmp, new String[] { Var_Name, Var_Name2 });
                            return true;
                        }
                    }
                    else
                    {
                        // INT 类型
                        Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.DWORD);
                        if (String.IsNullOrEmpty(Var_Name) == false && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.DWORD))
                        {
                            cmp = Enum_ILadUnitType.CMP_Ga;
                            Var_Name2 = "K0";

                            IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref cmp);
                            if (Var_Name == "K0" && dasm_unit.IsHex(0)) { Var_Name = "H0"; }
                            if (Var_Name2 == "K0" && dasm_unit.IsHex(1)) { Var_Name2 = "H0"; }
                            dasm_unit.BuildOne(net, cmp, new String[] { Var_Name, Var_Name2 });
                            return true;
                        }
                    }
                }

                // A != 0
                if (sltu0_action != null)
                {
                    // For A != 0 the zero is written as "0" without a K or H prefix, and it is not
                    // adjusted for hex positions.
                    DADAmulateValue vlhs = sltu0_action.Items[0].Items[1].ToDADValue();
                    DADEntry j_entry = entry.ToDADEntry();

                    Enum_IValDataType v_type = dasm_unit.GetDataType(0, vlhs, j_entry, net);

                    Enum_ILadUnitType cmp = Enum_ILadUnitType.CMP_Lqb;
                    UInt32 jv0 = 0;
                    Boolean get = DALadDisasmUnit.TryGetImme(0, vlhs, j_entry, out jv0);
                    String Var_Name = null, Var_Name2 = null;

                    // STR 类型
                    if (dasm_unit.IsUnitOf(Enum_IValDataType.STRING)
                        || (!get && v_type == Enum_IValDataType.STRING))
                    {
                        Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.STRING);
                        if (String.IsNullOrEmpty(Var_Name) == false && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.STRING))
                        {
                            cmp = Enum_ILadUnitType.CMP_Gab;
                            Var_Name2 = "0";

                            IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref cmp);
                            dasm_unit.BuildOne(net, cmp, new String[] { Var_Name, Var_Name2 });
                            return true;
                        }
                    }
                    else
                    {
                        // INT 类型
                        Var_Name = dasm_unit.GetValueSymbol(0, vlhs, j_entry, net, Enum_IValDataType.DWORD);
                        if (String.IsNullOrEmpty(Var_Name) == false && dasm_unit.CanAsDataType(net, Var_Name, Enum_IValDataType.DWORD))
                        {
                            cmp = Enum_ILadUnitType.CMP_Lqb;
                            Var_Name2 = "0";

                            IntCompare_SwitchLR(dasm_unit, net, ref Var_Name, ref Var_Name2, ref cmp);
                            dasm_unit.BuildOne(net, cmp, new String[] { Var_Name, Var_Name2 });
                            return true;
                        }
                    }
                }
            }
            #endregion

            #region 如果存取全局变量时，组成十字小车; 或者存取普通变量的十字小车。

            // var_action is cleared first so that the check after this region can tell whether a
            // global pattern was found.
            var_action = null;
            if (ANDXS.Count > 0)
            {
                String global_var = null;
                Boolean global_compare = true;
                DARV32AmulateValue peval = null;

                // Each AND_op_SLTU_1 action is tried until one ties a flag or a plain operand to a
                // _global symbol.
                for (Int32 var_i = 0; var_i < ANDXS.Count; var_i++)
                {
                    var_action = ANDXS[var_i];
                    // The case where Items[2] is a load of a global makes global_compare false.
                    // peval is then the flag's first operand, set only when that flag has exactly
                    // two items.
                    if (var_action.Items.Count == 3 && var_action.Items[2].E == Enum_DADAmulateValue.MemoryLoad
                        && var_action.Items[2].Items.Count == 1)
                    {
                        // 结果为内存的值，取出并比较是否有 全局变量 问题。
                        DARV32AmulateValue riscv_value = var_action.Items[2].Items[0];
                        DADAmulateValue value = riscv_value.ToDADValue();
                        DADEntry j_entry = entry.ToDADEntry();
                        UInt32 jmp2 = 0;

                        if (DALadDisasmUnit.TryGetImme(-1, value, j_entry, out jmp2))
                        {
                            global_var = DAS.GetAddressSymbol(jmp2);

                            if (!String.IsNullOrEmpty(global_var) && global_var.StartsWith("_global"))
                            {
                                global_compare = false;
                                if (var_action.Items[1].Items.Count != 2) break;
                                peval = var_action.Items[1].Items[0];
                                break;
                            }
                        }
                    }
                    // The case where the flag at Items[1] tests a load of a global makes
                    // global_compare true, and the other AND operand at Items[2] becomes peval.
                    if (var_action.Items.Count == 3)
                    {
                        // 0/1 整数，取出并比较是否有 全局变量 问题。
                        if (var_action.Items[1].EnumOper == Enum_DARV32Inst.SLTU
                            || var_action.Items[1].EnumOper == Enum_DARV32Inst.XOR)
                        {
                            if (var_action.Items[1].Items.Count == 2
                                && var_action.Items[1].Items[0].E == Enum_DADAmulateValue.MemoryLoad
                                && var_action.Items[1].Items[0].Items.Count == 1
                                )
                            {
                                DARV32AmulateValue riscv_value = var_action.Items[1].Items[0].Items[0];
                                DADAmulateValue value = riscv_value.ToDADValue();
                                DADEntry j_entry = entry.ToDADEntry();
                                UInt32 jmp2 = 0;

                                if (DALadDisasmUnit.TryGetImme(-1, value, j_entry, out jmp2))
                                {
                                    global_var = DAS.GetAddressSymbol(jmp2);
                                    if (String.IsNullOrEmpty(global_var) == false
                                        && global_var.StartsWith("_global"))
                                    {
                                        global_compare = true;
                                        peval = var_action.Items[2];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Resetting here means var_action survives the loop only when a break above
                    // left it set.
                    var_action = null;
                }

                // 成功检查到全局变量。
                if (var_action != null)
                {
                    // The cross pattern needs both a load and a store of the same global name;
                    // without both, no unit is emitted in this region.
                    DARV32AmulateAction act_load = LOAD.FirstOrDefault((_load) => { return _load.VarName == global_var; });
                    DARV32AmulateAction act_save = SAVE.FirstOrDefault((_save) => { return _save.VarName == global_var; });

                    if (act_load != null && act_save != null)
                    {
                        // The first named load and the first named store whose names do not start
                        // with "_global" are taken as the ordinary variables.
                        DARV32AmulateAction act_t_load = LOAD.FirstOrDefault((_load) => { return (!String.IsNullOrEmpty(_load.VarName)) && !_load.VarName.StartsWith("_global"); });
                        DARV32AmulateAction act_t_save = SAVE.FirstOrDefault((_save) => { return (!String.IsNullOrEmpty(_save.VarName)) && !_save.VarName.StartsWith("_global"); });
                        
                        // 获得 正常变量
                        if (act_t_save != null && dasm_unit.CanAsDataType(net, act_t_save.VarName, Enum_IValDataType.BOOL))
                        {
                            // 动态“存储全局变量”
                            if (global_compare)
                            {
                                // Two or more SLTU_1 actions pick the plain store kind, and fewer
                                // pick the NOT variant.
                                if (SLTU1.Count >= 2)
                                {
                                    dasm_unit.BuildOne(net, Enum_ILadUnitType.DYN_STORE_TO_GLOBAL, new String[] { act_t_save.VarName });
                                }
                                else
                                {
                                    dasm_unit.BuildOne(net, Enum_ILadUnitType.DYN_STORE_NOT_TO_GLOBAL,
                                        new String[] { act_t_save.VarName }
                                        );
                                }
                            }
                            else
                            {
                                // 静态“存储全局变量”
                                dasm_unit.BuildOne(net, Enum_ILadUnitType.CONST_STORE_TO_GLOBAL,
                                    new String[] { act_t_save.VarName }
                                    );
                            }

                            return true;
                        }
                        // 获得 正常变量
                        if (act_t_load != null)
                        {
                            String v_name2 = act_t_load.VarName;
                            Boolean peval_hex = false;

                            // A load name that is not BOOL-capable is replaced by a BOOL symbol
                            // built from peval, the other side of the AND, when one was found.
                            if (dasm_unit.CanAsDataType(net, v_name2, Enum_IValDataType.BOOL) == false
                                && peval != null)
                            {
                                DADAmulateValue value = peval.ToDADValue();
                                DADEntry j_entry = entry.ToDADEntry();
                                peval_hex = dasm_unit.IsHex(0);
                                v_name2 = DALadDisasmUnit.GetValueSymbol(0, value, j_entry, net, Enum_IValDataType.BOOL, peval_hex);
                            }
                            
                            if (dasm_unit.CanAsDataType(net, v_name2, Enum_IValDataType.BOOL))
                            {
                                // As with stores, two or more SLTU_1 actions pick the non-NOT
                                // variant, and global_compare picks the dynamic over the constant
                                // kind.
                                if (SLTU1.Count >= 2)
                                {
                                    dasm_unit.BuildOne(net,
                                        global_compare ? Enum_ILadUnitType.DYN_LOAD_FROM_GLOBAL : Enum_ILadUnitType.CONST_GET_FROM_GLOBAL,
                                        new String[] { v_name2 }
                                        );
                                }
                                else
                                {
                                    dasm_unit.BuildOne(net,
                                        global_compare ? Enum_ILadUnitType.DYN_LOAD_NOT_FROM_GLOBAL : Enum_ILadUnitType.CONST_GET_NOT_FROM_GLOBAL,
                                        new String[] { v_name2 }
                                        );
                                }

                                return true;
                            }
                        }

                        // 使用动态 读写。
                        dasm_unit.BuildOne(net, global_compare ? Enum_ILadUnitType.DYN_GLOBAL : Enum_ILadUnitType.STATIC_GLOBAL, new String[0]);
                        // When no ordinary variable fits, the operand-less global form is emitted.
                        return true;
                    }
                }

            }
            // The bit-setting forms apply only when no global pattern matched and exactly one
            // SLTU_1 flag exists. Every path in this block returns true, ending with A_SET_BIT.
            if (var_action == null && SLTU1.Count == 1)
            {
                // 取得第一个调用
                var_action = CALL.FirstOrDefault((_call) => { return _call.CallName == "ScanIm_X"; });

                // 处理 ScanIm_X
                if (var_action != null && var_action.Items.Count >= 2)
                {
                    // The first BIT-type value of the current device supplies the address space
                    // for the scan symbol.
                    IValBaseType
                        val = App.MC.Pro.Device.Vals
                            .FirstOrDefault((_val) => { return _val.E == Enum_IValBaseType.BIT; });

                    // Items[1] is the call's a0 argument, since Items[0] holds the call target.
                    DADAmulateValue _value = var_action.Items[1].ToDADValue();
                    DADEntry entry_1 = entry.ToDADEntry();

                    String SC_VAR = DALadDisasmUnit.GetValueIndexSymbol(0,
                        _value, entry_1, net, val, 0, 1);

                    if (!String.IsNullOrEmpty(SC_VAR))
                    {
                        dasm_unit.BuildOne(net, Enum_ILadUnitType.SCAN_BIT,
                            new String[] { SC_VAR }
                            );
                        return true;
                    }
                }

                // For _set_wbit all argument values after the target are passed on, so
                // GetWordBitSymbol sees a0 to a7 followed by the stack words.
                var_action = CALL.FirstOrDefault((_call) => { return _call.CallName == "_set_wbit"; });

                // 处理 _set_wbit
                if (var_action != null)
                {
                    // Skip(1) drops the target so the argument list starts at a0.
                    List<DADAmulateValue> _values = var_action.Items.Skip(1).Select(_v => _v.ToDADValue()).ToList();
                    DADEntry entry_1 = entry.ToDADEntry();

                    String WORD_BIT = DALadDisasmUnit.GetWordBitSymbol(0, _values, entry_1, net);

                    if (!String.IsNullOrEmpty(WORD_BIT))
                    {
                        dasm_unit.BuildOne(net, Enum_ILadUnitType.SCAN_WORDBIT, new String[] { WORD_BIT });
                        return true;
                    }
                }

                // A named non-global store is emitted as SCAN_WORDBIT with that name and no type
                // check.
                DARV32AmulateAction act_save = SAVE.FirstOrDefault((_save) => { return (!String.IsNullOrEmpty(_save.VarName)) && !_save.VarName.StartsWith("_global"); });

                if (act_save != null)
                {
                    dasm_unit.BuildOne(net, Enum_ILadUnitType.SCAN_WORDBIT,
                        new String[] { act_save.VarName }
                        );
                    return true;
                }

                // A named non-global load that is BOOL-capable is used directly; otherwise the
                // flag's own operand is tried as a BOOL symbol.
                DARV32AmulateAction act_load = LOAD.FirstOrDefault((_load) => { return (!String.IsNullOrEmpty(_load.VarName)) && !_load.VarName.StartsWith("_global"); });

                if (act_load != null)
                {
                    // 获得 正常变量
                    if (dasm_unit.CanAsDataType(net, act_load.VarName, Enum_IValDataType.BOOL))
                    {
                        dasm_unit.BuildOne(net, Enum_ILadUnitType.SET_FROM_BIT_TO_OTH,
                            new String[] { act_load.VarName }
                            );
                        return true;
                    }
                    else
                    {
                        DADAmulateValue value = SLTU1[0].Items[0].Items[0].ToDADValue();
                        DADEntry j_entry = entry.ToDADEntry();
                        Boolean value_hex = dasm_unit.IsHex(0);

                        String name = DALadDisasmUnit.GetValueSymbol(0, value, j_entry, net, Enum_IValDataType.BOOL, value_hex);

                        if (!String.IsNullOrEmpty(name) && dasm_unit.CanAsDataType(net, name, Enum_IValDataType.BOOL))
                        {
                            dasm_unit.BuildOne(net, Enum_ILadUnitType.SET_FROM_BIT_TO_OTH,
                                new String[] { name }
                            );
                            return true;
                        }
                    }
                }

                // When nothing could be named, the operand-less A_SET_BIT unit is emitted.
                dasm_unit.BuildOne(net, Enum_ILadUnitType.A_SET_BIT, new String[0]);
                return true;
            }

            #endregion

            #region 如果一个语句只有 AND 1 标记位置，则输出 ASM_QUESTION

            // The question form needs at least one load, no store and an AND 1 action. It uses the
            // last AND_1's node as the BOOL symbol.
            if (SAVE.Count == 0
                && LOAD.Count > 0
                && ANDS.Count > 0)
            {
                // CallName may be null when a call target was not resolved, and such a call is
                // not treated as an _assert_ call.
                if (CALL.Count == 0
                    || (CALL.Count == 1 && CALL[0].CallName != null && CALL[0].CallName.StartsWith("_assert_")))
                {
                    // Items[0] of the AND_1 action is the AND node itself, so the whole masked
                    // expression is turned into the symbol.
                    DADAmulateValue value = ANDS.LastOrDefault().Items.FirstOrDefault().ToDADValue();
                    DADEntry j_entry = entry.ToDADEntry();
                    Boolean value_hex = dasm_unit.IsHex(0);
                    String name = DALadDisasmUnit.GetValueSymbol(0, value, j_entry, net, Enum_IValDataType.BOOL, value_hex);
                    if (!String.IsNullOrEmpty(name) && dasm_unit.CanAsDataType(net, name, Enum_IValDataType.BOOL))
                    {
                        dasm_unit.BuildOne(net, Enum_ILadUnitType.ASM_QUESTION, new String[] { name });
                        return true;
                    }
                }
            }
            #endregion

            // No pattern matched, so the net receives no unit from this emulator.
            return false;
        }

        /// <summary>
        /// Sorts actions by InstId with missing instructions and negative InstIds last, so the
        /// valid ones form a prefix that BS_Enter can measure.
        /// </summary>
        private static Int32 BS_HappenInst_Compare(DARV32AmulateAction a0, DARV32AmulateAction a1)
        {
            if (a0.HappenInst == null && a1.HappenInst == null) return 0;
            if (a0.HappenInst == null) return 1;
            if (a1.HappenInst == null) return -1;
            if (a0.HappenInst.InstId < 0 && a1.HappenInst.InstId < 0) return 0;
            if (a0.HappenInst.InstId < 0) return 1;
            if (a1.HappenInst.InstId < 0) return -1;
            return a0.HappenInst.InstId.CompareTo(a1.HappenInst.InstId);
        }

        /// <summary>
        /// Numbers every instruction by position and emulates the whole entry once from a reset
        /// state. It then sorts the actions and switches to BS mode, so later Amulate calls slice
        /// this cache. The entry must not change afterwards, because the cache is not rebuilt until
        /// BS_Enter runs again.
        /// </summary>
        public void BS_Enter(DADRV32Entry entry)
        {
            this.Reset();
            for (Int32 i = 0; i < entry.Insts.Count; i++)
            {
                // InstId is written on the shared instruction objects, and the sort and the binary
                // search both depend on it.
                entry.Insts[i].InstId = i;
            }
            this.bs_actions.AddRange(this.Amulate(entry, 0, entry.Insts.Count));
            // Sort is not stable, so actions raised by the same instruction may change their
            // relative order.
            this.bs_actions.Sort(BS_HappenInst_Compare);
            this.bs_valid_size = this.bs_actions.Count;
            // Trailing actions with no instruction or a negative InstId are excluded from the
            // searchable prefix.
            while (this.bs_valid_size > 0)
            {
                DARV32AmulateAction act = this.bs_actions[this.bs_valid_size - 1];
                if (act.HappenInst != null && act.HappenInst.InstId >= 0) break;
                this.bs_valid_size--;
            }

            // The flag is set only after the cache is complete, so the full Amulate pass above
            // still ran in normal mode.
            this.bs_mode = true;
        }

        /// <summary>
        /// Binary search over the valid prefix. comp 1 returns the first action whose InstId is at
        /// least inst, comp -1 the last whose InstId is at most inst, and comp 0 an exact match;
        /// each returns -1 when there is none. For InstIds [0,0,2,5] and inst 1, comp 1 gives 2 and
        /// comp -1 gives 1, so a range covering only instruction 1 yields nothing.
        /// </summary>
        private Int32 BS_Actions_PosOf(Int32 inst, Int32 comp)
        {
            Int32 l = 0;
            Int32 r = this.bs_valid_size - 1;

            // The loop stops with l and r adjacent or equal; the final choice between them is made
            // after it.
            while ((r - l) > 1)
            {
                Int32 c = (l + r) / 2;
                DARV32AmulateAction act = this.bs_actions[c];
                // On an equal InstId the search keeps moving toward the boundary that comp asks
                // for, so duplicate InstIds resolve to the first or last of the run.
                if (act.HappenInst.InstId == inst)
                {
                    // 从 -1 查起不能在 c 位置，也不能在 c 左侧。
                    if (comp == -1)
                    {
                        l = c;
                    }

                    // 从 1 查起不能在 c 位置，也不能在 c 右侧。
                    else if (comp == 1)
                    {
                        r = c;
                    }
                    else
                    {
                        return c;
                    }
                }
                else if (act.HappenInst.InstId < inst)
                {
                    l = c;
                }
                else
                {
                    r = c;
                }
            }

            // 没有目标指令。
            if (l > r)
            {
                // This happens only when the valid prefix is empty, since r then starts at -1.
                return -1;
            }

            DARV32AmulateAction a0 = this.bs_actions[l];
            DARV32AmulateAction a1 = this.bs_actions[r];
            // With l and r adjacent or equal, the two candidates are compared with inst to pick
            // the one that meets the rule for comp.
            switch (comp)
            {
                case -1:
                    // inst..right 可用。
                    if (a1.HappenInst.InstId > inst)
                    {
                        // right..inst 不可用，left..inst 可用。
                        if (a0.HappenInst.InstId > inst)
                        {
                            // inst..right..left 均不可用。
                            return -1;
                        }
                        return l;
                    }
                    return r;
                case 1:
                    // left..inst 可用。
                    if (a0.HappenInst.InstId < inst)
                    {
                        // inst..left 不可用，inst..right 可用。
                        if (a1.HappenInst.InstId < inst)
                        {
                            // left..right..inst 均不可用。
                            return -1;
                        }
                        return r;
                    }
                    return l;
                case 0:
                    // inst==left
                    if (a0.HappenInst.InstId == inst)
                    {
                        return l;
                    }
                    // inst==right
                    if (a1.HappenInst.InstId == inst)
                    {
                        return r;
                    }
                    // left, right 均不可取。
                    return -1;

                default:
                    return -1;
            }
        }
    }
}
