/*
 * The communication hub: a queue of ICommAction items that also runs as a thread. It holds the
 * chosen way among several and its core, connection states and the last error, plus serial,
 * network, IAP and download parameter sets with their choice lists. Actions enter through Add, and
 * Clear, Resume, StartForReason and AbortForReason manage the queue and thread. Events report each
 * action and detailed send and receive activity.
 */
using Draverio.Common.Collection;
using Draverio.Common.Comm.Nets;
using Draverio.Common.Threads;
using System.Collections.Generic;

namespace Draverio.Common.Comm
{
    public interface ICommSystem : IQList<ICommAction>, IMThread
    {
        IList<ICommWay> Ways { get; }
        ICommWay Way { get; set; }
        ICommCore Core { get; }
        bool IsConnected { get; }
        bool IsConnected2MC { get; }
        bool IsConnected2HMI { get; }
        bool IsActionEmpty { get; }
        ICommError LastError { get; }
        Ports.IPortParams PortParams { get; }
        Ports.IPortParams IapPortParams { get; }
        INetParams NetParams { get; }
        Ports.IPortDownloadParams PortDownloadParams { get; }
        INetAdvancedParams NetAdvancedParams { get; }
        ICommUserInterface UICore { get; }
        IList<Ports.IBaudRate> BaudRateList { get; }
        IList<Ports.IDataBits> DataBitsList { get; }
        IList<Ports.IStopBits> StopBitsList { get; }
        IList<Ports.IBufferBits> BufferBitsList { get; }
        IList<Ports.IParity> ParityList { get; }

        event CommActionEventHandler Event;
        event CommActionDetailSendEventHandler DetailSend;
        event CommActionDetailReceiveEventHandler DetailReceived;

        void Clear();
        void Add(ICommAction action);
        void Resume();
        /// <summary>
        /// Takes count bytes of data from start and writes the check value into dst at dststart.
        /// </summary>
        void WriteCRC(byte[] data, int start, int count, byte[] dst, int dststart);
        void UIApply();
        void UIApplyIgnoreAlive();
        void StartForReason(string reason);
        void AbortForReason(string reason);
    }
}
