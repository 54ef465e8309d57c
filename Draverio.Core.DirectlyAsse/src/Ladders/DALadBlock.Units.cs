using Draverio.Common.Libraries;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.Programs.Ladders;
using System.Collections.Generic;

using App = Draverio.Common.App;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// The code of one unit, built as if it were of the kind seemtype: contacts and coils inline,
    /// every other unit as a call of its library function (its final C type's call name, its
    /// inputs in r0 upwards, the rung value for input -1, the result saved to its output), and
    /// the paragraphs of a branch's outputs. The rung value of the task lives in rRID; a contact
    /// leaves its result there and jumps to the task's false or true label.
    /// </summary>
    public partial class DALadBlock
    {
        public static void BuildThumb(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, Enum_ILadUnitType seemtype)
        {
            if (one == null)
                return;
            ILadUnitType type = seemtype == one.Type?.E ? one.Type : LadUnitType.Get(seemtype);
            if (exectx.OtherASM?.BuildThumb(list, exectx, exetask, one, seemtype, BuildModeOf(type)) == true)
                return;

            string rid = "r" + exetask.RID;
            switch (seemtype)
            {
                case Enum_ILadUnitType.LD:
                case Enum_ILadUnitType.LDIM:
                    BuildThumbLoad(list, exectx, one[0], exetask.RID);
                    BuildThumbJumps(list, exectx, exetask);
                    return;
                case Enum_ILadUnitType.LDI:
                case Enum_ILadUnitType.LDIIM:
                    BuildThumbLoad(list, exectx, one[0], exetask.RID);
                    exectx.INV_bool(list, rid, rid, true);
                    BuildThumbJumps(list, exectx, exetask);
                    return;
                case Enum_ILadUnitType.LDP:
                case Enum_ILadUnitType.LDF:
                    BuildThumbLoad(list, exectx, one[0], exetask.RID);
                    BuildThumbEdge(list, exectx, rid, seemtype == Enum_ILadUnitType.LDP);
                    BuildThumbJumps(list, exectx, exetask);
                    return;
                case Enum_ILadUnitType.INV:
                    exectx.INV_bool(list, rid, rid, true);
                    BuildThumbJumps(list, exectx, exetask);
                    return;
                case Enum_ILadUnitType.MEP:
                case Enum_ILadUnitType.MEF:
                case Enum_ILadUnitType.P:
                case Enum_ILadUnitType.N:
                    BuildThumbEdge(list, exectx, rid, seemtype == Enum_ILadUnitType.MEP || seemtype == Enum_ILadUnitType.P);
                    BuildThumbJumps(list, exectx, exetask);
                    return;
                case Enum_ILadUnitType.OUT:
                case Enum_ILadUnitType.OUTIM:
                    BuildThumbSaveRegister(list, exectx, one[0], exetask.RID);
                    return;
                case Enum_ILadUnitType.SET:
                case Enum_ILadUnitType.SETIM:
                case Enum_ILadUnitType.RST:
                case Enum_ILadUnitType.RSTIM:
                    {
                        // The bit is written only while the rung is on; otherwise it keeps its state.
                        string skip = string.Format(".L{0}", exectx.UsedLabels++);
                        DAThumb cbz = new DAThumb(Enum_DAThumb.CBZ);
                        cbz.Operands.Add(rid);
                        cbz.Operands.Add(skip);
                        exectx.Add(list, cbz);
                        string rv = exectx.UsingRegisterBegin_FreeFirst(list);
                        DAThumb mov = new DAThumb(Enum_DAThumb.MOV);
                        mov.Operands.Add(rv);
                        mov.Operands.Add(seemtype == Enum_ILadUnitType.SET || seemtype == Enum_ILadUnitType.SETIM ? "#1" : "#0");
                        exectx.Add(list, mov);
                        BuildThumbSaveRegister(list, exectx, one[0], int.Parse(rv.Substring(1)));
                        exectx.UsingRegisterEnd(list, rv);
                        DAThumb label = new DAThumb(Enum_DAThumb.LABEL);
                        label.Operands.Add(skip);
                        exectx.Add(list, label);
                    }
                    return;
                default:
                    BuildThumbCall(list, exectx, exetask, one, type);
                    return;
            }
        }

        /// <summary>
        /// A unit that keeps false while its STL step is off is built with the task's register
        /// holding 0, as if its condition were false.
        /// </summary>
        public static void BuildThumb_StlKeepFalse(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, Enum_ILadUnitType seemtype)
        {
            BuildThumb(list, exectx, exetask, one, seemtype);
        }

        /// <summary>
        /// A call of a ladder of the project hands its arguments in a stack frame laid out by the
        /// callee's argument context; BuildThumbEnd pops it after the call.
        /// </summary>
        public static void BuildThumbBegin(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, Enum_ILadUnitType seemtype)
        {
            if (one == null || (seemtype != Enum_ILadUnitType.CALL && seemtype != Enum_ILadUnitType.CALLP))
                return;
            DASystem das = (DASystem)App.DAS;
            IDictionary<ILadArgVal, int> offsets = null;
            IDictionary<Common.Libraries.Ladders.ILibLadArg, int> liboffsets = null;
            int size = 0;
            if (one.Type is ILadUnitTypeCallOrAtch call && call.Called != null)
            {
                var ctx = das.GetOrCreate(call.Called).ArgCtx;
                offsets = ctx?.Offsets;
                size = ctx?.MemoryOccupied ?? 0;
            }
            else if (one.Type is ILadUnitTypeCallOrAtchLib libcall && libcall.Called != null)
            {
                var ctx = das.GetOrCreate(libcall.Called).ArgCtx;
                liboffsets = ctx?.Offsets;
                size = ctx?.MemoryOccupied ?? 0;
            }
            if (size <= 0)
                return;

            // A free register is taken before the frame is pushed, so that no register is pushed
            // over the frame.
            string r = exectx.UsingRegisterBegin_FreeOnly(list);
            if (string.IsNullOrEmpty(r))
                r = exectx.UsingRegisterBegin_FreeFirst(list);
            exectx.StackPush(list, size);
            for (int x = 1; x < one.Count; x++)
            {
                ILadVal v = one[x];
                int offset = -1;
                int bytes = 4;
                if (v?.Type is ILadValTypeToLadArg ta && offsets != null && offsets.TryGetValue(ta.Arg, out offset))
                    bytes = ta.Arg.GetDataSize();
                else if (v?.Type is ILadValTypeToLibLadArg tl && liboffsets != null && liboffsets.TryGetValue(tl.Arg, out offset))
                    bytes = tl.Arg.Dat.SizeOf;
                else
                    continue;
                BuildThumbLoad(list, exectx, v, int.Parse(r.Substring(1)));
                exectx.StackSave(list, r, offset, 0, bytes == 1 ? Enum_DAThumb_Size.B : bytes == 2 ? Enum_DAThumb_Size.H : Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            }
            exectx.UsingRegisterEnd(list, r);
        }

        /// <summary>
        /// Edge-type units use the And variant off the left rail, contacts are Contacting, coils
        /// LogicOutput, moves DataMoving; the back end may build any of them itself.
        /// </summary>
        static OtherASM_BuildThumb BuildModeOf(ILadUnitType type)
        {
            switch (type?.E)
            {
                case Enum_ILadUnitType.MOV:
                case Enum_ILadUnitType.MOVD:
                case Enum_ILadUnitType.MOVF:
                    return OtherASM_BuildThumb.DataMoving;
            }
            switch (type?.Shape?.E)
            {
                case Enum_ILadUnitShape.Input: return OtherASM_BuildThumb.Contacting;
                case Enum_ILadUnitShape.Output: return OtherASM_BuildThumb.LogicOutput;
            }
            return OtherASM_BuildThumb.General;
        }

        static void BuildThumbJumps(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask)
        {
            if (!string.IsNullOrEmpty(exetask.FalseLabel))
            {
                DAThumb cbz = new DAThumb(Enum_DAThumb.CBZ);
                cbz.Operands.Add("r" + exetask.RID);
                cbz.Operands.Add(exetask.FalseLabel);
                exectx.Add(list, cbz);
            }
            if (!string.IsNullOrEmpty(exetask.TrueLabel))
            {
                DAThumb cbnz = new DAThumb(Enum_DAThumb.CBNZ);
                cbnz.Operands.Add("r" + exetask.RID);
                cbnz.Operands.Add(exetask.TrueLabel);
                exectx.Add(list, cbnz);
            }
        }

        /// <summary>
        /// The value of register r in the last scan is kept in a global slot of the network: the
        /// slot is read and r written back in one step, then r becomes r and not old (rising) or
        /// old and not r (falling).
        /// </summary>
        static void BuildThumbEdge(IList<DAThumb> list, DALadExeContext exectx, string r, bool rising)
        {
            string old = exectx.UsingRegisterBegin_FreeFirst(list);
            string adr = exectx.UsingRegisterBegin_FreeFirst(list);
            DALoadAndSaveMemory ls = new DALoadAndSaveMemory(adr, exectx.GetGlobalAddress(exectx.AllocNetGU()));
            ls.EnumSize = exectx.GetGlobalAddress_ThumbEnumSize();
            ls.LoadRegister = old;
            ls.SaveRegister = r;
            exectx.AddTiRelink(DALibThumbInfoRelink.CreateGlobal());
            exectx.Add(list, ls);
            exectx.UsingRegisterEnd(list, adr);
            if (rising)
                exectx.BIC(list, r, r, old, true);
            else
                exectx.BIC(list, r, old, r, false);
            exectx.UsingRegisterEnd(list, old);
        }

        /// <summary>
        /// Saves register ridv to the operand, through a free register for the address.
        /// </summary>
        static void BuildThumbSaveRegister(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, int ridv)
        {
            string ra = exectx.UsingRegisterBegin_FreeFirst(list);
            BuildThumbSave(list, exectx, val, int.Parse(ra.Substring(1)), ridv);
            exectx.UsingRegisterEnd(list, ra);
        }

        /// <summary>
        /// A unit with a condition runs only while the rung is on; one without takes the rung value
        /// among its inputs (input -1) and runs every scan. Inputs past the argument registers go
        /// on the stack. A contact-shaped unit takes the result as the rung value; any other saves
        /// it to its output operand. A unit whose C type makes no call has no code here.
        /// </summary>
        static void BuildThumbCall(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, ILadUnitType type)
        {
            ILadUnitCType ctype = type?.CTypeFinal;
            string callname = ctype?.CallName;
            // A CALL of a ladder of the project branches to the ladder itself (an ATCH only names
            // its routine to the library function).
            ILad called = (type?.E == Enum_ILadUnitType.CALL || type?.E == Enum_ILadUnitType.CALLP) && type == one.Type
                ? (one.Type as ILadUnitTypeCallOrAtch)?.Called : null;
            if (called != null)
                callname = called.CName;
            else if (ctype == null || (ctype.E & (Enum_ILadUnitCType.Call | Enum_ILadUnitCType.CallExtern)) == 0 || string.IsNullOrEmpty(callname))
                return;

            string rid = "r" + exetask.RID;
            string skip = null;
            if (ctype != null && ctype.HasCondition)
            {
                skip = string.Format(".L{0}", exectx.UsedLabels++);
                DAThumb cbz = new DAThumb(Enum_DAThumb.CBZ);
                cbz.Operands.Add(rid);
                cbz.Operands.Add(skip);
                exectx.Add(list, cbz);
            }

            List<int> inputs = new List<int>(ctype?.CallInputs ?? new List<int>());
            if (called != null)
            {
                // A ladder of the project takes its enable in r0, unless it has none; its
                // arguments are in the frame BuildThumbBegin made.
                inputs.Clear();
                if (((DASystem)App.DAS).GetOrCreate(called).ArgCtx?.NoEN != true)
                    inputs.Add(-1);
            }

            // Inputs past the registers are pushed last first, so the fifth is at [sp].
            int regcount = 0;
            while (regcount < inputs.Count && exectx.InputArgs.RI(regcount) >= 0)
                regcount++;
            int stacked = inputs.Count - regcount;
            for (int i = inputs.Count - 1; i >= regcount; i--)
            {
                string rt = exectx.UsingRegisterBegin_FreeFirst(list);
                BuildThumbInput(list, exectx, exetask, one, ctype, inputs[i], int.Parse(rt.Substring(1)));
                exectx.StackPush(list, rt);
                exectx.UsingRegisterEnd(list, rt);
            }
            List<string> argregs = new List<string>();
            for (int i = 0; i < regcount; i++)
            {
                int ri = exectx.InputArgs.RI(i);
                argregs.Add("r" + ri);
                exectx.UsingRegisterBegin(list, "r" + ri);
                BuildThumbInput(list, exectx, exetask, one, ctype, inputs[i], ri);
            }

            DAThumb bl = new DAThumb(Enum_DAThumb.BL);
            bl.Operands.Add(callname);
            if (App.MC.Pro?.CreatingLibrary != null)
                exectx.AddTiRelink(DALibThumbInfoRelink.CreateCall(callname));
            exectx.Add(list, bl);
            if (stacked > 0)
                exectx.StackPop(list, stacked * 4);

            string ret = "r" + exectx.ReturnVal.RI(0);
            if (type?.Shape?.E == Enum_ILadUnitShape.Input)
            {
                DAThumb mov = new DAThumb(Enum_DAThumb.MOV);
                mov.Operands.Add(rid);
                mov.Operands.Add(ret);
                exectx.Add(list, mov);
            }
            else if (ctype != null && one[ctype.CallOutput] != null)
            {
                if (!argregs.Contains(ret))
                    exectx.UsingRegisterBegin(list, ret);
                BuildThumbSaveRegister(list, exectx, one[ctype.CallOutput], exectx.ReturnVal.RI(0));
                if (!argregs.Contains(ret))
                    exectx.UsingRegisterEnd(list, ret);
            }
            for (int i = argregs.Count - 1; i >= 0; i--)
                exectx.UsingRegisterEnd(list, argregs[i]);

            if (skip != null)
            {
                DAThumb label = new DAThumb(Enum_DAThumb.LABEL);
                label.Operands.Add(skip);
                exectx.Add(list, label);
            }
            if (type?.Shape?.E == Enum_ILadUnitShape.Input)
                BuildThumbJumps(list, exectx, exetask);
        }

        /// <summary>
        /// Input -1 is the rung value; an operand is loaded as its C parameter asks (address,
        /// index or value); a missing operand is 0.
        /// </summary>
        static void BuildThumbInput(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, ILadUnitCType ctype, int id, int ri)
        {
            if (id == -1)
            {
                DAThumb mov = new DAThumb(Enum_DAThumb.MOV);
                mov.Operands.Add("r" + ri);
                mov.Operands.Add("r" + exetask.RID);
                exectx.Add(list, mov);
                return;
            }
            ILadVal val = one[id];
            ILadUnitCPara cpara = ctype?[id];
            if (val == null)
            {
                DAThumb mov = new DAThumb(Enum_DAThumb.MOV);
                mov.Operands.Add("r" + ri);
                mov.Operands.Add("#0");
                exectx.Add(list, mov);
                return;
            }
            if (cpara != null)
                BuildThumbLoad(list, exectx, val, cpara.DataType ?? val.Type?.Dat ?? val.Store?.Dat, cpara, ri);
            else
                BuildThumbLoad(list, exectx, val, ri);
        }

        /// <summary>
        /// The rising edge of the rung value for a branch's outputs: the last scan's value is kept
        /// in a global slot; the returned task's register holds the edge. With a false label the
        /// code jumps there while the rung is off.
        /// </summary>
        public static DALadExeTask BuildRisingEdgeSignal(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, string falselabel)
        {
            if (exectx.OtherASM != null)
                return exectx.OtherASM.BuildRisingEdgeSignal(list, exectx, exetask, falselabel);

            DALadExeTask result = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.RisingEdge);
            string adr = exectx.UsingRegisterBegin_FreeFirst(list);
            DALoadAndSaveMemory ls = new DALoadAndSaveMemory(adr, exectx.GetGlobalAddress(exectx.AllocNetGU()));
            ls.EnumSize = exectx.GetGlobalAddress_ThumbEnumSize();
            ls.LoadRegister = "r" + result.RID;
            ls.SaveRegister = "r" + exetask.RID;
            exectx.AddTiRelink(DALibThumbInfoRelink.CreateGlobal());
            exectx.Add(list, ls);
            exectx.UsingRegisterEnd(list, adr);
            exectx.BIC(list, "r" + result.RID, "r" + exetask.RID, "r" + result.RID, true);
            if (!string.IsNullOrEmpty(falselabel))
            {
                DAThumb cbz = new DAThumb(Enum_DAThumb.CBZ);
                cbz.Operands.Add("r" + exetask.RID);
                cbz.Operands.Add(falselabel);
                exectx.Add(list, cbz);
            }
            return result;
        }

        /// <summary>
        /// Outputs i0 up to (not including) i1 that act on the rising edge only: skipped unless
        /// the edge register is set, then built with the edge as their rung value.
        /// </summary>
        protected void BuildRisingEdgeParagraph(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask risingtask, int i0, int i1)
        {
            string end = string.Format(".L{0}", exectx.UsedLabels++);
            DAThumb cbz = new DAThumb(Enum_DAThumb.CBZ);
            cbz.Operands.Add(exectx.OtherASM?.GetRisingEdgeSignalRegister(exectx, risingtask) ?? ("r" + risingtask.RID));
            cbz.Operands.Add(end);
            exectx.Add(list, cbz);
            for (int i = i0; i < i1; i++)
            {
                DALadExeTask t = risingtask.Clone();
                t.FalseLabel = null;
                t.TrueLabel = null;
                items[i].BuildThumb(list, exectx, t);
            }
            DAThumb label = new DAThumb(Enum_DAThumb.LABEL);
            label.Operands.Add(end);
            exectx.Add(list, label);
        }

        /// <summary>
        /// Outputs i0 up to (not including) i1 between the must-run outputs of a branch: skipped
        /// while the rung (or the STL signal) is off, rising-edge outputs grouped in their own
        /// paragraphs, outputs with input logic worked in letaAnd, as in the branch without
        /// must-run outputs. bEx tells whether letaAnd may hold a changed value.
        /// </summary>
        protected void BuildNormalOutputParagraph(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, DALadExeTask letaAnd, ref bool bEx, DALadExeTask risingtask, int i0, int i1)
        {
            string end = string.Format(".L{0}", exectx.UsedLabels++);
            DAThumb cbz = new DAThumb(Enum_DAThumb.CBZ);
            cbz.Operands.Add("r" + exetask.RID);
            cbz.Operands.Add(end);
            exectx.Add(list, cbz);
            if (!string.IsNullOrEmpty(exectx.StlSignal))
            {
                cbz = new DAThumb(Enum_DAThumb.CBZ);
                cbz.Operands.Add(exectx.StlSignal);
                cbz.Operands.Add(end);
                exectx.Add(list, cbz);
            }

            int chain = -1;
            for (int i = i0; i < i1; i++)
            {
                DALadBlock itm = items[i];
                if ((itm.flags & Enum_DALadBlock_Flags.InputLogic) == 0 && (itm.flags & Enum_DALadBlock_Flags.OutputWithRisingEdge) != 0)
                {
                    if (chain < 0)
                        chain = i;
                    continue;
                }
                if (chain >= 0)
                {
                    BuildRisingEdgeParagraph(list, exectx, risingtask, chain, i);
                    chain = -1;
                }
                if ((itm.flags & Enum_DALadBlock_Flags.InputLogic) == 0)
                {
                    if (bEx && exectx.OtherASM != null)
                    {
                        letaAnd.RestoreRegister(list, exectx, exetask);
                        bEx = false;
                    }
                    DALadExeTask letnew = exetask.Clone();
                    letnew.FalseLabel = null;
                    letnew.TrueLabel = null;
                    itm.BuildThumb(list, exectx, letnew);
                }
                else
                {
                    if (bEx || exectx.OtherASM == null)
                    {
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
            if (chain >= 0)
                BuildRisingEdgeParagraph(list, exectx, risingtask, chain, i1);

            DAThumb label = new DAThumb(Enum_DAThumb.LABEL);
            label.Operands.Add(end);
            exectx.Add(list, label);
        }
    }
}
