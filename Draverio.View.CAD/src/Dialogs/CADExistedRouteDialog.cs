/*
 * Lets the user pick one of three ways to handle an existing route and reports the decision
 * through the Yes and No events. The choice lives in the Action dependency property, which
 * defaults to AutoSortNext. Each change of Action goes through OnPropertyChanged_Action and
 * OnActionChanged to UpdateRadioBoxs, so the three radio boxes always mirror the current value. A
 * handler of Yes can read Action to learn what was chosen.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Routes;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// CADExistedRouteDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CADExistedRouteDialog : UserControl, IDialog
    {
        /// <summary>
        /// 创建 CADExistedRouteDialog 。
        /// </summary>
        public CADExistedRouteDialog()
        {
            InitializeComponent();
            // The change callback does not run for a dependency property's default value, so this
            // call is what checks RX_Auto for the initial AutoSortNext; it must follow
            // InitializeComponent, because the radio box fields are only set there.
            UpdateRadioBoxs();
        }

        /// <summary>
        /// 玩家选择的操作。
        /// </summary>
        public Enum_CADExistedRouteDialogAction Action
        {
            get { return (Enum_CADExistedRouteDialogAction)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }
        /// <summary>
        /// 玩家选择的操作。 的依赖属性。
        /// </summary>
        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action", typeof(Enum_CADExistedRouteDialogAction), typeof(CADExistedRouteDialog), new PropertyMetadata(Enum_CADExistedRouteDialogAction.AutoSortNext, OnPropertyChanged_Action));
        /// <summary>
        /// 当 Action 更改后。
        /// </summary>
        /// <param name="d">该属性对象。</param>
        /// <param name="e">更改的数据</param>
        static private void OnPropertyChanged_Action(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback only forwards to the instance's virtual OnActionChanged, so a
            // derived dialog can react to a new Action by overriding that method.
            if (d is CADExistedRouteDialog _d)
                _d.OnActionChanged(e);
        }
        /// <summary>
        /// 当 Action 更改后调用。
        /// </summary>
        /// <param name="e">更改的数据</param>
        protected virtual void OnActionChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateRadioBoxs();
        }

        /// <summary>
        /// 对话框标题。
        /// </summary>
        public object Title { get => App.LS["Dialog.CAD.Route.HowToHandleExistedRoute"]; }

        /// <summary>
        /// 更新三个选择框。
        /// </summary>
        protected void UpdateRadioBoxs()
        {
            // Each box is checked only when Action equals its own value, so exactly one box is
            // checked for the three known values and none is checked for any other value.
            RX_Auto.IsChecked = Action == Enum_CADExistedRouteDialogAction.AutoSortNext;
            RX_Clear.IsChecked = Action == Enum_CADExistedRouteDialogAction.ClearRoute;
            RX_Keep.IsChecked = Action == Enum_CADExistedRouteDialogAction.KeepRoute;
        }

        /// <summary>
        /// 当确认编辑时执行
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 当放弃编辑时执行
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 玩家按下确认键时调用。
        /// </summary>
        /// <param name="sender">调用源。</param>
        /// <param name="e">事件数据。</param>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The dialog itself, not the clicked button, is passed as the sender, so a handler can
            // read Action from it directly.
            Yes?.Invoke(this, e);
        }
        /// <summary>
        /// 玩家按下取消键时调用。
        /// </summary>
        /// <param name="sender">调用源。</param>
        /// <param name="e">事件数据。</param>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}
