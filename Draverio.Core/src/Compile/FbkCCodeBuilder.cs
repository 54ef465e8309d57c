/*
 * Generates C source for a project's function blocks into a StreamWriter, for download or for
 * simulation. A full pass runs WriteHead, then WriteFinal for each block, then WriteTail. The head
 * writes includes, macro-list blocks, register externs, the structs and typedefs taken out of
 * every block, and a prototype for each function. It also stores each block's blanked code as its
 * Prehead for the body pass. Every write counts newlines, so block, prehead and prototype records
 * can map output lines back to source lines.
 */
using Draverio.Common;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.Ladders.LadExs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Draverio.Core.Compile
{
    public class FbkCCodeBuilder
    {
        private IProject project;

        /// <summary>
        /// Output target; Close closes it.
        /// </summary>
        private StreamWriter sw;
        /// <summary>
        /// Tab depth that WriteLine writes after each newline.
        /// </summary>
        private int level;
        /// <summary>
        /// Count of '\n' written so far, which is the zero-based output line used for CLineStart
        /// and for the prehead and prototype line records.
        /// </summary>
        private int linecount;
        /// <summary>
        /// Selects simulation text: ConvertCType also drops "_ci_" and function bodies go through
        /// FuncExch. Set by WriteHead and WriteSimu(IFuncBlock), and cleared at the end of each.
        /// </summary>
        private bool issimu;

        public static string ConvertSimu(string text)
        {
            text = text.Replace("_ci_", "");
            return text;
        }
        /// <summary>
        /// Replaces by substring, so the keywords change inside longer names too: "DWORD" becomes
        /// "D_WORD", which matches the DW define in WriteHead. CI_FLOAT is swapped to a placeholder
        /// first and restored last, so it does not become CI__FLOAT. Example: "WORD a; CI_FLOAT b;"
        /// gives "_WORD a; CI_FLOAT b;".
        /// </summary>
        public static string ConvertCType(string text, bool issimu)
        {
            text = text.Replace("BIT", "_BIT");
            text = text.Replace("WORD", "_WORD");
            text = text.Replace("CI_FLOAT", "&#$NO_REPLACE_KEY&^%1([~");
            text = text.Replace("FLOAT", "_FLOAT");
            text = text.Replace("&#$NO_REPLACE_KEY&^%1([~", "CI_FLOAT");
            if (issimu)
            {
                text = ConvertSimu(text);
            }
            return text;
        }
        /// <summary>
        /// Undoes the underscore prefixes of ConvertCType and guards CI_FLOAT the same way; text
        /// removed by ConvertSimu is not put back.
        /// </summary>
        public static string ConvertCTypeBack(string text, bool issimu)
        {
            text = text.Replace("_BIT", "BIT");
            text = text.Replace("_WORD", "WORD");
            text = text.Replace("CI_FLOAT", "&#$NO_REPLACE_KEY&^%1([~");
            text = text.Replace("_FLOAT", "FLOAT");
            text = text.Replace("&#$NO_REPLACE_KEY&^%1([~", "CI_FLOAT");
            return text;
        }

        public FbkCCodeBuilder(IProject _project, StreamWriter _sw)
        {
            this.project = _project;
            this.sw = _sw;
            this.level = 0;
            this.linecount = 0;
        }
        public IProject Project { get { return this.project; } }
        public int Level { get { return this.level; } set { this.level = value; } }
        public int LineCount { get { return this.linecount; } }

        public bool IsSimu { get { return this.issimu; } }

        public void Write(string text)
        {
            this.sw.Write(text);
            this.linecount += text.Count(c => c == '\n');
        }
        /// <summary>
        /// Only newlines in the format string are counted; newlines that arrive through args are
        /// written but not added to LineCount.
        /// </summary>
        public void Write(string format, params object[] args)
        {
            this.sw.Write(format, args);
            this.linecount += format.Count(c => c == '\n');
        }
        /// <summary>
        /// A line's indentation is written right after the line break, at the Level current then. A
        /// Level change made after this call shows only from the line after the next newline.
        /// </summary>
        public void WriteLine()
        {
            this.sw.WriteLine();
            this.linecount++;
            if (this.level > 0)
            {
                this.sw.Write(new string('\t', this.level));
            }
        }
        public void WriteLine(int leveldelta)
        {
            this.Level += leveldelta;
            this.WriteLine();
        }
        public void WriteLine(string text)
        {
            this.Write(text);
            this.WriteLine();
        }
        public void WriteLine(string format, params object[] args)
        {
            this.Write(format, args);
            this.WriteLine();
        }

        /// <summary>
        /// Writes one block's body with source line positions preserved. It walks the functions in
        /// order and writes the text between them through ConvertCType. Attribute text is replaced
        /// by the same number of newlines. Each body is rewritten by its attribute: Routine keeps
        /// only braces and line breaks, Simplify expands register names, and any other body goes
        /// through ConvertCType. Uses the Prehead code that WriteHead set, when there is one, so
        /// structs and typedefs already written in the head show here only as blank space.
        /// </summary>
        public void WriteFinal(FuncBlock fbk)
        {
            string code = fbk.Prehead?.Code ?? fbk.Code;
            IList<IFunc> funcs = null;
            int index = 0;
            // The function list is read through App.MW.DispatcherInvoke; the positions it returns
            // are offsets into code.
            App.MW.DispatcherInvoke(() =>
            {
                funcs = fbk.ToList();  //some indexes may changed if code formated.
            });
            foreach (IFunc func in funcs)
            {
                // Attribute text is dropped but its line breaks are kept: an attribute containing
                // one newline becomes a single "\n", so later lines keep their numbers.
                if (func.AttrIndex >= 0 && func.AttrLength > 0)
                {
                    if (index < func.AttrIndex) this.Write(ConvertCType(code.SafeSub(index, func.AttrIndex - index), this.IsSimu));
                    this.Write(new string('\n', code.SafeSub(func.AttrIndex, func.AttrLength).Count(c => c == '\n')));
                    index = func.AttrIndex + func.AttrLength;
                }
                // Gap text is written only while index is behind the function's start, so no text
                // is written twice.
                if (index < func.Index) this.Write(ConvertCType(code.SafeSub(index, func.Index - index), this.IsSimu));

                index = func.Index;
                string text = code.SafeSub(index, func.Length);
                // Routine takes precedence over Simplify when a function has both.
                if (func.Attributes.FirstOrDefault(attr => attr.Name.Equals("Routine")) != null)
                {
                    text = ConvertFlowerContainsEmptyLines(text);
                }
                else if (func.Attributes.FirstOrDefault(attr => attr.Name.Equals("Simplify")) != null)
                {
                    text = this.ConvertSimplify(text);
                }
                else
                {
                    text = ConvertCType(text, this.IsSimu);
                }
                if (this.IsSimu)
                {
                    text = App.MC.Sim.FuncExch.Exchange(text);
                }
                this.Write(text);
                index = func.Index + func.Length;
            }
            // Writes the code after the last function, then two line breaks to separate this block
            // from the next.
            if (index < code.Length) this.Write(ConvertCType(code.SafeSub(index), this.IsSimu));
            this.WriteLine();
            this.WriteLine();
        }
        /// <summary>
        /// IsSimu is true while this block is written, as in the simulation head, for the
        /// ConvertCType calls inside WriteFinal.
        /// </summary>
        public void WriteSimu(IFuncBlock fbk)
        {
            this.issimu = true;
            this.WriteFinal((FuncBlock)fbk);
            this.issimu = false;
        }

        /// <summary>
        /// Download pass. Each block's CLineStart is set to LineCount just before its body so that
        /// output lines can be traced back to it. Macro-list blocks are skipped here because
        /// WriteHead already wrote them.
        /// </summary>
        public void WriteFinal()
        {
            this.WriteHead(false);

            //write extra libs / functions
            if (App.MC.Pro.Device.IsUseExtraLibrary)
            {
                var extlib = (FuncBlock)this.Project.Extralib;
                extlib.CLineStart = this.LineCount;
                WriteFinal(extlib);
            }

            for (int i = 0; i < project.FbkCount; i++)
            {
                FuncBlock fbk = (FuncBlock)project.GetFbk(i);
                if (fbk.IsMacroList) continue;

                fbk.CLineStart = this.LineCount;
                this.WriteFinal(fbk);
            }
            this.WriteTail(false);
        }
        /// <summary>
        /// Simulation pass in the same order, without the extra library and without setting
        /// CLineStart, each block written with IsSimu true.
        /// </summary>
        public void WriteSimu()
        {
            this.WriteHead(true);
            for (int i = 0; i < this.project.FbkCount; i++)
            {
                IFuncBlock fbk = this.project.GetFbk(i);
                if (fbk.IsMacroList) continue;
                this.WriteSimu(fbk);
            }
            this.WriteTail(true);
        }

        /// <summary>
        /// Writes everything that must come before the bodies: includes and defines, macro-list
        /// blocks, register externs, struct and typedef definitions, then prototypes that can use
        /// those types. IsSimu holds _issimu only during this call and is false afterwards.
        /// </summary>
        protected void WriteHead(bool _issimu)
        {
            this.issimu = _issimu;
            if (_issimu)
            {
                this.WriteLine("#include \"simuf.h\"");
            }
            else
            {
                this.WriteLine("#include \"downf.h\"");
                this.WriteLine("#include <math.h>");
                if (project.Device.IsHPM)
                {
                    this.WriteLine("#include <stdlib.h>");
                }
                // && binds tighter than ||, so these includes are added for a traditional CPU
                // without online download, or for any XHSC device.
                if (project.Device.Cpu.Tranditional && !project.Device.Cpu.OnlineDownloadInTranditional || project.Device.IsXHSC)
                {
                    this.WriteLine("#include <string.h>");
                    this.WriteLine("#include <ctype.h>");
                    this.WriteLine("#include <stdlib.h>");
                }
            }
            this.WriteLine("#define PI 3.1415926");
            // DW and FW read W as D_WORD and _FLOAT, the names that ConvertCType produces.
            this.WriteLine("#define DW ((D_WORD)W)");
            this.WriteLine("#define FW ((_FLOAT)W)");
            for (int i = 0; i < project.FbkCount; i++)
            {
                FuncBlock fbk = (FuncBlock)project.GetFbk(i);
                if (!fbk.IsMacroList) continue;

                if (!_issimu)
                {
                    fbk.CLineStart = this.LineCount;
                }
                string macro = fbk.Code;
                this.WriteLine(ConvertCType(macro, _issimu));
            }
            foreach (string ext in project.Device.GetRegisterExterns(_issimu))
            {
                this.WriteLine(ext);
            }

            for (int i = 0; i < project.FbkCount; i++)
            {
                FuncBlock fbk = (FuncBlock)project.GetFbk(i);
                if (fbk.IsMacroList) continue;

                string code = fbk.Code;
                IList<IFuncStruct> structs = null;
                IList<IFuncTypedef> typedefs = null;
                IList<IFuncDefine> defines = null;
                List<FbkCCodeBlock> blocks = new List<FbkCCodeBlock>();
                // Structs, typedefs and defines are read through App.MW.DispatcherInvoke; the
                // defines only take part in the null check below.
                App.MW.DispatcherInvoke(() =>
                {
                    structs = fbk.GetStructs();
                    typedefs = fbk.GetTypedefs();
                    defines = fbk.GetDefines();
                });
                
                // If any of the three lists is null, the block's Prehead is left as it was.
                if (structs != null && typedefs != null && defines != null)
                {
                    foreach (IFuncStruct st in structs)
                    {
                        blocks.Add(new FbkCCodeBlock(st.Index, st.Length));
                    }
                    
                    foreach (IFuncTypedef td in typedefs)
                    {
                        blocks.Add(new FbkCCodeBlock(td.Index, td.Length));
                    }
                    
                    // Sorted because WritePrehead walks the code once from front to back and never
                    // returns to an earlier position.
                    blocks.Sort();

                    // The returned Prehead holds the code with these definitions blanked out;
                    // WriteFinal writes it in place of fbk.Code.
                    FuncPrehead prehead = this.WritePrehead(code, blocks);
                    fbk.Prehead = prehead;
                }
            }

            // FuncAnnoList is rebuilt only in download mode, so a simulation pass leaves the
            // download records as they are.
            if (!_issimu)
            {
                this.project.FuncAnnoList.Clear();
            }
            foreach (IFunc func in project.FuncList)
            {
                // A prototype with no line break in its text gives LineCount 2, because the extra
                // WriteLine is counted too.
                var block = new FuncAnnounceBlock(func);
                block.LineStart = this.linecount;
                this.WriteAnnounce(func);
                this.WriteLine();
                block.LineCount = this.linecount - block.LineStart;
                if (!_issimu) this.project.FuncAnnoList.Add(block);
            }
            if (_issimu)
            {
                this.WriteLine(App.MC.Sim.FuncExch.ImplementCode());
            }
            this.issimu = false;
        }
        /// <summary>
        /// Emits the dispatchers _callm and _callm8, which call a function by its CID with int32
        /// slots. CanCALLM functions with up to 4 parameters go into _callm and those with 5 to 8
        /// into _callm8; functions with more are left out. Example: CID 7 with two parameters
        /// yields "case 7 : name(&lt;v0 cast&gt;,&lt;v1 cast&gt;); break;". Both switches are
        /// emitted even when they have no cases.
        /// </summary>
        protected void WriteTail(bool _issimu)
        {
            var list8 = new List<IFunc>();
            var list4 = new List<IFunc>();
            foreach (var func in project.FuncList)
            {
                if (!func.CanCALLM) continue;
                if (func.Count <= 4)
                {
                    list4.Add(func);
                }
                else if (func.Count <= 8)
                {
                    list8.Add(func);
                }
            }
            WriteLine("void _callm(int32_t id, int32_t v0, int32_t v1, int32_t v2, int32_t v3)");
            WriteLine("{");
            Level++;
            WriteLine("switch (id)");
            WriteLine("{");
            Level++;
            foreach (var func in list4)
            {
                // True only before the first argument, so commas appear only between arguments.
                bool issep = true;
                Write("case {0} : {1}(", func.CID, ConvertCType(func.Name, _issimu));
                for (int i = 0; i < func.Count; i++)
                {
                    if (!issep) Write(",");
                    WriteCallmConvert(func[i], String.Format("v{0}", i));
                    issep = false;
                }
                WriteLine("); break;");
            }
            Level--;
            WriteLine("}");
            Level--;
            WriteLine("}");
            WriteLine("void _callm8(int32_t id, int32_t v0, int32_t v1, int32_t v2, int32_t v3, int32_t v4, int32_t v5, int32_t v6, int32_t v7)");
            WriteLine("{");
            Level++;
            WriteLine("switch (id)");
            WriteLine("{");
            Level++;
            foreach (var func in list8)
            {
                bool issep = true;
                Write("case {0} : {1}(", func.CID, ConvertCType(func.Name, _issimu));
                for (int i = 0; i < func.Count; i++)
                {
                    if (!issep) Write(",");
                    WriteCallmConvert(func[i], String.Format("v{0}", i));
                    issep = false;
                }
                WriteLine("); break;");
            }
            Level--;
            WriteLine("}");
            Level--;
            WriteLine("}");
        }
        /// <summary>
        /// Writes each range to the output, converted and followed by a newline. It builds the
        /// returned code with those ranges replaced by spaces while '\r' and '\n' are kept, so
        /// every remaining character stays on its source line. Each FuncPreheadBlock pairs the
        /// zero-based source line range with the output range. The cursor i only moves forward, so
        /// the blocks must be sorted by start.
        /// </summary>
        protected FuncPrehead WritePrehead(string code, IList<FbkCCodeBlock> blocks)
        {
            var sb = new StringBuilder();
            var head = new FuncPrehead();
            // Newlines seen before position i, i.e. the zero-based source line of i.
            int codelnstart = 0;
            int i = 0;
            foreach (FbkCCodeBlock block in blocks)
            {
                FuncPreheadBlock headblock = new FuncPreheadBlock();
                for (; i < block.Start; ++i)
                {
                    codelnstart += code[i] == '\n' ? 1 : 0;
                    sb.Append(code[i]);
                }
                {
                    //save position then skip writing.
                    headblock.OriginLineStart = codelnstart;
                    headblock.LineStart = this.linecount;
                    this.Write(ConvertCType(code.SafeSub(block.Start, block.Length), this.IsSimu));
                    for (; i < block.Start + block.Length; ++i)
                    {
                        //restore stored text
                        codelnstart += code[i] == '\n' ? 1 : 0;
                        sb.Append(code[i] == '\r' || code[i] == '\n' ? code[i] : ' ');
                    }
                    // A range containing two newlines covers three source lines, so
                    // OriginLineCount is 3.
                    headblock.OriginLineCount = codelnstart - headblock.OriginLineStart + 1;
                    // Counts only the converted range; the "\n" written after it is not included.
                    headblock.LineCount = this.linecount - headblock.LineStart;
                }
                head.Items.Add(headblock);
                this.Write("\n");
            }
            sb.Append(code.SafeSub(i));
            head.Code = sb.ToString();
            return head;
        }
        /// <summary>
        /// Writes the expression that turns the int32 slot v into the argument. A non-pointer FLOAT
        /// reinterprets the bits of v through a pointer cast, *((T*)(&amp;v0)), so a float passed
        /// as its raw 32 bits comes back unchanged. Every other argument gets a plain cast,
        /// ((T)(v0)).
        /// </summary>
        protected void WriteCallmConvert(IFuncArg arg, string v)
        {
            if (arg.DataType?.E == Enum_IValDataType.FLOAT && !arg.IsPtr)
                this.Write("*(({0}*)(&{1}))", ConvertCType(arg.GetFullTypeName(), this.IsSimu), v);
            else
                this.Write("(({0})({1}))", ConvertCType(arg.GetFullTypeName(), this.IsSimu), v);

        }

        /// <summary>
        /// Writes "static &lt;return type&gt; &lt;name&gt;(&lt;type&gt; &lt;name&gt;,...);" with
        /// void when ReturnType is null; a function with no parameters and no return type gives
        /// "static void name();".
        /// </summary>
        protected void WriteAnnounce(IFunc func)
        {
            bool issep = true;
            this.Write("static {0} {1}(", ConvertCType(func.ReturnType?.GetFullTypeName() ?? "void", this.IsSimu), ConvertCType(func.Name, this.IsSimu));
            for (int i = 0; i < func.Count; i++)
            {
                IFuncArg arg = func[i];
                if (!issep) this.Write(",");
                this.Write("{0} {1}", ConvertCType(arg.GetFullTypeName(), this.IsSimu), ConvertCType(arg.CName, this.IsSimu));
                issep = false;
            }
            this.WriteLine(");");
        }

        public void Close()
        {
            this.sw.Close();
        }

        /// <summary>
        /// Keeps only line breaks and the outermost braces and drops all other text, including text
        /// before the first brace. Level tracks brace depth, so nested braces are skipped. Example:
        /// "void f(){ if(a){b;}\n}" becomes "{\n}", the same number of lines with an empty body.
        /// </summary>
        protected string ConvertFlowerContainsEmptyLines(string text)
        {
            StringBuilder sb = new StringBuilder();
            int level = 0;
            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '\n':
                    case '\r':
                        sb.Append(text[i]);
                        break;
                    case '{':
                        if (level++ == 0) sb.Append(text[i]);
                        break;
                    case '}':
                        if (--level == 0) sb.Append(text[i]);
                        break;
                    default:
                        break;
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Scans character by character, not by token. BIT, WORD and FLOAT get an underscore as in
        /// ConvertCType. Register prefixes are tested with two-letter forms first, and a D before
        /// D, AI or AO, or an F before D, selects a DWORD or FLOAT view. A prefix not followed by
        /// digits is copied as it is, so "DWORD" yields "D_WORD".
        /// </summary>
        protected string ConvertSimplify(string text)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (i + 2 < text.Length && text[i] == 'B' && text[i + 1] == 'I' && text[i + 2] == 'T')
                {
                    sb.Append("_BIT");
                    i += 2;
                }
                else if (i + 3 < text.Length && text[i] == 'W' && text[i + 1] == 'O' && text[i + 2] == 'R' && text[i + 3] == 'D')
                {
                    sb.Append("_WORD");
                    i += 3;
                }
                else if (i + 4 < text.Length && text[i] == 'F' && text[i + 1] == 'L' && text[i + 2] == 'O' && text[i + 3] == 'A' && text[i + 4] == 'T')
                {
                    sb.Append("_FLOAT");
                    i += 4;
                }
                else if (text[i] == 'X')
                {
                    sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.X));
                }
                else if (text[i] == 'Y')
                {
                    sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.Y));
                }
                else if (text[i] == 'S')
                {
                    sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.S));
                }
                else if (text[i] == 'M')
                {
                    sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.M));
                }
                else if (text[i] == 'C')
                {
                    if (i + 1 < text.Length && text[i + 1] == 'V')
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.CV));
                    else
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.C));
                }
                else if (text[i] == 'T')
                {
                    if (i + 1 < text.Length && text[i + 1] == 'V')
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.TV));
                    else
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.T));
                }
                else if (text[i] == 'V')
                {
                    sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.V));
                }
                else if (text[i] == 'Z')
                {
                    sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.Z));
                }
                else if (text[i] == 'A')
                {
                    if (i + 1 < text.Length && text[i + 1] == 'I')
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.AI));
                    }
                    else if (i + 1 < text.Length && text[i + 1] == 'O')
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.AO));
                    }
                    else
                    {
                        sb.Append(text[i]);
                    }
                }
                else if (text[i] == 'D')
                {
                    if (i + 1 < text.Length && text[i + 1] == 'D')
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.D, Enum_IValDataType.DWORD));
                    }
                    else if (i + 2 < text.Length && text[i + 1] == 'A' && text[i + 2] == 'I')
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.AI, Enum_IValDataType.DWORD));
                    }
                    else if (i + 2 < text.Length && text[i + 1] == 'A' && text[i + 2] == 'O')
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.AO, Enum_IValDataType.DWORD));
                    }
                    else
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.D));
                    }
                }
                else if (text[i] == 'F')
                {
                    if (i + 1 < text.Length && text[i + 1] == 'D')
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.D, Enum_IValDataType.FLOAT));
                    }
                    else
                    {
                        sb.Append(text[i]);
                    }
                }
                else if (text[i] == 'E')
                {
                    if (i + 1 < text.Length && text[i + 1] == 'X')
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.EX));
                    }
                    else if (i + 1 < text.Length && text[i + 1] == 'Y')
                    {
                        sb.Append(this.TryConvertSimplify(text, ref i, Enum_IValBaseType.EY));
                    }
                    else
                    {
                        sb.Append(text[i]);
                    }
                }
                else
                {
                    sb.Append(text[i]);
                }
            }
            if (this.IsSimu)
            {
                return ConvertSimu(sb.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses a register at i whose prefix length is the enum name's length, and returns its C
        /// form. On return i is on the last consumed character, so the caller's increment moves
        /// past it. With no digits it returns only text[i] and leaves i unchanged, so the rest of
        /// the prefix is scanned again. Example: "D100V2" yields "DWord[100+VWord[2]]".
        /// </summary>
        protected string TryConvertSimplify(string text, ref int i, Enum_IValBaseType bas)
        {
            var start = i + bas.ToString().Length;
            int index = start;
            while (index < text.Length)
            {
                if (!Char.IsDigit(text[index])) break;
                index++;
            }
            if (index == start)
            {
                return text[i].ToString();
            }
            string sindex = text.SafeSub(start, index - start);
            int iindex = 0;
            // If the digits overflow int, iindex stays 0, so the range checks below take the low
            // branch while sindex keeps the digits.
            int.TryParse(sindex, out iindex);
            if (bas == Enum_IValBaseType.X || bas == Enum_IValBaseType.Y || bas == Enum_IValBaseType.EX || bas == Enum_IValBaseType.EY)
            {
                iindex = QConverters.SXY.ToTarget(sindex);
                sindex = iindex.ToString();
            }
            i = index;
            // An offset is taken only when V or Z is followed by digits; a bare V or Z is left for
            // the caller to scan.
            if (i < text.Length && (text[i] == 'V' || text[i] == 'Z'))
            {
                start = index = i + 1;
                while (index < text.Length)
                {
                    if (!Char.IsDigit(text[index])) break;
                    index++;
                }
                if (index > start)
                {
                    sindex = String.Format("{0}+{1}Word[{2}]", sindex, text[i], text.SafeSub(start, index - start));
                    i = index;
                }
            }
            // Steps back one character because the caller's loop increments i.
            i -= 1;
            switch (bas)
            {
                case Enum_IValBaseType.X:
                case Enum_IValBaseType.Y:
                    //to process special word-shared registers, after we transformed them into X0B0 style.
                    if (iindex >= 512)
                    {
                        return String.Format("E{0}Bit[{1}-512]", bas, sindex);
                    }
                    else
                    {
                        return String.Format("{0}Bit[{1}]", bas, sindex);
                    }
                case Enum_IValBaseType.AI:
                case Enum_IValBaseType.AO:
                    // The threshold tests the base number only: "AI105" gives "EAIWord[105-100]",
                    // and "AI105V2" gives "EAIWord[105+VWord[2]-100]".
                    if (iindex >= 100)
                    {
                        return String.Format("E{0}Word[{1}-100]", bas, sindex);
                    }
                    else
                    {
                        return String.Format("{0}Word[{1}]", bas, sindex);
                    }
                case Enum_IValBaseType.S:
                case Enum_IValBaseType.M:
                case Enum_IValBaseType.C:
                case Enum_IValBaseType.T:
                case Enum_IValBaseType.EX:
                case Enum_IValBaseType.EY:
                    return String.Format("{0}Bit[{1}]", bas, sindex);
                case Enum_IValBaseType.CV:
                    // "CV250" gives "CVDoubleWord[250-200]"; below 200 the result is "CVWord[n]".
                    if (iindex >= 200)
                    {
                        return String.Format("CVDoubleWord[{0}-200]", sindex);
                    }
                    else
                    {
                        return String.Format("CVWord[{0}]", sindex);
                    }
                case Enum_IValBaseType.TV:
                case Enum_IValBaseType.D:
                default:
                    return String.Format("{0}Word[{1}]", bas, sindex);
            }

        }
        /// <summary>
        /// Moves i past the first letter, parses the register from there and wraps it in a cast
        /// that reads its storage as int or float. Example: "DD10" gives
        /// "(*((int*)(&amp;DWord[10])))". If no register follows, j equals i and the first letter
        /// is joined to the one-character result: "DDx" gives "DD", and i stays on the second
        /// letter.
        /// </summary>
        protected string TryConvertSimplify(string text, ref int i, Enum_IValBaseType bas, Enum_IValDataType dat)
        {
            int j = ++i;
            var ret = this.TryConvertSimplify(text, ref j, bas);
            if (j == i) return text[i - 1].ToString() + ret;
            i = j;
            switch (dat)
            {
                case Enum_IValDataType.DWORD:
                    return String.Format("(*((int*)(&{0})))", ret);
                case Enum_IValDataType.FLOAT:
                    return String.Format("(*((float*)(&{0})))", ret);
            }
            return ret;
        }
    }
}
