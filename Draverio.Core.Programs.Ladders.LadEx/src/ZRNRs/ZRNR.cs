/*
 * Holds the settings of a return-to-origin ladder extension: four port values made through the
 * parent unit, three choices taken from shared static lists, two speeds, two ramp times and three
 * flags. The settings move through a binary layout, a 14-column CSV row and a cell tree whose
 * names in TreeNames line up with Cells(). Clone and Load(ILadEx) reuse the binary layout through
 * a memory stream, and XML goes through the SaveBinary/LoadBinary helpers. Without a parent the
 * port values are null, and each path skips or blanks them. GetError reports the first port error,
 * and then checks whether both inputs have the same text.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.ZRNRs
{
    /// <summary>
    /// Return to the machine origin: the pulse output and direction ports, the near-point (DOG)
    /// and origin (Z) inputs, how and which way to return, and the speeds and ramp times.
    /// </summary>
    public class ZRNR : ILadEx, INotifyPropertyChanged
    {
        /// <summary>
        /// Each list has one wrapper per enum member, in declaration order. The constructor takes
        /// the first entry of each list as the default. Loads match by the enum's int value, so a
        /// selection is always one of these shared instances.
        /// </summary>
        public static readonly List<ZRNRDirection> G_Directions = Enum.GetValues(typeof(Enum_ZRNRDirection)).Cast<Enum_ZRNRDirection>().Select(e => new ZRNRDirection(e)).ToList();
        public static readonly List<ZRNRPole> G_Poles = Enum.GetValues(typeof(Enum_ZRNRPole)).Cast<Enum_ZRNRPole>().Select(e => new ZRNRPole(e)).ToList();
        public static readonly List<ZRNRReturnMode> G_ReturnModes = Enum.GetValues(typeof(Enum_ZRNRReturnMode)).Cast<Enum_ZRNRReturnMode>().Select(e => new ZRNRReturnMode(e)).ToList();

        /// <summary>
        /// These are static and shared by every instance. They are set from the first parent that
        /// is not null and then reused by every later ZRNR, even one made under another parent.
        /// </summary>
        public static ILadValType ValType_Output;
        public static ILadValType ValType_Input;

        private ILadUnit parent;
        private readonly ILadVal pulseoutput, pulsedirection, nearpoint, originsignal;

        public ZRNR(ILadUnit _parent)
        {
            // With a null parent the value types can stay null and NewVal returns null, so all
            // four ports are null.
            if (_parent != null)
            {
                ValType_Output = ValType_Output ?? _parent.CreateValType(Enum_IValDataType.BOOL, "Y0");
                ValType_Input = ValType_Input ?? _parent.CreateValType(Enum_IValDataType.BOOL, "X0");
            }
            parent = _parent;
            pulseoutput = NewVal(ValType_Output, "Y0");
            pulsedirection = NewVal(ValType_Output, "Y4");
            nearpoint = NewVal(ValType_Input, "X4");
            originsignal = NewVal(ValType_Input, "X5");
            Direction = G_Directions.First();
            Pole = G_Poles.First();
            ReturnMode = G_ReturnModes.First();
            BackVelocity = 10000;
            CrewVelocity = 1000;
            AccelerateTime = DecelerateTime = 100;
        }

        /// <summary>
        /// Returns null when there is no parent. Text is set only on a value that was actually
        /// created.
        /// </summary>
        private ILadVal NewVal(ILadValType type, string text)
        {
            var val = parent?.CreateVal(type);
            if (val != null) val.Text = text;
            return val;
        }

        public ILadVal PulseOutput { get { return pulseoutput; } }
        public ILadVal PulseDirection { get { return pulsedirection; } }
        public ILadVal NearPoint { get { return nearpoint; } }
        public ILadVal OriginSignal { get { return originsignal; } }
        public ZRNRDirection Direction { get; set; }
        public IList<ZRNRDirection> DirectionList { get { return G_Directions; } }
        public ZRNRPole Pole { get; set; }
        public IList<ZRNRPole> PoleList { get { return G_Poles; } }
        public ZRNRReturnMode ReturnMode { get; set; }
        public IList<ZRNRReturnMode> ReturnModeList { get { return G_ReturnModes; } }
        public int BackVelocity { get; set; }
        public int CrewVelocity { get; set; }
        public int AccelerateTime { get; set; }
        public int DecelerateTime { get; set; }
        public bool UsePositiveSignal { get; set; }
        public bool UseNegativeSignal { get; set; }
        public bool UseZeroSignal { get; set; }
        /// <summary>
        /// Drops null ports, so ForEachLadVal and GetError never pass on a null value.
        /// </summary>
        private IEnumerable<ILadVal> Vals { get { return new[] { pulseoutput, pulsedirection, nearpoint, originsignal }.Where(v => v != null); } }

        #region ILadEx
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return false; } }
        public bool IsFileUsed { get { return false; } }
        /// <summary>
        /// Changing the parent raises PropertyChanged but keeps the port values that were created
        /// through the constructor's parent.
        /// </summary>
        public ILadUnit Parent { get { return parent; } set { parent = value; IvProp(nameof(Parent)); } }

        /// <summary>
        /// Builds a fresh instance under the new parent and then copies this one's settings through
        /// the binary round trip in Load(ILadEx).
        /// </summary>
        public ILadEx Clone(ILadUnit _parent)
        {
            var ret = new ZRNR(_parent);
            ret.Load(this);
            return ret;
        }
        public void Load(ILadEx _that)
        {
            // An argument that is not a ZRNR is ignored and leaves every setting unchanged.
            if (!(_that is ZRNR that)) return;
            using (var ms = new MemoryStream())
            {
                // leaveOpen is true, so disposing the writer keeps the stream open; it can then be
                // rewound and read back.
                using (var bw = new BinaryWriter(ms, System.Text.Encoding.UTF8, true)) that.Save(bw);
                ms.Position = 0;
                using (var br = new BinaryReader(ms)) Load(br);
            }
        }
        /// <summary>
        /// Layout: the four port texts, direction, pole, return mode, the two speeds, the two ramp
        /// times and the three signal flags.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            // A null port writes an empty string, so the layout always begins with four strings.
            foreach (var val in new[] { pulseoutput, pulsedirection, nearpoint, originsignal }) bw.WriteSizedString(val?.Text ?? string.Empty);
            bw.Write((int)Direction.E); bw.Write((int)Pole.E); bw.Write((int)ReturnMode.E);
            bw.Write(BackVelocity); bw.Write(CrewVelocity); bw.Write(AccelerateTime); bw.Write(DecelerateTime);
            bw.Write(UsePositiveSignal); bw.Write(UseNegativeSignal); bw.Write(UseZeroSignal);
        }
        public void Load(BinaryReader br)
        {
            // The string is read even for a null port, so the fields after it stay aligned with
            // Save(BinaryWriter).
            foreach (var val in new[] { pulseoutput, pulsedirection, nearpoint, originsignal })
            {
                string text = br.ReadSizedString();
                if (val != null) val.Text = text;
            }
            int d = br.ReadInt32(), p = br.ReadInt32(), r = br.ReadInt32();
            // An enum number that no list entry has keeps the current choice instead of storing
            // null.
            Direction = G_Directions.FirstOrDefault(x => (int)x.E == d) ?? Direction;
            Pole = G_Poles.FirstOrDefault(x => (int)x.E == p) ?? Pole;
            ReturnMode = G_ReturnModes.FirstOrDefault(x => (int)x.E == r) ?? ReturnMode;
            BackVelocity = br.ReadInt32(); CrewVelocity = br.ReadInt32(); AccelerateTime = br.ReadInt32(); DecelerateTime = br.ReadInt32();
            UsePositiveSignal = br.ReadBoolean(); UseNegativeSignal = br.ReadBoolean(); UseZeroSignal = br.ReadBoolean();
            // An empty property name tells listeners that any property may have changed. The
            // fields above were set without their own notifications.
            IvProp(string.Empty);
        }
        public void Save(XElement xe) { this.SaveBinary(xe); }
        public void Load(XElement xe) { this.LoadBinary(xe); }
        public int SaveFile() { return -1; }
        public void LoadFile(int lpheader) { }
        public void Save(ICommProjectData data) { }
        public void Load(ICommProjectData data) { }
        public void Save(ILadUnit unit) { }
        public void Load(ILadUnit unit) { }
        public void Save(CsvWriter cw)
        {
            // The columns are in the same order as the binary layout. Load(CsvReader) needs all 14
            // of them.
            cw.WriteLine(pulseoutput?.Text, pulsedirection?.Text, nearpoint?.Text, originsignal?.Text, (int)Direction.E, (int)Pole.E, (int)ReturnMode.E,
                BackVelocity, CrewVelocity, AccelerateTime, DecelerateTime, UsePositiveSignal, UseNegativeSignal, UseZeroSignal);
        }
        public void Load(CsvReader cr)
        {
            string[] ss = cr.ReadLine();
            // A missing row, or one with fewer than 14 columns, leaves every setting unchanged.
            if (ss == null || ss.Length < 14) return;
            var vals = new[] { pulseoutput, pulsedirection, nearpoint, originsignal };
            for (int i = 0; i < 4; i++) if (vals[i] != null) vals[i].Text = ss[i];
            // When TryParse fails the result is 0, and 0 is then looked up like any other enum
            // number.
            int.TryParse(ss[4], out int d); int.TryParse(ss[5], out int p); int.TryParse(ss[6], out int r);
            Direction = G_Directions.FirstOrDefault(x => (int)x.E == d) ?? Direction;
            Pole = G_Poles.FirstOrDefault(x => (int)x.E == p) ?? Pole;
            ReturnMode = G_ReturnModes.FirstOrDefault(x => (int)x.E == r) ?? ReturnMode;
            // A column that does not parse sets the value to 0; for example "abc" in the
            // BackVelocity column gives 0.
            int.TryParse(ss[7], out int bv); BackVelocity = bv;
            int.TryParse(ss[8], out int cv); CrewVelocity = cv;
            int.TryParse(ss[9], out int at); AccelerateTime = at;
            int.TryParse(ss[10], out int dt); DecelerateTime = dt;
            // A flag that does not parse becomes false.
            bool.TryParse(ss[11], out bool up); UsePositiveSignal = up;
            bool.TryParse(ss[12], out bool un); UseNegativeSignal = un;
            bool.TryParse(ss[13], out bool uz); UseZeroSignal = uz;
        }
        public ILadExView CreateView() { return new ZRNRView(); }
        public bool CanEdit(ILadExView view) { return view is ZRNRView; }
        /// <summary>
        /// A port in error, else the near point and the origin signal on the same input.
        /// </summary>
        public ILadExError GetError()
        {
            // Only the first error is reported, checking the ports in the order output, direction,
            // near point, origin.
            var val = Vals.FirstOrDefault(v => v.Error != null);
            if (val != null) return new LadExError(val.Error.ToString());
            // The two inputs are compared by their text, so the same address text on both is
            // reported as SameInput.
            if (nearpoint != null && originsignal != null && nearpoint.Text == originsignal.Text)
                return new LadExError(new ZRNRValError(Enum_IValError.SameInput).ToString());
            return null;
        }
        public void ForEachLadVal(Action<ILadVal> action)
        {
            if (action == null) return;
            foreach (var val in Vals) action(val);
        }
        public void NoticeDeviceChanged() { }
        /// <summary>
        /// Must stay index-aligned with Cells(), one name for each of the 14 cells.
        /// </summary>
        private static readonly string[] TreeNames = { nameof(PulseOutput), nameof(PulseDirection), nameof(NearPoint), nameof(OriginSignal), nameof(Direction), nameof(Pole), nameof(ReturnMode),
            nameof(BackVelocity), nameof(CrewVelocity), nameof(AccelerateTime), nameof(DecelerateTime), nameof(UsePositiveSignal), nameof(UseNegativeSignal), nameof(UseZeroSignal) };
        /// <summary>The settings in the order Save(BinaryWriter) writes them.</summary>
        private object[] Cells()
        {
            // Null ports become empty strings, so there are always 14 cells.
            return new object[] { pulseoutput?.Text ?? string.Empty, pulsedirection?.Text ?? string.Empty, nearpoint?.Text ?? string.Empty, originsignal?.Text ?? string.Empty,
                (int)Direction.E, (int)Pole.E, (int)ReturnMode.E, BackVelocity, CrewVelocity, AccelerateTime, DecelerateTime, UsePositiveSignal, UseNegativeSignal, UseZeroSignal };
        }
        public ILadExTree GetTree() { return LadExHelper.CellTree("ZRNR", TreeNames, Cells()); }
        /// <summary>
        /// Passes TreeNames and the current Cells() to the helper, with Load as the callback.
        /// </summary>
        public void Load(ILadExTree tree) { LadExHelper.LoadCells(tree, TreeNames, Cells(), Load); }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
