/*
 * Command that places a new unit into a net. Redo scans the columns the unit will cover, from left
 * to right. At the first column where some cell in the unit's rows holds anything other than a
 * horizontal line, it runs a LadCmdColumn for that column and the rest of the width, then an
 * S7LadCmdUnit, in that order. If every covered cell is empty or a horizontal line, only the
 * S7LadCmdUnit runs.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.Smart7.Cmds
{
	public class S7LadCmdInsert : LadCmd
	{
		#region [.ctor block.]

		public S7LadCmdInsert( S7LadCore _s7_parent, LadNet _net, LadUnit _newunit )
			: base(_net.Parent)
		{
			s7_parent = _s7_parent;
			net = _net;
			newunit = _newunit;
		}

		#endregion

		#region [.property.]

		public S7LadCore S7_Parent { get { return s7_parent; } }
		public LadNet Net { get { return net; } }
		public LadUnit NewUnit { get { return newunit; } }

		#endregion

		#region [.override methods.]

		public override ILadCmd Redo()
		{
			for ( int i = newunit.X; i < newunit.X + newunit.Width; i++ )
			{
				bool check = false;

				for ( int j = newunit.Y; j < newunit.Y + newunit.Height; j++ )
				{
					ILadUnit xunit = net.GetU( i, j );
					if ( xunit != null && !( xunit.IsHLine ) )
					{
						check = true;
					}
				}

				if ( check )
				{
					LadCmdGroup t = new LadCmdGroup( base.parent );
					// Count is the width left from column i: a unit at X=3 with Width 2 gives
					// 3+2-3=2 when blocked at column 3, and 1 when first blocked at column 4.
					LadCmdColumn t0 = new LadCmdColumn( net, i, newunit.X + newunit.Width - i );
					S7LadCmdUnit t1 = new S7LadCmdUnit( s7_parent, net, newunit );
					t.Cmds.Add( t0 );
					t.Cmds.Add( t1 );
					return t.Redo();
				}
			}

			return new S7LadCmdUnit( s7_parent, net, newunit ).Redo();
		}

		#endregion

		#region [.field & property.]
		protected S7LadCore s7_parent;
		protected LadNet net;
		protected LadUnit newunit;

		#endregion
	}
}
