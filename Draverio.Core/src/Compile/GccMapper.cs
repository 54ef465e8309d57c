/*
 * Builds name-to-address and name-to-size tables from linker map files, ELF symbol data and a
 * template assembly file, then writes them back out as a plain map, a PROVIDE linker script, a
 * rewritten section script and a template file. The Load methods merge into the shared addrs,
 * allocs and sattrs tables without clearing them first, so a name seen in a later load takes the
 * later address. The Save methods read those same tables, and SaveSectionLd can itself start a
 * version load when it has no bss address. GetAddress turns symbol names and value stores into
 * absolute addresses from the table. File errors are caught and shown as an error message on the
 * main window instead of being thrown to the caller.
 */
using Draverio.Common;
using Draverio.Common.Compile;
using Draverio.Common.Files;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Version = Draverio.Common.Version;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// gcc映射表
    /// </summary>
    public class GccMapper : IGccMapper
    {
        /// <summary>
        /// 地址表
        /// </summary>
        private Dictionary<string, uint> addrs;
        /// <summary>
        /// 分配表
        /// </summary>
        private Dictionary<string, uint> allocs;
        /// <summary>
        /// 模板列表
        /// </summary>
        private List<string> sattrs;
        /// <summary>
        /// 最初的地址表是否是支持的
        /// </summary>
        private bool issupported;
        /// <summary>
        /// 相关器件
        /// </summary>
        private IDevice device;
        /// <summary>
        /// 保存地址表时是否保存下载函数的地址
        /// </summary>
        private bool keepdownf;

        /// <summary>
        /// 初始化gcc映射表
        /// </summary>
        public GccMapper()
        {
            // addrs maps symbol names to addresses and allocs maps names to sizes; LoadElf and
            // LoadMap fill both, and neither is cleared between loads.
            addrs = new Dictionary<string, uint>();
            allocs = new Dictionary<string, uint>();
            // sattrs holds the template lines found between the two ".syntax unified" markers and
            // is replaced on each successful LoadTemplateSFile.
            sattrs = new List<string>();
            // Stays false until LoadMapFromProject or LoadMapFromVersion finds a usable file;
            // LoadMapFromDevCode does not change it.
            issupported = false;
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose()
        {
            // After these lines the tables are null, so any later Load, Save or GetAddress call on
            // this instance throws instead of working on empty tables.
            addrs?.Clear();
            allocs?.Clear();
            sattrs?.Clear();
            addrs = null;
            allocs = null;
            sattrs = null;
            device = null;
        }

        /// <summary>
        /// 地址映射表
        /// </summary>
        public IDictionary<string, uint> Addrs
        {
            // Returns the live dictionary, not a copy, so entries a caller adds or changes show up
            // in SaveMap, SaveProvideLd and GetAddress.
            get { return addrs; }
        }
        /// <summary>
        /// 分配映射表
        /// </summary>
        public IDictionary<string, uint> Allocs
        {
            get { return allocs; }
        }
        /// <summary>
        /// arm指令集属性
        /// </summary>
        public IList<string> SAttrs
        {
            get { return sattrs; }
        }
        /// <summary>
        /// 器件信息
        /// </summary>
        public IDevice Device
        {
            get { return device; }
        }
        /// <summary>
        /// 最初的地址表是否是支持的
        /// </summary>
        public bool IsSupported { get { return issupported; } }
        /// <summary>
        /// 保存地址表时是否保存下载函数的地址
        /// </summary>
        public bool KeepDownF
        {
            // Read by SaveSectionLd, where true wraps the four downf input-section lines in
            // KEEP(...).
            get { return keepdownf; }
            set { keepdownf = value; }
        }

        /// <summary>
        /// 以项目指定的器件和固件版本初始化地址表
        /// </summary>
        /// <param name="pro"></param>
        /// <param name="isusermode"></param>
        public void LoadMapFromProject(IProject pro, bool isusermode)
        {
            // User mode reads aauser.map instead of aa.map, both from the application folder.
            string mapfile = Path.Combine(App.Path, "aa.map");
            if (isusermode) mapfile = Path.Combine(App.Path, "aauser.map");
            issupported = File.Exists(mapfile);
            // Outside user mode a map is only accepted when the CPU is Tranditional or supports
            // OnlineDownloadInTranditional; otherwise nothing is loaded even if the file exists.
            if(!isusermode && !pro.Device.Cpu.Tranditional && !pro.Device.Cpu.OnlineDownloadInTranditional)
            {
                issupported = false;
            }
            // On this early return device and the tables keep whatever an earlier load left in
            // them.
            if (!issupported) return;

            device = pro.Device;

            LoadMap(mapfile);
            // The template file is optional; without it sattrs keeps its previous lines.
            if(File.Exists(pro.FbkSFile))
                LoadTemplateSFile(pro.FbkSFile);
        }

        /// <summary>
        /// 以指定的器件和固件版本初始化地址表
        /// </summary>
        /// <param name="version">固件版本</param>
        public void LoadMapFromVersion(Version version)
        {
            // Requires App.MC.Pro and its Device to be set, since the device name is part of the
            // folder path.
            IProject pro = App.MC.Pro;

            string d = Path.Combine(App.Path, "Compiler", "plc", "bin", version.ToString(), pro.Device.Name);
            string mapfile = Path.Combine(d, "linker.map");
            string elffile = Path.Combine(d, "execute.elf");
            string sfile = Path.Combine(d, "template.s");
            // Either an ELF file with a reader available or a linker.map makes the folder usable;
            // when neither exists nothing is loaded and device is left as it was.
            issupported = (CompileSystem.ElfReader != null && File.Exists(elffile)) || File.Exists(mapfile);
            if (!issupported) return;

            device = pro.Device;

            // When both files exist the ELF is read first and the map second, so names present in
            // both end up with the map's addresses, while ELF sizes stay because LoadMap only adds
            // common-symbol sizes that are missing.
            if (CompileSystem.ElfReader != null && File.Exists(elffile))
                LoadElf(elffile, pro);
            if (File.Exists(mapfile))
                LoadMap(mapfile);
            if (File.Exists(sfile))
                LoadTemplateSFile(sfile);
        }

        /// <summary>
        /// 以指定的器件编号初始化地址表
        /// </summary>
        /// <param name="devcode">器件编号</param>
        /// <returns></returns>
        public bool LoadMapFromDevCode(int devcode)
        {
            IProject pro = App.MC.Pro;

            // Looks under bin_devc/<devcode>/<device name>, reads only linker.map, and reports
            // success through the return value instead of IsSupported.
            string d = Path.Combine(App.Path, "Compiler", "plc", "bin_devc", devcode.ToString(), pro.Device.Name);
            if (!Directory.Exists(d)) return false;

            string mapfile = Path.Combine(d, "linker.map");
            if (!File.Exists(mapfile)) return false;

            device = pro.Device;

            LoadMap(mapfile);
            return true;
        }

        /// <summary>
        /// 保存对应器件和固件版本的配套文件
        /// </summary>
        public void SaveAuxiliaries()
        {
            // 获取各种数据
            IProject pro = App.MC.Pro;
            // The CPU's AppVersion picks the folder; when the project, device or CPU is missing,
            // App.Version_Iap is used instead.
            Version ver = App.MC.Pro?.Device?.Cpu?.AppVersion ?? App.Version_Iap;

            // 配套文件目录
            string sourcepath = Path.Combine(App.Path, "Compiler", "plc", "bin", ver.ToString(), pro.GetDeviceLibraryName());
            // linker.map and template.s are the names LoadMapFromVersion reads back; the folder
            // here is named by GetDeviceLibraryName while the loader uses Device.Name.
            string mapfile = Path.Combine(sourcepath, "linker.map");
            string sectionldfile = Path.Combine(sourcepath, "sections.ld");
            string binfile = Path.Combine(sourcepath, "execute.bin");
            string sfile = Path.Combine(sourcepath, "template.s");

            /// 如果目录不存在则创建

            if (!Directory.Exists(sourcepath))
                Directory.CreateDirectory(sourcepath);
            
            // 当前地址表保存至任务对应的目录

            SaveMap(mapfile);

            // 用于链接的 sections.ld 链接脚本

            SaveSectionLd(sectionldfile);

            // 用于下载的 execute.bin 二进制

            if (File.Exists(pro.BinFile))
                FileExtension.CopyAndLog(pro.BinFile, binfile);

            // Writes sattrs between two ".syntax unified" markers so LoadTemplateSFile can read
            // the same lines back.
            SaveTemplateSFile(sfile);
        }

        /// <summary>
        /// 以elf文件初始化地址表
        /// </summary>
        /// <param name="elffile">elf文件</param>
        /// <param name="pro">项目</param>
        public void LoadElf(string elffile, IProject pro)
        {
            // Each named ELF symbol sets both its address and its size, overwriting earlier values
            // for that name; entries with no name are skipped.
            IEnumerable<IElfMemAddress> mas = CompileSystem.ElfReader.GetMemAddresses(elffile);
            foreach (IElfMemAddress ma in mas)
            {
                if (!string.IsNullOrEmpty(ma.Name))
                {
                    if (!addrs.ContainsKey(ma.Name)) addrs.Add(ma.Name, ma.Address);
                    else addrs[ma.Name] = ma.Address;

                    if (!allocs.ContainsKey(ma.Name)) allocs.Add(ma.Name, ma.Size);
                    else allocs[ma.Name] = ma.Size;
                }
            }

            // 固件版号
            pro.IapVersion = CompileSystem.ElfReader.GetVersion(elffile);
            // Loading also stores the version read from the ELF on the project.
            App.Log.WriteLine("{0} version {1}", elffile, pro.IapVersion);
        }

        /// <summary>
        /// 以映像文件初始化地址表
        /// </summary>
        /// <param name="mapfile">映像文件</param>
        public void LoadMap(string mapfile)
        {
            StreamReader m_StreamReader = null;

            try
            {
                // 使用 m_StreamReader 读取 linker.map
                m_StreamReader = new StreamReader(mapfile);
                // The whole file is read into one string and the reader closed at once, so the
                // finally block only has work to do if reading fails.
                string val = m_StreamReader.ReadToEnd();
                m_StreamReader.Close();
                m_StreamReader = null;

                // Every position where "0x" starts and the character at i + 9, the last of eight
                // digits, is a letter or digit is treated as an address; for "0x20000100 counter"
                // the text from i + 10 to the end of the line, trimmed, is the candidate name.
                // SaveMap writes exactly this form.
                for (int i = 0; i < val.Length; i++)
                {
                    if ((i + 9 < val.Length) && val[i] == '0' &&
                        val[i + 1] == 'x' && char.IsLetterOrDigit(val[i + 9]))
                    {
                        // lin bounds the name at the end of the current line; several "0x" tokens
                        // on one line are each tried, because the scan moves on one character at a
                        // time.
                        int lin = val.IndexOf('\n', i);

                        string n = val.SafeSubE(i + 10, lin).Trim();
                        uint v = 0;
                        // Entries whose eight characters are not hex or whose name is empty are
                        // skipped; an existing name is overwritten, so the last occurrence of a
                        // name in the file wins.
                        if (uint.TryParse(val.SafeSub(i + 2, 8), NumberStyles.HexNumber, null, out v)
                            && !string.IsNullOrEmpty(n))
                        {
                            if (!addrs.ContainsKey(n)) addrs.Add(n, v);
                            else addrs[n] = v;
                        }
                    }
                }

                // Sizes come only from the part after the "Allocating common symbols" heading;
                // without that heading this file leaves allocs unchanged.
                int cpos = val.IndexOf("Allocating common symbols");

                if (cpos >= 0)
                {
                    StringBuilder b = new StringBuilder();
                    // Characters are gathered into b until a line break; a "\r\n" pair handles the
                    // line at '\r' and then meets an empty buffer at '\n', which is ignored.
                    for (int i = cpos + "Allocating common symbols".Length; i < val.Length; i++)
                    {
                        char c = val[i];

                        bool toend = false;

                        if (c == '\n' || c == '\r')
                        {
                            try
                            {
                                if (b.Length > 0)
                                {
                                    // The column heading line of the section is skipped.
                                    if (b.ToString().Trim().StartsWith("Common symbol")) continue;

                                    string[] ps = b.ToString().Trim().Split(
                                        new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                                    uint size = 0;
                                    // A blank line is skipped, but a line with one token, a second
                                    // token not starting with "0x", or a value that is not hex
                                    // ends the whole section scan. Example: "buffer 0x40 module.o"
                                    // adds allocs["buffer"] = 64 unless buffer already has a size.
                                    if (ps.Length == 0) continue;
                                    else if (ps.Length < 2)
                                    {
                                        toend = true;
                                        break;
                                    }
                                    else if (!ps[1].StartsWith("0x"))
                                    {
                                        toend = true;
                                        break;
                                    }
                                    else if (!uint.TryParse(ps[1].Substring(2), NumberStyles.HexNumber, null, out size))
                                    {
                                        toend = true;
                                        break;
                                    }
                                    else if (!allocs.ContainsKey(ps[0])) allocs.Add(ps[0], size);
                                }
                            }
                            catch (Exception) { }
                            finally { b.Clear(); }
                        }
                        else b.Append(c);

                        if (toend)
                            break;
                    }
                }
            }
            catch (Exception exce)
            {
                // Errors are shown on the main window through its dispatcher; the caller gets no
                // exception and the tables keep whatever was added before the error.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                if (m_StreamReader != null)
                    m_StreamReader.Close();
            }
        }

        /// <summary>
        /// 以模板初始化地址表
        /// </summary>
        /// <param name="sfile">模板文件</param>
        public void LoadTemplateSFile(string sfile)
        {
            StreamReader m_StreamReader = null;

            try
            {
                // 使用 m_StreamReader 读取模板文件
                m_StreamReader = new StreamReader(sfile);

                // Counts markers: lines before the first ".syntax unified" are ignored, the marker
                // itself is skipped, and reading stops at the second, so only lines strictly
                // between them are kept. Without a second marker every later line is kept, blank
                // ones included.
                int unifiedsyntax = 0;
                // Cleared only after the file has opened, so a missing file leaves the previous
                // lines in place.
                sattrs.Clear();
                while (!m_StreamReader.EndOfStream)
                {
                    string l = m_StreamReader.ReadLine().Trim();

                    if (l.Equals(".syntax unified")) unifiedsyntax++;
                    if (unifiedsyntax > 1) break;
                    if (unifiedsyntax == 0) continue;
                    if (l.Equals(".syntax unified")) continue;

                    sattrs.Add(l);
                }
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                if (m_StreamReader != null)
                    m_StreamReader.Close();
            }
        }

        /// <summary>
        /// 保存地址表至映像文件
        /// </summary>
        /// <param name="mapfile">映像文件</param>
        public void SaveMap(string mapfile)
        {
            StreamWriter m_StreamWriter = null;

            try
            {
                m_StreamWriter = new StreamWriter(mapfile);

                // Each entry becomes "0x", eight uppercase hex digits, a space and the name, e.g.
                // "0x0800ABCD main"; line order follows dictionary enumeration.
                foreach (var kv in addrs)
                    m_StreamWriter.WriteLine("0x{1:X8} {0}", kv.Key, kv.Value);
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                if (m_StreamWriter != null)
                    m_StreamWriter.Close();
            }
        }

        /// <summary>
        /// 保存可用于链接的 provide.ld 链接脚本
        /// </summary>
        /// <param name="ldfile">文件名</param>
        public void SaveProvideLd(string ldfile)
        {
            StreamWriter m_StreamWriter = null;

            try
            {
                m_StreamWriter = new StreamWriter(ldfile);

                foreach (var kv in addrs)
                {
                    // Only names made of letters, digits and underscores that do not start with a
                    // digit are written; FirstOrDefault yields '\0' when no character breaks that
                    // rule. Entries such as "__bss_end__ = ." drop out here.
                    if (string.IsNullOrEmpty(kv.Key)) continue;

                    if (kv.Key.FirstOrDefault(c => !char.IsLetterOrDigit(c) && !c.Equals('_')) != 0) continue;
                    if (char.IsDigit(kv.Key[0])) continue;
                    // These four names are never emitted as PROVIDE entries, even when the table
                    // holds them.
                    if (kv.Key.Equals("_sbrk")) continue;
                    if (kv.Key.Equals("ClearEdge")) continue;
                    if (kv.Key.Equals("RunLadder")) continue;
                    if (kv.Key.Equals("InitUserRegisters")) continue;

                    uint addr = kv.Value;

                    bool thumb2mark = false;

                    // Even addresses from 0x08000000 to 0x08FFFFFF get their low bit set unless
                    // the CPU has a Thumb2Mark property that is false; with no CPU or no such
                    // property the bit is set. Example: 0x08001234 is written as 0x08001235, while
                    // 0x08001235 and 0x20000400 stay as they are.
                    if (addr >= 0x08000000 && addr <= 0x08FFFFFF &&
                        (addr & 1U) == 0U && (device?.Cpu == null || !device.Cpu.Properties.TryGet("Thumb2Mark", out thumb2mark) || thumb2mark))
                        addr += 1;

                    // Output lines look like "PROVIDE(main = 0x08001235);".
                    m_StreamWriter.WriteLine("PROVIDE({0} = 0x{1:X8});", kv.Key, addr);
                }
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                if (m_StreamWriter != null)
                    m_StreamWriter.Close();
            }
        }

        /// <summary>
        /// 保存可用于下载的 fbksections.ld 链接脚本
        /// </summary>
        /// <param name="ldfile">文件名</param>
        public void SaveSectionLd(string ldfile)
        {
            // TryGetValue writes 0 to its out argument on a miss, so the starting value is
            // replaced: bssaddress ends up as the "__bss_end__ = ." entry, else the "_ebss = ."
            // entry, else 0.
            uint bssaddress = 0x20000000;
            string secldname = string.Empty;
            if (!addrs.TryGetValue("__bss_end__ = .", out bssaddress))
                addrs.TryGetValue("_ebss = .", out bssaddress);
            
            // The template name comes from the CPU's SectionLd property; with no project, no
            // property or an empty value, sections.ld is used.
            if (App.MC.Pro == null || (App.MC.Pro.Device?.Cpu?.Properties?.TryGet("SectionLd", out secldname) != true) ||
                string.IsNullOrEmpty(secldname)) secldname = "sections.ld";

            SaveSectionLd(secldname, ldfile, bssaddress);
        }

        /// <summary>
        /// 保存可用于下载的 fbksections.ld 链接脚本
        /// </summary>
        /// <param name="srcname">源文件名称</param>
        /// <param name="ldfile">文件名</param>
        /// <param name="bssaddress">bss对象地址</param>
        public void SaveSectionLd(string srcname, string ldfile, uint bssaddress)
        {
            SaveSectionLd(srcname, ldfile, bssaddress, null);
        }

        /// <summary>
        /// 保存可用于下载的 fbksections.ld 链接脚本
        /// </summary>
        /// <param name="srcname">源文件名称</param>
        /// <param name="ldfile">文件名</param>
        /// <param name="bssaddress">bss对象地址</param>
        /// <param name="machineend">机器码的末尾地址</param>
        public void SaveSectionLd(string srcname, string ldfile, uint bssaddress, uint machineend)
        {
            SaveSectionLd(srcname, ldfile, bssaddress, (uint?)machineend);
        }

        /// <summary>
        /// 保存可用于下载的 fbksections.ld 链接脚本
        /// </summary>
        /// <param name="srcname">源文件名称</param>
        /// <param name="ldfile">文件名</param>
        /// <param name="bssaddress">bss对象地址</param>
        /// <param name="machineend">机器码的末尾地址</param>
        public void SaveSectionLd(string srcname, string ldfile, uint bssaddress, uint? machineend)
        {
            // srcname is resolved under the application's downg folder, so a file name or relative
            // path is expected.
            string srcfile = Path.Combine(App.Path, "downg", srcname);
            StreamReader m_StreamReader = null;
            StreamWriter m_StreamWriter = null;

            try
            {
                // A zero address starts LoadMapFromVersion for App.Version_Iap, which merges more
                // entries into the tables and can change device and IsSupported; the new value
                // comes from GetAddress, so a FuncMap entry wins over the table. A failure leaves
                // bssaddress at 0.
                if (bssaddress == 0)
                {
                    LoadMapFromVersion(App.Version_Iap);
                    bssaddress = GetAddress("__bss_end__ = .");
                }
            }
            catch (Exception) { }

            try
            {
                m_StreamReader = new StreamReader(srcfile);
                m_StreamWriter = new StreamWriter(ldfile);

                // Rounds up to a multiple of 4: 0x20001001 becomes 0x20001004 and 0x20001000
                // stays. With unchecked arithmetic 0 wraps to 0xFFFFFFFF and back to 0, so the bss
                // lines below are then copied unchanged.
                bssaddress = (bssaddress - 1) / 4 * 4 + 4;

                // The secname flags record that a section header was seen and wait for its "{"
                // line; the sec flags record that the lines now being read are inside that
                // section's body.
                bool flag_text_secname = false;
                bool flag_text_sec = false;

                bool flag_ladder_secname = false;
                bool flag_ladder_sec = false;

                // blog collects text-section body lines that are held back from the output and
                // written later, just before the closing line of a ladder section.
                StringBuilder blog = new StringBuilder();
                while (!m_StreamReader.EndOfStream)
                {
                    string line = m_StreamReader.ReadLine();

                    bool used = false;

                    // With KeepDownF the four downf input lines are wrapped in the linker-script
                    // KEEP keyword; used stops the same line from being written again below.
                    if (KeepDownF)
                    {
                        switch (line.Trim())
                        {
                            case "*downf*.o(.text.* .text)":
                            case "*downf*.o(.rodata.* .rodata)":
                            case "*downf*.o(.srodata.* .srodata)":
                            case "*downf*.o(.constdata.* .constdata)":
                                m_StreamWriter.WriteLine(string.Format("KEEP ({0})", line.Trim()));
                                used = true;
                                break;
                        }
                    }

                    if (!used)
                    {
                        switch (line.Trim())
                        {
                            // 修改bss段
                            case ".bss (NOLOAD) : ALIGN(4) {":
                                // Each of the four bss header spellings gets the rounded address
                                // after ".bss", e.g. ".bss 0x20001004 (NOLOAD) : ALIGN(4) {";
                                // doubled braces in the format write one brace. Matching is on the
                                // trimmed line, so other spellings pass through unchanged.
                                if (bssaddress != 0)
                                    m_StreamWriter.WriteLine(".bss 0x{0:X8} (NOLOAD) : ALIGN(4) {{", bssaddress);
                                else
                                    m_StreamWriter.WriteLine(line);
                                continue;
                            // 修改bss段
                            case ".bss (NOLOAD) : ALIGN(4)":
                                if (bssaddress != 0)
                                    m_StreamWriter.WriteLine(".bss 0x{0:X8} (NOLOAD) : ALIGN(4)", bssaddress);
                                else
                                    m_StreamWriter.WriteLine(line);
                                continue;
                            // 修改bss段
                            case ".bss (NOLOAD) : {":
                                if (bssaddress != 0)
                                    m_StreamWriter.WriteLine(".bss 0x{0:X8} (NOLOAD) : {{", bssaddress);
                                else
                                    m_StreamWriter.WriteLine(line);
                                continue;
                            // 修改bss段
                            case ".bss (NOLOAD) :":
                                if (bssaddress != 0)
                                    m_StreamWriter.WriteLine(".bss 0x{0:X8} (NOLOAD) :", bssaddress);
                                else
                                    m_StreamWriter.WriteLine(line);
                                continue;
                            // 修改text段
                            case ".text : ALIGN(4)":
                                // The text header only arms flag_text_secname; its body starts at
                                // the next line that is a lone "{".
                                flag_text_secname = true;
                                m_StreamWriter.WriteLine(line);
                                continue;
                            // A lone "{" opens whichever header came just before it; a brace on
                            // the header line itself would not set these flags.
                            case "{":
                                m_StreamWriter.WriteLine(line);
                                if (flag_text_secname)
                                {
                                    flag_text_secname = false;
                                    flag_text_sec = true;
                                }

                                if (flag_ladder_secname)
                                {
                                    flag_ladder_secname = false;
                                    flag_ladder_sec = true;
                                }
                                continue;
                            // Any closing line ends both sections; when a ladder section is
                            // closing and the relink strategy is off, the held-back text lines are
                            // written first, so they land inside the ladder section.
                            case "}":
                            case "} >FLASH":
                            case "} > FLASH":
                                if (!CompileSystem.IsRelinkEabiStrategy && flag_ladder_sec) m_StreamWriter.WriteLine(blog);
                                m_StreamWriter.WriteLine(line);
                                flag_text_sec = false;
                                flag_ladder_sec = false;
                                continue;
                        }

                        // A ladder header is any trimmed line starting with ".ladder" and ending
                        // with " : ALIGN(4)". Held text lines are only written at a ladder close,
                        // so the text section must come before the ladder section in the template
                        // or blog is still empty there.
                        if (line.Trim().StartsWith(".ladder") && line.Trim().EndsWith(" : ALIGN(4)"))
                        {
                            flag_ladder_secname = true;
                            m_StreamWriter.WriteLine(line);
                            continue;
                        }
                        else if (!CompileSystem.IsRelinkEabiStrategy && flag_text_sec)
                        {
                            blog.Append(line);
                            blog.Append("\n");
                            continue;
                        }

                        m_StreamWriter.WriteLine(line);
                        // With a machine-code end value, every written line containing RunLadder
                        // is followed by an alignment line, e.g. machineend 0x400 gives ". =
                        // ALIGN(0x00000400);".
                        if (machineend != null && line.Contains("RunLadder"))
                            m_StreamWriter.WriteLine(". = ALIGN(0x{0:X8});", machineend.Value);
                    }
                }
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                if (m_StreamReader != null)
                    m_StreamReader.Close();
                if (m_StreamWriter != null)
                    m_StreamWriter.Close();
            }
        }

        /// <summary>
        /// 保存可用于链接的linker.ld
        /// </summary>
        public void SaveMemLd(string srcfile, string ldfile, Enum_MemLdFlag flag)
        {
            StreamReader m_StreamReader = null;
            StreamWriter m_StreamWriter = null;

            try
            {
                m_StreamReader = new StreamReader(srcfile);
                m_StreamWriter = new StreamWriter(ldfile);

                while (!m_StreamReader.EndOfStream)
                {
                    // Every line is trimmed before it is written, so indentation from the source
                    // script is lost.
                    string l = m_StreamReader.ReadLine().Trim();

                    // With LimitedRAMInReservedForLadder, a RAM line mentioning 0x20000000 is
                    // replaced by a fixed 4K region at that origin; all other lines are copied.
                    if (flag.HasFlag(Enum_MemLdFlag.LimitedRAMInReservedForLadder) && l.StartsWith("RAM") && l.Contains("0x20000000"))
                        l = "RAM (xrw) : ORIGIN = 0x20000000, LENGTH = 4K";

                    m_StreamWriter.WriteLine(l);
                }
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                if (m_StreamReader != null)
                    m_StreamReader.Close();
                if (m_StreamWriter != null)
                    m_StreamWriter.Close();
            }
        }

        /// <summary>
        /// 保存模板汇编文件
        /// </summary>
        /// <param name="sfile"></param>
        public void SaveTemplateSFile(string sfile)
        {
            StreamWriter m_StreamWriter = null;

            try
            {
                // false overwrites an existing template file instead of appending to it.
                m_StreamWriter = new StreamWriter(sfile, false);

                // These markers match what LoadTemplateSFile looks for, so a save followed by a
                // load gives back the same sattrs.
                m_StreamWriter.WriteLine(".syntax unified");

                foreach (string sattr in sattrs)
                    m_StreamWriter.WriteLine(sattr);

                m_StreamWriter.WriteLine(".syntax unified");
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                if (m_StreamWriter != null)
                    m_StreamWriter.Close();
            }
        }

        /// <summary>
        /// 最新的配套库用于链接的provide.ld
        /// </summary>
        public void LatestProvideLd()
        {
            // 获取各种数据
            IProject pro = App.MC.Pro;
            // Same version and folder choice as SaveAuxiliaries; only provides.ld is written here.
            Version ver = App.MC.Pro?.Device?.Cpu?.AppVersion ?? App.Version_Iap;

            // 配套文件目录
            string sourcepath = Path.Combine(App.Path, "Compiler", "plc", "bin", ver.ToString(), pro.GetDeviceLibraryName());
            string linkerpfile = Path.Combine(sourcepath, "provides.ld");

            /// 如果目录不存在则创建

            if (!Directory.Exists(sourcepath))
                Directory.CreateDirectory(sourcepath);

            // 当前地址表保存至任务对应的目录

            SaveProvideLd(linkerpfile);
        }

        /// <summary>
        /// 以名称查询地址
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public uint GetAddress(string name)
        {
            uint address = 0;
            // Names known to App.DAS.FuncMap take priority over this table; a name found in
            // neither returns 0, since TryGetValue sets the out value to 0 on a miss.
            if (App.DAS.FuncMap.TryGetAddress(name, out address))
                return address;
            else
            {
                addrs.TryGetValue(name, out address);
                return address;
            }
        }

        /// <summary>
        /// 查询变量地址
        /// </summary>
        /// <param name="vs">变量地址对象</param>
        /// <returns></returns>
        public uint GetAddress(IValStore vs)
        {
            // gsta starts as the base type's physical address name and idx as the element index;
            // both are shifted below for extended X/Y ranges and for CV indexes from 200 up.
            IValBaseType bas = vs.Bas;
            string gsta = bas.GetPhysicalAddress();
            int idx = vs.Idx;
            uint v = 0;

            switch (bas.E)
            {
                case Enum_IValBaseType.EX:
                case Enum_IValBaseType.EY:
                case Enum_IValBaseType.Y:
                case Enum_IValBaseType.X:
                    // For X, Y, EX and EY, an index inside the extended range switches to the
                    // extended table and becomes relative to EStart, e.g. idx 130 with EStart 128
                    // becomes 2.
                    if (bas.ContainEx(vs.Idx))
                    {
                        gsta = bas.GetExtendAddress();
                        idx -= bas.EStart;
                    }
                    break;
                case Enum_IValBaseType.CV:
                    // CV indexes from 200 use the CV32 table with the index made relative, so
                    // CV205 is element 5 there.
                    if (vs.Idx >= 200)
                    {
                        gsta = bas.GetCV32Address();
                        idx -= 200;
                    }
                    break;
            }

            // A base name missing from the table gives 0 rather than an exception.
            if (!addrs.TryGetValue(gsta, out v))
                return 0;

            // BOOL offsets depend on the device: HPM uses 4 bytes per bit, RT1061 or a missing
            // project or device uses 1 byte per bit, and others move the base into a second region
            // where each bit takes one 4-byte word.
            if (bas.DefaultDataType.E == Enum_IValDataType.BOOL)
            {
                if (App.MC.Pro?.Device?.IsHPM == true)
                    v += (uint)(4 * idx);
                else if (App.MC.Pro?.Device?.IsRT1061 == false)
                {
                    // Example: base 0x20000010 and idx 3 give 0x22000000 + (0x10 << 5) =
                    // 0x22000200, then plus 12 = 0x2200020C.
                    v = 0x22000000 + ((v - 0x20000000) << 5);
                    v += (uint)(4 * idx);
                }
                else v += (uint)idx;
            }
            else if (bas.E == Enum_IValBaseType.CV && vs.Idx >= 200)
                v += (uint)(4 * idx);
            else v += (uint)(2 * idx);

            // Non-BOOL values take 4 bytes per element for CV from 200 and 2 bytes otherwise, so
            // element 5 lands 20 or 10 bytes past its base.
            return v;
        }
    }
}
