using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Dock;
using Draverio.Extensions.Interfaces;
using Draverio.View.Mains.MenuBars;
using Draverio.View.Mains.MenuBars.Builders;
using Draverio.View.Mains.Windows.Scales;

namespace Draverio.View.Mains.Windows
{
    /// <summary>
    /// The main window's content on its top layer: the title line with the quick command bar, the
    /// ribbon menu bar of the current mode, the dock frame that holds every panel (the main tabs,
    /// the project tree, the lists ...) in the current mode's layout, and the status line with
    /// the progress, the scan periods, the PLC error and the scale. Alt shows the access keys
    /// of the menu bar and the title line's commands over it.
    /// </summary>
    public partial class MainWindowWidget : UserControl
    {
        #region MainWindow, WindowState (the widget covers the window, as the single use widget)

        public static readonly DependencyProperty MainWindowProperty = DependencyProperty.Register(nameof(MainWindow), typeof(IMainWindow), typeof(MainWindowWidget), new PropertyMetadata(null, OnPropertyChanged_MainWindow));
        public IMainWindow MainWindow { get => (IMainWindow)GetValue(MainWindowProperty); set => SetValue(MainWindowProperty, value); }
        private static void OnPropertyChanged_MainWindow(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = (MainWindowWidget)d;
            if (e.OldValue is Window ow) ow.SizeChanged -= me.OnWorkspaceSizeChanged;
            if (e.NewValue is Window nw) nw.SizeChanged += me.OnWorkspaceSizeChanged;
            me.FitToWindow();
        }

        public static readonly DependencyProperty WindowStateProperty = DependencyProperty.Register(nameof(WindowState), typeof(WindowState), typeof(MainWindowWidget), new PropertyMetadata(WindowState.Normal, (d, e) => ((MainWindowWidget)d).FitToWindow()));
        public WindowState WindowState { get => (WindowState)GetValue(WindowStateProperty); set => SetValue(WindowStateProperty, value); }

        private void OnWorkspaceSizeChanged(object sender, SizeChangedEventArgs e) { FitToWindow(); }

        /// <summary>
        /// The window's size; a maximized window (not full screen) loses 16 on each axis to its
        /// frame, like the single use widget.
        /// </summary>
        private void FitToWindow()
        {
            if (MainWindow == null) return;
            bool frame = WindowState == WindowState.Maximized && !MainWindow.IsFullScreenMaximize;
            Width = Math.Max(0, MainWindow.ActualWidth - (frame ? 16 : 0));
            Height = Math.Max(0, MainWindow.ActualHeight - (frame ? 16 : 0));
        }

        #endregion

        #region Title, IsMonitor, IsSimulating

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(MainWindowWidget), new PropertyMetadata(string.Empty));
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

        public static readonly DependencyProperty IsMonitorProperty = DependencyProperty.Register(nameof(IsMonitor), typeof(bool), typeof(MainWindowWidget), new PropertyMetadata(false, (d, e) => ((MainWindowWidget)d).UpdateStatusBackground()));
        public bool IsMonitor { get => (bool)GetValue(IsMonitorProperty); set => SetValue(IsMonitorProperty, value); }

        public static readonly DependencyProperty IsSimulatingProperty = DependencyProperty.Register(nameof(IsSimulating), typeof(bool), typeof(MainWindowWidget), new PropertyMetadata(false, (d, e) => ((MainWindowWidget)d).UpdateStatusBackground()));
        public bool IsSimulating { get => (bool)GetValue(IsSimulatingProperty); set => SetValue(IsSimulatingProperty, value); }

        /// <summary>
        /// The status line takes the title line's colour, its active colour while monitoring or
        /// simulating.
        /// </summary>
        private void UpdateStatusBackground()
        {
            var status = IsMonitor || IsSimulating ? Enum_ColorStatus.Active : Enum_ColorStatus.Background;
            DP_Status.Background = App.RS?[Enum_ColorUsage.Topline, status]?.Brush ?? Brushes.DimGray;
        }

        #endregion

        #region Status line

        public static readonly DependencyProperty ProgressMessageProperty = DependencyProperty.Register(nameof(ProgressMessage), typeof(string), typeof(MainWindowWidget), new PropertyMetadata(string.Empty));
        public string ProgressMessage { get => (string)GetValue(ProgressMessageProperty); set => SetValue(ProgressMessageProperty, value); }

