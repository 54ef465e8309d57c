using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Compile;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Ladders.LadExs.EPIDs;
using Draverio.Core.Programs.Ladders.LadExs.HSCSs;
using Draverio.Core.Programs.Ladders.LadExs.POLYLINEs;
using Enum_LineType = Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves.Enum_LineType;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Follows;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees;
using Draverio.Core.Programs.Ladders.LadExs.ZRNRs;
using Draverio.Files.SR3;
using Xunit;

namespace Draverio.Tests.LadEx
{
    public class LadExTests
    {
        private static byte[] SaveBinary(ILadEx ex)
        {
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms)) ex.Save(bw);
                return ms.ToArray();
            }
        }

        private static void LoadBinary(ILadEx ex, byte[] data)
        {
            using (var br = new BinaryReader(new MemoryStream(data))) ex.Load(br);
        }

        [Fact]
        public void ModelsKeepTheirValuesThroughSaveAndLoad()
        {
            // A cam table (free curve), through the binary stream, which names its mode, and through its XML node.
            var free = new FreeParams { XRMov = 20, YRPls = 4000, CurveType = Enum_LineType.Sin, Order = 2 };
            free.AddRight(free.KeyPoints[0]);
            free.KeyPoints[1].Y = 300;
            foreach (Func<FreeParams, FreeParams> roundtrip in new Func<FreeParams, FreeParams>[] {
                f => (FreeParams)TECAMDataSet.Create(new BinaryReader(new MemoryStream(SaveBinary(f)))),
                f => { var xe = new XElement("Ex"); f.Save(xe); var g = new FreeParams(); g.Load(xe); return g; } })
            {
                var copy = roundtrip(free);
                Assert.Equal((20.0, 2), (copy.XRMov, copy.Order));
                Assert.Equal(4000, copy.YRPls);
                Assert.Equal(Enum_LineType.Sin, copy.CurveType);
                Assert.Equal(free.KeyPoints.Select(k => (k.ID, k.X, k.Y)), copy.KeyPoints.Select(k => (k.ID, k.X, k.Y)));
            }

            // PID loops.
            var epid = new EPID(null);
            var loop = new EPIDItem(epid) { LoopIndex = 3, Name = "Loop 3", TS = 250, KB = 1.5f, TD = 0.25f, NSP = 7 };
            loop.Direct = loop.DirectionList[1];
            loop.PIDMode = loop.PIDModeList[2];
            epid.Items.Add(loop);
            var epid2 = new EPID(null);
            LoadBinary(epid2, SaveBinary(epid));
            var back = Assert.Single(epid2.Items);
            Assert.Equal((3, "Loop 3", 250, 1.5f, 0.25f, 7), (back.LoopIndex, back.Name, back.TS, back.KB, back.TD, back.NSP));
            Assert.Equal(Enum_EPIDDirection.Positive, back.Direct.E);
            Assert.Equal(Enum_EPIDMode.Suitilize, back.PIDMode.E);

            // Polyline segments.
            var poly = new LadPolyline(null) { ReflectMode = Enum_ReflictMode.Reflict };
            poly.Items.Add(new LadPolylineItem { LineType = Draverio.Core.Programs.Ladders.LadExs.POLYLINEs.Enum_LineType.CircleArch, X = 10.5, Y = -3, Radius = 7 });
            poly.Items[0].ArchDirection = poly.Items[0].ArchDirectionList[1];
            var poly2 = new LadPolyline(null);
            LoadBinary(poly2, SaveBinary(poly));
            var seg = Assert.Single(poly2.Items);
            Assert.Equal((Enum_ReflictMode.Reflict, 10.5, -3.0, 7.0, Enum_ArchDirection.Clockwise), (poly2.ReflectMode, seg.X, seg.Y, seg.Radius, seg.ArchDirection.E));

            // Homing settings.
            var zrnr = new ZRNR(null) { BackVelocity = 5000, UseZeroSignal = true };
            zrnr.Direction = zrnr.DirectionList[1];
            var zrnr2 = new ZRNR(null);
            LoadBinary(zrnr2, SaveBinary(zrnr));
            Assert.Equal((5000, true, Enum_ZRNRDirection.Negative), (zrnr2.BackVelocity, zrnr2.UseZeroSignal, zrnr2.Direction.E));
        }

        /// <summary>
        /// The tree an .sr3 file keeps of each instruction (SR3ProjectSaver.Build from GetTree,
        /// SR3ProjectLoader's Ex.Load of the tree read back; a TECAM data set's below).
        /// ECAM's points are WPF objects (their brushes), so ECAM is checked by following the code.
        /// </summary>
        [Fact]
        public void ModelsKeepTheirValuesThroughTheirTree()
        {
            var epid = new EPID(null);
            var loop = new EPIDItem(epid) { LoopIndex = 3, Name = "Loop 3", TS = 250, KB = 1.5f, NSP = 7 };
            loop.PIDMode = loop.PIDModeList[2];
            epid.Items.Add(loop);
            var epid2 = new EPID(null);
            epid2.Load(epid.GetTree());
            var back = Assert.Single(epid2.Items);
            Assert.Equal((3, "Loop 3", 250, 1.5f, 7, Enum_EPIDMode.Suitilize), (back.LoopIndex, back.Name, back.TS, back.KB, back.NSP, back.PIDMode.E));

            var zrnr = new ZRNR(null) { BackVelocity = 5000, UseZeroSignal = true };
            zrnr.Direction = zrnr.DirectionList[1];
            var zrnr2 = new ZRNR(null);
            zrnr2.Load(zrnr.GetTree());
            Assert.Equal((5000, true, Enum_ZRNRDirection.Negative), (zrnr2.BackVelocity, zrnr2.UseZeroSignal, zrnr2.Direction.E));

            var poly = new LadPolyline(null) { ReflectMode = Enum_ReflictMode.Reflict };
            poly.Items.Add(new LadPolylineItem { X = 10.5, Y = -3, Radius = 7 });
            poly.Items[0].ArchDirection = poly.Items[0].ArchDirectionList[1];
            var poly2 = new LadPolyline(null);
            poly2.Load(poly.GetTree());
            var seg = Assert.Single(poly2.Items);
            Assert.Equal((Enum_ReflictMode.Reflict, 10.5, -3.0, 7.0, Enum_ArchDirection.Clockwise), (poly2.ReflectMode, seg.X, seg.Y, seg.Radius, seg.ArchDirection.E));
        }

        /// <summary>
        /// Instructions through an .sr3 file as the project saver and loader take them: the schema
        /// tables from SR3ProjectSaver.SavePreview of each unit's Ex in program order (an
        /// unconfigured EPID first, an HSCS before one with more items), the object Build fills,
        /// SR3FileObject's Save and Load, then SR3ProjectLoader's Ex step for the unit's type.
        /// </summary>
        [Fact]
        public void InstructionsComeBackFromAnSR3File()
        {
            var free = new FreeParams { YRPls = 4000, Order = 2 };
            free.AddRight(free.KeyPoints[0]);
            free.KeyPoints[1].Y = 300;
            var epid = new EPID(null);
            epid.Items.Add(new EPIDItem(epid) { LoopIndex = 3, Name = "Loop 3", TS = 250 });
            HSCS Hscs(int count) { var h = new HSCS(null); while (h.Items.Count < count) h.Items.Add(new HSCSItem(h)); return h; }
            var hscs = Hscs(2);
            var saver = new SR3ProjectSaver();
            // The overloads for an Ex (others name WPF types, whose assemblies the tests can't load;
            // an STL or FBD unit's read its unit type, whose type list loads WPF).
            MethodInfo Saver(string name, int count) => typeof(SR3ProjectSaver).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).First(m =>
            {
                try { return m.Name == name && m.GetParameters().Length == count && m.GetParameters().Last().ParameterType == typeof(ILadEx); }
                catch (FileNotFoundException) { return false; }
            });
            MethodInfo preview = Saver("SavePreview", 1), build = Saver("Build", 2);
            foreach (ILadEx ex in new ILadEx[] { new EPID(null), epid, free, Hscs(1), hscs }) preview.Invoke(saver, new object[] { ex });
            SR3FileObject SaveAndLoad(ILadEx saved)
            {
                var obj = new SR3FileObject();
                build.Invoke(saver, new object[] { obj, saved });
                var ms = new MemoryStream();
                using (var bw = new BinaryWriter(ms, Encoding.UTF8, true)) obj.Save(bw, null, saver.WordDict, saver.ScheDict);
                ms.Position = 0;
                return SR3FileObject.Load(new BinaryReader(ms), null, null, string.Empty, saver.WordDict, saver.ScheDict, null);
            }
            ILadEx LoadEx(ILadEx saved, Enum_ILadUnitType unittype, ILadEx unitex) =>
                (ILadEx)typeof(SR3ProjectLoader).GetMethod("LoadEx", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { unittype, unitex, SaveAndLoad(saved) });

            // A TECAM data set unit, made with an empty data set, gets the table of the mode saved.
            var table = Assert.IsType<FreeParams>(LoadEx(free, Enum_ILadUnitType.TECAM_DATASET, new TECAMDataSetEmpty()));
            Assert.Equal((4000, 2), (table.YRPls, table.Order));
            Assert.Equal(free.KeyPoints.Select(k => (k.X, k.Y)), table.KeyPoints.Select(k => (k.X, k.Y)));
            // Other units keep their own Ex, which takes the tree: the loops of an EPID saved after
            // one with none. (A TECAM instruction's Ex builds its items from App.MC.)
            var epid2 = new EPID(null);
            Assert.Same(epid2, LoadEx(epid, Enum_ILadUnitType.EPID, epid2));
            var loop = Assert.Single(epid2.Items);
            Assert.Equal((3, "Loop 3", 250), (loop.LoopIndex, loop.Name, loop.TS));
            // Every item of an HSCS saved after one with fewer, in the list node HSCS.Load reads.
            // (An HSCS item loads its operands, 030 LadVals, through App.MC, so the tree is checked.)
            var items = Assert.Single(SR3LadExTreeBack.Load(SaveAndLoad(hscs)).Children);
            Assert.Equal(("Items", 2), (items.Name, items.Count));
        }

        /// <summary>
        /// The LadEx dialog's Read (044 MainCore.LadExDialog_Read hands the comm runner the
        /// dialog's copy, a clone whose parent is the unit): the parameter block goes into that copy,
        /// which the dialog shows and its Yes keeps; the unit's table stays as it was.
        /// </summary>
        [Fact]
        public void TECAMReadFillsTheDialogsCopy()
        {
            var unit = new LadUnit((LadNet)RuntimeHelpers.GetUninitializedObject(typeof(LadNet)), null);
            var live = new FreeParams();
            unit.Ex = live;
            var copy = (FreeParams)live.Clone(unit);
            var read = copy.GetReads().First();
            var sent = new FreeParams { XRPls = 2000, YRPls = 3000 };
            var block = new byte[TECAMDataSet.ParaHeadSize + sent.GetKeyPoints().Count * TECAMDataSet.KeyPointSize];
            sent.WritePara_KeyPoint(block, sent.GetKeyPoints());
            TECAMDataSet.SwapWordBytes(block, block.Length);
            Array.Copy(block, read.Data, read.Data.Length);
            read.Read();
            Assert.Equal((2000, 3000), (copy.XRPls, copy.YRPls));
            Assert.Equal((10000, 10000), (live.XRPls, live.YRPls));
        }

        [Fact]
        public void EPIDReadTakesBackTheBlockEPIDWriteSends()
        {
            var loop = new EPIDItem(new EPID(null)) { TS = 500, KB = 2.5f, TI = 12f, V0 = -3f, CalcVolume = 42, SelfSt = 9, SeOutAdj = 0.125f };
            loop.Direct = loop.DirectionList[1];
            loop.CtrlMode = loop.CtrlModeList[2];
            loop.CalcMode = loop.CalcModeList[1];

            var other = new EPIDItem(new EPID(null));
            var read = new EPIDRead(other);
            Array.Copy(new EPIDWrite(loop).Data, read.Data, read.Data.Length);
            read.Read();

            Assert.Equal((500, 2.5f, 12f, -3f, 42, 9, 0.125f), (other.TS, other.KB, other.TI, other.V0, other.CalcVolume, other.SelfSt, other.SeOutAdj));
            Assert.Equal((Enum_EPIDDirection.Positive, Enum_EPIDControlMode.P, Enum_EPIDCalcMode.IncreasePID), (other.Direct.E, other.CtrlMode.E, other.CalcMode.E));
        }

        /// <summary>
        /// The initializing sub-program (EPID.GetCreates) of two loops left at one argument start,
        /// whose registers, the hex configuration word among them, are then the same.
        /// </summary>
        [Fact]
        public void EPIDInitializeTakesLoopsSharingTheirRegisters()
        {
            var epid = new EPID(null);
            epid.Items.Add(new EPIDItem(epid) { LoopIndex = 0 });
            epid.Items.Add(new EPIDItem(epid) { LoopIndex = 1 });
            var create = Assert.IsType<EPIDSubCreate>(Assert.Single(epid.GetCreates()));
            Assert.True(Assert.Single(create.ValueHexs).Value);
            Assert.Equal(2, create.ValueComments[Assert.Single(create.ValueHexs).Key].Count());
        }

        [Fact]
        public void FollowCurveRunsTheStrokeAndComesBackToZero()
        {
            var follow = new FollowParams();
            var kps = follow.GetKeyPoints();

            Assert.Equal(new[] {
                Enum_KeyPoint.Start, Enum_KeyPoint.Follow_InitialWait, Enum_KeyPoint.Follow_Accelerate, Enum_KeyPoint.Follow_Synchorous,
                Enum_KeyPoint.Follow_Decelerate, Enum_KeyPoint.Follow_PositiveToNegative, Enum_KeyPoint.Follow_Return, Enum_KeyPoint.Follow_Return,
                Enum_KeyPoint.Follow_NegativeToPositive }, kps.Select(k => k.E));
            // X only grows, the synchronous part runs at the line ratio, and the stroke ends where it began.
            Assert.True(kps.Zip(kps.Skip(1), (a, b) => b.X >= a.X).All(x => x));
            Assert.Equal(follow.XYRate, kps[3].K);
            Assert.Equal(follow.Xmm2pls(follow.XTotalLen), kps.Last().X);
            Assert.Equal(0, kps.Last().Y);
            // Each drawn segment ends on its key point.
            var mids = follow.GetMidPoints(kps[1], kps[2]);
            Assert.Equal((kps[2].X, kps[2].Y), (mids.Last().X, mids.Last().Y));
        }

        [Fact]
        public void FreeTableKeepsItsEndsAndInsertsHalfway()
        {
            var free = new FreeParams();
            free.AddLeft(free.KeyPoints[0]);
            free.Remove(free.KeyPoints[0]);
            free.Remove(free.KeyPoints[1]);
            Assert.Equal(2, free.KeyPoints.Count);

            free.AddRight(free.KeyPoints[0]);
            Assert.Equal(new[] { 0, 1, 2 }, free.KeyPoints.Select(k => k.ID));
            Assert.Equal(500, free.KeyPoints[1].X);
            free.Remove(free.KeyPoints[1]);
            Assert.Equal(new[] { 0.0, 1000.0 }, free.KeyPoints.Select(k => k.X));
        }

        [Fact]
        public void ParameterBlockComesBackFromThePlcsWordOrder()
        {
            var sent = new FreeParams { XRMov = 12.5, XRPls = 2000, YRPls = 3000, XPower = 2, Unit = 1 };
            var data = new byte[TECAMDataSet.ParaHeadSize + sent.GetKeyPoints().Count * TECAMDataSet.KeyPointSize];
            Assert.Equal(data.Length, sent.WritePara_KeyPoint(data, sent.GetKeyPoints()));
            TECAMDataSet.SwapWordBytes(data, data.Length);

            var got = TECAMDataSet.Create(Enum_TECAMDataSet.Free);
            got.ReadPara_KeyPoint(data, data.Length);
            Assert.IsType<FreeParams>(got);
            Assert.Equal((12.5, 2000, 3000, 2.0, 1), (got.XRMov, got.XRPls, got.YRPls, got.XPower, got.Unit));
        }
    }
}
