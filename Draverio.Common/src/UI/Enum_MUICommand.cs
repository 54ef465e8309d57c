/*
 * Enumerates the command identifiers the UI uses, from the main menu groups and their entries
 * through the editors' context menus, toolbars, key commands and tool windows; IMCommand carries
 * one of these in its E property, and IMCommander's CanExecute and Execute receive such commands.
 * No member has an explicit value, so each takes the integer after the one before it and the enum
 * is a single flat, ordered list. Region markers and heading comments only group the source text;
 * they add no gaps and no structure to the values.
 */
namespace Draverio.Common.UI
{
    /// <summary>
    /// The underlying type is int and no member sets a value, so None is 0, Extension 1,
    /// CodeStatics 2 and so on in source order. Inserting or deleting a member anywhere renumbers
    /// every member after it, so an integer saved earlier or cast from an int then names a
    /// different command; appending at the end keeps existing numbers. There is no [Flags]
    /// attribute, so members are single choices: combining them with | gives an unnamed number,
    /// which ToString prints as digits.
    /// </summary>
    public enum Enum_MUICommand : int
    {
        /// <summary>
        /// None is 0 and therefore also default(Enum_MUICommand): an unassigned field of this type,
        /// or an int 0 cast to it, reads as None rather than as a real command. Any use of None as
        /// meaning no command depends on it staying the first member.
        /// </summary>
        None,

        Extension,

        CodeStatics,

        InitializeAuxiliaries,       // 初始化辅助继电器

        RecoveryThumb2,       // 恢复子绘图层缩略图

        DocumentImageRedraw,       // 图像重新绘制

        DisasmFullBinaryCode,       // 反汇编完整的机器码

        TrainerSetGenerate,       // 生成示教器工程文件

        /// <summary>
        /// OpenAIConfig is 8, the last member declared before any menu group, so the eight main
        /// menu groups that follow run from G_File = 9 to G_Help = 16. Those group members are
        /// ordinary values like any command; within this type only the G_ and GI_ prefixes in their
        /// names mark them as groups.
        /// </summary>
        OpenAIConfig,       // 打开AI助手的配置界面


        ///<summary>文件菜单组</summary>
        G_File,

        ///<summary>编辑菜单组</summary>
        G_Edit,

        ///<summary>视图菜单组</summary>
        G_View,

        ///<summary>工具菜单组</summary>
        G_Tool,

        ///<summary>模拟菜单组</summary>
        G_Simulate,

        ///<summary>插件菜单组</summary>
        G_Plugin,

        ///<summary>配置菜单组</summary>
        G_Config,

        ///<summary>帮助菜单组</summary>
        G_Help,


        #region ----------------    文件菜单    ----------------

        ///<summary>文件菜单基础</summary>
        GI_FileBase,

        ///<summary>新建</summary>
        New,

        ///<summary>打开</summary>
        Open,

        ///<summary>最近打开过的</summary>
        Recent,

        ///<summary>保存</summary>
        Save,

        ///<summary>另存为</summary>
        SaveAs,

        ///<summary>另存为CalnoRioII格式</summary>
        SaveAsCalnoRioII,

        ///<summary>关闭</summary>
        Close,

        ///<summary>新建保存项</summary>
        ListAdd,

        ///<summary>新建保存项</summary>
        ItemAdd,

        ///<summary>创建无名的监视数值向导</summary>
        ItemMultiAdd,

        ///<summary>删除保存项</summary>
        ListRemove,

        ///<summary>删除保存项</summary>
        ItemRemove,

        ///<summary>搜索</summary>
        Search,

        ///<summary>输入向导</summary>
        Wizard,

        // ------------    文件 - 导入    ------------

        GI_Import,

        /// <summary>
        /// GI_Export follows GI_Import directly, so GI_Import is 32, GI_Export is 33 and
        /// ImportProject is 34; both the import entries and the export entries come after GI_Export
        /// in the numbering. Values follow declaration order only, so a range bounded by two GI_
        /// members follows this order, not the heading comments.
        /// </summary>
        GI_Export,

        ///<summary>导入工程</summary>
        ImportProject,

        ///<summary>导入程序</summary>
        ImportProgram,

        ///<summary>导入功能块</summary>
        ImportFuncBlock,

        ///<summary>导入元件列表</summary>
        ImportElemList,

        ///<summary>导入释放列表</summary>
        ImportInitList,

        ///<summary>导入监视列表</summary>
        ImportMoniList,

        ///<summary>导入图表</summary>
        ImportChart,

        ///<summary>导入图片</summary>
        ImportImage,

        ///<summary>导入库文件</summary>
        ImportLibrary,

        ///<summary>导入应用设置</summary>
        ImportAppConfig,

        // ------------    文件 - 导出    ------------

        ///<summary>导出程序</summary>
        ExportProgram,

        ///<summary>导出功能块</summary>
        ExportFuncBlock,

        ///<summary>导出元件列表</summary>
        ExportElemList,

        ///<summary>导出释放列表</summary>
        ExportInitList,

        ///<summary>导出监视列表</summary>
        ExportMoniList,

        ///<summary>导出图表</summary>
        ExportChart,

        ///<summary>导出交互列表</summary>
        ExportInteraction,

        ///<summary>导出应用设置</summary>
        ExportAppConfig,

        // ------------    文件 - 打印    ------------

        ///<summary>打印</summary>
        Print,

        ///<summary>打印预览</summary>
        PrintPreview,

        ///<summary>页面设置</summary>
        PageSetting,


        // ------------    文件 - 加密    ------------

        GI_Protect,

        ///<summary>加密整个工程</summary>
        ProtectProject,

        ///<summary>加密文件夹</summary>
        ProtectFolder,

        ///<summary>对加密功能块进行授权</summary>
        Authorize,

        #endregion

        #region ----------------    编辑菜单    ----------------

        // ------------    编辑 - 剪贴板    ------------

        GI_Clipboard,

        ///<summary>剪贴</summary>
        Cut,

        ///<summary>拷贝</summary>
        Copy,

        ///<summary>粘贴</summary>
        Paste,

        ///<summary>撤销操作</summary>
        Undo,

        ///<summary>恢复操作</summary>
        Redo,

        ///<summary>全选</summary>
        SelectAll,

        // ------------    编辑 - 查找    ------------

        GI_Find,

        ///<summary>查找</summary>
        Find,

        ///<summary>替换</summary>
        Replace,

        ///<summary>跳转</summary>
        Goto,

        // ------------    编辑 - 插入    ------------

        GI_Insert,

        // ------------    编辑 - 插入 - 对象    ------------

        GI_InsertObject,

        ///<summary>新建子例程</summary>
        InsertSub,

        ///<summary>新建功能块</summary>
        InsertFuncBlock,

        ///<summary>新建ST子程序</summary>
        InsertSTBlock,

        ///<summary>新建Modbus通讯块</summary>
        InsertModbus,

        ///<summary>新建SDO-Modbus通讯块</summary>
        InsertSDOModbus,

        ///<summary>新建元件列表</summary>
        InsertElemList,

        ///<summary>新建初始化释放列表</summary>
        InsertInitList,

        ///<summary>新建监视列表</summary>
        InsertMoniList,

        ///<summary>新建图表</summary>
        InsertChart,

        // ------------    编辑 - 插入 - 网络相关    ------------

        GI_InsertElement,

        ///<summary>插入网络</summary>
        InsertNetwork,

        ///<summary>在前面插入网络</summary>
        InsertNetworkBefore,

        ///<summary>在后面插入网络</summary>
        InsertNetworkAfter,

        ///<summary>在最后插入网络</summary>
        InsertNetworkEnd,

        ///<summary>插入行</summary>
        InsertRow,

        ///<summary>在前面插入行</summary>
        InsertRowBefore,

        ///<summary>在后面插入行</summary>
        InsertRowAfter,

        ///<summary>在最后插入行</summary>
        InsertRowEnd,

        ///<summary>插入列</summary>
        InsertColumn,

        ///<summary>在左边插入列</summary>
        InsertColumnBefore,

        ///<summary>在右边插入列</summary>
        InsertColumnAfter,

        ///<summary>插入分支</summary>
        InsertBranch,

        ///<summary>插入横条线</summary>
        InsertHLine,

        ///<summary>插入竖条线</summary>
        InsertVLine,

        // ------------    编辑 - 插入 - 网络单元    ------------

        GI_InsertUnit,

        ///<summary>插入常开触点</summary>
        InsertLD,

        ///<summary>插入常闭触点</summary>
        InsertLDI,

        ///<summary>插入符合条件立即为真的常开触点</summary>
        InsertLDIM,

        ///<summary>插入符合条件立即为真的常闭触点</summary>
        InsertLDIIM,

        ///<summary>插入上升沿触点</summary>
        InsertLDP,

        ///<summary>插入下降沿触点</summary>
        InsertLDF,

        ///<summary>插入上升沿脉冲</summary>
        InsertMEP,

        ///<summary>插入下降沿脉冲</summary>
        InsertMEF,

        ///<summary>插入反置节点</summary>
        InsertINV,

        ///<summary>插入输出线圈</summary>
        InsertOUT,

        ///<summary>插入符合条件立即为真的输出线圈</summary>
        InsertOUTIM,

        ///<summary>将可编程逻辑控制面板上的块拷贝至工程导航面板的网络列表</summary>
        InsertProjTreeNetwork,


        // ------------    编辑 - 移除    ------------

        GI_Remove,

        // ------------    编辑 - 移除 - 对象    ------------

        GI_RemoveObject,

        ///<summary>移除对象</summary>
        Remove,

        ///<summary>移除子例程</summary>
        RemoveSub,

        ///<summary>移除功能块</summary>
        RemoveFuncBlock,

        ///<summary>移除Modbus通讯块</summary>
        RemoveModbus,

        ///<summary>移除SDO-Modbus通讯块</summary>
        RemoveSDOModbus,

        ///<summary>移除一个元件列表</summary>
        RemoveElemList,

        ///<summary>移除初始化释放列表</summary>
        RemoveInitList,

        ///<summary>移除监视列表</summary>
        RemoveMoniList,

        ///<summary>移除一个图表</summary>
        RemoveChart,

        ///<summary>移除一个图片</summary>
        RemoveImage,

        // ------------    编辑 - 移除 - 网络相关    ------------

        GI_RemoveElement,

        ///<summary>移除网络</summary>
        RemoveNetwork,

        ///<summary>移除行</summary>
        RemoveRow,

        ///<summary>移除列</summary>
        RemoveColumn,

        // ------------    编辑 - 移除 - 网络单元    ------------

        RemoveUnit,

        ///<summary>将左边的网络合并（将该网络置空并与左边的网络合并）</summary>
        RemoveVLine,


        // ------------    编辑 - 插入/移除 - SFC相关    ------------

        ///<summary>插入步</summary>
        SfcInsertStep,

        ///<summary>插入过渡</summary>
        SfcInsertTran,

        ///<summary>插入跳转命令</summary>
        SfcInsertJump,

        ///<summary>插入竖条线</summary>
        SfcInsertVLine,

        ///<summary>插入上边的横条线</summary>
        SfcInsertHLine1,

        ///<summary>插入上边的横条线</summary>
        SfcInsertHLine2,

        #endregion


        #region ----------------    视图菜单    ----------------

