/*
 * Shows one ECAM in a UserControl whose Core dependency property holds the ECAM being displayed.
 * When one of two text boxes loses focus, its handler reads the Text of related fields from Core
 * and writes it into the named controls, so they show Core's current values after an edit. Both
 * handlers do nothing while Core is null.
 */
using Draverio.Common;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    /// <summary>
    /// 基本に置かれるECAMを表現するUserControl。
    /// </summary>
    public partial class ECAMBaseView : UserControl
    {
        public ECAMBaseView()
        {
            InitializeComponent();
        }

        #region Core（DependencyProperty）

        /// <summary>コア。</summary>
        public ECAM Core
        {
            get { return (ECAM)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// The default is null, and every change of Core, whether set from code or through a
        /// binding, goes through the static callback to the instance's OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ECAM), typeof(ECAMBaseView), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all instances, so the type check picks the
            // instance whose value changed.
            if (d is ECAMBaseView)
                ((ECAMBaseView)d).OnCoreChanged(e);
        }
        /// <summary>コアが変更されたときに実行される。</summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        /// <summary>XMeasureOffsetが変更されたとき。</summary>
        private void XMeasureOffset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only a TextBox sender triggers the refresh.
            if (!(sender is TextBox))
                return;

            if (Core == null)
                return;

            // Overwrites seven controls with Core's text for the matching fields, whatever they
            // showed before.
            YNowOffset.Text = Core.YNowOffset.Text;
            YTargetOffset.Text = Core.YTargetOffset.Text;
            PhaseID.Text = Core.PhaseID.Text;
            SystemReserved.Text = Core.SystemReserved.Text;
            SystemReserved1.Text = Core.SystemReserved1.Text;
            SystemReserved2.Text = Core.SystemReserved2.Text;
            XReverseEnable.Text = Core.XReverseEnable.Text;
        }
        /// <summary>SynLabが変更されたとき。</summary>
        private void SynLab_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox))
                return;

            if (Core == null)
                return;

            // Refreshes only XYBindLab from Core.
            XYBindLab.Text = Core.XYBindLab.Text;
        }
    }
}
