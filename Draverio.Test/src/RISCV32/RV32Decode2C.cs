/*
 * Generates a C translation of the RISC-V 32 decoder classes. It finds every RV32DecodeBase
 * subclass in the decoders namespace by reflection, builds one instance per instruction each class
 * accepts, and reads each class's .cs source to lift its Support and Decode bodies. Those bodies
 * are rewritten token by token into C and written out as headers, sources, a decode-tree
 * dispatcher and a gcc batch file in one directory. State is shared through dec2ctxs (per class),
 * ins2ctxs (per instance, with global numbering) and ins2anocs (bodies cached from other classes'
 * files). WriteOpenGCCProjectDir fixes the call order, because later writers read names and paths
 * that earlier writers store in the contexts.
 */
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Text.RegularExpressions;
using System.IO;
using Draverio.Common;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;

namespace Draverio.Test.RISCV32
{
    public class RV32Decode2C
    {
        /// <summary>
        /// One entry per decoder class: its machine define, output file paths, generated C function
        /// names and the instruction instances it accepts.
        /// </summary>
        internal class MachineContext
        {
            /// <summary>
            /// The RV32DecodeBase subclass this entry describes; its Name drives every file and
            /// function name built for it.
            /// </summary>
            public Type MacType;
            /// <summary>
            /// MacEName is "MACHINE_" plus the class name and MacEValue its 1-based registration
            /// order; both go into a #define in RV32DecodeBase.h and into each table entry's
            /// enumMachine.
            /// </summary>
            public string MacEName;
            public int MacEValue;

            /// <summary>
            /// Set just before the files are written; the base .c and the dispatcher later include
            /// the header named here.
            /// </summary>
            public string CHFile;
            public string CCFile;
            /// <summary>
            /// Set only when a write runs to completion, so the second pass in
            /// WriteOpenGCCProjectDir retries just the files that failed.
            /// </summary>
            public bool CHFile_Ok;
            public bool CCFile_Ok;

            /// <summary>
            /// Set by WriteRV32DecodeH and read by the .c writer, the dispatcher and
            /// RV32DEC_All_Initialize, so the header has to be written first.
            /// </summary>
            public string Method_Init;
            public string Method_Support;
            public string Method_Decode;

            /// <summary>
            /// Built by MakeInstances, one per Enum_DARV32Inst value the class accepts.
            /// </summary>
            public List<MachineInstanceContext> Instances;
        }
        /// <summary>
        /// One accepted instruction of one decoder class; InsEName is the #define naming its slot
        /// in rv32_decoders and InsEValue is that slot's index.
        /// </summary>
        internal class MachineInstanceContext
        {
            public RV32DecodeBase Instance;
            public string InsEName;
            public int InsEValue;
        }
        /// <summary>
        /// Support and Decode bodies found for a class while parsing a different class's source
        /// file, kept so that class need not be read from a file of its own.
        /// </summary>
        internal class MachineInstanceAnoCSharp
        {
            public string MacTypeName;
            public string Code_Support;
            public string Code_Decode;
        }

        /// <summary>
        /// Filled by WriteRV32DecodeBaseH; the generated files iterate its values for their
        /// includes and init calls.
        /// </summary>
        private Dictionary<Type, MachineContext> dec2ctxs = new Dictionary<Type, MachineContext>();
        internal Dictionary<Type, MachineContext> Dec2Ctxs { get { return dec2ctxs; } }

        /// <summary>
        /// Every instance of every machine in creation order; its count numbers the next instance,
        /// so slot numbers stay unique across machines.
        /// </summary>
        private List<MachineInstanceContext> ins2ctxs = new List<MachineInstanceContext>();
        internal List<MachineInstanceContext> Ins2Ctxs { get { return ins2ctxs; } }


        /// <summary>
        /// Keyed by class name and filled while parsing any decoder source file that declares more
        /// than one class; WriteRV32DecodeC looks here before opening the class's own file.
        /// </summary>
        private Dictionary<string, MachineInstanceAnoCSharp> ins2anocs = new Dictionary<string, MachineInstanceAnoCSharp>();




        #region C Sharp Code

        /// <summary>
        /// Captures the declared class name (group 1) and its base (group 2) from the declaration
        /// text in front of a brace.
        /// </summary>
        private static readonly Regex Regex_Class_Header = new Regex(@"public class ([^\s]+) : ([^\s]+)", RegexOptions.Compiled);
        /// <summary>
        /// This and the next match the Support and Decode override headers whose bodies are lifted
        /// into C.
        /// </summary>
        private static readonly Regex Regex_Method_Support = new Regex(@"public override bool Support\(uint data\)", RegexOptions.Compiled);
        private static readonly Regex Regex_Method_Decode = new Regex(@"public override DARV32Inst Decode\(uint data\)", RegexOptions.Compiled);

