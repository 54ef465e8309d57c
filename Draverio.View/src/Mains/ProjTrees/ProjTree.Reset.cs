/*
 * Rebuilds the project tree's contents from the current project model. Reset clears the top-level
 * branches and moves property-change subscriptions from the previously tracked ladders, function
 * blocks and ST objects to those of the current project. It then refills each branch through the
 * overloaded Reset helpers, one per kind of collection, and most of them freeze UI_Tree while
 * clearing and refilling their node. _InitializeInstructions separately refills the instruction
 * palette, picking FBD, STL or ladder instruction types from the program type of the active
 * ladder.
 */
using Draverio.Common;
using Draverio.Common.Mains;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Libraries.FuncBlocks;
using Draverio.Common.UI.TreeViews;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Dock;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs;

namespace Draverio.View.Mains.ProjTrees
{
    /// <summary>
    /// ProjTree.xaml の相互作用ロジック
    /// </summary>
    public partial class ProjTree : UserControl, IMDockContent, INotifyPropertyChanged
    {
        #region ==== 初期化 ====================

        /// <summary>
        /// Rebuilds the instruction palette under instentry. First it creates one collapsed folder
        /// per LadUnitOutline, then it files each available instruction type under the folder
        /// matching its outline, and finally it drops the Contact, Coil and Super folders.
        /// </summary>
        protected void _InitializeInstructions()
        {
            // Folder nodes indexed by (int)outline.E, so an instruction type can find its folder
            // by its own outline value.
            List<MTreeCore> treelist = new List<MTreeCore>();
            // Clearing first keeps repeated calls from stacking duplicate folders.
            instentry.View.Clear();
            
            foreach (LadUnitOutline outline in LadUnitOutline.List)
            {
                ProjTreeItem ltiitem = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Inst, outline);
                while (treelist.Count() <= (int)outline.E) treelist.Add(null);
                // The motion-control folder is left out when the current device is not MC, so its
                // slot stays null. The type loops below skip motion-control types under the same
                // condition, so nothing is added to that null slot.
                if (outline.E == Enum_ILadUnitOutline.MotionControl && !(App.MC.Pro?.Device?.IsMC ?? false)) continue;
                MTreeCore mtc = instentry.View.Add(ltiitem);
                // Folders start collapsed.
                mtc.IsExpand = false;
                treelist[(int)outline.E] = mtc;
            }