        /// <summary>
        /// GI_ProgramStyle opens the view region. ProgramSTL, ProgramLAD and ProgramFBD after it
        /// are three consecutive values, so ProgramSTL + 1 is ProgramLAD and ProgramSTL + 2 is
        /// ProgramFBD; arithmetic like that holds only while their order stays as it is.
        /// </summary>
        GI_ProgramStyle,

        ///<summary>语句表(STL)</summary>
        ProgramSTL,

        ///<summary>梯形图(LAD)</summary>
        ProgramLAD,

        ///<summary>功能块图(FBD)</summary>
        ProgramFBD,


        // ------------    视图 - 视窗    ------------

        GI_ViewWindow,

        // ------------    视图 - 组件    ------------

        GI_ViewComponent,

        ///<summary>工程向导窗口</summary>
        ShowProjTree,

        ///<summary>元件列表窗口</summary>
        ShowElemList,

        ///<summary>初始化列表窗口</summary>
        ShowInitList,

        ///<summary>程序检测窗口</summary>
        ShowErrorList,

        ///<summary>监视列表窗口</summary>
        ShowMoniList,

        ///<summary>断点窗口</summary>
        ShowBreakpoint,

        ///<summary>图表窗口</summary>
        ShowChart,

        ///<summary>比较窗口</summary>
        ShowCompare,

        ///<summary>变量列表窗口</summary>
        ShowVarList,

        ///<summary>SFC图元窗口</summary>
        ShowSfcEditor,

        ///<summary>交互列表窗口</summary>
        ShowInteraction,

        // ------------    视图 - 缩放    ------------

        GI_Scale,

        ///<summary>放大</summary>
        ScaleUp,

        ///<summary>缩小</summary>
        ScaleDown,

        ///<summary>全屏显示</summary>
        FullScreen,

        // ------------    视图 - 标签显示    ------------

        GI_LabelShow,

        ///<summary>切换元件显示模式</summary>
        SwitchShowLabelAndAddress,

        ///<summary>显示元件的地址</summary>
        ShowAddress,

        ///<summary>显示元件的注释</summary>
        ShowLabel,

        ///<summary>显示元件的地址和注释</summary>
        ShowLabelAndAddress,

        // ------------    视图 - 使用标签    ------------

        GI_Label,

        ///<summary>应用符合的标签</summary>
        ApplyLabel,

        ///<summary>将出现的未定义的标签自动创建注释</summary>
        CreateUndefinedLabelList,

        ///<summary>将所有的标签情况统计出来</summary>
        ShowLabelList,


        // ------------    视图 - 注释显示    ------------

        GI_CommentShow,

        ///<summary>显示图形化注释</summary>
        ShowDiagramComment,

        ///<summary>显示网络注释</summary>
        ShowNetworkComment,

        ///<summary>显示当前网络的图形化注释与网络注释</summary>
        ShowElementComment,


        // ------------    视图 - 书签    ------------

        GI_BookLabel,

        ///<summary>切换书签状态</summary>
        BookLabelChange,

        ///<summary>移除所有书签</summary>
        BookLabelRemoveAll,

        ///<summary>前往上一个书签</summary>
        BookLabelPrevious,

        ///<summary>前往下一个书签</summary>
        BookLabelNext,


        // ------------    工具 - 操作    ------------

        GI_Opeartion,

        ///<summary>将PLC运行</summary>
        PLCRun,

        ///<summary>将PLC停止</summary>
        PLCStop,

        ///<summary>编译程序</summary>
        Compile,

        ///<summary>编译库</summary>
        PackLibrary,

        // ------------    工具 - 传送    ------------

        GI_Transform,

        ///<summary>上传</summary>
        Upload,

        ///<summary>下载</summary>
        Download,

        ///<summary>监控</summary>
        Monitor,

        ///<summary>停止监控</summary>
        MonitorStop,

        ///<summary>在线编辑</summary>
        EditProgram,

        ///<summary>串口或网口通讯测试</summary>
        CommTest,

        ///<summary>通讯探测</summary>
        CommDetect,

        ///<summary>探测设备</summary>
        CommDetectDevicesInNetwork,

        // ------------    工具 - 操作2    ------------

        GI_Operation2,

        ///<summary>恢复出厂设置</summary>
        ResetFactory,

        ///<summary>获取PLC或扩展模块的信息</summary>
        GetPLCVersion,

        ///<summary>获取PLC硬件故障码</summary>
        GetHardFault,

        ///<summary>监控PLC的重要信号</summary>
        DownloadSuperior,

        ///<summary>生成可以直接通过U盘传输给HMI的文件</summary>
        GenerateUsbFile,

        ///<summary>切换HMI的USB接口到传输给HMI的模式</summary>
        SwitchUsb2Hmi,

        ///<summary>切换HMI的USB接口到传输给PLC的模式</summary>
        SwitchUsb2Plc,

        ///<summary>呼出调试器</summary>
        CommDebugger,


        // ------------    模拟器 - 模拟状态    ------------

        GI_SimulateStatus,

        ///<summary>模拟</summary>
        SimulateStart,

        ///<summary>暂停</summary>
        SimulatePause,

        ///<summary>停止</summary>
        SimulateStop,

        // ------------    模拟器 - 步进方式    ------------

        GI_StepOperation,

        ///<summary>跳转到当前</summary>
        GotoCurrent,

        ///<summary>步进：面对当前的条目进行执行</summary>
        StepFace,

        ///<summary>步入：对当前条目中的元件进行计算（在步进模式下按下的同时，鼠标置于元件上）</summary>
        StepEnter,

        ///<summary>跳出：将当前网络执行完毕并停在调用此次运行的位置后面（在步进模式下，调用相应子程序或功能块的时候可用）</summary>
        JumpOut,

        // ------------    模拟器 - 断点操作    ------------

        GI_Breakpoint,

        ///<summary>创建断点</summary>
        BpCreate,

        ///<summary>移除断点</summary>
        BpRemove,

        ///<summary>移除所有断点</summary>
        BpRemoveAll,

        ///<summary>禁用断点</summary>
        BpUnactive,

        ///<summary>开启断点</summary>
        BpActive,


        // ------------    工具 - 操作    ------------

        GI_Language,

        // ------------    工具 - 语言    ------------

        ///<summary>将语言切换至English</summary>
        LangEng,

        ///<summary>将语言切换至简体中文</summary>
        LangCns,

        ///<summary>将语言切换至繁體中文</summary>
        LangRus,

        ///<summary>将语言切换至Türkçe</summary>
        LangTur,

        // ------------    工具 - 公司样式    ------------

        GI_CompanyStyle,    // 公司样式

        ///<summary>将《公司样式》切换至自有样式</summary>
        CompanyStyle_Norrotor,

        ///<summary>将《公司样式》切换至“西门子”</summary>
        CompanyStyle_Siemens,

        ///<summary>将《公司样式》切换至“三菱”</summary>
        CompanyStyle_MITSUBISHI,

        ///<summary>将《公司样式》切换至“CoDeSys”</summary>
        CompanyStyle_CoDeSys,


        // ------------    工具 - 样板    ------------

        GI_LayoutStyle,     // 界面样板

        ///<summary>将《界面样板》切换至”SIMATIC“</summary>
        LayoutStyle_Siemens,

        ///<summary>将《界面样板》切换至”传统“</summary>
        LayoutStyle_Tranditional,


        // ------------    工具 - 设定    ------------

        GI_Pulse,    // 设定

        ///<summary>使用文件打开工具编辑当前工程文件的XML配置文件</summary>
        PlaneSystem,

        ///<summary>配置控制台显示的图片内容</summary>
        HMIImage,

        ///<summary>脉冲虚拟轴设定</summary>
        PlsVirtualAxisSetting,


        /// <summary>
        /// GI_Setting comes directly after the pulse setting entries and is a separate value from
        /// GI_Pulse, although their trailing comments read the same; a switch has to list each of
        /// them on its own.
        /// </summary>
        GI_Setting,    // 设定

        ///<summary>通讯设定</summary>
        CommSetting,

        ///<summary>应用设定</summary>
        AppSetting,

        ///<summary>PLC设定</summary>
        PlcSetting,

        // ------------    网站    ------------

        GI_Web,

        ///<summary>链接到免费工业互联网平台（需要联网）</summary>
        Webside,

        // ------------    帮助    ------------

        GI_Help,

        ///<summary>链接到帮助文档（需要联网）</summary>
        Help,

        ///<summary>关于这个工具……</summary>
        About,

        #endregion


        // 工作区组件的菜单

        // 元件列表

        ValElemListAdd,

        /// <summary>
        /// The ValElem, ValInit and ValMoni members are distinct from the file menu's ListAdd,
        /// ItemAdd, ItemRemove, Search and Wizard, even where the actions read alike; a switch case
        /// or dictionary key of ItemAdd does not match ValElemItemAdd, and the other way round.
        /// </summary>
        ValElemItemAdd,

        ValElemItemMultiAdd,

        ValElemWizard,

        ValElemListRemove,

        ValElemItemRemove,

        ValElemSearch,

        ValElemUsedVisibleOnly,

        ValElemCommentVisibleOnly,

        // 初始化链表

        ValInitListAdd,

        ValInitItemAdd,

        ValInitWizard,

        ValInitListRemove,

        ValInitItemRemove,

        ValInitLoadPlc,

        ValInitSearch,

        // 监视列表

        ValMoniListAdd,

        /// <summary>
        /// Of the three value lists, the monitor list has the most members: sixteen consecutive
        /// values from ValMoniListAdd to ValMoniUnlockAll, against nine ValElem and seven ValInit
        /// members, including the lock, unlock and set-value entries.
        /// </summary>
        ValMoniItemAdd,

        ValMoniMultiAdd,

        ValMoniQuickAdd,

        ValMoniWizard,

        ValMoniListRemove,

        ValMoniItemRemove,

        ValMoniSearch,

        ValMoniClearTable,

        ValMoniListRemoveAll,

        ValMoniSetValue,

        ValMoniSetAllValue,

        ValMoniLockOn,

        ValMoniLockOff,

        ValMoniUnlock,

        ValMoniUnlockAll,


        // 梯形图参数组件用

        LadArgAdd,

        LadArgRemove,

        // 网络单元菜单

        UnitCut,     // 剪切一个单元

        /// <summary>
        /// UnitCut, UnitCopy, UnitPaste and UnitDelete are separate from the clipboard group's Cut,
        /// Copy and Paste and from Cut_CAD, Copy_CAD and Paste_CAD declared near the end; each
        /// context has values of its own.
        /// </summary>
        UnitCopy,     // 复制一个单元

        UnitPaste,     // 粘贴一个单元

        UnitDelete,     // 删除单元

        // 线操作菜单

        GI_UnitOperation,     // 线操作菜单组

        /// <summary>
        /// The four Line members and the four Move members each run up, down, left, right, so for
        /// every direction the Move value is the Line value + 4 (MoveLeft is LineLeft + 4); mapping
        /// between the two sets by offset holds only while both keep this order.
        /// </summary>
        LineUp,       // 上线，意为绘制该单元上面的线

        LineDown,     // 下线，意为绘制该单元下面的线

        LineLeft,     // 左线，意为绘制该单元左面的线

