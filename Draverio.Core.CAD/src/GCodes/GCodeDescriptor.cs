/*
 * Writes a CAD route to a G-code text file. Save(route, filename) frames the output with % lines,
 * then writes the init code and a positioning move to the first object's start. It hands each
 * routed object to Save(routed object, writer), which writes a comment, feed and Z words, and
 * start and end actions around Save(shape, invert, writer). That method turns lines, square-kept
 * arcs and sequences into G0x words and samples other shapes through SaveAsDisperse. The last mode
 * code written and the route origin live on the instance across these calls. Each segment is added
 * to the context's running length before the append text is built, so that text includes the
 * segment.
 */
using Draverio.Common;
using Draverio.Common.CAD.GCodes;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.MessageBoxs;
using System;
using System.Globalization;
using System.IO;

namespace Draverio.Core.CAD.GCodes
{
    /// <summary>
    /// G代码输出文件生成器
    /// </summary>
    public class GCodeDescriptor : IDisposable
    {
        private GCodeGeneratingContext ctx = new GCodeGeneratingContext();
        private string code_init = "G90";
        private string code_rapidmove = "M13";
        private string code_normalmove = "M12";

        /// <summary>
        /// Holds the mode code written last: null before any, true after Code_NormalMove, false
        /// after Code_RapidMove. SwitchMoveMode reads it so that a code already in force is not
        /// repeated.
        /// </summary>
        private bool? movemode = null;
        private ICADRouteManuInfoOrigin origininfo = null;

        public void Dispose()
        {
            ctx = null;
            origininfo = null;
        }

        /// <summary>
        /// 获取 G代码域属性
        /// </summary>
        public IGCodeGeneratingContext Ctx { get { return ctx; } }
        /// <summary>
        /// 初始化G代码
        /// </summary>
        public string Code_Init
        {
            get { return code_init; }
            set { code_init = value; }
        }
        /// <summary>
        /// 快速移动G代码
        /// </summary>
        public string Code_RapidMove
        {
            get { return code_rapidmove; }
            set { code_rapidmove = value; }
        }
        /// <summary>
        /// 一般移动G代码
        /// </summary>
        public string Code_NormalMove
        {
            get { return code_normalmove; }
            set { code_normalmove = value; }
        }

