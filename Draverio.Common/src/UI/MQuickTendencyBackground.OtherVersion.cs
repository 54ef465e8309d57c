/*
 * Draws the frame and scale behind an MQuickTendencyBox: a rounded rectangle over the box's area
 * inside its Padding, dashed grid lines, and value labels taken from the box's LogicalViewport.
 * The control looks up its owning box when loaded and drops it when unloaded, and OnRender returns
 * at once while no box is known, so drawing only happens between those two events. A static
 * RenderMethod hook can take over the drawing for every instance. The frame and text brushes are
 * read from MUIGlobal.Now on every render, while the dashed pen is built once, with the shade
 * chosen when the type is first initialised.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters;
using Draverio.Common.UI.Themes;
using Draverio.Extensions.Interfaces;
using Draverio.UDVs;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xaml;

namespace Draverio.Common.UI
{
	/// ---------------------------------------------------------------------------
	/// <summary>
	/// 在MQuickTendencyBox的坐标轴上打出刻度
	/// </summary>
	/// ---------------------------------------------------------------------------
	public class MQuickTendencyBackground : UserControl
	{
		#region Pen与Brush等

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// Pen:虚线
		/// </summary>
		/// ---------------------------------------------------------------------------
		private static Pen Virt_Pen = new Pen(Virt_Brush, 0.75) { DashStyle = new DashStyle(new double[] { 4, 4 }, 0) };

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// Brush:虚线
		/// </summary>
		/// ---------------------------------------------------------------------------
		private static Brush Virt_Brush
		{
			// Each read builds a new brush: gray 160 on a light background and 128 on a dark one,
			// and the light shade when no theme is current. The Virt_Pen initialiser reads it, so
			// that pen keeps the shade of whatever theme is active at that moment.
			get
			{
				bool _IsDark = MUITheme.Now?.IsBackgroundDark ?? false;
				if (!_IsDark)
				{
					return new SolidColorBrush(new Color { A = 255, R = 160, G = 160, B = 160 });
				}
				return new SolidColorBrush(new Color { A = 255, R = 128, G = 128, B = 128 });
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// Brush:边线
		/// </summary>
		/// ---------------------------------------------------------------------------
		private static Brush Border_Brush
		{
			// Shares ToolBarForeground with the label brush, so the frame and the text always take
			// the same colour.
			get
			{
				return MUIGlobal.Now.ToolBarForeground;
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// Brush:背景
		/// </summary>
		/// ---------------------------------------------------------------------------
		private static Brush Border_Background
		{
			// Fills the framed plot area before any grid line or label is drawn over it.
			get
			{
				return MUIGlobal.Now.ToolBarBackground;
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// Pen:边线
		/// </summary>
		/// ---------------------------------------------------------------------------
		private static Pen Border_Pen
		{
			// A new 1.5-wide pen is built on every read, so a changed ToolBarForeground shows on
			// the next render.
			get
			{
				return new Pen(Border_Brush, 1.5);
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// Typeface:字体
		/// </summary>
		/// ---------------------------------------------------------------------------
		private static Typeface Font_Typeface = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 字体大小
		/// </summary>
		/// ---------------------------------------------------------------------------
		private static double Font_Size = 9;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// Brush:字体
		/// </summary>
		/// ---------------------------------------------------------------------------
		private static Brush Font_Background
		{
			get
			{
				return MUIGlobal.Now.ToolBarForeground;
			}
		}

		#endregion





		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 本对象构造器
		/// </summary>
		/// ---------------------------------------------------------------------------
		public MQuickTendencyBackground()
		{
			// Stretching lets the control cover the whole box; all positions below come from the
			// box's size and Padding, not from this control's own size.
			this.VerticalAlignment = VerticalAlignment.Stretch;
			this.HorizontalAlignment = HorizontalAlignment.Stretch;
			// Loaded binds the owning box and Unloaded releases it. A control can be loaded again
			// after unloading, and each load looks the box up afresh.
			this.Loaded += this.OnLoaded;
			this.Unloaded += this.OnUnloaded;
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 渲染重定向
		/// </summary>
		/// ---------------------------------------------------------------------------
		public static Delegate_RenderMethod RenderMethod = null;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 重定向方法类型
		/// </summary>
		/// ---------------------------------------------------------------------------
		public delegate bool Delegate_RenderMethod(MQuickTendencyBox ui_box, MQuickTendencyBackground ui_bg, DrawingContext ctx);

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 自定义绘图
		/// </summary>
		/// ---------------------------------------------------------------------------
		protected override void OnRender(DrawingContext ctx)
		{
			base.OnRender(ctx);

			//---------------------------------------------
			//多重保底
			if (this.box == null) return;
			// A registered RenderMethod that returns true replaces all the drawing below, while a
			// null hook or a false result falls through to the built-in drawing. The hook runs
			// before the size checks, so it is also called for a box with no usable area.
			if (RenderMethod?.Invoke(this.box, this, ctx) ?? false) return;
			// Nothing is drawn when the box has no measured size, or when Padding leaves zero or
			// negative room; for example, a box 20 wide with Padding 10 on both sides draws
			// nothing.
			if (double.IsNaN(this.box.ActualWidth)) return;
			if (double.IsNaN(this.box.ActualHeight)) return;
			if (this.box.ActualWidth - this.box.Padding.Left - this.box.Padding.Right <= 0) return;
			if (this.box.ActualHeight - this.box.Padding.Top - this.box.Padding.Bottom <= 0) return;
			//---------------------------------------------
			var logic_viewport = this.box.LogicalViewport;
			// p0 and p1 are the top-left and bottom-right corners of the plot area; the loops
			// below reuse both variables as line ends.
			var p0 = new Point(this.box.Padding.Left, this.box.Padding.Top);
			var p1 = new Point(this.box.ActualWidth - this.box.Padding.Right, this.box.ActualHeight - this.box.Padding.Bottom);
			// The frame is drawn first so the grid lines and labels paint over it.
			ctx.DrawRoundedRectangle(Border_Background, Border_Pen, new Rect(p0, p1), 2, 2);
			//---------------------------------------------
			//画水平方面的坐标
			for (int ix = 0; ix < box.HorizontalDivision; ix++)
			{
				//计算坐标值
				double vx = logic_viewport.X + logic_viewport.Width * ix / box.HorizontalDivision;
				// The label is fixed-point with HorizontalFloatTail decimals, so a tail of 2 turns
				// 12.5 into "12.50". The loop covers ix below HorizontalDivision only: with 4
				// divisions over a viewport starting at 0 and 100 wide, the labels are 0, 25, 50
				// and 75, and the right edge gets no label.
				var text = string.Format("{0:f" + this.box.HorizontalFloatTail.ToString() + "}", vx);
				if (this.box.HorizontalFormatProvider != null)
				{
					// When a provider is set, its text replaces the fixed-point text.
					text = this.box.HorizontalFormatProvider.GetFormat(vx);
				}
				//生成格式化文本对象
				var formattext = new FormattedText(text, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Font_Typeface, Font_Size, Font_Background);
				//计算边线的两式端
				p0 = new Point(
					this.box.Padding.Left + (this.box.ActualWidth - this.box.Padding.Left - this.box.Padding.Right) * ix / box.HorizontalDivision,
					this.box.Padding.Top);
				// Each grid line is vertical, spanning the full plot height at fraction
				// ix/HorizontalDivision of the width. Its label is drawn with its left edge on the
				// line, 2 units below the line's bottom end.
				p1 = new Point(p0.X, this.box.ActualHeight - this.box.Padding.Bottom);
				//绘制线条,如果不是第一条则绘制虚线
				if (ix > 0)
				{
					// The ix = 0 line lies on the frame's left edge, so it is left to the border
					// pen.
					ctx.DrawLine(Virt_Pen, p0, p1);
				}
				//计算文本的位置
				p1.Y += 2;
				//绘制文本
				ctx.DrawText(formattext, p1);
			}
			//---------------------------------------------
			//画垂直方向的坐标
			for (int iy = 0; iy < box.VerticalDivision; iy++)
			{
				//计算坐标值
				double vy = logic_viewport.Y + logic_viewport.Height * iy / box.VerticalDivision;
				// Same formatting rule as the horizontal labels, using VerticalFloatTail and
				// VerticalFormatProvider.
				var text = string.Format("{0:f" + this.box.VerticalFloatTail.ToString() + "}", vy);
				if (this.box.VerticalFormatProvider != null)
				{
					text = this.box.VerticalFormatProvider.GetFormat(vy);
				}
				//生成格式化文本对象
				var formattext = new FormattedText(text, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Font_Typeface, Font_Size, Font_Background);
				//计算边线的两式端
				p0 = new Point(
					this.box.Padding.Left,
					this.box.Padding.Top + (this.box.ActualHeight - this.box.Padding.Top - this.box.Padding.Bottom) * (this.box.VerticalDivision - iy) / box.VerticalDivision);
				// Rows count from the bottom: iy = 0 is the bottom edge with value
				// logic_viewport.Y, so values grow upward. With 4 divisions over a plot area 200
				// high starting at Top 10, the line for iy = 1 sits at Y 160.
				p1 = new Point(this.box.ActualWidth - this.box.Padding.Right, p0.Y);
				//绘制线条,如果不是第一条则绘制虚线
				if (iy > 0)
				{
					// The iy = 0 line coincides with the frame's bottom edge and gets no dashed
					// line.
					ctx.DrawLine(Virt_Pen, p0, p1);
				}
				//计算文本的位置
				p0.X -= formattext.Width + 4;
				p0.Y -= formattext.Height;
				//绘制文本
				ctx.DrawText(formattext, p0);
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 本对象载入
		/// </summary>
		/// ---------------------------------------------------------------------------
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Finds the enclosing box through the visual tree. If none is found, OnRender keeps
			// returning early; InvalidateVisual requests a first render now that the box may be
			// known.
			this.box = this.FindAncestor<MQuickTendencyBox>();
			this.InvalidateVisual();
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 本对象卸载
		/// </summary>
		/// ---------------------------------------------------------------------------
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// With the box cleared, OnRender draws nothing and the reference to the owner is let
			// go while the control is detached.
			this.box = null;
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 控件大小发生变化
		/// </summary>
		/// ---------------------------------------------------------------------------
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			// Redraws on every size change, because OnRender computes all positions from the
			// current sizes.
			this.InvalidateVisual();
		}





		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 所属的MQuickTendencyBox
		/// </summary>
		/// ---------------------------------------------------------------------------
		private MQuickTendencyBox box;
	}
}
