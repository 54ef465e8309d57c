/*
 * A bare control that stretches in both directions to fill whatever slot its layout parent gives
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Programs.SFCs.Rulers
{
    // @1 标尺关节
    public class SfcRulerCell : Control
    {
        // @1-1 构造方法
        public SfcRulerCell()
        {
            this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        }
    }
}
