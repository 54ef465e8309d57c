using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The small down-pointing triangle of a value or combo box button, stretched to its size.
    /// </summary>
    public class MValueBox_Arrow_Down : Shape
    {
        private static readonly Geometry triangle = Geometry.Parse("M0,0 L2,0 L1,1 Z");

        public MValueBox_Arrow_Down()
        {
            Stretch = Stretch.Fill;
            Fill = new SolidColorBrush(Color.FromArgb(255, 96, 96, 96));
            SnapsToDevicePixels = true;
        }

        protected override Geometry DefiningGeometry { get { return triangle; } }
    }
}
