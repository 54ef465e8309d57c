/*
 * Presents an IUDVComboBox model as a WPF ComboBox and keeps the two in step in both directions.
 * Assigning Core moves event subscriptions from the old model to the new one and wraps the model's
 * items in a QListFace as ItemsSource. It then refreshes colors, selection and template. Model
 * events trigger the matching refresh, while user selection changes are pushed back through
 * Core.Select. The _updating_selection flag marks selection changes made by this code so they are
 * not echoed back to the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVWpfComboBox.xaml の相互作用ロジック
    /// </summary>
    public partial class UDVWpfComboBox : ComboBox, IDisposable
    {
        /// <summary>
        /// Source for the IsEnabled binding; UpdateVisual treats a null root as disposed and does
        /// nothing.
        /// </summary>
        UDVWpfRoot root;

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            nameof(Core), typeof(IUDVComboBox),
            typeof(UDVWpfComboBox), new PropertyMetadata(
                null, OnPropertyChanged_Core));

        /// <summary>
        /// True while this code itself changes ItemsSource or SelectedIndex, so OnSelectionChanged
        /// skips Core.Select and the change is not fed straight back to the model.
        /// </summary>
        bool _updating_selection = false;


        public UDVWpfComboBox(UDVWpfRoot _root) : base()
        {

            root = _root;
            InitializeComponent();


            BindingOperations.SetBinding(this, IsEnabledProperty, new Binding(nameof(IsEnabled))
            {
                Source = root,
                Mode = BindingMode.OneWay
            });

            // The path runs through this control's own Core, so the style follows whichever model
            // Core holds at the time.
            BindingOperations.SetBinding(this, StyleProperty, new Binding("Core.Style")
            {
                Source = this,
                Mode = BindingMode.OneWay
            });


            // Both defaults are held in this control's resources (UDVWpfComboBox.xaml).
            Template = this.FindResource("DefaultTemplate") as ControlTemplate;
            ItemTemplate = this.FindResource("DefaultItemTemplate") as DataTemplate;
        }

        public void Dispose()
        {
            // Running OnCoreChanged with null unsubscribes every handler from the model while root
            // is still set.
            Core = null;
            root = null;
            BindingOperations.ClearAllBindings(this);
        }

        public IUDVComboBox Core
        {
            get { return (IUDVComboBox)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVWpfComboBox)
            {
                ((UDVWpfComboBox)d).OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Held for the whole swap because replacing ItemsSource makes WPF change the
            // selection, and that change must not reach either model.
            _updating_selection = true;
            if (e.OldValue is IUDVComboBox)
            {
                IUDVComboBox old = (IUDVComboBox)e.OldValue;
                old.CollectionChanged -= OnCollectionChanged;
                old.SelectionChanged -= OnCoreSelectionChanged;
                old.PropertyChanged -= OnCorePropertyChanged;
                if (old.TextTemplate != null) { old.TextTemplate.PropertyChanged -= OnTextTemplatePropertyChanged; }
                if (old.TextLayout != null) { old.TextLayout.PropertyChanged -= OnTextLayoutPropertyChanged; }

                ItemsSource = new List<object>(); // オブジェクトを切り離す
            }
            if (e.NewValue is IUDVComboBox)
            {
                IUDVComboBox new_ = (IUDVComboBox)e.NewValue;
                new_.CollectionChanged += OnCollectionChanged;
                new_.SelectionChanged += OnCoreSelectionChanged;
                new_.PropertyChanged += OnCorePropertyChanged;
                if (new_.TextTemplate != null) { new_.TextTemplate.PropertyChanged += OnTextTemplatePropertyChanged; }
                if (new_.TextLayout != null) { new_.TextLayout.PropertyChanged += OnTextLayoutPropertyChanged; }

                ItemsSource = new QListFace<IUDVSelectorItem>(new_);
            }
            _updating_selection = false;
            // These run even when the new value is null, restoring a black border, zero thickness,
            // white background and the default template; UpdateSelection simply returns then.
            UpdateVisual();
            UpdateSelection();
            UpdateTemplate();
        }

        public void UpdateVisual()
        {
            if (root == null)
            {
                return;
            }


            BorderBrush = Core?.Foreground ?? Brushes.Black;
            BorderThickness = new Thickness(Core?.BorderThickness ?? 0);

            // A press takes priority over hover, and each state falls back to Core.Background,
            // then White; for example, hovering with no MouseOverBackground shows Core.Background,
            // and with no Core at all shows White.
            if (IsMouseOver && Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
            {
                Background = Core?.MouseDownBackground ?? Core?.Background ?? Brushes.White;
            }
            else if(IsMouseOver)
            {
                Background = Core?.MouseOverBackground ?? Core?.Background ?? Brushes.White;
            }
            else
            {
                Background = Core?.Background ?? Brushes.White;
            }

            IUDVTextItem core_tptlate = Core?.TextTemplate;
            if (core_tptlate != null)
            {
                // Hands this control to the model's text template so it applies its own text
                // styling here.
                core_tptlate.MakeSameStyle(this);
            }
            IUDVText core_layout = Core?.TextLayout;
            if(core_layout != null)
            {
                // The layout's Margin becomes the control's inner Padding, offsetting content from
                // the border.
                Padding = core_layout.Margin;
                VerticalContentAlignment = core_layout.VerticalAlignment;
                HorizontalContentAlignment = core_layout.HorizontalAlignment;
            }
        }
        public void UpdateSelection()
        {
            if(Core == null)
            {
                return;
            }

            // A null model index leaves the control's current selection untouched.
            if(Core.SelectedIndex == null)
            {
                return;
            }
            _updating_selection = true;

            int sel = Core.SelectedIndex.Value;
            bool selected = false;
            // The control index comes from the first item whose Assert() returns true, not from
            // Core.SelectedIndex; for example, if only item 2 asserts, index 2 is selected, and if
            // none assert, the selection is cleared to -1.
            for (int i = 0; i < Core.Count; ++i)
            {
                if (Core[i].Assert())
                {
                    selected = true;
                    SelectedIndex = i;
                    break;
                }
            }
            if (!selected)
            {
                SelectedIndex = -1;
            }
            _updating_selection = false;
        }

        public void UpdateTemplate()
        {
            // 'as' binds tighter than '??', so the resource lookup is only the fallback when Core
            // or its Template is null.
            Template = Core?.Template?.Template ?? this.FindResource("DefaultTemplate") as ControlTemplate;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Entering or leaving the control switches between the hover and normal backgrounds.
            if (e.Property == UIElement.IsMouseOverProperty) { UpdateVisual(); }
        }
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (e.ChangedButton == MouseButton.Left)
            {
                UpdateVisual();
                // Opens the drop-down on a left press anywhere in the control, after showing the
                // pressed background.
                IsDropDownOpen = true;
            }
        }
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // Restores the hover or normal background once the press ends.
            UpdateVisual();
        }

        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!(sender is IUDVComboBox)) { return; }
            _updating_selection = true;
            // A fresh wrapper makes WPF re-read the items; the flag hides the resulting selection
            // reset from the model, and the selection is then recomputed from the items.
            ItemsSource = new QListFace<IUDVSelectorItem>((IUDVComboBox)sender);
            _updating_selection = false;
            UpdateSelection();
        }

        private void OnCoreSelectionChanged(object sender, EventArgs e)
        {
            // Dispatcher.Invoke runs the update synchronously on the control's own thread, so the
            // model may raise this event from another thread.
            Dispatcher.Invoke(UpdateSelection);
        }
        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Template changes are handled here.
            if(e.PropertyName == nameof(Core.Template))
            {
                Dispatcher.Invoke(UpdateTemplate);
            }
        }
        private void OnTextTemplatePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateVisual();
        }
        private void OnTextLayoutPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only the three values that UpdateVisual copies from the layout trigger a
                // refresh.
                case nameof(IUDVText.Margin):
                case nameof(IUDVText.HorizontalAlignment):
                case nameof(IUDVText.VerticalAlignment):
                    UpdateVisual();
                    break;
                default:
                    break;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (_updating_selection)
            {
                return;
            }
            // A user pick reaches the model here, including -1 when the selection is cleared.
            Core?.Select(SelectedIndex);
        }
    }
}
