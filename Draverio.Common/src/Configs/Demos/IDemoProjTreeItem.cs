/*
 * Item kinds and folder flags for a demo project tree, plus an item interface that exposes both on
 * top of IMTreeCoreDataWithView.
 */
using Draverio.Common.UI.TreeViews;

namespace Draverio.Common.Configs.Demos
{
    /// <summary>
    /// Despite the hex style these are sequential values from 0 to 8, not bit flags: Program (3)
    /// equals Folder (1) | MainProgram (2), so a bitwise test would confuse them.
    /// </summary>
    public enum Enum_DemoProjTreeItem
    {
        None = 0x00000000,
        Folder = 0x00000001,
        MainProgram = 0x00000002,
        Program = 0x00000003,
        Network = 0x00000004,
        FuncBlock = 0x00000005,
        Func = 0x00000006,
        Modbus = 0x00000007,
        Inst = 0x00000008,
    }

    /// <summary>
    /// Single-bit values from 0x1 to 0x400, so folders can be combined with | and tested with
    /// &amp;; for example Main | Sub gives 0x0C.
    /// </summary>
    public enum Enum_DemoProjTreeFolder
    {
        None = 0x00000000,
        Project = 0x00000001,
        Program = 0x00000002,
        Main = 0x00000004,
        Sub = 0x00000008,
        FuncBlock = 0x00000010,
        Modbus = 0x00000020,
        InstAll = 0x00000040,
        Inst = 0x00000080,
        ElemList = 0x00000100,
        InitList = 0x00000200,
        MoniList = 0x00000400,
    }

    public interface IDemoProjTreeItem : IMTreeCoreDataWithView
    {
        Enum_DemoProjTreeItem E { get; }
        Enum_DemoProjTreeFolder F { get; }
    }
}
