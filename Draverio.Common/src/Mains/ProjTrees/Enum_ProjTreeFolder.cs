/*
 * Declares the project tree's folder kinds as a ulong enum. Every named value other than None is a
 * distinct power of two, up to CodeSysPOU at 2^27, so kinds can be combined with bitwise OR and
 * tested with AND.
 */
namespace Draverio.Common.Mains.ProjTrees
{
  public enum Enum_ProjTreeFolder : ulong
  {
    /// <summary>
    /// None is zero, so a bitwise test against it never finds a set bit.
    /// </summary>
    None = 0,
    Project = 1,
    Program = 2,
    Main = 4,
    Sub = 8,
    FuncBlock = 16,
    Modbus = 32,
    InstAll = 64,
    Inst = 128,
    ElemList = 256,
    InitList = 512,
    MoniList = 1024,
    Reference = 2048,
    Device = 4096,
    PLC = 8192,
    Motion = 16384,
    IO_Device = 32768,
    PLCControlAxis = 65536,
    GCode = 131072,
    UDV_Project = 262144,
    UDV_Screen = 524288,
    UDV_Window = 1048576,
    UDV_History = 2097152,
    UDV_Alert = 4194304,
    Modbus_SDO = 8388608,
    StBlock = 16777216,
    // 034's project tree: smart-convert and CODESYS folders
    SmartConvertBlock = 33554432,
    CodeSysPLC = 67108864,
    CodeSysPOU = 134217728
  }
}