        /// <summary>
        /// These four are matched against a whole trimmed source line in ConvertCSharpToC to drop
        /// or replace the creation, nulling and return of inst.
        /// </summary>
        private static readonly Regex Regex_Null_DARV32Inst = new Regex(@"DARV32Inst inst = null;", RegexOptions.Compiled);
        private static readonly Regex Regex_New_DARV32Inst = new Regex(@"DARV32Inst inst = new DARV32Inst\(EInst\);", RegexOptions.Compiled);
        private static readonly Regex Regex_Assign_DARV32Inst = new Regex(@"inst = new DARV32Inst\(EInst\);", RegexOptions.Compiled);
        private static readonly Regex Regex_Ret_DARV32Inst = new Regex(@"return inst;", RegexOptions.Compiled);
        /// <summary>
        /// Literal operand; group 1 is the text between the quotes.
        /// </summary>
        private static readonly Regex Regex_Add_Operands_String = new Regex(@"inst\.Operands\.Add\(""([^""]*)""\);", RegexOptions.Compiled);
        /// <summary>
        /// "#" plus an expression; group 1 is the expression, printed as a decimal immediate.
        /// </summary>
        private static readonly Regex Regex_Add_Operands_Imme = new Regex(@"inst\.Operands\.Add\(""#""\s*\+\s*(.+)\);", RegexOptions.Compiled);
        /// <summary>
        /// Register operand; group 1 is the register id expression.
        /// </summary>
        private static readonly Regex Regex_Add_Operands_RegOfId = new Regex(@"inst\.Operands\.Add\(RegOfId\((.+)\)\);", RegexOptions.Compiled);
        /// <summary>
        /// Bracketed form with one placeholder: group 2 is the "[...,#" prefix, group 3 the closing
        /// bracket and group 4 the value expression; string and String are both accepted.
        /// </summary>
        private static readonly Regex Regex_Add_Operands_BcOv = new Regex(@"inst\.Operands\.Add\((S|s)tring\.Format\(""(\[[^,]+,\s*#)\{0\}(\])"",(.+)\)\);", RegexOptions.Compiled);
        /// <summary>
        /// "[x{0}, #{1}]" form: groups 2 to 4 are the literal pieces and groups 5 and 6 the two
        /// expressions.
        /// </summary>
        private static readonly Regex Regex_Add_Operands_BxOv = new Regex(@"inst\.Operands\.Add\((S|s)tring\.Format\(""(\[x)\{0\}(,\s*#)\{1\}(\])"",(.+),(.+)\)\);", RegexOptions.Compiled);
        /// <summary>
        /// "[{0}, #{1}]" with a register name: group 5 is the register id expression and group 6
        /// the offset.
        /// </summary>
        private static readonly Regex Regex_Add_Operands_BrOv = new Regex(@"inst\.Operands\.Add\((S|s)tring\.Format\(""(\[)\{0\}(,\s*#)\{1\}(\])"",\s*RegOfId\((.+)\)\s*,(.+)\)\);", RegexOptions.Compiled);
        /// <summary>
        /// CSR operand formatted as three uppercase hex digits from a variable named csr.
        /// </summary>
        private static readonly Regex Regex_Add_Operands_CSR = new Regex(@"inst\.Operands\.Add\((S|s)tring\.Format\(""0x\{0:X3\}"",\s*csr\s*\)\);", RegexOptions.Compiled);

        #endregion


        #region Convert to OpenGCC Project

        /// <summary>
        /// Nesting depth of the emitted belt blocks, used to name each block's local so that nested
        /// blocks get distinct variable names.
        /// </summary>
        private int dmt_belt_level = 0;

        /// <summary>
        /// Writes into a fixed directory; use the overload to choose another.
        /// </summary>
        public void WriteOpenGCCProjectDir()
        {
            WriteOpenGCCProjectDir(@"E:\m\sn\P\PlcKeyTool\OpenGCC");
        }
        public void WriteOpenGCCProjectDir(string dirname)
        {
            // The order matters. The base header registers all machines and instances, and each
            // machine header must come before its .c because it sets the function names the .c
            // uses. The dispatcher and the base .c then need those names and header paths.
            WriteRV32DecodeBaseH(Path.Combine(dirname, "RV32DecodeBase.h"));

            foreach (var ctx in dec2ctxs.Values)
            {
                ctx.CHFile = Path.Combine(dirname, ctx.MacType.Name + ".h");
                ctx.CCFile = Path.Combine(dirname, ctx.MacType.Name + ".c");
                WriteRV32DecodeH(ctx);
                WriteRV32DecodeC(ctx);
            }
            // A class whose bodies were not found when its .c was first written may have been
            // cached in ins2anocs while a later class's source was parsed, so failed files are
            // written again here.
            foreach (var ctx in dec2ctxs.Values)
            {
                if (!ctx.CHFile_Ok) { WriteRV32DecodeH(ctx); }
                if (!ctx.CCFile_Ok) { WriteRV32DecodeC(ctx); }
            }

            WriteRV32DecodeDMTH(Path.Combine(dirname, "RV32DecodeDMT.h"));
            WriteRV32DecodeDMTC(Path.Combine(dirname, "RV32DecodeDMT.c"));

            WriteRV32DecodeBaseC(Path.Combine(dirname, "RV32DecodeBase.c"));

            {
                // Written last so it lists every .c file already in the directory.
                WriteGenerateBat(Path.Combine(dirname, "gen_opengcc.bat"));
            }
        }

        /// <summary>
        /// Writes a single gcc command that compiles every top-level .c file in the directory into
        /// a shared library using --kill-at; any error while listing or writing returns silently.
        /// </summary>
        private void WriteGenerateBat(string filename)
        {
            var dirname = Path.GetDirectoryName(filename);
            var cfiles = default(string[]);
            try { cfiles = Directory.GetFiles(dirname, "*.c", SearchOption.TopDirectoryOnly); }
            catch (Exception) { return; }

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                sw.Write("i686-w64-mingw32-gcc ");
                foreach (var cfile in cfiles)
                {
                    sw.Write(Path.GetFileName(cfile));
                    sw.Write(" ");
                }
                sw.WriteLine("-shared -o OpenGcc.dll -Wl,--kill-at");
                return;
            }
            catch (Exception) { return; }
            finally { if (sw != null) { sw.Close(); } sw = null; }
        }

        /// <summary>
        /// Besides writing the header, this registers every machine and its instances into dec2ctxs
        /// and ins2ctxs, so it must run before every other writer.
        /// </summary>
        private void WriteRV32DecodeBaseH(string filename)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                sw.WriteLine("#ifndef RV32_DECODE_BASE_H");
                sw.WriteLine("#define RV32_DECODE_BASE_H");
                sw.WriteLine("#include <stdint.h>");
                sw.WriteLine("#include \"RV32Inst.h\"");

