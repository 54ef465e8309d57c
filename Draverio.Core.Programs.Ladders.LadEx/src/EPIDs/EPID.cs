/*
 * Manages the PID loops (EPIDItem) of one EPID instruction; each loop has four register values,
 * numeric parameters and seven enumerated settings. EPIDItem lays its settings out once in Save.
 * Cloning and Load(ILadEx) round-trip each loop through that binary form, while the tree path uses
 * Cells and TreeNames in the same order. EPIDArg maps each parameter to a register of the loop's
 * block and gives its initial value. The shared value types are made by the first EPID with a
 * parent and must exist before a loop can create its register values.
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

namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    /// <summary>
    /// The EPID instruction: up to eight PID loops, each with its argument block in D registers,
    /// read from and written to the PLC, and a sub-program that initializes the blocks.
    /// </summary>
    public class EPID : ILadEx, ILadExReadable, ILadExWritable, ILadExSubCreator, INotifyPropertyChanged
    {
        /// <summary>
        /// These shared value types stay null until an EPID is built with a parent; until then,
        /// loops create no register values.
        /// </summary>
        public static ILadValType ValType_ArgStart;
        public static ILadValType ValType_Target;
        public static ILadValType ValType_Measure;
        public static ILadValType ValType_Output;
        public static ILadValType ValType_Output_D;

        private ILadUnit parent;
        private readonly ObservableCollection<EPIDItem> items = new ObservableCollection<EPIDItem>();

        public EPID(ILadUnit _parent)
        {
            if (_parent != null)
            {
                // The ?? keeps the types from the first parent; later EPIDs reuse them whatever
                // their parent.
                ValType_ArgStart = ValType_ArgStart ?? _parent.CreateValType(Enum_IValDataType.WORD, "D0");
                ValType_Target = ValType_Target ?? _parent.CreateValType(Enum_IValDataType.WORD, "D0", "K0");
                ValType_Measure = ValType_Measure ?? _parent.CreateValType(Enum_IValDataType.WORD, "D0", "AI0");
                ValType_Output = ValType_Output ?? _parent.CreateValType(Enum_IValDataType.BOOL, "Y0", "M0");
                ValType_Output_D = ValType_Output_D ?? _parent.CreateValType(Enum_IValDataType.WORD, "D0", "AO0");
            }
            parent = _parent;
        }

        public IList<EPIDItem> Items { get { return items; } }

        /// <summary>
        /// The read and write lists are snapshots built on each call, one entry for each loop
        /// present at that moment.
        /// </summary>
        public IEnumerable<ILadExRead> GetReads() { return items.Select(i => (ILadExRead)new EPIDRead(i)).ToList(); }
        public IEnumerable<ILadExWrite> GetWrites() { return items.Select(i => (ILadExWrite)new EPIDWrite(i)).ToList(); }
        /// <summary>
        /// Returns a single creator for the whole EPID, built from this instance and not from any
        /// one loop.
        /// </summary>
        public IEnumerable<ILadExSubCreate> GetCreates() { yield return new EPIDSubCreate(this); }

        #region ILadEx
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return false; } }
        public bool IsFileUsed { get { return false; } }
        public ILadUnit Parent { get { return parent; } set { parent = value; IvProp(nameof(Parent)); } }

        public ILadEx Clone(ILadUnit _parent)
        {
            var ret = new EPID(_parent);
            ret.Load(this);
            return ret;
        }
        public void Load(ILadEx _that)
        {
            if (!(_that is EPID that)) return;
            // The list is rebuilt, not merged: each copy is a new loop of this EPID, filled from
            // the other loop's binary form.
            items.Clear();
            foreach (var item in that.items)
            {
                var copy = new EPIDItem(this);
                copy.Load(item);
                items.Add(copy);
            }
        }
        /// <summary>Layout: the loop count, then each loop.</summary>
        public void Save(BinaryWriter bw)
        {
            // The loop count comes first, so Load knows how many EPIDItem blocks follow.
            bw.Write(items.Count);
            foreach (var item in items) item.Save(bw);
        }
        public void Load(BinaryReader br)
        {
            // Old loops are cleared before the count is read.
            items.Clear();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var item = new EPIDItem(this);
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
        /// <summary>One row a loop: index, name, argument start, then the arguments.</summary>
        public void Save(CsvWriter cw)
        {
            // Only these twelve columns are written; the other registers, the remaining numbers
            // and the enumerated settings are not, so a CSV load gives them constructor defaults.
            foreach (var item in items)
                cw.WriteLine(item.LoopIndex, item.Name, item.VM_ArgStart?.Text, item.TS, item.KB, item.TI, item.CI, item.TD, item.CD, item.DZ, item.V1, item.V0);
        }
        public void Load(CsvReader cr)
        {
            items.Clear();
            // Reading stops at the end of the file or at the first row with fewer than 12 cells;
            // the old loops are cleared even if no row is read.
            for (string[] ss = cr.ReadLine(); ss != null && ss.Length >= 12; ss = cr.ReadLine())
            {
                var item = new EPIDItem(this);
                // A loop index that fails to parse becomes 0, since TryParse sets its out value to
                // 0 on failure.
                int.TryParse(ss[0], out int loop); item.LoopIndex = loop;
                item.Name = ss[1];
                if (item.VM_ArgStart != null) item.VM_ArgStart.Text = ss[2];
                int.TryParse(ss[3], out int ts); item.TS = ts;
                // Cells 4 to 11 become KB, TI, CI, TD, CD, DZ, V1 and V0 in that order, each 0
                // when it fails to parse.
                var f = ss.Skip(4).Take(8).Select(s => float.TryParse(s, out float v) ? v : 0f).ToArray();
                item.KB = f[0]; item.TI = f[1]; item.CI = f[2]; item.TD = f[3]; item.CD = f[4]; item.DZ = f[5]; item.V1 = f[6]; item.V0 = f[7];
                items.Add(item);
            }
        }
        public ILadExView CreateView() { return new EPIDView(); }
        public bool CanEdit(ILadExView view) { return view is EPIDView; }
        public ILadExError GetError()
        {
            // Only the four register values of each loop are checked, loop by loop, and the first
            // error wins.
            var val = items.SelectMany(i => i.Vals).FirstOrDefault(v => v.Error != null);
            return val == null ? null : new LadExError(val.Error.ToString());
        }
        public void ForEachLadVal(Action<ILadVal> action)
        {
            if (action == null) return;
            foreach (var val in items.SelectMany(i => i.Vals)) action(val);
        }
        public void NoticeDeviceChanged() { }
        public ILadExTree GetTree()
        {
            var tree = new LadExTree("EPID", null);
            // The loop count varies, so the loops are a list rather than fixed-length children.
            var list = new LadExTree("Items", null) { IsConstLength = false };
            // Each loop becomes one child whose cells are named by TreeNames and filled from
            // Cells, which follow the same order.
            foreach (var item in items) list.Children.Add(LadExHelper.CellTree("Item", EPIDItem.TreeNames, item.Cells()));
            tree.Children.Add(list);
            return tree;
        }
        public void Load(ILadExTree tree)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                // Only children named Items are used, and each one clears and rebuilds the list,
                // so with two Items children the last one wins.
                if (tree[i]?.Name != "Items") continue;
                items.Clear();
                for (int j = 0; j < tree[i].Count; j++)
                {
                    var item = new EPIDItem(this);
                    // Each grandchild of Items becomes a new loop, filled through
                    // LadExHelper.LoadCells with TreeNames and the loop's Cells.
                    LadExHelper.LoadCells(tree[i][j], EPIDItem.TreeNames, item.Cells(), item.Load);
                    items.Add(item);
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// A choice of an EPID setting: the value, shown by its resource text (EPID_ and a name).
    /// </summary>
    public class EPIDChoice<T> where T : struct, Enum
    {
        private readonly string key;
        public EPIDChoice(T _e, string _key) { E = _e; key = _key; }
        public T E { get; }
        /// <summary>
        /// The resource key is EPID_ followed by the given key; when no such resource exists, the
        /// enum name is shown instead.
        /// </summary>
        public override string ToString() { return Common.Properties.Resources.ResourceManager.GetString("EPID_" + key) ?? E.ToString(); }
    }

    /// <summary>
    /// One PID loop: its argument block of 50 words from VM_ArgStart (the layout EPIDRead reads
    /// and EPIDWrite writes) and its output.
    /// </summary>
    public class EPIDItem : INotifyPropertyChanged
    {
        /// <summary>
        /// These choice lists are shared by every loop; a new loop starts on the first entry of
        /// each.
        /// </summary>
        public static readonly List<EPIDChoice<Enum_EPIDDirection>> G_Directions = new List<EPIDChoice<Enum_EPIDDirection>> {
            new EPIDChoice<Enum_EPIDDirection>(Enum_EPIDDirection.Negative, "NegativeDirection"), new EPIDChoice<Enum_EPIDDirection>(Enum_EPIDDirection.Positive, "PositiveDirection") };
        public static readonly List<EPIDChoice<Enum_EPIDControlMode>> G_CtrlModes = Enum.GetValues(typeof(Enum_EPIDControlMode)).Cast<Enum_EPIDControlMode>()
            .Select(e => new EPIDChoice<Enum_EPIDControlMode>(e, e.ToString())).ToList();
        public static readonly List<EPIDChoice<Enum_EPIDCalcMode>> G_CalcModes = new List<EPIDChoice<Enum_EPIDCalcMode>> {
            new EPIDChoice<Enum_EPIDCalcMode>(Enum_EPIDCalcMode.PositionPID, "PositionPID"), new EPIDChoice<Enum_EPIDCalcMode>(Enum_EPIDCalcMode.IncreasePID, "IncreasePID") };
        public static readonly List<EPIDChoice<Enum_EPIDAdjustStatus>> G_AdjustSts = new List<EPIDChoice<Enum_EPIDAdjustStatus>> {
            new EPIDChoice<Enum_EPIDAdjustStatus>(Enum_EPIDAdjustStatus.None, "NoAdaption"), new EPIDChoice<Enum_EPIDAdjustStatus>(Enum_EPIDAdjustStatus.Suitilize, "SelfAdaption") };
        public static readonly List<EPIDStability> G_StabChecks = Enum.GetValues(typeof(Enum_EPIDStability)).Cast<Enum_EPIDStability>().Select(e => new EPIDStability(e)).ToList();
        public static readonly List<EPIDMode> G_PIDModes = Enum.GetValues(typeof(Enum_EPIDMode)).Cast<Enum_EPIDMode>().Select(e => new EPIDMode(e)).ToList();
        public static readonly List<EPIDOutputType> G_OutputTypes = Enum.GetValues(typeof(Enum_EPIDOutputType)).Cast<Enum_EPIDOutputType>().Select(e => new EPIDOutputType(e)).ToList();

        /// <summary>Word offset of each argument in the block.</summary>
        public static readonly IReadOnlyDictionary<Enum_EPIDArg, int> ArgOffsets = new Dictionary<Enum_EPIDArg, int> {
            { Enum_EPIDArg.TS, 0 }, { Enum_EPIDArg.KP, 2 }, { Enum_EPIDArg.TI, 4 }, { Enum_EPIDArg.CI, 6 }, { Enum_EPIDArg.TD, 8 },
            { Enum_EPIDArg.CD, 10 }, { Enum_EPIDArg.DZ, 12 }, { Enum_EPIDArg.V1, 14 }, { Enum_EPIDArg.V0, 16 }, { Enum_EPIDArg.PIDConfig, 18 },
            { Enum_EPIDArg.CalcVolume, 20 }, { Enum_EPIDArg.CalcRange, 22 }, { Enum_EPIDArg.ErrorCode, 24 }, { Enum_EPIDArg.PIDMode, 25 },
            { Enum_EPIDArg.AdjustStatus, 26 }, { Enum_EPIDArg.CD_Uncompleted, 27 }, { Enum_EPIDArg.Total, 28 }, { Enum_EPIDArg.PIDCalcMode, 30 },
            { Enum_EPIDArg.Res0, 31 }, { Enum_EPIDArg.SeSt, 34 }, { Enum_EPIDArg.SeNp, 36 }, { Enum_EPIDArg.Prop, 38 }, { Enum_EPIDArg.Integ, 40 },
            { Enum_EPIDArg.Deriv, 42 }, { Enum_EPIDArg.Res1, 44 } };

        private readonly EPID parent;
        private readonly ILadVal vm_argstart, vm_target, vm_measure, vm_output;
        /// <summary>
        /// Starts at -1, so a new loop has no index until one is set or loaded.
        /// </summary>
        private int loopindex = -1;
        private string name;

        public EPIDItem(EPID _parent)
        {
            parent = _parent;
            // A new loop's defaults are a block at D4000, target D4100, measure D4101 and output
            // Y0; each is null when the EPID has no parent or the shared types are not yet made.
            vm_argstart = NewVal(EPID.ValType_ArgStart, "D4000");
            vm_target = NewVal(EPID.ValType_Target, "D4100");
            vm_measure = NewVal(EPID.ValType_Measure, "D4101");
            vm_output = NewVal(EPID.ValType_Output, "Y0");
            // Each choice starts at the first entry of its list.
            Direct = G_Directions[0];
            CtrlMode = G_CtrlModes[0];
            CalcMode = G_CalcModes[0];
            AdjustSt = G_AdjustSts[0];
            StabCheck = G_StabChecks[0];
            PIDMode = G_PIDModes[0];
            OutputType = G_OutputTypes[0];
            // A sample time of 100 and a KB of 1; the other numbers start at 0.
            TS = 100; KB = 1;
        }

        private ILadVal NewVal(ILadValType type, string text)
        {
            // Values are created through the EPID's own parent, so an EPID without a parent gives
            // loops without registers.
            var val = parent?.Parent != null && type != null ? parent.Parent.CreateVal(type) : null;
            if (val != null) val.Text = text;
            return val;
        }

        public EPID Parent { get { return parent; } }
        public int LoopIndex { get { return loopindex; } set { loopindex = value; IvProp(nameof(LoopIndex)); } }
        public string Name { get { return name; } set { name = value; IvProp(nameof(Name)); } }
        /// <summary>The first D register of the argument block.</summary>
        public ILadVal VM_ArgStart { get { return vm_argstart; } }
        /// <summary>The set value, the measured value and the output of the loop.</summary>
        public ILadVal VM_Target { get { return vm_target; } }
        public ILadVal VM_Measure { get { return vm_measure; } }
        public ILadVal VM_Output { get { return vm_output; } }
        /// <summary>
        /// Null registers are dropped here, so GetError and ForEachLadVal skip a loop's missing
        /// values.
        /// </summary>
        internal IEnumerable<ILadVal> Vals { get { return new[] { vm_argstart, vm_target, vm_measure, vm_output }.Where(v => v != null); } }
        /// <summary>The register numbers the four values resolve to.</summary>
        public int ArgStart { get; set; }
        /// <summary>
        /// These register numbers, like ArgStart, are not written by Save, Cells or the CSV row, so
        /// copies and loads leave them at 0.
        /// </summary>
        public int Target { get; set; }
        public int Measure { get; set; }
        public int OutputAddr { get; set; }

        public int TS { get; set; }
        public float KB { get; set; }
        public float TI { get; set; }
        public float CI { get; set; }
        public float TD { get; set; }
        public float CD { get; set; }
        public float DZ { get; set; }
        public float V1 { get; set; }
        public float V0 { get; set; }
        public int CalcVolume { get; set; }
        public float CalcRange { get; set; }
        public int SelfSt { get; set; }
        public int NSP { get; set; }
        public float SeOutAdj { get; set; }

        public EPIDChoice<Enum_EPIDDirection> Direct { get; set; }
        public IList<EPIDChoice<Enum_EPIDDirection>> DirectionList { get { return G_Directions; } }
        public EPIDChoice<Enum_EPIDControlMode> CtrlMode { get; set; }
        public IList<EPIDChoice<Enum_EPIDControlMode>> CtrlModeList { get { return G_CtrlModes; } }
        public EPIDChoice<Enum_EPIDCalcMode> CalcMode { get; set; }
        public IList<EPIDChoice<Enum_EPIDCalcMode>> CalcModeList { get { return G_CalcModes; } }
        public EPIDChoice<Enum_EPIDAdjustStatus> AdjustSt { get; set; }
        public IList<EPIDChoice<Enum_EPIDAdjustStatus>> AdjustStList { get { return G_AdjustSts; } }
        public EPIDStability StabCheck { get; set; }
        public IList<EPIDStability> StabCheckList { get { return G_StabChecks; } }
        public EPIDMode PIDMode { get; set; }
        public IList<EPIDMode> PIDModeList { get { return G_PIDModes; } }
        public EPIDOutputType OutputType { get; set; }
        public IList<EPIDOutputType> OutputTypeList { get { return G_OutputTypes; } }

        /// <summary>The flag word: bit 0 direction, bits 1-2 control mode, bit 3 stability check.</summary>
        public int PIDConfig
        {
            // Packs three settings by their int values: with direction 1, control mode 2 and
            // stability check 1, the word is 1 | (2 << 1) | (1 << 3) = 13. A null setting counts
            // as 0.
            get { return (int)(Direct?.E ?? 0) | ((int)(CtrlMode?.E ?? 0) << 1) | ((int)(StabCheck?.E ?? 0) << 3); }
        }

        /// <summary>The arguments of the block, each at its register.</summary>
        public IEnumerable<EPIDArg> Args { get { return ArgOffsets.Select(p => new EPIDArg(this, p.Key, p.Value)); } }

        public void Load(EPIDItem that)
        {
            // Copies by writing the other loop's binary form into memory and reading it back, so
            // copying shares one layout with Save and Load(BinaryReader).
            using (var ms = new MemoryStream())
            {
                // Passing leaveOpen true keeps the stream open after the writer is disposed;
                // otherwise the rewind and the read below would hit a closed stream.
                using (var bw = new BinaryWriter(ms, System.Text.Encoding.UTF8, true)) that.Save(bw);
                ms.Position = 0;
                using (var br = new BinaryReader(ms)) Load(br);
            }
        }
        /// <summary>
        /// The 27 names match Cells one for one, so a new setting must be added to both lists at
        /// the same position.
        /// </summary>
        public static readonly string[] TreeNames = { nameof(LoopIndex), nameof(Name), nameof(VM_ArgStart), nameof(VM_Target), nameof(VM_Measure), nameof(VM_Output),
            nameof(TS), nameof(KB), nameof(TI), nameof(CI), nameof(TD), nameof(CD), nameof(DZ), nameof(V1), nameof(V0), nameof(CalcVolume), nameof(CalcRange), nameof(SelfSt), nameof(NSP), nameof(SeOutAdj),
            nameof(Direct), nameof(CtrlMode), nameof(CalcMode), nameof(AdjustSt), nameof(StabCheck), nameof(PIDMode), nameof(OutputType) };
        /// <summary>The loop's settings in the order Save writes them, named by TreeNames.</summary>
        internal object[] Cells()
        {
            // Enum settings are stored as ints and registers as their text, which is empty when
            // the register is missing.
            return new object[] { loopindex, name ?? string.Empty, vm_argstart?.Text ?? string.Empty, vm_target?.Text ?? string.Empty, vm_measure?.Text ?? string.Empty, vm_output?.Text ?? string.Empty,
                TS, KB, TI, CI, TD, CD, DZ, V1, V0, CalcVolume, CalcRange, SelfSt, NSP, SeOutAdj,
                (int)Direct.E, (int)CtrlMode.E, (int)CalcMode.E, (int)AdjustSt.E, (int)StabCheck.E, (int)PIDMode.E, (int)OutputType.E };
        }
        public void Save(BinaryWriter bw)
        {
            // Layout: index, name, the four register texts and TS as an int, then eight floats.
            // CalcVolume, CalcRange, SelfSt, NSP and SeOutAdj follow, and seven enum codes close
            // the block. Load reads in exactly this order.
            bw.Write(loopindex); bw.WriteSizedString(name ?? string.Empty);
            foreach (var val in new[] { vm_argstart, vm_target, vm_measure, vm_output }) bw.WriteSizedString(val?.Text ?? string.Empty);
            bw.Write(TS); bw.Write(KB); bw.Write(TI); bw.Write(CI); bw.Write(TD); bw.Write(CD); bw.Write(DZ); bw.Write(V1); bw.Write(V0);
            bw.Write(CalcVolume); bw.Write(CalcRange); bw.Write(SelfSt); bw.Write(NSP); bw.Write(SeOutAdj);
            bw.Write((int)Direct.E); bw.Write((int)CtrlMode.E); bw.Write((int)CalcMode.E); bw.Write((int)AdjustSt.E);
            bw.Write((int)StabCheck.E); bw.Write((int)PIDMode.E); bw.Write((int)OutputType.E);
        }
        public void Load(BinaryReader br)
        {
            // Index and name go through their notifying setters; the rest are plain properties.
            LoopIndex = br.ReadInt32(); Name = br.ReadSizedString();
            foreach (var val in new[] { vm_argstart, vm_target, vm_measure, vm_output })
            {
                string text = br.ReadSizedString();
                if (val != null) val.Text = text;
            }
            TS = br.ReadInt32(); KB = br.ReadSingle(); TI = br.ReadSingle(); CI = br.ReadSingle(); TD = br.ReadSingle(); CD = br.ReadSingle();
            DZ = br.ReadSingle(); V1 = br.ReadSingle(); V0 = br.ReadSingle();
            CalcVolume = br.ReadInt32(); CalcRange = br.ReadSingle(); SelfSt = br.ReadInt32(); NSP = br.ReadInt32(); SeOutAdj = br.ReadSingle();
            // All seven codes are read before any lookup, keeping the reader in step; a code with
            // no matching choice leaves that setting null.
            int d = br.ReadInt32(), c = br.ReadInt32(), m = br.ReadInt32(), a = br.ReadInt32(), s = br.ReadInt32(), p = br.ReadInt32(), o = br.ReadInt32();
            Direct = G_Directions.FirstOrDefault(x => (int)x.E == d);
            CtrlMode = G_CtrlModes.FirstOrDefault(x => (int)x.E == c);
            CalcMode = G_CalcModes.FirstOrDefault(x => (int)x.E == m);
            AdjustSt = G_AdjustSts.FirstOrDefault(x => (int)x.E == a);
            StabCheck = G_StabChecks.FirstOrDefault(x => (int)x.E == s);
            PIDMode = G_PIDModes.FirstOrDefault(x => (int)x.E == p);
            OutputType = G_OutputTypes.FirstOrDefault(x => (int)x.E == o);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    /// <summary>
    /// One argument of a loop's block: its register, its name, the value the initializing
    /// sub-program gives it, and whether the PLC alone writes it.
    /// </summary>
    public class EPIDArg
    {
        private readonly EPIDItem item;
        public EPIDArg(EPIDItem _item, Enum_EPIDArg _e, int _offset) { item = _item; E = _e; Offset = _offset; }

        public Enum_EPIDArg E { get; }
        public int Offset { get; }
        public string Addr
        {
            get
            {
                // Offsets from ArgOffsets count words from the block start. Most values take two
                // words, while ErrorCode to CD_Uncompleted (24 to 27) and PIDCalcMode (30) take
                // one, and Res0 covers 31 to 33. The address is D plus start plus offset: D4000
                // with KP at offset 2 gives D4002. A null start counts as D0, and a number that
                // fails to parse counts as 0.
                string start = item.VM_ArgStart?.Text ?? "D0";
                int.TryParse(start.Substring(1), out int d);
                return "D" + (d + Offset);
            }
        }
        /// <summary>
        /// A loop named L gives names such as L_KP; a null loop name leaves just _KP.
        /// </summary>
        public string Name { get { return string.Format("{0}_{1}", item.Name, E); } }
        /// <summary>
        /// Only the PIDConfig word counts as hex.
        /// </summary>
        public bool IsHex() { return E == Enum_EPIDArg.PIDConfig; }
        /// <summary>The status words (error, adjust status, progress, totals, reserves) are the PLC's.</summary>
        public object GetReadonlyValue()
        {
            // Returns a boxed bool, true only for the six status and reserved words listed.
            switch (E)
            {
                case Enum_EPIDArg.ErrorCode: case Enum_EPIDArg.AdjustStatus: case Enum_EPIDArg.CD_Uncompleted:
                case Enum_EPIDArg.Total: case Enum_EPIDArg.Res0: case Enum_EPIDArg.Res1:
                    return true;
                default:
                    return false;
            }
        }
        public object GetInitialValue()
        {
            switch (E)
            {
                // The KP slot carries KB and the Prop slot carries SeOutAdj; the two mode slots
                // take their enum ints, 0 when no choice is set.
                case Enum_EPIDArg.TS: return item.TS;
                case Enum_EPIDArg.KP: return item.KB;
                case Enum_EPIDArg.TI: return item.TI;
                case Enum_EPIDArg.CI: return item.CI;
                case Enum_EPIDArg.TD: return item.TD;
                case Enum_EPIDArg.CD: return item.CD;
                case Enum_EPIDArg.DZ: return item.DZ;
                case Enum_EPIDArg.V1: return item.V1;
                case Enum_EPIDArg.V0: return item.V0;
                case Enum_EPIDArg.PIDConfig: return item.PIDConfig;
                case Enum_EPIDArg.CalcVolume: return item.CalcVolume;
                case Enum_EPIDArg.CalcRange: return item.CalcRange;
                case Enum_EPIDArg.PIDMode: return (int)(item.PIDMode?.E ?? 0);
                case Enum_EPIDArg.PIDCalcMode: return (int)(item.CalcMode?.E ?? 0);
                case Enum_EPIDArg.SeSt: return item.SelfSt;
                case Enum_EPIDArg.SeNp: return item.NSP;
                case Enum_EPIDArg.Prop: return item.SeOutAdj;
                // ErrorCode, AdjustStatus, CD_Uncompleted, Total, Res0, Integ, Deriv and Res1 all
                // start at 0.
                default: return 0;
            }
        }
    }

    /// <summary>
    /// The data of one loop check box on the home page: slot ID and the loop in it, if any.
    /// </summary>
    public class EPIDCheckBoxData : INotifyPropertyChanged
    {
        private EPIDItem item;
        public EPIDCheckBoxData(EPID _parent, int _id) { Parent = _parent; ID = _id; }
        public EPID Parent { get; }
        public int ID { get; }
        /// <summary>
        /// Setting a loop raises the change for Name, because Name is derived from the loop.
        /// </summary>
        public EPIDItem Item { get { return item; } set { item = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); } }
        /// <summary>
        /// With no loop in the slot, the name is the loop resource text followed by the slot ID;
        /// with ID 3 that text is followed by 3.
        /// </summary>
        public string Name { get { return item?.Name ?? string.Format("{0} {1}", Common.Properties.Resources.EPID_Loop, ID); } }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
