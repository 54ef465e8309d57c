/*
 * Supplies, for one fixed Enum_MUICommand value, what its menu entry is built from, and answers
 * two icon questions about it. GetInfo clears its five out parameters, then a switch with one case
 * per handled value writes the path string, icon file name, optional Key with ModifierKeys, and
 * menu letter. HasDarkIcon is a separate switch over the same stored value that returns true for a
 * listed set. RegistHotKeyPrint switches on the E of the IMCommand it receives, not on the stored
 * value, and appends to the static HotKeyPrintImage.List and List_Dark. No method writes the
 * instance field, so the order of calls does not matter.
 */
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
            // The stored value drives GetInfo and HasDarkIcon only. RegistHotKeyPrint reads the
            // command handed to it, so nothing ties the value stored here to the command passed
            // there. Calling RegistHotKeyPrint through an instance built for G_File still
            // registers an InsertLD command if that is what it receives.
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
                // The field is returned directly. Enum_MUICommand is an enum and so a value type,
                // so callers get a copy and cannot change what this instance answers for.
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
            // value with no case (the default branch, or None) comes back with an empty key, an
            // empty icon, a null shortcut and modifier, and an empty access letter, and callers
            // must cope with an empty key. Worked example: SaveAs yields
            // "Command.File.SaveAs", "SaveAs.png", Key.S with Control|Shift, and no access letter.
            // In every shown case key and mkey are assigned together, so both are null or both
            // hold a value.
            path = String.Empty;
            // An absent icon is the empty string, not null. A caller that checks for a missing
            // icon has to test for an empty or zero-length name, because a null test never fires
            // for entries such as G_File, Goto or Recent.
            icon = String.Empty;
            // key and mkey stay null unless a case assigns them. Only the two Save As cases and
            // the eight line/push cases do.
            key = null;
            // Both nullable outputs need this explicit reset. As out parameters they must be
            // definitely assigned on every path before the method returns. Most cases never touch
            // them, so C# would reject the method without the assignments at the top.
            mkey = null;
            // An absent menu letter is also the empty string. Letters appear mainly on the top
            // menus and on the File, Edit, Import, Export, Tool, Config and Lad context groups,
            // plus a few CAD and UDV entries. Most other cases leave this empty.
            menukey = String.Empty;
            // Every case with statements ends in break, and C# forbids both fall-through and
            // duplicate case labels. Each value therefore gets exactly the assignments under its
            // own label. Adding a label for a value that is already handled further down fails to
            // compile instead of quietly shadowing the earlier case.
            switch (e)
            {
                // Top-level menus carry only a key and an access letter, with no icon. The letters
                // F, E, V, T, S, C and H are distinct among these siblings, so each letter points
                // to one menu.
                case Enum_MUICommand.G_File:
                    // Worked example for this case: path "Command.File", icon "", key null, mkey
                    // null and menukey "F". The GI_FileBase header below uses the different key
                    // "Command.File.Operation" and has no letter.
                    path = "Command.File";
                    menukey = "F";
                    break;
                case Enum_MUICommand.G_Edit:
                    path = "Command.Edit";
                    menukey = "E";
                    break;
                case Enum_MUICommand.G_View:
                    path = "Command.View";
                    menukey = "V";
                    break;
                case Enum_MUICommand.G_Tool:
                    path = "Command.Tool";
                    menukey = "T";
                    break;
                case Enum_MUICommand.G_Simulate:
                    path = "Command.Simulate";
                    menukey = "S";
                    break;
                case Enum_MUICommand.G_Config:
                    // The letter C is also given to Close, Copy, Compile, ImportFuncBlock,
                    // ExportElemList, UnitPaste and CommSetting. This method assigns letters case
                    // by case with no cross-check, so whether two Cs clash depends on which
                    // entries a caller shows side by side.
                    path = "Command.Config";
                    menukey = "C";
                    break;
                case Enum_MUICommand.G_Help:
                    path = "Command.Help";
                    menukey = "H";
                    break;
                // Headers that only name a submenu carry a key and nothing else, and their
                // children supply the icons.
                case Enum_MUICommand.GI_FileBase:
                    // GI_CAD_FileBase returns this same path, and neither case sets an icon or a
                    // letter. Judged by GetInfo's outputs alone the two headers are identical, and
                    // only the enum value tells them apart.
                    path = "Command.File.Operation";
                    break;
                case Enum_MUICommand.GI_Transform:
                    path = "Command.Tool.Transform";
                    break;
                case Enum_MUICommand.GI_Import:
                    path = "Command.File.Import";
                    // Import.png is shared with the nine commands from ImportProgram to
                    // ImportLibrary, with ImportAppConfig and with UDV_ImportAsPlugin. HasDarkIcon
                    // reports true for this header and those nine, but false for ImportAppConfig
                    // and UDV_ImportAsPlugin, although all twelve show the same file name.
                    icon = "Import.png";
                    menukey = "I";
                    break;
                case Enum_MUICommand.GI_Export:
                    path = "Command.File.Export";
                    // Export.png is shared with the seven Export… commands, ExportAppConfig,
                    // CAD_BuildCsv and CAD_BuildSSD. Of these, HasDarkIcon lists the header, the
                    // seven Export… commands and the two CAD builds, and leaves out
                    // ExportAppConfig.
                    icon = "Export.png";
                    // E is also the letter of G_Edit, ImportInitList, ExportMoniList, EditProgram,
                    // InsertRowEnd, GI_UnitOperation, MoveUp and G_CAD_Edit. Each case carries its
                    // letter in isolation, so a reordering of menus that puts two of these
                    // together has to be checked by hand.
                    menukey = "E";
                    break;
                case Enum_MUICommand.GI_Protect:
                    path = "Command.File.Protect";
                    break;
                case Enum_MUICommand.GI_Clipboard:
                    path = "Command.Edit.Clipboard";
                    break;
                case Enum_MUICommand.GI_Insert:
                    path = "Command.Edit.Insert";
                    break;
                case Enum_MUICommand.GI_InsertObject:
                    // GI_InsertObject, GI_RemoveObject and GI_ViewComponent all use Object.png,
                    // and none of the three is listed in HasDarkIcon. The Insert and Remove
                    // headers above them carry no icon at all. The object icon therefore appears
                    // only one level down in the key tree.
                    path = "Command.Edit.Insert.Object";
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.GI_Remove:
                    path = "Command.Edit.Remove";
                    break;
                case Enum_MUICommand.GI_RemoveObject:
                    path = "Command.Edit.Remove.Object";
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.GI_Find:
                    // The header's key is Command.Edit.Search, not a Find key. Find, Replace and
                    // Goto read keys beneath it (Command.Edit.Search.Find and so on), so the
                    // branch name and the child names must agree in the resource data.
                    path = "Command.Edit.Search";
                    break;
                case Enum_MUICommand.GI_ProgramStyle:
                    path = "Command.View.Program";
                    // This key is the parent of the STL, LAD and FBD program keys further down,
                    // which read Command.View.Program.STL, .LAD and .FBD.
                    break;
                case Enum_MUICommand.GI_ViewWindow:
                    path = "Command.View.Window";
                    break;
                case Enum_MUICommand.GI_ViewComponent:
                    // ViewWindowObject reuses the ViewWindow key, so both show the same text and
                    // differ only by the icon. Changing that resource entry changes both.
                    path = "Command.View.Window";
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.GI_Scale:
                    path = "Command.View.Scale";
                    break;
                case Enum_MUICommand.GI_LabelShow:
                    path = "Command.View.Label";
                    break;
                case Enum_MUICommand.GI_CommentShow:
                    path = "Command.View.Comment";
                    break;
                case Enum_MUICommand.GI_BookLabel:
                    path = "Command.View.BookLabel";
                    break;
                case Enum_MUICommand.GI_Opeartion:
                    path = "Command.Tool.Operation";
                    break;
                case Enum_MUICommand.GI_Operation2:
                    path = "Command.Tool.Operation2";
                    break;
                case Enum_MUICommand.GI_SimulateStatus:
                    path = "Command.Simulate.Status";
                    break;
                case Enum_MUICommand.GI_StepOperation:
                    path = "Command.Simulate.Step";
                    break;
                case Enum_MUICommand.GI_Breakpoint:
                    path = "Command.Simulate.Breakpoint";
                    break;
                case Enum_MUICommand.GI_Language:
                    // The language header has no icon. Each of the four language entries LangEng
                    // to LangTur has one, and all four report true from HasDarkIcon.
                    path = "Command.Config.Language";
                    break;
                case Enum_MUICommand.GI_Pulse:
                    // Command.Config.Pulse is also the prefix of the paths of PlaneSystem and
                    // ImportImage. Renaming this branch in the resource data therefore affects an
                    // import command as well as the pulse settings.
                    path = "Command.Config.Pulse";
                    break;
                case Enum_MUICommand.GI_Setting:
                    // This uses the same key as the top-level Config menu, so both display
                    // identical text. HelpOp below does the same with Help.
                    path = "Command.Config";
                    break;
                case Enum_MUICommand.GI_Help:
                    path = "Command.Help";
                    break;
                case Enum_MUICommand.GI_Web:
                    // Command.Help.Web belongs to this GI_Web header. The Webside command further
                    // down reads the different key Command.Help.Webside, so the two need separate
                    // resource entries.
                    path = "Command.Help.Web";
                    break;
                // The letters N, O, C and S here, and P for Print, are distinct within the File
                // menu only.
                case Enum_MUICommand.New:
                    path = "Command.File.New";
                    // New.png is also the icon of CAD_New and UDV_CreateProject, and all three
                    // take the letter N. None of them reports true from HasDarkIcon.
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.Open:
                    path = "Command.File.Open";
                    icon = "Open.png";
                    menukey = "O";
                    break;
                case Enum_MUICommand.Close:
                    path = "Command.File.Close";
                    // Close.png is shared with CAD_Close, UDV_RemoveProject and
                    // ProjectCompareClose. UDV_RemoveProject takes R instead of C, and
                    // ProjectCompareClose takes no letter.
                    icon = "Close.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.Save:
                    path = "Command.File.Save";
                    // Save.png is also used by CAD_Save and GenerateUsbFile. Neither Save nor the
                    // other two is in HasDarkIcon, so all three get the light image only.
                    icon = "Save.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.SaveAs:
                    path = "Command.File.SaveAs";
                    icon = "SaveAs.png";
                    // This is the only shortcut in the File group: Control|Shift with S. CmdSaveAs
                    // further down carries exactly the same shortcut data.
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    // The shortcut and the menu letter are separate outputs. key and mkey describe
                    // a keyboard gesture and menukey a single letter, and this case fills only the
                    // gesture. Worked example: Save yields letter S with no gesture, while SaveAs
                    // yields Key.S with Control|Shift and an empty letter.
                    key = Key.S;
                    break;
                // This shares SaveAs.png with SaveAs but gets no shortcut and no access
                // letter.
                case Enum_MUICommand.SaveAsCalnoRioII:
                    path = "Command.File.SaveAsCalnoRioII";
                    icon = "SaveAs.png";
                    break;
                case Enum_MUICommand.Recent:
                    path = "Command.File.Recent";
                    break;
                case Enum_MUICommand.ImportProgram:
                    path = "Command.File.Import.Program";
                    icon = "Import.png";
                    // The import commands take consecutive letters in case order: ImportProgram A,
                    // ImportProject B, ImportFuncBlock C, ImportElemList D, ImportInitList E,
                    // ImportMoniList F, ImportChart G, ImportImage H and ImportLibrary I. A new
                    // import case placed between two of these means shifting every later letter by
                    // hand to keep the run unbroken.
                    menukey = "A";
                    break;
                case Enum_MUICommand.ImportProject:
                    path = "Command.File.Import.Project";
                    icon = "Import.png";
                    // There is no ExportProject case, so the same list kinds get different letters
                    // in the two runs. ElemList is D on import but C on export, and Chart is G on
                    // import but F on export.
                    menukey = "B";
                    break;
                case Enum_MUICommand.ImportFuncBlock:
                    path = "Command.File.Import.FuncBlock";
                    icon = "Import.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.ImportElemList:
                    path = "Command.File.Import.ElemList";
                    icon = "Import.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.ImportInitList:
                    path = "Command.File.Import.InitList";
                    icon = "Import.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.ImportMoniList:
                    path = "Command.File.Import.MoniList";
                    icon = "Import.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.ImportChart:
                    path = "Command.File.Import.Chart";
                    icon = "Import.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.ImportImage:
                    // Its text comes from the Command.Config.Pulse branch rather than
                    // Command.File.Import. The icon and the letter H still follow the import
                    // group.
                    path = "Command.Config.Pulse.ImportImage";
                    icon = "Import.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.ImportLibrary:
                    path = "Command.File.Import.Library";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                // This uses the import icon without an access letter, and HasDarkIcon reports
                // false for it. ConfigExportCustom below does the same with the export icon.
                case Enum_MUICommand.ImportAppConfig:
                    path = "Command.Config.ImportCustomConfig";
                    icon = "Import.png";
                    break;
                // The export children take A to G in this order.
                case Enum_MUICommand.ExportProgram:
                    path = "Command.File.Export.Program";
                    icon = "Export.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.ExportFuncBlock:
                    path = "Command.File.Export.FuncBlock";
                    icon = "Export.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.ExportElemList:
                    path = "Command.File.Export.ElemList";
                    icon = "Export.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.ExportInitList:
                    path = "Command.File.Export.InitList";
                    icon = "Export.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.ExportMoniList:
                    path = "Command.File.Export.MoniList";
                    icon = "Export.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.ExportChart:
                    path = "Command.File.Export.Chart";
                    icon = "Export.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.ExportInteraction:
                    path = "Command.File.Export.Interaction";
                    icon = "Export.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.ExportAppConfig:
                    // The path sits under Command.Config while the icon is the export one, so the
                    // text comes from the Config branch. ImportAppConfig does the same with
                    // Command.Config.ImportCustomConfig. Neither of the two has a letter.
                    path = "Command.Config.ExportCustomConfig";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.Print:
                    path = "Command.File.Print";
                    // Print.png is reused by HelpWeb_Print. That case has no letter and reports
                    // false from HasDarkIcon, like Print itself.
                    icon = "Print.png";
                    menukey = "P";
                    break;
                case Enum_MUICommand.PrintPreview:
                    path = "Command.File.PrintPreview";
                    // PrintPreview and PageSetting have their own icons but no letter. Among the
                    // File.* keys that do carry a letter, P is held by Print alone.
                    icon = "PrintPreview.png";
                    break;
                case Enum_MUICommand.PageSetting:
                    path = "Command.File.PageSetting";
                    icon = "PageSetting.png";
                    break;
                case Enum_MUICommand.ProtectProject:
                    path = "Command.File.Protect.Project";
                    icon = "Lock.png";
                    break;
                // Only the project and folder protection commands have icons; FileProtectAuth has
                // none.
                case Enum_MUICommand.ProtectFolder:
                    path = "Command.File.Protect.Folder";
                    icon = "LockFolder.png";
                    break;
                case Enum_MUICommand.Authorize:
                    path = "Command.File.Protect.Authorize";
                    break;
                // The Edit letters T, C, P, A, U, R, D, F and H are distinct within the Edit menu.
                case Enum_MUICommand.Cut:
                    path = "Command.Edit.Cut";
                    icon = "Cut.png";
                    // UnitCut and NetCut also show Cut.png, with letters A and L. Of the three,
                    // only Cut and NetCut are listed in HasDarkIcon, so UnitCut gets no dark
                    // variant despite the shared file.
                    menukey = "T";
                    break;
                case Enum_MUICommand.Copy:
                    path = "Command.Edit.Copy";
                    // Copy.png also appears on UnitCopy and NetCopy, and none of the three reports
                    // true from HasDarkIcon. This contrasts with Cut, where the plain Edit command
                    // is listed.
                    icon = "Copy.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.Paste:
                    path = "Command.Edit.Paste";
                    // Paste.png is shared with UnitPaste, and both report false from HasDarkIcon.
                    icon = "Paste.png";
                    menukey = "P";
                    break;
                case Enum_MUICommand.SelectAll:
                    path = "Command.Edit.SelectAll";
                    // SelectAll and Delete get a letter but no icon. They are the two lettered
                    // Edit commands that come back with an empty icon name.
                    menukey = "A";
                    break;
                case Enum_MUICommand.Undo:
                    path = "Command.Edit.Undo";
                    icon = "Undo.png";
                    menukey = "U";
                    break;
                case Enum_MUICommand.Redo:
                    path = "Command.Edit.Redo";
                    icon = "Redo.png";
                    menukey = "R";
                    break;
                case Enum_MUICommand.Delete:
                    // The Edit Delete has no icon, while UnitDelete, CtxMenu_Delete and
                    // CodeSysV3_RemoveLibrary all use Delete.png. Three different delete-like
                    // commands thus look alike and this one looks different.
                    path = "Command.Edit.Delete";
                    menukey = "D";
                    break;
                case Enum_MUICommand.Find:
                    path = "Command.Edit.Search.Find";
                    // Find.png is reused by ValElemSearch, ValInitSearch, ValMoniSearch, Search
                    // and ProjectCompareLooking. HasDarkIcon reports false for every one of them
                    // and for Find itself.
                    icon = "Find.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.Replace:
                    path = "Command.Edit.Search.Replace";
                    icon = "Replace.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.Goto:
                    path = "Command.Edit.Search.Goto";
                    break;
                case Enum_MUICommand.InsertSub:
                    // The object insert and remove cases mirror each other under
                    // Command.Edit.Insert.Object and Command.Edit.Remove.Object, and only the
                    // Modbus pairs have icons. InsertSTBlock has no Remove counterpart here, and
                    // RemoveImage has no Insert counterpart.
                    path = "Command.Edit.Insert.Object.SubRoutine";
                    break;
                case Enum_MUICommand.InsertFuncBlock:
                    path = "Command.Edit.Insert.Object.FuncBlock";
                    break;
                case Enum_MUICommand.InsertSTBlock:
                    path = "Command.Edit.Insert.Object.ST";
                    break;
                // Both Modbus insert variants share ModbusAdd.png, and both remove variants share
                // ModbusRemove.png. Changing either file changes both variants.
                case Enum_MUICommand.InsertModbus:
                    path = "Command.Edit.Insert.Object.Modbus";
                    icon = "ModbusAdd.png";
                    break;
                case Enum_MUICommand.InsertSDOModbus:
                    path = "Command.Edit.Insert.Object.SDOModbus";
                    icon = "ModbusAdd.png";
                    break;
                case Enum_MUICommand.InsertElemList:
                    path = "Command.Edit.Insert.Object.ElemList";
                    break;
                case Enum_MUICommand.InsertInitList:
                    path = "Command.Edit.Insert.Object.InitList";
                    break;
                case Enum_MUICommand.InsertMoniList:
                    path = "Command.Edit.Insert.Object.MoniList";
                    break;
                case Enum_MUICommand.InsertChart:
                    path = "Command.Edit.Insert.Object.Chart";
                    break;
                case Enum_MUICommand.RemoveSub:
                    path = "Command.Edit.Remove.Object.SubRoutine";
                    break;
                case Enum_MUICommand.RemoveFuncBlock:
                    path = "Command.Edit.Remove.Object.FuncBlock";
                    break;
                case Enum_MUICommand.RemoveModbus:
                    path = "Command.Edit.Remove.Object.Modbus";
                    icon = "ModbusRemove.png";
                    break;
                case Enum_MUICommand.RemoveSDOModbus:
                    path = "Command.Edit.Remove.Object.SDOModbus";
                    icon = "ModbusRemove.png";
                    break;
                case Enum_MUICommand.RemoveElemList:
                    path = "Command.Edit.Remove.Object.ElemList";
                    break;
                case Enum_MUICommand.RemoveInitList:
                    path = "Command.Edit.Remove.Object.InitList";
                    break;
                case Enum_MUICommand.RemoveMoniList:
                    path = "Command.Edit.Remove.Object.MoniList";
                    break;
                case Enum_MUICommand.RemoveChart:
                    path = "Command.Edit.Remove.Object.Chart";
                    break;
                case Enum_MUICommand.RemoveImage:
                    path = "Command.Edit.Remove.Object.Image";
                    break;
                // All four network inserts share AddNetwork.png, so only the key tells them apart.
                case Enum_MUICommand.InsertNetwork:
                    // All four network inserts are listed in HasDarkIcon. The row and column
                    // inserts below also have icons but report false.
                    path = "Command.Edit.Insert.Network";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.InsertNetworkBefore:
                    path = "Command.Edit.Insert.Network.Before";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.InsertNetworkAfter:
                    path = "Command.Edit.Insert.Network.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.InsertNetworkEnd:
                    path = "Command.Edit.Insert.Network.End";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.InsertRow:
                    path = "Command.Edit.Insert.Row";
                    // AddRow.png is shared by InsertRow and its Before, After and End variants,
                    // and by the ValElem, ValInit and ValMoni item adds. ItemAdd, LadArgAdd,
                    // GI_RowInsert, the RowInsert5 family and ModbusItemCreate and
                    // ModbusItemInsert use it too. None of these reports true from HasDarkIcon.
                    icon = "AddRow.png";
                    break;
                // Before, After and End take B, A and E, while the EditInsertRow header above has
                // no letter. The column inserts below take B and A and have no End case.
                case Enum_MUICommand.InsertRowBefore:
                    path = "Command.Edit.Insert.Row.Before";
                    icon = "AddRow.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.InsertRowAfter:
                    path = "Command.Edit.Insert.Row.After";
                    icon = "AddRow.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.InsertRowEnd:
                    path = "Command.Edit.Insert.Row.End";
                    icon = "AddRow.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.InsertColumn:
                    path = "Command.Edit.Insert.Column";
                    // AddColumn.png is also GI_ColInsert's icon. In the same way RemoveColumn.png
                    // pairs RemoveColumn with ColDelete and RemoveRow.png pairs RemoveRow with
                    // RowDelete.
                    icon = "AddColumn.png";
                    break;
                case Enum_MUICommand.InsertColumnBefore:
                    path = "Command.Edit.Insert.Column.Before";
                    icon = "AddColumn.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.InsertColumnAfter:
                    path = "Command.Edit.Insert.Column.After";
                    icon = "AddColumn.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.InsertBranch:
                    path = "Command.Edit.Insert.Branch";
                    // This plain "Branch.png" and the "../Tree/Branch.png" of
                    // CodeSysV3_InsertBranch are different strings. Both commands report true from
                    // HasDarkIcon.
                    icon = "Branch.png";
                    break;
                // EditRemoveVLine further down reuses LineDown.png from EditInsertVLine.
                case Enum_MUICommand.InsertHLine:
                    path = "Command.Edit.Insert.HLine";
                    // "LineRight.png" here and "Lad/LineRight.png" on the LineRight command are
                    // different names. Changing the image behind one name leaves the other entry
                    // as it is.
                    icon = "LineRight.png";
                    break;
                case Enum_MUICommand.InsertVLine:
                    path = "Command.Edit.Insert.VLine";
                    icon = "LineDown.png";
                    break;
                case Enum_MUICommand.RemoveNetwork:
                    path = "Command.Edit.Remove.Network";
                    // RemoveNetwork.png is also NetDelete's icon, but only RemoveNetwork is listed
                    // in HasDarkIcon.
                    icon = "RemoveNetwork.png";
                    break;
                case Enum_MUICommand.RemoveRow:
                    path = "Command.Edit.Remove.Row";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.RemoveColumn:
                    path = "Command.Edit.Remove.Column";
                    icon = "RemoveColumn.png";
                    break;
                case Enum_MUICommand.RemoveUnit:
                    path = "Command.Edit.Remove.Unit";
                    // RemoveUnit borrows FBDRect.png. No Fbd case uses that exact name; they use
                    // FBDRectNot, FBDRectMep, FBDRectAdd and FBDRectRemove.
                    icon = "FBDRect.png";
                    break;
                case Enum_MUICommand.RemoveVLine:
                    path = "Command.Edit.Remove.VLine";
                    icon = "LineDown.png";
                    break;
                case Enum_MUICommand.ProgramSTL:
                    path = "Command.View.Program.STL";
                    // The three program-style entries have icons but no letter, and none of them
                    // is listed in HasDarkIcon.
                    icon = "STL.png";
                    break;
                case Enum_MUICommand.ProgramLAD:
                    path = "Command.View.Program.LAD";
                    icon = "LAD.png";
                    break;
                case Enum_MUICommand.ProgramFBD:
                    path = "Command.View.Program.FBD";
                    icon = "FBD.png";
                    break;
                case Enum_MUICommand.ShowProjTree:
                    path = "Command.View.Window.ProjTree";
                    // The window entries from ShowProjTree to ShowVarList each have an icon, and
                    // ShowSfcEditor and ShowInteraction have none. None of them reports true from
                    // HasDarkIcon.
                    icon = "ProjTree.png";
                    break;
                case Enum_MUICommand.ShowElemList:
                    path = "Command.View.Window.ElemList";
                    icon = "ValElem.png";
                    break;
                case Enum_MUICommand.ShowInitList:
                    path = "Command.View.Window.InitList";
                    icon = "ValInit.png";
                    break;
                case Enum_MUICommand.ShowMoniList:
                    path = "Command.View.Window.MoniList";
                    icon = "ValMoni.png";
                    break;
                case Enum_MUICommand.ShowErrorList:
                    path = "Command.View.Window.ErrorList";
                    icon = "ErrorList.png";
                    break;
                case Enum_MUICommand.ShowBreakpoint:
                    path = "Command.View.Window.Breakpoint";
                    icon = "Breakpoints.png";
                    break;
                case Enum_MUICommand.ShowChart:
                    path = "Command.View.Window.Chart";
                    icon = "Tendencies.png";
                    break;
                case Enum_MUICommand.ShowCompare:
                    path = "Command.View.Window.Compare";
                    // Compare.png is also ProjectCompareShowWindow's icon. The compare window can
                    // therefore be reached from two commands that look the same but read different
                    // keys.
                    icon = "Compare.png";
                    break;
                case Enum_MUICommand.ShowVarList:
                    path = "Command.View.Window.VarList";
                    icon = "LadArgs.png";
                    break;
                case Enum_MUICommand.ShowSfcEditor:
                    path = "Command.View.Window.SfcEditor";
                    break;
                case Enum_MUICommand.ShowInteraction:
                    path = "Command.View.Window.Interaction";
                    break;
                case Enum_MUICommand.ScaleUp:
                    path = "Command.View.Scale.ScaleUp";
                    icon = "ScaleUp.png";
                    break;
                case Enum_MUICommand.ScaleDown:
                    path = "Command.View.Scale.ScaleDown";
                    icon = "ScaleDown.png";
                    break;
                case Enum_MUICommand.FullScreen:
                    path = "Command.View.Scale.FullScreen";
                    icon = "FullScreen.png";
                    break;
                // ViewLabelSwitch and ViewLabelShowLabel share ShowLabel.png.
                case Enum_MUICommand.SwitchShowLabelAndAddress:
                    // Of the four label display entries, ShowAddress and ShowLabelAndAddress
                    // report true from HasDarkIcon. This switch entry and ShowLabel share
                    // ShowLabel.png, and both report false.
                    path = "Command.View.Label.Switch";
                    icon = "ShowLabel.png";
                    break;
                case Enum_MUICommand.ShowAddress:
                    path = "Command.View.Label.ShowAddress";
                    icon = "ShowAddress.png";
                    break;
                case Enum_MUICommand.ShowLabel:
                    path = "Command.View.Label.ShowLabel";
                    icon = "ShowLabel.png";
                    break;
                case Enum_MUICommand.ShowLabelAndAddress:
                    path = "Command.View.Label.ShowBoth";
                    icon = "ShowBoth.png";
                    break;
                case Enum_MUICommand.ApplyLabel:
                    path = "Command.View.Label.ApplyLabel";
                    icon = "ApplyLabel.png";
                    break;
                case Enum_MUICommand.CreateUndefinedLabelList:
                    path = "Command.View.Label.CreateUndefinedLabelList";
                    icon = "CreateUndefined.png";
                    break;
                case Enum_MUICommand.ShowLabelList:
                    // ShowLabelList is in HasDarkIcon, while its neighbours ApplyLabel and
                    // CreateUndefinedLabelList, which also have icons, are not.
                    path = "Command.View.Label.ShowLabelList";
                    icon = "ShowLabelTable.png";
                    break;
                case Enum_MUICommand.ShowDiagramComment:
                    path = "Command.View.Comment.DiagramComment";
                    icon = "ProgramComment.png";
                    break;
                case Enum_MUICommand.ShowNetworkComment:
                    path = "Command.View.Comment.NetworkComment";
                    icon = "NetworkComment.png";
                    break;
                case Enum_MUICommand.ShowElementComment:
                    path = "Command.View.Comment.UnitComment";
                    icon = "UnitComment.png";
                    break;
                case Enum_MUICommand.BookLabelChange:
                    // The four bookmark commands carry only a path. Each reads a child key of
                    // GI_BookLabel's Command.View.BookLabel.
                    path = "Command.View.BookLabel.Change";
                    break;
                case Enum_MUICommand.BookLabelRemoveAll:
                    path = "Command.View.BookLabel.RemoveAll";
                    break;
                case Enum_MUICommand.BookLabelPrevious:
                    path = "Command.View.BookLabel.Previous";
                    break;
                case Enum_MUICommand.BookLabelNext:
                    path = "Command.View.BookLabel.Next";
                    break;
                // The Tool letters R, S, C, L, U, D, M and E are distinct among the Tool cases
                // shown.
                case Enum_MUICommand.PLCRun:
                    path = "Command.Tool.SwitchRun";
                    // Run.png is also used by SimulateStart, UDV_Debug, UDV_DebugWithSimulation
                    // and UDV_DebugWithMonitor. None of these, PLCRun included, reports true from
                    // HasDarkIcon.
                    icon = "Run.png";
                    menukey = "R";
                    break;
                case Enum_MUICommand.PLCStop:
                    path = "Command.Tool.SwitchStop";
                    // Stop.png is shared with SimulateStop and UDV_ExitDebug, and none of the
                    // three has a dark entry.
                    icon = "Stop.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.Compile:
                    path = "Command.Tool.Compile";
                    icon = "Compile.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.PackLibrary:
                    path = "Command.Tool.PackLibrary";
                    icon = "Library.png";
                    menukey = "L";
                    break;
                case Enum_MUICommand.Upload:
                    path = "Command.Tool.Upload";
                    // HasDarkIcon lists Upload, but not ProjectCompareFromUpload, which shows the
                    // same Upload.png. A dark compare toolbar button would need that value added
                    // to HasDarkIcon separately.
                    icon = "Upload.png";
                    menukey = "U";
                    break;
                case Enum_MUICommand.Download:
                    path = "Command.Tool.Download";
                    icon = "Download.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.Monitor:
                    path = "Command.Tool.Monitor";
                    icon = "Monitor.png";
                    menukey = "M";
                    break;
                // This shares Monitor.png with ToolMoniStart but has no access letter.
                case Enum_MUICommand.MonitorStop:
                    path = "Command.Tool.MonitorStop";
                    icon = "Monitor.png";
                    break;
                // This reuses ProgramComment.png from ViewCommentDiagram.
                case Enum_MUICommand.EditProgram:
                    path = "Command.Tool.EditProgram";
                    icon = "ProgramComment.png";
                    menukey = "E";
                    break;
                // These Config-prefixed values read their text from the Command.Tool branch.
                case Enum_MUICommand.CommTest:
                    path = "Command.Tool.CommTest";
                    break;
                case Enum_MUICommand.CommDetect:
                    path = "Command.Tool.CommDetect";
                    break;
                case Enum_MUICommand.CommDebugger:
                    path = "Command.Tool.CommDebugger";
                    break;
                case Enum_MUICommand.ResetFactory:
                    path = "Command.Tool.ResetFactory";
                    // ResetFactory, GetPLCVersion and GetHardFault each have a dedicated icon, and
                    // all three report true from HasDarkIcon. CommTest, CommDetect and
                    // CommDebugger above have no icon at all.
                    icon = "ResetFactory.png";
                    break;
                case Enum_MUICommand.GetPLCVersion:
                    path = "Command.Tool.GetPLCVersion";
                    icon = "GetPLCVersion.png";
                    break;
                case Enum_MUICommand.GetHardFault:
                    path = "Command.Tool.GetHardFault";
                    icon = "GetHardFault.png";
                    break;
                // These reuse Download.png and Save.png from other commands, so changing those
                // files also changes these entries.
                case Enum_MUICommand.DownloadSuperior:
                    path = "Command.Tool.DownloadSuperior";
                    icon = "Download.png";
                    break;
                case Enum_MUICommand.GenerateUsbFile:
                    path = "Command.Tool.GenerateUsbFile";
                    icon = "Save.png";
                    break;
                case Enum_MUICommand.SwitchUsb2Hmi:
                    path = "Command.Tool.SwitchUsb2Hmi";
                    break;
                case Enum_MUICommand.SwitchUsb2Plc:
                    path = "Command.Tool.SwitchUsb2Plc";
                    break;
                // The simulation status commands reuse the Run.png and Stop.png icons of the Tool
                // commands.
                case Enum_MUICommand.SimulateStart:
                    path = "Command.Simulate.Status.Start";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.SimulatePause:
                    path = "Command.Simulate.Status.Pause";
                    // Pause.png belongs to this case alone among those shown. None of the three
                    // simulate status entries is listed in HasDarkIcon.
                    icon = "Pause.png";
                    break;
                case Enum_MUICommand.SimulateStop:
                    path = "Command.Simulate.Status.Stop";
                    icon = "Stop.png";
                    break;
                // The icon numbers do not follow case order: StepEnter uses Step1.png, StepFace
                // uses Step3.png, and JumpOut uses Step2.png.
                case Enum_MUICommand.StepEnter:
                    path = "Command.Simulate.Step.StepEnter";
                    icon = "Step1.png";
                    break;
                case Enum_MUICommand.StepFace:
                    path = "Command.Simulate.Step.StepFace";
                    icon = "Step3.png";
                    break;
                case Enum_MUICommand.JumpOut:
                    path = "Command.Simulate.Step.JumpOut";
                    icon = "Step2.png";
                    break;
                case Enum_MUICommand.GotoCurrent:
                    path = "Command.Simulate.Step.Goto";
                    // GotoCurrent's Now.png is left out of HasDarkIcon, while the three Step icons
                    // just above are in it.
                    icon = "Now.png";
                    break;
                case Enum_MUICommand.BpCreate:
                    path = "Command.Simulate.Breakpoint.Insert";
                    // None of the breakpoint entries is listed in HasDarkIcon, and BpRemoveAll has
                    // no icon at all.
                    icon = "BpCreate.png";
                    break;
                case Enum_MUICommand.BpRemove:
                    path = "Command.Simulate.Breakpoint.Remove";
                    icon = "BpRemove.png";
                    break;
                case Enum_MUICommand.BpRemoveAll:
                    path = "Command.Simulate.Breakpoint.RemoveAll";
                    break;
                case Enum_MUICommand.BpActive:
                    path = "Command.Simulate.Breakpoint.Active";
                    icon = "BpEnable.png";
                    break;
                case Enum_MUICommand.BpUnactive:
                    path = "Command.Simulate.Breakpoint.Unactive";
                    icon = "BpDisable.png";
                    break;
                case Enum_MUICommand.LangEng:
                    path = "Command.Config.Language.Eng";
                    icon = "English.png";
                    break;
                case Enum_MUICommand.LangCns:
                    path = "Command.Config.Language.Cns";
                    icon = "Chinese.png";
                    break;
                case Enum_MUICommand.LangRus:
                    path = "Command.Config.Language.Rus";
                    icon = "Russian.png";
                    break;
                case Enum_MUICommand.LangTur:
                    path = "Command.Config.Language.Tur";
                    icon = "Turkey.png";
                    break;
                case Enum_MUICommand.GI_CompanyStyle:
                    // The header has no icon. Among its four styles, CompanyStyle_CoDeSys has none
                    // either, while the other three have one each.
                    path = "Command.Config.CompanyStyle";
                    break;
                case Enum_MUICommand.CompanyStyle_Norrotor:
                    path = "Command.Config.CompanyStyle.Norrotor";
                    icon = "Norrotor.png";
                    break;
                case Enum_MUICommand.CompanyStyle_Siemens:
                    path = "Command.Config.CompanyStyle.Siemens";
                    icon = "European.png";
                    break;
                case Enum_MUICommand.CompanyStyle_MITSUBISHI:
                    path = "Command.Config.CompanyStyle.MITSUBISHI";
                    icon = "Japanise.png";
                    break;
                case Enum_MUICommand.CompanyStyle_CoDeSys:
                    path = "Command.Config.CompanyStyle.CoDeSys";
                    break;
                case Enum_MUICommand.GI_LayoutStyle:
                    path = "Command.Config.LayoutStyle";
                    break;
                case Enum_MUICommand.LayoutStyle_Siemens:
                    path = "Command.Config.LayoutStyle.Siemens";
                    // This Siemens layout shows Modern.png, while CompanyStyle_Siemens shows
                    // European.png, so the two Siemens entries look different.
                    icon = "Modern.png";
                    break;
                case Enum_MUICommand.LayoutStyle_Tranditional:
                    path = "Command.Config.LayoutStyle.Tranditional";
                    icon = "Tranditional.png";
                    break;
                case Enum_MUICommand.PlaneSystem:
                    path = "Command.Config.Pulse.PlaneSystem";
                    icon = "Plane.png";
                    break;
                // This is a dialog key outside the Command. prefix, and it shares Plane.png with
                // ConfigPulsePlane.
                case Enum_MUICommand.PlsVirtualAxisSetting:
                    path = "Dialog.PlsVirtualAxis";
                    icon = "Plane.png";
                    break;
                // The Config letters C, P and A are distinct among these three settings.
                case Enum_MUICommand.CommSetting:
                    path = "Command.Config.CommSetting";
                    icon = "ComSetting.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.PlcSetting:
                    path = "Command.Config.PlcSetting";
                    icon = "PlcSetting.png";
                    menukey = "P";
                    break;
                case Enum_MUICommand.AppSetting:
                    path = "Command.Config.AppSetting";
                    // AppSetting.png is also the icon of UDV_ProjectProperties. AppSetting is
                    // listed in HasDarkIcon and UDV_ProjectProperties is not.
                    icon = "AppSetting.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.Help:
                    path = "Command.Help.Help";
                    // Help, Webside and About each have an icon but no letter, and none reports
                    // true from HasDarkIcon.
                    icon = "Help.png";
                    break;
                case Enum_MUICommand.Webside:
                    path = "Command.Help.Webside";
                    icon = "Web.png";
                    break;
                case Enum_MUICommand.About:
                    path = "Command.Help.About";
                    icon = "About.png";
                    break;
                // The three variable-table context menus use parallel key branches. They share the
                // generic AddRow.png, RemoveRow.png, AddMulti.png and Find.png, and only the table
                // and wizard icons differ.
                case Enum_MUICommand.ValElemListAdd:
                    path = "Command.ValElem.AddTable";
                    icon = "ValElemListAdd.png";
                    break;
                case Enum_MUICommand.ValElemItemAdd:
                    path = "Command.ValElem.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValElemItemMultiAdd:
                    path = "Command.ValElem.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.ValElemListRemove:
                    path = "Command.ValElem.RemoveTable";
                    icon = "ValElemListRemove.png";
                    break;
                case Enum_MUICommand.ValElemItemRemove:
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
                case Enum_MUICommand.ValElemUsedVisibleOnly:
                    path = "Command.ValElem.ShowUsedOnly";
                    // The two visibility filters, used-only and comment-only, exist only in the
                    // ValElem group. The ValInit and ValMoni groups have no matching cases.
                    icon = "ShowUsedOnly.png";
                    break;
                case Enum_MUICommand.ValElemCommentVisibleOnly:
                    path = "Command.ValElem.ShowCommentOnly";
                    icon = "ShowCommentOnly.png";
                    break;
                case Enum_MUICommand.ValInitListAdd:
                    path = "Command.ValInit.AddTable";
                    icon = "ValInitListAdd.png";
                    break;
                case Enum_MUICommand.ValInitItemAdd:
                    path = "Command.ValInit.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValInitListRemove:
                    path = "Command.ValInit.RemoveTable";
                    icon = "ValInitListRemove.png";
                    break;
                case Enum_MUICommand.ValInitItemRemove:
                    path = "Command.ValInit.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ValInitLoadPlc:
                    path = "Command.ValInit.LoadPlc";
                    // ValInitLoadPlc is the only table command with LoadMemory.png. ValInit also
                    // has no MultiAdd case, unlike ValElem and ValMoni.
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
                case Enum_MUICommand.ValMoniListAdd:
                    path = "Command.ValMoni.AddTable";
                    icon = "ValMoniListAdd.png";
                    break;
                case Enum_MUICommand.ValMoniItemAdd:
                    path = "Command.ValMoni.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValMoniMultiAdd:
                    path = "Command.ValMoni.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.ValMoniQuickAdd:
                    // QuickAdd has no icon, unlike MultiAdd just before it.
                    path = "Command.ValMoni.QuickAdd";
                    break;
                case Enum_MUICommand.ValMoniWizard:
                    path = "Command.ValMoni.Wizard";
                    icon = "ValMoniWizard.png";
                    break;
                case Enum_MUICommand.ValMoniListRemove:
                    path = "Command.ValMoni.RemoveTable";
                    icon = "ValMoniListRemove.png";
                    break;
                case Enum_MUICommand.ValMoniItemRemove:
                    path = "Command.ValMoni.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ValMoniSearch:
                    path = "Command.ValMoni.Search";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.ValMoniClearTable:
                    // From ClearTable to UnlockAll the monitor-table commands carry only a path.
                    // The similar commands Unlock, UnlockAll, SetValue and SetValueAll further
                    // down read separate keys under Command.Monitor, so the two sets of text are
                    // localised independently.
                    path = "Command.ValMoni.ClearTable";
                    break;
                case Enum_MUICommand.ValMoniListRemoveAll:
                    path = "Command.ValMoni.RemoveAllTables";
                    break;
                case Enum_MUICommand.ValMoniSetValue:
                    path = "Command.ValMoni.SetValue";
                    break;
                case Enum_MUICommand.ValMoniSetAllValue:
                    path = "Command.ValMoni.SetAllValues";
                    break;
                case Enum_MUICommand.ValMoniLockOn:
                    path = "Command.ValMoni.LockOn";
                    break;
                case Enum_MUICommand.ValMoniLockOff:
                    path = "Command.ValMoni.LockOff";
                    break;
                case Enum_MUICommand.ValMoniUnlock:
                    path = "Command.ValMoni.Unlock";
                    break;
                case Enum_MUICommand.ValMoniUnlockAll:
                    path = "Command.ValMoni.UnlockAll";
                    break;
                // This group borrows the monitor-table icons ValMoniListAdd.png,
                // ValMoniListRemove.png and ValMoniWizard.png.
                case Enum_MUICommand.ListAdd:
                    // This group mirrors ValMoni's add, multi-add, remove, wizard and search
                    // commands under its own key branch. Its text can differ from the ValMoni text
                    // while its icons stay identical to theirs.
                    path = "Command.ListCommnad.AddTable";
                    icon = "ValMoniListAdd.png";
                    break;
                case Enum_MUICommand.ItemAdd:
                    path = "Command.ListCommnad.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ItemMultiAdd:
                    path = "Command.ListCommnad.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.ListRemove:
                    path = "Command.ListCommnad.RemoveTable";
                    icon = "ValMoniListRemove.png";
                    break;
                case Enum_MUICommand.ItemRemove:
                    path = "Command.ListCommnad.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.Wizard:
                    path = "Command.ListCommnad.Wizard";
                    icon = "ValMoniWizard.png";
                    break;
                case Enum_MUICommand.Search:
                    path = "Command.ListCommnad.Search";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.LadArgAdd:
                    // The argument rows reuse the generic AddRow.png and RemoveRow.png, and
                    // neither is in HasDarkIcon.
                    path = "Command.Lad.Arg.Add";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.LadArgRemove:
                    path = "Command.Lad.Arg.Remove";
                    icon = "RemoveRow.png";
                    break;
                // Cut, copy, paste and delete take A to D, and the UnitOperation header takes E.
                case Enum_MUICommand.UnitCut:
                    path = "Command.Lad.UnitCut";
                    icon = "Cut.png";
                    // The letter run carries on past the UnitOperation header. After UnitCut A to
                    // GI_UnitOperation E come GI_RowInsert F, RowDelete G, GI_ColInsert H,
                    // ColDelete I, GI_NetInsert J, NetDelete K, NetCut L, NetCopy M, NetMerge N
                    // and NetSplit O. The RowInsert5 and NetInsert5 entries take no letter and sit
                    // outside the run.
                    menukey = "A";
                    break;
                case Enum_MUICommand.UnitCopy:
                    path = "Command.Lad.UnitCopy";
                    icon = "Copy.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.UnitPaste:
                    path = "Command.Lad.UnitPaste";
                    icon = "Paste.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.UnitDelete:
                    path = "Command.Lad.UnitDelete";
                    // Delete.png is shared with CtxMenu_Delete and CodeSysV3_RemoveLibrary, and
                    // none of the three is in HasDarkIcon.
                    icon = "Delete.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.GI_UnitOperation:
                    path = "Command.Lad.UnitOperation";
                    // This header gets a letter but no icon. The eight Line and Move entries,
                    // whose keys sit beneath Command.Lad.UnitOperation, restart their own run at
                    // A.
                    menukey = "E";
                    break;
                // The four Line commands use Control with an arrow and the four Push commands use
                // Control|Shift with the same arrow, so Shift alone separates each pair. Letters A
                // to H run through these eight in order.
                case Enum_MUICommand.LineUp:
                    path = "Command.Lad.UnitOperation.LineUp";
                    icon = "Lad/LineUp.png";
                    // The method only reports the Key and ModifierKeys pair and does not register
                    // a gesture. A clash between this Control+Up and another command given the
                    // same pair would not be noticed here.
                    key = Key.Up;
                    mkey = ModifierKeys.Control;
                    menukey = "A";
                    break;
                case Enum_MUICommand.LineDown:
                    path = "Command.Lad.UnitOperation.LineDown";
                    icon = "Lad/LineDown.png";
                    key = Key.Down;
                    mkey = ModifierKeys.Control;
                    menukey = "B";
                    break;
                case Enum_MUICommand.LineLeft:
                    path = "Command.Lad.UnitOperation.LineLeft";
                    icon = "Lad/LineLeft.png";
                    key = Key.Left;
                    mkey = ModifierKeys.Control;
                    menukey = "C";
                    break;
                case Enum_MUICommand.LineRight:
                    path = "Command.Lad.UnitOperation.LineRight";
                    icon = "Lad/LineRight.png";
                    key = Key.Right;
                    mkey = ModifierKeys.Control;
                    menukey = "D";
                    break;
                // The Push commands read their text from the MoveUp, MoveDown, MoveLeft and
                // MoveRight keys.
                case Enum_MUICommand.MoveUp:
                    path = "Command.Lad.UnitOperation.MoveUp";
                    icon = "Lad/PushUp.png";
                    key = Key.Up;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "E";
                    break;
                case Enum_MUICommand.MoveDown:
                    path = "Command.Lad.UnitOperation.MoveDown";
                    icon = "Lad/PushDown.png";
                    key = Key.Down;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "F";
                    break;
                case Enum_MUICommand.MoveLeft:
                    path = "Command.Lad.UnitOperation.MoveLeft";
                    icon = "Lad/PushLeft.png";
                    key = Key.Left;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "G";
                    break;
                case Enum_MUICommand.MoveRight:
                    path = "Command.Lad.UnitOperation.MoveRight";
                    icon = "Lad/PushRight.png";
                    key = Key.Right;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "H";
                    break;
                case Enum_MUICommand.GI_RowInsert:
                    // Command.Lad.RowInsert is separate from the Edit menu's
                    // Command.Edit.Insert.Row. The Lad context menu and the Edit menu can
                    // therefore word the same row insertion differently.
                    path = "Command.Lad.RowInsert";
                    icon = "AddRow.png";
                    menukey = "F";
                    break;
                // The five-row inserts have no letter, and every variant shares AddRow.png. The
                // five-network inserts below follow the same pattern with AddNetwork.png.
                case Enum_MUICommand.GI_RowInsert5:
                    path = "Command.Lad.RowInsert5";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.RowInsertBefore5:
                    path = "Command.Lad.RowInsert5.Before";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.RowInsertAfter5:
                    path = "Command.Lad.RowInsert5.After";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.RowInsertEnd5:
                    path = "Command.Lad.RowInsert5.End";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.RowDelete:
                    path = "Command.Lad.RowDelete";
                    icon = "RemoveRow.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.GI_ColInsert:
                    path = "Command.Lad.ColInsert";
                    icon = "AddColumn.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.ColDelete:
                    path = "Command.Lad.ColDelete";
                    icon = "RemoveColumn.png";
                    menukey = "I";
                    break;
                case Enum_MUICommand.GI_NetInsert:
                    path = "Command.Lad.NetInsert";
                    icon = "AddNetwork.png";
                    menukey = "J";
                    break;
                case Enum_MUICommand.GI_NetInsert5:
                    path = "Command.Lad.NetInsert5";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.NetInsertBefore5:
                    path = "Command.Lad.NetInsert5.Before";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.NetInsertAfter5:
                    path = "Command.Lad.NetInsert5.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.NetInsertEnd5:
                    path = "Command.Lad.NetInsert5.End";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.NetDelete:
                    path = "Command.Lad.NetDelete";
                    icon = "RemoveNetwork.png";
                    menukey = "K";
                    break;

                case Enum_MUICommand.NetCut:
                    path = "Command.Lad.NetCut";
                    icon = "Cut.png";
                    menukey = "L";
                    break;
                case Enum_MUICommand.NetCopy:
                    path = "Command.Lad.NetCopy";
                    icon = "Copy.png";
                    menukey = "M";
                    break;
                case Enum_MUICommand.NetMerge:
                    path = "Command.Lad.NetMerge";
                    // NetMerge and NetSplit use Lad/ images, and both report true from
                    // HasDarkIcon.
                    icon = "Lad/MergeNetwork.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.NetSplit:
                    path = "Command.Lad.NetSplit";
                    icon = "Lad/SplitNetwork.png";
                    menukey = "O";
                    break;
                // The comment and expand/collapse header commands carry no icon, so callers get an
                // empty icon name.
                case Enum_MUICommand.GI_LineComment:
                    path = "Command.Lad.LineComment";
                    break;
                case Enum_MUICommand.LineCommentBefore:
                    path = "Command.Lad.LineComment.Before";
                    break;
                case Enum_MUICommand.LineCommentAfter:
                    path = "Command.Lad.LineComment.After";
                    break;
                case Enum_MUICommand.LineCommentEnd:
                    path = "Command.Lad.LineComment.End";
                    break;
                case Enum_MUICommand.GI_UnitComment:
                    path = "Command.Lad.UnitComment";
                    break;
                case Enum_MUICommand.UnitCommentBefore:
                    path = "Command.Lad.UnitComment.Before";
                    break;
                case Enum_MUICommand.UnitCommentAfter:
                    path = "Command.Lad.UnitComment.After";
                    break;
                case Enum_MUICommand.GI_ExpandCollapse:
                    path = "Command.Lad.ExpandCollapse";
                    break;
                case Enum_MUICommand.Expand:
                    path = "Command.Lad.ExpandCollapse.Expand";
                    // The four expand and collapse icons use the Lad/ prefix, but none is listed
                    // in HasDarkIcon. The Lad/ Line, Push, Merge and Split icons, by contrast, are
                    // listed.
                    icon = "Lad/Expand.png";
                    break;
                case Enum_MUICommand.Collapse:
                    path = "Command.Lad.ExpandCollapse.Collapse";
                    icon = "Lad/Collapse.png";
                    break;
                case Enum_MUICommand.ExpandAll:
                    path = "Command.Lad.ExpandCollapse.ExpandAll";
                    icon = "Lad/ExpandAll.png";
                    break;
                case Enum_MUICommand.CollapseAll:
                    path = "Command.Lad.ExpandCollapse.CollapseAll";
                    icon = "Lad/CollapseAll.png";
                    break;
                // These standalone commands supply only a key. The icon, shortcut and letter stay
                // at their reset values.
                case Enum_MUICommand.NetDisable:
                    path = "Command.Lad.NetDisable";
                    break;
                case Enum_MUICommand.CodeStatics:
                    path = "Command.CodeStatics";
                    break;
                case Enum_MUICommand.InitializeAuxiliaries:
                    path = "Command.InitializeAuxiliaries";
                    break;
                case Enum_MUICommand.RecoveryThumb2:
                    path = "Command.RecoveryThumb2";
                    break;
                case Enum_MUICommand.DocumentImageRedraw:
                    path = "Command.DocumentImageRedraw";
                    break;
                case Enum_MUICommand.DisasmFullBinaryCode:
                    path = "Command.DisasmFullBinaryCode";
                    break;
                case Enum_MUICommand.TrainerSetGenerate:
                    path = "Command.TrainerSetGenerate";
                    break;
                case Enum_MUICommand.OpenAIConfig:
                    path = "Command.OpenAIConfig";
                    break;
                case Enum_MUICommand.AI_GenerateCProgram:
                    // This key sits beside the Command.AI.FixError keys near the end of the
                    // switch. It has no icon, while both FixError entries use AIFixing.png.
                    path = "Command.AI.GenerateCProgram";
                    break;
                // The navigation commands carry only text, and no shortcut data is supplied here.
                case Enum_MUICommand.ColumnHome:
                    path = "Command.Lad.ColumnHome";
                    break;
                case Enum_MUICommand.ColumnEnd:
                    path = "Command.Lad.ColumnEnd";
                    break;
                case Enum_MUICommand.RowHome:
                    path = "Command.Lad.RowHome";
                    break;
                case Enum_MUICommand.RowEnd:
                    path = "Command.Lad.RowEnd";
                    break;
                case Enum_MUICommand.PageUp:
                    path = "Command.Lad.PageUp";
                    break;
                case Enum_MUICommand.PageDown:
                    path = "Command.Lad.PageDown";
                    break;
                case Enum_MUICommand.ProgramPrevious:
                    path = "Command.Lad.ProgramPrevious";
                    break;
                case Enum_MUICommand.ProgramNext:
                    path = "Command.Lad.ProgramNext";
                    break;
                // The SFC icons sit in the "Sfc/" subfolder. The HLine and Opt cases read the
                // HLine1 and HLine2 keys, which match their icon file names.
                case Enum_MUICommand.SfcInsertStep:
                    path = "Command.Sfc.Insert.Step";
                    // All six Sfc inserts appear both in HasDarkIcon and in RegistHotKeyPrint, so
                    // RegistHotKeyPrint adds one light and one dark image for each.
                    icon = "Sfc/Step.png";
                    break;
                case Enum_MUICommand.SfcInsertTran:
                    path = "Command.Sfc.Insert.Tran";
                    icon = "Sfc/Tran.png";
                    break;
                case Enum_MUICommand.SfcInsertJump:
                    path = "Command.Sfc.Insert.Jump";
                    icon = "Sfc/Jump.png";
                    break;
                case Enum_MUICommand.SfcInsertVLine:
                    path = "Command.Sfc.Insert.VLine";
                    icon = "Sfc/VLine.png";
                    break;
                case Enum_MUICommand.SfcInsertHLine1:
                    path = "Command.Sfc.Insert.HLine1";
                    icon = "Sfc/HLine1.png";
                    break;
                case Enum_MUICommand.SfcInsertHLine2:
                    path = "Command.Sfc.Insert.HLine2";
                    icon = "Sfc/HLine2.png";
                    break;
                case Enum_MUICommand.CtxMenu_Rename:
                    // Of the context-menu entries, CtxMenu_Delete is the one with an icon. Rename,
                    // Properties, the three Add entries, ShowAllItems and CreateParamsFunc carry
                    // only a path.
                    path = "Command.CtxMenu.Rename";
                    break;
                case Enum_MUICommand.CtxMenu_Delete:
                    path = "Command.CtxMenu.Delete";
                    icon = "Delete.png";
                    break;
                case Enum_MUICommand.CtxMenu_Properties:
                    path = "Command.CtxMenu.Properties";
                    break;
                case Enum_MUICommand.CtxMenu_Add:
                    path = "Command.CtxMenu.Add";
                    break;
                case Enum_MUICommand.CtxMenu_AddItem:
                    path = "Command.CtxMenu.AddItem";
                    break;
                case Enum_MUICommand.CtxMenu_AddFolder:
                    path = "Command.CtxMenu.AddFolder";
                    break;
                case Enum_MUICommand.CtxMenu_ShowAllItems:
                    path = "Command.CtxMenu.ShowAllItems";
                    break;
                case Enum_MUICommand.ScrollBar_LineUp:
                    // The thirteen ScrollBar_ values each read their own key under
                    // Command.ScrollBar and set nothing else. These keys are separate from the Lad
                    // PageUp and PageDown keys.
                    path = "Command.ScrollBar.LineUp";
                    break;
                case Enum_MUICommand.ScrollBar_LineDown:
                    path = "Command.ScrollBar.LineDown";
                    break;
                case Enum_MUICommand.ScrollBar_LineLeft:
                    path = "Command.ScrollBar.LineLeft";
                    break;
                case Enum_MUICommand.ScrollBar_LineRight:
                    path = "Command.ScrollBar.LineRight";
                    break;
                case Enum_MUICommand.ScrollBar_PageUp:
                    path = "Command.ScrollBar.PageUp";
                    break;
                case Enum_MUICommand.ScrollBar_PageDown:
                    path = "Command.ScrollBar.PageDown";
                    break;
                case Enum_MUICommand.ScrollBar_PageLeft:
                    path = "Command.ScrollBar.PageLeft";
                    break;
                case Enum_MUICommand.ScrollBar_PageRight:
                    path = "Command.ScrollBar.PageRight";
                    break;
                case Enum_MUICommand.ScrollBar_LeftEnd:
                    path = "Command.ScrollBar.LeftEnd";
                    break;
                case Enum_MUICommand.ScrollBar_RightEnd:
                    path = "Command.ScrollBar.RightEnd";
                    break;
                case Enum_MUICommand.ScrollBar_Top:
                    path = "Command.ScrollBar.Top";
                    break;
                case Enum_MUICommand.ScrollBar_Bottom:
                    path = "Command.ScrollBar.Bottom";
                    break;
                case Enum_MUICommand.ScrollBar_Here:
                    path = "Command.ScrollBar.Here";
                    break;
                case Enum_MUICommand.Dock_Float:
                    path = "Command.Dock.Float";
                    break;
                case Enum_MUICommand.Dock_Hide:
                    path = "Command.Dock.Hide";
                    break;
                case Enum_MUICommand.Dock_Pinned:
                    path = "Command.Dock.Pinned";
                    break;
                case Enum_MUICommand.Dock_AutoHide:
                    path = "Command.Dock.AutoHide";
                    break;
                case Enum_MUICommand.MainTab_Float:
                    path = "Command.MainTab.Float";
                    break;
                case Enum_MUICommand.MainTab_Pinned:
                    path = "Command.MainTab.Pinned";
                    break;
                case Enum_MUICommand.MainTab_MoveHorizontal:
                    path = "Command.MainTab.MoveHorizontal";
                    break;
                case Enum_MUICommand.MainTab_MoveVertical:
                    path = "Command.MainTab.MoveVertical";
                    break;
                case Enum_MUICommand.StFixingError:
                    path = "Command.STB.StFixingError";
                    break;
                case Enum_MUICommand.StbShowInTab:
                    path = "Command.STB.ShowInTab";
                    break;
                // The Modbus row commands reuse the generic row icons and separate up, down, top
                // and bottom icons.
                case Enum_MUICommand.ModbusItemCreate:
                    path = "Command.Modbus.Create";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ModbusItemInsert:
                    path = "Command.Modbus.Insert";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ModbusItemRemove:
                    path = "Command.Modbus.Remove";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ModbusItemUp:
                    path = "Command.Modbus.Up";
                    icon = "Up.png";
                    break;
                case Enum_MUICommand.ModbusItemDown:
                    path = "Command.Modbus.Down";
                    icon = "Down.png";
                    break;
                case Enum_MUICommand.ModbusItemFirst:
                    path = "Command.Modbus.First";
                    icon = "Topside.png";
                    break;
                case Enum_MUICommand.ModbusItemLast:
                    path = "Command.Modbus.Last";
                    icon = "Bottomside.png";
                    break;
                case Enum_MUICommand.FbdInsertAnd:
                    path = "Command.Fbd.Insert.And";
                    // And.png has no FBD prefix, while Or uses FBDOr.png. Both entries are in
                    // HasDarkIcon and in RegistHotKeyPrint.
                    icon = "And.png";
                    break;
                case Enum_MUICommand.FbdInsertOr:
                    path = "Command.Fbd.Insert.Or";
                    icon = "FBDOr.png";
                    break;
                // NOT, Imme, SetBit and ResetBit read Argument.Convert keys, and the last three
                // share FBDRectMep.png. SetBit reads the rising-edge key and ResetBit the
                // falling-edge key.
                case Enum_MUICommand.FbdConvertNot:
                    path = "Command.Fbd.Argument.ConvertNot";
                    icon = "FBDRectNot.png";
                    break;
                case Enum_MUICommand.FbdConvertImme:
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
                // Before, After and End share FBDRectAdd.png, so only the key separates them.
                case Enum_MUICommand.FbdInsertArgumentBefore:
                    path = "Command.Fbd.Argument.InsertBefore";
                    // The three insert-argument entries report true from HasDarkIcon.
                    // FbdRemoveArgument and the four Convert entries report false.
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.FbdInsertArgumentAfter:
                    path = "Command.Fbd.Argument.InsertAfter";
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.FbdInsertArgumentEnd:
                    path = "Command.Fbd.Argument.InsertEnd";
                    icon = "FBDRectAdd.png";
                    break;
                case Enum_MUICommand.FbdRemoveArgument:
                    path = "Command.Fbd.Argument.Remove";
                    icon = "FBDRectRemove.png";
                    break;
                case Enum_MUICommand.SymbolCreate:
                    // The Symbol, DataGrid and Monitor commands in this stretch carry only a path,
                    // so GetInfo returns an empty icon and letter and a null gesture for each.
                    path = "Command.Symbol.Create";
                    break;
                case Enum_MUICommand.SymbolModify:
                    path = "Command.Symbol.Modify";
                    break;
                case Enum_MUICommand.SymbolSelect:
                    path = "Command.Symbol.Select";
                    break;
                case Enum_MUICommand.SymbolChangeValue:
                    path = "Command.Symbol.ChangeValue";
                    break;
                case Enum_MUICommand.SymbolSwitchOn:
                    path = "Command.Symbol.SwitchOn";
                    break;
                case Enum_MUICommand.SymbolSwitchOff:
                    path = "Command.Symbol.SwitchOff";
                    break;
                case Enum_MUICommand.SymbolUnforce:
                    path = "Command.Symbol.Unforce";
                    break;
                case Enum_MUICommand.SymbolUnforceAll:
                    path = "Command.Symbol.UnforceAll";
                    break;
                case Enum_MUICommand.DataGrid_MoveUp:
                    path = "Command.DataGrid.MoveUp";
                    break;
                case Enum_MUICommand.DataGrid_MoveDown:
                    path = "Command.DataGrid.MoveDown";
                    break;
                case Enum_MUICommand.DataGrid_MoveTop:
                    path = "Command.DataGrid.MoveTop";
                    break;
                case Enum_MUICommand.DataGrid_MoveBottom:
                    path = "Command.DataGrid.MoveBottom";
                    break;
                case Enum_MUICommand.DataGrid_Insert:
                    path = "Command.DataGrid.Insert";
                    break;
                case Enum_MUICommand.DataGrid_Remove:
                    path = "Command.DataGrid.Remove";
                    break;
                case Enum_MUICommand.DataGrid_Create:
                    path = "Command.DataGrid.Create";
                    break;
                case Enum_MUICommand.Unlock:
                    path = "Command.Monitor.Unlock";
                    break;
                case Enum_MUICommand.UnlockAll:
                    path = "Command.Monitor.UnlockAll";
                    break;
                case Enum_MUICommand.SetValue:
                    path = "Command.Monitor.SetValue";
                    break;
                case Enum_MUICommand.SetValueAll:
                    path = "Command.Monitor.SetValueAll";
                    break;
                // These eleven instruction commands are among those that RegistHotKeyPrint
                // registers, and they take their icons from the "Lad/" subfolder.
                case Enum_MUICommand.InsertLD:
                    path = "Command.Lad.LD";
                    // No other case uses these Lad/F… or Lad/SF… names, and all eleven are
                    // distinct. GetInfo gives these commands no Key or ModifierKeys, so the images
                    // RegistHotKeyPrint adds for them are not matched by a gesture reported here.
                    icon = "Lad/F2.png";
                    break;
                case Enum_MUICommand.InsertLDI:
                    path = "Command.Lad.LDI";
                    icon = "Lad/F3.png";
                    break;
                case Enum_MUICommand.InsertLDIM:
                    path = "Command.Lad.LDIM";
                    icon = "Lad/SF2.png";
                    break;
                case Enum_MUICommand.InsertLDIIM:
                    path = "Command.Lad.LDIIM";
                    icon = "Lad/SF3.png";
                    break;
                case Enum_MUICommand.InsertLDP:
                    path = "Command.Lad.LDP";
                    icon = "Lad/F5.png";
                    break;
                case Enum_MUICommand.InsertLDF:
                    path = "Command.Lad.LDF";
                    icon = "Lad/F6.png";
                    break;
                case Enum_MUICommand.InsertMEP:
                    path = "Command.Lad.MEP";
                    icon = "Lad/SF5.png";
                    break;
                case Enum_MUICommand.InsertMEF:
                    path = "Command.Lad.MEF";
                    icon = "Lad/SF6.png";
                    break;
                case Enum_MUICommand.InsertINV:
                    path = "Command.Lad.INV";
                    icon = "Lad/F7.png";
                    break;
                case Enum_MUICommand.InsertOUT:
                    path = "Command.Lad.OUT";
                    icon = "Lad/F8.png";
                    break;
                case Enum_MUICommand.InsertOUTIM:
                    path = "Command.Lad.OUTIM";
                    icon = "Lad/SF8.png";
                    break;
                // The help browser commands reuse Previous.png, Next.png, Home.png and Print.png
                // from other commands.
                case Enum_MUICommand.HelpWeb_Back:
                    path = "Command.HelpWeb.Back";
                    // Previous.png and Next.png are shared with ProjectCompareLookingPrevious and
                    // ProjectCompareLookingNext. Only the HelpWeb pair is listed in HasDarkIcon.
                    icon = "Previous.png";
                    break;
                case Enum_MUICommand.HelpWeb_Next:
                    path = "Command.HelpWeb.Next";
                    icon = "Next.png";
                    break;
                case Enum_MUICommand.HelpWeb_Home:
                    path = "Command.HelpWeb.Home";
                    icon = "Home.png";
                    break;
                case Enum_MUICommand.HelpWeb_Print:
                    path = "Command.HelpWeb.Print";
                    icon = "Print.png";
                    break;
                case Enum_MUICommand.ToplineBar_AutoHideToolBar:
                    // Of the five topline entries, ShowContextMenu is the one with an icon, and it
                    // is also the one listed in HasDarkIcon.
                    path = "Command.Topline.AutoHide";
                    break;
                case Enum_MUICommand.ToplineBar_ShowContextMenu:
                    path = "Command.Topline.ShowContextMenu";
                    // The "../" prefix steps out of the default icon folder into a sibling folder.
                    // The same form is used by every icon name that starts with "../".
                    icon = "../Toplines/Setting.png";
                    break;
                case Enum_MUICommand.ToplineBar_Upside:
                    path = "Command.Topline.Upside";
                    break;
                case Enum_MUICommand.ToplineBar_Downside:
                    path = "Command.Topline.Downside";
                    break;
                case Enum_MUICommand.ToplineBar_Setting:
                    path = "Command.Topline.Setting";
                    break;
                case Enum_MUICommand.GI_ProjectCompare:
                    // The header reads Command.Compare with no icon. The eight compare commands
                    // below, from ShowWindow to Close, each have one, and none is in HasDarkIcon.
                    path = "Command.Compare";
                    break;
                // The Compare commands reuse the Open, Upload, Find, Previous, Next, Home and
                // Close icons.
                case Enum_MUICommand.ProjectCompareShowWindow:
                    path = "Command.Compare.ShowWindow";
                    icon = "Compare.png";
                    break;
                case Enum_MUICommand.ProjectCompareFromLocalFile:
                    path = "Command.Compare.Open";
                    icon = "Open.png";
                    break;
                case Enum_MUICommand.ProjectCompareFromUpload:
                    path = "Command.Compare.Upload";
                    icon = "Upload.png";
                    break;
                case Enum_MUICommand.ProjectCompareLooking:
                    path = "Command.Compare.Looking";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.ProjectCompareLookingPrevious:
                    path = "Command.Compare.Looking.Previous";
                    icon = "Previous.png";
                    break;
                case Enum_MUICommand.ProjectCompareLookingNext:
                    path = "Command.Compare.Looking.Next";
                    icon = "Next.png";
                    break;
                case Enum_MUICommand.ProjectCompareHome:
                    path = "Command.Compare.Home";
                    // Home.png is shared with HelpWeb_Home, and neither is in HasDarkIcon.
                    icon = "Home.png";
                    break;
                case Enum_MUICommand.ProjectCompareClose:
                    path = "Command.Compare.Close";
                    icon = "Close.png";
                    break;
                // Network and NetworkAfter share AddNetwork.png, and EnterBlock and EmptyBlock
                // share CalcBlock.png.
                case Enum_MUICommand.CodeSysV3_InsertNetworkBefore:
                    // The Before case reads the bare Insert.Network key, while After reads
                    // Insert.Network.After, so no separate Network.Before entry exists to
                    // localise. Before is listed in HasDarkIcon and After is not, though both use
                    // AddNetwork.png.
                    path = "Command.CodeSysV3.Insert.Network";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertNetworkAfter:
                    path = "Command.CodeSysV3.Insert.Network.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertLabel:
                    path = "Command.CodeSysV3.Insert.Label";
                    break;
                case Enum_MUICommand.CodeSysV3_SwitchSegmentCommentStatus:
                    path = "Command.CodeSysV3.SwitchSegmentCommentStatus";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertCalculateBlock:
                    path = "Command.CodeSysV3.Insert.CalculateBlock";
                    // Of the two calculate-block entries that share this image,
                    // InsertCalculateBlock is listed in HasDarkIcon and InsertEmptyCalculateBlock
                    // is not.
                    icon = "../Tree/CalcBlock.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertEmptyCalculateBlock:
                    path = "Command.CodeSysV3.Insert.EmptyCalculateBlock";
                    icon = "../Tree/CalcBlock.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN:
                    path = "Command.CodeSysV3.Insert.FunctionBlockWithEN";
                    icon = "../Tree/EnBlock.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertExecuteBox:
                    path = "Command.CodeSysV3.Insert.ExecuteBox";
                    icon = "../Tree/ExecuteBox.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertCoil:
                    path = "Command.CodeSysV3.Insert.Coil";
                    // HasDarkIcon lists Coil, Set, Reset, Contact, ReverseContact, ParallelContact
                    // and ReverseParallelContact from this stretch. It leaves out RightContact,
                    // UpwardParallelContact, Reverse, EdgeDetect, SetAndReset and InsertOutput,
                    // although each of them has an icon here.
                    icon = "../Codesys/Coil.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertSet:
                    path = "Command.CodeSysV3.Insert.Set";
                    icon = "../Codesys/Set.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertReset:
                    path = "Command.CodeSysV3.Insert.Reset";
                    icon = "../Codesys/Reset.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertJump:
                    path = "Command.CodeSysV3.Insert.Jump";
                    icon = "../Tree/Jump.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertReturn:
                    path = "Command.CodeSysV3.Insert.Return";
                    icon = "../Tree/Return.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertContact:
                    path = "Command.CodeSysV3.Insert.Contact";
                    icon = "../Codesys/Contact.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertReverseContact:
                    path = "Command.CodeSysV3.Insert.ReverseContact";
                    icon = "../Codesys/ContactReverse.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertRightContact:
                    path = "Command.CodeSysV3.Insert.RightContact";
                    icon = "../Codesys/ContactRight.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertParallelContact:
                    path = "Command.CodeSysV3.Insert.ParallalContact";
                    icon = "../Codesys/ContactParallel.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertReverseParallelContact:
                    path = "Command.CodeSysV3.Insert.ReverseParallalContact";
                    icon = "../Codesys/ContactParallelReverse.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertUpwardParallelContact:
                    path = "Command.CodeSysV3.Insert.UpwardParallalContact";
                    icon = "../Codesys/ContactParallelTop.png";
                    break;
                case Enum_MUICommand.CodeSysV3_TurnTo:
                    // TurnTo has no icon, while the three Change entries after it each use a
                    // ../Codesys/ image.
                    path = "Command.CodeSysV3.TurnTo";
                    break;
                case Enum_MUICommand.CodeSysV3_Reverse:
                    path = "Command.CodeSysV3.Change.Reverse";
                    icon = "../Codesys/Reverse.png";
                    break;
                case Enum_MUICommand.CodeSysV3_EdgeDetect:
                    path = "Command.CodeSysV3.Change.EdgeDetect";
                    icon = "../Codesys/Edge.png";
                    break;
                case Enum_MUICommand.CodeSysV3_SetAndReset:
                    path = "Command.CodeSysV3.Change.SetAndReset";
                    icon = "../Codesys/SetReset.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertInput:
                    path = "Command.CodeSysV3.Insert.Input";
                    icon = "../Tree/Input.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertOutput:
                    path = "Command.CodeSysV3.Insert.Output";
                    icon = "../Tree/Output.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertBranch:
                    path = "Command.CodeSysV3.Insert.Branch";
                    icon = "../Tree/Branch.png";
                    break;
                case Enum_MUICommand.CodeSysV3_InsertAssignment:
                    path = "Command.CodeSysV3.Insert.Assignment";
                    icon = "../Tree/Var.png";
                    break;
                // The Create, SFC, CFC toolbox and monitor-table commands below supply only a key.
                case Enum_MUICommand.CodeSysV3_CreateObject:
                    path = "Command.CodeSysV3.Create";
                    break;
                case Enum_MUICommand.CodeSysV3_CreatePOU:
                    path = "Command.CodeSysV3.Create.POU";
                    break;
                case Enum_MUICommand.CodeSysV3_CreateAction:
                    path = "Command.CodeSysV3.Create.Action";
                    break;
                case Enum_MUICommand.CodeSysV3_CreateMethod:
                    path = "Command.CodeSysV3.Create.Method";
                    break;
                case Enum_MUICommand.CodeSysV3_CreateProperty:
                    path = "Command.CodeSysV3.Create.Property";
                    break;
                case Enum_MUICommand.CodeSysV3_CreateTransform:
                    path = "Command.CodeSysV3.Create.Transform";
                    break;
                case Enum_MUICommand.CodeSysV3_CreateFolder:
                    path = "Command.CodeSysV3.Create.Folder";
                    break;
                case Enum_MUICommand.CodeSysV3_CreateDataType:
                    path = "Command.CodeSysV3.Create.DataType";
                    break;
                case Enum_MUICommand.CodeSysV3_CreateVisualization:
                    path = "Command.CodeSysV3.Create.Visualization";
                    break;
                case Enum_MUICommand.CodeSysV3_RenameObject:
                    path = "Command.CodeSysV3.Rename";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInitStep:
                    path = "Command.CodeSysV3.Sfc.InitStep";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcAddEntryAction:
                    path = "Command.CodeSysV3.Sfc.Insert.EntryAction";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcAddExitAction:
                    path = "Command.CodeSysV3.Sfc.Insert.ExitAction";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertStepTran:
                    path = "Command.CodeSysV3.Sfc.Insert.StepTran";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertStepTranAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.StepTran.After";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcParallel:
                    path = "Command.CodeSysV3.Sfc.Parallel";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcAlternative:
                    path = "Command.CodeSysV3.Sfc.Alternative";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertBranch:
                    path = "Command.CodeSysV3.Sfc.Insert.Branch";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertBranchAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.Branch.After";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertAssocienceAction:
                    path = "Command.CodeSysV3.Sfc.Insert.AssocienceAction";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertAssocienceActionAfter:
                    path = "Command.CodeSysV3.Sfc.Insert.AssocienceAction.After";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertMacro:
                    path = "Command.CodeSysV3.Sfc.Macro.Insert";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcInsertMacroAfter:
                    path = "Command.CodeSysV3.Sfc.Macro.Insert.After";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcEnterMacro:
                    path = "Command.CodeSysV3.Sfc.Macro.Enter";
                    break;
                case Enum_MUICommand.CodeSysV3_SfcLeaveMacro:
                    path = "Command.CodeSysV3.Sfc.Macro.Leave";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcMouse:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Mouse";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcControlPoint:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ControlPoint";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcInput:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Input";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcOutput:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Output";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcBlock:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Block";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcJump:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Jump";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcReturn:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Return";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcCombiner:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Combiner";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcSelector:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Selector";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcComment:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Comment";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcConnectLabel:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ConnectLabel";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcConnectLabelLibrary:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ConnectLabelLibrary";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcInputPin:
                    path = "Command.CodeSysV3.Cfc.ToolBox.InputPin";
                    break;
                case Enum_MUICommand.CodeSysV3_CfcOutputPin:
                    path = "Command.CodeSysV3.Cfc.ToolBox.OutputPin";
                    break;
                case Enum_MUICommand.CodeSysV3_AddLookup:
                    path = "Command.CodeSysV3.MonitorTable.AddLookup";
                    break;
                case Enum_MUICommand.CodeSysV3_WriteAllPrepareValue:
                    path = "Command.CodeSysV3.MonitorTable.WriteAllPrepareValue";
                    break;
                case Enum_MUICommand.CodeSysV3_ForceAllPrepareValue:
                    path = "Command.CodeSysV3.MonitorTable.ForceAllPrepareValue";
                    break;
                case Enum_MUICommand.CodeSysV3_UnforceAll:
                    path = "Command.CodeSysV3.MonitorTable.UnforceAll";
                    break;
                case Enum_MUICommand.CodeSysV3_ShowMode:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode";
                    break;
                case Enum_MUICommand.CodeSysV3_Bin:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Binary";
                    break;
                case Enum_MUICommand.CodeSysV3_Dec:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Demical";
                    break;
                case Enum_MUICommand.CodeSysV3_Hex:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Hexidemical";
                    break;
                // LibraryRemove reuses the generic Delete.png, while the other library commands
                // use icons from a sibling folder.
                case Enum_MUICommand.CodeSysV3_AddLibrary:
                    path = "Command.CodeSysV3.Library.Add";
                    icon = "../Codesys/CreateLibrary.png";
                    break;
                case Enum_MUICommand.CodeSysV3_RemoveLibrary:
                    path = "Command.CodeSysV3.Library.Remove";
                    icon = "Delete.png";
                    break;
                case Enum_MUICommand.CodeSysV3_LibraryAttributes:
                    path = "Command.CodeSysV3.Library.Attributes";
                    icon = "../Codesys/Attributes.png";
                    break;
                case Enum_MUICommand.CodeSysV3_LibraryInformation:
                    path = "Command.CodeSysV3.Library.Information";
                    icon = "../Codesys/Information.png";
                    break;
                case Enum_MUICommand.CodeSysV3_PlaceFolder:
                    path = "Command.CodeSysV3.Library.PlaceFolder";
                    icon = "../Codesys/PlaceFolder.png";
                    break;
                case Enum_MUICommand.CodeSysV3_LibraryResources:
                    path = "Command.CodeSysV3.Library.Resources";
                    // LibraryResources takes its icon from ../Tree/, while the other library
                    // entries use ../Codesys/ or the plain Delete.png. None of the library entries
                    // is in HasDarkIcon.
                    icon = "../Tree/CoDeSysLibraryManager.png";
                    break;
                case Enum_MUICommand.CtxMenu_CreateParamsFunc:
                    path = "Command.CtxMenu.CreateParamsFunc";
                    break;
                case Enum_MUICommand.GXW3_PasteMore:
                    path = "Command.GXW3.PasteMore";
                    break;
                case Enum_MUICommand.GXW3_GotoPreviousParagraph:
                    path = "Command.GXW3.GotoPreviousParagraph";
                    break;
                case Enum_MUICommand.GXW3_GotoNextParagraph:
                    path = "Command.GXW3.GotoNextParagraph";
                    break;
                case Enum_MUICommand.GXW3_GotoStep:
                    path = "Command.GXW3.GotoStep";
                    break;
                case Enum_MUICommand.GXW3_PasteInsert:
                    path = "Command.GXW3.PasteInsert";
                    break;
                case Enum_MUICommand.GXW3_Inverse:
                    path = "Command.GXW3.Inverse";
                    break;
                case Enum_MUICommand.GXW3_PulseSetReset:
                    path = "Command.GXW3.PulseSetReset";
                    break;
                case Enum_MUICommand.GXW3_ChangeValue:
                    path = "Command.GXW3.ChangeValue";
                    break;
                case Enum_MUICommand.GXW3_LineComment:
                    path = "Command.GXW3.LineComment";
                    break;
                case Enum_MUICommand.GXW3_AI_Generation:
                    path = "Command.GXW3.AI_Generation";
                    break;
                // The CAD top menus take F and E. MainCAD_Edit reads the bare Command.CAD key, and
                // MainCAD_Route shares Command.CAD.Route with CAD_Route, which differs only by
                // having an icon.
                case Enum_MUICommand.G_CAD_File:
                    path = "Command.CAD.File";
                    menukey = "F";
                    break;
                case Enum_MUICommand.G_CAD_Edit:
                    path = "Command.CAD";
                    menukey = "E";
                    break;
                case Enum_MUICommand.G_CAD_PathMode:
                    path = "Command.CAD.Route";
                    break;
                // This shares FileOp's key, so both show the same text.
                case Enum_MUICommand.GI_CAD_FileBase:
                    path = "Command.File.Operation";
                    break;
                case Enum_MUICommand.GI_CAD_Create:
                    // Command.CAD.Create is the parent of every CAD_Create… key below it. The
                    // header itself has no icon or letter.
                    path = "Command.CAD.Create";
                    break;
                case Enum_MUICommand.GI_CAD_PathSort:
                    path = "Command.CAD.Route.Sort";
                    break;
                case Enum_MUICommand.GI_CAD_PathSuperior:
                    path = "Command.CAD.Route.Superior";
                    break;
                case Enum_MUICommand.GI_CAD_Layer:
                    path = "Command.CAD.Layer";
                    break;
                // These five repeat the File commands exactly: key, icon, letter and, for
                // CmdSaveAs, the Control|Shift with S shortcut. Changing one set without the other
                // makes the two menus differ.
                case Enum_MUICommand.CAD_New:
                    path = "Command.File.New";
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.CAD_Open:
                    path = "Command.File.Open";
                    icon = "Open.png";
                    menukey = "O";
                    break;
                case Enum_MUICommand.CAD_Close:
                    path = "Command.File.Close";
                    icon = "Close.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.CAD_Save:
                    path = "Command.File.Save";
                    icon = "Save.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.CAD_SaveAs:
                    // Path, icon and shortcut here equal those of SaveAs. A caller that looks up
                    // entries by path string or by gesture cannot tell the two apart, and the enum
                    // value is the only difference.
                    path = "Command.File.SaveAs";
                    icon = "SaveAs.png";
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    key = Key.S;
                    break;
                // The CAD drawing icons all come from "../MC/" and end in "_En".
                case Enum_MUICommand.CAD_CreateLine:
                    path = "Command.CAD.Create.Line";
                    icon = "../MC/Line_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateParallelLines:
                    path = "Command.CAD.Create.Parallel";
                    icon = "../MC/Symmetry_Line_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateSequenceLine:
                    path = "Command.CAD.Create.SequenceLine";
                    icon = "../MC/PolyLine_En.png";
                    break;
                // Several parent entries reuse the icon of their first child: Polygon uses the
                // Center icon, Ellipse uses Center, Circle uses Center_Radius, and Arch uses
                // Three_Point.
                case Enum_MUICommand.CAD_CreatePolygon:
                    path = "Command.CAD.Create.Polygon";
                    icon = "../MC/Polygon_Center_En.png";
                    break;
                case Enum_MUICommand.CAD_CreatePolygonFromCenter:
                    path = "Command.CAD.Create.Polygon.Center";
                    icon = "../MC/Polygon_Center_En.png";
                    break;
                case Enum_MUICommand.CAD_CreatePolygonFromEdge:
                    path = "Command.CAD.Create.Polygon.Edge";
                    icon = "../MC/Polygon_Edge_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateEllipse:
                    path = "Command.CAD.Create.Ellipse";
                    icon = "../MC/Ellipse_Center_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateEllipseFromCenter:
                    path = "Command.CAD.Create.Ellipse.Center";
                    icon = "../MC/Ellipse_Center_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateEllipseFromAxis:
                    path = "Command.CAD.Create.Ellipse.Axis";
                    icon = "../MC/Ellipse_Axis_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateEllipseArc:
                    path = "Command.CAD.Create.Ellipse.Arc";
                    icon = "../MC/EllipticalArc_En.png";
                    break;
                // Curve, Control and Fit share Spline_En.png, and Bezier and Formula share
                // Bezier_En.png.
                case Enum_MUICommand.CAD_CreateCurve:
                    path = "Command.CAD.Create.Curve";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateBSplineControl:
                    path = "Command.CAD.Create.Curve.Control";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateBSplineFit:
                    path = "Command.CAD.Create.Curve.Fit";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateBezier:
                    path = "Command.CAD.Create.Curve.Bezier";
                    icon = "../MC/Bezier_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateFormulaCurve:
                    path = "Command.CAD.Create.Curve.Formula";
                    icon = "../MC/Bezier_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircle:
                    path = "Command.CAD.Create.Circle";
                    icon = "../MC/Cicle_Center_Radius_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleFromRadius:
                    path = "Command.CAD.Create.Circle.Radius";
                    icon = "../MC/Cicle_Center_Radius_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleFromDiameter:
                    path = "Command.CAD.Create.Circle.Diameter";
                    icon = "../MC/Cicle_Center_Diameter_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleFrom2Points:
                    path = "Command.CAD.Create.Circle.2Points";
                    icon = "../MC/Cicle_Two_Point_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleFrom3Points:
                    path = "Command.CAD.Create.Circle.3Points";
                    icon = "../MC/Cicle_Three_Point_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArc:
                    path = "Command.CAD.Create.Arch";
                    // The arc entries read keys under Command.CAD.Create.Arch. Each of the ten
                    // construction modes, from 3Points to CSL, has its own icon, and the parent
                    // shares the 3Points one.
                    icon = "../MC/Arc_Three_Point_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFrom3Points:
                    path = "Command.CAD.Create.Arch.3Points";
                    icon = "../MC/Arc_Three_Point_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromSCE:
                    path = "Command.CAD.Create.Arch.SCE";
                    icon = "../MC/Arc_Start_Center_End_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromSCA:
                    path = "Command.CAD.Create.Arch.SCA";
                    icon = "../MC/Arc_Start_Center_Angle_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromSCL:
                    path = "Command.CAD.Create.Arch.SCL";
                    icon = "../MC/Arc_Start_Center_Length_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromSEA:
                    path = "Command.CAD.Create.Arch.SEA";
                    icon = "../MC/Arc_Start_End_Angle_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromSED:
                    path = "Command.CAD.Create.Arch.SED";
                    icon = "../MC/Arc_Start_End_Dir_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromSER:
                    path = "Command.CAD.Create.Arch.SER";
                    icon = "../MC/Arc_Start_End_Radius_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromCSE:
                    path = "Command.CAD.Create.Arch.CSE";
                    icon = "../MC/Arc_Center_Start_End_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromCSA:
                    path = "Command.CAD.Create.Arch.CSA";
                    icon = "../MC/Arc_Center_Start_Angle_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateCircleArcFromCSL:
                    path = "Command.CAD.Create.Arch.CSL";
                    icon = "../MC/Arc_Center_Start_Length_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateText:
                    path = "Command.CAD.Create.Text";
                    icon = "../MC/Text_En.png";
                    break;
                case Enum_MUICommand.CAD_CreateImage:
                    path = "Command.CAD.Create.Image";
                    icon = "../MC/Image_En.png";
                    break;
                case Enum_MUICommand.GI_CAD_Adjust:
                    path = "Command.CAD.Adjust";
                    break;
                // All three move commands share Move_En.png.
                case Enum_MUICommand.CAD_Move:
                    path = "Command.CAD.Adjust.Move";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.CAD_MoveQuick:
                    path = "Command.CAD.Adjust.Move.Quick";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.CAD_MoveFromPoint:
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
                case Enum_MUICommand.CAD_Army:
                    path = "Command.CAD.Adjust.Army";
                    icon = "../MC/Rect_Array_En.png";
                    break;
                case Enum_MUICommand.CAD_MatrixArmy:
                    path = "Command.CAD.Adjust.Army.Matrix";
                    icon = "../MC/Rect_Array_En.png";
                    break;
                case Enum_MUICommand.CAD_RouteArmy:
                    path = "Command.CAD.Adjust.Army.Route";
                    icon = "../MC/Path_Array_En.png";
                    break;
                case Enum_MUICommand.CAD_CycleArmy:
                    path = "Command.CAD.Adjust.Army.Cycle";
                    icon = "../MC/Cicular_Array_En.png";
                    break;
                case Enum_MUICommand.CAD_CombineRoute:
                    path = "Command.CAD.Route";
                    icon = "../MC/Path_Mode_En.png";
                    break;
                case Enum_MUICommand.CAD_AutoSort:
                    path = "Command.CAD.Route.Auto";
                    icon = "../MC/Path_AutoSort_En.png";
                    break;
                case Enum_MUICommand.CAD_SelectSort:
                    path = "Command.CAD.Route.Select";
                    icon = "../MC/Path_Select_Sort_En.png";
                    break;
                case Enum_MUICommand.CAD_HandleSort:
                    path = "Command.CAD.Route.Handle";
                    icon = "../MC/Path_Manual_Sort_En.png";
                    break;
                case Enum_MUICommand.CAD_SelectSort_Sort:
                    path = "Command.CAD.Route.Select.Sort";
                    icon = "../MC/Path_Sort_En.png";
                    break;
                // Select_Combine and Normal_Combine share Path_Combine_En.png but read different
                // keys.
                case Enum_MUICommand.CAD_SelectSort_Combine:
                    path = "Command.CAD.Route.Select.Combine";
                    icon = "../MC/Path_Combine_En.png";
                    break;
                case Enum_MUICommand.CAD_HandleSort_Clip:
                    path = "Command.CAD.Route.Handle.Clip";
                    icon = "../MC/Path_Flip_En.png";
                    break;
                case Enum_MUICommand.CAD_HandleSort_ResetStart:
                    path = "Command.CAD.Route.Handle.ResetStart";
                    icon = "../MC/Path_Restart_En.png";
                    break;
                case Enum_MUICommand.CAD_HandleSort_Combine:
                    path = "Command.CAD.Route.Handle.Combine";
                    icon = "../MC/Path_Combine_En.png";
                    break;
                case Enum_MUICommand.CAD_BuildGCode:
                    path = "Command.CAD.Route.BuildGCode";
                    // BuildGCode uses an ../MC/ icon and is not in HasDarkIcon. Its siblings
                    // BuildCSV and BuildSSD, which use Export.png, are listed.
                    icon = "../MC/GCodeFile_En.png";
                    break;
                // BuildCSV and BuildSSD use the plain Export.png, and HasDarkIcon lists both.
                case Enum_MUICommand.CAD_BuildCsv:
                    path = "Command.CAD.Route.BuildCSV";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.CAD_BuildSSD:
                    path = "Command.CAD.Route.BuildSSD";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.CAD_Quit:
                    path = "Command.CAD.Quit";
                    // Escape.png uses the ../MC/ prefix but lacks the _En ending of the CAD
                    // drawing icons.
                    icon = "../MC/Escape.png";
                    break;
                case Enum_MUICommand.CAD_OpenLayerManager:
                    path = "Command.CAD.Layer.Manager";
                    break;
                // PluginMenu and PluginTab share one key, and only the menu gets the letter P.
                case Enum_MUICommand.G_Plugin:
                    path = "Command.Plugin";
                    menukey = "P";
                    break;
                case Enum_MUICommand.GI_Plugin:
                    path = "Command.Plugin";
                    break;
                case Enum_MUICommand.GI_UDV:
                    path = "Command.UDV";
                    break;
                case Enum_MUICommand.GI_UDVObject:
                    path = "Command.UDV.Object";
                    break;
                case Enum_MUICommand.GI_ImageResources:
                    path = "Command.UDV.ImageResources";
                    break;
                case Enum_MUICommand.GI_Layout:
                    path = "Command.UDV.Layout";
                    break;
                case Enum_MUICommand.GI_Level:
                    path = "Command.UDV.Level";
                    break;
                case Enum_MUICommand.GI_Combine:
                    path = "Command.UDV.Combine";
                    break;
                case Enum_MUICommand.UDV_CreateProject:
                    path = "Command.UDV.Create";
                    // The three UDV project entries reuse New.png, Close.png and Import.png with
                    // letters N, R and I. None of them is in HasDarkIcon, even though GI_Import
                    // and the Import… commands that share Import.png are.
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.UDV_RemoveProject:
                    path = "Command.UDV.Remove";
                    icon = "Close.png";
                    menukey = "R";
                    break;
                case Enum_MUICommand.UDV_ImportAsPlugin:
                    path = "Command.UDV.ImportAsPlugin";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                case Enum_MUICommand.UDV_ExecutePlugin:
                    path = "Command.UDV.ExecutePlugin";
                    break;
                case Enum_MUICommand.UDV_ToolBoxItem:
                    path = "Command.UDV.ToolBoxItem";
                    break;
                case Enum_MUICommand.UDV_SizeToLocal:
                    path = "Command.UDV.SizeToLocal";
                    break;
                case Enum_MUICommand.UDV_SizeToScreen:
                    path = "Command.UDV.SizeToScreen";
                    break;
                case Enum_MUICommand.UDV_InsertScreen:
                    path = "Command.UDV.Insert.Screen";
                    break;
                case Enum_MUICommand.UDV_InsertWindow:
                    path = "Command.UDV.Insert.Window";
                    break;
                case Enum_MUICommand.UDV_InsertHistory:
                    path = "Command.UDV.Insert.History";
                    break;
                case Enum_MUICommand.UDV_InsertBitAlert:
                    path = "Command.UDV.Insert.Alert.Bit";
                    break;
                case Enum_MUICommand.UDV_InsertCmpAlert:
                    path = "Command.UDV.Insert.Alert.Cmp";
                    break;
                case Enum_MUICommand.UDV_InsertDisAlert:
                    path = "Command.UDV.Insert.Alert.Dis";
                    break;
                // All three debug-start variants reuse Run.png, and ExitDebug uses Stop.png.
                case Enum_MUICommand.UDV_Debug:
                    path = "Command.UDV.Debug";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.UDV_ExitDebug:
                    path = "Command.UDV.ExitDebug";
                    icon = "Stop.png";
                    break;
                case Enum_MUICommand.UDV_DebugWithSimulation:
                    path = "Command.UDV.DebugAndSimulate";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.UDV_DebugWithMonitor:
                    path = "Command.UDV.DebugAndMonitor";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.UDV_Properties:
                    path = "Command.UDV.Properties";
                    break;
                case Enum_MUICommand.UDV_MultiCopy:
                    path = "Command.UDV.MultiCopy";
                    break;
                case Enum_MUICommand.UDV_AlignmentTop:
                    // The alignment, uniform-size and level entries read keys beneath
                    // Command.UDV.Layout and Command.UDV.Level, the keys of the GI_Layout and
                    // GI_Level headers.
                    path = "Command.UDV.Layout.AlignmentTop";
                    break;
                case Enum_MUICommand.UDV_AlignmentBottom:
                    path = "Command.UDV.Layout.AlignmentBottom";
                    break;
                case Enum_MUICommand.UDV_AlignmentLeft:
                    path = "Command.UDV.Layout.AlignmentLeft";
                    break;
                case Enum_MUICommand.UDV_AlignmentRight:
                    path = "Command.UDV.Layout.AlignmentRight";
                    break;
                case Enum_MUICommand.UDV_AlignmentCenterH:
                    path = "Command.UDV.Layout.AlignmentCenterH";
                    break;
                case Enum_MUICommand.UDV_AlignmentCenterV:
                    path = "Command.UDV.Layout.AlignmentCenterV";
                    break;
                case Enum_MUICommand.UDV_UniformMarginH:
                    path = "Command.UDV.Layout.UniformMarginH";
                    break;
                case Enum_MUICommand.UDV_UniformMarginV:
                    path = "Command.UDV.Layout.UniformMarginV";
                    break;
                case Enum_MUICommand.UDV_UniformWidth:
                    path = "Command.UDV.Layout.UniformWidth";
                    break;
                case Enum_MUICommand.UDV_UniformHeight:
                    path = "Command.UDV.Layout.UniformHeight";
                    break;
                case Enum_MUICommand.UDV_UniformWidthAndHeight:
                    path = "Command.UDV.Layout.UniformWidthAndHeight";
                    break;
                case Enum_MUICommand.UDV_LevelTop:
                    path = "Command.UDV.Level.Top";
                    break;
                case Enum_MUICommand.UDV_LevelBottom:
                    path = "Command.UDV.Level.Bottom";
                    break;
                case Enum_MUICommand.UDV_LevelUp:
                    path = "Command.UDV.Level.Up";
                    break;
                case Enum_MUICommand.UDV_LevelDown:
                    path = "Command.UDV.Level.Down";
                    break;
                case Enum_MUICommand.UDV_Combine:
                    // Combine and CancelCombine sit under Command.UDV.Combine, which is also the
                    // key of the GI_Combine header.
                    path = "Command.UDV.Combine.Combine";
                    break;
                case Enum_MUICommand.UDV_CancelCombine:
                    path = "Command.UDV.Combine.CancelCombine";
                    break;
                case Enum_MUICommand.UDV_ScaleNormal:
                    path = "Command.UDV.ScaleNormal";
                    break;
                case Enum_MUICommand.UDV_ShowGridWave:
                    path = "Command.UDV.ShowGridWave";
                    break;
                case Enum_MUICommand.UDV_ScreenSnap:
    	            path = "Command.UDV.ScreenSnap";
    	            break;
                // This reuses AppSetting.png from AppSetting.
                case Enum_MUICommand.UDV_ProjectProperties:
    	            path = "Command.UDV.ProjectProperties";
                    icon = "AppSetting.png";
                    break;
    	        case Enum_MUICommand.UDV_RouteSimulator_RecoverMaterial:
    	            path = "Command.UDV.RouteSimulator.RecoverMaterial";
    	            break;
    	        case Enum_MUICommand.UDV_RouteSimulator_ImportMaterialExpectedShape:
    	            path = "Command.UDV.RouteSimulator.ImportMaterialExpectedShape";
    	            break;
                case Enum_MUICommand.UDV_RouteSimulator_ExportMotionData:
    	            path = "Command.UDV.RouteSimulator.ExportMotionData";
    	            break;
                // None keeps the reset values, an empty key and icon and a null shortcut, the same
                // as a value with no case.
                case Enum_MUICommand.None:
                    break;
                case Enum_MUICommand.MC_CreatePlcAxis:
    	            // This MC entry keeps the Command. prefix, unlike the three EtherCat entries
    	            // right after it.
    	            path = "Command.MC.Create.PlcAxis";
    	            break;
                // These three keys sit outside the Command. prefix, so the resource entries must
                // use exactly these names.
                case Enum_MUICommand.MC_EnableEtherCat:
                    path = "MC.EtherCat.Enable";
                    break;
                case Enum_MUICommand.MC_CreateEtherCatSlave:
                    path = "MC.EtherCat.Slave.Create";
                    break;
                case Enum_MUICommand.MC_RemoveAllEtherCatSlave:
                    path = "MC.EtherCat.Slave.RemoveAll";
                    break;
                // Both AI fix commands share the FixError key root and AIFixing.png.
                case Enum_MUICommand.AI_FixError:
                    path = "Command.AI.FixError";
                    icon = "AIFixing.png";
                    break;
                case Enum_MUICommand.AI_FixError_DeepThinking:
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
        /// not to the icon file: GI_Export and ExportAppConfig both use Export.png, but only
        /// GI_Export returns true.
        /// </summary>
        public bool HasDarkIcon()
        {
            // Labels stacked with no statements between them share the single return true at the
            // end of the list. A new command is added as one more bare label anywhere in that run,
            // and the order of labels has no effect.
            switch (e)
            {
                // Every value listed here also gets a non-empty icon name from GetInfo, so a true
                // answer always has an icon name to go with it. Adding a value that GetInfo gives
                // no icon would break that pairing.
                case Enum_MUICommand.GI_Import:
                case Enum_MUICommand.GI_Export:
                // The labels need not follow GetInfo's order: ImportProject comes before
                // ImportProgram here, and the switch result is the same either way.
                case Enum_MUICommand.ImportProject:
                case Enum_MUICommand.ImportProgram:
                case Enum_MUICommand.ImportFuncBlock:
                case Enum_MUICommand.ImportElemList:
                case Enum_MUICommand.ImportInitList:
                case Enum_MUICommand.ImportMoniList:
                case Enum_MUICommand.ImportChart:
                case Enum_MUICommand.ImportImage:
                case Enum_MUICommand.ImportLibrary:
                case Enum_MUICommand.ExportProgram:
                case Enum_MUICommand.ExportFuncBlock:
                case Enum_MUICommand.ExportElemList:
                case Enum_MUICommand.ExportInitList:
                case Enum_MUICommand.ExportMoniList:
                case Enum_MUICommand.ExportChart:
                case Enum_MUICommand.ExportInteraction:

                // Only Cut, Undo and Redo are listed among the edit commands. Copy and Paste have
                // icons from GetInfo but report false.
                case Enum_MUICommand.Cut:
                case Enum_MUICommand.Undo:
                case Enum_MUICommand.Redo:

                case Enum_MUICommand.InsertNetwork:
                case Enum_MUICommand.InsertNetworkBefore:
                case Enum_MUICommand.InsertNetworkAfter:
                case Enum_MUICommand.InsertNetworkEnd:
                case Enum_MUICommand.InsertBranch:
                case Enum_MUICommand.InsertHLine:
                case Enum_MUICommand.InsertVLine:

                case Enum_MUICommand.InsertLD:
                case Enum_MUICommand.InsertLDI:
                case Enum_MUICommand.InsertLDIM:
                case Enum_MUICommand.InsertLDIIM:
                case Enum_MUICommand.InsertLDP:
                case Enum_MUICommand.InsertLDF:
                case Enum_MUICommand.InsertMEP:
                case Enum_MUICommand.InsertMEF:
                case Enum_MUICommand.InsertINV:
                case Enum_MUICommand.InsertOUT:
                case Enum_MUICommand.InsertOUTIM:

                // These are the only remove commands listed. RemoveRow, RemoveColumn and
                // RemoveUnit also have icons but report false.
                case Enum_MUICommand.RemoveNetwork:
                case Enum_MUICommand.RemoveVLine:

                case Enum_MUICommand.SfcInsertStep:
                case Enum_MUICommand.SfcInsertTran:
                case Enum_MUICommand.SfcInsertJump:
                case Enum_MUICommand.SfcInsertVLine:
                case Enum_MUICommand.SfcInsertHLine1:
                case Enum_MUICommand.SfcInsertHLine2:

                case Enum_MUICommand.LineUp:
                case Enum_MUICommand.LineDown:
                case Enum_MUICommand.LineLeft:
                case Enum_MUICommand.LineRight:
                case Enum_MUICommand.MoveUp:
                case Enum_MUICommand.MoveDown:
                case Enum_MUICommand.MoveLeft:
                case Enum_MUICommand.MoveRight:

                // Only NetCut is listed among the network clipboard commands. NetCopy reports
                // false.
                case Enum_MUICommand.NetCut:

                case Enum_MUICommand.NetMerge:
                case Enum_MUICommand.NetSplit:

                case Enum_MUICommand.ShowAddress:
                case Enum_MUICommand.ShowLabelAndAddress:
                case Enum_MUICommand.ShowLabelList:

                // Upload is listed but Download is not.
                case Enum_MUICommand.Upload:
                case Enum_MUICommand.Monitor:
                case Enum_MUICommand.MonitorStop:

                case Enum_MUICommand.ResetFactory:
                case Enum_MUICommand.GetPLCVersion:
                case Enum_MUICommand.GetHardFault:

                case Enum_MUICommand.StepEnter:
                case Enum_MUICommand.StepFace:
                case Enum_MUICommand.JumpOut:

                case Enum_MUICommand.LangEng:
                case Enum_MUICommand.LangCns:
                case Enum_MUICommand.LangRus:
                case Enum_MUICommand.LangTur:

                case Enum_MUICommand.CommSetting:
                case Enum_MUICommand.AppSetting:
                case Enum_MUICommand.PlcSetting:

                case Enum_MUICommand.HelpWeb_Back:
                case Enum_MUICommand.HelpWeb_Next:

                case Enum_MUICommand.FbdInsertAnd:
                case Enum_MUICommand.FbdInsertOr:
                case Enum_MUICommand.FbdInsertArgumentBefore:
                case Enum_MUICommand.FbdInsertArgumentAfter:
                case Enum_MUICommand.FbdInsertArgumentEnd:


                // This is the only listed value whose icon name starts with ../Toplines/. The
                // other listed names with ../ come from the CodeSysV3 cases.
                case Enum_MUICommand.ToplineBar_ShowContextMenu:
                case Enum_MUICommand.CodeSysV3_InsertNetworkBefore:
                case Enum_MUICommand.CodeSysV3_InsertCalculateBlock:
                case Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN:
                case Enum_MUICommand.CodeSysV3_InsertExecuteBox:
                case Enum_MUICommand.CodeSysV3_InsertCoil:
                case Enum_MUICommand.CodeSysV3_InsertSet:
                case Enum_MUICommand.CodeSysV3_InsertReset:
                case Enum_MUICommand.CodeSysV3_InsertJump:
                case Enum_MUICommand.CodeSysV3_InsertReturn:
                case Enum_MUICommand.CodeSysV3_InsertContact:
                case Enum_MUICommand.CodeSysV3_InsertReverseContact:
                case Enum_MUICommand.CodeSysV3_InsertParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertReverseParallelContact:
                case Enum_MUICommand.CodeSysV3_InsertInput:
                case Enum_MUICommand.CodeSysV3_InsertBranch:
                case Enum_MUICommand.CodeSysV3_InsertAssignment:
                // These two are the only CAD values listed, so every ../MC/ icon reports false.
                case Enum_MUICommand.CAD_BuildCsv:
                case Enum_MUICommand.CAD_BuildSSD:
                    // Only a yes or no comes back. The file name still has to come from GetInfo
                    // for the same command.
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
                // The labels here are a subset of HasDarkIcon's list: the eleven Lad instruction
                // inserts, the six Sfc inserts, and FbdInsertAnd and FbdInsertOr, nineteen in all.
                case Enum_MUICommand.InsertLD:
                case Enum_MUICommand.InsertLDI:
                case Enum_MUICommand.InsertLDIM:
                case Enum_MUICommand.InsertLDIIM:
                case Enum_MUICommand.InsertLDP:
                case Enum_MUICommand.InsertLDF:
                case Enum_MUICommand.InsertMEP:
                case Enum_MUICommand.InsertMEF:
                case Enum_MUICommand.InsertINV:
                case Enum_MUICommand.InsertOUT:
                case Enum_MUICommand.InsertOUTIM:
                case Enum_MUICommand.SfcInsertStep:
                case Enum_MUICommand.SfcInsertTran:
                case Enum_MUICommand.SfcInsertJump:
                case Enum_MUICommand.SfcInsertVLine:
                case Enum_MUICommand.SfcInsertHLine1:
                case Enum_MUICommand.SfcInsertHLine2:

                case Enum_MUICommand.FbdInsertAnd:
                case Enum_MUICommand.FbdInsertOr:
                    {
                        // Each call appends one light and one dark image. Nothing here checks for
                        // an entry that is already present, so calling twice for the same command
                        // adds it twice to each list.
                        HotKeyPrintImage keyprint;
                        // The false flag goes with List and the true flag with List_Dark. Both are
                        // added in the same call, so as far as this method is concerned the two
                        // lists grow together, one entry each.
                        keyprint = new HotKeyPrintImage(cmd, false);
                        // List and List_Dark are reached through the type name, so they are
                        // static. The images added here are shared by every IMCommandLangPath and
                        // outlive this call.
                        HotKeyPrintImage.List.Add(keyprint);
                        keyprint = new HotKeyPrintImage(cmd, true);
                        // The dark image is added second. If the second constructor throws, List
                        // is left one entry longer than List_Dark.
                        HotKeyPrintImage.List_Dark.Add(keyprint);
                    }
                    break;
                // Returning here and breaking after the block end the method the same way, since
                // nothing follows the switch.
                default:
                    // Commands without a shortcut icon add nothing to either list.
                    return;
            }
        }
    }
}
