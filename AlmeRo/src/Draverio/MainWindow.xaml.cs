/*
 * The partial MainWindow class routes state held in WPF dependency properties out to the views and
 * panels it hosts. Each property's static callback forwards to a virtual On...Changed method,
 * which moves event handlers from the old value to the new one and pushes the value into panels
 * such as the main tab, project tree and value lists when they exist. Scale changes go only to the
 * family of views that matches the current main view state. The class also keeps a stack of
 * layered canvases through its IQList members, places a file popup next to its button, and drives
 * an autocomplete popup for ladder value boxes whose keys and chosen items rewrite the box text.
 */
namespace Draverio
{
    using System;
    using System.Linq;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Permissions;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Printing;
    using Core = Draverio.Core;
    using Properties = Draverio.Common.Properties;
    using WPFExtends = System.Windows.WPFExtends;
    using Draverio.Common.UI.Windows;
    using Draverio.Common.UI;
    using Draverio.Common.Collection;
    using Draverio.Extensions.Interfaces;

    public partial class MainWindow : CustomWindow, Draverio.Common.IMainWindow, Draverio.Common.Collection.IQList<Canvas>
    {

        #region Scale

        /// <summary>
        /// The scale bar is updated before the early return, so it tracks Scale even while the main
        /// view state is switching. After that, only the views for the current MainViewState get
        /// the new value, and states not listed in the switch change no view. Ladder views take the
        /// scale through static SetScale calls on two view types rather than through each instance.
        /// </summary>
        protected virtual void OnScaleChanged(DependencyPropertyChangedEventArgs e)
        {
            widget.ScaleBar.Scale = Scale;
            // While a view-state switch is under way, the views are left alone; the views for the
            // new state are not reached from here.
            if (ismainviewstatechanging)
            {
                return;
            }
            switch (MainViewState)
            {
                case Draverio.Common.Enum_MainViewState.Ladder:
                    {
                        Draverio.View.Programs.Ladders.LadViewItem.SetScale(Scale);
                        Draverio.View.GXWorks3.GXW3LadItemView.SetScale(Scale);
                    }
                    break;
                case Draverio.Common.Enum_MainViewState.Funcblock:
                    {
                        // Every function block view registered in App.FV gets the scale, and the
                        // comparison view's function block part is kept in step so both sides of a
                        // compare render at the same size.
                        Draverio.Common.App.FV.ForEach(_fv =>
                        {
                            _fv.Scale = Scale;
                        });
                        compare.SetFuncBlockScale(Scale);
                        break;
                    }
                case Draverio.Common.Enum_MainViewState.St:
                    {
                        Draverio.Common.App.STV.ForEach(_stv =>
                        {
                            _stv.Scale = Scale;
                        });
                        break;
                    }
                case Draverio.Common.Enum_MainViewState.STBlock:
                    {
                        Draverio.Common.App.STBV.ForEach(_stbv =>
                        {
                            _stbv.Scale = Scale;
                        });
                        break;
                    }
                case Draverio.Common.Enum_MainViewState.GCode:
                    {
                        Draverio.Common.App.GCV.ForEach(_gcv =>
                        {
                            _gcv.Scale = Scale;
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// A new seven-element array is built on every get, holding the preset percentages 50 to
        /// 200 in steps of 25. Callers never share an instance, and because an array has a fixed
        /// size, Add or Remove on the returned list throws NotSupportedException.
        /// </summary>
        public System.Collections.Generic.IList <double> NormalizeScales
        {
            get
            {
                return new double[] { 50, 75, 100, 125, 150, 175, 200 };
            }
        }



        #endregion

        #region Project

        public Draverio.Common.IProject Project
        {
            get { return (Draverio.Common.IProject)GetValue(ProjectProperty); }
            set { SetValue(ProjectProperty, value); }
        }

        /// <summary>
        /// Each dependency-property callback in this class follows this pattern: it casts the owner
        /// to MainWindow and calls the matching virtual handler, and any other owner type is
        /// ignored.
        /// </summary>
        static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnProjectChanged(e);
            }
        }

        /// <summary>
        /// The handler is removed from the old project before it is added to the new one, so a
        /// replaced project stops raising PropertyChanged into this window. Each panel that exists
        /// then gets the project or one of its sub-cores. With a null project, the ?. operators
        /// hand every panel a null core.
        /// </summary>
        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is Draverio.Common.IProject)
            {
                ((Draverio.Common.IProject)e.OldValue).PropertyChanged -= OnProjectPropertyChanged;
            }
            if (e.NewValue is Draverio.Common.IProject)
            {
                ((Draverio.Common.IProject)e.NewValue).PropertyChanged += OnProjectPropertyChanged;
            }
            if (maintab != null)
            {
                maintab.Project = Project;
            }
            if (projtree != null)
            {
                projtree.Project = Project;
            }
            if (valelem != null)
            {
                valelem.Core = Project?.VES;
            }
            if (valinit != null)
            {
                valinit.Core = Project?.VIS;
            }
            if (valmoni != null)
            {
                valmoni.Core = Project?.VMS;
            }
            if (iaview != null)
            {
                // The as-casts give the interaction view and the comm debugger a null core
                // whenever the project's IA or CDBG is not of that concrete type.
                iaview.Core = Project?.IA as Draverio.Core.Programs.Values.Interaction;
            }
            if (comdbg != null)
            {
                comdbg.Core = Project?.CDBG as Draverio.Core.Programs.Modbuses.CommDebugger;
            }
            if (breakpoint != null)
            {
                breakpoint.Project = Project;
            }
            // The status-bar texts are cleared only when the project is removed; switching from
            // one project to another keeps them.
            if (Project == null)
            {
                UnderlineMessage = string.Empty;
                LocationMessage = string.Empty;
                ObjectMessage = string.Empty;
            }
            // The title and the dock are refreshed last, so they see panels that already hold the
            // new project.
            UpdateTitle();
            UpdateDock();
        }

        #endregion

        #region CAD

        public Draverio.Common.CAD.ICAD CAD
        {
            get { return (Draverio.Common.CAD.ICAD)GetValue(CADProperty); }
            set { SetValue(CADProperty, value); }
        }

        static void OnPropertyChanged_CAD(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnCADChanged(e);
            }
        }

