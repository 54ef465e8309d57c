/*
 * Mirrors PLC runtime status as bindable properties: the running flag, the scan period and its
 * maximum, the error code and the X/Y force masks. ResetGetters binds one ValueGetter to each
 * register store taken from the parent IValSystem. Visibles hands those getters to a monitor
 * viewport, and when the viewport reports one as changed, NoticeChange reads its integer and
 * writes the matching property. Each property setter stores the value and raises PropertyChanged
 * only when it differs. ErrorMessage turns the current code into a resource string, and IsForced
 * tests one bit of the X or Y mask.
 */
using System.Collections.Generic;

using System.ComponentModel;

using Draverio.Common.Properties;
using Draverio.Common.Programs.Values;
using Draverio.Common.Mains.Monitor;

namespace Draverio.Core.Programs.Values
{
    /// <summary>
    /// PLC性能值类 对应PLC性能值
    /// </summary>
    public class PlcPerformance : IPlcPerformance, INotifyPropertyChanged, IMonitorViewport
    {
        /// <summary>
        /// 保存的值状态机 从属关系
        /// </summary>
        IValSystem parent;

        /// <summary>
        /// 当前是否正在运行
        /// </summary>
        bool isrunning;

        /// <summary>
        /// 扫描周期值
        /// </summary>
        int period;

        /// <summary>
        /// 扫描周期最大值
        /// </summary>
        int maxperiod;

        /// <summary>
        /// 错误号
        /// </summary>
        int errorcode;

        /// <summary>
        /// 扫描周期单位
        /// </summary>
        PlcPeriodUnit periodunit;

        /// <summary>
        /// X的强制遮罩
        /// </summary>
        int xforcemask;

        /// <summary>
        /// Y的强制遮罩
        /// </summary>
        int yforcemask;

        /// <summary>
        /// 运行状态获取器
        /// </summary>
        PlcPerformance.ValueGetter isrunninggetter;

        /// <summary>
        /// 扫描周期获取器
        /// </summary>
        PlcPerformance.ValueGetter periodgetter;

        /// <summary>
        /// 扫描周期最大值获取器
        /// </summary>
        PlcPerformance.ValueGetter maxperiodgetter;

        /// <summary>
        /// 错误号获取器
        /// </summary>
        PlcPerformance.ValueGetter errorgetter;

        /// <summary>
        /// X的强制遮罩
        /// </summary>
        PlcPerformance.ValueGetter xforcemaskgetter;

        /// <summary>
        /// Y的强制遮罩
        /// </summary>
        PlcPerformance.ValueGetter yforcemaskgetter;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_parent">保存的值状态机</param>
        public PlcPerformance(IValSystem _parent)
        {
            // parent must be non-null and assigned before ResetGetters runs, because ResetGetters
            // asks it for every register store.
            parent = _parent;

            // isrunning, xforcemask and yforcemask keep their default false/0 values, and
            // periodunit is assigned inside ResetGetters.
            period = 0;
            maxperiod = 0;
            errorcode = 0;

            ResetGetters();
        }

        /// <summary>
        /// 从属关系
        /// </summary>
        public IValSystem Parent { get { return parent; } }

        /// <summary>
        /// 是否正在运行
        /// </summary>
        public bool IsRunning { get { return isrunning; } set { _SetIsRunning(value); } }

        /// <summary>
        /// 扫描周期值
        /// </summary>
        public int Period { get { return period; } set { _SetPeriod(value); } }

        /// <summary>
        /// 扫描周期最大值
        /// </summary>
        public int MaxPeriod { get { return maxperiod; } set { _SetMaxPeriod(value); } }

        /// <summary>
        /// 错误号
        /// </summary>
        public int ErrorCode { get { return errorcode; } set { _SetErrorCode(value); } }

        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrorMessage { get { return _GetErrorMessage(); } }

        /// <summary>
        /// 扫描周期单位
        /// </summary>
        public PlcPeriodUnit PeriodUnit { get { return periodunit; } set { _SetPeriodUnit(value); } }

        /// <summary>
        /// 扫描周期单位
        /// </summary>
        IPlcPeriodUnit IPlcPerformance.PeriodUnit { get { return this.PeriodUnit; } set { this.PeriodUnit = (PlcPeriodUnit)value; } }

