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
using Draverio.Common.STs;
using Draverio.Common.AIO;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FuncBlocks.CodeSys;
using Draverio.Common.Programs.Converts;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Core.Programs.Converts.Logics;
using Draverio.Core.Programs.FuncBlocks.CC_LIN;
using Draverio.Core.Programs.LadderElements;
using Draverio.Core.Programs.LadderElements.T;
using Draverio.Core.Programs.Symbols;
using Draverio.Core.Programs.CodeSys;
using Draverio.Common.Programs.Recovers;
using Draverio.Common.CodeSys;
using Draverio.Common.Mains;
using Draverio.Common.Programs;
using Draverio.Common.Compile;
using Draverio.Common.Projects;
using Draverio.Common.Wizard;
using System.Windows.Input;
using Draverio.Core.Compile;
using App = Draverio.Common.App;
using Draverio.Common.MessageBoxs;
using Draverio.Core.Programs.DataSources;

namespace Draverio.Core.Programs.Syncs
{
    public partial class ProgramSyncTask : IProgramSyncTask
    {
        #region AI

        private void th()
        {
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

            // GXW3LV and LV are never both refreshed in one pass. A GXW3LV view with a null Core
            // compares null to lad, so it refreshes only when lad is null too.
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

            // When lad is null, the left side is null, so SV refreshes if its own Sfc is null.
            if (lad?.Sfc == App.SV?.Sfc)
                App.SV?.Update();

            App.PV.ForEach(_pv =>
            {
                // A null lad likewise matches any PV view whose Core is null.
                if (_pv.Core == lad?.Pou)
                    _pv.Update();
            });

            // A net change carried by the command takes priority and passes cmd.Parent rather than
            // lad, so the event checks below it are skipped.
            if (cmd?.IsNetChanged == true)
                App.MW.IvLad(cmd.Parent);
            else if (e == Enum_IProgramSyncTask.LadNetworkChanged)
                App.MW.IvLad(lad);
            else if (e == Enum_IProgramSyncTask.LadAfterElementChanged)
                App.MW.IvLad(lad);
            else if (e == Enum_IProgramSyncTask.StmChange)
                App.MW.IvLad(lad);

            if (e == Enum_IProgramSyncTask.Modify ||
                e == Enum_IProgramSyncTask.Undo ||
                e == Enum_IProgramSyncTask.Redo ||
                e == Enum_IProgramSyncTask.LadElementNetAndShapeReset)
            {
                App.MC.Pro.NoticeModifyLad(lad);

                App.DAS.Remove(lad);
            }

            if (e == Enum_IProgramSyncTask.SfcModify ||
                e == Enum_IProgramSyncTask.SfcRedo ||
                e == Enum_IProgramSyncTask.SfcUndo)
            {
                // STL commands report the SFC, so a null lad passes null here.
                App.MC.Pro.NoticeModifySfc(lad?.Sfc);

                App.DAS.Remove(lad);
            }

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
                // The error dock also opens after a successful compile if error items remain.
                if (!App.MC.Pro.IsCompileSuccessed || App.MW.GetErrorItems().Count > 0)
                    App.MW.DockShow(5);
            }

            if (e == Enum_IProgramSyncTask.Modify ||
                e == Enum_IProgramSyncTask.Undo ||
                e == Enum_IProgramSyncTask.Redo ||
                e == Enum_IProgramSyncTask.SfcModify ||
                e == Enum_IProgramSyncTask.SfcUndo ||
                e == Enum_IProgramSyncTask.SfcRedo ||
                e == Enum_IProgramSyncTask.LadNetworkAdded
            )
            {
                // Find results refresh for ladder and STL commands and added networks, not for POU
                // commands.
                App.MW.UpdateFind();
            }

            // POU command callbacks run only after the modify notice, the DAS removal and any find
            // refresh above.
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

            // Exactly one notice goes to the companion tool per save. A temporary POU edit ends
            // the session, a physical save cancels the command, and any other save reports it as
            // opened.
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

            // The opened filename is written only when both start infos exist. Without a lad, the
            // main project takes it.
            if (e == Enum_IProgramSyncTask.Load && App.MitarixDrawStartInfo != null && App.CalnoRioStartInfo != null)
            {
                var project = lad?.Parent ?? App.MC.Pro;
                if (project != null)
                    project.Filename = App.CalnoRioStartInfo.OpennedFilename;
            }

            // Command availability is requeried after every event except element-after changes and
            // find-replace-selected undo or redo.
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

        #region SD

        private void tn()
        {
            // lad and its Parent must both be set, since neither is checked.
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

    public class ProgramSaveSyncTask : ProgramSyncTask
    {
        private Enum_ProjectSaveAttribute attribute;

        /// <summary>
        /// The save task always starts from the project's main program. The save attribute is
        /// captured once here, so later changes on the project do not reach it.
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
