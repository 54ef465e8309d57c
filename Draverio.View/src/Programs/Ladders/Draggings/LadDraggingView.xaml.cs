/*
 * Lays out a drag preview for a ladder, STL or FBD unit by sizing and placing the UI_ line,
 * ellipse, rectangle, text block and path in code. Setting Core runs Update, which measures
 * everything in multiples of LadViewItem.UnitWidth and UnitHeight and picks a branch by the
 * interface Core implements. An object matching none of them, or one with a null Unit, leaves the
 * previous layout as it was. UpdateDashTick is a separate call that turns the object's dash
 * counter into DashOffset without relayout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;

namespace Draverio.View.Programs.Ladders.Draggings
{
	public partial class LadDraggingView : UserControl
	{
		public LadDraggingView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
			"Core", typeof(object), typeof(LadDraggingView),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		public object Core
		{
			get { return GetValue(CoreProperty); }
			set { SetValue(CoreProperty, value); }
		}

		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadDraggingView)
				((LadDraggingView)d).OnCoreChanged(e);
		}

		/// <summary>
		/// This class lays out again only here and through direct Update calls, so after changing
		/// the same object's Unit, call Update yourself.
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			Update();
		}

		public static readonly DependencyProperty DashOffsetProperty = DependencyProperty.Register(
			"DashOffset", typeof(int), typeof(LadDraggingView),
			new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_DashOffset)));

		public int DashOffset
		{
			get { return (int)GetValue(DashOffsetProperty); }
			set { SetValue(DashOffsetProperty, value); }
		}

		private static void OnPropertyChanged_DashOffset(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadDraggingView)
				((LadDraggingView)d).OnDashOffsetChanged(e);
		}

		protected virtual void OnDashOffsetChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		public void Update()
		{
			if (Core == null) return;
			double unitWidth = LadViewItem.UnitWidth;
			double unitHeight = LadViewItem.UnitHeight;
			double width = unitWidth;
			double height = unitHeight;
			if (Core is ILadDraggingObject)
			{
				var ladObj = (ILadDraggingObject)Core;
				if (ladObj.Unit == null) return;
				var unit = ladObj.Unit;
				width = unitWidth * unit.Width;
				// A ladder preview is unit.Width units wide and always three units tall; Width 2
				// gives 2*UnitWidth by 3*UnitHeight.
				height = unitHeight * 3;
				Width = width;
				Height = height;
				UI_Line.X1 = 0;
				// The line runs at mid height; for an output unit it stops at the horizontal
				// centre.
				UI_Line.X2 = unit.IsOutput ? width / 2 : width;
				UI_Line.Y1 = UI_Line.Y2 = height / 2;
				// Left 0.375w plus width 0.25w centres the ellipse: for w = 2*UnitWidth it spans
				// 0.75 to 1.25 UnitWidth around the centre at UnitWidth.
				Canvas.SetLeft(UI_Ellipse, width * 0.375);
				Canvas.SetTop(UI_Ellipse, unitHeight * 0.5);
				UI_Ellipse.Visibility = unit.Type.Shape.E == Enum_ILadUnitShape.Output ? Visibility.Visible : Visibility.Collapsed;
				UI_Ellipse.Width = width * 0.25;
				UI_Ellipse.Height = unitHeight * 2;
				// The clip is in the ellipse's own coordinates and keeps only the band from 0.5 to
				// 1.5 UnitHeight of its two-unit height, so only the curved sides show, one unit
				// tall, on the middle row.
				UI_Ellipse.Clip = new RectangleGeometry(new Rect(0, unitHeight * 0.5, width, unitHeight));
				if (unit.Type.Shape.E == Enum_ILadUnitShape.Input)
				{
					// Left 0.35w plus width 0.3w centres the bar; it is three units tall but
					// clipped to its middle unit, the same middle row as the ellipse.
					Canvas.SetLeft(UI_Rectangle, width * 0.35);
					Canvas.SetTop(UI_Rectangle, 0);
					UI_Rectangle.Visibility = Visibility.Visible;
					UI_Rectangle.Clip = new RectangleGeometry(new Rect(0, unitHeight, width, unitHeight));
					UI_Rectangle.Width = width * 0.3;
					UI_Rectangle.Height = height;
				}
				else if (unit.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
				{
					// Box outputs are inset 4 on each side and 1 at top and bottom, hence width-8
					// by height-2.
					Canvas.SetLeft(UI_Rectangle, 4);
					Canvas.SetTop(UI_Rectangle, 1);
					UI_Rectangle.Visibility = Visibility.Visible;
					UI_Rectangle.Clip = null;
					UI_Rectangle.Width = width - 8;
					UI_Rectangle.Height = height - 2;
				}
				else
				{
					// The clip is cleared in every non-Input branch so the Input clip does not
					// stay on the reused rectangle.
					UI_Rectangle.Visibility = Visibility.Hidden;
					UI_Rectangle.Clip = null;
				}
				if (unit.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
				{
					// Box outputs put their label top left with a 16,12 margin; every other shape
					// centres it.
					UI_TextBlock.VerticalAlignment = VerticalAlignment.Top;
					UI_TextBlock.HorizontalAlignment = HorizontalAlignment.Left;
					UI_TextBlock.Margin = new Thickness(16, 12, 0, 0);
				}
				else
				{
					UI_TextBlock.VerticalAlignment = VerticalAlignment.Center;
					UI_TextBlock.HorizontalAlignment = HorizontalAlignment.Center;
					UI_TextBlock.Margin = new Thickness(0);
				}
				// Known types get a short symbol, and the comparison forms carry a W, D or F
				// prefix. Any other type shows its name only for a box output and no text
				// otherwise.
				switch (unit.Type.E)
				{
					case Enum_ILadUnitType.LDI:
					case Enum_ILadUnitType.INV:
						UI_TextBlock.Text = "/";
						break;
					case Enum_ILadUnitType.LDIIM:
						UI_TextBlock.Text = "/|";
						break;
					case Enum_ILadUnitType.LDIM:
					case Enum_ILadUnitType.OUTIM:
						UI_TextBlock.Text = "|";
						break;
					case Enum_ILadUnitType.MEP:
					case Enum_ILadUnitType.LDP:
						UI_TextBlock.Text = "↑";
						break;
					case Enum_ILadUnitType.MEF:
					case Enum_ILadUnitType.LDF:
						UI_TextBlock.Text = "↓";
						break;
					case Enum_ILadUnitType.SET:
						UI_TextBlock.Text = "S";
						break;
					case Enum_ILadUnitType.INPUT_BU:
						UI_TextBlock.Text = "/↑";
						break;
					case Enum_ILadUnitType.INPUT_BD:
						UI_TextBlock.Text = "/↓";
						break;
					case Enum_ILadUnitType.RST:
						UI_TextBlock.Text = "R";
						break;
					case Enum_ILadUnitType.SETI:
						UI_TextBlock.Text = "SI";
						break;
					case Enum_ILadUnitType.RSTI:
						UI_TextBlock.Text = "RI";
						break;
					case Enum_ILadUnitType.LDWEQ:
						UI_TextBlock.Text = "W＝";
						break;
					case Enum_ILadUnitType.LDWNE:
						UI_TextBlock.Text = "W≠";
						break;
					case Enum_ILadUnitType.LDWGE:
						UI_TextBlock.Text = "W≥";
						break;
					case Enum_ILadUnitType.LDWLE:
						UI_TextBlock.Text = "W≤";
						break;
					case Enum_ILadUnitType.LDWG:
						UI_TextBlock.Text = "W＞";
						break;
					case Enum_ILadUnitType.LDWL:
						UI_TextBlock.Text = "W＜";
						break;
					case Enum_ILadUnitType.LDDEQ:
						UI_TextBlock.Text = "D＝";
						break;
					case Enum_ILadUnitType.LDDNE:
						UI_TextBlock.Text = "D≠";
						break;
					case Enum_ILadUnitType.LDDGE:
						UI_TextBlock.Text = "D≥";
						break;
					case Enum_ILadUnitType.LDDLE:
						UI_TextBlock.Text = "D≤";
						break;
					case Enum_ILadUnitType.LDDG:
						UI_TextBlock.Text = "D＞";
						break;
					case Enum_ILadUnitType.LDDL:
						UI_TextBlock.Text = "D＜";
						break;
					case Enum_ILadUnitType.LDFEQ:
						UI_TextBlock.Text = "F＝";
						break;
					case Enum_ILadUnitType.LDFNE:
						UI_TextBlock.Text = "F≠";
						break;
					case Enum_ILadUnitType.LDFGE:
						UI_TextBlock.Text = "F≥";
						break;
					case Enum_ILadUnitType.LDFLE:
						UI_TextBlock.Text = "F≤";
						break;
					case Enum_ILadUnitType.LDFG:
						UI_TextBlock.Text = "F＞";
						break;
					case Enum_ILadUnitType.LDFL:
						UI_TextBlock.Text = "F＜";
						break;
					default:
						if (unit.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
							UI_TextBlock.Text = unit.Type.Name;
						else
							UI_TextBlock.Text = string.Empty;
						break;
				}
				// The path is used only for the FBD base stub, so it is cleared and hidden here.
				UI_Path.Data = null;
				UI_Path.Visibility = Visibility.Hidden;
				return;
			}
			if (Core is IStlDraggingObject)
			{
				var stlObj = (IStlDraggingObject)Core;
				if (stlObj.Unit == null) return;
				var unit = stlObj.Unit;
				// An STL preview is one unit square: line and ellipse hidden, the rectangle
				// filling it, and the type name left-aligned and vertically centred.
				Width = width;
				Height = height;
				UI_Line.Visibility = Visibility.Hidden;
				UI_Ellipse.Visibility = Visibility.Hidden;
				Canvas.SetLeft(UI_Rectangle, 0);
				Canvas.SetTop(UI_Rectangle, 0);
				UI_Rectangle.Visibility = Visibility.Visible;
				UI_Rectangle.Clip = null;
				UI_Rectangle.Width = width;
				UI_Rectangle.Height = height;
				UI_TextBlock.Text = unit.Type.Name;
				UI_TextBlock.VerticalAlignment = VerticalAlignment.Center;
				UI_TextBlock.HorizontalAlignment = HorizontalAlignment.Left;
				UI_TextBlock.Margin = new Thickness(0);
				UI_Path.Data = null;
				UI_Path.Visibility = Visibility.Hidden;
				return;
			}
			if (Core is IFbdDraggingObject)
			{
				var fbdObj = (IFbdDraggingObject)Core;
				if (fbdObj.Unit == null) return;
				var unit = fbdObj.Unit;
				// An FBD preview is one unit wide and two tall; its line sits on the upper row (y
				// 0.5 UnitHeight) for a base unit and on the lower row (y 1.5 UnitHeight)
				// otherwise.
				height = unitHeight * 2;
				Width = width;
				Height = height;
				UI_Line.X1 = 0;
				UI_Line.X2 = width;
				if (unit.IsBase)
					UI_Line.Y1 = UI_Line.Y2 = unitHeight * 0.5;
				else
					UI_Line.Y1 = UI_Line.Y2 = unitHeight * 1.5;
				UI_Ellipse.Visibility = Visibility.Hidden;
				Canvas.SetLeft(UI_Rectangle, 4);
				Canvas.SetTop(UI_Rectangle, 1);
				UI_Rectangle.Visibility = Visibility.Visible;
				UI_Rectangle.Clip = null;
				UI_Rectangle.Width = width - 8;
				UI_Rectangle.Height = height - 2;
				UI_TextBlock.Text = unit.Type.Name;
				UI_TextBlock.VerticalAlignment = VerticalAlignment.Top;
				UI_TextBlock.HorizontalAlignment = HorizontalAlignment.Center;
				UI_TextBlock.Margin = new Thickness(0);
				// A base unit also gets an open, unfilled stroked segment on the lower row from x
				// 0 to half a unit width; the using block closes the geometry before it is
				// assigned.
				if (unit.IsBase)
				{
					var geometry = new StreamGeometry();
					using (var context = geometry.Open())
					{
						context.BeginFigure(new Point(0, unitHeight * 1.5), false, false);
						context.LineTo(new Point(unitWidth / 2, unitHeight * 1.5), true, false);
					}
					UI_Path.Data = geometry;
					UI_Path.Visibility = Visibility.Visible;
					return;
				}
				UI_Path.Data = null;
				UI_Path.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// DashOffset is DashTick*8/DashTickMax in integer division: tick 32 of 64 gives 4 and tick
		/// 63 gives 7, so ticks from 0 below the maximum map to 0 to 7. A DashTickMax of 0 throws
		/// DivideByZeroException. The three checks are independent, so an object implementing
		/// several of these interfaces ends up with the value from the last match.
		/// </summary>
		public void UpdateDashTick()
		{
			if (Core == null) return;
			if (Core is ILadDraggingObject)
			{
				var ladObj = (ILadDraggingObject)Core;
				DashOffset = ladObj.DashTick * 8 / ladObj.DashTickMax;
			}
			if (Core is IStlDraggingObject)
			{
				var stlObj = (IStlDraggingObject)Core;
				DashOffset = stlObj.DashTick * 8 / stlObj.DashTickMax;
			}
			if (Core is IFbdDraggingObject)
			{
				var fbdObj = (IFbdDraggingObject)Core;
				DashOffset = fbdObj.DashTick * 8 / fbdObj.DashTickMax;
			}
		}
	}
}
