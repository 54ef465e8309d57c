/*
 * Maps each value of a UI command enumeration to the data a menu or toolbar entry needs: a dotted
 * language-resource path, an icon file name, an optional key gesture split into a key and its
 * modifiers, and a menu access letter. An instance is built around one command value that never
 * changes afterwards, so GetInfo and HasDarkIcon give the same answer on every call for that
 * instance. GetInfo fills all five out values from one large switch, and HasDarkIcon tests the
 * command against a fixed set. RegistHotKeyPrint appends image entries to two shared static lists
 * for a small group of drawing commands. There is no other state and no required call order.
 */
using Draverio;
using Draverio.Common.UI;
using Draverio.Core;
using Draverio.Core.CodeSys;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio
{
    /// <summary>
    /// 提供命令语言路径的对话
    /// </summary>
    public class MUICommandLangPath
    {
        /// <summary>
        /// 初始化语言路径
        /// </summary>
        /// <param name="_e">命令</param>
        public MUICommandLangPath(Draverio.Common.UI.Enum_MUICommand _e)
        {
            // Any enum value is accepted, even one that no case in GetInfo or HasDarkIcon names.
            // Such a command gets the default outputs from GetInfo and false from HasDarkIcon, so
            // construction never fails because of the value.
            this.e = _e;
        }

        /// <summary>
        /// Written only by the constructor and read by E, GetInfo and HasDarkIcon, so for one
        /// instance those methods give the same answers on every call. RegistHotKeyPrint does not
        /// read this field at all.
        /// </summary>
        private Draverio.Common.UI.Enum_MUICommand e;
        /// <summary>
        /// 命令
        /// </summary>
        public Draverio.Common.UI.Enum_MUICommand E { get { return this.e; }  }

        /// <summary>
        /// 获取命令的语言路径和图标
        /// </summary>
        /// <param name="path">命令的语言路径</param>
        /// <param name="icon">命令的图标路径</param>
        /// <param name="key">键快捷键</param>
        /// <param name="mkey">组合键快捷键</param>
        /// <param name="menukey">菜单快捷键</param>
        public void GetInfo( out string path, out string icon, out Key? key, out ModifierKeys? mkey, out string menukey)
        {
            // The defaults are needed before the switch because C# requires every out parameter to
            // be assigned on every path, and the switch has no default branch. They also define
            // the result for any unmatched command: empty path, empty icon, null key, null
            // modifiers and an empty letter. Each case then overwrites only the outputs it names,
            // so a case that sets only path leaves the other four at these values.
            path = string.Empty;
            icon = string.Empty;
            // key and mkey are nullable so that no gesture can be told apart from a real Key or
            // ModifierKeys value. Only the two save-as cases and the eight ladder line and move
            // cases assign them, and each of those assigns both together.
            key = null;
            mkey = null;
            // A string rather than a char, so that empty can mean no access letter. Every value
            // assigned below is a single uppercase letter.
            menukey = string.Empty;

            // The switch is the whole lookup: each command reaches at most one body, and only
            // stacked labels share a body. Paths are dotted keys that usually grow by one segment
            // per menu level, for example Command.File, then Command.File.Import, then
            // Command.File.Import.Program, so a parent entry and its children mostly share a
            // prefix.
            switch (this.e)
            {
                // The top-level menu commands set a path and a letter but no icon. Their letters
                // F, E, V, T, S, C and H are distinct from one another, which keeps them apart
                // when they stand side by side.
                case Enum_MUICommand.File:
                    path = "Command.File";//文件
                    menukey = "F";
                    break;
                // Letters repeat across groups: E also goes to Export, FileImportInitList,
                // FileExportMoniList and LadUnitOperation. This method does not keep letters
                // unique across the whole enum, so only the letters within each group are
                // distinct.
                case Enum_MUICommand.Edit:
                    path = "Command.Edit";//编辑
                    menukey = "E";
                    break;
                case Enum_MUICommand.View:
                    path = "Command.View";//视图
                    menukey = "V";
                    break;
                case Enum_MUICommand.Tool:
                    path = "Command.Tool";//工具
                    menukey = "T";
                    break;
                case Enum_MUICommand.Simulate:
                    path = "Command.Simulate";//仿真
                    menukey = "S";
                    break;
                // Config and Help close the set of top-level letters. Setting and CommHelp further
                // down reuse their exact paths without a letter.
                case Enum_MUICommand.Config:
                    path = "Command.Config";//配置
                    menukey = "C";
                    break;
                case Enum_MUICommand.Help:
                    path = "Command.Help";//帮助
                    menukey = "H";
                    break;
                // FileOperation is a container with only a path. A caller that shows an icon or
                // letter for it receives empty strings and has to handle that case.
                case Enum_MUICommand.FileOperation:
                    path = "Command.File.Operation";//操作
                    break;
                // The path places this command under Command.Tool. Its text comes from that branch
                // of the language resource, whatever the enum name suggests.
                case Enum_MUICommand.TransformProcessor:
                    path = "Command.Tool.Transform";//处理器
                    break;
                // Import and Export are submenu headers that still carry an icon and a letter.
                // Each child of Import further down reuses Import.png, and each child of Export
                // reuses Export.png, so a header and its children show the same image.
                case Enum_MUICommand.Import:
                    path = "Command.File.Import";//导入
                    icon = "Import.png";
                    menukey = "I";
                    break;
                case Enum_MUICommand.Export:
                    path = "Command.File.Export";//导出
                    icon = "Export.png";
                    menukey = "E";
                    break;
                // Protector is the parent of the two lock commands further down. Its path is their
                // common prefix, and like most containers it gets no icon or letter.
                case Enum_MUICommand.Protector:
                    path = "Command.File.Protect";//工程保护
                    break;
                // The cut, copy and paste paths sit directly under Command.Edit, not under this
                // container's path. A parent and its children therefore do not always share a path
                // prefix.
                case Enum_MUICommand.Clipboard:
                    path = "Command.Edit.Clipboard";//剪贴板
                    break;
                // Insert is the prefix of the Object, Network, Row, Column, Branch, HLine and
                // VLine insert paths below. It has no icon or letter of its own.
                case Enum_MUICommand.Insert:
                    path = "Command.Edit.Insert";//插入
                    break;
                // InsertObject and RemoveObject share Object.png and differ only in the Insert or
                // Remove path segment. Their per-type children further down set a path and nothing
                // else.
                case Enum_MUICommand.InsertObject:
                    path = "Command.Edit.Insert.Object";//创建新对象
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.Remove:
                    path = "Command.Edit.Remove";//移除
                    break;
                case Enum_MUICommand.RemoveObject:
                    path = "Command.Edit.Remove.Object";//删除对象
                    icon = "Object.png";
                    break;
                // Search is the prefix of the Find, Replace and Goto paths below. Of those three,
                // only Goto has neither an icon nor a letter.
                case Enum_MUICommand.Search:
                    path = "Command.Edit.Search";//检索
                    break;
                // ViewProgram is the prefix of the STL, LAD and FBD view paths further down. Those
                // three children each carry their own icon.
                case Enum_MUICommand.ViewProgram:
                    path = "Command.View.Program";//语言切换
                    break;
                case Enum_MUICommand.ViewWindow:
                    path = "Command.View.Window";//辅助窗口
                    break;
                // This command returns the same path as ViewWindow, so any text looked up by path
                // is identical for both. The icon is the only output that differs: empty for
                // ViewWindow, Object.png here.
                case Enum_MUICommand.ViewWindowImage:
                    path = "Command.View.Window";//辅助窗口图片
                    icon = "Object.png";
                    break;
                // ViewScale, ViewLabel, ViewComments and ViewBookLabel are parents whose paths
                // prefix the later scale, label, comment and bookmark children. None of the four
                // has an icon or letter.
                case Enum_MUICommand.ViewScale:
                    path = "Command.View.Scale";//视图缩放
                    break;
                case Enum_MUICommand.ViewLabel:
                    path = "Command.View.Label";//标签关联
                    break;
                case Enum_MUICommand.ViewComments:
                    path = "Command.View.Comment";//注释关联
                    break;
                case Enum_MUICommand.ViewBookLabel:
                    path = "Command.View.BookLabel";//书签关联
                    break;
                // Two separate path entries under Command.Tool. No path in this switch extends
                // either of them.
                case Enum_MUICommand.ProcessorOperation:
                    path = "Command.Tool.Operation";//操作
                    break;
                case Enum_MUICommand.ProcessorOperation2:
                    path = "Command.Tool.Operation2";//操作2
                    break;
                // Status, Step and Breakpoint prefix the simulate children below: Start, Pause and
                // Stop; StepEnter, StepFace, JumpOut and Goto; and Insert, Remove, RemoveAll,
                // Active and Unactive.
                case Enum_MUICommand.SimulateStatus:
                    path = "Command.Simulate.Status";//运行状态
                    break;
                case Enum_MUICommand.SimulateStep:
                    path = "Command.Simulate.Step";//单步运行
                    break;
                case Enum_MUICommand.SimulateBreakpoint:
                    path = "Command.Simulate.Breakpoint";//断点调试
                    break;
                // ConfigLanguage is the prefix of the Eng and Cns language paths that the two
                // language commands further down return.
                case Enum_MUICommand.ConfigLanguage:
                    path = "Command.Config.Language";//语言
                    break;
                // This path prefixes both the PlaneSystem setting and the image import path used
                // by FileImportImage.
                case Enum_MUICommand.PulseConfigure:
                    path = "Command.Config.Pulse";//输出选件
                    break;
                // Setting maps to the same path as the top-level Config command but gets no C
                // letter. Both show the same text, and only Config has an access key.
                case Enum_MUICommand.Setting:
                    path = "Command.Config";//选项
                    break;
                // CommHelp repeats the top-level Help path without the H letter. A lookup by path
                // therefore gives both the same text.
                case Enum_MUICommand.CommHelp:
                    path = "Command.Help";//帮助推荐
                    break;
                case Enum_MUICommand.WebHelp:
                    path = "Commnad.Help.Web";
                    break;        
                //以下为具体指令
                //文件
                case Enum_MUICommand.FileNew:
                    // The concrete file commands set a path, an icon and a letter. New, Open,
                    // Close, Save and Print take N, O, C, S and P. Save-as takes a gesture instead
                    // of a letter.
                    path = "Command.File.New";//新建工程
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.FileOpen:
                    path = "Command.File.Open";//打开工程
                    icon = "Open.png";
                    menukey = "O";
                    break;
                case Enum_MUICommand.FileClose:
                    path = "Command.File.Close";//关闭工程
                    icon = "Close.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.FileSave:
                    path = "Command.File.Save";//保存工程
                    icon = "Save.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.FileSaveAs:
                    path = "Command.File.SaveAs";//另存为
                    icon = "SaveAs.png";
                    // Save-as is one of only two cases outside the ladder arrow commands that
                    // produce a gesture. ModifierKeys.Control is 2 and Shift is 4, so the OR gives
                    // 6, both bits in one value. Together with Key.S the caller gets Ctrl+Shift+S,
                    // and menukey stays empty from the defaults.
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    key = Key.S;
                    break;
                // The recent-projects entry has only a path, so GetInfo returns empty icon and
                // letter and null gesture parts for it.
                case Enum_MUICommand.FileRecent:
                    path = "Command.File.Recent";//最近工程
                    break;
                case Enum_MUICommand.FileImportProgram:
                    path = "Command.File.Import.Program";//导入程序
                    icon = "Import.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.FileImportProject:
                    path = "Command.File.Import.Project";//导入项目
                    icon = "Import.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.FileImportFuncBlock:
                    path = "Command.File.Import.FuncBlock";//导入功能块
                    icon = "Import.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.FileImportElemList:
                    path = "Command.File.Import.ElemList";//导入变量表
                    icon = "Import.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.FileImportInitList:
                    path = "Command.File.Import.InitList";//导入初值表
                    icon = "Import.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.FileImportMoniList:
                    path = "Command.File.Import.MoniList";//导入监视表
                    icon = "Import.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.FileImportChart:
                    path = "Command.File.Import.Chart";//导入趋势表
                    icon = "Import.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.FileImportImage:
                    // This import entry's path sits under Command.Config.Pulse rather than
                    // Command.File.Import. Its text comes from that branch, while it keeps
                    // Import.png and the next letter in the sequence, H.
                    path = "Command.Config.Pulse.ImportImage";//导入图片
                    icon = "Import.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.FileImportLibrary:
                    path = "Command.File.Import.Library";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                // The export children start again at A and run to G, so A through G appear both
                // here and among the import children.
                case Enum_MUICommand.FileExportProgram:
                    path = "Command.File.Export.Program";//导出程序
                    icon = "Export.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.FileExportFuncBlock:
                    path = "Command.File.Export.FuncBlock";//导出功能块
                    icon = "Export.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.FileExportElemList:
                    path = "Command.File.Export.ElemList";//导出变量表
                    icon = "Export.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.FileExportInitList:
                    path = "Command.File.Export.InitList";//导出初值表
                    icon = "Export.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.FileExportMoniList:
                    path = "Command.File.Export.MoniList";//导出监视表
                    icon = "Export.png";
                    menukey = "E";
                    break;
                // The path ends in Chart, so this command's text comes from the chart entry of the
                // export branch, whatever the enum name says.
                case Enum_MUICommand.FileExportMoniListText:
                    path = "Command.File.Export.Chart";//导出趋势表
                    icon = "Export.png";
                    menukey = "F";
                    break;
                // The path puts this command under the export branch, and it shares Export.png and
                // takes G, the last letter of that group.
                case Enum_MUICommand.FileInteraction:
                    path = "Command.File.Export.Interaction";//交互数据
                    icon = "Export.png";
                    menukey = "G";
                    break;
                // Print is the only print-related case with a letter. The preview and page setup
                // cases below get icons only.
                case Enum_MUICommand.FilePrint:
                    path = "Command.File.Print";//打印
                    icon = "Print.png";
                    menukey = "P";
                    break;
                case Enum_MUICommand.FilePrintPreview:
                    path = "Command.File.PrintPreview";//打印预览
                    icon = "PrintPreview.png";
                    break;
                case Enum_MUICommand.FilePageSetting:
                    path = "Command.File.PageSetting";//页面设置
                    icon = "PageSetting.png";
                    break;
                // The two protection commands share the Command.File.Protect prefix but use
                // separate icons, Lock.png and LockFolder.png. Neither sets a letter.
                case Enum_MUICommand.FileLockProject:
                    path = "Command.File.Protect.Project";//工程加锁
                    icon = "Lock.png";
                    break;
                case Enum_MUICommand.FileLockFolder:
                    path = "Command.File.Protect.Folder";//程序加密
                    icon = "LockFolder.png";
                    break;
                //编辑
                case Enum_MUICommand.EditCut:
                    // Cut takes T, copy C and paste P. C is already copy's letter, so cut does not
                    // use its initial.
                    path = "Command.Edit.Cut";//剪切
                    icon = "Cut.png";
                    menukey = "T";
                    break;
                case Enum_MUICommand.EditCopy:
                    path = "Command.Edit.Copy";//复制
                    icon = "Copy.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.EditPaste:
                    path = "Command.Edit.Paste";//粘贴
                    icon = "Paste.png";
                    menukey = "P";
                    break;
                case Enum_MUICommand.EditSelectAll:
                    path = "Command.Edit.SelectAll";//全选
                    menukey = "A";
                    break;
                // Undo and redo take U and R and each has its own icon. Neither sets a gesture, so
                // GetInfo returns null key and modifiers for them.
                case Enum_MUICommand.EditUndo:
                    path = "Command.Edit.Undo";//撤销
                    icon = "Undo.png";
                    menukey = "U";
                    break;
                case Enum_MUICommand.EditRedo:
                    path = "Command.Edit.Redo";//重做
                    icon = "Redo.png";
                    menukey = "R";
                    break;
                // Delete and SelectAll get letters but no icon, so a toolbar built from GetInfo
                // receives an empty icon name for them.
                case Enum_MUICommand.EditDelete:
                    path = "Command.Edit.Delete";//删除
                    menukey = "D";
                    break;
                // Find and Replace take F and H and have icons. Goto, their sibling below, has
                // neither.
                case Enum_MUICommand.EditSearchFind:
                    path = "Command.Edit.Search.Find";//查找
                    icon = "Find.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.EditSearchReplace:
                    path = "Command.Edit.Search.Replace";//替换
                    icon = "Replace.png";
                    menukey = "H";
                    break;
                // Goto has only a path, so its other outputs stay at the defaults set before the
                // switch.
                case Enum_MUICommand.EditSearchGoto:
                    path = "Command.Edit.Search.Goto";//转到
                    break;
                // The insert-object and remove-object children mirror each other path for path,
                // differing only in the Insert or Remove segment. The remove side also has an
                // Image child that the insert side lacks. None of them sets an icon.
                case Enum_MUICommand.InsertObjectSubroutine:
                    path = "Command.Edit.Insert.Object.SubRoutine";//子程序
                    break;
                case Enum_MUICommand.InsertObjectFuncBlock:
                    path = "Command.Edit.Insert.Object.FuncBlock";//功能块
                    break;
                case Enum_MUICommand.InsertObjectModbus:
                    path = "Command.Edit.Insert.Object.Modbus";//Modbus列表
                    break;
                case Enum_MUICommand.InsertObjectElemList:
                    path = "Command.Edit.Insert.Object.ElemList";//变量表
                    break;
                case Enum_MUICommand.InsertObjectInitList:
                    path = "Command.Edit.Insert.Object.InitList";//初值表
                    break;
                case Enum_MUICommand.InsertObjectMoniList:
                    path = "Command.Edit.Insert.Object.MoniList";//监视表
                    break;
                case Enum_MUICommand.InsertObjectChart:
                    path = "Command.Edit.Insert.Object.Chart";//趋势表
                    break;
                case Enum_MUICommand.RemoveObjectSubroutine:
                    path = "Command.Edit.Remove.Object.SubRoutine";//子程序
                    break;
                case Enum_MUICommand.RemoveObjectFuncBlock:
                    path = "Command.Edit.Remove.Object.FuncBlock";//功能块
                    break;
                case Enum_MUICommand.RemoveObjectModbus:
                    path = "Command.Edit.Remove.Object.Modbus";
                    break;
                case Enum_MUICommand.RemoveObjectElemList:
                    path = "Command.Edit.Remove.Object.ElemList";
                    break;
                case Enum_MUICommand.RemoveObjectInitList:
                    path = "Command.Edit.Remove.Object.InitList";
                    break;
                case Enum_MUICommand.RemoveObjectMoniList:
                    path = "Command.Edit.Remove.Object.MoniList";
                    break;
                case Enum_MUICommand.RemoveObjectChart:
                    path = "Command.Edit.Remove.Object.Chart";
                    break;
                case Enum_MUICommand.RemoveObjectImage:
                    path = "Command.Edit.Remove.Object.Image";
                    break;
                // The four insert-network cases share AddNetwork.png and differ only in the last
                // path segment: none for the parent, then Before, After and End. None of them sets
                // a letter.
                case Enum_MUICommand.InsertNetwork:
                    path = "Command.Edit.Insert.Network";//插入脚本
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.InsertNetworkBefore:
                    path = "Command.Edit.Insert.Network.Before";//在前面插入
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.InsertNetworkAfter:
                    path = "Command.Edit.Insert.Network.After";//在后面插入
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.InsertNetworkEnd:
                    path = "Command.Edit.Insert.Network.End";//在最后插入
                    icon = "AddNetwork.png";
                    break;
                // The row group follows the network pattern, but its Before, After and End
                // children carry B, A and E. The parent row entry has no letter.
                case Enum_MUICommand.InsertRow:
                    path = "Command.Edit.Insert.Row";//插入行
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.InsertRowBefore:
                    path = "Command.Edit.Insert.Row.Before";//在此前插入
                    icon = "AddRow.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.InsertRowAfter:
                    path = "Command.Edit.Insert.Row.After";//在后面插入
                    icon = "AddRow.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.InsertRowEnd:
                    path = "Command.Edit.Insert.Row.End";//在结尾插入
                    icon = "AddRow.png";
                    menukey = "E";
                    break;
                // Columns have only Before and After children, with the same B and A letters as
                // the rows. There is no End variant for columns.
                case Enum_MUICommand.InsertColumn:
                    path = "Command.Edit.Insert.Column";//插入列
                    icon = "AddColumn.png";
                    break;
                case Enum_MUICommand.InsertColumnBefore:
                    path = "Command.Edit.Insert.Column.Before";//在此前插入
                    icon = "AddColumn.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.InsertColumnAfter:
                    path = "Command.Edit.Insert.Column.After";//在后面插入
                    icon = "AddColumn.png";
                    menukey = "A";
                    break;
                // Branch, horizontal line and vertical line inserts each get one icon. The
                // horizontal line uses LineRight.png and the vertical line uses LineDown.png.
                case Enum_MUICommand.InsertBranch:
                    path = "Command.Edit.Insert.Branch";//插入分支
                    icon = "Branch.png";
                    break;
                case Enum_MUICommand.InsertHLine:
                    path = "Command.Edit.Insert.HLine";//插入水平线
                    icon = "LineRight.png";
                    break;
                // The remove-vertical-line case further down returns the same LineDown.png, so the
                // icon alone does not tell these two commands apart.
                case Enum_MUICommand.InsertVLine:
                    path = "Command.Edit.Insert.VLine";//插入垂直线
                    icon = "LineDown.png";
                    break;
                // The remove cases follow their insert counterparts, with Remove in place of Add
                // in the icon name, for example AddNetwork.png and RemoveNetwork.png. None sets a
                // letter.
                case Enum_MUICommand.RemoveNetwork:
                    path = "Command.Edit.Remove.Network";//删除脚本
                    icon = "RemoveNetwork.png";
                    break;
                case Enum_MUICommand.RemoveRow:
                    path = "Command.Edit.Remove.Row";//删除行
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.RemoveColumn:
                    path = "Command.Edit.Remove.Column";//删除列
                    icon = "RemoveColumn.png";
                    break;
                // RemoveUnit has no insert counterpart in this switch and takes FBDRect.png
                // instead of a Remove-prefixed icon.
                case Enum_MUICommand.RemoveUnit:
                    path = "Command.Edit.Remove.Unit";//删除单元
                    icon = "FBDRect.png";
                    break;
                case Enum_MUICommand.RemoveVLine:
                    path = "Command.Edit.Remove.VLine";//删除垂直线
                    icon = "LineDown.png";
                    break;
                //视图
                case Enum_MUICommand.ViewProgramSTL:
                    // Each program-language view gets an icon named after its own path segment,
                    // STL.png, LAD.png and FBD.png, and none sets a letter or gesture.
                    path = "Command.View.Program.STL";//语句表
                    icon = "STL.png";
                    break;
                case Enum_MUICommand.ViewProgramLAD:
                    path = "Command.View.Program.LAD";//梯形图
                    icon = "LAD.png";
                    break;
                case Enum_MUICommand.ViewProgramFBD:
                    path = "Command.View.Program.FBD";//功能块图
                    icon = "FBD.png";
                    break;
                // Each view-window child from here on has its own icon, except the Sfc editor and
                // interaction entries, which have none.
                case Enum_MUICommand.ViewWindowProject:
                    path = "Command.View.Window.ProjTree";//项目窗口
                    icon = "ProjTree.png";
                    break;
                case Enum_MUICommand.ViewWindowElemList:
                    path = "Command.View.Window.ElemList";//变量窗口
                    icon = "ValElem.png";
                    break;
                case Enum_MUICommand.ViewWindowInitList:
                    path = "Command.View.Window.InitList";//初值窗口
                    icon = "ValInit.png";
                    break;
                case Enum_MUICommand.ViewWindowMoniList:
                    path = "Command.View.Window.MoniList";//监视窗口
                    icon = "ValMoni.png";
                    break;
                case Enum_MUICommand.ViewWindowErrorList:
                    path = "Command.View.Window.ErrorList";//错误列表
                    icon = "ErrorList.png";
                    break;
                case Enum_MUICommand.ViewWindowBreakpoints:
                    path = "Command.View.Window.Breakpoint";//断点窗口
                    icon = "Breakpoints.png";
                    break;
                case Enum_MUICommand.ViewWindowChart:
                    path = "Command.View.Window.Chart";//趋势图
                    icon = "Tendencies.png";
                    break;
                case Enum_MUICommand.ViewWindowCompare:
                    path = "Command.View.Window.Compare";//工程比较
                    icon = "Compare.png";
                    break;
                // The enum value and the path segment differ here. The path ends in VarList, and
                // that segment is what a resource lookup uses.
                case Enum_MUICommand.ViewWindowArguments:
                    path = "Command.View.Window.VarList";//变量列表
                    icon = "LadArgs.png";
                    break;
                // These two windows have only a path, so their icon, letter and gesture outputs
                // stay at the defaults.
                case Enum_MUICommand.ViewWindowSfcEditor:
                    path = "Command.View.Window.SfcEditor";//顺控图编辑区
                    break;
                case Enum_MUICommand.ViewWindowInteraction:
                    path = "Command.View.Window.Interaction";
                    break;
                // Scale up, scale down and full screen each have an icon and no letter or gesture.
                case Enum_MUICommand.ViewScaleUp:
                    path = "Command.View.Scale.ScaleUp";//放大
                    icon = "ScaleUp.png";
                    break;
                case Enum_MUICommand.ViewScaleDown:
                    path = "Command.View.Scale.ScaleDown";//缩小
                    icon = "ScaleDown.png";
                    break;
                case Enum_MUICommand.ViewScaleFullScreen:
                    path = "Command.View.Scale.FullScreen";//全屏
                    icon = "FullScreen.png";
                    break;
                // Switch and ShowLabel below share ShowLabel.png but keep different paths, so they
                // show the same image with different text.
                case Enum_MUICommand.ViewLabelSwitch:
                    path = "Command.View.Label.Switch";//切换标签关联
                    icon = "ShowLabel.png";
                    break;
                case Enum_MUICommand.ViewLabelShowAddress:
                    path = "Command.View.Label.ShowAddress";//显示地址
                    icon = "ShowAddress.png";
                    break;
                case Enum_MUICommand.ViewLabelShowLabel:
                    path = "Command.View.Label.ShowLabel";//显示标签
                    icon = "ShowLabel.png";
                    break;
                case Enum_MUICommand.ViewLabelShowBoth:
                    path = "Command.View.Label.ShowBoth";//都显示
                    icon = "ShowBoth.png";
                    break;
                case Enum_MUICommand.ViewLabelApply:
                    path = "Command.View.Label.ApplyLabel";//应用标签
                    icon = "ApplyLabel.png";
                    break;
                // The path spells the full segment CreateUndefinedLabelList, longer than the enum
                // name, and the icon is CreateUndefined.png.
                case Enum_MUICommand.ViewLabelCreateUndefList:
                    path = "Command.View.Label.CreateUndefinedLabelList";//创建未定义标签列表
                    icon = "CreateUndefined.png";
                    break;
                case Enum_MUICommand.ViewLabelShowLabelList:
                    path = "Command.View.Label.ShowLabelList";//显示标签列表
                    icon = "ShowLabelTable.png";
                    break;
                // The comment commands abbreviate Comment in their enum names, but their path
                // segments spell out DiagramComment, NetworkComment and UnitComment under
                // Command.View.Comment.
                case Enum_MUICommand.ViewCommDiaComment:
                    path = "Command.View.Comment.DiagramComment";//程序注释
                    icon = "ProgramComment.png";
                    break;
                case Enum_MUICommand.ViewCommNetComment:
                    path = "Command.View.Comment.NetworkComment";//网络注释
                    icon = "NetworkComment.png";
                    break;
                case Enum_MUICommand.ViewCommUnitComment:
                    path = "Command.View.Comment.UnitComment";//单元注释
                    icon = "UnitComment.png";
                    break;
                // The four bookmark commands set only a path, with no icon, letter or gesture, so
                // a menu built for them has only text.
                case Enum_MUICommand.ViewBookChange:
                    path = "Command.View.BookLabel.Change";//切换书签
                    break;
                case Enum_MUICommand.ViewBookClear:
                    path = "Command.View.BookLabel.RemoveAll";//清除所有书签
                    break;
                case Enum_MUICommand.ViewBookPrevious:
                    path = "Command.View.BookLabel.Previous";//到上一个书签
                    break;
                case Enum_MUICommand.ViewBookNext:
                    path = "Command.View.BookLabel.Next";//到下一个书签
                    break;
                //工具
                case Enum_MUICommand.ProcessorSwitchRun:
                    // Processor run and stop reuse Run.png and Stop.png, which the simulate start
                    // and stop commands further down also return.
                    path = "Command.Tool.SwitchRun";//切换到运行
                    icon = "Run.png";
                    menukey = "R";
                    break;
                case Enum_MUICommand.ProcessorSwitchStop:
                    path = "Command.Tool.SwitchStop";//切换到停止
                    icon = "Stop.png";
                    menukey = "S";
                    break;
                // Across the tool commands that have letters, R, S, C, L, U, D and M are all
                // distinct. Compile, pack, upload, download and monitor can share one menu without
                // clashes.
                case Enum_MUICommand.ProcessorCompile:
                    path = "Command.Tool.Compile";//编译工程
                    icon = "Compile.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.ProcessorPackLibrary:
                    path = "Command.Tool.PackLibrary";//打包库
                    icon = "Library.png";
                    menukey = "L";
                    break;
                // Upload and download take U and D. Upload is in the HasDarkIcon set and download
                // is not, even though both have icons.
                case Enum_MUICommand.CommunicationUpload:
                    path = "Command.Tool.Upload";//程序上载
                    icon = "Upload.png";
                    menukey = "U";
                    break;
                case Enum_MUICommand.CommunicationDownload:
                    path = "Command.Tool.Download";//程序下载
                    icon = "Download.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.CommunicationMonitor:
                    path = "Command.Tool.Monitor";//程序监视
                    icon = "Monitor.png";
                    menukey = "M";
                    break;
                // Stop-monitor shares Monitor.png with monitor and gets no letter.
                case Enum_MUICommand.CommunicationMonitorStop:
                    path = "Command.Tool.MonitorStop";//停止监视
                    icon = "Monitor.png";
                    break;
                // The test and detect entries set only a path. They return no icon, letter or
                // gesture.
                case Enum_MUICommand.CommunicationTest:
                    path = "Command.Tool.CommTest";//通讯测试
                    break;
                case Enum_MUICommand.CommunicationDetect:
                    path = "Command.Tool.CommDetect";
                    break;
                // The enum name and the path segment differ: the path ends in ResetFactory, with a
                // matching icon name.
                case Enum_MUICommand.CommunicationReset:
                    path = "Command.Tool.ResetFactory";//出厂设置
                    icon = "ResetFactory.png";
                    break;
                case Enum_MUICommand.CommunicationVersion:
                    path = "Command.Tool.GetPLCVersion";//PLC版本
                    icon = "GetPLCVersion.png";
                    break;
                case Enum_MUICommand.CommunicationHardFault:
                    path = "Command.Tool.GetHardFault";//PLC硬件故障
                    icon = "GetHardFault.png";
                    break;
                // This command shares Download.png with the plain download command but has its own
                // path and no letter.
                case Enum_MUICommand.CommunicationDownloadSuperior:
                    path = "Command.Tool.DownloadSuperior";//上级下载
                    icon = "Download.png";
                    break;
                // Start, pause and stop each have an icon. Start and stop reuse Run.png and
                // Stop.png from the processor switch commands.
                case Enum_MUICommand.SimulateStart:
                    path = "Command.Simulate.Status.Start";//启动
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.SimulatePause:
                    path = "Command.Simulate.Status.Pause";//暂停
                    icon = "Pause.png";
                    break;
                case Enum_MUICommand.SimulateStop:
                    path = "Command.Simulate.Status.Stop";//停止
                    icon = "Stop.png";
                    break;
                // The icon numbers do not follow case order: StepEnter uses Step1, StepFace uses
                // Step3 and JumpOut uses Step2.
                case Enum_MUICommand.SimulateStepEnter:
                    path = "Command.Simulate.Step.StepEnter";//进入功能块
                    icon = "Step1.png";
                    break;
                case Enum_MUICommand.SimulateStepFace:
                    path = "Command.Simulate.Step.StepFace";//跳过功能块
                    icon = "Step3.png";
                    break;
                case Enum_MUICommand.SimulateJumpOut:
                    path = "Command.Simulate.Step.JumpOut";//跳出当前功能块
                    icon = "Step2.png";
                    break;
                case Enum_MUICommand.SimulateGoto:
                    path = "Command.Simulate.Step.Goto";//转到运行光标位置
                    icon = "Now.png";
                    break;
                // Create and remove breakpoint have icons, while remove-all has only a path.
                case Enum_MUICommand.SimulateCreateBreakpoint:
                    path = "Command.Simulate.Breakpoint.Insert";//设置断点
                    icon = "BpCreate.png";
                    break;
                case Enum_MUICommand.SimulateRemoveBreakpoint:
                    path = "Command.Simulate.Breakpoint.Remove";//删除断点
                    icon = "BpRemove.png";
                    break;
                case Enum_MUICommand.SimulateRemoveAllBreakpoints:
                    path = "Command.Simulate.Breakpoint.RemoveAll";//删除所有断点
                    break;
                case Enum_MUICommand.SimulateUnactive:
                    path = "Command.Simulate.Breakpoint.Active";//启用所有断点
                    icon = "BpEnable.png";
                    break;
                case Enum_MUICommand.SimulateActive:
                    path = "Command.Simulate.Breakpoint.Unactive";//停用所有断点
                    icon = "BpDisable.png";
                    break;
                // The two language commands return paths under Command.Config.Language and each
                // has its own icon. Both are also in the HasDarkIcon set.
                case Enum_MUICommand.ConfigCompanyEnglish:
                    path = "Command.Config.Language.Eng";//英文语言
                    icon = "English.png";
                    break;
                case Enum_MUICommand.ConfigCompanyChinese:
                    path = "Command.Config.Language.Cns";//中文语言
                    icon = "Chinese.png";
                    break;
                // The style parent has only a path. Of its four children below, three have icons
                // and one has none.
                case Enum_MUICommand.ConfigCompanyStyle:
                    path = "Command.Config.CompanyStyle";//公司风格
                    break;
                case Enum_MUICommand.ConfigCompanyStyleNorrotor:
                    path = "Command.Config.CompanyStyle.Norrotor";
                    icon = "Norrotor.png";
                    break;
                case Enum_MUICommand.ConfigCompanyStyleSiemens:
                    path = "Command.Config.CompanyStyle.Siemens";//西门子风格
                    icon = "European.png";
                    break;
                case Enum_MUICommand.ConfigCompanyStyleMitu:
                    path = "Command.Config.CompanyStyle.MITSUBISHI";//三菱风格
                    icon = "Japanise.png";
                    break;
                case Enum_MUICommand.ConfigCompanyStyleCodesys:
                    path = "Command.Config.CompanyStyle.CoDeSys";//CoDeSys风格
                    break;
                // The layout parent has only a path. Its two children each get their own icon.
                case Enum_MUICommand.ConfigLayoutStyle:
                    path = "Command.Config.LayoutStyle";//布局风格
                    break;
                case Enum_MUICommand.ConfigLayoutStyleSiemens:
                    path = "Command.Config.LayoutStyle.Siemens";//现代风格
                    icon = "Modern.png";
                    break;
                case Enum_MUICommand.ConfigLayoutStyleTranditional:
                    path = "Command.Config.LayoutStyle.Tranditional";//传统风格
                    icon = "Tranditional.png";
                    break;
                // The three settings commands take C, A and P, which are distinct within their
                // group.
                case Enum_MUICommand.ConfigCommSetting:
                    path = "Command.Config.CommSetting";//通讯设置
                    icon = "ComSetting.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.ConfigAppSetting:
                    path = "Command.Config.AppSetting";//软件设置
                    icon = "AppSetting.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.ConfigPlcSetting:
                    path = "Command.Config.PlcSetting";//软元件设定
                    icon = "PlcSetting.png";
                    menukey = "P";
                    break;
                // The enum name says Pulse setting, but the path ends in PlaneSystem under the
                // Pulse branch, next to the image import path.
                case Enum_MUICommand.ConfigPulseSetting:
                    path = "Command.Config.Pulse.PlaneSystem";//三轴衡翼
                    icon = "Plane.png";
                    break;
                // The three help children have icons and no letters.
                case Enum_MUICommand.CommHelpHelp:
                    path = "Command.Help.Help";//帮助
                    icon = "Help.png";
                    break;
                case Enum_MUICommand.CommHelpWebsite:
                    path = "Command.Help.Webside";//工控大师网站
                    icon = "Web.png";
                    break;
                case Enum_MUICommand.CommHelpAbount:
                    path = "Command.Help.About";//关于工控大师
                    icon = "About.png";
                    break;
                // The variable, initial-value and monitor table groups share one layout. AddTable
                // and RemoveTable use group-specific list icons, AddLine and RemoveLine reuse the
                // generic AddRow.png and RemoveRow.png, and Search reuses Find.png.
                case Enum_MUICommand.ValElemAddTable:
                    path = "Command.ValElem.AddTable";
                    icon = "ValElemListAdd.png";
                    break;
                case Enum_MUICommand.ValElemRemoveTable:
                    path = "Command.ValElem.RemoveTable";
                    icon = "ValElemListRemove.png";
                    break;
                case Enum_MUICommand.ValElemAddLine:
                    path = "Command.ValElem.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValElemRemoveLine:
                    path = "Command.ValElem.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ValElemWizard:
                    path = "Command.ValElem.Wizard";
                    icon = "ValElemWizard.png";
                    break;
                case Enum_MUICommand.ValElemSearch:
                    path = "Command.ValElem.Search";
                    icon = "Find.png";
                    break;
                // These two show-only filters appear only in the variable table group. Each has
                // its own icon.
                case Enum_MUICommand.ValElemShowUsedOnly:
                    path = "Command.ValElem.ShowUsedOnly";
                    icon = "ShowUsedOnly.png";
                    break;
                case Enum_MUICommand.ValElemShowCommentOnly:
                    path = "Command.ValElem.ShowCommentOnly";
                    icon = "ShowCommentOnly.png";
                    break;
                // The initial-value table group repeats the variable table layout with
                // ValInit-prefixed icons for the table commands.
                case Enum_MUICommand.ValInitAddTable:
                    path = "Command.ValInit.AddTable";
                    icon = "ValInitListAdd.png";
                    break;
                case Enum_MUICommand.ValInitRemoveTable:
                    path = "Command.ValInit.RemoveTable";
                    icon = "ValInitListRemove.png";
                    break;
                case Enum_MUICommand.ValInitAddLine:
                    path = "Command.ValInit.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValInitRemoveLine:
                    path = "Command.ValInit.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                // LoadPlc exists only in the initial-value group and uses LoadMemory.png.
                case Enum_MUICommand.ValInitLoadPlc:
                    path = "Command.ValInit.LoadPlc";
                    icon = "LoadMemory.png";
                    break;
                case Enum_MUICommand.ValInitWizard:
                    path = "Command.ValInit.Wizard";
                    icon = "ValInitWizard.png";
                    break;
                case Enum_MUICommand.ValInitSearch:
                    path = "Command.ValInit.Search";
                    icon = "Find.png";
                    break;
                // The monitor table group repeats the layout with ValMoni-prefixed table icons.
                case Enum_MUICommand.ValMoniAddTable:
                    path = "Command.ValMoni.AddTable";
                    icon = "ValMoniListAdd.png";
                    break;
                case Enum_MUICommand.ValMoniRemoveTable:
                    path = "Command.ValMoni.RemoveTable";
                    icon = "ValMoniListRemove.png";
                    break;
                case Enum_MUICommand.ValMoniAddLine:
                    path = "Command.ValMoni.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValMoniRemoveLine:
                    path = "Command.ValMoni.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                // The monitor group's extra commands, multi-add and quick-add here and clear,
                // remove-all and the two set-value entries below, set only a path.
                case Enum_MUICommand.ValMoniMultiAdd:
                    path = "Command.ValMoni.MultiAdd";
                    break;
                case Enum_MUICommand.ValMoniQuickAdd:
                    path = "Command.ValMoni.QuickAdd";
                    break;
                case Enum_MUICommand.ValMoniWizard:
                    path = "Command.ValMoni.Wizard";
                    icon = "ValMoniWizard.png";
                    break;
                case Enum_MUICommand.ValMoniSearch:
                    path = "Command.ValMoni.Search";
                    icon = "Find.png";
                    break;
                // The path segment ClearTable is longer than the enum name, and it is the segment
                // used for lookup.
                case Enum_MUICommand.ValMoniClear:
                    path = "Command.ValMoni.ClearTable";
                    break;
                case Enum_MUICommand.ValMoniRemoveAllTables:
                    path = "Command.ValMoni.RemoveAllTables";
                    break;
                case Enum_MUICommand.ValMoniSetValue:
                    path = "Command.ValMoni.SetValue";
                    break;
                case Enum_MUICommand.ValMoniSetAllValues:
                    path = "Command.ValMoni.SetAllValues";
                    break;
                // Argument add and remove reuse the generic row icons, so they look like row
                // insert and delete.
                case Enum_MUICommand.LadArgAdd:
                    path = "Command.Lad.Arg.Add";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.LadArgRemove:
                    path = "Command.Lad.Arg.Remove";
                    icon = "RemoveRow.png";
                    break;
                // The unit cut, copy, paste, delete and operation commands take A to E in order.
                // They reuse the edit icons Cut.png, Copy.png and Paste.png plus Delete.png.
                case Enum_MUICommand.LadUnitCut:
                    path = "Command.Lad.UnitCut";
                    icon = "Cut.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.LadUnitCopy:
                    path = "Command.Lad.UnitCopy";
                    icon = "Copy.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.LadUnitPaste:
                    path = "Command.Lad.UnitPaste";
                    icon = "Paste.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.LadUnitDelete:
                    path = "Command.Lad.UnitDelete";
                    icon = "Delete.png";
                    menukey = "D";
                    break;
                // UnitOperation is the parent of the eight arrow commands below. Its path is their
                // common prefix, and its letter E continues the A to E run.
                case Enum_MUICommand.LadUnitOperation:
                    path = "Command.Lad.UnitOperation";
                    menukey = "E";
                    break;
                // The eight ladder arrow commands are the only ones besides save-as that return a
                // gesture. Line cases pair an arrow with Control and Move cases pair the same
                // arrow with Control and Shift, so Up gives Ctrl+Up here and Ctrl+Shift+Up for
                // MoveUp. Their letters run A to H across both sets.
                case Enum_MUICommand.LadUnitLineUp:
                    path = "Command.Lad.UnitOperation.LineUp";
                    icon = "Lad/LineUp.png";
                    key = Key.Up;
                    mkey = ModifierKeys.Control;
                    menukey = "A";
                    break;
                case Enum_MUICommand.LadUnitLineDown:
                    path = "Command.Lad.UnitOperation.LineDown";
                    icon = "Lad/LineDown.png";
                    key = Key.Down;
                    mkey = ModifierKeys.Control;
                    menukey = "B";
                    break;
                case Enum_MUICommand.LadUnitLineLeft:
                    path = "Command.Lad.UnitOperation.LineLeft";
                    icon = "Lad/LineLeft.png";
                    key = Key.Left;
                    mkey = ModifierKeys.Control;
                    menukey = "C";
                    break;
                case Enum_MUICommand.LadUnitLineRight:
                    path = "Command.Lad.UnitOperation.LineRight";
                    icon = "Lad/LineRight.png";
                    key = Key.Right;
                    mkey = ModifierKeys.Control;
                    menukey = "D";
                    break;
                // The Move icons are named Push in the Lad folder rather than Move, so an icon
                // name cannot be derived from the path.
                case Enum_MUICommand.LadUnitMoveUp:
                    path = "Command.Lad.UnitOperation.MoveUp";
                    icon = "Lad/PushUp.png";
                    key = Key.Up;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "E";
                    break;
                case Enum_MUICommand.LadUnitMoveDown:
                    path = "Command.Lad.UnitOperation.MoveDown";
                    icon = "Lad/PushDown.png";
                    key = Key.Down;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "F";
                    break;
                case Enum_MUICommand.LadUnitMoveLeft:
                    path = "Command.Lad.UnitOperation.MoveLeft";
                    icon = "Lad/PushLeft.png";
                    key = Key.Left;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "G";
                    break;
                case Enum_MUICommand.LadUnitMoveRight:
                    path = "Command.Lad.UnitOperation.MoveRight";
                    icon = "Lad/PushRight.png";
                    key = Key.Right;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "H";
                    break;
                // After the unit commands' A to E, the letters continue F to O through row insert,
                // row delete, column insert and delete, network insert, delete, cut, copy, merge
                // and split. That gives one unbroken run. The five-row and five-network variants
                // get no letter.
                case Enum_MUICommand.LadRowInsert:
                    path = "Command.Lad.RowInsert";
                    icon = "AddRow.png";
                    menukey = "F";
                    break;
                // The five-row group copies the InsertRow pattern, a parent plus Before, After and
                // End, all with AddRow.png and no letters.
                case Enum_MUICommand.LadRowInsert5:
                    path = "Command.Lad.RowInsert5";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.LadRowInsert5Before:
                    path = "Command.Lad.RowInsert5.Before";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.LadRowInsert5After:
                    path = "Command.Lad.RowInsert5.After";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.LadRowInsert5End:
                    path = "Command.Lad.RowInsert5.End";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.LadRowDelete:
                    path = "Command.Lad.RowDelete";
                    icon = "RemoveRow.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.LadColumnInsert:
                    path = "Command.Lad.ColInsert";
                    icon = "AddColumn.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.LadColumnDelete:
                    path = "Command.Lad.ColDelete";
                    icon = "RemoveColumn.png";
                    menukey = "I";
                    break;
                case Enum_MUICommand.LadNetworkInsert:
                    path = "Command.Lad.NetInsert";
                    icon = "AddNetwork.png";
                    menukey = "J";
                    break;
                // The five-network group has the same parent and Before, After and End shape with
                // AddNetwork.png and no letters.
                case Enum_MUICommand.LadNetworkInsert5:
                    path = "Command.Lad.NetInsert5";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.LadNetworkInsert5Before:
                    path = "Command.Lad.NetInsert5.Before";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.LadNetworkInsert5After:
                    path = "Command.Lad.NetInsert5.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.LadNetworkInsert5End:
                    path = "Command.Lad.NetInsert5.End";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.LadNetworkDelete:
                    path = "Command.Lad.NetDelete";
                    icon = "RemoveNetwork.png";
                    menukey = "K";
                    break;
                // Network cut and copy reuse the edit Cut.png and Copy.png. Only cut is in the
                // HasDarkIcon set.
                case Enum_MUICommand.LadNetworkCut:
                    path = "Command.Lad.NetCut";
                    icon = "Cut.png";
                    menukey = "L";
                    break;
                case Enum_MUICommand.LadNetworkCopy:
                    path = "Command.Lad.NetCopy";
                    icon = "Copy.png";
                    menukey = "M";
                    break;
                // Merge and split take their icons from the Lad folder and hold the last two
                // letters, N and O.
                case Enum_MUICommand.LadNetworkMerge:
                    path = "Command.Lad.NetMerge";
                    icon = "Lad/MergeNetwork.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.LadNetworkSplit:
                    path = "Command.Lad.NetSplit";
                    icon = "Lad/SplitNetwork.png";
                    menukey = "O";
                    break;
                // The line-comment group has a parent plus Before, After and End, all path only.
                case Enum_MUICommand.LadLineComment:
                    path = "Command.Lad.LineComment";
                    break;
                case Enum_MUICommand.LadLineCommentBefore:
                    path = "Command.Lad.LineComment.Before";
                    break;
                case Enum_MUICommand.LadLineCommentAfter:
                    path = "Command.Lad.LineComment.After";
                    break;
                case Enum_MUICommand.LadLineCommentEnd:
                    path = "Command.Lad.LineComment.End";
                    break;
                // The unit-comment group below has only Before and After children, also path only.
                case Enum_MUICommand.LadUnitComment:
                    path = "Command.Lad.UnitComment";
                    break;
                case Enum_MUICommand.LadUnitCommentBefore:
                    path = "Command.Lad.UnitComment.Before";
                    break;
                case Enum_MUICommand.LadUnitCommentAfter:
                    path = "Command.Lad.UnitComment.After";
                    break;
                // The expand/collapse parent has no icon. Its four children take icons from the
                // Lad folder.
                case Enum_MUICommand.LadExpandCollapse:
                    path = "Command.Lad.ExpandCollapse";
                    break;
                case Enum_MUICommand.LadExpandCollapseExpand:
                    path = "Command.Lad.ExpandCollapse.Expand";
                    icon = "Lad/Expand.png";
                    break;
                case Enum_MUICommand.LadExpandCollapseCollapse:
                    path = "Command.Lad.ExpandCollapse.Collapse";
                    icon = "Lad/Collapse.png";
                    break;
                case Enum_MUICommand.LadExpandCollapseExpandAll:
                    path = "Command.Lad.ExpandCollapse.ExpandAll";
                    icon = "Lad/ExpandAll.png";
                    break;
                case Enum_MUICommand.LadExpandCollapseCollapseAll:
                    path = "Command.Lad.ExpandCollapse.CollapseAll";
                    icon = "Lad/CollapseAll.png";
                    break;
                // The enum name says Mask but the path segment is NetDisable, and the path is what
                // a lookup uses.
                case Enum_MUICommand.LadUnitMask:
                    path = "Command.Lad.NetDisable";
                    break;
                // These four paths sit directly under Command with no group segment and carry
                // nothing else.
                case Enum_MUICommand.CodeStatics:
                    path = "Command.CodeStatics";
                    break;
                case Enum_MUICommand.InitializeAuxiliaries:
                    path = "Command.InitializeAuxiliaries";
                    break;
                case Enum_MUICommand.DisasmFullBinaryCode:
                    path = "Command.DisasmFullBinaryCode";
                    break;
                case Enum_MUICommand.RecoveryThumb2:
                    path = "Command.RecoveryThumb2";
                    break;
                case Enum_MUICommand.DocumentImageRedraw:
                    path = "Command.DocumentImageRedraw";
                    break;
                // The navigation commands from here to the program next/previous pair set only a
                // path. GetInfo returns null key and modifiers for them.
                case Enum_MUICommand.LadColumnHome:
                    path = "Command.Lad.ColumnHome";
                    break;
                case Enum_MUICommand.LadColumnEnd:
                    path = "Command.Lad.ColumnEnd";
                    break;
                case Enum_MUICommand.LadRowHome:
                    path = "Command.Lad.RowHome";
                    break;
                case Enum_MUICommand.LadRowEnd:
                    path = "Command.Lad.RowEnd";
                    break;
                case Enum_MUICommand.LadPageUp:
                    path = "Command.Lad.PageUp";
                    break;
                case Enum_MUICommand.LadPageDown:
                    path = "Command.Lad.PageDown";
                    break;
                case Enum_MUICommand.LadProgramPrevious:
                    path = "Command.Lad.ProgramPrevious";
                    break;
                case Enum_MUICommand.LadProgramNext:
                    path = "Command.Lad.ProgramNext";
                    break;
                // The six Sfc drawing commands take icons from an Sfc subfolder. RegistHotKeyPrint
                // handles these same six, but none is in the HasDarkIcon set.
                case Enum_MUICommand.SfcCreateStep:
                    path = "Command.Sfc.Insert.Step";
                    icon = "Sfc/Step.png";
                    break;
                case Enum_MUICommand.SfcCreateTran:
                    path = "Command.Sfc.Insert.Tran";
                    icon = "Sfc/Tran.png";
                    break;
                case Enum_MUICommand.SfcCreateJump:
                    path = "Command.Sfc.Insert.Jump";
                    icon = "Sfc/Jump.png";
                    break;
                case Enum_MUICommand.SfcCreateVLine:
                    path = "Command.Sfc.Insert.VLine";
                    icon = "Sfc/VLine.png";
                    break;
                case Enum_MUICommand.SfcCreateHLine1:
                    path = "Command.Sfc.Insert.HLine1";
                    icon = "Sfc/HLine1.png";
                    break;
                case Enum_MUICommand.SfcCreateHLine2:
                    path = "Command.Sfc.Insert.HLine2";
                    icon = "Sfc/HLine2.png";
                    break;
                // Among the context-menu commands only Delete has an icon. The paths use the
                // CtxMenu segment, and CreateItem and CreateFolder map to AddItem and AddFolder.
                case Enum_MUICommand.ContextMenuRename:
                    path = "Command.CtxMenu.Rename";
                    break;
                case Enum_MUICommand.ContextMenuDelete:
                    path = "Command.CtxMenu.Delete";
                    icon = "Delete.png";
                    break;
                case Enum_MUICommand.ContextMenuAdd:
                    path = "Command.CtxMenu.Add";
                    break;
                case Enum_MUICommand.ContextMenuProperties:
                    path = "Command.CtxMenu.Properties";
                    break;
                case Enum_MUICommand.ContextMenuCreateItem:
                    path = "Command.CtxMenu.AddItem";
                    break;
                case Enum_MUICommand.ContextMenuCreateFolder:
                    path = "Command.CtxMenu.AddFolder";
                    break;
                case Enum_MUICommand.ContextMenuShowAllItems:
                    path = "Command.CtxMenu.ShowAllItems";
                    break;
                // The thirteen scroll-bar commands carry only a path under Command.ScrollBar. They
                // are separate from the ladder LineUp family, which does set gestures.
                case Enum_MUICommand.LineUp:
                    path = "Command.ScrollBar.LineUp";
                    break;
                case Enum_MUICommand.LineDown:
                    path = "Command.ScrollBar.LineDown";
                    break;
                case Enum_MUICommand.LineLeft:
                    path = "Command.ScrollBar.LineLeft";
                    break;
                case Enum_MUICommand.LineRight:
                    path = "Command.ScrollBar.LineRight";
                    break;
                case Enum_MUICommand.PageUp:
                    path = "Command.ScrollBar.PageUp";
                    break;
                case Enum_MUICommand.PageDown:
                    path = "Command.ScrollBar.PageDown";
                    break;
                case Enum_MUICommand.PageLeft:
                    path = "Command.ScrollBar.PageLeft";
                    break;
                case Enum_MUICommand.PageRight:
                    path = "Command.ScrollBar.PageRight";
                    break;
                case Enum_MUICommand.LeftEnd:
                    path = "Command.ScrollBar.LeftEnd";
                    break;
                case Enum_MUICommand.RightEnd:
                    path = "Command.ScrollBar.RightEnd";
                    break;
                case Enum_MUICommand.Top:
                    path = "Command.ScrollBar.Top";
                    break;
                case Enum_MUICommand.Bottom:
                    path = "Command.ScrollBar.Bottom";
                    break;
                case Enum_MUICommand.Here:
                    path = "Command.ScrollBar.Here";
                    break;
                // The four dock commands set only a path under Command.Dock.
                case Enum_MUICommand.AutoHide:
                    path = "Command.Dock.AutoHide";
                    break;
                case Enum_MUICommand.Hide:
                    path = "Command.Dock.Hide";
                    break;
                case Enum_MUICommand.Pinned:
                    path = "Command.Dock.Pinned";
                    break;
                case Enum_MUICommand.Float:
                    path = "Command.Dock.Float";
                    break;
                // Create and Insert in this list group share AddRow.png, Up and Down have arrow
                // icons, and First and Last have none.
                case Enum_MUICommand.ModbusCreate:
                    path = "Command.Modbus.Create";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ModbusInsert:
                    path = "Command.Modbus.Insert";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ModbusRemove:
                    path = "Command.Modbus.Remove";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ModbusUp:
                    path = "Command.Modbus.Up";
                    icon = "Up.png";
                    break;
                case Enum_MUICommand.ModbusDown:
                    path = "Command.Modbus.Down";
                    icon = "Down.png";
                    break;
                case Enum_MUICommand.ModbusFirst:
                    path = "Command.Modbus.First";
                    break;
                case Enum_MUICommand.ModbusLast:
                    path = "Command.Modbus.Last";
                    break;
                // And and Or use icons named without a shared prefix, And.png and FBDOr.png. Both
                // are in the HasDarkIcon set and in RegistHotKeyPrint.
                case Enum_MUICommand.FbdAnd:
                    path = "Command.Fbd.Insert.And";
                    icon = "And.png";
                    break;
                case Enum_MUICommand.FbdOr:
                    path = "Command.Fbd.Insert.Or";
                    icon = "FBDOr.png";
                    break;
                // The three edge-style converts below share FBDRectMep.png, so only their paths
                // tell them apart.
                case Enum_MUICommand.FbdConvertNot:
                    path = "Command.Fbd.Argument.ConvertNot";
                    icon = "FBDRectNot.png";
                    break;
                // The enum name ends in Mep, but the path segment is ConvertImme, which is the key
                // used for lookup.
                case Enum_MUICommand.FbdConvertMep:
                    path = "Command.Fbd.Argument.ConvertImme";
                    icon = "FBDRectMep.png";
                    break;
                case Enum_MUICommand.FbdConvertRisingEdge:
                    path = "Command.Fbd.Argument.ConvertRisingEdge";
                    icon = "FBDRectMep.png";
                    break;
                case Enum_MUICommand.FbdConvertFallingEdge:
                    path = "Command.Fbd.Argument.ConvertFallingEdge";
                    icon = "FBDRectMep.png";
                    break;
                // The three insert-argument cases share FBDRectAdd.png and differ only in Before,
                // After and End path segments.
                case Enum_MUICommand.FbdAddBefore:
                    path = "Command.Fbd.Argument.InsertBefore";
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.FbdAddAfter:
                    path = "Command.Fbd.Argument.InsertAfter";
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.FbdAddEnd:
                    path = "Command.Fbd.Argument.InsertEnd";
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.FbdRemove:
                    path = "Command.Fbd.Argument.Remove";
                    icon = "FBDRectRemove.png";
                    break;
                // These commands use the Monitor prefix in their enum names but map to paths under
                // Command.Symbol, and all are path only.
                case Enum_MUICommand.MonitorCreate:
                    path = "Command.Symbol.Create";
                    break;
                case Enum_MUICommand.MonitorModify:
                    path = "Command.Symbol.Modify";
                    break;
                case Enum_MUICommand.MonitorSelect:
                    path = "Command.Symbol.Select";
                    break;
                case Enum_MUICommand.MonitorChangeValue:
                    path = "Command.Symbol.ChangeValue";
                    break;
                case Enum_MUICommand.MonitorSwitchOn:
                    path = "Command.Symbol.SwitchOn";
                    break;
                case Enum_MUICommand.MonitorSwitchOff:
                    path = "Command.Symbol.SwitchOff";
                    break;
                case Enum_MUICommand.MonitorUnforce:
                    path = "Command.Symbol.Unforce";
                    break;
                case Enum_MUICommand.MonitorUnforceAll:
                    path = "Command.Symbol.UnforceAll";
                    break;
                // The data-grid commands set only a path under Command.DataGrid.
                case Enum_MUICommand.DataGridMoveUp:
                    path = "Command.DataGrid.MoveUp";
                    break;
                case Enum_MUICommand.DataGridMoveDown:
                    path = "Command.DataGrid.MoveDown";
                    break;
                case Enum_MUICommand.DataGridMoveTop:
                    path = "Command.DataGrid.MoveTop";
                    break;
                case Enum_MUICommand.DataGridMoveBottom:
                    path = "Command.DataGrid.MoveBottom";
                    break;
                case Enum_MUICommand.DataGridInsert:
                    path = "Command.DataGrid.Insert";
                    break;
                case Enum_MUICommand.DataGridRemove:
                    path = "Command.DataGrid.Remove";
                    break;
                case Enum_MUICommand.DataGridCreate:
                    path = "Command.DataGrid.Create";
                    break;
                // This second Monitor-prefixed group maps under Command.Monitor, unlike the Symbol
                // group above, so the enum prefix does not fix the path root.
                case Enum_MUICommand.MonitorUnlock:
                    path = "Command.Monitor.Unlock";
                    break;
                case Enum_MUICommand.MonitorUnlockAll:
                    path = "Command.Monitor.UnlockAll";
                    break;
                case Enum_MUICommand.MonitorSetValue:
                    path = "Command.Monitor.SetValue";
                    break;
                case Enum_MUICommand.MonitorSetValueAll:
                    path = "Command.Monitor.SetValueAll";
                    break;
                // The eleven instruction inserts take icons in the Lad folder named with
                // F-prefixed and SF-prefixed numbers. These are file names only, and no gesture is
                // set. All eleven are in both HasDarkIcon and RegistHotKeyPrint.
                case Enum_MUICommand.LadLD:
                    path = "Command.Lad.LD";
                    icon = "Lad/F2.png";
                    break;
                case Enum_MUICommand.LadLDI:
                    path = "Command.Lad.LDI";
                    icon = "Lad/F3.png";
                    break;
                case Enum_MUICommand.LadLDIM:
                    path = "Command.Lad.LDIM";
                    icon = "Lad/SF2.png";
                    break;
                case Enum_MUICommand.LadLDIIM:
                    path = "Command.Lad.LDIIM";
                    icon = "Lad/SF3.png";
                    break;
                case Enum_MUICommand.LadLDP:
                    path = "Command.Lad.LDP";
                    icon = "Lad/F5.png";
                    break;
                case Enum_MUICommand.LadLDF:
                    path = "Command.Lad.LDF";
                    icon = "Lad/F6.png";
                    break;
                case Enum_MUICommand.LadMEP:
                    path = "Command.Lad.MEP";
                    icon = "Lad/SF5.png";
                    break;
                case Enum_MUICommand.LadMEF:
                    path = "Command.Lad.MEF";
                    icon = "Lad/SF6.png";
                    break;
                case Enum_MUICommand.LadINV:
                    path = "Command.Lad.INV";
                    icon = "Lad/F7.png";
                    break;
                case Enum_MUICommand.LadOUT:
                    path = "Command.Lad.OUT";
                    icon = "Lad/F8.png";
                    break;
                case Enum_MUICommand.LadOUTIM:
                    path = "Command.Lad.OUTIM";
                    icon = "Lad/SF8.png";
                    break;
                // The help browser's back, next, home and print reuse Previous.png, Next.png,
                // Home.png and Print.png, which the compare group and file print also return.
                case Enum_MUICommand.HelpWebBack:
                    path = "Command.HelpWeb.Back";
                    icon = "Previous.png";
                    break;
                case Enum_MUICommand.HelpWebNext:
                    path = "Command.HelpWeb.Next";
                    icon = "Next.png";
                    break;
                case Enum_MUICommand.HelpWebHome:
                    path = "Command.HelpWeb.Home";
                    icon = "Home.png";
                    break;
                case Enum_MUICommand.HelpWebPrint:
                    path = "Command.HelpWeb.Print";
                    icon = "Print.png";
                    break;
                // The icon climbs out with ../ into a Toplines folder. This is the only Topline
                // command with an icon, and it is in the HasDarkIcon set.
                case Enum_MUICommand.ToplineContextMenu:
                    path = "Command.Topline.ShowContextMenu";
                    icon = "../Toplines/Setting.png";
                    break;
                // The other Topline commands set only a path.
                case Enum_MUICommand.ToplineUpside:
                    path = "Command.Topline.Upside";
                    break;
                case Enum_MUICommand.ToplineDownside:
                    path = "Command.Topline.Downside";
                    break;
                case Enum_MUICommand.ToplineSignalSetting:
                    path = "Command.Topline.Setting";
                    break;
                case Enum_MUICommand.ToplineAutoHide:
                    path = "Command.Topline.AutoHide";
                    break;
                // The compare parent has only a path. Its children reuse generic icons: Compare,
                // Open, Upload, Find, Previous, Next, Home and Close.
                case Enum_MUICommand.Compare:
                    path = "Command.Compare";
                    break;
                case Enum_MUICommand.CompareShowWindow:
                    path = "Command.Compare.ShowWindow";
                    icon = "Compare.png";
                    break;
                case Enum_MUICommand.CompareOpen:
                    path = "Command.Compare.Open";
                    icon = "Open.png";
                    break;
                case Enum_MUICommand.CompareUpload:
                    path = "Command.Compare.Upload";
                    icon = "Upload.png";
                    break;
                case Enum_MUICommand.CompareLooking:
                    path = "Command.Compare.Looking";
                    icon = "Find.png";
                    break;
                // Previous and next are nested one level deeper, under Compare.Looking, so their
                // paths extend the Looking entry's path.
                case Enum_MUICommand.ComparePrevious:
                    path = "Command.Compare.Looking.Previous";
                    icon = "Previous.png";
                    break;
                case Enum_MUICommand.CompareNext:
                    path = "Command.Compare.Looking.Next";
                    icon = "Next.png";
                    break;
                case Enum_MUICommand.CompareHome:
                    path = "Command.Compare.Home";
                    icon = "Home.png";
                    break;
                case Enum_MUICommand.CompareClose:
                    path = "Command.Compare.Close";
                    icon = "Close.png";
                    break;
                // Most insert cases in this block take icons through a ../ relative path into a
                // sibling folder rather than a bare file name. This method does not join them to
                // any base directory.
                case Enum_MUICommand.CodeSysInsertEmptyStep:
                    path = "Command.CodeSysV3.Insert.Network";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CodeSysInsertEmptyStepBefore:
                    path = "Command.CodeSysV3.Insert.Network.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CodeSysInsertCalculateBox:
                    path = "Command.CodeSysV3.Insert.CalculateBlock";
                    icon = "../Tree/CalcBlock.png";
                    break;
                case Enum_MUICommand.CodeSysInsertEmptyCalculateBox:
                    path = "Command.CodeSysV3.Insert.EmptyCalculateBlock";
                    icon = "../Tree/CalcBlock.png";
                    break;
                case Enum_MUICommand.CodeSysInsertFunctionBlock:
                    path = "Command.CodeSysV3.Insert.FunctionBlockWithEN";
                    icon = "../Tree/EnBlock.png";
                    break;
                case Enum_MUICommand.CodeSysInsertExectueBox:
                    path = "Command.CodeSysV3.Insert.ExecuteBox";
                    icon = "../Tree/ExecuteBox.png";
                    break;
                case Enum_MUICommand.CodeSysInsertCoil:
                    path = "Command.CodeSysV3.Insert.Coil";
                    icon = "../Codesys/Coil.png";
                    break;
                case Enum_MUICommand.CodeSysInsertSet:
                    path = "Command.CodeSysV3.Insert.Set";
                    icon = "../Codesys/Set.png";
                    break;
                case Enum_MUICommand.CodeSysInsertReset:
                    path = "Command.CodeSysV3.Insert.Reset";
                    icon = "../Codesys/Reset.png";
                    break;
                case Enum_MUICommand.CodeSysInsertJump:
                    path = "Command.CodeSysV3.Insert.Jump";
                    icon = "../Tree/Jump.png";
                    break;
                // Label is the only insert in this block with a path and no icon.
                case Enum_MUICommand.CodeSysInsertLabel:
                    path = "Command.CodeSysV3.Insert.Label";
                    break;
                case Enum_MUICommand.CodeSysInsertReturn:
                    path = "Command.CodeSysV3.Insert.Return";
                    icon = "../Tree/Return.png";
                    break;
                case Enum_MUICommand.CodeSysInsertContact:
                    path = "Command.CodeSysV3.Insert.Contact";
                    icon = "../Codesys/Contact.png";
                    break;
                case Enum_MUICommand.CodeSysInsertContactReverse:
                    path = "Command.CodeSysV3.Insert.ReverseContact";
                    icon = "../Codesys/ContactReverse.png";
                    break;
                case Enum_MUICommand.CodeSysInsertContactRight:
                    path = "Command.CodeSysV3.Insert.RightContact";
                    icon = "../Codesys/ContactRight.png";
                    break;
                case Enum_MUICommand.CodeSysInsertContactParallel:
                    path = "Command.CodeSysV3.Insert.ParallalContact";
                    icon = "../Codesys/ContactParallel.png";
                    break;
                case Enum_MUICommand.CodeSysInsertContactParallelReverse:
                    path = "Command.CodeSysV3.Insert.ReverseParallalContact";
                    icon = "../Codesys/ContactParallelReverse.png";
                    break;
                case Enum_MUICommand.CodeSysInsertContactParallelTop:
                    path = "Command.CodeSysV3.Insert.UpwardParallalContact";
                    icon = "../Codesys/ContactParallelTop.png";
                    break;
                // These six labels share one empty body, so GetInfo returns every output at its
                // default for them. A caller cannot tell them apart from a command that no case
                // matches.
                case Enum_MUICommand.CodeSysTurntoLad:
                case Enum_MUICommand.CodeSysTurntoFbd:
                case Enum_MUICommand.CodeSysTurntoScl:
                case Enum_MUICommand.CodeSysTurntoSfc:
                case Enum_MUICommand.CodeSysCreate:
                case Enum_MUICommand.CodeSysProjectRename:
                    break;
                // Input, output, branch and assignment take icons from the ../Tree/ folder.
                case Enum_MUICommand.CodeSysInsertInput:
                    path = "Command.CodeSysV3.Insert.Input";
                    icon = "../Tree/Input.png";
                    break;
                case Enum_MUICommand.CodeSysInsertOutput:
                    path = "Command.CodeSysV3.Insert.Output";
                    icon = "../Tree/Output.png";
                    break;
                case Enum_MUICommand.CodeSysInsertBranch:
                    path = "Command.CodeSysV3.Insert.Branch";
                    icon = "../Tree/Branch.png";
                    break;
                case Enum_MUICommand.CodeSysInsertAssignment:
                    path = "Command.CodeSysV3.Insert.Assignment";
                    icon = "../Tree/Var.png";
                    break;
                // TurnTo is a parent with only a path. The three Change cases below each have an
                // icon under a ../ sibling folder.
                case Enum_MUICommand.CodeSysTurnto:
                    path = "Command.CodeSysV3.TurnTo";
                    break;
                case Enum_MUICommand.CodeSysTurnReverse:
                    path = "Command.CodeSysV3.Change.Reverse";
                    icon = "../Codesys/Reverse.png";
                    break;
                case Enum_MUICommand.CodeSysTurnEdge:
                    path = "Command.CodeSysV3.Change.EdgeDetect";
                    icon = "../Codesys/Edge.png";
                    break;
                case Enum_MUICommand.CodeSysTurnAssign:
                    path = "Command.CodeSysV3.Change.SetAndReset";
                    icon = "../Codesys/SetReset.png";
                    break;
                // This toggle sets only a path.
                case Enum_MUICommand.SwitchCodeSysSegmentCommentStatus:
                    path = "Command.CodeSysV3.SwitchSegmentCommentStatus";
                    break;
                // The create parent and its eight kind-specific children set only paths under the
                // Create segment.
                case Enum_MUICommand.CodesysSymbolCreate:
                    path = "Command.CodeSysV3.Create";
                    break;
                case Enum_MUICommand.CodesysPou:
                    path = "Command.CodeSysV3.Create.POU";
                    break;
                case Enum_MUICommand.CodesysFolder:
                    path = "Command.CodeSysV3.Create.Folder";
                    break;
                case Enum_MUICommand.CodesysAction:
                    path = "Command.CodeSysV3.Create.Action";
                    break;
                case Enum_MUICommand.CodesysMethod:
                    path = "Command.CodeSysV3.Create.Method";
                    break;
                case Enum_MUICommand.CodesysProperty:
                    path = "Command.CodeSysV3.Create.Property";
                    break;
                case Enum_MUICommand.CodesysTransfrom:
                    path = "Command.CodeSysV3.Create.Transform";
                    break;
                case Enum_MUICommand.CodesysDataType:
                    path = "Command.CodeSysV3.Create.DataType";
                    break;
                case Enum_MUICommand.CodesysVisualization:
                    path = "Command.CodeSysV3.Create.Visualization";
                    break;
                // This rename value differs from the similarly named one in the empty-body group
                // above only in letter case. This one yields a path, while that one yields
                // nothing.
                case Enum_MUICommand.CodesysProjectRename:
                    path = "Command.CodeSysV3.Rename";
                    break;
                //Codesys > Sfc
                case Enum_MUICommand.CodeSysSfcInitStep:
                    // The Sfc block sets only paths. The insert pairs add an After segment for the
                    // second variant.
                    path = "Command.CodeSysV3.Sfc.InitStep";
                    break;
                case Enum_MUICommand.CodeSysSfcInsertEntryAction:
                    path = "Command.CodeSysV3.Sfc.Insert.EntryAction";
                    break;
                case Enum_MUICommand.CodeSysSfcInsertExitAction:
                    path = "Command.CodeSysV3.Sfc.Insert.ExitAction";
                    break;
                case Enum_MUICommand.CodeSysSfcInsertStepTran:
                    path = "Command.CodeSysV3.Sfc.Insert.StepTran";
                    break;
                // StepTran.After extends StepTran's path by one segment, the same pattern the
                // Branch and action pairs below follow.
                case Enum_MUICommand.CodeSysSfcInsertStepTranAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.StepTran.After";
                    break;
                case Enum_MUICommand.CodeSysSfcParallel:
                    path = "Command.CodeSysV3.Sfc.Parallel";
                    break;
                case Enum_MUICommand.CodeSysSfcAlternative:
                    path = "Command.CodeSysV3.Sfc.Alternative";
                    break;
                case Enum_MUICommand.CodeSysSfcInsertBranch:
                    path = "Command.CodeSysV3.Sfc.Insert.Branch";
                    break;
                case Enum_MUICommand.CodeSysSfcInsertBranchAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.Branch.After";
                    break;
                case Enum_MUICommand.CodeSysSfcInsertAssocienceAction:
                    path = "Command.CodeSysV3.Sfc.Insert.AssocienceAction";
                    break;
                case Enum_MUICommand.CodeSysSfcInsertAssocienceActionAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.AssocienceAction.After";
                    break;
                // The macro cases use Macro.Insert, Macro.Insert.After, Macro.Enter and
                // Macro.Leave, all path only.
                case Enum_MUICommand.CodeSysSfcInsertMacroMethod:
                    path = "Command.CodeSysV3.Sfc.Macro.Insert";
                    break;
                case Enum_MUICommand.CodeSysSfcMacroMethodAfter:
                    path = "Command.CodeSysV3.Sfc.Macro.Insert.After";
                    break;
                case Enum_MUICommand.CodeSysSfcMacroMethodEntry:
                    path = "Command.CodeSysV3.Sfc.Macro.Enter";
                    break;
                case Enum_MUICommand.CodeSysSfcMacroMethodLeave:
                    path = "Command.CodeSysV3.Sfc.Macro.Leave";
                    break;
                // The fourteen toolbox commands set only paths under Cfc.ToolBox.
                case Enum_MUICommand.CodeSysCfcMouse:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Mouse";
                    break;
                case Enum_MUICommand.CodeSysCfcControlPoint:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ControlPoint";
                    break;
                case Enum_MUICommand.CodeSysCfcInput:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Input";
                    break;
                case Enum_MUICommand.CodeSysCfcOutput:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Output";
                    break;
                case Enum_MUICommand.CodeSysCfcBlock:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Block";
                    break;
                case Enum_MUICommand.CodeSysCfcJump:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Jump";
                    break;
                case Enum_MUICommand.CodeSysCfcReturn:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Return";
                    break;
                case Enum_MUICommand.CodeSysCfcCombiner:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Combiner";
                    break;
                case Enum_MUICommand.CodeSysCfcSelector:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Selector";
                    break;
                case Enum_MUICommand.CodeSysCfcComment:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Comment";
                    break;
                case Enum_MUICommand.CodeSysCfcConnectLabel:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ConnectLabel";
                    break;
                case Enum_MUICommand.CodesysCfcConnectLabelLibrary:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ConnectLabelLibrary";
                    break;
                case Enum_MUICommand.CodeSysCfcInputPin:
                    path = "Command.CodeSysV3.Cfc.ToolBox.InputPin";
                    break;
                case Enum_MUICommand.CodeSysCfcOutputPin:
                    path = "Command.CodeSysV3.Cfc.ToolBox.OutputPin";
                    break;
                // The monitor-table commands set only paths. The paths spell the full segments,
                // such as WriteAllPrepareValue.
                case Enum_MUICommand.CodesysMonitorTableLookupAdd:
                    path = "Command.CodeSysV3.MonitorTable.AddLookup";
                    break;
                case Enum_MUICommand.CodesysMonitorTableWriteAll:
                    path = "Command.CodeSysV3.MonitorTable.WriteAllPrepareValue";
                    break;
                case Enum_MUICommand.CodesysMonitorTableForceAll:
                    path = "Command.CodeSysV3.MonitorTable.ForceAllPrepareValue";
                    break;
                case Enum_MUICommand.CodesysMonitorTableUnforceAll:
                    path = "Command.CodeSysV3.MonitorTable.UnforceAll";
                    break;
                case Enum_MUICommand.CodesysMonitorTableShowMode:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode";
                    break;
                // The three show-mode children extend the ShowMode path by one segment each.
                case Enum_MUICommand.CodesysMonitorTableBinary:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Binary";
                    break;
                case Enum_MUICommand.CodesysMonitorTableDemical:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Demical";
                    break;
                case Enum_MUICommand.CodesysMonitorTableHexidemical:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Hexidemical";
                    break;
                // This library entry has an empty body, so all outputs keep their defaults.
                case Enum_MUICommand.CodesysLibraryRelative:
                    break;
                // Each library child has an icon. Remove reuses the shared Delete.png, and the
                // others use a ../ relative folder.
                case Enum_MUICommand.CodesysLibraryAdd:
                    path = "Command.CodeSysV3.Library.Add";
                    icon = "../Codesys/CreateLibrary.png";
                    break;
                case Enum_MUICommand.CodesysLibraryRemove:
                    path = "Command.CodeSysV3.Library.Remove";
                    icon = "Delete.png";
                    break;
                case Enum_MUICommand.CodesysLibraryAttributes:
                    path = "Command.CodeSysV3.Library.Attributes";
                    icon = "../Codesys/Attributes.png";
                    break;
                case Enum_MUICommand.CodesysLibraryInformation:
                    path = "Command.CodeSysV3.Library.Information";
                    icon = "../Codesys/Information.png";
                    break;
                case Enum_MUICommand.CodesysLibraryPlaceFolder:
                    path = "Command.CodeSysV3.Library.PlaceFolder";
                    icon = "../Codesys/PlaceFolder.png";
                    break;
                case Enum_MUICommand.CodesysLibraryResource:
                    path = "Command.CodeSysV3.Library.Resources";
                    icon = "../Tree/CoDeSysLibraryManager.png";
                    break;
                // This group's eight commands set only paths that share one segment.
                case Enum_MUICommand.GxW3PasteMore:
                    path = "Command.GXW3.PasteMore";
                    break;
                case Enum_MUICommand.GxW3PasteInsert:
                    path = "Command.GXW3.PasteInsert";
                    break;
                case Enum_MUICommand.GxW3Inverse:
                    path = "Command.GXW3.Inverse";
                    break;
                case Enum_MUICommand.GxW3PulseSetReset:
                    path = "Command.GXW3.PulseSetReset";
                    break;
                case Enum_MUICommand.GxW3GotoStep:
                    path = "Command.GXW3.GotoStep";
                    break;
                case Enum_MUICommand.GxW3GotoPreviousParagraph:
                    path = "Command.GXW3.GotoPreviousParagraph";
                    break;
                case Enum_MUICommand.GxW3GotoNextParagraph:
                    path = "Command.GXW3.GotoNextParagraph";
                    break;
                case Enum_MUICommand.GxW3ChangeValue:
                    path = "Command.GXW3.ChangeValue";
                    break;
                // CadFile and CadEdit reuse F and E, the same letters as the main File and Edit
                // menus. CadEdit's path is the bare CAD root.
                case Enum_MUICommand.CadFile:
                    path = "Command.CAD.File";
                    menukey = "F";
                    break;
                case Enum_MUICommand.CadEdit:
                    path = "Command.CAD";
                    menukey = "E";
                    break;
                case Enum_MUICommand.CadRoute:
                    path = "Command.CAD.Route";
                    break;
                // This command returns exactly the same path as FileOperation, so the two show the
                // same text.
                case Enum_MUICommand.CadFileOperation:
                    path = "Command.File.Operation";
                    break;
                // The create parent has only a path. Route sort and superior below are also path
                // only.
                case Enum_MUICommand.CadCreate:
                    path = "Command.CAD.Create";
                    break;
                case Enum_MUICommand.CadRouteSort:
                    path = "Command.CAD.Route.Sort";
                    break;
                case Enum_MUICommand.CadRouteSuperior:
                    path = "Command.CAD.Route.Superior";
                    break;
                // The five CAD file commands duplicate the main file commands output for output,
                // including Ctrl+Shift+S on save-as. GetInfo returns identical results for FileNew
                // and CadFileNew, and so on through save-as.
                case Enum_MUICommand.CadFileNew:
                    path = "Command.File.New";//新建工程
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.CadFileOpen:
                    path = "Command.File.Open";//打开工程
                    icon = "Open.png";
                    menukey = "O";
                    break;
                case Enum_MUICommand.CadFileClose:
                    path = "Command.File.Close";//关闭工程
                    icon = "Close.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.CadFileSave:
                    path = "Command.File.Save";//保存工程
                    icon = "Save.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.CadFileSaveAs:
                    path = "Command.File.SaveAs";//另存为
                    icon = "SaveAs.png";
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    key = Key.S;
                    break;
                // The create, adjust and route-path icons from here on live under ../MC/ and end
                // in _En. Route CSV is the exception and uses Export.png.
                case Enum_MUICommand.CadCreateLine:
                    path = "Command.CAD.Create.Line";
                    icon = "../MC/Line_En.png";
                    break;
                case Enum_MUICommand.CadCreateParallel:
                    path = "Command.CAD.Create.Parallel";
                    icon = "../MC/Symmetry_Line_En.png";
                    break;
                case Enum_MUICommand.CadCreateSequenceLine:
                    path = "Command.CAD.Create.SequenceLine";
                    icon = "../MC/PolyLine_En.png";
                    break;
                // Each shape parent reuses its first child's icon: polygon uses the Center icon,
                // and the same holds for ellipse, curve, circle and arch below.
                case Enum_MUICommand.CadCreatePolygon:
                    path = "Command.CAD.Create.Polygon";
                    icon = "../MC/Polygon_Center_En.png";
                    break;
                case Enum_MUICommand.CadCreatePolygonCenter:
                    path = "Command.CAD.Create.Polygon.Center";
                    icon = "../MC/Polygon_Center_En.png";
                    break;
                case Enum_MUICommand.CadCreatePolygonEdge:
                    path = "Command.CAD.Create.Polygon.Edge";
                    icon = "../MC/Polygon_Edge_En.png";
                    break;
                case Enum_MUICommand.CadCreateEllipse:
                    path = "Command.CAD.Create.Ellipse";
                    icon = "../MC/Ellipse_Center_En.png";
                    break;
                case Enum_MUICommand.CadCreateEllipseCenter:
                    path = "Command.CAD.Create.Ellipse.Center";
                    icon = "../MC/Ellipse_Center_En.png";
                    break;
                case Enum_MUICommand.CadCreateEllipsePointAxis:
                    path = "Command.CAD.Create.Ellipse.Axis";
                    icon = "../MC/Ellipse_Axis_En.png";
                    break;
                case Enum_MUICommand.CadCreateEllipseArc:
                    path = "Command.CAD.Create.Ellipse.Arc";
                    icon = "../MC/EllipticalArc_En.png";
                    break;
                // The curve parent, control-point and fitting variants all share Spline_En.png.
                // Only Bezier differs.
                case Enum_MUICommand.CadCreateCurve:
                    path = "Command.CAD.Create.Curve";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CadCreateCurveControlPoint:
                    path = "Command.CAD.Create.Curve.Control";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CadCreateCurveFitting:
                    path = "Command.CAD.Create.Curve.Fit";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CadCreateCurveBezier:
                    path = "Command.CAD.Create.Curve.Bezier";
                    icon = "../MC/Bezier_En.png";
                    break;
                // The circle parent and its radius child share one icon. Diameter, two-point and
                // three-point each have their own.
                case Enum_MUICommand.CadCreateCircle:
                    path = "Command.CAD.Create.Circle";
                    icon = "../MC/Cicle_Center_Radius_En.png";
                    break;
                case Enum_MUICommand.CadCreateCircleRadius:
                    path = "Command.CAD.Create.Circle.Radius";
                    icon = "../MC/Cicle_Center_Radius_En.png";
                    break;
                case Enum_MUICommand.CadCreateCircleDiameter:
                    path = "Command.CAD.Create.Circle.Diameter";
                    icon = "../MC/Cicle_Center_Diameter_En.png";
                    break;
                case Enum_MUICommand.CadCreateCircle2Points:
                    path = "Command.CAD.Create.Circle.2Points";
                    icon = "../MC/Cicle_Two_Point_En.png";
                    break;
                case Enum_MUICommand.CadCreateCircle3Points:
                    path = "Command.CAD.Create.Circle.3Points";
                    icon = "../MC/Cicle_Three_Point_En.png";
                    break;
                // The arch parent and its 3Points child share Arc_Three_Point_En.png.
                case Enum_MUICommand.CadCreateArch:
                    path = "Command.CAD.Create.Arch";
                    icon = "../MC/Arc_Three_Point_En.png";
                    break;
                case Enum_MUICommand.CadCreateArch3Points:
                    path = "Command.CAD.Create.Arch.3Points";
                    icon = "../MC/Arc_Three_Point_En.png";
                    break;
                // Each three-letter suffix here matches an icon name that spells it out, for
                // example SCE with Arc_Start_Center_End_En.png and CSL with
                // Arc_Center_Start_Length_En.png.
                case Enum_MUICommand.CadCreateArchSCE:
                    path = "Command.CAD.Create.Arch.SCE";
                    icon = "../MC/Arc_Start_Center_End_En.png";
                    break;
                case Enum_MUICommand.CadCreateArchSCA:
                    path = "Command.CAD.Create.Arch.SCA";
                    icon = "../MC/Arc_Start_Center_Angle_En.png";
                    break;
                case Enum_MUICommand.CadCreateArchSCL:
                    path = "Command.CAD.Create.Arch.SCL";
                    icon = "../MC/Arc_Start_Center_Length_En.png";
                    break;
                case Enum_MUICommand.CadCreateArchSEA:
                    path = "Command.CAD.Create.Arch.SEA";
                    icon = "../MC/Arc_Start_End_Angle_En.png";
                    break;
                case Enum_MUICommand.CadCreateArchSED:
                    path = "Command.CAD.Create.Arch.SED";
                    icon = "../MC/Arc_Start_End_Dir_En.png";
                    break;
                case Enum_MUICommand.CadCreateArchSER:
                    path = "Command.CAD.Create.Arch.SER";
                    icon = "../MC/Arc_Start_End_Radius_En.png";
                    break;
                case Enum_MUICommand.CadCreateArchCSE:
                    path = "Command.CAD.Create.Arch.CSE";
                    icon = "../MC/Arc_Center_Start_End_En.png";
                    break;
                case Enum_MUICommand.CadCreateArchCSA:
                    path = "Command.CAD.Create.Arch.CSA";
                    icon = "../MC/Arc_Center_Start_Angle_En.png";
                    break;
                case Enum_MUICommand.CadCreateArchCSL:
                    path = "Command.CAD.Create.Arch.CSL";
                    icon = "../MC/Arc_Center_Start_Length_En.png";
                    break;
                case Enum_MUICommand.CadCreateText:
                    path = "Command.CAD.Create.Text";
                    icon = "../MC/Text_En.png";
                    break;
                case Enum_MUICommand.CadCreateImage:
                    path = "Command.CAD.Create.Image";
                    icon = "../MC/Image_En.png";
                    break;
                // The adjust parent has no icon. The move parent and its Quick and Point children
                // share Move_En.png.
                case Enum_MUICommand.CadAdjust:
                    path = "Command.CAD.Adjust";
                    break;
                case Enum_MUICommand.CadAdjustMove:
                    path = "Command.CAD.Adjust.Move";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.CadAdjustMoveQuick:
                    path = "Command.CAD.Adjust.Move.Quick";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.CadAdjustMovePoint:
                    path = "Command.CAD.Adjust.Move.Point";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.CadAdjustRotate:
                    path = "Command.CAD.Adjust.Rotate";
                    icon = "../MC/Rotate_En.png";
                    break;
                case Enum_MUICommand.CadAdjustScale:
                    path = "Command.CAD.Adjust.Scale";
                    icon = "../MC/Scale_En.png";
                    break;
                case Enum_MUICommand.CadAdjustMirror:
                    path = "Command.CAD.Adjust.Mirror";
                    icon = "../MC/Mirror_En.png";
                    break;
                // The array parent shares Rect_Array_En.png with its Matrix child. Route and Cycle
                // each have their own icon.
                case Enum_MUICommand.CadAdjustArmy:
                    path = "Command.CAD.Adjust.Army";
                    icon = "../MC/Rect_Array_En.png";
                    break;
                case Enum_MUICommand.CadAdjustArmyMatrix:
                    path = "Command.CAD.Adjust.Army.Matrix";
                    icon = "../MC/Rect_Array_En.png";
                    break;
                case Enum_MUICommand.CadAdjustArmyRoute:
                    path = "Command.CAD.Adjust.Army.Route";
                    icon = "../MC/Path_Array_En.png";
                    break;
                case Enum_MUICommand.CadAdjustArmyCycle:
                    path = "Command.CAD.Adjust.Army.Cycle";
                    icon = "../MC/Cicular_Array_En.png";
                    break;
                // This command's path equals the one CadRoute returns, but only this one has an
                // icon, so both show the same text.
                case Enum_MUICommand.CadRoutePath:
                    path = "Command.CAD.Route";
                    icon = "../MC/Path_Mode_En.png";
                    break;
                case Enum_MUICommand.CadRoutePathAuto:
                    path = "Command.CAD.Route.Auto";
                    icon = "../MC/Path_AutoSort_En.png";
                    break;
                case Enum_MUICommand.CadRoutePathSelect:
                    path = "Command.CAD.Route.Select";
                    icon = "../MC/Path_Select_Sort_En.png";
                    break;
                case Enum_MUICommand.CadRoutePathHandle:
                    path = "Command.CAD.Route.Handle";
                    icon = "../MC/Path_Manual_Sort_En.png";
                    break;
                // GCode generation has its own icon under ../MC/.
                case Enum_MUICommand.CadRoutePathBuildGCode:
                    path = "Command.CAD.Route.BuildGCode";
                    icon = "../MC/GCodeFile_En.png";
                    break;
                // CSV building uses the shared Export.png rather than an ../MC/ icon.
                case Enum_MUICommand.CadRouteBuildCSV:
                    path = "Command.CAD.Route.BuildCSV";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.CadRoutePathSelectSort:
                    path = "Command.CAD.Route.Select.Sort";
                    icon = "../MC/Path_Sort_En.png";
                    break;
                // Select-combine and handle-combine share Path_Combine_En.png but keep separate
                // paths under Select and Handle.
                case Enum_MUICommand.CadRoutePathSelectCombine:
                    path = "Command.CAD.Route.Select.Combine";
                    icon = "../MC/Path_Combine_En.png";
                    break;
                case Enum_MUICommand.CadRoutePathHandleClip:
                    path = "Command.CAD.Route.Handle.Clip";
                    icon = "../MC/Path_Flip_En.png";
                    break;
                case Enum_MUICommand.CadRoutePathHandleResetStart:
                    path = "Command.CAD.Route.Handle.ResetStart";
                    icon = "../MC/Path_Restart_En.png";
                    break;
                case Enum_MUICommand.CadRoutePathHandleCombine:
                    path = "Command.CAD.Route.Handle.Combine";
                    icon = "../MC/Path_Combine_En.png";
                    break;
                // Quit's icon, Escape.png, lacks the _En suffix the other ../MC/ icons carry.
                case Enum_MUICommand.CadQuit:
                    path = "Command.CAD.Quit";
                    icon = "../MC/Escape.png";
                    break;
                // Plugin and PluginCommand return the same path. Only Plugin gets the letter P.
                case Enum_MUICommand.Plugin:
                    path = "Command.Plugin";
                    menukey = "P";
                    break;
                case Enum_MUICommand.PluginCommand:
                    path = "Command.Plugin";
                    break;
                // The UDV container commands from here through Combine set only paths.
                case Enum_MUICommand.UdvCommand:
                    path = "Command.UDV";
                    break;
                case Enum_MUICommand.UdvCommandObject:
                    path = "Command.UDV.Object";
                    break;
                case Enum_MUICommand.UdvCommandRes:
                    path = "Command.UDV.ImageResources";
                    break;
                case Enum_MUICommand.UdvCommandLayout:
                    path = "Command.UDV.Layout";
                    break;
                case Enum_MUICommand.UdvCommandLevel:
                    path = "Command.UDV.Level";
                    break;
                case Enum_MUICommand.UdvCommandCombine:
                    path = "Command.UDV.Combine";
                    break;
                case Enum_MUICommand.UdvCreateProjectFile:
                    path = "Command.UDV.Create";
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.UdvRemoveProjectFile:
                    path = "Command.UDV.Remove";
                    icon = "Close.png";
                    menukey = "R";
                    break;
                case Enum_MUICommand.UdvImportProjectAsPluginFile:
                    path = "Command.UDV.ImportAsPlugin";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                // ExecutePlugin sets only a path.
                case Enum_MUICommand.UdvExecutePlugin:
                    path = "Command.UDV.ExecutePlugin";
                    break;
                case Enum_MUICommand.UdvCommandMicroObject:
                    path = "Command.UDV.ToolBoxItem";
                    break;
                // The render-size commands map to SizeToLocal and SizeToScreen, segments that
                // differ from their enum names.
                case Enum_MUICommand.UdvMicroObjectRenderToInnerSize:
                    path = "Command.UDV.SizeToLocal";
                    break;
                case Enum_MUICommand.UdvMicroObjectRenderToScreenSize:
                    path = "Command.UDV.SizeToScreen";
                    break;
                // The three debug variants share Run.png, and exit-debug uses Stop.png.
                case Enum_MUICommand.UdvCommandDebugScript:
                    path = "Command.UDV.Debug";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.UdvCommandExitDebugScript:
                    path = "Command.UDV.ExitDebug";
                    icon = "Stop.png";
                    break;
                case Enum_MUICommand.UdvCommandDebugAndSimulate:
                    path = "Command.UDV.DebugAndSimulate";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.UdvCommandDebugAndMonitor:
                    path = "Command.UDV.DebugAndMonitor";
                    icon = "Run.png";
                    break;
                // Properties and multi-copy set only paths.
                case Enum_MUICommand.UdvProperty:
                    path = "Command.UDV.Properties";
                    break;
                case Enum_MUICommand.UdvMultiCopy:
                    path = "Command.UDV.MultiCopy";
                    break;
                // The six alignment commands set only paths under UDV.Layout.
                case Enum_MUICommand.UdvLayoutAlignmentTop:
                    path = "Command.UDV.Layout.AlignmentTop";
                    break;
                case Enum_MUICommand.UdvLayoutAlignmentBottom:
                    path = "Command.UDV.Layout.AlignmentBottom";
                    break;
                case Enum_MUICommand.UdvLayoutAlignmentLeft:
                    path = "Command.UDV.Layout.AlignmentLeft";
                    break;
                case Enum_MUICommand.UdvLayoutAlignmentRight:
                    path = "Command.UDV.Layout.AlignmentRight";
                    break;
                case Enum_MUICommand.UdvLayoutAlignmentCenterH:
                    path = "Command.UDV.Layout.AlignmentCenterH";
                    break;
                case Enum_MUICommand.UdvLayoutAlignmentCenterV:
                    path = "Command.UDV.Layout.AlignmentCenterV";
                    break;
                // The uniform margin, width and height commands set only paths. WH maps to
                // UniformWidthAndHeight.
                case Enum_MUICommand.UdvLayoutUniformMraginH:
                    path = "Command.UDV.Layout.UniformMarginH";
                    break;
                case Enum_MUICommand.UdvLayoutUniformMraginV:
                    path = "Command.UDV.Layout.UniformMarginV";
                    break;
                case Enum_MUICommand.UdvLayoutUniformWidth:
                    path = "Command.UDV.Layout.UniformWidth";
                    break;
                case Enum_MUICommand.UdvLayoutUniformHeight:
                    path = "Command.UDV.Layout.UniformHeight";
                    break;
                case Enum_MUICommand.UdvLayoutUniformWH:
                    path = "Command.UDV.Layout.UniformWidthAndHeight";
                    break;
                // Level top, bottom, up and down set only paths under UDV.Level.
                case Enum_MUICommand.UdvLevelTop:
                    path = "Command.UDV.Level.Top";
                    break;
                case Enum_MUICommand.UdvLevelBottom:
                    path = "Command.UDV.Level.Bottom";
                    break;
                case Enum_MUICommand.UdvLevelUp:
                    path = "Command.UDV.Level.Up";
                    break;
                case Enum_MUICommand.UdvLevelDown:
                    path = "Command.UDV.Level.Down";
                    break;
                // Combine and cancel set only paths under UDV.Combine.
                case Enum_MUICommand.UdvCombine:
                    path = "Command.UDV.Combine.Combine";
                    break;
                case Enum_MUICommand.UdvCancelCombine:
                    path = "Command.UDV.Combine.CancelCombine";
                    break;
                // Scale, grid and snap commands set only paths.
                case Enum_MUICommand.UdvScaleNormal:
                    path = "Command.UDV.ScaleNormal";
                    break;
                case Enum_MUICommand.UdvShowGridWave:
                    path = "Command.UDV.ShowGridWave";
                    break;
                case Enum_MUICommand.UdvScreenSnap:
                    path = "Command.UDV.ScreenSnap";
                    break;
                // Project properties reuses AppSetting.png, the icon of the config app-setting
                // command.
                case Enum_MUICommand.UdvProjectProperties:
                    path = "Command.UDV.ProjectProperties";
                    icon = "AppSetting.png";
                    break;
                // The three route-simulator commands set only paths.
                case Enum_MUICommand.UdvRouteSimulatorRecoverMaterials:
                    path = "Command.UDV.RouteSimulator.RecoverMaterial";
                    break;
                case Enum_MUICommand.UdvRouteSimulatorImportMaterialsExpectedShape:
                    path = "Command.UDV.RouteSimulator.ImportMaterialExpectedShape";
                    break;
                case Enum_MUICommand.UdvRouteSimulatorExportMotionData:
                    path = "Command.UDV.RouteSimulator.ExportMotionData";
                    break;
                // The insert commands for screen, window and history set only paths.
                case Enum_MUICommand.UdvCommandInsertScreen:
                    path = "Command.UDV.Insert.Screen";
                    break;
                case Enum_MUICommand.UdvCommandInsertWindow:
                    path = "Command.UDV.Insert.Window";
                    break;
                case Enum_MUICommand.UdvCommandInsertHistory:
                    path = "Command.UDV.Insert.History";
                    break;
                // The three alert inserts set only paths under UDV.Insert.Alert.
                case Enum_MUICommand.UdvCommandInsertAlertBit:
                    path = "Command.UDV.Insert.Alert.Bit";
                    break;
                case Enum_MUICommand.UdvCommandInsertAlertCmp:
                    path = "Command.UDV.Insert.Alert.Cmp";
                    break;
                case Enum_MUICommand.UdvCommandInsertAlertDis:
                    path = "Command.UDV.Insert.Alert.Dis";
                    break;
                // The axis creation command sets only a path, which starts with Command.MC.
                case Enum_MUICommand.McCommandCreatePlcAxis:
                    path = "Command.MC.Create.PlcAxis";
                    break;
                // The last three paths start with MC. rather than Command., so a lookup that
                // assumes the Command. prefix will not match them.
                case Enum_MUICommand.CommandEtherCatEnable:
                    path = "MC.EtherCat.Enable";
                    break;
                case Enum_MUICommand.CommandEtherCatCreateSlave:
                    path = "MC.EtherCat.Slave.Create";
                    break;
                case Enum_MUICommand.CommandEtherCatRemoveAllSlaves:
                    path = "MC.EtherCat.Slave.RemoveAll";
                    break;
            }
        }

        /// <summary>
        /// 是否为浅色图标
        /// </summary>
        /// <returns>是否为浅色图标</returns>
        public bool HasDarkIcon()
        {
            // Casting both sides to int compares the same underlying values an enum switch would.
            // The method returns true only for the listed commands and false for all others,
            // including EditCopy and FileImportFuncBlock, which share an icon file with listed
            // commands. The answer is per command, not per icon file.
            switch ((int)this.e)
            {
                //文件操作
                case (int)Enum_MUICommand.Import:
                // Every command in this set also gets a nonempty icon from GetInfo, so a true
                // result never pairs with an empty icon name.
                case (int)Enum_MUICommand.Export:
                case (int)Enum_MUICommand.FileImportProject:
                case (int)Enum_MUICommand.FileImportProgram:
                case (int)Enum_MUICommand.FileImportElemList:
                case (int)Enum_MUICommand.FileImportInitList:
                case (int)Enum_MUICommand.FileImportMoniList:
                case (int)Enum_MUICommand.FileImportChart:
                case (int)Enum_MUICommand.FileImportImage:
                case (int)Enum_MUICommand.FileImportLibrary:
                case (int)Enum_MUICommand.FileExportProgram:
                case (int)Enum_MUICommand.FileExportFuncBlock:
                case (int)Enum_MUICommand.FileExportElemList:
                case (int)Enum_MUICommand.FileExportInitList:
                case (int)Enum_MUICommand.FileExportMoniList:
                case (int)Enum_MUICommand.FileExportMoniListText:
                case (int)Enum_MUICommand.FileInteraction:
                // Only cut, undo and redo of the edit commands are listed. Copy and paste return
                // false even though they have icons.
                case (int)Enum_MUICommand.EditCut:
                case (int)Enum_MUICommand.EditUndo:
                case (int)Enum_MUICommand.EditRedo:
                // All four insert-network cases are listed, but none of the row or column inserts
                // are.
                case (int)Enum_MUICommand.InsertNetwork:
                case (int)Enum_MUICommand.InsertNetworkBefore:
                case (int)Enum_MUICommand.InsertNetworkAfter:
                case (int)Enum_MUICommand.InsertNetworkEnd:
                case (int)Enum_MUICommand.InsertBranch:
                case (int)Enum_MUICommand.InsertHLine:
                case (int)Enum_MUICommand.InsertVLine:
                // All eleven ladder instruction inserts are listed. They are also the ladder part
                // of RegistHotKeyPrint's set.
                case (int)Enum_MUICommand.LadLD:
                case (int)Enum_MUICommand.LadLDI:
                case (int)Enum_MUICommand.LadLDIM:
                case (int)Enum_MUICommand.LadLDIIM:
                case (int)Enum_MUICommand.LadLDP:
                case (int)Enum_MUICommand.LadLDF:
                case (int)Enum_MUICommand.LadMEP:
                case (int)Enum_MUICommand.LadMEF:
                case (int)Enum_MUICommand.LadINV:
                case (int)Enum_MUICommand.LadOUT:
                case (int)Enum_MUICommand.LadOUTIM:
                // RemoveNetwork and RemoveVLine are listed, while RemoveRow, RemoveColumn and
                // RemoveUnit are not.
                case (int)Enum_MUICommand.RemoveNetwork:
                case (int)Enum_MUICommand.RemoveVLine:
                // Three of the label view commands are listed. Switch, ShowLabel, Apply and
                // CreateUndefList return false.
                case (int)Enum_MUICommand.ViewLabelShowAddress:
                case (int)Enum_MUICommand.ViewLabelShowBoth:
                case (int)Enum_MUICommand.ViewLabelShowLabelList:
                // The communication commands listed exclude Download, DownloadSuperior, Test and
                // Detect. Download and DownloadSuperior have icons but still return false.
                case (int)Enum_MUICommand.CommunicationUpload:
                case (int)Enum_MUICommand.CommunicationMonitor:
                case (int)Enum_MUICommand.CommunicationMonitorStop:
                case (int)Enum_MUICommand.CommunicationReset:
                case (int)Enum_MUICommand.CommunicationVersion:
                case (int)Enum_MUICommand.CommunicationHardFault:
                // The three step commands are listed, while Goto and the status and breakpoint
                // commands are not.
                case (int)Enum_MUICommand.SimulateStepEnter:
                case (int)Enum_MUICommand.SimulateStepFace:
                case (int)Enum_MUICommand.SimulateJumpOut:

                // Both language commands are listed.
                case (int)Enum_MUICommand.ConfigCompanyEnglish:
                case (int)Enum_MUICommand.ConfigCompanyChinese:

                // The three settings commands with letters are listed.
                case (int)Enum_MUICommand.ConfigCommSetting:
                case (int)Enum_MUICommand.ConfigAppSetting:
                case (int)Enum_MUICommand.ConfigPlcSetting:
                // All eight ladder arrow commands are listed, the same eight that GetInfo gives
                // gestures.
                case (int)Enum_MUICommand.LadUnitLineUp:
                case (int)Enum_MUICommand.LadUnitLineDown:
                case (int)Enum_MUICommand.LadUnitLineLeft:
                case (int)Enum_MUICommand.LadUnitLineRight:
                case (int)Enum_MUICommand.LadUnitMoveUp:
                case (int)Enum_MUICommand.LadUnitMoveDown:
                case (int)Enum_MUICommand.LadUnitMoveLeft:
                case (int)Enum_MUICommand.LadUnitMoveRight:
                // Network cut, merge and split are listed. Network copy, insert and delete are
                // not.
                case (int)Enum_MUICommand.LadNetworkCut:
                case (int)Enum_MUICommand.LadNetworkMerge:
                case (int)Enum_MUICommand.LadNetworkSplit:
                // And, Or and the three insert-argument cases are listed. The convert and remove
                // argument cases are not.
                case (int)Enum_MUICommand.FbdAnd:
                case (int)Enum_MUICommand.FbdOr:
                case (int)Enum_MUICommand.FbdAddBefore:
                case (int)Enum_MUICommand.FbdAddAfter:
                case (int)Enum_MUICommand.FbdAddEnd:
                // The Topline settings command is the last member of the set.
                case (int)Enum_MUICommand.ToplineContextMenu:
                    return true;
            }
            // Reached for every value not listed above, including values that no case in GetInfo
            // matches.
            return false;
        }

        /// <summary>
        /// 注册快捷键打印图像
        /// </summary>
        /// <param name="cmd">命令切换器</param>
        public void RegistHotKeyPrint(Draverio.Common.UI.MUICommand cmd)
        {
            // The switch reads the command from cmd.E, not from this instance's field. Any
            // instance given the same argument does the same thing.
            switch (cmd.E)
            {
                // Nineteen commands qualify: the eleven ladder instruction inserts, the six Sfc
                // drawing commands and the two Fbd gates. Any other command leaves both lists
                // unchanged.
                case Enum_MUICommand.LadLD:
                case Enum_MUICommand.LadLDI:
                case Enum_MUICommand.LadLDIM:
                case Enum_MUICommand.LadLDIIM:
                case Enum_MUICommand.LadLDP:
                case Enum_MUICommand.LadLDF:
                case Enum_MUICommand.LadMEP:
                case Enum_MUICommand.LadMEF:
                case Enum_MUICommand.LadINV:
                case Enum_MUICommand.LadOUT:
                case Enum_MUICommand.LadOUTIM:
                // The Sfc commands qualify here even though HasDarkIcon returns false for them, so
                // the two sets differ.
                case Enum_MUICommand.SfcCreateStep:
                case Enum_MUICommand.SfcCreateTran:
                case Enum_MUICommand.SfcCreateJump:
                case Enum_MUICommand.SfcCreateVLine:
                case Enum_MUICommand.SfcCreateHLine1:
                case Enum_MUICommand.SfcCreateHLine2:
                case Enum_MUICommand.FbdAnd:
                case Enum_MUICommand.FbdOr:
                    // Each qualifying call adds one entry to List built with false and one to
                    // List_Dark built with true, so one call grows each list by one. Nothing here
                    // checks whether cmd is already present, so a second call for the same command
                    // adds a second pair.
                    Draverio.View.Images.HotKeyPrints.HotKeyPrintImage.List.Add(
                        new Draverio.View.Images.HotKeyPrints.HotKeyPrintImage(cmd, false)
                        );
                    // This add runs only after the first one completes. If the first constructor
                    // or Add throws, List_Dark gets nothing for that call.
                    Draverio.View.Images.HotKeyPrints.HotKeyPrintImage.List_Dark.Add(
                        new Draverio.View.Images.HotKeyPrints.HotKeyPrintImage(cmd, true)
                        );
                    // Only the qualifying commands reach this break. All others fall out of the
                    // switch with no effect.
                    break;
            }
        }
    }
}
