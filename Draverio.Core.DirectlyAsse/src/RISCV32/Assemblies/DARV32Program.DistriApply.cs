/*
 * Decides which registers get preloaded with constants, addresses or the constant-zone center, and
 * then rewrites the RV32 instruction lists to match. DistriRV32_Ok and its counting wrapper judge
 * whether an instruction could use a register holding a given value. DistriRV32LargeFieldFirst
 * runs a compressed-form pass and then a full pass over candidate registers, and
 * DistriRV32AllApplies inserts the setup instructions in front of each alive region.
 * CalleeKeepRegisters rebuilds the PUSH/POP pair and repoints region ends, while GP_CanFetch tests
 * gp-relative reach. DistriConstantZone and LinkerRelaxation bind symbols and resolve label
 * operands, and the Blk_PinRV32 methods record the first and last instruction of each program
 * block.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.FBDs;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.STLs;
using Draverio.Core.DirectlyAsse.STs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public partial class DARV32Program : IDAOtherASMData, IDisposable
    {
        #region DISTRIRV32

        /// <summary>
        /// Returns true when the instruction, which refers to thumbref, fits one of the cases
        /// accepted for register xi holding storevalue under mode how. offset is taken in unsigned
        /// arithmetic and cast to int, so wraparound yields a signed difference: thumbref 0x0FFC
        /// with storevalue 0x1000 gives -4.
        /// </summary>
        private bool DistriRV32_Ok(int xi, DAThumb thumb, HowToRefImme howref, uint thumbref, HowToUseRegister how, uint storevalue, bool rv32c = false)
        {
            // A null instruction never counts.
            if (thumb == null) return false;
            
            switch (how)
            {
                case HowToUseRegister.ConstBinary:

                    if (howref == HowToRefImme.ConstFetch)
                    {
                        // For ConstFetch the register acts as a base and offset is the
                        // displacement from it.
                        int offset = (int)(thumbref - storevalue);
                        if (rv32c)
                        {
                            // Compressed form accepts only Default or S size and an offset from 0
                            // to 60 in steps of 4. Offset 8 passes, while 6 or 64 fail.
                            if (thumb.EnumSize != Enum_DAThumb_Size.Default && thumb.EnumSize != Enum_DAThumb_Size.S)
                                return false;
                            if (offset < 0) return false;
                            if (offset > 60) return false;
                            if (offset % 4 != 0) return false;
                            return true;
                        }
                        // If gp already reaches the address, the register adds nothing and the
                        // case is rejected. Otherwise the displacement must fit the 12-bit signed
                        // range -2048..2047.
                        if (GP_CanFetch(thumb, thumbref)) return false;
                        if (offset < -2048) return false;
                        if (offset > +2047) return false;
                        return true;
                    }

                    if (howref == HowToRefImme.ImmeUsing)
                    {
                        // For ImmeUsing, thumbref is the immediate itself and offset compares it
                        // with the stored value.
                        int offset = (int)(thumbref - storevalue);
                        switch (thumb.E)
                        {
                            case Enum_DAThumb.MOV:
                                // Small MOV immediates from -32 to 30 are rejected. An exact match
                                // with the stored value is accepted, and any other value falls
                                // through to the non-compressed checks below.
                                if ((int)thumbref >= -32 && (int)thumbref < 31) return false;
                                if (offset == 0) return true;
                                break;

                            case Enum_DAThumb.ADD:
                                // ADD qualifies only in two-operand form or when the destination
                                // equals the first source. The immediate must equal the stored
                                // value and lie outside -32..31. ADD r5,r5,#100 with storevalue
                                // 100 gives true, and #20 gives false.
                                if (thumb.Operands.Count == 2 || (thumb.Operands.Count == 3 && thumb.Operands[0] == thumb.Operands[1]))
                                {
                                    if (offset == 0)
                                    {
                                        if ((int)thumbref >= -32 && (int)thumbref <= 31) return false;
                                        return true;
                                    }
                                }
                                break;

                            case Enum_DAThumb.SUB:
                                if (thumb.Operands.Count == 2 || (thumb.Operands.Count == 3 && thumb.Operands[0] == thumb.Operands[1]))
                                {
                                    if (offset == 0)
                                    {
                                        // SUB uses the mirrored small range -31..32 for rejection.
                                        if ((int)thumbref >= -31 && (int)thumbref <= 32) return false;
                                        return true;
                                    }
                                }
                                break;

                            case Enum_DAThumb.AND:
                            case Enum_DAThumb.EOR:
                            case Enum_DAThumb.ORR:
                                if (thumb.Operands.Count == 2 || (thumb.Operands.Count == 3 && thumb.Operands[0] == thumb.Operands[1]))
                                {
                                    if (offset == 0)
                                    {
                                        // Logic operations qualify only when the bit index from
                                        // GetRegBitInMask for the destination and xi both lie in
                                        // 8..15.
                                        int xr = GetRegBitInMask(thumb.Operands[0]);
                                        if (xr >= 8 && xr <= 15 && xi >= 8 && xi <= 15) return true;
                                    }
                                }
                                break;
                        }

                        // These checks run only without rv32c, and they also apply when offset is
                        // nonzero.
                        if (!rv32c)
                        {
                            switch (thumb.E)
                            {
                                case Enum_DAThumb.MOV:
                                    // thumbref >> 12 != 0 needs bits above bit 11, and thumbref <<
                                    // 20 != 0 needs nonzero low 12 bits. For example, 0x12345
                                    // passes both tests, but 0x12000 fails the second.
                                    if (GP_CanFetch(thumb, thumbref)) return false;
                                    if (offset >= -2048 && offset < +2047 && thumbref >> 12 != 0 && thumbref << 20 != 0)
                                        return true;
                                    break;
                                case Enum_DAThumb.ADD:
                                    // ADD qualifies whenever its immediate lies outside the 12-bit
                                    // signed range. SUB uses the mirrored bounds -2047..2048.
                                    if ((int)thumbref < -2048 ||
                                        (int)thumbref > +2047) return true;
                                    break;
                                case Enum_DAThumb.SUB:
                                    if ((int)thumbref < -2047 ||
                                        (int)thumbref > +2048) return true;
                                    break;
                            }
                        }
                    }

                    if (howref == HowToRefImme.Call)
                    {
                        int offset = (int)(thumbref - storevalue);
                        // A BL counts when its target equals the stored value. Without rv32c it
                        // also counts when the target is within -2048..2046 of that value.
                        if (thumb.E == Enum_DAThumb.BL && offset == 0)
                            return true;
                        if (!rv32c && thumb.E == Enum_DAThumb.BL && offset >= -2048 && offset < +2047)
                            return true;
                    }

                    break;


                case HowToUseRegister.ConstBinary_Folding:

                    // Folding needs an exact immediate match and const_folding.Able to accept the
                    // instruction.
                    if (howref == HowToRefImme.ImmeUsing && thumbref - storevalue == 0)
                    {
                        if (const_folding.Able(thumb)) return true;
                    }

                    break;


                case HowToUseRegister.LoadGlobalVar:

                    // Loading a global counts only for a ConstFetch of exactly the stored address.
                    if (howref == HowToRefImme.ConstFetch && thumbref == storevalue)
                    {
                        return true;
                    }

                    break;
            }

            // Every mode and reference kind not accepted above ends here as false.
            return false;
        }

        /// <summary>
        /// Counts how many entries in thumbs pass DistriRV32_Ok with the same parameters. A null
        /// collection counts as 0.
        /// </summary>
        private int DistriRV32_Ok_Count(int xi, IEnumerable<DAThumbAndSubIndex> thumbs, HowToRefImme howref, uint thumbref, HowToUseRegister how, uint storevalue, bool rv32c = false)
        {
            if (thumbs == null) return 0;
            return (thumbs.Count(_tasi => DistriRV32_Ok(xi, _tasi.GetThumb(), howref, thumbref, how, storevalue, rv32c)));
        }
        
        private void DistriRV32LargeFieldFirst()
        {
            // r9 stays a candidate only if no alive region already uses it.
            bool r9free = true;
            foreach (var ar in aliveregions)
            {
                if (ar.RegisterUsed(9))
                {
                    r9free = false;
                    break;
                }
            }

            DistriRV32_FList_Clear();
            // First pass, handled by DistriRV32C, uses only r10..r15 plus r9 when free.
            // DistriRV32_FList_Sort then decides the order, not the order of insertion.
            for (int i = 15; i >= 10; i--) DistriRV32_FList_Add(i);
            if (r9free) DistriRV32_FList_Add(9);
            DistriRV32_FList_Sort();
            DistriRV32_FList_ForEach(DistriRV32C);
            
            DistriRV32_FList_Clear();
            // Second pass, handled by DistriRV32, offers all 32 indices, with 9 included only when
            // free.
            for (int i = 0; i < 32; i++)
            {
                if (i == 9)
                {
                    if (r9free)
                        DistriRV32_FList_Add(9);
                }
                else
                {
                    DistriRV32_FList_Add(i);
                }
            }
            DistriRV32_FList_Sort();
            DistriRV32_FList_ForEach(DistriRV32);

            // The shared list is left empty once both passes are done.
            DistriRV32_FList_Clear();
        }

        #endregion
        #region ASM/CHECK
        /// <summary>
        /// Builds a new instruction list in which each alive region is preceded by the MOV, load or
        /// center-address setup for the registers that start in it. The copy cursor only moves
        /// forward, so regions must come in ascending, non-overlapping order. A region starting
        /// before the cursor would have its instructions copied a second time.
        /// </summary>
        private void DistriRV32AllApplies()
        {
            var newthumblist = new List<DAThumb>();
            int newthumblist_last_startindex_forthumb = 0;

            foreach (var ar in aliveregions)
            {
                // Regions missing either end, or whose ends have no index in thumb2indics, are
                // skipped. Their instructions are still copied as ordinary code by a later gap
                // copy or the tail copy.
                if (ar.StartThumb == null) continue;
                if (ar.EndThumb == null) continue;
                if (!thumb2indics.TryGetValue(ar.StartThumb, out var ar_start_indics)) continue;
                if (!thumb2indics.TryGetValue(ar.EndThumb, out var ar_end_indics)) continue;
                
                // Copies the untouched gap between the previous region's end and this region's
                // start.
                for (int i = newthumblist_last_startindex_forthumb; i < ar_start_indics; i++)
                {
                    newthumblist.Add(thumblist[i]);
                }

                foreach (var ru in ar.RegUsed_Cons)
                {
                    // Only usages whose StartRegion is this region emit a setup instruction, so a
                    // value carried across several regions is set up once at its first one.
                    if (ru.StartRegion != ar) continue;
                    var thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("r" + ru.Xi);
                    thumb.Operands.Add("#" + ru.Value);
                    newthumblist.Add(thumb);
                }

                foreach (var ru in ar.RegUsed_Vars)
                {
                    if (ru.StartRegion != ar) continue;
                    // For a variable, Value is used as the address loaded into rXi.
                    var _thumb = new DALoadMemory("r" + ru.Xi, ru.Value, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    newthumblist.Add(_thumb);
                }
                
                foreach (var ru in ar.RegUsed_CZCs)
                {
                    if (ru.StartRegion != ar) continue;
                    // The center address is emitted as a named pseudo-instruction whose only
                    // operand is the target register.
                    var thumb = new DANamedInst("MOV_CENTER_ADDRESS_OF_CONST_ZONE", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("r" + ru.Xi);
                    newthumblist.Add(thumb);
                }

                // The region's own instructions are copied with both ends included.
                for (int i = ar_start_indics; i <= ar_end_indics; i++)
                {
                    newthumblist.Add(thumblist[i]);
                }

                newthumblist_last_startindex_forthumb = ar_end_indics + 1;
            }

            // Copies whatever follows the last handled region, or the whole list when no region
            // was handled.
            for (int i = newthumblist_last_startindex_forthumb; i < thumblist.Count; i++)
            {
                newthumblist.Add(thumblist[i]);
            }

            thumblist.Clear();
            thumblist.AddRange(newthumblist);

            // Positions have shifted, so the indices that thumb2indics holds must be refreshed
            // before anything looks them up again.
            UpdateThumbIndicsInList();
        }

        /// <summary>
        /// Saves r8, r9 and r18..r27 only if some alive region uses them, plus ra every time. With
        /// bits 9 and 20 set in the union mask, the result is PUSH {r9,r20,ra} and POP {r9,r20,pc}.
        /// Only bits 0..31 of the mask are examined.
        /// </summary>
        private void CalleeKeepRegisters()
        {
            ulong regsused = 0;
            foreach (var ar in aliveregions)
            {
                regsused |= ar.RegisterUsedMask;
            }

            regs_keepbycallee.Clear();
            for (int i = 0; i < 32; i++)
            {
                if (i >= 8 && i <= 9)
                {
                    if ((regsused >> i & 1) != 0)
                       regs_keepbycallee.Add("r" + i);
                }
                if (i >= 18 && i <= 27)
                {
                    if ((regsused >> i & 1) != 0)
                        regs_keepbycallee.Add("r" + i);
                }
            }
            regs_keepbycallee.Add("ra");

            int copatindex = -1, copdtindex = -1;
            DAThumb copat = null, copdt = null;
            // The loop keeps overwriting the indices, so the last PUSH whose first operand
            // contains "lr" and the last POP containing "pc" are the ones replaced.
            for (int i = 0; i < thumblist.Count; i++)
            {
                var th = thumblist[i];
                if (th.E == Enum_DAThumb.PUSH && th.Operands.Count > 0 && th.Operands[0].Contains("lr"))
                    copatindex = i;
                if (th.E == Enum_DAThumb.POP && th.Operands.Count > 0 && th.Operands[0].Contains("pc"))
                    copdtindex = i;
            }
            if (copatindex >= 0) copat = thumblist[copatindex];
            if (copdtindex >= 0) copdt = thumblist[copdtindex];

            var fetch_regs = regs_keepbycallee.ToList();
            var push_thumb = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            var push_sb = new StringBuilder();
            foreach (var c in fetch_regs)
            {
                push_sb.Append(push_sb.Length == 0 ? "{" : ",");
                push_sb.Append(c);
            }
            push_sb.Append("}");
            push_thumb.Operands.Add(push_sb.ToString());
            // Without an existing PUSH the new one goes to the front. Without an existing POP the
            // new one is appended at the end.
            if (copatindex >= 0) 
                thumblist[copatindex] = push_thumb;
            else 
                thumblist.Insert(0, push_thumb);


            // The POP list is the PUSH list with ra replaced by pc.
            var fetch_regs2 = regs_keepbycallee.Select(_r => _r == "ra" ? "pc" : _r).ToList();
            var pop_thumb = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            var pop_sb = new StringBuilder();
            foreach (var c in fetch_regs2)
            {
                pop_sb.Append(pop_sb.Length == 0 ? "{" : ",");
                pop_sb.Append(c);
            }
            pop_sb.Append("}");
            pop_thumb.Operands.Add(pop_sb.ToString());
            if (copdtindex >= 0) 
                thumblist[copdtindex] = pop_thumb;
            else 
                thumblist.Add(pop_thumb);

            // Alive regions that began or ended on the replaced PUSH/POP objects are repointed to
            // the new ones, so their boundaries still resolve through thumb2indics.
            foreach (var ar in aliveregions)
            {
                if (copat != null && copat == ar.StartThumb)
                    ar.StartThumb = push_thumb;
                else if (copdt != null && copdt == ar.StartThumb)
                    ar.StartThumb = pop_thumb;
                    
                if (copat != null && copat == ar.EndThumb)
                    ar.EndThumb = push_thumb;
                else if (copdt != null && copdt == ar.EndThumb)
                    ar.EndThumb = pop_thumb;
            }
            
            UpdateThumbIndicsInList();
        }

        /// <summary>
        /// Tests whether address is within reach of gp for this instruction. The offset is taken in
        /// unsigned arithmetic and cast to int.
        /// </summary>
        private bool GP_CanFetch(DAThumb thumb, uint address)
        {
            int offset = (int)(address - this.gp);
            
            if (thumb.E == Enum_DAThumb.MOV)
            {
                // MOV accepts offsets from -0x20000 to 0x1ffff that are even.
                if (offset < -0x20000) return false;
                if (offset > +0x1ffff) return false;
                if (offset % 2 != 0) return false;
                return true;
            }

            if (thumb is DASaveMemory m_sav)
            {
                // A save whose value register has a bit index of 32..63 is rejected, and a
                // DALoadMemorySi is always rejected. For other instructions the same 32..63 test
                // applies to the first operand.
                int valueindics = GetRegBitInMask(m_sav.ValueRegistor);
                if (valueindics >= 32 && valueindics < 64) return false;
            }
            else if (thumb is DALoadMemorySi)
            {
                return false;
            }
            else
            {
                if (thumb.Operands.Count() > 0)
                {
                    string reg = thumb.Operands[0];
                    int regindics = GetRegBitInMask(reg);
                    if (regindics >= 32 && regindics < 64) return false;
                }
            }
            switch (thumb.EnumSize)
            {
                // Size S accepts any offset in -0x20000..0x1ffff. H and SH use the same range but
                // also require an even offset.
                case Enum_DAThumb_Size.S:
                    if (offset < -0x20000) return false;
                    if (offset > +0x1ffff) return false;
                    return true;

                case Enum_DAThumb_Size.H:
                case Enum_DAThumb_Size.SH:
                    if (offset < -0x20000) return false;
                    if (offset > +0x1ffff) return false;
                    if (offset % 2 != 0) return false;
                    return true;

                default:
                    // Every other size accepts -0x40000..0x3ffff in multiples of 4. An offset of
                    // 0x30000 passes here but would fail for H.
                    if (offset < -0x40000) return false;
                    if (offset > +0x3ffff) return false;
                    if (offset % 4 != 0) return false;
                    return true;
            }
        }
        #endregion
        #region INLINE
        /// <summary>定数領域を配置することになる</summary>
        private void DistriConstantZone()
        {
            // Appends one constant zone with fixed start and end labels to the end of insts. It is
            // registered under its start label, and GatherAllLabelOperands and
            // LinkerRelaxation_Once look it up by that label.
            var cz = new DARV32ConstZone();
            var labstart = cz.LabelStart = ".Tail_Const_Zone_Start";
            var labend = cz.LabelEnd = ".Tail_Const_Zone_End";

            czs_labstart[labstart] = cz;
            insts.Add(cz);

            // Every constant-address and string-address instruction gets its zone symbol from
            // GetSymbol, keyed by the value's text. That symbol replaces its last operand, and the
            // instruction is marked invalid.
            for (int i = 0; i < insts.Count; i++)
            {
                var th = insts[i];
                if (th is DARV32_MOV_CONST_ADDRESS cadr)
                {
                    cadr.CZ_Symbol = cz.GetSymbol(cadr.ConstValue.ToString());
                    if (cadr.Operands.Count > 0)
                        cadr.Operands[cadr.Operands.Count - 1] = cadr.CZ_Symbol;
                    cadr.Invalidate();
                }
                if (th is DARV32_MOV_STRING_ADDRESS sadr)
                {
                    sadr.CZ_Symbol = cz.GetSymbol(sadr.ConstStr.ToString());
                    if (sadr.Operands.Count > 0)
                        sadr.Operands[sadr.Operands.Count - 1] = sadr.CZ_Symbol;
                    sadr.Invalidate();
                }
            }

            CheckAndManageRV32();
        }
        #endregion
        #region ADDRESSING

        /// <summary>
        /// Label objects must be gathered before operands, because operands are recognised by
        /// lookup in insts_label_obj. At most 100 rounds of resolving and checking run, stopping
        /// once CheckAndManageRV32 returns false. One more pass then recomputes operands from the
        /// addresses as they finally stand, including when all rounds are used up.
        /// </summary>
        private void LinkerRelaxation()
        {
            Action<string> dbginfo = new Action<string>(message =>
            {
                return;
            });

            GatherAllLabelObjs();
            dbginfo("GatherAllLabelObjs");

            GatherAllLabelOperands();
            dbginfo("GatherAllLabelOperands");

            for (int retry = 0; retry < 100; retry++)
            {
                LinkerRelaxation_Once();
                dbginfo($"retry={retry}, TransformLabelToOffset_Once");
                if (!CheckAndManageRV32()) break;
                dbginfo($"retry={retry}, CheckAndManageRV32");
            }
            LinkerRelaxation_Once();
            dbginfo("TransformLabelToOffset End");

        }

        /// <summary>
        /// Fills in addresses and displacements for zone pseudo-instructions and label-referencing
        /// jumps and branches, from the current instruction addresses.
        /// </summary>
        private void LinkerRelaxation_Once()
        {
            for (int i = 0; i < insts.Count; i++)
            {
                var th = insts[i];

                if (th is DARV32_MOV_CENTER_ADDRESS_OF_CZ auipc7)
                {
                    // The center is taken from the last registered zone. With Address 0x100 and
                    // JumpToEnd.Size 2, dataStart becomes 0x102 and is bumped to 0x104.
                    // Items_TotalSize 10 then gives 0x109, which is rounded up to 0x10C.
                    var lastcz = czs_labstart.Values.LastOrDefault();
                    if (lastcz != null)
                    {
                        uint dataStart = (uint)(lastcz.Address + lastcz.JumpToEnd.Size);
                        if (dataStart % 4 != 0) dataStart += 2;

                        uint center = (uint)(dataStart + lastcz.Items_TotalSize / 2);

                        if (center % 4 != 0)
                        {
                            center += (4 - (center % 4));
                        }

                        auipc7.TargetAddress = center;
                        auipc7.Invalidate();
                    }
                    continue;
                }

                // Instructions with no recorded label operand need nothing more.
                if (!insts_label_op.TryGetValue(th, out var label)) continue;


                if (th is DARV32_MOV_CZ_ADDRESS czadr)
                {
                    DARV32ConstZone cz = null;
                    if (!czs_labstart.TryGetValue(label.Label, out cz)) continue;
                    
                    // An undetermined mode defaults to AUIPC_ADDI, which stores the absolute item
                    // address and no base register.
                    if (czadr.CZ_LocateMode == DARV32_MOV_CZ_ADDRESS.HowToLocateCZ.Undetermined)
                        czadr.CZ_LocateMode = DARV32_MOV_CZ_ADDRESS.HowToLocateCZ.AUIPC_ADDI;

                    uint cz_addr_base = (uint)(cz.Address + cz.JumpToEnd.Size);
                    if (cz_addr_base % 4 != 0) cz_addr_base += 2;

                    if (czadr.CZ_LocateMode == DARV32_MOV_CZ_ADDRESS.HowToLocateCZ.AUIPC_ADDI)
                    {
                        czadr.CZ_Addr = (int)(cz_addr_base + label.Offset);
                        czadr.CZ_Addr_RS = null;
                    }
                    if (czadr.CZ_LocateMode == DARV32_MOV_CZ_ADDRESS.HowToLocateCZ.RegInAliveRegion_ADDI)
                    {
                        // For RegInAliveRegion_ADDI the same rounded center as above is the base.
                        // With base 0x104, total 10 and label offset 0, the center is 0x10C and
                        // CZ_Addr is -8.
                        uint cz_addr_base2 = (uint)(cz_addr_base + cz.Items_TotalSize / 2);
                        if (cz_addr_base2 % 4 != 0) cz_addr_base2 += (4 - cz_addr_base2 % 4);

                        int cz_addr = (int)(cz_addr_base + label.Offset - cz_addr_base2);
                        czadr.CZ_Addr = cz_addr;
                    }
                    czadr.Invalidate();
                    continue;
                }

                var tha = th.E;

                if (tha == Enum_DARV32Inst.J)
                {
                    if (!insts_label_obj.TryGetValue(label.Label, out var labelby)) continue;
                    // The displacement is the target label's address plus the operand offset,
                    // minus this instruction's address. It is written as an immediate into the
                    // recorded operand slot.
                    int offset = (int)(labelby.Address + label.Offset - th.Address);
                    th.Operands[label.Index] = "#" + offset;
                    th.Valid = false;
                    continue;
                }

                if (tha == Enum_DARV32Inst.BEQ ||
                    tha == Enum_DARV32Inst.BNE ||
                    tha == Enum_DARV32Inst.BLT ||
                    tha == Enum_DARV32Inst.BGE ||
                    tha == Enum_DARV32Inst.BLTU ||
                    tha == Enum_DARV32Inst.BGEU ||
                    tha == Enum_DARV32Inst.BEQC ||
                    tha == Enum_DARV32Inst.BNEC
                    )
                {
                    if (!insts_label_obj.TryGetValue(label.Label, out var labelby)) continue;
                    int offset = (int)(labelby.Address + label.Offset - th.Address);
                    th.Operands[label.Index] = "#" + offset;
                    th.Valid = false;

                    if (!(th is DARV32_B_Extends _))
                    {
                        // A branch reaching outside -4096..4095 is replaced by DARV32_B_Extends of
                        // the same kind with the same operands. The label record and block pins
                        // are moved to the replacement, and an instruction already extended stays
                        // extended.
                        if (offset < -4096 || offset > +4095)
                        {
                            var b_ex = new DARV32_B_Extends(th.E);
                            b_ex.Operands.AddRange(th.Operands);
                            insts[i] = b_ex;
                            insts_label_op[b_ex] = label;
                            Blk_PinRV32_Replace(th, b_ex, b_ex);
                        }
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Maps each non-empty LABEL name to its instruction. With duplicate names, the later label
        /// wins.
        /// </summary>
        private void GatherAllLabelObjs()
        {
            foreach (var inst in insts)
            {
                if (inst.E == Enum_DARV32Inst.LABEL && inst.Operands.Count >= 1 && !string.IsNullOrEmpty(inst.Operands[0]))
                    insts_label_obj[inst.Operands[0]] = inst;
            }
        }
        
        /// <summary>
        /// Splits each operand at a '+' found after position 0 into name and offset, so "loop+8"
        /// gives "loop" and 8. An unparsable offset stays 0, and a leading '+' keeps the whole
        /// operand as the name. Only one label operand is kept per instruction, so a later match
        /// overwrites an earlier one.
        /// </summary>
        private void GatherAllLabelOperands()
        {
            foreach (var inst in insts)
            {
                if (inst.E == Enum_DARV32Inst.LABEL) continue;
                for (int i = 0; i < inst.Operands.Count; i++)
                {
                    string op = inst.Operands[i];
                    if (string.IsNullOrEmpty(op)) continue;
                    var labname = op; var offset = 0;
                    int i_add = op.IndexOf('+');
                    if (i_add > 0)
                    {
                        labname = op.SafeSub(0, i_add);
                        int.TryParse(op.SafeSub(i_add + 1), out offset);
                    }
                    if (insts_label_obj.ContainsKey(labname) || czs_labstart.ContainsKey(labname))
                    {
                        var lab2opind = new OperandLabel(i, labname, offset);
                        insts_label_op[inst] = lab2opind;
                        continue;
                    }
                }
            }
        }
        #endregion
        #region WITH_DALAD
        /// <summary>
        /// Pins are gathered only when a ladder program is attached and the work mode is Exec.
        /// </summary>
        private void Blk_PinRV32_Initialize()
        {
            if (dalad == null) return;
            if (progwork != OtherASM_ProgramWork.Exec) return;

            foreach (var blk in dalad.Blocks)
            {
                Blk_PinRV32_Gather(blk);
            }
        }

        private void Blk_PinRV32_Gather(DALadBlock block)
        {
            var pin4 = new DALadBlock_PinRV32();
            // The block spans ThumbIndex through ThumbIndex + ThumbCount - 1, so index 10 with
            // count 3 covers 10..12. An index out of range leaves that pin null.
            int sindics = block.ThumbIndex;
            int eindics = block.ThumbCount + sindics - 1;

            pin4.Block = block;
            if (sindics >= 0 && sindics < thumblist.Count) pin4.ThumbStart = thumblist[sindics];
            if (eindics >= 0 && eindics < thumblist.Count) pin4.ThumbEnd = thumblist[eindics];

            blks_pinrv32s[block] = pin4;
            if (pin4.ThumbStart != null) Blk_PinRV32_ThumbBack_Add(pin4, pin4.ThumbStart);
            // The end is registered separately only when it is a different object from the start,
            // so a one-instruction block is registered once.
            if (pin4.ThumbEnd != null && pin4.ThumbEnd != pin4.ThumbStart) Blk_PinRV32_ThumbBack_Add(pin4, pin4.ThumbEnd);

            // Recursion follows StlBlock for STL, FbdBlock for FBD, and Items for every other
            // program type.
            var progtype = block.Net?.ProgType;
            if (progtype == Enum_ProgramType.STL)
            {
                if (block.StlBlock != null) Blk_PinRV32_Gather(block.StlBlock);
            }
            else if (progtype == Enum_ProgramType.FBD)
            {
                if (block.FbdBlock != null) Blk_PinRV32_Gather(block.FbdBlock);
            }
            else
            {
                foreach (var sblk in block.Items) Blk_PinRV32_Gather(sblk);
            }

            if (block.One?.Type?.E == Enum_ILadUnitType.STB)
            {
                List<DAStBlock> st_inblocks = null;
                // For an STB unit, ST blocks are pinned into the first DAFromLadUnit found in this
                // block's range. If none is found, those ST blocks get no pins.
                if (DALadBlock.STB_IncludedBlocks.TryGetValue(block.One, out st_inblocks))
                {
                    DAFromLadUnit ldl_stl_insts = null;
                    for (int i = sindics; i <= eindics; i++)
                    {
                        if (i < 0) continue;
                        if (i >= thumblist.Count) break;
                        if (thumblist[i] is DAFromLadUnit ldlstl)
                        {
                            ldl_stl_insts = ldlstl; break;
                        }
                    }
                    if (ldl_stl_insts != null)
                    {
                        foreach (var st in st_inblocks)
                        {
                            Blk_PinRV32_Gather(st, ldl_stl_insts);
                        }
                    }
                }
            }
        }

        private void Blk_PinRV32_Gather(DAStlBlock block)
        {
            var pin4 = new DALadBlock_PinRV32();
            pin4.StlBlock = block;

            // Without a DAUnit the pin holds no instructions, but it is still registered and the
            // children are still visited.
            if (block.DAUnit != null)
            {
                int sindics = block.DAUnit.ThumbIndex;
                int eindics = block.DAUnit.ThumbCount + sindics - 1;

                if (sindics >= 0 && sindics < thumblist.Count) pin4.ThumbStart = thumblist[sindics];
                if (eindics >= 0 && eindics < thumblist.Count) pin4.ThumbEnd = thumblist[eindics];
            } 

            stl_blks_pinrv32s[block] = pin4;
            if (pin4.ThumbStart != null) Blk_PinRV32_ThumbBack_Add(pin4, pin4.ThumbStart);
            if (pin4.ThumbEnd != null && pin4.ThumbEnd != pin4.ThumbStart) Blk_PinRV32_ThumbBack_Add(pin4, pin4.ThumbEnd);
            
            foreach (var sblk in block.Items) Blk_PinRV32_Gather(sblk);
        }

        private void Blk_PinRV32_Gather(DAFbdBlock block)
        {
            var pin4 = new DALadBlock_PinRV32();
            pin4.FbdBlock = block;

            // As for STL blocks, a missing DAUnit leaves the pin empty but still registered, and
            // the children are still visited.
            if (block.DAUnit != null)
            {
                int sindics = block.DAUnit.ThumbIndex;
                int eindics = block.DAUnit.ThumbCount + sindics - 1;

                if (sindics >= 0 && sindics < thumblist.Count) pin4.ThumbStart = thumblist[sindics];
                if (eindics >= 0 && eindics < thumblist.Count) pin4.ThumbEnd = thumblist[eindics];
            } 

            fbd_blks_pinrv32s[block] = pin4;
            if (pin4.ThumbStart != null) Blk_PinRV32_ThumbBack_Add(pin4, pin4.ThumbStart);
            if (pin4.ThumbEnd != null && pin4.ThumbEnd != pin4.ThumbStart) Blk_PinRV32_ThumbBack_Add(pin4, pin4.ThumbEnd);
            
            foreach (var sblk in block.Items) Blk_PinRV32_Gather(sblk);
        }

        private void Blk_PinRV32_Gather(DAStBlock block, DAFromLadUnit stb_insts)
        {
            var pin4 = new DALadBlock_PinRV32();
            pin4.STBlock = block;

            // Indices here point into stb_insts.ArmThumbs rather than thumblist, and every child
            // resolves against that same container.
            int sindics = block.ThumbIndex;
            int eindics = block.ThumbCount + sindics - 1;

            if (sindics >= 0 && sindics < stb_insts.ArmThumbs.Count) pin4.ThumbStart = stb_insts.ArmThumbs[sindics];
            if (eindics >= 0 && eindics < stb_insts.ArmThumbs.Count) pin4.ThumbEnd = stb_insts.ArmThumbs[eindics];

            st_blks_pinrv32s[block] = pin4;
            if (pin4.ThumbStart != null) Blk_PinRV32_ThumbBack_Add(pin4, pin4.ThumbStart);
            if (pin4.ThumbEnd != null && pin4.ThumbEnd != pin4.ThumbStart) Blk_PinRV32_ThumbBack_Add(pin4, pin4.ThumbEnd);
            
            foreach (var sblk in block.Children) Blk_PinRV32_Gather(sblk, stb_insts);
        }
        #endregion
    }
}
