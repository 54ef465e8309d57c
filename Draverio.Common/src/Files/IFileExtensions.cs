/*
 * Gives fixed numbers to the block types a file header records and to the kinds of file that can
 * be attached. FileHeaderTypes numbers most of its members implicitly, so each value depends on
 * where the member stands in the list. The alias members give second names to values that already
 * exist, so any name a caller writes resolves to the same stored number. Enum_FileAttached sets
 * its two values explicitly and maps all of its alias names onto them.
 */
using System;

namespace Draverio.Common.Files
{
    /// <summary>
    /// Block types stored in a file header. The values after TypeLP are implicit and count up from
    /// 2, so a new member must go just before EndOfEnums. Inserting or reordering members shifts
    /// the values that saved files already hold.
    /// </summary>
    public enum FileHeaderTypes
    {
        /// <summary>
        /// Null is zero, so a zero read from a file maps to no block type.
        /// </summary>
        Null = 0,
        /// <summary>
        /// TypeLP is the only real type with an explicit value, and every member below counts up
        /// from it: FileHeaderEnumerable is 2, File is 3 and Project is 4.
        /// </summary>
        TypeLP = 1,
        FileHeaderEnumerable,
        File,
        Project,
        LadderDiagram,
        LadderNetwork,
        InstructionNetwork,
        LadderUnit,
        LadderLine,
        FuncBlock,
        Func,
        Modbus,
        ModbusItem,
        ValueManager,
        Value,
        Monitor,
        MonitorTable,
        MonitorItem,
        PLSBlock,
        PolylineSystem,
        PolylineAxis,
        ValueBrpo,
        ValueBrpoElement,
        SFCLadder,
        SFCUnit,
        SFCBranch,
        SFCAndBranch,
        SFCOrBranch,
        SFCMerge,
        SFCAndMerge,
        SFCOrMerge,
        POLYLINEI,
        POLYLINEF,
        IntLine,
        IntArch,
        FloatLine,
        FloatArch,
        LINEI,
        LINEF,
        ARCI,
        ARCF,
        TBL,
        TBLElement,
        ZRNR,
        CAM,
        /// <summary>
        /// CAMElement closes the first run at 46. The heading comments add nothing to the count, so
        /// ProjectParams is 47.
        /// </summary>
        CAMElement,

        // v2.6
        ProjectParams,
        ComParams,
        UsbParams,
        PasswordParams,
        OtherParams,
        HoldingParams,
        AnalogParams,
        ExpansionParams,
        ExpansionUnitParams,
        ExpansionUnitAIParams,
        ExpansionUnitAOParams,
        FilterParams,

        // v2.7
        FileExtension,
        QuickTreeViewInfo,
        Folder,

        // v2.8
        ValueLine,
        ValueStory,

        // v2.9
        ValueBoard,

        // v5.3
        HSCSItem,
        HSCS,
        ECAMItem,
        ECAM,
        PolylineProject,
        PolylineImage,
        PolylineEntity,
        PolylineLine,
        PolylineCircle,
        PolylineArch,
        PolylineEllipse,
        PolylineEllipseArch,
        PolylinePolygon,
        PolylineRect,
        PolylineBSpline,
        /// <summary>
        /// PolylineGroup is 80. Any value further down can be checked the same way, by adding one
        /// for each member after a known one.
        /// </summary>
        PolylineGroup,

        // v5.5
        HMIPLINEArgument,
        HMIPLINEImageArgument,
        HMIPLINELadderArgument,

        // v5.6
        SFCOutput,

        // v5.9
        SFCStateExtend,
        SFCTransformExtend,

        // v6.0
        NetParams,
        /// <summary>
        /// PolylineUserData is 88, one after NetParams at 87.
        /// </summary>
        PolylineUserData,
        PolylineUserFormat,
        PolylineImportCore,
        PolylineImportColumn,
        PolylineExportCore,
        PolylineExportColumn,
        StringMonitorCore,
        StringMonitorElement,

        // v6.2
        LadderDiagramArgument,
        CALLTable,
        LadderArgumentUsedTable,

        // v6.5
        HSCSTable,
        AIOAnalogParams,
        AIOAnalogInputParams,
        AIOAnalogOutputParams,

