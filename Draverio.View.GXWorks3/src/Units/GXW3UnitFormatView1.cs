using System.Windows;
using System.Windows.Media;

namespace Draverio.View.GXWorks3.Units
{
    /// <summary>
    /// The small symbols the unit selector shows beside an instruction's name: a contact (with
    /// its edge arrow and negation slash), its OR form (with the branch below it) and a coil.
    /// </summary>
    public static class GXW3UnitFormatView1
    {
        public static readonly ImageSource Icon_Blank = CreateIcon(false, false, false, false, false, false);
        public static readonly ImageSource Icon_LD = CreateIcon(true, false, false, false, false, false);
        public static readonly ImageSource Icon_LDI = CreateIcon(true, false, false, false, true, false);
        public static readonly ImageSource Icon_LDP = CreateIcon(true, false, true, false, false, false);
        public static readonly ImageSource Icon_LDF = CreateIcon(true, false, false, true, false, false);
        public static readonly ImageSource Icon_LDPI = CreateIcon(true, false, true, false, true, false);
        public static readonly ImageSource Icon_LDFI = CreateIcon(true, false, false, true, true, false);
        public static readonly ImageSource Icon_OR = CreateIcon(true, true, false, false, false, false);
        public static readonly ImageSource Icon_ORI = CreateIcon(true, true, false, false, true, false);
        public static readonly ImageSource Icon_ORP = CreateIcon(true, true, true, false, false, false);
        public static readonly ImageSource Icon_ORF = CreateIcon(true, true, false, true, false, false);
        public static readonly ImageSource Icon_ORPI = CreateIcon(true, true, true, false, true, false);
        public static readonly ImageSource Icon_ORFI = CreateIcon(true, true, false, true, true, false);
        public static readonly ImageSource Icon_OUT = CreateIcon(false, false, false, false, false, true);

        /// <summary>
        /// A 20 by 16 symbol: lead lines with two contact bars or a coil circle, an up or down
        /// arrow between the bars, a slash for negation and the OR branch under the contact.
        /// </summary>
        private static ImageSource CreateIcon(bool contact, bool or, bool up, bool down, bool not, bool coil)
        {
            Pen pen = new Pen(Brushes.Black, 1);
            GeometryGroup g = new GeometryGroup();
            if (contact || coil)
            {
                g.Children.Add(new LineGeometry(new Point(0, 6), new Point(6, 6)));
                g.Children.Add(new LineGeometry(new Point(14, 6), new Point(20, 6)));
            }
            if (contact)
            {
                g.Children.Add(new LineGeometry(new Point(6, 2), new Point(6, 10)));
                g.Children.Add(new LineGeometry(new Point(14, 2), new Point(14, 10)));
            }
            if (coil) g.Children.Add(new EllipseGeometry(new Point(10, 6), 4, 4));
            if (up) g.Children.Add(Geometry.Parse("M10,9 L10,3 M8,5 L10,3 L12,5"));
            if (down) g.Children.Add(Geometry.Parse("M10,3 L10,9 M8,7 L10,9 L12,7"));
            if (not) g.Children.Add(new LineGeometry(new Point(8, 10), new Point(12, 2)));
            if (or) g.Children.Add(Geometry.Parse("M2,6 L2,14 L18,14 L18,6"));
            // The transparent frame only fixes the icon's size.
            DrawingGroup group = new DrawingGroup();
            group.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(new Rect(0, 0, 20, 16))));
            group.Children.Add(new GeometryDrawing(null, pen, g));
            DrawingImage image = new DrawingImage(group);
            image.Freeze();
            return image;
        }
    }
}
