/*
 * Toggles panel visibility from the runtime type of the assigned Core data set: setting Core runs
 * the static callback, which forwards to the virtual OnCoreChanged on the instance.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Flys;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Follows;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Shell
{
    /// <summary>
    /// BaseView.xaml の相互通信論理
    /// </summary>
    public partial class BaseView : UserControl
    {
        #region 依存プロパティ

        /// <summary>
        /// The default is null, so the panels keep their markup visibility until Core is first set.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core" , typeof(TECAMDataSet) , typeof(BaseView) , new PropertyMetadata(null, OnPropertyChanged_Core));

        #endregion
        #region コンストラクタ

        public BaseView() { InitializeComponent(); }

        #endregion

        #region 基本

        public TECAMDataSet Core { get { return (TECAMDataSet)GetValue( CoreProperty ); } set { SetValue( CoreProperty , value ); } }
        private static void OnPropertyChanged_Core(DependencyObject d , DependencyPropertyChangedEventArgs e)
        {
            if ( d is BaseView ) ((BaseView)d).OnCoreChanged( e );
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            {
                // One shared result: a FreeParams shows all three panels, and any other type, or
                // null, collapses them.
                SP_YPower.Visibility = SP_XPower.Visibility = SP_Unit.Visibility = Core is FreeParams ?
                    Visibility.Visible : Visibility.Collapsed;
            }
            {
                // The reverse test: these four panels are collapsed only for MidParams and stay
                // visible otherwise, null included.
                SP_XRMov.Visibility = SP_XRPls.Visibility = SP_YRMov.Visibility = SP_YRPls.Visibility = Core is MidParams ?
                    Visibility.Collapsed : Visibility.Visible;
            }
        }
        #endregion
    }
}
