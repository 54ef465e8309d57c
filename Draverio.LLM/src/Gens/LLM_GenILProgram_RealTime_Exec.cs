/*
 * Streams IL instructions into the target network while the model's answer is still growing. The
 * caller sets IL_Zone, the block being filled. Each Exec queues a sync task for the instructions
 * added since the last call and advances IL_Index, so none is sent twice. The first task empties
 * the network. Every task records in an AIGeneContext which STL units it added, and its EndAction
 * turns those units into an area that is passed, with the batch's comment, to DisplayAIGenerated
 * of App.LV.ActivedItem.
 */
using Draverio.Common;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Syncs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Syncs;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown.Core;
using System;
using System.Linq;
using System.Windows;

namespace Draverio.LLM.Gens
{
    public class LLM_GenILProgram_RealTime_Exec : LLM_AnswerTodo_Exec
    {
        public LLM_GenILProgram_RealTime_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root) : base(_todo, _md_root)
        {
        }

        /// <summary>
        /// When false, Exec returns at once and queues nothing.
        /// </summary>
        private bool isenabled = true;
        public bool IsEnabled
        {
            get { return isenabled; }
            set { isenabled = value; }
        }

        private LLM_MD_IL il_zone;
        public LLM_MD_IL IL_Zone
        {
            get { return il_zone; }
            set { il_zone = value; }
        }

        /// <summary>
        /// Index of the first instruction in IL_Zone that has not been queued yet; Exec moves it to
        /// the end of the zone.
        /// </summary>
        private int il_index;
        public int IL_Index
        {
            get { return il_index; }
            set { il_index = value; }
        }

        /// <summary>
        /// True until the first task is queued; that task empties the network before adding units.
        /// </summary>
        private bool il_first = true;
        public bool IL_First
        {
            get { return il_first; }
        }

        public Draverio.Common.Programs.STLs.IStlNet StartNetwork { get; private set; } = null;

        public override void Exec()
        {
            if(!IsEnabled) { return; }
            if (Todo == null) { return; }
            if (IL_Zone == null) { return; }
            if (IL_Index < 0) { return; }
            // An index at or past the end means there are no new instructions, so no empty task is
            // queued.
            if(IL_Index >= IL_Zone.Insts.Count) { return; }
            if (StartNetwork == null)
            {
                StartNetwork = LLM_GenILProgram_Exec.DetermineNetwork(Todo);
            }
            if (StartNetwork == null) { return; }
            var stl_net = StartNetwork as Draverio.Core.Programs.STLs.StlNet;
            var lad = stl_net.Parent.Lad;
            var prj = lad.Parent;
            var pst = new Draverio.Core.Programs.Syncs.ProgramSyncTask(Draverio.Common.Programs.Syncs.Enum_IProgramSyncTask.Change_ProgramType);
            pst.Lad = lad;
            pst.OldProgType = Common.Programs.Ladders.Enum_ProgramType.Stl;
            pst.NewProgType = lad.ProgType;
            // The batch runs from IL_Index to the current end of the zone. For example, with 5
            // instructions and IL_Index 3, instructions 3 and 4 are sent and IL_Index becomes 5.
            pst.StartAction = new StartAction(IL_Zone, IL_Index, IL_Zone.Insts.Count - IL_Index, stl_net, il_first);
            // The index and the first flag advance as soon as the task is queued, not when it
            // runs, so the next Exec starts after this batch even if this task has not run yet.
            il_index = IL_Zone.Insts.Count;
            il_first = false;
            pst.EndAction = new EndAction(stl_net);
            pst.NetRange = new ProgramSyncTask.NetRangeLimit();
            pst.NetRange.NetStart = stl_net.LadNet.ID;
            pst.NetRange.NetCount = 1;
            prj.IsCompileSuccessed = false;
            prj.IsCompiledFile2Hmi = false;
            App.MC.Pss.Add(pst);
        }
        
