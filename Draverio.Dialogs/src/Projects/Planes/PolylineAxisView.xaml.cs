/*
 * Holds one plane axis in the Core dependency property. Setting Core goes through a static
 * callback to the virtual OnCoreChanged, which is empty here, so a derived view can react by
 * overriding it.
 */
using Draverio.Common.Programs.Planes;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Planes
{
    /// <summary>
    /// PolylineAxisView.xaml 的交互逻辑
    /// </summary>
    public partial class PolylineAxisView : UserControl
    {
        public PolylineAxisView()
        {
            InitializeComponent();
        }
        #region 依赖属性
        /// <summary>
        /// Core starts as null. WPF calls the callback only when the effective value changes, so
        /// setting the same axis again does not reach OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IPlaneAxis), typeof(PolylineAxisView),
                                                                                             new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        #endregion
        #region 依赖属性的包装器
        public IPlaneAxis Core
        {
            get { return (IPlaneAxis)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type test keeps the static callback from acting on any other kind of object.
            if (d is PolylineAxisView polylineaxisview)
                polylineaxisview.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
    }
}
