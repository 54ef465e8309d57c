/*
 * Registers this ladder view's command bindings, tying editing, file, ladder input, history,
 * display, write/read, monitor, navigation, print and program commands to one shared pair of
 * handlers, CommandBinding_Executed and CommandBinding_CanExecute. Those handlers receive every
 * bound command, so they must tell commands apart by the command carried in their event arguments.
 * Built-in ApplicationCommands are bound as they are, while the rest are fetched from
 * App.MC.GetCommand by Enum_MUICommand value. InitializeCommands adds to this.CommandBindings
 * without clearing it first, and when App.MC.IsHelpOnly is set it adds none of them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.UI.Windows;
using Draverio.Common.UI;



namespace Draverio.View.Programs.Ladders
{
	/// <summary>
	/// LadView.xaml の相互作用ロジック
	/// </summary>
	public partial class LadView : UserControl, ILadView, IMonitorViewport
	{
		#region UI操作用コマンド
		/// <summary>
		/// コマンドを初期化します。
		/// </summary>
		protected void InitializeCommands()
		{
			// In help-only mode none of the bindings below are added; WPF reports CanExecute as
			// false for a routed command that finds no binding along its route, so menu items and
			// shortcuts aimed at this view stay disabled unless an ancestor element binds the same
			// command.
			if (App.MC.IsHelpOnly)
			{
                // Returning here also means App.MC.GetCommand is not called at all in help-only
                // mode.
                return;
			}

			// 編集系コマンド。
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, CommandBinding_Executed, CommandBinding_CanExecute));
			// These built-in commands travel from the focused element upward, so they reach this
			// view's handlers only while focus lies inside the view or the view is the command
			// target; their default key gestures come with the ApplicationCommands objects and
			// need no separate input bindings.
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, CommandBinding_Executed, CommandBinding_CanExecute));
            // Find and Replace come from the application's own command table rather than from
            // ApplicationCommands, so a binding here fires only when the invoking menu item or key
            // raises the same command object that GetCommand hands back.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Find), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Replace), CommandBinding_Executed, CommandBinding_CanExecute));

            // ファイル。
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.OPEN_MNT), CommandBinding_Executed, CommandBinding_CanExecute));
			// Each open and save command is bound on its own, so CanExecute is asked about each
			// one separately and one of them can be disabled while another stays available.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SAVE_MNT), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.OPEN_MXL), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SAVE_MXL), CommandBinding_Executed, CommandBinding_CanExecute));

            // 編集。
            // 規定値。
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertLD), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertOUT), CommandBinding_Executed, CommandBinding_CanExecute));
            // Every input command shares the two handlers with all other bindings; which element
            // is inserted is decided inside CommandBinding_Executed from the command it receives,
            // not by anything in the binding itself.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CMD_LAD_CREATEUNIT_BOX), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_FUNMOD), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertOUT), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_MOD), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_U), CommandBinding_Executed, CommandBinding_CanExecute));
            // 拡張。
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_CONTACTEX), CommandBinding_Executed, CommandBinding_CanExecute));
            // The extended input commands are bound alongside the default ones rather than
            // replacing them, so both sets stay active together and can be raised from the same
            // view.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_OUTPUTEX), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_FUNEX), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_FUNMODEX), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_COILEX), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_MODEX), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_UEX), CommandBinding_Executed, CommandBinding_CanExecute));
            // 基本式記号。
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_CONTACTONLY), CommandBinding_Executed, CommandBinding_CanExecute));
            // The basic symbol commands below sit in the same collection as the structural edits
            // that follow them, and all of them are routed through the same handler pair as the
            // rest.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_COILONLY), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_SQUARE), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_RECT), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_TRUE), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_EPSILON), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_LAD_CONNECTOR), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.INPUT_TEXTBOX), CommandBinding_Executed, CommandBinding_CanExecute));
            // Line commands come as separate insert and remove commands for horizontal and
            // vertical lines, so each can be enabled or disabled on its own by the shared
            // CanExecute handler.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertHLine), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertVLine), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.DeleteHLine), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.RemoveVLine), CommandBinding_Executed, CommandBinding_CanExecute));
            // Row, column and network commands change the layout of the ladder grid; like every
            // command here, whether they are currently allowed is left entirely to
            // CommandBinding_CanExecute.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertRow), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.RemoveRow), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertNetwork), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertColumn), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.RemoveColumn), CommandBinding_Executed, CommandBinding_CanExecute));
            // Editing a unit comment is bound together with the layout commands, so it follows the
            // same focus rules: it only reaches this view while focus is inside it.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CMD_LAD_EDIT_UNIT_COMMENT), CommandBinding_Executed, CommandBinding_CanExecute));

			// Undo/Redo。
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Undo), CommandBinding_Executed, CommandBinding_CanExecute));
			// The application's own Undo and Redo are bound in addition to
			// ApplicationCommands.Undo and Redo above; they are different command objects, so
			// whichever one a menu or gesture raises, the shared handlers receive it and decide
			// what to do with it.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Redo), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.LAD_HISTORY), CommandBinding_Executed, CommandBinding_CanExecute));

            // オブジェクト
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.LAD_OBJKEYS), CommandBinding_Executed, CommandBinding_CanExecute));
			// Search-and-replace over object keys is bound next to the plain search command so
			// that both reach the same handlers through the view.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.LAD_OBJKEYSREPLACE), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.ANALYSIS_CONTACT), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.ANALYSIS_OUTPUT), CommandBinding_Executed, CommandBinding_CanExecute));
			// Expanding and collapsing text boxes is split into single and all variants, giving
			// four commands whose availability the shared CanExecute handler can judge one by one.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.EXPAND_TEXTBOX), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.COLLAPS_TEXTBOX), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.EXPAND_ALL_TEXTBOX), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.COLLAPS_ALL_TEXTBOX), CommandBinding_Executed, CommandBinding_CanExecute));
			// Show and hide are bound as separate commands instead of one toggle, so CanExecute
			// can enable just one of each pair when the current state calls for it.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SHOW_COMMENT), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.HIDE_COMMENT), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.ShowStatement), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.HIDE_STATEMENT), CommandBinding_Executed, CommandBinding_CanExecute));
			// Zoom in and zoom out are separate bindings, so CanExecute can disable one direction
			// at a limit while the other stays usable.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.ZOOM_IN), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.ZOOM_OUT), CommandBinding_Executed, CommandBinding_CanExecute));

            // 書き込みコマンド。
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.WRITE_ALL_PROGRAM), CommandBinding_Executed, CommandBinding_CanExecute));
            // The write, read and verify commands are bound on the view itself, so they are
            // handled here only while the routed command passes through this control.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Download), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.READ_ALL_PROGRAM), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Upload), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.VERIFY_PROGRAM), CommandBinding_Executed, CommandBinding_CanExecute));

            // モニタ系。
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Monitor), CommandBinding_Executed, CommandBinding_CanExecute));
			// The monitor commands are handled by the same two handlers as editing, so
			// CommandBinding_CanExecute decides, command by command, which editing and monitor
			// actions are allowed at a given moment.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.START_MONITOR_VIDEO), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.MonitorStop), CommandBinding_Executed, CommandBinding_CanExecute));
			// The X and Y placement commands and their directional variants each get their own
			// binding, so a key gesture tied to any one of them reaches the handlers without help
			// from the others.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PUT_MONITORX), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PUT_MONITORY), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.HOME_MONITORY), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.END_MONITORY), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UP_MONITORY), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.DOWN_MONITORY), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PUT_MONITORX_LEFT), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PUT_MONITORX_RIGHT), CommandBinding_Executed, CommandBinding_CanExecute));
			// The jump commands move within the ladder by top, bottom, line, step or label; all of
			// them are routed through this view like the rest.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.GOTO_TOP), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.GOTO_BOTTOM), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.GOTO_LINE), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.GOTO_STEP), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.GOTO_LABEL), CommandBinding_Executed, CommandBinding_CanExecute));
			// Page, block and selection stepping are bound in previous and next pairs, letting
			// CanExecute disable one direction at an end while keeping the other.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PREV_PAGE), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.NEXT_PAGE), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PREV_BLOCK), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.NEXT_BLOCK), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PREV_SELECTION), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.NEXT_SELECTION), CommandBinding_Executed, CommandBinding_CanExecute));
            // These four commands sit apart from HOME_MONITORY, END_MONITORY, UP_MONITORY and
            // DOWN_MONITORY above and are separate command objects, so a gesture raising either
            // set reaches the shared handlers on its own binding.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.HOME_MONITORY_HOME), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.END_MONITORY_END), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.UP_MONITORY_UP), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.DOWN_MONITORY_DOWN), CommandBinding_Executed, CommandBinding_CanExecute));

			// システム操作コマンド。
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Print), CommandBinding_Executed, CommandBinding_CanExecute));
			// The print, print-area, print-setting and preview commands are separate bindings, so
			// each can be turned on or off independently.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PROGRAM_PRINTRECT), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PROGRAM_PRINT_SETTING), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PrintPreview), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PROGRAM_EXPORT_IMAGE), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.PROGRAM_EXPORT_CSV), CommandBinding_Executed, CommandBinding_CanExecute));
            // Closing the program and opening its properties go through this view as well, so they
            // only reach these handlers while focus is inside it or the view is the command
            // target.
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CLOSE_PROGRAM), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.OPEN_PROGRAM_PROPERTY), CommandBinding_Executed, CommandBinding_CanExecute));
			// Compile, check and the two convert commands all go through the shared handlers, so
			// any condition that should block them must be tested in CommandBinding_CanExecute,
			// since the binding itself adds none.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Compile), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CheckProgram), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Convert), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.ConvertAll), CommandBinding_Executed, CommandBinding_CanExecute));
			// The two copy commands give image and text forms of the program and are separate from
			// ApplicationCommands.Copy bound earlier, so plain copy and these copies reach the
			// handlers as different commands.
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.COPY_PROGRAM_IMAGE), CommandBinding_Executed, CommandBinding_CanExecute));
			this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.COPY_PROGRAM_TEXT), CommandBinding_Executed, CommandBinding_CanExecute));
		}
		#endregion
	}
}
