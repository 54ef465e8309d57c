/*
 * Base class for drawable items held by a GLCanvas, storing visibility, hit-test participation and
 * a transform matrix. The property setters skip unchanged values, raise PropertyChanged and ask
 * the parent to re-render. Update runs the subclass's UpdatingOverride on the dispatcher, with the
 * item taken out of the parent's hit-test set beforehand and put back afterwards. Draw skips
 * hidden items and otherwise runs DrawingOverride, whose base version loads the transform into
 * both canvas shaders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Draverio.GL.Canvas;
using Draverio.GL.HitTest;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Spirits
{
    public abstract class GLSpirit : DependencyObject, IDisposable, INotifyPropertyChanged
    {
        protected GLCanvas parent;
        protected bool isvisible;
        protected bool ishittestvisible;
        protected MatrixF transform;
        protected abstract void UpdatingOverride();
        public GLSpirit(GLCanvas _parent)
        {
            parent = _parent;
            isvisible = true;
            ishittestvisible = true;
            transform = MatrixF.Identity;
        }
        public virtual void Dispose()
        {
            parent = null;
        }
        public GLCanvas Parent => parent;
        public bool IsVisible
        {
            get => isvisible;
            set => _SetIsVisible(value);
        }
        public bool IsHitTestVisible
        {
            get => ishittestvisible;
            set => _SetIsHitTestVisible(value);
        }
        public MatrixF Transform
        {
            get => transform;
            set => _SetTransform(value);
        }
        /// <summary>
        /// Defaults to an empty rectangle; subclasses with geometry override it.
        /// </summary>
        public virtual RectF Boundary => RectF.Empty;
        protected virtual void _SetIsVisible(bool value)
        {
            if (isvisible == value) return;
            isvisible = value;
            IvProp(nameof(IsVisible));
            parent?.RenderAsync();
        }
        protected virtual void _SetIsHitTestVisible(bool value)
        {
            if (ishittestvisible == value) return;
            // The item leaves the parent's hit-test set while the old flag is still true and
            // rejoins only once the new flag is true, so the set stays in step with the flag.
            if (ishittestvisible) parent?.HitTestRemove(this);
            ishittestvisible = value;
            if (ishittestvisible) parent?.HitTestAdd(this);
            IvProp(nameof(IsHitTestVisible));
        }
        protected virtual void _SetTransform(MatrixF value)
        {
            if (transform == value) return;
            transform = value;
            IvProp(nameof(Transform));
            parent?.RenderAsync();
        }
        /// <summary>
        /// Changes the field with no event and no render request; the caller must trigger any
        /// redraw.
        /// </summary>
        internal void SetIsVisibleWithoutNotice(bool value)
        {
            isvisible = value;
        }
        internal void SetTransformWithoutNotice(MatrixF value)
        {
            transform = value;
        }
        /// <summary>
        /// The item is out of the hit-test set while UpdatingOverride runs and is re-added
        /// afterwards, so hit testing sees the updated geometry, and a render is then requested.
        /// </summary>
        public virtual void Update()
        {
            parent?.ActiveContext();
            IvUpdating();
            Dispatcher.Invoke(UpdatingOverride);
            IvUpdated();
        }
        public virtual void Draw()
        {
            if (!IsVisible) return;
            Dispatcher.Invoke(DrawingOverride);
        }
        /// <summary>
        /// Sets the same "transform" uniform on the line shader and then the fill shader, so the
        /// fill shader is the one left in use on return.
        /// </summary>
        protected virtual void DrawingOverride()
        {
            var lineshader = parent.LineShader;
            lineshader.Use();
            lineshader.SetMat3("transform", new MatrixF[] { transform });
            var fillshader = parent.FillShader;
            fillshader.Use();
            fillshader.SetMat3("transform", new MatrixF[] { transform });
        }
        internal virtual void InitializeAfterGLContextEnsured()
        {
        }
        internal virtual void DisposeAboutGLContext()
        {
        }
        /// <summary>
        /// Does nothing by default, so the base spirit adds no entries to reports.
        /// </summary>
        public virtual void HitTest(IList<GLPart2D> reports, RectF region, bool pts_unique, int max_capacity)
        {
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Updating;
        public event EventHandler Updated;
        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
        protected void IvUpdating()
        {
            Updating?.Invoke(this, new System.EventArgs());
            // Guarded by IsHitTestVisible so that, together with IvUpdated, only items already in
            // the hit-test set are removed and re-added.
            if (IsHitTestVisible) parent?.HitTestRemove(this);
        }
        protected void IvUpdated()
        {
            Updated?.Invoke(this, new System.EventArgs());
            if (IsHitTestVisible) parent?.HitTestAdd(this);
            parent?.RenderAsync();
        }
    }
}
