/*
 * Sets up a ladder or FBD editing view: it binds a property to the loaded program, assigns
 * keyboard shortcuts, fills the unit palettes and builds the context menus. Every shortcut and
 * menu item comes from a command fetched by enum value through Common.App.MC.GetCommand. State is
 * shared through fields: inputlists holds six palette slots by index, and editmenu, monitormenu,
 * argtextmenu and fbdargmenu hold the menus. InitializeInputBindings reads Lad when it runs, so
 * its shortcuts match the program type at that moment. Rebuilding after a change is safe because
 * the method first clears the collection and so never stacks up bindings. Of the menus, only the
 * edit menu is attached to the view here.
 */
using Draverio.Common.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadView.xaml の相互作用ロジック
    /// </summary>
    public partial class LadView
    {
        /// <summary>
        /// プロパティ バインド初期化
        /// </summary>
        protected void InitializePropertiesBindings()
        {
            // The source is the view itself and the path goes through its Lad property, so
            // LadDifference follows Lad.Difference. OneWay means values written to LadDifference
            // are never pushed back into the program.
            var bind_LadDifference = new Binding("Lad.Difference") { Source = this, Mode = BindingMode.OneWay };
            // SetBinding replaces any binding already on LadDifferenceProperty, so a second call
            // does not leave two competing bindings.
            BindingOperations.SetBinding(this, LadDifferenceProperty, bind_LadDifference);
        }

        /// <summary>
        /// 入力バインディング初期化
        /// </summary>
        protected void InitializeInputBindings()
        {
            // Clear empties the whole InputBindings collection, including bindings that did not
            // come from this method. It runs before the switch so that bindings from an earlier
            // program type are dropped instead of piling up.
            this.InputBindings.Clear();
            // The null-conditional makes a missing Lad produce null, which matches no case and
            // falls to default. The view then ends with no key bindings at all.
            switch (Lad?.ProgType)
            {
                // Ladder programs get shortcuts for contact and coil insertion, link and unit
                // buckle/break, and the AND link function. Each goes through AddInputBinding, so a
                // command with no key gesture adds nothing.
                case Common.Programs.Ladders.Enum_ProgramType.Lad:
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.InsertLD));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.InsertLD));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.InsertLDI));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.InsertLDI));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.InsertOUT));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.InsertOUT));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pLLink_Buckle));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_Buckle));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pLLink_Break));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_Break));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pLLink_ANDFunction));
                    break;
                // FBD programs get shortcuts for AND/OR insertion, AND close, output-unit links,
                // OR open/close and the math unit. Most of these commands also appear in the FBD
                // argument menu built further down.
                case Common.Programs.Ladders.Enum_ProgramType.FBD:
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.FbdInsertAnd));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.FbdInsertAnd));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pFLink_ANDClose));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_ANDClose));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pFLink_OUTUnit));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_OUTUnit));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.FbdInsertOr));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_OROpenClose));
                    AddInputBinding(Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_Math));
                    break;
                // Any other program type keeps the collection empty after the Clear above.
                default:
                    break;
            }
        }

        /// <summary>
        ///  バインディングを追加する
        /// </summary>
        /// <param name="cmd">対象のコマンド</param>
        protected void AddInputBinding(IMCommand cmd)
        {
            // A null command is ignored quietly, so a command missing from the registry costs a
            // shortcut rather than throwing.
            if (cmd == null) return;
            // Commands that declare no gestures cannot be bound to a key and are skipped.
            if (cmd.InputGestures.Count == 0) return;
            // Only the first KeyGesture is used; mouse gestures and any later key gestures are
            // ignored. For example, gestures [MouseGesture, Ctrl+L, Ctrl+Shift+L] give a binding
            // for Ctrl+L only. FirstOrDefault yields null when there is no KeyGesture, and the
            // "as" cast keeps that null.
            var gs = cmd.InputGestures.Cast<System.Windows.Input.InputGesture>().FirstOrDefault(_is => _is is System.Windows.Input.KeyGesture) as System.Windows.Input.KeyGesture;
            // A command whose gestures are all non-key gestures ends here without a binding.
            if (gs == null) return;
            // The command object is passed as the ICommand of the KeyBinding. WPF then runs it
            // when the gesture is pressed while this view or one of its descendants has keyboard
            // focus.
            var b = new System.Windows.Input.KeyBinding(cmd, gs);
            this.InputBindings.Add(b);
        }

        /// <summary>
        /// リスト初期化
        /// </summary>
        protected void InitializeLadInputs()
        {
            // The field is replaced with a new list, so references to the old palette list no
            // longer see later updates. Slot indexes are fixed: 0 contacts/coils, 1 FBD I/O, 2
            // start/jump, 3 boolean, 4 drawing outlines, 5 objects.
            inputlists = new List<IList>();
            // Slot 0 is an untyped list because it mixes entries from the LadUnitType,
            // LadUnitOutline and LadUnitShape catalogs, so consumers must handle each of those
            // types.
            IList NOCNOTBRCOIL = new List<object>();
            int NOCNOTBRCOILIX = 0;
            {
                // Entries appear in the palette in insertion order: LD, LDI, coil outline, SET,
                // RST, super outline, output break and the default shape.
                NOCNOTBRCOIL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.LD));
                NOCNOTBRCOIL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.LDI));
                NOCNOTBRCOIL.Add(Core.Programs.Ladders.LadUnitOutline.Get(Common.Programs.Ladders.Enum_ILadUnitOutline.Coil));
                NOCNOTBRCOIL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.SET));
                NOCNOTBRCOIL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.RST));
                NOCNOTBRCOIL.Add(Core.Programs.Ladders.LadUnitOutline.Get(Common.Programs.Ladders.Enum_ILadUnitOutline.Super));
                NOCNOTBRCOIL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.OUTPUT_BREAK));
                NOCNOTBRCOIL.Add(Core.Programs.Ladders.LadUnitShape.Get(Common.Programs.Ladders.Enum_ILadUnitShape.DEFAULT));
            }
            while (inputlists.Count() <= NOCNOTBRCOILIX) inputlists.Add(new object[0]);
            // The while loop above pads inputlists with empty object[] placeholders until the
            // index exists, and this line then overwrites the slot. With Count 0 and index 0, one
            // placeholder is added and replaced, leaving Count 1.
            inputlists[NOCNOTBRCOILIX] = NOCNOTBRCOIL;
            // Slot 1 mixes FbdUnitType.Get results, the static FbdUnitType.And and Or entries, and
            // outline and shape entries from the ladder catalogs.
            IList FBDIO = new List<object>();
            int FBDIOIX = 1;
            {
                // The ladder unit-type enum is passed to FbdUnitType.Get for CJ_, PROGRAM_CCJMP,
                // SET and RST, so these entries come from the FBD catalog even though the keys are
                // ladder enums.
                FBDIO.Add(Core.Programs.FBDs.FbdUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.CJ_));
                FBDIO.Add(Core.Programs.FBDs.FbdUnitType.And);
                FBDIO.Add(Core.Programs.FBDs.FbdUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PROGRAM_CCJMP));
                FBDIO.Add(Core.Programs.FBDs.FbdUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.SET));
                FBDIO.Add(Core.Programs.FBDs.FbdUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.RST));
                FBDIO.Add(Core.Programs.Ladders.LadUnitOutline.Get(Common.Programs.Ladders.Enum_ILadUnitOutline.Super));
                FBDIO.Add(Core.Programs.FBDs.FbdUnitType.Or);
                FBDIO.Add(Core.Programs.Ladders.LadUnitShape.Get(Common.Programs.Ladders.Enum_ILadUnitShape.DEFAULT));
            }
            while (inputlists.Count() <= FBDIOIX) inputlists.Add(new object[0]);
            // Count is 1 before the loop, so exactly one placeholder is added and replaced here,
            // leaving Count 2.
            inputlists[FBDIOIX] = FBDIO;
            // Slot 2 holds 14 entries, all from LadUnitType: program start and subroutine start,
            // calls, labels and jumps, return and end, a function call, and three PROGRAM_RT_
            // entries.
            IList STARTJMP = new List<object>();
            int STARTJMPIX = 2;
            {
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PROGRAM_START));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.CALL));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PROGRAM_SUBSTART));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.CALLS));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.LBL));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.JMP));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.CJ_));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PROGRAM_CCJMP));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.RET));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.FEND));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.CALL_FUNC));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PROGRAM_RT_DLL));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PROGRAM_RT_COM));
                STARTJMP.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PROGRAM_RT_VIEW));
            }
            while (inputlists.Count() <= STARTJMPIX) inputlists.Add(new object[0]);
            // The padding loop adds one placeholder and this line replaces it, leaving Count 3.
            inputlists[STARTJMPIX] = STARTJMP;
            // Slot 3 holds 18 LadUnitType entries. It repeats LD, LDI and SET from slot 0 and adds
            // the boolean gates, pulse, invert and bit on/off units.
            IList BOOL = new List<object>();
            int BOOLIX = 3;
            {
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.LD));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.LDI));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BOOL_NEG));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.SET));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PLS));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.PLF));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.OUT));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BoolAnd));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BoolOr));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BoolXor));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BOOL_NAND));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BOOL_NOR));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BoolXnor));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BOOL_MINUS));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BOOL_PLUS));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.INV));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BOOL_BIT_ON));
                BOOL.Add(Core.Programs.Ladders.LadUnitType.Get(Common.Programs.Ladders.Enum_ILadUnitType.BOOL_BIT_OFF));
            }
            while (inputlists.Count() <= BOOLIX) inputlists.Add(new object[0]);
            // The padding loop adds one placeholder and this line replaces it, leaving Count 4.
            inputlists[BOOLIX] = BOOL;
            IList DRAW = new List<object>();
            int DRAWIX = 4;
            {
                // This slot follows LadUnitOutline.List in its own order, minus NULL. New
                // outlines appear here without changes to this method.
                foreach (var k in Core.Programs.Ladders.LadUnitOutline.List)
                {
                    // k.E is compared with the NULL outline value, so that outline never becomes a
                    // selectable drawing entry.
                    if (k.E == Common.Programs.Ladders.Enum_ILadUnitOutline.NULL) continue;
                    DRAW.Add(k);
                }

            }
            while (inputlists.Count() <= DRAWIX) inputlists.Add(new object[0]);
            // The padding loop adds one placeholder and this line replaces it, leaving Count 5.
            inputlists[DRAWIX] = DRAW;
            // Slot 5 is a real, growable List<object> that receives no entries here, so anything
            // reading this slot sees zero items. An object[] placeholder is fixed-size, so calling
            // Add on it would throw NotSupportedException.
            IList OBJ = new List<object>();
            int OBJIX = 5;
            {
            }
            while (inputlists.Count() <= OBJIX) inputlists.Add(new object[0]);
            // After this line inputlists always has exactly six entries, and none of them is a
            // padding placeholder.
            inputlists[OBJIX] = OBJ;
        }

        /// <summary>
        /// lad line入力初期化
        /// </summary>
        protected void InitializeLine()
        {
        }

        /// <summary>
        /// val box入力初期化
        /// </summary>
        protected void InitializeValBox()
        {
        }

        /// <summary>
        /// title box入力初期化
        /// </summary>
        protected void InitializeTitleBox()
        {
        }

        /// <summary>
        /// 編集メニュー初期化
        /// </summary>
        protected void InitializeEditMenu()
        {
            editmenu = new System.Windows.Controls.ContextMenu();
            // Cut, copy, paste, paste-from-bank and delete come first, each as a plain MenuItem
            // that only carries its command.
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.UnitCut) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.UnitCopy) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.UnitPaste) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_PasteBank) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.UnitDelete) });
            {
                // The parent item of this submenu also carries a command. WPF ties a MenuItem's
                // enabled state to its command's CanExecute, so the whole insert group can be
                // greyed out through that one command.
                var _mg_insert = new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pM_Insert) };
                // The insert submenu offers columns before/after, units next/prior, rows
                // before/after, a branch and a plain row, in that order.
                _mg_insert.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.InsertColumnAfter) });
                _mg_insert.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.InsertColumnBefore) });
                _mg_insert.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_InsertNext) });
                _mg_insert.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_InsertPrior) });
                _mg_insert.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.InsertRowBefore) });
                _mg_insert.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.InsertRowAfter) });
                _mg_insert.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.InsertBranch) });
                _mg_insert.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.InsertRow) });
                editmenu.Items.Add(_mg_insert);
            }
            // This separator splits the clipboard and insert group from the output, comment and
            // conversion items below.
            editmenu.Items.Add(new System.Windows.Controls.Separator());
            {
                // The output submenu holds OUT insertion and the output buckle/break commands,
                // which are separate from the link buckle/break shortcuts set up in
                // InitializeInputBindings.
                var _mg_output = new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_InsertOutput) };
                _mg_output.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.InsertOUT) });
                _mg_output.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLOutput_Buckle) });
                _mg_output.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLOutput_Break) });
                editmenu.Items.Add(_mg_output);
            }
            {
                // The comment submenu groups the plain comment, the link alias comment and the
                // note under the unit-comment edit command.
                var _mg_comment = new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.CMD_LAD_EDIT_UNIT_COMMENT) };
                _mg_comment.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.Comment) });
                _mg_comment.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLLink_AliasComment) });
                _mg_comment.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.Note) });
                editmenu.Items.Add(_mg_comment);
            }
            // This item sits at top level, between the comment submenu and the open-AND submenu.
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_ConverNocToNot) });
            {
                var _mg_open_and = new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_ConvertOpenAndLoadOperator) };
                _mg_open_and.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_ANDUnitToggleDescend) });
                _mg_open_and.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_ANDUnitToggleSafety) });
                editmenu.Items.Add(_mg_open_and);
            }
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_ANDUnitIsolated) });
            // This second separator starts the group for the error state, optimization, link,
            // arrangement and argument commands.
            editmenu.Items.Add(new System.Windows.Controls.Separator());
            {
                // The error submenu offers the fix, no-fix and ignore choices under the
                // toggle-error parent command.
                var _mg_drawer = new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_ToggleError) };
                _mg_drawer.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_FixError) });
                _mg_drawer.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_NoFixError) });
                _mg_drawer.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_IgnoreError) });
                editmenu.Items.Add(_mg_drawer);
            }
            {
                // The optimization submenu offers use, no-use and allow under the
                // toggle-optimization parent command.
                var _mg_opt = new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_ToggleOptimization) };
                _mg_opt.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_UseOptimization) });
                _mg_opt.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_NoUseOptimization) });
                _mg_opt.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_AllowOptimization) });
                editmenu.Items.Add(_mg_opt);
            }
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_ToggleLink) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_Arrange) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_Select) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_Duplicate) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_RebindArgs) });
            editmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLUnit_ToggleDescend) });
            // Only the edit menu is made the view's ContextMenu here; the monitor, argument-text
            // and FBD argument menus stay in their fields.
            this.ContextMenu = editmenu;
        }

        /// <summary>
        /// モニターメニュー初期化
        /// </summary>
        protected void InitializeMonitorMenu()
        {
            // The monitor menu is stored in a field and is not attached by this method. It puts
            // watch toggling and settings above a separator, with the monitor-edit start, cancel,
            // reflection and toggle commands below it.
            monitormenu = new System.Windows.Controls.ContextMenu();
            monitormenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.Monitoring_WatchingToggle) });
            monitormenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.Monitoring_SettingWatching) });
            monitormenu.Items.Add(new System.Windows.Controls.Separator());
            monitormenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.LadderEditView_MonitorEditStart) });
            monitormenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.LadderEditView_MonitorEditCancel) });
            monitormenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.LadderEditView_MonitorEditReflection) });
            monitormenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.LadderEditView_MonitorEditToggle) });
        }

        /// <summary>
        /// 引数テキストメニュー初期化
        /// </summary>
        protected void InitializeArgTextMenu()
        {
            // The argument-text menu uses two separators to form three groups: isolation and pin
            // commands, then ignore/fix/no-fix, then the two find commands. It is stored in a
            // field and not attached here.
            argtextmenu = new System.Windows.Controls.ContextMenu();
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLArg_CurrentIsolated) });
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLArg_CurrentIsolatedF) });
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLArg_ArgTextPin) });
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLArg_ArgTextPinSave) });
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLArg_ArgTextComIsolated) });
            argtextmenu.Items.Add(new System.Windows.Controls.Separator());
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLArg_ArgTextIgnore) });
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLArg_ArgTextFix) });
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLArg_ArgTextNoFix) });
            argtextmenu.Items.Add(new System.Windows.Controls.Separator());
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLRules_GCodeFindArg) });
            argtextmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLRules_GCodeFindElement) });
        }

        /// <summary>
        /// FBD引数メニュー初期化
        /// </summary>
        protected void InitializeFbdArgMenu()
        {
            // The FBD argument menu repeats most of the FBD shortcut commands from
            // InitializeInputBindings in menu form. It ends with the same two find commands as the
            // argument-text menu.
            fbdargmenu = new System.Windows.Controls.ContextMenu();
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_ANDClose) });
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFLink_ANDClose) });
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFLink_OUTUnit) });
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_OUTUnit) });
            fbdargmenu.Items.Add(new System.Windows.Controls.Separator());
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.FbdInsertOr) });
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_OROpenClose) });
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pFUnit_Math) });
            fbdargmenu.Items.Add(new System.Windows.Controls.Separator());
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLRules_GCodeFindArg) });
            fbdargmenu.Items.Add(new System.Windows.Controls.MenuItem() { Command = Common.App.MC.GetCommand(Enum_MUICommand.pLRules_GCodeFindElement) });
        }
    }
}
