/*
 * A small drop target drawn as a rounded diamond, holding an IPouObj in its Core dependency
 * property. Drag highlighting, rendering and drop forwarding come from DropBase, and Dispose
 * clears Core after the base cleanup.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropArgument : DropBase
    {
        public DropArgument()
        {
            // Each TransformGroup applies its children in order. The 6x6 square is first shifted
            // by -3 so its centre sits on the control origin, with corners at (-3,-3) and (3,3).
            // It is then rotated 45 degrees about that origin into a diamond reaching about 4.24
            // units from the centre. The mouse-over square is 7x7 shifted by -3.5, so it grows to
            // about 4.95 while keeping the same centre.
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
                typeof(DropArgument),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropArgument me)
                me.OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Clearing Core releases this control's reference to its object, and it also raises
        /// OnCoreChanged if Core was set.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Core = null;
        }
    }
}