        public static readonly DependencyProperty ProgressMessageForegroundProperty = DependencyProperty.Register(nameof(ProgressMessageForeground), typeof(Brush), typeof(MainWindowWidget), new PropertyMetadata(Brushes.White));
        public Brush ProgressMessageForeground { get => (Brush)GetValue(ProgressMessageForegroundProperty); set => SetValue(ProgressMessageForegroundProperty, value); }

        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register(nameof(ProgressValue), typeof(double), typeof(MainWindowWidget), new PropertyMetadata(0.0, (d, e) => ((MainWindowWidget)d).UpdateProgress()));
        /// <summary>
        /// Percent, 0 to 100.
        /// </summary>
        public double ProgressValue { get => (double)GetValue(ProgressValueProperty); set => SetValue(ProgressValueProperty, value); }

        public static readonly DependencyProperty IsProgressActiveProperty = DependencyProperty.Register(nameof(IsProgressActive), typeof(bool), typeof(MainWindowWidget), new PropertyMetadata(false, (d, e) => ((MainWindowWidget)d).UpdateProgress()));
        public bool IsProgressActive { get => (bool)GetValue(IsProgressActiveProperty); set => SetValue(IsProgressActiveProperty, value); }

        public static readonly DependencyProperty IsProgressScrollingProperty = DependencyProperty.Register(nameof(IsProgressScrolling), typeof(bool), typeof(MainWindowWidget), new PropertyMetadata(false, (d, e) => ((MainWindowWidget)d).UpdateProgress()));
        /// <summary>
        /// A progress of unknown length: the bar runs round instead of showing ProgressValue,
        /// one step each ProgressScrolling.
        /// </summary>
        public bool IsProgressScrolling { get => (bool)GetValue(IsProgressScrollingProperty); set => SetValue(IsProgressScrollingProperty, value); }

        public static readonly DependencyProperty PeriodMessageProperty = DependencyProperty.Register(nameof(PeriodMessage), typeof(string), typeof(MainWindowWidget), new PropertyMetadata(string.Empty));
        public string PeriodMessage { get => (string)GetValue(PeriodMessageProperty); set => SetValue(PeriodMessageProperty, value); }

        public static readonly DependencyProperty MaxPeriodMessageProperty = DependencyProperty.Register(nameof(MaxPeriodMessage), typeof(string), typeof(MainWindowWidget), new PropertyMetadata(string.Empty));
        public string MaxPeriodMessage { get => (string)GetValue(MaxPeriodMessageProperty); set => SetValue(MaxPeriodMessageProperty, value); }

        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(nameof(ErrorMessage), typeof(string), typeof(MainWindowWidget), new PropertyMetadata(string.Empty));
        public string ErrorMessage { get => (string)GetValue(ErrorMessageProperty); set => SetValue(ErrorMessageProperty, value); }

        public static readonly DependencyProperty IsErrorInPlcProperty = DependencyProperty.Register(nameof(IsErrorInPlc), typeof(bool), typeof(MainWindowWidget), new PropertyMetadata(false, (d, e) => ((MainWindowWidget)d).TB_Error.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));
        /// <summary>
        /// The PLC reports an error: its message is shown.
        /// </summary>
        public bool IsErrorInPlc { get => (bool)GetValue(IsErrorInPlcProperty); set => SetValue(IsErrorInPlcProperty, value); }

        private double scrolling;

        private void UpdateProgress()
        {
            UI_Progress.Visibility = IsProgressActive ? Visibility.Visible : Visibility.Hidden;
            UI_Progress.Value = IsProgressScrolling ? scrolling : ProgressValue;
        }

        /// <summary>
        /// One step of a scrolling progress (the main window's timer calls it).
        /// </summary>
        public void ProgressScrolling()
        {
            scrolling = (scrolling + 5) % 105;
            UpdateProgress();
        }

        /// <summary>
        /// The progress bar: the background work animation flies into it.
        /// </summary>
        public FrameworkElement GetProgressUnderbar() { return UI_Progress; }

        public ScaleBar ScaleBar { get { return UI_ScaleBar; } }

        #endregion

