/*
 * Implements the main-window interface without any visible window, so code written against
 * IMainWindow and IQList<Canvas> can run with no UI. Nearly every member does nothing or answers
 * with a fixed value: null views, zero sizes, empty arrays, discarded setters, events that never
 * fire, and message boxes that always answer Yes. The one member with real work is
 * ApplyErrorItems, which reads the current project from App.MC and sends each error to that
 * project's LLM_StlChecker for printing. The class holds no fields, so no call order is needed and
 * every instance behaves the same.
 */
using LLMCompiler;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.CAD;
using Draverio.Common.Dialogs;
using Draverio.Common.Files;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Mains.MainTabs;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Mains.ValLists.ValPaths;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Common.UI.Focus;
using Draverio.LLM.Stls;
using Draverio.View.Mains.ErrorLists;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Common = Draverio.Common;

namespace LLMCompiler
{
    /// <summary>
    /// Holds no state, so every getter below returns the same value on each call no matter what
    /// setters were given before.
    /// </summary>
    public class VirtualMainWindow : IMainWindow, IQList<Canvas>, IDisposable
    {
        /// <summary>
        /// Nothing is set up here, and Dispose has nothing to release.
        /// </summary>
        public VirtualMainWindow()
        {

        }
        public void Dispose() { }
        /// <summary>
        /// Returns null for every id, which matches the Count of 0 reported further down.
        /// </summary>
        System.Windows.Controls.Canvas Common.Collection.IQList<System.Windows.Controls.Canvas>.this[int id] { get { return null; } }
        /// <summary>
        /// Outside a running WPF Application, Application.Current is null, so this property is null
        /// too and callers must check it before they use it.
        /// </summary>
        System.Windows.Threading.Dispatcher Common.IMainWindow.Dispatcher { get { return Application.Current?.Dispatcher; } }
        /// <summary>
        /// Zero width and height, with no maximized size or offset.
        /// </summary>
        double Common.IMainWindow.ActualWidth { get { return 0; } }
        double Common.IMainWindow.ActualHeight { get { return 0; } }
        bool Common.IMainWindow.IsFullScreenMaximize { get { return false; } }
        Size? Common.IMainWindow.MaximizeSize { get { return null; } }
        Vector? Common.IMainWindow.MaximizeTopLeftFixed { get { return null; } }
        /// <summary>
        /// Casts 0 to the enum, which gives its default value.
        /// </summary>
        Enum_MainViewState Common.IMainWindow.MainViewState { get { return 0; } }
        /// <summary>
        /// The message setters throw the value away, so reading one back always gives an empty
        /// string, even right after a set.
        /// </summary>
        string Common.IMainWindow.UnderlineMessage { get { return string.Empty; } set { } }
        string Common.IMainWindow.LocationMessage { get { return string.Empty; } set { } }
        string Common.IMainWindow.ObjectMessage { get { return string.Empty; } set { } }
        /// <summary>
        /// The monitor, simulation and single-used flags always read false; assigning true does not
        /// change that.
        /// </summary>
        bool Common.IMainWindow.IsMonitor { get { return false; } set { } }
        bool Common.IMainWindow.IsSimulating { get { return false; } set { } }
        bool Common.IMainWindow.IsSingleUsed { get { return false; } set { } }
        /// <summary>
        /// Scale is fixed at 1, and the setter is ignored.
        /// </summary>
        double Common.IMainWindow.Scale { get { return 1; } set { } }
        bool Common.IMainWindow.IsSlowerUpdateLadder { get { return false; } set { } }
        /// <summary>
        /// Each call builds a new empty array, so callers can enumerate the result without a null
        /// check.
        /// </summary>
        IList<double> Common.IMainWindow.NormalizeScales { get { return new double[] { }; } }
        IList<IMCommander> Common.IMainWindow.Commanders { get { return new IMCommander[] { }; } }
        /// <summary>
        /// Every view and editor getter returns null, so a caller that dereferences one without
        /// checking gets a NullReferenceException.
        /// </summary>
        IMainTab Common.IMainWindow.MainTab { get { return null; } }
        ILadView Common.IMainWindow.LadView { get { return null; } }
        IFuncBlockView Common.IMainWindow.FbkView { get { return null; } }
        IModbusView Common.IMainWindow.MbsView { get { return null; } }
        IValElemWindow Common.IMainWindow.ValElem { get { return null; } }
        IValMoniWindow Common.IMainWindow.ValMoni { get { return null; } }
        int Common.IMainWindow.DialogCount { get { return 0; } }
        int Common.IMainWindow.UnderDelay { get { return 0; } set { } }
        ICAD Common.IMainWindow.CAD { get { return null; } }
        ICommand Common.IMainWindow.CfcCommand { get { return null; } set { } }
        int Common.Collection.IQList<Canvas>.Count { get { return 0; } }
        ISfcView Common.IMainWindow.SfcView { get { return null; } }
        /// <summary>
        /// No status bar, so no progress bar.
        /// </summary>
        MProgressBar Common.IMainWindow.Pp { get { return null; } }

