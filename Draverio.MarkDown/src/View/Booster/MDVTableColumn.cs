/*
 * Holds one table column's width settings for layout. The constructor picks the declared width:
 * Auto when MMDTable.AutoColumnWidth is set, otherwise a fixed pixel width. ActualWidth and
 * MaxChars have internal setters, so layout code in the same assembly fills them after measuring.
 * WidthPower reads and writes a multiplier whose meaning depends on whether the width is Auto,
 * Star or Pixel.
 */
using System.Linq;
using Draverio.MarkDown.Core;

namespace Draverio.MarkDown.View.Booster
{
    using System;
    using System.Windows;
    using System.Windows.Media.TextFormatting;

    /// <summary>
    /// テーブルの列を表します。
    /// </summary>
    public class MDVTableColumn
    {
        /// <summary>
        /// 基底となるコンテンツを取得します。
        /// </summary>
        private MMDTableColumn core;
        /// <summary>
        /// 幅を取得します。
        /// </summary>
        private GridLength width;
        /// <summary>
        /// レンダリング時の幅を取得します。
        /// </summary>
        private double actualwidth;
        /// <summary>
        /// キャプションを除いた各行のアイテムの最大文字数を取得設定します。
        /// </summary>
        private int maxchars;
        /// <summary>
        /// 自動列幅で行のアイテムの文字数最大値に対する暗黙の倍率を取得設定します。
        /// </summary>
        private double widthpower = 1.0;

        /// <summary>
        /// MDVTableColumnクラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="_core">基底となるコンテンツ。</param>
        public MDVTableColumn(MMDTableColumn _core)
        {
            this.core = _core;

            // The static flag is read once here, so changing it later does not affect columns
            // already built. In pixel mode each width unit is 20 pixels, so a core Width of 5
            // gives 100 pixels.
            if (MMDTable.AutoColumnWidth)
                this.width = new GridLength(1.0, GridUnitType.Auto);
            else
                this.width = new GridLength(core.Width * 20, GridUnitType.Pixel);
        }

        /// <summary>
        /// 基底となるコンテンツを取得します。
        /// </summary>
        public MMDTableColumn Core { get { return core; } }
        /// <summary>
        /// 幅を取得します。
        /// </summary>
        public GridLength Width { get { return width; } }
        /// <summary>
        /// レンダリング時の幅を取得設定します。
        /// </summary>
        public double ActualWidth
        {
            get { return actualwidth; }
            internal set { actualwidth = value; }
        }
        /// <summary>
        /// キャプションを除いた各行のアイテムの最大文字数を取得設定します。
        /// </summary>
        public int MaxChars
        {
            get { return maxchars; }
            internal set { maxchars = value; }
        }
        /// <summary>
        /// 自動列幅で行のアイテムの文字数最大値に対する暗黙の倍率を取得設定します。
        /// </summary>
        public double WidthPower
        {
            get
            {
                // Auto returns the stored multiplier. Star returns the star value itself. A pixel
                // width always reports 1.0.
                if (width.IsAuto)
                    return widthpower;
                else if (width.IsStar)
                    return width.Value;
                else
                    return 1.0;
            }
            set
            {
                // For Auto the value is clamped to at least 1.0 (0.5 becomes 1.0). For Star the
                // width is replaced by a new star value clamped at 0. For a pixel width the
                // assignment is discarded.
                if (width.IsAuto)
                    widthpower = Math.Max(value, 1.0);
                else if (width.IsStar)
                    width = new GridLength(Math.Max(value, 0.0), GridUnitType.Star);
            }
        }
    }
}
