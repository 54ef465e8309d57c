/*
 * Reads a whole project file in one pass in the constructor and exposes its parts. The fixed
 * header sections come first in a set order, then the number of generic blocks that the header's
 * item count implies, then the folder tree. Most sections are split by the 16-byte 02 00
 * separator, which ReadUntil0200 finds and strips and which the Save methods write back. Blocks
 * are sorted by their second type code into the standard block, variable groups and programs. A
 * program takes the last bytes of the preceding variable or program block as its header.
 */
using Draverio.Common;
using M = Draverio.Core.CodeSys;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draverio.Core.CodeSys.Files;

namespace Draverio.Core.CodeSys.Files
{
    /// <summary>
    /// 代表文件系统中的代码系统工程。
    /// </summary>
    public class CsProFile
    {
        //文件名
        private string filename;

        private Bom bom;

        private IntSizedString appdir;

        private IntSizedString tempdir;

        private Map map;

        private CsEvaConfig evaconfig;

        private Standard standrad;

        private Variables accessvariables;

        private Variables variableconfiguation;

        private List<Variables> globalvariables;

        private List<Program> programs;

        //目录组结构
        private Directories directorties;


        /// <summary>
        /// 读取直到遇到 02 00 分隔符为止。
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        public static byte[] ReadUntil0200(BinaryReader br)
        {
            // count0 counts consecutive 02 00 pairs, and isprevf marks that the last byte was a
            // 02. A separator is eight pairs, and it is recognized only when the byte after it is
            // read; that byte is then pushed back by moving the stream position, so the stream
            // must be seekable.
            List<byte> lst = new List<byte>();
            bool isprevf = false;
            int count0 = 0;
            try
            {
                while (true)
                {
                    // Reaching the end of the stream throws, which the empty catch turns into
                    // returning every byte read so far, with any separator bytes still included.
                    byte b = br.ReadByte();
                    if (b == 2)
                    {
                        if (count0 >= 8)
                        {
                            --br.BaseStream.Position;
                            break;
                        }
                        // A 02 right after another 02 restarts the pair count.
                        if (!isprevf)
                            isprevf = true;
                        else
                            count0 = 0;
                    }
                    else if (b == 0)
                    {
                        if (isprevf)
                        {
                            isprevf = false;
                            ++count0;
                        }
                        else
                        {
                            // A 00 not preceded by 02 after eight or more pairs: it belongs to the
                            // next field, so it is pushed back for the next read.
                            if (count0 >= 8)
                            {
                                --br.BaseStream.Position;
                                break;
                            }
                            else
                                count0 = 0;
                        }
                    }
                    else
                    {
                        if (count0 >= 8)
                        {
                            --br.BaseStream.Position;
                            break;
                        }
                    }
                    lst.Add(b);
                }
                // Example: 41 42, then sixteen separator bytes, then 07. The 07 is pushed back,
                // the list holds 18 bytes and the last 16 are dropped, returning 41 42; the next
                // read starts at 07.
                if (count0 >= 8)
                {
                    lst.RemoveRange(lst.Count() - 16, 16);
                }
            }
            catch (Exception ) { }
            return lst.ToArray();
        }

        /// <summary>
        /// The separator that the Save methods write after each separator-terminated run: eight 02
        /// 00 pairs.
        /// </summary>
        public static readonly byte[] Spliter_0200 = new byte[] { 2, 0, 2, 0, 2, 0, 2, 0, 2, 0, 2, 0, 2, 0, 2, 0 };

        public CsProFile(string _filename)
        {
            filename = _filename;
            bom = new Bom();
            appdir = new IntSizedString();
            tempdir = new IntSizedString();
            map = new Map();
            evaconfig = new CsEvaConfig();
            globalvariables = new List<Variables>();
            programs = new List<Program>();
            directorties = new Directories();

            FileStream fs = null;
            BinaryReader br = null;
            CsBlock lastblock = null;
            try
            {
                fs = File.OpenRead(filename);
                br = new BinaryReader(fs);

                // The order of these loads follows the file layout; each reads from where the
                // previous one stopped.
                bom.Load(br);
                appdir.Load(br);
                tempdir.Load(br);
                map.Load(br);
                evaconfig.Load(br);

                // The loop starts at 5, so ItemsCount minus five blocks are read; a count of five
                // or less reads none.
                for (int i = 5; i < bom.ItemsCount; ++i)
                {
                    CsBlock block = new CsBlock();
                    block.Load(br);

                    // The exact code 0x090002 is tested first because its low 16 bits are also 2.
                    // A block matching none of the tests is still read, which keeps the position,
                    // but it is not kept.
                    if (block.TypeCode1 == 0x090002)
                    {
                        standrad = new Standard(block);
                    }
                    else if ((block.TypeCode1 & 0xffff) == 2)
                    {
                        Variables vars = new Variables(block);
                        switch (vars.E)
                        {
                            case Enum_Variable.Global:
                                globalvariables.Add(vars);
                                break;
                            case Enum_Variable.Access:
                                accessvariables = vars;
                                break;
                            case Enum_Variable.Config:
                                variableconfiguation = vars;
                                break;
                        }
                        lastblock = vars;
                    }
                    if ((block.TypeCode1 & 0xffff) == 3)
                    {
                        Program program = new Program(block);
                        programs.Add(program);

                        // Example: a variable block whose data ends in 19 bytes just before the
                        // program's name loses those bytes here, and the program saves them as its
                        // header followed by a separator. The variable block then omits its
                        // trailing separator, so the bytes come out in the loaded order.
                        if (lastblock != null)
                        {
                            byte[] data = lastblock.RemoveDataTail(19);
                            program.Header = data;
                        }
                        lastblock = program;
                    }
                }
                // Read after all blocks, since the folder tree follows them in the file.
                directorties.Load(br);
            }
            // A file that cannot be opened (missing, locked) throws to the caller; a short file
            // keeps what was read.
            catch (Exception) when (fs != null)
            {
            }
            finally
            {
                if (br != null)
                    br.Close();
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get { return filename; }
        }
        /// <summary>
        /// BOM头
        /// </summary>
        public Bom Bom
        {
            get { return bom; }
        }
        /// <summary>
        /// 应用程序目录
        /// </summary>
        public IntSizedString AppDir
        {
            get { return appdir; }
        }
        /// <summary>
        /// 临时目录
        /// </summary>
        public IntSizedString TempDir
        {
            get { return tempdir; }
        }
        /// <summary>
        /// 映射器
        /// </summary>
        public Map Map
        {
            get { return map; }
        }
        /// <summary>
        /// EVA评估配置
        /// </summary>
        public CsEvaConfig EvaConfig
        {
            get { return evaconfig; }
        }
        /// <summary>
        /// 标准
        /// </summary>
        public Standard Standrad
        {
            get { return standrad; }
        }
        /// <summary>
        /// 访问变量组
        /// </summary>
        public Variables AccessVariables
        {
            get { return accessvariables; }
        }
        /// <summary>
        /// 变量配置
        /// </summary>
        public Variables VariableConfiguation
        {
            get { return variableconfiguation; }
        }
        /// <summary>
        /// 全局变量列表
        /// </summary>
        public IList<Variables> GlobalVariables
        {
            get { return globalvariables; }
        }
        /// <summary>
        /// 程序功能块列表
        /// </summary>
        public IList<Program> Programs
        {
            get { return programs; }
        }
        /// <summary>
        /// 文件目录组结构
        /// </summary>
        public Directories Directorties
        {
            get { return directorties; }
        }
    }
}
