namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 配置 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Slave_Station_Config {
            get {
                return ResourceManager.GetString("MC_Modbus_Slave_Station_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站数量: 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Slave_Station_Number {
            get {
                return ResourceManager.GetString("MC_Modbus_Slave_Station_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modbus从站 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Slaver_Station {
            get {
                return ResourceManager.GetString("MC_Modbus_Slaver_Station", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保持寄存器 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Table {
            get {
                return ResourceManager.GetString("MC_Modbus_Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Table_Comment {
            get {
                return ResourceManager.GetString("MC_Modbus_Table_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 名称 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Table_Name {
            get {
                return ResourceManager.GetString("MC_Modbus_Table_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modbus表重命名 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Table_Rename {
            get {
                return ResourceManager.GetString("MC_Modbus_Table_Rename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modbus Tcp设备 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Tcp_Device {
            get {
                return ResourceManager.GetString("MC_Modbus_Tcp_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modbus主站 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Tcp_Master_Station {
            get {
                return ResourceManager.GetString("MC_Modbus_Tcp_Master_Station", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_Tcp_Slaver_Station {
            get {
                return ResourceManager.GetString("MC_Modbus_Tcp_Slaver_Station", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写多个线圈 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_WriteMultipleCoil {
            get {
                return ResourceManager.GetString("MC_Modbus_WriteMultipleCoil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写多个值 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_WriteMultipleValue {
            get {
                return ResourceManager.GetString("MC_Modbus_WriteMultipleValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写单个线圈 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_WriteSingleCoil {
            get {
                return ResourceManager.GetString("MC_Modbus_WriteSingleCoil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写单个值 的本地化字符串。
        /// </summary>
        public static string MC_Modbus_WriteSingleValue {
            get {
                return ResourceManager.GetString("MC_Modbus_WriteSingleValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编译程序收到地址越界的响应 的本地化字符串。
        /// </summary>
        public static string MC_ModbusTable_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_ModbusTable_Buffer_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模式 的本地化字符串。
        /// </summary>
        public static string MC_Mode {
            get {
                return ResourceManager.GetString("MC_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴别名 的本地化字符串。
        /// </summary>
        public static string MC_Mode_Alias {
            get {
                return ResourceManager.GetString("MC_Mode_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置 的本地化字符串。
        /// </summary>
        public static string MC_Mode_Param_Config {
            get {
                return ResourceManager.GetString("MC_Mode_Param_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 修改 的本地化字符串。
        /// </summary>
        public static string MC_Modify {
            get {
                return ResourceManager.GetString("MC_Modify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站错误码 的本地化字符串。
        /// </summary>
        public static string MC_Modify_HandleCode {
            get {
                return ResourceManager.GetString("MC_Modify_HandleCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主站寄存器地址 的本地化字符串。
        /// </summary>
        public static string MC_Modify_MasteRegister {
            get {
                return ResourceManager.GetString("MC_Modify_MasteRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前项目: {0} 的本地化字符串。
        /// </summary>
        public static string MC_Modify_Project {
            get {
                return ResourceManager.GetString("MC_Modify_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站长度 的本地化字符串。
        /// </summary>
        public static string MC_Modify_SlaveLength {
            get {
                return ResourceManager.GetString("MC_Modify_SlaveLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站号 的本地化字符串。
        /// </summary>
        public static string MC_Modify_SlaveNumber {
            get {
                return ResourceManager.GetString("MC_Modify_SlaveNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站寄存器地址 的本地化字符串。
        /// </summary>
        public static string MC_Modify_SlaveRegister {
            get {
                return ResourceManager.GetString("MC_Modify_SlaveRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站条码读取 的本地化字符串。
        /// </summary>
        public static string MC_Module_BarCode {
            get {
                return ResourceManager.GetString("MC_Module_BarCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站数据校验 的本地化字符串。
        /// </summary>
        public static string MC_Module_Check {
            get {
                return ResourceManager.GetString("MC_Module_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 遇到 M99 停机并返回程序起始 的本地化字符串。
        /// </summary>
        public static string MC_Module_Current {
            get {
                return ResourceManager.GetString("MC_Module_Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 遇到 M99 执行子程序 的本地化字符串。
        /// </summary>
        public static string MC_Module_Eight {
            get {
                return ResourceManager.GetString("MC_Module_Eight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 遇到 M99 返回主程序 的本地化字符串。
        /// </summary>
        public static string MC_Module_Five {
            get {
                return ResourceManager.GetString("MC_Module_Five", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 遇到 M99 返回主程序开头 的本地化字符串。
        /// </summary>
        public static string MC_Module_Four {
            get {
                return ResourceManager.GetString("MC_Module_Four", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站ID号 的本地化字符串。
        /// </summary>
        public static string MC_Module_ID {
            get {
                return ResourceManager.GetString("MC_Module_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 错误帧出错信息 的本地化字符串。
        /// </summary>
        public static string MC_Module_Message {
            get {
                return ResourceManager.GetString("MC_Module_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模块个数 的本地化字符串。
        /// </summary>
        public static string MC_Module_Number {
            get {
                return ResourceManager.GetString("MC_Module_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 遇到 M99 加工进程起始 的本地化字符串。
        /// </summary>
        public static string MC_Module_One {
            get {
                return ResourceManager.GetString("MC_Module_One", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 遇到 M99 跳转到标志 N 指定的程序段 的本地化字符串。
        /// </summary>
        public static string MC_Module_Seven {
            get {
                return ResourceManager.GetString("MC_Module_Seven", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 遇到 M99 加工进程结束 的本地化字符串。
        /// </summary>
        public static string MC_Module_Six {
            get {
                return ResourceManager.GetString("MC_Module_Six", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 适用于坐标平移时的返回 G0 的功能 的本地化字符串。
        /// </summary>
        public static string MC_Module_Three {
            get {
                return ResourceManager.GetString("MC_Module_Three", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 遇到 M99 返回进程起始行 的本地化字符串。
        /// </summary>
        public static string MC_Module_Two {
            get {
                return ResourceManager.GetString("MC_Module_Two", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站板卡型号 的本地化字符串。
        /// </summary>
        public static string MC_Module_Type {
            get {
                return ResourceManager.GetString("MC_Module_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从站板卡型号 的本地化字符串。
        /// </summary>
        public static string MC_ModuleType {
            get {
                return ResourceManager.GetString("MC_ModuleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 监控数据 的本地化字符串。
        /// </summary>
        public static string MC_Monitor {
            get {
                return ResourceManager.GetString("MC_Monitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 监控帧设置已更改 的本地化字符串。
        /// </summary>
        public static string MC_Monitor_Changed {
            get {
                return ResourceManager.GetString("MC_Monitor_Changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在停止监控，请稍后 的本地化字符串。
        /// </summary>
        public static string MC_Monitor_Closing {
            get {
                return ResourceManager.GetString("MC_Monitor_Closing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启用加密 的本地化字符串。
        /// </summary>
        public static string MC_Monitor_Encryption {
            get {
                return ResourceManager.GetString("MC_Monitor_Encryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前的监控条件与已下载梯形图的监控条件不符。是否重新生成并重新下载梯形图？ 的本地化字符串。
        /// </summary>
        public static string MC_Monitor_LadderNotMatch {
            get {
                return ResourceManager.GetString("MC_Monitor_LadderNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 监控列表 的本地化字符串。
        /// </summary>
        public static string MC_Monitor_List {
            get {
                return ResourceManager.GetString("MC_Monitor_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动监控功能 的本地化字符串。
        /// </summary>
        public static string MC_Monitor_Start {
            get {
                return ResourceManager.GetString("MC_Monitor_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭监控功能 的本地化字符串。
        /// </summary>
        public static string MC_Monitor_Stop {
            get {
                return ResourceManager.GetString("MC_Monitor_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 撤销监控 的本地化字符串。
        /// </summary>
        public static string MC_MonitorMenu_Cancel {
            get {
                return ResourceManager.GetString("MC_MonitorMenu_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 撤销所有帧的监控 的本地化字符串。
        /// </summary>
        public static string MC_MonitorMenu_CancelAll {
            get {
                return ResourceManager.GetString("MC_MonitorMenu_CancelAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 释放强制置位 的本地化字符串。
        /// </summary>
        public static string MC_MonitorMenu_ForceOFF {
            get {
                return ResourceManager.GetString("MC_MonitorMenu_ForceOFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 强制置位 的本地化字符串。
        /// </summary>
        public static string MC_MonitorMenu_ForceON {
            get {
                return ResourceManager.GetString("MC_MonitorMenu_ForceON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 置位到所有帧的远在 的本地化字符串。
        /// </summary>
        public static string MC_MonitorMenu_SetAll {
            get {
                return ResourceManager.GetString("MC_MonitorMenu_SetAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 置位到标准帧 的本地化字符串。
        /// </summary>
        public static string MC_MonitorMenu_SetOFF {
            get {
                return ResourceManager.GetString("MC_MonitorMenu_SetOFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 置位到所在帧 的本地化字符串。
        /// </summary>
        public static string MC_MonitorMenu_SetON {
            get {
                return ResourceManager.GetString("MC_MonitorMenu_SetON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置数值 的本地化字符串。
        /// </summary>
        public static string MC_MonitorMenu_SetValue {
            get {
                return ResourceManager.GetString("MC_MonitorMenu_SetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 该功能会直接影响运动控制器，请谨慎对待下面的设置操作。解除上锁请联系技术支持人员。 的本地化字符串。
        /// </summary>
        public static string MC_MonitorPasswordNotion {
            get {
                return ResourceManager.GetString("MC_MonitorPasswordNotion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移动 的本地化字符串。
        /// </summary>
        public static string MC_Move {
            get {
                return ResourceManager.GetString("MC_Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移动块(以双字为单位) 的本地化字符串。
        /// </summary>
        public static string MC_Move_Blocks_DWord {
            get {
                return ResourceManager.GetString("MC_Move_Blocks_DWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移动块(以单字为单位) 的本地化字符串。
        /// </summary>
        public static string MC_Move_Blocks_Word {
            get {
                return ResourceManager.GetString("MC_Move_Blocks_Word", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移动距离 的本地化字符串。
        /// </summary>
        public static string MC_Move_Distance {
            get {
                return ResourceManager.GetString("MC_Move_Distance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移动双字 的本地化字符串。
        /// </summary>
        public static string MC_Move_DWord {
            get {
                return ResourceManager.GetString("MC_Move_DWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移动浮点数 的本地化字符串。
        /// </summary>
        public static string MC_Move_Float {
            get {
                return ResourceManager.GetString("MC_Move_Float", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移动单字 的本地化字符串。
        /// </summary>
        public static string MC_Move_Word {
            get {
                return ResourceManager.GetString("MC_Move_Word", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下移 的本地化字符串。
        /// </summary>
        public static string MC_MoveDown {
            get {
                return ResourceManager.GetString("MC_MoveDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上移 的本地化字符串。
        /// </summary>
        public static string MC_MoveUp {
            get {
                return ResourceManager.GetString("MC_MoveUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 命令已被执行完毕 的本地化字符串。
        /// </summary>
        public static string MC_Msg_0 {
            get {
                return ResourceManager.GetString("MC_Msg_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 1. 本产品新购或初次使用需要激活才可以上电运行，激活操作仅需要进行一次 的本地化字符串。
        /// </summary>
        public static string MC_MSG_1 {
            get {
                return ResourceManager.GetString("MC_MSG_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 协议：ModbusRTU
        ///&lt;br&gt;校验位：包含偶校验、奇校验和无校验的 的本地化字符串。
        /// </summary>
        public static string MC_MSG_10 {
            get {
                return ResourceManager.GetString("MC_MSG_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴 的本地化字符串。
        /// </summary>
        public static string MC_Msg_11 {
            get {
                return ResourceManager.GetString("MC_Msg_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴{0}请求了激活数据校验 的本地化字符串。
        /// </summary>
        public static string MC_Msg_12 {
            get {
                return ResourceManager.GetString("MC_Msg_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴{0}驱动器{1}数据校验失败 的本地化字符串。
        /// </summary>
        public static string MC_Msg_13 {
            get {
                return ResourceManager.GetString("MC_Msg_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴{0}驱动器{1}数据校验完成 的本地化字符串。
        /// </summary>
        public static string MC_Msg_14 {
            get {
                return ResourceManager.GetString("MC_Msg_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CAN通讯丢失 的本地化字符串。
        /// </summary>
        public static string MC_Msg_15 {
            get {
                return ResourceManager.GetString("MC_Msg_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CAN通讯错误 的本地化字符串。
        /// </summary>
        public static string MC_Msg_16 {
            get {
                return ResourceManager.GetString("MC_Msg_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 触发模式 的本地化字符串。
        /// </summary>
        public static string MC_Msg_17 {
            get {
                return ResourceManager.GetString("MC_Msg_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请设置输出类型以及输出状态进行输出。 的本地化字符串。
        /// </summary>
        public static string MC_Msg_18 {
            get {
                return ResourceManager.GetString("MC_Msg_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联网失败！ 的本地化字符串。
        /// </summary>
        public static string MC_Msg_19 {
            get {
                return ResourceManager.GetString("MC_Msg_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前模页读取的位数不足 的本地化字符串。
        /// </summary>
        public static string MC_MSG_2 {
            get {
                return ResourceManager.GetString("MC_MSG_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 管理次数 的本地化字符串。
        /// </summary>
        public static string MC_Msg_20 {
            get {
                return ResourceManager.GetString("MC_Msg_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 E意外删除或重复调节可能会使该设置无效，使用前请确认。 的本地化字符串。
        /// </summary>
        public static string MC_Msg_21 {
            get {
                return ResourceManager.GetString("MC_Msg_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插补缓冲区剩余空间不足，可能是因为ラ池鸭之前触发X命令的数量过大 的本地化字符串。
        /// </summary>
        public static string MC_Msg_22 {
            get {
                return ResourceManager.GetString("MC_Msg_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 安全门未关闭 的本地化字符串。
        /// </summary>
        public static string MC_Msg_23 {
            get {
                return ResourceManager.GetString("MC_Msg_23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待数字输入信号的边沿屯到 的本地化字符串。
        /// </summary>
        public static string MC_Msg_24 {
            get {
                return ResourceManager.GetString("MC_Msg_24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待数字输入有效 的本地化字符串。
        /// </summary>
        public static string MC_Msg_25 {
            get {
                return ResourceManager.GetString("MC_Msg_25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待数字输入无效 的本地化字符串。
        /// </summary>
        public static string MC_Msg_26 {
            get {
                return ResourceManager.GetString("MC_Msg_26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待指定输入内容有效 的本地化字符串。
        /// </summary>
        public static string MC_Msg_27 {
            get {
                return ResourceManager.GetString("MC_Msg_27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待指定输入内容无效 的本地化字符串。
        /// </summary>
        public static string MC_Msg_28 {
            get {
                return ResourceManager.GetString("MC_Msg_28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 触发时间 的本地化字符串。
        /// </summary>
        public static string MC_Msg_29 {
            get {
                return ResourceManager.GetString("MC_Msg_29", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前模页读取的位数不足 的本地化字符串。
        /// </summary>
        public static string MC_Msg_3 {
            get {
                return ResourceManager.GetString("MC_Msg_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴的最大速度值无效 的本地化字符串。
        /// </summary>
        public static string MC_Msg_30 {
            get {
                return ResourceManager.GetString("MC_Msg_30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴的最大速度值无效 的本地化字符串。
        /// </summary>
        public static string MC_Msg_31 {
            get {
                return ResourceManager.GetString("MC_Msg_31", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Z轴的最大速度值无效 的本地化字符串。
        /// </summary>
        public static string MC_Msg_32 {
            get {
                return ResourceManager.GetString("MC_Msg_32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 U轴的最大速度值无效(请检查轴1) 的本地化字符串。
        /// </summary>
        public static string MC_Msg_33 {
            get {
                return ResourceManager.GetString("MC_Msg_33", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指定输入信号同时处理的设备数量过多 的本地化字符串。
        /// </summary>
        public static string MC_Msg_34 {
            get {
                return ResourceManager.GetString("MC_Msg_34", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 V轴的最大速度值无效(请检查轴2) 的本地化字符串。
        /// </summary>
        public static string MC_Msg_35 {
            get {
                return ResourceManager.GetString("MC_Msg_35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 W轴的最大速度值无效(请检查轴2) 的本地化字符串。
        /// </summary>
        public static string MC_Msg_36 {
            get {
                return ResourceManager.GetString("MC_Msg_36", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设定出错 的本地化字符串。
        /// </summary>
        public static string MC_Msg_37 {
            get {
                return ResourceManager.GetString("MC_Msg_37", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指令未可用 的本地化字符串。
        /// </summary>
        public static string MC_Msg_38 {
            get {
                return ResourceManager.GetString("MC_Msg_38", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设定值无效 的本地化字符串。
        /// </summary>
        public static string MC_Msg_39 {
            get {
                return ResourceManager.GetString("MC_Msg_39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 协议：TCP
        ///&lt;br&gt;端口号：
        ///&lt;br&gt;IP地址：输入第一个3位IP地址后光标自动跳转到下一段地号输入区域,按正常顺序输入IP地址
        ///&lt;br&gt;端口号预设值：502。
        /// </summary>
        public static string MC_MSG_8 {
            get {
                return ResourceManager.GetString("MC_MSG_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 坐标值转换 的本地化字符串。
        /// </summary>
        public static string MC_MSG_Set_Offset {
            get {
                return ResourceManager.GetString("MC_MSG_Set_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 乘数 的本地化字符串。
        /// </summary>
        public static string MC_Multiply {
            get {
                return ResourceManager.GetString("MC_Multiply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负极限 的本地化字符串。
        /// </summary>
        public static string MC_NagitiveLimitation {
            get {
                return ResourceManager.GetString("MC_NagitiveLimitation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴名称 的本地化字符串。
        /// </summary>
        public static string MC_Name {
            get {
                return ResourceManager.GetString("MC_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 该名称存在非法字符 的本地化字符串。
        /// </summary>
        public static string MC_Name_Invalid {
            get {
                return ResourceManager.GetString("MC_Name_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启用负向 的本地化字符串。
        /// </summary>
        public static string MC_Neg_Enable {
            get {
                return ResourceManager.GetString("MC_Neg_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下一条件结束等待 的本地化字符串。
        /// </summary>
        public static string MC_NEG_Inst {
            get {
                return ResourceManager.GetString("MC_NEG_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负向 的本地化字符串。
        /// </summary>
        public static string MC_Negative {
            get {
                return ResourceManager.GetString("MC_Negative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下一条件结束等待(延时) 的本地化字符串。
        /// </summary>
        public static string MC_NEGD_Inst {
            get {
                return ResourceManager.GetString("MC_NEGD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负限位 的本地化字符串。
        /// </summary>
        public static string MC_NegLimit {
            get {
                return ResourceManager.GetString("MC_NegLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联网设置 的本地化字符串。
        /// </summary>
        public static string MC_Net_Setting {
            get {
                return ResourceManager.GetString("MC_Net_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联网配置 的本地化字符串。
        /// </summary>
        public static string MC_Network {
            get {
                return ResourceManager.GetString("MC_Network", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 网络配置 的本地化字符串。
        /// </summary>
        public static string MC_Network_Config {
            get {
                return ResourceManager.GetString("MC_Network_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联网错误 的本地化字符串。
        /// </summary>
        public static string MC_Network_Error {
            get {
                return ResourceManager.GetString("MC_Network_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联网号 的本地化字符串。
        /// </summary>
        public static string MC_Network_Number {
            get {
                return ResourceManager.GetString("MC_Network_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联网号范围 的本地化字符串。
        /// </summary>
        public static string MC_Network_Number_Range {
            get {
                return ResourceManager.GetString("MC_Network_Number_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开启轮训 的本地化字符串。
        /// </summary>
        public static string MC_Network_Port_Open {
            get {
                return ResourceManager.GetString("MC_Network_Port_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端口打开失败 的本地化字符串。
        /// </summary>
        public static string MC_Network_Port_Open_Failed {
            get {
                return ResourceManager.GetString("MC_Network_Port_Open_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联网范围 的本地化字符串。
        /// </summary>
        public static string MC_Network_Range {
            get {
                return ResourceManager.GetString("MC_Network_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联网错误 的本地化字符串。
        /// </summary>
        public static string MC_Network_Structure_Error {
            get {
                return ResourceManager.GetString("MC_Network_Structure_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建 的本地化字符串。
        /// </summary>
        public static string MC_New {
            get {
                return ResourceManager.GetString("MC_New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建文件夹 的本地化字符串。
        /// </summary>
        public static string MC_New_Folder {
            get {
                return ResourceManager.GetString("MC_New_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建功能块 的本地化字符串。
        /// </summary>
        public static string MC_New_FuncBlock {
            get {
                return ResourceManager.GetString("MC_New_FuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 功能块库 的本地化字符串。
        /// </summary>
        public static string MC_New_Funcblock_Name {
            get {
                return ResourceManager.GetString("MC_New_Funcblock_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 功能名称 的本地化字符串。
        /// </summary>
        public static string MC_New_Function_Name {
            get {
                return ResourceManager.GetString("MC_New_Function_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建梯形图功能 的本地化字符串。
        /// </summary>
        public static string MC_New_Ladder_Func {
            get {
                return ResourceManager.GetString("MC_New_Ladder_Func", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建基元 的本地化字符串。
        /// </summary>
        public static string MC_New_Primitive {
            get {
                return ResourceManager.GetString("MC_New_Primitive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建 的本地化字符串。
        /// </summary>
        public static string MC_New_Proj {
            get {
                return ResourceManager.GetString("MC_New_Proj", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建工程 的本地化字符串。
        /// </summary>
        public static string MC_New_Project {
            get {
                return ResourceManager.GetString("MC_New_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建 ST 功能 的本地化字符串。
        /// </summary>
        public static string MC_New_Routine {
            get {
                return ResourceManager.GetString("MC_New_Routine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工程版本 的本地化字符串。
        /// </summary>
        public static string MC_New_Version {
            get {
                return ResourceManager.GetString("MC_New_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工程设置 的本地化字符串。
        /// </summary>
        public static string MC_NewProjectDialog_BaseSetting {
            get {
                return ResourceManager.GetString("MC_NewProjectDialog_BaseSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工程文件设置 的本地化字符串。
        /// </summary>
        public static string MC_NewProjectDialog_FileSetting {
            get {
                return ResourceManager.GetString("MC_NewProjectDialog_FileSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下一条 的本地化字符串。
        /// </summary>
        public static string MC_Next {
            get {
                return ResourceManager.GetString("MC_Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结束不等待 的本地化字符串。
        /// </summary>
        public static string MC_NEXT_Inst {
            get {
                return ResourceManager.GetString("MC_NEXT_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 否 的本地化字符串。
        /// </summary>
        public static string MC_NO {
            get {
                return ResourceManager.GetString("MC_NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有相关信息 的本地化字符串。
        /// </summary>
        public static string MC_No_Information {
            get {
                return ResourceManager.GetString("MC_No_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无 的本地化字符串。
        /// </summary>
        public static string MC_None {
            get {
                return ResourceManager.GetString("MC_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无错误 的本地化字符串。
        /// </summary>
        public static string MC_NONE_ERROR {
            get {
                return ResourceManager.GetString("MC_NONE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正常 的本地化字符串。
        /// </summary>
        public static string MC_Normal {
            get {
                return ResourceManager.GetString("MC_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载梯形图时不清除尚未下载到运动控制卡的PLC地址数据 的本地化字符串。
        /// </summary>
        public static string MC_Not_Clear_While_Download {
            get {
                return ResourceManager.GetString("MC_Not_Clear_While_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无可执行的指令 的本地化字符串。
        /// </summary>
        public static string MC_Not_Command {
            get {
                return ResourceManager.GetString("MC_Not_Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 尚未给梯形图生成代码 的本地化字符串。
        /// </summary>
        public static string MC_Not_Compiled {
            get {
                return ResourceManager.GetString("MC_Not_Compiled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未启用 的本地化字符串。
        /// </summary>
        public static string MC_Not_Enabled {
            get {
                return ResourceManager.GetString("MC_Not_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回零过程不支持JOG模式 的本地化字符串。
        /// </summary>
        public static string MC_Not_Support_Jog_Mode {
            get {
                return ResourceManager.GetString("MC_Not_Support_Jog_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 驱动器不支持PDO映射 的本地化字符串。
        /// </summary>
        public static string MC_Not_Support_Pdo_Mapping {
            get {
                return ResourceManager.GetString("MC_Not_Support_Pdo_Mapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 代码行号 的本地化字符串。
        /// </summary>
        public static string MC_Number {
            get {
                return ResourceManager.GetString("MC_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编号小于100且忽略R0 X0写入自动覆盖 的本地化字符串。
        /// </summary>
        public static string MC_Number_Lock {
            get {
                return ResourceManager.GetString("MC_Number_Lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 附加轴数 的本地化字符串。
        /// </summary>
        public static string MC_Number_Of_Additions {
            get {
                return ResourceManager.GetString("MC_Number_Of_Additions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插补单元数 的本地化字符串。
        /// </summary>
        public static string MC_Number_Of_Pulse_Segements {
            get {
                return ResourceManager.GetString("MC_Number_Of_Pulse_Segements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 探针数 的本地化字符串。
        /// </summary>
        public static string MC_Number_Of_Retransmission {
            get {
                return ResourceManager.GetString("MC_Number_Of_Retransmission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 对象 的本地化字符串。
        /// </summary>
        public static string MC_Object {
            get {
                return ResourceManager.GetString("MC_Object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 斜体 的本地化字符串。
        /// </summary>
        public static string MC_Oblique {
            get {
                return ResourceManager.GetString("MC_Oblique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 粗斜体 的本地化字符串。
        /// </summary>
        public static string MC_Oblique_Bold {
            get {
                return ResourceManager.GetString("MC_Oblique_Bold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 OCoce 参数个数不等于 16 的本地化字符串。
        /// </summary>
        public static string MC_OCode_Inconsistent {
            get {
                return ResourceManager.GetString("MC_OCode_Inconsistent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 O码指针{0}指向非法地址 的本地化字符串。
        /// </summary>
        public static string MC_OCode_Invalid {
            get {
                return ResourceManager.GetString("MC_OCode_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 O码指针{0}重复 的本地化字符串。
        /// </summary>
        public static string MC_OCode_Repeat {
            get {
                return ResourceManager.GetString("MC_OCode_Repeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 偏移量 的本地化字符串。
        /// </summary>
        public static string MC_Offset {
            get {
                return ResourceManager.GetString("MC_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择一个坐标偏移值 的本地化字符串。
        /// </summary>
        public static string MC_Offset_Element_Select {
            get {
                return ResourceManager.GetString("MC_Offset_Element_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前值 的本地化字符串。
        /// </summary>
        public static string MC_ON_OFF_CurrentValue {
            get {
                return ResourceManager.GetString("MC_ON_OFF_CurrentValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开关数值 的本地化字符串。
        /// </summary>
        public static string MC_On_Off_Value {
            get {
                return ResourceManager.GetString("MC_On_Off_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在线调试 的本地化字符串。
        /// </summary>
        public static string MC_Online_Debug {
            get {
                return ResourceManager.GetString("MC_Online_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 仅控制模块不联网 的本地化字符串。
        /// </summary>
        public static string MC_OnlyControl {
            get {
                return ResourceManager.GetString("MC_OnlyControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开 的本地化字符串。
        /// </summary>
        public static string MC_Open {
            get {
                return ResourceManager.GetString("MC_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开错误 的本地化字符串。
        /// </summary>
        public static string MC_Open_Error {
            get {
                return ResourceManager.GetString("MC_Open_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开已有文件 的本地化字符串。
        /// </summary>
        public static string MC_Open_Folder_File {
            get {
                return ResourceManager.GetString("MC_Open_Folder_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开 GCode 脚本工程 的本地化字符串。
        /// </summary>
        public static string MC_Open_GCode_File {
            get {
                return ResourceManager.GetString("MC_Open_GCode_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开已有工程文件 的本地化字符串。
        /// </summary>
        public static string MC_Open_Proj {
            get {
                return ResourceManager.GetString("MC_Open_Proj", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开已有工程 的本地化字符串。
        /// </summary>
        public static string MC_Open_Project {
            get {
                return ResourceManager.GetString("MC_Open_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 接受许可内容 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_AcceptClause {
            get {
                return ResourceManager.GetString("MC_OpenNotion_AcceptClause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 许可内容 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_Clause {
            get {
                return ResourceManager.GetString("MC_OpenNotion_Clause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作声明 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_Continue {
            get {
                return ResourceManager.GetString("MC_OpenNotion_Continue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 功能名称重复 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_FuncNameExist {
            get {
                return ResourceManager.GetString("MC_OpenNotion_FuncNameExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 功能名称异常 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_FuncNameInfliction {
            get {
                return ResourceManager.GetString("MC_OpenNotion_FuncNameInfliction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 阅读许可 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_HasClause {
            get {
                return ResourceManager.GetString("MC_OpenNotion_HasClause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 高版本打开 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_LaterVersion {
            get {
                return ResourceManager.GetString("MC_OpenNotion_LaterVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 低版本打开 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_LowerVersion {
            get {
                return ResourceManager.GetString("MC_OpenNotion_LowerVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 详细信息 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_MoreInfo {
            get {
                return ResourceManager.GetString("MC_OpenNotion_MoreInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 高版本打开 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_OpenLaterVersion1 {
            get {
                return ResourceManager.GetString("MC_OpenNotion_OpenLaterVersion1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 低版本打开 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_OpenLowerVersion {
            get {
                return ResourceManager.GetString("MC_OpenNotion_OpenLowerVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工程密码 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_Password {
            get {
                return ResourceManager.GetString("MC_OpenNotion_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 该工程需要密码解锁 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_PasswordAccepted {
            get {
                return ResourceManager.GetString("MC_OpenNotion_PasswordAccepted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 密码不匹配, 请重试 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_PasswordAssert {
            get {
                return ResourceManager.GetString("MC_OpenNotion_PasswordAssert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入工程文件的解锁密码 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_PasswordInput {
            get {
                return ResourceManager.GetString("MC_OpenNotion_PasswordInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查看密码 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_PasswordShow {
            get {
                return ResourceManager.GetString("MC_OpenNotion_PasswordShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除缺失的功能库 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_RemoveLibrary {
            get {
                return ResourceManager.GetString("MC_OpenNotion_RemoveLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建工程相关操作须知 的本地化字符串。
        /// </summary>
        public static string MC_OpenNotion_Title {
            get {
                return ResourceManager.GetString("MC_OpenNotion_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作 的本地化字符串。
        /// </summary>
        public static string MC_Operate {
            get {
                return ResourceManager.GetString("MC_Operate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作失败 的本地化字符串。
        /// </summary>
        public static string MC_Operation_Failed {
            get {
                return ResourceManager.GetString("MC_Operation_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作模式 的本地化字符串。
        /// </summary>
        public static string MC_Operation_Mode {
            get {
                return ResourceManager.GetString("MC_Operation_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 优化顶点数 的本地化字符串。
        /// </summary>
        public static string MC_Optimize_Vertex {
            get {
                return ResourceManager.GetString("MC_Optimize_Vertex", resourceCulture);
            }
        }
    }
}
