/*
 * Shows a route as a virtualized list and turns clicks on its rows into selection changes in the
 * active CAD editor. Setting Core moves the collection-changed handler from the old route to the
 * new one and builds a fresh item provider. Any later change to the route rebuilds the provider
 * again. Rows call IvMouseDown, which uses the stored focus object as the anchor for Shift range
 * selection.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.UI.VirStacks;

namespace Draverio.View.CAD.Routes
{
    public partial class CADRoutePanel : UserControl
    {
        public static readonly DependencyProperty CoreProprety = DependencyProperty.Register("Core", typeof(ICADRoute), typeof(CADRoutePanel), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        public CADRoutePanel()
        {
            InitializeComponent();
        }

        public ICADRoute Core
        {
            get { return (ICADRoute)GetValue(CoreProprety); }
            set { SetValue(CoreProprety, value); }
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADRoutePanel) ((CADRoutePanel)d).OnCoreChanged(e);
        }
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old route stops it from rebuilding this panel's list after it has been
            // replaced.
            if (e.OldValue is ICADRoute) ((ICADRoute)e.OldValue).CollectionChanged -= OnRouteCollectionChanged;
            if (e.NewValue is ICADRoute) ((ICADRoute)e.NewValue).CollectionChanged += OnRouteCollectionChanged;
            // The anchor belonged to the old route, so it is cleared.
            focusobject = null;
            if (Core != null) UI_List.ItemProvider = new CADRouteItemViewProvider(Core);
        }
        void OnRouteCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The whole provider is replaced rather than the change being reported, so the list
            // gets a provider built over the route as it now stands.
            if (Core != null) UI_List.ItemProvider = new CADRouteItemViewProvider(Core);
        }

        ICADRoutedObject focusobject;
        internal void IvMouseDown(ICADRoutedObject obj, System.Windows.Input.MouseButtonEventArgs e)
        {
            var root = Core;
            if (root == null) return;

            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                // With no anchor yet, the clicked row becomes the anchor, so a first Shift-click
                // selects just that row.
                if (focusobject == null) focusobject = obj;
                switch (System.Windows.Input.Keyboard.Modifiers)
                {
                    case System.Windows.Input.ModifierKeys.None:
                        focusobject = obj;
                        App.CADEditor.ActivedItem?.Select?.Clear();
                        App.CADEditor.ActivedItem?.Select?.Add(obj.Object);
                        break;
                    case System.Windows.Input.ModifierKeys.Shift:
                        // IDs serve as indexes into the route. For example, anchor ID 2 and a
                        // click on ID 5 select the objects of root[2] through root[5], four in
                        // all, and the anchor stays at 2.
                        var _srt = Math.Min(obj.ID, focusobject.ID);
                        var _end = Math.Max(obj.ID, focusobject.ID);
                        App.CADEditor.ActivedItem?.Select?.Clear();
                        for (int i = _srt; i <= _end; i++) App.CADEditor.ActivedItem?.Select?.Add(root[i].Object);
                        break;
                    case System.Windows.Input.ModifierKeys.Control:
                        focusobject = obj;
                        App.CADEditor.ActivedItem?.Select?.Add(obj.Object);
                        break;
                    // Alt clicks change nothing. Other combinations, such as Shift with Control,
                    // match no case and are ignored as well.
                    case System.Windows.Input.ModifierKeys.Alt:
                    case System.Windows.Input.ModifierKeys.Alt | System.Windows.Input.ModifierKeys.Control:
                        break;
                }
            }
        }



    }
}