        /// <summary>
        /// X的强制遮罩
        /// </summary>
        public int XForceMask { get { return xforcemask; } protected set { _SetXForceMask(value); } }

        /// <summary>
        /// Y的强制遮罩
        /// </summary>
        public int YForceMask { get { return yforcemask; } protected set { _SetYForceMask(value); } }

        /// <summary>
        /// 设置值 是否正在运行
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetIsRunning(bool value)
        {
            // Returning early on an equal value stops NoticeChange from raising PropertyChanged on
            // every unchanged reading; each setter below follows the same pattern.
            if (isrunning == value) { return; }
            isrunning = value;

            // 触发属性改变
            IvProp("IsRunning");
        }

        /// <summary>
        /// 设置值 扫描周期值
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetPeriod(int value)
        {
            if (period == value) { return; }
            period = value;

            // 触发属性改变
            IvProp("Period");
        }

        /// <summary>
        /// 设置值 扫描周期最大值
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetMaxPeriod(int value)
        {
            if (maxperiod == value) { return; }
            maxperiod = value;

            // 触发属性改变
            IvProp("MaxPeriod");
        }

        /// <summary>
        /// 设置值 错误号
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetErrorCode(int value)
        {
            // Only ErrorCode is announced. ErrorMessage is recomputed from errorcode on every read
            // and never gets a PropertyChanged of its own, so bindings must react to ErrorCode to
            // refresh the text.
            if (errorcode == value) { return; }
            errorcode = value;

            // 触发属性改变
            IvProp("ErrorCode");
        }

        /// <summary>
        /// 设置值 扫描周期单位
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetPeriodUnit(PlcPeriodUnit value)
        {
            // PlcPeriodUnit defines no equality operator, so this compares references: a new
            // PlcPeriodUnit wrapping the same enumeration still counts as a change and raises
            // PropertyChanged.
            if (periodunit == value) { return; }
            periodunit = value;

            // 触发属性改变
            IvProp("PeriodUnit");
        }

        /// <summary>
        /// 设置值 X的强制遮罩
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetXForceMask(int value)
        {
            // Outside this class the masks change only through NoticeChange or a subclass, since
            // the XForceMask and YForceMask setters are protected.
            if (xforcemask == value) { return; }
            xforcemask = value;

            // 触发属性改变
            IvProp("XForceMask");
        }

        /// <summary>
        /// 设置值 Y的强制遮罩
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetYForceMask(int value)
        {
            if (yforcemask == value) { return; }
            yforcemask = value;

            // 触发属性改变
            IvProp("YForceMask");
        }

