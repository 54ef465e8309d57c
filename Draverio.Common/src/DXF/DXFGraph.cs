namespace Draverio.Common.DXF
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// グラフ: the edges of a model, and the path that runs through all of them. The path takes the
    /// edges in turn, each one flipped so that it starts where the one before ended; where no edge
    /// goes on from there, a move (a line that is not real) leads to the next edge.
    /// </summary>
    public class DXFGraph
    {
        /// <summary> Vertices closer than this count as one. </summary>
        public const double Tolerance = 1e-6;

        private readonly DXFModel model;

        /// <summary> 辺 </summary>
        public List<DXFEdge> Edges = new List<DXFEdge>();

        /// <summary> 経路 </summary>
        public List<DXFEdge> Path = new List<DXFEdge>();

        public DXFGraph(DXFModel model)
        {
            this.model = model;
        }

        public void AddEdge(DXFEdge edge)
        {
            if (edge.Start == null || edge.End == null)
            {
                return;
            }

            this.Edges.Add(edge);
        }

        /// <summary> Builds Path from the edges, starting at the first one. </summary>
        public void BuildPath()
        {
            this.Path.Clear();
            this.Edges.ForEach(e => e.IsSreached = false);
            DXFVertex current = null;
            while (true)
            {
                var next = this.Edges.FirstOrDefault(e => !e.IsSreached && current != null && IsSame(e.Start.P, current.P));
                if (next == null)
                {
                    next = this.Edges.FirstOrDefault(e => !e.IsSreached && current != null && IsSame(e.End.P, current.P));
                    next?.Flip();
                }

                if (next == null)
                {
                    next = this.Edges.FirstOrDefault(e => !e.IsSreached);
                    if (next == null)
                    {
                        break;
                    }

                    if (current != null)
                    {
                        this.Path.Add(new DXFEdge(current, next.Start, this.model));
                    }
                }

                next.IsSreached = true;
                this.Path.Add(next);
                current = next.End;
            }
        }

        private static bool IsSame(Point p0, Point p1)
        {
            return (p0 - p1).Length < Tolerance;
        }
    }
}
