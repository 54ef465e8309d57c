/*
 * Keeps a function block diagram on a sparse grid of cells and finds wire paths across it. Each
 * cell has a horizontal and a vertical slot that holds a reference to the object covering it.
 * Cells live in BlockSize-square GXW3FbdProgramBlock chunks: GetBlock creates a chunk on its first
 * write, while TryBlock only looks one up. Add and Remove write or clear an object's occupied
 * points through SetU and SetV, which also grow or shrink Width and Height and raise
 * PropertyChanged. Route runs a breadth-first search over the cells and stores the result as
 * alternating segment lengths, and the context methods match route ends to the non-route objects
 * they touch.
 */
namespace Draverio.View.GXWorks3.FBDs.Core
{
    using Draverio.View.GXWorks3.FBDs.Core.Objects;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// FBD言語のコア部分
    /// </summary>
    public class GXW3FbdCore : INotifyPropertyChanged
    {
        /// <summary>
        /// 一行あたりのブロック数
        /// </summary>
        public static int BlockStride = 16;

        /// <summary>
        /// 開始時の横の長さ
        /// </summary>
        public static int MinWidth = 64;

        /// <summary>
        /// 開始時の縦の長さ
        /// </summary>
        public static int MinHeight = 64;

        /// <summary>
        /// Sparse, row-major list of chunks: the chunk for chunk column bx and chunk row by sits at
        /// by * BlockStride + bx, so BlockStride bounds the number of chunk columns. Entries stay
        /// null until GetBlock fills them, and the list only ever grows.
        /// </summary>
        private List<GXW3FbdProgramBlock> blocks = new List<GXW3FbdProgramBlock>();

        #region Private Value

        /// <summary>
        /// Starts at MinWidth; SetU and SetV raise it when something is placed near the right edge,
        /// and ResizeWidth lowers it again but not below MinWidth.
        /// </summary>
        private int width = MinWidth;
        private int height = MinHeight;

        #endregion

        #region Various Property

        /// <summary>
        /// 入力欄の値
        /// </summary>
        public GXW3FbdObject this[int x, int y]
        {
            // The indexer reads and writes only the horizontal slot; vertical slots need GetV and
            // SetV.
            get => GetU(x, y);
            set => SetU(x, y, value);
        }

        /// <summary>
        /// 横幅
        /// </summary>
        public int Width
        {
            get => width;
            protected set
            {
                // Skipping equal values keeps PropertyChanged from firing on placements that leave
                // the extent as it was.
                if (width == value) return;
                width = value;
                IvProp("Width");
            }
        }

        /// <summary>
        /// 縦幅
        /// </summary>
        public int Height
        {
            get => height;
            protected set
            {
                if (height == value) return;
                height = value;
                IvProp("Height");
            }
        }

        #endregion

        #region General Method

        /// <summary>
        /// ブロックを得ます
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public GXW3FbdProgramBlock TryBlock(int x, int y)
        {
            // The chunk column nx and list index ny are computed before the sign checks, and C#
            // integer division truncates toward zero, so x = -1 gives nx = 0 and only the checks
            // below reject negatives. Example with BlockSize 256 and BlockStride 16: (300, 520)
            // gives nx = 1 and ny = 2 * 16 + 1 = 33.
            var nx = x / GXW3FbdProgramBlock.BlockSize;
            var ny = y / GXW3FbdProgramBlock.BlockSize * BlockStride + nx;
            if (x < 0) return null;
            if (y < 0) return null;
            if (nx >= BlockStride) return null;
            // A chunk past the end of the list is reported as absent without growing the list, so
            // reads never allocate.
            if (ny >= blocks.Count()) return null;
            return blocks[ny];
        }

