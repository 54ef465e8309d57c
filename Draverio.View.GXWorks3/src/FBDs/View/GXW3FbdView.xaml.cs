/*
 * Renders a diagram core on a scrollable grid canvas and keeps controls only for the objects
 * inside the visible viewport. Scrolling updates ViewportStart and ViewportSize. Changes to Core
 * or to the viewport only set a dirty flag. While the control is visible, a 200 ms DispatcherTimer
 * collects the GetU/GetV objects of every visible cell, detaches views whose objects have left the
 * viewport, and creates views for new ones. Detached views are pooled by type and reused before
 * any new view is constructed, and object2views maps each object on screen to its view.
 */
using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.View.GXWorks3.FBDs.View
{
    /// <summary>
    /// GXW3FbdView.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3FbdView : UserControl
    {
        public static double Scale => _g_Scale;

        public static double UnitWidth => _g_UnitWidth;

        public static double UnitHeight => _g_UnitHeight;

        public static double ContactWidth => _g_ContactWidth;

        public static double ContactHeight => _g_ContactHeight;

        public static double CoilWidth => _g_CoilWidth;

        public static double CoilHeight => _g_CoilHeight;

        /// <summary>
        /// Backing values for the static properties above: at scale 1.0 each grid cell is 20 by 20
        /// pixels, and within this file these values are only read.
        /// </summary>
        private static double _g_Scale = 1.0;
        private static double _g_UnitWidth = 20.0;
        private static double _g_UnitHeight = 20.0;
        private static double _g_ContactWidth = 20.0;
        private static double _g_ContactHeight = 20.0;
        private static double _g_CoilWidth = 20.0;
        private static double _g_CoilHeight = 20.0;

        public static void InvalidateWidthAndHeight()
        {
            
        }

        /// <summary>
        /// Converts a grid cell to the pixel position of its top-left corner; for example, cell (3,
        /// 2) becomes (60, 40) with the default units.
        /// </summary>
        public static Point GetPoint(int x, int y)
        {
            return new Point(x * UnitWidth, y * UnitHeight);
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
            (
                "Core",
                typeof(GXW3FbdCore),
                typeof(GXW3FbdView),
                new PropertyMetadata
                    (
                        default(GXW3FbdCore),
                        new PropertyChangedCallback(OnPropertyChanged_Core)
                    )
            );

        public static readonly DependencyProperty ViewportStartProperty = DependencyProperty.Register
            (
                "ViewportStart",
                typeof(IntPoint),
                typeof(GXW3FbdView),
                new PropertyMetadata
                    (
                        default(IntPoint),
                        new PropertyChangedCallback(OnPropertyChanged_ViewportStart)
                    )
            );

        public static readonly DependencyProperty ViewportSizeProperty = DependencyProperty.Register
            (
                "ViewportSize",
                typeof(IntSize),
                typeof(GXW3FbdView),
                new PropertyMetadata
                    (
                        default(IntSize),
                        new PropertyChangedCallback(OnPropertyChanged_ViewportSize)
                    )
            );

        /// <summary>
        /// Holds detached views for reuse, keyed by each view's runtime type; RemoveView adds to
        /// the end of a list and FindResourceOrCreate takes from the end.
        /// </summary>
        private Dictionary<Type, List<FrameworkElement>> viewresources = new Dictionary<Type, List<FrameworkElement>>();

        /// <summary>
        /// Maps each object on screen to its single view; AttachView uses Dictionary.Add, so
        /// attaching a second view for the same object throws, and OnTimer therefore checks
        /// ContainsKey first.
        /// </summary>
        private Dictionary<GXW3FbdObject, FrameworkElement> object2views = new Dictionary<GXW3FbdObject, FrameworkElement>();

        public GXW3FbdView()
        {
            InitializeComponent();
        }

        public GXW3FbdCore Core
        {
            set { SetValue(CoreProperty, value); }
            get { return (GXW3FbdCore)GetValue(CoreProperty); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3FbdView)
            {
                ((GXW3FbdView)d).OnCoreChanged(e);
            }
        }

        /// <summary>
        /// The canvas is resized first so the scroll extent matches the new core. The offsets are
        /// then reset to the origin and the viewport is read back from the scroll viewer. Finally a
        /// rebuild is flagged for the next timer tick.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            ResizeCanvas();
            ResetViewport();
            UpdateViewport();
            UpdateViewAsync();
        }

        public IntPoint ViewportStart
        {
            set { SetValue(ViewportStartProperty, value); }
            get { return (IntPoint)GetValue(ViewportStartProperty); }
        }

        private static void OnPropertyChanged_ViewportStart(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is GXW3FbdView)
            {
                ((GXW3FbdView)d).OnViewportStartChanged(e);
            }
        }

        protected virtual void OnViewportStartChanged(DependencyPropertyChangedEventArgs e)
        {
            // UpdateViewport sets this flag while it copies the scroll position into
            // ViewportStart, which keeps this handler from scrolling back to whole-cell offsets.
            if (_ignore_viewportstart_changed) return;
            // While this flag is set, UI_ScrollViewer_ScrollChanged returns without calling
            // UpdateViewport.
            _ignore_scroll_changed = true;
            // For example, ViewportStart (5, 3) scrolls to offsets 100 and 60 with the default
            // units.
            UI_ScrollViewer.ScrollToHorizontalOffset(ViewportStart.X * UnitWidth);
            UI_ScrollViewer.ScrollToVerticalOffset(ViewportStart.Y * UnitHeight);
            _ignore_scroll_changed = false;

            UpdateViewAsync();
        }

        public IntSize ViewportSize
        {
            // Only UpdateViewport sets this, from the scroll viewer's visible area.
            protected set { SetValue(ViewportSizeProperty, value); }
            get { return (IntSize)GetValue(ViewportSizeProperty); }
        }

        private static void OnPropertyChanged_ViewportSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3FbdView)
            {
                ((GXW3FbdView)d).OnViewportSizeChanged(e);
            }
        }

        protected virtual void OnViewportSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateViewAsync();
        }

        protected void ResizeCanvas()
        {
            var core = Core;
            if (core == null)
            {
                // With no core the canvas is 4 by 4 cells, which is 80 by 80 pixels with the
                // default units.
                UI_Canvas.Width = UnitWidth * 4;
                UI_Canvas.Height = UnitHeight * 4;
                return;
            }
            UI_Canvas.Width = UnitWidth * core.Width;
            UI_Canvas.Height = UnitHeight * core.Height;
        }

        protected void ResetViewport()
        {
            UI_ScrollViewer.ScrollToVerticalOffset(0.0);
            UI_ScrollViewer.ScrollToHorizontalOffset(0.0);
        }

        protected void UpdateViewport()
        {
            // The int casts truncate: a horizontal offset of 130 gives cell 6, and a viewport 410
            // wide gives 20 whole cells.
            int left = (int)(UI_ScrollViewer.HorizontalOffset / UnitWidth);
            int top = (int)(UI_ScrollViewer.VerticalOffset / UnitHeight);
            int width = (int)(UI_ScrollViewer.ViewportWidth / UnitWidth);
            int height = (int)(UI_ScrollViewer.ViewportHeight / UnitHeight);

            // Setting this flag makes OnViewportStartChanged return at once, so it neither scrolls
            // nor flags a rebuild. A size change still flags one through OnViewportSizeChanged.
            _ignore_viewportstart_changed = true;
            ViewportStart = new IntPoint(left, top);
            ViewportSize = new IntSize(width, height);
            _ignore_viewportstart_changed = false;
        }

        /// <summary>
        /// Only marks the view dirty. The next timer tick does the work, so several changes within
        /// one 200 ms interval lead to a single rebuild.
        /// </summary>
        protected void UpdateViewAsync()
        {
            _view_delay_updated = true;
        }

        /// <summary>
        /// Returns the most recently pooled instance of T if one exists. Otherwise it invokes a
        /// public constructor with no parameters through reflection, and returns null if there is
        /// none.
        /// </summary>
        protected FrameworkElement FindResourceOrCreate<T>()
            where T : FrameworkElement
        {
            var type = typeof(T);

            List<FrameworkElement> list = null;
            if(viewresources.TryGetValue(type, out list)&&list.Count>0)
            {
                var ret = list.LastOrDefault();
                list.RemoveAt(list.Count - 1);
                return ret;
            }
            ConstructorInfo ctr = null;
            foreach (var t in type.GetConstructors())
            {
                if(t.GetParameters().Length == 0)
                {
                    ctr = t;
                    break;
                }
            }
            if(ctr != null)
            {
                return ctr.Invoke(new object[0]) as FrameworkElement;
            }
            return null;
        }

        /// <summary>
        /// Tests the object's runtime type in a fixed order and uses the first match, so a type
        /// that passes an earlier check gets that view. Routes share the connector view, and every
        /// other object gets GXW3FbdUnknownView. Each view is attached to the canvas and registered
        /// in object2views.
        /// </summary>
        protected FrameworkElement CreateView(GXW3FbdObject obj)
        {
            if (obj is GXW3FbdValue)
            {
                var value = (GXW3FbdValue)obj;
                var view = FindResourceOrCreate<GXW3FbdValueView>();
                AttachView(view, value);
                return view;
            }
            if(obj is GXW3FbdContact)
            {
                var value = (GXW3FbdContact)obj;
                var view = FindResourceOrCreate<GXW3FbdContactView>();
                AttachView(view, value);
                return view;
            }
            if (obj is GXW3FbdCoil)
            {
                var value = (GXW3FbdCoil)obj;
                var view = FindResourceOrCreate<GXW3FbdCoilView>();
                AttachView(view, value);
                return view;
            }
            if (obj is GXW3FbdRect)
            {
                var value = (GXW3FbdRect)obj;
                var view = FindResourceOrCreate<GXW3FbdRectView>();
                AttachView(view, value);
                return view;
            }
            if (obj is GXW3FbdJump)
            {
                var value = (GXW3FbdJump)obj;
                var view = FindResourceOrCreate<GXW3FbdJumpView>();
                AttachView(view, value);
                return view;
            }
            if (obj is GXW3FbdLabel)
            {
                var value = (GXW3FbdLabel)obj;
                var view = FindResourceOrCreate<GXW3FbdLabelView>();
                AttachView(view, value);
                return view;
            }
            if (obj is GXW3FbdConnector)
            {
                var value = (GXW3FbdConnector)obj;
                var view = FindResourceOrCreate<GXW3FbdConnectorView>();
                AttachView(view, value);
                return view;
            }
            if(obj is GXW3FbdRoute)
            {
                var value = (GXW3FbdRoute)obj;
                var view = FindResourceOrCreate<GXW3FbdConnectorView>();
                AttachView(view, value);
                return view;
            }
            {
                var value = obj;
                var view = FindResourceOrCreate<GXW3FbdUnknownView>();
                AttachView(view, value);
                return view;
            }
        }

        /// <summary>
        /// Creates the per-type pool list on first use, detaches the view, then stores it for
        /// FindResourceOrCreate to reuse.
        /// </summary>
        protected void RemoveView(FrameworkElement fe)
        {
            var type = fe.GetType();
            List<FrameworkElement> list = null;
            if (!viewresources.TryGetValue(type, out list))
            {
                list = new List<FrameworkElement>();
                viewresources.Add(type, list);
            }
            DetachView(fe);
            list.Add(fe);
        }

        protected void AttachView(FrameworkElement fe, GXW3FbdObject obj)
        {
            // A view without the interface gets no Core but is still added to the canvas and to
            // the map.
            if(fe is IGXW3FbdObjectView)
            {
                ((IGXW3FbdObjectView)fe).Core = obj;
            }
            UI_Canvas.Children.Add(fe);
            object2views.Add(obj, fe);
        }

        protected void DetachView(FrameworkElement fe)
        {
            if (fe is IGXW3FbdObjectView)
            {
                var view = (IGXW3FbdObjectView)fe;
                var core = view.Core;
                if(core != null)
                {
                    if (object2views.ContainsKey(core))
                    {
                        object2views.Remove(core);
                    }
                    // Clearing Core hides a GXW3FbdValueView through its Update, so a pooled view
                    // shows nothing.
                    view.Core = null;
                }
            }
            UI_Canvas.Children.Remove(fe);
        }

        /// <summary>
        /// The timer exists only while the control is visible: it is created and started on
        /// becoming visible, then stopped and dropped on hiding, so a hidden view does no
        /// rebuilding.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if(e.Property == UserControl.IsVisibleProperty)
            {
                if (IsVisible)
                {
                    timer = new DispatcherTimer();
                    timer.Interval = TimeSpan.FromMilliseconds(200.0);
                    timer.Tick += OnTimer;
                    timer.Start();
                }
                else
                {
                    timer.Tick -= OnTimer;
                    timer.Stop();
                    timer = null;
                }
            }
        }
        DispatcherTimer timer;

        private bool _view_delay_updated = false;
        private bool _ignore_viewportstart_changed = false;
        private bool _ignore_scroll_changed = false;

        private void OnTimer(object sender, EventArgs e)
        {
            var core = Core;
            // With no core, every view returns to the pool on each tick, whatever the dirty flag
            // says. The values are copied with ToArray because RemoveView removes map entries, and
            // changing a dictionary while enumerating it throws.
            if (core == null)
            {
                foreach (var fe in object2views.Values.ToArray())
                {
                    RemoveView(fe);
                }
                return;
            }
            // The flag is cleared before rebuilding, so a change made later sets it again for the
            // next tick.
            if (!_view_delay_updated) return;
            _view_delay_updated = false;

            // A set keeps one entry for an object that covers several cells.
            HashSet<GXW3FbdObject> objs = new HashSet<GXW3FbdObject>();

            int left = ViewportStart.X;
            int top = ViewportStart.Y;
            int width = ViewportSize.W;
            int height = ViewportSize.H;
            // For example, start (6, 2) and size (20, 15) scan x from 6 to 25 and y from 2 to 16.
            // That is 300 cells, each giving up to two objects.
            for (int x = left; x < left + width; x++)
            {
                for (int y = top; y < top + height; y++)
                {
                    var u = core.GetU(x, y);
                    var v = core.GetV(x, y);
                    if(u!=null&&!objs.Contains(u))
                    {
                        objs.Add(u);
                    }
                    if(v!=null&&!objs.Contains(v))
                    {
                        objs.Add(v);
                    }
                }
            }

            // The keys are snapshotted because RemoveView removes entries from object2views during
            // the loop.
            foreach(var t in object2views.Keys.ToArray())
            {
                if(!objs.Contains(t))
                {
                    FrameworkElement fe = null;
                    if (object2views.TryGetValue(t, out fe))
                    {
                        RemoveView(fe);
                    }
                }
            }

            // Only objects without a view get one, so an object that stays in view keeps the
            // control it already has.
            foreach(var t in objs)
            {
                if(!object2views.ContainsKey(t))
                {
                    CreateView(t);
                }
            }
        }

        private void UI_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // This skips the update while OnViewportStartChanged is setting offsets; otherwise
            // user scrolling or resizing refreshes ViewportStart and ViewportSize.
            if (_ignore_scroll_changed) return;
            UpdateViewport();
        }
    }
}
