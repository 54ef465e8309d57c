/*
 * UDVCurve keeps an ordered list of points whose X and Y are values, raises one CollectionChanged
 * event for each change made through its methods, and turns each point into a control point of
 * kind Point at its index. UDVOscillioscope wraps an ObservableCollection of items and re-raises
 * its events as its own; Load(IUDVObject) copies the items and LoadCommon the two text templates.
 * Both read and write XML through UDVFileStored: curve points become "UDVPoint" children, and
 * oscilloscope children are dispatched by element name.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 曲线：经过各点的平滑曲线（由显示层按点绘制）；点可由值决定。
    /// </summary>
    public class UDVCurve : UDVShape, IUDVCurve
    {
        /// <summary>
        /// Points returns this list itself, so changes made through it raise no CollectionChanged
        /// event.
        /// </summary>
        private List<IUDVPoint> points = new List<IUDVPoint>();

        public override string ToString()
        {
            return "曲线";
        }

        public IList<IUDVPoint> Points { get { return points; } }
        public int Count { get { return points.Count; } }
        /// <summary>
        /// Out of range gives null rather than an exception.
        /// </summary>
        public IUDVPoint this[int id] { get { return id < 0 || id >= points.Count ? null : points[id]; } }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void Clear()
        {
            points.Clear();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Add(IUDVPoint p)
        {
            points.Add(p);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, p, points.Count - 1));
        }

        public void Remove(IUDVPoint p)
        {
            // Only the first occurrence is removed; a point not in the list is a no-op with no
            // event.
            int i = points.IndexOf(p);
            if (i < 0) return;
            points.RemoveAt(i);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, p, i));
        }

        public void Replace(int i, IUDVPoint p)
        {
            // An out-of-range index is ignored without an event.
            if (i < 0 || i >= points.Count) return;
            var op = points[i];
            points[i] = p;
            // The arguments carry the new point, the old point and the index.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, p, op, i));
        }

        public override IEnumerable<IUDVShapeControlPoint> GetControlPoints()
        {
            // One control point per point, carrying that point's X and Y and its list index.
            for (int i = 0; i < points.Count; i++)
                yield return new UDVShapeControlPoint(this, Enum_UDVShapeControlPoint.Point, i) { X = points[i].X, Y = points[i].Y };
        }

        public override IEnumerable<IUDVShapeDashLine> GetDashLines()
        {
            // A curve has no dash lines.
            yield break;
        }

        public override IUDVObject Create()
        {
            return new UDVCurve();
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            // base.Load runs for any object, but points are copied only from another UDVCurve.
            if (!(_that is UDVCurve)) return;
            points.Clear();
            foreach (var p in ((UDVCurve)_that).points)
                points.Add(new UDVPoint() { X = p.X?.Clone(), Y = p.Y?.Clone() });
            // One Reset after the rebuild, rather than one Add per point.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            foreach (var p in points)
            {
                var xp = xe.AddC("UDVPoint");
                // Null coordinates are left out, and Load then leaves them unset.
                if (p.X != null) xp.SetV("X", p.X.ToString());
                if (p.Y != null) xp.SetV("Y", p.Y.ToString());
            }
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            points.Clear();
            foreach (var xp in xe.Elements("UDVPoint"))
            {
                var p = new UDVPoint();
                // Tests that the attribute exists before parsing, so an absent coordinate stays
                // null.
                if (xp.Attribute("X") != null) p.X = UDVValue<float>.Parse(xp.GetV("X"));
                if (xp.Attribute("Y") != null) p.Y = UDVValue<float>.Parse(xp.GetV("Y"));
                points.Add(p);
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    /// <summary>
    /// 趋势波（示波器）：若干条随时间记录值的曲线，名称与标尺文字各有样式。
    /// </summary>
    public class UDVOscillioscope : UDVObject, IUDVOscillioscope
    {
        private ObservableCollection<IUDVOscilloscopeItem> items = new ObservableCollection<IUDVOscilloscopeItem>();
        private IUDVTextItem nametexttemplate = new UDVTextItem();
        private IUDVTextItem rulertexttemplate = new UDVTextItem();

        public UDVOscillioscope()
        {
            // Re-raises every change of the inner collection with this object as the sender.
            items.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
        }

        public override string ToString()
        {
            return "趋势波";
        }

        /// <summary>
        /// The assignment sits between IvProp0 and IvProp1 for the same property name.
        /// </summary>
        public IUDVTextItem NameTextTemplate { get { return nametexttemplate; } set { IvProp0(nameof(NameTextTemplate)); nametexttemplate = value; IvProp1(nameof(NameTextTemplate)); } }
        public IUDVTextItem RulerTextTemplate { get { return rulertexttemplate; } set { IvProp0(nameof(RulerTextTemplate)); rulertexttemplate = value; IvProp1(nameof(RulerTextTemplate)); } }
        public int Count { get { return items.Count; } }
        public IUDVOscilloscopeItem this[int id] { get { return items[id]; } }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void Clear() { items.Clear(); }
        /// <summary>
        /// Null items are ignored.
        /// </summary>
        public void Add(IUDVOscilloscopeItem item) { if (item != null) items.Add(item); }
        public void Remove(IUDVOscilloscopeItem item) { items.Remove(item); }

        public override IUDVObject Create()
        {
            return new UDVOscillioscope();
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVOscillioscope)) return;
            Clear();
            // Items are cloned, so the two objects share no item.
            foreach (var item in ((UDVOscillioscope)_that).items) Add(item.Clone());
        }

        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            if (!(_that is UDVOscillioscope)) return;
            UDVOscillioscope that = (UDVOscillioscope)_that;
            // Cloned as well, and a null template stays null.
            NameTextTemplate = that.NameTextTemplate?.Clone();
            RulerTextTemplate = that.RulerTextTemplate?.Clone();
        }

        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            (NameTextTemplate as UDVTextItem)?.Counter(fs);
            (RulerTextTemplate as UDVTextItem)?.Counter(fs);
        }

        /// <summary>The templates as "NameTextTemplate" and "RulerTextTemplate" elements, then each curve by its type name.</summary>
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            (NameTextTemplate as UDVTextItem)?.Save(fs, xe.AddC(nameof(NameTextTemplate)));
            (RulerTextTemplate as UDVTextItem)?.Save(fs, xe.AddC(nameof(RulerTextTemplate)));
            // Only UDVOscilloscopeItem items are written, each under its XName so that Load can
            // dispatch on it.
            foreach (UDVOscilloscopeItem item in items.OfType<UDVOscilloscopeItem>()) item.Save(fs, xe.AddC(item.XName));
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // Items are cleared, but templates are not: a template with no element in the XML
            // keeps its current value.
            Clear();
            foreach (XElement x in xe.Elements())
            {
                switch (x.Name.LocalName)
                {
                    case nameof(NameTextTemplate):
                        {
                            var t = new UDVTextItem();
                            t.Load(fs, x);
                            NameTextTemplate = t;
                        }
                        break;
                    case nameof(RulerTextTemplate):
                        {
                            var t = new UDVTextItem();
                            t.Load(fs, x);
                            RulerTextTemplate = t;
                        }
                        break;
                    default:
                        // Every child element not named after a template goes to LoadXml; Add
                        // drops a null result.
                        Add(UDVOscilloscopeItem.LoadXml(fs, x));
                        break;
                }
            }
        }
    }
}
