/*
 * A ladder extension element that keeps five operand values tied to its parent ladder unit's slots
 * 0 to 4, together with an interrupt choice, an enable-signal choice and two addresses. Operand
 * values are moved by copying their Text: to and from another instance, unit slots and tree nodes.
 * The interrupt and enable-signal settings go through binary streams, a file header and the IDVIT
 * numeric parameters. Interrupt choices are filtered by support for the current project device,
 * and the device-change hooks warn about an unsupported interrupt and remap it by IdentifyName.
 * The XML, comm-data and CSV save and load methods do nothing.
 */
using Draverio.Common;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.DVITs
{
    public partial class DVIT : ILadEx, INotifyPropertyChanged, IDVIT, IDeviceChangeCounselor
    {
        /// <summary>
        /// An operand value is created only for a non-null parent slot, using that slot's type.
        /// With no parent or a missing slot the operand stays null, which is why every later copy
        /// checks both sides for null. The defaults are written straight to the fields, so no
        /// PropertyChanged is raised.
        /// </summary>
        public DVIT(ILadUnit _parent)
        {
            parent = _parent;
            if (parent != null)
            {
                if (parent[0] != null) freq = parent.CreateVal(parent[0].Type);
                if (parent[1] != null) pulse = parent.CreateVal(parent[1].Type);
                if (parent[2] != null) acce = parent.CreateVal(parent[2].Type);
                if (parent[3] != null) output = parent.CreateVal(parent[3].Type);
                if (parent[4] != null) direct = parent.CreateVal(parent[4].Type);
            }
            // InterruptionList is empty when there is no current device, so the default interrupt
            // is then null; otherwise it is the lowest-valued supported entry.
            interruption = InterruptionList.FirstOrDefault();
            enablesignal = EnableSignalList.FirstOrDefault();
        }
    }

    public partial class DVIT
    {
        private ILadUnit parent;
        private ILadVal freq;
        private ILadVal pulse;
        private ILadVal acce;
        private ILadVal output;
        private ILadVal direct;
        private DVITInterruption interruption;
        private DVITEnableSignal enablesignal;
        private int interruptionaddress;
        private int enablesignaladdress;
    }

    public partial class DVIT
    {
        public ILadUnit Parent { get { return parent; } set { _SetParent(value); } }
        public ILadVal Freq { get { return freq; } }
        public ILadVal Pulse { get { return pulse; } }
        public ILadVal Acce { get { return acce; } }
        public ILadVal Output { get { return output; } }
        public ILadVal Direct { get { return direct; } }
        public DVITInterruption Interruption { get { return interruption; } set { _SetInterruption(value); } }
        /// <summary>
        /// Rebuilt on every read from the shared static list, keeping only entries that support the
        /// current device. The entries are the shared instances, which lets GetError compare by
        /// reference.
        /// </summary>
        public IList<DVITInterruption> InterruptionList
        {
            get
            {
                var dev = App.MC?.Pro?.Device;
                if (dev == null) return new List<DVITInterruption>();
                else return _G_Interruptions.Where(_iptr => _iptr.IsSupport(dev)).ToList();
            }
        }
        public DVITEnableSignal EnableSignal { get { return enablesignal; } set { _SetEnableSignal(value); } }
        /// <summary>
        /// Unlike InterruptionList, this returns the shared static list itself, unfiltered.
        /// </summary>
        public IList<DVITEnableSignal> EnableSignalList { get { return _G_EnableSignals; } }
        public int InterruptionAddress { get { return interruptionaddress; } set { _SetInterruptionAddress(value); } }
        public int EnableSignalAddress { get { return enablesignaladdress; } set { _SetEnableSignalAddress(value); } }
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return true; } }
        public bool IsFileUsed { get { return true; } }
    }

    public partial class DVIT
    {
        /// <summary>
        /// Builds a fresh element against the new parent so its operands match that parent's slot
        /// types, then copies state through Load.
        /// </summary>
        public ILadEx Clone(ILadUnit _parent)
        {
            var ecam = new DVIT(_parent);
            ecam.Load(this);
            return ecam;
        }

        /// <summary>
        /// Input that is not a DVIT is ignored without error. Interrupt and enable-signal
        /// references are shared rather than copied, which is harmless because they are the static
        /// shared instances.
        /// </summary>
        public void Load(ILadEx _that)
        {
            if (!(_that is DVIT)) return;
            var that = (DVIT)_that;

            if (Freq != null && that.Freq != null) Freq.Text = that.Freq.Text;
            if (Pulse != null && that.Pulse != null) Pulse.Text = that.Pulse.Text;
            if (Acce != null && that.Acce != null) Acce.Text = that.Acce.Text;
            if (Output != null && that.Output != null) Output.Text = that.Output.Text;
            if (Direct != null && that.Direct != null) Direct.Text = that.Direct.Text;
            Interruption = that.Interruption;
            InterruptionAddress = that.InterruptionAddress;
            EnableSignal = that.EnableSignal;
            EnableSignalAddress = that.EnableSignalAddress;
        }

        public void Save(XElement xe) { }
        public void Load(XElement xe) { }

        /// <summary>
        /// Writes 12 bytes in a fixed order: interrupt enum and enable-signal enum as UInt16, then
        /// both addresses as UInt32. A null interrupt is written as 0. EnableSignal must be set,
        /// because it is read without a null check.
        /// </summary>
        public void Save(System.IO.BinaryWriter bw) {
            bw.Write((UInt16?)Interruption?.E ?? default(UInt16));
            bw.Write((UInt16)(EnableSignal.E));
            bw.Write((UInt32)InterruptionAddress);
            bw.Write((UInt32)EnableSignalAddress);
        }
        /// <summary>
        /// Reads in the same order as Save(BinaryWriter). The interrupt is looked up in the current
        /// device's list, so a value the device does not support becomes null. A stored 0 maps to
        /// whichever supported entry has value 0, if any.
        /// </summary>
        public void Load(System.IO.BinaryReader br){
            Enum_DVITInterruption e0 = (Enum_DVITInterruption)br.ReadUInt16();
            Enum_DVITEnableSignal e1 = (Enum_DVITEnableSignal)br.ReadUInt16();
            Interruption = InterruptionList.FirstOrDefault(_item => _item.E == e0);
            EnableSignal = EnableSignalList.FirstOrDefault(_item => _item.E == e1);
            InterruptionAddress = (int)br.ReadUInt32();
            EnableSignalAddress = (int)br.ReadUInt32();
        }
        /// <summary>
        /// Allocates a DVITTable header, stamps it with the network ID and the parent unit's X and
        /// Y cast to UInt16, and fills the same four settings as the binary save. It returns the
        /// header handle.
        /// </summary>
        public int SaveFile() {
            var lph = FileFormat.AllocHeader(FileHeaderTypes.DVITTable);
            var hd = (DVITTableHeader)lph.Header;
            if (parent != null)
            {
                if (parent.Parent != null) hd.wNetworkID = (UInt16)parent.Parent.ID;
                hd.wX = (UInt16)parent.X;
                hd.wY = (UInt16)parent.Y;
            }
            hd.wITType = (UInt16?)Interruption?.E ?? default(UInt16);
            hd.wENType = (UInt16)EnableSignal.E;
            hd.dwITAddr = (UInt32)InterruptionAddress;
            hd.dwENAddr = (UInt32)EnableSignalAddress;
            return lph.LPHeader;
        }
        /// <summary>
        /// A handle of 0 or below means no header and leaves the state unchanged. The network and
        /// position fields are not read back.
        /// </summary>
        public void LoadFile(int lp) {
            if (lp <= 0) return;
            var hd = (DVITTableHeader)FileFormat.GetHeader(lp, FileHeaderTypes.DVITTable);
            Interruption = InterruptionList.FirstOrDefault(_itpr => (UInt16)_itpr.E == hd.wITType);
            EnableSignal = EnableSignalList.FirstOrDefault(_sign => (UInt16)_sign.E == hd.wENType);
            InterruptionAddress = (int)hd.dwITAddr;
            EnableSignalAddress = (int)hd.dwENAddr;
        }

        public void Save(ICommProjectData data) { }

        public void Load(ICommProjectData data) { }

        public void Save(CsvWriter cw) { }

        public void Load(CsvReader cr) { }
    }

    public partial class DVIT
    {
        /// <summary>
        /// Slot 5 gets "K" followed by the interrupt ID, for example ID 3 gives "K3", or an empty
        /// string when no interrupt is chosen.
        /// </summary>
        public void Save(ILadUnit unit)
        {
            if (Freq != null && unit[0] != null) unit[0].Text = Freq.Text;
            if (Pulse != null && unit[1] != null) unit[1].Text = Pulse.Text;
            if (Acce != null && unit[2] != null) unit[2].Text = Acce.Text;
            if (Output != null && unit[3] != null) unit[3].Text = Output.Text;
            if (Direct != null && unit[4] != null) unit[4].Text = Direct.Text;
            if (unit[5] != null) unit[5].Text = Interruption != null ? ("K" + Interruption.ID.ToString()) : string.Empty;
        }
        /// <summary>
        /// Slot 5 is read with GetInt and matched by ID among the supported interrupts. If that
        /// slot is null the interrupt is left as it was, and the enable signal and addresses are
        /// never touched here.
        /// </summary>
        public void Load(ILadUnit unit)
        {
            if (Freq != null && unit[0] != null) Freq.Text = unit[0].Text;
            if (Pulse != null && unit[1] != null) Pulse.Text = unit[1].Text;
            if (Acce != null && unit[2] != null) Acce.Text = unit[2].Text;
            if (Output != null && unit[3] != null) Output.Text = unit[3].Text;
            if (Direct != null && unit[4] != null) Direct.Text = unit[4].Text;
            if (unit[5] != null) Interruption = InterruptionList.FirstOrDefault(_itpr => _itpr.ID == unit[5].GetInt());
        }
        /// <summary>
        /// The Interruption node holds the enum name. A null interrupt is written as the
        /// K0_X0RisingEdge name, so reloading this tree selects that entry when it is supported.
        /// </summary>
        public ILadExTree GetTree()
        {
            return new LadExTree("DVIT", null)
            {
                Children = {
                    new LadExTree("Freq", Freq?.Text),
                    new LadExTree("Pulse", Pulse?.Text),
                    new LadExTree("Acce", Acce?.Text),
                    new LadExTree("Output", Output?.Text),
                    new LadExTree("Direct", Direct?.Text),
                    new LadExTree("Interruption", (Interruption?.E ?? Enum_DVITInterruption.K0_X0RisingEdge).ToString()),
                }
            };
        }
        /// <summary>
        /// Nodes are matched by name and unknown names are skipped. Interruption is matched by
        /// comparing enum names against the supported list, and no match sets null.
        /// </summary>
        public void Load(ILadExTree tree)
        {
            for (int i = 0; i < tree.Count; ++i)
            {
                var child = tree[i];
                if (child == null) continue;
                switch (child.Name)
                {
                    case "Freq": if (Freq != null && child.Data != null) Freq.Text = child.Data.ToString(); continue;
                    case "Pulse": if (Pulse != null && child.Data != null) Pulse.Text = child.Data.ToString(); continue;
                    case "Acce": if (Acce != null && child.Data != null) Acce.Text = child.Data.ToString(); continue;
                    case "Output": if (Output != null && child.Data != null) Output.Text = child.Data.ToString(); continue;
                    case "Direct": if (Direct != null && child.Data != null) Direct.Text = child.Data.ToString(); continue;
                    case "Interruption": Interruption = InterruptionList.FirstOrDefault(_itrp => _itrp.E.ToString().Equals(child.Data.ToString())); continue;
                    default: continue;
                }
            }
        }
        public ILadExView CreateView() { return new DVITView(); }
        public bool CanEdit(ILadExView view) { return view is DVITView; }
        /// <summary>
        /// Returns null when the setting is valid. Otherwise it reports a missing interrupt first,
        /// then one that is not in the current device's supported list, checked by reference.
        /// </summary>
        public ILadExError GetError()
        {
            if (Interruption == null) return new LadExError(Resources.DVIT_Interruption_IsNull);
            if (!InterruptionList.Any(_itpr => _itpr == Interruption)) return new LadExError(Resources.Unsupported_Interrupt);
            return null;
        }
        /// <summary>
        /// Every operand is passed, including null ones, so the action must accept null.
        /// </summary>
        public void ForEachLadVal(Action<ILadVal> action)
        {
            action?.Invoke(Freq);
            action?.Invoke(Pulse);
            action?.Invoke(Acce);
            action?.Invoke(Output);
            action?.Invoke(Direct);
        }
        public void NoticeDeviceChanged() { }
    }

    public partial class DVIT
    {
        /// <summary>
        /// Id 0 reports the interrupt enum value with 1000 removed when it is above 1000: 1005
        /// gives 5 and 7 stays 7. A null interrupt gives 0, and unknown ids give 0.
        /// </summary>
        int IDVIT.GetCPara(int id)
        {
            switch (id)
            {
                case 0: return Interruption == null ? 0 : (int)Interruption.E > 1000 ? (int)Interruption.E - 1000 : (int)Interruption.E;
                case 1: return InterruptionAddress;
                // Requires EnableSignal to be set.
                case 2: return (int)EnableSignal.E;
                case 3: return EnableSignalAddress;
                default: return 0;
            }
        }
        void IDVIT.SetCPara(int id, int value)
        {
            switch (id)
            {
                // This matches the value as GetCPara reports it, with 1000 taken from values above
                // 1000. An unmatched value sets null.
                case 0: Interruption = InterruptionList.FirstOrDefault(_itrp => ((int)_itrp.E > 1000 ? (int)_itrp.E - 1000 : (int)_itrp.E) == value); break;
                case 1: InterruptionAddress = value; break;
                case 2: EnableSignal = EnableSignalList.FirstOrDefault(_sign => (int)_sign.E == value); break;
                case 3: EnableSignalAddress = value; break;
            }
        }
    }

    public partial class DVIT
    {
        /// <summary>
        /// Runs lazily as an iterator. It yields one warning only when the current interrupt does
        /// not support the new device and no entry that does support it shares its IdentifyName.
        /// The message carries the ladder name, network ID, row and interrupt, with a placeholder
        /// for each link missing from the parent chain.
        /// </summary>
        IEnumerable<string> IDeviceChangeCounselor.HappensWhileChange(IDevice old_device, IDevice new_device)
        {
            if (interruption == null) yield break;
            if (!interruption.IsSupport(new_device) && _G_Interruptions.FirstOrDefault(_itpr => _itpr.IsSupport(new_device) ? _itpr.IdentifyName == interruption.IdentifyName : false) == null)
                yield return string.Format(Resources.Format_DVITInterruptionNotSupported_0Lad_1Net_2Row_3Name,
                    parent?.Parent?.Parent?.Name ?? Resources.UnknownValue, parent?.Parent?.ID.ToString() ?? Resources.UnknownValue, parent?.Y.ToString() ?? Resources.UnknownValue, interruption);
        }
        /// <summary>
        /// The lookup uses InterruptionList, which is based on the application's current device
        /// rather than the new_device argument. The lambda reads the old interrupt field, because
        /// the assignment happens only after FirstOrDefault returns.
        /// </summary>
        void IDeviceChangeCounselor.ExecuteAfterChanged(IDevice old_device, IDevice new_device)
        {
            if (interruption == null) return;
            if (!interruption.IsSupport(new_device))
            {
                Interruption = InterruptionList.FirstOrDefault(_itpr => _itpr.IdentifyName == interruption.IdentifyName);
                // Rewrites slot 5 in the same "K" plus ID form as Save(ILadUnit), so the unit text
                // follows the remapped interrupt.
                if (parent != null && parent[5] != null) parent[5].Text = Interruption != null ? ("K" + Interruption.ID.ToString()) : string.Empty;
            }
        }
    }

    public partial class DVIT
    {
        /// <summary>
        /// Each setter assigns and then notifies without comparing against the old value, so
        /// assigning an equal value still raises PropertyChanged.
        /// </summary>
        protected void _SetParent(ILadUnit value) { parent = value; IvProp(nameof(Parent)); }
        protected void _SetInterruption(DVITInterruption value) { interruption = value; IvProp(nameof(Interruption)); }
        protected void _SetInterruptionAddress(int value) { interruptionaddress = value; IvProp(nameof(InterruptionAddress)); }
        protected void _SetEnableSignal(DVITEnableSignal value) { enablesignal = value; IvProp(nameof(EnableSignal)); }
        protected void _SetEnableSignalAddress(int value) { enablesignaladdress = value; IvProp(nameof(EnableSignalAddress)); }
    }

    public partial class DVIT
    {
        // 添加 INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged = null;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }

    public partial class DVIT
    {
        /// <summary>
        /// Built once, with one shared instance per enum member in Enum.GetValues order, which
        /// sorts by underlying value. Every DVIT uses these same objects, so reference comparisons
        /// between instances hold.
        /// </summary>
        public static readonly List<DVITInterruption> _G_Interruptions = ((Enum_DVITInterruption[])Enum.GetValues(typeof(Enum_DVITInterruption))).Cast<Enum_DVITInterruption>().Select(e => new DVITInterruption(e)).ToList();
        public static readonly List<DVITEnableSignal> _G_EnableSignals = ((Enum_DVITEnableSignal[])Enum.GetValues(typeof(Enum_DVITEnableSignal))).Cast<Enum_DVITEnableSignal>().Select(e => new DVITEnableSignal(e)).ToList();
    }
}
