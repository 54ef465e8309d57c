/*
 * Builds an in-memory description of a controller model from an XML definition tree and answers
 * capability questions about it. The constructor first copies or clones values from the parent
 * device, or uses root defaults when there is no parent. It then overrides them from the element's
 * attributes and child elements. Nested Device elements become children, built recursively with
 * this device as their parent. After parsing, the register value types are filtered by series
 * flags into the register range list. The instance methods then use that state to emit C extern
 * declarations, to check a connected controller's identity and IAP version, and to decide bit-band
 * support.
 */
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.IO;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Version = Draverio.Common.Version;
namespace Draverio.Core.Programs.Devices
{
    public class Device : IDevice
    {
        /// <summary>
        /// Shared registry searched by the static lookups, each returning the first match in list
        /// order or null; the constructor does not add devices to it.
        /// </summary>
        public static readonly List<Device> List = new List<Device>();
        /// <summary>
        /// Matches IdentifyCode, which is parsed as hexadecimal from the Code attribute, so a Code
        /// of "1A" is found with Get(26).
        /// </summary>
        public static Device Get(int _ic) { return Device.List.FirstOrDefault((_dev) => { return _dev.IdentifyCode == _ic; }); }
        /// <summary>
        /// The comparison is ordinal and case-sensitive, so "ab" does not find a device named "AB".
        /// </summary>
        public static Device Get(string _name) { return Device.List.FirstOrDefault((_dev) => { return _dev.Name.Equals(_name); }); }
        /// <summary>
        /// NameInFaster equals Name unless the XML supplies a NameInFaster attribute.
        /// </summary>
        public static Device GetInFaster(string _nameinfaster) { return Device.List.FirstOrDefault((_dev) => { return _dev.NameInFaster.Equals(_nameinfaster); }); }
        public static bool IsOrdered = false;
        public static readonly List<Device> OrderedList = new List<Device>();
        public bool IsUsed { get { return isused; } set { isused = value; } }
        /// <summary>
        /// When no series was set, this walks up the parent chain, so a child without its own
        /// series reports its nearest ancestor's; assigning null restores that fallback.
        /// </summary>
        public DeviceSeries Series { get { return this.series ?? this.parent?.Series; } set { this.series = value; } }
        IDeviceSeries IDevice.Series { get { return this.Series; } }
        public Device Parent { get { return this.parent; } }
        IDevice IDevice.Parent { get { return this.Parent; } }
        public IList<Device> Children { get { return this.children; } }
        IEnumerable<IDevice> IDevice.Children { get { return this.Children; } }
        public IList<DeviceInterruption> Interruptions { get { return this.interruptions; } }
        IEnumerable<IDeviceInterruption> IDevice.Interruptions { get { return this.Interruptions; } }
        public IList<DeviceCOMInfo> COMInfos { get { return this.cominfos; } }
        IEnumerable<IDeviceCOMInfo> IDevice.COMInfos { get { return this.COMInfos; } }
        public DeviceNETInfo NETInfo { get { return this.netinfo; } }
        IDeviceNETInfo IDevice.NETInfo { get { return this.NETInfo; } }
        public IList<IAnaInTemplate> AnaIns { get { return this.anains; } }
        public IList<IAnaOutTemplate> AnaOuts { get { return this.anaouts; } }
        public int IdentifyCode { get { return this.identifycode; } set { this.identifycode = value; } }
        public string Name { get { return this.name; } set { this.name = value; } }
        public string NameInFaster { get { return this.nameinfaster; } set { this.nameinfaster = value; } }
        /// <summary>
        /// An empty or null display name falls back to Name, so assigning an empty string restores
        /// the default.
        /// </summary>
        public string ShowName { get { return !string.IsNullOrEmpty(this.showname) ? this.showname : this.name; } set { this.showname = value; } }
        public IList<IValBaseType> Vals { get { return this.vals; } }
        IEnumerable<IValBaseType> IDevice.Vals { get { return this.vals; } }
        public IList<DeviceRegisterRangeItem> Ranges { get { return this.ranges; } }
        IEnumerable<IDeviceRegisterRangeItem> IDevice.Ranges { get { return this.ranges; } }
        public DeviceHolding Holding { get { return this.holding; } }
        IDeviceHolding IDevice.Holding { get { return this.holding; } }
        public MPropertiesCollection Properties { get { return this.properties; } }
        public DeviceTECAMAbility TECAMAbility { get { return this.tecamability; } }
        IDeviceTECAMAbility IDevice.TECAMAbility { get { return this.tecamability; } }
        public IDeviceModuleList ModuleLimitation { get { return this.modulelimitation; } set { this.modulelimitation = value; } }
        public int PulseCount { get { return this.pulsecount; } set { this.pulsecount = value; } }
        public int FilterCount { get { return this.filtercount; } set { this.filtercount = value; } }
        public int UsbPackSize { get { return this.usbpacksize; } set { this.usbpacksize = value; } }
        public int BinMaxSize { get { return this.binmaxsize; } set { this.binmaxsize = value; } }
        public int CStackLimit { get { return this.cstacklimit; } set { this.cstacklimit = value; } }
        /// <summary>
        /// These flag tests read the series field rather than the Series property; each is false
        /// while that field is null.
        /// </summary>
        public bool IsMultiPulse { get { return this.series != null && (this.series.E & Enum_DeviceSeries.PLC_MultiPulse) != 0; } }
        public bool IsMini { get { return this.series != null && (this.series.E & Enum_DeviceSeries.PLC_Mini) != 0; } }
        public bool IsRT1061 { get { return this.series != null && (this.series.E & Enum_DeviceSeries.PLC_RT1061) != 0; } }
        public bool IsHPM { get { return this.series != null && (this.series.E & Enum_DeviceSeries.PLC_HPM) != 0; } }
        public bool IsMC { get { return this.series != null && (this.series.E & Enum_DeviceSeries.MC) != 0; } }
        /// <summary>
        /// True when either the AIO or the AIO_GT bit is set.
        /// </summary>
        public bool IsAIO { get { return this.series != null && (this.series.E & (Enum_DeviceSeries.AIO | Enum_DeviceSeries.AIO_GT)) != 0; } }
        public IDeviceCpu Cpu { get { return this.cpu; } set { this.cpu = value; } }
        public bool IsSupportPlsBlock { get { return this.issupportplsblock; } set { this.issupportplsblock = value; } }
        public string SpecialRegistersSymbol { get { return this.specialregisterssymbol; } set { this.specialregisterssymbol = value; } }
        public bool DisableExpansionModule { get { return this.disableexpansionmodule; } set { this.disableexpansionmodule = value; } }
        public bool AttachCANModule { get { return this.attachcanmodule; } set { this.attachcanmodule = value; } }
        public bool CANModule { get { return this.canmodule; } set { this.canmodule = value; } }
        public Enum_IExModUnitType CANModuleType { get { return this.canmoduletype; } set { this.canmoduletype = value; } }
        public string CANModuleConfigFile { get { return this.canmoduleconfigfile; } set { this.canmoduleconfigfile = value; } }
        public string HMIModule { get { return this.hmimodule; } set { this.hmimodule = value; } }
        public IList<string> OtherHMIModules { get { return this.otherhmimodules; } }
        public bool AllowPlugins { get { return this.allowplugins; } set { this.allowplugins = value; } }
        public int PluginCapacity { get { return this.plugincapacity; } set { this.plugincapacity = value; } }
        public IList<IValLimit> ValueLimits { get { return this.valuelimits; } }
        public Version MinorIapVersion { get { return minoriapversion; } }
        public Version MajorIapVersion { get { return majoriapversion; } }
        public bool ForceUse { get { return forceuse; } }
        public bool IsUseExtraLibrary { get { return isuseextralibrary; } }
        public bool IsXHSC { get { return isxhsc; } }
        private bool isused = true;
        private DeviceSeries series;
        private Device parent;
        private List<Device> children;
        private List<DeviceInterruption> interruptions;
        private List<DeviceCOMInfo> cominfos;
        private DeviceNETInfo netinfo;
        private List<IAnaInTemplate> anains;
        private List<IAnaOutTemplate> anaouts;
        private int identifycode;
        private string name;
        private string nameinfaster;
        private string showname;
        private List<IValBaseType> vals;
        private List<DeviceRegisterRangeItem> ranges;
        private DeviceHolding holding;
        private MPropertiesCollection properties;
        private DeviceTECAMAbility tecamability;
        private IDeviceModuleList modulelimitation;
        private int pulsecount;
        private int filtercount;
        private int usbpacksize;
        private int binmaxsize;
        private int cstacklimit;
        private IDeviceCpu cpu;
        private bool issupportplsblock;
        private string specialregisterssymbol;
        private bool disableexpansionmodule;
        private bool attachcanmodule;
        private bool canmodule;
        private Enum_IExModUnitType canmoduletype;
        private string canmoduleconfigfile;
        private string hmimodule;
        /// <summary>
        /// Not inherited from the parent; it is filled only by this device's own
        /// OtherHMIModuleNames element.
        /// </summary>
        private List<string> otherhmimodules = new List<string>();
        private bool allowplugins;
        /// <summary>
        /// No XML element sets this, so every device starts at 2 until a caller assigns it.
        /// </summary>
        private int plugincapacity = 2;
        private List<IValLimit> valuelimits = new List<IValLimit>();
        /// <summary>
        /// Together with majoriapversion, the defaults let CanDownload accept any IAP version from
        /// 0.0.0 through 999.999.999.
        /// </summary>
        private Version minoriapversion = new Version(0, 0, 0);
        private Version majoriapversion = new Version(999, 999, 999);
        private bool forceuse;
        private bool isuseextralibrary;
        private bool isxhsc;
        /// <summary>
        /// Values inherited from the parent are set first, so the elements parsed below can
        /// override them. The IAP version limits, ForceUse, IsXHSC, the network option,
        /// DisableExpansionModule and the HMI modules are not inherited and start at their
        /// defaults. The series is given here, or taken from the parent, so that the register
        /// ranges below are built for it.
        /// </summary>
        public Device(Device _parent, XElement xe, DeviceSeries _series = null)
        {
            // A missing IsUsed attribute leaves the device in use.
            this.isused = xe.GetB("IsUsed", true);
            this.parent = _parent;
            this.series = _series ?? this.parent?.series;
            // Clones each register value type from the parent, or from the global ValBaseType.List
            // for a root device. The MemoryCapacity and range steps below therefore work on this
            // device's copies. Cast throws if any entry is not a ValBaseType.
            this.vals = (((IEnumerable<IValBaseType>)this.parent?.Vals) ?? ValBaseType.List).Cast<ValBaseType>().Select<ValBaseType, IValBaseType>(t => t.Clone()).ToList();
            this.children = new List<Device>();
            this.ranges = new List<DeviceRegisterRangeItem>();
            this.interruptions = new List<DeviceInterruption>();
            this.cominfos = new List<DeviceCOMInfo>();
            this.anains = new List<IAnaInTemplate>();
            this.anaouts = new List<IAnaOutTemplate>();
            // Cloned, so HoldingCapability edits below change this device's copy, not the
            // parent's.
            this.holding = this.parent?.Holding?.Clone() ?? new DeviceHolding();
            this.properties = new MPropertiesCollection();
            this.tecamability = this.parent?.TECAMAbility?.Clone() ?? new DeviceTECAMAbility();
            // Root defaults for the following settings: 2 pulse outputs, 8 filters, a USB pack of
            // 51200 bytes (1024 * 50), a binary limit of 327680 bytes (1024 * 320) and a stack
            // limit of 512.
            this.pulsecount = this.parent?.pulsecount ?? 2;
            this.filtercount = this.parent?.filtercount ?? 8;
            this.usbpacksize = this.parent?.usbpacksize ?? 1024 * 50;
            this.binmaxsize = this.parent?.binmaxsize ?? 1024 * 320;
            this.cstacklimit = this.parent?.cstacklimit ?? 512;
            this.issupportplsblock = this.parent?.issupportplsblock ?? false;
            this.name = xe.GetV("Name");
            this.showname = xe.GetV("ShowName", null);
            this.isuseextralibrary = xe.GetB("IsUseExtraLibrary", false);
            // This provisional value is replaced if a NameInFaster attribute is found below.
            this.nameinfaster = name;
            // HexNumber parsing takes bare digits only, so "0x1A" or any other non-hex text throws
            // FormatException and aborts construction of this device.
            this.identifycode = int.Parse(xe.GetV("Code"), System.Globalization.NumberStyles.HexNumber);
            this.attachcanmodule = this.parent?.attachcanmodule ?? false;
            this.canmodule = this.parent?.canmodule ?? false;
            // A root device starts with 0xff cast to the enum; CANModuleName replaces it only when
            // its text parses.
            this.canmoduletype = this.parent?.canmoduletype ?? (Enum_IExModUnitType)0xff;
            this.canmoduleconfigfile = this.parent?.canmoduleconfigfile ?? string.Empty;
            this.specialregisterssymbol = this.parent?.specialregisterssymbol ?? string.Empty;
            // Only the NameInFaster attribute is read here; IsUsed, Name, ShowName,
            // IsUseExtraLibrary and Code were read above.
            foreach (XAttribute xa in xe.Attributes())
            {
                if (xa.Name.LocalName == "NameInFaster")
                {
                    this.nameinfaster = xa.Value;
                    // A "{0}" placeholder is filled with Name. For example, NameInFaster="{0}-F"
                    // with Name "A1" gives "A1-F".
                    if (this.nameinfaster.Contains("{0}"))
                    {
                        this.nameinfaster = string.Format(this.nameinfaster, this.name);
                    }
                }
            }
            // First pass over child elements. A nested Device element matches no case and does not
            // start with "Com", so it is skipped here and built in the second pass.
            foreach (XElement i in xe.Elements())
            {
                switch (i.Name.LocalName)
                {
                    // A value that fails to parse keeps the inherited or default value, and so do
                    // the other capability elements.
                    case "PulseCapability": { int v = 0; if (int.TryParse(i.Value, out v)) this.pulsecount = v; break; }
                    case "FilterCapability": { int v = 0; if (int.TryParse(i.Value, out v)) this.filtercount = v; break; }
                    case "UsbDownloadCapability": { int v = 0; if (int.TryParse(i.Value, out v)) this.usbpacksize = v; break; }
                    case "ExecutionCapacity": { int v = 0; if (int.TryParse(i.Value, out v)) this.binmaxsize = v; break; }
                    case "StackCapacity": { int v = 0; if (int.TryParse(i.Value, out v)) this.cstacklimit = v; break; }
                    case "HoldingCapability":
                        {
                            Enum_IValBaseType ebase = default(Enum_IValBaseType);
                            Enum_IDeviceHoldingItem ehold = default(Enum_IDeviceHoldingItem);
                            string key = i.GetV("Name");
                            ebase = default(Enum_IValBaseType);
                            ehold = default(Enum_IDeviceHoldingItem);
                            // CV200 and CV235 both map to the CV register type with their own
                            // holding kind. Any other name is parsed as a register type name with
                            // the default holding kind. A name that parses to no type leaves ebase
                            // at the enum's default value.
                            switch (key)
                            {
                                case "CV200": { ebase = Enum_IValBaseType.CV; ehold = Enum_IDeviceHoldingItem.CV200; break; }
                                case "CV235": { ebase = Enum_IValBaseType.CV; ehold = Enum_IDeviceHoldingItem.CV235; break; }
                                default:
                                    {
                                        Enum.TryParse(key, out ebase);
                                        ehold = default(Enum_IDeviceHoldingItem);
                                        break;
                                    }
                            }
                            // The element is ignored when no register type of this device has the
                            // chosen kind.
                            IValBaseType bas = vals.FirstOrDefault(_bas => _bas.E == ebase);
                            if (bas != null)
                            {
                                // Each missing attribute falls back to the register type's own
                                // Start, End or Count.
                                int mininum = i.GetI("Mininum", bas.Start);
                                int maxinum = i.GetI("Maxinum", bas.End);
                                int capacity = i.GetI("Capacity", bas.Count);
                                // The match compares the register type kind of Core, so an item
                                // cloned from the parent is replaced as well. Removing it first
                                // keeps at most one item per holding kind and type.
                                DeviceHoldingItem hold2 = holding.Items.FirstOrDefault(_hold => _hold.E == ehold && _hold.Core?.E == ebase);
                                DeviceHoldingItem hi = new DeviceHoldingItem(ehold, bas);
                                hi.Start = mininum;
                                // The bounds are inclusive, so Mininum 0 and Maxinum 199 give a
                                // Count of 200.
                                hi.Count = maxinum - mininum + 1;
                                hi.Capacity = capacity;
                                if (hold2 != null) holding.Items.Remove(hold2);
                                holding.Items.Add(hi);
                            }
                            break;
                        }
                    case "MemoryCapacity":
                        {
                            Enum_IValBaseType ebase = default(Enum_IValBaseType);
                            int v = 0;
                            // Both the Name attribute, as a register type name, and the element
                            // text, as a count, must parse; otherwise the element is ignored.
                            if (Enum.TryParse(i.GetV("Name"), out ebase) && int.TryParse(i.Value, out v))
                            {
                                // Indexes vals by the enum's numeric value, which requires vals to
                                // be in Enum_IValBaseType order. An index past the end throws.
                                ValBaseType vb = (ValBaseType)vals[(int)ebase];
                                if (vb != null)
                                {
                                    vb.Count = v;
                                }
                            }
                            break;
                        }
                    case "SpecialRegistersSymbol": { this.specialregisterssymbol = i.Value; break; }
                    case "AttachCANModule": { bool v = false; if (bool.TryParse(i.Value, out v)) this.attachcanmodule = v; break; }
                    case "CANModule": { bool v = false; if (bool.TryParse(i.Value, out v)) this.canmodule = v; break; }
                    case "CANConfigFile": { this.canmoduleconfigfile = i.Value; break; }
                    case "HMIModuleName": { this.hmimodule = i.Value; break; }
                    case "OtherHMIModuleNames":
                        {
                            // Empty entries are kept, so "A;;B" yields three names, the middle one
                            // empty. A later element of this kind replaces the earlier list.
                            string[] vs = i.Value.Split(';');
                            this.otherhmimodules.Clear();
                            this.otherhmimodules.AddRange(vs);
                            break;
                        }
                    case "CANModuleName":
                        {
                            Enum_IExModUnitType v = (Enum_IExModUnitType)0xff;
                            // Enum.TryParse also accepts numeric text. On failure the current CAN
                            // module type is kept.
                            if (Enum.TryParse(i.Value, out v))
                            {
                                this.canmoduletype = v;
                            }
                            break;
                        }
                    case "Properties":
                        {
                            this.properties.Load(i);
                            break;
                        }
                    // Only the element's presence matters; its content is ignored. Without it
                    // NETInfo stays null, even when the parent has one.
                    case "Net":
                    case "NET":
                        {
                            this.netinfo = new DeviceNETInfo();
                            break;
                        }
                    // Presence alone sets this, so an element containing "false" still disables
                    // expansion modules.
                    case "DisableExpansionModule":
                        {
                            this.disableexpansionmodule = true;
                            break;
                        }
                    case "MinorIapVersion":
                        {
                            this.minoriapversion = Version.Parse(i.Value);
                            break;
                        }
                    case "MajorIapVersion":
                        {
                            this.majoriapversion = Version.Parse(i.Value);
                            break;
                        }
                    case "ForceUse":
                        {
                            // Unlike the TryParse elements above, text other than true or false
                            // makes bool.Parse throw, aborting construction.
                            this.forceuse = bool.Parse(i.Value);
                            break;
                        }
                    case "IsXHSC":
                        {
                            this.isxhsc = bool.Parse(i.Value);
                            break;
                        }
                    default:
                        {
                            // Handles elements such as Com2, which gives index 2. "Com" alone or a
                            // name like "Comment" fails the number parse and is ignored.
                            if (i.Name.LocalName.StartsWith("Com", StringComparison.CurrentCultureIgnoreCase))
                            {
                                int comindex = 0;
                                DeviceCOMInfo cominfo = null;
                                if (int.TryParse(i.Name.LocalName.Substring(3), out comindex))
                                {
                                    // Repeated elements with the same index merge into one entry.
                                    cominfo = this.cominfos.FirstOrDefault(_cominfo => _cominfo.ComIndex == comindex);
                                    if (cominfo == null) this.cominfos.Add(cominfo = new DeviceCOMInfo() { ComIndex = comindex });
                                    foreach (XAttribute ia in i.Attributes())
                                    {
                                        switch (ia.Name.LocalName)
                                        {
                                            case "RS":
                                                {
                                                    // Values other than 232, 485 and 422 leave RS
                                                    // unchanged.
                                                    switch (ia.Value)
                                                    {
                                                        case "232": { cominfo.RS = Enum_RS.RS_232; break; }
                                                        case "485": { cominfo.RS = Enum_RS.RS_485; break; }
                                                        case "422": { cominfo.RS = Enum_RS.RS_422; break; }
                                                    }
                                                    break;
                                                }
                                            case "UseStationInMonitor":
                                                {
                                                    // Only "TRUE", in any case, enables this; every
                                                    // other value sets it to false.
                                                    cominfo.UseStationInMonitor = ia.Value.Equals("TRUE", StringComparison.CurrentCultureIgnoreCase);
                                                    break;
                                                }
                                            default:
                                                {
                                                    // Other attributes are stored as raw strings. For a
                                                    // name repeated across merged elements, the first
                                                    // value is kept.
                                                    if (!cominfo.Properties.ContainsKey(ia.Name.LocalName))
                                                    {
                                                        cominfo.Properties.Add(ia.Name.LocalName, ia.Value);
                                                    }
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                }
            }
            // Second pass, run after this device's capacities, holding, vals and series are final,
            // because each child constructor copies them from this device.
            foreach (XElement i in xe.Elements())
            {
                if (i.Name.LocalName == "Device")
                {
                    Device d = new Device(this, i);
                    this.children.Add(d);
                }
            }
            foreach (ValBaseType vb in this.vals)
            {
                // Constant, local and ARG register types never get a range.
                if (!vb.IsConst && !vb.IsLocal && vb.E != Enum_IValBaseType.ARG)
                {
                    // Non-RT1061 devices drop the RT1L types, and RT1061 devices drop D and RT2LW.
                    if (!this.IsRT1061)
                    {
                        if (vb.E == Enum_IValBaseType.RT1LI) { continue; }
                        if (vb.E == Enum_IValBaseType.RT1LW) { continue; }
                        if (vb.E == Enum_IValBaseType.RT1LWD) { continue; }
                    }
                    else
                    {
                        if (vb.E == Enum_IValBaseType.D) { continue; }
                        if (vb.E == Enum_IValBaseType.RT2LW) { continue; }
                    }

                    // Series without the MC flag get no range for R, W, LZ, SD, SW, SR or ZR.
                    if(!this.IsMC)
                    {
                        if (vb.E == Enum_IValBaseType.R || vb.E == Enum_IValBaseType.W || vb.E == Enum_IValBaseType.LZ || vb.E == Enum_IValBaseType.SD
                            || vb.E == Enum_IValBaseType.SW || vb.E == Enum_IValBaseType.SR || vb.E == Enum_IValBaseType.ZR) { continue; }
                    }

                    // Every register type that passes the filters gets a Normal range. On
                    // non-RT1061 devices, a type with HasEx also gets an Extension range.
                    var ri = new DeviceRegisterRangeItem(Enum_IDeviceRegisterRangeItem.Normal, vb);
                    this.ranges.Add(ri);
                    if (!this.IsRT1061)
                    {
                        if(vb.HasEx)
                        {
                            ri = new DeviceRegisterRangeItem(Enum_IDeviceRegisterRangeItem.Extension, vb);
                            this.ranges.Add(ri);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns ShowName, so lists that display a device show its display name.
        /// </summary>
        public override string ToString() { return ShowName; }
        /// <summary>
        /// Returns C extern declarations for register storage; only the bit areas depend on the
        /// arguments.
        /// </summary>
        public string[] GetRegisterExterns(bool issimu)
        {
            List<string> ret = new List<string>();
            // RT1061 devices and simulation declare the bit areas as byte arrays; other devices
            // declare them as pointers to 32-bit words.
            if (this.IsRT1061 | issimu)
            {
                ret.Add("extern uint8_t XBit[];");
                ret.Add("extern uint8_t YBit[];");
                ret.Add("extern uint8_t MBit[];");
                ret.Add("extern uint8_t CBit[];");
                ret.Add("extern uint8_t TBit[];");
                ret.Add("extern uint8_t SBit[];");
                ret.Add("extern uint8_t EXBit[];");
                ret.Add("extern uint8_t EYBit[];");
            }
            else
            {
                ret.Add("extern uint32_t* XBit;");
                ret.Add("extern uint32_t* YBit;");
                ret.Add("extern uint32_t* MBit;");
                ret.Add("extern uint32_t* CBit;");
                ret.Add("extern uint32_t* TBit;");
                ret.Add("extern uint32_t* SBit;");
                ret.Add("extern uint32_t* EXBit;");
                ret.Add("extern uint32_t* EYBit;");
            }
            // The word areas are declared the same way in both cases.
            ret.Add("extern int16_t AIWord[];");
            ret.Add("extern int16_t AOWord[];");
            ret.Add("extern int16_t EAIWord[];");
            ret.Add("extern int16_t EAOWord[];");
            ret.Add("extern int16_t DWord[];");
            ret.Add("extern int16_t VWord[];");
            ret.Add("extern int16_t ZWord[];");
            ret.Add("extern int16_t TVWord[];");
            ret.Add("extern int16_t CVWord[];");
            ret.Add("extern int32_t CVDoubleWord[];");
            return ret.ToArray();
        }
        /// <summary>
        /// A controller qualifies only if its identity code matches and its IAP version lies
        /// between MinorIapVersion and MajorIapVersion, both ends inclusive, as judged by Version's
        /// &lt; and &gt; operators.
        /// </summary>
        public bool CanDownload(IPlcInfo plcinfo)
        {
            if (plcinfo == null) return false;
            if (plcinfo.DeviceIdenCode != this.IdentifyCode) return false;
            if (plcinfo.IapVersion < this.MinorIapVersion) return false;
            if (plcinfo.IapVersion > this.MajorIapVersion) return false;
            return true;
        }
        /// <summary>
        /// Bit-band support is off for a CPU whose AssemblySource property ends in "RISCV32" (any
        /// case) and for RT1061 devices. A missing CPU or property makes the comparison with true
        /// fail, so that first check is skipped.
        /// </summary>
        public bool CanBitBelt()
        {
            string assemblysource = null;
            if (this.Cpu?.Properties?.TryGet<string>("AssemblySource", out assemblysource) == true && assemblysource.EndsWith("RISCV32", StringComparison.CurrentCultureIgnoreCase)) return false;
            if (this.IsRT1061) return false;
            return true;
        }
    }
}
