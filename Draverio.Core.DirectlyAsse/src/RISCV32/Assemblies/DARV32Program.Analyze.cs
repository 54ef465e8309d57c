/*
 * Lowers a Thumb-style instruction list into RV32 instructions and runs the analysis passes around
 * that lowering. The mov and repeated-load passes rewrite `thumblist` in place.
 * `GetAllLabelSources` maps label names to thumbs, records which thumbs jump to each label, and
 * drops jumps that only fall through to the label right after them. The register-mask and
 * BL-address passes fill `thumb2usedmask` and `bl2addrs`, and the alive-region pass then reads
 * `lab2srcs`, those maps and `thumb2indics`. On the RV32 side, `CheckAndManageRV32` lays out
 * addresses and sizes, and `ManageInstId` numbers the instructions depth first.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.RISCV32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public partial class DARV32Program : IDAOtherASMData, IDisposable
    {
        /// <summary>
        /// Builds an RV32 instruction of the given kind and copies the thumb's operands in their
        /// original order, passing each one through the operand translation so register names and
        /// memory forms use RV32 spelling.
        /// </summary>
        private DARV32Inst TranslateThumb2RV32(Enum_DARV32Inst erv32, DAThumb thumb)
        {
            var ret = new DARV32Inst(erv32);
            ret.Operands.AddRange(thumb.Operands.Select(_op => TranslateThumbOperand2RV32(_op)));
            return ret;
        }

        /// <summary>
        /// Builds an RV32 instruction from operand strings that are already in RV32 form, so they
        /// are added verbatim with no translation.
        /// </summary>
        private DARV32Inst CreateRV32(Enum_DARV32Inst erv32, params string[] operands)
        {
            var ret = new DARV32Inst(erv32);
            ret.Operands.AddRange(operands);
            return ret;
        }
        private string TranslateThumbOperand2RV32(string op)
        {
            // Null or empty operands pass through unchanged, because the later prefix and bracket
            // checks need a real string.
            if (string.IsNullOrEmpty(op)) return op; // 如果为空白，则直接返回

            // 如果正在翻译POP, 就返回这个
            if (this._tranOperandRV32_Flag == TranOperandRV32_Flag.Translating_POP)
            {
                // Only while a POP is being translated does "pc" (in any case) become "ra", so
                // popping into pc turns into a return through the RV32 link register; outside a
                // POP, "pc" falls through unchanged.
                if (op.Equals("pc", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "ra";
                }
            }

            // The result of `GetRegBitInMask` is 0–31 for "r"/"x" integer registers and 32–63 for
            // "s" float registers. For example, "r5" gives 5 and looks up integer ABI name 5,
            // while "s3" gives 35 and looks up float ABI name 35 − 32 = 3. A number missing from
            // the name table falls through and may be returned unchanged.
            int r = this.GetRegBitInMask(op);
            if (r >= 0)
            {
                if (r < 32)
                {
                    if (DARV32Inst.Id_2_ABI_Names.ContainsKey(r))
                    {
                        return DARV32Inst.Id_2_ABI_Names[r];
                    }
                }
                else
                {
                    if (DARV32Inst.F_Id_2_ABI_Names.ContainsKey(r - 32))
                    {
                        return DARV32Inst.F_Id_2_ABI_Names[r - 32];
                    }
                }
            }

            int index = -1;
            // Memory operands are only recognised when the whole string is wrapped in brackets;
            // each part inside is translated by recursion.
            if (op.StartsWith("[") && op.EndsWith("]"))
            {
                // With a comma, the base is the text between "[" and the comma, and the offset is
                // the text between the comma and the closing "]". For example, "[r1, #8]" splits
                // into "r1" and "#8".
                if ((index = op.IndexOf(",")) >= 0)
                {
                    var op1 = op.Substring(1, index - 1).Trim();
                    var op2 = op.Substring(index + 1, op.Length - index - 2).Trim();
                    op1 = this.TranslateThumbOperand2RV32(op1);
                    op2 = this.TranslateThumbOperand2RV32(op2);
                    return $"[{op1}, {op2}]";
                }
                else
                {
                    // A bracket with no comma is a bare base register, so it is rewritten with an
                    // explicit "#0" offset. For example, "[r2]" becomes "[<name of 2>, #0]", which
                    // gives every translated memory operand the same two-part form.
                    var op1 = op.Substring(1, op.Length - 2).Trim();
                    var op2 = "#0";
                    op1 = this.TranslateThumbOperand2RV32(op1);
                    return $"[{op1}, {op2}]";
                }
            }

            // Anything else, such as immediates, labels or unknown names, is returned as written.
            return op;
        }

        private bool CheckAndManageRV32()
        {
            // Lays instructions out back to back from the program's base address, with each
            // address equal to the previous address plus the previous size.
            uint addr = this.Address;
            bool redirect = false;
            for (int index = 0; index < insts.Count; index++)
            {
                DARV32Inst inst = insts[index];
                // Remembers the size from the last layout so the method can tell whether
                // validating this instruction changed it.
                int instSize_OLD = inst.Size;
                inst.Address = addr;
                // Details are rebuilt only for instructions not yet marked valid, and validation
                // then runs on each instruction at its newly assigned address.
                if (!inst.Valid) inst.MakeDetails();
                Encodes.RV32EncodeBase.CheckValid(inst, true);
                if (inst is DARV32ConstZone)
                {
                    DARV32ConstZone csinst = (DARV32ConstZone)inst;
                    // A const zone gets 2 extra bytes when the point just past its `JumpToEnd`
                    // jump is not 4-byte aligned. For example, a zone at 0x102 with a 4-byte jump
                    // ends at 0x106, and 0x106 % 4 = 2, so its size grows by 2.
                    if (((csinst.Address + csinst.JumpToEnd.Size) % 4) != 0)
                    {
                        csinst.Size += 2;
                    }
                }
                addr = (uint)(addr + inst.Size);
                // Any size change moves every later address, so results that were computed against
                // the previous layout can be stale. A true return reports that this happened
                // during this pass.
                if (inst.Size != instSize_OLD)
                {
                    redirect = true;
                }
            }
            // The program size is the span from the base address to the end of the last
            // instruction.
            this.Size = (int)(addr - this.Address);
            return redirect;
        }

        /// <summary>
        /// Numbers instructions depth first and returns the next free id. A list instruction takes
        /// the current id and then passes it on to its children, so the list shares its id with its
        /// first child. A LABEL does not advance the counter, so it shares its id with the
        /// instruction after it. For example, starting at 5, the sequence LABEL, ADD, SUB gets the
        /// ids 5, 5, 6 and the method returns 7.
        /// </summary>
        private int ManageInstId(DARV32Inst inst, int instid)
        {
            inst.InstId = instid;
            if (inst is IDARV32InstList)
            {
                foreach (var rv32inst in ((IDARV32InstList)inst).Subs())
                {
                    instid = this.ManageInstId(rv32inst, instid);
                }
            }
            else
            {
                if(inst.E != Enum_DARV32Inst.LABEL) instid++;
            }
            return instid;
        }

        /// <summary>
        /// Collapses each run of consecutive thumbs that all write `rd` into the last write of that
        /// run, keeping labels inside the run. For example, "MOV r0,#1; MOV r0,#2; ADD …" keeps
        /// only "MOV r0,#2; ADD …". `start` marks where the current run began.
        /// </summary>
        private void OptimizeMultiRd(string rd)
        {
            int start = -1;
            DAThumb last_modify_rd = null;
            var newthumbs = new List<DAThumb>();
            for (int i = 0; i < this.thumblist.Count; i++)
            {
                DAThumb thumb = this.thumblist[i];
                if (thumb.E == Enum_DAThumb.LABEL)
                {
                    // A label outside any run is copied at once. A label inside a run is skipped
                    // here because the range helper re-adds it when the run is flushed.
                    if (start < 0 || last_modify_rd == null) // 如果前面不是修改声明
                    {
                        newthumbs.Add(thumb);
                    }
                    continue;
                }
                bool isModify = false;
                if (thumb is DAFromLadUnit)
                {
                    var lu_type = ((DAFromLadUnit)thumb).Unit?.Type?.E;
                    if (lu_type.HasValue)
                    {
                        // For a ladder-unit thumb, the write is detected from its unit type value
                        // instead of its operands: values 0–3 or 17–34 count as writing, but only
                        // when the register being optimised is "r8".
                        if (((int)lu_type.GetValueOrDefault() >= 0
                            && (int)lu_type.GetValueOrDefault() <= 3)
                            || ((int)lu_type.GetValueOrDefault() >= 17 &&
                            (int)lu_type.GetValueOrDefault() <= 34
                            ))
                        {
                            if (rd == "r8")
                            {
                                isModify = true;
                            }
                        }
                    }
                }
                else
                {
                    switch (thumb.E)
                    {
                        case Enum_DAThumb.MOV:
                            {
                                if (thumb.Operands.FirstOrDefault() == rd)
                                {
                                    isModify = true;
                                }
                            }
                            break;
                        // An LDR counts as a plain write only when `rd` is its destination and
                        // `rd` does not appear in its address operand. A load that reads `rd` to
                        // compute the address depends on the earlier value, so it ends the run.
                        case Enum_DAThumb.LDR:
                            {
                                if (thumb.Operands.FirstOrDefault() == rd
                                    && !thumb.Operands.LastOrDefault().Contains(rd)
                                    )
                                {
                                    isModify = true;
                                }
                            }
                            break;
                    }
                }

                if (isModify)
                {
                    if (start < 0) start = i;
                    last_modify_rd = thumb;
                }
                else
                {
                    // A thumb that does not write `rd` ends the current run. The run is flushed
                    // first, so the kept write and labels stay ahead of this thumb in the output.
                    if (start >= 0 && last_modify_rd != null)
                    {
                        OptimizeMultiRd(newthumbs, start, i - start, last_modify_rd);
                    }
                    start = -1;
                    last_modify_rd = null;
                    newthumbs.Add(thumb);
                }
            }

            // A run that reaches the end of the list is never ended by a non-writing thumb, so it
            // is flushed here.
            if (start >= 0 && last_modify_rd != null)
            {
                OptimizeMultiRd(newthumbs, start, thumblist.Count - start, last_modify_rd);
            }

            // The list is replaced in place so that later passes work on the reduced sequence.
            this.thumblist.Clear();
            this.thumblist.AddRange(newthumbs);
        }

        /// <summary>
        /// Replays `multi_count` original thumbs starting at `multi_start`. It keeps every label,
        /// keeps only the run's final write, and drops the earlier writes because that final write
        /// overwrites them.
        /// </summary>
        private void OptimizeMultiRd(List<DAThumb> newthumbs, int multi_start, int multi_count, DAThumb last_modify_rd)
        {
            for (int i = multi_start; i < multi_start + multi_count; i++)
            {
                DAThumb thumb = this.thumblist[i];
                if (thumb.E == Enum_DAThumb.LABEL)
                {
                    newthumbs.Add(thumb);
                    continue;
                }
                else if (thumb == last_modify_rd) // 最后那个修改存储的，要放进去
                {
                    newthumbs.Add(thumb);
                    continue;
                }
            }
        }

        /// <summary>
        /// 移除没什么卵用的 mov 罢了
        /// </summary>
        private void OptimizeMovs()
        {
            // The checker only sees runs of back-to-back MOVs. Any other thumb resets it, because
            // that thumb may read or change registers the checker is tracking.
            using (var loopChecker = new DARV32_MOV_LoopChecker())
            {
                // Non-MOV thumbs are always kept, and a MOV is kept only when the checker reports
                // it as useful.
                var newthumbs = new List<DAThumb>();
                for (int i = 0; i < thumblist.Count; i++)
                {
                    DAThumb thumb = thumblist[i];
                    if (thumb.E == Enum_DAThumb.MOV)
                    {
                        if (loopChecker.Useful(thumb))
                        {
                            newthumbs.Add(thumb);
                        }
                    }
                    else
                    {
                        loopChecker.Reset();
                        newthumbs.Add(thumb);
                    }
                  
                }
                this.thumblist.Clear();
                this.thumblist.AddRange(newthumbs);
            }
        }

        /// <summary>
        /// 得到一个从字符串到标签汇编数据的字典
        ///   直接用这个去查 string label 能获得指定的 label
        /// 得到一个从标签ASM数据到指令地址List的字典
        ///    直接用这个去查 ASMData 能获得那些指令跳跃到这个标签
        /// </summary>
        private void GetAllLabelSources()
        {
            // 名字标签得到
            this.name2labs.Clear();
            // All label names must be known before any jump is resolved, because sources are
            // looked up through `name2labs`. The two loops therefore have to run in this order.
            foreach (var thumb in this.thumblist)
            {
                this.PutInLabelTarget(thumb);
            }

            this.lab2srcs.Clear();
            foreach (var thumb in this.thumblist)
            {
                this.PutInLabelSource(thumb);
            }

            // Useless-jump removal depends on the freshly built `lab2srcs`, so it runs last.
            RemoveUselessJumps();
        }

        private void PutInLabelTarget(DAThumb thumb)
        {
            // The name is mapped to the outer `thumb` rather than the sub-thumb. A label inside a
            // collection therefore resolves to the whole collection. When a name repeats, the last
            // thumb seen wins.
            Action<DAThumb> _put = (_thumb_in) =>
            {
                if (_thumb_in.E == Enum_DAThumb.LABEL && _thumb_in.Operands.Count > 0)
                {
                    string name = _thumb_in.Operands[0];
                    if (!string.IsNullOrEmpty(name))
                        this.name2labs[name] = thumb;
                }
            };
            if (thumb is IDAThumbCollection)
            {
                foreach (var subthumb in ((IDAThumbCollection)thumb).GetThumbs())
                {
                    _put(subthumb);
                }
            }
            else
            {
                _put(thumb);
            }
        }

        /// <summary>
        /// Records the outer thumb as a source of every label its jumps name. For a collection,
        /// each sub-thumb is checked, but the collection itself is the thumb that gets recorded.
        /// </summary>
        private void PutInLabelSource(DAThumb thumb)
        {
            DAThumb lab = null;
            Action<DAThumb> jump_fc = delegate (DAThumb _thumb_in)
            {
                switch (_thumb_in.E)
                {
                    // CBZ and CBNZ carry a register first, so the target label is the second
                    // operand.
                    case Enum_DAThumb.CBZ:
                    case Enum_DAThumb.CBNZ:
                        {
                            if (_thumb_in.Operands.Count >= 2)
                            {
                                if (this.name2labs.TryGetValue(_thumb_in.Operands[1], out lab))
                                {
                                    PutInLabelSource(thumb, lab);
                                }
                            }
                        }
                        break;
                    // B and BL carry the target label as their first operand. Names not found in
                    // `name2labs` are ignored.
                    case Enum_DAThumb.BL:
                    case Enum_DAThumb.B:
                        {
                            if (_thumb_in.Operands.Count > 0)
                            {
                                if (this.name2labs.TryGetValue(_thumb_in.Operands[0], out lab))
                                {
                                    PutInLabelSource(thumb, lab);
                                }
                            }
                        }
                        break;
                }
            };
            if (thumb is IDAThumbCollection)
            {
                foreach (var subthumb in ((IDAThumbCollection)thumb).GetThumbs())
                {
                    jump_fc(subthumb);
                }
            }
            else
            {
                jump_fc(thumb);
            }
        }
        /// <summary>
        /// Creates the source list for a label the first time the label is seen. A thumb is
        /// appended once per jump, so a collection with two jumps to the same label appears twice.
        /// </summary>
        private void PutInLabelSource(DAThumb thumb, DAThumb label)
        {
            List<DAThumb> list = null;
            if (!lab2srcs.TryGetValue(label, out list))
            {
                list = new List<DAThumb>();
                lab2srcs[label] = list;
            }
            list.Add(thumb);
        }

        /// <summary>
        /// 移除紧挨在标签前、只是跳到这个标签的无用跳转
        /// </summary>
        private void RemoveUselessJumps()
        {
            // Rebuilds the list. Whenever a thumb is a jump target, the jumps that sit directly
            // before it and target only it are popped off, since falling through reaches the same
            // place.
            List<DAThumb> newlist = new List<DAThumb>();
            foreach (var thumb in this.thumblist)
            {
                List<DAThumb> sources = null;
                if (!this.lab2srcs.TryGetValue(thumb, out sources))
                {
                    newlist.Add(thumb);
                    continue; // 没有人跳我
                }
                // Keeps popping as long as the previous kept thumb is a source of this target. For
                // example, "CBZ r0, L; B L; L:" loses both jumps. BL is kept because it is a call,
                // and collections are kept because they hold other thumbs besides the jump.
                // `lab2srcs` is not changed, so it still lists the removed jumps.
                while (newlist.Count() > 0 && sources.Contains(newlist.LastOrDefault())
                    && newlist.LastOrDefault().E != Enum_DAThumb.BL
                    && !(newlist.LastOrDefault() is IDAThumbCollection))
                {
                    newlist.RemoveAt(newlist.Count() - 1); // 前面紧挨着的人跳我
                }

                newlist.Add(thumb);

            }

            this.thumblist.Clear();
            this.thumblist.AddRange(newlist);
            // Thumbs were removed, so the position map is rebuilt to match the new list.
            UpdateThumbIndicsInList();
        }

        /// <summary>
        /// 得到所有 BL 指令所调用函数的地址
        /// </summary>
        private void GetAllBLFuncAddresses()
        {
            // Records a callee address only for a BL whose last operand names a function known to
            // `DAS.FuncMap`. The key is the BL thumb itself, and for a collection that is the
            // sub-thumb, which matches the lookup in `PutInCalls`.
            Func<DAThumb, bool> FC = (DAThumb thumb) =>
            {
                if (thumb.E != Enum_DAThumb.BL) return false;
                if (thumb.Operands.Count == 0) return false;
                string name = thumb.Operands.LastOrDefault();
                if (string.IsNullOrEmpty(name)) return false;
                uint addr;
                if (!DAS.FuncMap.TryGetAddress(name, out addr)) return false;
                this.bl2addrs[thumb] = addr;
                return true;
            };

            this.bl2addrs.Clear();
            foreach (var thumb in this.thumblist)
            {
                if (thumb is IDAThumbCollection)
                {
                    foreach (var subthumb in ((IDAThumbCollection)thumb).GetThumbs())
                    {
                        FC(subthumb);
                    }
                }
                else
                {
                    FC(thumb);
                }
            }
        }

        /// <summary>
        /// Caches one register mask per top-level thumb. Alive regions later OR these masks across
        /// their ranges.
        /// </summary>
        private void GetAllRegUsedMasks()
        {
            thumb2usedmask.Clear();
            foreach (var thumb in this.thumblist)
            {
                this.PutInRegUsedMasks(thumb);
            }
        }

        private void PutInRegUsedMasks(DAThumb thumb)
        {
            thumb2usedmask[thumb] = this.GetRegUsedMask(thumb);
        }

        /// <summary>
        /// Builds a 64-bit mask where bit n is set for integer register n (0–31) and bit 32+n for
        /// float register n. For example, the operands "r1", "[r2, #4]", "s3" set bits 1, 2 and 35.
        /// </summary>
        private ulong GetRegUsedMask(DAThumb thumb)
        {
            var mask = 0ul;
            // 先找直接存储量
            foreach (var op in thumb.Operands)
            {
                if (!string.IsNullOrEmpty(op))
                {
                    // [reg, imme]
                    int index = GetRegBitInMask(op);
                    if (index >= 0)
                        mask |= (((ulong)1) << index);
                    // For "[base, offset]", only the base before the comma is parsed. A bracket
                    // with no comma never matches here, and the bracketed string itself does not
                    // parse as a register.
                    if (op.StartsWith("[") && op.EndsWith("]"))
                    {
                        if ((index = op.IndexOf(",")) >= 0)
                        {
                            string op1 = op.SafeSub(1, index - 1);
                            op1 = op1.Trim();
                            index = GetRegBitInMask(op1);
                            if (index >= 0)
                                mask |= (((ulong)1) << index);
                        }
                    }
                }
            }
            // 之后看子的存储量
            if (thumb is IDAThumbCollection)
            {

                // A collection's mask also includes every register its sub-thumbs use, gathered by
                // recursion.
                foreach (var subthumb in ((IDAThumbCollection)thumb).GetThumbs())
                {
                    mask |= this.GetRegUsedMask(subthumb);
                }
            }
            int regbit = -1;
            // Memory, argument and local thumbs keep registers in typed fields as well as
            // operands, so each such field is added to the mask.
            if (thumb is DAOperMemory)
            {
                var memory = (DAOperMemory)thumb;
                regbit = GetRegBitInMask(memory.Register);
                if (regbit >= 0) mask |= (((ulong)1) << regbit);
                if (memory is DASaveMemory)
                {
                    var savememory = (DASaveMemory)memory;
                    regbit = GetRegBitInMask(savememory.ValueRegistor);
                    if (regbit >= 0) mask |= (((ulong)1) << regbit);
                }
                if (memory is DALoadAndSaveMemory)
                {
                    var ladmemory = (DALoadAndSaveMemory)memory;
                    regbit = GetRegBitInMask(ladmemory.LoadRegister);
                    if (regbit >= 0) mask |= (((ulong)1) << regbit);
                    regbit = GetRegBitInMask(ladmemory.SaveRegister);
                    if (regbit >= 0) mask |= (((ulong)1) << regbit);
                }
            }
            if (thumb is DAOperArgument)
            {
                var argument = (DAOperArgument)thumb;
                regbit = GetRegBitInMask(argument.Register);
                if (regbit >= 0) mask |= (((ulong)1) << regbit);
                if (argument is DASaveArgument)
                {
                    var saveargument = (DASaveArgument)argument;
                    regbit = GetRegBitInMask(saveargument.AuxRegister);
                    if (regbit >= 0) mask |= (((ulong)1) << regbit);
                    regbit = GetRegBitInMask(saveargument.AuxRegister2);
                    if (regbit >= 0) mask |= (((ulong)1) << regbit);
                }
                if (argument is DALoadArgument)
                {
                    var loadargument = (DALoadArgument)argument;
                    regbit = GetRegBitInMask(loadargument.AuxRegister);
                    if (regbit >= 0) mask |= (((ulong)1) << regbit);
                    regbit = GetRegBitInMask(loadargument.AuxRegister2);
                    if (regbit >= 0) mask |= (((ulong)1) << regbit);
                }
                if (argument is DALoadArgumentAddress)
                {
                    var loadargument = (DALoadArgumentAddress)argument;
                    regbit = GetRegBitInMask(loadargument.AuxRegister);
                    if (regbit >= 0) mask |= (((ulong)1) << regbit);
                }
            }
            if (thumb is DAOperLocal)
            {
                var sp = (DAOperLocal)thumb;
                regbit = GetRegBitInMask(sp.Register);
                if (regbit >= 0) mask |= (((ulong)1) << regbit);
            }

            if (thumb is DAOperLocalST)
            {
                var sp = (DAOperLocalST)thumb;
                regbit = GetRegBitInMask(sp.Register);
                if (regbit >= 0) mask |= (((ulong)1) << regbit);
            }

            // For a BL, the registers its callee occupies, as reported by `JAL_RegisterOccs` for
            // the target name, are added. A call can therefore make a region look like it uses
            // registers that never appear in its own operands.
            if (thumb.E == Enum_DAThumb.BL && thumb.Operands.Count > 0)
            {
                var occs = JAL_RegisterOccs.GetRegUsedMask(thumb.Operands[0]);
                mask |= occs;
            }

            return mask;
        }

        /// <summary>
        /// Maps a register name to a mask bit: "r"/"x" followed by 0–31 gives 0–31, and "s"
        /// followed by 0–31 gives 32–63. For example, "x31" gives 31 and "s0" gives 32. "r32" gives
        /// −1 because it is out of range, and "sp" gives −1 because "p" is not a number.
        /// </summary>
        private int GetRegBitInMask(string op)
        {
            if (string.IsNullOrEmpty(op)) return -1;
            if (op.StartsWith("r") || op.StartsWith("x"))
            {
                int result = -1;
                if (int.TryParse(op.SafeSub(1), out result))
                {
                    if (result >= 0 && result < 32)
                        return result;
                }
            }
            if (op.StartsWith("s"))
            {
                int result = -1;
                if (int.TryParse(op.SafeSub(1), out result))
                {
                    if (result >= 0 && result < 32)
                        return 32 + result;
                }
            }
            return -1;
        }
        #region 活性区域
        /// <summary>
        /// Maps each thumb to its position in `thumblist`. If the same thumb object appears twice,
        /// it keeps the later index.
        /// </summary>
        private void UpdateThumbIndicsInList()
        {
            this.thumb2indics.Clear();
            for (var index = 0; index < this.thumblist.Count; index++)
            {
                this.thumb2indics[this.thumblist[index]] = index;
            }
        }
        /// <summary>
        /// Cuts `thumblist` into regions that end, inclusively, at each jump target or at one of
        /// three marker operands, with the next region starting right after that thumb. `lab2srcs`,
        /// `thumb2usedmask` and `bl2addrs` must already be filled, because region building reads
        /// them. For example, [A, L1, B, C] with L1 targeted gives the regions A..L1 and B..C.
        /// </summary>
        private void GetAllAliveRegionLeafs()
        {
            if (this.thumblist.Count == 0) return;

            DAThumb regionstart = this.thumblist[0];

            this.aliveregions.Clear();
            UpdateThumbIndicsInList();


            // The scan starts at 1, so a first thumb that is itself a target never closes an empty
            // region. It simply begins the first one.
            for (var index = 1; index < this.thumblist.Count; index++)
            {
                var thumb = this.thumblist[index];

                var lastop = thumb.Operands.LastOrDefault();
                if (this.lab2srcs.ContainsKey(thumb)
                    || lastop == ".RV32_STL_ResetStatus_END"
                    || lastop == ".RV32_InitStackStart_END"
                    || lastop == ".RV32_CheckStack_END")
                {
                    this.aliveregions.Add(this.GetAliveRegion(regionstart, thumb));
                    // When the boundary is the last thumb, nothing follows it, so `regionstart`
                    // becomes null and the fallback region below is skipped.
                    regionstart = index + 1 < this.thumblist.Count ? this.thumblist[index + 1] : null;
                }
            }

            // 最后兜底
            if (regionstart != null)
            {
                var lasttook = this.thumblist.LastOrDefault();
                this.aliveregions.Add(this.GetAliveRegion(regionstart, lasttook));
            }

            // Ids follow list order, so region i covers an earlier range than region i+1.
            for (int i = 0; i < this.aliveregions.Count; i++)
            {
                this.aliveregions[i].Id = i;
            }

            this.AnalyzeAliveRegionMergeRanges();
        }

        /// <summary>
        /// Collects facts over the inclusive index range from `start` to `end`. If either thumb is
        /// missing from `thumb2indics`, the context holds only its endpoints.
        /// </summary>
        private AliveRegionContext GetAliveRegion(DAThumb start, DAThumb end)
        {
            var context = new AliveRegionContext();
            context.StartThumb = start;
            context.EndThumb = end;

            int startindex = -1;
            int endindex = -1;

            if (this.thumb2indics.TryGetValue(start, out startindex))
            {
                if (this.thumb2indics.TryGetValue(end, out endindex))
                {
                    // ORs the cached mask of each thumb in the range, giving every register the
                    // region touches. Thumbs without a cached mask add nothing.
                    for (int index = startindex; index <= endindex; index++)
                    {
                        ulong mask = 0ul;
                        if (this.thumb2usedmask.TryGetValue(this.thumblist[index], out mask))
                        {
                            context.RegisterUsedMask |= mask;
                        }
                    }
                    for (int index = startindex; index <= endindex; index++)
                    {
                        var thumb = this.thumblist[index];
                        PutInAddressFetchs(context, thumb);
                        PutInConstFetchs(context, thumb);
                        PutInImmeUsings(context, thumb);
                        PutInCalls(context, thumb);
                        PutInSLTUs(context, thumb);
                    }
                }
            }

            return context;
        }

        /// <summary>
        /// Groups memory thumbs by the address they access. A sub-thumb is stored as its parent
        /// plus its position, so later edits can find it inside the collection. Recursion goes only
        /// one level deep because children are visited with `parent` set.
        /// </summary>
        private void PutInAddressFetchs(AliveRegionContext arc, DAThumb thumb, DAThumb parent = null, int subindex = -1)
        {
            if (thumb is DAOperMemory)
            {
                var subitem = (DAOperMemory)thumb;
                List<DAThumbAndSubIndex> fetchs;
                if (!arc.AddressFetchs.TryGetValue(subitem.Address, out fetchs))
                {
                    arc.AddressFetchs[subitem.Address] = fetchs = new List<DAThumbAndSubIndex>();
                }
                var subctx = new DAThumbAndSubIndex(subitem);
                if (parent != null) subctx = new DAThumbAndSubIndex(parent, subindex);
                fetchs.Add(subctx);
            }
            // A string-table thumb can itself be recorded above, but its contents are not walked.
            if (thumb is DAFromSTB)
            {
                // 在字符串常量里的，就不去遍历了
                return;
            }

            if (thumb is IDAThumbCollection && parent == null)
            {
                var col = (IDAThumbCollection)thumb;
                subindex = -1;
                foreach (var subitem in col.GetThumbs())
                {
                    subindex++;
                    PutInAddressFetchs(arc, subitem, thumb, subindex);
                }
            }
        }
        /// <summary>
        /// Records every VADD_F32 or VSUB_F32 in the region, stored as a parent and position when
        /// nested. Unlike the other collectors, it does not skip string-table thumbs.
        /// </summary>
        private void PutInConstFetchs(AliveRegionContext arc, DAThumb thumb, DAThumb parent = null, int subindex = -1)
        {
            switch (thumb.E)
            {
                case Enum_DAThumb.VADD_F32:
                case Enum_DAThumb.VSUB_F32:
                    {
                        var ctx = new DAThumbAndSubIndex(thumb);
                        if (parent != null) ctx = new DAThumbAndSubIndex(parent, subindex);
                        arc.ConstFetchs.Add(ctx);
                    }
                    break;
            }
            if (thumb is IDAThumbCollection && parent == null)
            {
                var col = (IDAThumbCollection)thumb;
                subindex = -1;
                foreach (var subitem in col.GetThumbs())
                {
                    subindex++;
                    PutInConstFetchs(arc, subitem, thumb, subindex);
                }
            }
        }

        /// <summary>
        /// Indexes "#" immediates by their 32-bit pattern. Parsing tries int first and then uint,
        /// so "#-1" and "#4294967295" both land on key 0xFFFFFFFF. Text that fits neither, such as
        /// hex, is not recorded.
        /// </summary>
        private void PutInImmeUsings(AliveRegionContext arc, DAThumb thumb, DAThumb parent = null, int subindex = -1)
        {
            foreach (var op in thumb.Operands)
            {
                if (!string.IsNullOrEmpty(op) && op.StartsWith("#"))
                {
                    string text = op.SafeSub(1);
                    int i = 0;
                    uint u = 0;
                    bool valid = false;
                    if (int.TryParse(text, out i))
                    {
                        u = (uint)i;
                        valid = true;
                    }
                    else if (uint.TryParse(text, out u))
                    {
                        valid = true;
                    }
                    if (valid)
                    {
                        List<DAThumbAndSubIndex> usings;
                        if (!arc.ImmeUsings.TryGetValue(u, out usings))
                        {
                            arc.ImmeUsings[u] = usings = new List<DAThumbAndSubIndex>();
                        }
                        var subctx = new DAThumbAndSubIndex(thumb);
                        if (parent != null) subctx = new DAThumbAndSubIndex(parent, subindex);
                        usings.Add(subctx);
                    }
                }
            }
            if (thumb is DAFromSTB)
            {
                // 在字符串常量里的，就不去遍历了
                return;
            }
            if (thumb is IDAThumbCollection && parent == null)
            {
                var col = (IDAThumbCollection)thumb;
                subindex = -1;
                foreach (var subitem in col.GetThumbs())
                {
                    subindex++;
                    PutInImmeUsings(arc, subitem, thumb, subindex);
                }
            }
        }

        /// <summary>
        /// Groups BL thumbs found in `bl2addrs` by callee address. A nested BL matches because
        /// `bl2addrs` stores sub-thumbs, and it is then recorded as its parent plus its position.
        /// </summary>
        private void PutInCalls(AliveRegionContext arc, DAThumb thumb, DAThumb parent = null, int subindex = -1)
        {
            uint addr;
            if (this.bl2addrs.TryGetValue(thumb, out addr))
            {
                List<DAThumbAndSubIndex> usings;
                if (!arc.Calls.TryGetValue(addr, out usings))
                {
                    arc.Calls[addr] = usings = new List<DAThumbAndSubIndex>();
                }
                var subctx = new DAThumbAndSubIndex(thumb);
                if (parent != null) subctx = new DAThumbAndSubIndex(parent, subindex);
                usings.Add(subctx);
            }
            if (thumb is DAFromSTB)
            {
                // 在字符串常量里的，就不去遍历了
                return;
            }
            if (thumb is IDAThumbCollection && parent == null)
            {
                var col = (IDAThumbCollection)thumb;
                subindex = -1;
                foreach (var subitem in col.GetThumbs())
                {
                    subindex++;
                    PutInCalls(arc, subitem, thumb, subindex);
                }
            }
        }

        #endregion
    }
}
