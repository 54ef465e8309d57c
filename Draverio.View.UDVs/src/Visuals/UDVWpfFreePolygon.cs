/*
 * Keeps a WPF Polygon in step with an IUDVFreePolygon model held in the Core dependency property.
 * When Core changes, the property and collection change handlers move from the old model to the
 * new one, and the new model is applied to the polygon at once. Style property changes re-apply
 * the sender model on the dispatcher thread. Collection changes re-apply whatever Core holds at
 * that moment. Dispose clears Core so the model stops calling back.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Shapes;

namespace Draverio.View.UDVs.Visuals
{
public class UDVWpfFreePolygon : DependencyObject, IDisposable
{
    private UDVWpfRoot root;

    /// <summary>
    /// This one Polygon is what Apply writes into and what the Polygon property returns, so it is
    /// updated in place.
    /// </summary>
    private Polygon polygon = new Polygon();

    public UDVWpfFreePolygon(UDVWpfRoot _root)
    {
        root = _root;
    }

    public void Dispose()
    {
        // Setting Core to null detaches all three handlers from the current model through
        // OnCoreChanged.
        Core = null;
        root = null;
    }

    public IUDVFreePolygon Core
    {
        get { return (IUDVFreePolygon)GetValue(CoreProperty); }
        set { SetValue(CoreProperty, value); }
    }

    /// <summary>
    /// The callback runs only when the value actually changes, so assigning the same model twice
    /// does not subscribe twice.
    /// </summary>
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
        "Core", typeof(IUDVFreePolygon), typeof(UDVWpfFreePolygon),
        new PropertyMetadata(null, OnPropertyChanged_Core));

    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is UDVWpfFreePolygon)
        {
            ((UDVWpfFreePolygon)d).OnCoreChanged(e);
        }
    }

    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
        // Handlers are removed from the old model before they are added to the new one; null on
        // either side skips that block.
        if (e.OldValue is IUDVFreePolygon)
        {
            IUDVFreePolygon value = (IUDVFreePolygon)e.OldValue;
            value.PropertyChanging -= OnCorePropertyChanging;
            value.PropertyChanged -= OnCorePropertyChanged;
            value.CollectionChanged -= OnCoreCollectionChanged;
        }
        if (e.NewValue is IUDVFreePolygon)
        {
            IUDVFreePolygon value = (IUDVFreePolygon)e.NewValue;
            value.PropertyChanging += OnCorePropertyChanging;
            value.PropertyChanged += OnCorePropertyChanged;
            value.CollectionChanged += OnCoreCollectionChanged;
            // Applying here draws the polygon immediately instead of waiting for its first change.
            value.Apply(polygon);
        }
    }

    public Polygon Polygon { get { return polygon; } }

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
        if (!(sender is IUDVFreePolygon))
        {
            return;
        }
        IUDVFreePolygon core = (IUDVFreePolygon)sender;
        // Only these five names trigger a redraw; other property changes are ignored.
        switch (e.PropertyName)
        {
            case "Background":
            case "Foreground":
            case "StrokeStyle":
            case "StrokeThickness":
            case "Opacity":
                Dispatcher.Invoke(() => { core.Apply(polygon); });
                break;
        }
    }

    private void OnCoreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Core is read inside the lambda because GetValue on a DependencyObject must run on its
        // owning thread; the null-conditional skips the apply when Core has been cleared.
        Dispatcher.Invoke(() => { Core?.Apply(polygon); });
    }
}
}
