/*
 * Exposes a GXW3LadCore to a virtualized stack: the grid size, items and selection calls are
 * passed through to the core. A null core gives zero size and null items. GXW3LadScannerInSfc
 * shows only the core rows of one SFC unit's nets, plus one trailing row mapped to the core's last
 * row. It translates row numbers between its local rows and core rows and limits keyboard moves to
 * that slice. IvChanged recomputes the slice before raising Reset, so listeners read the new
 * YCount.
 */
using System;
using System.Linq;

using System.Windows;

using Draverio.Common.UI.VirStacks;

using Draverio.Common.Programs.SFCs;

namespace Draverio.View.GXWorks3
{
	public class GXW3LadScanner : IMVirStackItemProvider
	{
		protected GXW3LadCore core;

		public GXW3LadScanner(GXW3LadCore _core)
		{
			core = _core;
		}

		public GXW3LadCore Core { get { return core; } }

		public int XCount { get { return _GetWidth(); } }

		public int YCount { get { return _GetHeight(); } }

		public bool IsItemWidthUniform { get { return false; } }

		public bool IsItemHeightUniform { get { return false; } }

		public double ItemWidth
		{
			get
			{
				// Widths are not uniform, so this reports the smallest of the three view widths.
				return Math.Min(Math.Min(GXW3LadItemView.UnitWidth, GXW3LadItemView.PointerWidth), GXW3LadItemView.StepWidth);
			}
		}

		public double ItemHeight { get { return GXW3LadItemView.UnitHeight; } }

		public bool IsSfc { get { return core?.Lad?.Sfc != null; } }

		protected int _GetWidth()
		{
			if (core != null)
			{
				return core.Width;
			}
			else return 0;
		}

		protected virtual int _GetHeight()
		{
			if (core != null)
			{
				return core.Height;
			}
			else return 0;
		}

		public virtual object GetItem(int x, int y)
		{
			return core?.GetItem(x, y);
		}

		public UIElement CreateView()
		{
			return GXW3LadItemView.Create();
		}

		public void NotifyView(UIElement ue, int x, int y)
		{
		}

		public void DisposeView(UIElement ue)
		{
			// Only GXW3LadItemView instances, as produced by CreateView, are handed back to its
			// static Dispose.
			if (ue is GXW3LadItemView)
			{
				GXW3LadItemView.Dispose((GXW3LadItemView)ue);
			}
		}

		public virtual void SelectMove(int x, int y)
		{
			core?.SelectMove(x, y);
		}

		public virtual void SelectShift(int x, int y)
		{
			core?.SelectShift(x, y);
		}

		public virtual void SelectCtrl(int x, int y)
		{
			core?.SelectCtrl(x, y);
		}

		public virtual void SelectMove(Enum_GXW3LadDirection dir)
		{
			core?.SelectMove(dir);
		}

		public virtual void SelectShift(Enum_GXW3LadDirection dir)
		{
			core?.SelectShift(dir);
		}

		public virtual void SelectCtrl(Enum_GXW3LadDirection dir)
		{
			core?.SelectCtrl(dir);
		}

		public event MVirStackEventHandler Changed;

		public virtual void IvChanged()
		{
			if (Changed != null) Changed(this, new MVirStackEventArgs(Enum_MVirStackEvent.Reset, 0));
		}
	}

	public class GXW3LadScannerInSfc : GXW3LadScanner
	{
		private ISfcUnit sfcunit;
		private int startrow;
		private int height;

		public GXW3LadScannerInSfc(GXW3LadCore _core, ISfcUnit _sfcunit) : base(_core)
		{
			sfcunit = _sfcunit;

			_UpdateHeight();
		}

		public ISfcUnit SfcUnit { get { return sfcunit; } }

		public int StartRow { get { return startrow; } }

		/// <summary>
		/// Maps the unit's net range NetStart..NetStart+NetCount-1 through OldNetIndics to core
		/// nets. startrow is the first net's StartRow, and height is the sum of the nets' row
		/// counts plus one trailing row. Example: NetStart 2, NetCount 3, mapped nets with 1, 2 and
		/// 1 rows gives height 5. An out-of-range or empty range leaves startrow 0 and height 1.
		/// </summary>
		protected void _UpdateHeight()
		{
			if (core == null) return;
			if (sfcunit == null) return;

			int netstart = sfcunit.NetStart;
			int netend = sfcunit.NetStart + sfcunit.NetCount - 1;

			startrow = 0;
			height = 0;

			if (netstart >= 0 && netend < core.OldNetIndics.Count() && netstart <= netend)
			{
				netstart = core.OldNetIndics[netstart];
				netend = core.OldNetIndics[netend];

				startrow = core.Nets[netstart].StartRow;

				for (int i = netstart; i <= netend; i++)
				{
					height += core.Nets[i].Rows.Count();
				}
			}

			height++;
		}

