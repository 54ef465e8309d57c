/*
 * Wires the main window's commands, dock layouts, value-list accessors and keyboard focus. Every
 * CommandBinding added here uses CommandBinding_CanExecute and CommandBinding_Executed. The
 * Executed handler asks GetFocusView and DetermineTargetCommand for a focus-specific variant, then
 * hands either that variant or the original command to App.MC. InitializeDock fills the dock slot
 * list and the per-mode layout lists (dockstatus, ext_dockstatus) that UpdateDock later picks
 * from, so UpdateDock does nothing until InitializeDock has run. The value-list members read tabs
 * and selections from the valelem, valinit, valmoni, ladargs and maintab controls, and Focus maps
 * a focus target to one of those controls.
 */
#region Includes

using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Mains;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.Focus;
using Draverio.Common.UI.Windows;
using Draverio.Dialogs;
using Draverio.Dock;
using Draverio.Extensions.Interfaces;
using Draverio.Startup;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Draverio.View.CAD;
using Draverio.Common.Programs.Values;
using System.Windows.Controls;
using Draverio.Core;
using Draverio.UDVs;
using Draverio.Translators;
using Draverio.View.CodeSys;
using Draverio.View.Mains.Windows;
using Draverio.View.Mains.ValLists;
using Draverio.Common.Compares;
using Draverio.View.GXWorks3;
using Draverio.View.MotionControls;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Programs.Values;
using Draverio.View.Mains.ValLists.ValElems;
using Draverio.View.Mains.ValLists.ValInits;
using Draverio.View.Mains.ValLists.ValMonis;
using Draverio.Common.Mains.ValLists.ValPaths;
using Draverio.View.Mains.ValLists.ValPaths;
using Draverio.Core.MotionControls;
using Draverio.View.Mains;
using Draverio.Core.Programs.Ladders.LadExs;

#endregion Includes

