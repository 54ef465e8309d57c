/*
 * Displays an ICNCConfig exposed through the Core dependency property. Beyond loading its XAML,
 * the class only routes Core changes from the static callback to the virtual OnCoreChanged, which
 * is empty so that a subclass can react to the old and new configuration.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;

namespace Draverio.View.MotionControls.CNCs
{
    /// <summary> CNCConfig を表示/入力するためのユーザー コントロールです。
    /// </summary>
    public partial class CNCConfigView : UserControl
    {
        public CNCConfigView()
        {
            this.InitializeComponent();
        }

        #region Core プロパティ
        public ICNCConfig Core
        {
            get { return (ICNCConfig)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
        DependencyProperty.Register("Core", typeof(ICNCConfig), typeof(CNCConfigView),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// The callback is static, so the owning control arrives as a DependencyObject and is
        /// type-checked before the cast.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CNCConfigView)
                ((CNCConfigView)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
    }
}
