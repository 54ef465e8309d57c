/*
 * Holds the main window's dependency-property wrappers and their change callbacks, and passes some
 * of those changes on to child views, docked panels and the menu bar. Project, CAD and UDV changes
 * are pushed into the project tree, main tab and related windows. Scale changes go to the view
 * family that matches MainViewState, unless a view-state switch is in progress. LadValBox is the
 * one piece of state behind the ladder value popup: opening sets it, closing nulls it, and its
 * change callback moves event handlers and popup placement. Canvas layers are addressed by index
 * into cvs, and cvticks keeps a per-layer counter for Z ordering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Compares;
using Draverio.Common.UI;
using Draverio.Common.UI.Windows;
using Draverio.Common.Mains.MainTabs;
using Draverio.Common.CAD;
using Draverio.Common.UDVs;
using Draverio.Common.MotionControls.GCode;
using Draverio.Extensions.Interfaces;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.Modbuses;

using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.Ladders.Lines;
using Draverio.View.GXWorks3;

namespace Draverio
{
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        #region Dependency Properties

        #region Scale

        /// <summary>
        /// 默认缩放比例列表
        /// </summary>
        public IList<double> NormalizeScales
        {
            // A new array is built on every read, so a caller that edits an element does not
            // affect later reads. Calling Add or Remove through IList on this fixed-size array
            // throws NotSupportedException.
            get
            {
                return new double[] { 50, 75, 100, 125, 150, 175, 200 };
            }
        }

        /// <summary>
        /// <inheritdoc cref="Scale"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnScaleChanged(DependencyPropertyChangedEventArgs e)
        {
            // 可修改尺子比例尺
            widget.ScaleBar.Scale = Scale;

            // The ruler has already taken the new Scale by this point. During a main-view-state
            // switch this return skips the views, so only the ruler follows Scale.
            if (ismainviewstatechanging) { return; }
            // Only the view family for the current state is rescaled. A MainViewState value not
            // listed below matches no case and leaves every view unchanged.
            switch (MainViewState)
            {
                case Enum_MainViewState.Ladder:
                    // Ladder state updates both ladder item view types through SetScale called on
                    // the type itself, not on a single instance.
                    LadViewItem.SetScale(Scale);
                    GXW3LadItemView.SetScale(Scale);
                    break;

                case Enum_MainViewState.Fbk:
                    // Every function-block view in App.FV gets the same Scale, not just the
                    // visible one. The ST, STBV and G-code cases below follow the same pattern
                    // with their own App collections.
                    App.FV.ForEach(_fv => _fv.Scale = Scale);
                    break;

                case Enum_MainViewState.ST:
                    App.STV.ForEach(_stv => _stv.Scale = Scale);
                    break;

                case Enum_MainViewState.STBV:
                    App.STBV.ForEach(_stbv => _stbv.Scale = Scale);
                    break;

                case Enum_MainViewState.GCode:
                    App.GCV.ForEach(_gcv => _gcv.Scale = Scale);
                    break;
            }
        }

        #endregion

        #region Project

        /// <summary>
        /// 项目数据
        /// </summary>
        public IProject Project
        {
            get
            {
                return (IProject)GetValue(ProjectProperty);
            }
            set
            {
                SetValue(ProjectProperty, value);
            }
        }
        /// <summary>
        /// Static callback for the dependency property. The type check guards the cast and hands
        /// off to the virtual instance handler, so a subclass can override the reaction. The later
        /// OnPropertyChanged_* methods repeat this pattern.
        /// </summary>
        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnProjectChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="Project"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old project is unsubscribed before the new one is subscribed. After any number
            // of replacements the window then listens only to the current project, and a dropped
            // project keeps no handler pointing back at this window.
            if (e.OldValue is IProject old) { old.PropertyChanged -= OnProjectPropertyChanged; }
            if (e.NewValue is IProject add) { add.PropertyChanged += OnProjectPropertyChanged; }

            // Each child field may still be null, so every assignment is guarded. When Project is
            // null the ?. operators hand null cores and projects to the children.
            if (maintab != null) { maintab.Project = Project; }
            if (projtree != null) { projtree.Project = Project; }
            if (valelem != null) { valelem.Core = Project?.VES; }
            if (valinit != null) { valinit.Core = Project?.VIS; }
            if (valmoni != null) { valmoni.Core = Project?.VMS; }
            // The as casts give null instead of throwing when IA or CDBG is not the concrete
            // Interaction or CommDebugger type.
            if (iaview != null) { iaview.Core = Project?.IA as Interaction; }
            if (comdbg != null) { comdbg.Core = Project?.CDBG as CommDebugger; }
            if (breakpoint != null) { breakpoint.Project = Project; }

            // Status texts are cleared only when the project goes to null. Switching to another
            // non-null project keeps the previous messages until something else sets them.
            if (Project == null)
            {
                UnderlineMessage = string.Empty;
                LocationMessage = string.Empty;
                ObjectMessage = string.Empty;
            }
            // Title and dock are refreshed on every project change, including a change to null.
            UpdateTitle();
            UpdateDock();
        }

        #endregion

        #region CAD

        /// <summary>
        /// CAD项目数据
        /// </summary>
        public ICAD CAD
        {
            get
            {
                return (ICAD)GetValue(CADProperty);
            }
            set
            {
                SetValue(CADProperty, value);
            }
        }
        private static void OnPropertyChanged_CAD(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnCADChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="CAD"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCADChanged(DependencyPropertyChangedEventArgs e)
        {
            // Every editor in App.CADEditor gets the new CAD as its Core, including null when CAD
            // is cleared.
            if (projtree != null) { projtree.CADProject = CAD; }
            if (maintab != null) { maintab.CAD = CAD; }
            App.CADEditor.ForEach(_ce => _ce.Core = CAD);
        }

        #endregion

        #region UDV

        /// <summary>
        /// UDV项目数据
        /// </summary>
        public IUDVProject UDV
        {
            get
            {
                return (IUDVProject)GetValue(UDVProperty);
            }
            set
            {
                SetValue(UDVProperty, value);
            }
        }
        private static void OnPropertyChanged_UDV(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnUDVChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="UDV"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnUDVChanged(DependencyPropertyChangedEventArgs e)
        {
            // A UDV change reaches only the project tree and the main tab. No App-level collection
            // is updated here.
            if (projtree != null) { projtree.UDVProject = UDV; }
            if (maintab != null) { maintab.UDV = UDV; }
        }

        #endregion

        #region View

        #region UnderDelay

        /// <summary>
        /// 延迟次数
        /// </summary>
        public int UnderDelay
        {
            get
            {
                return (int)GetValue(UnderDelayProperty);
            }
            set
            {
                SetValue(UnderDelayProperty, value);
            }
        }
        private static void OnPropertyChanged_UnderDelay(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnUnderDelayChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="UnderDelay"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnUnderDelayChanged(DependencyPropertyChangedEventArgs e)
        {
            /* do nothing */
        }

        #endregion

        #region Message

        #region UnderlineMessage

        /// <summary>
        /// 横线上的消息
        /// </summary>
        public string UnderlineMessage
        {
            get
            {
                return (string)GetValue(UnderlineMessageProperty);
            }
            set
            {
                SetValue(UnderlineMessageProperty, value);
            }
        }
        private static void OnPropertyChanged_UnderlineMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnUnderlineMessageChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="UnderlineMessage"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnUnderlineMessageChanged(DependencyPropertyChangedEventArgs e)
        {
            /* do nothing */
        }

        #endregion

        #region LocationMessage

        /// <summary>
        /// 界面下方最左边的消息
        /// </summary>
        public string LocationMessage
        {
            get
            {
                return (string)GetValue(LocationMessageProperty);
            }
            set
            {
                SetValue(LocationMessageProperty, value);
            }
        }
        private static void OnPropertyChanged_LocationMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnLocationMessageChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="LocationMessage"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnLocationMessageChanged(DependencyPropertyChangedEventArgs e)
        {
            /* do nothing */
        }

        #endregion

        #region ObjectMessage

        /// <summary>
        /// 界面下方第二行左边的消息
        /// </summary>
        public string ObjectMessage
        {
            get
            {
                return (string)GetValue(ObjectMessageProperty);
            }
            set
            {
                SetValue(ObjectMessageProperty, value);
            }
        }
        private static void OnPropertyChanged_ObjectMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnObjectMessageChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="ObjectMessage"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnObjectMessageChanged(DependencyPropertyChangedEventArgs e)
        {
            /* do nothing */
        }

        #endregion

        #endregion

        #region LadVal

        #region LadValBox

        /// <summary>
        /// 输入实体结构文本提示框
        /// </summary>
        public MLadValBox LadValBox
        {
            get
            {
                return (MLadValBox)GetValue(LadValBoxProperty);
            }
            set
            {
                SetValue(LadValBoxProperty, value);
            }
        }
        private static void OnPropertyChanged_LadValBox(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnLadValBoxChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="LadValBox"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnLadValBoxChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old box is detached first. A box that is no longer the target then stops
            // refreshing the popup and stops having its keys intercepted.
            if (e.OldValue is MLadValBox old)
            {
                old.TextChanged -= OnLadValBoxTextChanged;
                old.PreviewKeyDown -= OnLadValBoxPreviewKeyDown;
            }
            if (e.NewValue is MLadValBox add)
            {
                add.TextChanged += OnLadValBoxTextChanged;
                add.PreviewKeyDown += OnLadValBoxPreviewKeyDown;
            }

            // Placement and IsOpen both follow LadValBox. Setting it to null therefore closes the
            // popup, and the Update call below refreshes the contents for the new box or for none.
            ladvalpopup.PlacementTarget = LadValBox;
            ladvalpopup.IsOpen = LadValBox != null;
            LadValPopup_Update();
        }
        private void OnLadValBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            LadValPopup_Update();
        }
        private void OnLadValBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is always marked handled so the text box never processes it. An item is
            // accepted only when one is selected and LastDevice is V, which the Up and Down
            // branches set. Otherwise the popup is closed.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                if (ladvalpopup.SelectedItem != null && ladvalpopup.LastDevice == Enum_LadTextLinePopup_Device.V)
                {
                    LadValPopup_Select(ladvalpopup.SelectedItem);
                }
                else
                {
                    LadValPopup_Close();
                }
            }
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                LadValPopup_Close();
            }
            if (e.Key == Key.Up)
            {
                e.Handled = true;
                ladvalpopup.LastDevice = Enum_LadTextLinePopup_Device.V;
                // The new index is clamped to the list. With 5 items at index 0, Up gives Max(0,
                // Min(4, -1)) = 0. With nothing selected (-1), Down below gives Min(4, 0) = 0.
                // With an empty list the result is 0.
                ladvalpopup.SelectedIndex = Math.Max(0, Math.Min(ladvalpopup.ItemsSource.Count - 1, ladvalpopup.SelectedIndex - 1));
            }
            if (e.Key == Key.Down)
            {
                e.Handled = true;
                ladvalpopup.LastDevice = Enum_LadTextLinePopup_Device.V;
                // With 5 items already at index 4, Down gives Max(0, Min(4, 5)) = 4, so the
                // selection stays on the last item instead of wrapping.
                ladvalpopup.SelectedIndex = Math.Max(0, Math.Min(ladvalpopup.ItemsSource.Count - 1, ladvalpopup.SelectedIndex + 1));
            }
        }

        #endregion

        #endregion

        #region UDVs

        #region GridEditor

        /// <summary>
        /// 表格编辑器
        /// </summary>
        public MDataGrid DataGrid
        {
            get
            {
                return (MDataGrid)GetValue(DataGridProperty);
            }
            set
            {
                SetValue(DataGridProperty, value);
            }
        }
        private static void OnPropertyChanged_DataGrid(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnDataGridChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="DataGrid"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDataGridChanged(DependencyPropertyChangedEventArgs e)
        {
            // The expand control is shown only while a grid editor is assigned. Clearing DataGrid
            // collapses it so it takes no layout space.
            datagridexpand.Visibility = (DataGrid == null ? Visibility.Collapsed : Visibility.Visible);
        }

        #endregion

        #endregion

        #region Values

        #region IsMonitor

        /// <summary>
        /// 有没有处于监视态中
        /// </summary>
        public bool IsMonitor
        {
            get
            {
                return (bool)GetValue(IsMonitorProperty);
            }
            set
            {
                SetValue(IsMonitorProperty, value);
            }
        }
        private static void OnPropertyChanged_IsMonitor(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnIsMonitorChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="IsMonitor"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsMonitorChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region IsSimulating

        /// <summary>
        /// 正在仿真中
        /// </summary>
        public bool IsSimulating
        {
            get
            {
                return (bool)GetValue(IsSimulatingProperty);
            }
            set
            {
                SetValue(IsSimulatingProperty, value);
            }
        }
        private static void OnPropertyChanged_IsSimulating(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnIsSimulatingChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="IsSimulating"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsSimulatingChanged(DependencyPropertyChangedEventArgs e)
        {
            // On every change the menu bar is rebuilt as either the simulation menu or the default
            // menu.
            if (IsSimulating)
            {
                widget.MenuBar_Simulate();
            }
            else
            {
                widget.MenuBar_Default();
            }
        }

        #endregion

        #endregion

        #region IsSingleUsed

        /// <summary>
        /// 只想看一下值，就不想改变任何监视内容，以及任何系统值的规则
        /// </summary>
        public bool IsSingleUsed
        {
            get
            {
                return (bool)GetValue(IsSingleUsedProperty);
            }
            set
            {
                SetValue(IsSingleUsedProperty, value);
            }
        }
        private static void OnPropertyChanged_IsSingleUsed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnIsSingleUsedChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="IsSingleUsed"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsSingleUsedChanged(DependencyPropertyChangedEventArgs e)
        {
            /* do nothing */
        }

        #endregion

        #region IsSlowerUpdateLadder

        /// <summary>
        /// 方便慢速更新梯形图bug
        /// </summary>
        public bool IsSlowerUpdateLadder
        {
            get
            {
                return (bool)GetValue(IsSlowerUpdateLadderProperty);
            }
            set
            {
                SetValue(IsSlowerUpdateLadderProperty, value);
            }
        }
        private static void OnPropertyChanged_IsSlowerUpdateLadder(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnIsSlowerUpdateLadderChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="IsSlowerUpdateLadder"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnIsSlowerUpdateLadderChanged(DependencyPropertyChangedEventArgs e)
        {
            /* do nothing */
        }

        #endregion

        #region CFC

        /// <summary>
        /// CFC解析
        /// </summary>
        public ICommand CfcCommand
        {
            get
            {
                return (ICommand)GetValue(CfcCommandProperty);
            }
            set
            {
                SetValue(CfcCommandProperty, value);
            }
        }
        private static void OnPropertyChanged_CfcCommand(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnCfcCommandChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="CfcCommand"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCfcCommandChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Commanders

        /// <summary>
        /// 菜单栏绑定
        /// </summary>
        public ObservableCollection<IMCommander> Commanders
        {
            get
            {
                return (ObservableCollection<IMCommander>)GetValue(CommandersProperty);
            }
            protected set
            {
                SetValue(CommandersProperty, value);
            }
        }
        private static void OnPropertyChanged_Commanders(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnCommandersChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="Commanders"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCommandersChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ObservableCollection<IMCommander> old) { old.CollectionChanged -= OnCommandersCollectionChanged; }
            if (e.NewValue is ObservableCollection<IMCommander> add) { add.CollectionChanged += OnCommandersCollectionChanged; }

            // InvalidateRequerySuggested makes WPF ask every command's CanExecute again. Menu
            // items bound to commanders then refresh their enabled state when the collection is
            // replaced.
            CommandManager.InvalidateRequerySuggested();
        }
        private void OnCommandersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adding or removing a commander also triggers a requery, so the enabled state stays
            // current without replacing the whole collection.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// This explicit interface member exposes the same ObservableCollection as an IList.
        /// Changes made through IMainWindow still raise CollectionChanged and the requery above.
        /// </summary>
        IList<IMCommander> IMainWindow.Commanders { get { return Commanders; } }

        #endregion

        #region Comparer

        /// <summary>
        /// 项目比较器
        /// </summary>
        public IProjectComparer Comparer
        {
            get
            {
                return (IProjectComparer)GetValue(ComparerProperty);
            }
            set
            {
                SetValue(ComparerProperty, value);
            }
        }
        private static void OnPropertyChanged_Comparer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnComparerChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="Comparer"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnComparerChanged(DependencyPropertyChangedEventArgs e)
        {
            // Changing the comparer only rebuilds the dock layout. Project data and views are left
            // alone.
            UpdateDock();
        }

        #endregion

        #region Maximize

        /// <summary>
        /// 最大化时将要达到的大小
        /// </summary>
        public Size? MaximizeSize
        {
            get
            {
                return (Size?)GetValue(MaximizeSizeProperty);
            }
            set
            {
                SetValue(MaximizeSizeProperty, value);
            }
        }
        private static void OnPropertyChanged_MaximizeSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnMaximizeSizeChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="MaximizeSize"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMaximizeSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The size is pushed only when App.MC.UDV exists and MaximizeSize has a value. Setting
            // MaximizeSize to null leaves the last FullScreenSize in place.
            if (App.MC.UDV != null)
            {
                if (MaximizeSize.HasValue) { App.MC.UDV.FullScreenSize = (Size)MaximizeSize; }
            }
        }

        /// <summary>
        /// 最大化时的固定偏移量
        /// </summary>
        public Vector? MaximizeTopLeftFixed
        {
            get
            {
                return (Vector?)GetValue(MaximizeTopLeftFixedProperty);
            }
            set
            {
                SetValue(MaximizeTopLeftFixedProperty, value);
            }
        }
        private static void OnPropertyChanged_MaximizeTopLeftFixed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnMaximizeTopLeftFixedChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="MaximizeTopLeftFixed"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMaximizeTopLeftFixedChanged(DependencyPropertyChangedEventArgs e)
        {
            /* do nothing */
        }

        #endregion

        #region Extension

        /// <summary>
        /// 扩展类
        /// </summary>
        public IExtension Extension
        {
            get
            {
                return (IExtension)GetValue(ExtensionProperty);
            }
            set
            {
                SetValue(ExtensionProperty, value);
            }
        }
        private static void OnPropertyChanged_Extension(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow) { ((MainWindow)d).OnExtensionChanged(e); }
        }

        /// <summary>
        /// <inheritdoc cref="Extension"/>
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnExtensionChanged(DependencyPropertyChangedEventArgs e)
        {
            // Dock is rebuilt before the main view state is updated, so the state update runs
            // against the dock built for the new extension.
            InitializeDock();
            MainViewState_Update();
        }

        #endregion

        #endregion

        #endregion

        #region Common Interface

        #region MainTab

        /// <summary>
        /// 返回视图转发
        /// </summary>
        public IMainTab MainTab
        {
            // These forwarding properties return the window's own child fields or the main tab's
            // views. Those that go through maintab return null while maintab is null.
            get
            {
                return maintab;
            }
        }

        /// <summary>
        /// 返回视图转发
        /// </summary>
        public ILadView LadView
        {
            get
            {
                return maintab?.LadView;
            }
        }

        /// <summary>
        /// 返回视图转发
        /// </summary>
        public ISfcView SfcView
        {
            get
            {
                // The SFC view comes from the window's own sfcview field, not from the main tab
                // like the ladder, function-block and Modbus views.
                return sfcview;
            }
        }

        /// <summary>
        /// 返回视图转发
        /// </summary>
        public IFuncBlockView FbkView
        {
            get
            {
                return maintab?.FbkView;
            }
        }

        /// <summary>
        /// 返回视图转发
        /// </summary>
        public IModbusView MbsView
        {
            get
            {
                return maintab?.MbsView;
            }
        }

        /// <summary>
        /// 返回视图转发
        /// </summary>
        public IValElemWindow ValElem
        {
            get
            {
                return valelem;
            }
        }

        /// <summary>
        /// 返回视图转发
        /// </summary>
        public IValMoniWindow ValMoni
        {
            get
            {
                return valmoni;
            }
        }

        #endregion

        #region IsClosed

        /// <summary>
        /// 正在或已经关闭主界面
        /// </summary>
        public bool IsClosed
        {
            get
            {
                // Read-only view of the isclosed field; nothing in this class sets it.
                return isclosed;
            }
        }

        #endregion

        #endregion

        #region IQList<Canvas>

        public int Count
        {
            get
            {
                // LINQ Count() is evaluated on every read, and Add, Clear and the other layer
                // methods use it for their range checks.
                return cvs.Count();
            }
        }

        public Canvas this[int id]
        {
            get
            {
                // No range check here: an out-of-range id fails inside the cvs indexer, unlike the
                // guarded layer methods below.
                return cvs[id];
            }
        }

        /// <summary>
        /// 启用Zindex绝对值
        /// </summary>
        protected void InvalidateCanvasOrder()
        {
            // Z indices go down with the layer number. With 3 canvases, layers 0, 1 and 2 get 0,
            // -1 and -2, so among siblings in the same panel a lower layer index draws on top.
            for (int i = 0; i < Count; i++) { Panel.SetZIndex(this[i], -i); }
        }

        /// <summary>
        /// An out-of-range layer is ignored silently and the element keeps its current parent.
        /// Otherwise the element is first detached from wherever it is, because Remove ignores its
        /// layer argument, and then appended to layer lv.
        /// </summary>
        public void Add(int lv, FrameworkElement ui)
        {
            if (lv < 0 || lv >= cvs.Count()) { return; }
            Remove(0, ui);
            cvs[lv].Children.Add(ui);
        }

        public void Remove(int lv, FrameworkElement ui)
        {
            // The layer argument is not used. The whole operation is delegated to ClearParent on
            // the element itself.
            ui.ClearParent();
        }

        public void Move(int lv0, int lv1, FrameworkElement ui)
        {
            // If lv1 is out of range, Add returns without adding anything, so the element is left
            // detached after this Remove.
            Remove(lv0, ui);
            Add(lv1, ui);
        }

        public void Raise(int lv, FrameworkElement ui)
        {
            // For an index outside cvticks, Move is called with the same layer on both sides
            // instead of bumping a counter. In range, the layer's tick is incremented first and
            // used as the ZIndex: with a tick of 7 the element gets 8 and the next raise gets 9,
            // so the latest raised element is on top.
            if (lv < 0 || lv >= cvticks.Count()) { Move(lv, lv, ui); return; }
            Panel.SetZIndex(ui, ++cvticks[lv]);
        }

        public void Clear(int lv)
        {
            // Out-of-range layers are ignored. For a valid layer every child is removed at once,
            // without touching other layers.
            if (lv < 0 || lv >= cvs.Count()) { return; }
            cvs[lv].Children.Clear();
        }

        public IEnumerable<UIElement> GetEnums(int lv)
        {
            // An invalid layer yields an empty array rather than null. For a valid layer, Cast is
            // deferred, so the sequence reflects the canvas children at the moment it is
            // enumerated.
            if (lv < 0 || lv >= cvs.Count()) { return new UIElement[] { }; }
            return cvs[lv].Children.Cast<UIElement>();
        }

        public int GetLv(FrameworkElement ui)
        {
            for (int i = 0; i < cvs.Count(); i++)
            {
                // IsAncestorOf matches at any depth, not only direct children. The first matching
                // layer wins, and -1 means the element is on no layer.
                if (cvs[i].IsAncestorOf(ui)) { return i; }
            }
            return -1;
        }

        public Point GetPos(int lv, FrameworkElement ui)
        {
            // A null element or an invalid layer gives (0,0). Otherwise the result is the
            // element's top-left corner in the layer's coordinates; TranslatePoint throws if the
            // two share no visual tree.
            if (ui == null || lv < 0 || lv >= cvs.Count()) { return new Point(); }
            return ui.TranslatePoint(new Point(0, 0), cvs[lv]);
        }

        #endregion

        #region FileButton & FilePopup

        /// <inheritdoc />
        public void FileButton_Follow()
        {
            // Needs both widget and filebutton. The button is pinned at (2,1) on its canvas and
            // any open file popup is hidden.
            if (widget == null || filebutton == null) { return; }
            Canvas.SetLeft(filebutton, 2);
            Canvas.SetTop(filebutton, 1);
            FilePopup_Hide();
        }

        /// <inheritdoc />
        public void FilePopup_Follow()
        {
            if (filepopup == null) { return; }
            // The popup needs the button's parent to compute a position, and does nothing without
            // it. The popup is placed at the button's top-left within that parent, moved down by
            // half the button height: a button at (2,1) with ActualHeight 24 puts the popup at
            // (2,13).
            if (!(filebutton?.Parent is FrameworkElement fepar)) { return; }
            var pos = filebutton.TranslatePoint(new Point(0, 0), fepar);
            Canvas.SetLeft(filepopup, pos.X);
            Canvas.SetTop(filepopup, pos.Y + filebutton.ActualHeight / 2);
        }

        /// <inheritdoc />
        public void FilePopup_Change()
        {
            if (filepopup == null) { return; }
            // Toggle: a visible popup is hidden, otherwise it is shown.
            if (filepopup.IsVisible) { FilePopup_Hide(); return; }
            FilePopup_Show();
        }

        /// <inheritdoc />
        public void FilePopup_Show()
        {
            if (filepopup == null) { return; }
            // IsVisible also reflects ancestors, so this check uses rendered visibility, not the
            // Visibility property. The popup is repositioned before being shown so it opens next
            // to the button's current place.
            if (filepopup.IsVisible) { return; }
            FilePopup_Follow();
            filepopup.Visibility = Visibility.Visible;
        }

        /// <inheritdoc />
        public void FilePopup_Hide()
        {
            if (filepopup == null) { return; }
            if (!filepopup.IsVisible) { return; }
            // Hidden, not Collapsed, keeps the popup's layout space while it is invisible.
            filepopup.Visibility = Visibility.Hidden;
        }

        #endregion

        #region LadValPopup

        /// <inheritdoc />
        public void LadValPopup_Open(MLadValBox tb)
        {
            // Opening is only this assignment; OnLadValBoxChanged hooks the box, places and opens
            // the popup, and refreshes its items.
            LadValBox = tb;
        }

        /// <inheritdoc />
        public void LadValPopup_Close()
        {
            // Setting null runs the same callback, which unhooks the box and sets the popup's
            // IsOpen to false.
            LadValBox = null;
        }

        /// <inheritdoc />
        public bool LadValPopup_IsOpened()
        {
            return LadValBox != null;
        }
        void IMainWindow.LadValPopup_Open(FrameworkElement fe)
        {
            // Elements that are not MLadValBox are ignored, so the interface call never changes
            // the current box.
            if (!(fe is MLadValBox tb)) { return; }
            LadValPopup_Open(tb);
        }

        /// <inheritdoc />
        public void LadValPopup_Select(object item)
        {
            // Without an attached box there is nothing to write to, so the call does nothing.
            if (LadValBox == null) { return; }
            var lad = LadValBox.LadVal;
            var ltp = lad?.Type;
            IValBaseType iValBaseType = null;
            IValInfo iValInfo = null;
            IValInputKey iValInputType = null;

            // An IValInfo item is used directly. An IValInputKey item supplies both its base type
            // and its info, overriding the IValInfo match if the item is both.
            if (item is IValInfo _) { iValInfo = (IValInfo)item; }
            if (item is IValInputKey ivit0)
            {
                iValInputType = ivit0;
                iValBaseType = iValInputType.Bas;
                iValInfo = iValInputType.Info;
            }
            // A ladder item writes its name and closes the popup directly, but LadValBox stays
            // set, so the box remains hooked to key and text events.
            if (item is ILad nil)
            {
                LadValBox.Text = nil.Name;
                ladvalpopup.IsOpen = false;
                return;
            }

            // An address takes priority. Without info, the base type's enum name is written
            // instead.
            if (iValInfo != null) { LadValBox.Text = iValInfo.Address; }
            else if (iValBaseType != null) { LadValBox.Text = iValBaseType.E.ToString(); }
            // A non-negative Argument adds a suffix around the address. With Address "A" and
            // Argument 3: D gives "AV3", E gives "AZ3", K gives "K3A". L with Argument 26 gives
            // "A.1A" because of the uppercase hex format.
            if (iValInputType != null && iValInputType.Argument >= 0)
            {
                if (iValInputType.E == Enum_IValInputKey.D) { LadValBox.Text = string.Format("{0}V{1}", iValInfo.Address, iValInputType.Argument); }
                if (iValInputType.E == Enum_IValInputKey.E) { LadValBox.Text = string.Format("{0}Z{1}", iValInfo.Address, iValInputType.Argument); }
                if (iValInputType.E == Enum_IValInputKey.K) { LadValBox.Text = string.Format("K{1}{0}", iValInfo.Address, iValInputType.Argument); }
                if (iValInputType.E == Enum_IValInputKey.L) { LadValBox.Text = string.Format("{0}.{1:X}", iValInfo.Address, iValInputType.Argument); }
            }
            // The caret is moved to the end so further typing continues after the inserted text.
            LadValBox.CaretIndex = LadValBox.Text.Length;

            if (iValInfo != null && ltp != null)
            {
                for (int i = 0; i < ltp.Count; i++)
                {
                    var ld = ltp[i];
                    if (ld?.Store?.Bas.E == iValInfo.Bas.E) { break; }
                }
            }

            // The box is released only when an address was resolved. A choice that set only a base
            // type keeps the box attached and the popup open.
            if (iValInfo != null) { LadValPopup_Close(); }
        }

        #endregion
    }
}
