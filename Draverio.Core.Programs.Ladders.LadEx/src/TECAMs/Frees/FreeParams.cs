/*
 * Keeps the free cam's key points in an observable list whose order is the curve's order, with
 * each ID reset to its list position after every change. Editing calls insert midpoints or remove
 * inner points, then renumber and redraw the curve. Every loading path (tree, another data set,
 * binary stream, device data block) rebuilds the list the same way as the constructor: it creates
 * points with IsFreeEdit set, renumbers them, clears IsFreeEdit and updates the curve.
 * GetKeyPoints turns the list into the KeyPoint form that the bounds, the tree and the parameter
 * code use.
 */
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees
{
    /// <summary>
    /// Free cam: the key points are edited one by one. It always keeps a first and a last point.
    /// </summary>
    public class FreeParams : TECAMDataSet
    {
        /// <summary>
        /// Holds one wrapper per Enum_LineType value, and loaders look line types up here by value.
        /// An unknown value gives null, which the saving code writes back as Line.
        /// </summary>
        public static readonly List<LineType> _G_LineType
            = Enum.GetValues(typeof(Enum_LineType)).Cast<Enum_LineType>().Select(e => new LineType(e)).ToList();

        private ObservableCollection<FreeParamsKeyPoint> keypoints = new ObservableCollection<FreeParamsKeyPoint>();

        public FreeParams()
        {
            var kp0 = new FreeParamsKeyPoint(this);
            var kp1 = new FreeParamsKeyPoint(this) { IsFreeEdit = true };
            keypoints.Add(kp0);
            keypoints.Add(kp1);
            Renumber();
            // The end point is added and numbered as ID 1 before it gets X and Y of 1000, so it
            // already has its place in the list when those values are set.
            kp1.X = 1000; kp1.Y = 1000;
            kp1.IsFreeEdit = false;
        }

        public override Enum_TECAMDataSet E { get { return Enum_TECAMDataSet.Free; } }
        public IList<FreeParamsKeyPoint> KeyPoints { get { return keypoints; } }

        private void Renumber()
        {
            // IDs double as list indexes for AddLeft, AddRight, Remove and the Start marker, so
            // every change to the list must be followed by this.
            for (int i = 0; i < keypoints.Count; i++) keypoints[i].ID = i;
        }
        /// <summary>A new point halfway between kp and the point before it.</summary>
        public void AddLeft(FreeParamsKeyPoint kp)
        {
            if (kp?.Prev == null) return;
            // Inserting at kp's own index puts the new point just before kp; the first point has
            // no Prev, so nothing happens for it.
            Insert(kp.ID, kp.Prev, kp);
        }
        /// <summary>A new point halfway between kp and the point after it.</summary>
        public void AddRight(FreeParamsKeyPoint kp)
        {
            if (kp?.Next == null) return;
            Insert(kp.ID + 1, kp, kp.Next);
        }
        private void Insert(int index, FreeParamsKeyPoint a, FreeParamsKeyPoint b)
        {
            var kp = new FreeParamsKeyPoint(this) { IsFreeEdit = true };
            // Takes the midpoint of X and of the computed Y (CalcY, not the stored Y): between X
            // 0, CalcY 0 and X 1000, CalcY 400 the new point gets X 500, Y 200.
            kp.X = (a.X + b.X) / 2;
            kp.Y = (a.CalcY + b.CalcY) / 2;
            kp.IsFreeEdit = false;
            keypoints.Insert(index, kp);
            Renumber();
            CurveUpdate();
        }
        /// <summary>The first and the last point stay.</summary>
        public void Remove(FreeParamsKeyPoint kp)
        {
            // ID 0 is the first point and ID + 1 >= Count is the last; refusing both means this
            // method never leaves fewer than two points.
            if (kp == null || kp.ID == 0 || kp.ID + 1 >= keypoints.Count) return;
            keypoints.Remove(kp);
            Renumber();
            CurveUpdate();
        }

        public override IList<KeyPoint> GetKeyPoints()
        {
            var kps = new List<KeyPoint>();
            foreach (var fkp in keypoints)
            {
                // The first point is marked Start and the rest Free; a missing line type counts as
                // Line, and the resolution is raised to at least 1.
                var kp = new KeyPoint(fkp.ID == 0 ? Enum_KeyPoint.Start : Enum_KeyPoint.Free, fkp.X, fkp.CalcY, fkp.CalcK,
                    fkp.LineType?.E ?? Enum_LineType.Line, Math.Max(1, fkp.CalcResolution));
                // Cubic and sine segments are built from the previous point and this one, so the
                // first point never gets them.
                var prev = kps.LastOrDefault();
                if (prev != null && kp.LineType == Enum_LineType.Polygen3) kp.Poly3 = new Polygon3Params(prev, kp);
                if (prev != null && kp.LineType == Enum_LineType.Sin) kp.Sin = new SinParams(prev, kp);
                kps.Add(kp);
            }
            return kps;
        }
        public override void GetDimension(out double x0, out double x1, out double y0, out double y1)
        {
            // The bounds use the computed Y values taken from GetKeyPoints, not the stored Y.
            var kps = GetKeyPoints();
            x0 = kps.Min(k => k.X); x1 = kps.Max(k => k.X);
            y0 = kps.Min(k => k.Y); y1 = kps.Max(k => k.Y);
        }
        public override TECAMDataSet Create() { return new FreeParams(); }
        public override ILadExTree GetTree()
        {
            var tree = (LadExTree)base.GetTree();
            tree.Children.Add(new LadExTree("TypeName", nameof(FreeParams)));
            // The point count varies, so the points are a list rather than fixed-length children.
            var list = new LadExTree("KeyPoints", null) { IsConstLength = false };
            // Each point becomes one row of five cells in KeyPointNames order; the stored Y and K
            // are written rather than the computed ones, and a null line type is written as Line.
            foreach (var kp in keypoints)
                list.Children.Add(LadExHelper.CellTree("KeyPoint", KeyPointNames, new object[] { kp.X, kp.Y, kp.K, kp.Resolution, (int)(kp.LineType?.E ?? Enum_LineType.Line) }));
            tree.Children.Add(list);
            return tree;
        }
        private static readonly string[] KeyPointNames = { "X", "Y", "K", "Resolution", "LineType" };
        public override void Load(ILadExTree tree)
        {
            base.Load(tree);
            for (int i = 0; i < tree.Count; i++)
            {
                var list = tree[i];
                // Only a KeyPoints list with at least two rows replaces the points; anything
                // shorter leaves the current points untouched.
                if (list?.Name != "KeyPoints" || list.Count < 2) continue;
                keypoints.Clear();
                for (int j = 0; j < list.Count; j++)
                {
                    var kp = new FreeParamsKeyPoint(this) { IsFreeEdit = true };
                    for (int c = 0; c < list[j].Count; c++)
                    {
                        var cell = list[j][c];
                        // Cells are matched by name, so their order does not matter; a missing or
                        // null cell leaves that field at the new point's default.
                        if (cell?.Data == null) continue;
                        switch (cell.Name)
                        {
                            case "X": kp.X = Convert.ToDouble(cell.Data); break;
                            case "Y": kp.Y = Convert.ToDouble(cell.Data); break;
                            case "K": kp.K = Convert.ToDouble(cell.Data); break;
                            case "Resolution": kp.Resolution = Convert.ToInt32(cell.Data); break;
                            // A line type number with no matching wrapper leaves LineType null.
                            case "LineType": kp.LineType = _G_LineType.FirstOrDefault(l => (int)l.E == Convert.ToInt32(cell.Data)); break;
                        }
                    }
                    keypoints.Add(kp);
                }
                Renumber();
                foreach (var kp in keypoints) kp.IsFreeEdit = false;
                CurveUpdate();
            }
        }

        public override void Load(TECAMDataSet _that)
        {
            base.Load(_that);
            if (!(_that is FreeParams)) return;
            var that = (FreeParams)_that;
            keypoints.Clear();
            // Fresh points owned by this set take the other set's values; the LineType wrappers
            // are shared, but the points are not.
            foreach (var t in that.keypoints)
                keypoints.Add(new FreeParamsKeyPoint(this) { IsFreeEdit = true, X = t.X, Y = t.Y, K = t.K, Resolution = t.Resolution, LineType = t.LineType });
            Renumber();
            foreach (var kp in keypoints) kp.IsFreeEdit = false;
            CurveUpdate();
        }
        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);
            // Layout: the point count, then for each point X, Y and K as doubles and Resolution
            // and the line type as 32-bit integers; Load(BinaryReader) reads them in the same
            // order.
            bw.Write(keypoints.Count);
            foreach (var kp in keypoints)
            {
                bw.Write(kp.X); bw.Write(kp.Y); bw.Write(kp.K); bw.Write(kp.Resolution); bw.Write((int)(kp.LineType?.E ?? Enum_LineType.Line));
            }
        }
        public override void Load(BinaryReader br)
        {
            base.Load(br);
            keypoints.Clear();
            int n = br.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var kp = new FreeParamsKeyPoint(this) { IsFreeEdit = true };
                kp.X = br.ReadDouble(); kp.Y = br.ReadDouble(); kp.K = br.ReadDouble(); kp.Resolution = br.ReadInt32();
                // The line type is read as an integer and mapped to its wrapper; a value with no
                // wrapper leaves LineType null.
                var e = (Enum_LineType)br.ReadInt32();
                kp.LineType = _G_LineType.FirstOrDefault(l => l.E == e);
                keypoints.Add(kp);
            }
            Renumber();
            foreach (var kp in keypoints) kp.IsFreeEdit = false;
            CurveUpdate();
        }
        /// <summary>The parameter block with this table's key points; Y mov at 28.</summary>
        public unsafe override int WritePara_KeyPoint(byte[] data, IList<KeyPoint> kps)
        {
            // Writes yrmov as a float into bytes 28 to 31 before the base call fills in the
            // key-point parameters. The array must hold at least 32 bytes, and an empty array
            // throws at &data[0].
            fixed (byte* pd = &data[0]) { *(float*)(pd + 28) = (float)yrmov; }
            return base.WritePara_KeyPoint(data, kps);
        }
        public unsafe override TECAMDataSet ReadPara_KeyPoint_AfterDataProcessed(byte[] data, int bytecount)
        {
            base.ReadPara_KeyPoint_AfterDataProcessed(data, bytecount);
            // The base reads its part first; YRMov is then taken from offset 28 and set through
            // its property.
            fixed (byte* pd = &data[0]) { YRMov = *(float*)(pd + 28); }
            return this;
        }
        /// <summary>The data block holds the key points, as many as this table has.</summary>
        public override int GetReadDataSize_KeyPoint() { return keypoints.Count * KeyPointSize; }
        public override TECAMDataSet ReadData_KeyPoint_AfterDataProcessed(byte[] data, int bytecount)
        {
            var kps = ReadKeyPoints(data, bytecount);
            // A block that yields fewer than two points is ignored, so a first and a last point
            // are kept.
            if (kps.Count < 2) return this;
            // The points are views' items, so they change on the main window's dispatcher.
            Common.App.MW.DispatcherInvoke(() =>
            {
                keypoints.Clear();
                foreach (var t in kps)
                    keypoints.Add(new FreeParamsKeyPoint(this) { IsFreeEdit = true, X = t.X, Y = t.Y, K = t.K, Resolution = t.Resolution, LineType = _G_LineType.FirstOrDefault(l => l.E == t.LineType) });
                Renumber();
                foreach (var kp in keypoints) kp.IsFreeEdit = false;
                CurveUpdate();
            });
            return this;
        }
    }
}
