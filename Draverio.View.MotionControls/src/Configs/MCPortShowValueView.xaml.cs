/*
 * Value cell for one port row, placed in column 1 of MCPortListView's grid beside the matching
 * name cell. It carries the same port as Core, the same row index as ID, and the same selection
 * flag. Its ID-based border fits against the name cell on its left and the rows above and below
 * it. The Core and IsSelected hooks do nothing here and can be overridden.
 */
using Draverio.Common.MotionControls.Hardwares;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.Configs
{
    /// <summary>
    /// MCPortShowValueView : 端口数值显示视图
    /// </summary>
    public partial class MCPortShowValueView : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MCPortShowValueView()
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
            DependencyProperty.Register("ID", typeof(int), typeof(MCPortShowValueView), new PropertyMetadata(-1, OnPropertyChanged_ID));
        /// <summary>
        /// The default ID is -1, so assigning a row index of 0 or above raises this callback. The
        /// -1 written when MCPortListView releases the cell raises it again.
        /// </summary>
        private static void OnPropertyChanged_ID(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortShowValueView)?.OnIDChanged(e); }
        /// <summary>
        /// ID改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnIDChanged(DependencyPropertyChangedEventArgs e)
        {
            // The name cell already draws the shared left edge, so this cell never draws one. Row
            // 0 keeps its top, right and bottom edges, and later rows keep only right and bottom.
            // For example, ID 0 gives (0,1,1,1) and ID 2 gives (0,0,1,1).
            BorderThickness = ID == 0 ? new Thickness(0, 1, 1, 1) : new Thickness(0, 0, 1, 1);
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
            DependencyProperty.Register("Core", typeof(IHardwarePort), typeof(MCPortShowValueView), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Core changes are only forwarded to the empty virtual hook. MCPortListView sets Core to
        /// the row's port and back to null when it tears the rows down.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortShowValueView)?.OnCoreChanged(e); }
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
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(MCPortShowValueView), new PropertyMetadata(false, OnPropertyChanged_IsSelected));
        /// <summary>
        /// MCPortListView sets this together with the name cell of the same row, so both cells of a
        /// row change selection state together.
        /// </summary>
        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPortShowValueView)?.OnIsSelectedChanged(e); }
        /// <summary>
        /// IsSelected改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
