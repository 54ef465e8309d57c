/*
 * Base control for drop targets. It marks itself as a drop target, sets IsDragOver on drag enter
 * and clears it on drag leave, and redraws with either the drag-over or the default geometry, fill
 * and pen. On a drop it hands itself and the event to the PouNetDropView it found when loaded.
 * Subclasses fill the geometry fields and may replace the brushes or pens per instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Drops
{
    public class DropBase : UserControl, IDisposable
    {
        /// <summary>
        /// The static constructor freezes these, so every instance can share them read-only without
        /// change tracking.
        /// </summary>
        public static Brush Fill_Default = new SolidColorBrush(Color.FromArgb(0xFF, 0x80, 0x80, 0x80));
        public static Brush Fill_MouseOver = new SolidColorBrush(Color.FromArgb(0xFF, 0xC8, 0xC8, 0xE0));
        public static Pen Stroke_Default = new Pen(new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x20, 0x20)), 1.0);
        public static Pen Stroke_MouseOver = new Pen(new SolidColorBrush(Color.FromArgb(0xFF, 0x40, 0x40, 0x40)), 1.0);

        static DropBase()
        {
            Fill_Default.Freeze();
            Fill_MouseOver.Freeze();
            Stroke_Default.Freeze();
            Stroke_MouseOver.Freeze();
        }

        /// <summary>
        /// Set on Loaded and cleared on Unloaded, so a drop on a control that is not loaded goes
        /// nowhere.
        /// </summary>
        protected PouNetDropView parent;
        /// <summary>
        /// Left null here. If the current state has no geometry, OnRender draws nothing of its own.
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
            // Without AllowDrop, the drag enter, drag leave and drop overrides below never receive
            // events.
            AllowDrop = true;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public virtual void Dispose()
        {

        }

        public static readonly DependencyProperty IsDragOverProperty = DependencyProperty.Register(
            "IsDragOver",
            typeof(bool),
            typeof(DropBase),
            new PropertyMetadata(
                false,
                OnPropertyChanged_IsDragOver));
        public bool IsDragOver
        {
            get => (bool)GetValue(IsDragOverProperty);
            set => SetValue(IsDragOverProperty, value);
        }
        static void OnPropertyChanged_IsDragOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropBase t)
                t.OnIsDragOverChanged(e);
        }
        protected virtual void OnIsDragOverChanged(
            DependencyPropertyChangedEventArgs e)
        {
            // Makes OnRender run again, so the drag-over look appears or disappears at once.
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
            // Redraws only when IsVisible changes from false to true, so a control that is shown
            // again paints its current state.
            if (e.Property == IsVisibleProperty && (bool)e.OldValue == false && (bool)e.NewValue == true)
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
            // With no parent, the drop is ignored.
            parent?.IvDrop(this, e);
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // All three values follow IsDragOver together. A subclass that sets only one geometry
            // field draws nothing in the other state.
            Geometry geometry = IsDragOver ? geometry_mouseover : geometry_default;
            Brush fill = IsDragOver ? fill_mouseover : fill_default;
            Pen stroke = IsDragOver ? stroke_mouseover : stroke_default;
            if (geometry == null)
                return;
            ctx.DrawGeometry(fill, stroke, geometry);
        }
    }
}
