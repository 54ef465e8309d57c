/*
 * Turns a set of CAD objects into one ordered route. Each object or existing route part becomes an
 * edge between its end points, and vertices whose in, out and undirected degrees cannot be
 * balanced are paired with virtual lines. Hierholzer's algorithm then walks each connected piece
 * into a local result. A 64×64 grid of result end points drives a greedy join of those results
 * into one closed sequence, with CombineRouteObject inserting, stretching or merging virtual lines
 * along the way. Most intermediate state lives in fields that Create rebuilds step by step, and
 * helpers read whichever list the routes field currently holds, so Create assigns it before each
 * call.
 */
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Collection;

namespace Draverio.Core.CAD.Routes
{
    /// <summary>
    /// The sorting state is kept in fields rather than passed between methods, so concurrent Create
    /// calls on one instance would share and overwrite it.
    /// </summary>
    public class CADRouteAutoSorter : IDisposable
    {
        /// <summary>
        /// Supplies the tolerances and the optional historical route, and its subtype tells an auto
        /// sort from a sort of selected objects. Create dereferences it without a null check from
        /// step 4 on.
        /// </summary>
        CADRouteSortCtx ctx;

        /// <summary>
        /// The route being built; CombineRouteObject uses it as the owner of the virtual lines it
        /// creates.
        /// </summary>
        CADRoute handlingroute;

        /// <summary>
        /// Every edge fed into the graph: non-empty existing parts (auto context only) plus one
        /// preview per remaining CAD object.
        /// </summary>
        List<ICADRouteEdge> edges;

        /// <summary>
        /// Keyed by exact PointF value, so two end points share a vertex only if their coordinates
        /// compare equal.
        /// </summary>
        Dictionary<PointF, CADRouteVertex> vertexs;

        /// <summary>
        /// 32×32 buckets of vertices that still need virtual lines; a vertex leaves its bucket once
        /// its DashNeed reaches zero.
        /// </summary>
        LinkedList<CADRouteVertex>[,] vertexgrid;
        int vertexgridsize;
        /// <summary>
        /// Bounds of the vertices with nonzero DashNeed; GetGridPos and FindGrid map points to
        /// cells through it.
        /// </summary>
        RectF vertexbound;

        /// <summary>
        /// Scratch set for one vertex during FixAllOdds: candidate partners ordered nearest first,
        /// each mapped to its node in vertexgrid so it can be unlinked once satisfied.
        /// </summary>
        SortedDictionary<CADRouteVertexPair, LinkedListNode<CADRouteVertex>> nearvertexs;
        /// <summary>
        /// Sum of the DashNeed of the partners currently held in nearvertexs.
        /// </summary>
        int neardashneed;

        /// <summary>
        /// Output of EulerRoute: the edges of one trail in walking order.
        /// </summary>
        List<CADRouteEdgeMaybeInvert> eulerroutes;

        /// <summary>
        /// Working list read by the Combine and GetRoute helpers; Create points it at one result or
        /// at comroutes before each call.
        /// </summary>
        List<ICADRoutedObject> routes;
        /// <summary>
        /// Combined output that CombineRouteObject appends to.
        /// </summary>
        List<ICADRoutedObject> comroutes;
        /// <summary>
        /// One local result per non-empty Euler trail, indexed by CADRoutePoint.RouteIndex.
        /// </summary>
        List<CADRouteLocalResult> routecolles;

        /// <summary>
        /// End points of virtual lines at least Dash_Edit_Profit long; these are candidates for
        /// joining results in step 8.
        /// </summary>
        List<CADRoutePoint> editabledashs;
        /// <summary>
        /// 64×64 buckets of result end points over routebound, used to find close end points of
        /// different results.
        /// </summary>
        CADRouteGridCell[,] routegrid;
        RectF routebound;
        int routegridsize;

        public CADRouteAutoSorter(CADRouteSortCtx _ctx)
        {
            this.ctx = _ctx;
        }

        /// <summary>
        /// Clears the collections and nulls the context. A later Create on this instance would
        /// throw NullReferenceException once it reaches ctx.Dash_Tolerance.
        /// </summary>
        public void Dispose()
        {
            this.edges?.Clear();
            this.vertexs?.Values?.Dispose();
            this.vertexs?.Clear();

            // Cells are nulled so their lists are released; the array itself stays allocated.
            if (this.vertexgrid != null) for (int i = 0; i < this.vertexgridsize; i++) for (int j = 0; j < this.vertexgridsize; j++)
                    {
                        this.vertexgrid[i, j]?.Clear();
                        this.vertexgrid[i, j] = null;
                    }

            this.nearvertexs?.Clear();

            this.eulerroutes?.Clear();

            this.ctx = null;
        }

