/*
 * Draws red outlines around the error ranges of a structured-text Core in an AvalonEdit text view,
 * in place of the view's background layer. On each render it takes the Core's Errors and, for a
 * Core that is an ISTB, also StErrors_FromStlChecker, and outlines only the errors around the
 * visible lines. Each list is assumed ordered by Index, because RenderErrors uses BinarySearch to
 * find the first and last error to draw from the viewport's start and end offsets. The text view's
 * VisualLinesChanged and ScrollOffsetChanged events trigger a repaint so the outlines follow
 * scrolling, and Dispose detaches them.
 */
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.Programs.STs
{
    public class MsgLayer:ICSharpCode.AvalonEdit.Rendering.Layer,IDisposable, System.Windows.IWeakEventListener
    {
        public static readonly System.Windows.DependencyProperty CoreProperty = System.Windows.DependencyProperty.Register(nameof(Core), typeof(IStCore), typeof(MsgLayer), new System.Windows.PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Shared by every instance; frozen in the static constructor so it cannot be modified
        /// afterwards.
        /// </summary>
        public static Pen ErrorPen = null;
        static MsgLayer()
        {
            ErrorPen = new Pen(new SolidColorBrush(new Color() { A = 255, R = 252, G = 62, B = 54 }), 2);
            ErrorPen.Freeze();
        }

        #region Values

        private ICSharpCode.AvalonEdit.Rendering.TextView textview = null;
        #endregion

        #region Constructor

        public MsgLayer(ICSharpCode.AvalonEdit.Rendering.TextView _textview) : base(_textview, ICSharpCode.AvalonEdit.Rendering.KnownLayer.Background)
        {
            textview = _textview;
            // Replace swaps this layer in for the view's own background layer instead of adding it
            // beside that layer.
            textview.InsertLayer(this, ICSharpCode.AvalonEdit.Rendering.KnownLayer.Background, ICSharpCode.AvalonEdit.Rendering.LayerInsertionPosition.Replace);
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

        #region IDisposable Support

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
            this.textview = null;
        }
        #endregion

        #region Core

        public IStCore Core { get => (IStCore)this.GetValue(CoreProperty); set => this.SetValue(CoreProperty, value); }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MsgLayer) (d as MsgLayer).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region System.Windows.IWeakEventListener Support

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.VisualLinesChanged) ||
                managerType == typeof(ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.ScrollOffsetChanged))
            {
                InvalidateVisual();
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// For a list ordered by Index, returns the error containing textindex, otherwise the first
        /// error starting after it, or -1 when the list is empty or every error ends at or before
        /// textindex. With errors at 10 (length 2), 20 (length 3) and 30 (length 1), textindex 25
        /// narrows to head 1 and tail 2, neither contains 25, and 2 is returned because 25 &lt; 30;
        /// textindex 40 returns -1.
        /// </summary>
        protected int BinarySearch(IList<IStError> errors, int textindex)
        {
            int nHead = 0;
            int nTail = errors.Count() - 1;
            #region first search
            // Narrowing stops once head and tail are adjacent or equal; the checks below then
            // choose between them.
            while (nTail - nHead > 1)
            {
                var nSize = (nHead + nTail)>>1;
                var elm = errors[nSize];
                if (textindex >= elm.Index && textindex < elm.Index + elm.Length) { return nSize; }
                if (textindex < elm.Index) { nTail = nSize; }
                else { nHead = nSize; }
            }
            #endregion
            #region attempts to search
            if (nHead >= 0 && nHead < errors.Count() &&
                textindex >= errors[nHead].Index && textindex < errors[nHead].Index + errors[nHead].Length)
                return nHead;
            if (nTail >= 0 && nTail < errors.Count() &&
                textindex >= errors[nTail].Index && textindex < errors[nTail].Index + errors[nTail].Length)
                return nTail;
            if (nHead >= 0 && nHead < errors.Count() && textindex < errors[nHead].Index) { return nHead; }
            if (nTail >= 0 && nTail < errors.Count() && textindex < errors[nTail].Index) { return nTail; }
            #endregion
            return -1;
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            var core = this.Core;
            if (core == null) return;
            // An exception in either pass is caught, which skips the remaining outlines for this
            // frame.
            try
            {
                this.RenderErrors(ctx, core.Errors);
                if (core is Common.Programs.Ladders.ISTB)
                    this.RenderErrors(ctx, (core as Common.Programs.Ladders.ISTB).StErrors_FromStlChecker);
            }
            catch (Exception) { }
        }

        protected void RenderErrors(DrawingContext ctx, IList<IStError> errors)
        {
            // Line numbers of the first and last document lines shown in the view.
            var nStart = this.textview.VisualLines.First().FirstDocumentLine.LineNumber;
            var nEnd = this.textview.VisualLines.Last().LastDocumentLine.LineNumber;
            // Column -1 and int.MaxValue ask for the start of the first visible line and the end
            // of the last one.
            var nStartOffset = this.textview.Document.GetOffset(nStart, -1);
            var nEndOffset = this.textview.Document.GetOffset(nEnd, int.MaxValue);
            int nStartIndex = this.BinarySearch(errors, nStartOffset);
            // The index found for one past the last visible offset serves as an exclusive upper
            // bound for the loop below.
            int nEndIndex = this.BinarySearch(errors, nEndOffset + 1);
            // No error contains or follows the first visible offset, so nothing in the viewport
            // needs an outline.
            if (nStartIndex < 0) return;
            // No error lies past the viewport, so every remaining error in the list is drawn.
            if (nEndIndex < 0) { nEndIndex = errors.Count(); }
            BackgroundGeometryBuilder builder = new BackgroundGeometryBuilder() { AlignToMiddleOfPixels = true };
            
            for (int iL = nStartIndex; iL < nEndIndex; iL++)
            {
                var err = errors[iL];
                builder.AddSegment(textview, new UserSegment(err.Index, err.Length), false);
            }
            // Outline only: a null brush and the red pen of width 2.
            ctx.DrawGeometry(null, ErrorPen, builder.CreateGeometry());
        }
    }
}
