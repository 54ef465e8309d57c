/*
 * Drives the ladder view's right-click menus, its monitor-edit popups, its redraws when power flow
 * changes and its AI-generation controls, and reports which units and values are on screen for
 * monitoring. Right-click picks a context menu from the view state and moves Lad.Select to the
 * network or row hit. When App.MC?.GXW3Pro is set, the AI calls, Visibles and
 * GetMonitorViewportElements pass the work to App.GXW3LV.ActivedItem; VisibleUnits does too when
 * that item is not null. The visible-unit and value enumerators read Lad and the _AnalyzeViewport
 * result through the Dispatcher. They split the viewport into a header net, full middle nets and a
 * footer net.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Converts.Logics;

using Draverio.View.Programs.Dialogs;
using Draverio.View.Programs.STs;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.FBDs;
using Draverio.View.Programs.Ladders.Rulers;
using Draverio.View.Programs.Ladders.Drawings;
using Draverio.View.Programs.Ladders.Values;

namespace Draverio.View.Programs.Ladders
{
    public partial class LadView : UserControl, ILadView, IMonitorViewport
    {
        /// <summary>
        /// Handles only the right button on a LadRulerItem. The ruler item carries at most one core
        /// that is used, checked in the order ladder, STL, FBD. For that core, the ContextMenu is
        /// chosen first, by priority: a comment row clears it and stops; a pending symbol
        /// preparation selects argtextmenu; monitor status selects monitormenu; anything else
        /// selects editmenu. After that, the item kind decides what gets selected and which popup
        /// opens.
        /// </summary>
        private void UI_V_ButtonMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                // 检查按下的撒子按键。
                if (!(sender is LadRulerItem)) return;
                LadRulerItem item = (LadRulerItem)sender;

                if (item.LadCore != null)
                {
                    ILadScanItem ladItem = item.LadCore;
                    // Returning here leaves the selection as it was, and with a null ContextMenu
                    // no menu appears on a comment row.
                    if (ladItem.E == Enum_ILadScanItem.Comment) { ContextMenu = null; return; }
                    else if (symbolprepare != null) { ContextMenu = argtextmenu; }
                    else if (Lad?.Status == Enum_LadStatus.Monitor/*MC,且运行中*/) { ContextMenu = monitormenu; }
                    else { ContextMenu = editmenu; }
                    // Kinds other than Unit, Flow and Work only set the ContextMenu above and
                    // select nothing.
                    switch (ladItem.E)
                    {
                        case Enum_ILadScanItem.Unit:
                            // A network header click hands only the net to Select.Enter, then
                            // opens networkmenu directly rather than waiting for the ContextMenu.
                            Lad.Select.Enter(ladItem.Net);
                            networkmenu.IsOpen = true;
                            break;
                        case Enum_ILadScanItem.Flow:
                        case Enum_ILadScanItem.Work:
                            // A row click enters the hit row Y at column 0 of that net, so rowmenu
                            // acts on the row and not on the cell under the pointer.
                            Lad.Select.Enter(ladItem.Net, 0, ladItem.Y);
                            rowmenu.IsOpen = true;
                            break;
                        default: break;
                    }
                }
                else if (item.StlCore != null)
                {
                    // STL scan items hold their own StlNet, and their LadNet is what Lad.Select
                    // works on, so the selection calls match the ladder branch.
                    IStlScanItem stlItem = item.StlCore;
                    if (stlItem.E == Enum_IStlScanItem.Comment) { ContextMenu = null; return; }
                    else if (symbolprepare != null) { ContextMenu = argtextmenu; }
                    else if (Lad?.Status == Enum_LadStatus.Monitor/*MC,且运行中*/) { ContextMenu = monitormenu; }
                    else { ContextMenu = editmenu; }
                    switch (stlItem.E)
                    {
                        case Enum_IStlScanItem.Unit:
                            Lad.Select.Enter(stlItem.StlNet.LadNet);
                            networkmenu.IsOpen = true;
                            break;
                        case Enum_IStlScanItem.Flow:
                        case Enum_IStlScanItem.Work:
                            Lad.Select.Enter(stlItem.StlNet.LadNet, 0, stlItem.Y);
                            rowmenu.IsOpen = true;
                            break;
                        default: break;
                    }
                }
                else if (item.FbdCore != null)
                {
                    // FBD adds one step ahead of the symbol check: a pending fbdargprepare shows
                    // fbdargmenu first.
                    IFbdScanItem fbdItem = item.FbdCore;
                    if (fbdItem.E == Enum_IFbdScanItem.Comment) { ContextMenu = null; return; }
                    else if (fbdargprepare != null) { ContextMenu = fbdargmenu; }
                    else if (symbolprepare != null) { ContextMenu = argtextmenu; }
                    else if (Lad?.Status == Enum_LadStatus.Monitor/*MC,且运行中*/) { ContextMenu = monitormenu; }
                    else { ContextMenu = editmenu; }
                    switch (fbdItem.E)
                    {
                        case Enum_IFbdScanItem.Unit:
                            Lad.Select.Enter(fbdItem.FbdNet.LadNet);
                            networkmenu.IsOpen = true;
                            break;
                        case Enum_IFbdScanItem.Flow:
                        case Enum_IFbdScanItem.Work:
                            // As with the other cores, the row is entered through the FBD net's
                            // LadNet, at column 0.
                            Lad.Select.Enter(fbdItem.FbdNet.LadNet, 0, fbdItem.Y);
                            rowmenu.IsOpen = true;
                            break;
                        default: break;
                    }
                }
            }
        }

        // Monitor - 编辑
        private void OnMonitorEditModeSelected(object sender, RoutedEventArgs e)
        {
            // Runs once the monitor dialog reports a choice. The branch is picked by the type of
            // HitItem. A boolean edit, meaning the value was chosen and not the program and
            // IsEditBoolean is set, selects the hit cell and opens UI_BoolButton. In every other
            // case the value box opens, unless MonitorUnfinishedString returns true for the value,
            // and then nothing changes.
            if (!(sender is SelectEditProgramOrValueDialog)) return;
            SelectEditProgramOrValueDialog dialog = (SelectEditProgramOrValueDialog)sender;

            if (dialog.HitItem is LadScanItem)
            {
                LadScanItem item = (LadScanItem)dialog.HitItem;
                ILadVal ladval = dialog.LadVal;

                // 修改Bool
                if (dialog.IsEditProgram == false && dialog.IsEditBoolean)
                {
                    // The hit cell is selected before the popup opens, so both popups open with
                    // the selection on that cell.
                    Lad?.Select?.Enter(item.Net, item.X, item.Y);

                    UI_BoolButton.LadVal = ladval;
                    IsBoolOpened = true;
                }

                // Monitor元素
                else if (MonitorUnfinishedString(ladval) == false)
                {
                    Lad?.Select?.Enter(item.Net, item.X, item.Y);

                    // IsMonitor is true only when the user picked the value and not the program.
                    // The same box then serves both editing and live monitoring.
                    UI_ValBox.IsMonitor = dialog.IsEditProgram == false;
                    UI_ValBox.LadVal = ladval;
                    // The box starts out of input mode each time it opens, so text left from an
                    // earlier open is not taken as fresh input.
                    UI_ValBox.IsInputing = false;
                    IsValBoxOpened = true;
                }
            }

            else if (dialog.HitItem is StlScanItem)
            {
                StlScanItem item = (StlScanItem)dialog.HitItem;
                ILadVal ladval = dialog.LadVal;

                // 修改Bool
                if (dialog.IsEditProgram == false && dialog.IsEditBoolean)
                {
                    // STL cells are located by X and Y inside the STL net's underlying LadNet.
                    Lad?.Select?.Enter(item.StlNet.LadNet, item.X, item.Y);

                    UI_BoolButton.LadVal = ladval;
                    IsBoolOpened = true;
                }

                // Monitor元素
                else if (MonitorUnfinishedString(ladval) == false)
                {
                    Lad?.Select?.Enter(item.StlNet.LadNet, item.X, item.Y);

                    UI_ValBox.IsMonitor = dialog.IsEditProgram == false;
                    UI_ValBox.LadVal = ladval;
                    UI_ValBox.IsInputing = false;
                    IsValBoxOpened = true;
                }
            }

            else if (dialog.HitItem is FbdScanItem)
            {
                FbdScanItem item = (FbdScanItem)dialog.HitItem;
                // FBD hits carry an IFbdVal rather than an ILadVal, so the popups get FbdVal. The
                // unfinished-string check below reads the ladder value inside it.
                IFbdVal ladfbdval = dialog.FbdVal;

                // 修改Bool
                if (dialog.IsEditProgram == false && dialog.IsEditBoolean)
                {
                    Lad?.Select?.Enter(item.FbdNet.LadNet, item.X, item.Y);

                    UI_BoolButton.FbdVal = ladfbdval;
                    IsBoolOpened = true;
                }

                // Monitor元素
                else if (MonitorUnfinishedString(ladfbdval.LadVal) == false)
                {
                    Lad?.Select?.Enter(item.FbdNet.LadNet, item.X, item.Y);

                    UI_ValBox.IsMonitor = dialog.IsEditProgram == false;
                    UI_ValBox.FbdVal = ladfbdval;
                    UI_ValBox.IsInputing = false;
                    IsValBoxOpened = true;
                }
            }
        }

        private void CV_Sts_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The clip rectangle starts at the origin and takes the new size, so after a resize to
            // 300×200 anything CV_Sts draws outside (0,0,300,200) is hidden.
            RectangleGeometry ractg = new RectangleGeometry(new Rect(e.NewSize));
            CV_Sts.Clip = ractg;
        }

        /// <summary>
        /// Redraws the view items that show the power flow of one ladder cell. Three Flow scan
        /// items, indexes 0 to 2, are built for the cell, and LadScanner maps each one to a column
        /// and row of the UI_In grid. The item at that spot is updated, and so is its left
        /// neighbour. Work items are refreshed only when the show mode includes ShowOnCell. Nothing
        /// happens when Lad is null.
        /// </summary>
        private void OnLadCellFlowChanged(object sender, LadNetCellBoolFlowChangedEventArgs e)
        {
            if (Lad == null) return;

            // CellFlow
            for (int i = 0; i < 3; i++)
            {
                LadScanItem item = new LadScanItem(Enum_ILadScanItem.Flow, e.LadNet, e.X, e.Y, i);

                int x = LadScanner.GetX(item);
                int y = LadScanner.GetY(item);

                UIElement uie = UI_In[x, y];

                // Grid slots that are not LadViewItem, such as empty ones, are skipped.
                if (uie is LadViewItem) { ((LadViewItem)uie).Update(); }

                // The left-neighbour refresh is skipped in column 0, so the grid is never indexed
                // at -1. For example, a flow item mapped to x=5 updates columns 5 and 4, and one
                // mapped to x=0 updates column 0 only.
                if (x > 0)
                {
                    uie = UI_In[--x, y];
                    if (uie is LadViewItem) { ((LadViewItem)uie).Update(); }
                }
            }

            // CellWork
            if ((Lad.ShowMode & Enum_ShowMode.ShowOnCell) != 0)
            {
                // The Work item always uses index 0, so one slot and its left neighbour are
                // refreshed for the cell's work display.
                LadScanItem item = new LadScanItem(Enum_ILadScanItem.Work, e.LadNet, e.X, e.Y, 0);

                int x = LadScanner.GetX(item);
                int y = LadScanner.GetY(item);

                UIElement uie = UI_In[x, y];

                if (uie is LadViewItem) { ((LadViewItem)uie).Update(); }

                if (x > 0)
                {
                    uie = UI_In[--x, y];
                    if (uie is LadViewItem) { ((LadViewItem)uie).Update(); }
                }
            }
        }
        /// <summary>
        /// FBD flow is refreshed through one Flow scan item only. No left neighbour is updated, and
        /// Lad is not checked.
        /// </summary>
        private void OnFbdCellFlowChanged(object sender, FbdNetCellBoolFlowChangedEventArgs e)
        {
            FbdScanItem item = new FbdScanItem(Enum_IFbdScanItem.Flow, e.FbdNet, e.X, e.Y);

            int x = LadScanner.GetX(item);
            int y = LadScanner.GetY(item);

            UIElement uie = UI_In[x, y];

            if (uie is LadViewItem) { ((LadViewItem)uie).Update(); }
        }

        private void BN_CallSource_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips CB_CallSource between Visible and Collapsed.
            CB_CallSource.Visibility = CB_CallSource.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// AI generation counts as active while the UI_AIGen panel is visible. Under GXW3Pro the
        /// active sub-view answers instead.
        /// </summary>
        public bool IsAIActiving()
        {
            #region ZZZ MC 
            if (App.MC?.GXW3Pro != null)
            {
                // Comparing with true turns a missing sub-view or active item into false.
                return App.GXW3LV?.ActivedItem?.IsAIActiving() == true;
            }
            #endregion

            return UI_AIGen.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Reports a pause when AI is not active at all, or when UI_AIGen's drawing mask has no
        /// active child.
        /// </summary>
        public bool IsAIPausing()
        {
            #region ZZZ MC 
            if (App.MC?.GXW3Pro != null)
            {
                return App.GXW3LV?.ActivedItem?.IsAIPausing() == true;
            }
            #endregion

            if (!this.IsAIActiving()) return true;
            return UI_AIGen.UI_DrawingMask.GetActivingChild() == null;
        }

        public void StartAI()
        {
            // Starting with no argument uses generation by serial network.
            StartAI(Enum_LadViewAIGeneration.BySerialNetwork);
        }
        public void StartAI(Enum_LadViewAIGeneration mode)
        {
            #region ZZZ MC 
            // Each AI method below follows one pattern: under GXW3Pro the call goes to the active
            // sub-view and returns, so this view's UI_AIGen is left alone; otherwise UI_AIGen
            // handles it.
            if (App.MC?.GXW3Pro != null)
            {
                App.GXW3LV?.ActivedItem?.StartAI(mode);
                return;
            }
            #endregion

            UI_AIGen.Start(mode);
        }

        public void StopAI()
        {
            #region ZZZ MC 
            if (App.MC?.GXW3Pro != null)
            {
                App.GXW3LV?.ActivedItem?.StopAI();
                return;
            }
            #endregion

            UI_AIGen.Stop();
        }

        public void AutoStopAI()
        {
            #region ZZZ MC 
            if (App.MC?.GXW3Pro != null)
            {
                App.GXW3LV?.ActivedItem?.AutoStopAI();
                return;
            }
            #endregion

            // AutoStop is a separate entry point from Stop on UI_AIGen, and the two are forwarded
            // separately in both paths.
            UI_AIGen.AutoStop();
        }

        public void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment)
        {
            // This overload passes a null logic flower to the full overload.
            DisplayAIGenerated(net, wnd, comment, null);
        }
        public void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment, ILogicDoubleFlower logicflower)
        {
            #region ZZZ MC 
            if (App.MC?.GXW3Pro != null)
            {
                // The sub-view receives only net, window and comment, so the logic flower is not
                // passed on in the GXW3Pro path.
                App.GXW3LV?.ActivedItem?.DisplayAIGenerated(net, wnd, comment);
                return;
            }
            #endregion

            UI_AIGen.DisplayAIGenerated(net, wnd, comment, logicflower);
        }


        /// <summary>
        /// A lazy iterator over the ladder or STL units in the current viewport; FBD programs yield
        /// nothing here. Because it can be enumerated off the UI thread, Lad and the viewport
        /// analysis are read through Dispatcher.Invoke. The analysis result gives the first and
        /// last net indexes N0 and N1, the row range Y0 to Y1 and the column range X0 to X1.
        /// Collapsed nets, where IsExpand is false, add no units.
        /// </summary>
        public IEnumerable<ILadUnit> VisibleUnits
        {
            get
            {
                #region V MC 
                // With GXW3Pro loaded and an active sub-view, that sub-view's visible units are
                // passed through unchanged and nothing from this view is added.
                if (App.MC?.GXW3Pro != null && App.GXW3LV.ActivedItem != null)
                {
                    foreach (ILadUnit u in App.GXW3LV.ActivedItem.VisibleUnits)
                    {
                        yield return u;
                    }
                    yield break;
                }
                #endregion

                // Lad is copied into a local once, and the branches below test the program type on
                // that copy.
                var lad = this.Dispatcher.Invoke(() =>
                {
                    return this.Lad;
                });
                if (lad == null) yield break;
                if (lad.ProgType == Enum_ProgramType.FBD) yield break;

                var rep = this.Dispatcher.Invoke(() =>
                {
                    return _AnalyzeViewport(this.Lad);
                });
                ILadNet N0 = lad[rep.N0];
                ILadNet N1 = lad[rep.N1];

                // When the viewport lies inside one net, the rows Y0 to Y1 and columns X0 to X1
                // are read, both bounds included. For example, Y0=2, Y1=4, X0=0, X1=3 reads 3 × 4
                // = 12 cells, and empty cells are skipped.
                if (rep.N0 == rep.N1)
                {
                    #region Between net
                    if (N0 != null && N0.IsExpand)
                    {
                        #region LD
                        if (lad.ProgType == Enum_ProgramType.Lad)
                        {
                            for (int y = rep.Y0; y <= rep.Y1; y++)
                            {
                                for (int x = rep.X0; x <= rep.X1; x++)
                                {
                                    ILadUnit u = N0.GetU(x, y);
                                    if (u != null) yield return u;
                                }
                            }
                        }
                        #endregion
                        #region STL
                        else if (lad.ProgType == Enum_ProgramType.STL)
                        {
                            for (int y = rep.Y0; y <= rep.Y1; y++)
                            {
                                // An STL net has one unit per row, so there is no column loop.
                                // Only rows whose StlUnit has a LadUnit are yielded.
                                IStlUnit u = N0.StlNet[y];
                                if (u?.LadUnit != null) yield return u.LadUnit;
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                else
                {
                    #region Header net
                    // When the viewport spans several nets, the first net is read from row Y0 to
                    // its end, still limited to columns X0 to X1.
                    if (N0 != null && N0.IsExpand)
                    {
                        #region LD
                        if (lad.ProgType == Enum_ProgramType.Lad)
                        {
                            for (int y = rep.Y0; y < N0.Count; y++)
                            {
                                for (int x = rep.X0; x <= rep.X1; x++)
                                {
                                    ILadUnit u = N0.GetU(x, y);
                                    if (u != null) yield return u;
                                }
                            }
                        }
                        #endregion
                        #region STL
                        else if (lad.ProgType == Enum_ProgramType.STL)
                        {
                            for (int y = rep.Y0; y <= N0.StlNet.Count; y++)
                            {
                                IStlUnit u = N0.StlNet[y];
                                if (u?.LadUnit != null) yield return u.LadUnit;
                            }
                        }
                        #endregion
                    }
                    #endregion

                    #region Full net
                    // The nets strictly between N0 and N1 are wholly on screen, so all their units
                    // are yielded with no row or column filter. For example, N0=3 and N1=6 reads
                    // nets 4 and 5 in full.
                    for (int n = rep.N0 + 1; n < rep.N1; n++)
                    {
                        ILadNet net = lad[n];
                        if (net != null && net.IsExpand)
                        {
                            #region LD
                            if (lad.ProgType == Enum_ProgramType.Lad)
                            {
                                foreach (ILadUnit u in net.GetAll())
                                {
                                    yield return u;
                                }
                            }
                            #endregion
                            #region STL
                            else if (lad.ProgType == Enum_ProgramType.STL)
                            {
                                for (int x = 0; x < net.StlNet.Count; x++)
                                {
                                    IStlUnit u = net.StlNet[x];
                                    if (u?.LadUnit != null) yield return u.LadUnit;
                                }
                            }
                            #endregion
                        }
                    }
                    #endregion

                    #region Footer net
                    // The last net is read from its first row down to Y1, limited to columns X0 to
                    // X1.
                    if (N1 != null && N1.IsExpand)
                    {
                        #region LD
                        if (lad.ProgType == Enum_ProgramType.Lad)
                        {
                            for (int y = 0; y <= rep.Y1; y++)
                            {
                                for (int x = rep.X0; x <= rep.X1; x++)
                                {
                                    ILadUnit u = N1.GetU(x, y);
                                    if (u != null) yield return u;
                                }
                            }
                        }
                        #endregion
                        else if (lad.ProgType == Enum_ProgramType.STL)
                        {
                            for (int y = 0; y <= rep.Y1; y++)
                            {
                                IStlUnit u = N1.StlNet[y];
                                if (u?.LadUnit != null) yield return u.LadUnit;
                            }
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// The FBD counterpart of VisibleUnits, using the same header, middle and footer split. It
        /// yields only for FBD programs. Cells come from each net's FbdNet, expansion is read from
        /// that FbdNet's LadNet, and the header net runs to the FbdNet's Height. There is no
        /// GXW3Pro path.
        /// </summary>
        public IEnumerable<IFbdUnit> VisibleFbdUnits
        {
            get
            {
                var lad = this.Dispatcher.Invoke(() =>
                {
                    return this.Lad;
                });
                if (lad == null) yield break;
                if (lad.ProgType != Enum_ProgramType.FBD) yield break;

                var rep = this.Dispatcher.Invoke(() =>
                {
                    return _AnalyzeViewport(this.Lad);
                });
                ILadNet N0 = lad[rep.N0];
                ILadNet N1 = lad[rep.N1];

                // The null-conditional access lets a missing first or last net turn into a null
                // FbdNet, which the LadNet checks below then skip.
                IFbdNet FbdN0 = N0?.FbdNet;
                IFbdNet FbdN1 = N1?.FbdNet;

                if (rep.N0 == rep.N1)
                {
                    #region Between net
                    if (FbdN0?.LadNet != null && FbdN0.LadNet.IsExpand)
                    {
                        for (int y = rep.Y0; y <= rep.Y1; y++)
                        {
                            for (int x = rep.X0; x <= rep.X1; x++)
                            {
                                IFbdUnit u = FbdN0.GetU(x, y);
                                if (u != null) yield return u;
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Header net
                    if (FbdN0?.LadNet != null && FbdN0.LadNet.IsExpand)
                    {
                        for (int y = rep.Y0; y < FbdN0.Height; y++)
                        {
                            for (int x = rep.X0; x <= rep.X1; x++)
                            {
                                IFbdUnit u = FbdN0.GetU(x, y);
                                if (u != null) yield return u;
                            }
                        }
                    }
                    #endregion

                    #region Full net
                    for (int n = rep.N0 + 1; n < rep.N1; n++)
                    {
                        IFbdNet net = lad[n]?.FbdNet;
                        // A middle net is read only when it exists, has an FbdNet with a LadNet,
                        // and that LadNet is expanded.
                        if (net != null && net.LadNet != null && net.LadNet.IsExpand)
                        {
                            foreach (IFbdUnit u in net.GetAll())
                            {
                                yield return u;
                            }
                        }
                    }
                    #endregion

                    #region Footer net
                    if (FbdN1?.LadNet != null && FbdN1.LadNet.IsExpand)
                    {
                        for (int y = 0; y <= rep.Y1; y++)
                        {
                            for (int x = rep.X0; x <= rep.X1; x++)
                            {
                                IFbdUnit u = FbdN1.GetU(x, y);
                                if (u != null) yield return u;
                            }
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Monitor elements are the values behind visible units. A unit that is a value is yielded
        /// itself; any other unit yields the values it holds.
        /// </summary>
        public IEnumerable<IMonitorViewportElement> Visibles
        {
            get
            {
                #region V MC 
                // When GXW3Pro is loaded, the values of the active sub-view's visible units are
                // the elements. No active item gives an empty sequence.
                if (App.MC?.GXW3Pro != null)
                {
                    if (App.GXW3LV.ActivedItem == null) yield break;
                    var subs = App.GXW3LV.ActivedItem?.VisibleUnits;
                    // Null values inside a unit are skipped, and a unit with Count 0 yields
                    // nothing.
                    foreach (var u in subs) for (int i = 0; i < u.Count; i++) { if (u[i] != null) yield return u[i]; }
                    yield break;
                }
                #endregion

                // These regions are the same as in VisibleUnits, but there is no FBD early exit.
                // An FBD program matches neither the Lad nor the STL branch in any region, so it
                // yields nothing here.
                var lad = this.Dispatcher.Invoke(() =>
                {
                    return this.Lad;
                });
                if (lad == null) yield break;

                var rep = this.Dispatcher.Invoke(() =>
                {
                    return _AnalyzeViewport(this.Lad);
                });
                ILadNet N0 = lad[rep.N0];
                ILadNet N1 = lad[rep.N1];

                if (rep.N0 == rep.N1)
                {
                    #region Between net
                    if (N0 != null && N0.IsExpand)
                    {
                        #region LD
                        if (lad.ProgType == Enum_ProgramType.Lad)
                        {
                            for (int y = rep.Y0; y <= rep.Y1; y++)
                            {
                                for (int x = rep.X0; x <= rep.X1; x++)
                                {
                                    ILadUnit u = N0.GetU(x, y);
                                    // A unit that is an ILadVal is yielded once as itself. Any
                                    // other unit yields each of its non-null indexed values, so a
                                    // unit holding two operands adds two elements.
                                    if (u is ILadVal) yield return (ILadVal)u;
                                    else if (u != null) for (int i = 0; i < u.Count; i++) { if (u[i] != null) yield return u[i]; }
                                }
                            }
                        }
                        #endregion
                        #region STL
                        else if (lad.ProgType == Enum_ProgramType.STL)
                        {
                            for (int y = rep.Y0; y <= rep.Y1; y++)
                            {
                                IStlUnit u = N0.StlNet[y];
                                // An STL row is flattened through its LadUnit the same way: a
                                // value unit is yielded directly, otherwise its non-null indexed
                                // values.
                                if (u?.LadUnit is ILadVal) yield return (ILadVal)u.LadUnit;
                                else if (u?.LadUnit != null) for (int i = 0; i < u.LadUnit.Count; i++) { if (u.LadUnit[i] != null) yield return u.LadUnit[i]; }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                else
                {
                    #region Header net
                    if (N0 != null && N0.IsExpand)
                    {
                        #region LD
                        if (lad.ProgType == Enum_ProgramType.Lad)
                        {
                            for (int y = rep.Y0; y < N0.Count; y++)
                            {
                                for (int x = rep.X0; x <= rep.X1; x++)
                                {
                                    ILadUnit u = N0.GetU(x, y);
                                    if (u is ILadVal) yield return (ILadVal)u;
                                    else if (u != null) for (int i = 0; i < u.Count; i++) { if (u[i] != null) yield return u[i]; }
                                }
                            }
                        }
                        #endregion
                        #region STL
                        else if (lad.ProgType == Enum_ProgramType.STL)
                        {
                            for (int y = rep.Y0; y <= N0.StlNet.Count; y++)
                            {
                                IStlUnit u = N0.StlNet[y];
                                if (u?.LadUnit is ILadVal) yield return (ILadVal)u.LadUnit;
                                else if (u?.LadUnit != null) for (int i = 0; i < u.LadUnit.Count; i++) { if (u.LadUnit[i] != null) yield return u.LadUnit[i]; }
                            }
                        }
                        #endregion
                    }
                    #endregion

                    #region Full net
                    // Fully covered middle nets give the values of all their units, whatever the
                    // column range.
                    for (int n = rep.N0 + 1; n < rep.N1; n++)
                    {
                        ILadNet net = lad[n];
                        if (net != null && net.IsExpand)
                        {
                            #region LD
                            if (lad.ProgType == Enum_ProgramType.Lad)
                            {
                                foreach (ILadUnit u in net.GetAll())
                                {
                                    if (u is ILadVal) yield return (ILadVal)u;
                                    else if (u != null) for (int i = 0; i < u.Count; i++) { if (u[i] != null) yield return u[i]; }
                                }
                            }
                            #endregion
                            #region STL
                            else if (lad.ProgType == Enum_ProgramType.STL)
                            {
                                for (int x = 0; x < net.StlNet.Count; x++)
                                {
                                    IStlUnit u = net.StlNet[x];
                                    if (u?.LadUnit is ILadVal) yield return (ILadVal)u.LadUnit;
                                    else if (u?.LadUnit != null) for (int i = 0; i < u.LadUnit.Count; i++) { if (u.LadUnit[i] != null) yield return u.LadUnit[i]; }
                                }
                            }
                            #endregion
                        }
                    }
                    #endregion

                    #region Footer net
                    if (N1 != null && N1.IsExpand)
                    {
                        #region LD
                        if (lad.ProgType == Enum_ProgramType.Lad)
                        {
                            for (int y = 0; y <= rep.Y1; y++)
                            {
                                for (int x = rep.X0; x <= rep.X1; x++)
                                {
                                    ILadUnit u = N1.GetU(x, y);
                                    if (u is ILadVal) yield return (ILadVal)u;
                                    else if (u != null) for (int i = 0; i < u.Count; i++) { if (u[i] != null) yield return u[i]; }
                                }
                            }
                        }
                        #endregion
                        else if (lad.ProgType == Enum_ProgramType.STL)
                        {
                            // The footer STL net gives the values of rows 0 through Y1.
                            for (int y = 0; y <= rep.Y1; y++)
                            {
                                IStlUnit u = N1.StlNet[y];
                                if (u?.LadUnit is ILadVal) yield return (ILadVal)u.LadUnit;
                                else if (u?.LadUnit != null) for (int i = 0; i < u.LadUnit.Count; i++) { if (u.LadUnit[i] != null) yield return u.LadUnit[i]; }
                            }
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Returns the shared LadViewString for a value, creating one if none exists. The lookup
        /// and the store each take the lock on LadViewString.Instances, a map shared across views.
        /// After the first call, later calls with the same value get the stored reader.
        /// </summary>
        protected LadViewString GetStringReader(ILadVal val)
        {
            LadViewString reader;
            lock (LadViewString.Instances) LadViewString.Instances.TryGetValue(val, out reader);
            if (reader == null)
            {
                reader = new LadViewString(val);
                lock (LadViewString.Instances) LadViewString.Instances[val] = reader;
            }
            return reader;
        }

        // & STB - monitor、editor
        protected IEnumerable<IMonitorViewportElement> GetMonitorViewportElements(ISTB stb)
        {
            // The whole lookup runs on the UI thread through the Dispatcher, and its result is
            // returned to the caller. Under GXW3Pro with an active sub-view, that sub-view
            // answers. Otherwise the elements come from the StEditor in use whose Core is this
            // block.
            return this.Dispatcher.Invoke<IEnumerable<IMonitorViewportElement>>(() =>
            {
                #region V MC 
                if (App.MC?.GXW3Pro != null && App.GXW3LV.ActivedItem != null)
                {
                    return App.GXW3LV.ActivedItem.GetMonitorViewportElements(stb);
                }
                #endregion

                // If several editors share the same Core, the first one in steditor_useds is used.
                StEditor steditor = steditor_useds.FirstOrDefault(_steditor => _steditor.Core == stb);

                // Get and Monitor according reader
                if (steditor == null) return new List<IMonitorViewportElement>();
                return steditor.Visibles;
            });
        }

    }
}
