/*
 * Builds the Edit top-level menu as a tree of MenuBarTree nodes under the node passed to Build, in
 * four blocks: undo/redo with clipboard, find, the EditGuruGuru family, and delete. Each block is
 * an AddG child of the top node, and its Command comes from App.MC.GetCommand. Its entries are
 * AddG or AddO children, and each is given either a WPF ApplicationCommands routed command or an
 * App.MC command. Build keeps no state of its own, and everything it creates hangs under the
 * single node that root.AddG returns.
 */
using Draverio.Common;
using Draverio.Common.UI;
using System.Windows.Input;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// 編集メニュー
    /// </summary>
    public class EditMenuBarBuilder : MenuBarBuilder
    {
        /// <summary>
        /// ツリー構築
        /// </summary>
        /// <param name="root">ツリー構築用ビルダ</param>
        public override void Build(MenuBarTree root)
        {
            // The top node gets the EditMenu command and the key E, and every block below is added
            // beneath this node rather than beneath root.
            var tree = root.AddG();
            // Every App.MC.GetCommand call in this file takes an Enum_MUICommand value, while
            // built-in WPF commands such as Undo, Cut or Find are assigned directly from
            // ApplicationCommands.
            tree.Command = App.MC.GetCommand(Enum_MUICommand.EditMenu);
            tree.AltModeKey = "E";

            //====================================
            //編集メニュー
            //====================================
            {
                // Undo and Redo are direct AddO children of this block, while Cut, Copy and Paste
                // sit one level deeper, inside their own AddG child added after Redo.
                var tree1 = tree.AddG();
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.EditUndoRedoMenu);
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = ApplicationCommands.Undo;
                    tree2.AltModeKey = "Z";
                }
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = ApplicationCommands.Redo;
                    // ZR starts with the same letter as Undo's key Z, so the two keys differ only
                    // from the second character.
                    tree2.AltModeKey = "ZR";
                }
                {
                    // This nested AddG gets no Command of its own and only holds the three
                    // clipboard entries.
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = ApplicationCommands.Cut;
                        tree3.AltModeKey = "X";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = ApplicationCommands.Copy;
                        tree3.AltModeKey = "C";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = ApplicationCommands.Paste;
                        tree3.AltModeKey = "P";
                    }
                }
            }
            {
                // In the Find block, Find and Replace are built-in ApplicationCommands and
                // EditJump comes from App.MC, and all three share one AddG child that has no
                // Command.
                var tree1 = tree.AddG();
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.EditFind);
                {
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = ApplicationCommands.Find;
                        tree3.AltModeKey = "F";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = ApplicationCommands.Replace;
                        tree3.AltModeKey = "R";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditJump);
                        tree3.AltModeKey = "G";
                    }
                }
            }
            //====================================
            //編集相対メニュー
            //====================================
            {
                // The EditGuruGuru block has three children in this order: the EditGuru2dSub item
                // with eight direction sub-items, an AddG holding the three 3D items, and an AddG
                // holding the Draw, Hands and Drag items.
                var tree1 = tree.AddG();
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.EditGuruGuru);
                {
                    // EditGuru2dSub is an AddO item that receives its own AddO children, so it
                    // acts as a parent entry; only it carries a key (IO), and its eight direction
                    // children get none.
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub);
                    tree2.AltModeKey = "IO";
                    {
                        // Directions are added as up, down, left and right, followed by the
                        // diagonals left-up, right-up, right-down and left-down.
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub_Up);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub_Down);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub_Left);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub_Right);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub_LeftUp);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub_RightUp);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub_RightDown);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru2dSub_LeftDown);
                    }
                }
                {
                    // Each of the three 3D items below is an AddO parent with a two-letter key and
                    // its own unkeyed sub-items: three for Rotate, two for Camera_Move and three
                    // for Canvas.
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Rotate);
                        tree3.AltModeKey = "IR";
                        {
                            var tree4 = tree3.AddO();
                            tree4.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Rotate_One);
                        }
                        {
                            var tree4 = tree3.AddO();
                            tree4.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Rotate_Two);
                        }
                        {
                            var tree4 = tree3.AddO();
                            tree4.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Rotate_Three);
                        }
                    }
                    {
                        // Camera_Move gets two sub-items, Forword and then Backword.
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Camera_Move);
                        tree3.AltModeKey = "IC";
                        {
                            var tree4 = tree3.AddO();
                            tree4.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Camera_Move_Forword);
                        }
                        {
                            var tree4 = tree3.AddO();
                            tree4.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Camera_Move_Backword);
                        }
                    }
                    {
                        // Canvas gets only Up, Down and Left sub-items.
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Canvas);
                        tree3.AltModeKey = "IN";
                        {
                            var tree4 = tree3.AddO();
                            tree4.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Canvas_Up);
                        }
                        {
                            var tree4 = tree3.AddO();
                            tree4.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Canvas_Down);
                        }
                        {
                            var tree4 = tree3.AddO();
                            tree4.Command = App.MC.GetCommand(Enum_MUICommand.EditGuru3dSub_Canvas_Left);
                        }
                    }
                }
                {
                    // Draw, Hands and Drag are plain AddO items with the keys IB, IH and ID and no
                    // sub-items.
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuruGuruDraw);
                        tree3.AltModeKey = "IB";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuruGuruHands);
                        tree3.AltModeKey = "IH";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditGuruGuruDrag);
                        tree3.AltModeKey = "ID";
                    }
                }
            }
            //====================================
            //削除メニュー
            //====================================
            {
                // The delete block has the same shape as the block above: one keyed parent item
                // (EditDeleteSub, DO) with unkeyed sub-items, then two AddG groups of keyed items,
                // and every key here begins with D.
                var tree1 = tree.AddG();
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete);
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub);
                    tree2.AltModeKey = "DO";
                    {
                        // The eight EditDeleteSub children run from Partialy and One, through the
                        // four directional sweeps, to All and AllPlus, in that order.
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub_Partialy);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub_One);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub_FromLeft2Right);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub_FromRight2Left);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub_FromTop2Bottom);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub_FromBottom2Top);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub_All);
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDeleteSub_AllPlus);
                    }
                }
                {
                    // LengthOver, CountOver and Double form one group, keyed DR, DC and DN.
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_LengthOver);
                        tree3.AltModeKey = "DR";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_CountOver);
                        tree3.AltModeKey = "DC";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Double);
                        tree3.AltModeKey = "DN";
                    }
                }
                {
                    // ExportExclude and Duplex form the last group of the Edit menu, keyed DE and
                    // DH.
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_ExportExclude);
                        tree3.AltModeKey = "DE";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.EditDelete_Duplex);
                        tree3.AltModeKey = "DH";
                    }
                }
            }
        }
    }
}
