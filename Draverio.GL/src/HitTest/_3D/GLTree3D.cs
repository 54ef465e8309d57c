/*
 * Indexes IGLTreeObject3D objects in a binary tree of boxes, the 3D version of the rectangle tree.
 * Add grows the root along one axis at a time, and AddIn splits nodes along their longest axis.
 * Besides the region query in ForEach, it casts rays. RaycastHit normalizes the direction and
 * passes it to RaycastHitNormalized. That method skips any node whose box the ray misses and tests
 * the triangles stored there. It then searches both children and keeps the nearest hit.
 */
using Draverio.Common.Maths;
using Draverio.GL.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;
namespace Draverio.GL.HitTest._3D
{
	public class GLTree3D
	{
		public static float MininumSize = 1f;

		/// <summary>
		/// Grows the tree as the 2D version does and returns the possibly new root. X is doubled
		/// when SizeX is not larger than SizeY or SizeZ. Otherwise Y is doubled when SizeY is at
		/// most SizeZ, and Z in any other case. The object's minimum coordinate on that axis picks
		/// the side for the empty half.
		/// </summary>
		public GLTree3D Add(IGLTreeObject3D obj)
		{
			Rect3F region = obj.Boundary;
			if (!boundary.Contains(region))
			{
				Rect3F new0 = boundary;
				Rect3F new1 = new Rect3F();
				bool first = false;
				if (boundary.SizeX <= boundary.SizeY && boundary.SizeX <= boundary.SizeZ)
				{
					if (region.X < boundary.X)
					{
						new0 = new Rect3F(boundary.X - boundary.SizeX, boundary.Y, boundary.Z, boundary.SizeX * 2, boundary.SizeY, boundary.SizeZ);
						new1 = new Rect3F(boundary.X - boundary.SizeX, boundary.Y, boundary.Z, boundary.SizeX, boundary.SizeY, boundary.SizeZ);
						first = true;
					}
					else
					{
						new0 = new Rect3F(boundary.X, boundary.Y, boundary.Z, boundary.SizeX * 2, boundary.SizeY, boundary.SizeZ);
						new1 = new Rect3F(boundary.X + boundary.SizeX, boundary.Y, boundary.Z, boundary.SizeX, boundary.SizeY, boundary.SizeZ);
						first = false;
					}
				}
				else if (boundary.SizeY <= boundary.SizeZ && boundary.SizeY <= boundary.SizeZ)
				{
					if (region.Y < boundary.Y)
					{
						new0 = new Rect3F(boundary.X, boundary.Y - boundary.SizeY, boundary.Z, boundary.SizeX, boundary.SizeY * 2, boundary.SizeZ);
						new1 = new Rect3F(boundary.X, boundary.Y - boundary.SizeY, boundary.Z, boundary.SizeX, boundary.SizeY, boundary.SizeZ);
						first = true;
					}
					else
					{
						new0 = new Rect3F(boundary.X, boundary.Y, boundary.Z, boundary.SizeX, boundary.SizeY * 2, boundary.SizeZ);
						new1 = new Rect3F(boundary.X, boundary.Y + boundary.SizeY, boundary.Z, boundary.SizeX, boundary.SizeY, boundary.SizeZ);
						first = false;
					}
				}
				else
				{
					if (region.Z < boundary.Z)
					{
						new0 = new Rect3F(boundary.X, boundary.Y, boundary.Z - boundary.SizeZ, boundary.SizeX, boundary.SizeY, boundary.SizeZ * 2);
						new1 = new Rect3F(boundary.X, boundary.Y, boundary.Z - boundary.SizeZ, boundary.SizeX, boundary.SizeY, boundary.SizeZ);
						first = true;
					}
					else
					{
						new0 = new Rect3F(boundary.X, boundary.Y, boundary.Z, boundary.SizeX, boundary.SizeY, boundary.SizeZ * 2);
						new1 = new Rect3F(boundary.X, boundary.Y, boundary.Z + boundary.SizeZ, boundary.SizeX, boundary.SizeY, boundary.SizeZ);
						first = false;
					}
				}
				GLTree3D tree = new GLTree3D();
				tree.boundary = new0;
				if (first)
				{
					tree.right = this;
					tree.left = new GLTree3D();
					tree.left.boundary = new1;
				}
				else
				{
					tree.left = this;
					tree.right = new GLTree3D();
					tree.right.boundary = new1;
				}
				return tree.Add(obj);
			}
			else
			{
				this.AddIn(obj);
				return this;
			}
		}
		/// <summary>
		/// Uses the 2D placement rules on three axes. The object is stored where it covers the
		/// node, or where the node is at most MininumSize on every axis. Otherwise the node is
		/// split across its longest axis, with ties going to X, then Y.
		/// </summary>
		protected void AddIn(IGLTreeObject3D obj)
		{
			var region = obj.Boundary;
			if (region.Contains(boundary))
			{
				this.objects.Add(obj);
				return;
			}
			if (boundary.SizeX <= GLTree3D.MininumSize && boundary.SizeY <= GLTree3D.MininumSize && boundary.SizeZ <= GLTree3D.MininumSize)
			{
				this.objects.Add(obj);
				return;
			}
			if (left == null || right == null)
			{
				left = new GLTree3D();
				right = new GLTree3D();
				if (boundary.SizeX >= boundary.SizeY && boundary.SizeX >= boundary.SizeZ)
				{
					left.boundary = new Rect3F(boundary.X, boundary.Y, boundary.Z, boundary.SizeX / 2, boundary.SizeY, boundary.SizeZ);
					right.boundary = new Rect3F(boundary.X + boundary.SizeX / 2, boundary.Y, boundary.Z, boundary.SizeX / 2, boundary.SizeY, boundary.SizeZ);
				}
				else if (boundary.SizeY >= boundary.SizeX && boundary.SizeY >= boundary.SizeZ)
				{
					left.boundary = new Rect3F(boundary.X, boundary.Y, boundary.Z, boundary.SizeX, boundary.SizeY / 2, boundary.SizeZ);
					right.boundary = new Rect3F(boundary.X, boundary.Y + boundary.SizeY / 2, boundary.Z, boundary.SizeX, boundary.SizeY / 2, boundary.SizeZ);
				}
				else
				{
					left.boundary = new Rect3F(boundary.X, boundary.Y, boundary.Z, boundary.SizeX, boundary.SizeY, boundary.SizeZ / 2);
					right.boundary = new Rect3F(boundary.X, boundary.Y, boundary.Z + boundary.SizeZ / 2, boundary.SizeX, boundary.SizeY, boundary.SizeZ / 2);
				}
			}
			if (region.IntersectsWith(left.boundary)) left.AddIn(obj);
			if (region.IntersectsWith(right.boundary)) right.AddIn(obj);
		}
		/// <summary>
		/// Stops at the first object func accepts, searching own objects, then the left subtree,
		/// then the right; duplicates stored in several nodes may be visited again.
		/// </summary>
		public bool ForEach(Rect3F hitarea, Func<IGLTreeObject3D, bool> func)
		{
			if (!boundary.IntersectsWith(hitarea)) return false;
			if (objects.FirstOrDefault(_obj => func(_obj)) != null) return true;
			if (left?.ForEach(hitarea, func) ?? false) return true;
			if (right?.ForEach(hitarea, func) ?? false) return true;
			return false;
		}
		public bool Photo(Point3F eye, Vector3F[] corner_raycasts, Func<IGLTreeObject3D, bool> func) => false;
		protected bool PhotoNormalized(Point3F eye, Vector3F[] corner_raycasts, Func<IGLTreeObject3D, bool> func) => false;
		/// <summary>
		/// The direction is normalized first, so hit_dist is in coordinate units. With no hit, hit
		/// is null and hit_dist is float.MaxValue.
		/// </summary>
		public bool RaycastHit(Point3F start, Vector3F raycast, out IGLTreeObject3D hit, out float hit_dist)
		{
			raycast.Normalize();
			return RaycastHitNormalized(start, raycast, out hit, out hit_dist);
		}
		protected bool RaycastHitNormalized(Point3F start, Vector3F raycast, out IGLTreeObject3D hit, out float hit_dist)
		{
			bool reverse = false;
			hit = null;
			hit_dist = float.MaxValue;
			if (!MathUtil.RaycastHit(start, raycast, boundary)) return false;
			foreach (var o in objects)
			{
				// Only GLTriangle3D objects can be hit; objects of any other type in the tree are
				// passed over here.
				if (o is GLTriangle3D t)
				{
					Vector3F v0a = t.P1 - t.P0;
					Vector3F v0b = t.P2 - t.P0;
					Vector3F v1 = raycast;
					// Each row is one coordinate axis: the two edges from P0, the negated ray
					// direction, and P0 minus start. ans[0] and ans[1] weight the edges, and
					// ans[2] is the distance along the ray.
					double[] ans = new Common.Maths.GaussLinear(new double[][]
					{
						new double[]{ v0a.X, v0b.X, -v1.X, t.P0.X - start.X },
						new double[]{ v0a.Y, v0b.Y, -v1.Y, t.P0.Y - start.Y },
						new double[]{ v0a.Z, v0b.Z, -v1.Z, t.P0.Z - start.Z },
					}).Caculate();
					// The edge weights must each lie in [0,1] and sum to at most 1: 0.3 and 0.5
					// pass, while 0.6 and 0.5 fail with a sum of 1.1. A NaN in any component
					// rejects the triangle, and so does a negative ans[2], which would be behind
					// the start.
					if (double.IsNaN(ans[0]) || ans[0] < 0 || ans[0] > 1) continue;
					if (double.IsNaN(ans[1]) || ans[1] < 0 || ans[1] > 1 || ans[0] + ans[1] > 1) continue;
					if (double.IsNaN(ans[2]) || ans[2] < 0) continue;
					if (hit == null || hit_dist > ans[2])
					{
						hit = t;
						hit_dist = (float)ans[2];
					}
				}
			}
			if (left == null && right == null) return hit != null;
			// Children made by a split or a growth step differ on one axis only, so only one test
			// below sets reverse. It is true when start is at or past the right child's minimum on
			// that axis, and the right child is then searched first.
			if (left != null && right != null)
			{
				if (left.boundary.X < right.boundary.X)
				{
					if (start.X < right.boundary.X)
					{
						reverse = false;
					}
					else
					{
						reverse = true;
					}
				}
				if (left.boundary.Y < right.boundary.Y)
				{
					if (start.Y < right.boundary.Y)
					{
						reverse = false;
					}
					else
					{
						reverse = true;
					}
				}
				if (left.boundary.Z < right.boundary.Z)
				{
					if (start.Z < right.boundary.Z)
					{
						reverse = false;
					}
					else
					{
						reverse = true;
					}
				}
			}
			if (reverse)
			{
				if (right != null)
				{
					IGLTreeObject3D h = null;
					float d = 0;
					if (right.RaycastHitNormalized(start, raycast, out h, out d))
					{
						if (hit == null || hit_dist > d)
						{
							hit = h;
							hit_dist = d;
							// Keeps the first child hit closer than this node's own best, and
							// still searches the other child for a nearer one.
						}
					}
				}
				if (left != null)
				{
					IGLTreeObject3D h = null;
					float d = 0;
					if (left.RaycastHitNormalized(start, raycast, out h, out d))
					{
						if (hit == null || hit_dist > d)
						{
							hit = h;
							hit_dist = d;
							// A nearer hit from the second child ends the search here; the result
							// equals falling through, since hit is already set.
							return true;
						}
					}
				}
			}
			else
			{
				if (left != null)
				{
					IGLTreeObject3D h = null;
					float d = 0;
					if (left.RaycastHitNormalized(start, raycast, out h, out d))
					{
						if (hit == null || hit_dist > d)
						{
							hit = h;
							hit_dist = d;
						}
					}
				}
				if (right != null)
				{
					IGLTreeObject3D h = null;
					float d = 0;
					if (right.RaycastHitNormalized(start, raycast, out h, out d))
					{
						if (hit == null || hit_dist > d)
						{
							hit = h;
							hit_dist = d;
							return true;
						}
					}
				}
			}
			return hit != null;
		}
		/// <summary>
		/// Starts as the unit cube, which Add grows and AddIn halves.
		/// </summary>
		private Rect3F boundary = new Rect3F(0f, 0f, 0f, 1, 1, 1);
		private List<IGLTreeObject3D> objects = new List<IGLTreeObject3D>();
		private GLTree3D left;
		private GLTree3D right;
	}
}
