//********************************
// LogicExpr.cs
// 逻辑表达块类
//********************************
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Converts.FBDs;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Programs.FBDs;
using Draverio.Core.Programs.Converts.FBDs;
using Draverio.Core.Programs.FBDs;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.STLs;

namespace Draverio.Core.Programs.Converts.Logics
{
    /// <summary>
    /// 逻辑表达块类
    /// </summary>
    public class LogicExpr : ILogicExpr, IDisposable
    {
        /// <summary>
        /// 子块列表
        /// </summary>
        private static HashSet<ILogicExpr> hashset = new HashSet<ILogicExpr>();

        /// <summary>
        /// 比较器：顺序算法用
        /// </summary>
        public static int CompareO(ILogicExpr e0, ILogicExpr e1)
        {
            // Orders blocks first by kind, so blocks of the same kind sit next to each other after
            // sorting. GetRangeO depends on that grouping to find the single contiguous And run
            // and Or run inside Merge.
            var _resultEx = e0.E.CompareTo(e1.E);
            if (_resultEx != 0)
                return _resultEx;

            // Blocks of the same kind fall back to the instance comparison: top to bottom, then
            // left to right, then inner structure.
            return e0.CompareTo(e1);
        }

        /// <summary>
        /// 比较器：X顺序算法用
        /// </summary>
        public static int CompareX(ILogicExpr e0, ILogicExpr e1)
        {
            // Column-first ordering: smaller MinX first, then smaller MinY, then smaller MaxX,
            // then smaller Length. Blocks equal on all four compare as 0. Merge applies it through
            // SortOrderdX to ladder And blocks.
            var _result = 0;
            if ((_result = e0.MinX.CompareTo(e1.MinX)) != 0)
                return _result;
            if ((_result = e0.MinY.CompareTo(e1.MinY)) != 0)
                return _result;
            if ((_result = e0.MaxX.CompareTo(e1.MaxX)) != 0)
                return _result;
            if ((_result = e0.Length.CompareTo(e1.Length)) != 0)
                return _result;
            return 0;
        }

        /// <summary>
        /// 比较器：Y顺序算法用
        /// </summary>
        public static int CompareY(ILogicExpr e0, ILogicExpr e1)
        {
            // Row-first counterpart of CompareX: MinY, then MinX, then MaxY, then Length, each
            // ascending.
            var _result = 0;
            if ((_result = e0.MinY.CompareTo(e1.MinY)) != 0)
                return _result;
            if ((_result = e0.MinX.CompareTo(e1.MinX)) != 0)
                return _result;
            if ((_result = e0.MaxY.CompareTo(e1.MaxY)) != 0)
                return _result;
            if ((_result = e0.Length.CompareTo(e1.Length)) != 0)
                return _result;
            return 0;
        }

        /// <summary>
        /// 合并与或同级多子块
        /// </summary>
        public static ILogicExpr Merge(List<ILogicExpr> exprs, Enum_ILogicExpr e, Enum_ProgramType progtype)
        {
            // 合并逻辑块集合
            if (exprs.Count() == 0)
                return null;
            // A single block is returned as it is without being wrapped, so the result's kind can
            // differ from e.
            if (exprs.Count() == 1)
                return exprs[0];
            // The parent comes from the first block. If that block's Parent is not a LogicNet, the
            // `as` cast leaves the new block with a null parent.
            var _result = new LogicExpr(exprs[0].Parent as LogicNet, e) as ILogicExpr;

            // 全拼
            if (e == Enum_ILogicExpr.Ex)
            {
                // Ex blocks keep the caller's order and skip deduplication, sorting and
                // simplification.
                foreach (var _expr in exprs)
                    _result.Add(_expr);
                return _result;
            }
            
            // 合并
            exprs.Sort(CompareO);
            // The CompareO sort must come first, because GetRangeO scans only one contiguous run
            // per kind. When no block of a kind exists, its from index equals exprs.Count(), which
            // the guards further down test.
            int _andfrom, _andto, _orfrom, _orto;
            GetRangeO(exprs, Enum_ILogicExpr.And, out _andfrom, out _andto);
            GetRangeO(exprs, Enum_ILogicExpr.Or, out _orfrom, out _orto);
            // The set is static and shared by every call. It is cleared here and holds only this
            // call's survivors until the next call clears it. This class does not override Equals,
            // so only the same block instance counts as a duplicate.
            hashset.Clear();
            for (int _i = 0; _i < exprs.Count(); _i++)
            {
                var _child = exprs[_i];
                // 1 合并逻辑与
                if (_child.E == e && e == Enum_ILogicExpr.Xor)
                {
                    // 清除重复元素, 剩下其他元素
                    for (int _j = 0; _j < _child.Count; _j++)
                    {
                        // Toggling cancels pairs: a grandchild met an even number of times across
                        // the Xor children drops out. Example: merging (a^b) and (b^c) as Xor
                        // leaves {a, c}.
                        var _grandson = _child[_j];
                        if (hashset.Contains(_grandson))
                            hashset.Remove(_grandson);
                        else
                            hashset.Add(_grandson);
                    }
                }
                // 0 分支
                else if (_child.E == e)
                {
                    // A same-kind branch is kept whole rather than flattened, so its branch shape
                    // survives the merge.
                    if (_child.IsBranch == true)
                    {
                        if (hashset.Contains(_child) == false)
                            hashset.Add(_child);
                    }
                    else if (_child.Count > 0 && _child[_child.Count - 1].IsOutputOrSpecial() == true)
                    {
                        // A same-kind child ending with an output or special block is also kept
                        // whole, so that output still closes its own group instead of mixing with
                        // siblings.
                        if (hashset.Contains(_child) == false)
                            hashset.Add(_child);
                    }
                    else
                    {
                        // Other same-kind children are flattened. Merging Or blocks (a||b) and c
                        // as Or collects {a, b, c}.
                        for (int _j = 0; _j < _child.Count; _j++)
                        {
                            var _grandson = _child[_j];
                            if (hashset.Contains(_grandson) == false)
                                hashset.Add(_grandson);
                        }
                    }
                }
                // 2 直接插入(逻辑与里的逻辑或, 逻辑或里的逻辑与, 不合并)
                else if (_child.E == Enum_ILogicExpr.And && e == Enum_ILogicExpr.Or)
                    continue;
                else if (_child.E == Enum_ILogicExpr.Or && e == Enum_ILogicExpr.And)
                    continue;
                else
                {
                    // Every other child is added whole, including And or Or children of an Xor
                    // merge.
                    if (hashset.Contains(_child) == false)
                        hashset.Add(_child);
                }
            }
            // Set enumeration order is not insertion order; the sort further down fixes the final
            // child order.
            foreach (var _child in hashset)
                _result.Add(_child);

            // 合并与块
            if (e == Enum_ILogicExpr.Or && _andfrom < exprs.Count())
            {
                // And children of an Or merge were skipped in the loop. Here MergeEx factors out
                // their shared leading elements, e.g. (a&&b)||(a&&c) becomes a&&(b||c), and the
                // factored blocks join the result.
                var _children = MergeEx(exprs, 0, _andfrom, _andto, Enum_ILogicExpr.Or, Enum_ILogicExpr.And);
                foreach (var _child in _children)
                    _result.Add(_child);
            }
            // 合并或块
            if (e == Enum_ILogicExpr.And && _orfrom < exprs.Count())
            {
                // In the same way, Or children inside an And merge are handed to MergeEx, which
                // pulls their shared leading children into an Or prefix and wraps the differing
                // tails in an And.
                var _children = MergeEx(exprs, 0, _orfrom, _orto, Enum_ILogicExpr.And, Enum_ILogicExpr.Or);
                foreach (var _child in _children)
                    _result.Add(_child);
            }
            // Ladder And results use the column-first order so series elements run left to right;
            // every other case uses the children's default comparison.
            if (e == Enum_ILogicExpr.And && progtype == Enum_ProgramType.Lad)
                _result.SortOrderdX();
            else
                _result.Sort();
            
            // Unwraps single-child nesting, so the value returned may be one of the input blocks
            // rather than the new block.
            _result = _result.GetSimple();

            return _result;
        }

