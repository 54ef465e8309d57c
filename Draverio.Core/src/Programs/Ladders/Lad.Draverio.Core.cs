/*
 * Decides whether an editor command may run right now, judged from the current selection, the
 * program type (LADDER, Stl or Fbd), the sync state and, for breakpoints, the simulator. The
 * method takes one snapshot of the selection, switches on the command kind, and applies one shared
 * rule set to each group of commands that fall through to the same case. Most editing commands
 * first need CanSyncExecute, then a suitable selection kind, and some also need the cursor
 * position to be inside the network or the editor width. Breakpoint commands check
 * App.MC.Sim.IsAlive and the breakpoint state of the unit the selection reaches. A null or
 * unlisted command yields false.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Programs.Ladders;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders
{
	/// <summary>
	/// [Draverio.Core] 梯形图/CS-Ladder
	/// </summary>
	public partial class Lad
	{
        #region IMCommander Members

        /// <summary>
        /// [IMCommander] 判断一个命令是否能够执行
        /// </summary>
        /// <param name="cmd">判断的命令</param>
        /// <returns>返回能否执行命令</returns>
        public bool CanExecute(IMCommand cmd)
	    {
            // The selection kind, the network, the selected objects for each program type and the
            // X/Y cursor are copied into locals before the switch, so every case tests the same
            // captured values.
            var seltype = select.E;
            var selnet = select.Net;
            var selunit = select.Selected;
            var selstl = select.SelectedStl;
            var selfbd = select.SelectedFbd;
            var selx = select.X;
            var sely = select.Y;
            // With a null cmd, cmd?.E is null and matches no case, so control reaches the final
            // return false.
            switch (cmd?.E)
            {
                case Enum_MUICommand.Redo:
                    // Undo and Redo ask only the sync history, so they ignore the selection
                    // entirely.
                    return this.CanSyncRedo();

                case Enum_MUICommand.Undo:
                    return this.CanSyncUndo();

                case Enum_MUICommand.MCRefresh:
                    // Refresh is offered only while the program holds at least one element (Count
                    // > 0); an empty program disables it.
                    return this.Count > 0;

                // CMD_LAD_FIND_ERROR has no body of its own and falls through into the group
                // below, so it shares that group's single sync check.
                case Enum_MUICommand.CMD_LAD_FIND_ERROR:
                
                case Enum_MUICommand.SelectAll:
                case Enum_MUICommand.CMD_LAD_RECORD:
                case Enum_MUICommand.CMD_LAD_RECORD_INVERSE:
                case Enum_MUICommand.CMD_LAD_CREATE_RECORDDESCR:
                case Enum_MUICommand.ProgramLAD:
                case Enum_MUICommand.ProgramSTL:
                case Enum_MUICommand.ProgramFBD:
                    // Whole-program commands such as select-all, record and view switching need no
                    // selection, only a true CanSyncExecute.
                    if (!this.CanSyncExecute()) return false;
                    return true;

                case Enum_MUICommand.Cut:
                case Enum_MUICommand.Copy:
                case Enum_MUICommand.CMD_LAD_FIND_REFER_FORW:
                case Enum_MUICommand.CMD_LAD_FIND_REFER_BACK:
                case Enum_MUICommand.UnitCut:
                case Enum_MUICommand.UnitCopy:
                case Enum_MUICommand.NetCut:
                case Enum_MUICommand.NetCopy:
                    if (!this.CanSyncExecute()) return false;
                    // Cut/copy style commands need a real selection, so both Idle and RenameTemp
                    // (a rename in progress) disable them.
                    if (seltype == Enum_ILadSelect.Idle) return false;
                    if (seltype == Enum_ILadSelect.RenameTemp) return false;
                    // A Single selection must also hold an object of the kind the current program
                    // type uses: a unit for LADDER, an STL item for Stl, an FBD item for Fbd. A
                    // MuitiCross selection passes without this check.
                    if (seltype == Enum_ILadSelect.Single)
                    {
                        if (this.progtype == Enum_ProgramType.LADDER && selunit == null) return false;
                        if (this.progtype == Enum_ProgramType.Stl && selstl == null) return false;
                        if (this.progtype == Enum_ProgramType.Fbd && selfbd == null) return false;
                    }
                    return true;

                case Enum_MUICommand.Paste:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_PARALLEL:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_INLINE:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_BLOCK:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_BLOCK_INLINE:
                case Enum_MUICommand.CMD_LAD_EDIT_NODES:
                case Enum_MUICommand.CMD_LAD_EDIT_UNIT_ICONNAME:
                case Enum_MUICommand.CMD_LAD_EDIT_UNIT_NODES:
                case Enum_MUICommand.CMD_LAD_EDIT_UNIT_PROPERTIES:
                case Enum_MUICommand.CMD_LAD_EDIT_UNIT_TITLE:
                case Enum_MUICommand.CMD_LAD_GOTO_REFER:
                case Enum_MUICommand.CMD_LAD_CREATE_NETDESCR:
                case Enum_MUICommand.CMD_LAD_EDIT_NET_TITLE:
                case Enum_MUICommand.CMD_LAD_EDIT_NET_COMMENT:
                case Enum_MUICommand.UnitPaste:
                case Enum_MUICommand.GXW3_PasteMore:
                    // Paste, create and edit commands need sync and any selection other than Idle
                    // or RenameTemp, but unlike copy they do not need a selected object.
                    if (!this.CanSyncExecute()) return false;
                    if (seltype == Enum_ILadSelect.Idle) return false;
                    if (seltype == Enum_ILadSelect.RenameTemp) return false;
                    return true;

                case Enum_MUICommand.CMD_LAD_NET_MOVE_TO:
                    // Moving a network needs a Single or MuitiCross selection and is refused in
                    // Fbd programs; this case checks neither CanSyncExecute nor the cursor
                    // position.
                    if (seltype != Enum_ILadSelect.MuitiCross && seltype != Enum_ILadSelect.Single) return false;
                    if (this.ProgType == Enum_ProgramType.Fbd) return false;
                    return true;

                case Enum_MUICommand.Remove:
                case Enum_MUICommand.InsertNetwork:
                case Enum_MUICommand.InsertNetworkBefore:
                case Enum_MUICommand.InsertNetworkAfter:
                case Enum_MUICommand.CMD_LAD_REPLACE_UNIT:
                case Enum_MUICommand.UnitDelete:
                case Enum_MUICommand.RemoveNetwork:
                case Enum_MUICommand.NetDelete:
                case Enum_MUICommand.NetMerge:
                case Enum_MUICommand.NetSplit:
                case Enum_MUICommand.NetDisable:
                case Enum_MUICommand.InsertNetworkEnd:
                case Enum_MUICommand.NetInsertBefore5:
                case Enum_MUICommand.NetInsertAfter5:
                case Enum_MUICommand.NetInsertEnd5:
                case Enum_MUICommand.InsertRowBefore:
                case Enum_MUICommand.InsertRowAfter:
                case Enum_MUICommand.InsertRowEnd:
                case Enum_MUICommand.RowInsertBefore5:
                case Enum_MUICommand.RowInsertAfter5:
                case Enum_MUICommand.RowInsertEnd5:
                    // Structural edits of networks and rows use the same gate as paste: sync
                    // allowed, and any selection except Idle or RenameTemp.
                    if (!this.CanSyncExecute()) return false;
                    if (seltype == Enum_ILadSelect.Idle) return false;
                    if (seltype == Enum_ILadSelect.RenameTemp) return false;
                    return true;

                case Enum_MUICommand.InsertLD:
                case Enum_MUICommand.InsertLDI:
                case Enum_MUICommand.InsertOUT:
                case Enum_MUICommand.InsertHLine:
                case Enum_MUICommand.InsertVLine:
                case Enum_MUICommand.RemoveUnit:
                case Enum_MUICommand.MoveLeft:
                case Enum_MUICommand.MoveRight:
                case Enum_MUICommand.CMD_LAD_EDIT_UNIT_REMARK:
                case Enum_MUICommand.InsertBranch:
                case Enum_MUICommand.RemoveVLine:
                case Enum_MUICommand.LineDown:
                case Enum_MUICommand.LineLeft:
                case Enum_MUICommand.LineRight:
                case Enum_MUICommand.MoveUp:
                case Enum_MUICommand.MoveDown:
                case Enum_MUICommand.InsertLDIM:
                case Enum_MUICommand.InsertLDIIM:
                case Enum_MUICommand.InsertLDP:
                case Enum_MUICommand.InsertLDF:
                case Enum_MUICommand.InsertMEP:
                case Enum_MUICommand.InsertMEF:
                case Enum_MUICommand.InsertINV:
                case Enum_MUICommand.InsertOUTIM:
                case Enum_MUICommand.FbdInsertAnd:
                case Enum_MUICommand.FbdInsertOr:
                case Enum_MUICommand.Lad_Insert_U_LoadS:
                case Enum_MUICommand.Lad_Insert_U_LoadSNot:
                case Enum_MUICommand.Lad_Insert_U_LoadR:
                case Enum_MUICommand.Lad_Insert_U_LoadRNot:
                case Enum_MUICommand.Lad_Insert_U_LoadTOn:
                case Enum_MUICommand.Lad_Insert_U_LoadTOnNot:
                case Enum_MUICommand.Lad_Insert_U_LoadCOn:
                case Enum_MUICommand.Lad_Insert_U_LoadCOnNot:
                case Enum_MUICommand.Lad_Insert_U_Branch:
                case Enum_MUICommand.Lad_Insert_U_Jump:
                case Enum_MUICommand.Lad_Insert_U_Label:
                    // Inserting or moving a single element needs exactly one selected cell, so
                    // every selection kind other than Single disables these commands.
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    return true;

                case Enum_MUICommand.InsertRow:
                case Enum_MUICommand.InsertColumn:
                case Enum_MUICommand.RemoveRow:
                case Enum_MUICommand.RemoveColumn:
                case Enum_MUICommand.InsertColumnBefore:
                case Enum_MUICommand.InsertColumnAfter:
                case Enum_MUICommand.RowDelete:
                case Enum_MUICommand.ColDelete:
                    // Row and column commands accept either a Single or a MuitiCross selection.
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Single && seltype != Enum_ILadSelect.MuitiCross) return false;
                    return true;

                case Enum_MUICommand.LineUp:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    // LineUp needs a cell away from the top-left edges: selx and sely must both be
                    // above zero. For example, (2,1) is allowed, while (0,3) or (2,0) is refused.
                    if (selx <= 0) return false;
                    if (sely <= 0) return false;
                    if (this.progtype == Enum_ProgramType.Stl) return false;
                    return true;

                case Enum_MUICommand.ICMD_LAD_SELECTALL_NET:
                case Enum_MUICommand.CMD_S7NET_UI_LAD_DRAW:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    // When App.MC.S7Pro is set, column 0 is allowed (only negative X is refused);
                    // otherwise X must be at least 1. For example, selx = 0 passes with S7Pro and
                    // fails without it.
                    if (App.MC.S7Pro != null)
                    {
                        if (selx < 0) return false;
                    }
                    else if (selx <= 0) return false;
                    // The height checks below dereference selnet, so a null network is refused
                    // first.
                    if (selnet == null) return false;
                    if (this.progtype == Enum_ProgramType.Stl) return false;
                    // The row limit uses >, so sely equal to the network height still passes. With
                    // Height 3, sely 3 is allowed and sely 4 is refused. FBD programs compare
                    // against selnet.FbdNet.Height instead.
                    if (this.progtype == Enum_ProgramType.LADDER && sely > selnet.Height) return false;
                    if (this.progtype == Enum_ProgramType.Fbd && sely > selnet.FbdNet.Height) return false;
                    return true;

                case Enum_MUICommand.ICMD_LAD_SELECT_NET_ROW:
                    // Selecting a network row applies the same network and row-bound checks as the
                    // draw command above, but puts no limit on X.
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    if (selnet == null) return false;
                    if (this.progtype == Enum_ProgramType.Stl) return false;
                    if (this.progtype == Enum_ProgramType.LADDER && sely > selnet.Height) return false;
                    if (this.progtype == Enum_ProgramType.Fbd && sely > selnet.FbdNet.Height) return false;
                    return true;

                case Enum_MUICommand.ICMD_LAD_MOVE_RIGHT:
                case Enum_MUICommand.CMD_LAD_GOTO_NETOUT:
                    if (!this.CanSyncExecute()) return false;
                    // Moving right needs a column after the current one. With Width 10, selx 8
                    // passes (8+1 < 10) and selx 9 is refused.
                    if (selx+1 >= this.Width) return false;
                    if (this.progtype == Enum_ProgramType.Stl) return false;
                    return true;

                case Enum_MUICommand.CMD_LAD_GOTO_NETIN:
                    if (!this.CanSyncExecute()) return false;
                    // Going to the network input needs a column to the left, so X must be above
                    // zero.
                    if (selx <= 0) return false;
                    if (this.progtype == Enum_ProgramType.Stl) return false;
                    return true;
                case Enum_MUICommand.ICMD_LAD_IL_PRE:
                case Enum_MUICommand.ICMD_LAD_IL_NEXT:
                case Enum_MUICommand.ICMD_LAD_LAD_PRE:
                case Enum_MUICommand.ICMD_LAD_LAD_NEXT:
                    if (!this.CanSyncExecute()) return false;
                    // Stepping between the previous and next IL/LAD positions works in every view
                    // except Stl and needs no selection.
                    if (this.progtype == Enum_ProgramType.Stl) return false;
                    return true;
                case Enum_MUICommand.ShowElementComment:
                case Enum_MUICommand.ShowNetworkComment:
                case Enum_MUICommand.CMD_LAD_VISIBLE_NUMBER:
                    // The display toggles for comments and numbering are always available, with no
                    // sync or selection check.
                    return true;
                case Enum_MUICommand.CMD_STL_SHIFTBRIT:
                case Enum_MUICommand.CMD_STL_SHIFTBYTE:
                case Enum_MUICommand.CMD_STL_SHIFTCOOR:
                case Enum_MUICommand.CMD_STL_SHIFTDIR:
                case Enum_MUICommand.CMD_STL_SHIFTDIR_STEP:
                case Enum_MUICommand.CMD_STL_SHIFTLEN:
                case Enum_MUICommand.CMD_STL_SHIFT_ENABLE:
                case Enum_MUICommand.CMD_STL_SHIFT_PAGES:
                case Enum_MUICommand.CMD_STL_TILE_ENABLE:
                case Enum_MUICommand.CMD_STL_TILE_PAGES:
                case Enum_MUICommand.CMD_STL_TILE_REFRESH:
                    if (!this.CanSyncExecute()) return false;
                    // These STL_ commands are accepted only when the program type is LADDER and
                    // exactly one cell is selected.
                    if (this.progtype != Enum_ProgramType.LADDER) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    return true;
                case Enum_MUICommand.CMD_FBD_SHIFTCOOR:
                case Enum_MUICommand.CMD_FBD_TILE_ENABLE:
                    if (!this.CanSyncExecute()) return false;
                    // The FBD shift and tile commands need an Fbd program and a Single selection.
                    if (this.progtype != Enum_ProgramType.Fbd) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    return true;
                case Enum_MUICommand.BpCreate:
                    // Breakpoint commands rely on a running simulator instead of CanSyncExecute,
                    // so they stay available even while editing sync is refused.
                    if (!App.MC.Sim.IsAlive) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    // Creating is allowed only when the target unit exists and has no breakpoint
                    // yet. In Stl and Fbd the unit is reached through the LadUnit of the selected
                    // item, and a null item or LadUnit refuses.
                    if (this.progtype == Enum_ProgramType.LADDER && (selunit == null || selunit.Breakpoint != null)) return false;
                    if (this.progtype == Enum_ProgramType.Stl && (selstl?.LadUnit == null || selstl.LadUnit.Breakpoint != null)) return false;
                    if (this.progtype == Enum_ProgramType.Fbd && (selfbd?.LadUnit == null || selfbd.LadUnit.Breakpoint != null)) return false;
                    return true;
                case Enum_MUICommand.CMD_STL_BP_CONTINUE:
                case Enum_MUICommand.BpUnactive:
                    if (!App.MC.Sim.IsAlive) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    // Continue and deactivate need a breakpoint that already exists on the target
                    // unit; its active flag is not checked.
                    if (this.progtype == Enum_ProgramType.LADDER && (selunit == null || selunit.Breakpoint == null)) return false;
                    if (this.progtype == Enum_ProgramType.Stl && (selstl?.LadUnit == null || selstl.LadUnit.Breakpoint == null)) return false;
                    if (this.progtype == Enum_ProgramType.Fbd && (selfbd?.LadUnit == null || selfbd.LadUnit.Breakpoint == null)) return false;
                    return true;
                case Enum_MUICommand.BpRemove:
                    if (!App.MC.Sim.IsAlive) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    // Removal is offered only for an existing breakpoint whose IsActive is false,
                    // so an active breakpoint cannot be removed directly.
                    if (this.progtype == Enum_ProgramType.LADDER && (selunit == null || selunit.Breakpoint == null || selunit.Breakpoint.IsActive)) return false;
                    if (this.progtype == Enum_ProgramType.Stl && (selstl?.LadUnit == null || selstl.LadUnit.Breakpoint == null || selstl.LadUnit.Breakpoint.IsActive)) return false;
                    if (this.progtype == Enum_ProgramType.Fbd && (selfbd?.LadUnit == null || selfbd.LadUnit.Breakpoint == null || selfbd.LadUnit.Breakpoint.IsActive)) return false;
                    return true;
                case Enum_MUICommand.BpActive:
                    if (!App.MC.Sim.IsAlive) return false;
                    if (seltype != Enum_ILadSelect.Single) return false;
                    // Enable is offered only for an existing breakpoint whose IsActive is false.
                    if (this.progtype == Enum_ProgramType.LADDER && (selunit == null || selunit.Breakpoint == null || selunit.Breakpoint.IsActive)) return false;
                    // The Stl and Fbd checks reach the breakpoint through LadUnit, using the same
                    // conditions as the LADDER line above.
                    if (this.progtype == Enum_ProgramType.Stl && (selstl?.LadUnit == null || selstl.LadUnit.Breakpoint == null || selstl.LadUnit.Breakpoint.IsActive)) return false;
                    if (this.progtype == Enum_ProgramType.Fbd && (selfbd?.LadUnit == null || selfbd.LadUnit.Breakpoint == null || selfbd.LadUnit.Breakpoint.IsActive)) return false;
                    return true;
            }
            // Every command not listed in the switch is reported as not executable.
            return false;
	    }

	    #endregion
	}
}
