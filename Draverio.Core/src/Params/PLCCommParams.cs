/*
 * Holds one PLC port's settings. Its option lists are built on demand by BuildLists from the
 * application's comm system, and every loader calls BuildLists first. Selections point at entries
 * of these per-port copies, and the PLC formats store each entry's ConfigIndex. Settings move to
 * and from XML, a BinaryReader, CommunicationParamsHeader, another IPLCCommParams, a byte stream
 * (Save0, SaveCom2) and ten value-system words from FSD0. Property setters go through _Set, which
 * raises PropertyChanging and then PropertyChanged. Derived flags are raised with PropertyChanged
 * only. The XML and BinaryReader loads write fields directly and raise nothing.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Comm.Ports;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    /// <summary>
    /// The settings of one PLC serial or network port: line format, Modbus station, timing and the
    /// protocol the port runs. The option lists are copies of the comm system's lists, each entry's
    /// ConfigIndex being its position in this port's list, which is what the PLC stores.
    /// </summary>
    public class PLCCommParams : IPLCCommParams, IDisposable, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// The PLC's serial ports run at 115200 at most.
        /// </summary>
        public const int MaxBaudRate = 115200;

        private ProjectParams parent;
        private string name;
        private IDeviceCOMInfo info;
        /// <summary>
        /// Stays null until BuildLists finds a comm system. A non-null baudratelist is what marks
        /// the copies as built.
        /// </summary>
        private List<IBaudRate> baudratelist;
        private List<IDataBits> databitslist;
        private List<IStopBits> stopbitslist;
        private List<IParity> checkcodelist;
        private List<IBufferBits> bufferbitslist;
        private IBaudRate baudrate;
        private IDataBits databits;
        private IStopBits stopbits;
        private IParity checkcode;
        private IBufferBits bufferbits;
        private int timeout;
        private int stationnumber;
        private int frameinterval;
        private int retranscount;
        private int connecttimeout;
        private bool isethernet;
        private Enum_PLCCommTypes comtype;
        private Enum_PLCCommTypeMask comtypemask;
        private IModbusDataType modbusdatatype;
        private int freeframetimeout;
        private int freeconnecttimeout;
        private int serverport;
        private int slavehandletime;

        public PLCCommParams(ProjectParams _parent)
        {
            parent = _parent;
            // Reset calls BuildLists. If the comm system does not exist yet, the selections stay
            // null until a later BuildLists fills them with its 9600/8/One/None defaults.
            Reset();
        }

        public void Dispose()
        {
            Parent = null;
            // info is cleared directly, so the editability flags are not raised again here.
            info = null;
        }

        #region properties

        public string Name { get => name; set => _Set(ref name, value, nameof(Name)); }
        public ProjectParams Parent { get => parent; set => _Set(ref parent, value, nameof(Parent)); }
        IProjectParams IPLCCommParams.Parent { get => Parent; set => Parent = (ProjectParams)value; }

        /// <summary>
        /// The device's description of this port; null when the device has no such port, and then
        /// nothing of the port can be edited.
        /// </summary>
        public IDeviceCOMInfo Info
        {
            get => info;
            set
            {
                // Editability depends only on whether info is null, so all five flags are raised
                // after each change.
                _Set(ref info, value, nameof(Info));
                IvProp1(nameof(IsBaudrateEditable));
                IvProp1(nameof(IsDataBitsEditable));
                IvProp1(nameof(IsStopBitsEditable));
                IvProp1(nameof(IsCheckCodeEditable));
                IvProp1(nameof(IsBufferBitsEditable));
            }
        }

        /// <summary>
        /// Empty until the comm system exists.
        /// </summary>
        public IList<IBaudRate> BaudRateList { get { BuildLists(); return (IList<IBaudRate>)baudratelist ?? new List<IBaudRate>(); } }
        public IList<IDataBits> DataBitsList { get { BuildLists(); return (IList<IDataBits>)databitslist ?? new List<IDataBits>(); } }
        public IList<IStopBits> StopBitsList { get { BuildLists(); return (IList<IStopBits>)stopbitslist ?? new List<IStopBits>(); } }
        public IList<IParity> CheckCodeList { get { BuildLists(); return (IList<IParity>)checkcodelist ?? new List<IParity>(); } }
        public IList<IBufferBits> BufferBitsList { get { BuildLists(); return (IList<IBufferBits>)bufferbitslist ?? new List<IBufferBits>(); } }
        /// <summary>
        /// A new list is built on each get from the shared ModbusDataType.List. Its entries are not
        /// renumbered for this port.
        /// </summary>
        public IList<IModbusDataType> ModbusDataTypeList => Draverio.Core.Params.ModbusDataType.List.Cast<IModbusDataType>().ToList();

        public IBaudRate BaudRate { get => baudrate; set => _Set(ref baudrate, value, nameof(BaudRate)); }
        public IDataBits DataBits { get => databits; set => _Set(ref databits, value, nameof(DataBits)); }
        public IStopBits StopBits { get => stopbits; set => _Set(ref stopbits, value, nameof(StopBits)); }
        public IParity CheckCode { get => checkcode; set => _Set(ref checkcode, value, nameof(CheckCode)); }
        public IBufferBits BufferBits { get => bufferbits; set => _Set(ref bufferbits, value, nameof(BufferBits)); }

        public bool IsBaudrateEditable => info != null;
        public bool IsDataBitsEditable => info != null;
        public bool IsStopBitsEditable => info != null;
        public bool IsCheckCodeEditable => info != null;
        public bool IsBufferBitsEditable => info != null;

        public int Timeout { get => timeout; set => _Set(ref timeout, value, nameof(Timeout)); }
        public int StationNumber { get => stationnumber; set => _Set(ref stationnumber, value, nameof(StationNumber)); }
        public int FrameInterval { get => frameinterval; set => _Set(ref frameinterval, value, nameof(FrameInterval)); }
        public int RetransCount { get => retranscount; set => _Set(ref retranscount, value, nameof(RetransCount)); }
        public int ConnectTimeout { get => connecttimeout; set => _Set(ref connecttimeout, value, nameof(ConnectTimeout)); }
        public bool IsEtherNet { get => isethernet; set => _Set(ref isethernet, value, nameof(IsEtherNet)); }

        /// <summary>
        /// The protocol the port runs; the Is* flags are views of it.
        /// </summary>
        public Enum_PLCCommTypes ComType
        {
            get => comtype;
            set
            {
                // Every view flag is raised again, because each is computed from comtype.
                _Set(ref comtype, value, nameof(ComType));
                IvProp1(nameof(IsSlave));
                IvProp1(nameof(IsMaster));
                IvProp1(nameof(IsModbusSlave));
                IvProp1(nameof(IsModbusMaster));
                IvProp1(nameof(IsFreePort));
                IvProp1(nameof(IsTCPIPSlave));
                IvProp1(nameof(IsTCPIPMaster));
            }
        }
        /// <summary>
        /// The protocols the port may be set to.
        /// </summary>
        public Enum_PLCCommTypeMask ComTypeMask { get => comtypemask; set => _Set(ref comtypemask, value, nameof(ComTypeMask)); }

        public IModbusDataType ModbusDataType { get => modbusdatatype; set => _Set(ref modbusdatatype, value, nameof(ModbusDataType)); }

        public int FreeFrameTimeout { get => freeframetimeout; set => _Set(ref freeframetimeout, value, nameof(FreeFrameTimeout)); }
        public int FreeConnectTimeout { get => freeconnecttimeout; set => _Set(ref freeconnecttimeout, value, nameof(FreeConnectTimeout)); }
        public int ServerPort { get => serverport; set => _Set(ref serverport, value, nameof(ServerPort)); }
        public int SlaveHandleTime { get => slavehandletime; set => _Set(ref slavehandletime, value, nameof(SlaveHandleTime)); }

        /// <summary>
        /// Both IsSlave and IsMaster cover the serial and the TCP/IP variants; for example,
        /// TCPIPSlave makes both IsSlave and IsTCPIPSlave true.
        /// </summary>
        public bool IsSlave => comtype == Enum_PLCCommTypes.Slave || comtype == Enum_PLCCommTypes.TCPIPSlave;
        public bool IsMaster => comtype == Enum_PLCCommTypes.Master || comtype == Enum_PLCCommTypes.TCPIPMaster;

        /// <summary>
        /// Setting one of these flags true switches the port to that protocol; setting it false
        /// changes nothing, so a row of flags read back in turn leaves the one that was true.
        /// </summary>
        public bool IsModbusSlave { get => comtype == Enum_PLCCommTypes.Slave; set { if (value) ComType = Enum_PLCCommTypes.Slave; } }
        public bool IsModbusMaster { get => comtype == Enum_PLCCommTypes.Master; set { if (value) ComType = Enum_PLCCommTypes.Master; } }
        public bool IsFreePort { get => comtype == Enum_PLCCommTypes.FreePort; set { if (value) ComType = Enum_PLCCommTypes.FreePort; } }
        public bool IsTCPIPSlave { get => comtype == Enum_PLCCommTypes.TCPIPSlave; set { if (value) ComType = Enum_PLCCommTypes.TCPIPSlave; } }
        public bool IsTCPIPMaster { get => comtype == Enum_PLCCommTypes.TCPIPMaster; set { if (value) ComType = Enum_PLCCommTypes.TCPIPMaster; } }

        #endregion

        #region lists

        /// <summary>
        /// Copies the comm system's option lists once it exists, numbering each copy by its place
        /// in this port's list, and moves the selections onto the copies.
        /// </summary>
        protected void BuildLists()
        {
            // The lists are built once. Later calls do nothing, even if the comm system's lists
            // change.
            if (baudratelist != null)
                return;
            // With no MC or Com, everything stays null, which is why callers use ?. on the lists.
            var com = Draverio.Common.App.MC?.Com;
            if (com == null)
                return;
            // ConfigIndex is set on the entries that Clone returns, numbered 0, 1, 2 by position.
            baudratelist = Number(com.BaudRateList.Select(b => b.Clone()).ToList(), (b, i) => b.ConfigIndex = i);
            databitslist = Number(com.DataBitsList.Select(b => b.Clone()).ToList(), (b, i) => b.ConfigIndex = i);
            stopbitslist = Number(com.StopBitsList.Select(b => b.Clone()).ToList(), (b, i) => b.ConfigIndex = i);
            checkcodelist = Number(com.ParityList.Select(b => b.Clone()).ToList(), (b, i) => b.ConfigIndex = i);
            bufferbitslist = Number(com.BufferBitsList.Select(b => b.Clone()).ToList(), (b, i) => b.ConfigIndex = i);
            // Removal comes after numbering, so each rate that is left keeps the index it had in
            // the full list.
            Remove_UnsupportedBaudRate();
            // A selection made before the build, for example another port's 19200 copied in by
            // Load(IPLCCommParams), is re-pointed at this port's 19200 entry. A value the list
            // lacks falls back to the first entry. These assignments raise no events.
            baudrate = baudratelist.FirstOrDefault(b => b.Value == (baudrate?.Value ?? 9600)) ?? baudratelist.FirstOrDefault();
            databits = databitslist.FirstOrDefault(b => b.Value == (databits?.Value ?? 8)) ?? databitslist.FirstOrDefault();
            stopbits = stopbitslist.FirstOrDefault(b => b.Value == (stopbits?.Value ?? System.IO.Ports.StopBits.One)) ?? stopbitslist.FirstOrDefault();
            checkcode = checkcodelist.FirstOrDefault(b => b.Value == (checkcode?.Value ?? System.IO.Ports.Parity.None)) ?? checkcodelist.FirstOrDefault();
            bufferbits = bufferbitslist.FirstOrDefault(b => b.Value == (bufferbits?.Value ?? 8)) ?? bufferbitslist.FirstOrDefault();
        }
        /// <summary>
        /// The index is cast to byte, so a list with more than 256 entries would repeat indexes.
        /// </summary>
        static List<T> Number<T>(List<T> list, Action<T, byte> set)
        {
            for (int i = 0; i < list.Count; i++) set(list[i], (byte)i);
            return list;
        }

        /// <summary>
        /// Drops the baud rates the port cannot run; a selected rate that is dropped falls back to
        /// the fastest one left.
        /// </summary>
        public void Remove_UnsupportedBaudRate()
        {
            // BuildLists itself calls this method once the lists exist, so returning here avoids
            // trimming twice. With no comm system, nothing happens.
            if (baudratelist == null)
            {
                BuildLists();
                return;
            }
            baudratelist.RemoveAll(b => b.Value > MaxBaudRate);
            // If every rate was dropped, LastOrDefault gives null.
            if (baudrate != null && !baudratelist.Contains(baudrate))
                BaudRate = baudratelist.LastOrDefault();
        }

        #endregion

        /// <summary>
        /// Back to the defaults: 9600 8N1 as Modbus slave at station 1, 1000 ms timeout.
        /// </summary>
        public void Reset()
        {
            BuildLists();
            // Without a comm system the ?. chains leave all five selections null.
            BaudRate = baudratelist?.FirstOrDefault(b => b.Value == 9600);
            DataBits = databitslist?.FirstOrDefault(b => b.Value == 8);
            StopBits = stopbitslist?.FirstOrDefault(b => b.Value == System.IO.Ports.StopBits.One);
            CheckCode = checkcodelist?.FirstOrDefault(b => b.Value == System.IO.Ports.Parity.None);
            BufferBits = bufferbitslist?.FirstOrDefault();
            Timeout = 1000;
            StationNumber = 1;
            FrameInterval = 0;
            RetransCount = 0;
            ConnectTimeout = 0;
            ComType = Enum_PLCCommTypes.Slave;
            // The default mask allows slave, master and free port but leaves out the TCP/IP
            // protocols.
            ComTypeMask = Enum_PLCCommTypeMask.Slave | Enum_PLCCommTypeMask.Master | Enum_PLCCommTypeMask.FreePort;
            ModbusDataType = Draverio.Core.Params.ModbusDataType.List.FirstOrDefault();
            FreeFrameTimeout = 0;
            FreeConnectTimeout = 0;
            // 502 is the standard Modbus TCP port.
            ServerPort = 502;
            SlaveHandleTime = 0;
        }

        #region files

        public void Load(XElement xe)
        {
            BuildLists();
            // Baud rate and data bits are matched by value. A missing attribute defaults to the
            // current value, so it keeps the current selection.
            int baud = xe.GetI("BaudRate", baudrate?.Value ?? 9600);
            int bits = xe.GetI("DataBits", databits?.Value ?? 8);
            baudrate = baudratelist?.FirstOrDefault(b => b.Value == baud) ?? baudrate;
            databits = databitslist?.FirstOrDefault(b => b.Value == bits) ?? databits;
            // Stop bits and parity are read as list positions. A position past the end of the list
            // gives null, and the current entry is kept.
            stopbits = stopbitslist?.ElementAtOrDefault(xe.GetI("StopBits", stopbits?.ConfigIndex ?? 0)) ?? stopbits;
            checkcode = checkcodelist?.ElementAtOrDefault(xe.GetI("CheckCode", checkcode?.ConfigIndex ?? 0)) ?? checkcode;
            stationnumber = xe.GetI("StationNumber", stationnumber);
            timeout = xe.GetI("Timeout", timeout);
            // Any int is cast to the enum without a check. The view flags are not raised because
            // the field is written directly.
            comtype = (Enum_PLCCommTypes)xe.GetI("ComType", (int)comtype);
        }

        /// <summary>
        /// Baud rate and data bits as values, stop bits and parity as list positions, then the
        /// station, the timeout and the protocol, all Int32.
        /// </summary>
        public void Load(BinaryReader br)
        {
            BuildLists();
            br.Enter();
            int baud = br.ReadInt32();
            int bits = br.ReadInt32();
            int stop = br.ReadInt32();
            int parity = br.ReadInt32();
            // A value that no entry has keeps the current selection.
            baudrate = baudratelist?.FirstOrDefault(b => b.Value == baud) ?? baudrate;
            databits = databitslist?.FirstOrDefault(b => b.Value == bits) ?? databits;
            stopbits = stopbitslist?.ElementAtOrDefault(stop) ?? stopbits;
            checkcode = checkcodelist?.ElementAtOrDefault(parity) ?? checkcode;
            stationnumber = br.ReadInt32();
            timeout = br.ReadInt32();
            comtype = (Enum_PLCCommTypes)br.ReadInt32();
            br.Leave();
        }

        public void Save(CommunicationParamsHeader header)
        {
            // A null selection saves index 0, which loads back as the entry numbered 0.
            header.bBaudRate = baudrate?.ConfigIndex ?? 0;
            header.bDataBits = databits?.ConfigIndex ?? 0;
            header.bStopBits = stopbits?.ConfigIndex ?? 0;
            header.bCheckCode = checkcode?.ConfigIndex ?? 0;
            header.bBufferBits = bufferbits?.ConfigIndex ?? 0;
            // The byte and ushort casts keep only the low bits; for example, a timeout of 70000 is
            // saved as 4464.
            header.bComType = (byte)comtype;
            header.bComTypeMask = (byte)comtypemask;
            header.bStationNumber = (byte)stationnumber;
            header.bRetransCount = (byte)retranscount;
            header.bIsEtherNet = (byte)(isethernet ? 1 : 0);
            // The Modbus data type is stored as its enum value, not a list position, and Load
            // matches it by E.
            header.bModbusDataType = (byte)(modbusdatatype?.E ?? 0);
            header.wTimeout = (ushort)timeout;
            header.wFrameInterval = (ushort)frameinterval;
            header.wConnectTimeout = (ushort)connecttimeout;
            header.wFreeFrameTimeout = (ushort)freeframetimeout;
            header.wFreeConnectTimeout = (ushort)freeconnecttimeout;
            header.wServerPort = (ushort)serverport;
            header.wSlaveHandleTime = (ushort)slavehandletime;
        }

        /// <summary>
        /// The list entries are found by their ConfigIndex; an index the list lacks keeps the
        /// current entry.
        /// </summary>
        public void Load(CommunicationParamsHeader header)
        {
            BuildLists();
            // These loads use the setters, so each field raises both events and ComType also
            // raises its view flags.
            BaudRate = baudratelist?.FirstOrDefault(b => b.ConfigIndex == header.bBaudRate) ?? baudrate;
            DataBits = databitslist?.FirstOrDefault(b => b.ConfigIndex == header.bDataBits) ?? databits;
            StopBits = stopbitslist?.FirstOrDefault(b => b.ConfigIndex == header.bStopBits) ?? stopbits;
            CheckCode = checkcodelist?.FirstOrDefault(b => b.ConfigIndex == header.bCheckCode) ?? checkcode;
            BufferBits = bufferbitslist?.FirstOrDefault(b => b.ConfigIndex == header.bBufferBits) ?? bufferbits;
            // Any byte is accepted as a protocol, even one the enum does not name.
            ComType = (Enum_PLCCommTypes)header.bComType;
            ComTypeMask = (Enum_PLCCommTypeMask)header.bComTypeMask;
            StationNumber = header.bStationNumber;
            RetransCount = header.bRetransCount;
            IsEtherNet = header.bIsEtherNet > 0;
            ModbusDataType = Draverio.Core.Params.ModbusDataType.List.FirstOrDefault(m => (byte)m.E == header.bModbusDataType) ?? modbusdatatype;
            Timeout = header.wTimeout;
            FrameInterval = header.wFrameInterval;
            ConnectTimeout = header.wConnectTimeout;
            FreeFrameTimeout = header.wFreeFrameTimeout;
            FreeConnectTimeout = header.wFreeConnectTimeout;
            ServerPort = header.wServerPort;
            SlaveHandleTime = header.wSlaveHandleTime;
        }

        public void Load(IPLCCommParams that)
        {
            BuildLists();
            Name = that.Name;
            // Matching by value maps the other port's entries onto this port's copies. If no entry
            // matches, or the lists were never built, the other object itself is kept. A null
            // source never matches, so null is copied.
            BaudRate = baudratelist?.FirstOrDefault(b => b.Value == that.BaudRate?.Value) ?? that.BaudRate;
            DataBits = databitslist?.FirstOrDefault(b => b.Value == that.DataBits?.Value) ?? that.DataBits;
            StopBits = stopbitslist?.FirstOrDefault(b => b.Value == that.StopBits?.Value) ?? that.StopBits;
            CheckCode = checkcodelist?.FirstOrDefault(b => b.Value == that.CheckCode?.Value) ?? that.CheckCode;
            BufferBits = bufferbitslist?.FirstOrDefault(b => b.Value == that.BufferBits?.Value) ?? that.BufferBits;
            Timeout = that.Timeout;
            StationNumber = that.StationNumber;
            FrameInterval = that.FrameInterval;
            RetransCount = that.RetransCount;
            ConnectTimeout = that.ConnectTimeout;
            IsEtherNet = that.IsEtherNet;
            ComType = that.ComType;
            ComTypeMask = that.ComTypeMask;
            // Copied as is, without being matched into ModbusDataType.List.
            ModbusDataType = that.ModbusDataType;
            FreeFrameTimeout = that.FreeFrameTimeout;
            FreeConnectTimeout = that.FreeConnectTimeout;
            ServerPort = that.ServerPort;
            SlaveHandleTime = that.SlaveHandleTime;
        }

        #endregion

        #region project data

        /// <summary>
        /// The line format as four list positions: baud rate, data bits, stop bits, parity.
        /// </summary>
        public void Save0(ICommProjectData data)
        {
            // Load0 reads these four bytes back in the same order.
            data.WriteByte(baudrate?.ConfigIndex ?? 0);
            data.WriteByte(databits?.ConfigIndex ?? 0);
            data.WriteByte(stopbits?.ConfigIndex ?? 0);
            data.WriteByte(checkcode?.ConfigIndex ?? 0);
        }
        public void Load0(ICommProjectData data)
        {
            BuildLists();
            // Each byte is read once into a local before the lookups, so each lookup lambda does
            // not read the stream again.
            byte b0 = data.ReadByte(), b1 = data.ReadByte(), b2 = data.ReadByte(), b3 = data.ReadByte();
            BaudRate = baudratelist?.FirstOrDefault(b => b.ConfigIndex == b0) ?? baudrate;
            DataBits = databitslist?.FirstOrDefault(b => b.ConfigIndex == b1) ?? databits;
            StopBits = stopbitslist?.FirstOrDefault(b => b.ConfigIndex == b2) ?? stopbits;
            CheckCode = checkcodelist?.FirstOrDefault(b => b.ConfigIndex == b3) ?? checkcode;
        }

        /// <summary>
        /// The port of the network module: its protocol and line format, then the Modbus data type.
        /// </summary>
        public void SaveCom2(ICommProjectData data)
        {
            // Six bytes in all: protocol, the four positions written by Save0, then the data type.
            // LoadCom2 reads them in the same order.
            data.WriteByte((byte)comtype);
            Save0(data);
            data.WriteByte((byte)(modbusdatatype?.E ?? 0));
        }
        public void LoadCom2(ICommProjectData data)
        {
            ComType = (Enum_PLCCommTypes)data.ReadByte();
            Load0(data);
            byte m = data.ReadByte();
            // A data type value that the list lacks keeps the current one.
            ModbusDataType = Draverio.Core.Params.ModbusDataType.List.FirstOrDefault(_m => (byte)_m.E == m) ?? modbusdatatype;
        }

        #endregion

        #region value system

        /// <summary>
        /// The port's slot is 0x14 bytes, ten words from FSD(offset / 2): protocol, the four line
        /// format positions, station, timeout, frame interval, retries and buffer bits position.
        /// </summary>
        public void Save(IValSystem vs, int offset)
        {
            // offset counts bytes and the words are two bytes each; for example, offset 0x14 gives
            // r = 10, so words 10 to 19 after FSD0 are written.
            int r = offset / 2;
            vs.Write<short>(vs["FSD0"], (short)comtype, r);
            // The byte ConfigIndex is widened to short for the word.
            vs.Write<short>(vs["FSD0"], baudrate?.ConfigIndex ?? 0, r + 1);
            vs.Write<short>(vs["FSD0"], databits?.ConfigIndex ?? 0, r + 2);
            vs.Write<short>(vs["FSD0"], stopbits?.ConfigIndex ?? 0, r + 3);
            vs.Write<short>(vs["FSD0"], checkcode?.ConfigIndex ?? 0, r + 4);
            vs.Write<short>(vs["FSD0"], (short)stationnumber, r + 5);
            vs.Write<short>(vs["FSD0"], (short)timeout, r + 6);
            vs.Write<short>(vs["FSD0"], (short)frameinterval, r + 7);
            vs.Write<short>(vs["FSD0"], (short)retranscount, r + 8);
            vs.Write<short>(vs["FSD0"], bufferbits?.ConfigIndex ?? 0, r + 9);
        }
        public void Load(IValSystem vs, int offset)
        {
            BuildLists();
            int r = offset / 2;
            ComType = (Enum_PLCCommTypes)vs.Read<short>(vs["FSD0"], r);
            // The four position words are read before the lookups that compare against them.
            short b1 = vs.Read<short>(vs["FSD0"], r + 1), b2 = vs.Read<short>(vs["FSD0"], r + 2);
            short b3 = vs.Read<short>(vs["FSD0"], r + 3), b4 = vs.Read<short>(vs["FSD0"], r + 4);
            BaudRate = baudratelist?.FirstOrDefault(b => b.ConfigIndex == b1) ?? baudrate;
            DataBits = databitslist?.FirstOrDefault(b => b.ConfigIndex == b2) ?? databits;
            StopBits = stopbitslist?.FirstOrDefault(b => b.ConfigIndex == b3) ?? stopbits;
            CheckCode = checkcodelist?.FirstOrDefault(b => b.ConfigIndex == b4) ?? checkcode;
            StationNumber = vs.Read<short>(vs["FSD0"], r + 5);
            Timeout = vs.Read<short>(vs["FSD0"], r + 6);
            FrameInterval = vs.Read<short>(vs["FSD0"], r + 7);
            RetransCount = vs.Read<short>(vs["FSD0"], r + 8);
            // The buffer bits position is the tenth word, read last and matched like the other
            // positions.
            short b9 = vs.Read<short>(vs["FSD0"], r + 9);
            BufferBits = bufferbitslist?.FirstOrDefault(b => b.ConfigIndex == b9) ?? bufferbits;
        }

        #endregion

        #region notification

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp0(string name) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        protected void IvProp1(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
        /// <summary>
        /// Both events are raised on every set, even when the new value equals the old one.
        /// </summary>
        protected void _Set<T>(ref T field, T value, string name)
        {
            IvProp0(name);
            field = value;
            IvProp1(name);
        }

        #endregion
    }
}
