/*
 * Shows one compared pair from a detection report and tints its background by whether the pair
 * matches; assigning Core runs OnCoreChanged, which picks one of the two shared brushes.
 */
using Draverio.Common.Comm;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Projects.Params.ExMods
{
    /// <summary>
    /// ExModDetectReportItemView.xaml 的交互逻辑
    /// </summary>
    public partial class ExModDetectReportItemView : UserControl
    {
        public ExModDetectReportItemView()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Static brushes shared by every row: opaque pale green for a matching pair and opaque
        /// pale red for a differing one.
        /// </summary>
        public static readonly Brush Background_Same = new SolidColorBrush(Color.FromArgb(255, 216, 255, 216));
        public static readonly Brush Background_Diff = new SolidColorBrush(Color.FromArgb(255, 255, 216, 216));
        public ExpansionPair Core
        {
            get { return (ExpansionPair)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ExpansionPair), typeof(ExModDetectReportItemView),
              new PropertyMetadata(null, OnPropertyChanged_Core));

        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExModDetectReportItemView view) {
                view.OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only IsSame being true gives the Same brush; a Core cleared to null also gets the
            // Diff brush, since null == true is false.
            Background = Core?.IsSame == true ?
                Background_Same :
                Background_Diff;
        }



    }
}
