/*
 * Builds the File top-level menu, keyed F, under the node passed to Build, in four AddG blocks:
 * file operations, recent files, system options and application options. Entries combine WPF
 * ApplicationCommands (New, Open, Close, Save, SaveAs) with commands from App.MC.GetCommand.
 * Several items, such as Save, Import and Export, are AddO nodes that receive AddO children of
 * their own, and those children are assigned inline without keys.
 */
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.UI;

namespace Draverio.View.Mains.MenuBars.Builders
{
    /// <summary>
    /// ファイルメニュー
    /// </summary>
    public class FileMenuBarBuilder : MenuBarBuilder
    {
        /// <summary>
        /// ツリー構築
        /// </summary>
        /// <param name="root">ツリー構築用ビルダ</param>
        public override void Build(MenuBarTree root)
        {
            MenuBarTree tree = root.AddG();
            tree.Command = App.MC.GetCommand(Enum_MUICommand.FileMenu);
            tree.AltModeKey = "F";

            {
                // The FileGroup block mixes items and groups: New, then an AddG for Open and
                // Close, then Save with its sub-items, then an AddG for import, export and print.
                var tree1 = tree.AddG();
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.FileGroup);
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = ApplicationCommands.New;
                    tree2.AltModeKey = "N";
                }
                {
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = ApplicationCommands.Open;
                        tree3.AltModeKey = "O";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = ApplicationCommands.Close;
                        // Close takes the two-letter key CL.
                        tree3.AltModeKey = "CL";
                    }
                }
                {
                    // Save appears twice here, once as the parent item keyed S and again as its
                    // first unkeyed child, followed by SaveAs.
                    var tree2 = tree1.AddO();
                    tree2.Command = ApplicationCommands.Save;
                    tree2.AltModeKey = "S";
                    tree2.AddO().Command = ApplicationCommands.Save;
                    tree2.AddO().Command = ApplicationCommands.SaveAs;
                }
                {
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        // Import is a keyed parent item with seven unkeyed children, starting with
                        // FileReload and ending with FileImport_Excel.
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.FileGroup_Import);
                        tree3.AltModeKey = "I";
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileReload);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_Board);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_Panel);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_File);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_Series);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_Special);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileImport_Excel);
                    }
                    {
                        var tree3 = tree2.AddO();
                        // Export is built the same way, with seven children running from
                        // FileExport_File to FileExport_Markdown.
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.FileGroup_Export);
                        tree3.AltModeKey = "E";
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_File);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_Series);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_Excel);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_Json);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_XML);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_CSV);
                        tree3.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FileExport_Markdown);

                    }
                    // FilePrint is added to the same AddG as Import and Export, after them, with
                    // no key and no children.
                    tree2.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FilePrint);
                }
            }
            {
                var tree1 = tree.AddG();
                // The recent block holds FileRecent_Undo and FileRecent_Down with the keys U and
                // D, and ToolMenuBarBuilder builds the same group with the same keys.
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
            {
                var tree1 = tree.AddG();
                // FileSysOption is used both as this block's command and as the command of its
                // first child item, keyed PR.
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.FileSysOption);
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.FileSysOption);
                    tree2.AltModeKey = "PR";
                }
                {
                    var tree2 = tree1.AddG();
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.FileSysView);
                        tree3.AltModeKey = "PV";
                    }
                    {
                        var tree3 = tree2.AddO();
                        tree3.Command = App.MC.GetCommand(Enum_MUICommand.FileSysStyle);
                        tree3.AltModeKey = "PS";
                    }
                }
            }
            {
                var tree1 = tree.AddG();
                // The last block holds the project option item and the file option item, keyed PJ
                // and PF.
                tree1.Command = App.MC.GetCommand(Enum_MUICommand.FileAppOption);
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.FileAppOption_Project);
                    tree2.AltModeKey = "PJ";
                }
                {
                    var tree2 = tree1.AddO();
                    tree2.Command = App.MC.GetCommand(Enum_MUICommand.FileAppOption_File);
                    tree2.AltModeKey = "PF";
                }
            }
        }
    }
}
