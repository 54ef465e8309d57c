/*
 * Draws one horizontal row of ladder units as fixed-width cells and lets a click select the unit
 * under the pointer. Rendering reads the row from DataContext through Core, and each slot takes
 * ItemWidth pixels, so slot index and x position map one-to-one in both OnRender and OnMouseDown.
 * Selection state lives in the nearest GXW3UnitSelector ancestor. The view finds it when loaded,
 * writes SelectedItem on a click, repaints whenever the selector reports a change, and drops its
 * subscription when unloaded. A change of DataContext or of render size also triggers a repaint.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.View.GXWorks3.Lines;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Draverio.View.GXWorks3.Units
{
    /// <summary>
    /// 应用容纳多个单元的布局
    /// </summary>
    public class GXW3UnitList3ItemView : UserControl
    {
        // 字段
        private GXW3UnitSelector root;

        // 构造函数
        public GXW3UnitList3ItemView()
        {
            // The work is done in Loaded and Unloaded rather than here because the ancestor
            // selector can only be found once the control sits in the visual tree.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        // 公开属性
        // Without a row item this is an empty row (no parent, no elements).
        public GXW3UnitList3Item Core
            => DataContext is GXW3UnitList3Item ? (GXW3UnitList3Item)DataContext : default(GXW3UnitList3Item);

        // 公开静态字段
        public static double ItemWidth = 120;
        /// <summary>
        /// One typeface, built once from a font family name, is shared by every row for its unit
        /// names.
        /// </summary>
        public static Typeface FontTypeface = new Typeface("微软雅黑");
        public static Brush Background_Selected = new SolidColorBrush(Color.FromArgb(255, 0, 120, 215));

        // 重写函数
        /// <summary>
        /// 属性改变事件
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // 如果DataContext被修改了那么就刷新UI
            if (e.Property == DataContextProperty)
            {
                // Only a DataContext change forces a repaint here, because the row's content is
                // drawn by OnRender rather than by child controls.
                InvalidateVisual();
            }
        }
        /// <summary>
        /// 渲染
        /// </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // 初始化
            var offsetX = 0.0;
            var actualWidth = ActualWidth;
            var actualHeight = ActualHeight;
            // 画
            for (int idx = 0; idx < Core.Count; idx++)
            {
                // offsetX advances by exactly ItemWidth per slot, whether the slot is empty or
                // not; for example, the unit at index 3 starts at x = 360 with the default width
                // of 120.
                var ndl = Core[idx];
                if (ndl == null)
                {
                    // A null slot still uses up its width and leaves a blank gap, so later units
                    // stay on the indices that OnMouseDown computes.
                    offsetX += ItemWidth;
                    continue;
                }
                // 变量
                ImageSource src = GXW3UnitFormatView1.Icon_Blank;
                FormattedText ftxt = null;
                Brush background = Brushes.White;
                Brush foreground = Brushes.Black;
                // 选择
                if (root != null && root.SelectedItem == ndl)
                {
                    // Selection compares SelectedItem against this unit by reference; when no
                    // selector was found, every cell draws unselected.
                    background = Background_Selected;
                    foreground = Brushes.White;
                }
                // 参数
                ctx.DrawRectangle(background, null, new Rect(
                    offsetX, 0,
                    ItemWidth, actualHeight));
                // Contact types pick between the load icon and its OR counterpart according to the
                // unit's Logic. OUT, SET and RST share one icon, and any other type keeps the
                // blank icon.
                switch (ndl.OriginType.E)
                {
                    case Enum_ILadUnitType.LD:
                        if (ndl.Logic == Enum_GXW3UnitLogic.Or)
                            src = GXW3UnitFormatView1.Icon_OR;
                        else
                            src = GXW3UnitFormatView1.Icon_LD;
                        break;
                    case Enum_ILadUnitType.LDI:
                        if (ndl.Logic == Enum_GXW3UnitLogic.Or)
                            src = GXW3UnitFormatView1.Icon_ORI;
                        else
                            src = GXW3UnitFormatView1.Icon_LDI;
                        break;
                    case Enum_ILadUnitType.LDP:
                        if (ndl.Logic == Enum_GXW3UnitLogic.Or)
                            src = GXW3UnitFormatView1.Icon_ORP;
                        else
                            src = GXW3UnitFormatView1.Icon_LDP;
                        break;
                    case Enum_ILadUnitType.LDF:
                        if (ndl.Logic == Enum_GXW3UnitLogic.Or)
                            src = GXW3UnitFormatView1.Icon_ORF;
                        else
                            src = GXW3UnitFormatView1.Icon_LDF;
                        break;
                    case Enum_ILadUnitType.LDPI:
                        if (ndl.Logic == Enum_GXW3UnitLogic.Or)
                            src = GXW3UnitFormatView1.Icon_ORPI;
                        else
                            src = GXW3UnitFormatView1.Icon_LDPI;
                        break;
                    case Enum_ILadUnitType.LDFI:
                        if (ndl.Logic == Enum_GXW3UnitLogic.Or)
                            src = GXW3UnitFormatView1.Icon_ORFI;
                        else
                            src = GXW3UnitFormatView1.Icon_LDFI;
                        break;
                    case Enum_ILadUnitType.OUT:
                    case Enum_ILadUnitType.SET:
                    case Enum_ILadUnitType.RST:
                        src = GXW3UnitFormatView1.Icon_OUT;
                        break;
                }
                // The icon is drawn at its own pixel size from the cell's top-left corner and is
                // not scaled to the cell.
                ctx.DrawImage(src, new Rect(offsetX, 0, src.Width, src.Height));
                ftxt = new FormattedText(
                    ndl.Name,
                    Draverio.Common.Properties.Resources.Culture,
                    FlowDirection.LeftToRight,
                    FontTypeface,
                    12,
                    foreground);
                // The text starts right after the icon and wraps within the rest of the cell; for
                // example, with a 20-wide icon and ItemWidth 120 it wraps at 100.
                ftxt.MaxTextWidth = ItemWidth - src.Width;
                ctx.DrawText(ftxt, new Point(offsetX + src.Width, 0));
                offsetX += ItemWidth;
            }
        }
        /// <summary>
        /// 渲染大小发生变化
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The row repaints on resize because each cell rectangle is drawn to the full
            // ActualHeight.
            InvalidateVisual();
        }
        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // 判断
            if (root == null)
                return;
            var ptr = e.GetPosition(this);
            // Truncating X by ItemWidth gives the slot index; for example, X = 250 with width 120
            // gives index 2, the same slot that OnRender drew from x = 240.
            var idx = (int)(ptr.X / ItemWidth);
            var unitFormat = Core[idx];
            // A click on an empty slot leaves the current selection unchanged.
            if (unitFormat == null)
                return;
            // 选取
            root.SelectedItem = unitFormat;
        }

        // 系统事件
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The selector is looked up again on every load, since a reloaded view may sit under a
            // different ancestor.
            root = this.FindAncestor<GXW3UnitSelector>();
            if (root != null)
                root.SelectedUnitChanged += OnRootSelectedUnitChanged;
            InvalidateVisual();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing stops the selector from repainting a detached view and from keeping it
            // referenced through the handler.
            if (root != null)
                root.SelectedUnitChanged -= OnRootSelectedUnitChanged;
            root = null;
        }
        private void OnRootSelectedUnitChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any selection change repaints the whole row, since either the old or the new
            // selected cell may be in it.
            InvalidateVisual();
        }
    }
}
