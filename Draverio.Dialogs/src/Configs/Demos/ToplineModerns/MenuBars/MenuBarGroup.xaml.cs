/*
 * Draws one group section of a modern menu bar. It mirrors the children of an assigned MenuBarTree
 * as a stack of MenuBarButton and MenuBarVertical controls inside SP_0, and paints its borders and
 * bottom strip from static brushes shared by every instance. The static constructor sets fallback
 * gradients, and ApplyColor replaces some of them from App.RS entries when those entries exist.
 * Assigning Tree hooks the tree's events and rebuilds the stack through Reset. Later Insert and
 * Remove events patch the stack in place. Update picks brushes by IsMouseOver, and Update(cfg)
 * passes configuration to the child views, refreshes fonts and foregrounds, then repaints.
 */
using Draverio.Common;
using Draverio.Common.Configs;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// MenuBarGroup.xaml 的交互逻辑
    /// </summary>
    public partial class MenuBarGroup : UserControl
    {
        /// <summary>
        /// These brushes are static, so changing one affects every group. An instance only shows
        /// the new value the next time its Update runs.
        /// </summary>
        public static Brush BorderBrush_Default;
        public static Brush BorderBrush_Shadow;
        public static Brush Background_MouseOver;
        public static Brush BottomBrush_Default;
        public static Brush BottomBrush_MouseOver;

        public static Brush Foreground_Default;
        public static Brush Foreground_MouseOver;

        /// <summary>
        /// Rebuilds three of the gradients from eight color entries. Each gradient is replaced only
        /// when all of its source entries exist and are SolidColorBrush; otherwise the previous
        /// brush stays. The shadow, mouse-over background and foregrounds are untouched, and Update
        /// is not called here.
        /// </summary>
        public static void ApplyColor()
        {
            var s_3 = App.RS[Enum_ColorUsage.MenuBar_Modern_GroupBox, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            var s_4 = App.RS[Enum_ColorUsage.MenuBar_Modern_GroupBox, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            var s_5 = App.RS[Enum_ColorUsage.MenuBar_Modern_GroupBox, Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            var s_6 = App.RS[Enum_ColorUsage.MenuBar_Modern_GroupBox, Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            var s_7 = App.RS[Enum_ColorUsage.MenuBar_Modern_GroupBox, Enum_ColorStatus.Gradient4]?.Brush as SolidColorBrush;
            var s_8 = App.RS[Enum_ColorUsage.MenuBar_Modern_GroupBox, Enum_ColorStatus.Gradient5]?.Brush as SolidColorBrush;
            var s_9 = App.RS[Enum_ColorUsage.MenuBar_Modern_GroupBox, Enum_ColorStatus.Gradient6]?.Brush as SolidColorBrush;
            var s_10 = App.RS[Enum_ColorUsage.MenuBar_Modern_GroupBox, Enum_ColorStatus.Gradient7]?.Brush as SolidColorBrush;

            if (s_3 != null && s_4 != null)
            {
                BorderBrush_Default = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(s_3.Color,0),
                    new GradientStop(s_4.Color,1)
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            }
            if (s_5 != null && s_6 != null)
            {
                BottomBrush_Default = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(s_5.Color,0),
                    new GradientStop(s_6.Color,1)
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            }
            // With stops at 0, 0.85, 0.93 and 1, most of the height blends between the first two
            // colors, and the last two transitions are squeezed into the bottom 15 percent.
            if (s_7 != null && s_8 != null && s_9 != null && s_10 != null)
            {
                BottomBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(s_7.Color,0),
                    new GradientStop(s_8.Color,0.85),
                    new GradientStop(s_9.Color,0.93),
                    new GradientStop(s_10.Color,1)
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            }
        }

        /// <summary>
        /// Sets defaults for every brush, so Update has something to paint even if ApplyColor never
        /// runs or skips a gradient.
        /// </summary>
        static MenuBarGroup()
        {
            // Border
            var brushes = new GradientStopCollection();
            brushes.Add(new GradientStop(Color.FromArgb(255, 173, 175, 179), 0));
            brushes.Add(new GradientStop(Color.FromArgb(255, 128, 128, 128), 1));
            BorderBrush_Default = new LinearGradientBrush(brushes) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };

            // The same near-white color goes from alpha 128 at the top to 64 at the bottom, so the
            // shadow border fades downward.
            BorderBrush_Shadow = new LinearGradientBrush(new GradientStopCollection() { new GradientStop(Color.FromArgb(128, 240, 240, 240), 0), new GradientStop(Color.FromArgb(64, 240, 240, 240), 1) }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };

            Background_MouseOver = new SolidColorBrush(Color.FromArgb(64, 248, 248, 248));

            // Bottom
            brushes = new GradientStopCollection();
            brushes.Add(new GradientStop(Color.FromArgb(255, 99, 144, 166), 0));
            brushes.Add(new GradientStop(Color.FromArgb(255, 83, 113, 128), 1));
            BottomBrush_Default = new LinearGradientBrush(brushes) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };

            BottomBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection()
            {
                new GradientStop(Color.FromArgb(255, 71, 143, 178), 0),
                new GradientStop(Color.FromArgb(255, 46, 117, 153), 0.85),
                new GradientStop(Color.FromArgb(255, 42, 108, 140), 0.93),
                new GradientStop(Color.FromArgb(255, 38, 98, 128), 1)
            }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };


            // Both foregrounds start white until Update(cfg) replaces them from fonts.
            Foreground_Default = Brushes.White;
            Foreground_MouseOver = Brushes.White;
        }
        /// <summary>
        /// Update must come after InitializeComponent because it writes to BD_0, BD_1, BD_2 and
        /// TL_1.
        /// </summary>
        public MenuBarGroup()
        {
            InitializeComponent();
            Update();
        }

        #region Tree
        public MenuBarTree Tree
        {
            get { return (MenuBarTree)GetValue(TreeProperty); }
            set { SetValue(TreeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Tree.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TreeProperty =
            DependencyProperty.Register("Tree",
                typeof(MenuBarTree), typeof(MenuBarGroup),
                new PropertyMetadata(null, OnPropertyChanged_Tree));

        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarGroup)
            {
                ((MenuBarGroup)d).OnTreeChanged(e);
            }
        }

        /// <summary>
        /// The old tree has its View cleared and both handlers removed, so its later changes no
        /// longer reach this control. The new tree gets View, both handlers and a Header copied
        /// from its Name. Reset runs in both cases, so assigning null leaves an empty stack.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MenuBarTree)
            {
                var oldv = (MenuBarTree)e.OldValue;
                oldv.View = null;
                oldv.Changed -= OnTreeNodeChanged;
                oldv.PropertyChanged -= OnTreeNodePropertyChanged;
            }
            if (e.NewValue is MenuBarTree)
            {
                var newv = (MenuBarTree)e.NewValue;
                newv.View = this;
                newv.Changed += this.OnTreeNodeChanged;
                newv.PropertyChanged += this.OnTreeNodePropertyChanged;
                this.Header = newv.Name;
            }
            Reset();
        }
        private void OnTreeNodePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a Name change matters here; it keeps Header in step with the tree.
            if (e.PropertyName.Equals("Name"))
            {
                this.Header = this.Tree.Name;
            }
        }
        private void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {
            if (e.Action == Enum_MenuBarTreeChangeAction.Insert)
            {
                // Insert and Remove are acted on only when the affected node's parent is this
                // group's Tree; events for other nodes are ignored.
                if (e.Tree.Parent != this.Tree) return;
                // The panel index counts only the earlier siblings that have a view, so the panel
                // keeps the same order as the tree's children.
                var idx = 0;
                // Example: if the parent's children are [A One, X other, B Vertical, C One] and C
                // is inserted, A and B are counted, so idx is 2 and C's view goes after A's and
                // B's.
                foreach (var sib in e.Tree.Parent.Children)
                {
                    if (sib == e.Tree) break;
                    if (sib.E == Enum_MenuBarTreeStatus.One || sib.E == Enum_MenuBarTreeStatus.Vertical) idx++;
                }
                // Children whose status is neither One nor Vertical get no view.
                if (e.Tree.E == Enum_MenuBarTreeStatus.One)
                {
                    // The same margin is used in Reset, so an inserted button is laid out like a
                    // rebuilt one.
                    var btn = new MenuBarButton() { Tree = e.Tree, Margin = new Thickness(0, 1, 0, 21) };
                    this.SP_0.Children.Insert(idx, btn);
                }
                else if (e.Tree.E == Enum_MenuBarTreeStatus.Vertical)
                {
                    var vtc = new MenuBarVertical() { Tree = e.Tree };
                    this.SP_0.Children.Insert(idx, vtc);
                }
            }
            if (e.Action == Enum_MenuBarTreeChangeAction.Remove)
            {
                if (e.Tree.Parent != this.Tree) return;
                // Only children with a view are counted, as on insert; a child without a view
                // has nothing to remove. The node is still in its parent's list when Remove is raised.
                if (e.Tree.E != Enum_MenuBarTreeStatus.One && e.Tree.E != Enum_MenuBarTreeStatus.Vertical) return;
                var idx = 0;
                foreach (var sib in e.Tree.Parent.Children)
                {
                    if (sib == e.Tree) break;
                    if (sib.E == Enum_MenuBarTreeStatus.One || sib.E == Enum_MenuBarTreeStatus.Vertical) idx++;
                }
                // Example: with children [A One, X other, B Vertical], removing B counts only A,
                // so idx is 1 and the second element of SP_0 is removed.
                this.SP_0.Children.RemoveAt(idx);
            }
            if (e.Action == Enum_MenuBarTreeChangeAction.Reset)
            {
                // Reset is acted on only when it targets this group's own Tree, and it rebuilds
                // the whole stack.
                if (e.Tree != this.Tree) return;
                Reset();
            }
        }
        #endregion

        #region Header
        /// <summary>
        /// Until a tree is assigned, Header keeps the fixed default string given in its metadata.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Header.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header",
                typeof(object), typeof(MenuBarGroup),
                new PropertyMetadata("标题", OnPropertyChanged_Header));

        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarGroup)
            {
                ((MenuBarGroup)d).OnHeaderChanged(e);
            }
        }

        /// <summary>
        /// Empty hook for subclasses that need to react to Header changes.
        /// </summary>
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion


        /// <summary>
        /// The stack is cleared before the null check, so a missing tree leaves it empty. Children
        /// whose E is neither One nor Vertical are skipped, which matches the index counting in
        /// OnTreeNodeChanged.
        /// </summary>
        private void Reset()
        {
            this.SP_0.Children.Clear();
            if (Tree == null) return;
            foreach (var tree in Tree.Children)
            {
                if (tree.E == Enum_MenuBarTreeStatus.One)
                {
                    var btn = new MenuBarButton() { Tree = tree, Margin = new Thickness(0, 1, 0, 21) };
                    this.SP_0.Children.Add(btn);
                }
                else if (tree.E == Enum_MenuBarTreeStatus.Vertical)
                {
                    var vtc = new MenuBarVertical() { Tree = tree };
                    this.SP_0.Children.Add(vtc);
                }
            }
        }

        public void Update()
        {
            // Borders are reassigned on every call, so static brushes replaced by ApplyColor
            // appear the next time Update runs.
            BD_2.BorderBrush = BorderBrush_Shadow;
            BD_0.BorderBrush = BorderBrush_Default;
            BD_1.BorderBrush = BorderBrush_Default;
            // Mouse-over swaps three things: BD_0's background, BD_1's gradient and TL_1's
            // foreground. When the mouse is not over the control, BD_0 is transparent.
            if (IsMouseOver)
            {
                BD_0.Background = Background_MouseOver;
                BD_1.Background = BottomBrush_MouseOver;
                TL_1.Foreground = Foreground_MouseOver;
            }
            else
            {
                BD_0.Background = Brushes.Transparent;
                BD_1.Background = BottomBrush_Default;
                TL_1.Foreground = Foreground_Default;
            }
        }
        /// <summary>
        /// Child views are updated first. The default font from cfg is then applied to TL_1 with
        /// all attributes, and its foreground is written to the static Foreground_Default, shared
        /// by every group. The active foreground comes from App.FS rather than cfg. A final Update
        /// repaints with the new values.
        /// </summary>
        public void Update(IAppConfig cfg)
        {
            foreach (var item in SP_0.Children)
            {
                if (item is MenuBarButton)
                {
                    ((MenuBarButton)item).Update(cfg);
                }
                else if (item is MenuBarVertical)
                {
                    ((MenuBarVertical)item).Update(cfg);
                }
            }
            var font = cfg.GetFont(Enum_FontUsage.MenuBar_Modern_GroupBox, Enum_FontStatus.Default);
            if (font != null)
            {
                font.Apply(TL_1, Enum_ApplyAttribute.All);
                Foreground_Default = font.Foreground;
            }
            font = App.FS[Enum_FontUsage.MenuBar_Modern_GroupBox, Enum_FontStatus.Active];
            if (font != null)
            {
                Foreground_MouseOver = font.Foreground;
            }
            Update();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Changes to IsMouseOver re-run Update, giving the hover effect. The base call comes
            // first so normal property handling still happens.
            if (e.Property == UserControl.IsMouseOverProperty)
            {
                Update();
            }
        }

        private void BD_1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the bottom 20 units of BD_1, plus the control's own bottom border thickness,
            // stay visible. Example: height 60 and thickness 1 on every side give a clip starting
            // at y=41, width+2 wide and 21 high.
            BD_1.Clip = new RectangleGeometry(new Rect(
                    0,
                    e.NewSize.Height - 20 + BorderThickness.Top,
                    e.NewSize.Width + BorderThickness.Left + BorderThickness.Right,
                    20 + BorderThickness.Bottom));
        }
    }
}
