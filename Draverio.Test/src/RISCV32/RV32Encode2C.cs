/*
 * Generates a C project from the RV32 encoder classes that pair with the decoders an RV32Decode2C
 * has already mapped. It writes one header and one C file per encoder class, a base header and C
 * file holding the RV32ENC_Encode dispatcher, and a gcc batch script. Each C body comes from
 * reading the encoder's C# source, cutting out its Support and Write method bodies by brace
 * counting, and rewriting them with word substitutions and whole-statement regular expressions.
 * Mapping runs first; the header writer then sets the C function names that the C writers and the
 * dispatcher print, so headers precede C files and the base C file comes last.
 */
using Draverio.Common;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Draverio.Test.RISCV32
{
    /// <summary>
    /// Holds the state of one generation run. enc2ctxs maps each encoder Type to its context and is
    /// keyed by Type, so a repeated mapping overwrites. ins2ctxs lists every encoder instance
    /// across all classes in mapping order. ins2anocs caches the Support and Write bodies found for
    /// other classes while scanning a source file. enc2bytes and enc4bytes are rebuilt by the base
    /// C writer to group instances by instruction and width. The RV32Decode2C given to the
    /// constructor supplies the decoder contexts and the Tabby formatter.
    /// </summary>
    public class RV32Encode2C : IDisposable
    {
        /// <summary>
        /// 反汇编器
        /// </summary>
        RV32Decode2C d2c;
        /// <summary>
        /// 映射：编码器类 ==> 编码器上下文
        /// </summary>
        Dictionary<Type, MachineContext> enc2ctxs = new Dictionary<Type, MachineContext>();
        /// <summary>
        /// 映射：编码器指令 ==> 编码器指令上下文
        /// </summary>
        List<MachineInstanceContext> ins2ctxs = new List<MachineInstanceContext>();

        // 以下均用于输出 C 代码
        /// <summary>
        /// 映射：编码器类名 ==> 类内部代码求值实现
        /// </summary>
        Dictionary<string, MachineInstanceAnoCSharp> ins2anocs = new Dictionary<string, MachineInstanceAnoCSharp>();
        /// <summary>
        /// 编码器指令映射：实例枚举 ==> 整数集合 数合法可配置 2B
        /// </summary>
        Dictionary<Enum_DARV32Inst, List<MachineInstanceContext>> enc2bytes = new Dictionary<Enum_DARV32Inst, List<MachineInstanceContext>>();
        /// <summary>
        /// 编码器指令映射：实例枚举 ==> 整数集合 数合法可配置 4B
        /// </summary>
        Dictionary<Enum_DARV32Inst, List<MachineInstanceContext>> enc4bytes = new Dictionary<Enum_DARV32Inst, List<MachineInstanceContext>>();

        /// <summary>
        /// Only stores the decoder converter; nothing is mapped or written until
        /// WriteOpenGCCProjectDir runs.
        /// </summary>
        public RV32Encode2C(RV32Decode2C _d2c)
        {
            this.d2c = _d2c;
        }
        /// <summary>
        /// Clears the mapping, the instance list and the anonymous-code cache, and drops the
        /// decoder reference. enc2bytes and enc4bytes keep their contents. After this call Tabby
        /// returns code unchanged.
        /// </summary>
        public void Dispose()
        {
            this.enc2ctxs.Clear();
            this.ins2ctxs.Clear();
            this.ins2anocs.Clear();
            this.d2c = null;
        }
        /// <summary>
        /// Delegates to the overload below with a fixed output directory. That directory must
        /// already exist, because the writers create files but not directories, and their
        /// exceptions are swallowed.
        /// </summary>
        public void WriteOpenGCCProjectDir()
        {
            WriteOpenGCCProjectDir("E:\\m\\sn\\P\\PlcKeyTool\\OpenGCC");
        }
        /// <summary>
        /// 写 OpenGCC 项目文件夹
        /// </summary>
        public void WriteOpenGCCProjectDir(string dirname)
        {
            // Mapping comes first because every later step iterates enc2ctxs or ins2ctxs. A
            // decoder class whose encoder cannot be found is left out of the project without any
            // message.
            MappedFromRV32Decode2C();

            // 写出 Base 文件
            WriteRV32EncodeBaseH(Path.Combine(dirname, "RV32EncodeBase.h"));
            // First pass: each class gets its .h and .c paths in the output directory, named after
            // the encoder type. The header is written before the C file because WriteRV32EncodeH
            // is where Method_Support and Method_Encode are assigned, and the C file prints those
            // names in its function definitions.
            foreach (MachineContext ctx in this.enc2ctxs.Values)
            {
                ctx.CHFile = Path.Combine(dirname, ctx.MacType.Name + ".h");
                ctx.CCFile = Path.Combine(dirname, ctx.MacType.Name + ".c");
                this.WriteRV32EncodeH(ctx);
                this.WriteRV32EncodeC(ctx);
            }
            foreach (MachineContext ctx in this.enc2ctxs.Values)
            {
                if (!ctx.CHFile_Ok)
                {
                    this.WriteRV32EncodeH(ctx);
                }
                if (!ctx.CCFile_Ok)
                {
                    this.WriteRV32EncodeC(ctx);
                }
            }
            // Written after all per-class headers so it can include each CHFile and print each
            // class's Method_Support and Method_Encode names in the dispatcher.
            this.WriteRV32EncodeBaseC(Path.Combine(dirname, "RV32EncodeBase.c"));
            // The script lists whatever .c files are in the directory at this moment, so it runs
            // last, after each C file has been written or deleted.
            this.WriteGenerateBat(Path.Combine(dirname, "gen_opengcc.bat"));
        }
        /// <summary>
        /// 写生成编译脚本
        /// </summary>
        /// <param name="filename"></param>
        void WriteGenerateBat(string filename)
        {
            // Builds a single gcc command from the file names of every .c file in the script's own
            // directory, including files not produced by this class. The i686 mingw compiler links
            // them into a shared OpenGcc.dll, and --kill-at drops the @n suffixes from stdcall
            // export names. If the directory cannot be listed, the method returns without writing
            // a script; a failure during writing is swallowed after the writer is closed.
            string outdir = Path.GetDirectoryName(filename);
            string[] c_files;
            try
            {
                c_files = Directory.GetFiles(outdir, "*.c", SearchOption.TopDirectoryOnly);
            }
            catch (Exception)
            {
                return;
            }
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                // File names are written without their directory, so the script has to be run from
                // the output directory.
                sw.Write(@"i686-w64-mingw32-gcc ");
                foreach (string cf in c_files)
                {
                    sw.Write(Path.GetFileName(cf));
                    sw.Write(@" ");
                }
                sw.WriteLine(@"-shared -o OpenGcc.dll -Wl,--kill-at");
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                sw = null;
            }
        }
        /// <summary>
        /// 在指定文件中写入基础的 RV32Enc 的头文件信息
        /// </summary>
        /// <param name="filename"></param>
        void WriteRV32EncodeBaseH(string filename)
        {
            // Writes the shared header that declares the two width switches and the dispatcher.
            // RV32Inst.h is included by name, so gcc must find it beside the generated files. Any
            // I/O exception is swallowed.
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                sw.WriteLine(@"#ifndef RV32_ENCODE_BASE_H");
                sw.WriteLine(@"#define RV32_ENCODE_BASE_H");
                sw.WriteLine(@"#include <stdint.h>");
                sw.WriteLine(@"#include ""RV32Inst.h""");
                sw.WriteLine(@"int RV32ENC_Encode_2Bytes_SetEnable(int enable);");
                sw.WriteLine(@"int RV32ENC_Encode_4Bytes_SetEnable(int enable);");
                sw.WriteLine(@"int RV32ENC_Encode(PRV32Inst inst);");
                sw.WriteLine(@"#endif");
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                sw = null;
            }
        }
        /// <summary>
        /// 指定文件，写 RV32Enc 的基础文件
        /// </summary>
        /// <param name="filename"></param>
        void WriteRV32EncodeBaseC(string filename)
        {
            // Writes the dispatcher RV32ENC_Encode. The generated C builds the operand detail list
            // once and switches on the instruction enum. For each candidate encoder of that
            // instruction it calls the Support function and, on a nonzero result, the Encode
            // function, then returns 1. An instruction with no accepting candidate, or with no
            // case at all, ends with inst->valid cleared and a return of 0.
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filename, false);
                sw.WriteLine("#include \"RV32EncodeBase.h\"");
                // Headers are included by bare file name, which works because they are all written
                // into the same directory as this file.
                foreach (MachineContext ctx in this.enc2ctxs.Values)
                {
                    sw.WriteLine(string.Format("#include \"{0}\"", Path.GetFileName(ctx.CHFile)));
                }
                // Regroups every encoder instance by instruction enum into a 2-byte map and a
                // 4-byte map. Within each list the order is that of ins2ctxs, and that order
                // decides which candidate the C code tries first.
                enc2bytes.Clear();
                enc4bytes.Clear();
                foreach (MachineInstanceContext ctx in this.ins2ctxs)
                {
                    List<MachineInstanceContext> lists = null;
                    // Only BytesCount == 2 counts as the short width; any other value, not just 4,
                    // lands in the 4-byte map.
                    if (ctx.Instance.BytesCount == 2)
                    {
                        if (!this.enc2bytes.TryGetValue(ctx.Instance.EInst, out lists))
                        {
                            this.enc2bytes.Add(ctx.Instance.EInst, lists = new List<MachineInstanceContext>());
                        }
                    }
                    else
                    {
                        if (!this.enc4bytes.TryGetValue(ctx.Instance.EInst, out lists))
                        {
                            this.enc4bytes.Add(ctx.Instance.EInst, lists = new List<MachineInstanceContext>());
                        }
                    }
                    // lists is either the existing list or the one just added for that key, so
                    // several encoder instances for one instruction accumulate instead of
                    // replacing each other.
                    lists.Add(ctx);
                }
                // Both widths start enabled in the generated C; the SetEnable functions emitted
                // below overwrite these flags at run time.
                sw.WriteLine("static int _enc_2bytes_enable = 1;");
                sw.WriteLine("static int _enc_4bytes_enable = 1;");
                sw.WriteLine();
                // The decoder table is only declared extern here, so another source file linked
                // into the same DLL has to define it. The generated code indexes it by the
                // instruction's enum name.
                sw.WriteLine("extern RV32DecodeBase rv32_decoders[];");
                sw.WriteLine();
                sw.WriteLine("int RV32ENC_Encode_2Bytes_SetEnable(int enable)");
                sw.WriteLine("{");
                sw.WriteLine("\t_enc_2bytes_enable = enable;");
                sw.WriteLine("}");
                sw.WriteLine("int RV32ENC_Encode_4Bytes_SetEnable(int enable)");
                sw.WriteLine("{");
                sw.WriteLine("\t_enc_4bytes_enable = enable;");
                sw.WriteLine("}");
                sw.WriteLine("int RV32ENC_Encode(PRV32Inst inst)");
                sw.WriteLine("{");
                // The detail buffer holds at most 32 items. RV32ENC_MakeDetail receives that
                // capacity and returns the count, which every Support and Encode call receives as
                // dets_num.
                sw.WriteLine("\tstatic RV32DetailItem dets[32];");
                sw.WriteLine("\tint n_det = RV32ENC_MakeDetail(inst, dets, 32);");
                // The key sets of both maps are merged, so an instruction that has both 2-byte and
                // 4-byte encoders gets exactly one case label.
                HashSet<Enum_DARV32Inst> insts = new HashSet<Enum_DARV32Inst>();
                foreach (Enum_DARV32Inst einst in enc2bytes.Keys)
                {
                    insts.Add(einst);
                }
                foreach (Enum_DARV32Inst einst in enc4bytes.Keys)
                {
                    insts.Add(einst);
                }
                sw.WriteLine("\tswitch (inst->enumInst)");
                sw.WriteLine("\t{");
                foreach (Enum_DARV32Inst einst in insts)
                {
                    // Example: instruction X with one 2-byte instance from class A and one 4-byte
                    // instance from class B produces case RV32_X. It contains an enabled-2-bytes
                    // block that tries A_Support and A_Encode, then an enabled-4-bytes block that
                    // tries B_Support and B_Encode, then break. The 2-byte block is emitted first,
                    // so a 2-byte encoding wins when both widths are enabled and both Support
                    // calls accept.
                    sw.WriteLine("\t\tcase RV32_{0}:", einst);
                    {
                        // The enable guard is emitted even when the instruction has no 2-byte
                        // candidates, which leaves an empty block.
                        sw.WriteLine("\t\t\tif (_enc_2bytes_enable)");
                        sw.WriteLine("\t\t\t{");
                        List<MachineInstanceContext> ctxs;
                        if (enc2bytes.TryGetValue(einst, out ctxs))
                        {
                            foreach (MachineInstanceContext enctx in ctxs)
                            {
                                MachineContext machine_ctx = enctx.Parent;
                                if (machine_ctx != null)
                                {
                                    // InsEName is pasted in as the array index, so it has to
                                    // compile as a C integer constant in this file.
                                    sw.WriteLine("\t\t\t\tif ({0}(&rv32_decoders[{1}], inst, dets, n_det))", machine_ctx.Method_Support, enctx.InsEName);
                                    sw.WriteLine("\t\t\t\t{");
                                    sw.WriteLine("\t\t\t\t\t{0}(&rv32_decoders[{1}], inst, dets, n_det);", machine_ctx.Method_Encode, enctx.InsEName);
                                    sw.WriteLine("\t\t\t\t\treturn 1;");
                                    sw.WriteLine("\t\t\t\t}");
                                }
                            }
                        }
                        sw.WriteLine("\t\t\t}");
                    }
                    {
                        sw.WriteLine("\t\t\tif (_enc_4bytes_enable)");
                        sw.WriteLine("\t\t\t{");
                        List<MachineInstanceContext> ctxs;
                        if (enc4bytes.TryGetValue(einst, out ctxs))
                        {
                            foreach (MachineInstanceContext enctx in ctxs)
                            {
                                MachineContext machine_ctx = enctx.Parent;
                                if (machine_ctx != null)
                                {
                                    sw.WriteLine("\t\t\t\tif ({0}(&rv32_decoders[{1}], inst, dets, n_det))", machine_ctx.Method_Support, enctx.InsEName);
                                    sw.WriteLine("\t\t\t\t{");
                                    sw.WriteLine("\t\t\t\t\t{0}(&rv32_decoders[{1}], inst, dets, n_det);", machine_ctx.Method_Encode, enctx.InsEName);
                                    sw.WriteLine("\t\t\t\t\treturn 1;");
                                    sw.WriteLine("\t\t\t\t}");
                                }
                            }
                        }
                        sw.WriteLine("\t\t\t}");
                    }
                    sw.WriteLine("\t\tbreak;");
                }
                sw.WriteLine("\t}");
                // Reached when no case matched or when every candidate's Support returned 0; the
                // instruction is then marked invalid.
                sw.WriteLine("\tinst->valid = 0;");
                sw.WriteLine("\treturn 0;");
                sw.WriteLine("}");
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                sw = null;
            }
        }
        /// <summary>
        /// 在指定文件中写入 RV32Enc 的头文件信息
        /// </summary>
        /// <param name="ctx"></param>
        void WriteRV32EncodeH(MachineContext ctx)
        {
            // Writes the per-class header. The include guard is the upper-cased type name plus _H.
            // The header that RV32Decode2C generated for the matching decoder is included by its
            // file name.
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(ctx.CHFile, false);
                string macro_ctl = ctx.MacType.Name.ToUpper() + "_H";
                sw.WriteLine("#ifndef " + macro_ctl);
                sw.WriteLine("#define " + macro_ctl);
                sw.WriteLine(@"#include ""RV32Inst.h""");
                sw.WriteLine(@"#include ""RV32DecodeBase.h""");
                sw.WriteLine(@"#include ""{0}""", Path.GetFileName(ctx.CHFile_Decode));
                // The only place the C function names are assigned: TypeName_Support and
                // TypeName_Encode. WriteRV32EncodeC and WriteRV32EncodeBaseC read them, so they
                // stay null for a class whose header was never opened successfully.
                ctx.Method_Support = ctx.MacType.Name + "_Support";
                ctx.Method_Encode = ctx.MacType.Name + "_Encode";
                sw.WriteLine(@"int {0}(PRV32DecodeBase dec, PRV32Inst inst, PRV32DetailItem dets, int dets_num);", ctx.Method_Support);
                sw.WriteLine(@"int {0}(PRV32DecodeBase dec, PRV32Inst inst, PRV32DetailItem dets, int dets_num);", ctx.Method_Encode);
                sw.WriteLine("#endif");
                // Set only after every line has been written; an exception leaves it false, so the
                // second pass of WriteOpenGCCProjectDir tries again.
                ctx.CHFile_Ok = true;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                sw = null;
            }
        }
        /// <summary>
        /// 在指定文件中写入 RV32Enc 的编码器 C 文件信息
        /// </summary>
        /// <param name="ctx"></param>
        void WriteRV32EncodeC(MachineContext ctx)
        {
            // Produces the class's C file. Method bodies come from ins2anocs when an earlier scan
            // of another source file found this class, or else from scanning the class's own .cs
            // file. A body that is not found stays empty and yields an empty C function. Any
            // exception while reading or scanning deletes an existing C file and returns with
            // CCFile_Ok false.
            string code_support = string.Empty;
            string code_encode = string.Empty;
            // 查找、分析其 C# 代码
            // 先检查一下是否存在匿名 C# 类的解码器
            MachineInstanceAnoCSharp mac = null;
            // The cache is checked by type name before touching the disk. A source file may define
            // several encoder classes, and the scanner stores the bodies of every non-target class
            // it meets.
            if (ins2anocs.TryGetValue(ctx.MacType.Name, out mac))
            {
                code_support = mac.Code_Support;
                code_encode = mac.Code_Encode;
            }
            else
            {
                // The source is expected three directories above App.Path, in the Core project's
                // Encodes folder, in a file named exactly like the encoder type.
                string srcname = Path.Combine(App.Path, "..", "..", "..", "Draverio.Core.DirectlyAsse", "RISCV32", "Assemblies", "Encodes", ctx.MacType.Name + ".cs");
                try
                {
                    string source = File.ReadAllText(srcname);
                    string before_brace = string.Empty;
                    // 寻找指定类、指定方法的代码，需要考虑：方法之间可能嵌套，括号未闭合，有多个类等情况
                    string macname = string.Empty;
                    // _ibrace is the current brace depth. _method_ibrace is the depth just outside
                    // the body being captured. last_nbr_index is where the current line starts,
                    // method_index is where the last non-empty line started, and last_ime_index is
                    // the first character of the body being captured.
                    int _ibrace = 0;
                    int _method_ibrace = 0;
                    int last_br_index = 0, last_nbr_index = 0;
                    int method_index = -1;
                    int method_type = 0; // 0 : None 1 : Support 2 : Encode
                    int last_ime_index = -1;
                    Match match_class = null;
                    for (int i = 0; i < source.Length; i++)
                    {
                        char c = source[i];
                        switch (c)
                        {
                            case '\r':
                            case '\n':
                                // A line break updates method_index only when the line before it
                                // had content. For a CRLF pair the \n therefore does not replace
                                // the start of the real line with an empty one, and blank lines
                                // are skipped too.
                                if (i > last_nbr_index)
                                {
                                    method_index = last_nbr_index;
                                }
                                last_nbr_index = i + 1;
                                break;
                            case '{':
                                _ibrace++;
                                // The text between the line start and the brace is matched against
                                // the class and method patterns. For a brace on its own line that
                                // text is empty, so the previous non-empty line is used instead. A
                                // Support signature followed by a line holding only { therefore
                                // still matches Regex_Method_Support.
                                before_brace = source.Substring(last_nbr_index, i - last_nbr_index).Trim();
                                if (string.IsNullOrEmpty(before_brace) && method_index >= 0)
                                {
                                    before_brace = source.Substring(method_index, last_nbr_index - method_index).Trim();
                                }
                                // A class header switches the scanner to that class. For the
                                // target class, bodies go to the local strings. For any other
                                // class a fresh cache entry is created and becomes mac, which
                                // receives that class's bodies.
                                if ((match_class = Regex_Class_Header.Match(before_brace)).Success)
                                {
                                    macname = match_class.Groups[1].Value;
                                    macname = macname.Trim();
                                    if (macname != ctx.MacType.Name) // 如果不是这个类的解码器
                                    {
                                        // 那么单独放在缓存中
                                        this.ins2anocs[macname] = mac = new MachineInstanceAnoCSharp();
                                        mac.MacTypeName = macname;
                                    }
                                    continue;
                                }
                                else if (Regex_Method_Support.Match(before_brace).Success)
                                {
                                    method_type = 1;
                                    // The depth before this brace is recorded, so the body ends at
                                    // the closing brace that returns to it, whatever nested blocks
                                    // lie inside.
                                    _method_ibrace = _ibrace - 1;
                                    last_ime_index = i + 1;
                                    continue;
                                }
                                else if (Regex_Method_Encode.Match(before_brace).Success)
                                {
                                    method_type = 2;
                                    _method_ibrace = _ibrace - 1;
                                    last_ime_index = i + 1;
                                    continue;
                                }
                                break;
                            case '}':
                                _ibrace--;
                                // A closing brace ends the capture only when it brings the depth
                                // back to the method's outer level, so braces of nested if, for or
                                // lambda blocks inside the body are passed over.
                                if (last_ime_index >= 0 && method_type > 0 && _method_ibrace == _ibrace)
                                {
                                    // The length drops one character besides the brace, so the
                                    // character just before the closing brace is cut too. For a
                                    // body '{ x; }' starting at index 0, last_ime_index is 1 and
                                    // the length is 5 - 1 - 1 = 3, giving ' x;'.
                                    string method_code = source.Substring(last_ime_index, i - last_ime_index - 1);
                                    switch (method_type)
                                    {
                                        case 1:
                                            if (macname == ctx.MacType.Name)
                                            {
                                                code_support = method_code;
                                            }
                                            else
                                            {
                                                mac.Code_Support = method_code;
                                            }
                                            break;
                                        case 2:
                                            if (macname == ctx.MacType.Name)
                                            {
                                                code_encode = method_code;
                                            }
                                            else
                                            {
                                                mac.Code_Encode = method_code;
                                            }
                                            break;
                                    }
                                    method_type = 0;
                                }
                                break;
                            case '=':
                            {
                                // An expression-bodied member. Only the Support signature is
                                // recognized here, and the text from after => up to the line break
                                // is reduced to a constant result.
                                if (i + 1 < source.Length && source[i + 1] == '>') // Lamda 表达式
                                {
                                    before_brace = source.Substring(last_nbr_index, i - last_nbr_index);
                                    if (Regex_Method_Support.Match(before_brace).Success)
                                    {
                                        last_ime_index = i + 2;
                                        for (; i < source.Length && source[i] != '\r' && source[i] != '\n'; i++) ;
                                        // The substring again stops one character short; for '=>
                                        // true;' this removes the semicolon and leaves ' true'.
                                        string method_code = source.Substring(last_ime_index, i - last_ime_index - 1);
                                        // Steps back so the line break itself is handled on the next pass.
                                        i--;
                                        // Any expression that contains the text true becomes
                                        // return 1, and every other one becomes return 0. For
                                        // example, '=> true;' gives '\treturn 1;' and '=> false;'
                                        // gives '\treturn 0;'.
                                        if (method_code.Contains("true"))
                                        {
                                            method_code = "\treturn 1;";
                                        }
                                        else
                                        {
                                            method_code = "\treturn 0;";
                                        }
                                        if (macname == ctx.MacType.Name)
                                        {
                                            code_support = method_code;
                                        }
                                        else
                                        {
                                            mac.Code_Support = method_code;
                                        }
                                    }
                                }    
                            } break;
                        }
                    }
                }
                catch (Exception)
                {
                    // 如果没有 CS 文件，那么删除 C 文件
                    try
                    {
                        // Reached for any failure in reading or scanning, not only a missing file.
                        // A C file left from an earlier run is removed, so the build script, which
                        // lists the directory, will not include it.
                        if (!string.IsNullOrEmpty(ctx.CCFile) && File.Exists(ctx.CCFile))
                        {
                            File.Delete(ctx.CCFile);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    return;
                }
            }
            // 写文件
            StreamWriter sw = null;
            try
            {
                // The definitions repeat the header's signatures exactly. The translated bodies
                // rely on the parameter names dec, inst, dets and dets_num, which are the names
                // ConvertCSharpToC emits for decoder fields and operand details.
                sw = new StreamWriter(ctx.CCFile, false);
                sw.WriteLine("#include <string.h>");
                sw.WriteLine("#include <stdio.h>");
                sw.WriteLine("#include <stdlib.h>");
                sw.WriteLine("#include \"RV32EncodeUtil.h\"");
                sw.WriteLine("#include \"{0}\"", Path.GetFileName(ctx.CHFile));
                sw.WriteLine();
                // support
                sw.WriteLine(@"int {0}(PRV32DecodeBase dec, PRV32Inst inst, PRV32DetailItem dets, int dets_num)", ctx.Method_Support);
                sw.WriteLine("{");
                sw.WriteLine(ConvertCSharpToC(code_support, "Support", "RV32EncodeBase"));
                sw.WriteLine("}");
                // encode
                sw.WriteLine(@"int {0}(PRV32DecodeBase dec, PRV32Inst inst, PRV32DetailItem dets, int dets_num)", ctx.Method_Encode);
                sw.WriteLine("{");
                sw.WriteLine(ConvertCSharpToC(code_encode, "Encode", "RV32EncodeBase"));
                sw.WriteLine("}");
                // Only a fully written file is marked done; otherwise the second pass retries it.
                ctx.CCFile_Ok = true;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                sw = null;
            }
        }

        #region
        /// <summary>
        /// Pairs each decoder class known to the RV32Decode2C with its encoder class. The encoder
        /// name is the decoder name without its first character, looked up in the decoder's
        /// assembly under the Encodes namespace; for example, DRV32Foo maps to the Encodes type
        /// RV32Foo. A decoder whose name does not start with DRV32, or whose encoder type is not
        /// found, throws inside the try and is skipped without a message.
        /// </summary>
        void MappedFromRV32Decode2C()
        {
            foreach (RV32Decode2C.MachineContext ctx in d2c.Dec2Ctxs.Values)
            {
                try
                {
                    Type dec_type = ctx.MacType;
                    if (!dec_type.Name.StartsWith("DRV32"))
                    {
                        throw new Exception("非法的解码器名称：" + dec_type.Name);
                    }
                    string enc_name_space = "Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes";
                    string enc_type_name = dec_type.Name.Substring(1);
                    Type enc_type = dec_type.Assembly.GetType(string.Format("{0}.{1}", enc_name_space, enc_type_name));
                    if (enc_type == null)
                    {
                        throw new Exception("找不到编码器：" + enc_type_name);
                    }
                    MachineContext enc_ctx = new MachineContext();
                    enc_ctx.MacType = enc_type;
                    enc_ctx.MacEName = ctx.MacEName;
                    enc_ctx.MacEValue = ctx.MacEValue;
                    // The decoder's generated file names and flags are copied so that
                    // WriteRV32EncodeH can include the decoder header by name.
                    enc_ctx.CHFile_Decode = ctx.CHFile;
                    enc_ctx.CCFile_Decode = ctx.CCFile;
                    enc_ctx.CHFile_Decode_Ok = ctx.CHFile_Ok;
                    enc_ctx.CCFile_Decode_Ok = ctx.CCFile_Ok;
                    // MakeInstances also appends each instance to the global ins2ctxs list that
                    // the dispatcher is built from.
                    enc_ctx.Instances = MakeInstances(ctx, enc_ctx);
                    this.enc2ctxs[enc_type] = enc_ctx;
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Creates one encoder object per decoder instruction of the class. The encoder type must
        /// have a public constructor taking a single Enum_DARV32Inst. Without one the list is
        /// empty, so the class still gets its files but never appears in the dispatcher.
        /// </summary>
        List<MachineInstanceContext> MakeInstances(RV32Decode2C.MachineContext dec_ctx, MachineContext enc_ctx)
        {
            List<MachineInstanceContext> list = new List<MachineInstanceContext>();
            ConstructorInfo ctor = enc_ctx.MacType.GetConstructors().FirstOrDefault(_ci =>
            {
                ParameterInfo[] _pis = _ci.GetParameters();
                if (_pis.Length != 1)
                {
                    return false;
                }
                if (_pis[0].ParameterType != typeof(Enum_DARV32Inst))
                {
                    return false;
                }
                return true;
            });
            if (ctor == null)
            {
                return list;
            }
            foreach (RV32Decode2C.MachineInstanceContext dec_ins_ctx in dec_ctx.Instances)
            {
                RV32DecodeBase dec_ins = dec_ins_ctx.Instance;
                // Each encoder is built with the decoder instruction's enum value. Objects that
                // are not an RV32EncodeBase, or whose Valid() returns false, are dropped, so an
                // encoder class can decline individual instructions.
                RV32EncodeBase enc_ins = ctor.Invoke(new object[] { dec_ins.EInst }) as RV32EncodeBase;
                if (enc_ins == null || !enc_ins.Valid())
                {
                    continue;
                }
                MachineInstanceContext enc_ins_ctx = new MachineInstanceContext();
                enc_ins_ctx.Parent = enc_ctx;
                enc_ins_ctx.Instance = enc_ins;
                // The decoder's enum name and value are reused because the dispatcher indexes
                // rv32_decoders with InsEName.
                enc_ins_ctx.InsEName = dec_ins_ctx.InsEName;
                enc_ins_ctx.InsEValue = dec_ins_ctx.InsEValue;
                list.Add(enc_ins_ctx);
                // Added to both the per-class list and the global list. The global list's order
                // later fixes the order of candidates inside each switch case.
                this.ins2ctxs.Add(enc_ins_ctx);
            }
            return list;
        }
        /// <summary>
        /// Translates a C# method body to C in a single left-to-right pass. Non-identifier
        /// characters are copied as they are, and each identifier goes through a switch that
        /// renames types, fields and helpers. Words that can start a statement make the rest of the
        /// line a candidate for an ordered list of whole-statement regexes, whose captured
        /// sub-expressions are converted recursively. Loop variables found along the way are
        /// declared at the top of the result, which is then formatted by Tabby.
        /// </summary>
        string ConvertCSharpToC(string code, string method, string defclass)
        {
            StringBuilder sb = new StringBuilder();
            // last holds a qualifier whose next word needs a prefix. skipNext counts statements
            // still to drop after a stream guard, detAnys collects foreach and Any iterator names,
            // and vardefs collects for-loop counters. All of these are local to the call, so a
            // recursive call hoists its own declarations into its own fragment.
            string last = string.Empty;
            int skipNext = 0;
            List<string> detAnys = new List<string>();
            List<string> vardefs = new List<string>();
            // Outer parentheses are peeled repeatedly, so a captured condition such as '((x))'
            // becomes 'x'; the test looks only at the first and last characters.
            while (code.StartsWith("(") && code.EndsWith(")"))
            {
                code = code.Substring(1, code.Length - 2);
            }
            for (int i = 0; i < code.Length; i++)
            {
                char c = code[i];
                // '#' is turned into '//', so a directive line such as #region becomes a C line
                // comment.
                if (c == '#')
                {
                    sb.Append("//");
                    continue;
                }
                // Punctuation, spaces and line breaks are copied unchanged; this is how the dots,
                // operators and braces of the C# body reach the C output.
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    sb.Append(c);
                    continue;
                }
                // i1 ends on the first character after the identifier. Digits count as word
                // characters, so a numeric literal is read as one word and falls to the default
                // case.
                int i1 = i + 1;
                for (; i1 < code.Length; i1++)
                {
                    c = code[i1];
                    if (!char.IsLetterOrDigit(c) && c != '_')
                    {
                        break;
                    }
                }
                // i2 keeps the end of the word, because the statement branch below moves i1 on to
                // the end of the line.
                int i2 = i1;
                string word = code.Substring(i, i1 - i);
                string _statement = string.Empty;
                bool lastReturn = false;
                bool append = false;
                Match m_tmp = null;
                // Set only by Enum_DARV32Inst, whose next word is the enum member and gets the
                // RV32_ prefix. For 'Enum_DARV32Inst.X' the qualifier writes nothing and leaves i
                // on the dot. The loop steps past the dot, and X is emitted as RV32_X.
                if (!string.IsNullOrEmpty(last))
                {
                    if (last == "Enum_DARV32Inst")
                    {
                        sb.Append(@"RV32_");
                        sb.Append(word);
                    }
                    last = string.Empty;
                    i = i1 - 1;
                    continue;
                }
                switch (word)
                {
                    // Value types and literals get C equivalents: bool becomes int, true and false
                    // become 1 and 0, and sized unsigned types become stdint names.
                    case "bool": sb.Append(@"int"); break;
                    case "byte": sb.Append(@"uint8_t"); break;
                    case "ushort": sb.Append(@"uint16_t"); break;
                    case "ulong": sb.Append(@"uint64_t"); break;
                    case "true": sb.Append("1"); break;
                    case "false": sb.Append("0"); break;
                    // Instruction-format fields of the C# encoder are read from the decoder table
                    // entry passed in as dec.
                    case "EInst":
                    case "einst":
                        sb.Append("dec->enumInst");
                        break;
                    case "op":
                    case "opcode":
                        sb.Append("dec->opcode");
                        break;
                    case "funct2":
                        sb.Append("dec->funct2");
                        break;
                    case "funct3":
                        sb.Append("dec->funct3");
                        break;
                    case "funct4":
                        sb.Append("dec->funct4");
                        break;
                    case "funct5":
                        sb.Append("dec->funct5");
                        break;
                    case "funct6":
                        sb.Append("dec->funct6");
                        break;
                    case "funct7":
                        sb.Append("dec->funct7");
                        break;
                    case "imme_flag":
                        // imme_flag.Value becomes a mask of the low 30 bits, and the whole
                        // '.Value' is consumed by moving i onto its final 'e'. The check needs at
                        // least one character after Value. Otherwise the bare field is emitted and
                        // Value goes through the member-access case below.
                        if (i1 < code.Length && code[i1] == '.' && i1 + 5 < code.Length && code.Substring(i1 + 1, 5) == "Value")
                        {
                            sb.Append("(dec->imme_flag & 0x3FFFFFFF)");
                            append = true;
                            i = i1 + 5;
                        }
                        else
                        {
                            sb.Append("dec->imme_flag");
                        }
                        break;
                    case "null": sb.Append("0"); break;
                    case "DARV32DetailItem": sb.Append("PRV32DetailItem"); break;
                    // A class qualifier is dropped together with its dot. RV32EncodeBase.Fill(...)
                    // therefore continues as Fill and becomes RV32ENC_Fill. The name alone, with
                    // no dot after it, produces no output.
                    case "RV32EncodeBase":
                    case "RV32DecodeBase":
                        if (i1 < code.Length && code[i1] == '.')
                        {
                            append = true;
                            i = i1;
                        }
                        break;
                    case "Enum_DARV32Inst":
                        if (i1 < code.Length && code[i1] == '.')
                        {
                            append = true;
                            last = word;
                            i = i1;
                        }
                        break;
                    // Recognizes four exact forms starting at this word. inst.Details.Count, with
                    // an optional (), becomes dets_num. LastOrDefault() becomes a pointer to the
                    // last item and FirstOrDefault() becomes dets. inst.Details[expr] becomes
                    // (dets + expr) with expr converted recursively, so inst.Details[k+1] gives
                    // (dets + k+1). Each branch leaves i on the last consumed character; any other
                    // use of inst is copied as it is.
                    case "inst":
                        {
                            string to_count = "inst.Details.Count";
                            string to_last = "inst.Details.LastOrDefault()";
                            string to_first = "inst.Details.FirstOrDefault()";
                            string to_anyof = "inst.Details[";
                            if (i + to_count.Length <= code.Length && code.Substring(i, to_count.Length) == to_count)
                            {
                                sb.Append("dets_num");
                                append = true;
                                i += to_count.Length;
                                if (i + 2 <= code.Length && code.Substring(i, 2) == "()")
                                {
                                    i += 2;
                                }
                                i--;
                                break;
                            }
                            else if (i + to_last.Length <= code.Length && code.Substring(i, to_last.Length) == to_last)
                            {
                                sb.Append("(dets + (dets_num - 1))");
                                append = true;
                                i += to_last.Length;
                                i--;
                                break;
                            }
                            else if (i + to_first.Length <= code.Length && code.Substring(i, to_first.Length) == to_first)
                            {
                                sb.Append("dets");
                                append = true;
                                i += to_first.Length;
                                i--;
                                break;
                            }
                            else if (i + to_anyof.Length <= code.Length)
                            {
                                // The regex runs from i and is accepted only when it matches
                                // exactly at i. Its index group stops at the first ']', so an
                                // index that contains brackets is cut short.
                                Match m = Regex_Detail_Of_Index.Match(code, i);
                                if (m.Success && m.Index == i)
                                {
                                    sb.Append(string.Format("(dets + {0})", 
                                        ConvertCSharpToC(m.Groups[1].Value, GetMethodInlineName(method), defclass)));
                                    append = true;
                                    i += m.Length;
                                    i--;
                                    break;
                                }
                            }
                            sb.Append("inst");
                        } break;
                    // These words can begin a statement. The rest of the source line becomes
                    // _statement and is tried against the patterns below in order; the first match
                    // wins and consumes the whole line. Order matters because looser patterns also
                    // fit stricter cases: '(!(a.Bas is DARV32Reg))' would match the plain variable
                    // form with a.Bas as the variable, so Bas and Ofs forms come first, and
                    // indexed forms precede variable forms. If nothing matches, only the word is
                    // written and scanning resumes after it.
                    case "s":
                    case "if":
                    case "for":
                    case "foreach":
                    case "return":
                    case "int":
                    case "uint":
                    case "DARV32Reg":
                    case "DARV32Imm":
                    case "DARV32AAO":
                    case "DARV32Inst":
                        while (i1 < code.Length)
                        {
                            c = code[i1];
                            if (c == '\r' || c == '\n')
                            {
                                break;
                            }
                            i1++;
                        }
                        _statement = code.Substring(i, i1 - i);
                        _statement = _statement.Trim();
                        if (string.IsNullOrEmpty(_statement))
                        {
                            lastReturn = true;
                            break;
                        }
                        // After an 'if (s != null)' guard, the next two lines that begin with one
                        // of these words are dropped, whatever they contain. Braces and other
                        // lines between them are still copied.
                        if (skipNext > 0)
                        {
                            skipNext--;
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_For_Iterator.Match(_statement)).Success)
                        {
                            if (!vardefs.Contains(m_tmp.Groups[1].Value))
                            {
                                vardefs.Add(m_tmp.Groups[1].Value);
                            }
                            sb.Append(string.Format("for ({0}={1} ; {2} ; {3})", 
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass),
                                ConvertCSharpToC(m_tmp.Groups[3].Value, GetMethodInlineName(method), defclass),
                                ConvertCSharpToC(m_tmp.Groups[4].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if (Regex_If_Not_Valid_Return.Match(_statement).Success)
                        {
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_AAO_Bas_Not_Reg_Stmt.Match(_statement)).Success)
                        {
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_AAO_Ofs_Not_Imm_Stmt.Match(_statement)).Success)
                        {
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Not_Reg_Stmt.Match(_statement)).Success)
                        {
                            // A negated type test on an indexed operand becomes a comparison of
                            // its enumDetail. The index text is inserted raw, while the trailing
                            // statement is converted. 'if (!(inst.Details[1] is DARV32Reg)) return
                            // false;' thus yields roughly 'if (dets[1].enumDetail !=
                            // RV32_DETAIL_REG) return 0;'.
                            sb.Append(string.Format("if (dets[{0}].enumDetail != RV32_DETAIL_REG){1}",
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Not_Imm_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if (dets[{0}].enumDetail != RV32_DETAIL_IMM){1}",
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Not_AAO_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if (dets[{0}].enumDetail != RV32_DETAIL_AAO){1}",
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Var_Not_Reg_Stmt.Match(_statement)).Success)
                        {
                            // For a named operand the variable is converted and dereferenced with
                            // ->, since detail variables are PRV32DetailItem pointers in the
                            // generated C.
                            sb.Append(string.Format("if ({0}->enumDetail != RV32_DETAIL_REG){1}",
                                ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass),
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Var_Not_Imm_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if ({0}->enumDetail != RV32_DETAIL_IMM){1}",
                                ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass),
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Var_Not_AAO_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if ({0}->enumDetail != RV32_DETAIL_AAO){1}",
                                ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass),
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_AAO_Bas_Is_Reg_Stmt.Match(_statement)).Success)
                        {
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_AAO_Ofs_Is_Imm_Stmt.Match(_statement)).Success)
                        {
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Is_Reg_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if (dets[{0}].enumDetail == RV32_DETAIL_REG){1}",
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Is_Imm_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if (dets[{0}].enumDetail == RV32_DETAIL_IMM){1}",
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Is_AAO_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if (dets[{0}].enumDetail == RV32_DETAIL_AAO){1}",
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Var_Is_Reg_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if ({0}->enumDetail == RV32_DETAIL_REG){1}",
                                ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass),
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Var_Is_Imm_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if ({0}->enumDetail == RV32_DETAIL_IMM){1}",
                                ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass),
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        else if ((m_tmp = Regex_If_Detail_Var_Is_AAO_Stmt.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if ({0}->enumDetail == RV32_DETAIL_AAO){1}",
                                ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass),
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        // Declarations that cast or as-convert an indexed operand all become a
                        // pointer into dets. For example, 'DARV32Reg r =
                        // (DARV32Reg)(inst.Details[2]);' gives 'PRV32DetailItem r = dets + 2;'.
                        // These are tried before the variable-to-variable forms, whose (.+) would
                        // also accept the indexed text.
                        if ((m_tmp = Regex_Assign_Detail_Var_Reg.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var_Imm.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var_AAO.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var_Reg_As.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var_Imm_As.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var_AAO_As.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("PRV32DetailItem {0} = dets + {1};", m_tmp.Groups[1].Value, 
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        // The base register or offset immediate of an address operand is
                        // represented by the operand pointer itself, so 'DARV32Reg b = a.Bas as
                        // DARV32Reg;' becomes 'PRV32DetailItem b = a;'. These forms come before
                        // the generic ones so that .Bas and .Ofs are stripped rather than kept.
                        if ((m_tmp = Regex_Assign_Detail_Bas2Var_Reg.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Bas2Var_Reg_As.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Ofs2Var_Imm.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Ofs2Var_Imm_As.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("PRV32DetailItem {0} = {1};", m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        if ((m_tmp = Regex_Assign_Detail_Var2Var_Reg.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var2Var_Imm.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var2Var_AAO.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var2Var_Reg_As.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var2Var_Imm_As.Match(_statement)).Success ||
                            (m_tmp = Regex_Assign_Detail_Var2Var_AAO_As.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("PRV32DetailItem {0} = {1};", m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        // Reading the offset value of an address operand becomes a read of its
                        // imme field. 'int v = (int)(((DARV32Imm)(a.Ofs)).Value);' gives 'int v =
                        // a->imme;', and the uint form declares a uint32_t.
                        if ((m_tmp = Regex_Assign_Ofs_Imme.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("int {0} = {1}->imme;", m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        if ((m_tmp = Regex_Assign_Ofs_UImme.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("uint32_t {0} = {1}->imme;", m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        // Register class tests use the xi range: X registers occupy 0 to 31 and F
                        // registers 32 to 63, matching the +32 offset applied to F_ABI_Names
                        // below.
                        if ((m_tmp = Regex_If_Not_Reg_X.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if ({0}->xi < 0 || {0}->xi >= 32){1}",
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        if ((m_tmp = Regex_If_Not_Reg_F.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if ({0}->xi < 32 || {0}->xi >= 64){1}", 
                                m_tmp.Groups[1].Value,
                                ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass)));
                            lastReturn = true;
                            break;
                        }
                        // A comparison of a register's name with a constant string is resolved now
                        // through DARV32Inst.ABI_Names, or through F_ABI_Names plus 32; an unknown
                        // name compiles as -1. A name mapped to n in ABI_Names gives 'if
                        // (r->enumDetail == RV32_DETAIL_REG && r->xi == n) ...'. The Bas form is
                        // tried first so .Bas is not left in the converted operand name.
                        if ((m_tmp = Regex_If_Reg_Bas_Const_Name.Match(_statement)).Success ||
                            (m_tmp = Regex_If_Reg_Const_Name.Match(_statement)).Success)
                        {
                            string detname = ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass);
                            string w = m_tmp.Groups[2].Value;
                            string afterwards = ConvertCSharpToC(m_tmp.Groups[3].Value, GetMethodInlineName(method), defclass);
                            int ii = -1;
                            if (DARV32Inst.ABI_Names.ContainsKey(w))
                            {
                                ii = DARV32Inst.ABI_Names[w];
                            }
                            else if (DARV32Inst.F_ABI_Names.ContainsKey(w))
                            {
                                ii = DARV32Inst.F_ABI_Names[w] + 32;
                            }
                            sb.AppendLine(string.Format("if ({0}->enumDetail == RV32_DETAIL_REG && {0}->xi == {1}) {2}", detname, ii, afterwards));
                            lastReturn = true;
                            break;
                        }
                        // The negated form is the exact complement: the operand is not a register,
                        // or it has a different index.
                        if ((m_tmp = Regex_If_Not_Reg_Bas_Const_Name.Match(_statement)).Success ||
                            (m_tmp = Regex_If_Not_Reg_Const_Name.Match(_statement)).Success)
                        {
                            string detname = ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass);
                            string w = m_tmp.Groups[2].Value;
                            string afterwards = ConvertCSharpToC(m_tmp.Groups[3].Value, GetMethodInlineName(method), defclass);
                            int ii = -1;
                            if (DARV32Inst.ABI_Names.ContainsKey(w))
                            {
                                ii = DARV32Inst.ABI_Names[w];
                            }
                            else if (DARV32Inst.F_ABI_Names.ContainsKey(w))
                            {
                                ii = DARV32Inst.F_ABI_Names[w] + 32;
                            }
                            sb.AppendLine(string.Format("if ({0}->enumDetail != RV32_DETAIL_REG || {0}->xi != {1}) {2}", detname, ii, afterwards));
                            lastReturn = true;
                            break;
                        }
                        // Operand inequality expands to a comparison of kind, register index and
                        // immediate. The statement after the condition is appended after the
                        // closing parenthesis.
                        if ((m_tmp = Regex_If_Not_Equal_Couple_Detail.Match(_statement)).Success)
                        {
                            string detname1 = ConvertCSharpToC(m_tmp.Groups[1].Value, GetMethodInlineName(method), defclass);
                            string detname2 = ConvertCSharpToC(m_tmp.Groups[2].Value, GetMethodInlineName(method), defclass);
                            string afterwards = ConvertCSharpToC(m_tmp.Groups[3].Value, GetMethodInlineName(method), defclass);
                            sb.AppendLine(string.Format("if ({0}->enumDetail != {1}->enumDetail", detname1, detname2));
                            sb.AppendLine(string.Format(" || {0}->xi != {1}->xi", detname1, detname2));
                            sb.AppendLine(string.Format(" || {0}->imme != {1}->imme)", detname1, detname2));
                            sb.Append(afterwards);
                            lastReturn = true;
                            break;
                        }
                        // Accepted only when the lookup begins the statement. That happens when
                        // the scan reaches the word DARV32Inst inside a line whose earlier words
                        // matched nothing. For example, 'int x = DARV32Inst.ABI_Names["n"];' is
                        // copied up to '= ' and then finishes with the looked-up number, a ';' and
                        // a comment, or with -1 when the name is unknown.
                        if ((m_tmp = Regex_Reg_Id_Of_ABI_Const.Match(_statement)).Success && m_tmp.Index == 0)
                        {
                            string w = m_tmp.Groups[1].Value;
                            if (DARV32Inst.ABI_Names.ContainsKey(w))
                            {
                                sb.Append(string.Format("{0}; // Number of {1}", DARV32Inst.ABI_Names[w], w));
                            }
                            else
                            {
                                sb.Append(string.Format("-1; // Cannot found {0}", w));
                            }
                            lastReturn = true;
                            break;
                        }
                        if ((m_tmp = Regex_Reg_Id_Of_F_ABI_Const.Match(_statement)).Success && m_tmp.Index == 0)
                        {
                            string w = m_tmp.Groups[1].Value;
                            if (DARV32Inst.F_ABI_Names.ContainsKey(w))
                            {
                                sb.Append(string.Format("{0}; // Number of {1}", DARV32Inst.F_ABI_Names[w], w));
                            }
                            else
                            {
                                sb.Append(string.Format("-1; // Cannot found {0}", w));
                            }
                            lastReturn = true;
                            break;
                        }
                        // The stream guard itself is dropped and sets skipNext for the two
                        // statements after it.
                        if (Regex_If_Stream_Not_Null.Match(_statement).Success)
                        {
                            skipNext = 2;
                            lastReturn = true;
                            break;
                        }
                        // Inside an Any lambda body, which is converted as a loop body, return
                        // true stops the loop at the matching item and return false moves on to
                        // the next one.
                        if (method == "lamda" || method == "lamda_inline")
                        {
                            if (Regex_Return_True.Match(_statement).Success)
                            {
                                sb.Append("break;");
                                lastReturn = true;
                                break;
                            }
                            else if (Regex_Return_False.Match(_statement).Success)
                            {
                                sb.Append("continue;");
                                lastReturn = true;
                                break;
                            }
                        }
                        // A foreach over the operands becomes an indexed loop that also assigns
                        // the item pointer in its condition. Variable d gives 'for ( d_iter = 0 ;
                        // d_iter < dets_num && (d=dets+d_iter); d_iter++)', with d and d_iter
                        // declared at the top.
                        if ((m_tmp = Regex_Foreach_Detail.Match(_statement)).Success)
                        {
                            if (!detAnys.Contains(m_tmp.Groups[1].Value))
                            {
                                detAnys.Add(m_tmp.Groups[1].Value);
                            }
                            sb.Append(string.Format("for ( {0}_iter = 0 ; {0}_iter < dets_num && ({0}=dets+{0}_iter); {0}_iter++)", m_tmp.Groups[1].Value));
                            lastReturn = true;
                            break;
                        }
                        // A test for the last operand becomes a pointer comparison with the final
                        // element of dets.
                        if ((m_tmp = Regex_If_Detail_Last.Match(_statement)).Success)
                        {
                            sb.Append(string.Format("if ({0} == dets + dets_num - 1) ", m_tmp.Groups[1].Value));
                            lastReturn = true;
                            break;
                        }
                        // inst.Details.Any with a block lambda becomes a search loop. The body is
                        // searched for from the end of the statement's line, so its { must start
                        // on a later line. After its matching }, the next ) closes Any and the one
                        // after it closes the if. The body is converted in lamda mode, and the
                        // emitted 'if (x_iter < dets_num)' holds exactly when the loop stopped
                        // early on a match. If any bracket is not found, only the word is written.
                        if ((m_tmp = Regex_Detail_Any_Lamda.Match(_statement)).Success)
                        {
                            int _lam_ibrace_start = i1;
                            int _lam_ibrace_end = this.EndOfBrace(code, i1, '{', '}');
                            if (_lam_ibrace_end < 0) { sb.Append(word); break; }
                            int _lam_ibrace_call = code.IndexOf(')', _lam_ibrace_end + 1);
                            if (_lam_ibrace_call < 0) { sb.Append(word); break; }
                            int _lam_ibrace_call_end = code.IndexOf(')', _lam_ibrace_call + 1);
                            if (_lam_ibrace_call_end < 0) { sb.Append(word); break; }
                            if (!detAnys.Contains(m_tmp.Groups[1].Value))
                            {
                                detAnys.Add(m_tmp.Groups[1].Value);
                            }
                            sb.AppendLine(string.Format("for ({0}_iter = 0 ; {0}_iter < dets_num && ({0}=dets+{0}_iter); {0}_iter++)", m_tmp.Groups[1].Value));
                            sb.AppendLine(ConvertCSharpToC(code.Substring(_lam_ibrace_start, _lam_ibrace_end - _lam_ibrace_start + 1), "lamda", defclass));
                            sb.AppendLine(string.Format("if ({0}_iter < dets_num)", m_tmp.Groups[1].Value));
                            append = true;
                            // Scanning resumes after the if's closing parenthesis, so the
                            // statement the if guards follows the generated condition.
                            i = _lam_ibrace_call_end;
                            break;
                        }
                        // uint reaches this point only when none of the patterns matched. It is
                        // renamed, whereas int, if and the other keywords are kept as they are.
                        if (word == "uint")
                        {
                            sb.Append("uint32_t");
                            break;
                        }
                        sb.Append(word);
                        break;
                    // Encoder helpers get the RV32ENC_ prefix and decoder helpers the RV32DEC_
                    // prefix; RegOfId maps to a printing helper.
                    case "Fill":
                    case "FillImme":
                    case "CheckImme":
                    case "CheckUImme":
                        sb.Append("RV32ENC_");
                        sb.Append(word);
                        break;
                    case "Belt":
                    case "Signed":
                        sb.Append("RV32DEC_");
                        sb.Append(word);
                        break;
                    case "RegOfId":
                        sb.Append("RV32DEC_SPrint_");
                        sb.Append(word);
                        break;
                    // Member access after a dot, including a null-conditional '?.', becomes '->'
                    // plus the C field name: E becomes enumInst, Data becomes data and Value
                    // becomes imme. Index also wraps the variable before it, found by walking back
                    // over identifier characters from just before '->', so 'r.Index' becomes
                    // '(r->xi&31)'. Without a preceding dot these words produce no output.
                    case "E":
                    case "Data":
                    case "Value":
                    case "Index":
                        if (sb.Length > 0 && sb[sb.Length - 1] == '.')
                        {
                            sb.Remove(sb.Length - 1, 1);
                            if (sb.Length > 0 && sb[sb.Length - 1] == '?')
                            {
                                sb.Remove(sb.Length - 1, 1);
                            }
                            sb.Append("->");
                            if (word == "Index")
                            {
                                int var_start = sb.Length - 3;
                                while (var_start >= 0 && (char.IsLetterOrDigit(sb[var_start]) || sb[var_start] == '_'))
                                {
                                    var_start--;
                                }
                                var_start++;
                                sb.Insert(var_start, '(');
                                sb.Append("xi&31)");
                            }
                            else if (word == "E")
                            {
                                sb.Append("enumInst");
                            }
                            else if (word == "Data")
                            {
                                sb.Append("data");
                            }
                            else if (word == "Value")
                            {
                                sb.Append("imme");
                            }
                        }
                        break;
                    // Calls to the base class's Support or Write are replaced by the constant 0.
                    case "base":
                        {
                            string to_support = "base.Support(inst)";
                            string to_write = "base.Write(inst, s)";
                            if (i + to_support.Length <= code.Length && code.Substring(i, to_support.Length) == to_support)
                            {
                                append = true;
                                sb.Append("0");
                                i += to_support.Length;
                                i--;
                                break;
                            }
                            else if (i + to_write.Length <= code.Length && code.Substring(i, to_write.Length) == to_write)
                            {
                                append = true;
                                sb.Append("0");
                                i += to_write.Length;
                                i--;
                                break;
                            }
                            sb.Append(word);
                        } break;
                    default:
                        sb.Append(word);
                        break;
                }
                // A branch that set append has already placed i on the last consumed character.
                // Otherwise, a whole-statement match moves i to just before the line break, and a
                // word-only result moves it to just before the end of the word; the loop's
                // increment then moves on.
                if (!append)
                {
                    if (lastReturn)
                    {
                        i = i1 - 1;
                    }
                    else
                    {
                        i = i2 - 1;
                    }
                }
            }
            // Iterator declarations are placed before the body, and the for-loop counters before
            // those. The finished fragment therefore starts with its int counters, then each
            // pointer and its _iter index, then the code.
            if (Enumerable.Count(detAnys) > 0)
            {
                StringBuilder sbshell = sb;
                sb = new StringBuilder();
                foreach (string var in detAnys)
                {
                    sb.AppendLine(string.Format("PRV32DetailItem {0};", var));
                    sb.AppendLine(string.Format("int {0}_iter;", var));
                }
                sb.AppendLine(sbshell.ToString());
            }
            if (Enumerable.Count(vardefs) > 0)
            {
                StringBuilder sbshell = sb;
                sb = new StringBuilder();
                foreach (string var in vardefs)
                {
                    sb.AppendLine(string.Format("int {0};", var));
                }
                sb.Append(sbshell.ToString());
            }
            return Tabby(sb.ToString());
        }

        /// <summary>
        /// 对于匿名委托，Inline 有所区别
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        string GetMethodInlineName(string method)
        {
            // lamda becomes lamda_inline, so fragments converted from inside an Any body keep the
            // rewriting of return into break or continue. Every other mode becomes inline, which
            // gets none of that rewriting.
            if (method == "lamda")
            {
                return "lamda_inline";
            }
            return "inline";
        }

        /// <summary>
        /// 美化排版
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        string Tabby(string code)
        {
            // Uses the decoder converter's formatter while it is still attached; after Dispose the
            // text is returned unchanged.
            if (this.d2c != null)
                return this.d2c.Tabby(code);
            return code;
        }

        /// <summary>
        /// 返回代码块的结束下标
        /// </summary>
        /// <param name="code"></param>
        /// <param name="start"></param>
        /// <param name="left_br"></param>
        /// <param name="right_br"></param>
        /// <returns></returns>
        int EndOfBrace(string code, int start, char left_br = '{', char right_br = '}')
        {
            // Scans from start, counting openers and closers, and returns the index of the closer
            // that brings the count back to zero. A closer met before any opener, or input that
            // never balances, gives -1. For '{ a{b} }' from 0 the result is the index of the last
            // '}'. Bracket characters inside string literals or comments are counted like any
            // others.
            int ibrace = 0;
            for (int i = start; i < code.Length; i++)
            {
                if (code[i] == left_br)
                {
                    ibrace++;
                }
                else if (code[i] == right_br)
                {
                    ibrace--;
                    if (ibrace < 0)
                    {
                        return -1;
                    }
                    if (ibrace == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        #endregion

        #region Static Regex
        /// <summary>
        /// Needs a single space on each side of the colon and a base type after it. The captured
        /// name is trimmed and compared with the encoder type name to decide where the bodies go.
        /// </summary>
        static readonly Regex Regex_Class_Header = new Regex(@"public class ([^\s]+) : ([^\s]+)", RegexOptions.Compiled);
        /// <summary>
        /// Both method patterns require the exact override signatures, including parameter names
        /// and spacing; the only flexibility is the whitespace after the comma in Write.
        /// </summary>
        static readonly Regex Regex_Method_Support = new Regex(@"public override bool Support\(DARV32Inst inst\)", RegexOptions.Compiled);
        static readonly Regex Regex_Method_Encode = new Regex(@"public override bool Write\(DARV32Inst inst,\s*Stream s\)", RegexOptions.Compiled);
        /// <summary>
        /// Anchored to the end of the trimmed statement, so a for header with anything after its
        /// closing parenthesis on the same line is not matched.
        /// </summary>
        static readonly Regex Regex_For_Iterator = new Regex(@"for\s*\(int\s*([^\s]+)\s*=(.+);(.+);(.+)\)\s*$", RegexOptions.Compiled);
        static readonly Regex Regex_Return_True = new Regex(@"return\s*true\s*;\s*$", RegexOptions.Compiled);
        static readonly Regex Regex_Return_False = new Regex(@"return\s*false\s*;\s*$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Not_Valid_Return = new Regex(@"if \(!valid\) return false;", RegexOptions.Compiled);
        static readonly Regex Regex_Detail_Of_Index = new Regex(@"inst\.Details\[([^\]]+)\]", RegexOptions.Compiled);
        /// <summary>
        /// In the is and !is patterns, group 2 keeps everything after the condition's closing
        /// parenthesis; it is converted and appended after the C condition.
        /// </summary>
        static readonly Regex Regex_If_Detail_Is_Reg_Stmt = new Regex(@"if \(inst\.Details\[(.+)\] is DARV32Reg\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Is_Imm_Stmt = new Regex(@"if \(inst\.Details\[(.+)\] is DARV32Imm\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Is_AAO_Stmt = new Regex(@"if \(inst\.Details\[(.+)\] is DARV32AAO\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Var_Is_Reg_Stmt = new Regex(@"if \(([^\s]+) is DARV32Reg\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Var_Is_Imm_Stmt = new Regex(@"if \(([^\s]+) is DARV32Imm\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Var_Is_AAO_Stmt = new Regex(@"if \(([^\s]+) is DARV32AAO\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_AAO_Bas_Is_Reg_Stmt = new Regex(@"if \(([^\s]+)\.Bas is DARV32Reg\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_AAO_Ofs_Is_Imm_Stmt = new Regex(@"if \(([^\s]+)\.Ofs is DARV32Imm\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Not_Reg_Stmt = new Regex(@"if \(!\(inst\.Details\[(.+)\] is DARV32Reg\)\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Not_Imm_Stmt = new Regex(@"if \(!\(inst\.Details\[(.+)\] is DARV32Imm\)\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Not_AAO_Stmt = new Regex(@"if \(!\(inst\.Details\[(.+)\] is DARV32AAO\)\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Var_Not_Reg_Stmt = new Regex(@"if \(!\(([^\s]+) is DARV32Reg\)\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Var_Not_Imm_Stmt = new Regex(@"if \(!\(([^\s]+) is DARV32Imm\)\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Var_Not_AAO_Stmt = new Regex(@"if \(!\(([^\s]+) is DARV32AAO\)\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_AAO_Bas_Not_Reg_Stmt = new Regex(@"if \(!\(([^\s]+)\.Bas is DARV32Reg\)\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_AAO_Ofs_Not_Imm_Stmt = new Regex(@"if \(!\(([^\s]+)\.Ofs is DARV32Imm\)\)(.*)$", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 is the new variable name and group 2 the index or source expression; the cast
        /// forms expect the parenthesised inst.Details[...].
        /// </summary>
        static readonly Regex Regex_Assign_Detail_Var_Reg = new Regex(@"DARV32Reg ([^\s]+) = \(DARV32Reg\)\(inst.Details\[(.+)\]\);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var_Reg_As = new Regex(@"DARV32Reg ([^\s]+) = inst.Details\[(.+)\] as DARV32Reg;", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var_Imm = new Regex(@"DARV32Imm ([^\s]+) = \(DARV32Imm\)\(inst.Details\[(.+)\]\);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var_Imm_As = new Regex(@"DARV32Imm ([^\s]+) = inst.Details\[(.+)\] as DARV32Imm;", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var_AAO = new Regex(@"DARV32AAO ([^\s]+) = \(DARV32AAO\)\(inst.Details\[(.+)\]\);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var_AAO_As = new Regex(@"DARV32AAO ([^\s]+) = inst.Details\[(.+)\] as DARV32AAO;", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var2Var_Reg = new Regex(@"DARV32Reg ([^\s]+) = \(DARV32Reg\)(.+);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var2Var_Reg_As = new Regex(@"DARV32Reg ([^\s]+) = (.+) as DARV32Reg;", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var2Var_Imm = new Regex(@"DARV32Imm ([^\s]+) = \(DARV32Imm\)(.+);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var2Var_Imm_As = new Regex(@"DARV32Imm ([^\s]+) = (.+) as DARV32Imm;", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var2Var_AAO = new Regex(@"DARV32AAO ([^\s]+) = \(DARV32AAO\)(.+);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Var2Var_AAO_As = new Regex(@"DARV32AAO ([^\s]+) = (.+) as DARV32AAO;", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Bas2Var_Reg = new Regex(@"DARV32Reg ([^\s]+) = \(DARV32Reg\)\((.+)\.Bas\);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Bas2Var_Reg_As = new Regex(@"DARV32Reg ([^\s]+) = (.+)\.Bas as DARV32Reg;", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Ofs2Var_Imm = new Regex(@"DARV32Imm ([^\s]+) = \(DARV32Imm\)\((.+)\.Ofs\);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Detail_Ofs2Var_Imm_As = new Regex(@"DARV32Imm ([^\s]+) = (.+)\.Ofs as DARV32Imm;", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Ofs_Imme = new Regex(@"int ([^\s]+) = \(int\)\(\(\(DARV32Imm\)\((.+)\.Ofs\)\)\.Value\);", RegexOptions.Compiled);
        static readonly Regex Regex_Assign_Ofs_UImme = new Regex(@"uint ([^\s]+) = \(uint\)\(\(\(DARV32Imm\)\((.+)\.Ofs\)\)\.Value\);", RegexOptions.Compiled);
        /// <summary>
        /// The quoted name is looked up in DARV32Inst's name tables while the converter runs, so
        /// the C output holds only the resulting number.
        /// </summary>
        static readonly Regex Regex_Reg_Id_Of_ABI_Const = new Regex(@"DARV32Inst\.ABI_Names\[""(.+)""\];", RegexOptions.Compiled);
        static readonly Regex Regex_Reg_Id_Of_F_ABI_Const = new Regex(@"DARV32Inst\.F_ABI_Names\[""(.+)""\];", RegexOptions.Compiled);
        static readonly Regex Regex_If_Not_Reg_X = new Regex(@"if \((.+)\.E != Enum_RV32Register\.X\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Not_Reg_F = new Regex(@"if \((.+)\.E != Enum_RV32Register\.F\)(.*)$", RegexOptions.Compiled);
        /// <summary>
        /// The quoted constant is captured as group 2 and resolved through the name tables into a
        /// register index, which the C condition compares with xi.
        /// </summary>
        static readonly Regex Regex_If_Reg_Const_Name = new Regex(@"if \((.+)\.ToString\(\) == ""(.+)""\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Not_Reg_Const_Name = new Regex(@"if \((.+)\.ToString\(\) != ""(.+)""\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Reg_Bas_Const_Name = new Regex(@"if \((.+)\.Bas\.ToString\(\) == ""(.+)""\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Not_Reg_Bas_Const_Name = new Regex(@"if \((.+)\.Bas\.ToString\(\) != ""(.+)""\)(.*)$", RegexOptions.Compiled);
        static readonly Regex Regex_If_Not_Equal_Couple_Detail = new Regex(@"if \(!(.+)\.Equals\((.+)\)\)(.*)$", RegexOptions.Compiled);
        /// <summary>
        /// Matches anywhere in the statement, so any statement line that contains this text sets
        /// the skip.
        /// </summary>
        static readonly Regex Regex_If_Stream_Not_Null = new Regex(@"if \(s != null\)", RegexOptions.Compiled);
        static readonly Regex Regex_Foreach_Detail = new Regex(@"foreach \(DARV32DetailItem\s*([^\s]+)\s*in inst\.Details\)", RegexOptions.Compiled);
        static readonly Regex Regex_If_Detail_Last = new Regex(@"if \(([^\s]+) == inst\.Details\.LastOrDefault\(\)\)", RegexOptions.Compiled);
        /// <summary>
        /// Captures the lambda parameter name, which becomes the loop pointer; the rest of the Any
        /// call is located by the bracket search, not by this pattern.
        /// </summary>
        static readonly Regex Regex_Detail_Any_Lamda = new Regex(@"if \(inst\.Details\.Any\(([^\s]+) =>", RegexOptions.Compiled);
        #endregion

        #region 内部类
        /// <summary>
        /// 存储编码器类的上下文信息
        /// </summary>
        internal class MachineContext
        {
            /// <summary>
            /// 编码器的类
            /// </summary>
            public Type MacType;
            /// <summary>
            /// 编码器类在 machinery 类中的枚举名
            /// </summary>
            public string MacEName;
            /// <summary>
            /// 编码器类在 machinery 类中的枚举值
            /// </summary>
            public int MacEValue;
            /// <summary>
            /// 编码器类生成的文件名，包含路径
            /// </summary>
            public string CHFile;
            /// <summary>
            /// 编码器类生成的文件名，包含路径
            /// </summary>
            public string CCFile;
            /// <summary>
            /// 解码器类生成的文件名，包含路径
            /// </summary>
            public string CHFile_Decode;
            /// <summary>
            /// 解码器类生成的文件名，包含路径
            /// </summary>
            public string CCFile_Decode;
            /// <summary>
            /// 编码器类生成的 .h 文件已经生成
            /// </summary>
            public bool CHFile_Ok;
            /// <summary>
            /// 编码器类生成的 .c 文件已经生成
            /// </summary>
            public bool CCFile_Ok;
            /// <summary>
            /// 解码器类生成的 .h 文件已经生成
            /// </summary>
            public bool CHFile_Decode_Ok;
            /// <summary>
            /// 解码器类生成的 .c 文件已经生成
            /// </summary>
            public bool CCFile_Decode_Ok;
            /// <summary>
            /// 编码器的支持函数
            /// </summary>
            public string Method_Support;
            /// <summary>
            /// 编码器的编码算法
            /// </summary>
            public string Method_Encode;
            /// <summary>
            /// 该编码器类的指令上下文
            /// </summary>
            public List<MachineInstanceContext> Instances;
        }
        /// <summary>
        /// 存储编码器指令的上下文信息
        /// </summary>
        internal class MachineInstanceContext
        {
            /// <summary>
            /// 此指令的父级（编码器类）
            /// </summary>
            public MachineContext Parent;
            /// <summary>
            /// 此指令的编码器
            /// </summary>
            public RV32EncodeBase Instance;
            /// <summary>
            /// 解码器指令在 instructions 枚举类中的枚举名
            /// </summary>
            public string InsEName;
            /// <summary>
            /// 解码器指令在 instructions 枚举类中的枚举值
            /// </summary>
            public int InsEValue;
        }
        /// <summary>
        /// 编码器类内部的匿名 C# 代码实现
        /// </summary>
        internal class MachineInstanceAnoCSharp
        {
            /// <summary>
            /// 编码器类的类型名
            /// </summary>
            public string MacTypeName;
            /// <summary>
            /// 编码器的支持函数
            /// </summary>
            public string Code_Support;
            /// <summary>
            /// 编码器的编码算法
            /// </summary>
            public string Code_Encode;
        }
        #endregion
    }
}
