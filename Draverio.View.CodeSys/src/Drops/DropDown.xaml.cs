/*
 * A 6x6 drop target drawn as a downward-pointing triangle, holding an IPouObj in Core. Both
 * triangles are built once in the static constructor and shared by every instance. DropBase picks
 * between them while a drag is over the control.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropDown : DropBase
    {
        public static StreamGeometry Geometry_Default = new StreamGeometry();
        public static StreamGeometry Geometry_MouseOver = new StreamGeometry();


        static DropDown()
        {
            // The default triangle has corners at (1,1) and (5,1) and its apex at (3,5), leaving a
            // one-unit margin inside the 6x6 box. The mouse-over triangle uses (0,0), (6,0) and
            // (3,6) to fill the whole box, so the shape appears to grow when dragged over. Both
            // figures are filled and closed.
            using (StreamGeometryContext ctx = Geometry_Default.Open())
            {
                ctx.BeginFigure(new Point(3, 5), true, true);
                ctx.LineTo(new Point(1, 1), true, true);
                ctx.LineTo(new Point(5, 1), true, true);
            }
            using (StreamGeometryContext ctx = Geometry_MouseOver.Open())
            {
                ctx.BeginFigure(new Point(3, 6), true, true);
                ctx.LineTo(new Point(0, 0), true, true);
                ctx.LineTo(new Point(6, 0), true, true);
            }
        }

        public DropDown()
        {
            // Assigning the shared static geometries means every DropDown draws the very same
            // objects rather than its own copies.
            geometry_default = Geometry_Default;
            geometry_mouseover = Geometry_MouseOver;
            Width = 6;
            Height = 6;
        }

        public IPouObj Core
        {
            get { return (IPouObj)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(
                "Core",
                typeof(IPouObj),
                typeof(DropDown),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropDown me)
                me.OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
