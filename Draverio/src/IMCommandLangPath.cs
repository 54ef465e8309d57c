/*
 * Turns one Enum_MUICommand value into what a menu or toolbar item shows for it: a localisation
 * key, an icon file name, an optional key chord and an optional access letter. It also reports
 * whether the value has a dark-theme icon, and registers hot-key print images for a given command.
 * GetInfo and HasDarkIcon both switch on the value fixed at construction. RegistHotKeyPrint
 * switches on the command handed to it and appends to two static image lists, which are the only
 * state that lasts beyond one call. GetInfo resets all five outputs before a single case
 * overwrites some of them, so the caller can read every attribute a case leaves alone as empty or
 * null.
 */
using Draverio.Common;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;


namespace Draverio
{
    /// <summary>
    /// Wraps one Enum_MUICommand value and maps it to its localisation key, icon file, shortcut and
    /// menu access letter. It also reports dark-icon support and registers hot-key images. The
    /// command is fixed at construction and cannot be changed later.
    /// </summary>
    public class IMCommandLangPath
    {
        /// <summary>
        /// This is set only in the constructor, so every lookup on an instance answers for the same
        /// command.
        /// </summary>
        private Enum_MUICommand e;
        /// <summary>
        /// The value is stored as given and is not checked against the switches below. A value that
        /// has no GetInfo case still constructs normally, then returns an empty key, no icon, no
        /// chord and no letter from GetInfo, and false from HasDarkIcon.
        /// </summary>
        public IMCommandLangPath(Enum_MUICommand _e)
        {
            e = _e;
        }
        /// <summary>
        /// Read-only access to the command that every lookup on this instance is keyed on.
        /// </summary>
        public Enum_MUICommand E { get { return e; } }
        /// <summary>
        /// Fills in every display attribute of e in one call. All five outputs are reset first, so
        /// a command with no case, or a case that sets only path, comes back with empty strings for
        /// icon and menukey and null for key and mkey. Callers must treat an empty icon or menukey
        /// as "none" and a null key as "no shortcut".
        /// </summary>
        public void GetInfo(out string path, out string icon, out Key? key, out ModifierKeys? mkey, out string menukey)
        {
            // These defaults are what the caller receives for any attribute a case does not
            // assign, and for enum values that have no case at all.
            path = string.Empty;
            icon = string.Empty;
            key = null;
            mkey = null;
            // Example: for EditInsert_Row_Before the call returns path
            // "Command.Edit.Insert.Row.Before", icon "AddRow.png", key null, mkey null and menukey
            // "B". Only the three outputs that the case assigns differ from these resets.
            menukey = string.Empty;
            // Every case sets path. Leaf commands usually also set an icon, and top-level menus
            // set only menukey. The switch has no default, so an enum value with no case returns
            // path as an empty string.
            switch (e)
            {
                // The first five cases stand outside the File, Edit, View and other menu key
                // trees. They set only a key, so an item built from them shows text with no image,
                // chord or access letter.
                case Enum_MUICommand.CodeStatics:
                    path = "Command.CodeStatics";
                    break;
                // As with its neighbours, the other four outputs keep the reset values, so a
                // caller that shows an icon must first check for the empty string.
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
                    // return here has the same effect as the break used elsewhere, because no code
                    // follows the switch.
                    return;

                // Top-level menus carry only a localisation key and an access letter. The letters
                // F, E, V, T, S, P, C and H are unique among these siblings, and a new top-level
                // menu needs a letter not already used.
                case Enum_MUICommand.File:
                    // Worked result for File: path "Command.File", icon "", key null, mkey null,
                    // menukey "F". The other top-level entries differ only in their key suffix and
                    // letter.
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
                case Enum_MUICommand.Plugin:
                    path = "Command.Plugin";
                    menukey = "P";
                    break;
                case Enum_MUICommand.Config:
                    path = "Command.Config";
                    menukey = "C";
                    break;
                case Enum_MUICommand.Help:
                    path = "Command.Help";
                    menukey = "H";
                    break;
                // FileOp sets a key under Command.File but no access letter, so unlike New, Open,
                // Close and Save it has no letter in that menu. CadRouteOp returns this same key
                // further down.
                case Enum_MUICommand.FileOp:
                    path = "Command.File.Operation";
                    break;

                // Access letters only have to be unique within one submenu. For example, "C" is
                // used here for FileClose and again for FileImportFunc and EditCopy, because those
                // sit in different submenus.
                case Enum_MUICommand.FileNew:
                    // Among the cases whose key sits directly under Command.File, the letters used
                    // are N, O, C, S, I, E and P, and no two are the same. A new entry on that
                    // level needs a letter outside this set.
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
                // FileRecent returns only its key: icon and menukey stay empty, and key and mkey
                // stay null.
                case Enum_MUICommand.FileRecent:
                    path = "Command.File.Recent";
                    break;
                // FileSave gets an icon and the letter S but no chord, so key and mkey stay null
                // for it. The only Ctrl+Shift+S in this table comes from the Save As entries.
                case Enum_MUICommand.FileSave:
                    path = "Command.File.Save";
                    icon = "Save.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.FileSaveAs:
                    path = "Command.File.SaveAs";
                    icon = "SaveAs.png";
                    // key and mkey are only meaningful as a pair. Here the pair gives
                    // Ctrl+Shift+S. CadFileSaveAs assigns the same pair, so both commands claim
                    // the same chord.
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    // Save As has a key chord but no menukey, so it has no access letter inside
                    // its menu.
                    key = Key.S;
                    break;
                // The import submenu entries share Import.png and are told apart by their letters,
                // which run B, A, C, D, E, F, G, H, I. FileImport itself uses "I", which
                // FileImportLibrary reuses at its own level.
                case Enum_MUICommand.FileImport:
                    path = "Command.File.Import";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                // Every import entry returns the same Import.png. The icon alone therefore cannot
                // show which import was chosen, and callers must go by E or by the returned key.
                case Enum_MUICommand.FileImportProj:
                    path = "Command.File.Import.Project";
                    icon = "Import.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.FileImportProg:
                    path = "Command.File.Import.Program";
                    icon = "Import.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.FileImportFunc:
                    path = "Command.File.Import.FuncBlock";
                    icon = "Import.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.FileImportElem:
                    path = "Command.File.Import.ElemList";
                    icon = "Import.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.FileImportInit:
                    path = "Command.File.Import.InitList";
                    icon = "Import.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.FileImportMoni:
                    path = "Command.File.Import.MoniList";
                    icon = "Import.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.FileImportChart:
                    path = "Command.File.Import.Chart";
                    icon = "Import.png";
                    menukey = "G";
                    break;
                // This entry's key lives under Command.Config.Pulse, not under Command.File.Import
                // like its siblings. The text it shows is whatever that key holds, and renaming
                // keys in the Config.Pulse branch changes its label.
                case Enum_MUICommand.FileImportImage:
                    path = "Command.Config.Pulse.ImportImage";
                    icon = "Import.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.FileImportLibrary:
                    path = "Command.File.Import.Library";
                    icon = "Import.png";
                    menukey = "I";
                    break;
                // The export entries share Export.png and use letters A to G. These are
                // independent of the "E" used by FileExport at the parent level.
                case Enum_MUICommand.FileExport:
                    path = "Command.File.Export";
                    icon = "Export.png";
                    menukey = "E";
                    break;
                // The export letters follow the order of the cases: Prog A, Func B, Elem C, Init
                // D, Moni E, Chart F, Test G. A new export entry either takes H or shifts the
                // letters after the point where it is inserted.
                case Enum_MUICommand.FileExportProg:
                    path = "Command.File.Export.Program";
                    icon = "Export.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.FileExportFunc:
                    path = "Command.File.Export.FuncBlock";
                    icon = "Export.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.FileExportElem:
                    path = "Command.File.Export.ElemList";
                    icon = "Export.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.FileExportInit:
                    path = "Command.File.Export.InitList";
                    icon = "Export.png";
                    menukey = "D";
                    break;
                case Enum_MUICommand.FileExportMoni:
                    path = "Command.File.Export.MoniList";
                    icon = "Export.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.FileExportChart:
                    path = "Command.File.Export.Chart";
                    icon = "Export.png";
                    menukey = "F";
                    break;
                // The enum name says Test while the key says Interaction. View_Window_Test below
                // pairs the same way, so both show the Interaction text.
                case Enum_MUICommand.FileExportTest:
                    path = "Command.File.Export.Interaction";
                    icon = "Export.png";
                    menukey = "G";
                    break;
                // Print gets the letter P. The print preview and page setting entries that follow
                // have their own images but no letter.
                case Enum_MUICommand.FilePrint:
                    path = "Command.File.Print";
                    icon = "Print.png";
                    menukey = "P";
                    break;
                // An empty menukey is returned here even though an icon is set. Having an icon
                // does not imply having an access letter, and the reverse holds too, as SelectAll
                // shows.
                case Enum_MUICommand.FilePrintPreview:
                    path = "Command.File.PrintPreview";
                    icon = "PrintPreview.png";
                    break;
                case Enum_MUICommand.FilePageSetting:
                    path = "Command.File.PageSetting";
                    icon = "PageSetting.png";
                    break;
                // FileProtect sets only a key, and that key is the prefix of the three Protect
                // keys below. Of its children only Project and Folder carry images (Lock.png and
                // LockFolder.png), and Authorize has none.
                case Enum_MUICommand.FileProtect:
                    path = "Command.File.Protect";
                    break;
                case Enum_MUICommand.FileProtectProj:
                    path = "Command.File.Protect.Project";
                    icon = "Lock.png";
                    break;
                case Enum_MUICommand.FileProtectFolder:
                    path = "Command.File.Protect.Folder";
                    icon = "LockFolder.png";
                    break;
                // Authorize returns only a key, so it is the one Protect child without an image.
                case Enum_MUICommand.FileProtectAuthorize:
                    path = "Command.File.Protect.Authorize";
                    break;

                // EditClipboard is a grouping key only. Cut, Copy and Paste below take keys
                // directly under Command.Edit, not under Command.Edit.Clipboard, so the key path
                // does not follow this grouping.
                case Enum_MUICommand.EditClipboard:
                    path = "Command.Edit.Clipboard";
                    break;
                // Under Command.Edit the letters are Cut T, Copy C, Paste P, Undo U, Redo R,
                // SelectAll A and Delete D. Cut uses T while C goes to Copy, which keeps all seven
                // letters distinct.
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
                // SelectAll and Delete return letters but an empty icon, so a caller must not
                // assume that an entry with an access letter also has an image.
                case Enum_MUICommand.EditSelectAll:
                    path = "Command.Edit.SelectAll";
                    menukey = "A";
                    break;
                case Enum_MUICommand.EditDelete:
                    path = "Command.Edit.Delete";
                    menukey = "D";
                    break;
                // The search group sets only a key. Under it, Find takes F and Replace takes H,
                // and Goto has no letter.
                case Enum_MUICommand.EditSearch:
                    path = "Command.Edit.Search";
                    break;
                // The enum name starts with Add_ while its key sits under Command.Edit.Search. The
                // key, not the enum name, decides which text is shown.
                case Enum_MUICommand.Add_Find:
                    path = "Command.Edit.Search.Find";
                    icon = "Find.png";
                    menukey = "F";
                    break;
                case Enum_MUICommand.Edit_Replace:
                    path = "Command.Edit.Search.Replace";
                    icon = "Replace.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.Edit_Goto:
                    path = "Command.Edit.Search.Goto";
                    break;
                // Insert is a key-only group, like Remove further down. Its children below carry
                // the images and, for rows and columns, the letters.
                case Enum_MUICommand.EditInsert:
                    path = "Command.Edit.Insert";
                    break;
                // The Object parent carries Object.png, while each object kind beneath it sets
                // only a key. In a menu the parent therefore shows an image and its children do
                // not.
                case Enum_MUICommand.EditInsert_Object:
                    path = "Command.Edit.Insert.Object";
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.EditInsert_Object_Subroutine:
                    path = "Command.Edit.Insert.Object.SubRoutine";
                    break;
                case Enum_MUICommand.EditInsert_Object_FuncBlock:
                    path = "Command.Edit.Insert.Object.FuncBlock";
                    break;
                case Enum_MUICommand.EditInsert_Object_ST:
                    path = "Command.Edit.Insert.Object.ST";
                    break;
                case Enum_MUICommand.EditInsert_Object_Modbus:
                    path = "Command.Edit.Insert.Object.Modbus";
                    break;
                case Enum_MUICommand.EditInsert_Object_SDOModbus:
                    path = "Command.Edit.Insert.Object.SDOModbus";
                    break;
                case Enum_MUICommand.EditInsert_Object_ElemList:
                    path = "Command.Edit.Insert.Object.ElemList";
                    break;
                case Enum_MUICommand.EditInsert_Object_InitList:
                    path = "Command.Edit.Insert.Object.InitList";
                    break;
                case Enum_MUICommand.EditInsert_Object_MoniList:
                    path = "Command.Edit.Insert.Object.MoniList";
                    break;
                case Enum_MUICommand.EditInsert_Object_Chart:
                    path = "Command.Edit.Insert.Object.Chart";
                    break;
                // All four network insert entries return AddNetwork.png and no letter, so Before,
                // After and End can be told apart only by their keys.
                case Enum_MUICommand.EditInsert_Network:
                    path = "Command.Edit.Insert.Network";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.EditInsert_Network_Before:
                    path = "Command.Edit.Insert.Network.Before";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.EditInsert_Network_After:
                    path = "Command.Edit.Insert.Network.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.EditInsert_Network_End:
                    path = "Command.Edit.Insert.Network.End";
                    icon = "AddNetwork.png";
                    break;
                // The row group has no letter, but its positions use B, A and E for Before, After
                // and End. Column inserts below reuse B and A.
                case Enum_MUICommand.EditInsert_Row:
                    path = "Command.Edit.Insert.Row";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.EditInsert_Row_Before:
                    path = "Command.Edit.Insert.Row.Before";
                    icon = "AddRow.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.EditInsert_Row_After:
                    path = "Command.Edit.Insert.Row.After";
                    icon = "AddRow.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.EditInsert_Row_End:
                    path = "Command.Edit.Insert.Row.End";
                    icon = "AddRow.png";
                    menukey = "E";
                    break;
                // Columns have only Before and After cases in this switch, so only B and A are
                // used at this level.
                case Enum_MUICommand.EditInsert_Column:
                    path = "Command.Edit.Insert.Column";
                    icon = "AddColumn.png";
                    break;
                case Enum_MUICommand.EditInsert_Column_Before:
                    path = "Command.Edit.Insert.Column.Before";
                    icon = "AddColumn.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.EditInsert_Column_After:
                    path = "Command.Edit.Insert.Column.After";
                    icon = "AddColumn.png";
                    menukey = "A";
                    break;
                // Branch, HLine and VLine carry images but no letters. EditRemove_VLine further
                // down returns the same LineDown.png as VLine, so inserting and removing a
                // vertical line show one image.
                case Enum_MUICommand.EditInsert_Branch:
                    path = "Command.Edit.Insert.Branch";
                    icon = "Branch.png";
                    break;
                case Enum_MUICommand.EditInsert_HLine:
                    path = "Command.Edit.Insert.HLine";
                    icon = "LineRight.png";
                    break;
                case Enum_MUICommand.EditInsert_VLine:
                    path = "Command.Edit.Insert.VLine";
                    icon = "LineDown.png";
                    break;
                case Enum_MUICommand.EditRemove:
                    path = "Command.Edit.Remove";
                    break;
                // The remove kinds differ from the insert kinds: Image appears only in this remove
                // list, and ST only in the insert list. A new object kind needs a case added in
                // each list where it belongs.
                case Enum_MUICommand.EditRemove_Object:
                    path = "Command.Edit.Remove.Object";
                    icon = "Object.png";
                    break;
                case Enum_MUICommand.EditRemove_Object_Subroutine:
                    path = "Command.Edit.Remove.Object.SubRoutine";
                    break;
                case Enum_MUICommand.EditRemove_Object_FuncBlock:
                    path = "Command.Edit.Remove.Object.FuncBlock";
                    break;
                case Enum_MUICommand.EditRemove_Object_Modbus:
                    path = "Command.Edit.Remove.Object.Modbus";
                    break;
                case Enum_MUICommand.EditRemove_Object_SDOModbus:
                    path = "Command.Edit.Remove.Object.SDOModbus";
                    break;
                case Enum_MUICommand.EditRemove_Object_ElemList:
                    path = "Command.Edit.Remove.Object.ElemList";
                    break;
                case Enum_MUICommand.EditRemove_Object_InitList:
                    path = "Command.Edit.Remove.Object.InitList";
                    break;
                case Enum_MUICommand.EditRemove_Object_MoniList:
                    path = "Command.Edit.Remove.Object.MoniList";
                    break;
                case Enum_MUICommand.EditRemove_Object_Chart:
                    path = "Command.Edit.Remove.Object.Chart";
                    break;
                case Enum_MUICommand.EditRemove_Object_Image:
                    path = "Command.Edit.Remove.Object.Image";
                    break;
                // Network, Row and Column removal use their own Remove*.png images, the
                // counterparts of the Add*.png images used by the insert entries.
                case Enum_MUICommand.EditRemove_Network:
                    path = "Command.Edit.Remove.Network";
                    icon = "RemoveNetwork.png";
                    break;
                case Enum_MUICommand.EditRemove_Row:
                    path = "Command.Edit.Remove.Row";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.EditRemove_Column:
                    path = "Command.Edit.Remove.Column";
                    icon = "RemoveColumn.png";
                    break;
                // Unit removal shows FBDRect.png, the base image whose Not, Mep, Add and Remove
                // variants appear in the block-diagram argument entries.
                case Enum_MUICommand.EditRemove_Unit:
                    path = "Command.Edit.Remove.Unit";
                    icon = "FBDRect.png";
                    break;
                case Enum_MUICommand.EditRemove_VLine:
                    path = "Command.Edit.Remove.VLine";
                    icon = "LineDown.png";
                    break;

                // The program view group sets only a key. Its three children choose the STL, LAD
                // or FBD view, each with an image of the same name.
                case Enum_MUICommand.View_Program:
                    path = "Command.View.Program";
                    break;
                case Enum_MUICommand.View_Program_Stl:
                    path = "Command.View.Program.STL";
                    icon = "STL.png";
                    break;
                case Enum_MUICommand.View_Program_Lad:
                    path = "Command.View.Program.LAD";
                    icon = "LAD.png";
                    break;
                case Enum_MUICommand.View_Program_Fbd:
                    path = "Command.View.Program.FBD";
                    icon = "FBD.png";
                    break;
                case Enum_MUICommand.View_Window:
                    path = "Command.View.Window";
                    break;
                // This returns the same key as View_Window, so both show identical text. Only the
                // icon tells them apart: Object.png here, none for the group.
                case Enum_MUICommand.View_Window_Object:
                    path = "Command.View.Window";
                    icon = "Object.png";
                    break;
                // The window entries carry images but no letters. Their icon names do not follow
                // their key tails, for example ElemList shows ValElem.png and Chart shows
                // Tendencies.png.
                case Enum_MUICommand.View_Window_Proj:
                    path = "Command.View.Window.ProjTree";
                    icon = "ProjTree.png";
                    break;
                case Enum_MUICommand.View_Window_Elem:
                    path = "Command.View.Window.ElemList";
                    icon = "ValElem.png";
                    break;
                case Enum_MUICommand.View_Window_Init:
                    path = "Command.View.Window.InitList";
                    icon = "ValInit.png";
                    break;
                case Enum_MUICommand.View_Window_Moni:
                    path = "Command.View.Window.MoniList";
                    icon = "ValMoni.png";
                    break;
                case Enum_MUICommand.View_Window_Error:
                    path = "Command.View.Window.ErrorList";
                    icon = "ErrorList.png";
                    break;
                case Enum_MUICommand.View_Window_Break:
                    path = "Command.View.Window.Breakpoint";
                    icon = "Breakpoints.png";
                    break;
                case Enum_MUICommand.View_Window_Chart:
                    path = "Command.View.Window.Chart";
                    icon = "Tendencies.png";
                    break;
                case Enum_MUICommand.View_Window_Compare:
                    path = "Command.View.Window.Compare";
                    icon = "Compare.png";
                    break;
                // VarList shows LadArgs.png. SfcEditor and Interaction below set only a key.
                case Enum_MUICommand.View_Window_VarList:
                    path = "Command.View.Window.VarList";
                    icon = "LadArgs.png";
                    break;
                case Enum_MUICommand.View_Window_SfcEditor:
                    path = "Command.View.Window.SfcEditor";
                    break;
                case Enum_MUICommand.View_Window_Test:
                    path = "Command.View.Window.Interaction";
                    break;

                // The scale group sets only a key, and its three children each carry their own
                // image and no letter.
                case Enum_MUICommand.ViewScale:
                    path = "Command.View.Scale";
                    break;
                case Enum_MUICommand.ViewScale_Up:
                    path = "Command.View.Scale.ScaleUp";
                    icon = "ScaleUp.png";
                    break;
                case Enum_MUICommand.ViewScale_Down:
                    path = "Command.View.Scale.ScaleDown";
                    icon = "ScaleDown.png";
                    break;
                case Enum_MUICommand.ViewScale_FullScreen:
                    path = "Command.View.Scale.FullScreen";
                    icon = "FullScreen.png";
                    break;

                // The enum tails (Type, Open_Address, Open_Label, Open_Both, Apply, List) do not
                // match the key tails (Switch, ShowAddress, ShowLabel, ShowBoth, ApplyLabel,
                // ShowLabelList). To find a label's text, search the localisation table by the
                // strings here, not by the enum name.
                case Enum_MUICommand.ViewLabel:
                    path = "Command.View.Label";
                    break;
                case Enum_MUICommand.ViewLabel_Type:
                    path = "Command.View.Label.Switch";
                    icon = "ShowLabel.png";
                    break;
                case Enum_MUICommand.ViewLabel_Open_Address:
                    path = "Command.View.Label.ShowAddress";
                    icon = "ShowAddress.png";
                    break;
                case Enum_MUICommand.ViewLabel_Open_Label:
                    path = "Command.View.Label.ShowLabel";
                    icon = "ShowLabel.png";
                    break;
                case Enum_MUICommand.ViewLabel_Open_Both:
                    path = "Command.View.Label.ShowBoth";
                    icon = "ShowBoth.png";
                    break;
                case Enum_MUICommand.ViewLabel_Apply:
                    path = "Command.View.Label.ApplyLabel";
                    icon = "ApplyLabel.png";
                    break;
                case Enum_MUICommand.ViewLabel_CreateUndefined:
                    path = "Command.View.Label.CreateUndefinedLabelList";
                    icon = "CreateUndefined.png";
                    break;
                case Enum_MUICommand.ViewLabel_List:
                    path = "Command.View.Label.ShowLabelList";
                    icon = "ShowLabelTable.png";
                    break;

                // Each comment kind has its own image. ProgramComment.png is returned for the
                // diagram comment here and again for ToolEditProg.
                case Enum_MUICommand.ViewComment:
                    path = "Command.View.Comment";
                    break;
                case Enum_MUICommand.ViewComment_Diagram:
                    path = "Command.View.Comment.DiagramComment";
                    icon = "ProgramComment.png";
                    break;
                case Enum_MUICommand.ViewComment_Network:
                    path = "Command.View.Comment.NetworkComment";
                    icon = "NetworkComment.png";
                    break;
                case Enum_MUICommand.ViewComment_Unit:
                    path = "Command.View.Comment.UnitComment";
                    icon = "UnitComment.png";
                    break;

                // All five bookmark-label entries set only a key, so none of them has an image,
                // chord or letter.
                case Enum_MUICommand.ViewBookLabel:
                    path = "Command.View.BookLabel";
                    break;
                case Enum_MUICommand.ViewBookLabel_Change:
                    path = "Command.View.BookLabel.Change";
                    break;
                case Enum_MUICommand.ViewBookLabel_RemoveAll:
                    path = "Command.View.BookLabel.RemoveAll";
                    break;
                case Enum_MUICommand.ViewBookLabel_Previous:
                    path = "Command.View.BookLabel.Previous";
                    break;
                case Enum_MUICommand.ViewBookLabel_Next:
                    path = "Command.View.BookLabel.Next";
                    break;

                // Run.png and Stop.png are also returned for SimulateStart and SimulateStop and
                // for the UDV debug entries. Replacing either file changes every one of those
                // items.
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
                // Under Command.Tool the letters are R, S, C, L, U, D, M and E, all distinct. The
                // Comm, Transform and Operation entries have no letter.
                case Enum_MUICommand.ToolCompile:
                    path = "Command.Tool.Compile";
                    icon = "Compile.png";
                    menukey = "C";
                    break;
                // The enum says CompileLibrary while the key says PackLibrary. The key decides the
                // text.
                case Enum_MUICommand.ToolCompileLibrary:
                    path = "Command.Tool.PackLibrary";
                    icon = "Library.png";
                    menukey = "L";
                    break;
                case Enum_MUICommand.ToolTransform:
                    path = "Command.Tool.Transform";
                    break;
                case Enum_MUICommand.ToolUpload:
                    path = "Command.Tool.Upload";
                    icon = "Upload.png";
                    menukey = "U";
                    break;
                case Enum_MUICommand.ToolDownload:
                    path = "Command.Tool.Download";
                    icon = "Download.png";
                    menukey = "D";
                    break;
                // Monitor and MonitorStop share Monitor.png. Only Monitor has a letter, M.
                case Enum_MUICommand.ToolMonitor:
                    path = "Command.Tool.Monitor";
                    icon = "Monitor.png";
                    menukey = "M";
                    break;
                case Enum_MUICommand.ToolMonitorStop:
                    path = "Command.Tool.MonitorStop";
                    icon = "Monitor.png";
                    break;
                case Enum_MUICommand.ToolEditProg:
                    path = "Command.Tool.EditProgram";
                    icon = "ProgramComment.png";
                    menukey = "E";
                    break;
                case Enum_MUICommand.ToolCommTest:
                    path = "Command.Tool.CommTest";
                    break;
                case Enum_MUICommand.ToolCommDetect:
                    path = "Command.Tool.CommDetect";
                    break;
                case Enum_MUICommand.ToolCommDebugger:
                    path = "Command.Tool.CommDebugger";
                    break;
                // The children of this group take keys directly under Command.Tool, such as
                // Command.Tool.ResetFactory, not under Command.Tool.Operation. The key path does
                // not mirror the enum's grouping.
                case Enum_MUICommand.ToolOperation:
                    path = "Command.Tool.Operation";
                    break;
                case Enum_MUICommand.ToolOperation_ResetFactory:
                    path = "Command.Tool.ResetFactory";
                    icon = "ResetFactory.png";
                    break;
                case Enum_MUICommand.ToolOperation_GetPLCVersion:
                    path = "Command.Tool.GetPLCVersion";
                    icon = "GetPLCVersion.png";
                    break;
                case Enum_MUICommand.ToolOperation_GetHardFault:
                    path = "Command.Tool.GetHardFault";
                    icon = "GetHardFault.png";
                    break;
                // DownloadSuperior reuses Download.png and GenerateUsbFile reuses Save.png, so
                // these images are shared with the main Download and Save entries.
                case Enum_MUICommand.ToolOperation_DownloadSuperior:
                    path = "Command.Tool.DownloadSuperior";
                    icon = "Download.png";
                    break;
                case Enum_MUICommand.ToolOperation_GenerateUsbFile:
                    path = "Command.Tool.GenerateUsbFile";
                    icon = "Save.png";
                    break;
                // Operation2 and the two USB switch entries set only keys.
                case Enum_MUICommand.ToolOperation2:
                    path = "Command.Tool.Operation2";
                    break;
                case Enum_MUICommand.ToolSwitchUsb2Hmi:
                    path = "Command.Tool.SwitchUsb2Hmi";
                    break;
                case Enum_MUICommand.ToolSwitchUsb2Plc:
                    path = "Command.Tool.SwitchUsb2Plc";
                    break;

                // The status group sets only a key. Start, Pause and Stop below sit under
                // Command.Simulate.Status and reuse the Run and Stop images.
                case Enum_MUICommand.SimulateStatus:
                    path = "Command.Simulate.Status";
                    break;
                case Enum_MUICommand.SimulateStart:
                    path = "Command.Simulate.Status.Start";
                    icon = "Run.png";
                    break;
                case Enum_MUICommand.SimulatePause:
                    path = "Command.Simulate.Status.Pause";
                    icon = "Pause.png";
                    break;
                case Enum_MUICommand.SimulateStop:
                    path = "Command.Simulate.Status.Stop";
                    icon = "Stop.png";
                    break;
                // The enum says StepEntry while the key below says StepEnter. The step images are
                // numbered Step1, Step2 and Step3, with Now.png for Goto.
                case Enum_MUICommand.SimulateStep:
                    path = "Command.Simulate.Step";
                    break;
                case Enum_MUICommand.SimulateStepEntry:
                    path = "Command.Simulate.Step.StepEnter";
                    icon = "Step1.png";
                    break;
                case Enum_MUICommand.SimulateStepGoto:
                    path = "Command.Simulate.Step.Goto";
                    icon = "Now.png";
                    break;
                case Enum_MUICommand.SimulateStepOut:
                    path = "Command.Simulate.Step.JumpOut";
                    icon = "Step2.png";
                    break;
                case Enum_MUICommand.SimulateStepFace:
                    path = "Command.Simulate.Step.StepFace";
                    icon = "Step3.png";
                    break;
                // Among the breakpoint entries only RemoveAll has no image. Insert, Remove,
                // Unactive and Active each have their own Bp*.png.
                case Enum_MUICommand.SimulateBreak:
                    path = "Command.Simulate.Breakpoint";
                    break;
                case Enum_MUICommand.SimulateBreakInsert:
                    path = "Command.Simulate.Breakpoint.Insert";
                    icon = "BpCreate.png";
                    break;
                case Enum_MUICommand.SimulateBreakRemove:
                    path = "Command.Simulate.Breakpoint.Remove";
                    icon = "BpRemove.png";
                    break;
                case Enum_MUICommand.SimulateBreakRemoveAll:
                    path = "Command.Simulate.Breakpoint.RemoveAll";
                    break;
                case Enum_MUICommand.SimulateBreakUnactive:
                    path = "Command.Simulate.Breakpoint.Unactive";
                    icon = "BpDisable.png";
                    break;
                case Enum_MUICommand.SimulateBreakActive:
                    path = "Command.Simulate.Breakpoint.Active";
                    icon = "BpEnable.png";
                    break;

                // The four language entries end their keys in Cns, Eng, Rus and Tur, and each has
                // its own image. None has a letter.
                case Enum_MUICommand.ConfigLang:
                    path = "Command.Config.Language";
                    break;
                case Enum_MUICommand.ConfigLang_Cns:
                    path = "Command.Config.Language.Cns";
                    icon = "Chinese.png";
                    break;
                case Enum_MUICommand.ConfigLang_Eng:
                    path = "Command.Config.Language.Eng";
                    icon = "English.png";
                    break;
                case Enum_MUICommand.ConfigLang_Rus:
                    path = "Command.Config.Language.Rus";
                    icon = "Russian.png";
                    break;
                case Enum_MUICommand.ConfigLang_Tur:
                    path = "Command.Config.Language.Tur";
                    icon = "Turkey.png";
                    break;
                // CoDeSys has no image. The Siemens company style shows European.png, while the
                // Siemens layout style below shows Modern.png, so the two Siemens entries look
                // different.
                case Enum_MUICommand.ConfigCompanyStyle:
                    path = "Command.Config.CompanyStyle";
                    break;
                case Enum_MUICommand.ConfigCompanyStyle_Norrotor:
                    path = "Command.Config.CompanyStyle.Norrotor";
                    icon = "Norrotor.png";
                    break;
                case Enum_MUICommand.ConfigCompanyStyle_Siemens:
                    path = "Command.Config.CompanyStyle.Siemens";
                    icon = "European.png";
                    break;
                // The key tail here is upper-case MITSUBISHI, unlike the enum name, so it must be
                // copied exactly as written.
                case Enum_MUICommand.ConfigCompanyStyle_Mitsubishi:
                    path = "Command.Config.CompanyStyle.MITSUBISHI";
                    icon = "Japanise.png";
                    break;
                case Enum_MUICommand.ConfigCompanyStyle_CoDeSys:
                    path = "Command.Config.CompanyStyle.CoDeSys";
                    break;
                case Enum_MUICommand.ConfigLayoutStyle:
                    path = "Command.Config.LayoutStyle";
                    break;
                case Enum_MUICommand.ConfigLayoutStyle_Siemens:
                    path = "Command.Config.LayoutStyle.Siemens";
                    icon = "Modern.png";
                    break;
                case Enum_MUICommand.ConfigLayoutStyle_Tranditional:
                    path = "Command.Config.LayoutStyle.Tranditional";
                    icon = "Tranditional.png";
                    break;
                // ConfigSetting and HelpFile reuse their parent menu's key, but set no access
                // letter.
                case Enum_MUICommand.ConfigSetting:
                    path = "Command.Config";
                    break;
                // The three setting entries under Command.Config use C, A and P. Each also has its
                // own image.
                case Enum_MUICommand.ConfigCommSetting:
                    path = "Command.Config.CommSetting";
                    icon = "ComSetting.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.ConfigAppSetting:
                    path = "Command.Config.AppSetting";
                    icon = "AppSetting.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.ConfigPlcSetting:
                    path = "Command.Config.PlcSetting";
                    icon = "PlcSetting.png";
                    menukey = "P";
                    break;
                // The pulse group sets only a key, and PlaneSys is its only child with a case
                // here.
                case Enum_MUICommand.ConfigPulse:
                    path = "Command.Config.Pulse";
                    break;
                case Enum_MUICommand.ConfigPulse_PlaneSys:
                    path = "Command.Config.Pulse.PlaneSystem";
                    icon = "Plane.png";
                    break;

                // Help uses Help.png. HelpWeb is a key-only group whose child HelpWebside shows
                // Web.png.
                case Enum_MUICommand.HelpHelp:
                    path = "Command.Help.Help";
                    icon = "Help.png";
                    break;
                case Enum_MUICommand.HelpFile:
                    path = "Command.Help";
                    break;
                case Enum_MUICommand.HelpWeb:
                    path = "Command.Help.Web";
                    break;
                case Enum_MUICommand.HelpWebside:
                    path = "Command.Help.Webside";
                    icon = "Web.png";
                    break;
                case Enum_MUICommand.HelpAbout:
                    path = "Command.Help.About";
                    icon = "About.png";
                    break;

                // In the element list, the table add and remove entries have list-specific images,
                // while the line add and remove entries reuse AddRow.png and RemoveRow.png, the
                // same images as the row insert and delete entries.
                case Enum_MUICommand.ValElem_AddTable:
                    path = "Command.ValElem.AddTable";
                    icon = "ValElemListAdd.png";
                    break;
                case Enum_MUICommand.ValElem_AddLine:
                    path = "Command.ValElem.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValElem_MultiAdd:
                    path = "Command.ValElem.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.ValElem_RemoveTable:
                    path = "Command.ValElem.RemoveTable";
                    icon = "ValElemListRemove.png";
                    break;
                case Enum_MUICommand.ValElem_RemoveLine:
                    path = "Command.ValElem.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ValElem_Wizard:
                    path = "Command.ValElem.Wizard";
                    icon = "ValElemWizard.png";
                    break;
                // Search here reuses Find.png, as do the ValInit, ValMoni, ValMoni2 and Compare
                // search entries.
                case Enum_MUICommand.ValElem_Search:
                    path = "Command.ValElem.Search";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.ValElem_ShowUsedOnly:
                    path = "Command.ValElem.ShowUsedOnly";
                    icon = "ShowUsedOnly.png";
                    break;
                case Enum_MUICommand.ValElem_ShowCommentOnly:
                    path = "Command.ValElem.ShowCommentOnly";
                    icon = "ShowCommentOnly.png";
                    break;

                // ValInit follows the ValElem pattern without MultiAdd and the two filters, and
                // adds LoadPlc with LoadMemory.png.
                case Enum_MUICommand.ValInit_AddTable:
                    path = "Command.ValInit.AddTable";
                    icon = "ValInitListAdd.png";
                    break;
                case Enum_MUICommand.ValInit_AddLine:
                    path = "Command.ValInit.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValInit_RemoveTable:
                    path = "Command.ValInit.RemoveTable";
                    icon = "ValInitListRemove.png";
                    break;
                case Enum_MUICommand.ValInit_RemoveLine:
                    path = "Command.ValInit.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ValInit_Wizard:
                    path = "Command.ValInit.Wizard";
                    icon = "ValInitWizard.png";
                    break;
                case Enum_MUICommand.ValInit_Search:
                    path = "Command.ValInit.Search";
                    icon = "Find.png";
                    break;
                case Enum_MUICommand.ValInit_LoadPlc:
                    path = "Command.ValInit.LoadPlc";
                    icon = "LoadMemory.png";
                    break;

                // ValMoni has the ValElem-style add and remove entries and adds QuickAdd and the
                // clear, set and lock entries below, which set only keys.
                case Enum_MUICommand.ValMoni_AddTable:
                    path = "Command.ValMoni.AddTable";
                    icon = "ValMoniListAdd.png";
                    break;
                case Enum_MUICommand.ValMoni_AddLine:
                    path = "Command.ValMoni.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValMoni_RemoveTable:
                    path = "Command.ValMoni.RemoveTable";
                    icon = "ValMoniListRemove.png";
                    break;
                case Enum_MUICommand.ValMoni_RemoveLine:
                    path = "Command.ValMoni.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ValMoni_MultiAdd:
                    path = "Command.ValMoni.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.ValMoni_QuickAdd:
                    path = "Command.ValMoni.QuickAdd";
                    break;
                case Enum_MUICommand.ValMoni_Wizard:
                    path = "Command.ValMoni.Wizard";
                    icon = "ValMoniWizard.png";
                    break;
                case Enum_MUICommand.ValMoni_Search:
                    path = "Command.ValMoni.Search";
                    icon = "Find.png";
                    break;
                // ClearTable, RemoveAllTables and the set and lock entries after them return no
                // image and no letter.
                case Enum_MUICommand.ValMoni_ClearTable:
                    path = "Command.ValMoni.ClearTable";
                    break;
                case Enum_MUICommand.ValMoni_RemoveAllTables:
                    path = "Command.ValMoni.RemoveAllTables";
                    break;
                case Enum_MUICommand.ValMoni_SetValue:
                    path = "Command.ValMoni.SetValue";
                    break;
                case Enum_MUICommand.ValMoni_SetAllValues:
                    path = "Command.ValMoni.SetAllValues";
                    break;
                case Enum_MUICommand.ValMoni_LockOn:
                    path = "Command.ValMoni.LockOn";
                    break;
                case Enum_MUICommand.ValMoni_LockOff:
                    path = "Command.ValMoni.LockOff";
                    break;
                case Enum_MUICommand.ValMoni_Unlock:
                    path = "Command.ValMoni.Unlock";
                    break;
                case Enum_MUICommand.ValMoni_UnlockAll:
                    path = "Command.ValMoni.UnlockAll";
                    break;

                // The ValMoni2 entries reuse the ValMoni localisation keys and icons, so they show
                // identical text and images. Only the enum value separates them.
                case Enum_MUICommand.ValMoni2_AddTable:
                    // The switch has ValMoni2 cases only for these seven entries. QuickAdd,
                    // ClearTable and the set and lock entries have counterparts only among the
                    // ValMoni cases.
                    path = "Command.ValMoni.AddTable";
                    icon = "ValMoniListAdd.png";
                    break;
                case Enum_MUICommand.ValMoni2_AddLine:
                    path = "Command.ValMoni.AddLine";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.ValMoni2_MultiAdd:
                    path = "Command.ValMoni.MultiAdd";
                    icon = "AddMulti.png";
                    break;
                case Enum_MUICommand.ValMoni2_RemoveTable:
                    path = "Command.ValMoni.RemoveTable";
                    icon = "ValMoniListRemove.png";
                    break;
                case Enum_MUICommand.ValMoni2_RemoveLine:
                    path = "Command.ValMoni.RemoveLine";
                    icon = "RemoveRow.png";
                    break;
                case Enum_MUICommand.ValMoni2_Wizard:
                    path = "Command.ValMoni.Wizard";
                    icon = "ValMoniWizard.png";
                    break;
                case Enum_MUICommand.ValMoni2_Search:
                    path = "Command.ValMoni.Search";
                    icon = "Find.png";
                    break;

                // Ladder argument add and remove reuse the row images, so they look the same as
                // row insert and delete.
                case Enum_MUICommand.Lad_ArgAdd:
                    path = "Command.Lad.Arg.Add";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.Lad_ArgRemove:
                    path = "Command.Lad.Arg.Remove";
                    icon = "RemoveRow.png";
                    break;

                // Ladder unit clipboard commands reuse the general Cut, Copy, Paste and Delete
                // icons, but take their own menu letters A to D.
                case Enum_MUICommand.Lad_UnitCut:
                    path = "Command.Lad.UnitCut";
                    icon = "Cut.png";
                    menukey = "A";
                    break;
                case Enum_MUICommand.Lad_UnitCopy:
                    path = "Command.Lad.UnitCopy";
                    icon = "Copy.png";
                    menukey = "B";
                    break;
                case Enum_MUICommand.Lad_UnitPaste:
                    path = "Command.Lad.UnitPaste";
                    icon = "Paste.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.Lad_UnitDelete:
                    path = "Command.Lad.UnitDelete";
                    icon = "Delete.png";
                    menukey = "D";
                    break;
                // UnitOperation takes E, the letter after the four unit entries A to D, and its
                // key is the prefix of the eight LineX and MoveX keys below.
                case Enum_MUICommand.Lad_UnitOperation:
                    path = "Command.Lad.UnitOperation";
                    menukey = "E";
                    break;
                // Line commands use Ctrl plus an arrow key, and the matching Move commands use
                // Ctrl+Shift plus the same arrow. Changing one modifier set can therefore collide
                // with its sibling. The menu letters run A to H across the eight entries.
                case Enum_MUICommand.Lad_UnitOperationLineUp:
                    path = "Command.Lad.UnitOperation.LineUp";
                    // Paths with a folder prefix such as "Lad/", "Sfc/" or "../MC/" are resolved
                    // relative to the same base folder as the bare file names. "../" therefore
                    // steps out of that base folder into a sibling one.
                    icon = "Lad/LineUp.png";
                    // The chord is read from key and mkey together. LineUp yields (Key.Up,
                    // Control) and MoveUp yields (Key.Up, Control|Shift), so a handler that
                    // matches on key alone would catch both.
                    key = Key.Up;
                    mkey = ModifierKeys.Control;
                    menukey = "A";
                    break;
                case Enum_MUICommand.Lad_UnitOperationLineDown:
                    path = "Command.Lad.UnitOperation.LineDown";
                    icon = "Lad/LineDown.png";
                    key = Key.Down;
                    mkey = ModifierKeys.Control;
                    menukey = "B";
                    break;
                case Enum_MUICommand.Lad_UnitOperationLineLeft:
                    path = "Command.Lad.UnitOperation.LineLeft";
                    icon = "Lad/LineLeft.png";
                    key = Key.Left;
                    mkey = ModifierKeys.Control;
                    menukey = "C";
                    break;
                case Enum_MUICommand.Lad_UnitOperationLineRight:
                    path = "Command.Lad.UnitOperation.LineRight";
                    icon = "Lad/LineRight.png";
                    key = Key.Right;
                    mkey = ModifierKeys.Control;
                    menukey = "D";
                    break;
                case Enum_MUICommand.Lad_UnitOperationMoveUp:
                    path = "Command.Lad.UnitOperation.MoveUp";
                    // The Move entries show Lad/Push*.png images, not Move*.png, while the Line
                    // entries show Lad/Line*.png.
                    icon = "Lad/PushUp.png";
                    key = Key.Up;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "E";
                    break;
                case Enum_MUICommand.Lad_UnitOperationMoveDown:
                    path = "Command.Lad.UnitOperation.MoveDown";
                    icon = "Lad/PushDown.png";
                    key = Key.Down;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "F";
                    break;
                case Enum_MUICommand.Lad_UnitOperationMoveLeft:
                    path = "Command.Lad.UnitOperation.MoveLeft";
                    icon = "Lad/PushLeft.png";
                    key = Key.Left;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "G";
                    break;
                case Enum_MUICommand.Lad_UnitOperationMoveRight:
                    path = "Command.Lad.UnitOperation.MoveRight";
                    icon = "Lad/PushRight.png";
                    key = Key.Right;
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    menukey = "H";
                    break;

                // The ladder row, column and network entries continue the letter sequence of the
                // unit commands, running F to O. The RowInsert5 and NetInsert5 variants have no
                // letter.
                case Enum_MUICommand.Lad_RowInsert:
                    path = "Command.Lad.RowInsert";
                    icon = "AddRow.png";
                    menukey = "F";
                    break;
                // All four RowInsert5 entries (the group and its B, A and E positions) return
                // AddRow.png, so their image does not show which position was chosen.
                case Enum_MUICommand.Lad_RowInsert5:
                    path = "Command.Lad.RowInsert5";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.Lad_RowInsert5B:
                    path = "Command.Lad.RowInsert5.Before";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.Lad_RowInsert5A:
                    path = "Command.Lad.RowInsert5.After";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.Lad_RowInsert5E:
                    path = "Command.Lad.RowInsert5.End";
                    icon = "AddRow.png";
                    break;
                case Enum_MUICommand.Lad_RowDelete:
                    path = "Command.Lad.RowDelete";
                    icon = "RemoveRow.png";
                    menukey = "G";
                    break;
                case Enum_MUICommand.Lad_ColInsert:
                    path = "Command.Lad.ColInsert";
                    icon = "AddColumn.png";
                    menukey = "H";
                    break;
                case Enum_MUICommand.Lad_ColDelete:
                    path = "Command.Lad.ColDelete";
                    icon = "RemoveColumn.png";
                    menukey = "I";
                    break;
                // Network insert takes J and network delete K. The NetInsert5 group and its
                // positions below repeat the RowInsert5 pattern with AddNetwork.png.
                case Enum_MUICommand.Lad_NetInsert:
                    path = "Command.Lad.NetInsert";
                    icon = "AddNetwork.png";
                    menukey = "J";
                    break;
                case Enum_MUICommand.Lad_NetInsert5:
                    path = "Command.Lad.NetInsert5";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.Lad_NetInsert5B:
                    path = "Command.Lad.NetInsert5.Before";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.Lad_NetInsert5A:
                    path = "Command.Lad.NetInsert5.After";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.Lad_NetInsert5E:
                    path = "Command.Lad.NetInsert5.End";
                    icon = "AddNetwork.png";
                    break;
                case Enum_MUICommand.Lad_NetDelete:
                    path = "Command.Lad.NetDelete";
                    icon = "RemoveNetwork.png";
                    menukey = "K";
                    break;
                // Net cut and copy reuse Cut.png and Copy.png from the Edit menu, with their own
                // letters L and M.
                case Enum_MUICommand.Lad_NetCut:
                    path = "Command.Lad.NetCut";
                    icon = "Cut.png";
                    menukey = "L";
                    break;
                case Enum_MUICommand.Lad_NetCopy:
                    path = "Command.Lad.NetCopy";
                    icon = "Copy.png";
                    menukey = "M";
                    break;
                case Enum_MUICommand.Lad_NetMerge:
                    path = "Command.Lad.NetMerge";
                    icon = "Lad/MergeNetwork.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.Lad_NetSplit:
                    path = "Command.Lad.NetSplit";
                    icon = "Lad/SplitNetwork.png";
                    menukey = "O";
                    break;
                // NetDisable sets only a key, so it is the one net entry in this run with no image
                // and no letter.
                case Enum_MUICommand.Lad_NetDisable:
                    path = "Command.Lad.NetDisable";
                    break;

                // Line comments have Before, After and End positions, while the unit comments
                // below have only Before and After. None of the seven entries carries an image or
                // letter.
                case Enum_MUICommand.Lad_LineComment:
                    path = "Command.Lad.LineComment";
                    break;
                case Enum_MUICommand.Lad_LineComment_B:
                    path = "Command.Lad.LineComment.Before";
                    break;
                case Enum_MUICommand.Lad_LineComment_A:
                    path = "Command.Lad.LineComment.After";
                    break;
                case Enum_MUICommand.Lad_LineComment_E:
                    path = "Command.Lad.LineComment.End";
                    break;
                case Enum_MUICommand.Lad_UnitComment:
                    path = "Command.Lad.UnitComment";
                    break;
                case Enum_MUICommand.Lad_UnitComment_B:
                    path = "Command.Lad.UnitComment.Before";
                    break;
                case Enum_MUICommand.Lad_UnitComment_A:
                    path = "Command.Lad.UnitComment.After";
                    break;

                // The expand and collapse group sets only a key. Its four children each take an
                // image from the Lad/ folder.
                case Enum_MUICommand.Lad_ExpandCollapse:
                    path = "Command.Lad.ExpandCollapse";
                    break;
                case Enum_MUICommand.Lad_Expand:
                    path = "Command.Lad.ExpandCollapse.Expand";
                    icon = "Lad/Expand.png";
                    break;
                case Enum_MUICommand.Lad_Collapse:
                    path = "Command.Lad.ExpandCollapse.Collapse";
                    icon = "Lad/Collapse.png";
                    break;
                case Enum_MUICommand.Lad_ExpandAll:
                    path = "Command.Lad.ExpandCollapse.ExpandAll";
                    icon = "Lad/ExpandAll.png";
                    break;
                case Enum_MUICommand.Lad_CollapseAll:
                    path = "Command.Lad.ExpandCollapse.CollapseAll";
                    icon = "Lad/CollapseAll.png";
                    break;
                // The enum names F2 to SF8 name the hot-key images, and the same names appear in
                // the Lad/ icon file names. The localisation keys instead name the ladder
                // instruction each one inserts.
                case Enum_MUICommand.F2:
                    // key and mkey stay null for these entries although the enum names are
                    // function-key names, so GetInfo reports no chord for any of them.
                    path = "Command.Lad.LD";
                    icon = "Lad/F2.png";
                    break;
                case Enum_MUICommand.F3:
                    path = "Command.Lad.LDI";
                    icon = "Lad/F3.png";
                    break;
                case Enum_MUICommand.SF2:
                    path = "Command.Lad.LDIM";
                    icon = "Lad/SF2.png";
                    break;
                case Enum_MUICommand.SF3:
                    path = "Command.Lad.LDIIM";
                    icon = "Lad/SF3.png";
                    break;
                case Enum_MUICommand.F5:
                    path = "Command.Lad.LDP";
                    icon = "Lad/F5.png";
                    break;
                case Enum_MUICommand.F6:
                    path = "Command.Lad.LDF";
                    icon = "Lad/F6.png";
                    break;
                case Enum_MUICommand.SF5:
                    path = "Command.Lad.MEP";
                    icon = "Lad/SF5.png";
                    break;
                case Enum_MUICommand.SF6:
                    path = "Command.Lad.MEF";
                    icon = "Lad/SF6.png";
                    break;
                // F7 maps to the INV key and F8 to OUT. SF8 is the Shift form of F8 in image
                // naming and maps to OUTIM.
                case Enum_MUICommand.F7:
                    path = "Command.Lad.INV";
                    icon = "Lad/F7.png";
                    break;
                case Enum_MUICommand.F8:
                    path = "Command.Lad.OUT";
                    icon = "Lad/F8.png";
                    break;
                case Enum_MUICommand.SF8:
                    path = "Command.Lad.OUTIM";
                    icon = "Lad/SF8.png";
                    break;

                // The navigation entries from ColumnHome to ProgramNext set only keys, so despite
                // their names GetInfo returns no chord for them.
                case Enum_MUICommand.Lad_ColumnHome:
                    path = "Command.Lad.ColumnHome";
                    break;

                case Enum_MUICommand.Lad_ColumnEnd:
                    path = "Command.Lad.ColumnEnd";
                    break;

                case Enum_MUICommand.Lad_PageUp:
                    path = "Command.Lad.PageUp";
                    break;

                case Enum_MUICommand.Lad_PageDown:
                    path = "Command.Lad.PageDown";
                    break;

                case Enum_MUICommand.Lad_RowHome:
                    path = "Command.Lad.RowHome";
                    break;

                case Enum_MUICommand.Lad_RowEnd:
                    path = "Command.Lad.RowEnd";
                    break;

                case Enum_MUICommand.Lad_ProgramPrevious:
                    path = "Command.Lad.ProgramPrevious";
                    break;

                case Enum_MUICommand.Lad_ProgramNext:
                    path = "Command.Lad.ProgramNext";
                    break;

                // These six Sfc inserts take images from the Sfc/ folder. RegistHotKeyPrint
                // registers hot-key images for them, yet HasDarkIcon returns false for all six.
                case Enum_MUICommand.Sfc_InsertStep:
                    path = "Command.Sfc.Insert.Step";
                    icon = "Sfc/Step.png";
                    break;

                case Enum_MUICommand.Sfc_InsertTran:
                    path = "Command.Sfc.Insert.Tran";
                    icon = "Sfc/Tran.png";
                    break;

                case Enum_MUICommand.Sfc_InsertJump:
                    path = "Command.Sfc.Insert.Jump";
                    icon = "Sfc/Jump.png";
                    break;

                case Enum_MUICommand.Sfc_InsertVLine:
                    path = "Command.Sfc.Insert.VLine";
                    icon = "Sfc/VLine.png";
                    break;

                case Enum_MUICommand.Sfc_InsertHLine1:
                    path = "Command.Sfc.Insert.HLine1";
                    icon = "Sfc/HLine1.png";
                    break;

                case Enum_MUICommand.Sfc_InsertHLine2:
                    path = "Command.Sfc.Insert.HLine2";
                    icon = "Sfc/HLine2.png";
                    break;

                // Of the context-menu entries only Delete has an image. Delete.png is also
                // returned for Lad_UnitDelete and CodeSysV3_Library_Remove.
                case Enum_MUICommand.CtxMenu_Rename:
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

                // The enum says DefaultParams while the key says CreateParamsFunc. The key decides
                // the text.
                case Enum_MUICommand.CtxMenu_DefaultParams:
                    path = "Command.CtxMenu.CreateParamsFunc";
                    break;

                // All thirteen scroll-bar entries, from LineUp to Here, return only a key.
                case Enum_MUICommand.ScrollBar_LineUp:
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

                // The four dock entries and the four main-tab entries after them return only keys.
                case Enum_MUICommand.Dock_Float:
                    path = "Command.Dock.Float";
                    break;

                case Enum_MUICommand.Dock_Pinned:
                    path = "Command.Dock.Pinned";
                    break;

                case Enum_MUICommand.Dock_AutoHide:
                    path = "Command.Dock.AutoHide";
                    break;

                case Enum_MUICommand.Dock_Hide:
                    path = "Command.Dock.Hide";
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

                // The key for this entry sits under Command.STB, the only case in this switch that
                // uses that branch.
                case Enum_MUICommand.StbInTab:
                    path = "Command.STB.ShowInTab";
                    break;

                // Modbus create and insert both return AddRow.png. Remove returns RemoveRow.png,
                // Up and Down have arrow images, and First and Last set only keys.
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

                // And uses And.png while Or uses FBDOr.png, so the two gate images do not share a
                // naming pattern. Both entries also appear in HasDarkIcon and RegistHotKeyPrint.
                case Enum_MUICommand.FbdInsertAnd:
                    path = "Command.Fbd.Insert.And";
                    icon = "And.png";
                    break;

                case Enum_MUICommand.FbdInsertOr:
                    path = "Command.Fbd.Insert.Or";
                    icon = "FBDOr.png";
                    break;

                // ConvertNot is the only argument conversion with its own image. The other three
                // share one image.
                case Enum_MUICommand.FbdArgConvertNot:
                    path = "Command.Fbd.Argument.ConvertNot";
                    icon = "FBDRectNot.png";
                    break;

                case Enum_MUICommand.FbdArgConvertImme:
                    path = "Command.Fbd.Argument.ConvertImme";
                    icon = "FBDRectMep.png";
                    break;

                // The immediate, rising-edge and falling-edge argument conversions all share
                // FBDRectMep.png.
                case Enum_MUICommand.FbdArgConvertRising:
                    path = "Command.Fbd.Argument.ConvertRisingEdge";
                    icon = "FBDRectMep.png";
                    break;

                case Enum_MUICommand.FbdArgConvertFalling:
                    path = "Command.Fbd.Argument.ConvertFallingEdge";
                    icon = "FBDRectMep.png";
                    break;

                // The three argument-insert positions share FBDRectAdd.png. They are also the
                // argument commands that report a dark icon.
                case Enum_MUICommand.FbdArgInsertBefore:
                    path = "Command.Fbd.Argument.InsertBefore";
                    icon = "FBDRectAdd.png";
                    break;

                case Enum_MUICommand.FbdArgInsertAfter:
                    path = "Command.Fbd.Argument.InsertAfter";
                    icon = "FBDRectAdd.png";
                    break;

                case Enum_MUICommand.FbdArgInsertEnd:
                    path = "Command.Fbd.Argument.InsertEnd";
                    icon = "FBDRectAdd.png";
                    break;

                // Argument removal uses FBDRectRemove.png, another variant of the FBDRect base
                // image.
                case Enum_MUICommand.FbdArgRemove:
                    path = "Command.Fbd.Argument.Remove";
                    icon = "FBDRectRemove.png";
                    break;

                // The eight symbol entries set only keys. The enum names On and Off map to the key
                // tails SwitchOn and SwitchOff.
                case Enum_MUICommand.SymbolCreate:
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

                case Enum_MUICommand.SymbolOn:
                    path = "Command.Symbol.SwitchOn";
                    break;

                case Enum_MUICommand.SymbolOff:
                    path = "Command.Symbol.SwitchOff";
                    break;

                case Enum_MUICommand.SymbolUnforce:
                    path = "Command.Symbol.Unforce";
                    break;

                case Enum_MUICommand.SymbolUnforceAll:
                    path = "Command.Symbol.UnforceAll";
                    break;

                // The seven data-grid entries set only keys.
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

                // The Monitor clear commands map to Unlock keys, not Clear keys.
                case Enum_MUICommand.MonitorClear:
                    path = "Command.Monitor.Unlock";
                    break;

                case Enum_MUICommand.MonitorClearAll:
                    path = "Command.Monitor.UnlockAll";
                    break;

                // The enum says Force_All while its key says SetValueAll. Together with the two
                // clear entries above, all four Monitor entries use key tails that differ from
                // their enum names.
                case Enum_MUICommand.MonitorSetValue:
                    path = "Command.Monitor.SetValue";
                    break;

                case Enum_MUICommand.MonitorForce_All:
                    path = "Command.Monitor.SetValueAll";
                    break;

                // Previous.png, Next.png and Home.png return again for the Compare navigation
                // entries, and Print.png for FilePrint, so these images serve several menus.
                case Enum_MUICommand.HelpWeb_Back:
                    path = "Command.HelpWeb.Back";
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

                // This icon sits in a folder beside the command icons, reached through "../".
                case Enum_MUICommand.Topline_ShowContextMenu:
                    path = "Command.Topline.ShowContextMenu";
                    icon = "../Toplines/Setting.png";
                    break;
                // Apart from ShowContextMenu, the Topline entries set only keys.
                case Enum_MUICommand.Topline_Upside:
                    path = "Command.Topline.Upside";
                    break;
                case Enum_MUICommand.Topline_Downside:
                    path = "Command.Topline.Downside";
                    break;
                case Enum_MUICommand.Topline_Setting:
                    path = "Command.Topline.Setting";
                    break;
                case Enum_MUICommand.Topline_AutoHide:
                    path = "Command.Topline.AutoHide";
                    break;

                // The compare group sets only a key. Its children reuse general images such as
                // Open, Upload, Find, Home and Close.
                case Enum_MUICommand.Compare:
                    path = "Command.Compare";
                    break;

                case Enum_MUICommand.Compare_ShowWindow:
                    path = "Command.Compare.ShowWindow";
                    icon = "Compare.png";
                    break;

                case Enum_MUICommand.Compare_Open:
                    path = "Command.Compare.Open";
                    icon = "Open.png";
                    break;

                case Enum_MUICommand.Compare_Upload:
                    path = "Command.Compare.Upload";
                    icon = "Upload.png";
                    break;

                case Enum_MUICommand.Compare_Looking:
                    path = "Command.Compare.Looking";
                    icon = "Find.png";
                    break;

                case Enum_MUICommand.Compare_Looking_Previous:
                    path = "Command.Compare.Looking.Previous";
                    icon = "Previous.png";
                    break;

                case Enum_MUICommand.Compare_Looking_Next:
                    path = "Command.Compare.Looking.Next";
                    icon = "Next.png";
                    break;

                case Enum_MUICommand.Compare_Home:
                    path = "Command.Compare.Home";
                    icon = "Home.png";
                    break;

                case Enum_MUICommand.Compare_Close:
                    path = "Command.Compare.Close";
                    icon = "Close.png";
                    break;

                // CodeSysV3 network insert entries reuse AddNetwork.png. Label insertion, the next
                // entry, has no image.
                case Enum_MUICommand.CodeSysV3_Insert_Network:
                    path = "Command.CodeSysV3.Insert.Network";
                    icon = "AddNetwork.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_NetworkAfter:
                    path = "Command.CodeSysV3.Insert.Network.After";
                    icon = "AddNetwork.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Label:
                    path = "Command.CodeSysV3.Insert.Label";
                    break;

                // The calculation block and the empty calculation block share
                // ../Tree/CalcBlock.png, so only their keys differ.
                case Enum_MUICommand.CodeSysV3_Insert_CalcBlock:
                    path = "Command.CodeSysV3.Insert.CalculateBlock";
                    icon = "../Tree/CalcBlock.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_EmptyCalcBlock:
                    path = "Command.CodeSysV3.Insert.EmptyCalculateBlock";
                    icon = "../Tree/CalcBlock.png";
                    break;

                // The enum says Block while the key says FunctionBlockWithEN. The key decides the
                // text.
                case Enum_MUICommand.CodeSysV3_Insert_Block:
                    path = "Command.CodeSysV3.Insert.FunctionBlockWithEN";
                    icon = "../Tree/EnBlock.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_ExecuteBox:
                    path = "Command.CodeSysV3.Insert.ExecuteBox";
                    icon = "../Tree/ExecuteBox.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Jump:
                    path = "Command.CodeSysV3.Insert.Jump";
                    icon = "../Tree/Jump.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Return:
                    path = "Command.CodeSysV3.Insert.Return";
                    icon = "../Tree/Return.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Contact:
                    path = "Command.CodeSysV3.Insert.Contact";
                    icon = "../Codesys/Contact.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_ReverseContact:
                    path = "Command.CodeSysV3.Insert.ReverseContact";
                    icon = "../Codesys/ContactReverse.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_RightContact:
                    path = "Command.CodeSysV3.Insert.RightContact";
                    icon = "../Codesys/ContactRight.png";
                    break;

                // The enum spelling ParllelContact and the key spelling ParallalContact differ.
                // Both the case label and the key must be copied exactly as written.
                case Enum_MUICommand.CodeSysV3_Insert_ParllelContact:
                    path = "Command.CodeSysV3.Insert.ParallalContact";
                    icon = "../Codesys/ContactParallel.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_ReverseParallelContact:
                    path = "Command.CodeSysV3.Insert.ReverseParallalContact";
                    icon = "../Codesys/ContactParallelReverse.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_UpwardParallelContact:
                    path = "Command.CodeSysV3.Insert.UpwardParallalContact";
                    icon = "../Codesys/ContactParallelTop.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Coil:
                    path = "Command.CodeSysV3.Insert.Coil";
                    icon = "../Codesys/Coil.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Set:
                    path = "Command.CodeSysV3.Insert.Set";
                    icon = "../Codesys/Set.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Reset:
                    path = "Command.CodeSysV3.Insert.Reset";
                    icon = "../Codesys/Reset.png";
                    break;

                // Output and Input take images from ../Tree/, while the contact, coil, set and
                // reset entries above use ../Codesys/.
                case Enum_MUICommand.CodeSysV3_Insert_Output:
                    path = "Command.CodeSysV3.Insert.Output";
                    icon = "../Tree/Output.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Input:
                    path = "Command.CodeSysV3.Insert.Input";
                    icon = "../Tree/Input.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Branch:
                    path = "Command.CodeSysV3.Insert.Branch";
                    icon = "../Tree/Branch.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Insert_Assignment:
                    path = "Command.CodeSysV3.Insert.Assignment";
                    icon = "../Tree/Var.png";
                    break;

                // TurnTo sets only a key. The three Change entries after it have ../Codesys/
                // images.
                case Enum_MUICommand.CodeSysV3_TurnTo:
                    path = "Command.CodeSysV3.TurnTo";
                    break;

                case Enum_MUICommand.CodeSysV3_Change_Reverse:
                    path = "Command.CodeSysV3.Change.Reverse";
                    icon = "../Codesys/Reverse.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Change_EdgeDetect:
                    path = "Command.CodeSysV3.Change.EdgeDetect";
                    icon = "../Codesys/Edge.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Change_SetAndReset:
                    path = "Command.CodeSysV3.Change.SetAndReset";
                    icon = "../Codesys/SetReset.png";
                    break;

                case Enum_MUICommand.CodeSysV3_SwitchSegmentCommentStatus:
                    path = "Command.CodeSysV3.SwitchSegmentCommentStatus";
                    break;

                // The Create group and its eight kinds, Folder to Visualization, set only keys.
                case Enum_MUICommand.CodeSysV3_Create:
                    path = "Command.CodeSysV3.Create";
                    break;

                case Enum_MUICommand.CodeSysV3_Create_Folder:
                    path = "Command.CodeSysV3.Create.Folder";
                    break;

                case Enum_MUICommand.CodeSysV3_Create_POU:
                    path = "Command.CodeSysV3.Create.POU";
                    break;

                case Enum_MUICommand.CodeSysV3_Create_Action:
                    path = "Command.CodeSysV3.Create.Action";
                    break;

                case Enum_MUICommand.CodeSysV3_Create_Method:
                    path = "Command.CodeSysV3.Create.Method";
                    break;

                case Enum_MUICommand.CodeSysV3_Create_Property:
                    path = "Command.CodeSysV3.Create.Property";
                    break;

                case Enum_MUICommand.CodeSysV3_Create_Transform:
                    path = "Command.CodeSysV3.Create.Transform";
                    break;

                case Enum_MUICommand.CodeSysV3_Create_DataType:
                    path = "Command.CodeSysV3.Create.DataType";
                    break;

                case Enum_MUICommand.CodeSysV3_Create_Visualization:
                    path = "Command.CodeSysV3.Create.Visualization";
                    break;

                case Enum_MUICommand.CodeSysV3_Rename:
                    path = "Command.CodeSysV3.Rename";
                    break;

                // All Sfc entries of this family set only keys. Several come in pairs whose second
                // member's key ends in After.
                case Enum_MUICommand.CodeSysV3_Sfc_InitStep:
                    path = "Command.CodeSysV3.Sfc.InitStep";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Insert_EntryAction:
                    path = "Command.CodeSysV3.Sfc.Insert.EntryAction";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Insert_ExitAction:
                    path = "Command.CodeSysV3.Sfc.Insert.ExitAction";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Insert_StepTran:
                    path = "Command.CodeSysV3.Sfc.Insert.StepTran";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Insert_StepTran_After:
                    path = "Command.CodeSysV3.Sfc.Insert.StepTran.After";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Parallel:
                    path = "Command.CodeSysV3.Sfc.Parallel";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Alternative:
                    path = "Command.CodeSysV3.Sfc.Alternative";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Insert_Branch:
                    path = "Command.CodeSysV3.Sfc.Insert.Branch";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Insert_Branch_After:
                    path = "Command.CodeSysV3.Sfc.Insert.Branch.After";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Insert_AssocienceAction:
                    path = "Command.CodeSysV3.Sfc.Insert.AssocienceAction";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Insert_AssocienceAction_After:
                    path = "Command.CodeSysV3.Sfc.Insert.AssocienceAction.After";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Macro_Insert:
                    path = "Command.CodeSysV3.Sfc.Macro.Insert";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Macro_Insert_After:
                    path = "Command.CodeSysV3.Sfc.Macro.Insert.After";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Macro_Enter:
                    path = "Command.CodeSysV3.Sfc.Macro.Enter";
                    break;

                case Enum_MUICommand.CodeSysV3_Sfc_Macro_Leave:
                    path = "Command.CodeSysV3.Sfc.Macro.Leave";
                    break;

                // All fourteen CFC toolbox entries, from Mouse to OutputPin, set only keys.
                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Mouse:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Mouse";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_ControlPoint:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ControlPoint";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Input:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Input";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Output:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Output";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Block:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Block";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Jump:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Jump";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Return:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Return";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Combiner:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Combiner";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Selector:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Selector";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_Comment:
                    path = "Command.CodeSysV3.Cfc.ToolBox.Comment";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_ConnectLabel:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ConnectLabel";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_ConnectLabelLibrary:
                    path = "Command.CodeSysV3.Cfc.ToolBox.ConnectLabelLibrary";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_InputPin:
                    path = "Command.CodeSysV3.Cfc.ToolBox.InputPin";
                    break;

                case Enum_MUICommand.CodeSysV3_Cfc_ToolBox_OutputPin:
                    path = "Command.CodeSysV3.Cfc.ToolBox.OutputPin";
                    break;

                // The monitor-table entries set only keys. The ShowMode key tails Demical and
                // Hexidemical must match the localisation table exactly.
                case Enum_MUICommand.CodeSysV3_MonitorTable_AddLookup:
                    path = "Command.CodeSysV3.MonitorTable.AddLookup";
                    break;

                case Enum_MUICommand.CodeSysV3_MonitorTable_WriteAllPrepareValue:
                    path = "Command.CodeSysV3.MonitorTable.WriteAllPrepareValue";
                    break;

                case Enum_MUICommand.CodeSysV3_MonitorTable_ForceAllPrepareValue:
                    path = "Command.CodeSysV3.MonitorTable.ForceAllPrepareValue";
                    break;

                case Enum_MUICommand.CodeSysV3_MonitorTable_UnforceAll:
                    path = "Command.CodeSysV3.MonitorTable.UnforceAll";
                    break;

                case Enum_MUICommand.CodeSysV3_MonitorTable_ShowMode:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode";
                    break;

                case Enum_MUICommand.CodeSysV3_MonitorTable_ShowMode_Binary:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Binary";
                    break;

                case Enum_MUICommand.CodeSysV3_MonitorTable_ShowMode_Demical:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Demical";
                    break;

                case Enum_MUICommand.CodeSysV3_MonitorTable_ShowMode_Hexidemical:
                    path = "Command.CodeSysV3.MonitorTable.ShowMode.Hexidemical";
                    break;

                // Library add, attributes, information and place-folder use ../Codesys/ images,
                // while Remove uses the bare Delete.png and Resources uses ../Tree/.
                case Enum_MUICommand.CodeSysV3_Library_Add:
                    path = "Command.CodeSysV3.Library.Add";
                    icon = "../Codesys/CreateLibrary.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Library_Remove:
                    path = "Command.CodeSysV3.Library.Remove";
                    icon = "Delete.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Library_Attributes:
                    path = "Command.CodeSysV3.Library.Attributes";
                    icon = "../Codesys/Attributes.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Library_Information:
                    path = "Command.CodeSysV3.Library.Information";
                    icon = "../Codesys/Information.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Library_PlaceFolder:
                    path = "Command.CodeSysV3.Library.PlaceFolder";
                    icon = "../Codesys/PlaceFolder.png";
                    break;

                case Enum_MUICommand.CodeSysV3_Library_Resources:
                    path = "Command.CodeSysV3.Library.Resources";
                    icon = "../Tree/CoDeSysLibraryManager.png";
                    break;

                // The eight GXW3 entries set only keys, and their key tails differ from their enum
                // names, for example PasteMul gives PasteMore and Goto_Next_Unit gives
                // GotoNextParagraph.
                case Enum_MUICommand.Gxw3_PasteMul:
                    path = "Command.GXW3.PasteMore";
                    break;

                case Enum_MUICommand.Gxw3_PasteIns:
                    path = "Command.GXW3.PasteInsert";
                    break;

                case Enum_MUICommand.Gxw3_Inv:
                    path = "Command.GXW3.Inverse";
                    break;

                case Enum_MUICommand.Gxw3_ResetSetPulse:
                    path = "Command.GXW3.PulseSetReset";
                    break;

                case Enum_MUICommand.Gxw3_Goto_Step:
                    path = "Command.GXW3.GotoStep";
                    break;

                case Enum_MUICommand.Gxw3_Goto_Previous_Unit:
                    path = "Command.GXW3.GotoPreviousParagraph";
                    break;

                case Enum_MUICommand.Gxw3_Goto_Next_Unit:
                    path = "Command.GXW3.GotoNextParagraph";
                    break;

                case Enum_MUICommand.Gxw3_Change_Coil:
                    path = "Command.GXW3.ChangeValue";
                    break;

                // CadFile and CadMenu carry F and E, the same letters as File and Edit.
                case Enum_MUICommand.CadFile:
                    path = "Command.CAD.File";
                    menukey = "F";
                    break;
                case Enum_MUICommand.CadMenu:
                    path = "Command.CAD";
                    menukey = "E";
                    break;
                // CadRoute and Cad_Route further down return the same key. Only Cad_Route has an
                // image.
                case Enum_MUICommand.CadRoute:
                    path = "Command.CAD.Route";
                    break;
                // This reuses the file-operation key, so it shows the same text as FileOp.
                case Enum_MUICommand.CadRouteOp:
                    path = "Command.File.Operation";
                    break;
                // This returns Command.CAD.Create, the prefix of the Cad_Line and other drawing
                // keys below.
                case Enum_MUICommand.CadRouteCreate:
                    path = "Command.CAD.Create";
                    break;
                case Enum_MUICommand.CadRouteSort:
                    path = "Command.CAD.Route.Sort";
                    break;
                case Enum_MUICommand.CadRouteSuperior:
                    path = "Command.CAD.Route.Superior";
                    break;
                // The layer group and its Manager child set only keys.
                case Enum_MUICommand.Cad_Layer:
                    path = "Command.CAD.Layer";
                    break;
                // The CAD file commands reuse the general File keys, icons and letters. Renaming a
                // Command.File key changes the text in both places.
                case Enum_MUICommand.CadFileNew:
                    path = "Command.File.New";
                    icon = "New.png";
                    menukey = "N";
                    break;
                case Enum_MUICommand.CadFileOpen:
                    path = "Command.File.Open";
                    icon = "Open.png";
                    menukey = "O";
                    break;
                case Enum_MUICommand.CadFileClose:
                    path = "Command.File.Close";
                    icon = "Close.png";
                    menukey = "C";
                    break;
                case Enum_MUICommand.CadFileSave:
                    path = "Command.File.Save";
                    icon = "Save.png";
                    menukey = "S";
                    break;
                case Enum_MUICommand.CadFileSaveAs:
                    path = "Command.File.SaveAs";
                    icon = "SaveAs.png";
                    mkey = ModifierKeys.Control | ModifierKeys.Shift;
                    key = Key.S;
                    break;
                // CAD drawing icons come from the MC folder. Several variants share one image, for
                // example the three Spline entries and the Move entries.
                case Enum_MUICommand.Cad_Line:
                    path = "Command.CAD.Create.Line";
                    icon = "../MC/Line_En.png";
                    break;
                case Enum_MUICommand.Cad_Parallel:
                    path = "Command.CAD.Create.Parallel";
                    icon = "../MC/Symmetry_Line_En.png";
                    break;
                case Enum_MUICommand.Cad_SequenceLine:
                    path = "Command.CAD.Create.SequenceLine";
                    icon = "../MC/PolyLine_En.png";
                    break;
                // Group entries in the CAD block borrow the image of one child. Polygon shows
                // Polygon_Center, Ellipse shows Ellipse_Center, Circle shows Cicle_Center_Radius,
                // Arch shows Arc_Three_Point and Army shows Rect_Array.
                case Enum_MUICommand.Cad_Polygon:
                    path = "Command.CAD.Create.Polygon";
                    icon = "../MC/Polygon_Center_En.png";
                    break;
                case Enum_MUICommand.Cad_Polygon_Center:
                    path = "Command.CAD.Create.Polygon.Center";
                    icon = "../MC/Polygon_Center_En.png";
                    break;
                case Enum_MUICommand.Cad_Polygon_Wing:
                    path = "Command.CAD.Create.Polygon.Edge";
                    icon = "../MC/Polygon_Edge_En.png";
                    break;
                case Enum_MUICommand.Cad_Ellipse:
                    path = "Command.CAD.Create.Ellipse";
                    icon = "../MC/Ellipse_Center_En.png";
                    break;
                case Enum_MUICommand.Cad_Ellipse_Center:
                    path = "Command.CAD.Create.Ellipse.Center";
                    icon = "../MC/Ellipse_Center_En.png";
                    break;
                case Enum_MUICommand.Cad_Ellipse_Axis:
                    path = "Command.CAD.Create.Ellipse.Axis";
                    icon = "../MC/Ellipse_Axis_En.png";
                    break;
                case Enum_MUICommand.Cad_Ellipse_Arc:
                    path = "Command.CAD.Create.Ellipse.Arc";
                    icon = "../MC/EllipticalArc_En.png";
                    break;
                case Enum_MUICommand.Cad_Curve:
                    path = "Command.CAD.Create.Curve";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.Cad_Curve_ControlPoint:
                    path = "Command.CAD.Create.Curve.Control";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.Cad_Curve_Passed:
                    path = "Command.CAD.Create.Curve.Fit";
                    icon = "../MC/Spline_En.png";
                    break;
                case Enum_MUICommand.Cad_Curve_Bezier:
                    path = "Command.CAD.Create.Curve.Bezier";
                    icon = "../MC/Bezier_En.png";
                    break;
                // The formula curve shares Bezier_En.png with the Bezier curve, so the two cannot
                // be told apart by image.
                case Enum_MUICommand.Cad_Curve_Formula:
                    path = "Command.CAD.Create.Curve.Formula";
                    icon = "../MC/Bezier_En.png";
                    break;
                case Enum_MUICommand.Cad_Circle:
                    path = "Command.CAD.Create.Circle";
                    icon = "../MC/Cicle_Center_Radius_En.png";
                    break;
                case Enum_MUICommand.Cad_Circle_Radius:
                    path = "Command.CAD.Create.Circle.Radius";
                    icon = "../MC/Cicle_Center_Radius_En.png";
                    break;
                case Enum_MUICommand.Cad_Circle_Diameter:
                    path = "Command.CAD.Create.Circle.Diameter";
                    icon = "../MC/Cicle_Center_Diameter_En.png";
                    break;
                case Enum_MUICommand.Cad_Circle_2Points:
                    path = "Command.CAD.Create.Circle.2Points";
                    icon = "../MC/Cicle_Two_Point_En.png";
                    break;
                case Enum_MUICommand.Cad_Circle_3Points:
                    path = "Command.CAD.Create.Circle.3Points";
                    icon = "../MC/Cicle_Three_Point_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch:
                    path = "Command.CAD.Create.Arch";
                    icon = "../MC/Arc_Three_Point_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_3Points:
                    path = "Command.CAD.Create.Arch.3Points";
                    icon = "../MC/Arc_Three_Point_En.png";
                    break;
                // The three-letter tails match the image names. SCE maps to Arc_Start_Center_End,
                // SEA to Arc_Start_End_Angle and CSL to Arc_Center_Start_Length, so S is start, C
                // centre, E end, A angle, L length, D direction and R radius.
                case Enum_MUICommand.Cad_Arch_SCE:
                    path = "Command.CAD.Create.Arch.SCE";
                    icon = "../MC/Arc_Start_Center_End_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_SCA:
                    path = "Command.CAD.Create.Arch.SCA";
                    icon = "../MC/Arc_Start_Center_Angle_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_SCL:
                    path = "Command.CAD.Create.Arch.SCL";
                    icon = "../MC/Arc_Start_Center_Length_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_SEA:
                    path = "Command.CAD.Create.Arch.SEA";
                    icon = "../MC/Arc_Start_End_Angle_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_SED:
                    path = "Command.CAD.Create.Arch.SED";
                    icon = "../MC/Arc_Start_End_Dir_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_SER:
                    path = "Command.CAD.Create.Arch.SER";
                    icon = "../MC/Arc_Start_End_Radius_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_CSE:
                    path = "Command.CAD.Create.Arch.CSE";
                    icon = "../MC/Arc_Center_Start_End_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_CSA:
                    path = "Command.CAD.Create.Arch.CSA";
                    icon = "../MC/Arc_Center_Start_Angle_En.png";
                    break;
                case Enum_MUICommand.Cad_Arch_CSL:
                    path = "Command.CAD.Create.Arch.CSL";
                    icon = "../MC/Arc_Center_Start_Length_En.png";
                    break;
                // Text and Image take their own MC images, with no letter or chord.
                case Enum_MUICommand.Cad_Text:
                    path = "Command.CAD.Create.Text";
                    icon = "../MC/Text_En.png";
                    break;
                case Enum_MUICommand.Cad_Image:
                    path = "Command.CAD.Create.Image";
                    icon = "../MC/Image_En.png";
                    break;
                // The adjust group sets only a key. Its Move, Rotate, Scale, Mirror and Army
                // children carry MC images.
                case Enum_MUICommand.Cad_Adjust:
                    path = "Command.CAD.Adjust";
                    break;
                case Enum_MUICommand.Cad_Move:
                    path = "Command.CAD.Adjust.Move";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.Cad_Move_Quick:
                    path = "Command.CAD.Adjust.Move.Quick";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.Cad_Move_Point:
                    path = "Command.CAD.Adjust.Move.Point";
                    icon = "../MC/Move_En.png";
                    break;
                case Enum_MUICommand.Cad_Rotate:
                    path = "Command.CAD.Adjust.Rotate";
                    icon = "../MC/Rotate_En.png";
                    break;
                case Enum_MUICommand.Cad_Scale:
                    path = "Command.CAD.Adjust.Scale";
                    icon = "../MC/Scale_En.png";
                    break;
                case Enum_MUICommand.Cad_Mirror:
                    path = "Command.CAD.Adjust.Mirror";
                    icon = "../MC/Mirror_En.png";
                    break;
                // The Army key tails Matrix, Route and Cycle correspond to the images Rect_Array,
                // Path_Array and Cicular_Array.
                case Enum_MUICommand.Cad_Army:
                    path = "Command.CAD.Adjust.Army";
                    icon = "../MC/Rect_Array_En.png";
                    break;
                case Enum_MUICommand.Cad_Rect_Army:
                    path = "Command.CAD.Adjust.Army.Matrix";
                    icon = "../MC/Rect_Array_En.png";
                    break;
                case Enum_MUICommand.Cad_Path_Army:
                    path = "Command.CAD.Adjust.Army.Route";
                    icon = "../MC/Path_Array_En.png";
                    break;
                case Enum_MUICommand.Cad_Circular_Army:
                    path = "Command.CAD.Adjust.Army.Cycle";
                    icon = "../MC/Cicular_Array_En.png";
                    break;
                // Cad_Route, unlike CadRoute above, carries the Path_Mode image. Its Auto, Select
                // and Handle children each have their own Path_ image.
                case Enum_MUICommand.Cad_Route:
                    path = "Command.CAD.Route";
                    icon = "../MC/Path_Mode_En.png";
                    break;
                case Enum_MUICommand.Cad_Route_Auto:
                    path = "Command.CAD.Route.Auto";
                    icon = "../MC/Path_AutoSort_En.png";
                    break;
                case Enum_MUICommand.Cad_Route_Select:
                    path = "Command.CAD.Route.Select";
                    icon = "../MC/Path_Select_Sort_En.png";
                    break;
                case Enum_MUICommand.Cad_Route_Handle:
                    path = "Command.CAD.Route.Handle";
                    icon = "../MC/Path_Manual_Sort_En.png";
                    break;
                case Enum_MUICommand.Cad_Route_BuildGCode:
                    path = "Command.CAD.Route.BuildGCode";
                    icon = "../MC/GCodeFile_En.png";
                    break;
                // Unlike the route entries around them, the CSV and SSD builds take the bare
                // Export.png rather than an MC image.
                case Enum_MUICommand.Cad_Route_BuildCsv:
                    path = "Command.CAD.Route.BuildCSV";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.Cad_Route_BuildSsd:
                    path = "Command.CAD.Route.BuildSSD";
                    icon = "Export.png";
                    break;
                case Enum_MUICommand.Cad_Route_Select_Sort:
                    path = "Command.CAD.Route.Select.Sort";
                    icon = "../MC/Path_Sort_En.png";
                    break;
                case Enum_MUICommand.Cad_Route_Select_Combine:
                    path = "Command.CAD.Route.Select.Combine";
                    icon = "../MC/Path_Combine_En.png";
                    break;
                case Enum_MUICommand.Cad_Route_Handle_Clip:
                    path = "Command.CAD.Route.Handle.Clip";
                    icon = "../MC/Path_Flip_En.png";
                    break;
                case Enum_MUICommand.Cad_Route_Handle_ResetStart:
                    path = "Command.CAD.Route.Handle.ResetStart";
                    icon = "../MC/Path_Restart_En.png";
                    break;
                // Handle_Combine shares Path_Combine_En.png with Select_Combine, while Handle_Clip
                // shows Path_Flip_En.png.
                case Enum_MUICommand.Cad_Route_Handle_Combine:
                    path = "Command.CAD.Route.Handle.Combine";
                    icon = "../MC/Path_Combine_En.png";
                    break;
                // Escape.png is the one MC image in this switch without the _En suffix.
                case Enum_MUICommand.Cad_Quit:
                    path = "Command.CAD.Quit";
                    icon = "../MC/Escape.png";
                    break;
                case Enum_MUICommand.Cad_Layer_Manager:
                    path = "Command.CAD.Layer.Manager";
                    break;

                // The UDV group sets only a key. Object, Layout, Level and Combine below are
                // key-only groups too.
                case Enum_MUICommand.UdvMenu:
                    path = "Command.UDV";
                    break;

                // This reuses the top-level Plugin key, but sets no menukey.
                case Enum_MUICommand.UdvPlugin:
                    path = "Command.Plugin";
                    break;

                case Enum_MUICommand.UdvObject:
                    path = "Command.UDV.Object";
                    break;

                // The enum says Images while the key says ImageResources.
                case Enum_MUICommand.UdvImages:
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

                // UDV create, remove and import reuse the file icons, with their own access
                // letters N, R and I.
                case Enum_MUICommand.UdvCreate:
                    path = "Command.UDV.Create";
                    icon = "New.png";
                    menukey = "N";
                    break;

                case Enum_MUICommand.UdvRemove:
                    path = "Command.UDV.Remove";
                    icon = "Close.png";
                    menukey = "R";
                    break;

                case Enum_MUICommand.UdvImportAsPlugin:
                    path = "Command.UDV.ImportAsPlugin";
                    icon = "Import.png";
                    menukey = "I";
                    break;

                // The enum says ExecuteCurrentPlugin while the key says ExecutePlugin. This and
                // the toolbox and size entries set only keys.
                case Enum_MUICommand.UdvExecuteCurrentPlugin:
                    path = "Command.UDV.ExecutePlugin";
                    break;

                case Enum_MUICommand.UdvToolboxItem:
                    path = "Command.UDV.ToolBoxItem";
                    break;

                case Enum_MUICommand.UdvSizeLocal:
                    path = "Command.UDV.SizeToLocal";
                    break;

                // These enum names have no Udv prefix, but their keys sit under
                // Command.UDV.Insert. The Alert entries end in Bit, Cmp and Dis.
                case Enum_MUICommand.Insert_Screen:
                    path = "Command.UDV.Insert.Screen";
                    break;

                case Enum_MUICommand.Insert_Window:
                    path = "Command.UDV.Insert.Window";
                    break;

                case Enum_MUICommand.Insert_History:
                    path = "Command.UDV.Insert.History";
                    break;

                case Enum_MUICommand.Insert_Alert_Bit:
                    path = "Command.UDV.Insert.Alert.Bit";
                    break;

                case Enum_MUICommand.Insert_Alert_Cmp:
                    path = "Command.UDV.Insert.Alert.Cmp";
                    break;

                case Enum_MUICommand.Insert_Alert_Dis:
                    path = "Command.UDV.Insert.Alert.Dis";
                    break;

                // SizeScreen maps to SizeToScreen, matching UdvSizeLocal's SizeToLocal above.
                case Enum_MUICommand.SizeScreen:
                    path = "Command.UDV.SizeToScreen";
                    break;

                case Enum_MUICommand.UdvDebug:
                    path = "Command.UDV.Debug";
                    icon = "Run.png";
                    break;

                case Enum_MUICommand.UdvExitDebug:
                    path = "Command.UDV.ExitDebug";
                    icon = "Stop.png";
                    break;

                // Debug, DebugSimulate and DebugMonitor all show Run.png, so the image does not
                // show which debug mode starts.
                case Enum_MUICommand.UdvDebugSimulate:
                    path = "Command.UDV.DebugAndSimulate";
                    icon = "Run.png";
                    break;

                case Enum_MUICommand.UdvDebugMonitor:
                    path = "Command.UDV.DebugAndMonitor";
                    icon = "Run.png";
                    break;

                case Enum_MUICommand.UdvProperties:
                    path = "Command.UDV.Properties";
                    break;

                case Enum_MUICommand.UdvMultiCopy:
                    path = "Command.UDV.MultiCopy";
                    break;

                // The alignment suffixes T, B, L and R map to the key tails Top, Bottom, Left and
                // Right. All eleven layout entries set only keys.
                case Enum_MUICommand.UdvLayout_AlignmentT:
                    path = "Command.UDV.Layout.AlignmentTop";
                    break;

                case Enum_MUICommand.UdvLayout_AlignmentB:
                    path = "Command.UDV.Layout.AlignmentBottom";
                    break;

                case Enum_MUICommand.UdvLayout_AlignmentL:
                    path = "Command.UDV.Layout.AlignmentLeft";
                    break;

                case Enum_MUICommand.UdvLayout_AlignmentR:
                    path = "Command.UDV.Layout.AlignmentRight";
                    break;

                case Enum_MUICommand.UdvLayout_AlignmentCenterH:
                    path = "Command.UDV.Layout.AlignmentCenterH";
                    break;

                case Enum_MUICommand.UdvLayout_AlignmentCenterV:
                    path = "Command.UDV.Layout.AlignmentCenterV";
                    break;

                case Enum_MUICommand.UdvLayout_UniformMarginH:
                    path = "Command.UDV.Layout.UniformMarginH";
                    break;

                case Enum_MUICommand.UdvLayout_UniformMarginV:
                    path = "Command.UDV.Layout.UniformMarginV";
                    break;

                case Enum_MUICommand.UdvLayout_UniformWidth:
                    path = "Command.UDV.Layout.UniformWidth";
                    break;

                case Enum_MUICommand.UdvLayout_UniformHeight:
                    path = "Command.UDV.Layout.UniformHeight";
                    break;

                case Enum_MUICommand.UdvLayout_UniformWidthAndHeight:
                    path = "Command.UDV.Layout.UniformWidthAndHeight";
                    break;

                // The four level entries and the two combine entries after them set only keys.
                case Enum_MUICommand.UdvLevel_Top:
                    path = "Command.UDV.Level.Top";
                    break;

                case Enum_MUICommand.UdvLevel_Bottom:
                    path = "Command.UDV.Level.Bottom";
                    break;

                case Enum_MUICommand.UdvLevel_Up:
                    path = "Command.UDV.Level.Up";
                    break;

                case Enum_MUICommand.UdvLevel_Down:
                    path = "Command.UDV.Level.Down";
                    break;

                case Enum_MUICommand.UdvCombine_Combine:
                    path = "Command.UDV.Combine.Combine";
                    break;

                case Enum_MUICommand.UdvCombine_CancelCombine:
                    path = "Command.UDV.Combine.CancelCombine";
                    break;

                case Enum_MUICommand.UdvScaleNormal:
                    path = "Command.UDV.ScaleNormal";
                    break;

                case Enum_MUICommand.UdvShowGridWave:
                    path = "Command.UDV.ShowGridWave";
                    break;

                case Enum_MUICommand.UdvScreenSnap:
                    path = "Command.UDV.ScreenSnap";
                    break;

                // Project properties reuse AppSetting.png, the image of ConfigAppSetting.
                case Enum_MUICommand.UdvProjProperties:
                    path = "Command.UDV.ProjectProperties";
                    icon = "AppSetting.png";
                    break;

                // The three route-simulator entries have short enum names and long keys, for
                // example RecoverMat maps to RouteSimulator.RecoverMaterial.
                case Enum_MUICommand.UdvRouteRecoverMat:
                    path = "Command.UDV.RouteSimulator.RecoverMaterial";
                    break;

                case Enum_MUICommand.UdvRouteMaterial:
                    path = "Command.UDV.RouteSimulator.ImportMaterialExpectedShape";
                    break;

                case Enum_MUICommand.UdvRouteMotion:
                    path = "Command.UDV.RouteSimulator.ExportMotionData";
                    break;

                // This key sits under Command.MC, a branch used by no other case in this switch.
                case Enum_MUICommand.McCreateAxis:
                    path = "Command.MC.Create.PlcAxis";
                    break;

                // These keys lack the "Command." prefix used everywhere else, so they are looked
                // up under a different root of the localisation table.
                case Enum_MUICommand.EtherCat_Enable:
                    path = "MC.EtherCat.Enable";
                    break;

                case Enum_MUICommand.EtherCat_Slave_RemoveAll:
                    path = "MC.EtherCat.Slave.RemoveAll";
                    break;

                case Enum_MUICommand.EtherCat_Slave_Create:
                    path = "MC.EtherCat.Slave.Create";
                    break;

            }
        }
        /// <summary>
        /// Tells whether the command in e has a second icon for the dark theme. The cases listed
        /// here return true, and every other value falls to default and returns false. A command
        /// added here needs its dark image to exist wherever callers load it.
        /// </summary>
        public bool HasDarkIcon()
        {
            // Stacked case labels with no statements between them all fall through to the single
            // return true. C# allows this only for empty sections, so code placed under any one
            // group would need its own return.
            switch (e)
            {
                // The import and export entries are all listed except FileExportProg's siblings.
                // FileExport and FileExportProg are also included.
                case Enum_MUICommand.FileImport:
                case Enum_MUICommand.FileExport:
                case Enum_MUICommand.FileImportProg:
                case Enum_MUICommand.FileExportProg:
                // Label order has no effect on the result. Only whether a value is listed decides
                // true or false.
                case Enum_MUICommand.FileImportProj:
                case Enum_MUICommand.FileImportFunc:
                case Enum_MUICommand.FileImportElem:
                case Enum_MUICommand.FileImportInit:
                case Enum_MUICommand.FileImportMoni:
                case Enum_MUICommand.FileImportChart:
                case Enum_MUICommand.FileImportImage:
                case Enum_MUICommand.FileImportLibrary:
                case Enum_MUICommand.FileExportFunc:
                case Enum_MUICommand.FileExportElem:
                case Enum_MUICommand.FileExportInit:
                case Enum_MUICommand.FileExportMoni:
                case Enum_MUICommand.FileExportChart:
                case Enum_MUICommand.FileExportTest:

                // EditCopy and EditPaste are not listed, so only Cut, Undo and Redo of the
                // clipboard group report dark icons.
                case Enum_MUICommand.EditCut:
                case Enum_MUICommand.EditUndo:
                case Enum_MUICommand.EditRedo:

                // All four network inserts and the branch and line inserts are listed.
                // EditInsert_Row and EditInsert_Column are not, so they return false.
                case Enum_MUICommand.EditInsert_Network:
                case Enum_MUICommand.EditInsert_Network_Before:
                case Enum_MUICommand.EditInsert_Network_After:
                case Enum_MUICommand.EditInsert_Network_End:
                case Enum_MUICommand.EditInsert_Branch:
                case Enum_MUICommand.EditInsert_HLine:
                case Enum_MUICommand.EditInsert_VLine:

                // These are the same ladder F/SF commands that RegistHotKeyPrint registers, so
                // they have both a hot-key image and a dark icon.
                case Enum_MUICommand.F2:
                case Enum_MUICommand.F3:
                case Enum_MUICommand.SF2:
                case Enum_MUICommand.SF3:
                case Enum_MUICommand.F5:
                case Enum_MUICommand.F6:
                case Enum_MUICommand.SF5:
                case Enum_MUICommand.SF6:
                case Enum_MUICommand.F7:
                case Enum_MUICommand.F8:
                case Enum_MUICommand.SF8:

                // Of the remove entries only Network and VLine are listed. Row, Column, Unit and
                // the Object kinds return false.
                case Enum_MUICommand.EditRemove_Network:
                case Enum_MUICommand.EditRemove_VLine:

                // ViewLabel_Open_Label and ViewLabel_Type share ShowLabel.png and are not listed.
                case Enum_MUICommand.ViewLabel_Open_Address:
                case Enum_MUICommand.ViewLabel_Open_Both:
                case Enum_MUICommand.ViewLabel_List:

                // ToolDownload is not listed, although ToolUpload is.
                case Enum_MUICommand.ToolUpload:
                case Enum_MUICommand.ToolMonitor:
                case Enum_MUICommand.ToolMonitorStop:

                // Three of the operation children are listed here. DownloadSuperior and
                // GenerateUsbFile are not, so they return false.
                case Enum_MUICommand.ToolOperation_ResetFactory:
                case Enum_MUICommand.ToolOperation_GetPLCVersion:
                case Enum_MUICommand.ToolOperation_GetHardFault:

                // StepGoto, the entry with Now.png, is the one step command not listed, so it
                // returns false.
                case Enum_MUICommand.SimulateStepFace:
                case Enum_MUICommand.SimulateStepEntry:
                case Enum_MUICommand.SimulateStepOut:

                // All four language entries and all three setting entries below are listed.
                case Enum_MUICommand.ConfigLang_Cns:
                case Enum_MUICommand.ConfigLang_Eng:
                case Enum_MUICommand.ConfigLang_Rus:
                case Enum_MUICommand.ConfigLang_Tur:

                case Enum_MUICommand.ConfigCommSetting:
                case Enum_MUICommand.ConfigAppSetting:
                case Enum_MUICommand.ConfigPlcSetting:

                // The ladder line and move commands are listed together with the three net
                // commands that use Lad/ or Cut icons.
                case Enum_MUICommand.Lad_UnitOperationLineUp:
                case Enum_MUICommand.Lad_UnitOperationLineDown:
                case Enum_MUICommand.Lad_UnitOperationLineLeft:
                case Enum_MUICommand.Lad_UnitOperationLineRight:
                case Enum_MUICommand.Lad_UnitOperationMoveUp:
                case Enum_MUICommand.Lad_UnitOperationMoveDown:
                case Enum_MUICommand.Lad_UnitOperationMoveLeft:
                case Enum_MUICommand.Lad_UnitOperationMoveRight:
                // Lad_NetCut, with Cut.png, is listed while Lad_NetCopy, with Copy.png, is not.
                // EditCut and EditCopy split the same way.
                case Enum_MUICommand.Lad_NetCut:
                case Enum_MUICommand.Lad_NetMerge:
                case Enum_MUICommand.Lad_NetSplit:

                // Of the block-diagram commands, only the two gate inserts and the three argument
                // inserts are listed. The Convert and Remove argument commands fall to default and
                // report no dark icon.
                case Enum_MUICommand.FbdInsertAnd:
                case Enum_MUICommand.FbdInsertOr:
                case Enum_MUICommand.FbdArgInsertBefore:
                case Enum_MUICommand.FbdArgInsertAfter:
                case Enum_MUICommand.FbdArgInsertEnd:

                // Back and Next are listed, and Home and Print of the same group are not.
                // ShowContextMenu is the only Topline entry listed.
                case Enum_MUICommand.HelpWeb_Back:
                case Enum_MUICommand.HelpWeb_Next:
                case Enum_MUICommand.Topline_ShowContextMenu:

                // Both route exports use Export.png, which already has a dark form for the file
                // export commands.
                case Enum_MUICommand.Cad_Route_BuildCsv:
                case Enum_MUICommand.Cad_Route_BuildSsd:

                // Of the CodeSysV3 insert commands, RightContact, UpwardParallelContact and Output
                // are not listed, so they report no dark icon.
                case Enum_MUICommand.CodeSysV3_Insert_CalcBlock:
                case Enum_MUICommand.CodeSysV3_Insert_Block:
                case Enum_MUICommand.CodeSysV3_Insert_ExecuteBox:
                case Enum_MUICommand.CodeSysV3_Insert_Coil:
                case Enum_MUICommand.CodeSysV3_Insert_Set:
                case Enum_MUICommand.CodeSysV3_Insert_Reset:
                case Enum_MUICommand.CodeSysV3_Insert_Jump:
                case Enum_MUICommand.CodeSysV3_Insert_Return:
                case Enum_MUICommand.CodeSysV3_Insert_Contact:
                case Enum_MUICommand.CodeSysV3_Insert_ReverseContact:
                case Enum_MUICommand.CodeSysV3_Insert_ParllelContact:
                case Enum_MUICommand.CodeSysV3_Insert_ReverseParallelContact:
                case Enum_MUICommand.CodeSysV3_Insert_Input:
                case Enum_MUICommand.CodeSysV3_Insert_Branch:
                case Enum_MUICommand.CodeSysV3_Insert_Assignment:

                // This is the only network-insert command of its family listed here.
                // CodeSysV3_Insert_NetworkAfter uses the same AddNetwork.png icon but is not
                // listed, so it reports no dark icon.
                case Enum_MUICommand.CodeSysV3_Insert_Network:

                    // All the case labels above fall through to this single return.
                    return true;
                // Any unlisted value returns false, including values that GetInfo has no case for.
                // For example, FileNew returns false and FileImport returns true.
                default: return false;
            }
        }