        public class StartAction : Draverio.Common.Programs.Syncs.IProgramSyncAction
        {
            public StartAction(LLM_MD_IL _il_zone, int _il_start, int _il_count, StlNet _net, bool _net_clear)
            {
                il_zone = _il_zone;
                il_start = _il_start;
                il_count = _il_count;
                net = _net;
                net_clear = _net_clear;
            }

            private LLM_MD_IL il_zone;
            private int il_start;
            private int il_count;
            private StlNet net;
            private bool net_clear;

            public void Invoke(Draverio.Common.Programs.Syncs.IProgramSyncTask _task)
            {
                // Value info of the old ladder units is unregistered before the ladder net is
                // emptied. After that, the STL, ladder and FBD forms are all cleared and their
                // heights are set to zero.
                if (net_clear)
                {
                    if (net.LadNet != null)
                    {
                        Draverio.Core.Programs.Ladders.LadUnit.ValInfoUnregist(net.LadNet.GetAll().ToList());
                    }
                    net.Clear();
                    net.LadNet.Clear();
                    net.FbdNet.Clear();
                    net.Height = 0;
                    net.LadNet.Height = 0;
                    net.FbdNet.Height = 0;
                    net.LadNet.Parent?.CmdReset();
                }
                var task = _task as Draverio.Core.Programs.Syncs.ProgramSyncTask;
                var gen = new ProgramSyncTask.AIGeneContext();
                gen.STL_Network = net;
                // STL_Start is the unit count before this batch and STL_Count is the number of
                // units added. For example, a network holding 4 units that gets 2 more records
                // start 4 and count 2.
                gen.STL_Start = net.Count;
                for (int i = il_start; i < il_start + il_count; i++)
                {
                    var il_inst = il_zone.Insts[i];
                    var stl_unit = LLM_GenILProgram_Exec.CreateSTLUnit(net, il_inst);
                    net.Add(stl_unit);
                    // Only the first instruction of the batch supplies the comment, taken from its
                    // preceding line.
                    if (i == il_start)
                    {
                        gen.Comment = KeepContentOnly(il_inst.Preline);
                    }
                }
                gen.STL_Count = net.Count - gen.STL_Start;
                // The context is stored on the task so that EndAction can read it.
                task.AIGen = gen;
            }

            /// <summary>
            /// begin and end move inward past whitespace, symbol and punctuation characters until
            /// they rest on the first and last content characters, which are then passed to
            /// SafeSubE. For "## Start!", begin stops at 3 and end at 7. Null or empty text comes
            /// back unchanged, and text made only of such characters gives an empty string.
            /// </summary>
            protected string KeepContentOnly(string text)
            {
                if (string.IsNullOrEmpty(text)) { return text; }
                int begin = 0;
                for (; begin <= text.Length - 1; begin++)
                {
                    // 检查是否为字母或数字
                    if (!char.IsWhiteSpace(text[begin]) && !char.IsSymbol(text[begin]) && !char.IsPunctuation(text[begin]))
                    {
                        break;
                    }
                }
                int end = text.Length - 1;
                for (; end >= begin; end--)
                {
                    // 检查是否为字母或数字
                    if (!char.IsWhiteSpace(text[end]) && !char.IsSymbol(text[end]) && !char.IsPunctuation(text[end]))
                    {
                        break;
                    }
                }
                if(begin > end) { return string.Empty; }
                return text.SafeSubE(begin, end);
            }
        }

        public class EndAction : Draverio.Common.Programs.Syncs.IProgramSyncAction
        {
            public EndAction(StlNet _net)
            {
                net = _net;
            }

            private StlNet net;

