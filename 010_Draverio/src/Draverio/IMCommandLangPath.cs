using System;
using System.Collections.Generic;
using System.Windows.Input;
using Draverio;
using Draverio.Common.UI;
using Draverio.View.Images.HotKeyPrints;

namespace Draverio
{
    /// <summary>
    /// Maps one command value to what a menu item needs from it: the localisation key, the icon
    /// file name, an optional keyboard shortcut with its modifiers, and the menu access letter. It
    /// also reports whether a dark-theme icon exists and registers shortcut icons. The value is
    /// fixed in the constructor, so every answer from an instance is fixed too.
    /// </summary>
    public class IMCommandLangPath
    {
        /// <summary>
        /// This is the only state and it has no setter, so GetInfo and HasDarkIcon always answer
        /// for the value given to the constructor.
        /// </summary>
        private Enum_MUICommand e;

        /// <summary>
        /// Any enum value is accepted, including ones GetInfo has no case for. Those produce empty
        /// results from GetInfo rather than an error.
        /// </summary>
        public IMCommandLangPath(Enum_MUICommand _e)
        {
            this.e = _e;
        }

        /// <summary>
        /// This is a read-only view of the wrapped command, and RegistHotKeyPrint switches on this
        /// property of the command it receives.
        /// </summary>
        public Enum_MUICommand E
        {
            get
            {
                return e;
            }
        }

