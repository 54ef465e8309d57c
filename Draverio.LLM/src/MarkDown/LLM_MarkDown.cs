/*
 * Turns the lines of an AI model's streamed Markdown answer into document objects and drives the
 * program editors while those lines arrive. CreateObject looks at a trimmed line and either starts
 * an IL block, a C block or a JSON annotation block, or consumes a section marker. ContinueObject
 * then feeds each later line into the open block until an end pattern or a marker closes it, and
 * returns an empty object in its place. Marker lines raise HeadlineCatched and hold the parsing
 * thread while Waiting stays true. Before an editor is opened on the GUI dispatcher,
 * WaitForPaused_AllEditors polls the active ladder and function-block editors until their AI
 * activity is paused.
 */
using Draverio.LLM.Gens;
using Draverio.LLM.MarkDown.Json;
using Draverio.LLM.Pythons;
using Draverio.LLM.Stls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Draverio.Common;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.MarkDown.Core;
using Draverio.Common.Programs.STLs;



namespace Draverio.LLM.MarkDown
{
    /// <summary>
    /// LLM MarkDown 处理器
    /// </summary>
    public class LLM_MarkDown : MMDTP
    {
        /// <summary>
        /// Rewrites text in place, replacing each regex match with its entry from
        /// OPENAI_replace_words and leaving matches without an entry unchanged. It returns the
        /// number of matches found, not the number actually replaced. Example: with an entry
        /// mapping "foo" to "bar" and a regex matching only "foo", "a foo b" becomes "a bar b" and
        /// the result is 1.
        /// </summary>
        public static int Statics_ReplaceWords(ref string text)
        {
            // Runs before the shared regex is read, because the loop below uses
            // OPENAI_replace_regex straight away.
            LLM_Python.OPENAI_replace_regex_MakeSure();
            int valueCount = 0;

            // lastIndex marks the end of the last consumed match. Each search starts there, so
            // text between matches is copied unchanged and matches never overlap.
            int lastIndex = 0;
            Match match;
            StringBuilder sb = new StringBuilder();
            while ((match = LLM_Python.OPENAI_replace_regex.Match(text, lastIndex)).Success)
            {
                int index = match.Index;
                // Copies the unmatched gap before this match; this is skipped when two matches are
                // adjacent.
                if (index > lastIndex)
                {
                    sb.Append(text.Substring(lastIndex, index - lastIndex));
                }

                string key = match.Value;

                if (!LLM_Python.OPENAI_replace_words.TryGetValue(key, out string replacement))
                {
                    sb.Append(key);
                }
                else
                {
                    sb.Append(replacement);
                }

                // Moves past the match. valueCount counts every match, including keys that were
                // left as they were.
                lastIndex = match.Index + match.Length;
                valueCount++;
            }

            // Appends whatever follows the last match, or the whole text when nothing matched.
            if (lastIndex < text.Length)
            {
                sb.Append(text.Substring(lastIndex));
            }

            // The ref parameter is overwritten even when no match was found, in which case it gets
            // an equal string.
            text = sb.ToString();
            return valueCount;
        }

        /// <summary>
        /// 是否等待 AI 继续动作
        /// </summary>
        protected bool waiting = false;
        /// <summary>
        /// 实时程序生成器
        /// </summary>
        protected LLM_GenILProgram_RealTime_Exec realtimecoder;
        /// <summary>
        /// 实时软元件注解生成器
        /// </summary>
        protected LLM_GenValueComments_RealTime_Exec realtimecommentor;
        /// <summary>
        /// 实时程序修复器
        /// </summary>
        protected LLM_FixILError_RealTime_Exec realtimefixer;
        /// <summary>
        /// 实时 C 程序生成器
        /// </summary>
        protected LLM_GenCProgram_RealTime_Exec realtimecoderc;

        /// <summary>
        /// Starts with Waiting false and all four real-time helpers null, so CreateObject opens no
        /// editors until the properties are set.
        /// </summary>
        public LLM_MarkDown()
        {
        }

        /// <summary>
        /// 标题捕获时
        /// </summary>
        public event LLM_MD_HeadlineEventHandler HeadlineCatched;

