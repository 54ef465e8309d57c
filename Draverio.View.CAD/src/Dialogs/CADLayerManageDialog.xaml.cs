/*
 * Dialog that edits the layers of the CAD object set through the Core dependency property. Add
 * creates a layer whose name and index are one past the highest existing index, and Remove deletes
 * the selected grid rows. Remove refuses to take away every layer, and the selection handler
 * enables the remove button under that same rule, so at least one layer is always kept through
 * this dialog. Changes go straight to Core, so Close only raises No, and Yes is never raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Dialogs;
using Draverio.Core.CAD;
using Draverio.Common;
using Draverio.Core;
using Draverio.Common.CAD;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// CADLayerManageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CADLayerManageDialog : UserControl, IDialog
    {
        #region 依赖属性
        /// <summary>
        ///     内核
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(Draverio.Core.CAD.CAD), typeof(CADLayerManageDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        ///     内核
        /// </summary>
        public Draverio.Core.CAD.CAD Core { set { this.SetValue(CoreProperty, value); } get { return (Draverio.Core.CAD.CAD)this.GetValue(CoreProperty); } }
        /// <summary>
        ///     属性变动
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is CADLayerManageDialog) ((CADLayerManageDialog)d).OnCoreChanged(e); }
        /// <summary>
        ///     属性变动
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        ///     图层样式列表
        /// </summary>
        public static readonly DependencyProperty LayerShapeListProperty = DependencyProperty.Register("LayerShapeList", typeof(IList<CADLineShape>), typeof(CADLayerManageDialog), new PropertyMetadata(Enum.GetValues(typeof(CADLineShape)).Cast<CADLineShape>().ToList()));
        /// <summary>
        ///     图层样式列表
        /// </summary>
        public IList<CADLineShape> LayerShapeList { set { this.SetValue(LayerShapeListProperty, value); } get { return (IList<CADLineShape>)this.GetValue(LayerShapeListProperty); } }
        #endregion

        #region 其他属性
        /// <summary>
        ///     界面左上角标题信息
        /// </summary>
        public object Title { get { return App.LS["Dialog.CAD.Layer"]; } }
        #endregion

        #region 构造函数
        /// <summary>
        ///     构造函数
        /// </summary>
        public CADLayerManageDialog() : base() { InitializeComponent(); }
        #endregion

        #region 接口事件
        /// <summary>
        ///     确认（不用确认直接执行，故不会有事件执行）
        /// </summary>
        public event RoutedEventHandler Yes = null;
        /// <summary>
        ///     退出
        /// </summary>
        public event RoutedEventHandler No = null;
        #endregion

        #region 控件事件
        /// <summary>
        ///     按下添加按键
        /// </summary>
        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            // Without a bound Core there is nothing to add to, so the click is ignored.
            if (this.Core == null) return;
            CADLayer layer = new CADLayer();
            // The new layer's name and index both come from the highest existing index plus one.
            // With layers 1, 2 and 3, the new one is named "4" with index 4. After removals this
            // value still differs from every existing index.
            int nextIndex = this.Core.Layers.Select(l => l.Index).DefaultIfEmpty(0).Max() + 1;
            layer.Name = nextIndex.ToString();
            layer.Index = nextIndex;
            // The layer is handed to Core, which owns the layer collection the grid shows.
            this.Core.AddLayer(layer);
        }
        /// <summary>
        ///     按下移除按键
        /// </summary>
        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (this.Core == null) return;
            // These guards keep at least one layer: with 3 layers and all 3 selected the click
            // does nothing, while 2 of 3 selected are removed.
            if (this.DG_Layers.SelectedItems == null) return;
            if (this.DG_Layers.SelectedItems.Count == 0) return;
            if (this.DG_Layers.SelectedItems.Count == this.Core.Layers.Count()) return;
            // Cast throws if a selected row is not an ICADLayer, so the grid must be bound to the
            // layer objects themselves.
            this.Core.RemoveLayers(this.DG_Layers.SelectedItems.Cast<ICADLayer>());
        }
        /// <summary>
        ///     按下关闭按键
        /// </summary>
        private void BN_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closing only notifies whoever opened the dialog; the edits were already applied to
            // Core.
            if (this.No != null) this.No(this, e);
        }
        /// <summary>
        ///     选择项目变动
        /// </summary>
        private void DG_Layers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses the same rule as the remove handler, e.g. 1 or 2 of 3 layers selected enables
            // the button, but 0 or all 3 disables it.
            this.BN_Remove.IsEnabled = this.Core != null && this.DG_Layers.SelectedItems != null && this.DG_Layers.SelectedItems.Count > 0 && this.DG_Layers.SelectedItems.Count < this.Core.Layers.Count();
        }
        #endregion
    }
}