        /// <summary>
        /// ブロックを作成します
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public GXW3FbdProgramBlock GetBlock(int x, int y)
        {
            var nx = x / GXW3FbdProgramBlock.BlockSize;
            var ny = y / GXW3FbdProgramBlock.BlockSize * BlockStride + nx;
            if (x < 0) return null;
            if (y < 0) return null;
            if (nx >= BlockStride) return null;
            while (ny >= blocks.Count()) blocks.Add(null);
            if (blocks[ny] == null)
                blocks[ny] = new GXW3FbdProgramBlock();
            return blocks[ny];
        }

        /// <summary>
        /// 縦棒を得る
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public GXW3FbdObject GetV(int x, int y)
        {
            // Coordinates within the chunk; for negative input the remainder is negative too, but
            // TryBlock returns null first, so it is never used.
            var lx = x % GXW3FbdProgramBlock.BlockSize;
            var ly = y % GXW3FbdProgramBlock.BlockSize;
            var block = TryBlock(x, y);
            return block?.GetV(lx, ly);
        }

        /// <summary>
        /// 横棒を得る
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public GXW3FbdObject GetU(int x, int y)
        {
            var lx = x % GXW3FbdProgramBlock.BlockSize;
            var ly = y % GXW3FbdProgramBlock.BlockSize;
            var block = TryBlock(x, y);
            return block?.GetU(lx, ly);
        }

        /// <summary>
        /// 縦棒を置く
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="obj"></param>
        public void SetV(int x, int y, GXW3FbdObject obj)
        {
            var lx = x % GXW3FbdProgramBlock.BlockSize;
            var ly = y % GXW3FbdProgramBlock.BlockSize;
            // Clearing only looks a chunk up, so erasing a cell in an area never written allocates
            // nothing and simply returns.
            var block = obj == null ? TryBlock(x, y) : GetBlock(x, y);
            if (block == null) return;
            block.SetV(lx, ly, obj);
            if (obj != null)
            {
                // Growth keeps the extent one column past the placed cell's neighbour: placing at
                // x = 70 on a width of 64 sets Width to 72, and placing at x = 63 sets it to 65.
                if (x + 1 >= Width)
                    Width = x + 2;
                if (y + 1 >= Height)
                    Height = y + 2;
            }
            else
            {
                // A rescan runs only when the cleared cell sits at Width - 2 or Height - 2, the
                // position a placement at the edge leaves; clearing any other cell leaves the
                // extent unchanged.
                if (x + 1 == Width - 1)
                    ResizeWidth();
                if (y + 1 == Height - 1)
                    ResizeHeight();
            }
        }

        /// <summary>
        /// 横棒を置く
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="obj"></param>
        public void SetU(int x, int y, GXW3FbdObject obj)
        {
            var lx = x % GXW3FbdProgramBlock.BlockSize;
            var ly = y % GXW3FbdProgramBlock.BlockSize;
            var block = obj == null ? TryBlock(x, y) : GetBlock(x, y);
            if (block == null) return;
            // Same growth and shrink rules as SetV, applied after the horizontal slot is written.
            block.SetU(lx, ly, obj);
            if (obj != null)
            {
                if (x + 1 >= Width)
                    Width = x + 2;
                if (y + 1 >= Height)
                    Height = y + 2;
            }
            else
            {
                if (x + 1 == Width - 1)
                    ResizeWidth();
                if (y + 1 == Height - 1)
                    ResizeHeight();
            }
        }

        /// <summary>
        /// 図般を追加します。
        /// </summary>
        /// <param name="obj"></param>
        public void Add(GXW3FbdObject obj)
        {
            // Writes the same object reference into every occupied point and replaces whatever
            // those slots held, so overlaps are not detected here.
            foreach (var pos in obj.GetOccupiedPoints())
                if (pos.IsVertical)
                    SetV(pos.X, pos.Y, obj);
                else
                    SetU(pos.X, pos.Y, obj);
        }

