/*
 * Draws a clickable preview tile for a route theme: a square standing for the material turns about
 * its centre while a circle standing for the knife sweeps back and forth, horizontally or
 * vertically depending on Theme, with a caption underneath. The static constructor builds shared
 * frozen brushes and pens once, and each instance prepares a looping storyboard that drives Tick
 * from 0 to TickMax. Hovering swaps the brushes, restarts the storyboard and uses the opaque pens,
 * while leaving pauses it. Every Tick change invalidates the visual, so OnRender runs once per
 * animation frame.
 */
namespace Draverio.View.UDVs.Visuals
{
	using Draverio.Common.UDVs.Objects;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;

	/// <summary>
	/// UDV编辑器中主题按钮。
	/// </summary>
	public class UDVRouteThemeButton : Control
	{
		/// <summary>
		/// 字库
		/// </summary>
		public static Typeface Text_Typeface;
		/// <summary>
		/// 偏移背景，默认。
		/// </summary>
		public static Brush Background_Default;
		/// <summary>
		/// 偏移背景，鼠标划过。
		/// </summary>
		public static Brush Background_MouseOver;
		/// <summary>
		/// 边框，默认。
		/// </summary>
		public static Brush BorderBrush_Default;
		/// <summary>
		/// 边框，鼠标划过。
		/// </summary>
		public static Brush BorderBrush_MouseOver;
		/// <summary>
		/// 刀具颜色。
		/// </summary>
		public static Pen Pen_Knife;
		/// <summary>
		/// 物料颜色。
		/// </summary>
		public static Pen Pen_Material;
		/// <summary>
		/// 刀具颜色。
		/// </summary>
		public static Pen Pen_Knife_Active;
		/// <summary>
		/// 物料颜色。
		/// </summary>
		public static Pen Pen_Material_Active;

		/// <summary>
		/// 主题依赖属性
		/// </summary>
		public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register("Theme", typeof(Enum_RouteTheme), typeof(UDVRouteThemeButton), new PropertyMetadata(Enum_RouteTheme.KnifeHorizontalMove_MaterialRotate));

		/// <summary>
		/// 刀具旋转角依赖属性
		/// </summary>
		public static readonly DependencyProperty TickProperty = DependencyProperty.Register("Tick", typeof(int), typeof(UDVRouteThemeButton), new PropertyMetadata(0));

		/// <summary>
		/// 刀具旋转角最大值依赖属性
		/// </summary>
		public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register("TickMax", typeof(int), typeof(UDVRouteThemeButton), new PropertyMetadata(100));

		/// <summary>
		/// 点击委托
		/// </summary>
		public event RoutedEventHandler Click;

		/// <summary>
		/// Each brush and pen is assigned and then frozen, so it can no longer be changed and one
		/// instance can be shared by every button.
		/// </summary>
		static UDVRouteThemeButton()
		{
			Text_Typeface = new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
			Background_Default = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
			Background_MouseOver = new SolidColorBrush(Color.FromArgb(64, 255, 255, 255));
			BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
			BorderBrush_MouseOver = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
			// The normal pens use alpha 128 and the active pens use the same colours at alpha 255,
			// so the drawing brightens on hover.
			Pen_Knife = new Pen(new SolidColorBrush(Color.FromArgb(128, 114, 228, 139)), 1);
			Pen_Material = new Pen(new SolidColorBrush(Color.FromArgb(128, 252, 252, 252)), 1);
			Pen_Knife_Active = new Pen(new SolidColorBrush(Color.FromArgb(255, 114, 228, 139)), 1);
			Pen_Material_Active = new Pen(new SolidColorBrush(Color.FromArgb(255, 252, 252, 252)), 1);
			Background_Default.Freeze();
			Background_MouseOver.Freeze();
			BorderBrush_Default.Freeze();
			BorderBrush_MouseOver.Freeze();
			Pen_Knife.Freeze();
			Pen_Material.Freeze();
			Pen_Knife_Active.Freeze();
			Pen_Material_Active.Freeze();
		}

		/// <summary>
		/// 刀具的旋转动画
		/// </summary>
		private Int32Animation tick_anim;
		/// <summary>
		/// 刀具的旋转动画模拟器
		/// </summary>
		private Storyboard tick_storyboard;

		/// <summary>
		/// UDV编辑界面用户构建控件
		/// </summary>
		public UDVRouteThemeButton()
		{
			// The animation's end value is TickMax as it stands during construction; changing
			// TickMax later changes the drawing scale but not how far the animation counts.
			tick_anim = new Int32Animation(0, TickMax, new Duration(System.TimeSpan.FromSeconds(2)));
			tick_storyboard = new Storyboard();
			tick_storyboard.Children.Add(tick_anim);
			// Forever makes Tick jump back to 0 after each two-second run, which the drawing
			// formulas treat as the start of a new cycle.
			tick_storyboard.RepeatBehavior = RepeatBehavior.Forever;
			Storyboard.SetTargetProperty(tick_anim, new PropertyPath(TickProperty));
			Width = 200;
			Height = 240;
			Background = Background_Default;
			BorderBrush = BorderBrush_Default;
		}

		/// <summary>
		/// 主题
		/// </summary>
		public Enum_RouteTheme Theme
		{
			get => (Enum_RouteTheme)GetValue(ThemeProperty);
			set => SetValue(ThemeProperty, value);
		}

		/// <summary>
		/// 刀具旋转角
		/// </summary>
		public int Tick
		{
			get => (int)GetValue(TickProperty);
			set => SetValue(TickProperty, value);
		}

		/// <summary>
		/// 刀具旋转角最大值
		/// </summary>
		public int TickMax
		{
			get => (int)GetValue(TickMaxProperty);
			set => SetValue(TickMaxProperty, value);
		}