        /// <summary>
        /// Unlike Project, the CAD value gets no event subscription. It is only copied into the
        /// tree, the main tab and every editor registered in App.CADEditor, so an editor added
        /// later must take CAD on its own.
        /// </summary>
        protected virtual void OnCADChanged(DependencyPropertyChangedEventArgs e)
        {
            if (projtree != null)
            {
                projtree.CADProject = CAD;
            }
            if (maintab != null)
            {
                maintab.CAD = CAD;
            }
            Draverio.Common.App.CADEditor.ForEach(_ce =>
            {
                _ce.Core = CAD;
            });
        }

        #endregion

        #region UDV

        public Draverio.Common.UDVs.IUDVProject UDV
        {
            get { return (Draverio.Common.UDVs.IUDVProject)GetValue(UDVProperty); }
            set { SetValue(UDVProperty, value); }
        }

        static void OnPropertyChanged_UDV(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnUDVChanged(e);
            }
        }

        /// <summary>
        /// The UDV project is only forwarded to the tree and the main tab; no handlers are attached
        /// or removed.
        /// </summary>
        protected virtual void OnUDVChanged(DependencyPropertyChangedEventArgs e)
        {
            if (projtree != null)
            {
                projtree.UDVProject = UDV;
            }
            if (maintab != null)
            {
                maintab.UDV = UDV;
            }
        }

        #endregion

        #region UnderDelay

        public int UnderDelay
        {
            get { return (int)GetValue(UnderDelayProperty); }
            set { SetValue(UnderDelayProperty, value); }
        }

