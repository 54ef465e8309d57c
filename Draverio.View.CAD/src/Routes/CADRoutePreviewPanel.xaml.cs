/*
 * Shows the route preview settings for whatever is selected in the active CAD editor. While the
 * panel is visible, it listens to that editor's selection. One selected object shows that object's
 * preview, which is created on first use and stored on the object. Several selected objects show
 * the bulk panel, and an empty selection hides both. The four buttons set direction inversion or
 * direction locking on every selected object, creating previews as needed.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.Routes;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Routes
{
    /// <summary>
    /// CADRoutePreviewPanel.xaml 的交互逻辑
    /// </summary>
    public partial class CADRoutePreviewPanel : UserControl
    {
        public CADRoutePreviewPanel() => InitializeComponent();

        public static readonly DependencyProperty PreviewObjectProprety
            = DependencyProperty.Register("PreviewObject", typeof(ICADRoutePreviewObject), typeof(CADRoutePreviewPanel),
                new PropertyMetadata(null, OnPropertyChanged_PreviewObject));
        public ICADRoutePreviewObject PreviewObject
        {
            get => (ICADRoutePreviewObject)GetValue(PreviewObjectProprety);
            set => SetValue(PreviewObjectProprety, value);
        }
        static void OnPropertyChanged_PreviewObject(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADRoutePreviewPanel)
                ((CADRoutePreviewPanel)d).OnPreviewObjectChanged(e);
        }
        protected void OnPreviewObjectChanged(DependencyPropertyChangedEventArgs e) { }

        private ICADSelect subscribedSelect;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Subscribes to the active editor's selection while visible and unsubscribes when
            // hidden. The selection subscribed to is kept, so the remove hits it even after
            // another editor has become active.
            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    if (App.CADEditor.ActivedItem != null)
                    {
                        if (subscribedSelect != null)
                            subscribedSelect.CollectionChanged -= OnSelectionChanged;
                        subscribedSelect = App.CADEditor.ActivedItem.Select;
                        subscribedSelect.CollectionChanged += OnSelectionChanged;
                    }
                }
                else
                {
                    if (subscribedSelect != null)
                        subscribedSelect.CollectionChanged -= OnSelectionChanged;
                    subscribedSelect = null;
                }
                // A Reset notification refreshes the panel at once, both when it is shown and when
                // it is hidden. The handler reads the active editor itself, so the sender passed
                // here is not used.
                OnSelectionChanged(App.CADEditor?.ActivedItem?.Select, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            }
        }
        /// <summary>
        /// Ignores the sender and the event details and re-reads the active editor's selection each
        /// time. With no active editor it returns early, leaving the panel as it was.
        /// </summary>
        private void OnSelectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ICADEditor cad = App.CADEditor.ActivedItem;
            if (cad == null)
                return;
            ICADSelect ics = cad.Select;
            if (ics.Count == 0)
            {
                PreviewObject = null;
                SP_Single.Visibility = Visibility.Collapsed;
                SP_Multiply.Visibility = Visibility.Collapsed;
            }
            else if (ics.Count == 1)
            {
                ICADObject o = ics[0];
                if (o.RoutePreview == null)
                    o.RoutePreview = new CADRoutePreviewObject(o);
                PreviewObject = o.RoutePreview;
                SP_Single.Visibility = Visibility.Visible;
                SP_Multiply.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Several selected objects have no single preview; the bulk panel's buttons act on
                // all of them instead.
                PreviewObject = null;
                SP_Single.Visibility = Visibility.Collapsed;
                SP_Multiply.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sets Invert to false on every selected object, first giving each a preview if it has
        /// none; an empty selection does nothing. The three handlers below do the same with Invert
        /// true, LockDirection false and LockDirection true.
        /// </summary>
        private void BN_UniPos_Click(object sender, RoutedEventArgs e)
        {
            ICADEditor cad = App.CADEditor.ActivedItem;
            if (cad == null)
                return;
            ICADSelect ics = cad.Select;
            for (int i = 0; i < ics.Count; i++)
            {
                ICADObject o = ics[i];
                if (o.RoutePreview == null)
                    o.RoutePreview = new CADRoutePreviewObject(o);
                o.RoutePreview.Invert = false;
            }
        }
        private void BN_UniNeg_Click(object sender, RoutedEventArgs e)
        {
            ICADEditor cad = App.CADEditor.ActivedItem;
            if (cad == null)
                return;
            ICADSelect ics = cad.Select;
            for (int i = 0; i < ics.Count; i++)
            {
                ICADObject o = ics[i];
                if (o.RoutePreview == null)
                    o.RoutePreview = new CADRoutePreviewObject(o);
                o.RoutePreview.Invert = true;
            }
        }
        private void BN_UniUnlock_Click(object sender, RoutedEventArgs e)
        {
            ICADEditor cad = App.CADEditor.ActivedItem;
            if (cad == null)
                return;
            ICADSelect ics = cad.Select;
            for (int i = 0; i < ics.Count; i++)
            {
                ICADObject o = ics[i];
                if (o.RoutePreview == null)
                    o.RoutePreview = new CADRoutePreviewObject(o);
                o.RoutePreview.LockDirection = false;
            }
        }
        private void BN_UniLock_Click(object sender, RoutedEventArgs e)
        {
            ICADEditor cad = App.CADEditor.ActivedItem;
            if (cad == null)
                return;
            ICADSelect ics = cad.Select;
            for (int i = 0; i < ics.Count; i++)
            {
                ICADObject o = ics[i];
                if (o.RoutePreview == null)
                    o.RoutePreview = new CADRoutePreviewObject(o);
                o.RoutePreview.LockDirection = true;
            }
        }
    }
}