                {
                    // One RV32_<name> define per instruction enum member, paired by index from the
                    // name and value arrays.
                    var names = Enum.GetNames(typeof(Enum_DARV32Inst));
                    var values = Enum.GetValues(typeof(Enum_DARV32Inst)).Cast<int>().ToArray();
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (i >= values.Length) { break; }
                        sw.WriteLine("#define RV32_{0} {1}", names[i], values[i]);
                    }
                }
                var types = Assembly.GetAssembly(typeof(RV32DecodeBase)).GetTypes();
                foreach (var type in types)
                {
                    // Only subclasses of RV32DecodeBase in the decoders namespace become machines;
                    // the base class itself is excluded.
                    if (type.Namespace != "Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes") { continue; }
                    if (type == typeof(RV32DecodeBase)) { continue; }
                    if (!typeof(RV32DecodeBase).IsAssignableFrom(type)) { continue; }
                    var ctx = new MachineContext();
                    ctx.MacType = type;
                    ctx.MacEName = "MACHINE_" + type.Name;
                    // Numbered from 1 in discovery order, so the third matching type gets
                    // MACHINE_<name> 3.
                    ctx.MacEValue = dec2ctxs.Count + 1;
                    ctx.Instances = MakeInstances(type);
                    dec2ctxs[type] = ctx;
                    sw.WriteLine("#define {0} {1}", ctx.MacEName, ctx.MacEValue);
                }
                // The struct's fields match those each machine's Init function assigns in
                // WriteRV32DecodeC.
                sw.WriteLine("typedef struct {");
                sw.WriteLine("\tint enumMachine;");
                sw.WriteLine("\tint enumInst;");
                sw.WriteLine("\tint bytesCount;");
                sw.WriteLine("\tint opcode;");
                sw.WriteLine("\tint funct2;");
                sw.WriteLine("\tint funct3;");
                sw.WriteLine("\tint funct4;");
                sw.WriteLine("\tint funct5;");
                sw.WriteLine("\tint funct6;");
                sw.WriteLine("\tint funct7;");
                sw.WriteLine("\tint imme_flag;");
                sw.WriteLine("} RV32DecodeBase, *PRV32DecodeBase;");
                sw.WriteLine("void RV32DEC_All_Initialize();");
                sw.WriteLine("#endif");
            }
            catch (Exception) { return; }
            finally { if (sw != null) { sw.Close(); } sw = null; }
        }

        private void WriteRV32DecodeBaseC(string filename)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                sw.WriteLine("#include \"RV32DecodeBase.h\"");
                foreach (var ctx in dec2ctxs.Values)
                {
                    sw.WriteLine(String.Format("#include \"{0}\"", Path.GetFileName(ctx.CHFile)));
                }

                // Slots are indexed by InsEValue, which runs from 1 to the instance count, so the
                // array needs at least count+1 entries and slot 0 is not used; with 120 instances
                // it is declared with 130.
                sw.WriteLine(String.Format("RV32DecodeBase rv32_decoders[{0}];", ins2ctxs.Count() + 10));

                sw.WriteLine("void RV32DEC_All_Initialize()");
                sw.WriteLine("{");
                // The table is filled by calling each machine's Init from RV32DEC_All_Initialize.
                foreach (var ctx in dec2ctxs.Values)
                {
                    sw.WriteLine(String.Format("\t{0}();", ctx.Method_Init));
                }
                sw.WriteLine("}");
            }
            catch (Exception) { return; }
            finally { if (sw != null) { sw.Close(); } sw = null; }
        }

        private void WriteRV32DecodeH(MachineContext ctx)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(ctx.CHFile, false);
                // The include guard is the uppercased class name plus _H, so a class Foo gives
                // FOO_H.
                var head = ctx.MacType.Name.ToUpper() + "_H";
                sw.WriteLine("#ifndef " + head);
                sw.WriteLine("#define " + head);
                sw.WriteLine("#include \"RV32DecodeBase.h\"");

                foreach (var ins in ctx.Instances)
                {
                    sw.WriteLine("#define {0} {1}", ins.InsEName, ins.InsEValue);
                }
                // The names stored here are read by WriteRV32DecodeC, the dispatcher and the base
                // .c, which is why this header is written first.
                ctx.Method_Init = ctx.MacType.Name + "_Init";
                ctx.Method_Support = ctx.MacType.Name + "_Support";
                ctx.Method_Decode = ctx.MacType.Name + "_Decode";
                sw.WriteLine("void {0}();", ctx.Method_Init);
                sw.WriteLine("int  {0}(PRV32DecodeBase dec, uint32_t data);", ctx.Method_Support);
                sw.WriteLine("int  {0}(PRV32DecodeBase dec, uint32_t data, PRV32Inst inst);", ctx.Method_Decode);

                sw.WriteLine("#endif");
                ctx.CHFile_Ok = true;
            }
            catch (Exception) { return; }
            finally { if (sw != null) { sw.Close(); } sw = null; }
        }

        /// <summary>
        /// Writes the machine's .c file: an Init that fills its table slots from the instances'
        /// field values, plus C versions of Support and Decode. The bodies come from the ins2anocs
        /// cache if another file already supplied them, otherwise from the class's own .cs file,
        /// located relative to App.Path and named after the class.
        /// </summary>
        private void WriteRV32DecodeC(MachineContext ctx)
        {
            var code_Support = String.Empty;
            var code_Decode = String.Empty;
            {
                MachineInstanceAnoCSharp anocs = null;
                if (ins2anocs.TryGetValue(ctx.MacType.Name, out anocs))
                {
                    code_Support = anocs.Code_Support;
                    code_Decode = anocs.Code_Decode;
                }
                else
                {
                    var path_decodes = Path.Combine(App.Path, "..", "..", "..", "Draverio.Core.DirectlyAsse", "RISCV32", "Disassemblies", "Decodes");
                    var filename = Path.Combine(path_decodes, ctx.MacType.Name + ".cs");
                    try
                    {
                        var content = File.ReadAllText(filename);
                        var decl = String.Empty;
                        var body = String.Empty;
                        // Scanner state: level is the brace depth, i_start the start of the
                        // current line and i_tail the start of the previous non-empty line. state
                        // is 1 or 2 while inside Support or Decode, i_level is the depth outside
                        // that method and i_body the index after its opening brace.
                        var level = 0; var i_level = 0; var i_start = 0; var i_tail = -1; var state = 0; var i_body = -1;
                        Match m = null;
                        for (int i = 0; i < content.Length; i++)
                        {
                            char c = content[i];
                            if (c == '\n' || c == '\r')
                            {
                                // For a "\r\n" pair the line is already empty when the '\n' is
                                // reached, so i_tail stays on the real line.
                                if (i > i_start) { i_tail = i_start; }
                                i_start = i + 1;
                            }
                            else if (c == '{')
                            {
                                level++;
                                // The declaration is the text on the brace's line; if the brace
                                // stands alone, the previous non-empty line is used, so both brace
                                // styles are recognised.
                                decl = content.Substring(i_start, i - i_start);
                                decl = decl.Trim();
                                if (String.IsNullOrEmpty(decl) && i_tail >= 0)
                                {
                                    decl = content.Substring(i_tail, i_start - i_tail);
                                    decl = decl.Trim();
                                }
                                // body holds the name from the latest class header. A class other
                                // than this machine gets a cache entry, and Support or Decode
                                // bodies found after it are stored there instead of in the locals.
                                if ((m = Regex_Class_Header.Match(decl)).Success)
                                {
                                    body = m.Groups[1].Value;
                                    body = body.Trim();
                                    if (body != ctx.MacType.Name)
                                    {
                                        ins2anocs[body] = anocs = new MachineInstanceAnoCSharp();
                                        anocs.MacTypeName = body;
                                    }
                                }
                                else if (Regex_Method_Support.Match(decl).Success)
                                {
                                    state = 1;
                                    i_level = level - 1;
                                    i_body = i + 1;
                                }
                                else if (Regex_Method_Decode.Match(decl).Success)
                                {
                                    state = 2;
                                    i_level = level - 1;
                                    i_body = i + 1;
                                }
                            }
                            else if (c == '}')
                            {
                                level--;
                                // Only the brace that returns to the depth recorded at the
                                // method's opening ends the method; inner blocks close at deeper
                                // levels.
                                if (i_body >= 0 && state > 0 && i_level == level)
                                {
                                    var code = content.Substring(i_body, i - i_body - 1);
                                    switch (state)
                                    {
                                        case 1: if (body == ctx.MacType.Name) { code_Support = code; } else { anocs.Code_Support = code; } break;
                                        case 2: if (body == ctx.MacType.Name) { code_Decode = code; } else { anocs.Code_Decode = code; } break;
                                    }
                                    state = 0;
                                }
                            }
                            else if (c == '=')
                            {
                                // Expression-bodied Support: the rest of the line is reduced to
                                // return 1 if it contains "true", else return 0. i is stepped back
                                // so the loop still sees the line break.
                                if (i + 1 < content.Length && content[i + 1] == '>')
                                {
                                    decl = content.Substring(i_start, i - i_start);
                                    if (Regex_Method_Support.Match(decl).Success)
                                    {
                                        i_body = i + 2;
                                        for (; i < content.Length && content[i] != '\r' && content[i] != '\n'; i++) ;
                                        var code = content.Substring(i_body, i - i_body - 1);
                                        i--;
                                        if (code.Contains("true")) { code = "\treturn 1;"; }
                                        else { code = "\treturn 0;"; }
                                        if (body == ctx.MacType.Name) { code_Support = code; } else { anocs.Code_Support = code; }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // On any read or parse error, a .c left from an earlier run is deleted and
                        // CCFile_Ok stays false, leaving the file to the retry pass.
                        try { if (!String.IsNullOrEmpty(ctx.CCFile) && File.Exists(ctx.CCFile)) { File.Delete(ctx.CCFile); } } catch (Exception) { }
                        return;
                    }
                }
            }
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(ctx.CCFile, false);
                sw.WriteLine("#include \"{0}\"", Path.GetFileName(ctx.CHFile));
                sw.WriteLine("#include \"RV32DecodeUtil.h\"");
                sw.WriteLine("#include <stdio.h>");
                sw.WriteLine("#include <stdlib.h>");
                sw.WriteLine("#include <string.h>");
                sw.WriteLine();
                sw.WriteLine("extern RV32DecodeBase rv32_decoders[];");
                sw.WriteLine("void {0}()", ctx.Method_Init);
                sw.WriteLine("{");
                // Only non-public instance fields with these names are copied into the table, and
                // "op" is written as opcode.
                var mfs = new List<FieldInfo>();
                {
                    var fis = ctx.MacType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                    foreach (var fi in fis)
                    {
                        switch (fi.Name)
                        {
                            case "opcode":
                            case "op":
                            case "funct2":
                            case "funct3":
                            case "funct4":
                            case "funct5":
                            case "funct6":
                            case "funct7":
                            case "imme_flag":
                                mfs.Add(fi);
                                break;
                            default:
                                break;
                        }
                    }
                }
                foreach (var ins in ctx.Instances)
                {
                    // Each instance fills its own slot, indexed by its #define.
                    sw.WriteLine("\trv32_decoders[{0}].enumMachine = {1};", ins.InsEName, ctx.MacEName);
                    sw.WriteLine("\trv32_decoders[{0}].enumInst = RV32_{1};", ins.InsEName, ins.Instance.EInst);
                    sw.WriteLine("\trv32_decoders[{0}].bytesCount = {1};", ins.InsEName, ins.Instance.BytesCount);

                    foreach (var mf in mfs)
                    {
                        var fname = mf.Name;
                        if (fname == "op") { fname = "opcode"; }
                        var fvalue = mf.GetValue(ins.Instance);
                        // A present imme_flag is stored with 0x40000000 added so that a flag of 0
                        // differs from none, and the C side reads it as (dec->imme_flag &
                        // 0x3FFFFFFF). A flag of 5 is written as 1073741829 and read back as 5; a
                        // null flag is written as 0.
                        if (fname == "imme_flag")
                        {
                            if (fvalue == null) { fvalue = 0; }
                            else { fvalue = Int32.Parse(fvalue.ToString()) + 0x40000000; }
                        }
                        sw.WriteLine("\trv32_decoders[{0}].{1} = {2};", ins.InsEName, fname, fvalue);
                    }
                }
                sw.WriteLine("}");
                sw.WriteLine("int  {0}(PRV32DecodeBase dec, uint32_t data)", ctx.Method_Support);
                sw.WriteLine("{");
                // Support gets only the translated body; Decode also gets the prologue and
                // epilogue that ConvertCSharpToC adds for method "Decode".
                sw.WriteLine(ConvertCSharpToC(code_Support, "Support", "RV32DecodeBase"));
                sw.WriteLine("}");
                sw.WriteLine("int  {0}(PRV32DecodeBase dec, uint32_t data, PRV32Inst inst)", ctx.Method_Decode);
                sw.WriteLine("{");
                sw.WriteLine(ConvertCSharpToC(code_Decode, "Decode", "RV32DecodeBase"));
                sw.WriteLine("}");
                ctx.CCFile_Ok = true;
            }
            catch (Exception) { return; }
            finally { if (sw != null) { sw.Close(); } sw = null; }
        }

        private void WriteRV32DecodeDMTH(string filename)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                sw.WriteLine("#ifndef RV32_DECODE_DMT_H");
                sw.WriteLine("#define RV32_DECODE_DMT_H");
                sw.WriteLine("#include <stdint.h>");
                sw.WriteLine("#include \"RV32Inst.h\"");

                sw.WriteLine("int RV32DEC_DMT_Decode(PRV32Inst inst, uint32_t data, uint32_t size);");
                sw.WriteLine("int RV32DEC_DMT_Decode_b2(PRV32Inst inst, uint32_t data);");
                sw.WriteLine("int RV32DEC_DMT_Decode_b4(PRV32Inst inst, uint32_t data);");

                sw.WriteLine("#endif");
            }
            catch (Exception) { return; }
            finally { if (sw != null) { sw.Close(); } sw = null; }
        }

        private void WriteRV32DecodeDMTC(string filename)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                sw.WriteLine("#include \"RV32DecodeDMT.h\"");
                sw.WriteLine("#include \"RV32DecodeBase.h\"");
                sw.WriteLine("#include \"RV32DecodeUtil.h\"");
                foreach (var ctx in dec2ctxs.Values)
                {
                    sw.WriteLine(String.Format("#include \"{0}\"", Path.GetFileName(ctx.CHFile)));
                }
                sw.WriteLine("extern RV32DecodeBase rv32_decoders[];");

                sw.WriteLine("int RV32DEC_DMT_Decode(PRV32Inst inst, uint32_t data, uint32_t size)");
                sw.WriteLine("{");
                // inst->valid carries the result: the return values of the b2/b4 helpers are
                // ignored, and any size other than 2 or 4 returns 0.
                sw.WriteLine("\tinst->valid = 0;");
                sw.WriteLine("\tif (size == 2)");
                sw.WriteLine("\t{");
                sw.WriteLine("\t\tRV32DEC_DMT_Decode_b2(inst, data);");
                sw.WriteLine("\t\tif (inst->valid) return 1;");
                sw.WriteLine("\t}");
                sw.WriteLine("\tif (size == 4)");
                sw.WriteLine("\t{");
                sw.WriteLine("\t\tRV32DEC_DMT_Decode_b4(inst, data);");
                sw.WriteLine("\t\tif (inst->valid) return 1;");
                sw.WriteLine("\t}");
                sw.WriteLine("\tinst->valid = 0;");
                sw.WriteLine("\treturn 0;");
                sw.WriteLine("}");

                sw.WriteLine("int RV32DEC_DMT_Decode_b2(PRV32Inst inst, uint32_t data)");
                sw.WriteLine("{");
                // The trees used for 2-byte and 4-byte words are each flattened into nested tests
                // ending in Support/Decode calls, with 0 returned if nothing matched.
                sw.WriteLine(Tabby(ConvertDMTToC(RV32DecodeDMT.Byte2s)));
                sw.WriteLine("\treturn 0;");
                sw.WriteLine("}");

                sw.WriteLine("int RV32DEC_DMT_Decode_b4(PRV32Inst inst, uint32_t data)");
                sw.WriteLine("{");
                sw.WriteLine(Tabby(ConvertDMTToC(RV32DecodeDMT.Byte4s)));
                sw.WriteLine("\treturn 0;");
                sw.WriteLine("}");
            }
            catch (Exception) { return; }
            finally { if (sw != null) { sw.Close(); } sw = null; }
        }

        /// <summary>
        /// Finds a constructor taking one Enum_DARV32Inst, builds one decoder per enum value and
        /// keeps those whose Valid() is true; a type without such a constructor yields an empty
        /// list. Numbering continues across calls through ins2ctxs: if the first machine keeps 3
        /// instances (1 to 3), the next machine's first instance gets 4.
        /// </summary>
        internal List<MachineInstanceContext> MakeInstances(Type type)
        {
            var ret = new List<MachineInstanceContext>();
            var cix = type.GetConstructors().FirstOrDefault(_ci =>
            {
                var pis = _ci.GetParameters();
                if (pis.Length != 1) { return false; }
                if (pis[0].ParameterType != typeof(Enum_DARV32Inst)) { return false; }
                return true;
            });
            if (cix == null) { return ret; }

            foreach (Enum_DARV32Inst inst in Enum.GetValues(typeof(Enum_DARV32Inst)))
            {
                var dec = cix.Invoke(new object[] { inst }) as RV32DecodeBase;
                if (dec != null)
                {
                    if (dec.Valid())
                    {
                        var ctx = new MachineInstanceContext();
                        ctx.Instance = dec;
                        ctx.InsEName = String.Format("RV32_{0}_{1}", dec.GetType().Name, inst);
                        ctx.InsEValue = ins2ctxs.Count() + 1;
                        ret.Add(ctx);
                        ins2ctxs.Add(ctx);
                    }
                }
            }
            return ret;
        }





        private string ConvertDMTToC(RV32DecodeDMT dmt)
        {
            var sb = new StringBuilder();
            ConvertDMTToC(dmt, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Children are grouped by their top 10 key bits, and each consecutive run with the same
        /// group becomes one belt block keyed by the two 5-bit fields of that group; the node's own
        /// decoders follow the children. Key 0x08400003 gives group 0x08400000, bit0 1, bit1
        /// (0x08400000 &gt;&gt; 22) &amp; 31 = 1, and the value 3 to compare.
        /// </summary>
        private void ConvertDMTToC(RV32DecodeDMT dmt, StringBuilder sb)
        {
            var belt = new List<KeyValuePair<uint, RV32DecodeDMT>>();
            int i_0 = -1, i_1 = -1;
            // The first flush sees an empty belt and writes nothing.
            uint g_key = 0;
            foreach (var node in dmt.Children)
            {
                var key = node.Key;
                uint g_i = (key & 0xFFC00000u);
                if (g_i != g_key)
                {
                    ConvertDMTBeltToC(belt, i_0, i_1, sb);
                    i_0 = (int)(g_i >> 27);
                    i_1 = (int)((g_i >> 22) & 31);
                    belt.Clear();
                    g_key = g_i;
                }
                belt.Add(node);
            }
            ConvertDMTBeltToC(belt, i_0, i_1, sb);

            ConvertDMTNodeToC(dmt.Decodings, sb);
        }
        /// <summary>
        /// Opens a C scope with a belt_&lt;n&gt; local holding RV32DEC_Belt(data, bit0, bit1), then
        /// tests it against the low 22 key bits of each child.
        /// </summary>
        private void ConvertDMTBeltToC(List<KeyValuePair<uint, RV32DecodeDMT>> subs, int bit0, int bit1, StringBuilder sb)
        {
            if (subs.Count() == 0) { return; }
            sb.AppendLine("{");
            var var_belt = String.Format("belt_{0}", ++dmt_belt_level);
            sb.AppendLine(String.Format("uint32_t {0} = RV32DEC_Belt(data, {1}, {2});", var_belt, bit0, bit1));
            ConvertDMTBeltBSToC(subs, 0, subs.Count(), var_belt, sb);
            dmt_belt_level--;
            sb.AppendLine("}");
        }
        /// <summary>
        /// Emits a binary search over subs[start, start+count): two entries or fewer become
        /// equality tests, and more are split at the middle with a &lt;= test, which relies on the
        /// children being in ascending key order. With 5 entries from 0, mid is 2, the left gets
        /// entries 0 to 2 and the right gets 3 to 4.
        /// </summary>
        private void ConvertDMTBeltBSToC(List<KeyValuePair<uint, RV32DecodeDMT>> subs, int subs_start, int subs_count, string belt_var, StringBuilder sb)
        {
            if (subs_count <= 2)
            {
                uint key;
                KeyValuePair<uint, RV32DecodeDMT> node;
                if (subs_count > 0)
                {
                    node = subs[subs_start];
                    key = node.Key & 0x3FFFFFu;
                    sb.AppendLine(String.Format("if ({0} == {1})", belt_var, key));
                    sb.AppendLine("{");
                    node = subs[subs_start];
                    ConvertDMTToC(node.Value, sb);
                    sb.AppendLine("}");
                }
                if (subs_count > 1)
                {
                    node = subs[subs_start + 1];
                    key = node.Key & 0x3FFFFFu;
                    sb.AppendLine(String.Format("if ({0} == {1})", belt_var, key));
                    sb.AppendLine("{");
                    node = subs[subs_start + 1];
                    ConvertDMTToC(node.Value, sb);
                    sb.AppendLine("}");
                }
                return;
            }
            else
            {
                int subs_mid = subs_start + subs_count / 2;
                var node = subs[subs_mid];
                var key = node.Key & 0x3FFFFFu;
                sb.AppendLine(String.Format("if ({0} <= {1})", belt_var, key));
                sb.AppendLine("{");
                ConvertDMTBeltBSToC(subs, subs_start, subs_mid - subs_start + 1, belt_var, sb);
                sb.AppendLine("}");
                sb.AppendLine("else");
                sb.AppendLine("{");
                ConvertDMTBeltBSToC(subs, subs_mid + 1, subs_start + subs_count - subs_mid - 1, belt_var, sb);
                sb.AppendLine("}");
            }
        }
        /// <summary>
        /// For each valid decoder at the node, emits "if Support, then if Decode, return 1" on its
        /// table slot, so earlier decoders take priority. Decoders whose class or instruction has
        /// no registered instance are skipped.
        /// </summary>
        private void ConvertDMTNodeToC(List<RV32DecodeBase> decs, StringBuilder sb)
        {
            foreach (var dec in decs)
            {
                if (dec.Valid())
                {
                    var cls = dec.GetType();
                    MachineContext mctx = null;
                    if (dec2ctxs.TryGetValue(cls, out mctx))
                    {
                        var ictx = mctx.Instances.FirstOrDefault(_ctx => _ctx.Instance.EInst == dec.EInst);
                        if (ictx != null)
                        {
                            var proxy = String.Format("rv32_decoders[{0}]", ictx.InsEName);
                            var method_support = mctx.Method_Support;
                            var method_decode = mctx.Method_Decode;
                            sb.AppendLine(String.Format("if ({0}(&{1}, data))", method_support, proxy));
                            sb.AppendLine(String.Format("if ({0}(&{1}, data, inst))", method_decode, proxy));
                            sb.AppendLine("return 1;");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Translates a C# method body into C in one scan. Identifiers are mapped (types, bool
        /// literals, EInst, imme_flag, class qualifiers, helper names), and lines that start with
        /// DARV32Inst, inst or return are matched whole against the inst and operand patterns.
        /// Method "Decode" wraps the result in the inst setup and operand pool code; "inline" is
        /// used for the nested expressions taken from operand patterns.
        /// </summary>
        internal string ConvertCSharpToC(string code, string method, string defclass)
        {
            var sb = new StringBuilder();
            var member = String.Empty;
            // Set once any operand has been written, so the Decode prologue points inst->operands
            // at the pool.
            var addOpr = false;
            // convert
            for (int i = 0; i < code.Length; i++)
            {
                char c = code[i];
                // C# directives such as #region become C line comments; a '#' inside an operand
                // string never reaches here because those lines are consumed whole.
                if (c == '#')
                {
                    sb.Append("//");
                    continue;
                }
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    sb.Append(c);
                    continue;
                }
                // A token starts at any letter, digit or '_', so a numeric literal such as 0x1F
                // passes through as one token.
                int j = i + 1;
                for (; j < code.Length; j++)
                {
                    c = code[j];
                    if (!char.IsLetterOrDigit(c) && c != '_') { break; }
                }
                int e_j = j;
                var name = code.Substring(i, j - i);
                var text = String.Empty;
                var skips = false;
                var except = false;
                // After Enum_DARV32Inst. the next token becomes RV32_<token>, so
                // Enum_DARV32Inst.ADDI turns into RV32_ADDI.
                if (!String.IsNullOrEmpty(member))
                {
                    switch (member)
                    {
                        case "Enum_DARV32Inst": sb.Append("RV32_"); sb.Append(name); break;
                        default: break;
                    }
                    member = String.Empty;
                    i = e_j - 1;
                    continue;
                }
                switch (name)
                {
                    case "bool": sb.Append("int"); break;
                    case "byte": sb.Append("uint8_t"); break;
                    case "ushort": sb.Append("uint16_t"); break;
                    case "uint": sb.Append("uint32_t"); break;
                    case "ulong": sb.Append("uint64_t"); break;
                    case "true": sb.Append("1"); break;
                    case "false": sb.Append("0"); break;
                    case "EInst":
                    case "einst": sb.Append("dec->enumInst"); break;
                    case "imme_flag":
                        {
                            // imme_flag.Value reads the stored flag without its 0x40000000 marker;
                            // i is placed on the last character of "Value".
                            if (j < code.Length && code[j] == '.'
                                && j + 5 < code.Length
                                && code.Substring(j + 1, 5) == "Value")
                            {
                                sb.Append("(dec->imme_flag & 0x3FFFFFFF)");
                                skips = true;
                                i = j + 5;
                            }
                            else { sb.Append("dec->imme_flag"); }
                        }
                        break;
                    case "null": sb.Append("0"); break;
                    case "RV32EncodeBase":
                    case "RV32DecodeBase":
                        {
                            // Class qualifiers are dropped, so RV32DecodeBase.Belt(...) becomes
                            // RV32DEC_Belt(...); i = j makes the loop resume after the dot.
                            if (j < code.Length && code[j] == '.')
                            {
                                skips = true;
                                i = j;
                            }
                        }
                        break;
                    case "Enum_DARV32Inst":
                        {
                            if (j < code.Length && code[j] == '.')
                            {
                                skips = true;
                                member = name;
                                i = j;
                            }
                        }
                        break;
                    case "DARV32Inst":
                    case "inst":
                    case "return":
                        {
                            // These keywords take the rest of their line, so the patterns match a
                            // complete statement.
                            while (j < code.Length)
                            {
                                c = code[j];
                                if (c == '\r' || c == '\n') { break; }
                                j++;
                            }
                            text = code.Substring(i, j - i);
                            text = text.Trim();
                            if (Regex_New_DARV32Inst.Match(text).Success
                                || Regex_Null_DARV32Inst.Match(text).Success
                                || Regex_Assign_DARV32Inst.Match(text).Success)
                            {
                                // Nulling and returning the inst object are dropped and creating
                                // it only marks inst valid, since the C function fills the
                                // caller's inst and the Decode wrapper adds its own return.
                                if (!Regex_Null_DARV32Inst.Match(text).Success) { sb.Append("inst->valid = 1;"); }
                                except = true;
                            }
                            else if (Regex_Ret_DARV32Inst.Match(text).Success)
                            {
                                except = true;
                            }
                            else
                            {
                                var m = default(Match);
                                // Literal operand: each character is stored through osp, followed
                                // by a terminator, so "ra" gives 'r', 'a', 0.
                                if ((m = Regex_Add_Operands_String.Match(text)).Success)
                                {
                                    sb.AppendLine("{");
                                    var str = m.Groups[1].Value;
                                    for (int k = 0; k < str.Length; k++)
                                    {
                                        c = str[k];
                                        sb.AppendLine(String.Format("\t*(osp++) = '{0}';", c));
                                    }
                                    sb.AppendLine("\t*(osp++) = 0;");
                                    sb.AppendLine("}");
                                    addOpr = true;
                                    except = true;
                                }
                                else if ((m = Regex_Add_Operands_Imme.Match(text)).Success)
                                {
                                    sb.AppendLine("{");
                                    // sprintf returns the number of characters written, so osp
                                    // moves past them before the terminator is stored; the inner
                                    // expression is translated recursively.
                                    sb.AppendLine(String.Format("\tosp = osp + sprintf(osp, \"#%d\", {0});", ConvertCSharpToC(m.Groups[1].Value, "inline", defclass)));
                                    sb.AppendLine("\t*(osp++) = 0;");
                                    sb.AppendLine("}");
                                    addOpr = true;
                                    except = true;
                                }
                                else if ((m = Regex_Add_Operands_RegOfId.Match(text)).Success)
                                {
                                    sb.AppendLine("{");
                                    sb.AppendLine(String.Format("\tosp = RV32DEC_SPrint_RegOfId({0}, osp);", ConvertCSharpToC(m.Groups[1].Value, "inline", defclass)));
                                    sb.AppendLine("\t*(osp++) = 0;");
                                    sb.AppendLine("}");
                                    addOpr = true;
                                    except = true;
                                }
                                else if ((m = Regex_Add_Operands_BcOv.Match(text)).Success)
                                {
                                    sb.AppendLine("{");
                                    sb.AppendLine(String.Format("\tosp = osp + sprintf(osp, \"{0}%d{1}\",{2});", m.Groups[2].Value, m.Groups[3].Value, ConvertCSharpToC(m.Groups[4].Value, "inline", defclass)));
                                    sb.AppendLine("\t*(osp++) = 0;");
                                    sb.AppendLine("}");

                                    addOpr = true;
                                    except = true;
                                }
                                else if ((m = Regex_Add_Operands_BxOv.Match(text)).Success)
                                {
                                    sb.AppendLine("{");
                                    sb.AppendLine(String.Format("\tosp = osp + sprintf(osp, \"{0}%d{1}%d{2}\",{3},{4});"
                                        , m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value
                                        , ConvertCSharpToC(m.Groups[5].Value, "inline", defclass)
                                        , ConvertCSharpToC(m.Groups[6].Value, "inline", defclass)));
                                    sb.AppendLine("\t*(osp++) = 0;");
                                    sb.AppendLine("}");
                                    addOpr = true;
                                    except = true;
                                }
                                else if ((m = Regex_Add_Operands_BrOv.Match(text)).Success)
                                {
                                    // Group 3 is the ", #" piece, group 4 the closing ']', group 5
                                    // the register expression and group 6 the offset; '[' is
                                    // written directly before the register name.
                                    sb.AppendLine("{");
                                    sb.AppendLine("\t*(osp++) = '[';");
                                    sb.AppendLine(String.Format("\tosp = RV32DEC_SPrint_RegOfId({0}, osp);", ConvertCSharpToC(m.Groups[5].Value, "inline", defclass)));
                                    sb.AppendLine(String.Format("\tosp = osp + sprintf(osp, \"{0}%d{1}\",{2});", m.Groups[3].Value, m.Groups[4].Value, ConvertCSharpToC(m.Groups[6].Value, "inline", defclass)));
                                    sb.AppendLine("\t*(osp++) = 0;");
                                    sb.AppendLine("}");
                                    addOpr = true;
                                    except = true;
                                }
                                else if ((m = Regex_Add_Operands_CSR.Match(text)).Success)
                                {
                                    sb.AppendLine("{");
                                    sb.AppendLine("\tosp = osp + sprintf(osp, \"0x%03X\", csr);");
                                    sb.AppendLine("\t*(osp++) = 0;");
                                    sb.AppendLine("}");
                                    addOpr = true;
                                    except = true;
                                }
                                else
                                {
                                    // Unmatched line: only the keyword is emitted and, with except
                                    // false, scanning resumes right after it, so "return true;"
                                    // becomes "return 1;".
                                    sb.Append(name);
                                }
                            }
                        }
                        break;
                    case "Fill":
                    case "FillImme":
                    case "CheckImme":
                    case "CheckUImme":
                        sb.Append("RV32ENC_"); sb.Append(name); break;
                    case "Belt":
                    case "Signed":
                        sb.Append("RV32DEC_"); sb.Append(name); break;
                    case "RegOfId":
                        sb.Append("RV32DEC_SPrint_"); sb.Append(name); break;
                    default:
                        sb.Append(name);
                        break;
                }
                // skips means i is already placed, except jumps to the line end, and otherwise
                // scanning continues after the token.
                if (!skips)
                {
                    if (except) { i = j - 1; }
                    else { i = e_j - 1; }
                }
            }
            // Prologue: take the pool pointer, clear valid, copy enumInst, data and size, and
            // point operands at the pool only if an operand was written. The epilogue adds one
            // more terminator, so the list ends in two zeros, then passes osp to
            // RV32DEC_SPool_Update and returns valid.
            if (method == "Decode")
            {
                var temp = sb;
                sb = new StringBuilder();
                sb.AppendLine("\tchar* osp = RV32DEC_SPool_Malloc();");
                sb.AppendLine("\tinst->valid = 0;");
                sb.AppendLine("\tinst->enumInst = dec->enumInst;");
                sb.AppendLine("\tinst->data = data;");
                sb.AppendLine("\tinst->size = dec->bytesCount;");
                if (addOpr) { sb.AppendLine("\tinst->operands = osp;"); }
                else { sb.AppendLine("\tinst->operands = 0;"); }
                sb.AppendLine(temp.ToString());
                if (addOpr)
                {
                    sb.AppendLine("\t*(osp++) = 0;");
                }
                sb.AppendLine("\tRV32DEC_SPool_Update(osp);");
                sb.AppendLine("\treturn inst->valid;");
            }
            return Tabby(sb.ToString());
        }

        /// <summary>
        /// Re-indents C text: leading whitespace on each line is dropped, and lines get one tab per
        /// open brace, starting at one. A line after an "if (", "for (" or "while (" header gets an
        /// extra tab unless it opens with '{' or the header line ended in ';'. "if (a)\nreturn 1;"
        /// becomes "\tif (a)\n\t\treturn 1;".
        /// </summary>
        internal string Tabby(string code)
        {
            var sb = new StringBuilder();
            var enter = true;
            var skipper = false;
            var tabc = 1;
            var lastc = '\0';
            for (int i = 0; i < code.Length; i++)
            {
                char c = code[i];
                switch (c)
                {
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                        break;
                    default:
                        if (enter)
                        {
                            for (int j = 0; j < tabc; j++) { sb.Append("\t"); }
                            if (skipper)
                            {
                                if (c != '{' && lastc != ';')
                                {
                                    sb.Append("\t");
                                }
                            }
                            enter = false;
                            skipper = false;
                        }
                        // lastc is the last non-whitespace character, so at the start of a new
                        // line it is the end of the previous line.
                        lastc = c;
                        break;
                }
                switch (c)
                {
                    case '{': sb.Append(c); tabc++; break;
                    case '}': sb.Append(c); tabc--; break;
                    case '\n':
                    case '\r':
                        sb.Append(c);
                        enter = true;
                        break;
                    case '\t':
                    case ' ':
                        // Spaces and tabs are kept only after a line's first visible character.
                        if (!enter) { sb.Append(c); }
                        break;
                    case 'i':
                        // The keyword checks need exactly one space before '(' to set skipper.
                        if (i + 3 < code.Length && code[i + 1] == 'f' && code[i + 2] == ' ' && code[i + 3] == '(')
                        {
                            skipper = true;
                        }
                        sb.Append(c);
                        break;
                    case 'f':
                        if (i + 4 < code.Length && code[i + 1] == 'o' && code[i + 2] == 'r' && code[i + 3] == ' ' && code[i + 4] == '(')
                        {
                            skipper = true;
                        }
                        sb.Append(c);
                        break;
                    case 'w':
                        if (i + 6 < code.Length && code[i + 1] == 'h' && code[i + 2] == 'i' && code[i + 3] == 'l' && code[i + 4] == 'e' && code[i + 5] == ' ' && code[i + 6] == '(')
                        {
                            skipper = true;
                        }
                        sb.Append(c);
                        break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
        #endregion
    }
}
