/*
 * Serial download settings, just a packet size, with clone, copy from another instance, XML save
 * and load, and reset.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Draverio.Common.Comm.Ports
{
    public interface IPortDownloadParams : INotifyPropertyChanged
    {
        int PackSize { get; set; }

        IPortDownloadParams Clone();
        void Load(IPortDownloadParams that);

        void Save(XElement xe);
        void Load(XElement xe);
        void Reset();
    }
}
