using System;
using System.Collections.Generic;
using System.Windows;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.MotionControls.GCode;
using Draverio.GCode.Executes;
using Draverio.GL.Shapes;

namespace Draverio.View.GCode.Routes
{
    /// <summary>
    /// The knife's outline, and the outlines of the shapes a knife or a material has.
    /// </summary>
    public partial class RouteKnife2D
    {
        /// <summary>
        /// Builds the outline of <see cref="Knife"/> around its origin: the rectangle of its size for
        /// a cube, the ellipse in that rectangle for a squire, the builder's segments for a model;
        /// no knife leaves it empty. It runs on the player's task thread, so the knife is read and
        /// the outline replaced on the UI thread.
        /// </summary>
        public void RebuildModel()
        {
            IGKnife knife = this.Dispatcher.Invoke(this.GetKnife);
            List<GLSegment2D> segments = new List<GLSegment2D>();
            if (knife != null)
            {
                RectF rect = new RectF((float)(-knife.Size.X / 2), (float)(-knife.Size.Y / 2), (float)knife.Size.X, (float)knife.Size.Y);
                if (knife is IGModel2DKnife)
                    AddModel(segments, ((IGModel2DKnife)knife).ModelBuilder);
                else if (knife is GSquireKnife)
                    AddEllipse(segments, rect, this.sinarray, this.cosarray);
                else
                    AddRectangle(segments, rect);
            }
            this.Dispatcher.Invoke(() =>
            {
                this.pts.Segments.Clear();
                foreach (var seg in segments)
                    this.pts.Segments.Add(seg);
                this.pts.UpdateData();
            });
        }

        /// <summary>
        /// Adds the four sides of rect as a closed ring.
        /// </summary>
        internal static void AddRectangle(IList<GLSegment2D> segments, RectF rect)
        {
            AddRing(segments, new PointF[]
            {
                new PointF(rect.X, rect.Y),
                new PointF(rect.X + rect.Width, rect.Y),
                new PointF(rect.X + rect.Width, rect.Y + rect.Height),
                new PointF(rect.X, rect.Y + rect.Height),
            });
        }

        /// <summary>
        /// Adds the ellipse inscribed in rect as a closed ring, one point for each sample of the
        /// sin and cos tables.
        /// </summary>
        internal static void AddEllipse(IList<GLSegment2D> segments, RectF rect, double[] sins, double[] coss)
        {
            double cx = rect.X + rect.Width / 2.0, cy = rect.Y + rect.Height / 2.0;
            PointF[] points = new PointF[sins.Length];
            for (int i = 0; i < sins.Length; i++)
                points[i] = new PointF((float)(cx + coss[i] * rect.Width / 2.0), (float)(cy + sins[i] * rect.Height / 2.0));
            AddRing(segments, points);
        }

        /// <summary>
        /// Adds the segments of a model, linked as the builder links them.
        /// </summary>
        internal static void AddModel(IList<GLSegment2D> segments, IGModel2DBuilder builder)
        {
            if (builder == null) return;
            int count = builder.GetSegmentCount();
            GLSegment2D[] added = new GLSegment2D[Math.Max(count, 0)];
            for (int i = 0; i < added.Length; i++)
            {
                builder.GetSegment(i, out Point p0, out Point p1);
                added[i] = new GLSegment2D() { P0 = new PointF((float)p0.X, (float)p0.Y), P1 = new PointF((float)p1.X, (float)p1.Y) };
            }
            for (int i = 0; i < added.Length; i++)
            {
                int i0 = builder.GetSegmentNeighbor(i, 0), i1 = builder.GetSegmentNeighbor(i, 1);
                added[i].S0 = i0 >= 0 && i0 < added.Length ? added[i0] : null;
                added[i].S1 = i1 >= 0 && i1 < added.Length ? added[i1] : null;
                segments.Add(added[i]);
            }
        }

        private static void AddRing(IList<GLSegment2D> segments, PointF[] points)
        {
            if (points.Length < 2) return;
            GLSegment2D[] ring = new GLSegment2D[points.Length];
            for (int i = 0; i < points.Length; i++)
                ring[i] = new GLSegment2D() { P0 = points[i], P1 = points[(i + 1) % points.Length] };
            for (int i = 0; i < ring.Length; i++)
            {
                ring[i].S0 = ring[(i + ring.Length - 1) % ring.Length];
                ring[i].S1 = ring[(i + 1) % ring.Length];
                segments.Add(ring[i]);
            }
        }
    }
}
