/*
 * A 6x6 drop target drawn as an upward-pointing triangle, holding an IPouObj in Core. It mirrors
 * DropDown: both triangles are built once in the static constructor, shared by all instances, and
 * swapped by DropBase during a drag.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropUp : DropBase
    {
        public static StreamGeometry Geometry_Default = new StreamGeometry();
        public static StreamGeometry Geometry_MouseOver = new StreamGeometry();


        static DropUp()
        {
            // The default triangle has its apex at (3,1) and its base from (1,5) to (5,5), inset
            // one unit inside the 6x6 box. The mouse-over triangle spans (3,0), (0,6) and (6,6),
            // filling the box. Each figure is filled and closed.
            using (StreamGeometryContext ctx = Geometry_Default.Open())
            {
                ctx.BeginFigure(new Point(3, 1), true, true);
                ctx.LineTo(new Point(1, 5), true, true);
                ctx.LineTo(new Point(5, 5), true, true);
            }
            using (StreamGeometryContext ctx = Geometry_MouseOver.Open())
            {
                ctx.BeginFigure(new Point(3, 0), true, true);
                ctx.LineTo(new Point(0, 6), true, true);
                ctx.LineTo(new Point(6, 6), true, true);
            }
        }

        public DropUp()
        {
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
                typeof(DropUp),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropUp me)
                me.OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
