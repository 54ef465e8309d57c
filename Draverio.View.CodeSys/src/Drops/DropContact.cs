/*
 * Rectangular drop target of size LD_UnitCenterWidth by LD_UnitMinHeight, linked to a program
 * object through Core. Drawing and drop handling come from DropBase.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropContact : DropBase
    {
        public DropContact()
            : base()
        {
            // One geometry serves both states, so drag-over changes only the fill and the pen, not
            // the shape.
            geometry_default = geometry_mouseover = new RectangleGeometry(new Rect(
                0, 0,
                PouViewObject.LD_UnitCenterWidth, PouViewObject.LD_UnitMinHeight));
            // Width and Height match the rectangle, so layout reserves exactly the drawn area.
            Width = PouViewObject.LD_UnitCenterWidth;
            Height = PouViewObject.LD_UnitMinHeight;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Clearing Core fires OnCoreChanged if an object was set.
            Core = null;
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(IPouObj),
            typeof(DropContact),
            new PropertyMetadata(null,
                OnPropertyChanged_Core));
        public IPouObj Core
        {
            get => (IPouObj)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropContact t)
                t.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(
            DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
