/*
 * Shows a preview box on a canvas, placed to the right of a unit's rectangle in the SFC grid.
 * StartPoint, ViewCtx and Unit are dependency properties. Their change callbacks only call empty
 * virtual hooks, so setting them does not move or resize the control. A caller must set them and
 * then call Update. Update reads all three properties, places the control, sizes it, and makes it
 * visible. If the unit or the view context is missing, it collapses the control instead.
 */
using Draverio.Common.Programs.SFCs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Programs.SFCs.Args
{
    /// <summary>
    /// SFC命令 プレビュー
    /// </summary>
    public partial class SfcArgPreview : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SfcArgPreview()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty StartPointProperty = DependencyProperty.Register(
            nameof(StartPoint),
            typeof(Point),
            typeof(SfcArgPreview),
            new PropertyMetadata(
                default(Point),
                new PropertyChangedCallback(OnPropertyChanged_StartPoint)));
        /// <summary>
        /// 開始点
        /// </summary>
        public Point StartPoint
        {
            get => (Point)GetValue(StartPointProperty);
            set => SetValue(StartPointProperty, value);
        }
        private static void OnPropertyChanged_StartPoint(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback receives the changed object as a DependencyObject. The pattern
            // check forwards only to SfcArgPreview instances, so a subclass can react by
            // overriding the hook.
            if (d is SfcArgPreview c) c.OnStartPointChanged(e);
        }
        /// <summary>
        /// この描写が接続している開始点が変更された
        /// </summary>
        protected virtual void OnStartPointChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty ViewCtxProperty = DependencyProperty.Register(
            nameof(ViewCtx),
            typeof(ISfcViewContext),
            typeof(SfcArgPreview),
            new PropertyMetadata(
                default(ISfcViewContext),
                new PropertyChangedCallback(OnPropertyChanged_ViewCtx)));
        /// <summary>
        /// 描写コンテキスト
        /// </summary>
        public ISfcViewContext? ViewCtx
        {
            get => (ISfcViewContext?)GetValue(ViewCtxProperty);
            set => SetValue(ViewCtxProperty, value);
        }
        private static void OnPropertyChanged_ViewCtx(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcArgPreview c) c.OnViewCtxChanged(e);
        }
        /// <summary>
        /// この描写が接続している描写コンテキストが変更された
        /// </summary>
        protected virtual void OnViewCtxChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
            nameof(Unit),
            typeof(ISfcUnit),
            typeof(SfcArgPreview),
            new PropertyMetadata(
                default(ISfcUnit),
                new PropertyChangedCallback(OnPropertyChanged_Unit)));
        /// <summary>
        /// 対象単位
        /// </summary>
        public ISfcUnit? Unit
        {
            get => (ISfcUnit?)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }
        private static void OnPropertyChanged_Unit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcArgPreview c) c.OnUnitChanged(e);
        }
        /// <summary>
        /// この描写が接続している対象単位が変更された
        /// </summary>
        protected virtual void OnUnitChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// XAMLを直接的に更新する事を記述するメソッド
        /// </summary>
        public void Update()
        {
            // The position comes from ViewCtx and the unit's grid coordinates, so both must be
            // set. If either is null, the control is hidden rather than left at a stale position.
            if (Unit is null || ViewCtx is null)
            {
                Visibility = Visibility.Collapsed;
            }
            else
            {
                // The grid cell of the unit is turned into canvas coordinates. The X value is then
                // shifted right past the unit's rectangle and one margin, so the preview sits
                // beside the rectangle and not on it.
                var pr = ViewCtx.GetPosition(Unit.X, Unit.Y);
                pr.X += SfcItemView.RectMargin;
                pr.X += SfcItemView.RectWidth;
                // StartPoint is added as an offset of the whole drawing. For example, if the cell
                // is at (100, 40), margin plus rectangle width is 30, and StartPoint is (5, 5),
                // the control lands at (135, 45). Canvas.SetLeft and SetTop only take effect when
                // the parent is a Canvas.
                Canvas.SetLeft(this, StartPoint.X + pr.X);
                Canvas.SetTop(this, StartPoint.Y + pr.Y);
                // The width is what is left of a unit after the rectangle and a margin on each
                // side, so the preview fills the gap to the right of the rectangle. The height is
                // one full unit.
                Width = SfcItemView.UnitWidth - SfcItemView.RectWidth - SfcItemView.RectMargin * 2;
                Height = SfcItemView.UnitHeight;
                Visibility = Visibility.Visible;
            }
        }
    }
}
