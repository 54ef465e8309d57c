/*
 * Name cell for one port row in MCPortListView's grid. It carries the port as Core, its row index
 * as ID, and a selection flag that the list sets and clears. The ID sets the border so that
 * stacked cells share edges instead of doubling them. The Core and IsSelected hooks do nothing
 * here and can be overridden.
 */
using Draverio.Common.MotionControls.Hardwares;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.Configs
{
    /// <summary>
    /// MCPortShowNameView : 端口名称显示视图
    /// </summary>
    public partial class MCPortShowNameView : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MCPortShowNameView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 标识
        /// </summary>
        public int ID
        {
            get { return (int)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }
        /// <summary>
        /// ID属性
        /// </summary>
        public static readonly DependencyProperty IDProperty =
            DependencyProperty.Register("ID", typeof(int), typeof(MCPortShowNameView), new PropertyMetadata(-1, OnPropertyChanged_ID));
        /// <summary>
        /// The default ID is -1, so assigning any row index of 0 or above raises this callback and
        /// applies the border. Resetting to -1 when a cell is released raises it again.
        /// </summary>
        private static void OnPropertyChanged_ID(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortShowNameView)?.OnIDChanged(e); }
        /// <summary>
        /// ID改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnIDChanged(DependencyPropertyChangedEventArgs e)
        {
            // Row 0 gets a full 1-pixel border. Later rows drop the top edge and rely on the
            // bottom edge of the row above, so each line between rows stays 1 pixel wide. For
            // example, ID 3 gives (1,0,1,1), and a released cell with ID -1 gets the same topless
            // border.
            BorderThickness = ID == 0 ? new Thickness(1) : new Thickness(1, 0, 1, 1);
        }

        /// <summary>
        /// 核心
        /// </summary>
        public IHardwarePort Core
        {
            get { return (IHardwarePort)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// Core属性
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IHardwarePort), typeof(MCPortShowNameView), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Core changes are only forwarded to the empty virtual hook. MCPortListView sets Core to
        /// the row's port and back to null when it tears the rows down.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortShowNameView)?.OnCoreChanged(e); }
        /// <summary>
        /// Core改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// IsSelected属性
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(MCPortShowNameView), new PropertyMetadata(false, OnPropertyChanged_IsSelected));
        /// <summary>
        /// MCPortListView sets this to true for the selected row and to false for the previously
        /// selected one. Each change reaches the empty virtual hook below.
        /// </summary>
        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortShowNameView)?.OnIsSelectedChanged(e); }
        /// <summary>
        /// IsSelected改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
