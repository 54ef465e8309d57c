/*
 * Indexes IGLTreeObject2D objects in a binary tree of rectangles. Add doubles the root toward an
 * object until it contains it and returns the possibly new root. AddIn stores the object in each
 * node it fully covers, or in nodes at the minimum size, splitting larger nodes in half on the way
 * down. ForEach visits the objects in overlapping nodes and stops at the first one the callback
 * accepts.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.HitTest
{
	public class GLTree2D
	{
		public static float MininumSize = 1;

		/// <summary>
		/// When the object does not fit, this tree is wrapped in a parent twice as large along the
		/// side that is not longer (width on a tie), and the call retries until it fits. Example:
		/// boundary (0,0,1,2) and X -3 give root (-1,0,2,2), left (-1,0,1,2) empty, right this
		/// tree.
		/// </summary>
		public GLTree2D Add(IGLTreeObject2D obj)
		{
			RectF region = obj.Boundary;
			if (!boundary.Contains(region))
			{
				RectF new0 = boundary;
				RectF new1 = new RectF();
				bool first = false;
				if (boundary.Width <= boundary.Height)
				{
					if (region.X < boundary.X)
					{
						new0 = new RectF(boundary.X - boundary.Width, boundary.Y, boundary.Width * 2, boundary.Height);
						new1 = new RectF(boundary.X - boundary.Width, boundary.Y, boundary.Width, boundary.Height);
						first = true;
					}
					else
					{
						new0 = new RectF(boundary.X, boundary.Y, boundary.Width * 2, boundary.Height);
						new1 = new RectF(boundary.X + boundary.Width, boundary.Y, boundary.Width, boundary.Height);
						first = false;
					}
				}
				else
				{
					// Only region.Y is compared here, so any object whose Y is not below
					// boundary.Y makes the tree grow toward larger Y.
					if (region.Y < boundary.Y)
					{
						new0 = new RectF(boundary.X, boundary.Y - boundary.Height, boundary.Width, boundary.Height * 2);
						new1 = new RectF(boundary.X, boundary.Y - boundary.Height, boundary.Width, boundary.Height);
						first = true;
					}
					else
					{
						new0 = new RectF(boundary.X, boundary.Y, boundary.Width, boundary.Height * 2);
						new1 = new RectF(boundary.X, boundary.Y + boundary.Height, boundary.Width, boundary.Height);
						first = false;
					}
				}
				GLTree2D tree = new GLTree2D();
				tree.boundary = new0;
				// first means growth toward smaller coordinates, so the old tree becomes the right
				// child and the left child keeps the lower half.
				if (first)
				{
					tree.right = this;
					tree.left = new GLTree2D();
					tree.left.boundary = new1;
				}
				else
				{
					tree.left = this;
					tree.right = new GLTree2D();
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
		/// Stores the object where it covers the whole node, or where the node is at most
		/// MininumSize in both dimensions. Otherwise the node is halved across its longer side, and
		/// the object goes into every half it overlaps, so it can be stored several times.
		/// </summary>
		protected void AddIn(IGLTreeObject2D obj)
		{
			var region = obj.Boundary;
			if (region.Contains(boundary))
			{
				this.objects.Add(obj);
				return;
			}
			if (boundary.Width <= GLTree2D.MininumSize && boundary.Height <= GLTree2D.MininumSize)
			{
				this.objects.Add(obj);
				return;
			}
			if (left == null || right == null)
			{
				left = new GLTree2D();
				right = new GLTree2D();
				if (boundary.Width >= boundary.Height)
				{
					left.boundary = new RectF(boundary.X, boundary.Y, boundary.Width / 2, boundary.Height);
					right.boundary = new RectF(boundary.X + boundary.Width / 2, boundary.Y, boundary.Width / 2, boundary.Height);
				}
				else
				{
					left.boundary = new RectF(boundary.X, boundary.Y, boundary.Width, boundary.Height / 2);
					right.boundary = new RectF(boundary.X, boundary.Y + boundary.Height / 2, boundary.Width, boundary.Height / 2);
				}
			}
			if (region.IntersectsWith(left.boundary)) left.AddIn(obj);
			if (region.IntersectsWith(right.boundary)) right.AddIn(obj);
		}
		/// <summary>
		/// Calls func on this node's objects, then searches the left subtree, then the right,
		/// skipping nodes that miss hitarea. It returns true as soon as func does, and false when
		/// no call did. An object stored in several nodes can reach func more than once.
		/// </summary>
		public bool ForEach(RectF hitarea, Func<IGLTreeObject2D, bool> func)
		{
			if (!boundary.IntersectsWith(hitarea)) return false;
			if (objects.FirstOrDefault(_obj => func(_obj)) != null) return true;
			if (left?.ForEach(hitarea, func) ?? false) return true;
			if (right?.ForEach(hitarea, func) ?? false) return true;
			return false;
		}
		/// <summary>
		/// Starts as the unit square, which Add grows and AddIn halves.
		/// </summary>
		private RectF boundary = new RectF(0f, 0f, 1, 1);
		private List<IGLTreeObject2D> objects = new List<IGLTreeObject2D>();
		private GLTree2D left;
		private GLTree2D right;
	}
}
