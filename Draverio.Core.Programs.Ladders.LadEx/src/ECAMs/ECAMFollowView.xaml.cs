/*
 * Holds an ECAM object in the Core dependency property and asks it to update whenever the argument
 * box loses focus.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    /// <summary>
    /// ECAMFollowView.xaml の相互作用ロジック
    /// </summary>
    public partial class ECAMFollowView : UserControl
    {
        public ECAMFollowView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers Core with a null default, and every change to it goes through the static
        /// callback below.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(ECAM), typeof(ECAMFollowView),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        public ECAM Core
        {
            get { return (ECAM)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ECAMFollowView) (d as ECAMFollowView).OnCoreChanged(e);
        }
        /// <summary>
        /// Empty hook that subclasses can override to react to a new Core; e carries both the old
        /// and new values.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// With no Core set, losing focus does nothing.
        /// </summary>
        private void ArgumentBox_LostFocus(object sender, RoutedEventArgs e)
            => Core?.Update();
    }
}
