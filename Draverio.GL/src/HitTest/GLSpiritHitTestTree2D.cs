/*
 * Keeps GLSpirit objects in a binary tree of rectangles so that hit tests only visit the areas
 * that overlap a query region. Add grows the root outward until it encloses the spirit's boundary
 * and returns that root. AddIn then stores the spirit in a node that still has room, or splits a
 * full node and stores the spirit in every half it overlaps. Every node holds one shared
 * dictionary from each spirit to all nodes that hold it, so Remove needs no tree walk. HitTest
 * walks only the intersecting nodes, reports each spirit once, and stops when the report list is
 * full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.GL.Spirits;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.HitTest
{
	public class GLSpiritHitTestTree2D : IDisposable
	{
		/// <summary>
		/// Disposes both child subtrees first, then empties and drops the map and this node's list;
		/// the map object is shared by every node, so clearing it here empties it for all of them.
		/// </summary>
		public void Dispose()
		{
			left?.Dispose();
			right?.Dispose();
			spirittrees?.Clear();
			spirits?.Clear();
			left = null;
			right = null;
			spirittrees = null;
			spirits = null;
		}
		/// <summary>
		/// Callers must keep the returned value: when the boundary reaches outside the rect, a new,
		/// larger root is returned. A spirit with an empty boundary, or one already in the map, is
		/// ignored and the unchanged root is returned.
		/// </summary>
		public GLSpiritHitTestTree2D Add(GLSpirit spirit)
		{
			GLSpiritHitTestTree2D tree = this;
			var boundary = spirit.Boundary;
			if (boundary.IsEmpty) return tree;
			// The map is created on the first non-empty add, and every node created below copies
			// this reference, so one index serves the whole tree.
			if (spirittrees == null) spirittrees = new Dictionary<GLSpirit, List<GLSpiritHitTestTree2D>>();
			if (spirittrees.ContainsKey(spirit)) return tree;

			var left = boundary.Left;
			var right = boundary.Right;
			var top = boundary.Top;
			var bottom = boundary.Bottom;
			// Each pass may double the rect along both axes, and the loop runs until all four
			// edges enclose the boundary. Example: rect (0,0,1,1) and Left -0.5 give a new root
			// (-1,0,2,1), whose left child is an empty (-1,0,1,1) and whose right child is the old
			// root.
			while (left < tree.rect.Left ||
				right > tree.rect.Right ||
				top < tree.rect.Top ||
				bottom > tree.rect.Bottom)
			{
				if (left < tree.rect.Left)
				{
					var newTree = new GLSpiritHitTestTree2D();
					var left0 = new GLSpiritHitTestTree2D();
					left0.spirittrees = spirittrees;
					newTree.spirittrees = spirittrees;
					left0.rect = new RectF(tree.rect.X - tree.rect.Width, tree.rect.Y, tree.rect.Width, tree.rect.Height);
					newTree.rect = new RectF(tree.rect.X - tree.rect.Width, tree.rect.Y, tree.rect.Width * 2, tree.rect.Height);
					newTree.left = left0;
					newTree.right = tree;
					tree = newTree;
				}
				if (right > tree.rect.Right)
				{
					var newTree = new GLSpiritHitTestTree2D();
					var right0 = new GLSpiritHitTestTree2D();
					right0.spirittrees = spirittrees;
					newTree.spirittrees = spirittrees;
					right0.rect = new RectF(tree.rect.X + tree.rect.Width, tree.rect.Y, tree.rect.Width, tree.rect.Height);
					newTree.rect = new RectF(tree.rect.X, tree.rect.Y, tree.rect.Width * 2, tree.rect.Height);
					newTree.left = tree;
					newTree.right = right0;
					tree = newTree;
				}
				// The new empty half lies at the smaller Y and becomes the left child, so the left
				// child always covers the lower coordinates.
				if (top < tree.rect.Top)
				{
					var newTree = new GLSpiritHitTestTree2D();
					var top0 = new GLSpiritHitTestTree2D();
					top0.spirittrees = spirittrees;
					newTree.spirittrees = spirittrees;
					top0.rect = new RectF(tree.rect.X, tree.rect.Y - tree.rect.Height, tree.rect.Width, tree.rect.Height);
					newTree.rect = new RectF(tree.rect.X, tree.rect.Y - tree.rect.Height, tree.rect.Width, tree.rect.Height * 2);
					newTree.left = top0;
					newTree.right = tree;
					tree = newTree;
				}
				if (bottom > tree.rect.Bottom)
				{
					var newTree = new GLSpiritHitTestTree2D();
					var bottom0 = new GLSpiritHitTestTree2D();
					bottom0.spirittrees = spirittrees;
					newTree.spirittrees = spirittrees;
					bottom0.rect = new RectF(tree.rect.X, tree.rect.Y + tree.rect.Height, tree.rect.Width, tree.rect.Height);
					newTree.rect = new RectF(tree.rect.X, tree.rect.Y, tree.rect.Width, tree.rect.Height * 2);
					newTree.left = tree;
					newTree.right = bottom0;
					tree = newTree;
				}
			}
			tree.AddIn(spirit, boundary);
			return tree;
		}
		/// <summary>
		/// Deletes the spirit through the shared map from each node that stored it; nodes are not
		/// merged afterwards. An unknown spirit, or a tree without a map, changes nothing.
		/// </summary>
		public GLSpiritHitTestTree2D Remove(GLSpirit spirit)
		{
			List<GLSpiritHitTestTree2D> trees = null;
			if (spirittrees == null) return this;
			if (!spirittrees.TryGetValue(spirit, out trees)) return this;
			spirittrees.Remove(spirit);
			foreach (var tree in trees)
			{
				tree.spirits.Remove(spirit);
			}
			return this;
		}
		/// <summary>
		/// The spirit is stored here while the node has room. A full node splits on first need, and
		/// each later spirit goes to every half its boundary overlaps, so one spirit can sit in
		/// several nodes. Spirits held before the split stay in this node.
		/// </summary>
		public void AddIn(GLSpirit spirit, RectF boundary)
		{
			if (this.IsFull())
			{
				if (left == null || right == null)
				{
					left = new GLSpiritHitTestTree2D();
					right = new GLSpiritHitTestTree2D();
					left.spirittrees = spirittrees;
					right.spirittrees = spirittrees;
					// Splits across the longer side, with ties cut vertically: rect (0,0,4,2)
					// gives (0,0,2,2) and (2,0,2,2).
					if (rect.Width >= rect.Height)
					{
						left.rect = new RectF(rect.X, rect.Y, rect.Width / 2, rect.Height);
						right.rect = new RectF(rect.X + rect.Width / 2, rect.Y, rect.Width / 2, rect.Height);
					}
					else
					{
						left.rect = new RectF(rect.X, rect.Y, rect.Width, rect.Height / 2);
						right.rect = new RectF(rect.X, rect.Y + rect.Height / 2, rect.Width, rect.Height / 2);
					}
				}
				if (left.Relate(spirit, boundary)) left.AddIn(spirit, boundary);
				if (right.Relate(spirit, boundary)) right.AddIn(spirit, boundary);
			}
			else
			{
				List<GLSpiritHitTestTree2D> trees = null;
				if (!spirittrees.TryGetValue(spirit, out trees))
				{
					trees = new List<GLSpiritHitTestTree2D>();
					spirittrees.Add(spirit, trees);
				}
				// Records this node in the spirit's list, which Remove later iterates.
				this.spirits.Add(spirit);
				trees.Add(this);
			}
		}
		public bool Relate(GLSpirit spirit, RectF boundary)
		{
			return rect.IntersectsWith(boundary);
		}
		/// <summary>
		/// A node is full at SpiritCapacity spirits unless both its width and height are at most
		/// MininumSize. Such tiny nodes never report full, so they take spirits past capacity
		/// instead of splitting again.
		/// </summary>
		protected bool IsFull()
		{
			if (spirits.Count() < SpiritCapacity) return false;
			if (rect.Width > MininumSize) return true;
			if (rect.Height > MininumSize) return true;
			return false;
		}
		/// <summary>
		/// The exists set is made fresh for each query, so a spirit stored in several nodes is
		/// hit-tested only once. Nothing is searched when the region misses the root rect.
		/// </summary>
		public void HitTest(IList<GLPart2D> reports, RectF region, bool pts_unique, int max_capacity)
		{
			HashSet<GLSpirit> exists = new HashSet<GLSpirit>();
			if (rect.IntersectsWith(region)) this.HitTestIn(reports, exists, region, pts_unique, max_capacity);
		}
		/// <summary>
		/// Visits the left child, then the right child, then this node's own spirits, skipping any
		/// child whose rect misses the region. It returns as soon as reports reaches max_capacity,
		/// so the remaining nodes are not visited.
		/// </summary>
		protected void HitTestIn(IList<GLPart2D> reports, ISet<GLSpirit> exists, RectF region, bool pts_unique, int max_capacity)
		{
			if (left != null && right != null)
			{
				if (left.rect.IntersectsWith(region)) left.HitTestIn(reports, exists, region, pts_unique, max_capacity);
				if (reports.Count() >= max_capacity) return;
				if (right.rect.IntersectsWith(region)) right.HitTestIn(reports, exists, region, pts_unique, max_capacity);
				if (reports.Count() >= max_capacity) return;
			}
			foreach (var s in spirits)
			{
				if (!exists.Contains(s))
				{
					exists.Add(s);
					s.HitTest(reports, region, pts_unique, max_capacity);
					if (reports.Count() >= max_capacity) return;
				}
			}
		}
		private GLSpiritHitTestTree2D left;
		private GLSpiritHitTestTree2D right;
		/// <summary>
		/// Shared index from each spirit to every node that holds it; one instance serves the whole
		/// tree.
		/// </summary>
		private Dictionary<GLSpirit, List<GLSpiritHitTestTree2D>> spirittrees;
		/// <summary>
		/// Each new node starts as the unit square; Add grows the root from it, and children
		/// overwrite it with their halves.
		/// </summary>
		private RectF rect = new RectF(0, 0, 1, 1);
		private List<GLSpirit> spirits = new List<GLSpirit>();
		/// <summary>
		/// Both limits are static and writable, so changing one affects every tree.
		/// </summary>
		private static int SpiritCapacity = 32;
		private static float MininumSize = 0.01f;
	}
}