        /// <summary>
        /// 获取错误消息
        /// </summary>
        /// <returns>错误消息</returns>
        protected string _GetErrorMessage()
        {
            // 取资源并返回
            switch (errorcode)
            {
                // PLC正常运行
                case 0: return Resources.PLC_RUNNING_OK;
                // 命令不支持
                case 0 + 5: return Resources.UNSUPPORTED_ORDER;
                // 实时钟错误
                case 0 + 9: return Resources.REALTIME_CLOCK_ERROR;
                // 看门狗错误
                case 0 + 10: return Resources.WATCH_DOG_TIMER_TIMEOUT_ERROR;
                // 通讯下载超时错误
                case 0 + 12: return Resources.COM_DOWNLOAD_TIMEOUT_ERROR;
                // USB下载超时错误
                case 0 + 13: return Resources.USB_DOWNLOAD_TIMEOUT_ERROR;
                // PLS段数错误
                case 0 + 23: return Resources.PLS_PART_NUM_ERROR;
                // PLS首段频率错误
                case 0 + 24: return Resources.PLS_FIRST_PART_FREQ_ERROR;
                // PLS频率小于零
                case 0 + 25: return Resources.PLS_FREQ_LOW_ERROR;
                // PLS段脉冲数错误
                case 0 + 26: return Resources.PLS_PART_PLSNUM_ERROR;
                // PLS加速时间错误
                case 0 + 27: return Resources.PLS_ACCTIME_ERROR;
                // PLS非法加速
                case 0 + 28: return Resources.PLS_ILLEGAL_ACC_ERROR;
                // PLS终止段错误
                case 0 + 29: return Resources.PLS_LAST_PART_ERROR;
                // FPGA上传超时错误
                case 0 + 30: return Resources.FPGA_UPLOAD_TIMEOUT_ERROR;
                // 烧录EPCS器件的平台ID校验结果错误
                case 0 + 31: return Resources.EPCS_CHECK_ID_ERROR;
                // 批量擦除EPCS器件错误
                case 0 + 32: return Resources.EPCS_ERASE_BULK_ERROR;
                // 烧录EPCS器件超时错误
                case 0 + 33: return Resources.EPCS_UPDATE_TIMEOUT_ERROR;
                // FPGA更新包数不等于文件总包数
                case 0 + 34: return Resources.EPCS_UPDATE_PACKNUM_ERROR;
                // FPGA校验锁相环错误
                case 0 + 35: return Resources.FPGA_CHECK_ACK_ERROR;
                // 存储插补堆栈错误
                case 0 + 36: return Resources.IN_DATA_ERROR;
                // 写入插补数据类型错误
                case 0 + 37: return Resources.IN_ELEMENT_TYPE_ERROR;
                // 插补速度错误
                case 0 + 38: return Resources.IN_SPEED_ERROR;
                // 插补位置数据错误
                case 0 + 39: return Resources.IN_POSITION_ERROR;
                // 圆弧插补半径错误
                case 0 + 40: return Resources.IN_RADIUS_ERROR;
                // 插补进入下一段时加速超限
                case 0 + 41: return Resources.IN_BEYOND_LIMT;
                // 插补减速段时间过长
                case 0 + 42: return Resources.IN_ACC_SLOW_ERROR;
                // 插补目标位置与当前位置弓高偏差过大
                case 0 + 43: return Resources.IN_BOWERR_ERROR;
                // 插补段最高频率超过最大值
                case 0 + 44: return Resources.IN_OVER_MAXFREQ;
                // CAM数据错误
                case 0 + 45: return Resources.CAM_DATA_ERROR;
                // CAM参数错误
                case 0 + 46: return Resources.CAM_PARA_ERROR;
                // 扩展模块版本号低
                case 0 + 52: return Resources.ExModule_MOD_VERLOW;
                // 扩展模块对应PLC机型的版本号低或模块数超限
                case 0 + 53: return Resources.ExModule_PLC_VERLOW;
                // 扩展模块间通讯错误
                case 0 + 54: return Resources.ExModuleCom_ERROR;
                // 扩展模块重新配置时间过长
                case 0 + 55: return Resources.ExModuleReConfig_TIMEOUT_ERROR;
                // 扩展模块ACK错误
                case 0 + 56: return Resources.ExModuleCheck_ERROR;
                // 扩展模块运行参数错误
                case 0 + 57: return Resources.ExModulePara_ERROR;
                // 写脉冲模块Flash错误
                case 0 + 59: return Resources.CAD_FLASH_ERROR;
                // 高速计数器设置方式1时设定值错误
                case 0 + 63: return Resources.HCNT_SETVALUE_ERROR;
                // 写脉冲模块FLASH失败
                case 0 + 64: return Resources.CAD_FLASH_WR_ERROR;
                // 脉冲模块下载时总包数不为32的倍数
                case 0 + 65: return Resources.CAD_DOWNLOAD_PACKNUM_ERROR;
                // 脉冲模块读图失败
                case 0 + 66: return Resources.CAD_READ_DRAWING_ERROR;
                // 内部样条数据错误
                case 0 + 67: return Resources.SPLINE_DATA_ERROR;
                // 脉冲轴XITC之后Z相信号未到
                case 0 + 68: return Resources.ZSignal_Error;
                // Each label is a constant expression, so 0 + 69 is simply case 69. A second label
                // with the same value would not compile, which keeps exactly one resource per
                // code.
                case 0 + 69: return Resources.ACDist_Error;
                // 堆栈溢出
                case 0 + 122: return Resources.Stack_Overflow_Error;
                // 访问非法存储器
                case 0 + 123: return Resources.Memory_Access_Error;
                // CAN总线模块输出受控报错
                case 0 + 124: return Resources.CAN_Module_Output_Controlled_Error;

                //73	插补运行时储存的中途轴对应Y口代码不符
                case 0 + 73: return Resources.IN_PLS_YPORT_ERROR;
                // Listing cases out of numeric order is harmless because the switch matches by
                // value; codes 14 to 19 further down behave exactly as if they came first.
                case 0 + 74: return Resources.TBL_PARACHAG_ERROR;
                //75	位置偏差计数器超时清零
                case 0 + 75: return Resources.PlsDis_OutTime_ERROR;
                //76	ZRNF启动时中途丢脉冲异常
                case 0 + 76: return Resources.ZRNR_FREQMISS_ERROR;
                //14	工程信息错误
                case 0 + 14: return Resources.Project_Buffer_Error;
                //15	参数信息错误
                case 0 + 15: return Resources.Config_Buffer_Error;
                //16	校验码错误
                case 0 + 16: return Resources.HashCode_Buffer_Error;
                //17	MODBUS表错误
                case 0 + 17: return Resources.ModbusTable_Buffer_Error;
                //18	指令表错误
                case 0 + 18: return Resources.PLS_Table_Buffer_Error;
                //19	SFC数据错误
                case 0 + 19: return Resources.PLS_Block_Buffer_Error;
                // 脉冲模块下载时脉冲功能参数不匹配
                case 0 + 21: return Resources.Pls_DVIT_Param_Error;
                //70	高速计数器索引号非法
                case 0 + 70: return Resources.HCNT_INDEX_ERROR;
                //71	HMI脉冲表表FIFO错误
                case 0 + 71: return Resources.HMIPLINE_FIFO_ERROR;
                //72	凸轮表FIFO错误
                case 0 + 72: return Resources.ECAM_FIFO_ERROR;
                //58	网口参数错误
                case 0 + 58: return Resources.Net_Port_Params_Error;
                //8	掉电复位错误
                case 0 + 8: return Resources.POWERDOWN_RST_ERROR;
                // Any code not listed, such as 1, 51, 84, or a negative value from the Word-typed
                // error register, falls through to default and yields UNKNOWN_ERROR.
                case 0 + 47: return Resources.CAM_KPNUM_ERROR;
                case 0 + 48: return Resources.CAM_RPNUM_ERROR;
                case 0 + 49: return Resources.CAM_MCDL_ERROR;
                //50	CAM表格错误
                case 0 + 50: return Resources.CAM_TABLE_ERROR;
                // Example: once NoticeChange sets ErrorCode to 77, ErrorMessage returns
                // Resources.ZRN_FREQMISS_ERROR, and for 0 it returns Resources.PLC_RUNNING_OK.
                case 0 + 77: return Resources.ZRN_FREQMISS_ERROR;
                //78	HSCS索引号非法
                case 0 + 78: return Resources.HSCS_Index_Invalid;
                //79	HCNT未开启
                case 0 + 79: return Resources.HCNT_Not_Enable;
                //80	插补速度过低
                case 0 + 80: return Resources.IN_SPEED_LOW;
                //81	插补速度过高
                case 0 + 81: return Resources.IN_SPEED_HIGH;
                //82	导轨脉冲表格空（导轨脉冲表格内脉冲个数等于0）
                case 0 + 82: return Resources.IN_PLSTABLE_EMPTY;
                //83	直径计算错误（导轨脉冲表格中心点为0）
                case 0 + 83: return Resources.IN_CENTER_ERROR;
                //85	微小圆弧报错（圆弧插补中起始坐标和中心间距小于16条电子齿轮）
                case 0 + 85: return Resources.IN_MICRO_ARC;
                //90	跟随溢出
                case 0 + 90: return Resources.FOLLOW_OVERFLOW;
                //100	表格凸轮数据组编辑方式下，数据组使能，剪切，粘贴，清零时报警
                case 0 + 100: return Resources.TECAMDATASET_DisableWhileCal;
                //101	表格凸轮数据组编辑方式下，数据组正在上下载或写入时，数据组使能、剪切、粘贴、计算、清零时报警
                case 0 + 101: return Resources.TECAMDATASET_DisableWhileConn;
                //102	高速计数器当前选中的索引号不存在
                case 0 + 102: return Resources.HCNT_INDEX_NOTFOUND;
                //125	找不到CAN-LSS从站
                case 0 + 125: return Resources.CANOPEN_LSSOverflow;
                //126	总线负载率过高
                case 0 + 126: return Resources.CANOPEN_BUSOverload;
                //127	CANOPEN初始化失败，内存申请失败
                case 0 + 127: return Resources.CANOPEN_MemAllocFailed;
                //128	CANOPEN初始化失败，LSS管理失败
                case 0 + 128: return Resources.CANOPEN_LssInitFailed;
                //129	CANOPEN总线初始化失败
                case 0 + 129: return Resources.CANOPEN_InitFailed;
                //130	CANOPEN总线PDO分配失败
                case 0 + 130: return Resources.CANOPEN_PDOInitFailed;
                //131	CANOPEN总线各CAN从站初始化超时
                case 0 + 131: return Resources.CANOPEN_WorkmodeTimeout;
                //132	HSMEC网口初始化失败
                case 0 + 132: return Resources.ETH_Init_Failed;
                //133	HSMEC网口访问MIIM时发生错误
                case 0 + 133: return Resources.ETH_PHY_Config_Error;
                //134	HSMEC网口软件参数配置出错
                case 0 + 134: return Resources.ETH_Params_Config_Failed;
                //135	HSMEC网口TCP服务器端模式通信出错
                case 0 + 135: return Resources.ETH_TCP_Server_Failed;
                //160	模拟量内置出错
                case 0 + 160: return Resources.Analog_Local_Init_Failed;
                //161	模拟量模块插件通道K1出错
                case 0 + 161: return Resources.Analog_Plugin_K1_Init_Failed;
                //162	模拟量模块插件通道K2出错
                case 0 + 162: return Resources.Analog_Plugin_K2_Init_Failed;
                //163	模拟量模块模块类型错误
                case 0 + 163: return Resources.Analog_TC_Not_NTC;
                //6	系统内部HardFault中断
                case 0 + 6: return Resources.Hard_Fault_Error;
                //7	系统内部WatchDog中断
                case 0 + 7: return Resources.Int_WatchDog_Error;
                //170	CAN总线波特率配置失败
                case 0 + 170: return Resources.CAN_Baudrate_Config_Failed;
                //171	配置项中含有不支持的分布式从站
                case 0 + 171: return Resources.Unsupported_Distribute_CANNode;
                //172	CAN通讯出错
                case 0 + 172: return Resources.CAN_Communication_Error;
                //180	SOC温度低报警
                case 0 + 180: return Resources.SOC_Temp_Low;
                //181	SOC温度高报警
                case 0 + 181: return Resources.SOC_Temp_High;
                //190	硬件中断（X0 - X17 ）资源冲突
                case 0 + 190: return Resources.X_INTERRUPT_OCCUPIED;
                //164	模拟量模块插件1模块拆除
                case 0 + 164: return Resources.PLUGINK1_PULL_OUT;
                //165	模拟量模块插件2模块拆除
                case 0 + 165: return Resources.PLUGINK2_PULL_OUT;
                //200	X1000数学函数出错（错误码反馈到D9200 中）
                case 0 + 200: return Resources.MATH_ERROR;
                //89	回原点过程中相位差数据到位时零脉冲已出现，该报警提示电机回归精度受到影响
                case 0 + 89: return Resources.IN_RETURNGAP_ERR;
                //未知代码
                default: return Resources.UNKNOWN_ERROR;
            }
        }

