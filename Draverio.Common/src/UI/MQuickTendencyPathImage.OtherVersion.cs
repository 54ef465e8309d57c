/*
 * Draws trend paths into a fixed 600x600 WriteableBitmap shown as an Image, and follows panning
 * and zooming between redraws by transforming the last drawn bitmap. The bitmap is created the
 * first time the control becomes visible, and until then every method returns at once. UpdateScale
 * puts a scale in transform slot 0 so the bitmap grows to cover a larger plot area. UpdateBitmap
 * redraws only after a change in size, viewport or paths, while UpdateBitmapForce erases the
 * columns painted last time and paints one vertical run per path per column. UpdateTransform then
 * maps the drawn viewport onto the current one through slot 1 and a clip.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters;
using Draverio.Extensions.Interfaces;
using Draverio.UDVs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xaml;

namespace Draverio.Common.UI
{
	/// ---------------------------------------------------------------------------
	/// <summary>
	/// 用于MQuickTendency快速绘图
	/// </summary>
	/// ---------------------------------------------------------------------------
	internal class MQuickTendencyPathImage : Image
	{
		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 本对象构造器
		/// </summary>
		/// ---------------------------------------------------------------------------
		public MQuickTendencyPathImage(MQuickTendencyBox _parent)
		{
			//获取各项参数
			this.parent = _parent;
			// Placeholder logical range, kept until the first forced redraw stores the parent's
			// viewport.
			this.logicalviewport = new Rect(0, 0, 100, 100);
			this.draweds = new List<Drawed>();
			this.transgroup = new TransformGroup();
			//生成转换
			this.transgroup.Children.Add(Transform.Identity);
			this.transgroup.Children.Add(Transform.Identity);
			//设置属性
			this.RenderTransform = this.transgroup;
			// Stretch.None keeps the image at the bitmap's own size, so all sizing comes from the
			// render transforms.
			this.Stretch = Stretch.None;
		}
		
		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 适应系数
		/// </summary>
		/// ---------------------------------------------------------------------------
		public double Scale
		{
			get
			{
				return this.scale;
			}
			set
			{
				// Setting the same value keeps the existing transform. A new value replaces slot 0
				// with a uniform scale; for example, 1.5 enlarges the bitmap by half on both axes.
				if (this.scale == value) return;
				this.scale = value;
				var xform = new ScaleTransform(this.scale, this.scale);
				this.transgroup.Children[0] = xform;
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 清除一个区间的数据
		/// </summary>
		/// ---------------------------------------------------------------------------
		private void ClearPixel(Drawed drawed)
		{
			//位图处理
			if (this.bitmap == null) return;
			// Zeroes every row from Y0 to Y1 inclusive in column X, which includes both
			// antialiased edge pixels recorded with the run.
			for (int iy = drawed.Y0; iy <= drawed.Y1; iy++)
			{
				this.ClearPixel(
					drawed.X,
					iy);
			}
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 清除指定像素
		/// </summary>
		/// ---------------------------------------------------------------------------
		unsafe private void ClearPixel(int ix, int iy)
		{
			//位图处理
			if (this.bitmap == null) return;
			// Byte offset of a Bgra32 pixel: the row times the stride, plus 4 bytes per column.
			// With a stride of 2400 (600 pixels), pixel (3, 2) starts at byte 4812. Callers must
			// keep ix and iy inside the bitmap and call this between Lock and Unlock, as
			// WriteableBitmap requires for back-buffer writes and AddDirtyRect.
			int i = iy * this.bitmap.BackBufferStride + ix * 4;
			byte* pixel = (byte*)this.bitmap.BackBuffer;
			byte* pixelB = pixel + i + 0;
			byte* pixelG = pixel + i + 1;
			byte* pixelR = pixel + i + 2;
			byte* pixelA = pixel + i + 3;
			*pixelB = *pixelG = *pixelR = *pixelA = 0;
			//通知成完成绘制
			this.bitmap.AddDirtyRect(new Int32Rect(ix, iy, 1, 1));
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 设置指定像素
		/// </summary>
		/// ---------------------------------------------------------------------------
		private unsafe void SetPixel(int ix, int iy, byte a, Color c)
		{
			// Writes colour c with its alpha scaled by the coverage a, so c.A 255 with a 128
			// stores alpha 128; R, G and B are stored unscaled. The same bounds and locking rules
			// as ClearPixel apply.
			if (this.bitmap == null) return;
			int i = iy * this.bitmap.BackBufferStride + ix * 4;
			byte* pixel = (byte*)this.bitmap.BackBuffer;
			byte* pixelB = pixel + i + 0;
			byte* pixelG = pixel + i + 1;
			byte* pixelR = pixel + i + 2;
			byte* pixelA = pixel + i + 3;
			*pixelA = (byte)(c.A * a / 0xff); *pixelR = c.R; *pixelG = c.G; *pixelB = c.B;
			//通知成完成绘制
			this.bitmap.AddDirtyRect(new Int32Rect(ix, iy, 1, 1));
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 更新图片(如果需要)
		/// </summary>
		/// ---------------------------------------------------------------------------
		public void UpdateBitmap()
		{
			// This is the cheap path: it only checks for a change and then hands the work to
			// UpdateBitmapForce.
			if (this.bitmap == null) return;
			if (this.parent == null) return;
			// While the parent is frozen nothing is redrawn and the previous image stays.
			if (this.parent.IsFreezed) return;
			var core = this.parent.Core;
			if (core == null) return;
			bool update = false;
			var actualwidth = this.parent.ActualWidth - this.parent.Padding.Left - this.parent.Padding.Right;
			var actualheight = this.parent.ActualHeight - this.parent.Padding.Top - this.parent.Padding.Bottom;
			// A negative plot size means Padding exceeds the parent, so nothing is drawn; a size
			// of zero passes.
			if (actualwidth < 0) return;
			if (actualheight < 0) return;
			update |= this.bitmap == null;
			// A plot size that differs from the last drawn actualviewport, or a parent viewport
			// that differs from the stored logicalviewport, forces a redraw.
			update |= this.bitmap != null && this.actualviewport.Width != actualwidth;
			update |= this.bitmap != null && this.actualviewport.Height != actualheight;
			update |= this.logicalviewport != this.parent.LogicalViewport;
			// Every path is checked. IsModified stays set until UpdateBitmapForce clears it.
			foreach (var model in core.Paths)
			{
				update |= model.IsModified;
			}
			if (!update) return;
			this.UpdateBitmapForce();
			return;
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 强制更新图片
		/// </summary>
		/// ---------------------------------------------------------------------------
		public void UpdateBitmapForce()
		{
			if (this.bitmap == null) return;
			if (this.parent == null) return;
			if (this.parent.IsFreezed) return;
			var core = this.parent.Core;
			if (core == null) return;

			//获取参数
			var actualwidth = this.parent.ActualWidth - this.parent.Padding.Left - this.parent.Padding.Right;
			var actualheight = this.parent.ActualHeight - this.parent.Padding.Top - this.parent.Padding.Bottom;
			if (actualwidth < 0) return;
			if (actualheight < 0) return;
			// Records what this redraw uses: UpdateBitmap compares against these values, and
			// UpdateTransform maps from them.
			this.logicalviewport = this.parent.LogicalViewport;
			this.actualviewport = new Rect(0, 0, actualwidth, actualheight);

			//将大小转换为位图单位
			double bitmap_w = actualwidth / this.Scale;
			double bitmap_h = actualheight / this.Scale;
			bitmap_w = Math.Min(bitmap_w, this.bitmap.PixelWidth - 1);
			bitmap_h = Math.Min(bitmap_h, this.bitmap.PixelHeight - 1);

			//取得位图大小
			int bitmap_iw = (int)bitmap_w + 1;
			int bitmap_ih = (int)bitmap_h + 1;

			//重置Path的更新状态
			foreach (var path in core.Paths)
			{
				path.IsModified = false;
			}

			//锁定位图,开始绘图
			this.bitmap.Lock();
			// Any exception while drawing is swallowed, leaving the columns drawn so far. The
			// bitmap is still unlocked and the transform still updated.
			try
			{
				//对之前被染色的区域重置
				foreach (var drawed in this.draweds)
				{
					// Only the pixels painted last time are erased, not the whole bitmap. Their
					// records are then dropped, and this pass rebuilds the list as it paints.
					this.ClearPixel(drawed);
				}
				this.draweds.Clear();

				//循环绘制
				for (int ix = 0; ix < bitmap_iw; ix++)
				{
					//计算逻辑区间
					double lx0 = this.logicalviewport.X + this.logicalviewport.Width * ix / bitmap_iw;
					// Column ix covers the logical x range from lx0 up to lx1; for a viewport
					// starting at 0 and 100 wide over 600 columns, column 0 covers 0 to about
					// 0.1667.
					double lx1 = this.logicalviewport.X + this.logicalviewport.Width * (ix + 1) / bitmap_iw;
					double ly0 = 0;
					double ly1 = 0;

					//绘制图形
					foreach (var path in core.Paths)
					{
						//获取区间内的最小和最大值
						bool success = path.GetMinAndMax(lx0, lx1,
							out ly0, out ly1);
						//可视区间检测
						if (!success) continue;
						// A path with no data in the column is skipped, as is a run lying wholly
						// above or below the viewport, treating ly0 as the lower and ly1 as the
						// upper value.
						if (ly0 > this.logicalviewport.Bottom) continue;
						if (ly1 < this.logicalviewport.Top) continue;

						//ly0和ly1两个坐标进行转换
						ly0 -= this.logicalviewport.Y;
						ly0 /= this.logicalviewport.Height;
						ly0 = 1 - ly0;
						ly0 *= bitmap_h;
						ly1 -= this.logicalviewport.Y;
						ly1 /= this.logicalviewport.Height;
						ly1 = 1 - ly1;
						ly1 *= bitmap_h;

						//翻转后ly0更大,进行交换
						double lt = ly0;
						ly0 = ly1;
						ly1 = lt;

						//计算边界
						int iy3 = (int)ly0 + 1;
						int iy4 = (int)ly1;
						byte alpha1 = (byte)((iy3 - ly0) * 0xff);
						byte alpha2 = (byte)((ly1 - iy4) * 0xff);

						//将区间限制在位图范围内
						iy3 = Math.Max(iy3, 0);
						iy4 = Math.Min(iy4, bitmap_ih - 1);

						//颜色转换
						var color = Colors.Black;
						if (path.Foreground is SolidColorBrush)
						{
							color = ((SolidColorBrush)path.Foreground).Color;
						}

						//添加标记缓存
						var drawed = new Drawed
						{
							X = ix,
							Y0 = Math.Max(0, iy3 - 1),
							Y1 = Math.Min(bitmap_ih - 1, iy4 + 1)
						};
						// The record spans the solid rows plus one edge row on each side, clamped
						// to the bitmap, so the next redraw erases exactly this column segment.
						this.draweds.Add(drawed);

						//绘制上下边沿的抗锯齿
						if (iy3 > 0 && alpha1 > 0)
						{
							this.SetPixel(ix, iy3 - 1, alpha1, color);
						}

						if (iy4 < bitmap_ih - 1 && alpha2 > 0)
						{
							this.SetPixel(ix, iy4 + 1, alpha2, color);
						}

						//垂直绘制
						for (int iy1 = iy3; iy1 <= iy4; iy1++)
						{
							//绘图
							this.SetPixel(ix, iy1, 0xff, color);
						}
					}
				}
			}
			catch (Exception)
			{
				//ignore
			}
			finally
			{
				//解锁位图
				this.bitmap.Unlock();
			}
			//进行坐标转换工作
			this.UpdateTransform();
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 更新坐标转换
		/// </summary>
		/// ---------------------------------------------------------------------------
		public void UpdateTransform()
		{
			//容错
			if (this.bitmap == null) return;
			if (this.parent == null) return;
			//计算实际的逻辑坐标区间
			var viewport = this.parent.LogicalViewport;
			//水平方向转换
			double scale_w = this.actualviewport.Width / this.logicalviewport.Width;
			double scale_h = this.actualviewport.Height / this.logicalviewport.Height;
			viewport.X -= this.logicalviewport.X;
			// X is measured from the drawn viewport's left side and Y down from its logical
			// Bottom, which is the image's top. Both are then turned into pixels, giving the
			// current viewport as a rectangle in drawn-image pixels.
			viewport.Y = this.logicalviewport.Bottom - viewport.Bottom;
			viewport.X *= scale_w;
			viewport.Y *= scale_h;
			viewport.Width *= scale_w;
			viewport.Height *= scale_h;
			//剪辑尺寸转换
			double sw = this.actualviewport.Width / viewport.Width;
			double sh = this.actualviewport.Height / viewport.Height;
			double px = -viewport.X * sw;
			// viewport.Y is measured down from the top edge of the drawn viewport, because bitmap
			// rows run downward while logical Y runs upward.
			double py = -viewport.Y * sh;
			var xform = new MatrixTransform(sw, 0, 0, sh, px, py);
			// The clip uses the same rectangle in untransformed coordinates, hiding drawn content
			// outside the current viewport.
			this.transgroup.Children[1] = xform;
			//更新
			this.Clip = new RectangleGeometry(viewport);
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 更新适应系数
		/// </summary>
		/// ---------------------------------------------------------------------------
		public void UpdateScale()
		{
			//容错
			if (this.bitmap == null) return;
			if (this.parent == null) return;
			//计算大小
			var actualwidth = this.parent.ActualWidth - this.parent.Padding.Left - this.parent.Padding.Right;
			var actualheight = this.parent.ActualHeight - this.parent.Padding.Top - this.parent.Padding.Bottom;
			if (actualwidth < 0) return;
			if (actualheight < 0) return;
			// The bitmap is enlarged only when the plot area exceeds it, and the scale never drops
			// below 1. A 900x450 area against 600x600 gives 1.5 and 0.75, so Scale becomes 1.5.
			var scale_w = actualwidth / this.bitmap.PixelWidth;
			var scale_h = actualheight / this.bitmap.PixelHeight;
			//获取适应系数
			var scale = 1.0;
			scale = Math.Max(scale, scale_w);
			scale = Math.Max(scale, scale_h);
			//赋值
			this.Scale = scale;
		}

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 属性变更事件
		/// </summary>
		/// ---------------------------------------------------------------------------
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			// The bitmap is created the first time the image becomes visible and is kept
			// afterwards.
			base.OnPropertyChanged(e);
			//当自身被设置为可见时
			if (e.Property == IsVisibleProperty && this.IsVisible)
			{
				//如果前台缓冲位图对象为空,则创建
				if (this.bitmap == null)
				{
					// 600x600 at 96 DPI, so one pixel is one device-independent unit. Bgra32
					// matches the 4-byte B, G, R, A layout that SetPixel and ClearPixel write.
					this.bitmap = new WriteableBitmap(600, 600, 96, 96, PixelFormats.Bgra32, null);
					// Once the source is set, the image is redrawn if anything changed and its
					// transform and clip are refreshed.
					this.Source = this.bitmap;
					//立即更新位图
					this.UpdateBitmap();
					//立即更新裁剪
					this.UpdateTransform();
				}
			}
		}






		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 父控件
		/// </summary>
		/// ---------------------------------------------------------------------------
		private MQuickTendencyBox parent;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 位图对象
		/// </summary>
		/// ---------------------------------------------------------------------------
		private WriteableBitmap bitmap;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 逻辑坐标系
		/// </summary>
		/// ---------------------------------------------------------------------------
		private Rect logicalviewport;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 用户坐标系(用于绘图时计算位图的逻辑坐标)
		/// </summary>
		/// ---------------------------------------------------------------------------
		private Rect actualviewport;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 适应系数
		/// </summary>
		/// ---------------------------------------------------------------------------
		private double scale = 1;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 之前染色过的区域
		/// </summary>
		/// ---------------------------------------------------------------------------
		private List<Drawed> draweds;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 需要转换的变换组
		/// </summary>
		/// ---------------------------------------------------------------------------
		private TransformGroup transgroup;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 染色区域
		/// </summary>
		/// ---------------------------------------------------------------------------
		private struct Drawed
		{
			/// <summary>
			/// Column of a painted run, in bitmap pixels.
			/// </summary>
			public int X;
			/// <summary>
			/// First and last rows, inclusive, counting the antialiased edge rows.
			/// </summary>
			public int Y0;
			public int Y1;
		}
	}
}
