/*
 * View for one popup entry, with shared static brushes for the selected and unselected backgrounds
 * and an IsSelected dependency property. The brushes are frozen once in the static constructor.
 * Neither the IsSelected change hook nor the property-change override alters any state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.Values {
    public partial class PouValuePopupItemView : UserControl {
        public static Brush Background_Selected;
        public static Brush Background_Default;

        /// <summary>
        /// The selected background is an opaque blue from ARGB (255, 32, 32, 168), and the default
        /// background is transparent. Both are frozen so all item views can share them.
        /// </summary>
        static PouValuePopupItemView() {
            Background_Selected = new SolidColorBrush(Color.FromArgb(255, 32, 32, 168));
            Background_Default = Brushes.Transparent;
            Background_Selected.Freeze();
            Background_Default.Freeze();
        }

        public PouValuePopupItemView() {
            InitializeComponent();
        }

        /// <summary>
        /// IsSelected defaults to false. Changes go through OnIsSelectedChanged, which subclasses
        /// can override.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
                nameof(IsSelected),
                typeof(bool),
                typeof(PouValuePopupItemView),
                new PropertyMetadata(false, PouValuePopupItemView.OnPropertyChanged_IsSelected)
            );
        public bool IsSelected {
            get {
                return (bool)this.GetValue(PouValuePopupItemView.IsSelectedProperty);
            }
            set {
                this.SetValue(PouValuePopupItemView.IsSelectedProperty, value);
            }
        }
        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValuePopupItemView) ((PouValuePopupItemView)d).OnIsSelectedChanged(e);
        }
        /// <summary>
        /// Empty hook that derived views can override to react to selection changes.
        /// </summary>
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
        }
    }
}
