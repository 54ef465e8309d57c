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
        public ConfigKeyView()
        {
            InitializeComponent();
        }

        #region ConfigKeyListCollection
        public IList<ConfigKeyList> ConfigKeyListCollection
        {
            get { return (IList<ConfigKeyList>)this.GetValue(ConfigKeyView.ConfigKeyListCollectionProperty); }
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

        public IList<ConfigKeyItem> Modifies
        {
            get { return (IList<ConfigKeyItem>)this.GetValue(ConfigKeyView.ModifiesProperty); }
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

        private static void OnPropertyChanged_Modifies(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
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
                    case Enum_MUICommand.Run:
                    case Enum_MUICommand.Reset:
                    case Enum_MUICommand.SX:
                    case Enum_MUICommand.SC:
                    case Enum_MUICommand.XX:
                    case Enum_MUICommand.XC:
                    case Enum_MUICommand.InitData:
                    case Enum_MUICommand.MonitorStart:
                    case Enum_MUICommand.MonitorStop:
                    case Enum_MUICommand.MonitorThreadCount:
                    case Enum_MUICommand.CompareWithPLC:
                    case Enum_MUICommand.ScrollToParent:
                    case Enum_MUICommand.OpenFormConnection:
                    case Enum_MUICommand.OpenFormInitData:
                    case Enum_MUICommand.OpenFormMonitor:
                    case Enum_MUICommand.OpenFormCompare:
                    case Enum_MUICommand.OpenFormAbout:
                    case Enum_MUICommand.ProjInit:
                    case Enum_MUICommand.UI_InfoView_Close:
                    case Enum_MUICommand.UI_InfoView_OpenGroup:
                    case Enum_MUICommand.UI_InfoView_OpenContainer:
                    case Enum_MUICommand.UI_InfoView_OpenChart:
                    case Enum_MUICommand.OpenFormReconnect:
                    case Enum_MUICommand.OpenFormLog:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Base).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.Import:
                    case Enum_MUICommand.Export:
                    case Enum_MUICommand.OpenFormConfigs:
                    case Enum_MUICommand.CloseInstance:
                    case Enum_MUICommand.CloseAnotherInstance:
                    case Enum_MUICommand.CloseAllInstance:
                    case Enum_MUICommand.CloseToRight:
                    case Enum_MUICommand.CloseToLeft:
                    case Enum_MUICommand.CheckWhileClose:
                    case Enum_MUICommand.NewFile:
                    case Enum_MUICommand.GroupCreate:
                    case Enum_MUICommand.GroupDelete:
                    case Enum_MUICommand.MoviePlayPause:
                    case Enum_MUICommand.MovieFaster:
                    case Enum_MUICommand.MovieSlower:
                    case Enum_MUICommand.MovieMoveTop:
                    case Enum_MUICommand.MovieMoveLeft:
                    case Enum_MUICommand.MovieMoveUp:
                    case Enum_MUICommand.MovieMoveDown:
                    case Enum_MUICommand.MovieMoveRight:
                    case Enum_MUICommand.MovieMoveBottom:
                    case Enum_MUICommand.MovieShrink:
                    case Enum_MUICommand.MovieAmplify:
                    case Enum_MUICommand.MovieClearTrace:
                    case Enum_MUICommand.MovieHideValue:
                    case Enum_MUICommand.CloseInfoTab:
                    case Enum_MUICommand.WriteData:
                    case Enum_MUICommand.MoviePlay:
                    case Enum_MUICommand.MoviePause:
                    case Enum_MUICommand.Movie_Stop:
                    case Enum_MUICommand.InsertLine:
                    case Enum_MUICommand.RemoveLine:
                    case Enum_MUICommand.SetEnd:
                    case Enum_MUICommand.CopyLine:
                    case Enum_MUICommand.PasteLine:
                    case Enum_MUICommand.ShowAttr:
                    case Enum_MUICommand.MovieVertical:
                    case Enum_MUICommand.MovieVertical_Invert:
                    case Enum_MUICommand.MovieHorizontal:
                    case Enum_MUICommand.MovieHorizontal_Invert:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Tool).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.CopyValElem:
                    case Enum_MUICommand.NewGroup:
                    case Enum_MUICommand.ProjSave:
                    case Enum_MUICommand.NewVariable:
                    case Enum_MUICommand.NewChart:
                    case Enum_MUICommand.NewInfo:
                    case Enum_MUICommand.ProjFind:
                    case Enum_MUICommand.ProjTree:
                    case Enum_MUICommand.ProjRename:
                    case Enum_MUICommand.ProjDelete:
                    case Enum_MUICommand.ProjRefresh:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ProjTree).Items.Add(Modify);
                        break;
                    // These commands are added to four groups as the same ConfigKeyItem instance.
                    // A key set in one group therefore shows in all four and is counted once by
                    // KeyCheck, which walks Modifies rather than the groups.
                    case Enum_MUICommand.UseValueAddress:
                    case Enum_MUICommand.Open:
                    case Enum_MUICommand.OpenPath:
                    case Enum_MUICommand.Explore:
                    case Enum_MUICommand.ValueCopy:
                    case Enum_MUICommand.ValuePaste:
                    case Enum_MUICommand.ValueFind:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValElem).Items.Add(Modify);
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValInit).Items.Add(Modify);
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValMoni).Items.Add(Modify);
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Modbus).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ValEdiCanc:
                    case Enum_MUICommand.ValEdiApply:
                    case Enum_MUICommand.ValElem:
                    case Enum_MUICommand.ValEdiCopy:
                    case Enum_MUICommand.ValEdiPaste:
                    case Enum_MUICommand.ValEdiClean:
                    case Enum_MUICommand.ValEdiAddRow:
                    case Enum_MUICommand.ValEdiRemoveRow:
                    case Enum_MUICommand.ValEdiInsertRow:
                    case Enum_MUICommand.ValEdiMoveUp:
                    case Enum_MUICommand.ValEdiMoveDown:
                    case Enum_MUICommand.ValEdiSort:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValElem).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ValInitEdiCanc:
                    case Enum_MUICommand.ValInitEdiApply:
                    case Enum_MUICommand.ValInit:
                    case Enum_MUICommand.ValInitEdiCopy:
                    case Enum_MUICommand.ValInitEdiPaste:
                    case Enum_MUICommand.ValInitEdiClean:
                    case Enum_MUICommand.ValInitEdiAddRow:
                    case Enum_MUICommand.ValInitEdiRemoveRow:
                    case Enum_MUICommand.ValInitEdiInsertRow:
                    case Enum_MUICommand.ValInitEdiSort:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValInit).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ValMoniCanc:
                    case Enum_MUICommand.ValMoniApply:
                    case Enum_MUICommand.ValMoni:
                    case Enum_MUICommand.ValMoniCopy:
                    case Enum_MUICommand.ValMoniPaste:
                    case Enum_MUICommand.ValMoniClean:
                    case Enum_MUICommand.ValMoniAddRow:
                    case Enum_MUICommand.ValMoniRemoveRow:
                    case Enum_MUICommand.ValMoniInsertRow:
                    case Enum_MUICommand.ValMoniMoveUp:
                    case Enum_MUICommand.ValMoniMoveDown:
                    case Enum_MUICommand.ValMoniSort:
                    case Enum_MUICommand.ValMoniStart:
                    case Enum_MUICommand.ValMoniStop:
                    case Enum_MUICommand.ValMoniSetValue:
                    case Enum_MUICommand.ValMoniSetOn:
                    case Enum_MUICommand.ValMoniSetOff:
                    case Enum_MUICommand.ValMoniFormatDec:
                    case Enum_MUICommand.ValMoniFormatHex:
                    case Enum_MUICommand.ValMoniFormatBin:
                    case Enum_MUICommand.ValMoniFormatFloat:
                    case Enum_MUICommand.ValMoniFormatBit:
                    case Enum_MUICommand.ValMoniImport:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.ValMoni).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.ModbusCanc:
                    case Enum_MUICommand.ModbusApply:
                    case Enum_MUICommand.ModbusCopy:
                    case Enum_MUICommand.ModbusPaste:
                    case Enum_MUICommand.Modbus:
                    case Enum_MUICommand.ModbusAddRow:
                    case Enum_MUICommand.ModbusRemoveRow:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Modbus).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.CompareCanc:
                    case Enum_MUICommand.CompareApply:
                    case Enum_MUICommand.ComparePaste_Ed:
                    case Enum_MUICommand.ComparePaste_PLC:
                    case Enum_MUICommand.CompareCopy_Ed:
                    case Enum_MUICommand.CompareCopy_PLC:
                    case Enum_MUICommand.CompareCopy_Diff:
                    case Enum_MUICommand.CompareModify:
                    case Enum_MUICommand.Compare:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Compare).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.LadArgAddRow:
                    case Enum_MUICommand.LadArgRemoveRow:
                    case Enum_MUICommand.LadArg:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.LadArg).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.CDescCanc:
                    case Enum_MUICommand.CDescApply:
                    case Enum_MUICommand.CDescPaste:
                    case Enum_MUICommand.CDescClean:
                    case Enum_MUICommand.Chart:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Chart).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.LadIsMainCanc:
                    case Enum_MUICommand.LadIsMainApply:
                    case Enum_MUICommand.LadNameCanc:
                    case Enum_MUICommand.LadNameApply:
                    case Enum_MUICommand.LadNameClean:
                    case Enum_MUICommand.LadNamePaste:
                    case Enum_MUICommand.LadNameClipApply:
                    case Enum_MUICommand.LadDescCanc:
                    case Enum_MUICommand.LadDescApply:
                    case Enum_MUICommand.LadDescPaste:
                    case Enum_MUICommand.LadDescClean:
                    case Enum_MUICommand.LadDescClipApply:
                    case Enum_MUICommand.LadSetHide:
                    case Enum_MUICommand.LadResetHide:
                    case Enum_MUICommand.LadSetExport:
                    case Enum_MUICommand.LadResetExport:
                    case Enum_MUICommand.LadRowRemove:
                    case Enum_MUICommand.LadColRemove:
                    case Enum_MUICommand.LadRowInsert:
                    case Enum_MUICommand.LadColInsert:
                    case Enum_MUICommand.LadRowAdd:
                    case Enum_MUICommand.LadColAdd:
                    case Enum_MUICommand.LadHisAssign:
                    case Enum_MUICommand.LadRowRemoveEnd:
                    case Enum_MUICommand.LadColRemoveEnd:
                    case Enum_MUICommand.LadRowInsertEnd:
                    case Enum_MUICommand.LadColInsertEnd:
                    case Enum_MUICommand.LadRowAddEnd:
                    case Enum_MUICommand.LadColAddEnd:
                    case Enum_MUICommand.LadHisAssignEnd:
                    case Enum_MUICommand.LadRowMove:
                    case Enum_MUICommand.LadColMove:
                    case Enum_MUICommand.Lad:
                    case Enum_MUICommand.LadASMCanc:
                    case Enum_MUICommand.LadASMApply:
                    case Enum_MUICommand.LadASMPaste:
                    case Enum_MUICommand.LadASMClean:
                    case Enum_MUICommand.LadASMGet:
                    case Enum_MUICommand.LadASM:
                    case Enum_MUICommand.LadROMCanc:
                    case Enum_MUICommand.LadROMApply:
                    case Enum_MUICommand.LadROMPaste:
                    case Enum_MUICommand.LadROMClean:
                    case Enum_MUICommand.LadROMGet:
                    case Enum_MUICommand.LadROM:
                    case Enum_MUICommand.LadANMColCanc:
                    case Enum_MUICommand.LadANMColPaste:
                    case Enum_MUICommand.LadANMColClean:
                    case Enum_MUICommand.LadANMColGet:
                    case Enum_MUICommand.LadANMCanc:
                    case Enum_MUICommand.LadANMPaste:
                    case Enum_MUICommand.LadANMClean:
                    case Enum_MUICommand.LadANMValGet:
                    case Enum_MUICommand.LadROMColCanc:
                    case Enum_MUICommand.LadROMColPaste:
                    case Enum_MUICommand.LadROMColClean:
                    case Enum_MUICommand.LadROMColGet:
                    case Enum_MUICommand.LadROMValCanc:
                    case Enum_MUICommand.LadROMValPaste:
                    case Enum_MUICommand.LadROMValClean:
                    case Enum_MUICommand.LadROMValGet:
                    case Enum_MUICommand.LadTabShrink:
                    case Enum_MUICommand.LadTabExtend:
                    case Enum_MUICommand.LadTabFixed:
                    case Enum_MUICommand.LadGetMouse:
                    case Enum_MUICommand.MCCanc:
                    case Enum_MUICommand.MCApply:
                    case Enum_MUICommand.MCPaste:
                    case Enum_MUICommand.MCClean:
                    case Enum_MUICommand.ANMGetMouse:
                    case Enum_MUICommand.LadTableRemove:
                    case Enum_MUICommand.LadTableRemoveEnd:
                    case Enum_MUICommand.LadTableInsert:
                    case Enum_MUICommand.LadTableInsertEnd:
                    case Enum_MUICommand.LadTableAdd:
                    case Enum_MUICommand.LadTableAddEnd:
                    case Enum_MUICommand.LadRowCopy:
                    case Enum_MUICommand.LadColCopy:
                    case Enum_MUICommand.LadRowPaste:
                    case Enum_MUICommand.LadColPaste:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Lad).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.FbdCanc:
                    case Enum_MUICommand.FbdApply:
                    case Enum_MUICommand.FbdPaste:
                    case Enum_MUICommand.FbdClean:
                    case Enum_MUICommand.FbdUp:
                    case Enum_MUICommand.FbdDown:
                    case Enum_MUICommand.FbdInsert:
                    case Enum_MUICommand.FbdAdd:
                    case Enum_MUICommand.FbdDelete:
                    case Enum_MUICommand.Fbd:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Fbd).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.SFCDescAllCanc:
                    case Enum_MUICommand.SFCDescAllApply:
                    case Enum_MUICommand.SFCDescAllPaste:
                    case Enum_MUICommand.SFCDescAllClean:
                    case Enum_MUICommand.SFCTransCanc:
                    case Enum_MUICommand.SFCTransApply:
                    case Enum_MUICommand.SFC:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.SFC).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.Simu:
                    case Enum_MUICommand.SimuStart:
                    case Enum_MUICommand.SimuPause:
                    case Enum_MUICommand.SimuReset:
                    case Enum_MUICommand.SimuStop:
                    case Enum_MUICommand.SimuGoStep:
                    case Enum_MUICommand.SimuGoInto:
                    case Enum_MUICommand.SimuGoOut:
                    case Enum_MUICommand.SimuGoEnd:
                    case Enum_MUICommand.SimuContinuosDebug:
                    case Enum_MUICommand.SimuContinuosDebug_RST:
                    case Enum_MUICommand.SimuContinuosDebug_X:
                    case Enum_MUICommand.SimuContinuosDebug_Y:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Simu).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.HelpAboutCodeContext:
                    case Enum_MUICommand.HelpAboutCodeNewMovie:
                    case Enum_MUICommand.HelpAboutCodeNewLadder:
                    case Enum_MUICommand.HelpAboutCodeNewFbd:
                    case Enum_MUICommand.HelpAboutCodeNewSfc:
                    case Enum_MUICommand.HelpAboutCodeNewInfo:
                    case Enum_MUICommand.HelpAboutCodeNewVariable:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.Help).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.GXW3MovieCreate:
                    case Enum_MUICommand.GXW3MovieRemove:
                    case Enum_MUICommand.GXW3MovieCopy:
                    case Enum_MUICommand.GXW3AddrReferenceCreate:
                    case Enum_MUICommand.GXW3AddrReferenceRemove:
                    case Enum_MUICommand.GXW3AddrReferenceCopy:
                    case Enum_MUICommand.GXW3AddrOnlyCreate:
                    case Enum_MUICommand.GXW3AddrOnlyRemove:
                    case Enum_MUICommand.GXW3AddrOnlyCopy:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.GXW3).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.NewGroupOnCAD:
                    case Enum_MUICommand.NewChartOnCAD:
                    case Enum_MUICommand.NewInfoOnCAD:
                    case Enum_MUICommand.ProjFindOnCAD:
                    case Enum_MUICommand.ValElemEdiApplyOnCAD:
                    case Enum_MUICommand.ValElemEdiCancOnCAD:
                    case Enum_MUICommand.ValElemEdiCopyOnCAD:
                    case Enum_MUICommand.ValElemEdiPasteOnCAD:
                    case Enum_MUICommand.CopyValElemOnCAD:
                    case Enum_MUICommand.UseValueAddressOnCAD:
                    case Enum_MUICommand.OpenPathOnCAD:
                    case Enum_MUICommand.ShowAttrOnCAD:
                    case Enum_MUICommand.OpenOnCAD:
                    case Enum_MUICommand.ProjSaveOnCAD:
                    case Enum_MUICommand.NewVariableOnCAD:
                    case Enum_MUICommand.ExploreOnCAD:
                    case Enum_MUICommand.CheckWhileCloseOnCAD:
                    case Enum_MUICommand.CAD:
                    case Enum_MUICommand.MovieVerticalOnCAD:
                    case Enum_MUICommand.MovieVertical_InvertOnCAD:
                    case Enum_MUICommand.MovieHorizontalOnCAD:
                    case Enum_MUICommand.MovieHorizontal_InvertOnCAD:
                    case Enum_MUICommand.NewFileOnCAD:
                    case Enum_MUICommand.GroupCreateOnCAD:
                    case Enum_MUICommand.GroupDeleteOnCAD:
                    case Enum_MUICommand.ProjRenameOnCAD:
                    case Enum_MUICommand.ProjDeleteOnCAD:
                    case Enum_MUICommand.ProjRefreshOnCAD:
                    case Enum_MUICommand.CloseInstanceOnCAD:
                    case Enum_MUICommand.CloseAnotherInstanceOnCAD:
                    case Enum_MUICommand.CloseAllInstanceOnCAD:
                    case Enum_MUICommand.CloseToRightOnCAD:
                    case Enum_MUICommand.CloseToLeftOnCAD:
                    case Enum_MUICommand.MoviePlayPauseOnCAD:
                    case Enum_MUICommand.MovieFasterOnCAD:
                    case Enum_MUICommand.MovieSlowerOnCAD:
                    case Enum_MUICommand.MovieMoveTopOnCAD:
                    case Enum_MUICommand.MovieMoveLeftOnCAD:
                    case Enum_MUICommand.MovieMoveUpOnCAD:
                    case Enum_MUICommand.MovieMoveDownOnCAD:
                    case Enum_MUICommand.MovieMoveRightOnCAD:
                    case Enum_MUICommand.MovieMoveBottomOnCAD:
                    case Enum_MUICommand.MovieShrinkOnCAD:
                    case Enum_MUICommand.MovieAmplifyOnCAD:
                    case Enum_MUICommand.MovieClearTraceOnCAD:
                    case Enum_MUICommand.MovieHideValueOnCAD:
                    case Enum_MUICommand.MoviePlayOnCAD:
                    case Enum_MUICommand.MoviePauseOnCAD:
                    case Enum_MUICommand.Movie_StopOnCAD:
                    case Enum_MUICommand.InsertLineOnCAD:
                    case Enum_MUICommand.RemoveLineOnCAD:
                    case Enum_MUICommand.SetEndOnCAD:
                    case Enum_MUICommand.CopyLineOnCAD:
                    case Enum_MUICommand.PasteLineOnCAD:
                    case Enum_MUICommand.WriteDataOnCAD:
                    case Enum_MUICommand.CloseInfoTabOnCAD:
                    case Enum_MUICommand.ValueCopyOnCAD:
                    case Enum_MUICommand.ValuePasteOnCAD:
                    case Enum_MUICommand.ValueFindOnCAD:
                    case Enum_MUICommand.ImportOnCAD:
                    case Enum_MUICommand.ExportOnCAD:
                    case Enum_MUICommand.OpenFormConfigsOnCAD:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.CAD).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.UDVCanc:
                    case Enum_MUICommand.UDVApply:
                    case Enum_MUICommand.UDVCanc_ValMani:
                    case Enum_MUICommand.UDVApply_ValMani:
                    case Enum_MUICommand.UDVCanc_UIC:
                    case Enum_MUICommand.UDVApply_UIC:
                    case Enum_MUICommand.UDVCanc_MC:
                    case Enum_MUICommand.UDVApply_MC:
                    case Enum_MUICommand.UDVAddRow:
                    case Enum_MUICommand.UDVRemoveRow:
                    case Enum_MUICommand.UDVRefAddRow:
                    case Enum_MUICommand.UDVRefRemoveRow:
                    case Enum_MUICommand.UDVImport:
                    case Enum_MUICommand.UDVImport_ValMani:
                    case Enum_MUICommand.UDVImport_UIC:
                    case Enum_MUICommand.UDVImport_MC:
                    case Enum_MUICommand.UDV:
                    case Enum_MUICommand.UDVCopy:
                    case Enum_MUICommand.UDVPaste:
                    case Enum_MUICommand.UDVClean:
                        this.ConfigKeyListCollection.FirstOrDefault(_KeyList => _KeyList.E == Enum_ConfigkeyType.UDV).Items.Add(Modify);
                        break;
                    case Enum_MUICommand.MC_Open:
                    case Enum_MUICommand.MC_Execute:
                    case Enum_MUICommand.MC_ShowAttr:
                    case Enum_MUICommand.MC_Explore:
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
            get { return (ConfigKeyItem)this.GetValue(ConfigKeyView.SelectedModifyProperty); }
            set { this.SetValue(ConfigKeyView.SelectedModifyProperty, value); }
        }
        
        public static readonly DependencyProperty SelectedModifyProperty =
            DependencyProperty.Register(
                "SelectedModify",
                typeof(ConfigKeyItem),
                typeof(ConfigKeyView),
                new PropertyMetadata(null,
                    OnPropertyChanged_SelectedModify));

        private static void OnPropertyChanged_SelectedModify(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigKeyView)
                ((ConfigKeyView)d).OnSelectedModifyChanged(e);
        }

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
            set { this.SetValue(ConfigKeyView.IsKeyInputProperty, value); }
        }
        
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
        public ModifierKeys ModifierKeys
        {
            get { return (ModifierKeys)this.GetValue(ConfigKeyView.ModifierKeysProperty); }
            set { this.SetValue(ConfigKeyView.ModifierKeysProperty, value); }
        }
        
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

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (this.IsKeyInput)
            {
                // Modifiers are read on every press, including a bare Ctrl or Shift, so the input
                // bar follows the keys as they go down.
                this.ModifierKeys = e.KeyboardDevice.Modifiers;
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
                        e.Handled = true;
                        break;
                    // With Alt held, WPF reports Key.System and puts the real key in SystemKey, so
                    // Alt+F arrives as Key.System with SystemKey F. Unwrapping it here is what
                    // lets Alt combinations be recorded.
                    case Key.System:
                        e.Handled = true;
                        switch (e.SystemKey)
                        {
                            case Key.LeftAlt:
                            case Key.RightAlt:
                            case Key.LeftShift:
                            case Key.RightShift:
                            case Key.LeftCtrl:
                            case Key.RightCtrl:
                                break;
                            default:
                                this.Key = e.SystemKey;
                                break;
                        }
                        break;
                    default:
                        // Every key is marked handled while recording, so it is not also processed
                        // as normal input by the lists or the window.
                        e.Handled = true;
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

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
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
                        this.ModifierKeys = e.KeyboardDevice.Modifiers;
                        break;
                    default:
                        // Recording ends on the first non-modifier release even when no key was
                        // captured. That happens when the released key went down before recording
                        // started.
                        this.IsKeyInput = false;
                        if (this.Key == Key.None)
                            return;
                        if (this.SelectedModify.IsNotNull())
                            try
                            {
                                // KeyGesture throws NotSupportedException for combinations it
                                // rejects, such as a plain letter with no modifier. The message is
                                // shown and the item keeps its earlier NewKey and IsRemoveKey.
                                var _KeyGesture = new KeyGesture(this.Key, this.ModifierKeys);
                                // A new gesture cancels an earlier Remove on the same item.
                                this.SelectedModify.IsRemoveKey = false;
                                this.SelectedModify.NewKey = _KeyGesture;
                                // Duplicate flags are recomputed over all items, because a new key
                                // can start or end a clash with any other command.
                                this.KeyCheck();
                            }
                            catch (Exception ex)
                            {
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
            if (SelectedModify.IsNotNull())
            {
                SelectedModify.IsRemoveKey = true;
                SelectedModify.NewKey = null;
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
            try
            {
                // Items are keyed by their Command, and ToDictionary throws if two items share
                // one, which aborts the reset before anything changes. An item removed from this
                // dictionary counts as resolved and is skipped by the later passes.
                var _DircItems = this.Modifies.ToDictionary(_item => _item.Command);
                var _Doc = XDocument.Load(string.Format("{0}/Xmls/Default/Key.xml", App.Path));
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
                    var _Key = (Key)_Item.GetI("Key");
                    var _ModifierKeys = (ModifierKeys)_Item.GetI("Modifiers");
                    var _IMCommand = App.MC.GetCommand(_Command);
                    // Matching below relies on GetCommand returning the same command object the
                    // item holds. Commands it does not know are skipped.
                    if (_IMCommand.IsNull()) continue;
                    var _ConfigIKeyConfig = default(ConfigKeyItem);
                    // The entry is removed once applied, so if the file lists a command twice only
                    // the first entry is used.
                    if (_DircItems.TryGetValue(_IMCommand, out _ConfigIKeyConfig))
                        try
                        {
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
                    var _Prototype = App.MC.GetPrototype(_NowKeyConfig.Command);
                    // Only a prototype that is a different object from the item's own command and
                    // is a RoutedCommand is consulted. The object casts compare references, not
                    // any overloaded equality.
                    if (_Prototype.IsNotNull() && (object)_Prototype != (object)_NowKeyConfig.Command &&
                        _Prototype is RoutedCommand)
                    {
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
                        if (_NowKeyConfig.NewKey.IsNotNull())
                            _DircItems.Remove(_NowKeyConfig.Command);
                    }
                }
                // Whatever is left had no usable default, so it ends the reset with no key rather
                // than keeping a custom one.
                foreach (var _NowKeyConfig in _DircItems.Values)
                {
                    _NowKeyConfig.NewKey = null;
                    _NowKeyConfig.IsRemoveKey = true;
                }
                this.KeyCheck();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void BN_Cancel_Click(object sender, RoutedEventArgs e)
        {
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
            if (e.ChangedButton == MouseButton.Left)
            {
                this.Key = Key.None;
                this.ModifierKeys = ModifierKeys.None;
                this.IsKeyInput = true;
            }
        }

        private void BN_Import_Click(object sender, RoutedEventArgs e)
        {
            App.MC.Execute(Enum_MUICommand.Import);
        }

        private void BN_Export_Click(object sender, RoutedEventArgs e)
        {
            App.MC.Execute(Enum_MUICommand.Export);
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
            var _Duplicates=
                this.Modifies.Where(Modify => (Modify.NewKey.IsNotNull() || Modify.Key.IsNotNull()) && 
                    this.Modifies.Count(item => item.KeyText.Equals(Modify.KeyText)) > 1).ToList();
            foreach (var _Duplicate in _Duplicates) _Duplicate.IsDuplicate = true;
            // Every item not in the duplicate list gets an explicit false, so a resolved clash
            // stops showing red.
            _Duplicates = this.Modifies.Except(_Duplicates).ToList();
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
            NewEvent.RoutedEvent = MouseWheelEvent;
            NewEvent.Source = sender;
            ((UIElement)sender).RaiseEvent(NewEvent);
        }
        
    }
}
