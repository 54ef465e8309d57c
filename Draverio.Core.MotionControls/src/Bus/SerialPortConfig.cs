/*
 * Holds the settings of one numbered serial port on the local bus: protocol, Modbus mode, line
 * parameters, timeout, slave number and retry count. Each property setter stores its value and
 * calls IvProp with the property's name. Initialize builds the option lists that the line
 * parameters are chosen from, numbers their entries and picks defaults. GetObjectData writes each
 * chosen item as a plain value under a fixed key, and OnDeserialized matches those values back
 * against the lists. Because of that lookup, the lists must already be filled when OnDeserialized
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using static Draverio.Common.App;
using Draverio.Common.Comm.Ports;
using Draverio.Common.MotionControls.Bus;

namespace Draverio.Core.MotionControls.Bus
{
    /// <summary>
    /// 串口配置
    /// </summary>
    [Serializable]
    public class SerialPortConfig
        : ConfigBase
        , ISerialPortConfig
    {

        #region 字段
        //枚举编号
        private int id;
        //模式
        private IModbusMode modbusmode;
        //协议
        private IProtocolType protocol;
        //波特率
        private IBaudRate baudrate;
        //数据位
        private IDataBits databits;
        //停止位
        private IStopBits stopbits;
        //校验位
        private IParity parity;
        //缓存位
        private IBufferBits bufferbits;
        //超时时间
        private int timeout;
        //从站号
        private int slavenumber;
        //重发次数
        private int retranscount;
        //波特率清单
        private List<IBaudRate> baudratelist;
        //数据位清单
        private List<IDataBits> databitslist;
        //停止位清单
        private List<IStopBits> stopbitslist;
        //校验位清单
        private List<IParity> paritieslist;
        //缓存位清单
        private List<IBufferBits> bufferbitslist;
        //模式清单
        private List<IModbusMode> modbusmodelist;
        #endregion

        #region 构造函数
        //构造函数
        public SerialPortConfig(LocalBusConfig _parent, int _id)
            : base(_parent)
        {
            //初始化编号
            id = _id;
        }
        #endregion

        #region 属性
        //名称
        public string Name { get { return _GetName(); } }

        //编号
        public int ID { get { return id; } set { _SetID(value); } }

        //模式
        public IModbusMode ModbusMode { get { return modbusmode; } set { _SetModbusMode(value); } }

        //协议
        public IProtocolType Protocol { get { return protocol; } set { _SetProtocol(value); } }

        //波特率
        public IBaudRate BaudRate { get { return baudrate; } set { _SetBaudRate(value); } }

        //数据位
        public IDataBits DataBits { get { return databits; } set { _SetDataBits(value); } }

        //停止位
        public IStopBits StopBits { get { return stopbits; } set { _SetStopBits(value); } }

        //校验位
        public IParity Parity { get { return parity; } set { _SetParity(value); } }

        //缓存位
        public IBufferBits BufferBits { get { return bufferbits; } set { _SetBufferBits(value); } }

        //超时时间
        public int Timeout { get { return timeout; } set { _SetTimeout(value);} }

        //从站号
        public int SlaveNumber { get { return slavenumber; } set { _SetSlaveNumber(value); } }

        //重发次数
        public int RetransCount { get { return retranscount; } set { _SetRetransCount(value); } }

        //波特率清单
        public IList<IBaudRate> BaudRateList { get { return baudratelist; } }

        //数据位清单
        public IList<IDataBits> DataBitsList { get { return databitslist; } }

        //停止位清单
        public IList<IStopBits> StopBitsList { get { return stopbitslist; } }

        //校验位清单
        public IList<IParity> ParitiesList { get { return paritieslist; } }

        //缓存位清单
        public IList<IBufferBits> BufferBitsList { get { return bufferbitslist; } }

        //模式清单
        public IList<IModbusMode> ModbusModeList { get { return modbusmodelist; } }

        //协议清单
        public IList<ProtocolType> ProtocolList
        {
            // The options come from ProtocolType.List_SerialPort, the same list Initialize and
            // OnDeserialized use to pick the protocol, rather than from a list kept on this
            // instance.
            get
            {
                return ProtocolType.List_SerialPort;
            }
        }

        //是否为ModbusRTU从站
        public bool IsModbusRtuSlave
        {
            get
            {
                // Protocol must be set before this is read, because the getter reads Protocol.E
                // directly. _SetProtocol calls IvProp for this name, so the flag is re-announced
                // whenever the protocol changes.
                return this.Protocol.E == Enum_ProtocolType.Modbus_RTU_Slave;
            }
        }

        //是否为ModbusRTU主站
        public bool IsModbusRtuMaster
        {
            get
            {
                // Computed from Protocol on each read, like the other two flags, and notified by
                // _SetProtocol for the same reason.
                return this.Protocol.E == Enum_ProtocolType.Modbus_RTU_Master;
            }
        } 

        //是否为自由串口
        public bool IsFreePort
        {
            get
            {
                // Only Free_Port makes this true; Protocol must be non-null here as well.
                return this.Protocol.E == Enum_ProtocolType.Free_Port;
            }
        }

        #endregion

        #region SET
        //获取名称
        protected string _GetName()
        {
            // Maps the port number to a fixed label. ID 0 gives "COM0 232", 1 and 2 give the two
            // 485 labels, and any other number, such as 5, gives an empty string. _SetID calls
            // IvProp only for "ID", not for "Name".
            switch (id)
            {
                case 0:
                    return "COM0 232";
                case 1:
                    return "COM1 485";
                case 2:
                    return "COM2 485";
                default:
                    return string.Empty;
            }
        }

        //设置编号
        protected void _SetID(int value)
        {
            id = value;
            IvProp("ID");
        }

        //设置模式
        protected void _SetModbusMode(IModbusMode value)
        {
            modbusmode = value;
            IvProp("ModbusMode");
        }

        //设置协议
        protected void _SetProtocol(IProtocolType value)
        {
            // IsModbusRtuSlave, IsModbusRtuMaster and IsFreePort are computed from Protocol on
            // every read, so they are notified here too. Without these calls, views bound to them
            // would keep showing the answer for the old protocol.
            protocol = value;
            IvProp("Protocol");
            IvProp("IsModbusRtuSlave");
            IvProp("IsModbusRtuMaster");
            IvProp("IsFreePort");
        }

        //设置波特率
        protected void _SetBaudRate(IBaudRate value)
        {
            baudrate = value;
            IvProp("BaudRate");
        }

        //设置数据位
        protected void _SetDataBits(IDataBits value)
        {
            databits = value;
            IvProp("DataBits");
        }

        //设置停止位
        protected void _SetStopBits(IStopBits value)
        {
            stopbits = value;
            IvProp("StopBits");
        }

        //设置校验位
        protected void _SetParity(IParity value)
        {
            parity = value;
            IvProp("Parity");
        }

        //设置缓存位
        protected void _SetBufferBits(IBufferBits value)
        {
            bufferbits = value;
            IvProp("BufferBits");
        }

        //设置超时时间
        protected void _SetTimeout(int value)
        {
            timeout = value;
            IvProp("Timeout");
        }

        //设置从站号
        protected void _SetSlaveNumber(int value)
        {
            slavenumber = value;
            IvProp("SlaveNumber");
        }

        //设置重发次数
        protected void _SetRetransCount(int value)
        {
            retranscount = value;
            IvProp("RetransCount");
        }
        #endregion

        #region INITIALIZE
        /// <summary>
        ///  载入默认配置
        /// </summary>
        protected override void Initialize()
        {
            // Base setup runs first. The option lists are then rebuilt from the lists under
            // MC.Com, and each entry is passed through Clone before ConfigIndex is written on it
            // below. Baud rates above 115200 are left out.
            base.Initialize();
            var _comm = MC.Com;
            //初始化波特率清单
            this.baudratelist = _comm.BaudRateList.Where(_baudrate => _baudrate.Value <= 115200).Select(_baudrate => _baudrate.Clone()).ToList();

            //初始化数据位清单
            this.databitslist = _comm.DataBitsList.Select(_databits => _databits.Clone()).ToList();

            //初始化停止位清单
            this.stopbitslist = _comm.StopBitsList.Select(_stopbits => _stopbits.Clone()).ToList();

            //初始化校验位清单
            this.paritieslist = _comm.ParityList.Select(_parity => _parity.Clone()).ToList();

            //初始化缓存位清单
            this.bufferbitslist = _comm.BufferBitsList.Select(_bufferbits => _bufferbits.Clone()).ToList();

            //初始化模式清单
            this.modbusmodelist = Draverio.Core.MotionControls.Bus.ModbusMode.List.Where(_mode => _mode.E != Enum_ModbusMode.Unknown).Cast<IModbusMode>().ToList();


            //重置
            for (int m = 0; m < this.baudratelist.Count; m++)
            {
                // Each entry's ConfigIndex becomes its position in the filtered list, not in the
                // source list. For example, if the source holds 4800, 9600 and 230400, the 115200
                // limit drops 230400, and 4800 and 9600 get 0 and 1.
                this.baudratelist[m].ConfigIndex = (byte)m;
            }
            // Data bits, stop bits, parity and buffer bits are numbered the same way; they are not
            // filtered, so their positions follow the source order.
            for (int s = 0; s < this.databitslist.Count; s++)
            {
                this.databitslist[s].ConfigIndex = (byte)s;
            }
            for (int x = 0; x < this.stopbitslist.Count; x++)
            {
                this.stopbitslist[x].ConfigIndex = (byte)x;
            }
            for (int _as = 0; _as < this.paritieslist.Count; _as++)
            {
                this.paritieslist[_as].ConfigIndex = (byte)_as;
            }
            for (int _by = 0; _by < this.bufferbitslist.Count; _by++)
            {
                this.bufferbitslist[_by].ConfigIndex = (byte)_by;
            }

            //寻找默认的配置
            this.baudrate = this.baudratelist.FirstOrDefault(_baudrate => _baudrate.Value == 9600);
            // Baud rate defaults to the 9600 entry and stays null if the filtered list has none.
            // The other line settings take the first entry of their list, or null if the list is
            // empty.
            this.databits = this.databitslist.FirstOrDefault();
            this.stopbits = this.stopbitslist.FirstOrDefault();
            this.parity = this.paritieslist.FirstOrDefault();
            this.bufferbits = this.bufferbitslist.FirstOrDefault();
            // The mode default is taken from ModbusMode.List itself, not from modbusmodelist, so
            // the Unknown filter applied to modbusmodelist does not affect it. The defaults are
            // assigned to the fields directly, so no IvProp calls are made.
            this.modbusmode = Draverio.Core.MotionControls.Bus.ModbusMode.List.FirstOrDefault();
            // The default protocol is the first entry of the list that ProtocolList also exposes.
            this.protocol = ProtocolType.List_SerialPort.FirstOrDefault();
        }

        /// <summary>
        /// 反序列化宿完成
        /// </summary>
        public override void OnDeserialized()
        {
            // When _serialinfo is null this returns before base.OnDeserialized, so nothing is
            // restored at either level.
            var _info = this._serialinfo;
            if (_info == null) return;

            //执行基类的反序列化函数
            base.OnDeserialized();

            //获取ID
            id = _info.GetInt32("ID");

            //校验位
            var parity_text = _info.GetString("Parity");
            // Parity was written as the text of its Value, so it is found by comparing that text;
            // the other list-based settings compare numbers. A stored value that is not in the
            // current list leaves the field null.
            this.parity = ParitiesList.FirstOrDefault(_parity => _parity.Value.ToString().Equals(parity_text));

            //波特率
            var baudrate_value = _info.GetInt32("BaudRate");
            // This lookup and the ones below read the list properties, so Initialize must have
            // filled them before this method runs.
            this.baudrate = BaudRateList.FirstOrDefault(_baudrate => _baudrate.Value == baudrate_value);

            //数据位
            var databits_value = _info.GetInt32("DataBits");
            this.databits = DataBitsList.FirstOrDefault(_databits => _databits.Value == databits_value);

            //重发次数
            this.retranscount = _info.GetInt32("RetransCount");

            //ModbusMode
            var modbusmode_enum = (Enum_ModbusMode)_info.GetByte("Mode");
            // Mode and Type were stored as single bytes and are cast back to their enums before
            // being matched against E.
            this.modbusmode = Draverio.Core.MotionControls.Bus.ModbusMode.List.FirstOrDefault(_modbusmode => _modbusmode.E == modbusmode_enum);

            //停止位
            var stopbits_value = _info.GetInt32("StopBits");
            this.stopbits = StopBitsList.FirstOrDefault(_stopbits =>
            {
                // StopBits were written as (int)Value, so Value is cast the same way here before
                // it is compared with the stored number.
                return (int)_stopbits.Value == stopbits_value;
            });

            //超时时间
            this.timeout = _info.GetInt32("Timeout");

            //从站号
            this.slavenumber = _info.GetInt32("SlaveNumber");
            // A slave number outside 1 to 247 is reset to 1, so a stored 0 or 300 both become 1.
            if (slavenumber < 1 || slavenumber > 247) slavenumber = 1;

            //协议
            var protocol_enum = (Enum_ProtocolType)_info.GetByte("Type");
            this.protocol = ProtocolType.List_SerialPort.FirstOrDefault(_protocol => _protocol.E == protocol_enum);

            //缓存位
            var bufferbits_value = _info.GetInt32("BufBit");
            // Buffer bits are read under the key "BufBit", the same name GetObjectData writes them
            // under. These fields are assigned directly, so no IvProp calls are made during
            // restore.
            this.bufferbits = BufferBitsList.FirstOrDefault(_bufferbits => _bufferbits.Value == bufferbits_value);

            //是否激活此端口
            this.isenable=_info.GetBoolean("IsEnable");
        }
        #endregion
        #region 序列化构造函数
        /// <summary>
        /// 序列化构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected SerialPortConfig(
SerializationInfo info,
StreamingContext context
)
            : base(info, context)
        {

        }
        #endregion

        #region ISerializable 成员
        /// <summary>
        /// GetObjectData 接口实现
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(
SerializationInfo info,
StreamingContext context
)
        {
            //执行基类的属性序列化
            base.GetObjectData(info, context);

            //添加ID
            info.AddValue("ID", id);

            // 添加校验位
            info.AddValue("Parity", this.parity.Value.ToString());

            //添加波特率
            info.AddValue("BaudRate", this.baudrate.Value);

            //添加数据位
            info.AddValue("DataBits", this.databits.Value);

            //添加当前模式
            info.AddValue("Mode", (byte)this.modbusmode.E);

            //添加停止位
            info.AddValue("StopBits", (int)this.stopbits.Value);

            //添加通信超时时间
            info.AddValue("Timeout", this.timeout);

            //添加重发次数
            info.AddValue("RetransCount", this.retranscount);

            //添加从站号
            info.AddValue("SlaveNumber", this.slavenumber);

            //添加当前工作类型
            info.AddValue("Type", (byte)(this.protocol?.E ?? default(Enum_ProtocolType)));

            //添加缓存位
            info.AddValue("BufBit", this.bufferbits.Value);

            //添加管理标志
            info.AddValue("IsEnable", this.isenable);
        }
        #endregion
    }
}
