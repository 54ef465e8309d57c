/*
 * A WPF overlay that highlights a rectangular spot inside a bounded area, fading it in or out and
 * sliding it between two positions over a count of ticks. A message rectangle with a connecting
 * line is placed beside the spot, or the user drags it by its title. When the animation carries a
 * direction, a single move button is shown at that edge instead. Callers set Core, Anim, Tick and
 * TickMax and then call UpdateTick; none of the property-changed handlers redraw anything
 * themselves. Dragging writes RectPosition, and assigning a new Core clears it so placement
 * returns to automatic.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.UI;
using Draverio.Common.UI.Themes;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Draverio.View.Programs.Ladders.SpotBoards
{
	public partial class LadSpotBoard : UserControl, ILadSpotBoardView
	{
		/// <summary>
		/// Four arrow images loaded from the assembly's resources; the static constructor freezes
		/// them so every board instance, on any thread, can share them read-only.
		/// </summary>
		public static readonly ImageSource Icon_Left = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/Previous.png", UriKind.RelativeOrAbsolute));
		public static readonly ImageSource Icon_Right = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/Next.png", UriKind.RelativeOrAbsolute));
		public static readonly ImageSource Icon_Up = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/Up.png", UriKind.RelativeOrAbsolute));
		public static readonly ImageSource Icon_Down = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/Down.png", UriKind.RelativeOrAbsolute));

		static LadSpotBoard()
		{
			Icon_Left.Freeze();
			Icon_Right.Freeze();
			Icon_Up.Freeze();
			Icon_Down.Freeze();
		}
		public LadSpotBoard()
		{
			this.InitializeComponent();
			// The move button's click is turned into this board's ScrollCenter event.
			this.UI_Move.BN_Move.Click += this.BN_Move_Click;
		}

		#region CoreProperty
		/// <summary>
		/// Registered as the concrete LadSpotBoardCore type; changing it resets the dragged
		/// rectangle position.
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(LadSpotBoardCore), typeof(LadSpotBoard), new PropertyMetadata(null, OnPropertyChanged_Core));
		public LadSpotBoardCore Core { get { return (LadSpotBoardCore)this.GetValue(LadSpotBoard.CoreProperty); } set { this.SetValue(LadSpotBoard.CoreProperty, value); } }
		ILadSpotBoardCore ILadSpotBoardView.Core
		{
			get => this.Core;
			// Because of the `as` cast, an ILadSpotBoardCore of any other class is stored as null.
			set => this.Core = value as LadSpotBoardCore;
		}
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadSpotBoard ws) ws.OnCoreChanged(e);
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			// A new message starts in automatic placement instead of keeping the spot where the
			// previous one was dragged.
			this.RectPosition = null;
		}
		#endregion CoreProperty
		#region AnimProperty
		/// <summary>
		/// The default Anim is one instance created once and shared by every board that has not set
		/// its own, so changing its fields in place affects all of them.
		/// </summary>
		public static readonly DependencyProperty AnimProperty = DependencyProperty.Register("Anim", typeof(LadSpotBoardAnim), typeof(LadSpotBoard), new PropertyMetadata(new LadSpotBoardAnim(), OnPropertyChanged_Anim));
		public LadSpotBoardAnim Anim { get { return (LadSpotBoardAnim)this.GetValue(LadSpotBoard.AnimProperty); } set { this.SetValue(LadSpotBoard.AnimProperty, value); } }
		ILadSpotBoardAnim ILadSpotBoardView.Anim
		{
			get => this.Anim;
			set => this.Anim = value as LadSpotBoardAnim;
		}
		private static void OnPropertyChanged_Anim(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadSpotBoard ws) ws.OnAnimChanged(e);
		}
		protected virtual void OnAnimChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion AnimProperty
		#region RectPositionProperty
		public static readonly DependencyProperty RectPositionProperty = DependencyProperty.Register("RectPosition", typeof(LadSpotBoardRectPosition), typeof(LadSpotBoard), new PropertyMetadata(null, OnPropertyChanged_RectPosition));
		public LadSpotBoardRectPosition RectPosition { get { return (LadSpotBoardRectPosition)this.GetValue(LadSpotBoard.RectPositionProperty); } set { this.SetValue(LadSpotBoard.RectPositionProperty, value); } }
		ILadSpotBoardRectPosition ILadSpotBoardView.RectPosition
		{
			get => this.RectPosition;
			set => this.RectPosition = value as LadSpotBoardRectPosition;
		}
		private static void OnPropertyChanged_RectPosition(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadSpotBoard ws) ws.OnRectPositionChanged(e);
		}
		protected virtual void OnRectPositionChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion RectPositionProperty
		#region TickProperty
		/// <summary>
		/// Tick and TickMax both default to 20; UpdateTick divides by TickMax, so it needs to be
		/// nonzero.
		/// </summary>
		public static readonly DependencyProperty TickProperty = DependencyProperty.Register("Tick", typeof(int), typeof(LadSpotBoard), new PropertyMetadata(20, OnPropertyChanged_Tick));
		public int Tick { get { return (int)this.GetValue(LadSpotBoard.TickProperty); } set { this.SetValue(LadSpotBoard.TickProperty, value); } }
		private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadSpotBoard ws) ws.OnTickChanged(e);
		}
		protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion TickProperty
		#region TickMaxProperty
		public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register("TickMax", typeof(int), typeof(LadSpotBoard), new PropertyMetadata(20, OnPropertyChanged_TickMax));
		public int TickMax { get { return (int)this.GetValue(LadSpotBoard.TickMaxProperty); } set { this.SetValue(LadSpotBoard.TickMaxProperty, value); } }
		private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadSpotBoard ws) ws.OnTickMaxChanged(e);
		}
		protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion TickMaxProperty
		#region IsDraggingProperty
		public static readonly DependencyProperty IsDraggingProperty = DependencyProperty.Register("IsDragging", typeof(bool), typeof(LadSpotBoard), new PropertyMetadata(false, OnPropertyChanged_IsDragging));
		/// <summary>
		/// The setter is private, so only the mouse handlers below start or end a drag.
		/// </summary>
		public bool IsDragging { get { return (bool)this.GetValue(LadSpotBoard.IsDraggingProperty); } private set { this.SetValue(LadSpotBoard.IsDraggingProperty, value); } }
		private static void OnPropertyChanged_IsDragging(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadSpotBoard ws) ws.OnIsDraggingChanged(e);
		}
		protected virtual void OnIsDraggingChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion IsDraggingProperty
		#region Method

		public void BindingCore(Binding binding)
		{
			BindingOperations.SetBinding(this, LadSpotBoard.CoreProperty, binding);
		}

		/// <summary>
		/// Reads the spot's bounds from the last layout pass, in this control's coordinates.
		/// </summary>
		public Rect GetActualSpot()
		{
			Point p = this.UI_Spot.TranslatePoint(new Point(0, 0), this);
			return new Rect(p.X, p.Y, this.UI_Spot.ActualWidth, this.UI_Spot.ActualHeight);
		}
		public Rect GetActualBoardZone()
		{
			Point p = this.UI_Rect.TranslatePoint(new Point(0, 0), this);
			return new Rect(p.X, p.Y, this.UI_Rect.ActualWidth, this.UI_Rect.ActualHeight);
		}
		/// <summary>
		/// The one place where Anim, Tick, TickMax and RectPosition are applied to the visuals; it
		/// must be called again after any of them changes.
		/// </summary>
		public void UpdateTick()
		{
			// Hides outright when there is no animation, or when a hide animation has reached its
			// last tick. With the defaults (Hide, Tick 20, TickMax 20) a new board starts
			// hidden.
			if (
				(this.Anim == null) ||
				(this.Anim.E == Enum_LadSpotBoardAnim.Hide) && (this.Tick == this.TickMax))
			{
				this.Visibility = Visibility.Hidden;
				return;
			}
			// Boundary gives the board's own size and position on its parent Canvas; w and h then
			// drive all the placement below.
			double w, h;
			{
				Rect r = this.Anim.Boundary;
				w = r.Width;
				h = r.Height;
			}
			Canvas.SetLeft(this, this.Anim.Boundary.X);
			Canvas.SetTop(this, this.Anim.Boundary.Y);
			this.Width = w;
			this.Height = h;
			this.Visibility = Visibility.Visible;
			// Show fades in and Hide fades out; e.g. Tick 5 of 20 gives opacity 0.25 for Show and
			// 0.75 for Hide, and any other state is fully opaque.
			if (this.Anim.E == Enum_LadSpotBoardAnim.Show)
				this.Opacity = (double)this.Tick / this.TickMax;
			else if (this.Anim.E == Enum_LadSpotBoardAnim.Hide)
				this.Opacity = (double)(this.TickMax - this.Tick) / this.TickMax;
			else this.Opacity = 1.0;
			double left, top, width, height;
			// Linear interpolation from Spot0 to Spot1; e.g. Spot0.X 100, Spot1.X 300, Tick 5,
			// TickMax 20 gives 200 * 5 / 20 + 100 = 150.
			left = (this.Anim.Spot1.X - this.Anim.Spot0.X) * this.Tick / this.TickMax + this.Anim.Spot0.X;
			top = (this.Anim.Spot1.Y - this.Anim.Spot0.Y) * this.Tick / this.TickMax + this.Anim.Spot0.Y;
			width = (this.Anim.Spot1.Width - this.Anim.Spot0.Width) * this.Tick / this.TickMax + this.Anim.Spot0.Width;
			height = (this.Anim.Spot1.Height - this.Anim.Spot0.Height) * this.Tick / this.TickMax + this.Anim.Spot0.Height;
			Canvas.SetLeft(this.UI_Spot, left);
			Canvas.SetTop(this.UI_Spot, top);
			this.UI_Spot.Width = width;
			this.UI_Spot.Height = height;
			// Spot, line and message rectangle are shown only when there is no direction;
			// otherwise only the move button is shown.
			this.UI_Spot.Visibility = this.UI_Line.Visibility = this.UI_Rect.Visibility = (this.Anim.Dir1 == Enum_LadSpotDirection.None) ? Visibility.Visible : Visibility.Hidden;
			// Caps the rectangle at half the board less 16, with a floor of 32; a 400-wide board
			// gives 184, an 80-wide board gives 32.
			this.UI_Rect.MaxWidth = Math.Max(32, w / 2 - 16);
			this.UI_Rect.MaxHeight = Math.Max(32, h / 2 - 16);
			// A dragged position wins. Otherwise: a spot whose left edge is in the right half gets
			// the rectangle up and to its left, a spot wholly in the left half gets it up and to
			// its right, and a spot across the middle gets it above when in the lower half, else
			// below, always with a 32 gap.
			if (this.RectPosition != null)
			{
				Canvas.SetLeft(this.UI_Rect, (this.RectPosition).P.X);
				Canvas.SetTop(this.UI_Rect, (this.RectPosition).P.Y);
			}
			else if (left >= w / 2)
			{
				// ActualWidth and ActualHeight come from the previous layout, so a rectangle not
				// yet measured is placed as if it had zero size.
				Canvas.SetLeft(this.UI_Rect, left - this.UI_Rect.ActualWidth - 32);
				Canvas.SetTop(this.UI_Rect, Math.Max(0, top - this.UI_Rect.ActualHeight - 32));
			}
			else if (left + width <= w / 2)
			{
				Canvas.SetLeft(this.UI_Rect, left + width + 32);
				Canvas.SetTop(this.UI_Rect, Math.Max(0, top - this.UI_Rect.ActualHeight - 32));
			}
			else if (top >= h / 2)
			{
				Canvas.SetLeft(this.UI_Rect, Math.Max(0, left - this.UI_Rect.ActualWidth - 32));
				Canvas.SetTop(this.UI_Rect, top - this.UI_Rect.ActualHeight - 32);
			}
			else
			{
				Canvas.SetLeft(this.UI_Rect, Math.Max(0, left - this.UI_Rect.ActualWidth - 32));
				Canvas.SetTop(this.UI_Rect, top + height + 32);
			}
			{
				// Draws the line from the rectangle's side facing the spot to the spot; if they
				// overlap on both axes the line collapses to a zero-length segment at the origin.
				double x = Canvas.GetLeft(this.UI_Rect);
				double y = Canvas.GetTop(this.UI_Rect);
				double dw = this.UI_Rect.ActualWidth;
				double dh = this.UI_Rect.ActualHeight;
				if (x + dw <= left)
				{
					this.UI_Line.X1 = x + dw;
					this.UI_Line.Y1 = y + dh / 2;
					this.UI_Line.X2 = left;
					this.UI_Line.Y2 = top + height / 2;
				}
				else if (x >= left + width)
				{
					this.UI_Line.X1 = x;
					this.UI_Line.Y1 = y + dh / 2;
					this.UI_Line.X2 = left + width;
					this.UI_Line.Y2 = top + height / 2;
				}
				else if (y + dh <= top)
				{
					// Here the line ends at the spot's top-right corner, and in the next case at
					// its bottom-right corner, not at an edge midpoint.
					this.UI_Line.X1 = x + dw / 2;
					this.UI_Line.Y1 = y + dh;
					this.UI_Line.X2 = left + width;
					this.UI_Line.Y2 = top;
				}
				else if (y >= top + height)
				{
					this.UI_Line.X1 = x + dw / 2;
					this.UI_Line.Y1 = y;
					this.UI_Line.X2 = left + width;
					this.UI_Line.Y2 = top + height;
				}
				else
				{
					this.UI_Line.X1 = 0;
					this.UI_Line.Y1 = 0;
					this.UI_Line.X2 = 0;
					this.UI_Line.Y2 = 0;
				}
			}
			this.UI_Move.Visibility = (this.Anim.Dir1 != Enum_LadSpotDirection.None) ? Visibility.Visible : Visibility.Hidden;
			// Vertical movement lays the button out horizontally and horizontal-only movement lays
			// it out vertically; with no direction the orientation stays as it was.
			if ((this.Anim.Dir1 & (Enum_LadSpotDirection.Up | Enum_LadSpotDirection.Down)) != 0) this.UI_Move.SP_Main.Orientation = Orientation.Horizontal;
			else if ((this.Anim.Dir1 & (Enum_LadSpotDirection.Left | Enum_LadSpotDirection.Right)) != 0) this.UI_Move.SP_Main.Orientation = Orientation.Vertical;
			// The button sits on the edge named by Dir1 and is centred on the other axis; Up wins
			// over Down and Left over Right when both bits are set.
			if ((this.Anim.Dir1 & Enum_LadSpotDirection.Up) != 0) Canvas.SetTop(this.UI_Move, 0);
			else if ((this.Anim.Dir1 & Enum_LadSpotDirection.Down) != 0) Canvas.SetTop(this.UI_Move, h - this.UI_Move.ActualHeight);
			else Canvas.SetTop(this.UI_Move, (h - this.UI_Move.ActualHeight) / 2);
			if ((this.Anim.Dir1 & Enum_LadSpotDirection.Left) != 0) Canvas.SetLeft(this.UI_Move, 0);
			else if ((this.Anim.Dir1 & Enum_LadSpotDirection.Right) != 0) Canvas.SetLeft(this.UI_Move, w - this.UI_Move.ActualWidth);
			else Canvas.SetLeft(this.UI_Move, (w - this.UI_Move.ActualWidth) / 2);
			// Icon priority is Up, Down, Left, Right; with no direction bit set the previous icon
			// stays.
			if ((this.Anim.Dir1 & Enum_LadSpotDirection.Up) != 0) this.UI_Move.IM_Icon.Source = Icon_Up;
			else if ((this.Anim.Dir1 & Enum_LadSpotDirection.Down) != 0) this.UI_Move.IM_Icon.Source = Icon_Down;
			else if ((this.Anim.Dir1 & Enum_LadSpotDirection.Left) != 0) this.UI_Move.IM_Icon.Source = Icon_Left;
			else if ((this.Anim.Dir1 & Enum_LadSpotDirection.Right) != 0) this.UI_Move.IM_Icon.Source = Icon_Right;
			// Checked on every call, so a theme change shows up on the next tick; a missing theme
			// counts as light.
			if (MUITheme.Now?.IsBackgroundDark == true)
			{
				this.UI_Spot.BorderBrush = Brushes.White;
				this.UI_Line.Stroke = Brushes.White;
			}
			else
			{
				this.UI_Spot.BorderBrush = Brushes.Black;
				this.UI_Line.Stroke = Brushes.Black;
			}
		}

		/// <summary>
		/// Lets code that only knows the interface create a core of the concrete type this view
		/// accepts.
		/// </summary>
		public ILadSpotBoardCore CreateCore()
		{
			return new LadSpotBoardCore();
		}

		#endregion
		#region Events

		/// <summary>
		/// ScrollCenter is raised from the move button and ToolClick from the message rectangle,
		/// both with this board as the sender.
		/// </summary>
		public event RoutedEventHandler ScrollCenter;
		public event LadSpotBoardToolButtonClickEventHandler ToolClick;

		#endregion
		/// <summary>
		/// Every mouse move over the board is marked handled. While dragging, the new position is
		/// the rectangle's start plus the mouse offset: start (200,80), mouse from (100,50) to
		/// (130,40) gives (230,70). It appears only on the next UpdateTick.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			e.Handled = true;
			if (this.IsDragging)
			{
				Point p = e.GetPosition(this);
				this.RectPosition = new LadSpotBoardRectPosition(this.boardstart + (p - this.mousestart));
			}
		}
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			e.Handled = true;
			// Only a press on the rectangle's title bar starts a drag; capturing the mouse keeps
			// moves and the release arriving even outside the board.
			if (this.UI_Rect.BD_Title.IsMouseOver)
			{
				this.mousestart = e.GetPosition(this);
				this.boardstart = this.UI_Rect.TranslatePoint(new Point(0, 0), this);
				this.IsDragging = true;
				this.CaptureMouse();
			}
		}
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			// Releases the capture only if a drag was started, so stray button-ups change nothing.
			e.Handled = true;
			if (this.IsDragging)
			{
				this.ReleaseMouseCapture();
				this.IsDragging = false;
			}
		}

		private void BN_Move_Click(object sender, RoutedEventArgs e)
		{
			this.ScrollCenter?.Invoke(this, e);
		}
		/// <summary>
		/// Re-raises the rectangle's tool click as this board's ToolClick.
		/// </summary>
		private void UI_Rect_ToolClick(object sender, LadSpotBoardToolButtonClickEventArgs e)
		{
			this.ToolClick?.Invoke(this, e);
		}

		/// <summary>
		/// Mouse point and rectangle corner, both in this control's coordinates, recorded when a
		/// drag starts.
		/// </summary>
		private Point mousestart, boardstart;
	}
	/// <summary>
	/// Plain holder for one animation frame's inputs. The constructor defaults to Hide with no
	/// directions and empty rectangles, which, with the board's default Tick equal to TickMax,
	/// makes UpdateTick hide the board.
	/// </summary>
	public class LadSpotBoardAnim
		: ILadSpotBoardAnim
	{
		public LadSpotBoardAnim()
		{
			this.e = Enum_LadSpotBoardAnim.Hide;
			this.dir0 = Enum_LadSpotDirection.None;
			this.dir1 = Enum_LadSpotDirection.None;
			this.boundary = default(Rect);
			this.spot0 = default(Rect);
			this.spot1 = default(Rect);
		}

		public Enum_LadSpotBoardAnim E
		{
			get => this.e;
			set => this.e = value;
		}
		public Enum_LadSpotDirection Dir0
		{
			get => this.dir0;
			set => this.dir0 = value;
		}
		public Enum_LadSpotDirection Dir1
		{
			get => this.dir1;
			set => this.dir1 = value;
		}
		public Rect Boundary
		{
			get => this.boundary;
			set => this.boundary = value;
		}
		public Rect Spot0
		{
			get => this.spot0;
			set => this.spot0 = value;
		}
		public Rect Spot1
		{
			get => this.spot1;
			set => this.spot1 = value;
		}

		private Enum_LadSpotBoardAnim e;
		private Enum_LadSpotDirection dir0;
		private Enum_LadSpotDirection dir1;
		private Rect boundary;
		private Rect spot0, spot1;
	}
	/// <summary>
	/// Plain holder for one message's data: state, title, message text, coordinates, the objects it
	/// refers to and a text range in a target; each property just stores its value.
	/// </summary>
	public class LadSpotBoardCore
		: ILadSpotBoardCore
	{
		public LadSpotBoardCore()
		{
		}

		public Enum_LadSpotBoardCore E
		{
			get => this.e;
			set => this.e = value;
		}
		public ILad Lad
		{
			get => this.lad;
			set => this.lad = value;
		}
		public ILadNet Net
		{
			get => this.net;
			set => this.net = value;
		}
		public int X
		{
			get => this.x;
			set => this.x = value;
		}
		public int Y
		{
			get => this.y;
			set => this.y = value;
		}
		public string Title
		{
			get => this.title;
			set => this.title = value;
		}
		public string Message
		{
			get => this.message;
			set => this.message = value;
		}
		public ISTB TargetSTB
		{
			get => this.targetstb;
			set => this.targetstb = value;
		}
		public int TargetSTB_TextStart
		{
			get => this.targetstb_textstart;
			set => this.targetstb_textstart = value;
		}
		public int TargetSTB_TextCount
		{
			get => this.targetstb_textcount;
			set => this.targetstb_textcount = value;
		}

		private Enum_LadSpotBoardCore e;
		private ILad lad;
		private ILadNet net;
		private int x, y;
		private string title, message;
		private ISTB targetstb;
		private int targetstb_textstart, targetstb_textcount;
	}
	public partial class LadSpotBoardDirectonButton : UserControl
	{
		/// <summary>
		/// Update runs once with no core, so the brushes are set before any core is bound.
		/// </summary>
		public LadSpotBoardDirectonButton()
		{
			this.InitializeComponent();
			this.Update();
		}

		#region CoreProperty
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(LadSpotBoardCore), typeof(LadSpotBoardDirectonButton), new PropertyMetadata(null, OnPropertyChanged_Core));
		public LadSpotBoardCore Core { get { return (LadSpotBoardCore)this.GetValue(LadSpotBoardDirectonButton.CoreProperty); } set { this.SetValue(LadSpotBoardDirectonButton.CoreProperty, value); } }
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LadSpotBoardDirectonButton ws) ws.OnCoreChanged(e);
		}
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			this.Update();
		}
		#endregion CoreProperty
		/// <summary>
		/// Picks the border and title brushes from the core's state, then shows the core's title.
		/// </summary>
		public void Update()
		{
			Brush ob = LadSpotBoardRect.Brush_Out_Normal;
			Brush tb = LadSpotBoardRect.Brush_Title_Normal;
			// Either error state (Error, Exception) swaps the outer brush for the error brush, and the title
			// brush stays normal in both cases.
			if ((this.Core?.E == Enum_LadSpotBoardCore.Error) ||
				(this.Core?.E == Enum_LadSpotBoardCore.Exception))
			{
				ob = LadSpotBoardRect.Brush_Out_Error;
				tb = LadSpotBoardRect.Brush_Title_Normal;
			}
			this.BD_Out.BorderBrush = ob;
			this.BD_Out.Background = ob;
			this.BD_Text.Background = tb;
			// With a null core the text is left as it was.
			if (this.Core != null) this.TL_Text.Text = this.Core.Title;
		}
	}
	/// <summary>
	/// Holds a core before and after a change; both are fixed at construction and read-only
	/// afterwards.
	/// </summary>
	public class LadSpotBoardPair
	{
		public LadSpotBoardPair(LadSpotBoardCore _oldcore, LadSpotBoardCore _newcore)
		{
			this.oldcore = _oldcore;
			this.newcore = _newcore;
		}
		public LadSpotBoardCore OldCore { get => this.oldcore; }
		public LadSpotBoardCore NewCore { get => this.newcore; }
		private LadSpotBoardCore oldcore, newcore;
	}
}
