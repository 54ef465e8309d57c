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
        ///   查找类似 操作名称 的本地化字符串。
        /// </summary>
        public static string MC_Action_Name {
            get {
                return ResourceManager.GetString("MC_Action_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启用 的本地化字符串。
        /// </summary>
        public static string MC_Activate {
            get {
                return ResourceManager.GetString("MC_Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 软件已运行，请勿再次运行 的本地化字符串。
        /// </summary>
        public static string MC_Activate_Plugin_After_AppStarted {
            get {
                return ResourceManager.GetString("MC_Activate_Plugin_After_AppStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在启用... 的本地化字符串。
        /// </summary>
        public static string MC_Activating {
            get {
                return ResourceManager.GetString("MC_Activating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 软件正在运行，相应功能得到进一步集成 的本地化字符串。
        /// </summary>
        public static string MC_Actived {
            get {
                return ResourceManager.GetString("MC_Actived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 实际坐标 的本地化字符串。
        /// </summary>
        public static string MC_Actual_Coordinate {
            get {
                return ResourceManager.GetString("MC_Actual_Coordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加 的本地化字符串。
        /// </summary>
        public static string MC_Add {
            get {
                return ResourceManager.GetString("MC_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加轴 的本地化字符串。
        /// </summary>
        public static string MC_Add_Axis {
            get {
                return ResourceManager.GetString("MC_Add_Axis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加数据源 的本地化字符串。
        /// </summary>
        public static string MC_Add_DataSource {
            get {
                return ResourceManager.GetString("MC_Add_DataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编辑型添加数据对象源 的本地化字符串。
        /// </summary>
        public static string MC_Add_Edit_Source {
            get {
                return ResourceManager.GetString("MC_Add_Edit_Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建元素 的本地化字符串。
        /// </summary>
        public static string MC_Add_Element {
            get {
                return ResourceManager.GetString("MC_Add_Element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加终止方框 的本地化字符串。
        /// </summary>
        public static string MC_Add_End {
            get {
                return ResourceManager.GetString("MC_Add_End", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加拟合点 的本地化字符串。
        /// </summary>
        public static string MC_Add_FitPoint {
            get {
                return ResourceManager.GetString("MC_Add_FitPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建功能块 的本地化字符串。
        /// </summary>
        public static string MC_Add_FuncBlock {
            get {
                return ResourceManager.GetString("MC_Add_FuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加Modbus数据表 的本地化字符串。
        /// </summary>
        public static string MC_Add_Modbus_Table {
            get {
                return ResourceManager.GetString("MC_Add_Modbus_Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在左侧双击要添加的模块。 的本地化字符串。
        /// </summary>
        public static string MC_Add_Module_Double_Click {
            get {
                return ResourceManager.GetString("MC_Add_Module_Double_Click", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在此后添加模块请删除现有最后一个模块。 的本地化字符串。
        /// </summary>
        public static string MC_Add_Operation_Forbidden {
            get {
                return ResourceManager.GetString("MC_Add_Operation_Forbidden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加PDO进入 的本地化字符串。
        /// </summary>
        public static string MC_Add_Pdo_Entry {
            get {
                return ResourceManager.GetString("MC_Add_Pdo_Entry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 增加行 的本地化字符串。
        /// </summary>
        public static string MC_Add_Row {
            get {
                return ResourceManager.GetString("MC_Add_Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加从站设备 的本地化字符串。
        /// </summary>
        public static string MC_Add_Slave_Device {
            get {
                return ResourceManager.GetString("MC_Add_Slave_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在左侧双击要添加的从站设备点。 的本地化字符串。
        /// </summary>
        public static string MC_Add_Slave_Double_Click {
            get {
                return ResourceManager.GetString("MC_Add_Slave_Double_Click", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加起始方框 的本地化字符串。
        /// </summary>
        public static string MC_Add_Start {
            get {
                return ResourceManager.GetString("MC_Add_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建子程序 的本地化字符串。
        /// </summary>
        public static string MC_Add_SubRoutine {
            get {
                return ResourceManager.GetString("MC_Add_SubRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加关节点 的本地化字符串。
        /// </summary>
        public static string MC_Add_Vertex {
            get {
                return ResourceManager.GetString("MC_Add_Vertex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加法 的本地化字符串。
        /// </summary>
        public static string MC_Addition {
            get {
                return ResourceManager.GetString("MC_Addition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 增加子程序 的本地化字符串。
        /// </summary>
        public static string MC_AddNewSubRoutine {
            get {
                return ResourceManager.GetString("MC_AddNewSubRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 增加或修改启动指令 的本地化字符串。
        /// </summary>
        public static string MC_AddOrEditStartupEntry {
            get {
                return ResourceManager.GetString("MC_AddOrEditStartupEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址 的本地化字符串。
        /// </summary>
        public static string MC_Address {
            get {
                return ResourceManager.GetString("MC_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 地址交叉 的本地化字符串。
        /// </summary>
        public static string MC_Address_Cross {
            get {
                return ResourceManager.GetString("MC_Address_Cross", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 高级设置 的本地化字符串。
        /// </summary>
        public static string MC_Advanced_Setting {
            get {
                return ResourceManager.GetString("MC_Advanced_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 AL控制 的本地化字符串。
        /// </summary>
        public static string MC_AL_Control {
            get {
                return ResourceManager.GetString("MC_AL_Control", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 AL中断事件屏蔽 的本地化字符串。
        /// </summary>
        public static string MC_AL_Interrupt_Event_Mask {
            get {
                return ResourceManager.GetString("MC_AL_Interrupt_Event_Mask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 AL中断事件请求 的本地化字符串。
        /// </summary>
        public static string MC_AL_Interrupt_Event_Request {
            get {
                return ResourceManager.GetString("MC_AL_Interrupt_Event_Request", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似  状态 的本地化字符串。
        /// </summary>
        public static string MC_AL_Status {
            get {
                return ResourceManager.GetString("MC_AL_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 AL状态码 的本地化字符串。
        /// </summary>
        public static string MC_AL_Status_Code {
            get {
                return ResourceManager.GetString("MC_AL_Status_Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 报警信息 的本地化字符串。
        /// </summary>
        public static string MC_Alarm_Message {
            get {
                return ResourceManager.GetString("MC_Alarm_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 报警号 的本地化字符串。
        /// </summary>
        public static string MC_Alarm_Number {
            get {
                return ResourceManager.GetString("MC_Alarm_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有信息 的本地化字符串。
        /// </summary>
        public static string MC_All_Information {
            get {
                return ResourceManager.GetString("MC_All_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有判断 的本地化字符串。
        /// </summary>
        public static string MC_All_Judgments {
            get {
                return ResourceManager.GetString("MC_All_Judgments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有升起 的本地化字符串。
        /// </summary>
        public static string MC_All_Lifted {
            get {
                return ResourceManager.GetString("MC_All_Lifted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有网络 的本地化字符串。
        /// </summary>
        public static string MC_All_Networks {
            get {
                return ResourceManager.GetString("MC_All_Networks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有子程序 的本地化字符串。
        /// </summary>
        public static string MC_All_Routine {
            get {
                return ResourceManager.GetString("MC_All_Routine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 全文 的本地化字符串。
        /// </summary>
        public static string MC_All_Text {
            get {
                return ResourceManager.GetString("MC_All_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有类型 的本地化字符串。
        /// </summary>
        public static string MC_All_Types {
            get {
                return ResourceManager.GetString("MC_All_Types", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 全选 的本地化字符串。
        /// </summary>
        public static string MC_AllEdge {
            get {
                return ResourceManager.GetString("MC_AllEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 交替输出 的本地化字符串。
        /// </summary>
        public static string MC_Alternating_Output {
            get {
                return ResourceManager.GetString("MC_Alternating_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模拟输入 的本地化字符串。
        /// </summary>
        public static string MC_Analog_Input {
            get {
                return ResourceManager.GetString("MC_Analog_Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模拟量模块 的本地化字符串。
        /// </summary>
        public static string MC_Analog_Module {
            get {
                return ResourceManager.GetString("MC_Analog_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模拟输出 的本地化字符串。
        /// </summary>
        public static string MC_Analog_Output {
            get {
                return ResourceManager.GetString("MC_Analog_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 与 的本地化字符串。
        /// </summary>
        public static string MC_And {
            get {
                return ResourceManager.GetString("MC_And", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 角度 的本地化字符串。
        /// </summary>
        public static string MC_Angle {
            get {
                return ResourceManager.GetString("MC_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 包含角度 的本地化字符串。
        /// </summary>
        public static string MC_Angle_Inclusion {
            get {
                return ResourceManager.GetString("MC_Angle_Inclusion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 批注元素 的本地化字符串。
        /// </summary>
        public static string MC_Annotated_Element {
            get {
                return ResourceManager.GetString("MC_Annotated_Element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 批注编辑 的本地化字符串。
        /// </summary>
        public static string MC_Annotation_Edit {
            get {
                return ResourceManager.GetString("MC_Annotation_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 消除锯齿 的本地化字符串。
        /// </summary>
        public static string MC_Anti_Aliased {
            get {
                return ResourceManager.GetString("MC_Anti_Aliased", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 应用 的本地化字符串。
        /// </summary>
        public static string MC_Apply {
            get {
                return ResourceManager.GetString("MC_Apply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧 的本地化字符串。
        /// </summary>
        public static string MC_Arc {
            get {
                return ResourceManager.GetString("MC_Arc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 弧长 的本地化字符串。
        /// </summary>
        public static string MC_Arc_Length {
            get {
                return ResourceManager.GetString("MC_Arc_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指定角度插补 的本地化字符串。
        /// </summary>
        public static string MC_ARCF_Inst {
            get {
                return ResourceManager.GetString("MC_ARCF_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指定坐标插补 的本地化字符串。
        /// </summary>
        public static string MC_ARCI_Inst {
            get {
                return ResourceManager.GetString("MC_ARCI_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 面积 的本地化字符串。
        /// </summary>
        public static string MC_Area {
            get {
                return ResourceManager.GetString("MC_Area", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数 的本地化字符串。
        /// </summary>
        public static string MC_Argument {
            get {
                return ResourceManager.GetString("MC_Argument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数组 的本地化字符串。
        /// </summary>
        public static string MC_Array {
            get {
                return ResourceManager.GetString("MC_Array", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工程载入 的本地化字符串。
        /// </summary>
        public static string MC_ATCH_Inst {
            get {
                return ResourceManager.GetString("MC_ATCH_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 姿态 的本地化字符串。
        /// </summary>
        public static string MC_Attitude_Data {
            get {
                return ResourceManager.GetString("MC_Attitude_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 属性 的本地化字符串。
        /// </summary>
        public static string MC_Attribute {
            get {
                return ResourceManager.GetString("MC_Attribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动 的本地化字符串。
        /// </summary>
        public static string MC_Auto {
            get {
                return ResourceManager.GetString("MC_Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动检查 的本地化字符串。
        /// </summary>
        public static string MC_Auto_Check {
            get {
                return ResourceManager.GetString("MC_Auto_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在自动检查... 的本地化字符串。
        /// </summary>
        public static string MC_Auto_Checking {
            get {
                return ResourceManager.GetString("MC_Auto_Checking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动合并 的本地化字符串。
        /// </summary>
        public static string MC_Auto_Combine {
            get {
                return ResourceManager.GetString("MC_Auto_Combine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动选择 的本地化字符串。
        /// </summary>
        public static string MC_Auto_Select {
            get {
                return ResourceManager.GetString("MC_Auto_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动抓取点 的本地化字符串。
        /// </summary>
        public static string MC_Automatic_Capture_Point {
            get {
                return ResourceManager.GetString("MC_Automatic_Capture_Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动排序 的本地化字符串。
        /// </summary>
        public static string MC_AutoSort {
            get {
                return ResourceManager.GetString("MC_AutoSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动分拣 的本地化字符串。
        /// </summary>
        public static string MC_AutoSort_Detail {
            get {
                return ResourceManager.GetString("MC_AutoSort_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 采样平均次数 的本地化字符串。
        /// </summary>
        public static string MC_Average_Number_Of_Samples {
            get {
                return ResourceManager.GetString("MC_Average_Number_Of_Samples", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴 的本地化字符串。
        /// </summary>
        public static string MC_Axis {
            get {
                return ResourceManager.GetString("MC_Axis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴A组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_A_Config {
            get {
                return ResourceManager.GetString("MC_Axis_A_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴A运动半径 的本地化字符串。
        /// </summary>
        public static string MC_Axis_A_Radius {
            get {
                return ResourceManager.GetString("MC_Axis_A_Radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 驱动器故障 的本地化字符串。
        /// </summary>
        public static string MC_Axis_ALM {
            get {
                return ResourceManager.GetString("MC_Axis_ALM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴B组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_B_Config {
            get {
                return ResourceManager.GetString("MC_Axis_B_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴B运动半径 的本地化字符串。
        /// </summary>
        public static string MC_Axis_B_Radius {
            get {
                return ResourceManager.GetString("MC_Axis_B_Radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴C组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_C_Config {
            get {
                return ResourceManager.GetString("MC_Axis_C_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 专用IO 的本地化字符串。
        /// </summary>
        public static string MC_Axis_Dedicated_IO {
            get {
                return ResourceManager.GetString("MC_Axis_Dedicated_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴号 的本地化字符串。
        /// </summary>
        public static string MC_Axis_ID {
            get {
                return ResourceManager.GetString("MC_Axis_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 模块化设置 的本地化字符串。
        /// </summary>
        public static string MC_Axis_Module {
            get {
                return ResourceManager.GetString("MC_Axis_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴名重复，请修改！ 的本地化字符串。
        /// </summary>
        public static string MC_Axis_Name_Exist {
            get {
                return ResourceManager.GetString("MC_Axis_Name_Exist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原点信号 的本地化字符串。
        /// </summary>
        public static string MC_Axis_ORG {
            get {
                return ResourceManager.GetString("MC_Axis_ORG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 伺服准备好 的本地化字符串。
        /// </summary>
        public static string MC_Axis_RDY {
            get {
                return ResourceManager.GetString("MC_Axis_RDY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 报警清除 的本地化字符串。
        /// </summary>
        public static string MC_Axis_RST {
            get {
                return ResourceManager.GetString("MC_Axis_RST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 到位检测输入 的本地化字符串。
        /// </summary>
        public static string MC_Axis_SEN {
            get {
                return ResourceManager.GetString("MC_Axis_SEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴速度设置 的本地化字符串。
        /// </summary>
        public static string MC_Axis_Speed_Setting {
            get {
                return ResourceManager.GetString("MC_Axis_Speed_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴U组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_U_Config {
            get {
                return ResourceManager.GetString("MC_Axis_U_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴V组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_V_Config {
            get {
                return ResourceManager.GetString("MC_Axis_V_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴W组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_W_Config {
            get {
                return ResourceManager.GetString("MC_Axis_W_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴X组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_X_Config {
            get {
                return ResourceManager.GetString("MC_Axis_X_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴Y组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_Y_Config {
            get {
                return ResourceManager.GetString("MC_Axis_Y_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴Z组态 的本地化字符串。
        /// </summary>
        public static string MC_Axis_Z_Config {
            get {
                return ResourceManager.GetString("MC_Axis_Z_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轴模式 的本地化字符串。
        /// </summary>
        public static string MC_AxisMode {
            get {
                return ResourceManager.GetString("MC_AxisMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 B类通讯设置 的本地化字符串。
        /// </summary>
        public static string MC_B_Communication_Config {
            get {
                return ResourceManager.GetString("MC_B_Communication_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 后视图 的本地化字符串。
        /// </summary>
        public static string MC_Back_View {
            get {
                return ResourceManager.GetString("MC_Back_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似  后视图 的本地化字符串。
        /// </summary>
        public static string MC_Back_View_Ac {
            get {
                return ResourceManager.GetString("MC_Back_View_Ac", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 间隙补偿 的本地化字符串。
        /// </summary>
        public static string MC_Backlash_Compensation {
            get {
                return ResourceManager.GetString("MC_Backlash_Compensation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 后退偏差 的本地化字符串。
        /// </summary>
        public static string MC_Backward_Deviation {
            get {
                return ResourceManager.GetString("MC_Backward_Deviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 向后导航 的本地化字符串。
        /// </summary>
        public static string MC_Backward_Navigate {
            get {
                return ResourceManager.GetString("MC_Backward_Navigate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基准点 的本地化字符串。
        /// </summary>
        public static string MC_Base_Point {
            get {
                return ResourceManager.GetString("MC_Base_Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 基本设置 的本地化字符串。
        /// </summary>
        public static string MC_Basic_Setting {
            get {
                return ResourceManager.GetString("MC_Basic_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 批处理 的本地化字符串。
        /// </summary>
        public static string MC_Batch {
            get {
                return ResourceManager.GetString("MC_Batch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯波特率 的本地化字符串。
        /// </summary>
        public static string MC_Baud_Rate {
            get {
                return ResourceManager.GetString("MC_Baud_Rate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 BCD码 的本地化字符串。
        /// </summary>
        public static string MC_BCD_Code {
            get {
                return ResourceManager.GetString("MC_BCD_Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 BCD码转整数 的本地化字符串。
        /// </summary>
        public static string MC_BCD_Code_To_Integer {
            get {
                return ResourceManager.GetString("MC_BCD_Code_To_Integer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 贝塞尔 的本地化字符串。
        /// </summary>
        public static string MC_Bezier {
            get {
                return ResourceManager.GetString("MC_Bezier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 位 的本地化字符串。
        /// </summary>
        public static string MC_Bit {
            get {
                return ResourceManager.GetString("MC_Bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 位数 的本地化字符串。
        /// </summary>
        public static string MC_BitSize {
            get {
                return ResourceManager.GetString("MC_BitSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 区块传送 的本地化字符串。
        /// </summary>
        public static string MC_BLOCK_Inst {
            get {
                return ResourceManager.GetString("MC_BLOCK_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 粗体 的本地化字符串。
        /// </summary>
        public static string MC_Bold {
            get {
                return ResourceManager.GetString("MC_Bold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分支节点数超出限制。 的本地化字符串。
        /// </summary>
        public static string MC_BranchOver_Error {
            get {
                return ResourceManager.GetString("MC_BranchOver_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正激活 的本地化字符串。
        /// </summary>
        public static string MC_Breakpoint_Active {
            get {
                return ResourceManager.GetString("MC_Breakpoint_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 断点列表 的本地化字符串。
        /// </summary>
        public static string MC_Breakpoint_List {
            get {
                return ResourceManager.GetString("MC_Breakpoint_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 断点设置 的本地化字符串。
        /// </summary>
        public static string MC_BreakPoint_Setting {
            get {
                return ResourceManager.GetString("MC_BreakPoint_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        public static string MC_Breakpoint_Unactive {
            get {
                return ResourceManager.GetString("MC_Breakpoint_Unactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 概述 的本地化字符串。
        /// </summary>
        public static string MC_Brief_Description {
            get {
                return ResourceManager.GetString("MC_Brief_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 浏览 的本地化字符串。
        /// </summary>
        public static string MC_Browse {
            get {
                return ResourceManager.GetString("MC_Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 浏览上传 的本地化字符串。
        /// </summary>
        public static string MC_Browse_Upload {
            get {
                return ResourceManager.GetString("MC_Browse_Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 缓冲区位 的本地化字符串。
        /// </summary>
        public static string MC_Buffer_Bit {
            get {
                return ResourceManager.GetString("MC_Buffer_Bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 字节大小 的本地化字符串。
        /// </summary>
        public static string MC_ByteSize {
            get {
                return ResourceManager.GetString("MC_ByteSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 凹凸强度 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Confuse_Power {
            get {
                return ResourceManager.GetString("MC_CAD_Confuse_Power", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 凹凸范围 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Confuse_Range {
            get {
                return ResourceManager.GetString("MC_CAD_Confuse_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 获得下载包数错误 的本地化字符串。
        /// </summary>
        public static string MC_CAD_DOWNLOAD_PACKNUM_ERROR {
            get {
                return ResourceManager.GetString("MC_CAD_DOWNLOAD_PACKNUM_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 图形填充 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Fill {
            get {
                return ResourceManager.GetString("MC_CAD_Fill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 读取上位机文件错误 的本地化字符串。
        /// </summary>
        public static string MC_CAD_FLASH_ERROR {
            get {
                return ResourceManager.GetString("MC_CAD_FLASH_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 写入FLASH错误 的本地化字符串。
        /// </summary>
        public static string MC_CAD_FLASH_WR_ERROR {
            get {
                return ResourceManager.GetString("MC_CAD_FLASH_WR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 公式曲线 的本地化字符串。
        /// </summary>
        public static string MC_CAD_FormulaCurve {
            get {
                return ResourceManager.GetString("MC_CAD_FormulaCurve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 高度 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Height {
            get {
                return ResourceManager.GetString("MC_CAD_Height", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 智能连接 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Intelegent_Connect {
            get {
                return ResourceManager.GetString("MC_CAD_Intelegent_Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先编辑。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg1 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存在重名NC文件。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg10 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 静止 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg100 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 电动 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg101 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 收紧 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg102 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg102", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在计算加工时间和刀路。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg103 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg103", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在连接服务器。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg104 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg104", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 用户凭证认证失败。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg105 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg105", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 用户验证成功。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg106 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg106", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检查数据时出错。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg107 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg107", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 与服务器连接出错。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg108 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg108", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 连接服务器超时。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg109 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg109", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据及机台正在使用，请稍后操作。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg11 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上传刀路服务器成功。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg110 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg110", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上传刀路服务器失败。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg111 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg111", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前时间不是可员工操作时间。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg112 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg112", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上传刀路时出错。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg113 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg113", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开启产品货品日志失败。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg114 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg114", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开启产品货品日志失败。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg115 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg115", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭产品货品日志失败。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg116 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg116", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭产品货品日志时周期超过最大周期。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg117 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg117", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建产品货品日志失败。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg118 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg118", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建产品货品日志时周期超过最大周期。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg119 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg119", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 系统设置 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg12 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保存编辑产品货品日志失败。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg120 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg120", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保存编辑产品货品日志时周期超过最大周期。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg121 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg121", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 第一步：需下载文件 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg122 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg122", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 （未下载） 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg123 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg123", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先关闭改页面下的刀路窗口。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg124 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg124", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 刀路图片 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg125 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg125", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 仅支持 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg126 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg126", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 格式文件。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg127 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg127", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请选择一个或多个刀具。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg128 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg128", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未发现对应刀路应用到对应刀具的CNC权限，请添加后继续。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg129 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg129", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 至少需要保留一个文件选项，否则不会生成有效的程序代码。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg13 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加工设置复制错误。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg130 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg130", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 您正在申请授权文件。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg131 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg131", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 授权文件生成失败。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg132 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg132", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 为确保最终的刀路正确，计算开始应先检查刀路计算的各个步骤，逐步劳劝计算，常规情况不要单独使用；有特殊需求时，还需要 保证设置的目录下有对应输入文件和设置文件，且权限为可读。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg133 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg133", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 为避免生成的程序输出错乱或软件生成多余内容，输出代码应先检查是否已生成和生成时是否有报警，确保从细节上避免问题，保证质量。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg134 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg134", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似  文件数目过大，不能添加 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg135 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg135", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请先进行连接。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg136 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg136", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不允许采用独立创建进程的方式打开软件修改。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg137 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg137", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 转换后代码文件 : 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg138 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg138", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加载工件CADLine时发生错误： 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg139 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg139", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建大致共减量为1的方案。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg14 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg14", resourceCulture);
            }
        }
        
        /// <summary>
        ///    刀序用群策优化时选百分比优先，上土优化时选层高优先。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg140 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg140", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 刀序选择方式更改为层高优先时，刀序选择结果将在计算开始时重置。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg141 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg141", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 刀序选择方式更改为百分比优先时，刀序选择结果将在计算开始时重置。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg142 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg142", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请升起后再进行此操作； 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg143 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg143", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请降下后再进行此操作； 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg144 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg144", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目前的方案基于百分比优先选择刀序，且没有选择任何刀序，请切换到层高优先或者同时选择刀序后，再运行计算。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg145 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg145", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有选择刀序，请参考所需刀序数后调整刀路计算方式，再进行计算。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg146 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg146", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 仿真操作时请勿修改包含相同代码的文件。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg147 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg147", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计算过程中请避免在刀路窗口中做出移动坐标系或者用UI界面复制刀具加工图层位置的操作。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg148 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg148", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 端点 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg15 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 解析坐标错误。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg16 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 合并码垛时数值设置不为0，码垛到其他空间会被忽略，请先设置为0。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg17 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未发现CNC权限，请添加工件后再尝试，并在添加工件后检查刀路状态中各个步骤的状态。 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg18 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不可用 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg19 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待数据接收，读取中断，系统复位 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg2 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 第3步 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg20 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无权限 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg200 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg200", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 详情 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg201 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg201", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未授权 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg202 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg202", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作成功 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg21 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作失败 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg22 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建备份文件夹失败,请先新建文件夹 \Build\ \Create\Macros\Create\Origin\HP\,,，然后在点击开始 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg23 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 备份文件不存在,备份清扫路径失败. 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg24 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有安装PSE,silhouette等控件,不能进行载入显示保畸边界\层 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg25 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有安装PSE,silhouette等控件,不能进行创建操作! 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg26 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 拷贝文件失败第64位系统需要修改syscalls.fo及alert.fo以及 updateset\create\origin\hp\sawoffset.dat 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg27 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 需插曲文件 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg28 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 缺少运行所需文件 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg29 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg29", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 步骤 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg3 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 第三方程序确认 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg30 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 生成刀路文件 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg31 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg31", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 生成代码失败,原因是刀路文件生成失败,请点击検視窗口退出 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg32 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 代码执行失败 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg33 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg33", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计时 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg34 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg34", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 仿真 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg35 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 第2步 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg36 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg36", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开始 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg37 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg37", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 代码输出路径 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg38 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg38", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查看后台产生的命令 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg39 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 运行路径为： 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg4 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 测试停机代码 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg40 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg40", resourceCulture);
            }
        }
    }
}