        /// <summary>
        /// Registers the hot-key print images for cmd.
        /// </summary>
        public void RegistHotKeyPrint(IMCommand cmd)
        {
            // This switches on the command passed in, not on this instance's own e, so any
            // IMCommandLangPath can register images for any command.
            switch (cmd.E)
            {
                // There are nineteen qualifying commands: the eleven ladder F and SF inserts, the
                // six Sfc inserts and the two block-diagram gate inserts. Any other value leaves
                // the switch without registering anything, since it has no default. cmd must not
                // be null, because cmd.E is read first.
                case Enum_MUICommand.F2:
                case Enum_MUICommand.F3:
                case Enum_MUICommand.F5:
                case Enum_MUICommand.F6:
                case Enum_MUICommand.F7:
                case Enum_MUICommand.F8:
                case Enum_MUICommand.SF2:
                case Enum_MUICommand.SF3:
                case Enum_MUICommand.SF5:
                case Enum_MUICommand.SF6:
                case Enum_MUICommand.SF8:
                case Enum_MUICommand.Sfc_InsertHLine1:
                case Enum_MUICommand.Sfc_InsertHLine2:
                case Enum_MUICommand.Sfc_InsertJump:
                case Enum_MUICommand.Sfc_InsertStep:
                case Enum_MUICommand.Sfc_InsertTran:
                case Enum_MUICommand.Sfc_InsertVLine:
                case Enum_MUICommand.FbdInsertAnd:
                case Enum_MUICommand.FbdInsertOr:
                    {
                        // Each qualifying command gets two hot-key images: one built with false
                        // goes into List, one built with true goes into List_Dark. A command
                        // registered twice appears twice in both lists, because nothing here
                        // checks for duplicates.
                        var n = new View.Images.HotKeyPrints.HotKeyPrintImage(cmd, false);
                        // List and List_Dark are reached through the type name, so they are
                        // static. Registrations therefore build up across all IMCommandLangPath
                        // instances and outlast this call.
                        View.Images.HotKeyPrints.HotKeyPrintImage.List.Add(n);
                        // n is reused for the dark image. The light image is already stored in
                        // List, so overwriting the variable loses nothing.
                        n = new View.Images.HotKeyPrints.HotKeyPrintImage(cmd, true);
                        View.Images.HotKeyPrints.HotKeyPrintImage.List_Dark.Add(n);
                    }
                    break;
            }
        }
    }
}