        /// <summary>
        /// Returns true when the requested mode is in force, either because it already was or
        /// because its code was just written. It returns false, and leaves movemode unchanged, when
        /// the needed code string is empty. Example: with Code_RapidMove empty, switching to rapid
        /// for a virtual line returns false, and the caller writes G00 instead of G01.
        /// </summary>
        private bool SwitchMoveMode(bool newmode, StreamWriter sw)
        {
            if (!movemode.HasValue || movemode.Value != newmode)
            {
                if (newmode && !string.IsNullOrEmpty(Code_NormalMove))
                {
                    sw.WriteLine(Code_NormalMove);
                    movemode = newmode;
                    return true;
                }
                else if (!newmode && !string.IsNullOrEmpty(Code_RapidMove))
                {
                    sw.WriteLine(Code_RapidMove);
                    movemode = newmode;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存路径至 G代码文件
        /// </summary>
        /// <param name="route">路径</param>
        /// <param name="filename">输出文件名</param>
        public void Save(ICADRoute route, string filename)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename);

                // When the route holds several origin entries, the last one wins.
                foreach (ICADRouteManuInfo info in route.ManuInfos)
                    if (info is ICADRouteManuInfoOrigin)
                        origininfo = (ICADRouteManuInfoOrigin)info;

                sw.WriteLine("%");

                if (!string.IsNullOrEmpty(Code_Init))
                    sw.WriteLine(Code_Init);

                // The positioning move is G01 after a rapid mode code has been written and G00
                // when there is none. The two machine-native record strategies omit Z. Other
                // strategies add Z at the origin's RapidZFlat, and they write no positioning move
                // at all without an origin entry.
                ICADRoutedObject firstobj = route[0];
                if (firstobj != null)
                {
                    PointF firstpoint = Rel2Abs(firstobj.StartPoint);
                    if (!string.IsNullOrEmpty(Code_RapidMove))
                    {
                        sw.WriteLine(Code_RapidMove);
                        movemode = false;
                        if ((ctx.Strategy == GCodeStrategy.MachineNativeWithRecord) || (ctx.Strategy == GCodeStrategy.MachineNativeWithRecordAndLaser))
                            sw.WriteLine(FormattableString.Invariant($"G01 X{(decimal)firstpoint.X} Y{(decimal)firstpoint.Y}"));
                        else if (origininfo != null)
                            sw.WriteLine(FormattableString.Invariant($"G01 X{(decimal)firstpoint.X} Y{(decimal)firstpoint.Y} Z{(decimal)origininfo.RapidZFlat}"));
                    }
                    else
                    {
                        movemode = false;
                        if ((ctx.Strategy == GCodeStrategy.MachineNativeWithRecord) || (ctx.Strategy == GCodeStrategy.MachineNativeWithRecordAndLaser))
                            sw.WriteLine(FormattableString.Invariant($"G00 X{(decimal)firstpoint.X} Y{(decimal)firstpoint.Y}"));
                        else if (origininfo != null)
                            sw.WriteLine(FormattableString.Invariant($"G00 X{(decimal)firstpoint.X} Y{(decimal)firstpoint.Y} Z{(decimal)origininfo.RapidZFlat}"));
                    }
                }

                for (int i = 0; i < route.Count; i++)
                    Save(route[i], sw);

                sw.WriteLine("%");
            }
            catch (Exception exce)
            {
                // The error is shown through the main window's dispatcher and logged with its
                // stack trace. The method then returns normally, so the caller gets no exception.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
                App.Log.WriteDate(exce.Message);
                App.Log.WriteLine(exce.StackTrace);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// 保存对象
        /// </summary>
        /// <param name="obj">被保存的对象</param>
        /// <param name="sw">文件流</param>
        public void Save(ICADRoutedObject obj, StreamWriter sw)
        {
            ICADRouteManuInfoDefault infodef = null;
            // When several default-info entries exist, only the last one is used.
            foreach (ICADRouteManuInfo info in obj.ManuInfos)
                if (info is ICADRouteManuInfoDefault)
                    infodef = (ICADRouteManuInfoDefault)info;

            sw.WriteLine();
            // A semicolon starts a G-code comment, so this line labels the object's block.
            sw.WriteLine($";{obj.ToShowString()}");
            if (infodef != null && infodef.IsSpeedEnabled)
                sw.WriteLine(FormattableString.Invariant($"F{(decimal)infodef.Speed}"));
            // Z words are written only for strategies other than the two machine-native record
            // ones. A virtual line lifts to RapidZFlat, and any other object plunges to ZDepth
            // when that is enabled.
            if (ctx.Strategy != GCodeStrategy.MachineNativeWithRecord && ctx.Strategy != GCodeStrategy.MachineNativeWithRecordAndLaser)
            {
                if (obj.Object is ICADLine && ((ICADLine)obj.Object).IsVirtual && origininfo != null)
                    sw.WriteLine(FormattableString.Invariant($"G00 Z{(decimal)origininfo.RapidZFlat}"));
                else if (infodef != null && infodef.IsZDepthEnabled)
                    sw.WriteLine(FormattableString.Invariant($"G01 Z{(decimal)infodef.ZDepth}"));
            }

            if (infodef != null)
                infodef.StartAction?.Save(sw, ctx);
            Save(obj.Object, obj.Invert, sw);
            if (infodef != null)
                infodef.EndAction?.Save(sw, ctx);
        }

        /// <summary>
        /// 保存对象
        /// </summary>
        /// <param name="obj">被保存的对象</param>
        /// <param name="sw">文件流</param>
        public void Save(ICADObject obj, bool invert, StreamWriter sw)
        {
            if (obj is ICADLine)
            {
                ICADLine line = (ICADLine)obj;
                // A line is written as one move to a single end: EndPoint normally, StartPoint
                // when inverted.
                PointF endpoint = Rel2Abs(invert ? (obj.StartPoint) : (obj.EndPoint));

                // Virtual lines are rapid moves, so their length is left out of LengthCount.
                if (!line.IsVirtual)
                    ctx.LengthCount += line.Length;

                // While a mode code is in force, every line is written as G01 and the mode code
                // sets rapid or normal; format argument 0 is not used there. When the switch
                // fails, a virtual line falls back to G00 and a real one to G01.
                if (SwitchMoveMode(!line.IsVirtual, sw))
                {
                    sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "G01 X{1} Y{2}{3}", 0, (decimal)endpoint.X, (decimal)endpoint.Y, ctx.GetGCodeAppend()));
                }
                else
                {
                    sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "G0{0} X{1} Y{2}{3}",
                        line.IsVirtual ? 0 : 1, (decimal)endpoint.X, (decimal)endpoint.Y, ctx.GetGCodeAppend()));
                }
            }
            else if (obj is ICADArc)
            {
                // 默认情况下,  G02 代表顺时针动弧线, G03 代表逆时针动弧线
                ICADArc arc = (ICADArc)obj;
                VectorF ptcen = arc.Center - arc.StartPoint;
                if (arc.KeptSquare)
                {
                    if (arc.Closed)
                    {
                        // A closed arc here is a full circle, written without X and Y so it ends
                        // where it starts. Its counted length is 2π times LargeRadius, and the
                        // code is G02 unless inverted.
                        ctx.LengthCount += (arc.LargeRadius * 2 * (float)Math.PI);
                        SwitchMoveMode(true, sw);
                        sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "G0{0} I{1} J{2}{3}", invert ? 3 : 2,
                                     (decimal)ptcen.X, (decimal)ptcen.Y, ctx.GetGCodeAppend()));
                    }
                    else
                    {
                        PointF endpoint = Rel2Abs(invert ? (arc.StartPoint) : (arc.EndPoint));
                        // When inverted, the arc begins at EndPoint, so the centre offset is taken
                        // from there.
                        if (invert)
                            ptcen = arc.Center - arc.EndPoint;
                        ctx.LengthCount += arc.Length;

                        SwitchMoveMode(true, sw);
                        // The code is G03 when exactly one of invert and EndAngle > StartAngle
                        // holds. Example: start 0° and end 90° give G03 forward and G02 inverted.
                        sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "G0{0} X{1} Y{2} I{3} J{4}{5}", (invert ^ arc.EndAngle > arc.StartAngle) ? 3 : 2,
                                     (decimal)endpoint.X, (decimal)endpoint.Y, (decimal)ptcen.X, (decimal)ptcen.Y, ctx.GetGCodeAppend()));
                    }
                }
                else
                {
                    // Arcs that are not KeptSquare are approximated by sampled points, as other
                    // curves are.
                    SwitchMoveMode(true, sw);
                    SaveAsDisperse(obj, invert, sw);
                }
            }
            else if (obj is ICADSequence)
            {
                ICADSequence seq = (ICADSequence)obj;
                // An inverted sequence is walked from last item to first, and each item is
                // inverted too, so the whole chain runs backwards.
                if (invert)
                {
                    for (int i = seq.GetItemsCount() - 1; i >= 0; i--)
                    {
                        ICADObject item = seq.GetItem(i);
                        Save(item, invert, sw);
                    }
                }
                else
                {
                    for (int i = 0; i < seq.GetItemsCount(); i++)
                    {
                        ICADObject item = seq.GetItem(i);
                        Save(item, invert, sw);
                    }
                }
            }
            else
            {
                SwitchMoveMode(true, sw);
                SaveAsDisperse(obj, invert, sw);
            }
        }

        /// <summary>
        /// 以分散点的形式保存
        /// </summary>
        /// <param name="obj">被保存的对象</param>
        /// <param name="invert">是否反向</param>
        /// <param name="sw">文件流</param>
        public void SaveAsDisperse(ICADObject obj, bool invert, StreamWriter sw)
        {
            // Writes a point every Accuracy units along the curve, then its exact end point.
            // LengthCount grows by one step per sampled point and by the remainder at the end, so
            // the total equals the curve length. Example: length 1.2 and step 0.5 write points at
            // 0.5 and 1.0, leave pos at 1.5, then add 1.2 - 1.5 + 0.5 = 0.2. A curve no longer
            // than one step writes only its end point.
            double acc = ctx.Accuracy;
            double lenth = obj.Length;
            double pos = acc;
            while (pos < lenth)
            {
                PointF p = Rel2Abs(obj.GetPointOfDist(invert ? (lenth - pos) : (pos)));
                ctx.LengthCount += acc;
                sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "G01 X{0} Y{1}{2}", (decimal)p.X, (decimal)p.Y, ctx.GetGCodeAppend()));

                pos += acc;
            }
            PointF endpoint = Rel2Abs(invert ? (obj.StartPoint) : (obj.EndPoint));
            ctx.LengthCount += (lenth - pos + acc);
            sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "G01 X{0} Y{1}{2}", (decimal)endpoint.X, (decimal)endpoint.Y, ctx.GetGCodeAppend()));
        }

        public PointF Rel2Abs(PointF p)
        {
            if (origininfo == null)
                return p;
            return new PointF((float)(p.X + origininfo.OriginX), (float)(p.Y + origininfo.OriginY));
        }
    }
}
