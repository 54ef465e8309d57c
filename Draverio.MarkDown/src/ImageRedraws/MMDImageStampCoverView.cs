/*
 * Positions, draws and lets the user move or resize one image stamp over a scaled image viewer.
 * The view reads its placement from StampTo.Location, which is in unscaled image units, and
 * multiplies by Scale to get canvas pixels; dragging converts back by dividing by Scale. Hovering
 * sets MouseStatus from where the pointer is, and MouseStatus picks the cursor. A left press
 * selects the stamp through the ancestor MMDImageViewer, and a second press captures the mouse;
 * moves then rewrite Location, and the resulting Location notification moves the view itself.
 * Scale and IsEditing are bound from that ancestor only while the view is loaded.
 */
#region Using Directives

using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

#endregion

namespace Draverio.MarkDown.ImageRedraws
{
	public class MMDImageStampCoverView : Control
	{
		#region ClassInits

		/// <summary>
		/// Builds the pens and brush that every instance shares. The two dashed pens both use
		/// 4-unit dashes with 4-unit gaps, and the second starts 4 units later, so drawing both
		/// gives alternating dark and white dashes that stay visible on light and dark images.
		/// Frozen objects cannot be changed afterwards and can be shared across all views.
		/// </summary>
		static MMDImageStampCoverView()
		{
			DefaultBorderPen0 = new Pen(new SolidColorBrush(Color.FromArgb(255, 64, 64, 64)), 1.0);
			DefaultBorderPen0.DashStyle = new DashStyle(new double[] { 4, 4 }, 0.0);
			DefaultBorderPen1 = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)), 1.0);
			DefaultBorderPen1.DashStyle = new DashStyle(new double[] { 4, 4 }, 4.0);
			SelectedBorderPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 72, 96, 114)), 1.0);
			SelectedBorderCornerBrush = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
			SelectedBorderCornerSize = 4.0;
			DefaultBorderPen0.Freeze();
			DefaultBorderPen1.Freeze();
			SelectedBorderPen.Freeze();
			SelectedBorderCornerBrush.Freeze();
		}

		#endregion

		#region Props

		public static DependencyProperty StampToProperty = DependencyProperty.Register(
			"StampTo", typeof(MMDStampTo), typeof(MMDImageStampCoverView), new PropertyMetadata(default(MMDStampTo), OnPropertyChanged_StampTo));
		public MMDStampTo StampTo
		{
			get { return (MMDStampTo)GetValue(StampToProperty); }
			set { SetValue(StampToProperty, value); }
		}
		private static void OnPropertyChanged_StampTo(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MMDImageStampCoverView)
				((MMDImageStampCoverView)d).OnStampToChanged(e);
		}
		/// <summary>
		/// Moves the Location listener from the old stamp to the new one, so only the current stamp
		/// can reposition this view, then applies the new stamp's placement at once.
		/// </summary>
		protected virtual void OnStampToChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is MMDStampTo)
				((MMDStampTo)e.OldValue).PropertyChanged -= OnStampToPropertyChanged;
			if (e.NewValue is MMDStampTo)
				((MMDStampTo)e.NewValue).PropertyChanged += OnStampToPropertyChanged;

			UpdateLocationAndVisual();
		}

		public static DependencyProperty ScaleProperty = DependencyProperty.Register(
			"Scale", typeof(double), typeof(MMDImageStampCoverView), new PropertyMetadata(1.0, OnPropertyChanged_Scale));
		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}
		private static void OnPropertyChanged_Scale(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MMDImageStampCoverView)
				((MMDImageStampCoverView)d).OnScaleChanged(e);
		}
		protected virtual void OnScaleChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateLocationAndVisual();
		}

		public static DependencyProperty IsEditingProperty = DependencyProperty.Register(
			"IsEditing", typeof(bool), typeof(MMDImageStampCoverView), new PropertyMetadata(false, OnPropertyChanged_IsEditing));
		public bool IsEditing
		{
			get { return (bool)GetValue(IsEditingProperty); }
			set { SetValue(IsEditingProperty, value); }
		}
		private static void OnPropertyChanged_IsEditing(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MMDImageStampCoverView)
				((MMDImageStampCoverView)d).OnIsEditingChanged(e);
		}
		protected virtual void OnIsEditingChanged(DependencyPropertyChangedEventArgs e)
		{

		}

		public static DependencyProperty IsSelectedProperty = DependencyProperty.Register(
			"IsSelected", typeof(bool), typeof(MMDImageStampCoverView), new PropertyMetadata(false, OnPropertyChanged_IsSelected));
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}
		private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MMDImageStampCoverView)
				((MMDImageStampCoverView)d).OnIsSelectedChanged(e);
		}
		protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateLocationAndVisual();
		}

		public static DependencyProperty MouseStatusProperty = DependencyProperty.Register(
			"MouseStatus", typeof(Enum_MMDImageStampMouseStatus), typeof(MMDImageStampCoverView), new PropertyMetadata(Enum_MMDImageStampMouseStatus.None, OnPropertyChanged_MouseStatus));
		public Enum_MMDImageStampMouseStatus MouseStatus
		{
			get { return (Enum_MMDImageStampMouseStatus)GetValue(MouseStatusProperty); }
			set { SetValue(MouseStatusProperty, value); }
		}
		private static void OnPropertyChanged_MouseStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MMDImageStampCoverView)
				((MMDImageStampCoverView)d).OnMouseStatusChanged(e);
		}
		/// <summary>
		/// Chooses a cursor from the MouseStatus flags. The corner combinations are tested before
		/// the single edges because a corner sets two edge bits at once: top-left and bottom-right
		/// give the NW-SE arrow, and top-right and bottom-left give the NE-SW arrow. Without resize
		/// bits, any remaining flag shows a hand and None restores the default cursor.
		/// </summary>
		protected virtual void OnMouseStatusChanged(DependencyPropertyChangedEventArgs e)
		{
			if ((MouseStatus & Enum_MMDImageStampMouseStatus.Resize) != 0)
			{
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeLeft) != 0 && (MouseStatus & Enum_MMDImageStampMouseStatus.ResizeTop) != 0)
				{
					Cursor = Cursors.SizeNWSE;
					return;
				}
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeRight) != 0 && (MouseStatus & Enum_MMDImageStampMouseStatus.ResizeBottom) != 0)
				{
					Cursor = Cursors.SizeNWSE;
					return;
				}
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeRight) != 0 && (MouseStatus & Enum_MMDImageStampMouseStatus.ResizeTop) != 0)
				{
					Cursor = Cursors.SizeNESW;
					return;
				}
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeLeft) != 0 && (MouseStatus & Enum_MMDImageStampMouseStatus.ResizeBottom) != 0)
				{
					Cursor = Cursors.SizeNESW;
					return;
				}
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeLeft) != 0)
				{
					Cursor = Cursors.SizeWE;
					return;
				}
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeRight) != 0)
				{
					Cursor = Cursors.SizeWE;
					return;
				}
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeTop) != 0)
				{
					Cursor = Cursors.SizeNS;
					return;
				}
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeBottom) != 0)
				{
					Cursor = Cursors.SizeNS;
					return;
				}
			}
			else
			{
				if (MouseStatus != Enum_MMDImageStampMouseStatus.None)
				{
					Cursor = Cursors.Hand;
					return;
				}
				Cursor = null;
				return;
			}
		}

		#endregion

		#region State

		/// <summary>
		/// Places the view on its Canvas. Half a handle is subtracted because the handles drawn on
		/// the image edges stick out by half their size. With Location (10,20,100,50), Scale 2 and
		/// handle size 4, the view is placed at Left 18, Top 38. Does nothing until a stamp is set.
		/// </summary>
		protected void UpdateLocationAndVisual()
		{
			if (StampTo == null)
				return;

			Canvas.SetLeft(this, StampTo.Location.X * Scale - SelectedBorderCornerSize / 2.0);
			Canvas.SetTop(this, StampTo.Location.Y * Scale - SelectedBorderCornerSize / 2.0);
			InvalidateMeasure();
			InvalidateArrange();
			InvalidateVisual();
		}

		#endregion

		#region Visual

		/// <summary>
		/// Asks for the scaled stamp size plus one full handle size, giving half a handle of margin
		/// on each side. With the numbers above, 100×2+4 by 50×2+4 is 204×104.
		/// </summary>
		protected override Size MeasureOverride(Size sz)
		{
			if (StampTo == null)
				return (base.MeasureOverride(sz));

			return (new Size(
				StampTo.Location.Width * Scale + SelectedBorderCornerSize,
				StampTo.Location.Height * Scale + SelectedBorderCornerSize));
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			return (base.ArrangeOverride(arrangeBounds));
		}

		#endregion

		#region Lifetimes

		public MMDImageStampCoverView()
		{
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Looks up the enclosing viewer on each load, because the view can be re-parented
			// between loads. Without a viewer there are no bindings, and the mouse-down and
			// mouse-up handlers exit early.
			parent = this.FindAncestor<MMDImageViewer>();
			if (parent != null)
			{
				BindingOperations.SetBinding(
					this, IsEditingProperty, new Binding("IsEditing") { Source = parent, Mode = BindingMode.OneWay });
				BindingOperations.SetBinding(
					this, ScaleProperty, new Binding("Scale") { Source = parent, Mode = BindingMode.OneWay });
			}
		}

		/// <summary>
		/// Drops the bindings and the viewer reference, so an unloaded view no longer follows the
		/// old viewer's Scale or IsEditing.
		/// </summary>
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(this, IsEditingProperty);
			BindingOperations.ClearBinding(this, ScaleProperty);
			parent = null;
		}

		protected override void OnRender(DrawingContext ctx)
		{
			base.OnRender(ctx);// do not remove

			// Draws nothing until both the stamp and its image source exist.
			var ims = StampTo?.Stamp?.Source;
			if (ims == null)
				return;
			// The image rectangle starts half a handle in from the view's origin. With Scale 2,
			// handle size 4 and a 100×50 location, it is (2, 2, 198, 98).
			var rec = new Rect(
				SelectedBorderCornerSize / 2.0, SelectedBorderCornerSize / 2.0,
				StampTo.Location.Width * Scale - SelectedBorderCornerSize / 2.0, StampTo.Location.Height * Scale - SelectedBorderCornerSize / 2.0);
			ctx.DrawImage(ims, rec);
			if (IsSelected)
			{
				ctx.DrawRectangle(null, SelectedBorderPen, rec);
				// Draws eight handles, one per pair with i and j in -1..1, skipping the centre
				// pair. Each handle is centred on the rectangle's centre minus half its size times
				// i or j: i = 1 puts a handle on the left edge, i = 0 on the middle, and i = -1 on
				// the right edge. The result is four corner handles and four edge-midpoint
				// handles.
				for (int i = -1; i <= 1; i++)
					for (int j = -1; j <= 1; j++)
					{
						if (i == 0 && j == 0)
							continue;
						double cx = rec.X + rec.Width / 2.0 - rec.Width / 2.0 * i;
						double cy = rec.Y + rec.Height / 2.0 - rec.Height / 2.0 * j;
						ctx.DrawRectangle(
							SelectedBorderCornerBrush,
							null,
							new Rect(
								cx - SelectedBorderCornerSize / 2.0, cy - SelectedBorderCornerSize / 2.0,
								SelectedBorderCornerSize, SelectedBorderCornerSize));
					}
			}
			else
			{
				// When the stamp is not selected, both dashed pens trace the same rectangle; their
				// offset dash patterns interleave into a two-colour border.
				ctx.DrawRectangle(null, DefaultBorderPen0, rec);
				ctx.DrawRectangle(null, DefaultBorderPen1, rec);
			}
		}

		#endregion

		#region Actions

		/// <summary>
		/// Only Location changes move or resize the view; the stamp's other property changes are
		/// ignored here.
		/// </summary>
		private void OnStampToPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Location")
				UpdateLocationAndVisual();
		}

		/// <summary>
		/// Handles pointer movement in two modes. While the mouse is captured, it edits a copy of
		/// StampTo.Location and writes it back. The ResizeLeft or ResizeTop bit wins over the
		/// opposite edge when both are set. When the mouse is not captured, it only updates the
		/// hover flags.
		/// </summary>
		protected void IvMouse(MouseEventArgs e)
		{
			if (StampTo == null)
				return;
			var sp = e.GetPosition(this);
			if (this.IsMouseCaptured)
			{
				var rec = StampTo.Location;
				if ((MouseStatus & Enum_MMDImageStampMouseStatus.Resize) != 0)
				{
					if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeLeft) != 0)
					{
						// The pointer's offset from the image's left edge, converted to unscaled
						// units, becomes the amount the edge moves. The image's left edge sits
						// half a handle inside the view. With Scale 2, handle size 4 and sp.X =
						// 10, tx is (10-2)/2 = 4, so X grows by 4 and Width shrinks by 4. The
						// limit at rec.Width stops the width from going below zero.
						var tx = System.Math.Min((sp.X - SelectedBorderCornerSize / 2.0) / Scale, rec.Width);
						rec.Width -= tx;
						rec.X += tx;
					}
					else if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeRight) != 0)
					{
						// Measured from the right edge instead. A pointer left of that edge gives
						// a negative tx, which shrinks the width, and the limit at -rec.Width
						// stops it at zero.
						var tx = System.Math.Max((sp.X - ActualWidth + SelectedBorderCornerSize / 2.0) / Scale, -rec.Width);
						rec.Width += tx;
					}
					if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeTop) != 0)
					{
						var ty = System.Math.Min((sp.Y - SelectedBorderCornerSize / 2.0) / Scale, rec.Height);
						rec.Height -= ty;
						rec.Y += ty;
					}
					else if ((MouseStatus & Enum_MMDImageStampMouseStatus.ResizeBottom) != 0)
					{
						var ty = System.Math.Max((sp.Y - ActualHeight + SelectedBorderCornerSize / 2.0) / Scale, -rec.Height);
						rec.Height += ty;
					}
					// Shift keeps the image's width-to-height ratio by enlarging whichever side is
					// too short. For a 200×100 image (ratio 2) dragged to 60×40 (ratio 1.5), the
					// width becomes 40×2 = 80. Any other held modifier, such as Shift with Ctrl,
					// skips this step.
					if (Keyboard.PrimaryDevice.Modifiers == ModifierKeys.Shift)
					{
						var ims = StampTo.Stamp.Source;
						if (ims != null)
						{
							var lk0 = ims.Width / ims.Height;
							var lk1 = rec.Width / rec.Height;
							if (lk1 < lk0)
								rec.Width = rec.Height * lk0;
							else if (lk1 > lk0)
								rec.Height = rec.Width / lk0;
						}
					}
					StampTo.Location = rec;
				}
				else
				{
					// The grab point sp is in this view's coordinates. Each applied move shifts
					// the view by the same amount, so the pointer returns to near sp, and only the
					// new motion shows up in the next delta.
					rec.X += (sp.X - this.sp.X) / Scale;
					rec.Y += (sp.Y - this.sp.Y) / Scale;
					StampTo.Location = rec;
				}
			}
			else
			{
				// Each edge band is one handle wide and lies inside the view. If the view is
				// narrower than two handles, left beats right and top beats bottom. IsMouseOver is
				// always set while hovering.
				bool on_left = (sp.X >= 0 && sp.X <= SelectedBorderCornerSize);
				bool on_right = (sp.X >= ActualWidth - SelectedBorderCornerSize && sp.X <= ActualWidth);
				bool on_top = (sp.Y >= 0 && sp.Y <= SelectedBorderCornerSize);
				bool on_bottom = (sp.Y >= ActualHeight - SelectedBorderCornerSize && sp.Y <= ActualHeight);
				Enum_MMDImageStampMouseStatus msts = Enum_MMDImageStampMouseStatus.IsMouseOver;
				if (on_left)
					msts |= Enum_MMDImageStampMouseStatus.ResizeLeft;
				else if (on_right)
					msts |= Enum_MMDImageStampMouseStatus.ResizeRight;
				if (on_top)
					msts |= Enum_MMDImageStampMouseStatus.ResizeTop;
				else if (on_bottom)
					msts |= Enum_MMDImageStampMouseStatus.ResizeBottom;
				MouseStatus = msts;
			}
		}
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);// do not remove

			IvMouse(e);
		}
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);// do not remove

			// Clears every flag, which brings back the default cursor.
			MouseStatus = Enum_MMDImageStampMouseStatus.None;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);// do not remove

			IvMouse(e);
		}
		/// <summary>
		/// Only a left press while editing does anything. The first press on an unselected stamp
		/// only asks the viewer to select it. A press on a selected stamp records the grab point
		/// and captures the mouse, keeping any resize bits set while hovering. Those bits decide
		/// whether the following moves resize or drag.
		/// </summary>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);// do not remove

			if (parent == null) return;
			if (!IsEditing) return;
			if (e.ChangedButton == MouseButton.Left)
			{
				if (!IsSelected)
				{
					parent.SelectedStampView = this;
				}
				else
				{
					sp = e.GetPosition(this);
					MouseStatus |= Enum_MMDImageStampMouseStatus.IsMouseCaptured;
					this.CaptureMouse();
				}
			}
		}
		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);// do not remove

			if (parent == null) return;
			if (!IsEditing) return;
			if (e.ChangedButton == MouseButton.Left)
			{
				// Only removes the captured flag, so the hover and edge bits remain until the next
				// move updates them.
				if (this.IsMouseCaptured)
				{
					this.MouseStatus &= ~Enum_MMDImageStampMouseStatus.IsMouseCaptured;
					this.ReleaseMouseCapture();
				}
			}
		}

		#endregion

		#region Members

		public static Pen DefaultBorderPen0;
		public static Pen DefaultBorderPen1;
		public static Pen SelectedBorderPen;
		public static Brush SelectedBorderCornerBrush;
		/// <summary>
		/// Handle size in view pixels. It is not scaled, and it sets the view's margin, the image
		/// offset and the width of the edge hit bands.
		/// </summary>
		public static double SelectedBorderCornerSize;

		private MMDImageViewer parent = null;
		/// <summary>
		/// Pointer position at mouse-down, in this view's coordinates. Drag deltas are measured
		/// against it.
		/// </summary>
		private Point sp;

		#endregion
	}
}