        public MainWindowWidget()
        {
            InitializeComponent();
            SizeChanged += (s, e) => LocationChanged?.Invoke(this, new RoutedEventArgs());
            UI_MenuBar.SizeChanged += (s, e) => LocationChanged?.Invoke(this, new RoutedEventArgs());
            UpdateStatusBackground();
        }

        /// <summary>
        /// The title line or the menu bar moved or changed size (the file button follows them).
        /// </summary>
        public event RoutedEventHandler LocationChanged;

        public MenuBarSuit MenuBar { get { return UI_MenuBar; } }

        public void ApplyConfig()
        {
            UI_Topline.ApplyConfig();
            UI_MenuBar.ApplyConfig();
            UpdateStatusBackground();
        }

        public void IvLang()
        {
            UI_MenuBar.IvLang();
        }

        public void LayoutStyleChange()
        {
            UI_Topline.LayoutStyleChange();
        }

        #region Title line commands

        public void ShowToplineContextMenu() { UI_Topline.UI_Bar.ShowContextMenu(); }

        public IList<ICommand> GetToplineCommands() { return UI_Topline.UI_Bar.Children; }

        /// <summary>
        /// The title line's commands from the setting (GlobalSetting.ToplineCommands).
        /// </summary>
        public void LoadToplineSetting()
        {
            var children = UI_Topline.UI_Bar.Children;
            children.Clear();
            foreach (Enum_MUICommand e in App.MC.GS.ToplineCommands)
            {
                ICommand cmd = App.MC.GetCommand(e);
                if (cmd != null) children.Add(cmd);
            }
        }

        public void SaveToplineSetting()
        {
            var list = App.MC.GS.ToplineCommands;
            list.Clear();
            foreach (ICommand cmd in UI_Topline.UI_Bar.Children)
            {
                IMCommand mcmd = MCommand.Get(cmd);
                if (mcmd != null) list.Add(mcmd.E);
            }
        }

        #endregion

        #region Menu bars of the modes

        private MenuBarTree menubar_defaulttree, menubar_cad;

        /// <summary>
        /// The menu bar of the IDE (from Xmls/MenuBar.xml, edited by the menu bar setting); it is
        /// shown at once when the default menu bar is up.
        /// </summary>
        public MenuBarTree MenuBar_DefaultTree
        {
            get { return menubar_defaulttree; }
            set
            {
                bool shown = UI_MenuBar.Tree != null && UI_MenuBar.Tree == menubar_defaulttree;
                menubar_defaulttree = value;
                ListPluginCommands();
                if (shown || UI_MenuBar.Tree == null) UI_MenuBar.Tree = value;
            }
        }

        /// <summary>
        /// Lists each loaded plug-in's command (App.MC.Plugins.PluginCommands, which runs its
        /// plug-in) in the menu bar's plug-in group, as the plug-in menu builder lists them, in
        /// place of the group's UDV_ExecutePlugin entries; MainWindow calls it again when the
        /// plug-ins change.
        /// </summary>
        public void ListPluginCommands()
        {
            var group = Nodes(menubar_defaulttree).FirstOrDefault(node => MCommand.Get(node.Command)?.E == Enum_MUICommand.GI_Plugin);
            if (group == null) return;
            foreach (var node in group.Children.Where(node => MCommand.Get(node.Command)?.E == Enum_MUICommand.UDV_ExecutePlugin).ToList()) group.Remove(node);
            foreach (var command in App.MC.Plugins.PluginCommands) group.AddO().Command = command;
        }

        private static IEnumerable<MenuBarTree> Nodes(MenuBarTree tree)
        {
            return tree == null ? Enumerable.Empty<MenuBarTree>() : new[] { tree }.Concat(tree.Children.SelectMany(Nodes));
        }

        public void MenuBar_Default() { ShowMenuBar(menubar_defaulttree); }

        /// <summary>
        /// The CAD editor's menu bar: its file and layer tab, the edit and route tabs of the commands
        /// CADCommander handles, and the help tab (the written CAD view and route tabs name commands
        /// no command table holds; they stay out of the build).
        /// </summary>
        public void MenuBar_CAD()
        {
            if (menubar_cad == null)
                menubar_cad = Build(new CADFileMenuBarBuilder(), new CADEditMenuBarBuilder(), new HelpMenuBarBuilder());
            ShowMenuBar(menubar_cad);
        }