        LineRight,    // 右线，意为绘制该单元右面的线

        MoveUp,       // 上移，意为移动该单元上面的线

        MoveDown,     // 下移，意为移动该单元下面的线

        MoveLeft,     // 左移，意为移动该单元左面的线

        MoveRight,    // 右移，意为移动该单元右面的线

        // 行操作菜单

        GI_RowInsert,  // 行插入菜单

        /// <summary>
        /// The members ending in 5 (GI_RowInsert5, RowInsertBefore5 to RowInsertEnd5,
        /// GI_NetInsert5, NetInsertBefore5 to NetInsertEnd5) are values apart from GI_RowInsert,
        /// InsertRowBefore, InsertNetworkBefore and the other insert members; the suffix is part of
        /// the name only.
        /// </summary>
        GI_RowInsert5,  // 行插入菜单(梯形图菜单)

        RowInsertBefore5,  // 往前插入一行(梯形图菜单)

        RowInsertAfter5,  // 往后插入一行(梯形图菜单)

        RowInsertEnd5,  // 在末尾插入一行(梯形图菜单)

        RowDelete,  // 删除行


        // 列操作菜单

        GI_ColInsert,  // 插入列

        ColDelete,  // 删除列


        // 网络操作菜单

        GI_NetInsert,  // 网络插入菜单

        /// <summary>
        /// NetInsertBefore5, NetInsertAfter5 and NetInsertEnd5 follow the same Before, After, End
        /// order as the row triple, and with RowDelete, GI_ColInsert, ColDelete, GI_NetInsert and
        /// GI_NetInsert5 between them, NetInsertBefore5 is RowInsertBefore5 + 8.
        /// </summary>
        GI_NetInsert5,  // 网络插入菜单(梯形图菜单)

        NetInsertBefore5,  // 往前插入网络(梯形图菜单)

        NetInsertAfter5,  // 往后插入网络(梯形图菜单)

        NetInsertEnd5,  // 最后插入网络(梯形图菜单)

        NetDelete,  // 删除网络

        NetCut,  // 剪切网络

        NetCopy,  // 复制网络

        NetMerge,  // 合并网络

        NetSplit,  // 拆分网络

        // 注释操作菜单

        GI_LineComment,  // 行注释菜单组

        /// <summary>
        /// Line comments get Before, After and End members, while the unit comment group that
        /// follows has only UnitCommentBefore and UnitCommentAfter.
        /// </summary>
        LineCommentBefore,  // 往前插入一个注释

        LineCommentAfter,  // 往后插入一个注释

        LineCommentEnd,  // 末尾插入一个注释

        GI_UnitComment,  // 单元注释菜单组

        UnitCommentBefore,  // 往前插入一个注释

        UnitCommentAfter,  // 往后插入一个注释

        /// <summary>
        /// Expand, Collapse, ExpandAll and CollapseAll follow their group member directly;
        /// EXPAND_TEXTBOX, COLLAPS_TEXTBOX and their ALL forms near the end are separate values.
        /// </summary>
        GI_ExpandCollapse,  // 行列扩展收缩菜单组

        Expand,  // 展开一行或者一列

        Collapse,  // 收缩一行或者一列

        ExpandAll,  // 展开所有行

        CollapseAll,  // 收缩所有行

        // 一些其他的操作

        NetDisable,  // 让该行无效

        /// <summary>
        /// SymbolCreate to SymbolUnforceAll are eight consecutive values; SymbolWriteMemoryLock,
        /// declared near the end, lies outside that run, so a range test from SymbolCreate to
        /// SymbolUnforceAll does not include it.
        /// </summary>
        SymbolCreate,  // 创建符号

        SymbolModify,  // 修改符号

        SymbolSelect,  // 选择元件符号事件

        SymbolChangeValue,  // 修改元件数值

        SymbolSwitchOn,  // 强制置位(内部开关的强制)

        SymbolSwitchOff, // 强制复位(内部开关的强制)

        SymbolUnforce,  // 清除强制

        SymbolUnforceAll,  // 清除所有强制

        // 特殊键用命令，——以下里面如果出现了上下左右，均指按键方向，而非坐标系方向。

        ColumnHome,  // 列首

        /// <summary>
        /// ColumnHome to RowEnd are six key commands; PageUp and PageDown here are different values
        /// from ScrollBar_PageUp and ScrollBar_PageDown and from PREV_PAGE and NEXT_PAGE near the
        /// end.
        /// </summary>
        ColumnEnd,  // 列尾

        PageUp,  // 向上翻页

        PageDown,  // 向下翻页

        RowHome,  // 行首

        RowEnd,  // 行尾

        // 编辑程序时用来切换功能块的命令，快捷键只有在相同语言间才能作用，切换程序时必须用工具条等方法

        ProgramPrevious,  // 往前跳转(如果当前是STL，则转到MAIN程序。否则就是相同语言间，转到上一个程序)

        ProgramNext,  // 往后跳转(如果当前是STL，则转到第一个子程序。否则就是相同语言间，转到下一个程序)

        // 梯形图及功能块图用的插入符号

        FbdInsertAnd,  // 插入与符号

        /// <summary>
        /// FbdInsertAnd to FbdRemoveArgument are ten consecutive values;
        /// FbdArgumentInsertInCurBase, FbdArgumentInsertInNewBase and FbdArgumentInsertInNewArg,
        /// declared near the end, lie far outside that run.
        /// </summary>
        FbdInsertOr,  // 插入或符号

        FbdConvertNot,  // 变换逻辑反应

        FbdConvertImme,  // 变换是否立即执行

        FbdConvertRisingEdge,  // 变换上升沿响应

        FbdConvertFallingEdge,  // 变换下降沿响应

        FbdInsertArgumentBefore,  // 在之前添加一个参数

        FbdInsertArgumentAfter,  // 在之后添加一个参数

        FbdInsertArgumentEnd,  // 在末尾添加一个参数

        FbdRemoveArgument,  // 删除一个参数

        // 错误修复菜单

        StFixingError,

        /// <summary>ST编辑器-D-O</summary>
        StbShowInTab,

        // Modbus

        ModbusItemCreate,

        /// <summary>
        /// The seven ModbusItem members are consecutive from ModbusItemCreate to ModbusItemLast;
        /// Modbus_切换地址类型 and Modbus_切换数据格式 near the end use another prefix and lie outside that
        /// run.
        /// </summary>
        ModbusItemInsert,

        ModbusItemRemove,

        ModbusItemUp,

        ModbusItemDown,

        ModbusItemFirst,

        ModbusItemLast,

        // 滚动条

        ScrollBar_LineUp,

        /// <summary>
        /// ScrollBar_LineUp to ScrollBar_Here are thirteen consecutive values: four line steps and
        /// four page steps, each in the order up, down, left, right, so ScrollBar_PageLeft is
        /// ScrollBar_LineLeft + 4, then the two horizontal ends, top, bottom and Here.
        /// </summary>
        ScrollBar_LineDown,

        ScrollBar_LineLeft,

        ScrollBar_LineRight,

        ScrollBar_PageUp,

        ScrollBar_PageDown,

        ScrollBar_PageLeft,

        ScrollBar_PageRight,

        ScrollBar_LeftEnd,

        ScrollBar_RightEnd,

        ScrollBar_Top,

        ScrollBar_Bottom,

        ScrollBar_Here,

        // 右键菜单

        CtxMenu_Rename,

        /// <summary>
        /// CtxMenu_Delete is a value apart from the plain Delete member near the end and from
        /// UnitDelete, NetDelete and RowDelete; matching one does not match the others.
        /// </summary>
        CtxMenu_Delete,

        CtxMenu_Properties,

        CtxMenu_Add,

        CtxMenu_AddItem,

        CtxMenu_AddFolder,

        CtxMenu_ShowAllItems,

        CtxMenu_CreateParamsFunc,

        // 停泊区

        Dock_Float,

        Dock_Pinned,

        Dock_AutoHide,

        Dock_Hide,

        // 最大区域

        MainTab_Float,

        /// <summary>
        /// MainTab_Float to MainTab_MoveVertical are four consecutive values, but MainTab_Previous,
        /// MainTab_Next, MainTab_Close and MainTab_CloseAll are declared near the end, so the
        /// MainTab_ prefix does not mark one contiguous range and a bounds check on values would
        /// leave those four out.
        /// </summary>
        MainTab_Pinned,

        MainTab_MoveHorizontal,

        MainTab_MoveVertical,


        // 自动生成的数据网格的命令

        DataGrid_MoveUp,

        /// <summary>
        /// The seven DataGrid_ members are consecutive command values; they have no numeric
        /// relation to the separate Enum_MDataGrid option enum.
        /// </summary>
        DataGrid_MoveDown,

        DataGrid_MoveTop,

        DataGrid_MoveBottom,

        DataGrid_Insert,

        DataGrid_Remove,

        DataGrid_Create,


        // 元件监视模块的命令

        Unlock,

        /// <summary>
        /// Unlock, UnlockAll, SetValue and SetValueAll are values apart from ValMoniUnlock,
        /// ValMoniUnlockAll, ValMoniSetValue and ValMoniSetAllValue; SetValueAll and
        /// ValMoniSetAllValue also order their words differently, so a name search for one spelling
        /// misses the other.
        /// </summary>
        UnlockAll,

        SetValue,

        SetValueAll,


        //HelpWeb，帮助用网页用菜单
        HelpWeb_Back,

        HelpWeb_Next,

        HelpWeb_Home,

        HelpWeb_Print,


        //顶条工具栏
        ToplineBar_ShowContextMenu,

        /// <summary>
        /// ToplineBar_ShowContextMenu to ToplineBar_AutoHideToolBar are five consecutive values;
        /// ToplineBar_Reset and ToplineBar_Lock are declared near the end and fall outside that
        /// run.
        /// </summary>
        ToplineBar_Upside,

        ToplineBar_Downside,

        ToplineBar_Setting,

        ToplineBar_AutoHideToolBar,


        // 工程比较

        GI_ProjectCompare,

        /// <summary>打开工程比较窗口</summary>
        ProjectCompareShowWindow,

        /// <summary>载入本地工程</summary>
        ProjectCompareFromLocalFile,

        /// <summary>从PLC上传工程</summary>
        ProjectCompareFromUpload,

        /// <summary>执行工程比较</summary>
        ProjectCompareLooking,

        /// <summary>查看上一个区域</summary>
        ProjectCompareLookingPrevious,

        /// <summary>查看下一个区域</summary>
        ProjectCompareLookingNext,

        /// <summary>首条工程比较区域</summary>
        ProjectCompareHome,

        /// <summary>关闭工程比较窗口</summary>
        ProjectCompareClose,


        // 编辑器2

        #region 编辑器2

        // 编辑器2 - 编程语言

        // 编辑器2 - CodeSys - 通用

        /// <summary>选择框里插入</summary>
        CodeSysV3_InsertNetworkBefore,

        /// <summary>选择框后插入</summary>
        CodeSysV3_InsertNetworkAfter,

        /// <summary>
        /// Every member from CodeSysV3_InsertNetworkBefore to CodeSysV3_LibraryResources carries
        /// the CodeSysV3_ prefix and forms one run; the CODES_, CodeSys_, CodeSys_Unit_ and CodeSys
        /// members with no underscore come after it and are other names.
        /// </summary>
        CodeSysV3_InsertLabel,