        // v7.0
        FBDDiagram,
        FBDNetwork,
        FBDUnit,
        FBDBaseValue,
        EPID,
        EPIDItem,
        NetworkCommentList,
        PreNetList,

        // v7.1
        ExtendLineList,

        // v7.3
        TECAMParams_Fly,
        TECAMParams_Follow,
        TECAMParams_Free,
        TECAMParams_Mid,
        TECAMParams_Free_KeyPoint,
        TECAMParams_Mid_MidPoint,
        TECAMAttributeParams,

        // v7.5
        FolderItem,

        // v7.6
        DVITTable,

        // v7.8
        ValElemSystem,
        ValElemList,
        ValElemItem,
        ValInitSystem,
        ValInitList,
        ValInitItem,
        ValMoniSystem,
        ValMoniList,
        ValMoniItem,
        Sfc_V3,
        SfcUnit_V3,
        Stl_V3,
        StlNet_V3,
        StlUnit_V3,
        Fbd_V3,
        FbdNet_V3,
        FbdUnit_V3,
        FbdLine_V3,
        FbdArg_V3,
        /// <summary>
        /// FbdLadExs_V3 is 140, which puts HighCounterParams at 141.
        /// </summary>
        FbdLadExs_V3,

        // v7.9
        HighCounterParams,
        HighCounter,
        SinglePhaseHighCounter,
        ABPhaseHighCounter,
        ABZPhaseHighCounter,
        InternalClock,
        /// <summary>
        /// IORelinkParams is 147.
        /// </summary>
        IORelinkParams,

        // v8.2
        PlaneContactParams,
        PlaneContact,
        PulseParams,
        PulseAxis,
        PulseSuit,
        ValInitPlcLoad,
        STB,
        License,
        CANCommParams,
        DispersedIndices,
        WordBitInfo,

        // v8.3
        SDOModbus,
        SDOModbusItem,

        // v8.4
        PLSBlock_Line,
        PLSBlock_Circle,
        PLSBlock_Arch,

        // v8.5
        Library,
        LibraryLadder,
        LibraryLadderThumbInfo,
        LibraryLadderArgument,

        // v8.6
        LibraryFuncBlock,
        LibraryFunc,
        LibraryFuncArgument,
        LibraryValueRange,
        LibraryRely,

        // v8.8
        CodeSys_Project,
        CodeSys_Pou,
        CodeSys_PouNetwork,
        CodeSys_PouObject,
        CodeSys_PouSequence,
        CodeSys_PouSingle,
        CodeSys_PouRectangle,
        CodeSys_PouArgument,
        CodeSys_PouAssign,
        CodeSys_SfcObject,
        CodeSys_SfcSequence,
        CodeSys_SfcUnit,
        CodeSys_SfcAction,
        CodeSys_SfcTran,
        CodeSys_Cfc,
        CodeSys_CfcObject,
        CodeSys_CfcSingle,
        CodeSys_CfcRectangle,
        CodeSys_CfcCombiner,
        CodeSys_CfcSelector,
        CodeSys_CfcArgument,
        CodeSys_CfcRoute,
        CodeSys_CfcRouteTarget,
        CodeSys_Struct,
        CodeSys_Visual,
        /// <summary>
        /// CodeSys_Global is 198, the last of the 26 CodeSys members, which run from 173.
        /// </summary>
        CodeSys_Global,

        // ここまで
        SfcAction_V3,
        /// <summary>
        /// TimeSectionLadders is 200, the highest value a real block type holds.
        /// </summary>
        TimeSectionLadders,
        /// <summary>
        /// EndOfEnums is 201, one past the last block type. The aliases below reuse existing values
        /// and do not move it.
        /// </summary>
        EndOfEnums,

