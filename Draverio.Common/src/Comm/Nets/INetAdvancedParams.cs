/*
 * Advanced network settings, a packet size and a retry count, with clone, copy from another
 * instance, XML save and load, and reset.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace Draverio.Common.Comm.Nets
{
    public interface INetAdvancedParams : INotifyPropertyChanged
    {
        int PackSize { get; set; }
        int Retry { get; set; }

        INetAdvancedParams Clone();
        void Load(INetAdvancedParams that);

        void Save(XElement xe);
        void Load(XElement xe);
        void Reset();
    }
}
