/*
 * A queue-style list of download runners that raises property change notices. It holds defaults
 * for new runners: port settings keyed by string, target kinds, icon texts and an IAP device code.
 * It can find, save, load, start and abort its runners. FindAll has a plain form and a form that
 * takes Enum_FindAllAttributes.
 */
using Draverio.Common.Comm.Ports;
using Draverio.Common.Collection;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Comm.Downloads
{
    public interface IDownloadSuperiorSystem : IQList<IDownloadRunner>, INotifyPropertyChanged
    {
        bool IsActive { get; }
        /// <summary>
        /// Each string key maps to a full set of port settings from the Ports namespace.
        /// </summary>
        IDictionary<string, Comm.Ports.IPortParams> DefaultPortParams { get; }
        IList<Enum_DownloadTarget> DefaultTargets { get; }
        string DefaultPlcIconText { get; }
        string DefaultExtIconText { get; }
        int DefaultIapDeviceCode { get; }

        void FindAll();
        void FindAll(Enum_FindAllAttributes attrs);
        void SaveAll();
        void LoadAll();
        void Start();
        void Abort();
        void IvDataPrepare();

        event CommDetectEventHandler Detected;
    }

    public enum Enum_FindAllAttributes
    {
        None,
        UserSettingNetworks,
        /// <summary>
        /// Leaves the Ethernet line out of the search.
        /// </summary>
        D_SIM,
    }
}
