/*
 * Draws one titled group of the menu bar and keeps its row of child controls in step with a
 * MenuBarTree. Assigning Tree hooks the tree's Changed and PropertyChanged events and rebuilds the
 * SP_0 panel through Reset. Later Insert, Remove and Reset notifications patch the panel in place,
 * taking controls from and returning them to the pools on root. The border and bottom-band brushes
 * are static, so every group shares them; ApplyColor and ApplyConfig replace them, and Update
 * copies them onto the borders. While the group is visible, a 10 ms dispatcher timer steps a hover
 * counter that blends the bottom band, background and title toward their mouse-over brushes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Draverio.Common;

namespace Draverio.View.Mains.MenuBars
{
    public partial class MenuBarGroup
    {
        /// <summary>
        /// These brushes are static, so all groups share them. The static constructor builds them
        /// and freezes them. ApplyColor and ApplyConfig swap in new instances, and an existing
        /// group only picks those up through Update, a visibility change or a hover-timer tick.
        /// </summary>
        public static Brush BorderBrush_Default;
        public static Brush BorderBrush_Shadow;
        public static Brush Background_MouseOver;
        public static Brush BottomBrush_Default;
        public static Brush BottomBrush_MouseOver;
        public static Brush Foreground_Default;
        public static Brush Foreground_MouseOver;
        /// <summary>
        /// The owning suit, whose heap_mbbuttons and heap_mbverticals pools supply and take back
        /// the child controls. Reset and OnTreeNodeChanged dereference it whenever there are
        /// children to place or free, so it must be set before a tree with displayable children is
        /// assigned.
        /// </summary>
        internal MenuBarSuit root;
        // 初始化
        static MenuBarGroup()
        {
            // 初始化资源
            //
            // BorderBrush_Default
            GradientStopCollection BorderBrush_DefaultStops = new GradientStopCollection();
            // Each gradient here runs from StartPoint (0,0) to EndPoint (0,1), so the colours
            // change from top to bottom of the element.
            BorderBrush_DefaultStops.Add(new GradientStop() { Color = Color.FromArgb(255, 173, 175, 179), Offset = 0.0d });
            BorderBrush_DefaultStops.Add(new GradientStop() { Color = Color.FromArgb(255, 128, 128, 128), Offset = 1.0d });
            BorderBrush_Default = new LinearGradientBrush(BorderBrush_DefaultStops) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            //
            // BorderBrush_Shadow
            BorderBrush_Shadow = new LinearGradientBrush(new GradientStopCollection() {
                new GradientStop() { Color = Color.FromArgb(128, 240, 240, 240), Offset = 0.0d},
                new GradientStop() { Color = Color.FromArgb(64, 240, 240, 240), Offset = 1.0d }
            }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            //
            // Background_MouseOver
            Background_MouseOver = new SolidColorBrush(Color.FromArgb(64, 248, 248, 248));
            //
            // BottomBrush_Default
            GradientStopCollection BottomBrush_DefaultStops = new GradientStopCollection();
            BottomBrush_DefaultStops.Add(new GradientStop() { Color = Color.FromArgb(255, 99, 144, 166), Offset = 0.0d });
            BottomBrush_DefaultStops.Add(new GradientStop() { Color = Color.FromArgb(255, 83, 113, 128), Offset = 1.0d });
            BottomBrush_Default = new LinearGradientBrush(BottomBrush_DefaultStops) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            //
            // BottomBrush_MouseOver
            BottomBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection() {
                new GradientStop() { Color = Color.FromArgb(255, 71, 143, 178), Offset = 0.0d },
                new GradientStop() { Color = Color.FromArgb(255, 46, 117, 153), Offset = 0.85d },
                new GradientStop() { Color = Color.FromArgb(255, 42, 108, 140), Offset = 0.93d },
                new GradientStop() { Color = Color.FromArgb(255, 38, 98, 128), Offset = 1.0d }
            }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            //
            // Foreground_Default
            Foreground_Default = Brushes.White;
            //
            // Foreground_MouseOver
            Foreground_MouseOver = Brushes.White;
            //
            // 初始化符属性
            TreeProperty = DependencyProperty.Register(
                "Tree", typeof(MenuBarTree), typeof(MenuBarGroup),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Tree))
                );
            // Header 内容
            HeaderProperty = DependencyProperty.Register(
                "Header", typeof(Object), typeof(MenuBarGroup),
                new PropertyMetadata("标题", new PropertyChangedCallback(OnPropertyChanged_Header))
                );
            // 固定画刷资源
            BorderBrush_Default.Freeze();
            // Freezing makes the shared default brushes immutable, so all instances can hold the
            // same objects without WPF tracking changes to them.
            BorderBrush_Shadow.Freeze();
            Background_MouseOver.Freeze();
            BottomBrush_Default.Freeze();
            BottomBrush_MouseOver.Freeze();
            Foreground_Default.Freeze();
            Foreground_MouseOver.Freeze();
        }
        //
        // 色彩
        //
        public static void ApplyColor()
        {
            // Each palette entry is read as a SolidColorBrush and becomes null if it is missing or
            // not solid. A brush is rebuilt only when every colour it needs is present; otherwise
            // the previous brush is kept. For example, the mouse-over band needs all of Gradient4
            // to Gradient7. Borders already on screen keep their old brush until Update runs on
            // each group.
            SolidColorBrush scb1 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            SolidColorBrush scb2 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            SolidColorBrush scb3 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            SolidColorBrush scb4 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            SolidColorBrush scb5 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient4]?.Brush as SolidColorBrush;
            SolidColorBrush scb6 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient5]?.Brush as SolidColorBrush;
            SolidColorBrush scb7 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient6]?.Brush as SolidColorBrush;
            SolidColorBrush scb8 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient7]?.Brush as SolidColorBrush;
            //
            // BorderBrush_Default
            if (scb1 != null && scb2 != null)
                BorderBrush_Default = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop() { Color = scb1.Color, Offset = 0.0d },
                    new GradientStop() { Color = scb2.Color,Offset = 1.0d }
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            //
            // BottomBrush_Default
            if (scb3 != null && scb4 != null)
                BottomBrush_Default = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(){ Color = scb3.Color, Offset = 0.0d },
                    new GradientStop(){ Color = scb4.Color, Offset = 1.0d }
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            //
            // BottomBrush_MouseOver
            if (scb5 != null && scb6 != null && scb7 != null && scb8 != null)
                BottomBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection()
                {
                    new GradientStop(){ Color = scb5.Color, Offset = 0.0 },
                    new GradientStop(){ Color = scb6.Color, Offset = 0.85 },
                    new GradientStop(){ Color = scb7.Color, Offset = 0.93 },
                    new GradientStop(){ Color = scb8.Color, Offset = 1.0 }
                }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
        }
        //
        // 构造函数
        //
        public MenuBarGroup()
        {
            // 初始化组件
            InitializeComponent();
            // 更新
            Update();
            // 优化
            this.HighestOptimize(true);
        }
        //
        // Tree 属性
        //
        public static readonly DependencyProperty TreeProperty;
        /// <summary>
        /// Setting Tree goes through OnPropertyChanged_Tree and OnTreeChanged, which rewires events
        /// and rebuilds the child controls.
        /// </summary>
        public MenuBarTree Tree { get => (MenuBarTree)GetValue(TreeProperty); set => SetValue(TreeProperty, value); }
        static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarGroup) ((MenuBarGroup)d).OnTreeChanged(e);
        }
        /// <summary>
        /// The steps run in this order: detach from the old tree, attach to the new one, then call
        /// Reset. Setting Tree to null therefore just empties the panel and returns the controls to
        /// the pools.
        /// </summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MenuBarTree)
            {
                // Clearing View and unsubscribing keeps the old tree from pointing back at, or
                // raising events into, this group.
                var mbt = e.OldValue as MenuBarTree;
                mbt.View = null;
                mbt.Changed -= OnTreeNodeChanged;
                mbt.PropertyChanged -= OnTreeNodePropertyChanged;
            }
            if (e.NewValue is MenuBarTree)
            {
                var mbt = e.NewValue as MenuBarTree;
                // View links the tree back to this control. MenuBarKeyCover uses it to place key
                // badges under the group.
                mbt.View = this;
                mbt.Changed += OnTreeNodeChanged;
                mbt.PropertyChanged += OnTreeNodePropertyChanged;
                // The header is copied once here. Later renames reach it through
                // OnTreeNodePropertyChanged.
                this.Header = mbt.Name;
            }
            // 重置
            Reset();
        }
        void OnTreeNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Name touches the header; all other property notifications are
            // ignored.
            if (e.PropertyName.Equals("Name")) this.Header = this.Tree.Name;
        }
        void OnTreeNodeChanged(object sender, MenuBarTreeChangedEventArgs e)
        {
            if (e.Action == Enum_MenuBarTreeChangeAction.Insert)
            {
                // Only direct children of this group's tree have controls here; changes deeper in
                // the tree are ignored. The panel position comes from the number of earlier
                // siblings that have controls, so panel order follows tree order.
                if (e.Tree.Parent != this.Tree) return;
                // Example: with siblings [A One, B of another status, C Vertical] ahead of the new
                // node, only A and C count, so the index is 2 and the control goes after C's
                // control.
                int index = e.Tree.Parent.Children.TakeWhile(c => c != e.Tree).Count(c => c.E == Enum_MenuBarTreeStatus.One || c.E == Enum_MenuBarTreeStatus.OneWithLastChildOccupied || c.E == Enum_MenuBarTreeStatus.Vertical);
                if (e.Tree.E == Enum_MenuBarTreeStatus.One || e.Tree.E == Enum_MenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    // This uses the same margin Reset applies, so an inserted button lays out like
                    // one created by a full rebuild.
                    var ctl = root.heap_mbbuttons.Alloc();
                    ctl.Tree = e.Tree;
                    ctl.Margin = new Thickness(0, 1, 0, 21);
                    SP_0.Children.Insert(index, ctl);
                }
                else if (e.Tree.E == Enum_MenuBarTreeStatus.Vertical)
                {
                    var ctl = root.heap_mbverticals.Alloc();
                    ctl.Tree = e.Tree;
                    SP_0.Children.Insert(index, ctl);
                }
            }
            if (e.Action == Enum_MenuBarTreeChangeAction.Remove)
            {
                // A node removed from deeper in the tree has no control in this panel, so it is
                // ignored.
                if (e.Tree.Parent != this.Tree) return;
                // The matching control can be either a button or a vertical, so both types are
                // checked. If none is found, the node had a status that never received a control.
                UIElement ele = SP_0.Children.Cast<UIElement>().FirstOrDefault(c => (c as MenuBarButton)?.Tree == e.Tree || (c as MenuBarVertical)?.Tree == e.Tree);
                if (ele == null) return;
                int index = SP_0.Children.IndexOf(ele);
                // The control is taken out of the panel before it goes back to its pool, so it is
                // detached before Alloc can hand it out again.
                SP_0.Children.RemoveAt(index);
                if (ele is MenuBarButton)
                {
                    var ctl = ele as MenuBarButton;
                    root.heap_mbbuttons.Free(ctl);
                }
                else if (ele is MenuBarVertical)
                {
                    var ctl = ele as MenuBarVertical;
                    root.heap_mbverticals.Free(ctl);
                }
            }
            if (e.Action == Enum_MenuBarTreeChangeAction.Reset)
            {
                // Only a reset of this group's own tree triggers a rebuild; resets of child trees
                // are left to their own controls.
                if (e.Tree != this.Tree) return;
                Reset();
            }
        }
        //
        // Header 属性
        //
        public static readonly DependencyProperty HeaderProperty;
        /// <summary>
        /// The default header is the literal "标题" until a tree supplies its Name.
        /// </summary>
        public Object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuBarGroup) ((MenuBarGroup)d).OnHeaderChanged(e);
        }
        /// <summary>
        /// This is an empty hook that derived classes can override to react to header changes.
        /// </summary>
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        //
        // 重置
        //
        private void Reset()
        {
            // The children are copied to an array before Clear so they can still be returned to
            // their pools afterwards.
            var borders = SP_0.Children.Cast<UIElement>().ToArray();
            SP_0.Children.Clear();
            foreach (var ele in borders)
            {
                if (ele is MenuBarButton)
                {
                    var ctl = ele as MenuBarButton;
                    root.heap_mbbuttons.Free(ctl);
                }
                else if (ele is MenuBarVertical)
                {
                    var ctl = ele as MenuBarVertical;
                    root.heap_mbverticals.Free(ctl);
                }
            }
            // With no tree, the panel stays empty.
            if (this.Tree == null) return;
            // The panel is rebuilt in tree order. Only One, OneWithLastChildOccupied and Vertical
            // nodes get controls. This matches the statuses that the Insert path counts when it
            // computes its index.
            foreach (var mbt in this.Tree.Children)
            {
                if (mbt.E == Enum_MenuBarTreeStatus.One || mbt.E == Enum_MenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    var ctl = root.heap_mbbuttons.Alloc();
                    ctl.Tree = mbt;
                    ctl.Margin = new Thickness(0, 1, 0, 21);
                    SP_0.Children.Add(ctl);
                }
                else if (mbt.E == Enum_MenuBarTreeStatus.Vertical)
                {
                    var ctl = root.heap_mbverticals.Alloc();
                    ctl.Tree = mbt;
                    SP_0.Children.Add(ctl);
                }
            }
        }
        //
        // 更新
        //
        public void Update()
        {
            // Update re-reads the static brushes, so it must be called after ApplyColor for this
            // group to show the new colours.
            BD_2.BorderBrush = BorderBrush_Shadow;
            BD_0.BorderBrush = BorderBrush_Default;
            BD_1.BorderBrush = BorderBrush_Default;
        }
        //
        // 更新属性
        //
        public void ApplyConfig()
        {
            // Child buttons and verticals are configured first, then the title font and the shared
            // foreground brushes.
            foreach (var ctl in SP_0.Children)
            {
                if (ctl is MenuBarButton) (ctl as MenuBarButton).ApplyConfig();
                else if (ctl is MenuBarVertical) (ctl as MenuBarVertical).ApplyConfig();
            }
            //
            // 字体
            var fs = App.FS[Common.UI.Fonts.Enum_FontUsage.MenuBar_Modern_GroupBox, Common.UI.Fonts.Enum_FontStatus.Default];
            if (fs != null)
            {
                fs.Apply(this.TL_1);
                // Foreground_Default is static, so this changes it for every group. Other groups'
                // titles only pick it up when they become visible again or on their next
                // hover-timer step.
                Foreground_Default = fs.Foreground;
            }
            fs = App.FS[Common.UI.Fonts.Enum_FontUsage.MenuBar_Modern_GroupBox, Common.UI.Fonts.Enum_FontStatus.MouseOver];
            if (fs != null)
            {
                Foreground_MouseOver = fs.Foreground;
            }
            // 更新
            Update();
        }
        //
        // 属性变化
        //
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Becoming visible resets the look to its non-hover state and starts the hover timer.
            // Becoming hidden tears the timer down, so a hidden group does no timer work.
            if (e.Property == MenuBarGroup.IsVisibleProperty)
            {
                if (this.IsVisible)
                {
                    BD_0.Background = Brushes.Transparent;
                    BD_1.Background = BottomBrush_Default;
                    TL_1.Foreground = Foreground_Default;
                    mouseoveranimtick = 0;
                    // With 20 steps of 10 ms, a full hover fade in or out takes about 200 ms of
                    // nominal timer time.
                    mouseoveranimtickmax = 20;
                    timer = App.MW.CreateDispatcherTimer();
                    timer.Interval = TimeSpan.FromMilliseconds(10);
                    timer.Tick += OnTimerTick;
                    timer.Start();
                }
                else
                {
                    // The handler is unhooked before the timer is handed back, so a late tick
                    // cannot reach this group.
                    timer.Tick -= OnTimerTick;
                    App.MW.DisposeDispatcherTimer(timer);
                    timer = null;
                }
            }
        }
        private DispatcherTimer timer;
        /// <summary>
        /// This counts from 0, the default look, up to mouseoveranimtickmax, the full mouse-over
        /// look. It moves one step per tick toward whichever end matches IsMouseOver.
        /// </summary>
        private int mouseoveranimtick;
        private int mouseoveranimtickmax;
        private void OnTimerTick(Object sender, EventArgs e)
        {
            // While the pointer is over the group the counter climbs; otherwise it falls.
            if (this.IsMouseOver)
            {
                // At either bound the counter is clamped and the tick returns before any brush is
                // assigned, so an idle group makes no new brushes even though the timer keeps
                // firing.
                if (this.mouseoveranimtick >= this.mouseoveranimtickmax) { this.mouseoveranimtick = this.mouseoveranimtickmax; return; }
                this.mouseoveranimtick++;
            }
            else
            {
                if (this.mouseoveranimtick <= 0) { this.mouseoveranimtick = 0; return; }
                this.mouseoveranimtick--;
            }
            // 逻辑操作
            this.BD_0.Background = Brushes.Transparent.BrushGradientTransform(Background_MouseOver, this.mouseoveranimtick, this.mouseoveranimtickmax);
            // Each element gets a brush between its default and mouse-over brush, computed by
            // BrushGradientTransform from the current counter and its maximum. For example, 10 of
            // 20 marks the midpoint of the fade.
            this.BD_1.Background = BottomBrush_Default.BrushGradientTransform(BottomBrush_MouseOver, this.mouseoveranimtick, this.mouseoveranimtickmax);
            this.TL_1.Foreground = Foreground_Default.BrushGradientTransform(Foreground_MouseOver, this.mouseoveranimtick, this.mouseoveranimtickmax);
        }
        //
        // 分割修剪
        //
        private void BD_1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The clip keeps only the bottom 20 px band plus the border widths. For example, with
            // height 80 and a top border of 1, the clip rectangle starts at y = 61, is 20 plus the
            // bottom border tall, and spans the full width plus the left and right borders.
            var ele = sender as Border;
            ele.Clip = new RectangleGeometry() { Rect = new Rect(0, e.NewSize.Height - 20 + this.BorderThickness.Top, e.NewSize.Width + this.BorderThickness.Left + this.BorderThickness.Right, 20 + this.BorderThickness.Bottom) };
        }
    }
}
