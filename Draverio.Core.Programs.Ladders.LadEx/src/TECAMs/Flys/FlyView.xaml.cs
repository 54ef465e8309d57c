/*
 * A WPF user control that takes a TECAMDataSet through the Core dependency property and passes
 * each change of it to an overridable hook.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Flys
{
    using Draverio.Core.Programs.Ladders.LadExs;
    using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
    using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Flys;
    using System.Windows;
    using System.Windows.Controls;
    /// <summary>
    /// FlyView.xaml 的交互逻辑
    /// </summary>
    public partial class FlyView : UserControl
    {
        public FlyView( )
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
                this.SetValue( CoreProperty , value );
            }
        }
        /// <summary>
        /// Defaults to null. WPF calls the static callback on every change of Core, including
        /// changes from bindings, and the callback routes it to the instance.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register( "Core" , typeof( TECAMDataSet ) , typeof( FlyView ) , new PropertyMetadata( null , new PropertyChangedCallback( OnPropertyChanged_Core ) ) );
        private static void OnPropertyChanged_Core( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            if ( d is FlyView )
            {
                ( d as FlyView ).OnCoreChanged( e );
            }
        }
        /// <summary>
        /// Empty here; a subclass can override it and read e.OldValue and e.NewValue, each a
        /// TECAMDataSet or null.
        /// </summary>
        protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
        {
        }
    }
}