        /// <summary>
        /// The route modes of the CAD editor keep the CAD menu bar.
        /// </summary>
        public void MenuBar_CAD_Route() { MenuBar_CAD(); }

        /// <summary>
        /// The simulation runs under the IDE's menu bar, which holds the simulate commands (the
        /// separate simulation tab names commands no command table holds).
        /// </summary>
        public void MenuBar_Simulate() { ShowMenuBar(menubar_defaulttree); }

        /// <summary>
        /// An extension's own menus.
        /// </summary>
        public void MenuBar_Extension(IExtensionPreloadInfo preloadinfo, IExtension extension)
        {
            if (extension == null) return;
            var builders = extension.GetMenus().Select(_menu => (MenuBarBuilder)new ExtensionMenuBarBuilder(_menu)).ToArray();
            ShowMenuBar(Build(builders));
        }

        private static MenuBarTree Build(params MenuBarBuilder[] builders)
        {
            var tree = new MenuBarTree();
            foreach (var builder in builders)
            {
                using (builder) builder.Build(tree);
            }
            return tree;
        }

        private void ShowMenuBar(MenuBarTree tree)
        {
            if (UI_MenuBar.Tree != tree) UI_MenuBar.Tree = tree;
        }

        #endregion

        #region Alt mode (access keys)

        /// <summary>
        /// Shows the access keys of the menu bar's tabs and the title line's commands; typing a
        /// key chooses a tab (its contents' keys are shown next) or runs a command, Escape closes.
        /// </summary>
        public void AltModeOpen()
        {
            UI_KeyCover.Status = Enum_MenuBarKeyCoverStatus.LabelSelecting;
            UI_KeyCover.Update();
        }

