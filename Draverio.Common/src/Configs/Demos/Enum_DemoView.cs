/*
 * Demo views start at None (0) and members without explicit values count up by one, so Topline is
 * 1 and Printer is 12.
 */
namespace Draverio.Common.Configs.Demos
{
    public enum Enum_DemoView
    {
        None = 0,
        Topline,
        Topline_Modern,
        ToolBar,
        ProjTree,
        Lad,
        LadRuler,
        Stl,
        Fbd,
        Sfc,
        FuncBlock,
        ElementTable,
        Printer,
    }
}
