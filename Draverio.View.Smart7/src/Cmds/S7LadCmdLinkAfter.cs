/*
 * Rightward counterpart of the leftward link. Redo walks from column x+1 up to the net width and
 * tests vertical lines in column i-1, the left edge of cell i. The first unit or vertical line
 * found ends the walk. The same branch rules decide whether every empty cell between x and that
 * column gets a LadH. Horizontal lines are passed over.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;

namespace Draverio.View.Smart7.Cmds
{
	public class S7LadCmdLinkAfter : LadCmd
	{
		#region [.ctor block.]

		public S7LadCmdLinkAfter( S7LadCore _s7_parent, LadNet _net, int _x, int _y )
			: base(_net?.Parent)
		{
			s7_parent = _s7_parent;
			net = _net;
			x = _x;
			y = _y;
		}

		#endregion

		#region [.property.]

		public S7LadCore S7_Parent { get { return s7_parent; } }
		public LadNet Net { get { return net; } }
		public int X { get { return x; } }
		public int Y { get { return y; } }

		#endregion

		#region [.override methods.]

		public override ILadCmd Redo()
		{
			LadCmdUnit t0 = new LadCmdUnit( net );

			int i;
			bool check = false;

			for ( i = x + 1; i < net.Width; i++ )
			{
				ILadUnit ue = net.GetU( i, y );
				ILadUnit xx = net.GetV( i - 1, y - 1 );
				ILadUnit vv = net.GetV( i - 1, y );

				if ( ue != null && ue.IsHLine ) // 只能检查 ▼
				{
					continue;
				}

				if ( ue == null && xx == null && vv == null ) // 检查立体开口效果
				{
					continue;
				}

				// 后果：出现了支路
				// ▽▽▽
				// ■□
				if ( ue != null && y != ue.Y || xx != null && vv != null || ue != null && xx != null )
				{
					break;
				}

				check = true;
				break;
			}

			if ( check )
			{
				// With x=2 and the walk stopping at i=6, the empty cells among columns 3 to 5 are
				// filled; column i itself is never filled.
				for ( int j = x + 1; j < i; j++ )
				{
					if ( net.GetU( j, y ) == null )
					{
						LadUnit h = new LadH( net ) { X = j, Y = y };
						t0.LadAdds.Add( h );
					}
				}
			}


			return t0.Redo();
		}

		#endregion

		#region [.field & property.]
		protected S7LadCore s7_parent;
		protected LadNet net;
		private int x;
		private int y;
		#endregion
	}
}
