/*
 * Packs the coordinates and index data of many GLPoints sources into one shared float buffer and
 * one shared uint buffer, and draws them all with a single OpenGL vertex array and one draw call.
 * Sources enter and leave through the observable PointSources collection. Its change handler
 * splices each source's data into the shared buffers as a part, hands the part back to the source,
 * and records where the source's vertices begin. GL objects exist only after
 * InitializeAfterGLContextEnsured; UpdatingOverride then uploads the whole buffers, and
 * DrawingOverride picks a shader from the draw code. While hit testing is on, a 2D hit-test tree
 * is kept in step with the sources: a source is removed before it changes and re-added afterwards.
 */
using Draverio.GL.Canvas;
using Draverio.GL.HitTest;
using Draverio.GL.Shapes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Spirits
{
    /// <summary>
    /// VAO-VBOによるデータ管理を行うためのスピリット。
    /// </summary>
    public class GLVAOVBOSpirit : GLSpirit
    {
        // フィールド
        private uint[] vao;
        private uint[] vbo;
        /// <summary>
        /// Holds every attached source's coordinates back to back, two floats per vertex, so Count
        /// is twice the vertex count.
        /// </summary>
        private GLCombinedData<float> comdata;
        /// <summary>
        /// Holds every attached source's indices, part for part, in the same order as comdata.
        /// </summary>
        private GLCombinedData<uint> comindics;
        /// <summary>
        /// Add and Remove return the tree to use next, so every call reassigns this field.
        /// </summary>
        private HitTest.GLHitTestTree2D hittesttree;
        private ObservableCollection<GLPoints> pointsources;
        private uint gl_drawcode;
        private bool gl_array_element_buffer_isenabled;
        private bool isfrozen;
        private Color uniformcolor;
        private PenF uniformpen;
        private float uniformpointsize;

        public GLVAOVBOSpirit(GLCanvas _parent, bool _usedelementindics)
            : base(_parent)
        {
            // This flag later decides whether InitializeAfterGLContextEnsured creates one buffer
            // or two, so it is fixed before any GL object exists.
            gl_array_element_buffer_isenabled = _usedelementindics;

            Initialize();
        }

        /// <summary>
        /// データ領域に確保されている要素数を取得する。
        /// </summary>
        public int MemoryOccupied
        {
            // Counts floats, not vertices: 10 attached points give 20.
            get { return comdata.Count; }
        }

        /// <summary>
        /// 点データの出所を列挙する。
        /// </summary>
        public IList<GLPoints> PointSources
        {
            get { return pointsources; }
        }
        /// <summary>
        /// 描画のためのコードを取得または設定する。
        /// <para>Point, Lines, LineStrip, LineLoop, Triangles, TriangleStrip, TriangleFan, Quads, QuadStrip, Polygon</para>
        /// </summary>
        public uint GL_DrawCode
        {
            get { return gl_drawcode; }
            set { _Set_GL_DrawCode(value); }
        }
        /// <summary>
        /// この描画スピリットがインデックスデータを使用するかどうかを取得する。
        /// </summary>
        public bool GL_ARRAY_ELEMENT_BUFFER_IsEnabled
        {
            get { return gl_array_element_buffer_isenabled; }
        }
        /// <summary>
        /// 現在の点集合をフリーズし更新をブロックする。
        /// </summary>
        public bool IsFrozen
        {
            get { return isfrozen; }
            set { _SetIsFrozen(value); }
        }
        /// <summary>
        /// 一様色を取得または設定する。
        /// </summary>
        public Color UniformColor
        {
            get { return uniformcolor; }
            set { _SetUniformColor(value); }
        }
        /// <summary>
        /// 一様ペンを取得または設定する。
        /// </summary>
        public PenF UniformPen
        {
            get { return uniformpen; }
            set { _SetUniformPen(value); }
        }
        /// <summary>
        /// 一様点サイズを取得または設定する。
        /// </summary>
        public float UniformPointSize
        {
            get { return uniformpointsize; }
            set { _SetUniformPointSize(value); }
        }
        /// <summary>
        /// この描画スピリットに含まれる点の矩形領域を取得する。
        /// </summary>
        public override RectF Boundary
        {
            // The tree holds sources only while IsHitTestVisible is true, so the boundary covers
            // no source while hit testing is off.
            get { return hittesttree.GetBoundary(); }
        }
        /// <summary>
        /// 現在設定されている点集合群が指定された描画コードで設定されていることを確かめる。
        /// </summary>
        /// <param name="value"></param>
        protected void _Set_GL_DrawCode(uint value)
        {
            gl_drawcode = value;
            IvProp("GL_DrawCode");

            // Each source also gets the code, so its own handling matches the mode the shared
            // buffer is drawn in; no redraw is requested here.
            foreach (var item in pointsources)
            {
                item.GL_DrawCode = value;
            }
        }
        /// <summary>
        /// 現在設定されている点集合群にインデックスデータの使用を設定する。
        /// </summary>
        /// <param name="value"></param>
        protected void _Set_GL_ARRAY_ELEMENT_BUFFER_IsEnabled(bool value)
        {
            gl_array_element_buffer_isenabled = value;
            IvProp("GL_ARRAY_ELEMENT_BUFFER_IsEnabled");

            // Only the sources' flag changes here; vbo keeps the size chosen when it was created.
            foreach (var item in pointsources)
            {
                item.UsedIndicsData = value;
            }
        }
        /// <summary>
        /// この描画スピリットの可視化処理のフリーズを設定する。
        /// </summary>
        /// <param name="value"></param>
        protected void _SetIsFrozen(bool value)
        {
            isfrozen = value;
            IvProp("IsFrozen");
        }
        protected override void _SetIsHitTestVisible(bool value)
        {
            // Returning when nothing changes keeps the loops below from adding every source to the
            // tree a second time, or removing ones already gone.
            if (ishittestvisible == value)
                return;
            base._SetIsHitTestVisible(value);
            if (ishittestvisible)
            {
                foreach (var item in pointsources)
                {
                    hittesttree = hittesttree.Add(item);
                }
            }
            else
            { 
                foreach (var item in pointsources)
                {
                    hittesttree = hittesttree.Remove(item);
                }
            }
        }
        /// <summary>
        /// この描画スピリットの一様色を設定する。DrawCode=Points,Triangles,TriangleStrip,TriangleFanのとき使用される。
        /// </summary>
        /// <param name="value"></param>
        protected void _SetUniformColor(Color value)
        {
            uniformcolor = value;
            IvProp("UniformColor");
        }
        /// <summary>
        /// この描画スピリットの一様ペンを設定する。DrawCode=Lines,LineStrip,LineLoopのとき使用される。
        /// </summary>
        /// <param name="value"></param>
        protected void _SetUniformPen(PenF value)
        {
            uniformpen = value;
            IvProp("UniformPen");
        }
        /// <summary>
        /// この描画スピリットの一様点サイズを設定する。DrawCode=Pointsのとき使用される。
        /// </summary>
        /// <param name="value"></param>
        protected void _SetUniformPointSize(float value)
        {
            uniformpointsize = value;
            IvProp("UniformPointSize");
        }
        /// <summary>
        /// 挿入された点集合群をバッファから切り離す。
        /// </summary>
        protected void DetachAllPointSources()
        {
            // Each part's values are copied into a standalone GLData before the shared buffer is
            // cleared, so the source keeps its points, starting at index 0, once it stands alone.
            foreach (var item in comdata.GetParts())
            {
                var source = item.Source as GLPoints;
                if (source != null)
                {
                    var data = new GLData<float>();
                    data.CopyFrom(item, 0, item.Count);

                    item.Source = null;

                    source.Data = data;
                    source.IndexStart = 0;
                    source.Updating -= OnPointSourcesUpdating;
                    source.Updated -= OnPointSourcesUpdated;

                    // IndexOfSpirit -1 marks a source that no spirit holds.
                    source.Spirit = null;
                    source.IndexOfSpirit = -1;

                    if (IsHitTestVisible)
                    {
                        hittesttree = hittesttree.Remove(source);
                    }
                }
            }
            // Index parts get the same copy-out; their sources were already unhooked by the loop
            // above.
            foreach (var item in comindics.GetParts())
            {
                var source = item.Source as GLPoints;
                if (source != null)
                {
                    var data = new GLData<uint>();
                    data.CopyFrom(item, 0, item.Count);

                    item.Source = null;
                    source.IndicsData = data;
                }
            }
            // Clearing the parts and zeroing Count leaves both shared buffers empty, ready for
            // AttachAllPointSources to rebuild them.
            comdata.ClearParts();
            comindics.ClearParts();
            comdata.Count = 0;
            comindics.Count = 0;
        }
        /// <summary>
        /// 挿入された全ての点集合群を可視化データに接続する。
        /// </summary>
        protected void AttachAllPointSources()
        {
            // Detaching first keeps a source that is already attached from getting a second part.
            DetachAllPointSources();

            foreach (var item in pointsources)
            {
                var data = item.Data;
                // The source's own data is copied in as a new part at the end, so parts follow
                // collection order; from here on the source reads and writes through the part.
                var part = comdata.AddPart(data);
                part.Source = item;

                // Spirit and the two handlers tie the source to this spirit, so its Updating and
                // Updated events now drive the tree and redraws.
                item.Spirit = this;
                item.Data = part;
                item.UsedIndicsData = GL_ARRAY_ELEMENT_BUFFER_IsEnabled;
                item.GL_DrawCode = GL_DrawCode;
                item.Updating += OnPointSourcesUpdating;
                item.Updated += OnPointSourcesUpdated;

                if (IsHitTestVisible)
                {
                    hittesttree = hittesttree.Add(item);
                }
            }
            // This second pass runs after every vertex part is placed, and by now each item.Data
            // is the combined part set in the first pass.
            foreach (var item in pointsources)
            {
                var data = item.IndicsData;
                var part = comindics.AddPart(data);
                var part1 = item.Data as GLCombinedDataPart<float>;
                part.Source = item;

                item.IndicsData = part;
                // DataOffset counts floats and each vertex takes two, so halving gives the first
                // vertex number: a part at float offset 10 starts at vertex 5.
                item.IndexStart = part1.DataOffset / 2;
            }
            LocateAllPointSourceIndics();
        }
        /// <summary>
        /// 挿入された全ての点集合群のインデックス場所を確定する。
        /// </summary>
        protected void LocateAllPointSourceIndics()
        {
            // The number is the source's position in PointSources, so it is recomputed after every
            // insert or removal.
            for (int i = 0; i < pointsources.Count(); i++)
            {
                pointsources[i].IndexOfSpirit = i;
            }
        }
        /// <summary>
        /// 指定された範囲の点集合群を監視対象から切り離す。
        /// </summary>
        /// <param name="start">開始位置</param>
        /// <param name="count">削除数</param>
        public void PointSources_RemoveRange(int start, int count)
        {
            // Rebuilding with the flag set keeps Clear and each Add from raising events that the
            // handler would act on one by one.
            var allitems = pointsources.ToList();
            var removed = new List<GLPoints>();
            _ignore_ptsrc_collechanged = true;
            pointsources.Clear();
            for (int i = 0; i < allitems.Count(); i++)
            {
                // Example: with five items, start 1 and count 2 remove items 1 and 2 and keep 0, 3
                // and 4 in order.
                if (i >= start && i < start + count)
                    removed.Add(allitems[i]);
                else
                    pointsources.Add(allitems[i]);
            }
            _ignore_ptsrc_collechanged = false;
            // One Remove event covers the whole range; the removed sources sat next to each other,
            // so their parts are contiguous and the handler can drop them as one run.
            var arg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, start);
            OnPointSourcesCollectionChanged(pointsources, arg);
        }
        /// <summary>
        /// 指定された範囲に点集合群を挿入し監視対象にする。
        /// </summary>
        /// <param name="start">開始位置</param>
        /// <param name="points">挿入する点集合群</param>
        public void PointSources_AddRange(int start, IEnumerable<GLPoints> points)
        {
            var allitems = pointsources.ToList();
            _ignore_ptsrc_collechanged = true;
            pointsources.Clear();
            // The loop runs one step past the end so that a start equal to the count appends: with
            // three items and start 3, the new points go after item 2.
            for (int i = 0; i < allitems.Count() + 1; i++)
            {
                if (i == start)
                {
                    foreach (var item in points)
                    {
                        pointsources.Add(item);
                    }
                }
                if(i < allitems.Count())
                    pointsources.Add(allitems[i]);
            }
            _ignore_ptsrc_collechanged = false;
            // NewStartingIndex is start, which the handler uses as the part index in both shared
            // buffers.
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, points.ToList(), start);
            OnPointSourcesCollectionChanged(pointsources, args);
        }

        #region スピリットの初期化・破棄関係

        /// <summary>
        /// Sets up the empty shared buffers, the tree and the collection, and defaults the draw
        /// code to lines with a white colour and a white pen of width 1; GL objects are left to
        /// InitializeAfterGLContextEnsured.
        /// </summary>
        protected virtual void Initialize()
        {
            comdata = new GLCombinedData<float>();
            comindics = new GLCombinedData<uint>();
            hittesttree = new HitTest.GLHitTestTree2D();
            pointsources = new ObservableCollection<GLPoints>();
            gl_drawcode = GLFunc.GL_LINES;
            isfrozen = false;
            uniformcolor = Colors.White;
            uniformpen = new PenF(1, Colors.White, null);

            // Subscribed last, so nothing above raises the handler.
            pointsources.CollectionChanged += OnPointSourcesCollectionChanged;
        }
        internal override void InitializeAfterGLContextEnsured()
        {
            /*OpenGL描画バッファの確保*/
            if (vao == null)
            {
                // The null checks mean a second call keeps the existing objects instead of
                // generating new ones.
                vao = new uint[1];
                GLFunc.GenVertexArrays(1, vao);
            }

            if (vbo == null)
            {
                // vbo[0] receives vertices, and when indices are in use vbo[1] receives them.
                int count = 1;
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled) count = 2;

                vbo = new uint[count];
                GLFunc.GenBuffers(count, vbo);
            }
            /*描画の更新の要求*/
            Update();

        }
        public override void Dispose()
        {
            // Detaching comes first, so every source leaves with its own copy of its data before
            // the buffers and GL objects go.
            this.Dispatcher.Invoke(() =>
            {
                /*OpenGLバッファの破棄*/
                DetachAllPointSources();
                DisposeAboutGLContext();

                // Unsubscribing before Clear matters: Clear raises a Reset, which the handler
                // would answer by attaching everything again.
                pointsources.CollectionChanged -= OnPointSourcesCollectionChanged;
                pointsources.Clear();

                hittesttree?.Dispose();

                parent = null;
                hittesttree = null;
            });
        }
        internal override void DisposeAboutGLContext()
        {
            this.Dispatcher.Invoke(() =>
            {
                // Nulling the arrays makes UpdatingOverride and DrawingOverride return early until
                // InitializeAfterGLContextEnsured creates new objects.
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
            });
        }

        #endregion

        #region 描画関係

        /// <summary>
        /// 表示を更新するオーバーライド用。
        /// </summary>
        protected override void UpdatingOverride()
        {
            // While frozen, nothing is uploaded, and drawing keeps using whatever was last sent to
            // the GL buffers.
            if (vao == null) return;
            if (vbo == null) return;
            if (IsFrozen) return;

            this.Dispatcher.Invoke(() =>
            {
                GLFunc.BindVertexArray(vao[0]);
                GLFunc.BindBuffer(GLFunc.GL_ARRAY_BUFFER, vbo[0]);
                // The whole shared buffer is sent every time, with its size in bytes, so 20 floats
                // send 80 bytes.
                GLFunc.BufferData(GLFunc.GL_ARRAY_BUFFER, comdata.Count * sizeof(float), comdata.Data, GLFunc.GL_DYNAMIC_DRAW);

                GLFunc.EnableVertexAttribArray(0);
                // Attribute 0 reads two floats per vertex with an eight-byte stride, matching the
                // packing in comdata.
                GLFunc.VertexAttribPointer(0, 2, GLFunc.GL_FLOAT, 0, sizeof(float) * 2, 0);

                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled)
                {
                    // Binding the element buffer while the vertex array is bound records it in
                    // that vertex array, so DrawElements later finds it through vao[0].
                    GLFunc.BindBuffer(GLFunc.GL_ELEMENT_ARRAY_BUFFER, vbo[1]);
                    GLFunc.BufferData(GLFunc.GL_ELEMENT_ARRAY_BUFFER, comindics.Count * sizeof(uint), comindics.Data, GLFunc.GL_DYNAMIC_DRAW);

                    GLFunc.EnableVertexAttribArray(0);
                    GLFunc.VertexAttribPointer(0, 2, GLFunc.GL_FLOAT, 0, sizeof(float) * 2, 0);
                }
            });
        }
        /// <summary>
        /// 描画を行うオーバーライド用。
        /// </summary>
        protected override void DrawingOverride()
        {
            if (vao == null) return;
            if (vbo == null) return;
            if (parent == null) return;

            base.DrawingOverride();

            /*描画前の準備*/
            Shader s = null;
            // The draw code picks the shader and uniforms. Points and triangles use the fill
            // shader with UniformColor, and points also set the point size. Line codes use the
            // line shader with UniformPen, and any other code sets no shader here.
            switch (GL_DrawCode)
            {
                case GLFunc.GL_POINTS:
                    //設定
                    s = parent.FillShader;
                    if (s != null)
                    {
                        s.Use();
                        s.SetVec4("color", 1, UniformColor.GetData());
                        GLFunc.PointSize(uniformpointsize);
                    }
                    break;
                case GLFunc.GL_LINES:
                case GLFunc.GL_LINE_STRIP:
                case GLFunc.GL_LINE_LOOP:
                    //設定
                    s = parent.LineShader;
                    if (s != null)
                    {
                        s.Use();
                        s.SetPen(parent, UniformPen);
                    }
                    break;
                case GLFunc.GL_TRIANGLES:
                case GLFunc.GL_TRIANGLE_STRIP:
                case GLFunc.GL_TRIANGLE_FAN:
                    //設定
                    s = parent.FillShader;
                    if (s != null)
                    {
                        s.Use();
                        s.SetVec4("color", 1, UniformColor.GetData());
                    }
                    break;
            }

            /*描画*/
            this.Dispatcher.Invoke(() =>
            {
                //XOR使用してるやつを検出;
                var xorpactive = this.PointSources.FirstOrDefault(_pts => _pts.GL_XOR_Used);
                // One source with GL_XOR_Used is enough to switch the whole draw to XOR, because
                // all sources share one call; the mode is set back to copy afterwards.
                if (xorpactive != null)
                {
                    //XORあり
                    //GL_LOGIC_OPをXORに設定
                    GLFunc.glLogicOp(GLFunc.GL_XOR);
                }

                GLFunc.BindVertexArray(vao[0]);
                if (GL_ARRAY_ELEMENT_BUFFER_IsEnabled)
                {
                    GLFunc.EnableVertexAttribArray(0);
                    // The count here is the number of indices in comindics.
                    GLFunc.DrawElements(GL_DrawCode, comindics.Count, GLFunc.GL_UNSIGNED_INT, 0);
                }
                else
                {
                    GLFunc.EnableVertexAttribArray(0);
                    // DrawArrays takes vertices, so 12 floats draw 6 vertices.
                    GLFunc.DrawArrays(GL_DrawCode, 0, comdata.Count / 2);
                }

                if (xorpactive != null)
                {
                    //XORあり
                    //GL_LOGIC_OPをかきこみに設定
                    GLFunc.glLogicOp(GLFunc.GL_COPY);
                }
            });
        }

        /// <summary>
        /// 当たり判定を行う。
        /// </summary>
        /// <param name="reports">当たり判定結果を格納するレポートリスト</param>
        /// <param name="region">当たり判定を行う矩形領域</param>
        /// <param name="pts_unique">点の一意化を行うかどうか</param>
        /// <param name="max_capacity">最大容量</param>
        public override void HitTest(IList<GLPart2D> reports, RectF region, bool pts_unique, int max_capacity)
        {
            // Only sources in the tree can be found, which means none while hit testing is off.
            hittesttree.HitTest(reports, region, pts_unique, max_capacity);
        }

        #endregion

        /// <summary>
        /// 占有メモリー量の変化を監視する。
        /// </summary>
        /// <param name="changing">占有メモリー量の変化前イベントハンドラー</param>
        /// <param name="changed">占有メモリー量の変化後イベントハンドラー</param>
        public void StartListenMemoryOccupied(PropertyChangingEventHandler changing, PropertyChangedEventHandler changed)
        {
            // The handlers see changes of comdata, such as the Count behind MemoryOccupied; pass
            // the same delegates to EndListenMemoryOccupied to detach them.
            comdata.PropertyChanging += changing;
            comdata.PropertyChanged += changed;
        }
        /// <summary>
        /// 占有メモリー量の変化を監視をやめる。
        /// </summary>
        /// <param name="changing">占有メモリー量の変化前イベントハンドラー</param>
        /// <param name="changed">占有メモリー量の変化後イベントハンドラー</param>
        public void EndListenMemoryOccupied(PropertyChangingEventHandler changing, PropertyChangedEventHandler changed)
        {
            comdata.PropertyChanging -= changing;
            comdata.PropertyChanged -= changed;
        }

        /// <summary>
        /// Set while the range methods rebuild the collection, so the handler ignores the interim
        /// events and acts once on the event raised afterwards.
        /// </summary>
        bool _ignore_ptsrc_collechanged;
        private void OnPointSourcesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_ignore_ptsrc_collechanged) return;
            // A Reset comes from Clear and is answered by rebuilding both shared buffers from the
            // whole collection.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                AttachAllPointSources();

                this.Dispatcher.Invoke(Update);
                return;
            }

            if (e.OldItems != null)
            {
                // Removed parts are gathered so they can be dropped as one range starting at the
                // first removed part, which relies on the removed sources having sat next to each
                // other.
                var list1 = new List<GLCombinedDataPart<float>>();
                var list2 = new List<GLCombinedDataPart<uint>>();
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    var pts = e.OldItems[i] as GLPoints;
                    /*後始末*/
                    var part = pts.Data as GLCombinedDataPart<float>;
                    if (part != null)
                    {
                        var data = new GLData<float>();
                        list1.Add(part);
                        // The part's data is copied out before the range is removed, so the
                        // departing source keeps its points.
                        data.CopyFrom(part, 0, part.Count);
                        part.Source = null;

                        pts.Spirit = null;
                        pts.IndexOfSpirit = -1;
                        pts.Data = data;
                        pts.Updating -= OnPointSourcesUpdating;
                        pts.Updated -= OnPointSourcesUpdated;

                        if (IsHitTestVisible)
                        {
                            hittesttree = hittesttree.Remove(pts);
                        }
                    }
                }
                // Index parts are handled in a second pass, in the same way.
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    var pts = e.OldItems[i] as GLPoints;
                    var part = pts.IndicsData as GLCombinedDataPart<uint>;
                    if (part != null)
                    {
                        var data = new GLData<uint>();
                        list2.Add(part);
                        data.CopyFrom(part, 0, part.Count);
                        part.Source = null;

                        pts.IndicsData = data;
                    }
                }
                if (list1.Count() > 0)
                    comdata.RemovePartRange(list1[0], list1.Count());
                if (list2.Count() > 0)
                    comindics.RemovePartRange(list2[0], list2.Count());
            }

            if (e.NewItems != null)
            {
                var blist = new List<IGLData<float>>();
                var ilist = new List<IGLData<uint>>();
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    var pts = e.NewItems[i] as GLPoints;
                    blist.Add(pts.Data);
                    ilist.Add(pts.IndicsData);
                }
                // Both shared buffers insert at the same part index, which keeps vertex and index
                // parts aligned; the parts come back in NewItems order.
                var parts1 = comdata.InsertPartRange(blist, e.NewStartingIndex);
                var parts2 = comindics.InsertPartRange(ilist, e.NewStartingIndex);

                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    var pts = e.NewItems[i] as GLPoints;
                    var part = parts1[i];
                    part.Source = pts;

                    pts.Spirit = this;
                    pts.Data = part;
                    pts.UsedIndicsData = GL_ARRAY_ELEMENT_BUFFER_IsEnabled;
                    pts.GL_DrawCode = GL_DrawCode;
                    pts.Updating += OnPointSourcesUpdating;
                    pts.Updated += OnPointSourcesUpdated;

                    if (IsHitTestVisible)
                    {
                        hittesttree = hittesttree.Add(pts);
                    }
                }
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    var pts = e.NewItems[i] as GLPoints;
                    var part = parts2[i];
                    var part1 = parts1[i];
                    part.Source = pts;

                    pts.IndicsData = part;
                    // Halving turns the float offset into a vertex number, as in
                    // AttachAllPointSources.
                    pts.IndexStart = part1.DataOffset / 2;
                }
            }
            // Every source is renumbered, since an insert or removal shifts the positions of those
            // after it.
            LocateAllPointSourceIndics();

            this.Dispatcher.Invoke(Update);
        }
        private void OnPointSourcesUpdating(object sender, EventArgs e)
        {
            if (IsHitTestVisible)
            {
                // The source leaves the tree before it changes, so the tree never indexes a shape
                // that is being rewritten.
                hittesttree = hittesttree.Remove(sender as GLPoints);
            }
        }

        private void OnPointSourcesUpdated(object sender, EventArgs e)
        {
            if (IsHitTestVisible)
            {
                // Re-adding after the change puts the new shape in the tree, and Update then
                // uploads the new data.
                hittesttree = hittesttree.Add(sender as GLPoints);
            }
            Update();
        }
    }
}
