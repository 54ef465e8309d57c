/*
 * Keeps a WPF CheckBox and the bool value of an IUDVCheckBox model, held in Core, in step in both
 * directions. Assigning Core moves handlers both for the model's property changes and for its
 * Value object, maps Content through the root, and refreshes background, template and check state.
 * A change to the model's value is applied to IsChecked on the control's dispatcher thread, with a
 * flag set so the checked and unchecked overrides do not write it back. A user toggle writes true
 * or false into the model's value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UDVs.Objects;


namespace Draverio.View.UDVs.Visuals
{
    public partial class UDVWpfCheckBox : CheckBox, IDisposable
    {
        private UDVWpfRoot root;
        /// <summary>
        /// Holds the template the control had right after InitializeComponent, restored whenever
        /// the model gives no template.
        /// </summary>
        private ControlTemplate defaulttemplate;
        /// <summary>
        /// True only while UpdateChecked sets IsChecked, so the resulting checked or unchecked call
        /// does not write the same value back into the model.
        /// </summary>
        private bool _updating_checked;

        public UDVWpfCheckBox(UDVWpfRoot _root)
        {
            this.root = _root;
            this.InitializeComponent();
            this.defaulttemplate = this.Template;
            // Enabled state follows the root one way, so a disabled root blocks user toggles.
            BindingOperations.SetBinding(this, UIElement.IsEnabledProperty, new Binding(nameof(this.root.IsEnabled)) { Source = this.root, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, UserControl.StyleProperty, new Binding("Core.Style") { Source = this, Mode = BindingMode.OneWay });
        }
        public void Dispose()
        {
            this.Core = null;
            this.root = null;
            return;
        }

        public IUDVCheckBox Core
        {
            get { return (IUDVCheckBox)this.GetValue(UDVWpfCheckBox.CoreProperty); }
            set { this.SetValue(UDVWpfCheckBox.CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IUDVCheckBox), typeof(UDVWpfCheckBox), new PropertyMetadata(null, UDVWpfCheckBox.OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfCheckBox)
            {
                ((UDVWpfCheckBox)d).OnCoreChanged(e);
            }
            return;
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVCheckBox od)
            {
                od.PropertyChanging -= this.OnCorePropertyChanging;
                od.PropertyChanged -= this.OnCorePropertyChanged;
                // The Value object has its own change handler, which must also come off or the old
                // model's value would keep updating this control.
                if(od.Value != null)
                {
                    od.Value.PropertyChanged -= this.OnCoreValuePropertyChanged;
                }
                // The old model's content element is removed before a new model is attached.
                this.Content = null;
            }
            if (e.NewValue is IUDVCheckBox nd)
            {
                nd.PropertyChanging += this.OnCorePropertyChanging;
                nd.PropertyChanged += this.OnCorePropertyChanged;
                if (nd.Value != null)
                {
                    nd.Value.PropertyChanged += this.OnCoreValuePropertyChanged;
                }
                if (nd.Content != null)
                {
                    this.Content = this.root.GetOrCreate(nd.Content);
                }
            }
            this.UpdateVisual();
            this.UpdateTemplate();
            this.UpdateChecked();
            return;
        }
        
        public void UpdateVisual()
        {
            this.Background = this.Core?.Background ?? Brushes.Transparent;
            return;
        }
        /// <summary>
        /// With no model or no Value, IsChecked keeps its current state.
        /// </summary>
        public void UpdateChecked()
        {
            if (this.Core == null) return;
            if (this.Core.Value == null) return;
            this._updating_checked = true;
            // Setting IsChecked can call OnChecked or OnUnchecked synchronously, which is why the
            // flag is set around this line.
            this.IsChecked = this.Core.Value.Value;
            this._updating_checked = false;
            return;
        }
        public void UpdateTemplate()
        {
            this.Template = this.Core?.Template?.Template ?? this.defaulttemplate;
            return;
        }
        private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is IUDVCheckBox core))
            {
                return;
            }
            switch (e.PropertyName)
            {
                case nameof(IUDVContentControl.Content):
                    this.Content = null;
                    return;
                // A Value replacement is handled in two steps: the handler leaves the outgoing
                // Value object here, and OnCorePropertyChanged attaches it to the incoming one.
                case nameof(IUDVCheckBox.Value):
                    if (core.Value != null)
                    {
                        core.Value.PropertyChanged -= this.OnCoreValuePropertyChanged;
                    }
                    return;
            }
            return;
        }
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVCheckBox core))
            {
                return;
            }
            switch (e.PropertyName)
            {
                case nameof(IUDVContentControl.Content):
                    if (core?.Content != null)
                    {
                        this.Content = this.root.GetOrCreate(core.Content);
                    }
                    return;
                case nameof(IUDVCheckBox.Value):
                    if (core.Value != null)
                    {
                        // Attaching to the new Value object pairs with the detach done in
                        // OnCorePropertyChanging.
                        core.Value.PropertyChanged += this.OnCoreValuePropertyChanged;
                    }
                    this.UpdateChecked();
                    return;
                case nameof(IUDVObject.Template):
                    this.UpdateTemplate();
                    return;
            }
            return;
        }
        private void OnCoreValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invoke runs UpdateChecked on the control's dispatcher thread and waits for it, so a
            // value changed from another thread can still update IsChecked.
            this.Dispatcher.Invoke(this.UpdateChecked);
            return;
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            // Changes coming from the model are skipped, so only user toggles write through to the
            // value.
            if (this._updating_checked) return;
            if (this.Core == null) return;
            if (this.Core.Value == null) return;
            this.Core.Value.Value = true;
            return;
        }
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            if (this._updating_checked) return;
            if (this.Core == null) return;
            if (this.Core.Value == null) return;
            this.Core.Value.Value = false;
            return;
        }
    }
}
