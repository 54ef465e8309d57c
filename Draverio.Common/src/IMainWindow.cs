/*
 * Declares what a main window offers the rest of the program: dispatcher access, status-bar text
 * and flags, zoom scale, the editor views, variable-list tab items, elements placed on numbered
 * levels, dialogs and message boxes, find and replace, docking, the project tree, help navigation,
 * printing and dispatcher timers. It extends IQList of Canvas, so an implementer must also provide
 * that list over canvases. Many members take an IProjectProgress or a task object (IFindTask,
 * IReplaceTask, IBatchReplaceTask). Callers hand in that work object, and the window refreshes the
 * matching view. Most views and tab items are exposed as interfaces, so callers drive the window
 * through these contracts and not through concrete controls.
 */
using Draverio;
using Draverio.Common.Collection;
using Draverio.Common.CAD;
using Draverio.Common.Compile;
using Draverio.Common.Dialogs;
using Draverio.Common.Files;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Mains.MainTabs;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Mains.ValLists;
using Draverio.Common.Mains.ValLists.ValElems;
using Draverio.Common.Mains.ValLists.ValInits;
using Draverio.Common.Mains.ValLists.ValMonis;
using Draverio.Common.Mains.ValLists.ValPaths;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys.Libraries.Editable;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.Programs.Errors;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.Itrps;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Strings;
using Draverio.Common.Programs.Values;
using Draverio.Common.Simulate.Breakpoints;
using Draverio.Common.Translators;
using Draverio.Common.UI;
using Draverio.Common.UI.Focus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Threading;

namespace Draverio.Common
{
    public interface IMainWindow : IQList<Canvas>
    {
        /// <summary>
        /// Same name and type as the Dispatcher property of every WPF DispatcherObject, so a Window
        /// subclass satisfies it by inheritance. WPF elements may only be touched on the thread
        /// that owns this dispatcher.
        /// </summary>
        Dispatcher Dispatcher { get; }

        /// <summary>
        /// Takes the work as an Action to run through the window's dispatcher, for callers that are
        /// not on the UI thread.
        /// </summary>
        void DispatcherInvoke(Action action);
        /// <summary>
        /// Matches WPF Window.Activate, which returns whether the window was brought to the
        /// foreground, so an inherited Window method satisfies it.
        /// </summary>
        bool Activate();

        /// <summary>
        /// The status bar's progress bar, with its caption.
        /// </summary>
        MProgressBar Pp { get; }
        /// <summary>
        /// SyncLock and the find and replace refreshes take the IProjectProgress of the operation
        /// in hand. The other refresh methods take no argument or only the ladder concerned.
        /// </summary>
        void SyncLock(IProjectProgress progress);
        void RefreshTreeView();
        void RefreshFindResults(IProjectProgress progress);
        void RefreshReplaceResults(IProjectProgress progress);
        /// <summary>
        /// Refresh and remove both take the ILad that the edit belongs to.
        /// </summary>
        void RefreshLogicMachineEdit(ILad lad);
        void RemoveLogicMachineEdit(ILad lad);
        void RefreshDAInfoEdit();
        void RefreshApplylabels();
        void RefreshCreateUndefinedLabels();
        void RefreshCodeSysLib();
        void RefreshCodeSys();
        void SetValElemTabItem(IValElemTabItem item);

        /// <summary>
        /// ActualWidth and ActualHeight have the names and types of FrameworkElement's rendered
        /// size, so a WPF window supplies both without extra code.
        /// </summary>
        double ActualWidth { get; }

        double ActualHeight { get; }

        //####### FullScreen #######
        bool IsFullScreenMaximize { get; }

        /// <summary>
        /// Nullable, so a null value means there is no size to give and callers test HasValue
        /// before reading Value. MaximizeTopLeftFixed follows the same rule.
        /// </summary>
        Size? MaximizeSize { get; }

        Vector? MaximizeTopLeftFixed { get; }

        Enum_MainViewState MainViewState { get; }


        //####### Status Bar #######
        string UnderlineMessage { get; set; }

        /// <summary>
        /// LocationMessage and ObjectMessage are settable strings like UnderlineMessage, so any
        /// holder of the interface can write the status bar.
        /// </summary>
        string LocationMessage { get; set; }

        string ObjectMessage { get; set; }

        /// <summary>
        /// IsMonitor, IsSimulating and IsSingleUsed are read-write flags, open to any caller.
        /// </summary>
        bool IsMonitor { get; set; }

        bool IsSimulating { get; set; }

        bool IsSingleUsed { get; set; }


        //####### Scale #######
        double Scale { get; set; }

