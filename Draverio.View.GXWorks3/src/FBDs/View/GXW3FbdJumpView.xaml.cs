/*
 * Draws a jump element as a WPF control on a Canvas, holding a text label and one triangle.
 * Assigning Core fires the dependency-property callback, which calls Update; through
 * IGXW3FbdObjectView, an object of another type becomes null. Update hides the view on a null
 * Core. Otherwise it sizes and places the view from the model's grid coordinates, applies the
 * scaled font and text, and redraws the triangle.
 */
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.GXWorks3.FBDs.View
{
	/// <summary>
	/// GXW3FbdJumpView.xaml の相互作用ロジック
	/// </summary>
	public partial class GXW3FbdJumpView : UserControl, IGXW3FbdObjectView
	{
		public GXW3FbdJumpView()
		{
			InitializeComponent();
		} // GXW3FbdJumpView

		#region DependencyProperty

		/// <summary>
		/// The callback runs only when the stored value changes, so edits inside the same
		/// GXW3FbdJump object need a direct Update call to show.
		/// </summary>
		public static readonly DependencyProperty CoreProperty =
			DependencyProperty.Register( "Core",
			typeof( GXW3FbdJump ),
			typeof( GXW3FbdJumpView ),
			new PropertyMetadata( null, OnPropertyChanged_Core ) );

		#endregion

		#region DP イベント処理

		private static void OnPropertyChanged_Core( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is GXW3FbdJumpView g )
			{
				g.OnCoreChanged( e );
			} // if
		} // OnPropertyChanged_

		protected virtual void OnCoreChanged( DependencyPropertyChangedEventArgs e )
		{
			this.Update();
		} // OnCoreChanged

		#endregion

		#region IGXW3FbdObjectView

		public GXW3FbdJump Core
		{
			get { return (GXW3FbdJump)this.GetValue( CoreProperty ); }
			set { this.SetValue( CoreProperty, value ); }
		} // Core

		GXW3FbdObject IGXW3FbdObjectView.Core
		{
			get { return this.Core; }
			set { this.Core = value as GXW3FbdJump; }
		} // IGXW3FbdObjectView.Core

		/// <summary>
		/// 表示情報を最新の状態に更新する<para/>
		/// </summary>
		public void Update()
		{
			GXW3FbdJump core = this.Core;
			if( core == null )
			{
				this.Visibility = Visibility.Hidden;
				return;
			} // if

			var fu = Common.App.FS[ Common.UI.Fonts.Enum_FontUsage.FbdUnit, Common.UI.Fonts.Enum_FontStatus.Normal ].Clone();

			this.Width = GXW3FbdView.UnitWidth * core.Width;
			this.Height = GXW3FbdView.UnitHeight * core.Height;
			Canvas.SetLeft( this, GXW3FbdView.UnitWidth * core.X );
			Canvas.SetTop( this, GXW3FbdView.UnitHeight * core.Y );

			fu.FontSize *= GXW3FbdView.Scale;
			fu.Apply( this.TL_Text );
			this.TL_Text.Text = core.Text;

			// Clearing first keeps repeated Update calls from stacking points. The triangle spans
			// the left half of the first unit row and points right to that row's middle.
			this.UI_LeftArrow.Points.Clear();
			this.UI_LeftArrow.Points.Add( new Point( 0, 0 ) );
			this.UI_LeftArrow.Points.Add( new Point( 0, GXW3FbdView.UnitHeight ) );
			this.UI_LeftArrow.Points.Add( new Point( GXW3FbdView.UnitWidth / 2, GXW3FbdView.UnitHeight / 2 ) );

			this.Visibility = Visibility.Visible;
		} // Update

		#endregion
	} // class GXW3FbdJumpView
} // namespace
