/*
 * Holds a polyline pulse table: a D-register start address, a location mode, a reflect mode and an
 * ordered list of segments. The binary form is the address, both modes, the count and then 14
 * doubles per segment; the XML form stores that binary in base64 through SaveBinary, CSV is a
 * count row then one row per segment, and the tree names every field. LadPolylineItem's ToCells,
 * FromCells and TreeNames define the single cell order that cloning, CSV, binary and tree loading
 * all go through; tree loading rebuilds the binary stream from named cells with
 * LadExHelper.LoadCells and reads it with the item's Load.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.POLYLINEs
{
    /// <summary>
    /// The segments of a polyline pulse output: straight lines and arcs (by two or three points or
    /// a centre), at relative or absolute positions, with their speeds and ramps. The program
    /// hands the PLC the table in the D registers from RefAddr.
    /// </summary>
    public class LadPolyline : ILadEx, INotifyPropertyChanged
    {
        /// <summary>
        /// Mode wrappers in Enum.GetValues order; the first one is the default mode of a new table.
        /// </summary>
        public static readonly List<LineLocationMode> G_Modes = Enum.GetValues(typeof(Enum_LineLocationMode)).Cast<Enum_LineLocationMode>().Select(e => new LineLocationMode(e)).ToList();
        /// <summary>
        /// Created by the first constructor that gets a non-null parent, then shared by every later
        /// LadPolyline.
        /// </summary>
        public static ILadValType ValType_RefAddr;

        private ILadUnit parent;
        private readonly ILadVal refaddr;
        private LineLocationMode mode = G_Modes.First();
        private Enum_ReflictMode reflectmode;
        private readonly ObservableCollection<LadPolylineItem> items = new ObservableCollection<LadPolylineItem>();

        public LadPolyline(ILadUnit _parent)
        {
            if (_parent != null && ValType_RefAddr == null)
                ValType_RefAddr = _parent.CreateValType(Enum_IValDataType.DWORD, "D0");
            parent = _parent;
            // Without a parent there is no address value; every member checks for null, so Save
            // writes an empty address, GetError reports nothing and ForEachLadVal calls nothing.
            refaddr = parent?.CreateVal(ValType_RefAddr);
            if (refaddr != null) refaddr.Text = "D0";
        }

        /// <summary>First D register of the table.</summary>
        public ILadVal RefAddr { get { return refaddr; } }
        public IList<LadPolylineItem> Items { get { return items; } }
        public IList<LineLocationMode> ModeList { get { return G_Modes; } }
        /// <summary>
        /// Null is ignored, so a mode code that FirstOrDefault cannot match leaves the current mode
        /// in place.
        /// </summary>
        public LineLocationMode Mode { get { return mode; } set { if (value == null) return; mode = value; IvProp(nameof(Mode)); } }
        public Enum_ReflictMode ReflectMode { get { return reflectmode; } set { reflectmode = value; IvProp(nameof(ReflectMode)); } }

        #region ILadEx
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return true; } }
        public bool IsPlsIdUsed { get { return true; } }
        public bool IsFileUsed { get { return false; } }
        public ILadUnit Parent { get { return parent; } set { parent = value; IvProp(nameof(Parent)); } }

        public ILadEx Clone(ILadUnit _parent)
        {
            var ret = new LadPolyline(_parent);
            ret.Load(this);
            return ret;
        }
        public void Load(ILadEx _that)
        {
            if (!(_that is LadPolyline that)) return;
            if (refaddr != null && that.refaddr != null) refaddr.Text = that.refaddr.Text;
            Mode = G_Modes.FirstOrDefault(m => m.E == that.Mode.E);
            ReflectMode = that.ReflectMode;
            items.Clear();
            // Each segment is cloned through its cells, so the copy shares no segment objects with
            // the source.
            foreach (var item in that.items) items.Add(item.Clone());
        }
        /// <summary>Layout: table address, mode, reflect mode, the segment count, then the segments.</summary>
        public void Save(BinaryWriter bw)
        {
            bw.WriteSizedString(refaddr?.Text ?? string.Empty);
            bw.Write((int)mode.E);
            bw.Write((int)reflectmode);
            bw.Write(items.Count);
            foreach (var item in items) item.Save(bw);
        }
        public void Load(BinaryReader br)
        {
            string addr = br.ReadSizedString();
            if (refaddr != null) refaddr.Text = addr;
            var e = (Enum_LineLocationMode)br.ReadInt32();
            Mode = G_Modes.FirstOrDefault(m => m.E == e);
            // The reflect mode is cast from the stored integer as it is, with no check against the
            // enum's values.
            ReflectMode = (Enum_ReflictMode)br.ReadInt32();
            items.Clear();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var item = new LadPolylineItem();
                item.Load(br);
                items.Add(item);
            }
        }
        public void Save(XElement xe) { this.SaveBinary(xe); }
        public void Load(XElement xe) { this.LoadBinary(xe); }
        public int SaveFile() { return -1; }
        public void LoadFile(int lpheader) { }
        public void Save(ICommProjectData data) { }
        public void Load(ICommProjectData data) { }
        public void Save(ILadUnit unit) { }
        public void Load(ILadUnit unit) { }
        /// <summary>The count row, then one row a segment.</summary>
        public void Save(CsvWriter cw)
        {
            cw.WriteLine(Common.Properties.Resources.LadPolyline_Csv_ItemsCount, items.Count);
            foreach (var item in items) cw.WriteLine(item.ToCells());
        }
        public void Load(CsvReader cr)
        {
            string[] cnt = cr.ReadLine();
            // A missing or unparsable count row returns before clearing, so the segments stay as
            // they were.
            if (cnt == null || cnt.Length < 2 || !int.TryParse(cnt[1], out int count)) return;
            items.Clear();
            for (int i = 0; i < count; i++)
            {
                var item = new LadPolylineItem();
                // A missing row or one with fewer than 14 cells leaves the new segment at its
                // defaults (V 1000, AC 100, DC 100), so the count still matches the count row.
                item.FromCells(cr.ReadLine());
                items.Add(item);
            }
        }
        public ILadExView CreateView() { return new LadPolylineView(); }
        public bool CanEdit(ILadExView view) { return view is LadPolylineView; }
        /// <summary>
        /// Only the table address is checked; the segments never produce an error.
        /// </summary>
        public ILadExError GetError() { return refaddr?.Error == null ? null : new LadExError(refaddr.Error.ToString()); }
        public void ForEachLadVal(Action<ILadVal> action) { if (action != null && refaddr != null) action(refaddr); }
        public void NoticeDeviceChanged() { }
        /// <summary>The table address, mode and reflect mode, then the segments as a list of their cells.</summary>
        public ILadExTree GetTree()
        {
            var tree = new LadExTree("POLYLINE", null);
            tree.Children.Add(new LadExTree(nameof(RefAddr), refaddr?.Text ?? string.Empty));
            // Both modes go into the tree as integer codes, which Load(ILadExTree) converts back
            // with Convert.ToInt32.
            tree.Children.Add(new LadExTree(nameof(Mode), (int)mode.E));
            tree.Children.Add(new LadExTree(nameof(ReflectMode), (int)reflectmode));
            var list = new LadExTree("Items", null) { IsConstLength = false };
            // Each segment becomes an Item node with one child for each of the 14 cells, named by
            // TreeNames.
            foreach (var item in items) list.Children.Add(LadExHelper.CellTree("Item", LadPolylineItem.TreeNames, item.ToCells()));
            tree.Children.Add(list);
            return tree;
        }
        public void Load(ILadExTree tree)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                var child = tree[i];
                // Skips null nodes and nodes without data, except Items, which has no data of its
                // own and carries the segments as children.
                if (child?.Data == null && child?.Name != "Items") continue;
                switch (child.Name)
                {
                    case nameof(RefAddr): if (refaddr != null) refaddr.Text = child.Data.ToString(); break;
                    case nameof(Mode): Mode = G_Modes.FirstOrDefault(m => (int)m.E == Convert.ToInt32(child.Data)); break;
                    case nameof(ReflectMode): ReflectMode = (Enum_ReflictMode)Convert.ToInt32(child.Data); break;
                    case "Items":
                        items.Clear();
                        for (int j = 0; j < child.Count; j++)
                        {
                            var item = new LadPolylineItem();
                            // The segment's binary form is its cells as doubles.
                            LadExHelper.LoadCells(child[j], LadPolylineItem.TreeNames, item.ToCells().Select(c => (object)Convert.ToDouble(c)).ToArray(), item.Load);
                            items.Add(item);
                        }
                        break;
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// One segment: a line to (X, Y), or an arc to it through (MiddleX, MiddleY) or round
    /// (CenterX, CenterY), at speed V with acceleration AC and deceleration DC.
    /// </summary>
    public class LadPolylineItem
    {
        /// <summary>
        /// In each of these lists the first entry is the default for a new segment; the direction
        /// list is built by hand with counter-clockwise first.
        /// </summary>
        public static readonly List<ArchType> G_ArchTypes = Enum.GetValues(typeof(Enum_ArchType)).Cast<Enum_ArchType>().Select(e => new ArchType(e)).ToList();
        public static readonly List<ArchDirection> G_ArchDirections = new List<ArchDirection> { new ArchDirection(Enum_ArchDirection.Co_Clockwise), new ArchDirection(Enum_ArchDirection.Clockwise) };
        public static readonly List<ArchQuality> G_ArchQualities = Enum.GetValues(typeof(Enum_ArchQuality)).Cast<Enum_ArchQuality>().Select(e => new ArchQuality(e)).ToList();

        public Enum_LineType LineType { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double V { get; set; } = 1000;
        public double AC { get; set; } = 100;
        public double DC { get; set; } = 100;
        public ArchType ArchType { get; set; } = G_ArchTypes.First();
        public ArchDirection ArchDirection { get; set; } = G_ArchDirections.First();
        public ArchQuality ArchQuality { get; set; } = G_ArchQualities.First();
        public double MiddleX { get; set; }
        public double MiddleY { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double Radius { get; set; }
        public IList<ArchType> ArchTypeList { get { return G_ArchTypes; } }
        public IList<ArchDirection> ArchDirectionList { get { return G_ArchDirections; } }
        public IList<ArchQuality> ArchQualityList { get { return G_ArchQualities; } }
        /// <summary>The names of the cells of ToCells, in their order.</summary>
        public static readonly string[] TreeNames = { nameof(LineType), nameof(X), nameof(Y), nameof(V), nameof(AC), nameof(DC), nameof(ArchType), nameof(ArchDirection), nameof(ArchQuality),
            nameof(MiddleX), nameof(MiddleY), nameof(CenterX), nameof(CenterY), nameof(Radius) };

        /// <summary>
        /// The copy is made by writing every cell as invariant-culture text and parsing it back
        /// with FromCells, so it shares nothing with the source.
        /// </summary>
        public LadPolylineItem Clone()
        {
            var ret = new LadPolylineItem();
            ret.FromCells(ToCells().Select(c => Convert.ToString(c, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            return ret;
        }
        /// <summary>Line type, the end, speed and ramps, then the arc: type, direction, quality, middle, centre, radius.</summary>
        public object[] ToCells()
        {
            // Enum-typed fields go in as their integer codes, so every cell can be written and
            // read as a number.
            return new object[] { (int)LineType, X, Y, V, AC, DC, (int)ArchType.E, (int)ArchDirection.E, (int)ArchQuality.E, MiddleX, MiddleY, CenterX, CenterY, Radius };
        }
        public void FromCells(string[] ss)
        {
            // Fewer than 14 cells leaves the segment unchanged; cells after the fourteenth are
            // ignored.
            if (ss == null || ss.Length < 14) return;
            // A cell that does not parse reads as 0, so an X cell of "abc" sets X to 0.
            var d = ss.Select(s => double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v) ? v : 0).ToArray();
            // The code is truncated, so "1.7" gives line type 1, and the result is cast without a
            // check against the enum.
            LineType = (Enum_LineType)(int)d[0];
            X = d[1]; Y = d[2]; V = d[3]; AC = d[4]; DC = d[5];
            // A code that matches no entry keeps the current arch type, direction or quality.
            ArchType = G_ArchTypes.FirstOrDefault(a => (int)a.E == (int)d[6]) ?? ArchType;
            ArchDirection = G_ArchDirections.FirstOrDefault(a => (int)a.E == (int)d[7]) ?? ArchDirection;
            ArchQuality = G_ArchQualities.FirstOrDefault(a => (int)a.E == (int)d[8]) ?? ArchQuality;
            MiddleX = d[9]; MiddleY = d[10]; CenterX = d[11]; CenterY = d[12]; Radius = d[13];
        }
        /// <summary>
        /// All 14 cells, integer codes included, are written as doubles, so each segment takes 112
        /// bytes.
        /// </summary>
        public void Save(BinaryWriter bw) { foreach (var c in ToCells()) bw.Write(Convert.ToDouble(c)); }
        public void Load(BinaryReader br)
        {
            // Reads the 14 doubles and formats them with "R" in the invariant culture, so
            // FromCells parses back the same values.
            FromCells(Enumerable.Range(0, 14).Select(i => br.ReadDouble().ToString("R", System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