		protected override int _GetHeight()
		{
			return height;
		}

		/// <summary>
		/// Local row height-1 maps to the core's last row; other rows are offset by startrow.
		/// Example with startrow 10 and height 5: 4 maps to core.Height-1, 2 maps to 12, and 5 maps
		/// to -1.
		/// </summary>
		public int GetY_Sfc2Old(int y)
		{
			if (core == null) return -1;

			if (y == height - 1)
			{
				return core.Height - 1;
			}

			if (y < 0 || y >= height) return -1;

			return startrow + y;
		}

		/// <summary>
		/// Inverse of GetY_Sfc2Old. With startrow 10 and height 5, the core's last row maps to 4,
		/// 13 maps to 3, and 14 or 9 map to -1.
		/// </summary>
		public int GetY_Old2Sfc(int y)
		{
			if (core == null) return -1;

			if (y == core.Height - 1)
			{
				return height - 1;
			}

			if (y < startrow) return -1;
			if (y >= startrow + height - 1) return -1;

			return y - startrow;
		}

		public override object GetItem(int x, int y)
		{
			return base.GetItem(x, GetY_Sfc2Old(y));
		}

		public override void SelectMove(int x, int y)
		{
			base.SelectMove(x, GetY_Sfc2Old(y));
		}

		public override void SelectShift(int x, int y)
		{
			base.SelectShift(x, GetY_Sfc2Old(y));
		}

		public override void SelectCtrl(int x, int y)
		{
			base.SelectCtrl(x, GetY_Sfc2Old(y));
		}

		/// <summary>
		/// Works on SelectedPoint in core rows and returns core rows. Up stops at startrow, and
		/// from the core's last row it jumps to startrow+height-2. Down past the last net row jumps
		/// to core.Height-1.
		/// </summary>
		public virtual bool SelectCanMove(Enum_GXW3LadDirection dir, out int x, out int y)
		{
			x = -1;
			y = -1;

			if (core == null) return false;

			x = core.SelectedPoint.X;
			y = core.SelectedPoint.Y;

			switch (dir)
			{
			case Enum_GXW3LadDirection.Left:

				if (x <= 0) return false;

				x = x - 1;

				return true;
			case Enum_GXW3LadDirection.Right:

				if (x + 1 >= core.Width) return false;

				x = x + 1;

				return true;
			case Enum_GXW3LadDirection.Up:

				// A height of 1 means the slice has no net rows, only the trailing row, so
				// vertical moves are refused.
				if (height <= 1) return false;

				if (y <= startrow) return false;

				if (y == core.Height - 1)
				{
					y = startrow + height - 2;
				}
				else
				{
					y = y - 1;
				}

				return true;
			case Enum_GXW3LadDirection.Down:

				if (height <= 1) return false;

				if (y + 1 >= startrow + height - 1)
				{
					y = core.Height - 1;
				}
				else
				{
					y = y + 1;
				}

				return true;
			default:

				return false;
			}
		}

		public override void SelectMove(Enum_GXW3LadDirection dir)
		{
			int x;
			int y;

			if (!this.SelectCanMove(dir, out x, out y)) return;

			// The base call skips this class's Sfc2Old translation, since x and y are already core
			// rows.
			base.SelectMove(x, y);
		}

		public override void SelectShift(Enum_GXW3LadDirection dir)
		{
			int x;
			int y;

			if (!this.SelectCanMove(dir, out x, out y)) return;

			base.SelectShift(x, y);
		}

		public override void SelectCtrl(Enum_GXW3LadDirection dir)
		{
			int x;
			int y;

			if (!this.SelectCanMove(dir, out x, out y)) return;

			base.SelectCtrl(x, y);
		}

		public override void IvChanged()
		{
			_UpdateHeight();

			base.IvChanged();
		}
	}
}
