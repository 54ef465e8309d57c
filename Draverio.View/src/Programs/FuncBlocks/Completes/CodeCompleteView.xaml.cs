/*
 * Filters a list of candidate objects by the typed text and shows the matches as reusable rows,
 * with one row selected at a time. Changing ItemsSource, Text or EmptyMatch rebuilds MatchList and
 * resets the selection to the first match. Changing SelectedIndex only restyles the rows, and
 * changing Tick, TickMax or Rect fades the list and places it again inside its parent canvas. The
 * selection moves by SelectUp, SelectDown or mouse hover, and IvDecide or a mouse click raises
 * Decide with the data object behind the selected match.
 */
using Draverio.View.Programs.STs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.Programs.FuncBlocks.Completes
{
    /// <summary>
    /// 代码补全列表：ItemsSource 中标题含 Text 的项目（CodeCompleteItem），一行一个 CodeCompleteItemView。
    /// The editor that places it (FuncBlockEditor, StEditor) moves the selection by keyboard and
    /// fades it in and out through Tick; Decide hands the chosen item's data back to the editor.
    /// </summary>
    public partial class CodeCompleteView : UserControl
    {
        /// <summary>
        /// Rows drawn at most; longer match lists are cut here.
        /// </summary>
        public const int RowMax = 200;

        /// <summary>
        /// Row views are kept between rebuilds: the list only grows, and rows beyond the current
        /// match count are collapsed rather than removed.
        /// </summary>
        private readonly List<CodeCompleteItemView> rows = new List<CodeCompleteItemView>();
        /// <summary>
        /// Replaced, not edited, on each rebuild; it may hold more than RowMax entries, though only
        /// the first RowMax get rows.
        /// </summary>
        private List<CodeCompleteItem> matchlist = new List<CodeCompleteItem>();

        public CodeCompleteView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选择决定事件。
        /// </summary>
        public event CodeCompleteEventHandler Decide;

        /// <summary>
        /// 最后一次改变选择的设备。
        /// </summary>
        public Enum_CodeCompleteView_Device LastDevice { get; set; } = Enum_CodeCompleteView_Device.None;

        /// <summary>
        /// 放置该列表的 ST 编辑器。
        /// </summary>
        public StEditor StEditor { get; set; }

        /// <summary>
        /// 与 Text 匹配的项目。
        /// </summary>
        public IList<CodeCompleteItem> MatchList => matchlist;

        /// <summary>
        /// ItemsSource, Text and EmptyMatch share one callback, so setting any of them rebuilds the
        /// matches at once.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IList), typeof(CodeCompleteView), new PropertyMetadata(null, OnPropertyChanged_Match));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(CodeCompleteView), new PropertyMetadata(string.Empty, OnPropertyChanged_Match));
        public static readonly DependencyProperty EmptyMatchProperty = DependencyProperty.Register(
            nameof(EmptyMatch), typeof(bool), typeof(CodeCompleteView), new PropertyMetadata(false, OnPropertyChanged_Match));
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            nameof(SelectedIndex), typeof(int), typeof(CodeCompleteView), new PropertyMetadata(-1, OnPropertyChanged_SelectedIndex));
        /// <summary>
        /// Tick, TickMax and Rect share the fade-and-place callback; TickMax starts at 10 steps.
        /// </summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
            nameof(Tick), typeof(int), typeof(CodeCompleteView), new PropertyMetadata(0, OnPropertyChanged_Tick));
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
            nameof(TickMax), typeof(int), typeof(CodeCompleteView), new PropertyMetadata(10, OnPropertyChanged_Tick));
        public static readonly DependencyProperty RectProperty = DependencyProperty.Register(
            nameof(Rect), typeof(Rect), typeof(CodeCompleteView), new PropertyMetadata(default(Rect), OnPropertyChanged_Tick));

        /// <summary>
        /// 候选项目来源。
        /// </summary>
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        /// <summary>
        /// 正在输入的文字。
        /// </summary>
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        /// <summary>
        /// Text 为空时是否全部项目都算匹配。
        /// </summary>
        public bool EmptyMatch { get => (bool)GetValue(EmptyMatchProperty); set => SetValue(EmptyMatchProperty, value); }
        /// <summary>
        /// MatchList 中的选择位置。
        /// </summary>
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        /// <summary>
        /// 淡入淡出的步数，0 时隐藏。
        /// </summary>
        public int Tick { get => (int)GetValue(TickProperty); set => SetValue(TickProperty, value); }
        public int TickMax { get => (int)GetValue(TickMaxProperty); set => SetValue(TickMaxProperty, value); }
        /// <summary>
        /// 光标矩形（父画布坐标）。
        /// </summary>
        public Rect Rect { get => (Rect)GetValue(RectProperty); set => SetValue(RectProperty, value); }

        private static void OnPropertyChanged_Match(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CodeCompleteView v) v.UpdateMatch();
        }
        private static void OnPropertyChanged_SelectedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CodeCompleteView v) v.UpdateSelect();
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CodeCompleteView v) v.UpdateTick();
        }

        /// <summary>
        /// Rebuilds MatchList: an item matches when its Header holds Text (any case); an empty Text
        /// matches every item only when EmptyMatch is set.
        /// </summary>
        protected void UpdateMatch()
        {
            var text = Text ?? string.Empty;
            var list = new List<CodeCompleteItem>();
            var source = ItemsSource;
            // A null source, or an empty Text without EmptyMatch, leaves the list empty; that
            // later collapses every row and sets SelectedIndex to -1.
            if (source != null && (text.Length > 0 || EmptyMatch))
            {
                foreach (object data in source)
                {
                    if (data == null) continue;
                    // This first item is built only to read its Header; with empty text it is kept
                    // as the match, with position and length 0.
                    var item = new CodeCompleteItem(data, 0, 0);
                    var header = item.Header ?? string.Empty;
                    if (text.Length == 0)
                    {
                        list.Add(item);
                        continue;
                    }
                    // A culture-aware search that ignores case and looks anywhere in the header.
                    // Typing "ad" finds the header "LoAD" at 2, so the match item records position
                    // 2 and length 2.
                    int hit = header.IndexOf(text, StringComparison.CurrentCultureIgnoreCase);
                    if (hit >= 0) list.Add(new CodeCompleteItem(data, hit, text.Length));
                }
            }
            matchlist = list;

            // Only the first RowMax matches get rows: with 250 matches, 200 rows show while
            // MatchList still holds 250.
            int count = Math.Min(matchlist.Count, RowMax);
            // New rows are wired for hover and click only when created, so reused rows are never
            // subscribed twice.
            while (rows.Count < count)
            {
                var row = new CodeCompleteItemView();
                row.MouseEnter += OnRowMouseEnter;
                row.MouseLeftButtonUp += OnRowMouseLeftButtonUp;
                rows.Add(row);
                SP_Items.Children.Add(row);
            }
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Visibility = i < count ? Visibility.Visible : Visibility.Collapsed;
                rows[i].DataContext = i < count ? matchlist[i] : null;
            }
            // Setting 0 when SelectedIndex already is 0 raises no change callback, so UpdateSelect
            // is called directly to restyle the refilled rows.
            SelectedIndex = count > 0 ? 0 : -1;
            UpdateSelect();
        }

        protected void UpdateSelect()
        {
            for (int i = 0; i < rows.Count; i++)
                rows[i].IsSelected = i == SelectedIndex;
            // The range check skips -1 and any index past the built rows.
            if (SelectedIndex >= 0 && SelectedIndex < rows.Count)
                rows[SelectedIndex].BringIntoView();
        }

        /// <summary>
        /// 选择上一项（在首项时转到末项）。
        /// </summary>
        public void SelectUp()
        {
            int count = Math.Min(matchlist.Count, RowMax);
            if (count == 0) return;
            // From the first row or from no selection, going up wraps to the last shown row: with
            // 5 rows, 0 becomes 4.
            SelectedIndex = SelectedIndex <= 0 ? count - 1 : SelectedIndex - 1;
        }

        /// <summary>
        /// 选择下一项（在末项时转到首项）。
        /// </summary>
        public void SelectDown()
        {
            int count = Math.Min(matchlist.Count, RowMax);
            if (count == 0) return;
            // No selection or the last row goes to 0; with 5 rows, 4 becomes 0.
            SelectedIndex = SelectedIndex < 0 || SelectedIndex >= count - 1 ? 0 : SelectedIndex + 1;
        }

        /// <summary>
        /// 决定当前选择项目，发出 Decide。
        /// </summary>
        public void IvDecide()
        {
            int ix = SelectedIndex;
            // Does nothing when nothing is selected.
            if (ix < 0 || ix >= matchlist.Count) return;
            Decide?.Invoke(this, new CodeCompleteEventArgs(matchlist[ix].Data));
        }

        /// <summary>
        /// Fades by Tick / TickMax (collapsed at 0) and opens toward the larger room beside the
        /// caret rectangle, as CallingCompleteView does.
        /// </summary>
        protected void UpdateTick()
        {
            // A TickMax of 0 shows the list fully opaque instead of dividing by zero; Tick 3 of 10
            // gives opacity 0.3.
            Opacity = TickMax > 0 ? Tick / (double)TickMax : 1;
            Visibility = Tick == 0 ? Visibility.Collapsed : Visibility.Visible;

            // Placing the list needs the parent's size; without a FrameworkElement parent, only
            // the fade and the visibility change.
            if (Parent is FrameworkElement parent)
            {
                // rBorder is the room left of the caret rectangle's right edge, and lBorder is the
                // room right of its left edge; tBorder and bBorder are the room above and below.
                var rBorder = Rect.Right;
                var lBorder = parent.ActualWidth - Rect.Left;
                var tBorder = Rect.Top;
                var bBorder = parent.ActualHeight - Rect.Bottom;
                // The list goes toward the larger room. With parent width 800 and Rect from 700 to
                // 710, rBorder 710 beats lBorder 100, so the list's right edge meets 710.
                // Vertically the list goes above only when strictly more room lies there.
                Canvas.SetLeft(this, rBorder >= lBorder ? Rect.Right - ActualWidth : Rect.Left);
                Canvas.SetTop(this, tBorder > bBorder ? Rect.Top - ActualHeight : Rect.Bottom);
                MaxWidth = Math.Max(rBorder, lBorder);
                // MaxHeight grows with the opacity, so the list also unrolls while fading in: at
                // opacity 0.5 with 300 of room below, it is at most 150 high.
                MaxHeight = Math.Max(tBorder, bBorder) * Opacity;
            }
        }

        private void OnRowMouseEnter(object sender, MouseEventArgs e)
        {
            // A sender that is not one of this list's rows gives -1 and is ignored.
            int ix = rows.IndexOf(sender as CodeCompleteItemView);
            if (ix < 0) return;
            LastDevice = Enum_CodeCompleteView_Device.Mouse;
            SelectedIndex = ix;
        }

        private void OnRowMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int ix = rows.IndexOf(sender as CodeCompleteItemView);
            if (ix < 0) return;
            LastDevice = Enum_CodeCompleteView_Device.Mouse;
            SelectedIndex = ix;
            IvDecide();
            // A click both selects and decides; marking the event handled stops it from bubbling
            // further up the tree.
            e.Handled = true;
        }
    }
}