        /// <summary>
        /// 指定值描述信息是否是强制执行状态 如果是强制执行状态 返回true
        /// </summary>
        /// <param name="vi">值描述信息</param>
        /// <returns>如果是强制执行状态 返回true 否则 返回false</returns>
        public bool IsForced(IValInfo vi)
        {
            // 检查参数
            if (vi.Bas.E == Enum_IValBaseType.X && vi.Idx >= 0 && vi.Idx < 32)
            { return (xforcemask >> vi.Idx & 1) != 0; }
            else if (vi.Bas.E == Enum_IValBaseType.Y && vi.Idx >= 0 && vi.Idx < 32)
            { return (yforcemask >> vi.Idx & 1) != 0; }
            else
            { return false; }
        }

        /// <summary>
        /// 重置获取器
        /// </summary>
        public void ResetGetters()
        {
            // Each getter wraps the parent's store for one register, read with the data type given
            // here; the DWord mask stores are read back through GetInt as int. Replacing the
            // getters leaves earlier instances unmatched in NoticeChange, so a viewport must
            // enumerate Visibles again to receive the new ones.
            isrunninggetter = new ValueGetter(parent.GetStore("M8151", ValDataType.Bool));
            periodgetter = new ValueGetter(parent.GetStore("D8175", ValDataType.UWord));
            maxperiodgetter = new ValueGetter(parent.GetStore("D8177", ValDataType.UWord));
            errorgetter = new ValueGetter(parent.GetStore("D8176", ValDataType.Word));
            xforcemaskgetter = new ValueGetter(parent.GetStore("D8050", ValDataType.DWord));
            yforcemaskgetter = new ValueGetter(parent.GetStore("D8052", ValDataType.DWord));
            // The unit is written to the field directly, so resetting it to us100 raises no
            // PropertyChanged.
            periodunit = new PlcPeriodUnit(Enum_PlcPeriodUnit.us100);
        }

