/*
 * Wraps one CAD shape as a GL point buffer and keeps the buffer in step with the shape. Build
 * chooses a buffer type by the shape's interface, fills it through BuildPoints and hands it to the
 * constructor. The constructor assigns Source, which subscribes change handlers, and computes the
 * bounding rectangle from the buffer's flat data. Later edits to the shape reach the same buffer
 * through the event handlers, which call BuildPoints or repeat its copy steps. Dispose sets Source
 * to null, which detaches those handlers.
 */
using System;
using System.Linq;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.GL;
using Draverio.GL.Shapes;
using Draverio.GL.Spirits;

namespace Draverio.View.CAD
{
    public class CADObject2GLPoints : IDisposable
    {
        #region 构造方法
        
        /// <summary>
        /// Interfaces are tested in a fixed order (line, arc, Bezier, B-spline, point map), so an
        /// object implementing several gets the first match. Any other object gets an empty
        /// GLPurePoints. A null parent leaves the spirit null.
        /// </summary>
        public static CADObject2GLPoints Build(CADEditor editor, CADObject2GLSpirit parent, ICADObject obj)
        {
            if (obj is ICADLine)
            {
                var src = obj as ICADLine;
                var dst = new GLPurePoints();
                BuildPoints(src, dst);
                return new CADObject2GLPoints(editor, obj, dst, parent?.Target);
            }
            else if (obj is ICADArc)
            {
                var src = obj as ICADArc;
                var dst = new GLArcPoints();
                BuildPoints(src, dst);
                return new CADObject2GLPoints(editor, obj, dst, parent?.Target);
            }
            else if (obj is ICADBezier)
            {
                var src = obj as ICADBezier;
                var dst = new GLBezierPoints();
                BuildPoints(src, dst);
                return new CADObject2GLPoints(editor, obj, dst, parent?.Target);
            }
            else if (obj is ICADBSpline)
            {
                var src = obj as ICADBSpline;
                // The B-spline buffer is created as GLNURBPoints(3, 0, false) and is filled by
                // BSplineDrawer.
                var dst = new GLNURBPoints(3, 0, false);
                BuildPoints(src, dst);
                return new CADObject2GLPoints(editor, obj, dst, parent?.Target);
            }
            else if (obj is ICADPointMap)
            {
                var src = obj as ICADPointMap;
                var dst = new GLPurePoints();
                BuildPoints(src, dst);
                return new CADObject2GLPoints(editor, obj, dst, parent?.Target);
            }
            else
            {
                var dst = new GLPurePoints();
                return new CADObject2GLPoints(editor, obj, dst, parent?.Target);
            }
        }
        /// <summary>
        /// Writes only when the shape and buffer types form one of the pairs Build creates; any
        /// other pairing leaves the buffer untouched. Data is a flat list of coordinates, two per
        /// point.
        /// </summary>
        protected static void BuildPoints(ICADObject _obj, GLPoints _pts)
        {
            if (_obj is ICADLine && _pts is GLPurePoints)
            {
                var src = _obj as ICADLine;
                var dst = _pts;
                dst.HitTestPointOnly = false;
                // A line becomes two points stored as x0, y0, x1, y1.
                dst.Data.Count = 4;
                dst.Data[0] = src.StartPoint.X;
                dst.Data[1] = src.StartPoint.Y;
                dst.Data[2] = src.EndPoint.X;
                dst.Data[3] = src.EndPoint.Y;
                dst.UpdateData();
            }
            else if (_obj is ICADArc && _pts is GLArcPoints)
            {
                var src = (ICADArc)_obj;
                var dst = (GLArcPoints)_pts;
                // The variable named cos holds the sine of the rotation and sin holds the cosine.
                // With RotateAngle 90, LargeRadius 2 and ShortRadius 1, LawerX is (0, 2, 0) and
                // LawerY is (-1, 0, 0), so the large axis points along +Y.
                var cos = (float)Math.Sin(src.RotateAngle * Math.PI / 180);
                var sin = (float)Math.Cos(src.RotateAngle * Math.PI / 180);
                // GetAngleT converts each boundary angle, and the result is turned from radians
                // into degrees for Alpha_Start and Alpha_End.
                var st = (float)(src.GetAngleT(src.StartAngle) * 180 / Math.PI);
                var et = (float)(src.GetAngleT(src.EndAngle) * 180 / Math.PI);
                // IsFrozen is set before the arc parameters are written and cleared again before
                // the single UpdateData call.
                dst.IsFrozen = true;
                dst.Dimension = 2;
                dst.GL_DrawCode = 1u;
                dst.Center = new Point3F(src.Center.X, src.Center.Y, 0f);
                dst.LawerX = new Vector3F(src.LargeRadius * sin, src.LargeRadius * cos, 0f);
                dst.LawerY = new Vector3F(-src.ShortRadius * cos, src.ShortRadius * sin, 0f);
                dst.Alpha_Start = st;
                dst.Alpha_End = et;
                dst.Alpha_Closed = src.Closed;
                dst.IsFrozen = false;
                dst.UpdateData();
            }
            else if (_obj is ICADBezier && _pts is GLBezierPoints)
            {
                var src = (ICADBezier)_obj;
                var dst = (GLBezierPoints)_pts;
                dst.IsFrozen = true;
                // The buffer is cleared first, so a rebuild replaces the points it already holds.
                dst.ControlPoints.Clear();
                foreach (var Point in src.ControlPoints)
                {
                    dst.ControlPoints.Add(new Point3F(Point.X, Point.Y, 0f));
                }
                dst.IsFrozen = false;
                dst.UpdateData();
            }
            else if (_obj is ICADBSpline && _pts is GLNURBPoints)
            {
                var src = (ICADBSpline)_obj;
                var dst = (GLNURBPoints)_pts;
                // All B-spline conversion is done by BSplineDrawer.
                new Core.CAD.Shapes.BSplineDrawer().Draw(src, dst);
            }
            else if (_obj is ICADPointMap && _pts is GLPurePoints)
            {
                var src = (ICADPointMap)_obj;
                var dst = (GLPurePoints)_pts;
                dst.IsFrozen = true;
                // The buffer is resized to the source length before the element-by-element copy.
                dst.Data.Count = src.Data.Count;
                for (int i = 0; i < src.Data.Count; i++)
                {
                    dst.Data[i] = src.Data[i];
                }
                dst.IsFrozen = false;
                dst.UpdateData();
            }
        }

