/*
 * Replaces program units marked as erroneous with corrected IL instructions as they stream in from
 * the answer. ErrorUnits and IL_Zone.Insts are paired by position, and IL_Index is the shared
 * cursor, so each Exec call continues where the previous call stopped. Each replacement is built
 * from its instruction and swapped in as a remove-plus-add command suited to the program's view:
 * ladder, STL or FBD. The command goes through CmdSync with an EndAction, which brings that
 * program into view and shows the new unit. StartAction gives a sync task a fresh AI generation
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Syncs;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown.Core;

namespace Draverio.LLM.Gens
{
    public class LLM_FixILError_RealTime_Exec : LLM_AnswerTodo_Exec
    {
        /// <summary>
        /// Filled by the caller; entry i is replaced by IL_Zone.Insts[i].
        /// </summary>
        public readonly List<ILadUnit> ErrorUnits = new();

        private LLM_MD_IL il_zone;
        public LLM_MD_IL IL_Zone { get => il_zone; set => il_zone = value; }

        private int il_index;
        public int IL_Index { get => il_index; set => il_index = value; }

        public LLM_FixILError_RealTime_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root) : base(_todo, _md_root)
        {
        }

        private bool isenabled = true;
        public bool IsEnabled { get => isenabled; set => isenabled = value; }

        public override void Exec()
        {
            if (!IsEnabled) return;
            if (Todo == null) return;
            if (IL_Zone == null) return;
            if (IL_Index < 0) return;
            // A cursor at or past the end means every error unit has already been handled.
            if (IL_Index >= ErrorUnits.Count) return;

            // The loop stops at the shorter of the two lists. For example, with 5 error units and
            // 3 instructions received, indices 0 to 2 are handled and IL_Index ends at 3, ready
            // for the next call once more instructions arrive.
            while (IL_Index < ErrorUnits.Count && IL_Index < IL_Zone.Insts.Count)
            {
                try
                {
                    // Any failure in this pair, such as a unit that is not a LadUnit, is swallowed
                    // by the empty catch. The finally block still advances the cursor, so one bad
                    // pair cannot stall the loop.
                    LadUnit erroru = ErrorUnits[IL_Index] as LadUnit;
                    LadNet net = erroru.Parent;
                    Lad lad = net.Parent;
                    var inst = il_zone.Insts[IL_Index];
                    // The replacement is created in the net's STL net from the instruction. The
                    // instruction's preceding line and its comment are kept as the AI comment head
                    // and tail.
                    LadUnit newu = LLM_GenILProgram_Exec.CreateSTLUnit(net.StlNet, inst).LadUnit;
                    newu.StlUnit.AI_CommentHead = inst.Preline;
                    newu.StlUnit.AI_CommentTail = inst.Comment;

                    switch (net.ProgType)
                    {
                        // In ladder view the new unit takes the old unit's position before the
                        // swap.
                        case Enum_ProgramType.Ladder:
                            newu.X = erroru.X;
                            newu.Y = erroru.Y;
                            LadCmdU las = new(net);
                            las.LadRemoves.Add(erroru);
                            las.LadAdds.Add(newu);
                            lad.CmdSync(las, null, new EndAction(net, newu));
                            break;
                        case Enum_ProgramType.Stl:
                            var stlu = erroru.StlUnit;
                            var newstlu = newu.StlUnit;
                            // In STL view the new unit keeps the old ID, which EndAction later
                            // uses as the row to show.
                            newstlu.ID = stlu.ID;
                            StlCmdU cmd = new(net.StlNet);
                            cmd.StlRemoves.Add(stlu);
                            cmd.StlAdds.Add(newstlu);
                            lad.CmdSync(cmd, null, new EndAction(net, newu));
                            break;
                        case Enum_ProgramType.Fbd:
                            var fu = erroru.FbdUnit;
                            var newfu = newu.FbdUnit;
                            // In FBD view the new block takes the old block's position.
                            newfu.X = fu.X;
                            newfu.Y = fu.Y;
                            FbdCmdU fcmd = new(net.FbdNet);
                            fcmd.FbdRemoves.Add(fu);
                            fcmd.FbdAdds.Add(newfu);
                            lad.CmdSync(fcmd, null, new EndAction(net, newu));
                            break;
                    }
                }
                catch
                {
                }
                finally
                {
                    // The cursor advances on success and on failure alike.
                    IL_Index++;
                }
            }
        }

        /// <summary>
        /// Installed at the start of a sync task; it replaces the task's AIGen with a new, empty
        /// context.
        /// </summary>
        public class StartAction : IProgramSyncAction
        {
            public void Invoke(IProgramSyncTask _task)
            {
                Core.Programs.Syncs.ProgramSyncTask task = _task as Core.Programs.Syncs.ProgramSyncTask;
                Core.Programs.Syncs.ProgramSyncTask.AIGeneContext rtcontext = new()
                {
                     
                };
                task.AIGen = rtcontext;
            }
        }

        /// <summary>
        /// Runs once a replacement command has been applied, and keeps the net and unit needed to
        /// locate the result.
        /// </summary>
        public class EndAction : IProgramSyncAction
        {
            private LadNet net;
            private LadUnit unit;

            public EndAction(LadNet _net, LadUnit _unit)
            {
                net = _net;
                unit = _unit;
            }

            public void Invoke(IProgramSyncTask _task)
            {
                Lad lad = net?.Parent;
                if (lad == null) return;
                
                // The rectangle uses view coordinates: unit bounds in ladder view, row equal to
                // the ID with size 1×1 in STL view, and block bounds in FBD view. Any other
                // program type leaves it empty and returns below.
                Int32Rect wnd = Int32Rect.Empty;
                switch (lad.ProgType)
                {
                    case Enum_ProgramType.Ladder:
                        wnd.X = unit.X;
                        wnd.Y = unit.Y;
                        wnd.Width = unit.Width;
                        wnd.Height = unit.Height;
                        break;
                    case Enum_ProgramType.Stl:
                        var stlu = unit.StlUnit;
                        wnd.X = 0;
                        wnd.Y = stlu.ID;
                        wnd.Width = 1;
                        wnd.Height = 1;
                        break;
                    case Enum_ProgramType.Fbd:
                        var fu = unit.FbdUnit;
                        wnd.X = fu.X;
                        wnd.Y = fu.Y;
                        wnd.Width = fu.Width;
                        wnd.Height = fu.Height;
                        break;
                }
                if (wnd.IsEmpty) return;

                // The active editor's program is read on that editor's dispatcher thread.
                var iladview = LV.ActivedItem.Dispatcher.Invoke(() => LV.ActivedItem.Lad);
                // If another program is in front, the code polls every 100 ms until the active
                // editor reports that AI is pausing. It then switches the tab to this program.
                if (iladview != null && iladview != lad)
                {
                    bool act;
                    do
                    {
                        while (true)
                        {
                            act = LV.ActivedItem.Dispatcher.Invoke(() =>
                            {
                                return LV.ActivedItem.IsAIPausing();
                            });
                            if (act) break;
                            // Sleeps the calling thread between checks.
                            System.Threading.Thread.Sleep(100);
                        }

                        LV.ActivedItem.Dispatcher.Invoke(() =>
                        {
                            // Activity checking is off only for the duration of Item_Show and is
                            // turned back on right after.
                            MW.MainTab.AI_ActivityChecking = false;
                            MW.MainTab.Item_Show(lad);
                            MW.MainTab.AI_ActivityChecking = true;
                        });
                    }
                    while (!act);
                }

                // Display runs on the main window's dispatcher. The comment tail is empty when the
                // unit has no STL unit, and any exception from the display is swallowed.
                MW.DispatcherInvoke(() =>
                {
                    try
                    {
                        string comentail = unit.StlUnit?.AI_CommentTail ?? string.Empty;
                        LV.ActivedItem.DisplayAIGenerated(net, wnd, comentail);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
    }
}
