using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Shapes;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// CADDelayActionDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CADDelayActionDialog : UserControl
    {
        /// <summary>
        /// 创建 CADDelayActionDialog 。
        /// </summary>
        public CADDelayActionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 已编辑的路径项。
        /// </summary>
        public ICADDelayAction Core
        {
            // Core is the action the caller passes in; assigning it resets NewCore through
            // OnCoreChanged.
            get { return (ICADDelayAction)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// 已编辑的路径项。 的依赖属性。
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ICADDelayAction), typeof(CADDelayActionDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// 当 Core 更改后。
        /// </summary>
        /// <param name="d">该属性对象。</param>
        /// <param name="e">更改的数据</param>
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards to the virtual instance handler so derived dialogs can
            // override it.
            if (d is CADDelayActionDialog _d)
                _d.OnCoreChanged(e);
        }
        /// <summary>
        /// 当 Core 更改后调用。
        /// </summary>
        /// <param name="e">更改的数据</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Edits go to a clone so Core stays untouched until the caller accepts; if Core is
            // null or Clone does not yield an ICADDelayAction, NewCore becomes null.
            NewCore = (Core as ICADManuAction)?.Clone() as ICADDelayAction;
        }

        /// <summary>
        /// 修改后的路径项。
        /// </summary>
        public ICADDelayAction NewCore
        {
            get { return (ICADDelayAction)GetValue(NewCoreProperty); }
            set { SetValue(NewCoreProperty, value); }
        }
        /// <summary>
        /// 修改后的路径项。 的依赖属性。
        /// </summary>
        public static readonly DependencyProperty NewCoreProperty =
            DependencyProperty.Register("NewCore", typeof(ICADDelayAction), typeof(CADDelayActionDialog), new PropertyMetadata(null, OnPropertyChanged_NewCore));
        /// <summary>
        /// 当 NewCore 更改后。
        /// </summary>
        /// <param name="d">该属性对象。</param>
        /// <param name="e">更改的数据</param>
        static private void OnPropertyChanged_NewCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Same forwarding pattern as for Core; the instance handler is currently empty.
            if (d is CADDelayActionDialog _d)
                _d.OnNewCoreChanged(e);
        }
        /// <summary>
        /// 当 NewCore 更改后调用。
        /// </summary>
        /// <param name="e">更改的数据</param>
        protected virtual void OnNewCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 对话框标题。
        /// </summary>
        public object Title { get => App.LS["Dialog.CAD.ManuAction.Delay"]; }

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
            // Raising Yes does not copy NewCore back into Core; the listener decides what to do
            // with NewCore.
            Yes?.Invoke(this, e);
        }
        /// <summary>
        /// 玩家按下取消键时调用。
        /// </summary>
        /// <param name="sender">调用源。</param>
        /// <param name="e">事件数据。</param>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Raising No leaves Core unchanged because all edits were made on the clone.
            No?.Invoke(this, e);
        }
    }
}
