/*
 * Edits the manufacturing info lists of CAD routes. The whole route's list feeds the origin group,
 * and the list for the currently selected object feeds the default panel. Setting Core copies its
 * ManuInfos into CommonManus. While the control is visible, it listens to the active editor's
 * selection and rebuilds ObjectManus from the first selected object's route. With several objects
 * selected the shown infos are clones, and Apply writes them into every selected object's route;
 * Reset resets the shown infos in place.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Routes
{
    public partial class CADManufactories : UserControl
    {
        /// <summary>
        /// Registered as "Core". Each change reaches OnCoreChanged through the static callback,
        /// which ignores senders of any other type.
        /// </summary>
        public static readonly DependencyProperty CoreProprety = DependencyProperty.Register("Core", typeof(ICADRoute), typeof(CADManufactories), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        public CADManufactories()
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
            if (d is CADManufactories) ((CADManufactories)d).OnCoreChanged(e);
        }
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // ToList builds a new list object, so the CommonManus callback runs and refreshes the
            // origin group. A null route or null ManuInfos gives null, which leaves the origin
            // group unbound.
            var _mis = Core?.ManuInfos?.ToList();
            CommonManus = _mis;
        }


        public static readonly DependencyProperty CommonManusProprety = DependencyProperty.Register("CommonManus", typeof(IList<ICADRouteManuInfo>), typeof(CADManufactories), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_CommonManus)));
        public IList<ICADRouteManuInfo> CommonManus
        {
            get { return (IList<ICADRouteManuInfo>)GetValue(CommonManusProprety); }
            set { SetValue(CommonManusProprety, value); }
        }
        static void OnPropertyChanged_CommonManus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADManufactories) ((CADManufactories)d).OnCommonManusChanged(e);
        }
        protected void OnCommonManusChanged(DependencyPropertyChangedEventArgs e)
        {
            // Cleared first so that a list without an origin entry leaves the group unbound. If
            // several entries are origin infos, the last one in the list wins.
            GB_Origin.DataContext = null;
            if (CommonManus == null) return;

            foreach (var _mi in CommonManus)
            {
                if (_mi is ICADRouteManuInfoOrigin) GB_Origin.DataContext = _mi;
            }
        }



        public static readonly DependencyProperty ObjectManusProprety = DependencyProperty.Register("ObjectManus", typeof(IList<ICADRouteManuInfo>), typeof(CADManufactories), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ObjectManus)));
        public IList<ICADRouteManuInfo> ObjectManus
        {
            get { return (IList<ICADRouteManuInfo>)GetValue(ObjectManusProprety); }
            set { SetValue(ObjectManusProprety, value); }
        }
        static void OnPropertyChanged_ObjectManus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADManufactories) ((CADManufactories)d).OnObjectManusChanged(e);
        }
        protected void OnObjectManusChanged(DependencyPropertyChangedEventArgs e)
        {
            // Cleared first, as in OnCommonManusChanged, and the last default info in the list
            // wins. Apply is shown only for a multi-selection: with 3 objects selected it is
            // visible, with 1 it is collapsed.
            SP_Default.DataContext = null;
            BN_Reset.Visibility = Visibility.Visible;
            BN_Apply.Visibility = App.CADEditor.ActivedItem.Select.Count > 1 ? Visibility.Visible : Visibility.Collapsed;

            if (ObjectManus == null) return;

            foreach (var _mi in ObjectManus)
            {
                if (_mi is ICADRouteManuInfoDefault) SP_Default.DataContext = _mi;
            }
        }



        /// <summary>
        /// Subscribes to the selection only while shown. A false-to-true IsVisible change adds the
        /// handler and the reverse change removes it, so a hidden instance does not rebuild
        /// ObjectManus.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsVisibleProperty)
            {
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                {
                    if (App.CADEditor != null)
                    {
                        App.CADEditor.ActivedItem.Select.CollectionChanged += OnSelectionChanged;
                    }
                }
                else
                {
                    if (App.CADEditor != null)
                    {
                        App.CADEditor.ActivedItem.Select.CollectionChanged -= OnSelectionChanged;
                    }
                }
            }
        }



        /// <summary>
        /// Rebuilds ObjectManus from the selection. No selection gives an empty list, and one
        /// object gives its route's live infos in a new list. Several objects give clones of the
        /// first selected object's infos, so edits stay off every route until Apply. A missing Core
        /// or route yields null.
        /// </summary>
        void OnSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var cadeditor = App.CADEditor.ActivedItem;
            if (cadeditor.Select.Count == 0)
            {
                ObjectManus = new List<ICADRouteManuInfo>();
            }
            else if (cadeditor.Select.Count == 1)
            {
                ObjectManus = Core?.GetRouteFromObject(cadeditor.Select[0])?.ManuInfos?.ToList();
            }
            else
            {
                ObjectManus = Core?.GetRouteFromObject(cadeditor.Select[0])?.ManuInfos?.Select(_mi => _mi.Clone())?.ToList();
            }
        }


        /// <summary>
        /// Resets each shown info in place. With one object selected, these are that route's own
        /// info objects.
        /// </summary>
        void BN_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (ObjectManus == null) return;

            foreach (var _mi in ObjectManus) _mi.Reset();
        }
        void BN_Apply_Click(object sender, RoutedEventArgs e)
        {
            var core = Core;
            if (core == null) return;

            var editor = App.CADEditor.ActivedItem;
            if (editor == null) return;

            var mns = ObjectManus;
            if (mns == null) return;

            // Every selected route has its ManuInfos cleared and refilled with the same instances
            // from ObjectManus, so after Apply those routes share one set of info objects. Objects
            // without a route are skipped.
            for (int i = 0; i < editor.Select.Count; i++)
            {
                var _obj = editor.Select[i];

                var _ro = core.GetRouteFromObject(_obj);
                if (_ro == null) continue;

                _ro.ManuInfos.Clear();
                foreach (var _mi in mns) _ro.ManuInfos.Add(_mi);
            }
        }



        void BN_ActionManage_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is shown only when the active item is a CADEditor.
            if (!(App.CADEditor.ActivedItem is CADEditor editor)) return;

            editor.ShowManuActionManageDialog();
        }
    }
}
