/*
 * Shows a label object from a function block diagram as a text control on a Canvas. Assigning a
 * new Core reruns Update, which converts the label's grid position and size to pixels using the
 * unit sizes of GXW3FbdView. Update then applies a scaled copy of the shared FBD font to both text
 * blocks and shows the label's text. A null Core collapses the control.
 */
using Draverio.Common;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UI.Fonts;
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;

namespace Draverio.View.GXWorks3.FBDs.View
{
	public partial class GXW3FbdLabelView : UserControl, IGXW3FbdObjectView
	{
		public GXW3FbdLabelView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(GXW3FbdLabel), typeof(GXW3FbdLabelView), new PropertyMetadata(null, OnPropertyChanged_Core));
		public GXW3FbdLabel Core { get => (GXW3FbdLabel)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }

		/// <summary>
		/// The `as` cast means that assigning an object which is not a GXW3FbdLabel sets Core to
		/// null, and that collapses the view.
		/// </summary>
		GXW3FbdObject IGXW3FbdObjectView.Core { get => Core; set => Core = value as GXW3FbdLabel; }

		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is GXW3FbdLabelView sender)
			{
				sender.OnCoreChanged(e);
			}
		}

		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			this.Update();
		}

		public void Update()
		{
			var coreValue = this.Core;
			if (coreValue == null)
			{
				this.Visibility = Visibility.Collapsed;
				return;
			}
			// The font is cloned so that the scaling below applies only to this copy rather than
			// to the font held in App.FS.
			var font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Normal].Clone();
			// Sizes and positions are grid units times unit pixels. For example, a Width of 3 with
			// a UnitWidth of 20 gives 60 pixels.
			this.Width = GXW3FbdView.UnitWidth * coreValue.Width;
			this.Height = GXW3FbdView.UnitHeight * coreValue.Height;
			this.SetValue(Canvas.LeftProperty, GXW3FbdView.UnitWidth * coreValue.X);
			this.SetValue(Canvas.TopProperty, GXW3FbdView.UnitHeight * coreValue.Y);
			font.FontSize *= GXW3FbdView.Scale;
			font.Apply(this.TL_Text);
			font.Apply(this.TL_Tail);
			this.TL_Text.Text = coreValue.Text;
			this.Visibility = Visibility.Visible;
		}
	}
}
