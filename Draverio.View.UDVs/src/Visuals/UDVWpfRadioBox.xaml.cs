/*
 * Shows an IUDVRadioBox model as a WPF radio button and keeps its checked state, background,
 * template and content in step with that model. Assigning Core moves the event subscriptions from
 * the old model, and from that model's Value object, to the new ones, and then refreshes the
 * visuals. State flows both ways: a change to Value updates IsChecked on the dispatcher, and a
 * user check or uncheck writes back to Core.Value.Value. The _updating_checked flag stops that
 * write-back from echoing a change the model itself caused. Content is resolved through
 * root.GetOrCreate, and IsEnabled follows the root.
 */
using Draverio.Common.UI;
using Draverio.Common.UDVs.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Visuals
{
    public partial class UDVWpfRadioBox : RadioButton
    {
        /// <summary>
        /// The metadata callback makes every assignment to Core, including null, pass through
        /// OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IUDVRadioBox), typeof(UDVWpfRadioBox), new PropertyMetadata(null, OnPropertyChanged_Core));

        private UDVWpfRoot root;
        /// <summary>
        /// Restored by UpdateTemplate whenever the model supplies no template.
        /// </summary>
        private ControlTemplate defaulttemplate;
        /// <summary>
        /// True only while UpdateChecked sets IsChecked, so that OnChecked and OnUnchecked do not
        /// write the same value back into the model.
        /// </summary>
        private bool _updating_checked = false;

        public IUDVRadioBox Core
        {
            get { return (IUDVRadioBox)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old model and its Value are detached first, so a replaced model can no longer
            // change this control.
            if (e.OldValue is IUDVRadioBox old)
            {
                old.PropertyChanging -= OnCorePropertyChanging;
                old.PropertyChanged -= OnCorePropertyChanged;
                if (old.Value != null)
                    old.Value.PropertyChanged -= OnCoreValuePropertyChanged;
                Content = null;
            }
            if (e.NewValue is IUDVRadioBox nw)
            {
                nw.PropertyChanging += OnCorePropertyChanging;
                nw.PropertyChanged += OnCorePropertyChanged;
                if (nw.Value != null)
                    nw.Value.PropertyChanged += OnCoreValuePropertyChanged;
                // Relies on root, which the constructor sets before Core can be assigned.
                if (nw.Content != null)
                    Content = this.root.GetOrCreate(nw.Content);
            }
            // When Core becomes null, the background turns transparent, the default template
            // returns and IsChecked keeps its last value.
            UpdateVisual();
            UpdateTemplate();
            UpdateChecked();
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfRadioBox src)
                src.OnCoreChanged(e);
        }


        public UDVWpfRadioBox(UDVWpfRoot _root)
        {
            this.root = _root;
            InitializeComponent();
            // Whatever template the control has right after InitializeComponent is kept as the
            // fallback.
            this.defaulttemplate = this.Template;

            this.SetBinding(IsEnabledProperty, new System.Windows.Data.Binding()
            {
                Source = this.root,
                Path = new PropertyPath("IsEnabled"),
                Mode = System.Windows.Data.BindingMode.OneWay,
            });
            // The source is this control, not the model, so the Style follows a new Core without
            // any rebinding.
            this.SetBinding(StyleProperty, new System.Windows.Data.Binding()
            {
                Source = this,
                Path = new PropertyPath("Core.Style"),
                Mode = System.Windows.Data.BindingMode.OneWay,
            });
        }

        public void Dispose()
        {
            // Setting Core to null runs OnCoreChanged, which removes every handler from the model
            // and clears Content.
            this.Core = null;
            this.root = null;
        }

        public void UpdateVisual()
        {
            this.Background = this.Core?.Background ?? System.Windows.Media.Brushes.Transparent;
        }
        public void UpdateChecked()
        {
            // A missing model or Value leaves IsChecked unchanged.
            if (this.Core == null) return;
            if (this.Core.Value == null) return;
            _updating_checked = true;
            this.IsChecked = this.Core.Value.Value;
            _updating_checked = false;
        }
        public void UpdateTemplate()
            => this.Template = Core?.Template?.Template ?? defaulttemplate;


        /// <summary>
        /// These handlers act only when the sender is an IUDVCheckBox. On a Value change, this
        /// handler detaches from the outgoing Value object and OnCorePropertyChanged attaches to
        /// the incoming one, so only one subscription exists at a time.
        /// </summary>
        private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is IUDVCheckBox box)) return;
            switch (e.PropertyName)
            {
                case nameof(IUDVCheckBox.Value):
                    {
                        if (box.Value != null)
                            box.Value.PropertyChanged -= OnCoreValuePropertyChanged;
                        break;
                    }
                case nameof(IUDVCheckBox.Content):
                    {
                        // Content is cleared before the model swaps its content;
                        // OnCorePropertyChanged sets it again if the new content is not null.
                        this.Content = null;
                        break;
                    }
            }

        }
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVCheckBox box)) return;
            switch (e.PropertyName)
            {
                case nameof(IUDVCheckBox.Value):
                    {
                        if (box.Value != null)
                            box.Value.PropertyChanged += OnCoreValuePropertyChanged;
                        UpdateChecked();
                        break;
                    }
                case nameof(IUDVRadioBox.Template):
                    {
                        UpdateTemplate();
                        break;
                    }
                case nameof(IUDVContentControl.Content):
                    {
                        if (box.Content != null)
                            this.Content = this.root.GetOrCreate(box.Content);
                        break;
                    }
            }
        }
        private void OnCoreValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Dispatcher.Invoke runs UpdateChecked on the control's thread and waits for it, so a
            // Value notification raised on another thread can still set IsChecked.
            Dispatcher.Invoke(new Action(() => { UpdateChecked(); }));
        }


        protected override void OnChecked(RoutedEventArgs e)
        {
            // The base call comes first so the Checked event still fires, even when the write-back
            // is skipped.
            base.OnChecked(e);
            if (_updating_checked) return;
            if (this.Core == null) return;
            if (this.Core.Value == null) return;
            this.Core.Value.Value = true;
        }
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            if (_updating_checked) return;
            if (this.Core == null) return;
            if (this.Core.Value == null) return;
            // Unchecking the button writes false, while checking writes true.
            this.Core.Value.Value = false;
        }

    }
}