            // If any link in the null-conditional chain is null, the comparison is false. In that
            // case neither FBD nor STL matches and the ladder instruction list is used.
            if (App.LV?.ActivedItem?.Lad?.ProgType == Enum_ProgramType.FBD)
            {
                FbdUnitType type;
                type = FbdUnitType.And;
                // And and Or are added to slot 0 explicitly, ahead of the types taken from
                // FbdUnitType.List.
                ProjTreeItem item_and = new ProjTreeItem(Enum_ProjTreeItem.Inst, 0, type);
                treelist[0].Add(item_and);
                type = FbdUnitType.Or;
                ProjTreeItem item_or = new ProjTreeItem(Enum_ProjTreeItem.Inst, 0, type);
                treelist[0].Add(item_or);
                foreach (FbdUnitType fut in FbdUnitType.List)
                {
                    if(fut != null)
                    {

                        // Types whose ladder counterpart is marked unused are skipped, and so are
                        // motion-control types when the device is not MC. FBD types with no
                        // LadType pass this check.
                        if ((fut.LadType != null && !fut.LadType.IsUsed) || (fut.LadType?.Outline?.E == Enum_ILadUnitOutline.MotionControl && !(App.MC.Pro?.Device?.IsMC ?? false))) continue;
                        // Structural ladder kinds (NULL, Branch, VLINE, HLINE, LeftBrace,
                        // RightBrace) and the two listed numeric values are not offered as FBD
                        // instructions.
                        if(fut.ELad != Enum_ILadUnitType.NULL && fut.ELad != Enum_ILadUnitType.Branch && fut.ELad != Enum_ILadUnitType.VLINE && fut.ELad != Enum_ILadUnitType.HLINE && fut.ELad != Enum_ILadUnitType.LeftBrace && fut.ELad != Enum_ILadUnitType.RightBrace && (int)fut.ELad != 352 && (int)fut.ELad != 353)
                        {
                            ProjTreeItem item_ladtype = new ProjTreeItem(Enum_ProjTreeItem.Inst, 0, fut);
                            treelist[(int)fut.LadType.Outline.E].Add(item_ladtype);
                        }
                    }
                }
            }
            else if (App.LV?.ActivedItem?.Lad?.ProgType == Enum_ProgramType.STL)
            {
                foreach (StlUnitType sut in StlUnitType.List)
                {
                    if (sut != null)
                    {
                        if ((sut.LadType != null && !sut.LadType.IsUsed) || (sut.LadType?.Outline?.E == Enum_ILadUnitOutline.MotionControl && !(App.MC.Pro?.Device?.IsMC ?? false))) continue;
                        // An STL type with no ladder type or outline is filed under the slot for
                        // Enum_ILadUnitOutline.NULL.
                        Enum_ILadUnitOutline eiluol = sut.LadType?.Outline?.E ?? Enum_ILadUnitOutline.NULL;
                        ProjTreeItem item_ladtype = new ProjTreeItem(Enum_ProjTreeItem.Inst, 0, sut);
                        treelist[(int)eiluol].Add(item_ladtype);
                    }
                }
            }
            else
            {
                foreach (LadUnitType lut in LadUnitType.List)
                {
                    // Null entries and unused ladder types are not listed.
                    if (lut == null || !lut.IsUsed) continue;
                    if (lut.Outline?.E == Enum_ILadUnitOutline.MotionControl && !(App.MC.Pro?.Device?.IsMC ?? false)) continue;
                    ProjTreeItem item_ladtype = new ProjTreeItem(Enum_ProjTreeItem.Inst, 0, lut);
                    treelist[(int)lut.Outline.E].Add(item_ladtype);
                }
            }

            // After filling, the Contact, Coil and Super folders are removed from the palette, so
            // their instructions are not shown. Each search matches a folder by the LadUnitOutline
            // held in its ProjTreeItem; if no match is found, nothing is removed.
            MTreeCore mtc0 = instentry.View.Children.FirstOrDefault(_tree =>
                _tree.Data is ProjTreeItem && ((ProjTreeItem)_tree.Data).Data is LadUnitOutline
                && ((LadUnitOutline)((ProjTreeItem)_tree.Data).Data).E == Enum_ILadUnitOutline.Contact);
            if (mtc0 != null) instentry.View.Remove(mtc0);
            mtc0 = instentry.View.Children.FirstOrDefault(_tree =>
                _tree.Data is ProjTreeItem && ((ProjTreeItem)_tree.Data).Data is LadUnitOutline
                && ((LadUnitOutline)((ProjTreeItem)_tree.Data).Data).E == Enum_ILadUnitOutline.Coil);
            if (mtc0 != null) instentry.View.Remove(mtc0);
            mtc0 = instentry.View.Children.FirstOrDefault(_tree =>
                _tree.Data is ProjTreeItem && ((ProjTreeItem)_tree.Data).Data is LadUnitOutline
                && ((LadUnitOutline)((ProjTreeItem)_tree.Data).Data).E == Enum_ILadUnitOutline.Super);
            if (mtc0 != null) instentry.View.Remove(mtc0);
        }

        #endregion //==== 初期化 ====================

        #region ==== 移譲も文 ====================

