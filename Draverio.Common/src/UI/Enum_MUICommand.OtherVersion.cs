namespace Draverio.Common.UI
{
    /// <summary>
    /// Every menu, toolbar and context command in the suite. Members have no explicit values, so
    /// each number follows from the position; inserting or reordering members renumbers every
    /// member after that point and breaks any stored numeric values.
    /// </summary>
    public enum Enum_MUICommand
    {
        None,

        Extension,
        CodeStatics,
        InitializeAuxiliaries,
        RecoveryThumb2,
        DocumentImageRedraw,
        DisasmFullBinaryCode,
        TrainerSetGenerate,

        /// <summary>groupheader, file</summary>
        G_File,
        /// <summary>groupheader, edit</summary>
        G_Edit,
        /// <summary>groupheader, view</summary>
        G_View,
        /// <summary>groupheader, tool</summary>
        G_Tool,
        /// <summary>groupheader, simulate</summary>
        G_Simulate,
        /// <summary>groupheader, plugin</summary>
        G_Plugin,
        /// <summary>groupheader, config</summary>
        G_Config,
        /// <summary>groupheader, help</summary>
        G_Help,

        /// <summary>group item, file-base</summary>
        GI_FileBase,
        /// <summary>command, 新建</summary>
        New,
        /// <summary>command, 打开</summary>
        Open,
        /// <summary>command, 最近使用的项目</summary>
        Recent,
        /// <summary>command, save</summary>
        Save,
        /// <summary>command, saveas</summary>
        SaveAs,
        /// <summary>command, saveas-calnorioII</summary>
        SaveAsCalnoRioII,
        /// <summary>command, 关闭(E)</summary>
        Close,

        /// <summary>command, listadd 元素列表 例表 初始值列表 监视列表</summary>
        ListAdd,
        /// <summary>command, itemadd</summary>
        ItemAdd,
        /// <summary>command, itemmultiadd</summary>
        ItemMultiAdd,
        /// <summary>command, listremove 元素列表 例表 初始值列表 监视列表</summary>
        ListRemove,
        /// <summary>command, itemremove</summary>
        ItemRemove,
        /// <summary>command, search</summary>
        Search,
        /// <summary>command, wizard</summary>
        Wizard,

        /// <summary>group item, import</summary>
        GI_Import,
        /// <summary>group item, export</summary>
        GI_Export,
        /// <summary>command, import project</summary>
        ImportProject,
        /// <summary>command, import program</summary>
        ImportProgram,
        /// <summary>command, import func block</summary>
        ImportFuncBlock,
        /// <summary>command, import elem list</summary>
        ImportElemList,
        /// <summary>command, import init list</summary>
        ImportInitList,
        /// <summary>command, import moni list</summary>
        ImportMoniList,
        /// <summary>command, import chart</summary>
        ImportChart,
        /// <summary>command, import image</summary>
        ImportImage,
        /// <summary>command, import library</summary>
        ImportLibrary,
        /// <summary>command, import app config</summary>
        ImportAppConfig,
        /// <summary>command, export program</summary>
        ExportProgram,
        /// <summary>command, export func block</summary>
        ExportFuncBlock,
        /// <summary>command, export elem list</summary>
        ExportElemList,
        /// <summary>command, export init list</summary>
        ExportInitList,
        /// <summary>command, export moni list</summary>
        ExportMoniList,
        /// <summary>command, export chart</summary>
        ExportChart,
        /// <summary>command, export interaction</summary>
        ExportInteraction,
        /// <summary>command, export app config</summary>
        ExportAppConfig,

        /// <summary>command, print</summary>
        Print,
        /// <summary>command, print preview</summary>
        PrintPreview,
        /// <summary>command, page setting</summary>
        PageSetting,

        /// <summary>group item, protect</summary>
        GI_Protect,
        /// <summary>command, protect project</summary>
        ProtectProject,
        /// <summary>command, protect folder</summary>
        ProtectFolder,
        /// <summary>command, authorize</summary>
        Authorize,

        /// <summary>group item, clipboard</summary>
        GI_Clipboard,
        /// <summary>command, cut</summary>
        Cut,
        /// <summary>command, copy</summary>
        Copy,
        /// <summary>command, paste</summary>
        Paste,
        /// <summary>command, undo</summary>
        Undo,
        /// <summary>command, redo</summary>
        Redo,
        /// <summary>command, select-all</summary>
        SelectAll,

        /// <summary>group item, find</summary>
        GI_Find,
        /// <summary>command, find</summary>
        Find,
        /// <summary>command, replace</summary>
        Replace,
        /// <summary>command, goto</summary>
        Goto,

        /// <summary>group item, insert</summary>
        GI_Insert,
        /// <summary>group item, insert object</summary>
        GI_InsertObject,
        /// <summary>command, insert sub(fala)</summary>
        InsertSub,
        /// <summary>command, insert func block</summary>
        InsertFuncBlock,
        /// <summary>command, insert st block</summary>
        InsertSTBlock,
        /// <summary>command, insert modbus</summary>
        InsertModbus,
        /// <summary>command, insert sdo modbus</summary>
        InsertSDOModbus,
        /// <summary>command, insert elem list</summary>
        InsertElemList,
        /// <summary>command, insert init list</summary>
        InsertInitList,
        /// <summary>command, insert moni list</summary>
        InsertMoniList,
        /// <summary>command, insert chart</summary>
        InsertChart,
        /// <summary>group item, insert element</summary>
        GI_InsertElement,
        /// <summary>command, insert network</summary>
        InsertNetwork,
        /// <summary>command, insert network previous</summary>
        InsertNetworkBefore,
        /// <summary>command, insert network next</summary>
        InsertNetworkAfter,
        /// <summary>command, insert network end</summary>
        InsertNetworkEnd,
        /// <summary>command, insert row</summary>
        InsertRow,
        /// <summary>command, insert row previous</summary>
        InsertRowBefore,
        /// <summary>command, insert row next</summary>
        InsertRowAfter,
        /// <summary>command, insert row end</summary>
        InsertRowEnd,
        /// <summary>command, insert column</summary>
        InsertColumn,
        /// <summary>command, insert column previous</summary>
        InsertColumnBefore,
        /// <summary>command, insert column next</summary>
        InsertColumnAfter,

        /// <summary>command, insert branch</summary>
        InsertBranch,
        /// <summary>command, insert hline</summary>
        InsertHLine,
        /// <summary>command, insert vline</summary>
        InsertVLine,
        /// <summary>group item, insert unit</summary>
        GI_InsertUnit,

        /// <summary>
        /// Ladder instruction insert commands; each one is named after the instruction it inserts.
        /// </summary>
        InsertLD,
        InsertLDI,
        InsertLDIM,
        InsertLDIIM,
        InsertLDP,
        InsertLDF,
        InsertMEP,
        InsertMEF,
        InsertINV,
        InsertOUT,
        InsertOUTIM,

        InsertProjTreeNetwork,

        /// <summary>group item, remove</summary>
        GI_Remove,
        /// <summary>group item, remove object</summary>
        GI_RemoveObject,
        /// <summary>command, remove</summary>
        Remove,
        /// <summary>command, remove sub(fala)</summary>
        RemoveSub,
        /// <summary>command, remove func block</summary>
        RemoveFuncBlock,
        /// <summary>command, remove modbus</summary>
        RemoveModbus,
        /// <summary>command, remove sdo modbus</summary>
        RemoveSDOModbus,
        /// <summary>command, remove elem list</summary>
        RemoveElemList,
        /// <summary>command, remove init list</summary>
        RemoveInitList,
        /// <summary>command, remove moni list</summary>
        RemoveMoniList,
        /// <summary>command, remove chart</summary>
        RemoveChart,
        /// <summary>command, remove image</summary>
        RemoveImage,
        /// <summary>group item, remove element</summary>
        GI_RemoveElement,
        /// <summary>command, remove network</summary>
        RemoveNetwork,
        /// <summary>command, remove row</summary>
        RemoveRow,
        /// <summary>command, remove column</summary>
        RemoveColumn,
        /// <summary>command, remove unit</summary>
        RemoveUnit,
        /// <summary>command, remove vline</summary>
        RemoveVLine,

        /// <summary>command, sfc insert step</summary>
        SfcInsertStep,
        /// <summary>command, sfc insert tran</summary>
        SfcInsertTran,
        /// <summary>command, sfc insert jump</summary>
        SfcInsertJump,
        /// <summary>command, sfc insert vline</summary>
        SfcInsertVLine,
        /// <summary>command, sfc insert hline-ptr</summary>
        SfcInsertHLine1,
        /// <summary>command, sfc insert hline-line</summary>
        SfcInsertHLine2,

        /// <summary>group item, program style</summary>
        GI_ProgramStyle,
        /// <summary>command, program stl</summary>
        ProgramSTL,
        /// <summary>command, program lad</summary>
        ProgramLAD,
        /// <summary>command, program fbd</summary>
        ProgramFBD,

        /// <summary>group item, view window</summary>
        GI_ViewWindow,
        /// <summary>group item, view component</summary>
        GI_ViewComponent,
        /// <summary>command, show project tree</summary>
        ShowProjTree,
        /// <summary>command, show elem list</summary>
        ShowElemList,
        /// <summary>command, show init list</summary>
        ShowInitList,
        /// <summary>command, show error list</summary>
        ShowErrorList,
        /// <summary>command, show moni list</summary>
        ShowMoniList,
        /// <summary>command, show breakpoint</summary>
        ShowBreakpoint,
        /// <summary>command, show chart</summary>
        ShowChart,
        /// <summary>command, show compare</summary>
        ShowCompare,
        /// <summary>command, show var list</summary>
        ShowVarList,
        /// <summary>command, show sfc editor</summary>
        ShowSfcEditor,
        /// <summary>command, show interaction</summary>
        ShowInteraction,

        /// <summary>group item, scale</summary>
        GI_Scale,
        /// <summary>command, scale up</summary>
        ScaleUp,
        /// <summary>command, scale down</summary>
        ScaleDown,
        /// <summary>command, full screen</summary>
        FullScreen,

        /// <summary>group item, label show</summary>
        GI_LabelShow,
        /// <summary>command, switch between label and address</summary>
        SwitchShowLabelAndAddress,
        /// <summary>command, show string label</summary>
        ShowAddress,
        /// <summary>command, show string address</summary>
        ShowLabel,
        /// <summary>command, show label and address at same time</summary>
        ShowLabelAndAddress,
        /// <summary>group item, label</summary>
        GI_Label,
        /// <summary>command, apply label</summary>
        ApplyLabel,
        /// <summary>command, create undefined label list</summary>
        CreateUndefinedLabelList,
        /// <summary>command, show label list</summary>
        ShowLabelList,

        /// <summary>group item, comment show</summary>
        GI_CommentShow,
        /// <summary>command, show diagram comment</summary>
        ShowDiagramComment,
        /// <summary>command, show network comment</summary>
        ShowNetworkComment,
        /// <summary>command, show element comment</summary>
        ShowElementComment,

        /// <summary>group item, book label</summary>
        GI_BookLabel,
        /// <summary>command, book label change</summary>
        BookLabelChange,
        /// <summary>command, book label remove</summary>
        BookLabelRemoveAll,
        /// <summary>command, book label 上一书签</summary>
        BookLabelPrevious,
        /// <summary>command, book label 下一书签</summary>
        BookLabelNext,

        /// <summary>group item, operation</summary>
        GI_Opeartion,
        /// <summary>command, plc_run</summary>
        PLCRun,
        /// <summary>command, plc_stop</summary>
        PLCStop,
        /// <summary>command, 编译</summary>
        Compile,
        /// <summary>command, pack library</summary>
        PackLibrary,

        /// <summary>group item, transform</summary>
        GI_Transform,
        /// <summary>command, upload</summary>
        Upload,
        /// <summary>command, download</summary>
        Download,
        /// <summary>command, monitor</summary>
        Monitor,
        /// <summary>command, monitor stop</summary>
        MonitorStop,
        /// <summary>command, edit program</summary>
        EditProgram,
        /// <summary>command, comm test</summary>
        CommTest,
        /// <summary>command, comm detect</summary>
        CommDetect,
        /// <summary>command, comm detect devices in network</summary>
        CommDetectDevicesInNetwork,

        /// <summary>group item, operation</summary>
        GI_Operation2,
        /// <summary>command, reset factory</summary>
        ResetFactory,
        /// <summary>command, get plc version</summary>
        GetPLCVersion,
        /// <summary>command, get hard-fault</summary>
        GetHardFault,
        /// <summary>command, download superior</summary>
        DownloadSuperior,
        /// <summary>command, generate usb file</summary>
        GenerateUsbFile,
        /// <summary>command, switch to hmi</summary>
        SwitchUsb2Hmi,
        /// <summary>command, switch to plc</summary>
        SwitchUsb2Plc,
        /// <summary>command, communication debug tools</summary>
        CommDebugger,

        /// <summary>group item, simulate status</summary>
        GI_SimulateStatus,
        /// <summary>command, start simulate</summary>
        SimulateStart,
        /// <summary>command, pause simulate</summary>
        SimulatePause,
        /// <summary>command, stop simulate</summary>
        SimulateStop,

        /// <summary>group item, step operation</summary>
        GI_StepOperation,
        /// <summary>command, goto-current</summary>
        GotoCurrent,
        /// <summary>command, step-focus</summary>
        StepFace,
        /// <summary>command, step-into</summary>
        StepEnter,
        /// <summary>command, jump-out</summary>
        JumpOut,

        /// <summary>group item, breakpoint</summary>
        GI_Breakpoint,
        /// <summary>command, create breakpoint</summary>
        BpCreate,
        /// <summary>command, remove breakpoint</summary>
        BpRemove,
        /// <summary>command, remove all breakpoints</summary>
        BpRemoveAll,
        /// <summary>command, unactive breakpoint</summary>
        BpUnactive,
        /// <summary>command, active breakpoint</summary>
        BpActive,

        /// <summary>group item, language</summary>
        GI_Language,
        /// <summary>command, lang eng</summary>
        LangEng,
        /// <summary>command, lang cns</summary>
        LangCns,
        /// <summary>command, lang rus</summary>
        LangRus,
        /// <summary>command, lang tur</summary>
        LangTur,

        /// <summary>group item, company style</summary>
        GI_CompanyStyle,
        /// <summary>
        /// Members of the company style group; the GI_CompanyStyle entry just above heads the
        /// group.
        /// </summary>
        CompanyStyle_Norrotor,
        CompanyStyle_Siemens,
        CompanyStyle_MITSUBISHI,
        CompanyStyle_CoDeSys,

        /// <summary>
        /// Layout style group header followed by its choices.
        /// </summary>
        GI_LayoutStyle,
        LayoutStyle_Siemens,
        LayoutStyle_Tranditional,

        /// <summary>group item, pulse</summary>
        GI_Pulse,
        /// <summary>command, plain system</summary>
        PlaneSystem,
        /// <summary>command, hmi image</summary>
        HMIImage,

        GI_Setting,
        /// <summary>command, comm setting</summary>
        CommSetting,
        /// <summary>command, app setting</summary>
        AppSetting,
        /// <summary>command, plc setting</summary>
        PlcSetting,

        GI_Web,
        Webside,

        GI_Help,
        Help,
        About,

        ValElemListAdd,
        ValElemItemAdd,
        ValElemItemMultiAdd,
        ValElemWizard,
        ValElemListRemove,
        ValElemItemRemove,
        ValElemSearch,
        ValElemUsedVisibleOnly,
        ValElemCommentVisibleOnly,

        ValInitListAdd,
        ValInitItemAdd,
        ValInitWizard,
        ValInitListRemove,
        ValInitItemRemove,
        ValInitLoadPlc,
        ValInitSearch,

        ValMoniListAdd,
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
        /// <summary>
        /// These remove the entry from the monitor list only; they do not run the unlock on the
        /// target.
        /// </summary>
        ValMoniUnlock, // remove lock in valmonilist, not execute unlock action!
        ValMoniUnlockAll, // remove lock in valmonilist, not execute unlock action!

        LadArgAdd,
        LadArgRemove,

        UnitCut,
        UnitCopy,
        UnitPaste,
        UnitDelete,

        GI_UnitOperation,
        LineUp,
        LineDown,
        LineLeft,
        LineRight,
        MoveUp,
        MoveDown,
        MoveLeft,
        MoveRight,

        GI_RowInsert,
        GI_RowInsert5,
        RowInsertBefore5,
        RowInsertAfter5,
        RowInsertEnd5,
        RowDelete,

        GI_ColInsert,
        ColDelete,

        GI_NetInsert,
        GI_NetInsert5,
        NetInsertBefore5,
        NetInsertAfter5,
        NetInsertEnd5,
        NetDelete,
        NetCut,
        NetCopy,
        NetMerge,
        NetSplit,

        GI_LineComment,
        LineCommentBefore,
        LineCommentAfter,
        LineCommentEnd,

        GI_UnitComment,
        UnitCommentBefore,
        UnitCommentAfter,

        GI_ExpandCollapse,
        Expand,
        Collapse,
        ExpandAll,
        CollapseAll,

        NetDisable,

        SymbolCreate,
        SymbolModify,
        SymbolSelect,
        SymbolChangeValue,
        SymbolSwitchOn,
        SymbolSwitchOff,
        SymbolUnforce,
        SymbolUnforceAll,

        ColumnHome,
        ColumnEnd,
        PageUp,
        PageDown,
        RowHome,
        RowEnd,

        ProgramPrevious,
        ProgramNext,

        FbdInsertAnd,
        FbdInsertOr,
        FbdConvertNot,
        FbdConvertImme,
        FbdConvertRisingEdge,
        FbdConvertFallingEdge,

        FbdInsertArgumentBefore,
        FbdInsertArgumentAfter,
        FbdInsertArgumentEnd,
        FbdRemoveArgument,

        StFixingError,

        /// <summary>st block/bool temp, st-block, show in external tab item</summary>
        StbShowInTab,

        // 添加Modbus项，采集项目
        ModbusItemCreate,
        ModbusItemInsert,
        ModbusItemRemove,
        ModbusItemUp,
        ModbusItemDown,
        ModbusItemFirst,
        ModbusItemLast,

        ScrollBar_LineUp,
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

        CtxMenu_Rename,
        CtxMenu_Delete,
        CtxMenu_Properties,
        CtxMenu_Add,
        CtxMenu_AddItem,
        CtxMenu_AddFolder,
        CtxMenu_ShowAllItems,
        CtxMenu_CreateParamsFunc,

        Dock_Float,
        Dock_Pinned,
        Dock_AutoHide,
        Dock_Hide,

        MainTab_Float,
        MainTab_Pinned,
        MainTab_MoveHorizontal,
        MainTab_MoveVertical,

        DataGrid_MoveUp,
        DataGrid_MoveDown,
        DataGrid_MoveTop,
        DataGrid_MoveBottom,
        DataGrid_Insert,
        DataGrid_Remove,
        DataGrid_Create,

        Unlock,
        UnlockAll,
        SetValue,
        SetValueAll,

        HelpWeb_Back,
        HelpWeb_Next,
        HelpWeb_Home,
        HelpWeb_Print,

        ToplineBar_ShowContextMenu,
        ToplineBar_Upside,
        ToplineBar_Downside,
        ToplineBar_Setting,
        ToplineBar_AutoHideToolBar,

        // project compare
        GI_ProjectCompare,
        ProjectCompareShowWindow,
        ProjectCompareFromLocalFile,
        ProjectCompareFromUpload,
        ProjectCompareLooking,
        ProjectCompareLookingPrevious,
        ProjectCompareLookingNext,
        ProjectCompareHome,
        ProjectCompareClose,

        // codesys v3 _ commands
        CodeSysV3_InsertNetworkBefore,
        CodeSysV3_InsertNetworkAfter,
        CodeSysV3_InsertLabel,
        CodeSysV3_SwitchSegmentCommentStatus,

        CodeSysV3_InsertCalculateBlock,
        CodeSysV3_InsertEmptyCalculateBlock,
        CodeSysV3_InsertFunctionBlockWithEN,
        CodeSysV3_InsertExecuteBox,
        CodeSysV3_InsertCoil,
        CodeSysV3_InsertSet,
        CodeSysV3_InsertReset,
        CodeSysV3_InsertJump,
        CodeSysV3_InsertReturn,
        CodeSysV3_InsertContact,
        CodeSysV3_InsertReverseContact,
        CodeSysV3_InsertRightContact,
        CodeSysV3_InsertParallelContact,
        CodeSysV3_InsertReverseParallelContact,
        CodeSysV3_InsertUpwardParallelContact,
        CodeSysV3_InsertUpwardReverseParallelContact,
        CodeSysV3_TurnTo,
        CodeSysV3_InsertInput,
        CodeSysV3_InsertOutput,
        CodeSysV3_InsertBranch,
        CodeSysV3_InsertAssignment,
        CodeSysV3_PasteContact_Group,
        CodeSysV3_PasteContactDownward,
        CodeSysV3_PasteContactRightward,
        CodeSysV3_PasteContactUpward,
        CodeSysV3_Reverse,
        CodeSysV3_EdgeDetect,
        CodeSysV3_SetAndReset,
        CodeSysV3_InsertParallelBox,
        CodeSysV3_RemoveUnusedArguments,

        CodeSysV3_SfcInitStep,
        CodeSysV3_SfcAddEntryAction,
        CodeSysV3_SfcAddExitAction,
        CodeSysV3_SfcInsertStepTran,
        CodeSysV3_SfcInsertStepTranAfter,
        CodeSysV3_SfcParallel,
        CodeSysV3_SfcAlternative,
        CodeSysV3_SfcInsertBranch,
        CodeSysV3_SfcInsertBranchAfter,
        CodeSysV3_SfcInsertAssocienceAction,
        CodeSysV3_SfcInsertAssocienceActionAfter,

        CodeSysV3_SfcInsertMacro,
        CodeSysV3_SfcInsertMacroAfter,
        CodeSysV3_SfcEnterMacro,
        CodeSysV3_SfcLeaveMacro,

        CodeSysV3_CfcMouse,
        CodeSysV3_CfcControlPoint,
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

        CodeSysV3_CreateObject,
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
        CodeSysV3_WriteAllPrepareValue,
        CodeSysV3_ForceAllPrepareValue,
        CodeSysV3_UnforceAll,
        CodeSysV3_ShowMode,
        CodeSysV3_Bin,
        CodeSysV3_Dec,
        CodeSysV3_Hex,
        CodeSysV3_AddLibrary,
        CodeSysV3_RemoveLibrary,
        CodeSysV3_LibraryAttributes,
        CodeSysV3_LibraryInformation,
        CodeSysV3_PlaceFolder,
        CodeSysV3_LibraryResources,

        GXW3_PasteMore,
        GXW3_PasteInsert,
        GXW3_Inverse,
        GXW3_PulseSetReset,
        GXW3_GotoStep,
        GXW3_GotoPreviousParagraph,
        GXW3_GotoNextParagraph,
        GXW3_ChangeValue,
        GXW3_LineComment,

        /// <summary>
        /// Command groups and commands for the drawing tools.
        /// </summary>
        G_CAD_File,
        G_CAD_Edit,
        G_CAD_PathMode,
        GI_CAD_FileBase,
        GI_CAD_Create,
        GI_CAD_PathSort,
        GI_CAD_PathSuperior,
        GI_CAD_Layer,

        CAD_New,
        CAD_Open,
        CAD_Save,
        CAD_SaveAs,
        CAD_Close,

        CAD_CreateLine,
        CAD_CreateParallelLines,
        CAD_CreateSequenceLine,

        CAD_CreatePolygon,
        CAD_CreatePolygonFromCenter,
        CAD_CreatePolygonFromEdge,

        CAD_CreateEllipse,
        CAD_CreateEllipseFromCenter,
        CAD_CreateEllipseFromAxis,
        CAD_CreateEllipseArc,

        CAD_CreateCurve,
        CAD_CreateBSplineControl,
        CAD_CreateBSplineFit,
        CAD_CreateBezier,
        CAD_CreateFormulaCurve,

        CAD_CreateCircle,
        CAD_CreateCircleFromRadius,
        CAD_CreateCircleFromDiameter,
        CAD_CreateCircleFrom2Points,
        CAD_CreateCircleFrom3Points,
        CAD_CreateCircleArc,
        CAD_CreateCircleArcFrom3Points,
        CAD_CreateCircleArcFromSCE,
        CAD_CreateCircleArcFromSCA,
        CAD_CreateCircleArcFromSCL,
        CAD_CreateCircleArcFromSEA,
        CAD_CreateCircleArcFromSED,
        CAD_CreateCircleArcFromSER,
        CAD_CreateCircleArcFromCSE,
        CAD_CreateCircleArcFromCSA,
        CAD_CreateCircleArcFromCSL,

        CAD_CreateText,
        CAD_CreateImage,

        GI_CAD_Adjust,
        CAD_Move,
        CAD_MoveQuick,
        CAD_MoveFromPoint,
        CAD_Rotate,
        CAD_Scale,
        CAD_Mirror,

        CAD_Army,
        CAD_MatrixArmy,
        CAD_RouteArmy,
        CAD_CycleArmy,
        CAD_CombineRoute,
        CAD_AutoSort,
        CAD_SelectSort,
        CAD_HandleSort,

        CAD_BuildGCode,
        CAD_BuildCsv,
        CAD_BuildSSD,

        CAD_SelectSort_Sort,
        CAD_SelectSort_Combine,
        CAD_HandleSort_Clip,
        CAD_HandleSort_ResetStart,
        CAD_HandleSort_Combine,

        CAD_Quit,
        CAD_OpenLayerManager,

        GI_UDV,
        GI_Plugin,

        GI_UDVObject,
        GI_ImageResources,

        GI_Layout,
        GI_Level,
        GI_Combine,

        UDV_CreateProject,
        UDV_RemoveProject,
        UDV_ImportAsPlugin,
        UDV_ExecutePlugin,

        UDV_ToolBoxItem,
        UDV_SizeToLocal,
        UDV_SizeToScreen,
        UDV_InsertScreen,
        UDV_InsertWindow,
        UDV_InsertHistory,
        UDV_InsertBitAlert,
        UDV_InsertCmpAlert,
        UDV_InsertDisAlert,
        UDV_Debug,
        UDV_ExitDebug,
        UDV_DebugWithSimulation,
        UDV_DebugWithMonitor,

        UDV_Properties,
        UDV_MultiCopy,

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

        UDV_LevelTop,
        UDV_LevelBottom,
        UDV_LevelUp,
        UDV_LevelDown,
        UDV_Combine,
        UDV_CancelCombine,

        UDV_ScaleNormal,
        UDV_ShowGridWave,

        UDV_ScreenSnap,

        UDV_ProjectProperties,

        UDV_RouteSimulator_RecoverMaterial,
        UDV_RouteSimulator_ImportMaterialExpectedShape,
        UDV_RouteSimulator_ExportMotionData,
        /// <summary>
        /// These are the last members, so new commands can be appended after them without shifting
        /// any existing values.
        /// </summary>
        MC_CreatePlcAxis,
        MC_EnableEtherCat,
        MC_CreateEtherCatSlave,
        MC_RemoveAllEtherCatSlave,
    }
}
