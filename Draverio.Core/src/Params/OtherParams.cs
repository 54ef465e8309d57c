/*
 * Holds the remaining PLC settings and copies them to and from a BinaryReader, the
 * OtherParamsHeader struct, another IOtherParams and six words of the value system starting at
 * FSD165. Only the header and the copy from another IOtherParams carry ProgramZipped. The binary
 * reader supplies only the watchdog flag and time. Each setter raises PropertyChanged, and
 * RTCFormat also raises IsRTCBCD, which is computed from it.
 */
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System;
using System.ComponentModel;
using System.IO;

namespace Draverio.Core.Params
{
    /// <summary>
    /// The remaining PLC settings: watchdog, real-time clock error report and format, the holding
    /// detection time, restoring by hardware, and whether the program is kept zipped.
    /// </summary>
    public class OtherParams : IOtherParams, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// RTCFormat 0 keeps the clock in BCD, 1 in decimal.
        /// </summary>
        public const int RTCFormat_BCD = 0;

        private ProjectParams parent;
        private bool iswatchdog;
        private int watchdogtime;
        private bool isrtcerrorreport;
        /// <summary>
        /// Any value other than RTCFormat_BCD makes IsRTCBCD false.
        /// </summary>
        private int rtcformat;
        private int holdingdetecttime;
        private bool ishardwarerestore;
        private bool programzipped;

        public OtherParams(ProjectParams _parent)
        {
            parent = _parent;
            // Defaults are watchdog on at 200 and the clock in BCD. The remaining fields keep 0 or
            // false.
            iswatchdog = true;
            watchdogtime = 200;
            rtcformat = RTCFormat_BCD;
        }
        public void Dispose() { Parent = null; }

        public ProjectParams Parent { get => parent; set { parent = value; IvProp(nameof(Parent)); } }
        IProjectParams IOtherParams.Parent { get => Parent; set => Parent = (ProjectParams)value; }
        public bool IsWatchDog { get => iswatchdog; set { iswatchdog = value; IvProp(nameof(IsWatchDog)); } }
        public int WatchDogTime { get => watchdogtime; set { watchdogtime = value; IvProp(nameof(WatchDogTime)); } }
        public bool IsRTCErrorReport { get => isrtcerrorreport; set { isrtcerrorreport = value; IvProp(nameof(IsRTCErrorReport)); } }
        /// <summary>
        /// IsRTCBCD has no field of its own, so it is raised whenever the format changes.
        /// </summary>
        public int RTCFormat { get => rtcformat; set { rtcformat = value; IvProp(nameof(RTCFormat)); IvProp(nameof(IsRTCBCD)); } }
        public int HoldingDetectTime { get => holdingdetecttime; set { holdingdetecttime = value; IvProp(nameof(HoldingDetectTime)); } }
        public bool IsHardwareRestore { get => ishardwarerestore; set { ishardwarerestore = value; IvProp(nameof(IsHardwareRestore)); } }
        public bool IsRTCBCD => rtcformat == RTCFormat_BCD;
        public bool ProgramZipped { get => programzipped; set { programzipped = value; IvProp(nameof(ProgramZipped)); } }

        /// <summary>
        /// The watchdog flag and time.
        /// </summary>
        public void Load(BinaryReader br)
        {
            br.Enter();
            // The fields are written directly, so this load raises no PropertyChanged.
            iswatchdog = br.ReadBoolean();
            watchdogtime = br.ReadInt32();
            br.Leave();
        }

        public void Save(OtherParamsHeader header)
        {
            // Flags are stored as 0 or 1 bytes. On load any nonzero byte counts as true.
            header.bIsWatchDog = (byte)(iswatchdog ? 1 : 0);
            // The ushort cast keeps the low 16 bits, so a time of 70000 is saved as 4464.
            header.wWatchDogTime = (ushort)watchdogtime;
            header.bIsRTCErrorReport = (byte)(isrtcerrorreport ? 1 : 0);
            header.bRTCFormat = (byte)rtcformat;
            header.wHoldingDetectTime = (ushort)holdingdetecttime;
            header.bIsHardwareRestore = (byte)(ishardwarerestore ? 1 : 0);
            header.bProgramZipped = (byte)(programzipped ? 1 : 0);
        }
        public void Load(OtherParamsHeader header)
        {
            IsWatchDog = header.bIsWatchDog > 0;
            WatchDogTime = header.wWatchDogTime;
            IsRTCErrorReport = header.bIsRTCErrorReport > 0;
            RTCFormat = header.bRTCFormat;
            HoldingDetectTime = header.wHoldingDetectTime;
            IsHardwareRestore = header.bIsHardwareRestore > 0;
            ProgramZipped = header.bProgramZipped > 0;
        }
        public void Load(IOtherParams that)
        {
            IsWatchDog = that.IsWatchDog;
            WatchDogTime = that.WatchDogTime;
            IsRTCErrorReport = that.IsRTCErrorReport;
            RTCFormat = that.RTCFormat;
            HoldingDetectTime = that.HoldingDetectTime;
            IsHardwareRestore = that.IsHardwareRestore;
            ProgramZipped = that.ProgramZipped;
        }

        /// <summary>
        /// FSD165 to FSD170, after the holding block: watchdog flag and time, clock error report and
        /// format, holding detection time, hardware restore.
        /// </summary>
        public void Save(IValSystem vs)
        {
            // Word offsets 0 to 5 from FSD165. Each value is cast to short, so a watchdog time of
            // 40000 is written as -25536.
            vs.Write(vs["FSD165"], (short)(iswatchdog ? 1 : 0));
            vs.Write(vs["FSD165"], (short)watchdogtime, 1);
            vs.Write(vs["FSD165"], (short)(isrtcerrorreport ? 1 : 0), 2);
            vs.Write(vs["FSD165"], (short)rtcformat, 3);
            vs.Write(vs["FSD165"], (short)holdingdetecttime, 4);
            vs.Write(vs["FSD165"], (short)(ishardwarerestore ? 1 : 0), 5);
        }
        public void Load(IValSystem vs)
        {
            // The test is > 0, so a negative word reads as false.
            IsWatchDog = vs.Read<short>(vs["FSD165"]) > 0;
            // The word is read back as a signed short, so a saved 40000 returns as -25536.
            WatchDogTime = vs.Read<short>(vs["FSD165"], 1);
            IsRTCErrorReport = vs.Read<short>(vs["FSD165"], 2) > 0;
            RTCFormat = vs.Read<short>(vs["FSD165"], 3);
            HoldingDetectTime = vs.Read<short>(vs["FSD165"], 4);
            IsHardwareRestore = vs.Read<short>(vs["FSD165"], 5) > 0;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
