/*
 * Builds the Simulation top-level menu, keyed S, under the node passed to Build, with three AddG
 * blocks for parameters, boards and the maker commands. Each block holds keyed AddO items, and the
 * boards and maker blocks also hold a nested AddG of further keyed items that has no Command of
 * its own. The locals t0, t1 and t2 are reused, and each reassignment points a local at a new
 * node.
 */
using Draverio.Common;
using Draverio.Common.UI;
using System;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// シミュレーションモードメニューバー
    /// </summary>
    public class SimuMenuBarBuilder : MenuBarBuilder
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

            t0 = root.AddG();
            t0.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu);
            t0.AltModeKey = "S";

            {//パラメータ構成
                // The parameter block has three direct items keyed S, P and A, where S repeats the
                // top node's key one level down.
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Parameter);
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Parameter_Structure);
                    t2.AltModeKey = "S";
                }
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Parameter_Panels);
                    t2.AltModeKey = "P";
                }
                {
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Parameter_Animations);
                    t2.AltModeKey = "A";
                }
            }
            {//ボード
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Boards);
                {
                    // Boards_Open is keyed OE and sits before the AddG of three IO items keyed GC,
                    // OF and OJ.
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Boards_Open);
                    t2.AltModeKey = "OE";
                }
                {
                    // This group gets no Command and only holds the IO items.
                    t2 = t1.AddG();
                    {
                        var c0 = t2.AddO();
                        c0.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Boards_IO_CreateDefIO);
                        c0.AltModeKey = "GC";
                    }
                    {
                        var c0 = t2.AddO();
                        // The two import items, keyed OF and OJ, share their first letter with
                        // Boards_Open's OE.
                        c0.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Boards_IO_InImportSeriers);
                        c0.AltModeKey = "OF";
                    }
                    {
                        var c0 = t2.AddO();
                        c0.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Boards_IO_InImportFile);
                        c0.AltModeKey = "OJ";
                    }
                }
            }

            {//マシン
                t1 = t0.AddG();
                t1.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Maker);
                {
                    // Maker_Comp, keyed BC, is a direct item, and Decomp_All, Select and Unselect
                    // follow in a nested group keyed BD, BA and BU, so every maker key starts with
                    // B.
                    t2 = t1.AddO();
                    t2.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Maker_Comp);
                    t2.AltModeKey = "BC";
                }
                {
                    t2 = t1.AddG();
                    {
                        var t3 = t2.AddO();
                        t3.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Maker_Decomp_All);
                        t3.AltModeKey = "BD";
                    }
                    {
                        var t3 = t2.AddO();
                        t3.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Maker_Select);
                        t3.AltModeKey = "BA";
                    }
                    {
                        var t3 = t2.AddO();
                        t3.Command = App.MC.GetCommand(Enum_MUICommand.SimulationMenu_Maker_Unselect);
                        t3.AltModeKey = "BU";
                    }
                }
            }
        }
    }
}
