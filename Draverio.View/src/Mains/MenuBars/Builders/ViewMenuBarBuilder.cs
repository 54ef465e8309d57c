/*
 * Builds the View menu branch under the given root node. Each node is created with AddG or AddO on
 * its parent, then given a Command from Common.App.MC.GetCommand with an Enum_MUICommand value,
 * and some also get an AltModeKey. The View node has four child groups: add-workspace, toolbar,
 * status bar and other areas. Some intermediate nodes get no Command and only group the entries
 * below them.
 */
using System.Windows;
using Draverio.View.Mains.MenuBars;

namespace Draverio.View.Mains.MenuBars.Builders
{
    public class ViewMenuBarBuilder : MenuBarBuilder
    {
        public override void Build(MenuBarTree root)
        {
            // Reused for each leaf node, so each Command and AltModeKey assignment must follow its
            // own AddO before the next AddO replaces the reference.
            MenuBarTree o;

            // “表示”菜单
            MenuBarTree s = root.AddG();
            s.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MB_VIEW);
            // AltModeKey values in this branch are one letter, such as "V", or two letters, such
            // as "ST" and "AB".
            s.AltModeKey = "V";

            // == 附加工作区 ==
            MenuBarTree menu_add_workspace = s.AddG();
            menu_add_workspace.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MB_VIEW_ADDWS);
            // The three workspace entries sit one level below the add-workspace node, under this
            // node, which has no Command.
            MenuBarTree menu_add_workspace_syst = menu_add_workspace.AddG();
            o = menu_add_workspace_syst.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MB_VIEW_ADD_WSYST);
            o.AltModeKey = "ST";
            o = menu_add_workspace_syst.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MB_VIEW_ADD_WLEFT);
            o.AltModeKey = "L";
            o = menu_add_workspace_syst.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MB_VIEW_ADD_WFRONT);
            o.AltModeKey = "F";

            // == 工具栏 ==
            MenuBarTree t = s.AddG();
            t.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MB_VIEW_TOOLBAR);
            // The file toolbar node gets a Command and an AltModeKey, but its eleven children
            // below are added through chained AddO calls and get only a Command.
            MenuBarTree ot = t.AddO();
            ot.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE);
            ot.AltModeKey = "C";
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_NEW);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_OPEN);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_SAVE);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_SAVE_AS);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_SETTING);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_IMPORTDATA);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_EXPORTDATA);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_REFRESH);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_WIN);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_PRINT);
            ot.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_FILE_EXIT);
            // Added to t rather than ot, so this entry is a sibling of the file toolbar node, not
            // one of its children.
            t.AddO().Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.TOOLBAR_HELP_X);


            // == 状态栏 ==
            MenuBarTree c = s.AddG();
            c.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MB_VIEW_STATBAR);
            // The status bar node has two Command-less groups, c_info and c_state, each holding
            // three entries with two-letter AltModeKey values.
            MenuBarTree c_info = c.AddG();
            o = c_info.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.STATBAR_AB);
            o.AltModeKey = "AB";
            o = c_info.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.STATBAR_SY);
            o.AltModeKey = "SY";
            o = c_info.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.STATBAR_SA);
            o.AltModeKey = "SA";
            MenuBarTree c_state = c.AddG();
            o = c_state.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.STATBAR_SP);
            o.AltModeKey = "SP";
            o = c_state.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.STATBAR_SC);
            o.AltModeKey = "SC";
            o = c_state.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.STATBAR_SL);
            o.AltModeKey = "SL";

            // == 其它区域 ==
            MenuBarTree other = s.AddG();
            other.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.MB_VIEW_OTHER);
            // Follows the same layout as the status bar groups: one Command-less group holding
            // three entries, each with a two-letter AltModeKey.
            MenuBarTree other_area = other.AddG();
            o = other_area.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.OTHER_PC);
            o.AltModeKey = "PC";
            o = other_area.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.OTHER_NC);
            o.AltModeKey = "NC";
            o = other_area.AddO();
            o.Command = Common.App.MC.GetCommand(Common.UI.Enum_MUICommand.OTHER_EC);
            o.AltModeKey = "EC";
        }

    }
}
