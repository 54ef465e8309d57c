using System;
using System.Runtime.InteropServices;

namespace Draverio.Core.CAD.Shapes.Images2
{
    /// <summary>
    /// Pack = 4 caps alignment at four bytes, so on a 64-bit process a pointer that follows an int
    /// is not padded to eight.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct DllTool
    {
        /// <summary>
        /// The handler fields are plain IntPtr values. This struct does not keep alive whatever
        /// they point to.
        /// </summary>
        public IntPtr Handler_Malloc;
        public IntPtr Handler_Free;
        public IntPtr Handler_BreakAt;

        /// <summary>
        /// 形态学用的蒙版缓冲区
        /// </summary>
        public IntPtr Diffs;
        /// <summary>
        /// 连通域用的标记数组
        /// </summary>
        public IntPtr Visits;

        /// <summary>
        /// 返回值分配器基址
        /// </summary>
        public IntPtr ResultPool;
        /// <summary>
        /// 返回值分配器大小
        /// </summary>
        public int ResultPoolSize;

        /// <summary>
        /// 轮廓缓冲区分配器
        /// </summary>
        public IntPtr BorderPool;
        /// <summary>
        /// 轮廓缓冲区分配器大小
        /// </summary>
        public int BorderPoolSize;


        /// <summary>
        /// x坐标的映射表
        /// </summary>
        public unsafe float* MapX;

        /// <summary>
        /// x坐标的映射表的大小
        /// </summary>
        public int MapXSize;

        /// <summary>
        /// y坐标的映射表
        /// </summary>
        public unsafe float* MapY;
        /// <summary>
        /// y坐标的映射表大小
        /// </summary>
        public int MapYSize;
    }
}
