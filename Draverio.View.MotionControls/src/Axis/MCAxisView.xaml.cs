/*
 * Exposes an ILadderAxis as the Core dependency property, so it can be set through binding or
 * styles. Each change reaches the owning instance through the static callback, which hands it to
 * the virtual OnCoreChanged; that method is empty here and left for subclasses.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.MotionControls.LadderAxis;

namespace Draverio.View.MotionControls.Axis
{
    /// <summary>
    /// MCAxisView.xaml 的互動邏輯
    /// </summary>
    public partial class MCAxisView : UserControl
    {
        public ILadderAxis Core
        {
            get { return (ILadderAxis)GetValue( CoreProperty ); }
            set { SetValue( CoreProperty, value ); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register( "Core", typeof( ILadderAxis ), typeof( MCAxisView ),
            new PropertyMetadata( null, OnPropertyChanged_Core ) );
        private static void OnPropertyChanged_Core( DependencyObject d , DependencyPropertyChangedEventArgs e )
        {
            // The callback is static and shared by all owners, so the sender is type-checked
            // before the change is forwarded to that instance.
            if( d is MCAxisView )
            {
                ( (MCAxisView)d ).OnCoreChanged( e );
            }
        }
        protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
        {
        }
    
        public MCAxisView()
        {
            this.InitializeComponent();
        }
    }
}