        /// <summary>
        /// The buffer must already be filled when this runs, because UpdateBoundary reads it
        /// straight away. Going through the Source property, rather than the field, is what
        /// subscribes the change handlers.
        /// </summary>
        public CADObject2GLPoints(CADEditor _parent, ICADObject _source, GLPoints _target, GLVAOVBOSpirit _spirit)
        {
            name = "CADObject2GLPoints";
            parent = _parent;
            Source = _source;
            target = _target;
            spirit = _spirit;
            boundary = RectF.Empty;
            UpdateBoundary();
        }
        /// <summary>
        /// Setting Source to null runs _SetSource, which detaches every handler from the old shape.
        /// The target buffer is disposed here.
        /// </summary>
        public void Dispose()
        {
            target?.Dispose();
            Source = null;
            target = null;
            spirit = null;
        }

        #endregion

        #region 只读属性

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private CADEditor parent;
        /// <summary>
        /// 获取所属编辑器。（casual）
        /// </summary>
        public CADEditor Parent
        {
            get { return parent; }
        }
        /// <summary>
        /// Assigned only through _SetSource so that the subscriptions match the current shape.
        /// </summary>
        Draverio.Common.CAD.Shapes.ICADObject source;
        public Draverio.Common.CAD.Shapes.ICADObject Source
        {
            get { return source; }
            set { _SetSource(value); }
        }
        Draverio.GL.Shapes.GLPoints target;
        public Draverio.GL.Shapes.GLPoints Target
        {
            get { return target; }
        }
        private GLVAOVBOSpirit spirit;
        /// <summary>
        /// 获取显示精灵。
        /// </summary>
        public GLVAOVBOSpirit Spirit
        {
            get { return spirit; }
            set { spirit = value; }
        }
        private RectF boundary;
        /// <summary>
        /// 获取显示区域。（casual）
        /// </summary>
        public RectF Boundary
        {
            get { return boundary; }
        }

        #endregion