        static void OnPropertyChanged_UnderDelay(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnUnderDelayChanged(e);
            }
        }

        /// <summary>
        /// This handler has no body here. The same holds for the other empty On...Changed methods
        /// below, which derived classes can override.
        /// </summary>
        protected virtual void OnUnderDelayChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region UnderlineMessage

        public string UnderlineMessage
        {
            get { return (string)GetValue(UnderlineMessageProperty); }
            set { SetValue(UnderlineMessageProperty, value); }
        }

        static void OnPropertyChanged_UnderlineMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnUnderlineMessageChanged(e);
            }
        }

        protected virtual void OnUnderlineMessageChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region LocationMessage

        public string LocationMessage
        {
            get { return (string)GetValue(LocationMessageProperty); }
            set { SetValue(LocationMessageProperty, value); }
        }

        static void OnPropertyChanged_LocationMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnLocationMessageChanged(e);
            }
        }

        protected virtual void OnLocationMessageChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion
        
        #region ObjectMessage

        public string ObjectMessage
        {
            get { return (string)GetValue(ObjectMessageProperty); }
            set { SetValue(ObjectMessageProperty, value); }
        }

        static void OnPropertyChanged_ObjectMessage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnObjectMessageChanged(e);
            }
        }

        protected virtual void OnObjectMessageChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region LadValBox

        public Draverio.Common.UI.MLadValBox LadValBox
        {
            get { return (Draverio.Common.UI.MLadValBox)GetValue(LadValBoxProperty); }
            set { SetValue(LadValBoxProperty, value); }
        }

        static void OnPropertyChanged_LadValBox(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnLadValBoxChanged(e);
            }
        }

        /// <summary>
        /// The handlers move from the old box to the new one, so only the current box drives the
        /// popup. The popup is anchored to the box and is open exactly while a box is set, so
        /// LadValPopup_Close, which sets null, also closes it. The list is then refreshed for the
        /// new text.
        /// </summary>
        protected virtual void OnLadValBoxChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is Draverio.Common.UI.MLadValBox)
            {
                Draverio.Common.UI.MLadValBox _v = (Draverio.Common.UI.MLadValBox)e.OldValue;
                _v.TextChanged -= OnLadValBoxTextChanged;
                _v.PreviewKeyDown -= OnLadValBoxPreviewKeyDown;
            }
            if (e.NewValue is Draverio.Common.UI.MLadValBox)
            {
                Draverio.Common.UI.MLadValBox _v = (Draverio.Common.UI.MLadValBox)e.NewValue;
                _v.TextChanged += OnLadValBoxTextChanged;
                _v.PreviewKeyDown += OnLadValBoxPreviewKeyDown;
            }
            ladvalpopup.PlacementTarget = LadValBox;
            ladvalpopup.IsOpen = LadValBox != null;
            LadValPopup_Update();
        }

        /// <summary>
        /// Every edit in the active box recomputes the popup's items through LadValPopup_Update.
        /// </summary>
        void OnLadValBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            LadValPopup_Update();
        }

        /// <summary>
        /// Because this runs as PreviewKeyDown, setting Handled stops Return, Escape and the arrow
        /// keys from reaching the text box, so the caret does not move. Return commits the
        /// highlighted item only when an index is set and the last selection came from the
        /// keyboard; in every other case it just closes the popup.
        /// </summary>
        void OnLadValBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                if (ladvalpopup.SelectedIndex >= 0 && ladvalpopup.LastDevice == Draverio.View.Programs.Ladders.Lines.Enum_LadTextLinePopup_Device.Keyboard)
                {
                    LadValPopup_Select(ladvalpopup.ItemsSource[ladvalpopup.SelectedIndex]);
                }
                else
                {
                    LadValPopup_Close();
                }
            }
            // Closing clears LadValBox, which detaches these handlers through OnLadValBoxChanged.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                LadValPopup_Close();
            }

            if (e.Key == Key.Up)
            {
                e.Handled = true;
                // Arrow keys mark the selection as made from the keyboard. The Return branch above
                // only accepts the highlighted item when this mark is set, so the last Keyboard mark
                // decides whether Return commits an item or just closes the popup.
                ladvalpopup.LastDevice = Draverio.View.Programs.Ladders.Lines.Enum_LadTextLinePopup_Device.Keyboard;
                // Clamping keeps the index inside the list: from 0 it stays at 0, and with 5 items
                // it stops at 4. If the list is empty the Min gives -1, so no item is highlighted
                // and Return does not commit.
                ladvalpopup.SelectedIndex = Math.Min(ladvalpopup.ItemsSource.Count - 1, Math.Max(0, ladvalpopup.SelectedIndex - 1));
            }
            // Down works like Up. From -1, with nothing highlighted, it selects 0, and with 5
            // items it stops at 4. Up from -1 also lands on 0, because Max clamps -2 to 0.
            if (e.Key == Key.Down)
            {
                e.Handled = true;
                ladvalpopup.LastDevice = Draverio.View.Programs.Ladders.Lines.Enum_LadTextLinePopup_Device.Keyboard;
                ladvalpopup.SelectedIndex = Math.Min(ladvalpopup.ItemsSource.Count - 1, Math.Max(0, ladvalpopup.SelectedIndex + 1));
            }
        }

        #endregion

        #region DataGrid

        public Draverio.Common.UI.MDataGrid DataGrid
        {
            get { return (Draverio.Common.UI.MDataGrid)GetValue(DataGridProperty); }
            set { SetValue(DataGridProperty, value); }
        }

        static void OnPropertyChanged_DataGrid(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnDataGridChanged(e);
            }
        }

        /// <summary>
        /// The grid expander is shown only while a data grid is set, and it is collapsed, taking no
        /// layout space, otherwise.
        /// </summary>
        protected virtual void OnDataGridChanged(DependencyPropertyChangedEventArgs e)
        {
            datagridexpand.Visibility = DataGrid != null ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region IsMonitor

        public bool IsMonitor
        {
            get { return (bool)GetValue(IsMonitorProperty); }
            set { SetValue(IsMonitorProperty, value); }
        }

        static void OnPropertyChanged_IsMonitor(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnIsMonitorChanged(e);
            }
        }

        protected virtual void OnIsMonitorChanged(DependencyPropertyChangedEventArgs e)
        {
            // The element list shows its value columns while monitoring.
            if (IsMonitor) valelem?.MonitorPrepare();
            else valelem?.MonitorFinalize();
        }

        #endregion

        #region IsSimulating

        public bool IsSimulating
        {
            get { return (bool)GetValue(IsSimulatingProperty); }
            set { SetValue(IsSimulatingProperty, value); }
        }

        static void OnPropertyChanged_IsSimulating(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnIsSimulatingChanged(e);
            }
        }

        /// <summary>
        /// The menu bar is swapped as a whole: the simulation layout while simulating, the default
        /// layout otherwise.
        /// </summary>
        protected virtual void OnIsSimulatingChanged(DependencyPropertyChangedEventArgs e)
        {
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
        
        #region IsSingleUsed

        public bool IsSingleUsed
        {
            get { return (bool)GetValue(IsSingleUsedProperty); }
            set { SetValue(IsSingleUsedProperty, value); }
        }

        static void OnPropertyChanged_IsSingleUsed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnIsSingleUsedChanged(e);
            }
        }

        protected virtual void OnIsSingleUsedChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region IsSlowerUpdateLadder

        public bool IsSlowerUpdateLadder
        {
            get { return (bool)GetValue(IsSlowerUpdateLadderProperty); }
            set { SetValue(IsSlowerUpdateLadderProperty, value); }
        }

        static void OnPropertyChanged_IsSlowerUpdateLadder(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnIsSlowerUpdateLadderChanged(e);
            }
        }

        protected virtual void OnIsSlowerUpdateLadderChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion


        #region CfcCommand

        public ICommand CfcCommand
        {
            get { return (ICommand)GetValue(CfcCommandProperty); }
            set { SetValue(CfcCommandProperty, value); }
        }

        static void OnPropertyChanged_CfcCommand(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnCfcCommandChanged(e);
            }
        }

        protected virtual void OnCfcCommandChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region Commanders

        public System.Collections.ObjectModel.ObservableCollection <Draverio.Common.UI.IMCommander> Commanders
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<Draverio.Common.UI.IMCommander>)GetValue(CommandersProperty); }
            protected set { SetValue(CommandersProperty, value); }
        }

        static void OnPropertyChanged_Commanders(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnCommandersChanged(e);
            }
        }

        /// <summary>
        /// The CollectionChanged handler moves from the old collection to the new one.
        /// InvalidateRequerySuggested makes WPF query CanExecute again on its commands, so bound
        /// buttons reflect the new set of commanders at once.
        /// </summary>
        protected virtual void OnCommandersChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is System.Collections.ObjectModel.ObservableCollection<Draverio.Common.UI.IMCommander>)
            {
                ((System.Collections.ObjectModel.ObservableCollection<Draverio.Common.UI.IMCommander>)e.OldValue).CollectionChanged -= OnCommandersCollectionChanged;
            }
            if (e.NewValue is System.Collections.ObjectModel.ObservableCollection<Draverio.Common.UI.IMCommander>)
            {
                ((System.Collections.ObjectModel.ObservableCollection<Draverio.Common.UI.IMCommander>)e.NewValue).CollectionChanged += OnCommandersCollectionChanged;
            }

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Adding or removing a commander likewise makes every command's enabled state be checked
        /// again.
        /// </summary>
        void OnCommandersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The explicit interface member hands out the same ObservableCollection typed as IList, so
        /// changes made through the interface still raise CollectionChanged.
        /// </summary>
        System.Collections.Generic.IList<Draverio.Common.UI.IMCommander> Common.IMainWindow.Commanders
        {
            get { return Commanders; }
        }

        #endregion
        
        #region Comparer

        public Draverio.Common.Compares.IProjectComparer Comparer
        {
            get { return (Draverio.Common.Compares.IProjectComparer)GetValue(ComparerProperty); }
            set { SetValue(ComparerProperty, value); }
        }

        static void OnPropertyChanged_Comparer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnComparerChanged(e);
            }
        }

        /// <summary>
        /// The dock is rebuilt whenever a comparer is set or cleared.
        /// </summary>
        protected virtual void OnComparerChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateDock();
        }

        #endregion


        #region MaximizeSize

        public System.Nullable<Size> MaximizeSize
        {
            get { return (System.Nullable<Size>)GetValue(MaximizeSizeProperty); }
            set { SetValue(MaximizeSizeProperty, value); }
        }

        static void OnPropertyChanged_MaximizeSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnMaximizeSizeChanged(e);
            }
        }

        /// <summary>
        /// The size is copied to App.MC.UDV.FullScreenSize only when that UDV exists and
        /// MaximizeSize has a value. Setting MaximizeSize to null leaves the previous full-screen
        /// size in place.
        /// </summary>
        protected virtual void OnMaximizeSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Draverio.Common.App.MC.UDV != null)
            {
                if (MaximizeSize.HasValue)
                {
                    Draverio.Common.App.MC.UDV.FullScreenSize = MaximizeSize.Value;
                }
            }
        }

        #endregion
        
        #region MaximizeTopLeftFixed

        public System.Nullable<Vector> MaximizeTopLeftFixed
        {
            get { return (System.Nullable<Vector>)GetValue(MaximizeTopLeftFixedProperty); }
            set { SetValue(MaximizeTopLeftFixedProperty, value); }
        }

        static void OnPropertyChanged_MaximizeTopLeftFixed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnMaximizeTopLeftFixedChanged(e);
            }
        }

        protected virtual void OnMaximizeTopLeftFixedChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        #region Extension

        public IExtension Extension
        {
            get { return (IExtension)GetValue(ExtensionProperty); }
            set { SetValue(ExtensionProperty, value); }
        }

        static void OnPropertyChanged_Extension(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                ((MainWindow)d).OnExtensionChanged(e);
            }
        }

        /// <summary>
        /// The dock is rebuilt for the new extension before MainViewState_Update runs, so the
        /// view-state update works on the new dock.
        /// </summary>
        protected virtual void OnExtensionChanged(DependencyPropertyChangedEventArgs e)
        {
            InitializeDock();
            MainViewState_Update();
        }

        #endregion

        #region Main

        public Draverio.Common.Mains.MainTabs.IMainTab MainTab
        {
            get
            {
                return maintab;
            }
        }

        /// <summary>
        /// The views reached through maintab return null until maintab exists, while SfcView,
        /// ValElem and ValMoni return their fields directly.
        /// </summary>
        public Draverio.Common.Programs.Ladders.ILadView LadView
        {
            get
            {
                return maintab?.LadView;
            }
        }

        public Draverio.Common.Programs.SFCs.ISfcView SfcView
        {
            get
            {
                return sfcview;
            }
        }

        public Draverio.Common.Programs.FuncBlocks.IFuncBlockView FbkView
        {
            get
            {
                return maintab?.FbkView;
            }
        }

        public Draverio.Common.Programs.Modbuses.IModbusView MbsView
        {
            get
            {
                return maintab?.MbsView;
            }
        }

        public Draverio.Common.Programs.Values.IValElemWindow ValElem
        {
            get
            {
                return valelem;
            }
        }

        public Draverio.Common.Programs.Values.IValMoniWindow ValMoni
        {
            get
            {
                return valmoni;
            }
        }

        #endregion


        public bool IsClosed
        {
            get { return isclosed; }
        }


        #region IQList

        /// <summary>
        /// Count is the number of layer canvases in cvs, and the indexer returns canvas id directly
        /// with no range check.
        /// </summary>
        public int Count
        {
            get
            {
                return cvs.Count();
            }
        }

        public Canvas this[int id]
        {
            get
            {
                return cvs[id];
            }
        }

        /// <summary>
        /// Canvas i gets a ZIndex of -i, so layer 0 is drawn on top. For example, three canvases
        /// get 0, -1 and -2.
        /// </summary>
        protected void InvalidateCanvasOrder()
        {
            for (int i = 0; i < Count; i++)
            {
                Panel.SetZIndex(this[i], -i);
            }
        }

        /// <summary>
        /// A level outside cvs is ignored. The element is detached from any current parent first,
        /// because WPF throws InvalidOperationException when an element that already has a parent
        /// is added to another panel.
        /// </summary>
        public void Add(int lv, FrameworkElement ui)
        {
            if (lv < 0 || lv >= cvs.Count())
            {
                return;
            }
            Remove(0, ui);
            cvs[lv].Children.Add(ui);
        }

        /// <summary>
        /// The element is detached through ClearParent from whatever parent it has. Add and Move
        /// rely on this to free the element before giving it a new parent.
        /// </summary>
        public void Remove(int lv, FrameworkElement ui)
        {
            ui.ClearParent();
        }

        public void Move(int lv0, int lv1, FrameworkElement ui)
        {
            Remove(lv0, ui);
            Add(lv1, ui);
        }

        /// <summary>
        /// Within a level, each raise increments that level's counter in cvticks and uses it as the
        /// element's ZIndex. With a counter of 3, the element gets 4, and the next raise on that
        /// level gets 5. When lv is outside cvticks, Move removes the element and Add, given the
        /// same out-of-range level, places it nowhere, so the element is left without a parent.
        /// </summary>
        public void Raise(int lv, FrameworkElement ui)
        {
            if (lv < 0 || lv >= cvticks.Count())
            {
                Move(lv, lv, ui);
                return;
            }
            Panel.SetZIndex(ui, ++cvticks[lv]);
        }

        /// <summary>
        /// A level outside cvs is ignored; otherwise every child of that canvas is removed.
        /// </summary>
        public void Clear(int lv)
        {
            if (lv < 0 || lv >= cvs.Count())
            {
                return;
            }
            cvs[lv].Children.Clear();
        }

        /// <summary>
        /// An empty array is returned for a level outside cvs. Otherwise the result lazily casts
        /// the canvas's live Children collection, so it reflects later changes.
        /// </summary>
        public IEnumerable <UIElement> GetEnums(int lv)
        {
            if (lv < 0 || lv >= cvs.Count())
            {
                return new UIElement[0];
            }
            return cvs[lv].Children.Cast <UIElement>();
        }

        /// <summary>
        /// The first canvas that has the element anywhere below it gives the level, and -1 means no
        /// canvas contains it.
        /// </summary>
        public int GetLv(FrameworkElement ui)
        {
            for (int i = 0; i < cvs.Count(); i++)
            {
                if (cvs[i].IsAncestorOf(ui))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The element's origin is translated into the canvas's coordinates. A null element or a
        /// bad level gives (0,0), which cannot be told apart from an element sitting at the canvas
        /// origin.
        /// </summary>
        public Point GetPos(int lv, FrameworkElement ui)
        {
            if (ui == null || lv < 0 || lv >= cvs.Count())
            {
                return new Point();
            }
            return ui.TranslatePoint(new Point(), cvs[lv]);
        }

        #endregion


        /// <summary>
        /// The button is pinned at (2,1) on its canvas, and the popup is hidden so it is not left
        /// at a position computed for the old layout.
        /// </summary>
        public void FileButton_Follow()
        {
            if (widget == null || filebutton == null)
            {
                return;
            }
            Canvas.SetLeft(filebutton, 2);
            Canvas.SetTop(filebutton, 1);
            FilePopup_Hide();
        }

        /// <summary>
        /// The popup is placed at the button's position within the button's parent, moved down by
        /// half the button's height. A button at (2,1) with ActualHeight 30 puts the popup at
        /// (2,16). Nothing happens when the button has no FrameworkElement parent.
        /// </summary>
        public void FilePopup_Follow()
        {
            if (filepopup == null)
            {
                return;
            }
            if (!(filebutton?.Parent is FrameworkElement))
            {
                return;
            }
            FrameworkElement _fe = (FrameworkElement)filebutton.Parent;
            Point _pos = filebutton.TranslatePoint(new Point(), _fe);
            Canvas.SetLeft(filepopup, _pos.X);
            Canvas.SetTop(filepopup, _pos.Y + filebutton.ActualHeight / 2);
        }

        public void FilePopup_Change()
        {
            if (filepopup == null)
            {
                return;
            }
            if (filepopup.IsVisible)
            {
                FilePopup_Hide();
            }
            else
            {
                FilePopup_Show();
            }
        }

        /// <summary>
        /// The popup is positioned before it is made visible, so it never shows at a stale spot. A
        /// popup that is already visible is not moved.
        /// </summary>
        public void FilePopup_Show()
        {
            if (filepopup == null)
            {
                return;
            }
            if (filepopup.IsVisible)
            {
                return;
            }
            FilePopup_Follow();
            filepopup.Visibility = Visibility.Visible;
        }

        public void FilePopup_Hide()
        {
            if (filepopup == null)
            {
                return;
            }
            if (!filepopup.IsVisible)
            {
                return;
            }
            // Hidden, unlike Collapsed, keeps the popup's layout space.
            filepopup.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Opening and closing only set LadValBox; OnLadValBoxChanged wires the handlers and shows
        /// or hides the popup.
        /// </summary>
        public void LadValPopup_Open(Draverio.Common.UI.MLadValBox tb)
        {
            LadValBox = tb;
        }

        public void LadValPopup_Close()
        {
            LadValBox = null;
        }

        public bool LadValPopup_IsOpened()
        {
            return LadValBox != null;
        }

        /// <summary>
        /// Through the interface, any FrameworkElement can be passed, but only an MLadValBox opens
        /// the popup and other elements are ignored.
        /// </summary>
        void Common.IMainWindow.LadValPopup_Open(FrameworkElement fe)
        {
            if (!(fe is Draverio.Common.UI.MLadValBox))
            {
                return;
            }
            LadValPopup_Open((Draverio.Common.UI.MLadValBox)fe);
        }

        /// <summary>
        /// An item can be a plain IValInfo, or an IValInputKey that supplies both base and info, or
        /// an ILad. An ILad writes its name, hides the popup and returns, with LadValBox still set
        /// and its handlers attached. Otherwise the info's address is preferred as the text, and
        /// the base's enum name is used when no info exists.
        /// </summary>
        public void LadValPopup_Select(object item)
        {
            if (LadValBox == null)
            {
                return;
            }
            Draverio.Common.Programs.Ladders.ILadVal _val = LadValBox.LadVal;
            Draverio.Common.Programs.Values.IValBaseType _base = null;
            Draverio.Common.Programs.Values.IValInfo _info = null;
            Draverio.Common.Programs.Values.IValInputKey _key = null;
            Draverio.Common.Programs.Ladders.ILadValType _type = _val?.Type;
            if (item is Draverio.Common.Programs.Values.IValInfo)
            {
                _info = (Draverio.Common.Programs.Values.IValInfo)item;
            }
            if (item is Draverio.Common.Programs.Values.IValInputKey)
            {
                _key = (Draverio.Common.Programs.Values.IValInputKey)item;
                _base = _key.Bas;
                _info = _key.Info;
            }
            if (item is Draverio.Common.Programs.Ladders.ILad)
            {
                LadValBox.Text = ((Draverio.Common.Programs.Ladders.ILad)item).Name;
                ladvalpopup.IsOpen = false;
                return;
            }
            if (_info != null)
            {
                LadValBox.Text = _info.Address;
            }
            else if (_base != null)
            {
                LadValBox.Text = _base.E.ToString();
            }
            // A non-negative argument rewrites the text by key kind. With address D100 and
            // argument 3, V gives D100V3, Z gives D100Z3 and BitWord gives K3D100, with the
            // argument first. WordBit prints the argument in hex, so 10 gives D100.A.
            if (_key != null && _key.Argument >= 0)
            {
                if (_key.E == Draverio.Common.Programs.Values.Enum_IValInputKey.V)
                {
                    LadValBox.Text = string.Format("{0}V{1}", _info.Address, _key.Argument);
                }
                if (_key.E == Draverio.Common.Programs.Values.Enum_IValInputKey.Z)
                {
                    LadValBox.Text = string.Format("{0}Z{1}", _info.Address, _key.Argument);
                }
                if (_key.E == Draverio.Common.Programs.Values.Enum_IValInputKey.BitWord)
                {
                    LadValBox.Text = string.Format("K{1}{0}", _info.Address, _key.Argument);
                }
                if (_key.E == Draverio.Common.Programs.Values.Enum_IValInputKey.WordBit)
                {
                    LadValBox.Text = string.Format("{0}.{1:X}", _info.Address, _key.Argument);
                }
            }
            // The caret moves to the end so further typing continues after the inserted text.
            LadValBox.CaretIndex = LadValBox.Text.Length;
            if (_info != null && _type != null)
            {
                for (int i = 0; i < _type.Count; i++)
                {
                    Draverio.Common.Programs.Ladders.ILadVal _t = _type[i];
                    if (_t?.Store != null && _t.Store.Bas.E == _info.Bas.E)
                    {
                        break;
                    }
                }
            }
            // The popup closes only when info was resolved, so choosing an item that gave only a
            // base type leaves it open for further input.
            if (_info != null)
            {
                LadValPopup_Close();
            }
        }
    }
}
