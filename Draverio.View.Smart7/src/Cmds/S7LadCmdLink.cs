/*
 * Command that extends a horizontal run leftwards so that cell (x, y) connects to something. Redo
 * walks from column x down to 0, skipping horizontal lines and columns with no unit and no
 * vertical line at row y-1 or y. The first column holding something ends the walk. Cells are
 * filled only when that column has a unit whose top row is y, or a single vertical line.
 * Combinations that would form a branch leave the net unchanged.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;

namespace Draverio.View.Smart7.Cmds
{
	public class S7LadCmdLink : LadCmd
	{
		#region [.ctor block.]

		public S7LadCmdLink( S7LadCore _s7_parent, LadNet _net, int _x, int _y )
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

			for ( i = x; i >= 0; i-- )
			{
				ILadUnit ue = net.GetU( i, y );
				ILadUnit xx = net.GetV( i, y - 1 );
				ILadUnit vv = net.GetV( i, y );

				if ( ue != null && ue.IsHLine ) // 只能检查 ▼
				{
					ue = null;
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
				// With x=5 and the walk stopping at i=2, the empty cells among columns 3 to 5 get
				// a LadH; if nothing was found the command adds nothing.
				for ( int j = i + 1; j <= x; j++ )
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
