namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 斜坡补偿出错,无法进行配置，请检查MC_PDI_SM_Change指令是否已被调用 的本地化字符串。
        /// </summary>
        public static string MC_PDI_SM_Change {
            get {
                return ResourceManager.GetString("MC_PDI_SM_Change", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 MC_PDI_SM_Start指令在未执行完成时无法重复执行 的本地化字符串。
        /// </summary>
        public static string MC_PDI_SM_Start {
            get {
                return ResourceManager.GetString("MC_PDI_SM_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PDO分配 的本地化字符串。
        /// </summary>
        public static string MC_Pdo_Assignment {
            get {
                return ResourceManager.GetString("MC_Pdo_Assignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PDO内容 的本地化字符串。
        /// </summary>
        public static string MC_Pdo_Content {
            get {
                return ResourceManager.GetString("MC_Pdo_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PDO可选对象 的本地化字符串。
        /// </summary>
        public static string MC_Pdo_List {
            get {
                return ResourceManager.GetString("MC_Pdo_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 性能设置 的本地化字符串。
        /// </summary>
        public static string MC_PerformanceSetting {
            get {
                return ResourceManager.GetString("MC_PerformanceSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 周长 的本地化字符串。
        /// </summary>
        public static string MC_Perimeter {
            get {
                return ResourceManager.GetString("MC_Perimeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 周期 的本地化字符串。
        /// </summary>
        public static string MC_Period_Setting {
            get {
                return ResourceManager.GetString("MC_Period_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输出偏移地址 的本地化字符串。
        /// </summary>
        public static string MC_Phys_RW_Offset {
            get {
                return ResourceManager.GetString("MC_Phys_RW_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始物理地址 的本地化字符串。
        /// </summary>
        public static string MC_Phys_Start_Address {
            get {
                return ResourceManager.GetString("MC_Phys_Start_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始位 的本地化字符串。
        /// </summary>
        public static string MC_Phys_Start_Bit {
            get {
                return ResourceManager.GetString("MC_Phys_Start_Bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制器死区 的本地化字符串。
        /// </summary>
        public static string MC_PID_Control_Dead_Zone {
            get {
                return ResourceManager.GetString("MC_PID_Control_Dead_Zone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PIDControlInstruction 的本地化字符串。
        /// </summary>
        public static string MC_PID_Inst {
            get {
                return ResourceManager.GetString("MC_PID_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输出 的本地化字符串。
        /// </summary>
        public static string MC_PID_Output {
            get {
                return ResourceManager.GetString("MC_PID_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PV源 的本地化字符串。
        /// </summary>
        public static string MC_PID_ProcessVariable {
            get {
                return ResourceManager.GetString("MC_PID_ProcessVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PID回路 的本地化字符串。
        /// </summary>
        public static string MC_PIDLoop {
            get {
                return ResourceManager.GetString("MC_PIDLoop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PID调整控制 的本地化字符串。
        /// </summary>
        public static string MC_PIDMode_Handle {
            get {
                return ResourceManager.GetString("MC_PIDMode_Handle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 螺距配置 的本地化字符串。
        /// </summary>
        public static string MC_Pitch_Config {
            get {
                return ResourceManager.GetString("MC_Pitch_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 螺距误差补偿 的本地化字符串。
        /// </summary>
        public static string MC_Pitch_Error_Compensation {
            get {
                return ResourceManager.GetString("MC_Pitch_Error_Compensation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 平台 的本地化字符串。
        /// </summary>
        public static string MC_PlatSys {
            get {
                return ResourceManager.GetString("MC_PlatSys", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Intel 的本地化字符串。
        /// </summary>
        public static string MC_PlatSys1 {
            get {
                return ResourceManager.GetString("MC_PlatSys1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Arm 的本地化字符串。
        /// </summary>
        public static string MC_PlatSys2 {
            get {
                return ResourceManager.GetString("MC_PlatSys2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ESP32 的本地化字符串。
        /// </summary>
        public static string MC_PlatSys3 {
            get {
                return ResourceManager.GetString("MC_PlatSys3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 树莓派 的本地化字符串。
        /// </summary>
        public static string MC_PlatSys4 {
            get {
                return ResourceManager.GetString("MC_PlatSys4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Jetson TX2 的本地化字符串。
        /// </summary>
        public static string MC_PlatSys5 {
            get {
                return ResourceManager.GetString("MC_PlatSys5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择平台选择择PLC所能运行的嵌入式操作系统. 的本地化字符串。
        /// </summary>
        public static string MC_PlatSysSelect {
            get {
                return ResourceManager.GetString("MC_PlatSysSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模拟量 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Analog_Quantity {
            get {
                return ResourceManager.GetString("MC_PLC_Analog_Quantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 坐标轴 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Axis {
            get {
                return ResourceManager.GetString("MC_PLC_Axis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯参数 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Communication_Parameters {
            get {
                return ResourceManager.GetString("MC_PLC_Communication_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设备型号 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Device_Model {
            get {
                return ResourceManager.GetString("MC_PLC_Device_Model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 扩展板卡 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Expansion_Module {
            get {
                return ResourceManager.GetString("MC_PLC_Expansion_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 滤波参数 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Filter_Parameters {
            get {
                return ResourceManager.GetString("MC_PLC_Filter_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 固件更新 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Iap_Update {
            get {
                return ResourceManager.GetString("MC_PLC_Iap_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 密码设置 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Password_Setting {
            get {
                return ResourceManager.GetString("MC_PLC_Password_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复位 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Reset {
            get {
                return ResourceManager.GetString("MC_PLC_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 确定复位？
        ///复位后请确保从此机器中下载程序，否则无法保证机器正常运行！！！ 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Reset_Message {
            get {
                return ResourceManager.GetString("MC_PLC_Reset_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 已复位！ 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Reset_Success {
            get {
                return ResourceManager.GetString("MC_PLC_Reset_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复位中... 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Reseting {
            get {
                return ResourceManager.GetString("MC_PLC_Reseting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保持区设置 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Retentive_Zone_Settings {
            get {
                return ResourceManager.GetString("MC_PLC_Retentive_Zone_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设备状态 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Status {
            get {
                return ResourceManager.GetString("MC_PLC_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变更设备状态失败 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Status_Change_Error {
            get {
                return ResourceManager.GetString("MC_PLC_Status_Change_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 RUN 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Status_To_Run {
            get {
                return ResourceManager.GetString("MC_PLC_Status_To_Run", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 STOP 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Status_To_Stop {
            get {
                return ResourceManager.GetString("MC_PLC_Status_To_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 类型 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Type {
            get {
                return ResourceManager.GetString("MC_PLC_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模组类型与硬件类型不符！请检查模组类型。 的本地化字符串。
        /// </summary>
        public static string MC_PLC_Type_Not_Equal {
            get {
                return ResourceManager.GetString("MC_PLC_Type_Not_Equal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择 的本地化字符串。
        /// </summary>
        public static string MC_Please_Select {
            get {
                return ResourceManager.GetString("MC_Please_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择下度数据： 的本地化字符串。
        /// </summary>
        public static string MC_Please_Select_DownData {
            get {
                return ResourceManager.GetString("MC_Please_Select_DownData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择按钮锁定行。 的本地化字符串。
        /// </summary>
        public static string MC_Please_Select_Range {
            get {
                return ResourceManager.GetString("MC_Please_Select_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择要监视的从站。 的本地化字符串。
        /// </summary>
        public static string MC_Please_Select_Slave_To_Monitor {
            get {
                return ResourceManager.GetString("MC_Please_Select_Slave_To_Monitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择上行数据： 的本地化字符串。
        /// </summary>
        public static string MC_Please_Select_UpData {
            get {
                return ResourceManager.GetString("MC_Please_Select_UpData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先选择PDO封装包 的本地化字符串。
        /// </summary>
        public static string MC_PleaseSelectPdoWrapperFirst {
            get {
                return ResourceManager.GetString("MC_PleaseSelectPdoWrapperFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先选择SM通道封装包 的本地化字符串。
        /// </summary>
        public static string MC_PleaseSelectSmWrapperFirst {
            get {
                return ResourceManager.GetString("MC_PleaseSelectSmWrapperFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速时间过长，在这个时间内不可以输出脉冲 的本地化字符串。
        /// </summary>
        public static string MC_PLS_ACCTIME_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_ACCTIME_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 该模块对应的输出口被其他缓冲区占用,无法执行指令！ 的本地化字符串。
        /// </summary>
        public static string MC_PLS_Block_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_PLS_Block_Buffer_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 首平段频率数据异常！ 的本地化字符串。
        /// </summary>
        public static string MC_PLS_FIRST_PART_FREQ_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_FIRST_PART_FREQ_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输出频率过低 不进行输出！！！ 的本地化字符串。
        /// </summary>
        public static string MC_PLS_FREQ_LOW_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_FREQ_LOW_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速比率过大，输出已关闭  的本地化字符串。
        /// </summary>
        public static string MC_PLS_ILLEGAL_ACC_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_ILLEGAL_ACC_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 频率数据异常！ 的本地化字符串。
        /// </summary>
        public static string MC_PLS_LAST_PART_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_LAST_PART_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 缓冲区道数异常！ 的本地化字符串。
        /// </summary>
        public static string MC_PLS_PART_NUM_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_PART_NUM_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PTO表总脉冲数有误 的本地化字符串。
        /// </summary>
        public static string MC_PLS_PART_PLSNUM_ERROR {
            get {
                return ResourceManager.GetString("MC_PLS_PART_PLSNUM_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 当前输出口被其他通道占用,无法执行指令！ 的本地化字符串。
        /// </summary>
        public static string MC_PLS_Table_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_PLS_Table_Buffer_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Output_Pulse_with_Acceleration_and_Deceleration 的本地化字符串。
        /// </summary>
        public static string MC_PLSA_Inst {
            get {
                return ResourceManager.GetString("MC_PLSA_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲缓冲区数量 的本地化字符串。
        /// </summary>
        public static string MC_PLSBlockDialog_Title {
            get {
                return ResourceManager.GetString("MC_PLSBlockDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Pulse_Output_with_Frequency 的本地化字符串。
        /// </summary>
        public static string MC_PLSF_Inst {
            get {
                return ResourceManager.GetString("MC_PLSF_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Switching_Next_Speed_Output 的本地化字符串。
        /// </summary>
        public static string MC_PLSNEXT_Inst {
            get {
                return ResourceManager.GetString("MC_PLSNEXT_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Reading_Pulse_Output_Address_Error 的本地化字符串。
        /// </summary>
        public static string MC_PlsParams_AddrOverLimit {
            get {
                return ResourceManager.GetString("MC_PlsParams_AddrOverLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Reset_Pulse_Output 的本地化字符串。
        /// </summary>
        public static string MC_PLSR_Inst {
            get {
                return ResourceManager.GetString("MC_PLSR_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Read_Pulse_Output 的本地化字符串。
        /// </summary>
        public static string MC_PLSRD_Inst {
            get {
                return ResourceManager.GetString("MC_PLSRD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Pulse_Output_Stop 的本地化字符串。
        /// </summary>
        public static string MC_PLSSTOP_Inst {
            get {
                return ResourceManager.GetString("MC_PLSSTOP_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Pulse_Output 的本地化字符串。
        /// </summary>
        public static string MC_PLSY_Inst {
            get {
                return ResourceManager.GetString("MC_PLSY_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插件丨 的本地化字符串。
        /// </summary>
        public static string MC_Plugin {
            get {
                return ResourceManager.GetString("MC_Plugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插件管理 的本地化字符串。
        /// </summary>
        public static string MC_Plugin_Management {
            get {
                return ResourceManager.GetString("MC_Plugin_Management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插件名称 的本地化字符串。
        /// </summary>
        public static string MC_Plugin_Name {
            get {
                return ResourceManager.GetString("MC_Plugin_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 极轴捕获 的本地化字符串。
        /// </summary>
        public static string MC_Polar_Axis_Capture {
            get {
                return ResourceManager.GetString("MC_Polar_Axis_Capture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 极 的本地化字符串。
        /// </summary>
        public static string MC_Pole {
            get {
                return ResourceManager.GetString("MC_Pole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速时间 的本地化字符串。
        /// </summary>
        public static string MC_POLY_ACTime {
            get {
                return ResourceManager.GetString("MC_POLY_ACTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加弧 的本地化字符串。
        /// </summary>
        public static string MC_POLY_AddArch {
            get {
                return ResourceManager.GetString("MC_POLY_AddArch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 追加线 的本地化字符串。
        /// </summary>
        public static string MC_POLY_AddLine {
            get {
                return ResourceManager.GetString("MC_POLY_AddLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧半径 的本地化字符串。
        /// </summary>
        public static string MC_POLY_ArchRadius {
            get {
                return ResourceManager.GetString("MC_POLY_ArchRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧方式 的本地化字符串。
        /// </summary>
        public static string MC_POLY_ArchType {
            get {
                return ResourceManager.GetString("MC_POLY_ArchType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 绘制圆 的本地化字符串。
        /// </summary>
        public static string MC_POLY_Circle {
            get {
                return ResourceManager.GetString("MC_POLY_Circle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 旋转方向 的本地化字符串。
        /// </summary>
        public static string MC_POLY_ClkDir {
            get {
                return ResourceManager.GetString("MC_POLY_ClkDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 顺圆 的本地化字符串。
        /// </summary>
        public static string MC_POLY_Clockwise {
            get {
                return ResourceManager.GetString("MC_POLY_Clockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减速时间 的本地化字符串。
        /// </summary>
        public static string MC_POLY_DCTime {
            get {
                return ResourceManager.GetString("MC_POLY_DCTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 绘制渐开线 的本地化字符串。
        /// </summary>
        public static string MC_POLY_InfArch {
            get {
                return ResourceManager.GetString("MC_POLY_InfArch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 绘制渐屈线 的本地化字符串。
        /// </summary>
        public static string MC_POLY_InfrArch {
            get {
                return ResourceManager.GetString("MC_POLY_InfrArch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插入弧 的本地化字符串。
        /// </summary>
        public static string MC_POLY_InsertArch {
            get {
                return ResourceManager.GetString("MC_POLY_InsertArch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插入线 的本地化字符串。
        /// </summary>
        public static string MC_POLY_InsertLine {
            get {
                return ResourceManager.GetString("MC_POLY_InsertLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定位方式 的本地化字符串。
        /// </summary>
        public static string MC_POLY_LocMode {
            get {
                return ResourceManager.GetString("MC_POLY_LocMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不参考 的本地化字符串。
        /// </summary>
        public static string MC_POLY_NotRefTo {
            get {
                return ResourceManager.GetString("MC_POLY_NotRefTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 只做控制点 的本地化字符串。
        /// </summary>
        public static string MC_POLY_OnlyControl {
            get {
                return ResourceManager.GetString("MC_POLY_OnlyControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 可选圆弧 的本地化字符串。
        /// </summary>
        public static string MC_POLY_OptArch {
            get {
                return ResourceManager.GetString("MC_POLY_OptArch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 可选曲线 的本地化字符串。
        /// </summary>
        public static string MC_POLY_OptInf {
            get {
                return ResourceManager.GetString("MC_POLY_OptInf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参考地址 的本地化字符串。
        /// </summary>
        public static string MC_POLY_RefAddr {
            get {
                return ResourceManager.GetString("MC_POLY_RefAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参考方式 的本地化字符串。
        /// </summary>
        public static string MC_POLY_RefMode {
            get {
                return ResourceManager.GetString("MC_POLY_RefMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参考于 的本地化字符串。
        /// </summary>
        public static string MC_POLY_RefTo {
            get {
                return ResourceManager.GetString("MC_POLY_RefTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 三点定圆 的本地化字符串。
        /// </summary>
        public static string MC_POLY_ThreePoint {
            get {
                return ResourceManager.GetString("MC_POLY_ThreePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 两点定圆 的本地化字符串。
        /// </summary>
        public static string MC_POLY_TwoPoint {
            get {
                return ResourceManager.GetString("MC_POLY_TwoPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 逆圆 的本地化字符串。
        /// </summary>
        public static string MC_POLY_Unclockwise {
            get {
                return ResourceManager.GetString("MC_POLY_Unclockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 速度 的本地化字符串。
        /// </summary>
        public static string MC_POLY_Velocity {
            get {
                return ResourceManager.GetString("MC_POLY_Velocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧中心X 的本地化字符串。
        /// </summary>
        public static string MC_POLY_XCenter {
            get {
                return ResourceManager.GetString("MC_POLY_XCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X圆心 的本地化字符串。
        /// </summary>
        public static string MC_POLY_XCircle {
            get {
                return ResourceManager.GetString("MC_POLY_XCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结束X 的本地化字符串。
        /// </summary>
        public static string MC_POLY_XEnd {
            get {
                return ResourceManager.GetString("MC_POLY_XEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧中心Y 的本地化字符串。
        /// </summary>
        public static string MC_POLY_YCenter {
            get {
                return ResourceManager.GetString("MC_POLY_YCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y圆心 的本地化字符串。
        /// </summary>
        public static string MC_POLY_YCircle {
            get {
                return ResourceManager.GetString("MC_POLY_YCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结束Y 的本地化字符串。
        /// </summary>
        public static string MC_POLY_YEnd {
            get {
                return ResourceManager.GetString("MC_POLY_YEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 多边形 的本地化字符串。
        /// </summary>
        public static string MC_Polygon {
            get {
                return ResourceManager.GetString("MC_Polygon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PolyLine 的本地化字符串。
        /// </summary>
        public static string MC_PolyLine {
            get {
                return ResourceManager.GetString("MC_PolyLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Polyline_of_Connected_Straightline_arc_Arc_Not_Include_Middle_Point 的本地化字符串。
        /// </summary>
        public static string MC_POLYLINEF_Inst {
            get {
                return ResourceManager.GetString("MC_POLYLINEF_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Polyline_of_Connected_Straightline_arc_Arc_Include_Middle_Point 的本地化字符串。
        /// </summary>
        public static string MC_POLYLINEI_Inst {
            get {
                return ResourceManager.GetString("MC_POLYLINEI_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 特征层设置 的本地化字符串。
        /// </summary>
        public static string MC_PolylineSystemSettingDialog_Title {
            get {
                return ResourceManager.GetString("MC_PolylineSystemSettingDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端口 的本地化字符串。
        /// </summary>
        public static string MC_Port {
            get {
                return ResourceManager.GetString("MC_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端口说明 的本地化字符串。
        /// </summary>
        public static string MC_Port_Description {
            get {
                return ResourceManager.GetString("MC_Port_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端口序号 的本地化字符串。
        /// </summary>
        public static string MC_Port_Number {
            get {
                return ResourceManager.GetString("MC_Port_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端口发生重复，请重新配置端口！ 的本地化字符串。
        /// </summary>
        public static string MC_Port_Number_Error {
            get {
                return ResourceManager.GetString("MC_Port_Number_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端口序号不可与%。 的本地化字符串。
        /// </summary>
        public static string MC_Port_Number_Tooltip {
            get {
                return ResourceManager.GetString("MC_Port_Number_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端口状态 的本地化字符串。
        /// </summary>
        public static string MC_Port_Status {
            get {
                return ResourceManager.GetString("MC_Port_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启用位置单位 的本地化字符串。
        /// </summary>
        public static string MC_Pos_Enable {
            get {
                return ResourceManager.GetString("MC_Pos_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 极轴坐标 的本地化字符串。
        /// </summary>
        public static string MC_Position {
            get {
                return ResourceManager.GetString("MC_Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 位置数据 的本地化字符串。
        /// </summary>
        public static string MC_Position_Data {
            get {
                return ResourceManager.GetString("MC_Position_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正向 的本地化字符串。
        /// </summary>
        public static string MC_Positive {
            get {
                return ResourceManager.GetString("MC_Positive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正向限位 的本地化字符串。
        /// </summary>
        public static string MC_PositiveLimitation {
            get {
                return ResourceManager.GetString("MC_PositiveLimitation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PosLimit 的本地化字符串。
        /// </summary>
        public static string MC_PosLimit {
            get {
                return ResourceManager.GetString("MC_PosLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Axis Pow 的本地化字符串。
        /// </summary>
        public static string MC_POW_Inst {
            get {
                return ResourceManager.GetString("MC_POW_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停电检查时间 的本地化字符串。
        /// </summary>
        public static string MC_Power_Down_Detect_Time {
            get {
                return ResourceManager.GetString("MC_Power_Down_Detect_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        public static string MC_Power_Off {
            get {
                return ResourceManager.GetString("MC_Power_Off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停电保持区设置 的本地化字符串。
        /// </summary>
        public static string MC_Power_off_Retention_Area_Setting {
            get {
                return ResourceManager.GetString("MC_Power_off_Retention_Area_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开启 的本地化字符串。
        /// </summary>
        public static string MC_Power_On {
            get {
                return ResourceManager.GetString("MC_Power_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 断电 的本地化字符串。
        /// </summary>
        public static string MC_Power_Outage {
            get {
                return ResourceManager.GetString("MC_Power_Outage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 偏好设置 的本地化字符串。
        /// </summary>
        public static string MC_Preference {
            get {
                return ResourceManager.GetString("MC_Preference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 预览 的本地化字符串。
        /// </summary>
        public static string MC_Preview {
            get {
                return ResourceManager.GetString("MC_Preview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 预览颜色 的本地化字符串。
        /// </summary>
        public static string MC_Preview_Color {
            get {
                return ResourceManager.GetString("MC_Preview_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 往 的本地化字符串。
        /// </summary>
        public static string MC_Previous {
            get {
                return ResourceManager.GetString("MC_Previous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 图元创建 的本地化字符串。
        /// </summary>
        public static string MC_Primitive_Create {
            get {
                return ResourceManager.GetString("MC_Primitive_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 图元种类 的本地化字符串。
        /// </summary>
        public static string MC_Primitive_Type {
            get {
                return ResourceManager.GetString("MC_Primitive_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 过程数据 的本地化字符串。
        /// </summary>
        public static string MC_Process_Data {
            get {
                return ResourceManager.GetString("MC_Process_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加工原点 的本地化字符串。
        /// </summary>
        public static string MC_Process_Origin {
            get {
                return ResourceManager.GetString("MC_Process_Origin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 进程参数 的本地化字符串。
        /// </summary>
        public static string MC_Process_Parameters {
            get {
                return ResourceManager.GetString("MC_Process_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 产品 的本地化字符串。
        /// </summary>
        public static string MC_Product {
            get {
                return ResourceManager.GetString("MC_Product", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 产品代码 的本地化字符串。
        /// </summary>
        public static string MC_Product_Code {
            get {
                return ResourceManager.GetString("MC_Product_Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序 的本地化字符串。
        /// </summary>
        public static string MC_Program {
            get {
                return ResourceManager.GetString("MC_Program", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检查程序中地址合法安全性 的本地化字符串。
        /// </summary>
        public static string MC_Program_Correct {
            get {
                return ResourceManager.GetString("MC_Program_Correct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请下载程序文件！%。 的本地化字符串。
        /// </summary>
        public static string MC_Program_Empty {
            get {
                return ResourceManager.GetString("MC_Program_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序无密码保护 的本地化字符串。
        /// </summary>
        public static string MC_Program_Password_Protected {
            get {
                return ResourceManager.GetString("MC_Program_Password_Protected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序中声明子程序的位置与调用位置不在同一项目，无法调用！ 的本地化字符串。
        /// </summary>
        public static string MC_ProgramDeclaredLocationError {
            get {
                return ResourceManager.GetString("MC_ProgramDeclaredLocationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 扫描方式 的本地化字符串。
        /// </summary>
        public static string MC_ProgramScanMode {
            get {
                return ResourceManager.GetString("MC_ProgramScanMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 固定扫描 的本地化字符串。
        /// </summary>
        public static string MC_ProgramScanMode_Fixed {
            get {
                return ResourceManager.GetString("MC_ProgramScanMode_Fixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自由扫描 的本地化字符串。
        /// </summary>
        public static string MC_ProgramScanMode_Free {
            get {
                return ResourceManager.GetString("MC_ProgramScanMode_Free", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 扫描周期 的本地化字符串。
        /// </summary>
        public static string MC_ProgramScanPeriod {
            get {
                return ResourceManager.GetString("MC_ProgramScanPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目丨 的本地化字符串。
        /// </summary>
        public static string MC_Project {
            get {
                return ResourceManager.GetString("MC_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置已应用 的本地化字符串。
        /// </summary>
        public static string MC_Project_Applied {
            get {
                return ResourceManager.GetString("MC_Project_Applied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目文件已损坏! 的本地化字符串。
        /// </summary>
        public static string MC_Project_Broken {
            get {
                return ResourceManager.GetString("MC_Project_Broken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置发生错误! 的本地化字符串。
        /// </summary>
        public static string MC_Project_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_Project_Buffer_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目已修改 的本地化字符串。
        /// </summary>
        public static string MC_Project_Changed {
            get {
                return ResourceManager.GetString("MC_Project_Changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目配置已改变丨 的本地化字符串。
        /// </summary>
        public static string MC_Project_Config_Changed {
            get {
                return ResourceManager.GetString("MC_Project_Config_Changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载 的本地化字符串。
        /// </summary>
        public static string MC_Project_Download {
            get {
                return ResourceManager.GetString("MC_Project_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目浏览器 的本地化字符串。
        /// </summary>
        public static string MC_Project_Explorer {
            get {
                return ResourceManager.GetString("MC_Project_Explorer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目文件 的本地化字符串。
        /// </summary>
        public static string MC_Project_File {
            get {
                return ResourceManager.GetString("MC_Project_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最近使用的项目列表为空 的本地化字符串。
        /// </summary>
        public static string MC_Project_List_Empty {
            get {
                return ResourceManager.GetString("MC_Project_List_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开项目 的本地化字符串。
        /// </summary>
        public static string MC_Project_Load {
            get {
                return ResourceManager.GetString("MC_Project_Load", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开项目失败 的本地化字符串。
        /// </summary>
        public static string MC_Project_Load_Failed {
            get {
                return ResourceManager.GetString("MC_Project_Load_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开项目成功 的本地化字符串。
        /// </summary>
        public static string MC_Project_Load_Success {
            get {
                return ResourceManager.GetString("MC_Project_Load_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目名称 的本地化字符串。
        /// </summary>
        public static string MC_Project_Name {
            get {
                return ResourceManager.GetString("MC_Project_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 项目正在配置 的本地化字符串。
        /// </summary>
        public static string MC_Project_Preparing {
            get {
                return ResourceManager.GetString("MC_Project_Preparing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目已保存 的本地化字符串。
        /// </summary>
        public static string MC_Project_Saved {
            get {
                return ResourceManager.GetString("MC_Project_Saved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目设置 的本地化字符串。
        /// </summary>
        public static string MC_Project_Setting {
            get {
                return ResourceManager.GetString("MC_Project_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目未保存 的本地化字符串。
        /// </summary>
        public static string MC_Project_UnSaved {
            get {
                return ResourceManager.GetString("MC_Project_UnSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上传 的本地化字符串。
        /// </summary>
        public static string MC_Project_Upload {
            get {
                return ResourceManager.GetString("MC_Project_Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 属性 的本地化字符串。
        /// </summary>
        public static string MC_Property_Proj {
            get {
                return ResourceManager.GetString("MC_Property_Proj", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 比例增益 的本地化字符串。
        /// </summary>
        public static string MC_Proportional_Gain {
            get {
                return ResourceManager.GetString("MC_Proportional_Gain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 协议 的本地化字符串。
        /// </summary>
        public static string MC_Protocol {
            get {
                return ResourceManager.GetString("MC_Protocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Pulse_Table_Output 的本地化字符串。
        /// </summary>
        public static string MC_PTO_Inst {
            get {
                return ResourceManager.GetString("MC_PTO_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件夹 的本地化字符串。
        /// </summary>
        public static string MC_PTV_Folder {
            get {
                return ResourceManager.GetString("MC_PTV_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建文件夹 的本地化字符串。
        /// </summary>
        public static string MC_PTV_New_Folder {
            get {
                return ResourceManager.GetString("MC_PTV_New_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建功能块 的本地化字符串。
        /// </summary>
        public static string MC_PTV_New_Funcblock {
            get {
                return ResourceManager.GetString("MC_PTV_New_Funcblock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建Modbus表 的本地化字符串。
        /// </summary>
        public static string MC_PTV_New_Modbus_Table {
            get {
                return ResourceManager.GetString("MC_PTV_New_Modbus_Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建网络 的本地化字符串。
        /// </summary>
        public static string MC_PTV_New_Network {
            get {
                return ResourceManager.GetString("MC_PTV_New_Network", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建子例程 的本地化字符串。
        /// </summary>
        public static string MC_PTV_New_SubRoutine {
            get {
                return ResourceManager.GetString("MC_PTV_New_SubRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无功能 的本地化字符串。
        /// </summary>
        public static string MC_PTV_No_Function {
            get {
                return ResourceManager.GetString("MC_PTV_No_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重命名 的本地化字符串。
        /// </summary>
        public static string MC_PTV_Rename {
            get {
                return ResourceManager.GetString("MC_PTV_Rename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 表 的本地化字符串。
        /// </summary>
        public static string MC_PTV_Table {
            get {
                return ResourceManager.GetString("MC_PTV_Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 发布者 的本地化字符串。
        /// </summary>
        public static string MC_Publisher {
            get {
                return ResourceManager.GetString("MC_Publisher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲占空比 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_Alternation {
            get {
                return ResourceManager.GetString("MC_Pulse_Alternation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当量 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_Equivalent {
            get {
                return ResourceManager.GetString("MC_Pulse_Equivalent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出频率 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_Frequency {
            get {
                return ResourceManager.GetString("MC_Pulse_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲采集模式 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_In_Mode {
            get {
                return ResourceManager.GetString("MC_Pulse_In_Mode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 脉冲输出模式 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_Out_Mode {
            get {
                return ResourceManager.GetString("MC_Pulse_Out_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲参数 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_Params_Setting {
            get {
                return ResourceManager.GetString("MC_Pulse_Params_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出引脚 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_Platform {
            get {
                return ResourceManager.GetString("MC_Pulse_Platform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 此功能用于自动调整脉冲的引脚对应（如果当前引脚冲突时） 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_Platform_Message {
            get {
                return ResourceManager.GetString("MC_Pulse_Platform_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲耗时 的本地化字符串。
        /// </summary>
        public static string MC_Pulse_Time {
            get {
                return ResourceManager.GetString("MC_Pulse_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_Arguments {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_Arguments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动刷新参数 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_AutoUpdateArguments {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_AutoUpdateArguments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清空数据 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_ClearData {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_ClearData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 时间轴绘制频率 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_Frequency {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 仅监视脉冲输出 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_OnlyMonitorPulse {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_OnlyMonitorPulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲时序图 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_PulseDiagram {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_PulseDiagram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲选择 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_PulseSelection {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_PulseSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲监视 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_Time {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更新参数 的本地化字符串。
        /// </summary>
        public static string MC_PulseMonitor_UpdateArguments {
            get {
                return ResourceManager.GetString("MC_PulseMonitor_UpdateArguments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出 的本地化字符串。
        /// </summary>
        public static string MC_PulseOutput {
            get {
                return ResourceManager.GetString("MC_PulseOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲权重 的本地化字符串。
        /// </summary>
        public static string MC_PulseWeight {
            get {
                return ResourceManager.GetString("MC_PulseWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X Y Test2 的本地化字符串。
        /// </summary>
        public static string MC_PWM_Inst {
            get {
                return ResourceManager.GetString("MC_PWM_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 快速添加 的本地化字符串。
        /// </summary>
        public static string MC_Quick_Add {
            get {
                return ResourceManager.GetString("MC_Quick_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 快速添加元素 的本地化字符串。
        /// </summary>
        public static string MC_Quick_Add_Element {
            get {
                return ResourceManager.GetString("MC_Quick_Add_Element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 半径 的本地化字符串。
        /// </summary>
        public static string MC_Radius {
            get {
                return ResourceManager.GetString("MC_Radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X半径 的本地化字符串。
        /// </summary>
        public static string MC_RadiusX {
            get {
                return ResourceManager.GetString("MC_RadiusX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y半径 的本地化字符串。
        /// </summary>
        public static string MC_RadiusY {
            get {
                return ResourceManager.GetString("MC_RadiusY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据范围有误 的本地化字符串。
        /// </summary>
        public static string MC_Range_Error {
            get {
                return ResourceManager.GetString("MC_Range_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先将上限框数据填写至上限框，然后再进行写入！ 的本地化字符串。
        /// </summary>
        public static string MC_RangeTextBox_ToLowRange {
            get {
                return ResourceManager.GetString("MC_RangeTextBox_ToLowRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先将下限框数据填写至下限框，然后再进行写入！ 的本地化字符串。
        /// </summary>
        public static string MC_RangeTextBox_ToTopRange {
            get {
                return ResourceManager.GetString("MC_RangeTextBox_ToTopRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 序号 的本地化字符串。
        /// </summary>
        public static string MC_Rank {
            get {
                return ResourceManager.GetString("MC_Rank", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 速度倍率 的本地化字符串。
        /// </summary>
        public static string MC_Rapid_Override {
            get {
                return ResourceManager.GetString("MC_Rapid_Override", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原始数据 的本地化字符串。
        /// </summary>
        public static string MC_Raw_Data {
            get {
                return ResourceManager.GetString("MC_Raw_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 读 的本地化字符串。
        /// </summary>
        public static string MC_Read {
            get {
                return ResourceManager.GetString("MC_Read", resourceCulture);
            }
        }
    }
}
