/*
 * Runs a simulation for a fixed time span and records snapshots of selected address ranges.
 * Viewports are built from base types or option text before the run. Execute then optionally loads
 * a JSON input file into time-sorted timelines, starts the simulation, feeds the inputs from a
 * background task while the calling thread sleeps and snaps, aborts, takes a final snapshot at
 * EndTime and writes every snapshot as JSON. Each Snap call appends one time to SnapTimelines and
 * one record to each viewport together, which the writer relies on to pair times with values. All
 * times are milliseconds passed to Thread.Sleep.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Programs.Values;
using Draverio.Common.Simulate;
using Draverio.LLM.Values;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Draverio.Common.Files.Json;
using System.Threading;

namespace Draverio.LLM.Simulate
{
    public partial class LLM_Simulator
    {
        //仿真系统
        public ISimulateSystem Sim;

        //输入变量文件
        public string InputVarsFile;

        //输出变量文件
        public string OutputVarsFile;

        //快照间隔时间
        public int? SnapSpan;

        //快照总数
        public int? SnapTotal;

        /// <summary>
        /// Matches "NAME[min..max]" with optional trailing whitespace: group 1 is everything before
        /// '[', group 2 everything up to the first '.', group 3 everything up to ']'; for example
        /// "M[200..210]" gives "M", "200" and "210".
        /// </summary>
        Regex Regex_ValueRange = new Regex(@"^([^\[]+)\[([^\.]+)\.\.([^\]]+)\]\s*$", RegexOptions.Compiled);

        //快照结束时间
        public int EndTime = 2000;

        //快照视窗列表
        public readonly List<LLM_ValRange> SnapViewports = new List<LLM_ValRange>();
        /// <summary>
        /// Shared by every AddSnapViewport call: an info already in this set gets no offset on a
        /// later visit, so it ends the current run instead of appearing in two viewports.
        /// </summary>
        public readonly HashSet<IValInfo> SnapContains = new HashSet<IValInfo>();

        //快照时间线
        public readonly List<int> SnapTimelines = new List<int>();

        //输入时间线
        public readonly List<LLM_InputTimeline> InputTimelines = new List<LLM_InputTimeline>();

        //添加全局的快照视窗
        public void AddAllSnapViewports()
        {
            // Const and local base types are skipped; every other base type gets its main range
            // and, if present, its extended range.
            IValSystem vs = App.VS;
            if (vs == null) return;
            foreach (IValBaseType bas in vs.GetBaseTypes())
            {
                if (bas.IsConst) continue;
                if (bas.IsLocal) continue;
                AddSnapViewport(bas.E);
            }
        }
        //添加快照视窗
        public void AddSnapViewport(Enum_IValBaseType e)
        {
            IValSystem vs = App.VS;
            if (vs == null) return;
            IValBaseType bas = vs.GetBase(e.ToString());
            if (bas == null) return;
            // Bounds are inclusive, so Start 0 and Count 100 give offsets 0..99.
            AddSnapViewport(e, bas.Start, bas.Start + bas.Count - 1);
            if (!bas.HasEx) return;
            AddSnapViewport(e, bas.EStart, bas.EStart + bas.ECount - 1);
        }
        //添加快照视窗
        public void AddSnapViewport(Enum_IValBaseType e, int min, int max)
        {
            IValSystem vs = App.VS;
            if (vs == null) return;
            IValBaseType bas = vs.GetBase(e.ToString());
            if (bas == null) return;
            var tree = vs.GetSegTree(bas);
            IQObserveList<IValInfo> list = tree;
            if (tree == null) return;
            // The two out indices become the inclusive bounds of the loop that walks the segment
            // tree's entries.
            tree.GetMore((uint)min, out int ind_st);
            tree.GetLess((uint)max, out int ind_to);

            // ofs_init and ofs_prev hold the first and last offset of the run being built, with -1
            // meaning no run; llm_dts holds one data type per offset slot of that run.
            int ofs_init = -1;
            int ofs_prev = -1;
            List<LLM_DataType> llm_dts = new List<LLM_DataType>();
            // Flushes the current run into a new viewport only if both ends are set and ordered.
            // Exactly one data array is allocated, sized OffsetMax-OffsetMin+1 (a run 10..13 gives
            // 4 slots), and Snap chooses its read by which array is non-null.
            Action generate = () =>
            {
                if (ofs_init < 0) return;
                if (ofs_prev < 0) return;
                if (ofs_prev < ofs_init) return;
                LLM_ValRange range = new LLM_ValRange();
                range.Bas = bas;
                range.OffsetMin = ofs_init;
                range.OffsetMax = ofs_prev;
                if (e == Enum_IValBaseType.M && range.OffsetMin >= 200)
                {
                    //L区，有可能整个都是DWORD类型
                    range.DWordData = new int[range.OffsetMax - range.OffsetMin + 1];
                }
                else if (bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                {
                    //默认类型是布尔类型
                    range.BoolData = new bool[range.OffsetMax - range.OffsetMin + 1];
                }
                else
                {
                    range.WordData = new short[range.OffsetMax - range.OffsetMin + 1];
                }
                // Copied to an array because llm_dts is cleared and reused for the next run.
                range.DataTypes = llm_dts.ToArray();
                SnapViewports.Add(range);
            };
            for (int i = ind_st; i <= ind_to; i++)
            {
                //枚举遍历
                IValInfo info = ((IQList<IValInfo>)list)[i];
                // An empty entry is skipped, and later entries up to ind_to are still visited.
                if (info == null || info.LadVals.Count <= 0) continue;
                IValDataType dt = info.DataTypeInProgram;
                Boolean bContinue = false;//匹配成功
                int tmp_offset = -1;//临时的下标
                int tmp_offset_to = -1;//临时的地址
                // An entry gets an offset only when it has a program data type and is not yet in
                // SnapContains; otherwise tmp_offset stays -1 and the entry breaks the run.
                if (dt != null) if (!SnapContains.Contains(info))
                    {
                        //添加包含项
                        SnapContains.Add(info);
                        tmp_offset = info.Idx;
                        tmp_offset_to = tmp_offset;//每一次循环的地址开头都装入
                        // A 4-byte type fills two consecutive slots, so Idx 10 gives the span
                        // 10..11.
                        if (dt.SizeOf == 4) tmp_offset_to++;
                    }
                // The run grows only when the entry starts right after the previous end: with
                // ofs_prev 11, Idx 12 continues the run, but Idx 14 or an entry with no offset
                // ends it.
                if (ofs_prev >= 0 && tmp_offset >= 0 && tmp_offset == ofs_prev + 1)
                {
                    bContinue = true;
                }
                if (bContinue)
                {
                    //匹配成功，直接赋值就行
                    ofs_prev = tmp_offset_to;
                }
                else
                {
                    //匹配失败，把东西放到总地址之中去
                    generate();
                    // After flushing, the new run starts at this entry; when tmp_offset is -1 the
                    // new run stays unset and generate will ignore it.
                    llm_dts.Clear();
                    ofs_init = tmp_offset;
                    ofs_prev = tmp_offset_to;
                }
                //开始添加数据
                if (e == Enum_IValBaseType.M && info.Idx >= 200)
                {
                    //长度为DWORD类型
                    llm_dts.Add(LLM_DataType.DWORD);
                }
                else if (dt == null)
                {
                    llm_dts.Add(LLM_DataType.WORD);
                }
                else if (dt.E == Enum_IValDataType.STRING)
                {
                    llm_dts.Add(LLM_DataType.FLOAT);
                    llm_dts.Add(LLM_DataType.FLOAT);
                }
                else if (dt.E == Enum_IValDataType.BOOL)
                {
                    llm_dts.Add(LLM_DataType.BOOL);
                }
                else if (dt.SizeOf == 4)
                {
                    llm_dts.Add(LLM_DataType.DWORD);
                    llm_dts.Add(LLM_DataType.DWORD);
                }
                else
                {
                    llm_dts.Add(LLM_DataType.WORD);
                }
                // Pads the type list to the run length by repeating the last type; for example, an
                // M entry at 200 with a 4-byte type spans 200..201 but added one DWORD, so a
                // second DWORD is appended.
                if (ofs_init >= 0 && ofs_prev >= 0 && ofs_prev >= ofs_init)
                {
                    while (llm_dts.Count < ofs_prev - ofs_init + 1)
                    {
                        llm_dts.Add(llm_dts.LastOrDefault());
                    }
                }
            }
            // Flushes the last run, which the loop never closes itself.
            generate();
        }
        //添加快照视窗通过可选择性的文件
        public void AddSnapViewportWithOptionText(String text)
        {
            // A bare base type name adds its whole main and extended ranges; "NAME[min..max]" adds
            // only that range; any other text is ignored without an error.
            if (string.IsNullOrWhiteSpace(text)) return;
            text = text.Trim();
            IValSystem vs = App.VS;
            if (vs == null) return;
            IValBaseType bas = vs.GetBase(text);
            if (bas != null)
            {
                AddSnapViewport(bas.E);
                return;
            }
            Match math_valrange = Regex_ValueRange.Match(text);
            if (math_valrange.Success)
            {
                bas = vs.GetBase(math_valrange.Groups[1].Value.Trim());
                if (bas != null)
                {
                    // Both bounds must parse as int, otherwise nothing is added.
                    if (int.TryParse(math_valrange.Groups[2].Value, out int d0))
                        if (int.TryParse(math_valrange.Groups[3].Value, out int d1))
                        {
                            AddSnapViewport(bas.E, d0, d1);
                            return;
                        }
                }
            }
        }

        //执行
        public void Execute()
        {
            // Order matters here: inputs are loaded before Start, the input task begins after
            // Start, and waiting happens on this thread. Any exception ends the run and only its
            // message is printed, so no output file is written in that case.
            try
            {
                if (Sim == null) throw new Exception("找不到仿真系统(Sim)。");
                if (string.IsNullOrEmpty(Sim.DllPath)) throw new Exception("未加载程序生成的仿真库。");

                if (string.IsNullOrEmpty(OutputVarsFile))
                    throw new Exception("未指定输出文件(需加上-o \"文件路径\")");

                if (!string.IsNullOrEmpty(InputVarsFile))
                {
                    //加载文件
                    LoadInputVarsFile();
                }

                //启动仿真系统
                Sim.Start();

                //多线程输入器..开线程读取！
                CoruntimeInputs();

                //等待目标时间的流逝！
                if (!WaitAndSnaps())
                {
                    // Reached when neither SnapSpan nor a SnapTotal above 1 is set, so the run
                    // lasts EndTime with no intermediate snapshots.
                    WaitOnly();
                }

                //关闭仿真系统
                Sim.Abort();

                //最后的保存一次数据
                Snap(EndTime);

                //输出保存文件
                SaveOutputVarsFile();
            }
            catch (Exception e)
            {
                Console.WriteLine("错误：{0}", e.Message);
            }

        }



        /// <summary>
        /// 分析变量名称
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="e">变量类型</param>
        /// <param name="i">变量下标</param>
        /// <returns>正确</returns>
        private bool AnaName(String name, out Enum_IValBaseType e, out int i)
        {
            // Splits at the first digit: the prefix is parsed case-insensitively as the base type
            // and the rest as the index, so "m205" gives M and 205. Text with no digit, bad parts,
            // or any exception returns false.
            e = Enum_IValBaseType.NULL;
            i = -1;
            try
            {
                int ind_ss = -1;
                for (int p = 0; p < name.Length; p++)
                {
                    if (char.IsDigit(name[p]))
                    {
                        ind_ss = p;
                        break;
                    }
                }
                if (ind_ss < 0) return false;
                if (!Enum.TryParse(name.Substring(0, ind_ss), true, out e)) return false;
                if (!int.TryParse(name.Substring(ind_ss), out i)) return false;

                //【特殊处理】I/Q 必须是转10进制的
                switch (e)
                {
                    case Enum_IValBaseType.X:
                    case Enum_IValBaseType.Y:
                        // For X and Y, the digits are passed as text to QConverters.SXY.ToTarget
                        // and its result replaces the index.
                        i = QConverters.SXY.ToTarget(i.ToString());
                        break;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 分析变量数据类型
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="dt">数据类型</param>
        /// <returns>正确</returns>
        private bool AnaDataType(String name, out LLM_DataType dt)
        {
            // Case-insensitive enum name; Enum.TryParse also accepts numeric strings.
            return Enum.TryParse(name, true, out dt);
        }
        /// <summary>
        /// 断言变量名称正确
        /// </summary>
        /// <param name="e">变量类型</param>
        /// <param name="i">变量下标</param>
        /// <param name="defDataType">默认的数据类型</param>
        /// <returns>正确</returns>
        private bool Assert(Enum_IValBaseType e, int i, out LLM_DataType defDataType)
        {
            // Succeeds only when the index lies in the base type's main or extended range. The
            // BOOL check comes first, so a base type whose default is BOOL never reaches the
            // M-from-200 DWORD rule.
            defDataType = LLM_DataType.WORD;
            IValSystem vs = App.VS;
            if (vs == null) return false;
            IValBaseType bas = vs.GetBase(e.ToString());
            if (bas == null) return false;
            if (!bas.Contain(i) && !bas.ContainEx(i)) return false;
            //由于数据类型的不固定性，取默认的数据类型！
            if (bas.DefaultDataType.E == Enum_IValDataType.BOOL)
            {
                defDataType = LLM_DataType.BOOL;
            }
            else if (bas.E == Enum_IValBaseType.M && i >= 200)
            {
                defDataType = LLM_DataType.DWORD;
            }
            else
            {
                defDataType = LLM_DataType.WORD;
            }
            return true;
        }
        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="e">变量类型</param>
        /// <param name="i">变量下标</param>
        /// <param name="dt">数据类型</param>
        /// <param name="value">字符串值</param>
        /// <returns>操作正确</returns>
        private bool FC_Write(Enum_IValBaseType e, int i, LLM_DataType dt, String value)
        {
            // An empty value writes nothing and returns false.
            if (string.IsNullOrEmpty(value)) return false;
            if (Sim == null) return false;

            switch (dt)
            {
                case LLM_DataType.BOOL:
                    {
                        Boolean bv = false;
                        // Any text other than TRUE, ON or 1 (case-insensitive) writes false and
                        // still returns true.
                        switch (value.ToUpper())
                        {
                            case "TRUE":
                            case "ON":
                            case "1":
                                bv = true;
                                break;
                        }
                        Sim.FC_SetBoolArray(e, i, new bool[] { bv });
                        return true;
                    }
                case LLM_DataType.WORD:
                    {
                        // Signed parse first, then unsigned, so "65535" fails as short but passes
                        // as ushort and in the default unchecked context becomes -1.
                        if (!short.TryParse(value, out short sv))
                        {
                            if (!ushort.TryParse(value, out ushort usv))
                            {
                                return false;
                            }
                            else
                            {
                                sv = (short)usv;
                            }
                        }
                        Sim.FC_SetShortArray(e, i, new short[] { sv });
                        return true;
                    }
                case LLM_DataType.DWORD:
                    {
                        // Same fallback as WORD: "4294967295" is written as -1.
                        if (!int.TryParse(value, out int iv))
                        {
                            if (!uint.TryParse(value, out uint uiv))
                            {
                                return false;
                            }
                            else
                            {
                                iv = (int)uiv;
                            }
                        }
                        Sim.FC_SetIntArray(e, i, new int[] { iv });
                        return true;
                    }
                case LLM_DataType.FLOAT:
                    {
                        // float.TryParse uses the current culture for the decimal separator.
                        if (!float.TryParse(value, out float fv)) return false;
                        Sim.FC_SetFloatArray(e, i, new float[] { fv });
                        return true;
                    }
                default:
                    // Other types are rejected; the callers in this file ignore the result.
                    return false;
            }
        }


        //开始协程，输入
        private async void CoruntimeInputs()
        {
            // The await returns control to Execute at once, so inputs are written on a pool thread
            // while Execute waits and snaps.
            if (InputTimelines.Count == 0) return;
            await Task.Factory.StartNew(() =>
            {
                foreach (var v in CoruntimeInputs_Enumerator())
                {
                    CoruntimeInputs_Handle(v);
                }
            });
        }
        private IEnumerable<LLM_InputTimeline> CoruntimeInputs_Enumerator()
        {
            for (int i = 0; i < InputTimelines.Count; i++)
            {
                // Sleeps the gap to the previous entry's time, so times 100 and 300 sleep 100 then
                // 200. This relies on the sort done in LoadInputVarsFile; equal or earlier times
                // do not sleep.
                int time_0 = 0;
                int time_1 = InputTimelines[i].Time;
                if (i > 0)
                {
                    time_0 = InputTimelines[i - 1].Time;
                }
                int time_d = time_1 - time_0;
                if (time_d > 0)
                {
                    Thread.Sleep(time_d);
                }
                yield return InputTimelines[i];
            }
        }
        private void CoruntimeInputs_Handle(LLM_InputTimeline timeline)
        {
            foreach (var v in timeline.Variables)
            {
                FC_Write(v.Bas, v.Idx, v.Dat, v.Value);
            }
        }

        //等待：带快照
        private bool WaitAndSnaps()
        {
            // SnapSpan mode snaps every span and clips the last one, so EndTime 2000 and span 600
            // snap at 600, 1200, 1800 and 2000. With SnapTotal 2 it stops after 1200 and sleeps
            // the remaining 800.
            if (SnapSpan!=null)
            {
                int time = 0;//当前时间
                int count = 0;//当前快照数
                while (time < EndTime)
                {
                    int span = Math.Min(EndTime - time, SnapSpan.Value);
                    Thread.Sleep(span);
                    time += span;
                    Snap(time);
                    count++;
                    if (SnapTotal != null)
                    {
                        if (count >= SnapTotal.Value)
                        {
                            break;
                        }
                    }
                }
                if (time < EndTime)
                {
                    Thread.Sleep(EndTime - time);
                }
                return true;
            }
            else if(SnapTotal!=null)
            {
                // SnapTotal-only mode splits EndTime evenly: total 4 gives span 500 and snaps at
                // 500, 1000 and 1500, then sleeps 500 more before the final snapshot. Integer
                // division drops the remainder, so total 3 sleeps 3 × 666 = 1998.
                if (SnapTotal.Value > 1)
                {
                    int span = EndTime / SnapTotal.Value;
                    for (int i = 1; i < SnapTotal; i++)
                    {
                        Thread.Sleep(span);
                        Snap(i * span);
                    }
                    Thread.Sleep(span);
                    return true;
                }
            }
            return false;
        }

        //等待：简单模式
        private bool WaitOnly()
        {
            Thread.Sleep(EndTime);
            return true;
        }

        //操作：快照
        private void Snap(int time)
        {
            // One time is added here and one record per viewport below. The DWord array is checked
            // first, then Word, then Bool, and its length sets how many values are read from
            // OffsetMin.
            if (Sim == null) return;
            SnapTimelines.Add(time);

            foreach (var view in SnapViewports)
            {
                //根据数据集的不同
                if (view.DWordData != null)
                {
                    // A fresh array per call, so each record keeps its own values; the viewport's
                    // data array only provides the length.
                    int[] values = new int[view.DWordData.Length];
                    Sim.FC_IntArray(view.Bas.E, view.OffsetMin, values);
                    view.Records.Add(values);
                }
                else if (view.WordData != null)
                {
                    short[] values = new short[view.WordData.Length];
                    Sim.FC_ShortArray(view.Bas.E, view.OffsetMin, values);
                    view.Records.Add(values);
                }
                else if (view.BoolData != null)
                {
                    bool[] values = new bool[view.BoolData.Length];
                    Sim.FC_BoolArray(view.Bas.E, view.OffsetMin, values);
                    view.Records.Add(values);
                }
            }
        }

        //函数-读取输入变量文件
        private void LoadInputVarsFile()
        {
            // The root must be an array of timeline objects; a reader error is rethrown with the
            // file name, and an empty root leaves the timelines unsorted and unchanged.
            using (StreamReader sr = new StreamReader(InputVarsFile))
            {
                using (JsonTextReader jr = new JsonTextReader(sr))
                {
                    if (jr.Error != null)
                        throw new Exception(String.Format("{0} : {1}", Path.GetFileName(InputVarsFile), jr.Error.ToString()));
                    var jo = jr.GetRootObject();
                    JsonTextReader.JsonObject jos = null;
                    if (jo == null) return;
                    while (jo.NextArrayItem(out jos))
                    {
                        LoadInputTimeline(jos);
                    }
                }
            }
            // List.Sort is not stable, so entries with equal times may change order.
            InputTimelines.Sort((_t0, _t1) =>//输入队列总是要按时间排序的
            {
                return _t0.Time.CompareTo(_t1.Time);
            });
        }
        private void LoadInputTimeline(JsonTextReader.JsonObject jo)
        {
            string key = null;
            JsonTextReader.JsonObject val = null;

            //准备添加数据
            LLM_InputTimeline timeline = new LLM_InputTimeline();
            // Added before parsing, so an object with no usable keys still becomes an empty
            // timeline at time 0.
            InputTimelines.Add(timeline);

            while (jo.NextProperty(out key, out val))
            {
                // Keys are trimmed and case-insensitive; unknown keys are ignored.
                switch (key.ToUpper().Trim())
                {
                    case "TIME":
                        // A failed parse leaves Time at 0, because int.TryParse sets its out value
                        // to 0.
                        int.TryParse(val.Value(), out timeline.Time);
                        break;
                    case "COMMENT":
                        timeline.Comment = val.Value();
                        break;
                    case "INPUTS":
                        JsonTextReader.JsonObject joi = null;
                        while (val.NextArrayItem(out joi))
                        {
                            LoadInputVar(joi, timeline);
                        }
                        break;
                }
            }

        }
        private void LoadInputVar(JsonTextReader.JsonObject jo, LLM_InputTimeline timeline)
        {
            //变量名称
            JsonTextReader.JsonObject varJo;
            // Each input is an array of name, value and an optional data type, such as
            // ["M205","123","WORD"]. A missing name or value, a bad name or an index out of range
            // drops the input silently.
            if (!jo.NextArrayItem(out varJo)) return;
            JsonTextReader.JsonObject valueJo;
            if (!jo.NextArrayItem(out valueJo)) return;

            Boolean b_assert_name = AnaName(varJo.Value(), out Enum_IValBaseType bas, out int idx);
            if (!b_assert_name) return;
            Boolean b_assert = Assert(bas, idx, out LLM_DataType def_dt);
            if (!b_assert) return;

            //尝试获取资料类型
            JsonTextReader.JsonObject dtJo;
            // A missing or unparsable type keeps the default chosen by Assert.
            if (jo.NextArrayItem(out dtJo) && AnaDataType(dtJo.Value(), out LLM_DataType dt))
            {
                def_dt = dt;
            }

            //真正地添加
            LLM_InputTimeline.Variable v;
            // Variable is a struct, since its fields are assigned on an unassigned local.
            v.Bas = bas;
            v.Idx = idx;
            v.Dat = def_dt;
            v.Value = valueJo.Value();
            timeline.Variables.Add(v);
        }

        //函数-保存输出变量文件
        private void SaveOutputVarsFile()
        {
            // Overwrites any existing file and writes one object per snapshot time.
            using (StreamWriter sw = new StreamWriter(OutputVarsFile, false))
            {
                using (JsonTextWriter jw = new JsonTextWriter(sw))
                {
                    jw.WriteStartArray(true);

                    for (int i = 0; i < SnapTimelines.Count; i++)
                    {
                        jw.WriteStartObject(true);
                        //输出时间线
                        SaveSnapTimeline(jw, i);
                        jw.WriteEndObject(true);
                    }

                    jw.WriteEndArray(true);
                }
            }
        }
        private void SaveSnapTimeline(JsonTextWriter jw, int index)
        {
            // Out-of-range indexes write nothing, which would leave the surrounding object empty.
            if (index < 0) return;
            if (index >= SnapTimelines.Count) return;
            jw.WritePropertyName("time");
            // The time is written as a string value.
            jw.WriteValue(SnapTimelines[index].ToString(), true);
            jw.WritePropertyName("values");
            jw.WriteStartArray(true);
            //values
            foreach (LLM_ValRange v in SnapViewports)
            {
                SaveSnapRecord(jw, index, v);
            }
            //end
            jw.WriteEndArray(true);
        }
    }
}
