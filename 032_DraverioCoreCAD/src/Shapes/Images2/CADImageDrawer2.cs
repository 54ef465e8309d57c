using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace Draverio.Core.CAD.Shapes.Images2
{
	/// <summary>
	/// 图像矢量化方法
	/// </summary>
	public partial class CADImageDrawer2 : IDisposable
	{
		#region CreateTM

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="_core">核心图像</param>
		public CADImageDrawer2(
			CADImage _core)
		{
			core = _core;
		}

		/// <summary>
		/// 释放内存
		/// </summary>
		public void Dispose()
		{
			// This only drops the reference; the image itself is not disposed here.
			this.core = null;
		}

		#endregion
		#region Impl

		/// <summary>
		/// 核心图像类型
		/// </summary>
		CADImage core = null;

		#endregion
		#region SarpDLL

		/// <summary>
		/// Run reads the pointer returned by this native entry as a count followed by border
		/// records.
		/// </summary>
		[DllImport("ImageCarve.dll", EntryPoint = "Execute")]
		public static extern IntPtr Execute(IntPtr image, IntPtr tool, IntPtr config, IntPtr progress);

		protected static void DllBreakAt(int step)
		{;
		}

		/// <summary>
		/// Memory from DllMalloc is unmanaged HGlobal memory, must be released with DllFree, and is
		/// never reclaimed by the garbage collector.
		/// </summary>
		protected static IntPtr DllMalloc(int sz)
		{
			return Marshal.AllocHGlobal(sz);
		}


		protected static void DllFree(IntPtr p)
		{
			Marshal.FreeHGlobal(p);
		}

		/// <summary>
		/// Because the list is static, every delegate added to it stays reachable for the life of
		/// the process.
		/// </summary>
		static List<Delegate> PinnedDelegates = new List<Delegate>();

		#endregion
		#region PixelFormat

		/// <summary>
		/// Precondition: pixels holds h rows of stride bytes each, at 4 bytes per pixel. Bgra32
		/// data is reordered in place by reversing the four bytes of each pixel; any other format
		/// is left untouched.
		/// </summary>
		public unsafe void PixelFormatArgb32(BitmapSource bmp, IntPtr pixels, int stride)
		{
			var w = bmp.PixelWidth;
			var h = bmp.PixelHeight;

			byte* pix = (byte*)pixels;

			if (bmp.Format == System.Windows.Media.PixelFormats.Bgra32) {
				//转换内存排列：逐像素反转字节顺序
				//(B-G-R-A) => (A-R-G-B)

				for (int y = 0; y < h; ++y) {
					for (int x = 0; x < w; ++x) {
						byte a = pix[y * stride + x * 4];
						byte b = pix[y * stride + x * 4 + 1];
						byte g = pix[y * stride + x * 4 + 2];
						byte r = pix[y * stride + x * 4 + 3];

						pix[y * stride + x * 4] = r;
						pix[y * stride + x * 4 + 1] = g;
						pix[y * stride + x * 4 + 2] = b;
						pix[y * stride + x * 4 + 3] = a;
					}
				}
			}
		}

		#endregion
	}
}
