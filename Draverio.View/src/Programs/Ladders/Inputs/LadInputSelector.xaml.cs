/*
 * Shows one page of ItemsSource on a fixed row of PageSize buttons and pages through longer lists
 * with Previous and Next. Enter pushes the current kind, list and page onto a stack, and Return
 * pops them back. Tick over TickMax fades the control in and out, Target places it on its parent
 * Canvas, and TickSub drives the buttons' own animation. A pressed button raises Selected with its
 * DataContext, and Cancel raises Canceled. Setting ItemsSource always resets the page to 0, so a
 * saved page has to be restored after the list is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Programs.Ladders.Inputs
{
    /// <summary>
    /// 梯图输入工具：在选中的单元旁弹出，按页列出可放置的指令、大类和外形。
    /// </summary>
    public partial class LadInputSelector : UserControl
    {
        /// <summary>
        /// Entries shown on one page (the ladder view puts the Outline entry eighth when a list
        /// runs longer).
        /// </summary>
        public const int PageSize = 8;

        public static readonly DependencyProperty EProperty = DependencyProperty.Register(
            nameof(E), typeof(Enum_LadInput), typeof(LadInputSelector), new PropertyMetadata(Enum_LadInput.Home));
        /// <summary>
        /// Any change of list goes back to page 0 and refreshes the buttons through
        /// OnPropertyChanged_ItemsSource.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IList), typeof(LadInputSelector), new PropertyMetadata(null, OnPropertyChanged_ItemsSource));
        /// <summary>
        /// Tick, TickSub, TickMax and Target share one callback, so a change to any of them
        /// re-fades the control, moves it and updates the buttons.
        /// </summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
            nameof(Tick), typeof(int), typeof(LadInputSelector), new PropertyMetadata(0, OnPropertyChanged_Tick));
        public static readonly DependencyProperty TickSubProperty = DependencyProperty.Register(
            nameof(TickSub), typeof(int), typeof(LadInputSelector), new PropertyMetadata(0, OnPropertyChanged_Tick));
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
            nameof(TickMax), typeof(int), typeof(LadInputSelector), new PropertyMetadata(100, OnPropertyChanged_Tick));
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            nameof(Target), typeof(Point), typeof(LadInputSelector), new PropertyMetadata(new Point(0, 0), OnPropertyChanged_Tick));

        /// <summary>
        /// 当前列表的种类
        /// </summary>
        public Enum_LadInput E { get => (Enum_LadInput)GetValue(EProperty); set => SetValue(EProperty, value); }
        /// <summary>
        /// 当前列表
        /// </summary>
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        /// <summary>
        /// 弹出的动画帧（0 为隐藏）
        /// </summary>
        public int Tick { get => (int)GetValue(TickProperty); set => SetValue(TickProperty, value); }
        /// <summary>
        /// 换页、进入和返回的动画帧，由视图的计时器增加到 TickMax
        /// </summary>
        public int TickSub { get => (int)GetValue(TickSubProperty); set => SetValue(TickSubProperty, value); }
        public int TickMax { get => (int)GetValue(TickMaxProperty); set => SetValue(TickMaxProperty, value); }
        /// <summary>
        /// 弹出的位置（在视图的 CV_Out 中）
        /// </summary>
        public Point Target { get => (Point)GetValue(TargetProperty); set => SetValue(TargetProperty, value); }

        private static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadInputSelector me) { me.page = 0; me.UpdateItems(); }
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadInputSelector me) me.UpdateTick();
        }

        /// <summary>
        /// A list entered from another one, kept so that Return goes back to it.
        /// </summary>
        private class Level
        {
            /// <summary>
            /// Records the state at the moment of Enter, so Return restores the same kind, list and
            /// page.
            /// </summary>
            public Enum_LadInput E;
            public IList List;
            public int Page;
        }

        /// <summary>
        /// Holds exactly PageSize buttons, created once; paging only changes their DataContext.
        /// </summary>
        private readonly List<LadInputButton> btns;
        private readonly Stack<Level> levels;
        private int page;

        public LadInputSelector()
        {
            btns = new List<LadInputButton>();
            levels = new Stack<Level>();
            InitializeComponent();
            for (int i = 0; i < PageSize; i++)
            {
                var b = new LadInputButton { Width = 72, Height = 56 };
                b.Click += OnButtonClick;
                btns.Add(b);
                UG_Items.Children.Add(b);
            }
            // With no list yet, PageCount is 1, so Previous, Next and Return all start disabled.
            UpdateItems();
        }

        /// <summary>
        /// Forgets the lists entered so far; the next ItemsSource starts a new selection.
        /// </summary>
        public void Clear()
        {
            // The buttons are not refreshed here; Return's enabled state updates on the next
            // UpdateItems, for example when ItemsSource changes.
            levels.Clear();
            page = 0;
            Animate(Enum_LadInputAnimation.Enter);
        }

        /// <summary>
        /// Shows a sub-list (compare, logic, output ...); Return goes back to the current one.
        /// </summary>
        public void Enter(Enum_LadInput _e, IList _list)
        {
            // Pushing before ItemsSource is set matters: the ItemsSource callback runs
            // UpdateItems, which then sees a non-empty stack and enables Return.
            levels.Push(new Level { E = E, List = ItemsSource, Page = page });
            Animate(Enum_LadInputAnimation.Enter);
            E = _e;
            ItemsSource = _list;
        }

        /// <summary>
        /// This is ceiling division with a floor of 1: 17 items give (17 + 7) / 8 = 3 pages, and 0
        /// items give 1 page.
        /// </summary>
        protected int PageCount => Math.Max(1, ((ItemsSource?.Count ?? 0) + PageSize - 1) / PageSize);

        protected void UpdateItems()
        {
            if (btns == null) return;
            for (int i = 0; i < btns.Count; i++)
            {
                // Page 1, button 3 maps to entry 11. Indexes past the end get a null DataContext,
                // and OnButtonClick ignores those buttons.
                int ix = page * PageSize + i;
                btns[i].DataContext = (ItemsSource != null && ix < ItemsSource.Count) ? ItemsSource[ix] : null;
            }
            BN_Previous.IsEnabled = page > 0;
            BN_Next.IsEnabled = page < PageCount - 1;
            BN_Return.IsEnabled = levels.Count > 0;
        }

        /// <summary>
        /// Starts a button animation; the view's timer runs TickSub up to TickMax again.
        /// </summary>
        protected void Animate(Enum_LadInputAnimation anim)
        {
            foreach (var b in btns) b.Anim = anim;
            TickSub = 0;
        }

        /// <summary>
        /// Fades the selector by Tick / TickMax, places it at Target and runs the buttons' animation
        /// by TickSub.
        /// </summary>
        public void UpdateTick()
        {
            // Returns before Tick is divided by TickMax, so a zero or negative TickMax changes
            // nothing.
            if (TickMax <= 0) return;
            // Tick 0 collapses the control. Tick 50 of TickMax 100 shows it at opacity 0.5.
            Visibility = Tick > 0 ? Visibility.Visible : Visibility.Collapsed;
            Opacity = (double)Tick / TickMax;
            Canvas.SetLeft(this, Target.X);
            Canvas.SetTop(this, Target.Y);
            if (btns == null) return;
            foreach (var b in btns)
            {
                b.TickMax = TickMax;
                // Keeps each button's frame within 0..TickMax, so a TickSub of 130 with TickMax
                // 100 gives 100.
                b.Tick = Math.Max(0, Math.Min(TickMax, TickSub));
            }
        }

        /// <summary>
        /// Raised with the DataContext of the pressed button.
        /// </summary>
        public event LadInputSelectEventHandler Selected;
        /// <summary>
        /// Raised by the Cancel button.
        /// </summary>
        public event RoutedEventHandler Canceled;

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is LadInputButton b && b.DataContext != null)
                Selected?.Invoke(this, new LadInputSelectEventArgs(b.DataContext));
        }

        private void BN_Previous_Click(object sender, RoutedEventArgs e)
        {
            // Checks the bound itself instead of relying only on the button's IsEnabled.
            if (page <= 0) return;
            Animate(Enum_LadInputAnimation.PreviousPage);
            page--;
            UpdateItems();
        }

        private void BN_Next_Click(object sender, RoutedEventArgs e)
        {
            if (page >= PageCount - 1) return;
            Animate(Enum_LadInputAnimation.NextPage);
            page++;
            UpdateItems();
        }

        private void BN_Return_Click(object sender, RoutedEventArgs e)
        {
            if (levels.Count == 0) return;
            var level = levels.Pop();
            // Starts the Leave animation before the list is swapped back.
            Animate(Enum_LadInputAnimation.Leave);
            E = level.E;
            ItemsSource = level.List;
            // Must come after ItemsSource is set, because that assignment resets page to 0.
            // UpdateItems then runs again so the restored page is shown.
            page = level.Page;
            UpdateItems();
        }

        private void BN_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Passes on the click's own RoutedEventArgs, and the selector stays open and keeps its
            // state.
            Canceled?.Invoke(this, e);
        }
    }
}