        /// <summary>
        /// The add and remove accessors discard handlers, so subscribers are never stored and never
        /// raised.
        /// </summary>
        event RoutedEventHandler Common.IMainWindow.DialogYes { add { } remove { } }
        event RoutedEventHandler Common.IMainWindow.DialogNo { add { } remove { } }
        event RoutedEventHandler Common.IMainWindow.MsgBoxYes { add { } remove { } }
        event RoutedEventHandler Common.IMainWindow.MsgBoxNo { add { } remove { } }
        event RoutedEventHandler Common.IMainWindow.MsgBoxCancel { add { } remove { } }
        event RoutedEventHandler Common.IMainWindow.UnderYes { add { } remove { } }
        event RoutedEventHandler Common.IMainWindow.UnderNo { add { } remove { } }

        /// <summary>
        /// The layering calls (Add, Clear, Move, Raise, Remove) have no surface to act on and
        /// return at once.
        /// </summary>
        void Common.IMainWindow.Add(int lv, FrameworkElement ui) { }
        void Common.IMainWindow.AddProjTreeFolder(string foldername, string path, bool usepassword, MD5String password) { }
        void Common.IMainWindow.AddWinDeviceChangedListener(EventHandler handler) { }
        /// <summary>
        /// Routes error items to the current project's STL checker. Each item is checked in a fixed
        /// order: ladder unit error, then STL unit error, then FBD unit error, then network logic
        /// error, and only the first one found is printed. An item whose LadUnit.Error and
        /// StlUnit.Error are both set prints only the ladder error. Entries that are not
        /// IErrorItem, including null entries, are skipped. A null collection throws when the loop
        /// starts.
        /// </summary>
        void Common.IMainWindow.ApplyErrorItems(IEnumerable items)
        {
            // The hard cast throws InvalidCastException if App.MC is some other core type. With no
            // open project there is nothing to print to.
            var p = ((VirtualMainCore)App.MC).CurrentProject;
            if (p == null) return;
            // The 'as' cast gives null when the checker is missing or of another type, and the
            // method then returns without printing anything.
            var c = p.LLM_StlChecker as LLM_StlChecker;
            if (c == null) return;
            foreach (var _item in items)
            {
                if (_item is IErrorItem)
                {
                    var item = (IErrorItem)_item;
                    // The ladder, STL and FBD branches pass the unit with its error, while the
                    // network branch passes only the logic error.
                    if (item.LadUnit?.Error != null) c.Print(item.LadUnit.Error, item.LadUnit);
                    else if (item.StlUnit?.Error != null) c.Print(item.StlUnit.Error, item.StlUnit);
                    else if (item.FbdUnit?.Error != null) c.Print(item.FbdUnit.Error, item.FbdUnit);
                    else if (item.Net?.LogicError != null) c.Print(item.Net.LogicError);
                }
            }
        }
        void Common.IMainWindow.ApplyPrinterSetting(FlowDocument doc) { }
        /// <summary>
        /// Always reports -1 and sets the out folder to null.
        /// </summary>
        int Common.IMainWindow.CheckFolderChange(out IProjTreeFolder errorfolder) { errorfolder = null; return -1; }
        /// <summary>
        /// None of the three CheckPassword overloads calls next, so the action passed in as the
        /// continuation is never run.
        /// </summary>
        void Common.IMainWindow.CheckPassword(object obj, Action next) { }
        void Common.IMainWindow.CheckPassword(IEnumerable<object> objs, Action next) { }
        void Common.IMainWindow.CheckPassword(IEnumerable<IProjTreeItem> items, Action next) { }
        void Common.IMainWindow.Clear(int lv) { }
        void Common.IMainWindow.Close() { }
        void Common.IMainWindow.CloseDock() { }
        /// <summary>
        /// Creates a real timer tied to the calling thread's dispatcher. DisposeDispatcherTimer
        /// does nothing, so callers must stop their own timers.
        /// </summary>
        DispatcherTimer Common.IMainWindow.CreateDispatcherTimer() { return new DispatcherTimer(); }
        DispatcherTimer Common.IMainWindow.CreateDispatcherTimer(DispatcherPriority priority) { return new DispatcherTimer(priority); }
        void Common.IMainWindow.DataGridExpand_Close() { }
        bool Common.IMainWindow.DataGridExpand_IsOpened() { return false; }
        void Common.IMainWindow.DataGridExpand_Open(FrameworkElement fe) { }
        void Common.IMainWindow.DialogClose() { }
        void Common.IMainWindow.DialogCloseAll() { }
        void Common.IMainWindow.CloseDownLoadDialog() { }
        /// <summary>
        /// Both dialog entry methods return null instead of a dialog context.
        /// </summary>
        IDialogContext Common.IMainWindow.DialogEnter(FrameworkElement ui) { return null; }
        IDialogContext Common.IMainWindow.DialogEnterAsync(FrameworkElement ui) { return null; }
        /// <summary>
        /// Reports every element as not entered, which matches the missing dialog stack and the
        /// DialogCount of 0.
        /// </summary>
        public bool IsDialogEnterred(FrameworkElement ui) { return false; }
        void OnDialogYes(object sender, RoutedEventArgs e) { }
        void OnDialogNo(object sender, RoutedEventArgs e) { }
        /// <summary>
        /// Runs the action at once on the calling thread, without marshalling to any dispatcher. A
        /// null action is ignored, and any exception the action throws goes straight back to the
        /// caller.
        /// </summary>
        void Common.IMainWindow.DispatcherInvoke(Action action)
        {
            if (action == null) return;
            action();
        }
        void Common.IMainWindow.DisposeDispatcherTimer(DispatcherTimer timer) { }
        void Common.IMainWindow.DockShow(int dockid) { }
        void Common.IMainWindow.DockClose_UserControl(Type type) { }
        void Common.IMainWindow.EnterSingleUsedMode() { }
        void Common.IMainWindow.FindNext() { }
        void Common.IMainWindow.FindPrevious() { }
        void Common.IMainWindow.Focus(Enum_GlobalFocusTarget target) { }
        IEnumerable<IValElemTabItem> Common.IMainWindow.GetAllValElemTabItems() { return new IValElemTabItem[] { }; }
        IEnumerable<UIElement> Common.IMainWindow.GetEnums(int lv) { return new UIElement[] { }; }
        /// <summary>
        /// Returns a new creator on each call, so no state is shared between the lists built
        /// through it.
        /// </summary>
        IErrorItemCreator Common.IMainWindow.GetErrorItemCreator() { return new ErrorItemCreator(); }
        /// <summary>
        /// Always returns an empty array, so items given to ApplyErrorItems are printed but never
        /// kept for reading back.
        /// </summary>
        IList Common.IMainWindow.GetErrorItems() { return new IErrorItem[] { }; }
        IInputElement Common.IMainWindow.GetFocusTarget(Enum_GlobalFocusTarget target) { return null; }
        IHelpPage Common.IMainWindow.GetHelpHomePage() { return null; }
        /// <summary>
        /// Returns -1 for any element, and GetPos below returns the origin point.
        /// </summary>
        int Common.IMainWindow.GetLv(FrameworkElement ui) { return -1; }
        Point Common.IMainWindow.GetPos(int lv, FrameworkElement ui) { return new Point(); }
        IList<string> Common.IMainWindow.GetPouFolders(IPousTreeItem treeitem) { return new string[] { }; }
        IPousTreeItem Common.IMainWindow.GetPousTreeItem() { return null; }
        object Common.IMainWindow.GetProjTreeData(string path) { return null; }
        object Common.IMainWindow.GetProjTreeData(DragEventArgs e) { return null; }
        IEnumerable<IProjTreeFolder> Common.IMainWindow.GetProjTreeFolders() { return new IProjTreeFolder[] { }; }

