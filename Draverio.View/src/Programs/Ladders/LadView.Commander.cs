/*
 * Routes WPF commands for a ladder program view and builds drag payloads for its units and values.
 * CanExecute and Execute first hand the command to the active LadView when that is a different
 * instance, then turn the ICommand into an IMCommand. CanExecute alone refuses commands listed in
 * IsDisabledWhileAIGenerating while IsAIActiving() is true. Both then try the symbol, FBD
 * argument, monitor and scroll-viewport groups in that order, and the first group that claims the
 * command handles it; anything else goes to Lad. Monitor commands act only while Lad.Status is
 * Monitor, and the page commands move both the viewport and the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Draverio.View.Programs.Ladders
{
    using static Draverio.Common.App;
    using Common.Collection;
    using Common.Programs.Ladders;
    using Common.Programs.FBDs;
    using Common.UI;
    using Common.UI.VirStacks;
    using Common.Programs.Values;
    using Common.Programs.STLs;
    using Microsoft.Win32;
    using Common.Mains;
    using Common.Mains.Monitor;

    public partial class LadView : IMonitorViewport
    {
        /// <summary>
        /// Claims the two monitor value commands for MonitorCommandCanExecute and
        /// MonitorCommandExecute; a null cmd gives a null E, matches no case and returns false.
        /// </summary>
        private bool IsMonitorCommand(IMCommand cmd)
        {
            switch (cmd?.E)
            {
                case Enum_MUICommand.Monitor_AddValue:
                case Enum_MUICommand.Monitor_RemoveValue:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Walks every ladder value through MC.Pro.ForEachLadVal and returns a new list on each
        /// call, empty when no value qualifies.
        /// </summary>
        private IList<ILadVal> GetUnlockList()
        {
            var mls = new List<ILadVal>();
            MC.Pro.ForEachLadVal(
                (v) =>
                {
                    // Only Bool and BIT values are collected, and a value with no store or base
                    // type is skipped. The per-net callback does nothing.
                    if (v?.Store?.Bas?.E == Enum_IValBaseType.Bool) { mls.Add(v); }
                    if (v?.Store?.Bas?.E == Enum_IValBaseType.BIT) { mls.Add(v); }
                },
                (net) =>
                {
                });
            return mls;
        }
        private bool MonitorCommandCanExecute(IMCommand cmd)
        {
            // Both guards must pass, so outside Monitor status the two monitor commands are
            // reported as disabled.
            if (Lad == null) { return false; }
            if (Lad.Status != Enum_LadStatus.Monitor) { return false; }
            switch (cmd?.E)
            {
                case Enum_MUICommand.Monitor_AddValue:
                    return true;
                case Enum_MUICommand.Monitor_RemoveValue:
                    return true;
            }
            return false;
        }
        private void MonitorCommandExecute(IMCommand cmd)
        {
            // Repeats the CanExecute guards, so a direct call outside Monitor status does nothing.
            if (Lad == null) { return; }
            if (Lad.Status != Enum_LadStatus.Monitor) { return; }
            switch (cmd?.E)
            {
                case Enum_MUICommand.Monitor_AddValue:
                    // Monitor_AddValue rebuilds the Bool/BIT list and calls Unlock on each value's
                    // Store one by one.
                    foreach (var item in GetUnlockList()) { MC.ComRunner.Unlock(item.Store); }
                    break;
                case Enum_MUICommand.Monitor_RemoveValue:
                    // Monitor_RemoveValue releases everything with a single UnlockAll call and
                    // does not consult GetUnlockList.
                    MC.ComRunner.UnlockAll();
                    break;
            }
        }

        /// <summary>
        /// Must list the same six commands as ScrollViewportCommandCanExecute, or a claimed command
        /// would report disabled.
        /// </summary>
        private bool IsScrollViewportCommand(IMCommand cmd)
        {
            switch (cmd?.E)
            {
                case Enum_MUICommand.Edit_HomeOfNet:
                case Enum_MUICommand.Edit_EndOfNet:
                case Enum_MUICommand.ColumnHome:
                case Enum_MUICommand.ColumnEnd:
                case Enum_MUICommand.PageDown:
                case Enum_MUICommand.PageUp:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true for every claimed command without checking Lad, because the public
        /// CanExecute has already returned false for a null Lad.
        /// </summary>
        private bool ScrollViewportCommandCanExecute(IMCommand cmd)
        {
            switch (cmd?.E)
            {
                case Enum_MUICommand.Edit_HomeOfNet:
                case Enum_MUICommand.Edit_EndOfNet:
                case Enum_MUICommand.ColumnHome:
                case Enum_MUICommand.ColumnEnd:
                case Enum_MUICommand.PageDown:
                case Enum_MUICommand.PageUp:
                    return true;
            }
            return false;
        }
        private void ScrollViewportCommandExecute(IMCommand cmd)
        {
            // h is the pixel budget of one visible page and y starts at the top row UI_In.Y. tmpY
            // is overwritten by the selection scan, so its initial value is never read.
            double h = this.UI_In.ActualHeight;
            int y = UI_In.Y, tmpY = y;
            switch (cmd?.E)
            {
                case Enum_MUICommand.Edit_HomeOfNet:
                    // Home of net moves the selection to the first net at row 0 and keeps the
                    // current column.
                    Lad?.Select?.Enter(Lad[0], Lad.Select.X, 0);
                    SelectIntoView();
                    break;
                case Enum_MUICommand.Edit_EndOfNet:
                    // End of net moves to the last net at a row equal to that net's Height and
                    // keeps the current column.
                    Lad?.Select?.Enter(Lad[Lad.Count - 1], Lad.Select.X, Lad[Lad.Count - 1].Height);
                    SelectIntoView();
                    break;
                case Enum_MUICommand.ColumnHome:
                    // Column commands keep the net and row and set the column to 0 or to Lad.Width
                    // - 1.
                    Lad?.Select?.Enter(Lad.Select.Net, 0, Lad.Select.Y);
                    SelectIntoView();
                    break;
                case Enum_MUICommand.ColumnEnd:
                    Lad?.Select?.Enter(Lad.Select.Net, Lad.Width - 1, Lad.Select.Y);
                    SelectIntoView();
                    break;
                case Enum_MUICommand.PageDown:
                    // PageDown starts from the last scanner row, so the upward walk below finds
                    // the top row that shows the last page. PageUp starts from the current top
                    // row.
                    y = this.LadScanner.YCount - 1;
                    break;
            }
            switch (cmd?.E)
            {
                case Enum_MUICommand.PageUp:
                case Enum_MUICommand.PageDown:
                    // Subtracts item heights going upward until one page of height is used up or
                    // row 0 is reached. Because y is decremented after each read, it ends one row
                    // above the last item counted. Example: h=100, items 40 high, y=10: rows 10, 9
                    // and 8 bring h to -20 and y ends at 7.
                    while (y > 0 && h > 0)
                    {
                        var qnc = this.LadScanner.GetItem(0, y--);
                        // Only ladder, STL and FBD scan items reduce h. Any other item moves y
                        // without using up height.
                        if (qnc is ILadScanItem lad_item) { h -= lad_item.GetSize(true).Height; }
                        else if (qnc is IStlScanItem stl_item) { h -= stl_item.GetSize(true).Height; }
                        else if (qnc is IFbdScanItem fbd_item) { h -= fbd_item.GetSize(true).Height; }
                    }
                    // PageDown advances at most UI_In.VH rows from the current top and never past
                    // the last-page top. Example: Y=20, VH=15, last-page top 50 gives y=35; a
                    // last-page top of 30 keeps y at 30.
                    if (cmd.E == Enum_MUICommand.PageDown) { y = Math.Min(y, UI_In.Y + UI_In.VH); }
                    // Steps back while the ladder item at y has YI > 0, so the new top row is the
                    // first row of a multi-row ladder item. STL and FBD items stop the walk at
                    // once.
                    while (y > 0)
                    {
                        var qi = this.LadScanner.GetItem(0, y);
                        if (qi is ILadScanItem lad && lad.YI > 0) { y--; continue; }
                        break;
                    }
                    // VerticalAlignmentUp brings row y to the top of the viewport and keeps the
                    // horizontal position UI_In.X.
                    this.UI_In.Navigate = new MVirStackNavigate
                    {
                        E = Enum_MVirStackNavigate.VerticalAlignmentUp,
                        X = UI_In.X,
                        Y = y,
                    };
                    break;
            }
            switch (cmd?.E)
            {
                case Enum_MUICommand.PageUp:
                case Enum_MUICommand.PageDown:
                    // After a page move, scans downward from the new top row for the first
                    // selectable row and moves the selection there, so the selection stays on the
                    // visible page.
                    for (tmpY = y; tmpY < this.LadScanner.YCount; tmpY++)
                    {
                        var q = this.LadScanner.GetItem(0, tmpY);
                        var qis = false;
                        switch (q)
                        {
                            case ILadScanItem lad_item:
                                switch (lad_item.E)
                                {
                                    // A ladder unit row keeps the current column and selects that
                                    // net at the item's row.
                                    case Enum_ILadScanItem.Unit:
                                        Lad?.Select?.Enter(lad_item.Net, Lad.Select.X, lad_item.Y);
                                        qis = true;
                                        break;
                                    case Enum_ILadScanItem.Table:
                                        // Table rows with negative Y are passed over. Other table
                                        // rows are entered at column 0 through TableEnter.
                                        if (lad_item.Y < 0) { break; }
                                        Lad?.Select?.TableEnter(lad_item.Net, 0, lad_item.Y);
                                        qis = true;
                                        break;
                                }
                                break;
                            case IStlScanItem stl_item:
                                switch (stl_item.E)
                                {
                                    case Enum_IStlScanItem.Unit:
                                        // STL items select through their StlNet.LadNet, so the
                                        // selection always refers to the ladder net behind the STL
                                        // view.
                                        Lad?.Select?.Enter(stl_item.StlNet.LadNet, Lad.Select.X, stl_item.Y);
                                        qis = true;
                                        break;
                                    case Enum_IStlScanItem.Table:
                                        if (stl_item.Y < 0) { break; }
                                        Lad?.Select?.TableEnter(stl_item.StlNet.LadNet, 0, stl_item.Y);
                                        qis = true;
                                        break;
                                }
                                break;
                            case IFbdScanItem fbd_item:
                                switch (fbd_item.E)
                                {
                                    case Enum_IFbdScanItem.Unit:
                                        // FBD items likewise select through FbdNet.LadNet, with
                                        // the same unit and table rules as the ladder and STL
                                        // cases.
                                        Lad?.Select?.Enter(fbd_item.FbdNet.LadNet, Lad.Select.X, fbd_item.Y);
                                        qis = true;
                                        break;
                                    case Enum_IFbdScanItem.Table:
                                        if (fbd_item.Y < 0) { break; }
                                        Lad?.Select?.TableEnter(fbd_item.FbdNet.LadNet, 0, fbd_item.Y);
                                        qis = true;
                                        break;
                                }
                                break;
                        }
                        // Stops at the first row that took the selection. If no row qualifies, the
                        // selection is left where it was.
                        if (qis) { break; }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true only while IsAIActiving() reports activity and the command belongs to one
        /// of the listed groups. CanExecute checks this before any group handler, so these commands
        /// stay disabled for the whole time even if a handler would allow them.
        /// </summary>
        private bool IsDisabledWhileAIGenerating(IMCommand cmd)
        {
            if (!IsAIActiving()) { return false; }
            switch (cmd?.E)
            {
                //sumboldb
                case Enum_MUICommand.OpenSymbolDatabaseView:
                case Enum_MUICommand.OpenSymbolView:
                case Enum_MUICommand.NewSymbol:
                case Enum_MUICommand.ImportExcelSymbol:
                case Enum_MUICommand.RemoveAllSymbol:
                case Enum_MUICommand.RemoveSymbol:
                case Enum_MUICommand.SaveSymbollist:
                case Enum_MUICommand.ExportSymbollist:
                case Enum_MUICommand.ImportSymbollist:
                case Enum_MUICommand.VarSymbolbasic:
                case Enum_MUICommand.VarSymbolmodel:
                case Enum_MUICommand.VarSymbolusual:
                case Enum_MUICommand.CrossReference:
                case Enum_MUICommand.Symboleditcomment:
                case Enum_MUICommand.VarSymboltool:
                case Enum_MUICommand.Format1_S:
                case Enum_MUICommand.Format2:
                case Enum_MUICommand.F2:
                case Enum_MUICommand.Format3:
                case Enum_MUICommand.F3:
                //comment
                case Enum_MUICommand.TableComment:
                case Enum_MUICommand.CrossReference_Comment:
                case Enum_MUICommand.SearchReplace_Comment:
                case Enum_MUICommand.ConvertCommonComments:
                case Enum_MUICommand.ImportExcelComment:
                case Enum_MUICommand.ExportExcelComment:
                case Enum_MUICommand.RemoveAllComments:
                case Enum_MUICommand.MultiRowEditAverage:
                case Enum_MUICommand.ConvertOldCommentFormat:
                case Enum_MUICommand.CommentEdit:
                case Enum_MUICommand.FormatGrid:
                //io
                case Enum_MUICommand.OpenIoAssingmentView:
                case Enum_MUICommand.IoAssingmentModeComponentMap:
                case Enum_MUICommand.IoAssingmentModeModuleMap:
                case Enum_MUICommand.ParameterSetting:
                case Enum_MUICommand.IoAssingmentAutoAssign:
                case Enum_MUICommand.IoAssingmentManualAssign:
                case Enum_MUICommand.IoAssingmentManualSelect:
                case Enum_MUICommand.IoAssingmentManualCancel:
                case Enum_MUICommand.IoAssingmentManualSetting:
                //Parameter
                case Enum_MUICommand.VarSymboldlb:
                case Enum_MUICommand.VarSymbollbl:
                case Enum_MUICommand.VarSymbolsfd:
                case Enum_MUICommand.Format4:
                case Enum_MUICommand.F4:
                case Enum_MUICommand.Format5:
                case Enum_MUICommand.F5:
                case Enum_MUICommand.Format6:
                case Enum_MUICommand.F6:
                case Enum_MUICommand.Format7:
                case Enum_MUICommand.F7:
                //monitor
                case Enum_MUICommand.Monitor_LogicExport:
                case Enum_MUICommand.Monitor_DataExport:
                case Enum_MUICommand.Monitor_SearchProgram:
                case Enum_MUICommand.Monitor_SearchProgramParameter:
                case Enum_MUICommand.Monitor_EditValueProgram:
                case Enum_MUICommand.Monitor_EditValueProgramParameter:
                case Enum_MUICommand.Monitor_ValueGraph:
                case Enum_MUICommand.Monitor_UsingEditor:
                case Enum_MUICommand.Monitor_UsingProgram:
                case Enum_MUICommand.Monitor_UsingProgramParameter:
                case Enum_MUICommand.SearchAddress:
                case Enum_MUICommand.Monitor_MonitorOptions:
                case Enum_MUICommand.Monitor_ForceAllOff:
                case Enum_MUICommand.ForceOn:
                case Enum_MUICommand.Monitor_EditCurrentValue:
                case Enum_MUICommand.Monitor_EditOdd:
                case Enum_MUICommand.Monitor_EditEven:
                case Enum_MUICommand.Monitor_SetAll0:
                case Enum_MUICommand.Monitor_SetAll1:
                case Enum_MUICommand.ForceOff:
                case Enum_MUICommand.Monitor_ExecProgram:
                case Enum_MUICommand.Monitor_StopProgram:
                //debug
                case Enum_MUICommand.Debug_SelectAllNet:
                case Enum_MUICommand.Debug_SelectNetWithFirst:
                case Enum_MUICommand.Debug_SelectNetWithLast:
                case Enum_MUICommand.Debug_SelectNetWithSelect:
                case Enum_MUICommand.Debug_SelectNetWithRowFirst:
                case Enum_MUICommand.Debug_SelectNetWithRowLast:
                case Enum_MUICommand.Debug_SelectNetWithRowSelect:
                case Enum_MUICommand.Debug_GetYs:
                case Enum_MUICommand.Debug_XYChanged:
                case Enum_MUICommand.Debug_MakeNewView:
                case Enum_MUICommand.Debug_MakeLadView:
                case Enum_MUICommand.Debug_MakeSttView:
                case Enum_MUICommand.Debug_MakeFbdView:
                case Enum_MUICommand.Debug_SaveAST:
                case Enum_MUICommand.Debug_SaveSYNTAX:
                case Enum_MUICommand.Debug_ForceSetAST_LD:
                case Enum_MUICommand.Debug_ForceSetAST_STL:
                case Enum_MUICommand.Debug_ForceSetAST_SFC:
                case Enum_MUICommand.Debug_ForceSetAST_FBD:
                case Enum_MUICommand.Debug_ForceSetAST_MIX:
                case Enum_MUICommand.Debug_SelectMap:
                case Enum_MUICommand.Debug_TestEdit:
                case Enum_MUICommand.Debug_ConvertAddress:
                case Enum_MUICommand.Debug_ReloadProStore1:
                case Enum_MUICommand.Debug_ReloadProStore2:
                case Enum_MUICommand.Debug_ReloadProStore3:
                case Enum_MUICommand.Debug_Instruction:
                case Enum_MUICommand.Debug_Defvar:
                case Enum_MUICommand.Debug_Deftag:
                case Enum_MUICommand.Debug_Defdev:
                case Enum_MUICommand.Debug_Defvard:
                case Enum_MUICommand.Debug_ModuleTest:
                case Enum_MUICommand.Debug_StackTest:
                case Enum_MUICommand.Debug_KeyTest:
                case Enum_MUICommand.Debug_ObsTest:
                case Enum_MUICommand.Debug_XisStopped:
                case Enum_MUICommand.Debug_XisNewNet:
                case Enum_MUICommand.Debug_XisTableRow:
                case Enum_MUICommand.Debug_LetRowToTable:
                case Enum_MUICommand.Debug_LetNetToTable:
                case Enum_MUICommand.Debug_LetNetToRow:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Entry point used by the command bindings and callers.
        /// </summary>
        public bool CanExecute(ICommand command)
        {
            if (Lad == null) { return false; }
            // Forwards the query when another LadView is active. The active view sees itself as
            // LV.ActivedItem, so forwarding stops after one hop.
            if (LV.ActivedItem is LadView item && item != this)
            {
                return item.CanExecute(command);
            }
            // From here on every check works on the IMCommand taken from the WPF ICommand.
            var cmd = MCommand.Get(command);

            if (IsDisabledWhileAIGenerating(cmd)) { return false; }

            // The order matters: a command claimed by an earlier group never reaches a later group
            // or Lad, even if a later one would also accept it.
            if (IsSymbolCommand(cmd)) { return SymbolCommandCanExecute(cmd); }

            if (IsFbdArgumentCommand(cmd)) { return FbdArgumentCommandCanExecute(cmd); }

            if (IsMonitorCommand(cmd)) { return MonitorCommandCanExecute(cmd); }

            if (IsScrollViewportCommand(cmd)) { return ScrollViewportCommandCanExecute(cmd); }

            // Commands that no view-level group claims are answered by the program model.
            return Lad?.CanExecute(cmd) ?? false;
        }
        /// <summary>
        /// Routed CanExecute handler that reports the result of the public CanExecute.
        /// </summary>
        private void CommandBinding_CanExecute
            (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecute(e.Command);
        }
        /// <summary>
        /// Execute uses the same null check, forwarding and group order as CanExecute but does not
        /// check IsDisabledWhileAIGenerating. A direct call therefore runs the command whatever the
        /// AI state is.
        /// </summary>
        public void Execute(ICommand command)
        {
            if (Lad == null) { return; }
            if (LV.ActivedItem is LadView item && item != this)
            {
                item.Execute(command);
                return;
            }
            var cmd = MCommand.Get(command);
            if (IsSymbolCommand(cmd)) { SymbolCommandExecute(cmd); return; }

            if (IsFbdArgumentCommand(cmd)) { FbdArgumentCommandExecute(cmd); return; }

            if (IsMonitorCommand(cmd)) { MonitorCommandExecute(cmd); return; }

            if (IsScrollViewportCommand(cmd)) { ScrollViewportCommandExecute(cmd); return; }

            // Commands that no view-level group claims are run by the program model.
            Lad?.Execute(cmd);
        }
        /// <summary>
        /// Routed Executed handler that passes the command to the public Execute.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Execute(e.Command);
        }

        /// <summary>
        /// Chooses the drag payload by program type. STL programs drag the unit's StlUnit and FBD
        /// programs drag its FbdUnit. Ladder programs, and the case where Lad is null, wrap the
        /// ladder unit itself.
        /// </summary>
        protected object MakeDragObject(ILadUnit ladunit)
        {
            if (Lad?.ProgType == Enum_ProgramType.STL)
            {
                var s = ladunit.StlUnit;
                return new STLs.StlDraggingObject
                {
                    Unit = s,
                };
            }
            if (Lad?.ProgType == Enum_ProgramType.FBD)
            {
                var f = ladunit.FbdUnit;
                return new FBDs.FbdDraggingObject
                {
                    Unit = f,
                };
            }
            return new Draggings.LadDraggingObject
            {
                Unit = ladunit,
            };
        }

        /// <summary>
        /// Value drags wrap the IValInfo in a ValDraggingObject whatever the program type is.
        /// </summary>
        protected object MakeDragObject(IValInfo valinfo)
        {
            return new Draggings.ValDraggingObject(valinfo);
        }
    }
}
