/*
 * Paints comparison highlights behind the caret in an AvalonEdit text view for a structured-text
 * Core. Update reads the DifferenceList of a Core that is an ISTB, keeps the ranges from the side
 * that equals this Core in two segment lists, and requests a redraw; OnRender then fills the
 * removed segments first and the created ones over them. Update runs when Core is replaced and
 * whenever the Core raises PropertyChanged for DifferenceList. The text view's VisualLinesChanged
 * and ScrollOffsetChanged events only trigger a repaint, because segments hold document offsets
 * that the geometry builder maps to the current view on each render. Dispose detaches all these
 * subscriptions.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.Programs.STs
{
    internal class DifferenceLayer : Layer, IDisposable, IWeakEventListener
    {
        #region ImportantFields

        /// <summary>
        /// Assigning this property runs OnCoreChanged, which moves the PropertyChanged subscription
        /// from the old Core to the new one and rebuilds the segments.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core),
                typeof(IStCore),
                typeof(DifferenceLayer),
                new PropertyMetadata(null, OnPropertyChanged_Core));


        private ICSharpCode.AvalonEdit.Rendering.TextView textview = null;
        private ICSharpCode.AvalonEdit.TextEditor editor = null;
        /// <summary>
        /// Document-offset segments rebuilt by Update: removeds come from a diff's R1 when this
        /// Core is its Stb1, and createds from R0 when this Core is its Stb0.
        /// </summary>
        private List<ISegment> removeds = null;
        private List<ISegment> createds = null;

        #endregion

        #region Constructor

        public DifferenceLayer(ICSharpCode.AvalonEdit.Rendering.TextView _textview) : base(_textview, ICSharpCode.AvalonEdit.Rendering.KnownLayer.Caret)
        {
            textview = _textview;
            removeds = new List<ISegment>();
            createds = new List<ISegment>();
            // Placed directly below the caret layer, so the highlights sit behind the caret.
            textview.InsertLayer(this, ICSharpCode.AvalonEdit.Rendering.KnownLayer.Caret, ICSharpCode.AvalonEdit.Rendering.LayerInsertionPosition.Below);
            // Weak listeners keep the text view from holding this layer alive through its events.
            ICSharpCode.AvalonEdit.Utils.WeakEventManagerBase<
                ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.VisualLinesChanged,
                ICSharpCode.AvalonEdit.Rendering.TextView
                >.AddListener(textview, this);
            ICSharpCode.AvalonEdit.Utils.WeakEventManagerBase<
                ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.ScrollOffsetChanged,
                ICSharpCode.AvalonEdit.Rendering.TextView
                >.AddListener(textview, this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// インスタンスの全てのリソースを破棄します
        /// </summary>
        public void Dispose()
        {
            if (this.textview == null) { return; }
            ICSharpCode.AvalonEdit.Utils.WeakEventManagerBase<
                ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.VisualLinesChanged,
                ICSharpCode.AvalonEdit.Rendering.TextView
                >.RemoveListener(textview, this);
            ICSharpCode.AvalonEdit.Utils.WeakEventManagerBase<
                ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.ScrollOffsetChanged,
                ICSharpCode.AvalonEdit.Rendering.TextView
                >.RemoveListener(textview, this);
            // Unsubscribes from the current Core so it stops calling Update on this layer.
            if (this.Core is INotifyPropertyChanged) (this.Core as INotifyPropertyChanged).PropertyChanged -= this.OnCorePropertyChanged;
            this.textview = null;
            this.removeds = null;
            this.createds = null;
        }

        #endregion

        #region Core

        public IStCore Core { get => (IStCore)this.GetValue(CoreProperty); set => this.SetValue(CoreProperty, value); }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DifferenceLayer) (d as DifferenceLayer).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IStCore)
            {
                var old = (IStCore)e.OldValue;
                if (old is INotifyPropertyChanged) (old as INotifyPropertyChanged).PropertyChanged -= this.OnCorePropertyChanged;
            }
            if (e.NewValue is IStCore)
            {
                var newval = (IStCore)e.NewValue;
                if (newval is INotifyPropertyChanged) (newval as INotifyPropertyChanged).PropertyChanged += this.OnCorePropertyChanged;
            }
            this.Update();
        }

        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored; only a new difference list changes what is
            // highlighted.
            if (e.PropertyName == nameof(ISTB.DifferenceList)) { this.Update(); }
        }

        #endregion
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.VisualLinesChanged) ||
                managerType == typeof(ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.ScrollOffsetChanged))
            {
                // Offsets stay valid across scrolling, so only the pixel geometry needs
                // rebuilding, which happens in OnRender.
                InvalidateVisual();
                return true;
            }
            // False reports the event to the weak event manager as not handled.
            return false;
        }

        #region Methods

        public void Update()
        {
            var core = this.Core;
            IList<ISTBDifference> diffs = null;
            // Both lists are cleared first, so a Core that is not an ISTB or has no difference
            // list leaves nothing highlighted.
            this.removeds.Clear();
            this.createds.Clear();
            if (core is ISTB) { diffs = (core as ISTB).DifferenceList; }
            if (diffs != null)
            {
                foreach (var diff in diffs)
                {
                    // A diff whose Stb0 and Stb1 are the same object as this Core contributes to
                    // both lists.
                    if (diff.Stb0 == core) this.createds.AddRange(this.CreateSegments(diff.R0));
                    if (diff.Stb1 == core) this.removeds.AddRange(this.CreateSegments(diff.R1));
                }
            }
            this.InvalidateVisual();
        }
        /// <summary>
        /// Segments are produced lazily; AddRange in Update enumerates them at once, so the text
        /// view and its document are checked at that moment, and null or empty ranges are skipped.
        /// </summary>
        protected IEnumerable<UserSegment> CreateSegments(params ISTBRange[] ranges)
        {
            if (ranges == null) { yield break; }
            if (this.textview == null) { yield break; }
            if (this.textview.Document == null) { yield break; }
            foreach (var range in ranges)
            {
                if (range == null) continue;
                if (range.IsEmpty()) continue;
                // The second argument is TextCount. For example, start 5 and count 3
                // pass (5, 3).
                yield return new UserSegment(range.TextStart, range.TextCount);
            }
        }

        protected void DrawSegments(DrawingContext ctx, IEnumerable<ICSharpCode.AvalonEdit.Document.ISegment> segs, Brush bsh)
        {
            ICSharpCode.AvalonEdit.Rendering.BackgroundGeometryBuilder builder = null;
            Geometry geo = null;

            builder = new ICSharpCode.AvalonEdit.Rendering.BackgroundGeometryBuilder();
            builder.AlignToMiddleOfPixels = true;
            // Highlights end at the last character of each line instead of stretching to the
            // view's right edge, and CornerRadius 0 gives square corners.
            builder.ExtendToFullWidthAtLineEnd = false;
            builder.CornerRadius = 0d;
            // An exception while adding segments is caught, and whatever was added before it is
            // still drawn.
            try
            {
                foreach (var seg in segs)
                    builder.AddSegment(this.textview, seg);
            }
            catch (Exception) { }
            geo = builder.CreateGeometry();
            // Filled with the brush only, with no outline pen.
            ctx.DrawGeometry(bsh, null, geo);
        }
        #endregion
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // Removed content is drawn first, so created content paints over it where the two
            // overlap.
            this.DrawSegments(ctx, this.removeds, FuncBlocks.FuncBlockEditor.Brush_RemovedContent);
            this.DrawSegments(ctx, this.createds, FuncBlocks.FuncBlockEditor.Brush_CreatedContent);
        }
    }
}
