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
            // The selection state is read once, so every check in a case sees the same values.
            var seltype = select.E;
            var selnet = select.Net;
            var selunit = select.Selected;
            var selstl = select.SelectedStl;
            var selfbd = select.SelectedFbd;
            var selx = select.X;
            var sely = select.Y;
            // A null command becomes a null enum value and matches no case, so it falls through to
            // false.
            switch ((Enum_MUICommand?)cmd?.E)
            {
                case Enum_MUICommand.MCRedo:
                    return this.CanSyncRedo();

                case Enum_MUICommand.MCUndo:
                    return this.CanSyncUndo();

                case Enum_MUICommand.MCRefresh:
                    // Refresh needs at least one item in this program.
                    return this.Count > 0;

                // Finding errors has the same rule as the group below it: only CanSyncExecute must
                // hold.
                case Enum_MUICommand.CMD_LAD_FIND_ERROR:
                
                case Enum_MUICommand.ICMD_LAD_SELECAll:
                case Enum_MUICommand.CMD_LAD_RECORD:
                case Enum_MUICommand.CMD_LAD_RECORD_INVERSE:
                case Enum_MUICommand.CMD_LAD_CREATE_RECORDDESCR:
                case Enum_MUICommand.CMD_LAD_CREATE_NETREMARK:
                    if (!this.CanSyncExecute()) return false;
                    return true;

                case Enum_MUICommand.MCCut:
                case Enum_MUICommand.MCCopy:
                case Enum_MUICommand.CMD_LAD_FIND_REFER_FORW:
                case Enum_MUICommand.CMD_LAD_FIND_REFER_BACK:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype == Enum_ILadSelect.None) return false;
                    if (seltype == Enum_ILadSelect.RenameTemp) return false;
                    // A unit selection also needs the selected object that matches the program
                    // type: a ladder unit, a statement list line or an FBD block. Selections other
                    // than Unit skip this check.
                    if (seltype == Enum_ILadSelect.Unit)
                    {
                        if (this.progtype == Enum_ProgramType.LADDER && selunit == null) return false;
                        if (this.progtype == Enum_ProgramType.CS_STAT && selstl == null) return false;
                        if (this.progtype == Enum_ProgramType.FBD_FUNC && selfbd == null) return false;
                    }
                    return true;

                case Enum_MUICommand.MCPaste:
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
                case Enum_MUICommand.CMD_LAD_EDIT_UNIT_COMMENT:
                case Enum_MUICommand.CMD_LAD_EDIT_NET_TITLE:
                case Enum_MUICommand.CMD_LAD_EDIT_NET_COMMENT:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype == Enum_ILadSelect.None) return false;
                    if (seltype == Enum_ILadSelect.RenameTemp) return false;
                    return true;

                // This command does not check CanSyncExecute. It needs a net or unit selection and
                // is never offered for function block diagrams.
                case Enum_MUICommand.CMD_LAD_NET_MOVE_TO:
                    if (seltype != Enum_ILadSelect.Net && seltype != Enum_ILadSelect.Unit) return false;
                    if (this.ProgType == Enum_ProgramType.FBD_FUNC) return false;
                    return true;

                // These use the same rule as the group above, but are kept as a separate group.
                case Enum_MUICommand.MCDelete:
                case Enum_MUICommand.CMD_LAD_INSERT_NET:
                case Enum_MUICommand.CMD_LAD_INSERT_NET_BEFORE:
                case Enum_MUICommand.CMD_LAD_INSERT_NET_AFTER:
                case Enum_MUICommand.CMD_LAD_REPLACE_UNIT:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype == Enum_ILadSelect.None) return false;
                    if (seltype == Enum_ILadSelect.RenameTemp) return false;
                    return true;

                case Enum_MUICommand.CMD_LAD_CREATEUNIT_CONTACT:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_CONTACT_NOT:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_COIL:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_BOX:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_HLINE:
                case Enum_MUICommand.CMD_LAD_CREATEUNIT_VLINE:
                case Enum_MUICommand.CMD_LAD_DELETE_UNIT:
                case Enum_MUICommand.CMD_LAD_MOVE_UNIT_LEFT:
                case Enum_MUICommand.CMD_LAD_MOVE_UNIT_RIGHT:
                case Enum_MUICommand.CMD_LAD_EDIT_UNIT_REMARK:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    return true;

                case Enum_MUICommand.CMD_LAD_INSERT_ROW:
                case Enum_MUICommand.CMD_LAD_INSERT_COLUMN:
                case Enum_MUICommand.CMD_LAD_DELETE_ROW:
                case Enum_MUICommand.CMD_LAD_DELETE_COLUMN:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Unit && seltype != Enum_ILadSelect.Net) return false;
                    return true;

                case Enum_MUICommand.CMD_LAD_LINK_UNIT_UP:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    // Linking upward needs a cell left of and above the selection, so column 0 and
                    // row 0 are rejected.
                    if (selx <= 0) return false;
                    if (sely <= 0) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT) return false;
                    return true;

                case Enum_MUICommand.ICMD_LAD_SELECTALL_NET:
                case Enum_MUICommand.CMD_S7NET_UI_LAD_DRAW:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    // When App.MC.S7Pro is set, column 0 is accepted; otherwise the selection must
                    // be in column 1 or higher. For example, selx = 0 passes only with S7Pro
                    // present, and selx = -1 never passes.
                    if (App.MC.S7Pro != null)
                    {
                        if (selx < 0) return false;
                    }
                    else if (selx <= 0) return false;
                    if (selnet == null) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT) return false;
                    // The row limit comes from the net height for ladder and from the FBD net
                    // height for function block diagrams. The test is ">", so sely equal to the
                    // height is still accepted.
                    if (this.progtype == Enum_ProgramType.LADDER && sely > selnet.Height) return false;
                    if (this.progtype == Enum_ProgramType.FBD_FUNC && sely > selnet.FbdNet.Height) return false;
                    return true;

                case Enum_MUICommand.ICMD_LAD_SELECT_NET_ROW:
                    if (!this.CanSyncExecute()) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    if (selnet == null) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT) return false;
                    if (this.progtype == Enum_ProgramType.LADDER && sely > selnet.Height) return false;
                    if (this.progtype == Enum_ProgramType.FBD_FUNC && sely > selnet.FbdNet.Height) return false;
                    return true;

                case Enum_MUICommand.ICMD_LAD_MOVE_RIGHT:
                case Enum_MUICommand.CMD_LAD_GOTO_NETOUT:
                    if (!this.CanSyncExecute()) return false;
                    // Moving right needs a column after the current one. With Width = 10, selx = 9
                    // is rejected and selx = 8 is accepted.
                    if (selx+1 >= this.Width) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT) return false;
                    return true;

                case Enum_MUICommand.CMD_LAD_GOTO_NETIN:
                    if (!this.CanSyncExecute()) return false;
                    if (selx <= 0) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT) return false;
                    return true;
                case Enum_MUICommand.ICMD_LAD_IL_PRE:
                case Enum_MUICommand.ICMD_LAD_IL_NEXT:
                case Enum_MUICommand.ICMD_LAD_LAD_PRE:
                case Enum_MUICommand.ICMD_LAD_LAD_NEXT:
                    if (!this.CanSyncExecute()) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT) return false;
                    return true;
                // The view toggles are always available, even when CanSyncExecute is false.
                case Enum_MUICommand.CMD_LAD_VISIBLE_UNIT_REMARKS:
                case Enum_MUICommand.CMD_LAD_VISIBLE_NET_REMARKS:
                case Enum_MUICommand.CMD_LAD_VISIBLE_NUMBER:
                    return true;
                // These commands are offered only in ladder programs and only with a unit
                // selected.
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
                    if (this.progtype != Enum_ProgramType.LADDER) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    return true;
                // These two commands are offered only in function block diagrams and only with a
                // unit selected.
                case Enum_MUICommand.CMD_FBD_SHIFTCOOR:
                case Enum_MUICommand.CMD_FBD_TILE_ENABLE:
                    if (!this.CanSyncExecute()) return false;
                    if (this.progtype != Enum_ProgramType.FBD_FUNC) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    return true;
                // Breakpoint commands need a running simulator but do not check CanSyncExecute. In
                // statement list and FBD programs, the breakpoint is read from the LadUnit behind
                // the selected line or block, not from the selected object itself.
                case Enum_MUICommand.CMD_STL_BP_TRIGGER:
                    if (!App.MC.Sim.IsAlive) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    // Trigger is offered only when the unit has no breakpoint yet, so a unit never
                    // gets a second one.
                    if (this.progtype == Enum_ProgramType.LADDER && (selunit == null || selunit.Breakpoint != null)) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT && (selstl?.LadUnit == null || selstl.LadUnit.Breakpoint != null)) return false;
                    if (this.progtype == Enum_ProgramType.FBD_FUNC && (selfbd?.LadUnit == null || selfbd.LadUnit.Breakpoint != null)) return false;
                    return true;
                case Enum_MUICommand.CMD_STL_BP_CONTINUE:
                    if (!App.MC.Sim.IsAlive) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    // Continue is offered for any unit that already has a breakpoint, whether
                    // active or not.
                    if (this.progtype == Enum_ProgramType.LADDER && (selunit == null || selunit.Breakpoint == null)) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT && (selstl?.LadUnit == null || selstl.LadUnit.Breakpoint == null)) return false;
                    if (this.progtype == Enum_ProgramType.FBD_FUNC && (selfbd?.LadUnit == null || selfbd.LadUnit.Breakpoint == null)) return false;
                    return true;
                case Enum_MUICommand.CMD_STL_BP_REMOVE:
                    if (!App.MC.Sim.IsAlive) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    // Remove is offered only for an existing breakpoint whose IsActive is false.
                    if (this.progtype == Enum_ProgramType.LADDER && (selunit == null || selunit.Breakpoint == null || selunit.Breakpoint.IsActive)) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT && (selstl?.LadUnit == null || selstl.LadUnit.Breakpoint == null || selstl.LadUnit.Breakpoint.IsActive)) return false;
                    if (this.progtype == Enum_ProgramType.FBD_FUNC && (selfbd?.LadUnit == null || selfbd.LadUnit.Breakpoint == null || selfbd.LadUnit.Breakpoint.IsActive)) return false;
                    return true;
                case Enum_MUICommand.CMD_STL_BP_ENABLE:
                    if (!App.MC.Sim.IsAlive) return false;
                    if (seltype != Enum_ILadSelect.Unit) return false;
                    // Enable is offered only for an existing breakpoint whose IsActive is true.
                    if (this.progtype == Enum_ProgramType.LADDER && (selunit == null || selunit.Breakpoint == null || !selunit.Breakpoint.IsActive)) return false;
                    if (this.progtype == Enum_ProgramType.CS_STAT && (selstl?.LadUnit == null || selstl.LadUnit.Breakpoint == null || !selstl.LadUnit.Breakpoint.IsActive)) return false;
                    if (this.progtype == Enum_ProgramType.FBD_FUNC && (selfbd?.LadUnit == null || selfbd.LadUnit.Breakpoint == null || !selfbd.LadUnit.Breakpoint.IsActive)) return false;
                    return true;
            }
            // Any command not listed above is reported as not executable.
            return false;
	    }

	    #endregion
	}
}
