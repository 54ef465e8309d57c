/*
 * Builds the Plugin top-level menu. Build adds one AddG under root and hands it to BuildIn, which
 * sets that node's command and the key P. BuildIn then fills it with two blocks: fixed plugin
 * commands, and script commands read from App.MC.Plugins at the moment it runs. Because BuildIn
 * writes Command and AltModeKey onto whatever node it receives, it can also fill a node created
 * elsewhere, overwriting those two properties.
 */
using Draverio.Common;
using Draverio.Common.UI;
using System;
using System.Linq;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// プラグインメニューバー
    /// </summary>
    public class PluginMenuBarBuilder : MenuBarBuilder
    {
        /// <summary>
        /// ツリー構築
        /// </summary>
        /// <param name="root">ツリー構築用ビルダ</param>
        public override void Build(MenuBarTree root)
        {
            MenuBarTree tree = null;

            tree = root.AddG();

            this.BuildIn(tree);
        }

        public void BuildIn(MenuBarTree t0)
        {
            MenuBarTree t1;
            MenuBarTree t2;

            t0.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu);
            t0.AltModeKey = "P";

            {//実行
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Commands);
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Commands_Find);
                    t2.AltModeKey = "N";
                }
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Commands_Run);
                    t2.AltModeKey = "R";
                }
                {
                    // This AddG holds Setting, which has System and Plugin sub-items, followed by
                    // the LLM and LLM_Test items; none of them has a key.
                    t2 = t1.AddG();
                    {
                        var t3 = t2.AddO();
                        t3.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Commands_Setting);
                        t3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Commands_System);
                        t3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Commands_Plugin);
                    }
                    {
                        var t3 = t2.AddO();
                        t3.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Commands_LLM);
                    }
                    {
                        var t3 = t2.AddO();
                        t3.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Commands_LLM_Test);
                    }
                }
            }
            {//スクリプト
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Scripts);
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.PluginMenu_Scripts_Info);
                    t2.AltModeKey = "I";
                }
                // The guard counts Plugins while the loop walks PluginCommands, so script groups
                // appear only when both are non-empty.
                if(App.MC.Plugins.Plugins.Count() > 0)
                {
                    int i = 0;
                    int c = 0;

                    foreach(var scriptcommand in App.MC.Plugins.PluginCommands)
                    {
                        // Commands are packed three per AddG: c counts the entries in the current
                        // group and resets after the third, so seven commands give groups of 3, 3
                        // and 1. Because c starts at 0, t2 is replaced by a new group before the
                        // first AddO, so no script ends up under the Info item.
                        if(c == 0)
                        {
                            t2 = t1.AddG();
                        }
                        t2.AddO().Command = scriptcommand;
                        if(++c >= 3)
                        {
                            i++;
                            c = 0;
                        }
                    }
                }

            }

        }
    }
}
