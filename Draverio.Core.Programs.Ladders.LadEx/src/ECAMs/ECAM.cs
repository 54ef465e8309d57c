/*
 * Models an electronic cam: a table of ECAMEntity points plus a type, a unit, a D-control flag and
 * nine register values, all kept on one object that views watch through events. Point edits go
 * through Insert and Remove, which renumber IDs to match list positions and then call Update.
 * Update rebuilds each point's types and curve and raises Redrawed, while changes on any point are
 * forwarded as ItemPropertyChanged. Every load path unhooks and disposes the old points before
 * building new ones, then ends with Update.
 */
using Draverio.Common;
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

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    /// <summary>
    /// Electronic cam: a table of points (ECAMEntity) joined by lines or sine halves, in mm or in
    /// pulses, for a custom, follow or fly cam, with the registers of its base parameters. The
    /// table can be controlled from a D block (IsDControl, DControl).
    /// </summary>
    public class ECAM : ILadEx, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds one wrapper per enum value, built once and shared by all ECAMs; the first entry of
        /// each list is what a new cam starts with.
        /// </summary>
        public static readonly List<ECAMUnit> G_Units = Enum.GetValues(typeof(Enum_ECAMUnit)).Cast<Enum_ECAMUnit>().Select(e => new ECAMUnit(e)).ToList();
        public static readonly List<ECAMType> G_Types = Enum.GetValues(typeof(Enum_ECAMType)).Cast<Enum_ECAMType>().Select(e => new ECAMType(e)).ToList();

        /// <summary>
        /// These shared value types stay null until an ECAM is built with a non-null parent; after
        /// that every ECAM reuses them.
        /// </summary>
        public static ILadValType ValType_FloatD;
        public static ILadValType ValType_IntD;
        public static ILadValType ValType_FloatK;
        public static ILadValType ValType_IntK;
        public static ILadValType ValType_Word;

        private ILadUnit parent;
        private readonly ObservableCollection<ECAMEntity> items = new ObservableCollection<ECAMEntity>();
        private ECAMUnit camunit;
        private ECAMType camtype;
        private bool isdcontrol;
        /// <summary>
        /// The nine register values appear in the order Vals lists them; each is null when the ECAM
        /// has no parent.
        /// </summary>
        private readonly ILadVal dcontrol, ynowoffset, ytargetoffset, phaseid, systemreserved, systemreserved1, systemreserved2, xreverseenable, xybindlab;

        /// <summary>
        /// The value types are statics made once, by the first ECAM built with a parent. A new
        /// ECAM is a custom cam in mm from (0, 0) to (1000, 1000).
        /// </summary>
        public ECAM(ILadUnit _parent)
        {
            if (_parent != null)
            {
                // The ?? keeps the first value type made, so later parents never replace it.
                ValType_FloatD = ValType_FloatD ?? _parent.CreateValType(Enum_IValDataType.FLOAT, "D0");
                ValType_IntD = ValType_IntD ?? _parent.CreateValType(Enum_IValDataType.WORD, "D0");
                ValType_FloatK = ValType_FloatK ?? _parent.CreateValType(Enum_IValDataType.FLOAT, "K0");
                ValType_IntK = ValType_IntK ?? _parent.CreateValType(Enum_IValDataType.DWORD, "K0");
                ValType_Word = ValType_Word ?? _parent.CreateValType(Enum_IValDataType.WORD, "D0", "K0");
            }
            parent = _parent;
            camunit = G_Units.First();
            camtype = G_Types.First();
            dcontrol = NewVal(ValType_IntD, "D0");
            ynowoffset = NewVal(ValType_Word, "K0");
            ytargetoffset = NewVal(ValType_Word, "K0");
            phaseid = NewVal(ValType_Word, "K0");
            systemreserved = NewVal(ValType_Word, "K0");
            systemreserved1 = NewVal(ValType_Word, "K0");
            systemreserved2 = NewVal(ValType_Word, "K0");
            xreverseenable = NewVal(ValType_Word, "K0");
            xybindlab = NewVal(ValType_Word, "K0");
            // A new table starts with two points; Remove keeps the first and the last, so edits
            // through Remove cannot shrink it below two.
            Add(new ECAMEntity(this, 0));
            Add(new ECAMEntity(this, 1) { X = 1000, Y = 1000 });
        }

        private ILadVal NewVal(ILadValType type, string text)
        {
            // Without a parent no value is created and the register stays null, which the null
            // checks in Save, GetError and the load paths allow for.
            var val = parent?.CreateVal(type);
            if (val != null) val.Text = text;
            return val;
        }

        #region Table
        public IList<ECAMEntity> Items { get { return items; } }
        /// <summary>The point at index, or null outside the table.</summary>
        public ECAMEntity this[int index] { get { return index >= 0 && index < items.Count ? items[index] : null; } }

        private void Add(ECAMEntity item)
        {
            items.Add(item);
            item.PropertyChanged += OnItemPropertyChanged;
        }
        /// <summary>
        /// IDs double as list positions: Insert uses an item's ID as the insert index and Remove
        /// checks it against the ends. So IDs must be refreshed after every change to the list.
        /// </summary>
        private void Renumber()
        {
            for (int i = 0; i < items.Count; i++) items[i].ID = i;
        }
        /// <summary>A new line point halfway between item and the point before it.</summary>
        public void Insert(ECAMEntity item)
        {
            // The first point has no Prev, so nothing can be inserted before it.
            if (item?.Prev == null) return;
            var prev = item.Prev;
            var e = new ECAMEntity(this, item.ID);
            // The new point goes at the old point's index, just ahead of it; Renumber then moves
            // the old point's ID up by one.
            items.Insert(item.ID, e);
            // The handler is hooked before X, Y and K are set, so those changes reach
            // ItemPropertyChanged.
            e.PropertyChanged += OnItemPropertyChanged;
            Renumber();
            // Takes the midpoint of the two neighbours; between (0, 0) and (1000, 1000) the new
            // point is (500, 500).
            e.X = (prev.X + item.X) / 2;
            e.Y = (prev.Y + item.Y) / 2;
            e.K = (prev.K + item.K) / 2;
            Update();
        }
        /// <summary>The first and the last point stay.</summary>
        public void Remove(ECAMEntity item)
        {
            // ID 0 is the first point and Count - 1 the last; with three points, only ID 1 can be
            // removed.
            if (item == null || item.ID == 0 || item.ID >= items.Count - 1) return;
            items.Remove(item);
            // Unhooking before Dispose stops the removed point from forwarding its changes through
            // this ECAM.
            item.PropertyChanged -= OnItemPropertyChanged;
            item.Dispose();
            Renumber();
            Update();
        }
        /// <summary>
        /// An empty table reports 0 for both bounds instead of calling Min or Max on an empty
        /// sequence, which would throw.
        /// </summary>
        public double YMin { get { return items.Count == 0 ? 0 : items.Min(i => i.Y); } }
        public double YMax { get { return items.Count == 0 ? 0 : items.Max(i => i.Y); } }

        /// <summary>Rebuilds the point types and curves, then tells the views to redraw.</summary>
        public void Update()
        {
            // Each point refreshes its types first, then its curve, before the views are told to
            // redraw.
            foreach (var item in items)
            {
                item.UpdateTypes();
                item.UpdateLine();
            }
            Redrawed?.Invoke(this, EventArgs.Empty);
        }
        public event PropertyChangedEventHandler ItemPropertyChanged;
        public event EventHandler Redrawed;
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) { ItemPropertyChanged?.Invoke(sender, e); }
        #endregion

        #region Settings
        public IList<ECAMUnit> CAMUnits { get { return G_Units; } }
        public IList<ECAMType> CAMTypes { get { return G_Types; } }
        public ECAMUnit CAMUnit
        {
            get { return camunit; }
            set
            {
                // Null is ignored, so when a loader's FirstOrDefault lookup finds no match, the
                // current unit stays.
                if (value == null) return;
                camunit = value;
                // Switching the unit updates the value types of every point.
                foreach (var item in items) item.UpdateValTypes();
                IvProp(nameof(CAMUnit));
            }
        }
        public ECAMType CAMType
        {
            get { return camtype; }
            // As with CAMUnit, a null lookup result leaves the type unchanged.
            set { if (value == null) return; camtype = value; IvProp(nameof(CAMType)); }
        }
        public bool IsDControl
        {
            get { return isdcontrol; }
            // Changing the flag rebuilds all points and redraws through Update.
            set { isdcontrol = value; IvProp(nameof(IsDControl)); Update(); }
        }
        public ILadVal DControl { get { return dcontrol; } }
        public ILadVal YNowOffset { get { return ynowoffset; } }
        public ILadVal YTargetOffset { get { return ytargetoffset; } }
        public ILadVal PhaseID { get { return phaseid; } }
        public ILadVal SystemReserved { get { return systemreserved; } }
        public ILadVal SystemReserved1 { get { return systemreserved1; } }
        public ILadVal SystemReserved2 { get { return systemreserved2; } }
        public ILadVal XReverseEnable { get { return xreverseenable; } }
        public ILadVal XYBindLab { get { return xybindlab; } }
        /// <summary>
        /// This order is the binary order, the copy order in Load(ILadEx) and the index into
        /// ValNames; all three must stay aligned.
        /// </summary>
        private IEnumerable<ILadVal> Vals { get { return new[] { dcontrol, ynowoffset, ytargetoffset, phaseid, systemreserved, systemreserved1, systemreserved2, xreverseenable, xybindlab }; } }
        private static readonly string[] ValNames = { nameof(DControl), nameof(YNowOffset), nameof(YTargetOffset), nameof(PhaseID), nameof(SystemReserved), nameof(SystemReserved1), nameof(SystemReserved2), nameof(XReverseEnable), nameof(XYBindLab) };
        #endregion

        #region ILadEx
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return false; } }
        public bool IsFileUsed { get { return false; } }
        public ILadUnit Parent { get { return parent; } set { parent = value; IvProp(nameof(Parent)); } }

        public ILadEx Clone(ILadUnit _parent)
        {
            // The clone builds its own default two-point table, then Load(this) replaces it with
            // copies of this ECAM's points.
            var ret = new ECAM(_parent);
            ret.Load(this);
            return ret;
        }
        public void Load(ILadEx _that)
        {
            if (!(_that is ECAM that)) return;
            // Type and unit go through their setters, so they notify and refresh value types. The
            // D-control field is set directly and is only reflected by the final Update.
            CAMType = G_Types.FirstOrDefault(t => t.E == that.CAMType.E);
            CAMUnit = G_Units.FirstOrDefault(u => u.E == that.CAMUnit.E);
            isdcontrol = that.isdcontrol;
            var mine = Vals.ToList();
            var theirs = that.Vals.ToList();
            // Registers are paired by position; a register missing on either side keeps its text.
            for (int i = 0; i < mine.Count; i++) if (mine[i] != null && theirs[i] != null) mine[i].Text = theirs[i].Text;
            // Old points are unhooked and disposed before the clear, so they stop forwarding
            // changes.
            foreach (var item in items) { item.PropertyChanged -= OnItemPropertyChanged; item.Dispose(); }
            items.Clear();
            foreach (var item in that.items) Add(item.Clone(this));
            Update();
        }

        /// <summary>
        /// Layout: type, unit, D control flag, the nine register texts, the point count, then the
        /// points.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            // The enums are written as ints and read back by casting, so changing the enum values
            // changes what stored data means.
            bw.Write((int)camtype.E);
            bw.Write((int)camunit.E);
            bw.Write(isdcontrol);
            // A missing register is written as an empty string, so all nine slots are present in
            // every saved block.
            foreach (var val in Vals) bw.WriteSizedString(val?.Text ?? string.Empty);
            bw.Write(items.Count);
            foreach (var item in items) item.Save(bw);
        }
        public void Load(BinaryReader br)
        {
            var etype = (Enum_ECAMType)br.ReadInt32();
            var eunit = (Enum_ECAMUnit)br.ReadInt32();
            // An int with no matching type or unit gives null, which the setters ignore.
            CAMType = G_Types.FirstOrDefault(t => t.E == etype);
            CAMUnit = G_Units.FirstOrDefault(u => u.E == eunit);
            isdcontrol = br.ReadBoolean();
            foreach (var val in Vals)
            {
                string text = br.ReadSizedString();
                if (val != null) val.Text = text;
            }
            // All old points are discarded before the point count is read.
            foreach (var item in items) { item.PropertyChanged -= OnItemPropertyChanged; item.Dispose(); }
            items.Clear();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Each point is built with its position as its ID and hooked before it reads its
                // fields.
                var item = new ECAMEntity(this, i);
                Add(item);
                item.Load(br);
            }
            Update();
        }
        public void Save(XElement xe) { this.SaveBinary(xe); }
        public void Load(XElement xe) { this.LoadBinary(xe); }
        public int SaveFile() { return -1; }
        public void LoadFile(int lpheader) { }
        public void Save(ICommProjectData data) { }
        public void Load(ICommProjectData data) { }
        public void Save(ILadUnit unit) { }
        public void Load(ILadUnit unit) { }

        /// <summary>Header row, the count row, then one X, Y, K, line type row a point.</summary>
        public void Save(CsvWriter cw)
        {
            // The header row holds a resource label, then the type and the unit; Load(CsvReader)
            // reads those from cells 1 and 2.
            cw.WriteLine(Common.Properties.Resources.ECAM_Csv_Header, (int)camtype.E, (int)camunit.E);
            cw.WriteLine(Common.Properties.Resources.ECAM_Csv_ItemsCount, items.Count);
            foreach (var item in items) cw.WriteLine(item.X, item.Y, item.K, (int)item.Type.E);
        }
        public void Load(CsvReader cr)
        {
            string[] head = cr.ReadLine();
            // A missing or short header stops the load with nothing changed.
            if (head == null || head.Length < 3) return;
            if (int.TryParse(head[1], out int etype)) CAMType = G_Types.FirstOrDefault(t => (int)t.E == etype);
            if (int.TryParse(head[2], out int eunit)) CAMUnit = G_Units.FirstOrDefault(u => (int)u.E == eunit);
            string[] cnt = cr.ReadLine();
            // A bad count row returns after type and unit were applied but before the old points
            // are cleared, so the table stays as it was.
            if (cnt == null || cnt.Length < 2 || !int.TryParse(cnt[1], out int count)) return;
            foreach (var item in items) { item.PropertyChanged -= OnItemPropertyChanged; item.Dispose(); }
            items.Clear();
            for (int i = 0; i < count; i++)
            {
                string[] ss = cr.ReadLine();
                var item = new ECAMEntity(this, i);
                Add(item);
                // All count points are created even when a row is missing or short, so bad rows
                // become points with default values.
                if (ss == null || ss.Length < 4) continue;
                // The line type is set before X, Y and K; any cell that fails to parse keeps the
                // new point's default.
                if (int.TryParse(ss[3], out int et)) item.SetTypeEnum((Enum_ECAMEntityType)et);
                if (double.TryParse(ss[0], out double x)) item.X = x;
                if (double.TryParse(ss[1], out double y)) item.Y = y;
                if (double.TryParse(ss[2], out double k)) item.K = k;
            }
            Update();
        }

        public ILadExView CreateView() { return new ECAMView(); }
        public bool CanEdit(ILadExView view) { return view is ECAMView; }
        public ILadExError GetError()
        {
            // Registers are checked before points, and the first error found is the one reported.
            foreach (var val in Vals)
                if (val?.Error != null) return new LadExError(val.Error.ToString());
            foreach (var item in items)
                foreach (var val in new[] { item.DX, item.DY, item.DK, item.DType })
                    if (val?.Error != null) return new LadExError(val.Error.ToString());
            return null;
        }
        public void ForEachLadVal(Action<ILadVal> action)
        {
            if (action == null) return;
            // Only the nine registers are visited; the points' own values are not.
            foreach (var val in Vals) if (val != null) action(val);
        }
        public void NoticeDeviceChanged() { }
        public ILadExTree GetTree()
        {
            var tree = new LadExTree("ECAM", null);
            tree.Children.Add(new LadExTree("CAMType", (int)camtype.E));
            tree.Children.Add(new LadExTree("CAMUnit", (int)camunit.E));
            tree.Children.Add(new LadExTree("IsDControl", isdcontrol));
            var vals = Vals.ToList();
            // Each register child takes its name from ValNames at the same index as in Vals.
            for (int i = 0; i < vals.Count; i++) tree.Children.Add(new LadExTree(ValNames[i], vals[i]?.Text ?? string.Empty));
            // The point count varies, so the points are a list rather than fixed-length children.
            var list = new LadExTree("Items", null) { IsConstLength = false };
            foreach (var item in items) list.Children.Add(item.GetTree());
            tree.Children.Add(list);
            return tree;
        }
        /// <summary>Reads what GetTree writes; missing children keep their values.</summary>
        public void Load(ILadExTree tree)
        {
            var vals = Vals.ToList();
            for (int i = 0; i < tree.Count; i++)
            {
                var child = tree[i];
                if (child == null) continue;
                // Register children are matched by name, so their position in the tree does not
                // matter.
                int v = Array.IndexOf(ValNames, child.Name);
                if (v >= 0) { if (vals[v] != null) vals[v].Text = child.Data?.ToString(); continue; }
                switch (child.Name)
                {
                    // Convert.ToInt32 turns the child data into the enum's int; when nothing
                    // matches, the lookup gives null and the setter keeps the current value.
                    case "CAMType": CAMType = G_Types.FirstOrDefault(t => (int)t.E == Convert.ToInt32(child.Data)); break;
                    case "CAMUnit": CAMUnit = G_Units.FirstOrDefault(u => (int)u.E == Convert.ToInt32(child.Data)); break;
                    case "IsDControl": isdcontrol = Convert.ToBoolean(child.Data); break;
                    case "Items":
                        // An Items child replaces the whole table with one point per grandchild,
                        // numbered by position.
                        foreach (var item in items) { item.PropertyChanged -= OnItemPropertyChanged; item.Dispose(); }
                        items.Clear();
                        for (int j = 0; j < child.Count; j++)
                        {
                            var item = new ECAMEntity(this, j);
                            Add(item);
                            item.Load(child[j]);
                        }
                        break;
                }
            }
            // Runs once after all children, so a changed IsDControl or point list is redrawn.
            Update();
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
