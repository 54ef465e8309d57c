/*
 * Overlays key badges (MenuBarKeyCoverItem) on the main window for keyboard navigation of the menu
 * bar. Status chooses the nodes to badge: top-level tabs plus topline buttons, or the contents of
 * the selected tab. KeyInputted is a typed prefix that filters nodes by AltModeKey. Update and
 * GetTreeList apply the same traversal rules, so the nodes badged on screen match the list
 * returned for that prefix, apart from the topline buttons. Badge controls are reused by position
 * and surplus ones are hidden, not removed.
 */
using Draverio.Common;
using Draverio.View.Mains.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Collections;

namespace Draverio.View.Mains.MenuBars
{
    /// <summary>
    /// MenuBarKeyCover.xaml 的交互逻辑
    /// </summary>
    public partial class MenuBarKeyCover : Canvas
    {
        /// <summary>
        /// This is found on Loaded and cleared on Unloaded. While it is null, Update and
        /// GetTreeList produce no badges and no matches.
        /// </summary>
        private MainWindowWidget root;
        //
        // 状态属性
        //
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register("Status", typeof(Enum_MenuBarKeyCoverStatus), typeof(MenuBarKeyCover),
                new PropertyMetadata(Enum_MenuBarKeyCoverStatus.Closed, OnPropertyChanged_Status));
        public Enum_MenuBarKeyCoverStatus Status { get => (Enum_MenuBarKeyCoverStatus)GetValue(StatusProperty); set => SetValue(StatusProperty, value); }
        static void OnPropertyChanged_Status(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MenuBarKeyCover) ((MenuBarKeyCover)d).OnStatusChanged(e); }
        protected virtual void OnStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            // Clearing the prefix raises the KeyInputted callback when the prefix was not already
            // empty, so Update can run twice on one status change.
            this.KeyInputted = string.Empty;
            this.Update();
        }
        //
        // 按键属性
        //
        public static readonly DependencyProperty KeyInputtedProperty =
            DependencyProperty.Register("KeyInputted", typeof(string), typeof(MenuBarKeyCover),
                new PropertyMetadata(string.Empty, OnPropertyChanged_KeyInputted));
        /// <summary>
        /// Every change to the typed prefix re-filters the badges through Update.
        /// </summary>
        public string KeyInputted { get => (string)GetValue(KeyInputtedProperty); set => SetValue(KeyInputtedProperty, value); }
        static void OnPropertyChanged_KeyInputted(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MenuBarKeyCover) ((MenuBarKeyCover)d).OnKeyInputtedChanged(e); }
        protected virtual void OnKeyInputtedChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }

        //
        // 构造
        //
        public MenuBarKeyCover()
        {
            // 初始化
            this.InitializeComponent();
            // 注册加载卸载
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }
        //
        // 更新
        //
        public void Update()
        {
            // i is the next free badge slot. It is passed by ref through the walkers so each
            // visible node claims consecutive children, and everything from i onward is then
            // hidden.
            int i = 0;
            switch (this.Status)
            {
                case Enum_MenuBarKeyCoverStatus.Closed:
                    foreach (var ctl in this.Children) ((FrameworkElement)ctl).Visibility = Visibility.Hidden;
                    break;
                case Enum_MenuBarKeyCoverStatus.LabelSelecting:
                    // Without a menu tree, the badges are left as they were and not hidden.
                    if (this.root?.MenuBar?.Tree != null)
                    {
                        UpdateMenuBarTree(this.root.MenuBar.Tree, ref i);
                        UpdateToplineBar(this.root.UI_Topline.UI_Bar, ref i);
                        while (i < this.Children.Count) HideItem(i++);
                    }
                    break;
                case Enum_MenuBarKeyCoverStatus.ContentSelecting:
                    // With no tab selected, the badges are left as they are.
                    if (this.root?.MenuBar?.SelectedTree != null)
                    {
                        UpdateMenuBarTree(this.root.MenuBar.SelectedTree, ref i);
                        while (i < this.Children.Count) HideItem(i++);
                    }
                    break;
            }
        }
        /// <summary>
        /// Returns the nodes whose AltModeKey starts with the given prefix. It uses the same walk
        /// as Update but does not include topline buttons.
        /// </summary>
        public IList<MenuBarTree> GetTreeList(string keyinputted)
        {
            List<MenuBarTree> list = new List<MenuBarTree>();
            switch (this.Status)
            {
                case Enum_MenuBarKeyCoverStatus.LabelSelecting:
                    if (this.root?.MenuBar?.Tree != null) FillTreeList(list, this.root.MenuBar.Tree, keyinputted);
                    break;
                case Enum_MenuBarKeyCoverStatus.ContentSelecting:
                    if (this.root?.MenuBar?.SelectedTree != null)
                        FillTreeList(list, this.root.MenuBar.SelectedTree, keyinputted);
                    break;
            }
            return list;
        }
        protected void FillTreeList(IList<MenuBarTree> treelist, MenuBarTree tree, string keyinputted)
        {
            foreach (var mbt in tree.Children)
            {
                // An empty prefix matches every node that has a non-empty AltModeKey. Nodes
                // without a key never match.
                if (!string.IsNullOrEmpty(mbt.AltModeKey) && mbt.AltModeKey.StartsWith(keyinputted)) treelist.Add(mbt);
                // Recursion happens only in ContentSelecting, and only when the node being walked
                // is not a ContextMenu. For a ContextMenu node, its direct children are still
                // matched, but their own children are not visited.
                if (this.Status == Enum_MenuBarKeyCoverStatus.ContentSelecting && tree.E != Enum_MenuBarTreeStatus.ContextMenu) FillTreeList(treelist, mbt, keyinputted);
            }
        }
        protected void UpdateMenuBarTree(MenuBarTree tree, ref int index)
        {
            foreach (var mbt in tree.Children)
            {
                if (!string.IsNullOrEmpty(mbt.AltModeKey) && mbt.AltModeKey.StartsWith(this.KeyInputted))
                    SetupItem(mbt, index++);
                if (this.Status == Enum_MenuBarKeyCoverStatus.ContentSelecting && tree.E != Enum_MenuBarTreeStatus.ContextMenu) UpdateMenuBarTree(mbt, ref index);
            }
        }
        protected void UpdateToplineBar(MainWindowToplineBar topbar, ref int index)
        {
            for (int i = 0; i < topbar.Children.Count; i++)
            {
                var ctl = topbar.GetButton(i);
                if (ctl != null) SetupItem(ctl, index++);
            }
        }
        /// <summary>
        /// Badge controls are created on demand until the index exists, and are then reused by
        /// position on later updates.
        /// </summary>
        protected void SetupItem(Object data, int index)
        {
            while (this.Children.Count <= index) this.Children.Add(new MenuBarKeyCoverItem());
            var ctl = (MenuBarKeyCoverItem)this.Children[index];
            ctl.DataContext = data;
            ctl.Visibility = Visibility.Visible;
            if (data is MenuBarTree)
            {
                var mbt = (MenuBarTree)data;
                // For a MenuBar view, the badge is anchored to its Label instead of the whole
                // control. Either way, the badge's left is set to the element's horizontal centre
                // and its top to 6 px above the element's bottom edge.
                if (mbt.View is MenuBar)
                {
                    var tl = ((MenuBar)mbt.View).Label;
                    if (tl != null)
                    {
                        var point0 = tl.TranslatePoint(new Point(0d, 0d), this);
                        Canvas.SetLeft(ctl, point0.X + tl.ActualWidth / 2);
                        Canvas.SetTop(ctl, point0.Y + tl.ActualHeight - 6);
                    }
                }
                else if (mbt.View is FrameworkElement)
                {
                    var fe = (FrameworkElement)mbt.View;
                    var point0 = fe.TranslatePoint(new Point(0d, 0d), this);
                    Canvas.SetLeft(ctl, point0.X + fe.ActualWidth / 2);
                    Canvas.SetTop(ctl, point0.Y + fe.ActualHeight - 6);
                }
            }
            else if (data is MainWindowToplineButton)
            {
                var mwtb = (MainWindowToplineButton)data;
                var point0 = mwtb.TranslatePoint(new Point(0d, 0d), this);
                Canvas.SetLeft(ctl, point0.X + mwtb.ActualWidth / 2);
                // Topline buttons use a 2 px offset above the bottom edge instead of 6 px.
                Canvas.SetTop(ctl, point0.Y + mwtb.ActualHeight - 2);
            }
        }
        //
        protected void HideItem(int index)
        {
            // Hiding instead of removing keeps the control available for reuse by a later
            // SetupItem.
            var ctl = (MenuBarKeyCoverItem)this.Children[index];
            ctl.Visibility = Visibility.Hidden;
        }
        //
        // 加载卸载
        //
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The main window widget is looked up only once the overlay is in the visual tree.
            this.root = this.FindAncestor<MainWindowWidget>();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.root = null;
        }
    }
}
