using Draverio.Common.MotionControls.Performances;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.Configs
{
    /// <summary>
    /// MCPerformanceConfigView : 运动性能配置视图 
    /// </summary>
    public partial class MCPerformanceConfigView : UserControl
    {
        /// <summary>
        /// 构造函数 : 初始化
        /// </summary>
        public MCPerformanceConfigView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 核心
        /// </summary>
        public IPerformanceConfig Core
        {
            get { return (IPerformanceConfig)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// The default is null, and the callback does not run for it. Each later assignment reaches
        /// the overridable OnCoreChanged, where derived views react to the new configuration.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPerformanceConfig), typeof(MCPerformanceConfigView), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCPerformanceConfigView)?.OnCoreChanged(e); }
        /// <summary>
        /// 核心改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The scan mode's choice shows the new configuration's mode.
            bool keep = Core?.ScanMode?.IsKeepCycleTime == true;
            RB_KeepCycleTime.IsChecked = keep;
            RB_FreeScan.IsChecked = !keep;
        }

        /// <summary>
        /// The chosen radio button sets the configuration's scan mode.
        /// </summary>
        private void RB_ScanMode_Click(object sender, RoutedEventArgs e)
        {
            if (Core == null) return;
            Core.ScanMode = new Draverio.Core.MotionControls.Performances.ScanMode(
                RB_KeepCycleTime.IsChecked == true ? Enum_ScanMode.KeepCycleTime : Enum_ScanMode.FreeScan);
        }
    }
}
