/*
 * Serial port settings: lists of port names and allowed values; the chosen port name, baud rate,
 * parity, data bits and stop bits; frame interval and timeout; and a read-only timeout minimum.
 * They support change notices, clone, copy from another instance, XML save and load, and reset.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.ComponentModel;

namespace Draverio.Common.Comm.Ports
{
    public interface IPortParams : INotifyPropertyChanged
    {
        IList<string> PortNameList { get; }
        IList<IBaudRate> BaudRateList { get; }
        IList<IParity> ParityList { get; }
        IList<IDataBits> DataBitsList { get; }
        IList<IStopBits> StopBitsList { get; } 

        string PortName { get; set; }
        IBaudRate BaudRate { get; set; }
        IParity Parity { get; set; }
        IDataBits DataBits { get; set; }
        IStopBits StopBits { get; set; }
        int FrameInterval { get; set; }
        int Timeout { get; set; }
        int TimeoutMininum { get; }

        IPortParams Clone();
        void Load(IPortParams that);

        void Save(XElement xe);
        void Load(XElement xe);
        void Reset();
    }
}
