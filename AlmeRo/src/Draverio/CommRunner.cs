/*
 * Runs PLC traffic for monitoring and block transfers on top of an ICommSystem whose events it
 * subscribes to in the constructor. Before each communication cycle, and whenever the queue pauses
 * empty, it queues monitor reads for every monitored segment: one Modbus read per segment when the
 * device IsMC, otherwise ReadPackages of up to six segments. Single value writes are converted to
 * raw bits, limited, packed and sent as MC Modbus packages or WritePackage objects. One block job
 * at a time (ladder-extension write, ladder-extension read or immediate-segment write) records its
 * packages in progpacks, and OnCommEvent walks progindex through them on each matching success.
 * When the index reaches the end, it queues the next read or ends the job and raises the
 * completion event. Repeated retry failures cause reconnects and, after four reconnects, fail the
 * job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio
{
    using Common;
    using Common.Comm;
    using Common.Comm.Commands.Monitors;
    using Common.Comm.Downloads;
    using Common.Comm.Uploads;
    using Common.Collection;
    using Common.Mains;
    using Common.Mains.Monitor;
    using Common.Programs.Devices;
    using Common.Programs.Ladders;
    using Common.Programs.Values;
    using Common.Properties;
    using Core.Programs.Devices;
    using Core.Programs.Ladders.LadExs;
    using Core.Programs.Values;
    using Comm;
    using Comm.Commands;
    using Comm.Commands.Monitors;
    using MonitorValueSegment = Draverio.Comm.Commands.Monitors.MonitorValueSegment;
    using MonitorImmeDataSegment = Draverio.Comm.Commands.Monitors.MonitorImmeDataSegment;
    using Comm.Commands.Monitors.MotionControls;
    using Comm.Commands.Monitors.MotionControls.Modbus;
    using Common.Comm.Modbus;
    using Comm.Commands.Monitors.MotionControls.Modbus.Reads;
    using Comm.Commands.Monitors.MotionControls.Modbus.Writes;

    /// <summary>
    /// Implements ICommRunner; mode, job fields and progress counters are shared between the public
    /// job-starting methods and the comm event handlers.
    /// </summary>
    public class CommRunner : ICommRunner
    {
        #region C#.Propertys

        /// <summary>
        /// Current runner mode. Free means no job is running. Monitor allows polling, and also lets
        /// a block job start without changing the mode.
        /// </summary>
        private Enum_ICommRunner e = Enum_ICommRunner.Free;
        /// <summary>
        /// The comm system this runner queues actions on; set once in the constructor.
        /// </summary>
        private ICommSystem com;
        /// <summary>
        /// Non-null while a ladder-extension write job runs; together with exr and immesegs it
        /// blocks a second job from starting.
        /// </summary>
        private ILadExWritable exw;
        private ILadExReadable exr;
        /// <summary>
        /// Walks the reads of the current read job; _ExReadNext advances it by one ILadExRead each
        /// time the previous read's packages have all succeeded.
        /// </summary>
        private IEnumerator<ILadExRead> exr_iter;
        /// <summary>
        /// Non-null while an immediate-segment write job runs.
        /// </summary>
        private IList<IMonitorImmeDataSegment> immesegs;
        /// <summary>
        /// Packages the current job has queued, in order. OnCommEvent matches each successful
        /// action's package against progpacks[progindex] by reference, so packages not in this list
        /// never advance a job.
        /// </summary>
        private List<ICommPackage> progpacks;
        /// <summary>
        /// Index of the next expected package. It starts at -1, so successes arriving before any
        /// job start fail the range check in OnCommEvent and are ignored.
        /// </summary>
        private int progindex = -1;
        /// <summary>
        /// Consecutive retry failures since the last success. Every second one counts as one
        /// reconnect.
        /// </summary>
        private int failtotal;
        /// <summary>
        /// Reconnects since the last success. A value above three fails the running job.
        /// </summary>
        private int relinktotal;
        /// <summary>
        /// Number of reads in the current read job; used only for the progress value.
        /// </summary>
        private int exr_total;
        /// <summary>
        /// Reads of the current job already finished, including reads with no segments, which are
        /// counted and skipped.
        /// </summary>
        private int exr_done;
        /// <summary>
        /// Station number stamped on non-MC monitor, write and read packages; defaults to 1.
        /// </summary>
        private int stationnumber = 1;

        /// <summary>
        /// The comm system drives this runner through its events: Befored and Paused refill the
        /// monitor reads, and Event advances or retries job packages.
        /// </summary>
        public CommRunner(ICommSystem _com)
        {
            com = _com;
            // An empty list with progindex -1 means no package can match until a job resets both.
            progpacks = new List<ICommPackage>();
            progindex = -1;
            failtotal = 0;
            relinktotal = 0;

            com.Befored += OnCommBefored;
            com.Started += OnCommStarted;
            com.Paused += OnCommPaused;
            com.Aborted += OnCommAborted;
            com.Event += OnCommEvent;
        }

        /// <summary>
        /// Mode is settable from outside. Setting Monitor enables _MonitorReading; Free makes
        /// OnCommEvent ignore every action event.
        /// </summary>
        public Enum_ICommRunner E
        {
            get { return e; }
            set { e = value; }
        }

        public ICommSystem Com
        {
            get { return com; }
        }

        public int StationNumber
        {
            get { return stationnumber; }
            set { stationnumber = value; }
        }

        #endregion

        #region Runners.Methods

        /// <summary>
        /// Queues one round of monitor reads for all segments in App.VS.MonitorValueSegments. It
        /// does nothing unless the mode is Monitor and both the download runner and the upload
        /// runner are free, so polling never overlaps those transfers.
        /// </summary>
        protected void _MonitorReading()
        {
            MainCore mc = App.MC as MainCore;
            if (e != Enum_ICommRunner.Monitor)
            {
                return;
            }
            if (!mc.downrunner.IsFree)
            {
                return;
            }
            if (!mc.uprunner.IsFree)
            {
                return;
            }
            IList<IMonitorValueSegment> mvss = App.VS.MonitorValueSegments;
            IList<ICommPackage> cpacks = new List<ICommPackage>();
            // MC devices are read over Modbus: one read command per segment, each wrapped in a USB
            // register-handle package when the link is USB or HID.
            if (mc.Pro?.Device?.IsMC == true)
            {
                bool isusb = false;
                switch (com.Way?.E)
                {
                    case Enum_CommWay.Usb:
                    case Enum_CommWay.Hid:
                        isusb = true;
                        break;
                }
                foreach (IMonitorValueSegment mvs in mvss)
                {
                    // _MonitorReadPackageMC picks the read function from the segment's base type
                    // and attaches a MonitorSegment that receives the data.
                    MCModbusBase mv = _MonitorReadPackageMC(mvs);
                    if (isusb)
                    {
                        cpacks.Add(new MCUsbCmdHandleRegPackage(mv));
                    }
                    else
                    {
                        // On links other than USB or HID, the bare Modbus command is queued as the
                        // package.
                        cpacks.Add(mv);
                    }
                }
                foreach (ICommPackage cp in cpacks)
                {
                    CommAction ca = new CommAction(cp);
                    com.Add(ca);
                }
            }
            else
            {
                // Non-MC devices get ReadPackages of up to six segments. For 14 segments: count =
                // 2 and lastcount = 2, giving packages of 6, 6 and 2 segments.
                int count = mvss.Count() / 6;
                int lastcount = mvss.Count() % 6;
                for (int i = 0; i < count; i++)
                {
                    MonitorPackage mp = _MonitorReadPackage(mvss, i * 6, 6);
                    cpacks.Add(mp);
                }
                if (lastcount > 0)
                {
                    MonitorPackage mp = _MonitorReadPackage(mvss, count * 6, lastcount);
                    cpacks.Add(mp);
                }
                foreach (ICommPackage cp in cpacks)
                {
                    // Only MonitorPackage carries a station number, so it is set here before
                    // queuing.
                    if (cp is MonitorPackage)
                    {
                        (cp as MonitorPackage).StationNumber = StationNumber;
                    }
                    CommAction ca = new CommAction(cp);
                    // Non-MC monitor actions get RecvInterval 5; MC actions above keep the
                    // CommAction default.
                    ca.RecvInterval = 5;
                    com.Add(ca);
                }
            }
        }

        /// <summary>
        /// Passes the value through IValInfo.LimitValue, choosing the overload by the value's
        /// runtime type. Each integer type is limited twice: first as itself, then reinterpreted as
        /// the other-signed type of the same width. The limits for both signed and unsigned views
        /// therefore apply before the bits are cast back. Float is limited once. Any other type, or
        /// a null vi, returns the value unchanged.
        /// </summary>
        protected T ValueLimit<T>(IValInfo vi, T value)
            where T : IComparable<T>
        {
            if (vi == null)
            {
                return value;
            }
            if (value is short)
            {
                short v = (short)((object)value);
                v = vi.LimitValue(v);
                // The second pass reinterprets the bits, e.g. short -1 is limited as ushort 65535,
                // then cast back to short.
                v = (short)vi.LimitValue((ushort)v);
                return (T)((object)v);
            }
            if (value is ushort)
            {
                ushort v = (ushort)((object)value);
                v = vi.LimitValue(v);
                v = (ushort)vi.LimitValue((short)v);
                return (T)((object)v);
            }
            if (value is int)
            {
                int v = (int)((object)value);
                v = vi.LimitValue(v);
                v = (int)vi.LimitValue((uint)v);
                return (T)((object)v);
            }
            if (value is uint)
            {
                uint v = (uint)((object)value);
                v = vi.LimitValue(v);
                v = (uint)vi.LimitValue((int)v);
                return (T)((object)v);
            }
            if (value is float)
            {
                float v = (float)((object)value);
                v = vi.LimitValue(v);
                return (T)((object)v);
            }
            return value;
        }

        /// <summary>
        /// Writes one value to a PLC element and mirrors it locally. The value is first turned into
        /// a raw 32-bit pattern bw (bool, int, uint, float bits, or a parsed string), limited by
        /// the element's info and BCD-packed where needed. The local BinaryWrite of the affected
        /// infos is then updated. Finally one package is queued, shaped by the store kind: bit
        /// group, single bit in a word, indexed element, or plain element. Null stores, constants,
        /// unresolved arguments and unparsable values return without sending anything.
        /// </summary>
        public void Write(IValStore store, object value)
        {
            if (store == null)
            {
                return;
            }

            // Constant stores are never written.
            if (store.IsConst)
            {
                return;
            }

            // An argument store stands for whatever store its ladder argument is bound to. It is
            // resolved through the ILadArgVal and written recursively, and is skipped while the
            // argument is not yet determined.
            if (store != null && store.IsArgument)
            {
                if (!(store.Parent is ILadArgVal))
                {
                    return;
                }
                ILadArgVal la = store.Parent as ILadArgVal;
                if (!la.IsValueDetermined)
                {
                    return;
                }
                IValStore vs = la.GetDeterminedStore(store);
                if (vs == null)
                {
                    return;
                }
                Write(vs, value);
                return;
            }

            IValInfo vi = store?.Parent;
            if (vi?.Parent != null)
            {
                // A zBR-indexed store writes to the element shifted by its index offset Vzi,
                // looked up in the parent's value system.
                if (store.Vzb?.E == Enum_IValBaseType.zBR)
                {
                    vi = vi.Parent.GetInfo(vi.Bas, vi.Idx + store.Vzi);
                }
            }
            if (vi == null)
            {
                return;
            }

            // The segment is built from the info chosen above; the branches below may replace it
            // or change its Length.
            MonitorValueSegment msv = new MonitorValueSegment(vi);
            // Raw bit pattern sent to the PLC. Words use the low 16 bits; 32-bit types and floats
            // use all 32.
            uint bw = 0;
            if (value is bool)
            {
                bw = (uint)(((bool)value) ? 1 : 0);
            }
            else if (value is int)
            {
                bw = (uint)ValueLimit(vi, (int)value);
            }
            else if (value is uint)
            {
                bw = ValueLimit(vi, (uint)value);
            }
            else if (value is float)
            {
                // The float is limited as a float, then its IEEE 754 bits are copied unchanged,
                // e.g. 1.0f becomes 0x3F800000.
                float f = (float)value;
                f = ValueLimit(vi, f);
                unsafe
                {
                    bw = *((uint*)(&f));
                }
            }
            else
            {
                if (value != null)
                {
                    // Other values, such as strings, are parsed according to the store's data
                    // type; parse failure abandons the write.
                    if (store.Dat.E == Enum_IValDataType.FLOAT)
                    {
                        float f = 0;
                        if (float.TryParse(value.ToString(), out f))
                        {
                            f = ValueLimit(vi, f);
                            unsafe
                            {
                                bw = *((uint*)(&f));
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        int i = 0;
                        uint ui = 0;
                        string ss = value.ToString();
                        switch (store.Dat.E)
                        {
                            case Enum_IValDataType.HEX:
                            case Enum_IValDataType.DHEX:
                                // Hex input may carry a "0x" prefix, e.g. "0x1A" is parsed as
                                // "1A", giving 26.
                                if (ss.StartsWith("0x"))
                                {
                                    ss = ss.SafeSub(2);
                                }
                                if (uint.TryParse(ss, System.Globalization.NumberStyles.HexNumber, null, out ui))
                                {
                                    bw = ui;
                                }
                                else
                                {
                                    return;
                                }
                                // HEX is limited through the 16-bit overload and DHEX through the
                                // 32-bit one.
                                switch (store.Dat.E)
                                {
                                    case Enum_IValDataType.HEX:
                                        bw = ValueLimit(vi, (ushort)bw);
                                        break;
                                    case Enum_IValDataType.DHEX:
                                        bw = ValueLimit(vi, bw);
                                        break;
                                }
                                break;
                            default:
                                // Decimal text is tried as int first, then as uint for values
                                // above int.MaxValue such as "4000000000", then as ON/OFF in any
                                // letter case.
                                if (int.TryParse(ss, out i))
                                {
                                    bw = (uint)i;
                                }
                                else if (uint.TryParse(ss, out ui))
                                {
                                    bw = ui;
                                }
                                else if (ss.ToUpper().Equals("ON"))
                                {
                                    bw = 1;
                                }
                                else if (ss.ToUpper().Equals("OFF"))
                                {
                                    bw = 0;
                                }
                                else
                                {
                                    return;
                                }
                                // Limits by data type. Casting bw to short or ushort keeps only
                                // its low 16 bits before limiting.
                                switch (store.Dat.E)
                                {
                                    case Enum_IValDataType.WORD:
                                        bw = (uint)ValueLimit(vi, (short)bw);
                                        break;
                                    case Enum_IValDataType.DWORD:
                                        bw = (uint)ValueLimit(vi, (int)bw);
                                        break;
                                    case Enum_IValDataType.UWORD:
                                    case Enum_IValDataType.BCD:
                                        bw = ValueLimit(vi, (ushort)bw);
                                        break;
                                    case Enum_IValDataType.UDWORD:
                                    case Enum_IValDataType.DBCD:
                                        bw = ValueLimit(vi, bw);
                                        break;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            // BCD types pack decimal digits into nibbles: 1234 becomes 0x1234. BCD keeps four
            // digits, so 12345 becomes 0x2345; DBCD keeps eight.
            switch (store.Dat?.E)
            {
                case Enum_IValDataType.BCD:
                    bw = (bw % 10) | ((bw / 10 % 10) << 4) | ((bw / 100 % 10) << 8) | ((bw / 1000 % 10) << 12);
                    break;
                case Enum_IValDataType.DBCD:
                    bw = (bw % 10) | ((bw / 10 % 10) << 4) | ((bw / 100 % 10) << 8) | ((bw / 1000 % 10) << 12) | ((bw / 10000 % 10) << 16) | ((bw / 100000 % 10) << 20) | ((bw / 1000000 % 10) << 24) | ((bw / 10000000 % 10) << 28);
                    break;
            }
            // A bit group on a non-X base spreads bw over Arg consecutive bit elements, lowest bit
            // first. For Arg 4 and bw 0b1010, elements Idx..Idx+3 get 0,1,0,1. These local updates
            // then go out below as one segment of Length Arg.
            if (store.IsBitWord && store.Bas.E != Enum_IValBaseType.X)
            {
                msv.Length = store.Arg;
                for (int i = 0; i < msv.Length; i++)
                {
                    vi = store.Parent;
                    vi = App.VS.GetInfo(vi.Bas, vi.Idx + i);
                    vi.BinaryWrite = (bw & 1);
                    bw >>= 1;
                }
            }
            else if (store.IsBitWord && store.Bas.E == Enum_IValBaseType.X)
            {
                msv.Length = store.Arg;
                vi = store.Parent;
                for (int i = 0; i < msv.Length; i++)
                {
                    IValInfo vi2 = App.VS.GetInfo(vi.Bas, vi.Idx + i);
                    IValStore vs = App.VS.GetStore(vi2.ShowName, vi2.DataTypeAsDefault);
                    if ((bw & 1) == 1)
                    {
                        Write(vs, true);
                    }
                    else
                    {
                        Write(vs, false);
                    }
                    bw >>= 1;
                }
                return;
            }
            else if (store.IsWordBit)
            {
                if (bw > 0)
                {
                    store.Parent.BinaryWrite |= (1U << store.Arg);
                }
                else
                {
                    store.Parent.BinaryWrite &= ~(1U << store.Arg);
                }
                if (App.MC.Pro?.Device?.IsMC == true)
                {
                    // For MC devices, _MonitorWritePackageMC reads the current word, changes the
                    // bit and sends the whole register.
                    MonitorSegmentWB msc = new MonitorSegmentWB(store.Parent, store.Arg);
                    ICommPackage cpp = _MonitorWritePackageMC(msc);
                    switch (com.Way?.E)
                    {
                        case Enum_CommWay.Usb:
                        case Enum_CommWay.Hid:
                            cpp = new MCUsbCmdHandleRegPackage(cpp as MCRawDataPackage);
                            break;
                    }
                    CommAction cmac = new CommAction(cpp);
                    com.Add(cmac);
                }
                else
                {
                    MonitorSegmentWB msc = new MonitorSegmentWB(store.Parent, store.Arg);
                    CommAction cmac = new CommAction(
                        new WritePackage()
                        {
                            Segments =
                        {
                            msc
                        }
                        });
                    cmac.RecvInterval = 5;
                    com.Add(cmac);
                }
                return;
            }
            else if (store.IsVz || (store.IsArrayIndex && store.Vzb.E != Enum_IValBaseType.zBR))
            {
                IValInfo vi2 = vi.Parent.GetInfo(store.Vzb, store.Vzi);
                MonitorSegmentVZ msv2 = new MonitorSegmentVZ(vi, vi2);
                msv = msv2.ValueSegment as MonitorValueSegment;
                msv.Length = 1;
                // D elements from index 200 on take the whole 32-bit value in one element. Others
                // keep the low word here and, for types wider than two bytes, the high word in the
                // next element.
                if (store.Bas.E == Enum_IValBaseType.D && store.Idx >= 200)
                {
                    vi.BinaryWrite = bw;
                }
                else
                {
                    if (store.Dat.SizeOf > 2)
                    {
                        msv.Length = 2;
                    }
                    vi.BinaryWrite = (bw & 0xFFFFU);
                    if (store.Dat.SizeOf > 2)
                    {
                        vi = App.VS.GetInfo(vi.Bas, vi.Idx + 1);
                        vi.BinaryWrite = (bw >> 16);
                    }
                }
                // This branch returns after queuing, so X/Y lock handling at the end does not run
                // for indexed writes.
                if (App.MC.Pro?.Device?.IsMC == true)
                {
                    ICommPackage cpp = _MonitorWritePackageMC(msv2);
                    switch (com.Way?.E)
                    {
                        case Enum_CommWay.Usb:
                        case Enum_CommWay.Hid:
                            cpp = new MCUsbCmdHandleRegPackage(cpp as MCRawDataPackage);
                            break;
                    }
                    CommAction cmac = new CommAction(cpp);
                    com.Add(cmac);
                }
                else
                {
                    CommAction cmac = new CommAction(
                        new WritePackageVZ()
                        {
                            Segments =
                        {
                            msv2
                        }
                        });
                    cmac.RecvInterval = 5;
                    com.Add(cmac);
                }
                return;
            }
            else
            {
                // Plain element. For a DWORD with bw 0x00012345, this element gets 0x2345, the
                // next gets 0x0001, and Length becomes 2.
                msv.Length = 1;
                if (store.Bas.E == Enum_IValBaseType.D && store.Idx >= 200)
                {
                    vi.BinaryWrite = bw;
                }
                else
                {
                    if (store.Dat.SizeOf > 2)
                    {
                        msv.Length = 2;
                    }
                    vi.BinaryWrite = (bw & 0xFFFFU);
                    if (store.Dat.SizeOf > 2)
                    {
                        vi = App.VS.GetInfo(vi.Bas, vi.Idx + 1);
                        // The high word is dropped if the next element does not exist.
                        if (vi != null)
                        {
                            vi.BinaryWrite = (bw >> 16);
                        }
                    }
                }
            }
            // MC devices get a Modbus write, wrapped for USB or HID links. Other devices get a
            // WritePackage carrying the station number.
            if (App.MC.Pro?.Device?.IsMC == true)
            {
                MonitorSegment msc = new MonitorSegment(msv);
                ICommPackage cpp = _MonitorWritePackageMC(msc);
                switch (com.Way?.E)
                {
                    case Enum_CommWay.Usb:
                    case Enum_CommWay.Hid:
                        cpp = new MCUsbCmdHandleRegPackage(cpp as MCRawDataPackage);
                        break;
                }
                CommAction cmac = new CommAction(cpp);
                com.Add(cmac);
            }
            else
            {
                MonitorSegment msc = new MonitorSegment(msv);
                CommAction cmac = new CommAction(
                    new WritePackage()
                    {
                        Segments =
                        {
                            msc
                        },
                        StationNumber = StationNumber
                    }
                    );
                cmac.RecvInterval = 5;
                com.Add(cmac);
            }
            // Written X and Y elements are marked as locked in the value system; Unlock and
            // UnlockAll release them.
            switch (store.Parent?.Bas?.E)
            {
                case Enum_IValBaseType.X:
                case Enum_IValBaseType.Y:
                    App.VS?.SetLock(store.Parent);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes a value into part of an element: the full pattern is stored in the parent's
        /// BinaryWrite, and a part segment selects count units from start. The value conversion
        /// matches Write, but with no limiting, hex or BCD handling. A WritePackage is always used
        /// here, whatever the device type.
        /// </summary>
        public void WritePart(IValStore store, object value, int start, int count)
        {
            uint bw = 0;
            if (value is bool)
            {
                bw = (uint)(((bool)value) ? 1 : 0);
            }
            else if (value is int)
            {
                bw = (uint)(int)value;
            }
            else if (value is uint)
            {
                bw = (uint)value;
            }
            else if (value is float)
            {
                float f = (float)value;
                unsafe
                {
                    bw = *((uint*)(&f));
                }
            }
            else if (value != null)
            {
                if (store.Dat.E == Enum_IValDataType.FLOAT)
                {
                    float f = 0;
                    if (float.TryParse(value.ToString(), out f))
                    {
                        unsafe
                        {
                            bw = *((uint*)(&f));
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    int i = 0;
                    uint ui = 0;
                    if (int.TryParse(value.ToString(), out i))
                    {
                        bw = (uint)i;
                    }
                    else if (uint.TryParse(value.ToString(), out ui))
                    {
                        bw = ui;
                    }
                    else if (value.ToString().ToUpper().Equals("ON"))
                    {
                        bw = 1;
                    }
                    else if (value.ToString().ToUpper().Equals("OFF"))
                    {
                        bw = 0;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else
            {
                return;
            }
            // store.Parent is used without a null check, so callers must pass a store that has a
            // parent.
            IValInfo vi = store.Parent;
            vi.BinaryWrite = bw;
            MonitorSegmentPart msv = new MonitorSegmentPart(vi, start, count);
            CommAction cmac = new CommAction(
                new WritePackage()
                {
                    StationNumber = StationNumber,
                    Segments =
                    {
                        msv
                    }
                });
            cmac.RecvInterval = 5;
            com.Add(cmac);
        }

        /// <summary>
        /// Sends text as a zero-terminated byte block encoded with Encoding.Default. The buffer is
        /// padded to an even length so it fills whole words, e.g. "ab" gives 3 bytes and is padded
        /// to 4, while "abc" plus its terminator is already 4. The block write's string flag keeps
        /// a terminator when the text is cut at the end of the element range.
        /// </summary>
        public void WriteText(IValStore store, string text)
        {
            List<byte> ldatas = Encoding.Default.GetBytes(text).ToList();
            ldatas.Add(0);
            while ((ldatas.Count() & 1) != 0)
            {
                ldatas.Add(0);
            }
            Write(store, 0, ldatas.ToArray(), 0, ldatas.Count(), true);
        }

        /// <summary>
        /// Splits a byte block into packets of at most psegmentlength elements (pdatalength bytes)
        /// starting at store plus storeoffset. Each packet is clamped to the data left and to the
        /// end of the element range, then queued and added to progpacks so a running job can track
        /// it. It stops early when data runs out, an element info is missing, or the start lies
        /// outside both ranges of the base.
        /// </summary>
        public void Write(IValStore store, int storeoffset, byte[] data, int datastart, int length, bool isstring = false)
        {
            IValSystem vs = store.Parent.Parent;
            // blength counts elements: bits for BOOL bases (bytes × 8), 32-bit elements for D from
            // 200 (bytes ÷ 4), and 16-bit words otherwise (bytes ÷ 2).
            int blength = length;
            int psegmentlength = 0x20;
            int pdatalength = 0x40;
            if (store.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
            {
                blength *= 8;
                pdatalength = 4;
                psegmentlength = 32;
            }
            else if (store.Bas.E == Enum_IValBaseType.D && store.Idx >= 200)
            {
                blength /= 4;
                pdatalength = 64;
                psegmentlength = 16;
            }
            else
            {
                blength /= 2;
                pdatalength = 32;
                psegmentlength = 16;
            }
            // MC devices use bigger packets: 256 bits (32 bytes) for X, 2000 bits (250 bytes) for
            // other bit bases, 31 elements of 4 bytes for D from 200, and 62 words (124 bytes)
            // otherwise. Bit byte counts round up: (2000-1)/8+1 = 250.
            if (App.MC.Pro?.Device?.IsMC == true)
            {
                switch (store.Bas.E)
                {
                    case Enum_IValBaseType.X:
                        psegmentlength = 256;
                        pdatalength = (psegmentlength - 1) / 8 + 1;
                        break;
                    case Enum_IValBaseType.Y:
                    case Enum_IValBaseType.M:
                    case Enum_IValBaseType.S:
                    case Enum_IValBaseType.L:
                    case Enum_IValBaseType.B:
                    case Enum_IValBaseType.p:
                        psegmentlength = 2000;
                        pdatalength = (psegmentlength - 1) / 8 + 1;
                        break;
                    case Enum_IValBaseType.D:
                        if (store.Idx >= 200)
                        {
                            psegmentlength = 31;
                            pdatalength = psegmentlength * 4;
                        }
                        else
                        {
                            psegmentlength = 62;
                            pdatalength = psegmentlength * 2;
                        }
                        break;
                    case Enum_IValBaseType.T:
                    default:
                        psegmentlength = 62;
                        pdatalength = psegmentlength * 2;
                        break;
                }
            }
            // Packet count rounds up. For 100 bytes of words with 16-word packets: blength 50
            // gives 3 full packets plus a 2-word remainder, so 4 packets.
            int segc = blength / psegmentlength;
            int lsegc = blength % psegmentlength;
            if (lsegc > 0)
            {
                segc++;
            }
            for (int i = 0; i < segc; i++)
            {
                int dstart = pdatalength * i;
                int dlength = pdatalength;
                int segchannel = psegmentlength;
                int psclength = psegmentlength;
                // The last partial packet carries only the remainder. For BOOL it rounds up to
                // whole bytes: 10 bits give (9 × 4)/32 + 1 = 2 bytes. For words, 2 words give 2 ×
                // 32/16 = 4 bytes.
                if (i >= segc - 1 && lsegc > 0)
                {
                    if (store.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                    {
                        dlength = (lsegc - 1) * pdatalength / psegmentlength + 1;
                    }
                    else
                    {
                        dlength = lsegc * pdatalength / psegmentlength;
                    }
                    psclength = lsegc;
                }
                // Never reads past the input; once nothing is left, the remaining packets are
                // skipped.
                dlength = Math.Min(dlength, data.Length - (datastart + dstart));
                if (dlength <= 0)
                {
                    break;
                }
                // The element count is recomputed from the bytes actually present, so a short
                // final buffer sends fewer elements.
                segchannel = dlength * psegmentlength / pdatalength;
                segchannel = Math.Min(segchannel, psclength);
                byte[] lldata = new byte[dlength];
                Array.Copy(data, datastart + dstart, lldata, 0, dlength);
                // Bytes are swapped within each 16-bit pair for word data; bit data is sent in its
                // original order.
                if (store.Bas.DefaultDataType.E != Enum_IValDataType.BOOL)
                {
                    for (int j = 0; j < dlength; j += 2)
                    {
                        byte u = lldata[j];
                        lldata[j] = lldata[j + 1];
                        lldata[j + 1] = u;
                    }
                }
                IValInfo lvi = vs.GetInfo(store.Bas, store.Idx + storeoffset + i * psegmentlength);
                if (lvi == null)
                {
                    break;
                }
                // The last element is clamped to the end of the normal range, or of the extended
                // range when the start lies there.
                int le = lvi.Idx + segchannel - 1;
                if (lvi.Bas.Contain(lvi.Idx))
                {
                    le = Math.Min(le, lvi.Bas.End);
                }
                else if (lvi.Bas.ContainEx(lvi.Idx))
                {
                    le = Math.Min(le, lvi.Bas.EEnd);
                }
                else
                {
                    break;
                }
                segchannel = Math.Min(segchannel, le - lvi.Idx + 1);
                if (segchannel <= 0)
                {
                    break;
                }
                // After clamping the element count, the byte count is reduced to match, and the
                // copy is trimmed below.
                if (store.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                {
                    dlength = Math.Min(dlength, (segchannel - 1) * pdatalength / psegmentlength + 1);
                }
                else
                {
                    dlength = Math.Min(dlength, segchannel * pdatalength / psegmentlength);
                }
                if (dlength < lldata.Length)
                {
                    byte[] ldata = new byte[dlength];
                    Array.Copy(lldata, ldata, dlength);
                    lldata = ldata;
                }
                // When the text runs into the end of the element range, a zero is forced into the
                // last word of the packet so the cut string still has a terminator.
                if (isstring)
                {
                    int lind = lvi.Idx + segchannel;
                    if (!lvi.Bas.Contain(lind) && !lvi.Bas.ContainEx(lind) && lldata.Length >= 2)
                    {
                        lldata[lldata.Length - 2] = 0;
                    }
                }
                MonitorSegment msv = new MonitorSegment(
                    new MonitorImmeDataSegment(lvi, segchannel, lldata)
                    );
                if (App.MC.Pro?.Device?.IsMC == true)
                {
                    ICommPackage cpp = _MonitorWritePackageMC(msv);
                    switch (com.Way?.E)
                    {
                        case Enum_CommWay.Usb:
                        case Enum_CommWay.Hid:
                            cpp = new MCUsbCmdHandleRegPackage(cpp as MCRawDataPackage);
                            break;
                    }
                    // MC packets are also recorded in progpacks, so OnCommEvent can count them for
                    // a running job.
                    progpacks.Add(cpp);
                    CommAction cmac = new CommAction(cpp);
                    com.Add(cmac);
                }
                else
                {
                    WritePackage cpp = new WritePackage();
                    cpp.StationNumber = StationNumber;
                    cpp.Segments.Add(msv);
                    // Packets are added to progpacks so that OnCommEvent can count progress and
                    // detect the end of the block write.
                    progpacks.Add(cpp);
                    CommAction cmac = new CommAction(cpp);
                    cmac.RecvInterval = 5;
                    com.Add(cmac);
                }
            }
        }

        /// <summary>
        /// The interface form is always a non-string write.
        /// </summary>
        void ICommRunner.Write(IValStore store, int storeoffset, byte[] data, int datastart, int length)
        {
            Write(store, storeoffset, data, datastart, length, false);
        }

        /// <summary>
        /// Builds one ReadPackage from count segments starting at start. The device reported by the
        /// comm testor's PlcInfo takes precedence over the project's device. Traditional CPUs
        /// without online download in traditional mode get SplitPackage on USB links.
        /// </summary>
        protected MonitorPackage _MonitorReadPackage(IList<IMonitorValueSegment> list, int start, int count)
        {
            ReadPackage cp = new ReadPackage();
            IDevice dv = App.MC?.Pro?.Device;
            CommTestor ct = (CommTestor)(App.MC?.ComTestor);
            // ct is cast from App.MC.ComTestor and used without a null check, so a CommTestor must
            // be present.
            if (ct.PlcInfo != null)
            {
                dv = Device.Get(ct.PlcInfo.DeviceIdenCode);
            }
            if (dv != null)
            {
                if (dv.Cpu?.Tranditional == true)
                {
                    if (dv?.Cpu?.OnlineDownloadInTranditional == false)
                    {
                        if (com?.Way?.E == Enum_CommWay.Usb)
                        {
                            cp.SplitPackage = true;
                        }
                    }
                }
            }
            // Each monitored value gets its own MonitorSegment inside the package.
            for (int i = start; i < start + count; i++)
            {
                MonitorSegment msv = new MonitorSegment(list[i]);
                cp.Segments.Add(msv);
            }
            return cp;
        }

        /// <summary>
        /// Chooses the Modbus read for a segment's base type: X is read as discrete inputs, the
        /// other bit bases as coils, the listed word bases as holding registers, and everything
        /// else as input registers. The address comes from GetStartAddressMC and the count from the
        /// segment length.
        /// </summary>
        protected MCModbusBase _MonitorReadPackageMC(IMonitorValueSegment segment)
        {
            MCModbusBase ccb = null;
            ushort addr = GetStartAddressMC(segment.Base);
            switch (segment.Base?.Bas?.E)
            {
                case Enum_IValBaseType.X:
                    ccb = new MCReadInput(ModbusConstant.SlaveNumber, addr, (ushort)segment.Length);
                    break;
                case Enum_IValBaseType.Y:
                case Enum_IValBaseType.M:
                case Enum_IValBaseType.S:
                case Enum_IValBaseType.L:
                case Enum_IValBaseType.B:
                case Enum_IValBaseType.p:
                    ccb = new MCReadCoil(ModbusConstant.SlaveNumber, addr, (ushort)segment.Length);
                    break;
                case Enum_IValBaseType.T:
                case Enum_IValBaseType.D:
                case Enum_IValBaseType.W:
                case Enum_IValBaseType.C:
                case Enum_IValBaseType.i:
                case Enum_IValBaseType.q:
                case Enum_IValBaseType.m:
                case Enum_IValBaseType.r:
                case Enum_IValBaseType.z:
                    ccb = new MCReadHold(ModbusConstant.SlaveNumber, addr, (ushort)segment.Length);
                    break;
                case Enum_IValBaseType.H:
                case Enum_IValBaseType.I:
                case Enum_IValBaseType.zBR:
                case Enum_IValBaseType.a:
                case Enum_IValBaseType.b:
                case Enum_IValBaseType.c:
                case Enum_IValBaseType.d:
                case Enum_IValBaseType.f:
                case Enum_IValBaseType.g:
                case Enum_IValBaseType.k:
                case Enum_IValBaseType.l:
                case Enum_IValBaseType.o:
                case Enum_IValBaseType.e:
                case Enum_IValBaseType.n:
                default:
                    ccb = new MCReadInputW(ModbusConstant.SlaveNumber, addr, (ushort)segment.Length);
                    break;
            }
            // Read commands get a MonitorSegment flagged IsMCRead as the target for their reply
            // data.
            if (ccb is MCRead)
            {
                MCRead cmr = (ccb as MCRead);
                MonitorSegment ms = new MonitorSegment(segment);
                ms.IsMCRead = true;
                cmr.Segment = ms;
            }
            return ccb;
        }

        /// <summary>
        /// Turns a monitor write segment into a Modbus write. The segment is serialized with
        /// IsMCWrite set, then the function is picked: a single register for a bit inside a word, a
        /// single or multiple coil write for bit bases, and a multi-register write for 32-bit D
        /// elements or segments longer than one. A single-register write covers everything else.
        /// </summary>
        protected MCModbusBase _MonitorWritePackageMC(MonitorSegment segment)
        {
            MCModbusBase ccb = null;
            ushort addr = GetStartAddressMC(segment.ValueSegment.Base);
            // The flag is set before segment.Write fills the buffer, so serialization sees it.
            segment.IsMCWrite = true;
            byte[] uabw = new byte[segment.SizeOfWrite];
            segment.Write(uabw, 0, uabw.Length);
            ccb = null;
            // For index-register segments, the register's current value from App.VS is added to
            // the base address, e.g. 20210 with a register holding 5 becomes 20215.
            if (segment is MonitorSegmentVZ)
            {
                MonitorSegmentVZ mvz = (MonitorSegmentVZ)(segment);
                short tvz = App.VS.Read<short>(mvz.VZ);
                addr += (ushort)tvz;
            }
            // A bit inside a word is sent by rewriting the whole register. The current word bytes
            // are read from App.VS and the bit is set or cleared in them: Bit 9 is byte 1, mask
            // 0x02. The two bytes are then swapped before the single-register write.
            if (segment is MonitorSegmentWB)
            {
                MonitorSegmentWB msc = (MonitorSegmentWB)segment;
                var vs = App.VS;
                bool bitvalue = uabw[0] > 0;
                uabw = vs.ReadBytes(segment.ValueSegment.Base, 0, 1);
                if (bitvalue)
                {
                    uabw[msc.Bit >> 3] |= (byte)(1 << (msc.Bit & 7));
                }
                else
                {
                    uabw[msc.Bit >> 3] &= (byte)~(1 << (msc.Bit & 7));
                }
                var tabw = uabw[0];
                uabw[0] = uabw[1];
                uabw[1] = tabw;
                ccb = new MCWriteSingle(ModbusConstant.SlaveNumber, addr, uabw);
            }
            else if (segment.ValueSegment.Base.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
            {
                if (segment.ValueSegment.Length == 1)
                {
                    ccb = new MCForceCoil(ModbusConstant.SlaveNumber, addr, uabw);
                }
                else
                {
                    ccb = new MCForceCoilMulti(ModbusConstant.SlaveNumber, addr, (ushort)segment.ValueSegment.Length, uabw);
                }
            }
            else if ((segment.ValueSegment.Base.Bas.E == Enum_IValBaseType.D && segment.ValueSegment.Base.Idx >= 200) ||
                segment.ValueSegment.Length > 1)
            {
                ccb = new MCWriteMulti(ModbusConstant.SlaveNumber, addr, (ushort)segment.ValueSegment.Length, uabw);
            }
            else
            {
                ccb = new MCWriteSingle(ModbusConstant.SlaveNumber, addr, uabw);
            }
            return ccb;
        }

        /// <summary>
        /// Maps an element to its Modbus address by adding a fixed offset per base type to the
        /// index. D below 200 uses one address per index. D from 200 uses two per index, e.g. D205
        /// gives 20400 + 5 × 2 = 20410. Null infos and unlisted base types give 0, and the result
        /// is truncated to 16 bits.
        /// </summary>
        public static ushort GetStartAddressMC(IValInfo vi)
        {
            switch (vi?.Bas?.E)
            {
                case Enum_IValBaseType.p:
                    return (ushort)vi.Idx;
                case Enum_IValBaseType.X:
                    return (ushort)(0 + vi.Idx);
                case Enum_IValBaseType.Y:
                    return (ushort)(1024 + vi.Idx);
                case Enum_IValBaseType.M:
                    return (ushort)(11776 + vi.Idx);
                case Enum_IValBaseType.S:
                    return (ushort)(3072 + vi.Idx);
                case Enum_IValBaseType.L:
                    return (ushort)(11264 + vi.Idx);
                case Enum_IValBaseType.B:
                    return (ushort)(11520 + vi.Idx);
                case Enum_IValBaseType.z:
                    return (ushort)(1736 + vi.Idx);
                case Enum_IValBaseType.T:
                    return (ushort)(11736 + vi.Idx);
                case Enum_IValBaseType.D:
                    if (vi.Idx < 200)
                    {
                        return (ushort)(20200 + vi.Idx);
                    }
                    else
                    {
                        return (ushort)(20400 + (vi.Idx - 200) * 2);
                    }
                case Enum_IValBaseType.W:
                    return (ushort)(19944 + vi.Idx);
                case Enum_IValBaseType.C:
                    return (ushort)(19928 + vi.Idx);
                case Enum_IValBaseType.i:
                    return (ushort)(19936 + vi.Idx);
                case Enum_IValBaseType.q:
                    return (ushort)(0 + vi.Idx);
                case Enum_IValBaseType.e:
                    return (ushort)(0 + vi.Idx);
                case Enum_IValBaseType.m:
                    return (ushort)(0 + vi.Idx);
                case Enum_IValBaseType.n:
                    return (ushort)(0 + vi.Idx);
                case Enum_IValBaseType.r:
                    return (ushort)(1736 + vi.Idx);
                case Enum_IValBaseType.x:
                    return (ushort)vi.Idx;
                case Enum_IValBaseType.zIGj:
                    return (ushort)(1600 + vi.Idx);
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Queues a cancel-force for this element and clears its local lock right away, without
        /// waiting for the reply.
        /// </summary>
        public void Unlock(IValStore store)
        {
            IValInfo vi = store.Parent;
            CommAction cmac = new CommAction(
                new CancelForcePackage()
                {
                    Bas = vi.Bas,
                    Offset = vi.Idx
                });
            cmac.RecvInterval = 5;
            com.Add(cmac);
            App.VS.SetUnlock(vi);
        }

        /// <summary>
        /// Cancels forcing on all X and all Y elements with two queued packages, then clears every
        /// local lock.
        /// </summary>
        public void UnlockAll()
        {
            CommAction cmac = new CommAction(
                new CancelForcePackage()
                {
                    Bas = Draverio.Core.Programs.Values.ValBaseType.Get(
                        Enum_IValBaseType.X),
                    IsCancelAll = true
                });
            cmac.RecvInterval = 5;
            com.Add(cmac);
            CommAction cmac2 = new CommAction(
                new CancelForcePackage()
                {
                    Bas = Draverio.Core.Programs.Values.ValBaseType.Get(
                        Enum_IValBaseType.Y),
                    IsCancelAll = true
                });
            cmac2.RecvInterval = 5;
            com.Add(cmac2);
            App.VS.ClearUnlocks();
        }

        #endregion

        #region ILADEX 操作

        /// <summary>
        /// Starts a ladder-extension write job. It starts from Free (switching to LadExWrite) or
        /// during Monitor (the mode stays Monitor), and only when no other job is running. Each
        /// ILadExWrite goes through the block Write, which appends its packets to progpacks.
        /// OnCommEvent then calls _ExWriteEnd once the last packet succeeds.
        /// </summary>
        public void Write(ILadExWritable _exw)
        {
            if (e == Enum_ICommRunner.Free)
            {
                e = Enum_ICommRunner.LadExWrite;
            }
            else
            {
                if (e != Enum_ICommRunner.Monitor)
                {
                    return;
                }
            }
            if (exw != null || exr != null || immesegs != null)
            {
                return;
            }
            exw = _exw;
            // progpacks and progindex are reset before any packet is queued, so the count starts
            // from this job's first packet.
            progpacks = new List<ICommPackage>();
            progindex = 0;

            foreach (ILadExWrite load in exw.GetWrites())
            {
                Write(load.Store, load.StoreOffset, load.Data, 0, load.Data.Length, false);
            }
        }

        /// <summary>
        /// Starts a ladder-extension read job under the same mode and busy rules as the write job.
        /// Only the first read's packages are queued here; later reads follow from OnCommEvent. If
        /// the first call finds nothing to read, the job ends at once.
        /// </summary>
        public void Read(ILadExReadable _exr)
        {
            if (e == Enum_ICommRunner.Free)
            {
                e = Enum_ICommRunner.LadExRead;
            }
            else
            {
                if (e != Enum_ICommRunner.Monitor)
                {
                    return;
                }
            }
            if (exw != null || exr != null || immesegs != null)
            {
                return;
            }
            exr = _exr;
            // GetReads is enumerated twice, once for the total and once for the iterator, so it
            // must return the same sequence each time.
            exr_total = exr.GetReads().Count();
            exr_done = 0;
            exr_iter = exr.GetReads().GetEnumerator();
            progpacks = new List<ICommPackage>();
            progindex = 0;

            if (!_ExReadNext())
            {
                _ExReadEnd();
            }
        }

        /// <summary>
        /// Starts an immediate-segment write job: one WritePackage per segment, with Retry 2, all
        /// queued up front and recorded in progpacks. A job is started under the same mode and busy
        /// rules as the other jobs.
        /// </summary>
        public void Write(IEnumerable<IMonitorImmeDataSegment> _immesegs)
        {
            if (e == Enum_ICommRunner.Free)
            {
                e = Enum_ICommRunner.ImmeDataSegmentsWrite;
            }
            else
            {
                if (e != Enum_ICommRunner.Monitor)
                {
                    return;
                }
            }
            if (exw != null || exr != null || immesegs != null)
            {
                return;
            }

            // The segments are copied to a list so the job keeps a fixed set even if the source
            // changes.
            immesegs = _immesegs.ToList();
            progpacks = new List<ICommPackage>();
            progindex = 0;

            foreach (IMonitorImmeDataSegment i in immesegs)
            {
                MonitorSegment ms = new MonitorSegment(i);
                WritePackage wp = new WritePackage();
                wp.Segments.Add(ms);
                progpacks.Add(wp);
                CommAction ca = new CommAction(wp);
                ca.RecvInterval = 5;
                ca.Retry = 2;
                com.Add(ca);
            }
        }

        /// <summary>
        /// Only Free and the two ladder-extension modes have a message; other modes return an empty
        /// string.
        /// </summary>
        public string GetProgressMessage()
        {
            switch (E)
            {
                case Enum_ICommRunner.Free:
                    return Resources.CommRunner_Free;
                case Enum_ICommRunner.LadExRead:
                    return Resources.CommRunner_ReadEx;
                case Enum_ICommRunner.LadExWrite:
                    return Resources.CommRunner_WriteEx;
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// For reads, each read weighs equally and progindex measures packages done within
        /// progpacks. For example, exr_done 1, progindex 2, 5 packages and exr_total 4 give 100 ×
        /// (5 + 2)/20 = 35. For writes it is the share of packages done, e.g. 3 of 12 gives 25.
        /// </summary>
        public double GetProgressValue()
        {
            switch (E)
            {
                case Enum_ICommRunner.Free:
                    return 0;
                case Enum_ICommRunner.LadExRead:
                    if (exr_total == 0)
                    {
                        return 0;
                    }
                    if (progpacks.Count() == 0)
                    {
                        return (double)exr_done / exr_total;
                    }
                    return 100.0 * (exr_done * progpacks.Count() + progindex) / (exr_total * progpacks.Count());
                case Enum_ICommRunner.LadExWrite:
                    if (progpacks.Count() == 0)
                    {
                        return 0;
                    }
                    return 100.0 * progindex / progpacks.Count();
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Queues the packages for the next ILadExRead and returns true, or returns false when the
        /// iterator is exhausted or yields null. Packets are sized like the non-MC block write:
        /// each segment gets an empty buffer plus a link to its ILadExRead and byte offset.
        /// OnCommEvent copies the reply into the read's Data at that offset.
        /// </summary>
        protected bool _ExReadNext()
        {
            if (!exr_iter.MoveNext())
            {
                return false;
            }
            ILadExRead ler = exr_iter.Current;
            if (ler == null)
            {
                return false;
            }
            IValStore vs = ler.Store;
            IValSystem vsy = vs.Parent.Parent;
            int blength = ler.Data.Length;
            int psegmentlength = 0x20;
            int pdatalength = 0x40;
            if (vs.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
            {
                blength *= 8;
                pdatalength = 4;
                psegmentlength = 32;
            }
            else if (vs.Bas.E == Enum_IValBaseType.D && vs.Idx >= 200)
            {
                blength /= 4;
                pdatalength = 64;
                psegmentlength = 16;
            }
            else
            {
                blength /= 2;
                pdatalength = 32;
                psegmentlength = 16;
            }
            int segc = blength / psegmentlength;
            int lsegc = blength % psegmentlength;
            List<MonitorSegment> mss = new List<MonitorSegment>();
            if (lsegc > 0)
            {
                segc++;
            }
            // A read whose data is too short to hold one element counts as done and is skipped
            // recursively.
            if (segc == 0)
            {
                exr_done++;
                return _ExReadNext();
            }

            for (int i = 0; i < segc; i++)
            {
                int dstart = pdatalength * i;
                int dlength = pdatalength;
                int segchannel = psegmentlength;
                // The last partial segment reads only the remainder. For 40 bytes of words:
                // blength 20 gives one full segment plus 4 words, so 8 bytes at offset 32.
                if (i >= segc - 1 && lsegc > 0)
                {
                    dlength = lsegc * pdatalength / psegmentlength;
                    dlength = Math.Min(dlength, ler.Data.Length - dstart);
                    segchannel = lsegc;
                }
                byte[] ldata = new byte[dlength];
                // Each segment starts at the store's element plus StoreOffset plus i ×
                // psegmentlength.
                MonitorSegment_ForILadExRead ms = new MonitorSegment_ForILadExRead(
                    new MonitorImmeDataSegment(vsy.GetInfo(
                        vs.Parent.Bas, vs.Parent.Idx + ler.StoreOffset + i * psegmentlength), segchannel, ldata)
                    );
                ms.LadExRead = ler;
                ms.ByteStart = dstart;
                mss.Add(ms);
            }

            // Segments are grouped six per ReadPackage with the count rounded up: 13 segments give
            // packages of 6, 6 and 1.
            int count = mss.Count() / 6;
            int lastcount = mss.Count() % 6;
            if (lastcount > 0)
            {
                count++;
            }
            for (int i = 0; i < count; i++)
            {
                int start = i * 6;
                int length = 6;
                // The last packet takes the lastcount segments left over, if any.
                if (i + 1 == count && lastcount > 0)
                {
                    length = lastcount;
                }
                ReadPackage cp = new ReadPackage();
                IDevice dv = App.MC?.Pro?.Device;
                if (dv != null)
                {
                    if (dv.Cpu?.Tranditional == true)
                    {
                        if (dv?.Cpu?.OnlineDownloadInTranditional == false)
                        {
                            if (com?.Way?.E == Enum_CommWay.Usb)
                            {
                                cp.SplitPackage = true;
                            }
                        }
                    }
                }
                for (int j = start; j < start + length; j++)
                {
                    cp.Segments.Add(mss[j]);
                }
                cp.StationNumber = StationNumber;
                // progpacks is not cleared between reads, so progindex continues from where the
                // previous read stopped.
                progpacks.Add(cp);
                CommAction ca = new CommAction(cp);
                ca.RecvInterval = 5;
                // Retry 2 gives each read package two retries before it reports a failure event.
                ca.Retry = 2;
                com.Add(ca);
            }
            return true;
        }

        /// <summary>
        /// The mode returns to Free only if this job set it, so a read started during Monitor
        /// leaves monitoring on. Clearing exr lets a new job start.
        /// </summary>
        protected void _ExReadEnd()
        {
            if (e == Enum_ICommRunner.LadExRead)
            {
                e = Enum_ICommRunner.Free;
            }
            if (exr is ILadExInvokeCompleted)
            {
                (exr as ILadExInvokeCompleted).IvCompleted();
            }
            exr = null;
            ExReadCompleted?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Same completion steps as a read: restore Free only if the job set the mode, notify the
        /// writable, clear exw and raise the event.
        /// </summary>
        protected void _ExWriteEnd()
        {
            if (e == Enum_ICommRunner.LadExWrite)
            {
                e = Enum_ICommRunner.Free;
            }
            if (exw is ILadExInvokeCompleted)
            {
                (exw as ILadExInvokeCompleted).IvCompleted();
            }
            exw = null;
            ExWriteCompleted?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Clearing immesegs frees the runner for another job.
        /// </summary>
        protected void _ImmeSegEnd()
        {
            if (e == Enum_ICommRunner.ImmeDataSegmentsWrite)
            {
                e = Enum_ICommRunner.Free;
            }
            else if (e == Enum_ICommRunner.ImmeDataSegmentsWrite)
            {
                e = Enum_ICommRunner.Free;
            }
            immesegs = null;
            ImmeSegCompleted?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Failure handling skips IvCompleted; it only releases the job and raises the failure
        /// event.
        /// </summary>
        protected void _ExReadFail()
        {
            if (e == Enum_ICommRunner.LadExRead)
            {
                e = Enum_ICommRunner.Free;
            }
            exr = null;
            ExReadFailed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The write failure path likewise releases exw without calling IvCompleted.
        /// </summary>
        protected void _ExWriteFail()
        {
            if (e == Enum_ICommRunner.LadExWrite)
            {
                e = Enum_ICommRunner.Free;
            }
            exw = null;
            ExWriteFailed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The immediate-segment failure path clears immesegs and raises ImmeSegFailed.
        /// </summary>
        protected void _ImmeSegFail()
        {
            if (e == Enum_ICommRunner.ImmeDataSegmentsWrite)
            {
                e = Enum_ICommRunner.Free;
            }
            else if (e == Enum_ICommRunner.ImmeDataSegmentsWrite)
            {
                e = Enum_ICommRunner.Free;
            }
            immesegs = null;
            ImmeSegFailed?.Invoke(this, new EventArgs());
        }

        #endregion
        #region Events.Methods

        public event EventHandler ExWriteCompleted;
        public event EventHandler ExWriteFailed;
        public event EventHandler ExReadCompleted;
        public event EventHandler ExReadFailed;
        public event EventHandler ImmeSegCompleted;
        public event EventHandler ImmeSegFailed;

        /// <summary>
        /// Polling reads are queued before each communication cycle.
        /// </summary>
        private void OnCommBefored(object sender, EventArgs e)
        {
            _MonitorReading();
        }

        private void OnCommStarted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads are refilled only when the queue is empty, so polling repeats without piling up
        /// actions.
        /// </summary>
        private void OnCommPaused(object sender, EventArgs e)
        {
            if (com.Count == 0)
            {
                _MonitorReading();
            }
        }

        private void OnCommAborted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reacts to each finished or failed comm action while a mode other than Free is active. It
        /// does nothing during foreground downloads, uploads other than online project upload, and
        /// IP synchronization. On USB it reopens the link after timeouts. On success it advances
        /// the job when the package is the expected one. Repeated retry failures cause reconnects
        /// and eventually fail the job.
        /// </summary>
        private void OnCommEvent(object sender, CommActionEventArgs e)
        {
            if (E == Enum_ICommRunner.Free)
            {
                return;
            }
            if (!App.MC.DownRunner.IsFree)
            {
                switch (App.MC.DownRunner.E)
                {
                    case Enum_IDownloadRunner.DownloadProgramInBackground:
                    case Enum_IDownloadRunner.DownloadSystemInBackground:
                        break;
                    default:
                        return;
                }
            }
            if (!App.MC.UpRunner.IsFree)
            {
                if (App.MC.UpRunner.E != Enum_IUploadRunner.UploadProjectOnline)
                {
                    return;
                }
            }
            if (!App.MC.IPSynchronizer.IsFree)
            {
                return;
            }

            // On USB, a timeout reopens the link once. A retry timeout reopens it, then closes it
            // again and waits before reopening: 1500 ms for HPM devices, 500 ms otherwise.
            if (com.Way?.E == Enum_CommWay.Usb &&
                e.Error?.E == Enum_CommError.Timeout)
            {
                com.Core?.Close();
                com.Core?.Open();
            }
            else if (com.Way?.E == Enum_CommWay.Usb &&
                e.E == Enum_CommActionEvent.ReTryTimeOut)
            {
                com.Core?.Close();
                com.Core?.Open();
                IDevice dv = App.MC?.Pro?.Device;
                if (dv != null && dv.IsHPM)
                {
                    com.Core?.Close();
                    System.Threading.Thread.Sleep(1500);
                    com.Core?.Open();
                }
                else
                {
                    com.Core?.Close();
                    System.Threading.Thread.Sleep(500);
                    com.Core?.Open();
                }
            }

            // Any success clears both failure counters, whether or not it belongs to a job.
            if (e.E == Enum_CommActionEvent.ActionSuc)
            {
                failtotal = 0;
                relinktotal = 0;
                if (progindex >= 0 && progindex < progpacks.Count())
                {
                    // Only the package at progindex counts, compared by reference, so monitor
                    // reads and stray actions never advance a job.
                    if (e.Action.Package == progpacks[progindex])
                    {
                        if (e.Action.Package is ReadPackage)
                        {
                            // Read replies are copied into the ILadExRead's Data at the offset
                            // stored when the segment was built.
                            foreach (IMonitorSegment iims in (e.Action.Package as ReadPackage).Segments)
                            {
                                if (iims is MonitorSegment_ForILadExRead &&
                                    iims.ValueSegment is IMonitorImmeDataSegment)
                                {
                                    MonitorSegment_ForILadExRead msfler =
                                        (iims as MonitorSegment_ForILadExRead);
                                    IMonitorImmeDataSegment imids = iims.ValueSegment as IMonitorImmeDataSegment;
                                    Array.Copy(imids.Data, 0, msfler.LadExRead.Data, msfler.ByteStart, imids.Data.Length);
                                }
                            }
                        }
                        progindex++;
                        if (progindex >= progpacks.Count())
                        {
                            // After a read's last package, Read is called on the ILadExRead of the
                            // final segment, the read is counted done, and the next read's
                            // packages are queued; when none remain, the job ends.
                            if (exr != null)
                            {
                                (progpacks.LastOrDefault() as ReadPackage)?.
                                    Segments?.LastOrDefault().
                                    As<MonitorSegment_ForILadExRead>()?.
                                    LadExRead?.Read();
                                exr_done++;
                                if (!_ExReadNext())
                                {
                                    _ExReadEnd();
                                }
                            }
                            else if (exw != null)
                            {
                                _ExWriteEnd();
                            }
                            else if (immesegs != null)
                            {
                                _ImmeSegEnd();
                            }
                        }
                    }
                }
            }
            else if (this.e == Enum_ICommRunner.LadExWrite)
            {
            }
            else if (this.e == Enum_ICommRunner.ImmeDataSegmentsWrite)
            {
            }
            else if (e.E == Enum_CommActionEvent.ReTryTimeOut ||
                e.E == Enum_CommActionEvent.RetryFail)
            {
                // Every second consecutive failure counts as one reconnect. Because the fourth
                // reconnect fails the job, eight failures in a row without a success end it.
                failtotal++;
                if (failtotal > 1)
                {
                    failtotal = 0;
                    relinktotal++;
                    if (relinktotal > 3)
                    {
                        // A read job fails and monitoring is finalized if active; relinktotal
                        // restarts at zero for the next attempt.
                        if (exr != null)
                        {
                            _ExReadFail();
                        }
                        if (exw != null)
                        {
                            _ExWriteFail();
                        }
                        else if (immesegs != null)
                        {
                            _ImmeSegFail();
                        }
                        if (App.MC.Pro?.Status == Enum_LadStatus.Monitor)
                        {
                            App.MC.Pro.MonitorFinalize(true);
                        }
                        relinktotal = 0;
                        return;
                    }
                    else
                    {
                        com.Core?.Close();
                        com.Core?.Open();
                    }
                }
                // The expected job package is reset to Normal and queued again, so the job resumes
                // at the same package after a reconnect.
                if (progindex >= 0 && progindex < progpacks.Count())
                {
                    if (e.Action.Package == progpacks[progindex])
                    {
                        e.Action.E = Enum_ICommAction.Normal;
                        com.Add(e.Action);
                    }
                }
            }
        }

        #endregion
    }
}
