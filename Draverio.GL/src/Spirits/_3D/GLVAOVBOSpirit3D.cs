/*
 * Merges the vertex data of many GLPoints sources into one combined buffer per attribute, uploads
 * these into an OpenGL vertex array, and draws them with a shader chosen from the draw code. Each
 * source's data property is replaced by its own part of the combined data. The part order follows
 * PointSources, and IndexOfSpirit records each source's position in it. Collection changes attach
 * or detach only the affected sources, while a change of texture or mouse-over display detaches
 * everything and reattaches it, so the optional texcoord and mouse-over blocks are added or
 * dropped. A second vertex array and buffer set carries positions plus identity colours for the
 * hit-test level, and the upload and draw paths here run under a lock on the parent canvas.
 */
using Draverio.GL;
using Draverio.GL.Shapes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Draverio.GL._3D;
using Draverio.GL._3D.Textures;
using Draverio.GL.Canvas._3D;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Spirits._3D
{
    /// <summary>
    /// Relies on GLSpirit3D for parent, ishittestvisible, IvProp and Update; this class supplies
    /// the upload and draw steps that the base invokes through the overrides.
    /// </summary>
    public class GLVAOVBOSpirit3D : GLSpirit3D
    {
        /// <summary>
        /// Vertex array name for the render context, held in a one-element array so it can be
        /// passed to GenVertexArrays; null until InitializeAfterGLContextEnsured runs and again
        /// after DisposeAboutGLContext.
        /// </summary>
        private uint[] vao;

        /// <summary>
        /// Buffer names for the render context: element 0 holds the vertex attributes, and element
        /// 1, present only when element indices were enabled at generation time, holds the indices.
        /// </summary>
        private uint[] vbo;

        /// <summary>
        /// Hit-test counterpart of vao, created by InitializeAfterHitTestLevelEnsured and deleted
        /// by DisposeAboutHitTestLevel.
        /// </summary>
        private uint[] vao_ht;

        /// <summary>
        /// Hit-test counterpart of vbo, with the same one-or-two buffer layout.
        /// </summary>
        private uint[] vbo_ht;

        /// <summary>
        /// Combined positions, three floats per vertex; its Count sets the vertex count for
        /// DrawArrays and the byte offset of every block uploaded after it.
        /// </summary>
        private GLCombinedData<float> comdata;

        /// <summary>
        /// Combined position indices; their count is the number of elements DrawElements draws.
        /// </summary>
        private GLCombinedData<uint> comindics;

        private GLCombinedData<float> comnormaldata;

        private GLCombinedData<uint> comnormalindicsdata;

        /// <summary>
        /// Combined texcoords, two floats per vertex, attached to the sources only while Texture is
        /// not null.
        /// </summary>
        private GLCombinedData<float> comtexdata;

        private GLCombinedData<uint> comtexindicsdata;

        /// <summary>
        /// Combined identity values that the hit-test upload turns into RGB colour triples.
        /// </summary>
        private GLCombinedData<uint> comidendata;

        /// <summary>
        /// Combined mouse-over flags, attached only while IsMouseOverDisplayed is true and uploaded
        /// as 1.0 or 0.0 floats.
        /// </summary>
        private GLCombinedData<bool> commodata;

        /// <summary>
        /// Sources in draw order; the CollectionChanged handler keeps every combined buffer in the
        /// same order.
        /// </summary>
        private ObservableCollection<GLPoints> pointsources;

        /// <summary>
        /// Primitive mode passed to DrawArrays or DrawElements; line modes also select the line
        /// shader and leave normals, texcoords and mouse-over out of the upload.
        /// </summary>
        private uint gl_drawcode;

        /// <summary>
        /// When true, an element buffer is filled and DrawElements is used instead of DrawArrays.
        /// </summary>
        private bool gl_array_element_buffer_isenabled;

        private bool isfrozen;

        private bool ismouseoverdisplayed;

        private Color uniformcolor;

        private Color mouseoverredcolor;

        private PenF uniformpen;

        private Texture texture;

        private List<Material> materials;

        private List<Material> backmaterials;

        /// <summary>
        /// The element-index flag is stored before Initialize; it later decides how many buffers
        /// are generated and which draw call is used.
        /// </summary>
        public GLVAOVBOSpirit3D(GLCanvas3D _parent, bool _usedelementindics)
                : base(_parent)
        {
            gl_array_element_buffer_isenabled = _usedelementindics;
            Initialize();
        }

        /// <summary>
        /// Counts position floats, not bytes or vertices; four vertices give 12.
        /// </summary>
        public int MemoryOccupied {
            get {
                return comdata.Count;
            }
        }

        public IList<GLPoints> PointSources {
            get {
                return pointsources;
            }
        }

        /// <summary>
        /// Setting the code pushes it to every current source but starts no new upload by itself.
        /// </summary>
        public uint GL_DrawCode {
            get {
                return gl_drawcode;
            }
            set {
                _Set_GL_DrawCode(value);
            }
        }

        public bool GL_ARRAY_ELEMENT_BUFFER_IsEnabled {
            get {
                return gl_array_element_buffer_isenabled;
            }
        }

        /// <summary>
        /// While true, both upload overrides return early, so the GPU keeps the last uploaded data;
        /// clearing it does not upload on its own.
        /// </summary>
        public bool IsFrozen {
            get {
                return isfrozen;
            }
            set {
                _SetIsFrozen(value);
            }
        }

        public bool IsMouseOverDisplayed {
            get {
                return ismouseoverdisplayed;
            }
            set {
                _SetIsMouseOverDisplayed(value);
            }
        }

        /// <summary>
        /// only used when not use texture
        /// </summary>
        public Color UniformColor {
            get {
                return uniformcolor;
            }
            set {
                _SetUniformColor(value);
            }
        }

        public Color MouseOverredColor {
            get {
                return mouseoverredcolor;
            }
            set {
                _SetMouseOverredColor(value);
            }
        }

        /// <summary>
        /// used only when using Shader...
        /// </summary>
        public PenF UniformPen {
            get {
                return uniformpen;
            }
            set {
                _SetUniformPen(value);
            }
        }

        /// <summary>
        /// when texture is not null, prepare to use texture
        /// </summary>
        public Texture Texture {
            get {
                return texture;
            }
            set {
                _SetTexture(value);
            }
        }

        /// <summary>
        /// The list is returned directly, so items added through it skip AddMaterial's one-per-type
        /// check.
        /// </summary>
        public IList<Material> Materials {
            get {
                return materials;
            }
        }

        public IList<Material> BackMaterials {
            get {
                return backmaterials;
            }
        }

        /// <summary>
        /// Raises the change notification before copying the code to each source, so a listener
        /// sees the new value on this object first.
        /// </summary>
        protected void _Set_GL_DrawCode(uint value)
        {
            gl_drawcode = value;
            IvProp("GL_DrawCode");
            foreach (var pt in pointsources) {
                pt.GL_DrawCode = value;
            }
        }

        /// <summary>
        /// Updates the flag and every current source's UsedIndicsData; the next upload and draw
        /// read the flag again.
        /// </summary>
        protected void _Set_GL_ARRAY_ELEMENT_BUFFER_IsEnabled(bool value)
        {
            gl_array_element_buffer_isenabled = value;
            IvProp("GL_ARRAY_ELEMENT_BUFFER_IsEnabled");
            foreach (var pt in pointsources) {
                pt.UsedIndicsData = value;
            }
        }

        protected void _SetIsFrozen(bool value)
        {
            isfrozen = value;
            IvProp("IsFrozen");
        }

        /// <summary>
        /// The base setter runs only when the value really changes.
        /// </summary>
        protected override void _SetIsHitTestVisible(bool value)
        {
            if (ishittestvisible == value) {
                return;
            }
            base._SetIsHitTestVisible(value);
        }

        /// <summary>
        /// Detach runs while the old flag is still set, so the mouse-over block is removed only if
        /// it was attached; AttachAllPointSources detaches too, but by then the flag has changed,
        /// so this explicit detach is what drops the old block.
        /// </summary>
        protected void _SetIsMouseOverDisplayed(bool value)
        {
            if (ismouseoverdisplayed == value) {
                return;
            }
            DetachAllPointSources();
            ismouseoverdisplayed = value;
            AttachAllPointSources();
            IvProp("IsMouseOverDisplayed");
        }

        protected void _SetUniformColor(Color value)
        {
            uniformcolor = value;
            IvProp("UniformColor");
        }

        protected void _SetMouseOverredColor(Color value)
        {
            mouseoverredcolor = value;
            IvProp("MouseOverredColor");
        }

        protected void _SetUniformPen(PenF value)
        {
            uniformpen = value;
            IvProp("UniformPen");
        }

        /// <summary>
        /// Texture is compared by reference; as with mouse-over, detaching before the field changes
        /// removes the texcoord blocks only if they were attached, and attaching afterwards adds
        /// them only when the new texture is not null.
        /// </summary>
        protected void _SetTexture(Texture value)
        {
            if (texture == value) {
                return;
            }
            DetachAllPointSources();
            texture = value;
            AttachAllPointSources();
            IvProp("Texture");
        }

        /// <summary>
        /// Copies each part owned by a GLPoints into a standalone GLData and hands it to setorigin,
        /// so the source keeps its values once the combined buffer is emptied. Source is cleared
        /// before the handoff to cut the link from part to point. Parts without a GLPoints source
        /// are dropped without a copy, and Count is reset to 0 after all parts are cleared.
        /// </summary>
        protected void DetachAll<T>(GLCombinedData<T> comdata, Action<GLPoints, GLData<T>> setorigin)
        {
            foreach (var per in comdata.GetParts()) {
                var pt = per.Source as GLPoints;
                if (pt != null) {
                    var dd = new GLData<T>();
                    dd.CopyFrom(per, 0, per.Count);
                    per.Source = null;
                    if (setorigin != null) {
                        setorigin(pt, dd);
                    }
                }
            }
            comdata.ClearParts();
            comdata.Count = 0;
        }

        /// <summary>
        /// Appends one part per source in PointSources order, so part i belongs to source i. A null
        /// getold or a source with no data for this attribute gets an empty GLData, which keeps
        /// that alignment for all attributes.
        /// </summary>
        protected void AttachAll<T>(GLCombinedData<T> comdata, Func<GLPoints, IGLData<T>> getold, Action<GLPoints, IGLData<T>> setnew)
        {
            foreach (var pt in pointsources) {
                var old = getold == null ? null : getold(pt);
                if (old == null) {
                    old = new GLData<T>();
                }
                var nprt = comdata.AddPart(old);
                nprt.Source = pt;
                if (setnew != null) {
                    setnew(pt, nprt);
                }
            }
        }

        /// <summary>
        /// Finds each given point's part through getold, copies its values out and hands the copy
        /// back through setnew. Only current values that are GLCombinedDataPart are handled. The
        /// removal then drops as many parts as were found, starting at the first one, so the points
        /// must occupy consecutive parts in the given order.
        /// </summary>
        protected void DetachRange<T>(GLCombinedData<T> comdata, Func<GLPoints, IGLData<T>> getold, Action<GLPoints, IGLData<T>> setnew, IEnumerable<GLPoints> pts)
        {
            var prts = new List<GLCombinedDataPart<T>>();
            foreach (var pt in pts) {
                var per = (getold == null ? null : getold(pt)) as GLCombinedDataPart<T>;
                if (per != null) {
                    var dd = new GLData<T>();
                    prts.Add(per);
                    dd.CopyFrom(per, 0, per.Count);
                    per.Source = null;
                    if (setnew != null) {
                        setnew(pt, dd);
                    }
                }
            }
            if (prts.Count() > 0) {
                comdata.RemovePartRange(prts[0], prts.Count());
            }
        }

        /// <summary>
        /// Inserts the points' current data as new parts at position pti, with null entries passed
        /// on as they are, then links each returned part to its point and hands it back. The
        /// returned parts are matched to the points by position, so they must come back in the
        /// order of the data list.
        /// </summary>
        protected void AttachRange<T>(GLCombinedData<T> comdata, Func<GLPoints, IGLData<T>> getold, Action<GLPoints, IGLData<T>> setnew, IEnumerable<GLPoints> pts, int pti)
        {
            var datas = pts.Select((GLPoints pt) =>
            {
                return getold == null ? null : getold(pt);
            }).ToList();
            var prts = comdata.InsertPartRange(datas, pti);
            int i = 0;
            foreach (var pt in pts) {
                var per = prts[i++];
                per.Source = pt;
                if (setnew != null) {
                    setnew(pt, per);
                }
            }
        }

        /// <summary>
        /// Sources are found through the parts of comdata, not through pointsources, so this still
        /// works after the collection has been cleared. This loop must run before DetachAll on
        /// comdata, which clears each part's Source and would leave the sources unreachable. The
        /// mouse-over and texture blocks are detached under the same flags that
        /// AttachAllPointSources uses for attaching them.
        /// </summary>
        protected void DetachAllPointSources()
        {
            foreach (var prt in comdata.GetParts()) {
                var pt = prt.Source as GLPoints;
                if (pt != null) {
                    pt.Updating -= OnPointSourcesUpdating;
                    pt.Updated -= OnPointSourcesUpdated;
                    pt.Spirit3D = null;
                    pt.IndexOfSpirit = -1;
                }
            }
            DetachAll(comdata, (GLPoints pt, GLData<float> data0) =>
            {
                pt.Data = data0;
            });
            DetachAll(comindics, (GLPoints pt, GLData<uint> data0) =>
            {
                pt.IndicsData = data0;
            });
            DetachAll(comnormaldata, (GLPoints pt, GLData<float> data0) =>
            {
                pt.NormalData = data0;
            });
            DetachAll(comnormalindicsdata, (GLPoints pt, GLData<uint> data0) =>
            {
                pt.NormalIndicsData = data0;
            });
            DetachAll(comidendata, (GLPoints pt, GLData<uint> data0) =>
            {
                pt.IdenData = data0;
            });
            if (IsMouseOverDisplayed) {
                DetachAll(commodata, (GLPoints pt, GLData<bool> data0) =>
                {
                    pt.MouseOveredData = data0;
                });
            }
            if (Texture != null) {
                DetachAll(comtexdata, (GLPoints pt, GLData<float> data0) =>
                {
                    pt.TexData = data0;
                });
                DetachAll(comtexindicsdata, (GLPoints pt, GLData<uint> data0) =>
                {
                    pt.TexIndicsData = data0;
                });
            }
        }

        /// <summary>
        /// Starts with a full detach so the combined buffers are empty and the event handlers are
        /// not subscribed twice. The flags are set on each source before its data is attached, and
        /// the final reindex keeps IndexOfSpirit equal to each source's part position. No upload is
        /// requested here.
        /// </summary>
        protected void AttachAllPointSources()
        {
            DetachAllPointSources();
            foreach (var pt in pointsources) {
                var pto = pt.Data;
                pt.Spirit3D = this;
                pt.UsedIndicsData = GL_ARRAY_ELEMENT_BUFFER_IsEnabled;
                pt.UsedTexture = Texture != null;
                pt.GL_DrawCode = GL_DrawCode;
                pt.Updating += OnPointSourcesUpdating;
                pt.Updated += OnPointSourcesUpdated;
            }
            AttachAll(comdata, (GLPoints pt) =>
            {
                return pt.Data;
            }, (GLPoints pt, IGLData<float> data0) =>
            {
                pt.Data = data0;
            });
            AttachAll(comindics, (GLPoints pt) =>
            {
                return pt.IndicsData;
            }, (GLPoints pt, IGLData<uint> data0) =>
            {
                pt.IndicsData = data0;
            });
            AttachAll(comnormaldata, (GLPoints pt) =>
            {
                return pt.NormalData;
            }, (GLPoints pt, IGLData<float> data0) =>
            {
                pt.NormalData = data0;
            });
            AttachAll(comnormalindicsdata, (GLPoints pt) =>
            {
                return pt.NormalIndicsData;
            }, (GLPoints pt, IGLData<uint> data0) =>
            {
                pt.NormalIndicsData = data0;
            });
            AttachAll(comidendata, (GLPoints pt) =>
            {
                return pt.IdenData;
            }, (GLPoints pt, IGLData<uint> data0) =>
            {
                pt.IdenData = data0;
            });
            if (IsMouseOverDisplayed) {
                AttachAll(commodata, (GLPoints pt) =>
                {
                    return pt.MouseOveredData;
                }, (GLPoints pt, IGLData<bool> data0) =>
                {
                    pt.MouseOveredData = data0;
                });
            }
            if (Texture != null) {
                AttachAll(comtexdata, (GLPoints pt) =>
                {
                    return pt.TexData;
                }, (GLPoints pt, IGLData<float> data0) =>
                {
                    pt.TexData = data0;
                });
                AttachAll(comtexindicsdata, (GLPoints pt) =>
                {
                    return pt.TexIndicsData;
                }, (GLPoints pt, IGLData<uint> data0) =>
                {
                    pt.TexIndicsData = data0;
                });
            }
            LocateAllPointSourceIndics();
        }

        /// <summary>
        /// Sets each source's IndexOfSpirit to its position, which matches its part position in
        /// every combined buffer after an attach.
        /// </summary>
        protected void LocateAllPointSourceIndics()
        {
            for (int i = 0; i < pointsources.Count(); i++) {
                pointsources[i].IndexOfSpirit = i;
            }
        }

        /// <summary>
        /// Rebuilds the collection while the handler is muted, then raises a single Remove event so
        /// only the removed range is detached. With A, B, C, D, start 1 and count 2, B and C are
        /// removed, A and D remain, and the event reports B and C at index 1.
        /// </summary>
        public void PointSources_RemoveRange(int start, int count)
        {
            var ptss = pointsources.ToList();
            var ptrms = new List<GLPoints>();
            // Without this flag, Clear would raise Reset and the handler would rebuild everything,
            // and each Add would attach one source at a time.
            _ignore_ptsrc_collechanged = true;
            pointsources.Clear();
            for (int i = 0; i < ptss.Count(); i++) {
                if (i >= start && i < start + count) {
                    ptrms.Add(ptss[i]);
                } else {
                    pointsources.Add(ptss[i]);
                }
            }
            _ignore_ptsrc_collechanged = false;
            var args = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Remove, ptrms, start);
            OnPointSourcesCollectionChanged(pointsources, args);
        }

        /// <summary>
        /// Inserts the points before the old item at start. The loop runs to Count + 1 so that
        /// start equal to Count appends them: with A, B, start 2 and X, the result is A, B, X.
        /// start must lie between 0 and the old Count.
        /// </summary>
        public void PointSources_AddRange(int start, IEnumerable<GLPoints> points)
        {
            var ptss = pointsources.ToList();
            _ignore_ptsrc_collechanged = true;
            pointsources.Clear();
            for (int i = 0; i < ptss.Count() + 1; i++) {
                if (i == start) {
                    foreach (var pt in points) {
                        pointsources.Add(pt);
                    }
                }
                if (i < ptss.Count()) {
                    pointsources.Add(ptss[i]);
                }
            }
            _ignore_ptsrc_collechanged = false;
            var args = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, points.ToList(), start);
            OnPointSourcesCollectionChanged(pointsources, args);
        }

        /// <summary>
        /// Creates the empty combined buffers and collections and sets the defaults: line drawing,
        /// white uniform and mouse-over colours, and a one-unit white pen. The handler is
        /// subscribed last, after pointsources exists.
        /// </summary>
        protected virtual void Initialize()
        {
            comdata = new GLCombinedData<float>();
            comindics = new GLCombinedData<uint>();
            comnormaldata = new GLCombinedData<float>();
            comnormalindicsdata = new GLCombinedData<uint>();
            comtexdata = new GLCombinedData<float>();
            comtexindicsdata = new GLCombinedData<uint>();
            comidendata = new GLCombinedData<uint>();
            commodata = new GLCombinedData<bool>();
            pointsources = new System.Collections.ObjectModel.ObservableCollection<GLPoints>();
            materials = new List<Material>();
            backmaterials = new List<Material>();
            gl_drawcode = GLFunc.GL_LINES;
            isfrozen = false;
            uniformcolor = Colors.White;
            mouseoverredcolor = Colors.White;
            uniformpen = new PenF(1.0f, Colors.White, null);
            pointsources.CollectionChanged += OnPointSourcesCollectionChanged;
        }

        /// <summary>
        /// Generates the render vertex array and buffers only once: one buffer without element
        /// indices, two with them. It then requests an update so the current data is uploaded into
        /// the new objects.
        /// </summary>
        public override void InitializeAfterGLContextEnsured()
        {
            if (vao == null) {
                vao = new uint[1];
                GLFunc.GenVertexArrays(1, vao);
            }
            if (vbo == null) {
                var lug = 1;
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled) {
                    lug = 2;
                }
                vbo = new uint[lug];
                GLFunc.GenBuffers(lug, vbo);
            }
            Update();
        }

        /// <summary>
        /// Same lazy creation for the hit-test level, which keeps its own vertex array and buffers,
        /// followed by an update.
        /// </summary>
        public override void InitializeAfterHitTestLevelEnsured()
        {
            if (vao_ht == null) {
                vao_ht = new uint[1];
                GLFunc.GenVertexArrays(1, vao_ht);
            }
            if (vbo_ht == null) {
                var lug = 1;
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled) {
                    lug = 2;
                }
                vbo_ht = new uint[lug];
                GLFunc.GenBuffers(lug, vbo_ht);
            }
            Update();
        }

        /// <summary>
        /// A null parent marks an already disposed spirit, so a second call returns at once. Under
        /// the parent lock, the sources get their data back, and each context is made current
        /// before its objects are deleted, so the deletes go to the context that owns them. The
        /// handler is removed before Clear so that the Reset it raises does not reattach anything.
        /// </summary>
        public override void Dispose()
        {
            if (parent == null) {
                return;
            }
            lock (parent) {
                DetachAllPointSources();
                parent.ActiveContext();
                DisposeAboutGLContext();
                if (parent.HitTestLevel3D != null) {
                    parent.HitTestLevel3D.ActiveContext();
                    DisposeAboutHitTestLevel();
                }
                pointsources.CollectionChanged -= OnPointSourcesCollectionChanged;
                pointsources.Clear();
                parent = null;
            }
        }

        /// <summary>
        /// Deletes and nulls the render objects; the null fields make later uploads and draws
        /// return early and let InitializeAfterGLContextEnsured create new ones.
        /// </summary>
        public override void DisposeAboutGLContext()
        {
            if (vao != null) {
                GLFunc.DeleteVertexArrays(vao.Length, vao);
                vao = null;
            }
            if (vbo != null) {
                GLFunc.DeleteBuffers(vbo.Length, vbo);
                vbo = null;
            }
        }

        /// <summary>
        /// Hit-test counterpart of DisposeAboutGLContext.
        /// </summary>
        public override void DisposeAboutHitTestLevel()
        {
            if (vao_ht != null) {
                GLFunc.DeleteVertexArrays(vao_ht.Length, vao_ht);
                vao_ht = null;
            }
            if (vbo_ht != null) {
                GLFunc.DeleteBuffers(vbo_ht.Length, vbo_ht);
                vbo_ht = null;
            }
        }

        /// <summary>
        /// Packs the combined data into one float array, uploads it to vbo[0], and records
        /// attribute pointers in vao. When element indices are on, the index blocks go to vbo[1].
        /// With hittest set, the hit-test layout is used instead, and nothing is bound or uploaded
        /// if the spirit is not hit-test visible. The caller holds the parent lock.
        /// </summary>
        protected virtual void UpdatingVAOVBO(uint[] vao, uint[] vbo, bool hittest)
        {
            // Line primitives carry positions only; normals, texcoords and mouse-over flags are
            // neither bound nor uploaded for them.
            bool without_normal = false;
            switch (GL_DrawCode) {
                case GLFunc.GL_LINE_STRIP:
                case GLFunc.GL_LINES:
                case GLFunc.GL_LINE_LOOP:
                    without_normal = true;
                    break;
            }
            int offsetnormal, offsettexcoord, offsetmouseover;
            var list = new List<float>();
            // Byte offsets of the blocks, four bytes per float. With 6 position floats, 6 normal
            // floats and 4 texcoord floats, normals start at 24, texcoords at 48 and mouse-over
            // flags at 64. Without a texture, comtexdata is empty, so mouse-over starts where
            // texcoords would.
            offsetnormal = comdata.Count * 4;
            offsettexcoord = offsetnormal + comnormaldata.Count * 4;
            offsetmouseover = offsettexcoord + comtexdata.Count * 4;
            if (!hittest) {
                // binding vao binding vbo enabling properties
                GLFunc.BindVertexArray(vao[0]);
                GLFunc.BindBuffer(GLFunc.GL_ARRAY_BUFFER, vbo[0]);
                GLFunc.EnableVertexAttribArray(0);
                GLFunc.VertexAttribPointer(0, 3, GLFunc.GL_FLOAT, 0, 3 * sizeof(float), 0); // position
                // Attribute 1 is the normal, 2 the texcoord and 3 the mouse-over flag; 2 and 3 are
                // enabled only when their block is uploaded, so their offsets point at real data.
                if (!without_normal) {
                    GLFunc.EnableVertexAttribArray(1);
                    GLFunc.VertexAttribPointer(1, 3, GLFunc.GL_FLOAT, 0, 3 * sizeof(float), offsetnormal); // normal
                    if (Texture != null) {
                        GLFunc.EnableVertexAttribArray(2);
                        GLFunc.VertexAttribPointer(2, 2, GLFunc.GL_FLOAT, 0, 2 * sizeof(float), offsettexcoord); // texcoord
                    }
                    if (IsMouseOverDisplayed) {
                        GLFunc.EnableVertexAttribArray(3);
                        GLFunc.VertexAttribPointer(3, 1, GLFunc.GL_FLOAT, 0, 1 * sizeof(float), offsetmouseover); // mouseover
                    }
                }
            } else if (IsHitTestVisible) {
                // In the hit-test layout, attribute 1 reads the identity colours, which are
                // appended right after the positions, so offsetnormal (positions times four bytes)
                // is where they start.
                GLFunc.BindVertexArray(vao[0]);
                GLFunc.BindBuffer(GLFunc.GL_ARRAY_BUFFER, vbo[0]);
                GLFunc.EnableVertexAttribArray(0);
                GLFunc.VertexAttribPointer(0, 3, GLFunc.GL_FLOAT, 0, 3 * sizeof(float), 0); // position
                GLFunc.EnableVertexAttribArray(1);
                GLFunc.VertexAttribPointer(1, 3, GLFunc.GL_FLOAT, 0, 3 * sizeof(float), offsetnormal); // normal(indicates iden)
            }
            // send vertex data
            if (!hittest) {
                // Blocks are appended in the same order the offsets assume: positions, normals,
                // texcoords, mouse-over.
                for (int i = 0; i < comdata.Count; i++) {
                    list.Add(comdata[i]);
                }
                if (!without_normal) {
                    for (int i = 0; i < comnormaldata.Count; i++) {
                        list.Add(comnormaldata[i]);
                    }
                    if (Texture != null) {
                        for (int i = 0; i < comtexdata.Count; i++) {
                            list.Add(comtexdata[i]);
                        }
                    }
                    if (IsMouseOverDisplayed) {
                        for (int i = 0; i < commodata.Count; i++) {
                            // The shader reads the flag as a float, so each bool becomes 1.0 or
                            // 0.0.
                            list.Add(commodata[i] ? 1.0f : 0.0f);
                        }
                    }
                }
            } else if (IsHitTestVisible) {
                for (int i = 0; i < comdata.Count; i++) {
                    list.Add(comdata[i]);
                }
                for (int i = 0; i < comidendata.Count; i++) {
                    // The low three bytes of the identity become red, green and blue, and the top
                    // byte is dropped. For example, 0x00030201 gives red 1, green 2 and blue 3,
                    // and the colour's ScR, ScG and ScB floats are uploaded as one triple.
                    var vl = comidendata[i];
                    byte a0 = (byte)vl;
                    byte a1 = (byte)(vl >> 0x08);
                    byte a2 = (byte)(vl >> 0x10);
                    var cor = Color.FromArgb(0xff, a0, a1, a2);
                    list.Add(cor.ScR);
                    list.Add(cor.ScG);
                    list.Add(cor.ScB);
                }
            }
            // Uploads only when one of the branches above bound vao and vbo[0]; otherwise no
            // buffer is bound and nothing is sent. The size is given in bytes, four per float.
            if (!hittest || IsHitTestVisible) {
                GLFunc.BufferData(GLFunc.GL_ARRAY_BUFFER, list.Count() * sizeof(float), list.ToArray(), GLFunc.GL_DYNAMIC_DRAW);
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled) {
                    var list0 = new List<uint>();
                    // Binding the element buffer while vao is bound records it in the vertex
                    // array, so the later draw finds the indices without binding vbo[1] again.
                    GLFunc.BindBuffer(GLFunc.GL_ELEMENT_ARRAY_BUFFER, vbo[1]);
                    GLFunc.EnableVertexAttribArray(0);
                    GLFunc.VertexAttribPointer(0, 3, GLFunc.GL_FLOAT, 0, 3 * sizeof(float), 0);
                    if (!hittest && !without_normal) {
                        GLFunc.EnableVertexAttribArray(1);
                        // The attributes keep the vertex buffer layout set above. Index blocks sit
                        // back to back in the element buffer, in this order: positions, normals,
                        // texcoords, mouse-over.
                        GLFunc.VertexAttribPointer(1, 3, GLFunc.GL_FLOAT, 0, 3 * sizeof(float), offsetnormal);
                        if (Texture != null) {
                            GLFunc.EnableVertexAttribArray(2);
                            GLFunc.VertexAttribPointer(2, 2, GLFunc.GL_FLOAT, 0, 2 * sizeof(float), offsettexcoord);
                        }
                        if (IsMouseOverDisplayed) {
                            GLFunc.EnableVertexAttribArray(3);
                            GLFunc.VertexAttribPointer(3, 1, GLFunc.GL_FLOAT, 0, 1 * sizeof(float), offsetmouseover);
                        }
                    }
                    // Index blocks follow one another: position indices first, then normal
                    // indices, texcoord indices, and for mouse-over a plain sequence 0 to n - 1.
                    for (int i = 0; i < comindics.Count; i++) {
                        list0.Add(comindics[i]);
                    }
                    if (!hittest && !without_normal) {
                        for (int i = 0; i < comnormalindicsdata.Count; i++) {
                            list0.Add(comnormalindicsdata[i]);
                        }
                        if (Texture != null) {
                            for (int i = 0; i < comtexindicsdata.Count; i++) {
                                list0.Add(comtexindicsdata[i]);
                            }
                        }
                        if (IsMouseOverDisplayed) {
                            for (int i = 0; i < commodata.Count; i++) {
                                list0.Add((uint)i);
                            }
                        }
                    }
                    // sizeof(int) and sizeof(uint) are both four bytes, so the size matches the
                    // uint array.
                    GLFunc.BufferData(GLFunc.GL_ELEMENT_ARRAY_BUFFER, list0.Count() * sizeof(int), list0.ToArray(), GLFunc.GL_DYNAMIC_DRAW);
                }
            }
        }

        /// <summary>
        /// Returns before touching GL when the render objects do not exist yet or the spirit is
        /// frozen; otherwise it uploads under the parent lock.
        /// </summary>
        protected override void UpdatingOverride()
        {
            if (vao == null) {
                return;
            }
            if (vbo == null) {
                return;
            }
            if (IsFrozen) {
                return;
            }
            lock (parent) {
                UpdatingVAOVBO(vao, vbo, false);
            }
        }

        /// <summary>
        /// Same guards for the hit-test objects before the hit-test upload.
        /// </summary>
        protected override void UpdatingHitTestOverride()
        {
            if (vao_ht == null) {
                return;
            }
            if (vbo_ht == null) {
                return;
            }
            if (IsFrozen) {
                return;
            }
            lock (parent) {
                UpdatingVAOVBO(vao_ht, vbo_ht, true);
            }
        }

        /// <summary>
        /// Every has* flag is reset to false first, so a material cleared since the last draw does
        /// not stay active, and then set for each material present. AddMaterial allows one material
        /// per type, so each uniform is written at most once per list. A specular material must be
        /// a SpecularMaterial for its shininess to be read.
        /// </summary>
        protected void UseMaterial(Shader shader)
        {
            shader.SetBool("material.hasEmissive", false);
            shader.SetBool("material.hasDiffuse", false);
            shader.SetBool("material.hasSpecular", false);
            foreach (var mat in materials) {
                var cd = mat.Color.GetData();
                switch (mat.Type) {
                    case MaterialType.Emissive:
                        shader.SetVec4("material.emissive", 1, cd);
                        shader.SetBool("material.hasEmissive", true);
                        break;
                    case MaterialType.Diffuse:
                        shader.SetVec4("material.diffuse", 1, cd);
                        shader.SetBool("material.hasDiffuse", true);
                        break;
                    case MaterialType.Specular:
                        shader.SetVec4("material.specular", 1, cd);
                        shader.SetFloat("material.shininess", (mat as SpecularMaterial).SpecularPower);
                        shader.SetBool("material.hasSpecular", true);
                        break;
                }
            }
            shader.SetBool("materialBack.hasEmissive", false);
            shader.SetBool("materialBack.hasDiffuse", false);
            shader.SetBool("materialBack.hasSpecular", false);
            foreach (var mat in backmaterials) {
                var cd = mat.Color.GetData();
                switch (mat.Type) {
                    case MaterialType.Emissive:
                        shader.SetVec4("materialBack.emissive", 1, cd);
                        shader.SetBool("materialBack.hasEmissive", true);
                        break;
                    case MaterialType.Diffuse:
                        shader.SetVec4("materialBack.diffuse", 1, cd);
                        shader.SetBool("materialBack.hasDiffuse", true);
                        break;
                    case MaterialType.Specular:
                        shader.SetVec4("materialBack.specular", 1, cd);
                        shader.SetFloat("materialBack.shininess", (mat as SpecularMaterial).SpecularPower);
                        shader.SetBool("materialBack.hasSpecular", true);
                        break;
                }
            }
        }

        /// <summary>
        /// Takes effect at the next draw, when UseMaterial resets the flags.
        /// </summary>
        public void ClearMaterial()
        {
            materials.Clear();
        }

        public void ClearBackMaterial()
        {
            backmaterials.Clear();
        }

        /// <summary>
        /// Rejects the same instance twice, and also a second material of a type already in the
        /// list, each with InvalidOperationException.
        /// </summary>
        public void AddMaterial(Material material)
        {
            if (materials.Contains(material)) {
                throw new InvalidOperationException("material has been added!");
            }
            if (materials.Exists((Material mat) => { return mat.Type == material.Type; })) {
                throw new InvalidOperationException("Type material has been added!");
            }
            materials.Add(material);
        }

        /// <summary>
        /// Same two checks as AddMaterial, applied to the back-face list.
        /// </summary>
        public void AddBackMaterial(Material backmaterial)
        {
            if (backmaterials.Contains(backmaterial)) {
                throw new InvalidOperationException("material has been added!");
            }
            if (backmaterials.Exists((Material mat) => { return mat.Type == backmaterial.Type; })) {
                throw new InvalidOperationException("Type material has been added!");
            }
            backmaterials.Add(backmaterial);
        }

        /// <summary>
        /// Line modes use the line shader and pen. Triangle modes use the default shader with
        /// materials when a texture is set, or otherwise the uniform-colour shader with the colour,
        /// the mouse-over colour and materials. Other draw codes bind no shader here, so whichever
        /// program is current is used.
        /// </summary>
        protected override void DrawingOverride()
        {
            base.DrawingOverride();
            if (vao == null) {
                return;
            }
            if (vbo == null) {
                return;
            }
            if (parent == null) {
                return;
            }
            var shader = parent.DefaultShader;
            switch (GL_DrawCode) {
                case GLFunc.GL_LINE_STRIP:
                case GLFunc.GL_LINES:
                case GLFunc.GL_LINE_LOOP:
                    shader = parent.LineShader;
                    if (shader != null) {
                        shader.Use();
                        shader.SetPen(parent, uniformpen);
                    }
                    break;
                case GLFunc.GL_TRIANGLE_FAN:
                case GLFunc.GL_TRIANGLE_STRIP:
                case GLFunc.GL_TRIANGLES:
                    if (texture != null) {
                        shader = parent.DefaultShader;
                        if (shader != null) {
                            shader.Use();
                            UseMaterial(shader);
                        }
                    } else {
                        shader = parent.UniformColor3DShader;
                        if (shader != null) {
                            shader.Use();
                            shader.SetVec4("color", 1, uniformcolor.GetData());
                            shader.SetVec4("mouseOverredColor", 1, mouseoverredcolor.GetData());
                            UseMaterial(shader);
                        }
                    }
                    break;
            }
            lock (parent) {
                // Binding vao restores the attribute pointers and element buffer recorded during
                // the upload.
                GLFunc.BindVertexArray(vao[0]);
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled) {
                    GLFunc.EnableVertexAttribArray(0);
                    // Draws comindics.Count indices from offset 0, so only the position index
                    // block at the start of the element buffer is drawn.
                    GLFunc.DrawElements(GL_DrawCode, comindics.Count, GLFunc.GL_UNSIGNED_INT, 0);
                } else {
                    GLFunc.EnableVertexAttribArray(0);
                    // Three floats per vertex: 9 position floats draw 3 vertices.
                    GLFunc.DrawArrays(GL_DrawCode, 0, comdata.Count / 3);
                }
            }
        }

        /// <summary>
        /// Draws into the hit-test level only when the spirit is hit-test visible and the hit-test
        /// objects and level exist. Triangle modes use the identity shader with all material flags
        /// off; other modes leave the current program in place.
        /// </summary>
        protected override void DrawingHitTestOverride()
        {
            base.DrawingHitTestOverride();
            if (IsHitTestVisible == false) {
                return;
            }
            if (vao_ht == null) {
                return;
            }
            if (vbo_ht == null) {
                return;
            }
            var ht = parent?.HitTestLevel3D;
            if (ht == null) {
                return;
            }
            var shader = ht.IdenShader;
            switch (GL_DrawCode) {
                case GLFunc.GL_TRIANGLE_FAN:
                case GLFunc.GL_TRIANGLE_STRIP:
                case GLFunc.GL_TRIANGLES:
                    shader = ht.IdenShader;
                    if (shader != null) {
                        shader.Use();
                        shader.SetBool("material.hasEmissive", false);
                        shader.SetBool("material.hasDiffuse", false);
                        shader.SetBool("material.hasSpecular", false);
                    }
                    break;
            }
            lock (parent) {
                GLFunc.BindVertexArray(vao_ht[0]);
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled) {
                    GLFunc.EnableVertexAttribArray(0);
                    GLFunc.DrawElements(GL_DrawCode, comindics.Count, GLFunc.GL_UNSIGNED_INT, 0);
                } else {
                    GLFunc.EnableVertexAttribArray(0);
                    GLFunc.DrawArrays(GL_DrawCode, 0, comdata.Count / 3);
                }
            }
        }

        /// <summary>
        /// MemoryOccupied reads comdata.Count, so comdata's property events are the ones forwarded
        /// to the listener.
        /// </summary>
        public void StartListenMemoryOccupied(PropertyChangingEventHandler changing, PropertyChangedEventHandler changed)
        {
            comdata.PropertyChanging += changing;
            comdata.PropertyChanged += changed;
        }

        /// <summary>
        /// Takes the same handlers that StartListenMemoryOccupied was given.
        /// </summary>
        public void EndListenMemoryOccupied(PropertyChangingEventHandler changing, PropertyChangedEventHandler changed)
        {
            comdata.PropertyChanging -= changing;
            comdata.PropertyChanged -= changed;
        }

        private bool _ignore_ptsrc_collechanged;

        /// <summary>
        /// Handles every change to pointsources. Reset, which Clear raises, rebuilds everything.
        /// Otherwise old items are detached before new items are attached, so a Replace event frees
        /// the old parts before the new ones are inserted at NewStartingIndex. The handler ends by
        /// reindexing and requesting an upload.
        /// </summary>
        private void OnPointSourcesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Set by the range methods, which call this handler themselves once their rebuild is
            // done.
            if (_ignore_ptsrc_collechanged) {
                return;
            }
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset) {
                AttachAllPointSources();
                Update();
                return;
            }
            // Unsubscribes and unlinks the removed sources, then detaches their parts from every
            // attached buffer, including the mouse-over and texcoord buffers only when those are
            // currently attached.
            if (e.OldItems != null) {
                var lugs = e.OldItems.Cast<GLPoints>().ToList();
                foreach (var pt in lugs) {
                    pt.Updating -= OnPointSourcesUpdating;
                    pt.Updated -= OnPointSourcesUpdated;
                    pt.Spirit3D = null;
                    pt.IndexOfSpirit = -1;
                }
                DetachRange(comdata, (GLPoints pt) =>
                {
                    return pt.Data;
                }, (GLPoints pt, IGLData<float> data0) =>
                {
                    pt.Data = data0;
                }, lugs);
                DetachRange(comindics, (GLPoints pt) =>
                {
                    return pt.IndicsData;
                }, (GLPoints pt, IGLData<uint> data0) =>
                {
                    pt.IndicsData = data0;
                }, lugs);
                DetachRange(comnormaldata, (GLPoints pt) =>
                {
                    return pt.NormalData;
                }, (GLPoints pt, IGLData<float> data0) =>
                {
                    pt.NormalData = data0;
                }, lugs);
                DetachRange(comnormalindicsdata, (GLPoints pt) =>
                {
                    return pt.NormalIndicsData;
                }, (GLPoints pt, IGLData<uint> data0) =>
                {
                    pt.NormalIndicsData = data0;
                }, lugs);
                DetachRange(comidendata, (GLPoints pt) =>
                {
                    return pt.IdenData;
                }, (GLPoints pt, IGLData<uint> data0) =>
                {
                    pt.IdenData = data0;
                }, lugs);
                if (IsMouseOverDisplayed) {
                    DetachRange(commodata, (GLPoints pt) =>
                    {
                        return pt.MouseOveredData;
                    }, (GLPoints pt, IGLData<bool> data0) =>
                    {
                        pt.MouseOveredData = data0;
                    }, lugs);
                }
                if (Texture != null) {
                    DetachRange(comtexdata, (GLPoints pt) =>
                    {
                        return pt.TexData;
                    }, (GLPoints pt, IGLData<float> data0) =>
                    {
                        pt.TexData = data0;
                    }, lugs);
                    DetachRange(comtexindicsdata, (GLPoints pt) =>
                    {
                        return pt.TexIndicsData;
                    }, (GLPoints pt, IGLData<uint> data0) =>
                    {
                        pt.TexIndicsData = data0;
                    }, lugs);
                }
            }
            // New sources get the current flags before their data is inserted at NewStartingIndex
            // in each attached buffer.
            if (e.NewItems != null) {
                var lugs = e.NewItems.Cast<GLPoints>().ToList();
                foreach (var pt in lugs) {
                    pt.Spirit3D = this;
                    pt.UsedIndicsData = GL_ARRAY_ELEMENT_BUFFER_IsEnabled;
                    pt.UsedTexture = Texture != null;
                    pt.GL_DrawCode = GL_DrawCode;
                    pt.Updating += OnPointSourcesUpdating;
                    pt.Updated += OnPointSourcesUpdated;
                }
                AttachRange(comdata, (GLPoints pt) =>
                {
                    return pt.Data;
                }, (GLPoints pt, IGLData<float> data0) =>
                {
                    pt.Data = data0;
                }, lugs, e.NewStartingIndex);
                AttachRange(comindics, (GLPoints pt) =>
                {
                    return pt.IndicsData;
                }, (GLPoints pt, IGLData<uint> data0) =>
                {
                    pt.IndicsData = data0;
                }, lugs, e.NewStartingIndex);
                AttachRange(comnormaldata, (GLPoints pt) =>
                {
                    return pt.NormalData;
                }, (GLPoints pt, IGLData<float> data0) =>
                {
                    pt.NormalData = data0;
                }, lugs, e.NewStartingIndex);
                AttachRange(comnormalindicsdata, (GLPoints pt) =>
                {
                    return pt.NormalIndicsData;
                }, (GLPoints pt, IGLData<uint> data0) =>
                {
                    pt.NormalIndicsData = data0;
                }, lugs, e.NewStartingIndex);
                AttachRange(comidendata, (GLPoints pt) =>
                {
                    return pt.IdenData;
                }, (GLPoints pt, IGLData<uint> data0) =>
                {
                    pt.IdenData = data0;
                }, lugs, e.NewStartingIndex);
                if (IsMouseOverDisplayed) {
                    AttachRange(commodata, (GLPoints pt) =>
                    {
                        return pt.MouseOveredData;
                    }, (GLPoints pt, IGLData<bool> data0) =>
                    {
                        pt.MouseOveredData = data0;
                    }, lugs, e.NewStartingIndex);
                }
                if (Texture != null) {
                    AttachRange(comtexdata, (GLPoints pt) =>
                    {
                        return pt.TexData;
                    }, (GLPoints pt, IGLData<float> data0) =>
                    {
                        pt.TexData = data0;
                    }, lugs, e.NewStartingIndex);
                    AttachRange(comtexindicsdata, (GLPoints pt) =>
                    {
                        return pt.TexIndicsData;
                    }, (GLPoints pt, IGLData<uint> data0) =>
                    {
                        pt.TexIndicsData = data0;
                    }, lugs, e.NewStartingIndex);
                }
            }
            // Indices after the change point have shifted, so every source is renumbered before
            // the upload is requested.
            LocateAllPointSourceIndics();
            Update();
        }

        private void OnPointSourcesUpdating(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any completed edit of a source's data requests an upload of the combined buffers.
        /// </summary>
        private void OnPointSourcesUpdated(object sender, EventArgs e)
        {
            Update();
        }
    }
}