        /// <summary>
        /// 図般を削除します。
        /// </summary>
        /// <param name="obj"></param>
        public void Remove(GXW3FbdObject obj)
        {
            // Clears the points the object reports now; for rectangle objects these come from the
            // current X, Y, Width and Height, so Remove must run before the object is moved or
            // resized, or the old cells keep pointing at it.
            foreach (var pos in obj.GetOccupiedPoints())
                if (pos.IsVertical)
                    SetV(pos.X, pos.Y, null);
                else
                    SetU(pos.X, pos.Y, null);
        }

        /// <summary>
        /// 横幅を調整します。
        /// </summary>
        public void ResizeWidth()
        {
            // Chunk counts rounded up: Width 300 with BlockSize 256 gives (300 + 255) / 256 = 2
            // chunk columns.
            var pbw = (Width + GXW3FbdProgramBlock.BlockSize - 1) / GXW3FbdProgramBlock.BlockSize;
            var pbh = (Height + GXW3FbdProgramBlock.BlockSize - 1) / GXW3FbdProgramBlock.BlockSize;
            // Chunk columns are scanned from the right; the first column that holds any occupied
            // slot decides the new width, and the method returns.
            for (int pbx = pbw - 1; pbx >= 0; pbx--)
            {
                int _resize = -1;
                for (int pby = 0; pby < pbh; pby++)
                {
                    var block = TryBlock(pbx * GXW3FbdProgramBlock.BlockSize, pby * GXW3FbdProgramBlock.BlockSize);
                    bool isending = false;
                    // Missing chunks and chunks with a Count of zero are skipped without scanning
                    // their cells.
                    if (block == null || block.Count <= 0) continue;
                    // Inside a chunk the local columns run right to left, and the first occupied
                    // slot in either array gives that chunk's rightmost used column; _resize keeps
                    // the largest over all chunk rows.
                    for (int gdx = GXW3FbdProgramBlock.BlockSize - 1; gdx >= 0; gdx--)
                    {
                        for (int gdy = 0; gdy < GXW3FbdProgramBlock.BlockSize; gdy++)
                        {
                            var ou = block.GetU(gdx, gdy);
                            var ov = block.GetV(gdx, gdy);
                            if (ou != null) isending = true;
                            if (ov != null) isending = true;
                            if (isending) break;
                        }
                        if (isending)
                        {
                            _resize = Math.Max(_resize, gdx);
                            break;
                        }
                    }
                }
                if (_resize >= 0)
                {
                    // The new width is one past the rightmost occupied column, floored at
                    // MinWidth: a hit at local column 10 in chunk column 1 gives 256 + 10 + 1 =
                    // 267.
                    Width = Math.Max(MinWidth, pbx * GXW3FbdProgramBlock.BlockSize + _resize + 1);
                    return;
                }
            }
            // Reached when no occupied cell is found.
            Width = MinWidth;
            return;
        }

        /// <summary>
        /// 縦幅を調整します。
        /// </summary>
        public void ResizeHeight()
        {
            // Mirrors ResizeWidth with the axes swapped: chunk rows are scanned from the bottom,
            // and in the inner loops gdx is the local row and gdy the column, which is why GetU
            // and GetV take (gdy, gdx).
            var pbw = (Width + GXW3FbdProgramBlock.BlockSize - 1) / GXW3FbdProgramBlock.BlockSize;
            var pbh = (Height + GXW3FbdProgramBlock.BlockSize - 1) / GXW3FbdProgramBlock.BlockSize;
            for (int pby = pbh - 1; pby >= 0; pby--)
            {
                int resize = -1;
                for (int pbx = 0; pbx < pbw; pbx++)
                {
                    var block = TryBlock(pbx * GXW3FbdProgramBlock.BlockSize, pby * GXW3FbdProgramBlock.BlockSize);
                    bool isending = false;
                    if (block == null || block.Count <= 0) continue;
                    for (int gdx = GXW3FbdProgramBlock.BlockSize - 1; gdx >= 0; gdx--)
                    {
                        for (int gdy = 0; gdy < GXW3FbdProgramBlock.BlockSize; gdy++)
                        {
                            var ou = block.GetU(gdy, gdx);
                            var ov = block.GetV(gdy, gdx);
                            if (ou != null) isending = true;
                            if (ov != null) isending = true;
                            if (isending) break;
                        }
                        if (isending)
                        {
                            resize = Math.Max(resize, gdx);
                            break;
                        }
                    }
                }
                if (resize >= 0)
                {
                    // Example: a hit at local row 5 in chunk row 0 gives max(MinHeight, 6), so
                    // with MinHeight 64 the height drops back to 64.
                    Height = Math.Max(MinHeight, pby * GXW3FbdProgramBlock.BlockSize + resize + 1);
                    return;
                }
            }
            // No occupied slot was found in any chunk within the current extent.
            Height = MinHeight;
            return;
        }

