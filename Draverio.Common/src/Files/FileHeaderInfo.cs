/*
 * Maps a section type to an ordered list of version-specific header readers and picks the reader
 * that fits a file's version. The constructor fills a private list of IFileHeader objects through
 * one large switch on the type, adding each section's readers from oldest to newest.
 * CreateExpectedHeader walks that list from the end and calls Create on the first reader whose
 * MinorSupportedVersion is not above the given FileVersion. HeaderType reads the type back from
 * the first reader in the list, because the value passed to the constructor is not stored. The
 * list is built once per instance, so one instance serves one section type and reading another
 * section needs another FileHeaderInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Files
{
    /// <summary>
    /// DivideInfo 的 头信息 基类 信息
    /// </summary>
    public class FileHeaderInfo
    {
        /// <summary>
        /// 存储的 相关头文件
        /// </summary>
        List<IFileHeader> items;
        /// <summary>
        /// Header 存储的 类型
        /// </summary>
        public FileHeaderTypes HeaderType
        {
            // The value is worked out again on every read instead of being cached. Because items
            // is only filled in the constructor, it stays the same for the whole life of an
            // instance.
            get
            {                
                // An empty list reports Null and does not throw. Otherwise the type is taken from
                // the first reader only, so every reader added for one case is expected to report
                // the same header type.
                if (items.Count() <= 0)
                    return FileHeaderTypes.Null;
                else
                    return items.First().HeaderType;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="type">传入的头文件类型</param>
        public FileHeaderInfo(FileHeaderTypes type)
        {
            // The reader list is filled once here and never modified afterwards, so the order set
            // in the switch is the order CreateExpectedHeader relies on.
            items = new List<IFileHeader>();
            // The switch compares the integer value of the enum. Any value without a case falls
            // through without adding a reader, which leaves the list empty and makes HeaderType
            // report Null.
            switch((int)type)
            {
                // Only one reader is registered for type definitions, so every version passing its
                // minimum uses the same reader.
                case (int)FileHeaderTypes.TypeLP: //数据类型定义
                   items.Add(new TypeHeader());
                    break;
                // Every case label casts a named enum member to int. Two members sharing one
                // integer would be duplicate case labels and would not compile, so each case here
                // targets a distinct integer.
                case (int)FileHeaderTypes.FileHeaderEnumerable: //文件 表格 - 信息
                    items.Add(new FileHeaderEnumerable());
                    break;
                case (int)FileHeaderTypes.File: //文件 项目
                    // The File case has a single reader, so any file version at or above that
                    // reader's minimum uses it.
                    items.Add(new FileHeader());
                    break;
                // This is the longest chain, with eighteen readers at indices 0 to 17. A file new
                // enough for ProjectHeader_V3_21_9 stops after one comparison at index 17. A file
                // that fails the check at indices 17 down to 1 is compared last with ProjectHeader
                // at index 0, and the result is null if that check fails too.
                case (int)FileHeaderTypes.Project: //文件 项目
                    items.Add(new ProjectHeader());
                    // Project readers must stay in ascending version order: the plain
                    // ProjectHeader first, then the 2.2 and 2.3 readers, then the V3 readers. A
                    // new Project format goes at the end of this case.
                    items.Add(new ProjectHeader_Version_2_2_30());
                    items.Add(new ProjectHeader_Version_2_2_46());
                    items.Add(new ProjectHeader_Version_2_2_50());
                    items.Add(new ProjectHeader_Version_2_2_56());
                    items.Add(new ProjectHeader_Version_2_3_9());
                    items.Add(new ProjectHeader_Version_2_3_11());
                    items.Add(new ProjectHeader_Version_2_3_12());
                    items.Add(new ProjectHeader_V3());
                    items.Add(new ProjectHeader_V3_0_1());
                    items.Add(new ProjectHeader_V3_0_3());
                    items.Add(new ProjectHeader_V3_0_4());
                    items.Add(new ProjectHeader_V3_0_7());
                    items.Add(new ProjectHeader_V3_0_9());
                    items.Add(new ProjectHeader_V3_0_12());
                    items.Add(new ProjectHeader_V3_0_35());
                    items.Add(new ProjectHeader_V3_0_62());
                    items.Add(new ProjectHeader_V3_21_9());
                    break;
                // Eight readers sit at indices 0 to 7. The scan tries LadderDiagramHeader_V3_0_11
                // first, then LadderDiagramHeader_V3, then the 2.3 and 2.2 readers in falling
                // order. Putting a new reader between two existing ones changes which reader a
                // file in that version range reaches.
                case (int)FileHeaderTypes.LadderDiagram: //梯形图
                    items.Add(new LadderDiagramHeader());
                    items.Add(new LadderDiagramHeader_Version_2_2_40());
                    items.Add(new LadderDiagramHeader_Version_2_3_9());
                    items.Add(new LadderDiagramHeader_Version_2_3_12());
                    items.Add(new LadderDiagramHeader_Version_2_3_14());
                    items.Add(new LadderDiagramHeader_Version_2_3_23());
                    items.Add(new LadderDiagramHeader_V3());
                    items.Add(new LadderDiagramHeader_V3_0_11());
                    break;
                // With three readers the loop starts at index 2 (LadderNetworkHeader_V3). It falls
                // to index 1 (LadderNetworkHeader_Version_2_3_14) when the file is older than the
                // V3 minimum, and reaches index 0 only when the file is older than that reader's
                // minimum as well.
                case (int)FileHeaderTypes.LadderNetwork: //梯形图网络
                    items.Add(new LadderNetworkHeader());
                    items.Add(new LadderNetworkHeader_Version_2_3_14());
                    items.Add(new LadderNetworkHeader_V3());
                    break;
                // InstructionNetwork is a separate enum member from LadderNetwork. It has one
                // reader and no version chain, so a change in the ladder network readers never
                // affects it.
                case (int)FileHeaderTypes.InstructionNetwork://指令表网络
                    items.Add(new InstructionNetworkHeader());
                    break;
                // LadderUnit and LadderLine each register one reader. For them the file version
                // only decides between that reader and null.
                case (int)FileHeaderTypes.LadderUnit: //梯形图 单元格
                    items.Add(new LadderUnitHeader());
                    break;
                case (int)FileHeaderTypes.LadderLine: //梯形图 线 头文件
                    items.Add(new LadderLineHeader());
                    break;
                // Four readers are registered. HeaderType for this instance comes from
                // FuncBlockHeader at index 0, whichever of the four CreateExpectedHeader would
                // return.
                case (int)FileHeaderTypes.FuncBlock: //功能块 头文件
                    items.Add(new FuncBlockHeader());
                    items.Add(new FuncBlockHeader_Version_2_2_41());
                    items.Add(new FuncBlockHeader_Version_2_2_47());
                    // FuncBlockHeader_V3_3_4 must stay last in this case, after the 2.2 readers.
                    items.Add(new FuncBlockHeader_V3_3_4());
                    break;
                // Func is a different case from FuncBlock and registers only FuncHeader, so these
                // files never go through the four-reader FuncBlock chain above.
                case (int)FileHeaderTypes.Func: //功能块
                    items.Add(new FuncHeader());
                    break;
                // A file at or above the minimum of ModbusHeader_V3_0_20 is settled at index 2 on
                // the first comparison. A file between the two versioned minimums is settled at
                // index 1, and an older one goes to ModbusHeader or gets null.
                case (int)FileHeaderTypes.Modbus: //Modbus 通讯参数
                    items.Add(new ModbusHeader());
                    items.Add(new ModbusHeader_Version_2_2_47());
                    items.Add(new ModbusHeader_V3_0_20());
                    break;
                // The item readers form their own list, separate from the Modbus readers above.
                // The reader chosen for a Modbus section therefore does not decide the reader
                // chosen for its items.
                case (int)FileHeaderTypes.ModbusItem: //Modbus 通信参数 表格项
                    items.Add(new ModbusItemHeader());
                    items.Add(new ModbusItemHeader_Version_2_3_24());
                    // ModbusItemHeader_Version_3_12_0 is the newest Modbus item reader and must
                    // remain last.
                    items.Add(new ModbusItemHeader_Version_3_12_0());
                    break;
                // SDOModbus and SDOModbusItem follow the Modbus pair in structure, but each
                // registers only its base reader.
                case (int)FileHeaderTypes.SDOModbus: //SDO Modbus 通讯参数
                    items.Add(new SDOModbusHeader());
                    break;
                case (int)FileHeaderTypes.SDOModbusItem: //SDO Modbus 通信参数 表格项
                    items.Add(new SDOModbusItemHeader());
                    break;
                // ValueManager and Value are separate members. Only Value has the extra V3
                // readers.
                case (int)FileHeaderTypes.ValueManager: //寄存器 管理器
                    items.Add(new ValueManagerHeader());
                    break;
                case (int)FileHeaderTypes.Value: //寄存器 管理器
                    items.Add(new ValueHeader());
                    items.Add(new ValueHeader_V3_0_5());
                    items.Add(new ValueHeader_V3_0_13());
                    break;
                // WordBitInfo registers one reader and has no versioned successors.
                case (int)FileHeaderTypes.WordBitInfo: //用于 字位寄存器的相关 定义
                    items.Add(new WordBitInfoHeader());
                    break;
                // Monitor, MonitorTable and MonitorItem are three separate types with one reader
                // each. The switch never sees the data being read, so passing the wrong member
                // gives a reader for a different section without any error.
                case (int)FileHeaderTypes.Monitor: //监视表
                    items.Add(new MonitorHeader());
                    break;
                case (int)FileHeaderTypes.MonitorTable: //监视表
                    items.Add(new MonitorTableHeader());
                    break;
                case (int)FileHeaderTypes.MonitorItem: //监视表
                    items.Add(new MonitorItemHeader());
                    break;
                // PLSBlock has two readers, while the Line, Circle and Arch shapes below have one
                // each. A file that reaches PLSBlockHeader_V3_0_6 for the block still gets the
                // single base reader, or null, for each shape.
                case (int)FileHeaderTypes.PLSBlock: //PLS 功能块 头文件
                    items.Add(new PLSBlockHeader());
                    items.Add(new PLSBlockHeader_V3_0_6());
                    break;
                case (int)FileHeaderTypes.PLSBlock_Line: //PLS 功能块 - 直线
                    items.Add(new PLSBlockLineHeader());
                    break;
                case (int)FileHeaderTypes.PLSBlock_Circle: //PLS 功能块 - 圆形
                    items.Add(new PLSBlockCircleHeader());
                    break;
                case (int)FileHeaderTypes.PLSBlock_Arch: //PLS 功能块 - 圆弧
                    items.Add(new PLSBlockArchHeader());
                    break;
                // PolylineSystem and PolylineAxis each register one reader. They are unrelated to
                // the later Polyline drawing types.
                case (int)FileHeaderTypes.PolylineSystem: //高速轴向定义
                    items.Add(new PolylineSystemHeader());
                    break;
                case (int)FileHeaderTypes.PolylineAxis:
                    items.Add(new PolylineAxisHeader());
                    break;
                // ValueBrpo and ValueBrpoElement are separate members with one reader each.
                // Reading both sections needs two FileHeaderInfo instances.
                case (int)FileHeaderTypes.ValueBrpo:
                    items.Add(new ValueBrpoHeader());
                    break;
                case (int)FileHeaderTypes.ValueBrpoElement:
                    items.Add(new ValueBrpoElementHeader());
                    break;
                // SFCLadder registers one reader. The SFC unit, branch and merge readers below are
                // chosen through their own instances.
                case (int)FileHeaderTypes.SFCLadder:
                    items.Add(new SFCLadderHeader());
                    break;
                // SFCUnit, in upper case, and SfcUnit_V3 further down are different enum members
                // with different readers. SfcUnitHeader_V3 is not part of this four-reader chain,
                // so a V3 file passed with SFCUnit still gets one of these four readers, or null.
                case (int)FileHeaderTypes.SFCUnit:
                    items.Add(new SFCUnitHeader());
                    items.Add(new SFCUnitHeader_Version_2_2_59());
                    items.Add(new SFCUnitHeader_Version_2_3_2());
                    items.Add(new SFCUnitHeader_Version_2_3_4());
                    break;
                // SFCBranch and SFCMerge each register one reader, separate from their And and Or
                // variants.
                case (int)FileHeaderTypes.SFCBranch:
                    items.Add(new SFCBranchHeader());
                    break;
                // The And variants of branch and merge always resolve to their single reader or to
                // null. The Or variants below can move on to a second, 2.3.2-named reader, so for
                // one file the And and Or elements may be handled by readers from different points
                // in their lists.
                case (int)FileHeaderTypes.SFCAndBranch:
                    items.Add(new SFCAndBranchHeader());
                    break;
                case (int)FileHeaderTypes.SFCOrBranch:
                    items.Add(new SFCOrBranchHeader());
                    items.Add(new SFCOrBranchHeader_Version_2_3_2());
                    break;
                case (int)FileHeaderTypes.SFCMerge:
                    items.Add(new SFCMergeHeader());
                    break;
                case (int)FileHeaderTypes.SFCAndMerge:
                    items.Add(new SFCAndMergeHeader());
                    break;
                case (int)FileHeaderTypes.SFCOrMerge:
                    items.Add(new SFCOrMergeHeader());
                    items.Add(new SFCOrMergeHeader_Version_2_3_2());
                    break;
                // POLYLINEI and POLYLINEF each register one reader. They are separate members from
                // the PolylineSystem and the Polyline shape types.
                case (int)FileHeaderTypes.POLYLINEI: //POLYLINEI
                    items.Add(new POLYLINEIHeader());
                    break;
                case (int)FileHeaderTypes.POLYLINEF: //POLYLINEF
                    items.Add(new POLYLINEFHeader());
                    break;
                // Among the integer and float line and arch types, only the Arch variants (IntArch
                // and FloatArch) have a second, V3 reader. The Line variants keep one reader each.
                case (int)FileHeaderTypes.IntLine: //IntLine
                    items.Add(new IntLineHeader());
                    break;
                case (int)FileHeaderTypes.IntArch: //IntArch
                    items.Add(new IntArchHeader());
                    items.Add(new IntArchHeader_V3());
                    break;
                case (int)FileHeaderTypes.FloatLine: //FloatLine
                    items.Add(new FloatLineHeader());
                    break;
                case (int)FileHeaderTypes.FloatArch: //FloatArch
                    items.Add(new FloatArchHeader());
                    items.Add(new FloatArchHeader_V3());
                    break;
                // LINEI, LINEF, ARCI and ARCF each register one reader, with no version chain.
                case (int)FileHeaderTypes.LINEI: //LINEI
                    items.Add(new LINEIHeader());
                    break;
                case (int)FileHeaderTypes.LINEF: //LINEF
                    items.Add(new LINEFHeader());
                    break;
                case (int)FileHeaderTypes.ARCI: //ARCI
                    items.Add(new ARCIHeader());
                    break;
                case (int)FileHeaderTypes.ARCF: //ARCF
                    items.Add(new ARCFHeader());
                    break;
                // TBL and TBLElement each register one reader and are chosen through separate
                // instances.
                case (int)FileHeaderTypes.TBL:
                    items.Add(new TBLHeader());
                    break;
                case (int)FileHeaderTypes.TBLElement:
                    items.Add(new TBLElementHeader());
                    break;
                // ZRNRHeader_2_2_66 is named without the Version_ prefix used elsewhere. The
                // lookup uses only MinorSupportedVersion and never the class name, so naming has
                // no effect on which reader is chosen.
                case (int)FileHeaderTypes.ZRNR:
                    items.Add(new ZRNRHeader());
                    items.Add(new ZRNRHeader_2_2_66());
                    break;
                // CAM has two readers, while CAMElement has one. A file can use CAMHeader_2_3_19
                // for the table and still the base reader for its elements.
                case (int)FileHeaderTypes.CAM:
                    items.Add(new CAMHeader());
                    items.Add(new CAMHeader_2_3_19());
                    break;
                case (int)FileHeaderTypes.CAMElement:
                    items.Add(new CAMElementHeader());
                    break;
                // ProjectParams has its own seven readers at indices 0 to 6, separate from the
                // Project chain. A file's project header and its parameter header are looked up
                // independently.
                case (int)FileHeaderTypes.ProjectParams:
                    items.Add(new ProjectParamsHeader());
                    items.Add(new ProjectParamsHeader_Version_2_3_6());
                    items.Add(new ProjectParamsHeader_Version_2_3_7());
                    items.Add(new ProjectParamsHeader_Version_2_3_11());
                    items.Add(new ProjectParamsHeader_Version_2_3_15());
                    items.Add(new ProjectParamsHeader_V3_0_10());
                    items.Add(new ProjectParamsHeader_V3_0_62());
                    break;
                case (int)FileHeaderTypes.NetParams:
                    // This list starts with NetParamsHeader and continues with the Ethernet
                    // readers. All of them take part in the same version search, so their relative
                    // order decides which one reads a given file.
                    items.Add(new NetParamsHeader());
                    // HeaderType for a NetParams instance comes from NetParamsHeader at index 0,
                    // even when CreateExpectedHeader hands out one of the Ethernet readers.
                    items.Add(new EthernetParamsHeader_V3());
                    items.Add(new EthernetParamsHeader_V3_0_24());
                    items.Add(new EthernetParamsHeader_V3_14_2());
                    // EthernetParamsHeader_V3_18_0 is the newest network reader and must stay last
                    // in this list.
                    items.Add(new EthernetParamsHeader_V3_18_0());

                    break;
                case (int)FileHeaderTypes.ComParams:
                    // CommunicationParamsHeader, CommParamsHeader_Version_2_3_6 and the
                    // PLCCommParams readers form one ascending chain, even though their names
                    // differ.
                    items.Add(new CommunicationParamsHeader());
                    // HeaderType here is taken from CommunicationParamsHeader, the first entry,
                    // whichever of the seven readers a file reaches.
                    items.Add(new CommParamsHeader_Version_2_3_6());
                    items.Add(new PLCCommParamsHeader_V3());
                    items.Add(new PLCCommParamsHeader_V3_0_12());
                    items.Add(new PLCCommParamsHeader_V3_0_22());
                    items.Add(new PLCCommParamsHeader_V3_0_54());
                    items.Add(new PLCCommParamsHeader_V3_0_60());
                    break;
                // UsbParams registers one reader, unlike the network and communication parameter
                // types above.
                case (int)FileHeaderTypes.UsbParams:
                    items.Add(new USBParamsHeader());
                    break;
                // PasswordParams has three readers: PasswordHeader at index 0, the 2.3.11 reader
                // at index 1 and the V3_0_3 reader at index 2. The scan tries them in reverse
                // order.
                case (int)FileHeaderTypes.PasswordParams:
                    items.Add(new PasswordHeader());
                    items.Add(new PasswordHeader_Version_2_3_11());
                    items.Add(new PasswordHeader_V3_0_3());
                    break;
                // OtherParams registers one reader with no version chain.
                case (int)FileHeaderTypes.OtherParams:
                    items.Add(new OtherParamsHeader());
                    break;
                case (int)FileHeaderTypes.HoldingParams:
                    // HoldingSectionHeader and HoldParamsHeader_V3 share one chain. The V3 reader
                    // must stay after the older one, or it would be found first for old files.
                    items.Add(new HoldingSectionHeader());
                    items.Add(new HoldParamsHeader_V3());
                    break;
                // AnalogParams keeps a single reader. The AIOAnalog parameter types further down
                // have their own separate lists.
                case (int)FileHeaderTypes.AnalogParams:
                    items.Add(new AnalogHeader());
                    break;
                // ExpansionParams has four readers. A file passes through ExpansionHeader_V3_6_0,
                // then V3_0_24, then Version_2_2_38, and finally ExpansionHeader until one minimum
                // is not above its version.
                case (int)FileHeaderTypes.ExpansionParams:
                    items.Add(new ExpansionHeader());
                    items.Add(new ExpansionHeader_Version_2_2_38());
                    items.Add(new ExpansionHeader_V3_0_24());
                    items.Add(new ExpansionHeader_V3_6_0());
                    break;
                case (int)FileHeaderTypes.ExpansionUnitParams:
                    items.Add(new ExpansionUnitHeader());
                    items.Add(new ExpansionUnitHeader_V3_0_10());

                    items.Add(new ExpansionUnitHeader_V3_0_60());
                    // ExpansionUnitHeader_V3_14_1 must remain last, so files from that version
                    // onward reach it first.
                    items.Add(new ExpansionUnitHeader_V3_14_1());
                    break;
                // The AI and AO lists are separate: AI has four readers and AO has three. The
                // input and output readers for the same file are chosen independently.
                case (int)FileHeaderTypes.ExpansionUnitAIParams:
                    items.Add(new ExpansionUnitAIHeader());
                    items.Add(new ExpansionUnitAIHeader_2_2_66());
                    items.Add(new ExpansionUnitAIHeader_2_3_14());
                    items.Add(new ExpansionUnitAIHeader_2_3_16());
                    break;
                case (int)FileHeaderTypes.ExpansionUnitAOParams:
                    items.Add(new ExpansionUnitAOHeader());
                    items.Add(new ExpansionUnitAOHeader_2_3_16());
                    items.Add(new ExpansionUnitAOHeader_V3_11_3());
                    break;
                // FilterParams and FileExtension each register one reader.
                case (int)FileHeaderTypes.FilterParams:
                    items.Add(new FilterHeader());
                    break;
                case (int)FileHeaderTypes.FileExtension:
                    items.Add(new FileExtensionHeader());
                    break;
                case (int)FileHeaderTypes.Folder:
                    // Folder has no unversioned base reader. A file older than the minimum of
                    // FolderHeader_Version_2_2_46 gets null for this section.
                    items.Add(new FolderHeader_Version_2_2_46());
                    items.Add(new FolderHeader_Version_2_3_22());
                    items.Add(new FolderHeader_V3_0_3());
                    break;
                // FolderItem has a single entry, independent of the three Folder readers above.
                case (int)FileHeaderTypes.FolderItem:
                    items.Add(new FolderItemHeader());
                    break;
                case (int)FileHeaderTypes.DispersedIndices:
                    // This case has a single versioned reader, so files older than its minimum get
                    // null instead of a reader.
                    items.Add(new DispersedIndicesHeader_V3_0_11());
                    break;
                // DVITTable registers one reader.
                case (int)FileHeaderTypes.DVITTable:
                    items.Add(new DVITTableHeader());
                    break;
                case (int)FileHeaderTypes.QuickTreeViewInfo:
                    // This case registers no reader, so CreateExpectedHeader always returns null
                    // for it and HeaderType reports Null.
                    break;
                // ValueLine, ValueStory and ValueBoard each register one reader, and each needs
                // its own instance.
                case (int)FileHeaderTypes.ValueLine:
                    items.Add(new ValueLineHeader());
                    break;
                case (int)FileHeaderTypes.ValueStory:
                    items.Add(new ValueStoryHeader());
                    break;
                case (int)FileHeaderTypes.ValueBoard:
                    items.Add(new ValueBoardHeader());
                    break;
                // HSCS and HSCSItem have one reader each. HSCSTable further down is another
                // separate member.
                case (int)FileHeaderTypes.HSCS:
                    items.Add(new HSCSHeader());
                    break;
                case (int)FileHeaderTypes.HSCSItem:
                    items.Add(new HSCSItemHeader());
                    break;
                // ECAM has two readers. ECAMHeader_Version_2_3_6 is tried first, and ECAMHeader is
                // the fallback.
                case (int)FileHeaderTypes.ECAM:
                    items.Add(new ECAMHeader());
                    items.Add(new ECAMHeader_Version_2_3_6());
                    break;
                case (int)FileHeaderTypes.ECAMItem:
                    items.Add(new ECAMItemHeader());
                    break;
                // PolylineProject and PolylineImage each register one reader.
                case (int)FileHeaderTypes.PolylineProject:
                    items.Add(new PolylineProjectHeader());
                    break;
                case (int)FileHeaderTypes.PolylineImage:
                    items.Add(new PolylineImageHeader());
                    break;
                case (int)FileHeaderTypes.PolylineImportCore:
                    // The Polyline import and export cases register nothing and behave like an
                    // unknown type.
                    break;
                case (int)FileHeaderTypes.PolylineImportColumn:
                    break;
                case (int)FileHeaderTypes.PolylineExportCore:
                    break;
                case (int)FileHeaderTypes.PolylineExportColumn:
                    break;
                // Each Polyline drawing type from Entity to BSpline registers exactly one reader,
                // so none of them has a version chain.
                case (int)FileHeaderTypes.PolylineEntity:
                    items.Add(new PolylineEntityHeader());
                    break;
                case (int)FileHeaderTypes.PolylineLine:
                    items.Add(new PolylineLineHeader());
                    break;
                case (int)FileHeaderTypes.PolylineCircle:
                    items.Add(new PolylineCircleHeader());
                    break;
                case (int)FileHeaderTypes.PolylineArch:
                    items.Add(new PolylineArchHeader());
                    break;
                case (int)FileHeaderTypes.PolylineEllipse:
                    items.Add(new PolylineEllipseHeader());
                    break;
                case (int)FileHeaderTypes.PolylineEllipseArch:
                    items.Add(new PolylineEllipseArchHeader());
                    break;
                case (int)FileHeaderTypes.PolylineBSpline:
                    items.Add(new PolylineBSplineHeader());
                    break;
                case (int)FileHeaderTypes.PolylinePolygon:
                    // Polygon and Rect register nothing, so no reader is ever returned for them.
                    break;
                case (int)FileHeaderTypes.PolylineRect:
                    break;
                // PolylineGroup registers one reader, unlike the Polygon and Rect cases just above
                // it.
                case (int)FileHeaderTypes.PolylineGroup:
                    items.Add(new PolylineGroupHeader());
                    break;
                // The three HMIPLINE argument types each register one reader.
                case (int)FileHeaderTypes.HMIPLINEArgument:
                    items.Add(new HMIPLINEArgumentHeader());
                    break;
                case (int)FileHeaderTypes.HMIPLINEImageArgument:
                    items.Add(new HMIPLINEImageArgumentHeader());
                    break;
                case (int)FileHeaderTypes.HMIPLINELadderArgument:
                    items.Add(new HMIPLINELadderArgumentHeader());
                    break;
                // SFCOutput, SFCStateExtend and SFCTransformExtend each register one reader.
                case (int)FileHeaderTypes.SFCOutput:
                    items.Add(new SFCOutputHeader());
                    break;
                case (int)FileHeaderTypes.SFCStateExtend:
                    items.Add(new SFCStateExtendHeader());
                    break;
                case (int)FileHeaderTypes.SFCTransformExtend:
                    items.Add(new SFCTransformExtendHeader());
                    break;
                // PolylineUserData and PolylineUserFormat each register one reader.
                case (int)FileHeaderTypes.PolylineUserData:
                    items.Add(new PolylineUserDataHeader());
                    break;
                case (int)FileHeaderTypes.PolylineUserFormat:
                    items.Add(new PolylineUserFormatHeader());
                    break;
                // StringMonitorCore and StringMonitorElement each register one reader, separate
                // from the Monitor types above.
                case (int)FileHeaderTypes.StringMonitorCore:
                    items.Add(new StringMonitorCoreHeader());
                    break;
                case (int)FileHeaderTypes.StringMonitorElement:
                    items.Add(new StringMonitorElementHeader());
                    break;
                // Two readers are registered. LadderDiagramArgumentHeader_V3_0_30 is tried first,
                // and the base reader handles any older file that still meets its minimum.
                case (int)FileHeaderTypes.LadderDiagramArgument:
                    items.Add(new LadderDiagramArgumentHeader());
                    items.Add(new LadderDiagramArgumentHeader_V3_0_30());
                    break;
                // CALLTable, HSCSTable and LadderArgumentUsedTable each register one reader.
                case (int)FileHeaderTypes.CALLTable:
                    items.Add(new CALLTableHeader());
                    break;
                case (int)FileHeaderTypes.HSCSTable:
                    items.Add(new HSCSTableHeader());
                    break;
                case (int)FileHeaderTypes.LadderArgumentUsedTable:
                    items.Add(new LadderArgumentUsedTableHeader());
                    break;
                // AIOAnalogParams registers one reader. Its input list has two readers and its
                // output list has three, so the three sections can resolve to readers from
                // different points in their lists.
                case (int)FileHeaderTypes.AIOAnalogParams:
                    items.Add(new AIOAnalogParamsHeader());
                    break;
                case (int)FileHeaderTypes.AIOAnalogInputParams:
                    items.Add(new AIOAnalogInputParamsHeader());
                    items.Add(new AIOAnalogInputParamsHeader_2_3_17());
                    break;
                case (int)FileHeaderTypes.AIOAnalogOutputParams:
                    items.Add(new AIOAnalogOutputParamsHeader());
                    items.Add(new AIOAnalogOutputParamsHeader_2_3_17());
                    items.Add(new AIOAnalogOutputParamsHeader_V3_11_3());
                    break;
                // The upper-case FBD types each register one reader. They are separate from the
                // Fbd_V3 types further down, and no lookup here crosses between the two sets.
                case (int)FileHeaderTypes.FBDDiagram:
                    items.Add(new FBDDiagramHeader());
                    break;
                case (int)FileHeaderTypes.FBDNetwork:
                    items.Add(new FBDNetworkHeader());
                    break;
                case (int)FileHeaderTypes.FBDUnit:
                    items.Add(new FBDUnitHeader());
                    break;
                case (int)FileHeaderTypes.FBDBaseValue:
                    items.Add(new FBDBaseValueHeader());
                    break;
                // EPID has one reader while EPIDItem has four, so the item format can change at
                // versions where the EPID reader stays the same.
                case (int)FileHeaderTypes.EPID:
                    items.Add(new EPIDHeader());
                    break;
                case (int)FileHeaderTypes.EPIDItem:
                    items.Add(new EPIDItemHeader());
                    items.Add(new EPIDItemHeader_Version_2_3_15());
                    items.Add(new EPIDItemHeader_2_3_22());
                    // EPIDItemHeader_V3_2_1 must stay after the 2.3 readers to keep the ascending
                    // order.
                    items.Add(new EPIDItemHeader_V3_2_1());
                    break;
                // NetworkCommentList registers one reader. The reader is chosen by version alone,
                // as in every other case.
                case (int)FileHeaderTypes.NetworkCommentList:
                    items.Add(new NetworkCommnetListHeader());
                    break;
                // PreNetList and ExtendLineList each register one reader.
                case (int)FileHeaderTypes.PreNetList:
                    items.Add(new PreNetListHeader());
                    break;
                case (int)FileHeaderTypes.ExtendLineList:
                    items.Add(new ExtendLineListHeader());
                    break;
                // ValElemSystem, ValElemList and ValElemItem each register one reader.
                case (int)FileHeaderTypes.ValElemSystem:
                    items.Add(new ValElemSystemHeader());
                    break;
                case (int)FileHeaderTypes.ValElemList:
                    items.Add(new ValElemListHeader());
                    break;
                case (int)FileHeaderTypes.ValElemItem:
                    items.Add(new ValElemItemHeader());
                    break;
                // Only the system level of ValInit has a second reader. ValInitList and
                // ValInitItem keep a single reader each.
                case (int)FileHeaderTypes.ValInitSystem:
                    items.Add(new ValInitSystemHeader());
                    items.Add(new ValInitSystemHeader_V3_0_2());
                    break;
                case (int)FileHeaderTypes.ValInitList:
                    items.Add(new ValInitListHeader());
                    break;
                case (int)FileHeaderTypes.ValInitItem:
                    items.Add(new ValInitItemHeader());
                    break;
                // ValMoniSystem, ValMoniList and ValMoniItem each register one reader.
                case (int)FileHeaderTypes.ValMoniSystem:
                    items.Add(new ValMoniSystemHeader());
                    break;
                case (int)FileHeaderTypes.ValMoniList:
                    items.Add(new ValMoniListHeader());
                    break;
                case (int)FileHeaderTypes.ValMoniItem:
                    items.Add(new ValMoniItemHeader());
                    break;
                // The _V3 members register readers named for V3 only. The upper-case SFC and FBD
                // members above are separate types.
                case (int)FileHeaderTypes.Sfc_V3:
                    items.Add(new SfcHeader_V3());
                    break;
                case (int)FileHeaderTypes.SfcUnit_V3:
                    items.Add(new SfcUnitHeader_V3());
                    break;
                case (int)FileHeaderTypes.SfcAction_V3:
                    // SfcAction_V3 registers nothing, so lookups for it always give null.
                    break;
                // Stl_V3 and StlNet_V3 have one reader each. StlUnit_V3 below is the only STL type
                // with a second reader.
                case (int)FileHeaderTypes.Stl_V3:
                    items.Add(new StlHeader_V3());
                    break;
                case (int)FileHeaderTypes.StlNet_V3:
                    items.Add(new StlNetHeader_V3());
                    break;
                // StlUnitHeader_V3_22_0 is tried before StlUnitHeader_V3.
                case (int)FileHeaderTypes.StlUnit_V3:
                    items.Add(new StlUnitHeader_V3());
                    items.Add(new StlUnitHeader_V3_22_0());
                    break;
                // Fbd_V3 and FbdNet_V3 register one reader each.
                case (int)FileHeaderTypes.Fbd_V3:
                    items.Add(new FbdHeader_V3());
                    break;
                case (int)FileHeaderTypes.FbdNet_V3:
                    items.Add(new FbdNetHeader_V3());
                    break;
                // FbdUnit_V3 has two readers, and FbdUnitHeader_V3_22_0 is tried first.
                case (int)FileHeaderTypes.FbdUnit_V3:
                    items.Add(new FbdUnitHeader_V3());
                    items.Add(new FbdUnitHeader_V3_22_0());
                    break;
                // FbdLine_V3 and FbdArg_V3 each register one reader.
                case (int)FileHeaderTypes.FbdLine_V3:
                    items.Add(new FbdLineHeader_V3());
                    break;
                case (int)FileHeaderTypes.FbdArg_V3:
                    items.Add(new FbdArgHeader_V3());
                    break;
                case (int)FileHeaderTypes.FbdLadExs_V3:
                    // FbdLadExs_V3 registers nothing and always yields null.
                    break;
                // Each TECAM parameter type registers one reader. The Free and Mid types have
                // separate members for their key points and mid points.
                case (int)FileHeaderTypes.TECAMParams_Fly:
                    items.Add(new TECAMFlyParamsHeader());
                    break;
                case (int)FileHeaderTypes.TECAMParams_Follow:
                    items.Add(new TECAMFollowParamsHeader());
                    break;
                case (int)FileHeaderTypes.TECAMParams_Free:
                    items.Add(new TECAMFreeParamsHeader());
                    break;
                case (int)FileHeaderTypes.TECAMParams_Free_KeyPoint:
                    items.Add(new TECAMFreeKeyPointHeader());
                    break;
                case (int)FileHeaderTypes.TECAMParams_Mid:
                    items.Add(new TECAMMidParamsHeader());
                    break;
                case (int)FileHeaderTypes.TECAMParams_Mid_MidPoint:
                    items.Add(new TECAMMidPointHeader());
                    break;
                // TECAMAttributeParams registers one reader.
                case (int)FileHeaderTypes.TECAMAttributeParams:
                    items.Add(new TECAMAttributeHeader());
                    break;
                // HighCounterParams and HighCounter each register one reader.
                case (int)FileHeaderTypes.HighCounterParams:
                    items.Add(new HighCounterParamsHeader());
                    break;
                case (int)FileHeaderTypes.HighCounter:
                    items.Add(new HighCounterHeader());
                    break;
                // The single-phase, AB-phase and ABZ-phase counters are three separate members
                // with one reader each.
                case (int)FileHeaderTypes.SinglePhaseHighCounter:
                    items.Add(new SinglePhaseHighCounterHeader());
                    break;
                case (int)FileHeaderTypes.ABPhaseHighCounter:
                    items.Add(new ABPhaseHighCounterHeader());
                    break;
                case (int)FileHeaderTypes.ABZPhaseHighCounter:
                    items.Add(new ABZPhaseHighCounterHeader());
                    break;
                // InternalClock registers one reader.
                case (int)FileHeaderTypes.InternalClock:
                    items.Add(new InternalClockHeader());
                    break;
                // IORelinkParams registers one reader.
                case (int)FileHeaderTypes.IORelinkParams:
                    items.Add(new IORelinkParamsHeader());
                    break;
                // PlaneContactParams and PlaneContact each register one reader.
                case (int)FileHeaderTypes.PlaneContactParams:
                    items.Add(new PlaneContactParamsHeader());
                    break;
                case (int)FileHeaderTypes.PlaneContact:
                    items.Add(new PlaneContactHeader());
                    break;
                // PulseParams, PulseAxis and PulseSuit each register one reader.
                case (int)FileHeaderTypes.PulseParams:
                    items.Add(new PulseParamsHeader());
                    break;
                case (int)FileHeaderTypes.PulseAxis:
                    items.Add(new PulseAxisHeader());
                    break;
                case (int)FileHeaderTypes.PulseSuit:
                    items.Add(new PulseSuitHeader());
                    break;
                // ValInitPlcLoad registers one reader, separate from the ValInit system, list and
                // item types above.
                case (int)FileHeaderTypes.ValInitPlcLoad:
                    items.Add(new ValInitPlcLoadHeader());
                    break;

                case (int)FileHeaderTypes.STB:
                    // The only STB reader is versioned. Older files return null here.
                    items.Add(new STBHeader_V3_0_5());
                    break;
                case (int)FileHeaderTypes.CANCommParams:
                    // CAN parameters start at a versioned reader, so files older than its minimum
                    // get null.
                    items.Add(new CANCommParamsHeader_V3_0_10());
                    items.Add(new CANCommParamsHeader_V3_0_60());
                    break;
                case (int)FileHeaderTypes.License:
                    // The licence section has one versioned reader. Files older than its minimum
                    // get null.
                    items.Add(new LicenceHeader_V3_0_8());
                    break;
                // Each Library type registers one reader.
                case (int)FileHeaderTypes.Library:
                    items.Add(new LibraryHeader());
                    break;
                case (int)FileHeaderTypes.LibraryLadder:
                    items.Add(new LibraryLadderHeader());
                    break;
                case (int)FileHeaderTypes.LibraryLadderThumbInfo:
                    items.Add(new LibraryLadderThumbInfoHeader());
                    break;
                case (int)FileHeaderTypes.LibraryLadderArgument:
                    items.Add(new LibraryLadderArgumentHeader());
                    break;
                case (int)FileHeaderTypes.LibraryFuncBlock:
                    items.Add(new LibraryFuncBlockHeader());
                    break;
                case (int)FileHeaderTypes.LibraryFunc:
                    items.Add(new LibraryFuncHeader());
                    break;
                // The member is called LibraryFuncArgument while the reader is
                // LibraryFuncArgHeader. Only the case label ties them together.
                case (int)FileHeaderTypes.LibraryFuncArgument:
                    items.Add(new LibraryFuncArgHeader());
                    break;
                // LibraryValueRange and LibraryRely each register one reader.
                case (int)FileHeaderTypes.LibraryValueRange:
                    items.Add(new LibraryValueRangeHeader());
                    break;
                case (int)FileHeaderTypes.LibraryRely:
                    items.Add(new LibraryRelyHeader());
                    break;
                case (int)FileHeaderTypes.TimeSectionLadders:
                    // TimeSectionLadders registers nothing and always yields null.
                    break;
                // Each CodeSys member maps to exactly one FileHeader_CodeSys reader. None of them
                // has a version chain.
                case (int)FileHeaderTypes.CodeSys_Project:
                    items.Add(new FileHeader_CodeSys_Project());
                    break;
                case (int)FileHeaderTypes.CodeSys_Pou:
                    items.Add(new FileHeader_CodeSys_Pou());
                    break;
                case (int)FileHeaderTypes.CodeSys_PouNetwork:
                    items.Add(new FileHeader_CodeSys_PouNetwork());
                    break;
                // Pou object, sequence, single, rectangle, argument and assign each have their own
                // member and one reader.
                case (int)FileHeaderTypes.CodeSys_PouObject:
                    items.Add(new FileHeader_CodeSys_PouObject());
                    break;
                case (int)FileHeaderTypes.CodeSys_PouSequence:
                    items.Add(new FileHeader_CodeSys_PouSequence());
                    break;
                case (int)FileHeaderTypes.CodeSys_PouSingle:
                    items.Add(new FileHeader_CodeSys_PouSingle());
                    break;
                case (int)FileHeaderTypes.CodeSys_PouRectangle:
                    items.Add(new FileHeader_CodeSys_PouRectangle());
                    break;
                case (int)FileHeaderTypes.CodeSys_PouArgument:
                    items.Add(new FileHeader_CodeSys_PouArgument());
                    break;
                case (int)FileHeaderTypes.CodeSys_PouAssign:
                    items.Add(new FileHeader_CodeSys_PouAssign());
                    break;
                // The CodeSys SFC members are separate from both the upper-case SFC and the Sfc_V3
                // members.
                case (int)FileHeaderTypes.CodeSys_SfcObject:
                    items.Add(new FileHeader_CodeSys_SfcObject());
                    break;
                case (int)FileHeaderTypes.CodeSys_SfcSequence:
                    items.Add(new FileHeader_CodeSys_SfcSequence());
                    break;
                case (int)FileHeaderTypes.CodeSys_SfcUnit:
                    items.Add(new FileHeader_CodeSys_SfcUnit());
                    break;
                case (int)FileHeaderTypes.CodeSys_SfcTran:
                    items.Add(new FileHeader_CodeSys_SfcTran());
                    break;
                case (int)FileHeaderTypes.CodeSys_SfcAction:
                    items.Add(new FileHeader_CodeSys_SfcAction());
                    break;
                // The CodeSys CFC members each register one reader.
                case (int)FileHeaderTypes.CodeSys_Cfc:
                    items.Add(new FileHeader_CodeSys_Cfc());
                    break;
                case (int)FileHeaderTypes.CodeSys_CfcObject:
                    items.Add(new FileHeader_CodeSys_CfcObject());
                    break;
                case (int)FileHeaderTypes.CodeSys_CfcSingle:
                    items.Add(new FileHeader_CodeSys_CfcSingle());
                    break;
                case (int)FileHeaderTypes.CodeSys_CfcRectangle:
                    items.Add(new FileHeader_CodeSys_CfcRectangle());
                    break;
                case (int)FileHeaderTypes.CodeSys_CfcCombiner:
                    items.Add(new FileHeader_CodeSys_CfcCombiner());
                    break;
                case (int)FileHeaderTypes.CodeSys_CfcSelector:
                    items.Add(new FileHeader_CodeSys_CfcSelector());
                    break;
                case (int)FileHeaderTypes.CodeSys_CfcArgument:
                    items.Add(new FileHeader_CodeSys_CfcArgument());
                    break;
                // CfcRoute and CfcRouteTarget are separate members with one reader each.
                case (int)FileHeaderTypes.CodeSys_CfcRoute:
                    items.Add(new FileHeader_CodeSys_CfcRoute());
                    break;
                case (int)FileHeaderTypes.CodeSys_CfcRouteTarget:
                    items.Add(new FileHeader_CodeSys_CfcRouteTarget());
                    break;
                // CodeSys_Struct registers one reader.
                case (int)FileHeaderTypes.CodeSys_Struct:
                    items.Add(new FileHeader_CodeSys_Struct());
                    break;
                // CodeSys_Visual registers one reader.
                case (int)FileHeaderTypes.CodeSys_Visual:
                    items.Add(new FileHeader_CodeSys_Visual());
                    break;
                // CodeSys_Global is the last case that registers a reader.
                case (int)FileHeaderTypes.CodeSys_Global:
                    items.Add(new FileHeader_CodeSys_Global());
                    break;
                // NONE deliberately leaves the list empty.
                case (int)FileHeaderTypes.NONE:
                    break;
            }
        }
        /// <summary>
        /// 创建 期望的 头文件 类
        /// </summary>
        /// <param name="version">版本号</param>
        /// <returns>返回对应版本的头文件类</returns>
        public IFileHeader CreateExpectedHeader(FileVersion version )
        {
            // Scans from the last registered reader back to the first, so it relies on each case
            // adding its readers in ascending order of their minimum supported version. The first
            // reader whose minimum is not newer than the file's version wins. For example, a Value
            // section registers ValueHeader, ValueHeader_V3_0_5 and ValueHeader_V3_0_13 in that
            // order. If their minimums follow those names, a file at 3.0.10 skips the 3.0.13
            // reader and is read by the 3.0.5 one. If a reader is added out of order, an older
            // format can shadow a newer one, or a file can be handed to a reader whose format it
            // does not match.
            for(int a= items.Count() -1;a>=0;a-- )
            {
                // A result of zero counts as supported, so a file saved exactly at a reader's
                // minimum version goes to that reader and not to the one before it.
                if (items[a].MinorSupportedVersion().CompareTo(version) <= 0)
                    return items[a].Create();
            }
            // Null is returned when the list is empty, or when every registered reader needs a
            // newer version than the file has. Callers must handle null for section types that
            // register nothing, such as QuickTreeViewInfo, NONE and any value not listed in the
            // switch. They must also handle it for files older than the first reader of lists like
            // Folder, STB or License.
            return null;
        }
    }
}
