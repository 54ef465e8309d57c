/*
 * Draws a translucent highlight over the zone the mouse is over in a POU graphic view. The Hit
 * dependency property holds the current zone, and each change invalidates the visual. OnRender
 * picks the area to paint by zone kind and maps it through the ancestor PouGraphicView, which is
 * looked up on Loaded and dropped on Unloaded. The control is not hit-testable, so mouse input
 * passes through to the elements beneath it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Programs.CodeSys;
using static Draverio.Common.App;

namespace Draverio.View.CodeSys
{
    public class PouMouseView : Control
    {
        /// <summary>
        /// The semi-transparent (alpha 0x80) light blue fill is shared by all instances. It is
        /// frozen in the static constructor, so it is read-only and usable from any thread.
        /// </summary>
        public static readonly System.Windows.Media.Brush MouseOverBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x80, 128, 128, 255));

        #region 依赖属性

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(IPou), typeof(PouMouseView), new PropertyMetadata(null, OnPropertyChanged_Core));

        public static readonly DependencyProperty HitProperty = DependencyProperty.Register(
            "Hit", typeof(IPouJudgeZone), typeof(PouMouseView), new PropertyMetadata(null, OnPropertyChanged_Hit));


        #endregion


        PouGraphicView parent = null;

        static PouMouseView()
        {
            MouseOverBrush.Freeze();
        }

        public PouMouseView()
        {
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;

            this.IsHitTestVisible = false;
        }

        #region 依赖属性

        public IPou Core
        {
            get { return this.GetValue(CoreProperty) as IPou; }
            set { this.SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouMouseView)
                (d as PouMouseView).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public IPouJudgeZone Hit
        {
            get { return this.GetValue(HitProperty) as IPouJudgeZone; }
            set { this.SetValue(HitProperty, value); }
        }

        private static void OnPropertyChanged_Hit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouMouseView)
                (d as PouMouseView).OnHitChanged(e);
        }

        protected virtual void OnHitChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        #endregion


        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The ancestor is needed for TransformGlobal. Until Loaded finds one, OnRender draws
            // nothing.
            this.parent = WPFExtends.FindAncestor<PouGraphicView>(this);
            this.InvalidateVisual();
        }

        /// <summary>
        /// Clearing the ancestor on unload makes OnRender skip drawing until the control is loaded
        /// again.
        /// </summary>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.parent = null;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (this.parent == null) return;
            if (Hit == null) return;

            // For the left and right line containers, the highlight covers the object's whole line
            // area from the parent view object rather than the zone's own rectangle.
            if (Hit.E == Enum_PouJudgeZone.LeftLineUnitContainer)
            {
                Rect r = Hit.Parent.GetLeftLineFullArea(Hit.Obj);
                // TransformGlobal receives the object's network along with the rectangle, so
                // Hit.Obj must be set for every kind that draws.
                r = parent.TransformGlobal(Hit.Obj.Network, r);
                ctx.DrawRectangle(MouseOverBrush, null, r);
            }
            else if (Hit.E == Enum_PouJudgeZone.RightLineUnitContainer)
            {
                Rect r = Hit.Parent.GetRightLineFullArea(Hit.Obj);
                r = parent.TransformGlobal(Hit.Obj.Network, r);
                ctx.DrawRectangle(MouseOverBrush, null, r);
            }
            else if (Hit.E == Enum_PouJudgeZone.TextBox ||
                Hit.E == Enum_PouJudgeZone.Center ||
                Hit.E == Enum_PouJudgeZone.Wire ||
                Hit.E == Enum_PouJudgeZone.Coil ||
                Hit.E == Enum_PouJudgeZone.Set ||
                Hit.E == Enum_PouJudgeZone.Label)
            {
                // These kinds use the zone's own rectangle offset by its parent's location. Any
                // kind not listed draws nothing.
                Rect r = Hit.GetLocation();
                r = parent.TransformGlobal(Hit.Obj.Network, r);
                ctx.DrawRectangle(MouseOverBrush, null, r);
            }
        }
    }
}
