/*
 * Finds the places in a compiled ELF program that hold a global pin area address and a failure
 * diagnostic pin default, and later patches them when those values move. Callers fill GPinPvs,
 * PPinPvs and WZIndics with instruction indices. Load then scans the two code sections named from
 * lad.CInit and lad.CName one instruction at a time. It turns matching LDR literals into
 * DAGlobalPin file offsets and matching MOV immediates into DAPulseIndexPin file offsets. Set
 * fixes a baseline, Move accumulates the difference from it, and Relink adds those differences
 * into the file, saves it and zeroes them.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Elfs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.DynPins
{
    /// <summary>
    /// 表示一组动态引脚信息。
    /// </summary>
    public class DADynPins :
        IDisposable
    {
        #region - 类型成员 -

        /// <summary>
        /// 获取一个动态引脚的地址初始化表达式所引用的常量位置。
        /// </summary>
        /// <param name="thumb">目标地址初始化表达式汇编代码。</param>
        /// <param name="br">指向初始化程序存储区流的二进制读取器。</param>
        /// <param name="offset">输出地址初始化表达式所引用的常量在存储区中的位置。</param>
        /// <returns>解析成功则返回真。</returns>
        protected bool TryGetGlobalPinFileOffset(DADThumb thumb, BinaryReader br,
            out int offset)
        {
            // Parses a PC-relative load whose second operand looks like "[pc, #N]" and yields the
            // word-aligned position of the loaded literal, relative to the section that Address is
            // measured in. It returns false with offset still -1 in any of these cases: fewer than
            // two operands, no brackets, anything other than exactly two comma-separated parts, a
            // first part other than lowercase "pc", or a second part that isn't an integer once
            // its first character is dropped.
            offset = -1;

            // 如果操作数小于2个，则失败。
            if (thumb.Operands.Count() < 2)
                return false;

            // 如果没有左中括号，则失败。
            if (!thumb.Operands[1].StartsWith("["))
                return false;

            // 如果没有右中括号，则失败。
            if (!thumb.Operands[1].EndsWith("]"))
                return false;

            // 取出方括号中的内容。
            string[] xy = thumb.Operands[1].SafeSub(1, thumb.Operands[1].Length - 2).Split(',');

            // 临时变量：
            // * offset0存放地址初始化表达式与目标偏移地址。
            int offset0 = 0;

            // 如果长度不等于2，则失败。
            if (xy.Length != 2)
                return false;

            // 如果第一个操作数不引用PC寄存器，则失败。
            if (!xy[0].Trim().Equals("pc"))
                return false;

            // 如果第二个操作数不是立即数，则失败。
            if (!int.TryParse(xy[1].Trim().SafeSub(1), out offset0))
                return false;

            // 计算全局引脚指令位置，并记录下来。
            offset = (int)((thumb.Address + offset0 + 4) & 0xfffffffc);

            // The +4 is the Thumb PC read-ahead and the mask rounds down to a word. For example,
            // Address 0x12 with #8 gives (0x12 + 8 + 4) & ~3 = 0x1C. The caller adds the section's
            // FileOffset to turn this into a file position.
            return true;
        }

        #endregion

        #region - 构造函数 -

        /// <summary>
        /// 构造一个动态引脚指针群。
        /// </summary>
        /// <param name="_globaladdress">指定中间上位机与真实的目标系统的全部引脚区的地址差。</param>
        /// <param name="_pulseindex">指定预处理器每次运行后单片机的失败诊断引脚的默认值。</param>
        public DADynPins(uint _globaladdress, int _pulseindex)
        {
            // The given values become the baseline, so GlobalMoved and PulseIndexMoved stay zero
            // until Move is called.
            globaladdress = _globaladdress;
            globalmoved = 0;

            pulseindex = _pulseindex;
            pulseindexmoved = 0;

            gpinpvs = new List<DAGlobalPinPreview>();
            ppinpvs = new List<DAPulseIndexPinPreview>();

            gpins = new List<DAGlobalPin>();
            ppins = new List<DAPulseIndexPin>();

            // The list starts empty. Load walks it with one forward cursor and never sorts it, so
            // entries have to be in ascending order of instruction index.
            wzindics = new List<int>();
        }

        #endregion

        #region - 成员变量 -

        /// <summary>
        /// 表示中间上位机与真实的目标系统的全部引脚区的地址差。
        /// </summary>
        private uint globaladdress;

        /// <summary>
        /// 表示动态引脚定义区的中间上位机的地址发生过多少次偏移。
        /// </summary>
        private int globalmoved;

        /// <summary>
        /// 预处理器每次运行后单片机的失败诊断引脚的默认值。
        /// </summary>
        private int pulseindex;

        /// <summary>
        /// 单片机的失败诊断引脚的默认值发生过多少次偏移。
        /// </summary>
        private int pulseindexmoved;

        /// <summary>
        /// 保存一组全局引脚的预览信息。
        /// </summary>
        private List<DAGlobalPinPreview> gpinpvs;

        /// <summary>
        /// 保存一组脉冲引脚的预览信息。
        /// </summary>
        private List<DAPulseIndexPinPreview> ppinpvs;

        /// <summary>
        /// 保存一组全局引脚的存取信息。
        /// </summary>
        private List<DAGlobalPin> gpins;

        /// <summary>
        /// 保存一组脉冲引脚的存取信息。
        /// </summary>
        private List<DAPulseIndexPin> ppins;

        /// <summary>
        /// 表示需要跳转的单词区的指令序列。
        /// </summary>
        private List<int> wzindics;

        #endregion

        #region - 公开属性 -

        /// <summary>
        /// 获取中间上位机与真实的目标系统的主存器之间的全部引脚区的地址差。
        /// </summary>
        public uint GlobalAddress
        {
            get
            {
                return globaladdress;
            }
        }

        /// <summary>
        /// 获取动态引脚定义区的中间上位机的地址发生过多少次偏移。
        /// </summary>
        public int GlobalMoved
        {
            get
            {
                // Net change made by Move since the last Set or successful Relink; Relink adds it
                // to each recorded literal.
                return globalmoved;
            }
        }

        /// <summary>
        /// 获取预处理器每次运行后单片机的失败诊断引脚的默认值。
        /// </summary>
        public int PulseIndex
        {
            get
            {
                return pulseindex;
            }
        }

        /// <summary>
        /// 获取单片机的失败诊断引脚的默认值发生过多少次偏移。
        /// </summary>
        public int PulseIndexMoved
        {
            get
            {
                return pulseindexmoved;
            }
        }

        /// <summary>
        /// 获取一组全局引脚的预览信息。
        /// </summary>
        public IList<DAGlobalPinPreview> GPinPvs
        {
            get
            {
                // Returns the live list: previews added here are what Load reads, and Load sorts
                // this list in place by ThumbIndex.
                return gpinpvs;
            }
        }

        /// <summary>
        /// 获取一组全局引脚。
        /// </summary>
        public IList<DAGlobalPin> GPins
        {
            get
            {
                return gpins;
            }
        }

        /// <summary>
        /// 获取一组脉冲引脚的预览信息。
        /// </summary>
        public IList<DAPulseIndexPinPreview> PPinPvs
        {
            get
            {
                return ppinpvs;
            }
        }

        /// <summary>
        /// 获取一组脉冲引脚。
        /// </summary>
        public IList<DAPulseIndexPin> PPins
        {
            get
            {
                return ppins;
            }
        }

        /// <summary>
        /// 获取需要跳转的单词区的指令序列。
        /// </summary>
        public IList<int> WZIndics
        {
            get
            {
                return wzindics;
            }
        }

        #endregion

        #region - 公开方法 -

        /// <summary>
        /// 设置动态引脚指针群的全部引脚区的地址信息。
        /// </summary>
        /// <param name="_globaladdress">指定中间上位机与真实的目标系统的全部引脚区的地址差。</param>
        /// <param name="_pulseindex">指定预处理器每次运行后单片机的失败诊断引脚的默认值。</param>
        public void Set(uint _globaladdress, int _pulseindex)
        {
            // Takes the new values as a fresh baseline and drops any pending difference, so a
            // following Relink changes nothing until Move is called.
            globaladdress = _globaladdress;
            globalmoved = 0;

            pulseindex = _pulseindex;
            pulseindexmoved = 0;
        }

        /// <summary>
        /// 移动动态引脚指针群的全部引脚区的地址信息。
        /// </summary>
        /// <param name="_globaladdress">指定中间上位机与真实的目标系统的全部引脚区的地址差。</param>
        /// <param name="_pulseindex">指定预处理器每次运行后单片机的失败诊断引脚的默认值。</param>
        public void Move(uint _globaladdress, int _pulseindex)
        {
            // Differences add up across calls. For example, starting from 0x1000, Move to 0x1040
            // adds 0x40 and then Move to 0x1020 adds -0x20, leaving 0x20. The uint subtraction
            // wraps and the int cast turns it back into a negative step.
            globalmoved += (int)(_globaladdress - globaladdress);
            globaladdress = _globaladdress;

            pulseindexmoved += _pulseindex - pulseindex;
            pulseindex = _pulseindex;
        }

        /// <summary>
        /// 初始化一组动态引脚指针群。
        /// </summary>
        /// <param name="lad">程序对象。</param>
        /// <param name="filename">Elf可执行程序路径。</param>
        public void Load(ILad lad, string filename)
        {
            // 清空已记录信息。
            HashSet<int> pinoffsets = new HashSet<int>();
            // The HashSet collects absolute literal offsets from both sections, so a literal
            // loaded by several LDRs becomes one DAGlobalPin and is patched only once by Relink.
            gpins.Clear();
            ppins.Clear();

            // 排序。
            gpinpvs.Sort((p0, p1) => p0.ThumbIndex.CompareTo(p1.ThumbIndex));
            // Each scan advances one cursor per list and only moves forward, so the previews must
            // be in ascending ThumbIndex order.
            ppinpvs.Sort((p0, p1) => p0.ThumbIndex.CompareTo(p1.ThumbIndex));

            // 尝试打开可执行文件。
            using (ElfFile elff = new ElfFile(filename))
            {
                // 尝试打开初始化程序存储区。
                ElfStream init_section = elff.GetStream(string.Format(".text.{0}", lad.CInit));
                // Either stream may be null; each section's scan below turns that into an error
                // message without stopping the other scan.
                ElfStream exec_section = elff.GetStream(string.Format(".text.{0}", lad.CName));

                // 如果打开成功，则逐条扫描。
                try
                {
                    // thumbindex starts at -1 and grows only at the end of each pass, so the first
                    // decoded instruction has index -1 and ThumbIndex 0 names the second. The skip
                    // loops pass over previews that belong to the exec section and any whose index
                    // is already behind.
                    if (init_section != null)
                    {
                        // 打开一个二进制读取器。
                        BinaryReader br = new BinaryReader(init_section);

                        // 操作数：
                        // * thumbindex表示当前正在访问的汇编序列在初始化程序存储区中的偏移单词数；
                        // * gpinpvsi与ppinpvsi表示初始化程序存储区中的全局引脚与脉冲引脚的指令序列。
                        int thumbindex = -1, gpinpvsi = 0, ppinpvsi = 0;

                        // 遍历。
                        for (; init_section.Position < init_section.Length; thumbindex++)
                        {
                            // 跳过不在本存储区或已经错过的全局引脚。
                            for (;
                                gpinpvsi < gpinpvs.Count() &&
                                (!gpinpvs[gpinpvsi].IsInit ||
                                gpinpvs[gpinpvsi].ThumbIndex < thumbindex);
                                    gpinpvsi++) ;

                            // 跳过不在本存储区或已经错过的单片机失败诊断引脚。
                            for (;
                                ppinpvsi < ppinpvs.Count() &&
                                (!ppinpvs[ppinpvsi].IsInit ||
                                ppinpvs[ppinpvsi].ThumbIndex < thumbindex);
                                    ppinpvsi++) ;

                            // 读取一条命令。
                            DADThumb thumb = DADThumb.Load(br);
                            // Address is the instruction's start within this section, which
                            // TryGetGlobalPinFileOffset uses as its PC base.
                            thumb.Address = (uint)(init_section.Position - thumb.OccupiedSize);

                            // 如果当前指令序列正是全局引脚的地址初始化表达式的指令序列。
                            if (gpinpvsi < gpinpvs.Count())
                            {
                                // 如果是已初始化的。
                                if (gpinpvs[gpinpvsi].IsInit)
                                {
                                    // 如果当前序列是全局引脚的地址初始化表达式的指令序列。
                                    if (gpinpvs[gpinpvsi].ThumbIndex == thumbindex)
                                    {
                                        // 尝试构造一个全局引脚。
                                        int abso = 0;
                                        // A matching preview that isn't an LDR ends this section's
                                        // scan through the catch below.
                                        if (thumb.E != Assemblies.Enum_DAThumb.LDR)
                                            throw new Exception(
                                                string.Format("这不是读取地址的指令：[{0}] {1}", thumbindex, thumb));
                                        // The literal's section offset plus the section's
                                        // FileOffset gives its file position, which the set stores
                                        // only once.
                                        if (TryGetGlobalPinFileOffset(thumb, br, out abso))
                                        {
                                            // 计算其绝对地址。
                                            abso += init_section.FileOffset;

                                            // 记录下来。
                                            if (!pinoffsets.Contains(abso))
                                                pinoffsets.Add(abso);

                                            // 准备下一条。
                                            gpinpvsi++;
                                            // Skipping the pulse check means a pulse preview with
                                            // the same index is never matched; the loop's
                                            // increment of thumbindex still runs.
                                            continue;
                                        }
                                        else
                                            throw new Exception(
                                                string.Format("读取地址失败：[{0}] {1}", thumbindex, thumb));
                                    }
                                }
                            }

                            // 如果当前指令序列正是单片机失败诊断引脚的地址初始化表达式的指令序列。
                            if (ppinpvsi < ppinpvs.Count())
                            {
                                // 如果是已初始化的。
                                if (ppinpvs[ppinpvsi].IsInit)
                                {
                                    // 如果当前序列是失败诊断引脚的地址初始化表达式的指令序列。
                                    if (ppinpvs[ppinpvsi].ThumbIndex == thumbindex)
                                    {
                                        // 构造一个单片机失败诊断引脚。
                                        DAPulseIndexPin ppin =
                                            new DAPulseIndexPin((int)(init_section.FileOffset +
                                                init_section.Position - thumb.OccupiedSize));
                                        // The recorded offset is where the instruction itself
                                        // starts in the file, because Relink re-decodes it there.
                                        // It is added before the check below, so it stays in PPins
                                        // even when the check throws.
                                        ppins.Add(ppin);

                                        // 准备下一条。
                                        ppinpvsi++;
                                        // The instruction must be a MOV with two operands whose
                                        // second starts with "#", which is the form Relink
                                        // re-decodes and patches.
                                        if (thumb.E != Assemblies.Enum_DAThumb.MOV ||
                                            thumb.Operands.Count() != 2 ||
                                            !thumb.Operands[1].StartsWith("#"))
                                            throw new Exception(
                                                string.Format("这不是MOV立即数指令：[{0}] {1}", thumbindex, thumb));
                                    }
                                }
                            }
                        }
                    }
                    else
                        throw new Exception(string.Format("找不到初始化程序存储区：.text.{0}", lad.CInit)); // 打开失败。
                }
                catch (Exception ex)
                {
                    // Errors are logged and shown through the main window's dispatcher. The exec
                    // section scan still runs, and GPins is still built from the offsets found so
                    // far.
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                    App.MW.DispatcherInvoke(() =>
                    {
                        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Wrong);
                    });
                }

                // 如果打开成功，则逐条扫描。
                try
                {
                    // Same walk as above with the IsInit tests inverted, plus the jumps listed in
                    // WZIndics. Those are checked first, so an index listed there is never treated
                    // as a pin.
                    if (exec_section != null)
                    {
                        // 打开一个二进制读取器。
                        BinaryReader br = new BinaryReader(exec_section);

                        // 操作数：
                        // * thumbindex表示当前正在访问的汇编序列在执行程序存储区中的偏移单词数；
                        // * gpinpvsi与ppinpvsi表示执行程序存储区中的全局引脚与脉冲引脚的指令序列；
                        // * wzindici表示下一个需要跳转的单词区的序列。
                        int thumbindex = -1, gpinpvsi = 0, ppinpvsi = 0, wzindici = 0;

                        // 遍历。
                        for (; exec_section.Position < exec_section.Length; thumbindex++)
                        {
                            // 跳过不在本存储区或已经错过的全局引脚。
                            for (;
                                gpinpvsi < gpinpvs.Count() &&
                                (gpinpvs[gpinpvsi].IsInit ||
                                gpinpvs[gpinpvsi].ThumbIndex < thumbindex);
                                    gpinpvsi++) ;

                            // 跳过不在本存储区或已经错过的单片机失败诊断引脚。
                            for (;
                                ppinpvsi < ppinpvs.Count() &&
                                (ppinpvs[ppinpvsi].IsInit ||
                                ppinpvs[ppinpvsi].ThumbIndex < thumbindex);
                                    ppinpvsi++) ;

                            // 读取一条命令。
                            DADThumb thumb = DADThumb.Load(br);
                            thumb.Address = (uint)(exec_section.Position - thumb.OccupiedSize);

                            // 如果当前指令序列正是单词区的跳转指令序列。
                            if (wzindici < wzindics.Count() && wzindics[wzindici] == thumbindex)
                            {
                                // 尝试读取跳转单词数。
                                int disp = 0;
                                // A listed index must be a B instruction, whose last operand holds
                                // the signed displacement.
                                if (thumb.E != Assemblies.Enum_DAThumb.B)
                                    throw new Exception(
                                        string.Format("这不是跳转单词区的指令：[{0}] {1}", thumbindex, thumb));
                                if (thumb.TryGetSignedImme(thumb.Operands.Count() - 1, out disp))
                                {
                                    // 应用跳转。
                                    exec_section.Position -= thumb.OccupiedSize;
                                    // The target is the branch's own start plus 4 plus disp. For
                                    // example, a 2-byte B read at 0x20 leaves Position at 0x22,
                                    // which goes back to 0x20 and then to 0x2A for disp 6. The
                                    // following decrement cancels the loop's increment, so the
                                    // instruction landed on takes the index the branch had.
                                    exec_section.Position += disp + 4;

                                    // 准备下一个。
                                    wzindici++;

                                    // 跳转指令不计入指令序列。
                                    thumbindex--;
                                }
                                else
                                    throw new Exception(
                                        string.Format("单词区跳转失败：[{0}] {1}", thumbindex, thumb));
                            }
                            // 否则检查全局引脚与失败诊断引脚。
                            else
                            {
                                // 如果当前指令序列正是全局引脚的地址初始化表达式的指令序列。
                                if (gpinpvsi < gpinpvs.Count())
                                {
                                    // 如果是未初始化的。
                                    if (!gpinpvs[gpinpvsi].IsInit)
                                    {
                                        // 如果当前序列是全局引脚的地址初始化表达式的指令序列。
                                        if (gpinpvs[gpinpvsi].ThumbIndex == thumbindex)
                                        {
                                            // 尝试构造一个全局引脚。
                                            int abso = 0;
                                            if (thumb.E != Assemblies.Enum_DAThumb.LDR)
                                                throw new Exception(
                                                    string.Format("这不是读取地址的指令：[{0}] {1}", thumbindex, thumb));
                                            // As in the init scan, the literal offset becomes a
                                            // file position and a duplicate is stored only once.
                                            if (TryGetGlobalPinFileOffset(thumb, br, out abso))
                                            {
                                                // 计算其绝对地址。
                                                abso += exec_section.FileOffset;

                                                // 记录下来。
                                                if (!pinoffsets.Contains(abso))
                                                    pinoffsets.Add(abso);

                                                // 准备下一条。
                                                gpinpvsi++;
                                                continue;
                                            }
                                            else
                                                throw new Exception(
                                                    string.Format("读取地址失败：[{0}] {1}", thumbindex, thumb));
                                        }
                                    }
                                }

                                // 如果当前指令序列正是单片机失败诊断引脚的地址初始化表达式的指令序列。
                                if (ppinpvsi < ppinpvs.Count())
                                {
                                    // 如果是未初始化的。
                                    if (!ppinpvs[ppinpvsi].IsInit)
                                    {
                                        // 如果当前序列是失败诊断引脚的地址初始化表达式的指令序列。
                                        if (ppinpvs[ppinpvsi].ThumbIndex == thumbindex)
                                        {
                                            // 构造一个单片机失败诊断引脚。
                                            DAPulseIndexPin ppin =
                                                new DAPulseIndexPin((int)(exec_section.FileOffset +
                                                    exec_section.Position - thumb.OccupiedSize));
                                            // Recorded before the MOV-immediate check, as in the
                                            // init scan.
                                            ppins.Add(ppin);

                                            // 准备下一条。
                                            ppinpvsi++;

                                            // 检查。
                                            if (thumb.E != Assemblies.Enum_DAThumb.MOV ||
                                                thumb.Operands.Count() != 2 ||
                                                !thumb.Operands[1].StartsWith("#"))
                                                throw new Exception(
                                                    string.Format("这不是MOV立即数指令：[{0}] {1}", thumbindex, thumb));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        throw new Exception(string.Format("找不到执行程序存储区：.text.{0}", lad.CName)); // 打开失败。
                }
                catch (Exception ex)
                {
                    // Errors here are handled as for the init section, and pins found before the
                    // failure are kept.
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                    App.MW.DispatcherInvoke(() =>
                    {
                        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Wrong);
                    });
                }
            }

            // 将现在识别的所有全局引脚逐个记录。
            foreach (int pinoffset in pinoffsets)
            {
                // 构造一个全局引脚。
                DAGlobalPin gpin = new DAGlobalPin(pinoffset);
                // One pin per distinct literal file offset; HashSet enumeration gives no
                // particular order.
                gpins.Add(gpin);
            }
        }

        /// <summary>
        /// 重载全部动态引脚指针群的全部引脚区的地址。
        /// </summary>
        /// <param name="lad">程序对象。</param>
        /// <param name="filename">Elf可执行程序路径。</param>
        /// <returns>成功返回真，遇到无法修改的脉冲引脚指令时返回假。</returns>
        public bool Relink(ILad lad, string filename)
        {
            // 如果全局与脉冲未偏移，则不作偏移。
            if (globalmoved == 0 && pulseindexmoved == 0)
                return true;

            // 打开Elf可执行文件。
            using (ElfFile elff = new ElfFile(filename))
            {
                // 打开可执行文件流。
                ElfStream stream = elff.GetStream();

                // 打开读取器与写入器。
                BinaryReader br = new BinaryReader(stream);
                // Reached only when at least one difference is nonzero. Reader and writer share
                // one stream, so each write first resets Position after the read has advanced it.
                // Pin offsets are the file positions built in Load and are used here directly.
                BinaryWriter bw = new BinaryWriter(stream);

                // 逐个扫描全局引脚中需要修改的部分。
                foreach (DAGlobalPin gpin in gpins)
                {
                    // 跳转到指定的偏移。
                    stream.Position = gpin.FileOffset;

                    // 记录其值。
                    uint val = br.ReadUInt32();

                    // 修改它。
                    stream.Position = gpin.FileOffset;
                    // val + globalmoved is computed as a long and cut back to 32 bits. For
                    // example, 0x20001000 with -0x20 becomes 0x20000FE0.
                    bw.Write((uint)(val + globalmoved));
                }

                // 逐个扫描脉冲引脚中需要修改的部分。
                foreach (DAPulseIndexPin ppin in ppins)
                {
                    // 跳转到指定的偏移。
                    stream.Position = ppin.FileOffset;

                    // 记录其值。
                    DADThumb pulsethumb = DADThumb.Load(br);
                    // The pin offset points at the MOV's start, so the instruction is decoded
                    // again here; operand 1 is its immediate.
                    uint oldval = 0;

                    // 尝试修改它（一定是一条mov）。
                    if (pulsethumb.E != Assemblies.Enum_DAThumb.MOV)
                        return false;
                    // Returning false here or below skips elff.Save and leaves both differences
                    // unchanged.
                    if (!pulsethumb.TryGetImme(1, out oldval))
                        return false;
                    // TrySetImme can refuse the new value. oldval plus pulseindexmoved is computed
                    // as a long and cut to 32 bits.
                    if (!pulsethumb.TrySetImme(1, (uint)(oldval + pulseindexmoved)))
                        return false;

                    // 修改它。
                    stream.Position = ppin.FileOffset;
                    // Data0 is written back, and Data1 only when the instruction takes four bytes,
                    // so the bytes after a two-byte MOV stay untouched.
                    bw.Write(pulsethumb.Data0);
                    if (pulsethumb.OccupiedSize == 4)
                        bw.Write(pulsethumb.Data1);
                }

                // 保存。
                elff.Save();
            }

            // 清零偏移。
            globalmoved = 0;
            // With both differences zeroed, a second Relink returns true at once until Move is
            // called again.
            pulseindexmoved = 0;
            return true;
        }

        #endregion

        #region - 实现 IDisposable -

        /// <summary>
        /// 释放本对象使用的全部资源。
        /// </summary>
        public void Dispose()
        {
            // Only empties the lists, which stay usable. No file stays open, because Load and
            // Relink close their ElfFile in using blocks.
            gpinpvs?.Clear();
            ppinpvs?.Clear();
            gpins?.Clear();
            ppins?.Clear();
            wzindics?.Clear();
        }

        #endregion
    }
}