        CodeSysV3_SwitchSegmentCommentStatus,


        // 编辑器2 - CodeSys - 梯形图

        /// <summary>插入计算框（带输出的框）</summary>
        CodeSysV3_InsertCalculateBlock,

        /// <summary>插入空白的计算框（带输出的框）</summary>
        CodeSysV3_InsertEmptyCalculateBlock,

        /// <summary>插入功能块</summary>
        CodeSysV3_InsertFunctionBlockWithEN,

        /// <summary>插入程序块</summary>
        CodeSysV3_InsertExecuteBox,

        /// <summary>插入输出线圈</summary>
        CodeSysV3_InsertCoil,

        /// <summary>插入置位线圈</summary>
        CodeSysV3_InsertSet,

        /// <summary>插入复位线圈</summary>
        CodeSysV3_InsertReset,

        /// <summary>插入跳转</summary>
        CodeSysV3_InsertJump,

        /// <summary>插入返回</summary>
        CodeSysV3_InsertReturn,

        /// <summary>插入触点</summary>
        CodeSysV3_InsertContact,

        /// <summary>插入常闭触点</summary>
        CodeSysV3_InsertReverseContact,

        /// <summary>插入右侧触点</summary>
        CodeSysV3_InsertRightContact,

        /// <summary>插入并联触点</summary>
        CodeSysV3_InsertParallelContact,

        /// <summary>插入反转并联触点</summary>
        CodeSysV3_InsertReverseParallelContact,

        /// <summary>插入向上并联触点</summary>
        CodeSysV3_InsertUpwardParallelContact,

        /// <summary>插入反转向上并联触点</summary>
        CodeSysV3_InsertUpwardReverseParallelContact,

        /// <summary>插入折线</summary>
        CodeSysV3_TurnTo,

        /// <summary>插入输入变量</summary>
        CodeSysV3_InsertInput,

        /// <summary>插入输出变量</summary>
        CodeSysV3_InsertOutput,

        /// <summary>插入分支</summary>
        CodeSysV3_InsertBranch,

        /// <summary>插入赋值（输入操作框）</summary>
        CodeSysV3_InsertAssignment,

        /// <summary>以组添加梯形图触点</summary>
        CodeSysV3_PasteContact_Group,

        /// <summary>以下行添加梯形图触点</summary>
        CodeSysV3_PasteContactDownward,

        /// <summary>以右行添加梯形图触点</summary>
        CodeSysV3_PasteContactRightward,     // 以右行添加梯形图触点

        /// <summary>以上行添加梯形图触点</summary>
        CodeSysV3_PasteContactUpward,

        /// <summary>取反</summary>
        CodeSysV3_Reverse,

        /// <summary>上下沉检测触点</summary>
        CodeSysV3_EdgeDetect,     // 上下沉检测触点

        /// <summary>
        /// CodeSysV3_SetAndReset is one value, distinct from CodeSysV3_InsertSet and
        /// CodeSysV3_InsertReset above it.
        /// </summary>
        CodeSysV3_SetAndReset,

        CodeSysV3_InsertParallelBox,

        CodeSysV3_RemoveUnusedArguments,


        // 编辑器2 - CodeSys - SFC块

        /// <summary>插入入口步操作</summary>
        CodeSysV3_SfcInitStep,

        /// <summary>在当前步增加入口操作</summary>
        CodeSysV3_SfcAddEntryAction,

        /// <summary>在当前步增加出口操作</summary>
        CodeSysV3_SfcAddExitAction,

        /// <summary>插入步+过渡</summary>
        CodeSysV3_SfcInsertStepTran,

        /// <summary>在后面插入步+过渡</summary>
        CodeSysV3_SfcInsertStepTranAfter,

        /// <summary>插入并行</summary>
        CodeSysV3_SfcParallel,

        /// <summary>
        /// SFC commands appear under several names: SfcInsert in the edit region, CodeSysV3_Sfc
        /// here, CodeSysInsertSfc and SfcIns further down, Insert_Sfc after the AI region, SFCVIEW_
        /// and SFC_ near the end. Each spelling is its own value, so handling every SFC edit takes
        /// members from each of these sets.
        /// </summary>
        CodeSysV3_SfcAlternative,

        CodeSysV3_SfcInsertBranch,

        CodeSysV3_SfcInsertBranchAfter,

        CodeSysV3_SfcInsertAssocienceAction,

        CodeSysV3_SfcInsertAssocienceActionAfter,

        CodeSysV3_SfcInsertMacro,

        CodeSysV3_SfcInsertMacroAfter,

        CodeSysV3_SfcEnterMacro,

        CodeSysV3_SfcLeaveMacro,


        // 编辑器2 - CodeSys - CFC块

        /// <summary>选择</summary>
        CodeSysV3_CfcMouse,

        /// <summary>控制点</summary>
        CodeSysV3_CfcControlPoint,

        /// <summary>
        /// CodeSysV3_CfcMouse to CodeSysV3_CfcOutputPin are fourteen consecutive values, from
        /// CfcMouse and CfcControlPoint through the input and output pins.
        /// </summary>
        CodeSysV3_CfcInput,

        CodeSysV3_CfcOutput,

        CodeSysV3_CfcBlock,

        CodeSysV3_CfcJump,

        CodeSysV3_CfcReturn,

        CodeSysV3_CfcCombiner,

        CodeSysV3_CfcSelector,

        CodeSysV3_CfcComment,

        CodeSysV3_CfcConnectLabel,

        CodeSysV3_CfcConnectLabelLibrary,

        CodeSysV3_CfcInputPin,

        CodeSysV3_CfcOutputPin,


        // 编辑器2 - CodeSys - 工程树

        CodeSysV3_CreateObject,

        /// <summary>
        /// CodeSysV3_CreateObject to CodeSysV3_AddLookup are eleven consecutive values, with
        /// RenameObject and AddLookup in the same run as the Create members; the ProjTree_ members
        /// near the end are a different set.
        /// </summary>
        CodeSysV3_CreateFolder,

        CodeSysV3_CreatePOU,

        CodeSysV3_CreateAction,

        CodeSysV3_CreateMethod,

        CodeSysV3_CreateProperty,

        CodeSysV3_CreateTransform,

        CodeSysV3_CreateDataType,

        CodeSysV3_CreateVisualization,

        CodeSysV3_RenameObject,

        CodeSysV3_AddLookup,

        // 编辑器2 - CodeSys - 工具菜单

        // 监控

        /// <summary>写入当前组的值</summary>
        CodeSysV3_WriteAllPrepareValue,

        /// <summary>强制当前组的值</summary>
        CodeSysV3_ForceAllPrepareValue,

        /// <summary>强制到下载值</summary>
        CodeSysV3_UnforceAll,

        /// <summary>监控外显模式控制</summary>
        CodeSysV3_ShowMode,

        /// <summary>显示模式二进制</summary>
        CodeSysV3_Bin,

        /// <summary>显示模式十进制</summary>
        CodeSysV3_Dec,

        /// <summary>显示模式十六进制</summary>
        CodeSysV3_Hex,



        // 编辑器2 - CodeSys - 库操作

        CodeSysV3_AddLibrary,

        /// <summary>
        /// The six library members from CodeSysV3_AddLibrary to CodeSysV3_LibraryResources end the
        /// CodeSysV3_ run; ImportLibrary and PackLibrary are other values.
        /// </summary>
        CodeSysV3_RemoveLibrary,

        CodeSysV3_LibraryAttributes,

        CodeSysV3_LibraryInformation,

        CodeSysV3_PlaceFolder,

        CodeSysV3_LibraryResources,


        // 编辑器2 - CodeSys - POU 工具箱 (CsToolBoxTreeView)

        CODES_POU_PROPERTY,
        /// <summary>
        /// The upper-case CODES_ members are thirteen consecutive values from CODES_POU_PROPERTY to
        /// CODES_CFC_INOUT_VARIABLE.
        /// </summary>
        CODES_POU_VARIABLE,
        CODES_POU_COMMENT,
        CODES_LAD_NETWORK_COMMENT,
        CODES_LAD_BRANCHP,
        CODES_LAD_BRANCHN,
        CODES_CFC_MACRO,
        CODES_CFC_IN_LABEL,
        CODES_CFC_IN_CONSTANT,
        CODES_CFC_OUT_LABEL,
        CODES_CFC_OUT_CONSTANT,
        CODES_CFC_INOUT_LABEL,
        CODES_CFC_INOUT_VARIABLE,


        // 编辑器2 - CodeSys - POU 网络 (PouGraphicView, PouNetDropView, PouNetCtxMenu)

        CodeSys_NoneExecute,
        /// <summary>
        /// CodeSys_NoneExecute to CodeSys_RemoveOutput (fifteen values) and PouInsertUp to
        /// PouInsertStartHere (four values) form one run of nineteen; the PouInsert members there
        /// have no CodeSys prefix.
        /// </summary>
        CodeSys_ContactStyle,
        CodeSys_CoilStyle,
        CodeSys_BlockStyle,
        CodeSys_AddExecuteOutput,
        CodeSys_RemoveExecuteOutput,
        CodeSys_DeleteLine,
        CodeSys_InsertVarTable,
        CodeSys_ReplaceVarTable,
        CodeSys_AddLeftCoil,
        CodeSys_AddRightCoil,
        CodeSys_RemoveLeftCoil,
        CodeSys_RemoveRightCoil,
        CodeSys_RemoveInput,
        CodeSys_RemoveOutput,
        PouInsertUp,
        PouInsertDown,
        PouInsertParallel,
        PouInsertStartHere,


        // 编辑器2 - CodeSys - POU 单元菜单 (PouMouseViewCtxMenu)

        CodeSys_Unit_InsertElseLine,
        /// <summary>
        /// CodeSys_Unit_ has twenty consecutive members: seventeen Insert entries followed by three
        /// Call_ property entries; CodeSys_Unit_InsertCoil is a value apart from
        /// CodeSysV3_InsertCoil and InsertOUT.
        /// </summary>
        CodeSys_Unit_InsertElseRow,
        CodeSys_Unit_InsertRiseLine,
        CodeSys_Unit_InsertRiseRow,
        CodeSys_Unit_InsertLineNumber,
        CodeSys_Unit_InsertOperator,
        CodeSys_Unit_InsertFunction,
        CodeSys_Unit_InsertCoil,
        CodeSys_Unit_InsertCallBlockFb,
        CodeSys_Unit_InsertCallBlockFc,
        CodeSys_Unit_InsertInRising,
        CodeSys_Unit_InsertInFalling,
        CodeSys_Unit_InsertEdgeClockwise,
        CodeSys_Unit_InsertEdgeAnCountClockwise,
        CodeSys_Unit_InsertEdgeCross,
        CodeSys_Unit_InsertInputExtend,
        CodeSys_Unit_InsertInputReduce,
        CodeSys_Unit_Call_OperatorProperty,
        CodeSys_Unit_Call_CoilProperty,
        CodeSys_Unit_Call_FunctionProperty,


        // 编辑器2 - CodeSys - POU SFC (PouSfcView, PouSfcCtxMenu)

