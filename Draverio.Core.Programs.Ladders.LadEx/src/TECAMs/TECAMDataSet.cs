using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Datas;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Flys;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Follows;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    /// <summary>
    /// The cam table of a TECAM: the axis settings shared by every mode (X/Y movement and pulses
    /// per revolution, powers, unit, curve type and resolution) and the key points each mode
    /// derives from its own parameters. Parameter block layout on the PLC (4 bytes a field):
    /// index, key point count, X power, Y power, unit, X mov, X pls, Y mov (written by the mode),
    /// Y pls, Y limited velocity, then the key points (X, Y, line type, K, resolution).
    /// </summary>
    public abstract class TECAMDataSet : ILadEx, ILadExReadable, INotifyPropertyChanged
    {
        public const int ParaHeadSize = 40;
        public const int KeyPointSize = 20;

        protected double xrmov = 10, yrmov = 10, xpower = 1, ypower = 1, ylimitedvelocity;
        protected int xrpls = 10000, yrpls = 10000, unit, paraaddr, dataaddr = 100, order;
        protected Enum_LineType curvetype = Enum_LineType.Line;
        protected int curveresolution = 512;

        /// <summary>
        /// Each mode's data set, created empty.
        /// </summary>
        public static TECAMDataSet Create(Enum_TECAMDataSet e)
        {
            switch (e)
            {
                case Enum_TECAMDataSet.Free: return new FreeParams();
                case Enum_TECAMDataSet.Fly: return new FlyParams();
                case Enum_TECAMDataSet.Follow: return new FollowParams();
                case Enum_TECAMDataSet.Middle: return new MidParams();
                default: return new TECAMDataSetEmpty();
            }
        }

        /// <summary>
        /// A data set as Save(BinaryWriter) wrote it, of the mode named at its start.
        /// </summary>
        public static TECAMDataSet Create(BinaryReader br)
        {
            long start = br.BaseStream.Position;
            var ret = Create((Enum_TECAMDataSet)br.ReadInt32());
            br.BaseStream.Position = start;
            ret.Load(br);
            return ret;
        }
        /// <summary>
        /// A data set as Save(CsvWriter) wrote it, of the mode its first row names.
        /// </summary>
        public static TECAMDataSet Create(CsvReader cr)
        {
            string[] ss = cr.ReadLine();
            var e = Enum_TECAMDataSet.Empty;
            if (ss != null && ss.Length >= 2) Enum.TryParse(ss[1], out e);
            var ret = Create(e);
            int totalline = ret.GetCsvTableLength();
            ret.LoadCsvContent(cr, ref totalline);
            ret.IvCurveUpdated();
            return ret;
        }
        /// <summary>
        /// A data set from a tree, of the mode its TypeName child names.
        /// </summary>
        public static TECAMDataSet Create(ILadExTree tree)
        {
            string typename = null;
            for (int i = 0; i < tree.Count; i++)
                if (tree[i]?.Name == "TypeName") typename = tree[i].Data as string;
            TECAMDataSet ret;
            switch (typename)
            {
                case nameof(FlyParams): ret = new FlyParams(); break;
                case nameof(FollowParams): ret = new FollowParams(); break;
                case nameof(FreeParams): ret = new FreeParams(); break;
                case nameof(MidParams): ret = new MidParams(); break;
                default: ret = new TECAMDataSetEmpty(); break;
            }
            ret.Load(tree);
            return ret;
        }
        /// <summary>
        /// A data set stored in the project file by SaveFile.
        /// </summary>
        public static TECAMDataSet CreateFromFileHeader(int lpheader)
        {
            if (lpheader <= 0) return new TECAMDataSetEmpty();
            var h = (TECAMAttributeHeader)FileFormat.GetHeader(lpheader, FileHeaderTypes.TECAMAttributeParams);
            string data = FileFormat.GetString(h.spData);
            if (string.IsNullOrEmpty(data)) return new TECAMDataSetEmpty();
            using (var br = new BinaryReader(new MemoryStream(Convert.FromBase64String(data)))) return Create(br);
        }

        public abstract Enum_TECAMDataSet E { get; }
        public abstract TECAMDataSet Create();
        public abstract IList<KeyPoint> GetKeyPoints();
        public abstract void GetDimension(out double x0, out double x1, out double y0, out double y1);

        #region Axis settings
        public double XRMov { get { return xrmov; } set { xrmov = value; IvProp(nameof(XRMov)); IvCurveUpdated(); } }
        public int XRPls { get { return xrpls; } set { xrpls = value; IvProp(nameof(XRPls)); IvCurveUpdated(); } }
        public double YRMov { get { return yrmov; } set { _SetYRMov(value); } }
        public int YRPls { get { return yrpls; } set { yrpls = value; IvProp(nameof(YRPls)); IvCurveUpdated(); } }
        public double XPower { get { return xpower; } set { xpower = value; IvProp(nameof(XPower)); IvCurveUpdated(); } }
        public double YPower { get { return ypower; } set { ypower = value; IvProp(nameof(YPower)); IvCurveUpdated(); } }
        public int Unit { get { return unit; } set { unit = value; IvProp(nameof(Unit)); } }
        public double YLimitedVelocity { get { return ylimitedvelocity; } set { ylimitedvelocity = value; IvProp(nameof(YLimitedVelocity)); } }
        public Enum_LineType CurveType { get { return curvetype; } set { curvetype = value; IvProp(nameof(CurveType)); IvCurveUpdated(); } }
        public int CurveResolution { get { return curveresolution; } set { curveresolution = value; IvProp(nameof(CurveResolution)); IvCurveUpdated(); } }
        /// <summary>D number of the parameter block and of the data block.</summary>
        public int ParaAddr { get { return paraaddr; } set { paraaddr = value; IvProp(nameof(ParaAddr)); } }
        public int DataAddr { get { return dataaddr; } set { dataaddr = value; IvProp(nameof(DataAddr)); } }
        /// <summary>The table's number among the project's TECAM tables; no two may share one.</summary>
        public int Order { get { return order; } set { order = value; IvProp(nameof(Order)); } }

        protected virtual void _SetYRMov(double value)
        {
            yrmov = value;
            IvProp(nameof(YRMov));
            IvCurveUpdated();
        }

        /// <summary>Y pulses per X pulse when both axes move the same distance.</summary>
        public double XYRate { get { return (yrpls / yrmov) / (xrpls / xrmov); } }
        public int Xmm2pls(double mm) { return (int)Math.Round(mm * xrpls / xrmov); }
        public int Ymm2pls(double mm) { return (int)Math.Round(mm * yrpls / yrmov); }
        #endregion

        #region Curve
        public event EventHandler CurveUpdated;
        public void IvCurveUpdated() { CurveUpdated?.Invoke(this, EventArgs.Empty); }
        public void CurveUpdate() { IvCurveUpdated(); }

        /// <summary>
        /// The points drawn between two key points: kp1.Resolution steps along kp1's line type
        /// (a cubic or sine segment uses the parameters set on kp1, a quadratic leaves kp0 with
        /// kp0.K), ending on kp1.
        /// </summary>
        public virtual IList<MidPoint> GetMidPoints(KeyPoint kp0, KeyPoint kp1)
        {
            var list = new List<MidPoint>();
            int n = Math.Max(1, kp1.Resolution);
            double dx = kp1.X - kp0.X;
            for (int i = 1; i <= n; i++)
            {
                double x = kp0.X + dx * i / n;
                double y;
                if (i == n || dx == 0)
                    y = kp1.Y;
                else if (kp1.LineType == Enum_LineType.Polygen3 && kp1.Poly3 != null)
                    y = ((kp1.Poly3.A3 * x + kp1.Poly3.A2) * x + kp1.Poly3.A1) * x + kp1.Poly3.A0;
                else if (kp1.LineType == Enum_LineType.Sin && kp1.Sin != null)
                    y = kp1.Sin.GetMove(x);
                else if (kp1.LineType == Enum_LineType.Polygen2)
                {
                    double t = x - kp0.X;
                    double a = (kp1.Y - kp0.Y - kp0.K * dx) / (dx * dx);
                    y = kp0.Y + kp0.K * t + a * t * t;
                }
                else
                    y = kp0.Y + (kp1.Y - kp0.Y) * (x - kp0.X) / dx;
                list.Add(new MidPoint(x, y));
            }
            return list;
        }
        #endregion

        #region Copy and storage
        public virtual void Load(TECAMDataSet that)
        {
            if (that == null) return;
            XRMov = that.XRMov; XRPls = that.XRPls; YRPls = that.YRPls;
            if (that.E == E) YRMov = that.YRMov;
            XPower = that.XPower; YPower = that.YPower; Unit = that.Unit;
            YLimitedVelocity = that.YLimitedVelocity;
            CurveType = that.CurveType; CurveResolution = that.CurveResolution;
            ParaAddr = that.ParaAddr; DataAddr = that.DataAddr; Order = that.Order;
        }

        /// <summary>
        /// The mode first, so that Create(BinaryReader) knows what to build, then the settings.
        /// </summary>
        public virtual void Save(BinaryWriter bw)
        {
            bw.Write((int)E);
            bw.Write(order);
            bw.Write(xrmov); bw.Write(xrpls); bw.Write(yrmov); bw.Write(yrpls);
            bw.Write(xpower); bw.Write(ypower); bw.Write(unit); bw.Write(ylimitedvelocity);
            bw.Write((int)curvetype); bw.Write(curveresolution); bw.Write(paraaddr); bw.Write(dataaddr);
        }
        public virtual void Load(BinaryReader br)
        {
            br.ReadInt32();
            order = br.ReadInt32();
            xrmov = br.ReadDouble(); xrpls = br.ReadInt32(); yrmov = br.ReadDouble(); yrpls = br.ReadInt32();
            xpower = br.ReadDouble(); ypower = br.ReadDouble(); unit = br.ReadInt32(); ylimitedvelocity = br.ReadDouble();
            curvetype = (Enum_LineType)br.ReadInt32(); curveresolution = br.ReadInt32(); paraaddr = br.ReadInt32(); dataaddr = br.ReadInt32();
            IvCurveUpdated();
        }

        /// <summary>Rows written after the mode row: one a base setting.</summary>
        public virtual int GetCsvTableLength() { return 8; }
        public virtual void Save(CsvWriter cw)
        {
            cw.WriteLine(nameof(E), E);
            cw.WriteLine(nameof(XRMov), xrmov);
            cw.WriteLine(nameof(XRPls), xrpls);
            cw.WriteLine(nameof(YRMov), yrmov);
            cw.WriteLine(nameof(YRPls), yrpls);
            cw.WriteLine(nameof(XPower), xpower);
            cw.WriteLine(nameof(YPower), ypower);
            cw.WriteLine(nameof(CurveType), (int)curvetype);
            cw.WriteLine(nameof(CurveResolution), curveresolution);
        }
        /// <summary>
        /// The first row names the mode; a row of another mode leaves this data set as it is.
        /// </summary>
        public virtual void Load(CsvReader cr)
        {
            string[] ss = cr.ReadLine();
            if (ss == null || ss.Length < 2 || ss[1] != E.ToString()) return;
            int totalline = GetCsvTableLength();
            LoadCsvContent(cr, ref totalline);
            IvCurveUpdated();
        }
        protected virtual void LoadCsvContent(CsvReader cr, ref int totalline)
        {
            string[] ss;
            ss = cr.ReadLine(); if (ss.Length >= 2) double.TryParse(ss[1], out xrmov); totalline -= 1;
            ss = cr.ReadLine(); if (ss.Length >= 2) int.TryParse(ss[1], out xrpls); totalline -= 1;
            ss = cr.ReadLine(); if (ss.Length >= 2) double.TryParse(ss[1], out yrmov); totalline -= 1;
            ss = cr.ReadLine(); if (ss.Length >= 2) int.TryParse(ss[1], out yrpls); totalline -= 1;
            ss = cr.ReadLine(); if (ss.Length >= 2) double.TryParse(ss[1], out xpower); totalline -= 1;
            ss = cr.ReadLine(); if (ss.Length >= 2) double.TryParse(ss[1], out ypower); totalline -= 1;
            ss = cr.ReadLine(); if (ss.Length >= 2 && int.TryParse(ss[1], out int ct)) curvetype = (Enum_LineType)ct; totalline -= 1;
            ss = cr.ReadLine(); if (ss.Length >= 2) int.TryParse(ss[1], out curveresolution); totalline -= 1;
        }

        /// <summary>
        /// Named after the mode, so that an .sr3 file keeps one layout a mode (its schema goes by
        /// the name); an .sr3 file gives the floats back as doubles.
        /// </summary>
        public virtual ILadExTree GetTree()
        {
            var tree = new LadExTree(GetType().Name, null);
            tree.Children.Add(new LadExTree("XRMov", (float)xrmov));
            tree.Children.Add(new LadExTree("XRPls", xrpls));
            tree.Children.Add(new LadExTree("YRPls", yrpls));
            tree.Children.Add(new LadExTree("XPower", (float)xpower));
            tree.Children.Add(new LadExTree("YPower", (float)ypower));
            tree.Children.Add(new LadExTree("CurveType", (int)curvetype));
            tree.Children.Add(new LadExTree("CurveResolution", curveresolution));
            tree.Children.Add(new LadExTree("YRMov", (float)yrmov));
            tree.Children.Add(new LadExTree("Unit", unit));
            tree.Children.Add(new LadExTree("YLimitedVelocity", (float)ylimitedvelocity));
            tree.Children.Add(new LadExTree("ParaAddr", paraaddr));
            tree.Children.Add(new LadExTree("DataAddr", dataaddr));
            tree.Children.Add(new LadExTree("Order", order));
            return tree;
        }
        public virtual void Load(ILadExTree tree)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                var item = tree[i];
                if (item == null) continue;
                switch (item.Name)
                {
                    case "XRMov": XRMov = Convert.ToSingle(item.Data); break;
                    case "XRPls": XRPls = Convert.ToInt32(item.Data); break;
                    case "YRPls": YRPls = Convert.ToInt32(item.Data); break;
                    case "XPower": XPower = Convert.ToSingle(item.Data); break;
                    case "YPower": YPower = Convert.ToSingle(item.Data); break;
                    case "CurveType": CurveType = (Enum_LineType)Convert.ToInt32(item.Data); break;
                    case "CurveResolution": CurveResolution = Convert.ToInt32(item.Data); break;
                    case "YRMov": YRMov = Convert.ToSingle(item.Data); break;
                    case "Unit": Unit = Convert.ToInt32(item.Data); break;
                    case "YLimitedVelocity": YLimitedVelocity = Convert.ToSingle(item.Data); break;
                    case "ParaAddr": ParaAddr = Convert.ToInt32(item.Data); break;
                    case "DataAddr": DataAddr = Convert.ToInt32(item.Data); break;
                    case "Order": Order = Convert.ToInt32(item.Data); break;
                }
            }
        }
        #endregion

        #region PLC blocks
        /// <summary>
        /// Fills the parameter block: the head (all but the Y mov slot at 28, which each mode
        /// writes) and the key points after it. Returns the bytes written.
        /// </summary>
        public unsafe virtual int WritePara_KeyPoint(byte[] data, IList<KeyPoint> kps)
        {
            int size = ParaHeadSize + kps.Count * KeyPointSize;
            if (data.Length < size) return 0;
            fixed (byte* pd = &data[0])
            {
                *(int*)(pd + 0) = (int)E;
                *(int*)(pd + 4) = kps.Count;
                *(float*)(pd + 8) = (float)xpower;
                *(float*)(pd + 12) = (float)ypower;
                *(int*)(pd + 16) = unit;
                *(float*)(pd + 20) = (float)xrmov;
                *(int*)(pd + 24) = xrpls;
                *(int*)(pd + 32) = yrpls;
                *(float*)(pd + 36) = (float)ylimitedvelocity;
                for (int i = 0; i < kps.Count; i++)
                {
                    byte* p = pd + ParaHeadSize + i * KeyPointSize;
                    *(int*)(p + 0) = (int)Math.Round(kps[i].X);
                    *(int*)(p + 4) = (int)Math.Round(kps[i].Y);
                    *(int*)(p + 8) = (int)kps[i].LineType;
                    *(float*)(p + 12) = (float)kps[i].K;
                    *(int*)(p + 16) = kps[i].Resolution;
                }
            }
            return size;
        }
        public virtual int GetReadParaSize_KeyPoint() { return ParaHeadSize; }
        public virtual int GetReadDataSize_KeyPoint() { return 0; }

        /// <summary>
        /// The PLC sends each 32-bit value low word first, each word high byte first; these turn
        /// the block into host order before the mode reads it.
        /// </summary>
        public TECAMDataSet ReadPara_KeyPoint(byte[] data, int bytecount)
        {
            SwapWordBytes(data, bytecount);
            return ReadPara_KeyPoint_AfterDataProcessed(data, bytecount);
        }
        public TECAMDataSet ReadData_KeyPoint(byte[] data, int bytecount)
        {
            SwapWordBytes(data, bytecount);
            return ReadData_KeyPoint_AfterDataProcessed(data, bytecount);
        }
        public static void SwapWordBytes(byte[] data, int bytecount)
        {
            for (int i = 0; i + 1 < bytecount; i += 2)
            {
                byte b = data[i]; data[i] = data[i + 1]; data[i + 1] = b;
            }
        }
        public unsafe virtual TECAMDataSet ReadPara_KeyPoint_AfterDataProcessed(byte[] data, int bytecount)
        {
            if (bytecount < ParaHeadSize) return this;
            fixed (byte* pd = &data[0])
            {
                xpower = *(float*)(pd + 8);
                ypower = *(float*)(pd + 12);
                unit = *(int*)(pd + 16);
                xrmov = *(float*)(pd + 20);
                xrpls = *(int*)(pd + 24);
                yrpls = *(int*)(pd + 32);
                ylimitedvelocity = *(float*)(pd + 36);
            }
            IvProp(string.Empty);
            return this;
        }
        public virtual TECAMDataSet ReadData_KeyPoint_AfterDataProcessed(byte[] data, int bytecount) { return this; }
        /// <summary>
        /// The key points of a block laid out as WritePara_KeyPoint writes them, KeyPointSize each.
        /// </summary>
        protected unsafe IList<KeyPoint> ReadKeyPoints(byte[] data, int bytecount)
        {
            var kps = new List<KeyPoint>();
            if (bytecount < KeyPointSize) return kps;
            fixed (byte* pd = &data[0])
                for (int i = 0; i + KeyPointSize <= bytecount; i += KeyPointSize)
                    kps.Add(new KeyPoint(i == 0 ? Enum_KeyPoint.Start : Enum_KeyPoint.Free, *(int*)(pd + i), *(int*)(pd + i + 4), *(float*)(pd + i + 12),
                        (Enum_LineType)(*(int*)(pd + i + 8)), *(int*)(pd + i + 16)));
            return kps;
        }
        #endregion

        /// <summary>Reads the parameter block and the data block back into this table.</summary>
        public IEnumerable<ILadExRead> GetReads()
        {
            yield return new TECAMDataSetRead(Parent, Enum_TECAMDataSetRead.Para, this);
            yield return new TECAMDataSetRead(Parent, Enum_TECAMDataSetRead.Data, this);
        }

        #region ILadEx
        public ILadUnit Parent { get; set; }
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return false; } }
        public bool IsFileUsed { get { return true; } }
        public ILadEx Clone(ILadUnit parent)
        {
            var ret = Create();
            ret.Parent = parent;
            ret.Load(this);
            return ret;
        }
        public void Load(ILadEx that) { Load(that as TECAMDataSet); }
        public void Save(XElement xe) { xe.SetAttributeValue("Type", E); this.SaveBinary(xe); }
        public void Load(XElement xe) { if ((string)xe.Attribute("Type") == E.ToString()) this.LoadBinary(xe); }
        /// <summary>
        /// Stores the binary form in a TECAM attribute header; returns where it stands.
        /// </summary>
        public int SaveFile()
        {
            var lh = FileFormat.AllocHeader(FileHeaderTypes.TECAMAttributeParams);
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms)) Save(bw);
                FileFormat.AllocHeaderString(lh.Header, 0, Convert.ToBase64String(ms.ToArray()));
            }
            return lh.LPHeader;
        }
        /// <summary>Loads what SaveFile stored, when it is of this mode.</summary>
        public void LoadFile(int lpheader) { Load(CreateFromFileHeader(lpheader)); }
        public void Save(ICommProjectData data) { }
        public void Load(ICommProjectData data) { }
        public void Save(ILadUnit unit) { }
        public void Load(ILadUnit unit) { }
        public ILadExView CreateView() { return new TECAMDataSetView(); }
        public bool CanEdit(ILadExView view) { return view is TECAMDataSetView; }
        public ILadExError GetError() { return null; }
        public void ForEachLadVal(Action<ILadVal> action) { }
        public void NoticeDeviceChanged() { }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        public void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
