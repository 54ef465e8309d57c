/*
 * Holds the settings of a CAN port and converts them between editor properties, the V3_0_10 header
 * struct, a byte stream (Save0/Load0) and another ICANCommParams. The bit rate is stored as the
 * ConfigIndex of its entry in the fixed Baudrate.List. Loading maps that index back to an entry
 * and keeps the current rate when the index is not in the list. On save the numbers are cast to
 * byte or ushort, which keeps only their low bits; for example, a timeout of 70000 is saved as
 * 4464.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Params
{
    /// <summary>
    /// The settings of the PLC's CAN port: station, bit rate, timeout and retries.
    /// </summary>
    public class CANCommParams : ICANCommParams, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// One CAN bit rate in kbit/s; ConfigIndex is its place in List, which is what the PLC
        /// stores.
        /// </summary>
        public class Baudrate : ICANBaudrate
        {
            private readonly int value;
            private readonly byte configindex;

            public Baudrate(int _value, byte _configindex)
            {
                value = _value;
                configindex = _configindex;
            }
            public int Value => value;
            public byte ConfigIndex => configindex;
            public override string ToString() => $"{value}K";

            /// <summary>
            /// ConfigIndex is the position in this list: 10K is 0, 125K is 4 and 1000K is 8.
            /// </summary>
            public static readonly List<Baudrate> List = new int[] { 10, 20, 50, 100, 125, 250, 500, 800, 1000 }
                .Select((v, i) => new Baudrate(v, (byte)i)).ToList();
        }

        private ProjectParams parent;
        private string name;
        private ICANBaudrate baudrate;
        private int stationnumber;
        private int timeout;
        private int retranscount;

        public CANCommParams(ProjectParams _parent)
        {
            parent = _parent;
            // The default of 125 kbit/s has ConfigIndex 4.
            baudrate = Baudrate.List.FirstOrDefault(b => b.Value == 125);
            stationnumber = 1;
            timeout = 1000;
            retranscount = 0;
        }
        /// <summary>
        /// Dispose only detaches the parent and raises PropertyChanged for it.
        /// </summary>
        public void Dispose() { Parent = null; }

        public string Name { get => name; set { name = value; IvProp(nameof(Name)); } }
        public ProjectParams Parent { get => parent; set { parent = value; IvProp(nameof(Parent)); } }
        IProjectParams ICANCommParams.Parent { get => Parent; set => Parent = (ProjectParams)value; }
        /// <summary>
        /// A new list is built on each get, so changing the returned list does not change
        /// Baudrate.List.
        /// </summary>
        public IList<ICANBaudrate> BaudRateList => Baudrate.List.Cast<ICANBaudrate>().ToList();
        public ICANBaudrate BaudRate { get => baudrate; set { baudrate = value; IvProp(nameof(BaudRate)); } }
        public int StationNumber { get => stationnumber; set { stationnumber = value; IvProp(nameof(StationNumber)); } }
        public int Timeout { get => timeout; set { timeout = value; IvProp(nameof(Timeout)); } }
        public int RetransCount { get => retranscount; set { retranscount = value; IvProp(nameof(RetransCount)); } }

        public void Save(CANCommParamsHeader_V3_0_10 header)
        {
            header.bStationNumber = (byte)stationnumber;
            // With no rate selected, index 0 is saved, and it loads back as 10K.
            header.bBaudRate = baudrate?.ConfigIndex ?? 0;
            header.wTimeout = (ushort)timeout;
            header.bRetransCount = (byte)retranscount;
        }
        /// <summary>
        /// A bit rate index that List lacks keeps the current rate.
        /// </summary>
        public void Load(CANCommParamsHeader_V3_0_10 header)
        {
            StationNumber = header.bStationNumber;
            BaudRate = Baudrate.List.FirstOrDefault(b => b.ConfigIndex == header.bBaudRate) ?? baudrate;
            Timeout = header.wTimeout;
            RetransCount = header.bRetransCount;
        }
        public void Load(ICANCommParams that)
        {
            Name = that.Name;
            // Matching by value lands on the shared list instance. A rate the list lacks keeps the
            // other object itself, and a null rate never matches, so null is copied.
            BaudRate = Baudrate.List.FirstOrDefault(b => b.Value == that.BaudRate?.Value) ?? that.BaudRate;
            StationNumber = that.StationNumber;
            Timeout = that.Timeout;
            RetransCount = that.RetransCount;
        }

        /// <summary>
        /// Station and bit rate index as bytes, the timeout as a word, then the retries.
        /// </summary>
        public void Save0(ICommProjectData data)
        {
            data.WriteByte((byte)stationnumber);
            data.WriteByte(baudrate?.ConfigIndex ?? 0);
            data.WriteUShort((ushort)timeout);
            data.WriteByte((byte)retranscount);
        }
        public void Load0(ICommProjectData data)
        {
            StationNumber = data.ReadByte();
            // The byte is read once into a local. Reading it inside the lambda would consume one
            // byte for each list entry tried.
            byte b = data.ReadByte();
            BaudRate = Baudrate.List.FirstOrDefault(_b => _b.ConfigIndex == b) ?? baudrate;
            Timeout = data.ReadUShort();
            RetransCount = data.ReadByte();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
