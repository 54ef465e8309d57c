/*
 * Hosts a floating dock window whose content carries an MDockTree, and keeps the window in step
 * with that tree. A one-way binding from Content.Tree feeds the Tree property. Its change callback
 * unhooks the previous tree and hooks the new one through FloatWindow and the Post event. It also
 * copies the tree's stored position and size unless IsFreezeLocation is set, then shows or hides
 * the window by VisibleCount. Later Post events for the same tree repeat that refresh, and
 * UpdateTemplate re-announces the computed IsSingleMode and NoBorder whenever content, visibility
 * or the tree changes. Once the native handle exists, the system-menu style is removed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Draverio.Common;

namespace Draverio.Dock
{
    /// <summary>
    /// 固定指定浮动窗口
    /// </summary>
    public partial class MDockAdorFloatWindow : MDockFloatWindow
    {
        /// <summary>
        /// Makes the window pick up the theme style keyed by this type rather than the one for the
        /// base window.
        /// </summary>
        static MDockAdorFloatWindow() { DefaultStyleKeyProperty.OverrideMetadata(typeof(MDockAdorFloatWindow), new FrameworkPropertyMetadata(typeof(MDockAdorFloatWindow))); }
        public MDockAdorFloatWindow()
        {
            InitializeComponent();
            SourceInitialized += OnSourceInitialized;
            // Tree is never set directly here: replacing Content, or a change to its Tree,
            // re-evaluates this path and runs OnTreeChanged.
            this.SetBinding(TreeProperty, new Binding("Content.Tree") { Source = this, Mode = BindingMode.OneWay });
        }

        #region Tree拖拽树（依赖属性）
        public static readonly DependencyProperty TreeProperty =
            DependencyProperty.Register("Tree", typeof(MDockTree), typeof(MDockAdorFloatWindow), new PropertyMetadata(null, OnPropertyChanged_Tree));
        public MDockTree Tree
        {
            get { return (MDockTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MDockAdorFloatWindow) ((MDockAdorFloatWindow)d).OnTreeChanged(e); }
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old tree is released first, so it no longer points at this window or raises
            // events into it.
            if (e.OldValue is MDockTree)
            {
                MDockTree tree = (MDockTree)e.OldValue;
                tree.FloatWindow = null;
                tree.Post -= OnTreeReceived;
            }
            if (e.NewValue is MDockTree)
            {
                MDockTree tree = (MDockTree)e.NewValue;
                tree.FloatWindow = this;
                tree.Post += OnTreeReceived;

                // While frozen, a new tree neither moves nor resizes the window. Example: FloatPos
                // (100, 50) with a Rect of 400 x 300 gives Left 100, Top 50, Width 400 and Height
                // 300.
                if (!IsFreezeLocation)
                {
                    Left = tree.FloatPos.X;
                    Top = tree.FloatPos.Y;
                    Width = tree.Rect.Width;
                    Height = tree.Rect.Height;
                }
            }
            UpdateTemplate();
            // A window with no tree or no visible items is hidden; any exception from Show or Hide
            // is caught and dropped, so the callback completes.
            try { if (Tree != null && Tree.VisibleCount > 0) Show(); else Hide(); }
            catch (Exception) { }
        }
        #endregion
        #region 固定边距（依赖属性）
        public static readonly DependencyProperty IsFreezeLocationProperty =
            DependencyProperty.Register("IsFreezeLocation", typeof(bool), typeof(MDockAdorFloatWindow), new PropertyMetadata(false, OnPropertyChanged_IsFreezeLocation));
        public bool IsFreezeLocation
        {
            get { return (bool)GetValue(IsFreezeLocationProperty); }
            set { SetValue(IsFreezeLocationProperty, value); }
        }
        private static void OnPropertyChanged_IsFreezeLocation(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MDockAdorFloatWindow) ((MDockAdorFloatWindow)d).OnIsFreezeLocationChanged(e); }
        protected virtual void OnIsFreezeLocationChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region 状态
        /// <summary>
        /// False while the window is hidden or has no tree; otherwise the tree decides through
        /// IsSingleFloat. NoBorder follows it exactly.
        /// </summary>
        public bool IsSingleMode { get { return IsVisible ? Tree != null ? Tree.IsSingleFloat() : false : false; } }
        public bool NoBorder { get { return IsSingleMode; } }
        #endregion
        #region 控件
        private Image appicon;
        #endregion
        #region 常量
        /// <summary>
        /// Standard Win32 index that GetWindowLong and SetWindowLong use to read and write a
        /// window's style bits.
        /// </summary>
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Style bit for the title-bar system menu.
        /// </summary>
        private const int WS_SYSMENU = 0x80000;
        /// <summary>
        /// Non-client left and right button-down messages, sent for clicks on the title bar or
        /// border.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int WM_NCRBUTTONDOWN = 0xA4;
        #endregion

        #region 方法
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The icon part is optional in the template; without PART_AppIcon, no icon is loaded.
            appicon = GetTemplateChild("PART_AppIcon") as Image; if (appicon != null) appicon.Source = new System.Windows.Media.Imaging.BitmapImage((new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/99964.ico"))));
        }
        private void ActiveSelf()
        {
        }
        public void UpdateTemplate()
        {
            // The two computed properties have no setter, so their names are passed to IvProp
            // whenever their inputs change. The CommandManager call then makes WPF ask each
            // command's CanExecute again.
            IvProp("IsSingleMode");
            IvProp("NoBorder");
            CommandManager.InvalidateRequerySuggested();
            Title = Draverio.Common.App.Name;
        }
        private void OnSourceInitialized(object sender, EventArgs e)
        {
            // Unsubscribes first so the style change runs only once; the window handle exists only
            // from SourceInitialized on.
            SourceInitialized -= OnSourceInitialized;

            //关闭浮动窗口的系统菜单
            WindowInteropHelper h = new WindowInteropHelper(this);
            IntPtr hwnd = h.Handle;
            int styles = Win32Helper.GetWindowLong(hwnd, GWL_STYLE);
            // Clears just the system-menu bit and keeps every other style bit; for example, a
            // style of 0x16CF0000 becomes 0x16C70000.
            styles = styles & ~WS_SYSMENU;
            Win32Helper.SetWindowLong(hwnd, GWL_STYLE, styles);
        }
        protected override IntPtr FilterMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Clicks in the non-client area go to ActiveSelf; handled is left untouched, and the
            // message still reaches the base filter.
            switch (msg)
            {
                case WM_NCLBUTTONDOWN:
                case WM_NCRBUTTONDOWN:
                    ActiveSelf();break;
            }
            return base.FilterMessage(hwnd, msg, wParam, lParam, ref handled);
        }
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // A null Content skips the refresh here, though the Content.Tree binding still updates
            // Tree in that case.
            if (newContent != null)
            {
                UpdateTemplate();
            }
        }
        private void OnTreeReceived(object sender, MDockEventArgs e)
        {
            // Posts from any other tree are ignored, as are all event kinds other than the two
            // replacement events and a VisibleCount change.
            if (Tree != null && Tree == e.Tree)
            {
                if (e.E == Enum_MDockEvent.AsReplacementAfterRemoveOnly || e.E == Enum_MDockEvent.AsReplacementAfterRemoveTab ||
                    (e.E == Enum_MDockEvent.PropChanged && e.PropName.Equals("VisibleCount")))
                {
                    UpdateTemplate();
                    // Same rule as in OnTreeChanged: zero visible items hides the window, and
                    // exceptions from Show or Hide are dropped.
                    try { if (Tree.VisibleCount > 0) Show(); else Hide(); }
                    catch (Exception) { }
                }
            }
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // IsSingleMode reads IsVisible, so a change in visibility has to re-announce it.
            if (e.Property == IsVisibleProperty) UpdateTemplate();
        }
        #endregion
    }
}
