/*
 * Builds the Tools top-level menu, keyed T, under the node passed to Build, with five AddG blocks
 * in order: simulator run controls, recent files, the ArduinoSubMenu entry, version management and
 * coordination. Each block's Command comes from App.MC.GetCommand, and its entries are AddO items,
 * sometimes wrapped in a further AddG with no Command. The recent-files block repeats the one
 * FileMenuBarBuilder builds, with the same commands and the keys U and D.
 */
using Draverio.Common;
using Draverio.Common.UI;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// ツールメニューの構造ビルダー
    /// </summary>
    public class ToolMenuBarBuilder : MenuBarBuilder
    {
        public override void Build(MenuBarTree root)
        {
            MenuBarTree tree = null;

            tree = root.AddG();
            tree.Command = App.MC.GetCommand(Enum_MUICommand.ToolMenu);
            // Every block below is added under this node, and root itself receives only this one
            // AddG.
            tree.AltModeKey = "T";

            //------------------------------------
            //シミュレーター
            //------------------------------------
            {
                // The simulator block's items are direct AddO children, keyed R, ST and CP, with
                // no nested group.
                var tree1 = tree.AddG();
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.Simulator);
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.SimulationRun);
                    tree2.AltModeKey = "R";
                }
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.SimulationStop);
                    tree2.AltModeKey = "ST";
                }
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.SimulationOpenCompiledFolder);
                    tree2.AltModeKey = "CP";
                }
            }
            //------------------------------------
            //ファイル操作
            //------------------------------------
            {
                var tree1 = tree.AddG();
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent);
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent_Undo);
                    tree2.AltModeKey = "U";
                }
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.FileRecent_Down);
                    tree2.AltModeKey = "D";
                }
            }
            //=================================
            //メインファイル
            //=================================
            {
                var tree1 = tree.AddG();
                // ArduinoSubMenu is both this block's command and the command of its only item,
                // keyed M.
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.ArduinoSubMenu);
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.ArduinoSubMenu);
                    tree2.AltModeKey = "M";
                }
            }
            //------------------------------------
            //バージョン管理
            //------------------------------------
            {
                // Version management holds two AddG groups without commands: Refresh, Preview and
                // History keyed FR, PV and HF, then Save and CoordinationLocationOptionSetting
                // keyed SD and PL.
                var tree1 = tree.AddG();
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.TreeVersionManger);
                {
                    var tree2 = tree1.AddG();
                    {
                        var tree2b = tree2.AddO();
                        tree2b.Command = App.MC.GetCommand(Enum_MUICommand.TreeVersionManger_File_Refresh);
                        tree2b.AltModeKey = "FR";
                    }
                    {
                        var tree2b = tree2.AddO();
                        tree2b.Command = App.MC.GetCommand(Enum_MUICommand.TreeVersionManger_File_Preview);
                        // PV is also the key of FileSysView in the File menu, under a different
                        // top-level node.
                        tree2b.AltModeKey = "PV";
                    }
                    {
                        var tree2b = tree2.AddO();
                        tree2b.Command = App.MC.GetCommand(Enum_MUICommand.TreeVersionManger_File_History);
                        tree2b.AltModeKey = "HF";
                    }
                }
                {
                    var tree2 = tree1.AddG();
                    {
                        var tree2a = tree2.AddO();
                        tree2a.Command = App.MC.GetCommand(Enum_MUICommand.TreeVersionManger_Save);
                        tree2a.AltModeKey = "SD";
                    }
                    {
                        var tree2a = tree2.AddO();
                        // CoordinationLocationOptionSetting is placed in the version management
                        // block rather than in the coordination block below it.
                        tree2a.Command = App.MC.GetCommand(Enum_MUICommand.CoordinationLocationOptionSetting);
                        tree2a.AltModeKey = "PL";
                    }
                }
            }
            //=====================================
            //支援機能
            //=====================================
            {
                var tree1 = tree.AddG();
                // The coordination block has a single AddG without a command, holding the Windows,
                // Folder and Write items keyed CW, CF and CU.
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.CoordinationMenu);
                {
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.CoordinationWindows);
                        tree3.AltModeKey = "CW";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.CoordinationFolder);
                        tree3.AltModeKey = "CF";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.CoordinationWrite);
                        tree3.AltModeKey = "CU";
                    }
                }
            }

        }
    }
}
