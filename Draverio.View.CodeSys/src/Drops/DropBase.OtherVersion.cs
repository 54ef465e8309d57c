/*
 * Base for the small drop-target shapes. It accepts drag-and-drop, flips IsDragOver on drag enter
 * and leave, and draws its current geometry with the matching fill and pen. Once loaded, it hands
 * each drop to the PouNetDropView found above it. Subclasses supply geometry_default and
 * geometry_mouseover in their constructors, and without them nothing is drawn. The parent
 * reference exists only between Loaded and Unloaded, so a drop on an unloaded control goes
 * nowhere.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Draverio.View.CodeSys.Drops
{
    public class DropBase : UserControl, IDisposable
    {
        /// <summary>
        /// Shared static brushes and pens that every instance starts with. The per-instance fields
        /// below let a subclass swap colours without touching these.
        /// </summary>
        public static Brush Fill_Default =
            new SolidColorBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x80));
        public static Brush Fill_MouseOver =
            new SolidColorBrush(Color.FromArgb(0xff, 0xc8, 0xc8, 0xe0));
        public static Pen Stroke_Default =
            new Pen(new SolidColorBrush(Color.FromArgb(0xff, 0x20, 0x20, 0x20)), 1);
        public static Pen Stroke_MouseOver =
            new Pen(new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40)), 1);

        /// <summary>
        /// Set on Loaded from FindAncestor and cleared on Unloaded; OnDrop uses it as the receiver
        /// of drops.
        /// </summary>
        protected PouNetDropView parent;
        /// <summary>
        /// The shapes drawn in the normal and drag-over states. They are left null here, so a plain
        /// DropBase draws nothing of its own.
        /// </summary>
        protected Geometry geometry_default;
        protected Geometry geometry_mouseover;
        protected Brush fill_default;
        protected Brush fill_mouseover;
        protected Pen stroke_default;
        protected Pen stroke_mouseover;

        public DropBase()
        {
            fill_mouseover = Fill_MouseOver;
            fill_default = Fill_Default;
            stroke_mouseover = Stroke_MouseOver;
            stroke_default = Stroke_Default;
            // AllowDrop must be true for WPF to raise the drag and drop overrides below.
            AllowDrop = true;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public virtual void Dispose()
        {
        }

        public bool IsDragOver
        {
            get { return (bool)GetValue(IsDragOverProperty); }
            set { SetValue(IsDragOverProperty, value); }
        }

        public static readonly DependencyProperty IsDragOverProperty =
            DependencyProperty.Register(
                "IsDragOver",
                typeof(bool),
                typeof(DropBase),
                new PropertyMetadata(false, OnPropertyChanged_IsDragOver));

        private static void OnPropertyChanged_IsDragOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropBase me)
                me.OnIsDragOverChanged(e);
        }

        /// <summary>
        /// OnRender reads IsDragOver, so a change must invalidate the visual to swap the shape and
        /// colours.
        /// </summary>
        protected virtual void OnIsDragOverChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            parent = this.FindAncestor<PouNetDropView>();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            parent = null;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Redraws only on the hidden-to-visible transition, so the shape reflects the
            // IsDragOver value held at that moment.
            if (e.Property == UserControl.IsVisibleProperty && !(bool)e.OldValue && (bool)e.NewValue)
            {
                InvalidateVisual();
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            IsDragOver = true;
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            IsDragOver = false;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            // The null-conditional call skips the drop when no PouNetDropView ancestor was found
            // or the control is unloaded.
            parent?.IvDrop(this, e);
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            // All three choices follow IsDragOver. For example, during a drag over a DropContact
            // the geometry stays the same, but the fill and pen switch to the mouse-over values.
            Geometry geo = IsDragOver ? geometry_mouseover : geometry_default;
            Brush fill = IsDragOver ? fill_mouseover : fill_default;
            Pen pen = IsDragOver ? stroke_mouseover : stroke_default;

            if (geo == null) return;

            ctx.DrawGeometry(fill, pen, geo);
        }
    }
}