        private void AltModeClose()
        {
            UI_KeyCover.Status = Enum_MenuBarKeyCoverStatus.Closed;
            UI_MenuBar.AltReturn();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (UI_KeyCover.Status == Enum_MenuBarKeyCoverStatus.Closed) return;
            if (e.Key == Key.Escape) { AltModeClose(); e.Handled = true; return; }
            string key = null;
            if (e.Key >= Key.A && e.Key <= Key.Z) key = ((char)('A' + (e.Key - Key.A))).ToString();
            else if (e.Key >= Key.D0 && e.Key <= Key.D9) key = ((char)('0' + (e.Key - Key.D0))).ToString();
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) key = ((char)('0' + (e.Key - Key.NumPad0))).ToString();
            if (key == null) return;
            e.Handled = true;
            string typed = UI_KeyCover.KeyInputted + key;
            IList<MenuBarTree> trees = UI_KeyCover.GetTreeList(typed);
            IList<MainWindowToplineButton> buttons = UI_KeyCover.Status == Enum_MenuBarKeyCoverStatus.LabelSelecting
                ? UI_Topline.UI_Bar.GetButtonList(typed) : new List<MainWindowToplineButton>();
            // A key that matches nothing is ignored.
            if (trees.Count + buttons.Count == 0) return;
            if (trees.Count == 1 && buttons.Count == 0 && trees[0].AltModeKey == typed)
            {
                Choose(trees[0]);
                return;
            }
            if (trees.Count == 0 && buttons.Count == 1)
            {
                AltModeClose();
                Run(buttons[0].Command);
                return;
            }
            UI_KeyCover.KeyInputted = typed;
        }

        /// <summary>
        /// Focus leaving the widget (a click elsewhere) closes the access keys.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!IsKeyboardFocusWithin && UI_KeyCover.Status != Enum_MenuBarKeyCoverStatus.Closed)
                UI_KeyCover.Status = Enum_MenuBarKeyCoverStatus.Closed;
        }

        private void Choose(MenuBarTree tree)
        {
            if (UI_KeyCover.Status == Enum_MenuBarKeyCoverStatus.LabelSelecting)
            {
                UI_MenuBar.SelectedIndex = UI_MenuBar.TopIndexOf(tree);
                UI_KeyCover.Status = Enum_MenuBarKeyCoverStatus.ContentSelecting;
                return;
            }
            AltModeClose();
            Run(tree.Command);
        }

        private static void Run(ICommand cmd)
        {
            if (cmd != null && cmd.CanExecute(null)) cmd.Execute(null);
        }

        #endregion

        #region Docks

        private IList<object> docklist = new List<object>();
        private DockStatus dockstatus;

        /// <summary>
        /// The panels by dock id (DockDefines); a layout node shows the panel of its id.
        /// </summary>
        public IList<object> DockList
        {
            get { return docklist; }
            set { docklist = value ?? new List<object>(); if (UI_Dock.Tree != null) FillContent(UI_Dock.Tree, new HashSet<int>()); }
        }

        /// <summary>
        /// The layout of the current mode: its file when there is one (the layout left in a mode
        /// is saved to its file), else the mode's default layout; null closes the frame.
        /// </summary>
        public DockStatus DockStatus
        {
            get { return dockstatus; }
            set
            {
                if (value == dockstatus) return;
                MDockTree old = UI_Dock.Tree;
                if (old != null && dockstatus != null) SaveLayout(dockstatus, old);
                if (old != null) ClearContent(old);
                UI_Dock.Tree = null;
                dockstatus = value;
                if (value == null) return;
                MDockTree tree = LoadLayout(value) ?? value.CreateDefaultTree();
                FillContent(tree, new HashSet<int>());
                UI_Dock.Tree = tree;
            }
        }

        private static MDockTree LoadLayout(DockStatus status)
        {
            try
            {
                if (string.IsNullOrEmpty(status.DocFile) || !File.Exists(status.DocFile)) return null;
                var tree = new MDockTree(null);
                tree.Load(XDocument.Load(status.DocFile).Root);
                return tree;
            }
            catch (Exception exc)
            {
                App.Log?.WriteLine(exc.Message);
                return null;
            }
        }

        private static void SaveLayout(DockStatus status, MDockTree tree)
        {
            // An extension's layout file belongs to the extension.
            if (status is ExtensionDockStatus || string.IsNullOrEmpty(status.DocFile)) return;
            try
            {
                var xe = new XElement("Dock");
                tree.Save(xe);
                new XDocument(xe).Save(status.DocFile);
            }
            catch (Exception exc)
            {
                App.Log?.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Each node below the root shows the panel of its id, each panel in one node only.
        /// </summary>
        private void FillContent(MDockTree tree, HashSet<int> used)
        {
            if (tree.Parent != null && tree.DockId < docklist.Count && docklist[tree.DockId] != null && used.Add(tree.DockId))
                tree.Content = docklist[tree.DockId];
            foreach (var child in tree.Children.ToList()) FillContent(child, used);
        }

        private static void ClearContent(MDockTree tree)
        {
            tree.Content = null;
            foreach (var child in tree.Children.ToList()) ClearContent(child);
        }

        private static MDockTree Find(MDockTree tree, int dockid)
        {
            if (tree == null) return null;
            if (tree.Parent != null && tree.DockId == dockid) return tree;
            foreach (var child in tree.Children)
            {
                var found = Find(child, dockid);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Registers a panel under its id; a layout without that id gets it as a hidden floating
        /// window.
        /// </summary>
        public void DockCreateIfNotExists(int dockid, IMDockContent content)
        {
            while (docklist.Count <= dockid) docklist.Add(null);
            docklist[dockid] = content;
            MDockTree root = UI_Dock.Tree;
            if (root == null) return;
            MDockTree node = Find(root, dockid);
            if (node == null)
            {
                node = root.Add(Enum_MDock.Floating);
                node.DockId = (ushort)dockid;
                node.Rect = new Rect(100d, 100d, 300d, 300d);
                node.RectIn = node.Rect;
                node.IsVisible = false;
            }
            if (node.Content == null) node.Content = content;
        }

        /// <summary>
        /// Shows the panel of the id (with the nodes that hold it), selects its tab and focuses it.
        /// </summary>
        public void DockShowAndFocus(int dockid)
        {
            MDockTree node = Find(UI_Dock.Tree, dockid);
            if (node == null) return;
            for (MDockTree n = node; n?.Parent != null; n = n.Parent) n.IsVisible = true;
            node.IsSelected = true;
            (node.Content as UIElement)?.Focus();
        }

        public void CloseAllWndHost() { UI_Dock.CloseAllWndHost(); }

        #endregion
    }
}
