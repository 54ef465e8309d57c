/*
 * Keeps a WPF Ellipse in step with an IUDVCircle model held in the Core dependency property. When
 * Core changes, the PropertyChanging and PropertyChanged handlers move from the old model to the
 * new one, and the new model is applied to the ellipse at once. After that, style changes on the
 * model re-apply it through the dispatcher. Dispose clears Core so the model no longer calls back
 * into this object.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Shapes;

namespace Draverio.View.UDVs.Visuals
{
public class UDVWpfCircle : DependencyObject, IDisposable
{
    private UDVWpfRoot root;

    /// <summary>
    /// This one Ellipse instance is what Apply writes into and what the Ellipse property returns,
    /// so a caller that already placed it in a visual tree sees later updates without fetching it
    /// again.
    /// </summary>
    private Ellipse ellipse = new Ellipse();

    public UDVWpfCircle(UDVWpfRoot _root)
    {
        root = _root;
    }

    public void Dispose()
    {
        // Setting Core to null runs OnCoreChanged with the current model as OldValue, which
        // detaches both handlers; otherwise the model's event lists would keep referencing this
        // object.
        Core = null;
        root = null;
    }

    public IUDVCircle Core
    {
        get { return (IUDVCircle)GetValue(CoreProperty); }
        set { SetValue(CoreProperty, value); }
    }

    /// <summary>
    /// The change callback runs on each real change of Core, including the null from Dispose; WPF
    /// skips it when the new value equals the current one, so assigning the same model twice does
    /// not subscribe twice.
    /// </summary>
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
        "Core", typeof(IUDVCircle), typeof(UDVWpfCircle),
        new PropertyMetadata(null, OnPropertyChanged_Core));

    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is UDVWpfCircle)
        {
            ((UDVWpfCircle)d).OnCoreChanged(e);
        }
    }

    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
        // Old handlers are removed before new ones are added; the is-test also filters out null,
        // so clearing Core only detaches.
        if (e.OldValue is IUDVCircle)
        {
            IUDVCircle value = (IUDVCircle)e.OldValue;
            value.PropertyChanging -= OnCorePropertyChanging;
            value.PropertyChanged -= OnCorePropertyChanged;
        }
        if (e.NewValue is IUDVCircle)
        {
            IUDVCircle value = (IUDVCircle)e.NewValue;
            value.PropertyChanging += OnCorePropertyChanging;
            value.PropertyChanged += OnCorePropertyChanged;
            // Applying here draws the new model immediately instead of waiting for its first
            // property change.
            value.Apply(ellipse);
        }
    }

    public Ellipse Ellipse { get { return ellipse; } }

    private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if(!(sender is IUDVCircle))
        {
            return;
        }
        IUDVCircle core = (IUDVCircle)sender;
    }

    private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (!(sender is IUDVCircle))
        {
            return;
        }
        IUDVCircle core = (IUDVCircle)sender;
        // Only these five property names re-apply the model; any other name is ignored here.
        switch (e.PropertyName)
        {
            case "Background":
            case "Foreground":
            case "StrokeStyle":
            case "StrokeThickness":
            case "Opacity":
                // Invoke runs the apply synchronously on the thread that owns this object, so a
                // model raising events from another thread waits until the ellipse is updated.
                Dispatcher.Invoke(() => { core.Apply(ellipse); });
                break;
        }
    }

    private void OnCXChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(() => { Core?.Apply(ellipse); });
    }
    private void OnCYChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(() => { Core?.Apply(ellipse); });
    }
    private void OnRXChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(() => { Core?.Apply(ellipse); });
    }
    private void OnRYChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(() => { Core?.Apply(ellipse); });
    }
}
}
