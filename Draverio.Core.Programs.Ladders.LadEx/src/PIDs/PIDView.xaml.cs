/*
 * A WPF user control that holds a PID in its Core dependency property and exposes it to callers
 * through ILadExView. Assigning Core, whether by data binding or through the interface, runs the
 * static change callback. That callback forwards to the virtual OnCoreChanged so a subclass can
 * react to a new PID; the base version does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
    /// <summary>
    /// PIDView.xaml の相互作用ロジック
    /// </summary>
    public partial class PIDView : UserControl, ILadExView
    {
        #region フィールド宣言

        #endregion
        #region プロパティ宣言

        /// <summary>
        /// コア依存プロパティ
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(PID), typeof(PIDView), new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// コア
        /// </summary>
        public PID Core
        {
            get { return (PID)GetValue(CoreProperty); }
            // Writing through SetValue rather than to a field is what makes binding work and
            // raises OnPropertyChanged_Core.
            set { SetValue(CoreProperty, value); }
        }
        
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PIDView()
        {
            InitializeComponent();
        }

        #endregion
        #region イベントハンドラ

        #endregion

        #region メソッド

        #endregion

        #region プロパティ変更ハンドラ

        /// <summary>
        /// コアプロパティ変更ハンドラ
        /// </summary>
        /// <param name="d">依存プロパティを所有するオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback is shared by every instance, so it routes the change to the
            // control that owns the property.
            if (d is PIDView)
                ((PIDView)d).OnCoreChanged(e);
        }

        /// <summary>
        /// コアプロパティ変更ハンドラ
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region インタフェース

        #region ILadExView

        /// <summary>
        /// コア
        /// </summary>
        ILadEx ILadExView.Core
        {
            get { return Core; }
            // The cast throws InvalidCastException if an ILadEx that is not a PID is assigned;
            // null passes through and clears Core.
            set { Core = (PID)value; }
        }

        #endregion

        #endregion
    }
}
