/*
 * Builds the configuration menu under a root node: a group keyed "C" holding Skin, Lang, Fx, Help
 * and software-version groups, in that order. Each node gets its command from App.MC.GetCommand.
 * Items that set AltModeKey use strings of two or more letters, while the Fx items and Help's
 * third item set none. Build keeps no state and only appends to the root it is given.
 */
using Draverio.Common;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// 配置菜单栏建构器
    /// </summary>
    public class ConfigMenuBarBuilder : MenuBarBuilder
    {
        /// <summary>
        /// 构建
        /// </summary>
        /// <param name="root">根目录</param>
        public override void Build(MenuBarTree root)
        {
            var g_config = root.AddG();
            g_config.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config);
            g_config.AltModeKey = "C";
            
            // Skin holds four items keyed "LC", "LE", "LR" and "LT"; every key in this group
            // starts with "L".
            var g_config_Skin = g_config.AddG();
            g_config_Skin.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Skin);
            var g_config_Skin_Color = g_config_Skin.AddO();
            g_config_Skin_Color.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Skin_Color);
            g_config_Skin_Color.AltModeKey = "LC";
            var o_config_Skin_Font = g_config_Skin.AddO();
            o_config_Skin_Font.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Skin_Font);
            o_config_Skin_Font.AltModeKey = "LE";
            var o_config_Skin_Recover = g_config_Skin.AddO();
            o_config_Skin_Recover.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Skin_Recover);
            o_config_Skin_Recover.AltModeKey = "LR";
            var o_config_Skin_Track = g_config_Skin.AddO();
            o_config_Skin_Track.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Skin_Track);
            o_config_Skin_Track.AltModeKey = "LT";

            // Lang has three items whose keys, "MITARIX", "EUR" and "JPN", each equal the suffix
            // of that item's command name. The variable names play no part in any value set.
            var g_config_Lang = g_config.AddG();
            g_config_Lang.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Lang);
            var g_config_Lang_SimChinese = g_config_Lang.AddO();
            g_config_Lang_SimChinese.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Lang_MITARIX);
            g_config_Lang_SimChinese.AltModeKey = "MITARIX";

            var g_config_Lang_English = g_config_Lang.AddO();
            g_config_Lang_English.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Lang_EUR);
            g_config_Lang_English.AltModeKey = "EUR";

            var g_config_Lang_Japanese = g_config_Lang.AddO();
            g_config_Lang_Japanese.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Lang_JPN);
            g_config_Lang_Japanese.AltModeKey = "JPN";

            // Fx holds two items, Cad and MC, and neither gets an AltModeKey.
            var g_config_Fx = g_config.AddG();
            g_config_Fx.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Fx);


            var g_config_Fx_Cad = g_config_Fx.AddO();
            g_config_Fx_Cad.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Fx_Cad);

            var g_config_Fx_MC = g_config_Fx.AddO();
            g_config_Fx_MC.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Fx_MC);

            // Help holds Ref ("PS"), Ins ("II") and Other, which has no key.
            var g_config_Help = g_config.AddG();
            g_config_Help.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Help);

            var o_config_Help_Reference = g_config_Help.AddO();
            o_config_Help_Reference.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Help_Ref);
            o_config_Help_Reference.AltModeKey = "PS";

            var o_config_Help_Ins = g_config_Help.AddO();
            o_config_Help_Ins.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Help_Ins);
            o_config_Help_Ins.AltModeKey = "II";

            var g_config_Help_Other = g_config_Help.AddO();
            g_config_Help_Other.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Help_Other);


            // Although its command and variable names start with Help, this group is added to the
            // config group, not to Help. That makes it a fifth sibling after Help.
            var g_config_Help_SoftwareVersion = g_config.AddG();
            g_config_Help_SoftwareVersion.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Help_SoftVer);

            // Its three items are keyed "SC", "SP" and "SA". The third, named for copying details
            // to the clipboard, is wired to the DetailsOfSoftVer command.
            var o_config_Help_SoftwareVersion_SoftVersion = g_config_Help_SoftwareVersion.AddO();
            o_config_Help_SoftwareVersion_SoftVersion.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Help_SoftVer_SVer);
            o_config_Help_SoftwareVersion_SoftVersion.AltModeKey = "SC";

            var o_config_Help_SoftwareVersion_NetworkProbe = g_config_Help_SoftwareVersion.AddO();
            o_config_Help_SoftwareVersion_NetworkProbe.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Help_SoftVer_NetworkProb);
            o_config_Help_SoftwareVersion_NetworkProbe.AltModeKey = "SP";

            var o_config_Help_SoftwareVersion_DetailsCopyClipboard = g_config_Help_SoftwareVersion.AddO();
            o_config_Help_SoftwareVersion_DetailsCopyClipboard.Command = App.MC.GetCommand(Common.UI.Enum_MUICommand.MenuBar_Config_Help_SoftVer_DetailsOfSoftVer);
            o_config_Help_SoftwareVersion_DetailsCopyClipboard.AltModeKey = "SA";

        }
    }
}
