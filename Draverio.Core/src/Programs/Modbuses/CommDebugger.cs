/*
 * Watches one PLC port through a block of D registers. The settings are written there one register
 * each, and the PLC's copies of the last received and the last sent frame are read back through
 * the monitor as two frame areas. Enabling adds this object to the parent's monitor viewports. The
 * monitor then reports each changed area through NoticeChange, which takes the frame out, updates
 * counters and intervals, and hands the bytes to the serial or network package on the UI
 * dispatcher. Reset rebuilds the packages, zeroes the counters and recreates the areas at the
 * current addresses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.Modbuses
{
    /// <summary>
    /// The communication debugger: the PLC captures the frames of one of its ports into registers,
    /// and this monitors them and takes them apart. From D[RegisterStartAddress] on, WriteParams
    /// writes the settings, one register each in the order of the Param_* offsets below; from
    /// D[RegisterStartAddress + ParamsCount] the PLC keeps the last received frame (its length,
    /// then RegisterLength registers of one byte each), and after it the last sent frame in the
    /// same form. The counters and intervals are kept here, from the frames as they arrive.
    /// </summary>
    public class CommDebugger : ICommDebugger, INotifyPropertyChanged, IMonitorViewport, IDisposable
    {
        #region Register layout

        /// <summary>
        /// Offsets from RegisterStartAddress, one D register per setting, so Param_Control at
        /// offset 23 lands in D[start + 23].
        /// </summary>
        private const int Param_Password = 0;
        private const int Param_Com = 1;
        private const int Param_TriggerMode = 2;
        private const int Param_MinimumLength = 3;
        private const int Param_MaximumLength = 4;
        private const int Param_DefinedFirstByte = 5;
        private const int Param_Protocol = 6;
        private const int Param_Protocol_Net = 7;
        private const int Param_Station = 8;
        private const int Param_HandleCode = 9;
        private const int Param_TargetAddress = 10;
        private const int Param_TargetQuantity = 11;
        private const int Param_ErrorCode = 12;
        private const int Param_ByteCount = 13;
        private const int Param_DataHead = 14;
        private const int Param_PortNum = 15;
        private const int Param_SocketNumber = 16;
        private const int Param_Minimun_Payload_Size = 17;
        private const int Param_Maximum_PayLoad_Size = 18;
        private const int Param_Acknowledgment = 19;
        private const int Param_TransactionID = 20;
        private const int Param_PackageLength = 21;
        private const int Param_FilterInvertedNum = 22;
        /// <summary>Bit 0: enabled, bit 1: working, bit 2: initialise the port.</summary>
        private const int Param_Control = 23;
        /// <summary>
        /// The parameter block is 32 registers although the offsets only reach 23. The received
        /// frame area starts right after it, at D[start + 32].
        /// </summary>
        public const int ParamsCount = 32;
        /// <summary>The Modbus TCP port.</summary>
        private const int ModbusTcpPort = 502;

        #endregion

        private IValSystem parent;
        /// <summary>
        /// The registers of the last received and last sent frame. CreateAreas rebuilds both
        /// whenever the start address or length changes; they stay null while there is no parent.
        /// </summary>
        private FrameArea receivearea;
        private FrameArea sendarea;
        /// <summary>
        /// Reset replaces both package objects, so anything holding the old ones must pick up the
        /// new ones after ResetDone.
        /// </summary>
        private CommDebuggerPackage package;
        private CommDebuggerNetPortPackage netportpackage;
        private readonly ObservableCollection<ICommDebuggerPackage> packagelist = new ObservableCollection<ICommDebuggerPackage>();
        /// <summary>
        /// Arrival times used for the intervals. default(DateTime) means nothing has arrived yet,
        /// and NoticeChange checks for it before subtracting.
        /// </summary>
        private DateTime lastreceived;
        private DateTime lastsent;
        /// <summary>
        /// Key of the last TCP segment that had payload. The keys built in CountNetFrame are never
        /// negative, so -1 cannot match and the first segment is never counted as a retransmission.
        /// </summary>
        private long lasttcpkey = -1;

        /// <summary>
        /// The list properties are built by their initialisers before this body runs, so First()
        /// finds entries. Fields are assigned directly, not through the properties, because the
        /// Protocol and Protocol_Net setters write into the packages, and those only exist once
        /// Reset has run at the end.
        /// </summary>
        public CommDebugger(IValSystem _parent)
        {
            parent = _parent;
            com = ComList.First();
            triggermode = TriggerModeList.First();
            protocol = ProtocolList.First();
            protocol_net = Protocol_NetList.First();
            socketnumber = SocketNumberList.First();
            acknowledgment = AcknowledgmentFilterList.First();
            registerlength = 64;
            Reset();
        }

        /// <summary>
        /// If the debugger was working, clearing IsWorking writes the control word while the parent
        /// is still known. Once parent is null, WriteParam and CreateAreas do nothing.
        /// </summary>
        public void Dispose()
        {
            IsWorking = false;
            parent?.MonitorViewports?.Remove(this);
            packagelist.Clear();
            parent = null;
        }

        public IValSystem Parent { get { return parent; } }

        #region Settings

        private bool isenabled;
        /// <summary>
        /// An enabled debugger is one of the viewports the monitor reads.
        /// </summary>
        public bool IsEnabled
        {
            get { return isenabled; }
            set
            {
                // Set returns false for an unchanged value, so nothing else happens then. Contains
                // keeps the viewport from being registered twice, and the control word written
                // afterwards carries the new enabled bit.
                if (!Set(ref isenabled, value)) return;
                if (value) { if (!parent.MonitorViewports.Contains(this)) parent.MonitorViewports.Add(this); }
                else parent.MonitorViewports.Remove(this);
                WriteParam(Param_Control, ControlWord);
            }
        }

        private bool isworking;
        /// <summary>
        /// While working, each new frame is counted and taken apart.
        /// </summary>
        public bool IsWorking
        {
            get { return isworking; }
            set { if (Set(ref isworking, value)) WriteParam(Param_Control, ControlWord); }
        }

        private bool initport;
        /// <summary>
        /// Setting it asks the PLC to initialise the port and starts the debugger afresh.
        /// </summary>
        public bool InitPort
        {
            get { return initport; }
            set
            {
                // Set raises the change with the bit on, and the control word goes out with bit 2
                // (value 4) set. The field is then cleared directly, with no change notice and no
                // second write, so the request amounts to one write of the word with bit 2.
                Set(ref initport, value);
                if (!value) return;
                WriteParam(Param_Control, ControlWord);
                Reset();
                initport = false;
            }
        }

        /// <summary>
        /// Bits as documented on Param_Control: enabled 1, working 2, init 4. For example, enabled
        /// and working with no init request gives 3.
        /// </summary>
        private int ControlWord { get { return (isenabled ? 1 : 0) | (isworking ? 2 : 0) | (initport ? 4 : 0); } }

        private int registerstartaddress;
        /// <summary>
        /// Both frame areas are placed relative to the start address, so moving it recreates them.
        /// </summary>
        public int RegisterStartAddress { get { return registerstartaddress; } set { if (Set(ref registerstartaddress, value)) CreateAreas(); } }

        private int registerlength;
        /// <summary>
        /// A length of 0 or less becomes 1, so each area keeps at least two registers: the length
        /// and one byte.
        /// </summary>
        public int RegisterLength { get { return registerlength; } set { if (Set(ref registerlength, Math.Max(1, value))) CreateAreas(); } }

        private int password;
        public int Password { get { return password; } set { Set(ref password, value); } }

        private string com;
        /// <summary>
        /// The port watched: the two serial ports or the network port.
        /// </summary>
        public string Com { get { return com; } set { if (Set(ref com, value)) Reset(); } }
        public List<string> ComList { get; } = new List<string> { "COM1", "COM2", "NET" };
        /// <summary>
        /// True when NET, the third entry of ComList, is chosen; a com value not in the list gives
        /// false.
        /// </summary>
        public bool IsNetPort { get { return ComList.IndexOf(com) == 2; } }

        private CommDebuggerTriggerMode triggermode;
        public CommDebuggerTriggerMode TriggerMode { get { return triggermode; } set { Set(ref triggermode, value); } }
        public List<CommDebuggerTriggerMode> TriggerModeList { get; } =
            Enum.GetValues(typeof(Enum_CommDebuggerTriggerMode)).Cast<Enum_CommDebuggerTriggerMode>()
            .Select(_e => new CommDebuggerTriggerMode(_e)).ToList();

        private int minimumlength;
        public int MinimumLength { get { return minimumlength; } set { Set(ref minimumlength, value); } }

        private int maximumlength;
        public int MaximumLength { get { return maximumlength; } set { Set(ref maximumlength, value); } }

        private int definedfirstbyte;
        public int DefinedFirstByte { get { return definedfirstbyte; } set { Set(ref definedfirstbyte, value); } }

        private CommDebuggerProtocol protocol;
        /// <summary>
        /// A new protocol also changes the layout the serial package uses, with the Modbus roles
        /// mapped through PackageProtocol.
        /// </summary>
        public CommDebuggerProtocol Protocol { get { return protocol; } set { if (Set(ref protocol, value)) package.Protocol = PackageProtocol; } }
        public List<CommDebuggerProtocol> ProtocolList { get; } = new List<CommDebuggerProtocol>
        {
            new CommDebuggerProtocol(Enum_CommDebuggerProtocol.None),
            new CommDebuggerProtocol(Enum_CommDebuggerProtocol.ModbusSlave),
            new CommDebuggerProtocol(Enum_CommDebuggerProtocol.ModbusMaste),
            new CommDebuggerProtocol(Enum_CommDebuggerProtocol.FreePort),
            new CommDebuggerProtocol(Enum_CommDebuggerProtocol.MitarixFGsSlave),
        };

        /// <summary>
        /// The layout a serial frame is taken apart in: Modbus RTU under either Modbus role.
        /// </summary>
        private CommDebuggerProtocol PackageProtocol
        {
            get
            {
                // For the two Modbus roles a fresh Modbus_Rtu protocol object is built on each
                // read; every other choice passes through as it is.
                return protocol.E == Enum_CommDebuggerProtocol.ModbusSlave || protocol.E == Enum_CommDebuggerProtocol.ModbusMaste
                    ? new CommDebuggerProtocol(Enum_CommDebuggerProtocol.Modbus_Rtu) : protocol;
            }
        }

        private CommDebuggerProtocol_Net protocol_net;
        /// <summary>
        /// Only the network package follows this setting; the serial package follows Protocol.
        /// </summary>
        public CommDebuggerProtocol_Net Protocol_Net { get { return protocol_net; } set { if (Set(ref protocol_net, value)) netportpackage.Protocol_Net = value; } }
        public List<CommDebuggerProtocol_Net> Protocol_NetList { get; } =
            Enumerable.Range((int)Enum_CommDebuggerProtocol_Net.None, (int)Enum_CommDebuggerProtocol_Net.TCP + 1)
            .Select(_i => new CommDebuggerProtocol_Net((Enum_CommDebuggerProtocol_Net)_i)).ToList();

        private int station;
        public int Station { get { return station; } set { Set(ref station, value); } }

        private IModbusCode handlecode;
        public IModbusCode HandleCode { get { return handlecode; } set { Set(ref handlecode, value); } }
        public List<IModbusCode> HandleCodeList { get; } =
            Enum.GetValues(typeof(Enum_ModbusCode)).Cast<Enum_ModbusCode>()
            .Select(_e => (IModbusCode)new ModbusCode(_e)).ToList();

        private int targetaddress;
        public int TargetAddress { get { return targetaddress; } set { Set(ref targetaddress, value); } }

        private int targetquantity;
        public int TargetQuantity { get { return targetquantity; } set { Set(ref targetquantity, value); } }

        private int errorcode;
        public int ErrorCode { get { return errorcode; } set { Set(ref errorcode, value); } }

        private int bytecount;
        public int ByteCount { get { return bytecount; } set { Set(ref bytecount, value); } }

        private int datahead;
        public int DataHead { get { return datahead; } set { Set(ref datahead, value); } }

        private int portnum;
        public int PortNum { get { return portnum; } set { Set(ref portnum, value); } }

        private CommDebuggerSocketNumber socketnumber;
        public CommDebuggerSocketNumber SocketNumber { get { return socketnumber; } set { Set(ref socketnumber, value); } }
        /// <summary>
        /// Enum.GetValues repeats values that several names share, and Distinct keeps one entry per
        /// value.
        /// </summary>
        public List<CommDebuggerSocketNumber> SocketNumberList { get; } =
            Enum.GetValues(typeof(Enum_CommDebuggerSocketNumber)).Cast<Enum_CommDebuggerSocketNumber>().Distinct()
            .Select(_e => new CommDebuggerSocketNumber(_e)).ToList();

        private int minimun_payload_size;
        public int Minimun_Payload_Size { get { return minimun_payload_size; } set { Set(ref minimun_payload_size, value); } }

        private int maximum_payload_size;
        public int Maximum_PayLoad_Size { get { return maximum_payload_size; } set { Set(ref maximum_payload_size, value); } }

        private CommDebuggerAckFilter acknowledgment;
        public CommDebuggerAckFilter Acknowledgment { get { return acknowledgment; } set { Set(ref acknowledgment, value); } }
        public List<CommDebuggerAckFilter> AcknowledgmentFilterList { get; } =
            Enum.GetValues(typeof(Enum_CommDebuggerACK)).Cast<Enum_CommDebuggerACK>()
            .Select(_e => new CommDebuggerAckFilter(_e)).ToList();

        private int transactionid;
        public int TransactionID { get { return transactionid; } set { Set(ref transactionid, value); } }

        private int packagelength;
        public int PackageLength { get { return packagelength; } set { Set(ref packagelength, value); } }

        private int filterinvertednum;
        /// <summary>
        /// One bit per filter field: a set bit lets through the frames that do not match it.
        /// </summary>
        public int FilterInvertedNum { get { return filterinvertednum; } set { Set(ref filterinvertednum, value); } }

        /// <summary>
        /// Writes every setting into the PLC's registers.
        /// </summary>
        public void WriteParams()
        {
            WriteParam(Param_Password, password);
            // IndexOf gives -1 for a name not in ComList, and Math.Max writes 0, the first port,
            // in that case.
            WriteParam(Param_Com, Math.Max(0, ComList.IndexOf(com)));
            WriteParam(Param_TriggerMode, (int)triggermode.E);
            WriteParam(Param_MinimumLength, minimumlength);
            WriteParam(Param_MaximumLength, maximumlength);
            WriteParam(Param_DefinedFirstByte, definedfirstbyte);
            WriteParam(Param_Protocol, (int)protocol.E);
            WriteParam(Param_Protocol_Net, (int)protocol_net.E);
            WriteParam(Param_Station, station);
            // With no function code chosen, -1 is written; after the 16-bit narrowing in
            // WriteParam it lands as 0xFFFF.
            WriteParam(Param_HandleCode, handlecode == null ? -1 : (int)handlecode.E);
            WriteParam(Param_TargetAddress, targetaddress);
            WriteParam(Param_TargetQuantity, targetquantity);
            WriteParam(Param_ErrorCode, errorcode);
            WriteParam(Param_ByteCount, bytecount);
            WriteParam(Param_DataHead, datahead);
            WriteParam(Param_PortNum, portnum);
            WriteParam(Param_SocketNumber, (int)socketnumber.E);
            WriteParam(Param_Minimun_Payload_Size, minimun_payload_size);
            WriteParam(Param_Maximum_PayLoad_Size, maximum_payload_size);
            WriteParam(Param_Acknowledgment, (int)acknowledgment.E);
            WriteParam(Param_TransactionID, transactionid);
            WriteParam(Param_PackageLength, packagelength);
            WriteParam(Param_FilterInvertedNum, filterinvertednum);
            // The control word goes last, after every filter setting is in place.
            WriteParam(Param_Control, ControlWord);
        }

        private void WriteParam(int offset, int value)
        {
            // Each setting is one Word at D[start + offset]. Nothing is written when there is no
            // parent, no store or no communication runner.
            var store = parent?.GetStore($"D{registerstartaddress + offset}", ValDataType.Word);
            if (store == null || App.MC?.ComRunner == null) return;
            // The cast to short keeps only the low 16 bits of the value.
            App.MC.ComRunner.Write(store, (short)value);
        }

        #endregion

        #region Counters

        private int receivinginterval;
        /// <summary>Milliseconds between the last two received frames.</summary>
        public int ReceivingInterval { get { return receivinginterval; } set { Set(ref receivinginterval, value); } }

        private int tx_rx_interval;
        /// <summary>Milliseconds from the last sent frame to the frame received after it.</summary>
        public int Tx_Rx_Interval { get { return tx_rx_interval; } set { Set(ref tx_rx_interval, value); } }

        /// <summary>
        /// Every received frame counts here while working, whatever its kind. The other counters
        /// rise only for the kinds CountNetFrame or the RTU check recognise.
        /// </summary>
        private int packageall;
        public int PackageAll { get { return packageall; } set { Set(ref packageall, value); } }

        private int packagemodbus;
        public int PackageModbus { get { return packagemodbus; } set { Set(ref packagemodbus, value); } }

        private int packagemodbustcpmaster;
        public int PackageModbusTCPMaster { get { return packagemodbustcpmaster; } set { Set(ref packagemodbustcpmaster, value); } }

        private int packagemodbustcpslave;
        public int PackageModbusTCPSlave { get { return packagemodbustcpslave; } set { Set(ref packagemodbustcpslave, value); } }

        private int packagearp;
        public int PackageARP { get { return packagearp; } set { Set(ref packagearp, value); } }

        private int packageicmp;
        public int PackageICMP { get { return packageicmp; } set { Set(ref packageicmp, value); } }

        private int packageudp;
        public int PackageUDP { get { return packageudp; } set { Set(ref packageudp, value); } }

        private int packagetcp;
        public int PackageTCP { get { return packagetcp; } set { Set(ref packagetcp, value); } }

        private int packagetcphandshake;
        public int PackageTCPHandshake { get { return packagetcphandshake; } set { Set(ref packagetcphandshake, value); } }

        private int packagetcptermination;
        public int PackageTCPTermination { get { return packagetcptermination; } set { Set(ref packagetcptermination, value); } }

        private int packagetcpretransmission;
        public int PackageTCPRetransmission { get { return packagetcpretransmission; } set { Set(ref packagetcpretransmission, value); } }

        #endregion

        #region Packages

        /// <summary>
        /// The serial package and the network package the frames are shown in.
        /// </summary>
        public IList<ICommDebuggerPackage> PackageList { get { return packagelist; } }

        /// <summary>
        /// Raised after the packages were made anew, so a view picks them up again.
        /// </summary>
        public event EventHandler ResetDone;

        /// <summary>
        /// New packages, counters at zero and the frame areas at the current registers.
        /// </summary>
        protected void Reset()
        {
            package = new CommDebuggerPackage() { Protocol = PackageProtocol, HandleCode = (int?)handlecode?.E ?? -1 };
            // Both packages start with the chosen function code, or -1 when none is chosen.
            netportpackage = new CommDebuggerNetPortPackage() { Protocol_Net = protocol_net, HandleCode = (int?)handlecode?.E ?? -1 };
            // After a reset the list holds the serial package first and the network package
            // second, the same objects the fields now refer to.
            packagelist.Clear();
            packagelist.Add(package);
            packagelist.Add(netportpackage);
            PackageAll = 0;
            PackageModbus = 0;
            PackageModbusTCPMaster = 0;
            PackageModbusTCPSlave = 0;
            PackageARP = 0;
            PackageICMP = 0;
            PackageUDP = 0;
            PackageTCP = 0;
            PackageTCPHandshake = 0;
            PackageTCPTermination = 0;
            PackageTCPRetransmission = 0;
            ReceivingInterval = 0;
            Tx_Rx_Interval = 0;
            lasttcpkey = -1;
            // Recreated areas drop the cached data of the previous run. ResetDone fires last, once
            // packages, counters and areas are all new.
            CreateAreas();
            ResetDone?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each area is registerlength + 1 registers: the length register, then one register per
        /// byte. Example: start 1000 and length 64 put the received frame at D1032 to D1096 and the
        /// sent frame at D1097 to D1161.
        /// </summary>
        private void CreateAreas()
        {
            if (parent == null) return;
            int start = registerstartaddress + ParamsCount;
            receivearea = new FrameArea(parent.GetStore($"D{start}", ValDataType.UWord), registerlength + 1);
            sendarea = new FrameArea(parent.GetStore($"D{start + registerlength + 1}", ValDataType.UWord), registerlength + 1);
        }

        /// <summary>
        /// Clears the received frame, here and in the PLC's registers.
        /// </summary>
        public void PackageRegisterData_Clear()
        {
            ClearArea(receivearea);
            package.Data = new byte[0];
            // A received frame may have gone to either package, so both are emptied.
            netportpackage.Data = new byte[0];
        }

        /// <summary>
        /// Clears the sent frame, here and in the PLC's registers.
        /// </summary>
        public void PackageSendData_Clear()
        {
            // Only the serial package holds sent data, so only its Data_Send is emptied.
            ClearArea(sendarea);
            package.Data_Send = new byte[0];
        }

        private void ClearArea(FrameArea area)
        {
            if (area == null) return;
            // A zero array of the area's size makes GetFrame return an empty frame, since the
            // length register reads 0. Only the first register, the length, is written back to the
            // PLC.
            area.LastData = new uint[area.Count];
            if (area.Store != null && App.MC?.ComRunner != null)
                App.MC.ComRunner.Write(area.Store, (ushort)0);
        }

        #endregion

        #region IMonitorViewport

        public IEnumerable<IMonitorViewportElement> Visibles
        {
            get
            {
                // A disabled debugger offers the monitor no areas, and an area that was never
                // created, for lack of a parent, is skipped.
                if (!isenabled) yield break;
                if (receivearea != null) yield return receivearea;
                if (sendarea != null) yield return sendarea;
            }
        }

        /// <summary>
        /// A changed area holds a new frame: the sent one is kept for the Tx-Rx interval, the
        /// received one is counted and taken apart while the debugger works. A single-shot trigger
        /// stops after one frame.
        /// </summary>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            // Sent frames are handled even while stopped, so the Tx-Rx interval has a start time
            // whenever a reply arrives.
            if (vs == sendarea)
            {
                var sent = sendarea.GetFrame();
                lastsent = DateTime.Now;
                App.MW?.DispatcherInvoke(() => package.Data_Send = ToPackageData(sent));
                return;
            }
            // Changes of other elements are ignored, and so are received frames while stopped. An
            // empty frame, as after a clear, is not counted.
            if (vs != receivearea || !isworking) return;
            var frame = receivearea.GetFrame();
            if (frame.Length == 0) return;
            var now = DateTime.Now;
            // Reset does not clear lastreceived, so the interval spans a reset. Only the very
            // first frame after construction sets no interval.
            if (lastreceived != default(DateTime))
                ReceivingInterval = (int)(now - lastreceived).TotalMilliseconds;
            // Measured from the latest sent frame, whichever reply this is; a sent time later than
            // now is skipped. For example, a frame sent at t = 100 ms and one received at t = 145
            // ms give 45.
            if (lastsent != default(DateTime) && lastsent <= now)
                Tx_Rx_Interval = (int)(now - lastsent).TotalMilliseconds;
            lastreceived = now;
            PackageAll++;
            // Network frames are classified by their Ethernet content. Serial frames are only
            // checked for a fitting CRC, which counts them as Modbus RTU.
            if (IsNetPort)
                CountNetFrame(frame);
            else if (IsModbusRtu(frame))
                PackageModbus++;
            var data = ToPackageData(frame);
            // Package properties are set on the UI dispatcher, using the frame and data local to
            // this call. The network package takes the frame when NET is chosen, the serial
            // package otherwise.
            App.MW?.DispatcherInvoke(() =>
            {
                var target = IsNetPort ? (ICommDebuggerPackage)netportpackage : package;
                target.Stat = new CommDebuggerPackageReceiveStat(Enum_CommDebuggerPackageReceiveStat.ReceivedOk);
                if (target is CommDebuggerNetPortPackage net) { net.Length = frame.Length; net.Data = data; }
                else { package.Length = frame.Length; package.Data = data; }
            });
            // In single mode the first frame stops the debugger, and the setter writes the cleared
            // working bit to the PLC.
            if (triggermode.E == Enum_CommDebuggerTriggerMode.Single)
                IsWorking = false;
        }

        /// <summary>
        /// The packages read message byte n from Data[2n].
        /// </summary>
        private static byte[] ToPackageData(byte[] frame)
        {
            // Example: the frame 01 03 becomes 01 00 03 00, with the odd positions left 0.
            var data = new byte[frame.Length * 2];
            for (int i = 0; i < frame.Length; i++)
                data[i * 2] = frame[i];
            return data;
        }

        /// <summary>
        /// A frame whose last two bytes are the Modbus RTU CRC of the others.
        /// </summary>
        public static bool IsModbusRtu(byte[] frame)
        {
            // Four bytes is the least that holds data plus a two-byte CRC. The CRC is CRC-16 with
            // start value 0xFFFF and reflected polynomial 0xA001, stored low byte first; for
            // example 01 03 00 00 00 01 gives 0x0A84, so the frame must end 84 0A.
            if (frame.Length < 4) return false;
            ushort crc = 0xFFFF;
            for (int i = 0; i < frame.Length - 2; i++)
            {
                crc ^= frame[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return frame[frame.Length - 2] == (crc & 0xFF) && frame[frame.Length - 1] == (crc >> 8);
        }

        /// <summary>
        /// Counts an Ethernet frame by its kind: ARP, or IPv4 with ICMP, UDP or TCP; TCP by its
        /// flags, a repeated sequence number as a retransmission, and port 502 as Modbus TCP.
        /// </summary>
        private void CountNetFrame(byte[] frame)
        {
            // Bytes 12 and 13 after the 14-byte Ethernet header's addresses hold the EtherType:
            // 0x0806 ARP, 0x0800 IPv4. An IPv4 frame needs 34 bytes, the Ethernet header plus a
            // minimal 20-byte IP header.
            if (frame.Length < 14) return;
            int ethertype = (frame[12] << 8) | frame[13];
            if (ethertype == 0x0806) { PackageARP++; return; }
            if (ethertype != 0x0800 || frame.Length < 34) return;
            // IHL counts 32-bit words, so 5 gives a 20-byte IP header and puts the TCP header at
            // offset 34. Byte 23 is the IP protocol number: 1 ICMP, 17 UDP, 6 TCP.
            int ihl = (frame[14] & 0x0F) * 4;
            int ip = frame[23];
            int l4 = 14 + ihl;
            if (ip == 1) { PackageICMP++; return; }
            if (ip == 17) { PackageUDP++; return; }
            // The 20-byte minimum TCP header must lie inside the frame before its fields are read.
            if (ip != 6 || frame.Length < l4 + 20) return;
            PackageTCP++;
            int srcport = (frame[l4] << 8) | frame[l4 + 1];
            int dstport = (frame[l4 + 2] << 8) | frame[l4 + 3];
            long seq = ((long)frame[l4 + 4] << 24) | ((long)frame[l4 + 5] << 16) | ((long)frame[l4 + 6] << 8) | frame[l4 + 7];
            // Flag 0x02 is SYN, counted as handshake; 0x05 covers FIN or RST, counted as
            // termination. A segment carrying both kinds counts in both.
            int flags = frame[l4 + 13];
            if ((flags & 0x02) != 0) PackageTCPHandshake++;
            if ((flags & 0x05) != 0) PackageTCPTermination++;
            // Payload is the IP total length minus both header lengths. For example, total 52, IP
            // header 20 and TCP data offset 8 (32 bytes) give 0, a bare acknowledgement that
            // counts neither as a retransmission nor as Modbus.
            int payload = ((frame[16] << 8) | frame[17]) - ihl - (frame[l4 + 12] >> 4) * 4;
            if (payload > 0)
            {
                // Only the previous key is kept, so a retransmission counts when the same sequence
                // number and ports come back to back. Port 502 as destination marks a request to
                // the Modbus server, counted for the master; as source, the server's reply,
                // counted for the slave.
                long key = (seq << 16) ^ ((long)srcport << 8) ^ dstport;
                if (key == lasttcpkey) PackageTCPRetransmission++;
                lasttcpkey = key;
                if (dstport == ModbusTcpPort) PackageModbusTCPMaster++;
                if (srcport == ModbusTcpPort) PackageModbusTCPSlave++;
            }
        }

        /// <summary>
        /// The registers of one frame: its length, then one byte a register.
        /// </summary>
        private class FrameArea : IMonitorViewportElementRange
        {
            public FrameArea(IValStore store, int count)
            {
                Store = store;
                Count = count;
            }

            public IValStore Store { get; }
            public int Tick { get; set; }
            public int Count { get; }
            /// <summary>
            /// The values last read for this area, or null when none were read; ClearArea replaces
            /// them with zeros.
            /// </summary>
            public uint[] LastData { get; set; }

            /// <summary>
            /// The length in the first register is capped at the registers present, so a length of
            /// 100 in a 65-register area yields 64 bytes. Each following register gives its low
            /// byte: {3, 0x01, 0x03, 0x02, ...} yields 01 03 02.
            /// </summary>
            public byte[] GetFrame()
            {
                var data = LastData;
                if (data == null || data.Length == 0) return new byte[0];
                int length = Math.Min((int)(data[0] & 0xFFFF), data.Length - 1);
                return data.Skip(1).Take(length).Select(_u => (byte)_u).ToArray();
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Returns true only for a differing value, and the setters run their side effects only
        /// then. The caller's member name becomes the property name in the change notice.
        /// </summary>
        private bool Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            IvProp(name);
            return true;
        }

        #endregion
    }
}