        /// <summary>
        /// 内容を配線します。
        /// </summary>
        /// <param name="route"></param>
        public void Route(GXW3FbdRoute route)
        {
            Draverio.Common.App.MC.CreateTick();
            // Breadth-first search, so when the target is first enqueued it lies on a path with
            // the fewest unit steps the movement rules allow.
            var point_queue = new Queue<long>();
            // Maps each reached point to the step that reached it: 0 for the start, 1 for up (y -
            // 1), 2 for down, 3 for left and 4 for right. The backtrack below reads these codes.
            var visited_points = new Dictionary<long, byte>();
            var x0 = route.X0;
            var y0 = route.Y0;
            // Points are packed as y in the upper 32 bits plus x in the lower: for (5, 3) the key
            // is 3 * 2^32 + 5 = 12884901893, and casting back to int recovers x. This relies on x
            // being non-negative.
            var key0 = (((long)y0) << 32) + x0;
            // Search coordinates run up to one past the larger of the current extent and both
            // endpoints, so paths can pass just outside the drawn content.
            var xlimit = Math.Max(Width, Math.Max(route.X0, route.X1)) + 2;
            var ylimit = Math.Max(Height, Math.Max(route.Y0, route.Y1)) + 2;
            point_queue.Enqueue(key0);
            visited_points.Add(key0, 0);
            while (point_queue.Count() > 0)
            {
                var key = point_queue.Dequeue();
                var x = (int)(key);
                var y = (int)(key >> 32);
                x0 = x;
                y0 = y;
                // An upward step is allowed when no vertical object sits at (x, y - 1) and the
                // four horizontal cells at columns x and x + 1 on both rows are empty or routes,
                // so vertical wires may cross other wires but not blocks.
                if (y > 0 && GetV(x, y - 1) == null)
                {
                    if ((GetU(x, y)?.IsRoute() ?? true) &&
                        (GetU(x, y - 1)?.IsRoute() ?? true) &&
                        (GetU(x + 1, y)?.IsRoute() ?? true) &&
                        (GetU(x + 1, y - 1)?.IsRoute() ?? true))
                    {
                        var subkey = (((long)(y - 1)) << 32) + x;
                        if (!visited_points.ContainsKey(subkey))
                        {
                            point_queue.Enqueue(subkey);
                            visited_points.Add(subkey, 1);
                            // This break leaves the whole while loop as soon as the target is
                            // recorded, so the rest of the queue is never expanded.
                            if (x == route.X1 && y - 1 == route.Y1) break;
                        }
                    }
                }
                // A downward step checks the vertical slot at (x, y) itself and the horizontal
                // cells on rows y and y + 1.
                if (y + 1 < ylimit && GetV(x, y) == null)
                {
                    if ((GetU(x, y)?.IsRoute() ?? true) &&
                        (GetU(x, y + 1)?.IsRoute() ?? true) &&
                        (GetU(x + 1, y)?.IsRoute() ?? true) &&
                        (GetU(x + 1, y + 1)?.IsRoute() ?? true))
                    {
                        var subkey = (((long)(y + 1)) << 32) + x;
                        if (!visited_points.ContainsKey(subkey))
                        {
                            point_queue.Enqueue(subkey);
                            visited_points.Add(subkey, 2);
                            if (x == route.X1 && y + 1 == route.Y1) break;
                        }
                    }
                }
                // A horizontal step only needs the horizontal cell in the destination column to be
                // empty; unlike vertical steps, an existing route there also blocks the move.
                if (x > 0 && GetU(x - 1, y) == null)
                {
                    var subkey = (((long)y) << 32) + x - 1;
                    if (!visited_points.ContainsKey(subkey))
                    {
                        point_queue.Enqueue(subkey);
                        visited_points.Add(subkey, 3);
                        if (x - 1 == route.X1 && y == route.Y1) break;
                    }
                }
                if (x + 1 < xlimit && GetU(x + 1, y) == null)
                {
                    var subkey = (((long)y) << 32) + x + 1;
                    if (!visited_points.ContainsKey(subkey))
                    {
                        point_queue.Enqueue(subkey);
                        visited_points.Add(subkey, 4);
                        if (x + 1 == route.X1 && y == route.Y1) break;
                    }
                }
            }
            // Paths is emptied before the reachability check, so an unreachable target leaves the
            // route with no segments.
            route.Paths.Clear();
            key0 = (((long)route.Y1) << 32) + route.X1;
            byte step = 0;
            if (!visited_points.TryGetValue(key0, out step)) return;
            var paths = new List<int>();
            // Orientation of the last segment: codes 1 and 2 are vertical, 3 and 4 horizontal.
            // (lx, ly) marks the far end of the segment being measured.
            var isvertical = step < 3;
            var lx = route.X1;
            var ly = route.Y1;
            x0 = lx;
            y0 = ly;
            // _StepMove undoes a step code, moving from a point to the point it was reached from.
            _StepMove(ref x0, ref y0, step);
            while (x0 != route.X0 || y0 != route.Y0)
            {
                key0 = (((long)y0) << 32) + x0;
                // Code 0 marks the start point, so the walk also stops there.
                if (!visited_points.TryGetValue(key0, out step) || step == 0) break;
                // A change of orientation makes the current point a corner: the signed length from
                // it to the previous corner is saved, and measuring restarts here.
                if (isvertical ^ (step < 3))
                {
                    if (isvertical)
                        paths.Add(ly - y0);
                    else
                        paths.Add(lx - x0);
                    lx = x0;
                    ly = y0;
                    isvertical = !isvertical;
                }
                _StepMove(ref x0, ref y0, step);
            }
            // The segment from the last corner back to the start is added after the loop.
            if (isvertical)
                paths.Add(ly - y0);
            else
                paths.Add(lx - x0);
            // Lengths were collected from target to start and are reversed to run from start to
            // target. Example: start (0, 0) and target (2, 1), reached by right, right, down: the
            // walk adds 1 (vertical), then 2 (horizontal), giving Paths = [2, 1] with
            // IsVerticalFirst false.
            paths.Reverse();
            // isvertical now describes the segment that leaves the start point.
            route.IsVerticalFirst = isvertical;
            foreach (var path in paths)
                route.Paths.Add(path);
        }

