/*
 * Ruler header cell whose DataContext is either a horizontal or a vertical ruler item; the cell
 * hides itself when that item's ID is negative. Colours follow one shared static style through
 * default, mouse-over and pressed states, recomputed on each IsMouseOver change and on mouse down.
 * While loaded, the cell keeps its nearest GXW3LadView ancestor and reports clicks to it through
 * IvRulerH or IvRulerV, depending on the item's type.
 */
using System.Windows;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Effects;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// GXW3LadRuler.xaml 的交互逻辑
    /// </summary>
    public partial class GXW3LadRuler : UserControl
    {
        private GXW3LadView root;

        /// <summary>
        /// Shared by every ruler instance, so a change to it reaches all rulers at their next
        /// Update.
        /// </summary>
        public static readonly GXW3LadRulerVisualStyle VisualStyle = new GXW3LadRulerVisualStyle();

        public GXW3LadRuler()
        {
            this.InitializeComponent();
            // Applied once here so the cell has its colours and font before any mouse event.
            this.Update();
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        public GXW3LadRulerItemH RulerH => this.DataContext as GXW3LadRulerItemH;
        public GXW3LadRulerItemV RulerV => this.DataContext as GXW3LadRulerItemV;
        
        public void Update()
        {
            var fore = VisualStyle.ForegroundDefault;
            var back = VisualStyle.BackgroundDefault;
            if (this.IsMouseOver)
            {
                back = VisualStyle.BackgroundMouseOver;
                fore = VisualStyle.ForegroundMouseOver;
                if (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
                {
                    back = VisualStyle.BackgroundMouseDown;
                    fore = VisualStyle.ForegroundMouseDown;
                }
            }

            this.Background = back;
            this.Foreground = fore;
            this.BorderBrush = VisualStyle.BorderBrushDefault;
            this.BorderThickness = new Thickness(1);
            this.FontSize = VisualStyle.FontSize;
            this.FontStyle = VisualStyle.FontStyle;
            this.FontWeight = VisualStyle.FontWeight;
            this.FontStretch = VisualStyle.FontStretch;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Resolved on load and cleared on unload, so a click on a cell outside a view's tree
            // notifies nothing.
            this.root = this.FindAncestor<GXW3LadView>();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.root = null;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == DataContextProperty)
            {
                // Negative IDs come from slots before the content columns; the horizontal scanner
                // hands out x - 2, so its first two slots stay hidden while still taking up layout
                // space.
                if (this.RulerH != null && this.RulerH.ID < 0) this.Visibility = Visibility.Hidden;
                else if (this.RulerV != null && this.RulerV.ID < 0) this.Visibility = Visibility.Hidden;
                else this.Visibility = Visibility.Visible;
            }

            if (e.Property == IsMouseOverProperty)
            {
                this.Update();
            }

        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Runs before the notification so the pressed look shows; it reads the left button
            // directly, so only a left press gives the mouse-down colours.
            this.Update();

            if (this.RulerH != null) this.root?.IvRulerH(this, this.RulerH);
            else if (this.RulerV != null) this.root?.IvRulerV(this, this.RulerV);
        }
    }
}
