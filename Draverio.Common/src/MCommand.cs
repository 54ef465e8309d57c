/*
 * Ties each value of the Enum_MUICommand enumeration to a bindable WPF command object, and holds
 * the static tables that classify those values: toggle or plain, used or not, group or not,
 * hot-key eligible or not. Instances hold only the enum value plus display data (icons, menu key,
 * localized texts). CanExecute and Execute forward to App.MC with the instance itself, so the
 * behaviour of a command is decided there rather than in this class. Get turns an arbitrary
 * ICommand, including WPF's built-in ApplicationCommands and ScrollBar routed commands, back into
 * the program's IMCommand, and GetPrototype goes the other way. Property setters raise
 * PropertyChanged so bound menus and toolbars refresh, and IvLang reassigns the text properties
 * after a language change.
 */
using Draverio.Common.Langs;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Draverio.Common.UI.Themes;
using System.Windows.Media;
using Draverio.Extensions.Interfaces;
using Draverio.Common.UI;

namespace Draverio.Common.
    UI
{
    public partial class MCommand : IMCommand, ICommand, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the constructor and exposed read-only through E, so an instance's identity
        /// never changes after creation; every Is/Can property below is derived from it on each
        /// read.
        /// </summary>
        private Enum_MUICommand e;
        /// <summary>
        /// icon_dark is optional: GetIcon falls back to icon when it is null, so a command only
        /// needs a dark variant if the light icon looks wrong on a dark background.
        /// </summary>
        private ImageSource icon, icon_dark;
        private String menukey;
        /// <summary>
        /// Localized texts; IvLang rebuilds langtext and tooltip but leaves fullname as it is.
        /// </summary>
        private LangText langtext;
        private LangText tooltip, fullname;

        /// <summary>
        /// Factory that picks the concrete class from the enum value. The values listed below get
        /// MUIToggleCommand and every other value, groups included, gets MUICommand. For example,
        /// Create(ShowLabel) yields a MUIToggleCommand, while Create(Save) yields a MUICommand. A
        /// new value meant to behave as a toggle has to be added to this case list, or it is
        /// silently built as a plain command.
        /// </summary>
        public static IMCommand Create(Enum_MUICommand _e)
        {
            switch (_e)
            {
                case Enum_MUICommand.ProgramSTL:
                case Enum_MUICommand.ProgramLAD:
                case Enum_MUICommand.ProgramFBD:
                case Enum_MUICommand.FullScreen:
                case Enum_MUICommand.ShowAddress:
                case Enum_MUICommand.ShowLabel:
                case Enum_MUICommand.ShowLabelAndAddress:
                case Enum_MUICommand.ShowLabelList:
                case Enum_MUICommand.ShowDiagramComment:
                case Enum_MUICommand.ShowNetworkComment:
                case Enum_MUICommand.ShowElementComment:
                case Enum_MUICommand.EditProgram:
                case Enum_MUICommand.ValElemUsedVisibleOnly:
                case Enum_MUICommand.ValElemCommentVisibleOnly:
                case Enum_MUICommand.MC_EnableEtherCat:
                    return new MUIToggleCommand(_e);
                default:
                    return new MUICommand(_e);
            }
        }
        /// <summary>
        /// Maps any ICommand to the program's IMCommand, or to null when no mapping exists. The
        /// checks run in a fixed order and the first match wins, so each branch only sees commands
        /// that failed the earlier tests.
        /// </summary>
        public static IMCommand Get(ICommand cmd)
        {
            // The toggle interface is tested before the plain extension interface, so an extension
            // command that satisfies both is wrapped as a toggle and never reaches the plain
            // branch.
            if (cmd is Draverio.Extensions.Interfaces.IExtensionToggleCommand)
                return ExtensionToggleCommand2UI.GetOrCreate((Extensions.Interfaces.IExtensionToggleCommand)cmd);
            if (cmd is Draverio.Extensions.Interfaces.IExtensionCommand)
                return ExtensionCommand2UI.GetOrCreate((Extensions.Interfaces.IExtensionCommand)cmd);

            // Commands that are already IMCommand pass through unchanged, with one exception
            // handled below.
            if (cmd is IMCommand)
            {
                IMCommand _cmd = (IMCommand)cmd;
                // GI_Remove is a group value (see EnumIsGroup), so it is replaced by the single
                // Remove command that App.MC holds, letting callers execute the group as the plain
                // remove action.
                if (_cmd.E == Enum_MUICommand.GI_Remove)
                    return App.MC.GetCommand(Enum_MUICommand.Remove);
                else return _cmd;
            }
            // Built-in WPF commands are matched by reference against the static
            // ApplicationCommands instances and resolved through App.MC to the program's own
            // command. Each of these pairs has a reverse entry in GetPrototype, so
            // Get(GetPrototype(x)) leads back to the command App.MC holds for x.
            if (cmd == ApplicationCommands.New)
                return App.MC.GetCommand(Enum_MUICommand.New);
            if (cmd == ApplicationCommands.Open)
                return App.MC.GetCommand(Enum_MUICommand.Open);
            if (cmd == ApplicationCommands.Save)
                return App.MC.GetCommand(Enum_MUICommand.Save);
            if (cmd == ApplicationCommands.SaveAs)
                return App.MC.GetCommand(Enum_MUICommand.SaveAs);
            if (cmd == ApplicationCommands.Close)
                return App.MC.GetCommand(Enum_MUICommand.Close);
            if (cmd == ApplicationCommands.Find)
                return App.MC.GetCommand(Enum_MUICommand.Find);
            if (cmd == ApplicationCommands.Replace)
                return App.MC.GetCommand(Enum_MUICommand.Replace);
            if (cmd == ApplicationCommands.Undo)
                return App.MC.GetCommand(Enum_MUICommand.Undo);
            if (cmd == ApplicationCommands.Redo)
                return App.MC.GetCommand(Enum_MUICommand.Redo);
            if (cmd == ApplicationCommands.Cut)
                return App.MC.GetCommand(Enum_MUICommand.Cut);
            if (cmd == ApplicationCommands.Copy)
                return App.MC.GetCommand(Enum_MUICommand.Copy);
            if (cmd == ApplicationCommands.Paste)
                return App.MC.GetCommand(Enum_MUICommand.Paste);
            // Note the name change: WPF's Delete maps to the program's Remove, which matches the
            // Remove-to-Delete entry in GetPrototype.
            if (cmd == ApplicationCommands.Delete)
                return App.MC.GetCommand(Enum_MUICommand.Remove);
            if (cmd == ApplicationCommands.SelectAll)
                return App.MC.GetCommand(Enum_MUICommand.SelectAll);
            if (cmd == ApplicationCommands.Print)
                return App.MC.GetCommand(Enum_MUICommand.Print);
            if (cmd == ApplicationCommands.PrintPreview)
                return App.MC.GetCommand(Enum_MUICommand.PrintPreview);
            // ScrollBar routed commands are mapped one way only. GetPrototype has no entries for
            // them, so EnumIsSystem is false for every ScrollBar_ value even though Get accepts
            // the WPF command.
            if (cmd == ScrollBar.LineDownCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_LineDown);
            if (cmd == ScrollBar.LineUpCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_LineUp);
            if (cmd == ScrollBar.LineLeftCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_LineLeft);
            if (cmd == ScrollBar.LineRightCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_LineRight);
            if (cmd == ScrollBar.PageDownCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_PageDown);
            if (cmd == ScrollBar.PageUpCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_PageUp);
            if (cmd == ScrollBar.PageLeftCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_PageLeft);
            if (cmd == ScrollBar.PageRightCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_PageRight);
            if (cmd == ScrollBar.ScrollToLeftEndCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_LeftEnd);
            if (cmd == ScrollBar.ScrollToRightEndCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_RightEnd);
            if (cmd == ScrollBar.ScrollToTopCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_Top);
            if (cmd == ScrollBar.ScrollToBottomCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_Bottom);
            if (cmd == ScrollBar.ScrollHereCommand)
                return App.MC.GetCommand(Enum_MUICommand
                    .ScrollBar_Here);
            // Reached for any other command and for a null argument, since the type tests and
            // reference comparisons above all fail for null; callers must handle the null result.
            return null;
        }
        /// <summary>
        /// Reverse of the ApplicationCommands part of Get, returning the WPF built-in command for
        /// an enum value, or null when there is none. For example, GetPrototype(Remove) returns
        /// ApplicationCommands.Delete and GetPrototype(ShowLabel) returns null. This table also
        /// defines EnumIsSystem, so adding a case here makes that value count as a system command.
        /// </summary>
        public static ICommand GetPrototype(Enum_MUICommand _e)
        {
            switch (_e)
            {
                case Enum_MUICommand.New: return ApplicationCommands.New;
                case Enum_MUICommand.Open: return ApplicationCommands.Open;
                case Enum_MUICommand.Save: return ApplicationCommands.Save;
                case Enum_MUICommand.SaveAs: return ApplicationCommands.SaveAs;
                case Enum_MUICommand.Close: return ApplicationCommands.Close;
                case Enum_MUICommand.Find: return ApplicationCommands.Find;
                case Enum_MUICommand.Replace: return ApplicationCommands.Replace;
                case Enum_MUICommand.Undo: return ApplicationCommands.Undo;
                case Enum_MUICommand.Redo: return ApplicationCommands.Redo;
                case Enum_MUICommand.Cut: return ApplicationCommands.Cut;
                case Enum_MUICommand.Copy: return ApplicationCommands.Copy;
                case Enum_MUICommand.Paste: return ApplicationCommands.Paste;
                // The only entry whose enum name differs from the WPF name; Get maps Delete back
                // to Remove.
                case Enum_MUICommand.Remove: return ApplicationCommands.Delete;
                case Enum_MUICommand.SelectAll: return ApplicationCommands.SelectAll;
                case Enum_MUICommand.Print: return ApplicationCommands.Print;
                case Enum_MUICommand.PrintPreview: return ApplicationCommands.PrintPreview;
                // GI_Remove falls through to null here even though Get redirects it to Remove.
                default: return null;
            }
        }
        /// <summary>
        /// Overload for command objects. A command that is not an IMCommand, including null, is
        /// returned as it is. An IMCommand is resolved by its enum value, so an IMCommand with no
        /// built-in counterpart yields null rather than itself. For example, the Undo command gives
        /// ApplicationCommands.Undo, while a ShowLabel toggle gives null.
        /// </summary>
        public static ICommand GetPrototype(ICommand cmd)
        {
            if (!(cmd is IMCommand))
                return cmd;
            return GetPrototype(((IMCommand)cmd).E);
        }
        /// <summary>
        /// Lists the enum values switched off for this program; every value not named here counts
        /// as used, so a newly added enum member is used by default. The IsUsed property reads this
        /// table for the instance's own value.
        /// </summary>
        public static Boolean EnumIsUsed(Enum_MUICommand _e)
        {
            switch (_e)
            {
                case Enum_MUICommand.None: return false;
                case Enum_MUICommand.Extension: return false;
                case Enum_MUICommand.CodeStatics: return false;
                case Enum_MUICommand.InitializeAuxiliaries: return false;
                case Enum_MUICommand.RecoveryThumb2: return false;
                case Enum_MUICommand.DocumentImageRedraw: return false;
                case Enum_MUICommand.DisasmFullBinaryCode: return false;
                case Enum_MUICommand.ImportProject: return false;
                case Enum_MUICommand.RemoveImage: return false;
                case Enum_MUICommand.BookLabelChange: return false;
                case Enum_MUICommand.BookLabelRemoveAll: return false;
                case Enum_MUICommand.BookLabelPrevious: return false;
                case Enum_MUICommand.BookLabelNext: return false;
                case Enum_MUICommand.MonitorStop: return false;
                case Enum_MUICommand.HMIImage: return false;
                case Enum_MUICommand.LineCommentBefore: return false;
                case Enum_MUICommand.LineCommentAfter: return false;
                case Enum_MUICommand.LineCommentEnd: return false;
                case Enum_MUICommand.UnitCommentBefore: return false;
                case Enum_MUICommand.UnitCommentAfter: return false;
                case Enum_MUICommand.MainTab_MoveHorizontal: return false;
                case Enum_MUICommand.MainTab_MoveVertical: return false;
                case Enum_MUICommand.CodeSysV3_InsertNetworkBefore: return false;
                case Enum_MUICommand.CodeSysV3_InsertNetworkAfter: return false;
                case Enum_MUICommand.CodeSysV3_InsertLabel: return false;
                case Enum_MUICommand.CodeSysV3_SwitchSegmentCommentStatus: return false;
                case Enum_MUICommand.CodeSysV3_InsertCalculateBlock: return false;
                case Enum_MUICommand.CodeSysV3_InsertEmptyCalculateBlock: return false;
                case Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN: return false;
                case Enum_MUICommand.CodeSysV3_InsertExecuteBox: return false;
                case Enum_MUICommand.CodeSysV3_InsertCoil: return false;
                case Enum_MUICommand.CodeSysV3_InsertSet: return false;
                case Enum_MUICommand.CodeSysV3_InsertReset: return false;
                case Enum_MUICommand.CodeSysV3_InsertJump: return false;
                case Enum_MUICommand.CodeSysV3_InsertReturn: return false;
                case Enum_MUICommand.CodeSysV3_InsertContact: return false;
                case Enum_MUICommand.CodeSysV3_InsertReverseContact: return false;
                case Enum_MUICommand.CodeSysV3_InsertRightContact: return false;
                case Enum_MUICommand.CodeSysV3_InsertParallelContact: return false;
                case Enum_MUICommand.CodeSysV3_InsertReverseParallelContact: return false;
                case Enum_MUICommand.CodeSysV3_InsertUpwardParallelContact: return false;
                case Enum_MUICommand.CodeSysV3_InsertUpwardReverseParallelContact: return false;
                case Enum_MUICommand.CodeSysV3_TurnTo: return false;
                case Enum_MUICommand.CodeSysV3_InsertInput: return false;
                case Enum_MUICommand.CodeSysV3_InsertOutput: return false;
                case Enum_MUICommand.CodeSysV3_InsertBranch: return false;
                case Enum_MUICommand.CodeSysV3_InsertAssignment: return false;
                case Enum_MUICommand.CodeSysV3_PasteContact_Group: return false;
                case Enum_MUICommand.CodeSysV3_PasteContactDownward: return false;
                case Enum_MUICommand.CodeSysV3_PasteContactRightward: return false;
                case Enum_MUICommand.CodeSysV3_PasteContactUpward: return false;
                case Enum_MUICommand.CodeSysV3_Reverse: return false;
                case Enum_MUICommand.CodeSysV3_EdgeDetect: return false;
                case Enum_MUICommand.CodeSysV3_SetAndReset: return false;
                case Enum_MUICommand.CodeSysV3_InsertParallelBox: return false;
                case Enum_MUICommand.CodeSysV3_RemoveUnusedArguments: return false;
                case Enum_MUICommand.CodeSysV3_SfcInitStep: return false;
                case Enum_MUICommand.CodeSysV3_SfcAddEntryAction: return false;
                case Enum_MUICommand.CodeSysV3_SfcAddExitAction: return false;
                case Enum_MUICommand.CodeSysV3_SfcInsertStepTran: return false;
                case Enum_MUICommand.CodeSysV3_SfcInsertStepTranAfter: return false;
                case Enum_MUICommand.CodeSysV3_SfcParallel: return false;
                case Enum_MUICommand.CodeSysV3_SfcAlternative: return false;
                case Enum_MUICommand.CodeSysV3_SfcInsertBranch: return false;
                case Enum_MUICommand.CodeSysV3_SfcInsertBranchAfter: return false;
                case Enum_MUICommand.CodeSysV3_SfcInsertAssocienceAction: return false;
                case Enum_MUICommand.CodeSysV3_SfcInsertAssocienceActionAfter: return false;
                case Enum_MUICommand.CodeSysV3_SfcInsertMacro: return false;
                case Enum_MUICommand.CodeSysV3_SfcInsertMacroAfter: return false;
                case Enum_MUICommand.CodeSysV3_SfcEnterMacro: return false;
                case Enum_MUICommand.CodeSysV3_SfcLeaveMacro: return false;
                case Enum_MUICommand.CodeSysV3_CfcMouse: return false;
                case Enum_MUICommand.CodeSysV3_CfcControlPoint: return false;
                case Enum_MUICommand.CodeSysV3_CfcInput: return false;
                case Enum_MUICommand.CodeSysV3_CfcOutput: return false;
                case Enum_MUICommand.CodeSysV3_CfcBlock: return false;
                case Enum_MUICommand.CodeSysV3_CfcJump: return false;
                case Enum_MUICommand.CodeSysV3_CfcReturn: return false;
                case Enum_MUICommand.CodeSysV3_CfcCombiner: return false;
                case Enum_MUICommand.CodeSysV3_CfcSelector: return false;
                case Enum_MUICommand.CodeSysV3_CfcComment: return false;
                case Enum_MUICommand.CodeSysV3_CfcConnectLabel: return false;
                case Enum_MUICommand.CodeSysV3_CfcConnectLabelLibrary: return false;
                case Enum_MUICommand.CodeSysV3_CfcInputPin: return false;
                case Enum_MUICommand.CodeSysV3_CfcOutputPin: return false;
                case Enum_MUICommand.CodeSysV3_CreateObject: return false;
                case Enum_MUICommand.CodeSysV3_CreateFolder: return false;
                case Enum_MUICommand.CodeSysV3_CreatePOU: return false;
                case Enum_MUICommand.CodeSysV3_CreateAction: return false;
                case Enum_MUICommand.CodeSysV3_CreateMethod: return false;
                case Enum_MUICommand.CodeSysV3_CreateProperty: return false;
                case Enum_MUICommand.CodeSysV3_CreateTransform: return false;
                case Enum_MUICommand.CodeSysV3_CreateDataType: return false;
                case Enum_MUICommand.CodeSysV3_CreateVisualization: return false;
                case Enum_MUICommand.CodeSysV3_RenameObject: return false;
                case Enum_MUICommand.CodeSysV3_AddLookup: return false;
                case Enum_MUICommand.CodeSysV3_WriteAllPrepareValue: return false;
                case Enum_MUICommand.CodeSysV3_ForceAllPrepareValue: return false;
                case Enum_MUICommand.CodeSysV3_UnforceAll: return false;
                case Enum_MUICommand.CodeSysV3_ShowMode: return false;
                case Enum_MUICommand.CodeSysV3_Bin: return false;
                case Enum_MUICommand.CodeSysV3_Dec: return false;
                case Enum_MUICommand.CodeSysV3_Hex: return false;
                case Enum_MUICommand.CodeSysV3_AddLibrary: return false;
                case Enum_MUICommand.CodeSysV3_RemoveLibrary: return false;
                case Enum_MUICommand.CodeSysV3_LibraryAttributes: return false;
                case Enum_MUICommand.CodeSysV3_LibraryInformation: return false;
                case Enum_MUICommand.CodeSysV3_PlaceFolder: return false;
                case Enum_MUICommand.CodeSysV3_LibraryResources: return false;
                case Enum_MUICommand.UDV_ToolBoxItem: return false;
                case Enum_MUICommand.UDV_SizeToLocal: return false;
                case Enum_MUICommand.UDV_SizeToScreen: return false;
                case Enum_MUICommand.UDV_AlignmentTop: return false;
                case Enum_MUICommand.UDV_AlignmentBottom: return false;
                case Enum_MUICommand.UDV_AlignmentLeft: return false;
                case Enum_MUICommand.UDV_AlignmentRight: return false;
                case Enum_MUICommand.UDV_AlignmentCenterH: return false;
                case Enum_MUICommand.UDV_AlignmentCenterV: return false;
                case Enum_MUICommand.UDV_UniformMarginH: return false;
                case Enum_MUICommand.UDV_UniformMarginV: return false;
                case Enum_MUICommand.UDV_UniformWidth: return false;
                case Enum_MUICommand.UDV_UniformHeight: return false;
                case Enum_MUICommand.UDV_UniformWidthAndHeight: return false;
                case Enum_MUICommand.UDV_LevelTop: return false;
                case Enum_MUICommand.UDV_LevelBottom: return false;
                case Enum_MUICommand.UDV_LevelUp: return false;
                case Enum_MUICommand.UDV_LevelDown: return false;
                case Enum_MUICommand.UDV_Combine: return false;
                case Enum_MUICommand.UDV_CancelCombine: return false;
                case Enum_MUICommand.UDV_ScaleNormal: return false;
                case Enum_MUICommand.UDV_ShowGridWave: return false;
                case Enum_MUICommand.UDV_ScreenSnap: return false;
                case Enum_MUICommand.MC_RemoveAllEtherCatSlave: return false;
                default: return true;
            }
        }
        /// <summary>
        /// Values returning true stand for menu or ribbon containers rather than runnable actions,
        /// and every value not listed is false. The list is not limited to G_ and GI_ names:
        /// Recent, InsertNetwork, InsertRow and InsertColumn are also groups, so a name prefix
        /// cannot stand in for this check.
        /// </summary>
        public static Boolean EnumIsGroup(Enum_MUICommand _e)
        {
            switch (_e)
            {
                case Enum_MUICommand.G_File: return true;
                case Enum_MUICommand.G_Edit: return true;
                case Enum_MUICommand.G_View: return true;
                case Enum_MUICommand.G_Tool: return true;
                case Enum_MUICommand.G_Simulate: return true;
                case Enum_MUICommand.G_Plugin: return true;
                case Enum_MUICommand.G_Config: return true;
                case Enum_MUICommand.G_Help: return true;

                case Enum_MUICommand.GI_FileBase: return true;
                case Enum_MUICommand.Recent: return true;
                case Enum_MUICommand.GI_Import: return true;
                case Enum_MUICommand.GI_Export: return true;
                case Enum_MUICommand.GI_Protect: return true;
                case Enum_MUICommand.GI_Clipboard: return true;
                case Enum_MUICommand.GI_Find: return true;
                case Enum_MUICommand.GI_Insert: return true;
                case Enum_MUICommand.GI_InsertObject: return true;
                case Enum_MUICommand.GI_InsertElement: return true;
                case Enum_MUICommand.InsertNetwork: return true;
                case Enum_MUICommand.InsertRow: return true;
                case Enum_MUICommand.InsertColumn: return true;
                case Enum_MUICommand.GI_InsertUnit: return true;
                // GI_Remove is both a group and one that Get redirects to the plain Remove
                // command.
                case Enum_MUICommand.GI_Remove: return true;
                case Enum_MUICommand.GI_RemoveObject: return true;
                case Enum_MUICommand.GI_RemoveElement: return true;
                case Enum_MUICommand.GI_ProgramStyle: return true;
                case Enum_MUICommand.GI_ViewWindow: return true;
                case Enum_MUICommand.GI_ViewComponent: return true;
                case Enum_MUICommand.GI_Scale: return true;
                case Enum_MUICommand.GI_LabelShow: return true;
                case Enum_MUICommand.GI_Label: return true;
                case Enum_MUICommand.GI_CommentShow: return true;
                case Enum_MUICommand.GI_BookLabel: return true;
                case Enum_MUICommand.GI_Opeartion: return true;
                case Enum_MUICommand.GI_Transform: return true;
                case Enum_MUICommand.GI_Operation2: return true;
                case Enum_MUICommand.GI_SimulateStatus: return true;
                case Enum_MUICommand.GI_StepOperation: return true;
                case Enum_MUICommand.GI_Breakpoint: return true;
                case Enum_MUICommand.GI_Language: return true;
                case Enum_MUICommand.GI_CompanyStyle: return true;
                case Enum_MUICommand.GI_LayoutStyle: return true;
                case Enum_MUICommand.GI_Pulse: return true;
                case Enum_MUICommand.GI_Setting: return true;
                case Enum_MUICommand.GI_Web: return true;
                case Enum_MUICommand.GI_Help: return true;
                case Enum_MUICommand.GI_UnitOperation: return true;
                case Enum_MUICommand.GI_RowInsert: return true;
                case Enum_MUICommand.GI_RowInsert5: return true;
                case Enum_MUICommand.GI_ColInsert: return true;
                case Enum_MUICommand.GI_NetInsert: return true;
                case Enum_MUICommand.GI_NetInsert5: return true;
                case Enum_MUICommand.GI_LineComment: return true;
                case Enum_MUICommand.GI_UnitComment: return true;
                case Enum_MUICommand.GI_ExpandCollapse: return true;
                case Enum_MUICommand.GI_ProjectCompare: return true;

                // CAD menu groups, followed by the UDV and related layout groups.
                case Enum_MUICommand.G_CAD_File: return true;
                case Enum_MUICommand.G_CAD_Edit: return true;
                case Enum_MUICommand.G_CAD_PathMode: return true;
                case Enum_MUICommand.GI_CAD_FileBase: return true;
                case Enum_MUICommand.GI_CAD_Create: return true;
                case Enum_MUICommand.GI_CAD_PathSort: return true;
                case Enum_MUICommand.GI_CAD_PathSuperior: return true;
                case Enum_MUICommand.GI_CAD_Layer: return true;
                case Enum_MUICommand.GI_CAD_Adjust: return true;

                case Enum_MUICommand.GI_UDV: return true;
                case Enum_MUICommand.GI_Plugin: return true;
                case Enum_MUICommand.GI_UDVObject: return true;
                case Enum_MUICommand.GI_ImageResources: return true;
                case Enum_MUICommand.GI_Layout: return true;
                case Enum_MUICommand.GI_Level: return true;
                case Enum_MUICommand.GI_Combine: return true;
                default: return false;
            }
        }
        /// <summary>
        /// True for exactly the sixteen values that GetPrototype maps to an ApplicationCommands
        /// instance (New through PrintPreview, with Remove as Delete). The ScrollBar_ values are
        /// not system commands.
        /// </summary>
        public static Boolean EnumIsSystem(Enum_MUICommand _e) { return GetPrototype(_e) != null; }
        /// <summary>
        /// Whether the value may be put on the menu bar; no command is kept off it.
        /// </summary>
        public static Boolean EnumCanPlacedInMenuBar(Enum_MUICommand _e) { return true; }
        /// <summary>
        /// Values returning true may be bound to a keyboard shortcut, and every value not listed
        /// defaults to true. The listed groups cover insert and remove actions, language and style
        /// choices, list editing, scroll-bar steps, context-menu, dock, grid and help-browser
        /// actions.
        /// </summary>
        public static Boolean EnumCanHotKey(Enum_MUICommand _e)
        {
            switch (_e)
            {
                // NoHotKey [立即热键无效]
                case Enum_MUICommand.InsertModbus: return false;
                case Enum_MUICommand.InsertSDOModbus: return false;
                case Enum_MUICommand.InsertElemList: return false;
                case Enum_MUICommand.InsertInitList: return false;
                case Enum_MUICommand.InsertMoniList: return false;
                case Enum_MUICommand.InsertBranch: return false;
                case Enum_MUICommand.InsertHLine: return false;
                case Enum_MUICommand.InsertVLine: return false;
                case Enum_MUICommand.InsertProjTreeNetwork: return false;
                case Enum_MUICommand.RemoveModbus: return false;
                case Enum_MUICommand.RemoveSDOModbus: return false;
                case Enum_MUICommand.RemoveElemList: return false;
                case Enum_MUICommand.RemoveInitList: return false;
                case Enum_MUICommand.RemoveMoniList: return false;
                case Enum_MUICommand.RemoveVLine: return false;
                // ProgramSTL, ProgramLAD and ProgramFBD are also built as toggles by Create, yet
                // they are kept off hot keys.
                case Enum_MUICommand.ProgramSTL: return false;
                case Enum_MUICommand.ProgramLAD: return false;
                case Enum_MUICommand.ProgramFBD: return false;
                case Enum_MUICommand.CommTest: return false;
                case Enum_MUICommand.CommDetect: return false;
                case Enum_MUICommand.CommDetectDevicesInNetwork: return false;

                // Language and style selectors, including their GI_ groups, cannot take hot keys
                // either.
                case Enum_MUICommand.GI_Language: return false;
                case Enum_MUICommand.LangEng: return false;
                case Enum_MUICommand.LangCns: return false;
                case Enum_MUICommand.LangRus: return false;
                case Enum_MUICommand.LangTur: return false;
                case Enum_MUICommand.GI_CompanyStyle: return false;
                case Enum_MUICommand.CompanyStyle_Norrotor: return false;
                case Enum_MUICommand.CompanyStyle_Siemens: return false;
                case Enum_MUICommand.CompanyStyle_MITSUBISHI: return false;
                case Enum_MUICommand.CompanyStyle_CoDeSys: return false;
                case Enum_MUICommand.LayoutStyle_Siemens: return false;
                case Enum_MUICommand.LayoutStyle_Tranditional: return false;

                case Enum_MUICommand.ValElemListAdd: return false;
                case Enum_MUICommand.ValElemItemAdd: return false;
                case Enum_MUICommand.ValElemItemMultiAdd: return false;
                case Enum_MUICommand.ValElemWizard: return false;
                case Enum_MUICommand.ValElemListRemove: return false;
                case Enum_MUICommand.ValElemItemRemove: return false;
                case Enum_MUICommand.ValElemSearch: return false;
                case Enum_MUICommand.ValInitListAdd: return false;
                case Enum_MUICommand.ValInitItemAdd: return false;
                case Enum_MUICommand.ValInitWizard: return false;
                case Enum_MUICommand.ValInitItemRemove: return false;
                case Enum_MUICommand.ValInitSearch: return false;
                case Enum_MUICommand.ValMoniListAdd: return false;
                case Enum_MUICommand.ValMoniItemAdd: return false;
                case Enum_MUICommand.ValMoniMultiAdd: return false;
                case Enum_MUICommand.ValMoniWizard: return false;
                case Enum_MUICommand.ValMoniListRemove: return false;
                case Enum_MUICommand.ValMoniItemRemove: return false;
                case Enum_MUICommand.ValMoniSearch: return false;
                case Enum_MUICommand.ModbusItemInsert: return false;
                case Enum_MUICommand.ModbusItemRemove: return false;

                // The scroll-bar values are the same ones Get maps from ScrollBar routed commands,
                // and they are excluded here as well.
                case Enum_MUICommand.ScrollBar_LineUp: return false;
                case Enum_MUICommand.ScrollBar_LineDown: return false;
                case Enum_MUICommand.ScrollBar_LineLeft: return false;
                case Enum_MUICommand.ScrollBar_LineRight: return false;
                case Enum_MUICommand.ScrollBar_PageUp: return false;
                case Enum_MUICommand.ScrollBar_PageDown: return false;
                case Enum_MUICommand.ScrollBar_PageLeft: return false;
                case Enum_MUICommand.ScrollBar_PageRight: return false;
                case Enum_MUICommand.ScrollBar_LeftEnd: return false;
                case Enum_MUICommand.ScrollBar_RightEnd: return false;
                case Enum_MUICommand.ScrollBar_Top: return false;
                case Enum_MUICommand.ScrollBar_Bottom: return false;
                case Enum_MUICommand.ScrollBar_Here: return false;

                // Context-menu, docking, tab, data-grid, unlock, set-value, help-browser and
                // top-line bar actions.
                case Enum_MUICommand.CtxMenu_Rename: return false;
                case Enum_MUICommand.CtxMenu_Delete: return false;
                case Enum_MUICommand.CtxMenu_Properties: return false;
                case Enum_MUICommand.CtxMenu_Add: return false;
                case Enum_MUICommand.CtxMenu_AddItem: return false;
                case Enum_MUICommand.CtxMenu_AddFolder: return false;
                case Enum_MUICommand.CtxMenu_ShowAllItems: return false;
                case Enum_MUICommand.CtxMenu_CreateParamsFunc: return false;
                case Enum_MUICommand.Dock_Float: return false;
                case Enum_MUICommand.Dock_Pinned: return false;
                case Enum_MUICommand.Dock_AutoHide: return false;
                case Enum_MUICommand.Dock_Hide: return false;
                case Enum_MUICommand.MainTab_Float: return false;
                case Enum_MUICommand.MainTab_Pinned: return false;
                case Enum_MUICommand.DataGrid_MoveUp: return false;
                case Enum_MUICommand.DataGrid_MoveDown: return false;
                case Enum_MUICommand.DataGrid_MoveTop: return false;
                case Enum_MUICommand.DataGrid_MoveBottom: return false;
                case Enum_MUICommand.DataGrid_Insert: return false;
                case Enum_MUICommand.DataGrid_Remove: return false;
                case Enum_MUICommand.DataGrid_Create: return false;
                case Enum_MUICommand.Unlock: return false;
                case Enum_MUICommand.UnlockAll: return false;
                case Enum_MUICommand.SetValue: return false;
                case Enum_MUICommand.SetValueAll: return false;
                case Enum_MUICommand.HelpWeb_Back: return false;
                case Enum_MUICommand.HelpWeb_Next: return false;
                case Enum_MUICommand.HelpWeb_Home: return false;
                case Enum_MUICommand.HelpWeb_Print: return false;
                case Enum_MUICommand.ToplineBar_ShowContextMenu: return false;
                case Enum_MUICommand.ToplineBar_Upside: return false;
                case Enum_MUICommand.ToplineBar_Downside: return false;
                case Enum_MUICommand.ToplineBar_Setting: return false;
                case Enum_MUICommand.ToplineBar_AutoHideToolBar: return false;
                default: return true;
            }
        }

        /// <summary>
        /// Each instance starts with its own empty collection. The private setter stops outside
        /// code from swapping the collection object, but callers can still add gestures to the
        /// collection itself.
        /// </summary>
        public InputGestureCollection InputGestures { get; private set; } = new InputGestureCollection();

        /// <summary>
        /// Sets only the enum value, so Icon, Icon_Dark, MenuKey and all texts stay null until
        /// assigned, and GetIcon returns null for a command that was never given an icon.
        /// </summary>
        public MCommand(Enum_MUICommand _e)
        {
            this.e = _e;
        }
        /// <summary>
        /// The parameter is ignored, and the answer comes from App.MC, which receives this instance
        /// and can tell the command apart by E. Virtual, so a subclass may decide the result
        /// another way.
        /// </summary>
        virtual public bool CanExecute(object parameter)
        {
            return App.MC.CanExecute(this);
        }
        /// <summary>
        /// Like CanExecute, this ignores the parameter and hands the instance itself to App.MC,
        /// which performs the action.
        /// </summary>
        virtual public void Execute(object parameter)
        {
            App.MC.Execute(this);
        }

        /// <summary>
        /// Read-only view of the value set in the constructor; Get, GetPrototype and every Is/Can
        /// property below key on it.
        /// </summary>
        public Enum_MUICommand E
        {
            get { return e; }
        }
        /// <summary>
        /// Each setter below stores the value and then raises PropertyChanged under the property's
        /// own name, even when the new value equals the old one.
        /// </summary>
        virtual public ImageSource Icon
        {
            get => icon;
            set
            {
                this.icon = value;
                IvProp("Icon");
            }
        }
        /// <summary>
        /// Optional dark-theme variant read by GetIcon; leaving it null makes dark themes show Icon
        /// instead.
        /// </summary>
        virtual public ImageSource Icon_Dark
        {
            get => icon_dark;
            set
            {
                this.icon_dark = value;
                IvProp("Icon_Dark");
            }
        }
        /// <summary>
        /// Stored and announced like the other display properties; nothing in this class reads it.
        /// </summary>
        virtual public String MenuKey
        {
            get => menukey;
            set
            {
                this.menukey = value;
                IvProp("MenuKey");
            }
        }
        /// <summary>
        /// Replaced wholesale by IvLang, which assigns a new LangText so this setter announces the
        /// change.
        /// </summary>
        virtual public LangText LangText
        {
            get => langtext;
            set
            {
                this.langtext = value;
                IvProp("LangText");
            }
        }
        /// <summary>
        /// Also rebuilt by IvLang together with LangText.
        /// </summary>
        virtual public LangText ToolTip
        {
            get => tooltip;
            set
            {
                this.tooltip = value;
                IvProp("ToolTip");
            }
        }
        /// <summary>
        /// Not touched by IvLang, so it only announces a change when assigned directly.
        /// </summary>
        virtual public LangText FullName
        {
            get => fullname;
            set
            {
                this.fullname = value;
                IvProp("FullName");
            }
        }
        /// <summary>
        /// These flags are computed from E on every read and never raise PropertyChanged, which is
        /// consistent with E being fixed for the instance's lifetime.
        /// </summary>
        virtual public Boolean IsUsed
        {
            get => EnumIsUsed(E);
        }
        virtual public Boolean IsGroup
        {
            get => EnumIsGroup(E);
        }
        virtual public Boolean IsSystem
        {
            get => EnumIsSystem(E);
        }
        /// <summary>
        /// Bindings or shortcut editors can read this instead of calling EnumCanHotKey with E.
        /// </summary>
        virtual public Boolean CanHotKey
        {
            get => EnumCanHotKey(E);
        }
        virtual public Boolean CanPlacedInMenuBar
        {
            get => EnumCanPlacedInMenuBar(E);
        }
        /// <summary>
        /// Picks the icon for the current theme. When MUITheme.Now reports a dark background,
        /// Icon_Dark is used if set, otherwise Icon. A null theme counts as light through the ??
        /// false. For example, on a dark theme with only Icon assigned, Icon is returned, and with
        /// neither assigned the result is null.
        /// </summary>
        public ImageSource GetIcon()
        {
            if (MUITheme.Now?.IsBackgroundDark ?? false)
                return Icon_Dark ?? Icon;
            return Icon;
        }

        /// <summary>
        /// Raised by IvProp from the display-property setters so bound UI elements re-read the
        /// changed value.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Nothing in this class raises this event except IvCanExecuteChanged, which MUICommand
        /// calls whenever CommandManager suggests a requery.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The name must match the property name exactly, because bindings react by that string;
        /// each setter passes its own property name literally.
        /// </summary>
        protected void IvProp(String name)
        {
            PropertyChanged?.Invoke(this,
                new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Protected so only this class and subclasses decide when a requery is announced; it sends
        /// this instance as sender and empty event arguments.
        /// </summary>
        protected void IvCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this,
                new EventArgs());
        }

        /// <summary>
        /// Refreshes the texts after a language change by assigning new LangText objects built from
        /// the current ones. Because the references change, the setters raise PropertyChanged for
        /// LangText and ToolTip and bound controls read the texts again. FullName is left as it is.
        /// Virtual, so subclasses can refresh more.
        /// </summary>
        virtual public void IvLang()
        {
            LangText = new LangText(LangText);
            ToolTip = new LangText(ToolTip);
        }
    }
}
