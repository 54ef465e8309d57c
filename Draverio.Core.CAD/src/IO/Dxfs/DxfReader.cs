/*
 * Parses a DXF text file into CAD shapes in three passes run by the constructor. LoadStmts reads
 * the file as pairs of lines (group code, then value) into stmts. LoadElems walks those statements
 * while keeping the currently open section, table, layer, block, class, variable and entity, and
 * builds a tree of DxfSection elements in elems. LoadCADs turns table layers into CADLayer objects
 * and the entities of ENTITIES sections into shapes in cads, which Read then hands out one at a
 * time. Errors go to App.MW instead of being thrown, so a failed load leaves fewer shapes or none.
 */
using Draverio.Common;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.IO;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 表示 DXF 的读取器。
    /// </summary>
    public class DxfReader : CADReader
    {
        /// <summary>
        /// 初始化 DXF 读取器。
        /// </summary>
        /// <param name="filename">要读取的文件名。</param>
        public DxfReader(string filename)
        {
            // sr stays null if the file cannot be opened, and the finally block closes it only
            // when it was opened.
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(filename);
                // Reset the read position, then run the loaders in the only order that works:
                // LoadElems consumes stmts from LoadStmts, and LoadCADs consumes elems from
                // LoadElems.
                this.cadidx = 0;
                this.LoadStmts(sr);
                this.LoadElems();
                this.LoadCADs();
            }
            catch (Exception exce)
            {
                // An exception from any loader is not rethrown. Its message is passed to
                // App.MW.ShowUnder inside DispatcherInvoke and the constructor returns normally,
                // so Read yields only the shapes added before the failure, possibly none.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message);
                });
            }
            finally
            {
                sr?.Close();
            }
        }
        /// <summary>
        /// 释放资源。
        /// </summary>
        public override void Dispose()
        {
            // Once cads is empty, every later Read returns null, because cadidx can never be below
            // a count of zero.
            this.stmts.Clear();
            this.elems.Clear();
            this.cads.Clear();
        }
        #region in protected
        /// <summary>
        /// 加载语句。
        /// </summary>
        /// <param name="sr">DXF 文本流。</param>
        protected void LoadStmts(StreamReader sr)
        {
            // line is the 1-based number of the next line to read, so an error while reading a
            // value reports that value's line.
            int line = 1;
            this.stmts.Clear();
            while (!sr.EndOfStream)
                try
                {
                    // Each statement uses two lines, a group code and then its value. A code line
                    // that is not an integer leaves Code at 0 because TryParse writes 0 on
                    // failure. Surrounding spaces are accepted, so "  0" followed by "SECTION"
                    // gives Code 0 and Data "SECTION".
                    var stmt = new DxfStmt();
                    int.TryParse(sr.ReadLine(), out stmt.Code);
                    line++;
                    // If the file ends right after a code line, ReadLine returns null and Trim
                    // throws. The catch reports the error, and the loop then ends because the
                    // stream is exhausted.
                    stmt.Data = sr.ReadLine().Trim();
                    line++;
                    this.stmts.Add(stmt);
                    // Reading stops at the first value equal to EOF, after that statement is
                    // stored. Anything after it is ignored.
                    if (stmt.Data.Equals("EOF")) break;
                }
                catch (Exception exce)
                {
                    // Errors are reported per statement, and reading carries on with the next pair
                    // of lines.
                    App.MW.DispatcherInvoke(() =>
                    {
                        App.MW.ShowUnder($"在 {line} 行出现错误：{exce.Message}");
                    });
                }
        }
        /// <summary>
        /// 加载元素。
        /// </summary>
        protected void LoadElems()
        {
            // These variables hold the currently open container of each kind. Every statement
            // either opens, closes or names one of them, or goes to the innermost open one in the
            // fallback after the switch. elems only ever receives sections.
            DxfSection section = null;
            DxfVariable variable = null;
            DxfClass class_ = null;
            DxfTable table = null;
            DxfBlock block = null;
            DxfLayer layer = null;
            DxfEntities entities = null;
            this.elems.Clear();
            foreach (var stmt in this.stmts)
            {
                // able records that a statement was consumed as structure. Statements left
                // unconsumed go to the fallback after the switch.
                bool able = false;
                switch (stmt.Code)
                {
                    case 0:
                        #region 状态码：0
                        #region 数据：SECTION
                        switch (stmt.Data)
                        {
                            case "SECTION":
                                // A SECTION inside an open section is not nested. It stays
                                // unconsumed and is handled below like any other unmatched code-0
                                // statement.
                                if (section != null) break;
                                section = new DxfSection();
                                this.elems.Add(section);
                                able = true;
                                break;
                            case "ENDSEC":
                                // ENDSEC closes the section and the containers inside it. It is
                                // ignored when no section is open.
                                if(section == null) break;
                                section = null;
                                variable = null;
                                class_ = null;
                                table = null;
                                block = null;
                                entities = null;
                                able = true;
                                break;
                            case "CLASS":
                                if(section == null) break;
                                class_ = new DxfClass();
                                section.Children.Add(class_);
                                able = true;
                                break;
                            case "TABLE":
                                if(section == null) break;
                                table = new DxfTable();
                                section.Children.Add(table);
                                able = true;
                                break;
                            case "ENDTAB":
                                if(table == null) break;
                                table = null;
                                // Closing a table also closes its current layer.
                                layer = null;
                                able = true;
                                break;
                            case "BLOCK":
                                if(section == null) break;
                                block = new DxfBlock();
                                section.Children.Add(block);
                                able = true;
                                break;
                            case "ENDBLK":
                                if(block == null) break;
                                block = null;
                                able = true;
                                break;
                            case "LAYER":
                                // A LAYER record outside a table does not create a layer and falls
                                // through to the checks below.
                                if(table != null)
                                {
                                    layer = new DxfLayer();
                                    table.Layers.Add(layer);
                                    able = true;
                                }
                                break;
                        }
                        // Any code-0 statement not matched above names the open table, so "0
                        // TABLE" followed by "0 X" sets table.Name to X. This is how the writer's
                        // second code-0 line for a table is read back.
                        if (!able && table != null)
                        {
                            table.Name = stmt.Data;
                            able = true;
                        }
                        else if (!able && section?.TypeName.Equals("ENTITIES") == true)
                        {
                            entities = new DxfEntities();
                            entities.TypeName = stmt.Data;
                            section.Children.Add(entities);
                            able = true;
                        }
                        break;
                        #endregion
                    #endregion
                    case 1:
                        #region 状态码：01
                        if (class_ != null)
                        {
                            class_.DxfRecord = stmt.Data;
                            able = true;
                        }
                        break;
                    #endregion
                    case 2:
                        #region 状态码：02
                        // Code 2 goes to the first open container in the order class, entity,
                        // layer, section. In a well-formed file, "2 ENTITIES" right after "0
                        // SECTION" therefore names the section.
                        if(class_ != null)
                        {
                            class_.Name = stmt.Data;
                            able = true;
                        }else if(entities != null)
                        {
                            entities.Name = stmt.Data;
                            able = true;
                        }else if(layer != null)
                        {
                            layer.Name = stmt.Data;
                            able = true;
                        }else if(section != null)
                        {
                            section.TypeName = stmt.Data;
                            able = true;
                        }
                        break;
                    #endregion
                    case 3:
                        #region 状态码：03
                        if(class_ != null)
                        {
                            class_.ClassType = stmt.Data;
                            able = true;
                        }
                        break;
                    #endregion
                    case 5:
                        #region 状态码：05
                        if(block !=null)
                        {
                            block.Handle = stmt.Data;
                            able = true;
                        }else if(entities != null)
                        {
                            entities.Handle = stmt.Data;
                            able = true;
                        }
                        break;
                    #endregion
                    case 8:
                        #region 状态码：08
                        if(block != null)
                        {
                            block.Layer = stmt.Data;
                            able = true;
                        }else if(entities != null)
                        {
                            entities.Layer = stmt.Data;
                            able = true;
                        }
                        break;
                    #endregion
                    case 9:
                        #region 状态码：09
                        // Code 9 starts a new variable only in a section named HEADER. Its value
                        // statements then reach it through the fallback, where variable has the
                        // highest priority until ENDSEC.
                        if(section?.TypeName.Equals("HEADER") == true)
                        {
                            variable = new DxfVariable();
                            variable.Name = stmt.Data;
                            section.Children.Add(variable);
                            able = true;
                        }
                        break;
                    #endregion
                    case 62:
                        #region 状态码：62
                        // A non-numeric value leaves Index unchanged. able stays false, so the raw
                        // statement also goes through the fallback and is usually kept in
                        // layer.Stmts.
                        if (layer != null)
                        {
                            int index = 0;
                            if (int.TryParse(stmt.Data, out index))
                            {
                                layer.Index = index;
                            }
                        }
                        break;
                    #endregion
                    // Codes 4, 6 and 7 are never consumed here, so they always go to the fallback.
                    case 4:
                    case 6:
                    case 7:
                        break;
                }
                // Unconsumed statements are stored on the first open container in the order
                // variable, class, layer, table, block, entity, section. When nothing is open, as
                // for the closing "0 EOF" after the last ENDSEC, the statement is dropped.
                if (!able)
                {
                    if (variable != null)
                    {
                        variable.Stmts.Add(stmt);
                        able = true;
                    }
                    else if(class_ != null)
                    {
                        class_.Stmts.Add(stmt);
                        able = true;
                    }
                    else if (layer != null)
                    {
                        layer.Stmts.Add(stmt);
                        able = true;
                    }
                    else if (table != null)
                    {
                        table.Stmts.Add(stmt);
                        able = true;
                    }
                    else if(block != null)
                    {
                        block.Stmts.Add(stmt);
                        able = true;
                    }
                    else if (entities != null)
                    {
                        entities.Stmts.Add(stmt);
                        able = true;
                    }
                    else if(section != null)
                    {
                        section.Stmts.Add(stmt);
                        able = true;
                    }
                }
            }
        }
        /// <summary>
        /// 加载图形对象。
        /// </summary>
        protected void LoadCADs()
        {
            // Filled by the first pass and read by the second, so layers must be built before any
            // entity looks one up by name.
            var name2layers = new Dictionary<string, CADLayer>(); // 图层名称到图层对象的映射。
            // Counts every table layer in encounter order across all sections, starting at 0. It
            // does not depend on the index read from code 62.
            var layerindex = 0; // 图层索引。
            this.elems.ForEach(_elem0 =>
            {
                if (!(_elem0 is DxfSection sec0)) return; // 判断为节区，否则继续。
                sec0.ForEachElements(_elem1 =>
                {
                    // Returning false keeps the traversal going, because
                    // DxfSection.ForEachElements stops only when the callback returns true.
                    if (!(_elem1 is DxfTable tab0)) return false; // 判断为表格，否则继续。
                    foreach (var layer in tab0.Layers)
                    {
                        var newlayer = new CADLayer
                        {
                            Name = layer.Name,
                            Index = layerindex++,
                        };
                        // Unnamed layers and repeated names are not registered, but they still use
                        // up an index. For layers "0", "A", "A", the first two get 0 and 1, and
                        // the third takes 2 but is not added.
                        if (!string.IsNullOrEmpty(newlayer.Name) && !name2layers.ContainsKey(newlayer.Name))
                            name2layers.Add(newlayer.Name, newlayer); // 添加图层。
                    }
                    return false;
                });
            });
            this.elems.ForEach(_elem0 =>
            {
                if (!(_elem0 is DxfSection sec0)) return; // 判断为节区，否则继续。
                // Only sections whose TypeName is exactly ENTITIES contribute shapes, and the
                // comparison is case-sensitive.
                if (!sec0.TypeName.Equals("ENTITIES")) return; // 判断为图元节区，否则继续。
                sec0.ForEachElements(_elem1 =>
                {
                    if (!(_elem1 is DxfEntities ent0)) return false; // 判断为实体，否则继续。
                    CADObject cad0 = null;
                    CADLayer layer;
                    // Entity types not listed here, such as TEXT, leave cad0 null and are skipped.
                    switch (ent0.TypeName)
                    {
                        case "LINE": // 直线
                            this.cads.Add(cad0 = CADLine.CreateFromDxf(ent0));
                            break;
                        case "LWPOLYLINE": // 轻量多段线
                        case "POLYLINE": // 多段线
                            this.cads.Add(cad0 = CADSequence.CreateFromDxf(ent0));
                            break;
                        case "ARC": // 弧线
                        case "ELLIPSE": // 椭圆
                        case "CIRCLE": // 圆
                            this.cads.Add(cad0 = CADArc.CreateFromDxf(ent0));
                            break;
                        case "BEZIER": // 贝塞尔曲线
                            this.cads.Add(cad0 = CADBezier.CreateFromDxf(ent0));
                            break;
                        case "SPLINE": // 非均匀有理 B 样条
                            this.cads.Add(cad0 = CADBSpline.CreateFromDxf(ent0));
                            break;
                    }
                    if (cad0 != null)
                    {
                        // An empty or unknown layer name leaves the shape's Layer untouched.
                        if (!string.IsNullOrEmpty(ent0.Layer) && name2layers.TryGetValue(ent0.Layer, out layer))
                            cad0.Layer = layer;
                    }
                    return false;
                });
            });
        }
        #endregion
        /// <summary>
        /// 表示图元集合。
        /// </summary>
        internal List<DxfElement> elems = new List<DxfElement>();
        /// <summary>
        /// Index of the next shape Read returns. It only moves forward.
        /// </summary>
        private int cadidx; // 当前的图像对象索引。
        /// <summary>
        /// The flat statement list from LoadStmts. It stays in memory after loading until Dispose
        /// clears it.
        /// </summary>
        private List<DxfStmt> stmts = new List<DxfStmt>(); // 表示语句。
        private List<ICADObject> cads = new List<ICADObject>(); // 表示图像对象集合。
        /// <summary>
        /// 读取图像对象。
        /// </summary>
        /// <returns>返回图像对象。</returns>
        public override ICADObject Read()
        {
            // After every shape has been returned, or after Dispose, Read returns null.
            if (this.cadidx >= this.cads.Count()) return null;
            return this.cads[this.cadidx++];
        }
    }
}
