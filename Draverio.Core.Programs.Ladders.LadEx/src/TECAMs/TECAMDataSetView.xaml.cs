/*
 * Hosts the editor for one TECAM data set and re-exposes its buttons as events. Assigning Core,
 * directly or through the ILadExView interface, runs OnCoreChanged. That method shows each group
 * box whose type test matches the data set. It also shows the create-sub, write and read buttons
 * only when a data set is present. Button clicks are relayed as events with this view as the
 * sender, so handlers get the view rather than the inner button.
 */
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Flys;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Follows;
using System.Windows;
using System.Windows.Controls;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Shell;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    /// <summary>
    /// TECAMDataSetView.xaml の相互通信論理
    /// </summary>
    public partial class TECAMDataSetView : System.Windows.Controls.UserControl , ILadExViewEx
    {
        #region 依存プロパティ

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(TECAMDataSet), typeof(TECAMDataSetView) , new PropertyMetadata(null, OnPropertyChanged_Core));

        #endregion
        #region コンストラクタ

        public TECAMDataSetView() { InitializeComponent(); }

        #endregion

        #region ILadExView

        /// <summary>
        /// The setter casts, so a value that is not a TECAMDataSet throws InvalidCastException,
        /// while null passes through and clears the view.
        /// </summary>
        ILadEx ILadExView.Core { get { return Core; } set { Core = (TECAMDataSet)value; } }

        #endregion
        #region 

        public TECAMDataSet Core { get { return (TECAMDataSet)GetValue( CoreProperty ); } set { SetValue( CoreProperty , value ); } }
        private static void OnPropertyChanged_Core(DependencyObject d , DependencyPropertyChangedEventArgs e)
        {
            if ( d is TECAMDataSetView ) ((TECAMDataSetView)d).OnCoreChanged( e );
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // 飛行
            GB_FlyView.Visibility = Core is FlyParams ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // 追従
            GB_FollowView.Visibility = Core is FollowParams ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // 自由形状
            GB_FreeView.Visibility = Core is FreeParams ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // 中間点
            GB_MidView.Visibility = Core is MidParams ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // With a null Core all four type groups are collapsed as well, and these three buttons
            // are hidden; Yes, No and Help are not touched here.
            BN_CreateSub.Visibility = Core != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            BN_Write.Visibility = Core != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            BN_Read.Visibility = Core != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        #endregion
        #region 割込

        /// <summary>
        /// Each event is raised from the matching button's click handler below.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        public event RoutedEventHandler Help;
        public event RoutedEventHandler Write;
        public event RoutedEventHandler Read;
        public event RoutedEventHandler CreateSub;
        private void BN_CreateSub_Click(object sender , RoutedEventArgs e)
        {
            // The event fires only when something has subscribed; otherwise the click is dropped.
            if ( CreateSub == null ) ;
            else CreateSub( this , e );
        }
        private void BN_Write_Click(object sender , RoutedEventArgs e)
        {
            if ( Write == null ) ;
            else Write( this , e );
        }
        private void BN_Read_Click(object sender , RoutedEventArgs e)
        {
            if ( Read == null ) ;
            else Read( this , e );
        }
        private void BN_Yes_Click(object sender , RoutedEventArgs e)
        {
            if ( Yes == null ) ;
            else Yes( this , e );
        }
        private void BN_No_Click(object sender , RoutedEventArgs e)
        {
            if ( No == null ) ;
            else No( this , e );
        }
        private void BN_Help_Click(object sender , RoutedEventArgs e)
        {
            if ( Help == null ) ;
            else Help( this , e );
        }

        #endregion

        /// <summary>
        /// Core is read into a local before Yes is raised, so the data set handed to
        /// App.MC.EditAsCAD is the one shown when the request arrived, even if a Yes handler
        /// replaces Core.
        /// </summary>
        private void UI_MidView_StartCADEdit(object sender , RoutedEventArgs e)
        {
            var core = Core;
            if ( Yes != null ) Yes( this , e );
            App.MC.EditAsCAD( core );
        }
    }
}
