/*
 * Writes a set of STL programs to JSON instruction files and to plain-text files. Save normally
 * writes every program's networks into one JSON array, each instruction as an array of its name
 * followed by operand name and comment pairs. When LLM_GoodCut is set, Save instead asks it to cut
 * the programs' ladders into fragments, writes one JSON file per fragment and stores each
 * fragment's STL index range on the fragment. SaveNatureText then writes either one file of
 * network and operand comments or, in that cut mode, one prompt file per fragment from the stored
 * ranges, so it depends on Save having run first. Both output paths group runs of rising-edge
 * state units the same way.
 */
using Draverio.Common.Files.Json;
using Draverio.Common.LLM.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Translators.GX;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.STLs
{
    public class StlJsonSaver
    {
        /// <summary>
        /// Programs written by Save and SaveNatureText, in list order.
        /// </summary>
        public readonly List<Stl> Programs = new List<Stl>();

        /// <summary>
        /// Output path. In the fragment mode only its directory and base name are used, with the
        /// extension replaced.
        /// </summary>
        private string filename;
        public StlJsonSaver(string _filename)
        { this.filename = _filename; }

        /// <summary>
        /// Only empties Programs. The fragment list and the LLM and GX references keep their
        /// values.
        /// </summary>
        public void Dispose()
        {
            this.Programs.Clear();
        }

        public string FileName { get { return filename; } }

        private ILLM_LadGoodCut llm_goodcut;
        public ILLM_LadGoodCut LLM_GoodCut { get { return llm_goodcut; } set { this.llm_goodcut = value; } }
        /// <summary>
        /// Refilled by each SaveGoodCut and read afterwards by SaveNatureTextGoodCut; index k of a
        /// fragment decides its file names.
        /// </summary>
        public readonly List<ILLM_LadGoodFrag> LLM_GoodFrags = new List<ILLM_LadGoodFrag>();
        /// <summary>
        /// Optional comment source. When null, operand comments come only from the ladder values
        /// and nothing is appended to instructions.
        /// </summary>
        private IGXUnconvertedData gx_unconv = null;
        public IGXUnconvertedData GX_Unconv { get { return this.gx_unconv; } set { this.gx_unconv = value; } }

        /// <summary>
        /// A set LLM_GoodCut switches to per-fragment files and skips the single-file output
        /// entirely; otherwise the file is overwritten, not appended.
        /// </summary>
        public void Save()
        {
            if (this.LLM_GoodCut != null)
            { SaveGoodCut(); return; }
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false))
            {
                using (JsonTextWriter jw = new JsonTextWriter(sw))
                {
                    jw.WriteStartArray();
                    foreach (var prog in this.Programs) {
                        jw.WriteStartObject();
                        Save(prog, jw);
                        jw.WriteEndObject();
                    }
                    jw.WriteEndArray();
                }
            }
        }
        public void SaveGoodCut()
        {
            var llm = this.LLM_GoodCut;
            if (llm == null) { return; }
            // Cleared first so fragments from an earlier call cannot mix with the new cut.
            LLM_GoodFrags.Clear();
            LLM_GoodFrags.AddRange(llm.Exec(this.Programs.Select(_stl => _stl.Lad)));
            var dir = System.IO.Path.GetDirectoryName(filename);
            var fname = System.IO.Path.GetFileNameWithoutExtension(filename);
            for (int k = 0; k < LLM_GoodFrags.Count; k++)
            {
                var frag = LLM_GoodFrags[k];
                string fn;
                // File names follow the fragment index: for a path ending in main.json, fragment 0
                // goes to main.json, fragment 1 to main_1.json, fragment 2 to main_2.json.
                if (k == 0) { fn = System.IO.Path.Combine(dir, fname + ".json"); }
                else { fn = System.IO.Path.Combine(dir, string.Format("{0}_{1}.json", fname, k)); }
                // A fragment whose start or end network has no StlNet gets no file, but k still
                // advances, so the numbered names can have gaps.
                var netStart = frag.Lad[frag.NetStart]?.StlNet as StlNet;
                var netEnd = frag.Lad[frag.NetEnd]?.StlNet as StlNet;
                if (netStart != null && netEnd != null)
                {
                    // Sentinels for a min and max search: the start is the smallest ID of STL
                    // units linked from the fragment's start row across the whole network width,
                    // the end the largest ID linked from its end row.
                    int stl_proc_start = int.MaxValue, stl_proc_end = int.MinValue;
                    foreach (var lad_unit in netStart.LadNet.GetR(0, netStart.LadNet.Width - 1, frag.RowStart, frag.RowStart))
                    {
                        if (lad_unit.StlUnit != null)
                        {
                            stl_proc_start = Math.Min(stl_proc_start, lad_unit.StlUnit.ID);
                        }
                    }
                    foreach (var lad_unit in netEnd.LadNet.GetR(0, netEnd.LadNet.Width - 1, frag.RowEnd, frag.RowEnd))
                    {
                        if (lad_unit.StlUnit != null)
                        {
                            stl_proc_end = Math.Max(stl_proc_end, lad_unit.StlUnit.ID);
                        }
                    }
                    // If either row had no linked STL unit, no file is written and the fragment's
                    // stored range is not set here.
                    if (stl_proc_start != int.MaxValue && stl_proc_end != int.MinValue)
                    {
                        // Extends the end over following STL units that have no ladder unit.
                        // Example: end 5, units 6 and 7 have no LadUnit, unit 8 has one, so the
                        // end becomes 7; a null unit also stops the scan.
                        while (stl_proc_end + 1 < netEnd.Count)
                        {
                            var unit = netEnd[stl_proc_end + 1];
                            if (unit != null && unit.LadUnit == null)
                            { stl_proc_end++; } else { break; }
                        }
                        // Stored so SaveNatureTextGoodCut can write the same instruction range.
                        frag.StlProgStart = stl_proc_start;
                        frag.StlProgEnd = stl_proc_end;
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fn, false))
                        {
                            using (JsonTextWriter jw = new JsonTextWriter(sw))
                            {
                                // Each fragment file holds a one-element array with a single
                                // program named MAIN whose networks are the fragment's slices.
                                jw.WriteStartArray();
                                jw.WriteStartObject();
                                jw.WritePropertyName("name"); jw.WriteValue("MAIN");
                                jw.WritePropertyName("networks"); jw.WriteStartArray();
                                // The IDs found above are used directly as indexes into the
                                // networks.
                                if (netStart == netEnd)
                                {
                                    jw.WriteStartObject(); Save(netStart, jw, stl_proc_start, stl_proc_end); jw.WriteEndObject();
                                }
                                else
                                {
                                    // Across several networks: the first network from the start
                                    // index to its end, each network in between in full, and the
                                    // last from 0 to the end index.
                                    if (stl_proc_start >= 0 && stl_proc_start < netStart.Count)
                                    { jw.WriteStartObject(); Save(netStart, jw, stl_proc_start); jw.WriteEndObject(); }
                                    for (int j = frag.NetStart + 1; j < frag.NetEnd; j++)
                                    {
                                        // Save returns without writing anything for a null
                                        // network, so such a network appears as an empty object.
                                        jw.WriteStartObject(); Save(frag.Lad[j]?.StlNet as StlNet, jw); jw.WriteEndObject();
                                    }
                                    if (stl_proc_end >= 0 && stl_proc_end < netEnd.Count)
                                    { jw.WriteStartObject(); Save(netEnd, jw, 0, stl_proc_end); jw.WriteEndObject(); }
                                }
                                jw.WriteEndArray();
                                jw.WriteEndObject();
                                jw.WriteEndArray();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the properties; the caller opens and closes the enclosing object.
        /// </summary>
        public void Save(Stl prog, JsonTextWriter jw)
        {
            jw.WritePropertyName("name"); jw.WriteValue(prog.Lad.Name);
            jw.WritePropertyName("networks"); jw.WriteStartArray();
            for (int i = 0; i < prog.Count; i++)
            {
                var net = prog[i] as StlNet;
                jw.WriteStartObject(); Save(net, jw); jw.WriteEndObject();
            }
            jw.WriteEndArray();
        }
        /// <summary>
        /// A negative i1 means up to the last unit, so Save(net, jw, 3) writes units 3 to Count-1
        /// and the defaults write the whole network.
        /// </summary>
        public void Save(StlNet net, JsonTextWriter jw, int i0 = 0, int i1 = -1)
        {
            if (net == null) { return; }
            if (i1 < 0) { i1 = net.Count - 1; }
            if (!string.IsNullOrEmpty(net.LadNet.Comment))
            {
                jw.WritePropertyName("comment");
                jw.WriteValue(net.LadNet.Comment, true);
            }
            jw.WritePropertyName("instructions");
            jw.WriteStartArray();
            // Index of the first unit in the current run of rising-edge state units, or -1 when no
            // run is open.
            int risingStart = -1;
            for (int j = i0; j <= i1; j++)
            {
                var unit = net[j] as StlUnit;
                if (unit != null && unit.Type != null && unit.Type.E != Enum_IStlUnitType.NULL)
                {
                    if (unit.Type.Logic == Enum_StlLogicType.STATE)
                    {
                        // The first rising-edge state unit opens a run and later ones are skipped
                        // here; all of them are written later by SaveRisingParagraph over the
                        // range from risingStart.
                        if (unit.LadUnit?.IsRisingEdge ?? false)
                        {
                            if (risingStart >= 0) { continue; }
                            else { risingStart = j; continue; }
                        }
                    }
                    // The first other unit closes the run. If that unit is STATE_EDU1R,
                    // STATE_EDU2R or STATE_EDU12R, the paragraph gets no EDU1 or EDU1R markers and
                    // the unit itself follows. Example: units 2 and 3 rising, unit 4 STATE_EDU1R,
                    // so STR, 2, 3, then 4 are written.
                    if (risingStart >= 0)
                    {
                        bool complete = true;
                        var e = unit.Type.E;
                        if (e == Enum_IStlUnitType.STATE_EDU1R || e == Enum_IStlUnitType.STATE_EDU2R || e == Enum_IStlUnitType.STATE_EDU12R)
                        {
                            complete = false;
                        }
                        SaveRisingParagraph(net, jw, risingStart, j - 1, complete);
                        risingStart = -1;
                    }
                    Save(unit, jw);
                }
            }
            // A run still open at i1 is written without the EDU1 and EDU1R markers.
            if (risingStart >= 0)
            {
                SaveRisingParagraph(net, jw, risingStart, i1, false);
                risingStart = -1;
            }

            jw.WriteEndArray();
        }

        /// <summary>
        /// Writes, in order, STATE_EDU1 if complete, STATE_STR, the valid units from i0 to i1, and
        /// STATE_EDU1R if complete.
        /// </summary>
        public void SaveRisingParagraph(StlNet net, JsonTextWriter jw, int i0, int i1, bool complete = true)
        {
            if (complete) { Save(net, jw, Enum_IStlUnitType.STATE_EDU1); }
            Save(net, jw, Enum_IStlUnitType.STATE_STR);
            for (int j = i0; j <= i1; j++)
            {
                var unit = net[j] as StlUnit;
                if (unit != null && unit.Type != null && unit.Type.E != Enum_IStlUnitType.NULL)
                {
                    Save(unit, jw);
                }
            }
            if (complete) { Save(net, jw, Enum_IStlUnitType.STATE_EDU1R); }
        }
        /// <summary>
        /// Builds a temporary unit of the given type in the network just to write it, and disposes
        /// it afterwards; an STR unit is switched to READ_R logic before writing.
        /// </summary>
        public void Save(StlNet net, JsonTextWriter jw, Enum_IStlUnitType unittype)
        {
            var type = StlUnitType.Get(unittype);
            var unit = StlUnit.Create(net, type);
            if (unittype == Enum_IStlUnitType.STATE_STR)
            { unit.ToLogic(Enum_StlLogicType.READ_R); }
            Save(unit, jw);
            unit.Dispose();
        }
        /// <summary>
        /// For WRITE_RF and WRITE_SF the first element's text replaces the type name and operands
        /// start at index 1. Example: a WRITE_SF unit with 3 elements gives the first element's
        /// text, then name and comment of elements 1 and 2.
        /// </summary>
        public void Save(StlUnit unit, JsonTextWriter jw)
        {
            jw.WriteStartArray(false);
            string name = unit.Type.Name; int j0 = 0;
            if (unit.Type.E == Enum_IStlUnitType.WRITE_RF || unit.Type.E == Enum_IStlUnitType.WRITE_SF)
            {
                if (unit.Count > 0)
                {
                    name = unit[0].Text; j0 = 1;
                }
            }
            jw.WriteValue(name);
            for (int j = j0; j < unit.Count; j++)
            {
                var val = unit[j] as LadVal;
                jw.WriteValue(val.ShowName);
                string comment = GetComment(val);

                // The unconverted-data comment is appended only to the last operand, so a unit
                // with no written operands never gets it.
                if (j == unit.Count - 1 && this.gx_unconv != null)
                {
                    var unconv_comment = this.gx_unconv.GetComment(unit);
                    if (!string.IsNullOrEmpty(unconv_comment)) { comment = comment + unconv_comment; }
                }

                jw.WriteValue(comment);
            }
            jw.WriteEndArray();
        }
        /// <summary>
        /// A GX comment looked up by the upper-cased ShowName wins over the value's own comment;
        /// the value's comment is returned when there is no GX data, no ShowName, or an empty
        /// lookup result. The second if below is the body of the first.
        /// </summary>
        private string GetComment(LadVal val)
        {
            var lad_comment = val.Comment;
            string val_comment = null;
            if (this.gx_unconv != null)
            if (!string.IsNullOrEmpty(val.ShowName))
            {
                val_comment = gx_unconv.GetComment(val.ShowName.ToUpper());
            }
            if (string.IsNullOrEmpty(val_comment)) { return lad_comment; }
            return val_comment;
        }

        /// <summary>
        /// Writes base.txt next to the output file, or base_nature.txt if base.txt already exists;
        /// base_nature.txt itself is overwritten.
        /// </summary>
        public void SaveNatureText()
        {
            if (this.LLM_GoodCut != null)
            { SaveNatureTextGoodCut(); return; }
            var fn_nature_text = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filename), System.IO.Path.GetFileNameWithoutExtension(filename) + ".txt");
            if (System.IO.File.Exists(fn_nature_text))
            {
                fn_nature_text = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filename), System.IO.Path.GetFileNameWithoutExtension(filename) + "_nature.txt");
            }
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fn_nature_text, false))
            {
                // Keyed by ShowName, so when the same name occurs several times, the last
                // non-empty comment met wins.
                Dictionary<string, string> comments = new Dictionary<string, string>();
                foreach (var stl in this.Programs)
                {
                    for (int i = 0; i < stl.Count; i++)
                    {
                        var net = stl[i];
                        for (int j = 0; j < net.Count; j++)
                        {
                            var unit = net[j];
                            if (unit != null && unit.Type != null && unit.Type.E != Enum_IStlUnitType.NULL)
                            {
                                for (int k = 0; k < unit.Count; k++)
                                {
                                    var val = unit[k] as LadVal;
                                    if (val != null)
                                    {
                                        var comment = GetComment(val);
                                        if (!string.IsNullOrEmpty(comment)) { comments[val.ShowName] = comment; }
                                    }
                                }
                            }
                        }
                    }
                }

                // File layout: every non-empty network comment on its own line, one blank line,
                // then one name : comment line per operand.
                foreach (var stl in this.Programs)
                {
                    for (int i = 0; i < stl.Count; i++)
                    {
                        var net = stl[i];
                        if (!string.IsNullOrEmpty(net.LadNet?.Comment))
                        {
                            sw.WriteLine(net.LadNet.Comment);
                        }
                    }
                }
                sw.WriteLine();
                foreach (var kvt in comments) { sw.WriteLine("{0} : {1}", kvt.Key, kvt.Value); }
            }
        }
        /// <summary>
        /// Uses the fragment list and ranges stored by SaveGoodCut; with no fragments it writes
        /// nothing.
        /// </summary>
        public void SaveNatureTextGoodCut()
        {
            var llm = this.LLM_GoodCut;
            if (llm == null) { return; }
            if (LLM_GoodFrags.Count == 0) { return; }
            var dir = System.IO.Path.GetDirectoryName(filename);
            var fname = System.IO.Path.GetFileNameWithoutExtension(filename);
            for (int k = 0; k < LLM_GoodFrags.Count; k++)
            {
                var frag = LLM_GoodFrags[k];
                string fn;
                // Same numbering as the JSON files, with a .txt extension.
                if (k == 0) { fn = System.IO.Path.Combine(dir, fname + ".txt"); }
                else { fn = System.IO.Path.Combine(dir, string.Format("{0}_{1}.txt", fname, k)); }
                var netStart = frag.Lad[frag.NetStart]?.StlNet as StlNet;
                var netEnd = frag.Lad[frag.NetEnd]?.StlNet as StlNet;
                if (netStart != null && netEnd != null)
                {
                    int stl_proc_start = frag.StlProgStart, stl_proc_end = frag.StlProgEnd;
                    if (stl_proc_start >= 0 && stl_proc_end >= 0)
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fn, false))
                        {
                            // File layout: the fragment's prompt text, a blank line, a fixed
                            // header line, one line per instruction, a blank line and a fixed
                            // closing request line.
                            sw.WriteLine(frag.PromptText);
                            sw.WriteLine("");
                            sw.WriteLine("以下为IL指令表程序：");
                            // Same network slicing as SaveGoodCut, from the stored start and end
                            // indexes.
                            if (netStart == netEnd)
                            {
                                SaveSTLPrograms(netStart, sw, stl_proc_start, stl_proc_end);
                            }
                            else
                            {
                                SaveSTLPrograms(netStart, sw, stl_proc_start);
                                for (int j = frag.NetStart + 1; j < frag.NetEnd; j++)
                                {
                                    SaveSTLPrograms(frag.Lad[j]?.StlNet as StlNet, sw);
                                }
                                SaveSTLPrograms(netEnd, sw, 0, stl_proc_end);
                            }
                            sw.WriteLine("");
                            sw.WriteLine("请根据以上信息生成对此PLC程序的说明。");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text counterpart of the JSON network writer, with the same rising-edge grouping, writing
        /// one instruction per line.
        /// </summary>
        private void SaveSTLPrograms(StlNet net, System.IO.StreamWriter sw, int i0 = 0, int i1 = -1)
        {
            if (net == null) { return; }
            if (i1 < 0) { i1 = net.Count - 1; }
            int risingStart = -1;
            for (int j = i0; j <= i1; j++)
            {
                var unit = net[j] as StlUnit;
                if (unit != null && unit.Type != null && unit.Type.E != Enum_IStlUnitType.NULL)
                {
                    if (unit.Type.Logic == Enum_StlLogicType.STATE)
                    {
                        if (unit.LadUnit?.IsRisingEdge ?? false)
                        {
                            if (risingStart >= 0) { continue; }
                            else { risingStart = j; continue; }
                        }
                    }
                    if (risingStart >= 0)
                    {
                        bool complete = true;
                        var e = unit.Type.E;
                        if (e == Enum_IStlUnitType.STATE_EDU1R || e == Enum_IStlUnitType.STATE_EDU2R || e == Enum_IStlUnitType.STATE_EDU12R)
                        {
                            complete = false;
                        }
                        SaveSTLRisingParagraph(net, sw, risingStart, j - 1, complete);
                        risingStart = -1;
                    }
                    SaveSTLUnit(unit, sw);
                }
            }
            if (risingStart >= 0)
            {
                SaveSTLRisingParagraph(net, sw, risingStart, i1, false);
                risingStart = -1;
            }
        }

        /// <summary>
        /// Same marker order as SaveRisingParagraph, but the markers are written by SaveSTLUnit as
        /// enum names.
        /// </summary>
        public void SaveSTLRisingParagraph(StlNet net, System.IO.StreamWriter sw, int i0, int i1, bool complete = true)
        {
            if (complete) { SaveSTLUnit(Enum_IStlUnitType.STATE_EDU1, sw); }
            SaveSTLUnit(Enum_IStlUnitType.STATE_STR, sw);
            for (int j = i0; j <= i1; j++)
            {
                var unit = net[j] as StlUnit;
                if (unit != null && unit.Type != null && unit.Type.E != Enum_IStlUnitType.NULL)
                {
                    SaveSTLUnit(unit, sw);
                }
            }
            if (complete) { SaveSTLUnit(Enum_IStlUnitType.STATE_EDU1R, sw); }
        }
        /// <summary>
        /// Writes the name, then each operand's ShowName after a single space, with no comments;
        /// the WRITE_RF and WRITE_SF rule is the same as in the JSON writer.
        /// </summary>
        public void SaveSTLUnit(StlUnit unit, System.IO.StreamWriter sw)
        {
            string name = unit.Type.Name; int j0 = 0;
            if (unit.Type.E == Enum_IStlUnitType.WRITE_RF || unit.Type.E == Enum_IStlUnitType.WRITE_SF)
            {
                if (unit.Count > 0)
                {
                    name = unit[0].Text; j0 = 1;
                }
            }
            sw.Write(name);
            for (int j = j0; j < unit.Count; j++)
            {
                var val = unit[j] as LadVal;
                sw.Write(string.Format(" {0}", val.ShowName));
            }
            sw.WriteLine();
        }
        /// <summary>
        /// Writes the enum member's name as the whole line, whereas the JSON path builds a real
        /// unit and writes its type's Name.
        /// </summary>
        public void SaveSTLUnit(Enum_IStlUnitType unitEnum, System.IO.StreamWriter sw)
        {
            sw.WriteLine(unitEnum);
        }
    }
}
