using System;

namespace Draverio.Common
{
    /// <summary>
    /// 软件间交流中关于整合信息的信息。
    /// </summary>
    public class AppInteractionInfo
    {
        /// <summary>
        /// 软件间交流中关于COM口的信息。
        /// </summary>
        public class COMInfo
        {
            private Int32 comid;
            private Types type;
            private Usages usage;
            /// <summary>
            /// The four index fields are positions in lists kept by the caller; this class never
            /// converts them to actual baud rates or bit counts.
            /// </summary>
            private Int32 baudid;
            private Int32 dbitid;
            private Int32 sbitid;
            private Int32 ccodid;
            /// <summary>
            /// Timeout is passed through unchanged; nothing here checks its unit or range.
            /// </summary>
            private Int32 timeout;
            private String spname;

            /// <summary>
            /// 获取当前COM口的COM口ID。该值应在1...249范围内。
            /// </summary>
            public Int32 COMID
            {
                get { return comid; }
            }
            /// <summary>
            /// 获取当前COM口的类型。该值可取如下值：<br/>
            /// Null 表示无；<br/>
            /// Free 表示自由串口；
            /// Simulate_Inner 表示模拟内部I/O并且不支持定时器模式（物理意义上）；<br/>
            /// Simulate_Outer 表示模拟外部I/O并且不支持定时器模式（物理意义上）；<br/>
            /// Simulate_Net 表示模拟远程网络I/O；<br/>
            /// Monitor 表示采集程序版本的监控串口变量并且支持定时器模式（物理意义上）。<br/>
            /// Monitor_Net 表示采集程序版本的断开在远程的监控串口变量并且支持定时器模式（物理意义上）。
            /// </summary>
            public Types Type
            {
                get { return type; }
            }
            /// <summary>
            /// 获取当前COM口的用途。该值可取如下值：<br/>
            /// Null 表示无；<br/>
            /// Modbus_Master 表示Modbus的通信主站串口；<br/>
            /// Modbus_Slave 表示Modbus的通信从站串口。<br/>
            /// FreePort 表示通信串口。<br/>
            /// Monitor 表示监视串口。
            /// </summary>
            public Usages Usage
            {
                get { return usage; }
            }
            /// <summary>
            /// 获取当前COM口的波特率索引。
            /// </summary>
            public Int32 BaudIndex
            {
                get { return baudid; }
            }
            /// <summary>
            /// 获取当前COM口的数据位索引。
            /// </summary>
            public Int32 DataBitIndex
            {
                get { return dbitid; }
            }
            /// <summary>
            /// 获取当前COM口的停止位索引。
            /// </summary>
            public Int32 StopBitIndex
            {
                get { return sbitid; }
            }
            /// <summary>
            /// 获取当前COM口的校验位索引。
            /// </summary>
            public Int32 CheckCodeIndex
            {
                get { return ccodid; }
            }
            /// <summary>
            /// 获取当前COM口在MODBUS协议下的等待超时的时长。
            /// </summary>
            public Int32 Timeout
            {
                get { return timeout; }
            }
            /// <summary>
            /// 获取当前COM口开启状态下的实际串口名字。
            /// </summary>
            public String SerialPortName
            {
                get { return spname; }
            }

            /// <summary>
            /// 创建一个新的实例，该实例含有指定的COM口信息。
            /// </summary>
            /// <param name="_comid">COM口ID。</param>
            /// <param name="_type">COM口类型。</param>
            /// <param name="_usage">COM口用途。</param>
            /// <param name="_spname">串口名字。</param>
            /// <param name="_baudid">波特率索引。</param>
            /// <param name="_dbitid">数据位索引。</param>
            /// <param name="_sbitid">停止位索引。</param>
            /// <param name="_ccodid">校验位索引。</param>
            /// <param name="_timeout">等待超时。</param>
            public COMInfo(Int32 _comid, Types _type, Usages _usage, String _spname, Int32 _baudid, Int32 _dbitid, Int32 _sbitid, Int32 _ccodid, Int32 _timeout)
            {
                // The serial port name is stored as given and may be null; the serializer writes a
                // null name as an empty string.
                comid = _comid; type = _type; usage = _usage; spname = _spname; baudid = _baudid; dbitid = _dbitid; sbitid = _sbitid; ccodid = _ccodid; timeout = _timeout;
            }

