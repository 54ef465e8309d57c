/*
 * Keeps the editor's current selection and draws it: a mirrored outline of each selected object,
 * its editing auxiliaries, route arrows in routing mode, and small triangle and square markers for
 * its mouse-enabled actions. Each selected object owns one index shared by selectlist, cad2glsps
 * and inctxs, and selecthash maps the object back to that index. Additions go through ModifyBegin,
 * AddSingle and ModifyEnd so that redraws happen once per batch. All marker geometry is packed
 * into one float buffer, and GetMouseAction maps a hit offset in that buffer back to its action
 * through each context's MpIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Collection;
using Draverio.Core.CAD.Routes;
using Draverio.View.CAD.Routes;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.HitTest;
using Draverio.GL.Spirits;
using Draverio.GL.Shapes;
using RectF = Draverio.Common.Maths.Geometries.RectF;

namespace Draverio.View.CAD
{
    public class CADSelect : GLVAOVBOSpirit, ICADSelect, IQObserveList<ICADObject>, IQList<ICADObject>, INotifyCollectionChanged
    {
        //============================

        private CADEditor editor;

        /// <summary>
        /// selectlist, cad2glsps and inctxs are parallel: entry i of each belongs to the same
        /// object, and selecthash stores that i.
        /// </summary>
        private List<ICADObject> selectlist;
        private Dictionary<ICADObject, int> selecthash;
        /// <summary>
        /// Holds the sequence of every selected object, so Contains reports a sequence as selected
        /// once any of its members is.
        /// </summary>
        private HashSet<ICADSequence> sequencehash;

        private List<CADObject2GLSpirit> cad2glsps;
        private List<CADSelectInternalContext> inctxs;
        /// <summary>
        /// Renderers for the auxiliaries of every selected object, appended in selection order;
        /// each context's AuxIndex marks where its own run begins.
        /// </summary>
        private List<CADObject2GLSpirit> aux_cal2glsps;

        /// <summary>
        /// arrow0 shows route previews while a route is still being built; arrow1 shows routed
        /// results once the route is completed.
        /// </summary>
        private CADArrow2GLSpirit<ICADRoutePreviewObject> arrow0;
        private CADArrow2GLSpirit<ICADRoutedObject> arrow1;

        internal GLVAOVBOSpirit aux_spirit; // 显示正在编辑的辅助线坐标标区等。
        internal GLVAOVBOSpirit mp_spirit; // 显示鼠标命中的点。

        /// <summary>
        /// Flat x,y float pairs of all marker triangles, drawn by mp_spirit; each context owns the
        /// span that starts at its MpIndex.
        /// </summary>
        private GLPurePoints mp_points;

        //============================

        public CADSelect(GLCanvas _parent, CADEditor _editor)
            : base(_parent, false)
        {
            this.editor = _editor;
            this.selectlist = new List<ICADObject>();
            this.selecthash = new Dictionary<ICADObject, int>();
            this.sequencehash = new HashSet<ICADSequence>();
            this.cad2glsps = new List<CADObject2GLSpirit>();
            this.inctxs = new List<CADSelectInternalContext>();
            this.aux_cal2glsps = new List<CADObject2GLSpirit>();
            this.aux_spirit = new GLVAOVBOSpirit(this.parent, false);
            this.mp_spirit = new GLVAOVBOSpirit(this.parent, false);
            this.mp_points = new GLPurePoints();
            this.arrow0 = new CADArrow2GLSpirit<ICADRoutePreviewObject>(editor, new GLArrowSpirit(this.parent));
            this.arrow1 = new CADArrow2GLSpirit<ICADRoutedObject>(editor, new GLArrowSpirit(this.parent));
            this.aux_spirit.GL_DrawCode = 1u; // GL_LINES
            this.mp_spirit.GL_DrawCode = 4u; // GL_TRIANGLES
            this.arrow0.Target.UniformColor = CADEditor.SelectedColor;
            this.arrow1.Target.UniformColor = CADEditor.SelectedColor;
            this.mp_spirit.PointSources.Add(this.mp_points);
            this.parent.Layers[1].Children.Add(this);
            this.parent.Layers[1].Children.Add(this.arrow0.Target);
            this.parent.Layers[1].Children.Add(this.arrow1.Target);
            this.parent.Layers[1].Children.Add(this.aux_spirit);
            this.parent.Layers[1].Children.Add(this.mp_spirit);
        }

        //============================

        public static readonly DependencyProperty ViewportProperty =
            DependencyProperty.Register("Viewport", typeof(RectF), typeof(CADSelect),
            new PropertyMetadata(default(RectF), (d, e) =>
            {
                if (d is CADSelect spi) spi.OnViewportChanged(e);
            }));

        public RectF Viewport
        {
            get => (RectF)GetValue(ViewportProperty);
            set => SetValue(ViewportProperty, value);
        }

        protected virtual void OnViewportChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is RectF oldvp && e.NewValue is RectF newvp)
            {
                // 缩放比发生变化，修改向量箭头和鼠标命中点的大小。
                if (oldvp.Size.Equals(newvp.Size) == false)
                {
                    this.UpdateAllMousePoints();
                }
            }
        }

        //============================

        public int Count => this.selectlist.Count();

        public ICADObject this[int id]
        {
            get
            {
                // Out-of-range indexes give null rather than throwing.
                if (id < 0 || id >= this.Count) return null;
                return this.selectlist[id];
            }
        }

        public bool Contains(ICADObject obj)
        {
            return this.selecthash.ContainsKey(obj) || (obj is ICADSequence seq && this.sequencehash.Contains(seq));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        bool ICADSelect.IsFrozen { get => this.IsFrozen; set => this.IsFrozen = value; }

        private void OnSelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.IsFrozen) return; // 如果画布正要销毁，不再响应。
            if ((sender is ICADObject) == false) return;
            ICADObject obj = (ICADObject)sender;
            int index = 0;
            if (obj.IsFrozen) return;
            // Only objects still in the selection are handled; index is their shared slot in
            // inctxs.
            if (!this.selecthash.TryGetValue(obj, out index)) return;
            CADSelectInternalContext inctx = this.inctxs[index];
            // Only this object's actions are fetched again and rewritten in place at its existing
            // MpIndex; later contexts keep their offsets, whereas the control-point handlers below
            // lay out every marker again.
            inctx.UpdateMouseActions(this.editor?.Core);
            this.UpdateMousePoint(inctx);
            this.mp_points.UpdateData();
        }

        /// <summary>
        /// The control points decide the handles, so the actions are fetched again and all handles
        /// are laid out again from offset zero.
        /// </summary>
        private void OnBezierControlPointsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.IsFrozen) return; // 如果画布正要销毁，不再响应。
            if ((sender is ICADObject) == false) return;
            ICADObject obj = (ICADObject)sender;
            int index = 0;
            if (obj.IsFrozen) return;
            if (!this.selecthash.TryGetValue(obj, out index)) return;
            this.UpdateAllMousePoints();
        }

        /// <summary>
        /// Same as the Bezier handler: a B-spline's control points decide its handles, so every
        /// marker is laid out again.
        /// </summary>
        private void OnBSplineControlPointsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.IsFrozen) return; // 如果画布正要销毁，不再响应。
            if ((sender is ICADObject) == false) return;
            ICADObject obj = (ICADObject)sender;
            int index = 0;
            if (obj.IsFrozen) return;
            if (!this.selecthash.TryGetValue(obj, out index)) return;
            this.UpdateAllMousePoints();
        }

        //============================

        public void Clear()
        {
            // 擦除主空间内对象的标记。
            foreach(var obj in this.cad2glsps.Select(sp => sp.Source))
            {
                // cad2glsps is parallel to selectlist, so its sources are exactly the selected
                // objects whose events AddSingle subscribed.
                obj.PropertyChanged -= this.OnSelectedItemPropertyChanged;
                if (obj is ICADBezier bez) bez.ControlPointsChanged -= this.OnBezierControlPointsChanged;
                if (obj is ICADBSpline bs) bs.ControlPointsChanged -= this.OnBSplineControlPointsChanged;
            }
            this.arrow0.Objects.Clear();
            this.arrow1.Objects.Clear();
            // Point sources are detached before the renderers that supplied them are disposed.
            this.DetachAllPointSources();
            foreach (var gl in this.cad2glsps) gl.DisposeIgnoreTarget();
            this.cad2glsps.Clear();
            foreach (var an in this.aux_cal2glsps) an.DisposeIgnoreTarget();
            foreach(var inctx in this.inctxs)
            {
                inctx.Dispose();
            }
            this.inctxs.Clear();
            this.aux_cal2glsps.Clear();
            this.aux_spirit.PointSources_RemoveRange(0, this.aux_spirit.PointSources.Count);
            this.aux_spirit.Update();
            // Dropping the count to zero empties the marker buffer, so the next AddSingle starts
            // writing at offset zero.
            this.mp_points.Data.Count = 0;
            this.mp_points.UpdateData();
            this.selectlist.Clear();
            this.selecthash.Clear();
            this.sequencehash.Clear();
            this.Update();
            // A single Reset notification stands in for per-item Remove events.
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// 加入单个空间对象。
        /// </summary>
        public void Add(ICADObject obj)
        {
            this.ModifyBegin();
            this.AddSingle(obj);
            this.ModifyEnd();
            // The event is raised after ModifyEnd, so listeners see the selection already redrawn.
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, obj));
        }

        /// <summary>
        /// 加入多个空间对象。
        /// </summary>
        public void AddMultiply(IEnumerable<ICADObject> objs)
        {
            this.ModifyBegin();
            foreach (var obj in objs) this.AddSingle(obj);
            this.ModifyEnd();
            // The event lists every object passed in, including any that AddSingle skipped as
            // already selected; objs is enumerated a second time to build it.
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, objs.ToList()));
        }

        /// <summary>
        /// 判断包含矩形区域录入对象，并加入选择。
        /// </summary>
        public void AddHitFull(RectF rect)
        {
            var objs = this.editor.HitFull(rect);
            this.AddMultiply(objs);
        }

        /// <summary>
        /// 穿越矩形区域录入对象，并加入选择。
        /// </summary>
        public void AddHitTest(RectF rect)
        {
            var objs = this.editor.HitTest(rect);
            this.AddMultiply(objs);
        }

        // 录入前奏。
        protected void ModifyBegin()
        {
            this.IsFrozen = true; // 锁定本身的重绘自动调用。
            this.aux_spirit.IsFrozen = true; // 锁定辅助线重绘。
        }

        // 录入后奏，更新显示。
        protected void ModifyEnd()
        {
            this.IsFrozen = false; // 解锁。
            this.aux_spirit.IsFrozen = false; 
            // Pens and colours are applied again at the end of every batch, then both spirits and
            // the marker buffer are pushed once for the whole batch.
            this.UniformPen = CADEditor.SelectPen;
            this.Update();
            this.aux_spirit.UniformPen = CADEditor.AuxPen1;
            this.aux_spirit.Update();
            this.mp_spirit.UniformColor = CADEditor.MousePointColor;
            this.mp_points.UpdateData();
        }

        // 单个录入空间对象(线性对象和序列简化对象)，并且初始化辅助线绘制。
        // 只能在ModifyBegin和ModifyEnd中间使用，否则录入的辅助线没有初始化，会崩溃。
        protected void AddSingle(ICADObject obj)
        {
            // Contains is also true for a sequence whose member was added earlier, so that
            // sequence is skipped as well.
            if (this.Contains(obj)) return; // 已经录入了，不再绘制。
            // 创建选中显示。
            CADObject2GLSpirit gl = (this.editor?.CAD2GLGetSpirit(obj)?.CreateMirror(this)) ?? (new CADObject2GLSpirit(this.editor, obj, this, true));
            // 创建内部上下文。
            CADSelectInternalContext inctx = new CADSelectInternalContext(this.editor.Core, obj);
            // 设置选中显示并且录入。
            gl.Name = "选中显示";
            // Hit testing is off so the highlight itself cannot be hit.
            gl.Target.IsHitTestVisible = false;
            // Both offsets are taken before anything is appended, so they mark where this object's
            // auxiliary renderers and marker floats begin; e.g. with 18 floats already written,
            // MpIndex becomes 18.
            inctx.AuxIndex = this.aux_cal2glsps.Count();
            inctx.MpIndex = this.mp_points.Data.Count;
            this.selectlist.Add(obj);
            // The slot recorded is the position the context is about to take in inctxs, matching
            // its position in selectlist and cad2glsps.
            this.selecthash.Add(obj, this.inctxs.Count());
            this.cad2glsps.Add(gl);
            this.inctxs.Add(inctx);
            // Markers are written into the buffer now, but only uploaded once ModifyEnd calls
            // UpdateData.
            this.UpdateMousePoint(inctx);
            if (obj.Sequence != null && this.sequencehash.Contains(obj.Sequence) == false)
            {
                // 添加到序列字典中。
                this.sequencehash.Add(obj.Sequence);
            }
            // 创建辅助显示。
            foreach (var auxobj in inctx.AuxObjs)
            {
                CADObject2GLSpirit auxgl = new CADObject2GLSpirit(this.editor, auxobj, this.aux_spirit, true);
                auxgl.Name = "选中显示辅助";
                auxgl.Target.IsHitTestVisible = false;
                this.aux_cal2glsps.Add(auxgl);
            }
            // 如果是布线模式，添加到预览路线。
            if (this.editor?.Route != null && this.editor.IsRouteMode)
            {
                // A completed route adds the object's routed result, if it has one; an unfinished
                // route gets a preview, created on the object itself the first time and reused
                // afterwards.
                if (this.editor.Route.Completed)
                {
                    ICADRoutedObject arr1 = this.editor.Route.GetRouteFromObject(obj);
                    if (arr1 != null) this.arrow1.Objects.Add(arr1);
                }
                else
                {
                    if (obj.RoutePreview == null)
                        obj.RoutePreview = new CADRoutePreviewObject(obj);
                    this.arrow0.Objects.Add(obj.RoutePreview);
                }
            }
            // 监听PropertyChanged事件。
            obj.PropertyChanged += this.OnSelectedItemPropertyChanged;
            if (obj is ICADBezier bez)
            {
                bez.ControlPointsChanged += this.OnBezierControlPointsChanged;
            }
            if (obj is ICADBSpline bs)
            {
                bs.ControlPointsChanged += this.OnBSplineControlPointsChanged;
            }
        }

        public void UpdateAllShapes()
        {
            this.Update();
        }

        public void UpdateAllMousePoints()
        {
            // Outside routing mode the offsets are laid out again from zero in inctxs order.
            bool relayout = !this.editor.IsRouteMode;
            // Outside routing mode, clearing the count first lets each context take the next free
            // offset, so contexts whose action counts changed no longer overlap; in routing mode
            // only the actions are fetched again, since UpdateMousePoint writes nothing there.
            if (relayout) this.mp_points.Data.Count = 0;
            foreach (var inctx in this.inctxs)
            {
                inctx.UpdateMouseActions(this.editor?.Core);
                if (relayout) inctx.MpIndex = this.mp_points.Data.Count;
                this.UpdateMousePoint(inctx);
            }
            this.mp_points.UpdateData();
        }

        protected void UpdateMousePoint(CADSelectInternalContext inctx)
        {
            // No markers are written in routing mode.
            if (this.editor.IsRouteMode) return;
            int di = inctx.MpIndex;
            int max = 0;
            // The buffer grows to cover this context's whole span but never shrinks here; e.g.
            // MpIndex 18 with one arrow and one square needs 6 + 12 floats, so Count becomes at
            // least 36.
            foreach (var ma in inctx.MouseActions) max += this.GetMousePointDataCount(ma);
            this.mp_points.Data.Count = Math.Max(this.mp_points.Data.Count, (di + max));
            foreach (var ma in inctx.MouseActions)
            {
                this.WriteMousePointData(ma, ref di);
            }
        }

        protected int GetMousePointDataCount(ICADMouseAction ma)
        {
            // An arrow is one triangle (3 points, 6 floats); a square is two triangles (6 points,
            // 12 floats).
            if (ma.Arrow) return 6;
            else return 12;
        }

        protected void WriteMousePointData(ICADMouseAction ma, ref int di)
        {
            // Sizes are divided by ScaleX so the markers keep one on-screen size while zooming;
            // with ScaleX 2, half is 5 and a square spans 2.5 units on each side of the point.
            float half = 10f / this.parent.ScaleX;
            float x = ma.Point.X, y = ma.Point.Y;
            if (ma.Arrow)
            {
                float length = 16f / this.parent.ScaleX;
                VectorF vec = new VectorF(ma.Vector.X, ma.Vector.Y);
                // The action vector is rescaled to length 16/ScaleX and its two perpendiculars to
                // half; e.g. at ScaleX 1 a vector (3,4) becomes (9.6,12.8), half1 (-8,6) and half2
                // (8,-6), giving a triangle whose base crosses the point and whose tip lies 16
                // units along the vector.
                vec = vec * length / vec.Length;
                VectorF half1 = new VectorF(-vec.Y, vec.X);
                VectorF half2 = new VectorF(vec.Y, -vec.X);
                half1 = half1 * half / length;
                half2 = half2 * half / length;
                this.mp_points.Data[di++] = x + half1.X;
                this.mp_points.Data[di++] = y + half1.Y;
                this.mp_points.Data[di++] = x + half2.X;
                this.mp_points.Data[di++] = y + half2.Y;
                this.mp_points.Data[di++] = x + vec.X;
                this.mp_points.Data[di++] = y + vec.Y;
            }
            else
            {
                float left = x - half / 2;
                float bottom = y - half / 2;
                float right = x + half / 2;
                float top = y + half / 2;
                // The triangles (left,bottom)-(right,bottom)-(left,top) and
                // (right,top)-(left,top)-(right,bottom) together fill the square.
                this.mp_points.Data[di++] = left;
                this.mp_points.Data[di++] = bottom;
                this.mp_points.Data[di++] = right;
                this.mp_points.Data[di++] = bottom;
                this.mp_points.Data[di++] = left;
                this.mp_points.Data[di++] = top;
                this.mp_points.Data[di++] = right;
                this.mp_points.Data[di++] = top;
                this.mp_points.Data[di++] = left;
                this.mp_points.Data[di++] = top;
                this.mp_points.Data[di++] = right;
                this.mp_points.Data[di++] = bottom;
            }
        }

        // 获取鼠标命中挂件(使用二分法, 数据来自GLHitTest)。
        public ICADMouseAction GetMouseAction(GLPart2D part)
        {
            // The search relies on MpIndex rising with position in inctxs, as AddSingle and a
            // relayout assign it, and narrows min..max toward the last context whose MpIndex does
            // not exceed the hit's DataIndex.
            int min = 0, max = this.inctxs.Count() - 1;
            if (this.inctxs.Count() == 0) return null;
            while (min + 1 < max)
            {
                int pos = (min + max) / 2;
                if (part.DataIndex < this.inctxs[pos].MpIndex) max = pos - 1;
                else min = pos;
            }
            // The loop can stop with min and max adjacent or crossed, so both ends are checked,
            // the higher one first, because the later context is the closer start at or below
            // DataIndex.
            int minid = Math.Min(min, max);
            int maxid = Math.Max(min, max);
            if (maxid >= 0 && maxid < this.inctxs.Count() && part.DataIndex >= this.inctxs[maxid].MpIndex)
                return this.GetMouseAction(part, this.inctxs[maxid]);
            if (minid >= 0 && minid < this.inctxs.Count() && part.DataIndex >= this.inctxs[minid].MpIndex)
                return this.GetMouseAction(part, this.inctxs[minid]);
            return null;
        }

        // 获取鼠标命中挂件。
        protected ICADMouseAction GetMouseAction(GLPart2D part, CADSelectInternalContext inctx)
        {
            // Walks the actions in the same order WriteMousePointData used; e.g. MpIndex 18 with
            // an arrow then a square gives spans 18 to 23 and 24 to 35, so DataIndex 30 returns
            // the square.
            int di = inctx.MpIndex;
            foreach (var ma in inctx.MouseActions)
            {
                int max = this.GetMousePointDataCount(ma);
                if (part.DataIndex >= di && part.DataIndex < (di + max))
                {
                    return ma;
                }
                else di += max;
            }
            return null;
        }

        //============================
    }

    /// <summary>
    /// Snapshot, for one selected object, of its mouse-enabled actions and editing auxiliaries,
    /// together with the offsets CADSelect assigned it in its auxiliary list and marker buffer.
    /// </summary>
    public class CADSelectInternalContext : IDisposable
    {
        //============================

        private ICADObject obj;
        private List<ICADMouseAction> mouseactions;
        private List<ICADObject> auxobjs;

        public CADSelectInternalContext(ICAD _cad, ICADObject _obj)
        {
            this.obj = _obj;
            // Both lists are materialised with ToList, so later changes in the object show up only
            // after UpdateMouseActions.
            this.mouseactions = this.obj.GetMouseEnabledActions(_cad).ToList();
            this.auxobjs = this.obj.GetEditingAuxiliaries().ToList();
        }

        /// <summary>
        /// After Dispose, Obj, MouseActions and AuxObjs return null, so the context cannot be used
        /// again.
        /// </summary>
        public void Dispose()
        {
            this.mouseactions?.Clear();
            this.auxobjs?.Clear();
            this.mouseactions = null;
            this.auxobjs = null;
            this.obj = null;
        }

        public ICADObject Obj => this.obj;

        public IList<ICADMouseAction> MouseActions => this.mouseactions;

        public IList<ICADObject> AuxObjs => this.auxobjs;

        public int AuxIndex { get; set; } // 辅助点位置下标编号。

        public int MpIndex { get; set; } // 鼠标命中点位置下标编号。

        public void UpdateMouseActions(ICAD _cad)
        {
            // The auxiliaries are not fetched again; _cad is passed on as given and is null when
            // the editor is null.
            this.mouseactions = this.obj.GetMouseEnabledActions(_cad).ToList();
        }
    }
}
