/*
 * Splits a polygon given as an ordered point list into triangles, returned either as point triples
 * (Cut) or as a flat list of index triples (CutI). Lists of up to three points are answered
 * directly. Longer lists go to _Cut, which links the points into a closed ring and sorts them by
 * Y. It then repeatedly emits the triangle formed by the highest node and its two ring neighbours,
 * and unlinks that node, until three nodes remain. So n points give n-2 triangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Maths.Geometries
{
	/// <summary>
	/// 三角形分割クラス
	/// </summary>
	public class TriangleCutter : IDisposable
	{
		/// <summary>
		/// 解放処理
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// 分割します。
		/// </summary>
		/// <param name="pts">点リスト</param>
		/// <returns>分割結果</returns>
		public IList<TriangleF> Cut( IList<PointF> pts )
		{
			var results = new List<TriangleF>();

			// Counts of zero to three skip the ring walk, which needs at least four nodes to clip
			// one before the final triangle.
			if ( pts.Count() == 0 )
			{
				return results;
			}

			if ( pts.Count() == 1 )
			{
				results.Add( new TriangleF( pts[0], pts[0], pts[0] ) );
				return results;
			}

			if ( pts.Count() == 2 )
			{
				// Two points make a degenerate triangle by repeating the second point.
				results.Add( new TriangleF( pts[0], pts[1], pts[1] ) );
				return results;
			}

			if ( pts.Count() == 3 )
			{
				results.Add( new TriangleF( pts[0], pts[1], pts[2] ) );
				return results;
			}

			this._Cut( pts, ( n0, n1, n2 ) =>
				 {
					 results.Add( new TriangleF( n0.Point, n1.Point, n2.Point ) );
				 } );

			return results;
		}

		/// <summary>
		/// 分割します。(index)
		/// </summary>
		/// <param name="pts">点リスト</param>
		/// <returns>分割結果</returns>
		public IList<uint> CutI( IList<PointF> pts )
		{
			var results = new List<uint>();

			if ( pts.Count() == 0 )
			{
				return results;
			}

			if ( pts.Count() == 1 )
			{
				results.Add( 0 );
				results.Add( 0 );
				results.Add( 0 );
				return results;
			}

			// These index triples match the point triples Cut returns for the same small counts.
			if ( pts.Count() == 2 )
			{
				results.Add( 0 );
				results.Add( 1 );
				results.Add( 1 );
				return results;
			}

			if ( pts.Count() == 3 )
			{
				results.Add( 0 );
				results.Add( 1 );
				results.Add( 2 );
				return results;
			}

			// Each callback appends three indices, so n points yield 3*(n-2) entries; for example,
			// 4 points give 6.
			this._Cut( pts, ( n0, n1, n2 ) =>
				{
					results.Add( n0.PointIndex );
					results.Add( n1.PointIndex );
					results.Add( n2.PointIndex );
				} );

			return results;
		}

		/// <summary>
		/// 分割処理
		/// </summary>
		/// <param name="pts">点リスト</param>
		/// <param name="maketriangle">分割成功後、呼び出されるアクション</param>
		internal void _Cut( IList<PointF> pts, Action<TriangleCutterNode, TriangleCutterNode, TriangleCutterNode> maketriangle )
		{
			var nodes = new List<TriangleCutterNode>();
			var xsortedmap = new SortedDictionary<double, List<TriangleCutterNode>>();

			foreach ( var pt in pts )
			{
				nodes.Add( new TriangleCutterNode() { Point = pt } );
			}

			for ( var n = 0; n < nodes.Count(); n++ )
			{
				var node = nodes[n];
				List<TriangleCutterNode> xlist = null;

				node.PointIndex = ( uint )n;
				// Wrapping by modulo closes the ring, so node 0's Prev is the last node.
				node.Prev = nodes[ ( n + nodes.Count() - 1 ) % nodes.Count()];
				node.Next = nodes[ ( n + 1 ) % nodes.Count()];

				// Nodes with equal Y share one list, kept in input order.
				if ( xsortedmap.TryGetValue( node.Point.Y, out xlist ) == false )
				{
					xlist = new List<TriangleCutterNode>();
					xsortedmap.Add( node.Point.Y, xlist );
				}

				xlist.Add( node );
			}

			while ( xsortedmap.Count() > 0 )
			{
				// The last entry of the sorted dictionary has the largest Y; within it, the
				// latest-added node is taken first.
				var xlist = xsortedmap.LastOrDefault().Value;
				var node = xlist.LastOrDefault();

				if ( maketriangle != null )
				{
					maketriangle( node.Prev, node, node.Next );
				}

				// With only three nodes left, the triangle just emitted is the final one.
				if ( node.Next.Next.Next == node )
				{
					break;
				}

				// Unlinking makes the neighbours adjacent, so later triangles use them directly.
				node.Prev.Next = node.Next;
				node.Next.Prev = node.Prev;

				xlist.RemoveAt( xlist.Count() - 1 );

				if ( xlist.Count() == 0 )
				{
					xsortedmap.Remove( node.Point.Y );
				}
			}

		}
	}

	/// <summary>
	/// 分割用ツリーノード
	/// </summary>
	internal class TriangleCutterNode
	{
		public PointF Point;
		/// <summary>
		/// This is the node's position in the input list, which CutI reports.
		/// </summary>
		public uint PointIndex;
		public TriangleCutterNode Prev;
		public TriangleCutterNode Next;
	}

	/// <summary>
	/// 3角形データ
	/// </summary>
	public struct TriangleF
	{
		public PointF P0;
		public PointF P1;
		public PointF P2;

		public TriangleF( PointF _p0, PointF _p1, PointF _p2 )
		{
			this.P0 = _p0;
			this.P1 = _p1;
			this.P2 = _p2;
		}
	}

	/// <summary>
	/// 3角形データ(index)
	/// </summary>
	public struct TriangleI
	{
		public uint I0;
		public uint I1;
		public uint I2;

		public TriangleI( uint _i0, uint _i1, uint _i2 )
		{
			this.I0 = _i0;
			this.I1 = _i1;
			this.I2 = _i2;
		}
	}
}
