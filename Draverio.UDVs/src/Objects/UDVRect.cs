/*
 * Models a rectangle shape with rounded-corner radii; SizeToContent is fixed at false. Apply fills
 * a WPF Rectangle with Background, stretches it in both directions and copies the radii. Counter
 * tallies each radius into the UDVFileStored. Save writes a radius only when it differs from the
 * most frequent tallied value, and Load starts from that value before reading attributes. For this
 * reason, Counter must run over the saved objects before Save, and loading depends on fs giving
 * the same most frequent value.
 */
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Xml.Linq;
using Draverio.UDVs.Files;

namespace Draverio.UDVs.Objects
{
    public class UDVRect : UDVShape, IUDVRect
    {
        /// <summary>
        /// Always reports false; assigned values are ignored.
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
        public double RadiusX
        {
            get { return radiusx; }
            set
            {
                IvProp0("RadiusX");
                radiusx = value;
                IvProp1("RadiusX");
            }
        }
        public double RadiusY
        {
            get { return radiusy; }
            set
            {
                IvProp0("RadiusY");
                radiusy = value;
                IvProp1("RadiusY");
            }
        }
        public override void Apply(System.Windows.Shapes.Shape wpfshape)
        {
            base.Apply(wpfshape);
            if (!(wpfshape is System.Windows.Shapes.Rectangle))
            {
                return;
            }
            System.Windows.Shapes.Rectangle rect = (System.Windows.Shapes.Rectangle)wpfshape;
            // Background comes from the base shape.
            rect.Fill = Background;
            rect.VerticalAlignment = VerticalAlignment.Stretch;
            rect.HorizontalAlignment = HorizontalAlignment.Stretch;
            rect.RadiusX = RadiusX;
            rect.RadiusY = RadiusY;

        }
        public override IUDVObject Create()
        {
            return new UDVRect();
        }
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (_that is UDVRect)
            {
                UDVRect uvdr = (UDVRect)_that;
                RadiusX = uvdr.RadiusX;
                RadiusY = uvdr.RadiusY;
            }
        }
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp<double>("RadiusX", RadiusX);
            fs.PropCountUp<double>("RadiusY", RadiusY);
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // Example: if most rectangles have RadiusX 4, a rectangle with 4 writes no attribute
            // and gets 4 back on load, while one with 6 writes "6".
            if (RadiusX != fs.PropMostlyOften<double>("RadiusX"))
            {
                xe.SetV("RadiusX", RadiusX.ToString(CultureInfo.InvariantCulture));
            }
            if (RadiusY != fs.PropMostlyOften<double>("RadiusY"))
            {
                xe.SetV("RadiusY", RadiusY.ToString(CultureInfo.InvariantCulture));
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // The most frequent value is the default for any radius with no attribute.
            RadiusX = fs.PropMostlyOften<double>("RadiusX");
            RadiusY = fs.PropMostlyOften<double>("RadiusY");
            foreach (XAttribute at in xe.Attributes())
            {
                switch (at.Name.LocalName)
                {
                    case "RadiusX":
                        // Save writes with the invariant culture. Values written under the
                        // current culture by older saves are still read when invariant parsing fails.
                        RadiusX = UDVFileStored.ParseNumber(at.Value);
                        break;
                    case "RadiusY":
                        // Parsed the same way as RadiusX.
                        RadiusY = UDVFileStored.ParseNumber(at.Value);
                        break;
                }
            }
        }
        /// <summary>
        /// Rectangles expose no control points or dash lines.
        /// </summary>
        public override IEnumerable<IUDVShapeControlPoint> GetControlPoints()
        {
            yield break;
        }
        public override IEnumerable<IUDVShapeDashLine> GetDashLines()
        {
            yield break;
        }

        /// <summary>
        /// Both radii default to 0, which gives square corners.
        /// </summary>
        private double radiusx;
        private double radiusy;
    }
}