        /// <summary>
        /// 是否等待 AI 继续动作
        /// </summary>
        public bool Waiting 
        {
            // Read in 100 ms polling loops whenever a marker line is handled. While it is true,
            // the parsing thread stays in those loops until it is set false again.
            get => waiting;
            set => waiting = value;
        }

        /// <summary>
        /// 实时程序生成器
        /// </summary>
        public LLM_GenILProgram_RealTime_Exec RealTimeCoder
        {
            get => realtimecoder;
            set => realtimecoder = value;
        }
        /// <summary>
        /// 实时软元件注解生成器
        /// </summary>
        public LLM_GenValueComments_RealTime_Exec RealTimeCommentor
        {
            // Copied into each new IL block. When it is enabled and not yet first-executed,
            // CreateObject runs its Exec once, and ContinueObject passes every parsed instruction
            // to its Match.
            get => realtimecommentor;
            set => realtimecommentor = value;
        }
        /// <summary>
        /// 实时程序修复器
        /// </summary>
        public LLM_FixILError_RealTime_Exec RealTimeFixer
        {
            // Copied into each new IL block. When it is enabled, its first error unit decides
            // which ladder is opened in fix mode. While it is set, pending stack-protection
            // instructions are not added to the block.
            get => realtimefixer;
            set => realtimefixer = value;
        }
        /// <summary>
        /// 实时 C 程序生成器
        /// </summary>
        public LLM_GenCProgram_RealTime_Exec RealTimeCoderC
        {
            get => realtimecoderc;
            set => realtimecoderc = value;
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="text"></param>
        /// <param name="rawtext"></param>
        /// <returns></returns>
        public MMDTPObject CreateObject(MMDInline parent, string text, string rawtext)
        {
            // Blank or whitespace lines start nothing and yield null. Every test below compares
            // the trimmed text, and rawtext is not used in this method.
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            text = text.Trim();

            #region 标题

            // Section markers, including the think tags, are exact whole-line matches. They raise
            // HeadlineCatched, then the thread sleeps in 100 ms steps for as long as Waiting is
            // true. An empty object is returned so the marker is not rendered as content.
            if (text == "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "==== 以下为本次生成的统计数据（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "<think>" || text == "</think>")
            {
                this.HeadlineCatched?.Invoke(this, new LLM_MD_HeadlineEventArgs(text));
                while (this.Waiting)
                {
                    Thread.Sleep(100);
                }
                return new LLM_MD_Empty(parent);
            }
            #endregion

            #region IL 程序

            // An IL block start receives all three IL helpers before any of them acts, so the new
            // block carries them into ContinueObject.
            if (LLM_MD_IL.Regex_IL_Start.Match(text).Success)
            {
                LLM_MD_IL il = new LLM_MD_IL(parent);
                il.RealTimeCoder = this.RealTimeCoder;
                il.RealTimeCommentor = this.RealTimeCommentor;
                il.RealTimeFixer = this.RealTimeFixer;


                if (il.RealTimeCoder != null && il.RealTimeCoder.IsEnabled)
                {
                    try
                    {
                        // Each editor step catches and logs its own errors. A failure to locate
                        // the network or open its editor therefore still returns the IL block, and
                        // parsing continues.
                        var stlnet = LLM_GenILProgram_Exec.DetermineNetwork(il.RealTimeCoder.Todo);
                        if (stlnet != null)
                        {
                            var lad = stlnet.Parent.Lad;
                            // Waits on this thread until the active ladder and function-block
                            // editors report their AI paused, then switches to the GUI dispatcher
                            // to show the ladder.
                            this.WaitForPaused_AllEditors();
                            App.MW.DispatcherInvoke(() =>
                            {
                                try
                                {
                                    // AI_ActivityChecking is turned off only around Item_Show. It
                                    // is back on before the newly active ladder view starts AI
                                    // generation.
                                    App.MW.MainTab.AI_ActivityChecking = false;
                                    App.MW.MainTab.Item_Show(lad);
                                    App.MW.MainTab.AI_ActivityChecking = true;

                                    App.LV.ActivedItem?.StartAI(Enum_LadViewAIGeneration.Generate);
                                }
                                catch (Exception err)
                                {
                                    App.Log.WriteDate("实时生成模式下，打开编辑器（AI生成模式）时出错：");
                                    App.Log.WriteLine(err.Message);
                                    App.Log.WriteLine(err.StackTrace);

                                }
                            }
                            );
                        }
                    }
                    catch (Exception err)
                    {
                        App.Log.WriteDate("实时生成模式下，获取生成位置时出错：");
                        App.Log.WriteLine(err.Message);
                        App.Log.WriteLine(err.StackTrace);
                    }
                }

                if (il.RealTimeFixer != null && il.RealTimeFixer.IsEnabled)
                {
                    //尝试打开编辑器
                    //要修复梯形图的情况下
                    try
                    {
                        // The fix target is the ladder that owns the first error unit's network; a
                        // null network skips the editor step.
                        var unit1 = il.RealTimeFixer.ErrorUnits.FirstOrDefault();
                        var stlnet = unit1.Parent;
                        if (stlnet != null)
                        {
                            var lad = stlnet.Parent;
                            this.WaitForPaused_AllEditors();
                            App.MW.DispatcherInvoke(() =>
                            {
                                try
                                {
                                    App.MW.MainTab.AI_ActivityChecking = false;
                                    App.MW.MainTab.Item_Show(lad);
                                    App.MW.MainTab.AI_ActivityChecking = true;

                                    // Starts the now active ladder view in fix mode once the
                                    // ladder has been shown.
                                    App.LV.ActivedItem.StartAI(Enum_LadViewAIGeneration.Fix);
                                }
                                catch (Exception err)
                                {
                                    App.Log.WriteDate("实时修复模式下，打开编辑器（AI修复模式）时出错：");
                                    App.Log.WriteLine(err.Message);
                                    App.Log.WriteLine(err.StackTrace);

                                }
                            }
                            );
                        }
                    }
                    catch (Exception err)
                    {
                        App.Log.WriteDate("实时修复模式下，获取修复位置时出错：");
                        App.Log.WriteLine(err.Message);
                        App.Log.WriteLine(err.StackTrace);
                    }
                }

                // The commentor's Exec runs here only while its FirstExexcuted is false. A failure
                // is logged and the block is still returned.
                if (il.RealTimeCommentor != null && il.RealTimeCommentor.IsEnabled && !il.RealTimeCommentor.FirstExexcuted)
                {
                    try
                    {
                        il.RealTimeCommentor.Exec();
                    }
                    catch (Exception err)
                    {
                        App.Log.WriteDate("实时生成模式下，读取软元件注解表时出错：");
                        App.Log.WriteLine(err.Message);
                        App.Log.WriteLine(err.StackTrace);
                    }
                }


                return il;
            }
            #endregion

            #region 程序
            // A C block gets only the C program generator; the IL helpers are not used here.
            if (LLM_MD_C.Regex_C_Start.Match(text).Success)
            {
                LLM_MD_C c = new LLM_MD_C(parent);
                c.RealTimeCoder = this.RealTimeCoderC;
                if (c.RealTimeCoder != null && c.RealTimeCoder.IsEnabled)
                {
                    //尝试打开编辑器



                    this.WaitForPaused_AllEditors();

                    // With MultiGens set, the target is found by name. FindLastFbkFileName reads a
                    // program name from parent, and the function block in MultiGens with exactly
                    // that name becomes C_Target.
                    if (c.RealTimeCoder.MultiGens != null)
                    {
                        //在批量生成模式
                        try
                        {
                            string fbk_name = c.FindLastFbkFileName(parent);
                            if (string.IsNullOrEmpty(fbk_name))
                            {
                                throw new Exception("找不到此程序的名称标识。");
                            }
                            IFuncBlock fbk = c.RealTimeCoder.MultiGens.FirstOrDefault(_fbk => _fbk.Name == fbk_name);
                            if (fbk == null)
                            {
                                throw new Exception($"找不到函数功能块 {fbk_name}");
                            }
                            c.RealTimeCoder.C_Target = fbk;
                        }
                        catch (Exception err)
                        {
                            App.Log.WriteDate("批量生成模式下，获取生成位置时出错：");
                            App.Log.WriteLine(err.Message);
                            App.Log.WriteLine(err.StackTrace);

                            // A missing name or an unmatched block is logged, and C_Target is
                            // reset to null. The editor step below is then skipped instead of
                            // reusing a target left by an earlier block.
                            c.RealTimeCoder.C_Target = null;
                        }
                        try
                        {
                            var fbk = c.RealTimeCoder.C_Target;
                            if (fbk != null)
                            {
                                // Shows the function block and starts AI on the active
                                // function-block view, passing that block.
                                App.MW.DispatcherInvoke(() =>
                                {
                                    try
                                    {
                                        App.MW.MainTab.AI_ActivityChecking = false;
                                        App.MW.MainTab.Item_Show(fbk);
                                        App.MW.MainTab.AI_ActivityChecking = true;

                                        App.FV.ActivedItem?.StartAI(fbk);
                                    }
                                    catch (Exception err)
                                    {
                                        App.Log.WriteDate("批量生成模式下，打开编辑器（AI生成模式）时出错：");
                                        App.Log.WriteLine(err.Message);
                                        App.Log.WriteLine(err.StackTrace);
                                    }
                                }
                                );

                            }
                        }
                        catch (Exception err)
                        {
                            App.Log.WriteDate("批量生成模式下，打开编辑器（AI生成模式）时出错：");
                            App.Log.WriteLine(err.Message);
                            App.Log.WriteLine(err.StackTrace);
                        }
                    }
                    else
                    {
                        try
                        {
                            var fr = c.RealTimeCoder;
                            var func = LLM_GenCProgram_Exec.DetermineFunction(fr.Todo);
                            if (func != null)
                            {
                                var fbk = func.Parent;
                                App.MW.DispatcherInvoke(() =>
                                {
                                    try
                                    {
                                        App.MW.MainTab.AI_ActivityChecking = false;
                                        App.MW.MainTab.Item_Show(fbk);
                                        App.MW.MainTab.AI_ActivityChecking = true;

                                        App.FV.ActivedItem?.StartAI(func);

                                    }
                                    catch (Exception err)
                                    {
                                        App.Log.WriteDate("实时生成模式下，打开编辑器（AI生成模式）时出错：");
                                        App.Log.WriteLine(err.Message);
                                        App.Log.WriteLine(err.StackTrace);

                                    }
                                });
                            }
                        }
                        catch (Exception err)
                        {
                            App.Log.WriteDate("实时生成模式下，获取生成位置时出错：");
                            App.Log.WriteLine(err.Message);
                            App.Log.WriteLine(err.StackTrace);
                        }
                    }

                }
                return c;
            }
            #endregion

            #region Json
            // JSON annotation blocks need no helper and open no editor.
            if (LLM_MD_Json.Regex_Json_Start.Match(text).Success)
            {
                return new LLM_MD_Json(parent);
            }
            #endregion

            // Any other line starts no object and yields null.
            return null;
        }
        /// <summary>
        /// 继续对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="text"></param>
        /// <param name="rawtext"></param>
        /// <returns>如果不符合格式，返回 null</returns>
        public MMDTPObject ContinueObject(MMDTPObject obj, string text, string rawtext)
        {
            #region 如果是 IL 程序
            // For IL lines, blank lines keep the block open and unchanged; other lines are trimmed
            // first.
            if (obj is LLM_MD_IL)
            {
                LLM_MD_IL il = (LLM_MD_IL)obj;
                if (string.IsNullOrWhiteSpace(text))
                {
                    return il;
                }
                text = text.Trim();

                // The end pattern closes the block. TailProtect runs before the generator's final
                // Exec, AtEnd is set, and an empty object takes over so that later lines go to
                // CreateObject again.
                if (LLM_MD_IL.Regex_IL_End.Match(text).Success)
                {
                    il.TailProtect();
                    il.RealTimeCoder?.Exec();
                    il.AtEnd = true;
                    return new LLM_MD_Empty(il.Parent);
                }

                // A marker inside an unterminated IL block closes it the same way as the end
                // pattern. The marker is then handled as in CreateObject.
                if ( text == "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "==== 以下为本次生成的统计数据（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "<think>" || text == "</think>")
                {
                    il.TailProtect();
                    il.RealTimeCoder?.Exec();
                    il.AtEnd = true;
                    this.HeadlineCatched?.Invoke(this, new LLM_MD_HeadlineEventArgs(text));
                    while (this.Waiting)
                    {
                        Thread.Sleep(100);
                    }
                    return new LLM_MD_Empty(obj.Parent);
                }

                bool isInstruction = false;
                // A line counts as an instruction when it starts with a letter, or when its first
                // space- or tab-separated token is a key of LLM_StlFixer.Renames. For example, "LD
                // X0" passes on its first letter.
                if (char.IsUpper(text[0]) || char.IsLower(text[0]))
                {
                    // 有可能是指令
                    isInstruction = true;
                }
                string[] ss = text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (ss.Length > 0)
                {
                    if (LLM_StlFixer.Renames.ContainsKey(ss[0]))
                    {
                        // 是指令
                        isInstruction = true;
                    }
                }
                // Non-instruction lines run the generator's Exec and then collect in Preline,
                // which is attached to the next instruction.
                if (!isInstruction)
                {
                    il.RealTimeCoder?.Exec();

                    il.Preline.AppendLine(text);
                }
                else
                {
                    //是一个指令
                    // 启用“省流”模式，上一次的栈已经用不到了。
                    if (il.Preline.Length > 0 && !string.IsNullOrWhiteSpace(il.Preline.ToString()))
                    {
                        il.Stacks.Clear();
                        il.MStacks.Clear();
                    }
                    LLM_MD_IL_Inst inst = il.ParseInstruction(text);
                    List<LLM_MD_IL_Inst> insts = new List<LLM_MD_IL_Inst>();
                    // Pending InstForStackProts are put ahead of the parsed instruction only when
                    // no fixer is set. The pending list is cleared in either case.
                    if (il.RealTimeFixer == null)
                    {
                        insts.AddRange(il.InstForStackProts);
                    }
                    insts.Add(inst);
                    il.InstForStackProts.Clear();
                    // Null entries, such as a null result from ParseInstruction, are skipped.
                    // Preline is cleared after the first non-null entry takes it, so only that
                    // entry carries the collected lines and later ones get an empty string.
                    foreach (LLM_MD_IL_Inst one in insts)
                    {
                        if (one != null)
                        {
                            one.Preline = il.Preline.ToString();
                            il.Preline.Clear();
                            il.Insts.Add(one);
                            il.RealTimeCommentor?.Match(one);
                        }
                    }
                    
                    // The fixer runs after every instruction line, once the new instructions are
                    // in Insts.
                    il.RealTimeFixer?.Exec();
                    
                }
                return il;
            }
            #endregion

            #region 如果是 C 程序
            // C lines are not trimmed, so the end pattern and the marker comparisons see the text
            // as passed. rawtext is what gets stored, so indentation is kept.
            if (obj is LLM_MD_C)
            {
                LLM_MD_C c = (LLM_MD_C)obj;
                if (string.IsNullOrWhiteSpace(text))
                {
                    return c;
                }

                if (LLM_MD_C.Regex_C_End.Match(text).Success)
                {
                    // Closing runs the generator's Exec before AtEnd is set and an empty object
                    // replaces the block.
                    c.RealTimeCoder?.Exec();
                    c.AtEnd = true;
                    return new LLM_MD_Empty(c.Parent);
                }
                if (text == "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "==== 以下为本次生成的统计数据（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "<think>" || text == "</think>")
                {
                    c.RealTimeCoder?.Exec();
                    c.AtEnd = true;
                    this.HeadlineCatched?.Invoke(this, new LLM_MD_HeadlineEventArgs(text));
                    while (this.Waiting)
                    {
                        Thread.Sleep(100);
                    }
                    return new LLM_MD_Empty(obj.Parent);
                }
                // Any other non-blank line becomes a code line of the C block.
                c.CodeBox.Lines.Add(rawtext);
                return c;
            }
            #endregion

            #region 如果是注解表
            // JSON lines follow the same close rules as C lines, without any generator call;
            // content lines are appended raw.
            if (obj is LLM_MD_Json)
            {
                LLM_MD_Json c = (LLM_MD_Json)obj;
                if (string.IsNullOrWhiteSpace(text))
                {
                    return c;
                }

                if (LLM_MD_Json.Regex_Json_End.Match(text).Success)
                {
                    c.AtEnd = true;
                    return new LLM_MD_Empty(c.Parent);
                }
                if (text == "==== 以下为深度思考的内容（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "==== 以下为最终给出的答案（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "==== 以下为本次生成的统计数据（仅这一行是给上位软件识别的开头标识行，不是AI生成的内容） ====" ||
                text == "<think>" || text == "</think>")
                {
                    c.AtEnd = true;
                    this.HeadlineCatched?.Invoke(this, new LLM_MD_HeadlineEventArgs(text));
                    while (this.Waiting)
                    {
                        Thread.Sleep(100);
                    }
                    return new LLM_MD_Empty(obj.Parent);
                }
                c.AppendLine(rawtext);
                return c;
            }
            #endregion

            // Objects of any other type are not continued and yield null.
            return null;
        }
        /// <summary>
        /// 替换单词
        /// </summary>
        /// <param name="text"></param>
        /// <returns>返回被更换的数量</returns>
        public int ReplaceWords(ref string text)
        {
            // Instance entry point for the shared static replacement; the count it returns is made
            // by Statics_ReplaceWords.
            return Statics_ReplaceWords(ref text);
        }

        /// <summary>
        /// 等待所有编辑器停止 AI 动作
        /// </summary>
        /// <returns>是否成功</returns>
        protected bool WaitForPaused_AllEditors()
        {
            // Both waits run in order, and the result is false if either of them failed. A failed
            // ladder wait does not skip the function-block wait.
            bool flag = true;

            if (!this.WaitForPaused_LadView())
            {
                flag = false;
            }
            if (!this.WaitForPaused_FuncBlockView())
            {
                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// 等待梯形图编辑页停止 AI 动作
        /// <para>线程需要自行转移到 GUI 线程</para>
        /// </summary>
        /// <returns></returns>
        protected bool WaitForPaused_LadView()
        {
            try
            {
                // The active view is read once, so the loop keeps polling this view even if
                // another becomes active. With no active view there is nothing to wait for, and
                // the result is true.
                var lv = App.LV.ActivedItem;
                if (lv == null)
                {
                    return true;
                }
                bool IsPaused = false;
                while (true)
                {
                    // IsAIPausing is queried through the view's dispatcher, and the calling thread
                    // sleeps 100 ms between queries. The loop has no timeout and ends only when
                    // the view reports paused.
                    IsPaused = lv.Dispatcher.Invoke(() =>
                    {
                        return lv.IsAIPausing();
                    });
                    if (IsPaused) break;
                    Thread.Sleep(100);
                }
                return true;
            }
            catch
            {
                // Any exception, including one from the dispatcher call, ends the wait and reports
                // false.
                return false;
            }

        }
        /// <summary>
        /// 等待函数功能块编辑页停止 AI 动作
        /// <para>线程需要自行转移到 GUI 线程</para>
        /// </summary>
        /// <returns></returns>
        protected bool WaitForPaused_FuncBlockView()
        {
            try
            {
                // Same polling as the ladder wait, but against the active function-block view.
                var lv = App.FV.ActivedItem;
                if (lv == null)
                {
                    return true;
                }
                bool IsPaused = false;
                while (true)
                {
                    IsPaused = lv.Dispatcher.Invoke(() =>
                    {
                        return lv.IsAIPausing();
                    });
                    if (IsPaused) break;
                    Thread.Sleep(100);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
