/*
 * Tracks and propagates power flow through one ladder network while it is being monitored, storing
 * a left/right powered pair per grid cell in a flat list indexed as y * stride + x. A change at a
 * cell, from Initialize or NoticeChange, runs WhileBoolLeft. That method finds the rows tied
 * together by vertical links in the column to the left and decides whether any of them feeds
 * power. It then recomputes each of those cells' output from its unit type and operand values.
 * Writing a cell through the indexer reports it to the parent viewer and, when its right side
 * flips, continues into the next column, so the update sweeps rightwards. Every propagation step
 * does nothing unless the owning ladder is in Monitor status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Mains.Monitor;

namespace Draverio.View.Programs.Ladders
{
	/// <summary>
	/// 逻辑块上下赋值
	/// 仅放正在打开时期的LadView，该LadView重新载入时会立即注销，生成新的
	/// </summary>
	public class LadNetBoolFlowViewer:ILadNetBoolFlowViewer
	{
		private LadBoolFlowViewer parent;
		private ILadNet net;
		private List<LadNetCellBoolFlow> cells=new List<LadNetCellBoolFlow>();
		/// <summary>
		/// Starts at 32 columns and only grows by doubling in MakeSureStride; Clear resets it
		/// together with the list, because every stored position depends on it.
		/// </summary>
		private int stride = 32;//跨距，表示每行元素个数

		public LadNetBoolFlowViewer(LadBoolFlowViewer _parent, ILadNet _net)
		{
			parent = _parent;
			net = _net;
		}
		/// <summary>
		/// Dropping net makes every later propagation call stop at its Monitor status check.
		/// </summary>
		public void Dispose()
		{
			Clear();
			parent = null;
			net = null;
		}
		public LadBoolFlowViewer Parent { get { return parent; } }
		public ILadNet Net { get { return net; } }
		/// <summary>
		/// Reading or writing past the end pads the list with default cells, so any non-negative
		/// position is valid; a negative position yields an unstored fresh cell on read and is
		/// ignored on write.
		/// </summary>
		public LadNetCellBoolFlow this[int x, int y]
		{
			get
			{
				MakeSureStride(x);
				int p = y * stride + x;
				if (p < 0) return new LadNetCellBoolFlow();
				while (cells.Count() <= p) cells.Add(new LadNetCellBoolFlow());
				return cells[p];
			}
			set
			{
				MakeSureStride(x);
				int p = y * stride + x;
				if (p < 0) return;
				while (cells.Count() <= p) cells.Add(new LadNetCellBoolFlow());
				// Returning early on an equal value keeps an unchanged cell from re-notifying the
				// parent or restarting propagation.
				if (cells[p] == value) return;
				bool oldRight = cells[p].TrueRight;
				bool newRight = value.TrueRight;
				cells[p] = value;
				if (parent!=null) parent.IvFlowChanged(net, x, y);
				// Only a change of the right side matters to the next column, so only that
				// triggers WhileBoolRight and the chained update along the row.
				if (oldRight != newRight) WhileBoolRight(x, y);
			}
		}
        /// <summary>
        /// 清除元素
        /// </summary>
        public void Clear()
        {
            cells.Clear();
            stride = 32;
        }
		/// <summary>
		/// 防止x越界，必要时扩大跨距并重新排列元素
		/// </summary>
		/// <param name="x"></param>
		protected void MakeSureStride(int x)
		{
			// Moving runs from the last index down because a cell's new index yi * newStride + xi
			// is never below its old one, so no unread cell is overwritten; e.g. with stride 32
			// and x = 40 the stride becomes 64 and cell 33 (x 1, y 1) moves to 65.
			if (x < stride) return;
			int newStride = stride;
			while (x >= newStride) newStride *= 2;
			for (int ci = cells.Count() - 1; ci >= 0; ci--)
			{
				int xi = ci % stride;
				int yi = ci / stride;
				int ni = yi * newStride + xi;
				while (ni >= cells.Count()) cells.Add(new LadNetCellBoolFlow());
				cells[ni] = cells[ci];
			}
			// Slots in the new columns still hold copies left behind by the move, so they are
			// reset to default cells.
			for (int ni = cells.Count() - 1; ni >= 0; ni--)
			{
				int xi = ni % newStride;
				if (xi >= stride) cells[ni] = new LadNetCellBoolFlow();
			}
			stride = newStride;
		}
		/// <summary>
		/// 在指定元素右侧改变时调用，然后WhileBoolLeft(x+1,y,it.TrueLeft)
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		protected void WhileBoolRight(int x, int y)
		{
			if (net?.Parent?.Parent?.Status != Enum_LadStatus.Monitor) return;
			LadNetCellBoolFlow it = this[x, y];
			WhileBoolLeft(x + 1, y, it.TrueLeft);
		}
		/// <summary>
		/// 在指定元素左侧未知时调用
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="en"></param>
		protected void WhileBoolLeft(int x, int y, bool en)
		{
			if (net?.Parent?.Parent?.Status != Enum_LadStatus.Monitor) return;
			bool update = false;
			// The range grows up and down while a vertical link in column x-1 joins neighbouring
			// rows; all rows in it share one left power state.
			int top = y;
			int bottom = y;
			for (; net.GetV(x - 1, top - 1) != null; top--) ;
			for (; net.GetV(x - 1, bottom) != null; bottom++) ;
			for (int i = top; i <= bottom; i++)
			{//更新左侧是否通电
				// Column 0 sits on the left rail and is always powered.
				if (x <= 0) { update = true; break; }
				if (net.GetU(x - 1, i) != null)
				{//x不能小于0，以下代码都必须在此条件下执行
					LadNetCellBoolFlow it = this[x - 1, i];
					update |= it.TrueRight;
					if (update) break;
				}
			}
			for (int i = top; i <= bottom; i++)
			{//依次更新相连各行元素的左右通电状态
				LadNetCellBoolFlow it = this[x, i];
				ILadUnit unit = net.GetU(x, i);
				it.TrueLeft = update;//左侧设置在最上端处理
				if (unit == null) { this[x, i] = it; continue; }
				// Contacts read their first operand: LD passes power when it stores 1 and LDI when
				// it stores 0, while LDP and LDF never report power here.
				switch (unit.Type?.E)
				{
					case Enum_ILadUnitType.LDP:
					case Enum_ILadUnitType.LDF: it.TrueRight = false; break;
					case Enum_ILadUnitType.LD: it.TrueRight = update && (unit[0])?.Store?.GetInt() == 1; break;
					case Enum_ILadUnitType.LDI: it.TrueRight = update && (unit[0])?.Store?.GetInt() == 0; break;
					default:
						// Other types need power on the left; outputs show their stored value,
						// comparisons test two operands, and any unlisted type passes power
						// straight through.
						if (!update)
						{//它本身未通电，下面的需要它本身通电
							it.TrueRight = false;
						}
						else
						{
							switch (unit.Type.E)
							{
								case Enum_ILadUnitType.OUT: case Enum_ILadUnitType.OUTPUT_INV: it.TrueRight = (unit[0])?.Store?.GetInt() == 1; break;
								case Enum_ILadUnitType.PLS: case Enum_ILadUnitType.PLF: it.TrueRight = (unit[0])?.Store?.GetInt() == 0; break;
								case Enum_ILadUnitType.NOP: case Enum_ILadUnitType.LoadNothing: it.TrueRight = false; break;
								case Enum_ILadUnitType.LDWEQ:
								case Enum_ILadUnitType.LDWNE:
								case Enum_ILadUnitType.LDWGE:
								case Enum_ILadUnitType.LDWLE:
								case Enum_ILadUnitType.LDWG:
								case Enum_ILadUnitType.LDWL:
								case Enum_ILadUnitType.LDDEQ:
								case Enum_ILadUnitType.LDDNE:
								case Enum_ILadUnitType.LDDGE:
								case Enum_ILadUnitType.LDDLE:
								case Enum_ILadUnitType.LDDG:
								case Enum_ILadUnitType.LDDL:
									it.TrueRight = false;
									// Fewer than two operands or a missing store leaves the cell
									// unpowered; e.g. LDWGE with operands 5 and 3 gives 5 >= 3, so
									// power passes.
									if (unit.Count < 2) break;
									{
										ILadVal? a = unit[0];
										ILadVal? b = unit[1];
										if (a?.Store == null || b?.Store == null) break;
										int ai = a.Store.GetInt();
										int bi = b.Store.GetInt();
										bool value = false;
										switch (unit.Type.E)
										{
											case Enum_ILadUnitType.LDWEQ: case Enum_ILadUnitType.LDDEQ: value = (ai == bi); break;
											case Enum_ILadUnitType.LDWNE: case Enum_ILadUnitType.LDDNE: value = (ai != bi); break;
											case Enum_ILadUnitType.LDWGE: case Enum_ILadUnitType.LDDGE: value = (ai >= bi); break;
											case Enum_ILadUnitType.LDWLE: case Enum_ILadUnitType.LDDLE: value = (ai <= bi); break;
											case Enum_ILadUnitType.LDWG: case Enum_ILadUnitType.LDDG: value = (ai > bi); break;
											case Enum_ILadUnitType.LDWL: case Enum_ILadUnitType.LDDL: value = (ai < bi); break;
										}
										it.TrueRight = value;
									}
									break;
								case Enum_ILadUnitType.LDFEQ:
								case Enum_ILadUnitType.LDFNE:
								case Enum_ILadUnitType.LDFGE:
								case Enum_ILadUnitType.LDFLE:
								case Enum_ILadUnitType.LDFG:
								case Enum_ILadUnitType.LDFL:
									it.TrueRight = false;
									if (unit.Count < 2) break;
									{
										ILadVal? a = unit[0];
										ILadVal? b = unit[1];
										if (a?.Store == null || b?.Store == null) break;
										// Float comparisons use exact equality on the stored
										// values.
										float af = a.Store.GetFloat();
										float bf = b.Store.GetFloat();
										bool value = false;
										switch (unit.Type.E)
										{
											case Enum_ILadUnitType.LDFEQ: value = (af == bf); break;
											case Enum_ILadUnitType.LDFNE: value = (af != bf); break;
											case Enum_ILadUnitType.LDFGE: value = (af >= bf); break;
											case Enum_ILadUnitType.LDFLE: value = (af <= bf); break;
											case Enum_ILadUnitType.LDFG: value = (af > bf); break;
											case Enum_ILadUnitType.LDFL: value = (af < bf); break;
										}
										it.TrueRight = value;
									}
									break;
								default:
									it.TrueRight = true;
									break;
							}
						}
						break;
				}
				// Writing back through the indexer is what notifies the parent and carries a
				// changed right side into column x+1.
				this[x, i] = it;
			}
		}
		/// <summary>
		/// 打开时初始化
		/// </summary>
		public void Initialize()
		{
			// Only input and output shaped units seed the pass; each NoticeChange then updates
			// cells to their right as their outputs change.
			foreach (ILadUnit unit in net.GetAll())
			{
				switch (unit.Type.Shape.E)
				{
					case Enum_ILadUnitShape.Input:
					case Enum_ILadUnitShape.Output:
						NoticeChange(unit.X, unit.Y);
						break;
				}
			}
		}
		/// <summary>
		/// 收到改变的变量时调用
		/// </summary>
		/// <param name="x">发生改变的元素所在列</param>
		/// <param name="y">发生改变的元素所在行</param>
		public void NoticeChange(int x, int y)
		{
			if (net?.Parent?.Parent?.Status != Enum_LadStatus.Monitor) return;
			// Left power comes from the right side of the cell in the previous column, or is true
			// at column 0 on the left rail.
			bool l = true;
			if (x > 0) l = this[x - 1, y].TrueRight;
			WhileBoolLeft(x, y, l);
		}
	}
}