            /// <summary>
            /// Returns the bounding box of two rectangles. An empty rectangle is ignored, so
            /// Int32Rect.Empty works as a starting value.
            /// </summary>
            protected Int32Rect Union(Int32Rect r0, Int32Rect r1)
            {
                if(r0.IsEmpty) { return r1; }
                if(r1.IsEmpty) { return r0; }
                int x0 = Math.Min(r0.X, r1.X);
                int y0 = Math.Min(r0.Y, r1.Y);
                int x1 = Math.Max(r0.X + r0.Width, r1.X + r1.Width);
                int y1 = Math.Max(r0.Y + r0.Height, r1.Y + r1.Height);
                return new Int32Rect(x0, y0, x1 - x0, y1 - y0);
            }

            /// <summary>
            /// Adds one cell at x, y, using inclusive right and bottom edges. For example, a 1x1
            /// rectangle at (0, 2) grown by the cell (0, 5) becomes a 1x4 rectangle at (0, 2).
            /// </summary>
            protected Int32Rect Union(Int32Rect r0, int x, int y)
            {
                if(r0.IsEmpty) { return new Int32Rect(x, y, 1, 1); }
                int x0 = Math.Min(r0.X, x);
                int y0 = Math.Min(r0.Y, y);
                int x1 = Math.Max(r0.X + r0.Width - 1, x);
                int y1 = Math.Max(r0.Y + r0.Height - 1, y);
                return new Int32Rect(x0, y0, x1 - x0 + 1, y1 - y0 + 1);
            }

            public void Invoke(Draverio.Common.Programs.Syncs.IProgramSyncTask _task)
            {
                var task = _task as Draverio.Core.Programs.Syncs.ProgramSyncTask;
                var gen = task.AIGen;
                int start = gen.STL_Start;
                int count = gen.STL_Count;
                var lad = net?.Parent?.Lad;
                if (lad == null) { return; }
                var wnd = Int32Rect.Empty;
                // For FBD, the area is not built from units: it spans the full net width from
                // gen.FbdStartY to the bottom of the FBD net.
                if (lad.ProgType == Common.Programs.Ladders.Enum_ProgramType.FBD)
                {
                    wnd.X = 0;
                    wnd.Y = gen.FbdStartY;
                    wnd.Width = net.FbdNet.Width;
                    wnd.Height = net.FbdNet.Height - wnd.Y;
                }
                else
                {
                    // For ladder programs, each new unit adds its own rectangle. Units without a
                    // type, comment units, units with no parent, and units that are not what their
                    // parent returns at their own position are skipped.
                    for (int i = start; i < start + count; i++)
                    {
                        var unit = (Draverio.Common.Programs.Ladders.ILadUnit)null;
                        var stl_unit = net[i];
                        if (stl_unit == null) { continue; }
                        switch (lad.ProgType)
                        {
                            case Common.Programs.Ladders.Enum_ProgramType.Lad:
                                unit = stl_unit.LadUnit;
                                if (unit == null) { continue; }
                                if (unit.Type == null) { continue; }
                                if(unit.Type.E == Common.Programs.Ladders.Enum_ILadUnitType.UNITCOMMENT) { continue; }
                                if(unit.Parent == null) { continue; }
                                if(unit.Parent.GetU(unit.X, unit.Y) != unit) { continue; }
                                wnd = Union(wnd, new Int32Rect(unit.X, unit.Y, unit.Width, unit.Height));
                                break;
                            case Common.Programs.Ladders.Enum_ProgramType.Stl:
                                // For STL programs, each unit adds one cell in column 0, at the
                                // row given by its ID.
                                wnd = Union(wnd, 0, stl_unit.ID);
                                break;
                        }
                    }
                }
                // Nothing is shown when no unit gave an area, which includes every program type
                // other than FBD, ladder and STL.
                if(wnd.IsEmpty) { return; }
                // The display runs through App.MW.DispatcherInvoke, and any exception it throws is
                // caught and dropped inside the callback.
                App.MW.DispatcherInvoke(() =>
                {
                    try
                    {
                        App.LV.ActivedItem.DisplayAIGenerated(net.LadNet, wnd, gen.Comment, gen.LogicFlower);
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
    }
}
