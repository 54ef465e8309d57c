/*
 * Keeps the middle-point cam's points in an observable list, numbered by position, and rebuilds
 * the curve after each change. Points come from editing (midpoint insert or inner removal), from a
 * CAD drawing sampled along its objects, or from a tree, another data set, a binary stream or a
 * device data block. Every loading path goes through SetPoints, which replaces the whole list.
 * Each point also calls CurveUpdate when its own X or Y changes, so edits in a view redraw the
 * curve.
 */
using Draverio.Common.CAD;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees
{
    /// <summary>
    /// Middle-point cam: the curve is the straight lines through a list of points, as taken from a
    /// drawing. The first and the last point always stay.
    /// </summary>
    public class MidParams : TECAMDataSet
    {
        private readonly ObservableCollection<MidParamsPoint> points = new ObservableCollection<MidParamsPoint>();

        public MidParams()
        {
            points.Add(new MidParamsPoint(this));
            // The default curve runs from a start point at (0, 0), the point's field defaults, to
            // an end point at (1000, 1000).
            points.Add(new MidParamsPoint(this) { X = 1000, Y = 1000 });
            Renumber();
        }

        public override Enum_TECAMDataSet E { get { return Enum_TECAMDataSet.Middle; } }
        public IList<MidParamsPoint> Points { get { return points; } }

        private void Renumber()
        {
            for (int i = 0; i < points.Count; i++) points[i].ID = i;
        }
        public void AddLeft(MidParamsPoint p) { if (p != null && p.ID > 0) Insert(p.ID); }
        /// <summary>
        /// AddLeft needs a point before p and AddRight needs a point after it, because Insert
        /// averages the pair at index - 1 and index.
        /// </summary>
        public void AddRight(MidParamsPoint p) { if (p != null && p.ID + 1 < points.Count) Insert(p.ID + 1); }
        /// <summary>A new point halfway between the points at index - 1 and index.</summary>
        private void Insert(int index)
        {
            // Example: with points (0,0) and (1000,1000), AddRight on the first calls Insert(1),
            // which puts (500,500) at index 1 and renumbers the old end point to ID 2.
            var a = points[index - 1];
            var b = points[index];
            points.Insert(index, new MidParamsPoint(this) { X = (a.X + b.X) / 2, Y = (a.Y + b.Y) / 2 });
            Renumber();
            CurveUpdate();
        }
        public void Remove(MidParamsPoint p)
        {
            // The first point (ID 0) and the last point are refused, so at least two points
            // remain.
            if (p == null || p.ID == 0 || p.ID + 1 >= points.Count) return;
            points.Remove(p);
            Renumber();
            CurveUpdate();
        }

        /// <summary>The drawing the points are edited in, and how many points each drawn object gives.</summary>
        public ICAD CAD { get; set; }
        /// <summary>
        /// This is the number of samples per drawn object; LoadFromCAD treats values below 1 as 1.
        /// </summary>
        public int CADAccuracy { get; set; } = 64;

        /// <summary>Draws the points into CAD as the lines between them.</summary>
        public void SaveToCAD()
        {
            if (CAD == null) return;
            var builder = CAD.GetObjectBuilder();
            // Each consecutive pair becomes one line, so n points add n - 1 lines to whatever the
            // drawing already holds.
            for (int i = 1; i < points.Count; i++)
                CAD.AddObject(builder.BuildLine(new PointF((float)points[i - 1].X, (float)points[i - 1].Y), new PointF((float)points[i].X, (float)points[i].Y), false));
        }

        /// <summary>
        /// Takes the points from the drawing: CADAccuracy points along each object, end points
        /// included, in order of X; a later point at an X already taken is dropped.
        /// </summary>
        public void LoadFromCAD()
        {
            if (CAD == null) return;
            int n = Math.Max(1, CADAccuracy);
            var list = new SortedDictionary<double, double>();
            foreach (var obj in CAD.Objects)
                for (int i = 0; i <= n; i++)
                {
                    // Samples at distances Length·i/n for i from 0 to n - 1, then at the exact end
                    // point: with accuracy 2, a line from (0,0) to (100,50) gives X 0, 50 and 100.
                    var p = i == n ? obj.EndPoint : obj.GetPointOfDist(obj.Length * i / n);
                    // Keyed by X, the dictionary keeps the points sorted by X, and the first point
                    // found at an X wins, so an end point shared by joined objects appears once.
                    if (!list.ContainsKey(p.X)) list.Add(p.X, p.Y);
                }
            // Fewer than two distinct X values leaves the current points in place.
            if (list.Count < 2) return;
            SetPoints(list.Select(p => (p.Key, p.Value)).ToList());
        }

        public override IList<KeyPoint> GetKeyPoints()
        {
            // Every point becomes a straight Line segment with K 0 and resolution 1; the first is
            // marked Start.
            return points.Select(p => new KeyPoint(p.ID == 0 ? Enum_KeyPoint.Start : Enum_KeyPoint.Free, p.X, p.Y, 0, Enum_LineType.Line, 1)).ToList();
        }
        public override void GetDimension(out double x0, out double x1, out double y0, out double y1)
        {
            x0 = points.Min(p => p.X); x1 = points.Max(p => p.X);
            y0 = points.Min(p => p.Y); y1 = points.Max(p => p.Y);
        }
        public override TECAMDataSet Create() { return new MidParams(); }
        public override ILadExTree GetTree()
        {
            var tree = (LadExTree)base.GetTree();
            tree.Children.Add(new LadExTree("TypeName", nameof(MidParams)));
            // The point count varies, so the points are a list rather than fixed-length children.
            var list = new LadExTree("Points", null) { IsConstLength = false };
            foreach (var p in points) list.Children.Add(LadExHelper.CellTree("Point", new[] { "X", "Y" }, new object[] { p.X, p.Y }));
            tree.Children.Add(list);
            return tree;
        }
        public override void Load(ILadExTree tree)
        {
            base.Load(tree);
            for (int i = 0; i < tree.Count; i++)
            {
                var list = tree[i];
                // Only a Points list with at least two rows replaces the points.
                if (list?.Name != "Points" || list.Count < 2) continue;
                var xys = new List<(double, double)>();
                // Each row's X and Y cells, defaulting to 0.0, are handed to the callback, which
                // reads them in that same order.
                for (int j = 0; j < list.Count; j++)
                    LadExHelper.LoadCells(list[j], new[] { "X", "Y" }, new object[] { 0.0, 0.0 }, br => xys.Add((br.ReadDouble(), br.ReadDouble())));
                SetPoints(xys);
            }
        }

        public override void Load(TECAMDataSet _that)
        {
            base.Load(_that);
            if (!(_that is MidParams)) return;
            SetPoints(((MidParams)_that).points.Select(p => (p.X, p.Y)).ToList());
        }
        protected void SetPoints(IList<(double X, double Y)> list)
        {
            points.Clear();
            // Each initializer assignment also calls CurveUpdate through the point's setters; the
            // call after renumbering brings the curve up to date with the final list.
            foreach (var p in list) points.Add(new MidParamsPoint(this) { X = p.X, Y = p.Y });
            Renumber();
            CurveUpdate();
        }
        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);
            // Layout: the point count, then the X and Y of each point as doubles;
            // Load(BinaryReader) reads them in the same order.
            bw.Write(points.Count);
            foreach (var p in points) { bw.Write(p.X); bw.Write(p.Y); }
        }
        public override void Load(BinaryReader br)
        {
            base.Load(br);
            int n = br.ReadInt32();
            var list = new List<(double, double)>();
            for (int i = 0; i < n; i++) list.Add((br.ReadDouble(), br.ReadDouble()));
            SetPoints(list);
        }
        public unsafe override int WritePara_KeyPoint(byte[] data, IList<KeyPoint> kps)
        {
            // Uses the same offset 28 as the parameter read below, written before the base call
            // fills in the rest.
            fixed (byte* pd = &data[0]) { *(float*)(pd + 28) = (float)yrmov; }
            return base.WritePara_KeyPoint(data, kps);
        }
        public unsafe override TECAMDataSet ReadPara_KeyPoint_AfterDataProcessed(byte[] data, int bytecount)
        {
            base.ReadPara_KeyPoint_AfterDataProcessed(data, bytecount);
            // Offset 28 is read only when the block is at least ParaHeadSize bytes long; otherwise
            // YRMov keeps its value.
            if (bytecount >= ParaHeadSize) fixed (byte* pd = &data[0]) { YRMov = *(float*)(pd + 28); }
            return this;
        }
        /// <summary>The data block holds the points, as many as this table has.</summary>
        public override int GetReadDataSize_KeyPoint() { return points.Count * KeyPointSize; }
        public override TECAMDataSet ReadData_KeyPoint_AfterDataProcessed(byte[] data, int bytecount)
        {
            // A block that yields fewer than two points leaves the list unchanged; otherwise only
            // X and Y are kept from the key points read.
            var kps = ReadKeyPoints(data, bytecount);
            // The points are views' items, so they change on the main window's dispatcher.
            if (kps.Count >= 2) Common.App.MW.DispatcherInvoke(() => SetPoints(kps.Select(k => (k.X, k.Y)).ToList()));
            return this;
        }
    }

    /// <summary>
    /// One point of a MidParams list. X and Y changes notify bindings and ask the owner to redraw
    /// the curve, while ID changes only notify.
    /// </summary>
    public class MidParamsPoint : INotifyPropertyChanged
    {
        private readonly MidParams parent;
        private int id;
        private double x, y;

        public MidParamsPoint(MidParams _parent) { parent = _parent; }

        public int ID { get { return id; } set { id = value; IvProp(nameof(ID)); } }
        public double X { get { return x; } set { x = value; IvProp(nameof(X)); parent?.CurveUpdate(); } }
        public double Y { get { return y; } set { y = value; IvProp(nameof(Y)); parent?.CurveUpdate(); } }

        public event PropertyChangedEventHandler PropertyChanged;
        private void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
