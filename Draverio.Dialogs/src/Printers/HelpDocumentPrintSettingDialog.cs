/*
 * A WPF user control that serves as the print settings dialog for help documents. It holds three
 * dependency properties: the help tree, the layout parameters and the catalog parameters. Each
 * property's static change callback forwards to a protected virtual hook that is empty here, so
 * subclasses can react to changes. The title is looked up from App.LS. The Yes and No buttons
 * raise matching events, and the host reads the selection through GetCheckedTree.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Mains;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Printers;
using Draverio.Common.Printers.HelpDocs;
using Draverio.Common.UI.TreeViews;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Printers
{
    /// <summary>辅助文档印刷用设定窗口</summary>
    public partial class HelpDocumentPrintSettingDialog : UserControl, IDialog
    {

        /// <summary>依存属性：数据源</summary>
        public static readonly DependencyProperty TreeProperty =
            DependencyProperty.Register("Tree", typeof(IHelpTreeItem), typeof(HelpDocumentPrintSettingDialog), new PropertyMetadata(null, OnPropertyChanged_Tree));

        /// <summary>【属性】辅助数据源</summary>
        public IHelpTreeItem Tree
        {
            // Returns null until a value is set, since the registered default is null. WPF only
            // stores IHelpTreeItem values for this property, so the cast cannot fail.
            get => (IHelpTreeItem)GetValue(TreeProperty);
            set => SetValue(TreeProperty, value);
        }

        /// <summary>【事件执行】数据源发生变更时</summary>
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type check only lets this control or a subclass through. The callback is static
            // and shared by every instance, so d identifies which one changed.
            if(d is HelpDocumentPrintSettingDialog control)
            {
                // e carries both OldValue and NewValue, so an override can detach from the old
                // tree before using the new one.
                control.OnTreeChanged(e);
            }
        }

        /// <summary>【事件执行】数据源发生变更时</summary>
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>依存属性：布局参数</summary>
        public static readonly DependencyProperty LayoutParamsProperty =
            DependencyProperty.Register("LayoutParams", typeof(IHDLayoutParams), typeof(HelpDocumentPrintSettingDialog), new PropertyMetadata(null, OnPropertyChanged_LayoutParams));

        /// <summary>【属性】辅助文档布局属性</summary>
        public IHDLayoutParams LayoutParams
        {
            get => (IHDLayoutParams)GetValue(LayoutParamsProperty);
            set => SetValue(LayoutParamsProperty, value);
        }

        /// <summary>【事件执行】布局参数发生变更时</summary>
        private static void OnPropertyChanged_LayoutParams(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is HelpDocumentPrintSettingDialog control)
            {
                control.OnLayoutParamsChanged(e);
            }
        }

        /// <summary>【事件执行】布局参数发生变更时</summary>
        protected virtual void OnLayoutParamsChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>依存属性：文件目录参数</summary>
        public static readonly DependencyProperty CatalogParamsProperty =
            DependencyProperty.Register("CatalogParams", typeof(IHDCatalogParams), typeof(HelpDocumentPrintSettingDialog), new PropertyMetadata(null, OnPropertyChanged_CatalogParams));

        /// <summary>【属性】辅助文档目录参数</summary>
        public IHDCatalogParams CatalogParams
        {
            get => (IHDCatalogParams)GetValue(CatalogParamsProperty);
            set => SetValue(CatalogParamsProperty, value);
        }

        /// <summary>【事件执行】目录参数发生变更时</summary>
        private static void OnPropertyChanged_CatalogParams(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is HelpDocumentPrintSettingDialog control)
            {
                control.OnCatalogParamsChanged(e);
            }
        }

        /// <summary>【事件执行】目录参数发生变更时</summary>
        protected virtual void OnCatalogParamsChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>【属性】弹出窗口的标题</summary>
        public object Title => App.LS["Dialog.HelpDocumentPrint"];

        /// <summary>
        /// Reads the tree core from UI_Select on each call, so it reflects the checks made up to
        /// that moment.
        /// </summary>
        public MTreeCore GetCheckedTree() => UI_Select.UI_Tree.Core;

        /// <summary>构造</summary>
        public HelpDocumentPrintSettingDialog() : base()
        {
            // Builds the named elements, including UI_Select, so GetCheckedTree only works after
            // this has run.
            InitializeComponent();
        }

        /// <summary>【事件】选择完成</summary>
        public event RoutedEventHandler Yes;

        /// <summary>【事件】选择取消</summary>
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber, the click does nothing. The sender passed on is the dialog, not
            // the button.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the Yes handler, passing the dialog as sender for the cancel path.
            No?.Invoke(this, e);
        }
    }
}
