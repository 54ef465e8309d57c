/*
 * Places a panel object on the CFC grid through a chain of undoable commands. Each earlier stage
 * wraps the next in a PouCmdGroup and returns what that group's Redo returns. CfcCmdInsert makes
 * room by inserting rows or columns where cells are occupied. CfcCmdInsert2 detaches wires
 * crossing the object's pin cells and redraws them after placement. CfcCmdInsert3 doubles the grid
 * size when needed, and CfcCmdInsert4 stores the object. CfcCmdInsertColumn shifts objects right
 * and redraws their wires, and CfcCmdInsertRoute finds wire paths by a breadth-first search over
 * one static buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CodeSys.CFCs.Cmds
{
    /// <summary>
    /// パネルオブジェクトの挿入コマンドを表します。
    /// </summary>
    public class CfcCmdInsert
        : Core.CodeSys.Cmds.PouCmd
    {

        /// <summary>
        /// 挿入するパネルオブジェクトを取得します。
        /// </summary>
        protected PouCfcObject insertobject;

        /// <summary>
        /// 挿入先の行を移動させるか否かを取得します。
        /// </summary>
        protected bool addrow;

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_pou"></param>
        /// <param name="_insertobject"></param>
        public CfcCmdInsert(Pou _pou, PouCfcObject _insertobject)
            : base(_pou)
        {
            // addrow keeps its default false unless AddRow is set before Redo, so the default is
            // to make room by inserting columns.
            insertobject = _insertobject;
        }

        /// <summary>
        /// 挿入するパネルオブジェクトを取得します。
        /// </summary>
        public PouCfcObject InsertObject
        {
            get
            {
                return insertobject;
            }
        }

        /// <summary>
        /// 挿入先の行を移動させるか否かを取得、設定します。
        /// </summary>
        public bool AddRow
        {
            get
            {
                return addrow;
            }
            set
            {
                addrow = value;
            }
        }

        /// <summary>
        /// 処理を実行します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            // This is the actual placement. It runs alone when no room is needed, or second inside
            // a group after the row or column insertion.
            var c = new CfcCmdInsert2(Parent, insertobject);
            if (AddRow)
            {
                // Row mode scans the object's column span row by row, from its top row through the
                // row just below its bottom edge, and stops at the first occupied cell.
                var hity = -1;
                var count = 0;
                for (var y = insertobject.Y; y <= insertobject.Y + insertobject.Height; ++y)
                {
                    for (var x = insertobject.X; x < insertobject.X + insertobject.Width; ++x)
                    {
                        var obj = parent.Cfc.GetO(x, y);
                        if (obj != null)
                        {
                            hity = y;
                            // The row count needed to clear the hit object runs from that object's
                            // top to the new object's bottom edge. For Y = 5, Height = 3 and a hit
                            // object with Y = 4, count is 8 - 4 = 4. A hit object starting at or
                            // below row 8 gives 0, and the scan goes on.
                            count = insertobject.Y + insertobject.Height - obj.Y;
                            // This break leaves only the inner x loop. The outer loop then stops
                            // on a positive count.
                            break;
                        }
                    }
                    if (count > 0)
                    {
                        break;
                    }
                }
                if (count > 0)
                {
                    var cg = new Core.CodeSys.Cmds.PouCmdGroup(Parent);
                    // Rows are inserted at the hit row, limited to the columns X through X + Width
                    // - 1. They go first in the group so those cells are free when c places the
                    // object.
                    var cia = new CfcCmdInsertRow(Parent, hity, count, insertobject.X, insertobject.X + insertobject.Width - 1);
                    cg.Items.Add(cia);
                    cg.Items.Add(c);
                    return cg.Redo();
                }
            }
            else
            {
                // Column mode scans the object's row span column by column, from its left column
                // through the column just right of it, for the first occupied cell.
                var hitx = -1;
                var count = 0;
                for (var x = insertobject.X; x <= insertobject.X + insertobject.Width; ++x)
                {
                    for (var y = insertobject.Y; y < insertobject.Y + insertobject.Height; ++y)
                    {
                        var obj = parent.Cfc.GetO(x, y);
                        if (obj != null)
                        {
                            hitx = x;
                            count = insertobject.X + insertobject.Width - obj.X;
                            // Two more columns are added beyond the overlap. Because the hit
                            // object covers a column no further right than X + Width, count is at
                            // least 2 on any hit. For X = 10, Width = 4 and a hit object with X =
                            // 11, count is 14 - 11 + 2 = 5.
                            count += 2;
                            break;
                        }
                    }
                    if (count > 0)
                    {
                        break;
                    }
                }
                if (count > 0)
                {
                    var cg = new Core.CodeSys.Cmds.PouCmdGroup(Parent);
                    // Columns are inserted at the hit column, affecting only rows Y through Y +
                    // Height - 1, before the placement runs.
                    var cia = new CfcCmdInsertColumn(Parent, hitx, count, insertobject.Y, insertobject.Y + insertobject.Height - 1);
                    cg.Items.Add(cia);
                    cg.Items.Add(c);
                    return cg.Redo();
                }
            }
            // When nothing was hit, the object is placed without making room.
            return c.Redo();
        }
    }

    /// <summary>
    /// パネルオブジェクトの挿入コマンドを表します。
    /// </summary>
    public class CfcCmdInsert2
        : Core.CodeSys.Cmds.PouCmd
    {

        /// <summary>
        /// 挿入するパネルオブジェクトを取得します。
        /// </summary>
        protected PouCfcObject insertobject;

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_pou"></param>
        /// <param name="_insertobject"></param>
        public CfcCmdInsert2(Pou _pou, PouCfcObject _insertobject)
            : base(_pou)
        {
            insertobject = _insertobject;
        }

        /// <summary>
        /// 挿入するパネルオブジェクトを取得します。
        /// </summary>
        public PouCfcObject InsertObject
        {
            get
            {
                return insertobject;
            }
        }

        /// <summary>
        /// 処理を実行します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            // A fresh tick is stamped into each route's Tick1 when it is collected. A route
            // touching several pins of the object is therefore gathered once.
            var tick = Common.App.MC.CreateTick();

            var routes = new List<PouCfcRoute>();

            var cins = new CfcCmdInsert3(Parent, insertobject);
            // Argument coordinates are relative to the object, so the object's X and Y are added
            // to get the pin's grid cell.
            foreach (var o in insertobject.GetArguments())
            {
                var x = insertobject.X + o.X;
                var y = insertobject.Y + o.Y;

                // A wire may occupy the pin cell on the horizontal layer (GetH) or the vertical
                // layer (GetV). Both are checked, since either would run into the pin once the
                // object is there.
                var obji = parent.Cfc.GetH(x, y);
                var objo = parent.Cfc.GetV(x, y);

                if (obji is PouCfcRoute)
                {
                    var route = (PouCfcRoute)obji;

                    if (route.Tick1 != tick)
                    {
                        route.Tick1 = tick;
                        routes.Add(route);
                    }
                }
                if (objo is PouCfcRoute)
                {
                    var route = (PouCfcRoute)objo;

                    if (route.Tick1 != tick)
                    {
                        route.Tick1 = tick;
                        routes.Add(route);
                    }
                }
            }

            // All removals, the placement and the reinsertions are only built here, then run in
            // order by col.Redo. The loops over route.Targets therefore see each route's targets
            // as they are before any wire is removed. The reinserted wires are routed with the
            // object already on the grid.
            if (routes.Count() > 0)
            {
                var col = new Core.CodeSys.Cmds.PouCmdGroup(parent);
                foreach (var route in routes)
                {
                    foreach (var target in route.Targets)
                    {
                        // Each target of a route is removed as its own command. A route with three
                        // targets yields three removals here and three insertions after the
                        // placement.
                        var cr = new CfcCmdRemoveRoute(parent, route.Source, target.Target);
                        col.Items.Add(cr);
                    }
                }
                // Placement sits between removal and reinsertion so the redrawn wires must avoid
                // the new object.
                col.Items.Add(cins);
                foreach (var o in routes)
                {
                    foreach (var target in o.Targets)
                    {
                        var ci = new CfcCmdInsertRoute(parent, o.Source, target.Target);
                        col.Items.Add(ci);
                    }
                }
                return col.Redo();
            }

            // No wire crosses the object's pins, so only the size check and placement run.
            return cins.Redo();
        }
    }

    /// <summary>
    /// パネルオブジェクトの挿入コマンドを表します。
    /// </summary>
    public class CfcCmdInsert3
        : Core.CodeSys.Cmds.PouCmd
    {

        /// <summary>
        /// 挿入するパネルオブジェクトを取得します。
        /// </summary>
        protected PouCfcObject insertobject;

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_pou"></param>
        /// <param name="_insertobject"></param>
        public CfcCmdInsert3(Pou _pou, PouCfcObject _insertobject)
            : base(_pou)
        {
            insertobject = _insertobject;
        }

        /// <summary>
        /// 挿入するパネルオブジェクトを取得します。
        /// </summary>
        public PouCfcObject InsertObject
        {
            get
            {
                return insertobject;
            }
        }

        /// <summary>
        /// 処理を実行します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            var c = new CfcCmdInsert4(parent, insertobject);
            // Growth is needed only when the object's right or bottom edge lies past the grid's
            // width or height.
            if (insertobject.X + insertobject.Width > parent.Cfc.Width || insertobject.Y + insertobject.Height > parent.Cfc.Height)
            {
                var w = parent.Cfc.Width;
                var h = parent.Cfc.Height;
                // Each dimension doubles until it reaches the object's far edge. For Width 64 and
                // X + Width = 150, w goes 64, 128, 256. A dimension that already fits is kept
                // unchanged.
                for (; w < insertobject.X + insertobject.Width; w *= 2)
                {
                }
                for (; h < insertobject.Y + insertobject.Height; h *= 2)
                {
                }
                var g = new Core.CodeSys.Cmds.PouCmdGroup(parent);
                // The resize is queued before the placement so the object's cells exist when Set
                // runs.
                var c0 = new CfcCmdResize(parent, w, h);
                g.Items.Add(c0);
                g.Items.Add(c);
                return g.Redo();
            }
            return c.Redo();
        }
    }

    /// <summary>
    /// パネルオブジェクトの挿入コマンドを表します。
    /// </summary>
    public class CfcCmdInsert4
        : Core.CodeSys.Cmds.PouCmd
    {

        /// <summary>
        /// 挿入するパネルオブジェクトを取得します。
        /// </summary>
        protected PouCfcObject insertobject;

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_pou"></param>
        /// <param name="_insertobject"></param>
        public CfcCmdInsert4(Pou _pou, PouCfcObject _insertobject)
            : base(_pou)
        {
            insertobject = _insertobject;
        }

        /// <summary>
        /// 挿入するパネルオブジェクトを取得します。
        /// </summary>
        public PouCfcObject InsertObject
        {
            get
            {
                return insertobject;
            }
        }

        /// <summary>
        /// 処理を実行します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            // Set places the object on the grid. Its identifier is then registered, except for
            // objects implementing IPouCfcInput.
            parent.Cfc.Set(insertobject);
            if (!(insertobject is Common.Programs.CodeSys.CFCs.IPouCfcInput))
            {
                parent.Cfc.IdenRegist(insertobject);
            }
            return this;
        }

        /// <summary>
        /// 処理を元に戻します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            // Undo reverses Redo in the opposite order, unregistering the identifier before
            // removing the object, and makes the same IPouCfcInput exception.
            if (!(insertobject is Common.Programs.CodeSys.CFCs.IPouCfcInput))
            {
                parent.Cfc.IdenRemove(insertobject);
            }
            parent.Cfc.Remove(insertobject);
            return this;
        }
    }

    /// <summary>
    /// パネルオブジェクトの挿入コマンドを表します。
    /// </summary>
    public class CfcCmdInsertColumn
        : Core.CodeSys.Cmds.PouCmd
    {

        /// <summary>
        /// 挿入先のX軸を取得します。
        /// </summary>
        protected int startx;

        /// <summary>
        /// 作用を開始するY軸を取得します。
        /// </summary>
        protected int starty;

        /// <summary>
        /// 作用を終了するY軸を取得します。
        /// </summary>
        protected int endy;

        /// <summary>
        /// 挿入する列数を取得します。
        /// </summary>
        protected int width;

        /// <summary>
        /// 処理の開始を表します。
        /// </summary>
        protected int tick = Common.App.MC.CreateTick();

        /// <summary>
        /// CFCの接続する引数のリストを取得します。
        /// </summary>
        protected List<PouCfcArgument> routes = new List<PouCfcArgument>();

        /// <summary>
        /// 移動するオブジェクトのリストを取得します。
        /// </summary>
        protected List<PouCfcObject> moves = new List<PouCfcObject>();

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_pou"></param>
        /// <param name="_startx"></param>
        /// <param name="_width"></param>
        public CfcCmdInsertColumn(Pou _pou, int _startx, int _width)
            : base(_pou)
        {
            // This overload affects every row. endy is fixed from the grid height at construction,
            // not at Redo time.
            startx = _startx;
            starty = 0;
            endy = parent.Cfc.Height - 1;
            width = _width;
        }

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_pou"></param>
        /// <param name="_startx"></param>
        /// <param name="_width"></param>
        /// <param name="_starty"></param>
        /// <param name="_endy"></param>
        public CfcCmdInsertColumn(Pou _pou, int _startx, int _width, int _starty, int _endy)
            : base(_pou)
        {
            startx = _startx;
            starty = _starty;
            endy = _endy;
            width = _width;
        }

        /// <summary>
        /// 挿入先のX軸を取得します。
        /// </summary>
        public int StartX
        {
            get
            {
                return startx;
            }
        }

        /// <summary>
        /// 作用を開始するY軸を取得します。
        /// </summary>
        public int StartY
        {
            get
            {
                return starty;
            }
        }

        /// <summary>
        /// 作用を終了するY軸を取得します。
        /// </summary>
        public int EndY
        {
            get
            {
                return endy;
            }
        }

        /// <summary>
        /// 挿入する列数を取得します。
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
        }

        /// <summary>
        /// パネルオブジェクトが移動するか否かを判定します。
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected bool WillMove(PouCfcObject obj)
        {
            // True only when the object's rows overlap starty through endy and its columns contain
            // startx, that is obj.X <= startx <= obj.X + obj.Width - 1. An object lying wholly
            // left or wholly right of startx, or null, is not moved by this test.
            if (obj == null)
            {
                return false;
            }
            if (obj.Y > endy)
            {
                return false;
            }
            if (obj.Y + obj.Height - 1 < starty)
            {
                return false;
            }
            if (obj.X > startx)
            {
                return false;
            }
            if (obj.X + obj.Width - 1 < startx)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 配線を追加を試みます。
        /// </summary>
        /// <param name="route"></param>
        protected void TryAdd(PouCfcRoute route)
        {
            // Collects every target argument of the route, each once per tick, so each wire end is
            // torn down and redrawn. The cast assumes each route target is a PouCfcArgument.
            for (var i = 0; i < route.Count; ++i)
            {
                if (((PouCfcArgument)route[i].Target).Tick1 != this.tick)
                {
                    ((PouCfcArgument)route[i].Target).Tick1 = this.tick;
                    this.routes.Add((PouCfcArgument)route[i].Target);
                }
            }
        }
        
        /// <summary>
        /// 配線を追加を試みます。
        /// </summary>
        /// <param name="arg"></param>
        protected void TryAdd(PouCfcArgument arg)
        {
            if (arg == null)
            {
                return;
            }
            // An argument with no wire has nothing to redraw. It also skips the landing-cell check
            // below.
            if (arg.Route == null)
            {
                return;
            }
            // An input end is collected as itself, because it is a route target. An output end
            // brings in all targets of its route through TryAdd(route).
            if (arg.IsInput)
            {
                if (arg.Tick1 != this.tick)
                {
                    arg.Tick1 = this.tick;
                    this.routes.Add(arg);
                }
            }
            else if (arg.IsOutput)
            {
                var route = arg.Route as PouCfcRoute;
                TryAdd(route);
            }

            // This is the cell the pin will occupy after the shift by width. Wires passing through
            // it on either layer are collected too, since the moved pin would land on them.
            var tx = arg.Parent.X + arg.X + width;
            var ty = arg.Parent.Y + arg.Y;

            var obji = arg.Cfc.GetH(tx, ty);
            var objo = arg.Cfc.GetV(tx, ty);

            if (obji is PouCfcRoute)
            {
                var route = (PouCfcRoute)obji;

                TryAdd(route);
            }
            if (objo is PouCfcRoute)
            {
                var route = (PouCfcRoute)objo;

                TryAdd(route);
            }
        }

        /// <summary>
        /// 処理を実行します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            // Tick and both lists are reset so every Redo recomputes from the grid as it stands at
            // that moment.
            this.tick = Common.App.MC.CreateTick();
            this.routes = new List<PouCfcArgument>();
            this.moves = new List<PouCfcObject>();

            // First pass: visit each cell of the inserted columns, startx through startx + width -
            // 1, within starty to endy. WillMove keeps only objects covering column startx, and
            // the tick stamp keeps multi-cell objects from being added twice.
            for (var x = this.startx; x < this.startx + this.width; ++x)
            {
                for (var y = this.starty; y <= this.endy; ++y)
                {
                    var obj = parent.Cfc.GetO(x, y);

                    if (obj != null && obj.Tick1 != this.tick && this.WillMove(obj))
                    {
                        obj.Tick1 = this.tick;
                        this.moves.Add(obj);
                    }
                }
            }

            // Second pass: for every object to move, check the cells it will occupy after the
            // shift. Any unstamped object found there is added. Because Count is reread each
            // iteration, added objects are checked in turn, so pushes cascade rightwards. These
            // added objects bypass WillMove and the row limits.
            for (var hit = 0; hit < this.moves.Count(); ++hit)
            {
                var obj = this.moves[hit];

                for (var x = obj.X; x < obj.X + obj.Width; ++x)
                {
                    for (var y = obj.Y; y < obj.Y + obj.Height; ++y)
                    {
                        var tobj = parent.Cfc.GetO(x + this.width, y);

                        if (tobj != null && tobj.Tick1 != this.tick)
                        {
                            tobj.Tick1 = this.tick;
                            this.moves.Add(tobj);
                        }
                    }
                }
            }

            var maxw = 0;
            for (var hit = 0; hit < this.moves.Count(); ++hit)
            {
                var obj = this.moves[hit];

                // maxw ends as the furthest right edge after the shift. An object at X = 20 with
                // Width 3, shifted by width 5, gives 28.
                maxw = System.Math.Max(maxw, obj.X + obj.Width + this.width);

                // Every argument of every moving object is considered, so wires to and from moved
                // pins are redrawn.
                foreach (var args in obj.GetArguments())
                {
                    this.TryAdd((PouCfcArgument)args);
                }
            }

            {

                var col = new Core.CodeSys.Cmds.PouCmdGroup(Parent);
                foreach (var args in this.routes)
                {
                    // The source is read from args.Route now, while the wire still exists, because
                    // the removal only runs later inside col.Redo.
                    var cr = new CfcCmdRemoveRoute(Parent, (PouCfcArgument)args.Route.Source, args);
                    col.Items.Add(cr);
                }
                if (maxw > parent.Cfc.Width)
                {
                    var w = parent.Cfc.Width;
                    // Width doubles until it covers maxw, and the height is kept. Width 100 with
                    // maxw 130 gives 200.
                    for (; w < maxw; w *= 2) ;
                    var c = new CfcCmdResize(parent, w, parent.Cfc.Height);
                    col.Items.Add(c);
                }
                {
                    // The move of all collected objects by width columns and 0 rows follows the
                    // removals and any resize. Each collected wire is then reinserted between its
                    // recorded source and target at their new positions.
                    var c = new CfcCmdMove2(parent, this.moves, this.width, 0);
                    col.Items.Add(c);
                    foreach (var args in this.routes)
                    {
                        var ci = new CfcCmdInsertRoute(Parent, (PouCfcArgument)args.Route.Source, args);
                        col.Items.Add(ci);
                    }
                    return col.Redo();
                }
                
            }
        }
    }

    /// <summary>
    /// パネルオブジェクトの配線コマンドを表します。
    /// </summary>
    public class CfcCmdInsertRoute
        : Core.CodeSys.Cmds.PouCmd
    {

        /// <summary>
        /// 送信テンプレートを取得します。
        /// </summary>
        protected PouCfcArgument source;

        /// <summary>
        /// 受信テンプレートを取得します。
        /// </summary>
        protected PouCfcArgument target;

        /// <summary>
        /// 引数の配線を行います。
        /// </summary>
        /// <param name="source">送信元のテンプレートを取得します。</param>
        /// <param name="target">受信先のテンプレートを取得します。</param>
        internal static void Execute(PouCfcArgument source, PouCfcArgument target)
        {
            // Execute routes a wire between two pins in grid cells and records it as a
            // PouCfcRouteTarget in the source's route. The same path is used for direct wires and
            // for searched ones.
            var cfc = source.Cfc;

            // Pin coordinates are relative to their parent object, so the parent's position is
            // added to get grid cells.
            var sx = source.Parent.X + source.X;
            var sy = source.Parent.Y + source.Y;

            var tx = target.Parent.X + target.X;
            var ty = target.Parent.Y + target.Y;

            // Integer midpoint of the two pins, used below to make bends prefer the middle. For sx
            // = 2 and tx = 9, cx is 5.
            var cx = (sx + tx) / 2;
            var cy = (sy + ty) / 2;

            // The inclusive bounding box of both pins. For sx = 2 and tx = 9, rx is 2 and dw is 8.
            var rx = Math.Min(sx, tx);
            var ry = Math.Min(sy, ty);

            var dw = Math.Max(sx, tx) - rx + 1;
            var dh = Math.Max(sy, ty) - ry + 1;

            var quena = new List<int>();

            // The source's existing route is reused, so every target fed by one source hangs off
            // one route and may share its wire cells. A new route is created only when the source
            // has none.
            var route = source.Route as PouCfcRoute;
            if (route == null)
            {
                route = new PouCfcRoute(source);
                source.Route = route;
            }
            var draw = new PouCfcRouteTarget(route, target);

            var movess = new List<int>();
            // The buffer holds 200 by 200 cells with four slots each, so a box wider or taller
            // than 200 is not searched and the wire is drawn direct. A wire whose pins share a
            // cell is drawn direct as well.
            if (dw > 200 || dh > 200)
            {
                draw.IsDirect = true;
            }
            else if (sx == tx && sy == ty)
            {
                draw.IsDirect = true;
            }
            else
            {

                // Adds a margin of up to 8 cells on the left and top, less when dw or dh is near
                // 200, never below 0, then widens by 16 capped at 200. For rx = 10 and dw = 8, rx
                // becomes 2 and dw 24. The size gained is never smaller than the shift, so both
                // pins stay inside.
                rx = Math.Max(0, rx - Math.Min(8, 200 - dw));
                ry = Math.Max(0, ry - Math.Min(8, 200 - dh));

                dw = Math.Min(dw + 16, 200);
                dh = Math.Min(dh + 16, 200);

                // Only the dw*dh*4 slots this search addresses are cleared. The buffer is static
                // and shared by every call, so one search must finish before another starts.
                Array.Clear(buffer, 0, dw * dh * 4);

                // Each cell has four slots, one per arrival direction: 0 right, 1 down, 2 left, 3
                // up. The index is ((y - ry) * dw + (x - rx)) * 4 + direction. A slot holds (run
                // length + 1) << 2 plus the direction of the run before it, so 0 means unvisited.
                // The source is seeded in slot 0 with 4, a zero-length rightward arrival.
                var buf = ((sy - ry) * dw + (sx - rx)) * 4;
                buffer[buf] = 4;
                quena.Add(buf);

                // quena is a FIFO queue read by index while it grows, and each entry is one
                // straight run. Slots are set only on first arrival, so each is reached by a path
                // with the fewest runs. The loop stops when the target cell is dequeued, leaving
                // buf on it.
                for (var quei = 0; quei < quena.Count(); ++quei)
                {
                    buf = quena[quei];
                    var phs = buf & 3;
                    var x = rx + (buf >> 2) % dw;
                    var y = ry + (buf >> 2) / dw;

                    if (x == tx && y == ty)
                    {
                        break;
                    }
                    for (var phd = 0; phd < 4; ++phd)
                    {
                        // A run may continue in the same direction or turn 90 degrees. Reversing
                        // is never tried, because a direction of the same parity other than phs is
                        // skipped.
                        if (phs == phd || ((phs & 1) ^ (phd & 1)) != 0)
                        {
                            switch (phd)
                            {
                                case 0:
                                    {
                                        // A horizontal wire in the current cell that belongs to
                                        // another route blocks leaving rightwards. Cells of this
                                        // source's own route may be shared.
                                        var obji = cfc.GetH(x, y);
                                        if (obji != null && obji != source.Route)
                                        {
                                            // This break leaves the switch and skips the
                                            // direction. The breaks inside the while loop end only
                                            // the scan.
                                            break;
                                        }
                                        var csx = x + 1;
                                        // The run extends while inside the window and the next
                                        // cell has no foreign horizontal wire, no object, no pin
                                        // other than target, no rightward arrival recorded, and no
                                        // vertical wire after the first step. csx stops on the
                                        // first blocked cell, so csx - 1 is the run's far end.
                                        while (csx - rx < dw)
                                        {
                                            obji = cfc.GetH(csx, y);
                                            if (obji != null && obji != source.Route)
                                            {
                                                break;
                                            }
                                            obji = cfc.GetO(csx, y);
                                            if (obji != null)
                                            {
                                                break;
                                            }
                                            var cx2 = cfc.GetA(csx, y);
                                            if (cx2 != null && cx2 != target || csx > x + 1 && cfc.GetV(csx, y) != null)
                                            {
                                                break;
                                            }
                                            var cbuf = ((y - ry) * dw + (csx - rx)) * 4;
                                            if (buffer[cbuf] != 0)
                                            {
                                                break;
                                            }
                                            ++csx;
                                        }
                                        // Cells x through csx - 1 are queued as turning points. x
                                        // itself is included, so turning at the current cell is a
                                        // zero-length run. If cx lies strictly inside, cells are
                                        // queued outward from cx, otherwise outward from tx if
                                        // inside, otherwise from x on. For x = 2, csx = 9 and cx =
                                        // 5 the order is 5, 4, 6, 3, 7, 2, 8.
                                        if (cx > x && cx < csx)
                                        {
                                            MoveRightMiddleFirst(quena, dw, dh, rx, ry, x, y, phs, csx - 1, cx);
                                            break;
                                        }
                                        else if (tx > x && tx < csx)
                                        {
                                            MoveRightMiddleFirst(quena, dw, dh, rx, ry, x, y, phs, csx - 1, tx);
                                            break;
                                        }
                                        else
                                        {
                                            MoveRightFirst(quena, dw, dh, rx, ry, x, y, phs, csx - 1);
                                            break;
                                        }
                                    }
                                case 1:
                                    {
                                        // Downward mirrors rightward on the vertical layer and
                                        // slot 1. A horizontal wire blocks after the first step,
                                        // and cy or ty set the queue order.
                                        var objo = cfc.GetV(x, y);
                                        if (objo != null && objo != source.Route)
                                        {
                                            break;
                                        }
                                        var csy = y + 1;
                                        while (csy - ry < dh)
                                        {
                                            objo = cfc.GetV(x, csy);
                                            if (objo != null && objo != source.Route)
                                            {
                                                break;
                                            }
                                            objo = cfc.GetO(x, csy);
                                            if (objo != null)
                                            {
                                                break;
                                            }
                                            var cx2 = cfc.GetA(x, csy);
                                            if (cx2 != null && cx2 != target || csy > y + 1 && cfc.GetH(x, csy) != null)
                                            {
                                                break;
                                            }
                                            var cbuf = ((csy - ry) * dw + (x - rx)) * 4;
                                            if (buffer[cbuf] != 0)
                                            {
                                                break;
                                            }
                                            ++csy;
                                        }
                                        if (cy > y && cy < csy)
                                        {
                                            MoveDownMiddleFirst(quena, dw, dh, rx, ry, x, y, phs, csy - 1, cy);
                                            break;
                                        }
                                        else if (ty > y && ty < csy)
                                        {
                                            MoveDownMiddleFirst(quena, dw, dh, rx, ry, x, y, phs, csy - 1, ty);
                                            break;
                                        }
                                        else
                                        {
                                            MoveDownFirst(quena, dw, dh, rx, ry, x, y, phs, csy - 1);
                                            break;
                                        }
                                    }
                                case 2:
                                    {
                                        // Leftward mirrors rightward on slot 2, scanning down to
                                        // rx. csx + 1 is the run's far end.
                                        var objo = cfc.GetH(x, y);
                                        if (objo != null && objo != source.Route)
                                        {
                                            break;
                                        }
                                        var csx = x - 1;
                                        while (csx >= rx)
                                        {
                                            objo = cfc.GetH(csx, y);
                                            if (objo != null && objo != source.Route)
                                            {
                                                break;
                                            }
                                            objo = cfc.GetO(csx, y);
                                            if (objo != null)
                                            {
                                                break;
                                            }
                                            var cx2 = cfc.GetA(csx, y);
                                            if (cx2 != null && cx2 != target || csx < x - 1 && cfc.GetV(csx, y) != null)
                                            {
                                                break;
                                            }
                                            var cbuf = ((y - ry) * dw + (csx - rx)) * 4 + 2;
                                            if (buffer[cbuf] != 0)
                                            {
                                                break;
                                            }
                                            --csx;
                                        }
                                        if (cx > x && cx < csx)
                                        {
                                            MoveLeftMiddleFirst(quena, dw, dh, rx, ry, x, y, phs, csx + 1, cx);
                                            break;
                                        }
                                        else if (tx > x && tx < csx)
                                        {
                                            MoveLeftMiddleFirst(quena, dw, dh, rx, ry, x, y, phs, csx + 1, tx);
                                            break;
                                        }
                                        else
                                        {
                                            // Cells from x leftwards to csx + 1 are queued nearest
                                            // first.
                                            MoveLeftFirst(quena, dw, dh, rx, ry, x, y, phs, csx + 1);
                                            break;
                                        }
                                    }
                                case 3:
                                    {
                                        // Upward mirrors downward on slot 3, scanning up to ry,
                                        // with csy + 1 as the run's far end.
                                        var objo = cfc.GetV(x, y);
                                        if (objo != null && objo != source.Route)
                                        {
                                            break;
                                        }
                                        var csy = y - 1;
                                        while (csy >= ry)
                                        {
                                            objo = cfc.GetV(x, csy);
                                            if (objo != null && objo != source.Route)
                                            {
                                                break;
                                            }
                                            objo = cfc.GetO(x, csy);
                                            if (objo != null)
                                            {
                                                break;
                                            }
                                            var cx2 = cfc.GetA(x, csy);
                                            if (cx2 != null && cx2 != target || csy < y - 1 && cfc.GetH(x, csy) != null)
                                            {
                                                break;
                                            }
                                            var cbuf = ((csy - ry) * dw + (x - rx)) * 4 + 3;
                                            if (buffer[cbuf] != 0)
                                            {
                                                break;
                                            }
                                            --csy;
                                        }
                                        if (cy > y && cy < csy)
                                        {
                                            MoveUpMiddleFirst(quena, dw, dh, rx, ry, x, y, phs, csy + 1, cy);
                                        }
                                        else if (ty > y && ty < csy)
                                        {
                                            MoveUpMiddleFirst(quena, dw, dh, rx, ry, x, y, phs, csy + 1, ty);
                                        }
                                        else
                                        {
                                            MoveUpFirst(quena, dw, dh, rx, ry, x, y, phs, csy + 1);
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
                {
                    // buf is the target slot when the target was reached. Otherwise it is the last
                    // queue entry, which leaves x and y off the target and the wire drawn direct.
                    var phs = buf & 3;
                    var x = rx + (buf >> 2) % dw;
                    var y = ry + (buf >> 2) / dw;

                    var lphd = phs;
                    var lphs = phs;
                    var count = 0;

                    if (x != tx || y != ty)
                    {
                        draw.IsDirect = true;
                    }
                    else
                    {
                        // Walks back from the target. Each slot gives a run length and the
                        // direction before it, so x or y steps back by that length against the
                        // arrival direction. Runs are stored signed, positive right or down and
                        // negative left or up, and runs in the same direction are summed into one.
                        // Zero-length turn entries come out as 0.
                        while (x != sx || y != sy)
                        {
                            buf = ((y - ry) * dw + (x - rx)) * 4 + phs;
                            // Worked trace, source (0,0) to target (3,2) by right 3 then down 2.
                            // The down slot at (3,2) holds (3 << 2) + 0, giving count 2 and
                            // previous direction 0. The right slot at (3,0) holds (4 << 2) + 0,
                            // giving count 3. movess becomes [2, 3].
                            count = (buffer[buf] >> 2) - 1;
                            lphs = buffer[buf] & 3;
                            switch (phs)
                            {
                                case 0:
                                    x -= count;
                                    if (movess.Count() > 0 && lphd == phs)
                                    {
                                        movess[movess.Count() - 1] += count;
                                    }
                                    else
                                    {
                                        movess.Add(count);
                                    }
                                    break;
                                case 1:
                                    y -= count;
                                    if (movess.Count() > 0 && lphd == phs)
                                    {
                                        movess[movess.Count() - 1] += count;
                                    }
                                    else
                                    {
                                        movess.Add(count);
                                    }
                                    break;
                                case 2:
                                    x += count;
                                    if (movess.Count() > 0 && lphd == phs)
                                    {
                                        movess[movess.Count() - 1] -= count;
                                    }
                                    else
                                    {
                                        movess.Add(-count);
                                    }
                                    break;
                                case 3:
                                    y += count;
                                    if (movess.Count() > 0 && lphd == phs)
                                    {
                                        movess[movess.Count() - 1] -= count;
                                    }
                                    else
                                    {
                                        movess.Add(-count);
                                    }
                                    break;
                            }
                            lphd = phs;
                            phs = lphs;
                        }
                        // lphd is now the direction of the first run from the source. A leading 0
                        // is added when that run is vertical, so Moves always starts with a
                        // horizontal run. In the trace above the first run is rightward, so no 0
                        // is added.
                        if ((lphd & 1) != 0)
                        {
                            movess.Add(0);
                        }
                        // movess was built target to source, so it is copied in reverse. The trace
                        // gives Moves [3, 2].
                        for (var mi = movess.Count() - 1; mi >= 0; --mi)
                        {
                            draw.Moves.Add(movess[mi]);
                        }
                    }
                }
                
            }

            // Both direct and searched wires end here: target joins the route, the new target is
            // added to it, the route view is invalidated, and the wire is placed on the grid with
            // Set.
            target.Route = route;
            route.Targets.Add(draw);
            route.InvalidateView();
            cfc.Set(draw);
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="nx">左端</param>
        /// <param name="mx">中心</param>
        internal static void MoveRightMiddleFirst(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int nx, int mx)
        {
            // Offsets grow from 0 to the run length, trying mx - o, then mx + o, and skipping
            // cells outside x through nx. Every cell of the run is offered once, nearest to mx
            // first. The repeat at o = 0 is refused by MoveRight because the slot is already set.
            for (var o = 0; o <= nx - x; ++o)
            {
                var l = mx - o;
                var r = mx + o;
                if (l >= x && l <= nx)
                {
                    MoveRight(quene, w, h, sx, sy, x, y, d, l);
                }
                if (r >= x && r <= nx)
                {
                    MoveRight(quene, w, h, sx, sy, x, y, d, r);
                }
            }
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="nx">左端</param>
        internal static void MoveRightFirst(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int nx)
        {
            // Offers cells in order from x to nx, so turns nearest the current cell are queued
            // first.
            for (var o = 0; o <= nx - x; ++o)
            {
                MoveRight(quene, w, h, sx, sy, x, y, d, x + o);
            }
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="nx">右端</param>
        /// <param name="mx">中心</param>
        internal static void MoveLeftMiddleFirst(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int nx, int mx)
        {
            // Same outward order from mx as rightwards, limited to nx through x.
            for (var o = 0; o <= x - nx; ++o)
            {
                var l = mx - o;
                var r = mx + o;
                if (l >= nx && l <= x)
                {
                    MoveLeft(quene, w, h, sx, sy, x, y, d, l);
                }
                if (r >= nx && r <= x)
                {
                    MoveLeft(quene, w, h, sx, sy, x, y, d, r);
                }
            }
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="nx">右端</param>
        internal static void MoveLeftFirst(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int nx)
        {
            // Offers cells from x down to nx, nearest first.
            for (var o = 0; o <= x - nx; ++o)
            {
                MoveLeft(quene, w, h, sx, sy, x, y, d, x - o);
            }
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="ny">下端</param>
        /// <param name="my">中心</param>
        internal static void MoveDownMiddleFirst(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int ny, int my)
        {
            // Same outward order from my on the vertical axis, limited to y through ny.
            for (var o = 0; o <= ny - y; ++o)
            {
                var l = my - o;
                var r = my + o;
                if (l >= y && l <= ny)
                {
                    MoveDown(quene, w, h, sx, sy, x, y, d, l);
                }
                if (r >= y && r <= ny)
                {
                    MoveDown(quene, w, h, sx, sy, x, y, d, r);
                }
            }
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="ny">下端</param>
        internal static void MoveDownFirst(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int ny)
        {
            // Offers rows from y to ny, nearest first.
            for (var o = 0; o <= ny - y; ++o)
            {
                MoveDown(quene, w, h, sx, sy, x, y, d, y + o);
            }
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="ny">上端</param>
        /// <param name="my">中心</param>
        internal static void MoveUpMiddleFirst(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int ny, int my)
        {
            // Same outward order from my, limited to ny through y.
            for (var o = 0; o <= y - ny; ++o)
            {
                var l = my - o;
                var r = my + o;
                if (l >= ny && l <= y)
                {
                    MoveUp(quene, w, h, sx, sy, x, y, d, l);
                }
                if (r >= ny && r <= y)
                {
                    MoveUp(quene, w, h, sx, sy, x, y, d, r);
                }
            }
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="ny">上端</param>
        internal static void MoveUpFirst(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int ny)
        {
            // Offers rows from y up to ny, nearest first.
            for (var o = 0; o <= y - ny; ++o)
            {
                MoveUp(quene, w, h, sx, sy, x, y, d, y - o);
            }
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="nx">右端</param>
        internal static void MoveRight(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int nx)
        {
            // Records an arrival at (nx, y) in slot 0. The stored length nx - x + 1 is one more
            // than the distance travelled, so even a zero-length turn at x leaves the slot
            // nonzero. An already set slot is kept, so the first run to reach it wins. For x = 2,
            // nx = 6 and d = 1 the value is (5 << 2) + 1 = 21.
            var buf = ((y - sy) * w + (nx - sx)) * 4;
            if (buffer[buf] != 0)
            {
                return;
            }
            buffer[buf] = (ushort)(((nx - x + 1) << 2) + d);
            quene.Add(buf);
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="nx">左端</param>
        internal static void MoveLeft(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int nx)
        {
            // Records a leftward arrival at (nx, y) in slot 2. The length x - nx + 1 is one more
            // than the distance, and the first arrival wins.
            var buf = ((y - sy) * w + (nx - sx)) * 4 + 2;
            if (buffer[buf] != 0)
            {
                return;
            }
            buffer[buf] = (ushort)(((x - nx + 1) << 2) + d);
            quene.Add(buf);
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="ny">下端</param>
        internal static void MoveDown(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int ny)
        {
            // Records a downward arrival at (x, ny) in slot 1. The length ny - y + 1 is one more
            // than the distance, and the first arrival wins.
            var buf = ((ny - sy) * w + (x - sx)) * 4 + 1;
            if (buffer[buf] != 0)
            {
                return;
            }
            buffer[buf] = (ushort)(((ny - y + 1) << 2) + d);
            quene.Add(buf);
        }

        /// <summary>
        /// 閉塞域を回避して移動を行います。
        /// </summary>
        /// <param name="quene">処理対象のキュー</param>
        /// <param name="w">評価幅</param>
        /// <param name="h">評価高さ</param>
        /// <param name="sx">評価原点X軸</param>
        /// <param name="sy">評価原点Y軸</param>
        /// <param name="x">処理原点X軸</param>
        /// <param name="y">処理原点Y軸</param>
        /// <param name="d">処理方向</param>
        /// <param name="ny">上端</param>
        internal static void MoveUp(List<int> quene, int w, int h, int sx, int sy, int x, int y, int d, int ny)
        {
            // Records an upward arrival at (x, ny) in slot 3. The length y - ny + 1 is one more
            // than the distance, and the first arrival wins.
            var buf = ((ny - sy) * w + (x - sx)) * 4 + 3;
            if (buffer[buf] != 0)
            {
                return;
            }
            buffer[buf] = (ushort)(((y - ny + 1) << 2) + d);
            quene.Add(buf);
        }

        /// <summary>
        /// 配線探査用のバッファ配列を取得します。
        /// </summary>
        private static readonly ushort[] buffer = new ushort[200 * 200 * 4];

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <param name="_pou"></param>
        /// <param name="_source"></param>
        /// <param name="_target"></param>
        public CfcCmdInsertRoute(Pou _pou, PouCfcArgument _source, PouCfcArgument _target)
            : base(_pou)
        {
            // Only the pin pair is stored here. The path is searched each time Redo runs, against
            // the grid at that moment.
            source = _source;
            target = _target;
        }

        /// <summary>
        /// 送信テンプレートを取得します。
        /// </summary>
        public PouCfcArgument Source
        {
            get
            {
                return source;
            }
        }

        /// <summary>
        /// 受信テンプレートを取得します。
        /// </summary>
        public PouCfcArgument Target
        {
            get
            {
                return target;
            }
        }

        /// <summary>
        /// 処理を実行します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            // Routing runs through the static Execute, so other commands can draw the same wire
            // without an instance.
            Execute(source, target);
            return this;
        }

        /// <summary>
        /// 処理を元に戻します。
        /// </summary>
        /// <returns></returns>
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            // Undo removes the connection for the same source and target pair through
            // CfcCmdRemoveRoute.Execute.
            CfcCmdRemoveRoute.Execute(source, target);
            return this;
        }

    }

}
