/*
 * Diamond drop target linked to a program object through Core, with an Enum_PouCaret Location. Its
 * shape matches DropArgument, and drag-over state, drawing and drop forwarding come from DropBase.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropLine : DropBase
    {
        public DropLine()
            : base()
        {
            // The translate centres the 6×6 square on the origin before the 45° rotation, giving a
            // diamond about 4.24 units from its centre to each tip. No Width or Height is set, so
            // the diamond sits around the control's top-left corner.
            TransformGroup trans_default = new TransformGroup();
            trans_default.Children.Add(new TranslateTransform(-3, -3));
            trans_default.Children.Add(new RotateTransform(45));
            // Offsetting by half of 7 keeps the larger drag-over diamond on the same centre.
            TransformGroup trans_mouseover = new TransformGroup();
            trans_mouseover.Children.Add(new TranslateTransform(-3.5, -3.5));
            trans_mouseover.Children.Add(new RotateTransform(45));
            geometry_default = new RectangleGeometry(new Rect(0, 0, 6, 6), 1.0, 1.0, trans_default);
            geometry_mouseover = new RectangleGeometry(new Rect(0, 0, 7, 7), 1.0, 1.0, trans_mouseover);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Clearing Core fires OnCoreChanged if an object was set. Location is left unchanged.
            Core = null;
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(IPouObj),
            typeof(DropLine),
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
            if (d is DropLine t)
                t.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(
            DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Defaults to the enum's zero value. A change only calls the empty OnLocationChanged hook
        /// and does not trigger a redraw.
        /// </summary>
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register(
            "Location",
            typeof(Enum_PouCaret),
            typeof(DropLine),
            new PropertyMetadata(
                default(Enum_PouCaret),
                OnPropertyChanged_Location));
        public Enum_PouCaret Location
        {
            get => (Enum_PouCaret)GetValue(LocationProperty);
            set => SetValue(LocationProperty, value);
        }
        static void OnPropertyChanged_Location(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropLine t)
                t.OnLocationChanged(e);
        }
        protected virtual void OnLocationChanged(
            DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
