/*
 * Declares the settings for one PLC communication port. IProjectParams holds six of these as
 * Com232, Com485, Com2, Com2RT, Com3 and Com4. Each serial field comes as a list of choices, a
 * selected value and a read-only editable flag, such as BaudRateList, BaudRate and
 * IsBaudrateEditable. Through INotifyPropertyChanging and INotifyPropertyChanged it can report a
 * change both before and after it happens. Reset and Remove_UnsupportedBaudRate take no arguments
 * and return nothing, so they act on this object's own state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IPLCCommParams : IDisposable, INotifyPropertyChanging, INotifyPropertyChanged
    {
        string Name { get; set; }
        IProjectParams Parent { get; set; }

        Draverio.Common.Programs.Devices.IDeviceCOMInfo Info { get; set; }

        /// <summary>
        /// Each of these lists supplies the allowed values for the selected property of the same
        /// kind below, such as StopBitsList for StopBits.
        /// </summary>
        IList<Draverio.Common.Comm.Ports.IBaudRate> BaudRateList { get; }
        IList<Draverio.Common.Comm.Ports.IDataBits> DataBitsList { get; }
        IList<Draverio.Common.Comm.Ports.IStopBits> StopBitsList { get; }
        IList<Draverio.Common.Comm.Ports.IParity> CheckCodeList { get; }
        IList<Draverio.Common.Comm.Ports.IBufferBits> BufferBitsList { get; }
        IList<IModbusDataType> ModbusDataTypeList { get; }

        Draverio.Common.Comm.Ports.IBaudRate BaudRate { get; set; }
        Draverio.Common.Comm.Ports.IDataBits DataBits { get; set; }
        Draverio.Common.Comm.Ports.IStopBits StopBits { get; set; }
        Draverio.Common.Comm.Ports.IParity CheckCode { get; set; }
        Draverio.Common.Comm.Ports.IBufferBits BufferBits { get; set; }

        bool IsBaudrateEditable { get; }
        bool IsDataBitsEditable { get; }
        bool IsStopBitsEditable { get; }
        bool IsCheckCodeEditable { get; }
        bool IsBufferBitsEditable { get; }

        int Timeout { get; set; }
        int StationNumber { get; set; }
        int FrameInterval { get; set; }
        int RetransCount { get; set; }

        int ConnectTimeout { get; set; }

        bool IsEtherNet { get; set; }

        Enum_PLCCommTypes ComType { get; set; }
        Enum_PLCCommTypeMask ComTypeMask { get; set; }

        IModbusDataType ModbusDataType { get; set; }

        /// <summary>
        /// The Free-prefixed timeouts are kept apart from Timeout and ConnectTimeout and share
        /// their prefix with IsFreePort.
        /// </summary>
        int FreeFrameTimeout { get; set; }
        int FreeConnectTimeout { get; set; }

        int ServerPort { get; set; }
        int SlaveHandleTime { get; set; }

        /// <summary>
        /// IsSlave and IsMaster are read-only, unlike the settable role flags that follow.
        /// </summary>
        bool IsSlave { get; }
        bool IsMaster { get; }

        /// <summary>
        /// 是否是485从站通讯
        /// </summary>
        bool IsModbusSlave { get; set; }
        /// <summary>
        /// 判断是否为485主站Modbus通讯
        /// </summary>
        bool IsModbusMaster { get; set; }
        /// <summary>
        /// 是否是自由协议的串口
        /// </summary>
        bool IsFreePort { get; set; }

        /// <summary>
        /// The TCP/IP role flags are settable, like the Modbus and free-port flags above.
        /// </summary>
        bool IsTCPIPSlave { get; set; }
        bool IsTCPIPMaster { get; set; }

        void Reset();
        void Remove_UnsupportedBaudRate();
    }
}