        /// <summary>
        /// 探索をすすめる
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="step"></param>
        protected void _StepMove(ref int x, ref int y, byte step)
        {
            // Each case moves opposite to the step its code records, which walks backward along
            // the search tree.
            switch (step)
            {
                case 1: y++; break;
                case 2: y--; break;
                case 3: x++; break;
                case 4: x--; break;
            }
        }

        /// <summary>
        /// 指定したポイントにある配線以外のモノを列挙する。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public IEnumerable<GXW3FbdObject> GetNonRoutesOfPoints(int x, int y)
        {
            {
                // A point touches the horizontal cells in columns x and x + 1; a block that spans
                // both is yielded twice.
                var u = GetU(x, y);
                if (u != null && !u.IsRoute()) yield return u;
            }
            {
                var u = GetU(x + 1, y);
                if (u != null && !u.IsRoute()) yield return u;
            }
        }

        /// <summary>
        /// 指定したポイントにある配線のモノを列挙する。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public IEnumerable<GXW3FbdRoute> GetRoutesOfPoint(int x, int y)
        {
            {
                // A route is yielded only when this point is one of its two ends; the horizontal
                // cells at x and x + 1 and the vertical slots at x - 1 and x are checked, so the
                // same route can appear more than once.
                var u = GetU(x, y);
                if (u is GXW3FbdRoute route)
                {
                    if (route.X0 == x && route.Y0 == y) yield return route;
                    else if (route.X1 == x && route.Y1 == y) yield return route;
                }
            }
            {
                var u = GetU(x + 1, y);
                if (u is GXW3FbdRoute route)
                {
                    if (route.X0 == x && route.Y0 == y) yield return route;
                    else if (route.X1 == x && route.Y1 == y) yield return route;
                }
            }
            {
                var u = GetV(x - 1, y);
                if (u is GXW3FbdRoute route)
                {
                    if (route.X0 == x && route.Y0 == y) yield return route;
                    else if (route.X1 == x && route.Y1 == y) yield return route;
                }
            }
            {
                var u = GetV(x, y);
                if (u is GXW3FbdRoute route)
                {
                    if (route.X0 == x && route.Y0 == y) yield return route;
                    else if (route.X1 == x && route.Y1 == y) yield return route;
                }
            }
        }

