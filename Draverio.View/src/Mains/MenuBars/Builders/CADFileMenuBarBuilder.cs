/*
 * Fills a menu tree with the CAD file menu: a top-level group keyed "F" holding a file group and a
 * layer group. Each node's command comes from App.MC.GetCommand. Build keeps no state and only
 * calls AddG on the root it is handed, so a second call on the same root adds the whole menu
 * again.
 */
using Draverio.Common;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// CAD文件菜单栏建构器
    /// </summary>
    public class CADFileMenuBarBuilder : MenuBarBuilder
    {
        /// <summary>
        /// 构建
        /// </summary>
        /// <param name="root">根目录</param>
        public override void Build(MenuBarTree root)
        {
            var g_file = root.AddG();
            g_file.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.G_CAD_File);
            g_file.AltModeKey = "F";

            var g_fileview = g_file.AddG();
            g_fileview.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.GI_CAD_FileBase);

            var o_fileview_new = g_fileview.AddO();
            o_fileview_new.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.CAD_New);
            o_fileview_new.AltModeKey = "N";

            // This subgroup has no command of its own. It only gathers Open ("O") and Close
            // ("CL"), added after New and before Save.
            var g_savefile = g_fileview.AddG();
            var o_fileview_open = g_savefile.AddO();
            o_fileview_open.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.CAD_Open);
            o_fileview_open.AltModeKey = "O";
            var o_fileview_close = g_savefile.AddO();
            o_fileview_close.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.CAD_Close);
            o_fileview_close.AltModeKey = "CL";

            var o_NC_Save = g_fileview.AddO();
            o_NC_Save.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.CAD_Save);
            o_NC_Save.AltModeKey = "S";

            // Save has two children. The first repeats its parent's CAD_Save command and the
            // second carries CAD_SaveAs.
            var sub_NC = o_NC_Save.AddO();
            sub_NC.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.CAD_Save);
            var sub_NC_As = o_NC_Save.AddO();
            sub_NC_As.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.CAD_SaveAs);

            // Despite its name, this second group of the file menu gets the layer group command.
            // It holds one item opening the layer manager, keyed "LM".
            var o_file_print = g_file.AddG();
            o_file_print.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.GI_CAD_Layer);

            var o_print_add = o_file_print.AddO();
            o_print_add.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.CAD_OpenLayerManager);
            o_print_add.AltModeKey = "LM";
        }
    }
}
