/*
 * Base for the editor's overlay layers: it binds a layer to a GCodeTextEditor and, when
 * constructed, inserts the layer into that editor's text view at the requested position.
 */
namespace Draverio.View.GCode.Layers
{
    using System;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Rendering;

    /// <summary>
    /// GCodeApp 的基本图层
    /// </summary>
    public abstract class GCodeLayer : Layer, IDisposable
    {
        protected bool clear;
        protected GCodeTextEditor editor;

        protected GCodeLayer(GCodeTextEditor _editor, KnownLayer _layer, LayerInsertionPosition _layerInsertionPosition)
            : base(_editor.TextArea.TextView, (KnownLayer)4)
        {
            this.editor = _editor;
            this.clear = false;
            this.editor.TextArea.TextView.InsertLayer(this, _layer, _layerInsertionPosition);
        }

        /// <summary>
        /// Dispatcher.Invoke runs the invalidation on the layer's own thread and waits for it to
        /// finish, so this method can be called from another thread.
        /// </summary>
        internal void ClearHint()
        {
            this.clear = true;
            base.Dispatcher.Invoke(() => { base.InvalidateVisual(); });
        }

        #region IDisposable 成员

        /// <summary>
        /// Once editor is null, the derived layers' OnRender returns early, so a disposed layer
        /// draws nothing.
        /// </summary>
        public virtual void Dispose()
        {
            this.editor = null;
        }

        #endregion
    }
}
