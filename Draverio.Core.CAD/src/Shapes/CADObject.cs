/*
 * Abstract base for the drawing shapes: geometry members each shape must supply, shared state
 * (sequence membership, route preview and history, frozen and transforming flags, layer, argument)
 * and the PropertyChanging/PropertyChanged plumbing that the setters here and in the subclasses
 * call. CreateFromXml picks the concrete shape from an element name and lets it load itself. Each
 * instance takes a sequential number at construction, which CompareTo uses for ordering.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.ComponentModel;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes
{
    public abstract class CADObject : ICADObject
    {
        // 静态属性指示图形必须在同一个会话中，以实现图形的自增独立编号
        private static int _identify_code_next;
        /// <summary>
        /// The field initializer runs once per construction, so objects get 0, 1, 2, … in creation
        /// order; the static counter lives only in the running process, so numbering restarts each
        /// session.
        /// </summary>
        private int _identify_code = _identify_code_next++;

        // 序列
        private CADSequence sequence;
        private int indexofsequence;

        // 路由信息
        private ICADRoutePreviewObject routepreview;
        private ICADRoutedObject routehistory;

        // 凝结与否
        private bool isfrozen;

        // 是否正在变换
        private bool istransfroming;

        // 图层信息
        private ICADLayer layer;

        // 参数
        private ICADObjectArgument argument;

        public abstract string Name
        {
            get;
        }
        public abstract string XName
        {
            get;
        }
        public abstract PointF StartPoint
        {
            get;
            set;
        }
        public abstract PointF EndPoint
        {
            get;
            set;
        }
        public abstract VectorF StartDirection
        {
            get;
            set;
        }
        public abstract VectorF EndDirection
        {
            get;
            set;
        }

        // 长度
        public abstract double Length
        {
            get;
        }

        // 边界
        public abstract RectF Bounds
        {
            get;
        }

        // 方法
        public abstract PointF GetPointOfDist(double dist);
        public abstract IEnumerable<PointF> GetPointsOfX(float x);
        public abstract IEnumerable<PointF> GetPointsOfY(float y);
        public abstract ICADObject Clone();

        // 静态方法
        public static CADObject CreateFromXml(XElement xe)
        {
            // The shape is chosen by the element's local name; the four arc-like names all map to
            // CADArc. Unrecognised names return null, so callers must check the result.
            switch (xe.Name.LocalName)
            {
                case "Line":
                    {
                        CADLine res = new CADLine();
                        res.Load(xe);
                        return res;
                    }
                case "Arc":
                case "Circle":
                case "Ellipse":
                case "Elliptical_Arc":
                    {
                        CADArc res = new CADArc();
                        res.Load(xe);
                        return res;
                    }
                case "Bezier":
                    {
                        CADBezier res = new CADBezier();
                        res.Load(xe);
                        return res;
                    }
                case "Spline":
                    {
                        CADBSpline res = new CADBSpline();
                        res.Load(xe);
                        return res;
                    }
                case "Image":
                    {
                        CADImage res = new CADImage();
                        res.Load(xe);
                        return res;
                    }
                case "Text":
                    {
                        CADText res = new CADText();
                        res.Load(xe);
                        return res;
                    }
                case "Sequence":
                    {
                        CADSequence res = new CADSequence();
                        res.Load(xe);
                        return res;
                    }
            }
            return null;
        }

        /// <summary>
        /// Does nothing here; subclasses that hold resources can override it.
        /// </summary>
        public virtual void Dispose()
        { }

        // 序列
        public CADSequence Sequence
        {
            get
            {
                return sequence;
            }
            set
            {
                IvProp0("Sequence");
                sequence = value;
                IvProp1("Sequence");
            }
        }
        ICADSequence ICADObject.Sequence
        {
            get
            {
                return Sequence;
            }
        }
        public int IndexOfSequence
        {
            get
            {
                return indexofsequence;
            }
            set
            {
                IvProp0("IndexOfSequence");
                indexofsequence = value;
                IvProp1("IndexOfSequence");
            }
        }

        // 预览路由
        public ICADRoutePreviewObject RoutePreview
        {
            get
            {
                return routepreview;
            }
            set
            {
                IvProp0("RoutePreview");
                routepreview = value;
                IvProp1("RoutePreview");
            }
        }

        // 历史路由
        public ICADRoutedObject RouteHistory
        {
            get
            {
                return routehistory;
            }
            set
            {
                IvProp0("RouteHistory");
                routehistory = value;
                IvProp1("RouteHistory");
            }
        }

        public bool IsFrozen
        {
            get
            {
                return isfrozen;
            }
            set
            {
                IvProp0("IsFrozen");
                isfrozen = value;
                IvProp1("IsFrozen");
            }
        }

        public bool IsTransforming
        {
            get
            {
                return istransfroming;
            }
            set
            {
                IvProp0("IsTransforming");
                istransfroming = value;
                IvProp1("IsTransforming");
            }
        }

        // 图层信息
        public virtual ICADLayer Layer
        {
            get
            {
                // A layer on the owning sequence wins; the object's own layer is used only when
                // there is no sequence or the sequence has none. Setting Layer while the sequence
                // has a layer changes the stored field but not what the getter returns.
                return sequence?.Layer ?? layer;
            }
            set
            {
                // Assigning the same reference again is skipped without raising events.
                if (layer == value)
                {
                    return;
                }
                IvProp0("Layer");
                layer = value;
                IvProp1("Layer");
            }
        }

        // 参数
        public ICADObjectArgument Argument
        {
            get
            {
                return argument;
            }
            set
            {
                IvProp0("Argument");
                argument = value;
                IvProp1("Argument");
            }
        }

        // 克隆与交互
        public virtual void Load(ICADObject that)
        {
            // This reads the other object's effective layer, so a layer inherited from its
            // sequence becomes this object's own stored layer.
            Layer = that.Layer;
        }

        // 交互性
        public virtual IEnumerable<ICADMouseAction> GetMouseEnabledActions(ICAD cad)
        {
            yield break;
        }
        public virtual IEnumerable<ICADChangeProperty> GetTableProperties(ICAD cad)
        {
            yield break;
        }
        public virtual IEnumerable<ICADObject> GetEditingAuxiliaries()
        {
            yield break;
        }

        // 按自身编码比较
        public int CompareTo(ICADObject other)
        {
            // Orders by creation number: for numbers 3 and 7 the result is negative. Anything that
            // is not a CADObject, including null, gives 1, so it sorts before this object.
            CADObject co = other as CADObject;
            if (co == null)
            {
                return 1;
            }
            return _identify_code.CompareTo(co._identify_code);
        }

        // 保存和读取xml
        public virtual void Save(XElement xe)
        { }
        /// <summary>
        /// Like Save above, the base Load does nothing; the subclasses call the base first and then
        /// read their own data.
        /// </summary>
        public virtual void Load(XElement xe)
        { }

        #region 属性改变处理部分
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised before a property's field changes, with IvProp1 raised after; being internal,
        /// only shapes in this assembly can raise them.
        /// </summary>
        internal void IvProp0(string propname)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propname));
        }
        internal void IvProp1(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
        #endregion
    }
}