        // <summary>
        // 合并两项块为逻辑与块
        // </summary>
        public static ILogicExpr MergeAnd(ILogicExpr e0, ILogicExpr e1)
        {
            // 填充子块集合
            if (e0 == null)
                return e1;
            // If either operand is null the other is returned unchanged; if both are null, null is
            // returned.
            if (e1 == null)
                return e0;
            var _result = new LogicExpr(e0.Parent as LogicNet, Enum_ILogicExpr.And) as ILogicExpr;
            if (e0.E == Enum_ILogicExpr.And)
            {
                // An And operand is spliced in child by child, so MergeAnd(And(a,b), c) gives
                // And(a,b,c). When MC.S7Pro is null and that operand ends with an output, it is
                // nested whole instead, giving And(And(a,Y), c), so the output keeps closing its
                // own series group.
                if (MC.S7Pro == null && e0.Count > 0 && e0[e0.Count - 1].IsOutput() == true)
                    _result.Add(e0);
                else
                    _result.AddRange(e0, 0, e0.Count);
            }
            else
                _result.Add(e0);
            // The second operand follows the same rule. Operands of other kinds, Or included, are
            // added as single children, and no sorting or simplification follows.
            if (e1.E == Enum_ILogicExpr.And)
            {
                if (MC.S7Pro == null && e1.Count > 0 && e1[e1.Count - 1].IsOutput() == true)
                    _result.Add(e1);
                else
                    _result.AddRange(e1, 0, e1.Count);
            }
            else
                _result.Add(e1);
            return _result;
        }
        // <summary>
        // 合并两项块为逻辑或块
        // </summary>
        public static ILogicExpr MergeOr(ILogicExpr e0, ILogicExpr e1)
        {
            // 填充子块集合
            if (e0 == null)
                return e1;
            if (e1 == null)
                return e0;
            // Or counterpart of MergeAnd: Or operands are spliced in unless MC.S7Pro is null and
            // they end with an output; all other operands are nested whole.
            var _result = new LogicExpr(e0.Parent as LogicNet, Enum_ILogicExpr.Or) as ILogicExpr;
            if (e0.E == Enum_ILogicExpr.Or)
            {
                if (MC.S7Pro == null && e0.Count > 0 && e0[e0.Count - 1].IsOutput() == true)
                    _result.Add(e0);
                else
                    _result.AddRange(e0, 0, e0.Count);
            }
            else
                _result.Add(e0);
            if (e1.E == Enum_ILogicExpr.Or)
            {
                if (MC.S7Pro == null && e1.Count > 0 && e1[e1.Count - 1].IsOutput() == true)
                    _result.Add(e1);
                else
                    _result.AddRange(e1, 0, e1.Count);
            }
            else
                _result.Add(e1);
            return _result;
        }

        /// <summary>
        /// 合并与或子块迭代
        /// </summary>
        protected static IList<ILogicExpr> MergeEx(List<ILogicExpr> exprs, int ei, int i0, int i1, Enum_ILogicExpr e0, Enum_ILogicExpr e1)
        {
            // Factors a contiguous run exprs[i0..i1] of blocks that share leading children,
            // starting at child position ei. Because the indexer returns null past the end, blocks
            // of different lengths can be compared position by position. Elements are matched by
            // reference, so only the same instance counts as shared. e1 is the kind of the
            // shared-prefix block and e0 the kind that joins the differing tails.
            var _result = new List<ILogicExpr>();
            // An empty range yields no blocks.
            if (i0 > i1)
                return _result;
            // A lone block with nothing factored out is returned whole rather than copied.
            if (i0 == i1 && ei == 0)
                return new List<ILogicExpr>() { exprs[i0] };
            // A lone block whose children were all used up as shared prefix leaves nothing behind.
            if (i0 == i1 && ei >= exprs[i0].Count)
                return _result;
            // Otherwise the lone block's unshared tail is returned. GetRange gives the single
            // child itself when one remains, or else a new block of the same kind.
            if (i0 == i1)
                return new List<ILogicExpr>() { exprs[i0].GetRange(ei, exprs[i0].Count - ei) };
            
            var _net = exprs[i0].Parent;
            // _result2 collects the shared prefix as a block of kind e1.
            var _result2 = new LogicExpr(_net as LogicNet, e1) as ILogicExpr;
            ILogicExpr _append = null;
            // Each pass compares child position ei across every block in the range.
            for (int _i = i0; ; ei++)
            {
                _append = null;
                int j = i0 + 1;
                for (; j <= i1; j++)
                {
                    var _or0 = exprs[j - 1][ei];
                    var _or1 = exprs[j][ei];
                    if (_or0 != null)
                        _append = _or0;
                    if (_or1 != null)
                        _append = _or1;
                    // A split happens where neighbouring blocks differ at ei, or where one has run
                    // out of children and the other has not. The group before the split is
                    // factored recursively from ei, and the next group starts at j.
                    if ((_or0 == null) ^ (_or1 == null) || (_or0 != null && _or1 != null && _or0 != _or1))
                    {
                        _result.AddRange(MergeEx(exprs, ei, _i, j - 1, e0, e1));
                        _i = j;
                    }
                }
                // Any split at this position ends the shared prefix. Trace for (a&&b)||(a&&c) with
                // e0 = Or and e1 = And: position 0 agrees, so a enters the prefix. At position 1,
                // b and c differ, giving groups b and c. The result is And(a, Or(b, c)).
                if (_i > i0)
                {
                    _result.AddRange(MergeEx(exprs, ei, _i, j - 1, e0, e1));
                    // Without a shared prefix, the groups are returned as separate blocks for the
                    // caller to add directly.
                    if (_result2.Count > 0)
                    {
                        var _result3 = new LogicExpr(_net as LogicNet, e0) as ILogicExpr;
                        foreach (var _item in _result)
                            _result3.Add(_item);
                        _result2.Add(_result3);
                        _result.Clear();
                        _result.Add(_result2);
                    }
                    return _result;
                }
                // All blocks agree at ei, so that element joins the shared prefix and the next
                // position is examined.
                if (_append != null)
                    _result2.Add(_append);
                // The loop stops once every block has run out of children, so identical blocks
                // collapse into one prefix block: (a&&b)||(a&&b) gives And(a,b).
                if ((_append == null) || (_i != i0))
                    break;
            }
            _result.Clear();
            _result.Add(_result2);
            return _result;
        }

        /// <summary>
        /// 获取起始位置和终点位置
        /// </summary>
        protected static void GetRangeO(List<ILogicExpr> exprs, Enum_ILogicExpr e, out int start, out int end)
        {
            // start is the first index of kind e, or exprs.Count() when no block has that kind.
            start = 0;
            while (start < exprs.Count() && exprs[start].E != e)
                start++;
            // end extends over the run of kind e that begins at start. For kinds [Unit, And, And,
            // Or] with e = And, this gives start 1 and end 2. With no match, end equals start and
            // both are out of range.
            end = start;
            while (end + 1 < exprs.Count() && exprs[end + 1].E == e)
                end++;
        }
        
        /// <summary>
        /// 构造
        /// </summary>
        public LogicExpr(LogicNet _parent, Enum_ILogicExpr _e = Enum_ILogicExpr.Unit)
        {
            e = _e;
            parent = _parent;
            children = new List<LogicExpr>();
            ladunit = null;
            stlunit = null;
            fbdunit = null;
            fbdfrom = -1;
            fbdto = -1;
            // A Unit counts as one leaf, while compound blocks start at zero and gain each added
            // child's Length, so Length counts the leaves below a block.
            length = (e == Enum_ILogicExpr.Unit) ? 1 : 0;
            // The bounds start inverted so the first Min/Max from a unit or child replaces them.
            // An empty compound keeps MinX at Int32.MaxValue and sorts after positioned blocks in
            // the coordinate comparisons.
            minx = Int32.MaxValue;
            maxx = Int32.MinValue;
            miny = Int32.MaxValue;
            maxy = Int32.MinValue;
            // The block starts unmeasured, so the first MeasureLad or MeasureStl call computes its
            // layout.
            ismeasured = false;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Disposes the whole subtree. Afterwards children is null, so Count, the indexer and
            // other members that read children throw, and ProgramType throws because parent is
            // null.
            if (children != null)
            {
                foreach (var _child in children)
                    _child.Dispose();
                children.Clear();
            }
            parent = null;
            children = null;
            ladunit = null;
            stlunit = null;
            fbdunit = null;
        }

