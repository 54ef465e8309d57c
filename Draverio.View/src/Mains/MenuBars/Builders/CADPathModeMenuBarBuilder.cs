/*
 * Builds the CAD path menu under a root node: a group keyed "P" with Edit, Search and Shape
 * groups. Commands come from App.MC.GetCommand, and leaf items get single-letter AltModeKey
 * strings. Build keeps no state and only appends to the root.
 */
using Draverio.Common;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// CAD路径模式菜单栏建构器
    /// </summary>
    public class CADPathModeMenuBarBuilder : MenuBarBuilder
    {
        /// <summary>
        /// 构建
        /// </summary>
        /// <param name="root">根目录</param>
        public override void Build(MenuBarTree root)
        {
            var g_P = root.AddG();
            g_P.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath);
            g_P.AltModeKey = "P";

            var g_Edit = g_P.AddG();
            g_Edit.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Edit);

            // Add, Subtract and Hold are sibling items keyed "A", "S" and "H".
            var o_Edit_EditAdd = g_Edit.AddO();
            o_Edit_EditAdd.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Edit_EditAdd);
            o_Edit_EditAdd.AltModeKey = "A";

            var o_Edit_EditSubtract = g_Edit.AddO();
            o_Edit_EditSubtract.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Edit_EditSubtrt);
            o_Edit_EditSubtract.AltModeKey = "S";

            var o_Edit_EditHold = g_Edit.AddO();
            o_Edit_EditHold.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Edit_EditHold);
            o_Edit_EditHold.AltModeKey = "H";


            var g_Search = g_P.AddG();
            g_Search.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Search);

            // AddG().AddO() makes an unnamed subgroup with no command and keeps only its single
            // item, the near-path search keyed "G".
            var o_Search_Look4NearPath = g_Search.AddG().AddO();
            o_Search_Look4NearPath.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Search_Look4NearPath);
            o_Search_Look4NearPath.AltModeKey = "G";

            // A second subgroup with no command holds two items whose variable names differ from
            // their commands. Look4Backward gets GoContinue ("C") and Look4Following gets
            // GoSelected ("S"), the same key that Subtract has in the Edit group.
            var g_Search_Continuum = g_Search.AddG();
            var o_Search_Look4Backward = g_Search_Continuum.AddO();
            o_Search_Look4Backward.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Search_GoContinue);
            o_Search_Look4Backward.AltModeKey = "C";

            var o_Search_Look4Following = g_Search_Continuum.AddO();
            o_Search_Look4Following.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Search_GoSelected);
            o_Search_Look4Following.AltModeKey = "S";


            var g_Shape = g_P.AddG();
            g_Shape.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Shape);

            // The Shape group's only item carries the group's own MenuBar_CADPath_Shape command
            // and is keyed "Q".
            var o_Shape_PointByPointShape = g_Shape.AddO();
            o_Shape_PointByPointShape.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_CADPath_Shape);
            o_Shape_PointByPointShape.AltModeKey = "Q";

        }
    }
}