        CodeSysSetFBD,
        /// <summary>
        /// CodeSysSetFBD, CodeSysSetLD and CodeSysSetSFC have no underscore after CodeSys and sit
        /// in the SFC run; ProgramSTL, ProgramLAD and ProgramFBD in the view region are different
        /// values.
        /// </summary>
        CodeSysSetLD,
        CodeSysSetSFC,
        CodeSysModeSelect,
        CodeSysModeEdit,
        CodeSysModeMove,
        CodeSysInsertSfcBranchL,
        CodeSysInsertSfcBranchA,
        CodeSysInsertSfcBranchR,
        CodeSysInsertSfcNext,
        /// <summary>
        /// The object delete members end in L, R and D, while the move members after them end in L,
        /// R, U and D, so the two sets don't line up one to one by offset.
        /// </summary>
        CodeSysInsertSfcObjDeleteL,
        CodeSysInsertSfcObjDeleteR,
        CodeSysInsertSfcObjDeleteD,
        CodeSysInsertSfcObjMoveL,
        CodeSysInsertSfcObjMoveR,
        CodeSysInsertSfcObjMoveU,
        CodeSysInsertSfcObjMoveD,
        /// <summary>
        /// SfcIns members carry no CodeSys prefix but sit inside this SFC run, between
        /// CodeSysInsertSfcObjMoveD and the CFC members; the SfcInsert members in the edit region
        /// are a separate set.
        /// </summary>
        SfcInsAuxiliaryActionTo,
        SfcInsAuxiliaryTimeTo,
        SfcInsAuxiliaryStepCondTo,
        SfcInsActionCondTo,
        SfcInsJumpBefore,
        SfcInsJumpAfter,
        SfcInsTransitionBefore,
        SfcInsTransitionAfter,
        SfcInsSeparateStart,
        SfcInsSeparateEnd,
        SfcInsParallelStart,
        SfcInsParallelEnd,


        // 编辑器2 - CodeSys - POU CFC (PouCfcView)

        X0,
        X1,
        X2,
        X6,
        X7,


        // 编辑器2 - CodeSys - 监视表 (CsMonitorTable)

        Monitor_Change,
        /// <summary>
        /// Monitor_Change to Monitor_ShowText_Comment are eight consecutive values; the Monitor_
        /// members declared near the end are other runs, and the plain Monitor and MonitorStop sit
        /// under GI_Transform.
        /// </summary>
        Monitor_NewVar,
        Monitor_NewTask,
        Monitor_DownTask,
        Monitor_ShowText,
        Monitor_ShowText_Value,
        Monitor_ShowText_Address,
        Monitor_ShowText_Comment,


        // 编辑器2 - GXW3 - 粘贴菜单

        /// <summary>以组添加梯形图触点（可以循环的添加）</summary>
        GXW3_PasteMore,

        /// <summary>梯形图触点插入（手动事件，仅非单循环触发）</summary>
        GXW3_PasteInsert,

        /// <summary>梯形图触点反转（手动事件，仅非单循环触发）</summary>
        GXW3_Inverse,

        /// <summary>梯形图脉冲置位/复位操作控制（手动事件，仅非单循环触发）</summary>
        GXW3_PulseSetReset,

        /// <summary>GXW3 - 程序跳转到指定步骤</summary>
        GXW3_GotoStep,

        /// <summary>GXW3 - 上一段</summary>
        GXW3_GotoPreviousParagraph,

        /// <summary>GXW3 - 下一段</summary>
        GXW3_GotoNextParagraph,

        /// <summary>GXW3 - 修改数值</summary>
        GXW3_ChangeValue,

        /// <summary>GXW3 - 输入文字注释</summary>
        GXW3_LineComment,

        /// <summary>AI生成器</summary>
        GXW3_AI_Generation,


        #endregion


        #region ================    机床设计    ================

        /// <summary>
        /// The CAD region opens with three G_CAD_ groups and five GI_CAD_ groups, separate from
        /// G_File, GI_FileBase and the other main menu groups; CAD_New, CAD_Open, CAD_Save,
        /// CAD_SaveAs and CAD_Close likewise differ from New, Open, Save, SaveAs and Close.
        /// </summary>
        G_CAD_File,

        G_CAD_Edit,

        G_CAD_PathMode,


        GI_CAD_FileBase,

        GI_CAD_Create,

        GI_CAD_PathSort,

        GI_CAD_PathSuperior,

        GI_CAD_Layer,


        ///<summary>新建</summary>
        CAD_New,

        ///<summary>打开</summary>
        CAD_Open,

        ///<summary>保存</summary>
        CAD_Save,

        ///<summary>另存为</summary>
        CAD_SaveAs,

        ///<summary>关闭当前作品</summary>
        CAD_Close,


        // ============    创建图形    ============


        // ------------    正常创建    ------------

        ///<summary>在一个坐标系中直接通过指定两个点创建直线</summary>
        CAD_CreateLine,

        ///<summary>在一个坐标系中直接通过指定两个至四个点后输入平行距离以及所构成的平行线个数</summary>
        CAD_CreateParallelLines,

        ///<summary>创建由已经已知的连续点连接起来的直线</summary>
        CAD_CreateSequenceLine,


        ///<summary>创建多边形（指定中心点以及半径，如果边数为零，则创建圆形）</summary>
        CAD_CreatePolygon,

        ///<summary>创建多边形（指定中心点）</summary>
        CAD_CreatePolygonFromCenter,

        ///<summary>创建多边形（指定一条边和数量）</summary>
        CAD_CreatePolygonFromEdge,


        ///<summary>创建椭圆（中心点、长轴长度、短轴长度，以及旋转角度）</summary>
        CAD_CreateEllipse,

        ///<summary>创建椭圆（中心点、长轴长度、短轴长度）</summary>
        CAD_CreateEllipseFromCenter,

        ///<summary>创建椭圆（轴上的两个端点、以及短轴长度）</summary>
        CAD_CreateEllipseFromAxis,

        ///<summary>创建椭圆弧（中心点、长轴长度、短轴长度，旋转角度，起始角度，终止角度）</summary>
        CAD_CreateEllipseArc,


        ///<summary>创建柔性曲线</summary>
        CAD_CreateCurve,

        ///<summary>创建一条B-样条线</summary>
        CAD_CreateBSplineControl,

        ///<summary>创建一条B-样条线</summary>
        CAD_CreateBSplineFit,

        ///<summary>创建贝塞尔曲线</summary>
        CAD_CreateBezier,


        ///<summary>创建参数曲线图形（方程x=f(t),y=f(t)）</summary>
        CAD_CreateFormulaCurve,


        ///<summary>创建圆（圆心，半径）</summary>
        CAD_CreateCircle,

        ///<summary>创建圆（圆心，半径，起始点和终止点的弧度角）</summary>
        CAD_CreateCircleFromRadius,

        ///<summary>创建圆（圆心，直径）</summary>
        CAD_CreateCircleFromDiameter,


        ///<summary>创建圆（圆心，直径上的端点，起始点和终止点的弧度角）</summary>
        CAD_CreateCircleFrom2Points,

        ///<summary>创建圆（圆上的点）</summary>
        CAD_CreateCircleFrom3Points,


        ///<summary>创建圆弧（圆心，圆心到起点的向量，起始点和终止点的弧度角）</summary>
        CAD_CreateCircleArc,

        ///<summary>创建圆弧（三个点）</summary>
        CAD_CreateCircleArcFrom3Points,

        ///<summary>创建圆弧（圆心，起点，终点。正序创建）</summary>
        CAD_CreateCircleArcFromSCE,

        ///<summary>创建圆弧（圆心，起点，圆心角）</summary>
        CAD_CreateCircleArcFromSCA,

        ///<summary>创建圆弧（圆心，起点，弦长。正序创建）</summary>
        CAD_CreateCircleArcFromSCL,

        ///<summary>创建圆弧（起点，终点，圆心角。正序创建）</summary>
        CAD_CreateCircleArcFromSEA,

        ///<summary>创建圆弧（起点，终点，方向。正序创建）</summary>
        CAD_CreateCircleArcFromSED,

        ///<summary>创建圆弧（起点，终点，半径。正序创建）</summary>
        CAD_CreateCircleArcFromSER,

        ///<summary>创建圆弧（圆心，终点，起点。逆序创建）</summary>
        CAD_CreateCircleArcFromCSE,

        ///<summary>创建圆弧（圆心，终点，圆心角。逆序创建）</summary>
        CAD_CreateCircleArcFromCSA,

        ///<summary>创建圆弧（圆心，终点，弦长。逆序创建）</summary>
        CAD_CreateCircleArcFromCSL,


        ///<summary>创建文本（输入的内容、中心点、相对半径、内容长度、相对长度、反转等等）</summary>
        CAD_CreateText,

        ///<summary>创建图片</summary>
        CAD_CreateImage,


        /// <summary>
        /// GI_CAD_Adjust is declared after the creation commands, not beside the other GI_CAD_
        /// members at the region's start, so GI_CAD_Layer + 1 is CAD_New, not GI_CAD_Adjust.
        /// </summary>
        GI_CAD_Adjust,

        ///<summary>移动</summary>
        CAD_Move,

        ///<summary>移动快捷指令</summary>
        CAD_MoveQuick,

        ///<summary>根据鼠标点击的地方创建（若无鼠标，则创建座标系原点上）</summary>
        CAD_MoveFromPoint,

        ///<summary>旋转</summary>
        CAD_Rotate,

        ///<summary>缩放</summary>
        CAD_Scale,

        ///<summary>映射（镜像）</summary>
        CAD_Mirror,


        // ------------    队列复制    ------------


        ///<summary>阵列复制</summary>
        CAD_Army,

        ///<summary>复制形状为矩形的阵列</summary>
        CAD_MatrixArmy,

        ///<summary>复制一个路径</summary>
        CAD_RouteArmy,

        ///<summary>输出一个全员平均的出场操作</summary>
        CAD_CycleArmy,


        ///<summary>一个工具图形在路径图形上每步滑动复制图形（路径上元素的顺序决定了复制图形粘贴的相应顺序）</summary>
        CAD_CombineRoute,


        ///<summary>（自动，不执行）快捷设置优雅的自动轨迹路径。</summary>
        CAD_AutoSort,

        ///<summary>（子菜单）设置轨迹路径。</summary>
        CAD_SelectSort,

        ///<summary>（子菜单）走刀处理。</summary>
        CAD_HandleSort,

        // ------------    导出数控代码    ------------

        ///<summary>（工具栏按钮，先前需要导出路径）生成数控代码文本文件。</summary>
        CAD_BuildGCode,

        ///<summary>（工具栏按钮，先前需要导出路径）生成电子表格文件。</summary>
        CAD_BuildCsv,

        ///<summary>（工具栏按钮，先前需要导出路径）生成机床程序文件。</summary>
        CAD_BuildSSD,

        //---------------------------------

        // --> CAD_SelectSort.
        CAD_SelectSort_Sort,
        /// <summary>
        /// CAD_SelectSort_Sort and CAD_SelectSort_Combine, and the three CAD_HandleSort_ members,
        /// are values apart from CAD_SelectSort and CAD_HandleSort; matching the parent value does
        /// not match its sub-entries.
        /// </summary>
        CAD_SelectSort_Combine,

        // --> CAD_HandleSort.
        CAD_HandleSort_Clip,
        CAD_HandleSort_ResetStart,
        CAD_HandleSort_Combine,