        /// <summary>
        /// 转为表达式文本
        /// </summary>
        public override string ToString()
        {
            // A compound block prints in parentheses, with children joined by its kind's operator;
            // kinds not listed below use "&&". Example: Or of a and And(b, c) prints
            // "(a||(b&&c))".
            if (Count > 0)
            {
                var _builder = new StringBuilder();
                var _op = "&&";
                if (e == Enum_ILogicExpr.Or)
                    _op = "||";
                if (e == Enum_ILogicExpr.Xor)
                    _op = "^";
                if (e == Enum_ILogicExpr.Ex)
                    _op = ".";
                _builder.Append("(");
                for (int _i = 0; _i < Count; _i++)
                {
                    if (_i > 0)
                        _builder.Append(_op);
                    _builder.Append(this[_i]);
                }
                _builder.Append(")");
                return _builder.ToString();
            }
            // A ladder unit prints its first operand's ShowName through the format for its type,
            // or prints the type name when that type has no format.
            if (LadUnit != null)
            {
                var _format = _GetShowFormat(LadUnit.Type?.E);
                if (_format != null)
                    return string.Format(_format, LadUnit[0].ShowName);
                return string.Format("{0}", LadUnit.Type?.Name);
            }
            if (StlUnit != null)
            {
                // STL units are formatted through their ladder type, so linked ladder and STL
                // units print the same way.
                var _format = _GetShowFormat(StlUnit.Type?.LadType?.E);
                if (_format != null)
                    return string.Format(_format, StlUnit[0].ShowName);
                return string.Format("{0}", StlUnit.Type?.Name);
            }
            // A block with no children and no ladder or STL unit, such as an FBD-only unit, prints
            // the default type name.
            return base.ToString();
        }

        /// <summary>
        /// (内)按单位类型取显示格式
        /// </summary>
        private static string _GetShowFormat(Enum_ILadUnitType? type)
        {
            // A missing type yields no format, so the caller prints the type name instead.
            if (type == null)
                return null;
            // Each listed type wraps the operand name: for an operand shown as A, LDI gives "!A"
            // and OUTIM gives "AOI".
            switch (type.Value)
            {
                case Enum_ILadUnitType.LD: return "{0}";
                case Enum_ILadUnitType.LDI: return "!{0}";
                case Enum_ILadUnitType.LDIM: return "{0}I";
                case Enum_ILadUnitType.LDIIM: return "!{0}I";
                case Enum_ILadUnitType.LDP: return "{0}P";
                case Enum_ILadUnitType.PlI: return "{0}PI";
                case Enum_ILadUnitType.LDF: return "{0}F";
                case Enum_ILadUnitType.FlI: return "{0}FI";
                case Enum_ILadUnitType.OUT: return "{0}O";
                case Enum_ILadUnitType.OUTIM: return "{0}OI";
                case Enum_ILadUnitType.SET: return "{0}S";
                case Enum_ILadUnitType.SETIM: return "{0}SI";
                case Enum_ILadUnitType.RST: return "{0}R";
                case Enum_ILadUnitType.RSTIM: return "{0}RI";
            }
            // Types not listed have no format.
            return null;
        }

        /// <summary>
        /// 单位
        /// </summary>
        private Enum_ILogicExpr e;

        /// <summary>
        /// 父块
        /// </summary>
        private LogicNet parent;

        /// <summary>
        /// LAD梯形图逻辑单位
        /// </summary>
        private ILadUnit ladunit;

        /// <summary>
        /// FBD功能块逻辑单位
        /// </summary>
        private IFbdUnit fbdunit;

        /// <summary>
        /// STL语句表逻辑单位
        /// </summary>
        private IStlUnit stlunit;

        /// <summary>
        /// FBD逻辑单位输入输出对应位置
        /// </summary>
        private int fbdfrom;

        /// <summary>
        /// FBD逻辑单位输入输出对应位置
        /// </summary>
        private int fbdto;

        /// <summary>
        /// 是否是分岔
        /// </summary>
        private bool isbranch;

        /// <summary>
        /// 子块列表
        /// </summary>
        private List<LogicExpr> children;

        /// <summary>
        /// 子块矩形库宽minx
        /// </summary>
        private int minx;

        /// <summary>
        /// 子块矩形库宽maxx
        /// </summary>
        private int maxx;

        /// <summary>
        /// 子块矩形库高miny
        /// </summary>
        private int miny;

        /// <summary>
        /// 子块矩形库高maxy
        /// </summary>
        private int maxy;

        /// <summary>
        /// 子块长度
        /// </summary>
        private int length;

        /// <summary>
        /// 标记绘图部分
        /// </summary>
        private int x, y, width, height;

        /// <summary>
        /// FBD左侧高度
        /// </summary>
        private int inputwidth, inputheight;
        /// <summary>
        /// FBD右侧高度
        /// </summary>
        private int outputwidth, outputheight;
        /// <summary>
        /// FBD右侧相对左侧偏差值
        /// </summary>
        private int ydelta;
        /// <summary>
        /// 布局左侧
        /// </summary>
        private IFbdSide leftfbdside;
        /// <summary>
        /// 布局FBD左右侧体
        /// </summary>
        private IFbdSide fbdside;
        
        /// <summary>
        /// 是否已测算
        /// </summary>
        private bool ismeasured;

        // <summary>
        // 单位
        // </summary>
        public Enum_ILogicExpr E { get { return e; } }

        // <summary>
        // 父块
        // </summary>
        public LogicNet Parent { get { return parent; } }
        /// <summary>
        /// The explicit interface member returns the same parent, typed as ILogicNet.
        /// </summary>
        ILogicNet ILogicExpr.Parent { get { return Parent; } }

        // <summary>
        // 梯形图模式
        // </summary>
        public Enum_ProgramType ProgramType { get { return parent.ProgramType; } }
        
        // <summary>
        // LAD梯形图逻辑单位
        // </summary>
        public ILadUnit LadUnit { get { return ladunit; } set { _SetLadUnit(value); } }

        // <summary>
        // FBD功能块逻辑单位
        // </summary>
        public IFbdUnit FbdUnit { get { return fbdunit; } set { _SetFbdUnit(value); } }

        // <summary>
        // STL语句表逻辑单位
        // </summary>
        public IStlUnit StlUnit { get { return stlunit; } set { _SetStlUnit(value); } }

        // <summary>
        // FBD逻辑单位输入输出
        // </summary>
        public int FbdFrom { get { return fbdfrom; } set { _SetFbdFrom(value); } }

        // <summary>
        // FBD逻辑单位输入输出
        // </summary>
        public int FbdTo { get { return fbdto; } set { _SetFbdTo(value); } }

        // <summary>
        // 是否是分岔
        // </summary>
        public bool IsBranch { get { return isbranch; } set { _SetIsBranch(value); } }

        // <summary>
        // 子块列表
        // </summary>
        public List<LogicExpr> Children { get { return children; } }

        // <summary>
        // 子块矩形库宽minx
        // </summary>
        public int MinX { get { return minx; } }

        // <summary>
        // 子块矩形库宽maxx
        // </summary>
        public int MaxX { get { return maxx; } }

        // <summary>
        // 子块矩形库高miny
        // </summary>
        public int MinY { get { return miny; } }

        // <summary>
        // 子块矩形库高maxy
        // </summary>
        public int MaxY { get { return maxy; } }

        // <summary>
        // 子块长度
        // </summary>
        public int Length { get { return length; } }

        // <summary>
        // 标记绘图部分
        // </summary>
        public int X { get { return x; } }
        // <summary>
        // 标记绘图部分
        // </summary>
        public int Y { get { return y; } }
        // <summary>
        // 标记绘图部分
        // </summary>
        public int Width { get { return width; } }
        // <summary>
        // 标记绘图部分
        // </summary>
        public int Height { get { return height; } }

        /// <summary>
        /// FBD左侧
        /// </summary>
        public IFbdSide LeftFbdSide { get { return leftfbdside; } set { leftfbdside = value; } }
        /// <summary>
        /// 布局FBD左右侧体
        /// </summary>
        public IFbdSide FbdSide { get { return fbdside; } }
        
        // <summary>
        // 是否已测算
        // </summary>
        public bool IsMeasured { get { return ismeasured; } }

        // <summary>
        // 逻辑子块数量
        // </summary>
        public int Count { get { return children.Count(); } }

        // <summary>
        // 按编号取逻辑子块
        // </summary>
        public ILogicExpr this[int id]
        {
            get
            {
                // An out-of-range id returns null instead of throwing. AddRange, MergeEx and
                // CompareTo rely on this to probe past the last child.
                if (id < 0 || id >= children.Count())
                    return null;
                return children[id];
            }
        }

