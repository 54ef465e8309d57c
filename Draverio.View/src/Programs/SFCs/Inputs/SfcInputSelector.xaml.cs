/*
 * A palette of seven SFC element buttons laid on a 4 by 2 grid inside CV_Main; clicking one raises
 * Selected with that button's unit type. UpdateTick animates the palette from Tick and TickMax,
 * which give both the opacity and the scale, and grows the grid out from PlacementTarget to the
 * right and down, or to the left and up when Placement has those flags. Changing any dependency
 * property only reaches an empty hook, so callers must call UpdateTick to see the change.
 */
using Draverio.Core.Programs.SFCs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.Programs.SFCs.Inputs
{
    /// <summary>
    /// SfcInputSelector.xaml の相互作用ロジック
    /// </summary>
    public partial class SfcInputSelector : UserControl
    {
        /// <summary>
        /// At full size each button matches PlacementTarget's width and height, and grid column 0
        /// and row 0 line up with the target itself.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty = DependencyProperty.Register(
            nameof(PlacementTarget), typeof(Rect), typeof(SfcInputSelector), new PropertyMetadata(default(Rect), OnPropertyChanged_PlacementTarget));
        public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register(
            nameof(Placement), typeof(Enum_SfcInputSelectorPlacement), typeof(SfcInputSelector), new PropertyMetadata(Enum_SfcInputSelectorPlacement.None, OnPropertyChanged_Placement));
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
            nameof(Tick), typeof(int), typeof(SfcInputSelector), new PropertyMetadata(0, OnPropertyChanged_Tick));
        /// <summary>
        /// TickMax is the Tick count for a fully grown palette and is the divisor in UpdateTick;
        /// the division is floating-point, so zero gives Infinity or NaN, not an exception.
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
            nameof(TickMax), typeof(int), typeof(SfcInputSelector), new PropertyMetadata(20, OnPropertyChanged_Tickmax));

        public Rect PlacementTarget { get => (Rect)GetValue(PlacementTargetProperty); set => SetValue(PlacementTargetProperty, value); }
        public Enum_SfcInputSelectorPlacement Placement { get => (Enum_SfcInputSelectorPlacement)GetValue(PlacementProperty); set => SetValue(PlacementProperty, value); }
        public int Tick { get => (int)GetValue(TickProperty); set => SetValue(TickProperty, value); }
        public int TickMax { get => (int)GetValue(TickMaxProperty); set => SetValue(TickMaxProperty, value); }

        private static void OnPropertyChanged_PlacementTarget(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is SfcInputSelector me) me.OnPlacementTargetChanged(e); }
        private static void OnPropertyChanged_Placement(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is SfcInputSelector me) me.OnPlacementChanged(e); }
        private static void OnPropertyChanged_Tick(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is SfcInputSelector me) me.OnTickChanged(e); }
        private static void OnPropertyChanged_Tickmax(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        { if (d is SfcInputSelector me) me.OnTickMaxChanged(e); }

        /// <summary>
        /// The hooks are empty here; derived classes may override them.
        /// </summary>
        protected virtual void OnPlacementTargetChanged(DependencyPropertyChangedEventArgs e) { }
        protected virtual void OnPlacementChanged(DependencyPropertyChangedEventArgs e) { }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e) { }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Each button's X and Y give its grid cell; cell (0, 0) has no button because at full size
        /// it sits over PlacementTarget.
        /// </summary>
        private List<SfcInputButton> btns;

        public SfcInputSelector()
        {
            InitializeComponent();
            InitializeButtons();
        }

        /// <summary>
        /// This runs once from the constructor: it creates the buttons, hooks their Click to
        /// OnButtonClick and adds them to CV_Main.
        /// </summary>
        protected void InitializeButtons()
        {
            btns = new List<SfcInputButton>();
            btns.Add(new SfcInputButton { UnitType = SfcType.Step, X = 1, Y = 0, });
            btns.Add(new SfcInputButton { UnitType = SfcType.Tran, X = 2, Y = 0, });
            btns.Add(new SfcInputButton { UnitType = SfcType.Jump, X = 3, Y = 0, });
            btns.Add(new SfcInputButton { UnitType = SfcType.VLine, X = 0, Y = 1, });
            btns.Add(new SfcInputButton { UnitType = SfcType.HLine1, X = 1, Y = 1, });
            btns.Add(new SfcInputButton { UnitType = SfcType.HLine2, X = 2, Y = 1, });
            btns.Add(new SfcInputButton { UnitType = SfcType.End, X = 3, Y = 1, });

            foreach (var b in btns)
            {
                b.Click += OnButtonClick;
                CV_Main.Children.Add(b);
            }


        }

        /// <summary>
        /// The ratio Tick/TickMax is stored in Opacity and read back as the scale factor s; Tick 10
        /// of 20 gives 0.5, and a Tick of 0 or less collapses the control. The grid is 4 by 2 cells
        /// (tX, tY).
        /// </summary>
        public void UpdateTick()
        {
            var tX = 4;
            var tY = 2;

            var left = PlacementTarget.X;
            var top = PlacementTarget.Y;
            var width = PlacementTarget.Width;
            var height = PlacementTarget.Height;
            Visibility = Tick > 0 ? Visibility.Visible : Visibility.Collapsed;
            Opacity = (double)Tick / TickMax;

            // Growing left or up moves the control itself back by s times three widths, or s times
            // one height, so the grid extends away from the target on that side.
            if ((Placement & Enum_SfcInputSelectorPlacement.Leftward) != Enum_SfcInputSelectorPlacement.None)
                left -= Opacity * width * (tX - 1);
            if ((Placement & Enum_SfcInputSelectorPlacement.Upward) != Enum_SfcInputSelectorPlacement.None)
                top -= Opacity * height * (tY - 1);
            Canvas.SetLeft(this, left);
            Canvas.SetTop(this, top);

            // Each button is s times the target size. Growing right, its left edge is
            // width*(1+s*(X-1)): with a width of 32, s 0.5 and X 3 that is 64, and 96 at full
            // size. At s = 0 every button collapses onto the target's right edge. Growing left
            // uses width*s*(tX-X-1), so they collapse onto the target's left edge. The vertical
            // placement works the same way with tY.
            foreach (var b in btns)
            {
                b.Width = width * Opacity;
                b.Height = height * Opacity;

                if ((Placement & Enum_SfcInputSelectorPlacement.Leftward) != Enum_SfcInputSelectorPlacement.None)
                    Canvas.SetLeft(b, width * Opacity * (tX - b.X - 1));
                else Canvas.SetLeft(b, width * (1 + Opacity * (b.X - 1)));
                if ((Placement & Enum_SfcInputSelectorPlacement.Upward) != Enum_SfcInputSelectorPlacement.None)
                    Canvas.SetTop(b, height * Opacity * (tY - b.Y - 1));
                else Canvas.SetTop(b, height * (1 + Opacity * (b.Y - 1)));
            }
        }

        public event SfcInputSelectEventHandler Selected;
        /// <summary>
        /// Senders that are not SfcInputButton are ignored; handlers receive the clicked button's
        /// UnitType.
        /// </summary>
        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is SfcInputButton b)) return;
            Selected?.Invoke(this, new SfcInputSelectEventArgs(b.UnitType));
        }

    }
}
