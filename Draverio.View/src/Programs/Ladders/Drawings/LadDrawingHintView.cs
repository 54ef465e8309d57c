/*
 * Draws a one-unit dashed rectangle, ignored by hit testing, for the row that a drawn line would
 * add. Once a Core is set, Update gives the canvas and the rectangle the ladder unit size.
 * UpdateDashTick shifts the dashes by the Core's DashTick, so they appear to move.
 */
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.View.Programs.Ladders.Drawings
{
    /// <summary>
    /// 梯图 画线时添加行的提示：在要添加的行上一个单元宽、一行高的虚线框。
    /// The view places it on the row; Update sizes it, UpdateDashTick moves its dashes.
    /// </summary>
    public class LadDrawingHintView : Canvas
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            nameof(Core), typeof(ILadDrawingLineObject), typeof(LadDrawingHintView), new PropertyMetadata(null));

        public ILadDrawingLineObject Core { get => (ILadDrawingLineObject)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }

        private readonly Rectangle rect;

        public LadDrawingHintView()
        {
            IsHitTestVisible = false;
            rect = new Rectangle { Stroke = Brushes.DarkGreen, StrokeThickness = 1, StrokeDashArray = new DoubleCollection { 4d, 4d } };
            Children.Add(rect);
        }

        public void Update()
        {
            if (Core == null) return;
            rect.Width = Width = LadViewItem.UnitWidth;
            rect.Height = Height = LadViewItem.UnitHeight;
        }

        public void UpdateDashTick()
        {
            if (Core == null || Core.DashTickMax == 0) return;
            // Dashes of 4 on and 4 off repeat every 8 units at thickness 1, so DashTick 32 of 64
            // shifts them by 4, half a period. A DashTickMax of 0 returns first, which avoids
            // dividing by zero.
            rect.StrokeDashOffset = Core.DashTick * 8 / Core.DashTickMax;
        }
    }
}