        bool IsSlowerUpdateLadder { get; set; }

        /// <summary>
        /// Read-only list of scale values, kept apart from the freely settable Scale above.
        /// </summary>
        IList<double> NormalizeScales { get; }

        IList<IMCommander> Commanders { get; }

        //####### Close_Lad #######
        void Close();

        //####### SingleUsedMode #######
        void EnterSingleUsedMode();

        void UpdateSingleUsedMode();

        IMainTab MainTab { get; }

        //####### LadView #######
        ILadView LadView { get; }

        //####### SfcView #######
        ISfcView SfcView { get; }

        //####### FbkView #######
        IFuncBlockView FbkView { get; }

        //####### MbsView #######
        IModbusView MbsView { get; }

        //####### ValElem #######
        IValElemWindow ValElem { get; }

        /// <summary>
        /// Returns every element tab item as a sequence, while GetValElemTabItem below returns a
        /// single one.
        /// </summary>
        IEnumerable<IValElemTabItem> GetAllValElemTabItems();

        IValElemTabItem GetValElemTabItem();

        //####### ValInit #######
        IValInitTabItem GetValInitTabItem();

        //####### ValMoni #######
        IValMoniWindow ValMoni { get; }

        IValMoniTabItem GetValMoniTabItem();

        //####### ValPath #######
        IValPathTabItem GetValPathTabItem();

        //####### ValSelected #######
        IEnumerable<IValElemItem> GetSelectedValElemItems();

        IEnumerable<IValInitItem> GetSelectedValInitItems();

        IEnumerable<IValMoniItem> GetSelectedValMoniItems();

        IEnumerable<IValPathItem> GetSelectedValPathItems();

        IEnumerable<ILadArgVal> GetSelectedLadArgItems();

        /// <summary>
        /// GetTabItem has three overloads, picked at compile time by the list type. An IValElemList
        /// gives an IValElemTabItem, an IValInitList an IValInitTabItem and an IValMoniList an
        /// IValMoniTabItem.
        /// </summary>
        IValElemTabItem GetTabItem(IValElemList list);

        IValInitTabItem GetTabItem(IValInitList list);

        IValMoniTabItem GetTabItem(IValMoniList list);

        /// <summary>
        /// Both filters report a yes/no state and take no argument, so callers read the current
        /// setting from the window.
        /// </summary>
        bool IsOnlyShowElementUsed();

        bool IsOnlyShowElementCommented();

        void RemoveValPathItems(IEnumerable<IValPathItem> items);

        //####### VPS Quick #######
        MQuickTendencyBoxCore GetVPSBoxCore();

        /// <summary>
        /// GetVPSBoxCore and NewVPSBoxCore return the same type. The names separate fetching a box
        /// core from making a new one.
        /// </summary>
        MQuickTendencyBoxCore NewVPSBoxCore();

        //####### DelayTimers #######
        void DelayReset(IValElemList list);

        //####### LV #######
        void Add(int lv, FrameworkElement ui);

        /// <summary>
        /// Remove, Move, Raise, Clear, GetEnums, GetLv and GetPos, like Add, address elements by an
        /// integer level lv. Move takes the source level lv0 and the destination level lv1 for one
        /// element.
        /// </summary>
        void Remove(int lv, FrameworkElement ui);

        void Move(int lv0, int lv1, FrameworkElement ui);

        void Raise(int lv, FrameworkElement ui);

        void Clear(int lv);

        /// <summary>
        /// Returns UIElement while Add takes FrameworkElement, a subclass, so items come back under
        /// the wider type and need a cast to reach FrameworkElement members.
        /// </summary>
        IEnumerable<UIElement> GetEnums(int lv);

        /// <summary>
        /// Gives an element's level, so a caller can pass it on to GetPos without knowing the level
        /// beforehand.
        /// </summary>
        int GetLv(FrameworkElement ui);

        Point GetPos(int lv, FrameworkElement ui);

        //####### Dialog #######
        int DialogCount { get; }
        
        /// <summary>
        /// DialogEnter and DialogEnterAsync both return an IDialogContext for the given element.
        /// DialogClose and DialogCloseAll, together with DialogCount, let a caller close one dialog
        /// or all of them.
        /// </summary>
        IDialogContext DialogEnter(FrameworkElement ui);
        
        IDialogContext DialogEnterAsync(FrameworkElement ui);
        
        void DialogClose();
        
        void DialogCloseAll();
        
        /// <summary>
        /// DialogYes and DialogNo use RoutedEventHandler, so handlers receive the sender and a
        /// RoutedEventArgs.
        /// </summary>
        event RoutedEventHandler DialogYes;
        
