/*
 * Writes CAD shapes as DXF text. Each Write call converts a shape into one or more DxfEntities
 * through GetDxfEntities and queues them in ents. WriteEnd must come last: it takes the element
 * tree of the given CAD if that CAD has one, replaces the children of its ENTITIES section with
 * the queued entities, and then emits the whole tree as group-code/value line pairs through
 * WriteElement and WriteStmt. Output goes to the stream given to the constructor, or to a file
 * created from the file name during WriteEnd.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.IO;
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 表示 DXF 的写入器。
    /// </summary>
    public class DxfWriter : CADWriter
    {
        /// <summary>
        /// 使用文件名初始化此对象。
        /// </summary>
        /// <param name="_filename">文件名。</param>
        public DxfWriter(string _filename)
        {
            // With a file name, no stream is opened until WriteEnd.
            this.filename = _filename;
            this.stream = null;
        }
        /// <summary>
        /// 使用流初始化对象。
        /// </summary>
        /// <param name="_stream">流。</param>
        public DxfWriter(Stream _stream)
        {
            this.filename = null;
            this.stream = _stream;
        }
        /// <summary>
        /// 写入元素。
        /// </summary>
        /// <param name="obj">元素。</param>
        public override void Write(ICADObject obj)
        {
            // Entities accumulate in call order until WriteEnd. A shape with no DXF mapping yields
            // an empty list and adds nothing.
            var list = GetDxfEntities(obj);
            if (list != null)
                this.ents.AddRange(list);
        }
        /// <summary>
        /// 获取实体集合。
        /// </summary>
        /// <param name="obj">图像对象。</param>
        /// <returns>返回用于保存的实体集合。</returns>
        protected IList<DxfEntities> GetDxfEntities(ICADObject obj)
        {
            // The branch is picked by the first interface the object matches, in the order line,
            // arc, Bezier, B-spline, sequence. An object that matches none yields an empty list.
            var ret = new List<DxfEntities>();
            var dxfent = new DxfEntities();
            if(obj is ICADLine)
            {
                // Only X and Y are written: the start point as codes 10/20 and the end point as
                // 11/21.
                var line = (ICADLine)obj;
                // The values are formatted with the invariant culture, so 1.5 is always
                // written as "1.5".
                var startx = new DxfStmt() { Code = 10, Data = obj.StartPoint.X.ToString(CultureInfo.InvariantCulture) };
                var starty = new DxfStmt() { Code = 20, Data = obj.StartPoint.Y.ToString(CultureInfo.InvariantCulture) };
                var endx = new DxfStmt() { Code = 11, Data = obj.EndPoint.X.ToString(CultureInfo.InvariantCulture) };
                var endy = new DxfStmt() { Code = 21, Data = obj.EndPoint.Y.ToString(CultureInfo.InvariantCulture) };
                dxfent.TypeName = "LINE";
                dxfent.Stmts.Add(startx);
                dxfent.Stmts.Add(starty);
                dxfent.Stmts.Add(endx);
                dxfent.Stmts.Add(endy);
                ret.Add(dxfent);
            }
            else if(obj is ICADArc)
            {
                var arc = (ICADArc)obj;
                // Center and radius are shared by all three arc outputs. For an ellipse, the
                // code-40 value is replaced below by the axis ratio.
                var x = new DxfStmt() { Code = 10, Data = arc.Center.X.ToString(CultureInfo.InvariantCulture) };
                var y = new DxfStmt() { Code = 20, Data = arc.Center.Y.ToString(CultureInfo.InvariantCulture) };
                var r = new DxfStmt() { Code = 40, Data = arc.LargeRadius.ToString(CultureInfo.InvariantCulture) };
                // A closed arc with KeptSquare becomes a CIRCLE, and an open one becomes an ARC
                // whose angles at 50/51 are written as stored. The ELLIPSE branch instead
                // multiplies its angles by π/180.
                if(arc.Closed && arc.KeptSquare)
                {
                    dxfent.TypeName = "CIRCLE";
                    dxfent.Stmts.Add(x);
                    dxfent.Stmts.Add(y);
                    dxfent.Stmts.Add(r);
                }else if(arc.KeptSquare)
                {
                    var sang = new DxfStmt() { Code = 50, Data = arc.StartAngle.ToString(CultureInfo.InvariantCulture) };
                    var eang = new DxfStmt() { Code = 51, Data = arc.EndAngle.ToString(CultureInfo.InvariantCulture) };
                    dxfent.TypeName = "ARC";
                    dxfent.Stmts.Add(x);
                    dxfent.Stmts.Add(y);
                    dxfent.Stmts.Add(r);
                    dxfent.Stmts.Add(sang);
                    dxfent.Stmts.Add(eang);
                }
                else
                {
                    // For an ellipse, code 40 gets the short-to-long radius ratio. The major axis
                    // endpoint is the long radius times the unit vector at RotateAngle. For example,
                    // radii 2 and 4 at 90° give 40 = 0.5 and axis (0, 4).
                    var scale = arc.ShortRadius / arc.LargeRadius;
                    var ss = Math.Sin(arc.RotateAngle * Math.PI / 180);
                    var dd = Math.Cos(arc.RotateAngle * Math.PI / 180);
                    var xaxis = new DxfStmt() { Code = 11, Data = (arc.LargeRadius * dd).ToString(CultureInfo.InvariantCulture) };
                    var yaxis = new DxfStmt() { Code = 21, Data = (arc.LargeRadius * ss).ToString(CultureInfo.InvariantCulture) };
                    // Start and end angles are converted with π/180, so a stored 90 is written as
                    // about 1.5708.
                    var sang = new DxfStmt() { Code = 41, Data = (arc.StartAngle * Math.PI / 180).ToString(CultureInfo.InvariantCulture) };
                    var eang = new DxfStmt() { Code = 42, Data = (arc.EndAngle * Math.PI / 180).ToString(CultureInfo.InvariantCulture) };
                    // DxfStmt is a struct, so this change counts only because r has not been added
                    // yet. The ELLIPSE entity therefore carries the ratio, not the radius.
                    r.Data = scale.ToString(CultureInfo.InvariantCulture);
                    // A closed ellipse is written as the full sweep from 0 to 2π, whatever its
                    // stored angles.
                    if (arc.Closed)
                    {
                        sang.Data = 0.ToString();
                        eang.Data = (2 * Math.PI).ToString(CultureInfo.InvariantCulture);
                    }
                    dxfent.TypeName = "ELLIPSE";
                    dxfent.Stmts.Add(x);
                    dxfent.Stmts.Add(y);
                    dxfent.Stmts.Add(r);
                    dxfent.Stmts.Add(xaxis);
                    dxfent.Stmts.Add(yaxis);
                    dxfent.Stmts.Add(sang);
                    dxfent.Stmts.Add(eang);
                }
                ret.Add(dxfent);
            }
            else if(obj is ICADBezier)
            {
                var bz = (ICADBezier)obj;
                // Code 71 holds one less than the number of control points, so four points give 3.
                // The points follow as 10/20 pairs in order.
                var n = new DxfStmt() { Code = 71, Data = (bz.ControlPoints.Count() - 1).ToString() };
                dxfent.TypeName = "BEZIER";
                dxfent.Stmts.Add(n);
                foreach(var item in bz.ControlPoints)
                {
                    var xn = new DxfStmt() { Code = 10, Data = item.X.ToString(CultureInfo.InvariantCulture) };
                    var yn = new DxfStmt() { Code = 20, Data = item.Y.ToString(CultureInfo.InvariantCulture) };
                    dxfent.Stmts.Add(xn);
                    dxfent.Stmts.Add(yn);
                }
                ret.Add(dxfent);
            }else if(obj is ICADBSpline)
            {
                var sp = (ICADBSpline)obj;
                var n = new DxfStmt() { Code = 71, Data = (sp.ControlPoints.Count() - 1).ToString() };
                dxfent.TypeName = "SPLINE";
                dxfent.Stmts.Add(n);
                foreach(var item in sp.ControlPoints)
                {
                    // FitToControlPoints switches every point from codes 10/20 to 11/21.
                    var xt = sp.FitToControlPoints ? 11 : 10;
                    var xn = new DxfStmt() { Code = xt, Data = item.X.ToString(CultureInfo.InvariantCulture) };
                    var yt = sp.FitToControlPoints ? 21 : 20;
                    var yn = new DxfStmt() { Code = yt, Data = item.Y.ToString(CultureInfo.InvariantCulture) };
                    dxfent.Stmts.Add(xn);
                    dxfent.Stmts.Add(yn);
                }
                ret.Add(dxfent);
            }else if(obj is ICADSequence)
            {
                var se = (ICADSequence)obj;
                // The loop stops at the first item that is not a line. allline stays true only if
                // every item is a line, which includes an empty sequence.
                var allline = true;
                foreach(var item in se.Items)
                {
                    if (!(item is ICADLine))
                        allline = false;
                    if (!allline)
                        break;
                }
                if(allline)
                {
                    // Each line contributes only its start point. For an open sequence the last
                    // end point is appended, so lines A→B, B→C, C→D give A, B, C, D. For a closed
                    // sequence A→B, B→C, C→A, the output is A, B, C plus 70 = 1.
                    dxfent.TypeName = "LWPOLYLINE";
                    foreach(var item in se.Items)
                    {
                        var pt = item.StartPoint;
                        var xn = new DxfStmt() { Code = 10, Data = pt.X.ToString(CultureInfo.InvariantCulture) };
                        var yn = new DxfStmt() { Code = 20, Data = pt.Y.ToString(CultureInfo.InvariantCulture) };
                        dxfent.Stmts.Add(xn);
                        dxfent.Stmts.Add(yn);
                    }
                    if(se.IsClosed)
                    {
                        var cn = new DxfStmt() { Code = 70, Data = "1" };
                        dxfent.Stmts.Add(cn);
                    }
                    else
                    {
                        var pt = se.Items.LastOrDefault().EndPoint;
                        var xn = new DxfStmt() { Code = 10, Data = pt.X.ToString(CultureInfo.InvariantCulture) };
                        var yn = new DxfStmt() { Code = 20, Data = pt.Y.ToString(CultureInfo.InvariantCulture) };
                        dxfent.Stmts.Add(xn);
                        dxfent.Stmts.Add(yn);
                    }
                    // SEQEND is stored as an ordinary statement of this entity, so it is written
                    // after the points and the closing flag.
                    var end = new DxfStmt() { Code = 0, Data = "SEQEND" };
                    dxfent.Stmts.Add(end);
                    ret.Add(dxfent);
                }
                else
                {
                    // A mixed sequence is split so that each item becomes its own entities,
                    // recursively; a nested sequence made only of lines can still become a
                    // polyline.
                    foreach(var item in se.Items)
                    {
                        var list = GetDxfEntities(item);
                        if (list != null)
                            ret.AddRange(list);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 结束写入。
        /// </summary>
        /// <param name="_cad">图像。</param>
        public override void WriteEnd(ICAD _cad)
        {
            bool useoldstream = false;
            StreamWriter writer = null;
            // Only a Draverio.Core.CAD.CAD with dxfelems supplies a tree. That list is used
            // directly, so adding an ENTITIES section and replacing its children below also
            // changes the CAD's tree.
            var cad = _cad as Draverio.Core.CAD.CAD;
            DxfSection entities = null;
            if (cad != null && cad.dxfelems != null)
                this.elems = cad.dxfelems;
            // If several sections are named ENTITIES, the last one found is used.
            foreach(var item in this.elems)
            {
                if(item is DxfSection section)
                {
                    if(section.TypeName == "ENTITIES")
                    {
                        entities = section;
                    }
                }
            }
            // Without an ENTITIES section, a new one is appended after the existing elements.
            if(entities == null)
            {
                entities = new DxfSection();
                entities.TypeName = "ENTITIES";
                this.elems.Add(entities);
            }
            // Entities already in the section are discarded, so the output holds only the shapes
            // passed to Write.
            entities.Children.Clear();
            foreach (var ent in this.ents)
                entities.Children.Add(ent);
            // The file name is used only when no stream was supplied. File.Create creates or
            // overwrites the file, and useoldstream marks that this method opened the stream and
            // must close it.
            if(this.stream == null)
            {
                if(!string.IsNullOrEmpty(this.filename))
                {
                    this.stream = File.Create(this.filename);
                    useoldstream = true;
                }
                if(this.stream == null)
                {
                    // Thrown when neither a stream nor a non-empty file name was given.
                    throw new FileNotFoundException("没有加载流。");
                }
            }
            try
            {
                writer = new StreamWriter(this.stream);
                // Elements are written in list order, and each element writes its own start and
                // end markers.
                foreach (var elem in this.elems)
                    WriteElement(writer, elem);
            }
            catch(Exception exce)
            {
                throw exce;
            }
            finally
            {
                writer?.Close();
                if (useoldstream)
                    this.stream?.Close();
            }
        }
        #region in protected
        /// <summary>
        /// 写入元素集合。
        /// </summary>
        /// <param name="sw">写入器。</param>
        /// <param name="elem">元素集合节点。</param>
        protected void WriteElement(StreamWriter sw, DxfElement elem)
        {
            // Writes one element and, for sections, its children recursively. Element types not
            // handled here produce no output.
            if(elem is DxfSection)
            {
                var section = (DxfSection)elem;
                sw.WriteLine("0");
                sw.WriteLine("SECTION");
                sw.WriteLine("2");
                sw.WriteLine(section.TypeName);
                // Children are written before the section's own Stmts, so loose statements the
                // reader kept on the section end up after all its children.
                foreach (var child in section.Children)
                    WriteElement(sw, child);
                foreach (var stmt in section.Stmts)
                    WriteStmt(sw, stmt);
                sw.WriteLine("0");
                sw.WriteLine("ENDSEC");
                return;
            }
            else if(elem is DxfEntities)
            {
                // An entity has no end marker; the next code-0 line ends it. Name, Handle and
                // Layer are always written, even for entities from GetDxfEntities, which sets only
                // TypeName and Stmts.
                var entities = (DxfEntities)elem;
                sw.WriteLine("0");
                sw.WriteLine(entities.TypeName);
                sw.WriteLine("2");
                sw.WriteLine(entities.Name);
                sw.WriteLine("5");
                sw.WriteLine(entities.Handle);
                sw.WriteLine("8");
                sw.WriteLine(entities.Layer);
                foreach (var stmt in entities.Stmts)
                    WriteStmt(sw, stmt);
                return;
            }
            else if(elem is DxfBlock)
            {
                var block = (DxfBlock)elem;
                sw.WriteLine("0");
                sw.WriteLine("BLOCK");
                sw.WriteLine("5");
                sw.WriteLine(block.Handle);
                sw.WriteLine("8");
                sw.WriteLine(block.Layer);
                foreach (var stmt in block.Stmts)
                    WriteStmt(sw, stmt);
                sw.WriteLine("0");
                sw.WriteLine("ENDBLK");
                return;
            }
            else if(elem is DxfClass)
            {
                var class_ = (DxfClass)elem;
                sw.WriteLine("0");
                sw.WriteLine("CLASS");
                sw.WriteLine("1");
                sw.WriteLine(class_.DxfRecord);
                sw.WriteLine("2");
                sw.WriteLine(class_.Name);
                sw.WriteLine("3");
                sw.WriteLine(class_.ClassType);
                foreach (var stmt in class_.Stmts)
                    WriteStmt(sw, stmt);
                return;
            }
            else if(elem is DxfTable)
            {
                var table = (DxfTable)elem;
                sw.WriteLine("0");
                sw.WriteLine("TABLE");
                // The name follows a second code 0, matching how LoadElems reads an unmatched
                // code-0 statement inside an open table as that table's name.
                sw.WriteLine("0");
                sw.WriteLine(table.Name);
                foreach (var stmt in table.Stmts)
                    WriteStmt(sw, stmt);
                sw.WriteLine("0");
                sw.WriteLine("ENDTAB");
                return;
            }
            else if(elem is DxfVariable)
            {
                var variable = (DxfVariable)elem;
                // A variable has no end marker, and its value statements follow the code-9 name
                // directly.
                sw.WriteLine("9");
                sw.WriteLine(variable.Name);
                foreach (var stmt in variable.Stmts)
                    WriteStmt(sw, stmt);
                return;
            }
        }
        #region in internal
        /// <summary>
        /// 写入语句。
        /// </summary>
        /// <param name="sw">写入器。</param>
        /// <param name="stmt">DXF 语句。</param>
        internal void WriteStmt(StreamWriter sw, DxfStmt stmt)
        {
            // The code and the value go on separate lines, the same pairing LoadStmts reads back.
            sw.WriteLine(stmt.Code);
            sw.WriteLine(stmt.Data);
        }
        #endregion
        #endregion
        /// <summary>
        /// 释放资源。
        /// </summary>
        public override void Dispose()
        {
            // Empties the queue and drops the stream reference without closing the stream. elems
            // is kept.
            this.ents?.Clear();
            this.stream = null;
        }
        /// <summary>
        /// 表示图元集合。
        /// </summary>
        private List<DxfElement> elems = new List<DxfElement>();
        /// <summary>
        /// Entities queued by Write in call order, used by WriteEnd as the ENTITIES section's
        /// children.
        /// </summary>
        private List<DxfEntities> ents = new List<DxfEntities>(); // 表示全部的实体。
        private string filename; // 文件名。
        private Stream stream; // 流。
    }
}
