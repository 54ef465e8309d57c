/*
 * Builds a tree over a list of logic expression sequences and then sizes and places that tree as
 * ladder, FBD or STL. Each group in the tree holds adjacent outputs that share a leading run of
 * equal expressions. The public constructor runs Build, which splits a group wherever neighbouring
 * sequences diverge at the current column and moves each group's branchindex forward while its
 * columns stay common, then recurses into each group. A node covers the columns from its parent's
 * BranchIndex+1 up to its own branchindex, which is the shared prefix, or up to the sequence end
 * when it holds one output; the prefix is always read from its first output. Layout needs each
 * Measure call before the matching Arrange call: MeasureLad stores the sizes and row flags that
 * ArrangeLad reads, MeasureFbd builds the block that ArrangeFbd arranges, and MeasureStl reserves
 * lines for the same stack instructions that ArrangeStl emits.
 */
using Draverio.Common;
using Draverio.Common.Programs.Converts.FBDs;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.Converts.FBDs;
using Draverio.Core.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Converts.Logics
{
	/// <summary>
	/// 逻辑双重花对象
	/// </summary>
	public class LogicDoubleFlower : ILogicDoubleFlower
    {
		/// <summary>
		/// 父级的逻辑双重花对象
		/// </summary>
		private LogicDoubleFlower parent;
		/// <summary>
		/// 程序类型
		/// </summary>
		private Enum_ProgramType progtype;
		/// <summary>
		/// 分栏的准备值
		/// </summary>
		private int branchprepare;
		/// <summary>
		/// 分栏的属性值，等于-1表示不是分栏
		/// </summary>
		private int branchindex;
		/// <summary>
		/// 判断当前花体是否完成
		/// </summary>
		private bool isfinish;
		/// <summary>
		/// 最后的输出
		/// </summary>
		private IList<ILogicExprSequ> outputs;
		/// <summary>
		/// 子级花体列表
		/// </summary>
		private List<LogicDoubleFlower> children;
		/// <summary>
		/// 开始项
		/// </summary>
		private int start;
		/// <summary>
		/// 总项数
		/// </summary>
		private int count;
		/// <summary>
		/// X坐标
		/// </summary>
		private int x;
		/// <summary>
		/// Y坐标
		/// </summary>
		private int y;
		/// <summary>
		/// 总体宽度
		/// </summary>
		private int width;
		/// <summary>
		/// 总体高度
		/// </summary>
		private int height;

		/// <summary>
		/// 左侧IO（梯形图）或OR(FBD)宽度
		/// </summary>
		private int leftwidth;
		/// <summary>
		/// 左侧IO（梯形图）或OR(FBD)高度
		/// </summary>
		private int leftheight;

		/// <summary>
		/// 左侧Y偏移
		/// </summary>
		private int leftmovey;
		/// <summary>
		/// 右侧Y偏移
		/// </summary>
		private int rightmovey;
		/// <summary>
		/// 右边子模块数量
		/// </summary>
		private int branchblocknum;
		/// <summary>
		/// 右边子模块Y偏移距离
		/// </summary>
		private int branchmovey;
		/// <summary>
		/// 是否需要新建LAD分支
		/// </summary>
		private bool isladnewbranch;
		/// <summary>
		/// 是否需要FBD新分支
		/// </summary>
		private bool isfbdnewbranch;
		private IFbdSide fbdleftside;
		private IFbdSide fbdside;
		/// <summary>
		/// Set by BuildFbdBlock during MeasureFbd, then read by ArrangeFbd and by the parent's
		/// BuildFbdBlock, which nests it inside its And block.
		/// </summary>
		private IFbdBlock fbdblock;

		/// <summary>
		/// 初始化对象
		/// </summary>
		/// <param name="_progtype">程序类型</param>
		/// <param name="_outputs">输出项</param>
		public LogicDoubleFlower(Enum_ProgramType _progtype, IList<ILogicExprSequ> _outputs)
		{
			this.parent = null;
			this.progtype = _progtype;
			this.outputs = _outputs;
			this.children = new List<LogicDoubleFlower>();
			this.start = 0;
			this.count = this.outputs.Count();
			// -1 places the root before the first column, so grouping in Build starts comparing at
			// column 0 and the top-level children take their prefix from column 0.
			this.branchindex = -1;
			// The root never sits in a children list that Build scans, so it is marked finished
			// here; only nodes made by the protected constructor start unfinished.
			this.isfinish = true;
			// The tree is complete as soon as the constructor returns, so no other call is needed
			// before the Measure methods.
			this.Build();
		}

		/// <summary>
		/// 初始化对象
		/// </summary>
		/// <param name="_outputs">输出项</param>
		/// <param name="_parent">源对象</param>
		/// <param name="_start">开始项</param>
		/// <param name="_count">整体项数</param>
		protected LogicDoubleFlower(IList<ILogicExprSequ> _outputs, LogicDoubleFlower _parent, int _start, int _count)
		{
			this.parent = _parent;
			// The constructor also reads _parent.branchindex directly, so _parent must be non-null
			// even though this line has a fallback.
			this.progtype = this.parent?.progtype ?? Enum_ProgramType.FBD;
			this.outputs = _outputs;
			this.children = new List<LogicDoubleFlower>();
			this.start = _start;
			this.count = _count;
			// New groups start at the builder's own branch column; Build moves this forward only
			// while the group's columns stay shared.
			this.branchindex = this.parent.branchindex;
			// Starting unfinished makes the grouping loop in the parent's Build process this node.
			this.isfinish = false;
		}

		/// <summary>
		/// 释放对象
		/// </summary>
		public void Dispose()
		{
			// Recursive teardown; once Dispose has run, children is null, so Count, the indexer
			// and the layout methods must not be called on this node again.
			if (this.children != null)
			{
                foreach (LogicDoubleFlower child in this.children)
                {
					child.Dispose();
				}
				this.children.Clear();
			}
			this.parent = null;
			this.outputs = null;
			this.children = null;
		}
		/// <summary>
		/// 父级的逻辑双重花对象
		/// </summary>
		public LogicDoubleFlower Parent
		{
			get
			{
				return this.parent;
			}
		}
		/// <summary>
		/// 父级的逻辑双重花对象
		/// </summary>
		ILogicDoubleFlower ILogicDoubleFlower.Parent
		{
			get
			{
				return this.parent;
			}
		}
		/// <summary>
		/// 分栏的准备值
		/// </summary>
		public int BranchPrepare
		{
			get
			{
                return this.branchprepare;
			}
		}
		/// <summary>
		/// 分栏的属性值，等于-1表示不是分栏
		/// </summary>
		public int BranchIndex
		{
			get
			{
                return this.branchindex;
			}
		}
		/// <summary>
		/// 判断当前花体是否完成
		/// </summary>
		public bool IsFinish
		{
			get
			{
				return this.isfinish;
			}
		}
		/// <summary>
		/// 输出项数
		/// </summary>
		public int OutputCount
		{
			get
			{
				return this.count;
			}
		}
		/// <summary>
		/// 是否需要销毁堆栈
		/// </summary>
		public bool IsDestoryStack
		{
			get
			{
				// Checks only this node's own columns, from the one after the parent's branch
				// column to the end of each sequence. A single element that is not an output makes
				// the node report true.
				for(int i = 0; i < this.OutputCount; i++)
				{
					ILogicExprSequ _seq = this.GetOutput(i);
					// A node under the root starts at column 0, because the root's BranchIndex
					// stays -1 whenever it has more than one output.
					for(int a = (this.parent?.BranchIndex ?? -1) + 1; a < _seq.Count; a++)
					{
						if(!_seq[a].IsOutput())
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		/// <summary>
		/// 获取输出项
		/// </summary>
		/// <param name="id">编号</param>
		/// <returns>返回逻辑组合</returns>
		public ILogicExprSequ GetOutput(int id)
		{
			// id is relative to this group, so 0 is the group's first output; out-of-range ids
			// give null rather than throwing.
			if (id < 0 || id >= this.count)
			{
				return null;
			}
			// For example, with start 3 and count 2, ids 0 and 1 map to outputs 3 and 4 of the
			// shared list.
			return this.outputs[id + this.start];
		}
		/// <summary>
		/// 子级数量
		/// </summary>
		public int Count
		{
			get
			{
				return this.children.Count();
			}
		}
		/// <summary>
		/// 获取子级对象
		/// </summary>
		/// <param name="id">编号</param>
		/// <returns>返回子级对象</returns>
		public ILogicDoubleFlower this[int id]
		{
			get
			{
				if (id < 0 || id >= this.Count)
				{
					return null;
				}
				return this.children[id];
			}
		}
		/// <summary>
		/// X坐标
		/// </summary>
		public int X
		{
			get
			{
				return this.x;
			}
		}
		/// <summary>
		/// Y坐标
		/// </summary>
		public int Y
		{
			get
			{
				return this.y;
			}
		}
		/// <summary>
		/// 总体宽度
		/// </summary>
		public int Width
		{
			get
			{
				return this.width;
			}
		}
		/// <summary>
		/// 总体高度
		/// </summary>
		public int Height
		{
			get
			{
				return this.height;
			}
		}
        /// <summary>
        /// FBD块数据
        /// </summary>
        public IFbdBlock FbdBlock
		{
			get
			{
				return this.fbdblock;
			}
		}

		/// <summary>
		/// 列表缓存对象
		/// </summary>
        private static List<LogicDoubleFlower> _list = new List<LogicDoubleFlower>();


		/// <summary>
		/// 生成构造
		/// </summary>
		protected void Build()
		{
            if (this.count == 0)
            {
                return;
            }
            // A single output needs no split; its branch column becomes the sequence length, which
            // is one past its last column.
            if (this.count == 1)
            {
                this.branchindex = this.GetOutput(0).Count;
                return;
            }

            List<LogicDoubleFlower> _list_swap = null;
            // One seed group covers every output and starts at this node's branch column; the loop
            // below splits it column by column.
            this.children.Add(new LogicDoubleFlower(this.outputs, this, this.start, this.count)
            {
                branchindex = this.branchindex
            });
            int _id = this.branchindex + 1;
            // Each round handles one column _id and runs until every group is finished.
            while (this.children.FirstOrDefault(_c => !_c.isfinish) != null)
            {
                // _list is static and so shared by all instances; within one round it collects the
                // next generation of groups.
                LogicDoubleFlower._list.Clear();
                for (int _i = 0; _i < this.children.Count(); _i++)
                {
                    LogicDoubleFlower _child = this.children[_i];
                    int _start = _child.start;
                    if (_child.Count == 1)
                    {
                        _child.isfinish = true;
                    }
                    if (_child.IsFinish)
                    {
                        LogicDoubleFlower._list.Add(_child);
                        continue;
                    }
                    // Compares each pair of neighbouring outputs in the group at column _id. A
                    // split ends the new group at the first output of the pair that differs.
                    for (int _index = _child.start; _index < _child.start + _child.count - 1; _index++)
                    {
                        ILogicExprSequ _oseq = this.outputs[_index];
                        ILogicExprSequ _rseq = this.outputs[_index + 1];
                        ILogicExpr _oexpr = _oseq[_id];
                        ILogicExpr _rexpr = _rseq[_id];
                        // The elements one column earlier are also compared by kind (E), so a pair
                        // that matches at _id but has a different kind before it still splits.
                        ILogicExpr _ocheck = _oseq.GetO(_id - 1);
                        ILogicExpr _rcheck = _rseq.GetO(_id - 1);
                        if (_oexpr == null || _rexpr == null
                            || (_ocheck != null && _rcheck != null && _ocheck.E != _rcheck.E)
                            || (_oexpr != null && _rexpr != null && _oexpr.CompareTo(_rexpr) != 0))
                        {
                            // A group whose branch column has already moved forward shares a
                            // prefix that must not be cut. It is marked finished at its first
                            // divergence, and nothing split from it is added. Example: if its
                            // branchindex is 1 while this node's is -1, it stops here.
                            if (_child.branchindex > this.branchindex)
                            {
                                _child.isfinish = true;
                                break;
                            }
                            // Example: for a group starting at 0 whose outputs 1 and 2 differ at
                            // _id, this makes a group of outputs 0 to 1 (count 2), and the next
                            // group begins at output 2.
                            LogicDoubleFlower _child_sp = new LogicDoubleFlower(this.outputs, this, _start, _index - _start + 1);
                            LogicDoubleFlower._list.Add(_child_sp);
                            _start = _index + 1;
                        }
                    }
                    // The original group keeps only the outputs after the last split. For example,
                    // start 0 and count 5 with _start moved to 2 becomes start 2 and count 3.
                    if (_start > _child.start)
                    {
                        _child.count = _child.start + _child.count - _start;
                        _child.start = _start;
                    }
                    LogicDoubleFlower._list.Add(_child);
                }
                // This swaps rather than copies: the new generation becomes children, and the old
                // list becomes the buffer that the next round clears.
                _list_swap = LogicDoubleFlower._list;
                LogicDoubleFlower._list = this.children;
                this.children = _list_swap;

                foreach (LogicDoubleFlower _child in this.children)
                {
                    // An unfinished group takes _id as its new branch column only if every output
                    // passes the checks below.
                    bool _isvalid = true;
                    if (_child.OutputCount == 1)
                    {
                        _child.isfinish = true;
                    }
                    if (!_child.IsFinish)
                    {
                        // A null element at _id is treated as passing, so only outputs that have
                        // an element there can block the advance.
                        for (int _index = _child.start; _isvalid && _index < _child.start + _child.count; _index++)
                        {
                            ILogicExprSequ _cseq = this.outputs[_index];
                            ILogicExpr _cexpr = _cseq.GetO(_id);
                            if (_cexpr != null)
                            {
                                // In ladder mode, an element of kind Ex at this column, or
                                // anywhere on the path that leads to it, blocks the advance.
                                if (this.progtype == Enum_ProgramType.Lad
                                    && _cexpr.E == Enum_ILogicExpr.Ex)
                                {
                                    _isvalid = false;
                                }
                                if (!_isvalid)
                                {
                                    break;
                                }
                                // Follows the first-operand chain from the root; the element at
                                // _id must lie on that chain.
                                ILogicExpr _e = _cseq.Root;
                                while (_e != null && _e != _cexpr)
                                {
                                    if (this.progtype == Enum_ProgramType.Lad
                                        && _e.E == Enum_ILogicExpr.Ex)
                                    {
                                        _isvalid = false;
                                    }
                                    if (!_isvalid)
                                    {
                                        break;
                                    }
                                    _e = _e[0];
                                }
                                // The chain ended without reaching the element, so the group keeps
                                // its earlier branch column.
                                if (_e != _cexpr)
                                {
                                    _isvalid = false;
                                }
                                if (!_isvalid)
                                {
                                    break;
                                }
                            }
                        }
                        if (_isvalid)
                        {
                            _child.branchindex = _id;
                        }
                    }
                }
                // Moving to the next column is what lets unfinished groups keep comparing or
                // splitting in the next round.
                _id++;
            }
            // Each finished group then groups its own outputs after its branch column. This nested
            // Build reuses the static buffer, which this node no longer needs.
            foreach (LogicDoubleFlower _child in this.children)
            {
                _child.Build();
            }
        }

        /// <summary>
        /// 获取融合单元
        /// </summary>
        /// <param name="tick">步数</param>
        /// <returns>返回梯形图单元</returns>
        public ILadUnit GetFusionUnit(int tick)
		{
            // The columns this node owns run from _start+1 to _end; the same range logic is
            // repeated in the measure, arrange and FBD methods.
            int _start = this.parent?.BranchIndex ?? -1;
            int _end = this.branchindex;
            if (this.count == 1)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                return _seq.GetFusionUnit(tick, _start + 1, _seq.Count - 1);
            }
            if (this.children.Count() > 0)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                ILadUnit _unit = null;
                // The shared prefix is searched first, then each child depth-first; the first
                // non-null unit wins. A node with several outputs but no children gives null.
                if (_start < _end && (_unit = _seq.GetFusionUnit(tick, _start + 1, _end)) != null)
                {
                    return _unit;
                }
                foreach (LogicDoubleFlower _child in this.children)
                {
                    _unit = _child.GetFusionUnit(tick);
                    if (_unit != null)
                    {
                        return _unit;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取特殊指令执行效果
        /// </summary>
        /// <returns>返回梯形图单元</returns>
        public ILadUnit GetSpInstEffectBeforeOr()
		{
            ILadUnit _unit = null;
            int _start = this.parent?.BranchIndex ?? -1;
            int _end = this.branchindex;
            if (this.count == 1)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                return _seq.GetSpInstEffectBeforeOr(_start + 1, _seq.Count - 1, out _);
            }
            if (this.children.Count() > 0)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                ILadUnit _check = null;
                // Same search order as GetFusionUnit; the unit returned through the out parameter
                // is not passed on, only the call's return value.
                if (_start < _end && (_check = _seq.GetSpInstEffectBeforeOr(_start + 1, _end, out _unit)) != null)
                {
                    return _check;
                }
                foreach (LogicDoubleFlower _child in this.children)
                {
                    _check = _child.GetSpInstEffectBeforeOr();
                    if (_check != null)
                    {
                        return _check;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 测量清零
        /// </summary>
        public void MeasureClear()
        {
            this.x = 0;
            this.y = 0;
            this.width = 0;
            this.height = 0;
            // This clears the same column ranges that MeasureLad and ArrangeLad use, so a later
            // measure starts from zero.
            int _start = this.parent?.BranchIndex ?? -1;
            int _end = this.branchindex;

            if (this.count == 1)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                _seq.MeasureClear(_start + 1, _seq.Count - 1);
                return;
            }
            if (this.children.Count() > 0)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                if (_start < _end)
                {
                    _seq.MeasureClear(_start + 1, _end);
                }
                foreach (LogicDoubleFlower _child in this.children)
                {
                    _child.MeasureClear();
                }
            }
        }
        /// <summary>
        /// 测量梯形图属性
        /// </summary>
        /// <param name="ladnet">梯形图网络</param>
        public void MeasureLad(ILadNet ladnet)
        {
            this.x = 0;
            this.y = 0;
            this.width = 0;
            this.height = 0;
            int _start = this.parent?.BranchIndex ?? -1;
            int _end = this.branchindex;

            if (this.count == 1)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                _seq.MeasureLad(ladnet, _start + 1, _seq.Count - 1, out this.width, out this.height);
                return;
            }
            if (this.children.Count() > 0)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                int _leftwidth = 0;
                int _leftheight = 0;
                if (_start < _end)
                {
                    // The shared prefix is measured once, from the first output, and sits to the
                    // left of all children.
                    _seq.MeasureLad(ladnet, _start + 1, _end, out _leftwidth, out _leftheight);
                }
                this.leftwidth = _leftwidth;
                this.leftheight = _leftheight;

                int _width = 0;
                int _height = 0;
                int _w = 0;
                int _h = 0;
                LogicDoubleFlower _prev = null;
                foreach (LogicDoubleFlower _child in this.children)
                {
                    // A child shares the previous child's row only when App.MC.S7Pro is set, there
                    // is a previous child, and that child does not destroy the stack. The child's
                    // first unit after the branch column must also exist and prefer the input
                    // position. The first child therefore always opens a new row.
                    bool _isnewbranch = true;
                    // The first element after the branch column of the child's first output
                    // decides whether the child can continue the previous child's row.
                    ILadUnit _unit = _child.GetOutput(0)[this.branchindex + 1].V3GetLadUnit();
                    if (_isnewbranch)
                    {
                        _isnewbranch &= App.MC.S7Pro != null;
                    }
                    if (_isnewbranch)
                    {
                        _isnewbranch &= _prev != null;
                    }
                    if (_isnewbranch)
                    {
                        _isnewbranch &= !_prev.IsDestoryStack;
                    }
                    if (_isnewbranch)
                    {
                        _isnewbranch &= _unit != null;
                    }
                    if (_isnewbranch)
                    {
                        _isnewbranch &= (_unit.PositionPreferred & Enum_LadPositionPreferred.AsInput) != 0;
                    }
                    _child.isladnewbranch = !_isnewbranch;
                    _child.branchmovey = 0;
                    _prev = _child;
                }
                // Packs the children into rows. A new-row child flushes the running row into the
                // total: the widest row sets the width, and the row heights add up. Example:
                // children of size (3,2) on a new row, (2,1) on the same row and (4,1) on a new
                // row give rows of 5x2 and 4x1, so the total is 5 wide and 3 high. With a 2x1
                // prefix, the node is 7 wide and 3 high.
                foreach (LogicDoubleFlower _child in this.children)
                {
                    _child.MeasureLad(ladnet);
                    if (_child.isladnewbranch)
                    {
                        // The first child always starts a row, so this first flush adds an empty
                        // 0x0 row.
                        _width = Math.Max(_width, _w);
                        _height += _h;
                        _w = _child.Width;
                        _h = _child.Height;
                    }
                    else
                    {
                        _w += _child.Width;
                        _h = Math.Max(_h, _child.Height);
                    }
                }
                _width = Math.Max(_width, _w);
                _height += _h;
                this.width = _leftwidth + _width;
                this.height = Math.Max(_leftheight, _height);
            }
        }
        /// <summary>
        /// 测量FBD块属性
        /// </summary>
        /// <param name="fbdnet">FBD网络</param>
        public void MeasureFbd(IFbdNet fbdnet)
        {
            this.BuildFbdBlock(fbdnet);
            this.fbdblock.Measure(fbdnet);
            // The block is offset by one cell in each direction before its size is taken for this
            // node.
            this.fbdblock.Move(1, 1);
            this.x = 0;
            this.y = 0;
            this.width = this.fbdblock.Width;
            this.height = this.fbdblock.Height;
        }
        /// <summary>
        /// 测量STL属性
        /// </summary>
        /// <param name="stlnet">STL网络</param>
        public void MeasureStl(IStlNet stlnet)
        {
            this.x = 0;
            this.y = 0;
            this.width = 1;
            this.height = 0;
            // Child heights are needed below, so the children are measured first.
            foreach (LogicDoubleFlower child in this.children)
            {
                child.MeasureStl(stlnet);
            }
            if (this.count == 1)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                int _width = 0;
                _seq.MeasureStl(stlnet, (this.parent?.branchindex ?? -1) + 1, _seq.Count - 1, out _width);
                this.height += _width;
                if (this.parent == null)
                {
                    this.height++;
                }
                return;
            }
            // Root children are stacked, with one extra line after each child that IsDestoryStack;
            // this matches the POP that ArrangeStl emits there.
            if (this.parent == null)
            {
                for (int _id = 0; _id < this.Count; _id++)
                {
                    LogicDoubleFlower _child = this.children[_id];
                    _child.y = this.height;
                    this.height += _child.height;
                    if (_child.IsDestoryStack)
                    {
                        this.height++;
                    }
                }
                return;
            }
            // _ancount counts the stack lines that ArrangeStl emits: one MPS before the first
            // non-last child that IsDestoryStack, plus one MRD or MPP after each such child.
            // Example: a 1-line prefix and children of heights 2, 3 and 1, where the first two
            // destroy the stack, give child y values 2, 5 and 9 and a height of 10.
            int _prepare = 0;
            int _ancount = 0;
            this.GetOutput(0).MeasureStl(stlnet, this.parent.branchindex + 1, this.branchindex, out _prepare);
            for (int _id = 0; _id < this.Count; _id++)
            {
                LogicDoubleFlower _child = this.children[_id];
                if (_child.IsDestoryStack && _id < this.Count - 1 && _ancount == 0)
                {
                    _ancount++;
                }
                _child.y = _prepare + _ancount + this.height;
                this.height += _child.height;
                if (_child.IsDestoryStack && _id < this.Count - 1)
                {
                    _ancount++;
                }
            }
            this.height += _prepare;
            this.height += _ancount;
        }
        /// <summary>
        /// 排列梯形图属性
        /// </summary>
        public void ArrangeLad(ILadNet ladnet)
        {
            // Only the root gets a fixed origin; ArrangeLad sets each child's position before it
            // recurses into that child.
            if (this.parent == null)
            {
                this.x = 0;
                this.y = 0;
            }
            int _start = this.parent?.BranchIndex ?? -1;
            int _end = this.branchindex;
            if (this.count == 1)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                // A single output fills the box that MeasureLad computed, so MeasureLad must run
                // first.
                _seq.ArrangeLad(ladnet, _start + 1, _seq.Count - 1, this.x, this.y, this.width, this.height);
                return;
            }
            if (this.children.Count() > 0)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                if (_start < _end)
                {
                    _seq.ArrangeLad(ladnet, _start + 1, _end, this.x, this.y, this.leftwidth, this.leftheight);
                }
                int _dy = 0;
                int _cx = 0;
                int _cy = 0;

                // This repeats the row packing from MeasureLad. A new row moves down by the
                // previous row's height and restarts at the left edge after the prefix; a shared
                // row continues to the right of the children already placed.
                foreach (LogicDoubleFlower _child in this.children)
                {
                    if (_child.isladnewbranch)
                    {
                        _dy += _cy;
                        _child.x = this.x + this.leftwidth;
                        _child.y = this.y + _dy;
                        _child.ArrangeLad(ladnet);
                        _cx = _child.Width;
                        _cy = _child.Height;
                    }
                    else
                    {
                        _child.x = this.x + this.leftwidth + _cx;
                        _child.y = this.y + _dy;
                        _child.ArrangeLad(ladnet);
                        _cx += _child.Width;
                        _cy = Math.Max(_cy, _child.Height);
                    }
                }
                {
                    LogicDoubleFlower _child = this.children.LastOrDefault();
                    // SetV is called on the column just left of the children, spanning from this
                    // node's row to the last child's row. A root with no prefix has that column at
                    // -1, so the call is skipped.
                    if (this.x + this.leftwidth - 1 >= 0)
                    {
                        ladnet.SetV(this.x + this.leftwidth - 1, this.y, _child.Y);
                    }
                }
            }
        }
        /// <summary>
        /// 排列FBD块属性
        /// </summary>
        public void ArrangeFbd(IFbdNet fbdnet)
        {
            // Relies on fbdblock built by MeasureFbd; calling this first would dereference a null
            // block.
            this.fbdblock.Arrange(fbdnet);
        }
        /// <summary>
        /// 排列STL属性
        /// </summary>
        public void ArrangeStl(IStlNet stlnet)
        {
            if (this.count == 1)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                _seq.ArrangeStl(stlnet, (this.parent?.branchindex ?? -1) + 1, _seq.Count - 1, 0, 0);
                // Only the root closes a stack-destroying single output with POP; nested leaves
                // rely on the parent's MPS, MRD and MPP handling.
                if (this.parent == null && this.IsDestoryStack)
                {
                    stlnet.Add(new StlUnit((StlNet)stlnet, StlUnitType.POP));
                }
                return;
            }
            if (this.parent == null)
            {
                for (int _id = 0; _id < this.Count; _id++)
                {
                    LogicDoubleFlower _child = this.children[_id];
                    _child.ArrangeStl(stlnet);
                    if (_child.IsDestoryStack)
                    {
                        stlnet.Add(new StlUnit((StlNet)stlnet, StlUnitType.POP));
                    }
                }
                return;
            }
            // _prepare here only records whether MPS has been emitted, so it happens at most once,
            // before the first non-last child that IsDestoryStack.
            int _prepare = 0;
            int _mppcount = 0;
            int _mppindex = -1;
            this.GetOutput(0).ArrangeStl(stlnet, this.parent.branchindex + 1, this.branchindex, 0, 0);
            for (int _id = 0; _id < this.Count; _id++)
            {
                LogicDoubleFlower _child = this.children[_id];
                if (_child.IsDestoryStack && _id < this.Count - 1 && _prepare == 0)
                {
                    _prepare++;
                    stlnet.Add(new StlUnit((StlNet)stlnet, StlUnitType.MPS));
                }
                _child.ArrangeStl(stlnet);
                if (_child.IsDestoryStack && _id < this.Count - 1)
                {
                    _mppcount++;
                    // The index is taken before Add, so it is the slot of the MRD being appended;
                    // the last such slot is remembered.
                    _mppindex = stlnet.Count;
                    stlnet.Add(new StlUnit((StlNet)stlnet, StlUnitType.MRD));
                }
            }
            // The last MRD becomes MPP, so the stack pushed by MPS is popped after the last child
            // that needs it. With exactly one such child, the output is MPS, the child, then MPP.
            if (_mppindex >= 0)
            {
                stlnet.Replace(new StlUnit((StlNet)stlnet, StlUnitType.MPP), _mppindex);
            }
        }

        /// <summary>
        /// 生成FBD块
        /// </summary>
        /// <param name="fbdnet">FBD网络</param>
        protected void BuildFbdBlock(IFbdNet fbdnet)
        {
            int _start = this.parent?.BranchIndex ?? -1;
            int _end = this.branchindex;
            if (this.count == 1)
            {
                ILogicExprSequ _seq = this.GetOutput(0);
                // The last argument is true only when the parent's branch column is 0 or higher,
                // which is false for groups directly under the root.
                this.fbdblock = _seq.BuildFbdBlock(fbdnet, _start + 1, _seq.Count - 1, _start >= 0) as FbdBlock;
                return;
            }
            if (this.children.Count() > 0)
            {
                // A branching node becomes an And block. Its first operand is the shared prefix
                // and the rest are the children's blocks, in child order.
                FbdBlock _fbdblock_attach = this.GetOutput(0).BuildFbdBlock(fbdnet, _start + 1, _end, _start >= 0) as FbdBlock;
                FbdBlock _fbdblock = new FbdBlock(Enum_FbdBlock.And);
                _fbdblock.Children.Add(_fbdblock_attach);
                foreach (LogicDoubleFlower _child in this.children)
                {
                    _child.BuildFbdBlock(fbdnet);
                    _fbdblock.Children.Add(_child.fbdblock as FbdBlock);
                }
                this.fbdblock = _fbdblock;
                return;
            }
            // Reached when a node has no output to render and no children, for example a root
            // built from an empty output list.
            this.fbdblock = new FbdBlock(Enum_FbdBlock.Empty);
        }
    }
}
