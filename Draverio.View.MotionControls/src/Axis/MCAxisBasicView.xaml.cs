/*
 * Hosts the basic-information editor for one ILadderAxis, held in the Core dependency property.
 * When Core's value changes, WPF calls the static OnPropertyChanged_Core, which forwards the
 * change to the instance's virtual OnCoreChanged; that method is empty here so that a subclass can
 * react.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.MotionControls.LadderAxis;

namespace Draverio.View.MotionControls.Axis
{
    /// <summary> MCAxis の基本情報を表示/入力するためのユーザー コントロールです。
    /// </summary>
    public partial class MCAxisBasicView : UserControl
    {
        #region Core プロパティ

        /// <summary> Core のキャッシュを保持する DependencyProperty です。
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
        DependencyProperty.Register("Core", typeof(ILadderAxis), typeof(MCAxisBasicView),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary> Core のキャッシュを取得/設定します。
        /// </summary>
        public ILadderAxis Core
        {
            get { return (ILadderAxis)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// Registered as the PropertyChangedCallback, so it receives its owner only as a
        /// DependencyObject; the type check guards the cast before the change is dispatched to the
        /// instance.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MCAxisBasicView)
                ((MCAxisBasicView)d).OnCoreChanged(e);
        }

        /// <summary> Core プロパティの値が変更されたときに動作します。
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        public MCAxisBasicView()
        {
            this.InitializeComponent();
        }
    }
}