        // The names callers use for the types above.
        NONE = Null,
        PROJECT = Project,
        LIBRARY = Library,
        /// <summary>
        /// LIBRARY and LibraryFile both equal Library, 164.
        /// </summary>
        LibraryFile = Library,
        LICENCE = License,
        FOLDER = Folder,
        FolderHeader_Version_2_2_46 = Folder,
        FolderItemHeader = FolderItem,
        Network = LadderNetwork,
        _Ladders_Unit = LadderUnit,
        _Ladders_Line = LadderLine,
        Ladders_CATL = CALLTable,
        Ladders_HSCST = HSCSTable,
        Argument = LadderDiagramArgument,
        C_FuncName = Func,
        ModbusSystem_Modbus = Modbus,
        Modbus_ModbusItem = ModbusItem,
        SDOModbus_SDOModbusItem = SDOModbusItem,
        ValueHeader = Value,
        WordBitInfoHeader = WordBitInfo,
        Monitor_Table = MonitorTable,
        Monitor_Table_Item = MonitorItem,
        VPI = ValueStory,
        DCTVALINITITEM = ValInitItem,
        PlcLoad = ValInitPlcLoad,
        Axis = PolylineAxis,
        PLS_LINE = PLSBlock_Line,
        PLS_CIRCLE = PLSBlock_Circle,
        PLS_ARCH = PLSBlock_Arch,
        TBL_Element = TBLElement,
        HMIPLINELadderArgumentHeader = HMIPLINELadderArgument,
        CommunicationParams = ComParams,
        USBParams = UsbParams,
        HoldingSection = HoldingParams,
        ExpansionParam = ExpansionParams,
        FHT_PLC_UNIT_AI = ExpansionUnitAIParams,
        FHT_PLC_UNIT_AO = ExpansionUnitAOParams,
        AIOAnalogParamsEx = AIOAnalogParams,
        AnalogInput = AIOAnalogInputParams,
        AnalogOutput = AIOAnalogOutputParams,
        PLC_HIGH_COUNTER = HighCounter,
        PLC_SINGLE_PHASE_HIGH_COUNTER = SinglePhaseHighCounter,
        PLC_AB_PHASE_HIGH_COUNTER = ABPhaseHighCounter,
        PLC_ABZ_PHASE_HIGH_COUNTER = ABZPhaseHighCounter,
        PLC_INTERNAL_CLOCK = InternalClock,
        Version_3_STL = Stl_V3,
        Version_3_FBD = Fbd_V3,
        Version_3_SFC = Sfc_V3,
        Version_3_0_11_DispersedIndics = DispersedIndices,
        StlNet = StlNet_V3,
        FbdNetHeader_V3 = FbdNet_V3,
        FBD_ARGUMENT = FbdArg_V3,
        FuncBlockLibrary = LibraryFuncBlock,
        /// <summary>
        /// LibFuncBlock and LibFunc both equal LibraryFunc, 169, while FuncBlockLibrary equals
        /// LibraryFuncBlock, 168.
        /// </summary>
        LibFuncBlock = LibraryFunc,
        LibFunc = LibraryFunc,
        LIBRARY_FUNARG = LibraryFuncArgument,
        LIBRARY_LADDER_ARGUMENT = LibraryLadderArgument,
        LIBRARY_LADDER_THUMBINFO = LibraryLadderThumbInfo,
        /// <summary>
        /// CodeSys_PouAction has no number of its own: it is CodeSys_Pou, 174.
        /// </summary>
        CodeSys_PouAction = CodeSys_Pou,
        CsPouArgument = CodeSys_PouArgument,
        CodeSys_Cfc_Object = CodeSys_CfcObject,
        CodeSys_Cfc_Arg = CodeSys_CfcArgument,
        /// <summary>
        /// The unprefixed Sfc names resolve to the CodeSys_Sfc members, 182 to 186, not to Sfc_V3
        /// at 130 or SfcAction_V3 at 199.
        /// </summary>
        SfcObject = CodeSys_SfcObject,
        SfcSequence = CodeSys_SfcSequence,
        SfcUnit = CodeSys_SfcUnit,
        SfcTran = CodeSys_SfcTran,
        SfcAction = CodeSys_SfcAction,
    }
    /// <summary>
    /// The values are given explicitly, so they stay fixed whatever order the members are written
    /// in.
    /// </summary>
    public enum Enum_FileAttached
    {
        /// <summary>
        /// ExecutedBinary is 0, the default of the enum, so an unset field or a zero read back
        /// means ExecutedBinary.
        /// </summary>
        ExecutedBinary = 0,
        UDVProject = 1,

        // The names the callers use.
        SR3GenRunBinary = ExecutedBinary,
        UDV2 = UDVProject,
        UDV工程 = UDVProject,
        UDVPluginFile = UDVProject,
        Plugin = UDVProject,
        ValAutoCorrespondent = UDVProject,
    }
}
