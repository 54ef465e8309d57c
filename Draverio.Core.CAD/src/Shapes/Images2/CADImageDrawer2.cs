/*
 * Vectorizes a CADImage by handing its pixels to the native ImageCarve library and collecting the
 * outlines it returns as CADImagePath2 lists. Draw lays out one unmanaged block and fills in the
 * input structs and callbacks. It then runs DllExecutor.Run on a background thread while the wait
 * dialog shows. Run frees the block, so only the returned paths outlive the call.
 */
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
			// Draw reads core, so it cannot be used after Dispose.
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

		[DllImport("ImageCarve.dll", EntryPoint = "Execute")]
		public static extern IntPtr Execute(IntPtr image, IntPtr tool, IntPtr config, IntPtr progress);

		protected static void DllBreakAt(int step)
		{;
		}

		/// <summary>
		/// These are callbacks handed to the carver through DllTool. Both use the HGlobal heap, so
		/// memory taken with DllMalloc must be released with DllFree.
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
		/// Keeps the callback delegates referenced so the garbage collector cannot reclaim them
		/// while the carver holds their function pointers.
		/// </summary>
		static List<Delegate> PinnedDelegates = new List<Delegate>();


		#endregion
		#region Draw

		/// <summary>
		/// Traces the image's outlines with the native carver. One HGlobal block holds the
		/// native structs, the pixels and the sub-pixel maps; DllExecutor.Run reads the borders
		/// into paths on a worker thread, closes the wait dialog and frees the block.
		/// </summary>
		public unsafe IList<CADImagePath2> Draw()
		{
			BitmapSource bmp = core.Image;
			// The conversion guarantees four bytes per pixel, which the stride of w * 4 and
			// PixelFormatArgb32 rely on.
			if (bmp.Format != System.Windows.Media.PixelFormats.Bgra32)
				bmp = new FormatConvertedBitmap(bmp, System.Windows.Media.PixelFormats.Bgra32, null, 0);
			int w = bmp.PixelWidth, h = bmp.PixelHeight, stride = w * 4;
			// The block holds the four structs, then the pixels, then MapX and MapY with one float
			// per pixel. For example, w = 100 and h = 50 give 20000 pixel bytes and 20000 bytes
			// per map after the structs.
			int offtool = sizeof(DllImage), offconfig = offtool + sizeof(DllTool);
			int offprogress = offconfig + sizeof(DllConfig), offpixels = offprogress + sizeof(DllProgress);
			int offmapx = offpixels + stride * h, offmapy = offmapx + w * h * sizeof(float);
			IntPtr hgptr = DllMalloc(offmapy + w * h * sizeof(float));
			byte* mem = (byte*)hgptr;
			IntPtr pixels = (IntPtr)(mem + offpixels);
			// Int32Rect.Empty copies the whole image, which is then reordered in place.
			bmp.CopyPixels(System.Windows.Int32Rect.Empty, pixels, stride * h, stride);
			PixelFormatArgb32(bmp, pixels, stride);

			Handler_Malloc malloc = DllMalloc;
			Handler_Free free = DllFree;
			Handler_BreakAt breakat = DllBreakAt;
			lock (PinnedDelegates) PinnedDelegates.AddRange(new Delegate[] { malloc, free, breakat });

			var executor = new DllExecutor
			{
				image = (DllImage*)mem,
				tool = (DllTool*)(mem + offtool),
				config = (DllConfig*)(mem + offconfig),
				progress = (DllProgress*)(mem + offprogress),
				w = w,
				paths = new List<CADImagePath2>(),
				hgptr = hgptr,
			};
			*executor.image = new DllImage { Width = w, Height = h, Stride = stride, Pixels = pixels };
			// The pools are left empty: the carver takes its working memory through Handler_Malloc.
			*executor.tool = new DllTool
			{
				Handler_Malloc = Marshal.GetFunctionPointerForDelegate(malloc),
				Handler_Free = Marshal.GetFunctionPointerForDelegate(free),
				Handler_BreakAt = Marshal.GetFunctionPointerForDelegate(breakat),
				MapX = (float*)(mem + offmapx),
				MapXSize = w * h,
				MapY = (float*)(mem + offmapy),
				MapYSize = w * h,
			};
			*executor.config = new DllConfig
			{
				ColorTolerance = core.Tolerance_Color,
				BoldLine = core.Boldline,
				NoiceTolerance = core.Tolerance_Noise,
				ConfuseRange = (int)core.Confuse_Range,
				ConfusePower = core.Confuse_Power,
				IntelegentConnect = core.Intelegent_Connect,
			};
			*executor.progress = new DllProgress();

			// Join waits for Run, which has freed the block by then. After that the struct
			// pointers are invalid and only paths remain.
			var thread = new System.Threading.Thread(executor.Run) { IsBackground = true };
			thread.Start();
			// The dialog is given the address of the progress struct inside the block.
			Draverio.Common.App.MC.ShowWaitCADImageDrawer2Dialog((IntPtr)executor.progress);
			thread.Join();
			return executor.paths;
		}

		#endregion
		#region PixelFormat

		public unsafe void PixelFormatArgb32(BitmapSource bmp, IntPtr pixels, int stride)
		{
			var w = bmp.PixelWidth;
			var h = bmp.PixelHeight;

			byte* pix = (byte*)pixels;

			// Each pixel's four bytes are written back in reverse order, so memory order B,G,R,A
			// becomes A,R,G,B. When called from Draw, the format is always Bgra32 here.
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
