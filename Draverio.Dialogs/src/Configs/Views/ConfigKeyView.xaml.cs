/*
 * Shows a flat list of command key settings as groups on screen and lets the user record a new key
 * combination for one command, stage removal of a key, or stage the defaults. It also marks
 * commands whose keys clash. Assigning Modifies first refreshes duplicate flags and then rebuilds
 * ConfigKeyListCollection, placing each item in one or more groups by its command. Recording is
 * driven through shared dependency properties: a double-click arms it, key-down fills Key and
 * ModifierKeys, and the first non-modifier key-up writes a KeyGesture into SelectedModify. Every
 * edit ends by rerunning KeyCheck over all of Modifies.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Dialogs.Configs.Keys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace Draverio.Dialogs.Configs.Views
{
    public partial class ConfigKeyView : UserControl
    {
        /// <summary>
        /// Nothing beyond the XAML content is set up here. Every dependency property starts at its
        /// registered default, so Key is Key.None, ModifierKeys is None, IsKeyInput is false and
        /// SelectedModify is null until something assigns them.
        /// </summary>
        public ConfigKeyView()
        {
            // InitializeComponent creates the content described in the XAML. Named elements from
            // that markup are null until this call returns, so no code that touches them may run
            // before it.
            InitializeComponent();
        }

        #region ConfigKeyListCollection
        /// <summary>
        /// These are the groups shown on screen, one ConfigKeyList per Enum_ConfigkeyType value
        /// once Modifies has been assigned. OnModifiesChanged replaces the whole list each time, so
        /// anything bound to this property receives a new list object rather than additions to the
        /// old one.
        /// </summary>
        public IList<ConfigKeyList> ConfigKeyListCollection
        {
            // The stored value is cast back to IList<ConfigKeyList>. The registration declares
            // that type and SetValue rejects values of any other type, so the cast cannot fail. A
            // null set by a caller comes back as null.
            get { return (IList<ConfigKeyList>)this.GetValue(ConfigKeyView.ConfigKeyListCollectionProperty); }
            // This property has no change callback, so replacing the list only updates bindings
            // and triggers nothing else in the view.
            set { this.SetValue(ConfigKeyView.ConfigKeyListCollectionProperty, value); }
        }
        
        /// <summary>
        /// The default empty list is a single instance shared by every ConfigKeyView.
        /// OnModifiesChanged always assigns a fresh list instead of adding to it.
        /// </summary>
        public static readonly DependencyProperty ConfigKeyListCollectionProperty =
            DependencyProperty.Register(
                "ConfigKeyListCollection",
                typeof(IList<ConfigKeyList>),
                typeof(ConfigKeyView),
                new PropertyMetadata(new List<ConfigKeyList>()));

        #endregion

        #region Modifies

        /// <summary>
        /// This is the flat list holding every command's key setting, and it is the single source
        /// for the groups, for KeyCheck and for the reset. The groups hold the same ConfigKeyItem
        /// objects, so an edit made through a group changes the item in this list as well.
        /// </summary>
        public IList<ConfigKeyItem> Modifies
        {
            // Until a list is assigned, this returns the default empty list from the registration,
            // which is one instance shared by every ConfigKeyView.
            get { return (IList<ConfigKeyItem>)this.GetValue(ConfigKeyView.ModifiesProperty); }
            // Only a change of value triggers the rebuild. Assigning the same list object again is
            // not a change, so the callback does not run and the groups are not rebuilt.
            set { this.SetValue(ConfigKeyView.ModifiesProperty, value); }
        }
        
        /// <summary>
        /// The default value does not raise the change callback, so the groups stay empty until
        /// Modifies is assigned.
        /// </summary>
        public static readonly DependencyProperty ModifiesProperty =
            DependencyProperty.Register(
                "Modifies",
                typeof(IList<ConfigKeyItem>),
                typeof(ConfigKeyView),
                new PropertyMetadata(new List<ConfigKeyItem>(),
                    OnPropertyChanged_Modifies));

        /// <summary>
        /// Dependency property callbacks must be static. This one therefore only forwards to the
        /// instance method of the control whose value changed.
        /// </summary>
        private static void OnPropertyChanged_Modifies(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered on ConfigKeyView, so d is expected to be this type. The
            // type check keeps the cast from throwing if it is not.
            if (d is ConfigKeyView)
                ((ConfigKeyView)d).OnModifiesChanged(e);
        }

        /// <summary>
        /// Rebuilds the grouped display from scratch whenever Modifies is replaced; changes made
        /// inside the same list do not call this. Duplicate flags are computed first so the new
        /// groups show them at once.
        /// </summary>
        protected virtual void OnModifiesChanged(DependencyPropertyChangedEventArgs e)
        {
            // The new list is already stored when this callback runs, so KeyCheck and the loop
            // below both read the replacement through this.Modifies rather than through
            // e.NewValue.
            KeyCheck();
            // One group per Enum_ConfigkeyType value, ordered by enum value, which sets the order
            // of the groups on screen. A type with no commands still appears as an empty group.
            this.ConfigKeyListCollection = new List<ConfigKeyList>(
                Enum.GetValues(typeof(Enum_ConfigkeyType))
                    .Cast<Enum_ConfigkeyType>()
                    .Select<Enum_ConfigkeyType, ConfigKeyList>(E => new ConfigKeyList(E)).ToList());
            // Items keep their Modifies order within each group.
            foreach (var Modify in this.Modifies)
            {
                // A command with no case here lands in no group and cannot be edited in this view,
                // so a new command needs a case to appear. Every group looked up below exists,
                // because the list built above covers every type.
                switch (Modify.Command.E)
                {
                    // Stacked case labels share the body that follows the last of them. A command
                    // belongs to a group only by being listed in that block, and the order of
                    // labels inside a block has no effect.
                    case Enum_MUICommand.ShowProjTree:
                    case Enum_MUICommand.ShowElemList:
                    case Enum_MUICommand.ShowInitList:
                    case Enum_MUICommand.ShowErrorList:
                    case Enum_MUICommand.ShowMoniList:
                    case Enum_MUICommand.ShowBreakpoint:
                    case Enum_MUICommand.ShowChart:
                    case Enum_MUICommand.ShowCompare:
                    case Enum_MUICommand.ShowVarList:
                    case Enum_MUICommand.ShowSfcEditor:
                    case Enum_MUICommand.ShowInteraction:
                    case Enum_MUICommand.PLCRun:
                    case Enum_MUICommand.PLCStop:
                    case Enum_MUICommand.Compile:
                    case Enum_MUICommand.PackLibrary:
                    case Enum_MUICommand.Upload:
                    case Enum_MUICommand.Download:
                    case Enum_MUICommand.Monitor:
                    case Enum_MUICommand.MonitorStop:
                    case Enum_MUICommand.EditProgram:
                    case Enum_MUICommand.CommTest:
                    case Enum_MUICommand.CommDetect:
                    case Enum_MUICommand.CommDetectDevicesInNetwork:
                    case Enum_MUICommand.ResetFactory:
                    case Enum_MUICommand.GetPLCVersion:
                    case Enum_MUICommand.GetHardFault:
                    case Enum_MUICommand.DownloadSuperior:
                    case Enum_MUICommand.GenerateUsbFile:
                    case Enum_MUICommand.SwitchUsb2Hmi:
                    case Enum_MUICommand.SwitchUsb2Plc:
                    case Enum_MUICommand.CommDebugger:
                    case Enum_MUICommand.PlaneSystem:
                    case Enum_MUICommand.HMIImage:
                    case Enum_MUICommand.PlsVirtualAxisSetting:
                    case Enum_MUICommand.CommSetting:
                    case Enum_MUICommand.PlcSetting:
                        // FirstOrDefault does a linear search of the group list for every item
                        // placed. The whole rebuild therefore costs roughly the number of items
                        // times the number of groups.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Base).Items.Add(Modify);
                        // C# rejects the same case label appearing twice in one switch, so a
                        // command can sit in only one block. Placing one item in several groups
                        // has to happen inside a single body, as the shared grid block below does.
                        break;
                    case Enum_MUICommand.Extension:
                    case Enum_MUICommand.CodeStatics:
                    case Enum_MUICommand.InitializeAuxiliaries:
                    case Enum_MUICommand.RecoveryThumb2:
                    case Enum_MUICommand.DocumentImageRedraw:
                    case Enum_MUICommand.DisasmFullBinaryCode:
                    case Enum_MUICommand.TrainerSetGenerate:
                    case Enum_MUICommand.OpenAIConfig:
                    case Enum_MUICommand.New:
                    case Enum_MUICommand.Open:
                    case Enum_MUICommand.Recent:
                    case Enum_MUICommand.Save:
                    case Enum_MUICommand.SaveAs:
                    case Enum_MUICommand.SaveAsCalnoRioII:
                    case Enum_MUICommand.Close:
                    case Enum_MUICommand.ListAdd:
                    case Enum_MUICommand.ItemAdd:
                    case Enum_MUICommand.ItemMultiAdd:
                    case Enum_MUICommand.ListRemove:
                    case Enum_MUICommand.ItemRemove:
                    case Enum_MUICommand.Search:
                    case Enum_MUICommand.Wizard:
                    case Enum_MUICommand.ImportProject:
                    case Enum_MUICommand.ImportProgram:
                    case Enum_MUICommand.ImportFuncBlock:
                    case Enum_MUICommand.ImportElemList:
                    case Enum_MUICommand.ImportInitList:
                    case Enum_MUICommand.ImportMoniList:
                    case Enum_MUICommand.ImportChart:
                    case Enum_MUICommand.ImportImage:
                    case Enum_MUICommand.ImportLibrary:
                    case Enum_MUICommand.ImportAppConfig:
                    case Enum_MUICommand.ExportProgram:
                    case Enum_MUICommand.ExportFuncBlock:
                    case Enum_MUICommand.ExportElemList:
                    case Enum_MUICommand.ExportInitList:
                    case Enum_MUICommand.ExportMoniList:
                    case Enum_MUICommand.ExportChart:
                    case Enum_MUICommand.ExportInteraction:
                    case Enum_MUICommand.ExportAppConfig:
                    case Enum_MUICommand.Print:
                    case Enum_MUICommand.PrintPreview:
                    case Enum_MUICommand.PageSetting:
                    case Enum_MUICommand.ProtectProject:
                    case Enum_MUICommand.ProtectFolder:
                    case Enum_MUICommand.Authorize:
                    case Enum_MUICommand.Cut:
                    case Enum_MUICommand.Copy:
                    case Enum_MUICommand.Paste:
                    case Enum_MUICommand.Undo:
                    case Enum_MUICommand.Redo:
                    case Enum_MUICommand.SelectAll:
                    case Enum_MUICommand.Find:
                    case Enum_MUICommand.Replace:
                    case Enum_MUICommand.Goto:
                    case Enum_MUICommand.ScaleUp:
                    case Enum_MUICommand.ScaleDown:
                    case Enum_MUICommand.FullScreen:
                    case Enum_MUICommand.SwitchShowLabelAndAddress:
                    case Enum_MUICommand.ShowAddress:
                    case Enum_MUICommand.ShowLabel:
                    case Enum_MUICommand.ShowLabelAndAddress:
                    case Enum_MUICommand.ApplyLabel:
                    case Enum_MUICommand.CreateUndefinedLabelList:
                    case Enum_MUICommand.ShowLabelList:
                    case Enum_MUICommand.ShowDiagramComment:
                    case Enum_MUICommand.ShowNetworkComment:
                    case Enum_MUICommand.ShowElementComment:
                    case Enum_MUICommand.BookLabelChange:
                    case Enum_MUICommand.BookLabelRemoveAll:
                    case Enum_MUICommand.BookLabelPrevious:
                    case Enum_MUICommand.BookLabelNext:
                    case Enum_MUICommand.LangEng:
                    case Enum_MUICommand.LangCns:
                    case Enum_MUICommand.LangRus:
                    case Enum_MUICommand.LangTur:
                    case Enum_MUICommand.CompanyStyle_Norrotor:
                    case Enum_MUICommand.CompanyStyle_Siemens:
                    case Enum_MUICommand.CompanyStyle_MITSUBISHI:
                    case Enum_MUICommand.CompanyStyle_CoDeSys:
                    case Enum_MUICommand.LayoutStyle_Siemens:
                    case Enum_MUICommand.LayoutStyle_Tranditional:
                    case Enum_MUICommand.AppSetting:
                    case Enum_MUICommand.ScrollBar_LineUp:
                    case Enum_MUICommand.ScrollBar_LineDown:
                    case Enum_MUICommand.ScrollBar_LineLeft:
                    case Enum_MUICommand.ScrollBar_LineRight:
                    case Enum_MUICommand.ScrollBar_PageUp:
                    case Enum_MUICommand.ScrollBar_PageDown:
                    case Enum_MUICommand.ScrollBar_PageLeft:
                    case Enum_MUICommand.ScrollBar_PageRight:
                    case Enum_MUICommand.ScrollBar_LeftEnd:
                    case Enum_MUICommand.ScrollBar_RightEnd:
                    case Enum_MUICommand.ScrollBar_Top:
                    case Enum_MUICommand.ScrollBar_Bottom:
                    case Enum_MUICommand.ScrollBar_Here:
                    case Enum_MUICommand.Dock_Float:
                    case Enum_MUICommand.Dock_Pinned:
                    case Enum_MUICommand.Dock_AutoHide:
                    case Enum_MUICommand.Dock_Hide:
                    case Enum_MUICommand.MainTab_Float:
                    case Enum_MUICommand.MainTab_Pinned:
                    case Enum_MUICommand.MainTab_MoveHorizontal:
                    case Enum_MUICommand.MainTab_MoveVertical:
                    case Enum_MUICommand.ToplineBar_ShowContextMenu:
                    case Enum_MUICommand.ToplineBar_Upside:
                    case Enum_MUICommand.ToplineBar_Downside:
                    case Enum_MUICommand.ToplineBar_Setting:
                    case Enum_MUICommand.ToplineBar_AutoHideToolBar:
                    case Enum_MUICommand.AI_FixError:
                    case Enum_MUICommand.AI_FixError_DeepThinking:
                    case Enum_MUICommand.AI_GenerateCProgram:
                        // AI commands are split across groups: AI_FixError,
                        // AI_FixError_DeepThinking and AI_GenerateCProgram go to Tool, while
                        // GXW3_AI_Generation goes to GXW3.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Tool).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.InsertSub:
                    case Enum_MUICommand.InsertFuncBlock:
                    case Enum_MUICommand.InsertSTBlock:
                    case Enum_MUICommand.InsertModbus:
                    case Enum_MUICommand.InsertSDOModbus:
                    case Enum_MUICommand.InsertElemList:
                    case Enum_MUICommand.InsertInitList:
                    case Enum_MUICommand.InsertMoniList:
                    case Enum_MUICommand.InsertChart:
                    case Enum_MUICommand.InsertProjTreeNetwork:
                    case Enum_MUICommand.Remove:
                    case Enum_MUICommand.RemoveSub:
                    case Enum_MUICommand.RemoveFuncBlock:
                    case Enum_MUICommand.RemoveModbus:
                    case Enum_MUICommand.RemoveSDOModbus:
                    case Enum_MUICommand.RemoveElemList:
                    case Enum_MUICommand.RemoveInitList:
                    case Enum_MUICommand.RemoveMoniList:
                    case Enum_MUICommand.RemoveChart:
                    case Enum_MUICommand.RemoveImage:
                    case Enum_MUICommand.CtxMenu_Rename:
                    case Enum_MUICommand.CtxMenu_Delete:
                    case Enum_MUICommand.CtxMenu_Properties:
                    case Enum_MUICommand.CtxMenu_Add:
                    case Enum_MUICommand.CtxMenu_AddItem:
                    case Enum_MUICommand.CtxMenu_AddFolder:
                    case Enum_MUICommand.CtxMenu_ShowAllItems:
                    case Enum_MUICommand.CtxMenu_CreateParamsFunc:
                        // Like every single-group case, each ProjTree command is added once. Only
                        // the shared block that follows adds one item to several groups.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ProjTree).Items.Add(Modify);
                        break;
                    // These commands are added to four groups as the same ConfigKeyItem instance.
                    // A key set in one group therefore shows in all four and is counted once by
                    // KeyCheck, which walks Modifies rather than the groups.
                    case Enum_MUICommand.DataGrid_MoveUp:
                    case Enum_MUICommand.DataGrid_MoveDown:
                    case Enum_MUICommand.DataGrid_MoveTop:
                    case Enum_MUICommand.DataGrid_MoveBottom:
                    case Enum_MUICommand.DataGrid_Insert:
                    case Enum_MUICommand.DataGrid_Remove:
                    case Enum_MUICommand.DataGrid_Create:
                    case Enum_MUICommand.Unlock:
                    case Enum_MUICommand.UnlockAll:
                    case Enum_MUICommand.SetValue:
                    case Enum_MUICommand.SetValueAll:
                        // There are four separate lookups, one for each target group. Deleting one
                        // of these lines would hide these commands from that group only, without
                        // affecting the other groups or KeyCheck.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValElem).Items.Add(Modify);
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValInit).Items.Add(Modify);
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValMoni).Items.Add(Modify);
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Modbus).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ValElemListAdd:
                    case Enum_MUICommand.ValElemItemAdd:
                    case Enum_MUICommand.ValElemItemMultiAdd:
                    case Enum_MUICommand.ValElemWizard:
                    case Enum_MUICommand.ValElemListRemove:
                    case Enum_MUICommand.ValElemItemRemove:
                    case Enum_MUICommand.ValElemSearch:
                    case Enum_MUICommand.ValElemUsedVisibleOnly:
                    case Enum_MUICommand.ValElemCommentVisibleOnly:
                        // ValElem receives only the element-list commands from this block. The
                        // shared grid, Unlock and SetValue commands reach it through the block
                        // above.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValElem).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ValInitListAdd:
                    case Enum_MUICommand.ValInitItemAdd:
                    case Enum_MUICommand.ValInitWizard:
                    case Enum_MUICommand.ValInitListRemove:
                    case Enum_MUICommand.ValInitItemRemove:
                    case Enum_MUICommand.ValInitLoadPlc:
                    case Enum_MUICommand.ValInitSearch:
                        // Within ValInit, these commands and the shared ones are interleaved in
                        // the order they appear in Modifies, because both blocks append to the
                        // same Items while walking that list once.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValInit).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ValMoniListAdd:
                    case Enum_MUICommand.ValMoniItemAdd:
                    case Enum_MUICommand.ValMoniMultiAdd:
                    case Enum_MUICommand.ValMoniQuickAdd:
                    case Enum_MUICommand.ValMoniWizard:
                    case Enum_MUICommand.ValMoniListRemove:
                    case Enum_MUICommand.ValMoniItemRemove:
                    case Enum_MUICommand.ValMoniSearch:
                    case Enum_MUICommand.ValMoniClearTable:
                    case Enum_MUICommand.ValMoniListRemoveAll:
                    case Enum_MUICommand.ValMoniSetValue:
                    case Enum_MUICommand.ValMoniSetAllValue:
                    case Enum_MUICommand.ValMoniLockOn:
                    case Enum_MUICommand.ValMoniLockOff:
                    case Enum_MUICommand.ValMoniUnlock:
                    case Enum_MUICommand.ValMoniUnlockAll:
                        // ValMoniUnlock and ValMoniUnlockAll are distinct commands from the shared
                        // Unlock and UnlockAll. The ValMoni group therefore shows both pairs as
                        // separate items with separate keys.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValMoni).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ModbusItemCreate:
                    case Enum_MUICommand.ModbusItemInsert:
                    case Enum_MUICommand.ModbusItemRemove:
                    case Enum_MUICommand.ModbusItemUp:
                    case Enum_MUICommand.ModbusItemDown:
                    case Enum_MUICommand.ModbusItemFirst:
                    case Enum_MUICommand.ModbusItemLast:
                        // Modbus gets these seven item commands here, plus the eleven shared
                        // commands added in the block above.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Modbus).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ProjectCompareShowWindow:
                    case Enum_MUICommand.ProjectCompareFromLocalFile:
                    case Enum_MUICommand.ProjectCompareFromUpload:
                    case Enum_MUICommand.ProjectCompareLooking:
                    case Enum_MUICommand.ProjectCompareLookingPrevious:
                    case Enum_MUICommand.ProjectCompareLookingNext:
                    case Enum_MUICommand.ProjectCompareHome:
                    case Enum_MUICommand.ProjectCompareClose:
                        // The Compare group holds the ProjectCompare commands only. ShowCompare is
                        // a separate command, placed in Base.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Compare).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.LadArgAdd:
                    case Enum_MUICommand.LadArgRemove:
                        // LadArg receives two commands, the fewest of any group.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.LadArg).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.InsertNetwork:
                    case Enum_MUICommand.InsertNetworkBefore:
                    case Enum_MUICommand.InsertNetworkAfter:
                    case Enum_MUICommand.InsertNetworkEnd:
                    case Enum_MUICommand.InsertRow:
                    case Enum_MUICommand.InsertRowBefore:
                    case Enum_MUICommand.InsertRowAfter:
                    case Enum_MUICommand.InsertRowEnd:
                    case Enum_MUICommand.InsertColumn:
                    case Enum_MUICommand.InsertColumnBefore:
                    case Enum_MUICommand.InsertColumnAfter:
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
                    case Enum_MUICommand.RemoveNetwork:
                    case Enum_MUICommand.RemoveRow:
                    case Enum_MUICommand.RemoveColumn:
                    case Enum_MUICommand.RemoveUnit:
                    case Enum_MUICommand.RemoveVLine:
                    case Enum_MUICommand.ProgramSTL:
                    case Enum_MUICommand.ProgramLAD:
                    case Enum_MUICommand.ProgramFBD:
                    case Enum_MUICommand.UnitCut:
                    case Enum_MUICommand.UnitCopy:
                    case Enum_MUICommand.UnitPaste:
                    case Enum_MUICommand.UnitDelete:
                    case Enum_MUICommand.LineUp:
                    case Enum_MUICommand.LineDown:
                    case Enum_MUICommand.LineLeft:
                    case Enum_MUICommand.LineRight:
                    case Enum_MUICommand.MoveUp:
                    case Enum_MUICommand.MoveDown:
                    case Enum_MUICommand.MoveLeft:
                    case Enum_MUICommand.MoveRight:
                    case Enum_MUICommand.RowInsertBefore5:
                    case Enum_MUICommand.RowInsertAfter5:
                    case Enum_MUICommand.RowInsertEnd5:
                    case Enum_MUICommand.RowDelete:
                    case Enum_MUICommand.ColDelete:
                    case Enum_MUICommand.NetInsertBefore5:
                    case Enum_MUICommand.NetInsertAfter5:
                    case Enum_MUICommand.NetInsertEnd5:
                    case Enum_MUICommand.NetDelete:
                    case Enum_MUICommand.NetCut:
                    case Enum_MUICommand.NetCopy:
                    case Enum_MUICommand.NetMerge:
                    case Enum_MUICommand.NetSplit:
                    case Enum_MUICommand.LineCommentBefore:
                    case Enum_MUICommand.LineCommentAfter:
                    case Enum_MUICommand.LineCommentEnd:
                    case Enum_MUICommand.UnitCommentBefore:
                    case Enum_MUICommand.UnitCommentAfter:
                    case Enum_MUICommand.Expand:
                    case Enum_MUICommand.Collapse:
                    case Enum_MUICommand.ExpandAll:
                    case Enum_MUICommand.CollapseAll:
                    case Enum_MUICommand.NetDisable:
                    case Enum_MUICommand.SymbolCreate:
                    case Enum_MUICommand.SymbolModify:
                    case Enum_MUICommand.SymbolSelect:
                    case Enum_MUICommand.SymbolChangeValue:
                    case Enum_MUICommand.SymbolSwitchOn:
                    case Enum_MUICommand.SymbolSwitchOff:
                    case Enum_MUICommand.SymbolUnforce:
                    case Enum_MUICommand.SymbolUnforceAll:
                    case Enum_MUICommand.ColumnHome:
                    case Enum_MUICommand.ColumnEnd:
                    case Enum_MUICommand.PageUp:
                    case Enum_MUICommand.PageDown:
                    case Enum_MUICommand.RowHome:
                    case Enum_MUICommand.RowEnd:
                    case Enum_MUICommand.ProgramPrevious:
                    case Enum_MUICommand.ProgramNext:
                    case Enum_MUICommand.StFixingError:
                    case Enum_MUICommand.StbShowInTab:
                    case Enum_MUICommand.CodeSysV3_InsertNetworkBefore:
                    case Enum_MUICommand.CodeSysV3_InsertNetworkAfter:
                    case Enum_MUICommand.CodeSysV3_InsertLabel:
                    case Enum_MUICommand.CodeSysV3_SwitchSegmentCommentStatus:
                    case Enum_MUICommand.CodeSysV3_InsertCalculateBlock:
                    case Enum_MUICommand.CodeSysV3_InsertEmptyCalculateBlock:
                    case Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN:
                    case Enum_MUICommand.CodeSysV3_InsertExecuteBox:
                    case Enum_MUICommand.CodeSysV3_InsertCoil:
                    case Enum_MUICommand.CodeSysV3_InsertSet:
                    case Enum_MUICommand.CodeSysV3_InsertReset:
                    case Enum_MUICommand.CodeSysV3_InsertJump:
                    case Enum_MUICommand.CodeSysV3_InsertReturn:
                    case Enum_MUICommand.CodeSysV3_InsertContact:
                    case Enum_MUICommand.CodeSysV3_InsertReverseContact:
                    case Enum_MUICommand.CodeSysV3_InsertRightContact:
                    case Enum_MUICommand.CodeSysV3_InsertParallelContact:
                    case Enum_MUICommand.CodeSysV3_InsertReverseParallelContact:
                    case Enum_MUICommand.CodeSysV3_InsertUpwardParallelContact:
                    case Enum_MUICommand.CodeSysV3_InsertUpwardReverseParallelContact:
                    case Enum_MUICommand.CodeSysV3_TurnTo:
                    case Enum_MUICommand.CodeSysV3_InsertInput:
                    case Enum_MUICommand.CodeSysV3_InsertOutput:
                    case Enum_MUICommand.CodeSysV3_InsertBranch:
                    case Enum_MUICommand.CodeSysV3_InsertAssignment:
                    case Enum_MUICommand.CodeSysV3_PasteContact_Group:
                    case Enum_MUICommand.CodeSysV3_PasteContactDownward:
                    case Enum_MUICommand.CodeSysV3_PasteContactRightward:
                    case Enum_MUICommand.CodeSysV3_PasteContactUpward:
                    case Enum_MUICommand.CodeSysV3_Reverse:
                    case Enum_MUICommand.CodeSysV3_EdgeDetect:
                    case Enum_MUICommand.CodeSysV3_SetAndReset:
                    case Enum_MUICommand.CodeSysV3_InsertParallelBox:
                    case Enum_MUICommand.CodeSysV3_RemoveUnusedArguments:
                    case Enum_MUICommand.CodeSysV3_CreateObject:
                    case Enum_MUICommand.CodeSysV3_CreateFolder:
                    case Enum_MUICommand.CodeSysV3_CreatePOU:
                    case Enum_MUICommand.CodeSysV3_CreateAction:
                    case Enum_MUICommand.CodeSysV3_CreateMethod:
                    case Enum_MUICommand.CodeSysV3_CreateProperty:
                    case Enum_MUICommand.CodeSysV3_CreateTransform:
                    case Enum_MUICommand.CodeSysV3_CreateDataType:
                    case Enum_MUICommand.CodeSysV3_CreateVisualization:
                    case Enum_MUICommand.CodeSysV3_RenameObject:
                    case Enum_MUICommand.CodeSysV3_AddLookup:
                    case Enum_MUICommand.CodeSysV3_WriteAllPrepareValue:
                    case Enum_MUICommand.CodeSysV3_ForceAllPrepareValue:
                    case Enum_MUICommand.CodeSysV3_UnforceAll:
                    case Enum_MUICommand.CodeSysV3_ShowMode:
                    case Enum_MUICommand.CodeSysV3_Bin:
                    case Enum_MUICommand.CodeSysV3_Dec:
                    case Enum_MUICommand.CodeSysV3_Hex:
                    case Enum_MUICommand.CodeSysV3_AddLibrary:
                    case Enum_MUICommand.CodeSysV3_RemoveLibrary:
                    case Enum_MUICommand.CodeSysV3_LibraryAttributes:
                    case Enum_MUICommand.CodeSysV3_LibraryInformation:
                    case Enum_MUICommand.CodeSysV3_PlaceFolder:
                    case Enum_MUICommand.CodeSysV3_LibraryResources:
                    case Enum_MUICommand.Replace_Block:
                    case Enum_MUICommand.Replace_BlockWithEN:
                    case Enum_MUICommand.Add_PlaceUp:
                    case Enum_MUICommand.Add_PlaceDown:
                    case Enum_MUICommand.Add_PlaceBefore:
                    case Enum_MUICommand.Add_PlaceAfter:
                    case Enum_MUICommand.Remove_Sequ:
                        // Lad is the largest block, covering the classic ladder edits and many
                        // CodeSysV3 commands. The prefix alone does not decide the group:
                        // CodeSysV3 Cfc commands go to Fbd and CodeSysV3 Sfc commands go to SFC.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Lad).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.FbdInsertAnd:
                    case Enum_MUICommand.FbdInsertOr:
                    case Enum_MUICommand.FbdConvertNot:
                    case Enum_MUICommand.FbdConvertImme:
                    case Enum_MUICommand.FbdConvertRisingEdge:
                    case Enum_MUICommand.FbdConvertFallingEdge:
                    case Enum_MUICommand.FbdInsertArgumentBefore:
                    case Enum_MUICommand.FbdInsertArgumentAfter:
                    case Enum_MUICommand.FbdInsertArgumentEnd:
                    case Enum_MUICommand.FbdRemoveArgument:
                    case Enum_MUICommand.CodeSysV3_CfcMouse:
                    case Enum_MUICommand.CodeSysV3_CfcControlPoint:
                    case Enum_MUICommand.CodeSysV3_CfcInput:
                    case Enum_MUICommand.CodeSysV3_CfcOutput:
                    case Enum_MUICommand.CodeSysV3_CfcBlock:
                    case Enum_MUICommand.CodeSysV3_CfcJump:
                    case Enum_MUICommand.CodeSysV3_CfcReturn:
                    case Enum_MUICommand.CodeSysV3_CfcCombiner:
                    case Enum_MUICommand.CodeSysV3_CfcSelector:
                    case Enum_MUICommand.CodeSysV3_CfcComment:
                    case Enum_MUICommand.CodeSysV3_CfcConnectLabel:
                    case Enum_MUICommand.CodeSysV3_CfcConnectLabelLibrary:
                    case Enum_MUICommand.CodeSysV3_CfcInputPin:
                    case Enum_MUICommand.CodeSysV3_CfcOutputPin:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Fbd).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.SfcInsertStep:
                    case Enum_MUICommand.SfcInsertTran:
                    case Enum_MUICommand.SfcInsertJump:
                    case Enum_MUICommand.SfcInsertVLine:
                    case Enum_MUICommand.SfcInsertHLine1:
                    case Enum_MUICommand.SfcInsertHLine2:
                    case Enum_MUICommand.CodeSysV3_SfcInitStep:
                    case Enum_MUICommand.CodeSysV3_SfcAddEntryAction:
                    case Enum_MUICommand.CodeSysV3_SfcAddExitAction:
                    case Enum_MUICommand.CodeSysV3_SfcInsertStepTran:
                    case Enum_MUICommand.CodeSysV3_SfcInsertStepTranAfter:
                    case Enum_MUICommand.CodeSysV3_SfcParallel:
                    case Enum_MUICommand.CodeSysV3_SfcAlternative:
                    case Enum_MUICommand.CodeSysV3_SfcInsertBranch:
                    case Enum_MUICommand.CodeSysV3_SfcInsertBranchAfter:
                    case Enum_MUICommand.CodeSysV3_SfcInsertAssocienceAction:
                    case Enum_MUICommand.CodeSysV3_SfcInsertAssocienceActionAfter:
                    case Enum_MUICommand.CodeSysV3_SfcInsertMacro:
                    case Enum_MUICommand.CodeSysV3_SfcInsertMacroAfter:
                    case Enum_MUICommand.CodeSysV3_SfcEnterMacro:
                    case Enum_MUICommand.CodeSysV3_SfcLeaveMacro:
                    case Enum_MUICommand.Insert_SfcStep:
                    case Enum_MUICommand.Insert_SfcStepAfter:
                    case Enum_MUICommand.Insert_SfcTran:
                    case Enum_MUICommand.Insert_SfcTranLeft:
                    case Enum_MUICommand.Insert_SfcTranRight:
                    case Enum_MUICommand.Insert_SfcTrans:
                    case Enum_MUICommand.Insert_SfcAct:
                    case Enum_MUICommand.Insert_SfcJump:
                    case Enum_MUICommand.Insert_SfcJumpLeft:
                    case Enum_MUICommand.Insert_SfcJumpRight:
                        // SFC takes both the CodeSysV3_Sfc commands and the Insert_Sfc ones.
                        // ShowSfcEditor is not here; it sits in Base.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.SFC).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.SimulateStart:
                    case Enum_MUICommand.SimulatePause:
                    case Enum_MUICommand.SimulateStop:
                    case Enum_MUICommand.GotoCurrent:
                    case Enum_MUICommand.StepFace:
                    case Enum_MUICommand.StepEnter:
                    case Enum_MUICommand.JumpOut:
                    case Enum_MUICommand.BpCreate:
                    case Enum_MUICommand.BpRemove:
                    case Enum_MUICommand.BpRemoveAll:
                    case Enum_MUICommand.BpUnactive:
                    case Enum_MUICommand.BpActive:
                        // The breakpoint commands are placed in Simu, while ShowBreakpoint is in
                        // Base, so they appear under different groups.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Simu).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.Webside:
                    case Enum_MUICommand.Help:
                    case Enum_MUICommand.About:
                    case Enum_MUICommand.HelpWeb_Back:
                    case Enum_MUICommand.HelpWeb_Next:
                    case Enum_MUICommand.HelpWeb_Home:
                    case Enum_MUICommand.HelpWeb_Print:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Help).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.GXW3_PasteMore:
                    case Enum_MUICommand.GXW3_PasteInsert:
                    case Enum_MUICommand.GXW3_Inverse:
                    case Enum_MUICommand.GXW3_PulseSetReset:
                    case Enum_MUICommand.GXW3_GotoStep:
                    case Enum_MUICommand.GXW3_GotoPreviousParagraph:
                    case Enum_MUICommand.GXW3_GotoNextParagraph:
                    case Enum_MUICommand.GXW3_ChangeValue:
                    case Enum_MUICommand.GXW3_LineComment:
                    case Enum_MUICommand.GXW3_AI_Generation:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.GXW3).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.CAD_New:
                    case Enum_MUICommand.CAD_Open:
                    case Enum_MUICommand.CAD_Save:
                    case Enum_MUICommand.CAD_SaveAs:
                    case Enum_MUICommand.CAD_Close:
                    case Enum_MUICommand.CAD_CreateLine:
                    case Enum_MUICommand.CAD_CreateParallelLines:
                    case Enum_MUICommand.CAD_CreateSequenceLine:
                    case Enum_MUICommand.CAD_CreatePolygon:
                    case Enum_MUICommand.CAD_CreatePolygonFromCenter:
                    case Enum_MUICommand.CAD_CreatePolygonFromEdge:
                    case Enum_MUICommand.CAD_CreateEllipse:
                    case Enum_MUICommand.CAD_CreateEllipseFromCenter:
                    case Enum_MUICommand.CAD_CreateEllipseFromAxis:
                    case Enum_MUICommand.CAD_CreateEllipseArc:
                    case Enum_MUICommand.CAD_CreateCurve:
                    case Enum_MUICommand.CAD_CreateBSplineControl:
                    case Enum_MUICommand.CAD_CreateBSplineFit:
                    case Enum_MUICommand.CAD_CreateBezier:
                    case Enum_MUICommand.CAD_CreateFormulaCurve:
                    case Enum_MUICommand.CAD_CreateCircle:
                    case Enum_MUICommand.CAD_CreateCircleFromRadius:
                    case Enum_MUICommand.CAD_CreateCircleFromDiameter:
                    case Enum_MUICommand.CAD_CreateCircleFrom2Points:
                    case Enum_MUICommand.CAD_CreateCircleFrom3Points:
                    case Enum_MUICommand.CAD_CreateCircleArc:
                    case Enum_MUICommand.CAD_CreateCircleArcFrom3Points:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCE:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSCL:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSEA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSED:
                    case Enum_MUICommand.CAD_CreateCircleArcFromSER:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSE:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSA:
                    case Enum_MUICommand.CAD_CreateCircleArcFromCSL:
                    case Enum_MUICommand.CAD_CreateText:
                    case Enum_MUICommand.CAD_CreateImage:
                    case Enum_MUICommand.CAD_Move:
                    case Enum_MUICommand.CAD_MoveQuick:
                    case Enum_MUICommand.CAD_MoveFromPoint:
                    case Enum_MUICommand.CAD_Rotate:
                    case Enum_MUICommand.CAD_Scale:
                    case Enum_MUICommand.CAD_Mirror:
                    case Enum_MUICommand.CAD_Army:
                    case Enum_MUICommand.CAD_MatrixArmy:
                    case Enum_MUICommand.CAD_RouteArmy:
                    case Enum_MUICommand.CAD_CycleArmy:
                    case Enum_MUICommand.CAD_CombineRoute:
                    case Enum_MUICommand.CAD_AutoSort:
                    case Enum_MUICommand.CAD_SelectSort:
                    case Enum_MUICommand.CAD_HandleSort:
                    case Enum_MUICommand.CAD_BuildGCode:
                    case Enum_MUICommand.CAD_BuildCsv:
                    case Enum_MUICommand.CAD_BuildSSD:
                    case Enum_MUICommand.CAD_SelectSort_Sort:
                    case Enum_MUICommand.CAD_SelectSort_Combine:
                    case Enum_MUICommand.CAD_HandleSort_Clip:
                    case Enum_MUICommand.CAD_HandleSort_ResetStart:
                    case Enum_MUICommand.CAD_HandleSort_Combine:
                    case Enum_MUICommand.CAD_Quit:
                    case Enum_MUICommand.CAD_OpenLayerManager:
                        // CAD_New through CAD_Close are separate commands from New, Open, Save,
                        // SaveAs and Close. They therefore appear in CAD rather than in Tool.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.CAD).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.UDV_CreateProject:
                    case Enum_MUICommand.UDV_RemoveProject:
                    case Enum_MUICommand.UDV_ImportAsPlugin:
                    case Enum_MUICommand.UDV_ExecutePlugin:
                    case Enum_MUICommand.UDV_ToolBoxItem:
                    case Enum_MUICommand.UDV_SizeToLocal:
                    case Enum_MUICommand.UDV_SizeToScreen:
                    case Enum_MUICommand.UDV_InsertScreen:
                    case Enum_MUICommand.UDV_InsertWindow:
                    case Enum_MUICommand.UDV_InsertHistory:
                    case Enum_MUICommand.UDV_InsertBitAlert:
                    case Enum_MUICommand.UDV_InsertCmpAlert:
                    case Enum_MUICommand.UDV_InsertDisAlert:
                    case Enum_MUICommand.UDV_Debug:
                    case Enum_MUICommand.UDV_ExitDebug:
                    case Enum_MUICommand.UDV_DebugWithSimulation:
                    case Enum_MUICommand.UDV_DebugWithMonitor:
                    case Enum_MUICommand.UDV_Properties:
                    case Enum_MUICommand.UDV_MultiCopy:
                    case Enum_MUICommand.UDV_AlignmentTop:
                    case Enum_MUICommand.UDV_AlignmentBottom:
                    case Enum_MUICommand.UDV_AlignmentLeft:
                    case Enum_MUICommand.UDV_AlignmentRight:
                    case Enum_MUICommand.UDV_AlignmentCenterH:
                    case Enum_MUICommand.UDV_AlignmentCenterV:
                    case Enum_MUICommand.UDV_UniformMarginH:
                    case Enum_MUICommand.UDV_UniformMarginV:
                    case Enum_MUICommand.UDV_UniformWidth:
                    case Enum_MUICommand.UDV_UniformHeight:
                    case Enum_MUICommand.UDV_UniformWidthAndHeight:
                    case Enum_MUICommand.UDV_LevelTop:
                    case Enum_MUICommand.UDV_LevelBottom:
                    case Enum_MUICommand.UDV_LevelUp:
                    case Enum_MUICommand.UDV_LevelDown:
                    case Enum_MUICommand.UDV_Combine:
                    case Enum_MUICommand.UDV_CancelCombine:
                    case Enum_MUICommand.UDV_ScaleNormal:
                    case Enum_MUICommand.UDV_ShowGridWave:
                    case Enum_MUICommand.UDV_ScreenSnap:
                    case Enum_MUICommand.UDV_ProjectProperties:
                    case Enum_MUICommand.UDV_RouteSimulator_RecoverMaterial:
                    case Enum_MUICommand.UDV_RouteSimulator_ImportMaterialExpectedShape:
                    case Enum_MUICommand.UDV_RouteSimulator_ExportMotionData:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.UDV).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.MC_CreatePlcAxis:
                    case Enum_MUICommand.MC_EnableEtherCat:
                    case Enum_MUICommand.MC_CreateEtherCatSlave:
                    case Enum_MUICommand.MC_RemoveAllEtherCatSlave:
                        // MC receives four commands; only LadArg, with two, receives fewer.
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.MC).Items.Add(Modify);
                        break;
                }
            }
        }

        #endregion

        #region SelectedModify

        /// <summary>
        /// Bound two-way from every group's list box. Key recording and Remove act on this item.
        /// </summary>
        public ConfigKeyItem SelectedModify
        {
            // This is null when nothing is selected. The key-up and Remove handlers both test for
            // null before they write to the item.
            get { return (ConfigKeyItem)this.GetValue(ConfigKeyView.SelectedModifyProperty); }
            // Assigning a different item neither starts nor stops recording, because IsKeyInput is
            // controlled separately.
            set { this.SetValue(ConfigKeyView.SelectedModifyProperty, value); }
        }
        
        /// <summary>
        /// The default is null, so until the user selects an entry, recording and Remove end
        /// without changing any item.
        /// </summary>
        public static readonly DependencyProperty SelectedModifyProperty =
            DependencyProperty.Register(
                "SelectedModify",
                typeof(ConfigKeyItem),
                typeof(ConfigKeyView),
                new PropertyMetadata(null,
                    OnPropertyChanged_SelectedModify));

        /// <summary>
        /// Same forwarding pattern as the Modifies callback; the instance hook it reaches is empty.
        /// </summary>
        private static void OnPropertyChanged_SelectedModify(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigKeyView)
                ((ConfigKeyView)d).OnSelectedModifyChanged(e);
        }

        /// <summary>
        /// This and the other empty virtual hooks below are called after each change of their
        /// property. Overriding them lets a derived view react without touching the registrations.
        /// </summary>
        protected virtual void OnSelectedModifyChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region IsKeyInput
        /// <summary>
        /// Shows the key input bar while true. A left double-click sets it; Cancel, Remove or the
        /// release of a non-modifier key clears it.
        /// </summary>
        public bool IsKeyInput
        {
            get { return (bool)this.GetValue(ConfigKeyView.IsKeyInputProperty); }
            // Setting this to false in code closes the bar just as Cancel does; on its own it
            // writes nothing to any item.
            set { this.SetValue(ConfigKeyView.IsKeyInputProperty, value); }
        }
        
        /// <summary>
        /// The default is false, so keys are only captured after a double-click turns recording on.
        /// </summary>
        public static readonly DependencyProperty IsKeyInputProperty =
            DependencyProperty.Register(
                "IsKeyInput",
                typeof(bool),
                typeof(ConfigKeyView),
                new PropertyMetadata(false,
                    OnPropertyChanged_IsKeyInput));

        private static void OnPropertyChanged_IsKeyInput(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigKeyView)
                ((ConfigKeyView)d).OnIsKeyInputChanged(e);
        }

        protected virtual void OnIsKeyInputChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Key
        /// <summary>
        /// Key captured during recording. Key.None means nothing has been captured yet.
        /// </summary>
        public Key Key
        {
            get { return (Key)this.GetValue(ConfigKeyView.KeyProperty); }
            set { this.SetValue(ConfigKeyView.KeyProperty, value); }
        }
        
        /// <summary>
        /// Key.None as the default also serves as the nothing-captured marker tested on key-up. A
        /// real key must therefore go down after the double-click for anything to be written.
        /// </summary>
        public static readonly DependencyProperty KeyProperty =
            DependencyProperty.Register(
                "Key",
                typeof(Key),
                typeof(ConfigKeyView),
                new PropertyMetadata(Key.None,
                    OnPropertyChanged_Key));

        private static void OnPropertyChanged_Key(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigKeyView)
                ((ConfigKeyView)d).OnKeyChanged(e);
        }

        protected virtual void OnKeyChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region ModifierKeys
        /// <summary>
        /// These are the modifiers held during recording. They are read from the keyboard device
        /// rather than from the key itself, so every modifier down at that moment is included.
        /// </summary>
        public ModifierKeys ModifierKeys
        {
            get { return (ModifierKeys)this.GetValue(ConfigKeyView.ModifierKeysProperty); }
            // The key-down handler overwrites this on every press while recording, so a value set
            // from outside lasts only until the next key goes down.
            set { this.SetValue(ConfigKeyView.ModifierKeysProperty, value); }
        }
        
        /// <summary>
        /// ModifierKeys is a flags enum: holding Ctrl and Shift stores Control | Shift as one
        /// value, and None means no modifier is held.
        /// </summary>
        public static readonly DependencyProperty ModifierKeysProperty =
            DependencyProperty.Register(
                "ModifierKeys",
                typeof(ModifierKeys),
                typeof(ConfigKeyView),
                new PropertyMetadata(ModifierKeys.None,
                    OnPropertyChanged_ModifierKeys));

        private static void OnPropertyChanged_ModifierKeys(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigKeyView)
                ((ConfigKeyView)d).OnModifierKeysChanged(e);
        }

        protected virtual void OnModifierKeysChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Preview events tunnel from the window down to the focused element, so this override on
        /// the container runs before the list boxes inside see the key. That is why marking the
        /// event handled here stops the lists from reacting.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The base implementation runs first, before this code decides whether to mark the
            // event handled.
            base.OnPreviewKeyDown(e);
            // The two branches never overlap: while recording, every key is claimed; otherwise
            // only Left and Right are.
            if (this.IsKeyInput)
            {
                // Modifiers are read on every press, including a bare Ctrl or Shift, so the input
                // bar follows the keys as they go down.
                this.ModifierKeys = e.KeyboardDevice.Modifiers;
                // e.Key is Key.System whenever Alt is held and also for F10 pressed alone, which
                // is why Key.System has its own branch.
                switch (e.Key)
                {
                    // A modifier alone never sets Key, so pressing only Ctrl leaves Key at None
                    // and nothing is assigned on release.
                    case Key.LeftAlt:
                    case Key.RightAlt:
                    case Key.LeftShift:
                    case Key.RightShift:
                    case Key.LeftCtrl:
                    case Key.RightCtrl:
                        // Claiming a bare modifier press keeps it from reaching the lists while
                        // the user is still building a combination.
                        e.Handled = true;
                        break;
                    // With Alt held, WPF reports Key.System and puts the real key in SystemKey, so
                    // Alt+F arrives as Key.System with SystemKey F. Unwrapping it here is what
                    // lets Alt combinations be recorded.
                    case Key.System:
                        e.Handled = true;
                        // SystemKey holds the key that produced Key.System, for example F for
                        // Alt+F, or F10 when F10 is pressed alone.
                        switch (e.SystemKey)
                        {
                            case Key.LeftAlt:
                            case Key.RightAlt:
                            case Key.LeftShift:
                            case Key.RightShift:
                            case Key.LeftCtrl:
                            case Key.RightCtrl:
                                // A second modifier pressed while Alt is held, such as Shift in
                                // Alt+Shift, also arrives here and leaves Key unchanged.
                                break;
                            default:
                                // Tracing Alt+F: ModifierKeys becomes Alt above, Key becomes F
                                // here, and releasing F later builds the gesture Alt+F.
                                this.Key = e.SystemKey;
                                break;
                        }
                        break;
                    default:
                        // Every key is marked handled while recording, so it is not also processed
                        // as normal input by the lists or the window.
                        e.Handled = true;
                        // A later key overwrites an earlier one. Holding Ctrl, pressing A then B
                        // and releasing A ends recording with Ctrl+B, because the release of A
                        // arrives after Key was set to B.
                        this.Key = e.Key;
                        break;
                }
            }
            else
                switch (e.Key)
                {
                    // Outside recording, Left and Right are swallowed so they never reach the list
                    // boxes or the scroll viewer.
                    case Key.Left:
                    case Key.Right:
                        e.Handled = true;
                        break;
                }
        }

        /// <summary>
        /// Key-up is where recording finishes. The gesture is built from the Key captured on the
        /// way down and the modifiers as last recorded by either handler.
        /// </summary>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
            // Outside recording, key releases pass through untouched.
            if (this.IsKeyInput)
            {
                // e.Key is not unwrapped from Key.System here. Releasing Alt, or releasing a key
                // that was pressed with Alt, therefore falls to the default branch and ends
                // recording.
                switch (e.Key)
                {
                    // Releasing a modifier only refreshes the shown modifiers, and the gesture is
                    // built from what is left. Releasing Shift before the letter in Ctrl+Shift+A
                    // records Ctrl+A.
                    case Key.LeftAlt:
                    case Key.RightAlt:
                    case Key.LeftShift:
                    case Key.RightShift:
                    case Key.LeftCtrl:
                    case Key.RightCtrl:
                        // By the time of the release, the keyboard device no longer counts the
                        // released modifier. Releasing Ctrl while Ctrl+Shift is held therefore
                        // leaves Shift alone.
                        this.ModifierKeys = e.KeyboardDevice.Modifiers;
                        break;
                    default:
                        // Recording ends on the first non-modifier release even when no key was
                        // captured. That happens when the released key went down before recording
                        // started.
                        this.IsKeyInput = false;
                        // IsKeyInput is cleared before any test below, so every exit path,
                        // including both early ones, leaves recording off.
                        if (this.Key == Key.None)
                            return;
                        // With no selected item, the captured key is dropped; the bar has already
                        // closed.
                        if (this.SelectedModify != null)
                            try
                            {
                                // KeyGesture throws NotSupportedException for combinations it
                                // rejects, such as a plain letter with no modifier. The message is
                                // shown and the item keeps its earlier NewKey and IsRemoveKey.
                                var _KeyGesture = new KeyGesture(this.Key, this.ModifierKeys);
                                // A new gesture cancels an earlier Remove on the same item.
                                this.SelectedModify.IsRemoveKey = false;
                                // Only NewKey, the staged gesture, is written here; the item's Key
                                // is left as it was.
                                this.SelectedModify.NewKey = _KeyGesture;
                                // Duplicate flags are recomputed over all items, because a new key
                                // can start or end a clash with any other command.
                                this.KeyCheck();
                            }
                            catch (Exception ex)
                            {
                                // The exception comes from the KeyGesture constructor, before
                                // either assignment, so the item keeps its earlier staged state.
                                // Only the message text is passed on, with the error icon value.
                                App.MW.ShowUnder(ex.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                            }
                        break;
                }
            }
        }

        #region Events

        /// <summary>
        /// Stages removal by clearing NewKey and setting IsRemoveKey. Recording ends even when
        /// nothing is selected.
        /// </summary>
        private void BN_RemoveKey_Click(object sender, RoutedEventArgs e)
        {
            // The null check only guards the writes to the item; the recording bar still closes
            // below.
            if (SelectedModify != null)
            {
                // These writes are the mirror of the key-up path. Here IsRemoveKey becomes true
                // and NewKey null; there NewKey is set and IsRemoveKey false. Neither handler
                // leaves an item with a staged key and a staged removal at once.
                SelectedModify.IsRemoveKey = true;
                SelectedModify.NewKey = null;
                // KeyCheck runs again because clearing NewKey can end a clash this item was part
                // of.
                this.KeyCheck();
            }
            this.IsKeyInput = false;
        }

        /// <summary>
        /// Stages the defaults in three passes: entries from the default key file, then a key
        /// gesture from the command's prototype, then removal for anything still left. Only NewKey
        /// and IsRemoveKey are written. Any exception, such as a missing file, is shown in a
        /// message box and stops the reset wherever it has got to.
        /// </summary>
        private void BN_ResetKey_Click(object sender, RoutedEventArgs e)
        {
            // A throw from building the dictionary or loading the file lands in the catch before
            // any item is written. A throw in a later pass leaves the writes of earlier passes in
            // place.
            try
            {
                // Items are keyed by their Command, and ToDictionary throws if two items share
                // one, which aborts the reset before anything changes. An item removed from this
                // dictionary counts as resolved and is skipped by the later passes.
                var _DircItems = this.Modifies.ToDictionary(_item => _item.Command);
                // The path is App.Path followed by /Xmls/Default/Key.xml. XDocument.Load accepts
                // forward slashes on Windows, and a missing or malformed file raises an exception
                // that the outer catch shows.
                var _Doc = XDocument.Load(string.Format("{0}/Xmls/Default/Key.xml", App.Path));
                // Only direct children of the root are read, each as one entry, and their element
                // names are not checked.
                foreach (var _Item in _Doc.Root.Elements())
                {
                    var _CommandText = _Item.GetV("Command");
                    var _CommandInt = 0;
                    var _Command = default(Enum_MUICommand);
                    // Command may be written as the enum name or as its number. An entry that
                    // parses as neither is skipped.
                    if (!Enum.TryParse<Enum_MUICommand>(_CommandText, out _Command))
                        if (!int.TryParse(_CommandText, out _CommandInt))
                            continue;
                        else
                            _Command = (Enum_MUICommand)_CommandInt;
                    // The numbers read are cast straight to Key and ModifierKeys without range
                    // checks. In ModifierKeys, for example, 2 is Control and 6 is Control | Shift.
                    var _Key = (Key)_Item.GetI("Key");
                    var _ModifierKeys = (ModifierKeys)_Item.GetI("Modifiers");
                    var _IMCommand = App.MC.GetCommand(_Command);
                    // Matching below relies on GetCommand returning the same command object the
                    // item holds. Commands it does not know are skipped.
                    if (_IMCommand == null) continue;
                    var _ConfigIKeyConfig = default(ConfigKeyItem);
                    // The entry is removed once applied, so if the file lists a command twice only
                    // the first entry is used.
                    if (_DircItems.TryGetValue(_IMCommand, out _ConfigIKeyConfig))
                        try
                        {
                            // If KeyGesture rejects the combination, it throws here and the empty
                            // catch drops that entry. The item stays in the dictionary, so the
                            // prototype and removal passes still decide its key.
                            var _KeyGesture = new KeyGesture(_Key, _ModifierKeys);
                            _ConfigIKeyConfig.NewKey = _KeyGesture;
                            _ConfigIKeyConfig.IsRemoveKey = false;
                            _DircItems.Remove(_IMCommand);
                        }
                        catch (Exception) { }
                }
                // ToArray takes a snapshot because entries are removed from the dictionary inside
                // this loop, and removing while enumerating the live collection would throw.
                foreach (var _NowKeyConfig in _DircItems.Values.ToArray())
                {
                    // A prototype is looked up for each remaining item's command, and what
                    // GetPrototype returns decides whether this pass touches the item at all.
                    var _Prototype = App.MC.GetPrototype(_NowKeyConfig.Command);
                    // Only a prototype that is a different object from the item's own command and
                    // is a RoutedCommand is consulted. The object casts compare references, not
                    // any overloaded equality.
                    if (_Prototype != null && (object)_Prototype != _NowKeyConfig.Command &&
                        _Prototype is RoutedCommand)
                    {
                        // InputGestures can hold several gestures of mixed kinds, and the loop
                        // below takes the first KeyGesture in collection order.
                        var _OtherKeyGestures = ((RoutedCommand)_Prototype).InputGestures;
                        // The item is first marked removed and then given the prototype's first
                        // KeyGesture; other gesture kinds, such as mouse gestures, are passed
                        // over. With no KeyGesture it stays in the dictionary, and the last pass
                        // clears it again.
                        _NowKeyConfig.NewKey = null;
                        _NowKeyConfig.IsRemoveKey = true;
                        foreach (var _OtherKeyGesture in _OtherKeyGestures)
                        {
                            if (_OtherKeyGesture is KeyGesture)
                            {
                                _NowKeyConfig.NewKey = _OtherKeyGesture as KeyGesture;
                                _NowKeyConfig.IsRemoveKey = false;
                                break;
                            }
                        }
                        // NewKey is non-null only if a KeyGesture was found, so it serves as the
                        // success test. Removing by Command works because Command is the key the
                        // dictionary was built on.
                        if (_NowKeyConfig.NewKey != null)
                            _DircItems.Remove(_NowKeyConfig.Command);
                    }
                }
                // Whatever is left had no usable default, so it ends the reset with no key rather
                // than keeping a custom one.
                foreach (var _NowKeyConfig in _DircItems.Values)
                {
                    // This pass writes the same pair as the Remove button, so after a reset these
                    // items look exactly like keys removed by hand.
                    _NowKeyConfig.NewKey = null;
                    _NowKeyConfig.IsRemoveKey = true;
                }
                // One KeyCheck after all three passes is enough, because nothing reads IsDuplicate
                // between them.
                this.KeyCheck();
            }
            catch (Exception ex)
            {
                // Unlike the key-up path, errors here go to a plain WPF MessageBox showing only
                // the message text.
                MessageBox.Show(ex.Message);
            }
        }

        private void BN_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only closes the bar. The captured Key and ModifierKeys stay until the next
            // double-click clears them, and no item is changed.
            this.IsKeyInput = false;
        }

        /// <summary>
        /// A left double-click clears the captured key and modifiers before turning recording on,
        /// so the bar never shows the previous combination. The key is then assigned to the item
        /// the double-click selected through SelectedModify.
        /// </summary>
        private void MListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Only the left button starts recording; other buttons pass through the call above and
            // change nothing here.
            if (e.ChangedButton == MouseButton.Left)
            {
                // Both values are reset before recording turns on. A key-up that arrives before
                // any new key-down, such as the release of a key held during the click, then finds
                // Key.None and writes nothing.
                this.Key = Key.None;
                this.ModifierKeys = ModifierKeys.None;
                this.IsKeyInput = true;
            }
        }

        private void BN_Import_Click(object sender, RoutedEventArgs e)
        {
            // Only the command is executed here; nothing in this method reads or replaces Modifies
            // or the groups.
            App.MC.Execute(Enum_MUICommand.ImportAppConfig);
        }

        private void BN_Export_Click(object sender, RoutedEventArgs e)
        {
            // Like Import, this runs the command and leaves this view's own state untouched.
            App.MC.Execute(Enum_MUICommand.ExportAppConfig);
        }

        #endregion

        #region KeyCheck

        /// <summary>
        /// Flags every item whose new or current key shows the same KeyText as at least one other
        /// item, and clears the flag on all the rest. Items showing Ctrl+S, Ctrl+S and F5 end up
        /// true, true, false. An item with neither NewKey nor Key is never flagged, even if its
        /// text matches another. Each item is counted against all items, so the work grows with the
        /// square of the count.
        /// </summary>
        private void KeyCheck()
        {
            // The inner Count walks the whole list for each candidate and includes the candidate
            // itself, so a count above 1 means another item has equal KeyText. ToList fixes the
            // result before any flag is written, so the flags set below cannot feed back into this
            // filter.
            var _Duplicates=
                this.Modifies.Where(Modify => (Modify.NewKey != null || Modify.Key != null) && 
                    this.Modifies.Count(item => item.KeyText.Equals(Modify.KeyText)) > 1).ToList();
            foreach (var _Duplicate in _Duplicates) _Duplicate.IsDuplicate = true;
            // Every item not in the duplicate list gets an explicit false, so a resolved clash
            // stops showing red.
            _Duplicates = this.Modifies.Except(_Duplicates).ToList();
            // Except compares items using their Equals and GetHashCode and yields each distinct
            // item once. That leaves the items not flagged above, and each of them is set to
            // false.
            foreach (var _NotDuplicate in _Duplicates) _NotDuplicate.IsDuplicate = false;
        }

        #endregion

        /// <summary>
        /// Re-raises the wheel event on the StackPanel itself so that it bubbles from above the
        /// inner list box to the outer ScrollViewer. This lets the page scroll while the pointer is
        /// over a group's list.
        /// </summary>
        private void StackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The copy keeps the same device, timestamp and delta, so one wheel notch scrolls the
            // outer view by the usual amount.
            MouseWheelEventArgs NewEvent = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            // MouseWheelEvent is the bubbling event inherited from UIElement, not the preview one,
            // so the copy travels upward from the panel toward the outer scroll view.
            NewEvent.RoutedEvent = MouseWheelEvent;
            // Source is set to the panel so handlers further up see it as the origin. The original
            // preview event is not marked handled, so it still continues down its own route to the
            // inner list.
            NewEvent.Source = sender;
            ((UIElement)sender).RaiseEvent(NewEvent);
        }
        
    }
}
