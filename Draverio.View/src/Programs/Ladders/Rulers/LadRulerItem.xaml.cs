/*
 * Shows one cell of a program ruler. On a horizontal ruler the cell holds a column number. On a
 * vertical ruler it holds a program, network, row or table label and is sized to the height of the
 * part it labels. DataContext holds a ladder, STL or FBD scan item, and Update checks those kinds
 * in that order, then uses the parent container type to set Width, Height, Content and the
 * expander parts before calling UpdateVisual to apply brushes and fonts. When DataContext changes,
 * the handlers on the program, network and selection move from the old item to the new one, and
 * those events, mouse-over, parent changes and template application drive Update or UpdateVisual
 * again. Clicks on the expander are handed to the container through ExpanderClick.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Properties;

namespace Draverio.View.Programs.Ladders.Rulers
{
    /// <summary>
    /// LadRulerItem.xaml 的交互逻辑
    /// </summary>
    public partial class LadRulerItem : UserControl
    {
        /// <summary>
        /// Vertical gradient from the top edge (StartPoint 0,0) to the bottom edge (EndPoint 0,1),
        /// going from a grey-blue tint at the top to near white at the bottom.
        /// </summary>
        public static readonly Brush Background_Default = new LinearGradientBrush(
            new GradientStopCollection()
            {
                new GradientStop() { Color = Color.FromArgb(255, 221, 221, 232), Offset = 0.0 },
                new GradientStop() { Color = Color.FromArgb(255, 226, 227, 233), Offset = 0.5 },
                new GradientStop() { Color = Color.FromArgb(255, 246, 246, 246), Offset = 1.0 }, }) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
        public static readonly Brush Background_MouseOver = Brushes.White;
        public static readonly Brush Background_MouseDown = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        public static readonly Brush Background_Expand_Default = new SolidColorBrush(Color.FromArgb(255, 208, 208, 208));
        public static readonly Brush Background_Expand_MouseOver = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        public static readonly Brush Foreground_Default = Brushes.Black;
        public static readonly Brush Foreground_MouseOver = Brushes.Black;
        public static readonly Brush Foreground_MouseDown = Brushes.Black;
        public static readonly Brush StructBrush_Default = new SolidColorBrush(Color.FromArgb(255, 16, 16, 90));
        public static readonly Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        /// <summary>
        /// Heavier right and bottom edges; the mouse-down thickness mirrors this with heavier top
        /// and left edges.
        /// </summary>
        public static readonly Thickness BorderThickness_Default = new Thickness(1, 1, 2, 2);
        public static readonly Thickness BorderThickness_MouseDown = new Thickness(2, 2, 1, 1);
        /// <summary>
        /// Shared by every instance; UpdateVisual takes all its brushes and font settings from this
        /// object, so a change here affects every ruler cell on its next repaint.
        /// </summary>
        public static readonly LadRulerVisualStyle VisualStyle = new LadRulerVisualStyle();

        /// <summary>
        /// Freezing makes these shared static brushes read-only, so WPF can use one instance in
        /// every cell without tracking changes to it.
        /// </summary>
        static LadRulerItem()
        {
            Background_Default.Freeze();
            Background_MouseOver.Freeze();
            Background_MouseDown.Freeze();
            Background_Expand_Default.Freeze();
            Background_Expand_MouseOver.Freeze();
            Foreground_Default.Freeze();
            Foreground_MouseOver.Freeze();
            Foreground_MouseDown.Freeze();
            StructBrush_Default.Freeze();
            BorderBrush_Default.Freeze();
        }
        /// <summary>
        /// At this point DataContext is normally unset and there is no parent, so Update takes its
        /// empty branch and the cell starts at zero size with no content.
        /// </summary>
        public LadRulerItem()
        {
            InitializeComponent();
            Update();
        }

        #region Core
        /// <summary>
        /// 查看、操作的核心逻辑
        /// </summary>
        public ILadScanItem LadCore
        {
            // All three core properties read and write the same DataContext, so setting one
            // replaces the others, and each getter returns null when DataContext holds a different
            // kind of item.
            get { return this.DataContext as ILadScanItem; }
            set { this.DataContext = value; }
        }
        public IStlScanItem StlCore
        {
            get { return this.DataContext as IStlScanItem; }
            set { this.DataContext = value; }
        }
        public Draverio.Common.Programs.FBDs.IFbdScanItem FbdCore
        {
            get { return this.DataContext as Draverio.Common.Programs.FBDs.IFbdScanItem; }
            set { this.DataContext = value; }
        }
        /// <summary>
        /// 查看、操作的坐标
        /// </summary>
        public int CoreX
        {
            get { return corex; }
            set { corex = value; }
        }
        public int CoreY
        {
            get { return corey; }
            set { corey = value; }
        }
        public int CoreSpan
        {
            get { return corespan; }
            set { corespan = value; }
        }
        /// <summary>
        /// 操作类
        /// </summary>
        public ILadSelect Select { get { return LadCore?.Lad?.Select; } }
        /// <summary>
        /// Both checks use the logical Parent, so a cell in any other container is neither
        /// horizontal nor vertical, and Update then leaves its size unchanged for a recognised
        /// item.
        /// </summary>
        public bool IsH { get { return this.Parent is LadRulerHIn; } }
        public bool IsV { get { return this.Parent is LadRulerVIn; } }
        #endregion

        #region Visual
        private int corex = 0;//绘制核心横坐标
        private int corey = 0;//绘制核心标识的纵坐标
        private int corespan = 0;//绘制核心横坐标的延伸

        private Border ui_border;//界面子域
        private Border ui_struct;//界面子域
        private Button ui_expand;//界面子域
        private Border ui_expand_h;//界面子域
        private Border ui_expand_v;//界面子域
        /// <summary>
        /// 分离模板
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DependencyObject o = null;

            if ((o = GetTemplateChild("PART_Border")) is Border) { ui_border = (Border)o; }
            if ((o = GetTemplateChild("PART_Struct")) is Border) { ui_struct = (Border)o; }
            if ((o = GetTemplateChild("PART_Expand")) is Button) { ui_expand = (Button)o; }
            if ((o = GetTemplateChild("PART_ExpandHorizontalLine")) is Border) { ui_expand_h = (Border)o; }
            if ((o = GetTemplateChild("PART_ExpandVerticalLine")) is Border) { ui_expand_v = (Border)o; }

            UpdateVisual();
        }
        /// <summary>
        /// 更新显示内容
        /// </summary>
        public void Update()
        {
            // Ladder items are checked first, then STL, then FBD; only the first kind that matches
            // is laid out.
            if (LadCore != null)
            {
                if (this.IsH)
                {
                    // A horizontal cell is always one unit wide and labelled with the item's
                    // column X.
                    this.Width = LadViewItem.UnitWidth;
                    this.Height = LadRulerH.DefaultHeight;
                    this.Content = LadCore.X.ToString();

                    if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                    if (ui_expand != null) { ui_expand.Visibility = Visibility.Hidden; }
                }
                if (this.IsV)
                {
                    this.Width = LadRulerV.DefaultWidth;
                    // For a vertical cell the item kind E picks the height and the label, and the
                    // width is always the vertical ruler's fixed width.
                    switch (LadCore.E)
                    {
                        case Enum_ILadScanItem.ProgramTitle:
                            // A program title spans the whole program's current height.
                            // OnLadPropertyChanged re-runs Update when that height changes, so the
                            // title stays in step.
                            this.Height = LadCore.Lad.ActualHeight;
                            this.Content = Draverio.Common.Properties.Resources.Program;
                            break;
                        case Enum_ILadScanItem.NetworkTitle:
                            this.Height = LadCore.Net.ActualHeight;
                            this.Content = string.Format("{0} {1}", Draverio.Common.Properties.Resources.Network, LadCore.Net.ID);
                            break;
                        case Enum_ILadScanItem.Unit:
                            // The row height is HI unit rows, plus the row's comment height when
                            // the program's ShowMode has the Comment flag and the item has a Row.
                            // For example, HI = 2 with comments shown and CommentHeight = 20 gives
                            // 2 × UnitHeight + 20.
                            this.Height = LadCore.HI * LadViewItem.UnitHeight + (LadCore.Row == null || (LadCore.Lad.ShowMode & Enum_ShowMode.Comment) == 0 ? 0 : LadCore.Row.CommentHeight);
                            this.Content = LadCore.Y.ToString();
                            // A row index equal to Net.Count is one past the last row. It
                            // overrides the height above with a single unit and keeps Y as its
                            // label.
                            if (LadCore.Y == LadCore.Net.Count) { this.Height = LadViewItem.UnitHeight; }
                            break;
                        case Enum_ILadScanItem.TableItem:
                            this.Height = LadViewItem.UnitHeight;
                            this.Content = LadCore.Y.ToString();
                            break;
                        case Enum_ILadScanItem.Table:
                            // Table items are split into three bands by Y. For example, with
                            // TableCount = 4, Y = -1 is the start band, Y of 3 or more is the end
                            // band, and Y = 0 to 2 is the middle band with height 3 × TableHeight.
                            // With TableCount = 1, Y = 0 already counts as the end band.
                            if (LadCore.Y < 0)
                            {
                                this.Height = LadViewItem.TableHeight + LadViewItem.TableMargin;
                                this.Content = Draverio.Common.Properties.Resources.TableStart;
                            }
                            else if (LadCore.Y >= LadCore.Net.TableCount - 1)
                            {
                                this.Height = LadViewItem.TableHeight + LadViewItem.TableMargin;
                                this.Content = Draverio.Common.Properties.Resources.TableEnd;
                            }
                            else
                            {
                                this.Height = LadViewItem.TableHeight * (LadCore.Net.TableCount - 1);
                                this.Content = Draverio.Common.Properties.Resources.TableContent;
                            }
                            break;
                    }

                    // Only network titles show the expander. Its vertical bar is visible while the
                    // network is collapsed and hidden while it is expanded.
                    if (LadCore.E == Enum_ILadScanItem.NetworkTitle)
                    {
                        if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                        if (ui_expand != null) { ui_expand.Visibility = Visibility.Visible; }
                        if (ui_expand_v != null)
                        {
                            if (LadCore.Net.IsExpand) ui_expand_v.Visibility = Visibility.Hidden; else ui_expand_v.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // The struct border thickness is set to zero on every path, so this branch
                        // only needs to hide the expander.
                        if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                        if (ui_expand != null) { ui_expand.Visibility = Visibility.Hidden; }
                    }
                }
            }
            else if (StlCore != null)
            {
                if (this.IsH)
                {
                    this.Width = LadViewItem.UnitWidth;
                    this.Height = LadRulerH.DefaultHeight;
                    this.Content = StlCore.X.ToString();

                    if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                    if (ui_expand != null) { ui_expand.Visibility = Visibility.Hidden; }
                }
                if (this.IsV)
                {
                    this.Width = LadRulerV.DefaultWidth;
                    switch (StlCore.E)
                    {
                        case Enum_IStlScanItem.ProgramTitle:
                            this.Height = StlCore.Stl.Lad.ActualHeight;
                            this.Content = Draverio.Common.Properties.Resources.Program;
                            break;
                        case Enum_IStlScanItem.NetworkTitle:
                            this.Height = StlCore.StlNet.LadNet.ActualHeight;
                            this.Content = string.Format("{0} {1}", Draverio.Common.Properties.Resources.Network, StlCore.StlNet.ID);
                            break;
                        case Enum_IStlScanItem.Unit:
                            // Each STL row is one unit tall with no HI multiplier. The comment
                            // height of the row at Y is added only when comments are shown and the
                            // network can supply that row.
                            double rowheight = LadViewItem.UnitHeight;

                            if ((StlCore.Stl.Lad.ShowMode & Enum_ShowMode.Comment) != 0)
                            {
                                var row = StlCore.StlNet == null ? null : StlCore.StlNet.GetRow(StlCore.Y);
                                if (row != null) { rowheight += row.CommentHeight; }
                            }

                            this.Height = rowheight;
                            this.Content = StlCore.Y.ToString();
                            break;
                        case Enum_IStlScanItem.TableItem:
                            this.Height = LadViewItem.UnitHeight;
                            this.Content = StlCore.Y.ToString();
                            break;
                        case Enum_IStlScanItem.Table:
                            if (StlCore.Y < 0)
                            {
                                this.Height = LadViewItem.TableHeight + LadViewItem.TableMargin;
                                this.Content = Draverio.Common.Properties.Resources.TableStart;
                            }
                            else if (StlCore.Y >= StlCore.StlNet.LadNet.TableCount - 1)
                            {
                                this.Height = LadViewItem.TableHeight + LadViewItem.TableMargin;
                                this.Content = Draverio.Common.Properties.Resources.TableEnd;
                            }
                            else
                            {
                                this.Height = LadViewItem.TableHeight * (StlCore.StlNet.LadNet.TableCount - 1);
                                this.Content = Draverio.Common.Properties.Resources.TableContent;
                            }
                            break;
                    }

                    if (StlCore.E == Enum_IStlScanItem.NetworkTitle)
                    {
                        if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                        if (ui_expand != null) { ui_expand.Visibility = Visibility.Visible; }
                        if (ui_expand_v != null)
                        {
                            if (StlCore.StlNet.LadNet.IsExpand) ui_expand_v.Visibility = Visibility.Hidden; else ui_expand_v.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                        if (ui_expand != null) { ui_expand.Visibility = Visibility.Hidden; }
                    }
                }
            }
            else if (FbdCore != null)
            {
                if (this.IsH)
                {
                    this.Width = LadViewItem.UnitWidth;
                    this.Height = LadRulerH.DefaultHeight;
                    this.Content = FbdCore.X.ToString();

                    if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                    if (ui_expand != null) { ui_expand.Visibility = Visibility.Hidden; }
                }
                if (this.IsV)
                {
                    this.Width = LadRulerV.DefaultWidth;
                    switch (FbdCore.E)
                    {
                        case Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.ProgramTitle:
                            this.Height = FbdCore.Fbd.Lad.ActualHeight;
                            this.Content = Draverio.Common.Properties.Resources.Program;
                            break;
                        case Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.NetworkTitle:
                            this.Height = FbdCore.FbdNet.LadNet.ActualHeight;
                            this.Content = string.Format("{0} {1}", Draverio.Common.Properties.Resources.Network, FbdCore.FbdNet.ID);
                            break;
                        case Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.Unit:
                            double rowheight = LadViewItem.UnitHeight;

                            if ((FbdCore.Fbd.Lad.ShowMode & Enum_ShowMode.Comment) != 0)
                            {
                                var row = FbdCore.FbdNet == null ? null : FbdCore.FbdNet[FbdCore.Y];
                                if (row != null) { rowheight += row.CommentHeight; }
                            }

                            this.Height = rowheight;
                            this.Content = FbdCore.Y.ToString();
                            break;
                        case Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.TableItem:
                            this.Height = LadViewItem.UnitHeight;
                            this.Content = FbdCore.Y.ToString();
                            break;
                        case Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.Table:
                            if (FbdCore.Y < 0)
                            {
                                this.Height = LadViewItem.TableHeight + LadViewItem.TableMargin;
                                this.Content = Draverio.Common.Properties.Resources.TableStart;
                            }
                            else if (FbdCore.Y >= FbdCore.FbdNet.LadNet.TableCount - 1)
                            {
                                this.Height = LadViewItem.TableHeight + LadViewItem.TableMargin;
                                this.Content = Draverio.Common.Properties.Resources.TableEnd;
                            }
                            else
                            {
                                this.Height = LadViewItem.TableHeight * (FbdCore.FbdNet.LadNet.TableCount - 1);
                                this.Content = Draverio.Common.Properties.Resources.TableContent;
                            }
                            break;
                    }

                    if (FbdCore.E == Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.NetworkTitle)
                    {
                        if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                        if (ui_expand != null) { ui_expand.Visibility = Visibility.Visible; }
                        if (ui_expand_v != null)
                        {
                            if (FbdCore.FbdNet.LadNet.IsExpand) ui_expand_v.Visibility = Visibility.Hidden; else ui_expand_v.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                        if (ui_expand != null) { ui_expand.Visibility = Visibility.Hidden; }
                    }
                }
            }
            else
            {
                this.Content = string.Empty;
                this.Width = 0;
                this.Height = 0;

                if (ui_struct != null) { ui_struct.BorderThickness = new Thickness(0); }
                if (ui_expand != null) { ui_expand.Visibility = Visibility.Hidden; }
            }

            // Every path ends here, so layout changes are always followed by a repaint of brushes
            // and fonts.
            UpdateVisual();
        }
        /// <summary>
        /// 更新视觉样式
        /// </summary>
        public void UpdateVisual()
        {
            Brush foreground = VisualStyle.ForegroundDefault;
            Brush background = VisualStyle.BackgroundDefault;
            Brush back_expand = VisualStyle.BackgroundExpandDefault;

            if (this.IsMouseOver)
            {
                background = VisualStyle.BackgroundMouseOver;
                foreground = VisualStyle.ForegroundMouseOver;

                // The button state is read from the global mouse device, so a left press that
                // started outside the cell still gives the mouse-down look while the pointer is
                // over it.
                if (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
                {
                    background = VisualStyle.BackgroundMouseDown;
                    foreground = VisualStyle.ForegroundMouseDown;
                }
            }

            if (ui_expand?.IsMouseOver ?? false)
            {
                background = VisualStyle.BackgroundDefault;
                foreground = VisualStyle.ForegroundDefault;
                back_expand = VisualStyle.BackgroundExpandMouseOver;
            }

            this.Foreground = foreground;
            // Font settings are applied again on every call, so a change to VisualStyle shows up
            // at the next repaint without rebuilding the cell.
            this.FontSize = VisualStyle.FontSize;
            this.FontStyle = VisualStyle.FontStyle;
            this.FontWeight = VisualStyle.FontWeight;
            this.FontStretch = VisualStyle.FontStretch;
            if (ui_border != null)
            {
                ui_border.Background = background;
                ui_border.BorderBrush = VisualStyle.BorderBrushDefault;
            }
            if (ui_struct != null)
            {
                ui_struct.BorderBrush = VisualStyle.StructBrushDefault;
            }
            if (ui_expand != null)
            {
                ui_expand.BorderBrush = VisualStyle.StructBrushDefault;
                ui_expand.Background = back_expand;
            }
            if (ui_expand_h != null)
            {
                ui_expand_h.Background = VisualStyle.StructBrushDefault;
            }
            if (ui_expand_v != null)
            {
                ui_expand_v.Background = VisualStyle.StructBrushDefault;
            }
        }

        /// <summary>
        /// Raised from PART_Expand_Click with this cell as the sender and the button's routed
        /// arguments.
        /// </summary>
        public event RoutedEventHandler ExpanderClick;
        /// <summary>
        /// A change in IsMouseOver runs the full Update rather than only UpdateVisual; Update ends
        /// by repainting anyway.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsMouseOverProperty)
            {
                Update();
            }
            // The handlers are removed from the old item before they are added to the new one.
            // Without this, events from an item the cell no longer shows would still trigger
            // Update, and that item's events would keep a reference to this cell.
            if (e.Property == DataContextProperty)
            {
                // These are separate checks with no else, so an object that implements more than
                // one scan item interface is wired for each kind it implements.
                if (e.OldValue is ILadScanItem)
                {
                    var lsi = (ILadScanItem)e.OldValue;
                    if (lsi.Lad != null) { lsi.Lad.PropertyChanged -= OnLadPropertyChanged; }
                    if (lsi.Net != null) { lsi.Net.PropertyChanged -= OnNetPropertyChanged; }
                    if (lsi.Lad?.Select != null) { lsi.Lad.Select.SelectChanged -= OnSelectChanged; }
                }
                if (e.OldValue is IStlScanItem)
                {
                    var ssi = (IStlScanItem)e.OldValue;
                    if (ssi.Stl?.Lad != null) { ssi.Stl.Lad.PropertyChanged -= OnLadPropertyChanged; }
                    if (ssi.StlNet?.LadNet != null) { ssi.StlNet.LadNet.PropertyChanged -= OnNetPropertyChanged; }
                    if (ssi.Stl?.Lad?.Select != null) { ssi.Stl.Lad.Select.SelectChanged -= OnSelectChanged; }
                }
                if (e.OldValue is Draverio.Common.Programs.FBDs.IFbdScanItem)
                {
                    var fsi = (Draverio.Common.Programs.FBDs.IFbdScanItem)e.OldValue;
                    if (fsi.Fbd?.Lad != null) { fsi.Fbd.Lad.PropertyChanged -= OnLadPropertyChanged; }
                    if (fsi.FbdNet?.LadNet != null) { fsi.FbdNet.LadNet.PropertyChanged -= OnNetPropertyChanged; }
                    if (fsi.Fbd?.Lad?.Select != null) { fsi.Fbd.Lad.Select.SelectChanged -= OnSelectChanged; }
                }

                if (e.NewValue is ILadScanItem)
                {
                    var lsi = (ILadScanItem)e.NewValue;
                    if (lsi.Lad != null) { lsi.Lad.PropertyChanged += OnLadPropertyChanged; }
                    if (lsi.Net != null) { lsi.Net.PropertyChanged += OnNetPropertyChanged; }
                    if (lsi.Lad?.Select != null) { lsi.Lad.Select.SelectChanged += OnSelectChanged; }
                }
                if (e.NewValue is IStlScanItem)
                {
                    var ssi = (IStlScanItem)e.NewValue;
                    if (ssi.Stl?.Lad != null) { ssi.Stl.Lad.PropertyChanged += OnLadPropertyChanged; }
                    if (ssi.StlNet?.LadNet != null) { ssi.StlNet.LadNet.PropertyChanged += OnNetPropertyChanged; }
                    if (ssi.Stl?.Lad?.Select != null) { ssi.Stl.Lad.Select.SelectChanged += OnSelectChanged; }
                }
                if (e.NewValue is Draverio.Common.Programs.FBDs.IFbdScanItem)
                {
                    var fsi = (Draverio.Common.Programs.FBDs.IFbdScanItem)e.NewValue;
                    if (fsi.Fbd?.Lad != null) { fsi.Fbd.Lad.PropertyChanged += OnLadPropertyChanged; }
                    if (fsi.FbdNet?.LadNet != null) { fsi.FbdNet.LadNet.PropertyChanged += OnNetPropertyChanged; }
                    if (fsi.Fbd?.Lad?.Select != null) { fsi.Fbd.Lad.Select.SelectChanged += OnSelectChanged; }
                }

                // Update runs after the rewiring, so the cell picks up the new item's size and
                // label at once.
                Update();
            }
        }
        /// <summary>
        /// Pressing and releasing the mouse only changes brushes, so UpdateVisual is enough and no
        /// layout is recomputed.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            UpdateVisual();
        }
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            UpdateVisual();
        }
        /// <summary>
        /// Dispatcher.Invoke moves the work onto the UI thread and blocks the caller until it
        /// finishes, so a program that raises PropertyChanged from another thread can still resize
        /// the cell. Only a vertical program title reacts, and only to a property named
        /// ActualHeight. nameof(ActualHeight) yields the plain string "ActualHeight", which matches
        /// the model's property name as a string.
        /// </summary>
        private void OnLadPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (LadCore?.E == Enum_ILadScanItem.ProgramTitle || StlCore?.E == Enum_IStlScanItem.ProgramTitle || FbdCore?.E == Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.ProgramTitle)
                {
                    if (this.IsV && e.PropertyName.Equals(nameof(ActualHeight)))
                    {
                        Update();
                    }
                }
            });
        }
        /// <summary>
        /// This handler works the same way as OnLadPropertyChanged, but it reacts to the network's
        /// height and only for network title cells.
        /// </summary>
        private void OnNetPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (LadCore?.E == Enum_ILadScanItem.NetworkTitle || StlCore?.E == Enum_IStlScanItem.NetworkTitle || FbdCore?.E == Draverio.Common.Programs.FBDs.Enum_IFbdScanItem.NetworkTitle)
                {
                    if (this.IsV && e.PropertyName.Equals(nameof(ActualHeight)))
                    {
                        Update();
                    }
                }
            });
        }

        /// <summary>
        /// IsH and IsV depend on the parent, so moving the cell into another ruler container has to
        /// recompute its size, label and expander.
        /// </summary>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            Update();
        }
        /// <summary>
        /// A change of selection in the program re-runs the full Update for this cell.
        /// </summary>
        private void OnSelectChanged(object sender, EventArgs e)
        {
            Update();
        }
        /// <summary>
        /// Entering or leaving the expander changes ui_expand.IsMouseOver, so a repaint moves the
        /// highlight between the cell and the expander.
        /// </summary>
        private void PART_Expand_MouseEnter(object sender, MouseEventArgs e)
        {
            UpdateVisual();
        }
        private void PART_Expand_MouseLeave(object sender, MouseEventArgs e)
        {
            UpdateVisual();
        }
        /// <summary>
        /// Marking the event handled stops the routed Click from bubbling further up the tree
        /// before ExpanderClick is raised for the container.
        /// </summary>
        private void PART_Expand_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            ExpanderClick?.Invoke(this, e);
        }
        #endregion
    }
}
