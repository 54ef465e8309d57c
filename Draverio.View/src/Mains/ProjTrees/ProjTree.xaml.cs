/*
 * Rebuilds the project explorer tree from scratch. For an independent CAD project it hides the
 * tree. Otherwise it builds either a motion-controller layout or a standard PLC layout. Each
 * builder freezes the tree control, disposes the old children of the root node and adds folder
 * items under a Project root. It stores the items it creates in entry fields of the control, then
 * adds the UDV branch beside Project through InitializeStructureUDV. When the UDV project is
 * independent, the Project branch is skipped and only the UDV branch is built; exceptions are
 * logged and swallowed, and a finally block restores the freeze flag and calls
 * MakeSureEntriesNotNull.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.UDVs;
using Draverio.Common.UI.TreeViews;
using Draverio.Dock;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.ProjTrees
{
    /// <summary>
    /// Interaction logic for ProjTree.xaml
    /// </summary>
    public partial class ProjTree : UserControl, IMDockContent, INotifyPropertyChanged
    {
        /**
         * Initialize Structure
         * 
         * */
        public void InitializeStructure()
        {
            // The ?? false treats a missing CAD project as not independent, so the normal tree is
            // built. For an independent CAD project the tree grid is hidden and a fixed tooltip
            // text is shown instead. Returning here skips freezing and clearing, so existing tree
            // nodes stay in place, only hidden.
            if (CADProject?.Independent ?? false)
            {
                /**
                 * Close tree structure.
                 * 
                 * */
                GD_Tree.Visibility = Visibility.Collapsed;
                TL_ToolTip.Text = "当前为独立CAD工程，资源管理器不可用。";
                TL_ToolTip.Visibility = Visibility.Visible;
                return;
            }

            /**
             * Visibility.
             * 
             * 
             **/
            GD_Tree.Visibility = Visibility.Visible;
            // Both elements are reset here because an earlier call may have left the tree
            // collapsed and the tooltip visible.
            TL_ToolTip.Visibility = Visibility.Collapsed;
            // Comparing with == true makes a null project or null device count as non-MC. The MC
            // builder does its own freezing, clearing and UDV setup, so this method returns right
            // after it.
            if (App.MC.Pro?.Device?.IsMC == true)
            {
                InitializeStructureMC();
                return;
            }

            // t0 is the root node of the tree. t1 holds the Project node, t2 the last node added
            // under it, t3 the item being created and t4 the folder data attached to that item.
            MTreeCore t0 = UI_Tree.Core;
            MTreeCore t1 = null, t2 = null;
            ProjTreeItem t3 = null;
            ProjTreeFolder t4 = null;

            // e0 marks a UDV-independent project; for it the whole Project branch is skipped and
            // only the UDV branch is built.
            bool e0 = false;

            /**
             * 
             * Lock ui.
             * 
             * */
            this.UI_Tree.IsFreeze = true;

            /**
             * Clear.
             * 
             * */
            ClearAndDisposeChildren(t0);

            /**
             * Check if UDV independent project.
             * 
             * */
            if (UDVProject?.Independent ?? false)
                e0 = true;

            // Any exception below is logged and swallowed, so the tree can end up partly built;
            // entry fields assigned before the failure keep their items.
            try
            {
                /*
                 * Project
                 * 
                 * */
                if (!e0)
                {
                    // Project is added directly under the root and becomes t1, the parent of every
                    // top-level folder in this layout.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Project, Common.Properties.Resources.Project);
                    t1 = t0.Add(t3);
                    prjentry = t3;

                    // The Program node is kept in t2 so the program folders created next become
                    // its children.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Program, Common.Properties.Resources.Program);
                    t2 = t1.Add(t3);
                    prgentry = t3;


                    // Each program folder gets a ProjTreeFolder whose owner is the item itself,
                    // stored back in the item's Data, so item and folder reference each other.
                    // IsOrdered is set on the child node returned by Add, not on the Program node.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Main, Common.Properties.Resources.MainProgram);
                    t4 = new ProjTreeFolder(t3, Common.Properties.Resources.MainProgram);
                    t3.Data = t4;
                    t2.Add(t3).IsOrdered = true;
                    mainentry = t3;

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Sub, Common.Properties.Resources.SubProgram);
                    t4 = new ProjTreeFolder(t3, Common.Properties.Resources.SubProgram);
                    t3.Data = t4;
                    t2.Add(t3).IsOrdered = true;
                    sbrentry = t3;

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.FuncBlock, Common.Properties.Resources.FuncBlock);
                    t4 = new ProjTreeFolder(t3, Common.Properties.Resources.FuncBlock);
                    t3.Data = t4;
                    t2.Add(t3).IsOrdered = true;
                    fbkentry = t3;

                    // The ST block folder is built only when App.EnableSTBlock is on; otherwise
                    // stentry is not assigned here.
                    if (App.EnableSTBlock)
                    {
                        t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.StBlock, Common.Properties.Resources.STBlock);
                        t4 = new ProjTreeFolder(t3, Common.Properties.Resources.STBlock);
                        t3.Data = t4;
                        t2.Add(t3).IsOrdered = true;
                        stentry = t3;
                    }


                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Reference, Common.Properties.Resources.Reference);
                    t4 = new ProjTreeFolder(t3, Common.Properties.Resources.Reference);
                    t3.Data = t4;
                    t2.Add(t3).IsOrdered = true;
                    refentry = t3;

                    // The AI chats item has its own item kind, folder kind None and no
                    // ProjTreeFolder data. It is added under Project, beside Program rather than
                    // inside it.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.AIChats, Enum_ProjTreeFolder.None, Common.Properties.Resources.AI_Chats);
                    aichats = t3;

                    t2 = t1.Add(t3);

                    /*
                     * Modbus
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Modbus, Common.Properties.Resources.Modbus);
                    // The Modbus item is always created and stored in mbsentry, but it is added to
                    // the tree only when the device is not RT1061. A null project or device counts
                    // as not RT1061, so the folder is shown then. On an RT1061 device, mbsentry
                    // points to an item with no node in the tree.
                    if (App.MC.Pro?.Device?.IsRT1061 != true)
                    {
                        t2 = t1.Add(t3);
                    }

                    mbsentry = t3;

                    /*
                     * Sub Modbus
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Modbus_SDO, Common.Properties.Resources.Modbus_SDO);
                    // Same rule as Modbus: on RT1061, sdombsentry holds an item that is not in the
                    // tree.
                    if (App.MC.Pro?.Device?.IsRT1061 != true)
                    {
                        t2 = t1.Add(t3);
                    }
                    sdombsentry = t3;


                    /**
                     * 
                     * Elem
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.ElemList, Common.Properties.Resources.ElemList);
                    // The element, init and monitor list folders are plain items with no
                    // ProjTreeFolder data, added under Project in this order.
                    valelem = t3;
                    t2 = t1.Add(t3);


                    /**
                     * 
                     * Init
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.InitList, Common.Properties.Resources.InitList);
                    valinit = t3;
                    t2 = t1.Add(t3);


                    /**
                     * 
                     * Monitor
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.MoniList, Common.Properties.Resources.MoniList);
                    valmoni = t3;
                    t2 = t1.Add(t3);


                    /**
                     * 
                     * Instructions
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.InstAll, Common.Properties.Resources.Instruction);
                    t2 = t1.Add(t3);
                    instentry = t3;
                    // Instructions is added last under Project, and instentry is assigned before
                    // _InitializeInstructions runs.
                    this._InitializeInstructions();
                }

                /*
                 * UDV
                 * 
                 * */
                InitializeStructureUDV(t0);
            }
            catch (Exception e)
            {
                // Only the message and stack trace are written to the log; the exception is not
                // rethrown. The finally block then sets the tree's freeze flag to this control's
                // own IsFreeze value rather than to false, and calls MakeSureEntriesNotNull.
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
            }
            finally
            {
                /**
                 * 
                 * Unlock.
                 * 
                 * */
                this.UI_Tree.IsFreeze = IsFreeze;

                /**
                 * 
                 * Ensure non null properties.
                 * 
                 * */
                this.MakeSureEntriesNotNull();
            }
        }

        /**
         * MC structure.
         * 
         * */
        public void InitializeStructureMC()
        {
            // The MC layout uses one more level than the standard one. Project holds the Device,
            // PLC, Motion and I/O device groups, each in turn in t2, and t5 holds the node last
            // added inside the current group.
            MTreeCore t0 = UI_Tree.Core;
            MTreeCore t1 = null, t2 = null, t5 = null;
            ProjTreeItem t3 = null;
            ProjTreeFolder t4 = null;

            // InitializeStructure calls this method before any freezing or clearing, so this
            // method does both itself. As there, a UDV-independent project skips the Project
            // branch.
            bool e0 = false;

            /**
             * 
             * Lock ui.
             * 
             * */
            this.UI_Tree.IsFreeze = true;

            /**
             * Clear.
             * 
             * */
            ClearAndDisposeChildren(t0);

            /**
             * Check if UDV independent project.
             * 
             * */
            if (UDVProject?.Independent ?? false)
                e0 = true;

            // Exceptions are logged and swallowed as in the standard layout, leaving any nodes
            // added so far in the tree.
            try
            {
                /*
                 * Project
                 * 
                 * */
                if (!e0)
                {
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Project, Common.Properties.Resources.Project);
                    t1 = t0.Add(t3);
                    prjentry = t3;

                    /**
                     * MC Device Folder.
                     * MC Device.
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Device, Common.Properties.Resources.MC_Device);


                    // The Device group holds the system and hardware configuration items, which
                    // have item kinds of their own and folder kind None.
                    t2 = t1.Add(t3);
                    mc_deviceentry = t3;

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.SystemConfig, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_System_Config);
                    t5 = t2.Add(t3);

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.HardwareConfig, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_Hardware_Config);
                    t5 = t2.Add(t3);



                    /**
                     * PLC Entry.
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.PLC, "PLC");
                    // The PLC group holds what the standard layout puts under Project: Program,
                    // Modbus, the three value lists, plus an axis folder and Instructions.
                    t2 = t1.Add(t3);
                    mc_plcentry = t3;


                    // t5 is the Program node here, so the program folders created next become its
                    // children.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Program, Common.Properties.Resources.Program);
                    t5 = t2.Add(t3);
                    prgentry = t3;

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Main, Common.Properties.Resources.MainProgram);
                    t4 = new ProjTreeFolder(t3, Common.Properties.Resources.MainProgram);
                    t3.Data = t4;
                    t5.Add(t3);
                    // Unlike the standard layout, IsOrdered is set on the Program node t5 itself,
                    // not on the child node returned by Add. Only the Reference folder below is
                    // ordered on its own node.
                    t5.IsOrdered = true;
                    mainentry = t3;

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Sub, Common.Properties.Resources.SubProgram);
                    t4 = new ProjTreeFolder(t3, Common.Properties.Resources.SubProgram);
                    t3.Data = t4;
                    t5.Add(t3);
                    t5.IsOrdered = true;
                    sbrentry = t3;

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.FuncBlock, Common.Properties.Resources.FuncBlock);
                    t4 = new ProjTreeFolder(t3, Common.Properties.Resources.FuncBlock);
                    t3.Data = t4;
                    t5.Add(t3);
                    t5.IsOrdered = true;
                    fbkentry = t3;

                    // The ST block folder exists only when App.EnableSTBlock is on, as in the
                    // standard layout.
                    if (App.EnableSTBlock)
                    {
                        t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.StBlock, Common.Properties.Resources.STBlock);
                        t4 = new ProjTreeFolder(t3, Common.Properties.Resources.STBlock);
                        t3.Data = t4;
                        t5.Add(t3);
                        t5.IsOrdered = true;
                        stentry = t3;
                    }

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Reference, Common.Properties.Resources.Reference);
                    t4 = new ProjTreeFolder(t3, Common.Properties.Resources.Reference);
                    t3.Data = t4;
                    t5.Add(t3).IsOrdered = true;
                    refentry = t3;


                    /*
                     * Modbus
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Modbus, Common.Properties.Resources.Modbus);
                    
                    // In this layout Modbus is added with no RT1061 check. There is no Modbus SDO
                    // folder and no AI chats item.
                    t5 = t2.Add(t3);

                    mbsentry = t3;

                    /**
                     * 
                     * Elem
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.ElemList, Common.Properties.Resources.ElemList);
                    valelem = t3;
                    t5 = t2.Add(t3);


                    /**
                     * 
                     * Init
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.InitList, Common.Properties.Resources.InitList);
                    valinit = t3;
                    t5 = t2.Add(t3);


                    /**
                     * 
                     * Monitor
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.MoniList, Common.Properties.Resources.MoniList);
                    valmoni = t3;
                    t5 = t2.Add(t3);

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.PLCControlAxis, Common.Properties.Resources.MC_PLC_Axis);
                    t5 = t2.Add(t3);
                    // The axis folder is added under PLC, and its own node is ordered.
                    t5.IsOrdered = true;
                    mc_axisentry = t3;


                    /**
                     * 
                     * Instructions
                     * 
                     * */
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.InstAll, Common.Properties.Resources.Instruction);
                    t5 = t2.Add(t3);
                    // The instructions node starts collapsed; instentry is assigned before
                    // _InitializeInstructions runs.
                    t5.IsExpand = false;
                    instentry = t3;
                    this._InitializeInstructions();


                    // Motion is the third group under Project. Its tools are single items with
                    // their own item kinds and folder kind None.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Motion, "Motion");
                    t2 = t1.Add(t3);
                    mc_motionentry = t3;


                    t3 = new ProjTreeItem(Enum_ProjTreeItem.MC_Params, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_MC_Config);
                    t5 = t2.Add(t3);

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.MC_Panel, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_MC_Panel);
                    t5 = t2.Add(t3);

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.MC_Alert, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_History_Alarm_Panel);
                    t5 = t2.Add(t3);


                    // The G-code folder starts collapsed and stays in t5, so the local and remote
                    // file folders below are added as its children.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.GCode, Common.Properties.Resources.MC_GCode_Folder);
                    mc_gcodeentry = t3;
                    t5 = t2.Add(t3);
                    t5.IsExpand = false;

                    // All three G-code folders share the folder kind GCode. They can be told apart
                    // only through mc_gcodeentry, mc_gcodelocalentry and mc_gcoderemoteentry.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.GCode, Common.Properties.Resources.MC_GCode_LocalFile);
                    mc_gcodelocalentry = t3;
                    t5.Add(t3);

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.GCode, Common.Properties.Resources.MC_GCode_RemoteFile);
                    mc_gcoderemoteentry = t3;
                    t5.Add(t3);



                    t3 = new ProjTreeItem(Enum_ProjTreeItem.MC_RouteSimulate, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_GCode_Emulator);
                    t5 = t2.Add(t3);

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.MC_CADEditor, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_GCode_Path_Editor);
                    t5 = t2.Add(t3);

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.MC_Oscilloscope, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_Oscilloscope);
                    t5 = t2.Add(t3);

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.MC_RobotSimulate, Enum_ProjTreeFolder.None, Common.Properties.Resources.MC_Robot_Emulator);
                    t5 = t2.Add(t3);

                    // I/O devices is the last group under Project and holds the CPU module item.
                    t3 = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.IO_Device, Common.Properties.Resources.MC_I_O_Devcies);
                    t2 = t1.Add(t3);
                    mc_ioentry = t3;

                    t3 = new ProjTreeItem(Enum_ProjTreeItem.MC_CpuModule, Enum_ProjTreeFolder.None, "CPU Module");
                    t5 = t2.Add(t3);
                }

                /*
                 * UDV
                 * 
                 * */
                InitializeStructureUDV(t0);
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
            }
            finally
            {
                /**
                 * 
                 * Unlock.
                 * 
                 * */
                this.UI_Tree.IsFreeze = IsFreeze;

                /**
                 * 
                 * Ensure non null properties.
                 * 
                 * */
                this.MakeSureEntriesNotNull();
            }
        }

        /// <summary>
        /// Adds the UDV branch directly under the root node t0, as a sibling of Project, with four
        /// ordered folders. Both tree builders call it after the Project branch, and also when that
        /// branch is skipped for a UDV-independent project.
        /// </summary>
        protected void InitializeStructureUDV(MTreeCore t0)
        {
            try
            {
                /**
                 * Get udv project.
                 * 
                 * */
                IUDVProject udv = App.MC.UDV;
                // When there is no UDV project the method adds nothing, and the finally block
                // still calls MakeSureEntriesNotNull.
                if (udv == null)
                {
                    return;
                }

                /**
                 * UDV project entry.
                 * 
                 * */
                ProjTreeItem ti = new ProjTreeItem(Enum_ProjTreeItem.Folder,
                    Enum_ProjTreeFolder.UDV_Project,
                    Common.Properties.Resources.UDV_Project);
                // t keeps the UDV project node so the four folders below become its children, in
                // the order screen, window, history, alert.
                MTreeCore t = t0.Add(ti);

                this.udv_prjentry = ti;

                /**
                 * UDV Screen folder.
                 * 
                 * */
                ti = new ProjTreeItem(Enum_ProjTreeItem.Folder,
                    Enum_ProjTreeFolder.UDV_Screen,
                    Common.Properties.Resources.UDV_Screen);
                // Each folder's own node is ordered, and each item is stored in its entry field
                // right after it is added.
                t.Add(ti).IsOrdered = true;

                this.udv_srnentry = ti;

                /**
                 * UDV Window folder.
                 * 
                 * */
                ti = new ProjTreeItem(Enum_ProjTreeItem.Folder,
                    Enum_ProjTreeFolder.UDV_Window,
                    Common.Properties.Resources.UDV_Window);
                t.Add(ti).IsOrdered = true;

                this.udv_wndentry = ti;

                /**
                 * UDV History folder.
                 * 
                 * */
                ti = new ProjTreeItem(Enum_ProjTreeItem.Folder,
                    Enum_ProjTreeFolder.UDV_History,
                    Common.Properties.Resources.UDV_History);
                t.Add(ti).IsOrdered = true;

                this.udv_hisentry = ti;

                /**
                 * UDV Alert folder.
                 * 
                 * */
                ti = new ProjTreeItem(Enum_ProjTreeItem.Folder,
                    Enum_ProjTreeFolder.UDV_Alert,
                    Common.Properties.Resources.UDV_Alert);
                t.Add(ti).IsOrdered = true;

                this.udv_altentry = ti;
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed here, so a failure in this branch never reaches
                // the builders' catch blocks. Their finally blocks run after this one.
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
            }
            finally
            {
                /**
                 * Sure.
                 * 
                 * */
                this.MakeSureEntriesNotNull();
            }
        
        }
    }
}
