/*
 * Declares one extension module unit and its settings: identity and use flags, CAN node settings,
 * its IExModAI and IExModAO lists, and its selectable type, baud rate and filter options. Each
 * choice comes as a list paired with a selected value, such as TypeList with Type or BaudrateList
 * with Baudrate. IExModUnitFilter and IExModUnitFilterMode are the small item types that fill the
 * filter lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IExModUnit : IDisposable, INotifyPropertyChanged
    {
        IExModParams Parent { get; set; }

        int ID { get; set; }
        bool IsPlugin { get; }
        bool IsUsed { get; set; }
        bool IsUsed_Last { get; set; }

        int NodeId { get; set; }
        int CAN_Timeout { get; set; }
        int CAN_RetryTime { get; set; }

        IList<IExModAI> AIs { get; }
        IList<IExModAO> AOs { get; }

        IList<IExModUnitType> TypeList { get; }
        IExModUnitType Type { get; set; }

        IEnumerable<IExModAI> ValidAIs { get; }
        IEnumerable<IExModAO> ValidAOs { get; }

        IList<ICANBaudrate> BaudrateList { get; }
        ICANBaudrate Baudrate { get; set; }

        IExModUnitInfo Info { get; set; }

        IExModAI AI { get; set; }
        IExModAO AO { get; set; }

        IList<string> FilterTimeList { get; }
        int FilterTimeIndex { get; set; }

        IList<IExModUnitFilterMode> FilterModeList { get; }
        IExModUnitFilterMode FilterMode { get; set; }

        IList<IExModUnitFilter> FilterChannels { get; }

        /// <summary>
        /// Clone returns a new unit, while Load takes another unit as its source and returns
        /// nothing, so it changes this one.
        /// </summary>
        IExModUnit Clone();
        void Load(IExModUnit that);
    }

    public interface IExModUnitFilter
    {
        IList<string> List { get; }
        int Index { get; set; }
    }

    public interface IExModUnitFilterMode
    {
        Enum_ExModUnitFilterMode E { get; }
    }
}
