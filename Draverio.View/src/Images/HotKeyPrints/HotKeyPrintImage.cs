/*
 * Stamps a command's first keyboard shortcut as small text onto the command's icon, in a light and
 * a dark variant. The static List and List_Dark hold the instances, and DrawingAll redraws every
 * one of them. Each instance captures its source icon once, in the constructor. Drawing renders
 * the key text into a GDI+ bitmap half the icon's height, rings the glyphs with a one-pixel
 * outline, and alpha-blends that layer onto the bottom of a WriteableBitmap copy of the source. It
 * then stores the copy back on the command.
 */
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Input;

namespace Draverio.View.Images.HotKeyPrints
{
    // 快捷键文本打印图片类
    // 2024/11/29

    // 说明：
    // ICommand的快捷键文本打印图片

    public class HotKeyPrintImage
    {
        // 静态

        // 项目列表
        public static readonly List<HotKeyPrintImage> List = new List<HotKeyPrintImage>();

        // 项目列表 Dark
        public static readonly List<HotKeyPrintImage> List_Dark = new List<HotKeyPrintImage>();

        //绘制全部
        public static void DrawingAll()
        {
            // List
            List.ForEach((HotKeyPrintImage image) =>
            {
                // Each entry redraws from the source icon it captured, so calling DrawingAll again
                // does not stack text on text.
                image.Drawing();
            });

            // List_Dark
            List_Dark.ForEach((HotKeyPrintImage image) =>
            {
                image.Drawing();
            });
        }

        // 内变量
        private IMCommand? command;
        /// <summary>
        /// Set only in the constructor and never replaced, even though Drawing overwrites the
        /// command's icons. It is null when the chosen icon is not a BitmapImage, because of the as
        /// cast.
        /// </summary>
        private BitmapImage? oldicon;

        private bool isdark;

        // 存储参数构造
        public HotKeyPrintImage(IMCommand _command, bool _isdark)
        {
            command = _command;
            // In dark mode the source is Icon_Dark, falling back to Icon. The text is drawn white
            // with a black outline, and the result goes to Icon_Dark.
            isdark = _isdark;

            // 原图
            oldicon = (isdark ?
                command.Icon_Dark ?? command.Icon :
                command.Icon) as BitmapImage;
        }

        // 控件源
        public IMCommand? Command
        {
            get { return command; }
        }

        // 是否为深色
        public bool IsDark
        {
            get { return isdark; }
        }

        // 绘制按键文本至图片区域
        public void Drawing()
        {
            // 空检查
            if (oldicon == null)
            {
                // With no usable source icon, the command's icons are left untouched.
                return;
            }

            // 写入图像
            WriteableBitmap wbp = new WriteableBitmap(oldicon);

            // 快捷键对象
            if ((from _ges in command!.InputGestures.Cast<InputGesture>()
                 where _ges is KeyGesture
                 select _ges).FirstOrDefault() is KeyGesture keyges)
            {
                // 按键对象文本
                string keyobjtext = GetKeyText(keyges);

                // 文本尺寸
                using (Bitmap bmp = new Bitmap(wbp.PixelWidth, wbp.PixelHeight / 2))
                {
                    // 字体
                    Font font = new Font(new FontFamily("微软雅黑"), 10);

                    // The text layer spans the full icon width and half its height. For example, a
                    // 32x32 icon gives a 32x16 layer.
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        // 计算文本尺寸
                        SizeF s = g.MeasureString(keyobjtext, font, bmp.Width);

                        // 写入文本
                        Brush brush = Brushes.Black;

                        // 深色模式
                        if (isdark)
                        {
                            brush = Brushes.White;
                        }

                        // Subtracting the measured size anchors the text to the layer's
                        // bottom-right corner. The layer itself later lands on the icon's bottom
                        // half.
                        g.DrawString(keyobjtext, font, brush, new PointF(
                            bmp.Width - s.Width, bmp.Height - s.Height));
                    }

                    // 黑边
                    if (isdark)
                    {
                        // The outline takes the opposite colour to the text, so the label stays
                        // legible over any icon pixels.
                        BlackBorder(bmp);
                    }

                    // 白边
                    else
                    {
                        WhiteBorder(bmp);
                    }

                    // 将 Bitmap 图像绘制到 WriteableBitmap 上
                    DrawBitmap(wbp, bmp);
                }
            }

