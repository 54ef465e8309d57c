/*
 * Reads one network of a ladder, FBD or STL program into a directed graph of LogicNode points and
 * LogicEdge elements, turns the graph into boolean expressions, and can lay those expressions out
 * again as a ladder, STL or FBD net. Build picks the reader from ProgramType (BuildLad, BuildFbd
 * or BuildStl), then runs Check, BuildExp, CheckFusion and, when a non-FBD source is converted to
 * FBD, CheckFbdUnsupported. All stages share the nodes, edges and topos lists and the error field,
 * and the stages that test error skip their work once it is set. Node expressions are built in
 * topological order by Topology, which reuses each node's Tick0 as an in-degree counter. The sink
 * nodes' expressions are collected into a LogicDoubleFlower, which the BuildBack methods measure
 * and arrange into their target net.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Converts.Logics
{
    /// <summary>
    /// In the LAD and FBD readers a node is one connected wire, since every pin and line joined
    /// together shares one node, and an edge is an element between two wires. After a reader
    /// finishes, each node's ID equals its index in nodes, and the LID values written into ladder
    /// units, EAs and FBD values are those indexes.
    /// </summary>
    public class LogicNet : Common.Programs.Converts.Logics.ILogicNet
    {
        /// <summary>
        /// Owning core. Build returns at once while it is null, and ProgramType falls back to its
        /// ProgramType when neither sourcetype nor ladnet supplies one.
        /// </summary>
        private LogicCore parent;
        /// <summary>
        /// Ladder net read by BuildLad and refilled by BuildBackLad; the constructor also takes the
        /// STL and FBD views from it.
        /// </summary>
        private Common.Programs.Ladders.ILadNet ladnet;
        /// <summary>
        /// STL view read by BuildStl; BuildBackLad and BuildBackFbd fall back on it to reach a
        /// ladder or FBD net when their preferred field is null.
        /// </summary>
        private Common.Programs.STLs.IStlNet stlnet;
        /// <summary>
        /// FBD view read by BuildFbd; BuildBackLad and BuildBackStl also use it as a fallback route
        /// to the ladder and STL nets.
        /// </summary>
        private Common.Programs.FBDs.IFbdNet fbdnet;
        /// <summary>
        /// When set, it overrides the net's own type in ProgramType, which decides which Build
        /// reader, which BuildExp variant and which error target are used.
        /// </summary>
        private Common.Programs.Ladders.Enum_ProgramType? sourcetype;
        /// <summary>
        /// Layout the expressions are converted to; it is passed to every LogicDoubleFlower, and
        /// Build compares it with ProgramType to decide whether CheckFbdUnsupported runs.
        /// </summary>
        private Common.Programs.Ladders.Enum_ProgramType targettype;
        /// <summary>
        /// Last failure found. BuildStl stops reading and the BuildExp and BuildBack methods return
        /// while it is set; the edge step of BuildLad and the checks of BuildFbd keep going, so a
        /// later unit's error replaces an earlier one.
        /// </summary>
        private Common.Programs.Converts.Logics.ILogicError error;
        /// <summary>
        /// Every node of the graph in ID order. The LAD and FBD readers add each node with ID equal
        /// to the current count, so index and ID match, and BuildStl renumbers IDs to their index
        /// at its end.
        /// </summary>
        private List<LogicNode> nodes;
        /// <summary>
        /// Every edge created, including edges whose nodes BuildStl leaves out of nodes; Dispose
        /// walks this list to release them.
        /// </summary>
        private List<LogicEdge> edges;
        /// <summary>
        /// Output of Topology: nodes ordered so that each comes after every node feeding it; nodes
        /// on or behind a cycle are missing from it.
        /// </summary>
        private List<LogicNode> topos;
        /// <summary>
        /// Built by BuildExp from the sink nodes' expressions and replaced by BuildBackLad or
        /// BuildBackFbd when they split or convert outputs.
        /// </summary>
        private LogicDoubleFlower flower;

        /// <summary>
        /// The ladder net must not be null, as its StlNet and FbdNet are read here.
        /// </summary>
        public LogicNet(LogicCore _parent, Common.Programs.Ladders.ILadNet _ladnet)
        {
            parent = _parent;
            ladnet = _ladnet;
            stlnet = _ladnet.StlNet;
            fbdnet = _ladnet.FbdNet;
            error = null;
            nodes = new List<LogicNode>();
            edges = new List<LogicEdge>();
            topos = new List<LogicNode>();
            // sourcetype is still null here, so the target starts as the ladder net's ProgType, or
            // the parent's type when that is null, and stays so unless TargetType is set for a
            // conversion.
            targettype = ProgramType;
        }

        /// <summary>
        /// Disposes every node and edge, then drops all references; topos is only cleared because
        /// its entries are nodes taken from the graph.
        /// </summary>
        public void Dispose()
        {
            if (nodes != null) {
                foreach (var node in nodes) node.Dispose();
                nodes.Clear();
            }

            if (edges != null) {
                foreach (var edge in edges) edge.Dispose();
                edges.Clear();
            }

            topos?.Clear();

            parent = null;
            ladnet = null;
            stlnet = null;
            fbdnet = null;
            error = null;
            nodes = null;
            edges = null;
            topos = null;
        }

        public LogicCore Parent => parent;

        Common.Programs.Converts.Logics.ILogicCore Common.Programs.Converts.Logics.ILogicNet.Parent => Parent;

        public Common.Programs.Ladders.ILadNet LadNet { set => ladnet = value; get => ladnet; }

        public Common.Programs.STLs.IStlNet StlNet { set => stlnet = value; get => stlnet; }

        public Common.Programs.FBDs.IFbdNet FbdNet { set => fbdnet = value; get => fbdnet; }

        /// <summary>
        /// Type of the source being read: an explicit SourceType wins, then the ladder net's
        /// ProgType, then the owning core's type.
        /// </summary>
        public Common.Programs.Ladders.Enum_ProgramType ProgramType =>
            sourcetype ?? ladnet?.ProgType ?? parent.ProgramType;

        public Common.Programs.Ladders.Enum_ProgramType? SourceType { set => sourcetype = value; get => sourcetype; }

        public Common.Programs.Ladders.Enum_ProgramType TargetType { set => targettype = value; get => targettype; }

        public Common.Programs.Converts.Logics.ILogicError Error { set => error = value; get => error; }

        /// <summary>
        /// Null until BuildExp finishes without an error; CheckFusion, CheckFbdUnsupported and the
        /// BuildBack methods return without work while it is null.
        /// </summary>
        public LogicDoubleFlower Flower => flower;

        /// <summary>
        /// Kahn's topological sort. Tick0 of each node is set to its count of incoming edges; nodes
        /// at zero seed topos, and each visited node lowers the count of every node its outgoing
        /// edges reach, appending a node once its count drops to zero. The callback runs once per
        /// node in that order, so the BuildExp callbacks always find a predecessor's Expr already
        /// built. Nodes on a cycle never reach zero, stay out of topos and keep a positive Tick0,
        /// which Check relies on.
        /// </summary>
        protected void Topology(Action<Common.Programs.Converts.Logics.ILogicNode> callback)
        {
            topos.Clear();
            foreach (var node in nodes) {
                node.Tick0 = node.BackEdges.Count();
                if (node.Tick0 == 0)
                    topos.Add(node);
            }
            // Count is read on every pass, so nodes appended below are visited by this same loop;
            // topos doubles as the work queue.
            for (int i = 0; i < topos.Count(); i++) {
                var node = topos[i];
                callback?.Invoke(node);
                foreach (LogicEdge x in node.NextEdges) {
                    Common.Programs.Converts.Logics.ILogicNode y = x.To;
                    // Example: a node with two incoming edges starts at Tick0 2 and is appended
                    // only after the second of its feeding nodes has been visited.
                    if (--y.Tick0 <= 0) topos.Add(((LogicNode)x.To));
                }
            }
        }

        /// <summary>
        /// Reads the network into the graph, validates it and builds the expression flower, leaving
        /// the results in error and flower. Does nothing without a parent; a ProgramType outside
        /// the three cases adds nothing to the graph before the later stages run.
        /// </summary>
        public void Build()
        {
            if (parent == null) 
                return;
            switch (ProgramType) {
            case Common.Programs.Ladders.Enum_ProgramType.Lad:
                BuildLad();
                break;
            case Common.Programs.Ladders.Enum_ProgramType.FBD:
                BuildFbd();
                break;
            case Common.Programs.Ladders.Enum_ProgramType.STL:
                BuildStl();
                break;
            }
            // Check runs even when the reader set error; its own loops stop at an existing error
            // and it then skips the cycle test, and BuildExp returns at once, so no new flower is
            // built.
            Check();
            BuildExp();
            // CheckFusion and CheckFbdUnsupported only act on a flower, and either may replace
            // error with a Fusion or SpecialInstEffectBeforeOr error.
            CheckFusion();
            // The before-OR check applies only when a ladder or STL network is converted into FBD.
            if (ProgramType != TargetType && TargetType == Common.Programs.Ladders.Enum_ProgramType.FBD)
                CheckFbdUnsupported();
        }

        /// <summary>
        /// Reads the ladder net in three steps: reset every pin's LID, then for each unit give its
        /// unrouted pins fresh nodes and flood each node along connected lines (STEP 1 and 2), and
        /// finally add one edge per element between the nodes of its pins (STEP 3). Returns without
        /// work when ladnet is null.
        /// </summary>
        public void BuildLad()
        {
            if (ladnet == null) 
                return;
            var ladunits = ladnet.GetAll();   //{@s,@B0}
            var tasks = new List<LogicTaskLad>();
            foreach (var ladunit in ladunits) {                //默认变成 {@ID=-1}    {i=0}
                // Every pin starts at -1, meaning it is on no wire yet; STEP 1 and STEP 2 route
                // only pins whose LID is negative, so values left from an earlier Build would
                // otherwise be read as already routed.
                ladunit.LID0 = ladunit.LID1 = -1;
                for (int i = 0; i < ladunit.CountEA; i++)
                    ladunit.GetEA(i).LID = -1;
            }
            foreach (var ladunit in ladunits) {
#region STEP 1：带有旁路运算符的单元
                // Lines carry no logic: both ends of a vertical or horizontal line share one node,
                // and two tasks spread that node outward from both ends.
                if (ladunit.IsVLine) {//垂线
                    if (ladunit.LID0 < 0 || ladunit.LID1 < 0) {   //布线状态。
                        ladunit.LID0 = ladunit.LID1 = nodes.Count();//{节点数量}
                        tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Up, ladunit, nodes.Count()));
                        tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Down, ladunit, nodes.Count()));
                        nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                    }
                }
                else if (ladunit.IsHLine) {//横线
                    if (ladunit.LID0 < 0 || ladunit.LID1 < 0) {
                        ladunit.LID0 = ladunit.LID1 = nodes.Count();
                        tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Left, ladunit, nodes.Count()));
                        tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Right, ladunit, nodes.Count()));
                        nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                    }
                }
                else if (ladunit.CountEA > 0) { // 有旁路的运算符
                    for (int j = 0; j < ladunit.CountEA; j++) {
                        Common.Programs.Ladders.ILadEA ea = ladunit.GetEA(j);
                        if (ea.LID < 0) {    //布线状态
                            if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Left) {  //{@i,@LADEA_DIR_LEFT}
                                ea.LID = nodes.Count();   //{@chi}
                                tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Left, ladunit, ea, nodes.Count()));
                                nodes.Add(new LogicNode(this) { ID = nodes.Count() });
                            }
                            if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Right) {
                                ea.LID = nodes.Count();
                                tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Right, ladunit, ea, nodes.Count()));
                                nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                            }
                        }
                    }
                }
                else {
                    // Plain element: LID0 is its left pin and LID1 its right pin, each on its own
                    // fresh node, so the element becomes an edge between two different wires.
                    if (ladunit.LID0 < 0) {   //布线状态。
                        ladunit.LID0 = nodes.Count();//{节点数量}
                        tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Left, ladunit, nodes.Count()));
                        nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                    }
                    // An output's right pin still gets its own node. Unless CompanyStyle is Siemens
                    // it gets no task, so nothing to its right is joined to it.
                    if (ladunit.LID1 < 0) {   //布线状态。
                        ladunit.LID1 = nodes.Count();//{节点数量}
                        if (!ladunit.IsOutput || Common.App.MC.GS.CompanyStyle == Common.Programs.Ladders.Enum_CompanyStyle.Siemens)
                            tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Right, ladunit, nodes.Count()));
                        nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                    }
                }
#endregion
#region STEP 2:针对这些带有引脚的单元。引出导线。
                // Flood fill: each task stands at one pin or line end and copies its node ID onto
                // every still-unrouted neighbour it touches, and a neighbouring line also gets a
                // task of its own, so the ID travels along chains of lines. The list is drained
                // inside the per-unit loop, so each wire is labelled completely before the next
                // unit is looked at, and every pin it reached is skipped later because its LID is
                // no longer negative.
                if (tasks.Count() > 0) {//开始规划走线路线   【注： << 功能类似于迷宫消除的算法. >> 】
                    // tasks grows while it is walked; reading Count on each pass picks up the line
                    // tasks appended below.
                    for (int i = 0; i < tasks.Count(); i++) {
                        LogicTaskLad task = tasks[i];
                        // Cursor is the cell a task starts from; the default is the unit's last
                        // column and row. For a unit at X 3, Y 2 with Width 2, a Right task starts
                        // at x1 4 and probes column 5, while a Left task moves to x1 2 and probes
                        // that column.
                        int x1 = task.Unit.X + task.Unit.Width - 1;    //初始光标的位置。
                        int y1 = task.Unit.Y + task.Unit.Height - 1;   //标准写法　（坐标＋尺寸－１）=最后一个坐标。
                        if (task.E == Enum_LogicTaskLad.Left)
                            x1 = task.Unit.X - 1;
                        // For a vertical line an Up task uses the line's own Y and a Down task Y
                        // plus Height, so the probes below look at what meets the line's two ends.
                        if (task.E == Enum_LogicTaskLad.Up)
                            y1 = task.Unit.Y;
                        if (task.E == Enum_LogicTaskLad.Down)
                            y1 = task.Unit.Y + task.Unit.Height;
                        // Every other unit connects on its top row, and an EA adds its own Y
                        // offset to that row, so an EA at offset 1 on a unit at Y 4 probes row 5.
                        if (!task.Unit.IsVLine)
                            y1 = task.Unit.Y;//一般情况，把光标移动到一个正确的位置
                        if (task.EA != null)
                            y1 += task.EA.Y;//这是一个公式，上面的东西都是基础值。
                        // Every task except Right looks at the cell at x1: for a Left task that is
                        // the unit's left neighbour, for Up and Down the cell at the line's own
                        // column.
                        if (task.E != Enum_LogicTaskLad.Right) {//「中部」（左侧，右侧）正常探出线。
                            Common.Programs.Ladders.ILadUnit unit = ladnet.GetU(x1, y1);
                            if (unit != null && unit.IsHLine) {
                                // LID0 and LID1 of a line are always set together, so testing one
                                // shows the line is already on a wire and must not be queued
                                // again.
                                if (unit.LID1 < 0) {
                                    unit.LID0 = unit.LID1 = task.ID;
                                    tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Left, unit, task.ID));
                                }
                            }
                            else if (unit != null && unit.CountEA > 0) {
                                for (int k = 0; k < unit.CountEA; k++) {
                                    Common.Programs.Ladders.ILadEA ea = unit.GetEA(k);
                                    // Only a right-facing EA on the cursor row can be reached from
                                    // a wire on the right side of that unit.
                                    if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Right && y1 == unit.Y + ea.Y && ea.LID < 0) {
                                        ea.LID = task.ID;
                                    }
                                }
                            }
                            else if (unit != null && y1 == unit.Y && !unit.IsOutput && unit.LID1 < 0) {
                                unit.LID1 = task.ID;
                            }
                        }
                        // Every task except Left looks one cell right of the cursor, where
                        // left-facing EAs and left pins are joined in the same way.
                        if (task.E != Enum_LogicTaskLad.Left) {
                            Common.Programs.Ladders.ILadUnit unit = ladnet.GetU(x1 + 1, y1);
                            if (unit != null && unit.IsHLine) {
                                if (unit.LID0 < 0) {
                                    unit.LID0 = unit.LID1 = task.ID;
                                    tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Right, unit, task.ID));
                                }
                            }
                            else if (unit != null && unit.CountEA > 0) {
                                for (int k = 0; k < unit.CountEA; k++) {
                                    Common.Programs.Ladders.ILadEA ea = unit.GetEA(k);
                                    if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Left && y1 == unit.Y + ea.Y && ea.LID < 0) {
                                        ea.LID = task.ID;
                                    }
                                }
                            }
                            else if (unit != null && y1 == unit.Y && unit.LID0 < 0) {
                                unit.LID0 = task.ID;
                            }
                        }
                        // Every task except Down looks for a vertical line ending at the cursor
                        // from above, and every task except Up for one starting at the cursor; a
                        // line found takes the ID and is queued to keep going in the same
                        // direction.
                        if (task.E != Enum_LogicTaskLad.Down) {
                            Common.Programs.Ladders.ILadUnit unit = ladnet.GetV(x1, y1 - 1);
                            if (unit != null && unit.LID1 < 0) {
                                unit.LID0 = unit.LID1 = task.ID;
                                tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Up, unit, task.ID));
                            }
                        }
                        if (task.E != Enum_LogicTaskLad.Up) {
                            Common.Programs.Ladders.ILadUnit unit = ladnet.GetV(x1, y1);
                            if (unit != null && unit.LID0 < 0) {
                                unit.LID0 = unit.LID1 = task.ID;
                                tasks.Add(new LogicTaskLad(Enum_LogicTaskLad.Down, unit, task.ID));
                            }
                        }
                        // Each task is disposed once handled; the list keeps the references only
                        // until the Clear below.
                        task.Dispose();
                    }
                    tasks.Clear();
                }
#endregion
            }
#region STEP 3:把点连接起来呢
            // STEP 3 turns every element into edges between the nodes of its pins; lines are
            // skipped because they only shared node IDs, and a pin whose LID is still negative is
            // reported as Open.
            foreach (var ladunit in ladunits) {
                if (!ladunit.IsHLine && !ladunit.IsVLine) {
                    if (ladunit.CountEA > 0) {
                        var temp_tostarts = new List<Common.Programs.Ladders.ILadEA>();
                        var temp_toends = new List<Common.Programs.Ladders.ILadEA>();
                        bool exit = false;
                        for (int i = 0; i < ladunit.CountEA; i++) {
                            Common.Programs.Ladders.ILadEA ea = ladunit.GetEA(i);
                            if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Left)
                                temp_tostarts.Add(ea);
                            if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Right)
                                temp_toends.Add(ea);
                        }
                        // Any unrouted left EA ends this unit's check with an Open error, and its
                        // right EAs are then not looked at.
                        foreach (Common.Programs.Ladders.ILadEA x in temp_tostarts) {
                            if (x.LID < 0) {
                                error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { LadUnit = ladunit };
                                exit = true;
                                break;
                            }
                        }
                        if (!exit) {
                            foreach (Common.Programs.Ladders.ILadEA x in temp_toends) {
                                if (x.LID < 0) {
                                    error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { LadUnit = ladunit };
                                    exit = true;
                                    break;
                                }
                            }
                            if (!exit) {
                                // Edges form the full cross product of left and right EAs, each
                                // tagged with the EA IDs it joins; two left EAs and one right EA
                                // give two edges into the same right node.
                                foreach (Common.Programs.Ladders.ILadEA i0 in temp_tostarts) {
                                    foreach (Common.Programs.Ladders.ILadEA i1 in temp_toends) {
                                        LogicNode n0 = nodes[i0.LID];
                                        LogicNode n1 = nodes[i1.LID];
                                        var edge = new LogicEdge(this) { LadUnit = ladunit, From = n0, To = n1, EAFrom = i0.ID, EATo = i1.ID };
                                        n0.NextEdges.Add(edge);
                                        n1.BackEdges.Add(edge);
                                        edges.Add(edge);
                                    }
                                }
                            }
                        }
                    }
                    else if (ladunit.LID0 < 0 || ladunit.LID1 < 0) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { LadUnit = ladunit };
                    }
                    else if (ladunit.LID0 == ladunit.LID1) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Short) { LadUnit = ladunit };
                    }
                    else {
                        // Edges always run from the left pin's node to the right pin's node, so
                        // Topology visits a wire before the wires to its right on the same path.
                        LogicNode n0 = nodes[ladunit.LID0];
                        LogicNode n1 = nodes[ladunit.LID1];
                        var edge = new LogicEdge(this) { LadUnit = ladunit, From = n0, To = n1 };
                        n0.NextEdges.Add(edge);
                        n1.BackEdges.Add(edge);
                        edges.Add(edge);
                    }
                }
            }
#endregion
        }



        /// <summary>
        /// Same three steps as BuildLad, on the FBD net: reset LIDs, give every unrouted pin or
        /// line a node and flood it along lines, then check the wiring and add edges. Besides
        /// internal edges of each block, STEP 3 adds edges that carry operands written on pins,
        /// each from or to a fresh node. Returns without work when fbdnet is null.
        /// </summary>
        public void BuildFbd()
        {
            if (fbdnet == null) 
                return;
            var fbdunits = fbdnet.GetAll();
            var tasks = new List<LogicTaskFbd>();
            // Unit and value LIDs start at -1, so only a negative LID counts as unrouted in the
            // steps below; null values are skipped.
            foreach (var fbdunit in fbdunits) {                //默认变成 {@ID=-1}    {i=0}
                fbdunit.LID0 = fbdunit.LID1 = -1;
                for (int i = 0; i < fbdunit.Count; i++) {
                    Common.Programs.FBDs.IFbdVal val = fbdunit[i];
                    if (val != null)
                        val.LID = -1;
                }
            }
            foreach (var fbdunit in fbdunits) {
#region STEP 1：把所有的「图形元素」全部赋值为不同的LID，等到STEP2再进行颜色归类。
                // As in BuildLad, a line's two ends share one node and get one task each.
                if (fbdunit.IsVLine) {//垂线
                    if (fbdunit.LID0 < 0 || fbdunit.LID1 < 0) {   //布线状态。
                        fbdunit.LID0 = fbdunit.LID1 = nodes.Count();//{节点数量}
                        tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Up, fbdunit, nodes.Count()));
                        tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Down, fbdunit, nodes.Count()));
                        nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                    }
                }
                else if (fbdunit.IsHLine) {//横线
                    if (fbdunit.LID0 < 0 || fbdunit.LID1 < 0) {
                        fbdunit.LID0 = fbdunit.LID1 = nodes.Count();
                        tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Left, fbdunit, nodes.Count()));
                        tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Right, fbdunit, nodes.Count()));
                        nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                    }
                }
                else if (fbdunit.IsBase) {//基本图形
                    for (int i = 0; i < fbdunit.Count; i++) {
                        var val = fbdunit[i];
                        if (val.LID < 0) {
                            val.LID = nodes.Count();//{节点数量}
                            tasks.Add(new LogicTaskFbd(i == 0 ? Enum_LogicTaskFbd.LeftHand : Enum_LogicTaskFbd.Left, val, nodes.Count()));
                            nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                        }
                    }
                }
                else if (fbdunit.LadUnit != null && fbdunit.LadUnit.CountEA > 0) {
                    for (int i = 0; i < fbdunit.LadUnit.CountEA; i++) {
                        var ea = fbdunit.LadUnit.GetEA(i);
                        var val = fbdunit[i + 2];
                        if (val != null && val.LID < 0) {//布线状态
                            if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Left) {  //{@i,@LADEA_DIR_LEFT}
                                val.LID = nodes.Count();   //{@chi}
                                tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Left, val, nodes.Count()));
                                nodes.Add(new LogicNode(this) { ID = nodes.Count() });
                            }
                            if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Right) {
                                val.LID = nodes.Count();
                                tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Right, val, nodes.Count()));
                                nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                            }
                        }
                    }
                }
                else if (fbdunit.IsRect) {//矩形框
                    if (fbdunit[0] != null && fbdunit[0].LID < 0) {
                        fbdunit[0].LID = nodes.Count();//{节点数量}
                        if (fbdunit.IsShowENO)
                            tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Right, fbdunit[0], nodes.Count()));
                        nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                    }
                    if (fbdunit[1] != null && fbdunit[1].LID < 0) {
                        fbdunit[1].LID = nodes.Count();//{节点数量}
                        if (fbdunit.IsShowEN)
                            tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Left, fbdunit[1], nodes.Count()));
                        nodes.Add(new LogicNode(this) { ID = nodes.Count() });   //创建新节点。
                    }
                }
#endregion
#region STEP 2:针对这些带有引脚的单元。引出导线。
                // Flood fill as in BuildLad, using GetValueRightInside and GetValueLeftInside to
                // find values; a value found is joined only when HasRoute is set and it is still
                // unrouted.
                if (tasks.Count() > 0) {//开始规划走线路线   【注： << 功能类似于迷宫消除的算法. >> 】
                    for (int i = 0; i < tasks.Count(); i++) {
                        LogicTaskFbd task = tasks[i];
                        // A value task starts from the unit's X and Y plus the value's offset, one
                        // column further left for a right-side value: a left value at offset X 0
                        // on a unit at X 5 starts at 5, a right value at offset X 3 starts at 7
                        // and so probes column 8. Line tasks start on the line itself, with Left
                        // moving one column left and Down one row down.
                        int x1 = task.Unit.X;    //没有值的单元【初始光标的位置】。
                        int y1 = task.Unit.Y;
                        if (task.Val != null) {
                            x1 += task.Val.X + (task.Val.IsLeft ? 0 : -1);   //【左侧挑选x0，右侧挑选x1】
                            y1 += task.Val.Y;
                        }
                        else {
                            if (task.E == Enum_LogicTaskFbd.Left)
                                x1--;
                            if (task.E == Enum_LogicTaskFbd.Down)
                                y1++;
                        }
                        // Left-side probe: a horizontal line found there continues the wire
                        // leftward; otherwise the value GetValueRightInside reports at that point
                        // is joined.
                        if (task.E != Enum_LogicTaskFbd.Right) {//「中部」（左侧，右侧）正常探出线。
                            Common.Programs.FBDs.IFbdUnit unit = fbdnet.GetU(x1, y1);
                            Common.Programs.FBDs.IFbdVal val = unit?.GetValueRightInside(x1, y1);
                            if (unit != null && unit.IsHLine) {
                                if (unit.LID1 < 0) {
                                    unit.LID0 = unit.LID1 = task.ID;
                                    tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Left, unit, task.ID));
                                }
                            }
                            else if (val != null && val.HasRoute && val.LID < 0) {
                                val.LID = task.ID;
                            }
                        }
                        // Right-side probe, mirroring the left one with GetValueLeftInside on the
                        // next column.
                        if (task.E != Enum_LogicTaskFbd.Left) {//对LAD的单元操作，左远探出线。
                            Common.Programs.FBDs.IFbdUnit unit = fbdnet.GetU(x1 + 1, y1);//横线和垂线都占据一个位置，这就确定了偏移位置。
                            Common.Programs.FBDs.IFbdVal val = unit?.GetValueLeftInside(x1 + 1, y1);
                            if (unit != null && unit.IsHLine) {
                                if (unit.LID0 < 0) {
                                    unit.LID0 = unit.LID1 = task.ID;
                                    tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Right, unit, task.ID));
                                }
                            }
                            else if (val != null && val.HasRoute && val.LID < 0) {
                                val.LID = task.ID;
                            }
                        }
                        // Vertical probes work as in BuildLad: a segment found above continues Up
                        // and a segment found at the cursor continues Down.
                        if (task.E != Enum_LogicTaskFbd.Down) {
                            Common.Programs.FBDs.IFbdUnit unit = fbdnet.GetV(x1, y1 - 1);
                            if (unit != null && unit.LID1 < 0) {
                                unit.LID0 = unit.LID1 = task.ID;
                                tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Up, unit, task.ID));
                            }
                        }
                        if (task.E != Enum_LogicTaskFbd.Up) {
                            Common.Programs.FBDs.IFbdUnit unit = fbdnet.GetV(x1, y1);
                            if (unit != null && unit.LID0 < 0) {
                                unit.LID0 = unit.LID1 = task.ID;
                                tasks.Add(new LogicTaskFbd(Enum_LogicTaskFbd.Down, unit, task.ID));
                            }
                        }
                        task.Dispose();
                    }
                    tasks.Clear();
                }
#endregion
            }
#region STEP 3:把点连接起来呢
            // STEP 3 checks that each line touches something at both ends, checks for pins of one
            // unit tied together, and then adds edges. A failed line check or a Short on a plain
            // box skips the rest of that unit with continue; the other Short errors are recorded
            // and edges are still added.
            foreach (var fbdunit in fbdunits) {
                if (fbdunit.IsHLine) {
#region 横线
                    //水平线左侧测试
                    var u0 = fbdnet.GetU(fbdunit.X - 1, fbdunit.Y);
                    // Left end of a horizontal line: it is open unless the cell to its left can
                    // route to the right at this point or a vertical segment sits at column X - 1
                    // on row Y - 1 or row Y.
                    var u1 = fbdnet.GetV(fbdunit.X - 1, fbdunit.Y - 1);
                    var u2 = fbdnet.GetV(fbdunit.X - 1, fbdunit.Y);
                    if ((u0 == null || !u0.CanRoute(fbdunit.X - 1, fbdunit.Y, Common.Programs.FBDs.Enum_FbdDirection.Right)) && u1 == null && u2 == null) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { FbdUnit = fbdunit };
                        continue;
                    }
                    //水平线右侧测试
                    var u3 = fbdnet.GetU(fbdunit.X + 1, fbdunit.Y);
                    // Right end: the same test one column further, with the vertical segments
                    // looked up at column X.
                    u1 = fbdnet.GetV(fbdunit.X, fbdunit.Y - 1);
                    u2 = fbdnet.GetV(fbdunit.X, fbdunit.Y);
                    if ((u3 == null || !u3.CanRoute(fbdunit.X, fbdunit.Y, Common.Programs.FBDs.Enum_FbdDirection.Left)) && u1 == null && u2 == null) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { FbdUnit = fbdunit };
                        continue;
                    }
#endregion
                }

                if (fbdunit.IsVLine) {
#region 垂线
                    //垂直线上侧测试
                    var u1 = fbdnet.GetV(fbdunit.X, fbdunit.Y - 1);
                    // Top of a vertical line: open unless another vertical segment sits above, the
                    // unit at its column routes right, or the unit in the next column routes left
                    // on row Y.
                    var u4 = fbdnet.GetU(fbdunit.X, fbdunit.Y);
                    var u3 = fbdnet.GetU(fbdunit.X + 1, fbdunit.Y);
                    if ((u4 == null || !u4.CanRoute(fbdunit.X, fbdunit.Y, Common.Programs.FBDs.Enum_FbdDirection.Right)) &&
                        ((u3 == null || !u3.CanRoute(fbdunit.X, fbdunit.Y, Common.Programs.FBDs.Enum_FbdDirection.Left)) && u1 == null)) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { FbdUnit = fbdunit };
                        continue;
                    }
                    //垂直线下侧测试
                    u1 = fbdnet.GetV(fbdunit.X, fbdunit.Y + 1);
                    // Bottom end: the same test on row Y + 1; only that one row is checked, so a
                    // vertical line is treated here as spanning a single row.
                    u4 = fbdnet.GetU(fbdunit.X, fbdunit.Y + 1);
                    u3 = fbdnet.GetU(fbdunit.X + 1, fbdunit.Y + 1);
                    if ((u4 == null || !u4.CanRoute(fbdunit.X, fbdunit.Y + 1, Common.Programs.FBDs.Enum_FbdDirection.Right)) &&
                        ((u3 == null || !u3.CanRoute(fbdunit.X, fbdunit.Y + 1, Common.Programs.FBDs.Enum_FbdDirection.Left)) && u1 == null)) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { FbdUnit = fbdunit };
                        continue;
                    }
#endregion
                }
                // Any two values of a basic gate on one node, two inputs or an input and its
                // output, are reported as Short.
                if (fbdunit.IsBase) {
                    //基础门不能自短接，输入的是一样的节点
                    for (int i = 0; i < fbdunit.Count; i++) {
                        for (int j = i + 1; j < fbdunit.Count; j++) {
                            if (fbdunit[i].LID == fbdunit[j].LID)//输入的是一样的节点
    error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Short) { FbdUnit = fbdunit };
                        }
                    }
                }
                else if (fbdunit.IsRect) {
                    //【共享节点】比如 插线圈和设置线圈， 他们的 左侧和右侧 都 「属于一个节点」。
                    if (fbdunit.LadUnit != null && fbdunit.LadUnit.CountEA > 0) {
                        // For a box with EAs only EA-typed values are compared, since its values 0
                        // and 1 were not routed in STEP 1 and would both still hold -1.
                        for (int i = 0; i < fbdunit.Count; i++) {
                            if (fbdunit[i].Type.LadEAType != null) { //矩形类型 * 其中之一
                                for (int j = i + 1; j < fbdunit.Count; j++) {
                                    if (fbdunit[j].Type.LadEAType != null && fbdunit[i].LID == fbdunit[j].LID)//同属于一个新的点。
                                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Short) { FbdUnit = fbdunit };
                                }
                            }
                        }
                    }
                    else if (fbdunit[0].LID == fbdunit[1].LID) {//这种类型就是引出了两根导线，可是它们居然还是相同的。
                        // Values 0 and 1 of a plain box on one wire would make the box's internal
                        // edge a self-loop.
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Short) { FbdUnit = fbdunit };
                        continue;
                    }
                }
                // Values that can be routed but have no wire carry a written operand instead;
                // these become edges of their own so the operand appears in the expressions.
                if (!fbdunit.IsHLine && !fbdunit.IsVLine) {
                    for (int i = 0; i < fbdunit.Count; i++) {
                        Common.Programs.FBDs.IFbdVal val = fbdunit[i];
                        if (val.CanRoute == true && val.HasRoute == false) {
                            bool visible = false;
                            // Visibility: always on a basic gate; on other units value 0 only with
                            // IsShowENO, value 1 only with IsShowEN, and any other value always.
                            // EA boxes then keep only EA-typed values.
                            if (fbdunit.IsBase || (val.ID != 0 || fbdunit.IsShowENO) && (val.ID != 1 || fbdunit.IsShowEN))
                                visible = true;
                            if (fbdunit.LadUnit != null && fbdunit.LadUnit.CountEA > 0 && val.Type.LadEAType == null)
                                visible = false;
                            if (visible) {
                                // A right-side value with HasValue becomes an edge from its pin
                                // node to a new sink node, carrying the value's LadUnit moved to
                                // the value's absolute cell, parent position plus the value's
                                // offset. A right value without HasValue adds nothing.
                                if (val.IsRight) {
                                    if (val.HasValue) {
                                        val.LadUnit.X = val.Parent.X + val.X;
                                        val.LadUnit.Y = val.Parent.Y + val.Y;
                                        LogicNode n0 = nodes[val.LID];
                                        LogicNode n1 = new LogicNode(this) { ID = nodes.Count() };
                                        var edge = new LogicEdge(this) { LadUnit = val.LadUnit, FbdVal = val, From = n0, To = n1 };
                                        n0.NextEdges.Add(edge);
                                        n1.BackEdges.Add(edge);
                                        edges.Add(edge);
                                        nodes.Add(n1);
                                    }
                                }
                                else {                                          //  左侧展示的时候需要 变换为 右侧展示。
                                    // A left-side value becomes an edge from a new source node
                                    // into its pin node, so an operand written on an input starts
                                    // a path.
                                    val.LadUnit.X = val.Parent.X + val.X;       //修改单元坐标。
                                    val.LadUnit.Y = val.Parent.Y + val.Y;       //修改单元坐标。
                                    LogicNode n1 = new LogicNode(this) { ID = nodes.Count() };
                                    LogicNode n0 = nodes[val.LID];
                                    var edge = new LogicEdge(this) { LadUnit = val.LadUnit, FbdVal = val, From = n1, To = n0 };
                                    n1.NextEdges.Add(edge);
                                    n0.BackEdges.Add(edge);
                                    edges.Add(edge);
                                    nodes.Add(n1);
                                }
                            }
                        }
                    }
#region 针对LAD的每一个「EA旁路操作数」的共同左侧点，和共同右侧点，相互建立边。
                    // An EA box gets one edge from every EA-typed left value to every EA-typed
                    // right value, tagged with the value indexes in FbdFrom and FbdTo.
                    if (fbdunit.LadUnit != null && fbdunit.LadUnit.CountEA > 0) {  //小窍门：基础门不可能有EA旁路的。
                        for (int i = 0; i < fbdunit.Count; i++) {
                            Common.Programs.FBDs.IFbdVal val0 = fbdunit[i];
                            if (val0.Type.LadEAType != null && val0.IsLeft) {//EA旁路操作符的左侧。
                                for (int j = 0; j < fbdunit.Count; j++) {
                                    Common.Programs.FBDs.IFbdVal val1 = fbdunit[j];
                                    if (val1.Type.LadEAType != null && val1.IsRight) {//EA旁路操作符的右侧。
                                        var n0 = nodes[val0.LID];
                                        var n1 = nodes[val1.LID];
                                        var edge = new LogicEdge(this) { FbdUnit = fbdunit, FbdFrom = i, FbdTo = j, From = n0, To = n1 };
                                        n0.NextEdges.Add(edge);
                                        n1.BackEdges.Add(edge);
                                        edges.Add(edge);
                                    }
                                }
                            }
                        }
                    }
#endregion
                    else {
#region 针对基础结构的出口>>入口的路线规划 【一般的图形块，只有一条迷宫路线（outLeft==>inLeft）】
                        //需要注意的是：基础门块需要 多个入口。
                        //「输入」优先于「相应」连接起来。
                        //　　　　　　　　　　（01） 
                        //图形元素从基础门单元引出导线		（0-21) ==> (01) ==> (11）
                        // * -- (inLeft) [*]  AND  [*] (outRight)-- *
                        for (int i = 1; i < fbdunit.Count; i++) {
                            // Internal edges run from inputs to value 0. A basic gate links every
                            // value from 1 up, so one with three values gets edges 1 to 0 and 2 to
                            // 0; other boxes stop after value 1.
                            if (i > 1 && !fbdunit.IsBase)   // {1} 基础单元的特性
                                break;
                            Common.Programs.FBDs.IFbdVal val1 = fbdunit[i];//1 (inLeft)
                            Common.Programs.FBDs.IFbdVal val0 = fbdunit[0];//0 (outRight)
                            var n0 = nodes[val1.LID];
                            var n1 = nodes[val0.LID];
                            var edge = new LogicEdge(this) { FbdUnit = fbdunit, FbdFrom = i, FbdTo = 0, From = n0, To = n1 };
                            n0.NextEdges.Add(edge);
                            n1.BackEdges.Add(edge);
                            edges.Add(edge);
                        }
#endregion
                    }
                }
            }
#endregion
        }


        /// <summary>
        /// Builds the graph by running the STL instruction list on a stack. Each LogicStackItem is
        /// a sub-graph given by its entry node From and exit node To: Load pushes one, AND extends
        /// the top in series, AndBack and OrBack place items side by side between new entry and
        /// exit nodes, and Output joins the top two in series. RESTART instructions end paths and
        /// are collected in menu_restart, from which the connected nodes are finally gathered into
        /// nodes; until that last step nodes stays empty.
        /// </summary>
        public void BuildStl()
        {
            if (stlnet == null) 
                return;
            // stack holds open sub-graphs, stack_mps the copies saved by MPush for MLoad and MPop,
            // menu_restart the items whose To ends a path.
            var stack = new List<LogicStackItem>();
            var stack_mps = new List<LogicStackItem>();
            var menu_restart = new List<LogicStackItem>();
            // Provisional IDs only; the final loop of this method sets each ID to the node's
            // index.
            int nodeindex = 0;
            // Reading stops at the first instruction that sets error; logic types not listed in
            // the switch leave the graph and the stacks untouched.
            for (int i = 0; error == null && i < stlnet.Count; i++) {
                Common.Programs.STLs.IStlUnit stlunit = stlnet[i];
                Common.Programs.Converts.Logics.ILogicNode p0 = null;
                Common.Programs.Converts.Logics.ILogicEdge edge = null;
                LogicStackItem stackitem = null, stackitem0 = null, stackitem1 = null;
                switch (stlunit.Type.Logic) {
                case Common.Programs.STLs.Enum_StlLogicType.Load:
                    // Load: a fresh entry and exit node joined by the instruction's edge, pushed
                    // as a new item.
                    stackitem = new LogicStackItem();
                    stackitem.From = new LogicNode(this) { ID = nodeindex++ };
                    stackitem.To = new LogicNode(this) { ID = nodeindex++ };
                    edge = new LogicEdge(this) { From = stackitem.From, To = stackitem.To, StlUnit = stlunit };
                    edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                    edges.Add((LogicEdge)edge);
                    stack.Add(stackitem);
                    break;
                case Common.Programs.STLs.Enum_StlLogicType.AND:
                    stackitem = stack.LastOrDefault();
                    if (stackitem == null) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                    }
                    else {
                        // AND: appends the instruction in series, so the top item's exit becomes
                        // the new node beyond the instruction's edge.
                        p0 = new LogicNode(this) { ID = nodeindex++ };
                        edge = new LogicEdge(this) { From = stackitem.To, To = p0, StlUnit = stlunit };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        stackitem.To = p0;
                    }
                    break;
                case Common.Programs.STLs.Enum_StlLogicType.AndBack:
                    stackitem = stack.LastOrDefault();
                    if (stackitem == null) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                    }
                    else {
                        // AndBack: the instruction becomes its own path between two new nodes, and
                        // virtual edges link those same nodes to the top item's entry and exit, so
                        // the instruction and the top item sit side by side; the new item replaces
                        // the top.
                        stackitem0 = new LogicStackItem();
                        stackitem0.From = new LogicNode(this) { ID = nodeindex++ };
                        stackitem0.To = new LogicNode(this) { ID = nodeindex++ };
                        edge = new LogicEdge(this) { From = stackitem0.From, To = stackitem.From, IsVirtual = true };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        edge = new LogicEdge(this) { From = stackitem.To, To = stackitem0.To, IsVirtual = true };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        edge = new LogicEdge(this) { From = stackitem0.From, To = stackitem0.To, StlUnit = stlunit };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        stack.RemoveAt(stack.Count() - 1);
                        stack.Add(stackitem0);
                    }
                    break;
                case Common.Programs.STLs.Enum_StlLogicType.Output:
                    // Output needs two items: the top item's entry node absorbs the exit of the
                    // item below, putting them in series, and the lower item then ends where the
                    // top one did before the top is popped.
                    if (stack.Count() < 2) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                    }
                    else {
                        stackitem = stack.LastOrDefault();
                        stackitem0 = stack[stack.Count() - 2];
                        // _EatWithStack also rewrites every stack and saved-stack item that
                        // pointed at the absorbed node.
                        _EatWithStack(stackitem.From, stackitem0.To, stack, stack_mps);
                        stackitem0.To = stackitem.To;
                        stack.RemoveAt(stack.Count() - 1);
                    }
                    break;
                case Common.Programs.STLs.Enum_StlLogicType.OrBack:
                    if (stack.Count() < 2) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                    }
                    else {
                        // OrBack: the top two items are joined by virtual edges between one new
                        // entry and one new exit node, putting them side by side, and the pair is
                        // replaced by the new item.
                        stackitem0 = new LogicStackItem();
                        stackitem = stack.LastOrDefault();
                        stackitem1 = stack[stack.Count() - 2];
                        stackitem0.From = new LogicNode(this) { ID = nodeindex++ };
                        stackitem0.To = new LogicNode(this) { ID = nodeindex++ };
                        edge = new LogicEdge(this) { From = stackitem0.From, To = stackitem1.From, IsVirtual = true };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        edge = new LogicEdge(this) { From = stackitem1.To, To = stackitem0.To, IsVirtual = true };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        edge = new LogicEdge(this) { From = stackitem0.From, To = stackitem.From, IsVirtual = true };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        edge = new LogicEdge(this) { From = stackitem.To, To = stackitem0.To, IsVirtual = true };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        stack.RemoveAt(stack.Count() - 1);
                        stack.RemoveAt(stack.Count() - 1);
                        stack.Add(stackitem0);
                    }
                    break;

                case Common.Programs.STLs.Enum_StlLogicType.ALD:
                    // ALD drops the top item; its nodes and edges stay in edges, but no stack item
                    // refers to them any more.
                    if (stack.Count() == 0) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                    }
                    else {
                        stack.RemoveAt(stack.Count() - 1);
                    }
                    break;
                case Common.Programs.STLs.Enum_StlLogicType.RESTART:
                    // A label instruction starts an isolated path of its own that goes straight
                    // into menu_restart without touching the stack.
                    if (stlunit.LadUnit?.IsLabel ?? false) {//如果是标记语句。
                        stackitem = new LogicStackItem();
                        stackitem.From = new LogicNode(this) { ID = nodeindex++ };
                        stackitem.To = new LogicNode(this) { ID = nodeindex++ };
                        edge = new LogicEdge(this) { From = stackitem.From, To = stackitem.To, StlUnit = stlunit };
                        edge.From.NextEdges.Add(edge); edge.To.BackEdges.Add(edge);
                        edges.Add((LogicEdge)edge);
                        menu_restart.Add(stackitem);
                    }
                    else if (stlunit.LadUnit.CountEA > 0) {              //如果操作数的数量大于0
                        var ss = new List<Common.Programs.Ladders.ILadEA>();
                        var ds = new List<Common.Programs.Ladders.ILadEA>();
                        for (int j = 0; j < stlunit.LadUnit.CountEA; j++) {
                            Common.Programs.Ladders.ILadEA ea = stlunit.LadUnit.GetEA(j);
                            if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Left)
                                ss.Add(ea);
                            if (ea.Dir == Common.Programs.Ladders.Enum_LadEADirection.Right)
                                ds.Add(ea);
                        }
                        if (stack.Count() < ss.Count()) {
                            error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                        }
                        else {
                            Common.Programs.Ladders.ILadEA dst = ds.LastOrDefault();
                            stackitem1 = new LogicStackItem();     //结束节点。
                            stackitem1.From = null;
                            // The end item borrows the entry of the first consumed item as its
                            // From, and is both recorded in menu_restart and pushed back on the
                            // stack.
                            stackitem1.To = new LogicNode(this) { ID = nodeindex++ };
                            menu_restart.Add(stackitem1);
                            for (int j = 0; j < ss.Count(); j++) {     //如果操作数的数量大于0, ss 左侧展示顺序 ；  ds 右侧展示顺序。
                                Common.Programs.Ladders.ILadEA src = ss[j];
                                // With four items on the stack and two left EAs, j 0 takes the
                                // item at index 2 and j 1 the item at index 3, the top.
                                stackitem = stack[stack.Count() - ss.Count() + j];  //平行状态的个数
                                if (stackitem1.From == null) //去第一个平行栈当做返回起点
                                    stackitem1.From = stackitem.From;     //暂时把左侧起点当成右侧起点。

                                edge = new LogicEdge(this) { From = stackitem.To, To = stackitem1.To, EAFrom = src.ID, EATo = dst != null ? dst.ID : -1, StlUnit = stlunit };
                                edge.From.NextEdges.Add(edge);
                                edge.To.BackEdges.Add(edge);
                                edges.Add((LogicEdge)edge);
                            }
                            stack.RemoveRange(stack.Count() - ss.Count(), ss.Count());
                            stack.Add(stackitem1);
                        }
                    }
                    else {
                        // Without EAs the instruction ends the top item's path in a new node; the
                        // new item sharing the top item's entry goes to menu_restart only, and the
                        // top item stays on the stack.
                        stackitem = stack.LastOrDefault();
                        if (stackitem != null) {
                            stackitem0 = new LogicStackItem();
                            stackitem0.From = stackitem.From;
                            stackitem0.To = new LogicNode(this) { ID = nodeindex++ };
                            edge = new LogicEdge(this) { From = stackitem.To, To = stackitem0.To, StlUnit = stlunit };
                            edge.From.NextEdges.Add(edge);
                            edge.To.BackEdges.Add(edge);
                            edges.Add((LogicEdge)edge);
                            menu_restart.Add(stackitem0);
                        }
                        else {
                            // With an empty stack the instruction forms an isolated path of its
                            // own.
                            stackitem = new LogicStackItem();
                            stackitem.From = new LogicNode(this) { ID = nodeindex++ };
                            stackitem.To = new LogicNode(this) { ID = nodeindex++ };
                            edge = new LogicEdge(this) { From = stackitem.From, To = stackitem.To, StlUnit = stlunit };
                            edge.From.NextEdges.Add(edge);
                            edge.To.BackEdges.Add(edge);
                            edges.Add((LogicEdge)edge);
                            menu_restart.Add(stackitem);
                        }
                    }
                    break;
                case Common.Programs.STLs.Enum_StlLogicType.MPush:
                    // 内部栈现在是 : 1  2   3 -> 5
                    // 外部栈是    :      3 -> 5
                    stackitem = stack.LastOrDefault();
                    if (stackitem == null) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                    }
                    else {
                        // MPush saves a clone of the top item on stack_mps; the stack itself is
                        // unchanged.
                        stackitem = (LogicStackItem)stackitem.Clone();
                        stack_mps.Add(stackitem);
                    }
                    break;
                case Common.Programs.STLs.Enum_StlLogicType.MLoad:
                    // MLoad overwrites the top item with a clone of the last saved item and keeps
                    // the saved one; MPop does the same and then discards it. Both need a saved
                    // item and a non-empty stack, reporting MStackEmpty or StackEmpty otherwise.
                    stackitem = stack_mps.LastOrDefault();
                    if (stackitem == null) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.MStackEmpty) { StlUnit = stlunit };
                    }
                    else if (stack.Count() == 0) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                    }
                    else {
                        stackitem = (LogicStackItem)stackitem.Clone();
                        stack[stack.Count() - 1] = stackitem;
                    }
                    break;
                case Common.Programs.STLs.Enum_StlLogicType.MPop:
                    stackitem = stack_mps.LastOrDefault();
                    if (stackitem == null) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.MStackEmpty) { StlUnit = stlunit };
                    }
                    else if (stack.Count() == 0) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.StackEmpty) { StlUnit = stlunit };
                    }
                    else {
                        stackitem = (LogicStackItem)stackitem.Clone();
                        stack[stack.Count() - 1] = stackitem;
                        stack_mps.RemoveAt(stack_mps.Count() - 1);
                    }
                    break;
                }
            }
            // A stack error ends the read here with nodes still empty.
            if (error != null) {    //第一阶段检查结果
                return;
            }
#region 检测「不连通」的节点，并把它们从Edges中摘出来
            // Connectivity pass: a breadth-first walk from every path end in menu_restart,
            // following edges both ways. Tick0 marks nodes already queued and Tick1 marks known
            // ends, both compared with this tick.
            int tick = Common.App.MC.CreateTick();
            var qs = new Queue<LogicNode>();
            foreach (var stackitem in menu_restart) {
                if (stackitem.To != null) {
                    stackitem.To.Tick0 = tick;
                    stackitem.To.Tick1 = tick;
                    qs.Enqueue(stackitem.To as LogicNode);
                }
            }
            while (qs.Count > 0) {
                var n0 = qs.Dequeue();
                // A node with no outgoing edge that is not a recorded end is a path that never
                // reached a RESTART: it is reported as Open and added to menu_restart as an end,
                // so the collection pass below still gathers it.
                if (n0.NextEdges.Count == 0 && n0.Tick1 != tick) {    //把没有后续节点，并且没有被标记过。
                    LogicEdge src = null;
                    // Among its incoming instruction edges, the one with the highest StlUnit ID is
                    // blamed.
                    foreach (LogicEdge edge in n0.BackEdges) {
                        if (edge.StlUnit != null) {
                            if (src == null || src.StlUnit == null || src.StlUnit.ID < edge.StlUnit.ID)
                                src = edge;
                        }
                    }
                    // An existing error is replaced only when it has no StlUnit or a lower StlUnit
                    // ID, so after the walk the error names the highest-ID unit among open ends
                    // that have one.
                    if (error == null || error.StlUnit == null || (src?.StlUnit != null && error.StlUnit.ID < src.StlUnit.ID)) {  //去深度最深的东西作为错误检查对象。
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open);
                        error.StlUnit = src?.StlUnit;
                    }
                    var item = new LogicStackItem();
                    item.From = src?.From;
                    item.To = n0;
                    menu_restart.Add(item);
                    n0.Tick1 = tick;
                }
                // Both directions are followed, so the whole connected part around each end is
                // visited; edges from a node to itself are skipped.
                foreach (LogicEdge edge in n0.BackEdges) {
                    if (edge.From != null && edge.From != n0 && edge.From.Tick0 != tick) {
                        edge.From.Tick0 = tick;
                        qs.Enqueue(edge.From as LogicNode);
                    }
                }
                foreach (LogicEdge edge in n0.NextEdges) {
                    if (edge.To != null && edge.To != n0 && edge.To.Tick0 != tick) {
                        edge.To.Tick0 = tick;
                        qs.Enqueue(edge.To as LogicNode);
                    }
                }
            }
            // Collection pass with a new tick: every distinct end node goes into nodes, then the
            // loop below walks nodes as a growing queue and appends each unseen node feeding a
            // node already in it.
            tick = Common.App.MC.CreateTick();               //记录Menu_restart的点到nodes集合里
            foreach (var stackitem in menu_restart) {
                if (stackitem.To != null && stackitem.To.Tick0 != tick) {
                    stackitem.To.Tick0 = tick;
                    nodes.Add((LogicNode)stackitem.To);
                }
            }
            // Nodes are appended while this loop runs, so it reaches them too and gives every
            // collected node its index as ID. A node from which no collected end can be reached is
            // never added to nodes.
            for (int i = 0; i < nodes.Count(); i++) {
                LogicNode n0 = nodes[i];
                n0.ID = i;
                foreach (LogicEdge item in n0.BackEdges) {
                    if (item.From.Tick0 != tick) {
                        item.From.Tick0 = tick;
                        nodes.Add((LogicNode)item.From);
                    }
                }
            }
#endregion
        }


        /// <summary>
        /// Validates the graph. For LAD and FBD, a dead end fed by certain elements is reported as
        /// Open; then, if no error exists yet, a topological sort detects cycles and reports them
        /// as Short.
        /// </summary>
        public void Check()
        {
            if (ProgramType == Common.Programs.Ladders.Enum_ProgramType.Lad) {
                foreach (var node in nodes) {
                    if (error != null) 
                        break;
                    if (node.NextEdges.Count() <= 0) {
                        // In LAD, a node with no outgoing edge fed by an element whose shape is
                        // Output or Input gives Open for that element; the first such node ends
                        // the loop.
                        var edge = node.BackEdges.FirstOrDefault(e => e.LadUnit?.Type?.Shape?.E == Common.Programs.Ladders.Enum_ILadUnitShape.Output
                        || e.LadUnit?.Type?.Shape?.E == Common.Programs.Ladders.Enum_ILadUnitShape.Input); // 能进没出口，梯形图除设置复位外终端节点必须输出口
                        if (edge != null) {
                            error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { LadUnit = edge.LadUnit };
                        }
                    }
                }
            }
            if (ProgramType == Common.Programs.Ladders.Enum_ProgramType.FBD) {
                foreach (var node in nodes) {
                    if (error != null)
                        break;
                    if (node.NextEdges.Count() <= 0) {
                        // In FBD, a dead end fed by an internal edge of a basic gate means that
                        // gate's value 0 leads nowhere.
                        var edge = node.BackEdges.FirstOrDefault(e => e.FbdUnit?.IsBase ?? false);
                        if (edge != null) {
                            error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Open) { FbdUnit = edge.FbdUnit };
                        }
                    }
                }
            }
            // A cycle leaves nodes out of topos; the first node with a positive remaining count is
            // on or behind the cycle, and the unit of its first incoming edge is reported. With
            // edges 1 to 2 and 2 to 1, both nodes keep count 1, so if node 1 comes first its edge
            // from node 2 is blamed.
            if (error == null) {
                Topology(null);
                if (topos.Count() < nodes.Count()) {
                    var edge = ((Common.Programs.Converts.Logics.ILogicNode)nodes.FirstOrDefault(n => n.Tick0 > 0)).BackEdges.FirstOrDefault();
                    error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Short) { LadUnit = edge.LadUnit, FbdUnit = edge.FbdUnit, StlUnit = edge.StlUnit };
                }
            }
        }

        /// <summary>
        /// Asks the flower for a fused unit under a fresh tick and, when one is found, reports a
        /// Fusion error on the matching STL, ladder or FBD unit for the source type; without a
        /// flower nothing is checked.
        /// </summary>
        public void CheckFusion()
        {
            if (flower == null) 
                return;
            var tick = Common.App.MC.CreateTick();
            var unit = flower.GetFusionUnit(tick);
            if (unit != null) {
                switch (ProgramType) {
                case Common.Programs.Ladders.Enum_ProgramType.STL:
                    error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Fusion) { StlUnit = unit.StlUnit };
                    break;
                case Common.Programs.Ladders.Enum_ProgramType.Lad:
                    error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Fusion) { LadUnit = unit };
                    break;
                // For FBD the unit's own FbdUnit is preferred, then the parent of the FBD value
                // behind its element at index 0; with neither, the error carries no unit.
                case Common.Programs.Ladders.Enum_ProgramType.FBD: // STL AND LAD CONTWORK FBD
                    if (unit.FbdUnit != null) {
                        // LAD CONTWORK or CONTWORK OUTPUT in FBD
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Fusion) { FbdUnit = unit.FbdUnit };
                    }
                    else if (unit[0]?.FbdVal?.Parent != null) {
                        // CONTWORK OUTPUT
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Fusion) { FbdUnit = unit[0].FbdVal.Parent };
                    }
                    else {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Fusion); // LAD
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Same reporting as CheckFusion, for the unit the flower returns from
        /// GetSpInstEffectBeforeOr; Build calls it only when a non-FBD source is converted to FBD.
        /// </summary>
        public void CheckFbdUnsupported()
        {
            if (flower == null) 
                return;
            var unit = flower.GetSpInstEffectBeforeOr();
            if (unit != null) {
                switch (ProgramType) {
                case Common.Programs.Ladders.Enum_ProgramType.STL:
                    error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.SpecialInstEffectBeforeOr) { StlUnit = unit.StlUnit };
                    break;
                case Common.Programs.Ladders.Enum_ProgramType.Lad:
                    error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.SpecialInstEffectBeforeOr) { LadUnit = unit };
                    break;
                case Common.Programs.Ladders.Enum_ProgramType.FBD: // STL AND LAD CONTWORK FBD
                    if (unit.FbdUnit != null) {
                        // LAD CONTWORK or CONTWORK OUTPUT in FBD
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.SpecialInstEffectBeforeOr) { FbdUnit = unit.FbdUnit };
                    }
                    else if (unit[0]?.FbdVal?.Parent != null) {
                        // CONTWORK OUTPUT
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.SpecialInstEffectBeforeOr) { FbdUnit = unit[0].FbdVal.Parent };
                    }
                    else {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.SpecialInstEffectBeforeOr); // LAD
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// Gives every node an expression with the reader-specific variant, then makes one sequence
        /// per sink node that got an expression, sorts them and builds the flower for TargetType.
        /// Skipped entirely when error is set, so no flower is built then.
        /// </summary>
        public void BuildExp()
        {
            if (error != null) 
                return;
            switch (ProgramType) {
            case Common.Programs.Ladders.Enum_ProgramType.STL:
                BuildExpStl();
                break;
            case Common.Programs.Ladders.Enum_ProgramType.Lad:
                BuildExpLad();
                break;
            case Common.Programs.Ladders.Enum_ProgramType.FBD:
                BuildExpFbd();
                break;
            }
            var exprs = new List<Common.Programs.Converts.Logics.ILogicExprSequ>();
            foreach (var node in nodes) {
                // Sinks hold the final results; nodes with outgoing edges are intermediate terms
                // already folded into their successors' expressions.
                if (node.NextEdges.Count() <= 0 && node.Expr != null) {
                    var item = new LogicExprSequ(node.Expr);
                    exprs.Add(item);
                }
            }
            // Sequences are ordered by comparing their root expressions.
            exprs.Sort((o0, o1) => o0.Root.CompareTo(o1.Root));
            flower = new LogicDoubleFlower(TargetType, exprs);
        }

        /// <summary>
        /// Computes node expressions in topological order: each incoming edge contributes its
        /// source node's expression ANDed with the element, and all contributions to one node are
        /// ORed. Edges of an EA unit are instead gathered and merged into one Ex expression.
        /// </summary>
        public void BuildExpLad()
        {
            if (error != null)
                return;

            //记录了路线相关的表达式
            var temps = new List<Common.Programs.Converts.Logics.ILogicExpr>();
            //旁路操作数  记录了路线相关的表达式
            var eatemps = new List<Common.Programs.Converts.Logics.ILogicExpr>();
            Common.Programs.Ladders.ILadUnit eaunit = null;
            // Closes the open EA group: the unit's own expression is appended after its input
            // expressions, the list is merged as Ex and the result becomes one OR term. A box fed
            // on its two left EAs by wires with expressions A and B is merged from the list A, B,
            // box.
            Action eatemps_merged = () => {
                var expr0 = new LogicExpr(this) { LadUnit = eaunit };
                eatemps.Add(expr0);
                var expr2 = (LogicExpr)LogicExpr.Merge(eatemps, Common.Programs.Converts.Logics.Enum_ILogicExpr.Ex, Common.Programs.Ladders.Enum_ProgramType.Lad);
                temps.Add(expr2);
                eatemps.Clear();
            };
            Topology(node => {
                temps.Clear();
                eatemps.Clear();
                eaunit = null;
                foreach (Common.Programs.Converts.Logics.ILogicEdge edge in node.BackEdges) {
                    var expr = new LogicExpr(this) { LadUnit = edge.LadUnit };
                    // Consecutive edges of one EA unit form one group, and a different EA unit or
                    // a plain edge closes the current group first. BuildLad adds all edges of an
                    // EA unit one after another, so they stay adjacent in each node's BackEdges.
                    if (edge.LadUnit.CountEA > 0) {
                        if (eaunit != null && edge.LadUnit != eaunit) {
                            eatemps_merged();
                        }
                        eatemps.Add(edge.From.Expr);
                        eaunit = edge.LadUnit;
                    }
                    else {
                        if (eaunit != null) {
                            eatemps_merged();
                        }
                        eaunit = null;
                        // Plain element: the wire's expression ANDed with the element.
                        var expr2 = (LogicExpr)LogicExpr.MergeAnd(edge.From.Expr, expr);
                        temps.Add(expr2);
                    }
                }
                if (eaunit != null) {
                    eatemps_merged();
                }
                // All terms are ORed into this node's Expr before any successor is visited, which
                // Topology's order ensures.
                var expr3 = (LogicExpr)LogicExpr.Merge(temps, Common.Programs.Converts.Logics.Enum_ILogicExpr.Or, Common.Programs.Ladders.Enum_ProgramType.Lad);
                node.Expr = expr3;
            });
        }

        /// <summary>
        /// FBD counterpart of BuildExpLad. Internal block edges take the source expression, apply
        /// pin conversions and, for boxes other than basic gates, AND in the box itself; edges of
        /// one unit are grouped and merged, and the groups are ORed into the node's expression.
        /// Operand edges instead set the node's expression directly and end the node.
        /// </summary>
        public void BuildExpFbd()
        {
            if (error != null) 
                return;
            var temps = new List<Common.Programs.Converts.Logics.ILogicExpr>();
            var ors = new List<Common.Programs.Converts.Logics.ILogicExpr>();
            Common.Programs.FBDs.IFbdUnit lastunit = null;
            Topology(node => {
                temps.Clear();
                ors.Clear();
                lastunit = null;
                // impl turns false once an operand edge has set node.Expr, and the group merge at
                // the end is then skipped.
                bool impl = true;
                foreach (Common.Programs.Converts.Logics.ILogicEdge edge in node.BackEdges) {
                    if (edge.FbdUnit != null) {
                        var expr = (LogicExpr)edge.From.Expr;
                        Common.Programs.FBDs.IFbdUnit unit = edge.FbdUnit;
                        Common.Programs.FBDs.IFbdVal val = unit[edge.FbdFrom];
                        Common.Programs.FBDs.IFbdVal val1 = unit[edge.FbdTo];
                        // A bare input operand as source: the pin's Conv is folded into the
                        // operand's ladder type instead of adding a term, e.g. RisingEdge gives
                        // NO_UP; Conv values not listed keep the current type, and the type is
                        // written only when it is not UNDEFINE.
                        if (expr != null && expr.IsDirectlyInput() && expr.LadUnit != null) { // INPUT
                            Common.Programs.Ladders.Enum_ILadUnitType type = expr.LadUnit.Type.E;
                            switch (val.Conv) {
                            case Common.Programs.FBDs.Enum_FbdValConv.Not:
                                type = Common.Programs.Ladders.Enum_ILadUnitType.NO; break;
                            case Common.Programs.FBDs.Enum_FbdValConv.RED:
                                type = Common.Programs.Ladders.Enum_ILadUnitType.NOT; break;
                            case Common.Programs.FBDs.Enum_FbdValConv.RisingEdge:
                                type = Common.Programs.Ladders.Enum_ILadUnitType.NO_UP; break;
                            case Common.Programs.FBDs.Enum_FbdValConv.FallingEdge:
                                type = Common.Programs.Ladders.Enum_ILadUnitType.NO_DOWN; break;
                            case Common.Programs.FBDs.Enum_FbdValConv.RLOAD:
                                type = Common.Programs.Ladders.Enum_ILadUnitType.RESET_IF; break;
                            case Common.Programs.FBDs.Enum_FbdValConv.UP:
                                type = Common.Programs.Ladders.Enum_ILadUnitType.NO_UP_DELAY; break;
                            case Common.Programs.FBDs.Enum_FbdValConv.DOWN:
                                type = Common.Programs.Ladders.Enum_ILadUnitType.NO_DOWN_DELAY; break;
                            }
                            if (type != Common.Programs.Ladders.Enum_ILadUnitType.UNDEFINE)
                                expr.LadUnit.Type = Core.Programs.Ladders.LadUnitType.Get(type);
                        }
                        else if (expr != null) {
                            // For any other source the Not bit of Conv ANDs in an expression for
                            // the value's LadInv.
                            if ((val.Conv & Common.Programs.FBDs.Enum_FbdValConv.Not) != 0) {
                                var work0 = new LogicExpr(this) { LadUnit = val.LadInv };
                                expr = (LogicExpr)LogicExpr.MergeAnd(expr, work0);
                            }
                        }
                        // Boxes other than basic gates add themselves: an input-shaped box whose
                        // source is a bare operand still typed UNDEFINE only retypes it, mapping
                        // NO_DOWN_BOX, RESET_IF_BOX and NO_BOX to contact types; any other
                        // input-shaped case, and any box whose ladder unit has no EAs, ANDs a term
                        // for the box and this edge's pin indexes.
                        if (!unit.IsBase) {
                            if (unit.LadUnit.Type.Shape.E == Common.Programs.Ladders.Enum_ILadUnitShape.Input) {
                                if (expr.IsDirectlyInput() && expr.LadUnit != null && expr.LadUnit.Type.E == Common.Programs.Ladders.Enum_ILadUnitType.UNDEFINE) {
                                    Common.Programs.Ladders.Enum_ILadUnitType type = expr.LadUnit.Type.E;
                                    switch (unit.LadUnit.Type.E) { // 非同样的转换，只是有差异的情况下
                                    case Common.Programs.Ladders.Enum_ILadUnitType.NO_DOWN_BOX: type = Common.Programs.Ladders.Enum_ILadUnitType.NO_DOWN; break;
                                    case Common.Programs.Ladders.Enum_ILadUnitType.RESET_IF_BOX: type = Common.Programs.Ladders.Enum_ILadUnitType.RESET_IF; break;
                                    case Common.Programs.Ladders.Enum_ILadUnitType.NO_BOX: type = Common.Programs.Ladders.Enum_ILadUnitType.NO; break;
                                    }
                                    expr.LadUnit.Type = Core.Programs.Ladders.LadUnitType.Get(type);
                                }
                                else {
                                    var work0 = new LogicExpr(this) { FbdUnit = unit, FbdFrom = edge.FbdFrom, FbdTo = edge.FbdTo };
                                    expr = (LogicExpr)LogicExpr.MergeAnd(expr, work0);
                                }
                            }
                            else if (unit.LadUnit != null && unit.LadUnit.CountEA == 0) {//其他类型的输入类型应该都是单输入的.
                                var work0 = new LogicExpr(this) { FbdUnit = unit, FbdFrom = edge.FbdFrom, FbdTo = edge.FbdTo };
                                expr = (LogicExpr)LogicExpr.MergeAnd(expr, work0);
                            }
                        }
                        // Edges of one unit are gathered in temps; when the unit changes, the
                        // previous group is merged as Ex with the box appended for an EA box, or
                        // otherwise with And for TONOT and Or for other types, and added to ors.
                        // This relies on one unit's edges being adjacent in BackEdges.
                        if (unit != lastunit && lastunit != null) {
                            if (lastunit.LadUnit != null && lastunit.LadUnit.CountEA > 0) {
                                var work0 = new LogicExpr(this) { FbdUnit = lastunit };
                                temps.Add(work0);
                                var work1 = (LogicExpr)LogicExpr.Merge(temps, Common.Programs.Converts.Logics.Enum_ILogicExpr.Ex, Common.Programs.Ladders.Enum_ProgramType.STL);
                                ors.Add(work1);
                                temps.Clear();
                            }
                            else {
                                var work = LogicExpr.Merge(temps, lastunit.Type.E == Common.Programs.FBDs.Enum_IFbdUnitType.TONOT ? Common.Programs.Converts.Logics.Enum_ILogicExpr.And : Common.Programs.Converts.Logics.Enum_ILogicExpr.Or, Common.Programs.Ladders.Enum_ProgramType.STL);//当数量大于一的时候，认为非门没有设置。// 带有非门的图形非置入与门队列中，因为非门本身是一个组合门。组合门不影响与门队列
                                ors.Add(work);
                                temps.Clear();
                            }
                        }
                        lastunit = unit;
                        temps.Add(expr);
                    }
                    else {// 特殊图形将出口侧的元素短接。
                        if (edge.LadUnit != null && edge.LadUnit.IsInput) {
                            var _LadUnit = (Core.Programs.Ladders.LadUnit)edge.LadUnit;
                            var clone = Core.Programs.Ladders.LadUnit.Create(_LadUnit.Parent, _LadUnit.Type);// 复制解决覆盖问题
                            clone.Load(_LadUnit);
                            var temp0 = new LogicExpr(this) { LadUnit = clone };
                            temp0.SetFbdValPos(edge.FbdVal);
                            node.Expr = temp0;
                            impl = false;
                            // The loop stops at the first operand edge, so further incoming edges
                            // of this node are not folded in.
                            break;
                        }
                        else if (edge.LadUnit != null && edge.LadUnit.IsOutput) {
                            var _LadUnit = (Core.Programs.Ladders.LadUnit)edge.LadUnit;
                            var clone = Core.Programs.Ladders.LadUnit.Create(_LadUnit.Parent, _LadUnit.Type);// 复制解决覆盖问题
                            clone.Load(_LadUnit);
                            var temp0 = new LogicExpr(this) { LadUnit = clone };
                            var temp1 = (LogicExpr)LogicExpr.MergeAnd(edge.From.Expr, temp0);
                            temp0.SetFbdValPos(edge.FbdVal);
                            node.Expr = temp1;
                            impl = false;
                            break;
                        }
                    }
                }
                // Closes the last open group the same way and ORs all groups into node.Expr.
                if (impl) {
                    if (lastunit != null) {
                        if (lastunit.LadUnit != null && lastunit.LadUnit.CountEA > 0) {
                            var temp = new LogicExpr(this) { FbdUnit = lastunit };
                            temps.Add(temp);
                            var expr = (LogicExpr)LogicExpr.Merge(temps, Common.Programs.Converts.Logics.Enum_ILogicExpr.Ex, Common.Programs.Ladders.Enum_ProgramType.FBD);
                            ors.Add(expr);
                            temps.Clear();
                        }
                        else {
                            var expr = LogicExpr.Merge(temps, lastunit.Type.E == Common.Programs.FBDs.Enum_IFbdUnitType.TONOT ? Common.Programs.Converts.Logics.Enum_ILogicExpr.And : Common.Programs.Converts.Logics.Enum_ILogicExpr.Or, Common.Programs.Ladders.Enum_ProgramType.FBD);//当数量大于一的时候，认为非门没有设置。
                            ors.Add(expr);
                            temps.Clear();
                        }
                    }
                    var expr0 = LogicExpr.Merge(ors, Common.Programs.Converts.Logics.Enum_ILogicExpr.Or, Common.Programs.Ladders.Enum_ProgramType.FBD);
                    node.Expr = expr0;
                    // A node with more than one outgoing edge is flagged IsBranch on its
                    // expression.
                    if (node.NextEdges.Count() > 1) {
                        node.Expr.IsBranch = true;
                    }
                }
            });
        }

        /// <summary>
        /// STL counterpart of BuildExpLad. Virtual edges from AndBack and OrBack pass the source
        /// expression through unchanged, so items placed side by side become OR terms of their join
        /// node; instruction edges AND in the instruction, and edges of an instruction whose ladder
        /// unit has EAs are grouped into one Ex expression.
        /// </summary>
        public void BuildExpStl()
        {
            if (error != null) 
                return;
            var temps = new List<Common.Programs.Converts.Logics.ILogicExpr>();
            var eatemps = new List<Common.Programs.Converts.Logics.ILogicExpr>();
            Common.Programs.Ladders.ILadUnit eaunit = null;
            Action eatemps_merged = () => {
                var expr0 = new LogicExpr(this) { LadUnit = eaunit };
                eatemps.Add(expr0);
                var expr2 = (LogicExpr)LogicExpr.Merge(eatemps, Common.Programs.Converts.Logics.Enum_ILogicExpr.Ex, Common.Programs.Ladders.Enum_ProgramType.STL);
                temps.Add(expr2);
                eatemps.Clear();
            };
            Topology(node => {
                temps.Clear();
                eatemps.Clear();
                eaunit = null;
                foreach (Common.Programs.Converts.Logics.ILogicEdge edge in node.BackEdges) {
                    if (edge.IsVirtual) {
                        temps.Add(edge.From.Expr);
                    }
                    else if ((edge.StlUnit.LadUnit?.CountEA ?? 0) > 0) {
                        if (eaunit != null && edge.StlUnit.LadUnit != eaunit) {
                            eatemps_merged();
                        }
                        eatemps.Add(edge.From.Expr);
                        eaunit = edge.StlUnit.LadUnit;
                    }
                    else {
                        if (eaunit != null) {
                            eatemps_merged();
                        }
                        var expr0 = new LogicExpr(this) { StlUnit = edge.StlUnit };
                        var expr1 = (LogicExpr)LogicExpr.MergeAnd(edge.From.Expr, expr0);
                        temps.Add(expr1);
                    }
                }
                if (eaunit != null) {
                    eatemps_merged();
                }
                var expr2 = (LogicExpr)LogicExpr.Merge(temps, Common.Programs.Converts.Logics.Enum_ILogicExpr.Or, Common.Programs.Ladders.Enum_ProgramType.STL);
                node.Expr = expr2;
            });
        }


        /// <summary>
        /// Lays the flower out as a ladder net: outputs may first be split into one sequence each,
        /// then the net is cleared, resized to the measured flower and refilled. Returns when error
        /// is set, there is no flower or no ladder net can be reached.
        /// </summary>
        public void BuildBackLad()
        {
            if (error != null) 
                return;
            if (flower == null) 
                return;
            // Writes into the ladder net itself when set, otherwise into the one reached from the
            // STL or FBD view.
            Common.Programs.Ladders.ILadNet _ladnet = ladnet ?? stlnet?.LadNet ?? fbdnet?.LadNet;
            if (_ladnet == null) 
                return;
            // Units are restyled with OtherCorpoStylelize and rebuilt before the net is cleared
            // and refilled below.
            foreach (var ladunit in _ladnet.GetAll()) {
                ladunit.OtherCorpoStylelize();
                ladunit.Rebuild();
            }
            var exprseqs = new List<Common.Programs.Converts.Logics.ILogicExprSequ>();
            var temps = new List<Common.Programs.Converts.Logics.ILogicExpr>();

            bool flowerchanged = false;

            // Outputs are split only while Common.App.MC.S7Pro is null; otherwise the flower is
            // arranged as it stands.
            if (Common.App.MC.S7Pro == null) {
                for (int i = 0; i < flower.OutputCount; i++) {
                    var exprseq = flower.GetOutput(i);
                    var org = exprseq.Root;
                    // A bare unit root is kept as its own sequence.
                    if (org.E == Common.Programs.Converts.Logics.Enum_ILogicExpr.Unit) {
                        exprseqs.Add(exprseq);
                    }
                    else {
                        var exprseqs0 = new List<Common.Programs.Converts.Logics.ILogicExprSequ>();
                        temps.Clear();
                        // Peels nested AND levels whose last child is an output: temps collects
                        // them outermost first and org ends at the innermost condition. With
                        // outputs Q1 and Q2 and a unit A, root AND(AND(A, Q1), B, Q2) gives temps
                        // root and AND(A, Q1) and org A; the loop at the end then emits AND(A, Q1)
                        // and AND(A, B, Q2).
                        while (org.Count >= 2 && org.E == Common.Programs.Converts.Logics.Enum_ILogicExpr.And && org[org.Count - 1].IsOutput()) {
                            temps.Add(org);
                            org = org[0];
                        }
                        // Besides a trailing output at this level, any output still inside the
                        // condition is reported as Fusion on the first output found, and the
                        // method returns before the net is touched.
                        for (int j = 0; j < org.Count; j++) { // 不重新创建是因为，如果后续使用这些EXPR，会是grep生成而丢失parent指针
                            var expr = org[j];
                            Common.Programs.Ladders.ILadUnit erroru = null;
                            if (j == org.Count - 1 && org.E == Common.Programs.Converts.Logics.Enum_ILogicExpr.And && expr.IsOutput()) {
                                break;
                            }
                            if ((erroru = expr.FirstOutput()) != null) {//检查是否有在执行列表中有输出的情况，如果有直接报错
                                error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Fusion);
                                error.LadUnit = erroru;
                                return;
                            }
                        }
                        // slice0 is the condition without the trailing output, holding the same
                        // child objects as org.
                        var slice0 = new LogicExpr(this, org.E);
                        if (org.E == Common.Programs.Converts.Logics.Enum_ILogicExpr.Unit) {
                            slice0.Add(org);
                        }
                        else {
                            for (int j = 0; j < org.Count; j++) {
                                if (j == org.Count - 1 && org.E == Common.Programs.Converts.Logics.Enum_ILogicExpr.And && org[j].IsOutput()) {
                                    break;
                                }
                                slice0.Add((LogicExpr)org[j]);
                            }
                        }
                        // Nothing left to split: the sequence is kept unchanged.
                        if (slice0.Count == 0) {
                            exprseqs.Add(exprseq);
                            continue;
                        }
                        // Single-child wrappers are unwrapped, so a condition of one term becomes
                        // that term itself.
                        while (slice0.Count == 1) {
                            slice0 = (LogicExpr)slice0[0];
                        }
                        // The innermost level ends in an output too: without outer levels the
                        // original expression is reused, otherwise it is rebuilt from the
                        // unwrapped condition and that output.
                        if (org.Count >= 2 && org.E == Common.Programs.Converts.Logics.Enum_ILogicExpr.And && org[org.Count - 1].IsOutput()) {
                            if (temps.Count() == 0) {
                                var slice1 = new LogicExprSequ(org);
                                exprseqs0.Add(slice1);
                            }
                            else {
                                var slice1 = new LogicExprSequ(new LogicExpr(this, org.E) { Children = { slice0, (LogicExpr)org[org.Count - 1] } });
                                exprseqs0.Add(slice1);
                            }
                        }
                        // From the innermost level outward each output gets AND of the condition
                        // and that level's other children. When a level has more than two
                        // children, the terms between its first and last child are ANDed into the
                        // condition, flattening an AND condition, so the next outer output carries
                        // them too.
                        for (int j = temps.Count() - 1; j >= 0; j--) {
                            var exprx = temps[j];
                            var work0 = new LogicExpr(this, exprx.E);
                            work0.Children.Add(slice0);
                            for (int k = 1; k < exprx.Count; k++) {
                                work0.Children.Add((LogicExpr)exprx[k]);
                            }
                            var slice1 = new LogicExprSequ(work0);
                            exprseqs0.Add(slice1);
                            if (exprx.Count > 2) {
                                LogicExpr expr2 = new LogicExpr(this, Common.Programs.Converts.Logics.Enum_ILogicExpr.And);
                                if (slice0.E != Common.Programs.Converts.Logics.Enum_ILogicExpr.And) {
                                    expr2.Children.Add(slice0);
                                }
                                else {
                                    for (int k = 0; k < slice0.Count; k++) {
                                        expr2.Children.Add((LogicExpr)slice0[k]);
                                    }
                                }
                                slice0 = expr2;
                                for (int k = 1; k < exprx.Count - 1; k++) {
                                    slice0.Children.Add((LogicExpr)exprx[k]);
                                }
                            }
                        }
                        exprseqs.AddRange(exprseqs0);
                        // More than one sequence from one output means the flower no longer
                        // matches its outputs and is rebuilt below.
                        if (exprseqs0.Count() > 1) {
                            flowerchanged = true;
                        }
                    }
                }
            }

            if (flowerchanged) {
                flower = new LogicDoubleFlower(TargetType, exprseqs);
            }
            // Measuring yields Width and Height, which size the cleared net before ArrangeLad
            // places the units.
            flower.MeasureClear();
            flower.MeasureLad(_ladnet);
            _ladnet.Clear();
            _ladnet.Resize(flower.Width, flower.Height);
            flower.ArrangeLad(_ladnet);
        }

        /// <summary>
        /// Lays the flower out as an STL list: rebuilds each instruction's ladder unit, measures,
        /// clears the list, arranges the flower into it and resizes it. Returns when error is set,
        /// there is no flower or no STL net can be reached.
        /// </summary>
        public void BuildBackStl()
        {
            if (error != null) 
                return;
            if (flower == null)
                return;
            Common.Programs.STLs.IStlNet _stlnet = stlnet ?? ladnet?.StlNet ?? fbdnet?.StlNet;
            if (_stlnet == null) 
                return;
            for (int i = 0; i < _stlnet.Count; i++) {
                Common.Programs.STLs.IStlUnit stlunit = _stlnet[i];
                stlunit?.LadUnit?.Rebuild();
            }
            flower.MeasureClear();
            flower.MeasureStl(_stlnet);
            _stlnet.Clear();
            flower.ArrangeStl(_stlnet);
            _stlnet.Resize();
        }

        /// <summary>
        /// Lays the flower out as an FBD net. When transtlad holds, each output expression goes
        /// through ConvertFbd first, and a failure gives a Fusion error on the failing expression's
        /// FBD unit. Value info is unregistered from the source units, the net is measured,
        /// cleared, sized with a margin, arranged and squeezed, and value info is registered on the
        /// new units.
        /// </summary>
        public void BuildBackFbd()
        {
            if (error != null) 
                return;
            if (flower == null) 
                return;
            // The STL and ladder nets used below are the ones attached to this FBD net.
            Common.Programs.FBDs.IFbdNet _fbdnet = fbdnet ?? ladnet?.FbdNet ?? stlnet?.FbdNet;
            Common.Programs.STLs.IStlNet _stlnet = _fbdnet.StlNet;
            Common.Programs.Ladders.ILadNet _ladnet = _fbdnet.LadNet;
            foreach (var fbdunit in _fbdnet.GetAll())
                fbdunit.LadUnit?.Rebuild();


            // transtlad holds for a ladder source, or for an STL source whose LastProgType is Lad.
            bool transtlad = _ladnet.ProgType == Common.Programs.Ladders.Enum_ProgramType.Lad ||
                 (_ladnet.ProgType == Common.Programs.Ladders.Enum_ProgramType.STL && _stlnet.LastProgType == Common.Programs.Ladders.Enum_ProgramType.Lad);
            if (transtlad) {
                var exprseqs = new List<Common.Programs.Converts.Logics.ILogicExprSequ>();
                bool flowerchanged = false;
                for (int i = 0; i < flower.OutputCount; i++) {
                    var exprseq = flower.GetOutput(i);
                    var expr = exprseq.Root;
                    Common.Programs.Converts.Logics.ILogicExpr converr = null;
                    bool newroot = false;
                    // ConvertFbd may return a new root; only then is the sequence replaced, and
                    // the flower is rebuilt once after all outputs.
                    expr = expr.ConvertFbd(out newroot, out converr);
                    if (converr != null) {
                        error = new LogicError(Common.Programs.Converts.Logics.Enum_ILogicError.Fusion);
                        error.FbdUnit = converr.V3GetFbdUnit();
                        return;
                    }
                    if (newroot) {
                        flowerchanged = true;
                        exprseq = new LogicExprSequ(expr);
                    }
                    exprseqs.Add(exprseq);
                }
                if (flowerchanged) {
                    flower = new LogicDoubleFlower(TargetType, exprseqs);
                }
            }

            // Value info is unregistered from the units of the net named by the ladder net's
            // ProgType before the FBD net is cleared; ValInfoRegist below registers it on the
            // arranged units.
            switch (_ladnet.ProgType) {
            case Common.Programs.Ladders.Enum_ProgramType.Lad:
                foreach (var ladunit in _ladnet.GetAll())
                    Core.Programs.Ladders.LadUnit.ValInfoUnregist(ladunit);
                break;
            case Common.Programs.Ladders.Enum_ProgramType.STL:
                for (int i = 0; i < _stlnet.Count; i++) {
                    if (_stlnet[i]?.LadUnit != null)
                        Core.Programs.Ladders.LadUnit.ValInfoUnregist(_stlnet[i].LadUnit);
                }
                break;
            case Common.Programs.Ladders.Enum_ProgramType.FBD:
                foreach (var fbdunit in _fbdnet.GetAll())
                    Core.Programs.FBDs.FbdUnit.ValInfoUnregist(fbdunit);
                break;
            }
            if (_fbdnet == null) 
                return;
            flower.MeasureClear();
            flower.MeasureFbd(_fbdnet);
            _fbdnet.Clear();
            // Two columns and two rows beyond the measured size; SqueezeLeft and SqueezeUp then
            // run on the arranged net.
            _fbdnet.Resize(flower.Width + 2, flower.Height + 2);
            flower.ArrangeFbd(_fbdnet);
            _fbdnet.SqueezeLeft();
            _fbdnet.SqueezeUp();


            foreach (var fbdunit in _fbdnet.GetAll()) {
                Core.Programs.FBDs.FbdUnit.ValInfoRegist(fbdunit);
            }
        }

        /// <summary>
        /// Merges node ate into node eat with Eat, then redirects every From and To in the stack
        /// and the saved stack that pointed at ate, so no item, including copies saved by MPush,
        /// keeps using the absorbed node.
        /// </summary>
        protected void _EatWithStack(Common.Programs.Converts.Logics.ILogicNode eat, Common.Programs.Converts.Logics.ILogicNode ate, IList<LogicStackItem> stack, IList<LogicStackItem> mstack)
        {
            eat.Eat(ate);
            foreach (LogicStackItem item in stack) {
                if (item.From == ate)
                    item.From = eat;
                if (item.To == ate)
                    item.To = eat;
            }
            foreach (LogicStackItem item in mstack) {
                if (item.From == ate)
                    item.From = eat;
                if (item.To == ate)
                    item.To = eat;
            }
        }
    }
}
