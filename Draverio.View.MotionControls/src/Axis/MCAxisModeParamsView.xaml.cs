/*
 * Presents the mode parameters of one ILadderAxis through the Core dependency property, in the
 * same pattern as the basic axis view. A value change reaches the static callback, which hands the
 * change arguments, holding both the old and the new value, to the overridable OnCoreChanged; that
 * method does nothing in this class.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.MotionControls.LadderAxis;

namespace Draverio.View.MotionControls.Axis
{
    /// <summary> ModeParams  を表示/入力するためのユーザー コントロールです。
    /// </summary>
    public partial class MCAxisModeParamsView : UserControl
    {
        #region Core プロパティ

        /// <summary> Core のキャッシュを保持する DependencyProperty です。
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
        DependencyProperty.Register("Core", typeof(ILadderAxis), typeof(MCAxisModeParamsView),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary> Core のキャッシュを取得/設定します。
        /// </summary>
        public ILadderAxis Core
        {
            get { return (ILadderAxis)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MCAxisModeParamsView)
                ((MCAxisModeParamsView)d).OnCoreChanged(e);
        }

        /// <summary> Core プロパティの値が変更されたときに動作します。
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        public MCAxisModeParamsView()
        {
            // Builds the element tree declared in the paired XAML, so it must run before any named
            // element of the control is used.
            this.InitializeComponent();
        }
    }
}
