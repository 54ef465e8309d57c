/*
 * Holds the working state of one code-generation pass that turns ladder networks and ST blocks
 * into a list of DAThumb instructions. That state covers counted register allocation, a running
 * stack-pointer offset, stack-slot layouts for locals, instruction-position bookkeeping for
 * relocation, and hand-out of global slot ids. Instructions appended through Add first go to the
 * optional OtherASM back end, which may take them over. Otherwise Add keeps thumbindex and spi in
 * step with what was appended, and StackLoad, StackSave and StackAddress use an spi value to turn
 * a local's offset into an sp-relative operand. Clone gives a copy whose containers are separate
 * from the original's, and register sets and ladder local layouts can be written to and read back
 * from a DADMemoryStream.
 */
using Draverio.Common;
using Draverio.Common.Programs.STs;
using Draverio.Core.DirectlyAsse.Assemblies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.STs;
using Draverio.Core.DirectlyAsse.Protects;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Common.Programs.Devices;
using Draverio.Core.DirectlyAsse.Machines;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// 梯形图的上下文
    /// </summary>
    public class DALadExeContext
    {
        /// <summary>
        /// All collections start empty and all counters start at zero. otherasm stays null unless
        /// the RISCV32 branch below runs, so by default every OtherASM?. call in this class falls
        /// through to the built-in Thumb code.
        /// </summary>
        public DALadExeContext()
        {
            entryname = string.Empty;
            usedregisters = new SortedSet<string>();
            usingregisters = new Dictionary<string, int>();
            usedeabis = new SortedSet<string>();
            usedlabels = 0;
            globalusedvalues = new List<DAGlobalOccupied>();
            forstack = new List<DALadFor>();
            mcstack = new List<DALadMC>();
            spstack = new List<int>();
            spi = 0;
            localoffsets = new Dictionary<ILadLocalVal, int>();
            localoffsetbacks = new Dictionary<int, ILadLocalVal>();
            localsize = 0;
            st_localoffsets = new Dictionary<IStVariable, int>();
            st_localoffsetbacks = new Dictionary<int, IStVariable>();
            st_localsize = 0;
            thumbindex = 0;
            thumbreindics = new List<int>();
            thumbunindics = new List<List<int>>();
            gpinindics = new List<int>();
            ppinindics = new List<int>();
            inigpinindics = new List<int>();
            inittirelinks = new List<DALibThumbInfoRelink>();
            tirelinks = new List<DALibThumbInfoRelink>();
            mptasks = new HashSet<MemoryProtectTask>();
            transetstatus = new List<int>();
            tranresetstatus = new List<int>();
            bookats = new List<DAMachineCodeBookAt2Lad>();
            stlkeepfalseunits = new List<ILadUnit>();
            inputargs = new DAHowToInputArgs();
            returnval = new DAHowToReturnValue();

            // s starts null. The == true comparison makes the test false when any link of the
            // property chain is null or TryGet fails, so EndsWith is reached only after TryGet
            // reported success. The match ignores case, so a value ending in "riscv32" also
            // selects the RISC-V back end.
            string s = null;
            if (App.MC?.Pro?.Device?.Cpu?.Properties?.TryGet<string>("AssemblySource", out s) == true && s.EndsWith("RISCV32", StringComparison.CurrentCultureIgnoreCase))
            {
                // The argument-passing and return-value descriptors created above are replaced by
                // the converter's own, so both descriptors come from the same back end as
                // otherasm.
                otherasm = new RISCV32.Assemblies.DARV32FromARM();
                inputargs = otherasm.MakeSure_HowToInputArgs();
                returnval = otherasm.MakeSure_HowToReturnValue();
            }
        }


        /// <summary>
        /// The part of the program being built: ".body" while the networks are, null outside them.
        /// </summary>
        public string DisasmSymbol { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null, and Clone carries it over.
        /// </summary>
        private string entryname;
        /// <summary>
        /// 入口名称
        /// </summary>
        public string EntryName
        {
            get { return entryname; }
            set { entryname = value; }
        }

        /// <summary>
        /// Holds every register handed out since the last UsingRegisterClear, sorted by name.
        /// SaveUsedRegisters packs it into a bitmask and LoadUsedRegisters rebuilds it.
        /// </summary>
        private SortedSet<string> usedregisters;
        /// <summary>
        /// 已使用的寄存器
        /// </summary>
        public ISet<string> UsedRegisters => usedregisters;

        /// <summary>
        /// Maps a register name to its nesting count. A count of 1 means the register is held once.
        /// Each extra request while it is held raises the count and pushes the register's old
        /// value, which the matching UsingRegisterEnd pops back.
        /// </summary>
        private Dictionary<string, int> usingregisters;
        /// <summary>
        /// 正在使用的寄存器，不能作为其他用途
        /// </summary>
        public IDictionary<string, int> UsingRegisters => usingregisters;

        private string stlsignal;
        /// <summary>
        /// STL的步号
        /// </summary>
        public string StlSignal
        {
            get { return stlsignal; }
            set { stlsignal = value; }
        }

        private int stlindex;
        /// <summary>
        /// STL行号
        /// </summary>
        public int StlIndex
        {
            get { return stlindex; }
            set { stlindex = value; }
        }

        private string stlkeepfalselabel;
        /// <summary>
        /// STL保持假信号Label
        /// </summary>
        public string StlKeepFalseLabel
        {
            get { return stlkeepfalselabel; }
            set { stlkeepfalselabel = value; }
        }

        private List<ILadUnit> stlkeepfalseunits;
        /// <summary>
        /// STL保持假信号单元
        /// </summary>
        public List<ILadUnit> StlKeepFalseUnits => stlkeepfalseunits;

        private string stlendlabel;
        /// <summary>
        /// STL结束标签
        /// </summary>
        public string StlEndLabel
        {
            get { return stlendlabel; }
            set { stlendlabel = value; }
        }

        private bool issfcstrategy;
        /// <summary>
        /// 是否为SFC的操作
        /// </summary>
        public bool IsSfcStrategy
        {
            get { return issfcstrategy; }
            set { issfcstrategy = value; }
        }

        private List<int> tranresetstatus;
        /// <summary>
        /// 下变迁复位状态集
        /// </summary>
        public IList<int> TranResetStatus => tranresetstatus;

        private List<int> transetstatus;
        /// <summary>
        /// 下变迁设置状态集
        /// </summary>
        public IList<int> TranSetStatus => transetstatus;

        private string returnlabel;
        /// <summary>
        /// RET标签
        /// </summary>
        public string ReturnLabel
        {
            get { return returnlabel; }
            set { returnlabel = value; }
        }

        /// <summary>
        /// A plain counter with no logic of its own here. Clone copies it, so a cloned context
        /// continues from the same value.
        /// </summary>
        private int usedlabels;
        /// <summary>
        /// 已使用的代码标签
        /// </summary>
        public int UsedLabels
        {
            get { return usedlabels; }
            set { usedlabels = value; }
        }

        /// <summary>
        /// Base that GetGlobalAddress adds a scaled slot id to. The scale is 4 bytes per slot on
        /// devices reporting CanBitBelt and 1 byte otherwise.
        /// </summary>
        private uint globaladdress;
        /// <summary>
        /// 全局变量区首地址
        /// </summary>
        public uint GlobalAddress
        {
            get { return globaladdress; }
            set { globaladdress = value; }
        }

        /// <summary>
        /// Indexed by global slot id. AllocLadGU and AllocNetGU pad it with nulls up to the id they
        /// hand out, so a null entry marks a slot position that has not been claimed. Clone copies
        /// the list but shares the DAGlobalOccupied objects.
        /// </summary>
        private List<DAGlobalOccupied> globalusedvalues;
        /// <summary>
        /// 已分配的全局变量
        /// </summary>
        public IList<DAGlobalOccupied> GlobalUsedValues => globalusedvalues;

        private uint stlflagaddress;
        /// <summary>
        /// 控制流所用的全局变量
        /// </summary>
        public uint StlFlagAddress
        {
            get { return stlflagaddress; }
            set { stlflagaddress = value; }
        }

        private uint gp_address;
        /// <summary>
        /// GP地址
        /// </summary>
        public uint GP_Address
        {
            get { return gp_address; }
            set { gp_address = value; }
        }

        /// <summary>
        /// Ids copied from lad.GMIdList by SetupLadGU and handed out in list order by AllocLadGU.
        /// ladguindex is the position of the next id to hand out.
        /// </summary>
        private List<int> ladgulist;
        private int ladguindex;

        /// <summary>
        /// Same scheme as the ladder list, but filled per network by SetupNetGU and consumed by
        /// AllocNetGU.
        /// </summary>
        private List<int> netgulist;
        private int netguindex;

        private SortedSet<string> usedeabis;
        /// <summary>
        /// 已使用的eabi（函数安排）
        /// </summary>
        public ISet<string> UsedEabis => usedeabis;

        /// <summary>
        /// Clone gives the copy a new list holding the same DALadFor objects, and MCStack below is
        /// copied the same way.
        /// </summary>
        private List<DALadFor> forstack;
        /// <summary>
        /// 循环栈
        /// </summary>
        public IList<DALadFor> ForStack => forstack;

        private List<DALadMC> mcstack;
        /// <summary>
        /// MC栈
        /// </summary>
        public IList<DALadMC> MCStack => mcstack;

        private List<int> spstack;
        /// <summary>
        /// SP栈
        /// </summary>
        public IList<int> SPStack => spstack;

        /// <summary>
        /// Net number of bytes pushed, kept by Add. PUSH adds 4 per listed register and POP
        /// subtracts the same. "sub sp, sp, #n" adds n and "add sp, sp, #n" subtracts n. Callers
        /// can pass this value as _spi to the Stack* helpers.
        /// </summary>
        private int spi;
        /// <summary>
        /// SP变化累加器
        /// </summary>
        public int Spi
        {
            get { return spi; }
            set { spi = value; }
        }

        /// <summary>
        /// Maps each ladder local to its byte offset in the local area, filled by
        /// BuildLocalVariables(ILad) or LoadLocalVariables.
        /// </summary>
        private Dictionary<ILadLocalVal, int> localoffsets;
        /// <summary>
        /// 栈上静态区
        /// </summary>
        public IDictionary<ILadLocalVal, int> LocalOffsets => localoffsets;

        private Dictionary<IStVariable, int> st_localoffsets;
        /// <summary>
        /// 栈上静态区
        /// </summary>
        public IDictionary<IStVariable, int> ST_LocalOffsets => st_localoffsets;

        /// <summary>
        /// Offset-to-local reverse map. In this class it is filled by LoadLocalVariables, while
        /// BuildLocalVariables(ILad) leaves it as it is.
        /// </summary>
        private Dictionary<int, ILadLocalVal> localoffsetbacks;
        /// <summary>
        /// 栈上静态区对应回去
        /// </summary>
        public IDictionary<int, ILadLocalVal> LocalOffsetBacks => localoffsetbacks;

        private Dictionary<int, IStVariable> st_localoffsetbacks;
        /// <summary>
        /// 栈上静态区对应回去
        /// </summary>
        public IDictionary<int, IStVariable> ST_LocalOffsetBacks => st_localoffsetbacks;


        /// <summary>
        /// Total byte size of the ladder local area after the last build or load, including the
        /// alignment padding inserted between size groups.
        /// </summary>
        private int localsize;
        /// <summary>
        /// 栈上静态大小
        /// </summary>
        public int LocalSize => localsize;

        /// <summary>
        /// Total byte size of the ST local area, including padding, as computed by
        /// BuildLocalVariables(IEnumerable&lt;DAStBlock&gt;).
        /// </summary>
        private int st_localsize;
        /// <summary>
        /// ST栈上静态大小
        /// </summary>
        public int ST_LocalSize => st_localsize;


        /// <summary>
        /// Running position of the next appended instruction, kept by Add. An ordinary instruction
        /// advances it by 1, DACBExtend and DAOperImmeExtend by 2, DAIT by 2 and DAITE by 3.
        /// Labels, NOPs and data zones do not advance it.
        /// </summary>
        private int thumbindex;
        /// <summary>
        /// 编译完成跳转脚标的累加器
        /// </summary>
        public int ThumbIndex
        {
            get { return thumbindex; }
            set { thumbindex = value; }
        }

        /// <summary>
        /// Filled by AddThumbReindics with every position an instruction occupies. Entry k is
        /// therefore the position of the k-th recorded unit, and SetThumbUnindics inverts this
        /// list.
        /// </summary>
        private List<int> thumbreindics;
        /// <summary>
        /// 从寄存器码到代码位置的脚标
        /// </summary>
        public IList<int> ThumbReindics => thumbreindics;

        /// <summary>
        /// Each SetThumbUnindics call appends one position-to-entry table built from thumbreindics
        /// at that moment.
        /// </summary>
        private List<List<int>> thumbunindics;
        /// <summary>
        /// 重新脚标
        /// </summary>
        public List<List<int>> ThumbUnindics => thumbunindics;

        private List<int> gpinindics;
        /// <summary>
        /// GP引用位置
        /// </summary>
        public IList<int> GPinIndics => gpinindics;

        private List<int> inigpinindics;
        /// <summary>
        /// 初始化GP引用位置
        /// </summary>
        public IList<int> IniGPinIndics => inigpinindics;

        private List<int> ppinindics;
        /// <summary>
        /// PP引用位置
        /// </summary>
        public IList<int> PPinIndics => ppinindics;

        /// <summary>
        /// Relinks for the initialization part, kept apart from TiRelinks, which AddTiRelink fills.
        /// </summary>
        private List<DALibThumbInfoRelink> inittirelinks;
        /// <summary>
        /// 库引用位置和信息初始化部分
        /// </summary>
        public List<DALibThumbInfoRelink> InitTiRelinks => inittirelinks;

        /// <summary>
        /// Appended by AddTiRelink, which stamps each relink with the thumbindex current at that
        /// moment.
        /// </summary>
        private List<DALibThumbInfoRelink> tirelinks;
        /// <summary>
        /// 库引用信息
        /// </summary>
        public List<DALibThumbInfoRelink> TiRelinks => tirelinks;

        /// <summary>
        /// A hash set, so adding a task equal to one already present has no effect.
        /// </summary>
        private HashSet<MemoryProtectTask> mptasks;
        /// <summary>
        /// 内存保护任务集合
        /// </summary>
        public ISet<MemoryProtectTask> MpTasks => mptasks;

        /// <summary>
        /// This is the one collection that Clone fills by calling Clone on each item instead of
        /// sharing the item.
        /// </summary>
        private List<DAMachineCodeBookAt2Lad> bookats;
        /// <summary>
        /// 编译到梯形图记录的书签的集合
        /// </summary>
        public List<DAMachineCodeBookAt2Lad> BookAts => bookats;

        /// <summary>
        /// When null, the built-in Thumb code is used. Methods that consult it ask it first and
        /// skip their own code when it returns true.
        /// </summary>
        private IDAOtherASM otherasm;
        /// <summary>
        /// 其他的汇编语言，默认是空白双重（小端序、双寄存器对地址、F32B64），也可以是RV32
        /// </summary>
        public IDAOtherASM OtherASM
        {
            get { return otherasm; }
            set { otherasm = value; }
        }

        private DAHowToInputArgs inputargs;
        /// <summary>
        /// 输入参数方式
        /// </summary>
        public DAHowToInputArgs InputArgs
        {
            get { return inputargs; }
            set { inputargs = value; }
        }

        private DAHowToReturnValue returnval;
        /// <summary>
        /// 返回值方式
        /// </summary>
        public DAHowToReturnValue ReturnVal
        {
            get { return returnval; }
            set { returnval = value; }
        }

        /// <summary>
        /// 克隆上下文
        /// </summary>
        /// <returns></returns>
        public DALadExeContext Clone()
        {
            // Constructing through new reruns the device probe in the constructor, but the back
            // end and both descriptors are then overwritten with this instance's. Scalars are
            // copied. Every collection copied here gets a new container holding the same elements,
            // so adding to a clone's list leaves the original alone, while changing a shared
            // element is seen by both contexts.
            DALadExeContext ctx = new DALadExeContext();
            ctx.entryname = this.entryname;
            ctx.usedlabels = this.usedlabels;
            ctx.globaladdress = this.globaladdress;
            ctx.stlflagaddress = this.stlflagaddress;
            ctx.gp_address = this.gp_address;
            ctx.stlsignal = this.stlsignal;
            ctx.stlindex = this.stlindex;
            ctx.stlendlabel = this.stlendlabel;
            ctx.returnlabel = this.returnlabel;
            ctx.spi = this.spi;
            ctx.localsize = this.localsize;
            ctx.st_localsize = this.st_localsize;
            ctx.thumbindex = this.thumbindex;
            ctx.otherasm = this.otherasm;
            ctx.inputargs = this.inputargs;
            ctx.returnval = this.returnval;

            foreach (var item in usedregisters)
                ctx.usedregisters.Add(item);

            foreach (var item in usingregisters)
                ctx.usingregisters.Add(item.Key, item.Value);

            foreach (var item in usedeabis)
                ctx.usedeabis.Add(item);

            foreach (var item in globalusedvalues)
                ctx.globalusedvalues.Add(item);

            foreach (var item in forstack)
                ctx.forstack.Add(item);

            foreach (var item in mcstack)
                ctx.mcstack.Add(item);

            foreach (var item in localoffsets)
                ctx.localoffsets.Add(item.Key, item.Value);

            foreach (var item in localoffsetbacks)
                ctx.localoffsetbacks.Add(item.Key, item.Value);

            foreach (var item in st_localoffsets)
                ctx.st_localoffsets.Add(item.Key, item.Value);

            foreach (var item in st_localoffsetbacks)
                ctx.st_localoffsetbacks.Add(item.Key, item.Value);

            foreach (var item in thumbreindics)
                ctx.thumbreindics.Add(item);

            foreach (var item in gpinindics)
                ctx.gpinindics.Add(item);

            foreach (var item in ppinindics)
                ctx.ppinindics.Add(item);

            foreach (var item in inigpinindics)
                ctx.inigpinindics.Add(item);

            foreach (var item in inittirelinks)
                ctx.inittirelinks.Add(item);

            foreach (var item in tirelinks)
                ctx.tirelinks.Add(item);

            foreach (var item in mptasks)
                ctx.mptasks.Add(item);

            foreach (var item in bookats)
                ctx.bookats.Add(item.Clone());

            return ctx;
        }


        /// <summary>
        /// 构建本地变量字典
        /// </summary>
        /// <param name="lad"></param>
        public void BuildLocalVariables(ILad lad)
        {
            // Lays out ladder locals grouped by size: all 1-byte locals first, then 2-byte, then
            // 4-byte, with padding so each group starts at a multiple of its size. For example,
            // with one local of each size, the 1-byte local goes at 0, one pad byte follows, the
            // 2-byte local goes at 2, and the 4-byte local goes at 4, giving localsize 8. Locals
            // of any other size get no slot.
            localoffsets.Clear();
            localsize = 0;

            // i takes the values 1, 2 and 4 in turn.
            for (int i = 1; i <= 4; i *= 2)
            {
                // Subtraction binds tighter than &, so this is localsize & (i - 1), the remainder
                // modulo the power of two i. Padding adds i minus that remainder.
                if (i > 1 && (localsize & i - 1) != 0)
                {
                    int n = (localsize & i - 1);
                    n = i - n;
                    localsize += n;
                }
                foreach (var item in lad.GetLocals())
                {
                    if (item.Dat.SizeOf == i)
                    {
                        // Dictionary.Add throws if GetLocals yields the same local twice. The map
                        // was cleared above, so a rebuild does not collide with earlier entries.
                        localoffsets.Add(item, localsize);
                        localsize += i;
                    }
                }
            }
        }

        /// <summary>
        /// 构建STL的本地变量
        /// </summary>
        /// <param name="stb_enums"></param>
        public void BuildLocalVariables(IEnumerable<DAStBlock> stb_enums)
        {
            // Two-phase layout. First the block trees are walked and every local ST variable is
            // registered with a placeholder offset of 0. Then the same size-grouped padding scheme
            // as the ladder version assigns real offsets.
            st_localoffsets.Clear();
            st_localsize = 0;

            foreach (var item in stb_enums)
            {
                GatherLocalVariables(item);
            }

            // An array is grouped by its element size (arr2.Of.MemoryOccupied) but advances
            // st_localsize by the whole array's MemoryOccupied. For example, an array of four
            // 2-byte elements occupying 8 bytes lands at an even offset in the i = 2 pass and adds
            // 8. Arrays with no element type, and variables whose size or element size is not 1, 2
            // or 4, keep the placeholder offset 0.
            for (int i = 1; i <= 4; i *= 2)
            {
                if (i > 1 && (st_localsize & i - 1) != 0)
                {
                    int n = (st_localsize & i - 1);
                    n = i - n;
                    st_localsize += n;
                }
                // Iterates over a copy of the keys because the loop body writes into the same
                // dictionary.
                foreach (var item in st_localoffsets.Keys.ToArray())
                {
                    if (item.DataType is IStDataTypeArray arr && arr.Of == null)
                        continue;

                    if (item.DataType is IStDataTypeArray arr2 ? arr2.Of.MemoryOccupied == i :
                        item.DataType.MemoryOccupied == i)
                    {
                        st_localoffsets[item] = st_localsize;
                        st_localsize += item.DataType.MemoryOccupied;
                    }
                }
            }
        }
        /// <summary>
        /// Walks the block tree depth first. A block whose data context is a block variable marked
        /// Local with a known data type adds that variable once, and later sightings of the same
        /// variable keep the existing entry. A null block ends that branch.
        /// </summary>
        protected void GatherLocalVariables(DAStBlock stb)
        {
            if (stb == null)
                return;

            if (stb.Core?.DataContext is IStBlockVariable stbv && stbv.Core?.MainAttribute == Common.Programs.CodeSys.Values.Enum_CsVar.Local && stbv.Core.DataType != null)
            {
                if (!st_localoffsets.ContainsKey(stbv.Core))
                    st_localoffsets[stbv.Core] = 0;
            }

            foreach (var item in stb.Children)
            {
                GatherLocalVariables(item);
            }
            return;
        }

        /// <summary>
        /// Each name is parsed after its first character, so "r7" sets bit 7. Names whose remainder
        /// is not an integer, such as "sp", are skipped. Only the low 16 bits are written, low byte
        /// first: {"r0","r4","r11"} gives 0x0811, written as 0x11 then 0x08.
        /// </summary>
        public void SaveUsedRegisters(DADMemoryStream ms)
        {
            uint uv = 0;
            foreach (var item in usedregisters)
            {
                //寄存器号
                int i = 0;
                if (int.TryParse(item.SafeSub(1), out i))
                    uv |= (uint)(1 << i);
            }
            ms.WriteByte((byte)uv);
            ms.WriteByte((byte)(uv >> 8));
        }
        /// <summary>
        /// Reverses SaveUsedRegisters. It rebuilds UsedRegisters as "r0" through "r15" from the two
        /// bytes and leaves UsingRegisters untouched.
        /// </summary>
        public void LoadUsedRegisters(DADMemoryStream ms)
        {
            uint uv = 0;
            uv |= ms.ReadByte();
            uv |= ((uint)ms.ReadByte()) << 8;
            usedregisters.Clear();
            for (int i = 0; i < 16; i++)
            {
                if (((uv >> i) & 1) != 0)
                {
                    usedregisters.Add("r" + i);
                }
            }
        }

        /// <summary>
        /// 保存本地变量
        /// </summary>
        /// <param name="ms"></param>
        public void SaveLocalVariables(DADMemoryStream ms)
        {
            // Stream layout: localsize, the entry count, then one name/offset pair per local in
            // dictionary enumeration order. LoadLocalVariables reads these fields back in the same
            // order.
            ms.WriteNumber(localsize);//这个局部存储器有多大
            ms.WriteNumber(localoffsets.Count());//数量

            foreach (var item in localoffsets)
            {
                ms.WriteString(item.Key.Name);
                ms.WriteNumber(item.Value);
            }
        }
        /// <summary>
        /// 读入本地变量
        /// </summary>
        /// <param name="ms"></param>
        public void LoadLocalVariables(DADMemoryStream ms, ILad lad)
        {
            // Names are resolved back to locals through lad.GetLocal, and both the forward and
            // reverse maps are rebuilt. Two entries with the same offset make the reverse map's
            // Add throw.
            localsize = ms.ReadNumber();
            int c = ms.ReadNumber();
            localoffsets.Clear();
            localoffsetbacks.Clear();
            while (c-- > 0)
            {
                string name = ms.ReadString();
                int offset = ms.ReadNumber();
                var val = lad.GetLocal(name);
                localoffsets.Add(val, offset);
                localoffsetbacks.Add(offset, val);
            }
        }


        /// <summary>
        /// 获取全局地址
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public uint GetGlobalAddress(int index)
        {
            // Converts a slot id from AllocLadGU or AllocNetGU into an address. With a base of
            // 1000 and index 3, this gives 1012 when CanBitBelt is true and 1003 otherwise.
            if (App.MC.Pro?.Device?.CanBitBelt() == true)
                return (uint)(globaladdress + index * 4);
            else
                return (uint)(globaladdress + index);
        }

        /// <summary>
        /// Returns the access size that goes with the spacing GetGlobalAddress uses: Default on
        /// bit-band devices and B otherwise.
        /// </summary>
        public Enum_DAThumb_Size GetGlobalAddress_ThumbEnumSize()
        {
            if (App.MC.Pro?.Device?.CanBitBelt() == true)
                return Enum_DAThumb_Size.Default;
            else
                return Enum_DAThumb_Size.B;
        }


        /// <summary>
        /// 寄存器分配清空
        /// </summary>
        public void UsingRegisterClear()
        {
            // Resets both the record of registers ever used and the nesting counts, without
            // emitting any instruction.
            usedregisters.Clear();
            usingregisters.Clear();
        }

        /// <summary>
        /// 寄存器分配开始
        /// </summary>
        public void UsingRegisterBegin(IList<DAThumb> list, string register)
        {
            // The first request for a register records it with count 1 and emits nothing. A
            // request while it is already held raises the count and pushes the register, which
            // through Add also grows spi by 4. This method does not consult OtherASM.
            if (!usedregisters.Contains(register))
                usedregisters.Add(register);

            if (!usingregisters.ContainsKey(register))
            {
                usingregisters.Add(register, 1);
            }
            else
            {
                usingregisters[register]++;
                StackPush(list, register);
            }
        }

        /// <summary>
        /// Tries three sources in order: the back end, then the first free register from r0 to r10,
        /// then r0 unconditionally. If r0 is already held, its old value is pushed. The result is
        /// therefore never empty.
        /// </summary>
        public string UsingRegisterBegin_FreeFirst(IList<DAThumb> list)
        {
            string r;
            r = OtherASM?.UseRegister(list, this, OtherASM_RegisterFunction.FreeFirst);
            if (!string.IsNullOrEmpty(r))
                return r;

            r = UsingRegisterBegin_FreeOnly(list);
            if (!string.IsNullOrEmpty(r))
                return r;

            //r0特殊能力寄存器归纳到pop/push里统一处理
            UsingRegisterBegin(list, "r0");
            return "r0";
        }

        /// <summary>
        /// Scans r0 to r10 in order and takes the first one not currently held. It returns an empty
        /// string when all eleven are held and never offers r11 or above.
        /// </summary>
        public string UsingRegisterBegin_FreeOnly(IList<DAThumb> list)
        {
            string r;
            r = OtherASM?.UseRegister(list, this, OtherASM_RegisterFunction.FreeOnly);
            if (!string.IsNullOrEmpty(r))
                return r;

            //任意>=11的寄存器其实本质不是很安全
            for (int i = 0; i < 11; i++)
            {
                var item = string.Format("r{0}", i);
                if (!usingregisters.ContainsKey(item))
                {
                    UsingRegisterBegin(list, item);
                    return item;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 寄存器分配终止
        /// </summary>
        public void UsingRegisterEnd(IList<DAThumb> list, string register)
        {
            // Releasing a register that is not held does nothing. The last release removes the
            // entry without emitting code, and any earlier release pops the value pushed by the
            // matching nested Begin. For example, Begin r3 twice emits one PUSH {r3}; the first
            // End emits POP {r3}, and the second End emits nothing.
            if (OtherASM?.UnuseRegister(list, this, OtherASM_RegisterFunction.Unknowned, register) == true)
                return;
            if (!usingregisters.ContainsKey(register))
                return;

            usingregisters[register]--;
            if (usingregisters[register] <= 0)
            {
                usingregisters.Remove(register);
            }
            else
            {
                StackPop(list, register);
            }
        }

        /// <summary>
        /// The back end sees the release first with the caller's func. If it declines, the other
        /// overload consults it again with Unknowned before the built-in bookkeeping runs.
        /// </summary>
        public void UsingRegisterEnd(IList<DAThumb> list, string register, OtherASM_RegisterFunction func)
        {
            if (OtherASM?.UnuseRegister(list, this, func, register) == true)
                return;

            UsingRegisterEnd(list, register);
        }


        /// <summary>
        /// Builds a single register-list operand such as "{r4,r5}". Add then counts 4 bytes per
        /// listed register into spi.
        /// </summary>
        public void StackPush(IList<DAThumb> list, params string[] rs)
        {
            StringBuilder sb = new StringBuilder();
            DAThumb push = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            for (int i = 0; i < rs.Length; i++)
            {
                sb.Append(i == 0 ? "{" : ",");
                sb.Append(rs[i]);
            }
            sb.Append("}");
            push.Operands.Add(sb.ToString());
            Add(list, push);
        }

        /// <summary>
        /// Builds the same register-list form as StackPush, and Add subtracts 4 bytes per listed
        /// register from spi.
        /// </summary>
        public void StackPop(IList<DAThumb> list, params string[] rs)
        {
            StringBuilder sb = new StringBuilder();
            DAThumb pop = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            for (int i = 0; i < rs.Length; i++)
            {
                sb.Append(i == 0 ? "{" : ",");
                sb.Append(rs[i]);
            }
            sb.Append("}");
            pop.Operands.Add(sb.ToString());
            Add(list, pop);
        }

        /// <summary>
        /// Emits "sub sp, sp, #size", which Add recognizes and adds to spi.
        /// </summary>
        public void StackPush(IList<DAThumb> list, int size)
        {
            DAThumb pop = new DAThumb(Enum_DAThumb.SUB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            pop.Operands.Add("sp");
            pop.Operands.Add("sp");
            pop.Operands.Add("#" + size);
            Add(list, pop);
        }

        /// <summary>
        /// Emits "add sp, sp, #size", which Add recognizes and subtracts from spi.
        /// </summary>
        public void StackPop(IList<DAThumb> list, int size)
        {
            DAThumb pop = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            pop.Operands.Add("sp");
            pop.Operands.Add("sp");
            pop.Operands.Add("#" + size);
            Add(list, pop);
        }


        /// <summary>
        /// 栈上局部变量的引用
        /// </summary>
        /// <param name="list"></param>
        /// <param name="r1"></param>
        /// <param name="_i"></param>
        /// <param name="_spi"></param>
        public void StackLoad(IList<DAThumb> list, string r1, int _i, int _spi)
        {
            StackLoad(list, r1, _i, _spi, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
        }
        /// <summary>
        /// 栈上局部变量的引用
        /// </summary>
        /// <param name="list"></param>
        /// <param name="r1"></param>
        /// <param name="_i"></param>
        /// <param name="_spi"></param>
        public void StackLoad(IList<DAThumb> list, string r1, int _i, int _spi, Enum_DAThumb_Size _enumsize, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
        {
            // The sp-relative offset is _i minus _spi. Zero produces "[sp]" and anything else
            // produces "[sp, #n]", so _i = 8 and _spi = 4 give "ldr r1, [sp, #4]". A negative
            // difference is written into the operand as it is.
            DAThumb ldr = new DAThumb(Enum_DAThumb.LDR, _enumsize, _enumcond);
            int n = _i - _spi;
            ldr.Operands.Add(r1);
            if (n == 0)
            {
                ldr.Operands.Add("[sp]");
            }
            else
            {
                ldr.Operands.Add(string.Format("[sp, #{0}]", n));
            }
            Add(list, ldr);
        }
        /// <summary>
        /// 栈上局部变量的赋值
        /// </summary>
        /// <param name="list"></param>
        /// <param name="r1"></param>
        /// <param name="_i"></param>
        /// <param name="_spi"></param>
        public void StackSave(IList<DAThumb> list, string r1, int _i, int _spi)
        {
            StackSave(list, r1, _i, _spi, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
        }
        /// <summary>
        /// 栈上局部变量的赋值
        /// </summary>
        /// <param name="list"></param>
        /// <param name="r1"></param>
        /// <param name="_i"></param>
        /// <param name="_spi"></param>
        public void StackSave(IList<DAThumb> list, string r1, int _i, int _spi, Enum_DAThumb_Size _enumsize, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
        {
            // Uses the same offset rule as StackLoad, but emits STR to write r1 into the slot.
            DAThumb str = new DAThumb(Enum_DAThumb.STR, _enumsize, _enumcond);
            int n = _i - _spi;
            str.Operands.Add(r1);
            if (n == 0)
            {
                str.Operands.Add("[sp]");
            }
            else
            {
                str.Operands.Add(string.Format("[sp, #{0}]", n));
            }
            Add(list, str);
        }
        /// <summary>
        /// 栈上局部变量的地址
        /// </summary>
        /// <param name="list"></param>
        /// <param name="r1"></param>
        /// <param name="_i"></param>
        /// <param name="_spi"></param>
        public void StackAddress(IList<DAThumb> list, string r1, int _i, int _spi)
        {
            // Emits "mov r1, sp" when the offset is zero and otherwise switches the opcode to ADD,
            // giving "add r1, sp, #n". The first operand is not "sp", so Add leaves spi unchanged.
            DAThumb m1 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            int n = _i - _spi;
            if (n == 0)
            {
                m1.Operands.Add(r1);
                m1.Operands.Add("sp");
            }
            else
            {
                m1.E = Enum_DAThumb.ADD;
                m1.Operands.Add(r1);
                m1.Operands.Add("sp");
                m1.Operands.Add("#" + n);
            }
            Add(list, m1);
        }

        /// <summary>
        /// 代码块：位清除
        /// </summary>
        /// <param name="list"></param>
        /// <param name="rd"></param>
        /// <param name="rs1"></param>
        /// <param name="rs2"></param>
        /// <param name="rs2_change"></param>
        public void BIC(IList<DAThumb> list, string rd, string rs1, string rs2, bool rs2_change = false)
        {
            // The built-in form is one Thumb BIC, giving rd = rs1 AND NOT rs2. rs2_change only
            // reaches the back end.
            if (OtherASM?.BIC(list, this, rd, rs1, rs2, rs2_change) == true)
                return;

            var ts = new DAThumb(Enum_DAThumb.BIC, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            ts.Operands.Add(rd);
            ts.Operands.Add(rs1);
            ts.Operands.Add(rs2);
            Add(list, ts);
        }

        /// <summary>
        /// 代码块：布尔非
        /// </summary>
        /// <param name="list"></param>
        /// <param name="rd"></param>
        /// <param name="rs"></param>
        /// <param name="rs_change"></param>
        public void INV_bool(IList<DAThumb> list, string rd, string rs, bool rs_change)
        {
            // CLZ yields 32 for zero and 0 to 31 for any other value, so shifting right by 5 gives
            // 1 for 0 and 0 otherwise. For example, 0 becomes 32 then 1, and 1 becomes 31 then 0.
            // rs_change only reaches the back end.
            if (OtherASM?.INV_bool(list, this, rd, rs, rs_change) == true)
                return;

            DAThumb ts;
            ts = new DAThumb(Enum_DAThumb.CLZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            ts.Operands.Add(rd);
            ts.Operands.Add(rs);
            Add(list, ts);
            ts = new DAThumb(Enum_DAThumb.LSR, Enum_DAThumb_Size.S, Enum_DAThumb_Condition.None);//这里收集状态位NZCV
            ts.Operands.Add(rd);
            ts.Operands.Add(rd);
            ts.Operands.Add("#" + 5);
            Add(list, ts);
        }



        /// <summary>
        /// 编译完成的添加控制
        /// </summary>
        /// <param name="list"></param>
        /// <param name="thumb"></param>
        public void Add(IList<DAThumb> list, DAThumb thumb)
        {
            // Steps run in order. The back end may consume the instruction, in which case nothing
            // is appended and no counter moves. Otherwise the address guard runs, then the append,
            // then position counting, then spi tracking.
            if (OtherASM?.BeforeAdd(list, thumb, this) == true)
                return;

            //安全检查，免得被卡错地址
            if (thumb.E == Enum_DAThumb.LDR || thumb.E == Enum_DAThumb.VLDR)
                if (thumb.Operands.Count >= 2)
                    if (thumb.Operands[1].StartsWith("[s", StringComparison.CurrentCultureIgnoreCase) && !thumb.Operands[1].StartsWith("[sp", StringComparison.CurrentCultureIgnoreCase))
                        throw new Exception("s寄存器做地址，演我？！");

            list.Add(thumb);

            // When the back end returns true, it has already advanced thumbindex through the ref
            // argument itself.
            if (OtherASM?.UpdateThumbIndex(list, thumb, this, ref thumbindex) != true)
            {
                // The early returns in this block also skip the spi tracking below. That tracking
                // runs only for instructions counted by the default step or by the back end.
                if (thumb.E == Enum_DAThumb.NOP)
                {
                    return;
                }
                if (thumb.E == Enum_DAThumb.LABEL)
                {
                    return;
                }
                if (thumb.E == Enum_DAThumb.WORD_ZONE)
                {
                    return;
                }
                if (thumb.E == Enum_DAThumb.CONST_ZONE)
                {
                    return;
                }
                if (thumb is DACBExtend || thumb is DAOperImmeExtend)
                {
                    thumbindex += 2;//导入一个绝对地址(THUMB2)
                    return;
                }
                // DAITE is tested before DAIT, so a type matching both counts as 3.
                if (thumb is DAITE)
                {
                    thumbindex += 3;
                    return;
                }
                if (thumb is DAIT)
                {
                    thumbindex += 2;
                    return;
                }

                thumbindex++;//默认是THUMB1
            }

            // "{r4,r5,lr}" splits into three names and moves spi by 12, upward for PUSH and
            // downward for POP. An operand without braces counts as one register.
            if (thumb.E == Enum_DAThumb.PUSH || thumb.E == Enum_DAThumb.POP)
            {
                if (thumb.Operands.Count >= 1)
                {
                    var s = thumb.Operands[0];
                    int pi = 1;
                    if (thumb.E == Enum_DAThumb.POP)
                        pi = -1;

                    if (!string.IsNullOrEmpty(s))
                    {
                        s = s.Trim();

                        if (s.StartsWith("{") && s.EndsWith("}"))
                        {
                            s = s.SafeSub(1, s.Length - 2);
                            var rs = s.Split(',');

                            spi += rs.Length * 4 * pi;
                        }
                        else
                        {
                            spi += 4 * pi;
                        }
                    }
                }
            }

            if (thumb.E == Enum_DAThumb.ADD || thumb.E == Enum_DAThumb.SUB)
            {
                // Only the exact operands "sp", "sp" and a "#" followed by an integer are
                // recognized. "sub sp, sp, #16" adds 16 and "add sp, sp, #16" subtracts 16, and
                // any other form leaves spi unchanged.
                if (thumb.Operands.Count >= 3 && thumb.Operands[0] == "sp" && thumb.Operands[1] == "sp")
                {
                    var s = thumb.Operands[2];
                    int i = 0;
                    if (!string.IsNullOrEmpty(s) && s.StartsWith("#") && int.TryParse(s.SafeSub(1), out i))
                    {
                        int pi = 1;
                        if (thumb.E == Enum_DAThumb.ADD)
                            pi = -1;

                        spi += i * pi;
                    }
                }
            }
        }

        /// <summary>
        /// 添加先去集合
        /// </summary>
        /// <param name="thumb"></param>
        public void AddThumbReindics(DAThumb thumb)
        {
            // Uses the same unit sizes as Add but records positions starting at the current
            // thumbindex without advancing it. To capture an instruction's own start, it has to
            // run before Add moves thumbindex on. It does not consult OtherASM.
            if (thumb.E == Enum_DAThumb.NOP)
            {
                return;
            }
            if (thumb.E == Enum_DAThumb.LABEL)
            {
                return;
            }
            if (thumb.E == Enum_DAThumb.WORD_ZONE)
            {
                return;
            }
            if (thumb.E == Enum_DAThumb.CONST_ZONE)
            {
                return;
            }
            if (thumb is DACBExtend || thumb is DAOperImmeExtend)
            {
                for (int i = 0; i < 2; i++)
                    thumbreindics.Add(thumbindex + i);//导入一个绝对地址
                return;
            }
            if (thumb is DAITE)
            {
                for (int i = 0; i < 3; i++)
                    thumbreindics.Add(thumbindex + i);
                return;
            }
            if (thumb is DAIT)
            {
                for (int i = 0; i < 2; i++)
                    thumbreindics.Add(thumbindex + i);
                return;
            }

            thumbreindics.Add(thumbindex);
        }

        /// <summary>
        /// Inverts thumbreindics into a table whose entry j is the first index whose recorded
        /// position is at least j. For example, [0,1,2,4] gives [0,1,2,3,3], so the skipped
        /// position 3 maps to the entry at position 4.
        /// </summary>
        public void SetThumbUnindics()
        {
            List<int> l = new List<int>();
            for (int k = 0; k < thumbreindics.Count(); k++)
            {
                int v = thumbreindics[k];
                while (v >= l.Count())
                    l.Add(k);
            }
            thumbunindics.Add(l);
        }

        /// <summary>
        /// 添加重定义
        /// </summary>
        /// <param name="relink"></param>
        public void AddTiRelink(DALibThumbInfoRelink relink)
        {
            // Stamps the relink with the position the next counted instruction will take.
            relink.ThumbIndex = thumbindex;
            tirelinks.Add(relink);
        }


        /// <summary>
        /// 梯形图全局变量分配器初始化
        /// </summary>
        /// <param name="lad"></param>
        public void SetupLadGU(ILad lad)
        {
            // Copies the id list and rewinds the cursor. A null GMIdList leaves AllocLadGU
            // returning -1.
            ladgulist = lad.GMIdList?.ToList();
            ladguindex = 0;
        }

        /// <summary>
        /// 网络全局变量分配器初始化
        /// </summary>
        /// <param name="net"></param>
        public void SetupNetGU(ILadNet net)
        {
            // Same setup as SetupLadGU, but for one network's ids.
            netgulist = net.GMIdList?.ToList();
            netguindex = 0;
        }

        /// <summary>
        /// 梯形图分配一个全局变量，返回的是全局变量的序列id，而不是真实地址，需要加上基地址和根据指令集而定的地址对齐
        /// </summary>
        /// <returns></returns>
        public int AllocLadGU()
        {
            // Returns -1 when no list is set or all ids are used. For list [2,5] and an empty
            // GlobalUsedValues, the first call returns 2 and leaves [null, null, claimed]; the
            // second call returns 5 and grows the list to six entries. Any existing entry at the
            // id is overwritten.
            if (ladgulist == null)
                return -1;
            if (ladguindex < 0)
                return -1;
            if (ladguindex >= ladgulist.Count())
                return -1;
            var r = ladgulist[ladguindex++];
            while (r >= GlobalUsedValues.Count())
                GlobalUsedValues.Add(null);
            GlobalUsedValues[r] = new DAGlobalOccupied((ILadUnit)null);
            return r;
        }

        /// <summary>
        /// 网络分配一个全局变量，返回的是全局变量的序列id，而不是真实地址，需要加上基地址和根据指令集而定的地址对齐
        /// </summary>
        /// <returns></returns>
        public int AllocNetGU()
        {
            // Works like AllocLadGU, and both allocators write into the same GlobalUsedValues
            // list.
            if (netgulist == null)
                return -1;
            if (netguindex < 0)
                return -1;
            if (netguindex >= netgulist.Count())
                return -1;
            var r = netgulist[netguindex++];
            while (r >= GlobalUsedValues.Count())
                GlobalUsedValues.Add(null);
            GlobalUsedValues[r] = new DAGlobalOccupied((ILadUnit)null);
            return r;
        }

        /// <summary>
        /// Stays null until DebugBegin, and every DebugWrite variant does nothing while it is null.
        /// </summary>
        System.IO.StreamWriter debugwriter;
        public void DebugBegin(string filename)
        {
            // The false argument truncates an existing file instead of appending to it.
            debugwriter = new System.IO.StreamWriter(filename, false);
        }
        public void DebugEnd()
        {
            // Can be called when no trace is open. Setting the writer to null turns later writes
            // into no-ops.
            debugwriter?.Close();
            debugwriter = null;
        }
        public void DebugWrite(string text)
        {
            debugwriter?.Write(text);
        }
        public void DebugWrite(string format, params object[] args)
        {
            // Composite formatting applies, as with string.Format.
            debugwriter?.Write(format, args);
        }
        public void DebugWriteLine(string text)
        {
            debugwriter?.WriteLine(text);
        }
        public void DebugWriteLine(string format, params object[] args)
        {
            debugwriter?.WriteLine(format, args);
        }
        public void DebugThumbListClear()
        {
        }
    }
}
