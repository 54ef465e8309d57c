/*
 * Translates the ARM Thumb-style pseudo-instructions of a ladder program into RISC-V 32
 * instructions, appending them to insts one thumb at a time. High-level thumbs (memory accesses,
 * locals, arguments, nested programs and ladder units) are first broken down, with help from
 * exectx and argctx, into simpler thumbs, which are fed back into the same method. Plain opcodes
 * are mapped in the final switch. The alive-region context arc provides registers that already
 * hold known constants, so addresses can often be formed as a short base-plus-offset. Around each
 * thumb, the start and end instruction indices of the ladder blocks tied to it are recorded.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Draverio.Common;
    using Draverio.Common.Programs;
    using Draverio.Common.Programs.Devices;
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Core;
    using Draverio.Core.DirectlyAsse;
    using Draverio.Core.DirectlyAsse.Assemblies;
    using Draverio.Core.DirectlyAsse.Values;
    using Draverio.Core.DirectlyAsse.Ladders;

    /// <summary>
    /// RISC-V 32 程序，使用<seealso cref="DAThumb"/>伪指令集，生成等效的直接汇编语句。
    /// </summary>
    public partial class DARV32Program : IDAOtherASMData, IDisposable
    {
        #region 规范化(ARM=>RV32)

        /// <summary>
        /// 将ARM的Thumb指令规范化为RISCV32的指令。
        /// </summary>
        private void NormalizeThumb2RV32(DAThumb thumb, DAThumb thumb_parent, AliveRegionContext arc = null)
        {
            // A null thumb returns before any block bookkeeping, so it adds no instructions and
            // marks no block bounds. The method appends the RV32 translation of one thumb to
            // insts. arc, which may be null, supplies registers that hold constants. thumb_parent
            // is the enclosing ladder-unit thumb and is used only to skip constant registers whose
            // lifetime ends there.
            if (thumb == null) return;
            List<DALadBlock_PinRV32> dals = null;
            // blks_thumbbacks maps a thumb to the ladder blocks that start or end on it. The start
            // index is taken as insts.Count before anything is emitted, so it points at the first
            // instruction this thumb will add; a thumb that emits nothing ends up with end = start
            // - 1.
            if (blks_thumbbacks.TryGetValue(thumb, out dals))
            {
                foreach (var dal in dals)
                {
                    if (dal.ThumbStart == thumb)
                    {
                        dal.InstStartIdx = insts.Count;
                    }
                }
            }
            // All emitting code is inside try. Early returns and thrown exceptions therefore still
            // reach the finally that records InstEndIdx. An exception is logged with the thumb and
            // its message, and translation continues with the next thumb.
            try
            {
            // Memory ops first choose a base register (operand) and the address it holds, then
            // emit one access as [operand, #(op.Address - address)]. Candidates are tried in this
            // order: an alive register holding AddressBase exactly, an alive register within a
            // 12-bit signed offset, gp, and finally a full load of the address into op.Register.
            if (thumb is DAOperMemory)
            {
                var op = (DAOperMemory)thumb;
                string operand = null;
                uint address = 0;
                if (arc!=null)
                {
                    // A nonzero AddressBase means a base value was already chosen for this op.
                    // Only an alive register holding exactly that value is accepted; if none is
                    // found, the search falls through to gp or to a full address load.
                    if (op.AddressBase != 0)
                    {
                        var reg_alive = arc.BS_FindConst(op.AddressBase);
                        if (reg_alive != null)
                        {
                            operand = "x" + reg_alive.Xi;
                            address = reg_alive.Value;
                        }
                    }
                    else
                    {
                        var reg_alive_prev = (AliveRegionForRegisterUsed)null;
                        var reg_alive_next = (AliveRegionForRegisterUsed)null;
                        var id_reg_alive_prev = -1;
                        var id_reg_alive_next = -1;
                        // BS_FindConstSpan returns the neighbouring entries around op.Address in
                        // arc.RegUsed_Cons. Both directions are then scanned outward from those
                        // indices, because the nearest entry may be one that has to be skipped.
                        if (arc.BS_FindConstSpan(op.Address, 2048, out reg_alive_prev, out id_reg_alive_prev, out reg_alive_next, out id_reg_alive_next))
                        {
                            for (; id_reg_alive_prev >= 0; id_reg_alive_prev--)
                            {
                                reg_alive_prev = arc.RegUsed_Cons[id_reg_alive_prev];
                                // A register whose alive region ends at this very thumb, or at its
                                // parent ladder unit, is skipped, so a base whose constant
                                // lifetime closes here is never chosen.
                                if (reg_alive_prev.EndRegion?.EndThumb != null && (reg_alive_prev.EndRegion.EndThumb == thumb || reg_alive_prev.EndRegion.EndThumb == thumb_parent)) continue;
                                // S is the displacement the load or store must encode; RISC-V
                                // loads and stores take a signed 12-bit immediate, -2048..2047.
                                // Example: op.Address 0x20001010 with a register holding
                                // 0x20001000 gives S = 16, so the access becomes [xN, #16].
                                var S = (int)(op.Address - reg_alive_prev.Value);
                                // Below -2048 the backward scan stops with no match. A value above
                                // 2047 only moves the scan on to the next lower index.
                                if (S < -2048) break;
                                if (S <= 2047)
                                {
                                    address = reg_alive_prev.Value;
                                    operand = "x" + reg_alive_prev.Xi;
                                    break;
                                }
                            }
                            // The forward scan runs only when the backward scan found nothing and
                            // a next index exists (-1 means none). It follows the same rules, but
                            // stops once S exceeds 2047.
                            if (string.IsNullOrEmpty(operand) && id_reg_alive_next >= 0)
                            {
                                for (; id_reg_alive_next < arc.RegUsed_Cons.Count; id_reg_alive_next++)
                                {
                                    reg_alive_next = arc.RegUsed_Cons[id_reg_alive_next];
                                    if (reg_alive_next.EndRegion?.EndThumb != null && (reg_alive_next.EndRegion.EndThumb == thumb || reg_alive_next.EndRegion.EndThumb == thumb_parent)) continue;
                                    var S = (int)(op.Address - reg_alive_next.Value);
                                    if (S > 2047) break;
                                    if (S >= -2048)
                                    {
                                        address = reg_alive_next.Value;
                                        operand = "x" + reg_alive_next.Xi;
                                        break;
                                    }
                                }
                            }
                        }
                        // Storing the chosen base in AddressBase means any later normalization of
                        // the same op uses the exact-match lookup instead of the span search.
                        if (!string.IsNullOrEmpty(operand))
                        {
                            op.AddressBase = address;
                        }
                    }
                }
                // gp is used only when no alive register was found and GP_CanFetch accepts the
                // address; the offset is then op.Address - GP.
                if (string.IsNullOrEmpty(operand) && GP_CanFetch(op, op.Address))
                {
                    operand = "gp"; address = GP;
                }
                // As a last resort, a MOV of the full address into op.Register is normalized
                // recursively, so the MOV case picks the shortest sequence. That register then
                // becomes the base with offset 0, because address equals op.Address.
                if (string.IsNullOrEmpty(operand))
                {
                    var _thumb = new DAThumb(Enum_DAThumb.MOV);
                    _thumb.Operands.Add(op.Register);
                    _thumb.Operands.Add("#" + op.Address);
                    NormalizeThumb2RV32(_thumb, null, arc);
                    operand = TranslateThumbOperand2RV32(op.Register);
                    address = op.Address;
                }
                // The type tests run in this order and the first match wins. A DALoadMemorySi is
                // always loaded with FLW into its LoadRegister, whatever its size.
                if (op is DALoadMemorySi)
                {
                    var opl = (DALoadMemorySi)op;
                    // si is computed in unsigned arithmetic and then cast, so an address below the
                    // base still gives the correct negative offset. Example: base 0x1000 and
                    // address 0x0FFC give -4.
                    var si = (int)(opl.Address - address);
                    var op0 = TranslateThumbOperand2RV32(opl.LoadRegister);
                    var code = Enum_DARV32Inst.FLW;
                    insts.Add(CreateRV32(code, op0, string.Format("[{0}, #{1}]", operand, si)));
                }
                else if (op is DALoadAndSaveMemory)
                {
                    var opl = (DALoadAndSaveMemory)op;
                    var si = (int)(opl.Address - address);
                    var op0 = TranslateThumbOperand2RV32(opl.SaveRegister);
                    var op1 = TranslateThumbOperand2RV32(opl.LoadRegister);
                    var code_sa = Enum_DARV32Inst.SW;
                    var code_lo = Enum_DARV32Inst.LW;
                    // Width mapping: the default is word (SW/LW). B and H load zero-extended (LBU,
                    // LHU), SB and SH load sign-extended (LB, LH). Stores differ only by width,
                    // not by sign.
                    switch (opl.EnumSize)
                    {
                        case Enum_DAThumb_Size.B: code_sa = Enum_DARV32Inst.SB; code_lo = Enum_DARV32Inst.LBU; break;
                        case Enum_DAThumb_Size.SB: code_sa = Enum_DARV32Inst.SB; code_lo = Enum_DARV32Inst.LB; break;
                        case Enum_DAThumb_Size.H: code_sa = Enum_DARV32Inst.SH; code_lo = Enum_DARV32Inst.LHU; break;
                        case Enum_DAThumb_Size.SH: code_sa = Enum_DARV32Inst.SH; code_lo = Enum_DARV32Inst.LH; break;
                    }
                    // The load into LoadRegister is emitted before the store of SaveRegister. Both
                    // use the same [operand, #si] slot, so the old memory value is read before it
                    // is overwritten.
                    insts.Add(CreateRV32(code_lo, op1, string.Format("[{0}, #{1}]", operand, si)));
                    insts.Add(CreateRV32(code_sa, op0, string.Format("[{0}, #{1}]", operand, si)));
                }
                else if (op is DASaveMemory)
                {
                    var opl = (DASaveMemory)op;
                    var si = (int)(opl.Address - address);
                    var op0 = TranslateThumbOperand2RV32(opl.ValueRegistor);
                    var code = Enum_DARV32Inst.SW;
                    // When the translated value register is a float ABI name, the store is FSW
                    // regardless of EnumSize. Otherwise byte sizes give SB, halfword sizes give
                    // SH, and everything else gives SW.
                    if (DARV32Inst.F_ABI_Names.ContainsKey(op0)) code = Enum_DARV32Inst.FSW;
                    else switch (opl.EnumSize)
                        {
                            case Enum_DAThumb_Size.B: case Enum_DAThumb_Size.SB: code = Enum_DARV32Inst.SB; break;
                            case Enum_DAThumb_Size.H: case Enum_DAThumb_Size.SH: code = Enum_DARV32Inst.SH; break;
                        }
                    insts.Add(CreateRV32(code, op0, string.Format("[{0}, #{1}]", operand, si)));
                }
                else if (op is DALoadMemory)
                {
                    // Plain loads use the same width table as the load half of
                    // DALoadAndSaveMemory; there is no float-register check here.
                    var opl = (DALoadMemory)op;
                    var si = (int)(opl.Address - address);
                    var op0 = TranslateThumbOperand2RV32(opl.Register);
                    var code = Enum_DARV32Inst.LW;
                    switch (opl.EnumSize)
                    {
                        case Enum_DAThumb_Size.B: code = Enum_DARV32Inst.LBU; break;
                        case Enum_DAThumb_Size.SB: code = Enum_DARV32Inst.LB; break;
                        case Enum_DAThumb_Size.H: code = Enum_DARV32Inst.LHU; break;
                        case Enum_DAThumb_Size.SH: code = Enum_DARV32Inst.LH; break;
                    }
                    insts.Add(CreateRV32(code, op0, string.Format("[{0}, #{1}]", operand, si)));
                }
            }
            else if (thumb is DALoadLocal)
            {
                // Local-variable ops are lowered through exectx into ordinary stack thumbs. These
                // are normalized recursively with the same arc, so stack accesses go through the
                // memory and MOV cases of this method.
                var opl = (DALoadLocal)thumb;
                var addr_loc = 0;
                var size = opl.GetEnumSize();
                var thumbs = new List<DAThumb>();
                // TryGetValue leaves addr_loc at 0 when the local has no recorded offset, so an
                // unknown local is addressed at offset 0 rather than raising an error.
                exectx.LocalOffsets.TryGetValue(opl.Local, out addr_loc);
                // Spi is passed negated to StackLoad; how it combines with the offset is up to
                // exectx.
                exectx.StackLoad(thumbs, opl.Register, addr_loc, -opl.Spi, size, Enum_DAThumb_Condition.None);
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DASaveLocal)
            {
                var op = (DASaveLocal)thumb;
                var addr_loc = 0;
                var size = op.GetEnumSize();
                var thumbs = new List<DAThumb>();
                exectx.LocalOffsets.TryGetValue(op.Local, out addr_loc);
                exectx.StackSave(thumbs, op.Register, addr_loc, -op.Spi, size, Enum_DAThumb_Condition.None);
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DALoadLocalAddress)
            {
                var op = (DALoadLocalAddress)thumb;
                var addr_loc = 0;
                var thumbs = new List<DAThumb>();
                exectx.LocalOffsets.TryGetValue(op.Local, out addr_loc);
                exectx.StackAddress(thumbs, op.Register, addr_loc, -op.Spi);
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DALoadLocalST)
            {
                // The ST variants carry their own LocalOffset and skip the LocalOffsets lookup.
                // Otherwise they are lowered exactly like the named-local ops above.
                var op = (DALoadLocalST)thumb;
                var size = op.GetEnumSize();
                var thumbs = new List<DAThumb>();
                exectx.StackLoad(thumbs, op.Register, op.LocalOffset, -op.Spi, size, Enum_DAThumb_Condition.None);
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DASaveLocalST)
            {
                var op = (DASaveLocalST)thumb;
                var size = op.GetEnumSize();
                var thumbs = new List<DAThumb>();
                exectx.StackSave(thumbs, op.Register, op.LocalOffset, -op.Spi, size, Enum_DAThumb_Condition.None);
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DALoadLocalSTAddress)
            {
                var op = (DALoadLocalSTAddress)thumb;
                var thumbs = new List<DAThumb>();
                exectx.StackAddress(thumbs, op.Register, op.LocalOffset, -op.Spi);
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DALoadArgument)
            {
                // All argument ops share one offset formula: the argument's slot from argctx, plus
                // the local-variable area, plus 4 bytes per callee-saved register. Example: slot
                // 8, LocalSize 16 and 3 registers in regs_keepbycallee give 8 + 16 + 12 = 36.
                var op = (DALoadArgument)thumb;
                var addr_arg = 0;
                var size = op.GetEnumSize();
                var thumbs = new List<DAThumb>();
                argctx.Offsets.TryGetValue(op.Argument, out addr_arg);
                addr_arg += exectx.LocalSize;                                        // 函数头：临时变量
                addr_arg += regs_keepbycallee.Count() * 4;                           // 函数头：未保存寄存器恢复区
                // For special-use arguments (timers and counters), the stack slot holds an index
                // into a value area, not the value itself. spv selects the area: timers use _vtp
                // for BOOL stores and _vsp otherwise; counters use _vbp for BOOL stores and _vlp
                // otherwise.
                if (op.Argument.SpUse != Enum_LadArgSpecialUse.None)
                {
                    var spv = Enum_IValBaseType._vbp;
                    switch (op.Argument.SpUse)
                    {
                        // 计时器：这个版本是静态定义的计时器指针，地址是防止出错而增添的垃圾数据，应当替换为软件的动态内存的地址。
                        case Enum_LadArgSpecialUse.Timer100ms:
                        case Enum_LadArgSpecialUse.Timer10ms:
                        case Enum_LadArgSpecialUse.Timer1ms:
                            if (op.Store?.Dat?.E == Enum_IValDataType.BOOL) spv = Enum_IValBaseType._vtp;
                            else spv = Enum_IValBaseType._vsp;
                            break;
                        // 计数器：实现方法与计时器相同。
                        case Enum_LadArgSpecialUse.CounterWord:
                        case Enum_LadArgSpecialUse.CounterDword:
                            if (op.Store?.Dat?.E == Enum_IValDataType.BOOL) spv = Enum_IValBaseType._vbp;
                            else spv = Enum_IValBaseType._vlp;
                            break;
                    }
                    // The area base comes from the value map. Only the _vlp area for CounterDword
                    // is taken at GetAddress(200); every other case uses GetAddress(0). If the
                    // area is missing, addr stays 0 and this load emits no thumbs at all.
                    var addr_vr = App.DAS.ValueMap.GetAddress(spv) as DAValueAddress;
                    var addr = (uint)0;
                    if (addr_vr != null)
                    {
                        if (spv == Enum_IValBaseType._vlp)
                        {
                            if (op.Argument.SpUse == Enum_LadArgSpecialUse.CounterDword) addr = addr_vr.GetAddress(200);
                            else addr = addr_vr.GetAddress(0);
                        }
                        else addr = addr_vr.GetAddress(0);
                    }
                    if (addr != 0)
                    {
                        // Emitted sequence: Aux = area base; Register = index from the stack slot;
                        // for CounterDword in _vlp, subtract 200 to match the base taken at 200;
                        // scale by the element span; Aux += Register; then load through [Aux].
                        // Example: index 5 with span 2 gives Register = 10 and Aux = base + 10.
                        var _th = new DAThumb(Enum_DAThumb.MOV);
                        _th.Operands.Add(op.AuxRegister);
                        _th.Operands.Add(string.Format("#{0}", addr));
                        thumbs.Add(_th);
                        exectx.StackLoad(thumbs, op.Register, addr_arg, -op.Spi, size, Enum_DAThumb_Condition.None);
                        var sp_size = DAValueAddress.GetAddressSpan(op.Store.Dat);
                        if (op.Argument.SpUse == Enum_LadArgSpecialUse.CounterDword && spv == Enum_IValBaseType._vlp)
                        {
                            _th = new DAThumb(Enum_DAThumb.SUB);
                            _th.Operands.Add(op.Register);
                            _th.Operands.Add("#200");
                            thumbs.Add(_th);
                        }
                        // The shift is 2 for a span of 4 and 1 for any other span above 1. A span
                        // of 1 needs no scaling.
                        if (sp_size > 1)
                        {
                            _th = new DAThumb(Enum_DAThumb.LSL);
                            _th.Operands.Add(op.Register);
                            _th.Operands.Add(op.Register);
                            _th.Operands.Add(string.Format("#{0}", (sp_size == 4) ? 2 : 1));
                            thumbs.Add(_th);
                        }
                        _th = new DAThumb(Enum_DAThumb.ADD);
                        _th.Operands.Add(op.AuxRegister);
                        _th.Operands.Add(op.Register);
                        thumbs.Add(_th);

                        // Width of the final access: BOOL elements are bytes when the device
                        // reports IsRT1061 and words otherwise, including when no device is set.
                        // CounterDword elements are words, and all others are halfwords.
                        var design = App.MC.Pro.Device;
                        if (op.Store.Dat.E == Enum_IValDataType.BOOL)
                        {
                            if (design != null && design.IsRT1061) size = Enum_DAThumb_Size.B;
                            else size = Enum_DAThumb_Size.Default;
                        }
                        else if (op.Argument.SpUse == Enum_LadArgSpecialUse.CounterDword) { size = Enum_DAThumb_Size.Default; }
                        else size = Enum_DAThumb_Size.H;
                        _th = new DAThumb(Enum_DAThumb.LDR, size);
                        _th.Operands.Add(op.Register);
                        _th.Operands.Add("[" + op.AuxRegister + "]");
                        thumbs.Add(_th);
                    }
                }
                else if (op.Argument.IsRealize)
                {
                    // For a realized argument, the stack slot holds an address. It is loaded,
                    // optionally adjusted by the array index, then dereferenced with a width taken
                    // from the argument's SizeOf (1 gives byte, 2 gives halfword, anything else
                    // gives word).
                    var reg = op.Register;
                    var reg_aux = op.AuxRegister;
                    // A destination whose name starts with "s" is not used to hold the address.
                    // The pointer and index are built in AuxRegister and AuxRegister2 instead, and
                    // only the final LDR writes op.Register.
                    if (reg.StartsWith("s"))
                    {
                        reg = op.AuxRegister;
                        reg_aux = op.AuxRegister2;
                    }
                    exectx.StackLoad(thumbs, reg, addr_arg, -op.Spi, size, Enum_DAThumb_Condition.None);
                    if (op.Store.IsArrayIndex)
                    {
                        DALadBlock.BuildThumbArrayIndex(thumbs, exectx, op.Store, reg, reg_aux);
                    }
                    var si = (op.Argument).Dat.SizeOf;
                    switch (si)
                    {
                        case 1: size = Enum_DAThumb_Size.B; break;
                        case 2: size = Enum_DAThumb_Size.H; break;
                        default: size = Enum_DAThumb_Size.Default; break;
                    }
                    var _th = new DAThumb(Enum_DAThumb.LDR, size);
                    _th.Operands.Add(op.Register);
                    _th.Operands.Add(string.Format("[{0}]", reg));
                    thumbs.Add(_th);
                }
                else exectx.StackLoad(thumbs, op.Register, addr_arg, -op.Spi, size, Enum_DAThumb_Condition.None);
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DASaveArgument)
            {
                // Saving mirrors loading, except that op.Register holds the value to store. The
                // index or pointer is therefore built in AuxRegister, and the area base in
                // AuxRegister2.
                var op = (DASaveArgument)thumb;
                var addr_arg = 0;
                var size = op.GetEnumSize();
                var thumbs = new List<DAThumb>();
                argctx.Offsets.TryGetValue(op.Argument, out addr_arg);
                addr_arg += exectx.LocalSize;                                        // 函数头：临时变量
                addr_arg += regs_keepbycallee.Count() * 4;                           // 函数头：未保存寄存器恢复区
                if (op.Argument.SpUse != Enum_LadArgSpecialUse.None)
                {
                    var spv = Enum_IValBaseType._vbp;
                    switch (op.Argument.SpUse)
                    {
                        // 计时器：这个版本是静态定义的计时器指针，地址是防止出错而增添的垃圾数据，应当替换为软件的动态内存的地址。
                        case Enum_LadArgSpecialUse.Timer100ms:
                        case Enum_LadArgSpecialUse.Timer10ms:
                        case Enum_LadArgSpecialUse.Timer1ms:
                            if (op.Store?.Dat?.E == Enum_IValDataType.BOOL) spv = Enum_IValBaseType._vtp;
                            else spv = Enum_IValBaseType._vsp;
                            break;
                        // 计数器：实现方法与计时器相同。
                        case Enum_LadArgSpecialUse.CounterWord:
                        case Enum_LadArgSpecialUse.CounterDword:
                            if (op.Store?.Dat?.E == Enum_IValDataType.BOOL) spv = Enum_IValBaseType._vbp;
                            else spv = Enum_IValBaseType._vlp;
                            break;
                    }
                    // Unlike the load case, the stack slot is read into AuxRegister before the
                    // area address is known, so this load is emitted even when addr turns out to
                    // be 0.
                    exectx.StackLoad(thumbs, op.AuxRegister, addr_arg, -op.Spi, size, Enum_DAThumb_Condition.None);
                    var addr_vr = App.DAS.ValueMap.GetAddress(spv) as DAValueAddress;
                    var addr = (uint)0;
                    if (addr_vr != null)
                    {
                        if (spv == Enum_IValBaseType._vlp)
                        {
                            if (op.Argument.SpUse == Enum_LadArgSpecialUse.CounterDword) addr = addr_vr.GetAddress(200);
                            else addr = addr_vr.GetAddress(0);
                        }
                        else addr = addr_vr.GetAddress(0);
                    }
                    if (addr != 0)
                    {
                        var _th = new DAThumb(Enum_DAThumb.MOV);
                        _th.Operands.Add(op.AuxRegister2);
                        _th.Operands.Add(string.Format("#{0}", addr));
                        thumbs.Add(_th);
                        var sp_size = DAValueAddress.GetAddressSpan(op.Store.Dat);
                        if (op.Argument.SpUse == Enum_LadArgSpecialUse.CounterDword && spv == Enum_IValBaseType._vlp)
                        {
                            _th = new DAThumb(Enum_DAThumb.SUB);
                            _th.Operands.Add(op.AuxRegister);
                            _th.Operands.Add("#200");
                            thumbs.Add(_th);
                        }
                        if (sp_size > 1)
                        {
                            _th = new DAThumb(Enum_DAThumb.LSL);
                            _th.Operands.Add(op.AuxRegister);
                            _th.Operands.Add(op.AuxRegister);
                            _th.Operands.Add(string.Format("#{0}", (sp_size == 4) ? 2 : 1));
                            thumbs.Add(_th);
                        }
                        _th = new DAThumb(Enum_DAThumb.ADD);
                        _th.Operands.Add(op.AuxRegister2);
                        _th.Operands.Add(op.AuxRegister);
                        thumbs.Add(_th);

                        var design = App.MC.Pro.Device;
                        if (op.Store.Dat.E == Enum_IValDataType.BOOL)
                        {
                            if (design != null && design.IsRT1061) size = Enum_DAThumb_Size.B;
                            else size = Enum_DAThumb_Size.Default;
                        }
                        else if (op.Argument.SpUse == Enum_LadArgSpecialUse.CounterDword) { size = Enum_DAThumb_Size.Default; }
                        else size = Enum_DAThumb_Size.H;
                        // The width rule is the same as on the load side. The value in op.Register
                        // is stored to [AuxRegister2], which holds area base + scaled index.
                        _th = new DAThumb(Enum_DAThumb.STR, size);
                        _th.Operands.Add(op.Register);
                        _th.Operands.Add("[" + op.AuxRegister2 + "]");
                        thumbs.Add(_th);
                    }
                }
                else if (!op.Argument.IsRealize) exectx.StackSave(thumbs, op.Register, addr_arg, -op.Spi, size, Enum_DAThumb_Condition.None);
                else
                {
                    // A realized argument is written through the pointer held in its slot, loaded
                    // into AuxRegister and adjusted by any array index. A non-realized argument is
                    // written straight back to its own slot.
                    exectx.StackLoad(thumbs, op.AuxRegister, addr_arg, -op.Spi, size, Enum_DAThumb_Condition.None);
                    if (op.Store.IsArrayIndex)
                    {
                        DALadBlock.BuildThumbArrayIndex(thumbs, exectx, op.Store, op.AuxRegister, op.AuxRegister2);
                    }
                    var si = (op.Argument).Dat.SizeOf;
                    switch (si)
                    {
                        case 1: size = Enum_DAThumb_Size.B; break;
                        case 2: size = Enum_DAThumb_Size.H; break;
                        default: size = Enum_DAThumb_Size.Default; break;
                    }
                    var _th = new DAThumb(Enum_DAThumb.STR, size);
                    _th.Operands.Add(op.Register);
                    _th.Operands.Add(string.Format("[{0}]", op.AuxRegister));
                    thumbs.Add(_th);
                }
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DALoadArgumentAddress)
            {
                // Address-of forms leave an address in op.Register without reading memory through
                // it. For special-use arguments this is the scaled element address, for ordinary
                // ones the slot address, and for realized ones the stored pointer plus any array
                // index.
                var op = (DALoadArgumentAddress)thumb;
                var addr_arg = 0;
                var thumbs = new List<DAThumb>();
                argctx.Offsets.TryGetValue(op.Argument, out addr_arg);
                addr_arg += exectx.LocalSize;                                        // 函数头：临时变量
                addr_arg += regs_keepbycallee.Count() * 4;                           // 函数头：未保存寄存器恢复区
                if (op.Argument.SpUse != Enum_LadArgSpecialUse.None)
                {
                    var spv = Enum_IValBaseType._vbp;
                    switch (op.Argument.SpUse)
                    {
                        // 计时器：这个版本是静态定义的计时器指针，地址是防止出错而增添的垃圾数据，应当替换为软件的动态内存的地址。
                        case Enum_LadArgSpecialUse.Timer100ms:
                        case Enum_LadArgSpecialUse.Timer10ms:
                        case Enum_LadArgSpecialUse.Timer1ms:
                            if (op.Store?.Dat?.E == Enum_IValDataType.BOOL) spv = Enum_IValBaseType._vtp;
                            else spv = Enum_IValBaseType._vsp;
                            break;
                        // 计数器：实现方法与计时器相同。
                        case Enum_LadArgSpecialUse.CounterWord:
                        case Enum_LadArgSpecialUse.CounterDword:
                            if (op.Store?.Dat?.E == Enum_IValDataType.BOOL) spv = Enum_IValBaseType._vbp;
                            else spv = Enum_IValBaseType._vlp;
                            break;
                    }
                    // This StackLoad call passes no size or condition, unlike those in the load
                    // and save cases, so StackLoad's defaults apply.
                    exectx.StackLoad(thumbs, op.Register, addr_arg, -op.Spi);
                    var addr_vr = App.DAS.ValueMap.GetAddress(spv) as DAValueAddress;
                    var addr = (uint)0;
                    if (addr_vr != null)
                    {
                        if (spv == Enum_IValBaseType._vlp)
                        {
                            if (op.Argument.SpUse == Enum_LadArgSpecialUse.CounterDword) addr = addr_vr.GetAddress(200);
                            else addr = addr_vr.GetAddress(0);
                        }
                        else addr = addr_vr.GetAddress(0);
                    }
                    if (addr != 0)
                    {
                        var _th = new DAThumb(Enum_DAThumb.MOV);
                        _th.Operands.Add(op.AuxRegister);
                        _th.Operands.Add(string.Format("#{0}", addr));
                        thumbs.Add(_th);
                        var sp_size = DAValueAddress.GetAddressSpan(op.Store.Dat);
                        if (op.Argument.SpUse == Enum_LadArgSpecialUse.CounterDword && spv == Enum_IValBaseType._vlp)
                        {
                            _th = new DAThumb(Enum_DAThumb.SUB);
                            _th.Operands.Add(op.Register);
                            _th.Operands.Add("#200");
                            thumbs.Add(_th);
                        }
                        if (sp_size > 1)
                        {
                            _th = new DAThumb(Enum_DAThumb.LSL);
                            _th.Operands.Add(op.Register);
                            _th.Operands.Add(op.Register);
                            _th.Operands.Add(string.Format("#{0}", (sp_size == 4) ? 2 : 1));
                            thumbs.Add(_th);
                        }
                        // Ending with Register += AuxRegister leaves the element address in
                        // op.Register, the register the caller asked for.
                        _th = new DAThumb(Enum_DAThumb.ADD);
                        _th.Operands.Add(op.Register);
                        _th.Operands.Add(op.AuxRegister);
                        thumbs.Add(_th);
                    }
                }
                else if (!op.Argument.IsRealize) exectx.StackAddress(thumbs, op.Register, addr_arg, -op.Spi);
                else
                {
                    exectx.StackLoad(thumbs, op.Register, addr_arg, -op.Spi);
                    if (op.Store.IsArrayIndex)
                    {
                        DALadBlock.BuildThumbArrayIndex(thumbs, exectx, op.Store, op.Register, op.AuxRegister);
                    }
                }
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DALoadArgumentIndex)
            {
                // Loads the argument's stack value and adds Delta as an immediate. A negative
                // Delta becomes a SUB of its magnitude, and zero adds nothing. Example: Delta -4
                // gives SUB Register, #4.
                var op = (DALoadArgumentIndex)thumb;
                var addr_arg = 0;
                var thumbs = new List<DAThumb>();
                argctx.Offsets.TryGetValue(op.Argument, out addr_arg);
                addr_arg += exectx.LocalSize;                                        // 函数头：临时变量
                addr_arg += regs_keepbycallee.Count() * 4;                           // 函数头：未保存寄存器恢复区
                var size = op.GetEnumSize();
                exectx.StackLoad(thumbs, op.Register, addr_arg, -op.Spi, size, Enum_DAThumb_Condition.None);
                if (op.Delta > 0)
                {
                    var _th = new DAThumb(Enum_DAThumb.ADD);
                    _th.Operands.Add(op.Register);
                    _th.Operands.Add(string.Format("#{0}", op.Delta));
                    thumbs.Add(_th);
                }
                else if (op.Delta < 0)
                {
                    var _th = new DAThumb(Enum_DAThumb.SUB);
                    _th.Operands.Add(op.Register);
                    _th.Operands.Add(string.Format("#{0}", -op.Delta));
                    thumbs.Add(_th);
                }
                foreach (var _thumb in thumbs) NormalizeThumb2RV32(_thumb, null, arc);
            }
            else if (thumb is DAFromSTB && ((DAFromSTB)thumb).Prog != null)
            {
                // A nested program is normalized with no arc of its own. While it runs, the
                // current arc is kept in arc_stb_out, so the const-zone lookups in the
                // MOV_*_ADDRESS cases can fall back to it. The previous value is restored
                // afterwards so that nesting unwinds correctly. Memory ops inside the nested
                // program skip the alive-register search because their arc is null.
                var op = (DAFromSTB)thumb;
                var stb = this.arc_stb_out;
                this.arc_stb_out = arc;
                this.NormalizeThumb2RV32(op.Prog);
                this.arc_stb_out = stb;
            }
            else if (thumb is DAFromLadUnit)
            {
                var op = (DAFromLadUnit)thumb;
                // When enabled, constant folding runs on the unit before its thumbs are
                // translated. Each child is normalized with the unit as parent, so the
                // end-of-region check in the memory case can match it.
                if (ConstFolding) this.const_folding.Exec(op);
                foreach (var _thumb in op.ArmThumbs) NormalizeThumb2RV32(_thumb, op, arc);
            }
            else
            {
                if (thumb is DANamedInst)
                {
                    var op = (DANamedInst)(thumb);
                    // Rewrites "sltu r, r, #1" (r becomes 1 when it was 0, otherwise 0) as an XOR
                    // with a register holding 1; this gives the same result when r holds 0 or 1.
                    // It applies only when GetRegBitInMask returns 8 to 15 and arc has an alive
                    // register with constant 1 marked Xor_1.
                    if (op.Name == "sltu" && op.Operands.Count == 3 && op.Operands[0] == op.Operands[1] && op.Operands[2] == "#1")
                    {
                        var ri = this.GetRegBitInMask(op.Operands[0]);
                        if (ri >= 8 && ri <= 15)
                        {
                            var arc_alive_val = arc?.BS_FindConst(1);
                            if (arc_alive_val?.HowToUse == HowToUseRegister.Xor_1)
                            {
                                var _op1 = this.TranslateThumbOperand2RV32(op.Operands[0]);
                                var _op2 = "x" + arc_alive_val.Xi;
                                this.insts.Add(this.CreateRV32(Enum_DARV32Inst.XOR, _op1, _op2));
                                return;
                            }
                        }
                    }
                    // This named pseudo becomes a DARV32_MOV_CENTER_ADDRESS_OF_CZ with
                    // TargetAddress 0 into the translated destination, and the method returns at
                    // once.
                    if (op.Name == "MOV_CENTER_ADDRESS_OF_CONST_ZONE")
                    {
                        var _inst = new DARV32_MOV_CENTER_ADDRESS_OF_CZ();
                        _inst.RD = this.TranslateThumbOperand2RV32(op.Operands[0]);
                        _inst.TargetAddress = 0;
                        this.insts.Add(_inst);
                        return;
                    }
                    // Any other name is upper-cased and must parse as an Enum_DARV32Inst. An
                    // unknown name throws; the catch logs it, and that thumb contributes no
                    // instruction.
                    if (Enum.TryParse(op.Name.ToUpper(), out Enum_DARV32Inst code_inst)) this.insts.Add(this.TranslateThumb2RV32(code_inst, op));
                    else throw new Exception(string.Format("无效的RISCV32指令：{0}", op.Name));
                }
                // Opcode dispatch: each case appends the RV32 instructions for one thumb opcode.
                // An opcode with no matching case, or with an empty one, emits nothing.
                switch (thumb.E)
                {
                    // NOP - 空指令
                    case Enum_DAThumb.NOP:
                        this.insts.Add(this.TranslateThumb2RV32(Enum_DARV32Inst.NOP, thumb));
                        break;

                    // LABEL - 标签（转换为LABEL伪指令，不生成机器码）
                    case Enum_DAThumb.LABEL:
                        this.insts.Add(this.TranslateThumb2RV32(Enum_DARV32Inst.LABEL, thumb));
                        break;

                    // PUSH - 压栈
                    case Enum_DAThumb.PUSH:
                        // The flag tells TranslateThumbOperand2RV32 that push operands are being
                        // translated; it is set back to None at the end of the case.
                        this._tranOperandRV32_Flag = TranOperandRV32_Flag.Translating_PUSH;
                        if (thumb.Operands.Count >= 1)
                        {
                            var operand = thumb.Operands[0].Trim();
                            
                            // 多寄存器压栈：{x1, x2, x3}
                            if (operand.StartsWith("{") && operand.EndsWith("}"))
                            {
                                // The braces are stripped and the list is split on commas. The
                                // stack pointer is lowered once by 4 bytes per register, then
                                // register i is stored at sp + 4*i. Example: {a, b, c} gives sub
                                // sp, sp, #12 and stores c at 8, b at 4 and a at 0, so the first
                                // listed register ends up at the lowest address.
                                operand = operand.SafeSub(1, operand.Length - 2);
                                var regs = operand.Split(',');
                                
                                // 先减少栈指针
                                this.insts.Add(this.CreateRV32(Enum_DARV32Inst.SUB, "sp", "sp", "#" + (regs.Length * 4)));
                                
                                // 从最后一个寄存器开始压栈
                                for (int i = regs.Length - 1; i >= 0; i--)
                                {
                                    var reg = this.TranslateThumbOperand2RV32(regs[i]);
                                    var offset = string.Format("[sp, #{0}]", i * 4);
                                    var code = Enum_DARV32Inst.SW;
                                    if (DARV32Inst.F_ABI_Names.ContainsKey(reg)) code = Enum_DARV32Inst.FSW;
                                    this.insts.Add(this.CreateRV32(code, reg, offset));
                                }
                            }
                            else
                            {
                                // 单寄存器压栈
                                var reg = this.TranslateThumbOperand2RV32(operand);
                                var code = Enum_DARV32Inst.SW;
                                if (DARV32Inst.F_ABI_Names.ContainsKey(reg)) code = Enum_DARV32Inst.FSW;
                                
                                // push reg = sub sp, sp, #4; sw reg, [sp]
                                this.insts.Add(this.CreateRV32(Enum_DARV32Inst.SUB, "sp", "sp", "#4"));
                                // A single push lowers sp by 4 first, then stores the register at
                                // [sp, #0]. A float ABI register uses FSW, as in the list form.
                                this.insts.Add(this.CreateRV32(code, reg, "[sp, #0]"));
                            }
                        }
                        this._tranOperandRV32_Flag = TranOperandRV32_Flag.None;
                        break;

                    // POP - 退栈
                    case Enum_DAThumb.POP:
                        this._tranOperandRV32_Flag = TranOperandRV32_Flag.Translating_POP;
                        if (thumb.Operands.Count >= 1)
                        {
                            var operand = thumb.Operands[0].Trim();
                            
                            // 多寄存器退栈：{x1, x2, x3}
                            if (operand.StartsWith("{") && operand.EndsWith("}"))
                            {
                                // Pop reads the slots in list order from sp + 4*i, the same layout
                                // the multi-register push writes, then raises sp once by 4 bytes
                                // per register.
                                operand = operand.SafeSub(1, operand.Length - 2);
                                var regs = operand.Split(',');
                                var includes_ra = false;
                                
                                // 按顺序出栈
                                for (int i = 0; i < regs.Length; i++)
                                {
                                    var reg = this.TranslateThumbOperand2RV32(regs[i].Trim());
                                    var offset = string.Format("[sp, #{0}]", i * 4);
                                    var code = Enum_DARV32Inst.LW;
                                    if (DARV32Inst.F_ABI_Names.ContainsKey(reg)) code = Enum_DARV32Inst.FLW;
                                    this.insts.Add(this.CreateRV32(code, reg, offset));

                                    // A listed "pc" that translates to ra marks the pop as a
                                    // function return, so RET is emitted after sp has been
                                    // restored.
                                    includes_ra |= (regs[i].Trim() == "pc" && reg == "ra");
                                }
                                
                                // 调整栈指针
                                this.insts.Add(this.CreateRV32(Enum_DARV32Inst.ADD, "sp", "sp", "#" + (regs.Length * 4)));
                                if (includes_ra) this.insts.Add(this.CreateRV32(Enum_DARV32Inst.RET));
                            }
                            else
                            {
                                // 单寄存器退栈
                                var is_pc = operand == "pc";
                                // A single popped pc likewise loads ra and restores sp before the
                                // RET is emitted.
                                var reg = this.TranslateThumbOperand2RV32(operand);
                                var code = Enum_DARV32Inst.LW;
                                if (DARV32Inst.F_ABI_Names.ContainsKey(reg)) code = Enum_DARV32Inst.FLW;
                                
                                // pop reg = lw reg, [sp]; add sp, sp, #4
                                this.insts.Add(this.CreateRV32(code, reg, "[sp, #0]"));
                                this.insts.Add(this.CreateRV32(Enum_DARV32Inst.ADD, "sp", "sp", "#4"));
                                if (is_pc) this.insts.Add(this.CreateRV32(Enum_DARV32Inst.RET));
                            }
                        }
                        this._tranOperandRV32_Flag = TranOperandRV32_Flag.None;
                        break;

                    // MOV - 移动数据
                    case Enum_DAThumb.MOV:
                        if (thumb.Operands.Count >= 2 && !string.IsNullOrEmpty(thumb.Operands[1]))
                        {
                            // An immediate source, with or without '#', is parsed as int first and
                            // then as uint, so values up to 0xFFFFFFFF are accepted. Both routes
                            // end with the same 32-bit pattern in addr_uint and leftint.
                            var op1 = thumb.Operands[1]; var leftint = 0; var addr_uint = (uint)0; var is_int = false;
                            if (op1.StartsWith("#")) op1 = op1.SafeSub(1);
                            if (int.TryParse(op1, out leftint)) { addr_uint = (uint)leftint; is_int = true; }
                            else if (uint.TryParse(op1, out addr_uint)) { is_int = true; }
                            if (is_int)
                            {
                                var op0 = this.TranslateThumbOperand2RV32(thumb.Operands[0]);
                                leftint = (int)addr_uint;
                                // Sequences are tried from cheapest to most general. Values in
                                // -32..31 go through the generic MOV translation.
                                if (leftint >= -32 && leftint <= 31)
                                {
                                    this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.MOV, thumb));
                                }
                                else if (leftint >= -131072 && leftint <= 126976 && (addr_uint & 0b111111111111) == 0)
                                {
                                    // A multiple of 4096 in -131072..126976 has leftint >> 12 in
                                    // -32..31 and is loaded with a single LUI. Example: 8192 gives
                                    // LUI #2.
                                    this.insts.Add(this.CreateRV32(Enum_DARV32Inst.LUI, this.TranslateThumbOperand2RV32(thumb.Operands[0]), "#" + (leftint >> 12)));
                                }
                                else
                                {
                                    // Next, an alive register that already holds exactly this
                                    // value is reused with a register move.
                                    var addr = arc?.BS_FindConst(addr_uint);
                                    if (addr != null)
                                    {
                                        this.insts.Add(this.CreateRV32(Enum_DARV32Inst.MOV, op0, "x" + addr.Xi
                                        ));
                                    }
                                    else if (((int)(addr_uint - this.GP)) is var ip && ip >= -131072 && ip <= 131071 && ip % 2 == 0)
                                    {
                                        // Next comes a gp-relative add: the difference from GP
                                        // must be even and within -131072..131071, and is emitted
                                        // as ADD op0, gp, #ip.
                                        this.insts.Add(this.CreateRV32(Enum_DARV32Inst.ADD, op0, "gp", "#" + ip));
                                    }
                                    else if ((addr_uint << 20) == 0)
                                    {
                                        // Shifting left by 20 keeps only the low 12 bits, so zero
                                        // here means a multiple of 4096 outside the narrower range
                                        // above; a LUI alone still loads it.
                                        this.insts.Add(this.CreateRV32(Enum_DARV32Inst.LUI, this.TranslateThumbOperand2RV32(thumb.Operands[0]), "#" + (leftint >> 12)));
                                    }
                                    else if (leftint >= -2048 && leftint <= 2047)
                                    {
                                        // A value that fits the 12-bit signed immediate is added
                                        // to x0. The original operand text is passed through as
                                        // the immediate.
                                        this.insts.Add(this.CreateRV32(Enum_DARV32Inst.ADD, op0, "x0", thumb.Operands[1]));
                                    }
                                    else
                                    {
                                        // Next, an alive register whose value lies within
                                        // -2048..2047 of the target gives ADD op0, xN, #delta.
                                        var addr2 = arc?.BS_FindConstSpan(addr_uint, 2048);
                                        var delta = 0;
                                        if (addr2 != null && ((delta = (int)(addr_uint - addr2.Value)) >= -2048 && delta <= 2047))
                                        {
                                            this.insts.Add(this.CreateRV32(Enum_DARV32Inst.ADD, op0, "x" + addr2.Xi, "#" + delta));
                                        }
                                        else
                                        {
                                            // Fallback is LUI + ADD. The 12-bit add is
                                            // sign-extended, so a low part above 2047 is made
                                            // negative by raising the upper part by 0x1000.
                                            // Example: 0x12345FFF splits into 0x12345000 and 4095,
                                            // which is adjusted to LUI #0x12346 and ADD #-1.
                                            var lui_value = (addr_uint & 0xfffff000) >> 0;
                                            var addi_value = (int)addr_uint - (int)lui_value;
                                            if (addi_value > 2047)
                                            {
                                                lui_value += 0x1000;
                                                addi_value -= 0x1000;
                                            }
                                            this.insts.Add(this.CreateRV32(Enum_DARV32Inst.LUI, op0, "#" + ((int)lui_value >> 12)));
                                            this.insts.Add(this.CreateRV32(Enum_DARV32Inst.ADD, op0, op0, "#" + addi_value));
                                        }
                                    }
                                }
                                // This break skips the generic MOV at the end of the case, which
                                // handles register sources.
                                break;
                            }
                            else if (thumb.Operands[1] == "r0")
                            {
                                // A non-numeric source spelled r0 is emitted as a move of #0 into
                                // the destination.
                                this.insts.Add(this.CreateRV32(Enum_DARV32Inst.MOV , this.TranslateThumbOperand2RV32(thumb.Operands[0]), "#0"));
                                break;
                            }
                        }
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.MOV, thumb));
                        break;

                    // MOV - 移动数据（赋值地址）
                    case Enum_DAThumb.MOV_CONST_ADDRESS:
                        {
                            // MOV_CONST_ADDRESS becomes a DARV32_MOV_CONST_ADDRESS pseudo.
                            // ConstValue holds the value's 32-bit pattern, parsed as int, then
                            // uint, then float (IEEE bits via BitConverter, e.g. 1.5 gives
                            // 0x3FC00000), and stays 0 if nothing parses.
                            var atc = new DARV32_MOV_CONST_ADDRESS();
                            if (thumb.Operands.Count >= 2)
                            {
                                var addrapp = thumb.Operands[1]; var leftint = 0; var addr_uint = (uint)0; var addr_float = 0f;
                                if (addrapp.StartsWith("#")) addrapp = addrapp.SafeSub(1);
                                atc.Operands.AddRange(thumb.Operands.Select(_op => TranslateThumbOperand2RV32(_op)));
                                atc.RD = atc.Operands[0];
                                atc.ConstValue = 0;
                                if (int.TryParse(addrapp, out leftint)) { atc.ConstValue = (uint)leftint; }
                                else if (uint.TryParse(addrapp, out addr_uint)) { atc.ConstValue = addr_uint; }
                                else if (float.TryParse(addrapp, out addr_float)) { atc.ConstValue = BitConverter.ToUInt32(BitConverter.GetBytes(addr_float), 0); }
                            }
                            // The register holding the const-zone centre is looked up in arc, then
                            // in the outer arc stored by DAFromSTB. If one is found, the pseudo
                            // locates the zone by ADDI from that register; otherwise its default
                            // locate mode is kept.
                            var alr_inst = arc?.FindCenterOfConstZone();
                            if (alr_inst == null && this.arc_stb_out != null) alr_inst = this.arc_stb_out.FindCenterOfConstZone();
                            if (alr_inst != null)
                            {
                                atc.CZ_LocateMode = DARV32_MOV_CZ_ADDRESS.HowToLocateCZ.RegInAliveRegion_ADDI;
                                atc.CZ_Addr_RS = "x" + alr_inst.Xi;
                            }
                            this.insts.Add(atc);
                        }
                        break;

                    // MOV - 移动数据（赋值字符串地址）
                    case Enum_DAThumb.MOV_STRING_ADDRESS:
                        // String addresses use the same const-zone lookup. ConstStr is taken from
                        // the translated second operand.
                        var atcs = new DARV32_MOV_STRING_ADDRESS();
                        if (thumb.Operands.Count >= 2)
                        {
                            atcs.Operands.AddRange(thumb.Operands.Select(_op => TranslateThumbOperand2RV32(_op)));
                            atcs.RD = atcs.Operands[0];
                            atcs.ConstStr = atcs.Operands[1];
                        }
                        var alr_inst_s = arc?.FindCenterOfConstZone();
                        if (alr_inst_s == null && this.arc_stb_out != null) alr_inst_s = this.arc_stb_out.FindCenterOfConstZone();
                        if (alr_inst_s != null)
                        {
                            atcs.CZ_LocateMode = DARV32_MOV_CZ_ADDRESS.HowToLocateCZ.RegInAliveRegion_ADDI;
                            atcs.CZ_Addr_RS = "x" + alr_inst_s.Xi;
                        }
                        this.insts.Add(atcs);
                        break;

                    // MVN - 取反
                    case Enum_DAThumb.MVN:
                        {
                            // Bitwise NOT is XOR with all ones (-1). Example: 0x0000000F becomes
                            // 0xFFFFFFF0.
                            this.insts.Add(this.CreateRV32(Enum_DARV32Inst.XOR, this.TranslateThumbOperand2RV32(thumb.Operands[0]), this.TranslateThumbOperand2RV32(thumb.Operands[1]), "#-1"));
                        }
                        break;

                    // LDR - 加载数据（从内存加载到寄存器）
                    case Enum_DAThumb.LDR:
                    case Enum_DAThumb.VLDR:
                        // An "@name" source is an external symbol. The '@' is dropped, and a
                        // DARV32_MOV_EXTERNAL_SYMBOL loads its address through AUIPC, with
                        // SymbolAddress 0.
                        if (thumb.Operands.Count() == 2 && thumb.Operands[1].StartsWith("@"))
                        {
                            var atc_s = new DARV32_MOV_EXTERNAL_SYMBOL();
                            atc_s.RD = TranslateThumbOperand2RV32(thumb.Operands[0]);
                            atc_s.SymbolName = thumb.Operands[1].SafeSub(1);
                            atc_s.SymbolAddress = 0;
                            atc_s.Use_AUIPC = true;
                            this.insts.Add(atc_s);
                        }
                        else
                        {
                            if (thumb.Operands.Count > 0)
                            {
                                var operand0 = this.TranslateThumbOperand2RV32(thumb.Operands[0]);
                                // A float ABI destination forces FLW and leaves the case before
                                // the width switch. Other loads choose their width from EnumSize,
                                // as in the memory case.
                                if (DARV32Inst.F_ABI_Names.ContainsKey(operand0)) { this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.FLW, thumb)); break; }
                            }
                            switch (thumb.EnumSize)
                            {
                                case Enum_DAThumb_Size.B:
                                    this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.LBU, thumb));
                                    break;

                                case Enum_DAThumb_Size.SB:
                                    this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.LB, thumb));
                                    break;

                                case Enum_DAThumb_Size.H:
                                    this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.LHU, thumb));
                                    break;

                                case Enum_DAThumb_Size.SH:
                                    this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.LH, thumb));
                                    break;

                                default:
                                    this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.LW, thumb));
                                    break;
                            }
                            break;
                        }
                        break;

                    // STR - 存储数据（从寄存器存储到内存）
                    case Enum_DAThumb.STR:
                    case Enum_DAThumb.VSTR:
                        if (thumb.Operands.Count > 0)
                        {
                            var operand0 = this.TranslateThumbOperand2RV32(thumb.Operands[0]);
                            // Stores check the translated value register the same way: a float ABI
                            // name gives FSW. Otherwise byte sizes, signed or not, give SB,
                            // halfword sizes give SH, and the rest give SW.
                            if (DARV32Inst.F_ABI_Names.ContainsKey(operand0)) { this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.FSW, thumb)); break; }
                        }
                        switch (thumb.EnumSize)
                        {
                            case Enum_DAThumb_Size.B:
                            case Enum_DAThumb_Size.SB:
                                this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.SB, thumb));
                                break;
                            case Enum_DAThumb_Size.H:
                            case Enum_DAThumb_Size.SH:
                                this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.SH, thumb));
                                break;
                            default:
                                this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.SW, thumb));
                                break;
                        }
                        break;

                    // B - 无条件跳转
                    case Enum_DAThumb.B:
                        // An unconditional branch becomes J to the label operand, which is passed
                        // through untranslated.
                        this.insts.Add(this.CreateRV32(Enum_DARV32Inst.J, thumb.Operands[0]));
                        break;

                    // BL - 带链接跳转
                    case Enum_DAThumb.BL:
                        {
                            var alr_addr = (uint)0; 
                            AliveRegionForRegisterUsed alr_addr_inst = null;
                            // When bl2addrs knows the callee's address and an alive register holds
                            // a value within -2048..2047 of it, the call becomes a single JALR ra,
                            // [xN, #offset].
                            if (this.bl2addrs.TryGetValue(thumb, out alr_addr))
                            {
                                var alr_cz_inst = arc?.BS_FindConstSpan(alr_addr, 2048);
                                alr_addr_inst = alr_cz_inst; 
                                if (alr_cz_inst != null && ((int)(alr_addr- alr_addr_inst.Value) is var _byte_si && _byte_si >= -2048 && _byte_si <= 2047))
                                {
                                    this.insts.Add(this.CreateRV32(Enum_DARV32Inst.JALR, "ra", string.Format("[{0}, #{1}]", "x" + alr_addr_inst.Xi, _byte_si)));
                                    break;
                                }
                            }
                            // Otherwise a DARV32_JAL_Extends pseudo is emitted, with ra as both
                            // link and auxiliary register and the last operand as target name.
                            // AUIPC is requested only when bl2addrs has no address for this call.
                            var atc = new DARV32_JAL_Extends();
                            atc.RA = "ra"; atc.RAux = "ra";
                            atc.TargetName = thumb.Operands.LastOrDefault();
                            atc.TargetAddress = 0;
                            atc.Operands.AddRange(thumb.Operands.Select(_op => TranslateThumbOperand2RV32(_op)));
                            atc.Use_AUIPC = !this.bl2addrs.ContainsKey(thumb);
                            this.insts.Add(atc);
                        }                        
                        break;

                    // BX - 返回
                    case Enum_DAThumb.BX:
                        // BX lr is a return. Any other register becomes JR through that register
                        // with offset 0.
                        if (thumb.Operands[0] == "lr") this.insts.Add(this.CreateRV32(Enum_DARV32Inst.RET));
                        else this.insts.Add(this.CreateRV32(Enum_DARV32Inst.JR, string.Format("[{0}, #{1}]", this.TranslateThumbOperand2RV32(thumb.Operands[0]), 0)));
                        break;

                    // BLX - 带链接跳转返回
                    case Enum_DAThumb.BLX:
                        // BLX calls through a register: JALR with ra as link register and offset
                        // 0.
                        this.insts.Add(this.CreateRV32(Enum_DARV32Inst.JALR, "ra", this.TranslateThumbOperand2RV32(thumb.Operands[0]), "#" + 0));
                        break;

                    // CBZ - 比较为零则跳转
                    case Enum_DAThumb.CBZ:
                        // CBZ and CBNZ compare against x0, which always reads zero in RISC-V, and
                        // branch to the untranslated label operand.
                        this.insts.Add(this.CreateRV32(Enum_DARV32Inst.BEQ, this.TranslateThumbOperand2RV32(thumb.Operands[0]), "x0", thumb.Operands[1]));
                        break;

                    // CBNZ - 比较非零则跳转
                    case Enum_DAThumb.CBNZ:
                        this.insts.Add(this.CreateRV32(Enum_DARV32Inst.BNE, this.TranslateThumbOperand2RV32(thumb.Operands[0]), "x0", thumb.Operands[1]));
                        break;

                    // ADD - 加法
                    case Enum_DAThumb.ADD:
                        // The arithmetic, logic and shift opcodes below each map to one RV32
                        // mnemonic. Operand translation and the handling of two- or three-operand
                        // forms are left to TranslateThumb2RV32.
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.ADD, thumb));
                        break;

                    // SUB - 减法
                    case Enum_DAThumb.SUB:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.SUB, thumb));
                        break;

                    // MUL - 乘法
                    case Enum_DAThumb.MUL:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.MUL, thumb));
                        break;

                    // SDIV - 有符号除法
                    case Enum_DAThumb.SDIV:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.DIV, thumb));
                        break;

                    // UDIV - 无符号除法
                    case Enum_DAThumb.UDIV:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.DIVU, thumb));
                        break;

                    // AND - 按位与
                    case Enum_DAThumb.AND:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.AND, thumb));
                        break;

                    // EOR - 按位异或
                    case Enum_DAThumb.EOR:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.XOR, thumb));
                        break;

                    // ORR - 按位或
                    case Enum_DAThumb.ORR:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.OR, thumb));
                        break;

                    // ASR - 算术右移
                    case Enum_DAThumb.ASR:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.SRA, thumb));
                        break;

                    // LSR - 逻辑右移
                    case Enum_DAThumb.LSR:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.SRL, thumb));
                        break;

                    // LSL - 逻辑左移
                    case Enum_DAThumb.LSL:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.SLL, thumb));
                        break;

                    // VADD.F32 - 浮点加法
                    case Enum_DAThumb.VADD_F32:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.ADD, thumb));
                        break;

                    // VSUB.F32 - 浮点减法
                    case Enum_DAThumb.VSUB_F32:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.SUB, thumb));
                        break;

                    // VMUL.F32 - 浮点乘法
                    case Enum_DAThumb.VMUL_F32:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.MUL, thumb));
                        break;

                    // VDIV.F32 - 浮点除法
                    case Enum_DAThumb.VDIV_F32:
                        this.insts.Add(TranslateThumb2RV32(Enum_DARV32Inst.DIV, thumb));
                        break;

                    // CONST_ZONE - 常量区标记（不生成机器码）
                    case Enum_DAThumb.CONST_ZONE:
                        // Constant-zone, word-zone and word markers produce no instruction in this
                        // pass.
                        break;

                    // WORD_ZONE - 字数据区标记（不生成机器码）
                    case Enum_DAThumb.WORD_ZONE:
                        break;

                    // WORD - 单个字数据（不生成机器码）
                    case Enum_DAThumb.WORD:
                        break;

                    // STMIA - 存储多个寄存器（递增后）
                    case Enum_DAThumb.STMIA:
                        break;

                    // STMDB - 存储多个寄存器（递减前）
                    case Enum_DAThumb.STMDB:
                        break;

                    // LDMIA - 加载多个寄存器（递增后）
                    case Enum_DAThumb.LDMIA:
                        break;

                    // LDMDB - 加载多个寄存器（递减前）
                    case Enum_DAThumb.LDMDB:
                        break;

                    // MOVT - 高16位移动（载入高地址）
                    case Enum_DAThumb.MOVT:
                        break;

                    // MSR - 移动到系统寄存器
                    case Enum_DAThumb.MSR:
                        break;

                    // LDREX - 加载独占
                    case Enum_DAThumb.LDREX:
                        break;

                    // STREX - 存储独占
                    case Enum_DAThumb.STREX:
                        break;

                    // LDRD - 加载双字
                    case Enum_DAThumb.LDRD:
                        break;

                    // STRD - 存储双字
                    case Enum_DAThumb.STRD:
                        break;

                    // ADC - 带进位加法
                    case Enum_DAThumb.ADC:
                        break;

                    // SBC - 带借位减法
                    case Enum_DAThumb.SBC:
                        break;

                    // RSB - 反向减法
                    case Enum_DAThumb.RSB:
                        break;

                    // ORN - 或非
                    case Enum_DAThumb.ORN:
                        break;

                    // BIC - 位清除
                    case Enum_DAThumb.BIC:
                        break;

                    // VMOV - VFP寄存器移动
                    case Enum_DAThumb.VMOV:
                        break;

                    // VCMP.F32 - 浮点比较
                    case Enum_DAThumb.VCMP_F32:
                        break;
                }
            }
            }catch (Exception e) { App.Log.WriteLine("转换 {0} 时出错：{1}", thumb, e.Message); } finally {if (dals != null) {foreach (var dal in dals) {if (dal.ThumbEnd == thumb){ dal.InstEndIdx = insts.Count - 1; }}}}
        }

        #endregion
    }
}
