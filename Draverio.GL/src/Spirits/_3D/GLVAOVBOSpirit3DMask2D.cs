/*
 * Packs the vertex data of many GLPoints sources into one combined float buffer, plus a combined
 * index buffer, and draws them through a single OpenGL vertex array object. Each source in the
 * observable PointSources collection gets a part of the combined buffers that replaces its own
 * Data and IndicsData; detaching gives it back a standalone copy. Collection changes re-slice the
 * parts and renumber IndexOfSpirit, and both these changes and a source's Updated event call
 * Update, which re-uploads the whole buffer. GL objects exist only between
 * InitializeAfterGLContextEnsured and DisposeAboutGLContext; outside that window updates and draws
 * return early.
 */
using Draverio.GL.Canvas._3D;
using Draverio.GL.Shapes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Spirits._3D
{
    /// <summary>
    /// A base class exports the interface of implementing VAO and VBO
    /// to support reliable OpenGL Operations.
    /// </summary>
    public class GLVAOVBOSpirit3DMask2D : GLSpirit3DMask2D
    {
        /// <summary>
        /// OpenGL id of vertex attributes array.
        /// </summary>
        private uint[] vao;
        /// <summary>
        /// OpenGL id of vertex buffer array.
        /// </summary>
        private uint[] vbo;
        /// <summary>
        /// Holds points of this spirit.
        /// </summary>
        private GLCombinedData<float> comdata;
        /// <summary>
        /// Index counterpart of comdata, holding one part per point source in the same order as
        /// PointSources; it is kept in both modes but uploaded to the element buffer only when
        /// indics mode is enabled.
        /// </summary>
        private GLCombinedData<uint> comindics;
        /// <summary>
        /// Holds buffer objects.
        /// </summary>
        private ObservableCollection<GLPoints> pointsources;
        /// <summary>
        /// OpenGL draw code
        /// </summary>
        private uint gl_drawcode;
        /// <summary>
        /// Whether the indics mode is activated.
        /// </summary>
        private bool gl_array_element_buffer_isenabled;
        /// <summary>
        /// Whether the points are frozen.
        /// </summary>
        private bool isfrozen;
        /// <summary>
        /// Color of this spirit, only used in fill-2d mode.
        /// </summary>
        private Color uniformcolor;
        /// <summary>
        /// Pen of this spirit, only used in wireframe-2d mode.
        /// </summary>
        private PenF uniformpen;
        /// <summary>
        /// Ignore pointsources collection changed event.
        /// </summary>
        private bool _ignore_ptsrc_collechanged;
        /// <summary>
        /// Create a new instance of <see cref="GLVAOVBOSpirit3DMask2D"/>
        /// based on specified mode.
        /// </summary>
        /// <param name="_parent">The canvas this spirit is being belonged to.</param>
        /// <param name="_usedelementindics">Specifying whether the indics mode is activated.</param>
        public GLVAOVBOSpirit3DMask2D(GLCanvas3D _parent, bool _usedelementindics) : base(_parent)
        {
            // The flag is set before any GL object exists because InitializeAfterGLContextEnsured
            // sizes the vbo array from it: two buffer ids when indics are used, one otherwise.
            gl_array_element_buffer_isenabled = _usedelementindics;
            // Initialize creates the combined buffers and the collection; it must run before
            // PointSources or MemoryOccupied are read, since both use fields it assigns.
            Initialize();
        }
        /// <summary>
        /// Memory cost in global(not local).
        /// </summary>
        public int MemoryOccupied
        { get { return comdata.Count; } }
        /// <summary>
        /// Points this spirit is bound.
        /// </summary>
        public IList<GLPoints> PointSources
        { get { return pointsources; } }
        /// <summary>
        /// The OpenGL draw code. See also <see cref="GLFunc"/>.
        /// </summary>
        public uint GL_DrawCode
        { get { return gl_drawcode; } set { _Set_GL_DrawCode(value); } }
        /// <summary>
        /// Whether the indics mode is activated.
        /// </summary>
        public bool GL_ARRAY_ELEMENT_BUFFER_IsEnabled
        { get { return gl_array_element_buffer_isenabled; } }
        /// <summary>
        /// Whether the points are frozen. Normally points will be refreshed by <see cref="InitializeAfterGLContextEnsured"/>.
        /// If the points are frozen, they won't be refreshed by that function.
        /// </summary>
        public bool IsFrozen
        { get { return isfrozen; } set { _SetIsFrozen(value); } }
        /// <summary>
        /// Color of this spirit, only used in fill-2d mode.
        /// </summary>
        public Color UniformColor
        { get { return uniformcolor; } set { _SetUniformColor(value); } }
        /// <summary>
        /// Pen of this spirit, only used in wireframe-2d mode.
        /// </summary>
        public PenF UniformPen
        { get { return uniformpen; } set { _SetUniformPen(value); } }
        /// <summary>
        /// OpenGL draw code.
        /// </summary>
        /// <param name="value"></param>
        protected void _Set_GL_DrawCode(uint value)
        {
            // Every attached source keeps the spirit's draw code; sources attached later receive
            // it during attachment. The draw code also picks the shader in DrawingOverride, so no
            // re-upload is triggered here.
            gl_drawcode = value;
            IvProp("GL_DrawCode");
            foreach (GLPoints source in pointsources)
                source.GL_DrawCode = value;
        }
        /// <summary>
        /// GL_ARRAY_BUFFER Option.
        /// </summary>
        /// <param name="value"></param>
        protected void _Set_GL_ARRAY_ELEMENT_BUFFER_IsEnabled(bool value)
        {
            // Only the flag and the sources change here; the length of the vbo array is chosen
            // from this flag when InitializeAfterGLContextEnsured first creates it.
            gl_array_element_buffer_isenabled = value;
            IvProp("GL_ARRAY_ELEMENT_BUFFER_IsEnabled");
            foreach (GLPoints source in pointsources)
                source.UsedIndicsData = value;
        }
        /// <summary>
        /// Whether points frozen.
        /// </summary>
        /// <param name="value"></param>
        protected void _SetIsFrozen(bool value)
        {
            // Freezing only stops UpdatingOverride from re-uploading; DrawingOverride still draws
            // whatever data was last uploaded.
            isfrozen = value;
            IvProp("IsFrozen");
        }
        protected override void _SetIsHitTestVisible(bool value)
        {
            // An unchanged value returns before the base setter, so a redundant set raises no
            // notification.
            if (ishittestvisible == value)
                return;
            base._SetIsHitTestVisible(value);
        }
        /// <summary>
        /// Color of this spirit, only used in fill-2d mode.
        /// </summary>
        /// <param name="value"></param>
        protected void _SetUniformColor(Color value)
        {
            // Color and pen are read only in DrawingOverride and passed as shader uniforms, so
            // changing them needs no buffer upload and calls no Update.
            uniformcolor = value;
            IvProp("UniformColor");
        }
        protected void _SetUniformPen(PenF value)
        {
            uniformpen = value;
            IvProp("UniformPen");
        }
        /// <summary>
        /// Force to remove all point source points.
        /// </summary>
        protected void DetachAll<T>(GLCombinedData<T> comdata, Action<GLPoints, GLData<T>> setorigin)
        {
            // Only parts whose Source is a GLPoints are handed back; each part's contents are
            // copied into a fresh GLData because ClearParts below discards the part, and Source is
            // cleared so the part no longer refers to the point.
            foreach (var part in comdata.GetParts())
            {
                if (part.Source is GLPoints pt)
                {
                    GLData<T> data0 = new GLData<T>();
                    data0.CopyFrom(part, 0, part.Count);
                    part.Source = null;
                    // setorigin decides which property of the point, Data or IndicsData, receives
                    // the copy.
                    if (setorigin != null)
                        setorigin(pt, data0);
                }
            }
            // Afterwards the combined buffer has no parts and a Count of zero, ready for AttachAll
            // to rebuild it.
            comdata.ClearParts();
            comdata.Count = 0;
        }
        protected void AttachAll<T>(GLCombinedData<T> comdata, Func<GLPoints, IGLData<T>> getold, Action<GLPoints, IGLData<T>> setnew)
        {
            // Parts are appended in PointSources order, so part n belongs to the source whose
            // IndexOfSpirit becomes n; a source without data gets an empty GLData so it still owns
            // a zero-length part.
            foreach (GLPoints pt in pointsources)
            {
                IGLData<T> dataold = getold != null ? getold(pt) : null;
                if (dataold == null)
                    dataold = new GLData<T>();
                // AddPart takes in the old data and returns the part that now represents it inside
                // the combined buffer; setnew hands that part to the source in place of its old
                // data.
                GLCombinedDataPart<T> dataresnew = comdata.AddPart(dataold);
                dataresnew.Source = pt;
                if (setnew != null)
                    setnew(pt, dataresnew);
            }
        }
        protected void DetachRange<T>(GLCombinedData<T> comdata, Func<GLPoints, IGLData<T>> getold, Action<GLPoints, IGLData<T>> setnew, IEnumerable<GLPoints> pts)
        {
            // Found parts are removed with one call starting at the first of them, which relies on
            // the removed sources being adjacent and in collection order, as in the Remove events
            // PointSources_RemoveRange raises.
            List<GLCombinedDataPart<T>> parts = new List<GLCombinedDataPart<T>>();
            foreach (GLPoints pt in pts)
            {
                // A source whose current data is not a part of this combined buffer yields null
                // from the cast and is skipped.
                GLCombinedDataPart<T> part = (getold != null ? getold(pt) : null) as GLCombinedDataPart<T>;
                if (part != null)
                {
                    GLData<T> data = new GLData<T>();
                    parts.Add(part);
                    // The contents are copied out so the source keeps its values as standalone
                    // data once its part is removed below.
                    data.CopyFrom(part, 0, part.Count);
                    part.Source = null;
                    if (setnew != null)
                        setnew(pt, data);
                }
            }
            if (parts.Count() > 0)
                comdata.RemovePartRange(parts[0], parts.Count());
        }
        protected void AttachRange<T>(GLCombinedData<T> comdata, Func<GLPoints, IGLData<T>> getold, Action<GLPoints, IGLData<T>> setnew, IEnumerable<GLPoints> pts, int pti)
        {
            // The old data of every new source is gathered in order so all parts are inserted at
            // pti with one InsertPartRange call; the returned parts are matched back to the
            // sources by position.
            IList<IGLData<T>> datasold = pts.Select(pt => getold?.Invoke(pt)).ToList();
            IList<GLCombinedDataPart<T>> datasnew = comdata.InsertPartRange(datasold, pti);
            int i = 0;
            foreach (GLPoints pt in pts)
            {
                GLCombinedDataPart<T> datanew = datasnew[i++];
                datanew.Source = pt;
                if (setnew != null)
                    setnew(pt, datanew);
            }
        }
        protected void DetachAllPointSources()
        {
            // Sources are found through the parts rather than through PointSources, so this also
            // reaches sources already gone from the collection, as after a Reset. Unhooking must
            // come before DetachAll, which clears each part's Source.
            foreach (var part in comdata.GetParts())
            {
                if (part.Source is GLPoints pt)
                {
                    pt.Updating -= OnPointSourcesUpdating;
                    pt.Updated -= OnPointSourcesUpdated;
                    pt.Spirit3D = null;
                    pt.IndexOfSpirit = -1;
                }
            }
            // Both buffers are detached so each source gets back its vertex data and its index
            // data as separate copies.
            this.DetachAll(comdata, (pt, data0) => pt.Data = data0);
            this.DetachAll(comindics, (pt, data0) => pt.IndicsData = data0);
        }
        protected void AttachAllPointSources()
        {
            // Detaching first returns every attached source its own data and removes its handlers,
            // so re-attaching never subscribes twice or leaves stale parts in the combined
            // buffers.
            DetachAllPointSources();
            foreach (GLPoints pt in pointsources)
            {
                IGLData<float> dataold = pt.Data;
                pt.Spirit3D = this;
                pt.UsedIndicsData = GL_ARRAY_ELEMENT_BUFFER_IsEnabled;
                pt.GL_DrawCode = GL_DrawCode;
                pt.Updating += OnPointSourcesUpdating;
                pt.Updated += OnPointSourcesUpdated;
            }
            // Vertex parts and index parts are appended in the same source order, so part n of
            // either buffer belongs to the same source.
            this.AttachAll(comdata, pt => pt.Data, (pt, data0) => pt.Data = data0);
            this.AttachAll(comindics, pt => pt.IndicsData, (pt, data0) => pt.IndicsData = data0);
            LocateAllPointSourceIndics();
        }
        protected void LocateAllPointSourceIndics()
        {
            // Positions are renumbered from 0 to match each source's place in the collection and
            // in the combined buffers.
            for (int i = 0; i < pointsources.Count(); i++)
                pointsources[i].IndexOfSpirit = i;
        }
        public void PointSources_RemoveRange(int start, int count)
        {
            // The collection is rebuilt with its change handler muted, so Clear and the Adds raise
            // nothing the handler acts on; one Remove event carrying all removed sources and start
            // is then sent by hand so DetachRange can drop their parts as a single range. Example:
            // A,B,C,D with start 1 and count 2 keep A,D and report B,C removed at index 1.
            List<GLPoints> lcache = pointsources.ToList();
            List<GLPoints> removed = new List<GLPoints>();
            _ignore_ptsrc_collechanged = true;
            pointsources.Clear();
            for (int i = 0; i < lcache.Count(); i++)
            {
                if (i >= start && i < start + count)
                {
                    removed.Add(lcache[i]);
                }
                else
                {
                    pointsources.Add(lcache[i]);
                }
            }
            _ignore_ptsrc_collechanged = false;
            NotifyCollectionChangedEventArgs collechanged =
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Remove,
                    removed,
                    start);
            OnPointSourcesCollectionChanged(pointsources, collechanged);
        }
        public void PointSources_AddRange(int start, IEnumerable<GLPoints> points)
        {
            // The collection is rebuilt the same muted way, inserting points in front of the old
            // item at start; the loop runs one step past the old count so a start equal to Count
            // appends at the end. Example: A,B with start 1 and points X,Y gives A,X,Y,B and one
            // Add event for X,Y at index 1.
            List<GLPoints> lcache = pointsources.ToList();
            _ignore_ptsrc_collechanged = true;
            pointsources.Clear();
            for (int i = 0; i < lcache.Count() + 1; i++)
            {
                if (i == start)
                {
                    foreach (GLPoints item in points)
                        pointsources.Add(item);
                }
                if (i < lcache.Count())
                    pointsources.Add(lcache[i]);
            }
            _ignore_ptsrc_collechanged = false;
            NotifyCollectionChangedEventArgs collechanged =
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add,
                    points.ToList(),
                    start);
            OnPointSourcesCollectionChanged(pointsources, collechanged);
        }
        protected virtual void Initialize()
        {
            comdata = new GLCombinedData<float>();
            comindics = new GLCombinedData<uint>();
            pointsources = new ObservableCollection<GLPoints>();
            // Defaults: line drawing with a white pen of width 1, and white as the fill color for
            // triangle modes.
            gl_drawcode = GLFunc.GL_LINES;
            isfrozen = false;
            uniformcolor = Colors.White;
            uniformpen = new PenF(1, Colors.White, null);
            // Subscribing last means building the defaults raises no change handling.
            pointsources.CollectionChanged += OnPointSourcesCollectionChanged;
        }
        public override void InitializeAfterGLContextEnsured()
        {
            // GL names are generated only when missing, so repeated calls create no extra objects;
            // DisposeAboutGLContext nulls them so a later call makes new ones.
            if (vao == null)
            {
                vao = new uint[1];
                GLFunc.GenVertexArrays(1, vao);
            }
            if (vbo == null)
            {
                int vboarrsize = 1;
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled)
                    vboarrsize = 2;
                vbo = new uint[vboarrsize];
                GLFunc.GenBuffers(vboarrsize, vbo);
            }
            // Update uploads the current combined data now that the buffers exist.
            Update();
        }
        public override void Dispose()
        {
            lock (parent)
            {
                // Sources are detached first so each keeps a standalone copy of its data; the
                // handler is removed before Clear so the Reset raised by Clear does not attach
                // them again.
                DetachAllPointSources();
                DisposeAboutGLContext();
                pointsources.CollectionChanged -= OnPointSourcesCollectionChanged;
                pointsources.Clear();
                parent = null;
            }
        }
        public override void DisposeAboutGLContext()
        {
            // C# locks are reentrant, so Dispose can call this while already holding the lock on
            // parent.
            lock (parent)
            {
                if (vao != null)
                {
                    GLFunc.DeleteVertexArrays(vao.Length, vao);
                    vao = null;
                }
                if (vbo != null)
                {
                    GLFunc.DeleteBuffers(vbo.Length, vbo);
                    vbo = null;
                }
            }
        }
        /// <summary>
        /// Update this spirit.
        /// </summary>
        protected override void UpdatingOverride()
        {
            // Nothing will happen if openglcontext is unset.
            if (vao == null)
                return;
            if (vbo == null)
                return;
            // Nothing will happen if this spirit is frozen.
            if (IsFrozen)
                return;
            // Locking parent keeps these GL calls from interleaving with other code that locks the
            // same canvas.
            lock (parent)
            {
                // Bind vertex attributes array surface hierarchy
                GLFunc.BindVertexArray(vao[0]);
                // Bind vertex buffer array surface hierarchy
                GLFunc.BindBuffer(GLFunc.GL_ARRAY_BUFFER, vbo[0]);
                // Determine how to pass data from CPU to GPU buffer
                GLFunc.BufferData(GLFunc.GL_ARRAY_BUFFER, comdata.Count * sizeof(float), comdata.Data, GLFunc.GL_DYNAMIC_DRAW);
                // Declare attributes that can be used in shader.
                GLFunc.EnableVertexAttribArray(0);
                // Each vertex is two floats at attribute 0 with an 8-byte stride, so 12 floats in
                // comdata describe 6 vertices.
                GLFunc.VertexAttribPointer(0, 2, GLFunc.GL_FLOAT, false, 2 * sizeof(float), 0);
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled)
                {
                    // Binding the element buffer while the VAO is bound records it in the VAO's
                    // state, which lets DrawingOverride issue DrawElements after binding only the
                    // VAO.
                    GLFunc.BindBuffer(GLFunc.GL_ELEMENT_ARRAY_BUFFER, vbo[1]);
                    // Attribute 0 keeps its two-float vertex layout from the vertex buffer.
                    GLFunc.EnableVertexAttribArray(0);
                    GLFunc.VertexAttribPointer(0, 2, GLFunc.GL_FLOAT, false, 2 * sizeof(float), 0);
                    // Determine how to pass data from CPU to GPU buffer
                    GLFunc.BufferData(GLFunc.GL_ELEMENT_ARRAY_BUFFER, comindics.Count * sizeof(uint), comindics.Data, GLFunc.GL_DYNAMIC_DRAW);
                }
            }
        }
        /// <summary>
        /// Draw this spirit.
        /// </summary>
        protected override void DrawingOverride()
        {
            if (vao == null)
                return;    // Nothing will be shown here.
            if (vbo == null)
                return;    // Nothing will be shown here.
            if (parent == null)
                return;    // Nothing will be shown here.
            base.DrawingOverride();
            Shader shader = parent.DefaultShader;
            // Line codes use Line2DShader with the pen; triangle codes use Fill2DShader with the
            // color as the vec4 uniform "color"; any other draw code activates no shader here.
            switch (GL_DrawCode)
            {
                case GLFunc.GL_LINES:
                case GLFunc.GL_LINE_LOOP:
                case GLFunc.GL_LINE_STRIP:
                    shader = parent.Line2DShader;
                    // A missing shader is skipped rather than raising an error, and drawing still
                    // goes ahead.
                    if (shader != null)
                    {
                        shader.Use();
                        shader.SetPen(parent, uniformpen);
                    }
                    break;
                case GLFunc.GL_TRIANGLES:
                case GLFunc.GL_TRIANGLE_STRIP:
                case GLFunc.GL_TRIANGLE_FAN:
                    shader = parent.Fill2DShader;
                    if (shader != null)
                    {
                        shader.Use();
                        shader.SetVec4("color", 1, uniformcolor.GetData());
                    }
                    break;
            }
            lock (parent)
            {
                GLFunc.BindVertexArray(vao[0]);
                // If element-array is used
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled)
                {
                    GLFunc.EnableVertexAttribArray(0);
                    // The count is the total number of indices across all parts, read from offset
                    // 0 of the element buffer recorded in the VAO.
                    GLFunc.DrawElements(GL_DrawCode, comindics.Count, GLFunc.GL_UNSIGNED_INT, (IntPtr)0);
                }
                else
                {
                    GLFunc.EnableVertexAttribArray(0);
                    // Two floats per vertex, so 10 floats give 5 vertices; integer division drops
                    // a trailing odd float.
                    GLFunc.DrawArrays(GL_DrawCode, 0, comdata.Count / 2);
                }
            }
        }
        private void OnPointSourcesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_ignore_ptsrc_collechanged)
                return;
            // A Reset carries no old items, so every part is detached through the parts themselves
            // and the current collection is attached from scratch.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                AttachAllPointSources();
                Update();
                return;
            }
            // Replace and Move events carry both old and new items, so sources are detached here
            // first and then inserted again below.
            if (e.OldItems != null)
            {
                IList<GLPoints> lpts = e.OldItems.Cast<GLPoints>().ToList();
                foreach (GLPoints pt in lpts)
                {
                    pt.Updating -= OnPointSourcesUpdating;
                    pt.Updated -= OnPointSourcesUpdated;
                    pt.Spirit3D = null;
                    pt.IndexOfSpirit = -1;
                }
                this.DetachRange(comdata, pt => pt.Data, (pt, data0) => pt.Data = data0, lpts);
                this.DetachRange(comindics, pt => pt.IndicsData, (pt, data0) => pt.IndicsData = data0, lpts);
            }
            if (e.NewItems != null)
            {
                IList<GLPoints> lpts = e.NewItems.Cast<GLPoints>().ToList();
                foreach (GLPoints pt in lpts)
                {
                    pt.Spirit3D = this;
                    pt.UsedIndicsData = GL_ARRAY_ELEMENT_BUFFER_IsEnabled;
                    pt.GL_DrawCode = GL_DrawCode;
                    pt.Updating += OnPointSourcesUpdating;
                    pt.Updated += OnPointSourcesUpdated;
                }
                // NewStartingIndex is the first new item's position in the collection, which is
                // also where its parts go in the combined buffers.
                this.AttachRange(comdata, pt => pt.Data, (pt, data0) => pt.Data = data0, lpts, e.NewStartingIndex);
                this.AttachRange(comindics, pt => pt.IndicsData, (pt, data0) => pt.IndicsData = data0, lpts, e.NewStartingIndex);
            }
            // Any change can shift positions, so all indices are renumbered before Update
            // re-uploads.
            LocateAllPointSourceIndics();
            Update();
        }
        private void OnPointSourcesUpdating(object sender, EventArgs e)
        {

        }
        private void OnPointSourcesUpdated(object sender, EventArgs e)
        {
            // A source finishing its update re-uploads the whole combined buffer, not just that
            // source's part.
            Update();
        }
    }
}