        /// <summary>
        /// 获取命令对应路径和图标信息
        /// </summary>
        /// <param name="path">命令对应路径</param>
        /// <param name="icon">资源图标路径</param>
        /// <param name="key">快捷键</param>
        /// <param name="mkey">辅功能键</param>
        public void GetInfo(out string path, out string icon, out Key? key, out ModifierKeys? mkey, out string menukey)
        {
            // Every output is reset before the switch, so each case only assigns what it has. A
            // value with no case (the default branch, or Temp) comes back with an empty key, an
            // empty icon, a null shortcut and modifier, and an empty access letter, and callers
            // must cope with an empty key. Worked example: FileSaveAs yields
            // "Command.File.SaveAs", "SaveAs.png", Key.S with Control|Shift, and no access letter.
            // In every shown case key and mkey are assigned together, so both are null or both
            // hold a value.
            path = String.Empty;
            icon = String.Empty;
            // key and mkey stay null unless a case assigns them. Only the two Save As cases and
            // the eight line/push cases do.
            key = null;
            mkey = null;
            menukey = String.Empty;
            switch (e)
            {
                // Top-level menus carry only a key and an access letter, with no icon. The letters
                // F, E, V, T, S, C and H are distinct among these siblings, so each letter points
                // to one menu.
                case Enum_MUICommand.File:
                    path = "Command.File";
                    menukey = "F";
                    break;
                case Enum_MUICommand.Edit:
                    path = "Command.Edit";
                    menukey = "E";
                    break;
                case Enum_MUICommand.View:
                    path = "Command.View";
                    menukey = "V";
                    break;
                case Enum_MUICommand.Tool:
                    path = "Command.Tool";
                    menukey = "T";
                    break;
                case Enum_MUICommand.Simulate:
                    path = "Command.Simulate";
                    menukey = "S";
                    break;
                case Enum_MUICommand.Config:
                    path = "Command.Config";
                    menukey = "C";
                    break;
                case Enum_MUICommand.Help:
                    path = "Command.Help";
                    menukey = "H";
                    break;
                // Headers that only name a submenu carry a key and nothing else, and their
                // children supply the icons.
                case Enum_MUICommand.FileOp:
                    path = "Command.File.Operation";
                    break;
                case Enum_MUICommand.ToolTransform:
                    path = "Command.Tool.Transform";
                    break;
                case Enum_MUICommand.FileImport:
                    path = "Command.File.Import";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                case Enum_MUICommand.FileExport:
                    path = "Command.File.Export";
                    icon = "Export.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.FileProtect:
                    path = "Command.File.Protect";
                    break;
                case Enum_MUICommand.EditClipboard:
                    path = "Command.Edit.Clipboard";
                    break;
                case Enum_MUICommand.EditInsert:
                    path = "Command.Edit.Insert";
                    break;
                case Enum_MUICommand.EditInsertObject:
                    path = "Command.Edit.Insert.Object";
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.EditRemove:
                    path = "Command.Edit.Remove";
                    break;
                case Enum_MUICommand.EditRemoveObject:
                    path = "Command.Edit.Remove.Object";
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.EditSearch:
                    path = "Command.Edit.Search";
                    break;
                case Enum_MUICommand.ViewProgram:
                    path = "Command.View.Program";
                    break;
                case Enum_MUICommand.ViewWindow:
                    path = "Command.View.Window";
                    break;
                case Enum_MUICommand.ViewWindowObject:
                    // ViewWindowObject reuses the ViewWindow key, so both show the same text and
                    // differ only by the icon. Changing that resource entry changes both.
                    path = "Command.View.Window";
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.ViewScale:
                    path = "Command.View.Scale";
                    break;
                case Enum_MUICommand.ViewLabel:
                    path = "Command.View.Label";
                    break;
                case Enum_MUICommand.ViewComment:
                    path = "Command.View.Comment";
                    break;
                case Enum_MUICommand.ViewBookLabel:
                    path = "Command.View.BookLabel";
                    break;
                case Enum_MUICommand.ToolOperation:
                    path = "Command.Tool.Operation";
                    break;
                case Enum_MUICommand.ToolOperation2:
                    path = "Command.Tool.Operation2";
                    break;
                case Enum_MUICommand.SimulateStatus:
                    path = "Command.Simulate.Status";
                    break;
                case Enum_MUICommand.SimulateStep:
                    path = "Command.Simulate.Step";
                    break;
                case Enum_MUICommand.SimulateBp:
                    path = "Command.Simulate.Breakpoint";
                    break;
                case Enum_MUICommand.ConfigLanguage:
                    path = "Command.Config.Language";
                    break;
                case Enum_MUICommand.ConfigPulse:
                    path = "Command.Config.Pulse";
                    break;
                case Enum_MUICommand.ConfigSetting:
                    // This uses the same key as the top-level Config menu, so both display
                    // identical text. HelpOp below does the same with Help.
                    path = "Command.Config";
                    break;
                case Enum_MUICommand.HelpOp:
                    path = "Command.Help";
                    break;
                case Enum_MUICommand.FileWeb:
                    path = "Commnad.Help.Web";
                    break;
                // The letters N, O, C and S here, and P for Print, are distinct within the File
                // menu only.
                case Enum_MUICommand.FileNew:
                    path = "Command.File.New";
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.FileOpen:
                    path = "Command.File.Open";
                    icon = "Open.png";
                    menukey = "O";
                    break;
                case Enum_MUICommand.FileClose:
                    path = "Command.File.Close";
                    icon = "Close.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.FileSave:
                    path = "Command.File.Save";
                    icon = "Save.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.FileSaveAs:
                    path = "Command.File.SaveAs";
                    icon = "SaveAs.png";
                    // This is the only shortcut in the File group: Control|Shift with S. CmdSaveAs
                    // further down carries exactly the same shortcut data.
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    key = Key.S;
                    break;
                // This shares SaveAs.png with FileSaveAs but gets no shortcut and no access
                // letter.
                case Enum_MUICommand.FileSaveAsCalnoRioII:
                    path = "Command.File.SaveAsCalnoRioII";
                    icon = "SaveAs.png";
                    break;
                case Enum_MUICommand.FileRecent:
                    path = "Command.File.Recent";
                    break;
                case Enum_MUICommand.FileImportProgram:
                    path = "Command.File.Import.Program";
                    icon = "Import.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.FileImportProject:
                    path = "Command.File.Import.Project";
                    icon = "Import.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.FileImportFuncBlock:
                    path = "Command.File.Import.FuncBlock";
                    icon = "Import.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.FileImportElement:
                    path = "Command.File.Import.ElemList";
                    icon = "Import.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.FileImportInit:
                    path = "Command.File.Import.InitList";
                    icon = "Import.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.FileImportMonitor:
                    path = "Command.File.Import.MoniList";
                    icon = "Import.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.FileImportChart:
                    path = "Command.File.Import.Chart";
                    icon = "Import.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.FileImportImages:
                    // Its text comes from the Command.Config.Pulse branch rather than
                    // Command.File.Import. The icon and the letter H still follow the import
                    // group.
                    path = "Command.Config.Pulse.ImportImage";
                    icon = "Import.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.FileImportLibrary:
                    path = "Command.File.Import.Library";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                // This uses the import icon without an access letter, and HasDarkIcon reports
                // false for it. ConfigExportCustom below does the same with the export icon.
                case Enum_MUICommand.ConfigImportCustom:
                    path = "Command.Config.ImportCustomConfig";
                    icon = "Import.png";
                    break;
                // The export children take A to G in this order.
                case Enum_MUICommand.FileExportProgram:
                    path = "Command.File.Export.Program";
                    icon = "Export.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.FileExportFuncBlock:
                    path = "Command.File.Export.FuncBlock";
                    icon = "Export.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.FileExportElement:
                    path = "Command.File.Export.ElemList";
                    icon = "Export.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.FileExportInit:
                    path = "Command.File.Export.InitList";
                    icon = "Export.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.FileExportMonitor:
                    path = "Command.File.Export.MoniList";
                    icon = "Export.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.FileExportChart:
                    path = "Command.File.Export.Chart";
                    icon = "Export.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.FileExportHmi:
                    path = "Command.File.Export.Interaction";
                    icon = "Export.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.ConfigExportCustom:
                    path = "Command.Config.ExportCustomConfig";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.FilePrint:
                    path = "Command.File.Print";
                    icon = "Print.png";
                    menukey = "P";
                    break;
                case Enum_MUICommand.FilePrintPreview:
                    path = "Command.File.PrintPreview";
                    icon = "PrintPreview.png";
                    break;
                case Enum_MUICommand.FilePageSetting:
                    path = "Command.File.PageSetting";
                    icon = "PageSetting.png";
                    break;
                case Enum_MUICommand.FileProtectProject:
                    path = "Command.File.Protect.Project";
                    icon = "Lock.png";
                    break;
                // Only the project and folder protection commands have icons; FileProtectAuth has
                // none.
                case Enum_MUICommand.FileProtectFolder:
                    path = "Command.File.Protect.Folder";
                    icon = "LockFolder.png";
                    break;
                case Enum_MUICommand.FileProtectAuth:
                    path = "Command.File.Protect.Authorize";
                    break;
                // The Edit letters T, C, P, A, U, R, D, F and H are distinct within the Edit menu.
                case Enum_MUICommand.EditCut:
                    path = "Command.Edit.Cut";
                    icon = "Cut.png";
                    menukey = "T";
                    break;
                case Enum_MUICommand.EditCopy:
                    path = "Command.Edit.Copy";
                    icon = "Copy.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.EditPaste:
                    path = "Command.Edit.Paste";
                    icon = "Paste.png";
                    menukey = "P";
                    break;
                case Enum_MUICommand.EditSelectAll:
                    path = "Command.Edit.SelectAll";
                    menukey = "A";
                    break;
                case Enum_MUICommand.EditUndo:
                    path = "Command.Edit.Undo";
                    icon = "Undo.png";
                    menukey = "U";
                    break;
                case Enum_MUICommand.EditRedo:
                    path = "Command.Edit.Redo";
                    icon = "Redo.png";
                    menukey = "R";
                    break;
                case Enum_MUICommand.EditDelete:
                    path = "Command.Edit.Delete";
                    menukey = "D";
                    break;
                case Enum_MUICommand.EditFind:
                    path = "Command.Edit.Search.Find";
                    icon = "Find.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.EditReplace:
                    path = "Command.Edit.Search.Replace";
                    icon = "Replace.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.EditGoto:
                    path = "Command.Edit.Search.Goto";
                    break;
                case Enum_MUICommand.EditInsertObjectSR:
                    path = "Command.Edit.Insert.Object.SubRoutine";
                    break;
                case Enum_MUICommand.EditInsertObjectFB:
                    path = "Command.Edit.Insert.Object.FuncBlock";
                    break;
                case Enum_MUICommand.EditInsertObjectST:
                    path = "Command.Edit.Insert.Object.ST";
                    break;
                // Both Modbus insert variants share ModbusAdd.png, and both remove variants share
                // ModbusRemove.png. Changing either file changes both variants.
                case Enum_MUICommand.EditInsertObjectModbus:
                    path = "Command.Edit.Insert.Object.Modbus";
                    icon = "ModbusAdd.png";
                    break;
                case Enum_MUICommand.EditInsertObjectSDOModbus:
                    path = "Command.Edit.Insert.Object.SDOModbus";
                    icon = "ModbusAdd.png";
                    break;
                case Enum_MUICommand.EditInsertObjectElement:
                    path = "Command.Edit.Insert.Object.ElemList";
                    break;
                case Enum_MUICommand.EditInsertObjectInit:
                    path = "Command.Edit.Insert.Object.InitList";
                    break;
                case Enum_MUICommand.EditInsertObjectMonitor:
                    path = "Command.Edit.Insert.Object.MoniList";
                    break;
                case Enum_MUICommand.EditInsertObjectChart:
                    path = "Command.Edit.Insert.Object.Chart";
                    break;
                case Enum_MUICommand.EditRemoveObjectSR:
                    path = "Command.Edit.Remove.Object.SubRoutine";
                    break;
                case Enum_MUICommand.EditRemoveObjectFB:
                    path = "Command.Edit.Remove.Object.FuncBlock";
                    break;
                case Enum_MUICommand.EditRemoveObjectModbus:
                    path = "Command.Edit.Remove.Object.Modbus";
                    icon = "ModbusRemove.png";
                    break;
                case Enum_MUICommand.EditRemoveObjectSDOModbus:
                    path = "Command.Edit.Remove.Object.SDOModbus";
                    icon = "ModbusRemove.png";
                    break;
                case Enum_MUICommand.EditRemoveObjectElement:
                    path = "Command.Edit.Remove.Object.ElemList";
                    break;
                case Enum_MUICommand.EditRemoveObjectInit:
                    path = "Command.Edit.Remove.Object.InitList";
                    break;
                case Enum_MUICommand.EditRemoveObjectMonitor:
                    path = "Command.Edit.Remove.Object.MoniList";
                    break;
                case Enum_MUICommand.EditRemoveObjectChart:
                    path = "Command.Edit.Remove.Object.Chart";
                    break;
                case Enum_MUICommand.EditRemoveObjectImage:
                    path = "Command.Edit.Remove.Object.Image";
                    break;
                // All four network inserts share AddNetwork.png, so only the key tells them apart.
                case Enum_MUICommand.EditInsertNetwork:
                    path = "Command.Edit.Insert.Network";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.EditInsertNetworkBefore:
                    path = "Command.Edit.Insert.Network.Before";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.EditInsertNetworkAfter:
                    path = "Command.Edit.Insert.Network.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.EditInsertNetworkEnd:
                    path = "Command.Edit.Insert.Network.End";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.EditInsertRow:
                    path = "Command.Edit.Insert.Row";
                    icon = "AddRow.png";
                    break;
                // Before, After and End take B, A and E, while the EditInsertRow header above has
                // no letter. The column inserts below take B and A and have no End case.
                case Enum_MUICommand.EditInsertRowBefore:
                    path = "Command.Edit.Insert.Row.Before";
                    icon = "AddRow.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.EditInsertRowAfter:
                    path = "Command.Edit.Insert.Row.After";
                    icon = "AddRow.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.EditInsertRowEnd:
                    path = "Command.Edit.Insert.Row.End";
                    icon = "AddRow.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.EditInsertCol:
                    path = "Command.Edit.Insert.Column";
                    icon = "AddColumn.png";
                    break;
                case Enum_MUICommand.EditInsertColBefore:
                    path = "Command.Edit.Insert.Column.Before";
                    icon = "AddColumn.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.EditInsertColAfter:
                    path = "Command.Edit.Insert.Column.After";
                    icon = "AddColumn.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.EditInsertBranch:
                    path = "Command.Edit.Insert.Branch";
                    icon = "Branch.png";
                    break;
                // EditRemoveVLine further down reuses LineDown.png from EditInsertVLine.
                case Enum_MUICommand.EditInsertHLine:
                    path = "Command.Edit.Insert.HLine";
                    icon = "LineRight.png";
                    break;
                case Enum_MUICommand.EditInsertVLine:
                    path = "Command.Edit.Insert.VLine";
                    icon = "LineDown.png";
                    break;
                case Enum_MUICommand.EditRemoveNetwork:
                    path = "Command.Edit.Remove.Network";
                    icon = "RemoveNetwork.png";
                    break;
                case Enum_MUICommand.EditRemoveRow:
                    path = "Command.Edit.Remove.Row";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.EditRemoveCol:
                    path = "Command.Edit.Remove.Column";
                    icon = "RemoveColumn.png";
                    break;
                case Enum_MUICommand.EditRemoveUnit:
                    path = "Command.Edit.Remove.Unit";
                    icon = "FBDRect.png";
                    break;
                case Enum_MUICommand.EditRemoveVLine:
                    path = "Command.Edit.Remove.VLine";
                    icon = "LineDown.png";
                    break;
                case Enum_MUICommand.ViewProgramStl:
                    path = "Command.View.Program.STL";
                    icon = "STL.png";
                    break;
                case Enum_MUICommand.ViewProgramLad:
                    path = "Command.View.Program.LAD";
                    icon = "LAD.png";
                    break;
                case Enum_MUICommand.ViewProgramFbd:
                    path = "Command.View.Program.FBD";
                    icon = "FBD.png";
                    break;
                case Enum_MUICommand.ViewWindowProject:
                    path = "Command.View.Window.ProjTree";
                    icon = "ProjTree.png";
                    break;
                case Enum_MUICommand.ViewWindowElement:
                    path = "Command.View.Window.ElemList";
                    icon = "ValElem.png";
                    break;
                case Enum_MUICommand.ViewWindowInit:
                    path = "Command.View.Window.InitList";
                    icon = "ValInit.png";
                    break;
                case Enum_MUICommand.ViewWindowMonitor:
                    path = "Command.View.Window.MoniList";
                    icon = "ValMoni.png";
                    break;
                case Enum_MUICommand.ViewWindowError:
                    path = "Command.View.Window.ErrorList";
                    icon = "ErrorList.png";
                    break;
                case Enum_MUICommand.ViewWindowBreakpoint:
                    path = "Command.View.Window.Breakpoint";
                    icon = "Breakpoints.png";
                    break;
                case Enum_MUICommand.ViewWindowChart:
                    path = "Command.View.Window.Chart";
                    icon = "Tendencies.png";
                    break;
                case Enum_MUICommand.ViewWindowCompare:
                    path = "Command.View.Window.Compare";
                    icon = "Compare.png";
                    break;
                case Enum_MUICommand.ViewWindowVarList:
                    path = "Command.View.Window.VarList";
                    icon = "LadArgs.png";
                    break;
                case Enum_MUICommand.ViewWindowSFC:
                    path = "Command.View.Window.SfcEditor";
                    break;
                case Enum_MUICommand.ViewWindowHmi:
                    path = "Command.View.Window.Interaction";
                    break;
                case Enum_MUICommand.ViewScaleUp:
                    path = "Command.View.Scale.ScaleUp";
                    icon = "ScaleUp.png";
                    break;
                case Enum_MUICommand.ViewScaleDown:
                    path = "Command.View.Scale.ScaleDown";
                    icon = "ScaleDown.png";
                    break;
                case Enum_MUICommand.ViewScaleFullScreen:
                    path = "Command.View.Scale.FullScreen";
                    icon = "FullScreen.png";
                    break;
                // ViewLabelSwitch and ViewLabelShowLabel share ShowLabel.png.
                case Enum_MUICommand.ViewLabelSwitch:
                    path = "Command.View.Label.Switch";
                    icon = "ShowLabel.png";
                    break;
                case Enum_MUICommand.ViewLabelShowAddress:
                    path = "Command.View.Label.ShowAddress";
                    icon = "ShowAddress.png";
                    break;
                case Enum_MUICommand.ViewLabelShowLabel:
                    path = "Command.View.Label.ShowLabel";
                    icon = "ShowLabel.png";
                    break;
                case Enum_MUICommand.ViewLabelShowBoth:
                    path = "Command.View.Label.ShowBoth";
                    icon = "ShowBoth.png";
                    break;
                case Enum_MUICommand.ViewLabelApply:
                    path = "Command.View.Label.ApplyLabel";
                    icon = "ApplyLabel.png";
                    break;
                case Enum_MUICommand.ViewLabelCreateUnderfinedLabelList:
                    path = "Command.View.Label.CreateUndefinedLabelList";
                    icon = "CreateUndefined.png";
                    break;
                case Enum_MUICommand.ViewLabelList:
                    path = "Command.View.Label.ShowLabelList";
                    icon = "ShowLabelTable.png";
                    break;
                case Enum_MUICommand.ViewCommentDiagram:
                    path = "Command.View.Comment.DiagramComment";
                    icon = "ProgramComment.png";
                    break;
                case Enum_MUICommand.ViewCommentNetwork:
                    path = "Command.View.Comment.NetworkComment";
                    icon = "NetworkComment.png";
                    break;
                case Enum_MUICommand.ViewCommentUnit:
                    path = "Command.View.Comment.UnitComment";
                    icon = "UnitComment.png";
                    break;
                case Enum_MUICommand.ViewBookLabelChange:
                    path = "Command.View.BookLabel.Change";
                    break;
                case Enum_MUICommand.ViewBookLabelRemoveAll:
                    path = "Command.View.BookLabel.RemoveAll";
                    break;
                case Enum_MUICommand.ViewBookLabelPrev:
                    path = "Command.View.BookLabel.Previous";
                    break;
                case Enum_MUICommand.ViewBookLabelNext:
                    path = "Command.View.BookLabel.Next";
                    break;
                // The Tool letters R, S, C, L, U, D, M and E are distinct among the Tool cases
                // shown.
                case Enum_MUICommand.ToolSwitchRun:
                    path = "Command.Tool.SwitchRun";
                    icon = "Run.png";
                    menukey = "R";
                    break;
                case Enum_MUICommand.ToolSwitchStop:
                    path = "Command.Tool.SwitchStop";
                    icon = "Stop.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.ToolCompile:
                    path = "Command.Tool.Compile";
                    icon = "Compile.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.ToolPackLibrary:
                    path = "Command.Tool.PackLibrary";
                    icon = "Library.png";
                    menukey = "L";
                    break;
                // ToolFlash reads the Upload key and icon, and ToolDownFlash reads the Download
                // ones.
                case Enum_MUICommand.ToolFlash:
                    path = "Command.Tool.Upload";
                    icon = "Upload.png";
                    menukey = "U";
                    break;
                case Enum_MUICommand.ToolDownFlash:
                    path = "Command.Tool.Download";
                    icon = "Download.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.ToolMoniStart:
                    path = "Command.Tool.Monitor";
                    icon = "Monitor.png";
                    menukey = "M";
                    break;
                // This shares Monitor.png with ToolMoniStart but has no access letter.
                case Enum_MUICommand.ToolMoniStop:
                    path = "Command.Tool.MonitorStop";
                    icon = "Monitor.png";
                    break;
                // This reuses ProgramComment.png from ViewCommentDiagram.
                case Enum_MUICommand.ToolEditProgram:
                    path = "Command.Tool.EditProgram";
                    icon = "ProgramComment.png";
                    menukey = "E";
                    break;
                // These Config-prefixed values read their text from the Command.Tool branch.
                case Enum_MUICommand.ConfigTestComm:
                    path = "Command.Tool.CommTest";
                    break;
                case Enum_MUICommand.ConfigDetectComm:
                    path = "Command.Tool.CommDetect";
                    break;
                case Enum_MUICommand.ConfigCommDebug:
                    path = "Command.Tool.CommDebugger";
                    break;
                case Enum_MUICommand.ToolResetFactory:
                    path = "Command.Tool.ResetFactory";
                    icon = "ResetFactory.png";
                    break;
                case Enum_MUICommand.ToolGetVersion:
                    path = "Command.Tool.GetPLCVersion";
                    icon = "GetPLCVersion.png";
                    break;
                case Enum_MUICommand.ToolGetHardFault:
                    path = "Command.Tool.GetHardFault";
                    icon = "GetHardFault.png";
                    break;
                // These reuse Download.png and Save.png from other commands, so changing those
                // files also changes these entries.
                case Enum_MUICommand.ToolDownloadSpecOs:
                    path = "Command.Tool.DownloadSuperior";
                    icon = "Download.png";
                    break;
                case Enum_MUICommand.ToolGenerateUsbFile:
                    path = "Command.Tool.GenerateUsbFile";
                    icon = "Save.png";
                    break;
                case Enum_MUICommand.ToolSwitchUsbToHmi:
                    path = "Command.Tool.SwitchUsb2Hmi";
                    break;
                case Enum_MUICommand.ToolSwitchUsbToPLC:
                    path = "Command.Tool.SwitchUsb2Plc";
                    break;
                // The simulation status commands reuse the Run.png and Stop.png icons of the Tool
                // commands.
                case Enum_MUICommand.SimulateStatusStart:
                    path = "Command.Simulate.Status.Start";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.SimulateStatusPause:
                    path = "Command.Simulate.Status.Pause";
                    icon = "Pause.png";
                    break;
                case Enum_MUICommand.SimulateStatusStop:
                    path = "Command.Simulate.Status.Stop";
                    icon = "Stop.png";
                    break;
                // The icon numbers do not follow case order: StepEnter uses Step1.png, StepFace
                // uses Step3.png, and JumpOut uses Step2.png.
                case Enum_MUICommand.SimulateStepStepEnter:
                    path = "Command.Simulate.Step.StepEnter";
                    icon = "Step1.png";
                    break;
                case Enum_MUICommand.SimulateStepStepFace:
                    path = "Command.Simulate.Step.StepFace";
                    icon = "Step3.png";
                    break;
                case Enum_MUICommand.SimulateStepJumpOut:
                    path = "Command.Simulate.Step.JumpOut";
                    icon = "Step2.png";
                    break;
                case Enum_MUICommand.SimulateStepGoto:
                    path = "Command.Simulate.Step.Goto";
                    icon = "Now.png";
                    break;
                case Enum_MUICommand.SimulateBpInsert:
                    path = "Command.Simulate.Breakpoint.Insert";
                    icon = "BpCreate.png";
                    break;
                case Enum_MUICommand.SimulateBpRemove:
                    path = "Command.Simulate.Breakpoint.Remove";
                    icon = "BpRemove.png";
                    break;
                case Enum_MUICommand.SimulateBpRemoveAll:
                    path = "Command.Simulate.Breakpoint.RemoveAll";
                    break;
                case Enum_MUICommand.SimulateBpActive:
                    path = "Command.Simulate.Breakpoint.Active";
                    icon = "BpEnable.png";
                    break;
                case Enum_MUICommand.SimulateBpUnactive:
                    path = "Command.Simulate.Breakpoint.Unactive";
                    icon = "BpDisable.png";
                    break;
                case Enum_MUICommand.ConfigLanguageEng:
                    path = "Command.Config.Language.Eng";
                    icon = "English.png";
                    break;
                case Enum_MUICommand.ConfigLanguageCns:
                    path = "Command.Config.Language.Cns";
                    icon = "Chinese.png";
                    break;
                case Enum_MUICommand.ConfigLanguageRus:
                    path = "Command.Config.Language.Rus";
                    icon = "Russian.png";
                    break;
                case Enum_MUICommand.ConfigLanguageTur:
                    path = "Command.Config.Language.Tur";
                    icon = "Turkey.png";
                    break;
                case Enum_MUICommand.ConfigCompany:
                    path = "Command.Config.CompanyStyle";
                    break;
                case Enum_MUICommand.ConfigCompanyNorrotor:
                    path = "Command.Config.CompanyStyle.Norrotor";
                    icon = "Norrotor.png";
                    break;
                case Enum_MUICommand.ConfigCompanySiemens:
                    path = "Command.Config.CompanyStyle.Siemens";
                    icon = "European.png";
                    break;
                case Enum_MUICommand.ConfigCompanyMistubishi:
                    path = "Command.Config.CompanyStyle.MITSUBISHI";
                    icon = "Japanise.png";
                    break;
                case Enum_MUICommand.ConfigCompanyCodesys:
                    path = "Command.Config.CompanyStyle.CoDeSys";
                    break;
                case Enum_MUICommand.ConfigLayout:
                    path = "Command.Config.LayoutStyle";
                    break;
                case Enum_MUICommand.ConfigLayoutModern:
                    path = "Command.Config.LayoutStyle.Siemens";
                    icon = "Modern.png";
                    break;
                case Enum_MUICommand.ConfigLayoutTranditional:
                    path = "Command.Config.LayoutStyle.Tranditional";
                    icon = "Tranditional.png";
                    break;
                case Enum_MUICommand.ConfigPulsePlane:
                    path = "Command.Config.Pulse.PlaneSystem";
                    icon = "Plane.png";
                    break;
                // This is a dialog key outside the Command. prefix, and it shares Plane.png with
                // ConfigPulsePlane.
                case Enum_MUICommand.DlgPulsePlane:
                    path = "Dialog.PlsVirtualAxis";
                    icon = "Plane.png";
                    break;
                // The Config letters C, P and A are distinct among these three settings.
                case Enum_MUICommand.ConfigCommSetting:
                    path = "Command.Config.CommSetting";
                    icon = "ComSetting.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.ConfigPlcSetting:
                    path = "Command.Config.PlcSetting";
                    icon = "PlcSetting.png";
                    menukey = "P";
                    break;
                case Enum_MUICommand.ConfigAppSetting:
                    path = "Command.Config.AppSetting";
                    icon = "AppSetting.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.HelpHelp:
                    path = "Command.Help.Help";
                    icon = "Help.png";
                    break;
                case Enum_MUICommand.HelpWeb:
                    path = "Command.Help.Webside";
                    icon = "Web.png";
                    break;
                case Enum_MUICommand.HelpAbout:
                    path = "Command.Help.About";
                    icon = "About.png";
                    break;
                // The three variable-table context menus use parallel key branches. They share the
                // generic AddRow.png, RemoveRow.png, AddMulti.png and Find.png, and only the table
                // and wizard icons differ.
                case Enum_MUICommand.CmValAddTable:
                    path = "Command.ValElem.AddTable";
                    icon = "ValElemListAdd.png";
                    break;
                case Enum_MUICommand.CmValAddRow:
                    path = "Command.ValElem.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmValAddMulti:
                    path = "Command.ValElem.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.CmValRemoveTable:
                    path = "Command.ValElem.RemoveTable";
                    icon = "ValElemListRemove.png";
                    break;
                case Enum_MUICommand.CmValRemoveRow:
                    path = "Command.ValElem.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.CmValWizard:
                    path = "Command.ValElem.Wizard";
                    icon = "ValElemWizard.png";
                    break;
                case Enum_MUICommand.CmValSearch:
                    path = "Command.ValElem.Search";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.CmValShowUsedOnly:
                    path = "Command.ValElem.ShowUsedOnly";
                    icon = "ShowUsedOnly.png";
                    break;
                case Enum_MUICommand.CmValShowCommentOnly:
                    path = "Command.ValElem.ShowCommentOnly";
                    icon = "ShowCommentOnly.png";
                    break;
                case Enum_MUICommand.CmIniAddTable:
                    path = "Command.ValInit.AddTable";
                    icon = "ValInitListAdd.png";
                    break;
                case Enum_MUICommand.CmIniAddRow:
                    path = "Command.ValInit.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmIniRemoveTable:
                    path = "Command.ValInit.RemoveTable";
                    icon = "ValInitListRemove.png";
                    break;
                case Enum_MUICommand.CmIniRemoveRow:
                    path = "Command.ValInit.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.CmIniLoadPlc:
                    path = "Command.ValInit.LoadPlc";
                    icon = "LoadMemory.png";
                    break;
                case Enum_MUICommand.CmIniWizard:
                    path = "Command.ValInit.Wizard";
                    icon = "ValInitWizard.png";
                    break;
                case Enum_MUICommand.CmIniSearch:
                    path = "Command.ValInit.Search";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.CmMonAddTable:
                    path = "Command.ValMoni.AddTable";
                    icon = "ValMoniListAdd.png";
                    break;
                case Enum_MUICommand.CmMonAddRow:
                    path = "Command.ValMoni.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmMonMultiAdd:
                    path = "Command.ValMoni.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.CmMonQuickAdd:
                    path = "Command.ValMoni.QuickAdd";
                    break;
                case Enum_MUICommand.CmMonWizard:
                    path = "Command.ValMoni.Wizard";
                    icon = "ValMoniWizard.png";
                    break;
                case Enum_MUICommand.CmMonRemoveTable:
                    path = "Command.ValMoni.RemoveTable";
                    icon = "ValMoniListRemove.png";
                    break;
                case Enum_MUICommand.CmMonRemoveRow:
                    path = "Command.ValMoni.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.CmMonSearch:
                    path = "Command.ValMoni.Search";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.CmMonClearTable:
                    path = "Command.ValMoni.ClearTable";
                    break;
                case Enum_MUICommand.CmMonRemoveAllTables:
                    path = "Command.ValMoni.RemoveAllTables";
                    break;
                case Enum_MUICommand.CmMonSetValue:
                    path = "Command.ValMoni.SetValue";
                    break;
                case Enum_MUICommand.CmMonSetAllValues:
                    path = "Command.ValMoni.SetAllValues";
                    break;
                case Enum_MUICommand.CmMonLockOn:
                    path = "Command.ValMoni.LockOn";
                    break;
                case Enum_MUICommand.CmMonLockOff:
                    path = "Command.ValMoni.LockOff";
                    break;
                case Enum_MUICommand.CmMonUnlock:
                    path = "Command.ValMoni.Unlock";
                    break;
                case Enum_MUICommand.CmMonUnlockAll:
                    path = "Command.ValMoni.UnlockAll";
                    break;
                // This group borrows the monitor-table icons ValMoniListAdd.png,
                // ValMoniListRemove.png and ValMoniWizard.png.
                case Enum_MUICommand.CmListAddTableCommand:
                    path = "Command.ListCommnad.AddTable";
                    icon = "ValMoniListAdd.png";
                    break;
                case Enum_MUICommand.CmListAddRowCommand:
                    path = "Command.ListCommnad.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmListMultiAddRow:
                    path = "Command.ListCommnad.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.CmListRemoveTableCommand:
                    path = "Command.ListCommnad.RemoveTable";
                    icon = "ValMoniListRemove.png";
                    break;
                case Enum_MUICommand.CmListRemoveRowCommand:
                    path = "Command.ListCommnad.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.CmListCreateVarsWizard:
                    path = "Command.ListCommnad.Wizard";
                    icon = "ValMoniWizard.png";
                    break;
                case Enum_MUICommand.CmListSearch:
                    path = "Command.ListCommnad.Search";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.CmLadArgTableAdd:
                    path = "Command.Lad.Arg.Add";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmLadArgTableRemove:
                    path = "Command.Lad.Arg.Remove";
                    icon = "RemoveRow.png";
                    break;
                // Cut, copy, paste and delete take A to D, and the UnitOperation header takes E.
                case Enum_MUICommand.CmLadUnitCut:
                    path = "Command.Lad.UnitCut";
                    icon = "Cut.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.CmLadUnitCopy:
                    path = "Command.Lad.UnitCopy";
                    icon = "Copy.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.CmLadUnitPaste:
                    path = "Command.Lad.UnitPaste";
                    icon = "Paste.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.CmLadUnitDelete:
                    path = "Command.Lad.UnitDelete";
                    icon = "Delete.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.CmLadUnitOp:
                    path = "Command.Lad.UnitOperation";
                    menukey = "E";
                    break;
                // The four Line commands use Control with an arrow and the four Push commands use
                // Control|Shift with the same arrow, so Shift alone separates each pair. Letters A
                // to H run through these eight in order.
                case Enum_MUICommand.CmLadUnitOperationLineUp:
                    path = "Command.Lad.UnitOperation.LineUp";
                    icon = "Lad/LineUp.png";
                    key = Key.Up;
                    mkey = ModifierKeys.Control;
                    menukey = "A";
                    break;
                case Enum_MUICommand.CmLadUnitOperationLineDown:
                    path = "Command.Lad.UnitOperation.LineDown";
                    icon = "Lad/LineDown.png";
                    key = Key.Down;
                    mkey = ModifierKeys.Control;
                    menukey = "B";
                    break;
                case Enum_MUICommand.CmLadUnitOperationLineLeft:
                    path = "Command.Lad.UnitOperation.LineLeft";
                    icon = "Lad/LineLeft.png";
                    key = Key.Left;
                    mkey = ModifierKeys.Control;
                    menukey = "C";
                    break;
                case Enum_MUICommand.CmLadUnitOperationLineRight:
                    path = "Command.Lad.UnitOperation.LineRight";
                    icon = "Lad/LineRight.png";
                    key = Key.Right;
                    mkey = ModifierKeys.Control;
                    menukey = "D";
                    break;
                // The Push commands read their text from the MoveUp, MoveDown, MoveLeft and
                // MoveRight keys.
                case Enum_MUICommand.CmLadUnitOperationPushUp:
                    path = "Command.Lad.UnitOperation.MoveUp";
                    icon = "Lad/PushUp.png";
                    key = Key.Up;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "E";
                    break;
                case Enum_MUICommand.CmLadUnitOperationPushDown:
                    path = "Command.Lad.UnitOperation.MoveDown";
                    icon = "Lad/PushDown.png";
                    key = Key.Down;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "F";
                    break;
                case Enum_MUICommand.CmLadUnitOperationPushLeft:
                    path = "Command.Lad.UnitOperation.MoveLeft";
                    icon = "Lad/PushLeft.png";
                    key = Key.Left;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "G";
                    break;
                case Enum_MUICommand.CmLadUnitOperationPushRight:
                    path = "Command.Lad.UnitOperation.MoveRight";
                    icon = "Lad/PushRight.png";
                    key = Key.Right;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "H";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertRow:
                    path = "Command.Lad.RowInsert";
                    icon = "AddRow.png";
                    menukey = "F";
                    break;
                // The five-row inserts have no letter, and every variant shares AddRow.png. The
                // five-network inserts below follow the same pattern with AddNetwork.png.
                case Enum_MUICommand.CmLadUnitOperationInsertRow5:
                    path = "Command.Lad.RowInsert5";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertRow5Before:
                    path = "Command.Lad.RowInsert5.Before";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertRow5After:
                    path = "Command.Lad.RowInsert5.After";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertRow5End:
                    path = "Command.Lad.RowInsert5.End";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationDeleteRow:
                    path = "Command.Lad.RowDelete";
                    icon = "RemoveRow.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertCol:
                    path = "Command.Lad.ColInsert";
                    icon = "AddColumn.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.CmLadUnitOperationDeleteCol:
                    path = "Command.Lad.ColDelete";
                    icon = "RemoveColumn.png";
                    menukey = "I";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertNet:
                    path = "Command.Lad.NetInsert";
                    icon = "AddNetwork.png";
                    menukey = "J";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertNet5:
                    path = "Command.Lad.NetInsert5";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertNet5Before:
                    path = "Command.Lad.NetInsert5.Before";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertNet5After:
                    path = "Command.Lad.NetInsert5.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationInsertNet5End:
                    path = "Command.Lad.NetInsert5.End";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationDeleteNet:
                    path = "Command.Lad.NetDelete";
                    icon = "RemoveNetwork.png";
                    menukey = "K";
                    break;

                case Enum_MUICommand.CmLadUnitOperationCutNet:
                    path = "Command.Lad.NetCut";
                    icon = "Cut.png";
                    menukey = "L";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCopyNet:
                    path = "Command.Lad.NetCopy";
                    icon = "Copy.png";
                    menukey = "M";
                    break;
                case Enum_MUICommand.CmLadUnitOperationMergeNet:
                    path = "Command.Lad.NetMerge";
                    icon = "Lad/MergeNetwork.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.CmLadUnitOperationSplitNet:
                    path = "Command.Lad.NetSplit";
                    icon = "Lad/SplitNetwork.png";
                    menukey = "O";
                    break;
                // The comment and expand/collapse header commands carry no icon, so callers get an
                // empty icon name.
                case Enum_MUICommand.CmLadUnitOperationCommentLine:
                    path = "Command.Lad.LineComment";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCommentLineBefore:
                    path = "Command.Lad.LineComment.Before";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCommentLineAfter:
                    path = "Command.Lad.LineComment.After";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCommentLineEnd:
                    path = "Command.Lad.LineComment.End";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCommentUnit:
                    path = "Command.Lad.UnitComment";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCommentUnitBefore:
                    path = "Command.Lad.UnitComment.Before";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCommentUnitAfter:
                    path = "Command.Lad.UnitComment.After";
                    break;
                case Enum_MUICommand.CmLadUnitOperationExpandCollapse:
                    path = "Command.Lad.ExpandCollapse";
                    break;
                case Enum_MUICommand.CmLadUnitOperationExpand:
                    path = "Command.Lad.ExpandCollapse.Expand";
                    icon = "Lad/Expand.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCollapse:
                    path = "Command.Lad.ExpandCollapse.Collapse";
                    icon = "Lad/Collapse.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationExpandAll:
                    path = "Command.Lad.ExpandCollapse.ExpandAll";
                    icon = "Lad/ExpandAll.png";
                    break;
                case Enum_MUICommand.CmLadUnitOperationCollapseAll:
                    path = "Command.Lad.ExpandCollapse.CollapseAll";
                    icon = "Lad/CollapseAll.png";
                    break;
                // These standalone commands supply only a key. The icon, shortcut and letter stay
                // at their reset values.
                case Enum_MUICommand.LadNetDisable:
                    path = "Command.Lad.NetDisable";
                    break;
                case Enum_MUICommand.CodeStatics:
                    path = "Command.CodeStatics";
                    break;
                case Enum_MUICommand.InitAuxiliaries:
                    path = "Command.InitializeAuxiliaries";
                    break;
                case Enum_MUICommand.RecoveryThumb2:
                    path = "Command.RecoveryThumb2";
                    break;
                case Enum_MUICommand.DocumentImageRedraw:
                    path = "Command.DocumentImageRedraw";
                    break;
                case Enum_MUICommand.DisasmBinaryCode:
                    path = "Command.DisasmFullBinaryCode";
                    break;
                case Enum_MUICommand.TrainerSetGenerate:
                    path = "Command.TrainerSetGenerate";
                    break;
                case Enum_MUICommand.OpenAIConfig:
                    path = "Command.OpenAIConfig";
                    break;
                case Enum_MUICommand.AIGenerateCProgram:
                    path = "Command.AI.GenerateCProgram";
                    break;
                // The navigation commands carry only text, and no shortcut data is supplied here.
                case Enum_MUICommand.CmLadNavigationColumnHome:
                    path = "Command.Lad.ColumnHome";
                    break;
                case Enum_MUICommand.CmLadNavigationColumnEnd:
                    path = "Command.Lad.ColumnEnd";
                    break;
                case Enum_MUICommand.CmLadNavigationRowHome:
                    path = "Command.Lad.RowHome";
                    break;
                case Enum_MUICommand.CmLadNavigationRowEnd:
                    path = "Command.Lad.RowEnd";
                    break;
                case Enum_MUICommand.CmLadNavigationPageUp:
                    path = "Command.Lad.PageUp";
                    break;
                case Enum_MUICommand.CmLadNavigationPageDown:
                    path = "Command.Lad.PageDown";
                    break;
                case Enum_MUICommand.CmLadNavigationPrevious:
                    path = "Command.Lad.ProgramPrevious";
                    break;
                case Enum_MUICommand.CmLadNavigationNext:
                    path = "Command.Lad.ProgramNext";
                    break;
                // The SFC icons sit in the "Sfc/" subfolder. The HLine and Opt cases read the
                // HLine1 and HLine2 keys, which match their icon file names.
                case Enum_MUICommand.CmSfcInsertStep:
                    path = "Command.Sfc.Insert.Step";
                    icon = "Sfc/Step.png";
                    break;
                case Enum_MUICommand.CmSfcInsertTran:
                    path = "Command.Sfc.Insert.Tran";
                    icon = "Sfc/Tran.png";
                    break;
                case Enum_MUICommand.CmSfcInsertJump:
                    path = "Command.Sfc.Insert.Jump";
                    icon = "Sfc/Jump.png";
                    break;
                case Enum_MUICommand.CmSfcInsertVLine:
                    path = "Command.Sfc.Insert.VLine";
                    icon = "Sfc/VLine.png";
                    break;
                case Enum_MUICommand.CmSfcInsertHLine:
                    path = "Command.Sfc.Insert.HLine1";
                    icon = "Sfc/HLine1.png";
                    break;
                case Enum_MUICommand.CmSfcInsertOpt:
                    path = "Command.Sfc.Insert.HLine2";
                    icon = "Sfc/HLine2.png";
                    break;
                case Enum_MUICommand.CmCmnRename:
                    path = "Command.CtxMenu.Rename";
                    break;
                case Enum_MUICommand.CmCmnDelete:
                    path = "Command.CtxMenu.Delete";
                    icon = "Delete.png";
                    break;
                case Enum_MUICommand.CmCmnProperties:
                    path = "Command.CtxMenu.Properties";
                    break;
                case Enum_MUICommand.CmCmnAdd:
                    path = "Command.CtxMenu.Add";
                    break;
                case Enum_MUICommand.CmCmnAddItem:
                    path = "Command.CtxMenu.AddItem";
                    break;
                case Enum_MUICommand.CmCmnAddFolder:
                    path = "Command.CtxMenu.AddFolder";
                    break;
                case Enum_MUICommand.CmCmnShowAll:
                    path = "Command.CtxMenu.ShowAllItems";
                    break;
                case Enum_MUICommand.CmSbLineUp:
                    path = "Command.ScrollBar.LineUp";
                    break;
                case Enum_MUICommand.CmSbLineDown:
                    path = "Command.ScrollBar.LineDown";
                    break;
                case Enum_MUICommand.CmSbLineLeft:
                    path = "Command.ScrollBar.LineLeft";
                    break;
                case Enum_MUICommand.CmSbLineRight:
                    path = "Command.ScrollBar.LineRight";
                    break;
                case Enum_MUICommand.CmSbPageUp:
                    path = "Command.ScrollBar.PageUp";
                    break;
                case Enum_MUICommand.CmSbPageDown:
                    path = "Command.ScrollBar.PageDown";
                    break;
                case Enum_MUICommand.CmSbPageLeft:
                    path = "Command.ScrollBar.PageLeft";
                    break;
                case Enum_MUICommand.CmSbPageRight:
                    path = "Command.ScrollBar.PageRight";
                    break;
                case Enum_MUICommand.CmSbLeftEnd:
                    path = "Command.ScrollBar.LeftEnd";
                    break;
                case Enum_MUICommand.CmSbRightEnd:
                    path = "Command.ScrollBar.RightEnd";
                    break;
                case Enum_MUICommand.CmSbTop:
                    path = "Command.ScrollBar.Top";
                    break;
                case Enum_MUICommand.CmSbBottom:
                    path = "Command.ScrollBar.Bottom";
                    break;
                case Enum_MUICommand.CmSbHere:
                    path = "Command.ScrollBar.Here";
                    break;
                case Enum_MUICommand.CmDockFloat:
                    path = "Command.Dock.Float";
                    break;
                case Enum_MUICommand.CmDockHide:
                    path = "Command.Dock.Hide";
                    break;
                case Enum_MUICommand.CmDockPin:
                    path = "Command.Dock.Pinned";
                    break;
                case Enum_MUICommand.CmDockAutoHide:
                    path = "Command.Dock.AutoHide";
                    break;
                case Enum_MUICommand.CmTabFloat:
                    path = "Command.MainTab.Float";
                    break;
                case Enum_MUICommand.CmTabPin:
                    path = "Command.MainTab.Pinned";
                    break;
                case Enum_MUICommand.CmTabMoveTileH:
                    path = "Command.MainTab.MoveHorizontal";
                    break;
                case Enum_MUICommand.CmTabMoveTileV:
                    path = "Command.MainTab.MoveVertical";
                    break;
                case Enum_MUICommand.CmCmnStbFixingError:
                    path = "Command.STB.StFixingError";
                    break;
                case Enum_MUICommand.CmCmnStbShowInEditor:
                    path = "Command.STB.ShowInTab";
                    break;
                // The Modbus row commands reuse the generic row icons and separate up, down, top
                // and bottom icons.
                case Enum_MUICommand.CmModbusCreateMapping:
                    path = "Command.Modbus.Create";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmModbusInser:
                    path = "Command.Modbus.Insert";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.CmModbusRemove:
                    path = "Command.Modbus.Remove";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.CmModbusMoveUp:
                    path = "Command.Modbus.Up";
                    icon = "Up.png";
                    break;
                case Enum_MUICommand.CmModbusMoveDown:
                    path = "Command.Modbus.Down";
                    icon = "Down.png";
                    break;
                case Enum_MUICommand.CmModbusMoveFirst:
                    path = "Command.Modbus.First";
                    icon = "Topside.png";
                    break;
                case Enum_MUICommand.CmModbusMoveLast:
                    path = "Command.Modbus.Last";
                    icon = "Bottomside.png";
                    break;
                case Enum_MUICommand.CmFbInsertAnd:
                    path = "Command.Fbd.Insert.And";
                    icon = "And.png";
                    break;
                case Enum_MUICommand.CmFbInsertOR:
                    path = "Command.Fbd.Insert.Or";
                    icon = "FBDOr.png";
                    break;
                // NOT, Imme, SetBit and ResetBit read Argument.Convert keys, and the last three
                // share FBDRectMep.png. SetBit reads the rising-edge key and ResetBit the
                // falling-edge key.
                case Enum_MUICommand.CmFbInsertNOT:
                    path = "Command.Fbd.Argument.ConvertNot";
                    icon = "FBDRectNot.png";
                    break;
                case Enum_MUICommand.CmFbInsertImme:
                    path = "Command.Fbd.Argument.ConvertImme";
                    icon = "FBDRectMep.png";
                    break;
                case Enum_MUICommand.CmFbInsertSetBit:
                    path = "Command.Fbd.Argument.ConvertRisingEdge";
                    icon = "FBDRectMep.png";
                    break;
                case Enum_MUICommand.CmFbInsertResetBit:
                    path = "Command.Fbd.Argument.ConvertFallingEdge";
                    icon = "FBDRectMep.png";
                    break;
                // Before, After and End share FBDRectAdd.png, so only the key separates them.
                case Enum_MUICommand.CmFbInsertBefore:
                    path = "Command.Fbd.Argument.InsertBefore";
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.CmFbInsertAfter:
                    path = "Command.Fbd.Argument.InsertAfter";
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.CmFbInsertEnd:
                    path = "Command.Fbd.Argument.InsertEnd";
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.CmFbRemove:
                    path = "Command.Fbd.Argument.Remove";
                    icon = "FBDRectRemove.png";
                    break;
                case Enum_MUICommand.CmSymbCreate:
                    path = "Command.Symbol.Create";
                    break;
                case Enum_MUICommand.CmSymbModify:
                    path = "Command.Symbol.Modify";
                    break;
                case Enum_MUICommand.CmSymbSelect:
                    path = "Command.Symbol.Select";
                    break;
                case Enum_MUICommand.CmSymbChangeVal:
                    path = "Command.Symbol.ChangeValue";
                    break;
                case Enum_MUICommand.CmSymbOn:
                    path = "Command.Symbol.SwitchOn";
                    break;
                case Enum_MUICommand.CmSymbOff:
                    path = "Command.Symbol.SwitchOff";
                    break;
                case Enum_MUICommand.CmSymbUnforceOne:
                    path = "Command.Symbol.Unforce";
                    break;
                case Enum_MUICommand.CmSymbUnforceAll:
                    path = "Command.Symbol.UnforceAll";
                    break;
                case Enum_MUICommand.CmDgMoveUp:
                    path = "Command.DataGrid.MoveUp";
                    break;
                case Enum_MUICommand.CmDgMoveDown:
                    path = "Command.DataGrid.MoveDown";
                    break;
                case Enum_MUICommand.CmDgMoveTop:
                    path = "Command.DataGrid.MoveTop";
                    break;
                case Enum_MUICommand.CmDgMoveBottom:
                    path = "Command.DataGrid.MoveBottom";
                    break;
                case Enum_MUICommand.CmDgInsert:
                    path = "Command.DataGrid.Insert";
                    break;
                case Enum_MUICommand.CmDgRemove:
                    path = "Command.DataGrid.Remove";
                    break;
                case Enum_MUICommand.CmDgCreate:
                    path = "Command.DataGrid.Create";
                    break;
                case Enum_MUICommand.MonAllUnlock:
                    path = "Command.Monitor.Unlock";
                    break;
                case Enum_MUICommand.MonUnlockAll:
                    path = "Command.Monitor.UnlockAll";
                    break;
                case Enum_MUICommand.MonAssignment:
                    path = "Command.Monitor.SetValue";
                    break;
                case Enum_MUICommand.MonAssignmentAll:
                    path = "Command.Monitor.SetValueAll";
                    break;
                // These eleven instruction commands are among those that RegistHotKeyPrint
                // registers, and they take their icons from the "Lad/" subfolder.
                case Enum_MUICommand.CmLadFbdLD:
                    path = "Command.Lad.LD";
                    icon = "Lad/F2.png";
                    break;
                case Enum_MUICommand.CmLadFbdLDI:
                    path = "Command.Lad.LDI";
                    icon = "Lad/F3.png";
                    break;
                case Enum_MUICommand.CmLadFbdLDIM:
                    path = "Command.Lad.LDIM";
                    icon = "Lad/SF2.png";
                    break;
                case Enum_MUICommand.CmLadFbdLDIIM:
                    path = "Command.Lad.LDIIM";
                    icon = "Lad/SF3.png";
                    break;
                case Enum_MUICommand.CmLadFbdLDP:
                    path = "Command.Lad.LDP";
                    icon = "Lad/F5.png";
                    break;
                case Enum_MUICommand.CmLadFbdLDF:
                    path = "Command.Lad.LDF";
                    icon = "Lad/F6.png";
                    break;
                case Enum_MUICommand.CmLadFbdMEP:
                    path = "Command.Lad.MEP";
                    icon = "Lad/SF5.png";
                    break;
                case Enum_MUICommand.CmLadFbdMEF:
                    path = "Command.Lad.MEF";
                    icon = "Lad/SF6.png";
                    break;
                case Enum_MUICommand.CmLadFbdINV:
                    path = "Command.Lad.INV";
                    icon = "Lad/F7.png";
                    break;
                case Enum_MUICommand.CmLadFbdOUT:
                    path = "Command.Lad.OUT";
                    icon = "Lad/F8.png";
                    break;
                case Enum_MUICommand.CmLadFbdOUTIM:
                    path = "Command.Lad.OUTIM";
                    icon = "Lad/SF8.png";
                    break;
                // The help browser commands reuse Previous.png, Next.png, Home.png and Print.png
                // from other commands.
                case Enum_MUICommand.WebBack:
                    path = "Command.HelpWeb.Back";
                    icon = "Previous.png";
                    break;
                case Enum_MUICommand.WebForward:
                    path = "Command.HelpWeb.Next";
                    icon = "Next.png";
                    break;
                case Enum_MUICommand.WebHome:
                    path = "Command.HelpWeb.Home";
                    icon = "Home.png";
                    break;
                case Enum_MUICommand.WebPrint:
                    path = "Command.HelpWeb.Print";
                    icon = "Print.png";
                    break;
                case Enum_MUICommand.TopLineAutoHide:
                    path = "Command.Topline.AutoHide";
                    break;
                case Enum_MUICommand.TopLineShowContextMenu:
                    path = "Command.Topline.ShowContextMenu";
                    // The "../" prefix steps out of the default icon folder into a sibling folder.
                    // The same form is used by every icon name that starts with "../".
                    icon = "../Toplines/Setting.png";
                    break;
                case Enum_MUICommand.TopLineUpside:
                    path = "Command.Topline.Upside";
                    break;
                case Enum_MUICommand.TopLineDownside:
                    path = "Command.Topline.Downside";
                    break;
                case Enum_MUICommand.TopLineSetting:
                    path = "Command.Topline.Setting";
                    break;
                case Enum_MUICommand.CompareMenu:
                    path = "Command.Compare";
                    break;
                // The Compare commands reuse the Open, Upload, Find, Previous, Next, Home and
                // Close icons.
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
                case Enum_MUICommand.CompareLookingPrevious:
                    path = "Command.Compare.Looking.Previous";
                    icon = "Previous.png";
                    break;
                case Enum_MUICommand.CompareLookingNext:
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
                // Network and NetworkAfter share AddNetwork.png, and EnterBlock and EmptyBlock
                // share CalcBlock.png.
                case Enum_MUICommand.CodeSysV3Network:
                    path = "Command.CodeSysV3.Insert.Network";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CodeSysV3NetworkAfter:
                    path = "Command.CodeSysV3.Insert.Network.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CodeSysV3Comment:
                    path = "Command.CodeSysV3.Insert.Label";
                    break;
                case Enum_MUICommand.CodeSysV3NetworkSwitchCommentState:
                    path = "Command.CodeSysV3.SwitchSegmentCommentStatus";
                    break;
                case Enum_MUICommand.CodeSysV3EnterBlock:
                    path = "Command.CodeSysV3.Insert.CalculateBlock";
                    icon = "../Tree/CalcBlock.png";
                    break;
                case Enum_MUICommand.CodeSysV3EmptyBlock:
                    path = "Command.CodeSysV3.Insert.EmptyCalculateBlock";
                    icon = "../Tree/CalcBlock.png";
                    break;
                case Enum_MUICommand.CodeSysV3FunctionBlock:
                    path = "Command.CodeSysV3.Insert.FunctionBlockWithEN";
                    icon = "../Tree/EnBlock.png";
                    break;
                case Enum_MUICommand.CodeSysV3FunctionBox:
                    path = "Command.CodeSysV3.Insert.ExecuteBox";
                    icon = "../Tree/ExecuteBox.png";
                    break;
                case Enum_MUICommand.CodeSysV3Coil:
                    path = "Command.CodeSysV3.Insert.Coil";
                    icon = "../Codesys/Coil.png";
                    break;
                case Enum_MUICommand.CodeSysV3Set:
                    path = "Command.CodeSysV3.Insert.Set";
                    icon = "../Codesys/Set.png";
                    break;
                case Enum_MUICommand.CodeSysV3Reset:
                    path = "Command.CodeSysV3.Insert.Reset";
                    icon = "../Codesys/Reset.png";
                    break;
                case Enum_MUICommand.CodeSysV3Jump:
                    path = "Command.CodeSysV3.Insert.Jump";
                    icon = "../Tree/Jump.png";
                    break;
                case Enum_MUICommand.CodeSysV3Return:
                    path = "Command.CodeSysV3.Insert.Return";
                    icon = "../Tree/Return.png";
                    break;
                case Enum_MUICommand.CodeSysV3Nc:
                    path = "Command.CodeSysV3.Insert.Contact";
                    icon = "../Codesys/Contact.png";
                    break;
                case Enum_MUICommand.CodeSysV3Nci:
                    path = "Command.CodeSysV3.Insert.ReverseContact";
                    icon = "../Codesys/ContactReverse.png";
                    break;
                case Enum_MUICommand.CodeSysV3NcRight:
                    path = "Command.CodeSysV3.Insert.RightContact";
                    icon = "../Codesys/ContactRight.png";
                    break;
                case Enum_MUICommand.CodeSysV3Nco:
                    path = "Command.CodeSysV3.Insert.ParallalContact";
                    icon = "../Codesys/ContactParallel.png";
                    break;
                case Enum_MUICommand.CodeSysV3Ncoi:
                    path = "Command.CodeSysV3.Insert.ReverseParallalContact";
                    icon = "../Codesys/ContactParallelReverse.png";
                    break;
                case Enum_MUICommand.CodeSysV3Ncos:
                    path = "Command.CodeSysV3.Insert.UpwardParallalContact";
                    icon = "../Codesys/ContactParallelTop.png";
                    break;
                case Enum_MUICommand.CodeSysV3TurnTo:
                    path = "Command.CodeSysV3.TurnTo";
                    break;
                case Enum_MUICommand.CodeSysV3Reversei:
                    path = "Command.CodeSysV3.Change.Reverse";
                    icon = "../Codesys/Reverse.png";
                    break;
                case Enum_MUICommand.CodeSysV3Edge:
                    path = "Command.CodeSysV3.Change.EdgeDetect";
                    icon = "../Codesys/Edge.png";
                    break;
                case Enum_MUICommand.CodeSysV3SetReset:
                    path = "Command.CodeSysV3.Change.SetAndReset";
                    icon = "../Codesys/SetReset.png";
                    break;
                case Enum_MUICommand.CodeSysV3Input:
                    path = "Command.CodeSysV3.Insert.Input";
                    icon = "../Tree/Input.png";
                    break;
                case Enum_MUICommand.CodeSysV3Output:
                    path = "Command.CodeSysV3.Insert.Output";
                    icon = "../Tree/Output.png";
                    break;
                case Enum_MUICommand.CodeSysV3Euo:
                    path = "Command.CodeSysV3.Insert.Branch";
                    icon = "../Tree/Branch.png";
                    break;
                case Enum_MUICommand.CodeSysV3Assignment:
                    path = "Command.CodeSysV3.Insert.Assignment";
                    icon = "../Tree/Var.png";
                    break;
                // The Create, SFC, CFC toolbox and monitor-table commands below supply only a key.
                case Enum_MUICommand.CodeSysV3Create:
                    path = "Command.CodeSysV3.Create";
                    break;
                case Enum_MUICommand.CodeSysV3CreatePOU:
                    path = "Command.CodeSysV3.Create.POU";
                    break;
                case Enum_MUICommand.CodeSysV3CreateAction:
                    path = "Command.CodeSysV3.Create.Action";
                    break;
                case Enum_MUICommand.CodeSysV3CreateMethod:
                    path = "Command.CodeSysV3.Create.Method";
                    break;
                case Enum_MUICommand.CodeSysV3CreateProperty:
                    path = "Command.CodeSysV3.Create.Property";
                    break;
                case Enum_MUICommand.CodeSysV3CreateTransform:
                    path = "Command.CodeSysV3.Create.Transform";
                    break;
                case Enum_MUICommand.CodeSysV3CreateFolder:
                    path = "Command.CodeSysV3.Create.Folder";
                    break;
                case Enum_MUICommand.CodeSysV3CreateDataType:
                    path = "Command.CodeSysV3.Create.DataType";
                    break;
                case Enum_MUICommand.CodeSysV3CreateVisualization:
                    path = "Command.CodeSysV3.Create.Visualization";
                    break;
                case Enum_MUICommand.CodeSysV3Rename:
                    path = "Command.CodeSysV3.Rename";
                    break;
                case Enum_MUICommand.CodeSysV3SfcInitStep:
                    path = "Command.CodeSysV3.Sfc.InitStep";
                    break;
                case Enum_MUICommand.CodeSysV3SfcEntryAction:
                    path = "Command.CodeSysV3.Sfc.Insert.EntryAction";
                    break;
                case Enum_MUICommand.CodeSysV3SfcExitAction:
                    path = "Command.CodeSysV3.Sfc.Insert.ExitAction";
                    break;
                case Enum_MUICommand.CodeSysV3SfcInsertStep:
                    path = "Command.CodeSysV3.Sfc.Insert.StepTran";
                    break;
                case Enum_MUICommand.CodeSysV3SfcInsertStepAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.StepTran.After";
                    break;
                case Enum_MUICommand.CodeSysV3SfcParallel:
                    path = "Command.CodeSysV3.Sfc.Parallel";
                    break;
                case Enum_MUICommand.CodeSysV3SfcAlternative:
                    path = "Command.CodeSysV3.Sfc.Alternative";
                    break;
                case Enum_MUICommand.CodeSysV3SfcInsertBranch:
                    path = "Command.CodeSysV3.Sfc.Insert.Branch";
                    break;
                case Enum_MUICommand.CodeSysV3SfcInestBranchAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.Branch.After";
                    break;
                case Enum_MUICommand.CodeSysV3SfcInsertACtion:
                    path = "Command.CodeSysV3.Sfc.Insert.AssocienceAction";
                    break;
                case Enum_MUICommand.CodeSysV3SfcInsertActionAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.AssocienceAction.After";
                    break;
                case Enum_MUICommand.CodeSysV3SfcMacroInsert:
                    path = "Command.CodeSysV3.Sfc.Macro.Insert";
                    break;
                case Enum_MUICommand.CodeSysV3SfcMacroInsertAfter:
                    path = "Command.CodeSysV3.Sfc.Macro.Insert.After";
                    break;
                case Enum_MUICommand.CodeSysV3SfcMacroEnter:
                    path = "Command.CodeSysV3.Sfc.Macro.Enter";
                    break;
                case Enum_MUICommand.CodeSysV3SfcMacroLeave:
                    path = "Command.CodeSysV3.Sfc.Macro.Leave";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxMouse:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Mouse";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxControlPoint:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ControlPoint";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxInput:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Input";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxOutput:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Output";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxBlock:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Block";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxJump:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Jump";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxReturn:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Return";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxCombiner:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Combiner";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxSelector:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Selector";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxComment:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Comment";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxConnectLabel:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ConnectLabel";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxConnectLabelLibrary:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ConnectLabelLibrary";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxInputPin:
                    path = "Command.CodeSysV3.Cfc.ToolBox.InputPin";
                    break;
                case Enum_MUICommand.CodeSysV3CfcToolBoxOutputPin:
                    path = "Command.CodeSysV3.Cfc.ToolBox.OutputPin";
                    break;
                case Enum_MUICommand.CodeSysV3MonitorTableAddLookup:
                    path = "Command.CodeSysV3.MonitorTable.AddLookup";
                    break;
                case Enum_MUICommand.CodeSysV3MonitorTableWriteAllPrepareValue:
                    path = "Command.CodeSysV3.MonitorTable.WriteAllPrepareValue";
                    break;
                case Enum_MUICommand.CodeSysV3MonitorTableForceAllPrepareValue:
                    path = "Command.CodeSysV3.MonitorTable.ForceAllPrepareValue";
                    break;
                case Enum_MUICommand.CodeSysV3MonitorTableUnforce:
                    path = "Command.CodeSysV3.MonitorTable.UnforceAll";
                    break;
                case Enum_MUICommand.CodeSysV3MonitorTableShowMode:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode";
                    break;
                case Enum_MUICommand.CodeSysV3MonitorTableShowModeBinary:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Binary";
                    break;
                case Enum_MUICommand.CodeSysV3MonitorTableShowModeDecimal:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Demical";
                    break;
                case Enum_MUICommand.CodeSysV3MonitorTableShowModeHexadecimal:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Hexidemical";
                    break;
                // LibraryRemove reuses the generic Delete.png, while the other library commands
                // use icons from a sibling folder.
                case Enum_MUICommand.CodeSysV3LibraryAdd:
                    path = "Command.CodeSysV3.Library.Add";
                    icon = "../Codesys/CreateLibrary.png";
                    break;
                case Enum_MUICommand.CodeSysV3LibraryRemove:
                    path = "Command.CodeSysV3.Library.Remove";
                    icon = "Delete.png";
                    break;
                case Enum_MUICommand.CodeSysV3LibraryAttributes:
                    path = "Command.CodeSysV3.Library.Attributes";
                    icon = "../Codesys/Attributes.png";
                    break;
                case Enum_MUICommand.CodeSysV3LibraryInformation:
                    path = "Command.CodeSysV3.Library.Information";
                    icon = "../Codesys/Information.png";
                    break;
                case Enum_MUICommand.CodeSysV3LibraryPlaceFolder:
                    path = "Command.CodeSysV3.Library.PlaceFolder";
                    icon = "../Codesys/PlaceFolder.png";
                    break;
                case Enum_MUICommand.CodeSysV3LibraryResources:
                    path = "Command.CodeSysV3.Library.Resources";
                    icon = "../Tree/CoDeSysLibraryManager.png";
                    break;
                case Enum_MUICommand.CreateParamsFunction:
                    path = "Command.CtxMenu.CreateParamsFunc";
                    break;
                case Enum_MUICommand.GXW3PasteMore:
                    path = "Command.GXW3.PasteMore";
                    break;
                case Enum_MUICommand.GXW3GoToPreHUp:
                    path = "Command.GXW3.GotoPreviousParagraph";
                    break;
                case Enum_MUICommand.GXW3GoToNextHDown:
                    path = "Command.GXW3.GotoNextParagraph";
                    break;
                case Enum_MUICommand.GXW3GoToStep:
                    path = "Command.GXW3.GotoStep";
                    break;
                case Enum_MUICommand.GXW3PasteInsert:
                    path = "Command.GXW3.PasteInsert";
                    break;
                case Enum_MUICommand.GXW3Inverse:
                    path = "Command.GXW3.Inverse";
                    break;
                case Enum_MUICommand.GXW3PulseSetReset:
                    path = "Command.GXW3.PulseSetReset";
                    break;
                case Enum_MUICommand.GXW3ChangeValue:
                    path = "Command.GXW3.ChangeValue";
                    break;
                case Enum_MUICommand.GXW3LineComment:
                    path = "Command.GXW3.LineComment";
                    break;
                case Enum_MUICommand.GXW3AI_Generation:
                    path = "Command.GXW3.AI_Generation";
                    break;
                // The CAD top menus take F and E. MainCAD_Edit reads the bare Command.CAD key, and
                // MainCAD_Route shares Command.CAD.Route with CAD_Route, which differs only by
                // having an icon.
                case Enum_MUICommand.MainCAD_File:
                    path = "Command.CAD.File";
                    menukey = "F";
                    break;
                case Enum_MUICommand.MainCAD_Edit:
                    path = "Command.CAD";
                    menukey = "E";
                    break;
                case Enum_MUICommand.MainCAD_Route:
                    path = "Command.CAD.Route";
                    break;
                // This shares FileOp's key, so both show the same text.
                case Enum_MUICommand.FileOp2:
                    path = "Command.File.Operation";
                    break;
                case Enum_MUICommand.CmdCreate:
                    path = "Command.CAD.Create";
                    break;
                case Enum_MUICommand.CmdSortRoute:
                    path = "Command.CAD.Route.Sort";
                    break;
                case Enum_MUICommand.CmdSuperRoute:
                    path = "Command.CAD.Route.Superior";
                    break;
                case Enum_MUICommand.CmdLayers:
                    path = "Command.CAD.Layer";
                    break;
                // These five repeat the File commands exactly: key, icon, letter and, for
                // CmdSaveAs, the Control|Shift with S shortcut. Changing one set without the other
                // makes the two menus differ.
                case Enum_MUICommand.CmdNew:
                    path = "Command.File.New";
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.CmdOpen:
                    path = "Command.File.Open";
                    icon = "Open.png";
                    menukey = "O";
                    break;
                case Enum_MUICommand.CmdClose:
                    path = "Command.File.Close";
                    icon = "Close.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.CmdSave:
                    path = "Command.File.Save";
                    icon = "Save.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.CmdSaveAs:
                    path = "Command.File.SaveAs";
                    icon = "SaveAs.png";
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    key = Key.S;
                    break;
                // The CAD drawing icons all come from "../MC/" and end in "_En".
                case Enum_MUICommand.CAD_Line:
                    path = "Command.CAD.Create.Line";
                    icon = "../MC/Line_En.png";
                    break;
                case Enum_MUICommand.CAD_Parallel:
                    path = "Command.CAD.Create.Parallel";
                    icon = "../MC/Symmetry_Line_En.png";
                    break;
                case Enum_MUICommand.CAD_Polyline:
                    path = "Command.CAD.Create.SequenceLine";
                    icon = "../MC/PolyLine_En.png";
                    break;
                // Several parent entries reuse the icon of their first child: Polygon uses the
                // Center icon, Ellipse uses Center, Circle uses Center_Radius, and Arch uses
                // Three_Point.
                case Enum_MUICommand.CAD_Polygon:
                    path = "Command.CAD.Create.Polygon";
                    icon = "../MC/Polygon_Center_En.png";
                    break;
                case Enum_MUICommand.CAD_Polygon_Center:
                    path = "Command.CAD.Create.Polygon.Center";
                    icon = "../MC/Polygon_Center_En.png";
                    break;
                case Enum_MUICommand.CAD_Polygon_Edge:
                    path = "Command.CAD.Create.Polygon.Edge";
                    icon = "../MC/Polygon_Edge_En.png";
                    break;
                case Enum_MUICommand.CAD_Ellipse:
                    path = "Command.CAD.Create.Ellipse";
                    icon = "../MC/Ellipse_Center_En.png";
                    break;
                case Enum_MUICommand.CAD_Ellipse_Center:
                    path = "Command.CAD.Create.Ellipse.Center";
                    icon = "../MC/Ellipse_Center_En.png";
                    break;
                case Enum_MUICommand.CAD_Ellipse_Axis:
                    path = "Command.CAD.Create.Ellipse.Axis";
                    icon = "../MC/Ellipse_Axis_En.png";
                    break;
                case Enum_MUICommand.CAD_Ellipse_Arc:
                    path = "Command.CAD.Create.Ellipse.Arc";
                    icon = "../MC/EllipticalArc_En.png";
                    break;
                // Curve, Control and Fit share Spline_En.png, and Bezier and Formula share
                // Bezier_En.png.
                case Enum_MUICommand.CAD_Curve:
                    path = "Command.CAD.Create.Curve";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CAD_Curve_Control:
                    path = "Command.CAD.Create.Curve.Control";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CAD_Curve_Fit:
                    path = "Command.CAD.Create.Curve.Fit";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CAD_Curve_Bezier:
                    path = "Command.CAD.Create.Curve.Bezier";
                    icon = "../MC/Bezier_En.png";
                    break;
                case Enum_MUICommand.CAD_Curve_Formula:
                    path = "Command.CAD.Create.Curve.Formula";
                    icon = "../MC/Bezier_En.png";
                    break;
                case Enum_MUICommand.CAD_Circle:
                    path = "Command.CAD.Create.Circle";
                    icon = "../MC/Cicle_Center_Radius_En.png";
                    break;
                case Enum_MUICommand.CAD_Circle_Center_Radius:
                    path = "Command.CAD.Create.Circle.Radius";
                    icon = "../MC/Cicle_Center_Radius_En.png";
                    break;
                case Enum_MUICommand.CAD_Circle_Center_Diameter:
                    path = "Command.CAD.Create.Circle.Diameter";
                    icon = "../MC/Cicle_Center_Diameter_En.png";
                    break;
                case Enum_MUICommand.CAD_Circle_Two_Point:
                    path = "Command.CAD.Create.Circle.2Points";
                    icon = "../MC/Cicle_Two_Point_En.png";
                    break;
                case Enum_MUICommand.CAD_Circle_Three_Point:
                    path = "Command.CAD.Create.Circle.3Points";
                    icon = "../MC/Cicle_Three_Point_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch:
                    path = "Command.CAD.Create.Arch";
                    icon = "../MC/Arc_Three_Point_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Three_Point:
                    path = "Command.CAD.Create.Arch.3Points";
                    icon = "../MC/Arc_Three_Point_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Start_Center_End:
                    path = "Command.CAD.Create.Arch.SCE";
                    icon = "../MC/Arc_Start_Center_End_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Start_Center_Angle:
                    path = "Command.CAD.Create.Arch.SCA";
                    icon = "../MC/Arc_Start_Center_Angle_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Start_Center_Length:
                    path = "Command.CAD.Create.Arch.SCL";
                    icon = "../MC/Arc_Start_Center_Length_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Start_End_Angle:
                    path = "Command.CAD.Create.Arch.SEA";
                    icon = "../MC/Arc_Start_End_Angle_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Start_End_Dir:
                    path = "Command.CAD.Create.Arch.SED";
                    icon = "../MC/Arc_Start_End_Dir_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Start_End_Rad:
                    path = "Command.CAD.Create.Arch.SER";
                    icon = "../MC/Arc_Start_End_Radius_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Center_Start_End:
                    path = "Command.CAD.Create.Arch.CSE";
                    icon = "../MC/Arc_Center_Start_End_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Center_Start_Angle:
                    path = "Command.CAD.Create.Arch.CSA";
                    icon = "../MC/Arc_Center_Start_Angle_En.png";
                    break;
                case Enum_MUICommand.CAD_Arch_Center_Start_Length:
                    path = "Command.CAD.Create.Arch.CSL";
                    icon = "../MC/Arc_Center_Start_Length_En.png";
                    break;
                case Enum_MUICommand.CAD_Text:
                    path = "Command.CAD.Create.Text";
                    icon = "../MC/Text_En.png";
                    break;
                case Enum_MUICommand.CAD_Image:
                    path = "Command.CAD.Create.Image";
                    icon = "../MC/Image_En.png";
                    break;
                case Enum_MUICommand.CAD_Adj:
                    path = "Command.CAD.Adjust";
                    break;
                // All three move commands share Move_En.png.
                case Enum_MUICommand.CAD_Move:
                    path = "Command.CAD.Adjust.Move";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.CAD_Move_FastMove:
                    path = "Command.CAD.Adjust.Move.Quick";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.CAD_Move_FreeMove:
                    path = "Command.CAD.Adjust.Move.Point";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.CAD_Rotate:
                    path = "Command.CAD.Adjust.Rotate";
                    icon = "../MC/Rotate_En.png";
                    break;
                case Enum_MUICommand.CAD_Scale:
                    path = "Command.CAD.Adjust.Scale";
                    icon = "../MC/Scale_En.png";
                    break;
                case Enum_MUICommand.CAD_Mirror:
                    path = "Command.CAD.Adjust.Mirror";
                    icon = "../MC/Mirror_En.png";
                    break;
                // The array parent uses the same icon as its rectangular child.
                case Enum_MUICommand.CAD_Arry:
                    path = "Command.CAD.Adjust.Army";
                    icon = "../MC/Rect_Array_En.png";
                    break;
                case Enum_MUICommand.CAD_Arry_Rect:
                    path = "Command.CAD.Adjust.Army.Matrix";
                    icon = "../MC/Rect_Array_En.png";
                    break;
                case Enum_MUICommand.CAD_Arry_Path:
                    path = "Command.CAD.Adjust.Army.Route";
                    icon = "../MC/Path_Array_En.png";
                    break;
                case Enum_MUICommand.CAD_Arry_Circle:
                    path = "Command.CAD.Adjust.Army.Cycle";
                    icon = "../MC/Cicular_Array_En.png";
                    break;
                case Enum_MUICommand.CAD_Route:
                    path = "Command.CAD.Route";
                    icon = "../MC/Path_Mode_En.png";
                    break;
                case Enum_MUICommand.CAD_Route_Auto:
                    path = "Command.CAD.Route.Auto";
                    icon = "../MC/Path_AutoSort_En.png";
                    break;
                case Enum_MUICommand.CAD_Route_Select:
                    path = "Command.CAD.Route.Select";
                    icon = "../MC/Path_Select_Sort_En.png";
                    break;
                case Enum_MUICommand.CAD_Route_Handle:
                    path = "Command.CAD.Route.Handle";
                    icon = "../MC/Path_Manual_Sort_En.png";
                    break;
                case Enum_MUICommand.CAD_Route_Select_Sort:
                    path = "Command.CAD.Route.Select.Sort";
                    icon = "../MC/Path_Sort_En.png";
                    break;
                // Select_Combine and Normal_Combine share Path_Combine_En.png but read different
                // keys.
                case Enum_MUICommand.CAD_Route_Select_Combine:
                    path = "Command.CAD.Route.Select.Combine";
                    icon = "../MC/Path_Combine_En.png";
                    break;
                case Enum_MUICommand.CAD_Route_Normal_Clip:
                    path = "Command.CAD.Route.Handle.Clip";
                    icon = "../MC/Path_Flip_En.png";
                    break;
                case Enum_MUICommand.CAD_Route_Normal_Reset_Start:
                    path = "Command.CAD.Route.Handle.ResetStart";
                    icon = "../MC/Path_Restart_En.png";
                    break;
                case Enum_MUICommand.CAD_Route_Normal_Combine:
                    path = "Command.CAD.Route.Handle.Combine";
                    icon = "../MC/Path_Combine_En.png";
                    break;
                case Enum_MUICommand.CAD_Route_BuildGCode:
                    path = "Command.CAD.Route.BuildGCode";
                    icon = "../MC/GCodeFile_En.png";
                    break;
                // BuildCSV and BuildSSD use the plain Export.png, and HasDarkIcon lists both.
                case Enum_MUICommand.CAD_Route_BuildCSV:
                    path = "Command.CAD.Route.BuildCSV";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.CAD_Route_BuildSSD:
                    path = "Command.CAD.Route.BuildSSD";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.CAD_Quit:
                    path = "Command.CAD.Quit";
                    icon = "../MC/Escape.png";
                    break;
                case Enum_MUICommand.CAD_Layer_Manager:
                    path = "Command.CAD.Layer.Manager";
                    break;
                // PluginMenu and PluginTab share one key, and only the menu gets the letter P.
                case Enum_MUICommand.PluginMenu:
                    path = "Command.Plugin";
                    menukey = "P";
                    break;
                case Enum_MUICommand.PluginTab:
                    path = "Command.Plugin";
                    break;
                case Enum_MUICommand.UdvMenu:
                    path = "Command.UDV";
                    break;
                case Enum_MUICommand.UdvObject:
                    path = "Command.UDV.Object";
                    break;
                case Enum_MUICommand.UdvImageResources:
                    path = "Command.UDV.ImageResources";
                    break;
                case Enum_MUICommand.UdvLayout:
                    path = "Command.UDV.Layout";
                    break;
                case Enum_MUICommand.UdvLevel:
                    path = "Command.UDV.Level";
                    break;
                case Enum_MUICommand.UdvCombine:
                    path = "Command.UDV.Combine";
                    break;
                case Enum_MUICommand.UdvNew:
                    path = "Command.UDV.Create";
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.UdvClose:
                    path = "Command.UDV.Remove";
                    icon = "Close.png";
                    menukey = "R";
                    break;
                case Enum_MUICommand.UdvImport:
                    path = "Command.UDV.ImportAsPlugin";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                case Enum_MUICommand.UdvExecute:
                    path = "Command.UDV.ExecutePlugin";
                    break;
                case Enum_MUICommand.UdvItem:
                    path = "Command.UDV.ToolBoxItem";
                    break;
                case Enum_MUICommand.UdvSizeToLocal:
                    path = "Command.UDV.SizeToLocal";
                    break;
                case Enum_MUICommand.UdvSizeToScreen:
                    path = "Command.UDV.SizeToScreen";
                    break;
                case Enum_MUICommand.UdvInsert_Screen:
                    path = "Command.UDV.Insert.Screen";
                    break;
                case Enum_MUICommand.UdvInsert_Window:
                    path = "Command.UDV.Insert.Window";
                    break;
                case Enum_MUICommand.UdvInsert_History:
                    path = "Command.UDV.Insert.History";
                    break;
                case Enum_MUICommand.UdvInsert_Bit:
                    path = "Command.UDV.Insert.Alert.Bit";
                    break;
                case Enum_MUICommand.UdvInsert_Cmp:
                    path = "Command.UDV.Insert.Alert.Cmp";
                    break;
                case Enum_MUICommand.UdvInsert_Dis:
                    path = "Command.UDV.Insert.Alert.Dis";
                    break;
                // All three debug-start variants reuse Run.png, and ExitDebug uses Stop.png.
                case Enum_MUICommand.UdvDebug:
                    path = "Command.UDV.Debug";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.UdvExitDebug:
                    path = "Command.UDV.ExitDebug";
                    icon = "Stop.png";
                    break;
                case Enum_MUICommand.UdvDebugAndSimulate:
                    path = "Command.UDV.DebugAndSimulate";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.UdvDebugAndMonitor:
                    path = "Command.UDV.DebugAndMonitor";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.UdvPropertiers:
                    path = "Command.UDV.Properties";
                    break;
                case Enum_MUICommand.UdvMultiCopy:
                    path = "Command.UDV.MultiCopy";
                    break;
                case Enum_MUICommand.UdvAlignmentTop:
                    path = "Command.UDV.Layout.AlignmentTop";
                    break;
                case Enum_MUICommand.UdvAlignmentBottom:
                    path = "Command.UDV.Layout.AlignmentBottom";
                    break;
                case Enum_MUICommand.UdvAlignmentLeft:
                    path = "Command.UDV.Layout.AlignmentLeft";
                    break;
                case Enum_MUICommand.UdvAlignmentRight:
                    path = "Command.UDV.Layout.AlignmentRight";
                    break;
                case Enum_MUICommand.UdvAlignmentCenterH:
                    path = "Command.UDV.Layout.AlignmentCenterH";
                    break;
                case Enum_MUICommand.UdvAlignmentCenterV:
                    path = "Command.UDV.Layout.AlignmentCenterV";
                    break;
                case Enum_MUICommand.UdvUniformMarginH:
                    path = "Command.UDV.Layout.UniformMarginH";
                    break;
                case Enum_MUICommand.UdvUniformMarginV:
                    path = "Command.UDV.Layout.UniformMarginV";
                    break;
                case Enum_MUICommand.UdvUniformWidth:
                    path = "Command.UDV.Layout.UniformWidth";
                    break;
                case Enum_MUICommand.UdvUniformHeight:
                    path = "Command.UDV.Layout.UniformHeight";
                    break;
                case Enum_MUICommand.UdvUniformWidthAndHeight:
                    path = "Command.UDV.Layout.UniformWidthAndHeight";
                    break;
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
                case Enum_MUICommand.UdvCombineCombine:
                    path = "Command.UDV.Combine.Combine";
                    break;
                case Enum_MUICommand.UdvCombineCancelCombine:
                    path = "Command.UDV.Combine.CancelCombine";
                    break;
                case Enum_MUICommand.UdvNormal:
                    path = "Command.UDV.ScaleNormal";
                    break;
                case Enum_MUICommand.UdvGridWave:
                    path = "Command.UDV.ShowGridWave";
                    break;
                case Enum_MUICommand.UdvScreenSnap:
    	            path = "Command.UDV.ScreenSnap";
    	            break;
                // This reuses AppSetting.png from ConfigAppSetting.
                case Enum_MUICommand.UdvProjectProperties:
    	            path = "Command.UDV.ProjectProperties";
                    icon = "AppSetting.png";
                    break;
    	        case Enum_MUICommand.UdvRSRecoverMaterial:
    	            path = "Command.UDV.RouteSimulator.RecoverMaterial";
    	            break;
    	        case Enum_MUICommand.UdvRSImportMaterialExpectedShape2ImageControl:
    	            path = "Command.UDV.RouteSimulator.ImportMaterialExpectedShape";
    	            break;
                case Enum_MUICommand.UdvRSExportMotionData2File:
    	            path = "Command.UDV.RouteSimulator.ExportMotionData";
    	            break;
                // Temp keeps the reset values, an empty key and icon and a null shortcut, the same
                // as a value with no case.
                case Enum_MUICommand.Temp:
                    break;
                case Enum_MUICommand.MCCreatePlcAxis:
    	            path = "Command.MC.Create.PlcAxis";
    	            break;
                // These three keys sit outside the Command. prefix, so the resource entries must
                // use exactly these names.
                case Enum_MUICommand.MCEtherCatEnable:
                    path = "MC.EtherCat.Enable";
                    break;
                case Enum_MUICommand.MCEtherCatSlaveCreate:
                    path = "MC.EtherCat.Slave.Create";
                    break;
                case Enum_MUICommand.MCEtherCatSlaveRemoveAll:
                    path = "MC.EtherCat.Slave.RemoveAll";
                    break;
                // Both AI fix commands share the FixError key root and AIFixing.png.
                case Enum_MUICommand.AIFixingError:
                    path = "Command.AI.FixError";
                    icon = "AIFixing.png";
                    break;
                case Enum_MUICommand.AIFixingErrorThinking:
                    path = "Command.AI.FixError.DeepThinking";
                    icon = "AIFixing.png";
                    break;
                // An unlisted value falls through with the reset values and no exception is
                // thrown.
                default:
                    break;
            }
        }


