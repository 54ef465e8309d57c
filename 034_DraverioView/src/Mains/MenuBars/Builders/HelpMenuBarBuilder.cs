using Draverio.Common;
using Draverio.Common.UI;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// ヘルプメニュー
    /// </summary>
    public class HelpMenuBarBuilder : MenuBarBuilder
    {
        /// <summary>
        /// ツリー構築
        /// </summary>
        /// <param name="root">ツリー構築用ビルダ</param>
        public override void Build(MenuBarTree root)
        {
            MenuBarTree t0;
            MenuBarTree t1;
            MenuBarTree t2;

            // Top-level help menu with access key H. HelpLinkMenu_Help reuses H, but one level
            // down.
            t0 = root.AddG();
            t0.Command = App.MC.GetCommand(Enum_MUICommand.HelpMenu);
            t0.AltModeKey = "H";

            {//Web検索
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.HelpWebMenu);
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.HelpWebMenu_WebPage);
                    t2.AltModeKey = "W";
                }
            }
            {//リンク
                // Link group with Help and About as its plain items.
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.HelpLinkMenu);
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.HelpLinkMenu_Help);
                    t2.AltModeKey = "H";
                }
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.HelpLinkMenu_About);
                    t2.AltModeKey = "A";
                }
            }
        }
    }
}
