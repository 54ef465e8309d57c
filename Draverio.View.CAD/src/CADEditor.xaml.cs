/*
 * A WPF control that edits a CAD document on a GL canvas. It mirrors the objects of the current
 * Core and Layer into shared GL spirits, hooks handlers on each leaf object, and keeps two
 * red-black trees of start and end coordinates for snapping. Mouse, keyboard and command input
 * drive editing, selection and routing according to GlobalMode and the IsRoute flags. Setting Core
 * or Layer rebuilds the drawings, the event hooks and the align trees together. After that,
 * collection and property events from Core, its sequences and its leaf objects keep the three in
 * step one object at a time. Route changes rebuild the dashed virtual lines and the route arrows,
 * and routes can be exported through save-file dialogs.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Collection;
using Draverio.Common.MessageBoxs;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Threading.Tasks;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Shapes;
using Draverio.Core.CAD.Routes;
using Draverio.Core.CAD.GCodes;
using Draverio.Core.CAD.IO.Csvs;
using Draverio.Core.CAD.IO.Ssds;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.UI;
using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.Shapes;
using Draverio.GL.Spirits;
using Draverio.View.CAD.Editing;
using Draverio.View.CAD.Editing.Steps;
using Draverio.View.CAD.Routes;
using Draverio.View.CAD.Dialogs;
using Microsoft.Win32;

namespace Draverio.View.CAD
{
    public partial class CADEditor : UserControl, ICADEditor
    {
        /// <summary>
        /// Maps each CAD object drawn in the current layer to the wrapper that places its points
        /// inside a GL spirit. CAD2GLAdd fills it, CAD2GLRemove and CAD2GLReset empty it, and
        /// HitFull walks its values. Only objects that pass the layer filter get an entry, so a
        /// missing key also means "not drawn here".
        /// </summary>
        private Dictionary<ICADObject, CADObject2GLSpirit> cad2glsps;
        /// <summary>
        /// For each shared GL spirit, lists the wrappers drawn into it. The order must match
        /// ascending TargetIndex, because DivideSearch bisects this list. When a list becomes
        /// empty, CAD2GLRemove drops the key and disposes the spirit.
        /// </summary>
        private Dictionary<GLSpirit, List<CADObject2GLSpirit>> glspshareds;
        /// <summary>
        /// Buckets wrappers by their spirit's MemoryOccupied. Because the dictionary is sorted, its
        /// first entry is the least-filled spirit that CAD2GLAdd tries to pack into. Within this
        /// class, entries are added only by IvDataCountChanged and removed by IvDataCountChanging,
        /// and CAD2GLReset clears them.
        /// </summary>
        private SortedDictionary<Int32, List<CADObject2GLSpirit>> glspminstoreds;
        /// <summary>
        /// Snapping tree for the X axis. Each leaf object's start and end point are stored as their
        /// own key and value. AlignX_Get looks up the nearest neighbours below and above a
        /// coordinate in it.
        /// </summary>
        private Draverio.Common.Collection.RBTree<CADAlignPoint, CADAlignPoint> alignxs;
        /// <summary>
        /// Snapping tree for the Y axis. Its keys are built with the third CADAlignPoint argument
        /// set to true, where the X tree passes false. The Y and X trees are otherwise handled in
        /// the same way.
        /// </summary>
        private Draverio.Common.Collection.RBTree<CADAlignPoint, CADAlignPoint> alignys;
        /// <summary>
        /// Draws arrows for the current route's items. ResetRouteArrow refills it entirely, and
        /// OnRouteCollectionChanged adds or removes items incrementally.
        /// </summary>
        private CADArrow2GLSpirit<ICADRoutedObject> route2glsp;
        /// <summary>
        /// A separate spirit that holds only the route's virtual lines. It is added to the panel's
        /// Children rather than to GL layer 0, so CAD2GLReset never clears or disposes it.
        /// </summary>
        private GLVAOVBOSpirit dashsp;
        /// <summary>
        /// Wrappers that place each virtual route line into dashsp. They are created with the
        /// virtual flag set, so IvDataCountChanging and IvDataCountChanged ignore them, and
        /// ResetRouteDash releases them without disposing dashsp.
        /// </summary>
        private List<CADObject2GLSpirit> dash2glsps;
        /// <summary>
        /// The box-selection rectangle. OnGlobalModeChanged shows it only in Select mode, and
        /// StartSelecting sets its start point from MousePoint.
        /// </summary>
        internal CADSelectingRect selectingrect;
        /// <summary>
        /// The fine background grid has 50 by 50 cells of 50 units. The coarse grid below has 10 by
        /// 10 cells of 250 units, so both span 2500 units on each side, and each coarse cell covers
        /// five fine cells.
        /// </summary>
        private CADGrid grid0;
        private CADGrid grid1;
        private CADXY cadxy;
        /// <summary>
        /// Holds the current editing Step. Mouse-down calls Decide on it in the drawing modes, and
        /// the cancel methods set it to null. The members from here to select are internal so that
        /// editor helpers and steps can reach them.
        /// </summary>
        internal CADEditing editing;
        internal CADCursor cursor;
        /// <summary>
        /// Tracks the object under the mouse. It is updated on every mouse enter and move, and
        /// cleared on leave or when CAD2GLRemove removes the hovered object or its sequence.
        /// </summary>
        internal CADMouseHit mousehit;
        /// <summary>
        /// Tracks the mouse action under the pointer. In Normal mode a click starts this action
        /// before any object is selected.
        /// </summary>
        internal CADMouseActionHit mouseactionhit;
        internal CADSelect select;
        /// <summary>
        /// The dialogs are created once in InitializeDialogs and reused each time they are opened
        /// with App.MW.DialogEnter.
        /// </summary>
        private CADStartPointSelectDialog selectp0dialog;
        private CADManuActionManageDialog mamdialog;
        private CADExistedRouteDialog existedroutedialog;
        private CADCsvExportDialog csvexportdialog;
        private CADLayerManageDialog layermanidialog;
        private CADFormulaInputDialog formuladialog;

        /// <summary>
        /// The order of calls matters. InitializeComponent creates UI_CADPanel, which Initialize
        /// uses. UpdateCursor needs the cursor helper that Initialize creates, so it runs last.
        /// </summary>
        public CADEditor()
        {
            InitializeComponent();
            Initialize();
            InitializeCommands();
            InitializeDialogs();
            UpdateCursor();
        }

        /*******************************************
        * 属性
        * *********************/

        public static readonly PenF HintPen = new PenF(1f, System.Windows.Media.Color.FromArgb(64, 169, 169, 169), null);
        /// <summary>
        /// Pens whose last argument is the Byte array {1, 1} are the dashed variants of the pen
        /// with the same colour; the others pass null. The first argument is 1 for most pens and 2
        /// for XYPen, HitPen and SelectPen.
        /// </summary>
        public static readonly PenF BluePen = new PenF(1f, System.Windows.Media.Color.FromArgb(255, 23, 95, 220), null);
        public static readonly PenF RedPen = new PenF(1f, System.Windows.Media.Colors.Red, null);
        public static readonly PenF DarkPen = new PenF(1f, System.Windows.Media.Color.FromArgb(255, 96, 96, 96), null);
        public static readonly PenF GreenPen = new PenF(1f, System.Windows.Media.Colors.Green, null);
        public static readonly PenF GreenDashPen = new PenF(1f, System.Windows.Media.Colors.Green, new Byte[] { 1, 1 });
        public static readonly PenF ActivePen = new PenF(1f, System.Windows.Media.Colors.Orange, null);
        public static readonly PenF ActiveDashPen = new PenF(1f, System.Windows.Media.Colors.Orange, new Byte[] { 1, 1 });
        public static readonly PenF SelectedPen = new PenF(1f, System.Windows.Media.Color.FromArgb(255, 45, 107, 182), null);
        public static readonly PenF SelectedDashPen = new PenF(1f, System.Windows.Media.Color.FromArgb(255, 45, 107, 182), new Byte[] { 1, 1 });
        public static readonly PenF WhitePen = new PenF(1f, System.Windows.Media.Colors.White, null);
        public static readonly PenF WhiteDashPen = new PenF(1f, System.Windows.Media.Color.FromArgb(128, 255, 255, 255), new Byte[] { 1, 1 });
        public static readonly PenF DisablePen = new PenF(1f, System.Windows.Media.Color.FromArgb(255, 160, 160, 160), null);
        public static readonly PenF GridPen0 = new PenF(1f, System.Windows.Media.Color.FromArgb(32, 64, 64, 64), null);
        public static readonly PenF GridPen1 = new PenF(1f, System.Windows.Media.Color.FromArgb(32, 128, 128, 128), null);
        public static readonly PenF ArrowPen = new PenF(1f, System.Windows.Media.Color.FromArgb(255, 255, 200, 200), null);
        public static readonly PenF XYPen = new PenF(2f, System.Windows.Media.Color.FromArgb(255, 255, 200, 200), null);
        public static readonly PenF EditingPen = new PenF(1f, System.Windows.Media.Color.FromArgb(128, 255, 255, 128), null);
        public static readonly PenF EditingNormalizePen = new PenF(1f, System.Windows.Media.Colors.Green, null);
        public static readonly PenF EditingNormalizeDashPen = new PenF(1f, System.Windows.Media.Colors.Green, new Byte[] { 1, 1 });
        public static readonly PenF AuxPen0 = new PenF(1f, System.Windows.Media.Color.FromArgb(128, 192, 255, 192), new Byte[] { 1, 1 });
        public static readonly PenF AuxPen1 = new PenF(1f, System.Windows.Media.Color.FromArgb(128, 192, 192, 192), new Byte[] { 1, 1 });
        public static readonly PenF HitPen = new PenF(2f, System.Windows.Media.Color.FromArgb(255, 128, 255, 128), null);
        public static readonly PenF SelectPen = new PenF(2f, System.Windows.Media.Color.FromArgb(255, 255, 128, 128), null);
        public static readonly PenF SelectingRectPen = new PenF(1f, System.Windows.Media.Color.FromArgb(128, 255, 255, 255), new Byte[] { 1, 1 });
        public static readonly PenF SelectingRectFullPen = new PenF(1f, System.Windows.Media.Color.FromArgb(128, 255, 255, 255), null);
        /// <summary>
        /// Colour constants for the editor helpers. Alpha values below 255, such as 32 in
        /// GreenOpacityColor and BlueOpacityColor, make translucent fills.
        /// </summary>
        public static readonly System.Windows.Media.Color MousePointColor = System.Windows.Media.Color.FromArgb(255, 160, 160, 160);
        public static readonly System.Windows.Media.Color MousePointHitColor = System.Windows.Media.Color.FromArgb(255, 128, 255, 128);
        public static readonly System.Windows.Media.Color SelectingRectColor = System.Windows.Media.Color.FromArgb(255, 16, 108, 24);
        public static readonly System.Windows.Media.Color SelectingRectFullColor = System.Windows.Media.Color.FromArgb(255, 16, 24, 108);
        public static readonly System.Windows.Media.Color NormalColor = System.Windows.Media.Color.FromArgb(255, 239, 235, 239);
        public static readonly System.Windows.Media.Color BlueColor = System.Windows.Media.Color.FromArgb(255, 23, 95, 220);
        public static readonly System.Windows.Media.Color SelectedColor = System.Windows.Media.Color.FromArgb(255, 45, 107, 182);
        public static readonly System.Windows.Media.Color ActiveColor = System.Windows.Media.Colors.DarkOrange;
        public static readonly System.Windows.Media.Color SelectedPointColor = System.Windows.Media.Colors.Red;
        public static readonly System.Windows.Media.Color GreenOpacityColor = System.Windows.Media.Color.FromArgb(32, 0, 185, 8);
        public static readonly System.Windows.Media.Color BlueOpacityColor = System.Windows.Media.Color.FromArgb(32, 0, 120, 215);
        public static readonly System.Windows.Media.Color RotateColor = System.Windows.Media.Color.FromArgb(255, 1, 79, 191);
        public static readonly System.Windows.Media.Color DisableColor = System.Windows.Media.Color.FromArgb(255, 160, 160, 160);

        /// <summary>
        /// The most data that the packing in CAD2GLAdd lets one shared GL spirit hold, measured in
        /// GetMemoryOccupiedCount units.
        /// </summary>
        public static readonly Int32 GLSpirit_MaxCapacity = 10000;

        /// <summary>
        /// Exposes the internal CADSelect through the interface type, so outside code can read the
        /// selection. The field stays reachable only inside the assembly.
        /// </summary>
        public ICADSelect Select
        {
            get { return this.select; }
        }

        /// <summary>
        /// Forwards to mousehit. The value is null when the pointer is off the canvas, over empty
        /// space, or over an object that has just been removed.
        /// </summary>
        public ICADObject HitObject
        {
            get { return this.mousehit.HitObject; }
        }

        /// <summary>
        /// Default null. Each change, including one to null, runs OnCoreChanged through the static
        /// callback below.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CoreProperty = System.Windows.DependencyProperty.Register("Core", typeof(Core.CAD.CAD), typeof(CADEditor), new System.Windows.PropertyMetadata(null, new System.Windows.PropertyChangedCallback(CADEditor.OnPropertyChanged_Core)));

        public Core.CAD.CAD Core
        {
            get { return ((Core.CAD.CAD)(this.GetValue(CADEditor.CoreProperty))); }
            set { this.SetValue(CADEditor.CoreProperty, value); }
        }

        /// <summary>
        /// The setter uses an as-cast. Any ICAD that is not a Core.CAD.CAD therefore becomes null,
        /// which detaches the current document.
        /// </summary>
        ICAD ICADEditor.Core
        {
            get { return (this.Core); }
            set { this.Core = (value as Core.CAD.CAD); }
        }

        /// <summary>
        /// The static callback pattern repeats for every dependency property in this class. It
        /// checks the type of d and forwards the change arguments to the instance's virtual
        /// handler.
        /// </summary>
        private static void OnPropertyChanged_Core(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((d is CADEditor))
            {
                (d as CADEditor).OnCoreChanged(e);
            }
        }

        /************************************
        * 方法 - Core
        * **********************/

        protected virtual void OnCoreChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Handlers are unhooked from the old Core, and its objects are removed from tracking,
            // before the new Core is attached. This stops the old document from driving this
            // editor.
            if (e.OldValue is Core.CAD.CAD)
            {
                Core.CAD.CAD tg = (Core.CAD.CAD)e.OldValue;
                tg.ObjectsChanged -= this.OnCoreObjectsChanged;
                tg.LayersChanged -= this.OnCoreLayersChanged;
                tg.LayerAttached -= this.OnLayerAttached;
                // Clears the old document's link back to this editor's layer before the editor
                // moves to a new document.
                tg.LayerOnEditor = null;
                // Only event hooks and align entries are removed per object here. Drawings are
                // dropped wholesale by CAD2GLReset below. Removal is not filtered by layer, so
                // objects on every layer are visited.
                foreach (ICADObject obj in tg.Objects)
                {
                    this.Event_Remove(obj);
                    this.AlignX_Remove(obj);
                    this.AlignY_Remove(obj);
                }
            }
            if (e.NewValue is Core.CAD.CAD)
            {
                Core.CAD.CAD ss = (Core.CAD.CAD)e.NewValue;
                // A layer from the new document is picked, or the current one is kept if it
                // belongs to it. This happens before LayerOnEditor is assigned, so Core receives
                // the final layer.
                if ((this.Layer == null) || (!(ss.Layers.Contains(this.Layer))))
                {
                    // If the new document has no layers, Layer becomes null, and every object is
                    // then shown. Assigning Layer here runs OnLayerChanged at once. Because Core
                    // already holds the new value inside this callback, that rebuild already works
                    // on the new document, and the rebuild below runs again.
                    this.Layer = ss.Layers.FirstOrDefault() as CADLayer;
                }
                ss.ObjectsChanged += this.OnCoreObjectsChanged;
                ss.LayersChanged += this.OnCoreLayersChanged;
                ss.LayerAttached += this.OnLayerAttached;
                ss.LayerOnEditor = this.Layer;
            }
            // Drawing, events and align trees are all rebuilt, and the view is refitted, for the
            // new Core or for none.
            this.CAD2GLReset();
            this.Event_Reset();
            this.AlignX_Reset();
            this.AlignY_Reset();
            // Only a Core change refits the view to the objects. A Layer change rebuilds content
            // but keeps the current viewport and zoom limits.
            this.Viewport_Reset();
        }

        public static readonly System.Windows.DependencyProperty LayerProperty = System.Windows.DependencyProperty.Register("Layer", typeof(Core.CAD.CADLayer), typeof(CADEditor), new System.Windows.PropertyMetadata(null, new System.Windows.PropertyChangedCallback(CADEditor.OnPropertyChanged_Layer)));

        public Core.CAD.CADLayer Layer
        {
            get { return ((Core.CAD.CADLayer)(this.GetValue(CADEditor.LayerProperty))); }
            set { this.SetValue(CADEditor.LayerProperty, value); }
        }

        ICADLayer ICADEditor.Layer
        {
            get { return (this.Layer); }
            set { this.Layer = (value as Core.CAD.CADLayer); }
        }

        private static void OnPropertyChanged_Layer(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((d is CADEditor))
            {
                (d as CADEditor).OnLayerChanged(e);
            }
        }

        /***************************
        * 方法 - Layer
        * *******************/

        protected virtual void OnLayerChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Core is told about the layer first, so Core's own view of the active layer matches
            // before the trackers are rebuilt.
            if (this.Core != null)
            {
                this.Core.LayerOnEditor = this.Layer;
            }
            // Changing layer rebuilds everything, because each tracker filters by Layer when
            // objects are added.
            this.CAD2GLReset();
            this.Event_Reset();
            this.AlignX_Reset();
            this.AlignY_Reset();
        }

        public static readonly System.Windows.DependencyProperty RouteProperty = System.Windows.DependencyProperty.Register("Route", typeof(Core.CAD.Routes.CADRoute), typeof(CADEditor), new System.Windows.PropertyMetadata(null, new System.Windows.PropertyChangedCallback(CADEditor.OnPropertyChanged_Route)));

        public Core.CAD.Routes.CADRoute Route
        {
            get { return ((Core.CAD.Routes.CADRoute)(this.GetValue(CADEditor.RouteProperty))); }
            set { this.SetValue(CADEditor.RouteProperty, value); }
        }
        ICADRoute ICADEditor.Route
        {
            get { return (this.Route); }
            set { this.Route = (value as Core.CAD.Routes.CADRoute); }
        }

        private static void OnPropertyChanged_Route(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((d is CADEditor))
            {
                (d as CADEditor).OnRouteChanged(e);
            }
        }

        /*********************************
        * 方法 - Route
        * ********************/

        protected virtual void OnRouteChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Handlers are swapped from the old route to the new one. This way only the current
            // route's Completed flag and item changes reach this editor.
            if (e.OldValue is Core.CAD.Routes.CADRoute)
            {
                Core.CAD.Routes.CADRoute tg = (Core.CAD.Routes.CADRoute)e.OldValue;
                tg.PropertyChanged -= this.OnRoutePropertyChanged;
                tg.CollectionChanged -= this.OnRouteCollectionChanged;
            }
            if (e.NewValue is Core.CAD.Routes.CADRoute)
            {
                Core.CAD.Routes.CADRoute ss = (Core.CAD.Routes.CADRoute)e.NewValue;
                ss.PropertyChanged += this.OnRoutePropertyChanged;
                ss.CollectionChanged += this.OnRouteCollectionChanged;
            }
            // Both route visuals are rebuilt from scratch for the new route, or cleared when it is
            // null. The panel visibility is then recomputed because it depends on Route and on
            // Route.Completed.
            this.ResetRouteDash();
            this.ResetRouteArrow();
            this.UpdatePanelVisible();
        }

        /// <summary>
        /// Default false. Route mode decides which side panel is shown and how mouse clicks and
        /// Escape are read.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsRouteModeProperty = System.Windows.DependencyProperty.Register("IsRouteMode", typeof(bool), typeof(CADEditor), new System.Windows.PropertyMetadata(false, new System.Windows.PropertyChangedCallback(CADEditor.OnPropertyChanged_IsRouteMode)));

        public bool IsRouteMode
        {
            get { return ((bool)(this.GetValue(CADEditor.IsRouteModeProperty))); }
            set { this.SetValue(CADEditor.IsRouteModeProperty, value); }
        }

        private static void OnPropertyChanged_IsRouteMode(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((d is CADEditor))
            {
                (d as CADEditor).OnIsRouteModeChanged(e);
            }
        }
        public event System.Windows.DependencyPropertyChangedEventHandler IsRouteModeChanged;

        /************************************
        * 方法 - IsRouteMode
        * *******************/

        protected virtual void OnIsRouteModeChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Leaving route mode also turns off both route submodes.
            if (this.IsRouteMode != true) {
                // Each assignment runs its own change callback and raises its own event.
                // Subscribers therefore see the submodes turn off before IsRouteModeChanged fires
                // below.
                this.IsRouteSelectingMode = false;
                this.IsRouteHandleMode = false;
            }
            this.UpdatePanelVisible();
            this.IsRouteModeChanged?.Invoke(this, e);
        }

        public static readonly System.Windows.DependencyProperty IsRouteSelectingModeProperty = System.Windows.DependencyProperty.Register("IsRouteSelectingMode", typeof(bool), typeof(CADEditor), new System.Windows.PropertyMetadata(false, new System.Windows.PropertyChangedCallback(CADEditor.OnPropertyChanged_IsRouteSelectingMode)));

        public bool IsRouteSelectingMode
        {
            get { return ((bool)(this.GetValue(CADEditor.IsRouteSelectingModeProperty))); }
            set { this.SetValue(CADEditor.IsRouteSelectingModeProperty, value); }
        }

        private static void OnPropertyChanged_IsRouteSelectingMode(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((d is CADEditor))
            {
                (d as CADEditor).OnIsRouteSelectingModeChanged(e);
            }
        }
        public event System.Windows.DependencyPropertyChangedEventHandler IsRouteSelectingModeChanged;

        /********************************
        * 方法 - IsRouteSelectingMode
        * *************************/

        protected virtual void OnIsRouteSelectingModeChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The selecting and handling submodes are exclusive. Turning one on turns the other
            // off.
            if (this.IsRouteSelectingMode == true) {
                // No endless loop is possible. Setting IsRouteHandleMode to false runs
                // OnIsRouteHandleModeChanged, which acts only when its flag becomes true. For
                // example, selecting turns on, then handle turns off, and the handle callback just
                // raises its event.
                this.IsRouteHandleMode = false;
            }
            this.IsRouteSelectingModeChanged?.Invoke(this, e);
        }

        public static readonly System.Windows.DependencyProperty IsRouteHandleModeProperty = System.Windows.DependencyProperty.Register("IsRouteHandleMode", typeof(bool), typeof(CADEditor), new System.Windows.PropertyMetadata(false, new System.Windows.PropertyChangedCallback(CADEditor.OnPropertyChanged_IsRouteHandleMode)));

        public bool IsRouteHandleMode
        {
            get { return ((bool)(this.GetValue(CADEditor.IsRouteHandleModeProperty))); }
            set { this.SetValue(CADEditor.IsRouteHandleModeProperty, value); }
        }

        private static void OnPropertyChanged_IsRouteHandleMode(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((d is CADEditor))
            {
                (d as CADEditor).OnIsRouteHandleModeChanged(e);
            }
        }
        public event System.Windows.DependencyPropertyChangedEventHandler IsRouteHandleModeChanged;

        /********************************
        * 方法 - IsRouteHandleMode
        * *******************/

        protected virtual void OnIsRouteHandleModeChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Mirrors the selecting-mode handler: turning on handle mode clears selecting mode,
            // whose callback then does nothing more because its flag is false.
            if (this.IsRouteHandleMode == true) {
                this.IsRouteSelectingMode = false;
            }
            this.IsRouteHandleModeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Defaults to Normal. GlobalMode is independent of the IsRoute flags, so callers such as
        /// CancelEditing keep the two consistent.
        /// </summary>
        public static readonly System.Windows.DependencyProperty GlobalModeProperty = System.Windows.DependencyProperty.Register("GlobalMode", typeof(CADGlobalMode), typeof(CADEditor), new System.Windows.PropertyMetadata(CADGlobalMode.Normal, new System.Windows.PropertyChangedCallback(CADEditor.OnPropertyChanged_GlobalMode)));

        public Draverio.Common.CAD.CADGlobalMode GlobalMode
        {
            get { return ((CADGlobalMode)(this.GetValue(CADEditor.GlobalModeProperty))); }
            set { this.SetValue(CADEditor.GlobalModeProperty, value); }
        }

        private static void OnPropertyChanged_GlobalMode(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((d is CADEditor))
            {
                (d as CADEditor).OnGlobalModeChanged(e);
            }
        }
        public event System.Windows.DependencyPropertyChangedEventHandler GlobalModeChanged;

        /*******************************
        * 方法 - GlobalMode
        * *******************/

        protected virtual void OnGlobalModeChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The selection rectangle is shown only in Select mode.
            this.selectingrect.IsVisible = (this.GlobalMode == CADGlobalMode.Select);
            // The drawn cursor shape and the system cursor both depend on the mode, so they are
            // refreshed on every mode change.
            this.UpdateCursor();
            this.GlobalModeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Holds the canvas-space pointer position, set on every mouse move. It is the start of a
        /// box selection and the centre of wheel zooming.
        /// </summary>
        public static readonly System.Windows.DependencyProperty MousePointProperty = System.Windows.DependencyProperty.Register("MousePoint", typeof(PointF), typeof(CADEditor), new System.Windows.PropertyMetadata(default(PointF), new System.Windows.PropertyChangedCallback(CADEditor.OnPropertyChanged_MousePoint)));

        public PointF MousePoint
        {
            get { return ((PointF)(this.GetValue(CADEditor.MousePointProperty))); }
            set { this.SetValue(CADEditor.MousePointProperty, value); }
        }

        private static void OnPropertyChanged_MousePoint(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if ((d is CADEditor))
            {
                (d as CADEditor).OnMousePointChanged(e);
            }
        }

        /**********************************
        * 方法 - MousePoint
        * ************************/

        protected virtual void OnMousePointChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {

        }

        /*******************************************
        * 方法
        * *********************/

        //
        // 初始化
        //
        protected void Initialize()
        {
            // view
            RectF rect = UI_CADPanel.GetViewport();
            // objects
            this.cad2glsps = new Dictionary<ICADObject, CADObject2GLSpirit>();
            this.glspshareds = new Dictionary<GLSpirit, List<CADObject2GLSpirit>>();
            this.glspminstoreds = new SortedDictionary<Int32, List<CADObject2GLSpirit>>();
            this.alignxs = new Draverio.Common.Collection.RBTree<CADAlignPoint, CADAlignPoint>();
            this.alignys = new Draverio.Common.Collection.RBTree<CADAlignPoint, CADAlignPoint>();
            // panel
            UI_CADPanel.SetViewport(new PointF(-100, -100), 1);
            // These initial zoom limits are replaced by Viewport_Reset once a Core is set.
            UI_CADPanel.ViewportMininum = new RectF(-100, -100, 0.00001f, 0.00001f);
            UI_CADPanel.ViewportMaxinum = new RectF(-100, -100, 10000, 10000);
            // Three GL layers are created. Layer 0 holds the CAD object spirits.
            UI_CADPanel.Layers.Add(new GLLayer());
            UI_CADPanel.Layers.Add(new GLLayer());
            UI_CADPanel.Layers.Add(new GLLayer());
            // The helpers take the panel and, where passed, this editor, so they can draw onto it
            // and read editor state.
            this.selectingrect = new CADSelectingRect(UI_CADPanel, this);
            this.grid0 = new CADGrid(UI_CADPanel);
            this.grid1 = new CADGrid(UI_CADPanel);
            this.cadxy = new CADXY(UI_CADPanel);
            // Each grid gets its pen, cell size and cell count, and InvalidatePointSources
            // rebuilds the grid's geometry after these changes.
            this.grid0.UniformPen = GridPen0;
            this.grid0.GridSize = new SizeF(50, 50);
            this.grid0.GridNumX = 50;
            this.grid0.GridNumY = 50;
            this.grid0.Viewport = rect;
            this.grid0.InvalidatePointSources();
            this.grid1.UniformPen = GridPen1;
            this.grid1.GridSize = new SizeF(250, 250);
            this.grid1.GridNumX = 10;
            this.grid1.GridNumY = 10;
            this.grid1.Viewport = rect;
            this.grid1.InvalidatePointSources();
            UI_CADPanel.Children.Add(this.grid0);
            UI_CADPanel.Children.Add(this.grid1);
            UI_CADPanel.Children.Add(this.cadxy);
            this.select = new CADSelect(UI_CADPanel, this);
            this.mousehit = new CADMouseHit(UI_CADPanel, this);
            this.mouseactionhit = new CADMouseActionHit(UI_CADPanel, this);
            this.editing = new CADEditing(UI_CADPanel, this);
            this.route2glsp = new CADArrow2GLSpirit<ICADRoutedObject>(this, new GLArrowSpirit(UI_CADPanel));
            // The dash spirit is constructed with the same false flag as the CAD object spirits in
            // CAD2GLAdd, but it goes into Children, together with the arrow spirit.
            this.dashsp = new GLVAOVBOSpirit(UI_CADPanel, false);
            this.dash2glsps = new List<CADObject2GLSpirit>();
            UI_CADPanel.Children.Add(this.dashsp);
            UI_CADPanel.Children.Add(this.route2glsp.Target);
            this.cursor = new CADCursor(UI_CADPanel, this);
            {
                // The grids and selection track the panel viewport one way, so zooming and panning
                // redraw them.
                Binding binding = new Binding("Viewport");
                binding.Source = UI_CADPanel;
                binding.Mode = BindingMode.OneWay;
                BindingOperations.SetBinding(this.grid0, CADGrid.ViewportProperty, binding);
            }
            {
                Binding binding = new Binding("Viewport");
                binding.Source = UI_CADPanel;
                binding.Mode = BindingMode.OneWay;
                BindingOperations.SetBinding(this.grid1, CADGrid.ViewportProperty, binding);
            }
            {
                Binding binding = new Binding("Viewport");
                binding.Source = UI_CADPanel;
                binding.Mode = BindingMode.OneWay;
                BindingOperations.SetBinding(this.select, CADSelect.ViewportProperty, binding);
            }
        }

        //
        // 初始化：命令
        //
        protected void InitializeCommands()
        {
            // The six standard application commands are all routed to Core. CanExecute is false
            // when there is no Core.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, this.CommandBinding_Executed, this.CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, this.CommandBinding_Executed, this.CommandBinding_CanExecute));
        }

        //
        // 初始化：Dialogs
        //
        protected void InitializeDialogs()
        {
            // Only the start-point, existing-route and formula dialogs have event handlers hooked
            // here. The manual-action, CSV and layer dialogs are only opened, and the CSV dialog's
            // result and Config are read after it closes.
            this.selectp0dialog = new CADStartPointSelectDialog();
            this.selectp0dialog.Hand += this.StartPointSelectDialog_Hand;
            this.selectp0dialog.Auto += this.StartPointSelectDialog_Auto;

            this.mamdialog = new CADManuActionManageDialog();

            this.existedroutedialog = new CADExistedRouteDialog();
            this.existedroutedialog.Yes += this.ExistedRouteDialog_Yes;

            this.csvexportdialog = new CADCsvExportDialog();
            this.layermanidialog = new CADLayerManageDialog();

            this.formuladialog = new CADFormulaInputDialog();
            this.formuladialog.Yes += this.FormulaDialog_Yes;
        }

        //
        // Core 变化，CAD 对象图像变化
        //
        protected void CAD2GLReset()
        {
            // Clears every drawn shape and rebuilds it from Core. The per-object wrappers are
            // released with DisposeIgnoreTarget first, because several wrappers can share one GL
            // spirit. The spirits themselves are disposed once, through the list copied above, and
            // are never disposed once per wrapper.
            List<GLSpirit> tgels = UI_CADPanel.Layers[0].Children.ToList();
            UI_CADPanel.Layers[0].Children.Clear();
            foreach (CADObject2GLSpirit l in this.cad2glsps.Values)
            {
                l.DisposeIgnoreTarget();
            }
            tgels.Dispose();
            tgels.Clear();
            this.cad2glsps.Clear();
            this.glspshareds.Clear();
            this.glspminstoreds.Clear();
            // With no Core, the panel's object layer stays empty and all three lookups are empty.
            if (this.Core == null)
            {
                return;
            }
            // Every object is offered again, and CAD2GLAdd itself skips objects outside the
            // current layer.
            foreach (ICADObject obj in this.Core.Objects)
            {
                this.CAD2GLAdd(obj);
            }
        }

        //
        // Core 中增加加入 CAD 对象，CAD 对象图像添加
        //
        protected void CAD2GLAdd(ICADObject obj)
        {
            // A null Layer disables the filter. Otherwise only objects whose Layer is the current
            // one are drawn.
            if ((this.Layer != null) && (obj.Layer != this.Layer))
            {
                return;
            }
            // The wrapper is built with the virtual flag false, so it takes part in the size
            // bookkeeping done by IvDataCountChanging and IvDataCountChanged.
            CADObject2GLSpirit gsp = new CADObject2GLSpirit(this, obj, null, false);
            // On an empty sorted dictionary, FirstOrDefault yields a default pair whose Value is
            // null. This sends the first object, and any object after all buckets are emptied, to
            // the new-spirit branch.
            KeyValuePair<Int32, List<CADObject2GLSpirit>> target = this.glspminstoreds.FirstOrDefault();
            List<CADObject2GLSpirit> shareds = null;
            gsp.Name = "已经加入CAD工程的图像";
            // Packs several CAD objects into one GL spirit to cut down on draw calls.
            // glspminstoreds is sorted by key, so FirstOrDefault gives the entry with the smallest
            // recorded MemoryOccupied. The new object joins that spirit only if the spirit plus
            // this object stays within GLSpirit_MaxCapacity. For example, 9000 plus 800 equals
            // 9800, which fits. 9000 plus 1200 equals 10200, which does not fit, so a new spirit
            // is made.
            if ((target.Value != null) && (target.Value.Count() > 0) && (target.Key + gsp.GetMemoryOccupiedCount() <= GLSpirit_MaxCapacity))
            {
                CADObject2GLSpirit tsp = target.Value[0];
                // The object's points are appended after those already in the shared spirit. Its
                // first point index is therefore the current point-source count.
                gsp.TargetIndex = tsp.Target.PointSources.Count();
                gsp.Target = tsp.Target;
            }
            else
            {
                // A fresh spirit is added to GL layer 0, which holds only CAD object spirits. The
                // object starts at index 0 in it.
                GLVAOVBOSpirit sp = new GLVAOVBOSpirit(UI_CADPanel, false);
                sp.GL_DrawCode = 1u;
                sp.UniformPen = WhitePen;
                UI_CADPanel.Layers[0].Children.Add(sp);
                gsp.TargetIndex = 0;
                gsp.Target = sp;
            }
            // This throws if obj is already mapped, so an object must be added only once until it
            // is removed.
            this.cad2glsps.Add(obj, gsp);
            // glspshareds lists, per spirit, the wrappers drawn into it in order of TargetIndex.
            // DivideSearch relies on this order.
            if (!(this.glspshareds.TryGetValue(gsp.Target, out shareds)))
            {
                shareds = new List<CADObject2GLSpirit>();
                this.glspshareds.Add(gsp.Target, shareds);
            }
            // Appending keeps the list in TargetIndex order. Each new wrapper starts at the
            // current point-source count of its spirit, which is past all earlier wrappers.
            shareds.Add(gsp);
            return;
        }

        //
        // Core 中移除 CAD 对象，CAD 对象图像移除
        //
        protected void CAD2GLRemove(ICADObject obj)
        {
            CADObject2GLSpirit sp = null;
            GLSpirit spi = null;
            List<CADObject2GLSpirit> shareds = null;
            // Objects that were never drawn, such as objects on another layer, have no wrapper,
            // and the method returns without touching selection or hover state.
            if (!(this.cad2glsps.TryGetValue(obj, out sp)))
            {
                return;
            }
            spi = sp.Target;
            if (!(this.glspshareds.TryGetValue(spi, out shareds)))
            {
                return;
            }
            if (shareds.Count() == 0)
            {
                return;
            }
            // The count bookkeeping is notified before the wrapper leaves the spirit and again
            // after, through IvDataCountChanged. This keeps the glspminstoreds key in step with
            // the spirit's size.
            this.IvDataCountChanging(shareds[0]);
            shareds.Remove(sp);
            sp.Dispose();
            this.cad2glsps.Remove(obj);
            // When the last wrapper leaves, the shared spirit is removed from layer 0 and
            // disposed. Otherwise the remaining wrappers get their TargetIndex recomputed so they
            // stay contiguous.
            if (shareds.Count() == 0)
            {
                // Removing the emptied list keeps glspshareds free of keys for disposed spirits.
                // Without it, GetSpiritShareds could return a list for a spirit that no longer
                // draws.
                this.glspshareds.Remove(spi);
                UI_CADPanel.Layers[0].Children.Remove(spi);
                spi.Dispose();
            }
            else
            {
                this.IvGLSpiritSharedsChanged(spi);
                this.IvDataCountChanged(shareds[0]);
            }
            // If the removed object is part of the selection, the whole selection is cleared, not
            // just that object.
            if (this.select.Contains(obj))
            {
                this.select.Clear();
            }
            // The hover state is also dropped when the hovered object is the sequence that
            // contains the removed object.
            if (this.mousehit.HitObject == obj || this.mousehit.HitObject?.Sequence == obj)
            {
                this.mousehit.HitObject = null;
            }
            if (this.mouseactionhit.HitAction?.Target == obj || this.mouseactionhit.HitAction?.Target?.Sequence == obj) {
                this.mouseactionhit.HitAction = null;
            }
            return;
        }

        //
        // GL 获取相应的 CADObject2GLSpirit 对象
        //
        public CADObject2GLSpirit CAD2GLGetSpirit(ICADObject obj)
        {
            // TryGetValue leaves sp null when obj has no wrapper, so the method returns null for
            // objects that are not drawn in the current layer.
            CADObject2GLSpirit sp;
            this.cad2glsps.TryGetValue(obj, out sp);
            return (sp);
        }

        //
        // GL 获取相应的 CADObject 对象
        //
        public Common.CAD.Shapes.ICADObject CAD2GLGetObject(GL.HitTest.GLPart2D part)
        {
            // Each step can fail. A hit on a part with no point source, on a part with no spirit,
            // or on a spirit that holds no CAD objects (grid, axes, arrows or dash spirit) yields
            // null.
            GLPoints spsrc = part.Target;
            if (spsrc == null)
            {
                return (null);
            }
            GLSpirit sp = spsrc.Spirit;
            if (sp == null)
            {
                return (null);
            }
            List<CADObject2GLSpirit> shareds = this.GetSpiritShareds(sp);
            if (shareds == null)
            {
                return (null);
            }
            // Maps a hit point back to its CAD object in two steps. First it finds the wrapper
            // whose index range holds the point. Then it uses the offset inside that wrapper. For
            // example, with IndexOfSpirit 7 and TargetIndex 5, the offset is Points[2].
            CADObject2GLSpirit gsp = this.DivideSearch(shareds, spsrc);
            if (gsp == null)
            {
                return (null);
            }
            Int32 index = (spsrc.IndexOfSpirit - gsp.TargetIndex);
            if ((index < 0) || (index >= gsp.Points.Count()))
            {
                return (null);
            }
            // Points holds one entry per point source the wrapper added. Its Source is the CAD
            // object that the hit part belongs to.
            CADObject2GLPoints o2ps = gsp.Points[index];
            if (o2ps == null)
            {
                return (null);
            }
            return (o2ps.Source);
        }

        //
        // 获取目标精灵中包含的所有 CADObject2GLSpirit
        //
        public List<CADObject2GLSpirit> GetSpiritShareds(GLSpirit spirit)
        {
            // Returns the stored list itself, not a copy. Changing it changes the order that
            // DivideSearch and IvGLSpiritSharedsChanged rely on.
            List<CADObject2GLSpirit> shareds;
            this.glspshareds.TryGetValue(spirit, out shareds);
            return (shareds);
        }

        //
        // 精灵中分割搜索 CADObject2GLSpirit
        //
        public CADObject2GLSpirit DivideSearch(IList<CADObject2GLSpirit> shareds, GLPoints ptsrc)
        {
            // A binary search over wrappers sorted by TargetIndex, each covering [TargetIndex,
            // TargetIndex + Points.Count). For example, with ranges [0,3), [3,5) and [5,9), index
            // 6 is found in the third wrapper. An empty list gives r = -1, so both checks below
            // fail and the result is null.
            int l = 0;
            int r = (shareds.Count() - 1);
            // Each pass tests the middle wrapper's range and discards the half that cannot contain
            // the index. For example, with four wrappers and index 6 in ranges [0,3), [3,5), [5,9)
            // and [9,12): x = 1 misses and gives l = 2, then x = 2 holds 6 and is returned.
            while (l < r)
            {
                int x = ((l + r) >> 1);
                CADObject2GLSpirit gsp = shareds[x];
                if ((ptsrc.IndexOfSpirit >= gsp.TargetIndex) && (ptsrc.IndexOfSpirit < (gsp.TargetIndex + gsp.Points.Count())))
                {
                    return (gsp);
                }
                else if (ptsrc.IndexOfSpirit < gsp.TargetIndex)
                {
                    r = (x - 1);
                }
                else
                {
                    l = (x + 1);
                }
            }
            // 目标
            if ((l >= 0) && (l < shareds.Count()))
            {
                if ((ptsrc.IndexOfSpirit >= shareds[l].TargetIndex) && (ptsrc.IndexOfSpirit < (shareds[l].TargetIndex + shareds[l].Points.Count())))
                {
                    return (shareds[l]);
                }
            }
            if ((r >= 0) && (r < shareds.Count()))
            {
                if ((ptsrc.IndexOfSpirit >= shareds[r].TargetIndex) && (ptsrc.IndexOfSpirit < (shareds[r].TargetIndex + shareds[r].Points.Count())))
                {
                    return (shareds[r]);
                }
            }
            return (null);
        }

        //
        // 取消模式
        //
        public void CancelGlobalMode()
        {
            // The order matters. Returning to Normal first and then clearing Route runs
            // OnRouteChanged while route mode is still on. Clearing IsRouteMode then turns off
            // both submodes, and the editing step is dropped last.
            this.GlobalMode = CADGlobalMode.Normal;
            this.Route = null;
            this.IsRouteMode = false;
            this.editing.Step = null;
        }

        //
        // 取消 Submode
        //
        public void CancelRouteSubmode() {
            // A route that already has items asks before leaving the submode. The dialog's Yes
            // handler decides whether the route is kept or cleared.
            if ((this.Route != null) && (this.Route.Count > 0)) {
                App.MW.DialogEnter(this.existedroutedialog);
            }
            else {
                this.CancelRouteSubmodeForce();
            }
        }

        public void CancelRouteSubmodeForce()
        {
            // Once both submode flags are false, CancelEditing picks RouteDone or RoutePreview
            // when route mode is still on, or leaves every mode when it is off.
            this.IsRouteSelectingMode = false;
            this.IsRouteHandleMode = false;
            this.CancelEditing();
        }

        //
        // 取消编辑
        //
        public void CancelEditing()
        {
            // The mode comes from the route state. For example, in route mode with no submode and
            // Route.Completed true, the mode becomes RouteDone. With Route null, the
            // null-coalescing gives false and the mode becomes RoutePreview.
            if (this.IsRouteMode)
            {
                if (this.IsRouteSelectingMode)
                {
                    this.GlobalMode = CADGlobalMode.RouteSelecting;
                }
                else if (this.IsRouteHandleMode)
                {
                    this.GlobalMode = CADGlobalMode.RouteHandle;
                }
                else if (this.Route?.Completed ?? false)
                {
                    this.GlobalMode = CADGlobalMode.RouteDone;
                }
                else
                {
                    this.GlobalMode = CADGlobalMode.RoutePreview;
                }
            }
            else
            {
                this.CancelGlobalMode();
            }
        }

        //
        // 开始选择
        //
        public void StartSelecting()
        {
            // 模式
            this.GlobalMode = CADGlobalMode.Select;
            // 绘制
            this.selectingrect.StartPoint = this.MousePoint;
            // 编辑
            this.editing.Step = new SelectingStep(null, this.Core, null, 0, this);
        }

        //
        // 开始编辑
        //
        public void StartEditing(IMCommand command)
        {
            // Dispatches on the command's E value. Route and sort commands change modes or routes
            // directly, auxiliary drawing commands enter Operation, and any other command starts a
            // Create step.
            switch (command.E)
            {
            case Common.UI.Enum_MUICommand.RouteStartPointSelect:
                // The selection is cleared and route mode is entered before Route is assigned.
                // OnRouteChanged therefore sees IsRouteMode true and shows the route preview panel
                // for the new, empty route.
                this.select.Clear();
                this.IsRouteMode = true;
                this.Route = new CADRoute();
                this.GlobalMode = CADGlobalMode.RoutePreview;
                break;
            case Common.UI.Enum_MUICommand.CAD_AutoSort:
            case Common.UI.Enum_MUICommand.OrbRouteSortAuto:
            case Common.UI.Enum_MUICommand.ChipRouteSortAuto:
                {
                    // Sorting does not start here. The dialog's Hand and Auto handlers pick
                    // hand-selected or automatic start-point routing.
                    App.MW.DialogEnter(this.selectp0dialog);
                }
                break;
            case Common.UI.Enum_MUICommand.CAD_SelectSort:
                {
                    this.IsRouteSelectingMode = true;
                    this.GlobalMode = CADGlobalMode.RouteSelecting;
                }
                break;
            case Common.UI.Enum_MUICommand.CAD_HandleSort:
                {
                    this.IsRouteHandleMode = true;
                    this.GlobalMode = CADGlobalMode.RouteHandle;
                }
                break;
            case Common.UI.Enum_MUICommand.CAD_SelectSort_Sort:
                {
                    // Builds an automatic route that covers only the selected objects. It needs a
                    // Core, an existing Route and a non-empty selection, and otherwise does
                    // nothing.
                    if ((this.Core != null) && (this.Route != null) && (this.select.Count != 0))
                    {
                        CADRouteSortCtxSelected ctx = new CADRouteSortCtxSelected();
                        for (Int32 i = 0; i < this.select.Count; ++i)
                        {
                            ICADObject obj = this.select[i];
                            ctx.Objects.Add(obj);
                        }
                        using (CADRouteAutoSorter s = new CADRouteAutoSorter(ctx))
                        {
                            // Assigning a new route runs OnRouteChanged, which moves the handlers
                            // to it and rebuilds its dashes and arrows. The using block disposes
                            // the sorter after Create returns.
                            this.Route = s.Create(this.Core);
                        }
                    }
                }
                break;
            case Common.UI.Enum_MUICommand.CAD_HandleSort_Clip:
                {
                    // Clips the last route step by 0.1.
                    this.Route?.ClipLast(0.1f);
                }
                break;
            case Common.UI.Enum_MUICommand.CAD_HandleSort_ResetStart:
                {
                    // The null-conditional call does nothing when no route exists, as with the
                    // clip command above.
                    this.Route?.ResetStartObject();
                }
                break;
            case Common.UI.Enum_MUICommand.CAD_Quit:
                {
                    // Quit means different things per mode. In Select it ends the box select and
                    // returns to the route or normal mode. In the route submodes it may ask about
                    // an existing route first. Anywhere else it leaves every mode.
                    switch (this.GlobalMode)
                    {
                    case CADGlobalMode.Select:
                        this.CancelEditing();
                        break;
                    case CADGlobalMode.RouteSelecting:
                    case CADGlobalMode.RouteHandle:
                        this.CancelRouteSubmode();
                        break;
                    default:
                        this.CancelGlobalMode();
                        break;
                    }
                }
                break;
            case Common.UI.Enum_MUICommand.CAD_CreateFormulaCurve:
                {
                    // The formula box is emptied each time, so the dialog never reopens with the
                    // previous formula.
                    this.formuladialog.TX_Formula.Text = string.Empty;
                    App.MW.DialogEnter(this.formuladialog);
                }
                break;
            case Common.UI.Enum_MUICommand.AuxDot:
            case Common.UI.Enum_MUICommand.AuxCircleDot2:
            case Common.UI.Enum_MUICommand.AuxCircleDot3:
            case Common.UI.Enum_MUICommand.AuxLine:
            case Common.UI.Enum_MUICommand.AuxCircle:
            case Common.UI.Enum_MUICommand.AuxArc2:
            case Common.UI.Enum_MUICommand.AuxArc3:
            case Common.UI.Enum_MUICommand.AuxRect:
            case Common.UI.Enum_MUICommand.AuxRect4:
            case Common.UI.Enum_MUICommand.AuxFormulaCurve:
                {
                    // Auxiliary drawing commands run in Operation mode. Other commands run in
                    // Create. A null first step leaves the mode unchanged.
                    CADEditingStep step = CADEditingStep.FirstStep(command, this.Core);
                    if (step != null)
                    {
                        this.GlobalMode = CADGlobalMode.Operation;
                        this.editing.Step = step;
                    }
                }
                break;
            default:
                {
                    CADEditingStep step = CADEditingStep.FirstStep(command, this.Core);
                    if (step != null)
                    {
                        this.GlobalMode = CADGlobalMode.Create;
                        this.editing.Step = step;
                    }
                }
                break;
            }
        }

        //
        // 开始编辑
        //
        public void StartAction(ICADMouseAction action)
        {
            // Only the first candidate step is used. With no candidates, nothing happens.
            var tp = CADMouseActionStep.GetProbSteps(action, this.Core);
            if (tp.Count == 0) {
                return;
            }
            // The mode is set before the step, so UpdateCursor switches to the cross cursor before
            // the step starts.
            this.GlobalMode = CADGlobalMode.Operation;
            this.editing.Step = tp[0].Item1;
        }

        //
        // 物体获取：完全包围
        //
        public IList<ICADObject> HitFull(RectF rect)
        {
            List<ICADObject> res = new List<ICADObject>();
            // Only wrappers in cad2glsps are searched, so objects outside the current layer and
            // the dashed route lines never match.
            foreach (CADObject2GLSpirit gsp in this.cad2glsps.Values)
            {
                foreach (CADObject2GLPoints gpt in gsp.Points)
                {
                    if (!(gpt.Boundary.IsEmpty))
                    {
                        // Only whole containment counts here. An object with an empty boundary is
                        // never matched.
                        RectF fbound = new RectF(gpt.Boundary.X, gpt.Boundary.Y, gpt.Boundary.Width, gpt.Boundary.Height);
                        if (rect.Contains(fbound))
                        {
                            res.Add(gpt.Source);
                        }
                    }
                }
            }
            return (res);
        }

        //
        // 物体获取：部分包围
        //
        public IList<ICADObject> HitTest(RectF rect)
        {
            HashSet<ICADObject> res = new HashSet<ICADObject>();
            // Partial hits can return several parts of one object. The set keeps each object once.
            foreach (GL.HitTest.GLPart2D part in UI_CADPanel.HitTest(rect, true, Int32.MaxValue))
            {
                // CAD2GLGetObject returns null for parts of spirits that hold no CAD objects, such
                // as the grids, axes, arrows and dash spirit. These hits are dropped.
                ICADObject o = this.CAD2GLGetObject(part);
                if (o != null)
                {
                    if (!(res.Contains(o)))
                    {
                        res.Add(o);
                    }
                }
            }
            return (res.ToList());
        }

        //
        // 事件重置
        //
        protected void Event_Reset()
        {
            ICAD core = this.Core;
            if (core == null)
            {
                return;
            }
            // Each object is unhooked and then hooked again. Repeated resets therefore leave one
            // subscription per handler instead of stacking them. Objects outside the layer are
            // only unhooked, because Event_Add filters them out.
            foreach (ICADObject obj in core.Objects)
            {
                this.Event_Remove(obj);
                this.Event_Add(obj);
            }
        }

        //
        // 事件增加
        //
        protected void Event_Add(ICADObject obj)
        {
            // Objects outside the current layer are ignored. A null Layer means every object is
            // shown.
            if ((this.Layer != null) && (obj.Layer != this.Layer))
            {
                return;
            }
            // Sequences are tracked through CollectionChanged. Only leaf objects get the property
            // handlers, so a point change inside a sequence is seen on the item itself.
            if (obj is ICADSequence)
            {
                ICADSequence seq = (obj as ICADSequence);
                seq.CollectionChanged += this.OnCADSequenceCollectionChanged;
                // Items are visited recursively, so nested sequences are hooked down to their
                // leaves. Each item passes the layer filter on its own Layer.
                for (Int32 i = 0; i < seq.GetItemsCount(); ++i)
                {
                    ICADObject o = seq.GetItem(i);
                    this.Event_Add(o);
                }
            }
            else
            {
                // The handlers are created as new delegates. Removal still works because delegate
                // equality compares target and method.
                obj.PropertyChanging += new System.ComponentModel.PropertyChangingEventHandler(this.OnCADObjectPropertyChanging);
                obj.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnCADObjectPropertyChanged);
            }
        }

        //
        // 事件移除
        //
        protected void Event_Remove(ICADObject obj)
        {
            // Removal has no layer filter. It mirrors Event_Add's recursion so that every leaf and
            // sequence that could have been hooked is visited.
            if (obj is ICADSequence)
            {
                ICADSequence seq = (obj as ICADSequence);
                seq.CollectionChanged -= this.OnCADSequenceCollectionChanged;
                for (Int32 i = 0; i < seq.GetItemsCount(); ++i)
                {
                    ICADObject o = seq.GetItem(i);
                    this.Event_Remove(o);
                }
            }
            else
            {
                obj.PropertyChanging -= new System.ComponentModel.PropertyChangingEventHandler(this.OnCADObjectPropertyChanging);
                obj.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.OnCADObjectPropertyChanged);
            }
        }

        //
        // 轴线搜索 X 重置
        // 
        protected void AlignX_Reset()
        {
            ICAD core = this.Core;
            if (core == null)
            {
                return;
            }
            // With no Core, the method returns before clearing. When Core becomes null,
            // OnCoreChanged has already removed the old document's entries one by one.
            this.alignxs.Clear();
            foreach (ICADObject obj in core.Objects)
            {
                this.AlignX_Add(obj);
            }
        }

        //
        // 轴线搜索 Y 重置
        // 
        protected void AlignY_Reset()
        {
            ICAD core = this.Core;
            if (core == null)
            {
                return;
            }
            this.alignys.Clear();
            foreach (ICADObject obj in core.Objects)
            {
                this.AlignY_Add(obj);
            }
        }

        //
        // 轴线搜索 X 增加
        //
        protected void AlignX_Add(ICADObject obj)
        {
            if ((this.Layer != null) && (obj.Layer != this.Layer))
            {
                return;
            }
            // Sequences are expanded recursively. Each item is then filtered by its own Layer in
            // the nested call.
            if (obj is ICADSequence)
            {
                ICADSequence seq = (obj as ICADSequence);
                for (Int32 i = 0; i < seq.GetItemsCount(); ++i)
                {
                    ICADObject o = seq.GetItem(i);
                    this.AlignX_Add(o);
                }
            }
            else
            {
                // Each leaf object adds two keys, its start and its end, one for each axis tree.
                // Sequences add nothing themselves and recurse into their items.
                CADAlignPoint apx = new CADAlignPoint(obj, Enum_CADAlignPoint.StartPoint, false);
                CADAlignPoint apy = new CADAlignPoint(obj, Enum_CADAlignPoint.EndPoint, false);
                this.alignxs.Add(apx, apx);
                this.alignxs.Add(apy, apy);
            }
        }
        //
        // 轴线搜索 X 移除
        //
        protected void AlignX_Remove(ICADObject obj)
        {
            // Removal has no layer filter, so it may look up keys that were never added because
            // their object was filtered out on the way in.
            if (obj is ICADSequence)
            {
                ICADSequence seq = (obj as ICADSequence);
                for (Int32 i = 0; i < seq.GetItemsCount(); ++i)
                {
                    ICADObject o = seq.GetItem(i);
                    this.AlignX_Remove(o);
                }
            }
            else
            {
                // Removal rebuilds the same keys from the object's current points. So the points
                // must not have changed since they were added; the PropertyChanging handler takes
                // care of this.
                CADAlignPoint apx = new CADAlignPoint(obj, Enum_CADAlignPoint.StartPoint, false);
                CADAlignPoint apy = new CADAlignPoint(obj, Enum_CADAlignPoint.EndPoint, false);
                this.alignxs.Remove(apx);
                this.alignxs.Remove(apy);
            }
        }

        //
        // 轴线搜索 Y 增加
        //
        protected void AlignY_Add(ICADObject obj)
        {
            // Same filter and recursion as AlignX_Add. The keys here are built with the third
            // argument true and go into the Y tree.
            if ((this.Layer != null) && (obj.Layer != this.Layer))
            {
                return;
            }
            if (obj is ICADSequence)
            {
                ICADSequence seq = (obj as ICADSequence);
                for (Int32 i = 0; i < seq.GetItemsCount(); ++i)
                {
                    ICADObject o = seq.GetItem(i);
                    this.AlignY_Add(o);
                }
            }
            else
            {
                // Each leaf contributes its start point and its end point to the Y tree, matching
                // the two X entries added in AlignX_Add.
                CADAlignPoint apx = new CADAlignPoint(obj, Enum_CADAlignPoint.StartPoint, true);
                CADAlignPoint apy = new CADAlignPoint(obj, Enum_CADAlignPoint.EndPoint, true);
                this.alignys.Add(apx, apx);
                this.alignys.Add(apy, apy);
            }
        }
        //
        // 轴线搜索 Y 移除
        //
        protected void AlignY_Remove(ICADObject obj)
        {
            // Mirrors AlignX_Remove for the Y tree. The keys are rebuilt from the object's current
            // points, so these must still match the stored ones.
            if (obj is ICADSequence)
            {
                ICADSequence seq = (obj as ICADSequence);
                for (Int32 i = 0; i < seq.GetItemsCount(); ++i)
                {
                    ICADObject o = seq.GetItem(i);
                    this.AlignY_Remove(o);
                }
            }
            else
            {
                CADAlignPoint apx = new CADAlignPoint(obj, Enum_CADAlignPoint.StartPoint, true);
                CADAlignPoint apy = new CADAlignPoint(obj, Enum_CADAlignPoint.EndPoint, true);
                this.alignys.Remove(apx);
                this.alignys.Remove(apy);
            }
        }

        //
        // 轴线搜索 X 获取
        //
        public CADAlignPoint AlignX_Get(float x, float tolerance)
        {
            // Snapping lookup. The nearest stored coordinate on either side of x is taken, and it
            // is accepted only within the tolerance. For example, with x = 10, a less value of 8
            // and a more value of 11, the more value wins because 1 is less than 2. With a
            // tolerance of 0.5, the result is null. A tie goes to the less value.
            CADAlignPoint target = new CADAlignPoint(x);
            CADAlignPoint less = this.alignxs.GetLess(target);
            CADAlignPoint more = this.alignxs.GetMore(target);
            CADAlignPoint set = null;
            if ((less != null) && (more != null))
            {
                set = ((more.Value - x) < (x - less.Value)) ? more : less;
            }
            else
            {
                set = less ?? more;
            }
            if (set == null)
            {
                return (null);
            }
            if (Math.Abs(set.Value - x) > tolerance)
            {
                return (null);
            }
            return (set);
        }

        //
        // 轴线搜索 Y 获取
        //
        public CADAlignPoint AlignY_Get(float y, float tolerance)
        {
            // Same nearest-neighbour rule as AlignX_Get. For example, with y = 5, a less value of
            // 4.6 and a more value of 5.3, the more value wins because 0.3 is less than 0.4. A
            // tolerance of 0.25 rejects it. A tolerance of 0.3 accepts it, because only a distance
            // greater than the tolerance fails.
            CADAlignPoint target = new CADAlignPoint(y);
            CADAlignPoint less = this.alignys.GetLess(target);
            CADAlignPoint more = this.alignys.GetMore(target);
            CADAlignPoint set = null;
            if ((less != null) && (more != null))
            {
                set = ((more.Value - y) < (y - less.Value)) ? more : less;
            }
            else
            {
                // When only one side has a neighbour, that one is tested. When neither has, the
                // result is null.
                set = less ?? more;
            }
            if (set == null)
            {
                return (null);
            }
            if (Math.Abs(set.Value - y) > tolerance)
            {
                return (null);
            }
            return (set);
        }

        //
        // 更新 PANEL
        //
        public void UpdatePanel()
        {
            // Requests a redraw of the canvas. Callers use it after changing state that the panel
            // draws.
            UI_CADPanel.RenderAsync();
        }

        //
        // 更新鼠标
        //
        public void UpdateCursor()
        {
            // In every mode except Move, the system cursor is hidden and the editor draws its own.
            // Create and Operation show a cross, Select shows the selection cursor, and Move shows
            // the system hand with no drawn cursor.
            switch (this.GlobalMode)
            {
            case CADGlobalMode.Create:
            case CADGlobalMode.Operation:
                UI_CADPanel.Cursor = System.Windows.Input.Cursors.None;
                this.cursor.Type = Enum_CADCursorType.Cross;
                break;
            case CADGlobalMode.Select:
                UI_CADPanel.Cursor = System.Windows.Input.Cursors.None;
                this.cursor.Type = Enum_CADCursorType.Select;
                break;
            case CADGlobalMode.Move:
                UI_CADPanel.Cursor = System.Windows.Input.Cursors.Hand;
                this.cursor.Type = Enum_CADCursorType.None;
                break;
            default:
                UI_CADPanel.Cursor = System.Windows.Input.Cursors.None;
                this.cursor.Type = Enum_CADCursorType.Normal;
                break;
            }
        }

        //
        // 更新面板可见性
        //
        public void UpdatePanelVisible()
        {
            // Exactly one of the three panels is visible. The route panel shows for a completed
            // route, the preview panel for a route still being built, and the table whenever there
            // is no route or route mode is off.
            if ((this.Route != null) && (this.IsRouteMode))
            {
                if (this.Route.Completed)
                {
                    this.UI_CADTable.Visibility = System.Windows.Visibility.Collapsed;
                    this.UI_CADRoutePreview.Visibility = System.Windows.Visibility.Collapsed;
                    this.UI_CADRoute.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.UI_CADTable.Visibility = System.Windows.Visibility.Collapsed;
                    this.UI_CADRoutePreview.Visibility = System.Windows.Visibility.Visible;
                    this.UI_CADRoute.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                this.UI_CADTable.Visibility = System.Windows.Visibility.Visible;
                this.UI_CADRoutePreview.Visibility = System.Windows.Visibility.Collapsed;
                this.UI_CADRoute.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        //
        // 自动获得范围
        // 
        public void Viewport_Reset()
        {
            if (this.Core == null)
            {
                return;
            }
            // Starts from Empty so that, with no objects, the view stays empty and the fallback
            // below is used.
            Common.Maths.Geometries.RectF view = Common.Maths.Geometries.RectF.Empty;
            foreach (Common.CAD.Shapes.ICADObject obj in this.Core.Objects)
            {
                Common.Maths.Geometries.RectF nv = obj.Bounds;
                // The first object seeds the rectangle instead of uniting it with Empty.
                if (obj == this.Core.Objects.FirstOrDefault())
                {
                    view = nv;
                }
                else
                {
                    view.Union(nv);
                }
            }
            if (view.IsEmpty)
            {
                view = new Common.Maths.Geometries.RectF(-100, -100, 10000, 10000);
            }
            else
            {
                // Pads the bounds by half their size on each side, so the view doubles. For
                // example, X = 0 and W = 200 become X = -100 and W = 400. With no objects, or an
                // empty union, the view falls back to a fixed 10000 by 10000 area.
                float nw = (view.Width);
                float nh = (view.Height);
                view.X -= (nw * 0.5f);
                view.Y -= (nh * 0.5f);
                view.Width += nw;
                view.Height += nh;
            }
            // The panel is placed at the padded rectangle's X and Y with 1 as its scale argument,
            // before the zoom limits are set.
            UI_CADPanel.SetViewport(new PointF(view.X, view.Y), 1);
            // The minimum viewport is 1e-8 of the fitted size, which limits zoom-in. The maximum
            // viewport is the fitted size, which limits zoom-out.
            UI_CADPanel.ViewportMininum = new RectF(view.X, view.Y, view.Width * 0.00000001f, view.Height * 0.00000001f);
            // With the earlier example, a fitted width of 400 gives a minimum width of 0.000004.
            UI_CADPanel.ViewportMaxinum = new RectF(view.X, view.Y, view.Width, view.Height);
            UI_CADPanel.RenderAsync();
        }

        //
        // 重置 箭头
        //
        protected void ResetRouteArrow()
        {
            // Old arrows are dropped first, so clearing Route to null leaves no arrows.
            this.route2glsp.Objects.Clear();
            if (this.Route == null)
            {
                return;
            }
            // The route is wrapped as a list view of its routed objects, and every item gets an
            // arrow.
            this.route2glsp.AddRange(new Draverio.Common.Collection.QListFace<Draverio.Common.CAD.Routes.ICADRoutedObject>(this.Route));
        }

        //
        // 重置 虚线
        //
        protected void ResetRouteDash()
        {
            // The spirit is frozen while its point sources are rebuilt, then updated once. Only
            // virtual lines in the route are drawn dashed.
            this.dashsp.IsFrozen = true;
            this.dash2glsps.ForEach((sp) => {
                sp.DisposeIgnoreTarget();
            });
            this.dash2glsps.Clear();
            this.dashsp.PointSources.Clear();
            if (this.Route != null)
            {
                foreach (ICADRoutedObject robj in this.Route.Items)
                {
                    if (robj.Object is ICADLine)
                    {
                        ICADLine line = (ICADLine)(robj.Object);
                        if (line.IsVirtual)
                        {
                            // The virtual flag true keeps these wrappers out of the size
                            // bookkeeping. Each one starts at the current point-source count, the
                            // same append rule CAD2GLAdd uses for shared spirits.
                            CADObject2GLSpirit sp = new CADObject2GLSpirit(this, line, null, true);
                            sp.TargetIndex = this.dashsp.PointSources.Count();
                            sp.Target = this.dashsp;
                            this.dash2glsps.Add(sp);
                        }
                    }
                }
            }
            // Unfreezing and calling Update once draws all rebuilt dashes together, rather than
            // refreshing the spirit once per line.
            this.dashsp.IsFrozen = false;
            this.dashsp.Update();
        }

        //
        // 路径生成
        //
        public void Route2GCode()
        {
            // The export runs only if the user confirms a file name. The descriptor writes the
            // current Route to that path and is disposed by the using block.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "GCode file(*.nc)|*.nc";
            if (dialog.ShowDialog() == true)
            {
                string path = dialog.FileName;
                using (GCodeDescriptor descriptor = new GCodeDescriptor())
                {
                    descriptor.Save(this.Route, path);
                }
            }
        }

        //
        // Csv 生成
        //
        public void Route2Csv()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "CSV file(*.csv)|*.csv";
            if (dialog.ShowDialog() == true)
            {
                // The file is chosen first and the settings second. Cancelling either dialog
                // writes nothing.
                string path = dialog.FileName;
                // The CSV export settings are read from the dialog only when it returns OK.
                if (App.MW.DialogEnter(this.csvexportdialog)?.MessageBoxResult == Enum_MessageBoxResult.OK)
                {
                    using (CsvWriter writer = new CsvWriter(Route, this.csvexportdialog.Config))
                    {
                        writer.Save(path);
                    }
                }
            }
        }

        //
        // SSD 生成
        // 
        public void Route2SSD()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "SSD file(*.ssd)|*.ssd";
            if (dialog.ShowDialog() == true)
            {
                string path = dialog.FileName;
                // Writes the current route to the chosen file. The writer is disposed when the
                // using block ends, even if Save throws.
                using (SsdWriter writer = new SsdWriter(this.Route))
                {
                    writer.Save(path);
                }
            }
        }

        //
        // 菜单动作视图
        //
        public void ShowManuActionManageDialog()
        {
            // Opens the manual-action dialog. No result is read from it here.
            App.MW.DialogEnter(this.mamdialog);
        }

        //
        // 打开图层管理
        //
        public void OpenLayerManager()
        {
            // Core is assigned only for the time the dialog is open and cleared afterwards.
            this.layermanidialog.Core = this.Core;
            App.MW.DialogEnter(this.layermanidialog);
            this.layermanidialog.Core = null;
        }

        /****************************************
        * 响应
        * ************************/

        //
        // Core 变化，事件复位
        //
        private void OnCoreObjectsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset event rebuilds the drawings, hooks and align trees from the current object
            // list, but does not refit the viewport.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.CAD2GLReset();
                this.Event_Reset();
                this.AlignX_Reset();
                this.AlignY_Reset();
            }
            else
            {
                // Old items are handled before new ones. A Replace or Move event therefore first
                // takes the object out of all three trackers and then adds it back, which can
                // place its drawing in a different shared spirit.
                if (e.OldItems != null)
                {
                    foreach (ICADObject obj in e.OldItems)
                    {
                        this.CAD2GLRemove(obj);
                        this.Event_Remove(obj);
                        this.AlignX_Remove(obj);
                        this.AlignY_Remove(obj);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (ICADObject obj in e.NewItems)
                    {
                        this.CAD2GLAdd(obj);
                        this.Event_Add(obj);
                        this.AlignX_Add(obj);
                        this.AlignY_Add(obj);
                    }
                }
            }
        }

        //
        // 响应 Core 中图层集变化
        //
        private void OnCoreLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
            case NotifyCollectionChangedAction.Reset:
                // After a layer reset, the first layer is selected. It can be null.
                this.Layer = this.Core.Layers.FirstOrDefault() as CADLayer;
                break;
            case NotifyCollectionChangedAction.Add:
                // The Add case changes the layer only when there was none. The Remove case changes
                // it only when the current layer is gone. Each assignment runs OnLayerChanged and
                // rebuilds everything.
                if (this.Layer == null)
                {
                    this.Layer = this.Core.Layers.FirstOrDefault() as CADLayer;
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                if (this.Layer != null)
                {
                    if (!(this.Core.Layers.Contains(this.Layer)))
                    {
                        this.Layer = this.Core.Layers.FirstOrDefault() as CADLayer;
                    }
                }
                break;
            }
        }

        //
        // 响应 CAD 图层附加
        //
        private void OnLayerAttached(object sender, CADAttachLayerEventArgs e)
        {
            // With no current layer, every object is already drawn, so a change of layer needs no
            // update.
            if (this.Layer == null)
            {
                return;
            }
            // Reassigning an object's layer moves its drawing in or out of view. Events and align
            // entries are not touched here.
            if (e.OldLayer == this.Layer)
            {
                this.CAD2GLRemove(e.Target);
            }
            if (e.NewLayer == this.Layer)
            {
                this.CAD2GLAdd(e.Target);
            }
        }

        ///
        /// 数据项计数改变中触发
        ///
        internal void IvDataCountChanging(CADObject2GLSpirit obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj.IsVirtual)
            {
                return;
            }
            // Wrappers at index 0 are not tracked in glspminstoreds, and virtual wrappers are not
            // tracked either.
            if (obj.TargetIndex == 0)
            {
                return;
            }
            List<CADObject2GLSpirit> shareds;
            // The size bucket is keyed by the spirit's current MemoryOccupied. So this must run
            // before the size changes, and IvDataCountChanged must run after it.
            Int32 count = obj.Target.MemoryOccupied;
            if (!(this.glspminstoreds.TryGetValue(count, out shareds)))
            {
                return;
            }
            if (!(shareds.Contains(obj)))
            {
                return;
            }
            // For example, a spirit holding 9000 units has its wrapper in bucket 9000. Its wrapper
            // is taken out here while the size is still 9000, and IvDataCountChanged later files
            // it under the new size. Empty buckets are removed so that FirstOrDefault in CAD2GLAdd
            // never sees one.
            shareds.Remove(obj);
            if (shareds.Count() == 0)
            {
                this.glspminstoreds.Remove(count);
            }
        }

        ///
        /// 数据项计数改变后触发
        ///
        internal void IvDataCountChanged(CADObject2GLSpirit obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj.IsVirtual)
            {
                return;
            }
            if (obj.TargetIndex == 0)
            {
                return;
            }
            List<CADObject2GLSpirit> shareds;
            // The key is now the spirit's new size. For example, if it grew from 9000 to 9800, the
            // wrapper moves into bucket 9800, and the smallest bucket still comes first for
            // packing.
            Int32 count = obj.Target.MemoryOccupied;
            if (!(this.glspminstoreds.TryGetValue(count, out shareds)))
            {
                shareds = new List<CADObject2GLSpirit>();
                this.glspminstoreds.Add(count, shareds);
            }
            shareds.Add(obj);
            return;
        }

        /// <summary>
        /// Recomputes the TargetIndex of every wrapper sharing the spirit. An unknown or empty
        /// spirit is left alone.
        /// </summary>
        internal void IvGLSpiritSharedsChanged(GLSpirit spi)
        {
            List<CADObject2GLSpirit> shareds;
            if (!(this.glspshareds.TryGetValue(spi, out shareds)))
            {
                return;
            }
            if (shareds.Count() == 0)
            {
                return;
            }
            // Recomputes contiguous start indices after a wrapper is removed. For example,
            // wrappers with 3, 2 and 4 points get TargetIndex 0, 3 and 5.
            shareds[0].TargetIndex = 0;
            for (Int32 i = 1; i < shareds.Count(); ++i)
            {
                shareds[i].TargetIndex = (shareds[i - 1].TargetIndex + shareds[i - 1].Points.Count());
            }
        }

        /*********************************
        * 响应 - 命令
        * *******************/

        //
        // 命令：行为检测
        // 
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IMCommand command = MCommand.Get(e.Command);
            // Commands are disabled when there is no Core.
            e.CanExecute = this.Core?.CanExecute(command) ?? false;
        }

        //
        // 命令：行为
        // 
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IMCommand command = MCommand.Get(e.Command);
            // Execution goes to Core with the command looked up by MCommand.Get. Without a Core
            // the call does nothing.
            this.Core?.Execute(command);
        }

        /**********************************
        * 响应 - GLCanvas
        * **********************/

        //
        // 响应鼠标进入
        //
        private void UI_CADPanel_CADMouseEnter(object sender, CADPanelMouseEventArgs e)
        {
            // The first hit, if any, becomes the hovered object, and the mouse action under the
            // pointer is recorded along with it.
            this.cursor.IsVisible = true;
            this.editing.IsMouseOver = true;
            this.mousehit.HitObject = e.Hits.FirstOrDefault();
            this.mouseactionhit.HitAction = e.MouseAction;
        }

        //
        // 响应鼠标离开
        //
        private void UI_CADPanel_CADMouseLeave(object sender, CADPanelMouseEventArgs e)
        {
            // Leaving the canvas hides the drawn cursor and clears both hover states, so a later
            // click cannot act on an object under a pointer that has left.
            this.cursor.IsVisible = false;
            this.editing.IsMouseOver = false;
            this.mousehit.HitObject = null;
            this.mouseactionhit.HitAction = null;
        }

        //
        // 响应鼠标移动
        //
        private void UI_CADPanel_CADMouseMove(object sender, CADPanelMouseEventArgs e)
        {
            // MousePoint and the cursor use the canvas point. The editing step gets both the WPF
            // point and the canvas point.
            this.MousePoint = e.Point;
            this.cursor.Point = e.Point;
            this.editing.WpfPoint = e.WpfPoint;
            this.editing.MousePoint = e.Point;
            this.mousehit.HitObject = e.Hits.FirstOrDefault();
            this.mouseactionhit.HitAction = e.MouseAction;
            switch (this.GlobalMode)
            {
            case CADGlobalMode.Normal:
            case CADGlobalMode.RoutePreview:
            case CADGlobalMode.RouteSelecting:
            case CADGlobalMode.RouteHandle:
            case CADGlobalMode.RouteDone:
                // Keyboard focus follows the mouse in the non-drawing modes, so Escape and the
                // arrow keys reach the canvas.
                Keyboard.Focus(UI_CADPanel);
                break;
            }
        }

        //
        // 响应鼠标按下
        //
        private void UI_CADPanel_CADMouseDown(object sender, CADPanelMouseEventArgs e)
        {
            ICADObject obj = this.mousehit.HitObject;
            ICADMouseAction action = mouseactionhit.HitAction;
            // A click either starts a mouse action, adds the hovered object to the selection, or
            // starts a box select, depending on the mode. While a step is active, the click
            // confirms it.
            switch (this.GlobalMode) {
            case CADGlobalMode.Normal:
                // A mouse action under the pointer takes priority over selecting the hovered
                // object. An empty click begins a box select.
                if (action != null) {
                    this.StartAction(action);
                }
                else {
                    if (obj != null) {
                        this.select.Add(obj);
                    }
                    else {
                        this.StartSelecting();
                    }
                }
                break;
            case CADGlobalMode.RoutePreview:
            case CADGlobalMode.RouteSelecting:
            case CADGlobalMode.RouteDone:
                if (this.editing.Step != null) {
                    this.editing.Decide();
                }
                else {
                    if (obj != null) {
                        this.select.Add(obj);
                    }
                    else {
                        this.StartSelecting();
                    }
                }
                break;
            case CADGlobalMode.RouteHandle:
                // A click on empty space in handle mode does nothing.
                if (obj != null) {
                    this.select.Add(obj);
                    // In handle mode, the clicked object is also passed to the route.
                    this.Route?.Handle(obj);
                }
                break;
            case CADGlobalMode.Create:
            case CADGlobalMode.Select:
            case CADGlobalMode.Operation:
                // In the drawing and selecting modes, every click is passed to the active step,
                // whatever is under the pointer.
                this.editing.Decide();
                break;
            }
        }

        //
        // 响应鼠标抬起
        //
        private void UI_CADPanel_CADMouseUp(object sender, CADPanelMouseEventArgs e)
        {

        }

        //
        // 响应鼠标滚轮
        //
        private void UI_CADPanel_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            GL.Canvas.GLCanvasTransformAnim tfmx = new GL.Canvas.GLCanvasTransformAnim();
            GL.Canvas.GLCanvasTransformAnim tfmy = new GL.Canvas.GLCanvasTransformAnim();
            tfmx.E = GL.Canvas.Enum_GLCanvasTransformAnim.ScaleX;
            tfmy.E = GL.Canvas.Enum_GLCanvasTransformAnim.ScaleY;
            tfmx.Center = tfmy.Center = this.MousePoint;
            // Scrolling down zooms by +25% of the current scale. Scrolling up zooms by -20%. Both
            // are centred on the mouse point and animated on each axis separately.
            if (e.Delta < 0) {
                // For example, with ScaleX at 2, scrolling down animates a change of +0.5 and
                // scrolling up a change of -0.4. A zero Delta does nothing.
                tfmx.LinearAndQuadStop(UI_CADPanel.ScaleX * 0.25f, 5, 10);
                tfmy.LinearAndQuadStop(UI_CADPanel.ScaleY * 0.25f, 5, 10);
                UI_CADPanel.AnimationPlay(tfmx);
                UI_CADPanel.AnimationPlay(tfmy);
            }
            else if (e.Delta > 0) {
                tfmx.LinearAndQuadStop(UI_CADPanel.ScaleX * -0.20f, 5, 10);
                tfmy.LinearAndQuadStop(UI_CADPanel.ScaleY * -0.20f, 5, 10);
                UI_CADPanel.AnimationPlay(tfmx);
                UI_CADPanel.AnimationPlay(tfmy);
            }
        }

        //
        // 响应 GLCanvas 键盘按下
        //
        private void UI_CADPanel_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
            case Key.Escape:
                {
                    // Escape has no effect in Create, Select, Operation or Move here. The modes it
                    // handles clear the selection first, where that applies, before leaving.
                    switch (this.GlobalMode)
                    {
                    case CADGlobalMode.Normal:
                        this.select.Clear();
                        break;
                    case CADGlobalMode.RouteSelecting:
                        // The first Escape clears the selection, and the next one leaves the mode.
                        if (this.select.Count > 0) {
                            this.select.Clear();
                        }
                        else {
                            this.CancelRouteSubmode();
                        }
                        break;
                    case CADGlobalMode.RouteHandle:
                        this.CancelRouteSubmode();
                        break;
                    case CADGlobalMode.RoutePreview:
                    case CADGlobalMode.RouteDone:
                        if (this.select.Count > 0) {
                            this.select.Clear();
                        }
                        else {
                            this.CancelGlobalMode();
                        }
                        break;
                    }
                }
                break;
            case Key.Left:
                {
                    if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                    {
                        break;
                    }
                    e.Handled = true;
                    GL.Canvas.GLCanvasTransformAnim anim = new GL.Canvas.GLCanvasTransformAnim();
                    anim.E = GL.Canvas.Enum_GLCanvasTransformAnim.TranslateX;
                    // The pan distance is divided by the scale, so each key press moves about the
                    // same distance on screen at any zoom. Keys with modifiers are not handled.
                    anim.LinearAndQuadStop(-100 / UI_CADPanel.ScaleX, 10, 10);
                    UI_CADPanel.AnimationPlay(anim);
                }
                break;
            case Key.Right:
                {
                    if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                    {
                        break;
                    }
                    e.Handled = true;
                    GL.Canvas.GLCanvasTransformAnim anim = new GL.Canvas.GLCanvasTransformAnim();
                    anim.E = GL.Canvas.Enum_GLCanvasTransformAnim.TranslateX;
                    anim.LinearAndQuadStop(100 / UI_CADPanel.ScaleX, 10, 10);
                    UI_CADPanel.AnimationPlay(anim);
                }
                break;
            case Key.Up:
                {
                    if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                    {
                        break;
                    }
                    e.Handled = true;
                    GL.Canvas.GLCanvasTransformAnim anim = new GL.Canvas.GLCanvasTransformAnim();
                    anim.E = GL.Canvas.Enum_GLCanvasTransformAnim.TranslateY;
                    // Up moves by +100 divided by ScaleY and Down by -100, so the Y direction
                    // follows the panel's transform sign.
                    anim.LinearAndQuadStop(100 / UI_CADPanel.ScaleY, 10, 10);
                    UI_CADPanel.AnimationPlay(anim);
                }
                break;
            case Key.Down:
                {
                    if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                    {
                        break;
                    }
                    e.Handled = true;
                    GL.Canvas.GLCanvasTransformAnim anim = new GL.Canvas.GLCanvasTransformAnim();
                    anim.E = GL.Canvas.Enum_GLCanvasTransformAnim.TranslateY;
                    anim.LinearAndQuadStop(-100 / UI_CADPanel.ScaleY, 10, 10);
                    UI_CADPanel.AnimationPlay(anim);
                }
                break;
            }
        }

        //
        // 响应 GLCanvas 键盘抬起
        //
        private void UI_CADPanel_KeyUp(object sender, KeyEventArgs e)
        {
        }

        //
        // CAD 对象集合改变
        //
        private void OnCADSequenceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!(sender is ICADSequence))
            {
                return;
            }
            ICADSequence seq = (sender as ICADSequence);
            // Only event hooks and align entries are updated for sequence items. The drawing is
            // left to the CADObject2GLSpirit of the enclosing object.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // On Reset only additions are made. Items removed by the reset keep whatever
                // tracking they had.
                for (Int32 i = 0; i < seq.GetItemsCount(); ++i)
                {
                    ICADObject o = seq.GetItem(i);
                    this.Event_Add(o);
                    this.AlignX_Add(o);
                    this.AlignY_Add(o);
                }
            }
            else
            {
                // Removed items are unhooked and their align keys deleted before new items are
                // added, so a replaced item ends up tracked once.
                if (e.OldItems != null)
                {
                    foreach (ICADObject o in e.OldItems)
                    {
                        this.Event_Remove(o);
                        this.AlignX_Remove(o);
                        this.AlignY_Remove(o);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (ICADObject o in e.NewItems)
                    {
                        this.Event_Add(o);
                        this.AlignX_Add(o);
                        this.AlignY_Add(o);
                    }
                }
            }
        }

        //
        // CAD 对象属性改变中
        //
        private void OnCADObjectPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is ICADObject))
            {
                return;
            }
            ICADObject obj = (sender as ICADObject);
            // Only StartPoint and EndPoint changes move align keys. Changes to other properties
            // leave the trees unchanged.
            switch (e.PropertyName)
            {
            case "StartPoint":
                {
                    // The align trees are keyed by coordinate value. The old point is removed
                    // here, before the change, while its value still matches the stored key.
                    // OnCADObjectPropertyChanged adds the new value back.
                    if (!(obj is ICADSequence))
                    {
                        CADAlignPoint apx = new CADAlignPoint(obj, Enum_CADAlignPoint.StartPoint, false);
                        CADAlignPoint apy = new CADAlignPoint(obj, Enum_CADAlignPoint.StartPoint, true);
                        this.alignxs.Remove(apx);
                        this.alignys.Remove(apy);
                    }
                }
                break;
            case "EndPoint":
                {
                    if (!(obj is ICADSequence))
                    {
                        // Same removal as for StartPoint, for the end point in both trees.
                        CADAlignPoint apx = new CADAlignPoint(obj, Enum_CADAlignPoint.EndPoint, false);
                        CADAlignPoint apy = new CADAlignPoint(obj, Enum_CADAlignPoint.EndPoint, true);
                        this.alignxs.Remove(apx);
                        this.alignys.Remove(apy);
                    }
                }
                break;
            }
        }

        //
        // CAD 对象属性改变后
        //
        private void OnCADObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is ICADObject))
            {
                return;
            }
            ICADObject obj = (sender as ICADObject);
            switch (e.PropertyName)
            {
            case "StartPoint":
                {
                    // Re-adds the moved start point under its new value in both trees. It runs
                    // after the change, paired with the removal done in
                    // OnCADObjectPropertyChanging.
                    if (!(obj is ICADSequence))
                    {
                        CADAlignPoint apx = new CADAlignPoint(obj, Enum_CADAlignPoint.StartPoint, false);
                        CADAlignPoint apy = new CADAlignPoint(obj, Enum_CADAlignPoint.StartPoint, true);
                        this.alignxs.Add(apx, apx);
                        this.alignys.Add(apy, apy);
                    }
                }
                break;
            case "EndPoint":
                {
                    if (!(obj is ICADSequence))
                    {
                        CADAlignPoint apx = new CADAlignPoint(obj, Enum_CADAlignPoint.EndPoint, false);
                        CADAlignPoint apy = new CADAlignPoint(obj, Enum_CADAlignPoint.EndPoint, true);
                        this.alignxs.Add(apx, apx);
                        this.alignys.Add(apy, apy);
                    }
                }
                break;
            }
        }

        //
        // 响应 Routed 属性变化
        //
        private void OnRoutePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Completed")
            {
                // Invoke runs the panel update on the control's UI thread, whichever thread raised
                // Completed.
                this.Dispatcher.Invoke(this.UpdatePanelVisible);
            }
        }

        //
        // 响应 Routed 集合变化
        //
        private void OnRouteCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The dashed lines are rebuilt on every change. The arrows are updated incrementally,
            // except on Reset.
            this.ResetRouteDash();
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.ResetRouteArrow();
            }
            else
            {
                if (e.OldItems != null)
                {
                    // The changed items are cast to routed objects, so arrows are removed or added
                    // only for them.
                    this.route2glsp.RemoveRange(e.OldItems.Cast<Common.CAD.Routes.ICADRoutedObject>());
                }
                if (e.NewItems != null)
                {
                    this.route2glsp.AddRange(e.NewItems.Cast<Common.CAD.Routes.ICADRoutedObject>());
                }
            }
        }

        /***************************
        * 响应 - 对话框
        * ********************/
        
        //
        // 确认是否正在选择轨迹起始点
        //
        public bool IsHandSelectingStartPoint()
        {
            // True while the hand start-point step set by StartPointSelectDialog_Hand is the
            // active editing step.
            return (this.editing.Step is AutoSortSetStartPointStep);
        }

        //
        // 响应对话框切换： 切换至手选模式
        //
        private void StartPointSelectDialog_Hand(object sender, RoutedEventArgs e)
        {
            // Both route submodes are left first, which also resets GlobalMode through
            // CancelEditing. After that the hand-selection step is installed.
            this.CancelRouteSubmodeForce();
            this.editing.Step = new AutoSortSetStartPointStep(this.Core, this);
        }

        //
        // 响应对话框切换： 切换自动模式
        //
        private void StartPointSelectDialog_Auto(object sender, RoutedEventArgs e)
        {
            CADRouteSortCtxAuto ctx = new CADRouteSortCtxAuto();
            ctx.StartPoint = null;
            // The previous route is passed as history. StartPoint stays null, so the sorter
            // chooses where to start.
            ctx.HistorialRoute = this.Route;
            // The previous route is saved in ctx before the submodes are cancelled. Assigning the
            // sorter's result to Route then runs OnRouteChanged for the new route.
            this.CancelRouteSubmodeForce();
            using (CADRouteAutoSorter sor = new CADRouteAutoSorter(ctx))
            {
                this.Route = sor.Create(this.Core);
            }
            this.GlobalMode = CADGlobalMode.RouteDone;
        }

        //
        // 响应是否确定放弃路线
        //
        private void ExistedRouteDialog_Yes(object sender, RoutedEventArgs e)
        {
            switch (this.existedroutedialog.Action)
            {
            case Enum_CADExistedRouteDialogAction.AutoSortNext:
                {
                    // After a 200 ms wait on a worker thread, the start point dialog is opened
                    // back on the UI dispatcher.
                    Task.Factory.StartNew(() =>
                                              {
                                                  System.Threading.Thread.Sleep(200);
                                                  App.MW.DispatcherInvoke((() =>
                                                    {
                                                        App.MW.DialogEnter(this.selectp0dialog);
                                                    }));
                                              });
                }
                break;
            case Enum_CADExistedRouteDialogAction.KeepRoute:
                {
                    // The route is kept as it is and only the submode is left.
                    this.CancelRouteSubmodeForce();
                }
                break;
            case Enum_CADExistedRouteDialogAction.ClearRoute:
                {
                    // The route is emptied before the submode is left.
                    this.Route?.Clear();
                    this.CancelRouteSubmodeForce();
                }
                break;
            }
        }

        //
        // 响应公式是否确认
        //
        private void FormulaDialog_Yes(object sender, RoutedEventArgs e)
        {
            if (!(sender is CADFormulaInputDialog))
            {
                return;
            }
            CADFormulaInputDialog dlg = (sender as CADFormulaInputDialog);
            // A null formula closes without creating a curve.
            if (dlg.Formula == null)
            {
                return;
            }
            // The curve is built from the dialog's direction flag and formula and handed to a
            // FormulaCurveStep with index 0. GlobalMode is set to Create before the step, matching
            // the default branch of StartEditing.
            CADFormulaCurve object0 = new CADFormulaCurve();
            object0.IsY2X = dlg.IsY2X;
            object0.Formula = dlg.Formula;
            FormulaCurveStep step0 = new FormulaCurveStep(App.MC.GetCommand(Enum_MUICommand.CAD_CreateFormulaCurve), this.Core, object0, 0);
            this.GlobalMode = CADGlobalMode.Create;
            this.editing.Step = step0;
        }
    }
}
