/*
 * Provides a hover overlay that stretches over its area and turns the nearest enclosing Expander
 * open or shut when clicked. The Expander is found when the control loads and released when it
 * unloads, so clicks do nothing while no Expander is found.
 */
namespace Draverio.Dialogs.Creators
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Input;
	
	using Draverio.Common;
	using Draverio.Common.UI;
	using Draverio.Common.UI.Fonts;
	using Draverio.Common.UI.Colors;
	using Draverio.Extensions.Interfaces;
	
    public class ProjectCreatorExpanderCover : UserControl
    {
        static ProjectCreatorExpanderCover()
        {
            // A grey brush with half opacity, shared by every instance.
            ProjectCreatorExpanderCover.Background_MouseOverred =new SolidColorBrush(Color.FromArgb(0x80, 0x80, 0x80, 0x80));
            // Freezing makes the shared brush read-only, so all instances and threads can use it.
            ProjectCreatorExpanderCover.Background_MouseOverred.Freeze();
        }
        public ProjectCreatorExpanderCover()
        {
            // A Transparent brush, unlike a null one, still takes part in hit testing. This lets
            // the whole area register the mouse when nothing is hovered.
            this.Background = Brushes.Transparent;
            this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        public static Brush Background_MouseOverred;

        private Expander expander = null;
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            expander = this.FindAncestor<Expander>();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            expander = null;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsMouseOverProperty)
            {
                // Swaps between the shared hover brush and transparent each time IsMouseOver
                // changes.
                this.Background = (this.IsMouseOver ? Background_MouseOverred : Brushes.Transparent);
            }
        }
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // No Expander ancestor was found, or the control is unloaded, so the click is ignored.
            if (expander == null) return;
            this.expander.IsExpanded = !this.expander.IsExpanded;
        }
    }
}
