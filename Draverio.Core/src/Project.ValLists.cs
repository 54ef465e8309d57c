/*
 * Reads and writes the project's value lists (initialization lists, monitor lists and path curves)
 * as rows through the shared `csvwriter` and `csvreader` fields, and emits C source files for
 * counter reset and for attach and high-speed-counter entry shells. Export methods do nothing
 * unless `csvwriter` is set, and Import methods do nothing unless `csvreader` is set, so the
 * caller opens the file and assigns the field before calling them. Each Import consumes rows until
 * the end of input or a section marker row, so several lists can be read one after another from a
 * single reader. Export errors are shown through the main window's dispatcher, and every import
 * finishes by refreshing the list's open tab. The remaining methods walk all ladder units through
 * `ForEachLadUnit`: they compute the global memory size, turn numeric Modbus table indexes back
 * into table names, and collect units to emit as C code.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.IO;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Compile;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Ladders.LadExs.HSCSs;
using Draverio.Core.Programs.Modbuses;
using Draverio.Core.Programs.Values;
using Draverio.Core.Progresses;
using Draverio.Core.STs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Draverio.Core
{
    /// <summary>
    /// 项目类。
    /// <para>data object</para>
    /// </summary>
    public partial class Project : IProject
    {
        #region 导入导出

        /// <summary>
        /// Writes a header line, then one row per item with name, data type and set value, in list
        /// order.
        /// </summary>
        public void Export(IValInitList vil)
        {
            if (this.csvwriter == null)
                return;
            try
            {
                // The resource text is used as the format string and the list name fills it, so
                // the header row names the list it introduces.
                this.csvwriter.WriteLine(Draverio.Common.Properties.Resources.Window_ValInit,
                    vil.Name);
                for (var index = 0; index < vil.Count; index++)
                {
                    var item = vil[index];
                    this.csvwriter.Write(item.Name);
                    this.csvwriter.Write(item.DataType);
                    this.csvwriter.Write(item.SetValue);
                    this.csvwriter.WriteLine();
                }
            }
            catch (Exception exce)
            {
                // The error is reported on the UI dispatcher with the list name. Rows written
                // before the failing item stay in the output.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(string.Format("{0} : {1}", vil.Name, exce.Message),
                        Enum_MessageBoxIcon.Error);
                });
            }
        }

        /// <summary>
        /// Reads rows of name, data type and set value into the list until input ends or an
        /// initialization marker row appears. The cast means only the concrete `ValInitList` is
        /// accepted; any other implementation throws an `InvalidCastException` here.
        /// </summary>
        public void Import(IValInitList _vil)
        {
            if (this.csvreader == null)
                return;
            var vil = (ValInitList)_vil;
            string[] vs;
            while ((vs = this.csvreader.ReadLine()) != null)
            {
                // Blank rows are skipped without counting as content.
                if (vs.Length == 0)
                    continue;

                // Progress is reported as the reader's current index before each row is handled.
                if (this.importprog != null)
                    this.importprog.ImportFinished = this.csvreader.Index;

                // A marker row ends this list. `ReadLine` has already consumed it, so the next
                // import starts at the row after it.
                if (vs[0].Equals("软元件初始化") || vs[0].Equals("Element Initialize"))
                    break;

                // Missing columns become empty strings. For example, a row holding only a name and
                // a type yields an empty set value, not an exception.
                var v1 = vs.Length > 1 ? vs[1] : string.Empty;
                var v2 = vs.Length > 2 ? vs[2] : string.Empty;
                var _vt = Enum_IValDataType.BOOL;
                // A type cell that does not parse as `Enum_IValDataType` skips the whole row. The
                // `BOOL` seed is only an initial value that the parse overwrites.
                if (!Enum_IValDataType.TryParse(v1, out _vt))
                    continue;

                var vt = ValDataType.Get(_vt);
                // The name and type are resolved to a value store. An unknown name gives null, and
                // that row is dropped.
                var vstore = this.vs.GetStore(vs[0], vt);
                if (vstore == null)
                    continue;
                // The set value is only applied when `Create` returns an item.
                var x = vil.Create(vstore);
                if (x != null)
                    x.SetValue = v2;
            }

            #region Update TabItem View

            // After all rows are read, the tab showing this list, if one is open, is refreshed on
            // the UI thread.
            App.MW.DispatcherInvoke(() =>
            {
                var tb = App.MW.GetTabItem(_vil);
                if (tb != null)
                    tb.Update();
            });

            #endregion
        }

        /// <summary>
        /// Writes a header line, then one row per item with name, data type, shown value and set
        /// value, plus a comment column when the global monitor-comment setting is on.
        /// </summary>
        public void Export(IValMoniList vml)
        {
            if (this.csvwriter == null)
                return;
            try
            {
                this.csvwriter.WriteLine(
                    Draverio.Common.Properties.Resources.Window_ValMoni,
                    vml.Name);
                for (var index = 0; index < vml.Count; index++)
                {
                    var item = vml[index];
                    this.csvwriter.Write(item.Name);
                    this.csvwriter.Write(item.DataType);
                    this.csvwriter.Write(item.ShowValue);
                    this.csvwriter.Write(item.SetValue);
                    // The comment column depends on the setting at export time, so the same list
                    // can produce four or five columns. Import treats a fifth column as a comment
                    // only when it is present.
                    if (App.MC.GS.MonitorListShowComment)//需要写入注释
                    {
                        var comment = string.Empty;
                        // An item without a store writes an empty comment, which keeps the column
                        // in place for the rows that follow.
                        if (item.Store != null)
                            comment = item.Store.Comment;
                        this.csvwriter.Write(comment);
                    }
                    this.csvwriter.WriteLine();
                }
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(string.Format("{0} : {1}", vml.Name, exce.Message),
                        Enum_MessageBoxIcon.Error);
                });
            }
        }

        /// <summary>
        /// Reads monitor rows until input ends or a monitor marker row appears. As with the
        /// initialization import, only the concrete `ValMoniList` is accepted.
        /// </summary>
        public void Import(IValMoniList _vml)
        {
            if (this.csvreader == null)
                return;
            var vml = (ValMoniList)_vml;
            string[] vs;
            while ((vs = this.csvreader.ReadLine()) != null)
            {
                if (vs.Length == 0)
                    continue;

                if (this.importprog != null)
                    this.importprog.ImportFinished = this.csvreader.Index;

                // Unlike the initialization import, this test uses `Contains`, so any first cell
                // that includes either text anywhere ends the list.
                if (vs[0].Contains("监视列表") || vs[0].Contains("Monitor"))
                    break;

                // Columns are name, type, shown value, set value and comment. Absent columns
                // default to empty.
                var v1 = vs.Length > 1 ? vs[1] : string.Empty;
                var v2 = vs.Length > 2 ? vs[2] : string.Empty;
                var v3 = vs.Length > 3 ? vs[3] : string.Empty;
                var v4 = vs.Length > 4 ? vs[4] : string.Empty;
                var _vt = Enum_IValDataType.BOOL;
                if (!Enum_IValDataType.TryParse(v1, out _vt))
                    continue;

                // The type is parsed and the store is resolved exactly as in the initialization
                // import; rows that fail either step are skipped.
                var vt = ValDataType.Get(_vt);
                var vstore = this.vs.GetStore(vs[0], vt);
                if (vstore == null)
                    continue;
                var x = vml.Create(vstore);
                if (x != null)
                {
                    // The set value comes from the fourth column.
                    x.SetValue = v3;
                    // The comment is written to the value store itself, not to the list item. An
                    // empty comment cell leaves the store's existing comment untouched.
                    if (!string.IsNullOrEmpty(v4))
                        vstore.Comment = v4;
                }
            }

            #region Update TabItem View

            // Refreshes the monitor list's tab, if one is open, once all rows are read.
            App.MW.DispatcherInvoke(() =>
            {
                var tb = App.MW.GetTabItem(_vml);
                if (tb != null)
                    tb.Update();
            });

            #endregion
        }

        /// <summary>
        /// Writes a curve as a header row of name and data type, then X/Y point rows. Points from
        /// every timeline that holds a path for this item come first, then the item's own `Data`
        /// points.
        /// </summary>
        public void Export(IValPathItem item)
        {
            if (csvwriter == null)
                return;
            try
            {
                // Timelines with no `Item2Paths` map are skipped. Only timelines that hold a path
                // for this exact item are collected.
                var pts = new List<IValPathTimeline>();
                foreach (var p in this.vps.Timelines)
                {
                    if (p.Item2Paths != null)
                    {
                        if (p.Item2Paths.ContainsKey(item))
                            pts.Add(p);
                    }
                }
                // Timelines are ordered by ascending `TimeStart`, so their point runs appear in
                // time order. `List.Sort` is not stable, so timelines with equal starts may come
                // in either order.
                pts.Sort((_tl0, _tl1) =>
                {
                    return _tl0.TimeStart.CompareTo(_tl1.TimeStart);
                });
                // This header row has no resource prefix, unlike the value-list exports. It holds
                // only the curve's name and data type.
                this.csvwriter.WriteLine(item.Name, item.DataType);
                foreach (var p in pts)
                {
                    foreach (var x in p.Item2Paths[item])
                    {
                        this.csvwriter.Write(x.X);
                        this.csvwriter.Write(x.Y);
                        this.csvwriter.WriteLine();
                    }
                }
                // The item's own points are appended after all timeline points, in their stored
                // order.
                foreach (var x in item.Data)
                {
                    this.csvwriter.Write(x.X);
                    this.csvwriter.Write(x.Y);
                    this.csvwriter.WriteLine();
                }
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(string.Format("{0} : {1}", item.Name, exce.Message),
                        Enum_MessageBoxIcon.Error);
                });
            }
        }

        public void Import(IValPathItem item)
        {

        }

        /// <summary>
        /// Adds an imported curve to the path list.
        /// </summary>
        public void Import(IValPathList pathlist, IValPathItem item)
        {
            pathlist.Add(item);
        }

        /// <summary>
        /// Returns one more than the highest global memory id in use, so a project with no ids
        /// yields 0. Ids come from each ladder's list, from each used network's list, from GM units
        /// covering `GMIdSpan` consecutive ids, and from ST cores. For example, a unit with `GMId`
        /// 10 and span 4 reaches id 13, so the size is at least 14.
        /// </summary>
        public int GetGMSize()
        {
            int gm = -1;
            for (int index = 0; index < LadCount; index++)
            {
                var lad = GetLad(index);
                // The ladder-level id list counts even when every network in that ladder is
                // unused.
                if (lad.GMIdList != null)
                {
                    foreach (var g in lad.GMIdList)
                        gm = System.Math.Max(gm, g);
                }
                for (int ind = 0; ind < lad.Count; ind++)
                {
                    var net = lad[ind];
                    // Null networks and networks marked unused add nothing beyond the ladder-level
                    // ids.
                    if (net == null)
                        continue;
                    if (net.IsUsed == false)
                        continue;
                    if (net.GMIdList != null)
                    {
                        foreach (var g in net.GMIdList)
                            gm = System.Math.Max(gm, g);
                    }
                    var gms = net.GetGMs();
                    // Units with a negative `GMId` are ignored. Otherwise the last id they cover
                    // is `GMId + GMIdSpan - 1`.
                    foreach (var gmunit in gms)
                        if (gmunit.GMId >= 0)
                            gm = System.Math.Max(gm, gmunit.GMId + gmunit.GMIdSpan - 1);

                    var unis = net.GetAll();
                    foreach (var uni in unis)
                    {
                        // For units whose extension is an ST core, the ladder's `St` is cast to
                        // the concrete `St` class to read its maximum global id. Any other `St`
                        // implementation throws an `InvalidCastException` here.
                        if (uni.Ex is IStCore stcore)
                            gm = System.Math.Max(gm, ((Draverio.Core.Programs.STs.St)lad.St).GetMaximumGlobalMemId(stcore));
                    }
                }
            }
            return gm + 1;
        }

        /// <summary>
        /// For `MBUS` and `MODWRT` units, replaces the second operand's numeric table index with
        /// the name of the Modbus table at that index. For example, "K2" becomes the name of
        /// `modbus[2]`, and "H1A" becomes the name of `modbus[26]`.
        /// </summary>
        public void RelinkModbusFromDisassembly()
        {
            ForEachLadUnit((unit) =>
            {
                // A null unit or a null type compares unequal to both kinds, so the unit is left
                // alone.
                if (unit?.Type?.E != Enum_ILadUnitType.MBUS && unit?.Type?.E != Enum_ILadUnitType.MODWRT)
                    return;
                var val = unit[1];
                int idx = 0;
                // The prefix test ignores case, so "k3" is accepted as well as "K3". The text
                // after the prefix is parsed as decimal.
                if (val.Text.StartsWith("K", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (!int.TryParse(val.Text.SafeSub(1), out idx))
                        return;
                }
                else if (val.Text.StartsWith("H", StringComparison.CurrentCultureIgnoreCase))
                {
                    // An "H" prefix means the rest is parsed as hexadecimal, with no "0x"
                    // accepted.
                    if (!int.TryParse(val.Text.SafeSub(1), System.Globalization.NumberStyles.HexNumber, null, out idx))
                        return;
                }
                else
                {
                    // Text without a prefix must be a plain decimal integer. Text that fails to
                    // parse leaves the operand unchanged.
                    if (!int.TryParse(val.Text, out idx))
                        return;
                }
                // Negative indexes and indexes at or past the table count leave the text as it is.
                if (idx < 0)
                    return;
                if (idx >= modbus.Count)
                    return;
                var m = modbus[idx];
                // A null table entry turns the operand into an empty string, not the index.
                val.Text = m?.Name ?? string.Empty;
            }, (net) =>
            {
            });
        }

        /// <summary>
        /// Same index-to-name rewrite as the Modbus relink, but for `SDO_MODBUS` units. It uses the
        /// first operand and the `sdomodbus` table; the same prefix rules and range checks apply.
        /// </summary>
        public void RelinkSDOModbusFromDisassembly()
        {
            ForEachLadUnit((unit) =>
            {
                if (unit?.Type?.E != Enum_ILadUnitType.SDO_MODBUS)
                    return;
                var val = unit[0];
                int idx = 0;
                if (val.Text.StartsWith("K", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (!int.TryParse(val.Text.SafeSub(1), out idx))
                        return;
                }
                else if (val.Text.StartsWith("H", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (!int.TryParse(val.Text.SafeSub(1), System.Globalization.NumberStyles.HexNumber, null, out idx))
                        return;
                }
                else
                {
                    if (!int.TryParse(val.Text, out idx))
                        return;
                }
                if (idx < 0)
                    return;
                if (idx >= sdomodbus.Count)
                    return;
                var m = sdomodbus[idx];
                val.Text = m?.Name ?? string.Empty;
            }, (net) =>
            {
            });
        }

        /// <summary>
        /// Writes a C file defining `CRST(start, count)`. The function calls `_crst`, then for each
        /// counter in the range clears its bit and, for counters used by a `CTD` unit, reloads the
        /// current value with that unit's second operand.
        /// </summary>
        public void ToCCounterReset(string filename)
        {
            var ctds = new Dictionary<int, ILadUnit>();
            ForEachLadUnit((unit) =>
            {
                // Only `CTD` units whose first operand resolves to a store are collected, keyed by
                // that store's index.
                if (unit.Type.E != Enum_ILadUnitType.CTD)
                    return;
                if (unit[0].Store == null)
                    return;
                // When several `CTD` units share a counter, the first one met in traversal order
                // supplies the reload value.
                if (ctds.ContainsKey(unit[0].Store.Idx))
                    return;
                ctds.Add(unit[0].Store.Idx, unit);
            }, (net) =>
            {
            });
            // Any missing directories for the output path are created. The file is then
            // overwritten, not appended to.
            var dirname = Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname))
                Directory.CreateDirectory(dirname);
            using (var sw = new StreamWriter(filename, false))
            {
                //output to c code.
                sw.WriteLine(@"#include ""downlib.h""");
                sw.WriteLine(@"extern void _crst(short, short);");
                sw.WriteLine("void CRST(int start, int count) {");
                sw.WriteLine(@"int i = start;");
                sw.WriteLine(@"_crst(start, count);");
                sw.WriteLine(@"for (; i < start + count; i++) {");
                sw.WriteLine(@"CBit[i] = 0;");
                sw.WriteLine(@"switch (i) {");
                //output case
                foreach (var unit in ctds)
                {
                    // Counters below 200 use the word array at `i`. For example, key 12 emits
                    // `CVWord[i] = ...` under case 12.
                    var vmemname = "CVWord[i]";
                    var val = unit.Value[1].ToCFinalRead();
                    // Counters 200 and up use the double-word array offset by 200, so case 205
                    // writes element 5 of `CVDoubleWord`.
                    if (unit.Key >= 200)
                        vmemname = "CVDoubleWord[i-200]";
                    // One case is emitted per collected counter. Counters with no `CTD` unit only
                    // get their bit cleared by the loop.
                    sw.WriteLine(@"case {0}:", unit.Key);
                    sw.WriteLine(@"{0} = {1};", vmemname, val);
                    sw.WriteLine(@"break;");
                }
                sw.WriteLine(@"}");
                sw.WriteLine(@"}");
                sw.WriteLine(@"}");
            }
        }

        /// <summary>
        /// Collects `ATCH` units (including those reached through ST blocks inside `STB` units) and
        /// `HSCS` units in used networks. It then writes a C file with simulator or download
        /// headers, an extern prototype for every ladder, and one parameterless entry function per
        /// attach unit and per `HSCS` Call item. Each entry function forwards to its target through
        /// `CCaller`.
        /// </summary>
        public void ToSItrProgramShell(string filename, bool issimu)
        {
            var atchs = new List<ILadUnit>();
            // `atchs` and `stbs` start empty and are filled by the traversal below.
            var stbs = new List<ILadUnit>();//stbs是ladderpage中发现的ifst行；atchs是ifst行里面的stb代码段中的atch行
            var stbin2lads = new Dictionary<ILadUnit, ILad>();
            // Shared state read by `get_atchs`. It is non-null only while ST objects of an `STB`
            // unit are walked, so attach units found there are mapped to the ladder holding that
            // `STB`.
            ILad stbin2lad = null;
            var get_atchs = new Action<ILadUnit>((unit) =>
            {
                // The `ILadUnitTypeCallOrAtch` test guards the cast made when the entry function
                // is written. Only the `ATCH` kind is then kept.
                if (!(unit.Type is ILadUnitTypeCallOrAtch))
                    return;
                if (unit.Type.E != Enum_ILadUnitType.ATCH)
                    return;
                // Units whose parent network is unused are skipped. Units with no parent are kept.
                if (unit.Parent != null)
                {
                    if (!unit.Parent.IsUsed)
                        return;
                }
                atchs.Add(unit);
                if (stbin2lad != null)
                    stbin2lads.Add(unit, stbin2lad);
            });/*获取atchs的函数*/
            var get_stbs = new Action<ILadUnit>((unit) =>
            {
                // Only `STB` units whose extension is an `ISTB` are kept, so the later `as ISTB`
                // cast always succeeds.
                if (unit.Type.E != Enum_ILadUnitType.STB)
                    return;
                if (!(unit.Ex is ISTB ladstb))
                    return;
                if (unit.Parent != null)
                {
                    if (!unit.Parent.IsUsed)
                        return;
                }
                stbs.Add(unit);//先获取ifst
            });/*获取stbs的函数*/
            // One traversal feeds both collectors. `stbin2lad` is null at this point, so top-level
            // attach units get no mapping entry.
            ForEachLadUnit((unit) =>
            {
                get_atchs(unit);
                get_stbs(unit);
            }, (net) =>
            {
            });/*执行两个函数*/
            // `STB` units whose `GetSt` returns null contribute no nested attach units.
            foreach (var unit in stbs)
            {
                var ladstb = unit.Ex as ISTB;
                var stcore = ladstb.GetSt();
                if (stcore == null)
                    continue;
                var objs = new List<IStObject>();
                objs.AddRange(ladstb.Objects);//先获取st中的object
                // `HandleObject` appends sub-objects to `objs` while the loop runs. Because
                // `Count` is re-read on each pass, nested objects are visited too; a `foreach`
                // would throw on the modification.
                for (var index = 0; index < objs.Count; index++)
                {
                    var obj = objs[index];
                    if (obj.DataContext is ILadUnit)//如果st的object是属于梯图units部件中的
                    {
                        // The `STB` unit's network parent's parent is the ladder used for mapping
                        // any attach unit found at this object.
                        stbin2lad = unit.Parent?.Parent;//stbin2lad是属于的梯图集中的某项梯图
                        get_atchs((ILadUnit)obj.DataContext);//找到stbs里面的atchs
                        // The mapping is cleared right away, so only attach units found at this
                        // object are tied to the ladder.
                        stbin2lad = null;
                    }
                    stcore.HandleObject(obj, (_sub) =>
                    {
                        objs.Add(_sub);
                    });
                }
            }
            // A second traversal collects `HSCS` units, with the same rule of skipping units in
            // unused networks.
            var hscss = new List<ILadUnit>();
            var get_hscss = new Action<ILadUnit>((unit) =>
            {
                if (unit.Type.E != Enum_ILadUnitType.HSCS)
                    return;
                if (unit.Parent != null)
                {
                    if (!unit.Parent.IsUsed)
                        return;
                }
                hscss.Add(unit);
            });/*获取hscss的函数*/
            ForEachLadUnit(get_hscss, (net) =>
            {
            });
            var dirname = Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname))
                Directory.CreateDirectory(dirname);
            // The directory is created when missing, as in the counter reset output, and the file
            // is overwritten.
            using (var sw = new StreamWriter(filename, false))
            {
                //output to c code.
                if (issimu)
                {
                    // The simulator build includes the simulation headers, defines the branch
                    // hints as plain expressions, and declares the runtime arrays and context
                    // objects as extern.
                    sw.Write("#include <stdint.h>\r\n");
                    sw.Write("#include <stdlib.h>\r\n");
                    sw.Write("#include <math.h>\r\n");
                    sw.Write("#include \"simulib.h\"\n");
                    sw.Write("#include \"simuf.h\"\r\n");
                    sw.Write("#include \"simuc.h\"\n");
                    sw.Write("#define likely(x) (x)\r\n");
                    sw.Write("#define unlikely(x) (x)\r\n");
                    sw.Write("extern int8_t XBit[];\r\n");//input
                    sw.Write("extern int8_t YBit[];\r\n");//output
                    sw.Write("extern int8_t EXBit[];\r\n");//extern input 
                    sw.Write("extern int8_t EYBit[];\r\n");//extern output
                    sw.Write("extern int8_t MBit[];\r\n");//memory
                    sw.Write("extern int8_t CBit[];\r\n");//counter ctu ctd ctr
                    sw.Write("extern int8_t TBit[];\r\n");//timer ont toff tp ton tof tot
                    sw.Write("extern int8_t SBit[];\r\n");//step
                    sw.Write("extern int16_t DWord[];\r\n");//d word hex word bcd word
                    sw.Write("extern int16_t CVWord[];\r\n");//ctux ctrx counter current
                    sw.Write("extern int32_t CVDoubleWord[];\r\n");//ctux ctrx counter current
                    sw.Write("extern int16_t TVWord[];\r\n");//time current
                    sw.Write("extern int32_t TVLastTime[];\r\n");
                    sw.Write("extern int16_t AIWord[];\r\n");//ai AO ai
                    sw.Write("extern int16_t AOWord[];\r\n");//ai AO ao
                    sw.Write("extern int16_t VWord[];\r\n");//v word
                    sw.Write("extern int16_t ZWord[];\r\n");//z word
                    sw.Write("extern int16_t EAIWord[];\r\n");//ai AO eai
                    sw.Write("extern int16_t EAOWord[];\r\n");//ai AO eao
                    sw.Write("extern int8_t XEnable[];\r\n");//input`s start
                    sw.Write("extern int8_t YEnable[];\r\n");//output`s start
                    sw.Write("extern int8_t MEnable[];\r\n");//memory`s start
                    sw.Write("extern int8_t CEnable[];\r\n");//counter`s start
                    sw.Write("extern int8_t TEnable[];\r\n");//time`s start
                    sw.Write("extern int8_t SEnable[];\r\n");//step`s start
                    sw.Write("extern int8_t DEnable[];\r\n");//data`s(word) start
                    sw.Write("extern int8_t CVEnable[];\r\n");//ctu ctr`s start
                    sw.Write("extern int8_t TVEnable[];\r\n");//time`s current start
                    sw.Write("extern int8_t AIEnable[];\r\n");//ai`s start
                    sw.Write("extern int8_t AOEnable[];\r\n");//ao`s start
                    sw.Write("extern int8_t VEnable[];\r\n");//v`s start
                    sw.Write("extern int8_t ZEnable[];\r\n");//z`s start
                    sw.Write("extern int8_t LBEnable[];\r\n");//load bit`s start
                    sw.Write("extern int8_t LWEnable[];\r\n");//load word`s start
                    sw.Write("extern int8_t LDEnable[];\r\n");//load double`s start
                    sw.Write("extern int8_t LFEnable[];\r\n");//load float`s start
                    sw.Write("extern int8_t ARGEnable[];\r\n");//argument`s start
                    sw.Write("extern Context ctx;\r\n");
                    sw.Write("extern ExportMethods em;\r\n");
                    sw.Write("extern ImportMethods im;\r\n");
                    sw.Write("extern int32_t _iter;\n");
                    sw.Write("extern float _buffer[];\n");
                }
                else
                {
                    // The download build includes only the download-library headers.
                    sw.Write("#include <stdint.h>\r\n");
                    sw.Write("#include <stdlib.h>\r\n");
                    sw.Write("#include <math.h>\r\n");
                    sw.Write("#include \"downlib.h\"\r\n");
                    sw.Write("#include \"downf.h\"\r\n");
                    sw.Write("#include \"downc.h\"\r\n");
                }
                // An extern prototype is written for each ladder, ahead of the entry functions
                // that follow it.
                foreach (var lad in lads)
                {
                    sw.Write("extern ");
                    sw.Write(lad.ToCFunctionHeader());
                    sw.Write(";\n");
                }
                foreach (var unit in atchs)
                {
                    // The ladder is found through the unit's parent chain, falling back to the
                    // `STB` mapping. Units with neither produce no function.
                    var lad = unit?.Parent?.Parent;
                    if (lad == null)
                    {
                        if (stbin2lads.ContainsKey(unit))
                            lad = stbin2lads[unit];
                    }
                    if (lad != null)
                    {
                        var atch = unit.Type as ILadUnitTypeCallOrAtch;
                        if (atch != null)
                        {
                            var procedurename = atch.AtchEntry;
                            var largs = new List<ILadArgVal>();
                            var lvals = new List<ILadVal>();
                            // Only operands from index 2 on whose type maps to a ladder argument
                            // are passed to the call, each paired with its operand value.
                            for (int index = 2; index < unit.Count; index++)
                            {
                                var val = unit[index];
                                var larg = (val?.Type as LadValTypeToLadArg)?.Arg;
                                if (larg != null)
                                {
                                    largs.Add(larg);
                                    lvals.Add(val);
                                }
                            }
                            sw.Write("void {0}()\n", procedurename);
                            sw.Write("{\n");
                            // A new `CCaller` and `CCodeBuilder` over the ladder's `Stl` write the
                            // call body into the open writer. The caller is disposed after each
                            // function.
                            using (var caller = new CCaller())
                            {
                                caller.Call(new CCodeBuilder(lad.Stl, sw)
                                {
                                    IsSimu = issimu,
                                }, atch.Called.CName, "1", largs, lvals);
                            }
                            sw.Write("}\n");
                        }
                    }
                }
                foreach (var unit in hscss)
                {
                    // `HSCS` units have no fallback mapping, so a unit without a parent chain is
                    // skipped.
                    var lad = unit?.Parent?.Parent;
                    if (lad != null)
                    {
                        var hscs = unit.Ex as HSCS;
                        if (hscs != null)
                        {
                            foreach (var it in hscs.Items)
                            {
                                // Items with no operation, or any operation other than Call, are
                                // skipped.
                                var op = it.Operation;
                                if (op == null)
                                    continue;
                                // Only Call items that have a call target produce an entry
                                // function. All other HSCS items produce no code.
                                if (op.E != Enum_HSCSOperation.Call)
                                    continue;
                                if (it.Call != null)
                                {
                                    // The entry name comes from `ToCName` with the item, so each
                                    // Call item in one `HSCS` gets its own function.
                                    var procedurename = it.Call.ToCName(it);
                                    var largs = new List<ILadArgVal>();
                                    var lvals = new List<ILadVal>();
                                    // Arguments with no ladder argument are left out; the paired
                                    // lists stay aligned by index.
                                    foreach (var arg in it.Args)
                                    {
                                        var val = arg.Val;
                                        var larg = arg.LadArg;
                                        if (larg != null)
                                        {
                                            largs.Add(larg);
                                            lvals.Add(val);
                                        }
                                    }
                                    sw.Write("void {0}()\n", procedurename);
                                    sw.Write("{\n");
                                    using (var caller = new CCaller())
                                    {
                                        caller.Call(new CCodeBuilder(lad.Stl, sw)
                                        {
                                            IsSimu = issimu,
                                        }, it.Call.CName, "1", largs, lvals);
                                    }
                                    sw.Write("}\n");
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