        /// <summary>
        /// Selection queries return null or empty sets, because nothing can ever be selected.
        /// </summary>
        IProjTreeItem Common.IMainWindow.GetProjTreeSelectedItem() { return null; }
        IEnumerable<ILadArgVal> Common.IMainWindow.GetSelectedLadArgItems() { return new ILadArgVal[] { }; }

        IEnumerable<IValElemItem> Common.IMainWindow.GetSelectedValElemItems() { return new IValElemItem[] { }; }
        IEnumerable<IValInitItem> Common.IMainWindow.GetSelectedValInitItems() { return new IValInitItem[] { }; }
        IEnumerable<IValMoniItem> Common.IMainWindow.GetSelectedValMoniItems() { return new IValMoniItem[] { }; }
        IEnumerable<IValPathItem> Common.IMainWindow.GetSelectedValPathItems() { return new IValPathItem[] { }; }
        /// <summary>
        /// The tab lookups return null, and the matching setters keep nothing.
        /// </summary>
        IValElemTabItem Common.IMainWindow.GetTabItem(IValElemList list) { return null; }
        IValInitTabItem Common.IMainWindow.GetTabItem(IValInitList list) { return null; }
        IValMoniTabItem Common.IMainWindow.GetTabItem(IValMoniList list) { return null; }
        IValElemTabItem Common.IMainWindow.GetValElemTabItem() { return null; }
        IValInitTabItem Common.IMainWindow.GetValInitTabItem() { return null; }
        IValMoniTabItem Common.IMainWindow.GetValMoniTabItem() { return null; }
        IValPathTabItem Common.IMainWindow.GetValPathTabItem() { return null; }
        void Common.IMainWindow.SetValElemTabItem(IValElemTabItem item) { }
        /// <summary>
        /// These two setters are public, not explicit interface members, so they can also be called
        /// directly on the class; they still discard the item.
        /// </summary>
        public void SetValInitTabItem(IValInitTabItem item) { }
        public void SetValMoniTabItem(IValMoniTabItem item) { }
        MQuickTendencyBoxCore Common.IMainWindow.GetVPSBoxCore() { return null; }

