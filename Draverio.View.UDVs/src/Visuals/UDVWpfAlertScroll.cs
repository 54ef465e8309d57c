/*
 * Hosts an alert scroll model in a user control whose control template follows the model.
 * Assigning Core moves the PropertyChanged subscription from the old model to the new one and
 * picks the template again. Later Template changes on the model pick it again on the UI thread.
 * The constructor binds IsEnabled to the given root and Style to Core.Style, and Dispose unwinds
 * both.
 */
namespace Draverio.View.UDVs.Visuals
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using Draverio.Common;
    using Draverio.Common.UDVs.Objects;

    public partial class UDVWpfAlertScroll : UserControl
    {
        public void Dispose()
        {
            // Clearing Core first runs OnCoreChanged, which detaches the handler from the old
            // model and falls back to the default template.
            this.Core = null;
            this.root = null;
            BindingOperations.ClearAllBindings(this);
        }

        public IUDVAlertScroll Core
        {
            get => (IUDVAlertScroll)this.GetValue(UDVWpfAlertScroll.CoreProperty);
            set => this.SetValue(UDVWpfAlertScroll.CoreProperty, value);
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            nameof(Core),
            typeof(IUDVAlertScroll),
            typeof(UDVWpfAlertScroll),
            new PropertyMetadata(null, new PropertyChangedCallback(UDVWpfAlertScroll.OnPropertyChanged_Core)));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfAlertScroll s)
            {
                s.OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVAlertScroll oldValue)
            {
                oldValue.PropertyChanged -= this.OnCorePropertyChanged;
            }
            if (e.NewValue is IUDVAlertScroll newValue)
            {
                newValue.PropertyChanged += this.OnCorePropertyChanged;
            }
            this.UpdateTemplate();
        }

        protected void UpdateTemplate()
        {
            // Uses the model's template when the model is an IUDVObject with a non-null template,
            // otherwise the DefaultTemplate resource.
            this.Template = (this.Core as IUDVObject)?.Template?.Template ?? (this.FindResource("DefaultTemplate") as ControlTemplate);
        }

        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Core.Template))
            {
                // Invoke runs the update on this control's dispatcher thread and waits for it, so
                // Template is set on the thread that owns the control even when the event is
                // raised elsewhere.
                this.Dispatcher.Invoke(this.UpdateTemplate);
            }
        }

        private UDVWpfRoot root;

        public UDVWpfAlertScroll(UDVWpfRoot _root)
        {
            this.root = _root;

            this.InitializeComponent();

            BindingOperations.SetBinding(this, UDVWpfAlertScroll.IsEnabledProperty, new Binding("IsEnabled") { Mode = BindingMode.OneWay, Source = this.root });
            // The source is this control rather than the model, so the Style binding re-resolves
            // whenever Core is replaced.
            BindingOperations.SetBinding(this, UDVWpfAlertScroll.StyleProperty, new Binding("Core.Style") { Mode = BindingMode.OneWay, Source = this });

            this.Template = (this.FindResource("DefaultTemplate") as ControlTemplate);
        }
    }
}