        /// <summary>
        /// Reports true only for the values listed below; every other value returns false,
        /// including commands that do get an icon from GetInfo. The answer belongs to the command,
        /// not to the icon file: FileExport and ConfigExportCustom both use Export.png, but only
        /// FileExport returns true.
        /// </summary>
        public bool HasDarkIcon()
        {
            switch (e)
            {
                case Enum_MUICommand.FileImport:
                case Enum_MUICommand.FileExport:
                case Enum_MUICommand.FileImportProject:
                case Enum_MUICommand.FileImportProgram:
                case Enum_MUICommand.FileImportFuncBlock:
                case Enum_MUICommand.FileImportElement:
                case Enum_MUICommand.FileImportInit:
                case Enum_MUICommand.FileImportMonitor:
                case Enum_MUICommand.FileImportChart:
                case Enum_MUICommand.FileImportImages:
                case Enum_MUICommand.FileImportLibrary:
                case Enum_MUICommand.FileExportProgram:
                case Enum_MUICommand.FileExportFuncBlock:
                case Enum_MUICommand.FileExportElement:
                case Enum_MUICommand.FileExportInit:
                case Enum_MUICommand.FileExportMonitor:
                case Enum_MUICommand.FileExportChart:
                case Enum_MUICommand.FileExportHmi:

                // Only Cut, Undo and Redo are listed among the edit commands. Copy and Paste have
                // icons from GetInfo but report false.
                case Enum_MUICommand.EditCut:
                case Enum_MUICommand.EditUndo:
                case Enum_MUICommand.EditRedo:

                case Enum_MUICommand.EditInsertNetwork:
                case Enum_MUICommand.EditInsertNetworkBefore:
                case Enum_MUICommand.EditInsertNetworkAfter:
                case Enum_MUICommand.EditInsertNetworkEnd:
                case Enum_MUICommand.EditInsertBranch:
                case Enum_MUICommand.EditInsertHLine:
                case Enum_MUICommand.EditInsertVLine:

                case Enum_MUICommand.CmLadFbdLD:
                case Enum_MUICommand.CmLadFbdLDI:
                case Enum_MUICommand.CmLadFbdLDIM:
                case Enum_MUICommand.CmLadFbdLDIIM:
                case Enum_MUICommand.CmLadFbdLDP:
                case Enum_MUICommand.CmLadFbdLDF:
                case Enum_MUICommand.CmLadFbdMEP:
                case Enum_MUICommand.CmLadFbdMEF:
                case Enum_MUICommand.CmLadFbdINV:
                case Enum_MUICommand.CmLadFbdOUT:
                case Enum_MUICommand.CmLadFbdOUTIM:

                case Enum_MUICommand.EditRemoveNetwork:
                case Enum_MUICommand.EditRemoveVLine:

                case Enum_MUICommand.CmSfcInsertStep:
                case Enum_MUICommand.CmSfcInsertTran:
                case Enum_MUICommand.CmSfcInsertJump:
                case Enum_MUICommand.CmSfcInsertVLine:
                case Enum_MUICommand.CmSfcInsertHLine:
                case Enum_MUICommand.CmSfcInsertOpt:

                case Enum_MUICommand.CmLadUnitOperationLineUp:
                case Enum_MUICommand.CmLadUnitOperationLineDown:
                case Enum_MUICommand.CmLadUnitOperationLineLeft:
                case Enum_MUICommand.CmLadUnitOperationLineRight:
                case Enum_MUICommand.CmLadUnitOperationPushUp:
                case Enum_MUICommand.CmLadUnitOperationPushDown:
                case Enum_MUICommand.CmLadUnitOperationPushLeft:
                case Enum_MUICommand.CmLadUnitOperationPushRight:

                // Only CutNet is listed among the network clipboard commands. CopyNet reports
                // false.
                case Enum_MUICommand.CmLadUnitOperationCutNet:

                case Enum_MUICommand.CmLadUnitOperationMergeNet:
                case Enum_MUICommand.CmLadUnitOperationSplitNet:

                case Enum_MUICommand.ViewLabelShowAddress:
                case Enum_MUICommand.ViewLabelShowBoth:
                case Enum_MUICommand.ViewLabelList:

                // ToolFlash is listed but ToolDownFlash is not.
                case Enum_MUICommand.ToolFlash:
                case Enum_MUICommand.ToolMoniStart:
                case Enum_MUICommand.ToolMoniStop:

                case Enum_MUICommand.ToolResetFactory:
                case Enum_MUICommand.ToolGetVersion:
                case Enum_MUICommand.ToolGetHardFault:

                case Enum_MUICommand.SimulateStepStepEnter:
                case Enum_MUICommand.SimulateStepStepFace:
                case Enum_MUICommand.SimulateStepJumpOut:

                case Enum_MUICommand.ConfigLanguageEng:
                case Enum_MUICommand.ConfigLanguageCns:
                case Enum_MUICommand.ConfigLanguageRus:
                case Enum_MUICommand.ConfigLanguageTur:

                case Enum_MUICommand.ConfigCommSetting:
                case Enum_MUICommand.ConfigAppSetting:
                case Enum_MUICommand.ConfigPlcSetting:

                case Enum_MUICommand.WebBack:
                case Enum_MUICommand.WebForward:

                case Enum_MUICommand.CmFbInsertAnd:
                case Enum_MUICommand.CmFbInsertOR:
                case Enum_MUICommand.CmFbInsertBefore:
                case Enum_MUICommand.CmFbInsertAfter:
                case Enum_MUICommand.CmFbInsertEnd:


                case Enum_MUICommand.TopLineShowContextMenu:
                case Enum_MUICommand.CodeSysV3Network:
                case Enum_MUICommand.CodeSysV3EnterBlock:
                case Enum_MUICommand.CodeSysV3FunctionBlock:
                case Enum_MUICommand.CodeSysV3FunctionBox:
                case Enum_MUICommand.CodeSysV3Coil:
                case Enum_MUICommand.CodeSysV3Set:
                case Enum_MUICommand.CodeSysV3Reset:
                case Enum_MUICommand.CodeSysV3Jump:
                case Enum_MUICommand.CodeSysV3Return:
                case Enum_MUICommand.CodeSysV3Nc:
                case Enum_MUICommand.CodeSysV3Nci:
                case Enum_MUICommand.CodeSysV3Nco:
                case Enum_MUICommand.CodeSysV3Ncoi:
                case Enum_MUICommand.CodeSysV3Input:
                case Enum_MUICommand.CodeSysV3Euo:
                case Enum_MUICommand.CodeSysV3Assignment:
                case Enum_MUICommand.CAD_Route_BuildCSV:
                case Enum_MUICommand.CAD_Route_BuildSSD:
                    return true;
                // Everything not listed above reports false, including a value that GetInfo also
                // has no case for.
                default:
                    return false;
            }
        }

