/*
 * Shows one drop-target marker, and E decides both where it sits and which picture it shows.
 * UpdateLocation turns E into alignment, size, and a cell and span of the parent Grid. The E
 * change callback also picks one of nine static bitmaps for the ImageSource property. The four
 * side values (Leftside, Rightside, Upside, Downside) sit against an edge, span two rows and
 * columns, and are larger. Left, Right, Up, Down and Content fill a cross of cells in rows and
 * columns 0 to 2 around the centre cell.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace Draverio.Dock
{
    /// <summary>
    /// MDock停靠按钮.xaml 的交互逻辑
    /// </summary>
    public partial class MDockDropButton : UserControl
    {
        public MDockDropButton()
        {
            InitializeComponent();
            // E is still None here, and its callback does not run for a default value, so this
            // applies the centred, row 0, column 0 layout up front; ImageSource stays null until E
            // changes.
            UpdateLocation();
        }

        #region 枚举值（依赖属性）
        public static readonly DependencyProperty EProperty =
            DependencyProperty.Register("E", typeof(Enum_MDockDrop), typeof(MDockDropButton), new PropertyMetadata(Enum_MDockDrop.None, OnPropertyChanged_E));
        public Enum_MDockDrop E
        {
            get { return (Enum_MDockDrop)GetValue(EProperty); }
            set { SetValue(EProperty, value); }
        }
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MDockDropButton) ((MDockDropButton)d).OnEChanged(e); }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
            // Layout is redone first, then the bitmap is chosen; None or an unlisted value clears
            // the image.
            UpdateLocation();
            switch (E)
            {
                case Enum_MDockDrop.Downside: ImageSource = Image_Downside; break;
                case Enum_MDockDrop.Upside: ImageSource = Image_Upside; break;
                case Enum_MDockDrop.Leftside: ImageSource = Image_Leftside; break;
                case Enum_MDockDrop.Rightside: ImageSource = Image_Rightside; break;
                case Enum_MDockDrop.Down: ImageSource = Image_Down; break;
                case Enum_MDockDrop.Up: ImageSource = Image_Up; break;
                case Enum_MDockDrop.Left: ImageSource = Image_Left; break;
                case Enum_MDockDrop.Right: ImageSource = Image_Right; break;
                case Enum_MDockDrop.Content: ImageSource = Image_Center; break;
                default: ImageSource = null; break;
            }
        }
        #endregion
        #region 状态图像路径
        /// <summary>
        /// Created once, when the class is first used, and shared by every instance; the Dock
        /// assembly must carry these files under Images.
        /// </summary>
        public static readonly ImageSource Image_Left = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneLeft.png"));
        public static readonly ImageSource Image_Right = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneRight.png"));
        public static readonly ImageSource Image_Up = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneTop.png"));
        public static readonly ImageSource Image_Down = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneBottom.png"));
        public static readonly ImageSource Image_Leftside = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/DockLeft.png"));
        public static readonly ImageSource Image_Rightside = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/DockRight.png"));
        public static readonly ImageSource Image_Upside = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/DockTop.png"));
        public static readonly ImageSource Image_Downside = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/DockBottom.png"));
        public static readonly ImageSource Image_Center = new BitmapImage(new Uri(@"pack://application:,,,/Draverio.Dock;component/Images/InnerDockPaneInside.png"));
        #endregion
        #region 图片（依赖属性）
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(MDockDropButton), new PropertyMetadata(null, OnPropertyChanged_ImageSource));
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }
        private static void OnPropertyChanged_ImageSource(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is MDockDropButton) ((MDockDropButton)d).OnImageSourceChanged(e); }
        protected virtual void OnImageSourceChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region 方法
        /// <summary>
        /// Runs four separate switches on E: alignment, size, grid cell and span. Example: E =
        /// Rightside gives right-aligned and vertically centred, 32 x 29, row 0 column 0, spanning
        /// two rows and two columns. E = Down gives centred, 23 x 26, row 2 column 1, with a span
        /// of one.
        /// </summary>
        public void UpdateLocation()
        {
            switch (E)
            {
                case Enum_MDockDrop.Leftside: VerticalAlignment = VerticalAlignment.Center; HorizontalAlignment = HorizontalAlignment.Left; break;
                case Enum_MDockDrop.Rightside: VerticalAlignment = VerticalAlignment.Center; HorizontalAlignment = HorizontalAlignment.Right; break;
                case Enum_MDockDrop.Upside: VerticalAlignment = VerticalAlignment.Top; HorizontalAlignment = HorizontalAlignment.Center; break;
                case Enum_MDockDrop.Downside: VerticalAlignment = VerticalAlignment.Bottom; HorizontalAlignment = HorizontalAlignment.Center; break;
                // Only the four side values pin the marker to an edge; every other value is
                // centred.
                default: VerticalAlignment = VerticalAlignment.Center; HorizontalAlignment = HorizontalAlignment.Center; break;
            }
            switch (E)
            {
                case Enum_MDockDrop.Leftside:
                // Horizontal side markers are 32 x 29 and vertical ones 29 x 32, the same shape
                // turned. The inner markers follow the same pattern a step smaller, at 26 x 23 and
                // 23 x 26.
                case Enum_MDockDrop.Rightside: Width = 32; Height = 29; break;
                case Enum_MDockDrop.Upside:
                case Enum_MDockDrop.Downside: Width = 29; Height = 32; break;
                case Enum_MDockDrop.Left:
                case Enum_MDockDrop.Right: Width = 26; Height = 23; break;
                case Enum_MDockDrop.Up:
                case Enum_MDockDrop.Down: Width = 23; Height = 26; break;
                // None and other unlisted values leave Width and Height as they were.
                case Enum_MDockDrop.Content: Width = 25; Height = 25; break;
            }
            switch (E)
            {
                case Enum_MDockDrop.Left: Grid.SetRow(this, 1); Grid.SetColumn(this, 0); break;
                case Enum_MDockDrop.Right: Grid.SetRow(this, 1); Grid.SetColumn(this, 2); break;
                case Enum_MDockDrop.Up: Grid.SetRow(this, 0); Grid.SetColumn(this, 1); break;
                case Enum_MDockDrop.Down: Grid.SetRow(this, 2); Grid.SetColumn(this, 1); break;
                case Enum_MDockDrop.Content: Grid.SetRow(this, 1); Grid.SetColumn(this, 1); break;
                // Side values and None fall through to row 0, column 0.
                default: Grid.SetRow(this, 0); Grid.SetColumn(this, 0); break;
            }
            switch (E)
            {
                case Enum_MDockDrop.Leftside:
                case Enum_MDockDrop.Rightside:
                case Enum_MDockDrop.Upside:
                // Side markers span two rows and two columns from the top-left cell. Every other
                // value resets the span to one, so a change of E does not keep an earlier span.
                case Enum_MDockDrop.Downside: Grid.SetRowSpan(this, 2); Grid.SetColumnSpan(this, 2); break;
                default: Grid.SetRowSpan(this, 1); Grid.SetColumnSpan(this, 1); break;
            }
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
        }
        #endregion
    }
}