        /// <summary>
        /// 值性能监视器视口中显示的值获取器的列表
        /// </summary>
        public IEnumerable<IMonitorViewportElement> Visibles
        {
            // As an iterator, this reads the six fields when enumerated rather than when Visibles
            // is fetched, so an enumeration started after ResetGetters yields the new instances.
            get
            {
                // Only these six getters are offered to the viewport.
                yield return isrunninggetter;
                yield return periodgetter;
                yield return maxperiodgetter;
                yield return errorgetter;
                yield return xforcemaskgetter;
                yield return yforcemaskgetter;
            }
        }

        /// <summary>
        /// 告知监视视口指定监视视口中显示的值获取器有了改变
        /// 使监视视口看到这个改变
        /// </summary>
        /// <param name="vs">指定监视视口中显示的值获取器</param>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            // Matching is by reference against the current getter fields, and each getter is a
            // distinct instance, so at most one branch runs; any other element is ignored. Any
            // positive reading means running: 1 gives true, while 0 or a negative value gives
            // false.
            if (vs == isrunninggetter)
            { this.IsRunning = (isrunninggetter.GetInt() > 0) ? true : false; }
            // Values pass through the property setters, so PropertyChanged fires only when the
            // reading differs from the stored value.
            if (vs == periodgetter)
            { this.Period = periodgetter.GetInt(); }
            if (vs == maxperiodgetter)
            { this.MaxPeriod = maxperiodgetter.GetInt(); }
            // ErrorCode stores the raw integer; its text is looked up only when ErrorMessage is
            // read.
            if (vs == errorgetter)
            { this.ErrorCode = errorgetter.GetInt(); }
            // NoticeChange writes the masks through the protected setters.
            if (vs == xforcemaskgetter)
            { this.XForceMask = xforcemaskgetter.GetInt(); }
            if (vs == yforcemaskgetter)
            { this.YForceMask = yforcemaskgetter.GetInt(); }
        }

