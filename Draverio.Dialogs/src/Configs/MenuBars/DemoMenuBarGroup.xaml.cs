 /*
  * Draws the small drop-down triangle used on demo menu bar buttons, and implements a group view
  * that shows one DemoMenuBarTree node as a row of pooled child controls followed by an add
  * button. Setting Tree hooks the node's Changed and PropertyChanged events and rebuilds the row.
  * Later insert and remove notifications patch the row in place, so its order matches the node's
  * children. The shared static brushes are replaced by ApplyColor and ApplyConfig, and are read by
  * Update and by a hover animation timer that runs only while the control is visible. The remove
  * handler deletes the node from its parent and then prunes any ancestors left empty.
  */
 using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Draverio.Common;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary>
    /// 提供一个演示菜单栏按钮的箭头。
    /// </summary>
    class DemoMenuBarButtonArrow : UserControl
    {

        #region 构造函数

        /// <summary>
        /// 初始化 <see cref="DemoMenuBarButtonArrow"/> 的新实例。
        /// </summary>
        public DemoMenuBarButtonArrow()
        {
            // The size matches the triangle drawn in OnRender, whose points span 0 to 8 across and
            // 0 to 4 down.
            Width = 8;
            Height = 4;
        }

        #endregion

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            StreamGeometry g = new StreamGeometry();
            Brush fill = Brushes.Black;
            // The fill is chosen on every render from the current theme. It is white when the
            // theme's background is dark, and black when the background is light or no theme is
            // set. A theme change shows only after the control is rendered again.
            if (Common.UI.Themes.MUITheme.Now?.IsBackgroundDark ?? false)
            {
                fill = Brushes.White;
            }

            using (StreamGeometryContext s = g.Open())
            {
                // A closed, filled figure through (0,0), (8,0) and (4,4) gives a triangle pointing
                // down, with its apex centred on the bottom edge.
                s.BeginFigure(new Point(0, 0), true, true);
                s.LineTo(new Point(8, 0), true, true);
                s.LineTo(new Point(4, 4), true, true);
            }
            ctx.DrawGeometry(fill, null, g);
        }
    }

    /// <summary>
    /// 提供一个演示菜单栏组视图。
    /// </summary>
    public partial class DemoMenuBarGroup : UserControl
    {

        /// <summary>
        /// 应用按钮的颜色到所有对象中。
        /// </summary>
        public static void ApplyColor()
        {
            // Eight colours are read for the group box usage: entries 0 and 1 form the border, 2
            // and 3 the bottom band, and 4 to 7 the hover bottom band. A null entry, or a brush
            // that is not a SolidColorBrush, gives null here.
            SolidColorBrush _wBorderBrush = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush;
            SolidColorBrush _wBorderBrush_2 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush;
            SolidColorBrush _wBottomBrush = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient2]?.Brush as SolidColorBrush;
            SolidColorBrush _wBottomBrush_2 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient3]?.Brush as SolidColorBrush;
            SolidColorBrush _wMouseover = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient4]?.Brush as SolidColorBrush;
            SolidColorBrush _wMouseover_10 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient5]?.Brush as SolidColorBrush;
            SolidColorBrush _wMouseover_93 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient6]?.Brush as SolidColorBrush;
            SolidColorBrush _wMouseover_100 = App.RS[Common.UI.Colors.Enum_ColorUsage.MenuBar_Modern_GroupBox, Common.UI.Colors.Enum_ColorStatus.Gradient7]?.Brush as SolidColorBrush;

            // Each gradient is replaced only when all of its colours were found, so a partial
            // colour set keeps the previous brush. The new brush goes into the shared static field
            // and reaches existing views only when they next call Update or redraw their hover
            // state.
            if (_wBorderBrush != null && _wBorderBrush_2 != null)
            {
                LinearGradientBrush bor_default = new LinearGradientBrush(
                    new GradientStopCollection
                        {
                            new GradientStop(_wBorderBrush.Color,0),
                            new GradientStop(_wBorderBrush_2.Color,1),
                        })
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(0, 1),
                };
                BorderBrush_Default = bor_default;
            }

            if (_wBottomBrush != null && _wBottomBrush_2 != null)
            {
                LinearGradientBrush bottombrush = new LinearGradientBrush(
                    new GradientStopCollection
                        {
                            new GradientStop(_wBottomBrush.Color,0),
                            new GradientStop(_wBottomBrush_2.Color,1),
                        })
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(0, 1),
                };
                BottomBrush_Default = bottombrush;
            }

            // The stops at 0, 0.85, 0.93 and 1 give the first colour change 85 percent of the
            // height. The remaining two changes are squeezed into the bottom 8 and 7 percent.
            if (_wMouseover != null && _wMouseover_10 != null && _wMouseover_93 != null && _wMouseover_100 != null)
            {
                LinearGradientBrush bottombrush_mouseover = new LinearGradientBrush(
                    new GradientStopCollection
                        {
                            new GradientStop(_wMouseover.Color,0),
                            new GradientStop(_wMouseover_10.Color,0.85),
                            new GradientStop(_wMouseover_93.Color,0.93),
                            new GradientStop(_wMouseover_100.Color,1),
                        })
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(0, 1),
                };
                BottomBrush_MouseOver = bottombrush_mouseover;
            }

        }

        #region 构造函数

        /// <summary>
        /// 初始化 <see cref="DemoMenuBarGroup"/> 的新实例。
        /// </summary>
        public DemoMenuBarGroup()
        {
            // Only the border brushes are applied here. The row stays empty until Tree is set,
            // because Reset runs from the Tree change callback.
            InitializeComponent();
            Update();
        }

        #endregion

        #region 颜色主题

        #region 边框

        /// <summary>
        /// 描述默认情况下的边框画刷。
        /// </summary>
        public static Brush BorderBrush_Default = new LinearGradientBrush(new GradientStopCollection
        {
            new GradientStop(Color.FromArgb(0xFF, 0xAD, 0xAF, 0xB3), 0),
            new GradientStop(Color.FromArgb(0xFF, 0x80, 0x80, 0x80), 1),
        })
        {
            // The relative points (0,0) to (0,1) run the gradient from the top to the bottom of
            // the painted area. Every gradient in this class uses this same direction.
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
        };

        /// <summary>
        /// 描述“元素影子”的画刷。
        /// </summary>
        public static Brush BorderBrush_Shadow = new LinearGradientBrush(new GradientStopCollection
        {
            new GradientStop(Color.FromArgb(0x80,0xf0,0xf0,0xf0),0),
            new GradientStop(Color.FromArgb(0x40,0xf0,0xf0,0xf0),1),
        })
        {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
        };

        #endregion

        #region 悬停背景

        /// <summary>
        /// 描述当悬停元素时背景项。
        /// </summary>
        public static Brush Background_MouseOver = new SolidColorBrush(Color.FromArgb(0x40, 0xf8, 0xf8, 0xf8));

        #endregion

        #region 底板

        /// <summary>
        /// 底板画刷。
        /// </summary>
        public static Brush BottomBrush_Default = new LinearGradientBrush(new GradientStopCollection
        {
            new GradientStop(Color.FromArgb(0xFF,0x63,0x90,0xA6),0),
            new GradientStop(Color.FromArgb(0xFF,0x53,0x71,0x80),1),
        })
        {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
        };

        /// <summary>
        /// 描述当悬停元素时底板项。
        /// </summary>
        public static Brush BottomBrush_MouseOver = new LinearGradientBrush(new GradientStopCollection
        {
            new GradientStop(Color.FromArgb(0xFF,0x47,0x8f,0xb2),0),
            new GradientStop(Color.FromArgb(0xFF,0x2e,0x75,0x99),0.85),
            new GradientStop(Color.FromArgb(0xFF,0x2a,0x6c,0x8c),0.93),
            new GradientStop(Color.FromArgb(0xFF,0x26,0x62,0x80),1),
        })
        {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 1),
        };

        #endregion

        #region 文本前景色

        /// <summary>
        /// 描述默认状态下文本前景的颜色。
        /// </summary>
        public static Brush Foreground_Default = Brushes.White;

        /// <summary>
        /// 描述悬停元素时文本前景的颜色。
        /// </summary>
        /// <remarks>当悬停元素时，这个值会从 <see cref="Foreground_Default"/> 渐变到它自己。</remarks>
        public static Brush Foreground_MouseOver = Brushes.White;

        #endregion

        #endregion

        #region 字段

        /// <summary>
        /// 所属的管理套装。
        /// </summary>
        internal DemoMenuBarSuit root;

        /// <summary>
        /// 添加按钮。
        /// </summary>
        private DemoMenuAddButton bn_add;

        #endregion

        #region 依赖属性

        /// <summary>
        /// 树的依赖属性。
        /// </summary>
        public static readonly DependencyProperty TreeProperty = DependencyProperty.Register(
            nameof(Tree),
            typeof(DemoMenuBarTree),
            typeof(DemoMenuBarGroup),
            new PropertyMetadata(null, OnPropertyChanged_Tree));

        /// <summary>
        /// 获取或设置树。
        /// </summary>
        public DemoMenuBarTree Tree
        {
            get => (DemoMenuBarTree)GetValue(TreeProperty);
            set => SetValue(TreeProperty, value);
        }

        /// <summary>
        /// 标题的依赖属性。
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header),
            typeof(object),
            typeof(DemoMenuBarGroup),
            new PropertyMetadata("标题", OnPropertyChanged_Header));

        /// <summary>
        /// 获取或设置标题。
        /// </summary>
        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// 正在移除的依赖属性。
        /// </summary>
        public static readonly DependencyProperty IsRemovingProperty = DependencyProperty.Register(
            nameof(IsRemoving),
            typeof(bool),
            typeof(DemoMenuBarGroup),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// 取得或设置是否正在移除这个组。
        /// </summary>
        public bool IsRemoving
        {
            get => (bool)GetValue(IsRemovingProperty);
            set => SetValue(IsRemovingProperty, value);
        }

        #endregion

        #region 属性表情

        /// <summary>
        /// 当 <see cref="TreeProperty"/> 的值更改时执行。
        /// </summary>
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarGroup pnl)
                pnl.OnTreeChanged(e);
        }

        /// <summary>
        /// 当 <see cref="Tree"/> 属性发生更改时执行。
        /// </summary>
        /// <param name="e">数据。</param>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old node is detached first, so it stops raising events into this view and no
            // longer names it as its view.
            if (e.OldValue is DemoMenuBarTree old)
            {
                old.View = null;
                old.Changed -= OnTreeNodeChanged;
                old.PropertyChanged -= OnTreeNodePropertyChanged;
            }

            if (e.NewValue is DemoMenuBarTree @new)
            {
                @new.View = this;
                @new.Changed += OnTreeNodeChanged;
                @new.PropertyChanged += OnTreeNodePropertyChanged;
                // The header starts from the node's name, and OnTreeNodePropertyChanged keeps it
                // in step afterwards.
                Header = @new.Name;
            }

            // Reset runs on both attach and detach. When the new value is null, it only empties
            // the row and frees its pooled controls.
            Reset();
        }

        /// <summary>
        /// 当 <see cref="HeaderProperty"/> 的值更改时执行。
        /// </summary>
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DemoMenuBarGroup pnl)
                pnl.OnHeaderChanged(e);
        }

        /// <summary>
        /// 当 <see cref="Header"/> 属性发生更改时执行。
        /// </summary>
        /// <param name="e">数据。</param>
        protected virtual void OnHeaderChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 当目录树的属性发生了更改时执行。
        /// </summary>
        private void OnTreeNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Name change matters here. Header is reread from Tree rather than the sender;
            // both are the same node while the subscription made in OnTreeChanged is active.
            if (e.PropertyName.Equals(nameof(DemoMenuBarTree.Name)))
            {
                Header = Tree.Name;
            }
        }

        /// <summary>
        /// Only One, OneWithLastChildOccupied and Vertical nodes get a view in SP_0.
        /// </summary>
        private static bool HasView(DemoMenuBarTree t)
        {
            return t.E == Enum_DemoMenuBarTreeStatus.One || t.E == Enum_DemoMenuBarTreeStatus.OneWithLastChildOccupied || t.E == Enum_DemoMenuBarTreeStatus.Vertical;
        }

        /// <summary>
        /// The position in SP_0 of the node's view: the number of earlier siblings with a view.
        /// </summary>
        private static int ViewIndexOf(DemoMenuBarTree t)
        {
            return t.Parent.Children.TakeWhile(c => c != t).Count(HasView);
        }

        /// <summary>
        /// 当目录支的状态发生改变时执行。
        /// </summary>
        private void OnTreeNodeChanged(object sender, DemoMenuBarTreeChangedEventArgs e)
        {
            if (e.Action == Enum_DemoMenuBarTreeChangeAction.Insert)
            {
                // Only direct children of this group's node get a control; events from deeper
                // nodes are ignored here.
                if (e.Tree.Parent != Tree) return;
                // Inserting after the earlier siblings that have a view keeps SP_0 in the same
                // order as Tree.Children. The add button stays last because this index is never
                // past the existing entries.
                int ix = ViewIndexOf(e.Tree);
                // One and OneWithLastChildOccupied both appear as a single button. Vertical
                // appears as a list. Any other status adds nothing.
                if (e.Tree.E == Enum_DemoMenuBarTreeStatus.One || e.Tree.E == Enum_DemoMenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    // Controls come from pools owned by root, so root must be assigned before any
                    // node with a view is inserted or reset into this group. Each allocated
                    // control goes back to the same pool in the Remove and Reset paths.
                    var obj = root.heap_mbbuttons.Alloc();
                    obj.Tree = e.Tree;
                    obj.Margin = new Thickness(0, 1, 0, 21);
                    // The one-way binding makes the child's IsRemoving follow this group's
                    // IsRemoving, so setting it once on the group reaches every child view.
                    obj.SetBinding(DemoMenuBarButton.IsRemovingProperty, new System.Windows.Data.Binding(nameof(IsRemoving)) { Source = this, Mode = System.Windows.Data.BindingMode.OneWay });
                    SP_0.Children.Insert(ix, obj);
                }
                else if (e.Tree.E == Enum_DemoMenuBarTreeStatus.Vertical)
                {
                    var obj = root.heap_mbverticals.Alloc();
                    obj.Tree = e.Tree;
                    obj.SetBinding(DemoMenuBarVertical.IsRemovingProperty, new System.Windows.Data.Binding(nameof(IsRemoving)) { Source = this, Mode = System.Windows.Data.BindingMode.OneWay });
                    SP_0.Children.Insert(ix, obj);
                }
            }
            // Example: with children [One, other status, Vertical, One], removing the last One
            // counts two earlier siblings with a view. SP_0 entry 2 is removed, and the add button
            // stays at the end.
            if (e.Action == Enum_DemoMenuBarTreeChangeAction.Remove)
            {
                if (e.Tree.Parent != Tree) return;
                // A node without a view has nothing to remove.
                if (!HasView(e.Tree)) return;
                int ix = ViewIndexOf(e.Tree);
                // The control to remove is found by the node's position among the siblings that
                // have a view, so the node must still be in its parent when Remove is raised.
                var obj = SP_0.Children[ix];
                SP_0.Children.RemoveAt(ix);
                if (obj is DemoMenuBarButton obmbb)
                {
                    root.heap_mbbuttons.Free(obmbb);
                }
                else if (obj is DemoMenuBarVertical obmbv)
                {
                    root.heap_mbverticals.Free(obmbv);
                }
            }
            if (e.Action == Enum_DemoMenuBarTreeChangeAction.Reset)
            {
                // Reset events are acted on only for this group's own node, and they rebuild the
                // whole row from that node's current children.
                if (e.Tree != Tree) return;
                Reset();
            }
        }
        #endregion

        #region 事件成员

        /// <summary>
        /// 重设这个组视图的元素。
        /// </summary>
        private void Reset()
        {
            // The children are copied before Clear, so each pooled control leaves SP_0 before it
            // returns to its pool and can be handed out again. The add button matches neither
            // type, so it is simply dropped here and added again below.
            var eles = SP_0.Children.Cast<UIElement>().ToArray();
            SP_0.Children.Clear();
            // 清理元素
            foreach (var item in eles)
            {
                if (item is DemoMenuBarButton dmbb)
                {
                    root.heap_mbbuttons.Free(dmbb);
                }
                else if (item is DemoMenuBarVertical dmbv)
                {
                    root.heap_mbverticals.Free(dmbv);
                }
            }
            // With no node the row stays empty, without even the add button.
            if (Tree == null) return;
            // 添加现有项
            foreach (var item in Tree.Children)
            {
                // Children are added in Tree.Children order, with the same status rules, margins
                // and bindings as the Insert path, so both paths build the same row.
                if (item.E == Enum_DemoMenuBarTreeStatus.One || item.E == Enum_DemoMenuBarTreeStatus.OneWithLastChildOccupied)
                {
                    var obj = root.heap_mbbuttons.Alloc();
                    obj.Tree = item;
                    obj.Margin = new Thickness(0, 1, 0, 21);
                    obj.SetBinding(DemoMenuBarButton.IsRemovingProperty, new System.Windows.Data.Binding(nameof(IsRemoving)) { Source = this, Mode = System.Windows.Data.BindingMode.OneWay });
                    SP_0.Children.Add(obj);
                }
                else if (item.E == Enum_DemoMenuBarTreeStatus.Vertical)
                {
                    var obj = root.heap_mbverticals.Alloc();
                    obj.Tree = item;
                    obj.SetBinding(DemoMenuBarVertical.IsRemovingProperty, new System.Windows.Data.Binding(nameof(IsRemoving)) { Source = this, Mode = System.Windows.Data.BindingMode.OneWay });
                    SP_0.Children.Add(obj);
                }
            }
            // 添加添加按钮
            if (bn_add == null)
            {
                // The add button is created once per group and reused on every later Reset, so its
                // Click handler is attached only once.
                bn_add = new DemoMenuAddButton();
                bn_add.HorizontalAlignment = HorizontalAlignment.Left;
                bn_add.VerticalAlignment = VerticalAlignment.Stretch;
                bn_add.Width = 48;
                bn_add.Click += BN_Add_Click;
            }
            // Adding it after all node views keeps it last. The Insert and Remove paths rely on
            // this, because their index only counts node views.
            SP_0.Children.Add(bn_add);
        }

        #endregion

        #region 方法

        /// <summary>
        /// 更新这个视图。
        /// </summary>
        public void Update()
        {
            // The brushes are read from the shared static fields at call time. Calling Update
            // after ApplyColor or ApplyConfig is therefore what makes new border colours visible
            // here.
            BD_2.BorderBrush = BorderBrush_Shadow;
            BD_0.BorderBrush = BorderBrush_Default;
            BD_1.BorderBrush = BorderBrush_Default;
        }

        /// <summary>
        /// 应用配置。
        /// </summary>
        public void ApplyConfig()
        {
            // Child views get ApplyConfig before the group's own font and foreground are changed.
            foreach (var item in SP_0.Children)
            {
                if (item is DemoMenuBarButton dmbb)
                {
                    dmbb.ApplyConfig();
                }
                else if (item is DemoMenuBarVertical dmbv)
                {
                    dmbv.ApplyConfig();
                }
            }
            var font = App.FS[Common.UI.Fonts.Enum_FontUsage.MenuBar, Common.UI.Fonts.Enum_FontStatus.Normal];
            if (font != null)
            {
                font.Apply(TL_1);
                // The foreground is stored in a static field, so one group's call sets the default
                // text colour for every group. It takes effect in a group the next time that group
                // becomes visible or its hover animation moves.
                Foreground_Default = font.Foreground;
            }
            font = App.FS[Common.UI.Fonts.Enum_FontUsage.MenuBar, Common.UI.Fonts.Enum_FontStatus.MouseOver];
            if (font != null)
            {
                Foreground_MouseOver = font.Foreground;
            }
            Update();
        }

        #endregion

        #region 属性变更

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The timer's lifetime follows visibility. A timer is created each time the control
            // becomes visible and disposed when it is hidden, so no hover animation runs for
            // hidden groups.
            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    // Becoming visible resets the hover state to step 0 with the default brushes,
                    // wherever the mouse is.
                    BD_0.Background = Brushes.Transparent;
                    BD_1.Background = BottomBrush_Default;
                    TL_1.Foreground = Foreground_Default;
                    mouseoveranimtick = 0;
                    mouseoveranimtickmax = 20;
                    timer = App.MW.CreateDispatcherTimer();
                    // Twenty steps of 10 ms give a nominal 200 ms hover transition in each
                    // direction.
                    timer.Interval = TimeSpan.FromMilliseconds(10);
                    timer.Tick += OnTimerTick;
                    timer.Start();
                }
                else
                {
                    // The handler is detached before the timer goes back to the main window, and
                    // the field is cleared so the next show creates a fresh timer.
                    timer.Tick -= OnTimerTick;
                    App.MW.DisposeDispatcherTimer(timer);
                    timer = null;
                }
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // The step moves one unit toward the maximum while the mouse is over the group, and
            // toward 0 otherwise. At either limit the method returns before touching any brush, so
            // an idle group does no brush work per tick.
            if (IsMouseOver)
            {
                if (mouseoveranimtick >= mouseoveranimtickmax)
                {
                    mouseoveranimtick = mouseoveranimtickmax;
                    return;
                }
                mouseoveranimtick++;
            }
            else
            {
                if (mouseoveranimtick <= 0)
                {
                    mouseoveranimtick = 0;
                    return;
                }
                mouseoveranimtick--;
            }
            // For each default and hover brush pair, the current step and its maximum are passed
            // to BrushGradientTransform, and the result becomes the visible brush.
            BD_0.Background = Brushes.Transparent.BrushGradientTransform(Background_MouseOver, mouseoveranimtick, mouseoveranimtickmax);
            BD_1.Background = BottomBrush_Default.BrushGradientTransform(BottomBrush_MouseOver, mouseoveranimtick, mouseoveranimtickmax);
            TL_1.Foreground = Foreground_Default.BrushGradientTransform(Foreground_MouseOver, mouseoveranimtick, mouseoveranimtickmax);
        }

        /// <summary>
        /// Exists only while the control is visible, and is null otherwise.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Hover progress, kept between 0 and mouseoveranimtickmax by OnTimerTick.
        /// </summary>
        private int mouseoveranimtick;

        /// <summary>
        /// Set to 20 each time the control becomes visible.
        /// </summary>
        private int mouseoveranimtickmax;

        #endregion

        private void BD_1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The clip keeps only the bottom 20 pixels of BD_1, widened by this control's own
            // border thickness. For example, a height of 60 with a top thickness of 1 starts the
            // band at 41, and the band is 20 plus the bottom thickness tall.
            BD_1.Clip = new RectangleGeometry(
                new Rect(
                    0,
                    e.NewSize.Height - 20 + BorderThickness.Top,
                    e.NewSize.Width + BorderThickness.Left + BorderThickness.Right,
                    20 + BorderThickness.Bottom
                    ));
        }

        #region 提交添加

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            // Adding is passed to the enclosing configuration view together with this group's
            // node. Outside such a view the click does nothing.
            this.FindAncestor<Dialogs.Configs.Views.ConfigMenuBarView>()?.BeginAdd(Tree);
        }
        #endregion

        #region 移除目录

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            var dmbg = Tree;
            var dmbgp = dmbg?.Parent;
            // A group without a node, or whose node has no parent, has nothing to remove.
            if (dmbg == null) return;
            if (dmbgp == null) return;
            dmbgp.Remove(dmbg);

            // Each ancestor left with no children is removed from its own parent, walking upward
            // until a non-empty node or a node with no parent is reached, and that last node is
            // never removed. Example: root > A > B > this, where this is B's only child and B is
            // A's only child. B and then A are removed, and the loop stops at root.
            while (dmbgp != null && dmbgp.Count == 0)
            {
                dmbg = dmbgp;
                dmbgp = dmbgp.Parent;
                if (dmbgp == null) break;
                dmbgp.Remove(dmbg);
            }
        }


        #endregion
    }
}
