/*
 * Shows an IUDVCurve model as a WPF Path stacked over a second, invisible Path that shares its
 * geometry and is drawn thicker to widen the area that receives mouse input. The Core dependency
 * property moves property and collection change handlers from the old model to the new one and
 * redraws through CoreApply. CoreApply writes the model into the visible path and then copies its
 * geometry and thickness to the hit path, so both stay aligned. Property and collection changes
 * reach CoreApply through the dispatcher, and Dispose clears Core to detach all three handlers.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.View.UDVs.Visuals
{
public class UDVWpfCurve : UserControl, IDisposable
{
    private UDVWpfRoot root;
    
    private Grid grid;
    private Path path = new Path();
    private Path mousehitpath = new Path();

    public UDVWpfCurve(UDVWpfRoot _root)
    {
        root = _root;

        grid = new Grid();
        // The hit path is added first, so in the Grid's single cell the visible path is drawn on
        // top of it.
        grid.Children.Add(mousehitpath);
        grid.Children.Add(path);
        Content = grid;
    }

    public void Dispose()
    {
        // Clearing Core runs OnCoreChanged, which unsubscribes PropertyChanging, PropertyChanged
        // and CollectionChanged from the current model.
        Core = null;
        root = null;
    }

    public IUDVCurve Core
    {
        get { return (IUDVCurve)GetValue(CoreProperty); }
        set { SetValue(CoreProperty, value); }
    }

    /// <summary>
    /// The callback fires only when the stored value actually changes, so reassigning the same
    /// curve does not add duplicate handlers.
    /// </summary>
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
        "Core", typeof(IUDVCurve), typeof(UDVWpfCurve),
        new PropertyMetadata(null, OnPropertyChanged_Core));

    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is UDVWpfCurve)
        {
            ((UDVWpfCurve)d).OnCoreChanged(e);
        }
    }

    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
        // Handlers leave the old model before joining the new one; a null Core skips both blocks
        // except for detaching.
        if(e.OldValue is IUDVCurve)
        {
            IUDVCurve value = (IUDVCurve)e.OldValue;
            value.PropertyChanging -= OnCorePropertyChanging;
            value.PropertyChanged -= OnCorePropertyChanged;
            value.CollectionChanged -= OnCoreCollectionChanged;
        }
        if(e.NewValue is IUDVCurve)
        {
            IUDVCurve value = (IUDVCurve)e.NewValue;
            value.PropertyChanging += OnCorePropertyChanging;
            value.PropertyChanged += OnCorePropertyChanged;
            value.CollectionChanged += OnCoreCollectionChanged;
            CoreApply();
        }
    }

    public Path Path { get { return path; } }

    public Path MouseHitPath { get { return mousehitpath; } }

    /// <summary>
    /// Reads Core through GetValue, which must run on the thread that owns this control; the event
    /// handlers therefore call it through Dispatcher.Invoke.
    /// </summary>
    public void CoreApply()
    {
        Core?.Apply(path);
        // Runs after Apply so the hit path copies the freshly written geometry and thickness; both
        // paths then reference the same Geometry instance.
        mousehitpath.Data = path.Data;
        // A transparent stroke is not visible but still takes part in hit testing, unlike a null
        // stroke.
        mousehitpath.Stroke = Brushes.Transparent;
        // With a curve stroke of 2, the hit stroke is 6, adding 2 units of catchable area on each
        // side of the line.
        mousehitpath.StrokeThickness = path.StrokeThickness + 4;
    }

    private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (!(sender is IUDVFreePolygon))
        {
            return;
        }
        IUDVFreePolygon core = (IUDVFreePolygon)sender;
    }

    private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (!(sender is IUDVCurve))
        {
            return;
        }
        IUDVCurve core = (IUDVCurve)sender;
        // Only these five names cause a redraw; other property changes are ignored.
        switch (e.PropertyName)
        {
            case "Background":
            case "Foreground":
            case "StrokeStyle":
            case "StrokeThickness":
            case "Opacity":
                Dispatcher.Invoke(CoreApply);
                break;
        }
    }

    private void OnCoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Any collection change, whatever its action, redraws the whole curve rather than patching
        // the changed points.
        Dispatcher.Invoke(CoreApply);
    }
}
}
