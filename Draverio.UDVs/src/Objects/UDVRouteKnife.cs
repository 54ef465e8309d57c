/*
 * Holds the settings of a route knife (whether it is used, its shape, size and center), raises
 * change notifications for data binding, and copies, saves and loads those settings. Every
 * property setter goes through IvProp, so each change fires PropertyChanged, even when the value
 * stays the same. The center is worked out from Size while IsRegularCenter is true, and the stored
 * center is used only when it is false. The shape is picked from one static list that all
 * instances share, and saving and loading map it through its enum value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVRouteKnife : IUDVRouteKnife, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the properties below; their setters raise PropertyChanged.
        /// </summary>
        private bool isused;

        private UDVRouteKnifeShape shape;

        private Point3D center;

        private bool isregularcenter = true;

        /// <summary>
        /// With this default size, a regular center works out to (0.5, 0.5, 0.5).
        /// </summary>
        private Size3D size = new Size3D(1.0, 1.0, 1.0);


        public UDVRouteKnife()
        {
            // Starts on the first shared shape, which is Cube.
            shape = ShapeList.FirstOrDefault();
        }

        public bool IsUsed
        {
            get
            {
                return isused;
            }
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

        public UDVRouteKnifeShape Shape
        {
            get
            {
                return shape;
            }

            set
            {
                shape = value;
                IvProp("Shape");
            }
        }

        IUDVRouteKnifeShape IUDVRouteKnife.Shape
        {
            get
            {
                    return Shape;
            
            }

            // The as cast turns any shape that is not a UDVRouteKnifeShape into null, so Shape
            // becomes null.
            set
            {
                Shape = value as UDVRouteKnifeShape;
            }
        }

        /// <summary>
        /// Every instance gets the same static list object back.
        /// </summary>
        public IList<UDVRouteKnifeShape> ShapeList
        {
            get
            {
                return _G_ShapeList;
            }
        }

        public Size3D Size
        {
            get
            {
                return size;
            }

            set
            {
                size = value;
                IvProp("Size");
            }
        }

        public Point3D Center
        {
            get
            {
                // Size (4, 2, 6) gives the center (2, 1, 3); the stored center field is ignored
                // here.
                if (IsRegularCenter)
                {
                    return new Point3D(Size.X / 2.0, Size.Y / 2.0, Size.Z / 2.0);
                }
                return center;
            }

            // The value is stored even while IsRegularCenter is true, and it only takes effect
            // once that flag is cleared.
            set
            {
                center = value;
                IvProp("Center");
            }
        }

        

        public void Load(UDVRouteKnife that)
        {
            IsUsed = that.IsUsed;
            IsRegularCenter = that.IsRegularCenter;
            Shape = that.Shape;
            Size = that.Size;
            // If the source has a regular center, its computed midpoint is what gets stored here.
            Center = that.Center;
        }

        public void Save(XElement xe)
        {
            xe.SetB("IsUsed", IsUsed);
            xe.SetB("IsRegularCenter", IsRegularCenter);
            // A null Shape is saved as the default enum value.
            xe.SetV("Shape", (Shape?.E ?? default(Enum_UDVRouteKnifeShape)).ToString());
            xe.SetV("Size", Size.ToString(CultureInfo.InvariantCulture));
            // Saves the center as it is read, which is the computed midpoint when the center is
            // regular.
            xe.SetV("Center", Center.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Attributes with any other name are skipped, and properties missing from the element keep
        /// their current values. bool.Parse and the Parse methods throw on bad text.
        /// </summary>
        public void Load(XElement xe)
        {
            foreach(var attr in xe.Attributes())
            {
                switch(attr.Name.LocalName)
                {
                    case "IsUsed":
                        IsUsed = bool.Parse(attr.Value);
                        break;
                    case "IsRegularCenter":
                        IsRegularCenter = bool.Parse(attr.Value);
                        break;
                    case "Shape":
                        Enum_UDVRouteKnifeShape enumshape = default(Enum_UDVRouteKnifeShape);
                        // If parsing fails, enumshape holds the default value, and the lookup
                        // below falls back to the first shape when nothing matches.
                        Enum.TryParse(attr.Value, out enumshape);
                        Shape = ShapeList.FirstOrDefault(_shape => _shape.E == enumshape) ?? ShapeList.FirstOrDefault();
                        break;
                    case "Size":
                        Size = Size3D.Parse(attr.Value);
                        break;
                    case "Center":
                        Center = Point3D.Parse(attr.Value);
                        break;
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private static List<UDVRouteKnifeShape> _G_ShapeList = new List<UDVRouteKnifeShape>()
        {
            new UDVRouteKnifeShape(Enum_UDVRouteKnifeShape.Cube),
            new UDVRouteKnifeShape(Enum_UDVRouteKnifeShape.Squire)
        };
    }
}
