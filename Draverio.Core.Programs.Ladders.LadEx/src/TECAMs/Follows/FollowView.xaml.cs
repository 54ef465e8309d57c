/*
 * A WPF user control that receives its TECAMDataSet through the Core dependency property and hands
 * each change to a virtual hook.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Follows
{
    using Draverio.Core.Programs.Ladders.LadExs;
    using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
    using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Follows;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// FollowView.xaml 的交互逻辑
    /// </summary>
    public partial class FollowView : UserControl
    {
        public FollowView( )
        {
            InitializeComponent( );
        }

        public TECAMDataSet Core
        {
            get
            {
                return (TECAMDataSet)this.GetValue( CoreProperty );
            }
            set
            {
                this.SetValue( CoreProperty, value );
            }
        }
        /// <summary>
        /// Defaults to null. Every change of Core, whether set in code or by a binding, reaches the
        /// static callback, which forwards it to the owning instance.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register( "Core", typeof( TECAMDataSet ), typeof(FollowView), new PropertyMetadata( null, new PropertyChangedCallback( OnPropertyChanged_Core ) ) );
        private static void OnPropertyChanged_Core( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            if ( d is FollowView )
            {
                (d as FollowView).OnCoreChanged( e );
            }
        }
        /// <summary>
        /// Does nothing here; an override can read the old and new TECAMDataSet, either possibly
        /// null, from e.OldValue and e.NewValue.
        /// </summary>
        protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
        {
        }
    }
}
