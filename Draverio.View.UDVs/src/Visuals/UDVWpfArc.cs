/*
 * Displays an arc model (IUDVArc) as a WPF control made of two stacked Path elements in a Grid: a
 * visible path that the model draws into, and a wider transparent copy of it that catches mouse
 * hits. Assigning Core subscribes to the model's own change events and to the change events of
 * each of its six geometry sub-values (CX, CY, RX, RY, StartAngle, EndAngle). Any change that
 * affects appearance calls CoreApply on the UI dispatcher to redraw both paths. When the model
 * replaces a sub-value object, the PropertyChanging/PropertyChanged pair moves the handler from
 * the old object to the new one. Dispose clears Core, which removes all these subscriptions.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.View.UDVs.Visuals
{
    public class UDVWpfArc : UserControl, IDisposable
    {
        UDVWpfRoot root;
        Grid grid;
        /// <summary>
        /// Visible arc; the model's Apply writes geometry and stroke settings into it.
        /// </summary>
        Path path = new Path();
        /// <summary>
        /// Transparent, thicker duplicate of the visible geometry that widens the clickable band
        /// around the arc.
        /// </summary>
        Path mousehitpath = new Path();
        public UDVWpfArc(UDVWpfRoot _root)
        {
            root = _root;
            this.grid = new Grid();
            // The hit path is added first so the visible path is drawn on top of it.
            this.grid.Children.Add(mousehitpath);
            this.grid.Children.Add(path);
            this.Content = this.grid;
        }
        public void Dispose()
        {
            // Setting Core to null runs OnCoreChanged with the old model, which detaches every
            // handler this control added, so the model stops calling into this control.
            this.Core = null;
            this.root = null;
        }

        /// <summary>
        /// Dependency property holding the arc model; its change callback wires and unwires the
        /// event handlers.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVArc), typeof(UDVWpfArc), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IUDVArc Core
        {
            get { return (IUDVArc)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfArc)
            {
                ((UDVWpfArc)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Unsubscribes from the previous model and its sub-values, then subscribes to the new ones
        /// and redraws once. Each sub-value is null-checked because a model may not have it yet;
        /// such a property gets its handler later, when OnCorePropertyChanged sees it assigned.
        /// Setting Core to null only unsubscribes, so the paths keep their last geometry.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVArc)
            {
                var oldvalue = (IUDVArc)e.OldValue;
                oldvalue.PropertyChanging -= OnCorePropertyChanging;
                oldvalue.PropertyChanged -= OnCorePropertyChanged;

                if (oldvalue.CX != null) { oldvalue.CX.PropertyChanged -= OnCXChanged; }
                if (oldvalue.CY != null) { oldvalue.CY.PropertyChanged -= OnCYChanged; }
                if (oldvalue.RX != null) { oldvalue.RX.PropertyChanged -= OnRXChanged; }
                if (oldvalue.RY != null) { oldvalue.RY.PropertyChanged -= OnRYChanged; }
                if (oldvalue.StartAngle != null) { oldvalue.StartAngle.PropertyChanged -= OnStartAngleChanged; }
                if (oldvalue.EndAngle != null) { oldvalue.EndAngle.PropertyChanged -= OnEndAngleChanged; }
            }
            if (e.NewValue is IUDVArc)
            {
                var newvalue = (IUDVArc)e.NewValue;
                newvalue.PropertyChanging += OnCorePropertyChanging;
                newvalue.PropertyChanged += OnCorePropertyChanged;

                if (newvalue.CX != null) { newvalue.CX.PropertyChanged += OnCXChanged; }
                if (newvalue.CY != null) { newvalue.CY.PropertyChanged += OnCYChanged; }
                if (newvalue.RX != null) { newvalue.RX.PropertyChanged += OnRXChanged; }
                if (newvalue.RY != null) { newvalue.RY.PropertyChanged += OnRYChanged; }
                if (newvalue.StartAngle != null) { newvalue.StartAngle.PropertyChanged += OnStartAngleChanged; }
                if (newvalue.EndAngle != null) { newvalue.EndAngle.PropertyChanged += OnEndAngleChanged; }

                // Initial draw, so the control shows the new model without waiting for a change
                // event.
                this.CoreApply();
            }
        }
        
        public Path Path { get { return path; } }
        public Path MouseHitPath { get { return mousehitpath; } }
        /// <summary>
        /// Redraws from the current model. When Core is null the visible path is left untouched,
        /// but its current data is still copied to the hit path. The hit stroke is 4 units thicker
        /// than the visible one: a stroke of 1 gives a 5-unit band, 2 units either side. A
        /// Transparent brush, unlike a null brush, still takes part in WPF hit testing.
        /// </summary>
        public void CoreApply()
        {
            ((IUDVShape)Core)?.Apply(this.path);
            mousehitpath.Data = path.Data;
            mousehitpath.Stroke = Brushes.Transparent;
            mousehitpath.StrokeThickness = path.StrokeThickness + 4;
        }

        /// <summary>
        /// Runs before the model replaces one of its geometry sub-values. It detaches from the
        /// outgoing object so that object no longer triggers redraws. OnCorePropertyChanged then
        /// attaches to the incoming object.
        /// </summary>
        private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is IUDVArc)) { return; }
            var sender2 = (IUDVArc)sender;

            switch (e.PropertyName)
            {
                case "CX":
                    if (sender2.CX != null) { sender2.CX.PropertyChanged -= OnCXChanged; }
                    break;
                case "CY":
                    if (sender2.CY != null) { sender2.CY.PropertyChanged -= OnCYChanged; }
                    break;
                case "RX":
                    if (sender2.RX != null) { sender2.RX.PropertyChanged -= OnRXChanged; }
                    break;
                case "RY":
                    if (sender2.RY != null) { sender2.RY.PropertyChanged -= OnRYChanged; }
                    break;
                case "StartAngle":
                    if (sender2.StartAngle != null) { sender2.StartAngle.PropertyChanged -= OnStartAngleChanged; }
                    break;
                case "EndAngle":
                    if (sender2.EndAngle != null) { sender2.EndAngle.PropertyChanged -= OnEndAngleChanged; }
                    break;
            }
        }
        /// <summary>
        /// First attaches to a newly assigned geometry sub-value, then redraws for any property
        /// that affects appearance; other property names are ignored.
        /// </summary>
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVArc)) { return; }
            var sender2 = (IUDVArc)sender;

            switch (e.PropertyName)
            {
                case "CX":
                    if (sender2.CX != null) { sender2.CX.PropertyChanged += OnCXChanged; }
                    break;
                case "CY":
                    if (sender2.CY != null) { sender2.CY.PropertyChanged += OnCYChanged; }
                    break;
                case "RX":
                    if (sender2.RX != null) { sender2.RX.PropertyChanged += OnRXChanged; }
                    break;
                case "RY":
                    if (sender2.RY != null) { sender2.RY.PropertyChanged += OnRYChanged; }
                    break;
                case "StartAngle":
                    if (sender2.StartAngle != null) { sender2.StartAngle.PropertyChanged += OnStartAngleChanged; }
                    break;
                case "EndAngle":
                    if (sender2.EndAngle != null) { sender2.EndAngle.PropertyChanged += OnEndAngleChanged; }
                    break;
            }

            switch (e.PropertyName)
            {
                case "Foreground":
                case "StrokeThickness":
                case "StrokeStyle":
                case "Opacity":
                case "CX":
                case "CY":
                case "RX":
                case "RY":
                case "StartAngle":
                case "EndAngle":
                    // Dispatcher.Invoke runs CoreApply synchronously on the UI thread, so a change
                    // raised on another thread still updates the Path elements.
                    this.Dispatcher.Invoke(this.CoreApply);
                    break;
            }
        }
        /// <summary>
        /// Fires when the contents of the CX sub-value change, as opposed to CX itself being
        /// replaced. Each of these six handlers only redraws.
        /// </summary>
        private void OnCXChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(CoreApply);
        }
        private void OnCYChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(CoreApply);
        }
        private void OnRXChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(CoreApply);
        }
        private void OnRYChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(CoreApply);
        }
        private void OnStartAngleChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(CoreApply);
        }
        private void OnEndAngleChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Dispatcher.Invoke(CoreApply);
        }
    }
}