        // <summary>
        // (内)LAD梯形图逻辑单位
        // </summary>
        protected void _SetLadUnit(ILadUnit value)
        {
            ladunit = value;
            if (ladunit == null)
                return;
            // The bounds cover every grid cell of the unit, up to X + Width - 1, so a unit at X 2
            // with Width 3 raises maxx to at least 4. Bounds only grow here, and setting null
            // keeps the earlier bounds.
            minx = Math.Min(minx, ladunit.X);
            maxx = Math.Max(maxx, ladunit.X + ladunit.Width - 1);
            miny = Math.Min(miny, ladunit.Y);
            maxy = Math.Max(maxy, ladunit.Y + ladunit.Height - 1);
        }

        // <summary>
        // (内)STL语句表逻辑单位
        // </summary>
        protected void _SetStlUnit(IStlUnit value)
        {
            stlunit = value;
            if (stlunit == null)
                return;
            // STL statements form one column, so the x bounds are pinned to 0 and the statement ID
            // serves as the row.
            minx = maxx = 0;
            miny = Math.Min(miny, stlunit.ID);
            maxy = Math.Max(maxy, stlunit.ID);
        }

        /// <summary>
        /// FBD功能块逻辑单位
        /// </summary>
        protected void _SetFbdUnit(IFbdUnit value)
        {
            fbdunit = value;
            // Each FBD setter recomputes the bounds, so unit, from and to can be set in any order.
            _SetFbdPos();
        }

        /// <summary>
        /// FBD逻辑单位输入输出
        /// </summary>
        protected void _SetFbdFrom(int value)
        {
            fbdfrom = value;
            // Recomputes the bounds with the new pin index.
            _SetFbdPos();
        }

        /// <summary>
        /// FBD逻辑单位输入输出
        /// </summary>
        protected void _SetFbdTo(int value)
        {
            fbdto = value;
            // Triggers the same recomputation, although fbdto itself is not read in it.
            _SetFbdPos();
        }

        /// <summary>
        /// 是否是分岔
        /// </summary>
        protected void _SetIsBranch(bool value)
        {
            isbranch = value;
        }

        /// <summary>
        /// FBD设置矩形库
        /// </summary>
        protected void _SetFbdPos()
        {
            if (fbdunit == null)
                return;
            // Without a valid pin index, the block covers the unit's own position and widens any
            // earlier bounds.
            if (fbdfrom < 0 || fbdfrom >= fbdunit.Count)
            {
                minx = Math.Min(minx, fbdunit.X);
                maxx = Math.Max(maxx, fbdunit.X);
                miny = Math.Min(miny, fbdunit.Y);
                maxy = Math.Max(maxy, fbdunit.Y);
                return;
            }
            var _val = fbdunit[fbdfrom];
            var _isrealval = false;
            // For a non-base unit, pin 0 while ENO is hidden, or pin 1 while EN is hidden, is
            // handled like the unit's own position rather than a pin position.
            if (fbdunit.IsBase == false)
            {
                if (_val.ID == 0 && fbdunit.IsShowENO == false)
                    _isrealval = true;
                if (_val.ID == 1 && fbdunit.IsShowEN == false)
                    _isrealval = true;
            }
            if (_isrealval == true)
            {
                minx = Math.Min(minx, fbdunit.X);
                maxx = Math.Max(maxx, fbdunit.X);
                miny = Math.Min(miny, fbdunit.Y);
                maxy = Math.Max(maxy, fbdunit.Y);
            }
            else
            {
                // Otherwise the bounds collapse to the pin's absolute point (unit position plus
                // pin offset), and earlier bounds are discarded.
                minx = fbdunit.X + _val.X;
                maxx = minx;
                miny = fbdunit.Y + _val.Y;
                maxy = miny;
            }
        }

        /// <summary>
        /// 设置ＦＢＤ变量位置，与上面设置的功能块不一样
        /// </summary>
        public void SetFbdValPos(IFbdVal v)
        {
            // Places the block at a pin's absolute point (owning unit position plus pin offset),
            // replacing earlier bounds. Nothing changes when the pin or its owning unit is null.
            var _unit = v?.Parent;
            if (_unit == null) return;

            minx = _unit.X + v.X;
            maxx = minx;
            miny = _unit.Y + v.Y;
            maxy = miny;
        }

        // <summary>
        // 比较器
        // </summary>
        public int CompareTo(ILogicExpr that)
        {
            // Identity is checked by reference.
            if (this == that)
                return 0;
            ILogicExpr _e0 = this, _e1 = that;
            var _result = 0;
            // 先上后下
            if ((_result = MinY.CompareTo(that.MinY)) != 0)
                return _result;
            // 先左后右
            if ((_result = MinX.CompareTo(that.MinX)) != 0)
                return _result;
            // 先竖后横
            if ((_result = MaxY.CompareTo(that.MaxY)) != 0)
                return _result;
            // 先深后浅
            while (_e0.Count > 0 && _e0[0].Length >= _e1.Length)
                _e0 = _e0[0];
            // Both sides are walked down their first children while that child is at least as long
            // as the other side, stripping wrappers until comparable blocks remain. The second
            // walk uses the length the first walk reached.
            while (_e1.Count > 0 && _e1[0].Length >= _e0.Length)
                _e1 = _e1[0];
            // 先矩后精
            if (_e0 != _e1)
            {
                // Distinct inner blocks are compared by their own bounds, then by first children
                // recursively, then by kind, then by the remaining children pairwise, and finally
                // by child count.
                if ((_result = _e0.MinY.CompareTo(_e1.MinY)) != 0)
                    return _result;
                if ((_result = _e0.MinX.CompareTo(_e1.MinX)) != 0)
                    return _result;
                if ((_result = _e0.MaxY.CompareTo(_e1.MaxY)) != 0)
                    return _result;
                // _count limits the pairwise loop to the shorter child list.
                var _count = Math.Min(_e0.Count, _e1.Count);
                if (_e0.Count > 0 && _e1.Count > 0)
                    if ((_result = _e0[0].CompareTo(_e1[0])) != 0)
                        return _result;
                if ((_result = _e0.E.CompareTo(_e1.E)) != 0)
                    return _result;
                for (int _index = 1; _index < _count; _index++)
                    if ((_result = _e0[_index].CompareTo(_e1[_index])) != 0)
                        return _result;
                // 子块相同的情况
                if ((_result = _e0.Count.CompareTo(_e1.Count)) != 0)
                    return _result;
            }
            // 长优先
            if ((_result = Length.CompareTo(that.Length)) != 0)
                return _result;
            // Blocks that reach this point have equal bounds, inner structure and Length. Before
            // it, the block with fewer leaves sorts first.
            return 0;
        }

        // <summary>
        // 添加子块
        // </summary>
        public void Add(ILogicExpr child)
        {
            // Null children are ignored.
            if (child == null)
                return;
            children.Add(child as LogicExpr);
            // Length and bounds are accumulated as each child arrives, so a parent's bounds
            // enclose those of every child added.
            length += child.Length;
            minx = Math.Min(minx, child.MinX);
            maxx = Math.Max(maxx, child.MaxX);
            miny = Math.Min(miny, child.MinY);
            maxy = Math.Max(maxy, child.MaxY);
        }

        // <summary>
        // 添加子块段
        // </summary>
        public void AddRange(ILogicExpr that, int start, int count)
        {
            if (that == null)
                return;
            // Indices past the end read as null and Add skips them, so an overlong count adds only
            // the children that exist.
            for (int _i = start; _i < start + count; _i++)
                Add(that[_i]);
        }

        // <summary>
        // 取子块段
        // </summary>
        public ILogicExpr GetRange(int start, int count)
        {
            // A count of 0 gives null, and a count of 1 gives the existing child itself, not a
            // copy. Larger counts build a new block of the same kind and parent, e.g. GetRange(1,
            // 2) on (a&&b&&c) gives a new (b&&c).
            if (count == 0)
                return null;
            if (count == 1)
                return this[start];
            var _result = new LogicExpr(parent, e);
            _result.AddRange(this, start, count);
            return _result;
        }

        // <summary>
        // 取化简过的块
        // </summary>
        public ILogicExpr GetSimple()
        {
            var _result = this as ILogicExpr;
            // Unwraps chains of single-child blocks, so And(Or(a)) becomes a. Blocks with zero or
            // several children are returned unchanged.
            while (_result.Count == 1)
                _result = _result[0];
            return _result;
        }
        
