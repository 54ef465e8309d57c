/*
 * Turns the native carver's result into paths on a worker thread. It reads each border's grid
 * indices, maps them to sub-pixel points through MapX and MapY, then closes the wait dialog on the
 * UI thread.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Draverio.Core.CAD.Shapes.Images2
{
	partial class CADImageDrawer2
	{
		#region DllExecutor

		sealed class DllExecutor
		{
			#region Param

			public unsafe DllImage* image;

			public unsafe DllTool* tool;

			public unsafe DllConfig* config;

			public unsafe DllProgress* progress;

			public int w;

			public List<CADImagePath2> paths;

			public IntPtr hgptr;

			#endregion
			#region Impl

			public unsafe void Run()
			{
				var res = Execute(
					(IntPtr)image,
					(IntPtr)tool,
					(IntPtr)config,
					(IntPtr)progress);

				// The result starts with an int border count, and that many DllBorder structs
				// follow 4 bytes later.
				var num = *((int*)res);
				var perc = ((DllBorder*)(res + 4));

				for (int i = 0; i < num; ++i) {
					var border = perc[i];

					//组建轮廓路径
					var path = new CADImagePath2();

					//加入路径点位
					for (int j = 0; j < border.Count; ++j) {
						var indexX = border.Points[j * 2];
						var indexY = border.Points[j * 2 + 1];
						// Points come as x,y index pairs; the top bit of the y index is a flag.
						// For example, 0x80000005 gives row 5 with the flag set.
						var dirX = indexY & 0x80000000;
						var dirY = dirX == 0 ? 0 : 1;

						indexY &= 0x7FFFFFFF;

						//计算位置
						PointF point = new PointF(indexX, indexY);

						// With the flag set, x is the mean of MapX at this cell and the cell to
						// its left (indexX - 0.5 at column 0), and y is this cell's MapY.
						// Otherwise y is the mean of MapY here and one row up (indexY - 0.5 at row
						// 0), and x is MapX.
						if (dirY > 0) {
							var rightx = indexX - 0.5f;
							var righty = (*tool).MapX[indexY * w + indexX];

							if (indexX - 1 >= 0) {
								rightx = (*tool).MapX[indexY * w + indexX - 1];
							}

							point = new PointF(
								(rightx + righty) / 2,
								(*tool).MapY[indexY * w + indexX]);
						}
						else {
							var lefty = indexY - 0.5f;
							var leftx = (*tool).MapY[indexY * w + indexX];

							if (indexY - 1 >= 0) {
								lefty = (*tool).MapY[(indexY - 1) * w + indexX];
							}

							point = new PointF(
								(*tool).MapX[indexY * w + indexX],
								(lefty + leftx) / 2);
						}

						path.Points.Add(point);
					}

					paths.Add(path);
				}

				MW.DispatcherInvoke(() => {

					MC.CloseWaitCADImageDrawer2Dialog();

				});

				// This is freed last because the structs, pixels and maps read above all live in
				// this block.
				Marshal.FreeHGlobal(hgptr);
			}

			#endregion
		}

		#endregion
	}
}
