/*
 * Builds the Help top-level menu under the node passed to Build, with two AddG blocks: GI_Web
 * holding the Webside item, and GI_Help holding Help and About. The locals t0, t1 and t2 are
 * reused for each new node, and every reassignment points a local at a freshly added node, so
 * nodes added earlier are left as they were.
 */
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

            // Top-level help menu with access key H. Help reuses H, but one level
            // down.
            t0 = root.AddG();
            t0.Command = App.MC.GetCommand(Enum_MUICommand.G_Help);
            t0.AltModeKey = "H";

            {//Web検索
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.GI_Web);
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.Webside);
                    t2.AltModeKey = "W";
                }
            }
            {//リンク
                // The links block adds Help first and then About, keyed H and A.
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.GI_Help);
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.Help);
                    t2.AltModeKey = "H";
                }
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.About);
                    t2.AltModeKey = "A";
                }
            }
        }
    }
}