        /// <summary>
        /// 注册快捷键映射的图标，辅助用户查找
        /// </summary>
        /// <param name="cmd">命令</param>
        public void RegistHotKeyPrint(IMCommand cmd)
        {
            // This switches on the command passed in, not on this instance's own value, so the
            // result is the same whichever IMCommandLangPath it is called through. Every command
            // listed here also returns true from HasDarkIcon, and that must stay so, because a
            // dark image is added for each one.
            switch (cmd.E)
            {
                case Enum_MUICommand.CmLadFbdLD:
                case Enum_MUICommand.CmLadFbdLDI:
                case Enum_MUICommand.CmLadFbdLDIM:
                case Enum_MUICommand.CmLadFbdLDIIM:
                case Enum_MUICommand.CmLadFbdLDP:
                case Enum_MUICommand.CmLadFbdLDF:
                case Enum_MUICommand.CmLadFbdMEP:
                case Enum_MUICommand.CmLadFbdMEF:
                case Enum_MUICommand.CmLadFbdINV:
                case Enum_MUICommand.CmLadFbdOUT:
                case Enum_MUICommand.CmLadFbdOUTIM:
                case Enum_MUICommand.CmSfcInsertStep:
                case Enum_MUICommand.CmSfcInsertTran:
                case Enum_MUICommand.CmSfcInsertJump:
                case Enum_MUICommand.CmSfcInsertVLine:
                case Enum_MUICommand.CmSfcInsertHLine:
                case Enum_MUICommand.CmSfcInsertOpt:

                case Enum_MUICommand.CmFbInsertAnd:
                case Enum_MUICommand.CmFbInsertOR:
                    {
                        // Each call appends one light and one dark image. Nothing here checks for
                        // an entry that is already present, so calling twice for the same command
                        // adds it twice to each list.
                        HotKeyPrintImage keyprint;
                        // The false flag goes with List and the true flag with List_Dark. Both are
                        // added in the same call, so as far as this method is concerned the two
                        // lists grow together, one entry each.
                        keyprint = new HotKeyPrintImage(cmd, false);
                        HotKeyPrintImage.List.Add(keyprint);
                        keyprint = new HotKeyPrintImage(cmd, true);
                        HotKeyPrintImage.List_Dark.Add(keyprint);
                    }
                    break;
                default:
                    // Commands without a shortcut icon add nothing to either list.
                    return;
            }
        }
    }
}
