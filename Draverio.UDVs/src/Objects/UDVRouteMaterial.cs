/*
 * Holds one route material's settings for a 3D view: whether it is used, a shape taken from a
 * shared list, a box location and a center. It can copy these from another instance or round-trip
 * them through an XML element's attributes, and every settable property raises PropertyChanged.
 * IsRegularCenter decides whether the center is derived from the box or stored explicitly, which
 * governs how Center, Load and Save interact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using System.ComponentModel;
using System.Xml.Linq;

using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVRouteMaterial : IUDVRouteMaterial, INotifyPropertyChanged
    {
        /// <summary>
        /// The list is static, so every instance gets the same shape objects from ShapeList, and
        /// matching by reference holds across instances.
        /// </summary>
        private static List<UDVRouteMaterialShape> _G_ShapeList = new List<UDVRouteMaterialShape>
        {
            new UDVRouteMaterialShape(Enum_UDVRouteMaterialShape.Squire),
            new UDVRouteMaterialShape(Enum_UDVRouteMaterialShape.Cube),
        };

        private bool isused;
        private bool isregularcenter = true;
        private UDVRouteMaterialShape shape;

        /// <summary>
        /// The default is a unit box at the origin, so the regular center starts at (0.5, 0.5,
        /// 0.5).
        /// </summary>
        private Rect3D location = new Rect3D(0, 0, 0, 1, 1, 1);

        private Point3D center;

        public UDVRouteMaterial()
        {
            shape = ShapeList.FirstOrDefault();
        }

        public bool IsUsed
        {
            get { return isused; }
            set
            {
                isused = value;
                IvProp("IsUsed");
            }
        }
        public bool IsRegularCenter
        {
            get
            {
                return isregularcenter;
            }
            set
            {
                isregularcenter = value;
                IvProp("IsRegularCenter");
            }
        }
        public UDVRouteMaterialShape Shape
        {
            get { return shape; }
            set
            {
                shape = value;
                IvProp("Shape");
            }
        }
        IUDVRouteMaterialShape IUDVRouteMaterial.Shape
        {
            get { return Shape; }
            // A shape of another implementing type fails the cast and sets Shape to null, which
            // Save writes out as Squire.
            set { Shape = value as UDVRouteMaterialShape; }
        }

        public IList<UDVRouteMaterialShape> ShapeList { get { return _G_ShapeList; } }

        public Rect3D Location
        {
            get { return location; }
            set
            {
                location = value;
                IvProp("Location");
            }
        }
        public Point3D Center
        {
            get
            {
                // The stored value counts only when the flag is off. Otherwise the center is the
                // box midpoint: for example, X 2 with SizeX 4 gives 4.
                if (!IsRegularCenter)
                    return center;
                return new Point3D(
                    Location.X + (Location.SizeX / 2),
                    Location.Y + (Location.SizeY / 2),
                    Location.Z + (Location.SizeZ / 2));
            }
            set
            {
                center = value;
                IvProp("Center");
            }
        }

        public void Load(UDVRouteMaterial that)
        {
            IsUsed = that.IsUsed;
            IsRegularCenter = that.IsRegularCenter;

            // IsRegularCenter is copied first, so a regular source passes its computed midpoint
            // into the stored center field.
            Shape = that.Shape;
            Location = that.Location;
            Center = that.Center;
        }

        public void Save(XElement xe)
        {
            xe.SetB("IsUsed", IsUsed);
            xe.SetB("IsRegularCenter", IsRegularCenter);

            xe.SetV("Shape", (Shape == null) ? Enum_UDVRouteMaterialShape.Squire.ToString() : Shape.E.ToString());
            // Invariant culture keeps the written text independent of the machine's culture.
            xe.SetV("Location", Location.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xe.SetV("Center", Center.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void Load(XElement xe)
        {
            // Attributes are applied in document order, and unknown names are skipped. A malformed
            // boolean or geometry value throws from Parse, and attributes handled before it stay
            // applied.
            foreach (var at in xe.Attributes())
            {
                switch (at.Name.LocalName)
                {
                    case "IsUsed": IsUsed = Boolean.Parse(at.Value); break;
                    case "IsRegularCenter": IsRegularCenter = Boolean.Parse(at.Value); break;
                    case "Shape":
                        {
                            Enum_UDVRouteMaterialShape enumshape = Enum_UDVRouteMaterialShape.Squire;
                            // On failure, TryParse leaves the enum's default value. If no listed
                            // shape matches, the first shape in the list is used.
                            Enum.TryParse(at.Value, out enumshape);
                            Shape = ShapeList.FirstOrDefault((_shape) => _shape.E == enumshape) ?? ShapeList.FirstOrDefault();
                            break;
                        }
                    case "Location": Location = Rect3D.Parse(at.Value); break;
                    case "Center": Center = Point3D.Parse(at.Value); break;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
