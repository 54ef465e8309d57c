/*
 * Connects this ladder view to WPF command routing. InitializeCommands adds one CommandBinding per
 * command to the control's own CommandBindings collection. It starts with the built-in
 * ApplicationCommands for undo, redo, clipboard, delete and select-all, then adds the application
 * commands that Common.App.MC.GetCommand returns for each Enum_MUICommand value. Every binding
 * uses the same CommandBinding_Executed and CommandBinding_CanExecute pair, so those two handlers
 * must tell commands apart by the Command carried in their event arguments. A binding here only
 * answers requests whose route passes through this control, for example while keyboard focus is
 * inside it.
 */
using Draverio.Common.Programs.GXWorks3;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.GXWorks3
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using Draverio.Common.Programs.GXWorks3;
    /// <summary>
    /// GXW3LadView.xaml 的交互逻辑
    /// </summary>
    public partial class GXW3LadView : UserControl, IGXW3LadView
    {
        /// <summary>
        /// Commands raised inside the view find no binding on this control until this method has
        /// run, so they keep bubbling to ancestors, and a source with no handler anywhere on its
        /// route shows as disabled. Each call appends a new set of bindings to the collection and
        /// does not replace existing ones.
        /// </summary>
        protected void InitializeCommands()
        {
            // WPF attaches standard key gestures such as Ctrl+Z, Ctrl+Y, Ctrl+X, Ctrl+C and Ctrl+V
            // to these built-in commands, so pressing those keys while focus is in the view routes
            // the request to the shared handlers below.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, CommandBinding_Executed, CommandBinding_CanExecute));
            // Ctrl+A reaches this binding only if no element nearer the focus on the route has
            // already handled SelectAll.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, CommandBinding_Executed, CommandBinding_CanExecute));

            // From here on, each command object comes from GetCommand rather than the WPF
            // built-ins. WPF matches a binding by the command object itself, so a menu item,
            // toolbar button or gesture elsewhere reaches these handlers only if it holds the same
            // object that GetCommand returned for that enum value.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.GXW3_GotoStep), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.JumpToLabel), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Goto), CommandBinding_Executed, CommandBinding_CanExecute));
            // The element-insert commands run from InsertLD down to InsertMEF, plain and edge
            // variants alike. Because they all share one Executed handler, the element each
            // inserts is decided inside that handler from the command it receives, not by anything
            // in these lines.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertLD), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertLDI), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Or), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Ori), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertOUT), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertLDP), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertLDF), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Orp), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Orf), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Ldpi), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Ldfi), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Orpi), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Orfi), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Andp), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Andf), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Andpi), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Andfi), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertMEP), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertINV), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertMEF), CommandBinding_Executed, CommandBinding_CanExecute));
            // Instruction is bound the same way as the fixed-element inserts. Nothing here tells
            // it apart from them, so any different behaviour has to come from the shared handlers.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Instruction), CommandBinding_Executed, CommandBinding_CanExecute));
            // Horizontal and vertical line insert and remove, plus LineDraw, share one CanExecute
            // handler. Any rule about when drawing is allowed at the current cursor must therefore
            // live in that handler.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertHLine), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertVLine), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.DeleteHLine), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.RemoveVLine), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.LineDraw), CommandBinding_Executed, CommandBinding_CanExecute));
            // Comment, Statement, LineDelete, Note and InlineSt reach the same two handlers as the
            // element inserts, so adding another annotation command means adding a binding here
            // and a branch in both handlers.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Comment), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Statement), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.LineDelete), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Note), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InlineSt), CommandBinding_Executed, CommandBinding_CanExecute));
            // Ldnot is bound apart from the other insert commands. The position in this list does
            // not affect how it is dispatched.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Ldnot), CommandBinding_Executed, CommandBinding_CanExecute));
            // ScaleUp, ScaleDown and ZoomReset change only the view. They route exactly like
            // editing commands, so their availability also follows whatever the shared CanExecute
            // handler checks.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ScaleUp), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ScaleDown), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ZoomReset), CommandBinding_Executed, CommandBinding_CanExecute));
            // Row, column, NOP and network insert and remove commands change the grid structure.
            // Whether each one may run at the current position is decided by the shared CanExecute
            // handler.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertRow), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.RemoveRow), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertColumn), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.RemoveColumn), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertNop), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.DeleteNop), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.InsertNetwork), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.RemoveNetwork), CommandBinding_Executed, CommandBinding_CanExecute));
            // GXW3_Inverse, GXW3_PulseSetReset and ChangeDevice are bound on this view, so their
            // route must pass through the control to have any effect.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.GXW3_Inverse), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.GXW3_PulseSetReset), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ChangeDevice), CommandBinding_Executed, CommandBinding_CanExecute));
            // The bindings carry no mode condition of their own. Any rule that disables editing in
            // read or monitor mode has to be applied by the shared CanExecute handler, which
            // answers for every command listed here.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ReadMode), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.WriteMode), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MonitorMode), CommandBinding_Executed, CommandBinding_CanExecute));
            // Search, SearchNext and SearchPrevious are separate command objects. A key gesture on
            // any one of them works only while the routed request passes through this control.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Search), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SearchNext), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SearchPrevious), CommandBinding_Executed, CommandBinding_CanExecute));
            // CrossReference and DeviceList are handled by this view like every other command
            // here, so they need focus or a command target inside it.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CrossReference), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.DeviceList), CommandBinding_Executed, CommandBinding_CanExecute));
            // The four Convert variants each have their own binding even though they share one
            // Executed handler. Which variant runs is read from the command in the event
            // arguments.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Convert), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ConvertAll), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ConvertOnline), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ConvertRebuildAll), CommandBinding_Executed, CommandBinding_CanExecute));
            // Compile and the check commands follow the same dispatch path as the editing
            // commands. When they are enabled depends only on what the shared CanExecute handler
            // returns for each.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Compile), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CheckSyntax), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CheckProgram), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CheckDoubleCoil), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CheckParameter), CommandBinding_Executed, CommandBinding_CanExecute));
            // ShowElementComment and ShowStatement are display commands. They are bound beside the
            // later Show commands but do not depend on them.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ShowElementComment), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ShowStatement), CommandBinding_Executed, CommandBinding_CanExecute));
            // The Move commands shift the cursor one step, and the SelectStatus commands are their
            // selection-changing counterparts. Any arrow-key gestures on these objects fire only
            // when the key event is routed with focus inside this view.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MoveUp), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MoveDown), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MoveLeft), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MoveRight), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SelectStatusUp), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SelectStatusDown), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SelectStatusLeft), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SelectStatusRight), CommandBinding_Executed, CommandBinding_CanExecute));
            // PageUp, PageDown and RowHome finish the navigation set. As routed commands they are
            // handled here only while the request's route passes through this control.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.PageUp), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.PageDown), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.RowHome), CommandBinding_Executed, CommandBinding_CanExecute));
            // ShowNote, ShowDeviceComment, ShowLabelComment and ShowAlias are display commands.
            // Their checked or enabled state in menus comes from the same CanExecute handler as
            // everything else.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ShowNote), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ShowDeviceComment), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ShowLabelComment), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ShowAlias), CommandBinding_Executed, CommandBinding_CanExecute));
            // Monitor, MonitorStop and the Force commands act on live device state, yet they get
            // no special routing. Whether they may run, for example only while monitoring, depends
            // entirely on the shared CanExecute handler.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Monitor), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MonitorStop), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ForceOn), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ForceOff), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ForceToggle), CommandBinding_Executed, CommandBinding_CanExecute));
            // GXW3_ChangeValue sits with the force commands, and its availability is decided the
            // same way.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.GXW3_ChangeValue), CommandBinding_Executed, CommandBinding_CanExecute));
            // Upload, Download and ProjectCompareFromUpload are bound on this view, so they are
            // available from it only while a request's route passes through the control.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Upload), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Download), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ProjectCompareFromUpload), CommandBinding_Executed, CommandBinding_CanExecute));
            // The collapse and expand commands route like the rest, so collapsing applies to
            // whichever view holds focus when the command is raised.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Collapse), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Expand), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CollapseAll), CommandBinding_Executed, CommandBinding_CanExecute));
            // CtxMenu_Properties is bound here among the layout commands. The command object
            // matches whichever source raises it from the context menu or elsewhere.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CtxMenu_Properties), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.ExpandAll), CommandBinding_Executed, CommandBinding_CanExecute));
            // BookLabelChange and BookLabelNext are bookmark-style commands. Like every other
            // binding here, their behaviour lives in the shared handler pair.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.BookLabelChange), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.BookLabelNext), CommandBinding_Executed, CommandBinding_CanExecute));
            // Binding file-level commands on the view lets the view act on them while focus is
            // inside it. WPF marks an Executed request handled once a binding's handler has run,
            // so an ancestor that binds the same command does not run it as well.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Save), CommandBinding_Executed, CommandBinding_CanExecute));
            // WPF asks the binding's CanExecute handler before it calls Executed, so a command
            // that the shared handler reports as unavailable is never executed through this
            // binding.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.Print), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.SaveAs), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.CtxMenu_Properties), CommandBinding_Executed, CommandBinding_CanExecute));
            // MCRefresh is the last binding added. Like every other entry here, it runs only
            // through the shared handlers once this method has been called.
            CommandBindings.Add(new CommandBinding(Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MCRefresh), CommandBinding_Executed, CommandBinding_CanExecute));
        }
    }
}
