/*
 * Displays one row of an MComboBoxPopup as two text blocks: a name on the left and a comment on
 * the right. UpdateText picks one of five looks from IsSelected and from whether the DataContext
 * is an IMComboBoxItemCore, an IMComboBoxHit or something else. A Hit gets the matched part of its
 * parent's name in bold. Changes to IsSelected, to the DataContext, and to
 * Name/Comment/Start/Count notifications all lead back to UpdateText. While loaded, the row holds
 * its ancestor popup and passes left clicks to it.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using Draverio.UDVs;

namespace Draverio.Common.UI.ComboBoxs
{
    public partial class MComboBoxItem : UserControl
    {
        public static Brush Foreground_Default = Brushes.Black;
        public static Brush Foreground_Comment = Brushes.DarkGreen;

        public static Brush Background_MouseOver = new SolidColorBrush(Color.FromArgb(255, 0, 122, 204));
        public static Brush Foreground_MouseOver = Brushes.White;

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(MComboBoxItem), new PropertyMetadata(false, OnPropertyChanged_IsSelected));

        /// <summary>
        /// Freezing the shared static brushes lets every row use the same instances without WPF
        /// tracking changes on them.
        /// </summary>
        static MComboBoxItem()
        {
            Foreground_Default.Freeze();
            Foreground_Comment.Freeze();

            Background_MouseOver.Freeze();
            Foreground_MouseOver.Freeze();
        }

        public MComboBoxItem()
        {
            InitializeComponent();

            MinWidth = 160;
            MinHeight = 20;
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;

            // White matches the background UpdateText uses for every unselected state.
            Background = Brushes.White;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        internal bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// Passes the change on to the instance, so subclasses can react by overriding
        /// OnIsSelectedChanged.
        /// </summary>
        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MComboBoxItem) ((MComboBoxItem)d).OnIsSelectedChanged(e);
        }
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateText();
        }

        /// <summary>
        /// Set only between Loaded and Unloaded; it stays null if no MComboBoxPopup ancestor is
        /// found.
        /// </summary>
        private MComboBoxPopup popup;

        public MComboBoxPopup Popup { get { return this.popup; } }

        /// <summary>
        /// Both this and Hit return null when the DataContext is of another type, and UpdateText
        /// uses that null to choose a branch.
        /// </summary>
        public IMComboBoxItemCore Core
        {
            get { return this.DataContext as IMComboBoxItemCore; }
        }
        public IMComboBoxHit Hit
        {
            get { return this.DataContext as IMComboBoxHit; }
        }

        /// <summary>
        /// The order of checks matters. When selected, Core wins over Hit, so a selected item shows
        /// plain text with no bold. When not selected, Hit is checked before Core. A DataContext
        /// that is neither falls back to its ToString text.
        /// </summary>
        public void UpdateText()
        {
            if (IsSelected && Core != null)
            {
                this.Background = Background_MouseOver;
                this.TL_Left.Foreground = Foreground_MouseOver;
                this.TL_Right.Foreground = Foreground_MouseOver;

                this.TL_Left.Inlines.Clear();
                this.TL_Left.Text = Core.Name;
                this.TL_Right.Text = Core.Comment;
                return;
            }
            if (IsSelected)
            {
                this.Background = Background_MouseOver;
                this.TL_Left.Foreground = Foreground_MouseOver;
                this.TL_Right.Foreground = Foreground_MouseOver;

                this.TL_Left.Inlines.Clear();
                this.TL_Left.Text = Hit != null ? Hit.Parent.Name : $"{this.DataContext}";
                this.TL_Right.Text = string.Empty;
                return;
            }
            if (Hit != null)
            {
                this.Background = Brushes.White;
                this.TL_Left.Foreground = Foreground_Default;
                this.TL_Right.Foreground = Foreground_Comment;

                this.TL_Left.Text = string.Empty;
                this.TL_Left.Inlines.Clear();
                // Splits the parent name at Start and Start+Count into three runs. For example,
                // name "ComboBox" with Start 5 and Count 3 gives "Combo", a bold "Box", and the
                // remainder.
                this.TL_Left.Inlines.Add(new Run() { Text = Hit.Parent.Name.SafeSub(0, Hit.Start) });
                this.TL_Left.Inlines.Add(new Run() { Text = Hit.Parent.Name.SafeSub(Hit.Start, Hit.Count), FontWeight = FontWeights.Bold });
                this.TL_Left.Inlines.Add(new Run() { Text = Hit.Parent.Name.SafeSub(Hit.Start + Hit.Count, 10000) });
                this.TL_Right.Text = Hit.Parent.Comment;
                return;
            }
            if (Core != null)
            {
                this.Background = Brushes.White;
                this.TL_Left.Foreground = Foreground_Default;
                this.TL_Right.Foreground = Foreground_Comment;

                this.TL_Left.Inlines.Clear();
                this.TL_Left.Text = Core.Name;
                this.TL_Right.Text = Core.Comment;
                return;
            }

            this.Background = Brushes.White;
            this.TL_Left.Foreground = Foreground_Default;
            this.TL_Right.Foreground = Foreground_Comment;

            this.TL_Left.Inlines.Clear();
            this.TL_Left.Text = $"{this.DataContext}";
            this.TL_Right.Text = string.Empty;
            return;
        }


        /// <summary>
        /// Subscriptions are moved from the old DataContext to the new one, so a replaced item
        /// stops refreshing this row. For a Hit, its Parent is also watched, so edits to the
        /// parent's name or comment redraw the highlighted text.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UserControl.DataContextProperty)
            {
                if (e.OldValue is IMComboBoxItemCore && e.OldValue is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)e.OldValue).PropertyChanged -= OnCorePropertyChanged;

                if (e.NewValue is IMComboBoxItemCore && e.NewValue is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)e.NewValue).PropertyChanged += OnCorePropertyChanged;

                if (e.OldValue is IMComboBoxHit && e.OldValue is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)e.OldValue).PropertyChanged -= OnHitPropertyChanged;

                if (e.NewValue is IMComboBoxHit && e.NewValue is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)e.NewValue).PropertyChanged += OnHitPropertyChanged;

                if (e.OldValue is IMComboBoxHit && ((IMComboBoxHit)e.OldValue).Parent is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)((IMComboBoxHit)e.OldValue).Parent).PropertyChanged -= OnCorePropertyChanged;

                if (e.NewValue is IMComboBoxHit && ((IMComboBoxHit)e.NewValue).Parent is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)((IMComboBoxHit)e.NewValue).Parent).PropertyChanged += OnCorePropertyChanged;

                UpdateText();
            }
        }

        /// <summary>
        /// Redraws on every preview mouse move, so the colours and text follow the current
        /// IsSelected value.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            UpdateText();
        }
        /// <summary>
        /// Only the left button is forwarded; without a found popup the click is ignored.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (e.ChangedButton == MouseButton.Left)
            {
                this.popup?.IvClick(this, e);
            }
        }

        /// <summary>
        /// The guard stops a repeated Loaded from finding the popup again and adding a second
        /// SizeChanged handler.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (this.popup != null) return;

            this.popup = this.FindAncestor<MComboBoxPopup>();
            if (this.popup != null)
            {
                this.popup.SizeChanged += OnPopupSizeChanged;
            }
        }
        /// <summary>
        /// Clearing the field makes the next Loaded search for the ancestor again, in case the row
        /// was placed under a different popup.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (this.popup != null)
            {
                this.popup.SizeChanged -= OnPopupSizeChanged;
            }
            this.popup = null;
        }

        private void OnPopupSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Only Name and Comment trigger a redraw; any other property name, including null or
        /// empty, is ignored.
        /// </summary>
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Name":
                case "Comment":
                    this.UpdateText();
                    break;
            }
        }
        /// <summary>
        /// Start and Count set the bold range, so only changes to them matter here.
        /// </summary>
        private void OnHitPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Start":
                case "Count":
                    this.UpdateText();
                    break;
            }
        }
    }
}
