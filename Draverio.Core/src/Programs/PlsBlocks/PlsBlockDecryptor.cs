/*
 * Serializes a PLS block image into a length-prefixed byte packet and, separately, rebuilds its
 * DXF entities as CAD objects. GetData writes a header first: a length placeholder, the name, the
 * Ps ID and three values encoded by Write. It then writes one record per line, arc, circle or
 * SPLINE2 entity, and finally overwrites the placeholder with the total size. ToCAD clears the
 * target CAD and adds one builder-made object per supported entity. The two methods share no
 * state. The PLC_REG constants are used only by the packet encoding.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.DXF;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.PlsBlocks;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace Draverio.Core.Programs.PlsBlocks
{
    using _Enum_IValBaseType = Common.Programs.Values.Enum_IValBaseType;
    using _Enum_IValDataType = Common.Programs.Values.Enum_IValDataType;
    using _PointF = Common.Maths.Geometries.PointF;
    using _ICADArc = Common.CAD.Shapes.ICADArc;

    /// <summary>
    /// PLS构造器的二进制构造器
    /// </summary>
    public class PlsBlockDecryptor
    {
        /// <summary>
        /// Each constant is the 16-bit code Write emits ahead of a value of the matching base type;
        /// types with no case here fall back to PLC_REG_K.
        /// </summary>
        public const ushort PLC_REG_X = 0;
        public const ushort PLC_REG_Y = 10000;
        public const ushort PLC_REG_AI = 20000;
        public const ushort PLC_REG_AO = 20512;
        public const ushort PLC_REG_M = 30000;
        public const ushort PLC_REG_S = 50000;
        public const ushort PLC_REG_D = 40000;
        public const ushort PLC_REG_T = 60768;
        public const ushort PLC_REG_C = 60512;
        public const ushort PLC_REG_TV = 60256;
        public const ushort PLC_REG_CV = 60000;
        public const ushort PLC_REG_K = 16;
        public const ushort PLC_REG_H = 17;
        public const ushort PLC_REG_V = 48192;
        public const ushort PLC_REG_Z = 48200;

        #region Ext_1

        /// <summary>
        /// Encodes a value as a 2-byte register code followed by a payload. A constant's payload is
        /// its float when the data type is FLOAT and GetUInt otherwise; a non-constant's payload is
        /// its register index.
        /// </summary>
        private static void Write(BinaryWriter bw, ILadVal val)
        {
            switch(val?.Store?.Bas?.E)
            {
                case _Enum_IValBaseType.X: bw.Write(PLC_REG_X); break;
                case _Enum_IValBaseType.Y: bw.Write(PLC_REG_Y); break;
                case _Enum_IValBaseType.AI: bw.Write(PLC_REG_AI); break;
                case _Enum_IValBaseType.AO: bw.Write(PLC_REG_AO); break;
                case _Enum_IValBaseType.M: bw.Write(PLC_REG_M); break;
                case _Enum_IValBaseType.S: bw.Write(PLC_REG_S); break;
                case _Enum_IValBaseType.D: bw.Write(PLC_REG_D); break;
                case _Enum_IValBaseType.T: bw.Write(PLC_REG_T); break;
                case _Enum_IValBaseType.C: bw.Write(PLC_REG_C); break;
                case _Enum_IValBaseType.TV: bw.Write(PLC_REG_TV); break;
                case _Enum_IValBaseType.CV: bw.Write(PLC_REG_CV); break;
                case _Enum_IValBaseType.K: bw.Write(PLC_REG_K); break;
                case _Enum_IValBaseType.H: bw.Write(PLC_REG_H); break;
                case _Enum_IValBaseType.V: bw.Write(PLC_REG_V); break;
                case _Enum_IValBaseType.Z: bw.Write(PLC_REG_Z); break;
                // A null value, store or base type matches no case and lands here, so it is
                // written with the K code.
                default: bw.Write(PLC_REG_K); break;
            }
            if (val.IsConst)
            {
                if (val?.Store?.Dat?.E == _Enum_IValDataType.FLOAT)
                {
                    bw.Write(val.GetFloat());
                }
                else
                {
                    bw.Write(val.GetUInt());
                }
            }
            else
            {
                // A missing store writes index 0.
                bw.Write(val?.Store?.Idx ?? 0);
            }
        }

        /// <summary>
        /// 获取数据包
        /// </summary>
        /// <param name="image">要打包的图纸</param>
        public byte[] GetData(PlsBlockImage image)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // 4-byte placeholder, rewritten with the total packet length once all records are
            // written; the length counts these 4 bytes too.
            bw.Write(0);
            bw.WriteSizedString(image?.Name ?? string.Empty, 2);
            // The short cast keeps only the low 16 bits, e.g. ID 70000 is written as 4464; a
            // missing Ps writes 0.
            bw.Write((short)(image.Ps?.ID ?? 0));
            Write(bw, image.V);
            Write(bw, image.Ac);
            Write(bw, image.Dc);
            // The count is of every element, written as a 4-byte int before the per-entity
            // records.
            bw.Write(image.Elements.Count());
            foreach(DXFEntity entity in image.Elements)
            {
                // Each record opens with a type byte: 0 line, 1 arc, 2 circle, 3 spline; entities
                // of other types write nothing.
                switch(entity.Type)
                {
                    case EntityType.LINE:
                        {
                            DXFLine line = (DXFLine)entity;
                            // A line record holds only one point: EndP normally, StartP when the
                            // line is reversed, preceded by the IsReal flag as one byte.
                            bw.Write((byte)0);
                            bw.Write(line.IsReal);
                            if (!line.IsReverse)
                            {
                                bw.Write((float)line.EndP.X);
                                bw.Write((float)line.EndP.Y);
                            }
                            else
                            {
                                bw.Write((float)line.StartP.X);
                                bw.Write((float)line.StartP.Y);
                            }
                        }
                        break;
                    case EntityType.ARC:
                        {
                            DXFArc arc = (DXFArc)entity;
                            bw.Write((byte)1);
                            // Arcs and the other curves write a constant 1 in the slot where lines
                            // write IsReal.
                            bw.Write((byte)1);
                            // As with lines, the point written depends on direction: EndP with
                            // direction byte 0, or StartP with direction byte 1 when reversed; the
                            // centre follows in both cases.
                            if (!arc.IsReverse)
                            {
                                bw.Write((float)arc.EndP.X);
                                bw.Write((float)arc.EndP.Y);
                                bw.Write((byte)0);
                            }
                            else
                            {
                                bw.Write((float)arc.StartP.X);
                                bw.Write((float)arc.StartP.Y);
                                bw.Write((byte)1);
                            }
                            bw.Write((float)arc.CenterP.X);
                            bw.Write((float)arc.CenterP.Y);
                        }
                        break;
                    case EntityType.CIRCLE:
                        {
                            DXFCircle circle = (DXFCircle)entity;
                            bw.Write((byte)2);
                            bw.Write((byte)1);
                            // A circle is written in the arc layout, using the point at angle 0 as
                            // its target. For example, centre (10, 5) with radius 2 gives (12, 5),
                            // then IsReverse as the direction byte, then the centre.
                            bw.Write((float)(circle.CenterP.X + circle.radius));
                            bw.Write((float)circle.CenterP.Y);
                            bw.Write(circle.IsReverse);
                            bw.Write((float)circle.CenterP.X);
                            bw.Write((float)circle.CenterP.Y);
                        }
                        break;
                    case EntityType.SPLINE2:
                        {
                            DXFSpline2 spl = (DXFSpline2)entity;
                            bw.Write((byte)3);
                            bw.Write((byte)1);
                            bw.Write(spl.Iteration);

                            // The knot count is written twice, before and after the control count,
                            // ahead of the knot, weight and control arrays.
                            bw.Write(spl.Knots.Count);
                            bw.Write(spl.Controls.Count);
                            bw.Write(spl.Knots.Count);

                            // Reversed splines take their knots from GetReverseNodes and write
                            // weights and control points from last to first. The forward branch
                            // keeps stored order.
                            if (spl.IsReverse)
                            {
                                float[] vs = spl.GetReverseNodes();
                                for(int i = 0; i < vs.Length; i ++)
                                {
                                    bw.Write(vs[i]);
                                }
                                bw.Write(spl.Weights.Count);
                                for(int i = spl.Weights.Count - 1; i >= 0; i --)
                                {
                                    bw.Write((float)spl.Weights[i]);
                                }
                                bw.Write(spl.Controls.Count);
                                for(int i = spl.Controls.Count - 1; i >= 0; i --)
                                {
                                    bw.Write((float)spl.Controls[i].X);
                                    bw.Write((float)spl.Controls[i].Y);
                                }
                            }
                            else
                            {
                                for (int i = 0; i < spl.Knots.Count; i++)
                                {
                                    bw.Write((float)spl.Knots[i]);
                                }
                                bw.Write(spl.Weights.Count);
                                for (int i = 0; i < spl.Weights.Count; i++)
                                {
                                    bw.Write((float)spl.Weights[i]);
                                }
                                bw.Write(spl.Controls.Count);
                                for (int i = 0; i < spl.Controls.Count; i++)
                                {
                                    bw.Write((float)spl.Controls[i].X);
                                    bw.Write((float)spl.Controls[i].Y);
                                }
                            }
                        }
                        break;
                }
            }
            // The buffer is sized from the finished stream. Overwriting the first 4 bytes at
            // position 0 does not change the length, so the read below returns the whole packet.
            // For a 120-byte packet, the first four bytes become 120, 0, 0, 0.
            byte[] vs2 = new byte[ms.Length];
            ms.Position = 0;
            bw.Write((int)ms.Length);
            ms.Position = 0;
            ms.Read(vs2, 0, vs2.Length);
            ms.Close();
            return vs2;
        }
        #endregion

        #region Ext_2
        /// <summary>
        /// 将PLS图纸转换为CAD对象。
        /// </summary>
        public void ToCAD(PlsBlockImage image, ICAD cad)
        {
            // The builder is fetched before the CAD is cleared. After ClearObjects, the CAD holds
            // only this image's elements.
            ICADObjectBuilder builder = cad.GetObjectBuilder();
            cad.ClearObjects();
            foreach(DXFEntity entity in image.Elements)
            {
                if (entity is DXFLine)
                {
                    DXFLine entity1 = (DXFLine)entity;
                    _PointF start = new _PointF((float)entity1.StartP.X, (float)entity1.StartP.Y);
                    _PointF end = new _PointF((float)entity1.EndP.X, (float)entity1.EndP.Y);
                    // A reversed line is built from EndP to StartP, so the CAD line keeps the
                    // drawing direction. The last argument is the inverse of IsReal.
                    ICADLine c = builder.BuildLine(entity1.IsReverse ? end : start, entity1.IsReverse ? start : end, !entity1.IsReal);
                    cad.AddObject(c);
                }
                else if (entity is DXFArc)
                {
                    DXFArc entity1 = (DXFArc)entity;
                    _PointF center = new _PointF((float)entity1.CenterP.X, (float)entity1.CenterP.Y);
                    float a1 = (float)entity1.SAngle;
                    float a2 = (float)entity1.EAngle;
                    float ro = (float)entity1.radius;
                    while (a2 < a1) a2 += 360.0f;
                    _ICADArc c = builder.BuildArc(center, ro, a1, a2);
                    cad.AddObject(c);
                }
                else if(entity is DXFCircle)
                {
                    DXFCircle entity1 = (DXFCircle)entity;
                    _PointF center = new _PointF((float)entity1.CenterP.X, (float)entity1.CenterP.Y);
                    float ro = (float)entity1.radius;
                    _ICADArc c = builder.BuildCircle(center, ro);
                    cad.AddObject(c);
                }
                else if(entity is DXFSpline2)
                {
                    DXFSpline2 spline2 = (DXFSpline2)entity;
                    // Each data set is paired with the flag that selects it. Fit points are used
                    // when IsFit is set and control points otherwise. Knots are supplied only when
                    // not automatic, and weights only when IsUsedWeight is set.
                    ICADBSpline spline = builder.BuildBSpline(
                        spline2.IsFit, spline2.Fits, 
                        !spline2.IsFit, spline2.Controls, 
                        !spline2.IsAutoKnot, spline2.Knots,
                        spline2.IsUsedWeight, spline2.Weights,
                        spline2.Iteration, spline2.Iteration_DI,
                        spline2.IsCenterwardParametilize
                        );
                    cad.AddObject(spline);
                }
            }
        }
        #endregion
    }
}
