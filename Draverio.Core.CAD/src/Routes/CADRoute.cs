/*
 * Keeps an ordered, observable list of routed CAD objects grouped into parts. The list is built
 * either by an automatic sorter or by passing objects one at a time to Handle, which picks each
 * object's travel direction and bridges gaps with virtual lines. A private collection-changed
 * handler keeps every entry's ID equal to its index and maintains a lookup from CAD object to its
 * entry, then forwards the change unless observation is frozen. GetArea estimates the enclosed
 * area and winding by fan triangulation, and GetOutline uses that winding to build a new route
 * offset by a distance, with arcs joining the offset pieces.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Collection;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.MotionControls.GCode;
using Draverio.Core.CAD.MotionControls.GCode;
using Draverio.Core.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Routes {
    public class CADRoute : ICADRoute {
        /// <summary>
        /// Every insertion or removal runs OnItemCollectionChanged, so IDs and obj2rou stay in step
        /// only when changes go through this collection.
        /// </summary>
        private ObservableCollection<CADRoutedObject> items;
        private bool closed = false;
        private bool completed = false;
        /// <summary>
        /// While true, item changes still update IDs and the lookup but are not forwarded through
        /// CollectionChanged.
        /// </summary>
        private bool isobservefrozen = false;
        
        private string name;
        private ICADArgument argument;

        /// <summary>
        /// Only automatic sort contexts are handled; any other context, including null, yields
        /// null.
        /// </summary>
        public static CADRoute Create(ICAD cad, CADRouteSortCtx ctx) {
            if (ctx is CADRouteSortCtxAuto) {
                return Create(cad, (ctx as CADRouteSortCtxAuto));
            }

            return null;
        }
        public static CADRoute Create(ICAD cad, CADRouteSortCtxAuto ctx) {
            // The sorter is disposed as soon as the route is built, so each one serves a single
            // Create call.
            using (CADRouteAutoSorter s = new CADRouteAutoSorter(ctx)) {
                return s.Create(cad);
            }
        }

        public CADRoute() {
            items = new ObservableCollection<CADRoutedObject>();
            items.CollectionChanged += OnItemCollectionChanged;
            // A new route starts with exactly one origin manufacturing entry.
            InitializeManuInfos();
        }

        public IList<CADRoutedObject> Items { get { return items; } }
        /// <summary>
        /// Each part records the index where it begins and how many items it holds; Handle and
        /// ClipLast work only on the last part.
        /// </summary>
        private List<CADRoutePart> parts = new List<CADRoutePart>();
        public IList<CADRoutePart> Parts { get { return parts; } }
        private List<ICADRouteManuInfo> manuinfos = new List<ICADRouteManuInfo>();
        public IList<ICADRouteManuInfo> ManuInfos { get { return manuinfos; } }
        public bool Closed { get { return closed; } set { closed = value; IvProp("Closed"); } }
        public bool Completed { get { return completed; } set { completed = value; IvProp("Completed"); } }
        public bool IsObserveFrozen { get { return isobservefrozen; } set { _SetIsObserveFrozen(value); } }
        /// <summary>
        /// Gap length above which Handle inserts a virtual connecting line.
        /// </summary>
        private float dash_tolerance = 0.1f;
        public float Dash_Tolerance { get { return dash_tolerance; } set { dash_tolerance = value; IvProp("Dash_Tolerance"); } }
        public string Name { get { return name; } set { name = value; IvProp("Name"); } }
        public ICADArgument Argument { get { return argument; } set { argument = value; IvProp("Argument"); } }
        public int Count { get { return items.Count(); } }
        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        public ICADRoutedObject this[int id] { get { if (id < 0 || id >= Count) return null; return items[id]; } }
        /// <summary>
        /// Maps each CAD object to the first routed entry holding it; Handle uses it to avoid
        /// routing the same object twice.
        /// </summary>
        private Dictionary<ICADObject, CADRoutedObject> obj2rou = new Dictionary<ICADObject, CADRoutedObject>();

        protected void _SetIsObserveFrozen(bool value) {
            if (isobservefrozen == value) return;

            isobservefrozen = value;
            IvProp("IsObserveFrozen");

            // Freezing takes a snapshot of the items. Unfreezing replays all suppressed changes as
            // one Remove of the snapshot followed by one Add of the current list, both at index 0,
            // so listeners rebuild from scratch.
            if (isobservefrozen) {
                mirrorbeforefrozen = items.ToList();
                return;
            }

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, mirrorbeforefrozen, 0));
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items.ToList(), 0));
        }

        protected void InitializeManuInfos() {
            manuinfos.Clear();
            manuinfos.Add(new CADRouteManuInfoOrigin());
        }
        
        public void Add(CADRoutedObject obj) {
            // The ID set here is overwritten anyway, because the Add event renumbers from the
            // insertion index. Only the first entry for a given object enters the lookup.
            obj.ID = Count;
            items.Add(obj);
            if(!obj2rou.ContainsKey(obj.Object))
                obj2rou.Add(obj.Object, obj);
        }
        /// <summary>
        /// Sums signed triangle areas in a fan around the first non-virtual item's start point,
        /// which implicitly closes the shape back to that point. dir is true when the sum is
        /// negative; with CrossProduct(a,b)=a.X*b.Y-a.Y*b.X, that means the points turn
        /// counterclockwise in y-up axes. Example: corners (0,0),(1,0),(1,1),(0,1) give terms 0,
        /// -1, -1, a total of -2, so dir is true and the area is 1.
        /// </summary>
        public double GetArea(double accuracy, out bool dir) {
            //sum(n = 0, infinity, x(n)*dy(n) - y(n)*dx(n))
            if (accuracy < 0.5) {
                throw new ArgumentException("精度过细(accuracy < 0.5)。");
            }

            CADRoutedObject p0 = null;
            Point p_start = new Point();
            Point p_cur;
            Point p_last = new Point();
            double ans = 0;

            foreach (CADRoutedObject item in items) {
                // Virtual lines are travel gaps inserted by Handle and enclose nothing, so they
                // are skipped here and in GetOutline.
                if (item.Object is ICADLine && ((ICADLine)item.Object).IsVirtual)
                    continue;

                if (p0 == null) {
                    p0 = item;
                    p_start = p0.StartPoint;
                    p_last = p_start;
                }

                if (!(item.Object is ICADLine))//暂时忽略直线部分，因为其带来的面积一定为0
                    for (double t = item.Object.Length, acc = 0; acc < t; acc += accuracy) {
                        if (item.Invert)
                            p_cur = item.Object.GetPointOfDist(t - acc);
                        else
                            p_cur = item.Object.GetPointOfDist(acc);
                        ans += Vector.CrossProduct(p_cur - p_start, p_last - p_start);
                        p_last = p_cur;
                    }

                // A line's chord is exact, so it contributes only through its end point; finishing
                // every item on its exact end also stops sampling error carrying into the next
                // item.
                p_cur = item.EndPoint;
                ans += Vector.CrossProduct(p_cur - p_start, p_last - p_start);
                p_last = p_cur;
            }
            
            dir = ans < 0;

            ans = Math.Abs(ans) / 2;

            return ans;
        }

        public IGModel2DBuilderFromCAD CreateBuilder(double accuracy) { return new GModel2DBuilderFromCAD(this, accuracy); }

        /// <summary>
        /// 根据扫描线宽度、偏移方向等生成轮廓(由直线(无顺序)组成的连续面)
        /// </summary>
        /// <param name="r">轮廓宽度</param>
        /// <param name="accuracy">连接时拟合精度</param>
        /// <param name="transform">转换矩阵</param>
        /// <returns>轮廓</returns>
        public ICADRoute GetOutline(double r, double accuracy, MatrixF transform) {
            bool dir;

            // Only the winding sign is used, so a coarse step of 10 is enough; it decides which
            // side every offset and joint goes to.
            GetArea(10, out dir);
            CADRoutedObject p0 = null;
            CADRoutedObject p_last = null;
            CADRoute ans = new CADRoute();

            // For each non-virtual item, emits the joint arc from the previous item and then the
            // item's offset, so the result alternates offsets and joints in route order.
            foreach (CADRoutedObject item in items) {
                if (item.Object is ICADLine && ((ICADLine)item.Object).IsVirtual)
                    continue;

                if (p0 == null) {
                    p0 = item;
                }

                if (p_last != null) {
                    ans.DrawOutlineJoint(p_last, item, r, dir, accuracy, transform);
                }

                ans.DrawOutline(item, r, dir, accuracy, transform);
                p_last = item;
            }

            // A closing joint from the last item back to the first is always added, even when the
            // route itself is open.
            if (p0 != null && p_last != null) {
                ans.DrawOutlineJoint(p_last, p0, r, dir, accuracy, transform);
            }

            return ans;
        }

        /// <summary>
        /// 从一个对象获得其轮廓对象，并放到items里。该方法是GetOutline的自动化函数
        /// </summary>
        /// <param name="item">已被获取轮廓的对象</param>
        /// <param name="r">与GetOutline的r参数同意义</param>
        /// <param name="righthand">与GetOutline的r参数righthand同意义</param>
        /// <param name="accuracy">与GetOutline的r参数accuracy同意义</param>
        /// <param name="transform">与GetOutline的r参数transform同意义</param>
        public void DrawOutline(CADRoutedObject item, double r, bool righthand, double accuracy, MatrixF transform) {
            // Pieces with no offset, such as virtual or zero-length lines, come back null and are
            // dropped. The entry is added directly to items, not through Add or Handle, so it has
            // no part.
            var obj = GetCADOutline(item.Object, item.Invert, r, righthand, accuracy, transform);
            if (obj == null)
                return;

            CADRoutedObject rou = new CADRoutedObject(this, obj);

            items.Add(rou);
        }
        /// <summary>
        /// 为两个对象在内外轨连接指定轨迹，并放到items里。该方法是GetOutline的自动化函数
        /// </summary>
        /// <param name="item0">已被获取轮廓的对象0</param>
        /// <param name="item1">已被获取轮廓的对象1</param>
        /// <param name="r">与GetOutline的r参数同意义</param>
        /// <param name="righthand">与GetOutline的r参数righthand同意义</param>
        /// <param name="accuracy">与GetOutline的r参数accuracy同意义</param>
        /// <param name="transform">与GetOutline的r参数transform同意义</param>
        public void DrawOutlineJoint(CADRoutedObject item0, CADRoutedObject item1, double r, bool righthand, double accuracy, MatrixF transform) {
            // A null joint, caused by a zero direction at either end, adds nothing.
            var obj = GetCADOutlineJoint(item0.Object, item1.Object, item0.Invert, item1.Invert, r, righthand, accuracy, transform);
            if (obj == null)
                return;

            CADRoutedObject rou = new CADRoutedObject(this, obj);

            items.Add(rou);
        }
        public ICADRoutedObject GetRouteFromObject(ICADObject obj) {
            CADRoutedObject ans = null;
            // Dictionary lookups throw on a null key, so null is answered before the lookup.
            if (obj == null) return null;
            obj2rou.TryGetValue(obj, out ans);
            return ans;
        }
        public ICADObject GetCADOutline(ICADObject obj, bool invert, double r, bool righthand, double accuracy, MatrixF transform) {
            if (obj is ICADLine) {
                // Lines must be CADLine instances, because the cast throws otherwise.
                CADLine line = (CADLine)obj;
                if (line.IsVirtual)//临时不表示轮廓的虚线。。。
                    return null;
                CADLine ans = new CADLine();
                PointF p0 = line.StartPoint * transform;
                PointF p1 = line.EndPoint * transform;
                VectorF d = p1 - p0;
                if (invert) d = -d;
                // righthand turns the travel direction (x,y) into (y,-x), a quarter turn clockwise
                // in y-up axes; otherwise it becomes (-y,x). Example: travel (1,0) becomes (0,-1)
                // when righthand.
                if (righthand)
                    d = new VectorF(d.Y, -d.X);
                else
                    d = new VectorF(-d.Y, d.X);
                // A zero-length line has no normal, so it has no outline.
                if (MathUtil.IsZero(d.X) && MathUtil.IsZero(d.Y))
                    return null;
                d.Normalize();
                d *= (float)r;

                // The offset keeps travel order: for an inverted line it runs from the shifted end
                // point back to the shifted start point.
                if (invert) {
                    ans.EndPoint = p0 + d;
                    ans.StartPoint = p1 + d;
                } else {
                    ans.StartPoint = p0 + d;
                    ans.EndPoint = p1 + d;
                }

                return ans;
            }

            if (obj is ICADSequence) {
                CADSequence obj0 = (CADSequence)obj;
                CADSequence ans = new CADSequence();
                ICADObject o0 = null;
                ICADObject o_last = null;
                // Children are visited in travel order and each is offset with the parent's invert
                // flag, with a joint arc between neighbours, so the offset sequence stays
                // continuous.
                foreach (ICADObject oI in invert ? obj0.Items.Reverse() : obj0.Items) {
                    if (o0 == null)
                        o0 = oI;

                    if (o_last != null) {
                        var obji = GetCADOutlineJoint(o_last, oI, invert, invert, r, righthand, accuracy, transform);
                        if (obji != null) ans.AddItem(obji);
                    }
                    ICADObject cadObj = GetCADOutline(oI, invert, r, righthand, accuracy, transform);
                    if (cadObj != null) ans.AddItem(cadObj);

                    o_last = oI;
                }

                // Only a closed source sequence gets a closing joint and is marked closed.
                if (obj0.IsClosed && o0 != null && o_last != null) {
                    var obji = GetCADOutlineJoint(o_last, o0, invert, invert, r, righthand, accuracy, transform);
                    if (obji != null) ans.AddItem(obji);
                    ans.IsClosed = true;
                }

                return ans;
            }

            // Any object other than a line or sequence is approximated by offset line segments.
            return GetCADOutlineDisperse(obj, invert, r, righthand, accuracy, transform);
        }
        /// <summary>
        /// Approximates a curve's offset with a chain of lines. The chain starts at the travel
        /// start shifted along the start normal, adds a point every accuracy units shifted along
        /// the normal of the chord from the previous sample, and ends at the travel end shifted
        /// along the end normal. Example: length 10 at accuracy 3 samples 3, 6 and 9 and gives four
        /// lines, while a length of at most accuracy gives one line.
        /// </summary>
        public ICADObject GetCADOutlineDisperse(ICADObject obj, bool invert, double r, bool righthand, double accuracy, MatrixF transform) {
            double len = obj.Length;
            double dist = accuracy;
            CADSequence ans = new CADSequence();
            PointF p0 = (invert ? obj.EndPoint : obj.StartPoint) * transform;
            // Directions are negated for inverted objects, so the normals fall on the same side
            // relative to travel.
            VectorF d = (invert ? -obj.EndDirection : obj.StartDirection) * transform;
            if (righthand)
                d = new VectorF(d.Y, -d.X);
            else
                d = new VectorF(-d.Y, d.X);
            if (MathUtil.IsZero(d.X) && MathUtil.IsZero(d.Y))
                return null;
            d.Normalize();
            d *= (float)r;

            PointF p1 = (invert ? obj.StartPoint : obj.EndPoint) * transform;
            VectorF d1 = (invert ? -obj.StartDirection : obj.EndDirection) * transform;
            if (righthand)
                d1 = new VectorF(d1.Y, -d1.X);
            else
                d1 = new VectorF(-d1.Y, d1.X);
            if (MathUtil.IsZero(d1.X) && MathUtil.IsZero(d1.Y))
                return null;
            d1.Normalize();
            d1 *= (float)r;

            PointF lastEnd = p0;
            while (dist < len) {
                double acc = invert ? len - dist : dist;

                CADLine add = new CADLine();
                // Each segment starts where the previous offset segment ended, so the chain stays
                // connected although the normals change between samples.
                add.StartPoint = ans.Items.LastOrDefault()?.EndPoint ?? p0 + d;
                add.EndPoint = obj.GetPointOfDist(acc) * transform;

                // The normal comes from the chord between the previous unshifted sample, initially
                // the start point, and this sample.
                var d2 = add.EndPoint - lastEnd;
                if (righthand)
                    d2 = new VectorF(d2.Y, -d2.X);
                else
                    d2 = new VectorF(-d2.Y, d2.X);
                // A repeated sample gives a zero chord and no normal; it is skipped, but dist
                // still advances so the loop ends.
                if (MathUtil.IsZero(d2.X) && MathUtil.IsZero(d2.Y)) {
                    dist += accuracy;
                    continue;
                }
                d2.Normalize();
                d2 *= (float)r;

                lastEnd = add.EndPoint;
                add.EndPoint += d2;

                ans.AddItem(add);

                dist += accuracy;
            }

            CADLine l = new CADLine();
            l.StartPoint = ans.Items.LastOrDefault()?.EndPoint ?? p0 + d;
            l.EndPoint = p1 + d1;
            ans.AddItem(l);

            return ans;
        }
        /// <summary>
        /// Builds the round corner between two pieces: an arc of radius r centred on obj0's end in
        /// travel order, from the angle of obj0's end normal to that of obj1's start normal, in
        /// degrees. When obj1 starts where obj0 ends, the arc's ends meet both offset pieces.
        /// </summary>
        public ICADObject GetCADOutlineJoint(ICADObject obj0, ICADObject obj1, bool invert0, bool invert1, double r, bool righthand, double accuracy, MatrixF transform) {
            PointF p0 = (invert0 ? obj0.StartPoint : obj0.EndPoint) * transform;
            VectorF d0 = (invert0 ? -obj0.StartDirection : obj0.EndDirection) * transform;
            VectorF d1 = (invert1 ? -obj1.EndDirection : obj1.StartDirection) * transform;
            if (MathUtil.IsZero(d0.X) && MathUtil.IsZero(d0.Y))
                return null;
            if (MathUtil.IsZero(d1.X) && MathUtil.IsZero(d1.Y))
                return null;
            if (righthand) {
                d0 = new VectorF(d0.Y, -d0.X);
                d1 = new VectorF(d1.Y, -d1.X);
            } else {
                d0 = new VectorF(-d0.Y, d0.X);
                d1 = new VectorF(-d1.Y, d1.X);
            }
            double a0 = Math.Atan2(d0.Y, d0.X) / Math.PI * 180;
            double ai = Math.Atan2(d1.Y, d1.X) / Math.PI * 180;
            // The two angles are first brought within 180 degrees of each other. Then righthand
            // forces the end angle up to at least the start angle, and otherwise down to at most
            // it, so the sweep direction follows the side. Example, righthand: a0 90 and ai 0
            // become ai 360, a 270-degree sweep; a0 0 and ai 90 stay a 90-degree sweep. The 0.01
            // margin keeps near-equal angles as a zero sweep, not a full turn.
            while (a0 - ai > 180)
                ai += 360;
            while (ai - a0 > 180)
                a0 += 360;

            if (righthand) {
                while (ai + 0.01 < a0) {
                    ai += 360;
                }
            } else {
                while (ai - 0.01 > a0) {
                    ai -= 360;
                }
            }

            return new CADArc {
                Closed = false,
                KeptSquare = true,
                Center = p0,
                LargeRadius = (float)r,
                StartAngle = (float)a0,
                EndAngle = (float)ai,
            };
        }

        /// <summary>
        /// Opens a new empty part at the current end, so the next Handle call does not connect to
        /// earlier items with a virtual line.
        /// </summary>
        public void StartHandle() {
            parts.Add(new CADRoutePart(this, Count, 0));
        }
        public ICADRoutedObject Handle(ICADObject obj) {
            // An object already in the route returns its existing entry unchanged, so each object
            // is routed at most once.
            CADRoutedObject add = GetRouteFromObject(obj) as CADRoutedObject;
            if (add != null)
                return add;

            if (parts.Count() == 0) {
                parts.Add(new CADRoutePart(this, Count, 0));
            }

            CADRoutePart part = parts.LastOrDefault();
            CADRoutedObject ri = items.LastOrDefault();
            // With no previous item in the current part, direction is chosen relative to (0,0).
            PointF p0 = new PointF(0, 0);//应该可以没有受控点的开始，不用Origin
            // Only the previous item of the same part serves as the reference point; a fresh part
            // begins without a connecting line.
            if (ri != null && ri.Part != part)
                ri = null;

            if (ri != null) p0 = ri.EndPoint;

            // The preview is created on first use and attached to the object, so a direction
            // choice persists on the object across calls.
            ICADRoutePreviewObject pv = obj.RoutePreview;
            if (pv == null) {
                pv = new CADRoutePreviewObject(obj);
                obj.RoutePreview = pv;
            }

            add = new CADRoutedObject(this, obj);
            add.Part = part;

            // A locked preview dictates the direction. Otherwise the object is inverted when its
            // end is nearer the reference point, and the choice is stored back. Example: reference
            // (0,0), start (10,0), end (1,0) give distances 10 and 1, so Invert is true.
            if (pv.LockDirection) {
                add.Invert = pv.Invert;
            } else {
                add.Invert = (obj.StartPoint - p0).Length > (obj.EndPoint - p0).Length;
                pv.Invert = add.Invert;
            }

            if (ri != null) {
                // A gap longer than Dash_Tolerance gets a virtual line from the previous end to
                // the new start. It is counted in the part and added before the object, keeping
                // travel order.
                if ((add.StartPoint - p0).Length > Dash_Tolerance) {
                    CADLine dashl = new CADLine();
                    dashl.IsVirtual = true;
                    dashl.StartPoint = p0;
                    dashl.EndPoint = add.StartPoint;
                    CADRoutedObject dash = new CADRoutedObject(this, dashl);
                    dash.Invert = false;
                    dash.Part = part;
                    part.Count++;
                    items.Add(dash);
                }
            }

            part.Count++;
            items.Add(add);
            return add;
        }
        /// <summary>
        /// Removes the last item of the current part and any virtual lines directly before it, then
        /// handles the same object again with its direction flipped, which may add a new connecting
        /// line. Returns null if there are no items or parts, or if the last item belongs to an
        /// earlier part.
        /// </summary>
        public ICADRoutedObject ClipLast(float dash_tolerance) {
            CADRoutedObject last = items.LastOrDefault();
            if (last == null)
                return null;
            CADRoutePart part = parts.LastOrDefault();
            if (part == null)
                return null;
            if (last.Part != part)
                return null;
            ICADRoutePreviewObject pv = last.Object.RoutePreview;
            if (pv == null) {
                pv = new CADRoutePreviewObject(last.Object);
                last.Object.RoutePreview = pv;
            }

            // Removing through items also drops the object from obj2rou; without that, the Handle
            // call below would just return the old entry.
            items.RemoveAt(Count - 1);
            part.Count--;

            // part.Count bounds the loop so items of earlier parts are never removed.
            while (items.Count() > 0 && part.Count > 0) {
                CADRoutedObject li = items.LastOrDefault();
                if(li.Object is ICADLine && ((ICADLine)li.Object).IsVirtual) {
                    items.RemoveAt(Count - 1);
                    part.Count--;
                } else {
                    break;
                }
            }

            // The lock is forced only for this Handle call and then restored, but the flipped
            // Invert stays on the preview.
            bool ld = pv.LockDirection;
            pv.LockDirection = true;
            pv.Invert = !pv.Invert;
            ICADRoutedObject ret = Handle(last.Object);
            pv.LockDirection = ld;

            return ret;
        }
        public void ResetStartObject() {
            parts.Add(new CADRoutePart(this, Count, 0));
        }
        /// <summary>
        /// items.Clear raises a Reset, which empties the lookup; manufacturing info is left as it
        /// is.
        /// </summary>
        public void Clear() {
            items.Clear();
            parts.Clear();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
        private void OnItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // A Reset carries no item lists, so the lookup and IDs are rebuilt from scratch. The
            // Reset is then re-reported as a Remove of the previously mapped entries plus an Add
            // of the current items.
            if (e.Action == NotifyCollectionChangedAction.Reset) {
                var li = obj2rou.Values.ToList();
                obj2rou.Clear();
                for (int i = 0; i < items.Count(); i++) {
                    var v = items[i];
                    v.ID = i;
                    if (!obj2rou.ContainsKey(v.Object))
                        obj2rou.Add(v.Object, v);
                }
                
                if (!IsObserveFrozen) {
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, li, 0));
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items.ToList(), 0));
                }

                return;
            }

            // For a same-size, same-index replace, only the replaced positions are renumbered. For
            // any other change, every item from the lowest affected index to the end is
            // renumbered, because later items shift. Example: removing index 2 of 5 renumbers
            // positions 2 and 3 of the remaining 4.
            if ((e.OldItems != null && e.NewItems != null && e.OldItems.Count == e.NewItems.Count) && (e.OldStartingIndex == e.NewStartingIndex)) {
                for (int i = e.OldStartingIndex; i < e.OldStartingIndex + e.OldItems.Count; i++) {
                    items[i].ID = i;
                }
            } else {
                int start = items.Count();
                if (e.OldItems != null)
                    start = Math.Min(start, e.OldStartingIndex);
                if (e.NewItems != null)
                    start = Math.Min(start, e.NewStartingIndex);
                for (int i = start; i < items.Count(); i++) {
                    items[i].ID = i;
                }
            }
            // Removed objects leave the lookup before added ones join, so replacing an entry with
            // one for the same object leaves the new entry mapped.
            if (e.OldItems != null) {
                foreach (var item in e.OldItems) {
                    if (obj2rou.ContainsKey(((CADRoutedObject)item).Object))
                        obj2rou.Remove(((CADRoutedObject)item).Object);
                }
            }
            if (e.NewItems != null) {
                foreach (var item in e.NewItems) {
                    if (!obj2rou.ContainsKey(((CADRoutedObject)item).Object))
                        obj2rou.Add(((CADRoutedObject)item).Object, (CADRoutedObject)item);
                }
            }

            if (!IsObserveFrozen)
                CollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Snapshot taken when observation is frozen, reported as removed on unfreeze.
        /// </summary>
        List<CADRoutedObject> mirrorbeforefrozen = new List<CADRoutedObject>();
    }
}