        #region 方法

        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Handlers are removed from the old shape before any are added to the new one. Assigning
        /// the same shape twice therefore leaves exactly one subscription. Bezier and B-spline
        /// shapes share OnControlPointsChanged, which decides by type what to rebuild.
        /// </summary>
        protected void _SetSource(Draverio.Common.CAD.Shapes.ICADObject value)
        {
            if (source != null)
            {
                source.PropertyChanged -= OnSourcePropertyChanged;
            }
            if (source is ICADBezier)
            {
                ((ICADBezier)source).ControlPointsChanged -= OnControlPointsChanged;
            }
            if (source is ICADBSpline)
            {
                ((ICADBSpline)source).ControlPointsChanged -= OnControlPointsChanged;
            }
            if (source is ICADPointMap)
            {
                ((ICADPointMap)source).DataChanged -= OnPointMapDataChanged;
            }
            source = value;
            if (source != null)
            {
                source.PropertyChanged += OnSourcePropertyChanged;
            }
            if (source is ICADBezier)
            {
                ((ICADBezier)source).ControlPointsChanged += OnControlPointsChanged;
            }
            if (source is ICADBSpline)
            {
                ((ICADBSpline)source).ControlPointsChanged += OnControlPointsChanged;
            }
            if (source is ICADPointMap)
            {
                ((ICADPointMap)source).DataChanged += OnPointMapDataChanged;
            }
        }

        /// <summary>
        /// The constructor runs with a null target, so its UpdateBoundary call returns early. The
        /// initializer then sets Source, which subscribes the mirror's own handlers, and stores a
        /// clone of this buffer. Boundary stays RectF.Empty until UpdateBoundary is called on the
        /// mirror.
        /// </summary>
        public CADObject2GLPoints CreateMirror(GLVAOVBOSpirit _newtarget)
        {
            var ngi = new CADObject2GLPoints(parent, null, null, _newtarget)
            {
                Name = "镜像数据",
                Source = source,
                target = target.Clone()
            };
            return ngi;
        }
        public void UpdateBoundary()
        {
            if (target == null)
            {
                return;
            }
            // Recomputed from scratch on each call, starting from RectF.Empty. With 5 values,
            // points (0,1) and (2,3) are used and index 4 is ignored.
            boundary = RectF.Empty;
            for (int i = 0; i + 1 < target.Data.Count; i += 2)
            {
                var p = new PointF(target.Data[i], target.Data[i + 1]);
                boundary.Union(p);
            }
        }
        #endregion

        #region 事件处理

        private void OnSourcePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // "IsFrozen" is listed so that a shape being unfrozen triggers a rebuild. The
                // geometry names are rebuilt only while the shape is not frozen, and any other
                // property name is ignored.
                case "IsFrozen":
                case "StartPoint":
                case "EndPoint":
                case "Center":
                case "RotateAngle":
                case "LargeRadius":
                case "ShortRadius":
                case "StartAngle":
                case "EndAngle":
                case "Closed":
                    if (source != null && !source.IsFrozen)
                    {
                        CADObject2GLPoints.BuildPoints(source, target);
                    }
                    break;
            }
        }

        /// <summary>
        /// This handler does not check source.IsFrozen. The buffer's previous IsFrozen value is
        /// restored rather than set to false.
        /// </summary>
        private void OnControlPointsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (source is ICADBezier && target is GLBezierPoints)
            {
                var src = (ICADBezier)source;
                var dst = (GLBezierPoints)target;
                var lastFrozen = dst.IsFrozen;
                dst.IsFrozen = true;
                dst.ControlPoints.Clear();
                foreach (var Point in src.ControlPoints)
                {
                    dst.ControlPoints.Add(new Point3F(Point.X, Point.Y, 0f));
                }
                dst.IsFrozen = lastFrozen;
                dst.UpdateData();
            }
            if (source is ICADBSpline && target is GLNURBPoints)
            {
                var src = (ICADBSpline)source;
                var dst = (GLNURBPoints)target;
                new Core.CAD.Shapes.BSplineDrawer().Draw(src, dst);
            }
        }

        /// <summary>
        /// Copies the point map's flat coordinate list into the buffer, as BuildPoints does, but
        /// restores the buffer's earlier IsFrozen value instead of clearing it.
        /// </summary>
        private void OnPointMapDataChanged(object sender, EventArgs e)
        {
            if (source is ICADPointMap && target is GLPurePoints)
            {
                var src = (ICADPointMap)source;
                var dst = (GLPurePoints)target;
                var lastFrozen = dst.IsFrozen;
                dst.IsFrozen = true;
                dst.Data.Count = src.Data.Count;
                for (int i = 0; i < src.Data.Count; i++)
                {
                    dst.Data[i] = src.Data[i];
                }
                dst.IsFrozen = lastFrozen;
                dst.UpdateData();
            }
        }

        #endregion
    }
}
