/*
 * Turns CAD objects into spd shape records and saves them all at once. Write converts each object
 * with GetSpdShapeInfo and keeps the non-null results in order. WriteEnd wraps them in an SpdFile
 * and serializes it with BinaryFormatter, using the binder the reader uses, to the given stream or
 * to a file it creates. Dispose drops the records, so it must come after WriteEnd.
 */
using static Draverio.Common.App;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Shapes;
using System.IO;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// Spd写入器
    /// </summary>
    public class SpdWriter : CADWriter
    {
        /// <summary>
        /// The constructors set only one of filename and stream; WriteEnd uses stream first and
        /// falls back to creating the file.
        /// </summary>
        private string filename;

        private Stream stream;

        /// <summary>
        /// The checks run in this order and the first match decides; a null object, or one that
        /// fits none of them, gives null.
        /// </summary>
        public static ISpdShapeInfo GetSpdShapeInfo(ICADObject obj)
        {
            if(obj is ICADLine)
            {
                var line = (ICADLine)obj;
                return new SpdLine()
                {
                    Start = line.StartPoint,
                    End = line.EndPoint
                };
            }
            if(obj is ICADArc)
            {
                var arc = (ICADArc)obj;
                // Both flags give a circle of LargeRadius, and this check must come first, since
                // each later check would catch it alone. Kept square alone gives a circular arc,
                // closed alone a full ellipse, and neither an elliptical arc.
                if(arc.Closed && arc.KeptSquare)
                {
                    return new SpdCircle(arc.Center, arc.LargeRadius);
                }
                if(arc.KeptSquare)
                {
                    return new SpdArc(arc.Center, arc.LargeRadius,arc.StartAngle, arc.EndAngle);
                }
                if(arc.Closed)
                {
                    return new SpdEllipse(arc.Center, arc.LargeRadius, arc.ShortRadius, arc.RotateAngle);
                }
                return new SpdEllipseArc(arc.Center, arc.LargeRadius, arc.ShortRadius, arc.StartAngle, arc.EndAngle, arc.RotateAngle);
            }
            if(obj is ICADSequence)
            {
                var seq = (ICADSequence)obj;
                //判断是否所有形状均为直线
                bool alllines = true;
                // An empty sequence passes this scan and becomes a polyline with no points.
                for(int i = 0; i < seq.GetItemsCount();i++)
                {
                    if(!(seq.GetItem(i) is ICADLine))
                    {
                        alllines = false;
                    }
                }
                if(alllines)
                {
                    //直线折线图元
                    var points = new List<PointF>();
                    for(int i = 0; i < seq.GetItemsCount();i++)
                    {
                        var line = seq.GetItem(i);
                        points.Add(line.StartPoint);
                        // Each line adds its start point, and only the last line of an open
                        // sequence also adds its end: A→B, B→C gives A, B, C.
                        if(!seq.IsClosed && i + 1 >= seq.GetItemsCount())
                        {
                            points.Add(line.EndPoint);
                        }
                    }
                    return new SpdPolyline(points, seq.IsClosed);
                }
                else
                {
                    var infos = new List<ISpdShapeInfo>();
                    for(int i = 0; i < seq.GetItemsCount();i++)
                    {
                        // Mixed sequences recurse once per item; null results are kept, so
                        // positions still match the items.
                        var spdobj = GetSpdShapeInfo(seq.GetItem(i));
                        infos.Add(spdobj);
                    }
                    return new SpdSequence(infos);
                }
            }
            if(obj is ICADBezier)
            {
                var bz = (ICADBezier)obj;
                // The first argument is the control point count minus one, so 4 points give 3.
                return new SpdBezier(bz.ControlPoints.Count() - 1, bz.ControlPoints);
            }
            if(obj is ICADBSpline)
            {
                var bsp = (ICADBSpline)obj;
                var drawer = new Shapes.BSplineDrawer();

                var knots = drawer.GetKnots(bsp);
                var cpts = new List<PointF>();
                var fitpts = new List<PointF>();

                // Periodic splines get flag 0x01. The points go to either the fit list or the
                // control list, never both, and the closed flag is always false.
                byte paramflag = (byte)(bsp.Flag == Common.CAD.Shapes.Enum_CADBSplineFlag.Periodic ? 0x01 : 0x00);
                byte showmode = (byte)(bsp.FitToControlPoints ? 0x00 : 0x01);
                if (bsp.FitToControlPoints)
                {
                    fitpts.AddRange(bsp.ControlPoints);
                }
                else
                {
                    cpts.AddRange(bsp.ControlPoints);
                }

                return new SpdSpline(cpts, fitpts, knots, showmode, paramflag, false);
            }
            if(obj is CADFormulaCurve)
            {
                var curv = (CADFormulaCurve)obj;
                // Because + binds before ??, the "x=" or "y=" prefix is always present, and a null
                // formula leaves just the prefix.
                return new SpdFormulaCurve(
                    (curv.IsY2X ? "x=" : "y=") + curv?.Formula?.ToString() ?? string.Empty,
                    curv.StartValue,
                    curv.EndValue
                    );
            }
            if(obj is CADText)
            {
                var txt = (CADText)obj;
                return new SpdText(txt.Text, txt.Typeface.FontFamily.ToString(), txt.Typeface.Style.ToString(), txt.Typeface.Weight.ToOpenTypeWeight(), txt.Typeface.Stretch.ToOpenTypeStretch(),txt.FontSize, txt.Boundary);
            }
            if(obj is CADImage)
            {
                //图片类型实际上是创建一个较为稀疏的（大间距）位图，然后这个位图每个像素被放大到一定倍数
                //因此，只需要写入位图

                var cimg = (CADImage)obj;
                // Rows are width * 4 bytes, so 100 × 50 pixels give a 20,000-byte array with
                // stride 400; with no image the array is empty and both sizes are zero.
                var bytes = new byte[0];
                int width = 0, height = 0;
                if (cimg.Image != null)
                {
                    width = cimg.Image.PixelWidth;
                    height = cimg.Image.PixelHeight;
                    bytes = new byte[width * height * 4];
                    cimg.Image.CopyPixels(bytes, width * 4, 0);
                }
                return new SpdImage(bytes, width, height, cimg.Boldline, cimg.Tolerance_Color, cimg.Tolerance_Noise, cimg.Confuse_Range, cimg.Confuse_Power, cimg.Intelegent_Connect,cimg.Filled,cimg.Boundary);
            }
            return null;
        }

        /// <summary>
        /// 当前写入进度
        /// </summary>
        private List<ISpdShapeInfo> infos = new List<ISpdShapeInfo>();


        /*CAD写入流程：
         * 编写器被调用Write，传入需要保存的对象列表
         * 编写器被调用WriteEnd，传入需要保存的对象列表
         * 编写器被Dispose
         */

        public SpdWriter(string _filename)
        {
            filename = _filename;
            stream = null;
        }

        public SpdWriter(Stream _stream)
        {
            filename = null;
            stream = _stream;
        }

        public override void Write(ICADObject obj)
        {
            // Objects that GetSpdShapeInfo can't convert are dropped here, so the file may hold
            // fewer records than there were Write calls.
            var info = GetSpdShapeInfo(obj);
            if (info != null)
            {//只有正确转换的形状才考虑
                infos.Add(info);
            }
        }

        public override void WriteEnd(ICAD cad)
        {
            bool autoclosestream = false;
            // A stream that was passed in wins. A file is created only when no stream was given,
            // and only that file is closed afterwards.
            if (stream == null)
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    stream = System.IO.File.Create(filename);
                    autoclosestream = true;
                }
                if (stream == null)
                {
                    throw new System.IO.FileNotFoundException("没有加载流。");
                }
            }
            try
            {
                //保存信息
                var file = new SpdFile(infos);

                var binfer = new BinaryFormatter();
                binfer.Binder = MC.MitarixProBinder;
                binfer.Serialize(stream, file);
            }
            catch(Exception exce)
            {
                // Serialization errors reach the caller after the finally has closed any file
                // opened here.
                throw exce;
            }
            finally
            {
                if (autoclosestream)
                    stream?.Close();
            }
        }

        /// <summary>
        /// Drops the stream reference without closing it; a stream passed to the constructor stays
        /// the caller's to close.
        /// </summary>
        public override void Dispose()
        {
            infos?.Clear();
            stream = null;
        }
    }
}
