using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dock
{
    /// <summary>
    /// 边界拖拽时显示的调整条（由 MDockPanel 放置在 Tree 的边上并按 Delta 移动）
    /// </summary>
    public class MDockResizer : Border
    {
        private MDockTree tree;

        public MDockResizer()
        {
            Background = new SolidColorBrush(Color.FromArgb(128, 0, 120, 215));
            // The panel keeps the mouse while resizing, so the band never takes hits itself.
            IsHitTestVisible = false;
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 被调整的树；为 null 时不在调整中，调整条隐藏
        /// </summary>
        public MDockTree Tree
        {
            get { return tree; }
            set
            {
                tree = value;
                Visibility = tree != null ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 从按下位置起的移动量，放开时交给 Tree.Resize
        /// </summary>
        public double Delta { get; set; }
    }
}