            /// <summary>
            /// COM口模式。
            /// </summary>
            public enum Types
            {
                /// <summary>
                /// 表示无。
                /// </summary>
                Null = 0,
                /// <summary>
                /// 表示自由串口。
                /// </summary>
                Free = 1,
                /// <summary>
                /// 表示模拟内部I/O并且不支持定时器模式（物理意义上）。
                /// </summary>
                Simulate_Inner = 2,
                /// <summary>
                /// 表示模拟外部I/O并且不支持定时器模式（物理意义上）。
                /// </summary>
                Simulate_Outer = 3,
                /// <summary>
                /// 表示模拟远程网络I/O。
                /// </summary>
                Simulate_Net = 4,
                /// <summary>
                /// 采集程序版本的监控串口变量并且支持定时器模式（物理意义上）。
                /// </summary>
                Monitor = 5,
                /// <summary>
                /// 采集程序版本的断开在远程的监控串口变量并且支持定时器模式（物理意义上）。
                /// </summary>
                Monitor_Net = 6,
            }

            /// <summary>
            /// COM口用途。
            /// </summary>
            public enum Usages
            {
                /// <summary>
                /// 表示无。
                /// </summary>
                Null = 0,
                /// <summary>
                /// Modbus的通信主站串口。
                /// </summary>
                Modbus_Master = 1,
                /// <summary>
                /// Modbus的通信从站串口。
                /// </summary>
                Modbus_Slave = 2,
                /// <summary>
                /// 通信串口。
                /// </summary>
                FreePort = 3,
                /// <summary>
                /// 监视串口。
                /// </summary>
                Monitor = 4,
            }
        }

        /// <summary>
        /// These fields are written to the wire in the order ID, version, ladder mode, project
        /// name, COM232, COM485, reserved, which differs from the constructor order.
        /// </summary>
        private UInt32 appid;
        private Version version;
        private String projname;
        private Enum_AppInterStatus laddermode;
        /// <summary>
        /// Reserved bytes go on the wire as a length-prefixed byte block, so a null array here
        /// makes serialization fail.
        /// </summary>
        private Byte[] reserved;
        /// <summary>
        /// A null port is serialized as a COMInfo with every field zero and an empty name, so after
        /// a round trip it reads back as a non-null instance of type Null.
        /// </summary>
        private COMInfo com232;
        private COMInfo com485;

        /// <summary>
        /// 获取当前打开的程序的ID。
        /// </summary>
        public UInt32 AppID
        {
            get { return appid; }
        }

        /// <summary>
        /// 获取当前打开的程序的版本。
        /// </summary>
        public Version Version
        {
            get { return version; }
        }

        /// <summary>
        /// 获取当前打开的程序的工程名字。
        /// </summary>
        public String ProjName
        {
            get { return projname; }
        }

        /// <summary>
        /// 获取当前打开的程序的扫描模式。
        /// </summary>
        public Enum_AppInterStatus LadderMode
        {
            get { return laddermode; }
        }

        /// <summary>
        /// 获取最末尾预留的数据。
        /// </summary>
        public Byte[] Reserved
        {
            get { return reserved; }
        }

        /// <summary>
        /// 获取当前打开的程序的COM232口。
        /// </summary>
        public COMInfo COM232
        {
            get { return com232; }
        }

        /// <summary>
        /// 获取当前打开的程序的COM485口。
        /// </summary>
        public COMInfo COM485
        {
            get { return com485; }
        }

        /// <summary>
        /// 创建一个新的实例，该实例含有指定的信息。
        /// </summary>
        /// <param name="_appid">当前打开的程序的ID。</param>
        /// <param name="_version">当前打开的程序的版本。</param>
        /// <param name="_projname">程序的工程名字。</param>
        /// <param name="_laddermode">程序的扫描模式。</param>
        /// <param name="_com232">232串口。</param>
        /// <param name="_com485">485串口。</param>
        /// <param name="_reserved">末尾的预留的信息。</param>
        public AppInteractionInfo(UInt32 _appid, Version _version, String _projname, Enum_AppInterStatus _laddermode, COMInfo _com232, COMInfo _com485, Byte[] _reserved)
        {
            // Arrays and objects are stored by reference, so later changes to them by the caller
            // show through the getters.
            appid = _appid; version = _version; projname = _projname; laddermode = _laddermode; com232 = _com232; com485 = _com485; reserved = _reserved;
        }
    }
}
