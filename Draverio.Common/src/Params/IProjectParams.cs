/*
 * Declares the root of all project settings, owned by an IProject, with one object per area. These
 * are six IPLCCommParams ports, USB, network, CAN, password, filter, hold, extension modules,
 * analog, other, counters, IO relink, plane contact and pulse. Many of these sub-objects point
 * back here through their Parent properties. It can be copied by Clone or by Load from another
 * IProjectParams, and it can Save to or Load from an ICommProjectData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IProjectParams : IDisposable, INotifyPropertyChanging, INotifyPropertyChanged
    {
        IProject Parent { get; }

        /// <summary>
        /// 工程新创建的设备。
        /// </summary>
        Draverio.Common.Programs.Devices.IDevice NewDevice { get; set; }

        /// <summary>
        /// 工程新创建的设备的母机设备。
        /// </summary>
        Draverio.Common.Programs.Devices.IDevice NewDeviceAncestor { get; set; }

        /// <summary>
        /// DeviceList and SubDeviceList are read-only references, so callers change their contents
        /// rather than replace them.
        /// </summary>
        IList<Draverio.Common.Programs.Devices.IDevice> DeviceList { get; }

        IList<Draverio.Common.Programs.Devices.IDevice> SubDeviceList { get; }

        IPLCCommParams Com232 { get; }
        IPLCCommParams Com485 { get; }
        IPLCCommParams Com2 { get; }
        IPLCCommParams Com2RT { get; }
        IPLCCommParams Com3 { get; }
        IPLCCommParams Com4 { get; }
        IUsbParams Usb { get; }
        INetParams Net { get; }
        ICANCommParams ComCAN { get; }

        IPasswordParams Password { get; }
        IFilterParams Filter { get; }
        IHoldParams Hold { get; }
        IExModParams ExMods { get; }
        IAnalogParams Analog { get; }
        IOtherParams Other { get; }
        IHighCounterParams HighCounter { get; }
        IIORelinkParams IORelink { get; }
        IPlaneContactParams PlaneContact { get; }
        IPulseParams Pulse { get; }

        void Load(IProjectParams that);
        void Save(Draverio.Common.Comm.Datas.ICommProjectData data);
        void Load(Draverio.Common.Comm.Datas.ICommProjectData data);
        /// <summary>
        /// CommInfosChanged is a plain EventHandler, separate from the property change events this
        /// type inherits.
        /// </summary>
        event EventHandler CommInfosChanged;

        IProjectParams Clone();
    }
}
