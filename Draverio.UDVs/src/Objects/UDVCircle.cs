/*
 * Draws a UDVShape as a WPF Ellipse that stretches to fill its container and is filled with the
 * shape's Background.
 */
namespace Draverio.UDVs.Objects
{
    using Draverio.Common.UDVs.Objects;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Shapes;

    public class UDVCircle : UDVShape, IUDVCircle
    {
        /// <summary>
        /// Always reports false; any assigned value is discarded.
        /// </summary>
        public override bool SizeToContent
        {
            get
            {
                return false;
            }
            set
            {

            }
        }

        public override void Apply(Shape wpfshape)
        {
            base.Apply(wpfshape);

            // Other shape types receive only the base settings.
            if (!(wpfshape is Ellipse))
            {
                return;
            }

            Ellipse wpfellipse = (Ellipse)wpfshape;

            wpfellipse.Fill = this.Background;
            wpfellipse.VerticalAlignment = VerticalAlignment.Stretch;
            wpfellipse.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        public override IUDVObject Create()
        {
            return new UDVCircle();
        }

        /// <summary>
        /// A circle offers no edit handles and no dash lines.
        /// </summary>
        public override IEnumerable<IUDVShapeControlPoint> GetControlPoints()
        {
            yield break;
        }

        public override IEnumerable<IUDVShapeDashLine> GetDashLines()
        {
            yield break;
        }
    }
}
