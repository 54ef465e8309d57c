namespace Draverio.Common.Properties {
    /// <summary>
    ///   一个强类型的
    ///       用于查找本地化字符串
    ///   资源类。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder 类
    // 通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    public partial class Resources {

        /// <summary>
        ///   查找类似 不可为空行 的本地化字符串。
        /// </summary>
        public static string MC_InstError_EmptyLine {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_EmptyLine", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，缺少指令名，或为无效指令 的本地化字符串。
        /// </summary>
        public static string MC_InstError_InvalidInst {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_InvalidInst", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，指令无法解析 的本地化字符串。
        /// </summary>
        public static string MC_InstError_InvalidTail {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_InvalidTail", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因无效的表达式末段 的本地化字符串。
        /// </summary>
        public static string MC_InstError_LDInvalid {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_LDInvalid", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因待提入堆栈已为空 的本地化字符串。
        /// </summary>
        public static string MC_InstError_MPPEmpty {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_MPPEmpty", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因为以MPS开头的块未闭合 的本地化字符串。
        /// </summary>
        public static string MC_InstError_MPSNotPop {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_MPSNotPop", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因为以MRD开头的块未闭合 的本地化字符串。
        /// </summary>
        public static string MC_InstError_MRDNotPop {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_MRDNotPop", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因待读入ORB终止符前必须为ORB开始符 的本地化字符串。
        /// </summary>
        public static string MC_InstError_ORB {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_ORB", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因为缺少待与ORB比较的右操作数 的本地化字符串。
        /// </summary>
        public static string MC_InstError_ORBRight {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_ORBRight", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因为缺少待与OR比较的右操作数 的本地化字符串。
        /// </summary>
        public static string MC_InstError_ORRight {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_ORRight", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因OUT非条件初始符 的本地化字符串。
        /// </summary>
        public static string MC_InstError_OUTNotCond {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_OUTNotCond", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因为无效的源地址 的本地化字符串。
        /// </summary>
        public static string MC_InstError_POPInvalid {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_POPInvalid", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，必须为NR寄存器、RD寄存器或常数 的本地化字符串。
        /// </summary>
        public static string MC_InstError_POPMustBe {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_POPMustBe", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 [{0}] 指令调用失败，原因为非条件初始符 的本地化字符串。
        /// </summary>
        public static string MC_InstError_PSHCond {
            get {
                return Resources.ResourceManager.GetString("MC_InstError_PSHCond", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指令 的本地化字符串。
        /// </summary>
        public static string MC_Instruction {
            get {
                return Resources.ResourceManager.GetString("MC_Instruction", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 录入指令 的本地化字符串。
        /// </summary>
        public static string MC_Instruction_Input {
            get {
                return Resources.ResourceManager.GetString("MC_Instruction_Input", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似  整数溢出。 的本地化字符串。
        /// </summary>
        public static string MC_Integer_Exceed {
            get {
                return Resources.ResourceManager.GetString("MC_Integer_Exceed", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 整形数待变换为BCD码 的本地化字符串。
        /// </summary>
        public static string MC_Integer_To_BCD_Code {
            get {
                return Resources.ResourceManager.GetString("MC_Integer_To_BCD_Code", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 积分时间 的本地化字符串。
        /// </summary>
        public static string MC_Integration_Time {
            get {
                return Resources.ResourceManager.GetString("MC_Integration_Time", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中断条件 的本地化字符串。
        /// </summary>
        public static string MC_Interrupt_Condition {
            get {
                return Resources.ResourceManager.GetString("MC_Interrupt_Condition", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 间接地址 的本地化字符串。
        /// </summary>
        public static string MC_Intra_Address {
            get {
                return Resources.ResourceManager.GetString("MC_Intra_Address", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 内外更动冲突 的本地化字符串。
        /// </summary>
        public static string MC_Intra_Cross {
            get {
                return Resources.ResourceManager.GetString("MC_Intra_Cross", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 内部节点为空 的本地化字符串。
        /// </summary>
        public static string MC_Intra_Empty {
            get {
                return Resources.ResourceManager.GetString("MC_Intra_Empty", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 您输入的文本包含无效字符 的本地化字符串。
        /// </summary>
        public static string MC_Invalid_Chars {
            get {
                return Resources.ResourceManager.GetString("MC_Invalid_Chars", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无效的功能块名称 的本地化字符串。
        /// </summary>
        public static string MC_Invalid_Funcblock_Name {
            get {
                return Resources.ResourceManager.GetString("MC_Invalid_Funcblock_Name", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无效输入 的本地化字符串。
        /// </summary>
        public static string MC_Invalid_Input {
            get {
                return Resources.ResourceManager.GetString("MC_Invalid_Input", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无效的变量名 的本地化字符串。
        /// </summary>
        public static string MC_InvalidVariableName {
            get {
                return Resources.ResourceManager.GetString("MC_InvalidVariableName", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IO映射 的本地化字符串。
        /// </summary>
        public static string MC_IO_Mapping {
            get {
                return Resources.ResourceManager.GetString("MC_IO_Mapping", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IO 模块 的本地化字符串。
        /// </summary>
        public static string MC_IO_Module {
            get {
                return Resources.ResourceManager.GetString("MC_IO_Module", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IO 模块列表 的本地化字符串。
        /// </summary>
        public static string MC_IO_Module_List {
            get {
                return Resources.ResourceManager.GetString("MC_IO_Module_List", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IP 地址 的本地化字符串。
        /// </summary>
        public static string MC_IP_Address {
            get {
                return Resources.ResourceManager.GetString("MC_IP_Address", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IP 地址格式不正确 的本地化字符串。
        /// </summary>
        public static string MC_IP_Address_Error {
            get {
                return Resources.ResourceManager.GetString("MC_IP_Address_Error", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IP 地址格式应为 192.168.0.1 的本地化字符串。
        /// </summary>
        public static string MC_IP_Address_Tooltip {
            get {
                return Resources.ResourceManager.GetString("MC_IP_Address_Tooltip", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 非法的 的本地化字符串。
        /// </summary>
        public static string MC_is_illegal {
            get {
                return Resources.ResourceManager.GetString("MC_is_illegal", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结果 的本地化字符串。
        /// </summary>
        public static string MC_Is_True {
            get {
                return Resources.ResourceManager.GetString("MC_Is_True", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 是否看门狗使能 的本地化字符串。
        /// </summary>
        public static string MC_IsEnable_Watchdog {
            get {
                return Resources.ResourceManager.GetString("MC_IsEnable_Watchdog", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 项目重命名 的本地化字符串。
        /// </summary>
        public static string MC_Item_Rename {
            get {
                return Resources.ResourceManager.GetString("MC_Item_Rename", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跳转指令 的本地化字符串。
        /// </summary>
        public static string MC_JMP_Inst {
            get {
                return Resources.ResourceManager.GetString("MC_JMP_Inst", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指定指针坐标系 的本地化字符串。
        /// </summary>
        public static string MC_Jog {
            get {
                return Resources.ResourceManager.GetString("MC_Jog", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 微动指令 的本地化字符串。
        /// </summary>
        public static string MC_JOG_Inst {
            get {
                return Resources.ResourceManager.GetString("MC_JOG_Inst", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 微动速度 的本地化字符串。
        /// </summary>
        public static string MC_Jog_Speed {
            get {
                return Resources.ResourceManager.GetString("MC_Jog_Speed", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 微动目标 的本地化字符串。
        /// </summary>
        public static string MC_Jog_Target {
            get {
                return Resources.ResourceManager.GetString("MC_Jog_Target", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节 的本地化字符串。
        /// </summary>
        public static string MC_Joint {
            get {
                return Resources.ResourceManager.GetString("MC_Joint", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节0 配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_0_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_0_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节1配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_1_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_1_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节2 配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_2_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_2_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节3 配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_3_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_3_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节4 配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_4_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_4_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节5 配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_5_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_5_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节 6 配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_6_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_6_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节 7 配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_7_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_7_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节 8 配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_8_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_8_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节角越限 的本地化字符串。
        /// </summary>
        public static string MC_Joint_Angle_Error {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_Angle_Error", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节坐标系 的本地化字符串。
        /// </summary>
        public static string MC_Joint_Coordinate {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_Coordinate", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节位移越限 的本地化字符串。
        /// </summary>
        public static string MC_Joint_Displacement_Error {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_Displacement_Error", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节限制 的本地化字符串。
        /// </summary>
        public static string MC_Joint_Limit {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_Limit", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节配置 的本地化字符串。
        /// </summary>
        public static string MC_Joint_Setting {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_Setting", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节速度超限 的本地化字符串。
        /// </summary>
        public static string MC_Joint_Speed_Exceed {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_Speed_Exceed", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关节类型 的本地化字符串。
        /// </summary>
        public static string MC_Joint_Type {
            get {
                return Resources.ResourceManager.GetString("MC_Joint_Type", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跳转指令 的本地化字符串。
        /// </summary>
        public static string MC_Jump {
            get {
                return Resources.ResourceManager.GetString("MC_Jump", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跳转标号 的本地化字符串。
        /// </summary>
        public static string MC_Jump_Mark {
            get {
                return Resources.ResourceManager.GetString("MC_Jump_Mark", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 详细内容 的本地化字符串。
        /// </summary>
        public static string MC_Keep_Details {
            get {
                return Resources.ResourceManager.GetString("MC_Keep_Details", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保持并继续操作 的本地化字符串。
        /// </summary>
        public static string MC_Keep_Sort_Message {
            get {
                return Resources.ResourceManager.GetString("MC_Keep_Sort_Message", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 按键组合 的本地化字符串。
        /// </summary>
        public static string MC_Key_Combination {
            get {
                return Resources.ResourceManager.GetString("MC_Key_Combination", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前按键 的本地化字符串。
        /// </summary>
        public static string MC_Key_Pressed {
            get {
                return Resources.ResourceManager.GetString("MC_Key_Pressed", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 顶点参数 的本地化字符串。
        /// </summary>
        public static string MC_Knot_Params {
            get {
                return Resources.ResourceManager.GetString("MC_Knot_Params", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标签 的本地化字符串。
        /// </summary>
        public static string MC_Lable {
            get {
                return Resources.ResourceManager.GetString("MC_Lable", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图 的本地化字符串。
        /// </summary>
        public static string MC_Ladder {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯积木 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Building_Block {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Building_Block", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图正在处于被更动状态 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Changed {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Changed", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图自检 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Check {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Check", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图正在监控，无法构建 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Construct_Forbid {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Construct_Forbid", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图修正 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Correct {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Correct", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图错误 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Error {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Error", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图为锁定状态 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Locked {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Locked", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图监视 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Monitor {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Monitor", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编辑网络 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Network {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Network", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图编辑 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Program {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Program", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图保护 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Protection {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Protection", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前编辑梯形图 的本地化字符串。
        /// </summary>
        public static string MC_Ladder_Title {
            get {
                return Resources.ResourceManager.GetString("MC_Ladder_Title", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图 的本地化字符串。
        /// </summary>
        public static string MC_LadderDiagram {
            get {
                return Resources.ResourceManager.GetString("MC_LadderDiagram", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图自检 的本地化字符串。
        /// </summary>
        public static string MC_LadderDiagram_check {
            get {
                return Resources.ResourceManager.GetString("MC_LadderDiagram_check", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编辑梯形图注释 的本地化字符串。
        /// </summary>
        public static string MC_LadderDiagram_Edit_Program_Comment {
            get {
                return Resources.ResourceManager.GetString("MC_LadderDiagram_Edit_Program_Comment", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 译码注释： 的本地化字符串。
        /// </summary>
        public static string MC_LadderDiagram_Program_Comment {
            get {
                return Resources.ResourceManager.GetString("MC_LadderDiagram_Program_Comment", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加断点 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_AddBreakpoint {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_AddBreakpoint", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编辑网络注释 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Edit_Network_Comment {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Edit_Network_Comment", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯元操作 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_Actions {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_Actions", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复制梯元 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_Copy {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_Copy", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 剪切梯元 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_Cut {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_Cut", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除梯元 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_Delete {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_Delete", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 向下连接线 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_LineDown {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_LineDown", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 向左连接线 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_LineLeft {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_LineLeft", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 向右连接线 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_LineRight {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_LineRight", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 向上连接线 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_LineUp {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_LineUp", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 粘贴梯元 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_Paste {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_Paste", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下推梯元 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_PushDown {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_PushDown", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 左推梯元 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_PushLeft {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_PushLeft", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 右推梯元 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_PushRight {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_PushRight", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上推梯元 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Element_PushUp {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Element_PushUp", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 之后插入 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Insert_After {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Insert_After", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 之前插入 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Insert_before {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Insert_before", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 末尾插入 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Insert_End {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Insert_End", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 作为跳转目标 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_JumpToThis {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_JumpToThis", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复制网络 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Network_Copy {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Network_Copy", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 剪切网络 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Network_Cut {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Network_Cut", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除网络 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Network_Delete {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Network_Delete", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插入网络 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Network_Insert {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Network_Insert", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 合并网络 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Network_Merge {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Network_Merge", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 粘贴网络 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Network_Paste {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Network_Paste", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 拆分网络 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Network_Split {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Network_Split", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除断点 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_RemoveBreakpoint {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_RemoveBreakpoint", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置断点 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_SettingBreakpoint {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_SettingBreakpoint", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 屏蔽网络 的本地化字符串。
        /// </summary>
        public static string MC_LadderNetwork_Shield_Network {
            get {
                return Resources.ResourceManager.GetString("MC_LadderNetwork_Shield_Network", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图中元件位置错误，无法匹配 的本地化字符串。
        /// </summary>
        public static string MC_LadderUnit_LocationError {
            get {
                return Resources.ResourceManager.GetString("MC_LadderUnit_LocationError", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 梯形图 的本地化字符串。
        /// </summary>
        public static string MC_LaddreDiagram {
            get {
                return Resources.ResourceManager.GetString("MC_LaddreDiagram", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 语言区域设置... 的本地化字符串。
        /// </summary>
        public static string MC_Language_Locale_Setting {
            get {
                return Resources.ResourceManager.GetString("MC_Language_Locale_Setting", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 语言设置 的本地化字符串。
        /// </summary>
        public static string MC_Language_Setting {
            get {
                return Resources.ResourceManager.GetString("MC_Language_Setting", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置程序界面所使用的语言 的本地化字符串。
        /// </summary>
        public static string MC_Language_Setting_Detail {
            get {
                return Resources.ResourceManager.GetString("MC_Language_Setting_Detail", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负脉冲 的本地化字符串。
        /// </summary>
        public static string MC_Latch_Neg {
            get {
                return Resources.ResourceManager.GetString("MC_Latch_Neg", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正脉冲 的本地化字符串。
        /// </summary>
        public static string MC_Latch_Pos {
            get {
                return Resources.ResourceManager.GetString("MC_Latch_Pos", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标签指令 的本地化字符串。
        /// </summary>
        public static string MC_LBL_Inst {
            get {
                return Resources.ResourceManager.GetString("MC_LBL_Inst", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 离开伺服调试 的本地化字符串。
        /// </summary>
        public static string MC_LeaveServoDebug {
            get {
                return Resources.ResourceManager.GetString("MC_LeaveServoDebug", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 左侧侧视图 的本地化字符串。
        /// </summary>
        public static string MC_Left_View {
            get {
                return Resources.ResourceManager.GetString("MC_Left_View", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 左侧侧视图（云端） 的本地化字符串。
        /// </summary>
        public static string MC_Left_View_Ac {
            get {
                return Resources.ResourceManager.GetString("MC_Left_View_Ac", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 长度 的本地化字符串。
        /// </summary>
        public static string MC_Length {
            get {
                return Resources.ResourceManager.GetString("MC_Length", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下使能运行盒。 的本地化字符串。
        /// </summary>
        public static string MC_LetDisable {
            get {
                return Resources.ResourceManager.GetString("MC_LetDisable", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 库功能 的本地化字符串。
        /// </summary>
        public static string MC_Library_Function {
            get {
                return Resources.ResourceManager.GetString("MC_Library_Function", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 抬起 的本地化字符串。
        /// </summary>
        public static string MC_Lifted {
            get {
                return Resources.ResourceManager.GetString("MC_Lifted", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 限位使能 的本地化字符串。
        /// </summary>
        public static string MC_Limit_Enable {
            get {
                return Resources.ResourceManager.GetString("MC_Limit_Enable", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 负限位 的本地化字符串。
        /// </summary>
        public static string MC_Limit_Negative {
            get {
                return Resources.ResourceManager.GetString("MC_Limit_Negative", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正限位 的本地化字符串。
        /// </summary>
        public static string MC_Limit_Positive {
            get {
                return Resources.ResourceManager.GetString("MC_Limit_Positive", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 限位设置 的本地化字符串。
        /// </summary>
        public static string MC_Limit_Setting {
            get {
                return Resources.ResourceManager.GetString("MC_Limit_Setting", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线型 的本地化字符串。
        /// </summary>
        public static string MC_Line {
            get {
                return Resources.ResourceManager.GetString("MC_Line", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最大行数不能超过 65536.行。 的本地化字符串。
        /// </summary>
        public static string MC_Line_Too_Much {
            get {
                return Resources.ResourceManager.GetString("MC_Line_Too_Much", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线性模式 的本地化字符串。
        /// </summary>
        public static string MC_Linear_Mode {
            get {
                return Resources.ResourceManager.GetString("MC_Linear_Mode", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 浮点置位 的本地化字符串。
        /// </summary>
        public static string MC_LINEF_Inst {
            get {
                return Resources.ResourceManager.GetString("MC_LINEF_Inst", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 整数置位 的本地化字符串。
        /// </summary>
        public static string MC_LINEI_Inst {
            get {
                return Resources.ResourceManager.GetString("MC_LINEI_Inst", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 行号 的本地化字符串。
        /// </summary>
        public static string MC_LineNumber {
            get {
                return Resources.ResourceManager.GetString("MC_LineNumber", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相似行数:{0}，相似度:{1:F3} 的本地化字符串。
        /// </summary>
        public static string MC_LineSymmetry {
            get {
                return Resources.ResourceManager.GetString("MC_LineSymmetry", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 传统丢失计数 的本地化字符串。
        /// </summary>
        public static string MC_Link_Lost_Counter {
            get {
                return Resources.ResourceManager.GetString("MC_Link_Lost_Counter", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联机控制器设置 的本地化字符串。
        /// </summary>
        public static string MC_Linkage_Control_Area {
            get {
                return Resources.ResourceManager.GetString("MC_Linkage_Control_Area", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自然逻辑运算 的本地化字符串。
        /// </summary>
        public static string MC_LN_Operation {
            get {
                return Resources.ResourceManager.GetString("MC_LN_Operation", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加载TDisk工程 的本地化字符串。
        /// </summary>
        public static string MC_Load_U_Disk_File {
            get {
                return Resources.ResourceManager.GetString("MC_Load_U_Disk_File", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 本地总线 的本地化字符串。
        /// </summary>
        public static string MC_Local_Bus {
            get {
                return Resources.ResourceManager.GetString("MC_Local_Bus", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 本地总线配置 的本地化字符串。
        /// </summary>
        public static string MC_Local_Bus_Config {
            get {
                return Resources.ResourceManager.GetString("MC_Local_Bus_Config", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 本地总线列表 的本地化字符串。
        /// </summary>
        public static string MC_Local_Bus_List {
            get {
                return Resources.ResourceManager.GetString("MC_Local_Bus_List", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 本地文件 的本地化字符串。
        /// </summary>
        public static string MC_Local_File {
            get {
                return Resources.ResourceManager.GetString("MC_Local_File", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 本地输入 的本地化字符串。
        /// </summary>
        public static string MC_Local_Input {
            get {
                return Resources.ResourceManager.GetString("MC_Local_Input", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 本地 IO 模块 的本地化字符串。
        /// </summary>
        public static string MC_Local_Module {
            get {
                return Resources.ResourceManager.GetString("MC_Local_Module", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 本地输出 的本地化字符串。
        /// </summary>
        public static string MC_Local_Output {
            get {
                return Resources.ResourceManager.GetString("MC_Local_Output", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 局部变量备注 的本地化字符串。
        /// </summary>
        public static string MC_LocalVar_Comment {
            get {
                return Resources.ResourceManager.GetString("MC_LocalVar_Comment", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 局部变量图 的本地化字符串。
        /// </summary>
        public static string MC_LocalVar_Diagram {
            get {
                return Resources.ResourceManager.GetString("MC_LocalVar_Diagram", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 局部变量名 的本地化字符串。
        /// </summary>
        public static string MC_LocalVar_Name {
            get {
                return Resources.ResourceManager.GetString("MC_LocalVar_Name", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 局部变量 的本地化字符串。
        /// </summary>
        public static string MC_LocalVariable {
            get {
                return Resources.ResourceManager.GetString("MC_LocalVariable", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所处位置非法 的本地化字符串。
        /// </summary>
        public static string MC_Location_illegal {
            get {
                return Resources.ResourceManager.GetString("MC_Location_illegal", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 锁定状态 的本地化字符串。
        /// </summary>
        public static string MC_Lock {
            get {
                return Resources.ResourceManager.GetString("MC_Lock", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 记录指令 的本地化字符串。
        /// </summary>
        public static string MC_LOG_Inst {
            get {
                return Resources.ResourceManager.GetString("MC_LOG_Inst", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 逻辑起始地址 的本地化字符串。
        /// </summary>
        public static string MC_Logic_Start_Address {
            get {
                return Resources.ResourceManager.GetString("MC_Logic_Start_Address", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 逻辑起始位 的本地化字符串。
        /// </summary>
        public static string MC_Logic_Start_Bit {
            get {
                return Resources.ResourceManager.GetString("MC_Logic_Start_Bit", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 逻辑停止位 的本地化字符串。
        /// </summary>
        public static string MC_Logic_Stop_Bit {
            get {
                return Resources.ResourceManager.GetString("MC_Logic_Stop_Bit", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 循环不确定数 的本地化字符串。
        /// </summary>
        public static string MC_LoopInfinity {
            get {
                return Resources.ResourceManager.GetString("MC_LoopInfinity", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 丢失 的本地化字符串。
        /// </summary>
        public static string MC_Lost {
            get {
                return Resources.ResourceManager.GetString("MC_Lost", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 LIFE 丢失 IF 语句结尾 的本地化字符串。
        /// </summary>
        public static string MC_Lost_EndIf {
            get {
                return Resources.ResourceManager.GetString("MC_Lost_EndIf", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 末尾被转字符为空 的本地化字符串。
        /// </summary>
        public static string MC_Lost_EndProgram {
            get {
                return Resources.ResourceManager.GetString("MC_Lost_EndProgram", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未找到与 REPEAT 匹配的 UNTIL。 的本地化字符串。
        /// </summary>
        public static string MC_Lost_EndRepeat {
            get {
                return Resources.ResourceManager.GetString("MC_Lost_EndRepeat", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未找到与 WHILE 匹配的 END_WHILE。 的本地化字符串。
        /// </summary>
        public static string MC_Lost_EndWhile {
            get {
                return Resources.ResourceManager.GetString("MC_Lost_EndWhile", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 LIFE 丢失表达式 的本地化字符串。
        /// </summary>
        public static string MC_Lost_Expr {
            get {
                return Resources.ResourceManager.GetString("MC_Lost_Expr", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 帧计数丢失 的本地化字符串。
        /// </summary>
        public static string MC_Lost_Frame_Count {
            get {
                return Resources.ResourceManager.GetString("MC_Lost_Frame_Count", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 LIFE 丢失参数 的本地化字符串。
        /// </summary>
        public static string MC_Lost_Keyword {
            get {
                return Resources.ResourceManager.GetString("MC_Lost_Keyword", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 LIFE 丢失参数 的本地化字符串。
        /// </summary>
        public static string MC_Lost_Param {
            get {
                return Resources.ResourceManager.GetString("MC_Lost_Param", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 低 的本地化字符串。
        /// </summary>
        public static string MC_Low {
            get {
                return Resources.ResourceManager.GetString("MC_Low", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参考下限 的本地化字符串。
        /// </summary>
        public static string MC_Lower_Limit_Of_Reference {
            get {
                return Resources.ResourceManager.GetString("MC_Lower_Limit_Of_Reference", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 放大 的本地化字符串。
        /// </summary>
        public static string MC_Magnification {
            get {
                return Resources.ResourceManager.GetString("MC_Magnification", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主侧视图 的本地化字符串。
        /// </summary>
        public static string MC_Main_View {
            get {
                return Resources.ResourceManager.GetString("MC_Main_View", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主侧视图（云端） 的本地化字符串。
        /// </summary>
        public static string MC_Main_View_Ac {
            get {
                return Resources.ResourceManager.GetString("MC_Main_View_Ac", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主程序 的本地化字符串。
        /// </summary>
        public static string MC_MainRoutine {
            get {
                return Resources.ResourceManager.GetString("MC_MainRoutine", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 备份恢复 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_Backup_Recovery {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_Backup_Recovery", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除一列 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_Column_Delete {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_Column_Delete", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 插入一列 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_Column_Insert {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_Column_Insert", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件转换器 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_File_Converter {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_File_Converter", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 按键监视&lt;W-Run,H-Stop &gt; 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_Monitor_Key {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_Monitor_Key", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_Pulse {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_Pulse", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲监视 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_PulseMonitor {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_PulseMonitor", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 按键模拟&lt;W-Run,H-Stop &gt; 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_Simulation_Key {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_Simulation_Key", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 继续 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_Simulation_Resume {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_Simulation_Resume", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文本模式 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_Text_Mode {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_Text_Mode", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 快照 的本地化字符串。
        /// </summary>
        public static string MC_MainWindow_ValueBrpo {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindow_ValueBrpo", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (监视中) 的本地化字符串。
        /// </summary>
        public static string MC_MainWindowTitle_IsMonitoring {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindowTitle_IsMonitoring", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (模拟中) 的本地化字符串。
        /// </summary>
        public static string MC_MainWindowTitle_IsSimulating {
            get {
                return Resources.ResourceManager.GetString("MC_MainWindowTitle_IsSimulating", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手动 的本地化字符串。
        /// </summary>
        public static string MC_Manual {
            get {
                return Resources.ResourceManager.GetString("MC_Manual", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 人工选择 的本地化字符串。
        /// </summary>
        public static string MC_Manual_Select {
            get {
                return Resources.ResourceManager.GetString("MC_Manual_Select", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手动排序 的本地化字符串。
        /// </summary>
        public static string MC_ManualSort {
            get {
                return Resources.ResourceManager.GetString("MC_ManualSort", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手动排序框架 的本地化字符串。
        /// </summary>
        public static string MC_ManualSort_Detail {
            get {
                return Resources.ResourceManager.GetString("MC_ManualSort_Detail", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射关节 的本地化字符串。
        /// </summary>
        public static string MC_Mapped_Joint {
            get {
                return Resources.ResourceManager.GetString("MC_Mapped_Joint", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射主轴类型 的本地化字符串。
        /// </summary>
        public static string MC_Mapped_Type {
            get {
                return Resources.ResourceManager.GetString("MC_Mapped_Type", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射关节 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_AxisJoint {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_AxisJoint", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射关节类型 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_AxisType {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_AxisType", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 末端类型 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_HandType {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_HandType", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射关节值 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_Joint {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_Joint", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不能有相同映射关节： 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_Message {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_Message", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射端口源地址 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_SourceAddress {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_SourceAddress", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射端口源地址 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_SourceWordBit {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_SourceWordBit", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射主轴类型 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_SpindleType {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_SpindleType", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射系统类型 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_SysType {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_SysType", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 映射端口目标地址 的本地化字符串。
        /// </summary>
        public static string MC_MappedPort_TargetAddress {
            get {
                return Resources.ResourceManager.GetString("MC_MappedPort_TargetAddress", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 已分配映射单元，有冲突 的本地化字符串。
        /// </summary>
        public static string MC_Mapping_Unit_Has_Assigned {
            get {
                return Resources.ResourceManager.GetString("MC_Mapping_Unit_Has_Assigned", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主站链接状态 的本地化字符串。
        /// </summary>
        public static string MC_Master_Link_Status {
            get {
                return Resources.ResourceManager.GetString("MC_Master_Link_Status", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 主站状态 的本地化字符串。
        /// </summary>
        public static string MC_Master_Status {
            get {
                return Resources.ResourceManager.GetString("MC_Master_Status", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最大加速度 的本地化字符串。
        /// </summary>
        public static string MC_Max_Acceleration {
            get {
                return Resources.ResourceManager.GetString("MC_Max_Acceleration", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 速率限制 的本地化字符串。
        /// </summary>
        public static string MC_Max_Feedrate {
            get {
                return Resources.ResourceManager.GetString("MC_Max_Feedrate", Resources.resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最大随机误差 的本地化字符串。
        /// </summary>
        public static string MC_Max_Following_Error {
            get {
                return Resources.ResourceManager.GetString("MC_Max_Following_Error", Resources.resourceCulture);
            }
        }
    }
}
