/*
 * A drop target drawn as the same rounded diamond as DropArgument, holding an IPouObj in Core and
 * an Enum_PouCaret in Location. Both properties have change hooks that do nothing here, and
 * Dispose clears Core after the base cleanup.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropLine : DropBase
    {
        public DropLine()
        {
            // The 6x6 square is shifted by -3 and then rotated 45 degrees about the origin, so it
            // becomes a diamond centred on the control's top-left corner with corner radius 1. The
            // 7x7 mouse-over version shifts by -3.5 to keep that centre, while its half-diagonal
            // grows from about 4.24 to about 4.95 units.
            TransformGroup transform_default = new TransformGroup();
            transform_default.Children.Add(new TranslateTransform(-3, -3));
            transform_default.Children.Add(new RotateTransform(45));
            TransformGroup transform_mouseover = new TransformGroup();
            transform_mouseover.Children.Add(new TranslateTransform(-3.5, -3.5));
            transform_mouseover.Children.Add(new RotateTransform(45));
            geometry_default = new RectangleGeometry(new Rect(0, 0, 6, 6), 1, 1, transform_default);
            geometry_mouseover = new RectangleGeometry(new Rect(0, 0, 7, 7), 1, 1, transform_mouseover);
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
                typeof(DropLine),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropLine me)
                me.OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public Enum_PouCaret Location
        {
            get { return (Enum_PouCaret)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

        /// <summary>
        /// Unit is the default, so a DropLine whose Location is never set reports
        /// Enum_PouCaret.Unit.
        /// </summary>
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register(
                "Location",
                typeof(Enum_PouCaret),
                typeof(DropLine),
                new PropertyMetadata(Enum_PouCaret.Unit, OnPropertyChanged_Location));

        private static void OnPropertyChanged_Location(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropLine me)
                me.OnLocationChanged(e);
        }

        /// <summary>
        /// Left empty here. A subclass overrides it to react to a new Location, since the static
        /// callback routes every change to this method.
        /// </summary>
        protected virtual void OnLocationChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            Core = null;
        }
    }
}
