namespace Draverio.Common.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 仅显示重复的元素 的本地化字符串。
        /// </summary>
        public static string Show_Only_Duplicates {
            // When resourceCulture is null, GetString uses the calling thread's current UI
            // culture. The text then follows the culture in effect at the moment of the call, not
            // the culture at start-up.
            get {
                // Every access looks the key up again through the ResourceManager, which caches
                // loaded resource sets but not this property's value. The key is matched
                // case-sensitively by default. If no entry with this exact name exists in the
                // culture or its fallbacks, the call returns null rather than throwing.
                return ResourceManager.GetString("Show_Only_Duplicates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 仅显示具备快捷键的元素 的本地化字符串。
        /// </summary>
        public static string Show_Only_Set_Shortcuts {
            get {
                // If no resource set at all can be found for the culture chain, including the
                // neutral one, GetString throws MissingManifestResourceException instead of
                // returning null.
                return ResourceManager.GetString("Show_Only_Set_Shortcuts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 所有数据层（普通模式） 的本地化字符串。
        /// </summary>
        public static string ShowAllLayer {
            get {
                return ResourceManager.GetString("ShowAllLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 此选项开启后，菜单将永远保持扁平化（如果出于浏览功能的需要，您可以随时切换），收藏菜单将不受任何影响。 的本地化字符串。
        /// </summary>
        public static string ShowAllLayer_Description {
            get {
                // One of three keys for the same option: the short label, this longer description,
                // and a full name. Changing the meaning of one without the others leaves the
                // option described inconsistently.
                return ResourceManager.GetString("ShowAllLayer_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 显示所有数据层（将损失分析与分类的用途，不建议初学者开启） 的本地化字符串。
        /// </summary>
        public static string ShowAllLayer_FullName {
            get {
                // Full-name variant of the ShowAllLayer option. It is the one that carries the
                // beginner warning, so it should be the text used wherever that warning is meant
                // to appear.
                return ResourceManager.GetString("ShowAllLayer_FullName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Show Another Editor 的本地化字符串。
        /// </summary>
        public static string ShowAnotherEditor {
            get {
                return ResourceManager.GetString("ShowAnotherEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Show Commented Element Only 的本地化字符串。
        /// </summary>
        public static string ShowCommentedElementOnly {
            get {
                return ResourceManager.GetString("ShowCommentedElementOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SingleShowUsedElementOnly 的本地化字符串。
        /// </summary>
        public static string ShowUsedElementOnly {
            get {
                // The stored text differs from the key. Callers get the stored text, not the key,
                // so nothing should compare the returned value against the property name.
                return ResourceManager.GetString("ShowUsedElementOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 您正处于受限模式下，将会限制您对某些控件的操作。 的本地化字符串。
        /// </summary>
        public static string SingleUsedWidget_InRestrictedMode {
            get {
                return ResourceManager.GetString("SingleUsedWidget_InRestrictedMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不可用。以下操作在部分特殊环境下有效： 的本地化字符串。
        /// </summary>
        public static string SingleUsedWidget_TheseActionsAreAvailavle {
            get {
                // The key string is kept with exactly this spelling. Changing it here without
                // renaming the resource entry compiles fine but makes the getter return null at
                // run time.
                return ResourceManager.GetString("SingleUsedWidget_TheseActionsAreAvailavle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未保持 的本地化字符串。
        /// </summary>
        public static string SNotHolding {
            get {
                return ResourceManager.GetString("SNotHolding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SOC超温报警位 的本地化字符串。
        /// </summary>
        public static string SOC_Temp_High {
            get {
                return ResourceManager.GetString("SOC_Temp_High", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SOC欠温报警位 的本地化字符串。
        /// </summary>
        public static string SOC_Temp_Low {
            get {
                return ResourceManager.GetString("SOC_Temp_Low", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无法获取起始点的顶点数据，样条功能无法生成。 的本地化字符串。
        /// </summary>
        public static string SPLINE_DATA_ERROR {
            get {
                return ResourceManager.GetString("SPLINE_DATA_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更改变量的位数以满足分类要求 的本地化字符串。
        /// </summary>
        public static string ST_FixingScheme_ChangeVarDataType {
            get {
                return ResourceManager.GetString("ST_FixingScheme_ChangeVarDataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在全局变量表中声明变量 的本地化字符串。
        /// </summary>
        public static string ST_FixingScheme_DeclearGlobalVar {
            get {
                // The key keeps this exact spelling, shared with the resource entry. The property
                // name and the key must change together, since nothing ties them at build time.
                return ResourceManager.GetString("ST_FixingScheme_DeclearGlobalVar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建局部变量进行替代 的本地化字符串。
        /// </summary>
        public static string ST_FixingScheme_DeclearLocalVar {
            get {
                // Same rule as the global-variable key above: the literal must match the resource
                // entry character for character, or the lookup yields null.
                return ResourceManager.GetString("ST_FixingScheme_DeclearLocalVar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在IEC61131-3变量表中登记 的本地化字符串。
        /// </summary>
        public static string ST_FixingScheme_RegisterInVarList {
            get {
                return ResourceManager.GetString("ST_FixingScheme_RegisterInVarList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通过变量替代完成分类 的本地化字符串。
        /// </summary>
        public static string ST_FixingScheme_ReplaceVariable {
            get {
                return ResourceManager.GetString("ST_FixingScheme_ReplaceVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 栈溢出错误 的本地化字符串。
        /// </summary>
        public static string Stack_Overflow_Error {
            get {
                return ResourceManager.GetString("Stack_Overflow_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 段标识 的本地化字符串。
        /// </summary>
        public static string StageNumber {
            get {
                return ResourceManager.GetString("StageNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开始授权 的本地化字符串。
        /// </summary>
        public static string StartAuthorize {
            get {
                return ResourceManager.GetString("StartAuthorize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从此开始 的本地化字符串。
        /// </summary>
        public static string StartHere {
            get {
                return ResourceManager.GetString("StartHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 界面交互组件 的本地化字符串。
        /// </summary>
        public static string Startup_AppInteraction {
            get {
                // The start-up progress texts only name steps. The order in which they are shown
                // is decided by the caller, not by these keys or their position in this file.
                return ResourceManager.GetString("Startup_AppInteraction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化汇编处理器工具 的本地化字符串。
        /// </summary>
        public static string Startup_InitializeAssemblyTools {
            get {
                return ResourceManager.GetString("Startup_InitializeAssemblyTools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化窗口框架 的本地化字符串。
        /// </summary>
        public static string Startup_InitializeDock {
            get {
                return ResourceManager.GetString("Startup_InitializeDock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化具有持久性的事件 的本地化字符串。
        /// </summary>
        public static string Startup_InitializeEvent {
            get {
                return ResourceManager.GetString("Startup_InitializeEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化帮助文档 的本地化字符串。
        /// </summary>
        public static string Startup_InitializeHelpDocument {
            get {
                return ResourceManager.GetString("Startup_InitializeHelpDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化图像库 的本地化字符串。
        /// </summary>
        public static string Startup_InitializePicsLibrary {
            get {
                return ResourceManager.GetString("Startup_InitializePicsLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化静态字段 的本地化字符串。
        /// </summary>
        public static string Startup_InitStatic {
            get {
                return ResourceManager.GetString("Startup_InitStatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置颜色系统 的本地化字符串。
        /// </summary>
        public static string Startup_LoadingColorSystem {
            get {
                // One of the start-up step labels. The text is looked up when the step is shown,
                // so it uses the UI culture at that moment.
                return ResourceManager.GetString("Startup_LoadingColorSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建字体系统 的本地化字符串。
        /// </summary>
        public static string Startup_LoadingFontSystem {
            get {
                return ResourceManager.GetString("Startup_LoadingFontSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置语言系统 的本地化字符串。
        /// </summary>
        public static string Startup_LoadingLangSystem {
            get {
                // The label for the step that configures the language system. If the culture
                // changes during that step, later lookups, including this one on a repeat call,
                // follow the new culture.
                return ResourceManager.GetString("Startup_LoadingLangSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置日志系统 的本地化字符串。
        /// </summary>
        public static string Startup_LoadingLogSystem {
            get {
                return ResourceManager.GetString("Startup_LoadingLogSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在加载核心组件 的本地化字符串。
        /// </summary>
        public static string Startup_LoadingMainCore {
            get {
                return ResourceManager.GetString("Startup_LoadingMainCore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在加载主视窗与工作区 的本地化字符串。
        /// </summary>
        public static string Startup_LoadingMainWindow {
            get {
                return ResourceManager.GetString("Startup_LoadingMainWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加载配置文件 的本地化字符串。
        /// </summary>
        public static string Startup_LoadingXml {
            get {
                return ResourceManager.GetString("Startup_LoadingXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建 的本地化字符串。
        /// </summary>
        public static string Startup_New {
            get {
                return ResourceManager.GetString("Startup_New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在此处创建或者打开既有的工程文件。 的本地化字符串。
        /// </summary>
        public static string Startup_New_Message {
            get {
                // This text is identical to the Open message. The two are separate keys, so each
                // culture may word them differently, and editing one leaves the other as it was.
                return ResourceManager.GetString("Startup_New_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打开 的本地化字符串。
        /// </summary>
        public static string Startup_Open {
            get {
                return ResourceManager.GetString("Startup_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在此处创建或者打开既有的工程文件。 的本地化字符串。
        /// </summary>
        public static string Startup_Open_Message {
            get {
                // Same text as the New message, under its own key. Keeping them separate lets the
                // two start-page tiles diverge later without touching callers.
                return ResourceManager.GetString("Startup_Open_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 优化编译方案 的本地化字符串。
        /// </summary>
        public static string Startup_OptimizeCompileProcess {
            get {
                return ResourceManager.GetString("Startup_OptimizeCompileProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 准备启动 的本地化字符串。
        /// </summary>
        public static string Startup_Prepare {
            get {
                return ResourceManager.GetString("Startup_Prepare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 适配视窗尺寸 的本地化字符串。
        /// </summary>
        public static string Startup_Resize {
            get {
                return ResourceManager.GetString("Startup_Resize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 即将显示主视窗 的本地化字符串。
        /// </summary>
        public static string Startup_ShowingMainWindow {
            get {
                return ResourceManager.GetString("Startup_ShowingMainWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在加载插件系统 的本地化字符串。
        /// </summary>
        public static string Startup_StartLoadingPlugins {
            get {
                return ResourceManager.GetString("Startup_StartLoadingPlugins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入 的本地化字符串。
        /// </summary>
        public static string Startup_Upload {
            get {
                return ResourceManager.GetString("Startup_Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待置入功能包。 的本地化字符串。
        /// </summary>
        public static string Startup_Upload_Message {
            get {
                return ResourceManager.GetString("Startup_Upload_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 完成 的本地化字符串。
        /// </summary>
        public static string StartupWizard_Finish {
            get {
                return ResourceManager.GetString("StartupWizard_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下一项 的本地化字符串。
        /// </summary>
        public static string StartupWizard_Next {
            get {
                // The wizard button texts. Previous, Next and Finish are separate keys, so a
                // culture can word each independently.
                return ResourceManager.GetString("StartupWizard_Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上一项 的本地化字符串。
        /// </summary>
        public static string StartupWizard_Previous {
            get {
                return ResourceManager.GetString("StartupWizard_Previous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ST语言块 的本地化字符串。
        /// </summary>
        public static string STBlock {
            get {
                return ResourceManager.GetString("STBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定义程序的功能，记录程序的特性 的本地化字符串。
        /// </summary>
        public static string StBlockAttrDialog_DescName {
            get {
                // One of three attribute-dialog hints. Description, function and program type each
                // have their own key.
                return ResourceManager.GetString("StBlockAttrDialog_DescName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定义程序的职能范围 的本地化字符串。
        /// </summary>
        public static string StBlockAttrDialog_FuncName {
            get {
                return ResourceManager.GetString("StBlockAttrDialog_FuncName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定义主程序或者子程序类型 的本地化字符串。
        /// </summary>
        public static string StBlockAttrDialog_ProgramType {
            get {
                return ResourceManager.GetString("StBlockAttrDialog_ProgramType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (* *) 这种注释块的使用方式可以在工作簿里面打出很多字 的本地化字符串。
        /// </summary>
        public static string StDemoComment1 {
            get {
                // The "(* *)" in this text is the structured-text comment delimiter pair. It is
                // meant literally and should be kept verbatim in every translation.
                return ResourceManager.GetString("StDemoComment1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 某个块打了一些字（这相当于一个评注），打完字以后，它自然会向后移动 的本地化字符串。
        /// </summary>
        public static string StDemoComment10 {
            // The demo comments are numbered 1 to 24, but the keys sort as text. So 10 to 19
            // appear here between 1 and 2, and 20 to 24 between 2 and 3. Reading order follows the
            // number in the key, not the position of the getter in this file.
            get {
                return ResourceManager.GetString("StDemoComment10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 这一现象将后继的块的阅读跟随节奏打断，使得阅读者追赶其中的文字，摘记其中的语句 的本地化字符串。
        /// </summary>
        public static string StDemoComment11 {
            get {
                return ResourceManager.GetString("StDemoComment11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前这种情况非常常见。 的本地化字符串。
        /// </summary>
        public static string StDemoComment12 {
            get {
                return ResourceManager.GetString("StDemoComment12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不妨想象这样的场景： 的本地化字符串。
        /// </summary>
        public static string StDemoComment13 {
            get {
                return ResourceManager.GetString("StDemoComment13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 可以打下面这样的嵌套块（复位/复位两个版本） 的本地化字符串。
        /// </summary>
        public static string StDemoComment14 {
            get {
                return ResourceManager.GetString("StDemoComment14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 OPERATE_SET(Operate);  #RICH-SWITCH-BEGIN〈复位进给保持指示灯〉 的本地化字符串。
        /// </summary>
        public static string StDemoComment15 {
            // Entries 15, 16 and 17 hold one structured-text snippet split across three keys. This
            // one holds the BEGIN marker, 16 holds ELSE and 17 holds END. The calls, parentheses,
            // semicolons and #RICH-SWITCH markers are code, not prose, so translations should
            // change only the text inside the angle-bracket pair.
            get {
                return ResourceManager.GetString("StDemoComment15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Lamp_HoldOn(OFF);  OPERATE_RST(Operate);  #RICH-SWITCH-ELSE 的本地化字符串。
        /// </summary>
        public static string StDemoComment16 {
            // Middle part of the three-key snippet. It sits between the BEGIN line in 15 and the
            // END line in 17, and its tokens and the ELSE marker must stay exactly as written for
            // the snippet to stay readable as code.
            get {
                return ResourceManager.GetString("StDemoComment16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Lamp_HoldOn(ON); #RICH-SWITCH-END 的本地化字符串。
        /// </summary>
        public static string StDemoComment17 {
            // Last part of the three-key snippet, closing the block opened in 15. Shown without 15
            // and 16, the END marker has nothing to pair with.
            get {
                return ResourceManager.GetString("StDemoComment17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通过设见缝插针的小评注，避免了这种由于评注体块引发的连贯阅读中断 的本地化字符串。
        /// </summary>
        public static string StDemoComment18 {
            get {
                return ResourceManager.GetString("StDemoComment18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通过评注决定这些复位为默认值的东西是什么 的本地化字符串。
        /// </summary>
        public static string StDemoComment19 {
            get {
                return ResourceManager.GetString("StDemoComment19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 代码的逻辑还是一眼明了，主要的程序流程当中，不会渗杂无助于阅读、因而也就无法经受时间考验的干扰因素 的本地化字符串。
        /// </summary>
        public static string StDemoComment2 {
            get {
                return ResourceManager.GetString("StDemoComment2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 而且，这个评注可以打特别长都没关系，比如说 的本地化字符串。
        /// </summary>
        public static string StDemoComment20 {
            get {
                return ResourceManager.GetString("StDemoComment20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 这段名为《重大软件故障后果的知多少》的mp3音频文件（因噎废食的产物） 的本地化字符串。
        /// </summary>
        public static string StDemoComment21 {
            get {
                return ResourceManager.GetString("StDemoComment21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 有什么用呢 的本地化字符串。
        /// </summary>
        public static string StDemoComment22 {
            get {
                return ResourceManager.GetString("StDemoComment22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 简单说来，我们通过动态的方式，去为这个块赋上一个小区域属性 的本地化字符串。
        /// </summary>
        public static string StDemoComment23 {
            get {
                return ResourceManager.GetString("StDemoComment23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 这样，我们在像编辑栏当中键入很长的评注时，也可以像Word等文档编辑器那样，对着屏幕来调整了 的本地化字符串。
        /// </summary>
        public static string StDemoComment24 {
            get {
                return ResourceManager.GetString("StDemoComment24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当然，这个块也是没有意义的，它只是用来举例说法的而已 的本地化字符串。
        /// </summary>
        public static string StDemoComment3 {
            get {
                return ResourceManager.GetString("StDemoComment3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 但是粗心的程序员总是会犯下一些特别简单的错误，比如这个： 的本地化字符串。
        /// </summary>
        public static string StDemoComment4 {
            get {
                return ResourceManager.GetString("StDemoComment4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 $R和$r分别是回车和换行符号，当然，简单地换行来说是没有用的 的本地化字符串。
        /// </summary>
        public static string StDemoComment5 {
            get {
                // $R and $r are written here as literal escape notations that the text goes on to
                // explain. They must survive translation unchanged, or the explanation refers to
                // nothing.
                return ResourceManager.GetString("StDemoComment5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当然你也可以单独写其中一个符号，那样的话，以C++为语法基础的工作台将会默认感应到你的边际设置，并相应调整过来 的本地化字符串。
        /// </summary>
        public static string StDemoComment6 {
            get {
                // This entry continues the explanation begun in 5. It should be read and
                // translated together with it, because "其中一个符号" refers to the $R and $r named
                // there.
                return ResourceManager.GetString("StDemoComment6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最常见的应用情况是，可以做出下面这种说明 的本地化字符串。
        /// </summary>
        public static string StDemoComment7 {
            get {
                return ResourceManager.GetString("StDemoComment7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 接下来我们来说说嵌套的问题 的本地化字符串。
        /// </summary>
        public static string StDemoComment8 {
            get {
                return ResourceManager.GetString("StDemoComment8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 比如你可以在上面的评注里面再打下来一些评注之类的东西，这是可以预见的 的本地化字符串。
        /// </summary>
        public static string StDemoComment9 {
            get {
                return ResourceManager.GetString("StDemoComment9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结构化文本 的本地化字符串。
        /// </summary>
        public static string Stl {
            get {
                return ResourceManager.GetString("Stl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止UDV监控 的本地化字符串。
        /// </summary>
        public static string StopMonitoringWithUDV {
            get {
                return ResourceManager.GetString("StopMonitoringWithUDV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止权重模拟 的本地化字符串。
        /// </summary>
        public static string StopSimulatingWithUDV {
            get {
                return ResourceManager.GetString("StopSimulatingWithUDV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 修改内容 的本地化字符串。
        /// </summary>
        public static string StringRWDialog_Modify {
            get {
                // The string read/write dialog labels. Modify, soft element, string and the dialog
                // title are four separate keys.
                return ResourceManager.GetString("StringRWDialog_Modify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 软元件 的本地化字符串。
        /// </summary>
        public static string StringRWDialog_SoftElement {
            get {
                return ResourceManager.GetString("StringRWDialog_SoftElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 字符串 的本地化字符串。
        /// </summary>
        public static string StringRWDialog_String {
            get {
                return ResourceManager.GetString("StringRWDialog_String", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 字符串读写模块 的本地化字符串。
        /// </summary>
        public static string StringRWDialog_StringReading {
            get {
                return ResourceManager.GetString("StringRWDialog_StringReading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新名称 的本地化字符串。
        /// </summary>
        public static string StVarChanging_NewName {
            get {
                // The new-name and old-name labels are separate keys. Swapping their texts would
                // swap the captions without any error.
                return ResourceManager.GetString("StVarChanging_NewName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 旧名称 的本地化字符串。
        /// </summary>
        public static string StVarChanging_OldName {
            get {
                return ResourceManager.GetString("StVarChanging_OldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 替换为... 的本地化字符串。
        /// </summary>
        public static string StVarChanging_ReplaceTo {
            get {
                return ResourceManager.GetString("StVarChanging_ReplaceTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在检查冲突 的本地化字符串。
        /// </summary>
        public static string StVariableAttributesEditor_CheckingConflict {
            get {
                return ResourceManager.GetString("StVariableAttributesEditor_CheckingConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变量的初始化值 的本地化字符串。
        /// </summary>
        public static string StVariableAttributesEditor_InitialValue {
            get {
                return ResourceManager.GetString("StVariableAttributesEditor_InitialValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 从属程序 的本地化字符串。
        /// </summary>
        public static string SubProgram {
            get {
                return ResourceManager.GetString("SubProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 列表 的本地化字符串。
        /// </summary>
        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 表内容 的本地化字符串。
        /// </summary>
        public static string TableContent {
            get {
                return ResourceManager.GetString("TableContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结束 的本地化字符串。
        /// </summary>
        public static string TableEnd {
            get {
                return ResourceManager.GetString("TableEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开始 的本地化字符串。
        /// </summary>
        public static string TableStart {
            get {
                return ResourceManager.GetString("TableStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 绝对定位法 的本地化字符串。
        /// </summary>
        public static string TBL_Absolute {
            get {
                // The absolute and relative positioning labels are separate keys. Callers pick
                // one, and neither text is derived from the other.
                return ResourceManager.GetString("TBL_Absolute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动换刀时间 的本地化字符串。
        /// </summary>
        public static string TBL_ATCTime {
            get {
                return ResourceManager.GetString("TBL_ATCTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 触发条件 的本地化字符串。
        /// </summary>
        public static string TBL_Condition {
            get {
                return ResourceManager.GetString("TBL_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 表头定义,表编号,DABCFP_R,T,目标速度,脉冲量,移至针对常量或平均值的百分比/% 的本地化字符串。
        /// </summary>
        public static string TBL_Csv_Header {
            // The text is a comma-separated header row of seven cells: 表头定义, 表编号, DABCFP_R, T,
            // 目标速度, 脉冲量 and the percentage column. Every translation must keep exactly six commas.
            // Adding or dropping one changes the column count of any row built from this text, and
            // it would no longer match the data cells below it.
            get {
                return ResourceManager.GetString("TBL_Csv_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 要素计数, 的本地化字符串。
        /// </summary>
        public static string TBL_Csv_ItemsCount {
            // The text ends with a comma, so a value written right after it lands in its own cell.
            // For example, appending 12 gives "要素计数,12", which is two cells. A translation without
            // the trailing comma would merge the label and the number into one cell.
            get {
                return ResourceManager.GetString("TBL_Csv_ItemsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 前进方向 的本地化字符串。
        /// </summary>
        public static string TBL_Direction {
            get {
                return ResourceManager.GetString("TBL_Direction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 表传输执行时的收尾伺服任务结束信号 的本地化字符串。
        /// </summary>
        public static string TBL_EndSignal {
            get {
                return ResourceManager.GetString("TBL_EndSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 启动表时预设的基本速率 的本地化字符串。
        /// </summary>
        public static string TBL_Frequency {
            get {
                return ResourceManager.GetString("TBL_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跳转至下一个表项目的流程控制 的本地化字符串。
        /// </summary>
        public static string TBL_Jump {
            get {
                return ResourceManager.GetString("TBL_Jump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 兼容模式 的本地化字符串。
        /// </summary>
        public static string TBL_Mode {
            get {
                return ResourceManager.GetString("TBL_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 表项的编口 的本地化字符串。
        /// </summary>
        public static string TBL_Number {
            get {
                return ResourceManager.GetString("TBL_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变参数化数据错误 的本地化字符串。
        /// </summary>
        public static string TBL_PARACHAG_ERROR {
            get {
                return ResourceManager.GetString("TBL_PARACHAG_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲量 的本地化字符串。
        /// </summary>
        public static string TBL_Pulse {
            get {
                return ResourceManager.GetString("TBL_Pulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定位完成脉冲量 的本地化字符串。
        /// </summary>
        public static string TBL_PulseFinish {
            get {
                return ResourceManager.GetString("TBL_PulseFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相对定位法 的本地化字符串。
        /// </summary>
        public static string TBL_Relative {
            get {
                return ResourceManager.GetString("TBL_Relative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始地址 的本地化字符串。
        /// </summary>
        public static string TBL_StartAddress {
            get {
                return ResourceManager.GetString("TBL_StartAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待事件 的本地化字符串。
        /// </summary>
        public static string TBL_WaitEvent {
            get {
                // The event-wait and external-signal-wait labels are separate entries with
                // different wording, and both are returned unchanged.
                return ResourceManager.GetString("TBL_WaitEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 外部信号等待参数 的本地化字符串。
        /// </summary>
        public static string TBL_WaitForSignal {
            get {
                return ResourceManager.GetString("TBL_WaitForSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ACTIVATE 的本地化字符串。
        /// </summary>
        public static string TCP_Activate {
            get {
                // The Chinese resource keeps this upper-case English word untranslated. Whatever
                // text is stored is returned as is, so every culture that falls back to this entry
                // shows the same word.
                return ResourceManager.GetString("TCP_Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指定了两个具有相同本地端口值的工厂端口，但目的IP地址不相同。 的本地化字符串。
        /// </summary>
        public static string TCP_CONNECT_Conflict_DESTIP {
            get {
                // The message covers two factory ports that share a local port value but have
                // different destination IPs. It is only the wording; the conflict itself is not
                // detected here.
                return ResourceManager.GetString("TCP_CONNECT_Conflict_DESTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工厂端口的目的地IP不能为空。 的本地化字符串。
        /// </summary>
        public static string TCP_CONNECT_IPCannotNULLWithoutPasstiveMode {
            get {
                // The key keeps this spelling, which differs from the message text. Only the
                // literal matters for the lookup, and the property name has no effect on which
                // entry is found.
                return ResourceManager.GetString("TCP_CONNECT_IPCannotNULLWithoutPasstiveMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 同一个以太网端口方式下，工厂端口的本地监听端口与下载端口不能相同。 的本地化字符串。
        /// </summary>
        public static string TCP_CONNECT_PortCannotSameAsDownloadPort {
            get {
                // The message says the factory port's local listening port must differ from the
                // download port on the same Ethernet port mode. The check is done by whatever
                // shows this text.
                return ResourceManager.GetString("TCP_CONNECT_PortCannotSameAsDownloadPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 同一个以太网端口方式下，工厂端口的本地监听端口与服务器端口不能相同。 的本地化字符串。
        /// </summary>
        public static string TCP_CONNECT_PortCannotSameAsServerPort {
            get {
                // The same rule as the download-port message, against the server port instead. The
                // two texts differ in one word and should stay parallel when translated.
                return ResourceManager.GetString("TCP_CONNECT_PortCannotSameAsServerPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PASSIVE 的本地化字符串。
        /// </summary>
        public static string TCP_Passive {
            get {
                // Upper-case English word kept as stored, the counterpart of ACTIVATE. The getter
                // does no case folding or mapping.
                return ResourceManager.GetString("TCP_Passive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据集代号 的本地化字符串。
        /// </summary>
        public static string TECAM_Address {
            get {
                return ResourceManager.GetString("TECAM_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 表头定义,名称,曲线类型,数据集代号,曲线参数,插值方式,关键点 的本地化字符串。
        /// </summary>
        public static string TECAM_Csv_Header {
            // Another comma-separated header row of seven cells, from 表头定义 through 关键点, with six
            // commas between them. A commaless or reworded translation still returns without
            // error, so a mismatch only shows up in the written file.
            get {
                return ResourceManager.GetString("TECAM_Csv_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关键点定义数目, 的本地化字符串。
        /// </summary>
        public static string TECAM_Csv_ItemsCount {
            // Same trailing-comma shape as the table item count. Appending 8 gives "关键点定义数目,8", a
            // label cell followed by a value cell. Keep the final comma in every culture.
            get {
                return ResourceManager.GetString("TECAM_Csv_ItemsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 凸轮曲线类型 的本地化字符串。
        /// </summary>
        public static string TECAM_CurveType {
            get {
                return ResourceManager.GetString("TECAM_CurveType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自定义关键点 的本地化字符串。
        /// </summary>
        public static string TECAM_Custom {
            get {
                return ResourceManager.GetString("TECAM_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自定义插值方式 的本地化字符串。
        /// </summary>
        public static string TECAM_Custom_Interpolation {
            get {
                return ResourceManager.GetString("TECAM_Custom_Interpolation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 凸轮数据集合代号 的本地化字符串。
        /// </summary>
        public static string TECAM_D0_TableId {
            get {
                // The key literal is matched exactly as written, including the letter-digit
                // segment. It is not computed, so inserting or renumbering entries needs no change
                // elsewhere.
                return ResourceManager.GetString("TECAM_D0_TableId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跟随运动Y轴相位点 的本地化字符串。
        /// </summary>
        public static string TECAM_D10_YPhasePosition {
            get {
                return ResourceManager.GetString("TECAM_D10_YPhasePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 飞刀总周期偏差 的本地化字符串。
        /// </summary>
        public static string TECAM_D100_CAMFlyCarLimit {
            get {
                // Keys in this group are sorted as text, so D100 to D110 appear between D10 and
                // D12. Their order here says nothing about any numeric order.
                return ResourceManager.GetString("TECAM_D100_CAMFlyCarLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复位接近X轴位置 的本地化字符串。
        /// </summary>
        public static string TECAM_D102_XAdjustPhasePosition {
            get {
                return ResourceManager.GetString("TECAM_D102_XAdjustPhasePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复位接近X轴速度 的本地化字符串。
        /// </summary>
        public static string TECAM_D104_XAdjustPhaseVelocity {
            get {
                return ResourceManager.GetString("TECAM_D104_XAdjustPhaseVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数控系统有效位置值定义 的本地化字符串。
        /// </summary>
        public static string TECAM_D106_ZeroSignalFix {
            get {
                return ResourceManager.GetString("TECAM_D106_ZeroSignalFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 波峰值X轴缩放系数 的本地化字符串。
        /// </summary>
        public static string TECAM_D108_SampleScaleFactor {
            get {
                return ResourceManager.GetString("TECAM_D108_SampleScaleFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 速度偏差自动矫正系数 的本地化字符串。
        /// </summary>
        public static string TECAM_D110_VelocityFixFactor {
            get {
                return ResourceManager.GetString("TECAM_D110_VelocityFixFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 周期的总脉冲量 的本地化字符串。
        /// </summary>
        public static string TECAM_D12_YCurrentPulseCount {
            get {
                return ResourceManager.GetString("TECAM_D12_YCurrentPulseCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前合成速度 的本地化字符串。
        /// </summary>
        public static string TECAM_D14_XCurrentVelocity {
            get {
                return ResourceManager.GetString("TECAM_D14_XCurrentVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最大X轴进给速度 的本地化字符串。
        /// </summary>
        public static string TECAM_D16_XMaxinumVelocity {
            get {
                // Key spelled as it stands. Renaming the property is harmless, but editing the
                // literal breaks the lookup unless the resource entry is renamed too.
                return ResourceManager.GetString("TECAM_D16_XMaxinumVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前Y轴速度 的本地化字符串。
        /// </summary>
        public static string TECAM_D18_YCurrentVelocity {
            get {
                return ResourceManager.GetString("TECAM_D18_YCurrentVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 凸轮相位指针 的本地化字符串。
        /// </summary>
        public static string TECAM_D2_ErrorState {
            get {
                return ResourceManager.GetString("TECAM_D2_ErrorState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y轴执行频率 的本地化字符串。
        /// </summary>
        public static string TECAM_D20_YSpecialFrequency {
            get {
                return ResourceManager.GetString("TECAM_D20_YSpecialFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前Y轴目标速度 的本地化字符串。
        /// </summary>
        public static string TECAM_D22_YCurrentPulseValue {
            get {
                return ResourceManager.GetString("TECAM_D22_YCurrentPulseValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前段区间索引 的本地化字符串。
        /// </summary>
        public static string TECAM_D24_YStageIndex {
            get {
                return ResourceManager.GetString("TECAM_D24_YStageIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前运动周期 的本地化字符串。
        /// </summary>
        public static string TECAM_D26_PeriodTotal {
            get {
                return ResourceManager.GetString("TECAM_D26_PeriodTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 执行凸轮总校正量 的本地化字符串。
        /// </summary>
        public static string TECAM_D28_CorrectiveTotallyVolumn {
            get {
                // Key literal kept verbatim. It is the lookup name, and it must equal the resource
                // entry exactly.
                return ResourceManager.GetString("TECAM_D28_CorrectiveTotallyVolumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 速度拟合中速度补偿总量 的本地化字符串。
        /// </summary>
        public static string TECAM_D30_VelocityFixVolume {
            get {
                return ResourceManager.GetString("TECAM_D30_VelocityFixVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前X轴返回脉冲量 的本地化字符串。
        /// </summary>
        public static string TECAM_D4_XPulseCount {
            get {
                return ResourceManager.GetString("TECAM_D4_XPulseCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跟随运动X轴相位 的本地化字符串。
        /// </summary>
        public static string TECAM_D48_XType {
            get {
                return ResourceManager.GetString("TECAM_D48_XType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跟随运动X轴相对指定相位点偏移 的本地化字符串。
        /// </summary>
        public static string TECAM_D50_XPosIndex {
            get {
                return ResourceManager.GetString("TECAM_D50_XPosIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复位接近位置 的本地化字符串。
        /// </summary>
        public static string TECAM_D6_XPhasePosition {
            get {
                return ResourceManager.GetString("TECAM_D6_XPhasePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 激活后使用校正电路完成定位 的本地化字符串。
        /// </summary>
        public static string TECAM_D72_FixSignal {
            get {
                return ResourceManager.GetString("TECAM_D72_FixSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CAM起停信号地址 的本地化字符串。
        /// </summary>
        public static string TECAM_D74_CAMStartSignal {
            get {
                return ResourceManager.GetString("TECAM_D74_CAMStartSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CAM起停信号置位锁存地址 的本地化字符串。
        /// </summary>
        public static string TECAM_D76_CAMStartSignalAddress {
            get {
                return ResourceManager.GetString("TECAM_D76_CAMStartSignalAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 调整执行次数 的本地化字符串。
        /// </summary>
        public static string TECAM_D78_FixSignalInvokeNumber {
            get {
                return ResourceManager.GetString("TECAM_D78_FixSignalInvokeNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前Y轴返回脉冲量 的本地化字符串。
        /// </summary>
        public static string TECAM_D8_YPulseCount {
            get {
                return ResourceManager.GetString("TECAM_D8_YPulseCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 搜索输入X轴地址 的本地化字符串。
        /// </summary>
        public static string TECAM_D80_SearchXInput {
            get {
                return ResourceManager.GetString("TECAM_D80_SearchXInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 搜索输出Y轴地址 的本地化字符串。
        /// </summary>
        public static string TECAM_D82_SearchYOutput {
            get {
                return ResourceManager.GetString("TECAM_D82_SearchYOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 矫正标记信号地址 的本地化字符串。
        /// </summary>
        public static string TECAM_D84_RectifySignalLoc {
            get {
                return ResourceManager.GetString("TECAM_D84_RectifySignalLoc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 执行矫正校正电路预先反向周期数 的本地化字符串。
        /// </summary>
        public static string TECAM_D98_CAMExecutedPeriodNumber {
            get {
                return ResourceManager.GetString("TECAM_D98_CAMExecutedPeriodNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据区起始地址 的本地化字符串。
        /// </summary>
        public static string TECAM_DataAddr {
            get {
                return ResourceManager.GetString("TECAM_DataAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 用户数据标记地址 的本地化字符串。
        /// </summary>
        public static string TECAM_DataParamsAddr {
            get {
                return ResourceManager.GetString("TECAM_DataParamsAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据集合目录 的本地化字符串。
        /// </summary>
        public static string TECAM_DATASET_DirectoryPath {
            get {
                return ResourceManager.GetString("TECAM_DATASET_DirectoryPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据集初始化状态 的本地化字符串。
        /// </summary>
        public static string TECAM_DATASET_Initialize {
            get {
                // The data-set variant of TECAM_Initialize. The two keys are separate, so changing
                // one wording leaves the other unchanged.
                return ResourceManager.GetString("TECAM_DATASET_Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设输入值到数据区位置计数 的本地化字符串。
        /// </summary>
        public static string TECAM_DATASET_Initialize_Description {
            get {
                // The description paired with the data-set initialization label. It is shown
                // together with that label, so the two should be translated as a pair.
                return ResourceManager.GetString("TECAM_DATASET_Initialize_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 凸轮图示轨迹 的本地化字符串。
        /// </summary>
        public static string TECAM_Diagram {
            get {
                return ResourceManager.GetString("TECAM_Diagram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工步数据 的本地化字符串。
        /// </summary>
        public static string TECAM_DirectoryPath {
            get {
                return ResourceManager.GetString("TECAM_DirectoryPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FLYKNIFE 的本地化字符串。
        /// </summary>
        public static string TECAM_FlyKnife {
            get {
                // Upper-case mode word stored untranslated, like the other TECAM mode words below.
                // The returned text is exactly the stored entry.
                return ResourceManager.GetString("TECAM_FlyKnife", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FLYVIEW 的本地化字符串。
        /// </summary>
        public static string TECAM_FlyView {
            get {
                return ResourceManager.GetString("TECAM_FlyView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FOLLOWKNIFE 的本地化字符串。
        /// </summary>
        public static string TECAM_FollowKnife {
            get {
                return ResourceManager.GetString("TECAM_FollowKnife", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FOLLOWVIEW 的本地化字符串。
        /// </summary>
        public static string TECAM_FollowView {
            get {
                return ResourceManager.GetString("TECAM_FollowView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FREEVIEW 的本地化字符串。
        /// </summary>
        public static string TECAM_FreeView {
            get {
                return ResourceManager.GetString("TECAM_FreeView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HOLDING 的本地化字符串。
        /// </summary>
        public static string TECAM_Holding {
            get {
                // HOLDING and NOTHOLDING are separate keys. The Chinese 未保持 lives under
                // SNotHolding, so the word shown depends on which of these getters a caller uses.
                return ResourceManager.GetString("TECAM_Holding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IMMESTOP 的本地化字符串。
        /// </summary>
        public static string TECAM_ImmeStop {
            get {
                return ResourceManager.GetString("TECAM_ImmeStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化状态 的本地化字符串。
        /// </summary>
        public static string TECAM_Initialize {
            get {
                return ResourceManager.GetString("TECAM_Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化模式为INIT时保持当前值 的本地化字符串。
        /// </summary>
        public static string TECAM_Initialize_Description {
            get {
                return ResourceManager.GetString("TECAM_Initialize_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 凸轮输入长度控制 的本地化字符串。
        /// </summary>
        public static string TECAM_InputData {
            get {
                return ResourceManager.GetString("TECAM_InputData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 INVALID 的本地化字符串。
        /// </summary>
        public static string TECAM_Invalid {
            get {
                return ResourceManager.GetString("TECAM_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关键点ID 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_Id {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在左侧插入 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_InsertLeft {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_InsertLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 在右侧插入 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_InsertRight {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_InsertRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 K参数 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_K {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_K", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线型 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_LineType {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_LineType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除关键点 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_Remove {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 解析度 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_Resolution {
            get {
                // The resolution label for a key point. Like the other key-point column labels, it
                // is returned as stored and does no formatting of values.
                return ResourceManager.GetString("TECAM_KeyPoint_Resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X坐标 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_X {
            get {
                // The X and Y coordinate labels keep the Latin letters in this culture, so they
                // match axis letters used in other texts.
                return ResourceManager.GetString("TECAM_KeyPoint_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y坐标 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPoint_Y {
            get {
                return ResourceManager.GetString("TECAM_KeyPoint_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 每段的数据项数目。数据项数量应小于51 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPointCount_Comment {
            // The text sets the limit at fewer than 51 items per segment, so 50 is the largest
            // count it allows. This getter only returns the wording and enforces nothing, so
            // changing the number here changes what users are told, not what is accepted.
            get {
                return ResourceManager.GetString("TECAM_KeyPointCount_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 每段凸轮曲线解析的数据项构成。依次为X轴坐标、Y轴坐标、二阶导数系数或过渡系数、插补采样方式、轨迹余弦阻尼系数、过渡持续范围 的本地化字符串。
        /// </summary>
        public static string TECAM_KeyPointUnit_Comment {
            // The text lists six items per key point in a fixed order: X coordinate, Y coordinate,
            // second-derivative or transition factor, interpolation sampling mode, cosine damping
            // factor, and transition range. At the 50-item limit named in the count comment, that
            // order repeats fifty times. Reordering the list in a translation changes the order
            // users are told to enter.
            get {
                return ResourceManager.GetString("TECAM_KeyPointUnit_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 飞刀数量 的本地化字符串。
        /// </summary>
        public static string TECAM_KnifeNumber {
            get {
                return ResourceManager.GetString("TECAM_KnifeNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 运行总脉冲超范围错误 的本地化字符串。
        /// </summary>
        public static string TECAM_M0_Warning {
            get {
                return ResourceManager.GetString("TECAM_M0_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 初始化任务完成 的本地化字符串。
        /// </summary>
        public static string TECAM_M1_Initialize {
            get {
                // The M-numbered keys also sort as text, so M10 to M12 come between M1 and M2.
                return ResourceManager.GetString("TECAM_M1_Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 搜索跟驰方向 的本地化字符串。
        /// </summary>
        public static string TECAM_M10_SearchSignal {
            get {
                return ResourceManager.GetString("TECAM_M10_SearchSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 禁止轨迹反向 的本地化字符串。
        /// </summary>
        public static string TECAM_M11_ProhibitReverse {
            get {
                return ResourceManager.GetString("TECAM_M11_ProhibitReverse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 实时搜索寻源模式 的本地化字符串。
        /// </summary>
        public static string TECAM_M12_SearchListXAxisLocated {
            get {
                return ResourceManager.GetString("TECAM_M12_SearchListXAxisLocated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴齿轮脱开 的本地化字符串。
        /// </summary>
        public static string TECAM_M2_XYGearClose {
            get {
                return ResourceManager.GetString("TECAM_M2_XYGearClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据集执行完毕 的本地化字符串。
        /// </summary>
        public static string TECAM_M3_PeriodEnd {
            get {
                return ResourceManager.GetString("TECAM_M3_PeriodEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 调整执行中 的本地化字符串。
        /// </summary>
        public static string TECAM_M4_PhaseAdjust {
            get {
                return ResourceManager.GetString("TECAM_M4_PhaseAdjust", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据集立即停止 的本地化字符串。
        /// </summary>
        public static string TECAM_M5_StopMode {
            get {
                return ResourceManager.GetString("TECAM_M5_StopMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保持寄存器中数据并投入执行 的本地化字符串。
        /// </summary>
        public static string TECAM_M6_DataHolding {
            get {
                return ResourceManager.GetString("TECAM_M6_DataHolding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 切换到下一代号数据集 的本地化字符串。
        /// </summary>
        public static string TECAM_M7_NextPeriod {
            get {
                return ResourceManager.GetString("TECAM_M7_NextPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 校正by接近启动信号 的本地化字符串。
        /// </summary>
        public static string TECAM_M8_CorrectInitSignal {
            get {
                return ResourceManager.GetString("TECAM_M8_CorrectInitSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清空错误 的本地化字符串。
        /// </summary>
        public static string TECAM_M9_ClearError {
            get {
                return ResourceManager.GetString("TECAM_M9_ClearError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 名称 的本地化字符串。
        /// </summary>
        public static string TECAM_Name {
            get {
                return ResourceManager.GetString("TECAM_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 执行顺序 的本地化字符串。
        /// </summary>
        public static string TECAM_Order {
            get {
                return ResourceManager.GetString("TECAM_Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据区长度地址 的本地化字符串。
        /// </summary>
        public static string TECAM_ParaAddr {
            get {
                return ResourceManager.GetString("TECAM_ParaAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 段间分隔点索引序列 的本地化字符串。
        /// </summary>
        public static string TECAM_ParaIndex_Comment {
            get {
                return ResourceManager.GetString("TECAM_ParaIndex_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 禁止反转 的本地化字符串。
        /// </summary>
        public static string TECAM_Prohibit {
            get {
                // This key returns Chinese text, while NOTPROHIBIT returns an upper-case English
                // word. The two sides of this pair do not share a style in this culture.
                return ResourceManager.GetString("TECAM_Prohibit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲方向 的本地化字符串。
        /// </summary>
        public static string TECAM_PulseDirection {
            get {
                return ResourceManager.GetString("TECAM_PulseDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲数 的本地化字符串。
        /// </summary>
        public static string TECAM_PulseNumber {
            get {
                return ResourceManager.GetString("TECAM_PulseNumber", resourceCulture);
            }
        }
    }
}