		/// <summary>
		/// 绘图实现函数。
		/// </summary>
		/// <param name="ctx">提供绘图上下文。</param>
		protected override void OnRender(DrawingContext ctx)
		{
			base.OnRender(ctx);

			double w = ActualWidth;
			double h = ActualHeight;
			// A new pen is built from the current BorderBrush on each render, so the frame follows
			// the hover brush swap.
			Pen p = new Pen(BorderBrush, 1);
			ctx.DrawRectangle(Background, p, new Rect(0, 0, w, h));

			// Only the two rotate themes draw content, and other Theme values leave just the
			// frame. The square at ((w-a)/2, a/2) with side a is centred on the pivot (w/2, a), so
			// it spins in place by Tick·360/TickMax degrees.
			if (Theme == Enum_RouteTheme.KnifeHorizontalMove_MaterialRotate)
			{
				// 绘制刀具和物料来展示旋转类路线
				double a = 100;// 方框边长
				double b = 50;// 刀具大小
				Pen mp = Pen_Material;
				Pen kp = Pen_Knife;
				if (IsMouseOver)
				{
					mp = Pen_Material_Active;
					kp = Pen_Knife_Active;
				}
				// 旋转物料
				ctx.PushTransform(new RotateTransform(Tick * 360.0 / TickMax, w / 2, a));
				// 绘制抽象物料，用方框描述。
				ctx.DrawRectangle(null, mp, new Rect((w - a) / 2, a * 0.5, a, a));
				// Pop ends the rotation, so the knife and caption are drawn upright. The knife
				// centre x is w - b/2 - |TickMax/2 - Tick|·(w-b)·2/TickMax. With w 200 and TickMax
				// 100 it is 25 at Tick 0, 175 at Tick 50 and 25 again at Tick 100, at a fixed y of
				// 175; TickMax/2 is integer division.
				ctx.Pop();
				// 绘制刀具
				ctx.DrawEllipse(null, kp, new Point(w - b / 2 - System.Math.Abs(TickMax / 2 - Tick) * (w - b) * 2.0 / TickMax, a * 1.5 + b / 2), b / 2, b / 2);
				// 文字
				FormattedText txt = new FormattedText(
					"刀具横切物料旋转", System.Threading.Thread.CurrentThread.CurrentUICulture,
					FlowDirection.LeftToRight, Text_Typeface, 12, Brushes.White);
				// The caption wraps at the control width and is then centred horizontally, 4
				// pixels above the bottom edge.
				txt.MaxTextWidth = w;
				ctx.DrawText(txt, new Point((w - txt.Width) / 2, h - txt.Height - 4));
			}
			else if (Theme == Enum_RouteTheme.KnifeVerticalMove_MaterialRotate)
			{
				// 绘制刀具和物料来展示旋转类路线
				double a = 100;// 方框边长
				double b = 50;// 刀具大小
				Pen mp = Pen_Material;
				Pen kp = Pen_Knife;
				if (IsMouseOver)
				{
					mp = Pen_Material_Active;
					kp = Pen_Knife_Active;
				}
				// 旋转物料
				ctx.PushTransform(new RotateTransform(Tick * 360.0 / TickMax, w / 2, a));
				// 绘制抽象物料，用方框描述。
				ctx.DrawRectangle(null, mp, new Rect((w - a) / 2, a * 0.5, a, a));
				// Here the knife stays at x (w-b)/2 and moves vertically instead: y is 175 +
				// 100·|TickMax/2 - Tick|/TickMax with these sizes, giving 225 at Tick 0, 175 at
				// Tick 50 and 225 at Tick 100.
				ctx.Pop();
				// 绘制刀具
				ctx.DrawEllipse(null, kp, new Point((w - b) / 2, a * 1.5 + b / 2 + b * 2.0 * System.Math.Abs(TickMax / 2 - Tick) / TickMax), b / 2, b / 2);
				// 文字
				FormattedText txt = new FormattedText(
					"刀具竖切物料旋转", System.Threading.Thread.CurrentThread.CurrentUICulture,
					FlowDirection.LeftToRight, Text_Typeface, 12, Brushes.White);
				txt.MaxTextWidth = w;
				ctx.DrawText(txt, new Point((w - txt.Width) / 2, h - txt.Height - 4));
			}
		}

		/// <summary>
		/// 当渲染尺寸改变时被触发。
		/// </summary>
		/// <param name="sizeInfo">尺寸信息。</param>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			InvalidateVisual();
		}

		/// <summary>
		/// 当属性值改变时被触发。
		/// </summary>
		/// <param name="e">属性改变事件信息</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == ThemeProperty
				|| e.Property == TickProperty
				|| e.Property == TickMaxProperty
				)
			{
				// Tick changes on every animation frame, so this invalidation is what makes the
				// animation visible.
				InvalidateVisual();
			}

			if (e.Property == IsMouseOverProperty)
			{
				if (IsMouseOver)
				{
					Background = Background_MouseOver;
					BorderBrush = BorderBrush_MouseOver;
					// Begin restarts the storyboard from Tick 0 on each entry, and the true
					// argument keeps it controllable so that Pause can act on it; leaving holds
					// the square and knife where they were.
					tick_storyboard.Begin(this, true);
				}
				else
				{
					Background = Background_Default;
					BorderBrush = BorderBrush_Default;
					tick_storyboard.Pause(this);
				}
				// Redraw so that OnRender picks the active or normal pens for the new IsMouseOver
				// state.
				InvalidateVisual();
			}
		}

		/// <summary>
		/// 当鼠标左键抬起时触发此事件。
		/// </summary>
		/// <param name="e">鼠标事件参数。</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			// Click receives the mouse event arguments themselves as its routed arguments, after
			// the base handling.
			Click?.Invoke(this, e);
		}
	}
}