        /// <summary>
        /// Runs the pipeline in the numbered steps and returns the route. When step 5 yields no
        /// local result, it returns after only setting the name and argument and creating previews.
        /// </summary>
        public CADRoute Create(ICAD cad)
        {
            // A historical route from the context is reused and changed in place; otherwise a
            // fresh route is started.
            CADRoute route = ctx?.HistorialRoute ?? new CADRoute();
            route.Name = System.IO.Path.GetFileNameWithoutExtension(cad.Filename);
            route.Argument = cad.Argument;

            handlingroute = route;

            /// 0. 过滤对象
            HashSet<ICADObject> objs = new HashSet<ICADObject>();
            // A selected context sorts only its own objects, any other context every object of the
            // CAD; the HashSet drops duplicates.
            if (ctx is CADRouteSortCtxSelected) foreach (var obj in (ctx as CADRouteSortCtxSelected).Objects) objs.Add(obj);
            else foreach (var obj in cad.Objects) objs.Add(obj);
            // Iterates a copy because removing from a HashSet while enumerating it throws. Objects
            // already placed in the route are excluded.
            foreach (var obj in objs.ToArray())
            {
                if (route.GetRouteFromObject(obj) != null) objs.Remove(obj);
            }


            /// 1. 创建边集
            edges = new List<ICADRouteEdge>();
            // Only in the auto context are existing parts sorted again together with the new
            // objects; empty parts are skipped.
            if (ctx is CADRouteSortCtxAuto) edges.AddRange(route.Parts.Where(_part => _part.Count > 0));

            foreach (var obj in objs)
            {
                /// 创建路径预览
                if (obj.RoutePreview == null) obj.RoutePreview = new CADRoutePreviewObject(obj);

                // A preview is created once and reused when present, so the Invert flag that step
                // 5 toggles on it stays stored on the object.
                edges.Add(obj.RoutePreview);
            }

            /// 2. 创建点集
            vertexs = new Dictionary<PointF, CADRouteVertex>();
            // Each edge is added in its stored direction; AddEdge decides whether it is directed
            // or may be walked both ways.
            foreach (var edge in edges) AddEdge(new CADRouteEdgeMaybeInvert
            {
                Edge = edge,
                Invert = false,
                Visited = false,
            });

            /// 2.1 计算度数
            foreach (var vertex in vertexs.Values)
            {
                // Ins and Outs hold directed edges and IOs undirected ones. DashNeed is the
                // directed imbalance the undirected edges cannot absorb, else 1 when the total
                // degree is odd. Example: in 3, out 0, io 1 gives 3-0-1 = 2; in 1, out 1, io 1
                // balances but totals 3, giving 1.
                int degin = vertex.Ins.Count();
                int degout = vertex.Outs.Count();
                int degio = vertex.IOs.Count();
                if (degin + degio < degout) vertex.DashNeed = degout - degin - degio;
                else if (degout + degio < degin) vertex.DashNeed = degin - degout - degio;
                else if (((degin + degout + degio) & 1) != 0) vertex.DashNeed = 1;

                if (vertex.DashNeed < 0) throw new Exception("存在不合法的点(DashNeed<0)。");
            }

            /// 3. 创建点网格
            vertexgridsize = 32;
            vertexgrid = new LinkedList<CADRouteVertex>[vertexgridsize, vertexgridsize];
            vertexbound = RectF.Empty;

            // Only vertices that need virtual lines set the bounds, so the 32×32 cells cover just
            // the area where pairing happens.
            foreach (var vertex in vertexs.Values) if (vertex.DashNeed != 0) vertexbound.Union(vertex.P);

            foreach (var vertex in vertexs.Values)
            {
                int ix = 0, iy = 0;
                // Balanced vertices never enter the grid. GetGridPos always returns true, so
                // out-of-range points are clamped into border cells rather than skipped.
                if (vertex.DashNeed == 0 || !GetGridPos(vertex.P, out ix, out iy)) continue;
                if (vertexgrid[ix, iy] == null) vertexgrid[ix, iy] = new LinkedList<CADRouteVertex>();

                vertexgrid[ix, iy].AddLast(vertex);
            }

            /// 4. 补奇数点
            nearvertexs = new SortedDictionary<CADRouteVertexPair, LinkedListNode<CADRouteVertex>>();
            neardashneed = 0;

            // Pairing runs in widening passes: four times the dash tolerance, one cell, four
            // cells, then unbounded, so near partners are linked before any vertex takes a distant
            // one. Example: bounds 320×640 give min side 320, so the cell pass is 10 and the next
            // 40.
            FixAllOdds((float)ctx.Dash_Tolerance * 4);
            FixAllOdds(Math.Min(vertexbound.Width, vertexbound.Height) / vertexgridsize);
            FixAllOdds(Math.Min(vertexbound.Width, vertexbound.Height) / vertexgridsize * 4);
            FixAllOdds(float.MaxValue);

            /// 5. 生成欧拉路径
            routecolles = new List<CADRouteLocalResult>();
            eulerroutes = new List<CADRouteEdgeMaybeInvert>();
            // EulerRoute starts from every vertex. Visited flags and per-vertex scan indices
            // persist, so every edge lands in exactly one trail and an exhausted vertex yields an
            // empty trail, which is skipped.
            foreach (var vertex in vertexs.Values)
            {
                EulerRoute(vertex);

                if (eulerroutes.Count() > 0)
                {
                    bool allowinvert = true;
                    routes = new List<ICADRoutedObject>();
                    foreach (var edge in eulerroutes)
                    {
                        // Preview edges become new routed objects. The walk direction is folded
                        // into the preview's stored Invert, so a reversed traversal flips the
                        // object.
                        if (edge.Edge is ICADRoutePreviewObject)
                        {
                            ICADRoutePreviewObject preview = (ICADRoutePreviewObject)edge.Edge;
                            CADRoutedObject obj = new CADRoutedObject(route, preview.Object);
                            // XOR: a preview that was already inverted and is walked reversed ends
                            // up not inverted.
                            preview.Invert ^= edge.Invert;
                            obj.Invert = preview.Invert;

                            // Virtual lines no longer than Dash_Tolerance are dropped here.
                            if (!IsDashlineBelowTolerance(obj)) routes.Add(obj);
                        }
                        else if (edge.Edge is ICADRoutePart)
                        {
                            ICADRoutePart part = (ICADRoutePart)edge.Edge;
                            // An existing part is copied as its own routed objects in stored
                            // order, and its presence forbids reversing this whole result later.
                            allowinvert = false;
                            for (int i = part.Start; i < part.Start + part.Count; i++)
                            {
                                ICADRoutedObject obj = part.Route[i];
                                if (!IsDashlineBelowTolerance(obj)) routes.Add(obj);
                            }
                        }
                    }
                    // The constructor already clears AllowInvert when any preview is
                    // direction-locked; &= keeps that.
                    CADRouteLocalResult result = new CADRouteLocalResult(routes);
                    result.AllowInvert &= allowinvert;
                    routecolles.Add(result);
                }
            }

            /// 6. 计算定位边界
            routebound = RectF.Empty;
            for (int i = 0; i < routecolles.Count(); i++)
            {
                this.routes = routecolles[i].Routes;
                for (int j = 0; j < routes.Count(); j++)
                {
                    var obj = routes[j];
                    routebound.Union(obj.EndPoint);
                }
            }

            /// 7. 初始化定位网格
            routegridsize = 64;
            // Each routed object's end point is registered in its cell as a result index plus
            // object index.
            routegrid = new CADRouteGridCell[routegridsize, routegridsize];
            editabledashs = new List<CADRoutePoint>();
            for (int i = 0; i < routecolles.Count(); i++)
            {
                this.routes = routecolles[i].Routes;
                for (int j = 0; j < routes.Count(); j++)
                {
                    var obj = routes[j];
                    int ix = 0, iy = 0;
                    var cornerpoint = new CADRoutePoint()
                    {
                        RouteIndex = i,
                        ObjectIndex = j,
                    };

                    GetRouteGridPos(obj.EndPoint, out ix, out iy);
                    if (routegrid[ix, iy] == null) routegrid[ix, iy] = new CADRouteGridCell();
                    routegrid[ix, iy].List.AddLast(cornerpoint);

                    /// 判断是否为可编辑假想线
                    if ((obj.Object as ICADLine)?.IsVirtual == true && obj.Object.Length >= ctx.Dash_Edit_Profit) editabledashs.Add(cornerpoint);
                }
            }

            // Corner summaries are built only after all points are registered, because
            // FindCornerPoints reads the full cell list.
            for (int i = 0; i < routegridsize; i++) for (int j = 0; j < routegridsize; j++)
                {
                    CADRouteGridCell cel = routegrid[i, j];
                    if (cel == null) continue;
                    cel.FindCornerPoints(this, i, j);
                }

            /// 8. 把一堆小线段连接成一个整条线段
            if (routecolles.Count() > 1)
            {
                // Step 8 picks where to start. The longest virtual line over all results is a
                // candidate place to cut one result open.
                ICADRoutedObject optmax = null;
                int optsel_obj = -1;
                int optsel_res = -1;

                for (int i = 0; i < routecolles.Count(); i++)
                {
                    this.routes = routecolles[i].Routes;
                    int sel_obj = -1;

                    // Length is EndPoint minus StartPoint. Results without a virtual line return
                    // null and are ignored.
                    var tmax = GetRouteDashMaximize(obj => (obj.EndPoint - obj.StartPoint).Length, out sel_obj);

                    if (tmax != null)
                    {
                        // On equal lengths the earlier result is kept.
                        if (optmax != null && !((optmax.EndPoint - optmax.StartPoint).Length < (tmax.EndPoint - tmax.StartPoint).Length)) continue;

                        optmax = tmax;
                        optsel_obj = sel_obj;
                        optsel_res = i;
                    }
                }

                // Searches for the closest pair of end points that belong to different results.
                // dif is the column offset and difx the row offset, both non-negative.
                CADRoutePoint? dashfrom = null;
                CADRoutePoint? dashto = null;
                float dashcost = float.MaxValue;
                float rectdenx = routebound.Width / routegridsize;
                float rectdeny = routebound.Height / routegridsize;
                for (int dif = 0; dif < routegridsize; dif++) for (int difx = 0; difx < routegridsize; difx++)
                    {
                        // dashcost only shrinks, so once the longest virtual line reaches it the
                        // choice at the end cannot change. This break leaves only the difx loop.
                        if (optmax != null && (optmax.EndPoint - optmax.StartPoint).Length >= dashcost) break;

                        // Skips an offset when even the cell spacing alone reaches the best gap.
                        // Example: 10×10 cells at offsets 3 and 4 give 50, so a best gap of 50 or
                        // less skips that offset.
                        if (dashfrom != null && dashto != null && !(dif == 0 && difx == 0) && dashcost <= Math.Sqrt(dif * dif * rectdenx * rectdenx + difx * difx * rectdeny * rectdeny)) continue;

                        for (int ix = 0; ix < routegridsize - dif; ix++) for (int iy = 0; iy < routegridsize - difx; iy++)
                            {
                                int ix1 = ix + dif;
                                int iy1 = iy + difx;

                                if (routegrid[ix, iy] == null || routegrid[ix1, iy1] == null) continue;
                                // Cells in the same row or column compare all their points.
                                // Diagonal cells compare only each result's point nearest the
                                // facing corners (P11s of the first cell against P00s of the
                                // second), one point per result.
                                if (dif == 0 || difx == 0)
                                {
                                    foreach (var pairfrom in routegrid[ix, iy].List)
                                    {
                                        var vfrom = pairfrom.GetPoint(this);

                                        foreach (var pairto in routegrid[ix1, iy1].List)
                                        {
                                            // Pairs within one result are ignored.
                                            if (pairfrom.RouteIndex == pairto.RouteIndex) continue;

                                            var vto = pairto.GetPoint(this);
                                            var vbetween = vfrom - vto;
                                            float dist = vbetween.Length;

                                            if (dashfrom == null || dist < dashcost)
                                            {
                                                dashfrom = pairfrom;
                                                dashto = pairto;
                                                dashcost = dist;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (var pairfrom in routegrid[ix, iy].P11s.Values)
                                    {
                                        var vfrom = pairfrom.GetPoint(this);

                                        foreach (var pairto in routegrid[ix1, iy1].P00s.Values)
                                        {
                                            if (pairfrom.RouteIndex == pairto.RouteIndex) continue;

                                            var vto = pairto.GetPoint(this);
                                            var vbetween = vfrom - vto;
                                            float dist = vbetween.Length;

                                            if (dashfrom == null || dist < dashcost)
                                            {
                                                dashfrom = pairfrom;
                                                dashto = pairto;
                                                dashcost = dist;
                                            }
                                        }
                                    }
                                }
                            }
                    }
                this.comroutes = new List<ICADRoutedObject>();
                // The start result is cut open at the longest virtual line when there is no gap or
                // the line is at least as long as the best gap. CombineRoute with bridgeremove
                // drops that line, so the walk begins just after it.
                if (optmax != null && (dashfrom == null || (optmax.EndPoint - optmax.StartPoint).Length >= dashcost))
                {
                    this.routes = this.routecolles[optsel_res].Routes;
                    this.routecolles[optsel_res].Visited = true;
                    CombineRoute(optsel_obj, true);
                }
                else if (dashfrom == null)
                {
                    // No gap and no virtual line: the first result is taken in its own order.
                    this.routes = this.routecolles[0].Routes;
                    this.routecolles[0].Visited = true;
                    foreach (var routed in this.routes) CombineRouteObject(routed);
                }
                else
                {
                    // Otherwise the first result is rotated to end at its matched point. The
                    // second is walked from the object after its matched point, and
                    // CombineRouteObject bridges the join.
                    this.routes = this.routecolles[dashfrom.Value.RouteIndex].Routes;
                    this.routecolles[dashfrom.Value.RouteIndex].Visited = true;
                    CombineRoute(dashfrom.Value.ObjectIndex, false);

                    this.routes = this.routecolles[dashto.Value.RouteIndex].Routes;
                    this.routecolles[dashto.Value.RouteIndex].Visited = true;
                    CombineRoute(dashto.Value.ObjectIndex, false);
                }

                // Greedy join: each pass takes the unvisited result that is cheapest to enter from
                // the current end, merges it whole and marks it visited. The loop ends when no
                // unvisited candidate is found.
                while (true)
                {
                    // Falls back to the origin when nothing has been combined yet.
                    var comsearchpoint = this.comroutes.LastOrDefault()?.EndPoint ?? new PointF();
                    CADRoutePoint? editdash = null;
                    float costdash = float.MaxValue;
                    bool costinvert = false;
                    // An editable virtual line is scored as the distance to its end point minus
                    // its own length, so a long line close by scores below zero. Example: a
                    // 10-long line whose end lies 3 away scores -7.
                    foreach (var corner in this.editabledashs)
                    {
                        if (this.routecolles[corner.RouteIndex].Visited) continue;

                        this.routes = this.routecolles[corner.RouteIndex].Routes;

                        var routed = this.routes[corner.ObjectIndex];
                        var vbetween = routed.EndPoint - comsearchpoint;
                        float cost = vbetween.Length;
                        var vline = routed.EndPoint - routed.StartPoint;
                        float dash = cost - vline.Length;

                        if (editdash == null || dash < costdash)
                        {
                            editdash = corner;
                            costdash = dash;
                            costinvert = false;
                        }

                        // When the result may be reversed, the line is also scored from its start
                        // point, and a win there walks the result backwards.
                        if (this.routecolles[corner.RouteIndex].AllowInvert)
                        {
                            vbetween = routed.StartPoint - comsearchpoint;
                            cost = vbetween.Length;
                            vline = routed.StartPoint - routed.EndPoint;
                            dash = cost - vline.Length;

                            if (editdash == null || dash < costdash)
                            {
                                editdash = corner;
                                costdash = dash;
                                costinvert = true;
                            }
                        }
                    }

                    int x, y;
                    GetRouteGridPos(comsearchpoint, out x, out y);
                    // Next, the nearest plain end point of any unvisited result is searched
                    // outward in rings of cells; FindRouteGrid compares raw distances against the
                    // same best score.
                    FindRouteGrid(comsearchpoint, x, y, x, y, ref editdash, ref costdash, ref costinvert);
                    // Ring dif covers the 8·dif cells bordering the square of side 2·dif+1: left
                    // and right columns and top and bottom rows, 2·dif cells each. Example: dif 1
                    // gives the eight neighbours.
                    for (int dif = 1; dif < routegridsize; dif++) for (int difx = 0; difx < dif * 2; difx++)
                        {
                            FindRouteGrid(comsearchpoint, x, y, x - dif, y - dif + difx, ref editdash, ref costdash, ref costinvert);
                            FindRouteGrid(comsearchpoint, x, y, x + dif, y - dif + difx + 1, ref editdash, ref costdash, ref costinvert);
                            FindRouteGrid(comsearchpoint, x, y, x - dif + difx + 1, y - dif, ref editdash, ref costdash, ref costinvert);
                            FindRouteGrid(comsearchpoint, x, y, x - dif + difx, y + dif, ref editdash, ref costdash, ref costinvert);
                        }

                    if (editdash == null) break;

                    this.routes = this.routecolles[editdash.Value.RouteIndex].Routes;
                    this.routecolles[editdash.Value.RouteIndex].Visited = true;
                    // The chosen result is rotated to end at the chosen object, or walked
                    // backwards with every object flipped, also ending at it.
                    if (!costinvert) CombineRoute(editdash.Value.ObjectIndex, false);
                    else CombineRouteInvert(editdash.Value.ObjectIndex, false);
                }

                // Closes the sequence: if the last end lies more than Dash_Tolerance from the
                // first start, a leading virtual line is stretched back to the end; otherwise a
                // new virtual line is appended.
                if (comroutes.Count() > 0)
                {
                    var first = comroutes.FirstOrDefault();
                    var last = comroutes.LastOrDefault();
                    PointF first_point = first.StartPoint;
                    PointF last_point = last.EndPoint;

                    if ((last_point - first_point).Length > this.ctx.Dash_Tolerance)
                    {
                        if (first.Object is ICADLine && ((ICADLine)first.Object).IsVirtual)
                        {
                            // An inverted line is walked from its EndPoint, so that is the field
                            // moved.
                            if (first.Invert) first.Object.EndPoint = last_point;
                            else first.Object.StartPoint = last_point;
                        }
                        else comroutes.Add(new CADRoutedObject(route, new CADLine()
                        {
                            StartPoint = last_point,
                            EndPoint = first_point,
                            IsVirtual = true,
                        }));
                    }
                }

                this.routes = this.comroutes;
            }
            else if (routecolles.Count() == 1) this.routes = this.routecolles[0].Routes;
            else return route;

            /// 9. 指定起点
            var startpoint = (ctx as CADRouteSortCtxAuto)?.StartPoint;
            if (startpoint != null)
            {
                int sel = -1;
                // Picks the virtual line cheapest to replace by a bridge from the start point: the
                // distance from the start point to its end minus its length.
                var min_startpoint = this.GetRouteDashMinimize(routed => (routed.EndPoint - startpoint.Value).Length - (routed.EndPoint - routed.StartPoint).Length, out sel);
                if (min_startpoint != null)
                {
                    // CombineRouteObject overwrites this non-inverted bridge's end with the start
                    // of the next object.
                    CADLine dashbridge = new CADLine();
                    dashbridge.StartPoint = startpoint.Value;
                    dashbridge.EndPoint = min_startpoint.StartPoint;
                    dashbridge.IsVirtual = true;
                    CADRoutedObject dashbridge_routed = new CADRoutedObject(route, dashbridge);
                    dashbridge_routed.Invert = false;
                    comroutes = new List<ICADRoutedObject>();
                    comroutes.Add(dashbridge_routed);

                    // The sequence resumes just after the chosen line and drops it, so the bridge
                    // takes its place.
                    CombineRoute(sel, true);
                    this.routes = this.comroutes;
                }
                else
                {
                    int selstart = -1;
                    // Without virtual lines, the object whose start lies nearest the start point
                    // begins the sequence.
                    var minstart = this.GetRouteMinimize(routed => (routed.StartPoint - startpoint.Value).Length, out selstart);
                    if (minstart != null)
                    {
                        CADLine dashbrige = new CADLine();
                        dashbrige.StartPoint = startpoint.Value;
                        dashbrige.EndPoint = minstart.StartPoint;
                        dashbrige.IsVirtual = true;
                        CADRoutedObject dashbridge_routed = new CADRoutedObject(route, dashbrige);
                        dashbridge_routed.Invert = false;
                        comroutes = new List<ICADRoutedObject>();
                        comroutes.Add(dashbridge_routed);

                        // Passing the index just before selstart makes the rotation begin at
                        // selstart. Example: 5 objects with selstart 0 give index 4, walking
                        // 0,1,2,3 then 4.
                        CombineRoute((selstart + this.routes.Count() - 1) % this.routes.Count(), false);
                        this.routes = this.comroutes;
                    }
                }
            }
            else
            {
                int sel = -1;
                // With no start point, the sequence is cut open at its longest virtual line, which
                // is dropped.
                var dashMinimize = GetRouteDashMaximize(routed => (routed.EndPoint - routed.StartPoint).Length, out sel);
                if (dashMinimize != null)
                {
                    comroutes = new List<ICADRoutedObject>();
                    CombineRoute(sel, true);
                    this.routes = this.comroutes;
                }
            }

            /// 10. 分组
            if (ctx is CADRouteSortCtxAuto)
            {
                // Auto: the sorted sequence replaces every item and part of the route, each object
                // loses its part, and the route is marked completed.
                route.IsObserveFrozen = true;
                route.Items.Clear();
                route.Parts.Clear();
                // The foreach casts each element to CADRoutedObject and throws
                // InvalidCastException for any other implementation.
                foreach (CADRoutedObject routedobj in this.routes)
                {
                    routedobj.Part = null;
                    route.Items.Add(routedobj);
                }
                route.IsObserveFrozen = false;
                route.Completed = true;
            }
            else
            {
                // Otherwise the sequence is appended as one new part starting at the current item
                // count, and the route stays incomplete.
                var part = new CADRoutePart(route, route.Items.Count(), this.routes.Count());
                route.IsObserveFrozen = true;
                route.Parts.Add(part);
                foreach (CADRoutedObject routedobj in this.routes)
                {
                    routedobj.Part = part;
                    route.Items.Add(routedobj);
                }
                route.IsObserveFrozen = false;
                route.Completed = false;
            }
            return route;
        }

        /// <summary>
        /// Links the vertices at an edge's two ends, creating them on first sight with IDs in
        /// creation order. A direction-locked edge goes into from's Outs and to's Ins. Any other
        /// edge becomes two half-edges, one per direction, in each end's IOs, linked through Alter
        /// so EulerRoute can mark both used at once.
        /// </summary>
        private void AddEdge(CADRouteEdgeMaybeInvert edge)
        {
            // Invert swaps which end acts as the start.
            var vfrom = !edge.Invert ? edge.Edge.StartPoint : edge.Edge.EndPoint;
            var vto = !edge.Invert ? edge.Edge.EndPoint : edge.Edge.StartPoint;

            CADRouteVertex from0 = null;
            CADRouteVertex to0 = null;
            if (!vertexs.TryGetValue(vfrom, out from0))
            {
                from0 = new CADRouteVertex(vertexs.Count(), vfrom);
                vertexs.Add(vfrom, from0);
            }

            if (!vertexs.TryGetValue(vto, out to0))
            {
                to0 = new CADRouteVertex(vertexs.Count(), vto);
                vertexs.Add(vto, to0);
            }

            edge.VertexTo = to0;

            if (!edge.Edge.LockDirection)
            {
                // edgealter is the same object as edge, because CADRouteEdgeMaybeInvert is a
                // class.
                var edgealter = edge;

                var alter = new CADRouteEdgeMaybeInvert();
                alter.Edge = edgealter.Edge;
                alter.Invert = !edgealter.Invert;
                alter.Visited = false;
                alter.VertexTo = from0;

                alter.Alter = edgealter;
                edgealter.Alter = alter;

                from0.IOs.Add(edgealter);
                to0.IOs.Add(alter);
            }
            else
            {
                from0.Outs.Add(edge);
                to0.Ins.Add(edge);
            }
        }

#region 点网格的构造 & 补奇数点

        /// <summary>
        /// Maps a point to a cell by its fraction of vertexbound. Example: X 0, width 320, 32
        /// cells: X 165 gives 16, and X 320 gives 32, clamped to 31.
        /// </summary>
        private bool GetGridPos(PointF p, out int x, out int y)
        {
            x = (int)((p.X - vertexbound.X) / vertexbound.Width * vertexgridsize);
            y = (int)((p.Y - vertexbound.Y) / vertexbound.Height * vertexgridsize);

            x = Math.Max(x, 0);
            x = Math.Min(x, vertexgridsize - 1);
            y = Math.Max(y, 0);
            y = Math.Min(y, vertexgridsize - 1);

            return true;
        }

        /// <summary>
        /// The same mapping onto routegrid over routebound, with 64 cells.
        /// </summary>
        private bool GetRouteGridPos(PointF p, out int x, out int y)
        {
            x = (int)((p.X - routebound.X) / routebound.Width * routegridsize);
            y = (int)((p.Y - routebound.Y) / routebound.Height * routegridsize);

            x = Math.Max(x, 0);
            x = Math.Min(x, routegridsize - 1);
            y = Math.Max(y, 0);
            y = Math.Min(y, routegridsize - 1);

            return true;
        }

        /// <summary>
        /// Links each vertex that still needs virtual lines with its nearest partners within
        /// dashmax. FindGrid gathers, from the vertex's cell and then rings outward, a
        /// nearest-first set whose DashNeed just covers the need. Lines are made in that order
        /// until the need is met.
        /// </summary>
        private void FixAllOdds(float dashmax)
        {
            float rectdenx = vertexbound.Width / vertexgridsize;
            float rectdeny = vertexbound.Height / vertexgridsize;

            for (int ix = 0; ix < vertexgridsize; ix++) for (int iy = 0; iy < vertexgridsize; iy++)
                {
                    var vertexcel = vertexgrid[ix, iy];
                    if (vertexcel == null) continue;
                    // Iterates a copy because satisfied vertices are removed from this cell during
                    // the loop.
                    foreach (var vertex in vertexcel.ToArray())
                    {
                        if (vertex.DashNeed < 0) throw new Exception(string.Format("连接点{0}不合法（DashNeed < 0）。", vertex.P));
                        if (vertex.DashNeed == 0) continue;

                        nearvertexs.Clear();
                        neardashneed = 0;
                        FindGrid(vertex, ix, iy, ix, iy, dashmax);

                        for (int dif = 1; dif < vertexgridsize; dif++)
                        {
                            // Stops when a ring starts beyond dashmax, or when enough need is
                            // collected and the farthest kept candidate is no farther than the
                            // ring's inner edge. Example: 10-unit cells put ring 3 at least 20
                            // away.
                            if (dif > 1 && (dif - 1) * Math.Min(rectdenx, rectdeny) > dashmax) break;
                            if (dif > 1 && neardashneed >= vertex.DashNeed)
                            {
                                var farpair = nearvertexs.LastOrDefault().Key;
                                if (farpair != null && farpair.Dist <= ((dif - 1) * Math.Min(vertexbound.Width, vertexbound.Height) / vertexgridsize)) break;
                            }

                            for (int i = 0; i < dif * 2; i++)
                            {
                                FindGrid(vertex, ix, iy, ix - dif, iy - dif + i, dashmax);
                                FindGrid(vertex, ix, iy, ix + dif, iy - dif + i + 1, dashmax);
                                FindGrid(vertex, ix, iy, ix - dif + i + 1, iy - dif, dashmax);
                                FindGrid(vertex, ix, iy, ix - dif + i, iy + dif, dashmax);
                            }
                        }

                        foreach (var pair in nearvertexs)
                        {
                            if (vertex.DashNeed == 0) break;

                            // Each pair gets as many lines as both ends can use. Example: needs of
                            // 3 and 1 give one line, leaving 2 and 0.
                            int mindash = Math.Min(pair.Key.V0.DashNeed, pair.Key.V1.DashNeed);
                            pair.Key.V0.DashNeed -= mindash;
                            pair.Key.V1.DashNeed -= mindash;
                            // A satisfied partner is unlinked from its grid cell through its
                            // stored node, so later searches skip it.
                            if (pair.Key.V1.DashNeed == 0) pair.Value.List.Remove(pair.Value);

                            // Each virtual line is undirected: a half-edge in each endpoint's IOs,
                            // linked through Alter, as AddEdge does for unlocked edges.
                            while (mindash-- > 0)
                            {
                                CADLine line = new CADLine()
                                {
                                    IsVirtual = true,
                                    StartPoint = pair.Key.V0.P,
                                    EndPoint = pair.Key.V1.P,
                                };
                                CADRoutePreviewObject routed = new CADRoutePreviewObject(line);
                                routed.LockDirection = false;
                                routed.Invert = false;
                                // Setting the preview lets step 5 treat the line like any other
                                // object.
                                line.RoutePreview = routed;

                                CADRouteEdgeMaybeInvert dashp0 = new CADRouteEdgeMaybeInvert();
                                dashp0.Edge = routed;
                                dashp0.Invert = false;
                                dashp0.Visited = false;
                                dashp0.VertexTo = pair.Key.V1;
                                pair.Key.V0.IOs.Add(dashp0);

                                CADRouteEdgeMaybeInvert dashp1 = new CADRouteEdgeMaybeInvert();
                                dashp1.Edge = routed;
                                dashp1.Invert = true;
                                dashp1.Visited = false;
                                dashp1.VertexTo = pair.Key.V0;
                                pair.Key.V1.IOs.Add(dashp1);

                                dashp0.Alter = dashp1;
                                dashp1.Alter = dashp0;
                            }
                        }

                        // A satisfied vertex leaves its cell. One still short keeps its remaining
                        // DashNeed for the next, wider pass.
                        if (vertex.DashNeed == 0) vertexcel.Remove(vertex);
                    }
                }
        }

        /// <summary>
        /// Adds the vertices of cell (x, y) that lie within dashmax of vertex0 as candidates. It
        /// then trims the farthest while the rest still cover vertex0's DashNeed; out-of-range and
        /// empty cells are ignored.
        /// </summary>
        private void FindGrid(CADRouteVertex vertex0, int x0, int y0, int x, int y, float dashmax)
        {
            if (x < 0) return;
            if (y < 0) return;
            if (x >= vertexgridsize) return;
            if (y >= vertexgridsize) return;

            var vertexcel = this.vertexgrid[x, y];
            if (vertexcel == null) return;
            if (vertexcel.Count() == 0) return;

            // For a diagonal cell, the nearest possible point is the corner facing vertex0. The
            // cell is skipped when that corner is beyond dashmax or, once enough need is
            // collected, no nearer than the farthest kept candidate; same-row and same-column
            // cells are always scanned.
            if (x0 != x && y0 != y)
            {
                PointF from = vertex0.P;
                PointF to = from;

                if (x < x0) to.X = vertexbound.X + vertexbound.Width * (x + 1) / vertexgridsize;
                if (x > x0) to.X = vertexbound.X + vertexbound.Width * x / vertexgridsize;
                if (y < y0) to.Y = vertexbound.Y + vertexbound.Height * (y + 1) / vertexgridsize;
                if (y > y0) to.Y = vertexbound.Y + vertexbound.Height * y / vertexgridsize;
                var vbet = to - from;
                if (vbet.Length > dashmax) return;

                if (neardashneed >= vertex0.DashNeed)
                {
                    var firstpair = nearvertexs.LastOrDefault().Key;
                    if (firstpair != null && firstpair.Dist <= (to - from).Length) return;
                }
            }

            for (var node = vertexcel.First; node != null; node = node.Next)
            {
                var vertex = node.Value;
                var vertexpair = new CADRouteVertexPair();
                if (vertex == vertex0) continue;

                vertexpair.V0 = vertex0;
                vertexpair.V1 = vertex;
                vertexpair.Dist = (vertex.P - vertex0.P).Length;

                // The scan of this cell stops at the first vertex beyond dashmax.
                if (vertexpair.Dist > dashmax) break;

                nearvertexs.Add(vertexpair, node);
                neardashneed += vertex.DashNeed;
            }

            // Example: vertex0 needs 1, with candidates at 2 and 5 needing 1 each; the one at 5 is
            // dropped because the other still covers the need.
            while (nearvertexs.Count() > 0)
            {
                var lastpair = nearvertexs.LastOrDefault();
                var vertexpair = lastpair.Key;

                if (neardashneed - vertexpair.V1.DashNeed < vertex0.DashNeed) break;

                neardashneed -= vertexpair.V1.DashNeed;
                nearvertexs.Remove(vertexpair);
            }
        }

        /// <summary>
        /// Scans route grid cell (x, y) for the nearest end point of an unvisited result from
        /// dashfrom, updating the best through the ref arguments. Points found here are always
        /// taken as not inverted.
        /// </summary>
        private void FindRouteGrid(PointF dashfrom, int x0, int y0, int x, int y, ref CADRoutePoint? dashto, ref float dashcost, ref bool toinvert)
        {
            if (x < 0) return;
            if (y < 0) return;
            if (x >= routegridsize) return;
            if (y >= routegridsize) return;

            if (routegrid[x, y] == null) return;
            int dx = x - x0;
            int dy = y - y0;
            float rectdensityx = routebound.Width / routegridsize;
            float rectdensityy = routebound.Height / routegridsize;

            // A cell other than the centre is skipped when its whole-cell offset alone already
            // reaches the best score.
            if (dashto != null && (dx != 0 || dy != 0)
                && dashcost <= Math.Sqrt(dx * dx * rectdensityx * rectdensityx + dy * dy * rectdensityy * rectdensityy)) return;

            // Same row or column: every point is compared. Diagonal cells: only each result's
            // point nearest the corner picked by the signs of dx and dy.
            if (dx == 0 || dy == 0)
            {
                foreach (var cel in routegrid[x, y].List)
                {
                    if (this.routecolles[cel.RouteIndex].Visited) continue;
                    float dist = (cel.GetPoint(this) - dashfrom).Length;
                    if (dashto == null || dist < dashcost)
                    {
                        dashto = cel;
                        dashcost = dist;
                        toinvert = false;
                    }
                }
            }
            else
            {
                SortedDictionary<int, CADRoutePoint> corners = null;
                if (dx < 0)
                {
                    if (dy < 0) corners = routegrid[x, y].P11s;
                    else corners = routegrid[x, y].P10s;
                }
                else
                {
                    if (dy < 0) corners = routegrid[x, y].P01s;
                    else corners = routegrid[x, y].P00s;
                }

                foreach (var cor in corners.Values)
                {
                    if (this.routecolles[cor.RouteIndex].Visited) continue;
                    float dist = (cor.GetPoint(this) - dashfrom).Length;
                    if (dashto == null || dist < dashcost)
                    {
                        dashto = cor;
                        dashcost = dist;
                        toinvert = false;
                    }
                }
            }
        }
#endregion

#region 生成曲线 | Hierholzer 算法


        /// <summary>
        /// Iterative Hierholzer walk. It follows an unvisited outgoing edge while one exists,
        /// preferring Outs over IOs; a vertex with none left is popped and the edge that led to it
        /// recorded. Records come out last to first, hence the Reverse. Scan indices persist on
        /// each vertex, so no adjacency entry is examined twice across calls.
        /// </summary>
        private void EulerRoute(CADRouteVertex vertex)
        {
            Stack<Tuple<CADRouteVertex, CADRouteEdgeMaybeInvert>> vqueue = new Stack<Tuple<CADRouteVertex, CADRouteEdgeMaybeInvert>>();
            // The start entry has no incoming edge, so nothing is recorded when it is popped.
            vqueue.Push(Tuple.Create(vertex, (CADRouteEdgeMaybeInvert)null));
            eulerroutes.Clear();
            while (vqueue.Count() > 0)
            {
                bool isvisitedall = true;
                var p = vqueue.Peek();
                vertex = p.Item1;

                while (vertex.Outs_Index < vertex.Outs.Count())
                {
                    var nextedge = vertex.Outs[vertex.Outs_Index++];
                    if (!nextedge.Visited)
                    {
                        nextedge.Visited = true;
                        vqueue.Push(Tuple.Create(nextedge.VertexTo, nextedge));
                        isvisitedall = false;
                        break;
                    }
                }

                // Undirected edges are tried only when no directed edge was taken in this round.
                while (isvisitedall && vertex.IOs_Index < vertex.IOs.Count())
                {
                    var nextedge = vertex.IOs[vertex.IOs_Index++];
                    if (!nextedge.Visited)
                    {
                        nextedge.Visited = true;
                        // Marking Alter uses up the reverse direction too, so an undirected edge
                        // is walked once.
                        nextedge.Alter.Visited = true;
                        vqueue.Push(Tuple.Create(nextedge.VertexTo, nextedge));
                        isvisitedall = false;
                        break;
                    }
                }

                if (isvisitedall)
                {
                    var eulerroute = p.Item2;
                    if (eulerroute != null) this.eulerroutes.Add(eulerroute);

                    vqueue.Pop();
                }
            }

            this.eulerroutes.Reverse();
        }

#endregion

#region 小工具

        /// <summary>
        /// True only for a virtual line of length at most Dash_Tolerance.
        /// </summary>
        private bool IsDashlineBelowTolerance(ICADRoutedObject obj)
        {
            if (!(obj.Object is ICADLine)) return false;

            var line = (ICADLine)obj.Object;
            if (!line.IsVirtual) return false;
            if (line.Length > ctx.Dash_Tolerance) return false;

            return true;
        }

        /// <summary>
        /// Returns the virtual line in routes with the smallest getter value and its index, or null
        /// with -1 when there is none. Non-virtual objects are skipped and ties keep the first.
        /// </summary>
        private ICADRoutedObject GetRouteDashMinimize(Func<ICADRoutedObject, float> getter, out int optidx)
        {
            float optval = 0;
            ICADRoutedObject optsel = null;
            optidx = -1;
            for (int i = 0; i < this.routes.Count(); i++)
            {
                var routed = this.routes[i];
                if ((routed.Object as ICADLine)?.IsVirtual != true) continue;
                float val = getter(routed);

                if (optsel == null || val < optval)
                {
                    optsel = routed;
                    optval = val;
                    optidx = i;
                }
            }

            return optsel;
        }

        /// <summary>
        /// Same over every object in routes; returns null with -1 only when routes is empty.
        /// </summary>
        private ICADRoutedObject GetRouteMinimize(Func<ICADRoutedObject, float> getter, out int optidx)
        {
            float optval = 0;
            ICADRoutedObject optsel = null;
            optidx = -1;
            for (int i = 0; i < this.routes.Count(); i++)
            {
                var routed = this.routes[i];
                float val = getter(routed);

                if (optsel == null || val < optval)
                {
                    optsel = routed;
                    optval = val;
                    optidx = i;
                }
            }

            return optsel;
        }

        /// <summary>
        /// Maximizes by minimizing the negated value.
        /// </summary>
        private ICADRoutedObject GetRouteDashMaximize(Func<ICADRoutedObject, float> getter, out int optidx) =>
            GetRouteDashMinimize(_obj => -getter(_obj), out optidx);

        private ICADRoutedObject GetRouteMaximize(Func<ICADRoutedObject, float> getter, out int optidx) =>
            GetRouteMinimize(_obj => -getter(_obj), out optidx);

        /// <summary>
        /// Appends routes to comroutes as a rotation starting after bridgeindex and ending with it,
        /// unless bridgeremove drops it. Example: 5 objects, bridgeindex 2: 3,4,0,1 then 2.
        /// </summary>
        private void CombineRoute(int bridgeindex, bool bridgeremove)
        {
            for (int i = bridgeindex + 1; i < this.routes.Count(); i++) CombineRouteObject(this.routes[i]);
            for (int i = 0; i < bridgeindex; i++) CombineRouteObject(this.routes[i]);
            if (!bridgeremove) CombineRouteObject(this.routes[bridgeindex]);

        }

        /// <summary>
        /// Reversed rotation with each object's Invert flipped in place. Example: 5 objects,
        /// bridgeindex 2: 1,0,4,3 then 2.
        /// </summary>
        private void CombineRouteInvert(int bridgeindex, bool bridgeremove)
        {
            for (int i = bridgeindex - 1; i >= 0; i--) CombineRouteObjectInvert(this.routes[i]);
            for (int i = this.routes.Count() - 1; i > bridgeindex; i--) CombineRouteObjectInvert(this.routes[i]);
            if (!bridgeremove) CombineRouteObjectInvert(this.routes[bridgeindex]);
        }

        /// <summary>
        /// Appends obj after making the join with the previous object continuous. Two adjacent
        /// virtual lines merge into the earlier one, whose walked end moves to obj's end, and obj
        /// is not added. A virtual line next to a solid object is stretched to meet it. Between two
        /// solid objects a virtual line is inserted only when the gap exceeds Dash_Tolerance.
        /// </summary>
        private void CombineRouteObject(ICADRoutedObject obj)
        {
            var comlast = this.comroutes.LastOrDefault();
            if (comlast != null)
            {
                /// 合并两段虚线
                if (comlast.Object is ICADLine && obj.Object is ICADLine && ((ICADLine)comlast.Object).IsVirtual && ((ICADLine)obj.Object).IsVirtual)
                {
                    // For an inverted line the walked end is its StartPoint.
                    if (comlast.Invert) comlast.Object.StartPoint = obj.EndPoint;
                    else comlast.Object.EndPoint = obj.EndPoint;
                    return;
                }
                /// 连接前一段 && 后一段
                /// 虚线 -> 实线
                else if (comlast.Object is ICADLine && ((ICADLine)comlast.Object).IsVirtual)
                {
                    if (comlast.Invert) comlast.Object.StartPoint = obj.StartPoint;
                    else comlast.Object.EndPoint = obj.StartPoint;
                }
                /// 实线 -> 虚线
                else if (obj.Object is ICADLine && ((ICADLine)obj.Object).IsVirtual)
                {
                    if (obj.Invert) obj.Object.EndPoint = comlast.EndPoint;
                    else obj.Object.StartPoint = comlast.EndPoint;
                }
                /// 实线 -> 实线
                else if ((obj.StartPoint - comlast.EndPoint).Length > this.ctx.Dash_Tolerance)
                {
                    CADLine dashline = new CADLine();
                    dashline.StartPoint = comlast.EndPoint;
                    dashline.EndPoint = obj.StartPoint;
                    dashline.IsVirtual = true;
                    CADRoutedObject routed = new CADRoutedObject(handlingroute, dashline);
                    routed.Invert = false;
                    this.comroutes.Add(routed);
                }
            }
            this.comroutes.Add(obj);
        }

        private void CombineRouteObjectInvert(ICADRoutedObject obj)
        {
            // Flips the stored direction permanently before appending.
            obj.Invert = !obj.Invert;
            CombineRouteObject(obj);
        }

#endregion

#region 数据结构声明

        /// 在是否允许取反条件下的边声明 | 构造连通图的中间量
        private class CADRouteEdgeMaybeInvert : IDisposable
        {
            /// <summary>
            /// Vertex reached by following this half-edge.
            /// </summary>
            public CADRouteVertex VertexTo;
            /// <summary>
            /// The opposite-direction half-edge of the same undirected edge; stays null for
            /// direction-locked edges.
            /// </summary>
            public CADRouteEdgeMaybeInvert Alter;

            public ICADRouteEdge Edge;
            /// <summary>
            /// When set, the edge is walked from its EndPoint to its StartPoint.
            /// </summary>
            public bool Invert;
            public bool Visited;

            public void Dispose()
            {
                VertexTo = null;
                Alter = null;
                Edge = null;
            }
        }

        /// 连通图的顶点
        private class CADRouteVertex : IDisposable
        {
            /// <summary>
            /// Creation order from AddEdge; CADRouteVertexPair uses it to order pairs at equal
            /// distance.
            /// </summary>
            private int id;
            private PointF p;
            private List<CADRouteEdgeMaybeInvert> ins, outs, ios;
            /// <summary>
            /// Next entries of Outs and IOs for EulerRoute to examine.
            /// </summary>
            private int outs_index, ios_index;
            /// <summary>
            /// Virtual lines still to be attached here; see step 2.1.
            /// </summary>
            private int dashneed;

            public CADRouteVertex(int _id, PointF _p)
            {
                this.id = _id;
                this.p = _p;
                this.ins = new List<CADRouteEdgeMaybeInvert>();
                this.outs = new List<CADRouteEdgeMaybeInvert>();
                this.ios = new List<CADRouteEdgeMaybeInvert>();
                this.dashneed = 0;
            }

            public void Dispose()
            {
                ins?.Dispose();
                ins?.Clear();
                outs?.Dispose();
                outs?.Clear();
                ios?.Dispose();
                ios?.Clear();
            }

            public int ID => this.id;
            public PointF P => this.p;
            public List<CADRouteEdgeMaybeInvert> Ins => this.ins;
            public List<CADRouteEdgeMaybeInvert> Outs => this.outs;
            public List<CADRouteEdgeMaybeInvert> IOs => this.ios;
            public int Outs_Index { get => this.outs_index; set => this.outs_index = value; }
            public int IOs_Index { get => this.ios_index; set => this.ios_index = value; }
            public int DashNeed { get => this.dashneed; set => this.dashneed = value; }
        }

        /// 有序顶点对声明
        private class CADRouteVertexPair : IComparable<CADRouteVertexPair>, IDisposable
        {
            public CADRouteVertex V0;
            public CADRouteVertex V1;
            public float Dist;

            public void Dispose()
            {
                V0 = null;
                V1 = null;
            }

            /// <summary>
            /// Orders by distance, then by the V1 and V0 IDs. A SortedDictionary thus keeps
            /// candidates nearest first, its last entry is the farthest, and pairs at equal
            /// distance stay distinct.
            /// </summary>
            public int CompareTo(CADRouteVertexPair other)
            {
                int comp = 0;
                if ((comp = Dist.CompareTo(other.Dist)) != 0) return comp;
                if ((comp = V1.ID.CompareTo(other.V1.ID)) != 0) return comp;
                if ((comp = V0.ID.CompareTo(other.V0.ID)) != 0) return comp;
                return 0;
            }
        }

        /// 预览路径顶点 | 定位网格
        private struct CADRoutePoint
        {
            /// <summary>
            /// Refers to an object by its result index and its position in that result's list.
            /// </summary>
            public int RouteIndex, ObjectIndex;

            /// <summary>
            /// Reads the current EndPoint, so it follows later changes to the object.
            /// </summary>
            public PointF GetPoint(CADRouteAutoSorter sorter) => sorter.routecolles[RouteIndex].Routes[ObjectIndex].EndPoint;
        }

        /// <summary>
        /// List holds every point in the cell. P00s, P01s, P10s and P11s keep, per result index,
        /// the point nearest the TopLeft, BottomLeft, TopRight and BottomRight corner.
        /// </summary>
        private class CADRouteGridCell
        {
            public readonly LinkedList<CADRoutePoint> List = new LinkedList<CADRoutePoint>();
            public readonly SortedDictionary<int, CADRoutePoint> P00s = new SortedDictionary<int, CADRoutePoint>();
            public readonly SortedDictionary<int, CADRoutePoint> P10s = new SortedDictionary<int, CADRoutePoint>();
            public readonly SortedDictionary<int, CADRoutePoint> P01s = new SortedDictionary<int, CADRoutePoint>();
            public readonly SortedDictionary<int, CADRoutePoint> P11s = new SortedDictionary<int, CADRoutePoint>();

            /// <summary>
            /// Derives the cell rectangle from routebound and fills the four corner maps from List;
            /// on equal distance the earlier point is kept.
            /// </summary>
            public void FindCornerPoints(CADRouteAutoSorter sorter, int ix, int iy)
            {
                int gridsz = sorter.routegridsize;
                RectF cellrect = sorter.routebound;
                RectF cornerrect = new RectF(
                    cellrect.X + cellrect.Width * ix / gridsz,
                    cellrect.Y + cellrect.Height * iy / gridsz,
                    cellrect.Width / gridsz,
                    cellrect.Height / gridsz);

                foreach (var p in List)
                {
                    var v = p.GetPoint(sorter);

                    if (P00s.TryGetValue(p.RouteIndex, out CADRoutePoint p00))
                    {
                        var v00 = p00.GetPoint(sorter);
                        if ((v - cornerrect.TopLeft).Length < (v00 - cornerrect.TopLeft).Length) P00s[p.RouteIndex] = p;
                    }
                    else P00s.Add(p.RouteIndex, p);

                    if (P01s.TryGetValue(p.RouteIndex, out CADRoutePoint p01))
                    {
                        var v01 = p01.GetPoint(sorter);
                        if ((v - cornerrect.BottomLeft).Length < (v01 - cornerrect.BottomLeft).Length) P01s[p.RouteIndex] = p;
                    }
                    else P01s.Add(p.RouteIndex, p);

                    if (P10s.TryGetValue(p.RouteIndex, out CADRoutePoint p10))
                    {
                        var v10 = p10.GetPoint(sorter);
                        if ((v - cornerrect.TopRight).Length < (v10 - cornerrect.TopRight).Length) P10s[p.RouteIndex] = p;
                    }
                    else P10s.Add(p.RouteIndex, p);

                    if (P11s.TryGetValue(p.RouteIndex, out CADRoutePoint p11))
                    {
                        var v11 = p11.GetPoint(sorter);
                        if ((v - cornerrect.BottomRight).Length < (v11 - cornerrect.BottomRight).Length) P11s[p.RouteIndex] = p;
                    }
                    else P11s.Add(p.RouteIndex, p);
                }
            }
        }

        /// <summary>
        /// One Euler trail as routed objects, plus whether it may be reversed and whether it is
        /// already merged.
        /// </summary>
        private class CADRouteLocalResult
        {
            private List<ICADRoutedObject> routes;
            private bool allowinvert;
            private bool visited;

            public CADRouteLocalResult(List<ICADRoutedObject> _routes)
            {
                this.routes = _routes;
                // Reversal is allowed only when no object's preview is direction-locked.
                this.allowinvert = routes.FirstOrDefault(_routed => _routed.Object?.RoutePreview?.LockDirection == true) == null;
                this.visited = false;
            }

            public List<ICADRoutedObject> Routes { get => routes; }
            public bool AllowInvert { get => allowinvert; set => allowinvert = value; }
            public bool Visited { get => visited; set => visited = true; }
        }

#endregion
    }
}
