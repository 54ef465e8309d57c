/*
 * Lowers one block of a ladder, STL or FBD network into DAThumb instructions, appending them
 * through exectx.Add and recursing into child items with per-child DALadExeTask objects. A task
 * carries the register number (RID) that holds the current condition, plus optional TrueLabel and
 * FalseLabel branch targets. A parent sets those labels so that children short-circuit with CBZ or
 * CBNZ, and it emits the matching LABEL itself whenever it created that label. Fresh labels take
 * the form ".L<n>", built from the shared exectx.UsedLabels counter. Extra registers come from
 * AllocRegister and are handed back with DeallocRegister on the task they came from, innermost
 * first.
 */
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.DirectlyAsse.FBDs;
using Draverio.Common.Programs.FBDs;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public partial class DALadBlock
    {
        /// <summary>
        /// Dispatches first on the network's program type. STL blocks go to stlblock and FBD blocks
        /// go to fbdblock. Everything else, including a DAFbdBlock_Branch inside an FBD network, is
        /// lowered by its block kind e. Children mostly receive clones of exetask, but the Or and
        /// Branch cases also allocate from, restore into and temporarily replace exetask itself.
        /// </summary>
        public void BuildThumb(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask)
        {
            if (net.ProgType == Enum_ProgramType.Stl)
            {
                // The STL block receives a one-element task list holding a clone of exetask.
                // strRegisterRange is taken from the clone's RID before any reassignment; for
                // example, RID 4 yields "r4". That same string is then passed to both
                // UsingRegisterEnd and UsingRegisterBegin.
                DALadExeTask dletTemp = exetask.Clone();
                List<DALadExeTask> exetasks = new List<DALadExeTask>();
                exetasks.Add(dletTemp);
                string strRegisterRange = "r" + dletTemp.RID;

                // The null-conditional call yields null when OtherASM is null, and null != true
                // holds. So with no OtherASM, or when STL_InitHeadTask returns false, the clone's
                // RID is set to 7. Only a true result keeps whatever RID the clone holds after the
                // call.
                if(exectx.OtherASM?.STL_InitHeadTask(list, exectx, dletTemp) != true)
                    dletTemp.RID = 7;
                // UsingRegisterEnd is emitted before the STL body and UsingRegisterBegin after it,
                // so the nested code is bracketed by the same register range string.
                exectx.UsingRegisterEnd(list, strRegisterRange);

                stlblock?.BuildThumb(list, exectx, exetasks);

                exectx.UsingRegisterBegin(list, strRegisterRange);
            }
            else if (net.ProgType == Enum_ProgramType.FBD && !(this is DAFbdBlock_Branch))
            {
                // FBD blocks are lowered by fbdblock with no value conversion. DAFbdBlock_Branch
                // instances are excluded here and fall into the switch below, so they are laid out
                // like a ladder branch.
                fbdblock?.BuildThumb(list, exectx, exetask, Enum_FbdValConv.None, null);
            }
            else
            {
                // And, Or, Ex, Branch and Empty take thumbindex from exectx.ThumbIndex on entry
                // and compute thumbcount as the difference on exit, so the count includes nested
                // items. Collection records neither. One measures only the unit body between its
                // begin and end parts.
                switch (e)
                {
                    // Collection comes into play when a network contains multiple unconnected objects.
                    case Enum_DALadBlock.Collection:
                        // Each item is an independent sub-network of the same network and is
                        // lowered in turn with its own task. AsStartRegister is called on exetask
                        // before every item and once more after the loop.
                        for(int i = 0; i < items.Count(); i++)
                        {
                            DALadBlock itm = items[i];
                            // nextitm is the following sibling. For the last item it is whatever
                            // parent.GetNext returns for this collection, which may be null. Its
                            // flags are merged below, so an item's task also reflects the register
                            // needs of the block that comes after it.
                            DALadBlock nextitm = i + 1 < items.Count() ? items[i + 1] : parent?.GetNext(this);
                            {
                                // The book record links the current instruction index to the
                                // ladder, the network ID and the item's Y0 row. It is added before
                                // any of this item's instructions are emitted.
                                var bat = new DAMachineCodeBookAt2Lad();
                                bat.ThumbIndex = exectx.ThumbIndex;
                                bat.Lad = parent.Lad;
                                bat.N = net.ID;
                                bat.Y = itm.Y0;
                                exectx.BookAts.Add(bat);
                            }

                            bool bMathmaticRegister = false;
                            bool bShiftRegister = false;

                            // The two flags are ORed from the item and, when present, from
                            // nextitm. For example, if only nextitm has ContainsShiftRegister,
                            // bShiftRegister is still true and the item's task gets FullShift.
                            bMathmaticRegister |= (itm.flags & Enum_DALadBlock_Flags.ContainsMathmaticRegister) != 0;
                            bShiftRegister |= (itm.flags & Enum_DALadBlock_Flags.ContainsShiftRegister) != 0;
                            if (nextitm != null)
                            {
                                bMathmaticRegister |= (nextitm.flags & Enum_DALadBlock_Flags.ContainsMathmaticRegister) != 0;
                                bShiftRegister |= (nextitm.flags & Enum_DALadBlock_Flags.ContainsShiftRegister) != 0;
                            }

                            // This call is placed before the STL test, so it is emitted even for
                            // items whose code the STL guard may skip.
                            exetask.AsStartRegister(list, exectx);
                            // When an STL signal is set and the item has neither
                            // ResetWhileConditionFalse nor GlobalSave, the item's code is jumped
                            // over while the signal is zero. Items with either flag take the else
                            // path, and their code is reached regardless of the signal.
                            if(!string.IsNullOrEmpty(exectx.StlSignal) && (itm.Flags & Enum_DALadBlock_Flags.ResetWhileConditionFalse) == 0 && (itm.Flags & Enum_DALadBlock_Flags.GlobalSave) == 0)
                            {
                                DALadExeTask letnew = exetask.Clone();
                                letnew.FullMath = bMathmaticRegister;
                                letnew.FullShift = bShiftRegister;
                                // A fresh label comes from the shared counter; for example,
                                // UsedLabels 12 gives ".L12" and leaves 13. The label is also
                                // handed to the item as its FalseLabel, so the item's own false
                                // branches land on the LABEL emitted after it.
                                letnew.FalseLabel = string.Format(".L{0}", exectx.UsedLabels++);

                                // MOV loads the STL signal into the condition register, and CBZ
                                // jumps over the item when that register is zero. The instruction
                                // comment records the network ID and the item's X0,Y0 position as
                                // the leftmost input.
                                DAThumb dat = new DAThumb(Enum_DAThumb.MOV);
                                dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                dat.Operands.Add(exectx.StlSignal);
                                dat.Comment = string.Format("网络{0}({1},{2})最左侧输入", net.ID, itm.X0, itm.Y0);
                                exectx.Add(list, dat);
                                dat = new DAThumb(Enum_DAThumb.CBZ);
                                dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                dat.Operands.Add(letnew.FalseLabel);
                                exectx.Add(list, dat);
                                itm.BuildThumb(list, exectx, letnew);
                                dat = new DAThumb(Enum_DAThumb.LABEL);
                                dat.Operands.Add(letnew.FalseLabel);
                                exectx.Add(list, dat);
                            }
                            else
                            {
                                // Without the STL guard, the item gets a clone of exetask that
                                // carries the caller's labels unchanged plus the merged FullMath
                                // and FullShift flags.
                                DALadExeTask eltnew = exetask.Clone();
                                eltnew.FullMath = bMathmaticRegister;
                                eltnew.FullShift = bShiftRegister;
                                itm.BuildThumb(list, exectx, eltnew);
                            }
                        }
                        // The start-register step is emitted once more after the last item, so the
                        // block ends with the same step that preceded each item.
                        exetask.AsStartRegister(list, exectx);
                        break;
                    // rid = r0 . r1 . r2 . r3, assignment occurs at the last several thumb commands.
                    case Enum_DALadBlock.And:
                        // thumbindex marks where this AND chain's instructions begin.
                        thumbindex = exectx.ThumbIndex;
                        {
                            // caseDetect holds the indices of items with InputConvert, GlobalSave
                            // or ResetWhileConditionFalse. Those items split the chain into
                            // segments, and the harder path below places its jumps so that they
                            // land on these items rather than past them.
                            var caseDetect = new List<int>();
                            for (int i = 0; i < items.Count(); i++)
                            {
                                DALadBlock itm = items[i];
                                if ((itm.Flags & Enum_DALadBlock_Flags.InputConvert) != 0 || (itm.Flags & Enum_DALadBlock_Flags.GlobalSave) != 0 || (itm.Flags & Enum_DALadBlock_Flags.ResetWhileConditionFalse) != 0)
                                    caseDetect.Add(i);
                            }

                            // Easier.
                            if (caseDetect.Count() == 0)
                            {
                                // strPreFalse is the caller's false label when one was given.
                                // Otherwise it is a fresh label that this block emits after the
                                // chain. Every item except the last jumps to it when false, so one
                                // false item skips all the remaining ones.
                                string strPreFalse = exetask.FalseLabel;
                                if (string.IsNullOrEmpty(strPreFalse))
                                    strPreFalse = string.Format(".L{0}", exectx.UsedLabels++);

                                foreach (DALadBlock itm in items)
                                {
                                    // A new task is built rather than a clone. Only Flags and RID
                                    // are copied from exetask; RID_StandBy, FullMath and FullShift
                                    // are not carried over here.
                                    DALadExeTask leta_new = new DALadExeTask();
                                    leta_new.Flags = exetask.Flags;
                                    leta_new.RID = exetask.RID;
                                    // The last item keeps exetask's own labels. When the caller
                                    // passed none, the chain's result is simply left in register
                                    // RID.
                                    if (itm == items.LastOrDefault())
                                    {
                                        leta_new.TrueLabel = exetask.TrueLabel;
                                        leta_new.FalseLabel = exetask.FalseLabel;
                                    }
                                    else
                                    {
                                        leta_new.TrueLabel = null;
                                        leta_new.FalseLabel = strPreFalse;
                                    }
                                    itm.BuildThumb(list, exectx, leta_new);
                                }

                                // The local false label is emitted only when this block created
                                // it. A caller-supplied false label is emitted by the caller.
                                if (string.IsNullOrEmpty(exetask.FalseLabel))
                                {
                                    DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                    dat.Operands.Add(strPreFalse);
                                    exectx.Add(list, dat);
                                }
                            }
                            // Much harder now~!
                            else
                            {
                                // iLevelDelivery is the first index of the current segment. Each
                                // detected index ici closes the segment [iLevelDelivery, ici], and
                                // the label strLevelShortCircuitPath is placed just before
                                // items[ici].
                                int iLevelDelivery = 0;
                                foreach (int ici in caseDetect)
                                {
                                    // The label name is formed without incrementing the counter,
                                    // and the counter advances only when the segment has items
                                    // before ici. A flagged item that starts its own segment emits
                                    // no CBZ or LABEL, so its unused name is taken again by the
                                    // next fresh label.
                                    string strLevelShortCircuitPath = string.Format(".L{0}", exectx.UsedLabels);
                                    if (iLevelDelivery < ici)
                                        exectx.UsedLabels++;
                                    // Example with four items and caseDetect [2]: a CBZ to .Ln
                                    // comes first (when x0 is nonzero), item 0 gets FalseLabel .Ln
                                    // and item 1 gets no labels. Then LABEL .Ln is emitted, and
                                    // item 2 gets the caller's FalseLabel because 2 is the last
                                    // detected index. Item 3 is left to the tail loop below.
                                    for (int i = iLevelDelivery; i <= ici; i++)
                                    {
                                        // At the first item of a segment, a CBZ to the
                                        // short-circuit label tests the incoming register. This
                                        // test is left out only for the first segment of a block
                                        // whose x0 is 0.
                                        if (i == iLevelDelivery && iLevelDelivery < ici)
                                        {
                                            if (iLevelDelivery != 0 || x0 != 0)
                                            {
                                                DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                                dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                                dat.Operands.Add(strLevelShortCircuitPath);
                                                exectx.Add(list, dat);
                                            }
                                        }
                                        else if (i == ici && iLevelDelivery < ici)
                                        {
                                            DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                            dat.Operands.Add(strLevelShortCircuitPath);
                                            exectx.Add(list, dat);
                                        }

                                        DALadExeTask letnew = new DALadExeTask();
                                        letnew.Flags = exetask.Flags;
                                        letnew.RID = exetask.RID;
                                        letnew.RID_StandBy = exetask.RID_StandBy;

                                        // The final item of the whole block takes the caller's
                                        // labels. A flagged item takes the caller's FalseLabel
                                        // only if it is the last detected one. The item just
                                        // before a flagged item gets no labels, so its result
                                        // falls through into it. Any other item jumps to the
                                        // short-circuit label when false.
                                        if (i + 1 >= items.Count())
                                        {
                                            letnew.TrueLabel = exetask.TrueLabel;
                                            letnew.FalseLabel = exetask.FalseLabel;
                                        }
                                        else if (i == ici)
                                        {
                                            letnew.TrueLabel = null;
                                            letnew.FalseLabel = ici == caseDetect.LastOrDefault() ? exetask.FalseLabel : null;
                                        }
                                        else if (i == ici - 1)
                                        {
                                            letnew.TrueLabel = null;
                                            letnew.FalseLabel = null;
                                        }
                                        else
                                        {
                                            letnew.TrueLabel = null;
                                            letnew.FalseLabel = strLevelShortCircuitPath;
                                        }

                                        items[i].BuildThumb(list, exectx, letnew);
                                    }

                                    // The next segment starts right after the flagged item.
                                    iLevelDelivery = ici + 1;
                                }

                                // Items after the last flagged index form a plain short-circuit
                                // tail, as in the easy path. When the caller has no false label, a
                                // fresh one is made and a CBZ tests the register first, so a false
                                // result left by the flagged item skips the whole tail.
                                if (iLevelDelivery < items.Count())
                                {
                                    string strPreFalse = exetask.FalseLabel;
                                    if (string.IsNullOrEmpty(strPreFalse))
                                    {
                                        strPreFalse = string.Format(".L{0}", exectx.UsedLabels++);
                                        DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                        dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                        dat.Operands.Add(strPreFalse);
                                        exectx.Add(list, dat);
                                    }

                                    for (int i = iLevelDelivery; i < items.Count(); i++)
                                    {
                                        // Tail tasks are full clones of exetask, whereas the
                                        // segment tasks above copy only Flags, RID and
                                        // RID_StandBy.
                                        DALadExeTask letanew = exetask.Clone();

                                        if (i + 1 >= items.Count())
                                        {
                                            letanew.TrueLabel = exetask.TrueLabel;
                                            letanew.FalseLabel = exetask.FalseLabel;
                                        }
                                        else
                                        {
                                            letanew.TrueLabel = null;
                                            letanew.FalseLabel = strPreFalse;
                                        }
                                        items[i].BuildThumb(list, exectx, letanew);
                                    }

                                    if (string.IsNullOrEmpty(exetask.FalseLabel))
                                    {
                                        DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                        dat.Operands.Add(strPreFalse);
                                        exectx.Add(list, dat);
                                    }
                                }
                            }
                        }
                        // thumbcount counts every instruction added since thumbindex, including
                        // those of nested items.
                        thumbcount = exectx.ThumbIndex - thumbindex;
                        break;
                    // rid = r0 | r1 | r2 | r3, assignment occurs at the front of the several thumb commands.
                    case Enum_DALadBlock.Or:
                        // thumbindex marks the start of this OR block's instructions.
                        thumbindex = exectx.ThumbIndex;
                        // The heavier path is chosen from this block's own InputConvert,
                        // OutputLogic or GlobalSave flags. iCountSpe below counts items that carry
                        // GlobalSave, OutputLogic or InputConvert.
                        if ((flags & Enum_DALadBlock_Flags.InputConvert) != 0 || (flags & Enum_DALadBlock_Flags.OutputLogic) != 0 || (flags & Enum_DALadBlock_Flags.GlobalSave) != 0)
                        {
                            // 启动重载器法则
                            // if (reg1 dual P_OR_N) || reg2 || reg3
                            // check again if (reg1 dual P_OR_N) || reg2 || reg3
                            // 此时不设置Reset的Flag，因为有PosDual和NegDual信号独立结果的寄存横跳需求，Status寄存器暂时抛弃。
                            string strTrue = exetask.TrueLabel;
                            // strTrue is where any true item jumps. When the caller has no
                            // TrueLabel, a fresh label is made and emitted at the end of this
                            // case. strFalse starts as the caller's FalseLabel and may stay null.
                            if (string.IsNullOrEmpty(strTrue))
                                strTrue = string.Format(".L{0}", exectx.UsedLabels++);
                            string strFalse = exetask.FalseLabel;
                            // Items are split into special ones (GlobalSave, OutputLogic or
                            // InputConvert) and normal ones. For example, five items with two
                            // special ones give iCountSpe 2 and iCountNor 3.
                            int iCountSpe = items.Count(_item => (_item.Flags & Enum_DALadBlock_Flags.GlobalSave) != 0 || (_item.Flags & Enum_DALadBlock_Flags.OutputLogic) != 0 || (_item.Flags & Enum_DALadBlock_Flags.InputConvert) != 0);
                            int iCountNor = items.Count() - iCountSpe;

                            DALadExeTask exno = null;
                            bool bExPushed = false;
                            // With X0 > 0 and both kinds of items present, the incoming task is
                            // kept in exno and exetask becomes a newly allocated status task. The
                            // special items then work on that task, and the unwinding block below
                            // stores the result back into exno and switches exetask back.
                            if (X0 > 0 && iCountSpe > 0 && iCountNor > 0)
                            {
                                // ithcount_3 records the list length so that any instructions
                                // appended by AllocRegister can be scanned. Finding a PUSH among
                                // them sets bExPushed, which later makes the true path emit a
                                // matching POP.
                                int ithcount_3 = list.Count();
                                exno = exetask;
                                exetask = exno.AllocRegister(list, exectx, OtherASM_RegisterFunction.InternalStatus);

                                // It's a SUB function call?
                                if (list.Count() > ithcount_3)
                                {
                                    int tempindex = -1;
                                    for (int tmpi = ithcount_3; tmpi < list.Count(); tmpi++)
                                    {
                                        if (list[tmpi].E == Enum_DAThumb.PUSH)
                                        {
                                            tempindex = tmpi;
                                            break;
                                        }
                                    }

                                    if (tempindex >= 0)
                                    {
                                        bExPushed = true;
                                        // Delay to pop or not..
                                        if (!string.IsNullOrEmpty(exetask.TrueLabel) && !string.IsNullOrEmpty(strTrue) && strTrue.Equals(exetask.TrueLabel))
                                            strTrue = string.Format(".L{0}", exectx.UsedLabels++);
                                    }
                                }

                                // Without an OtherASM, RestoreRegister is called right after
                                // allocation with exno as its source.
                                if (exectx.OtherASM == null)
                                    exetask.RestoreRegister(list, exectx, exno);
                            }

                            // With several special items, leta accumulates their OR and letb holds
                            // each item's result. letb is restored from exetask before every item,
                            // and the item runs with no labels so it cannot branch away. The first
                            // result is stored into leta and later ones are ORR-ed into it.
                            if (iCountSpe > 1)
                            {
                                // 先或同类法则。
                                // 第一条或同类作为统计，然后是不断地或下去，计数器归零后，嗯。

                                DALadExeTask leta = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.InternalStatus);
                                DALadExeTask letb = leta.AllocRegister(list, exectx, OtherASM_RegisterFunction.InternalStatus);

                                DAThumb dat = null;
                                bool bClsEd = true;

                                foreach (DALadBlock itminner in items)
                                {
                                    if ((itminner.Flags & Enum_DALadBlock_Flags.GlobalSave) != 0 || (itminner.Flags & Enum_DALadBlock_Flags.OutputLogic) != 0 || (itminner.Flags & Enum_DALadBlock_Flags.InputConvert) != 0)
                                    {
                                        letb.RestoreRegister(list, exectx, exetask);

                                        DALadExeTask letninner = letb.Clone();
                                        letninner.TrueLabel = null;
                                        letninner.FalseLabel = null;

                                        itminner.BuildThumb(list, exectx, letninner);

                                        if (bClsEd)
                                            leta.UpdateStoredRegister(list, exectx, letb);
                                        else
                                            leta.UpdateStoredRegister(list, exectx, letb, Enum_DAThumb.ORR);
                                        bClsEd = false;
                                    }
                                }

                                // Registers are released innermost first: letb back to leta, then
                                // leta back to exetask after leta's value has been stored there. A
                                // CBNZ then jumps to strTrue if any special item was nonzero.
                                leta.DeallocRegister(list, exectx, letb);
                                exetask.UpdateStoredRegister(list, exectx, leta);
                                exetask.DeallocRegister(list, exectx, leta);

                                dat = new DAThumb(Enum_DAThumb.CBNZ);
                                dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                dat.Operands.Add(strTrue);
                                exectx.Add(list, dat);
                            }
                            else if (iCountSpe == 1)
                            {
                                // A single special item needs no accumulator. It is built on a
                                // clone with TrueLabel strTrue, so it jumps there itself when true
                                // and falls through otherwise.
                                foreach (DALadBlock itminner in items)
                                {
                                    if ((itminner.Flags & Enum_DALadBlock_Flags.GlobalSave) != 0 || (itminner.Flags & Enum_DALadBlock_Flags.OutputLogic) != 0 || (itminner.Flags & Enum_DALadBlock_Flags.InputConvert) != 0)
                                    {
                                        DALadExeTask letninner = exetask.Clone();
                                        letninner.TrueLabel = strTrue;
                                        letninner.FalseLabel = null;

                                        itminner.BuildThumb(list, exectx, letninner);
                                    }
                                }
                            }

                            // Unwinds the task allocated at the top. The fall-through path
                            // branches over the true-path code to strLabelifBlocked. At the
                            // strTrue LABEL, the result is stored back into exno, a pushed
                            // register is popped, and control branches on to the true target.
                            if (exno != null)
                            {
                                // Reset rid before the efficient buildup..

                                string strLabelifBlocked = string.Format(".L{0}", exectx.UsedLabels++);
                                exno.DeallocRegister(list, exectx, exetask);

                                DAThumb datemp = new DAThumb(Enum_DAThumb.B);
                                datemp.Operands.Add(strLabelifBlocked);
                                exectx.Add(list, datemp);
                                datemp = new DAThumb(Enum_DAThumb.LABEL);
                                datemp.Operands.Add(strTrue);
                                exectx.Add(list, datemp);

                                exno.UpdateStoredRegister(list, exectx, exetask);

                                if (bExPushed)
                                {
                                    // When exectx.OtherASM is a DARV32FromARM, the POP restores
                                    // RID_StandBy and is also recorded in that object's
                                    // NoStackCalcs. Otherwise the POP restores the task's RID.
                                    if (exectx.OtherASM is Draverio.Core.DirectlyAsse.RISCV32.Assemblies.DARV32FromARM)
                                    {
                                        var otherasm = (Draverio.Core.DirectlyAsse.RISCV32.Assemblies.DARV32FromARM)exectx.OtherASM;

                                        datemp = new DAThumb(Enum_DAThumb.POP);
                                        datemp.Operands.Add("{r" + exetask.RID_StandBy + "}");
                                        exectx.Add(list, datemp);
                                        bExPushed = false;

                                        otherasm.NoStackCalcs.Add(datemp);
                                    }
                                    else
                                    {
                                        datemp = new DAThumb(Enum_DAThumb.POP);
                                        datemp.Operands.Add("{r" + exetask.RID + "}");
                                        exectx.Add(list, datemp);
                                        bExPushed = false;
                                    }
                                }

                                // After the pop, the true path branches to the allocated task's
                                // TrueLabel, or to a fresh label when it has none. That fresh
                                // label becomes strTrue and is emitted at the end of the case if
                                // the caller had no TrueLabel. exetask is then switched back to
                                // exno.
                                strTrue = exetask.TrueLabel;
                                if (string.IsNullOrEmpty(strTrue))
                                    strTrue = string.Format(".L{0}", exectx.UsedLabels++);
                                datemp = new DAThumb(Enum_DAThumb.B);
                                datemp.Operands.Add(strTrue);
                                exectx.Add(list, datemp);
                                datemp = new DAThumb(Enum_DAThumb.LABEL);
                                datemp.Operands.Add(strLabelifBlocked);
                                exectx.Add(list, datemp);

                                exetask = exno;
                                exno = null;
                            }

                            // In the mixed case, the incoming condition is tested once more. A CBZ
                            // to strFalse, made fresh if the caller gave none, skips all normal
                            // items when the register is zero.
                            if (X0 > 0 && iCountSpe > 0 && iCountNor > 0)
                            {
                                if (string.IsNullOrEmpty(strFalse))
                                    strFalse = string.Format(".L{0}", exectx.UsedLabels++);

                                DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                dat.Operands.Add("r" + exetask.RID);
                                dat.Operands.Add(strFalse);
                                exectx.Add(list, dat);
                            }

                            // Each normal item jumps to strTrue when true and falls through when
                            // false, which gives the OR. They are built after the special items,
                            // so every special item has been evaluated before a normal item can
                            // jump away.
                            foreach (DALadBlock itminner in items)
                            {
                                if ((itminner.Flags & Enum_DALadBlock_Flags.GlobalSave) == 0 && (itminner.Flags & Enum_DALadBlock_Flags.OutputLogic) == 0 && (itminner.Flags & Enum_DALadBlock_Flags.InputConvert) == 0)
                                {
                                    DALadExeTask letninner = exetask.Clone();
                                    letninner.TrueLabel = strTrue;
                                    letninner.FalseLabel = null;

                                    itminner.BuildThumb(list, exectx, letninner);
                                }
                            }

                            // Falling through every normal item means all of them were false, so a
                            // caller-supplied false label is reached with B. A locally made
                            // strFalse is emitted as a LABEL only when the caller has no
                            // FalseLabel.
                            if (!string.IsNullOrEmpty(exetask.FalseLabel))
                            {
                                DAThumb dat = new DAThumb(Enum_DAThumb.B);
                                dat.Operands.Add(exetask.FalseLabel);
                                exectx.Add(list, dat);
                            }
                            if (!string.IsNullOrEmpty(strFalse) && string.IsNullOrEmpty(exetask.FalseLabel))
                            {
                                DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                dat.Operands.Add(strFalse);
                                exectx.Add(list, dat);
                            }

                            // A locally created strTrue is emitted last, so true jumps land just
                            // after the block.
                            if (!string.IsNullOrEmpty(strTrue) && string.IsNullOrEmpty(exetask.TrueLabel))
                            {
                                DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                dat.Operands.Add(strTrue);
                                exectx.Add(list, dat);
                            }
                        }
                        else
                        {
                            // Plain OR: every item jumps to strTrue when true. If none does,
                            // control falls into the B to the caller's false label. With no false
                            // label, control runs straight onto the local true label.
                            string strTrue = exetask.TrueLabel;
                            if (string.IsNullOrEmpty(strTrue))
                                strTrue = string.Format(".L{0}", exectx.UsedLabels++);
                            foreach (DALadBlock itm in items)
                            {
                                DALadExeTask letinner = exetask.Clone();
                                letinner.TrueLabel = strTrue;
                                letinner.FalseLabel = null;

                                itm.BuildThumb(list, exectx, letinner);
                            }

                            if (!string.IsNullOrEmpty(exetask.FalseLabel))
                            {
                                DAThumb dat = new DAThumb(Enum_DAThumb.B);
                                dat.Operands.Add(exetask.FalseLabel);
                                exectx.Add(list, dat);
                            }

                            if (string.IsNullOrEmpty(exetask.TrueLabel))
                            {
                                DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                dat.Operands.Add(strTrue);
                                exectx.Add(list, dat);
                            }
                        }
                        thumbcount = exectx.ThumbIndex - thumbindex;
                        break;
                    // This is the EX block defined in ladders.
                    case Enum_DALadBlock.Ex:
                        // thumbindex marks the start of the EX block.
                        thumbindex = exectx.ThumbIndex;
                        {
                            // eltstack holds one task per item except the last. The first entry is
                            // a clone of exetask, and each later entry is allocated from the
                            // previous one, so the results of earlier items stay in their own
                            // registers while later items are built.
                            List<DALadExeTask> eltstack = new List<DALadExeTask>();

                            for (int i = 0; i < items.Count() - 1; i++)
                            {
                                DALadBlock itm = items[i];
                                DALadExeTask eltemp = null;

                                if (i == 0)
                                {
                                    // First output entry.
                                    eltemp = exetask.Clone();
                                }
                                else
                                {
                                    // Others reserve alot of rids for sorting.
                                    eltemp = eltstack.LastOrDefault();
                                    eltemp = eltemp.AllocRegister(list, exectx, OtherASM_RegisterFunction.InternalStatus);
                                }
                                // Empty labels make every non-last item compute its value without
                                // branching, leaving its result in its task's register for the
                                // last item, which receives eltstack.
                                eltemp.TrueLabel = string.Empty;
                                eltemp.FalseLabel = string.Empty;
                                itm.BuildThumb(list, exectx, eltemp);
                                eltstack.Add(eltemp);
                            }

                            // Last output entry refrains from the reserving register operation.
                            items.LastOrDefault().BuildThumbEx(list, exectx, exetask, eltstack);

                            // Reverse the cursor.
                            for (int i = eltstack.Count() - 1; i > 0; i--)
                            {
                                // Tasks are released in reverse allocation order, each back to the
                                // entry it was allocated from. For example, with four items
                                // eltstack holds e0 to e2, and the loop frees e2 from e1 and then
                                // e1 from e0. e0, being a clone, is not freed.
                                DALadExeTask eltemp = eltstack[i];
                                eltstack[i - 1].DeallocRegister(list, exectx, eltemp);
                            }

                            // False reset it to false if not assigned.
                            if (!string.IsNullOrEmpty(exetask.FalseLabel))
                            {
                                // The EX result is tested in exetask.RID, and CBZ and CBNZ then
                                // honour whichever labels the caller supplied.
                                DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                dat.Operands.Add(exetask.FalseLabel);
                                exectx.Add(list, dat);
                            }

                            // And true also.
                            if (!string.IsNullOrEmpty(exetask.TrueLabel))
                            {
                                DAThumb dat = new DAThumb(Enum_DAThumb.CBNZ);
                                dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                dat.Operands.Add(exetask.TrueLabel);
                                exectx.Add(list, dat);
                            }
                        }
                        thumbcount = exectx.ThumbIndex - thumbindex;
                        break;
                    // Good. Very Delicate works.
                    case Enum_DALadBlock.Branch:
                        {
                            // items[0] is built first and every flag scan starts at index 1, so
                            // items[0] is handled apart from the outputs that follow it. letaRange
                            // stays null unless BuildRisingEdgeSignal is called.
                            thumbindex = exectx.ThumbIndex;
                            DALadExeTask letaRange = null;

                            // Step 0: Find rising edges and how many rising signal. if there is one.
                            int irisingcount = 0;
                            // irisingcount counts outputs with OutputWithRisingEdge but without
                            // InputLogic. For example, flags [none, Rise, Rise+InputLogic, Rise]
                            // at indices 0 to 3 give 2.
                            for (int ict = 1; ict < items.Count(); ict++)
                            {
                                if ((items[ict].Flags & Enum_DALadBlock_Flags.OutputWithRisingEdge) != 0 && (items[ict].Flags & Enum_DALadBlock_Flags.InputLogic) == 0)
                                    irisingcount++;
                            }

                            // Step 1: Find totoal input cases.
                            List<int> typdetect = new List<int>();

                            // typdetect lists outputs with InputConvert, GlobalSave or
                            // ResetWhileConditionFalse, plus rising-edge outputs that also have
                            // InputLogic. In the example above, only index 2 is listed.
                            for (int ict = 1; ict < items.Count(); ict++)
                            {
                                if ((items[ict].Flags & Enum_DALadBlock_Flags.InputConvert) != 0 || (items[ict].Flags & Enum_DALadBlock_Flags.GlobalSave) != 0 || (items[ict].Flags & Enum_DALadBlock_Flags.ResetWhileConditionFalse) != 0)
                                {
                                    typdetect.Add(ict);
                                }
                                else if ((items[ict].Flags & Enum_DALadBlock_Flags.OutputWithRisingEdge) != 0 && (items[ict].Flags & Enum_DALadBlock_Flags.InputLogic) != 0)
                                {
                                    typdetect.Add(ict);
                                }
                            }

                            // Step 2: Build cases.
                            if (typdetect.Count() == 0)
                            {
                                // strPreFalse is the false target for items[0]. A fresh one is
                                // emitted at the end of this branch when the caller gave no
                                // FalseLabel.
                                string strPreFalse = exetask.FalseLabel;
                                if (string.IsNullOrEmpty(strPreFalse))
                                    strPreFalse = string.Format(".L{0}", exectx.UsedLabels++);

                                DALadExeTask letaAnd = null;

                                // One input or less input.
                                if (items.Count() <= 2)
                                {
                                    // With at most one output, items[0] is built first and then
                                    // the single output, if there is one.
                                    for (int i = 0; i < items.Count(); i++)
                                    {
                                        DALadBlock itm = items[i];

                                        // A rising-edge output without InputLogic goes to
                                        // BuildRisingEdgeParagraph for the index range 1 to 2,
                                        // using letaRange from the step that follows items[0].
                                        if (itm != items[0] && (itm.flags & Enum_DALadBlock_Flags.InputLogic) == 0 && (itm.flags & Enum_DALadBlock_Flags.OutputWithRisingEdge) != 0)
                                        {
                                            BuildRisingEdgeParagraph(list, exectx, letaRange, 1, 2);
                                        }
                                        else if (itm == items[0])
                                        {
                                            // Preview if it's ri
                                            bool bRegGood = false;
                                            // bRegGood is true only when X0 > 0, items[0] has none
                                            // of the three special flags, and rising-edge outputs
                                            // exist. In that case a CBZ skips items[0] to strRi,
                                            // and items[0] also jumps there when false, so the
                                            // rising-edge code after the label still runs.
                                            if (itm.X0 <= 0)
                                                bRegGood = false;
                                            else if ((itm.Flags & Enum_DALadBlock_Flags.InputConvert) != 0 || (itm.Flags & Enum_DALadBlock_Flags.GlobalSave) != 0 || (itm.Flags & Enum_DALadBlock_Flags.ResetWhileConditionFalse) != 0)
                                                bRegGood = false;
                                            else if (irisingcount == 0)
                                                bRegGood = false;
                                            else
                                                bRegGood = true;

                                            if (bRegGood)
                                            {
                                                string strRe = ".L{0}";
                                                string strRi = string.Format(strRe, exectx.UsedLabels++);

                                                DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                                dat.Operands.Add("r" + exetask.RID);
                                                dat.Operands.Add(strRi);
                                                exectx.Add(list, dat);

                                                DALadExeTask letnew = exetask.Clone();
                                                letnew.FalseLabel = strRi;
                                                letnew.TrueLabel = null;
                                                itm.BuildThumb(list, exectx, letnew);

                                                dat = new DAThumb(Enum_DAThumb.LABEL);
                                                dat.Operands.Add(strRi);
                                                exectx.Add(list, dat);
                                            }
                                            else
                                            {
                                                DALadExeTask letnew = exetask.Clone();
                                                // Without rising edges, a false input jumps to
                                                // strPreFalse and skips the output. With rising
                                                // edges, no false label is given, so control
                                                // continues into BuildRisingEdgeSignal, which is
                                                // passed strPreFalse instead.
                                                letnew.FalseLabel = irisingcount == 0 ? strPreFalse : null;
                                                letnew.TrueLabel = null;
                                                itm.BuildThumb(list, exectx, letnew);
                                            }
                                        }
                                        else
                                        {
                                            DALadExeTask letnew = exetask.Clone();
                                            letnew.FalseLabel = null;
                                            letnew.TrueLabel = null;
                                            itm.BuildThumb(list, exectx, letnew);
                                        }

                                        // The letaRange returned here is used by the rising-edge
                                        // paragraphs and is deallocated from exetask at the end of
                                        // the case.
                                        if (itm == items[0] && irisingcount > 0)
                                        {
                                            // It was simplified in the BuildRisingEdgeSignal function.
                                            letaRange = BuildRisingEdgeSignal(list, exectx, exetask, strPreFalse);
                                        }

                                        // With an STL signal set, a zero signal jumps to
                                        // strPreFalse after the input and rising-edge code,
                                        // skipping the outputs.
                                        if (itm == items[0] && !string.IsNullOrEmpty(exectx.StlSignal))
                                        {
                                            DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                            dat.Operands.Add(exectx.StlSignal);
                                            dat.Operands.Add(strPreFalse);
                                            exectx.Add(list, dat);
                                        }
                                    }
                                }
                                // or two input.
                                else
                                {
                                    // itcreg counts outputs flagged InputLogic. Any such output
                                    // causes the separate task letaAnd to be allocated right after
                                    // items[0].
                                    int itcreg = 0;
                                    foreach (DALadBlock itm in items)
                                    {
                                        if (itm != items[0] && (itm.flags & Enum_DALadBlock_Flags.InputLogic) != 0)
                                            itcreg++;
                                    }

                                    bool bEx = false;
                                    // iRisingLogicChainBeg is the start index of a pending run of
                                    // consecutive rising-edge outputs without InputLogic, or -1
                                    // when no run is pending. bEx records that the last InputLogic
                                    // output worked in letaAnd.
                                    int iRisingLogicChainBeg = -1;
                                    for (int i = 0; i < items.Count(); i++)
                                    {
                                        DALadBlock itm = items[i];
                                        {
                                            // what with the rising edge box? Lay the cases of (rising not with input logic) directly.
                                            if (itm == items[0])
                                            {
                                                // The input is built as in the short form, except
                                                // that the CBZ guard needs only x0 > 0 and no
                                                // special flags on items[0]; irisingcount is already
                                                // known to be nonzero in that branch.
                                                if (irisingcount == 0)
                                                {
                                                    DALadExeTask letnew = exetask.Clone();
                                                    letnew.FalseLabel = strPreFalse;
                                                    letnew.TrueLabel = null;

                                                    itm.BuildThumb(list, exectx, letnew);
                                                }
                                                else if (x0 > 0 && (itm.Flags & Enum_DALadBlock_Flags.InputConvert) == 0 && (itm.Flags & Enum_DALadBlock_Flags.GlobalSave) == 0 && (itm.Flags & Enum_DALadBlock_Flags.ResetWhileConditionFalse) == 0)
                                                {
                                                    string strRe = ".L{0}";
                                                    string strRi = string.Format(strRe, exectx.UsedLabels++);
                                                    DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                                    dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                                    dat.Operands.Add(strRi);
                                                    exectx.Add(list, dat);

                                                    DALadExeTask letnew = exetask.Clone();
                                                    letnew.FalseLabel = strRi;
                                                    letnew.TrueLabel = null;

                                                    itm.BuildThumb(list, exectx, letnew);

                                                    dat = new DAThumb(Enum_DAThumb.LABEL);
                                                    dat.Operands.Add(strRi);
                                                    exectx.Add(list, dat);
                                                }
                                                else
                                                {
                                                    DALadExeTask letnew = exetask.Clone();
                                                    letnew.FalseLabel = null;
                                                    letnew.TrueLabel = null;

                                                    itm.BuildThumb(list, exectx, letnew);
                                                }

                                                // It was simplified in the BuildRisingEdgeSignal function.
                                                if (irisingcount > 0)
                                                {
                                                    letaRange = BuildRisingEdgeSignal(list, exectx, exetask, strPreFalse);
                                                }

                                                if (itcreg > 0)
                                                {
                                                    // letaAnd is allocated from the auxiliary stack on
                                                    // letaRange when one exists, else on exetask. It
                                                    // gets its own false label, which is emitted after
                                                    // all outputs, and it is freed from the same task at
                                                    // the end.
                                                    letaAnd = (letaRange ?? exetask).AllocRegister(list, exectx, OtherASM_RegisterFunction.AuxiliaryStack);
                                                    letaAnd.FalseLabel = string.Format(".L{0}", exectx.UsedLabels++);
                                                }

                                                if (!string.IsNullOrEmpty(exectx.StlSignal))
                                                {
                                                    DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                                    dat.Operands.Add(exectx.StlSignal);
                                                    dat.Operands.Add(strPreFalse);
                                                    exectx.Add(list, dat);
                                                }
                                            }
                                            else if ((itm.flags & Enum_DALadBlock_Flags.InputLogic) == 0)
                                            {
                                                // A rising-edge output only extends the pending run.
                                                // The run is built when a different kind of output,
                                                // or the end of the list, is reached.
                                                if ((itm.flags & Enum_DALadBlock_Flags.OutputWithRisingEdge) != 0)
                                                {
                                                    if (iRisingLogicChainBeg < 0)
                                                        iRisingLogicChainBeg = i;
                                                }
                                                else
                                                {
                                                    if (iRisingLogicChainBeg >= 0)
                                                    {
                                                        // The run is flushed with the current index as its
                                                        // end. For example, items [in, R, R, N] call
                                                        // BuildRisingEdgeParagraph(1, 3) on reaching index
                                                        // 3, and then N is built.
                                                        BuildRisingEdgeParagraph(list, exectx, letaRange, iRisingLogicChainBeg, i);
                                                        // Reset after all.
                                                        iRisingLogicChainBeg = -1;
                                                    }

                                                    // A normal output that follows an InputLogic output
                                                    // restores letaAnd from exetask first, but only when
                                                    // OtherASM is set. Without OtherASM, that restore
                                                    // happens before each InputLogic output instead.
                                                    if (bEx && exectx.OtherASM != null)
                                                    {
                                                        // Restore the register.
                                                        letaAnd.RestoreRegister(list, exectx, exetask);
                                                        bEx = false;
                                                    }

                                                    DALadExeTask letnew = exetask.Clone();
                                                    letnew.FalseLabel = null;
                                                    letnew.TrueLabel = null;
                                                    itm.BuildThumb(list, exectx, letnew);
                                                }
                                            }
                                            else
                                            {
                                                if (iRisingLogicChainBeg >= 0)
                                                {
                                                    BuildRisingEdgeParagraph(list, exectx, letaRange, iRisingLogicChainBeg, i);
                                                    // Reset after all.
                                                    iRisingLogicChainBeg = -1;
                                                }

                                                // InputLogic outputs run on a clone of letaAnd.
                                                // Before each one, letaAnd is restored from exetask
                                                // when a previous InputLogic output used it, and
                                                // always when there is no OtherASM.
                                                if (bEx || exectx.OtherASM == null)
                                                {
                                                    // Restore the register.
                                                    letaAnd.RestoreRegister(list, exectx, exetask);
                                                    bEx = false;
                                                }

                                                DALadExeTask letnew = letaAnd.Clone();
                                                letnew.FalseLabel = null;
                                                letnew.TrueLabel = null;
                                                itm.BuildThumb(list, exectx, letnew);
                                                bEx = true;
                                            }
                                        }
                                    }

                                    // A run of rising-edge outputs at the end of the list is
                                    // flushed with items.Count() as its end.
                                    if (iRisingLogicChainBeg >= 0)
                                    {
                                        BuildRisingEdgeParagraph(list, exectx, letaRange, iRisingLogicChainBeg, items.Count());
                                    }
                                }

                                // letaAnd's false label is placed after all outputs, and its
                                // register is then released to the task it came from.
                                if (letaAnd != null)
                                {
                                    DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                    dat.Operands.Add(letaAnd.FalseLabel);
                                    exectx.Add(list, dat);

                                    (letaRange ?? exetask).DeallocRegister(list, exectx, letaAnd);
                                    letaAnd = null;
                                }

                                // The local strPreFalse label is emitted only when this block
                                // created it.
                                if (string.IsNullOrEmpty(exetask.FalseLabel))
                                {
                                    DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                    dat.Operands.Add(strPreFalse);
                                    exectx.Add(list, dat);
                                }
                            }
                            else
                            {
                                // One input or less input.
                                if (items.Count() <= 2)
                                {
                                    // With at most one output and a detected output present,
                                    // items[0] is guarded by a CBZ only when x0 > 0 and it has
                                    // none of the three special flags. No rising-edge signal is
                                    // built on this path.
                                    foreach (DALadBlock itm in items)
                                    {
                                        if (itm == items[0] && x0 > 0 && (itm.Flags & Enum_DALadBlock_Flags.InputConvert) == 0 && (itm.Flags & Enum_DALadBlock_Flags.GlobalSave) == 0 && (itm.Flags & Enum_DALadBlock_Flags.ResetWhileConditionFalse) == 0)
                                        {
                                            string strRe = ".L{0}";
                                            string strRi = string.Format(strRe, exectx.UsedLabels++);
                                            DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                            dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                            dat.Operands.Add(strRi);
                                            exectx.Add(list, dat);

                                            DALadExeTask letnew = exetask.Clone();
                                            letnew.FalseLabel = strRi;
                                            letnew.TrueLabel = null;

                                            itm.BuildThumb(list, exectx, letnew);

                                            dat = new DAThumb(Enum_DAThumb.LABEL);
                                            dat.Operands.Add(strRi);
                                            exectx.Add(list, dat);
                                        }
                                        else
                                        {
                                            DALadExeTask letnew = exetask.Clone();
                                            letnew.FalseLabel = null;
                                            letnew.TrueLabel = null;

                                            itm.BuildThumb(list, exectx, letnew);
                                        }
                                    }
                                }
                                else
                                {
                                    // 先不支持寄存器，因为作用不大。
                                    if (items.Count() > 0)
                                    {
                                        // The guard test here checks InputConvert, GlobalSave
                                        // and ResetWhileConditionFalse.
                                        if ((items[0].Flags & Enum_DALadBlock_Flags.InputConvert) == 0 && (items[0].Flags & Enum_DALadBlock_Flags.GlobalSave) == 0 && (items[0].Flags & Enum_DALadBlock_Flags.ResetWhileConditionFalse) == 0 && x0 > 0)
                                        {
                                            // The guarded input mirrors the short form: CBZ to
                                            // strRi skips items[0] when the register is zero, and
                                            // items[0] also jumps there when false.
                                            string strRe = ".L{0}";
                                            string strRi = string.Format(strRe, exectx.UsedLabels++);
                                            DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                            dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                            dat.Operands.Add(strRi);
                                            exectx.Add(list, dat);

                                            DALadExeTask letnew = exetask.Clone();
                                            letnew.FalseLabel = strRi;
                                            letnew.TrueLabel = null;

                                            items[0].BuildThumb(list, exectx, letnew);

                                            dat = new DAThumb(Enum_DAThumb.LABEL);
                                            dat.Operands.Add(strRi);
                                            exectx.Add(list, dat);
                                        }
                                        else
                                        {
                                            DALadExeTask letnew = exetask.Clone();
                                            letnew.FalseLabel = null;
                                            letnew.TrueLabel = null;
                                            items[0].BuildThumb(list, exectx, letnew);
                                        }

                                        // It was simplified in the BuildRisingEdgeSignal function.
                                        if (irisingcount > 0)
                                        {
                                            // Here BuildRisingEdgeSignal receives an empty label,
                                            // unlike the typdetect-empty path, which passes
                                            // strPreFalse.
                                            letaRange = BuildRisingEdgeSignal(list, exectx, exetask, string.Empty);
                                        }
                                    }

                                    // Step 2-1: Find mem count.
                                    int iterator = 1;
                                    // itcreg counts InputLogic outputs after items[0]; a nonzero
                                    // count allocates letaAnd below.
                                    int itcreg = 0;
                                    foreach (DALadBlock itm in items)
                                    {
                                        if (itm != items[0] && (itm.flags & Enum_DALadBlock_Flags.InputLogic) != 0)
                                            itcreg++;
                                    }

                                    // Step 2-2: create and a new block at first element.
                                    DALadExeTask letaAnd = null;
                                    if (itcreg > 0)
                                    {
                                        // Allocate a new register to use.
                                        letaAnd = (letaRange ?? exetask).AllocRegister(list, exectx, OtherASM_RegisterFunction.AuxiliaryStack);
                                        letaAnd.FalseLabel = string.Format(".L{0}", exectx.UsedLabels++);
                                    }

                                    // Step 2-3: In a minus case.
                                    bool bEx = false;
                                    // typdetect indices split the outputs into runs. The plain
                                    // outputs between iterator and each detected index go through
                                    // BuildNormalOutputParagraph, and then the detected output is
                                    // built alone. For example, six items with typdetect [2, 4]
                                    // give paragraph 1..2, output 2, paragraph 3..4, output 4, and
                                    // a final paragraph 5..6.
                                    foreach (int itnext in typdetect)
                                    {
                                        // With an OtherASM, letaAnd is restored from exetask
                                        // before and after each paragraph if an InputLogic output
                                        // last used it. bEx is passed by ref so the paragraph can
                                        // change it.
                                        if (bEx && exectx.OtherASM != null)
                                        {
                                            letaAnd.RestoreRegister(list, exectx, exetask);
                                            bEx = false;
                                        }

                                        // Intake the items =(exclude:0).
                                        if (iterator < itnext)
                                            BuildNormalOutputParagraph(list, exectx, exetask, letaAnd, ref bEx, letaRange, iterator, itnext);

                                        if (bEx && exectx.OtherASM != null)
                                        {
                                            letaAnd.RestoreRegister(list, exectx, exetask);
                                            bEx = false;
                                        }

                                        DALadBlock itm = items[itnext];
                                        // A detected output without InputLogic runs on a clone of
                                        // exetask with no labels.
                                        if ((itm.flags & Enum_DALadBlock_Flags.InputLogic) == 0)
                                        {
                                            DALadExeTask letnew = exetask.Clone();
                                            letnew.FalseLabel = null;
                                            letnew.TrueLabel = null;
                                            itm.BuildThumb(list, exectx, letnew);
                                        }
                                        else
                                        {
                                            // Without OtherASM, a MOV copies exetask's register
                                            // into letaAnd's register before the InputLogic
                                            // output, instead of the RestoreRegister call used on
                                            // the OtherASM path.
                                            if (exectx.OtherASM == null)
                                            {
                                                // Prevent use another bank of register.
                                                DAThumb dat = new DAThumb(Enum_DAThumb.MOV);
                                                dat.Operands.Add(string.Format("r{0}", letaAnd.RID));
                                                dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                                exectx.Add(list, dat);
                                                bEx = false;
                                            }

                                            DALadExeTask letnew = letaAnd.Clone();
                                            letnew.FalseLabel = null;
                                            letnew.TrueLabel = null;
                                            itm.BuildThumb(list, exectx, letnew);

                                            bEx = true;
                                        }

                                        // Change iter.
                                        iterator = itnext + 1;
                                    }

                                    // Step 2-4: Remaining items.
                                    if (iterator < items.Count())
                                    {
                                        // Outputs after the last detected index form one final
                                        // paragraph, after any pending letaAnd restore.
                                        if (bEx && exectx.OtherASM != null)
                                        {
                                            letaAnd.RestoreRegister(list, exectx, exetask);
                                            bEx = false;
                                        }

                                        BuildNormalOutputParagraph(list, exectx, exetask, letaAnd, ref bEx, letaRange, iterator, items.Count());
                                    }

                                    // Step 2-5: free the block.
                                    if (letaAnd != null)
                                    {
                                        // letaAnd's false label is emitted after all outputs, and
                                        // its register goes back to letaRange if set, else to
                                        // exetask.
                                        DAThumb dat = new DAThumb(Enum_DAThumb.LABEL);
                                        dat.Operands.Add(letaAnd.FalseLabel);
                                        exectx.Add(list, dat);

                                        (letaRange == null ? exetask : letaRange).DeallocRegister(list, exectx, letaAnd);
                                        letaAnd = null;
                                    }
                                }
                            }

                            // letaRange is released back to exetask last, after letaAnd, which may
                            // have been allocated on it.
                            if (letaRange != null)
                            {
                                exetask.DeallocRegister(list, exectx, letaRange);
                                letaRange = null;
                            }

                            // thumbcount spans the whole branch, including every nested input and
                            // output.
                            thumbcount = exectx.ThumbIndex - thumbindex;

                        }
                        break;
                    case Enum_DALadBlock.One:
                        {
                            // BuildThumbBegin runs before thumbindex is taken, and BuildThumbEnd
                            // runs after thumbcount is computed. daunit.ThumbIndex and ThumbCount
                            // therefore cover only the unit's own body.
                            BuildThumbBegin(list, exectx, exetask, one, one?.Type?.E ?? Enum_ILadUnitType.NULL);

                            // daunit receives the context's current Spi before any body code is
                            // emitted.
                            if (daunit != null)
                            {
                                // Directly propogate.
                                daunit.Spi = exectx.Spi;
                            }
                            thumbindex = exectx.ThumbIndex;
                            if (daunit != null)
                            {
                                daunit.ThumbIndex = thumbindex;
                            }

                            switch (one?.Type?.E)
                            {
                                // For these four unit types, BuildThumbAnd is used when x0 > 0;
                                // otherwise the same five-argument BuildThumb is used as for every
                                // other type. A null one or Type falls to the default with
                                // Enum_ILadUnitType.NULL.
                                case Enum_ILadUnitType.UnarCode_NegDual:
                                case Enum_ILadUnitType.Posi:
                                case Enum_ILadUnitType.UnarCode_OutputPositiveOnce:
                                case Enum_ILadUnitType.UnarCode_OutputNegativeOnce:
                                    if (x0 > 0)
                                        BuildThumbAnd(list, exectx, exetask, one, one?.Type?.E ?? Enum_ILadUnitType.NULL);
                                    else
                                        BuildThumb(list, exectx, exetask, one, one?.Type?.E ?? Enum_ILadUnitType.NULL);
                                    break;
                                default:
                                    BuildThumb(list, exectx, exetask, one, one?.Type?.E ?? Enum_ILadUnitType.NULL);
                                    break;
                            }

                            thumbcount = exectx.ThumbIndex - thumbindex;
                            if (daunit != null)
                            {
                                daunit.ThumbCount = thumbcount;
                            }
                            BuildThumbEnd(list, exectx, exetask, one, one?.Type?.E ?? Enum_ILadUnitType.NULL);
                            // Only UnarCode and Custom shaped units emit CBZ or CBNZ for the
                            // caller's labels here; units of other shapes emit no label branches
                            // in this case.
                            if (one.Type.Shape.E == Enum_ILadUnitShape.UnarCode || one.Type.Shape.E == Enum_ILadUnitShape.Custom)
                            {
                                if (!string.IsNullOrEmpty(exetask.FalseLabel))
                                {
                                    DAThumb dat = new DAThumb(Enum_DAThumb.CBZ);
                                    dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                    dat.Operands.Add(exetask.FalseLabel);
                                    exectx.Add(list, dat);
                                }
                                if (!string.IsNullOrEmpty(exetask.TrueLabel))
                                {
                                    DAThumb dat = new DAThumb(Enum_DAThumb.CBNZ);
                                    dat.Operands.Add(string.Format("r{0}", exetask.RID));
                                    dat.Operands.Add(exetask.TrueLabel);
                                    exectx.Add(list, dat);
                                }
                            }
                        }
                        break;
                    case Enum_DALadBlock.Empty:
                        {
                            // An empty block emits nothing. thumbindex still records the position,
                            // and thumbcount is zero, so callers see a zero-length range.
                            thumbindex = exectx.ThumbIndex;
                            thumbcount = 0;
                        }
                        break;
                }
            }
        }
    }
}
