/*
 * Turns a net of STL units into Thumb instructions, persists a compact form of it, and rebuilds
 * units from that form. A Collection block wraps an IStlNet and holds one One block per unit,
 * while a One block wraps a single unit. Calls must run in order: Build creates the child blocks,
 * then UpdateFlags derives per-unit flags from the STL and ladder types. GetGlobalMemorySize and
 * BuildThumb read those flags, and WriteDisasmData needs the DALadDisasmUnit that BuildThumb
 * records. BuildThumb keeps a stack of DALadExeTask register tasks in exetasks and groups
 * consecutive Output units into paragraphs guarded by conditional branches.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;

using SDAThumb = Draverio.Core.DirectlyAsse.Assemblies.DAThumb;

namespace Draverio.Core.DirectlyAsse.STLs
{
    /// <summary>
    /// A node of the STL block tree, either a Collection over a whole net or a One wrapping a
    /// single unit. E decides which branch every method takes, and Empty marks a block read back
    /// with no unit.
    /// </summary>
    public class DAStlBlock
    {
        /// <summary>
        /// Collection constructor: items stays empty until Build runs.
        /// </summary>
        public DAStlBlock(IStlNet _stlnet)
        {
            this.stlnet = _stlnet;
            this.e = Enum_DAStlBlock.Collection;
            this.one = null;
        }
        /// <summary>
        /// One constructor: the net is taken from the unit's Parent, so _one must not be null.
        /// </summary>
        public DAStlBlock(IStlUnit _one)
        {
            this.stlnet = _one.Parent;
            this.e = Enum_DAStlBlock.One;
            this.one  = _one;
        }
        public IStlNet StlNet
        {
            get { return this.stlnet; }
            set { this.stlnet = value; }
        }
        /// <summary>
        /// Net shared by a Collection and all of its children; both BuildOne overloads append units
        /// to it.
        /// </summary>
        private IStlNet stlnet;
        public Enum_DAStlBlock E
        {
            get { return this.e; }
        }
        private Enum_DAStlBlock e;
        public IList<DAStlBlock> Items
        {
            get { return this.items; }
        }
        /// <summary>
        /// Filled only by Build on a Collection; One blocks keep it empty, so the recursive walks
        /// stop at them.
        /// </summary>
        private List<DAStlBlock> items = new List<DAStlBlock>();
        public Enum_DAStlBlock_Flags Flags
        {
            get { return this.flags; }
        }
        /// <summary>
        /// Computed by UpdateFlags; on a Collection it holds the OR of its children's flags.
        /// </summary>
        private Enum_DAStlBlock_Flags flags;
        public IStlUnit One
        {
            get { return this.one; }
        }
        private Draverio.Common.Programs.STLs.IStlUnit one;
        public DALadDisasmUnit DAUnit
        {
            get { return this.daunit;  }
        }
        /// <summary>
        /// Created by BuildThumb when the unit has a ladder unit, or by the stream-reading
        /// BuildOne. It holds the unit's Spi and its instruction range (ThumbIndex, ThumbCount).
        /// </summary>
        private DALadDisasmUnit daunit;

        //buildstage: build object data
        public void Build()
        {
            // Only a Collection has children. It gets one fresh One block per unit in net order,
            // so items[i] matches stlnet[i], and clearing first lets Build run again without
            // duplicates.
            if (this.e == Enum_DAStlBlock.Collection)
            {
                this.items.Clear();
                for (int i = 0; i < this.stlnet.Count; i++)
                {
                    DAStlBlock x = new DAStlBlock(this.stlnet[i]);
                    this.items.Add(x);
                }
            }
        }

        //buildstage: update flags, it should be called when all blocks builded.
        public void UpdateFlags()
        {
            // Reset first so that repeated calls keep no stale bits.
            this.flags = Enum_DAStlBlock_Flags.None;
            if (this.e == Enum_DAStlBlock.Collection)
            {
                foreach (DAStlBlock i in this.items)
                {
                    // Each child is updated before its flags are merged, so the Collection's value
                    // reflects the current children.
                    i.UpdateFlags();
                    this.flags |= i.Flags;
                }
            }
            else if (this.e == Enum_DAStlBlock.One)
            {
                if (this.one == null)
                    return;
                // First pass, by STL unit type. Units that convert input, write global memory or
                // keep timer state are marked, and BuildOutputParagraph then builds them outside
                // the conditional skip.
                switch (this.one.Type.E)
                {
                    case Enum_IStlUnitType.OUT:
                        this.flags |= Enum_DAStlBlock_Flags.InputConvert;
                        break;
                    case Enum_IStlUnitType.save_m:
                    case Enum_IStlUnitType.save_m_p:
                        this.flags |= Enum_DAStlBlock_Flags.InputConvert;
                        this.flags |= Enum_DAStlBlock_Flags.GlobalSave;
                        break;
                    case Enum_IStlUnitType.move_m_u16:
                    case Enum_IStlUnitType.move_s16_u16:
                    case Enum_IStlUnitType.DECO:
                    case Enum_IStlUnitType.ENCO:
                        this.flags |= Enum_DAStlBlock_Flags.GlobalSave;
                        break;
                    case Enum_IStlUnitType.TON:
                    case Enum_IStlUnitType.TOF:
                    case Enum_IStlUnitType.TONR:
                    case Enum_IStlUnitType.t74hc:
                    case Enum_IStlUnitType.tps:
                    case Enum_IStlUnitType.tpf:
                        this.flags |= Enum_DAStlBlock_Flags.ResetWhileConditionFalse;
                        this.flags |= Enum_DAStlBlock_Flags.GlobalSave;
                        break;
                }

                // A unit without a ladder type gets only the flags from the first pass.
                if (this.one.Type.LadType == null)
                    return;
                // Second pass, by ladder shape. Input shapes mark InputLogic; output shapes mark
                // OutputLogic and, for a rising-edge ladder unit, OutputWithRisingEdge.
                switch (this.one.Type.LadType.Shape.E)
                {
                    case Enum_ILadUnitShape.Input:
                    case Enum_ILadUnitShape.InputOutput:
                        this.flags |= Enum_DAStlBlock_Flags.InputLogic;
                        break;
                    case Enum_ILadUnitShape.Output:
                    case Enum_ILadUnitShape.OutputRect:
                        this.flags |= Enum_DAStlBlock_Flags.OutputLogic;
                        if (this.one.LadUnit.IsRisingEdge)
                        {
                            this.flags |= Enum_DAStlBlock_Flags.OutputWithRisingEdge;
                        }
                        // The modeq and compare types are exempt. Any other output type whose
                        // final C type has no condition also gets ResetWhileConditionFalse, which
                        // puts it into the unguarded group in BuildOutputParagraph.
                        switch (this.one.LadUnit.Type.E)
                        {
                            case Enum_ILadUnitType.modeq_m16_i16:
                            case Enum_ILadUnitType.modeq_m16_m16:
                            case Enum_ILadUnitType.modeq_d16_i16:
                            case Enum_ILadUnitType.modeq_d16_d16:
                            case Enum_ILadUnitType.compare_i16_i16:
                                break;
                            default:
                                if (!this.one.LadUnit.Type.CTypeFinal.HasCondition)
                                    this.flags |= Enum_DAStlBlock_Flags.ResetWhileConditionFalse;
                                break;
                        }
                        break;
                }
            }
        }

        //buildstage: broadcast perfix flags, it should be called when all blocks builded.
        public void BoardcastFlags()
        { }

        //buildstage: build thumb assembly
        public void BuildThumb(IList<DAThumb> list, DALadExeContext exectx, IList<DALadExeTask> exetasks) //not support removed tasks
        {
            // Walks the children once, collecting each run of consecutive Output units into a
            // paragraph and building every other child directly. Example: [Load, Output, Output,
            // AND, Output] builds Load, flushes paragraph 1..2 when AND is reached, builds AND,
            // and flushes paragraph 4..4 after the loop.
            if (this.e == Enum_DAStlBlock.Collection)
            {
                bool indao = false;
                int indaopositionbegin = -1;
                int indaopositionend = 0;
                for (int i = 0; i < this.items.Count(); i++)
                {
                    DAStlBlock item = this.items[i];
                    // Anything that is not a One block with Output logic ends the current
                    // paragraph; a null unit or type counts as non-output through the
                    // null-conditional chain.
                    if (item.E != Enum_DAStlBlock.One || item.One?.Type?.Logic != Enum_StlLogicType.Output)
                    {
                        if (indao) //end of paragraph
                        {
                            indaopositionend = i - 1;
                            if (indaopositionbegin <= indaopositionend)
                            {
                                this.BuildOutputParagraph(list, exectx, exetasks, indaopositionbegin, indaopositionend); //build paragraph generatly
                            }
                            indao = false;
                        }
                        item.BuildThumb(list, exectx, exetasks);
                    }
                    else
                    {
                        if (!indao)//begin of paragraph
                        {
                            indaopositionbegin = i; //mark begin
                        }
                        indao = true;
                    }
                }
                // A paragraph still open at the end of the list runs to the last child.
                if (indao)
                {
                    if (indaopositionbegin < this.items.Count())
                    {
                        indaopositionend = this.items.Count() - 1;
                        this.BuildOutputParagraph(list, exectx, exetasks, indaopositionbegin, indaopositionend); //build paragraph generatly
                    }
                }
            }
            else if (this.e == Enum_DAStlBlock.One)
            {
                // A One block without a unit emits nothing.
                if (this.one == null)
                    return;
                SDAThumb okthumb = null;
                // exetasks works as a stack of register tasks: lt1 is the top and lt2 the task
                // below it, or null when there are fewer than two.
                DALadExeTask lt2 = (exetasks.Count() >= 2 ? exetasks[exetasks.Count() - 2] : null);
                DALadExeTask lt1 = exetasks.LastOrDefault();
                DALadExeTask lt = null;

                // Picks the task the ladder unit writes into. Load pushes a new status register,
                // Or and AND use a temporary one merged into lt1 afterwards, and every other logic
                // works on lt1 directly. Load, Or, AND and MPush call through lt1, so exetasks
                // must not be empty for them.
                switch (this.one.Type.Logic)
                {
                    case Enum_StlLogicType.Load:
                        lt = lt1.AllocRegister(list, exectx, OtherASM_RegisterFunction.InternalStatus);
                        exetasks.Add(lt);
                        break;
                    case Enum_StlLogicType.Or:
                    case Enum_StlLogicType.AND:
                        lt = lt1.AllocRegister(list, exectx, OtherASM_RegisterFunction.InternalStatus);
                        break;
                    default:
                        lt = lt1;
                        break;
                }
                // Stack operations. AndBack and OrBack merge the top into the task below with AND
                // or ORR and pop it, MPop and NOT merge without an opcode and pop, MPush pushes a
                // new register and MLoad restores the top from the task below. The merges and
                // MLoad do nothing when lt2 is null.
                switch (this.one.Type.Logic)
                {
                    case Enum_StlLogicType.AndBack:
                        if (lt2 != null)
                        {
                            lt2.DeallocRegister(list, exectx, lt1, Enum_DAThumb.AND);
                            exetasks.Remove(lt1);
                        }
                        break;
                    case Enum_StlLogicType.OrBack:
                        if (lt2 != null)
                        {
                            lt2.DeallocRegister(list, exectx, lt1, Enum_DAThumb.ORR);
                            exetasks.Remove(lt1);
                        }
                        break;
                    case Enum_StlLogicType.MPop:
                        if (lt2 != null)
                        {
                            lt2.DeallocRegister(list, exectx, lt1);
                            exetasks.Remove(lt1);
                        }
                        break;
                    case Enum_StlLogicType.MPush:
                        lt = lt1.AllocRegister(list, exectx, OtherASM_RegisterFunction.AuxiliaryStack);
                        exetasks.Add(lt);
                        // The explicit MOV that copies the old top into the new register is
                        // emitted only when exectx.OtherASM is null.
                        if (exectx.OtherASM == null)
                        {
                            okthumb = new SDAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                            okthumb.Operands.Add("r" + lt.RID);
                            okthumb.Operands.Add("r" + lt1.RID);
                            exectx.Add(list, okthumb);
                        }
                        break;
                    case Enum_StlLogicType.MLoad:
                        if (lt2 != null) lt1.RestoreRegister(list, exectx, lt2);
                        break;
                    case Enum_StlLogicType.NOT:
                        if (lt2 != null)
                        {
                            lt2.DeallocRegister(list, exectx, lt1);
                            exetasks.Remove(lt1);
                        }
                        break;
                }

                // Emits the ladder unit's Thumb code. Spi, ThumbIndex and ThumbCount are captured
                // around the body call only, so the recorded range excludes the Begin and End
                // parts.
                if (this.one.LadUnit != null)
                {
                    daunit = new DALadDisasmUnit(this.one.LadUnit);
                    DALadBlock.BuildThumbBegin(list, exectx, lt, this.one.LadUnit, this.one.LadUnit.Type.E);
                    this.daunit.Spi = exectx.Spi;
                    this.daunit.ThumbIndex = exectx.ThumbIndex;
                    DALadBlock.BuildThumb(list, exectx, lt, this.one.LadUnit, this.one.LadUnit.Type.E);
                    this.daunit.ThumbCount = exectx.ThumbIndex - this.daunit.ThumbIndex;
                    DALadBlock.BuildThumbEnd(list, exectx, lt, this.one.LadUnit, this.one.LadUnit.Type.E);
                }

                // Folds the temporary register of Or and AND back into lt1: Or passes AND and AND
                // passes ORR as the merge opcode to DeallocRegister. Every other logic returns
                // without a merge.
                switch (this.one.Type.Logic)
                {
                    case Enum_StlLogicType.Or:
                        lt1.DeallocRegister(list, exectx, lt, Enum_DAThumb.AND);
                        return;
                    case Enum_StlLogicType.AND:
                        break;
                    default:
                        return;
                }
                lt1.DeallocRegister(list, exectx, lt, Enum_DAThumb.ORR);
            }
        }

        //buildstage: build thumb assembly, paragraph by STLs
        public void BuildOutputParagraph(IList<DAThumb> list, DALadExeContext exectx, IList<DALadExeTask> exetasks, int outputstart, int outputend)
        {
            // Label that closes the whole paragraph when no unit needs unguarded handling. The
            // label counter advances on every call, even when the label goes unused.
            string i0 = string.Format(".L{0}", exectx.UsedLabels++);
            // lt1, the top task, holds the condition that guards the paragraph.
            DALadExeTask lt1 = exetasks.LastOrDefault();
            int risingedgecount = 0;
            DALadExeTask rt = null;
            // Only rising-edge outputs without InputLogic need edge state.
            // GetOutputParagraphGlobalMemorySize repeats this test, so its size advice matches the
            // single global unit allocated below.
            for (int i = outputstart; i <= outputend; i++)
            {
                if ((this.items[i].Flags & Enum_DAStlBlock_Flags.OutputWithRisingEdge) != 0
                    && (this.items[i].Flags & Enum_DAStlBlock_Flags.InputLogic) == 0)
                    risingedgecount++;
            }
            if (risingedgecount > 0)
            {
                // Edge state setup. rt gets a fresh register and one global unit is allocated;
                // scratch register creg addresses it in a load-and-save with rt as LoadRegister
                // and lt1 as SaveRegister. A BIC between rt and lt1 then leaves in rt the value
                // BuildRisingEdgeParagraph tests, and the relink entry registers the global
                // reference.
                rt = lt1.AllocRegister(list, exectx, OtherASM_RegisterFunction.InternalStatus);
                uint ofs = exectx.GetGlobalAddress(exectx.AllocNetGU());
                var creg = exectx.UsingRegisterBegin_FreeFirst(list);
                DALoadAndSaveMemory x = new DALoadAndSaveMemory(creg, ofs, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                x.EnumSize = exectx.GetGlobalAddress_ThumbEnumSize();
                x.LoadRegister = string.Format("r{0}", rt.RID);
                x.SaveRegister = string.Format("r{0}", lt1.RID);
                exectx.AddTiRelink(DALibThumbInfoRelink.CreateGlobal());
                exectx.Add(list, x);
                exectx.BIC(list, string.Format("r{0}", rt.RID), string.Format("r{0}", lt1.RID), string.Format("r{0}", rt.RID), true);
                exectx.UsingRegisterEnd(list, creg);
            }
            List<int> mulitcontrolends = new List<int>();
            // Collects the indices of units flagged InputConvert, GlobalSave or
            // ResetWhileConditionFalse. These are built without a condition branch, so they run
            // even when lt1 is zero.
            for (int i = outputstart; i <= outputend; i++)
            {
                if ((this.items[i].Flags & Enum_DAStlBlock_Flags.InputConvert) != 0
                    || (this.items[i].Flags & Enum_DAStlBlock_Flags.GlobalSave) != 0
                    || (this.items[i].Flags & Enum_DAStlBlock_Flags.ResetWhileConditionFalse) != 0
                    )
                {
                    mulitcontrolends.Add(i);
                }
            }
            // With no such units, a single CBZ on lt1 skips the entire paragraph when the
            // condition is zero.
            if (mulitcontrolends.Count() == 0)
            {
                var t = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                t.Operands.Add("r" + lt1.RID);
                t.Operands.Add(i0);
                exectx.Add(list, t);

                // With edge state, the items go through BuildNormalOutputParagraph, which splits
                // off rising-edge runs; otherwise each item is built directly.
                if (rt != null)
                    this.BuildNormalOutputParagraph(list, exectx, exetasks, lt1, rt, outputstart, outputend);
                else
                for (int i = outputstart; i <= outputend; i++)
                {
                    this.items[i].BuildThumb(list, exectx, exetasks);
                }

                t = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                t.Operands.Add(i0);
                exectx.Add(list, t);
            }
            else
            {
                // A one-item paragraph here is always one of the collected units, so it is built
                // without any branch.
                if (outputstart == outputend)
                {
                    this.items[outputstart].BuildThumb(list, exectx, exetasks);
                }
                else
                {
                    // Splits the range at each collected index: the gap before it goes to a
                    // guarded BuildNormalOutputParagraph, and the index itself is built unguarded.
                    // Example: range 3..7 with a collected unit at 5 gives guarded 3..4, unguarded
                    // 5 and guarded 6..7.
                    int runp = outputstart;
                    foreach (int p in mulitcontrolends)
                    {
                        if (runp < p)
                        {
                            this.BuildNormalOutputParagraph(list, exectx, exetasks, lt1, rt, runp, p - 1);
                        }
                        runp = p + 1;
                        this.items[p].BuildThumb(list, exectx, exetasks);
                    }

                    if (runp <= outputend)
                    {
                        this.BuildNormalOutputParagraph(list, exectx, exetasks, lt1, rt, runp, outputend);
                    }
                }
            }
            // Once the paragraph is done, rt is folded back into lt1 without a merge opcode.
            if (rt != null)
            {
                lt1.DeallocRegister(list, exectx, rt);
                rt = null;
            }
        }

        //buildstage: build normal output paragraph for risingedgeoutput
        public void BuildNormalOutputParagraph(IList<DAThumb> list, DALadExeContext exectx, IList<DALadExeTask> exetasks, DALadExeTask exetask, DALadExeTask risingtask, int i0, int i1)
        {
            // Guards the range i0..i1 with its own end label. It emits a CBZ on exetask's register
            // and, when exectx.StlSignal is set, a second CBZ on that operand, so the range runs
            // only if both are nonzero.
            string stllabelend = string.Format(".L{0}", exectx.UsedLabels++);
            int outputstart = -1;
            var beginthumb = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            beginthumb.Operands.Add(string.Format("r{0}", exetask.RID));
            beginthumb.Operands.Add(stllabelend);
            exectx.Add(list, beginthumb);

            if( !string.IsNullOrEmpty(exectx.StlSignal) )
            {
                beginthumb = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                beginthumb.Operands.Add(exectx.StlSignal);
                beginthumb.Operands.Add(stllabelend);
                exectx.Add(list, beginthumb);
            }

            // Consecutive rising-edge items are gathered and handed to BuildRisingEdgeParagraph as
            // one run. Any other item first flushes a pending run and is then built directly,
            // keeping the original order. Example: [plain, edge, edge, plain] builds item 0, then
            // run 1..2 under risingtask, then item 3.
            for ( int i = i0; i <= i1; i++)
            {
                var x = this.items[i];
                if ( (x.Flags & Enum_DAStlBlock_Flags.OutputWithRisingEdge) != 0)
                {
                    if (outputstart < 0)
                        outputstart = i;
                }
                else
                {
                    if (outputstart >= 0 && outputstart < i)
                        this.BuildRisingEdgeParagraph(list, exectx, exetasks, risingtask, outputstart, i - 1);
                    outputstart = -1;
                    x.BuildThumb(list, exectx, exetasks);
                }
            }
            // Flushes a run that reaches i1.
            if (outputstart >= 0 && outputstart <= i1)
            {
                this.BuildRisingEdgeParagraph(list, exectx, exetasks, risingtask, outputstart, i1);
            }

            var endthumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            endthumb.Operands.Add(stllabelend);
            exectx.Add(list, endthumb);
        }

        //buildstage: build rising edge output paragraph for risingedgeoutput
        protected void BuildRisingEdgeParagraph(IList<DAThumb> list, DALadExeContext exectx, IList<DALadExeTask> exetasks, DALadExeTask risingtask, int i0, int i1)
        {
            // Wraps items i0..i1 in one CBZ on risingtask's register, so they run only when that
            // register is nonzero.
            string stllabelend = string.Format(".L{0}", exectx.UsedLabels++);
            var beginthumb = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            beginthumb.Operands.Add(string.Format("r{0}", risingtask.RID));
            beginthumb.Operands.Add(stllabelend);
            exectx.Add(list, beginthumb);

            for (int i = i0; i <= i1; i++)
            {
                var x = this.items[i];
                x.BuildThumb(list, exectx, exetasks);
            }

            var endthumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            endthumb.Operands.Add(stllabelend);
            exectx.Add(list, endthumb);
        }

        //advise thumb space
        public int GetGlobalMemorySize()
        {
            // Uses the same paragraph split as BuildThumb, so the units advised here match the
            // AllocNetGU calls made there. Example: two Output paragraphs that each hold a
            // rising-edge output without InputLogic give 2, while One and Empty blocks give 0.
            if (this.e == Enum_DAStlBlock.Collection)
            {
                int globalmemorysize = 0;
                bool indao = false;
                int indaopositionbegin = -1;
                int indaopositionend = 0;
                for (int i = 0; i < this.items.Count(); i++)
                {
                    DAStlBlock item = this.items[i];
                    if (item.E != Enum_DAStlBlock.One || item.One?.Type?.Logic != Enum_StlLogicType.Output)
                    {
                        if (indao) //end of paragraph
                        {
                            indaopositionend = i - 1;
                            if (indaopositionbegin <= indaopositionend)
                            {
                                globalmemorysize += this.GetOutputParagraphGlobalMemorySize(indaopositionbegin, indaopositionend);
                            }
                            indao = false;
                        }
                    }
                    else
                    {
                        if (!indao)//begin of paragraph
                        {
                            indaopositionbegin = i; //mark begin
                        }
                        indao = true;
                    }
                }
                if (indao)
                {
                    if (indaopositionbegin < this.items.Count())
                    {
                        indaopositionend = this.items.Count() - 1;
                        globalmemorysize += this.GetOutputParagraphGlobalMemorySize(indaopositionbegin, indaopositionend);
                    }
                }
                return globalmemorysize;
            }
            return 0;
        }

        //advise thumb space for output paragraph
        public int GetOutputParagraphGlobalMemorySize(int outputstart, int outputend)
        {
            // Returns 1 for a paragraph with at least one rising-edge output lacking InputLogic,
            // and 0 otherwise. BuildOutputParagraph allocates one shared global unit per paragraph
            // however many such outputs it holds. The flags must come from UpdateFlags.
            int risingedgecount = 0;
            for (int i = outputstart; i <= outputend; i++)
            {
                if ((this.items[i].Flags & Enum_DAStlBlock_Flags.OutputWithRisingEdge) != 0
                    && (this.items[i].Flags & Enum_DAStlBlock_Flags.InputLogic) == 0)
                    risingedgecount++;
            }
            if (risingedgecount > 0)
                return 1;
            return 0;
        }

        //write disasm persist data
        public void WriteDisasmData(DADMemoryStream ms, DALadExeContext exectx)
        {
            // Stream format: 1 then a count and the children for a Collection, 2 for an empty
            // block, and 16 to 25 for the listed logic types.
            if (this.e == Enum_DAStlBlock.Collection)
            {
                ms.WriteByte(1);
                ms.WriteNumber(this.items.Count());
                foreach ( var i in this.items)
                {
                    i.WriteDisasmData(ms, exectx);
                }
            }
            else if (this.e == Enum_DAStlBlock.One)
            {
                if (this.one == null)
                {
                    ms.WriteByte(2);
                    return;
                }
                // Logic types not listed keep 2 and are written like an empty block.
                byte code = 2;
                switch (this.one.Type.Logic)
                {
                    case Enum_StlLogicType.AndBack:
                        code = 16;
                        break;
                    case Enum_StlLogicType.OrBack:
                        code = 17;
                        break;
                    case Enum_StlLogicType.MPop:
                        code = 18;
                        break;
                    case Enum_StlLogicType.MPush:
                        code = 19;
                        break;
                    case Enum_StlLogicType.MLoad:
                        code = 20;
                        break;
                    case Enum_StlLogicType.NOT:
                        code = 21;
                        break;
                    case Enum_StlLogicType.Load:
                        code = 22;
                        break;
                    case Enum_StlLogicType.Or:
                        code = 23;
                        break;
                    case Enum_StlLogicType.AND:
                        code = 24;
                        break;
                    case Enum_StlLogicType.Output:
                        code = 25;
                        break;
                }
                // The high bit marks that a DALadDisasmUnit record follows. It is set for any
                // listed logic with a ladder unit of a type other than S. Example: AND with a
                // ladder unit writes 24 | 0x80 = 0x98. The record comes from daunit, so BuildThumb
                // must have run for this block.
                if (code != 2 && this.one.LadUnit != null && this.one.LadUnit.Type.E != Enum_ILadUnitType.S)
                {
                    code |= 0x80;
                }
                ms.WriteByte(code);
                // This test must match the one that sets 0x80 above; otherwise the reader would
                // misparse the stream.
                if ((code & 0x80) != 0)
                {
                    this.daunit.Write(ms, exectx);
                }
            }
        }

        //build object data from disasm persist data
        public void BuildFromDisasmData(DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate)
        {
            // Reads what WriteDisasmData writes: 0 reads a ladder unit record directly, 1 a
            // Collection, and 2 marks the block Empty.
            byte code = ms.ReadByte();
            switch (code)
            {
                case 0x00:
                    this.BuildOne(ms, exectx, entry, amulate, code);
                    return;
                case 0x01:
                    this.BuildCollection(ms, exectx, entry, amulate);
                    return;
                case 0x02:
                    this.e = Enum_DAStlBlock.Empty;
                    return;
                default:
                    // With the high bit set, the next byte is the code passed to
                    // DALadDisasmUnit.Read. Low codes 22 to 24 then switch the rebuilt unit to
                    // Load, Or or AND; other low codes, such as 25 for Output, keep the logic the
                    // unit was read with.
                    if ((code & 0x80) != 0)
                    {
                        byte lcode = ms.ReadByte();
                        this.BuildOne(ms, exectx, entry, amulate, lcode);

                        if (this.one == null)
                            break;
                        switch ((code & 0x7f))
                        {
                            case 22:
                                this.one.ToLogic(Enum_StlLogicType.Load);
                                break;
                            case 23:
                                this.one.ToLogic(Enum_StlLogicType.Or);
                                break;
                            case 24:
                                this.one.ToLogic(Enum_StlLogicType.AND);
                                break;
                        }
                    }
                    else
                    {
                        // Without the high bit, codes 16 to 21 rebuild a bare stack unit with no
                        // ladder part; any other code leaves the block as constructed.
                        switch (code & 0x7f)
                        {
                            case 16:
                                this.BuildOne(Enum_IStlUnitType.A);
                                break;
                            case 17:
                                this.BuildOne(Enum_IStlUnitType.ORB);
                                break;
                            case 18:
                                this.BuildOne(Enum_IStlUnitType.MPP);
                                break;
                            case 19:
                                this.BuildOne(Enum_IStlUnitType.MPS);
                                break;
                            case 20:
                                this.BuildOne(Enum_IStlUnitType.MRD);
                                break;
                            case 21:
                                this.BuildOne(Enum_IStlUnitType.INV);
                                break;
                        }
                    }
                    break;
            }
            return;
        }
        public void BuildOne(DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, byte code)
        {
            // daunit is created on first use, so a repeated read fills the same object.
            if (this.daunit == null)
                this.daunit = new DALadDisasmUnit(null);
            // The net's LadNet is passed to the reader. If no unit comes back, the block becomes
            // Empty and the net is left untouched.
            this.daunit.Read(ms, exectx, entry, amulate, this.stlnet.LadNet as LadNet, code);
            this.one = this.daunit.One?.StlUnit;
            this.e = ( ( this.one == null ) ? Enum_DAStlBlock.Empty : Enum_DAStlBlock.One );
            if (this.one != null)
            {
                this.stlnet.Add(this.one);
            }
        }
        public void BuildOne(Enum_IStlUnitType etype)
        {
            // Creates a new unit of the given type in the shared net; the direct cast requires
            // stlnet to be a StlNet instance.
            StlUnitType mtype = StlUnitType.Get(etype);
            this.e = Enum_DAStlBlock.One;
            this.one = new StlUnit((StlNet)this.stlnet, mtype);
            this.stlnet.Add(this.one);
        }
        public void BuildCollection(DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate)
        {
            // Reads count child records. Each child shares this net and adds its unit to it
            // through BuildOne, so the rebuilt units land in the net in stream order.
            int count = ms.ReadNumber();
            while (count-- > 0)
            {
                var x = new DAStlBlock(this.stlnet);
                x.BuildFromDisasmData(ms, exectx, entry, amulate);
            }
        }

        //reindex thumbs
        public void ThumbReindex(DALadExeContext exectx)
        {
            // Maps the recorded range through exectx.ThumbReindics. Negative indices stay as they
            // are, and an index past the table becomes exectx.ThumbIndex. Example: ThumbIndex 4
            // and ThumbCount 3 map s from entry 4 and e from entry 7, and ThumbCount becomes their
            // difference.
            if (this.daunit != null)
            {
                int s = this.daunit.ThumbIndex;
                int e = this.daunit.ThumbIndex + this.daunit.ThumbCount;
                s = (s < 0 ? s : (s >= exectx.ThumbReindics.Count()) ? exectx.ThumbIndex : exectx.ThumbReindics[s]);
                e = (e < 0 ? e : (e >= exectx.ThumbReindics.Count()) ? exectx.ThumbIndex : exectx.ThumbReindics[e]);
                this.daunit.ThumbIndex = s;
                this.daunit.ThumbCount = e - s;
            }
            // Recurses so every One block below a Collection is remapped.
            foreach (var i in this.items)
            {
                i.ThumbReindex(exectx);
            }
        }

        //move thumbs
        public void ThumbIndexMove(int delta)
        {
            // Shifts only the start; ThumbCount stays unchanged because the whole range moves by
            // delta.
            if (this.daunit != null)
            {
                this.daunit.ThumbIndex += delta;
            }
            foreach (var i in this.items)
            {
                i.ThumbIndexMove(delta);
            }
        }

    }
}
