/*
 * Creates and edits container objects: canvas, stack, dock, grid, pages panel, and a border built
 * as a content control. Execute builds a new empty container for a tool item and marks it IsNew
 * with no OldCore. Setting puts a clone of an existing object in Core and keeps the original in
 * OldCore. CanExecute and CanSetting decide beforehand whether this dialog takes a tool item or an
 * object. Yes and No only raise events, so applying or dropping the edit is left to their
 * handlers.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UDVs.Editors;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVPanelDialog.xaml 的交互逻辑：容器（画布、栈、停靠、网格、分页、边框）的创建与设置，
    /// 即对象对话框不接收的布局工具与对象。
    /// </summary>
    public partial class UDVPanelDialog : UserControl, IDialogWithMinSize
    {
        public UDVPanelDialog()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVPanelDialog), new PropertyMetadata(null));

        /// <summary>
        /// The unedited original while Core holds the clone being edited; null for a new panel.
        /// </summary>
        public IUDVObject OldCore
        {
            get { return (IUDVObject)GetValue(OldCoreProperty); }
            set { SetValue(OldCoreProperty, value); }
        }
        public static readonly DependencyProperty OldCoreProperty =
            DependencyProperty.Register("OldCore", typeof(IUDVObject), typeof(UDVPanelDialog), new PropertyMetadata(null));

        public bool IsNew
        {
            get { return (bool)GetValue(IsNewProperty); }
            set { SetValue(IsNewProperty, value); }
        }
        public static readonly DependencyProperty IsNewProperty =
            DependencyProperty.Register("IsNew", typeof(bool), typeof(UDVPanelDialog), new PropertyMetadata(false));

        public object Title
        {
            // Looked up in App.LS on each read rather than stored.
            get { return App.LS["UDV.Dialogs.Panel"]; }
        }

        /// <summary>
        /// Must list the same tool items that Execute builds.
        /// </summary>
        public bool CanExecute(IUDVToolItem toolitem)
        {
            // With no UDV in App.MC, no panel tool is accepted.
            if (App.MC.UDV == null)
                return false;
            // A null tool item gives a null switch value, which matches no case and falls through
            // to false.
            switch (toolitem?.E)
            {
                case Enum_UDVToolItem.Canvas:
                case Enum_UDVToolItem.StackPanel:
                case Enum_UDVToolItem.DockPanel:
                case Enum_UDVToolItem.Grid:
                case Enum_UDVToolItem.PagesPanel:
                case Enum_UDVToolItem.Border:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Builds a fresh container of the tool's kind as Core; a border is a content control.
        /// </summary>
        public void Execute(IUDVToolItem toolitem)
        {
            // Stays null for a null tool item or a kind not listed, and the return below then
            // leaves Core, OldCore and IsNew unchanged.
            IUDVObject core = null;
            switch (toolitem?.E)
            {
                case Enum_UDVToolItem.Canvas: core = new UDVPanel(); break;
                case Enum_UDVToolItem.StackPanel: core = new UDVStackPanel(); break;
                case Enum_UDVToolItem.DockPanel: core = new UDVDockPanel(); break;
                case Enum_UDVToolItem.Grid: core = new UDVGrid(); break;
                case Enum_UDVToolItem.PagesPanel: core = new UDVPagesPanel(); break;
                case Enum_UDVToolItem.Border: core = new UDVContentControl(); break;
            }
            if (core == null)
                return;
            // A new panel has no original, so a previous edit's OldCore must not remain.
            OldCore = null;
            IsNew = true;
            Core = core;
        }
        /// <summary>
        /// Takes what the object dialog leaves: panels and plain content controls.
        /// </summary>
        public bool CanSetting(IUDVObject obj)
        {
            if (obj == null)
                return false;
            // Any flag other than None makes the dialog refuse the object, even if it is a panel.
            if (obj.Flags != Enum_UDVFlag.None)
                return false;
            return obj is IUDVPanel || obj is IUDVContentControl;
        }
        /// <summary>
        /// Editing works on a clone so cancelling leaves the original untouched.
        /// </summary>
        public void Setting(IUDVObject obj)
        {
            // obj must not be null, because Clone is called on it. CanSetting returns false for
            // null.
            IsNew = false;
            Core = obj.Clone();
            OldCore = obj;
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// Explicit interface members hand the control's own MinWidth and MinHeight to readers of
        /// IDialogWithMinSize.
        /// </summary>
        double IDialogWithMinSize.MinWidth
        {
            get { return MinWidth; }
        }
        double IDialogWithMinSize.MinHeight
        {
            get { return MinHeight; }
        }
    }
}