        /// <summary>
        /// Returns a new creator on each call; the items it makes report IsWarning as true.
        /// </summary>
        IWarningItemCreator Common.IMainWindow.GetWarningItemCreator() { return new WarningItemCreator(); }
        void Common.IMainWindow.Help_Back() { }
        bool Common.IMainWindow.Help_CanBack() { return false; }
        bool Common.IMainWindow.Help_CanNext() { return false; }
        void Common.IMainWindow.Help_Enter(string url) { }
        void Common.IMainWindow.Help_FindStart(string url, string findtext) { }
        void Common.IMainWindow.Help_Home() { }
        void Common.IMainWindow.Help_Next() { }
        void Common.IMainWindow.ImeEnglish() { }
        /// <summary>
        /// Both display filters read false, so no element is hidden on their account.
        /// </summary>
        bool Common.IMainWindow.IsOnlyShowElementCommented() { return false; }
        bool Common.IMainWindow.IsOnlyShowElementUsed() { return false; }
        void Common.IMainWindow.IvFbk(IFuncBlock fbk, Enum_IFuncBlockEvent e) { }
        void Common.IMainWindow.IvLad(ILad lad, Enum_ILadEvent e) { }
        void Common.IMainWindow.LadValPopup_Close() { }
        bool Common.IMainWindow.LadValPopup_IsOpened() { return false; }
        void Common.IMainWindow.LadValPopup_Open(FrameworkElement fe) { }
        void Common.IMainWindow.LadValPopup_Select(object obj) { }
        void Common.IMainWindow.LadValPopup_Update() { }

