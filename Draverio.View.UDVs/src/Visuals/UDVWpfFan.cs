/*
 * Draws an IUDVFan model into a single WPF Path and redraws when the model or any of its six
 * sub-objects (CX, CY, RX, RY, StartAngle, EndAngle) raise PropertyChanged. Subscriptions exist at
 * two levels: on the model itself and on each of those sub-objects that is not null. When Core
 * changes, the handlers move from the old model and its sub-objects to the new ones. When the
 * model replaces a sub-object, PropertyChanging detaches from the outgoing instance and
 * PropertyChanged attaches to the incoming one and redraws. Redraws go through Dispatcher.Invoke,
 * and Dispose clears Core so every subscription made here is removed.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Draverio.View.UDVs.Visuals
{
public class UDVWpfFan : UserControl, IDisposable
{
    private UDVWpfRoot root;

    /// <summary>
    /// The Path is the control's content and the target of every Apply call, so callers holding it
    /// see updates in place.
    /// </summary>
    private Path path = new Path();

    public UDVWpfFan(UDVWpfRoot _root)
    {
        root = _root;
        Content = path;
    }

    public void Dispose()
    {
        // Clearing Core runs OnCoreChanged, which detaches from the model and from whichever
        // sub-objects it currently holds.
        Core = null;
        root = null;
    }

    public IUDVFan Core
    {
        get { return (IUDVFan)GetValue(CoreProperty); }
        set { SetValue(CoreProperty, value); }
    }

    /// <summary>
    /// The callback runs only on a real change of value, so setting the same fan again does not
    /// subscribe twice.
    /// </summary>
    public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
        "Core", typeof(IUDVFan), typeof(UDVWpfFan),
        new PropertyMetadata(null, OnPropertyChanged_Core));

    private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is UDVWpfFan)
        {
            ((UDVWpfFan)d).OnCoreChanged(e);
        }
    }

    protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
    {
        // Sub-objects are read from the old model as it stands now; each null check skips a
        // sub-object the model does not have, which would otherwise throw on the event removal.
        if (e.OldValue is IUDVFan)
        {
            IUDVFan value = (IUDVFan)e.OldValue;
            value.PropertyChanging -= OnCorePropertyChanging;
            value.PropertyChanged -= OnCorePropertyChanged;
            if (value.CX != null)
            {
                value.CX.PropertyChanged -= OnCXChanged;
            }
            if (value.CY != null)
            {
                value.CY.PropertyChanged -= OnCYChanged;
            }
            if (value.RX != null)
            {
                value.RX.PropertyChanged -= OnRXChanged;
            }
            if (value.RY != null)
            {
                value.RY.PropertyChanged -= OnRYChanged;
            }
            if (value.StartAngle != null)
            {
                value.StartAngle.PropertyChanged -= OnStartAngleChanged;
            }
            if (value.EndAngle != null)
            {
                value.EndAngle.PropertyChanged -= OnEndAngleChanged;
            }
        }
        // Mirrors the old-value block, so each handler added here has a matching removal when Core
        // changes again.
        if (e.NewValue is IUDVFan)
        {
            IUDVFan value = (IUDVFan)e.NewValue;
            value.PropertyChanging += OnCorePropertyChanging;
            value.PropertyChanged += OnCorePropertyChanged;
            if (value.CX != null)
            {
                value.CX.PropertyChanged += OnCXChanged;
            }
            if (value.CY != null)
            {
                value.CY.PropertyChanged += OnCYChanged;
            }
            if (value.RX != null)
            {
                value.RX.PropertyChanged += OnRXChanged;
            }
            if (value.RY != null)
            {
                value.RY.PropertyChanged += OnRYChanged;
            }
            if (value.StartAngle != null)
            {
                value.StartAngle.PropertyChanged += OnStartAngleChanged;
            }
            if (value.EndAngle != null)
            {
                value.EndAngle.PropertyChanged += OnEndAngleChanged;
            }
            // Draws the new model immediately rather than waiting for its first change.
            CoreApply();
        }
    }

    public Path Path { get { return path; } }

    public void CoreApply()
    {
        // Reads Core through GetValue, which needs the owning thread; the handlers reach it
        // through Dispatcher.Invoke.
        Core?.Apply(path);
    }

    /// <summary>
    /// Under the INotifyPropertyChanging convention this runs before the model swaps a sub-object,
    /// so the getter still returns the outgoing instance and this is the last point at which its
    /// handler can be removed.
    /// </summary>
    private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (!(sender is IUDVFan))
        {
            return;
        }
        IUDVFan core = (IUDVFan)sender;
        switch (e.PropertyName)
        {
            case nameof(IUDVFan.CX):
                if (core.CX != null)
                {
                    core.CX.PropertyChanged -= OnCXChanged;
                }
                break;
            case nameof(IUDVFan.CY):
                if (core.CY != null)
                {
                    core.CY.PropertyChanged -= OnCYChanged;
                }
                break;
            case nameof(IUDVFan.RX):
                if (core.RX != null)
                {
                    core.RX.PropertyChanged -= OnRXChanged;
                }
                break;
            case nameof(IUDVFan.RY):
                if (core.RY != null)
                {
                    core.RY.PropertyChanged -= OnRYChanged;
                }
                break;
            case nameof(IUDVFan.StartAngle):
                if (core.StartAngle != null)
                {
                    core.StartAngle.PropertyChanged -= OnStartAngleChanged;
                }
                break;
            case nameof(IUDVFan.EndAngle):
                if (core.EndAngle != null)
                {
                    core.EndAngle.PropertyChanged -= OnEndAngleChanged;
                }
                break;
        }
    }

    /// <summary>
    /// Pairs with OnCorePropertyChanging: the getter now returns the incoming sub-object, so its
    /// handler is added here. For example, when CX is replaced by a new object, the old object
    /// loses OnCXChanged, the new object gains it, and the second switch redraws.
    /// </summary>
    private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (!(sender is IUDVFan))
        {
            return;
        }
        IUDVFan core = (IUDVFan)sender;
        switch (e.PropertyName)
        {
            case nameof(IUDVFan.CX):
                if (core.CX != null)
                {
                    core.CX.PropertyChanged += OnCXChanged;
                }
                break;
            case nameof(IUDVFan.CY):
                if (core.CY != null)
                {
                    core.CY.PropertyChanged += OnCYChanged;
                }
                break;
            case nameof(IUDVFan.RX):
                if (core.RX != null)
                {
                    core.RX.PropertyChanged += OnRXChanged;
                }
                break;
            case nameof(IUDVFan.RY):
                if (core.RY != null)
                {
                    core.RY.PropertyChanged += OnRYChanged;
                }
                break;
            case nameof(IUDVFan.StartAngle):
                if (core.StartAngle != null)
                {
                    core.StartAngle.PropertyChanged += OnStartAngleChanged;
                }
                break;
            case nameof(IUDVFan.EndAngle):
                if (core.EndAngle != null)
                {
                    core.EndAngle.PropertyChanged += OnEndAngleChanged;
                }
                break;
        }
        // This is a separate switch because the six sub-object names need both the re-subscription
        // above and a redraw. A replaced sub-object changes the geometry even though none of its
        // own events have fired.
        switch (e.PropertyName)
        {
            case "Background":
            case "Foreground":
            case "StrokeStyle":
            case "StrokeThickness":
            case "Opacity":
            case nameof(IUDVFan.CX):
            case nameof(IUDVFan.CY):
            case nameof(IUDVFan.RX):
            case nameof(IUDVFan.RY):
            case nameof(IUDVFan.StartAngle):
            case nameof(IUDVFan.EndAngle):
                // Applies the sender model directly instead of reading Core, so this lambda does
                // not depend on the dependency property.
                Dispatcher.Invoke(() => { core.Apply(path); });
                break;
        }
    }

    private void OnCXChanged(object sender, PropertyChangedEventArgs e)
    {
        // A change to any property of the sub-object redraws the whole fan; the handler does not
        // look at which property changed.
        Dispatcher.Invoke(CoreApply);
    }

    private void OnCYChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(CoreApply);
    }

    private void OnRXChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(CoreApply);
    }

    private void OnRYChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(CoreApply);
    }

    private void OnStartAngleChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(CoreApply);
    }

    private void OnEndAngleChanged(object sender, PropertyChangedEventArgs e)
    {
        Dispatcher.Invoke(CoreApply);
    }
}
}
