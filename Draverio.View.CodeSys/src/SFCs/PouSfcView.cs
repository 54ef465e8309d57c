/*
 * Supplies the SFC editor's overlay controls and the judge zone type they draw from. A
 * PouSfcJudgeZone holds a rectangle, optional text and a target object, all relative to the
 * PouSfcViewObject that owns it, and converts the rectangle to editor coordinates by adding its
 * owner's location. PouSfcMouseView fills the rectangle of the current Hit zone and repaints each
 * time Hit changes. PouSfcTextView walks the object tree from Root to draw the text of every zone.
 * Both overlays ignore hit testing.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.SFCs
{
    /// <summary>
    /// Adds nothing to Canvas, and its constructor is empty.
    /// </summary>
    public class PouSfcDropView : Canvas
    {
        public PouSfcDropView()
        { 
        
        }
    }

    /// <summary>
    /// One hit region of an SFC object's drawing. E gives the kind of zone and Obj the object it
    /// refers to; the caret view matches on both to pick a zone.
    /// </summary>
    public class PouSfcJudgeZone : IPouSfcJudgeZone
    {
        public PouSfcJudgeZone(PouSfcViewObject _parent)
        { 
            this.parent = _parent;
        }

        public Enum_PouSfcJudgeZone E
        {
            get { return this.e; }
            set { this.e = value; }
        }
        public PouSfcViewObject Parent
        {
            get { return this.parent; }
        }
        /// <summary>
        /// The explicit interface member returns the same owner, typed as IPouSfcViewObject.
        /// </summary>
        IPouSfcViewObject IPouSfcJudgeZone.Parent
        {
            get { return this.parent; }
        }

        public Rect Rect
        {
            get { return this.rect; }
            set { this.rect = value; }
        }
        public FormattedText Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
        public IPouSfcObj Obj
        {
            get { return this.obj; }
            set { this.obj = value; }
        }

        /// <summary>
        /// Rect is stored relative to the owner's view, so the owner's location is added. For
        /// example, a zone at (5,10,20,8) in an owner at (100,40) yields (105,50,20,8). Without an
        /// owner, the stored rectangle is returned unchanged.
        /// </summary>
        public Rect GetLocation()
        {
            if (this.parent == null) return this.rect;
            var vw = this.parent.GetLocation();
            var rc = this.rect;
            rc.X += vw.X;
            rc.Y += vw.Y;
            return rc;
        }

        private Enum_PouSfcJudgeZone e;
        private PouSfcViewObject parent;
        private Rect rect;
        private FormattedText text;
        private IPouSfcObj obj;
    }

    public class PouSfcMouseView : Control
    {
        #region Root

        /// <summary> <see cref="Root"/>のプロパティ情報</summary>
        public static readonly DependencyProperty RootProperty = DependencyProperty.Register(
            "Root",
            typeof(IPouSfcObj),
            typeof(PouSfcMouseView),
            new PropertyMetadata(
                null, new PropertyChangedCallback(OnPropertyChanged_Root)));
        public IPouSfcObj Root
        {
            get { return (IPouSfcObj)this.GetValue(RootProperty); }
            set { this.SetValue(RootProperty, value); }
        }
        static private void OnPropertyChanged_Root(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcMouseView) ((PouSfcMouseView)d).OnRootChanged(e);
        }
        /// <summary>
        /// Changing Root triggers nothing in this overlay; only Hit causes a redraw.
        /// </summary>
        protected virtual void OnRootChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Hit

        /// <summary> <see cref="Hit"/>のプロパティ情報</summary>
        public static readonly DependencyProperty HitProperty = DependencyProperty.Register(
            "Hit",
            typeof(IPouSfcJudgeZone),
            typeof(PouSfcMouseView),
            new PropertyMetadata(
                null, new PropertyChangedCallback(OnPropertyChanged_Hit)));
        public IPouSfcJudgeZone Hit
        {
            get { return (IPouSfcJudgeZone)this.GetValue(HitProperty); }
            set { this.SetValue(HitProperty, value); }
        }
        static private void OnPropertyChanged_Hit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcMouseView) ((PouSfcMouseView)d).OnHitChanged(e);
        }
        /// <summary>
        /// Every new Hit value, including null, repaints, so the previous highlight disappears.
        /// </summary>
        protected virtual void OnHitChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        #endregion

        #region Event

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.parent = this.FindAncestor<PouSfcView>();
            this.InvalidateVisual();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.parent = null;
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (this.parent == null) return;
            // With no Hit zone, the overlay stays empty.
            if (this.Hit == null) return;
            var loc = this.Hit.GetLocation();
            ctx.DrawRectangle(MouseOverBrush, null, loc);
        }

        #endregion

        static public readonly Brush MouseOverBrush;
        static PouSfcMouseView()
        {
            // Frozen so all instances can share the one brush.
            MouseOverBrush = new SolidColorBrush(Color.FromArgb(0x80, 0x80, 0x80, 0xff));
            MouseOverBrush.Freeze();
        }
        public PouSfcMouseView()
        { 
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
            this.IsHitTestVisible = false;
        }

        private PouSfcView parent;
    }

    public class PouSfcTextView : Control
    {
        #region Root

        /// <summary> <see cref="Root"/>のプロパティ情報</summary>
        public static readonly DependencyProperty RootProperty = DependencyProperty.Register(
            "Root",
            typeof(IPouSfcObj),
            typeof(PouSfcTextView),
            new PropertyMetadata(
                null, new PropertyChangedCallback(OnPropertyChanged_Root)));
        /// <summary>
        /// 根要素
        /// </summary>
        public IPouSfcObj Root
        {
            get { return (IPouSfcObj)this.GetValue(RootProperty); }
            set { this.SetValue(RootProperty, value); }
        }
        static private void OnPropertyChanged_Root(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextView) ((PouSfcTextView)d).OnRootChanged(e);
        }
        protected virtual void OnRootChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }

        #endregion

        /// <summary>
        /// Draws the text of each judge zone of obj at p plus the zone's Rect offset. It then
        /// recurses into the children of sequences and units, with p shifted by each child's
        /// View.Rect position, so offsets accumulate down the tree. For example, a child at (10,20)
        /// inside a parent drawn at (100,0) renders at (110,20). Objects that are neither a
        /// sequence nor a unit end the recursion.
        /// </summary>
        private void Render(DrawingContext ctx, Point p, IPouSfcObj obj)
        {
            if (obj.View is PouSfcViewObject)
            {
                var vw = (PouSfcViewObject)obj.View;
                foreach (var judge in vw.JudgeZones)
                {
                    if (judge.Text != null)
                    {
                        var point = p;
                        point.X += judge.Rect.X;
                        point.Y += judge.Rect.Y;
                        ctx.DrawText(judge.Text, point);
                    }
                }
            }
            if (obj is IPouSfcSequ)
            {
                var sequ = (IPouSfcSequ)obj;
                for (var i = 0; i < sequ.Count; i++)
                {
                    var row = sequ[i];
                    // Null rows and rows without a view are skipped, since there is no offset to
                    // place them by.
                    if (row == null) continue;
                    var vw = row.View;
                    if (vw == null) continue;
                    this.Render(ctx, new Point(p.X + vw.Rect.X, p.Y + vw.Rect.Y), row);
                }
            }
            else if (obj is IPouSfcUnit)
            {
                var unit = (IPouSfcUnit)obj;
                for (var i = 0; i < unit.Count; i++)
                {
                    var row = unit[i];
                    if (row == null) continue;
                    var vw = row.View;
                    if (vw == null) continue;
                    this.Render(ctx, new Point(p.X + vw.Rect.X, p.Y + vw.Rect.Y), row);
                }
            }
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (this.Root == null) return;
            // The root is drawn from the control's origin (0,0).
            this.Render(ctx, new Point(), this.Root);
        }
    }
}
