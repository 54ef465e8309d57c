/*
 * Sets up the fixed parts of the project tree control. It lazily creates the folder items that
 * serve as roots for each kind of project content, and it builds the context menus and command
 * bindings the tree uses. MakeSureEntriesNotNull fills only the folder fields that are still null,
 * so it can run again without replacing entries that already exist. InitializeCommands attaches a
 * default menu to UI_Tree and stores five other menus in fields: library folder, library, EtherCAT
 * master, EtherCAT slave and instance. InitializeInstructions freezes UI_Tree while
 * _InitializeInstructions runs, then sets UI_Tree.IsFreeze from this control's own IsFreeze.
 */
using Draverio.Common;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Properties;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;

using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.Mains.ProjTrees
{
    public partial class ProjTree : UserControl, Draverio.Dock.IMDockContent, INotifyPropertyChanged
    {
        /// <summary>
        /// Each field is checked on its own, so a call where, say, only mbsentry is null creates
        /// just that entry and leaves the other sixteen untouched. Every entry created here gets a
        /// fresh MTreeCore(null) as View. Only the main, sub, function block, ST block and
        /// reference entries also get a ProjTreeFolder as Data; the other twelve are left with
        /// whatever Data the ProjTreeItem constructor gives them.
        /// </summary>
        protected void MakeSureEntriesNotNull()
        {
            if (prjentry == null)
            {
                // The label comes from the localized resources, so the text shown for the folder
                // depends on the UI culture, while the Enum_ProjTreeFolder value stays the same.
                prjentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Project, Draverio.Common.Properties.Resources.Project);
                prjentry.View = new MTreeCore(null);
            }
            if (prgentry == null)
            {
                prgentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Program, Draverio.Common.Properties.Resources.Program);
                prgentry.View = new MTreeCore(null);
            }
            if (mainentry == null)
            {
                mainentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Main, Draverio.Common.Properties.Resources.MainProgram);
                // The ProjTreeFolder receives the item it belongs to, so item.Data and the folder
                // refer back to each other; its name is the same resource string as the item's
                // label.
                mainentry.Data = new ProjTreeFolder(mainentry, Draverio.Common.Properties.Resources.MainProgram);
                mainentry.View = new MTreeCore(null);
            }
            if (sbrentry == null)
            {
                sbrentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Sub, Draverio.Common.Properties.Resources.SubProgram);
                sbrentry.Data = new ProjTreeFolder(sbrentry, Draverio.Common.Properties.Resources.SubProgram);
                sbrentry.View = new MTreeCore(null);
            }
            if (fbkentry == null)
            {
                fbkentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.FuncBlock, Draverio.Common.Properties.Resources.FuncBlock);
                fbkentry.Data = new ProjTreeFolder(fbkentry, Draverio.Common.Properties.Resources.FuncBlock);
                fbkentry.View = new MTreeCore(null);
            }
            if (stentry == null)
            {
                stentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.StBlock, Draverio.Common.Properties.Resources.STBlock);
                stentry.Data = new ProjTreeFolder(stentry, Draverio.Common.Properties.Resources.STBlock);
                stentry.View = new MTreeCore(null);
            }
            if (refentry == null)
            {
                refentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Reference, Draverio.Common.Properties.Resources.Reference);
                refentry.Data = new ProjTreeFolder(refentry, Draverio.Common.Properties.Resources.Reference);
                refentry.View = new MTreeCore(null);
            }
            if (mbsentry == null)
            {
                mbsentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Modbus, Draverio.Common.Properties.Resources.Modbus);
                mbsentry.View = new MTreeCore(null);
            }
            if (sdombsentry == null)
            {
                sdombsentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Modbus_SDO, Draverio.Common.Properties.Resources.Modbus_SDO);
                sdombsentry.View = new MTreeCore(null);
            }
            // The three G-code entries all use Enum_ProjTreeFolder.GCode and an empty name, so the
            // folder kind alone cannot tell them apart; only the field holding each one does.
            if (mc_gcodeentry == null)
            {
                mc_gcodeentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.GCode, string.Empty);
                mc_gcodeentry.View = new MTreeCore(null);
            }
            if (mc_gcodelocalentry == null)
            {
                mc_gcodelocalentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.GCode, string.Empty);
                mc_gcodelocalentry.View = new MTreeCore(null);
            }
            if (mc_gcoderemoteentry == null)
            {
                mc_gcoderemoteentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.GCode, string.Empty);
                mc_gcoderemoteentry.View = new MTreeCore(null);
            }
            if (udv_prjentry == null)
            {
                // The UDV entries also have empty names, but unlike the three G-code entries each
                // one has its own folder kind, from UDV_Project to UDV_Alert.
                udv_prjentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.UDV_Project, string.Empty);
                udv_prjentry.View = new MTreeCore(null);
            }
            if (udv_srnentry == null)
            {
                udv_srnentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.UDV_Screen, string.Empty);
                udv_srnentry.View = new MTreeCore(null);
            }
            if (udv_wndentry == null)
            {
                udv_wndentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.UDV_Window, string.Empty);
                udv_wndentry.View = new MTreeCore(null);
            }
            if (udv_hisentry == null)
            {
                udv_hisentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.UDV_History, string.Empty);
                udv_hisentry.View = new MTreeCore(null);
            }
            if (udv_altentry == null)
            {
                udv_altentry = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.UDV_Alert, string.Empty);
                udv_altentry.View = new MTreeCore(null);
            }

        }

        /// <summary>
        /// Builds six context menus and adds nine command bindings to this control. Each call
        /// creates new menu objects and appends another full set of bindings to CommandBindings, so
        /// it is meant to run once. It needs UI_Tree to exist, because the default menu is assigned
        /// to it.
        /// </summary>
        protected void InitializeCommands()
        {
            ContextMenu ctx;
            // No MenuItem below sets a Header. If GetCommand returns a RoutedUICommand, WPF fills
            // the empty header from the command's Text, so the menu wording lives with the
            // commands.
            ctx = new ContextMenu()
            {
                Focusable = false
            };
            // Only the default menu gets an Opened handler; none of the five menus built after it
            // is hooked to one here.
            ctx.Opened += OnTreeContextMenuOpened;
            // The same object is kept in ctxmenu_default and later becomes UI_Tree.ContextMenu, so
            // the field still refers to it even if the tree's menu is replaced.
            ctxmenu_default = ctx;

            // The Add item carries a command as well as a submenu. WPF disables a MenuItem whose
            // command cannot execute, so when CtxMenu_Add's CanExecute is false the whole Add
            // submenu is unreachable.
            mi_add = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_Add ),
            };
            // The separator and each Add-submenu item are kept in fields, while Cut, Copy, Paste,
            // Rename, Delete and Properties are created inline. Only these fields give other code
            // a handle on the items, for example to change their visibility.
            sp_add = new Separator();
            mi_add_program = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.InsertSub),
            };
            mi_add_network = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.InsertProjTreeNetwork),
            };
            mi_add_funcblock = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.InsertFuncBlock),
            };
            mi_add_stblock = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.InsertSTBlock),
            };
            mi_add_modbus = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.InsertModbus),
            };
            mi_add_sdo_modbus = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.InsertSDOModbus),
            };
            mi_add_folder = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_AddFolder),
            };
            mi_add_udv_screen = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.UDV_InsertScreen),
            };
            mi_add_udv_window = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.UDV_InsertWindow),
            };
            mi_add_udv_history = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.UDV_InsertHistory),
            };
            mi_add_udv_bitalert = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.UDV_InsertBitAlert),
            };
            mi_add_udv_cmpalert = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.UDV_InsertCmpAlert),
            };
            mi_add_udv_disalert = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.UDV_InsertDisAlert),
            };
            mi_add_mc_plcaxis = new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.MC_CreatePlcAxis),
            };
            // The order of these fourteen Add calls is the order in which the items appear in the
            // Add submenu.
            mi_add.Items.Add(mi_add_program);
            mi_add.Items.Add(mi_add_network);
            mi_add.Items.Add(mi_add_funcblock);
            mi_add.Items.Add(mi_add_stblock);
            mi_add.Items.Add(mi_add_modbus);
            mi_add.Items.Add(mi_add_sdo_modbus);
            mi_add.Items.Add(mi_add_folder);
            mi_add.Items.Add(mi_add_udv_screen);
            mi_add.Items.Add(mi_add_udv_window);
            mi_add.Items.Add(mi_add_udv_history);
            mi_add.Items.Add(mi_add_udv_bitalert);
            mi_add.Items.Add(mi_add_udv_cmpalert);
            mi_add.Items.Add(mi_add_udv_disalert);
            mi_add.Items.Add(mi_add_mc_plcaxis);
            // The default menu ends up as Add, separator, Cut, Copy, Paste, Rename, Delete,
            // separator, Properties, in the order of these Add calls.
            ctx.Items.Add(mi_add);
            ctx.Items.Add(sp_add);
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.Cut),
            });
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.Copy),
            });
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.Paste),
            });
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_Rename),
            });
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_Delete),
            });
            ctx.Items.Add(new Separator());
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_Properties),
            });

            // All bindings share one Executed and one CanExecute handler, so those handlers have
            // to branch on the command. Of the Add submenu commands, only CtxMenu_AddFolder is bound
            // on this control. The rest bubble up to ancestors, and a command with no binding on
            // the route stays disabled.
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.Cut),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.Copy),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.Paste),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.CtxMenu_Rename),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.CtxMenu_Delete),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.CtxMenu_Properties),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            // With CtxMenu_Add bound here, the shared CommandBinding_CanExecute decides whether
            // the Add item is enabled whenever the command route passes through this control.
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.CtxMenu_Add),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.CtxMenu_AddFolder),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            // CtxMenu_CreateParamsFunc only appears in ctxmenu_inst, but it is bound here on the control so that
            // menu's item can execute.
            this.CommandBindings.Add(new CommandBinding(
                App.MC.GetCommand(Enum_MUICommand.CtxMenu_CreateParamsFunc),
                CommandBinding_Executed,
                CommandBinding_CanExecute));
            // The menu is attached only after all bindings have been added, so it is never set on
            // the tree before its commands have handlers on this control.
            UI_Tree.ContextMenu = ctx;

            // The local ctx is reused for each further menu. Each menu has to be stored in its
            // field before ctx is reassigned, or it would be lost.
            ctx = new ContextMenu()
            {
                Focusable = false
            };
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.Compile),
            });
            // This menu holds only Compile, which is not among the commands bound on this control.
            ctxmenu_libraryfolder = ctx;

            ctx = new ContextMenu()
            {
                Focusable = false
            };
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_Rename),
            });
            // Its Rename item uses the same command as the default menu's Rename, so it reaches
            // the same shared handlers.
            ctxmenu_library = ctx;

            ctx = new ContextMenu()
            {
                Focusable = false
            };
            // The three MC_ EtherCAT commands are not bound on this control, so their handlers
            // have to come from elsewhere on the command route.
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.MC_EnableEtherCat),
            });
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.MC_CreateEtherCatSlave),
            });
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.MC_RemoveAllEtherCatSlave),
            });
            // Properties reuses the command bound above, so it goes through the same shared
            // handlers as the default menu.
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_Properties),
            });
            ctxmenu_ethercatmaste = ctx;

            ctx = new ContextMenu()
            {
                Focusable = false
            };
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_Rename),
            });
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_Properties),
            });
            // The slave menu holds only Rename and Properties, both of which are bound on this
            // control.
            ctxmenu_ethercatslave = ctx;

            ctx = new ContextMenu()
            {
                Focusable = false
            };
            ctx.Items.Add(new MenuItem()
            {
                Command = App.MC.GetCommand(Enum_MUICommand.CtxMenu_CreateParamsFunc),
            });
            // This is the only menu that uses CtxMenu_CreateParamsFunc.
            ctxmenu_inst = ctx;

        }

        /// <summary>
        /// UI_Tree.IsFreeze is forced to true for the duration of _InitializeInstructions.
        /// Afterwards it is set to this control's IsFreeze, not back to whatever UI_Tree held
        /// before. If _InitializeInstructions throws, the last line does not run and UI_Tree stays
        /// frozen.
        /// </summary>
        public void InitializeInstructions()
        {
            UI_Tree.IsFreeze = true;
            _InitializeInstructions();
            UI_Tree.IsFreeze = IsFreeze;
        }
    }
}
