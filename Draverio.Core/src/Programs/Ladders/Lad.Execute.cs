/*
 * Carries out editor commands on the current selection and keeps the undo and redo history of this
 * lad. Execute reads the selection and maps each command to a Cmd* helper. The CanExecute family
 * gates editing by status. Commands run directly through CmdExecute, CmdUndo and CmdRedo, which
 * move a cursor, cmdindex, over the list cmds. The CmdSync variants instead hand the work to the
 * enclosing SFC unit when there is one. Otherwise they queue a ProgramSyncTask on MC.Pss.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Microsoft.Win32;

using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.UI;

using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Syncs;

namespace Draverio.Core.Programs.Ladders
{
    #region ILad
    public partial class Lad : ILad
    {
        #region Execute
        public void Execute(IMCommand cmd)
        {
            // Nothing happens when the command-level check refuses. This includes every status in
            // which the lad is not editable.
            if (!this.CanExecute(cmd)) return;
            var e = this.select.E;
            // The net and the selected unit are read once here. The row-insert cases need the net
            // and return early when it is null. The breakpoint-activation cases need the unit.
            ILadNet n = this.select.Net;
            ILadUnit u = this.select.Selected;
            int x = this.select.X;
            int y = this.select.Y;
            // A null command switches on a null value, which matches no case. It falls to default
            // and does nothing.
            switch (cmd == null ? (Enum_MUICommand?)null : cmd.E)
            {
                // Undo and Redo take the synced path. The change is queued or forwarded to the SFC
                // unit rather than applied on this call.
                case (Enum_MUICommand.Undo): this.CmdSyncUndo(); break;
                case (Enum_MUICommand.Redo): this.CmdSyncRedo(); break;
                case (Enum_MUICommand.SelectAll):
                    // Selects every network by anchoring at index 0 and then extending to index
                    // Count - 1.
                    this.select.Enter(this[0]);
                    this.select.Shift(this[this.Count - 1]);
                    break;
                // Inserting a horizontal line is the same operation as LineRight.
                case (Enum_MUICommand.InsertHLine): this.CmdLine(Enum_ILadDirect.Right); break;
                case (Enum_MUICommand.InsertVLine): this.CmdInsertV(); break;
                case (Enum_MUICommand.RemoveVLine): this.CmdRemoveV(); break;
                case (Enum_MUICommand.InsertBranch): this.CmdInsertBranch(); break;
                // The Unit* and general clipboard and delete commands share one handler each, so
                // both menus behave the same.
                case (Enum_MUICommand.UnitCut): case (Enum_MUICommand.Cut): this.CmdCut(); break;
                case (Enum_MUICommand.UnitCopy): case (Enum_MUICommand.Copy): this.CmdCopy(); break;
                case (Enum_MUICommand.UnitPaste): case (Enum_MUICommand.Paste): this.CmdPaste(); break;
                case (Enum_MUICommand.GXW3_PasteMore): this.PasteMore(); break;
                case (Enum_MUICommand.UnitDelete): case (Enum_MUICommand.Remove): case (Enum_MUICommand.RemoveUnit): this.CmdRemove(); break;
                // Networks are inserted before N0, the first selected network. Insert-after uses
                // N1 + 1, just past the last selected network. With networks 3 to 5 selected,
                // before inserts at 3 and after inserts at 6.
                case (Enum_MUICommand.InsertNetworkBefore): case (Enum_MUICommand.InsertNetwork): this.CmdAddN(this.select.N0); break;
                case (Enum_MUICommand.InsertNetworkAfter): this.CmdAddN(this.select.N1 + 1); break;
                // Inside an SFC unit, the end is that unit's own range rather than the whole lad.
                // For example, NetStart 10 and NetCount 4 give index 14. Otherwise the end is
                // Count.
                case (Enum_MUICommand.InsertNetworkEnd): if (this.SfcUnit != null) this.CmdAddN(this.SfcUnit.NetStart + this.SfcUnit.NetCount); else this.CmdAddN(this.Count); break;
                // The *5 variants pass a count of 5 to the same helper.
                case (Enum_MUICommand.NetInsertBefore5): this.CmdAddN(this.select.N0, 5); break;
                case (Enum_MUICommand.NetInsertAfter5): this.CmdAddN(this.select.N1 + 1, 5); break;
                case (Enum_MUICommand.NetInsertEnd5): if (this.SfcUnit != null) this.CmdAddN(this.SfcUnit.NetStart + this.SfcUnit.NetCount, 5); else this.CmdAddN(this.Count, 5); break;
                // Rows are measured by the net's own program type: Ladder uses n.Height, Stl uses
                // StlNet.Height and Fbd uses FbdNet.Height. Any other type inserts nothing. Y is
                // clamped to 0..Height, so Y 7 with Height 5 appends at 5, and Y -1 inserts at 0.
                case (Enum_MUICommand.InsertRowBefore): case (Enum_MUICommand.InsertRow): if (n == null) break;
                    if (n.ProgType == Enum_ProgramType.Ladder) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y, n.Height)), 1); break; }
                    if (n.ProgType == Enum_ProgramType.Stl) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y, n.StlNet.Height)), 1); break; }
                    if (n.ProgType == Enum_ProgramType.Fbd) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y, n.FbdNet.Height)), 1); break; }
                    break;
                // Insert-after uses Y + 1 with the same clamp. Y 2 with Height 5 inserts at 3, and
                // Y 5 with Height 5 inserts at 5.
                case (Enum_MUICommand.InsertRowAfter): if (n == null) break;
                    if (n.ProgType == Enum_ProgramType.Ladder) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y + 1, n.Height)), 1); break; }
                    if (n.ProgType == Enum_ProgramType.Stl) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y + 1, n.StlNet.Height)), 1); break; }
                    if (n.ProgType == Enum_ProgramType.Fbd) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y + 1, n.FbdNet.Height)), 1); break; }
                    break;
                // Insert-at-end uses the height itself as the index, so the row is appended below
                // the last one.
                case (Enum_MUICommand.InsertRowEnd): if (n == null) break;
                    if (n.ProgType == Enum_ProgramType.Ladder) { this.CmdInsertR(n, n.Height, 1); break; }
                    if (n.ProgType == Enum_ProgramType.Stl) { this.CmdInsertR(n, n.StlNet.Height, 1); break; }
                    if (n.ProgType == Enum_ProgramType.Fbd) { this.CmdInsertR(n, n.FbdNet.Height, 1); break; }
                    break;
                // These match the single-row cases above, but each inserts five rows.
                case (Enum_MUICommand.RowInsertBefore5): if (n == null) break;
                    if (n.ProgType == Enum_ProgramType.Ladder) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y, n.Height)), 5); break; }
                    if (n.ProgType == Enum_ProgramType.Stl) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y, n.StlNet.Height)), 5); break; }
                    if (n.ProgType == Enum_ProgramType.Fbd) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y, n.FbdNet.Height)), 5); break; }
                    break;
                case (Enum_MUICommand.RowInsertAfter5): if (n == null) break;
                    if (n.ProgType == Enum_ProgramType.Ladder) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y + 1, n.Height)), 5); break; }
                    if (n.ProgType == Enum_ProgramType.Stl) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y + 1, n.StlNet.Height)), 5); break; }
                    if (n.ProgType == Enum_ProgramType.Fbd) { this.CmdInsertR(n, System.Math.Max(0, System.Math.Min(this.select.Y + 1, n.FbdNet.Height)), 5); break; }
                    break;
                case (Enum_MUICommand.RowInsertEnd5): if (n == null) break;
                    if (n.ProgType == Enum_ProgramType.Ladder) { this.CmdInsertR(n, n.Height, 5); break; }
                    if (n.ProgType == Enum_ProgramType.Stl) { this.CmdInsertR(n, n.StlNet.Height, 5); break; }
                    if (n.ProgType == Enum_ProgramType.Fbd) { this.CmdInsertR(n, n.FbdNet.Height, 5); break; }
                    break;
                // Column inserts pass the raw X and Y, unclamped, and pass the net even when it is
                // null.
                case (Enum_MUICommand.InsertColumnBefore): case (Enum_MUICommand.InsertColumn): this.CmdInsertCXY(n, this.select.X, this.select.Y, 1); break;
                case (Enum_MUICommand.InsertColumnAfter): this.CmdInsertCXY(n, this.select.X+1, this.select.Y, 1); break;
                // The count covers the whole selected band. Y0 2 and Y1 4 remove 3 rows starting
                // at row 2.
                case (Enum_MUICommand.RemoveRow): case (Enum_MUICommand.RowDelete): this.CmdRemoveR(n, this.select.Y0, this.select.Y1 - this.select.Y0 + 1); break;
                // Columns follow the same rule: X0 1 and X1 1 remove one column at 1.
                case (Enum_MUICommand.RemoveColumn): case (Enum_MUICommand.ColDelete): this.CmdRemoveC(n, this.select.X0, this.select.X1 - this.select.X0 + 1); break;
                case (Enum_MUICommand.RemoveNetwork): case (Enum_MUICommand.NetDelete): this.CmdNetRemove(); break;
                case (Enum_MUICommand.NetCopy): this.CmdNetCopy(true); break;
                case (Enum_MUICommand.NetCut): this.CmdNetCut(); break;
                case (Enum_MUICommand.NetDisable): this.CmdNetUse(); break;
                case (Enum_MUICommand.NetMerge): this.CmdNetMerge(); break;
                case (Enum_MUICommand.NetSplit): this.CmdNetSplit(); break;
                case (Enum_MUICommand.LineUp): this.CmdLine(Enum_ILadDirect.Up); break;
                case (Enum_MUICommand.LineLeft): this.CmdLine(Enum_ILadDirect.Left); break;
                case (Enum_MUICommand.LineRight): this.CmdLine(Enum_ILadDirect.Right); break;
                case (Enum_MUICommand.LineDown): this.CmdLine(Enum_ILadDirect.Down); break;
                // The unit is moved first and the selection then follows in the same direction.
                // After that, the view scrolls the selection into sight when a view is attached.
                case (Enum_MUICommand.MoveUp): this.CmdMove(Enum_ILadDirect.Up); this.Select.MoveWithOverflow(Enum_ILadDirect.Up); if (this.View != null) this.View.SelectIntoView(); break;
                case (Enum_MUICommand.MoveLeft): this.CmdMove(Enum_ILadDirect.Left); this.Select.MoveWithOverflow(Enum_ILadDirect.Left); if (this.View != null) this.View.SelectIntoView(); break;
                case (Enum_MUICommand.MoveRight): this.CmdMove(Enum_ILadDirect.Right); this.Select.MoveWithOverflow(Enum_ILadDirect.Right); if (this.View != null) this.View.SelectIntoView(); break;
                case (Enum_MUICommand.MoveDown): this.CmdMove(Enum_ILadDirect.Down); this.Select.MoveWithOverflow(Enum_ILadDirect.Down); if (this.View != null) this.View.SelectIntoView(); break;
                // Converting the program type goes through the synced path, like undo and redo.
                case (Enum_MUICommand.ProgramLAD): this.CmdSyncConvertProgType(Enum_ProgramType.Ladder); break;
                case (Enum_MUICommand.ProgramSTL): this.CmdSyncConvertProgType(Enum_ProgramType.Stl); break;
                case (Enum_MUICommand.ProgramFBD): this.CmdSyncConvertProgType(Enum_ProgramType.Fbd); break;
                // Every unit-insert command shares one block. It resolves a LadUnitType and then
                // inserts or adds it.
                case (Enum_MUICommand.Lad_Insert_U_LoadS): case(Enum_MUICommand.Lad_Insert_U_LoadSNot):
                case (Enum_MUICommand.Lad_Insert_U_LoadR): case(Enum_MUICommand.Lad_Insert_U_LoadRNot):
                case (Enum_MUICommand.Lad_Insert_U_LoadTOn): case(Enum_MUICommand.Lad_Insert_U_LoadTOnNot):
                case (Enum_MUICommand.Lad_Insert_U_LoadCOn): case (Enum_MUICommand.Lad_Insert_U_LoadCOnNot):
                case (Enum_MUICommand.Lad_Insert_U_Branch): case (Enum_MUICommand.Lad_Insert_U_Jump):
                case (Enum_MUICommand.Lad_Insert_U_Label):
                case (Enum_MUICommand.InsertLD):
                case (Enum_MUICommand.InsertLDI):
                case (Enum_MUICommand.InsertLDIM):
                case (Enum_MUICommand.InsertLDIIM):
                case (Enum_MUICommand.InsertLDP):
                case (Enum_MUICommand.InsertLDF):
                case (Enum_MUICommand.InsertMEP):
                case (Enum_MUICommand.InsertMEF):
                case (Enum_MUICommand.InsertINV):
                case (Enum_MUICommand.InsertOUT):
                case (Enum_MUICommand.InsertOUTIM):
                    {
                        // Each outer case has a mapping below, so the Branch default only
                        // satisfies definite assignment. Here cmd is non-null, because a null
                        // command never reaches a case.
                        Enum_ILadUnitType w = Enum_ILadUnitType.Branch;
                        LadUnitType ut;
                        switch (cmd.E)
                        {
                            case (Enum_MUICommand.Lad_Insert_U_LoadS): w = Enum_ILadUnitType.LoadS; break;
                            case (Enum_MUICommand.Lad_Insert_U_LoadSNot): w = Enum_ILadUnitType.LoadSNot; break;
                            case (Enum_MUICommand.Lad_Insert_U_LoadR): w = Enum_ILadUnitType.LoadR; break;
                            case (Enum_MUICommand.Lad_Insert_U_LoadRNot): w = Enum_ILadUnitType.LoadRNot; break;
                            case (Enum_MUICommand.Lad_Insert_U_LoadTOn): w = Enum_ILadUnitType.LoadTOn; break;
                            case (Enum_MUICommand.Lad_Insert_U_LoadTOnNot): w = Enum_ILadUnitType.LoadTOnNot; break;
                            case (Enum_MUICommand.Lad_Insert_U_LoadCOn): w = Enum_ILadUnitType.LoadCOn; break;
                            case (Enum_MUICommand.Lad_Insert_U_LoadCOnNot): w = Enum_ILadUnitType.LoadCOnNot; break;
                            case (Enum_MUICommand.Lad_Insert_U_Branch): w = Enum_ILadUnitType.Branch; break;
                            case (Enum_MUICommand.Lad_Insert_U_Jump): w = Enum_ILadUnitType.JMP; break;
                            case (Enum_MUICommand.Lad_Insert_U_Label): w = Enum_ILadUnitType.LBL; break;
                            case (Enum_MUICommand.InsertLD): w = Enum_ILadUnitType.LD; break;
                            case (Enum_MUICommand.InsertLDI): w = Enum_ILadUnitType.LDI; break;
                            case (Enum_MUICommand.InsertLDIM): w = Enum_ILadUnitType.LDIM; break;
                            case (Enum_MUICommand.InsertLDIIM): w = Enum_ILadUnitType.LDIIM; break;
                            case (Enum_MUICommand.InsertLDP): w = Enum_ILadUnitType.LDP; break;
                            case (Enum_MUICommand.InsertLDF): w = Enum_ILadUnitType.LDF; break;
                            case (Enum_MUICommand.InsertMEP): w = Enum_ILadUnitType.MEP; break;
                            case (Enum_MUICommand.InsertMEF): w = Enum_ILadUnitType.MEF; break;
                            case (Enum_MUICommand.InsertINV): w = Enum_ILadUnitType.INV; break;
                            case (Enum_MUICommand.InsertOUT): w = Enum_ILadUnitType.OUT; break;
                            case (Enum_MUICommand.InsertOUTIM): w = Enum_ILadUnitType.OUTIM; break;
                            default: break;
                        }
                        // The enum value is resolved to a unit-type descriptor, which the insert
                        // and add helpers take.
                        ut = LadUnitType.Get(w);
                        // IsInsertMode is static, so the choice between inserting and adding is
                        // shared by every Lad instance.
                        if (Lad.IsInsertMode) { this.CmdInsertU(ut); } else { this.CmdAddU(ut); }
                        break;
                    }
                case (Enum_MUICommand.FbdInsertAnd): case (Enum_MUICommand.FbdInsertOr):
                    {
                        // Only And and Or reach this block, so ut is always set before use.
                        FbdUnitType ut = null;
                        switch (cmd.E)
                        {
                            case (Enum_MUICommand.FbdInsertAnd): ut = FbdUnitType.And; break;
                            case (Enum_MUICommand.FbdInsertOr): ut = FbdUnitType.Or; break;
                            default: break;
                        }
                        if (Lad.IsInsertMode) { this.CmdInsertU(ut); } else { this.CmdAddU(ut); }
                        break;
                    }
                // Adding and removing breakpoints is delegated to MC with the selected unit, which
                // may be null.
                case (Enum_MUICommand.BpCreate): MC.BreakpointAdd(this.select.Selected); break;
                case (Enum_MUICommand.BpRemove): MC.BreakpointRemove(this.select.Selected); break;
                // Activation only changes an existing breakpoint. It is skipped when no unit is
                // selected or the unit has none.
                case (Enum_MUICommand.BpActive): if (u == null || u.Breakpoint == null) break; u.Breakpoint.IsActive = true; break;
                case (Enum_MUICommand.BpUnactive): if (u == null || u.Breakpoint == null) break; u.Breakpoint.IsActive = false; break;
                default: break;
            }
        }
        #endregion
        #region CanExecute
        /// <summary>
        /// Editing is allowed in Edit status, or in Monitor status when the global setting permits
        /// editing while monitoring. Any other status refuses.
        /// </summary>
        public bool CanExecute()
        {
            if (this.Status == Enum_LadStatus.Monitor && MC.GS.CanEditWhileMonitor) return true;
            if (this.Status == Enum_LadStatus.Edit) return true;
            return false;
        }
        public bool CanSyncExecute()
        {
            // Inside an SFC unit, the answer comes wholly from that unit, and this lad's own
            // status is not consulted.
            if (this.sfcunit != null) return this.sfcunit.CanSyncExecute();
            if (this.Status == Enum_LadStatus.Monitor && MC.GS.CanEditWhileMonitor) return true;
            if (this.Status == Enum_LadStatus.Edit) return true;
            return false;
        }
        /// <summary>
        /// cmdindex counts the commands currently applied, so undo targets cmdindex - 1. With three
        /// commands and cmdindex 3, undo targets index 2. With cmdindex 0, there is nothing to
        /// undo.
        /// </summary>
        public bool CanUndo()
        {
            if (this.CanExecute() == false) return false;
            if (this.cmdindex - 1 < 0) return false;
            if (this.cmdindex - 1 >= this.cmds.Count()) return false;
            return true;
        }
        /// <summary>
        /// This is the synced form of the undo check. It defers to the SFC unit or uses
        /// CanSyncExecute with the same index bounds.
        /// </summary>
        public bool CanSyncUndo()
        {
            if (this.sfcunit != null) return this.sfcunit.CanSyncUndo();
            if (this.CanSyncExecute() == false) return false;
            if (this.cmdindex - 1 < 0) return false;
            if (this.cmdindex - 1 >= this.cmds.Count()) return false;
            return true;
        }
        /// <summary>
        /// cmdindex points at the next command to redo, which must be a valid index. With three
        /// commands and cmdindex 3, there is nothing left to redo.
        /// </summary>
        public bool CanRedo()
        {
            if (this.CanExecute() == false) return false;
            if (this.cmdindex < 0) return false;
            if (this.cmdindex >= this.cmds.Count()) return false;
            return true;
        }
        /// <summary>
        /// This is the synced form of the redo check. It defers to the SFC unit or uses
        /// CanSyncExecute with the same index bounds.
        /// </summary>
        public bool CanSyncRedo()
        {
            if (this.sfcunit != null) return this.sfcunit.CanSyncRedo();
            if (this.CanSyncExecute() == false) return false;
            if (this.cmdindex < 0) return false;
            if (this.cmdindex >= this.cmds.Count()) return false;
            return true;
        }
        #endregion

        #region _ClearCmds
        /// <summary>
        /// Empties the history and puts the cursor back at 0, so both undo and redo then report
        /// false.
        /// </summary>
        protected void _ClearCmds()
        {
            this.cmds.Clear();
            this.cmdindex = 0;
        }
        #endregion
        #region _ClearRedos
        /// <summary>
        /// Drops every entry from cmdindex onward, which is the undone tail. With cmdindex 2 and
        /// five entries, indices 2 to 4 are removed. When cmdindex equals Count, nothing is
        /// removed.
        /// </summary>
        protected void _ClearRedos()
        {
            if (this.cmdindex < 0 || this.cmdindex >= this.cmds.Count()) return;
            this.cmds.RemoveRange(this.cmdindex, this.cmds.Count() - this.cmdindex);
        }
        #endregion
        #region CmdReset
        public void CmdReset()
        {
            this._ClearCmds();
        }
        #endregion
        #region CmdSync
        public void CmdSync(ILadCmd cmd)
        {
            // Syncs with no start or end action.
            this.CmdSync(cmd, null, null);
        }
        public void CmdSync(ILadCmd cmd, IProgramSyncAction startaction, IProgramSyncAction endaction)
        {
            // Inside an SFC unit, the command is first transformed back by the unit and then
            // synced there. The change is recorded by that unit, not in this lad's cmds.
            if (this.sfcunit != null)
            {
                cmd = this.sfcunit.TransformBack(cmd);
                this.sfcunit.CmdSync(cmd);
                return;
            }
            // Outside an SFC unit, the change is queued as a Modify task that carries this lad and
            // the optional actions. It is queued rather than applied here.
            ProgramSyncTask t = new ProgramSyncTask(Enum_IProgramSyncTask.Modify);
            t.Lad = this;
            t.Cmd = cmd;
            t.StartAction = startaction;
            t.EndAction = endaction;
            MC.Pss.Add(t);
        }
        #endregion
        #region CmdExecute
        public void CmdExecute(ILadCmd cmd)
        {
            // Applies a command immediately and records it, provided the lad is editable.
            if (this.CanExecute() == false) return;
            // VS.Lad points at this lad while the command runs, so code that reads VS.Lad sees it.
            // The previous value is put back afterwards.
            ILad olad = VS.Lad;
            VS.Lad = this;
            // A new command discards the undone tail before it is appended, which keeps the
            // history linear. The tail is dropped even if Redo below yields null.
            this._ClearRedos();
            // Redo returns the command to store, which may be a different object. A null result
            // records nothing and leaves cmdindex as it was.
            cmd = cmd.Redo();
            if (cmd != null)
            {
                this.cmds.Add(cmd);
                this.cmdindex++;
                // The stored command goes to IvCmd first and then to IvRedo.
                this.IvCmd(cmd);
                this.IvRedo(cmd);
            }
            VS.Lad = olad;
        }
        #endregion
        #region CmdSyncUndo
        /// <summary>
        /// Same routing as CmdSync, but as an Undo task. The queued task carries only the lad, with
        /// no command.
        /// </summary>
        public void CmdSyncUndo()
        {
            if (this.sfcunit != null)
            {
                this.sfcunit.CmdSyncUndo();
                return;
            }
            ProgramSyncTask t = new ProgramSyncTask(Enum_IProgramSyncTask.Undo);
            t.Lad = this;
            MC.Pss.Add(t);
        }
        #endregion
        #region CmdUndo
        /// <summary>
        /// Steps the cursor back and undoes that entry. Returns the replacement command, or null
        /// when nothing was undone.
        /// </summary>
        public ILadCmd CmdUndo()
        {
            if (this.CanUndo() == false) return null;
            this.cmdindex--;
            if (this.cmdindex < 0) return null; if (this.cmdindex >= this.cmds.Count()) return null;
            ILad olad = VS.Lad;
            VS.Lad = this;
            // Undo returns the form to keep for a later redo, and it replaces the entry in place.
            // For example, with [A, B, C] and cmdindex 3, the cursor moves to 2 and C is replaced
            // by its undo result.
            ILadCmd ucmd = this.cmds[this.cmdindex].Undo();
            if (ucmd != null)
            {
                this.cmds[this.cmdindex] = ucmd;
                this.IvCmd(ucmd);
                this.IvUndo(ucmd);
            }
            else
            {
                // A null result removes the entry. Count then equals cmdindex, so nothing is left
                // to redo at that position.
                this.cmds.RemoveAt(this.cmdindex);
            }
            VS.Lad = olad;
            return ucmd;
        }
        #endregion
        #region CmdSyncRedo
        /// <summary>
        /// Same routing as CmdSyncUndo, but as a Redo task.
        /// </summary>
        public void CmdSyncRedo()
        {
            if (this.sfcunit != null)
            {
                this.sfcunit.CmdSyncRedo();
                return;
            }
            ProgramSyncTask t = new ProgramSyncTask(Enum_IProgramSyncTask.Redo);
            t.Lad = this;
            MC.Pss.Add(t);
        }
        #endregion
        #region CmdRedo
        /// <summary>
        /// Re-applies the entry at the cursor. Returns the replacement command, or null when
        /// nothing was redone.
        /// </summary>
        public ILadCmd CmdRedo()
        {
            if (this.CanRedo() == false) return null;
            if (this.cmdindex < 0) return null; if (this.cmdindex >= this.cmds.Count()) return null;
            ILad olad = VS.Lad;
            VS.Lad = this;
            ILadCmd ucmd = this.cmds[this.cmdindex].Redo();
            if (ucmd != null)
            {
                // The result is stored at the old index before the cursor advances. With [A, B, C]
                // and cmdindex 1, B is replaced and cmdindex becomes 2.
                this.cmds[this.cmdindex++] = ucmd;
                this.IvCmd(ucmd);
                this.IvRedo(ucmd);
            }
            else
            {
                // A null result removes the entry without moving the cursor. The following entry
                // shifts into cmdindex and becomes the next one to redo.
                this.cmds.RemoveAt(this.cmdindex);
            }
            VS.Lad = olad;
            return ucmd;
        }
        #endregion
    }
    #endregion
}
