using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.View.Programs.Ladders.Drawings
{
    /// <summary>
    /// 梯图 画线的预览：从 Start 经过拐点 Middle 到 End 的虚线。
    /// </summary>
    public class LadDrawingLineView : Canvas
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            nameof(Core), typeof(ILadDrawingLineObject), typeof(LadDrawingLineView), new PropertyMetadata(null));

        /// <summary>
        /// 画的线
        /// </summary>
        public ILadDrawingLineObject Core { get => (ILadDrawingLineObject)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }
        public Point Start { get; set; }
        public Point Middle { get; set; }
        public Point End { get; set; }

        private readonly Polyline line;

        public LadDrawingLineView()
        {
            IsHitTestVisible = false;
            line = new Polyline { Stroke = Brushes.DarkGreen, StrokeThickness = 2, StrokeDashArray = new DoubleCollection { 4d, 4d } };
            Children.Add(line);
        }

        /// <summary>
        /// Redraws the line through the three points, its dashes moved on by the line's DashTick.
        /// </summary>
        public void Update()
        {
            if (Core == null) return;
            line.Points = new PointCollection { Start, Middle, End };
            if (Core.DashTickMax != 0)
                line.StrokeDashOffset = Core.DashTick * 8 / Core.DashTickMax;
        }
    }
}
