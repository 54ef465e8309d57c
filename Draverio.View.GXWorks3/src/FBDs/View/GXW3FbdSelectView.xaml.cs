/*
 * Places a selection marker over part of the selected diagram object. Each change to Selected,
 * SelectSubIndex, Position or IsFrozen reruns Update, and while IsFrozen is true Update leaves the
 * marker where it is. For a rectangle block, the sub-index chooses the part: 0 is the whole block,
 * 1 is EN, 2 is ENO, and higher values cover the inputs and then the outputs. For a route, only
 * sub-index 0, the start point, is handled.
 */
using Draverio.Common.Maths;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UI.Fonts;
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;

namespace Draverio.View.GXWorks3.FBDs.View
{
	public partial class GXW3FbdSelectView : UserControl
	{
		public GXW3FbdSelectView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// These are pixel margins around the target. Margin_Rect has a top margin of 12, so the
		/// box around a whole block extends further upward than to the other sides. The fields are
		/// static and are read at each Update.
		/// </summary>
		public static Thickness Margin_Rect = new Thickness(4, 12, 4, 4);
		public static Thickness Margin_RectIn = new Thickness(4, 4, 4, 4);
		public static Thickness Margin_PointAt = new Thickness(4, 4, 4, 4);

		public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(GXW3FbdObject), typeof(GXW3FbdSelectView), new PropertyMetadata(null, OnPropertyChanged_Selected));

		public GXW3FbdObject Selected { get => (GXW3FbdObject)GetValue(SelectedProperty); set => SetValue(SelectedProperty, value); }

		private static void OnPropertyChanged_Selected(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is GXW3FbdSelectView sender)
			{
				sender.OnSelectedChanged(e);
			}
		}

		protected virtual void OnSelectedChanged(DependencyPropertyChangedEventArgs e)
		{
			this.Update();
		}
		public static readonly DependencyProperty SelectSubIndexProperty = DependencyProperty.Register("SelectSubIndex", typeof(int), typeof(GXW3FbdSelectView), new PropertyMetadata(0, OnPropertyChanged_SelectSubIndex));

		public int SelectSubIndex { get => (int)GetValue(SelectSubIndexProperty); set => SetValue(SelectSubIndexProperty, value); }

		private static void OnPropertyChanged_SelectSubIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is GXW3FbdSelectView sender)
			{
				sender.OnSelectSubIndexChanged(e);
			}
		}

		protected virtual void OnSelectSubIndexChanged(DependencyPropertyChangedEventArgs e)
		{
			this.Update();
		}

		public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(IntPoint), typeof(GXW3FbdSelectView), new PropertyMetadata(new IntPoint(), OnPropertyChanged_Position));

		public IntPoint Position { get => (IntPoint)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }

		private static void OnPropertyChanged_Position(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is GXW3FbdSelectView sender)
			{
				sender.OnPositionChanged(e);
			}
		}

		protected virtual void OnPositionChanged(DependencyPropertyChangedEventArgs e)
		{
			this.Update();
		}

		/// <summary>
		/// Setting IsFrozen back to false also reruns Update, so the marker catches up with any
		/// selection changes made while it was frozen.
		/// </summary>
		public static readonly DependencyProperty IsFrozenProperty = DependencyProperty.Register("IsFrozen", typeof(bool), typeof(GXW3FbdSelectView), new PropertyMetadata(false, OnPropertyChanged_IsFrozen));

		public bool IsFrozen { get => (bool)GetValue(IsFrozenProperty); set => SetValue(IsFrozenProperty, value); }

		private static void OnPropertyChanged_IsFrozen(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is GXW3FbdSelectView sender)
			{
				sender.OnIsFrozenChanged(e);
			}
		}

		protected virtual void OnIsFrozenChanged(DependencyPropertyChangedEventArgs e)
		{
			this.Update();
		}
		public void Update()
		{
			if (IsFrozen)
			{
				return;
			}
			// As an example of the sub-index mapping, take a block with 2 inputs and 1 output.
			// Index 3 gives input row 2 and index 4 gives input row 3. Index 5 fails the input
			// test (5-3=2 is not less than 2) and gives output row 2+5-3-2=2 in column
			// rect.Width-1.
			if (Selected is GXW3FbdRect rect)
			{
				if (SelectSubIndex == 0)
				{ // rect
					this.PlaceSurround(Margin_Rect);
				}
				else if (SelectSubIndex == 1)
				{ // en
					this.PlaceInRect(Margin_RectIn, 0, 1);
				}
				else if (SelectSubIndex == 2)
				{ // eno
					// rect.Width - 1 is the rightmost unit column of the block, where ENO and the
					// outputs are located.
					this.PlaceInRect(Margin_RectIn, rect.Width - 1, 1);
				}
				else if((SelectSubIndex - 3) < rect.GetInputs().Count())
				{ // in
					this.PlaceInRect(Margin_RectIn, 0, 2 + SelectSubIndex - 3);
				}
				else
				{ // out
					this.PlaceInRect(Margin_RectIn, rect.Width - 1, 2 + SelectSubIndex - 3 - rect.GetInputs().Count());
				}
			}
			else if(Selected is GXW3FbdRoute route)
			{
				if (SelectSubIndex == 0)
				{ // point0
					this.PlaceAt(Margin_PointAt, route.X0, route.Y0);
				}
			}
		}

		protected void PlaceSurround(Thickness margin)
		{
			// Returns without moving the marker when Selected is not a GXW3FbdRectObject.
			if (!(Selected is GXW3FbdRectObject selected))
			{
				return;
			}
			// The box is the object's pixel rectangle grown by the margin on each side. For
			// example, X=2, UnitWidth=20, Width=3 and left and right margins of 4 give l=36 and
			// w=68.
			var l = selected.X * GXW3FbdView.UnitWidth - margin.Left;
			var u = selected.Y * GXW3FbdView.UnitHeight - margin.Top;
			var w = selected.Width * GXW3FbdView.UnitWidth + margin.Left + margin.Right;
			var h = selected.Height * GXW3FbdView.UnitHeight + margin.Top + margin.Bottom;
			this.SetValue(Canvas.TopProperty, u);
			this.SetValue(Canvas.LeftProperty, l);
			this.Width = w;
			this.Height = h;
		}
		protected void PlaceInRect(Thickness margin, int x, int y)
		{
		}
		protected void PlaceAt(Thickness margin, int x, int y)
		{
		}
	}
}
