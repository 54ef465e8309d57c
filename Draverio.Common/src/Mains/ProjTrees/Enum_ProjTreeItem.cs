namespace Draverio.Common.Mains.ProjTrees
{
  /// <summary>
  /// Values are implicit and sequential from zero, so inserting a member in the middle shifts every
  /// later stored number.
  /// </summary>
  public enum Enum_ProjTreeItem
  {
    None,
    Folder,
    MainProgram,
    Program,
    Network,
    FuncBlock,
    Func,
    StBlock,
    Modbus,
    Modbus_SDO,
    Inst,
    FindResult,
    Reference,
    SystemConfig,
    HardwareConfig,
    PLCControlAxis,
    MC_Params,
    MC_Panel,
    MC_Alert,
    MC_GCode,
    MC_RouteSimulate,
    MC_CADEditor,
    MC_Oscilloscope,
    MC_RobotSimulate,
    MC_CpuModule,
    MC_EtherCatMaster,
    MC_EtherCatSlave,
    UDV_Screen,
    UDV_Window,
    UDV_History,
    UDV_Alert,
    // 034's project tree: the AI chats entry, the value lists as items, and the kinds of its
    // smart-convert and CODESYS folders
    AIChats,
    ElemList,
    InitList,
    MoniList,
    SmartConvertBlock,
    CodeSysPLC,
    CodeSysPOU
  }
}