        event RoutedEventHandler DialogNo;

        void CloseDownLoadDialog();

        //####### MsgBox #######
        Enum_MessageBoxResult ShowMsgBox(string message);

        /// <summary>
        /// ShowMsgBox has five overloads, and only the fullest one takes a caption. The button and
        /// icon enums are distinct types, so ShowMsgBox(text, x) binds by the type of x.
        /// </summary>
        Enum_MessageBoxResult ShowMsgBox(string message, Enum_MessageBoxButton button);

        Enum_MessageBoxResult ShowMsgBox(string message, Enum_MessageBoxIcon icon);

        Enum_MessageBoxResult ShowMsgBox(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon);

        Enum_MessageBoxResult ShowMsgBox(string message, string caption, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon);

        /// <summary>
        /// The ShowMsgBoxAndWait overloads mirror the five ShowMsgBox overloads one for one and
        /// return the same result enum.
        /// </summary>
        Enum_MessageBoxResult ShowMsgBoxAndWait(string message);

        Enum_MessageBoxResult ShowMsgBoxAndWait(string message, Enum_MessageBoxButton button);

        Enum_MessageBoxResult ShowMsgBoxAndWait(string message, Enum_MessageBoxIcon icon);

        Enum_MessageBoxResult ShowMsgBoxAndWait(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon);

        Enum_MessageBoxResult ShowMsgBoxAndWait(string message, string caption, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon);

        /// <summary>
        /// ShowYesNo, ShowYesNoCancel and ShowError take only the message and return the result
        /// enum.
        /// </summary>
        Enum_MessageBoxResult ShowYesNo(string message);

        Enum_MessageBoxResult ShowYesNoCancel(string message);

        Enum_MessageBoxResult ShowError(string message);

        /// <summary>
        /// One event for each answer: yes, no and cancel. The under dialog below has yes and no
        /// events only.
        /// </summary>
        event RoutedEventHandler MsgBoxYes;

        event RoutedEventHandler MsgBoxNo;

        event RoutedEventHandler MsgBoxCancel;


        //####### UnderDialog #######
        Enum_MessageBoxResult ShowUnder(string message);

        /// <summary>
        /// ShowUnder has four overloads with the same button and icon pattern as ShowMsgBox, but
        /// none takes a caption.
        /// </summary>
        Enum_MessageBoxResult ShowUnder(string message, Enum_MessageBoxButton button);

        Enum_MessageBoxResult ShowUnder(string message, Enum_MessageBoxIcon icon);

        Enum_MessageBoxResult ShowUnder(string message, Enum_MessageBoxButton button, Enum_MessageBoxIcon icon);

        event RoutedEventHandler UnderYes;

        event RoutedEventHandler UnderNo;

        /// <summary>
        /// A read-write integer whose unit is not given by its type.
        /// </summary>
        int UnderDelay { get; set; }

        //####### LadValPopup #######
        void LadValPopup_Open(FrameworkElement fe);

        void LadValPopup_Close();

        bool LadValPopup_IsOpened();

        void LadValPopup_Update();

        void LadValPopup_Select(object obj);

        //####### DataGridExpand #######
        void DataGridExpand_Open(FrameworkElement fe);

        void DataGridExpand_Close();

        bool DataGridExpand_IsOpened();

        //####### GlobalFocus #######
        void Focus(Enum_GlobalFocusTarget target);

        /// <summary>
        /// Returns an IInputElement, the type WPF Keyboard.Focus accepts, so a caller can focus the
        /// target itself and does not need Focus.
        /// </summary>
        IInputElement GetFocusTarget(Enum_GlobalFocusTarget target);

        //####### Find #######
        void UpdateFind(IFindTask task);

        /// <summary>
        /// UpdateFind has three forms: one takes a find task, one takes the event args of a
        /// function-block change, and one takes no argument.
        /// </summary>
        void UpdateFind(FuncBlockChangedEventArgs e);

        void UpdateFind();

        //####### Replace #######
        void UpdateReplace(IReplaceTask task);

        void FindPrevious();

        void FindNext();

        void ReplaceSelection();

        void ReplaceAll();

        //####### BatchReplace #######
        void UpdateBatchReplace(IBatchReplaceTask task);

        //####### Compare #######
        void UpdateCompare();

        //####### Output #######
        void Output(string format, params object[] args);

        //####### Dock #######
        void DockShow(int dockid);

        void UpdateDock();

        void CloseDock();

        void DockClose_UserControl(Type type);

        void ImeEnglish();