        /// <summary>
        /// Repopulates every project branch from Project and UDVProject. Callers use this after the
        /// loaded project changes.
        /// </summary>
        public void Reset()
        {
            // The tree is frozen for the whole rebuild. The nested Reset helpers set it again
            // themselves.
            UI_Tree.IsFreeze = true;
            // The root entry is pointed at the current Project, even when Project is null.
            prjentry.Data = Project;
            ClearAndDisposeChildren(mainentry.View);
            ClearAndDisposeChildren(sbrentry.View);
            ClearAndDisposeChildren(fbkentry.View);
            ClearAndDisposeChildren(stentry.View);
            ClearAndDisposeChildren(refentry.View);
            ClearAndDisposeChildren(mbsentry.View);
            ClearAndDisposeChildren(sdombsentry.View);
            ClearAndDisposeChildren(mc_gcodelocalentry?.View);
            // Handlers are detached from the objects recorded by the previous Reset before the
            // lists are cleared. Without this, objects that left the project would keep notifying
            // this tree, and objects still present would receive a second subscription below.
            foreach(ILad ila in listenedlads)
            {
                ila.PropertyChanging -= this.OnLadPropertyChanging;
                ila.PropertyChanged -= this.OnLadPropertyChanged;
            }
            foreach(IFuncBlock ifb in listenedfbks)
            {
                ifb.PropertyChanging -= this.OnFbkPropertyChanging;
                ifb.PropertyChanged -= this.OnFbkPropertyChanged;
                ifb.CodeChanged -= this.OnFbkCodeChanged;
            }
            foreach(ISt ist in listenedsts)
            {
                ist.PropertyChanging -= this.OnStPropertyChanging;
                ist.PropertyChanged -= this.OnStPropertyChanged;
            }
            listenedlads.Clear();
            listenedfbks.Clear();
            listenedsts.Clear();
            fbkcounter.Clear();
            // With no Project, the program, function-block, ST, library, Modbus and motion
            // branches stay empty.
            if (Project != null)
            {
                foreach(ILad lad in Project.Lads)
                {
                    // Each ladder is subscribed and recorded in listenedlads, so the next Reset
                    // can detach exactly these handlers. It is then passed to Add.
                    lad.PropertyChanging += this.OnLadPropertyChanging;
                    lad.PropertyChanged += this.OnLadPropertyChanged;
                    listenedlads.Add(lad);
                    Add(lad);
                }
                // Function blocks also get CodeChanged, which has a matching removal in the detach
                // loop above.
                foreach (IFuncBlock fbk in Project.Fbks)
                {
                    fbk.PropertyChanging += this.OnFbkPropertyChanging;
                    fbk.PropertyChanged += this.OnFbkPropertyChanged;
                    fbk.CodeChanged += this.OnFbkCodeChanged;
                    listenedfbks.Add(fbk);
                    Add(fbk);
                }
                foreach (ISt ist in Project.Sts)
                {
                    ist.PropertyChanging += this.OnStPropertyChanging;
                    ist.PropertyChanged += this.OnStPropertyChanged;
                    listenedsts.Add(ist);
                    Add(ist);
                }
                foreach (ILibrary lib in Project.Libs)
                    Add(lib);
                // Modbus branches are refilled only when their entry node has a View.
                if (mbsentry.View != null)
                    Reset(Project.Modbus, mbsentry.View);
                if (sdombsentry.View != null)
                    Reset(Project.SDOModbus, sdombsentry.View);
                if (Project.MC != null)
                {
                    // Each G-code file of the motion controller is passed to Add.
                    foreach(IGFile igf in Project.MC.GCC.Files)
                        Add(igf);
                    if (mc_axisentry?.View != null)
                        Reset(Project.MC.LAC, mc_axisentry.View);
                    if (mc_ioentry?.View != null)
                    {
                        // The I/O branch is rebuilt from scratch: a fixed CPU Module node, then an
                        // EtherCAT master node.
                        mc_ioentry.View.Clear();
                        mc_ioentry.View.Add(new ProjTreeItem(Enum_ProjTreeItem.MC_CpuModule, 0, "CPU Module"));
                        // The new master item is stored in mc_ethercatmasteentry before the next
                        // line uses its View as the parent for the slave nodes.
                        mc_ioentry.View.Add(mc_ethercatmasteentry = new ProjTreeItem(Enum_ProjTreeItem.MC_EtherCatMaster, 0, Project.MC.LBC.EtherCat));
                        Reset(Project.MC.LBC.EtherCat, mc_ethercatmasteentry.View);
                    }
                }
            }
            // UDV branches depend only on UDVProject, so they refresh even when Project is null.
            if(UDVProject != null)
            {
                if (udv_srnentry?.View != null)
                    Reset(UDVProject.Screens, udv_srnentry.View);
                if (udv_wndentry?.View != null)
                    Reset(UDVProject.Windows, udv_wndentry.View);
                if (udv_hisentry?.View != null)
                    Reset(UDVProject.Histories, udv_hisentry.View);
                if (udv_altentry?.View != null)
                    Reset(UDVProject.Alerts, udv_altentry.View);
            }
            // The tree's freeze state is restored from the control's IsFreeze instead of being
            // forced to false.
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Lists the networks of a ladder as children of tree. A null ladder leaves tree untouched.
        /// </summary>
        protected void Reset(ILad lad, MTreeCore tree)
        {
            if (lad == null) return;
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            // Networks are listed only when App.MC.GXW3Pro is null. Otherwise the node is left
            // empty after the clear.
            if (App.MC.GXW3Pro == null)
                for (int i = 0; i < lad.Count; ++i)
                {
                    // Networks are read by index 0..Count-1, so the tree order follows the
                    // ladder's order.
                    ILadNet ilt = lad[i];
                    ProjTreeItem item = new ProjTreeItem(Enum_ProjTreeItem.Network, 0, ilt);
                    tree.Add(item);
                }
            UI_Tree.IsFreeze = IsFreeze;
        }

        protected void Reset(IFuncBlock fbk, MTreeCore tree)
        {
            if (fbk == null) return;
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            // One Func node is added per function, in the order the function block enumerates
            // them.
            foreach (IFunc func in fbk)
            {
                ProjTreeItem item = new ProjTreeItem(Enum_ProjTreeItem.Func, 0, func);
                tree.Add(item);
            }
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Refills a Modbus node with one child per entry, by index. A null system leaves the node
        /// as it was.
        /// </summary>
        protected void Reset(IModbusSystem ms, MTreeCore tree)
        {
            if (ms == null) return;
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            for (int i = 0; i < ms.Count; ++i)
            {
                IModbus imb = ms[i];
                ProjTreeItem item = new ProjTreeItem(Enum_ProjTreeItem.Modbus, 0, imb);
                tree.Add(item);
            }
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Same as the Modbus overload, but children are tagged Modbus_SDO.
        /// </summary>
        protected void Reset(ISDOModbusSystem ms, MTreeCore tree)
        {
            if (ms == null) return;
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            for (int i = 0; i < ms.Count; ++i)
            {
                ISDOModbus imb = ms[i];
                ProjTreeItem item = new ProjTreeItem(Enum_ProjTreeItem.Modbus_SDO, 0, imb);
                tree.Add(item);
            }
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Builds a library's subtree: an ordered Program folder and an ordered FuncBlock folder.
        /// Each library item is placed at its own path inside the matching folder.
        /// </summary>
        protected void Reset(ILibrary lib, MTreeCore tree)
        {
            if (lib == null) return;
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            // The folder item is created with a resource string as its Data. That Data is then
            // replaced by a ProjTreeFolder, which needs the item itself and so can only be built
            // afterwards.
            ProjTreeItem ladfolder = new ProjTreeItem
                (Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Program, Common.Properties.Resources.Program);
            ProjTreeFolder ladptf = new ProjTreeFolder(ladfolder, Common.Properties.Resources.Program);
            ladfolder.Data = ladptf;
            MTreeCore mladtc = tree.Add(ladfolder);
            // IsOrdered is set on the folder node before children are added.
            mladtc.IsOrdered = true;
            foreach (ILibLad ill in lib.Lads)
            {
                ProjTreeItem item = new ProjTreeItem(Enum_ProjTreeItem.Program, 0, ill);
                // GetFromPath resolves ill.Path below the Program folder. It calls
                // _CreateSubProgramFolder for intermediate levels, and the returned node's Data
                // becomes the program item.
                MTreeCore mtc = mladtc.GetFromPath(ill.Path, _CreateSubProgramFolder, false);
                mtc.Data = item;
            }
            ProjTreeItem fbkfolder = new ProjTreeItem
                (Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.FuncBlock, Common.Properties.Resources.FuncBlock);
            ProjTreeFolder fbkptf = new ProjTreeFolder(fbkfolder, Common.Properties.Resources.FuncBlock);
            fbkfolder.Data = fbkptf;
            MTreeCore mfbktc = tree.Add(fbkfolder);
            mfbktc.IsOrdered = true;
            foreach (ILibFuncBlock ilf in lib.Fbks)
            {
                ProjTreeItem itemfblock = new ProjTreeItem(Enum_ProjTreeItem.FuncBlock, 0, ilf);
                // Function blocks resolve their path the same way, with _CreateFuncBlockFolder for
                // intermediate levels.
                MTreeCore mtc = mfbktc.GetFromPath(ilf.Path, _CreateFuncBlockFolder, false);
                mtc.Data = itemfblock;
                // Each library function is added as a child of its block's node, with Data set
                // explicitly to the same item.
                for (int k = 0; k < ilf.Count; ++k)
                {
                    ILibFunc lfunc = ilf[k];
                    ProjTreeItem itemfunc = new ProjTreeItem(Enum_ProjTreeItem.Func, 0, lfunc);
                    mtc.Add(itemfunc).Data = itemfunc;
                }
            }
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Refills the screens node. There is no null check on screens, and foreach over a null
        /// sequence throws NullReferenceException, so callers must pass a collection.
        /// </summary>
        protected void Reset(IEnumerable<IUDVScreen> screens, MTreeCore tree)
        {
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            foreach (IUDVScreen srn in screens)
            {
                ProjTreeItem treeitem = new ProjTreeItem(Enum_ProjTreeItem.UDV_Screen, 0, srn);
                tree.Add(treeitem);
            }
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Same pattern as the screens overload, with items tagged UDV_Window.
        /// </summary>
        protected void Reset(IEnumerable<IUDVWindow> windows, MTreeCore tree)
        {
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            foreach (IUDVWindow srn in windows)
            {
                ProjTreeItem treeitem = new ProjTreeItem(Enum_ProjTreeItem.UDV_Window, 0, srn);
                tree.Add(treeitem);
            }
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Same pattern, with items tagged UDV_History.
        /// </summary>
        protected void Reset(IEnumerable<IUDVHistory> histories, MTreeCore tree)
        {
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            foreach (IUDVHistory srn in histories)
            {
                ProjTreeItem treeitem = new ProjTreeItem(Enum_ProjTreeItem.UDV_History, 0, srn);
                tree.Add(treeitem);
            }
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Same pattern, with items tagged UDV_Alert.
        /// </summary>
        protected void Reset(IEnumerable<IUDVAlertBase> alerts, MTreeCore tree)
        {
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            foreach (IUDVAlertBase srn in alerts)
            {
                ProjTreeItem treeitem = new ProjTreeItem(Enum_ProjTreeItem.UDV_Alert, 0, srn);
                tree.Add(treeitem);
            }
            UI_Tree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// Lists the ladder-controlled axes by index as PLCControlAxis nodes. axiscolle is
        /// dereferenced without a null check.
        /// </summary>
        protected void Reset(Common.MotionControls.LadderAxis.ILadderAxisCollection axiscolle, MTreeCore tree)
        {
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            for (int i = 0; i < axiscolle.Count; ++i)
            {
                Common.MotionControls.LadderAxis.ILadderAxis imb = axiscolle[i];
                ProjTreeItem item = new ProjTreeItem(Enum_ProjTreeItem.PLCControlAxis, 0, imb);
                tree.Add(item);
            }
            UI_Tree.IsFreeze = false;
        }

        /// <summary>
        /// Refills the EtherCAT master node with one MC_EtherCatSlave child per slave config, in
        /// enumeration order.
        /// </summary>
        protected void Reset(Common.MotionControls.Bus.IEtherCatConfig ethercat, MTreeCore tree)
        {
            UI_Tree.IsFreeze = true;
            ClearAndDisposeChildren(tree);
            foreach (Common.MotionControls.Bus.ISlaveConfig imc in ethercat.Slaves)
            {
                ProjTreeItem item = new ProjTreeItem(Enum_ProjTreeItem.MC_EtherCatSlave, 0, imc);
                tree.Add(item);
            }
            UI_Tree.IsFreeze = false;
        }
        #endregion //==== 移譲も文 ====================
    }
}
