/*
 * Keeps the line, point and triangle pieces of GLPoints vertex sets in a 2D binary spatial tree so
 * that rectangle queries can find the drawn pieces that fall inside a region. Add(GLPoints) cuts a
 * vertex set into pieces according to its draw mode. Each piece then goes through Add(GLPart2D),
 * which keeps doubling the root outward until the piece's bounds fit, and then AddIn pushes it
 * down to a node with room. Once a node holds 32 pieces, AddIn splits it in half along its longer
 * side. All nodes share one dictionary from each GLPoints to the piece copies stored for it;
 * Remove uses it to take them out and then refreshes cached bounds only along the nodes it marked.
 * HitTest walks only subtrees whose cached boundary meets the region, and because Add may return a
 * new root, callers must keep the returned node for later calls.
 */
using Draverio.Common.Collection;
using static Draverio.Common.App;
using Draverio.GL.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.HitTest
{
    /// <summary>
    /// One node of the tree; the same type is used for the root, inner nodes and leaves. A node can
    /// hold its own pieces and also have two children that split its rect in half.
    /// </summary>
    public class GLHitTestTree2D : IDisposable
    {
        /// <summary>
        /// The node that holds this one as a child; null at the root. Growing in Add(GLPart2D) sets
        /// it on the old root when a new root is placed above it.
        /// </summary>
        private GLHitTestTree2D parent = default(GLHitTestTree2D);
        /// <summary>
        /// Children are created in pairs, both in the split in AddIn and in the growth steps, so
        /// left and right are either both set or both null.
        /// </summary>
        private GLHitTestTree2D left = default(GLHitTestTree2D);
        private GLHitTestTree2D right = default(GLHitTestTree2D);

        /// <summary>
        /// The area this node is responsible for. A fresh tree starts on the unit square at the
        /// origin and grows from there by doubling.
        /// </summary>
        private RectF rect = new RectF(0.0f, 0.0f, 1.0f, 1.0f);
        /// <summary>
        /// Cached union of boundaryinside and both children's boundary, used to skip subtrees
        /// during queries. It can reach past rect because a stored piece is kept whole even where
        /// it crosses the rect edge.
        /// </summary>
        private RectF boundary = RectF.Empty;
        /// <summary>
        /// Cached union of the bounds of the pieces held directly in parts, kept apart so that a
        /// removal can rebuild it without touching the children.
        /// </summary>
        private RectF boundaryinside = RectF.Empty;
        /// <summary>
        /// Copies of pieces owned by this node; each copy's Parent is this node.
        /// </summary>
        private List<GLPart2D> parts = new List<GLPart2D>();
        /// <summary>
        /// One dictionary shared by reference among all nodes of a tree, since every new node is
        /// given the creator's reference. It maps each GLPoints to every stored copy made from it,
        /// in any node, so Remove can reach them without searching the tree.
        /// </summary>
        private Dictionary<GLPoints, List<GLPart2D>> partpts = null;

        /// <summary>
        /// Mark written by Remove to tell UpdateBoundaryFollowTick which nodes need their bounds
        /// refreshed.
        /// </summary>
        private int tick = 0;

        /// <summary>
        /// Tears the subtree down children first. Clearing partpts empties the dictionary shared
        /// with the whole tree, so disposing any node drops every registration, and parts is null
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            left?.Dispose();
            right?.Dispose();
            partpts?.Clear();
            parts?.Dispose();
            parts?.Clear();
            left = null;
            right = null;
            parent = null;
            parts = null;
            partpts = null;
        }

        /// <summary>
        /// Splits a vertex set into pieces and inserts each one, feeding every call the root
        /// returned by the previous one, because an insert may grow the tree above the old root.
        /// Returns the current root. For an indexed set, the index passed to a piece is a position
        /// in IndicsData; otherwise it is a float offset into Data, where each vertex takes two
        /// floats (x, y).
        /// </summary>
        public GLHitTestTree2D Add(GLPoints pts)
        {
            GLHitTestTree2D current = this;

            // Created lazily; nodes created after this inherit this reference.
            if (this.partpts == null)
            {
                this.partpts = new Dictionary<GLPoints, List<GLPart2D>>();
            }
            // A set already registered is left alone, so adding it twice does not duplicate its
            // pieces. Registration happens only in AddIn when a piece is stored, so a set that
            // yields no pieces is never recorded.
            if (this.partpts.ContainsKey(pts))
            {
                return current;
            }

            // In point-only mode every vertex becomes its own point piece, whatever the draw code.
            if (pts.HitTestPointOnly)
            {
                if (pts.UsedIndicsData)
                {
                    for (int i = 0; i < pts.IndicsData.Count; i++)
                    {
                        GLPartPoint2D part = new GLPartPoint2D(null, pts, i);
                        current = current.Add(part);
                    }
                }
                else
                {
                    // i steps over whole vertices; for example, 6 floats give pieces at offsets 0,
                    // 2 and 4.
                    for (int i = 0; i + 1 < pts.Data.Count; i += 2)
                    {
                        GLPartPoint2D part = new GLPartPoint2D(null, pts, i);
                        current = current.Add(part);
                    }
                }
                return current;
            }

            // A draw code other than the five below produces no pieces, and the root is returned
            // unchanged.
            switch (pts.GL_DrawCode)
            {
                case GLPoints.GL_TRIANGLES:
                    if (pts.UsedIndicsData)
                    {
                        // One triangle per group of three indices; one or two leftover indices are
                        // ignored.
                        for (int i = 0; i + 2 < pts.IndicsData.Count; i += 3)
                        {
                            GLPartTriangle2D part = new GLPartTriangle2D(null, pts, i);
                            current = current.Add(part);
                        }
                    }
                    else
                    {
                        // A triangle takes 6 floats, so offsets 0, 6, 12 and so on start its first
                        // vertex.
                        for (int i = 0; i + 4 < pts.Data.Count; i += 6)
                        {
                            GLPartTriangle2D part = new GLPartTriangle2D(null, pts, i);
                            current = current.Add(part);
                        }
                    }
                    break;
                case GLPoints.GL_TRIANGLE_FAN:
                    if (pts.UsedIndicsData)
                    {
                        // For a fan, piece i stands for indices (0, i, i+1); with indices [a, b,
                        // c, d], i=1 gives (a, b, c) and i=2 gives (a, c, d).
                        for (int i = 1; i + 1 < pts.IndicsData.Count; i++)
                        {
                            GLPartTriangle2D part = new GLPartTriangle2D(null, pts, i);
                            current = current.Add(part);
                        }
                    }
                    else
                    {
                        // The offset starts at the second vertex: with 8 floats (4 vertices), i=2
                        // gives v0, v1, v2 and i=4 gives v0, v2, v3, then the test 6+2<8 ends the
                        // loop.
                        for (int i = 2; i + 2 < pts.Data.Count; i += 2)
                        {
                            GLPartTriangle2D part = new GLPartTriangle2D(null, pts, i);
                            current = current.Add(part);
                        }
                    }
                    break;
                case GLPoints.GL_TRIANGLE_STRIP:
                    if (pts.UsedIndicsData)
                    {
                        // A strip yields one triangle per window of three consecutive indices,
                        // advancing by one.
                        for (int i = 0; i + 2 < pts.IndicsData.Count; i++)
                        {
                            GLPartTriangle2D part = new GLPartTriangle2D(null, pts, i);
                            current = current.Add(part);
                        }
                    }
                    else
                    {
                        // The offset advances one vertex at a time; each piece spans the vertex at
                        // i and the next two.
                        for (int i = 0; i + 4 < pts.Data.Count; i += 2)
                        {
                            GLPartTriangle2D part = new GLPartTriangle2D(null, pts, i);
                            current = current.Add(part);
                        }
                    }
                    break;
                case GLPoints.GL_LINES:
                    if (pts.UsedIndicsData)
                    {
                        // Independent lines use disjoint index pairs (0,1), (2,3) and so on.
                        for (int i = 0; i + 1 < pts.IndicsData.Count; i += 2)
                        {
                            GLPartLine2D part = new GLPartLine2D(null, pts, i);
                            current = current.Add(part);
                        }
                    }
                    else
                    {
                        // A line takes 4 floats, so each step skips one whole segment.
                        for (int i = 0; i + 2 < pts.Data.Count; i += 4)
                        {
                            GLPartLine2D part = new GLPartLine2D(null, pts, i);
                            current = current.Add(part);
                        }
                    }
                    break;
                case GLPoints.GL_LINE_LOOP:
                case GLPoints.GL_LINE_STRIP:
                    if (pts.UsedIndicsData)
                    {
                        // Strips and loops share vertices, so each index starts a segment that
                        // ends at the following one.
                        for (int i = 0; i + 1 < pts.IndicsData.Count; i++)
                        {
                            GLPartLine2D part = new GLPartLine2D(null, pts, i);
                            current = current.Add(part);
                        }
                        // A loop adds a closing piece that starts at the last index and whose
                        // EndPoint is the first vertex.
                        if (pts.GL_DrawCode == GLPoints.GL_LINE_LOOP)
                        {
                            GLPartLine2DLoopBack part = new GLPartLine2DLoopBack(null, pts, pts.IndicsData.Count - 1);
                            current = current.Add(part);
                        }
                    }
                    else
                    {
                        // With 6 floats (3 vertices), i=0 and i=2 give two segments, and i=4 stops
                        // because 6 is not less than 6.
                        for (int i = 0; i + 2 < pts.Data.Count; i += 2)
                        {
                            GLPartLine2D part = new GLPartLine2D(null, pts, i);
                            current = current.Add(part);
                        }
                        if (pts.GL_DrawCode == GLPoints.GL_LINE_LOOP)
                        {
                            // Count-2 is the offset of the last vertex; with 6 floats it is 4, so
                            // the closing segment runs from v2 back to v0.
                            GLPartLine2DLoopBack part = new GLPartLine2DLoopBack(null, pts, pts.Data.Count - 2);
                            current = current.Add(part);
                        }
                    }
                    break;
            }

            return current;
        }

        /// <summary>
        /// Inserts one piece and returns the possibly new root. While the piece's bounds stick out
        /// of the root's rect, a new root twice as large is placed above, with the old root as one
        /// child and an empty node covering the added half as the other. For example, rect
        /// (0,0,1,1) and a piece reaching x=-0.5 give a new root (-1,0,2,1) whose left child is
        /// (-1,0,1,1) and whose right child is the old root. Each step doubles one side, so
        /// far-away pieces take only a logarithmic number of steps.
        /// </summary>
        public GLHitTestTree2D Add(GLPart2D part)
        {
            GLHitTestTree2D current = this;
            RectF partrect = part.Boundary;
            float left = partrect.Left;
            float right = partrect.Right;
            float top = partrect.Top;
            float bottom = partrect.Bottom;

            // Top is compared with < and Bottom with >, so Top is the smaller y. Several
            // directions can grow in one pass, and the loop repeats until all four sides fit.
            while (left < current.rect.Left ||
                   right > current.rect.Right ||
                   top < current.rect.Top ||
                   bottom > current.rect.Bottom)
            {
                if (left < current.rect.Left)
                {
                    GLHitTestTree2D newparent = new GLHitTestTree2D();
                    GLHitTestTree2D newcurrent = new GLHitTestTree2D();
                    // The new nodes take the shared dictionary so that pieces stored in them are
                    // registered like any other.
                    newcurrent.partpts = this.partpts;
                    newparent.partpts = this.partpts;
                    newcurrent.rect = new RectF(current.rect.X - current.rect.Width, current.rect.Y, current.rect.Width, current.rect.Height);
                    newparent.rect = new RectF(current.rect.X - current.rect.Width, current.rect.Y, current.rect.Width * 2.0f, current.rect.Height);
                    newparent.left = newcurrent;
                    newparent.right = current;
                    newparent.left.parent = newparent;
                    newparent.right.parent = newparent;
                    current = newparent;
                    // The new root's boundary is built from the old root's cached boundary; the
                    // new sibling is still empty.
                    current.UpdateBoundary();
                }
                // Growing to the right keeps the old root's position and adds a node of equal size
                // next to it on the right.
                if (right > current.rect.Right)
                {
                    GLHitTestTree2D newparent = new GLHitTestTree2D();
                    GLHitTestTree2D newcurrent = new GLHitTestTree2D();
                    newcurrent.partpts = this.partpts;
                    newparent.partpts = this.partpts;
                    newcurrent.rect = new RectF(current.rect.X + current.rect.Width, current.rect.Y, current.rect.Width, current.rect.Height);
                    newparent.rect = new RectF(current.rect.X, current.rect.Y, current.rect.Width * 2.0f, current.rect.Height);
                    newparent.left = current;
                    newparent.right = newcurrent;
                    newparent.left.parent = newparent;
                    newparent.right.parent = newparent;
                    current = newparent;
                    current.UpdateBoundary();
                }
                // Growing toward smaller y adds the new half above the old root, and that new half
                // becomes the left child.
                if (top < current.rect.Top)
                {
                    GLHitTestTree2D newparent = new GLHitTestTree2D();
                    GLHitTestTree2D newcurrent = new GLHitTestTree2D();
                    newcurrent.partpts = this.partpts;
                    newparent.partpts = this.partpts;
                    newcurrent.rect = new RectF(current.rect.X, current.rect.Y - current.rect.Height, current.rect.Width, current.rect.Height);
                    newparent.rect = new RectF(current.rect.X, current.rect.Y - current.rect.Height, current.rect.Width, current.rect.Height * 2.0f);
                    newparent.left = newcurrent;
                    newparent.right = current;
                    newparent.left.parent = newparent;
                    newparent.right.parent = newparent;
                    current = newparent;
                    current.UpdateBoundary();
                }
                // Growing toward larger y keeps the old root as the left child and adds the new
                // half below it.
                if (bottom > current.rect.Bottom)
                {
                    GLHitTestTree2D newparent = new GLHitTestTree2D();
                    GLHitTestTree2D newcurrent = new GLHitTestTree2D();
                    newcurrent.partpts = this.partpts;
                    newparent.partpts = this.partpts;
                    newcurrent.rect = new RectF(current.rect.X, current.rect.Y + current.rect.Height, current.rect.Width, current.rect.Height);
                    newparent.rect = new RectF(current.rect.X, current.rect.Y, current.rect.Width, current.rect.Height * 2.0f);
                    newparent.left = current;
                    newparent.right = newcurrent;
                    newparent.left.parent = newparent;
                    newparent.right.parent = newparent;
                    current = newparent;
                    current.UpdateBoundary();
                }
            }

            // The piece now fits the root's rect, so AddIn can send it down from the top.
            current.AddIn(part);
            return current;
        }

        /// <summary>
        /// Removes every stored copy made from pts and refreshes the cached bounds on the affected
        /// paths. It always returns this, because removal never shrinks or restructures the tree.
        /// </summary>
        public GLHitTestTree2D Remove(GLPoints pts)
        {
            // The two values from MC.CreateTick are written into node tick fields as marks. The
            // marking below works only if they differ from each other and from marks already on
            // nodes.
            int follow_tick = MC.CreateTick();
            int boundary_tick = MC.CreateTick();
            List<GLPart2D> lst = null;
            if (this.partpts == null)
            {
                return this;
            }
            // An unknown or never-registered set leaves the tree untouched.
            if (this.partpts.TryGetValue(pts, out lst) == false)
            {
                return this;
            }

            // The key is dropped first, while lst still holds the copies to take out of their
            // nodes.
            this.partpts.Remove(pts);
            foreach (var part in lst)
            {
                // remove
                if (part.Parent != null)
                {
                    GLHitTestTree2D leaf = part.Parent;
                    int t = follow_tick;
                    // The copy in lst is the same object that AddIn put into parts, so removal by
                    // reference finds it.
                    leaf.parts.Remove(part);
                    // Disposing clears the copy's Parent and Target.
                    part.Dispose();
                    // The node that lost a copy is marked follow_tick, and its ancestors are
                    // marked boundary_tick up to the root. The walk stops at a node already marked
                    // follow_tick, whose own walk has already marked everything above it.
                    while (leaf != null && leaf.tick != follow_tick)
                    {
                        leaf.tick = t;
                        leaf = leaf.parent;
                        t = boundary_tick;
                    }
                }
            }
            // The argument order places follow_tick in the callee's boundarytick parameter. As a
            // result, nodes that lost a copy rebuild boundaryinside, while nodes marked only as
            // ancestors just re-union their children.
            this.UpdateBoundaryFollowTick(boundary_tick, follow_tick);

            return this;
        }

        /// <summary>
        /// Node load that triggers a split in AddIn.
        /// </summary>
        private static int PartCapacity = 32;
        /// <summary>
        /// Nodes no larger than this in both width and height never split, so they take any number
        /// of pieces.
        /// </summary>
        private static float MininumSize = (0.01f);

        /// <summary>
        /// Stores the piece in this node, or in one or both children once this node is full. A node
        /// that has split keeps its existing pieces rather than moving them down. If removals later
        /// bring its count below PartCapacity, new pieces are stored in it again even though it has
        /// children.
        /// </summary>
        protected void AddIn(GLPart2D part)
        {
            // 一定量以上で分割
            if (this.IsFull())
            {
                // Splitting happens once; later inserts reuse the existing children.
                if (this.left == null || this.right == null)
                {
                    // 分割
                    this.left = new GLHitTestTree2D();
                    this.right = new GLHitTestTree2D();
                    this.left.partpts = this.partpts;
                    this.right.partpts = this.partpts;
                    this.left.parent = this;
                    this.right.parent = this;

                    // 分割区域を大きい方で設定
                    if (this.rect.Width >= this.rect.Height)
                    {
                        // Halving the longer side keeps cells close to square; for example,
                        // (0,0,4,2) splits into (0,0,2,2) and (2,0,2,2).
                        this.left.rect = new RectF(this.rect.X, this.rect.Y, this.rect.Width / 2.0f, this.rect.Height);
                        this.right.rect = new RectF(this.rect.X + this.rect.Width / 2.0f, this.rect.Y, this.rect.Width / 2.0f, this.rect.Height);
                    }
                    else
                    {
                        this.left.rect = new RectF(this.rect.X, this.rect.Y, this.rect.Width, this.rect.Height / 2.0f);
                        this.right.rect = new RectF(this.rect.X, this.rect.Y + this.rect.Height / 2.0f, this.rect.Width, this.rect.Height / 2.0f);
                    }
                }

                // Each child tests the piece against its own rect, so a piece crossing the split
                // line is stored in both, as two copies registered under the same GLPoints.
                if (this.left.Relate(part))
                {
                    this.left.AddIn(part);
                }
                if (this.right.Relate(part))
                {
                    this.right.AddIn(part);
                }

                // Runs after the recursive calls have refreshed the children, so each ancestor on
                // the insert path picks up the new bounds as the recursion returns.
                this.UpdateBoundary();
                return;
            }

            // 所持
            GLPart2D newpart = part.Clone(this);
            // The stored piece is a fresh copy whose Parent is this node, and the same object goes
            // into both parts and the dictionary list.
            List<GLPart2D> lst = null;
            // When partpts is null, as on a tree that only ever received Add(GLPart2D), lst stays
            // null and the copy is stored but not registered.
            if (this.partpts != null && !this.partpts.TryGetValue(newpart.Target, out lst))
            {
                lst = new List<GLPart2D>();
                this.partpts.Add(newpart.Target, lst);
            }
            this.parts.Add(newpart);
            lst?.Add(newpart);
            // Union only widens boundaryinside; shrinking it after a removal needs
            // UpdateBoundaryInside.
            this.boundaryinside.Union(newpart.Boundary);
            this.UpdateBoundary();
        }

        /// <summary>
        /// Uses the piece's own shape test against this node's rect, not a plain bounds overlap.
        /// </summary>
        protected bool Relate(GLPart2D part)
        {
            return part.HitTest(this.rect);
        }

        /// <summary>
        /// Rebuilds from cached values only: its own boundaryinside plus the children's stored
        /// boundary. The children must therefore be updated before their parent.
        /// </summary>
        protected void UpdateBoundary()
        {
            this.boundary = RectF.Empty;
            this.boundary.Union(this.boundaryinside);
            if (this.left != null)
            {
                this.boundary.Union(this.left.boundary);
            }
            if (this.right != null)
            {
                this.boundary.Union(this.right.boundary);
            }
        }

        /// <summary>
        /// A full rebuild is needed after a removal, because a union cannot take a rectangle back
        /// out.
        /// </summary>
        protected void UpdateBoundaryInside()
        {
            this.boundaryinside = RectF.Empty;
            foreach (var p in this.parts)
            {
                this.boundaryinside.Union(p.Boundary);
            }
        }

        /// <summary>
        /// Post-order refresh over the marked nodes. Unmarked nodes are skipped together with their
        /// whole subtree, children are refreshed before their parent, and only nodes carrying
        /// boundarytick rebuild boundaryinside.
        /// </summary>
        protected void UpdateBoundaryFollowTick(int followtick, int boundarytick)
        {
            if (this.tick != followtick &&
                this.tick != boundarytick)
            {
                return;
            }
            // Children come first so that UpdateBoundary below unions their new values.
            this.left?.UpdateBoundaryFollowTick(followtick, boundarytick);
            this.right?.UpdateBoundaryFollowTick(followtick, boundarytick);
            if (this.tick == boundarytick)
            {
                this.UpdateBoundaryInside();
            }
            this.UpdateBoundary();
        }

        /// <summary>
        /// True once parts reaches PartCapacity, unless both sides of rect are at most MininumSize.
        /// For example, a 0.02 by 0.005 node still splits because its width exceeds 0.01.
        /// </summary>
        protected bool IsFull()
        {
            // どうせ親はPartCapacity個未満しかデータを持たない、よって制限となる。
            if (this.parts.Count() < PartCapacity)
            {
                return false;
            }
            if (this.rect.Width > MininumSize)
            {
                return true;
            }
            if (this.rect.Height > MininumSize)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cached bounds of everything stored in this subtree; this can be larger than rect.
        /// </summary>
        public RectF GetBoundary()
        {
            return this.boundary;
        }

        /// <summary>
        /// Collects into reports detached copies of the pieces that touch region, stopping once
        /// reports holds max_capacity entries. Entries already in reports count toward that limit.
        /// With pts_unique set, at most one piece per GLPoints is reported; without it, a piece
        /// stored in two nodes can appear twice.
        /// </summary>
        public void HitTest(IList<GLPart2D> reports, RectF region, bool pts_unique, int max_capacity)
        {
            HashSet<GLPoints> exists = null;
            if (pts_unique)
            {
                exists = new HashSet<GLPoints>();
            }
            // The root's cached boundary gives a quick miss before any walking.
            if (this.boundary.IntersectsWith(region))
            {
                this.HitTestIn(reports, exists, region, max_capacity);
            }
        }

        /// <summary>
        /// Depth first: left subtree, then right subtree, then this node's own pieces, with every
        /// subtree pruned by its cached boundary. The limit is checked after each child returns, so
        /// one call can add at most one item beyond the limit.
        /// </summary>
        protected void HitTestIn(IList<GLPart2D> reports, ISet<GLPoints> exists, RectF region, int max_capacity)
        {
            // Children always come in pairs, so checking both only guards a leaf.
            if (this.left != null && this.right != null)
            {
                if (this.left.boundary.IntersectsWith(region))
                {
                    this.left.HitTestIn(reports, exists, region, max_capacity);
                }
                if (reports.Count() >= max_capacity)
                {
                    return;
                }
                if (this.right.boundary.IntersectsWith(region))
                {
                    this.right.HitTestIn(reports, exists, region, max_capacity);
                }
                if (reports.Count() >= max_capacity)
                {
                    return;
                }
            }

            // 自分のリスト
            foreach (var p in this.parts)
            {
                // A set that already produced a hit is skipped, which keeps the first hit found in
                // walk order.
                if (exists != null && exists.Contains(p.Target))
                {
                    continue;
                }
                if (p.HitTest(region))
                {
                    if (exists != null)
                    {
                        exists.Add(p.Target);
                    }
                    // The reported copy has no Parent, so callers can keep it without tying it to
                    // a node that Remove or Dispose may clear.
                    reports.Add(p.Clone(null));
                    if (reports.Count() >= max_capacity)
                    {
                        return;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Base for one drawable piece of a GLPoints set. A piece is addressed by the set plus an index
    /// whose meaning depends on whether the set is indexed, and its coordinates are read from the
    /// set on every access rather than stored.
    /// </summary>
    public abstract class GLPart2D : IDisposable
    {
        /// <summary>
        /// The node that owns this copy; null for pieces being inserted and for copies returned by
        /// queries.
        /// </summary>
        protected GLHitTestTree2D parent = null;
        protected GLPoints target = null;
        /// <summary>
        /// Position in IndicsData for indexed sets; otherwise a float offset into Data.
        /// </summary>
        protected int dataindex = 0;

        /// <summary>
        /// Axis-aligned bounds, computed afresh from the vertex data on each read.
        /// </summary>
        public abstract RectF Boundary { get; }


        public GLPart2D(GLHitTestTree2D _parent, GLPoints _target, int _dataindex)
        {
            this.parent = _parent;
            this.target = _target;
            this.dataindex = _dataindex;
        }

        /// <summary>
        /// After this, Parent and Target read null, and the point getters return default(PointF).
        /// </summary>
        public virtual void Dispose()
        {
            this.parent = null;
            this.target = null;
        }

        public GLHitTestTree2D Parent
        {
            get
            {
                return this.parent;
            }
        }
        public GLPoints Target
        {
            get
            {
                return this.target;
            }
        }
        public int DataIndex
        {
            get
            {
                return this.dataindex;
            }
        }


        /// <summary>
        /// Makes a copy with the same set and index but a new owner; AddIn and HitTestIn depend on
        /// this to keep stored copies apart from reported ones.
        /// </summary>
        public abstract GLPart2D Clone(GLHitTestTree2D _newparent);


        /// <summary>
        /// True when the piece touches region.
        /// </summary>
        public abstract bool HitTest(RectF region);

        /// <summary>
        /// Finds where the line through p0 and p1 crosses height y, and tests whether that x lies
        /// within [x0, x1]. For example, p0 (0,0), p1 (2,4) and y=2 give x = 0 + 2/4*2 = 1, which
        /// is inside [0,3]. A horizontal line returns false, which avoids dividing by zero.
        /// </summary>
        public static bool HitTestH(PointF p0, PointF p1, float y, float x0, float x1)
        {
            if (p0.Y == p1.Y)
            {
                return false;
            }
            float x = p0.X + (p1.X - p0.X) / (p1.Y - p0.Y) * (y - p0.Y);
            return (x >= x0 && x <= x1);
        }
        /// <summary>
        /// The mirror of HitTestH: finds y at the given x. For example, p0 (0,0), p1 (4,2) and x=2
        /// give y=1. A vertical line returns false, so such edges are caught only by the horizontal
        /// checks.
        /// </summary>
        public static bool HitTestV(PointF p0, PointF p1, float x, float y0, float y1)
        {
            if (p0.X == p1.X)
            {
                return false;
            }
            float y = p0.Y + (p1.Y - p0.Y) / (p1.X - p0.X) * (x - p0.X);
            return (y >= y0 && y <= y1);
        }

    }

    /// <summary>
    /// A segment between two vertices, used for lines, strips and loops.
    /// </summary>
    public class GLPartLine2D : GLPart2D
    {
        public GLPartLine2D(GLHitTestTree2D _parent, GLPoints _target, int _dataindex) :
            base(_parent, _target, _dataindex)
        {
        }

        public override string ToString()
        {
            return $"Line:{this.StartPoint}=>{this.EndPoint}";
        }

        /// <summary>
        /// An indexed set turns the stored index into a vertex number by subtracting IndexStart,
        /// then reads two floats. For example, IndicsData[3]=12 with IndexStart=10 gives vertex 2,
        /// read from Data[4] and Data[5].
        /// </summary>
        public PointF StartPoint
        {
            get
            {
                if (this.target?.Data == null)
                {
                    return default(PointF);
                }
                if (this.target.UsedIndicsData)
                {
                    int index = (int)(this.target.IndicsData[this.dataindex] - this.target.IndexStart);
                    float x = this.target.Data[index * 2];
                    float y = this.target.Data[index * 2 + 1];
                    return new PointF(x, y);
                }
                else
                {
                    float x = this.target.Data[this.dataindex];
                    float y = this.target.Data[this.dataindex + 1];
                    return new PointF(x, y);
                }
            }
        }

        /// <summary>
        /// Virtual so that the closing segment of a loop can end at the first vertex instead of the
        /// next one.
        /// </summary>
        public virtual PointF EndPoint
        {
            get
            {
                if (this.target?.Data == null)
                {
                    return default(PointF);
                }
                if (this.target.UsedIndicsData)
                {
                    int index = (int)(this.target.IndicsData[this.dataindex + 1] - this.target.IndexStart);
                    float x = this.target.Data[index * 2];
                    float y = this.target.Data[index * 2 + 1];
                    return new PointF(x, y);
                }
                else
                {
                    float x = this.target.Data[this.dataindex + 2];
                    float y = this.target.Data[this.dataindex + 3];
                    return new PointF(x, y);
                }
            }
        }

        public override RectF Boundary
        {
            get
            {
                var p0 = StartPoint;
                var p1 = EndPoint;
                float left = Math.Min(p0.X, p1.X);
                float right = Math.Max(p0.X, p1.X);
                float top = Math.Min(p0.Y, p1.Y);
                float bottom = Math.Max(p0.Y, p1.Y);
                return new RectF(left, top, right - left, bottom - top);
            }
        }

        public override GLPart2D Clone(GLHitTestTree2D _newparent)
        {
            return new GLPartLine2D(_newparent, this.target, this.dataindex);
        }

        /// <summary>
        /// A segment whose bounds lie inside region is a hit, and one whose bounds miss region is
        /// not. Otherwise it is a hit if its line crosses any of the four region edges inside that
        /// edge's span. A horizontal segment skips the first two tests and is caught by the
        /// vertical ones.
        /// </summary>
        public override bool HitTest(RectF region)
        {
            var p0 = this.StartPoint;
            var p1 = this.EndPoint;
            var r = this.Boundary;
            if (region.Contains(r))
            {
                return true;
            }
            if (!region.IntersectsWith(r))
            {
                return false;
            }
            if (GLPart2D.HitTestH(p0, p1, region.Top, region.Left, region.Right))
            {
                return true;
            }
            if (GLPart2D.HitTestH(p0, p1, region.Bottom, region.Left, region.Right))
            {
                return true;
            }
            if (GLPart2D.HitTestV(p0, p1, region.Left, region.Top, region.Bottom))
            {
                return true;
            }
            if (GLPart2D.HitTestV(p0, p1, region.Right, region.Top, region.Bottom))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The closing segment of a GL_LINE_LOOP: it starts at the last vertex and ends at the first.
    /// </summary>
    public class GLPartLine2DLoopBack : GLPartLine2D
    {
        public GLPartLine2DLoopBack(GLHitTestTree2D _parent, GLPoints _target, int _dataindex) :
            base(_parent, _target, _dataindex)
        {
        }

        /// <summary>
        /// The end is always vertex 0 of the set, whatever dataindex holds.
        /// </summary>
        public override PointF EndPoint
        {
            get
            {
                if (this.target == null)
                {
                    return default(PointF);
                }
                if (this.target.UsedIndicsData)
                {
                    int index = (int)(this.target.IndicsData[0] - this.target.IndexStart);
                    float x = this.target.Data[index * 2];
                    float y = this.target.Data[index * 2 + 1];
                    return new PointF(x, y);
                }
                else
                {
                    float x = this.target.Data[0];
                    float y = this.target.Data[1];
                    return new PointF(x, y);
                }
            }
        }

        public override GLPart2D Clone(GLHitTestTree2D _newparent)
        {
            return new GLPartLine2DLoopBack(_newparent, this.target, this.dataindex);
        }
    }

    /// <summary>
    /// A single vertex, used for point-only sets.
    /// </summary>
    public class GLPartPoint2D : GLPart2D
    {
        public GLPartPoint2D(GLHitTestTree2D _parent, GLPoints _target, int _dataindex) :
            base(_parent, _target, _dataindex)
        {
        }

        public override string ToString()
        {
            return this.Point.ToString();
        }

        public PointF Point
        {
            get
            {
                if (this.target?.Data == null)
                {
                    return default(PointF);
                }
                if (this.target.UsedIndicsData)
                {
                    int index = (int)(this.target.IndicsData[this.dataindex] - this.target.IndexStart);
                    float x = this.target.Data[index * 2];
                    float y = this.target.Data[index * 2 + 1];
                    return new PointF(x, y);
                }
                else
                {
                    float x = this.target.Data[this.dataindex];
                    float y = this.target.Data[this.dataindex + 1];
                    return new PointF(x, y);
                }
            }
        }

        /// <summary>
        /// A zero-size rectangle at the point.
        /// </summary>
        public override RectF Boundary
        {
            get
            {
                return new RectF(this.Point, new SizeF(0.0f, 0.0f));
            }
        }

        public override GLPart2D Clone(GLHitTestTree2D _newparent)
        {
            return new GLPartPoint2D(_newparent, this.target, this.dataindex);
        }

        /// <summary>
        /// A point needs only a containment test.
        /// </summary>
        public override bool HitTest(RectF region)
        {
            return region.Contains(this.Point);
        }
    }

    /// <summary>
    /// A triangle from GL_TRIANGLES, GL_TRIANGLE_STRIP or GL_TRIANGLE_FAN. The vertex getters remap
    /// indices for fans, so one stored index is enough for each draw mode.
    /// </summary>
    public class GLPartTriangle2D : GLPart2D
    {
        public GLPartTriangle2D(GLHitTestTree2D _parent, GLPoints _target, int _dataindex) :
            base(_parent, _target, _dataindex)
        {
        }

        /// <summary>
        /// For a fan, the first corner is always the set's first vertex, whatever dataindex holds.
        /// </summary>
        public PointF Point0
        {
            get
            {
                if (this.target == null)
                {
                    return default(PointF);
                }
                if (this.target.UsedIndicsData)
                {
                    int index = (int)(this.target.IndicsData[this.dataindex] - this.target.IndexStart);
                    // The index computed just above is replaced for fans, which share vertex 0 as
                    // their first corner.
                    if (this.target.GL_DrawCode == GLPoints.GL_TRIANGLE_FAN)
                    {
                        index = (int)(this.target.IndicsData[0] - this.target.IndexStart);
                    }
                    float x = this.target.Data[index * 2];
                    float y = this.target.Data[index * 2 + 1];
                    return new PointF(x, y);
                }
                else
                {
                    float x = this.target.Data[this.dataindex];
                    float y = this.target.Data[this.dataindex + 1];
                    if (this.target.GL_DrawCode == GLPoints.GL_TRIANGLE_FAN)
                    {
                        x = this.target.Data[0];
                        y = this.target.Data[1];
                    }
                    return new PointF(x, y);
                }
            }
        }

        /// <summary>
        /// For a fan, the second corner is the vertex at dataindex itself, not the one after it,
        /// because Add starts fans one vertex later.
        /// </summary>
        public PointF Point1
        {
            get
            {
                if (this.target == null)
                {
                    return default(PointF);
                }
                if (this.target.UsedIndicsData)
                {
                    int index = (int)(this.target.IndicsData[this.dataindex + 1] - this.target.IndexStart);
                    if (this.target.GL_DrawCode == GLPoints.GL_TRIANGLE_FAN)
                    {
                        index = (int)(this.target.IndicsData[this.dataindex] - this.target.IndexStart);
                    }
                    float x = this.target.Data[index * 2];
                    float y = this.target.Data[index * 2 + 1];
                    return new PointF(x, y);
                }
                else
                {
                    float x = this.target.Data[this.dataindex + 2];
                    float y = this.target.Data[this.dataindex + 3];
                    if (this.target.GL_DrawCode == GLPoints.GL_TRIANGLE_FAN)
                    {
                        x = this.target.Data[this.dataindex];
                        y = this.target.Data[this.dataindex + 1];
                    }
                    return new PointF(x, y);
                }
            }
        }

        /// <summary>
        /// For a fan, the third corner is the vertex after dataindex. With fan indices [a, b, c, d]
        /// and dataindex 2, the corners are a, c and d.
        /// </summary>
        public PointF Point2
        {
            get
            {
                if (this.target == null)
                {
                    return default(PointF);
                }
                if (this.target.UsedIndicsData)
                {
                    int index = (int)(this.target.IndicsData[this.dataindex + 2] - this.target.IndexStart);
                    if (this.target.GL_DrawCode == GLPoints.GL_TRIANGLE_FAN)
                    {
                        index = (int)(this.target.IndicsData[this.dataindex + 1] - this.target.IndexStart);
                    }
                    float x = this.target.Data[index * 2];
                    float y = this.target.Data[index * 2 + 1];
                    return new PointF(x, y);
                }
                else
                {
                    float x = this.target.Data[this.dataindex + 4];
                    float y = this.target.Data[this.dataindex + 5];
                    if (this.target.GL_DrawCode == GLPoints.GL_TRIANGLE_FAN)
                    {
                        x = this.target.Data[this.dataindex + 2];
                        y = this.target.Data[this.dataindex + 3];
                    }
                    return new PointF(x, y);
                }
            }
        }

        public override RectF Boundary
        {
            get
            {
                var p0 = Point0;
                var p1 = Point1;
                var p2 = Point2;
                float left = Math.Min(Math.Min(p0.X, p1.X), p2.X);
                float right = Math.Max(Math.Max(p0.X, p1.X), p2.X);
                float top = Math.Min(Math.Min(p0.Y, p1.Y), p2.Y);
                float bottom = Math.Max(Math.Max(p0.Y, p1.Y), p2.Y);
                return new RectF(left, top, right - left, bottom - top);
            }
        }

        public override GLPart2D Clone(GLHitTestTree2D _newparent)
        {
            return new GLPartTriangle2D(_newparent, this.target, this.dataindex);
        }

        /// <summary>
        /// Uses the same test as a segment, applied to each of the three edges in turn: a hit when
        /// the bounds lie inside region, a miss when they do not overlap, and otherwise a hit if
        /// any edge crosses a region edge.
        /// </summary>
        public override bool HitTest(RectF region)
        {
            var p0 = this.Point0;
            var p1 = this.Point1;
            var p2 = this.Point2;
            var r = this.Boundary;
            if (region.Contains(r))
            {
                return true;
            }
            if (!region.IntersectsWith(r))
            {
                return false;
            }
            // 0-1
            if (GLPart2D.HitTestH(p0, p1, region.Top, region.Left, region.Right))
            {
                return true;
            }
            if (GLPart2D.HitTestH(p0, p1, region.Bottom, region.Left, region.Right))
            {
                return true;
            }
            if (GLPart2D.HitTestV(p0, p1, region.Left, region.Top, region.Bottom))
            {
                return true;
            }
            if (GLPart2D.HitTestV(p0, p1, region.Right, region.Top, region.Bottom))
            {
                return true;
            }
            // 0-2
            if (GLPart2D.HitTestH(p0, p2, region.Top, region.Left, region.Right))
            {
                return true;
            }
            if (GLPart2D.HitTestH(p0, p2, region.Bottom, region.Left, region.Right))
            {
                return true;
            }
            if (GLPart2D.HitTestV(p0, p2, region.Left, region.Top, region.Bottom))
            {
                return true;
            }
            if (GLPart2D.HitTestV(p0, p2, region.Right, region.Top, region.Bottom))
            {
                return true;
            }
            // 1-2
            if (GLPart2D.HitTestH(p1, p2, region.Top, region.Left, region.Right))
            {
                return true;
            }
            if (GLPart2D.HitTestH(p1, p2, region.Bottom, region.Left, region.Right))
            {
                return true;
            }
            if (GLPart2D.HitTestV(p1, p2, region.Left, region.Top, region.Bottom))
            {
                return true;
            }
            if (GLPart2D.HitTestV(p1, p2, region.Right, region.Top, region.Bottom))
            {
                return true;
            }
            return false;
        }
    }


}
