/*
 * Builds the element list of a PlsBlockImage either from a packed binary record or from a CAD
 * route, producing DXF lines, arcs, circles and splines. FromData reads a header (magic value,
 * name, plane id) and three operands through Read. It then reads a counted sequence of path
 * elements, carrying a pen position from each element into the start of the next. FromCADRoute
 * instead walks a CAD route, converting lines and square-kept arcs and wrapping arc angles into
 * the 0 to 360 range. FromData appends to image.Elements while FromCADRoute clears them first, and
 * they pass null and image.Dxf respectively to the element constructors.
 */
using Draverio.Common.DXF;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Draverio.Core.Programs.PlsBlocks
{
    /// <summary>
    /// PLS块图象编码转换类
    /// </summary>
    public class PlsBlockEncryptor
    {
        /// <summary>
        /// Fills val.Text from the stream; val.Type must already be set, since it decides how K and
        /// H payloads are read.
        /// </summary>
        private static void Read(BinaryReader br, ILadVal val)
        {
            // Each operand is a 16-bit type tag followed by a 4-byte payload. An unrecognised tag
            // keeps NULL and still consumes four bytes, so the fields after it stay aligned.
            var t = br.ReadUInt16();
            Enum_IValBaseType egt = Enum_IValBaseType.NULL;
            // Tags are matched exactly, so for example 10000 yields Y while 10001 falls through
            // and leaves NULL.
            switch (t)
            {
                case 0: egt = Enum_IValBaseType.X; break;
                case 10000: egt = Enum_IValBaseType.Y; break;
                case 20000: egt = Enum_IValBaseType.AI; break;
                case 20512: egt = Enum_IValBaseType.AO; break;
                case 30000: egt = Enum_IValBaseType.M; break;
                case 40000: egt = Enum_IValBaseType.D; break;
                case 50000: egt = Enum_IValBaseType.S; break;
                case 60000: egt = Enum_IValBaseType.CV; break;
                case 60256: egt = Enum_IValBaseType.TV; break;
                case 60512: egt = Enum_IValBaseType.C; break;
                case 60768: egt = Enum_IValBaseType.T; break;
                case 16: egt = Enum_IValBaseType.K; break;
                case 17: egt = Enum_IValBaseType.H; break;
                case 48192: egt = Enum_IValBaseType.V; break;
                case 48200: egt = Enum_IValBaseType.Z; break;
            }
            // K and H read their payload as a float when the operand's data type is Float, as the
            // writer stores it, and as an integer otherwise.
            if (egt == Enum_IValBaseType.K)
                if (val.Type?.Dat?.E == Enum_IValDataType.FLOAT)
                {
                    var fv = br.ReadSingle();
                    val.Text = string.Format("K{0}", fv);
                }
                else
                {
                    var iv = br.ReadInt32();
                    val.Text = string.Format("K{0}", iv);
                }
            else if (egt == Enum_IValBaseType.H)
            {
                // The result is boxed to object so both branches share one type; string.Format
                // then prints either the float or the integer.
                var fv = val.Type?.Dat?.E == Enum_IValDataType.FLOAT ? br.ReadSingle() : (object)br.ReadInt32();
                val.Text = string.Format("K{0}", fv);
            }
            else
            {
                // This branch also covers an unrecognised tag, whose text becomes the enum name
                // NULL followed by the integer, e.g. NULL5.
                var iv = br.ReadInt32();
                // X and Y payloads pass through SXY.ToSource before being appended; every other
                // type appends the raw integer, e.g. tag 40000 with payload 12 gives D12.
                if (egt == Enum_IValBaseType.X || egt == Enum_IValBaseType.Y)
                    val.Text = string.Format("{0}{1}", egt, Draverio.Common.Converters.Objects.QConverters.SXY.ToSource(iv));
                else val.Text = string.Format("{0}{1}", egt, iv);
            }
        }
        /// <summary>
        /// 将数据流转换为PLS块图像
        /// </summary>
        public void FromData(byte[] data, PlsBlockImage image)
        {
            // Any read past the end of data throws EndOfStreamException, and whatever was already
            // assigned to image stays assigned.
            var br = new BinaryReader(new MemoryStream(data));
            var magic = br.ReadInt32();
            // The name is read by the ReadSizedString extension with argument 2; the plane id
            // follows as a signed 16-bit value.
            image.Name = br.ReadSizedString(2);
            int planeid = br.ReadInt16();
            // Ps is matched by ID among the parent's planes; with no parent, no planes or no match
            // it gets the FirstOrDefault default.
            image.Ps = image.Parent?.Planes?.FirstOrDefault(_ps => _ps.ID == planeid);

            // The three operands are stored in the fixed order V, Ac, Dc, each taking six bytes.
            Read(br, image.V);
            Read(br, image.Ac);
            Read(br, image.Dc);


            // Number of path elements that follow; a zero or negative count adds none.
            var count = br.ReadInt32();

            // Pen position, starting at the origin: each element begins where the previous one
            // left it, so element order in the stream matters.
            var sp = new Point();
            for (int i = 0; i < count; i++)
            {
                // The type byte selects the record layout; a value outside 0 to 3 adds no element
                // and reads no further bytes for it.
                var type = br.ReadByte();
                switch (type)
                {
                    case 0:
                        {
                            var v = new DXFLine(null);
                            image.Elements.Add(v);
                            // Layout is one boolean for IsReal, then only the end point, with the
                            // start taken from the pen; e.g. with the pen at (0,0), a record
                            // ending at (10,0) draws (0,0) to (10,0) and moves the pen to (10,0).
                            v.IsReal = br.ReadBoolean();
                            v.IsReverse = false;
                            v.StartP = sp;
                            v.EndP.X = br.ReadSingle();
                            v.EndP.Y = br.ReadSingle();
                            sp = v.EndP;
                            break;
                        }
                    case 1:
                        {
                            var v = new DXFArc(null);
                            image.Elements.Add(v);
                            // Layout is one byte, the stored point, the reverse flag, then the
                            // centre.
                            var b8 = br.ReadByte();
                            var f4 = br.ReadSingle();
                            var f5 = br.ReadSingle();
                            v.IsReverse = br.ReadBoolean();
                            v.CenterP.X = br.ReadSingle();
                            v.CenterP.Y = br.ReadSingle();
                            // Unreversed, the stored point is EndP and StartP is the pen;
                            // reversed, it is StartP and EndP is the pen. Either way the pen moves
                            // to the stored point.
                            if (!v.IsReverse)
                            {
                                v.EndP.X = f4;
                                v.EndP.Y = f5;
                                v.StartP = sp;
                                sp = v.EndP;
                            }
                            else
                            {
                                v.StartP.X = f4;
                                v.StartP.Y = f5;
                                v.EndP = sp;
                                sp = v.StartP;
                            }
                            // Radius is measured from StartP only, so the stored point and the pen
                            // are taken as equidistant from the centre.
                            v.radius = (v.StartP - v.CenterP).Length;
                            v.SAngle = DXFHelper.ComputeAngle(v.CenterP, v.radius, v.StartP);
                            // EAngle is then raised by whole turns until it is not below SAngle,
                            // e.g. start 300 and end 30 give EAngle 390, a 90 degree sweep.
                            v.EAngle = DXFHelper.ComputeAngle(v.CenterP, v.radius, v.EndP);
                            while (v.EAngle < v.SAngle) v.EAngle += 360;
                            break;
                        }
                    case 2:
                        {
                            var v = new DXFCircle(null);
                            image.Elements.Add(v);
                            // Layout is one byte, a point on the circle, the reverse flag, then
                            // the centre; the radius is their distance, e.g. (3,4) about (0,0)
                            // gives 5, and the pen moves to that point.
                            var b8 = br.ReadByte();
                            var f23 = new Point();
                            var f45 = new Point();
                            f23.X = br.ReadSingle();
                            f23.Y = br.ReadSingle();
                            v.IsReverse = br.ReadBoolean();
                            f45.X = br.ReadSingle();
                            f45.Y = br.ReadSingle();
                            v.CenterP = f45;
                            v.radius = (f23 - f45).Length;
                            sp = f23;
                            break;
                        }
                    case 3:
                        {
                            var v = new DXFSpline2("", null);
                            image.Elements.Add(v);
                            // Layout is one byte, Iteration, two more integers, then
                            // count-prefixed lists of knots, weights and x/y control points, all
                            // values read as floats.
                            var b8 = br.ReadByte();
                            v.Iteration = br.ReadInt32();
                            var c3 = br.ReadInt32();
                            var c4 = br.ReadInt32();
                            List<double> knots = new List<double>();
                            List<double> weights = new List<double>();
                            List<Point> controls = new List<Point>();
                            var c1 = br.ReadInt32();
                            while (c1-- > 0)
                            {
                                knots.Add(br.ReadSingle());
                            }
                            var c2 = br.ReadInt32();
                            while (c2-- > 0)
                            {
                                weights.Add(br.ReadSingle());
                            }
                            var c5 = br.ReadInt32();
                            while (c5-- > 0)
                            {
                                var x = br.ReadSingle();
                                var y = br.ReadSingle();
                                controls.Add(new Point(x, y));
                            }
                            v.IsReverse = false;
                            // The new spline's lists are cleared before the read values are added.
                            v.Knots.Clear();
                            v.Knots.AddRange(knots);
                            v.Weights.Clear();
                            v.Weights.AddRange(weights);
                            v.Controls.Clear();
                            v.Controls.AddRange(controls);
                            // With no control points, P0, P1 and the pen are left unchanged.
                            if (controls.Count > 0)
                            {
                                v.P0 = controls.FirstOrDefault();
                                v.P1 = controls.LastOrDefault();
                                sp = v.P1;
                            }
                            break;
                        }

                }
            }

        }
        /// <summary>
        /// 从CAD图形转换
        /// </summary>
        public void FromCADRoute(Common.CAD.Routes.ICADRoute cadroute, PlsBlockImage image)
        {
            // Unlike FromData, existing elements are cleared first.
            image.Elements.Clear();
            for (int i = 0; i < cadroute.Count; i++)
            {
                var route = cadroute[i];
                // Objects that are neither lines nor arcs are skipped.
                if (route.Object is Common.CAD.Shapes.ICADLine)
                {
                    var obj = (Common.CAD.Shapes.ICADLine)(route.Object);
                    var v = new DXFLine(image.Dxf);
                    // Line endpoints come from the route entry rather than from the shape, and
                    // IsReal is the inverse of IsVirtual.
                    v.StartP = new Point(route.StartPoint.X, (double)route.StartPoint.Y);
                    v.EndP = new Point(route.EndPoint.X, (double)route.EndPoint.Y);
                    v.IsReal = !obj.IsVirtual;
                    image.Elements.Add(v);
                }
                else if (route.Object is Common.CAD.Shapes.ICADArc)
                {
                    var obj = (Common.CAD.Shapes.ICADArc)(route.Object);
                    // Arcs without KeptSquare are skipped; closed ones become a circle with
                    // LargeRadius and open ones an arc.
                    if (obj.KeptSquare)
                    {
                        if (obj.Closed)
                        {
                            var v = new DXFCircle(image.Dxf);
                            v.CenterP = new Point(obj.Center.X, (double)obj.Center.Y);
                            v.radius = obj.LargeRadius;
                            image.Elements.Add(v);
                        }
                        else
                        {
                            var v = new DXFArc(image.Dxf);
                            var s = obj.StartAngle;
                            var e = obj.EndAngle;
                            var flag = false;
                            // Invert swaps the angles, then any start above end is swapped back
                            // and marked reverse, e.g. start 30 and end 120 inverted give 120 and
                            // 30, swapped back to 30 and 120 with IsReverse true.
                            if (route.Invert)
                            {
                                var tmp = s;
                                s = e;
                                e = tmp;
                            }
                            if (s > e)
                            {
                                var tmp = s;
                                s = e;
                                e = tmp;
                                flag = true;
                            }
                            while (s < 0) s += 360;
                            while (s >= 360) s -= 360;
                            while (e < 0) e += 360;
                            while (e >= 360) e -= 360;
                            // Both angles were wrapped into [0,360) after ordering, so SAngle can
                            // still exceed EAngle, e.g. -30 and 60 become 330 and 60.
                            v.CenterP = new Point(obj.Center.X, (double)obj.Center.Y);
                            v.radius = obj.LargeRadius;
                            v.SAngle = s;
                            v.EAngle = e;
                            // End points are derived from the wrapped angles with ComputePoint,
                            // the reverse of FromData, which derives angles from points.
                            v.StartP = DXFHelper.ComputePoint(v.CenterP, v.radius, v.SAngle);
                            v.EndP = DXFHelper.ComputePoint(v.CenterP, v.radius, v.EAngle);
                            v.IsReverse = flag;
                            image.Elements.Add(v);
                        }

                    }
                }
            }
        }
    }
}
