/*
 * A WPF control that edits an ECAM. Assigning Core routes the object to the single sub-view
 * matching its CAM type (Fly, Follow or Custom) and shows only that sub-view's group box. The
 * other sub-views get null and collapse.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    /// <summary>
    /// ECAMView.xaml 的交互逻辑
    /// </summary>
    public partial class ECAMView : UserControl, Common.Programs.Ladders.ILadExView
    {
        public ECAMView()
        {
            InitializeComponent();
        }

        public ECAM Core { get { return (ECAM)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ECAM), typeof(ECAMView), new PropertyMetadata(default(ECAM), new PropertyChangedCallback(OnPropertyChanged_Core)));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is ECAMView) ((ECAMView)d).OnCoreChanged(e); }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            // When Core or its CAMType is null, all three sub-views get null and all groups
            // collapse. Routing is redone only when Core itself is reassigned.
            UI_FlyView.Core = Core?.CAMType?.E == Enum_ECAMType.Fly ? Core : null;
            UI_FollowView.Core = Core?.CAMType?.E == Enum_ECAMType.Follow ? Core : null;
            UI_FreeView.Core = Core?.CAMType?.E == Enum_ECAMType.Custom ? Core : null;

            GB_FlyView.Visibility = UI_FlyView.Core != null ? Visibility.Visible : Visibility.Collapsed;
            GB_FollowView.Visibility = UI_FollowView.Core != null ? Visibility.Visible : Visibility.Collapsed;
            GB_FreeView.Visibility = UI_FreeView.Core != null ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a non-null value that is not an ECAM, while
        /// null passes through.
        /// </summary>
        Common.Programs.Ladders.ILadEx Common.Programs.Ladders.ILadExView.Core { get { return Core; } set { Core = (ECAM)value; } }
    }
}
