/*
 * Fixed copy of a net's cell-to-unit layout. Initialize reads GetU and GetV for every cell, row by
 * row, into two flat lists indexed y*width+x. Later queries read these lists instead of the net,
 * so the mapping stays as it was at construction. IsSplit and IsEmpty scan one row between two
 * columns, inclusive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Smart7
{
	public class S7LadNetSnap : IDisposable
	{
		#region [.ctor block.]

		public S7LadNetSnap( ILadNet _net )
		{
			net = _net;

			units = new List<ILadUnit>();
			vlines = new List<ILadUnit>();

			Initialize();
		}

		public void Dispose()
		{
			units?.Clear();
			vlines?.Clear();

			net = null;

			units = null;
			vlines = null;
		}

		#endregion

		protected void Initialize()
		{
			width = net.Width;
			height = net.Height;

			for ( int y = 0; y < height; y++ )
			{
				for ( int x = 0; x < width; x++ )
				{
					ILadUnit u0 = net.GetU( x, y );
					ILadUnit v0 = net.GetV( x, y );

					units.Add( u0 );
					vlines.Add( v0 );
				}
			}
		}

		public ILadUnit GetU( int x, int y )
		{
			// The index is flat: only negative indexes or those past the end give null, so with
			// width 4 a query for (5,0) reads cell (1,1).
			int index = y * width + x;
			if ( index < 0 ) return null;
			if ( index >= units.Count() ) return null;
			return units[index];
		}

		public ILadUnit GetV( int x, int y )
		{
			int index = y * width + x;
			if ( index < 0 ) return null;
			if ( index >= vlines.Count() ) return null;
			return vlines[index];
		}

		/// <summary>
		/// True when no unit on row y within x0..x1 extends below row y and no vertical line hangs
		/// from that row inside the span. The vertical at x1 is skipped because it lies on the
		/// span's right edge.
		/// </summary>
		public bool IsSplit( int y, int x0, int x1 )
		{
			for ( int x = x0; x <= x1; x++ )
			{
				ILadUnit u = GetU( x, y );
				ILadUnit v = x + 1 <= x1 ? GetV( x, y ) : null;

				if ( u != null && u.Y + u.Height > ( y + 1 ) )
				{
					return false;
				}

				if ( v != null )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True when every cell of row y from x0 to x1 inclusive holds no unit.
		/// </summary>
		public bool IsEmpty( int y, int x0, int x1 )
		{
			for ( int x = x0; x <= x1; x++ )
			{
				ILadUnit u = GetU( x, y );
				if ( u != null )
				{
					return false;
				}
			}
			return true;
		}

		#region [.field & propertys.]

		ILadNet net;
		int width;
		int height;

		List<ILadUnit> units;
		List<ILadUnit> vlines;

		#endregion
	}
}
