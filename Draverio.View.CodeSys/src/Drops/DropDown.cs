/*
 * Small downward-pointing triangle drop target linked to a program object through Core. Both
 * triangle shapes are built once and shared by every instance, and DropBase switches between them
 * on drag-over.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropDown : DropBase
    {
        /// <summary>
        /// Both shapes are built in the static constructor. Instances only reference them.
        /// </summary>
        public static StreamGeometry Geometry_Default = new StreamGeometry();
        public static StreamGeometry Geometry_MouseOver = new StreamGeometry();
        static DropDown()
        {
            // The default triangle has its tip at (3,5) and its top edge from (1,1) to (5,1), one
            // unit inside the 6×6 box. Closing the figure adds the edge back to the tip.
            using (StreamGeometryContext g = Geometry_Default.Open())
            {
                g.BeginFigure(new Point(3, 5), true, true);
                g.LineTo(new Point(1, 1), true, true);
                g.LineTo(new Point(5, 1), true, true);
            }
            using (StreamGeometryContext g = Geometry_MouseOver.Open())
            {
                // The drag-over triangle fills the whole box: tip at (3,6), top edge from (0,0) to
                // (6,0).
                g.BeginFigure(new Point(3, 6), true, true);
                g.LineTo(new Point(0, 0), true, true);
                g.LineTo(new Point(6, 0), true, true);
            }
        }

        public DropDown()
            : base()
        {
            geometry_default = Geometry_Default;
            geometry_mouseover = Geometry_MouseOver;
            // 6×6 matches the box both triangles were drawn in.
            Width = 6;
            Height = 6;
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(IPouObj),
            typeof(DropDown),
            new PropertyMetadata(
                null,
                OnPropertyChanged_Core));
        public IPouObj Core
        {
            get => (IPouObj)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropDown t)
                t.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(
            DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
