/*
 * Turns a bitmap into traced vector paths and stores them as point data on the shape. Each tracing
 * setting (line weight, colour and noise tolerance, smoothing range and strength, connection
 * setting, fill) and the image itself go through a setter that raises change notifications and
 * then calls Build, so a change re-traces the whole picture. Build passes the shape to
 * CADImageDrawer2, flips the resulting paths to a y-up frame and writes them into the inherited
 * data and fragments lists. Settings are persisted under a Configs child element, and copying
 * through Load(ICADObject) moves fields without rebuilding.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;
using Draverio.Core.CAD.IO.Spds;
using Draverio.Core.CAD.Shapes.Commands;
using Draverio.Core.CAD.Shapes.Images2;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Shapes
{
    public class CADImage : CADPointMap, ICADImage
    {
        /// <summary>
        /// Default tracing settings; they hold until a setter, Load or an SPD import replaces them.
        /// </summary>
        private int boldline = 1;
        private int tolerance_color = 64;
        private int tolerance_noise = 2;
        private float confuse_range = 1;
        private float confuse_power = 0.5f;
        private int intelegent_connect = 2;
        private BitmapSource image;
        private bool filled;

        // 静态方法
        public static CADImage CreateFromSpd(ISpdShapeInfo info)
        {
            // Any info that is not an SpdImage yields an image shape with default settings and no
            // bitmap.
            CADImage img = new CADImage();
            if (info is SpdImage)
            {
                SpdImage spdimg = (SpdImage)info;
                // The pixel buffer is wrapped as a 96-dpi Pbgra32 bitmap, four bytes per pixel,
                // sized from the stored width and height.
                BitmapSource croppedBitmap = BitmapSource.Create(spdimg.Bmp_Width, spdimg.Bmp_Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null, spdimg.Bmp_Pixels, 0);
                // The settings are assigned before Image: while image is still null each setter's
                // Build returns at once, so the trace runs a single time when Image is set, and
                // Boundary is applied afterwards over the traced result.
                img.Boldline = spdimg.Boldline;
                img.Tolerance_Color = spdimg.Tolerance_Color;
                img.Tolerance_Noise = spdimg.Tolerance_Noise;
                img.Confuse_Range = spdimg.Confuse_Range;
                img.Confuse_Power = spdimg.Confuse_Power;
                img.Intelegent_Connect = spdimg.Intelegent_Connect;
                img.Filled = spdimg.Filled;
                img.Image = croppedBitmap;
                img.Boundary = spdimg.Boundary;
            }
            return img;
        }

        // 名称
        public override string Name
        {
            get
            {
                return Resources.MC_Import_Image;
            }
        }
        public override string XName
        {
            get
            {
                return "Image";
            }
        }

        // 图片
        public BitmapSource Image
        {
            get
            {
                return image;
            }
            set
            {
                _SetImage(value);
            }
        }

        // 加粗
        public int Boldline
        {
            get
            {
                return boldline;
            }
            set
            {
                _Set_Boldline(value);
            }
        }

        // 颜色误差
        public int Tolerance_Color
        {
            get
            {
                return tolerance_color;
            }
            set
            {
                _Set_Tolerance_Color(value);
            }
        }

        // 噪音误差
        public int Tolerance_Noise
        {
            get
            {
                return tolerance_noise;
            }
            set
            {
                _Set_Tolerance_Noice(value);
            }
        }

        // 光滑范围
        public float Confuse_Range
        {
            get
            {
                return confuse_range;
            }
            set
            {
                _Set_Confuse_Range(value);
            }
        }

        // 光滑强度
        public float Confuse_Power
        {
            get
            {
                return confuse_power;
            }
            set
            {
                _Set_Confuse_Power(value);
            }
        }

        // 智能连接
        public int Intelegent_Connect
        {
            get
            {
                return intelegent_connect;
            }
            set
            {
                _Set_Intelegent_Connect(value);
            }
        }

        // 填充
        public bool Filled
        {
            get
            {
                return filled;
            }
            set
            {
                _SetFilled(value);
            }
        }

        /// <summary>
        /// Each setter follows the same order: announce the change, store the value, announce it
        /// done, then retrace. Because Build runs on every assignment, setting several properties
        /// in a row traces the image once per assignment once a bitmap is present.
        /// </summary>
        private void _SetImage(BitmapSource value)
        {
            IvProp0("Image");
            image = value;
            IvProp1("Image");
            Build();
        }
        private void _Set_Boldline(int value)
        {
            IvProp0("Boldline");
            boldline = value;
            IvProp1("Boldline");
            Build();
        }
        private void _Set_Tolerance_Color(int value)
        {
            IvProp0("Tolerance_Color");
            tolerance_color = value;
            IvProp1("Tolerance_Color");
            Build();
        }
        private void _Set_Tolerance_Noice(int value)
        {
            IvProp0("Tolerance_Noice");
            tolerance_noise = value;
            IvProp1("Tolerance_Noice");
            Build();
        }
        private void _Set_Confuse_Range(float value)
        {
            IvProp0("Confuse_Range");
            confuse_range = value;
            IvProp1("Confuse_Range");
            Build();
        }
        private void _Set_Confuse_Power(float value)
        {
            IvProp0("Confuse_Power");
            confuse_power = value;
            IvProp1("Confuse_Power");
            Build();
        }
        private void _Set_Intelegent_Connect(int value)
        {
            IvProp0("Intelegent_Connect");
            intelegent_connect = value;
            IvProp1("Intelegent_Connect");
            Build();
        }
        private void _SetFilled(bool value)
        {
            IvProp0("Filled");
            filled = value;
            IvProp1("Filled");
            Build();
        }

        // 克隆
        public override ICADObject Clone()
        {
            // The copy is filled through Load, so it receives the base-class state plus this
            // class's fields without running Build.
            CADImage copy = new CADImage();
            copy.Load(this);
            return copy;
        }
        public override void Load(ICADObject that)
        {
            base.Load(that);
            if (that is CADImage)
            {
                CADImage ti = (CADImage)that;
                // Fields are copied directly, bypassing the setters, so no change events fire and
                // no retrace happens; the copy holds the same BitmapSource reference rather than a
                // new bitmap.
                image = ti.image;
                tolerance_color = ti.tolerance_color;
                tolerance_noise = ti.tolerance_noise;
                boldline = ti.boldline;
                confuse_range = ti.confuse_range;
                confuse_power = ti.confuse_power;
                intelegent_connect = ti.intelegent_connect;
                filled = ti.filled;
            }
        }

        // XML方法
        public override void Save(XElement xe)
        {
            // The tracing settings go into a single Configs child element, one element per
            // setting, next to whatever the base class writes.
            base.Save(xe);
            XElement xe2 = new XElement("Configs");
            xe.Add(xe2);
            xe2.Add(new XElement("Tolerance_Color", tolerance_color));
            xe2.Add(new XElement("Tolerance_Noise", tolerance_noise));
            xe2.Add(new XElement("Boldline", boldline));
            xe2.Add(new XElement("Confuse_Range", confuse_range));
            xe2.Add(new XElement("Confuse_Power", confuse_power));
            xe2.Add(new XElement("Intelegent_Connect", intelegent_connect));
            xe2.Add(new XElement("Filled", filled));
        }
        public override void Load(XElement xe)
        {
            base.Load(xe);

            // Without a Configs element the fields keep their current values.
            XElement xe2 = xe.Element("Configs");
            if (xe2 == null)
            {
                return;
            }
            foreach (XElement ci in xe2.Elements())
            {
                // Unknown element names are ignored. A value that fails to parse sets its field to
                // 0 or false, because TryParse always writes its out argument. Integers are parsed
                // with the current culture, floats with the invariant culture. Fields are set
                // directly, so neither change events nor Build run here.
                switch (ci.Name.LocalName)
                {
                    case "Tolerance_Color":
                        int.TryParse(ci.Value, out tolerance_color);
                        break;
                    case "Tolerance_Noise":
                        int.TryParse(ci.Value, out tolerance_noise);
                        break;
                    case "Boldline":
                        int.TryParse(ci.Value, out boldline);
                        break;
                    case "Confuse_Range":
                        float.TryParse(ci.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out confuse_range);
                        break;
                    case "Confuse_Power":
                        float.TryParse(ci.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out confuse_power);
                        break;
                    case "Intelegent_Connect":
                        int.TryParse(ci.Value, out intelegent_connect);
                        break;
                    case "Filled":
                        bool.TryParse(ci.Value, out filled);
                        break;
                }
            }
        }

        // 内部功能
        public void Build()
        {
            // Without a bitmap there is nothing to trace, and the existing data, fragments and
            // boundary stay as they are.
            if (image == null)
            {
                return;
            }

            // The old boundary is kept to tell afterwards whether the bitmap size moved it.
            RectF lastbound = boundary;

            // The drawer is created over this shape and disposed when the block ends; its Draw
            // result is the list of traced paths.
            using (CADImageDrawer2 di = new CADImageDrawer2(this))
            {
                IList<CADImagePath2> paths = di.Draw();

                // Both lists are emptied only after Draw returns, then refilled from the paths.
                data.Clear();

                fragments.Clear();

                // The boundary is reset to the bitmap's pixel size with its origin at (0,0); a
                // 640×480 bitmap gives a 640 by 480 rectangle.
                boundary = new RectF(0, 0, image.PixelWidth, image.PixelHeight);

                foreach (CADImagePath2 pathi in paths)
                {
                    // One Figure fragment per path; DataStart and DataCount count floats in data,
                    // not points.
                    CADPointFragment _add_frag_n;
                    _add_frag_n = new CADPointFragment();
                    _add_frag_n.DataStart = data.Count();
                    _add_frag_n.Flag = Enum_CADPointFragmentFlag.Figure;
                    for (int i = 0; i < pathi.Points.Count(); i++)
                    {
                        PointF _tpt = pathi.Points[i];
                        float _tx = _tpt.X;
                        // Y is flipped against the bitmap height: with height 480, pixel row 10
                        // becomes y = 470.
                        float _ty = boundary.Height - _tpt.Y;
                        // Every point except the first and last is written twice, so each
                        // consecutive pair of points is stored as its own start/end couple. A
                        // 3-point path p0,p1,p2 yields p0,p1,p1,p2, which is 8 floats; an n-point
                        // path with n ≥ 2 gives 4n − 4 floats and a single point gives 2.
                        if (i > 0 && i + 1 < pathi.Points.Count())
                        {
                            data.Add(_tx);
                            data.Add(_ty);
                        }
                        data.Add(_tx);
                        data.Add(_ty);
                    }
                    _add_frag_n.DataCount = data.Count() - _add_frag_n.DataStart;
                    fragments.Add(_add_frag_n);
                }
            }

            InvalidateDistCounter();

            // When the pixel-sized boundary matches the previous one, only a data-changed notice
            // is raised; otherwise the earlier boundary is assigned back through the Boundary
            // property.
            if (boundary.Equals(lastbound))
            {
                IvDataChanged();
            }
            else
            {
                Boundary = lastbound;
            }

            // Start and end come from the first and last stored coordinate pairs. When nothing
            // was traced, they keep their previous values.
            if (data.Count() >= 2)
            {
                StartPoint = new PointF(data[0], data[1]);
                EndPoint = new PointF(data[data.Count() - 2], data[data.Count() - 1]);
            }
        }

        /// <summary>
        /// Handles at the boundary corners; each pairs a change-property command with the corner
        /// position it is dragged from.
        /// </summary>
        public override IEnumerable<ICADMouseAction> GetMouseEnabledActions(ICAD cad)
        {
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Origin), Boundary.TopLeft);
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ImageBoundaryTopRight), Boundary.TopRight);
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ImageBoundaryBottomLeft), Boundary.BottomLeft);
            yield return new CADMouseAction(CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ImageBoundaryBottomLeft), Boundary.BottomRight);
        }
        /// <summary>
        /// Rows for the property table: boundary corners first, then every tracing setting.
        /// </summary>
        public override IEnumerable<ICADChangeProperty> GetTableProperties(ICAD cad)
        {
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Origin);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ImageBoundaryTopRight);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.ImageBoundaryBottomLeft);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Tolerance_Color);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Tolerance_Noise);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Boldline);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Confuse_Range);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Confuse_Power);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Intelegent_Connect);
            yield return CADChangeProperty.Create(cad, this, Enum_CADChangeProperty.Filled);
        }
        public override IEnumerable<ICADObject> GetEditingAuxiliaries()
        {
            // Four lines along the edges of the boundary rectangle, shown while the shape is
            // edited.
            yield return new CADLine() { StartPoint = Boundary.TopLeft, EndPoint = Boundary.TopRight };
            yield return new CADLine() { StartPoint = Boundary.BottomLeft, EndPoint = Boundary.BottomRight };
            yield return new CADLine() { StartPoint = Boundary.TopLeft, EndPoint = Boundary.BottomLeft };
            yield return new CADLine() { StartPoint = Boundary.TopRight, EndPoint = Boundary.BottomRight };
        }
    }
}
