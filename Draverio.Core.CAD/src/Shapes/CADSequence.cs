/*
 * Builds and maintains an ordered chain of CAD items (lines, arcs or any CADObject) that behaves
 * as one shape, created from DXF polyline attributes, from a SPD polyline, from XML or from a list
 * of items. Each added item is tagged with this sequence and its position and is observed through
 * PropertyChanged, so moving one item's end pulls the neighbouring item's matching end along
 * unless the chain is marked unconnected. Length, bounds and a distance-lookup cursor are cached
 * and reset on every add, remove, clear or item change. CollectionChanged reports adds and
 * removals to listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Shapes
{
    using Core.CAD.IO.Dxfs;
    using Draverio.Common.CAD;
    using Draverio.Common.CAD.Shapes;
    using Draverio.Common.Maths.Geometries;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;

    using Draverio.Common.Properties;
    using IO.Spds;

    /// <summary>
    /// CADの線構造を組み合わせた構造。
    /// </summary>
    public class CADSequence : CADObject, ICADSequence
    {
        #region クラス変数

        /// <summary>
        /// Dxfファイルから図形を生成する。
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        public static CADSequence CreateFromDxf(DxfEntities entities)
        {
            CADSequence sequ = new CADSequence();
            
            // An X and a Y are buffered separately and turned into a point only once both have
            // arrived, so their order in the attribute stream does not matter.
            double? x = null, y = null;
            // convexities runs parallel to points: each new point gets a null slot, and a later
            // code 42 fills the slot of the most recent point, so a bulge describes the segment
            // that starts at that point.
            List<double?> convexities = new List<double?>();
            List<PointF> points = new List<PointF>();
            
            // create point sequence
             entities.ForEachAttributes<double>((_code, _value) =>
                {
                    switch (_code)
                    {
                        case 10:
                            // x
                            x = _value;
                            break;

                        case 20:
                            // y
                            y = _value;
                            break;

                        // Code 42 is the DXF bulge; it must follow at least one point, because it
                        // writes into the last existing slot.
                        case 42:
                            // convexity
                            convexities[convexities.Count() - 1] = _value;
                            break;

                        // Only a flag value of exactly 1 marks the polyline closed; any other
                        // value of code 70 leaves it open.
                        case 70:
                            // is closed?
                            sequ.IsClosed = _value == 1;
                            break;
                    }

                    if (x.HasValue && y.HasValue)
                    {
                        points.Add(new PointF((float)x.Value, (float)y.Value));
                        convexities.Add(null);
                        x = null;
                        y = null;
                    }

                    return false;
                });

            // N points give N−1 segments, plus the closing segment when the polyline is closed and
            // its ends differ. Fewer than two points give no segments.
            int segments = points.Count() - 1;
            // For a closed polyline the extra segment runs from the last point back to the first,
            // which the modulo in the end-point index below provides.
            if (sequ.IsClosed && segments > 0 && points[0] != points[segments]) segments++;
            for (int c = 0; c < segments; c++)
            {
                // create segments.
                var sp = points[c];
                // For c == points.Count() - 1 this wraps to points[0], producing the closing
                // segment.
                var ep = points[(c + 1) % points.Count()];

                // A missing or zero bulge means a straight segment.
                if (convexities[c] == null || convexities[c].Value == 0)
                {
                    // if this curve is linear, add line.
                    var segment = new CADLine();
                    segment.Layer = sequ.Layer;
                    segment.StartPoint = sp;
                    segment.EndPoint = ep;

                    sequ.AddItem(segment);
                }
                else
                {
                    // is convex curve.
                    double cv = convexities[c].Value;
                    // The bulge is tan(θ/4), so θ = 4·atan(bulge) is the signed sweep of the arc.
                    // Example: bulge 1 gives atan(1)·4 = π, a semicircle; bulge −1 gives −π.
                    double length = Math.Atan(cv) * 4;
                    bool isright = cv < 0;
                    // A negative bulge sweeps the other way, and |bulge| > 1 gives |θ| > π, the
                    // larger of the two arcs through the same chord.
                    bool islarge = Math.Abs(length) > Math.PI;

                    var delta = ep - sp;
                    // norm is the chord rotated a quarter turn and normalized; the centre lies on
                    // this line through the chord midpoint.
                    var norm = new VectorF(delta.Y, -delta.X);
                    norm.Normalize();
                    // Chord = 2·r·sin(θ/2), so r = |chord / 2 / sin(θ/2)|. Example: sp (0,0), ep
                    // (2,0), θ = π gives r = 2 / 2 / 1 = 1.
                    double radius = Math.Abs(delta.Length / 2 / Math.Sin(length / 2));
                    PointF center = new PointF((sp.X + ep.X) / 2, (sp.Y + ep.Y) / 2);
                    // Distance from the chord midpoint to the centre is sqrt(r² − (chord/2)²);
                    // Math.Max keeps rounding error from taking the root of a small negative. In
                    // the semicircle example this is sqrt(1 − 1) = 0, so the centre is the
                    // midpoint (1,0).
                    VectorF nc = norm * (float)(Math.Sqrt(Math.Max(0, radius * radius - delta.LengthSquared / 4)));

                    // Large arcs and clockwise arcs place the centre on opposite sides of the
                    // chord, and both together return it to the same side, hence the XOR.
                    if (islarge ^ isright) center += nc;
                    else center -= nc;

                    var dv = sp - center;
                    // The start angle is measured from the centre to sp in degrees, and the end
                    // adds the signed sweep. Semicircle example: sp − centre = (−1,0) gives 180°,
                    // and the end is 180 + 180 = 360°.
                    double startAngle = Math.Atan2(dv.Y, dv.X) * 180 / Math.PI;
                    double endAngle = startAngle + length * 180 / Math.PI;

                    // create arc
                    CADArc arc = new CADArc();
                    // Equal large and short radii with KeptSquare make the arc circular; Closed =
                    // false keeps it an open arc.
                    arc.KeptSquare = true;
                    arc.Closed = false;
                    arc.Center = center;
                    arc.LargeRadius = (float)radius;
                    arc.ShortRadius = (float)radius;
                    arc.StartAngle = (float)startAngle;
                    arc.EndAngle = (float)endAngle;
                    arc.Layer = sequ.Layer;

                    sequ.AddItem(arc);
                }
            }

            // segments still equals points.Count() − 1 only when the wrap-around segment was not
            // added in the loop; in that case a straight closing line joins the last item's end to
            // the first item's start if they differ.
            if (sequ.IsClosed && segments == points.Count() - 1 && sequ.StartPoint != sequ.EndPoint)
            {
                // when the sequence is closed, line closure if that if not connected yet.
                PointF cep = sequ.EndPoint;
                PointF csp = sequ.StartPoint;

                CADLine closure = new CADLine();
                closure.StartPoint = cep;
                closure.EndPoint = csp;
                closure.Layer = sequ.Layer;

                sequ.AddItem(closure);
            }
            return sequ;
        }

        /// <summary>
        /// Spd形式の図形情報から図形を生成します。
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static CADSequence CreateFromSpd(ISpdShapeInfo info)
        {
            CADSequence sequ = new CADSequence();

            // Only SpdPolyline input produces items; any other ISpdShapeInfo yields an empty
            // sequence.
            if (info is SpdPolyline)
            {
                SpdPolyline poly = (SpdPolyline)info;

                for (int c = 0; c < poly.Points.Count() - 1; c++)
                {
                    CADLine line = new CADLine();
                    line.StartPoint = poly.Points[c];
                    line.EndPoint = poly.Points[c + 1];
                    sequ.AddItem(line);
                }

                // The closing line is added whenever IsClosure is set, even if the first and last
                // points coincide, and IsClosed on the sequence is left unchanged.
                if (poly.IsClosure)
                {
                    CADLine line = new CADLine();
                    line.StartPoint = poly.Points.LastOrDefault();
                    line.EndPoint = poly.Points.FirstOrDefault();
                    sequ.AddItem(line);
                }
            }
                
            return sequ;
        }

        #endregion

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public CADSequence()  { }

        /// <summary>
        /// 対象のアイテムを追加しながらインスタンスを初期化します。
        /// </summary>
        /// <param name="_items"></param>
        public CADSequence(IEnumerable<ICADObject> _items)
        {
            foreach (var item in _items)
            {
                this.AddItem(item);
            }
        }

        /// <summary>
        /// 対象の名前を取得します。
        /// </summary>
        public override string Name
        {
            // The display name comes from the resource table.
            get { return Resources.MC_Array; }
        }

        public override string XName
        {
            // Used as the element name when a parent sequence saves this sequence as one of its
            // items.
            get { return "Sequence"; }
        }

        /// <summary>
        /// 要素を取得します。
        /// </summary>
        public IEnumerable<ICADObject> Items
        {
            get { return items; }
        }

        /// <summary>
        /// 始点を取得、または設定します。
        /// </summary>
        public override PointF StartPoint
        {
            // An empty sequence reports the default PointF (0,0); the setter below does nothing
            // when there are no items.
            get { return items.FirstOrDefault()?.StartPoint ?? new PointF(); }
            set
            {
                // Setting the first item's start raises that item's change, and
                // OnItemPropertyChanged then may carry it on to a neighbour.
                if (items.FirstOrDefault() != null)
                    items.FirstOrDefault().StartPoint = value;
            }
        }

        /// <summary>
        /// 終点を取得、または設定します。
        /// </summary>
        public override PointF EndPoint
        {
            get { return items.LastOrDefault()?.EndPoint ?? new PointF(); }
            set
            {
                if (items.LastOrDefault() != null)
                    items.LastOrDefault().EndPoint = value;
            }
        }

        /// <summary>
        /// 始点の方向を取得または設定します。
        /// </summary>
        public override VectorF StartDirection
        {
            get { return items.FirstOrDefault()?.StartDirection ?? new VectorF(); }
            set
            {
                if (items.FirstOrDefault() != null)
                    items.FirstOrDefault().StartDirection = value;
            }
        }

        /// <summary>
        /// 終点の方向を取得または設定します。
        /// </summary>
        public override VectorF EndDirection
        {
            get { return items.LastOrDefault()?.EndDirection ?? new VectorF(); }
            set
            {
                if (items.LastOrDefault() != null)
                    items.LastOrDefault().EndDirection = value;
            }
        }

        bool isclosed = false;
        /// <summary>
        /// 対象が閉曲線であるかどうかを定める値を取得、または設定します。
        /// </summary>
        public bool IsClosed
        {
            get { return isclosed; }
            set
            {
                // The backing field is changed only between the IvProp0 and IvProp1 calls for the
                // same property name, the same pattern the other flags follow.
                IvProp0("IsClosed");
                isclosed = value;
                IvProp1("IsClosed");
            }
        }

        bool isunconnected = false;
        /// <summary>
        /// 対象のそれぞれの図形が接続されていないかどうかを定める値を取得、または設定します。
        /// </summary>
        public bool IsUnconnected
        {
            get { return isunconnected; }
            set
            {
                IvProp0("IsUnconnected");
                isunconnected = value;
                IvProp1("IsUnconnected");
            }
        }

        bool iscombined = false;
        /// <summary>
        /// 対象が組み合わされているかどうかを定める値を取得、または設定します。
        /// </summary>
        public bool IsCombined
        {
            get { return iscombined; }
            set
            {
                IvProp0("IsCombined");
                iscombined = value;
                IvProp1("IsCombined");
            }
        }

        /// <summary>
        /// 対象の長さを取得します。
        /// </summary>
        public override double Length
        {
            get
            {
                // The total is cached until an add, remove, clear or item change calls
                // InvalidateLengthRecord.
                if (_length != null) return (double)_length;
                double l = 0;
                foreach (var item in items) l += item.Length;
                _length = l;
                return l;
            }
        }

        /// <summary>
        /// 領域を取得します。
        /// </summary>
        public override RectF Bounds
        {
            get
            {
                if (_bounds != null) return (RectF)_bounds;
                // Starting from RectF.Empty, the union of every item's bounds is built up; an
                // empty sequence reports RectF.Empty.
                RectF rect = RectF.Empty;
                foreach (var item in items) rect.Union(item.Bounds);
                _bounds = rect;
                return rect;
            }
        }

        /// <summary>
        /// 属しているレイヤを取得または設定します。
        /// </summary>
        public override ICADLayer Layer
        {
            get { return base.Layer; }
            set
            {
                // Each item must be a CADObject, or the cast in the loops throws; every item gets
                // IvProp0 before and IvProp1 after the base layer changes.
                if (Layer == value) return;
                foreach (CADObject cObj in items)
                    cObj.IvProp0("Layer");
                base.Layer = value;
                foreach (CADObject cObj in items)
                    cObj.IvProp1("Layer");
            }
        }

        #region メソッド

        /// <summary>
        /// 対象を破棄し、要素との関連を解除します。
        /// </summary>
        public override void Dispose()
        {
            // Items are detached from this sequence and cleared, but no CollectionChanged is
            // raised here.
            base.Dispose();

            foreach (CADObject obj in items)
            {
                obj.PropertyChanged -= OnItemPropertyChanged;
                obj.Sequence = null;
                obj.IndexOfSequence = -1;
            }
            items.Clear();
        }

        /// <summary>
        /// 要素数を取得します。
        /// </summary>
        /// <returns></returns>
        public int GetItemsCount()
        {
            return items.Count();
        }

        /// <summary>
        /// 指定したインデックスの要素を取得します。指定したインデックスが有効ではない場合、nullを返します。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ICADObject GetItem(int index)
        {
            // Out-of-range indices return null instead of throwing, which Load(that, start, count)
            // relies on only for valid ranges.
            if (index < 0) return null;
            if (index >= items.Count()) return null;

            return items[index];
        }

        /// <summary>
        /// 新しいアイテムを追加します。
        /// </summary>
        /// <param name="_item"></param>
        public void AddItem(ICADObject _item)
        {
            // _item must be a CADObject; otherwise cObj is null and the next line throws.
            CADObject cObj = _item as CADObject;
            cObj.Sequence = this;
            // Set before the add, so the index equals the item's position in items, which
            // OnItemPropertyChanged uses to find neighbours.
            cObj.IndexOfSequence = items.Count();
            cObj.PropertyChanged += OnItemPropertyChanged;
            items.Add(cObj);

            InvalidateLengthRecord();
            InvalidateFindCache();

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add, cObj, cObj.IndexOfSequence));
        }

        /// <summary>
        /// 後ろから要素を削除します。
        /// </summary>
        public void RemoveLast()
        {
            // An empty sequence is left unchanged and raises no event.
            CADObject removed = items.LastOrDefault() as CADObject;
            if (removed == null) return;

            removed.PropertyChanged -= OnItemPropertyChanged;
            removed.Sequence = null;
            removed.IndexOfSequence = -1;

            items.RemoveAt(items.Count() - 1);

            InvalidateLengthRecord();
            InvalidateFindCache();

            // items.Count() after removal equals the index the removed item had.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove, removed, items.Count()));
        }

        /// <summary>
        /// 要素を全削除します。
        /// </summary>
        public void Clear()
        {
            // The items are copied before clearing so the event can still report them, starting at
            // index 0.
            List<ICADObject> removeds = items.ToList();

            foreach (CADObject obj in items)
            {
                obj.PropertyChanged -= OnItemPropertyChanged;
                obj.Sequence = null;
                obj.IndexOfSequence = -1;
            }
            items.Clear();

            InvalidateLengthRecord();
            InvalidateFindCache();

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove, removeds, 0));
        }

        /// <summary>
        /// 対象のクローンを取得します。
        /// </summary>
        /// <returns></returns>
        public override ICADObject Clone()
        {
            CADSequence seq = new CADSequence();
            // The copy gets new items cloned from this one, so editing the clone leaves this
            // sequence's items untouched.
            seq.Load(this);
            return seq;
        }

        /// <summary>
        /// 対象の状態にコピーします。
        /// </summary>
        /// <param name="that"></param>
        public override void Load(ICADObject that)
        {
            base.Load(that);

            // For a non-sequence source only the base state is copied.
            if (!(that is ICADSequence)) return;
            ICADSequence sequ = (ICADSequence)that;

            // 要素をコピー
            Load(sequ, 0, sequ.GetItemsCount());

            // 閉じているか
            IsClosed = sequ.IsClosed;

            // 各要素物理的に接続しているかどうか
            IsUnconnected = sequ.IsUnconnected;

            // 組み合わされているか
            IsCombined = sequ.IsCombined;
        }

        /// <summary>
        /// 対象から一部をコピーした配列を作成します。
        /// </summary>
        /// <param name="that"></param>
        /// <param name="start"></param>
        /// <param name="count"></param>
        public void Load(ICADSequence that, int start, int count)
        {
            // Cloned items are appended after any items already present; start through start +
            // count − 1 must be valid indices of that, because GetItem returns null outside them
            // and Clone would then be called on null.
            for (int c = start; c < start + count; c++)
            {
                this.AddItem(that.GetItem(c).Clone());
            }
        }

        /// <summary>
        /// Xml形式でインスタンスのデータを保存します。
        /// </summary>
        /// <param name="xe"></param>
        public override void Save(XElement xe)
        {
            base.Save(xe); // call base.

            // about closed info
            xe.SetB("IsClosed", IsClosed);

            // about unconnected info
            xe.SetB("IsUnconnected", IsUnconnected);

            // about combined info
            xe.SetB("IsCombined", IsCombined);

            // item save.
            foreach (CADObject item in items)
            {
                // Each item is written as a child element named by its XName, which Load(XElement)
                // reads back in order.
                XElement itemXml = new XElement(item.XName);
                item.Save(itemXml);
                xe.Add(itemXml);
            }
        }

        /// <summary>
        /// Xml形式からインスタンスのデータを読み込みます。
        /// </summary>
        /// <param name="xe"></param>
        public override void Load(XElement xe)
        {
            base.Load(xe); // call base.

            // attribute load.
            foreach (var attr in xe.Attributes())
            {
                switch (attr.Name.LocalName)
                {
                    case "IsClosed":
                        // bool.Parse accepts "True" or "False" in any case and throws a
                        // FormatException on other text.
                        IsClosed = bool.Parse(attr.Value);
                        break;

                    case "IsUnconnected":
                        IsUnconnected = bool.Parse(attr.Value);
                        break;

                    case "IsCombined":
                        IsCombined = bool.Parse(attr.Value);
                        break;
                }
            }

            // item load.
            Clear();

            // Existing items are cleared first, then every child element is treated as one item,
            // in document order.
            foreach (XElement item in xe.Elements())
            {
                CADObject itemCadObj = CreateFromXml(item);
                AddItem(itemCadObj);
            }
        }

        /// <summary>
        /// 始点から特定の距離にある点を取得します。
        /// </summary>
        /// <param name="dist"></param>
        /// <returns></returns>
        public override PointF GetPointOfDist(double dist)
        {
            // _fc_index and _fc_dist act as a cursor: the current item and the total length of the
            // items before it, so nearby successive lookups skip rescanning from the start. Moving
            // forward: lengths 3, 4, 5 and dist 8 advance to index 2 with _fc_dist 7.
            while (_fc_index < items.Count() && _fc_dist + items[_fc_index].Length <= dist)
            {
                _fc_dist += items[_fc_index].Length;
                _fc_index++;
            }
            // Moving back undoes the forward step while the cursor starts beyond dist; for a
            // negative dist this stops at index 0 with _fc_dist 0.
            while (_fc_index - 1 >= 0 && _fc_dist > dist)
            {
                _fc_dist -= items[_fc_index - 1].Length;
                _fc_index--;
            }

            // unavailable index
            if (_fc_index < 0) return StartPoint;
            if (_fc_index >= items.Count()) return EndPoint;

            // A negative dist returns the start point; otherwise the item maps the remaining
            // distance, so dist 8 in the example asks item 2 for its point at 1. A dist at or
            // beyond the total length leaves the cursor past the end and returns EndPoint.
            if (dist < _fc_dist) return StartPoint;
            return items[_fc_index].GetPointOfDist(dist - _fc_dist);
        }

        /// <summary>
        /// X座標から対応するY座標を取得します。
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public override IEnumerable<PointF> GetPointsOfX(float x)
        {
            // Results are yielded lazily, item by item in sequence order.
            foreach (var item in items)
                foreach (var p in item.GetPointsOfX(x)) yield return p;
        }

        /// <summary>
        /// Y座標から対応するX座標を取得します。
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public override IEnumerable<PointF> GetPointsOfY(float y)
        {
            foreach (var item in items)
                foreach (var p in item.GetPointsOfY(y)) yield return p;
        }

        #region 内部メソッド

        /// <summary>
        /// 長さを格納するレコードを無効化します。
        /// </summary>
        protected void InvalidateLengthRecord()
        {
            _length = null;
            _bounds = null;
        }

        /// <summary>
        /// 距離から座標を取得するためのキャッシュを無効化します。
        /// </summary>
        protected void InvalidateFindCache()
        {
            // Resetting to the first item keeps the cursor consistent after lengths or items
            // change.
            _fc_index = 0;
            _fc_dist = 0;
        }

        /// <summary>
        /// 配列のデータ構造に変更があった場合に発生します。
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        #endregion

        /// <summary>
        /// 要素
        /// </summary>
        protected List<ICADObject> items = new List<ICADObject>();

        /// <summary>
        /// Cached total length and bounds; null means they must be recomputed.
        /// </summary>
        protected double? _length;
        protected RectF? _bounds;

        /// <summary>
        /// 変更を発火するかどうかを指定する値
        /// </summary>
        bool _ignore_itempropertychanged = false;

        /// <summary>
        /// Cursor for GetPointOfDist: index of the current item and the summed length of all items
        /// before it.
        /// </summary>
        protected int _fc_index = 0;
        protected double _fc_dist = 0;

        /// <summary>
        /// 子要素の値が変更された際に呼び出されます。
        /// 子要素に染む変更を全体に更新します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // see property, _ignore_itempropertychanged.
            if (_ignore_itempropertychanged) return;
            // Only changes from items that still belong to this sequence are handled; detached
            // items have Sequence set to null.
            if (!(sender is CADObject)) return;
            CADObject itemObj = (CADObject)sender;
            if (itemObj.Sequence != this) return;

            // Any item property change may alter geometry, so both caches are cleared before
            // deciding whether to propagate.
            InvalidateLengthRecord();
            InvalidateFindCache();

            switch (e.PropertyName)
            {
                case "StartPoint":
                    // For an unconnected chain the caches are cleared but no neighbour is moved.
                    if (isunconnected) return;
                    // Setting a neighbour's end point raises its own PropertyChanged back into
                    // this handler; the flag makes that call return at once, so a change moves
                    // exactly one neighbour.
                    _ignore_itempropertychanged = true; // prevent recursive binding.

                    // The previous item's end follows this start. For the first item of a closed
                    // chain, the last item's end follows instead. Items reporting IsTransforming
                    // are left alone.
                    if (itemObj.IndexOfSequence - 1 >= 0)
                    {
                        if (!items[itemObj.IndexOfSequence - 1].IsTransforming)
                            items[itemObj.IndexOfSequence - 1].EndPoint = itemObj.StartPoint;
                    }
                    else if (IsClosed && !items.LastOrDefault().IsTransforming)
                    {
                        items.LastOrDefault().EndPoint = itemObj.StartPoint;
                    }

                    _ignore_itempropertychanged = false;
                    break;

                case "EndPoint":
                    if (isunconnected) return;
                    _ignore_itempropertychanged = true; // prevent recursive binding.

                    // Mirrors the StartPoint case: the next item's start follows this end, or the
                    // first item's start when this is the last item of a closed chain.
                    if (itemObj.IndexOfSequence + 1 < items.Count())
                    {
                        if (!items[itemObj.IndexOfSequence + 1].IsTransforming)
                            items[itemObj.IndexOfSequence + 1].StartPoint = itemObj.EndPoint;
                    }
                    else if (IsClosed && !items.FirstOrDefault().IsTransforming)
                    {
                        items.FirstOrDefault().StartPoint = itemObj.EndPoint;
                    }

                    _ignore_itempropertychanged = false;
                    break;
            }
        }
    }
}
