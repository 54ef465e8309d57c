/*
 * Top-level dialog for managing manual actions, listing them through a virtual stack fed by
 * CADManuActionItemProvider. It creates one instance of each sub-dialog and reuses it on every
 * open. The Show methods load the target action into the matching dialog and open it through
 * App.MW.DialogEnter. On confirmation, the handlers load the edited NewCore into the original
 * action, create or rename a complex action, or add a new sub-action and open its editor straight
 * away.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Dialogs;

using Draverio.Core.CAD.Routes;
using Draverio.Common;
using Draverio.Core;
using Draverio.Common.CAD.Routes;
using Draverio.View.CAD.Dialogs;
using Draverio.Common.UI.VirStacks;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// CADManuActionManageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CADManuActionManageDialog : UserControl, IDialog
    {
        #region 字段
        /// <summary>
        ///     新建子Action的选择器
        /// </summary>
        private CADNewManuActionSelector newselector = null;
        /// <summary>
        ///     改名对话框
        /// </summary>
        private CADManuActionRenameDialog renamedialog = null;
        /// <summary>
        ///     IO对话框
        /// </summary>
        private CADIOActionDialog iodialog = null;
        /// <summary>
        ///     Delay对话框
        /// </summary>
        private CADDelayActionDialog delaydialog = null;
        /// <summary>
        ///     Custom对话框
        /// </summary>
        private CADCustomActionDialog customdialog = null;
        /// <summary>
        ///     Refer对话框
        /// </summary>
        private CADReferenceActionDialog referdialog = null;
        #endregion

        #region 其他属性
        /// <summary>
        ///     界面左上角标题信息
        /// </summary>
        public object Title { get { return App.LS["Dialog.CAD.ManuAction.Manage"]; } }
        #endregion

        #region 构造函数
        /// <summary>
        ///     构造函数
        /// </summary>
        public CADManuActionManageDialog() : base()
        {
            // InitializeComponent must run first so that UI_Actions exists when the provider is
            // attached.
            this.InitializeComponent();
            this.InitializeVirStack();
            this.InitializeDialogs();
        }
        /// <summary>
        ///     初始化虚拟控件
        /// </summary>
        protected void InitializeVirStack()
        {
            // The provider gets this dialog so that rows can reach the Show methods through its
            // Dialog property.
            this.UI_Actions.ItemProvider = new CADManuActionItemProvider(this);
        }
        /// <summary>
        ///     初始化界面
        /// </summary>
        protected void InitializeDialogs()
        {
            // Each sub-dialog is built once, and every later open reuses it with a new Core.
            this.newselector = new CADNewManuActionSelector();
            this.renamedialog = new CADManuActionRenameDialog();
            this.iodialog = new CADIOActionDialog();
            this.delaydialog = new CADDelayActionDialog();
            this.customdialog = new CADCustomActionDialog();
            this.referdialog = new CADReferenceActionDialog();
            // Handlers are attached once here; because the instances are reused, attaching them
            // again on each open would fire them more than once.
            this.newselector.Create += Newselector_Create;
            this.renamedialog.Yes += RenameDialog_Yes;
            this.iodialog.Yes += IoDialog_Yes;
            this.delaydialog.Yes += DelayDialog_Yes;
            this.customdialog.Yes += CustomDialog_Yes;
            this.referdialog.Yes += ReferDialog_Yes;
        }
        #endregion

        #region 弹出对话框
        /// <summary>
        ///     弹出编辑对话框
        /// </summary>
        public void ShowEditDialog(ICADManuAction action)
        {
            // The first matching interface wins, and complex actions or any other type open no
            // dialog.
            if (action is ICADIOAction)
            {
                this.iodialog.Core = (ICADIOAction)action;
                App.MW.DialogEnter(this.iodialog);
            }
            else if (action is ICADDelayAction)
            {
                this.delaydialog.Core = (ICADDelayAction)action;
                App.MW.DialogEnter(this.delaydialog);
            }
            else if (action is ICADCustomAction)
            {
                this.customdialog.Core = (ICADCustomAction)action;
                App.MW.DialogEnter(this.customdialog);
            }
            else if (action is ICADReferenceAction)
            {
                this.referdialog.Core = (ICADReferenceAction)action;
                App.MW.DialogEnter(this.referdialog);
            }
        }
        /// <summary>
        ///     弹出新建复合Action的对话框
        /// </summary>
        public void ShowNewComplexActionDialog()
        {
            // A null Core with IsNew set tells RenameDialog_Yes to create a new complex action
            // rather than rename one.
            this.renamedialog.Core = null;
            this.renamedialog.IsNew = true;
            App.MW.DialogEnter(this.renamedialog);
        }
        /// <summary>
        ///     弹出新建子Action的选择器
        /// </summary>
        public void ShowNewSubactionDialog(ICADComplexAction action)
        {
            // Placement records the target complex action, and Newselector_Create reads it back to
            // know where to add the child.
            this.newselector.Placement = action;
            App.MW.DialogEnter(this.newselector);
        }
        /// <summary>
        ///     弹出改名对话框
        /// </summary>
        public void ShowRenameDialog(ICADComplexAction action)
        {
            // Here the existing action is the Core and IsNew is cleared, so confirming renames it
            // in place.
            this.renamedialog.Core = action;
            this.renamedialog.IsNew = false;
            App.MW.DialogEnter(this.renamedialog);
        }
        #endregion

        #region 接口事件
        /// <summary>
        ///     确认
        /// </summary>
        public event RoutedEventHandler Yes = null;
        /// <summary>
        ///     退出
        /// </summary>
        public event RoutedEventHandler No = null;
        #endregion

        #region 内部事件
        /// <summary>
        ///     Refer确认
        /// </summary>
        private void ReferDialog_Yes(object sender, RoutedEventArgs e)
        {
            // The dialog edits NewCore; on confirm the original loads from it, so the object held
            // by the manager is updated in place, and a null Core changes nothing.
            CADReferenceActionDialog dialog = sender as CADReferenceActionDialog;
            ((ICADManuAction)dialog.Core)?.Load(dialog.NewCore);
        }
        /// <summary>
        ///     Custom确认
        /// </summary>
        private void CustomDialog_Yes(object sender, RoutedEventArgs e)
        {
            // Same in-place load as the other editors, applied to a custom action.
            CADCustomActionDialog dialog = sender as CADCustomActionDialog;
            ((ICADManuAction)dialog.Core)?.Load(dialog.NewCore);
        }
        /// <summary>
        ///     Delay确认
        /// </summary>
        private void DelayDialog_Yes(object sender, RoutedEventArgs e)
        {
            // Same in-place load, applied to a delay action.
            CADDelayActionDialog dialog = sender as CADDelayActionDialog;
            ((ICADManuAction)dialog.Core)?.Load(dialog.NewCore);
        }
        /// <summary>
        ///     IO确认
        /// </summary>
        private void IoDialog_Yes(object sender, RoutedEventArgs e)
        {
            // Same in-place load, applied to an IO action.
            CADIOActionDialog dialog = sender as CADIOActionDialog;
            ((ICADManuAction)dialog.Core)?.Load(dialog.NewCore);
        }
        /// <summary>
        ///     Rename确认
        /// </summary>
        private void RenameDialog_Yes(object sender, RoutedEventArgs e)
        {
            // The same manager source as the provider is used, so actions added here reach its
            // collection handler.
            CADManuActionRenameDialog dialog = sender as CADManuActionRenameDialog;
            CADManuActionManager core = App.MC.CADMAM as CADManuActionManager;
            if (dialog == null)
                return;
            if (core == null)
                return;
            // An empty name stops with an error and changes nothing, whether creating or renaming.
            if (string.IsNullOrEmpty(dialog.NewName))
            {
                App.MW.ShowError("名称不能为空。");
                return;
            }
            else if (dialog.IsNew)
            {
                // Adding to the manager's collection raises CollectionChanged, which makes the
                // provider bind the new action and rebuild the list.
                CADComplexAction action = new CADComplexAction(dialog.NewName);
                core.Actions.Add(action);
                return;
            }
            else
            {
                // Only a CADComplexAction can be renamed; any other Core is ignored.
                CADComplexAction caction = dialog.Core as CADComplexAction;
                if (caction == null)
                    return;
                caction.Name = dialog.NewName;
            }
        }
        /// <summary>
        ///     添加
        /// </summary>
        private void Newselector_Create(object sender, CreateManuActionEventArgs e)
        {
            CADNewManuActionSelector selector = sender as CADNewManuActionSelector;
            CADManuAction newone = null;
            // Input and Output both build a CADIOAction and pass the kind on; any other value
            // leaves newone null, so nothing is added.
            switch (e.E)
            {
                case Enum_CADManuAction.Input:
                case Enum_CADManuAction.Output:
                    newone = new CADIOAction(e.E);
                    break;
                case Enum_CADManuAction.Delay:
                    newone = new CADDelayAction();
                    break;
                case Enum_CADManuAction.Custom:
                    newone = new CADCustomAction();
                    break;
                case Enum_CADManuAction.Reference:
                    newone = new CADReferenceAction();
                    break;
            }
            // Placement must have been set by ShowNewSubactionDialog; without it the created kind
            // is dropped.
            if (newone != null && selector.Placement != null)
            {
                // The child is added before the editor opens, so the editor's confirm loads into
                // an action that is already in the list.
                selector.Placement.Actions.Add(newone);
                this.ShowEditDialog(newone);
            }
        }
        #endregion
    }
}
