/*
 * Presents an IUDVTextBox model as a WPF TextBox whose text is two-way bound to the value of the
 * model's first item. Assigning Core moves subscriptions from the old model to the new one. Reset
 * then rebuilds the Text and IsReadOnly bindings, and Update copies colors, border, template and
 * text layout onto the control. Model property and layout changes call Update, while collection
 * changes call Reset because the first item may have changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVWpfTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class UDVWpfTextBox : TextBox, IDisposable
    {
        UDVWpfRoot root;

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            nameof(Core), typeof(IUDVTextBox),
            typeof(UDVWpfTextBox), new PropertyMetadata(
                null, OnPropertyChanged_Core));

        /// <summary>
        /// The template set by the XAML at construction; Update falls back to it when the model
        /// supplies none.
        /// </summary>
        private ControlTemplate defaulttemplate;

        public UDVWpfTextBox(UDVWpfRoot _root) : base()
        {

            root = _root;
            InitializeComponent();


            // Captured right after InitializeComponent, before any model template can replace it.
            defaulttemplate = this.Template;



            BindingOperations.SetBinding(this, IsEnabledProperty, new Binding(nameof(IsEnabled))
            {
                Source = root,
                Mode = BindingMode.OneWay
            });

            BindingOperations.SetBinding(this, StyleProperty, new Binding("Core.Style")
            {
                Source = this,
                Mode = BindingMode.OneWay
            });
        }

        public void Dispose()
        {
            // Cleared before root so the resulting Reset still passes its root check and removes
            // the Text and IsReadOnly bindings.
            Core = null;
            root = null;
        }

        public IUDVTextBox Core
        {
            get { return (IUDVTextBox)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfTextBox)
            {
                ((UDVWpfTextBox)d).OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVTextBox)
            {
                IUDVTextBox old = (IUDVTextBox)e.OldValue;
                old.PropertyChanged -= OnCorePropertyChanged;
                old.CollectionChanged -= OnCollectionChanged;
                if (old.TextLayout != null) { old.TextLayout.PropertyChanged -= OnTextLayoutPropertyChanged; }

            }
            if (e.NewValue is IUDVTextBox)
            {
                IUDVTextBox new_ = (IUDVTextBox)e.NewValue;
                new_.PropertyChanged += OnCorePropertyChanged;
                new_.CollectionChanged += OnCollectionChanged;
                if (new_.TextLayout != null) { new_.TextLayout.PropertyChanged += OnTextLayoutPropertyChanged; }
            }
            // Runs on every swap, including a swap to null, so the control stops writing text into
            // the previous model's item.
            Reset();
            Update();
        }

        public void Reset()
        {
            if (root == null)
            {
                return;
            }

            // Old bindings are removed before the null check, so a cleared Core leaves Text and
            // IsReadOnly unbound.
            BindingOperations.ClearBinding(this, TextProperty);
            BindingOperations.ClearBinding(this, IsReadOnlyProperty);

            if (Core == null)
            {
                return;
            }
            // Only the first item is shown, and its Getter.Value supplies the text.
            IUDVTextItem core_item = Core[0];

            BindingOperations.SetBinding(this, IsReadOnlyProperty, new Binding(nameof(Core.IsReadOnly))
            {
                Source = Core,
                Mode = BindingMode.OneWay
            });

            if (core_item != null)
            {
                // TwoWay writes user edits back into Getter.Value; with no first item, Text stays
                // unbound.
                BindingOperations.SetBinding(this, TextProperty, new Binding("Getter.Value")
                {
                    Source = core_item,
                    Mode = BindingMode.TwoWay
                });
            }
        }
        public void Update()
        {
            if (root == null)
            {
                return;
            }

            if (Core == null)
            {
                return;
            }

            double bt = Core.BorderThickness;
            Background = Core.Background ?? Brushes.White;
            BorderBrush = Core.Foreground ?? Brushes.Black;
            BorderThickness = new Thickness(bt);
            // The model's Template wins over the XAML default captured at construction.
            Template = Core?.Template?.Template ?? defaulttemplate;

            IUDVText core_layout = Core?.TextLayout;
            IUDVTextItem core_item = Core[0];
            if(core_layout != null)
            {
                Padding = core_layout.Margin;
                VerticalContentAlignment = core_layout.VerticalAlignment;
                HorizontalContentAlignment = core_layout.HorizontalAlignment;
            }
            if(core_item != null)
            {
                // The first item applies its own text styling to this control after the layout
                // values are set.
                core_item.MakeSameStyle(this);
            }
        }

        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Update();
        }
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // This rebinds rather than restyles, since the item at index 0 may now be a different
            // object.
            Reset();
        }
        private void OnTextLayoutPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Update();
        }
    }
}