        //---------------------------------


        // ------------    其他    ------------

        ///<summary>关闭整个向导窗口。</summary>
        CAD_Quit,

        ///<summary>（新《图层管理》窗口小部件）显示图层管理窗口。</summary>
        CAD_OpenLayerManager,

        #endregion






        #region ================    可组态监控工具    ================


        // 异常例外

        GI_UDV,   // 用户定义视图相关

        /// <summary>
        /// GI_Plugin is distinct from the main menu group G_Plugin (14) near the top; the UDV
        /// region's GI_ members are groups of its own.
        /// </summary>
        GI_Plugin,   // 插件相关

        GI_UDVObject,   // 用户定义视图-对象

        GI_ImageResources,

        GI_Layout,

        GI_Level,

        GI_Combine,


        /// <summary>
        /// Everything from GI_UDV to UDV_RouteSimulator_ExportMotionData is one block of GI_ and
        /// UDV_ members; the UDV editor's UDVReplace to UDVAllToCenter members, spelled without the
        /// underscore, lie outside it near the end.
        /// </summary>
        UDV_CreateProject,   // 创建工程

        UDV_RemoveProject,   // 关闭工程

        UDV_ImportAsPlugin,  // 导入为插件

        UDV_ExecutePlugin,   // 执行某插件

        UDV_ToolBoxItem,   // 工具箱组件

        UDV_SizeToLocal,   // 最小化显示

        UDV_SizeToScreen,   // 整屏显示

        /// <summary>
        /// UDV_InsertScreen to UDV_InsertDisAlert are six consecutive insert values: screen,
        /// window, history and the three alert kinds.
        /// </summary>
        UDV_InsertScreen,   // 插入画面

        UDV_InsertWindow,   // 插入窗口（浮动的画面）

        UDV_InsertHistory,   // 插入历史趋势图

        UDV_InsertBitAlert,   // 插入变量报警器（布尔值型）

        UDV_InsertCmpAlert,   // 插入变量报警器（比较型）  

        UDV_InsertDisAlert,   // 插入报警显示器

        /// <summary>
        /// UDV_Debug, UDV_ExitDebug, UDV_DebugWithSimulation and UDV_DebugWithMonitor are four
        /// consecutive values, apart from the Debug_ members near the end and from SimulateStart or
        /// Monitor.
        /// </summary>
        UDV_Debug,   // 调试用

        UDV_ExitDebug,   // 离开调试

        UDV_DebugWithSimulation,

        UDV_DebugWithMonitor,


        UDV_Properties,   // 编辑/属性（元素组态窗口）


        // --------    编辑    --------

        UDV_MultiCopy,   // 集中复制（将选中的部分制作成矩阵形状复制）

        /// <summary>
        /// The six UDV_Alignment members and the five UDV_Uniform members after them are
        /// consecutive; UDVAlignToPage, UDVAlignToArea and the UDVAllToCenter members near the end
        /// are a separate run.
        /// </summary>
        UDV_AlignmentTop,

        UDV_AlignmentBottom,

        UDV_AlignmentLeft,

        UDV_AlignmentRight,

        UDV_AlignmentCenterH,

        UDV_AlignmentCenterV,

        UDV_UniformMarginH,

        UDV_UniformMarginV,

        UDV_UniformWidth,

        UDV_UniformHeight,

        UDV_UniformWidthAndHeight,

        // --------    图层    --------

        UDV_LevelTop,

        /// <summary>
        /// UDV_LevelTop, UDV_LevelBottom, UDV_LevelUp and UDV_LevelDown are followed directly by
        /// UDV_Combine and UDV_CancelCombine, which are values apart from the group member
        /// GI_Combine.
        /// </summary>
        UDV_LevelBottom,

        UDV_LevelUp,

        UDV_LevelDown,

        UDV_Combine,

        UDV_CancelCombine,

        // --------    视图    --------

        UDV_ScaleNormal,

        UDV_ShowGridWave,

        // --------    工具    --------

        UDV_ScreenSnap,

        /// <summary>
        /// UDV_ProjectProperties is a value apart from UDV_Properties above and from
        /// CtxMenu_Properties.
        /// </summary>
        UDV_ProjectProperties,   // 高级（工程的高级参数配置）



        //模拟器

        UDV_RouteSimulator_RecoverMaterial,

        /// <summary>
        /// The three UDV_RouteSimulator_ members end the UDV region and have no numeric relation to
        /// the CAD route members such as RouteStartPointSelect.
        /// </summary>
        UDV_RouteSimulator_ImportMaterialExpectedShape,

        UDV_RouteSimulator_ExportMotionData,

        #endregion


        #region ================    运动控制设置中的    ================

        /// <summary>
        /// The MC_ region's four members are consecutive; MCRefresh, declared later without an
        /// underscore, is a separate value.
        /// </summary>
        MC_CreatePlcAxis,   // 创建PLC轴

        MC_EnableEtherCat,   // 启用EtherCAT总线

        MC_CreateEtherCatSlave,   // 创建EtherCAT从站

        MC_RemoveAllEtherCatSlave,   // 删除全部EtherCAT从站

        #endregion


        #region ================    AI助手    ================


        // 梯形图编辑器的AI生成相关

        AI_FixError,

        /// <summary>
        /// AI_FixError, AI_FixError_DeepThinking and AI_GenerateCProgram are the only members
        /// inside the AI region; OpenAIConfig, GXW3_AI_Generation, AIAdvanceDetailNetwork,
        /// AIGenerateLadProgram, AIGenerateLadCell and 文件_使用AI打开项目 lie outside it, so the region
        /// does not hold every AI command.
        /// </summary>
        AI_FixError_DeepThinking,

        AI_GenerateCProgram,

        #endregion
        /// <summary>
        /// Members from Replace_Block on come after the last region but keep counting on, so
        /// Replace_Block is AI_GenerateCProgram + 1. Insert_SfcStep to Insert_SfcJumpRight are ten
        /// consecutive values apart from SfcInsertStep, SfcInsertTran, SfcInsertJump and the
        /// CodeSysV3 SFC members.
        /// </summary>
        Replace_Block,
        Replace_BlockWithEN,
        Add_PlaceUp,
        Add_PlaceDown,
        Add_PlaceBefore,
        Add_PlaceAfter,
        Remove_Sequ,
        Insert_SfcStep,
        Insert_SfcStepAfter,
        Insert_SfcTran,
        Insert_SfcTranLeft,
        Insert_SfcTranRight,
        Insert_SfcTrans,
        Insert_SfcAct,
        Insert_SfcJump,
        Insert_SfcJumpLeft,
        Insert_SfcJumpRight,
        // The CAD editor's route and auxiliary commands and the CAD commander's own commands that
        // no CAD_ member above means (033 Draverio.View.CAD).
        RouteStartPointSelect,
        /// <summary>
        /// OrbRouteSortAuto and ChipRouteSortAuto are values apart from CAD_AutoSort in the CAD
        /// region.
        /// </summary>
        OrbRouteSortAuto,
        ChipRouteSortAuto,
        /// <summary>
        /// The ten Aux members run from AuxDot to AuxFormulaCurve; AuxFormulaCurve is a value apart
        /// from CAD_CreateFormulaCurve.
        /// </summary>
        AuxDot,
        AuxCircleDot2,
        AuxCircleDot3,
        AuxLine,
        AuxCircle,
        AuxArc2,
        AuxArc3,
        AuxRect,
        AuxRect4,
        AuxFormulaCurve,
        CADAddSelected,
        CADAddFinding,
        CADAddAuto,
        CADMove,
        /// <summary>
        /// Cut_CAD to Redo_CAD put CAD last in the name, unlike the CAD_ prefix of the CAD region,
        /// and differ from Cut, Copy, Paste, Undo and Redo; Select_All and Deselect_All likewise
        /// differ from SelectAll.
        /// </summary>
        Cut_CAD,
        Copy_CAD,
        Paste_CAD,
        Undo_CAD,
        Redo_CAD,
        Select_All,
        Deselect_All,
        Unite_CADObjects,
        Align_CADObjects,
        Offset_CADObject,
        AngledOffset_CADObject,
        Divide_CADObjects,
        Divide_At,
        HandSelect_StartPoint,
        /// <summary>
        /// HandSelect_StartPoint, MoveStartPointPrevious and MoveStartPointNext close this block;
        /// CAD_HandleSort_ResetStart is a different value.
        /// </summary>
        MoveStartPointPrevious,
        MoveStartPointNext,

