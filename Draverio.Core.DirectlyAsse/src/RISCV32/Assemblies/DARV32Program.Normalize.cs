/*
 * Rewrites the thumb list of a DARV32Program into a fixed-frame RISC-V form. NormalizeStackUsed
 * simulates the stack offset before every thumb and takes the deepest offset as the frame size. It
 * then drops the lr push, the pc pop and sp-to-sp adjustments, turns pushes and pops into
 * single-register stores and loads, and rebases sp-relative operands onto that frame.
 * NormalizeIncludedSTBs wraps STB ladder units as DAFromSTB, normalizes their thumbs in a nested
 * program and flattens them back. NormalizeThumb2RV32 converts thumbs one at a time, passing the
 * covering alive region when there is one. Each time a thumb is swapped for new ones,
 * Blk_PinRV32_Replace keeps the pin ranges in step.
 */
#pragma warning disable CS1591, IDE0060
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public partial class DARV32Program : IDAOtherASMData, IDisposable
    {
        /// <summary>
        /// Works in two passes over thumblist. The first pass records the simulated stack offset in
        /// front of each thumb and the largest offset reached. The second pass builds a new list in
        /// which every sp-relative access is measured from one fixed frame of that size. The
        /// finished list then replaces thumblist.
        /// </summary>
        void NormalizeStackUsed()
        {
            // These hold the indices of the prologue push of lr and the epilogue pop of pc, or -1
            // when none is found. The frame shrink in ssp is applied only when both are found.
            int index_push = -1;
            int index_pop = -1;
            // While the list is rebuilt, sp holds the offset recorded for the current thumb. The
            // pop cases lower it locally before they compute slots.
            int sp = 0;
            int mx_sp = 0;
            DAThumb thumb, newthumb = null;
            List<int> intlist;
            List<DAThumb> thumbs;

            // A later match overwrites an earlier one, so the last lr push and the last pc pop in
            // the list are the ones kept.
            for (int i = 0; i < thumblist.Count; i++)
            {
                thumb = thumblist[i];
                // The test uses Contains and not equality, so a register list such as "{r4, lr}"
                // matches, as does a bare "lr".
                if (thumb.E == Enum_DAThumb.PUSH &&
                    thumb.Operands.Count > 0 &&
                    thumb.Operands[0].Contains("lr"))
                {
                    index_push = i;
                }
                if (thumb.E == Enum_DAThumb.POP &&
                    thumb.Operands.Count > 0 &&
                    thumb.Operands[0].Contains("pc"))
                {
                    index_pop = i;
                }
            }
            // intlist[i] ends up holding the offset that was current before thumblist[i]. The
            // thumbs list is only scratch for exectx.Add in this pass and is cleared before the
            // rebuild.
            intlist = new List<int>();
            thumbs = new List<DAThumb>();
            exectx.ThumbIndex = 0;
            exectx.Spi = 0;
            foreach (var t in thumblist)
            {
                intlist.Add(exectx.Spi);
                const int AddSub = 4;
                int osp = exectx.Spi;
                // exectx.Add is where a thumb's own stack effect on Spi is applied. The value
                // saved in osp lets that effect be undone below.
                exectx.Add(thumbs, t);
                // A thumb in NoStackCalcs leaves Spi unchanged for the thumbs after it. Its own
                // recorded offset is raised by 4, so its accesses are rebased as if one more word
                // were on the stack.
                if (NoStackCalcs.Contains(t))
                {
                    exectx.Spi = osp;
                    intlist[intlist.Count - 1] += AddSub;
                }
                // A ladder call counts as pushing one 4-byte word and a return as popping one.
                // This keeps the offsets of the thumbs after a CALL or RET unit in step with those
                // words.
                if (t is DAFromLadUnit lad)
                {
                    switch (lad.SeemType)
                    {
                        case Enum_ILadUnitType.CALL:
                            exectx.Spi += AddSub;
                            break;
                        case Enum_ILadUnitType.RET:
                            exectx.Spi -= AddSub;
                            break;

                    }
                }
                // mx_sp becomes the deepest point of the simulated stack, and that depth is the
                // size of the fixed frame.
                mx_sp = Math.Max(mx_sp, exectx.Spi);
            }

            {
                // ssp is the amount the explicit sub/add pair must reserve: the frame size less
                // the bytes the lr push itself covered. For example, mx_sp 24 with a push of "{r4,
                // lr}" splits into two registers and gives ssp 24 - 8 = 16.
                int ssp = mx_sp;
                if (index_push >= 0 && index_pop >= 0)
                {
                    thumb = thumblist[index_push];
                    string oper = thumb.Operands[0];
                    oper = oper.Trim();
                    if (oper.StartsWith("{") && oper.EndsWith("}"))
                    {
                        oper = oper.SafeSub(1, oper.Length - 2);
                        var opers = oper.Split(',');
                        ssp -= (opers.Length * 4);
                    }
                    else
                    {
                        // When the operand has no braces, it is treated as a single 4-byte
                        // register.
                        ssp -= 4;
                    }
                }

                // addstbsp is taken from mx_sp before the STB adjustment, so it equals the plain
                // frame size less the unit's LocalSize. mx_sp itself is raised by the unit's Spi,
                // and all non-STB locals, arguments and ladder units are then based on the larger
                // value.
                int addstbsp = mx_sp;
                if (progwork == OtherASM_ProgramWork.STB && progwork_datacontext is DAFromSTB dastb)
                {
                    mx_sp += dastb.Spi;
                    addstbsp -= dastb.LocalSize;
                }

                // The second pass reuses the same list as its output.
                thumbs.Clear();

                // The frame is reserved once, at the head of the list. The release is appended at
                // the tail and also placed before each ret made from a single pc pop.
                if (ssp > 0)
                {
                    thumb = new DAThumb(Enum_DAThumb.SUB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("sp");
                    thumb.Operands.Add("sp");
                    thumb.Operands.Add("#" + ssp.ToString());
                    thumbs.Add(thumb);
                }
                for (int i = 0; i < thumblist.Count; i++)
                {
                    thumb = thumblist[i];
                    sp = intlist[i];
                    // The lr push and pc pop are left out of the output entirely. The registers
                    // they held are saved and restored through the frame instead.
                    if (i != index_push && i != index_pop)
                    {
                        if (thumb is DAOperLocal loc)
                        {
                            // A local, argument or ladder unit gets its Spi set to the full frame
                            // size. Its own code resolves addresses from that value.
                            loc.Spi = mx_sp;
                            thumbs.Add(loc);
                        }
                        else if (ProgWork == OtherASM_ProgramWork.STB && thumb is DAOperLocalST stb)
                        {
                            stb.Spi = addstbsp;
                            thumbs.Add(stb);
                        }
                        else if (thumb is DAOperArgument arg)
                        {
                            arg.Spi = mx_sp;
                            thumbs.Add(arg);
                        }
                        else if (thumb is DAFromLadUnit fromlad)
                        {
                            fromlad.Spi = mx_sp;
                            thumbs.Add(fromlad);
                            {
                                foreach (var _thumb in fromlad.ArmThumbs)
                                {
                                    if (_thumb is DAOperLocal _loc)
                                    {
                                        // Thumbs nested in a ladder unit keep their offset
                                        // relative to the unit's entry point and move with the
                                        // frame. For example, mx_sp 32, an entry offset sp of 8
                                        // and an inner Spi of 12 give 32 + 12 - 8 = 36.
                                        _loc.Spi = mx_sp + _loc.Spi - sp;
                                    }
                                    else if (ProgWork == OtherASM_ProgramWork.STB && _thumb is DAOperLocalST _stb)
                                    {
                                        _stb.Spi = addstbsp + _stb.Spi - sp;
                                    }
                                    else if (_thumb is DAOperArgument _arg)
                                    {
                                        _arg.Spi = mx_sp + _arg.Spi - sp;
                                    }
                                }
                            }
                            // In a CALL unit, the last single-operand push is turned into a store
                            // to the slot the push would have filled. Braces are stripped, and the
                            // slot is mx_sp - sp - 4; for example, mx_sp 32 and sp 8 give [sp,
                            // #20].
                            if (fromlad.SeemType == Enum_ILadUnitType.CALL)
                            {
                                var _found = fromlad.ArmThumbs.LastOrDefault((_thumb) =>
                                {
                                    if (_thumb.E != Enum_DAThumb.PUSH) return false;
                                    if (_thumb.Operands.Count != 1) return false;
                                    return true;
                                });
                                if (_found != null)
                                {
                                    string cur = _found.Operands[0];
                                    int idx = fromlad.ArmThumbs.IndexOf(_found);
                                    DAThumb ts = new DAThumb(Enum_DAThumb.STR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    if (cur.StartsWith("{") && cur.EndsWith("}"))
                                    {
                                        cur = cur.SafeSub(1, cur.Length - 2);
                                    }
                                    ts.Operands.Add(cur);
                                    ts.Operands.Add(string.Format("[sp, #{0}]", mx_sp-sp- 4));
                                    fromlad.ArmThumbs[idx] = ts;

                                    Blk_PinRV32_Replace(_found, ts, ts);
                                }
                            }
                            else if (fromlad.SeemType == Enum_ILadUnitType.RET)
                            {
                                // In a RET unit, the first single-operand pop is turned into a
                                // load. Because the RET was counted as popping a word, its slot is
                                // mx_sp - sp, one word above a CALL's slot at the same offset.
                                var _found = fromlad.ArmThumbs.FirstOrDefault((_thumb) =>
                                {
                                    if (_thumb.E != Enum_DAThumb.POP) return false;
                                    if (_thumb.Operands.Count != 1) return false;
                                    return true;
                                });
                                if (_found != null)
                                {
                                    string cur = _found.Operands[0];
                                    int idx = fromlad.ArmThumbs.IndexOf(_found);
                                    DAThumb ts = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    if (cur.StartsWith("{") && cur.EndsWith("}"))
                                    {
                                        cur = cur.SafeSub(1, cur.Length - 2);
                                    }
                                    ts.Operands.Add(cur);
                                    ts.Operands.Add(string.Format("[sp, #{0}]", mx_sp-sp));
                                    fromlad.ArmThumbs[idx] = ts;

                                    Blk_PinRV32_Replace(_found, ts, ts);
                                }
                            }
                        }
                        else
                        {
                            switch (thumb.E)
                            {
                                // Pushes and pops are expanded into one STR or LDR per register,
                                // each at a fixed frame slot. The expansion only happens when
                                // there is at least one operand; otherwise the thumb is kept as
                                // is.
                                case Enum_DAThumb.PUSH:
                                case Enum_DAThumb.POP:
                                    if (thumb.Operands.Count >= 1)
                                    {
                                        string oper = thumb.Operands[0];
                                        oper = oper.Trim();
                                        if (oper.StartsWith("{") && oper.EndsWith("}"))
                                        {
                                            oper = oper.SafeSub(1, oper.Length - 2);
                                            var opers = oper.Split(',');
                                            bool fs = true;
                                            DAThumb fth = null, eth = null;
                                            if (opers.Length == 0) continue;
                                            if (thumb.E == Enum_DAThumb.PUSH)
                                            {
                                                // Stores go from the highest register index down.
                                                // Index j lands at mx_sp - sp - 4(n - j), so the first
                                                // listed register gets the lowest address, as in a
                                                // push. For example, mx_sp 32, sp 8 and three
                                                // registers give offsets 20, 16 and 12.
                                                for (int j = opers.Length - 1; j >= 0; j--)
                                                {
                                                    string _oper = string.Format("[sp, #{0}]", mx_sp - sp - (opers.Length - j) * 4);
                                                    newthumb = new DAThumb(Enum_DAThumb.STR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                                    newthumb.Operands.Add(opers[j]);
                                                    newthumb.Operands.Add(_oper);
                                                    thumbs.Add(newthumb);
                                                    if (fs)
                                                    {
                                                        fth = newthumb;
                                                    }
                                                    eth = newthumb;
                                                    fs = false;
                                                }
                                            }
                                            else
                                            {
                                                // A pop first drops sp by the list size, so the
                                                // slots it loads are the ones the matching push
                                                // stored. For example, mx_sp 32, sp 20 and three
                                                // registers give sp 8, and loads from offsets 12, 16
                                                // and 20 in list order.
                                                sp -= (opers.Length * 4);
                                                for (int j = 0; j < opers.Length; j++)
                                                {
                                                    string _oper = string.Format("[sp, #{0}]", mx_sp - sp - (opers.Length - j) * 4);
                                                    newthumb = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                                    newthumb.Operands.Add(opers[j]);
                                                    newthumb.Operands.Add(_oper);
                                                    thumbs.Add(newthumb);
                                                    if (fs)
                                                    {
                                                        fth = newthumb;
                                                    }
                                                    eth = newthumb;
                                                    fs = false;
                                                }
                                            }

                                            // The original push or pop is pinned to the span from
                                            // the first to the last instruction it became.
                                            Blk_PinRV32_Replace(thumb, fth, eth);
                                            continue;
                                        }
                                        else
                                        {
                                            DAThumb fth = null, eth = null;
                                            string _oper;
                                            Enum_DAThumb en = Enum_DAThumb.LDR;
                                            if (thumb.E == Enum_DAThumb.PUSH)
                                            {
                                                en = Enum_DAThumb.STR;
                                            }
                                            else
                                            {
                                                // For a single-register pop, sp is lowered by one
                                                // word before the slot is computed, which matches
                                                // the slot of a single push made at that lower
                                                // offset.
                                                sp -= 4;
                                            }
                                            bool ret = false;
                                            // Popping pc is a function return. It becomes a reload
                                            // of ra, a release of the frame and ret, and the pin
                                            // range covers these instructions.
                                            if (thumb.E == Enum_DAThumb.POP && oper == "pc")
                                            {
                                                oper = "ra";
                                                ret = true;
                                            }
                                            newthumb = new DAThumb(en, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                            newthumb.Operands.Add(oper);
                                            _oper = string.Format("[sp, #{0}]", mx_sp - sp - 4);
                                            newthumb.Operands.Add(_oper);
                                            thumbs.Add(newthumb);
                                            fth = newthumb;
                                            eth = newthumb;
                                            if (ret)
                                            {
                                                // The frame release comes before ret, so each return
                                                // leaves sp as it was on entry.
                                                if (ssp > 0)
                                                {
                                                    newthumb = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                                    newthumb.Operands.Add("sp");
                                                    newthumb.Operands.Add("sp");
                                                    newthumb.Operands.Add("#" + ssp.ToString());
                                                    thumbs.Add(newthumb);
                                                }
                                                newthumb = new DANamedInst("ret", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                                thumbs.Add(newthumb);
                                                eth = newthumb;
                                            }

                                            Blk_PinRV32_Replace(thumb, fth, eth);
                                            continue;
                                        }
                                    }
                                    // A push or pop with no operands is passed through unchanged.
                                    thumbs.Add(thumb);
                                    continue;
                                case Enum_DAThumb.ADD:
                                case Enum_DAThumb.SUB:
                                    // Adjustments of sp by itself are dropped, because the single
                                    // frame reserved at the head replaces all of them.
                                    if (thumb.Operands.Count >= 3 &&
                                    thumb.Operands[0] == "sp" &&
                                    thumb.Operands[1] == "sp")
                                    {
                                        continue;
                                    }
                                    else if (thumb.Operands.Count >= 3 &&
                                    thumb.Operands[1] == "sp" &&
                                    thumb.Operands[2].StartsWith("#"))
                                    {
                                        int v3 = 0;
                                        if (int.TryParse(thumb.Operands[2].SafeSub(1), out v3))
                                        {
                                            newthumb = new DAThumb(thumb.E, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                            newthumb.Operands.Add(thumb.Operands[0]);
                                            newthumb.Operands.Add("sp");
                                            // Address arithmetic from sp is shifted by the
                                            // distance between the moving sp and the fixed one.
                                            // For example, add r0, sp, #4 at offset 8 in a 16-byte
                                            // frame becomes add r0, sp, #12.
                                            newthumb.Operands.Add(string.Format("#{0}", v3 + mx_sp - sp));
                                            thumbs.Add(newthumb);
                                            Blk_PinRV32_Replace(thumb, newthumb, newthumb);
                                            continue;
                                        }
                                    }
                                    thumbs.Add(thumb);
                                    continue;
                                case Enum_DAThumb.LDR:
                                case Enum_DAThumb.STR:
                                    if (thumb.Operands.Count >= 2)
                                    {
                                        if (thumb.Operands[1].StartsWith("[sp") && thumb.Operands[1].EndsWith("]"))
                                        {
                                            int ix = thumb.Operands[1].IndexOf('#');
                                            int v2 = 0;
                                            // The immediate is read between '#' and the closing
                                            // bracket; for example, "[sp, #8]" yields 8. An
                                            // operand without '#', or with text that does not
                                            // parse, is kept unchanged.
                                            if (ix >= 0 && int.TryParse(thumb.Operands[1].SafeSub(ix + 1, thumb.Operands[1].Length - ix - 2), out v2))
                                            {
                                                newthumb = new DAThumb(thumb.E, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                                newthumb.Operands.Add(thumb.Operands[0]);
                                                // The rebasing works the same way as for sp
                                                // arithmetic: the new offset is v2 + mx_sp - sp.
                                                newthumb.Operands.Add(string.Format("[sp, #{0}]", v2 + mx_sp - sp));
                                                thumbs.Add(newthumb);
                                                Blk_PinRV32_Replace(thumb, newthumb, newthumb);
                                                continue;
                                            }
                                        }
                                    }
                                    thumbs.Add(thumb);
                                    continue;
                            }
                            // Any other kind of thumb is copied through unchanged.
                            thumbs.Add(thumb);
                        }
                    }
                }
                // The frame is released at the end of the list, matching the sub at its head.
                if (ssp > 0)
                {
                    thumb = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("sp");
                    thumb.Operands.Add("sp");
                    thumb.Operands.Add("#" + ssp.ToString());
                    thumbs.Add(thumb);
                }
                // thumblist is swapped for the rebuilt list in place, so any other holder of the
                // same list object sees the result.
                thumblist.Clear();
                thumblist.AddRange(thumbs);
            }
        }
        /// <summary>
        /// Only STB ladder units that are not yet DAFromSTB are handled. The loop replaces each one
        /// at its own index, so positions in thumblist do not shift.
        /// </summary>
        void NormalizeIncludedSTBs()
        {
            for (int curpos = 0; curpos < thumblist.Count(); ++curpos)
            {
                if (thumblist[curpos] is DAFromLadUnit pat)
                {
                    if (pat.SeemType == Enum_ILadUnitType.STB && !(pat is DAFromSTB))
                    {
                        // The new unit copies the wrapped unit's identity, code and stack offset.
                        // LocalSize comes from the STB table keyed by its Unit.
                        var prog = new DAFromSTB(pat.Unit);
                        prog.SeemType = Enum_ILadUnitType.STB;
                        prog.ExeTask = pat.ExeTask;
                        prog.BuildMode = pat.BuildMode;
                        prog.ArmThumbs.Clear();
                        prog.ArmThumbs.AddRange(pat.ArmThumbs);
                        prog.Spi = pat.Spi;
                        prog.LocalSize = DALadBlock.STB_LocalSizes[prog.Unit];

                        // Pins that pointed at the old unit are moved to its replacement before
                        // the list entry is swapped.
                        Blk_PinRV32_Replace(pat, prog, prog);
                        thumblist[curpos] = prog;

                        // The nested program runs with ProgWork set to STB and this unit as its
                        // data context. That is the combination the STB branch of
                        // NormalizeStackUsed checks for when it applies Spi and LocalSize.
                        prog.Prog = new DARV32Program(fromarm);
                        prog.Prog.ProgWork = OtherASM_ProgramWork.STB;
                        prog.Prog.ProgWork_DataContext = prog;
                        prog.Prog.Blk_PinRV32_LoadSTB(this);

                        // The unit's thumbs are normalized inside the nested program with the
                        // shared ladder, execution and argument contexts. Pin data is loaded
                        // before this step and handed back after it.
                        prog.Prog.NormalizeThumb(
                          prog.ArmThumbs,
                          dalad, exectx, argctx, OtherASM_ProgramWork.STB);
                        Blk_PinRV32_LoadSTBBack(prog.Prog);
                        prog.ArmThumbs.Clear();
                        // The nested result is flattened back into the unit. Ladder units found
                        // there contribute their own thumbs, one level deep, and all other thumbs
                        // are added directly.
                        foreach (var t in prog.Prog.thumblist)
                        {
                            if (t is DAFromLadUnit _pat)
                                prog.ArmThumbs.AddRange(_pat.ArmThumbs);
                            else
                                prog.ArmThumbs.Add(t);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The conversion itself runs first. CheckAndManageRV32 runs only after every thumb has
        /// been converted.
        /// </summary>
        void NormalizeThumb2RV32()
        {
            NormalizeThumb2RV32(this);

            CheckAndManageRV32();
        }
        /// <summary>
        /// Thumbs are walked in list order. A thumb inside an alive region's start..end index range
        /// is converted with that region, and every other thumb is converted without one. A region
        /// is used only when both of its end thumbs are set and found in thumb2indics; otherwise
        /// its thumbs are treated as outside any region.
        /// </summary>
        void NormalizeThumb2RV32(DARV32Program rv32_prog)
        {
            // Every region's state is initialized before any thumb is converted.
            foreach (var t in rv32_prog.aliveregions) t.BS_Init();
            int nthumb = 0;
            foreach (var aliive_region in rv32_prog.aliveregions)
            {
                int st, et;
                if (aliive_region.StartThumb != null &&
                    aliive_region.EndThumb != null &&
                    rv32_prog.thumb2indics.TryGetValue(aliive_region.StartThumb, out st) &&
                    rv32_prog.thumb2indics.TryGetValue(aliive_region.EndThumb, out et))
                {
                    // The thumbs between the previous region and this one are converted without a
                    // region.
                    for (int t = nthumb; t < st; t++)
                        rv32_prog.NormalizeThumb2RV32(rv32_prog.thumblist[t], null);
                    for (int t = st; t <= et; t++)
                        rv32_prog.NormalizeThumb2RV32(rv32_prog.thumblist[t], null, aliive_region);
                    // Each thumb is visited exactly once only when regions come in ascending,
                    // non-overlapping order. If a region starts before nthumb, the gap loop does
                    // nothing and the region loop starts again from st.
                    nthumb = et + 1;
                }
            }
            // The thumbs after the last used region, or the whole list when no region is used, are
            // converted without a region.
            for (; nthumb < rv32_prog.thumblist.Count; nthumb++)
                rv32_prog.NormalizeThumb2RV32(rv32_prog.thumblist[nthumb], null);
        }
    }
}