        /// <summary>
        /// 当属性改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 激发属性改变事件
        /// </summary>
        /// <param name="name">属性名</param>
        protected void IvProp(string name)
        {
            // The null-conditional invoke makes a call with no subscribers a no-op; handlers run
            // synchronously on the thread that called the setter.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 值获取器 用于获取对应PLC的寄存器的值
        /// </summary>
        public class ValueGetter : IMonitorViewportElement
        {
            /// <summary>
            /// 对应指定值状态机中的指定值储存结构
            /// </summary>
            IValStore store;

            /// <summary>
            /// 帧计
            /// </summary>
            int tick;

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="_store">对应指定值状态机中的指定值储存结构</param>
            public ValueGetter(IValStore _store)
            {
                // The store is kept as given; Store and GetInt use it without a null check.
                store = _store;
            }

            /// <summary>
            /// 对应指定值状态机中的指定值储存结构
            /// </summary>
            public IValStore Store { get { return store; } }

            /// <summary>
            /// 帧计
            /// </summary>
            public int Tick { get { return tick; } set { tick = value; } }

            /// <summary>
            /// 获取32位整数值
            /// </summary>
            /// <returns>32位整数值</returns>
            public int GetInt()
            {
                // The store is read on every call with no caching, so NoticeChange always sees the
                // store's current value.
                return store.GetInt();
            }
        }
    }
}