        /// <summary>
        /// 図般コンテキストを取得します
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public GXW3FbdObjectRouteCtx GetObjectRouteContext(GXW3FbdObject obj)
        {
            var ctx = new GXW3FbdObjectRouteCtx(obj);
            foreach (var point in obj.GetConnectablePoints())
            {
                // Only the first route that ends at each connectable point is considered.
                var route = GetRoutesOfPoint(point.X, point.Y).FirstOrDefault();
                if (route != null)
                {
                    var routectx = GetRouteContext(route);
                    // Routes are sorted by whether this object is their source or their target; a
                    // route whose two ends both touch the object lands in both lists.
                    if (routectx.Source == obj) ctx.RouteFroms.Add(routectx);
                    if (routectx.Target == obj) ctx.RouteTos.Add(routectx);
                }
            }
            return ctx;
        }

        /// <summary>
        /// 配線コンテキストを取得します。
        /// </summary>
        /// <param name="route"></param>
        /// <returns></returns>
        public GXW3FbdRouteCtx GetRouteContext(GXW3FbdRoute route)
        {
            var result = new GXW3FbdRouteCtx();
            result.Route = route;
            // Source and Target are the first non-route object touching each end, or null if there
            // is none.
            result.Source = GetNonRoutesOfPoints(route.X0, route.Y0).FirstOrDefault();
            result.Target = GetNonRoutesOfPoints(route.X1, route.Y1).FirstOrDefault();
            // Terminal offsets are relative to the rectangle's top-left cell, so route.X0 = 12 on
            // a rectangle at X = 7 gives SX = 5; for other or missing objects the offsets stay 0.
            if (result.Source is GXW3FbdRectObject s_rctObj)
            {
                result.SX = route.X0 - s_rctObj.X;
                result.SY = route.Y0 - s_rctObj.Y;
            }
            if (result.Target is GXW3FbdRectObject t_rctObj)
            {
                result.TX = route.X1 - t_rctObj.X;
                result.TY = route.Y1 - t_rctObj.Y;
            }
            return result;
        }

        #endregion

        #region Prop

        /// <summary>
        /// 値が更新された時
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 値が更新された時
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp(string name)
        {
            // Raises PropertyChanged with the given name; nothing happens when no handler is
            // attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
