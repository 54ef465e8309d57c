/*
 * Samples a route into points by sweeping a scan line across it, then writes the points to a CSV
 * file. Save picks which end the sweep starts from, and where, using the route's start and end
 * directions, then walks the items forwards or backwards. For each item, HandleScanInXY steps the
 * shared scan position by span up to the item's far bound and calls HandleScanX or HandleScanY.
 * Those keep one crossing per step, with the layer index as Z. The scan position is captured by
 * all three delegates and never reset between items, so each item continues where the previous one
 * stopped. The points are written as one row each, or as three rows of X, Y and Z.
 */
using Draverio.Common.IO;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Routes;
using Draverio.Core.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CAD.IO.Csvs
{
    public class CsvWriter : IDisposable
    {
        private CADRoute route;
        private CsvWriteConfig config;

        public CsvWriter(CADRoute _route, CsvWriteConfig _config)
        {
            this.route = _route;
            this.config = _config;
        }

        public void Dispose()
        {
            route = null;
            config = null;
        }

        public CADRoute Route { get { return route; } }
        public CsvWriteConfig Config { get { return config; } }

        /// <summary>
        /// 保存路径至CSV文件
        /// </summary>
        /// <param name="filename">CSV文件路径</param>
        public void Save(string filename)
        {
            List<Point3F> points = new List<Point3F>();

            if (route.Items.Count() > 0)
            {
                // A B-spline at either end has its distance counter set up before its direction is
                // read.
                CADRoutedObject routestart = route.Items.FirstOrDefault();
                CADRoutedObject routeend = route.Items.LastOrDefault();
                if (routestart.Object is CADBSpline)
                    ((CADBSpline)routestart.Object).MakeDistCounterNotNull();
                if (routeend.Object is CADBSpline)
                    ((CADBSpline)routeend.Object).MakeDistCounterNotNull();

                VectorF startdir = routestart.StartDirection;
                // The end direction is negated so that it points the way the route runs when
                // walked back from its end. This lets both vectors be tested with the same sign
                // rule below.
                VectorF enddir = -routeend.EndDirection;

                // When neither direction points along the sweep, scanstart stays true and the scan
                // position stays at (0, 0).
                PointF scanpoint = new PointF(0, 0);
                bool scanstart = true;
                // Span mode uses the configured spacing as is; point-count mode replaces it below.
                float span = (float)Config.Span;

                // Union of all item bounds; its width or height sets the step in point-count mode and its X
                // or Y is the offset when remapping to zero.
                RectF bounds = RectF.Empty;
                for (int i = 0; i < route.Items.Count(); i++)
                {
                    CADRoutedObject item = route.Items[i];
                    bounds.Union(item.Object.Bounds);
                }

                if (Config.SizeFrom == Enum_CsvSizeFrom.Number)
                {
                    // Point-count mode spreads the points over the route width (height when
                    // scanning along Y), so the first and
                    // last land on both edges. Example: width 100 and 11 points give a span of 10.
                    // A PointNumber of 1 divides by zero.
                    span = (config.Orientation == Enum_CsvScanOrientation.Horizontal ? bounds.Width : bounds.Height) / (Config.PointNumber - 1);
                }

                Action<CADRoutedObject> HandleScanX = delegate (CADRoutedObject item)
                {
                    PointF? rstpoint = null;
                    float layer = 0;
                    if (item.Object?.Layer != null)
                        layer = item.Object.Layer.Index;
                    // The point cap is checked here and again in the stepping loops, so
                    // point-count mode collects at most PointNumber points.
                    if (Config.SizeFrom == Enum_CsvSizeFrom.Number &&
                        points.Count() >= Config.PointNumber)
                        return;

                    // When the scan line crosses the object several times, the crossing with the
                    // largest Y is kept, and on equal Y the first one found is kept. A step with
                    // no crossing adds no point.
                    foreach (PointF point in item.Object.GetPointsOfX(scanpoint.X))
                    {
                        if (!rstpoint.HasValue)
                            rstpoint = point;
                        else if (rstpoint.Value.Y < point.Y)
                            rstpoint = point;
                    }
                    if (rstpoint.HasValue)
                    {
                        // Remapping shifts X by the route's left edge so the scanned axis starts
                        // at zero. Example: bounds X of 30 and a hit at X 45 store 15. Y is not
                        // changed.
                        if (config.MinimumRemap2Zero)
                            points.Add(new Point3F(rstpoint.Value.X - bounds.X, rstpoint.Value.Y, layer));
                        else
                            points.Add(new Point3F(rstpoint.Value.X, rstpoint.Value.Y, layer));
                    }
                };
                Action<CADRoutedObject> HandleScanY = delegate (CADRoutedObject item)
                {
                    PointF? rstpoint = null;
                    float layer = 0;
                    if (item.Object?.Layer != null)
                        layer = item.Object.Layer.Index;
                    if (Config.SizeFrom == Enum_CsvSizeFrom.Number &&
                        points.Count() >= Config.PointNumber)
                        return;

                    // Mirrors the X scan with the axes swapped: the crossing with the largest X is
                    // kept, and remapping subtracts the route's Y.
                    foreach (PointF point in item.Object.GetPointsOfY(scanpoint.Y))
                    {
                        if (!rstpoint.HasValue)
                            rstpoint = point;
                        else if (rstpoint.Value.X < point.X)
                            rstpoint = point;
                    }
                    if (rstpoint.HasValue)
                    {
                        if (config.MinimumRemap2Zero)
                            points.Add(new Point3F(rstpoint.Value.X, rstpoint.Value.Y - bounds.Y, layer));
                        else
                            points.Add(new Point3F(rstpoint.Value.X, rstpoint.Value.Y, layer));
                    }
                };

                Action<CADRoutedObject> HandleScanInXY = delegate (CADRoutedObject item)
                {
                    // Steps until the scan line passes the item's far edge, so it ends one step
                    // beyond it. Example: scan X 0, span 10 and Bounds.Right 25 sample 0, 10 and
                    // 20 and leave scan X at 30. A next item whose right edge is below 30 then
                    // gets no samples.
                    if (config.Orientation == Enum_CsvScanOrientation.Horizontal)
                    {
                        if (config.Direction == Enum_CsvScanDirection.Positive)
                        {
                            while (scanpoint.X <= item.Object.Bounds.Right)
                            {
                                if (Config.SizeFrom == Enum_CsvSizeFrom.Number &&
                                    points.Count() >= Config.PointNumber)
                                    return;

                                HandleScanX.Invoke(item);
                                scanpoint.X += span;
                            }
                        }
                        else
                        {
                            // A reverse sweep steps down and stops once it is below the item's
                            // left edge.
                            while (scanpoint.X >= item.Object.Bounds.Left)
                            {
                                if (Config.SizeFrom == Enum_CsvSizeFrom.Number &&
                                    points.Count() >= Config.PointNumber)
                                    return;

                                HandleScanX.Invoke(item);
                                scanpoint.X -= span;
                            }
                        }
                    }
                    else // if Orientation == Y
                    {
                        // A vertical sweep runs toward Bounds.Bottom when stepping up and toward
                        // Bounds.Top when stepping down.
                        if (config.Direction == Enum_CsvScanDirection.Positive)
                        {
                            while (scanpoint.Y <= item.Object.Bounds.Bottom)
                            {
                                if (Config.SizeFrom == Enum_CsvSizeFrom.Number &&
                                    points.Count() >= Config.PointNumber)
                                    return;

                                HandleScanY.Invoke(item);
                                scanpoint.Y += span;
                            }
                        }
                        else
                        {
                            while (scanpoint.Y >= item.Object.Bounds.Top)
                            {
                                if (Config.SizeFrom == Enum_CsvSizeFrom.Number &&
                                    points.Count() >= Config.PointNumber)
                                    return;

                                HandleScanY.Invoke(item);
                                scanpoint.Y -= span;
                            }
                        }
                    }
                };

                // The first item starts the sweep when its start direction points along the sweep.
                // Otherwise the last item starts it, if the reversed end direction does. scanstart
                // records which, and it sets the item order below.
                if (config.Orientation == Enum_CsvScanOrientation.Horizontal)
                {
                    if (config.Direction == Enum_CsvScanDirection.Positive)
                    {
                        if (startdir.X > 0)
                        {
                            scanstart = true;
                            scanpoint = routestart.Object.Bounds.TopLeft;
                        }
                        else if (enddir.X > 0)
                        {
                            scanstart = false;
                            scanpoint = routeend.Object.Bounds.TopLeft;
                        }
                    }
                    else // if Direction == Reverse
                    {
                        // A reverse horizontal sweep starts at TopRight and a reverse vertical one
                        // at BottomLeft: the side opposite the bound each stepping loop runs
                        // toward.
                        if (startdir.X < 0)
                        {
                            scanstart = true;
                            scanpoint = routestart.Object.Bounds.TopRight;
                        }
                        else if (enddir.X < 0)
                        {
                            scanstart = false;
                            scanpoint = routeend.Object.Bounds.TopRight;
                        }
                    }
                }
                else // if Orientation == Y
                {
                    if (config.Direction == Enum_CsvScanDirection.Positive)
                    {
                        if (startdir.Y > 0)
                        {
                            scanstart = true;
                            scanpoint = routestart.Object.Bounds.TopLeft;
                        }
                        else if (enddir.Y > 0)
                        {
                            scanstart = false;
                            scanpoint = routeend.Object.Bounds.TopLeft;
                        }
                    }
                    else // if Direction == Reverse
                    {
                        if (startdir.Y < 0)
                        {
                            scanstart = true;
                            scanpoint = routestart.Object.Bounds.BottomLeft;
                        }
                        else if (enddir.Y < 0)
                        {
                            scanstart = false;
                            scanpoint = routeend.Object.Bounds.BottomLeft;
                        }
                    }
                }

                if (scanstart)
                {
                    for (int i = 0; i < route.Items.Count(); i++)
                    {
                        CADRoutedObject item = route.Items[i];
                        HandleScanInXY.Invoke(item);
                    }
                }
                else
                {
                    // When the sweep starts from the last item, items are visited last to first,
                    // so the sweep follows the route backwards.
                    for (int i = route.Items.Count() - 1; i >= 0; i--)
                    {
                        CADRoutedObject item = route.Items[i];
                        HandleScanInXY.Invoke(item);
                    }
                }
            }

            // The writer is opened even when no points were collected, as with an empty route.
            using (Draverio.Common.IO.CsvWriter writer = new Draverio.Common.IO.CsvWriter(filename))
            {
                switch (config.Layout)
                {
                    case Enum_CsvLayoutOrientation.PointAsRow:
                        foreach (Point3F point in points)
                            writer.WriteLine(point.X, point.Y, point.Z);
                        break;
                    // Writes three lines: all X values, then all Y, then all Z, so each point
                    // becomes one column.
                    case Enum_CsvLayoutOrientation.PointAsColumn:
                        foreach (Point3F point in points)
                            writer.Write(point.X);
                        writer.WriteLine();
                        foreach (Point3F point in points)
                            writer.Write(point.Y);
                        writer.WriteLine();
                        foreach (Point3F point in points)
                            writer.Write(point.Z);
                        writer.WriteLine();
                        break;
                }
            }
        }
    }
}