            // 绘制至图标
            if (isdark)
            {
                // This assignment runs even when the command has no KeyGesture, so the icon is
                // then replaced by an unmarked copy of the source.
                command.Icon_Dark = wbp;
            }

            else
            {
                command.Icon = wbp;
            }
        }

        // 获得按键文本
        protected string GetKeyText(KeyGesture keyges)
        {
            // Digit keys from the main row and the numeric pad both map to a bare digit. Any other
            // key uses its Key enum name, so Key.F5 becomes "F5".
            string text;

            // 键码
            text = keyges.Key switch
            {
                Key.D0 or Key.NumPad0 => "0",
                Key.D1 or Key.NumPad1 => "1",
                Key.D2 or Key.NumPad2 => "2",
                Key.D3 or Key.NumPad3 => "3",
                Key.D4 or Key.NumPad4 => "4",
                Key.D5 or Key.NumPad5 => "5",
                Key.D6 or Key.NumPad6 => "6",
                Key.D7 or Key.NumPad7 => "7",
                Key.D8 or Key.NumPad8 => "8",
                Key.D9 or Key.NumPad9 => "9",
                _ => keyges.Key.ToString(),
            };

            // 变换组合键
            switch (keyges.Modifiers)
            {
                // Only a lone Control or a lone Shift adds a prefix, so Control+D5 gives "C5".
                // Combinations such as Control|Shift, or Alt, match no case and leave the text
                // bare.
                case ModifierKeys.Control:
                    text = "C" + text; break;
                case ModifierKeys.Shift:
                    text = "S" + text; break;
            }

            // 返回
            return text;
        }

        // 绘制外边框为白色
        protected void WhiteBorder(Bitmap bmp)
        {
            DrawBorder(bmp, Color.White);
        }

        // 绘制外边框为黑色
        protected void BlackBorder(Bitmap bmp)
        {
            DrawBorder(bmp, Color.Black);
        }

        // 绘制边框
        protected void DrawBorder(Bitmap bmp, Color c)
        {
            // 创建标记数组
            bool[,] isdot = new bool[bmp.Width, bmp.Height];

            // First pass: every pixel within one step, including diagonals, of a non-transparent
            // pixel is marked. Edges are clipped by the bounds test.
            for (int xx = 0; xx < bmp.Width; xx++)
            {
                for (int yy = 0; yy < bmp.Height; yy++)
                {
                    // 检查像素
                    Color dotc = bmp.GetPixel(xx, yy);

                    // 非透明色
                    if (dotc.A != 0)
                    {
                        // 标记周围的像素
                        for (int ddx = xx - 1; ddx <= xx + 1; ddx++)
                        {
                            for (int ddy = yy - 1; ddy <= yy + 1; ddy++)
                            {
                                if (ddx >= 0 && ddy >= 0 &&
                                    ddx < bmp.Width && ddy < bmp.Height)
                                {
                                    // 标记
                                    isdot[ddx, ddy] = true;
                                }
                            }
                        }
                    }
                }
            }

            // 边框转换
            for (int xx = 0; xx < bmp.Width; xx++)
            {
                // Second pass: marked pixels that are fully transparent get the border colour.
                // Marking everything before painting stops freshly painted border pixels from
                // spreading the ring further.
                for (int yy = 0; yy < bmp.Height; yy++)
                {
                    if (isdot[xx, yy])
                    {
                        // 透明
                        if (bmp.GetPixel(xx, yy).A == 0)
                        {
                            // 边框颜色
                            bmp.SetPixel(xx, yy, c);
                        }
                    }
                }
            }
        }

