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
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：数据类型应是 FLOAT , 但实际操作数为 {1} 类型。 .
        /// </summary>
        public static string Format_ArgumentFLOAT_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_ArgumentFLOAT_0Arg_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在调用 {0} 时的参数列表声明与实现不一致 .
        /// </summary>
        public static string Format_ArgumentsWhileHSCSCall_0CallName {
            get {
                return ResourceManager.GetString("Format_ArgumentsWhileHSCSCall_0CallName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：数据类型应是 WORD , 但实际操作数为 {1} 类型。 .
        /// </summary>
        public static string Format_ArgumentWORD_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_ArgumentWORD_0Arg_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}天{1}时{2}分{3}秒 .
        /// </summary>
        public static string Format_AtTime_0Day_1Hour_2Minute_3Second {
            get {
                return ResourceManager.GetString("Format_AtTime_0Day_1Hour_2Minute_3Second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}时{1}分{2}秒 .
        /// </summary>
        public static string Format_AtTime_0Hour_1Minute_2Second {
            get {
                return ResourceManager.GetString("Format_AtTime_0Hour_1Minute_2Second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}分{1}秒 .
        /// </summary>
        public static string Format_AtTime_0Minute_1Second {
            get {
                return ResourceManager.GetString("Format_AtTime_0Minute_1Second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}秒 .
        /// </summary>
        public static string Format_AtTime_0Second {
            get {
                return ResourceManager.GetString("Format_AtTime_0Second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”被定义为位变量，其基础变量不能为实数、BCD码和浮点数 .
        /// </summary>
        public static string Format_BitWord_0Base {
            get {
                return ResourceManager.GetString("Format_BitWord_0Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [布尔类型变量“{0}”][地址“{1}”]：数据类型应是FLOAT , 但实际操作数为BOOL类型。 .
        /// </summary>
        public static string Format_BitWordAsBOOL_0Adr_1Com {
            get {
                return ResourceManager.GetString("Format_BitWordAsBOOL_0Adr_1Com", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [浮点数类型变量“{0}”][地址“{1}”]：数据类型应是FLOAT , 但实际操作数为FLOAT类型。 .
        /// </summary>
        public static string Format_BitWordAsFLOAT_0Adr_1Com {
            get {
                return ResourceManager.GetString("Format_BitWordAsFLOAT_0Adr_1Com", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [梯形图“{0}”][网络“{1}”][指令“{2}”]：此位置有一个断点，程序执行到此处将会暂停. .
        /// </summary>
        public static string Format_Breakpoint_0Lad_1Net_2Unit {
            get {
                return ResourceManager.GetString("Format_Breakpoint_0Lad_1Net_2Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”不能作为标号 .
        /// </summary>
        public static string Format_CannotBeLabel_0Label {
            get {
                return ResourceManager.GetString("Format_CannotBeLabel_0Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 不能从位置 {0} 转换成 {1} . 数据类型应为整型，实型或BCD码类型 .
        /// </summary>
        public static string Format_CannotConvert_0From_1To {
            get {
                return ResourceManager.GetString("Format_CannotConvert_0From_1To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 不能从 {0} 转换成 {1} . 数据类型应均为整型，实型或BCD码类型 .
        /// </summary>
        public static string Format_CannotConvertDataType_0From_1To {
            get {
                return ResourceManager.GetString("Format_CannotConvertDataType_0From_1To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”表不能被删除 .
        /// </summary>
        public static string Format_CannotDeleteTable_0Name {
            get {
                return ResourceManager.GetString("Format_CannotDeleteTable_0Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 本机不存在文件“{0}” .
        /// </summary>
        public static string Format_CannotFonudFile_0File {
            get {
                return ResourceManager.GetString("Format_CannotFonudFile_0File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 找不到程序“{0}” .
        /// </summary>
        public static string Format_ConnotFound_0Program {
            get {
                return ResourceManager.GetString("Format_ConnotFound_0Program", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 常数“{0}”不能作为一个目的地使用（指令“{1}”） .
        /// </summary>
        public static string Format_ConstCannotAsOneEyesDestination_0Const_1Inst {
            get {
                return ResourceManager.GetString("Format_ConstCannotAsOneEyesDestination_0Const_1Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 常数“{0}”不能作为两个目的地（指令“{1}”） .
        /// </summary>
        public static string Format_ConstCannotAsTwoEyesDestination_0Const_1Inst {
            get {
                return ResourceManager.GetString("Format_ConstCannotAsTwoEyesDestination_0Const_1Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 常数“{0}”不允许写入数据 .
        /// </summary>
        public static string Format_ConstCannotWrite_0Const {
            get {
                return ResourceManager.GetString("Format_ConstCannotWrite_0Const", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [双字类型计数器“{0}”]：目标数据应为DWORD类型，现写入值“{1}” .
        /// </summary>
        public static string Format_CounterDWORD_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_CounterDWORD_0Adr_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [双字类型计数器“{0}”]：不能接收整数类型（连接字指令和整数类型数据类型传送指令的情况下除外） .
        /// </summary>
        public static string Format_CounterDWORDCannotWORD_0Adr {
            get {
                return ResourceManager.GetString("Format_CounterDWORDCannotWORD_0Adr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [双字类型计数器“{0}”]：目标数据应为整数一字类型，现输出双字值“{1}” .
        /// </summary>
        public static string Format_CounterDWORDInteger_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_CounterDWORDInteger_0Adr_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 计数器“{0}”中断完成 .
        /// </summary>
        public static string Format_CounterFinishInterrupt_0C {
            get {
                return ResourceManager.GetString("Format_CounterFinishInterrupt_0C", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [单字类型计数器“{0}”]：目标数据应为WORD类型，现写入值“{1}” .
        /// </summary>
        public static string Format_CounterWORD_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_CounterWORD_0Adr_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [单字类型计数器“{0}”]：不能接收长整数类型（连接字指令、长整数类型数据类型传送指令与寄存器A1的情况下除外） .
        /// </summary>
        public static string Format_CounterWORDCannotDWORD_0Adr {
            get {
                return ResourceManager.GetString("Format_CounterWORDCannotDWORD_0Adr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [单字类型计数器“{0}”]：目标数据应为整数二字长类型，现输出单字值“{1}” .
        /// </summary>
        public static string Format_CounterWORDInteger_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_CounterWORDInteger_0Adr_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 当前正在创建教程的内容{0}，共{1}项 .
        /// </summary>
        public static string Format_CreateingFlowDocumentContent_0Now_1Count {
            get {
                return ResourceManager.GetString("Format_CreateingFlowDocumentContent_0Now_1Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 已创建库文件 “{0}” .
        /// </summary>
        public static string Format_CreateLibrary_0Filename {
            get {
                return ResourceManager.GetString("Format_CreateLibrary_0Filename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [计数器模块（HSCS指令）][CV{0}]：写入当前值“{1}” .
        /// </summary>
        public static string Format_CtoCV_0Offset {
            get {
                return ResourceManager.GetString("Format_CtoCV_0Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [计数器模块（HSCS、HSCR指令）][C{0}]：写入经过时间“{1}”（ms） .
        /// </summary>
        public static string Format_CVtoC_0Offset {
            get {
                return ResourceManager.GetString("Format_CVtoC_0Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：数据类型“{1}”和“{2}”应匹配 .
        /// </summary>
        public static string Format_DataTypeError_0Wrong_1Expect {
            get {
                return ResourceManager.GetString("Format_DataTypeError_0Wrong_1Expect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [D{0}][双字类型变量]：写入当前值“{1}” .
        /// </summary>
        public static string Format_DeltaValue_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_DeltaValue_0ChannelIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 已探测到通讯 .
        /// </summary>
        public static string Format_Detected_0Comm {
            get {
                return ResourceManager.GetString("Format_Detected_0Comm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [上跳“{0}”][存储变量“{1}”] .
        /// </summary>
        public static string Format_Dot_0Adr_1Mem {
            get {
                return ResourceManager.GetString("Format_Dot_0Adr_1Mem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”.Q 使用了中间微分位. .
        /// </summary>
        public static string Format_DotTail_0Adr {
            get {
                return ResourceManager.GetString("Format_DotTail_0Adr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 剩余 {0} %  .
        /// </summary>
        public static string Format_Download_0Remains {
            get {
                return ResourceManager.GetString("Format_Download_0Remains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [梯形图“{0}”][网络“{1}”]：未选中中断程序，但网络{2}（“{3}”）使用了中断 .
        /// </summary>
        public static string Format_DVITInterruptionNotSupported_0Lad_1Net_2Row_3Name {
            get {
                return ResourceManager.GetString("Format_DVITInterruptionNotSupported_0Lad_1Net_2Row_3Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”被定义为字型变量型变量，其基础变量不能为位型变量 .
        /// </summary>
        public static string Format_DVZWordBit_0Bas {
            get {
                return ResourceManager.GetString("Format_DVZWordBit_0Bas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [边沿检测指令][BITX{0}] .
        /// </summary>
        public static string Format_Edge_0X {
            get {
                return ResourceManager.GetString("Format_Edge_0X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}出现了下列错误：
        ///
        ///{1} .
        /// </summary>
        public static string Format_ErrorHappenAt_0Name_1Error {
            get {
                return ResourceManager.GetString("Format_ErrorHappenAt_0Name_1Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [功能块图“{0}”][网络“{1}”]：单元“{2}”、“{3}”存在访问越界错误，请检查引脚个数 .
        /// </summary>
        public static string Format_ErrorLocation_0Fbd_1Net_2X_3Y {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Fbd_1Net_2X_3Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [功能块图“{0}”][第{1}行][第{2}列]： .
        /// </summary>
        public static string Format_ErrorLocation_0Fbk_1Line_2Column {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Fbk_1Line_2Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [梯形图“{0}”][网络“{1}”]： .
        /// </summary>
        public static string Format_ErrorLocation_0Lad_1Net {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Lad_1Net", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [梯形图“{0}”][网络“{1}”]：单元“{2}”、“{3}”存在访问越界错误，请检查引脚个数 .
        /// </summary>
        public static string Format_ErrorLocation_0Lad_1Net_2X_3Y {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Lad_1Net_2X_3Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [ModbusTCP设定名称“{0}”][第{1}行]： .
        /// </summary>
        public static string Format_ErrorLocation_0Modbus_1Line {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Modbus_1Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [顺控图“0{}”][第{1}行][第{2}列]： .
        /// </summary>
        public static string Format_ErrorLocation_0Sfc_1Y_2X {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Sfc_1Y_2X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [语句表“{0}”][网络“{1}”][第{2}行]： .
        /// </summary>
        public static string Format_ErrorLocation_0Stl_1Net_2Y {
            get {
                return ResourceManager.GetString("Format_ErrorLocation_0Stl_1Net_2Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”已经存在 .
        /// </summary>
        public static string Format_ExistName_0Name {
            get {
                return ResourceManager.GetString("Format_ExistName_0Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 类型“{0}”已经存在名为“{1}”的属性 .
        /// </summary>
        public static string Format_ExistName_0Prop_1Name {
            get {
                return ResourceManager.GetString("Format_ExistName_0Prop_1Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 扩展模块({0}) .
        /// </summary>
        public static string Format_ExpansionWithIndex_0Index {
            get {
                return ResourceManager.GetString("Format_ExpansionWithIndex_0Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [下跳“{0}”][存储变量“{1}”] .
        /// </summary>
        public static string Format_FallingEdge_0X {
            get {
                return ResourceManager.GetString("Format_FallingEdge_0X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 文件“{0}”已存在，是否覆盖？ .
        /// </summary>
        public static string Format_FileExistsShallWeOverride_0FileName {
            get {
                return ResourceManager.GetString("Format_FileExistsShallWeOverride_0FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [边沿检测指令][OT{0}] .
        /// </summary>
        public static string Format_FilterTime_0X {
            get {
                return ResourceManager.GetString("Format_FilterTime_0X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 找到在功能块图“{0}”的网络中对元件的匹配 .
        /// </summary>
        public static string Format_FindHit_0FbdUnit {
            get {
                return ResourceManager.GetString("Format_FindHit_0FbdUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 找到在梯形图“{0}”的网络中对元件的匹配 .
        /// </summary>
        public static string Format_FindHit_0LadUnit {
            get {
                return ResourceManager.GetString("Format_FindHit_0LadUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 找到语句表“{0}”的网络中对指令的匹配 .
        /// </summary>
        public static string Format_FindHit_0StlUnit {
            get {
                return ResourceManager.GetString("Format_FindHit_0StlUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在第{0}个梯形图的第{1}个网络的（{2}，{3}） .
        /// </summary>
        public static string Format_FindPlace_0Lad_1NetId_2X_3Y {
            get {
                return ResourceManager.GetString("Format_FindPlace_0Lad_1NetId_2X_3Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在第{0}个梯形图的第{1}个网络的（{2}，{3}） --- 注释::：“{4}” .
        /// </summary>
        public static string Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment {
            get {
                return ResourceManager.GetString("Format_FindPlace_0Lad_1NetId_2X_3Y_4NetComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 找到{0}个匹配项 .
        /// </summary>
        public static string Format_FindSuccess_0Number {
            get {
                return ResourceManager.GetString("Format_FindSuccess_0Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 函数“{0}”不能作为子程序调用 .
        /// </summary>
        public static string Format_FuncCannotUsed_0Name {
            get {
                return ResourceManager.GetString("Format_FuncCannotUsed_0Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 编译出的{0}模块的行为码为{1}，但在装载时出现该模块的行为码为{2}，请重新编译 .
        /// </summary>
        public static string Format_HandleCodeNotMatched_0Type_1ExpectedCode_2LoadedCode {
            get {
                return ResourceManager.GetString("Format_HandleCodeNotMatched_0Type_1ExpectedCode_2LoadedCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”中有非法字符：“{1}” .
        /// </summary>
        public static string Format_HasIllegalChar_0Char {
            get {
                return ResourceManager.GetString("Format_HasIllegalChar_0Char", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在第{0}列之前插入列 .
        /// </summary>
        public static string Format_InsertColumnHere_0Column {
            get {
                return ResourceManager.GetString("Format_InsertColumnHere_0Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在第{0}列之前插入{1}列 .
        /// </summary>
        public static string Format_InsertColumnsHere_0Column_1Count {
            get {
                return ResourceManager.GetString("Format_InsertColumnsHere_0Column_1Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 插入将在上一个光标位置插入新的一行 .
        /// </summary>
        public static string Format_InsertNewRowHere {
            get {
                return ResourceManager.GetString("Format_InsertNewRowHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在第{0}行之后插入行 .
        /// </summary>
        public static string Format_InsertRowHere_0Row {
            get {
                return ResourceManager.GetString("Format_InsertRowHere_0Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在第{0}行之后插入{1}行 .
        /// </summary>
        public static string Format_InsertRowsHere_0Row_1Count {
            get {
                return ResourceManager.GetString("Format_InsertRowsHere_0Row_1Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [ModbusTCP设定“{0}”][第{1}行] .
        /// </summary>
        public static string Format_InteractionPosition_0Modbus_1Id {
            get {
                return ResourceManager.GetString("Format_InteractionPosition_0Modbus_1Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [梯形图“{0}”][网络{1}] .
        /// </summary>
        public static string Format_InteractionPosition_0Net_1Y {
            get {
                return ResourceManager.GetString("Format_InteractionPosition_0Net_1Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [梯形图“{0}”][网络{1}][第{2}列] .
        /// </summary>
        public static string Format_InteractionPosition_0Net_1Y_2X {
            get {
                return ResourceManager.GetString("Format_InteractionPosition_0Net_1Y_2X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 无效的子程序名称“{0}” .
        /// </summary>
        public static string Format_InvalidCallName_0Name {
            get {
                return ResourceManager.GetString("Format_InvalidCallName_0Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [字符串可用量{0}E] .
        /// </summary>
        public static string Format_IsUsed_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_IsUsed_0ChannelIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}，在第{1}行，第{2}列处 .
        /// </summary>
        public static string Format_JsonError_0msg_1row_2col {
            get {
                return ResourceManager.GetString("Format_JsonError_0msg_1row_2col", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 目标项目存在常数定义文件“{0}”，将基于原常数定义文件创建新文件 .
        /// </summary>
        public static string Format_KeptOldAndCreateNewCopied_0FileName {
            get {
                return ResourceManager.GetString("Format_KeptOldAndCreateNewCopied_0FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}的屏幕矢量点之间的连线类型 .
        /// </summary>
        public static string Format_KeyPointK_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointK_0Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}的屏幕矢量点之间的线型 .
        /// </summary>
        public static string Format_KeyPointLineType_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointLineType_0Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}的屏幕矢量点之间的线点数 .
        /// </summary>
        public static string Format_KeyPointResolution_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointResolution_0Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}的屏幕矢量点的横坐标 .
        /// </summary>
        public static string Format_KeyPointX_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointX_0Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}的屏幕矢量点的纵坐标 .
        /// </summary>
        public static string Format_KeyPointY_0Index {
            get {
                return ResourceManager.GetString("Format_KeyPointY_0Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 标号“{0}”已存在 .
        /// </summary>
        public static string Format_LabelExist_0Label {
            get {
                return ResourceManager.GetString("Format_LabelExist_0Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 标号“{0}”已经被绑定在地址“{1}”上 .
        /// </summary>
        public static string Format_LabelExist_0Label_1Address {
            get {
                return ResourceManager.GetString("Format_LabelExist_0Label_1Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：数据类型应是BOOL , 但实际操作数为{1}类型 .
        /// </summary>
        public static string Format_LocalVarBOOL_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_LocalVarBOOL_0Arg_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：不能接收位类型数据，函数只返回字类型数据 .
        /// </summary>
        public static string Format_LocalVarCannotBitWord_0Arg {
            get {
                return ResourceManager.GetString("Format_LocalVarCannotBitWord_0Arg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：无法接受虚拟变量类型“{1}”，请改为字类型 .
        /// </summary>
        public static string Format_LocalVarCannotVZ_0Arg_1VZ {
            get {
                return ResourceManager.GetString("Format_LocalVarCannotVZ_0Arg_1VZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：不能接收字类型数据，函数只返回位类型数据 .
        /// </summary>
        public static string Format_LocalVarCannotWordBit_0Arg {
            get {
                return ResourceManager.GetString("Format_LocalVarCannotWordBit_0Arg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：数据类型应是DOUBLE , 但实际操作数为{1}类型 .
        /// </summary>
        public static string Format_LocalVarDWORD_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_LocalVarDWORD_0Arg_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：数据类型应是FLOAT , 但实际操作数为{1}类型 .
        /// </summary>
        public static string Format_LocalVarFLOAT_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_LocalVarFLOAT_0Arg_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 变量“{0}”：数据类型应是WORD , 但实际操作数为{1}类型 .
        /// </summary>
        public static string Format_LocalVarWORD_0Arg_1Dat {
            get {
                return ResourceManager.GetString("Format_LocalVarWORD_0Arg_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 （{0}，{1}） .
        /// </summary>
        public static string Format_Location_0Line_1Column {
            get {
                return ResourceManager.GetString("Format_Location_0Line_1Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 （{0}，{1}） .
        /// </summary>
        public static string Format_Location_0N0_1N1 {
            get {
                return ResourceManager.GetString("Format_Location_0N0_1N1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在地点{0}的梯形图的第{1}网络第{2}行 .
        /// </summary>
        public static string Format_Location_0Net_1Line_2Column {
            get {
                return ResourceManager.GetString("Format_Location_0Net_1Line_2Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在地点{0}的梯形图的第{1}到{2}列和第{3}到{4}行 .
        /// </summary>
        public static string Format_Location_0Net_1X0_2X1_3Y0_4Y1 {
            get {
                return ResourceManager.GetString("Format_Location_0Net_1X0_2X1_3Y0_4Y1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 （多选） .
        /// </summary>
        public static string Format_Location_MultiSelected {
            get {
                return ResourceManager.GetString("Format_Location_MultiSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 标记“{0}页” .
        /// </summary>
        public static string Format_MarkPage_0PageNumber {
            get {
                return ResourceManager.GetString("Format_MarkPage_0PageNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [字符串最大值{0}E] .
        /// </summary>
        public static string Format_Maxinum_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_Maxinum_0ChannelIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [字符串最小值{0}E] .
        /// </summary>
        public static string Format_Mininum_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_Mininum_0ChannelIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 缺少与字符{0}匹配的单字符 .
        /// </summary>
        public static string Format_MissLeftBrace_0char {
            get {
                return ResourceManager.GetString("Format_MissLeftBrace_0char", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 缺少与字符{0}匹配的左单字符 .
        /// </summary>
        public static string Format_MissRightBrace_0char {
            get {
                return ResourceManager.GetString("Format_MissRightBrace_0char", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}行的Modbus指令 .
        /// </summary>
        public static string Format_ModbusItem_0Row {
            get {
                return ResourceManager.GetString("Format_ModbusItem_0Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [表格“{0}”][第{1}行]： .
        /// </summary>
        public static string Format_ModbusItemError_0TableName_1Line {
            get {
                return ResourceManager.GetString("Format_ModbusItemError_0TableName_1Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [断点字符串{0}E] .
        /// </summary>
        public static string Format_Mode_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_Mode_0ChannelIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 名称不能为空 .
        /// </summary>
        public static string Format_NameCannotEmpty {
            get {
                return ResourceManager.GetString("Format_NameCannotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 未能找到DXF图像“{0}” .
        /// </summary>
        public static string Format_Not_Found_DxfImage_0Name {
            get {
                return ResourceManager.GetString("Format_Not_Found_DxfImage_0Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 指令“{0}”不存在于当前工程设置的PLC型号中 .
        /// </summary>
        public static string Format_NotExist_0Instruction {
            get {
                return ResourceManager.GetString("Format_NotExist_0Instruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 类型“{0}”不使用特性“{1}” .
        /// </summary>
        public static string Format_NotUseAttr_0Attr {
            get {
                return ResourceManager.GetString("Format_NotUseAttr_0Attr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [偏移“{0}”] .
        /// </summary>
        public static string Format_OffsetV_0Addr {
            get {
                return ResourceManager.GetString("Format_OffsetV_0Addr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [偏移“{0}”] .
        /// </summary>
        public static string Format_OffsetZ_0Addr {
            get {
                return ResourceManager.GetString("Format_OffsetZ_0Addr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”被定义为字型变量型变量，其基础变量不能为位型变量 .
        /// </summary>
        public static string Format_OnlyBitToWord_0Bas {
            get {
                return ResourceManager.GetString("Format_OnlyBitToWord_0Bas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 “{0}”被定义为位变量，其基础变量必须为单字类型 .
        /// </summary>
        public static string Format_OnlyWordToBit_0Bas {
            get {
                return ResourceManager.GetString("Format_OnlyWordToBit_0Bas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 索引为{0}、长度为{1}的区域没有位于元素“{2}”之内 .
        /// </summary>
        public static string Format_OutOfRange_0Start_1Count_2Base {
            get {
                return ResourceManager.GetString("Format_OutOfRange_0Start_1Count_2Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 矢量{0} .
        /// </summary>
        public static string Format_PlaneSystem_0Id {
            get {
                return ResourceManager.GetString("Format_PlaneSystem_0Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 PLC应用程序版本过高（{0}），请调整设置 .
        /// </summary>
        public static string Format_PlcAppVersionTooHigh_0Version1 {
            get {
                return ResourceManager.GetString("Format_PlcAppVersionTooHigh_0Version1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 PLC应用程序版本过低（{0}），请调整设置 .
        /// </summary>
        public static string Format_PlcAppVersionTooLow_0Version1 {
            get {
                return ResourceManager.GetString("Format_PlcAppVersionTooLow_0Version1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 PLC升级程序版本过高（{0}），请调整设置 .
        /// </summary>
        public static string Format_PlcIapVersionTooHigh_0Version {
            get {
                return ResourceManager.GetString("Format_PlcIapVersionTooHigh_0Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 PLC升级程序版本过低（{0}），请调整设置 .
        /// </summary>
        public static string Format_PlcIapVersionTooLow_0Version {
            get {
                return ResourceManager.GetString("Format_PlcIapVersionTooLow_0Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 定制模块({0}) .
        /// </summary>
        public static string Format_PluginWithIndex_0Index {
            get {
                return ResourceManager.GetString("Format_PluginWithIndex_0Index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [NormalPOU“{0}”][网络“{1}”] .
        /// </summary>
        public static string Format_PouObjLocation_0Pou_1NetworkId {
            get {
                return ResourceManager.GetString("Format_PouObjLocation_0Pou_1NetworkId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 按Esc退出全屏模式 .
        /// </summary>
        public static string Format_PressKeyExitFullScreen {
            get {
                return ResourceManager.GetString("Format_PressKeyExitFullScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 打印第{0}页，共{1}页 .
        /// </summary>
        public static string Format_PrintPage_0PageNumber_1PageCount {
            get {
                return ResourceManager.GetString("Format_PrintPage_0PageNumber_1PageCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 属性“{0}”不应为空 .
        /// </summary>
        public static string Format_PropConnotEmpty_0Prop {
            get {
                return ResourceManager.GetString("Format_PropConnotEmpty_0Prop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [{0}轴加减速时间（ms）] .
        /// </summary>
        public static string Format_PulseAccelTime_0Channel {
            get {
                return ResourceManager.GetString("Format_PulseAccelTime_0Channel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 脉冲输出“{0}”中断完成 .
        /// </summary>
        public static string Format_PulseFinishInterrupt_0Y {
            get {
                return ResourceManager.GetString("Format_PulseFinishInterrupt_0Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [{0}脉冲结束频率] .
        /// </summary>
        public static string Format_PulseFreqEnd_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseFreqEnd_0Phase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [{0}脉冲起始频率] .
        /// </summary>
        public static string Format_PulseFreqStart_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseFreqStart_0Phase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [{0}最大频率] .
        /// </summary>
        public static string Format_PulseHighestFreq_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseHighestFreq_0Phase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 编译出的{0}模块的脉冲输出口号为{1}，但在装载时出现该模块的脉冲输出口号为{2}，请重新编译 .
        /// </summary>
        public static string Format_PulseIdNotMatched_0Type_1ExpectedPlsId_2LoadedPlsId {
            get {
                return ResourceManager.GetString("Format_PulseIdNotMatched_0Type_1ExpectedPlsId_2LoadedPlsId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [{0}已经发送脉冲个数] .
        /// </summary>
        public static string Format_PulseNumber_0Phase {
            get {
                return ResourceManager.GetString("Format_PulseNumber_0Phase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 是否要删除变量 “{0}” ？ .
        /// </summary>
        public static string Format_QuestDelete_0Name {
            get {
                return ResourceManager.GetString("Format_QuestDelete_0Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 是否要删除类型“{0}”的属性“{1}” ？ .
        /// </summary>
        public static string Format_QuestDelete_0Prop_1Name {
            get {
                return ResourceManager.GetString("Format_QuestDelete_0Prop_1Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 删除失败，变量“{0}”的地址是用户定义的地址或为常数，相关数值可能会丢失 .
        /// </summary>
        public static string Format_QuestDeleteValPath_0Address {
            get {
                return ResourceManager.GetString("Format_QuestDeleteValPath_0Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 当前文档“{0}”已被修改，现是否要保存 .
        /// </summary>
        public static string Format_QuestSave_0Name {
            get {
                return ResourceManager.GetString("Format_QuestSave_0Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [位寄存器模块（PLSR指令）][{0}]：目标数据应为BOOL类型，现写入值“{1}” .
        /// </summary>
        public static string Format_RegisterBOOL_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_RegisterBOOL_0Adr_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在地点“{0}”的变量“{1}”不在插件定义的范围内 .
        /// </summary>
        public static string Format_RegisterRangeWhilePlugin_0At_1Range {
            get {
                return ResourceManager.GetString("Format_RegisterRangeWhilePlugin_0At_1Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [寄存器模块（HSCS指令）][{0}]：目标数据应为WORD类型，现写入值“{1}” .
        /// </summary>
        public static string Format_RegisterWORD_0Adr_1Dat {
            get {
                return ResourceManager.GetString("Format_RegisterWORD_0Adr_1Dat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 完成{0}个替换 .
        /// </summary>
        public static string Format_ReplaceSuccess_0Number {
            get {
                return ResourceManager.GetString("Format_ReplaceSuccess_0Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [上跳“{0}”][存储变量“{1}”] .
        /// </summary>
        public static string Format_RisingEdge_0X {
            get {
                return ResourceManager.GetString("Format_RisingEdge_0X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [采样数字{0}E] .
        /// </summary>
        public static string Format_SampleNumber_0ChannelIndex {
            get {
                return ResourceManager.GetString("Format_SampleNumber_0ChannelIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 程序不应包含指令{0}，请使用CALNORIO II的其它指令 .
        /// </summary>
        public static string Format_CalnoRioII_Unsupported_0Inst {
            get {
                return ResourceManager.GetString("Format_CalnoRioII_Unsupported_0Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 {0}行的SDOModbus指令 .
        /// </summary>
        public static string Format_SDOModbusItem_0Row {
            get {
                return ResourceManager.GetString("Format_SDOModbusItem_0Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [表格“{0}”][第{1}行]： .
        /// </summary>
        public static string Format_SDOModbusItemError_0TableName_1Line {
            get {
                return ResourceManager.GetString("Format_SDOModbusItemError_0TableName_1Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 在“{0}”中找到 {1}个匹配项 .
        /// </summary>
        public static string Format_SearchHit_0Name_1Hit {
            get {
                return ResourceManager.GetString("Format_SearchHit_0Name_1Hit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [显示内部][{0}] .
        /// </summary>
        public static string Format_Show_0Layer {
            get {
                return ResourceManager.GetString("Format_Show_0Layer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [显示内部][{0}]（注释优先） .
        /// </summary>
        public static string Format_Show_Description_0Layer {
            get {
                return ResourceManager.GetString("Format_Show_Description_0Layer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.String 类型的本地化字符串，
        ///   类似于 [显示内部][{0}]（全名） .
        /// </summary>
        public static string Format_Show_FullName_0Layer {
            get {
                return ResourceManager.GetString("Format_Show_FullName_0Layer", resourceCulture);
            }
        }
    }
}
