/*
 * Network link settings with change notices: an IP address stored as int plus a user-typed copy, a
 * remote download switch, port, timeout, station and an edit permission. They support clone, copy,
 * and XML save and load. They can be synced from the project or from a caught dynamic address.
 * SaveRestore and LoadRestore keep a snapshot.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace Draverio.Common.Comm.Nets
{
    using Catchs;

    public interface INetParams : INotifyPropertyChanged
    {
        int IPAddress { get; set; }
        int IPAddress_UserInput { get; set; }
        bool RemoteDownload { get; set; }
        int Port { get; set; }
        int Timeout { get; set; }
        int Station { get; set; }
        bool IsAllowedChangeMore { get; set; }

        INetParams Clone();
        void Load(INetParams that);

        void Save(XElement xe);
        void Load(XElement xe);

        void SynchorousFromProject(bool downloading);
        void SynchorousFromDynamicInfo(IPlcCatchDynamicIP dip);
        void SaveRestore();
        void LoadRestore();
    }
}