        // 将 Bitmap 图像绘制到 WriteableBitmap 上
        unsafe protected void DrawBitmap(WriteableBitmap bmp0, Bitmap bmp1)
        {
            // bmp1 是文本层
            BitmapData bmpData = bmp1.LockBits(new System.Drawing.Rectangle(0, 0,
                bmp1.Width, bmp1.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            // 像素指针
            bmp0.Lock();
            // Both buffers are walked as four bytes per pixel, read in B, G, R, A order.
            IntPtr bmp0Ptr = bmp0.BackBuffer;
            // Despite its name, this pointer walks the text layer's locked pixels, not the
            // target's.
            IntPtr bmp0Data = bmpData.Scan0;

            // 跨度
            int bmp0Stride = bmp0.BackBufferStride;
            // The two strides are kept separate because each buffer advances by its own row
            // length. Before the rows are walked, the target pointer is moved down by the height
            // difference, for example 16 rows for a 32-row icon and a 16-row layer.
            int bmp0Data_Stride = bmpData.Stride;

            // 边界检查
            if (bmp0.PixelWidth >= bmpData.Width && 
                bmp0.PixelHeight >= bmpData.Height)
            {
                // 下移
                bmp0Ptr += (bmp0.PixelHeight - bmpData.Height) *
                    bmp0.BackBufferStride;

                // 逐行
                for (int yy = 0; yy < bmpData.Height; yy++)
                {
                    // 逐列
                    for (int xx = 0; xx < bmpData.Width; xx++)
                    {
                        // 第一层
                        byte* lp0 = (byte*)(bmp0Ptr + xx * 4);

                        // 第二层
                        byte* lp1 = (byte*)(bmp0Data + xx * 4);

                        // 像素混合法线
                        double a0 = lp0[3], r0 = lp0[2],
                            g0 = lp0[1], b0 = lp0[0],
                            a1 = lp1[3], r1 = lp1[2],
                            g1 = lp1[1], b1 = lp1[0];

                        // 归一化
                        a0 /= 255d; r0 /= 255d; g0 /= 255d; b0 /= 255d;
                        a1 /= 255d; r1 /= 255d; g1 /= 255d; b1 /= 255d;

                        // 预乘Alpha
                        r0 *= a0; g0 *= a0; b0 *= a0;

                        // 混合
                        r0 = (1.0 - a1) * r0 + a1 * r1;
                        // This is source-over on a premultiplied destination. For example, with
                        // a0=1, r0=0.2, a1=0.5 and r1=1, r0 becomes 0.5*0.2+0.5*1=0.6, and a0
                        // stays 1+0.5-0.5=1.
                        g0 = (1.0 - a1) * g0 + a1 * g1;
                        b0 = (1.0 - a1) * b0 + a1 * b1;
                        a0 = a0 + a1 - a0 * a1;

                        // 非透明
                        if (a0 != 0)
                        {
                            // Dividing by the combined alpha undoes the premultiply. When both
                            // pixels are fully transparent, a0 is 0 and the channels are left at
                            // zero instead of divided.
                            r0 /= a0; g0 /= a0; b0 /= a0;
                        }

                        // 写入像素
                        lp0[3] = (byte)(a0 * 255);  // Alpha 通道
                        // The casts truncate, so 0.6*255 is written as 153.
                        lp0[2] = (byte)(r0 * 255);  // Red 通道
                        lp0[1] = (byte)(g0 * 255);  // Green 通道
                        lp0[0] = (byte)(b0 * 255);  // Blue 通道
                    }

                    // 下移一行
                    bmp0Ptr += bmp0Stride;
                    // Both pointers advance one row together, each by its own stride.
                    bmp0Data += bmp0Data_Stride;
                }
            }

            // 解锁像素
            bmp0.AddDirtyRect(new System.Windows.Int32Rect(0, 0, bmp0.PixelWidth, bmp0.PixelHeight));
            // The dirty region covers the whole bitmap and is added while it is still locked, so
            // WPF re-renders it after Unlock. The text layer's bits are released last.
            bmp0.Unlock();
            bmp1.UnlockBits(bmpData);
        }
    }
}
