/*
 * Diamond-shaped drop target tied to a program object through Core. DropBase handles drag-over
 * state, drawing and drop forwarding, so this class only supplies the two diamond geometries.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropArgument : DropBase
    {
        public DropArgument()
            : base()
        {
            // Children apply in order. The translate centres the 6×6 square on the control's
            // origin, then the 45° rotation about that origin turns it into a diamond reaching
            // about 4.24 (3·√2) each way.
            TransformGroup trans_default = new TransformGroup();
            trans_default.Children.Add(new TranslateTransform(-3, -3));
            trans_default.Children.Add(new RotateTransform(45));
            // The 7×7 drag-over square is offset by half its side, so the larger diamond keeps the
            // same centre.
            TransformGroup trans_mouseover = new TransformGroup();
            trans_mouseover.Children.Add(new TranslateTransform(-3.5, -3.5));
            trans_mouseover.Children.Add(new RotateTransform(45));
            geometry_default = new RectangleGeometry(new Rect(0, 0, 6, 6), 1.0, 1.0, trans_default);
            geometry_mouseover = new RectangleGeometry(new Rect(0, 0, 7, 7), 1.0, 1.0, trans_mouseover);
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
            typeof(DropArgument),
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
            if (d is DropArgument t)
                t.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(
            DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
