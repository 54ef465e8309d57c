/*
 * A dialog for picking an EtherCAT device from the files held by an ESI resources manager.
 * Assigning Core hands the manager to the tree control. A one-way binding makes SelectedItem
 * follow the Data of the tree's selected node. The Yes button is enabled only while that data is a
 * device. Yes is raised from the button or from the tree's Desided event, and only while a device
 * is selected. The refresh button reloads the manager, and the dialog reports an 800 by 600 size
 * cap through its interface.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MotionControls.Parser.ESI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.View.MotionControls.Dialogs
{
    /// <summary>
    /// EtherCatSelectDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EtherCatSelectDialog : UserControl, IDialogWithMaxSize
    {
        /// <summary>
        /// Defaults to null; each change is pushed straight into UI_Tree.Core.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IESIResourcesManager), typeof(EtherCatSelectDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EtherCatSelectDialog) (d as EtherCatSelectDialog).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The tree lists the manager's ESI files and follows their changes.
            UI_Tree.Core = this.Core;
        }
        /// <summary>
        /// Has an internal setter, but the constructor binding is what normally sets it from the
        /// tree.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(EtherCatSelectDialog), new PropertyMetadata(null, OnPropertyChanged_SelectedItem));
        static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EtherCatSelectDialog) (d as EtherCatSelectDialog).OnSelectedItemChanged(e);
        }
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only device data enables confirmation; any other node data, or null, disables it.
            BN_Yes.IsEnabled = this.SelectedItem is IDevice_ESI;
        }
        /// <summary>
        /// Defaults to 1. Its change hook is empty, so setting it changes none of the dialog's
        /// controls.
        /// </summary>
        public static readonly DependencyProperty AddNumberProperty = DependencyProperty.Register("AddNumber", typeof(int), typeof(EtherCatSelectDialog), new PropertyMetadata(1, OnPropertyChanged_AddNumber));
        static void OnPropertyChanged_AddNumber(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EtherCatSelectDialog) (d as EtherCatSelectDialog).OnAddNumberChanged(e);
        }
        protected virtual void OnAddNumberChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        public object Title
        {
            get
            {
                return App.LS["MC.EtherCat.AddDevice"];
            }
        }
        public IESIResourcesManager Core
        {
            get { return (IESIResourcesManager)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } internal set { SetValue(SelectedItemProperty, value); } }
        public int AddNumber { get { return (int)GetValue(AddNumberProperty); } set { SetValue(AddNumberProperty, value); } }
        public EtherCatSelectDialog()
        {
            InitializeComponent();
            // One-way from the tree. When the tree has no selection, the path cannot resolve and
            // SelectedItem falls back to its default of null, which disables Yes.
            BindingOperations.SetBinding(this, SelectedItemProperty, new Binding("SelectedItem.Data") { Source = UI_Tree, Mode = BindingMode.OneWay });
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        #region 辅助属性
        /// <summary>
        /// Implemented explicitly, so these 800 and 600 limits do not hide FrameworkElement's own
        /// MaxWidth and MaxHeight.
        /// </summary>
        double IDialogWithMaxSize.MaxWidth
        {
            get { return 800; }
        }
        double IDialogWithMaxSize.MaxHeight
        {
            get { return 600; }
        }
        #endregion
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Checks again even though the button is disabled for non-devices, so the method
            // cannot confirm without a device.
            if (!(this.SelectedItem is IDevice_ESI)) return;
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// Reads the ESI files again; the tree follows the manager's file changes.
        /// </summary>
        private void BN_Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when Core is null.
            this.Core?.Load();
        }

        /// <summary>
        /// Lets the tree confirm without the button, under the same device check. A fresh
        /// RoutedEventArgs is passed because this event carries only plain EventArgs.
        /// </summary>
        private void UI_Tree_Desided(object sender, EventArgs e)
        {
            if (!(this.SelectedItem is IDevice_ESI)) return;
            Yes?.Invoke(this, new RoutedEventArgs());
        }
    }
}