namespace Draverio
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        #region Methods

        /// <summary>
        /// Rebuilds the window caption from the open project, if any, and the application name.
        /// </summary>
        protected void UpdateTitle()
        {
            if (this.Project != null)
            {
                // With a project named "Line1" the caption becomes "Line1 - " followed by
                // App.Name. The project name always comes first.
                this.Title = string.Format("{0} - {1}",
                    this.Project.Name,
                    App.Name
                );
            }
            else
            {
                // With no project open, only the application name is shown, so closing a project
                // also resets the caption.
                this.Title = App.Name;
            }
        }

        /// <summary>
        /// 绑定该软件定义的命令
        /// </summary>
        private void InitializeCommands()
        {
            // 注册 MUICommands
            foreach ( var cmd in App.MC.GetCommands() ) {
                // Each command from App.MC gets a binding to the same two handlers, so its enabled
                // state and its execution both go through App.MC.
                var binding = new CommandBinding( cmd, this.CommandBinding_Executed, this.CommandBinding_CanExecute );
                // Adding to this.CommandBindings lets routed invocations from any element inside
                // the window reach these handlers.
                this.CommandBindings.Add( binding );
            }
            // Hot keys: a key that reaches the window unhandled runs the first enabled command whose
            // gestures (Key.xml, the settings' key page) match it, so a changed key counts at once.
            this.KeyDown += ( sender, e ) => {
                // GetCommands is queried on every key press rather than cached. The FirstOrDefault
                // predicate skips commands that match the key but report CanExecute false, so a
                // disabled command never blocks a later enabled one with the same gesture.
                var hit = App.MC.GetCommands().Where( cmd => cmd.InputGestures.Cast<InputGesture>().Any( gesture => gesture.Matches( this, e ) ) ).FirstOrDefault( cmd => cmd.CanExecute( null ) );
                // Setting Handled stops the key from routing further once a command has run. A key
                // with no enabled match is left unhandled.
                if ( hit != null ) { hit.Execute( null ); e.Handled = true; }
            };
            // 注册 ApplicationCommands
            this.CommandBindings.Add( new CommandBinding ( ApplicationCommands.New, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            // The standard WPF application commands share the same handlers. Their enabled state
            // and action are therefore also decided by App.MC, not by WPF's defaults.
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Open, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Save, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.SaveAs, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Close, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Undo, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Redo, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Copy, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Cut, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Paste, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Delete, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Find, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Replace, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.Print, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.PrintPreview, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.CancelPrint, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            // SelectAll is the last standard command bound. Any standard command not listed here
            // gets no binding on this window.
            this.CommandBindings.Add( new CommandBinding( ApplicationCommands.SelectAll, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            // 注册其他的命令
            this.CommandBindings.Add( new CommandBinding( Draverio.View.Mains.Windows.Scales.ScaleBar.ScaleUp, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
            // Both scale-bar commands are routed through the same handlers as every other command,
            // so CanExecute for them is also answered by App.MC.
            this.CommandBindings.Add( new CommandBinding( Draverio.View.Mains.Windows.Scales.ScaleBar.ScaleDown, this.CommandBinding_Executed, this.CommandBinding_CanExecute ) );
        }
        /// <summary>
        /// Lets other code register an extra command after startup, with the same CanExecute and
        /// Executed handlers as the ones bound in InitializeCommands.
        /// </summary>
        public void BindingCommand( ICommand command )
        {
            var binding = new CommandBinding( command, this.CommandBinding_Executed, this.CommandBinding_CanExecute );
            // Calling this twice for one command adds two bindings. WPF consults bindings in
            // collection order.
            this.CommandBindings.Add( binding );
        }
        /// <summary>
        /// 询问CanExecute
        /// </summary>
        private void CommandBinding_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // The sender and the focused element play no part here: the answer depends only on the
            // command, as judged by App.MC.
            e.CanExecute = App.MC.CanExecute( e.Command );
        }
        /// <summary>
        /// 当调用此命令时
        /// </summary>
        private void CommandBinding_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Resolution uses the current focus at the moment of execution. For example, Delete
            // while the initial-value list has focus becomes ValInitItemRemove.
            var target = this.DetermineTargetCommand( this.GetFocusView(), MCommand.Get( e.Command ) );
            // When a focus-specific variant exists, it replaces the original command entirely and
            // the original is not executed.
            if ( target != Draverio.Common.UI.Enum_MUICommand.None ) {
                App.MC.Execute( target );
            } else {
                // Otherwise the original routed command is passed to App.MC unchanged, as happens
                // for Save or for any command while nothing relevant has focus.
                App.MC.Execute( e.Command );
            }
        }

        internal bool CanExecute( ICommand cmd )
        {
            MCommand.Get( cmd );
            return false;
        }

        /// <summary>
        /// Handles the focus-specific add commands for the three value lists and the
        /// ladder-argument add/remove commands. Any other command falls through the switch and does
        /// nothing.
        /// </summary>
        internal void Execute( ICommand cmd )
        {
            // If MCommand.Get returns null, the null-conditional makes the switch value null, so
            // no case matches and the method does nothing.
            switch ( MCommand.Get( cmd )?.E ) {
                case Enum_MUICommand.ValElemItemAdd: {
                        var tab = this.GetValElemTabItem();
                        // With no tab selected in the element list there is nothing to insert
                        // into, so the command is ignored silently.
                        if ( tab == null ) break;
                        // The Base tab rejects insertion. The user is told why through ShowUnder,
                        // and the list is left unchanged.
                        if ( tab.E == Enum_ValElemTabItem.Base ) {
                            this.ShowUnder( Draverio.Common.Properties.Resources.Message_InsertNewItemInBaseElemList );
                            return;
                        }
                        // Insertion happens at the selected row, so the new item appears above the
                        // current selection.
                        var index = this.valelem.GetSelectedIndex();
                        // An insert only happens when the selected row lies within OldList. For
                        // example, with 5 items and row 2 selected, InsertAt(2) runs; with row 5
                        // or -1 selected, nothing is inserted.
                        if ( index >= 0 && index < tab.OldList.Count ) tab.InsertAt( index );
                        // Scrolling runs for any non-negative index, even when the guard above
                        // skipped the insert, so the selected row is always brought into view.
                        if ( index >= 0 ) this.valelem.SelectIntoView( index );
                        break;
                    }
                case Enum_MUICommand.ValInitItemAdd: {
                        var tab = this.GetValInitTabItem();
                        if ( tab == null ) break;
                        var index = this.valinit.GetSelectedIndex();
                        // Same bounds rule as the element list. The initial-value list has no
                        // Base-tab restriction, so any selected tab accepts the insert.
                        if ( index >= 0 && index < tab.OldList.Count ) tab.InsertAt( index );
                        if ( index >= 0 ) this.valinit.SelectIntoView( index );
                        break;
                    }
                case Enum_MUICommand.ValMoniItemAdd: {
                        var tab = this.GetValMoniTabItem();
                        if ( tab == null ) break;
                        var index = this.valmoni.GetSelectedIndex();
                        // Same bounds rule again, applied to the monitor list's selected tab and
                        // OldList.
                        if ( index >= 0 && index < tab.OldList.Count ) tab.InsertAt( index );
                        if ( index >= 0 ) this.valmoni.SelectIntoView( index );
                        break;
                    }
                case Enum_MUICommand.LadArgAdd:
                    // Creation is delegated to the ladder-argument view, which decides where the
                    // new argument goes.
                    this.ladargs.Create();
                    break;
                case Enum_MUICommand.LadArgRemove:
                    // Only the currently selected arguments are removed. With nothing selected,
                    // what happens is left to RemoveSelection.
                    this.ladargs.RemoveSelection();
                    break;
            }
        }

        /// <summary>
        /// Maps a generic command to the variant for the focused view. None means "no
        /// focus-specific variant", and the caller then executes the generic command. The
        /// initial-value list has no OVERWRITE, the ladder network accepts only ADD and REMOVE, and
        /// the device-memory compare view accepts only NEXT.
        /// </summary>
        internal Enum_MUICommand DetermineTargetCommand( Enum_GlobalFocusTarget FocusTargetWindow, IMCommand Mcommand )
        {
            // Checked first so that an unfocused state never reads Mcommand. A command without a
            // program wrapper (MCommand.Get gives null, e.g. the scale bar's) has no variant either.
            if ( FocusTargetWindow == Enum_GlobalFocusTarget.None || Mcommand == null ) return Enum_MUICommand.None;

            // Each focus target has its own inner switch. A command not listed under its target
            // returns None, so the caller falls back to the generic command.
            switch ( FocusTargetWindow ) {
                case Enum_GlobalFocusTarget.ValElem: switch ( Mcommand.E ) {
                        case Enum_MUICommand.ItemAdd: return Enum_MUICommand.ValElemItemAdd;
                        // ItemAdd and DataGrid_Insert are treated alike here: both produce the
                        // same list add, handled by Execute above.
                        case Enum_MUICommand.DataGrid_Insert: return Enum_MUICommand.ValElemItemAdd;
                        case Enum_MUICommand.OVERWRITE: return Enum_MUICommand.ELEM_OVERWRITE;
                        // All four delete-style commands collapse into one list removal, so the
                        // Delete key, the context menu and the Remove button act the same in the
                        // element list.
                        case Enum_MUICommand.Remove: case Enum_MUICommand.Delete: case Enum_MUICommand.CtxMenu_Delete:
                        case Enum_MUICommand.ItemRemove: return Enum_MUICommand.ValElemItemRemove;
                        case Enum_MUICommand.Goto: return Enum_MUICommand.ELEM_GOTO;
                        case Enum_MUICommand.GOBACK: return Enum_MUICommand.ELEM_GOBACK;
                        case Enum_MUICommand.SHOWUSAGE: return Enum_MUICommand.ELEM_SHOWUSAGE;
                        default: return Enum_MUICommand.None;
                    }
                // The initial-value list maps the same commands as the element list except
                // OVERWRITE. OVERWRITE here returns None and runs as the generic command.
                case Enum_GlobalFocusTarget.ValInit: switch ( Mcommand.E ) {
                        case Enum_MUICommand.ItemAdd: return Enum_MUICommand.ValInitItemAdd;
                        case Enum_MUICommand.DataGrid_Insert: return Enum_MUICommand.ValInitItemAdd;
                        case Enum_MUICommand.Remove: case Enum_MUICommand.Delete: case Enum_MUICommand.CtxMenu_Delete:
                        case Enum_MUICommand.ItemRemove: return Enum_MUICommand.ValInitItemRemove;
                        case Enum_MUICommand.Goto: return Enum_MUICommand.INIT_GOTO;
                        case Enum_MUICommand.GOBACK: return Enum_MUICommand.INIT_GOBACK;
                        case Enum_MUICommand.SHOWUSAGE: return Enum_MUICommand.INIT_SHOWUSAGE;
                        default: return Enum_MUICommand.None;
                    }
                case Enum_GlobalFocusTarget.ValMoni: switch ( Mcommand.E ) {
                        case Enum_MUICommand.ItemAdd: return Enum_MUICommand.ValMoniItemAdd;
                        case Enum_MUICommand.DataGrid_Insert: return Enum_MUICommand.ValMoniItemAdd;
                        case Enum_MUICommand.OVERWRITE: return Enum_MUICommand.MONI_OVERWRITE;
                        case Enum_MUICommand.Remove: case Enum_MUICommand.Delete: case Enum_MUICommand.CtxMenu_Delete:
                        case Enum_MUICommand.ItemRemove: return Enum_MUICommand.ValMoniItemRemove;
                        case Enum_MUICommand.Goto: return Enum_MUICommand.MONI_GOTO;
                        case Enum_MUICommand.GOBACK: return Enum_MUICommand.MONI_GOBACK;
                        case Enum_MUICommand.SHOWUSAGE: return Enum_MUICommand.MONI_SHOWUSAGE;
                        default: return Enum_MUICommand.None;
                    }
                // Modbus and SDOModbus share one mapping. Only the three delete-style commands
                // have a variant; ItemRemove is not among them and stays generic.
                case Enum_GlobalFocusTarget.Modbus:
                case Enum_GlobalFocusTarget.SDOModbus: switch ( Mcommand.E ) {
                        case Enum_MUICommand.Remove: case Enum_MUICommand.Delete: case Enum_MUICommand.CtxMenu_Delete: return Enum_MUICommand.ModbusItemRemove;
                        default: return Enum_MUICommand.None;
                    }
                case Enum_GlobalFocusTarget.ProjTree: switch ( Mcommand.E ) {
                        // In the project tree, Remove and Delete both become the context-menu
                        // delete, so a key press deletes the same way the menu entry does.
                        // ItemRemove and CtxMenu_Delete themselves stay unchanged.
                        case Enum_MUICommand.Remove: case Enum_MUICommand.Delete: return Enum_MUICommand.CtxMenu_Delete;
                        default: return Enum_MUICommand.None;
                    }
                case Enum_GlobalFocusTarget.LadView: switch ( Mcommand.E ) {
                        // In the ladder view ItemAdd inserts a network and ItemRemove removes one.
                        // A plain Delete returns None and is executed as the generic Delete.
                        case Enum_MUICommand.ItemAdd: return Enum_MUICommand.InsertNetwork;
                        case Enum_MUICommand.ItemRemove: return Enum_MUICommand.RemoveNetwork;
                        default: return Enum_MUICommand.None;
                    }
                case Enum_GlobalFocusTarget.SfcView: switch ( Mcommand.E ) {
                        // The SFC view keeps add and insert apart: ItemAdd adds a block,
                        // DataGrid_Insert inserts one, and MOVE becomes a block move.
                        case Enum_MUICommand.ItemAdd: return Enum_MUICommand.SFCVIEW_ADD_BLOCK;
                        case Enum_MUICommand.DataGrid_Insert: return Enum_MUICommand.SFCVIEW_INSERT_BLOCK;
                        case Enum_MUICommand.ItemRemove: return Enum_MUICommand.SFCVIEW_REMOVE_BLOCK;
                        case Enum_MUICommand.MOVE: return Enum_MUICommand.SFCVIEW_MOVE_BLOCK;
                        default: return Enum_MUICommand.None;
                    }
                case Enum_GlobalFocusTarget.CompareAllDetailDeviceMemory: switch ( Mcommand.E ) {
                        case Enum_MUICommand.ProjectCompareLookingNext: return Enum_MUICommand.ProjectCompareLooking;
                        default: return Enum_MUICommand.None;
                    }
                // Focus targets without a case, such as the menu bar, never have a variant.
                default: return Enum_MUICommand.None;
            }
        }

        /// <summary>
        /// The view whose CommandBindings name a program command, which a menu click or hot key (a
        /// plain ICommand, not routed) never reaches: the focused project tree, else, while no side
        /// view has focus, the UDV editor of the screen being edited; null when neither binds it.
        /// </summary>
        internal IMCommander GetCommandView( IMCommand cmd )
        {
            var focus = this.GetFocusView();
            // At most one entry can be non-null, because the first needs focus on the project tree
            // and the second needs no focus at all; in UDV state the second is the editor's active
            // item, cast to IMCommander.
            var views = new IMCommander[] { focus == Enum_GlobalFocusTarget.ProjTree ? this.projtree : null,
                this.MainViewState == Enum_MainViewState.UDV && focus == Enum_GlobalFocusTarget.None ? App.UDVEditor.ActivedItem as IMCommander : null };
            // Null entries and entries that are not UIElements yield null through the conditional
            // access, and null == true is false, so they are skipped. The result is the first view
            // with a binding whose Command is exactly cmd.
            return views.FirstOrDefault( view => ( view as UIElement )?.CommandBindings.Cast<CommandBinding>().Any( binding => binding.Command == cmd ) == true );
        }

        #endregion Methods

        #region Docks

        /// <summary>
        /// 初始化可以停靠的窗口
        /// </summary>
        public void InitializeDock()
        {
            // 首先将主界面的选项卡对象存储到停靠窗口类中
            var exts = this.Extension;
            // The list is padded with nulls to 64 entries. Each index is a dock id: extension
            // docks below are placed at their own DockID in the same list.
            var items = new List<object>();
            while ( items.Count() < 64 ) items.Add( null );
            // Built-in views take fixed slots 0 to 17 and 20 to 24. Slots 10, 18, 19 and any above
            // 24 stay null unless an extension fills them.
            items[ 0 ] = this.maintab;
            items[ 1 ] = this.projtree;
            items[ 2 ] = this.valelem;
            items[ 3 ] = this.valinit;
            items[ 4 ] = this.valmoni;
            items[ 5 ] = this.errorlist;
            items[ 6 ] = this.breakpoint;
            items[ 7 ] = this.ladargs;
            items[ 8 ] = this.find;
            items[ 9 ] = this.replace;
            items[ 11 ] = this.output;
            items[ 12 ] = this.sfcview;
            items[ 13 ] = this.helptree;
            items[ 20 ] = this.poustree;
            items[ 21 ] = this.csdevicetree;
            items[ 22 ] = this.csvisualtree;
            items[ 23 ] = this.csresourcestree;
            items[ 24 ] = this.cstoolboxtree;
            // Slots 14 to 17 are assigned after 20 to 24, which makes no difference because each
            // slot is set by index.
            items[ 14 ] = this.compare;
            items[ 15 ] = this.iaview;
            items[ 16 ] = this.udvtoolbox;
            items[ 17 ] = this.comdbg;
            // 装入扩展程序的
            if ( exts != null ) {
                // The list is grown with nulls until DockID is a valid index, so a DockID of 70
                // makes the list 71 entries long.
                foreach ( var dock in exts.GetDockAdors() ) {
                    while ( items.Count() <= dock.DockID ) items.Add( null );

                    // Each extension dock is wrapped in an ExtensionDockAdaptor. A DockID equal to
                    // a built-in slot replaces that view; for example, DockID 2 would replace the
                    // element list.
                    items[ dock.DockID ] = new Draverio.View.Mains.Windows.ExtensionDockAdaptor()
                    {
                        Content = dock
                    };
                }
            }

            // 装入到停靠管理器内
            this.widget.DockList = items;
            // 装入所有模式
            this.dockstatus = Enum.GetValues( typeof( Enum_DockStatus ) ).Cast<Enum_DockStatus>().Select( e => new DockStatus( e ) ).ToList();
            // Enum.GetValues returns the values sorted by value, so index n is the n-th
            // Enum_DockStatus value. Indexing up to 11 needs at least 12 enum values, or it
            // throws.
            this.dockstatus[ 0 ].DocFile = string.Format( @"{0}\Xmls\Layout_Home.xml", App.Path );    // 默认状态
            this.dockstatus[ 1 ].DocFile = string.Format( @"{0}\Xmls\Layout_Edit.xml", App.Path );    // 编辑状态
            this.dockstatus[ 2 ].DocFile = string.Format( @"{0}\Xmls\Layout_Sfc.xml", App.Path );     // SFC打开时
            this.dockstatus[ 3 ].DocFile = string.Format( @"{0}\Xmls\Layout_Monitor.xml", App.Path ); // 监控打开时
            this.dockstatus[ 4 ].DocFile = string.Format( @"{0}\Xmls\Layout_Sfc_Monitor.xml", App.Path ); // Sfc监控打开时
            // Each layout file lives under App.Path in the Xmls folder. Indices are filled out of
            // order here, but every index from 0 to 11 gets a file.
            this.dockstatus[ 7 ].DocFile = string.Format( @"{0}\Xmls\Layout_Compare.xml", App.Path ); // 比较界面打开时
            this.dockstatus[ 5 ].DocFile = string.Format( @"{0}\Xmls\Layout_CodeSys_Edit.xml", App.Path ); // CodeSys编辑时
            this.dockstatus[ 6 ].DocFile = string.Format( @"{0}\Xmls\Layout_CodeSys_Monitor.xml", App.Path ); // CodeSys监控打开时
            this.dockstatus[ 8 ].DocFile = string.Format( @"{0}\Xmls\Layout_CAD.xml", App.Path ); // 界面打开时
            this.dockstatus[ 9 ].DocFile = string.Format( @"{0}\Xmls\Layout_UDV.xml", App.Path ); // 界面打开时
            this.dockstatus[ 10 ].DocFile = string.Format( @"{0}\Xmls\Layout_UDV_FullScreen.xml", App.Path ); // 界面打开时

            // Index 11 is not picked by UpdateDock. It is used only below, when an extension
            // supplies no layout of its own.
            this.dockstatus[ 11 ].DocFile = string.Format( @"{0}\Xmls\Extension_Default.xml", App.Path );   // 默认状态

            if ( exts != null ) {
                // The first layout the extension reports becomes the starting layout.
                // FirstOrDefault gives null when it reports none.
                var layout = exts.GetDockLayouts().FirstOrDefault();
                // Each extension layout is keyed by itself. Two equal layouts in the sequence
                // would make ToDictionary throw.
                this.ext_dockstatus = exts.GetDockLayouts().ToDictionary(
                    _layout => _layout,
                    _layout => new View.Mains.Windows.ExtensionDockStatus( App.MC.Exts.CurrentPreloadInfo, _layout ) );

                if ( layout != null ) {
                    // The starting layout's status comes from the dictionary just built, so the
                    // lookup always finds it.
                    this.widget.DockStatus = this.ext_dockstatus[ layout ];
                } else {
                    // An extension that reports no layouts falls back to the extension default
                    // file set at index 11.
                    this.widget.DockStatus = this.dockstatus[ 11 ];
                }
            } else {
                // Without an extension, ext_dockstatus is an empty dictionary rather than null,
                // and the window starts in the no-project layout.
                this.ext_dockstatus = new Dictionary<IExtensionDockLayout, View.Mains.Windows.ExtensionDockStatus>();
                this.widget.DockStatus = this.dockstatus[ 0 ];
            }
        }

        /// <summary>
        /// 更新停靠框架内的状态
        /// </summary>
        public void UpdateDock()
        {
            // Returns quietly before InitializeDock has run, since neither the layouts nor the
            // dock manager exist yet.
            if ( this.dockstatus == null ) return;
            if ( this.widget == null ) return;
            // While an extension is loaded, the layout chosen in InitializeDock is kept and no
            // mode below applies.
            if ( this.Extension != null ) return;

            // Checks run in priority order and the first match wins. For example, a monitored
            // project with both CodeSys and SFC gets index 6, because the CodeSys test comes
            // before the SFC one.
            if ( this.MainViewState == Enum_MainViewState.UDV_Executing ) {
                this.widget.DockStatus = this.dockstatus[ 10 ];
            } else if ( this.MainViewState == Enum_MainViewState.UDV ) {
                this.widget.DockStatus = this.dockstatus[ 9 ];
            } else if ( this.Project?.Status == Enum_LadStatus.Monitor
                && this.Project?.CodeSys != null ) {
                this.widget.DockStatus = this.dockstatus[ 6 ];    // CodeSys+监控
            } else if ( this.Project?.Status == Enum_LadStatus.Monitor 
                     && this.Project?.IsExistSfc() == true ) {
                this.widget.DockStatus = this.dockstatus[ 4 ];    // Sfc监控
            } else if ( this.Project?.Status == Enum_LadStatus.Monitor ) {
                this.widget.DockStatus = this.dockstatus[ 3 ];    // 监控
            } else if ( this.Comparer != null ) {
                this.widget.DockStatus = this.dockstatus[ 7 ];   // 比较
            } else if ( this.Project?.CodeSys != null ) {
                this.widget.DockStatus = this.dockstatus[ 5 ];    // CodeSys编辑
            } else if ( this.Project?.IsExistSfc() == true ) {
                this.widget.DockStatus = this.dockstatus[ 2 ];
            } else if ( this.MainViewState == Enum_MainViewState.CAD
                     || this.MainViewState == Enum_MainViewState.CAD_Route_Select
                     || this.MainViewState == Enum_MainViewState.CAD_Route
                     || this.MainViewState == Enum_MainViewState.CAD_Route_Handle ) {
                this.widget.DockStatus = this.dockstatus[ 8 ];    // 界面
            } else if ( this.Project != null ) {
                this.widget.DockStatus = this.dockstatus[ 1 ];    // 工程
            } else {
                // Reached only when no project is open and no UDV or CAD state is active.
                this.widget.DockStatus = this.dockstatus[ 0 ];    // 还未打开工程
            }
        }

        /// <summary>
        /// 关闭停靠控件
        /// </summary>
        public void CloseDock()
        {
            // Clearing DockStatus leaves the layouts in place, so a later UpdateDock call sets a
            // layout again.
            this.widget.DockStatus = null;
        }

        /// <summary>
        /// 检验是否存在并创建
        /// </summary>
        public void DockCreateIfNotExists( int dockid, IMDockContent content )
        {
            // Forwarded to the dock manager with the same dock id used as a DockList index in
            // InitializeDock.
            this.widget.DockCreateIfNotExists( dockid, content );
        }

        /// <summary>
        /// 激发该窗口
        /// </summary>
        public void DockShow( int dockid )
        {
            // The dock is both shown and given focus, so keyboard input goes to it afterwards.
            this.widget.DockShowAndFocus( dockid );
        }

        /// <summary>
        /// Acts only when the given type is CommDebuggerWindow: it disables the first such dock's
        /// Core. Any other type passes through the loop without effect.
        /// </summary>
        public void DockClose_UserControl( Type type )
        {
            foreach ( var content in this.widget.DockList ) {
                // Null slots from the padded dock list are skipped before GetType is called, and
                // the loop stops at the first matching dock.
                if ( content != null && content.GetType() == type && type == typeof( Draverio.View.Mains.ValLists.CommDebuggerWindow ) ) {
                    ( content as Draverio.View.Mains.ValLists.CommDebuggerWindow ).Core.IsEnabled = false;
                    break;
                }
            }
        }

        #endregion Docks

        #region ValLists

        /// <summary>
        /// 获取所有的监视选项卡
        /// </summary>
        public IEnumerable<IValElemTabItem> GetAllValElemTabItems()
        {
            // ToArray copies the tabs into a new array, so later changes to ItemsSource do not
            // alter what the caller holds.
            return this.valelem.ItemsSource.ToArray();
        }
        /// <summary>
        /// 当前激发的编辑目标
        /// </summary>
        public IValElemTabItem GetValElemTabItem()
        {
            // Returns SelectedItem whether or not it is null, so null means no tab is selected in
            // the element list.
            if ( this.valelem.SelectedItem != null )
                return this.valelem.SelectedItem;
            return null;
        }
        /// <summary>
        /// 当前激发的编辑目标
        /// </summary>
        public IValInitTabItem GetValInitTabItem()
        {
            if ( this.valinit.SelectedItem != null )
                return this.valinit.SelectedItem;
            return null;
        }
        /// <summary>
        /// 当前激发的编辑目标
        /// </summary>
        public IValMoniTabItem GetValMoniTabItem()
        {
            if ( this.valmoni.SelectedItem != null )
                return this.valmoni.SelectedItem;
            return null;
        }
        /// <summary>
        /// 当前激发的编辑目标
        /// </summary>
        public IValPathTabItem GetValPathTabItem() => this.maintab.VphView.GetTabItem();
        /// <summary>
        /// 获取被选择的元素对象列表
        /// </summary>
        public IEnumerable<IValElemItem> GetSelectedValElemItems() => this.valelem.GetSelectedItems();
        /// <summary>
        /// 获取被选择的元素对象列表
        /// </summary>
        public IEnumerable<IValInitItem> GetSelectedValInitItems() => this.valinit.GetSelectedItems();
        /// <summary>
        /// 获取被选择的元素对象列表
        /// </summary>
        public IEnumerable<IValMoniItem> GetSelectedValMoniItems() => this.valmoni.GetSelectedItems();
        /// <summary>
        /// 获取被选择的元素对象列表
        /// </summary>
        public IEnumerable<IValPathItem> GetSelectedValPathItems() => this.maintab.VphView?.GetSelectedItems();
        /// <summary>
        /// 返回该列表的选择项目
        /// </summary>
        public IValElemTabItem GetTabItem( IValElemList list ) => this.valelem.ItemsSource.FirstOrDefault( _tab => _tab.OldList == list );
        /// <summary>
        /// 返回该列表的选择项目
        /// </summary>
        public IValInitTabItem GetTabItem( IValInitList list ) => this.valinit.ItemsSource.FirstOrDefault( _tab => _tab.OldList == list );
        /// <summary>
        /// 返回该列表的选择项目
        /// </summary>
        public IValMoniTabItem GetTabItem( IValMoniList list ) => this.valmoni.ItemsSource.FirstOrDefault( _tab => _tab.OldList == list );


        /// <summary>
        /// 获取被选择的参数对象列表
        /// </summary>
        public IEnumerable<ILadArgVal> GetSelectedLadArgItems() => this.ladargs.GetSelectedItems();

        /// <summary>
        /// These two report the element list's filter flags, ShowUsed and ShowCommented, as they
        /// currently stand.
        /// </summary>
        public bool IsOnlyShowElementUsed() => this.valelem.ShowUsed;
        public bool IsOnlyShowElementCommented() => this.valelem.ShowCommented;

        /// <summary>
        /// 移除当前选项卡里的那些数据
        /// </summary>
        public void RemoveValPathItems( IEnumerable<IValPathItem> items ) => this.maintab.VphView?.RemoveItems( items );
        /// <summary>
        /// 获取趋势图核心
        /// </summary>
        public MQuickTendencyBoxCore GetVPSBoxCore() => this.maintab.VphView.GetVPSBoxCore();
        /// <summary>
        /// 获取趋势图核心
        /// </summary>
        public MQuickTendencyBoxCore NewVPSBoxCore() => this.maintab.VphView.NewVPSBoxCore();

        /// <summary>
        /// 延迟刷新该元素列表
        /// </summary>
        public void DelayReset( IValElemList list )
        {
            // The change to reseting_elemlists is made inside reseting_elemlists_futex.Invoke, so
            // it is not interleaved with other work done through the same Invoke.
            this.reseting_elemlists_futex.Invoke( () => {
                // While reseting_exec is true, requests are dropped rather than queued, so a list
                // passed in during that time is not added.
                if ( this.reseting_exec ) return;
                // Duplicates are ignored, so a list requested several times stays in
                // reseting_elemlists only once.
                if ( !reseting_elemlists.Contains( list ) ) {
                    reseting_elemlists.Add( list );
                }
            } );
        }

        #endregion ValLists

        #region Focus

        /// <summary>
        /// 设置使用该编辑器
        /// </summary>
        public void Focus( Enum_GlobalFocusTarget target )
        {
            // Only targets that GetFocusTarget maps receive keyboard focus; for any other target
            // this call does nothing.
            var obj = GetFocusTarget( target );
            if ( obj != null ) {
                Keyboard.Focus( obj );
            }
        }

        /// <summary>
        /// 获取用于焦点的指定窗口控件
        /// </summary>
        public IInputElement GetFocusTarget( Enum_GlobalFocusTarget target )
        {
            switch ( target ) {
                // Five targets are mapped. Every other Enum_GlobalFocusTarget value returns null,
                // which Focus treats as nothing to focus.
                case Enum_GlobalFocusTarget.MenuBar: return this.widget.MenuBar;
                // The null-conditional returns null when maintab is not yet set, instead of
                // throwing.
                case Enum_GlobalFocusTarget.LadView: return this.maintab?.LadView;
                case Enum_GlobalFocusTarget.ValElem: return this.valelem;
                case Enum_GlobalFocusTarget.ValInit: return this.valinit;
                case Enum_GlobalFocusTarget.ValMoni: return this.valmoni;
                default: return null;
            }
        }

        #endregion Focus
    }
}