        // <summary>
        // 获取可用于FBD的表达块
        // </summary>
        public ILogicExpr GetFbdUsable()
        {
            var _ladunit = V3GetLadUnit();
            // A block whose derived unit is an LDP, LDF, PlI or FlI contact is replaced by an And
            // of a contact unit and a P or F function block. LDP and PlI map to P; LDF and FlI map
            // to F.
            if (_ladunit != null && (_ladunit.Type?.E == Enum_ILadUnitType.LDP || _ladunit.Type?.E == Enum_ILadUnitType.LDF || _ladunit.Type?.E == Enum_ILadUnitType.PlI || _ladunit.Type?.E == Enum_ILadUnitType.FlI))
            {
                var _ladunittype = Enum_ILadUnitType.P;
                LogicExpr _expr = new LogicExpr(parent, Enum_ILogicExpr.And);
                if (_ladunit.Type.E == Enum_ILadUnitType.LDF)
                    _ladunittype = Enum_ILadUnitType.F;
                if (_ladunit.Type.E == Enum_ILadUnitType.FlI)
                    _ladunittype = Enum_ILadUnitType.F;
                // The function block is created in the FBD net linked from the parent's ladder
                // net, and the cast requires that net to be an FbdNet.
                var _fbdunit = Programs.FBDs.FbdUnit.Create((FbdNet)parent.LadNet.FbdNet, Programs.FBDs.FbdUnitType.Get(_ladunittype));
                   // Pin 1 of the new block receives the contact's first operand text. The first
                   // child takes the ladder unit that owns that pin.
                   var _val1 = _fbdunit[1].LadVal;
                   _val1.Text = _ladunit[0].Text;
                   LogicExpr _expr0 = new LogicExpr(parent, Enum_ILogicExpr.Unit);
                   _expr0.LadUnit = _val1.Parent;
                   LogicExpr _expr1 = new LogicExpr(parent, Enum_ILogicExpr.Unit);
                   _expr1.FbdUnit = _fbdunit;
                _expr.Add(_expr0);
                _expr.Add(_expr1);
                // Only the top-left bound is copied from the original block, which keeps its
                // position for coordinate sorting; the right and bottom bounds come from the two
                // new children.
                _expr.minx = minx;
                _expr.miny = miny;
                return _expr;
            }
            // Other blocks convert their children recursively, replace them in place, and return
            // themselves.
            for (int _i = 0; _i < Count; _i++)
                children[_i] = (children[_i].GetFbdUsable() as LogicExpr);
            return this;
        }

        // <summary>
        // 排序
        // </summary>
        public void Sort()
        {
            // Uses the default comparison of the child type, unlike the two explicit orderings
            // below.
            children.Sort();
        }

        public void SortOrderdX()
        {
            // CompareX takes ILogicExpr parameters, so it converts directly to
            // Comparison<LogicExpr> and gives the column-first order.
            children.Sort(new Comparison<LogicExpr>(CompareX));
        }

        public void SortOrderdY()
        {
            // Row-first ordering through CompareY.
            children.Sort(new Comparison<LogicExpr>(CompareY));
        }
        
        // <summary>
        // 判断是否为直接输入点表达块
        // </summary>
        public bool IsDirectlyInput()
        {
            // The block's own ladder unit takes precedence; otherwise one is derived from its STL
            // or FBD unit. Only the eight contact types listed return true, edge contacts
            // included, and Type is read without a null check.
            var _ladunit = LadUnit ?? V3GetLadUnit();
            if (_ladunit == null)
                return false;
            if (_ladunit.Type.E == Enum_ILadUnitType.LD) // 常开
                return true;
            if (_ladunit.Type.E == Enum_ILadUnitType.LDI) // 常闭
                return true;
            if (_ladunit.Type.E == Enum_ILadUnitType.LDIM) // 常开立即
                return true;
            if (_ladunit.Type.E == Enum_ILadUnitType.LDIIM) // 常闭立即
                return true;
            if (_ladunit.Type.E == Enum_ILadUnitType.LDP) // 正脉冲
                return true;
            if (_ladunit.Type.E == Enum_ILadUnitType.PlI) // 正脉冲直接
                return true;
            if (_ladunit.Type.E == Enum_ILadUnitType.LDF) // 负脉冲
                return true;
            if (_ladunit.Type.E == Enum_ILadUnitType.FlI) // 负脉冲直接
                return true;
            return false;
        }
        
        // <summary>
        // 判断是否为直接输出点表达块
        // </summary>
        public bool IsDirectlyOutput()
        {
            var _ladunit = LadUnit ?? V3GetLadUnit();
            return false;
        }
        
        // <summary>
        // 判断是否为输入点表达块(包括直接非直接)
        // </summary>
        public bool IsInput()
        {
            // Decides by the unit's shape. The Special shape counts here as an input, and
            // IsSpecial also accepts it.
            var _ladunit = LadUnit ?? V3GetLadUnit();
            if (_ladunit == null)
                return false;
            if (_ladunit.Type.Shape.E == Enum_ILadUnitShape.Input)
                return true;
            if (_ladunit.Type.Shape.E == Enum_ILadUnitShape.Special)
                return true;
            return false;
        }