        void Common.IMainWindow.Move(int lv0, int lv1, FrameworkElement ui) { }
        MQuickTendencyBoxCore Common.IMainWindow.NewVPSBoxCore() { return null; }
        /// <summary>
        /// Output text is discarded; errors reach the checker only through ApplyErrorItems.
        /// </summary>
        void Common.IMainWindow.Output(string format, params object[] args) { }
        /// <summary>
        /// The begin/end notices for opening, saving and wizards are accepted and ignored, so they
        /// need no pairing here.
        /// </summary>
        void Common.IMainWindow.ProjectOpeningBegin() { }
        void Common.IMainWindow.ProjectOpeningEnd() { }
        void Common.IMainWindow.ProjectSaveingBegin() { }
        void Common.IMainWindow.ProjectSaveingEnd() { }
        void Common.IMainWindow.ProjTreeLoadFile() { }
        void Common.IMainWindow.ProjTreeSaveFile(ProjectHeader header) { }
        void Common.IMainWindow.Raise(int lv, FrameworkElement ui) { }
        void Common.IMainWindow.Remove(int lv, FrameworkElement ui) { }
        void Common.IMainWindow.RemoveValPathItems(IEnumerable<IValPathItem> items) { }
        void Common.IMainWindow.RemoveWinDeviceChangedListener(EventHandler handler) { }
        void Common.IMainWindow.IvLangChanged() { }
        void Common.IMainWindow.ReplaceAll() { }
        void Common.IMainWindow.ReplaceSelection() { }
        void Common.IMainWindow.ResetProjTree(bool reserved_folders) { }
        void Common.IMainWindow.SetProjTreeFolder(IProjTreeFolder oldfolder, IProjTreeFolder newfolder) { }
        void Common.IMainWindow.ShowCADEditor() { }
        /// <summary>
        /// Every ShowError, ShowMsgBox and ShowMsgBoxAndWait overload returns Yes whatever buttons
        /// or icon are asked for, so prompts resolve as if the user had agreed.
        /// </summary>
        Enum_MessageBoxResult Common.IMainWindow.ShowError(string message) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBox(string message) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBox(string message, Enum_MessageBoxButton button) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBox(string message, Enum_MessageBoxIcon icon) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBox(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBox(string message, string caption, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBoxAndWait(string message) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBoxAndWait(string message, Enum_MessageBoxButton button) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBoxAndWait(string message, Enum_MessageBoxIcon icon) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBoxAndWait(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowMsgBoxAndWait(string message, string caption, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon) { return Enum_MessageBoxResult.Yes; }
        void Common.IMainWindow.ShowPrinterDialog(FlowDocument doc, Func<DocumentPaginator, DocumentPaginator> paginator_boxed) { }
        /// <summary>
        /// The ShowUnder overloads and ShowYesNoCancel likewise return Yes, so code that branches
        /// on No or Cancel never takes those paths.
        /// </summary>
        Enum_MessageBoxResult Common.IMainWindow.ShowUnder(string message) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowUnder(string message, Enum_MessageBoxButton button) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowUnder(string message, Enum_MessageBoxIcon icon) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowUnder(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowYesNo(string message) { return Enum_MessageBoxResult.Yes; }
        Enum_MessageBoxResult Common.IMainWindow.ShowYesNoCancel(string message) { return Enum_MessageBoxResult.Yes; }
        /// <summary>
        /// The Update methods for the tree, dock, find and replace have no view to refresh.
        /// </summary>
        void Common.IMainWindow.UpdateCodeSysTree() { }
        void Common.IMainWindow.UpdateCompare() { }
        void Common.IMainWindow.UpdateDock() { }
        void Common.IMainWindow.UpdateFind(IFindTask task) { }
        void Common.IMainWindow.UpdateFind(FuncBlockChangedEventArgs e) { }
        void Common.IMainWindow.UpdateFind() { }
        void Common.IMainWindow.UpdateReplace(IReplaceTask task) { }
        void Common.IMainWindow.UpdatePathAfterFolderChanged() { }
        void Common.IMainWindow.UpdateProjTreeInsts() { }
        void Common.IMainWindow.UpdateSingleUsedMode() { }
        void Common.IMainWindow.WizardBegin() { }
        void Common.IMainWindow.WizardEnd() { }
        /// <summary>
        /// No window to bring forward; reports that none was activated.
        /// </summary>
        bool Common.IMainWindow.Activate() { return false; }
        /// <summary>
        /// Progress objects passed in are neither read nor advanced.
        /// </summary>
        void Common.IMainWindow.SyncLock(IProjectProgress progress) { }
        void Common.IMainWindow.RefreshTreeView() { }
        void Common.IMainWindow.RefreshFindResults(IProjectProgress progress) { }
        void Common.IMainWindow.RefreshReplaceResults(IProjectProgress progress) { }
        void Common.IMainWindow.RefreshLogicMachineEdit(ILad lad) { }
        void Common.IMainWindow.RemoveLogicMachineEdit(ILad lad) { }
        void Common.IMainWindow.RefreshDAInfoEdit() { }
        void Common.IMainWindow.RefreshApplylabels() { }
        void Common.IMainWindow.RefreshCreateUndefinedLabels() { }
        void Common.IMainWindow.RefreshCodeSysLib() { }
        void Common.IMainWindow.RefreshCodeSys() { }
        /// <summary>
        /// Like the other public setters, these are callable on the class directly and do nothing.
        /// </summary>
        public void DelayReset(IValElemList list) { }
        public void UpdateBatchReplace(IBatchReplaceTask task) { }
    }
}
