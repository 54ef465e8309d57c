/*
 * A TabItem that stands for one UDV object, held in DataContext. Its Content is the view the
 * shared root returns for that object, and its Header is the title the PagesSource panel computes
 * for it. Update recomputes background, border, margin, padding and foreground from the panel's
 * settings, the title style, and whether the tab is selected or hovered. The item listens to the
 * panel, to the panel's TitleTemplate, and to title changes of the object through UDVPagesPanel's
 * static listener methods. It moves these subscriptions whenever PagesSource, TitleTemplate or
 * DataContext is replaced, so that refreshes follow the current sources.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVWpfTabItem.xaml の相互作用ロジック
    /// </summary>
    public partial class UDVWpfTabItem : TabItem
    {
        /// <summary>
        /// Replacing PagesSource goes through OnPageSourceChanged, which moves the event handlers
        /// from the old panel to the new one.
        /// </summary>
        public static readonly DependencyProperty PagesSourceProperty = DependencyProperty.Register("PagesSource", typeof(IUDVPagesPanel), typeof(UDVWpfTabItem), new PropertyMetadata(null, OnPropertyChanged_PageSource));
        public IUDVPagesPanel PagesSource { set { SetValue(PagesSourceProperty, value); } get { return (IUDVPagesPanel)GetValue(PagesSourceProperty); } }
        static private void OnPropertyChanged_PageSource(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is UDVWpfTabItem) ((UDVWpfTabItem)d).OnPageSourceChanged(e); }
        protected virtual void OnPageSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            // Handlers come off the old panel and its current template, so a replaced panel stops
            // driving Update on this item.
            if (e.OldValue is IUDVPagesPanel)
            {
                var oldValue = (IUDVPagesPanel)e.OldValue;
                oldValue.PropertyChanging -= OnPagesSourcePropertyChanging;
                oldValue.PropertyChanged -= OnPagesSourcePropertyChanged;
                if (oldValue.TitleTemplate != null)
                    oldValue.TitleTemplate.PropertyChanged -= OnTitleTemplatePropertyChanged;
            }
            if (e.NewValue is IUDVPagesPanel)
            {
                var newValue = (IUDVPagesPanel)e.NewValue;
                newValue.PropertyChanging += OnPagesSourcePropertyChanging;
                newValue.PropertyChanged += OnPagesSourcePropertyChanged;
                // The template may be null here. A later TitleTemplate change on the panel hooks
                // it through OnPagesSourcePropertyChanged.
                if (newValue.TitleTemplate != null)
                    newValue.TitleTemplate.PropertyChanged += OnTitleTemplatePropertyChanged;
            }

            // Both the look and the header depend on the panel, so both refresh. Update also runs
            // with no panel and then uses the fallback brushes.
            Update();
            UpdateHeader();
        }

        private UDVWpfRoot root;

        /// <summary>
        /// The root supplies the content view for each object that becomes the DataContext.
        /// </summary>
        public UDVWpfTabItem(UDVWpfRoot _root)
        {
            root = _root;
            InitializeComponent();
        }

        /// <summary>
        /// Chooses one of four looks: selected in tab style, selected in another style, unselected
        /// and hovered, or unselected and idle. It then sets padding, applies the template's style,
        /// and for a selected tab-style tab sets the font brush.
        /// </summary>
        public void Update()
        {
            if (IsSelected)
            {
                if (PagesSource?.TitleStyle == UDVPagesTitleStyle.Tab)
                {
                    Background = PagesSource?.SelectedBackground ?? Brushes.White;
                    BorderBrush = PagesSource?.SelectedForeground ?? Brushes.Black;
                    BorderThickness = new Thickness(1);
                    Margin = new Thickness(4, 2, 4, 2);
                }
                else
                {
                    Background = PagesSource?.Background ?? Brushes.White;
                    BorderBrush = PagesSource?.Foreground ?? Brushes.Black;
                    // Each side is 2 except the one matching TitlePlacement, so the border stays
                    // open toward the title. For example, Left gives (0,2,2,2). With no panel
                    // every comparison fails and all four sides are 2.
                    BorderThickness = new Thickness(PagesSource?.TitlePlacement == UDVPagesTitlePlacement.Left ? 0 : 2, PagesSource?.TitlePlacement == UDVPagesTitlePlacement.Top ? 0 : 2, PagesSource?.TitlePlacement == UDVPagesTitlePlacement.Right ? 0 : 2, PagesSource?.TitlePlacement == UDVPagesTitlePlacement.Bottom ? 0 : 2);
                    Margin = new Thickness(0);
                }
            }
            else
            {
                if (IsMouseOver)
                {
                    Background = PagesSource?.MouseOverBackground ?? Brushes.Gray;
                    BorderBrush = PagesSource?.Foreground ?? Brushes.Black;
                }
                else
                {
                    Background = Brushes.Transparent;
                    BorderBrush = PagesSource?.Foreground ?? Brushes.Black;
                }
                // Unselected tabs in tab style keep a 1-unit outline and the 4,2 margin of the
                // selected tab. Other styles show no border.
                if (PagesSource?.TitleStyle == UDVPagesTitleStyle.Tab)
                {
                    BorderThickness = new Thickness(1);
                    Margin = new Thickness(4, 2, 4, 2);
                }
                else
                {
                    BorderThickness = new Thickness(0);
                    Margin = new Thickness(0);
                }
            }
            // Padding comes from the panel's TitleLayout margin when there is one, otherwise it
            // defaults to 4,2,4,2.
            if (PagesSource?.TitleLayout != null)
            {
                var title = PagesSource.TitleLayout;
                Padding = title.Margin;
            }
            else
                Padding = new Thickness(4, 2, 4, 2);
            // This runs after the brushes above, so anything the template sets on the item wins
            // over them. For a selected tab-style tab, Foreground is then set last to
            // SelectedFontBrush.
            PagesSource?.TitleTemplate?.MakeSameStyle(this);
            if (PagesSource?.TitleStyle == UDVPagesTitleStyle.Tab && IsSelected)
            {
                Foreground = PagesSource.SelectedFontBrush;
            }
        }
        /// <summary>
        /// The header is left unchanged unless DataContext is a UDV object and a panel is set.
        /// </summary>
        public void UpdateHeader()
        {
            var obj = DataContext as IUDVObject;
            if (obj == null) return;
            if (PagesSource == null) return;
            Header = PagesSource.GetTitle(obj);
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Selection and hover both feed the branch choice in Update, so either change restyles
            // the tab.
            if (e.Property == IsSelectedProperty || e.Property == IsMouseOverProperty)
            {
                Update();
            }
            else if (e.Property == DataContextProperty)
            {
                // The old object's title listener is removed and the content cleared before the
                // new object is hooked and its view is fetched from root.
                if (e.OldValue is IUDVObject)
                {
                    UDVPagesPanel.RemoveListener((IUDVObject)e.OldValue, OnTitleChanged);
                    Content = null;
                }
                if (e.NewValue is IUDVObject)
                {
                    var obj = (IUDVObject)e.NewValue;
                    UDVPagesPanel.AddListener(obj, OnTitleChanged);
                    Content = root.GetOrCreate(obj);
                }
                UpdateHeader();
            }
        }
        /// <summary>
        /// Runs before the panel swaps its template, while PagesSource.TitleTemplate is still the
        /// outgoing one, so the handler comes off it. OnPagesSourcePropertyChanged then hooks the
        /// incoming one.
        /// </summary>
        private void OnPagesSourcePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "TitleTemplate")
            {
                if (PagesSource?.TitleTemplate != null)
                    PagesSource.TitleTemplate.PropertyChanged -= OnTitleTemplatePropertyChanged;
            }
        }
        private void OnPagesSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only the names listed here trigger a restyle; other panel property changes are
                // ignored.
                case "TitlePlacement":
                case "TitleStyle":
                case "Background":
                case "Foreground":
                case "UnactiveBackground":
                case "MouseOverBackground":
                    Update();
                    break;
                case "TitleTemplate":
                    if (PagesSource?.TitleTemplate != null)
                        PagesSource.TitleTemplate.PropertyChanged += OnTitleTemplatePropertyChanged;
                    Update();
                    break;
            }
        }
        private void OnTitleTemplatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }
        /// <summary>
        /// Registered per object through UDVPagesPanel.AddListener; it refreshes only the header,
        /// not the styling.
        /// </summary>
        private void OnTitleChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateHeader();
        }
    }
}