        // Ladder editor commands the 030 core (Lad) checks and runs
        MCRefresh,
        /// <summary>
        /// MCRefresh is followed by the upper-case CMD_LAD_, ICMD_LAD_, CMD_S7NET_, CMD_STL_ and
        /// CMD_FBD_ members; those prefixes are only parts of the names, and CMD_LAD_FIND_ERROR,
        /// for instance, is a value apart from AI_FixError and StFixingError.
        /// </summary>
        CMD_LAD_FIND_ERROR,
        CMD_LAD_RECORD,
        CMD_LAD_RECORD_INVERSE,
        CMD_LAD_CREATE_RECORDDESCR,
        CMD_LAD_CREATE_NETREMARK,
        CMD_LAD_FIND_REFER_FORW,
        CMD_LAD_FIND_REFER_BACK,
        CMD_LAD_CREATEUNIT_PARALLEL,
        CMD_LAD_CREATEUNIT_INLINE,
        CMD_LAD_CREATEUNIT_BLOCK,
        CMD_LAD_CREATEUNIT_BLOCK_INLINE,
        CMD_LAD_EDIT_NODES,
        CMD_LAD_EDIT_UNIT_ICONNAME,
        CMD_LAD_EDIT_UNIT_NODES,
        CMD_LAD_EDIT_UNIT_PROPERTIES,
        CMD_LAD_EDIT_UNIT_TITLE,
        CMD_LAD_GOTO_REFER,
        CMD_LAD_CREATE_NETDESCR,
        CMD_LAD_EDIT_UNIT_COMMENT,
        CMD_LAD_EDIT_NET_TITLE,
        CMD_LAD_EDIT_NET_COMMENT,
        CMD_LAD_NET_MOVE_TO,
        CMD_LAD_REPLACE_UNIT,
        CMD_LAD_CREATEUNIT_BOX,
        CMD_LAD_EDIT_UNIT_REMARK,
        ICMD_LAD_SELECTALL_NET,
        CMD_S7NET_UI_LAD_DRAW,
        ICMD_LAD_SELECT_NET_ROW,
        ICMD_LAD_MOVE_RIGHT,
        CMD_LAD_GOTO_NETOUT,
        CMD_LAD_GOTO_NETIN,
        ICMD_LAD_IL_PRE,
        ICMD_LAD_IL_NEXT,
        ICMD_LAD_LAD_PRE,
        ICMD_LAD_LAD_NEXT,
        CMD_LAD_VISIBLE_NUMBER,
        CMD_STL_SHIFTBRIT,
        CMD_STL_SHIFTBYTE,
        CMD_STL_SHIFTCOOR,
        CMD_STL_SHIFTDIR,
        CMD_STL_SHIFTDIR_STEP,
        CMD_STL_SHIFTLEN,
        CMD_STL_SHIFT_ENABLE,
        CMD_STL_SHIFT_PAGES,
        CMD_STL_TILE_ENABLE,
        CMD_STL_TILE_PAGES,
        CMD_STL_TILE_REFRESH,
        CMD_FBD_SHIFTCOOR,
        CMD_FBD_TILE_ENABLE,
        CMD_STL_BP_CONTINUE,
        /// <summary>
        /// The eleven Lad_Insert_U_ members pair each load with its Not form for S, R, TOn and COn,
        /// then add Branch, Jump and Label; in each of those four pairs the Not form is the plain
        /// one + 1.
        /// </summary>
        Lad_Insert_U_LoadS,
        Lad_Insert_U_LoadSNot,
        Lad_Insert_U_LoadR,
        Lad_Insert_U_LoadRNot,
        Lad_Insert_U_LoadTOn,
        Lad_Insert_U_LoadTOnNot,
        Lad_Insert_U_LoadCOn,
        Lad_Insert_U_LoadCOnNot,
        Lad_Insert_U_Branch,
        Lad_Insert_U_Jump,
        Lad_Insert_U_Label,
        // The UDV editor's context menu entries that no UDV_ member above means (022 UDVEditor).
        UDVReplace,
        /// <summary>
        /// UDVReplace to UDVAllToCenter are nine consecutive values, and File2 and File3 follow
        /// them directly.
        /// </summary>
        UDVSize,
        UDVSizeFree,
        UDVTooth,
        UDVAlignToPage,
        UDVAlignToArea,
        UDVAllToCenterVertical,
        UDVAllToCenterHorizontal,
        UDVAllToCenter,
        File2,
        File3,
        // The main tab's toolbars (history, ladder edit, file, FBD signal lines, Modbus, print preview,
        // CAD route) and the project tree's, value lists' and tab headers' entries that no member
        // above means (034 Draverio.View).
        历史_返回上一个对象, 历史_到首个对象, 编辑_插入自动脚本, 编辑_切断左路, 编辑_切断上边, 文件_保存到所有, 文件_使用AI打开项目,
        /// <summary>
        /// Several members on one line still get consecutive values left to right, so 历史_返回上一个对象 is
        /// File3 + 1 and 历史_到首个对象 is File3 + 2. Names in Chinese characters are ordinary C#
        /// identifiers: ToString returns them in those characters, and Enum.Parse needs them
        /// spelled exactly so.
        /// </summary>
        FBD_连接统一信号线_未选项方式, FBD_连接统一信号线_水平方式, FBD_解除统一信号线, FBD_插入条件支线, FBD_修改条件支线, FBD_删除条件支线,
        Modbus_切换地址类型, Modbus_切换数据格式, 文件_打印预览窗口关闭, CAD_路由_选择工具_顶部对齐, CAD_路由_选择工具_底部对齐,
        CAD_路由_选择工具_导线回路, CAD_路由_操作工具_跳高, CAD_路由_操作工具_跳深, CAD_路由_操作工具_交换,
        /// <summary>
        /// PasteSpecial differs from Paste, Paste_CAD, UnitPaste and the other paste members;
        /// StepRight has no numeric relation to StepFace, StepEnter and JumpOut in the simulator
        /// group.
        /// </summary>
        PasteSpecial, StepRight, AutoLoc, FocusLoc, TabDropHandler,
        /// <summary>
        /// The ValMoniExcel_ and ValElemExcel_ members are not numbered next to the earlier ValMoni
        /// and ValElem runs, and Comm_SoftCut sits between the two Excel sets.
        /// </summary>
        ValMoniExcel_Replace, ValMoniExcel_Duplicate, Comm_SoftCut, ValElemExcel_CopyCSV,
        ValElemExcel_PasteCSV, ValElemExcel_SaveCSV, ValElemExcel_LoadCSV, ValElemExcel_SaveLQD,
        ValElemExcel_LoadLQD,
        // The grid ladder editor's commands that no member above means: the commands its view
        // binds, those its core answers and those it refuses while AI generation runs
        // (018 Draverio.View.GXWorks3)
        VehicleLadOper_MarkRemove, VehicleLadOper_MarkRemoveLine, VehicleLadOper_BoxCover, VehicleLadOper_CopyCover, VehicleLadOper_IntoBoxString, VehicleLadOper_IntoBoxData,
        /// <summary>
        /// Both VehicleLadOper_ and VehicleLayOper_ prefixes occur as distinct names, so a search
        /// on one misses the other. The three VehicleLadOper_Reserved members take values like any
        /// other, so they move every later value just as real entries do.
        /// </summary>
        VehicleLadOper_GXW3RenewPointer, VehicleLadOper_CategoryRenewPointer, VehicleLayOper_InsNextMemberAdd, VehicleLayOper_NetInsNextAdd, VehicleLayOper_ColInsInsAdd, VehicleLayOper_ColInsNextAdd,
        VehicleLayOper_NetInsNextAddLine, UICtrl_ProcessSelectOpenLadURL, UICtrl_ProcessSelectOpenPouURL, UICtrl_ProcessSelectCloseProgram, VehicleLadOper_Reserved0, VehicleLadOper_Reserved1,
        VehicleLadOper_Reserved2, UICtrl_上下文绑定打开, UICtrl_上下文绑定关闭, UICtrl_上下文绑定刷新, UICtrl_上下文绑定复制查找离开的查找, Edit_Times,
        /// <summary>
        /// Edit_Times to Edit_NotRstPlace are one run of Edit_ members; Edit_HomeOfNet and
        /// Edit_EndOfNet, declared later, fall outside it. Edit_Comment, Edit_NetComment and
        /// Edit_LineCommentMulti differ from the plain Comment member below and from
        /// LineCommentBefore and its neighbours.
        /// </summary>
        Edit_Divide, Edit_Cross, Edit_CohLeft, Edit_CohRight, Edit_Break, Edit_Contact0,
        Edit_Set, Edit_Rst, Edit_ResetTimer, Edit_ResetCounter, Edit_Coil, Edit_Pulse,
        Edit_NotPulse, Edit_OutputNot, Edit_PulseNot, Edit_NotPulseNot, Edit_LeftPower, Edit_Fwd,
        Edit_Rev, Edit_NotUpdatePulse, Edit_NotDowndatePulse, Edit_CompareEqual, Edit_CompareLess, Edit_CompareLessEqual,
        Edit_CompareGreat, Edit_CompareGreatEqual, Edit_Divider, Edit_Function, Edit_RightPower, Edit_Comment,
        Edit_LineCommentMulti, Edit_NetComment, Edit_Reselect, Edit_ChangeUnit, Edit_ChangeUnitWide, Edit_ChangeUnitTall,
        Edit_ChangeUnitWideTall, Edit_NotUpdatePulseRl, Edit_NotDowndatePulseRl, Edit_NotSet, Edit_RetCoil, Edit_NotRet,
        Edit_NotRetCoil, Edit_NotCompareEqual, Edit_NotCompareLess, Edit_NotCompareLessEqual, Edit_NotCompareGreat, Edit_NotCompareGreatEqual,
        /// <summary>
        /// Or, Ori, Orp, Orf and the Ldpi, Ldfi, Orpi, Orfi and And members that follow are values
        /// apart from InsertLD and the other insert-unit members; Or here shares only its spelling
        /// with UDVOperator.Or, which is another type.
        /// </summary>
        Edit_SetPlace, Edit_RstPlace, Edit_NotSetPlace, Edit_NotRstPlace, JumpToLabel, Or,
        Ori, Orp, Orf, Ldpi, Ldfi, Orpi,
        Orfi, Andp, Andf, Andpi, Andfi, Instruction,
        DeleteHLine, LineDraw, Comment, Statement, LineDelete, Note,
        InlineSt, Ldnot, ZoomReset, InsertNop, DeleteNop, ChangeDevice,
        /// <summary>
        /// ReadMode, WriteMode and MonitorMode are three adjacent values; MonitorMode differs from
        /// Monitor and Monitor_Change.
        /// </summary>
        ReadMode, WriteMode, MonitorMode, SearchNext, SearchPrevious, CrossReference,
        /// <summary>
        /// Convert, ConvertAll, ConvertOnline and ConvertRebuildAll are adjacent and differ from
        /// Compile; CheckSyntax, CheckProgram, CheckDoubleCoil and CheckParameter follow them
        /// directly.
        /// </summary>
        DeviceList, Convert, ConvertAll, ConvertOnline, ConvertRebuildAll, CheckSyntax,
        CheckProgram, CheckDoubleCoil, CheckParameter, ShowStatement, SelectStatusUp, SelectStatusDown,
        SelectStatusLeft, SelectStatusRight, ShowNote, ShowDeviceComment, ShowLabelComment, ShowAlias,
        /// <summary>
        /// ForceOn, ForceOff and ForceToggle close this block and differ from SymbolSwitchOn,
        /// SymbolSwitchOff and the ValMoniLock members.
        /// </summary>
        ForceOn, ForceOff, ForceToggle,
        // The program's commands (010 MainCommander, IMCommandLangPath, MainWindow) that no member
        // above means: edit delete, the main tab's previous/next/close, the top line's reset and
        // lock, the project tree's group and network entries, the pulse block dialog, the
        // function block's doxygen editor and the value table toggle
        Delete, MainTab_Previous, MainTab_Next, MainTab_Close, MainTab_CloseAll,
        /// <summary>
        /// Delete to ShowTable are fourteen consecutive values; PlsBlockSetting differs from
        /// PlsVirtualAxisSetting, and ShowTable from the Show window members of the view region.
        /// </summary>
        ToplineBar_Reset, ToplineBar_Lock, ProjTree_GroupAdd, ProjTree_GroupRemove,
        ProjTree_NetInsert, ProjTree_NetDelete, ProjTree_NetAppend, PlsBlockSetting,
        ShowTable,
        // The main window's list commands that its focus routing (DetermineTargetCommand) names
        // and no member above means; nothing executes them yet
        OVERWRITE, GOBACK, SHOWUSAGE, MOVE,
        /// <summary>
        /// The plain set is OVERWRITE, GOBACK, SHOWUSAGE and MOVE; ELEM_ and MONI_ each have
        /// OVERWRITE, GOTO, GOBACK and SHOWUSAGE, and INIT_ has GOTO, GOBACK and SHOWUSAGE, so no
        /// fixed offset links the prefixed sets.
        /// </summary>
        ELEM_OVERWRITE, ELEM_GOTO, ELEM_GOBACK, ELEM_SHOWUSAGE,
        INIT_GOTO, INIT_GOBACK, INIT_SHOWUSAGE,
        MONI_OVERWRITE, MONI_GOTO, MONI_GOBACK, MONI_SHOWUSAGE,
        SFCVIEW_ADD_BLOCK, SFCVIEW_INSERT_BLOCK, SFCVIEW_REMOVE_BLOCK, SFCVIEW_MOVE_BLOCK,
        // The ladder view's commands that no member above means: its command bindings, menus,
        // symbol, FBD argument, monitor and debug groups (034 Draverio.View)
        pLLink_Buckle, pLUnit_Buckle, pLLink_Break, pLUnit_Break, pLLink_ANDFunction, pFLink_ANDClose, pFUnit_ANDClose,
        /// <summary>
        /// Names starting with pL and pF are separate sets that share suffixes, as with
        /// pLLink_Buckle and pLUnit_Buckle or pFLink_OUTUnit and pFUnit_OUTUnit; each spelling is
        /// its own value.
        /// </summary>
        pFLink_OUTUnit, pFUnit_OUTUnit, pFUnit_OROpenClose, pFUnit_Math, pLUnit_PasteBank, pM_Insert, pLUnit_InsertNext,
        pLUnit_InsertPrior, pLUnit_InsertOutput, pLOutput_Buckle, pLOutput_Break, pLLink_AliasComment, pLUnit_ConverNocToNot,
        pLUnit_ConvertOpenAndLoadOperator, pFUnit_ANDUnitToggleDescend, pFUnit_ANDUnitToggleSafety, pFUnit_ANDUnitIsolated,
        /// <summary>
        /// pLUnit_FixError differs from AI_FixError and StFixingError, and pLArg_ArgTextFix differs
        /// from all three.
        /// </summary>
        pLUnit_ToggleError, pLUnit_FixError, pLUnit_NoFixError, pLUnit_IgnoreError, pLUnit_ToggleOptimization,
        pLUnit_UseOptimization, pLUnit_NoUseOptimization, pLUnit_AllowOptimization, pLUnit_ToggleLink, pLUnit_Arrange,
        pLUnit_Select, pLUnit_Duplicate, pLUnit_RebindArgs, pLUnit_ToggleDescend, Monitoring_WatchingToggle, Monitoring_SettingWatching,
        LadderEditView_MonitorEditStart, LadderEditView_MonitorEditCancel, LadderEditView_MonitorEditReflection,
        LadderEditView_MonitorEditToggle, pLArg_CurrentIsolated, pLArg_CurrentIsolatedF, pLArg_ArgTextPin, pLArg_ArgTextPinSave,
        pLArg_ArgTextComIsolated, pLArg_ArgTextIgnore, pLArg_ArgTextFix, pLArg_ArgTextNoFix, pLRules_GCodeFindArg,
        pLRules_GCodeFindElement, OPEN_MNT, SAVE_MNT, OPEN_MXL, SAVE_MXL, INPUT_LAD_FUNMOD, INPUT_LAD_MOD, INPUT_LAD_U,
        /// <summary>
        /// Some INPUT_LAD_ members come as plain and EX pairs (FUNMOD and FUNMODEX, MOD and MODEX,
        /// U and UEX), but the plain ones are declared together before the EX run, so no single
        /// offset links a plain member to its EX form.
        /// </summary>
        INPUT_LAD_CONTACTEX, INPUT_LAD_OUTPUTEX, INPUT_LAD_FUNEX, INPUT_LAD_FUNMODEX, INPUT_LAD_COILEX, INPUT_LAD_MODEX,
        INPUT_LAD_UEX, INPUT_LAD_CONTACTONLY, INPUT_LAD_COILONLY, INPUT_LAD_SQUARE, INPUT_LAD_RECT, INPUT_LAD_TRUE,
        INPUT_LAD_EPSILON, INPUT_LAD_CONNECTOR, INPUT_TEXTBOX, LAD_HISTORY, LAD_OBJKEYS, LAD_OBJKEYSREPLACE, ANALYSIS_CONTACT,
        /// <summary>
        /// EXPAND_TEXTBOX, COLLAPS_TEXTBOX, EXPAND_ALL_TEXTBOX and COLLAPS_ALL_TEXTBOX are values
        /// apart from Expand, Collapse, ExpandAll and CollapseAll.
        /// </summary>
        ANALYSIS_OUTPUT, EXPAND_TEXTBOX, COLLAPS_TEXTBOX, EXPAND_ALL_TEXTBOX, COLLAPS_ALL_TEXTBOX, SHOW_COMMENT,
        /// <summary>
        /// ZOOM_IN and ZOOM_OUT differ from ScaleUp, ScaleDown and ZoomReset.
        /// </summary>
        HIDE_COMMENT, HIDE_STATEMENT, ZOOM_IN, ZOOM_OUT, WRITE_ALL_PROGRAM, READ_ALL_PROGRAM, VERIFY_PROGRAM,
        START_MONITOR_VIDEO, PUT_MONITORX, PUT_MONITORY, HOME_MONITORY, END_MONITORY, UP_MONITORY, DOWN_MONITORY,
        PUT_MONITORX_LEFT, PUT_MONITORX_RIGHT, GOTO_TOP, GOTO_BOTTOM, GOTO_LINE, GOTO_STEP, GOTO_LABEL, PREV_PAGE,
        NEXT_PAGE, PREV_BLOCK, NEXT_BLOCK, PREV_SELECTION, NEXT_SELECTION, HOME_MONITORY_HOME, END_MONITORY_END,
        UP_MONITORY_UP, DOWN_MONITORY_DOWN, PROGRAM_PRINTRECT, PROGRAM_PRINT_SETTING, PROGRAM_EXPORT_IMAGE, PROGRAM_EXPORT_CSV,
        /// <summary>
        /// CLOSE_PROGRAM differs from Close and UICtrl_ProcessSelectCloseProgram, and
        /// COPY_PROGRAM_IMAGE and COPY_PROGRAM_TEXT differ from Copy.
        /// </summary>
        CLOSE_PROGRAM, OPEN_PROGRAM_PROPERTY, COPY_PROGRAM_IMAGE, COPY_PROGRAM_TEXT, InsertRowNets, RemoveRowRelate,
        RemoveRowWithStep, RemoveNetworkWithOneRow, RemoveNetworkWithRelation, RemoveNetworkWithStep, ExpandNetwork,
        AIAdvanceDetailNetwork, AIGenerateLadProgram, AIGenerateLadCell, SymbolWriteMemoryLock, FbdArgumentInsertInCurBase,
        FbdArgumentInsertInNewBase, FbdArgumentInsertInNewArg, Monitor_AddValue, Monitor_RemoveValue,
        /// <summary>
        /// Edit_HomeOfNet and Edit_EndOfNet lie outside the earlier Edit_ run and differ from
        /// RowHome and RowEnd.
        /// </summary>
        Edit_HomeOfNet, Edit_EndOfNet, OpenSymbolDatabaseView, OpenSymbolView, NewSymbol, ImportExcelSymbol, RemoveAllSymbol,
        RemoveSymbol, SaveSymbollist, ExportSymbollist, ImportSymbollist, VarSymbolbasic, VarSymbolmodel, VarSymbolusual,
        Symboleditcomment, VarSymboltool, Format1_S, Format2, F2, Format3, F3, TableComment, CrossReference_Comment,
        SearchReplace_Comment, ConvertCommonComments, ImportExcelComment, ExportExcelComment, RemoveAllComments,
        /// <summary>
        /// OpenIoAssingmentView, the two IoAssingmentMode members, IoAssingmentAutoAssign and the
        /// four IoAssingmentManual members are not one unbroken run, since ParameterSetting sits
        /// between the mode pair and IoAssingmentAutoAssign.
        /// </summary>
        MultiRowEditAverage, ConvertOldCommentFormat, CommentEdit, FormatGrid, OpenIoAssingmentView, IoAssingmentModeComponentMap,
        IoAssingmentModeModuleMap, ParameterSetting, IoAssingmentAutoAssign, IoAssingmentManualAssign, IoAssingmentManualSelect,
        IoAssingmentManualCancel, IoAssingmentManualSetting, VarSymboldlb, VarSymbollbl, VarSymbolsfd, Format4,
        /// <summary>
        /// Monitor_LogicExport to Monitor_StopProgram form one run with SearchAddress in the
        /// middle; they are apart from Monitor_Change to Monitor_ShowText_Comment and from
        /// Monitor_AddValue and Monitor_RemoveValue.
        /// </summary>
        F4, Format5, F5, Format6, F6, Format7, F7, Monitor_LogicExport, Monitor_DataExport, Monitor_SearchProgram,
        Monitor_SearchProgramParameter, Monitor_EditValueProgram, Monitor_EditValueProgramParameter, Monitor_ValueGraph,
        Monitor_UsingEditor, Monitor_UsingProgram, Monitor_UsingProgramParameter, SearchAddress, Monitor_MonitorOptions,
        Monitor_ForceAllOff, Monitor_EditCurrentValue, Monitor_EditOdd, Monitor_EditEven, Monitor_SetAll0, Monitor_SetAll1,
        /// <summary>
        /// Debug_SelectAllNet to Debug_LetNetToRow are one consecutive run, and with no #if around
        /// them they exist in every build like the other members.
        /// </summary>
        Monitor_ExecProgram, Monitor_StopProgram, Debug_SelectAllNet, Debug_SelectNetWithFirst, Debug_SelectNetWithLast,
        Debug_SelectNetWithSelect, Debug_SelectNetWithRowFirst, Debug_SelectNetWithRowLast, Debug_SelectNetWithRowSelect,
        Debug_GetYs, Debug_XYChanged, Debug_MakeNewView, Debug_MakeLadView, Debug_MakeSttView, Debug_MakeFbdView,
        Debug_SaveAST, Debug_SaveSYNTAX, Debug_ForceSetAST_LD, Debug_ForceSetAST_STL, Debug_ForceSetAST_SFC, Debug_ForceSetAST_FBD,
        Debug_ForceSetAST_MIX, Debug_SelectMap, Debug_TestEdit, Debug_ConvertAddress, Debug_ReloadProStore1, Debug_ReloadProStore2,
        Debug_ReloadProStore3, Debug_Instruction, Debug_Defvar, Debug_Deftag, Debug_Defdev, Debug_Defvard, Debug_ModuleTest,
        Debug_StackTest, Debug_KeyTest, Debug_ObsTest, Debug_XisStopped, Debug_XisNewNet, Debug_XisTableRow, Debug_LetRowToTable,
        Debug_LetNetToTable, Debug_LetNetToRow,
        // 034 part 2's windows and editors: the entries no member above means (the function's
        // doxygen comment, the project compare window's toolbars)
        ModifyFuncDoxygen,
        /// <summary>
        /// The seven CP_ members split into four CP_Show_Difference values and three
        /// CP_Compare_Program values, apart from the ProjectCompare members earlier.
        /// </summary>
        CP_Show_Difference, CP_Show_Difference_Extra, CP_Show_Difference_LadArea, CP_Show_Difference_Error,
        CP_Compare_Program, CP_Compare_Program_Can_Edit, CP_Compare_Program_Can_Not_Edit,
        // 034 part 2's SFC view: its ladder-key and drawing commands that no SfcInsert* member means
        SFC_LD_Contact_NO, SFC_LD_Contact_NC, SFC_LD_Contact_CncUp, SFC_LD_Coil, SFC_LD_Coil_Set, SFC_LD_Coil_Reset,
        /// <summary>
        /// SFC_LD_ has eight members and SFC_Drawing_ six. SFC_Drawing_Erase is the last member and
        /// so the largest value, the one Enum.GetValues returns last; the trailing comma after it
        /// is allowed by C# and adds no member.
        /// </summary>
        SFC_LD_ShortCircuit, SFC_LD_AppInst, SFC_Drawing_VLH1, SFC_Drawing_VLH2, SFC_Drawing_T, SFC_Drawing_INV,
        SFC_Drawing_Comment, SFC_Drawing_Erase,
    }
}