        //####### ProjTree #######
        IProjTreeItem GetProjTreeSelectedItem();

        /// <summary>
        /// Project-tree data can be looked up by a path string or taken straight from a drag
        /// event's args during drag and drop.
        /// </summary>
        object GetProjTreeData(string path);

        object GetProjTreeData(DragEventArgs e);

        void ResetProjTree(bool reserved_folders);

        void UpdateProjTreeInsts();

        void ProjTreeSaveFile(ProjectHeader header);

        void ProjTreeLoadFile();

        IEnumerable<IProjTreeFolder> GetProjTreeFolders();

        void AddProjTreeFolder(string foldername, string path, bool usepassword, MD5String password);

        void SetProjTreeFolder(IProjTreeFolder oldfolder, IProjTreeFolder newfolder);

        /// <summary>
        /// Returns an int and hands back the folder involved through errorfolder. As an out
        /// parameter, errorfolder must be assigned by the implementer on every return.
        /// </summary>
        int CheckFolderChange(out IProjTreeFolder errorfolder);

        void UpdatePathAfterFolderChanged();

        /// <summary>
        /// Each CheckPassword overload takes the following step as an Action next and returns
        /// nothing, so callers put the protected work inside next. A List&lt;IProjTreeItem&gt;
        /// binds to the tree-item overload as the more specific conversion, while a
        /// List&lt;string&gt; goes to the object-sequence overload.
        /// </summary>
        void CheckPassword(object obj, Action next);

        void CheckPassword(IEnumerable<object> objs, Action next);

        void CheckPassword(IEnumerable<IProjTreeItem> items, Action next);

        //####### Wizard #######
        void ProjectOpeningBegin();

        /// <summary>
        /// Opening, saving and the wizard each have a Begin and an End member.
        /// </summary>
        void ProjectOpeningEnd();

        void ProjectSaveingBegin();

        void ProjectSaveingEnd();

        void WizardBegin();

        void WizardEnd();

        //####### CAD #######
        ICAD CAD { get; }

        void ShowCADEditor();

        //######## ErrorItemCreator #######
        IErrorItemCreator GetErrorItemCreator();

        IWarningItemCreator GetWarningItemCreator();

        /// <summary>
        /// Error items come out as a non-generic IList and go back in as a non-generic IEnumerable,
        /// so their element types are checked only at run time.
        /// </summary>
        IList GetErrorItems();

        void ApplyErrorItems(IEnumerable items);

        //####### HelpTree #######
        IHelpPage GetHelpHomePage();

        void Help_Enter(string url);

        void Help_Back();

        void Help_Next();

        /// <summary>
        /// Help_CanBack and Help_CanNext let a caller check before calling Help_Back or Help_Next.
        /// </summary>
        bool Help_CanBack();

        bool Help_CanNext();

        void Help_Home();

        void Help_FindStart(string url, string findtext);

        //####### Printer #######
        void ShowPrinterDialog(FlowDocument doc, Func<DocumentPaginator, DocumentPaginator> paginator_boxed);

        void ApplyPrinterSetting(FlowDocument doc);

        //####### CodeSysTree #######
        void UpdateCodeSysTree();

        IPousTreeItem GetPousTreeItem();

        IList<string> GetPouFolders(IPousTreeItem treeitem);

        //####### CfcCommand #######
        ICommand CfcCommand { get; set; }

        //####### DispatcherTimer #######
        DispatcherTimer CreateDispatcherTimer();

        /// <summary>
        /// A timer can be made at a chosen DispatcherPriority or with the parameterless form.
        /// DisposeDispatcherTimer takes the timer instance back.
        /// </summary>
        DispatcherTimer CreateDispatcherTimer(DispatcherPriority priority);

        void DisposeDispatcherTimer(DispatcherTimer timer);

        //####### IvLad #######
        void IvLad(ILad lad, Enum_ILadEvent e = Enum_ILadEvent.NetworkChanged);

        /// <summary>
        /// IvLad's event defaults to Enum_ILadEvent.NetworkChanged, but IvFbk has no default, so
        /// every caller names the event. A default value on an interface member is bound at compile
        /// time from the caller's static type.
        /// </summary>
        void IvFbk(IFuncBlock fbk, Enum_IFuncBlockEvent e);

        /// <summary>
        /// The listener pair takes a plain EventHandler for adding and removing.
        /// </summary>
        void AddWinDeviceChangedListener(EventHandler handler);

        void RemoveWinDeviceChangedListener(EventHandler handler);

        //####### LanguageChanged #######
        void IvLangChanged();
    }
}
