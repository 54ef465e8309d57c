/*
 * Once a sync task has run, _UpdateAfterTask refreshes everything tied to its program lad, its
 * command cmd and its event kind e. That covers the other vendor's wrapped nets, the open ladder,
 * chart and unit views, invalidation, project modify notices, the find results, the pipe notices
 * and WPF command state. The convert helpers restyle a program's nets through the open GXW3Pro or
 * S7Pro project, and turn one net into another language through a LogicNet. The find helpers walk
 * a rectangle of a net with _Each, report matching units to a progress's task and add the rows
 * walked to Finished. ProgramSaveSyncTask is the save-kind task, whose attribute is read back by
 * the save branch of _UpdateAfterTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Syncs;
using Draverio.Core.Progresses;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Core.Programs.STs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.AIO;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Converts;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Core.Programs.Converts.Logics;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs;
using Draverio.Common.Compile;
using Draverio.Common.Wizard;
using System.Windows.Input;
using Draverio.Core.Compile;
using App = Draverio.Common.App;
using Draverio.Common.MessageBoxs;

namespace Draverio.Core.Programs.Syncs
{
    public partial class ProgramSyncTask : IProgramSyncTask
    {
        #region AI

        /// <summary>
        /// Each step below is chosen only by the fields cmd, lad, e and poucmd, and the steps are
        /// independent, so several may fire for one task. Views are updated before the project is
        /// noticed, and command state is requeried last.
        /// </summary>
        private void _UpdateAfterTask()
        {
            // A command is passed to the wrapper net of this program in each open vendor project;
            // both projects are checked, so with both open both wrappers get it.
            if (cmd != null)
            {
                if (App.MC.GXW3Pro != null)
                {
                    var gxwlad = App.MC.GXW3Pro.Lads.FirstOrDefault(_gxwlad => _gxwlad.Lad == lad);
                    if (gxwlad != null)
                        gxwlad.Update(cmd);
                }

                if (App.MC.S7Pro != null)
                {
                    var s7lad = App.MC.S7Pro.Lads.FirstOrDefault(_s7lad => _s7lad.Lad == lad);
                    if (s7lad != null)
                        s7lad.Update(cmd);
                }
            }

            // With a GXW3Pro project open, the ladder views come from GXW3LV and are matched
            // through their Core wrapper. Otherwise, including when only S7Pro is open, the plain
            // LV views are matched by Lad directly.
            if (App.MC.GXW3Pro != null)
            {
                App.GXW3LV.ForEach(_lv =>
                {
                    if (_lv.Core?.Lad == lad)
                        _lv.Update();
                });
            }
            else
            {
                App.LV.ForEach(_lv =>
                {
                    if (_lv.Lad == lad)
                        _lv.Update();
                });
            }

            // With no program and an open sequence view that holds no chart, both sides are null
            // and compare equal, so that view is still updated.
            if (lad?.Sfc == App.SV?.Sfc)
                App.SV?.Update();

            App.PV.ForEach(_pv =>
            {
                // The same null rule holds here: with lad null, every unit view whose Core is null
                // is updated.
                if (_pv.Core == lad?.Pou)
                    _pv.Update();
            });

            // A net change recorded on the command wins and invalidates the command's parent; the
            // other three kinds invalidate lad itself, and only one of the four branches runs.
            if (cmd?.IsNetChanged == true)
                App.MW.IvLad(cmd.Parent);
            else if (e == Enum_IProgramSyncTask.LadNetworkChanged)
                App.MW.IvLad(lad);
            else if (e == Enum_IProgramSyncTask.LadAfterElementChanged)
                App.MW.IvLad(lad);
            else if (e == Enum_IProgramSyncTask.StmChange)
                App.MW.IvLad(lad);

            // Ladder edits, their undo and redo, and a net-and-shape reset notice the project that
            // lad changed and then drop lad from DAS.
            if (e == Enum_IProgramSyncTask.Modify ||
                e == Enum_IProgramSyncTask.Undo ||
                e == Enum_IProgramSyncTask.Redo ||
                e == Enum_IProgramSyncTask.LadElementNetAndShapeReset)
            {
                App.MC.Pro.NoticeModifyLad(lad);

                App.DAS.Remove(lad);
            }

            // Chart edits notice the project with the program's chart rather than the program; a
            // null lad passes null.
            if (e == Enum_IProgramSyncTask.SfcModify ||
                e == Enum_IProgramSyncTask.SfcRedo ||
                e == Enum_IProgramSyncTask.SfcUndo)
            {
                App.MC.Pro.NoticeModifySfc(lad?.Sfc);

                App.DAS.Remove(lad);
            }

            // Structured-code edits use the same ladder notice as plain edits; their poucmd
            // callback runs further down.
            if (e == Enum_IProgramSyncTask.CodeSysModify ||
                e == Enum_IProgramSyncTask.CodeSysRedo ||
                e == Enum_IProgramSyncTask.CodeSysUndo)
            {
                App.MC.Pro.NoticeModifyLad(lad);

                App.DAS.Remove(lad);
            }

            if (e == Enum_IProgramSyncTask.ProCompileSuccess ||
                e == Enum_IProgramSyncTask.ProCompileFailed)
            {
                // The error dock opens after a failed compile (by its progress's result, see
                // EndProgress), and after a successful one if error items remain.
                if (e == Enum_IProgramSyncTask.ProCompileFailed || App.MW.GetErrorItems().Count > 0)
                    App.MW.DockShow(5);
            }

            // Only these edit kinds refresh the find results; structured-code edits and compile
            // results leave them as they are.
            if (e == Enum_IProgramSyncTask.Modify ||
                e == Enum_IProgramSyncTask.Undo ||
                e == Enum_IProgramSyncTask.Redo ||
                e == Enum_IProgramSyncTask.SfcModify ||
                e == Enum_IProgramSyncTask.SfcUndo ||
                e == Enum_IProgramSyncTask.SfcRedo ||
                e == Enum_IProgramSyncTask.LadNetworkAdded
            )
            {
                App.MW.UpdateFind();
            }

            // Exactly one of the three poucmd callbacks matches a structured-code event kind, and
            // a task with no poucmd skips it.
            if (e == Enum_IProgramSyncTask.CodeSysModify)
            {
                poucmd?.AfterExecuted();
            }

            if (e == Enum_IProgramSyncTask.CodeSysRedo)
            {
                poucmd?.AfterRedo();
            }

            if (e == Enum_IProgramSyncTask.CodeSysUndo)
            {
                poucmd?.AfterUndo();
            }

            // A save made while an external start info is set answers over the SDP pipe. A
            // temporary POU edit ends the session and may shut the app down; a save-kind task
            // whose attribute has the Physics flag cancels the command; any other save reports the
            // project as opened.
            if (e == Enum_IProgramSyncTask.Save && App.MitarixDrawStartInfo != null)
            {
                if (App.MitarixDrawStartInfo.Code == MitarixDrawCode.TemporarilyModifyPOU)
                {
                    App.MC.SDP.Send(MitarixDrawPipeEvent.Notice_End);
                    App.ShutdownIfBackwork();
                }
                else if (this is ProgramSaveSyncTask && ((ProgramSaveSyncTask)this).Attribute.HasFlag(Common.Enum_ProjectSaveAttribute.Physics))
                {
                    App.MC.SDP.Send(MitarixDrawPipeEvent.Notice_CommandCancel);
                }
                else
                {
                    App.MC.SDP.Send(MitarixDrawPipeEvent.Notice_Opened);
                }
            }

            // After a load started with both start infos, the program's project, or the main
            // project when lad is null, takes the filename that was opened.
            if (e == Enum_IProgramSyncTask.Load && App.MitarixDrawStartInfo != null && App.CalnoRioStartInfo != null)
            {
                var project = lad?.Parent ?? App.MC.Pro;
                if (project != null)
                    project.Filename = App.CalnoRioStartInfo.OpennedFilename;
            }

            // Requerying makes WPF ask every command's CanExecute again; the per-element change
            // and the four selected find-replace undo and redo kinds skip it.
            if (e != Enum_IProgramSyncTask.LadAfterElementChanged &&
                e != Enum_IProgramSyncTask.LadFindReplaceSelectedUndo &&
                e != Enum_IProgramSyncTask.LadFindReplaceSelectedRedo &&
                e != Enum_IProgramSyncTask.StlFindReplaceSelectedUndo &&
                e != Enum_IProgramSyncTask.StlFindReplaceSelectedRedo)
            {
                CommandManager.InvalidateRequerySuggested();
            }
        }

        #endregion

        #region Convert

        /// <summary>
        /// Sizes every unit of the program in the style of the other vendor's open project, before
        /// its nets are converted or rewritten. Nothing happens while no such project is open.
        /// </summary>
        private void _OtherCorpoStylelizePreview()
        {
            if (lad == null || (App.MC.GXW3Pro == null && App.MC.S7Pro == null))
                return;
            // The program is indexed as a list of nets, 0 to Count - 1, and every unit of every
            // net is restyled.
            for (int i = 0; i < lad.Count; i++)
            {
                foreach (var lu in lad[i].GetAll())
                    lu.OtherCorpoStylelize();
            }
        }

        /// <summary>
        /// Lays every net of the program out again through the other vendor's open project, the
        /// GX Works 3 one first.
        /// </summary>
        private void _OtherCorpoStylelize()
        {
            if (lad == null)
                return;
            for (int i = 0; i < lad.Count; i++)
            {
                // The choice of project is made again for each net, and the GXW3Pro project wins
                // when both are open.
                if (App.MC.GXW3Pro != null)
                    App.MC.GXW3Pro.Rebuild(lad[i]);
                else if (App.MC.S7Pro != null)
                    App.MC.S7Pro.Rebuild(lad[i]);
            }
        }

        /// <summary>
        /// Converts one net to _newtype through its logic net. A ladder or block net accepted as
        /// STL only switches its type. The type changes, when _tochanged, only after a build with
        /// no error; false is returned otherwise and the error stays on the net.
        /// </summary>
        private bool _Convert(ILogicCore _logiccore, ILadNet _net, Enum_ProgramType _newtype, bool _tochanged)
        {
            // This shortcut makes no build, so LogicError and the modified flags are left
            // untouched.
            if (_net.ProgType == Enum_ProgramType.Lad && _newtype == Enum_ProgramType.Stl && _net.IsAccepted)
            {
                if (_tochanged) _net.ProgType = _newtype;
                return true;
            }
            if (_net.ProgType == Enum_ProgramType.Fbd && _newtype == Enum_ProgramType.Stl && _net.FbdNet.IsAccepted)
            {
                if (_tochanged) _net.ProgType = _newtype;
                return true;
            }
            // The logic net is built once, then written back into each language that has to
            // change.
            var _logicnet = new LogicNet((LogicCore)_logiccore, _net) { TargetType = _newtype };
            _logicnet.Build();
            // The target language is always rebuilt. When the type is not switched, the current
            // language is rebuilt too; for example, Lad to Fbd with _tochanged false builds both
            // the FBD and the ladder form.
            if (_newtype == Enum_ProgramType.Lad || (_net.ProgType == Enum_ProgramType.Lad && !_tochanged)) _logicnet.BuildBackLad();
            if (_newtype == Enum_ProgramType.Fbd || (_net.ProgType == Enum_ProgramType.Fbd && !_tochanged)) _logicnet.BuildBackFbd();
            if (_newtype == Enum_ProgramType.Stl || (_net.ProgType == Enum_ProgramType.Stl && !_tochanged)) _logicnet.BuildBackStl();
            // The error is stored even when null, so a good build clears an error left from an
            // earlier attempt.
            _net.LogicError = _logicnet.Error;
            // The current language's modified flag is cleared before the error test, so it is
            // cleared on a failed conversion as well.
            if (_net.ProgType == Enum_ProgramType.Lad) _net.IsModified = false;
            if (_net.ProgType == Enum_ProgramType.Stl) _net.StlNet.IsModified = false;
            if (_net.ProgType == Enum_ProgramType.Fbd) _net.FbdNet.IsModified = false;
            if (_logicnet.Error != null)
                return false;
            // Both accepted flags are set from the type held before the switch below, and only Lad
            // to Stl or Fbd to Stl sets one; any other conversion clears both.
            _net.IsAccepted = _net.ProgType == Enum_ProgramType.Lad && _newtype == Enum_ProgramType.Stl;
            _net.FbdNet.IsAccepted = _net.ProgType == Enum_ProgramType.Fbd && _newtype == Enum_ProgramType.Stl;
            // The STL net remembers which language it came from.
            if (_newtype == Enum_ProgramType.Stl) _net.StlNet.LastProgType = _net.ProgType;
            if (_tochanged) _net.ProgType = _newtype;
            // The target language is marked modified and not accepted, and for a ladder target
            // this overrides the accepted flag set above.
            if (_newtype == Enum_ProgramType.Lad) { _net.IsModified = true; _net.IsAccepted = false; }
            if (_newtype == Enum_ProgramType.Stl) { _net.StlNet.IsModified = true; _net.StlNet.IsAccepted = false; }
            if (_newtype == Enum_ProgramType.Fbd) { _net.FbdNet.IsModified = true; _net.FbdNet.IsAccepted = false; }
            return true;
        }

        #endregion

        #region Find

        /// <summary>
        /// The counterpart of this task's program in the compared project has the same KeyID.
        /// </summary>
        private bool _IsSameProgram(ILad other)
        {
            return other != null && lad != null && other.KeyID == lad.KeyID;
        }

        /// <summary>
        /// This is the whole net: columns 0 to Width - 1 and rows 0 to one less than the row count
        /// of its language.
        /// </summary>
        private void _Find(FindProgress prog, ILadNet net)
        {
            _Find(prog, net, 0, net.Width - 1, 0, _Rows(net) - 1);
        }

        /// <summary>
        /// Reports every unit of the net inside columns x0..x1 and rows y0..y1 that the task's
        /// format matches; an instruction-list net is searched by rows only. Each row visited
        /// counts one in Finished.
        /// </summary>
        private void _Find(FindProgress prog, ILadNet net, int x0, int x1, int y0, int y1)
        {
            var task = prog?.Task;
            var fm = task?.Format;
            if (fm == null || net == null)
                return;
            _Each(net, x0, x1, y0, y1,
                lu => { if (fm.Assert(lu)) task.Report(lu); },
                su => { if (fm.Assert(su)) task.Report(su); },
                fu => { if (fm.Assert(fu)) task.Report(fu); });
            // Rows are clipped to the net's row count; with y0 = 2, y1 = 10 and 5 rows, Finished
            // grows by min(10, 4) - 2 + 1 = 3, and a range below the last row adds 0.
            prog.Finished += Math.Max(0, Math.Min(y1, _Rows(net) - 1) - y0 + 1);
        }

        private void _Find_And_Replace(BatchReplaceProgress prog, ILadNet net)
        {
            _Find_And_Replace(prog, net, 0, net.Width - 1, 0, _Rows(net) - 1);
        }

        /// <summary>
        /// Reports each unit with the index of the first find format that matches it; the
        /// replacement itself is made when the batch replace completes.
        /// </summary>
        private void _Find_And_Replace(BatchReplaceProgress prog, ILadNet net, int x0, int x1, int y0, int y1)
        {
            var task = prog?.Task;
            if (task?.FindFormat == null || net == null)
                return;
            var fms = task.FindFormat;
            // FindIndex gives the first format that matches, or -1 when none does, in which case
            // nothing is reported; with formats [A, B] and a unit matching only B, it is reported
            // with 1.
            _Each(net, x0, x1, y0, y1,
                lu => { int i = fms.FindIndex(f => f.Assert(lu)); if (i >= 0) task.Report(lu, i); },
                su => { int i = fms.FindIndex(f => f.Assert(su)); if (i >= 0) task.Report(su, i); },
                fu => { int i = fms.FindIndex(f => f.Assert(fu)); if (i >= 0) task.Report(fu, i); });
            prog.Finished += Math.Max(0, Math.Min(y1, _Rows(net) - 1) - y0 + 1);
        }

        /// <summary>
        /// The row count depends on the language: the line count for STL, the height of the FBD net
        /// for FBD, and the net's own height otherwise.
        /// </summary>
        private static int _Rows(ILadNet net)
        {
            switch (net.ProgType)
            {
                case Enum_ProgramType.Stl: return net.StlNet.Count;
                case Enum_ProgramType.Fbd: return net.FbdNet.Height;
                default: return net.Height;
            }
        }

        private static void _Each(ILadNet net, int x0, int x1, int y0, int y1,
            Action<ILadUnit> onlad, Action<IStlUnit> onstl, Action<Common.Programs.FBDs.IFbdUnit> onfbd)
        {
            switch (net.ProgType)
            {
                case Enum_ProgramType.Stl:
                    // STL lines are taken from max(0, y0) up to y1 or the last line, whichever
                    // comes first, the columns are ignored and null lines are skipped.
                    for (int i = Math.Max(0, y0); i <= y1 && i < net.StlNet.Count; i++)
                    {
                        if (net.StlNet[i] != null) onstl(net.StlNet[i]);
                    }
                    break;
                case Enum_ProgramType.Fbd:
                    // The units found are copied into a list before any callback runs.
                    foreach (var fu in net.FbdNet.GetR(x0, x1, y0, y1).ToList()) onfbd(fu);
                    break;
                default:
                    foreach (var lu in net.GetR(x0, x1, y0, y1).ToList()) onlad(lu);
                    break;
            }
        }

        #endregion

        #region SD

        private void _EndProgress()
        {
            // lad and its Parent must both be set, since neither is checked. Only the progress
            // the task was queued for is ended, as SyncLock does.
            if (lad.Parent.Progress == progress)
                lad.Parent.EndProgress();
        }

        #endregion

        #region LadGene

        public class NetRangeLimit
        {
            public int NetStart;

            public int NetCount;
        }

        public class AIGeneContext
        {
            public IStlNet STL_Network;
            public int STL_Start;
            public int STL_Count;
            public string Comment;

            public LogicDoubleFlower LogicFlower;
            public int FbdStartY;
        }

        #endregion
    }

    /// <summary>
    /// This is the task for a save event: its program is the project's Main, and it carries the
    /// save attribute that _UpdateAfterTask tests for Physics.
    /// </summary>
    public class ProgramSaveSyncTask : ProgramSyncTask
    {
        private Enum_ProjectSaveAttribute attribute;

        /// <summary>
        /// The project must be non-null. Its SaveAttribute is copied once here, so a later change
        /// on the project does not reach this task.
        /// </summary>
        public ProgramSaveSyncTask(IProject project) : base(Enum_IProgramSyncTask.Save)
        {
            Lad = project.Main;
            Attribute = project.SaveAttribute;
        }

        public Enum_ProjectSaveAttribute Attribute
        {
            get { return attribute; }
            set { attribute = value; }
        }
    }
}
