/*
 * Backs a WPF user control that serves as the ILadExView for a DVIT extension, holding its model
 * in the Core dependency property so XAML can bind to it. The interface's ILadEx Core is routed to
 * the same property.
 */
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.DVITs
{
	/// <summary>
	/// DVITView.xaml の相互作用ロジック
	/// </summary>
	public partial class DVITView : UserControl, ILadExView
	{
		public DVITView()
		{
			InitializeComponent();
		}

		public DVIT Core
		{
			get { return (DVIT)GetValue( CoreProperty ); }
			set { SetValue( CoreProperty, value ); }
		}

		// Using a DependencyProperty as the backing store for Core.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register( "Core", typeof( DVIT ), typeof( DVITView ), new PropertyMetadata( null, OnPropertyChanged_Core ) );
		/// <summary>
		/// Forwards each Core change to the instance's virtual OnCoreChanged, which does nothing
		/// here and can be overridden.
		/// </summary>
		static void OnPropertyChanged_Core( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if ( d is DVITView )
			{
				(d as DVITView).OnCoreChanged( e );
			}
		}
		protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
		{

		}

		ILadEx ILadExView.Core
		{
			get
			{
				return Core;
			}

			set
			{
				// Casts to DVIT, so assigning any other ILadEx type throws InvalidCastException;
				// null passes through.
				Core = (DVIT)value;
			}
		}
	}
}
