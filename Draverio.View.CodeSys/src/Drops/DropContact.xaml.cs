/*
 * A rectangular drop target sized from PouViewObject's LD_UnitCenterWidth and LD_UnitMinHeight,
 * holding an IPouObj in Core. DropBase supplies the drag highlighting and drop forwarding, and
 * Dispose clears Core after the base cleanup.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropContact : DropBase
    {
        public DropContact()
        {
            // One geometry instance serves both states, so during a drag only the fill and pen
            // change, never the size.
            geometry_default = geometry_mouseover =
                new RectangleGeometry(
                    new Rect(0, 0, PouViewObject.LD_UnitCenterWidth, PouViewObject.LD_UnitMinHeight));
            // Width and Height match the rectangle, so the control's layout size equals the drawn
            // area.
            Width = PouViewObject.LD_UnitCenterWidth;
            Height = PouViewObject.LD_UnitMinHeight;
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
                typeof(DropContact),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropContact me)
                me.OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            Core = null;
        }
    }
}
