/*
 * Implements a repeat button that scrolls one line right or down and registers itself with scroll
 * listeners higher in the visual tree. Orientation decides the triangle in ArrowShape and whether
 * Command is LineRightCommand or LineDownCommand. On load the button looks up a generic, a
 * vertical and a horizontal listener and sets itself as their MoreButton for the current
 * orientation. On unload or an orientation change it first removes itself from the listeners of
 * the old orientation. The two "OutOfCaptured" flags are plain dependency properties with no
 * behaviour in this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Draverio.Extensions;

namespace Draverio.Common.UI.Thumbs
{
    /// <summary>
    /// 目前仅支持垂直或水平的滚动条按钮
    /// （当前版本会重写按钮码表）
    /// </summary>
    public partial class ScrollThumbMoreButton : RepeatButton
    {
        /// <summary>
        /// Listeners found among the ancestors on load; all three are null before load and after
        /// unload.
        /// </summary>
        IScrollListener lis;
        IVerticalScrollListener lisv;
        IHorizontalScrollListener lish;

        public ScrollThumbMoreButton()
            : base()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the default Horizontal arrow and command are in
            // place even when Orientation is never set.
            this.UpdateOrientation();

            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        #region 属性：Orientation [System.Windows.Controls.Orientation]

        /// <summary>
        /// 滚动条的方向属性
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation",
                typeof(Orientation), typeof(ScrollThumbMoreButton),
                new PropertyMetadata(Orientation.Horizontal,
                new PropertyChangedCallback(OnPropertyChanged_Orientation)));

        public Orientation Orientation
        {
            get { return (Orientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        private static void OnPropertyChanged_Orientation(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d as ScrollThumbMoreButton != null)
                (d as ScrollThumbMoreButton).OnOrientationChanged(e);
        }

        /// <summary>
        /// The arrow and command are rebuilt first. Then the old orientation's registration is
        /// removed before the new one is made, so a listener never points at the button under a
        /// stale orientation. Before load all listeners are null and only the arrow and command
        /// change.
        /// </summary>
        protected virtual void OnOrientationChanged(
            DependencyPropertyChangedEventArgs e)
        {
            this.UpdateOrientation();

            this.ListenerLeave((Orientation)e.OldValue);
            this.ListenerEnter((Orientation)e.NewValue);
        }

        #endregion

        #region 属性：ArrowShape [Geometry]

        /// <summary>
        /// 箭头Path <see cref="Data"/> 属性
        /// </summary>
        public static readonly DependencyProperty ArrowShapeProperty =
            DependencyProperty.Register("ArrowShape",
                typeof(System.Windows.Media.Geometry), typeof(ScrollThumbMoreButton),
                new PropertyMetadata(null,
                new PropertyChangedCallback(OnPropertyChanged_ArrowShape)));

        public System.Windows.Media.Geometry ArrowShape
        {
            get { return (System.Windows.Media.Geometry)this.GetValue(ArrowShapeProperty); }
            set { this.SetValue(ArrowShapeProperty, value); }
        }

        private static void OnPropertyChanged_ArrowShape(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d as ScrollThumbMoreButton != null)
                (d as ScrollThumbMoreButton).OnArrowShapeChanged(e);
        }

        protected virtual void OnArrowShapeChanged(
            DependencyPropertyChangedEventArgs e)
        {
            // nothing
        }

        #endregion

        
        #region 属性：IsMouseOverOutOfCaptured [bool]

        /// <summary>
        /// 鼠标在滚动条外是否有效的属性
        /// </summary>
        public static readonly DependencyProperty IsMouseOverOutOfCapturedProperty =
            DependencyProperty.Register("IsMouseOverOutOfCaptured",
                typeof(bool), typeof(ScrollThumbMoreButton),
                new PropertyMetadata(false,
                new PropertyChangedCallback(OnPropertyChanged_IsMouseOverOutOfCaptured)));

        public bool IsMouseOverOutOfCaptured
        {
            get { return (bool)this.GetValue(IsMouseOverOutOfCapturedProperty); }
            set { this.SetValue(IsMouseOverOutOfCapturedProperty, value); }
        }

        private static void OnPropertyChanged_IsMouseOverOutOfCaptured(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d as ScrollThumbMoreButton != null)
                (d as ScrollThumbMoreButton).OnIsMouseOverOutOfCapturedChanged(e);
        }

        private void OnIsMouseOverOutOfCapturedChanged(
            DependencyPropertyChangedEventArgs e)
        {
            // nothing
        }

        #endregion

        #region 属性：IsPressedOutOfCaptured [bool]

        /// <summary>
        /// 鼠标在滚动条外是否有效的属性
        /// </summary>
        public static readonly DependencyProperty IsPressedOutOfCapturedProperty =
            DependencyProperty.Register("IsPressedOutOfCaptured",
                typeof(bool), typeof(ScrollThumbMoreButton),
                new PropertyMetadata(false,
                new PropertyChangedCallback(OnPropertyChanged_IsPressedOutOfCaptured)));

        public bool IsPressedOutOfCaptured
        {
            get { return (bool)this.GetValue(IsPressedOutOfCapturedProperty); }
            set { this.SetValue(IsPressedOutOfCapturedProperty, value); }
        }

        private static void OnPropertyChanged_IsPressedOutOfCaptured(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d as ScrollThumbMoreButton != null)
                (d as ScrollThumbMoreButton).OnIsPressedOutOfCapturedChanged(e);
        }

        private void OnIsPressedOutOfCapturedChanged(
            DependencyPropertyChangedEventArgs e)
        {
            // nothing
        }

        #endregion

        /// <summary>
        /// Builds a closed, filled triangle 4 units deep and 8 wide: right-pointing through (0,0),
        /// (4,4), (0,8) for Horizontal, down-pointing through (0,0), (4,4), (8,0) for Vertical.
        /// </summary>
        protected void UpdateOrientation()
        {
            double dimension = 8;
            double loaf = 4;
            System.Windows.Media.StreamGeometry sg = new System.Windows.Media.StreamGeometry();
            if (this.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                using (StreamGeometryContext sgc = sg.Open())
                {
                    sgc.BeginFigure(new System.Windows.Point(0, 0), true, true);
                    sgc.LineTo(new System.Windows.Point(loaf, dimension / 2), true, true);
                    sgc.LineTo(new System.Windows.Point(0, dimension), true, true);
                }
                // The command travels with the arrow, so a right arrow always scrolls right and a
                // down arrow always scrolls down.
                this.Command = ScrollBar.LineRightCommand;
                this.ArrowShape = sg;
            }
            else
            {
                using (StreamGeometryContext sgc = sg.Open())
                {
                    sgc.BeginFigure(new System.Windows.Point(0, 0), true, true);
                    sgc.LineTo(new System.Windows.Point(dimension / 2, loaf), true, true);
                    sgc.LineTo(new System.Windows.Point(dimension, 0), true, true);
                }
                this.Command = ScrollBar.LineDownCommand;
                this.ArrowShape = sg;
            }
        }

        /// <summary>
        /// The orientation-specific listener is preferred. The generic IScrollListener is used only
        /// when no matching one was found, so at most one listener is set.
        /// </summary>
        protected void ListenerEnter(Orientation _ori)
        {
            if (_ori == Orientation.Horizontal)
            {
                if (this.lish != null)
                { this.lish.MoreButton = this; }
                else if (this.lis != null)
                { this.lis.MoreButton = this; }
            }
            else if (_ori == Orientation.Vertical)
            {
                if (this.lisv != null)
                { this.lisv.MoreButton = this; }
                else if (this.lis != null)
                { this.lis.MoreButton = this; }
            }
        }
        /// <summary>
        /// Clears both the specific and the generic listener, but only where MoreButton is still
        /// this button, so another button that took the slot keeps it.
        /// </summary>
        protected void ListenerLeave(Orientation _ori)
        {
            if (_ori == Orientation.Horizontal)
            {
                if (this.lish != null)
                { if (this.lish.MoreButton == this) { this.lish.MoreButton = null; } }
                if (this.lis != null)
                { if (this.lis.MoreButton == this) { this.lis.MoreButton = null; } }
            }
            else if (_ori == Orientation.Vertical)
            {
                if (this.lisv != null)
                { if (this.lisv.MoreButton == this) { this.lisv.MoreButton = null; } }
                if (this.lis != null)
                { if (this.lis.MoreButton == this) { this.lis.MoreButton = null; } }
            }
        }

        /// <summary>
        /// All three lookups run on every load, so re-parenting the button picks up the listeners
        /// of its new place in the tree.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.lis = this.FindAncestor(typeof(IScrollListener)) as IScrollListener;
            this.lisv = this.FindAncestor(typeof(IVerticalScrollListener)) as IVerticalScrollListener;
            this.lish = this.FindAncestor(typeof(IHorizontalScrollListener)) as IHorizontalScrollListener;

            this.ListenerEnter(this.Orientation);
        }

        /// <summary>
        /// Unregisters under the current orientation before dropping the references, since
        /// ListenerLeave needs them to reach the listeners.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.ListenerLeave(this.Orientation);

            this.lis = null;
            this.lisv = null;
            this.lish = null;
        }
    }
}