        // <summary>
        // 判断是否为普通输出点表达块
        // </summary>
        public bool IsOutput()
        {
            // An And or Or block counts as an output when each of its children does. An empty one
            // qualifies too, since FirstOrDefault then finds no failing child. Otherwise the
            // block's own or derived ladder unit decides.
            if (E == Enum_ILogicExpr.And || E == Enum_ILogicExpr.Or)
                if (children.FirstOrDefault(_child => _child.IsOutput() == false) == null)
                    return true;
            var _ladunit = LadUnit ?? V3GetLadUnit();
            if (_ladunit == null)
                return false;
            // Both the Output and OutputRect shapes count.
            if (_ladunit.Type.Shape.E == Enum_ILadUnitShape.Output)
                return true;
            if (_ladunit.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
                return true;
            return false;
        }
        
        // <summary>
        // 判断是否为特殊输出点表达块
        // </summary>
        public bool IsSpecial()
        {
            // Uses the same all-children rule as IsOutput, but for the Special shape.
            if (E == Enum_ILogicExpr.And || E == Enum_ILogicExpr.Or)
                if (children.FirstOrDefault(_child => _child.IsSpecial() == false) == null)
                    return true;
            var _ladunit = LadUnit ?? V3GetLadUnit();
            if (_ladunit == null)
                return false;
            if (_ladunit.Type.Shape.E == Enum_ILadUnitShape.Special)
                return true;
            return false;
        }

        // <summary>
        // 判断是否为输出表达块
        // </summary>
        public bool IsOutputOrSpecial()
        {
            // This compound check accepts a mix: with Y an output and S special, And(Y, S) passes
            // here even though it fails both IsOutput and IsSpecial.
            if (E == Enum_ILogicExpr.And || E == Enum_ILogicExpr.Or)
                if (children.FirstOrDefault(_child => _child.IsOutputOrSpecial() == false) == null)
                    return true;
            if (IsOutput() == true)
                return true;
            if (IsSpecial() == true)
                return true;
            return false;
        }
        
        // <summary>
        // 最初输出
        // </summary>
        public ILadUnit FirstOutput()
        {
            // Pre-order search: a block that is itself an output returns its derived ladder unit;
            // otherwise children are searched first to last.
            ILadUnit _output = null;
            if (IsOutput() == true)
                return V3GetLadUnit();
            for (int _i = 0; _i < Count; _i++)
                if ((_output = this[_i].FirstOutput()) != null)
                    return _output;
            return null;
        }

        /// <summary>
        /// 生成FBD的第一步——构建FBD的布局数据
        /// </summary>
        public ILogicExpr ConvertFbd(out bool isconvert, out ILogicExpr errorexpr)
        {
            // Entry point for the conversion. The first cut block found is dropped; only the
            // rebuilt block, the converted flag and the first error block reach the caller.
            ILogicExpr _firstroute = null;
            return _ConvertFromLadToFbd(out isconvert, out errorexpr, out _firstroute);
        }

        /// <summary>
        /// 生成FBD的第？步——从LAD解析到FBD
        /// </summary>
        protected ILogicExpr _ConvertFromLadToFbd(out bool isconvert, out ILogicExpr errorexpr, out ILogicExpr firstroute)
        {
            ILogicExpr _result = null;
            var _initindex = 0;
            isconvert = false;
            errorexpr = null;
            firstroute = null;
            for (int _index = 0; _index < Count; _index++)
            {
                var _isconvertex = false;
                ILogicExpr _errorexpr = null;
                ILogicExpr _firstroute = null;
                var _child = children[_index];
                // A special child, or an output that is not the last child, ends a segment. The
                // children since the previous cut are wrapped in a new And, chained after the
                // previous segment. Example: children [a, Y1, b, Y2] with outputs Y1 and Y2 give
                // And(And(a, Y1), b, Y2), since Y2 is last and does not cut.
                if (_child.IsSpecial() == true || (_child.IsOutput() == true && _index + 1 < Count))
                {
                    isconvert = true;
                    if (firstroute == null)
                        firstroute = _child;
                    // Segments are wrapped in And whatever this block's own kind is.
                    var _tempexpr = new LogicExpr(parent, Enum_ILogicExpr.And) as ILogicExpr;
                    if (_result != null)
                        _tempexpr.Add(_result);
                    for (int _i = _initindex; _i <= _index; _i++)
                        _tempexpr.Add(children[_i]);
                    _result = _tempexpr;
                    _initindex = _index + 1;
                }
                else
                {
                    // Children that do not cut are converted recursively and replaced in place.
                    _child = (children[_index]._ConvertFromLadToFbd(out _isconvertex, out _errorexpr, out _firstroute) as LogicExpr);
                    children[_index] = _child;
                    isconvert |= _isconvertex;
                    // A nested cut inside a child at index 1 or later of an And is reported as
                    // that child's error block, unless the child already reported one. Only the
                    // first error found is passed upward.
                    if (_firstroute != null && _index > 0 && e == Enum_ILogicExpr.And && _errorexpr == null)
                        _errorexpr = _firstroute;
                    if (firstroute == null && _firstroute != null)
                        firstroute = _firstroute;
                    if (errorexpr == null && _errorexpr != null)
                        errorexpr = _errorexpr;
                }
            }
            // With no cut at this level, the block itself is returned with its converted children.
            if (_result == null)
                return this;
            // A cut at the last child means the chained segments already hold every child.
            if (_initindex >= Count)
                return _result;
            var _tempexpr0 = new LogicExpr(parent, Enum_ILogicExpr.And) as ILogicExpr;
            if (_result != null)
                _tempexpr0.Add(_result);
            for (int _i = _initindex; _i < Count; _i++)
                _tempexpr0.Add(children[_i]);
            return _tempexpr0;
        }

        /// <summary>
        /// FBD获取融合功能块如OUT,后置位,复位等功能块，这些功能块不能插入逻辑块之间，需要等写完所有的
        /// </summary>
        public ILadUnit GetFusionUnit(int tick)
        {
            // V0型的时间修正
            if (e == Enum_ILogicExpr.Unit)
            {
                // Units are refreshed from whichever representation is set before the tick check.
                _V3Gather();
                if (ladunit == null)
                    return null;
                // Tick0 is stored on the ladder unit. A unit reached twice in one pass therefore
                // still carries this tick on the second visit and is reported as the fusion unit,
                // so callers must pass a new tick for each pass.
                if (ladunit.Tick0 == tick)
                {
                    // With MC.GS.IgnoreFusion set, the repeated unit is cloned and stamped
                    // instead, and the block re-derives its STL and FBD units from the clone, so
                    // nothing is reported for it.
                    if (MC.GS.IgnoreFusion == true)
                    {
                        ladunit = ladunit.Clone(ladunit.Parent);
                        ladunit.Tick0 = tick;
                        stlunit = null;
                        fbdunit = null;
                        _V3Gather();
                        
                        return null;
                    }
                    return ladunit;
                }
                // On the first visit the unit is stamped; a Unit has no children, so the search
                // below returns null.
                ladunit.Tick0 = tick;
            }
            // Children are searched last to first, and the first repeat found is returned.
            for (int _i = children.Count() - 1; _i >= 0; _i--)
            {
                var _cnt = children[_i];
                var _fusion = _cnt.GetFusionUnit(tick);
                if (_fusion != null)
                    return _fusion;
            }
            return null;
        }

        /// <summary>
        /// FBD获取带有进栈特性的功能块
        /// </summary>
        public ILadUnit GetSpInstEffectBeforeOr(out ILadUnit sp)
        {
            sp = null;
            ILadUnit _result = null;
            // V0型的时间修正
            if (e == Enum_ILogicExpr.Unit)
            {
                _V3Gather();
                if (ladunit == null)
                    return null;
                // A unit passes itself out through sp when its shape is Special, and never returns
                // an effect itself.
                if (ladunit.Type.Shape.E == Enum_ILadUnitShape.Special)
                    sp = ladunit;
                return null;
            }
            // Children are visited last to first, so sp ends as the special from the highest-index
            // child that has one.
            for (int _i = children.Count() - 1; _i >= 0; _i--)
            {
                var _cnt = children[_i];
                ILadUnit _sp;
                var _effect = _cnt.GetSpInstEffectBeforeOr(out _sp);
                if (sp == null && _sp != null)
                    sp = _sp;
                // The result is the first effect found in this reverse walk. However, an Or child
                // at index 1 or later of an And that holds a special overrides it, and the
                // lowest-index such child wins because it is visited last.
                if (_result == null && _effect != null)
                    _result = _effect;
                if (_sp != null && _i > 0 && children[_i].E == Enum_ILogicExpr.Or && e == Enum_ILogicExpr.And)
                    _result = _sp;
            }
            return _result;
        }

        // <summary>
        // 使测算数据无效
        // </summary>
        public void InvalidateMeasure()
        {
            // Clears the flag and layout for the whole subtree, so the next Measure call
            // recomputes everything instead of returning early.
            ismeasured = false;
            x = y = width = height = 0;
            foreach (var _child in children)
                _child.InvalidateMeasure();
        }

        // <summary>
        // 测算梯形图
        // </summary>
        public void MeasureLad(ILadNet ladnet, ILogicExpr _parent)
        {
            // Results are cached by ismeasured, so InvalidateMeasure must run before remeasuring a
            // changed tree.
            if (ismeasured == true)
                return;
            x = y = width = height = 0;
            if (e == Enum_ILogicExpr.Unit)
            {
                _V3Gather();
                // A unit without a ladder unit keeps zero size and stays unmeasured.
                if (ladunit == null)
                    return;
                width = ladunit.Width;
                height = ladunit.Height;
            }
            else if (e == Enum_ILogicExpr.And)
            {
                // And children are laid out left to right, each child's x being the width so far.
                // Example: widths 1, 1, 2 and heights 1, 1, 3 give x values 0, 1, 2, a width of 4
                // and a height of 3.
                foreach (var _child in children)
                {
                    _child.MeasureLad(ladnet, this);
                    _child.x = width;
                    _child.y = 0;
                    width += _child.width;
                    height = Math.Max(height, _child.height);
                }
            }
            else if (e == Enum_ILogicExpr.Or)
            {
                // Or children stack top to bottom at x 0, and the block is as wide as its widest
                // child.
                foreach (var _child in children)
                {
                    _child.MeasureLad(ladnet, this);
                    _child.y = height;
                    _child.x = 0;
                    height += _child.height;
                    width = Math.Max(width, _child.width);
                }
            }
            else if (e == Enum_ILogicExpr.Ex)
            {
                // In an Ex block the last child holds the box unit. Its values, except those
                // placed on top, are split into the EMPTY/NO/NC group and the rest, and these
                // groups size the box.
                var _ladunit = children.LastOrDefault()?.LadUnit;
                // 确定增量
                int _originaly = 0;
                List<ILadVal> _toplist = new List<ILadVal>();
                List<ILadVal> _botlist = new List<ILadVal>();
                if (_ladunit != null)
                {
                    for (int _i = 0; _i < _ladunit.Count; _i++)
                    {
                        var _val = _ladunit[_i];
                        if (_val.Type.IsPlaceTop == true)
                            continue;
                        var _valtype = _val.Type.E;
                        if (_valtype == Enum_ILadValType.EMPTY || _valtype == Enum_ILadValType.NO || _valtype == Enum_ILadValType.NC)
                            _toplist.Add(_val);
                        else
                            _botlist.Add(_val);
                    }
                }
                // The other children stack like Or branches, and an Or child is given one extra
                // column.
                foreach (var _child in children)
                {
                    if (_child == children.LastOrDefault())
                        break;
                    _originaly = height;
                    _child.MeasureLad(ladnet, this);
                    _child.y = height;
                    _child.x = 0;
                    height += _child.height;
                    // 赋值
                    width = Math.Max(width, _child.width + (_child.E == Enum_ILogicExpr.Or ? 1 : 0));
                }
                // One more column for the box itself.
                width++;
                // Three values fit per row, plus two rows, so 4 values need (4 - 1) / 3 + 2 = 3
                // rows. The first group counts from the row of the last stacked child, the second
                // from the block's top.
                if (_toplist.Count() > 0)
                    height = Math.Max(height, _originaly + (_toplist.Count() - 1) / 3 + 2);
                if (_botlist.Count() > 0)
                    height = Math.Max(height, (_botlist.Count() - 1) / 3 + 2);
            }
            ismeasured = true;
        }

        /// <summary>
        /// FBD测算
        /// </summary>
        public void MeasureFbd(IFbdNet fbdnet, ILogicExpr _parent)
        {
            if (ismeasured == true)
                return;
            ismeasured = true;
        }

        /// <summary>
        /// STL测算
        /// </summary>
        public void MeasureStl(IStlNet stlnet, ILogicExpr _parent)
        {
            if (ismeasured == true)
                return;
            // Each statement takes one row of a single column, so width is 1 and a Unit is one row
            // tall.
            x = y = height = 0;
            width = 1;
            if (e == Enum_ILogicExpr.Unit)
                height = 1;
            for (int _i = 0; _i < children.Count(); _i++)
            {
                var _cnt = children[_i];
                _cnt.MeasureStl(stlnet, this);
                // A non-Unit child at index 1 or later of an And or Or gets one extra row for the
                // ANDB or ORB that ArrangeStl emits after it. Example: And(a, Or(b, c)) measures 4
                // rows: a, b, c and ANDB.
                if (_i > 0 && _cnt.E != Enum_ILogicExpr.Unit)
                    if (e == Enum_ILogicExpr.And || e == Enum_ILogicExpr.Or)
                        _cnt.height++;
                height += _cnt.Height;
            }
            ismeasured = true;
        }

        // <summary>
        // 排列梯形图
        // </summary>
        public void ArrangeLad(ILadNet ladnet, ILogicExpr _parent, int _x, int _y)
        {
            // Units are refreshed so placement uses the current linked ladder unit.
            _V3Gather();
            if (e == Enum_ILogicExpr.Unit)
            {
                if (ladunit == null)
                    return;
                ladunit.X = _x;
                ladunit.Y = _y;
                // When MC.S7Pro is null, an output left of its output column is pushed right to
                // that column and a horizontal wire fills the gap. For example, _x 3 and
                // OutputColumn 9 place the unit at 9 and wire cells 3 to 8.
                if (MC.S7Pro == null && ladunit.IsOutput)
                {
                    if (_x < ladunit.OutputColumn)
                    {
                        ladunit.X = ladunit.OutputColumn;
                        ladnet.SetH(_y, _x, ladunit.X - 1);
                    }
                }
                ladnet.Set(ladunit);
            }
            else if (e == Enum_ILogicExpr.And)
            {
                // Children are placed at the offsets MeasureLad stored, so the tree must be
                // measured first.
                foreach (var _child in children)
                    _child.ArrangeLad(ladnet, this, _x + _child.x, _y + _child.y);
            }
            else if (e == Enum_ILogicExpr.Or)
            {
                foreach (var _child in children)
                {
                    _child.ArrangeLad(ladnet, this, _x + _child.x, _y + _child.y);
                    // A branch narrower than the block is wired to the block's right edge, so
                    // every branch ends at the same column.
                    if (_child.x + _child.width < width)
                        ladnet.SetH(_y + _child.y, _x + _child.x + _child.width, _x + width - 1);
                }
                // Vertical rails, one in the column before the block and one in its last column,
                // join the top row to the last branch's row; a single-row Or gets none. An Or
                // block needs at least one child here.
                var _splastchild = children.LastOrDefault();
                if (_splastchild.y > 0)
                {
                    ladnet.SetV(_x - 1, _y, _y + _splastchild.y);
                    ladnet.SetV(_x + width - 1, _y, _y + _splastchild.y);
                }
            }
            else if (e == Enum_ILogicExpr.Ex)
            {
                // Values are split into the same two groups as in MeasureLad, to size the box's
                // height.
                var _ladunit = children.LastOrDefault()?.LadUnit;
                var _toplist = new List<ILadVal>();
                var _botlist = new List<ILadVal>();
                if (_ladunit != null)
                {
                    for (int _j = 0; _j < _ladunit.Count; _j++)
                    {
                        var _val = _ladunit[_j];
                        var _valtype = _val.Type.E;
                        if (_valtype == Enum_ILadValType.EMPTY || _valtype == Enum_ILadValType.NO || _valtype == Enum_ILadValType.NC)
                            _toplist.Add(_val);
                        else
                            _botlist.Add(_val);
                    }
                }
                // The stacked children are placed, and each shorter one is wired up to the column
                // before the box, which takes the last column.
                foreach (var _child in children)
                {
                    if (_child == children.LastOrDefault())
                        break;
                    _child.ArrangeLad(ladnet, this, _x + _child.x, _y + _child.y);
                    if (_child.x + _child.width < width - 1)
                        ladnet.SetH(_y + _child.y, _x + _child.x + _child.width, _x + width - 2);
                }
                
                // 绘制下方连接线
                if (_ladunit != null)
                {
                    int _start = 0;
                    int _num = 0;
                    // Each connection point not pointing SDOWN takes the next child in order and
                    // stores that child's row offset from this block. The box is then re-placed in
                    // the last column, one column wide and tall enough for that offset and its
                    // value rows, and set into the net.
                    for (int _i = 0; _i < _ladunit.CountEA; _i++)
                    {
                        var _ea = _ladunit.GetEA(_i);
                        if (_ea.Dir != Enum_LadEADirection.SDOWN)
                        {
                            if (_start < children.Count())
                            {
                                var _child = children[_start++];
                                _num = _ea.Y = _child.Y - Y;
                            }
                            _ladunit.X = X + Width - 1;
                            _ladunit.Y = Y;
                            _ladunit.Width = 1;
                            _ladunit.Height = _num + 1;
                            // 加长此块高度到最大块的高度
                            if (_toplist.Count() > 0)
                                _ladunit.Height = Math.Max(_ladunit.Height, _num + (_toplist.Count() - 1) / 3 + 2);
                            if (_botlist.Count() > 0)
                                _ladunit.Height = Math.Max(_ladunit.Height, (_botlist.Count() - 1) / 3 + 2);
                            ladnet.Set(_ladunit);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 排列FBD
        /// </summary>
        public void ArrangeFbd(IFbdNet fbdnet, ILogicExpr _parent, int _childindex, int _x, int _y)
        {

        }
        // <summary>
        // 排列语句表
        // </summary>
        public void ArrangeStl(IStlNet stlnet, ILogicExpr _parent)
        {
            _V3Gather();
            if (e == Enum_ILogicExpr.Unit)
            {
                if (stlunit == null)
                    return;
                // A unit's STL role depends on its place: the first child of an And or Or loads,
                // and later ones combine with And or Or. Under Ex a unit always loads, and with no
                // parent kind it is added unchanged.
                switch (_parent?.E)
                {
                    case Enum_ILogicExpr.And:
                        stlunit?.ToLogic(_parent[0] == this ? Enum_StlLogicType.Load : Enum_StlLogicType.And);
                        break;
                    case Enum_ILogicExpr.Or:
                        stlunit?.ToLogic(_parent[0] == this ? Enum_StlLogicType.Load : Enum_StlLogicType.Or);
                        break;
                    case Enum_ILogicExpr.Ex:
                        stlunit?.ToLogic(Enum_StlLogicType.Load);
                        break;
                }
                stlnet.Add(stlunit);
                return;
            }
            for (int _i = 0; _i < Count; _i++)
                this[_i]?.ArrangeStl(stlnet, this);
            // A compound that is not its parent's first child leaves its own result on the stack,
            // so ANDB or ORB combines it with what came before; MeasureStl reserves a row for this
            // statement.
            if (_parent != null && _parent[0] != this)
                switch (_parent?.E)
                {
                    case Enum_ILogicExpr.And:
                        stlnet.Add(new StlUnit(stlnet as StlNet, Programs.STLs.StlUnitType.ANDB));
                        break;
                    case Enum_ILogicExpr.Or:
                        stlnet.Add(new StlUnit(stlnet as StlNet, Programs.STLs.StlUnitType.ORB));
                        break;
                }
        }

        // <summary>
        // (内)V3收集数据
        // </summary>
        protected void _V3Gather()
        {
            // Order matters: ladunit is refreshed first, and the STL and FBD lookups then read it
            // through the properties, so all three end up from one linked set. With only StlUnit
            // set, ladunit becomes StlUnit.LadUnit, and stlunit then becomes that unit's StlUnit.
            ladunit = V3GetLadUnit();
            stlunit = V3GetStlUnit();
            fbdunit = V3GetFbdUnit();
        }

        // <summary>
        // V3表达块生成数据
        // </summary>
        public ILadUnit V3GetLadUnit()
        {
            // Precedence is the STL unit's ladder unit, then the FBD unit's, then a copy made from
            // a base FBD pin's ladder unit, and last the block's own LadUnit.
            if (StlUnit != null)
                return StlUnit.LadUnit;
            if (FbdUnit?.LadUnit != null)
                return FbdUnit.LadUnit;
            if (FbdUnit?.IsBase == true && FbdUnit[FbdFrom] != null)
            {
                var _oldladunit = FbdUnit[FbdFrom].LadUnit as LadUnit;
                // A new unit is created and loaded from the pin's ladder unit, so each call
                // returns a new object.
                var _result = Programs.Ladders.LadUnit.Create(_oldladunit.Parent, _oldladunit.Type);
                _result.Load(_oldladunit);
                return _result;
            }
            return LadUnit;
        }
        // <summary>
        // V3表达块生成数据
        // </summary>
        public IStlUnit V3GetStlUnit()
        {
            // Precedence mirrors V3GetLadUnit but starts from the ladder unit's STL link.
            if (LadUnit != null)
                return LadUnit.StlUnit;
            if (FbdUnit?.StlUnit != null)
                return FbdUnit.StlUnit;
            if (FbdUnit?.IsBase == true && FbdUnit[FbdFrom] != null)
            {
                var _oldladunit = FbdUnit[FbdFrom].LadUnit as LadUnit;
                var _result = Programs.Ladders.LadUnit.Create(_oldladunit.Parent, _oldladunit.Type);
                _result.Load(_oldladunit);
                return _result.StlUnit;
            }
            return StlUnit;
        }
        // <summary>
        // V3表达块生成数据
        // </summary>
        public IFbdUnit V3GetFbdUnit()
        {
            // The STL link is checked first, then the ladder link, then the block's own FBD unit.
            if (StlUnit != null)
                return StlUnit.FbdUnit;
            if (LadUnit != null)
                return LadUnit.FbdUnit;
            return FbdUnit;
        }

        /// <summary>
        /// 生成FBD的第三步——构建FBD的区块formula
        /// </summary>
        public IFbdBlock BuildFbdBlock(IFbdNet fbdnet, IFbdBlock initblock)
        {
            // Covers all children; for a Unit the range goes unused.
            return BuildFbdBlock(fbdnet, initblock, 0, Count - 1);
        }

        /// <summary>
        /// 生成FBD的第？步——构建FBD的区块formula
        /// </summary>
        public IFbdBlock BuildFbdBlock(IFbdNet fbdnet, IFbdBlock initblock, int start, int end)
        {
            // 当没有任何子表达式，且变量单位存在时
            if (e == Enum_ILogicExpr.Unit)
            {
                // Contact units become Value leaves that carry the derived ladder unit.
                if (IsDirectlyInput() == true || IsDirectlyOutput() == true)
                    return new FbdBlock(Enum_FbdBlock.Value) { LadUnit = V3GetLadUnit() };
                else if (FbdUnit != null)
                {
                    // initblock 追加到block的子表达块里
                    var _result = new FbdBlock(Enum_FbdBlock.Unit);
                    // A function-block unit becomes a Unit block: its first child slot is empty,
                    // and its second carries the chained initblock or another empty placeholder.
                    _result.Children.Add(new FbdBlock(Enum_FbdBlock.Empty));
                    if (initblock != null && initblock.E != Enum_FbdBlock.Empty)
                        _result.Children.Add(initblock as FbdBlock);
                    else
                        _result.Children.Add(new FbdBlock(Enum_FbdBlock.Empty));
                    _result.Unit = FbdUnit; // 左式区块的单位填充功能块
                    return _result;
                }
            }
            else if (start <= end)
            {
                // V3特殊情况
                if (E == Enum_ILogicExpr.Ex)
                {
                    return BuildFbdBlockEx(fbdnet, initblock);
                }
                // V2类型的逻辑&&的输出暂存器采用&&||的指令结束左式计算
                // 暂存器处理，inituseful中包含了输出和暂存器，list不再包含
                if (E == Enum_ILogicExpr.And && this[end].IsOutputOrSpecial() == true)
                {
                    // Walks back from the end over trailing output or special children, stopping
                    // at the last logic child. Example: And(a, b, Y1, Y2) stops at b, builds an
                    // AND unit over a and b, then an And block of that result, Y1 and Y2.
                    var _temp = end;
                    for (; _temp >= start; _temp--)
                        if (this[_temp].IsOutputOrSpecial() == false)
                            break;
                    // 比如A B C = D，先左式计算AND(AB=C，上面_temp=B)，然后在最后加上进行RESULT的&&算法(其实就是右式赋值)
                    // 剩余是C,附加进初始块中.
                    initblock = BuildFbdBlockBase(fbdnet, initblock, start, _temp);
                    // 将除输出外的块建立为AND块，包含剩余和常规列表(左式计算)
                    initblock = BuildFbdBlockAnd(fbdnet, initblock, _temp + 1, end);
                    return initblock;
                }
                else
                {
                    // Blocks without trailing outputs become one AND or OR unit over the whole
                    // range.
                    return BuildFbdBlockBase(fbdnet, initblock, start, end);
                }
            }
            // A Unit with neither a contact nor a function block, or an empty range, passes
            // initblock through or yields an empty block.
            if (initblock != null)
                return initblock;
            return new FbdBlock(Enum_FbdBlock.Empty);
        }

        /// <summary>
        /// 生成FBD基本块——功能块的执行运算AND或OR与非
        /// </summary>
        protected IFbdBlock BuildFbdBlockBase(IFbdNet fbdnet, IFbdBlock initblock, int start, int end)
        {
            switch (e)
            {
                case Enum_ILogicExpr.And:
                case Enum_ILogicExpr.Or:
                    IFbdUnit _fbdunit = null;
                    switch (e)
                    {
                        case Enum_ILogicExpr.And:
                            _fbdunit = Programs.FBDs.FbdUnit.Create(fbdnet as FbdNet, Programs.FBDs.FbdUnitType.And);
                            break;
                        case Enum_ILogicExpr.Or:
                            _fbdunit = Programs.FBDs.FbdUnit.Create(fbdnet as FbdNet, Programs.FBDs.FbdUnitType.Or);
                            break;
                    }
                    // The first child slot is left empty. The chained initblock, if any, comes
                    // next, followed by each child's block built without a chained input.
                    var _result = new FbdBlock(Enum_FbdBlock.Unit) { Unit = _fbdunit };
                    _result.Children.Add(new FbdBlock(Enum_FbdBlock.Empty));
                    if (initblock != null && initblock.E != Enum_FbdBlock.Empty)
                        _result.Children.Add(initblock as FbdBlock);
                    for (int _i = start; _i <= end; _i++)
                        _result.Children.Add(this[_i].BuildFbdBlock(fbdnet, null) as FbdBlock);
                    // With only one real input, the new unit is dropped and that input is returned
                    // directly.
                    if (_result.Count == 2)
                        return _result[1];
                    return _result;
            }
            // Other kinds pass initblock through or yield an empty block.
            if (initblock != null)
                return initblock;
            return new FbdBlock(Enum_FbdBlock.Empty);
        }

        /// <summary>
        /// 生成FBD与非块
        /// </summary>
        protected IFbdBlock BuildFbdBlockAnd(IFbdNet fbdnet, IFbdBlock initblock, int start, int end)
        {
            // Groups the chained left-hand block with the trailing output blocks in a plain And
            // block instead of a function-block unit, with no empty first slot; an empty initblock
            // is left out.
            var _result = new FbdBlock(Enum_FbdBlock.And);
            if (initblock != null  && initblock.E != Enum_FbdBlock.Empty)
                _result.Children.Add(initblock as FbdBlock);
            for (int _i = start; _i <= end; _i++)
                _result.Children.Add(this[_i].BuildFbdBlock(fbdnet, null) as FbdBlock);
            return _result;
        }

        /// <summary>
        /// V3采用的块子元素volume尾插法
        /// </summary>
        protected IFbdBlock BuildFbdBlockEx(IFbdNet fbdnet, IFbdBlock initblock)
        {
            if (initblock != null)
                return initblock;
            return new FbdBlock(Enum_FbdBlock.Empty);
        }
    }
}
