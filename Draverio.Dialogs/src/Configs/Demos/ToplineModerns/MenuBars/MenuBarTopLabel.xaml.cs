/*
 * Draws one tab label of the menu strip: a tab-shaped path sized to the label, plus stroke, fill
 * and text colours chosen from keyboard focus, selection and mouse hover. On load it finds its
 * enclosing MenuBarSuit, because a selected tab looks selected only while that bar is visible.
 * Size changes rebuild the path. Every state change that affects appearance calls Update.
 */
using Draverio.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// MenuBarTopLabel.xaml 的互動邏輯
    /// </summary>
    public partial class MenuBarTopLabel : UserControl
    {
        /// <summary>
        /// 根件
        /// </summary>
        MenuBarSuit root;

        /// <summary>
        /// 建構函式
        /// </summary>
        public MenuBarTopLabel()
        {
            InitializeComponent();
            // At construction ActualWidth and ActualHeight are still 0, so this first path is
            // degenerate; OnRenderSizeChanged rebuilds it at the real size.
            InitializeBackground();
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }
        /// <summary>
        /// 建構函式
        /// </summary>
        public MenuBarTopLabel(MenuBarTree tree)
        {
            InitializeComponent();
            InitializeBackground();
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }
        /// <summary>
        /// 必要欄位 - 顯示在上層的文字
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// 必要欄位 - 顯示在上層的文字
        /// </summary>
        public static readonly DependencyProperty HeaderProperty
            = DependencyProperty.Register("Header", typeof(object), typeof(MenuBarTopLabel), new PropertyMetadata(null, OnPropertyChanged_Header));
        /// <summary>
        /// 值改變時
        /// </summary>
        private static void OnPropertyChanged_Header(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// 必要欄位 - 是否為被選擇到
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// 必要欄位 - 是否為被選擇到
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty
            = DependencyProperty.Register("IsSelected", typeof(bool), typeof(MenuBarTopLabel), new PropertyMetadata(false, OnPropertyChanged_IsSelected));
        static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MenuBarTopLabel) ((MenuBarTopLabel)d).OnIsSelectedChanged(e); }
        /// <summary>
        /// 屬性更改時呼叫
        /// </summary>
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Restyles when MenuBarSuit changes the selection.
            Update();
        }

        /// <summary>
        /// 初始化背景色
        /// </summary>
        protected void InitializeBackground()
        {
            // Example for 40 x 20: start (-2, -1), arc to (0, -3), top edge to (40, -3), arc to
            // (42, -1), down to (42, 18), outward arc to (44, 20), down to (44, 22), across to
            // (-4, 22), up to (-4, 20), arc to (-2, 18), then close. The tab rises 3 px above the
            // label, reaches 2 px past each side, and flares 2 px further at the base.
            double width = this.ActualWidth;
            double height = this.ActualHeight;
            double turn = 2;
            double hspace = 2;
            double vspace = 3;

            StreamGeometry path = new StreamGeometry();
            using (StreamGeometryContext ctx = path.Open())
            {
                // isFilled and isClosed are both true, so the figure closes with a segment from
                // the last arc's end back to this start point.
                ctx.BeginFigure(new Point(0 - hspace, 0 - vspace + turn), true, true);
                ctx.ArcTo(new Point(0 - hspace + turn, 0 - vspace), new Size(2, 2), 0, false, SweepDirection.Clockwise, true, true);
                ctx.LineTo(new Point(width + hspace - turn, 0 - vspace), true, true);
                ctx.ArcTo(new Point(width + hspace, 0 - vspace + turn), new Size(2, 2), 0, false, SweepDirection.Clockwise, true, true);
                ctx.LineTo(new Point(width + hspace, height - turn), true, true);
                ctx.ArcTo(new Point(width + hspace + turn, height), new Size(2, 2), 0, false, SweepDirection.Counterclockwise, true, true);
                ctx.LineTo(new Point(width + hspace + turn, height + 2), true, true);
                ctx.LineTo(new Point(0 - hspace - turn, height + 2), true, true);
                ctx.LineTo(new Point(0 - hspace - turn, height), true, true);
                ctx.ArcTo(new Point(0 - hspace, height - turn), new Size(2, 2), 0, false, SweepDirection.Counterclockwise, true, true);
            }
            UI_Back.Data = path;
        }


        /// <summary>
        /// 更新外觀
        /// </summary>
        public void Update()
        {
            // Looks selected only when IsSelected is set, the suit is known, and the bar is
            // visible (auto-hide off, or shown).
            bool is_selected = IsSelected && this.root != null && (!this.root.IsAutoHide || this.root.IsShow);
            // Priority for stroke and fill: keyboard focus first, then selection, then hover,
            // otherwise none.
            this.UI_Back.Stroke = this.IsKeyboardFocusWithin ? (Brush)this.Resources["Resource_BorderBrush_IsFocused"]
                : is_selected ? (Brush)this.Resources["Resource_BorderBrush_IsSelected"]
                : this.IsMouseOver ? (Brush)this.Resources["Resource_BorderBrush_IsMouseOver"]
                : null;
            this.UI_Back.Fill = this.IsKeyboardFocusWithin ? (Brush)this.Resources["Resource_Background_IsFocused"]
                : is_selected ? (Brush)this.Resources["Resource_Background_IsSelected"]
                : this.IsMouseOver ? (Brush)this.Resources["Resource_Background_IsMouseOver"]
                : null;
            // Text colour follows only the selected state, so focus or hover without selection
            // keeps white text.
            this.TB_0.Foreground = is_selected ? Brushes.Black : Brushes.White;
        }

        /// <summary>
        /// 載入時
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs after the label is in the visual tree, so the enclosing MenuBarSuit can be
            // found; Update then applies its auto-hide state.
            this.root = this.FindAncestor<MenuBarSuit>();
            Update();
        }
        /// <summary>
        /// 卸載時
        /// </summary>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.root = null;
        }

        /// <summary>
        /// 尺寸改變時
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The path is built from the current size, so it is recomputed before restyling.
            InitializeBackground();
            Update();
        }
        /// <summary>
        /// 滑鼠在根件上移動時
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Hover and focus both change which brush applies, so each enter, leave, gain and loss
            // calls Update.
            base.OnMouseEnter(e);
            Update();
        }
        /// <summary>
        /// 滑鼠在根件上離開時
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            Update();
        }
        /// <summary>
        /// 獲得焦點時
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Update();
        }
        /// <summary>
        /// 失去焦點時
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            Update();
        }
    }
}
