/*
 * Turns a project's ladder programs into target addresses, C or assembly sources and, in direct
 * mode, placed machine code. Initialize fills the value, function and variable maps from the gcc
 * mapper and resets the shared execution context. Each program's DALad is built once through
 * GetOrCreate and cached. ToCFinal gives each program a clone of that context, and DynamicRelink
 * moves the shared global address forward, so programs get global memory in call order. In direct
 * mode the To* methods keep machine programs in fields, and the expected sequence is
 * PrepareMachineBinary, RelinkMachineBinary, WriteMachineBinary and MBB_EmergencyRepair. The
 * aux-file writer and loader pairs save these maps and restore them with fields in the same order.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Files;
using Draverio.Common.Compile.DirectlyAsse.Funcs;
using Draverio.Common.Compile.DirectlyAsse.Values;
using Draverio.Common.Compile.DirectlyAsse.Vars;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Compile.HPM;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.DynPins;
using Draverio.Core.DirectlyAsse.FBDs;
using Draverio.Core.DirectlyAsse.Funcs;
using Draverio.Core.DirectlyAsse.IST;
using Draverio.Core.DirectlyAsse.ItrShells;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.DirectlyAsse.Protects;
using Draverio.Core.DirectlyAsse.RISCV32.Amulates;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies;
using Draverio.Core.DirectlyAsse.STLs;
using Draverio.Core.DirectlyAsse.STs;
using Draverio.Core.DirectlyAsse.Values;
using Draverio.Core.DirectlyAsse.Vars;
using Draverio.Core.Libraries.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse
{
    /// <summary>
    /// The fields fall into three groups with different lifetimes. The lookup maps are refilled by
    /// Initialize or the aux-file loaders. The ladmap and dynmap caches stay until Remove or
    /// ClearLads. The machine-code outputs are filled by the To* methods and read by
    /// PrepareMachineBinary.
    /// </summary>
    public class DASystem : IDASystem
    {
        public static DASystem Current;

        #region 表格

        /// <summary>
        /// Keyed by base type. Each entry holds a plain Address and an extended AddressEx.
        /// Initialize or LoadMapAuxFile fill it, and GetAddressSymbol, the CRST builder and
        /// CreateMapAuxFile read it.
        /// </summary>
        private DAValueMap valuemap;

        /// <summary>
        /// funcmap holds every accepted mapper symbol by name. eabimap holds the subset whose names
        /// start with "__" or appear in Mathimatics, plus the stub addresses that TryRelinkEabi
        /// adds for machine binary block entries. Clear empties funcmap but leaves eabimap, and
        /// only Initialize empties eabimap.
        /// </summary>
        private DAFuncMap funcmap, eabimap;

        /// <summary>
        /// Filled from the same mapper address list as funcmap, but through DAVarsAddress.Create.
        /// It is sorted after each fill.
        /// </summary>
        private DAVarsMap varsmap;

        #endregion

        #region 梯形图机器码

        /// <summary>
        /// 梯形图。
        /// </summary>
        private Dictionary<Lad, DALad> ladmap;

        /// <summary>
        /// 库梯形图。
        /// </summary>
        private Dictionary<LibLad, DALibLad> libladmap;

        #endregion

        #region 动态引脚

        /// <summary>
        /// 动态引脚映射。
        /// </summary>
        private Dictionary<Lad, DADynPins> dynmap;

        #endregion

        #region 动态函数链接

        /// <summary>
        /// 机器绑定块。
        /// </summary>
        private Dictionary<string, DAMachineBinaryBlock> mbbs;

        /// <summary>
        /// 每个程序调用的机器绑定块。
        /// </summary>
        private Dictionary<string, DAMachineBinaryBlock> mbb_useds;

        /// <summary>
        /// 依赖关系。
        /// </summary>
        private Dictionary<string, DAMachineBinaryBlock> mbb_relies;

        #endregion

        #region sfr寄存器属性托管表

        /// <summary>
        /// Refilled from the mapper's SAttrs on every Initialize. It is cleared first, so entries
        /// do not pile up across builds.
        /// </summary>
        private List<string> sattrs;

        #endregion

        #region 机器码

        /// <summary>
        /// 机器码起始地址。
        /// </summary>
        private uint machinebinarystartaddress;

        /// <summary>
        /// 机器码总长度。
        /// </summary>
        private uint machinebinarylength;

        /// <summary>
        /// 用上了计数器。
        /// </summary>
        private bool usedctd;

        /// <summary>
        /// 用上了callm。
        /// </summary>
        private bool usedcallm;

        #endregion

        #region sb变量

        /// <summary>
        /// 执行上下文。
        /// </summary>
        private DALadExeContext exectx;

        #endregion

        /// <summary>
        /// 全局地址。
        /// </summary>
        private uint globaladdress;

        /// <summary>
        /// 全局地址所占据的内存大小。
        /// </summary>
        private uint globalsize;

        /// <summary>
        /// 类似于_end，实际使用的bss结束地址。
        /// </summary>
        private uint bss_end;

        #region 内存保护

        /// <summary>
        /// Collects the memory-protect tasks from every program that goes through MemoryProtect.
        /// ToSMemoryProtect turns them into either a source file or machine programs.
        /// </summary>
        private MemoryProtectSystem mpsys;

        #endregion

        #region 中断程序

        /// <summary>
        /// Tasks come from AttachShell and DATasks from AttachDisasmShell. ToSItrProgramShell emits
        /// the tasks, and FromItrProgramShell reads them back from a binary.
        /// </summary>
        private ItrProgramShellSystem itrshellsys;

        #endregion

        #region IST

        /// <summary>
        /// Builds the two IST routines in ToISTAuxFunctions. It runs only when the project has IST
        /// and direct machine-code mode is on.
        /// </summary>
        private ISTCallbackBuilder ist_builder;

        #endregion

        #region 机器码模式

        /// <summary>
        /// The counter-reset routine in its native and other-assembly forms. Each machine-code
        /// branch of ToCCounterReset sets one of the two and nulls the other. The C branch leaves
        /// both as they were.
        /// </summary>
        private DAMachineCodeProgram cresetprog;
        private IDAOtherASMData otherasm_cresetprog;

        /// <summary>
        /// The IST clear-state and clear-output routines. For each routine, ToISTAuxFunctions drops
        /// the native form when an other-assembly form was built.
        /// </summary>
        private DAMachineCodeProgram ist_clearstate_prog;
        private IDAOtherASMData otherasm_ist_clearstate_prog;
        private DAMachineCodeProgram ist_clearoutput_prog;
        private IDAOtherASMData otherasm_ist_clearoutput_prog;

        /// <summary>
        /// Replaced by ToSMemoryProtect in direct mode. PrepareMachineBinary adds them to the
        /// mapper without setting their addresses.
        /// </summary>
        private IList<DAMachineCodeProgram> mpprogs;
        private IList<IDAOtherASMData> otherasm_mpprogs;

        /// <summary>
        /// Replaced by ToSItrProgramShell in direct mode, then placed by PrepareMachineBinary in
        /// the same way as the memory-protect programs.
        /// </summary>
        private IList<DAMachineCodeProgram> itrshellprogs;
        private IList<IDAOtherASMData> otherasm_itrshellprogs;

        /// <summary>
        /// 与gcc命令相连。
        /// </summary>
        private DAMachineMapper machinemapper;

        /// <summary>
        /// The next free stub slot. Initialize sets it to RunLadderAddress, or 0x08060800 when that
        /// property is missing, and each block entry linked by TryRelinkEabi moves it down by 4.
        /// </summary>
        private uint mbb_jumpaddress;

        #endregion

        #region 标记

        /// <summary>
        /// 机器码二进制文件已写入。
        /// </summary>
        private bool writebinarydone;

        #endregion

        #region 静态

        /// <summary>
        /// Mathimatics对应的函数名称。
        /// </summary>
        public static HashSet<string> Mathimatics = new HashSet<string>() {
            "sin","cos","tan","sinf","cosf","tanf","asin","acos","atan","atan2","ceil","floor","abs","fabs"," fabsf","exp","log","log10","pow","sqrt","expf","logf","log10f","powf","sqrtf","round",//数学函数
            "memcmp","memset","memcpy","memmove","strcmp","strncmp","strlen","strnlen","memchr","strtol","atoi",//字符串函数
            "isalnum", "isalpha", "isdigit", "isxdigit", "islower", "isupper", "isspace", "ispunct", "isgraph", "isprint", "iscntrl", "toupper", "tolower",//检测函数
        };

        public static bool DirectlyAddressWithoutSymbolRelinkStrategy = false;
        public static bool RecoveryThumb2ByObjdump = false;
        /// <summary>
        /// Process-wide switch shared by every instance. It chooses between writing source files
        /// and keeping in-memory machine programs in ToCCounterReset, ToCFakeSbrk,
        /// ToSMemoryProtect, ToSItrProgramShell and ToISTAuxFunctions.
        /// SetDirectlyCreateMachineBinary writes it.
        /// </summary>
        public static bool DirectlyCreateMachineBinary = false;
        public static bool PageProgramming = false;
        /// <summary>
        /// Read only through CanFreeRegisterProgramming, which also requires a program without SFC.
        /// </summary>
        public static bool FreeRegisterProgramming = false;
        public static bool MachineAllocAlgo2 = false;
        public static bool FloatFusionComparing = true;

        /// <summary>
        /// 元件的初始化由main函数进行。这样元件就只初始化一次，降低了开销。
        /// </summary>
        public static bool ElementInitializeInMain = true;

        public static bool ExUnitInitializeIsMain = true;

        /// <summary>
        /// Forwards to the HPM code builder's set. EabiRelink uses it to decide which unresolved
        /// operand names are reported as failed system functions.
        /// </summary>
        public static HashSet<string> SysFuncs
        {
            get
            {
                return HPM_SCodeBuilder.SysFuncs;
            }
        }

        /// <summary>
        /// 用于对空白寄存器进行编程。
        /// </summary>
        /// <param name="dalad"></param>
        /// <returns></returns>
        public static bool CanFreeRegisterProgramming(DALad dalad)
        {
            // Free-register programming applies only when the switch is on and the program exists
            // and has no SFC.
            if (!FreeRegisterProgramming)
            {
                return false;
            }
            if (dalad == null)
            {
                return false;
            }
            ILad lad = dalad.Lad;
            if (lad == null)
            {
                return false;
            }
            if (lad.Sfc != null)
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Keyed by function name, so each unresolved system function is reported once. EabiRelink
        /// empties it at the start of each call.
        /// </summary>
        private Dictionary<string, ISysFuncRelinkFailed> relinkfaileds = new Dictionary<string, ISysFuncRelinkFailed>();

        /// <summary>
        /// Blocks are loaded from the application's downg/block folder. A duplicate block or entry
        /// name throws from Dictionary.Add. The new instance becomes App.DAS.
        /// </summary>
        public DASystem()
        {
            this.valuemap = new DAValueMap();
            this.funcmap = new DAFuncMap();
            this.eabimap = new DAFuncMap();
            this.varsmap = new DAVarsMap();
            this.ladmap = new Dictionary<Lad, DALad>();
            this.libladmap = new Dictionary<LibLad, DALibLad>();
            this.dynmap = new Dictionary<Lad, DADynPins>();
            this.mbbs = new Dictionary<string, DAMachineBinaryBlock>();
            this.mbb_useds = new Dictionary<string, DAMachineBinaryBlock>();
            this.mbb_relies = new Dictionary<string, DAMachineBinaryBlock>();
            this.exectx = new DALadExeContext();
            this.mpsys = new MemoryProtectSystem();
            this.itrshellsys = new ItrProgramShellSystem();
            this.ist_builder = new ISTCallbackBuilder();
            this.sattrs = new List<string>();
            this.machinemapper = new DAMachineMapper();
            this.mpprogs = new List<DAMachineCodeProgram>();
            this.itrshellprogs = new List<DAMachineCodeProgram>();
            this.otherasm_mpprogs = new List<IDAOtherASMData>();
            this.otherasm_itrshellprogs = new List<IDAOtherASMData>();

            // MBB_Initialize fills mbbs and mbb_relies, so it must run after both dictionaries are
            // created above. A missing block folder or a duplicate name throws out of the
            // constructor.
            this.MBB_Initialize();

            // Set last, so a constructor that throws earlier leaves the previous App.DAS in place.
            App.DAS = this;
        }

        #region 属性

        public DAValueMap ValueMap
        {
            get
            {
                return this.valuemap;
            }
        }

        /// <summary>
        /// The explicit IDASystem members return the same objects as the typed public properties.
        /// Changes made through either view are shared.
        /// </summary>
        IDAValueMap IDASystem.ValueMap
        {
            get
            {
                return this.ValueMap;
            }
        }

        public DAFuncMap FuncMap
        {
            get
            {
                return this.funcmap;
            }
        }

        IDAFuncMap IDASystem.FuncMap
        {
            get
            {
                return this.FuncMap;
            }
        }

        public DAFuncMap EabiMap
        {
            get
            {
                return this.eabimap;
            }
        }

        IDAFuncMap IDASystem.EabiMap
        {
            get
            {
                return this.EabiMap;
            }
        }

        public DAVarsMap VarsMap
        {
            get
            {
                return this.varsmap;
            }
        }

        IDAVarsMap IDASystem.VarsMap
        {
            get
            {
                return this.VarsMap;
            }
        }

        public IEnumerable<ISysFuncRelinkFailed> RelinkFaileds
        {
            get
            {
                // The dictionary's live value collection is returned. Its contents change when the
                // next EabiRelink clears and refills the dictionary.
                return this.relinkfaileds.Values;
            }
        }

        /// <summary>
        /// 梯形图。
        /// </summary>
        public IDictionary<Lad, DALad> LadMap
        {
            // The cache itself is returned, not a copy. Entries a caller adds skip GetOrCreate's
            // build steps, and entries a caller removes are not disposed.
            get
            {
                return this.ladmap;
            }
        }

        /// <summary>
        /// 库梯形图。
        /// </summary>
        public IDictionary<LibLad, DALibLad> LibLadMap
        {
            get
            {
                return this.libladmap;
            }
        }

        /// <summary>
        /// 动态引脚映射。
        /// </summary>
        public IDictionary<Lad, DADynPins> DynMap
        {
            get
            {
                return this.dynmap;
            }
        }

        /// <summary>
        /// 机器绑定块。
        /// </summary>
        public IDictionary<string, DAMachineBinaryBlock> MBBs
        {
            get
            {
                // Keyed by block name, as loaded from the block folder. TryRelinkEabi looks blocks
                // up through MBB_Relies, not here.
                return this.mbbs;
            }
        }

        /// <summary>
        /// 每个程序调用的机器绑定块。
        /// </summary>
        public IDictionary<string, DAMachineBinaryBlock> MBB_Useds
        {
            get
            {
                // Holds the blocks linked during the current build. CreateDisasmAuxFile lists
                // their entries and MBB_EmergencyRepair appends their binaries.
                return this.mbb_useds;
            }
        }

        /// <summary>
        /// 依赖关系。
        /// </summary>
        public IDictionary<string, DAMachineBinaryBlock> MBB_Relies
        {
            get
            {
                // Maps each entry name to the block that owns it. MBB_Initialize builds it from
                // every loaded block.
                return this.mbb_relies;
            }
        }

        #region sfr寄存器属性托管表

        public IList<string> SAttrs
        {
            get
            {
                return this.sattrs;
            }
        }

        #endregion

        #region 机器码

        /// <summary>
        /// 机器码起始地址。
        /// </summary>
        public uint MachineBinaryStartAddress
        {
            get
            {
                // Set by PrepareMachineBinary to the lower of ClearEdgeAddress and
                // RunLadderAddress.
                return this.machinebinarystartaddress;
            }
        }

        /// <summary>
        /// 机器码总长度。
        /// </summary>
        public uint MachineBinaryLength
        {
            get
            {
                // Set by PrepareMachineBinary as the end address from Arrange minus the start
                // address.
                return this.machinebinarylength;
            }
        }

        /// <summary>
        /// 用上了计数器。
        /// </summary>
        public bool UsedCtd
        {
            get
            {
                // Recomputed by each Initialize from CTD units in used programs.
                return this.usedctd;
            }
        }

        /// <summary>
        /// 用上了callm。
        /// </summary>
        public bool UsedCallm
        {
            get
            {
                return this.usedcallm;
            }
        }
        #endregion

        #region sb变量

        /// <summary>
        /// 执行上下文。
        /// </summary>
        public DALadExeContext ExeCtx
        {
            get
            {
                // Initialize replaces this object. Callers that held the old one keep a context
                // that no later build updates.
                return this.exectx;
            }
        }

        #endregion

        #endregion

        #region 目标文件表

        /// <summary>
        /// 不清除目标文件。
        /// </summary>
        public void Clear()
        {
            // This keeps eabimap, dynmap, the machine blocks and the produced machine programs.
            // Only the lookup tables, the ladder maps and the reset/IST routines are reset.
            this.valuemap.Addresses.Clear();
            this.funcmap.Addresses.Clear();
            this.varsmap.Addresses.Clear();
            this.ladmap.Clear();
            this.libladmap.Clear();

            // The memory-protect and interrupt-shell task lists are emptied, so the next build
            // collects them again through MemoryProtect, AttachShell and AttachDisasmShell.
            this.mpsys.Tasks.Clear();
            this.itrshellsys.Tasks.Clear();
            this.itrshellsys.DATasks.Clear();
            // Nulling these stops PrepareMachineBinary from placing a reset or IST routine left
            // over from an earlier build.
            this.cresetprog = null;
            this.ist_clearstate_prog = null;
            this.ist_clearoutput_prog = null;
            this.otherasm_cresetprog = null;
            this.otherasm_ist_clearstate_prog = null;
            this.otherasm_ist_clearoutput_prog = null;
        }

        public void ClearAttachShells()
        {
            // Only the shell tasks are dropped. The disassembly tasks in DATasks remain until
            // Clear.
            this.itrshellsys.Tasks.Clear();
        }

        public void Initialize()
        {
            // The execution context is replaced on every call, even when the method returns early
            // for a missing device or mapper.
            this.exectx = new DALadExeContext();

            // A missing project leaves dev null through the ?. chain, so the dev == null check
            // below also covers that case.
            IProject pro = App.MC.Pro;
            IDevice dev = pro?.Device;
            IGccMapper mapper = App.MC.Cpl.Mapper;
            if (dev == null)
            {
                return;
            }
            if (mapper == null)
            {
                return;
            }

            #region 清空并获取映射表

            //取出变量地址
            this.valuemap.Addresses.Clear();
            this.funcmap.Addresses.Clear();
            this.eabimap.Addresses.Clear();

            string paddr;
            uint addr;
            uint addrex;
            // Each base type gets at most one entry. A base without a physical address, other than
            // TR, is skipped entirely.
            foreach (ValBaseType valbasetype in ValBaseType.ListVar)
            {
                paddr = null;
                addr = 0;
                // TR takes its address from the CPU property FDAddress. If the property is missing
                // the address stays 0 and is still recorded.
                if (valbasetype.E == Enum_IValBaseType.TR)
                {
                    dev.Cpu.Properties.TryGet<uint>("FDAddress", out addr);
                }
                else
                {
                    paddr = valbasetype.GetPhysicalAddress();
                    // A base with no physical address is left out of the value map.
                    if (string.IsNullOrEmpty(paddr))
                    {
                        continue;
                    }
                    // The mapper converts the physical-address text to a number. The same mapper
                    // also supplies the symbol list used below.
                    addr = mapper.GetAddress(paddr);
                }
                DAValueAddress valueaddr = new DAValueAddress(valbasetype);
                if (valbasetype.DefaultDataType.E == Enum_IValDataType.BOOL && dev.CanBitBelt())
                {
                    // On bit-band devices a bit-typed base is addressed through its alias word
                    // rather than its SRAM byte. Each SRAM byte above 0x20000000 expands to 32
                    // alias bytes, one word per bit. For example, 0x20000004 becomes (4 << 5) +
                    // 0x22000000 = 0x22000080. Non-bit types keep their plain address.
                    addr = ((addr - 536870912/*0x20000000*/) << 5) + 570425344/*0x22000000*/;
                }
                valueaddr.Address = addr;
                // Add throws when two bases share a key. The map was cleared above, so only a
                // repeated key within ListVar can trigger that.
                this.valuemap.Addresses.Add(valbasetype.E, valueaddr);
                // CV always gets an extended address, even when HasEx is false.
                if (valbasetype.HasEx || valbasetype.E == Enum_IValBaseType.CV)
                {
                    paddr = valbasetype.GetExtendAddress();
                    // For CV this runs even without HasEx. Whatever address the mapper returns for
                    // the extended name is stored, with the same bit-band conversion as the plain
                    // address.
                    addrex = mapper.GetAddress(paddr);

                    if (valbasetype.DefaultDataType.E == Enum_IValDataType.BOOL && dev.CanBitBelt())
                    {
                        addrex = ((addrex - 536870912/*0x20000000*/) << 5) + 570425344/*0x22000000*/;
                    }
                    valueaddr.AddressEx = addrex;
                }
            }

            //取出函数地址
            foreach (KeyValuePair<string, uint> mapeduint in mapper.Addrs)
            {
                // Create may return null for a symbol it does not accept, and such symbols are
                // skipped.
                DAFuncAddress funcaddr = DAFuncAddress.Create(mapeduint.Key, mapeduint.Value);
                if (funcaddr != null && !this.funcmap.Addresses.ContainsKey(funcaddr.Name))
                {
                    this.funcmap.Addresses.Add(funcaddr.Name, funcaddr);
                    // Runtime helpers (names starting with "__") and the listed math and string
                    // functions also go to eabimap. For a duplicate name, the first mapping read
                    // wins in both maps.
                    if (funcaddr.Name.StartsWith("__") || Mathimatics.Contains(funcaddr.Name))
                    {
                        this.eabimap.Addresses.Add(funcaddr.Name, funcaddr);
                    }
                }
            }
            // This sort must come before the RISC-V register-use tables are loaded, because they
            // are loaded from the sorted list.
            this.funcmap.Sort();
            DARV32Program.JAL_RegisterOccs.LoadFuncSortedAddresses(this.funcmap.SortedList);
            // The register-use mask records are cleared and then reloaded from their file.
            // CreateDisasmAuxFile saves them again at the end of the build.
            DARV32Program.JAL_RegisterOccs.LoadExecutableFile_DownG_Faster();
            DARV32Program.JAL_RegisterOccs.ClearRegUsedMaskRecords();
            DARV32Program.JAL_RegisterOccs.LoadRegUsedMaskRecordsFile();

            //取出变量地址
            this.varsmap.Addresses.Clear();
            // This is a second pass over the same mapper symbols, filtered by DAVarsAddress.Create
            // instead of DAFuncAddress.Create. The first accepted name wins, as in the function
            // pass.
            foreach (KeyValuePair<string, uint> mapeduint in mapper.Addrs)
            {
                DAVarsAddress varsaddr = DAVarsAddress.Create(mapeduint.Key, mapeduint.Value);
                if (varsaddr != null && !this.varsmap.Addresses.ContainsKey(varsaddr.Name))
                {
                    this.varsmap.Addresses.Add(varsaddr.Name, varsaddr);
                }
            }
            this.varsmap.Sort();
            #endregion

            #region 取出sb基地址

            // The ladder global base uses the bit-band alias when available, so all ladder globals
            // are addressed per bit.
            addr = mapper.GetAddress("reserved_for_ladder");
            if (dev.CanBitBelt())
            {
                addr = ((addr - 536870912/*0x20000000*/) << 5) + 570425344/*0x22000000*/;
            }
            // Both fields start at the same base. globaladdress stays fixed, and
            // exectx.GlobalAddress moves up with each DynamicRelink. CreateDisasmAuxFile takes
            // their difference as globalsize. For example, a base of 0x22000000 and programs of 64
            // and 32 bytes leave GlobalAddress at 0x22000060 and globalsize 96.
            this.exectx.GlobalAddress = addr;
            this.globaladdress = addr;

            /// 实际使用的bss结束地址	
            this.bss_end = mapper.GetAddress("__bss_end__ = .");

            this.exectx.StlFlagAddress = mapper.GetAddress("_stl_flag");

            #endregion

            #region 取出_global_pointer

            // The RV32 emulation in PrintDisasmData passes this address to SetGP.
            this.exectx.GP_Address = mapper.GetAddress("__global_pointer$ = (. + 0x800)");

            #endregion

            DALadDisasmUnit.LoadCallnames();

            #region 取出sfrattr

            this.sattrs.Clear();
            foreach (string str_sattr in mapper.SAttrs)
            {
                this.sattrs.Add(str_sattr);
            }
            #endregion

            //是否使用计数器
            this.usedctd = false;
            //是否使用callm
            this.usedcallm = false;
            //扫描
            pro.ForEachLadUnit(unit =>
            {
                // Units without a parent program cannot be checked for IsUsed, so they are
                // skipped.
                if (unit.Parent == null)
                {
                    return;
                }
                // Only units in programs marked as used set the counter and callm flags.
                if (!unit.Parent.IsUsed)
                {
                    return;
                }
                // The second lambda passed to ForEachLadUnit is empty, so only units are
                // inspected, not networks.
                if (unit.Type.E == Enum_ILadUnitType.CTD)
                {
                    this.usedctd = true;
                }
                if (unit.Type.E == Enum_ILadUnitType.CALLM)
                {
                    this.usedcallm = true;
                }
            }, net =>
            {
            });
            // The function-block C file is dropped when no CALLM is used.
            if (!this.usedcallm)
            {
                pro.FbkCFile = null;
            }
            /// 依赖关系清空
            this.mbb_useds.Clear();
            /// 从绑定跳转到指定地址。
            if (!App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("RunLadderAddress", out this.mbb_jumpaddress))
            {
                this.mbb_jumpaddress = 0x08060800;
            }
        }

        public void Remove(ILad lad)
        {
            DALad dalad = null;
            DADynPins daddpins = null;
            // The cast throws for any ILad that is not a Lad. A null lad passes the cast, but
            // Dictionary.TryGetValue then throws ArgumentNullException.
            if (this.ladmap.TryGetValue((Lad)lad, out dalad))
            {
                this.ladmap.Remove((Lad)lad);
            }
            if (this.dynmap.TryGetValue((Lad)lad, out daddpins))
            {
                this.dynmap.Remove((Lad)lad);
            }
            // Objects are disposed only after leaving both maps, so a failing Dispose cannot leave
            // a stale entry.
            dalad?.Dispose();
            daddpins?.Dispose();
        }

        public void ClearLads()
        {
            // Both caches are copied into lists before clearing, so disposal happens after the
            // maps are empty, in the same order as in Remove.
            List<DALad> dalads = this.ladmap.Values.ToList();
            List<DADynPins> dyns = this.dynmap.Values.ToList();
            this.ladmap.Clear();
            this.dynmap.Clear();
            dalads.Dispose();
            dyns.Dispose();
        }

        /// <summary>
        /// A ladder is built once and then cached. Later calls return the same object regardless of
        /// edits to the program, until Remove or ClearLads.
        /// </summary>
        public DALad GetOrCreate(ILad lad)
        {
            DALad dalad = null;
            if (!this.ladmap.TryGetValue((Lad)lad, out dalad))
            {
                dalad = new DALad((Lad)lad);
                // ArgCtx is assigned and built before Build runs. The entry is added only after
                // Build returns, so a Build that throws leaves nothing in the cache.
                dalad.ArgCtx = new DALadArgContext();
                dalad.ArgCtx.Build((Lad)lad);
                dalad.Build();
                this.ladmap.Add((Lad)lad, dalad);
            }
            return dalad;
        }

        public DALibLad GetOrCreate(ILibLad liblad)
        {
            DALibLad dalad = null;
            if (!this.libladmap.TryGetValue((LibLad)liblad, out dalad))
            {
                // Library ladders get only an argument context. Unlike program ladders, no Build
                // step runs here.
                dalad = new DALibLad((LibLad)liblad);
                dalad.ArgCtx = new DALibLadArgContext();
                dalad.ArgCtx.Build((LibLad)liblad);
                this.libladmap.Add((LibLad)liblad, dalad);
            }
            return dalad;
        }

        public IDALadArgContext GetArgContext(ILad lad)
        {
            // A new context is built on every call and never cached, so this does not touch
            // ladmap.
            DALadArgContext argctx = new DALadArgContext();
            argctx.Build(lad);
            return argctx;
        }

        public void ToCFinal(ILad lad, string filename)
        {
            IDevice dev = App.MC.Pro.Device;
            // GetOrCreate builds the program on its first use, so ToCFinal also works for a
            // program nothing has built yet.
            DALad dalad = this.GetOrCreate(lad);
            DADynPins daddynpins = null;

            // Each program gets its own copy of the shared context, so building one program does
            // not change the shared context.
            dalad.ExeCtx = this.exectx.Clone();
            dalad.ToCFinal(filename);
            /// 动态引脚
            if (!this.dynmap.TryGetValue((Lad)lad, out daddynpins))
            {
                // The new pins start at the current shared global address and the program's PlsId.
                // DynamicRelink later moves them to the address current at relink time.
                daddynpins = new DADynPins(this.exectx.GlobalAddress, lad.PlsId);
                this.dynmap.Add((Lad)lad, daddynpins);
                /// 全局引脚。
                foreach (int gpin_index in dalad.ExeCtx.IniGPinIndics)
                {
                    // Pins listed in IniGPinIndics are recorded with true and those in GPinIndics
                    // with false, both from the clone that ToCFinal just filled.
                    daddynpins.GPinPvs.Add(new DAGlobalPinPreview(gpin_index, true));
                }
                foreach (int gpin_index in dalad.ExeCtx.GPinIndics)
                {
                    daddynpins.GPinPvs.Add(new DAGlobalPinPreview(gpin_index, false));
                }
                /// 脉冲引脚。
                foreach (int ppin_index in dalad.ExeCtx.PPinIndics)
                {
                    daddynpins.PPinPvs.Add(new DAPulseIndexPinPreview(ppin_index, false));
                }
                /// 字区索引。
                foreach (int word_index in dalad.WordZoneIndics)
                {
                    daddynpins.WZIndics.Add(word_index);
                }
            }
            // Set runs for both a new and an existing entry, with the address and PlsId current
            // now.
            daddynpins.Set(this.exectx.GlobalAddress, lad.PlsId);
        }

        public void DynamicPinned(ILad lad, string filename)
        {
            DADynPins daddpins = null;
            // Without an earlier ToCFinal there is no entry for this program, and the call does
            // nothing.
            if (!this.dynmap.TryGetValue((Lad)lad, out daddpins))
            {
                return;
            }
            daddpins.Load(lad, filename);
        }

        public bool DynamicRelink(ILad lad, string filename)
        {
            DALad dalad = null;
            DADynPins daddpins = null;
            // Both a cached DALad and its DADynPins must exist, so ToCFinal has to run first.
            // Otherwise the call returns false without moving the global address.
            if (!this.ladmap.TryGetValue((Lad)lad, out dalad))
            {
                return false;
            }
            if (!this.dynmap.TryGetValue((Lad)lad, out daddpins))
            {
                return false;
            }
            // The pins are moved to the current global address before relinking. The address then
            // advances by this program's global size, so the call order decides the memory layout.
            // A failed relink leaves the address unchanged.
            daddpins.Move(this.exectx.GlobalAddress, lad.PlsId);
            if (!daddpins.Relink(lad, filename))
            {
                return false;
            }
            this.exectx.GlobalAddress += dalad.GlobalSize;
            return true;
        }

        public bool EabiRelink(string filename)
        {
            // Output goes to a sibling file with "~.temp" appended. It is copied back over the
            // source only after the whole file has been processed.
            string filename_relink = filename + "~.temp";

            StreamReader sr = null;
            StreamWriter sw = null;
            try
            {
                // Failures are collected per call, so RelinkFaileds only reflects the last file
                // processed.
                this.relinkfaileds.Clear();

                sr = new StreamReader(filename);
                sw = new StreamWriter(filename_relink, false);
                while (!sr.EndOfStream)
                {
                    string srcline = sr.ReadLine();
                    // Trimming drops each line's indentation, so every rewritten line starts at
                    // column 0.
                    srcline = srcline.Trim();
                    // Directive and IT-block lines are copied unchanged. No operand in them is
                    // resolved.
                    if (srcline.StartsWith(".global"))
                    {
                        sw.WriteLine(srcline);
                        continue;
                    }
                    else if (srcline.StartsWith("ite"))
                    {
                        sw.WriteLine(srcline);
                        continue;
                    }
                    else if (srcline.StartsWith("it"))
                    {
                        sw.WriteLine(srcline);
                        continue;
                    }

                    // Split with no arguments splits on whitespace. Empty tokens produced by runs
                    // of spaces are skipped and write nothing.
                    string[] srclineparts = srcline.Split();
                    // Splitting an empty string gives one empty element, so Length is at least 1.
                    // A blank line therefore comes out as a single space followed by a newline.
                    if (srclineparts.Length > 0)
                    {
                        // The mnemonic is always kept as written, and only the operand tokens are
                        // looked up.
                        sw.Write(srclineparts[0]);
                        sw.Write(" ");
                    }

                    /// 将处理后的输出给文件。将数据解析成地址。
                    for (int i = 1; i < srclineparts.Length; i++)
                    {
                        /// 当前字符串
                        string cur_str = srclineparts[i];
                        DAFuncAddress funcaddr = null;

                        // Empty tokens from repeated spaces write nothing, so runs of spaces
                        // collapse to the single separator written after each token.
                        if (!string.IsNullOrEmpty(cur_str))
                        {
                            if (!this.TryRelinkEabi(cur_str, out funcaddr))
                            {
                                // A system function that cannot be resolved is reported once per
                                // name. No report is made when the device uses the extra library.
                                // The token is still written unchanged.
                                if (DASystem.SysFuncs.Contains(cur_str) && !this.relinkfaileds.ContainsKey(cur_str) && !App.MC.Pro.Device.IsUseExtraLibrary)
                                {
                                    this.relinkfaileds.Add(cur_str, new SysFuncRelinkFailed(cur_str));
                                }
                                sw.Write(cur_str);
                                sw.Write(" ");
                                /// 找不到符号。
                                continue;
                            }
                            else
                            {
                                /// .word数据直接输出地址，其他指令需要输出#符号。
                                if (srclineparts[0].Equals(".word"))
                                {
                                    // StreamWriter writes a uint in decimal. For example,
                                    // 0x08001235 becomes 134222389 after .word, and #134222389 in
                                    // other instructions.
                                    sw.Write(funcaddr.Address);
                                    sw.Write(" ");
                                }
                                else
                                {
                                    sw.Write("#");
                                    sw.Write(funcaddr.Address);
                                    sw.Write(" ");
                                }

                                continue;
                            }
                        }
                    }

                    sw.WriteLine();
                }
                // Both streams are closed before the copy so the temp file is complete and the
                // source can be overwritten. Setting them to null stops a second Close in finally.
                sw.Close();
                sw = null;
                sr.Close();
                sr = null;

                /// 将符号链接后的数据再重新覆盖回给旧版本文件。
                FileExtension.CopyAndLog(filename_relink, filename);

                /// 删除临时文件，已经得到最终文件。
                File.Delete(filename_relink);
            }
            catch (Exception exce)
            {
                // The error is shown through the main window's dispatcher, and the method returns
                // false. The source file is replaced only when processing reached the copy step.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowError(exce.Message);
                });
                return false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return true;
        }

        public bool TryRelinkEabi(string funcname, out DAFuncAddress funcaddr)
        {
            DAMachineBinaryBlock mbb = null;
            // eabimap is searched first, so a name found in both maps resolves to its eabimap
            // entry, which may be a block stub rather than a mapper address.
            if (this.EabiMap.Addresses.TryGetValue(funcname, out funcaddr))
            {
                return true;
            }
            if (this.FuncMap.Addresses.TryGetValue(funcname, out funcaddr))
            {
                return true;
            }
            // This is reached only when the name is in neither EabiMap nor FuncMap. A name that
            // belongs to a machine binary block pulls in the whole block, and every entry of that
            // block gets registered.
            if (this.mbb_relies.TryGetValue(funcname, out mbb))
            {
                /// 如果已经有了依赖了，就不重叠。
                if (this.mbb_useds.ContainsKey(mbb.Name))
                {
                    return false;
                }

                this.mbb_useds.Add(mbb.Name, mbb);

                foreach (DAMachineBinaryBlockEntry entry in mbb.Entries)
                {
                    // Each linked block entry takes a 4-byte stub slot, handed out downward from
                    // the jump address. Starting from 0x08060800, two entries get 0x080607FC and
                    // 0x080607F8. Initialize resets the start, so slots are only unique within one
                    // build.
                    this.mbb_jumpaddress -= 4;
                    /// 入口地址应该是一个相同的地址。
                    entry.JumpFromAddress = this.mbb_jumpaddress;
                    DAFuncAddress daaddr = DAFuncAddress.Create(entry.Name, this.mbb_jumpaddress);
                    // A stub address is registered only when no existing symbol of that name is
                    // present. An earlier EabiMap symbol keeps its address even though a stub slot
                    // was still used up.
                    if (!this.EabiMap.Addresses.ContainsKey(entry.Name))
                    {
                        this.EabiMap.Addresses.Add(entry.Name, daaddr);
                    }
                }

                // The name resolves either to its new stub or to an EabiMap address that was
                // already present.
                if (this.EabiMap.Addresses.TryGetValue(funcname, out funcaddr))
                {
                    return true;
                }
            }
            return false;
        }

        public void ToCCounterReset(string filename)
        {
            IProject pro = App.MC.Pro;
            Dictionary<int, ILadUnit> ctds = new Dictionary<int, ILadUnit>();
            // Unlike the scan in Initialize, units here are not filtered by their program's IsUsed
            // flag, so a CTD in any program counts.
            pro.ForEachLadUnit(unit =>
             {
                 if (unit.Type.E != Enum_ILadUnitType.CTD)
                 {
                     return;
                 }
                 if (unit[0].Store == null)
                 {
                     return;
                 }
                 // The first CTD found for a given store index wins, so later CTDs sharing that
                 // index add no reset code.
                 if (ctds.ContainsKey(unit[0].Store.Idx))
                 {
                     return;
                 }
                 ctds.Add(unit[0].Store.Idx, unit);
             }, net =>
             {
             });

            string dirname = Path.GetDirectoryName(filename);
            // The directory is created in every branch, although only the C branch writes to
            // filename directly.
            if (!Directory.Exists(dirname))
            {
                Directory.CreateDirectory(dirname);
            }

            // Only one form of the reset routine is kept. Clearing the other field stops
            // PrepareMachineBinary from placing both.
            if (this.exectx.OtherASM != null)
            {
                this.otherasm_cresetprog = this.exectx.OtherASM.ToCCounterReset(filename, this.exectx, ctds);
                this.cresetprog = null;
            }
            else if (DASystem.DirectlyCreateMachineBinary)
            {
                DAMachineCoder mcer = new DAMachineCoder();
                // A program with no ladder serves only as a holder for a cloned context. That
                // clone tracks register use and label numbers while the routine is generated.
                DALad dalad = new DALad(null);
                dalad.ExeCtx = this.exectx.Clone();
                List<DAThumb> ts = new List<DAThumb>();
                // Stores in the loop below are rebased against this entry's Address or AddressEx.
                // If the value map has no CV entry, this is null.
                DAValueAddress tr_addr = App.DAS.ValueMap.GetAddress(Enum_IValBaseType.CV) as DAValueAddress;

                DAThumb thumb;
                // lr is pushed first so the final POP {pc} returns to the caller. Under the
                // standard ARM calling convention r0 to r3 are not preserved across _crst, so
                // start and count in r0 and r1 are saved around the BL.
                thumb = new DAThumb(Enum_DAThumb.PUSH);
                thumb.Operands.Add("{lr}");
                ts.Add(thumb);

                thumb = new DAThumb(Enum_DAThumb.PUSH);
                thumb.Operands.Add("{r0, r1}");
                ts.Add(thumb);

                thumb = new DAThumb(Enum_DAThumb.BL);
                thumb.Operands.Add("_crst");
                ts.Add(thumb);

                thumb = new DAThumb(Enum_DAThumb.POP);
                thumb.Operands.Add("{r0, r1}");
                ts.Add(thumb);

                // r1 to r3 are pushed after the call to _crst, because that call is made with the
                // caller's start and count still in r0 and r1.
                thumb = new DAThumb(Enum_DAThumb.PUSH);
                thumb.Operands.Add("{r1, r2, r3}");
                ts.Add(thumb);

                // The loop's loads and stores are generated between these Begin calls and the End
                // calls after the loop.
                dalad.ExeCtx.UsingRegisterBegin(ts, "r0");
                dalad.ExeCtx.UsingRegisterBegin(ts, "r1");
                dalad.ExeCtx.UsingRegisterBegin(ts, "r2");

                // r1 becomes start + count, so each counter is tested against the half-open range
                // [start, start + count).
                thumb = new DAThumb(Enum_DAThumb.ADD);
                // For example, with start 10 and count 5 in r0 and r1, r1 becomes 15, and counters
                // 10 to 14 are reset.
                thumb.Operands.Add("r1");
                thumb.Operands.Add("r0");
                ts.Add(thumb);

                // Each counter index is checked against the range. Indices outside it jump over
                // the load and store, so only counters inside the range get their preset copied.
                foreach (KeyValuePair<int, ILadUnit> kvp in ctds)
                {
                    // The label counter belongs to the cloned context, so each CTD gets its own
                    // skip label within this routine.
                    string cmphastr = string.Format(".L{0}", dalad.ExeCtx.UsedLabels++);

                    thumb = new DAThumb(Enum_DAThumb.MOV);
                    thumb.Operands.Add("r2");
                    thumb.Operands.Add("#" + kvp.Key.ToString());
                    ts.Add(thumb);

                    thumb = new DAThumb(Enum_DAThumb.CMP);
                    thumb.Operands.Add("r2");
                    thumb.Operands.Add("r0");
                    ts.Add(thumb);

                    // LT and GE are signed conditions. An index below start, or at or above start
                    // + count, branches to the label and skips the copy.
                    thumb = new DAThumb(Enum_DAThumb.B, _enumcond: Enum_DAThumb_Condition.LT);
                    thumb.Operands.Add(cmphastr);
                    ts.Add(thumb);

                    thumb = new DAThumb(Enum_DAThumb.CMP);
                    thumb.Operands.Add("r2");
                    thumb.Operands.Add("r1");
                    ts.Add(thumb);

                    thumb = new DAThumb(Enum_DAThumb.B, _enumcond: Enum_DAThumb_Condition.GE);
                    thumb.Operands.Add(cmphastr);
                    ts.Add(thumb);

                    // The CTD's second operand is loaded into r2 and saved into its first operand.
                    // The C fallback reads and writes the same pair of operands.
                    DALadBlock.BuildThumbLoad(ts, dalad.ExeCtx, kvp.Value[1], 2);
                    DALadBlock.BuildThumbSave(ts, dalad.ExeCtx, kvp.Value[0], 3, 2);

                    thumb = new DAThumb(Enum_DAThumb.LABEL);
                    thumb.Operands.Add(cmphastr);
                    ts.Add(thumb);
                }

                dalad.ExeCtx.UsingRegisterEnd(ts, "r0");
                dalad.ExeCtx.UsingRegisterEnd(ts, "r1");

                // This pops exactly the registers pushed after the _crst call, so the stack is
                // back to holding lr, which POP {pc} then consumes.
                thumb = new DAThumb(Enum_DAThumb.POP);
                thumb.Operands.Add("{r1, r2, r3}");
                ts.Add(thumb);

                thumb = new DAThumb(Enum_DAThumb.POP);
                thumb.Operands.Add("{pc}");
                ts.Add(thumb);

                List<DAThumb> lsts = new List<DAThumb>();

                // Memory pseudo-ops are expanded into a MOV of the base address followed by a
                // plain LDR or STR. Every other instruction passes through unchanged and in order.
                for (int i = 0; i < ts.Count; i++)
                {
                    DAThumb t = ts[i];
                    if (t is DALoadMemory)
                    {
                        DALoadMemory dalm = (DALoadMemory)t;
                        DAThumb mov = new DAThumb(Enum_DAThumb.MOV);
                        // The LDR keeps the pseudo-op's size and condition, and the MOV in front
                        // of it has no condition.
                        DAThumb dlr = new DAThumb(Enum_DAThumb.LDR, dalm.EnumSize, dalm.EnumCond);

                        // A load uses its own full address as the base, so the MOV carries the
                        // whole address.
                        dalm.AddressBase = dalm.Address;

                        mov.Operands.Add(dalm.Register);
                        mov.Operands.Add("#" + dalm.AddressBase.ToString());

                        dlr.Operands.Add(dalm.Register);
                        dlr.Operands.Add(dalm.GetAddressOperand());
                        dlr.Comment = dalm.Comment;

                        lsts.Add(mov);
                        lsts.Add(dlr);
                    }
                    else if (t is DASaveMemory)
                    {
                        DASaveMemory dasm = (DASaveMemory)t;
                        DAThumb mov = new DAThumb(Enum_DAThumb.MOV);
                        DAThumb dsr = new DAThumb(Enum_DAThumb.STR, dasm.EnumSize, dasm.EnumCond);

                        // The subtraction is unsigned. An address below the base wraps to a huge
                        // value and fails the test, so only stores within 1024 bytes above the CV
                        // base (or its extended base) are rebased. Otherwise AddressBase is left
                        // as it was.
                        if (dasm.Address - tr_addr.Address < 1024)
                        {
                            // For example, with the CV base at 0x20001000, a store to 0x20001010
                            // differs by 16, which is under 1024, so its base becomes 0x20001000.
                            dasm.AddressBase = tr_addr.Address;
                        }
                        else if (dasm.Address - tr_addr.AddressEx < 1024)
                        {
                            dasm.AddressBase = tr_addr.AddressEx;
                        }

                        mov.Operands.Add(dasm.Register);
                        mov.Operands.Add("#" + dasm.AddressBase.ToString());

                        dsr.Operands.Add(dasm.ValueRegistor);
                        dsr.Operands.Add(dasm.GetAddressOperand());
                        dsr.Comment = dasm.Comment;

                        lsts.Add(mov);
                        lsts.Add(dsr);

                    }
                    else
                    {
                        lsts.Add(t);
                    }
                }

                // The expanded list replaces the original contents in place, so the coder receives
                // only real instructions.
                ts.Clear();
                ts.AddRange(lsts);

                // The entry name "CRST" is the name DebugDisasmExecuteBinary looks for when it
                // prints the counter-reset routine.
                this.cresetprog = mcer.Create(dalad, "CRST", ts, false);
                this.otherasm_cresetprog = null;
            }
            else
            {
                // This is the C fallback, used when neither other assembly nor direct machine code
                // is active. The file is overwritten.
                StreamWriter sw = new StreamWriter(filename, false);
                sw.WriteLine("#include <stdint.h>");
                sw.WriteLine("#include \"downlib.h\"");
                // The C version also calls _crst first with the same arguments, so both forms do
                // the base reset before copying presets.
                sw.WriteLine("extern void _crst(int16_t start, int16_t count);");
                sw.WriteLine("void CRST(int16_t start, int16_t count) {");
                sw.WriteLine("_crst(start, count);");
                foreach (KeyValuePair<int, ILadUnit> kvp in ctds)
                {
                    string dest;
                    string src = kvp.Value[1].ToCFinalRead();
                    // Indices from 200 upward live in the double-word table, offset by 200. For
                    // example, counter 205 becomes CVDoubleWord[205-200], which is element 5.
                    if (kvp.Key >= 200)
                    {
                        // Indices below 200 index CVWord directly. For example, counter 12 becomes
                        // CVWord[12].
                        dest = string.Format("CVDoubleWord[{0}-200]", kvp.Key);
                    }
                    else
                    {
                        dest = string.Format("CVWord[{0}]", kvp.Key);
                    }
                    // The generated condition matches the machine-code path: start <= index <
                    // start + count.
                    sw.WriteLine("if ({0}>={1} && {0}<{1}+{2}) {3}={4};", kvp.Key, "start", "count", dest, src);
                }
                sw.WriteLine("}");
                sw.Close();
            }
        }

        public void ToCFakeSbrk(string filename)
        {
            IProject pro = App.MC.Pro;
            // The file is created or overwritten. When direct mode is on but callm is unused or a
            // library is being built, only the hash variable and an _sbrk body that zeroes it are
            // written.
            StreamWriter sw = new StreamWriter(filename, false);
            if (!DASystem.DirectlyCreateMachineBinary)
            {
                // In source mode every program's init and call functions are declared extern and
                // then XORed into the hash below.
                foreach (ILad lad in pro.Lads)
                {
                    sw.WriteLine("extern void {0}();", lad.CInit);
                    sw.WriteLine("extern void {0}();", lad.CName);
                }
            }
            else if (this.usedcallm && pro.CreatingLibrary == null)
            {
                // The parameter lists declare _callm with five ints and _callm8 with nine, and
                // each library's two entry names are declared with the same lists.
                sw.WriteLine("extern void _callm(int, int, int, int, int);");
                sw.WriteLine("extern void _callm8(int, int, int, int, int, int, int, int, int);");
                foreach (ILibrary lib in pro.Libs)
                {
                    sw.WriteLine("extern void {0}(int, int, int, int, int);", lib.CallmEntryName);
                    sw.WriteLine("extern void {0}(int, int, int, int, int, int, int, int, int);", lib.Callm8EntryName);
                }
            }
            // Each generated symbol's address is XORed in so that the C file references every one
            // of them.
            sw.WriteLine("unsigned int _fake_ptr_hash;");
            sw.WriteLine("void _sbrk() {");
            sw.WriteLine("_fake_ptr_hash = 0;");
            if (!DASystem.DirectlyCreateMachineBinary)
            {
                foreach (ILad lad in pro.Lads)
                {
                    sw.WriteLine("_fake_ptr_hash ^= (unsigned int)({0});", lad.CInit);
                    sw.WriteLine("_fake_ptr_hash ^= (unsigned int)({0});", lad.CName);
                }
            }
            else if (this.usedcallm && pro.CreatingLibrary == null)
            {
                sw.WriteLine("_fake_ptr_hash ^=  (unsigned int)(_callm);");
                sw.WriteLine("_fake_ptr_hash ^=  (unsigned int)(_callm8);");
                foreach (ILibrary lib in pro.Libs)
                {
                    sw.WriteLine("_fake_ptr_hash ^=  (unsigned int)({0});", lib.CallmEntryName);
                    sw.WriteLine("_fake_ptr_hash ^=  (unsigned int)({0});", lib.Callm8EntryName);
                }
            }
            sw.WriteLine("}");
            sw.Close();
        }

        public void ToSMemoryProtect(string filename)
        {
            // In direct machine-code mode no file is written. The programs are kept for
            // PrepareMachineBinary.
            if (DASystem.DirectlyCreateMachineBinary)
            {
                // These lists replace the previous ones, and PrepareMachineBinary adds them to the
                // mapper.
                this.mpprogs = this.mpsys.GetMachinePrograms();
                this.otherasm_mpprogs = this.mpsys.GetMachinePrograms_OtherASM();
                return;
            }
            // In source mode the program lists are left as they were, and only the file is
            // written.
            this.mpsys.WriteFile(filename);
        }

        public void ToSItrProgramShell(string filename)
        {
            if (DASystem.DirectlyCreateMachineBinary)
            {
                // The filename is passed on even in direct mode, together with the shared context.
                this.itrshellprogs = this.itrshellsys.GetMachinePrograms(filename, this.exectx);
                this.otherasm_itrshellprogs = this.itrshellsys.GetMachinePrograms_OtherASM(filename, this.exectx);
                return;
            }
            this.itrshellsys.WriteFile(filename, this.exectx);
        }

        public void ToISTAuxFunctions(string filename)
        {
            IProject pro = App.MC.Pro;
            if (pro == null)
            {
                return;
            }
            // Without IST, or outside direct mode, the four IST fields keep their values. Clear is
            // what nulls them between builds.
            if (pro.HasIST)
            {
                if (DASystem.DirectlyCreateMachineBinary)
                {
                    this.ist_clearstate_prog = this.ist_builder.BuildClearState();
                    this.ist_clearoutput_prog = this.ist_builder.BuildClearOutput();
                    this.otherasm_ist_clearstate_prog = this.ist_builder.BuildClearState_OtherASM();
                    this.otherasm_ist_clearoutput_prog = this.ist_builder.BuildClearOutput_OtherASM();

                    // When the other-assembly variant exists, the native program is dropped, so
                    // only one of the pair reaches the mapper.
                    if (this.otherasm_ist_clearstate_prog != null)
                    {
                        this.ist_clearstate_prog = null;
                    }
                    if (this.otherasm_ist_clearoutput_prog != null)
                    {
                        this.ist_clearoutput_prog = null;
                    }
                }
            }
        }

        public void FromItrProgramShell(Stream s)
        {
            // The shell system reads its disassembly data straight from the stream given by the
            // caller.
            this.itrshellsys.DisasmFromBinary(s);
        }

        /// <summary>
        /// 将反汇编辅助数据输出到文件中。
        /// </summary>
        /// <param name="filename"></param>
        public void CreateDisasmAuxFile(string filename)
        {
            DADSystem dads = (DADSystem)App.DADS;
            // File.Create truncates any existing file. The writer is closed after the last
            // section.
            BinaryWriter bw = new BinaryWriter(File.Create(filename));

            HashSet<DADEntry> executed = new HashSet<DADEntry>();
            HashSet<IDADEntry_OtherASM> executed_otherasm = new HashSet<IDADEntry_OtherASM>();
            List<DADEntry> notexecuted = new List<DADEntry>();
            List<IDADEntry_OtherASM> notexecuted_otherasm = new List<IDADEntry_OtherASM>();

            /// 全局数据大小。
            this.globalsize = this.exectx.GlobalAddress - this.globaladdress;

            // These are the default addresses used when the CPU does not supply them. For
            // other-assembly entries, an address is moved from the run region into flash as
            // address - start + fstart. With the defaults, 0x117C100 becomes 0x80100100.
            uint fstart_address = 0x80100008;
            uint start_address = 0x117C008;
            if (App.MC.Pro?.Device?.Cpu?.Properties != null)
            {
                // When the chain is null the result is null, which is not true, so the default is
                // restored. The same happens when TryGet reports that the property is missing.
                if (App.MC.Pro?.Device?.Cpu?.Properties.TryGet<uint>("FLASH_StartAddress", out fstart_address) != true)
                {
                    fstart_address = 0x80100008;
                }
                if (App.MC.Pro?.Device?.Cpu?.Properties.TryGet<uint>("StartAddress", out start_address) != true)
                {
                    start_address = 0x117C008;
                }
            }

            // File layout: global base and size, then the function addresses, then the program
            // records, then the leftover entries. LoadDisasmAuxFile reads the same fields in the
            // same order.
            bw.Write(this.globaladdress);
            bw.Write(this.globalsize);

            List<DAFuncAddress> funcaddrs = new List<DAFuncAddress>();
            // The order is _callm, then _callm8, then each used block's entries. The loader keys
            // these by name, so the order does not change the result.
            if (this.funcmap.Addresses.ContainsKey("_callm"))
            {
                funcaddrs.Add(this.funcmap.Addresses["_callm"]);
            }
            if (this.funcmap.Addresses.ContainsKey("_callm8"))
            {
                funcaddrs.Add(this.funcmap.Addresses["_callm8"]);
            }
            foreach (DAMachineBinaryBlock mbb in this.mbb_useds.Values)
            {
                foreach (DAMachineBinaryBlockEntry entry in mbb.Entries)
                {
                    // Every entry of a used block is expected in eabimap. TryRelinkEabi registers
                    // them when a block is first used.
                    funcaddrs.Add(this.eabimap.Addresses[entry.Name]);
                }
            }
            /// 函数地址。
            bw.Write(funcaddrs.Count());
            foreach (DAFuncAddress funcaddr in funcaddrs)
            {
                // The name is written with WriteSizedString, which LoadDisasmAuxFile reads back
                // with ReadSizedString.
                bw.WriteSizedString(funcaddr.Name);
                uint new_address = funcaddr.Address;
                // Only in other-assembly mode is a function address moved from the run region into
                // flash.
                if (exectx.OtherASM != null)
                {
                    new_address -= start_address;
                    new_address += fstart_address;
                }
                bw.Write(new_address);
            }

            List<DALad> lads = new List<DALad>();
            // Programs without a ladder or without disassembly data are left out, so the record
            // count counts only programs that have data.
            foreach (DALad dalad in this.ladmap.Values)
            {
                if (dalad.Lad == null)
                {
                    continue;
                }
                if (dalad.DisasmData == null)
                {
                    continue;
                }
                lads.Add(dalad);
            }
            /// 程序条目。
            bw.Write(lads.Count());
            foreach (DALad dalad in lads)
            {
                string name = dalad.Lad.Name;
                string initname = dalad.Lad.CInit;
                string callname = dalad.Lad.CName;
                /// 二进制数据。
                byte[] disasmdata = dalad.DisasmData.ReadToEnd();

                /// 寻找是否有对应的初始化程序和执行程序。
                DADEntry initentry = dads.Entries.FirstOrDefault(entry => entry.Name.Equals(initname));
                DADEntry callentry = dads.Entries.FirstOrDefault(entry => entry.Name.Equals(callname));
                IDADEntry_OtherASM initentry_otherasm = dads.Entries_OtherASM.FirstOrDefault(entry => entry.Name.Equals(initname));
                IDADEntry_OtherASM callentry_otherasm = dads.Entries_OtherASM.FirstOrDefault(entry => entry.Name.Equals(callname));

                bw.WriteSizedString(name);
                if (initentry != null)
                {
                    // Entries linked to a program are remembered, so the leftover section written
                    // at the end skips them.
                    if (!executed.Contains(initentry))
                    {
                        executed.Add(initentry);
                    }
                    // Native entries take priority over other-assembly ones for the same name. A
                    // missing init or call routine is written as address 0 and size 0, so each
                    // record keeps a fixed shape.
                    bw.Write(initentry.Address);
                    bw.Write(initentry.Size);
                }
                else if (initentry_otherasm != null)
                {
                    if (!executed_otherasm.Contains(initentry_otherasm))
                    {
                        executed_otherasm.Add(initentry_otherasm);
                    }
                    bw.Write(initentry_otherasm.Address - start_address + fstart_address);
                    bw.Write(initentry_otherasm.Size);
                }
                else
                {
                    /// 不存在初始化程序。
                    bw.Write((uint)0);
                    bw.Write((uint)0);
                }
                if (callentry != null)
                {
                    if (!executed.Contains(callentry))
                    {
                        executed.Add(callentry);
                    }
                    bw.Write(callentry.Address);
                    bw.Write(callentry.Size);
                }
                else if (callentry_otherasm != null)
                {
                    if (!executed_otherasm.Contains(callentry_otherasm))
                    {
                        executed_otherasm.Add(callentry_otherasm);
                    }
                    bw.Write(callentry_otherasm.Address - start_address + fstart_address);
                    bw.Write(callentry_otherasm.Size);
                }
                else
                {
                    /// 不存在调用程序。
                    bw.Write((uint)0);
                    bw.Write((uint)0);
                }
                // The disassembly payload is written as an Int32 length followed by its bytes. The
                // loader reads exactly that many bytes.
                bw.Write(disasmdata.Length);
                bw.Write(disasmdata);
            }

            /// 获取指定的未加载数据。
            foreach (DADEntry entry in dads.Entries)
            {
                if (!executed.Contains(entry))
                {
                    notexecuted.Add(entry);
                }
            }
            foreach (IDADEntry_OtherASM entry in dads.Entries_OtherASM)
            {
                if (!executed_otherasm.Contains(entry))
                {
                    notexecuted_otherasm.Add(entry);
                }
            }
            // Entries not used by any program record are written afterwards, so the loader can
            // still place their symbols.
            bw.Write(notexecuted.Count() + notexecuted_otherasm.Count());
            foreach (DADEntry entry in notexecuted)
            {
                // These names are written as an Int32 byte count followed by UTF-8 bytes, not with
                // WriteSizedString. The loader reads them the same way.
                byte[] name = Encoding.UTF8.GetBytes(entry.Name);
                bw.Write(name.Length);
                bw.Write(name);
                // Native leftover addresses are written unchanged. Other-assembly leftovers below
                // get the flash translation.
                bw.Write(entry.Address);
                bw.Write(entry.Size);
            }
            foreach (IDADEntry_OtherASM entry in notexecuted_otherasm)
            {
                byte[] name = Encoding.UTF8.GetBytes(entry.Name);
                bw.Write(name.Length);
                bw.Write(name);
                bw.Write(entry.Address - start_address + fstart_address);
                bw.Write(entry.Size);
            }

            bw.Close();

            // This is also the point where the register-use records collected during the build are
            // saved.
            DARV32Program.JAL_RegisterOccs.SaveRegUsedMaskRecordsFile();
        }

        public void CreateMapAuxFile(string filename)
        {
            BinaryWriter bw = null;
            try
            {
                // File.Create truncates any existing file. The outer catch swallows every failure,
                // so a failed write leaves a partial file and no message.
                bw = new BinaryWriter(File.Create(filename));
                IProject pro = App.MC.Pro;
                if (pro == null)
                {
                    // When no project is open, the helper project supplies the unit types.
                    pro = App.MC.HelpPro;
                }
                if (pro != null)
                {
                    IList<ILadUnitType> uts = pro.GetFullUnitTypes();
                    // This writes a count followed by one address per unit type, in
                    // GetFullUnitTypes order. When neither project exists, this section is left
                    // out.
                    bw.Write(uts.Count());

                    foreach (ILadUnitType ut in uts)
                    {
                        uint addr = 0;
                        try
                        {
                            ILadUnitCType cfinal = ut.CTypeFinal;
                            this.funcmap.TryGetAddress(cfinal.CallName, out addr);
                        }
                        catch (Exception)
                        {

                        }
                        finally
                        {
                            // One value is always written per unit type, 0 when the lookup fails.
                            // This keeps the list aligned by position with GetFullUnitTypes when
                            // the file is loaded.
                            bw.Write(addr);
                        }
                    }
                }

                // LoadMapAuxFile matches these addresses by position against its own name list.
                // Both lists must keep the same names in the same order, repeats included.
                List<uint> m_chk_addresses = new List<uint>();
                try
                {
                    uint addr = 0;
                    /// 检测
                    {
                        // Each lookup's result is added even when the name is missing. The exact
                        // value added then depends on what TryGetAddress leaves in addr.
                        this.funcmap.TryGetAddress("__aeabi_fcmpeq", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("__aeabi_fcmpge", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("__aeabi_fcmple", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("__aeabi_fcmple", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("__aeabi_fcmpgt", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("__aeabi_fcmplt", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("__aeabi_f2iz", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("__aeabi_i2f", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_get_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_set_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_cmpw_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_cmpd_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_cmpf_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_zcpw_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_zcpd_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_zcpf_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_get_bword", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_get_bdword", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_set_bword", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_set_bdword", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_xch_bword_to_bword", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_xchd_bdword_to_bdword", out addr);
                        m_chk_addresses.Add(addr);

                        this.funcmap.TryGetAddress("_shl_wbit_to_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_shr_wbit_to_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_shl_wbit_to_bit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_shr_wbit_to_bit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_shl_bit_to_wbit", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_shr_bit_to_wbit", out addr);
                        m_chk_addresses.Add(addr);

                        this.funcmap.TryGetAddress("ScanIm_X", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("OutputIm_Y", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_outy", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_bitset", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_imyset", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_bitrst", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_imyrst", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_srst", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_trst", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_enco_w", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_enco_b", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_deco_w", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_deco_b", out addr);
                        m_chk_addresses.Add(addr);

                        this.funcmap.TryGetAddress("UpdatePulseCount", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("WritePulseCount", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("WriteHcntCount", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("UpdateUartIsRevingFlag", out addr);
                        m_chk_addresses.Add(addr);

                        this.funcmap.TryGetAddress("_ldfeq", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_ldfne", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_ldfge", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_ldfle", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_ldfg", out addr);
                        m_chk_addresses.Add(addr);
                        this.funcmap.TryGetAddress("_ldfl", out addr);
                        m_chk_addresses.Add(addr);
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    // The count and the addresses are written even after a partial failure, so the
                    // sections that follow stay readable.
                    bw.Write(m_chk_addresses.Count());
                    foreach (uint chk_addr in m_chk_addresses)
                    {
                        bw.Write(chk_addr);
                    }
                }

                // Each base adds two values, so ten bases give a count of 20. LoadMapAuxFile reads
                // them back in ValBaseType.ListVar order.
                List<uint> values_addresses = new List<uint>();
                try
                {
                    // Each base type contributes exactly two values, Address then AddressEx, with
                    // zeros when there is no mapping.
                    foreach (ValBaseType valbase in ValBaseType.ListVar)
                    {
                        IDAValueAddress addr = this.valuemap.GetAddress(valbase.E);

                        if (addr != null)
                        {
                            values_addresses.Add(addr.Address);
                            values_addresses.Add(addr.AddressEx);
                        }
                        else
                        {
                            values_addresses.Add(0);
                            values_addresses.Add(0);
                        }
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    bw.Write(values_addresses.Count());
                    foreach (uint vaddr1 in values_addresses)
                    {
                        bw.Write(vaddr1);
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                }
            }
        }

        public void LoadDisasmAuxFile(string filename)
        {
            IProject pro = App.MC.Pro;
            DADSystem dads = (DADSystem)App.DADS;
            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                // The fields are read in the order CreateDisasmAuxFile wrote them. Any change to
                // the field order in one method must be made in the other.
                fs = File.OpenRead(filename);
                br = new BinaryReader(fs);
                /// 设置全局起始地址。
                {
                    // These restore the ladder global base and size, which GetAddressSymbol and
                    // GetReservedForLadderStart read.
                    globaladdress = br.ReadUInt32();
                    globalsize = br.ReadUInt32();
                }
                /// 读取函数地址。
                {
                    int addr_count = br.ReadInt32();
                    while (addr_count-- > 0)
                    {
                        string name = br.ReadSizedString();
                        uint address = br.ReadUInt32();
                        DAFuncAddress dafa = DAFuncAddress.Create(name, address);
                        // A stored function address replaces any existing entry of the same name.
                        if (dafa != null)
                        {
                            if (this.funcmap.Addresses.ContainsKey(name))
                            {
                                this.funcmap.Addresses[name] = dafa;
                            }
                            else
                            {
                                this.funcmap.Addresses.Add(name, dafa);
                            }
                        }
                    }
                }
                /// 读取程序条目结果。
                {
                    int lad_count = br.ReadInt32();
                    // Program entries are rebuilt from the file, so the old ones are dropped
                    // first.
                    dads.Entries.Clear();
                    while (lad_count-- > 0)
                    {
                        /// 基础数据
                        string name = br.ReadSizedString();
                        ILad lad = pro.Lads.FirstOrDefault(_lad => _lad.Name.Equals(name));
                        // A record whose program no longer exists is still read in full to keep
                        // the stream aligned. Its data is then discarded.
                        string cinit = lad?.CInit ?? "Init";
                        uint initaddress = br.ReadUInt32();
                        uint initsize = br.ReadUInt32();
                        string ccall = lad?.CName ?? "Call";
                        uint calladdress = br.ReadUInt32();
                        uint callsize = br.ReadUInt32();
                        int disasmcount = br.ReadInt32();
                        // The payload length is read first, then exactly that many bytes are read
                        // into a memory stream owned by the program.
                        DADMemoryStream disasmdata = new DADMemoryStream(br.ReadBytes(disasmcount));
                        if (lad != null)
                        {
                            DALad dalad = this.GetOrCreate(lad);
                            DADEntry initentry = new DADEntry(cinit, initaddress, initsize);
                            DADEntry callentry = new DADEntry(ccall, calladdress, callsize);
                            dalad.DisasmData = disasmdata;
                            dalad.InitEntry = initentry;
                            dalad.CallEntry = callentry;
                            // DisasmLoadCallEntry runs after the data and both entries are
                            // assigned to the program.
                            dalad.DisasmLoadCallEntry();
                            dads.Entries.Add(initentry);
                            dads.Entries.Add(callentry);
                            DAFuncAddress initfuncaddr = DAFuncAddress.Create(cinit, initaddress, initsize);
                            DAFuncAddress callfuncaddr = DAFuncAddress.Create(ccall, calladdress, callsize);
                            // Init and call symbols never replace an existing name. Leftover
                            // entries and stored function addresses do overwrite one.
                            if (initfuncaddr != null && !this.funcmap.Addresses.ContainsKey(cinit))
                            {
                                this.funcmap.Addresses.Add(cinit, initfuncaddr);
                            }
                            if (callfuncaddr != null && !this.funcmap.Addresses.ContainsKey(ccall))
                            {
                                this.funcmap.Addresses.Add(ccall, callfuncaddr);
                            }
                        }
                    }
                }
                /// 读取剩余的条目。
                {
                    int entry_count = br.ReadInt32();
                    while (entry_count-- > 0)
                    {
                        // Leftover names are read as a raw byte count and UTF-8 bytes, matching
                        // the writer's format for this section.
                        int name_count = br.ReadInt32();
                        byte[] name_data = br.ReadBytes(name_count);
                        string name = Encoding.UTF8.GetString(name_data);
                        uint address = br.ReadUInt32();
                        uint size = br.ReadUInt32();
                        DAFuncAddress daaddr = DAFuncAddress.Create(name, address, size);
                        if (daaddr != null)
                        {
                            if (this.funcmap.Addresses.ContainsKey(name))
                            {
                                this.funcmap.Addresses[name] = daaddr;
                            }
                            else
                            {
                                this.funcmap.Addresses.Add(name, daaddr);
                            }
                        }
                    }
                }
                // FuncMap is re-sorted after changes, because address-to-symbol lookups use its
                // sorted list.
                this.funcmap.Sort();
            }
            catch (Exception e)
            {
                // Failures are shown on the main window's dispatcher and written to the log.
                // Whatever was loaded before the failure stays, and the final sort is skipped.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(e.Message, Enum_MessageBoxIcon.Error);
                    App.Log.WriteLine(e.Message);
                    App.Log.WriteLine(e.StackTrace);
                });
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        public void LoadMapAuxFile(string filename)
        {
            BinaryReader br = null;
            try
            {
                // The sections are read in the order CreateMapAuxFile wrote them: unit addresses,
                // check addresses, then value addresses.
                br = new BinaryReader(File.OpenRead(filename));
                List<uint> unit_addresses = new List<uint>();

                int unit_addr_count = br.ReadInt32();
                while (unit_addr_count-- > 0)
                {
                    unit_addresses.Add(br.ReadUInt32());
                }

                IProject pro = App.MC.Pro;
                if (pro == null)
                {
                    pro = App.MC.HelpPro;
                }
                if (pro != null)
                {
                    IList<ILadUnitType> uts = pro.GetFullUnitTypes();
                    for (int i = 0; i < uts.Count(); i++)
                    {
                        // The file may list fewer unit types than the project now has. The extra
                        // types keep their current address.
                        if (i >= unit_addresses.Count())
                        {
                            break;
                        }
                        string callname = uts[i].CTypeFinal.CallName;
                        uint address = unit_addresses[i];
                        // Zero means the lookup failed when the file was written, so it is not
                        // stored as a symbol.
                        if (address != 0)
                        {
                            // The unit's address is stored under its call name, replacing any
                            // existing entry.
                            DAFuncAddress daaddr = DAFuncAddress.Create(callname, address);
                            if (daaddr != null)
                            {
                                if (this.funcmap.Addresses.ContainsKey(callname))
                                {
                                    this.funcmap.Addresses[callname] = daaddr;
                                }
                                else
                                {
                                    this.funcmap.Addresses.Add(callname, daaddr);
                                }
                            }
                        }
                    }
                }

                List<uint> m_chk_addresses = new List<uint>();
                int chk_addr_count = br.ReadInt32();
                while (chk_addr_count-- > 0)
                {
                    m_chk_addresses.Add(br.ReadUInt32());
                }
                // This name list mirrors the lookups in CreateMapAuxFile one for one, including
                // the repeated name, so positions line up.
                List<string> m_chk_varnames = new List<string>();
                m_chk_varnames.Add("__aeabi_fcmpeq");
                m_chk_varnames.Add("__aeabi_fcmpge");
                m_chk_varnames.Add("__aeabi_fcmple");
                m_chk_varnames.Add("__aeabi_fcmple");
                m_chk_varnames.Add("__aeabi_fcmpgt");
                m_chk_varnames.Add("__aeabi_fcmplt");
                m_chk_varnames.Add("__aeabi_f2iz");
                m_chk_varnames.Add("__aeabi_i2f");
                m_chk_varnames.Add("_get_wbit");
                m_chk_varnames.Add("_set_wbit");
                m_chk_varnames.Add("_cmpw_wbit");
                m_chk_varnames.Add("_cmpd_wbit");
                m_chk_varnames.Add("_cmpf_wbit");
                m_chk_varnames.Add("_zcpw_wbit");
                m_chk_varnames.Add("_zcpd_wbit");
                m_chk_varnames.Add("_zcpf_wbit");
                m_chk_varnames.Add("_get_bword");
                m_chk_varnames.Add("_get_bdword");
                m_chk_varnames.Add("_set_bword");
                m_chk_varnames.Add("_set_bdword");
                m_chk_varnames.Add("_xch_bword_to_bword");
                m_chk_varnames.Add("_xchd_bdword_to_bdword");
                m_chk_varnames.Add("_shl_wbit_to_wbit");
                m_chk_varnames.Add("_shr_wbit_to_wbit");
                m_chk_varnames.Add("_shl_wbit_to_bit");
                m_chk_varnames.Add("_shr_wbit_to_bit");
                m_chk_varnames.Add("_shl_bit_to_wbit");
                m_chk_varnames.Add("_shr_bit_to_wbit");
                m_chk_varnames.Add("ScanIm_X");
                m_chk_varnames.Add("OutputIm_Y");
                m_chk_varnames.Add("_outy");
                m_chk_varnames.Add("_bitset");
                m_chk_varnames.Add("_imyset");
                m_chk_varnames.Add("_bitrst");
                m_chk_varnames.Add("_imyrst");
                m_chk_varnames.Add("_srst");
                m_chk_varnames.Add("_trst");
                m_chk_varnames.Add("_enco_w");
                m_chk_varnames.Add("_enco_b");
                m_chk_varnames.Add("_deco_w");
                m_chk_varnames.Add("_deco_b");
                m_chk_varnames.Add("UpdatePulseCount");
                m_chk_varnames.Add("WritePulseCount");
                m_chk_varnames.Add("WriteHcntCount");
                m_chk_varnames.Add("UpdateUartIsRevingFlag");
                m_chk_varnames.Add("_ldfeq");
                m_chk_varnames.Add("_ldfne");
                m_chk_varnames.Add("_ldfge");
                m_chk_varnames.Add("_ldfle");
                m_chk_varnames.Add("_ldfg");
                m_chk_varnames.Add("_ldfl");
                // Names are matched to addresses by position. A shorter file stops early and
                // leaves the later names untouched.
                for (int i = 0; i < m_chk_varnames.Count(); i++)
                {
                    if (i >= m_chk_addresses.Count())
                    {
                        break;
                    }
                    string callname = m_chk_varnames[i];
                    uint address = m_chk_addresses[i];
                    // Unlike the unit-type section, a 0 address is not filtered out here and is
                    // stored like any other.
                    DAFuncAddress daaddr = DAFuncAddress.Create(callname, address);
                    if (daaddr != null)
                    {
                        if (this.funcmap.Addresses.ContainsKey(callname))
                        {
                            this.funcmap.Addresses[callname] = daaddr;
                        }
                        else
                        {
                            this.funcmap.Addresses.Add(callname, daaddr);
                        }
                    }
                }

                int vaddr_count = br.ReadInt32();
                foreach (ValBaseType valbase in ValBaseType.ListVar)
                {
                    // A base missing from the value map gets a new entry first. Its address fields
                    // then either take values from the file or keep their defaults.
                    DAValueAddress vaddr1 = this.valuemap.GetAddress(valbase.E) as DAValueAddress;
                    if (vaddr1 == null)
                    {
                        vaddr1 = new DAValueAddress(valbase);
                        this.valuemap.Addresses.Add(valbase.E, vaddr1);
                    }
                    // Two values are read per base type, Address then AddressEx, until the stored
                    // count runs out. Bases past that point keep their current addresses.
                    if (vaddr_count-- > 0)
                    {
                        vaddr1.Address = br.ReadUInt32();
                    }
                    if (vaddr_count-- > 0)
                    {
                        vaddr1.AddressEx = br.ReadUInt32();
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // FuncMap is sorted even after a read error, so lookups stay consistent with
                // whatever was loaded.
                this.funcmap.Sort();
                if (br != null)
                {
                    br.Close();
                }
            }
        }

        public void BuildFromThumbs()
        {
            // All programs are built first, then all are removed. ToArray is needed because Remove
            // changes the map during the second loop.
            foreach (DALad dalad in this.ladmap.Values.ToArray())
            {
                // Every cached program has been built before any is removed, so no removal can
                // disturb another program's BuildFromThumbs.
                dalad.BuildFromThumbs();
            }

            foreach (DALad dalad in this.ladmap.Values.ToArray())
            {
                // Remove disposes each program and its dynamic pins, so the ladder cache ends up
                // empty.
                this.Remove(dalad.Lad);
            }
        }

        public string GetAddressSymbol(uint address)
        {
            // The ladder global range is checked first, for every device type, before the
            // device-specific address ranges.
            IDevice dev = App.MC.Pro.Device;

            // Only the first 4096 bytes after the ladder global base are named _global. Under
            // bit-band every index is one 4-byte alias word, so the byte offset is divided by 4.
            // For example, offset 40 prints as _global[10].
            if (address >= this.globaladdress && address < this.globaladdress + 4096)
            {
                if (!dev.CanBitBelt())
                {
                    return string.Format("_global[{0}]", address - this.globaladdress);
                }
                else
                {
                    return string.Format("_global[{0}]", (address - this.globaladdress) / 4);
                }
            }

            // On HPM the function lookups happen only in the two ranges below. An address that no
            // symbol names falls through to the value-map lookup.
            if (dev.IsHPM)
            {
                if (address >= 0x80000000)
                {
                    // On HPM, symbol+offset results are rejected, so only exact symbol starts are
                    // named.
                    string func = this.funcmap.GetAddressSymbol(address);
                    if (!string.IsNullOrEmpty(func) && !func.Contains("+"))
                    {
                        return func;
                    }
                }
                else if (address >= 0x1110000 && address < 0x11FC000)
                {
                    string sram = this.funcmap.GetAddressSymbol(address);
                    if (!string.IsNullOrEmpty(sram) && !sram.Contains("+"))
                    {
                        return sram;
                    }
                }
                IValBaseType vbase = null;
                int vindex = 0;
                if (this.valuemap.GetBaseAndIndex(address, out vbase, out vindex))
                {
                    return string.Format("{0}{1}", vbase, vbase.I2S(vindex));
                }
            }
            else if (!dev.IsRT1061)
            {
                // On non-HPM, non-RT1061 devices, flash below 0x8100000 is named by function, and
                // SRAM and its alias are named by base element.
                if (address >= 0 && address < 0x8100000)
                {
                    string func = this.funcmap.GetAddressSymbol(address);
                    // Unlike the HPM branch, a symbol+offset result is accepted here.
                    if (!string.IsNullOrEmpty(func))
                    {
                        return func;
                    }
                }
                if (address >= 536870912/*0x20000000*/ && address < 0x20040000)
                {
                    IValBaseType vbase = null;
                    int vindex = 0;
                    if (this.valuemap.GetBaseAndIndex(address, out vbase, out vindex))
                    {
                        return string.Format("{0}{1}", vbase, vbase.I2S(vindex));
                    }
                }
                if (address >= 570425344/*0x22000000*/ && address < 0x23000000)
                {
                    /// 位带区域
                    IValBaseType vbase = null;
                    int vindex = 0;
                    if (this.valuemap.GetBaseAndIndex(address, out vbase, out vindex))
                    {
                        return string.Format("{0}{1}", vbase, vbase.I2S(vindex));
                    }
                    // In the bit-band alias each bit takes one 4-byte word, so bits 2 and up of
                    // the offset give the bit number. The mask keeps 16 bits per word-sized
                    // element. For example, 0x22000088 gives bit (0x88 >> 2) & 15 = 2 and backs
                    // onto byte (0x88 >> 5) + 0x20000000 = 0x20000004, printed as base+index.2.
                    uint bit = (address >> 2) & 15;
                    if (this.valuemap.GetBaseAndIndex(((address - 570425344/*0x22000000*/) >> 5) + 536870912/*0x20000000*/, out vbase, out vindex))
                    {
                        return string.Format("{0}{1}.{2:X1}", vbase, vbase.I2S(vindex), bit);
                    }
                }
            }

            // An empty string means no range or map gave a name.
            return string.Empty;
        }

        public void MemoryProtect(ILad lad)
        {
            // GetOrCreate builds the program if it has no cache entry yet, before its task list is
            // read.
            DALad dalad = this.GetOrCreate(lad);
            if (this.mpsys == null)
            {
                return;
            }
            if (dalad == null)
            {
                return;
            }
            if (dalad.ExeCtx == null)
            {
                return;
            }
            foreach (MemoryProtectTask task in dalad.ExeCtx.MpTasks)
            {
                // The same task added by several programs is kept only once.
                if (!this.mpsys.Tasks.Contains(task))
                {
                    this.mpsys.Tasks.Add(task);
                }
            }
        }

        public void AttachShell(ILadUnit unit)
        {
            // Shell tasks are unique per unit. Disassembly tasks below are not checked for
            // duplicates.
            if (this.itrshellsys.Tasks.Any(_task => _task.Unit == unit))
            {
                return;
            }
            ItrProgramShellTask task = default(ItrProgramShellTask);
            task.Unit = unit;
            this.itrshellsys.Tasks.Add(task);
        }

        public void AttachDisasmShell(ILadUnit unit, uint entryaddress)
        {
            ItrProgramShellDisasmTask task = default(ItrProgramShellDisasmTask);
            task.Unit = unit;
            task.EntryAddress = entryaddress;
            this.itrshellsys.DATasks.Add(task);
        }

        #endregion

        #region 梯形图

        public uint GetReservedForLadderStart()
        {
            // The base comes from Initialize or LoadDisasmAuxFile and does not include any
            // program's global size.
            return this.globaladdress;
        }

        public uint GetReservedForLadderUsedEnd()
        {
            IDevice dev = App.MC.Pro.Device;
            /// 获取基础元件的结束地址。
            uint addr = this.exectx.GlobalAddress;
            // Each GM slot takes 4 bytes except on RT1061. A null device compares as not-false, so
            // it also gets a multiplier of 1.
            int multi = (dev?.IsRT1061 == false) ? 4 : 1;
            // For example, a GlobalAddress of 0x22000800, a GM size of 16 and a multiplier of 4
            // give 0x22000840. The bit-band step below turns that into 0x20000042, and rounding
            // gives 0x20000044.
            addr += (uint)(App.MC.Pro.GetGMSize() * multi);
            /// 位带区域，32倍的压缩比。
            if (dev?.CanBitBelt() == true)
            {
                // This reverses the bit-band expansion: the alias address is mapped back to its
                // SRAM byte, dividing the offset by 32.
                addr -= (570425344/*0x22000000*/);
                addr >>= 5;
                addr += (536870912/*0x20000000*/);
                // This rounds up to the next 4-byte boundary and always moves past addr, even when
                // addr is already aligned. For example, 0x20000104 becomes 0x20000108, and
                // 0x20000105 also becomes 0x20000108.
                addr = ((addr >> 2) + 1) << 2;
            }
            return addr;
        }

        public uint GetBssEnd()
        {
            // On HPM the linker's bss end is used. Other devices derive it from the ladder
            // globals.
            if (App.MC.Pro.Device?.IsHPM ?? false)
            {
                // The stored value comes from Initialize's mapper lookup, so it is 0 or stale if
                // Initialize returned early.
                return this.bss_end;
            }
            else
            {
                return this.GetReservedForLadderUsedEnd();
            }
        }

        public bool IsDirectlyCreateMachineBinary()
        {
            return DASystem.DirectlyCreateMachineBinary;
        }

        public bool IsDirectlyCreateMachineBinaryDone()
        {
            // Set in WriteMachineBinary's finally block, and cleared only through
            // IsDirectlyCreateMachineBinaryDoneClear.
            return this.writebinarydone;
        }

        public void IsDirectlyCreateMachineBinaryDoneClear()
        {
            this.writebinarydone = false;
        }

        #endregion

        #region 机器绑定
        public void SetDirectlyCreateMachineBinary(bool newvalue)
        {
            // This changes the static switch for every instance and for every method that reads
            // it.
            DirectlyCreateMachineBinary = newvalue;
        }

        public void PrepareMachineBinary()
        {
            uint start_address = 0x08060040;
            uint hub_address = 0x08060800;
            // TryGet writes the out variable, so the default is assigned again when the property
            // is missing.
            if (!App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("ClearEdgeAddress", out start_address))
            {
                start_address = 0x08060040;
            }
            if (!App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("RunLadderAddress", out hub_address))
            {
                hub_address = 0x08060800;
            }
            // Packing starts at the lower of the two fixed addresses, so the reported length
            // covers both the main program's init code and its run code.
            uint address = Math.Min(start_address, hub_address);

            /// 清空所有元件列表。
            this.machinemapper.Clear();

            uint allocsize = 0;
            /// 运行处理。
            foreach(DALad dalad in this.ladmap.Values.ToArray())
            {
                // The program list is copied with ToArray, so changes to ladmap during placement
                // do not break the loop.
                if (dalad.InitMachineProgram != null)
                {
                    DAMachineCodeProgram prog = dalad.InitMachineProgram;
                    // When not building a library, the main program's init code is fixed at
                    // ClearEdgeAddress and its run code at RunLadderAddress. Everything else gets
                    // address 0 and is placed by Arrange.
                    if (dalad.Lad.IsMain && App.MC.Pro.CreatingLibrary == null)
                    {
                        prog.Address = start_address;
                        // ManageAddress runs after Address is set in every branch. A fixed program
                        // and a floating one differ only in the address they get and the list they
                        // join.
                        prog.ManageAddress();
                        this.machinemapper.LocatedPrograms.Add(prog);
                    }
                    else
                    {
                        prog.Address = 0u;
                        prog.ManageAddress();
                        this.machinemapper.Programs.Add(prog);
                    }
                }
                if (dalad.InitHubMachineProgram != null)
                {
                    DAMachineCodeProgram prog = dalad.InitHubMachineProgram;
                    // Init-hub code, native or other-assembly, is added with address 0 even for
                    // the main program, so Arrange places it.
                    prog.Address = 0u;
                    prog.ManageAddress();
                    this.machinemapper.Programs.Add(prog);
                }
                if (dalad.MachineProgram != null)
                {
                    DAMachineCodeProgram prog = dalad.MachineProgram;
                    if(dalad.Lad.IsMain && App.MC.Pro.CreatingLibrary == null)
                    {
                        prog.Address = hub_address;
                        prog.ManageAddress();
                        this.machinemapper.LocatedPrograms.Add(prog);
                    }
                    else
                    {
                        prog.Address = 0u;
                        prog.ManageAddress();
                        this.machinemapper.Programs.Add(prog);
                    }
                }

                if (dalad.OtherASM_Init != null)
                {
                    IDAOtherASMData data = dalad.OtherASM_Init;
                    if (dalad.Lad.IsMain && App.MC.Pro.CreatingLibrary == null)
                    {
                        data.Address = start_address;
                        data.ManageAddress();
                        this.machinemapper.LocatedOtherASMs.Add(data);
                    }
                    else
                    {
                        data.Address = 0u;
                        data.ManageAddress();
                        this.machinemapper.OtherASMs.Add(data);
                    }
                }
                if (dalad.OtherASM_InitHub != null)
                {
                    IDAOtherASMData data = dalad.OtherASM_InitHub;
                    data.Address = 0u;
                    data.ManageAddress();
                    this.machinemapper.OtherASMs.Add(data);
                }
                if (dalad.OtherASM_Exec != null)
                {
                    IDAOtherASMData data = dalad.OtherASM_Exec;
                    if (dalad.Lad.IsMain && App.MC.Pro.CreatingLibrary == null)
                    {
                        data.Address = hub_address;
                        data.ManageAddress();
                        this.machinemapper.LocatedOtherASMs.Add(data);
                    }
                    else
                    {
                        data.Address = 0u;
                        data.ManageAddress();
                        this.machinemapper.OtherASMs.Add(data);
                    }
                }
            }
            /// 内存保护
            if(this.mpprogs != null)
            {
                // Memory-protect, interrupt-shell, reset and IST programs are added as they are,
                // without resetting their addresses, and Arrange places them with the rest.
                foreach(DAMachineCodeProgram program in this.mpprogs)
                {
                    this.machinemapper.Programs.Add(program);
                }
            }
            if (this.otherasm_mpprogs != null)
            {
                foreach (IDAOtherASMData data in this.otherasm_mpprogs)
                {
                    this.machinemapper.OtherASMs.Add(data);
                }
            }

            /// 中断
            if (this.itrshellprogs != null)
            {
                foreach (DAMachineCodeProgram prog in this.itrshellprogs)
                {
                    this.machinemapper.Programs.Add(prog);
                }
            }
            if (this.otherasm_itrshellprogs != null)
            {
                foreach (IDAOtherASMData data in this.otherasm_itrshellprogs)
                {
                    this.machinemapper.OtherASMs.Add(data);
                }
            }

            /// 计数器复位
            if(this.cresetprog != null)
            {
                this.machinemapper.Programs.Add(this.cresetprog);
            }
            if(this.otherasm_cresetprog != null)
            {
                this.machinemapper.OtherASMs.Add(this.otherasm_cresetprog);
            }
            
            /// IST
            if(this.ist_clearoutput_prog != null)
            {
                this.machinemapper.Programs.Add(this.ist_clearoutput_prog);
            }
            if(this.ist_clearstate_prog != null)
            {
                this.machinemapper.Programs.Add(this.ist_clearstate_prog);
            }
            if (this.otherasm_ist_clearoutput_prog != null)
            {
                this.machinemapper.OtherASMs.Add(this.otherasm_ist_clearoutput_prog);
            }
            if (this.otherasm_ist_clearstate_prog != null)
            {
                this.machinemapper.OtherASMs.Add(this.otherasm_ist_clearstate_prog);
            }

            /// 整齐排列。
            allocsize = this.machinemapper.Arrange(address);

            /// 用于评估该程序最大占用值。
            {
                this.machinebinarystartaddress = address;
                // The length runs from the packing start to the end address returned by Arrange.
                this.machinebinarylength = allocsize - address;
            }

        }

        public void RelinkMachineBinary()
        {
            IGccMapper mapper = App.MC.Cpl.Mapper;

            /// 处理符号链接后的函数。
            if (mapper != null)
            {
                // Here a later mapping of a name replaces an earlier one. In Initialize the first
                // mapping read is kept.
                foreach (KeyValuePair<string, uint> kvp in mapper.Addrs)
                {
                    DAFuncAddress daaddr = DAFuncAddress.Create(kvp.Key, kvp.Value);
                    if (daaddr != null)
                    {
                        if (this.funcmap.Addresses.ContainsKey(daaddr.Name))
                        {
                            this.funcmap.Addresses[daaddr.Name] = daaddr;
                        }
                        else
                        {
                            this.funcmap.Addresses.Add(daaddr.Name, daaddr);
                        }
                    }
                }
            }

            /// 绑定
            this.machinemapper.Relink();

            /// 检查算法。
            this.machinemapper.Check();

            DADSystem dads = (DADSystem)App.DADS;
            // Each placed native program gets a disassembly entry under its entry name, address
            // and size. These entries are added to the existing list.
            foreach(DAMachineCodeProgram prog in this.machinemapper.Programs.Concat(this.machinemapper.LocatedPrograms))
            {
                DADEntry dadentry = new DADEntry(prog.EntryName, prog.Address, prog.Size);
                dads.Entries.Add(dadentry);
            }
            foreach(IDAOtherASMData data in this.machinemapper.OtherASMs.Concat(this.machinemapper.LocatedOtherASMs))
            {
                // BuildEntry may return null, and such data gets no other-assembly entry.
                IDADEntry_OtherASM dadentry = dads.BuildEntry(data);
                if(dadentry != null)
                {
                    dads.Entries_OtherASM.Add(dadentry);
                }
            }
        }

        /// <summary>
        /// FLASH_START_ADDRESS。
        /// </summary>
        /// <param name="filename"></param>
        public void WriteMachineBinary(string filename)
        {
            uint address = 0x08060000;
            uint clear_edge_address = 0x08060040;
            uint run_ladder_address = 0x08060800;

            // The image is written from StartAddress, or 0x08060000 when that property is missing.
            if (!App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("StartAddress", out address))
            {
                address = 0x08060000;
            }
            App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("ClearEdgeAddress", out clear_edge_address);
            App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("RunLadderAddress", out run_ladder_address);

            FileStream fs = null;
            BinaryWriter bw = null;

            try
            {
                // File.OpenWrite does not truncate, so bytes past the written image keep their old
                // content.
                fs = File.OpenWrite(filename);
                bw = new BinaryWriter(fs);

                // The mapper writes every placed program at its offset from address.
                this.machinemapper.Write(address, bw);
            }
            catch(Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                }
                if(fs != null)
                {
                    fs.Close();
                }
                // The done flag is set even when writing failed and only a log entry was made.
                this.writebinarydone = true;
            }
        }

        public void WriteStructHeader(string binaryfile)
        {
            IDeviceCpu device_cpu = App.MC.Pro.Device.Cpu;

            uint address = 0x08060000;
            uint clear_edge_address = 0x08060040;
            uint run_ladder_address = 0x08060800;

            device_cpu.Properties.TryGet<uint>("StartAddress", out address);
            if (!device_cpu.Properties.TryGet<uint>("ClearEdgeAddress", out clear_edge_address))
            {
                clear_edge_address = 0x08060040;
            }
            if (!device_cpu.Properties.TryGet<uint>("RunLadderAddress", out run_ladder_address))
            {
                run_ladder_address = 0x08060800;
            }

            uint fla_address = 0x08060000;
            uint fla_clear_edge_address = 0x08060040;
            uint fla_run_ladder_address = 0x08060800;

            /// 本部分是针对HPM式的部分
            if(device_cpu.Properties.TryGet<uint>("FLASH_StartAddress", out fla_address))
            {
                address = fla_address;
            }
            if(device_cpu.Properties.TryGet<uint>("FLASH_ClearEdgeAddress", out fla_clear_edge_address))
            {
                clear_edge_address = fla_clear_edge_address;
            }
            if(device_cpu.Properties.TryGet<uint>("FLASH_RunLadderAddress", out fla_run_ladder_address))
            {
                run_ladder_address = fla_run_ladder_address;
            }

            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                // Thumb2Mark defaults to true when absent.
                bool tt = true;
                if(!device_cpu.Properties.TryGet<bool>("Thumb2Mark", out tt))
                {
                    tt = true;
                }

                fs = File.OpenWrite(binaryfile);
                bw = new BinaryWriter(fs);

                // The Thumb bit is set on each entry address. For example, 0x08060800 is written
                // as 0x08060801. Only the first 8 bytes of the file are overwritten.
                bw.Write((uint)(run_ladder_address + (tt ? 1 : 0)));
                // The run-ladder entry is written at offset 0 and the clear-edge entry at offset
                // 4.
                bw.Write((uint)(clear_edge_address + (tt ? 1 : 0)));
            }
            catch (Exception e)
            {
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// 添加二进制文件放置的机器码块到函数映射表当中。
        /// </summary>
        public void AddMachineBinaryToFuncMap()
        {
            foreach (DAMachineCodeProgram prog in this.machinemapper.Programs.Concat(this.machinemapper.LocatedPrograms))
            {
                // Each placed program is entered under its entry name with its final address and
                // size.
                DAFuncAddress daaddr = new DAFuncAddress();
                daaddr.Name = prog.EntryName;
                daaddr.Address = prog.Address;
                daaddr.Size = prog.Size;

                // The indexer overwrites any earlier symbol of the same name with the placed
                // address.
                this.funcmap.Addresses[daaddr.Name] = daaddr;
            }
            foreach(IDAOtherASMData data in this.machinemapper.OtherASMs.Concat(this.machinemapper.LocatedOtherASMs))
            {
                DAFuncAddress daaddr = new DAFuncAddress();
                daaddr.Name = data.EntryName;
                daaddr.Address = data.Address;
                daaddr.Size = (uint)data.Size;

                this.funcmap.Addresses[daaddr.Name] = daaddr;
            }

            // Sorting after the inserts keeps address-to-symbol lookups in step with the new
            // entries.
            this.funcmap.Sort();
        }

        /// <summary>
        /// 将二进制文件反汇编并打印到文件中。
        /// </summary>
        /// <param name="binaryfile"></param>
        /// <param name="printfile"></param>
        /// <param name="showaddress"></param>
        /// <param name="showindex"></param>
        public void DebugDisasmExecuteBinary(string binaryfile, string printfile, bool showaddress, bool showindex)
        {
            uint address = 0x08060800;
            uint hub_address = 0x08060800;
            uint clear_edge_address = 0x08060040;

            App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("StartAddress", out address);
            App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("ClearEdgeAddress", out clear_edge_address);
            App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("RunLadderAddress", out hub_address);

            DADSystem dads = (DADSystem)App.DADS;
            StreamWriter sw = new StreamWriter(printfile, false);
            // The start address is set before LoadBin so the loaded binary gets its addresses from
            // it.
            dads.StartAddress = address;

            /// 装载二进制文件。
            dads.LoadBin(binaryfile);

            // Each cached program gets a section listing whichever of its native and
            // other-assembly routines exist, each found by name.
            foreach(DALad dalad in this.ladmap.Values)
            {
                string name = dalad.Lad.Name;
                string initname = dalad.Lad.CInit;
                string callname = dalad.Lad.CName;

                DADEntry initentry = dads.Entries.FirstOrDefault(entry => entry.Name.Equals(initname));
                DADEntry inithubentry = null;
                DADEntry callentry = dads.Entries.FirstOrDefault(entry => entry.Name.Equals(callname));

                IDADEntry_OtherASM initentry_otherasm = dads.Entries_OtherASM.FirstOrDefault(entry => entry.Name.Equals(initname));
                IDADEntry_OtherASM inithubentry_otherasm = null;
                IDADEntry_OtherASM callentry_otherasm = dads.Entries_OtherASM.FirstOrDefault(entry => entry.Name.Equals(callname));

                // Only the main program has a ClearEdgeHub routine to print.
                if(dalad.Lad.IsMain)
                {
                    inithubentry = dads.Entries.FirstOrDefault(entry => entry.Name.Equals("ClearEdgeHub"));
                    inithubentry_otherasm = dads.Entries_OtherASM.FirstOrDefault(entry => entry.Name.Equals("ClearEdgeHub"));
                }

                sw.WriteLine("程序 {0}：",name);
                sw.WriteLine("========================================");
                if (initentry != null)
                {
                    sw.WriteLine("初始化程序：{0}", initentry.Name);
                    this.PrintDisasmData(sw, initentry, showaddress, showindex);
                }
                if(inithubentry != null)
                {
                    sw.WriteLine("初始化分线程序：{0}", inithubentry.Name);
                    this.PrintDisasmData(sw, inithubentry, showaddress, showindex);
                }
                if (callentry != null)
                {
                    sw.WriteLine("执行程序：{0}", callentry.Name);
                    this.PrintDisasmData(sw, callentry, showaddress, showindex);
                }

                if (initentry_otherasm != null)
                {
                    sw.WriteLine("初始化程序：{0}", initentry_otherasm.Name);
                    this.PrintDisasmData(sw, initentry_otherasm, showaddress, showindex);
                }
                if (inithubentry_otherasm != null)
                {
                    sw.WriteLine("初始化分线程序：{0}", inithubentry_otherasm.Name);
                    this.PrintDisasmData(sw, inithubentry_otherasm, showaddress, showindex);
                }
                if (callentry_otherasm != null)
                {
                    sw.WriteLine("执行程序：{0}", callentry_otherasm.Name);
                    this.PrintDisasmData(sw, callentry_otherasm, showaddress, showindex);
                }
            }

            sw.WriteLine("保护程序");
            sw.WriteLine("========================================");
            foreach (DADEntry entry in dads.Entries)
            {
                // Protection routines are picked out by name prefix.
                if (entry.Name.StartsWith("_assert_") || entry.Name.StartsWith("_canmod_check"))
                {
                    sw.WriteLine("保护程序：{0}", entry.Name);
                    this.PrintDisasmData(sw, entry, showaddress, showindex);
                }
            }
            foreach(IDADEntry_OtherASM entry in dads.Entries_OtherASM)
            {
                if (entry.Name.StartsWith("_assert_") || entry.Name.StartsWith("_canmod_check"))
                {
                    sw.WriteLine("保护程序：{0}", entry.Name);
                    this.PrintDisasmData(sw, entry, showaddress, showindex);
                }
            }

            sw.WriteLine("中断程序");
            sw.WriteLine("========================================");
            foreach (DADEntry entry in dads.Entries)
            {
                // Interrupt routines are matched case-insensitively by the _ATCH_ fragment
                // anywhere in the name.
                if (entry.Name.ToUpper().Contains("_ATCH_"))
                {
                    sw.WriteLine("中断程序：{0}", entry.Name);
                    this.PrintDisasmData(sw, entry, showaddress, showindex);
                }
            }
            foreach (IDADEntry_OtherASM entry in dads.Entries_OtherASM)
            {
                if (entry.Name.ToUpper().Contains("_ATCH_"))
                {
                    sw.WriteLine("中断程序：{0}", entry.Name);
                    this.PrintDisasmData(sw, entry, showaddress, showindex);
                }
            }

            sw.WriteLine("计数器复位程序");
            sw.WriteLine("========================================");
            {
                // CRST is the entry name the counter-reset builder gives its routine.
                DADEntry crstentry = dads.Entries.FirstOrDefault(entry => entry.Name.Equals("CRST"));
                IDADEntry_OtherASM crstentry_otherasm = dads.Entries_OtherASM.FirstOrDefault(entry => entry.Name.Equals("CRST"));

                if (crstentry != null)
                {
                    sw.WriteLine("计数器复位程序：{0}", crstentry.Name);
                    this.PrintDisasmData(sw, crstentry, showaddress, showindex);
                }
                if (crstentry_otherasm != null)
                {
                    sw.WriteLine("计数器复位程序：{0}", crstentry_otherasm.Name);
                    this.PrintDisasmData(sw, crstentry_otherasm, showaddress, showindex);
                }
            }

            sw.WriteLine("IST回调程序");
            sw.WriteLine("========================================");
            {
                // The IST routines are looked up by their fixed entry names in both the native and
                // the other-assembly lists.
                DADEntry iststateentry = dads.Entries.FirstOrDefault(entry => entry.Name.Equals("IST_ClearState"));
                DADEntry istoutputentry = dads.Entries.FirstOrDefault(entry => entry.Name.Equals("IST_ClearOutput"));
                IDADEntry_OtherASM iststateentry_otherasm = dads.Entries_OtherASM.FirstOrDefault(entry => entry.Name.Equals("IST_ClearState"));
                IDADEntry_OtherASM istoutputentry_otherasm = dads.Entries_OtherASM.FirstOrDefault(entry => entry.Name.Equals("IST_ClearOutput"));

                if (iststateentry != null)
                {
                    sw.WriteLine("IST复位所有状态：{0}", iststateentry.Name);
                    this.PrintDisasmData(sw, iststateentry, showaddress, showindex);
                }
                if (istoutputentry != null)
                {
                    sw.WriteLine("IST复位所有输出点：{0}", istoutputentry.Name);
                    this.PrintDisasmData(sw, istoutputentry, showaddress, showindex);
                }
                if (iststateentry_otherasm != null)
                {
                    sw.WriteLine("IST复位所有状态：{0}", iststateentry_otherasm.Name);
                    this.PrintDisasmData(sw, iststateentry_otherasm, showaddress, showindex);
                }
                if (istoutputentry_otherasm != null)
                {
                    sw.WriteLine("IST复位所有输出点：{0}", istoutputentry_otherasm.Name);
                    this.PrintDisasmData(sw, istoutputentry_otherasm, showaddress, showindex);
                }
            }
            sw.Close();
        }

        private void PrintDisasmData(StreamWriter sw, DADEntry entry, bool showaddress, bool showindex)
        {
            // Each instruction goes on its own line. With showindex set, its position in the entry
            // is printed in brackets before it.
            for(int i = 0; i < entry.Thumbs.Count(); i++)
            {
                DADThumb dadthumb = entry.Thumbs[i];
                if (showindex)
                {
                    sw.WriteLine("[{0}]{1}", i, dadthumb.ToString(showaddress));
                }
                else
                {
                    sw.WriteLine(dadthumb.ToString(showaddress));
                }
            }
        }

        private void PrintDisasmData(StreamWriter sw, IDADEntry_OtherASM entry, bool showaddress, bool showindex)
        {
            // Only RV32 entries are printed. Any other kind of entry adds nothing to the file.
            if(entry is DADRV32Entry)
            {
                DADRV32Entry rv32_entry = (DADRV32Entry)entry;

                /// 引擎管理
                DARV32Amulate rv32_amulate = new DARV32Amulate();
                rv32_amulate.SetGP(this.exectx.GP_Address);
                // The whole instruction list is emulated once from index 0. The actions it returns
                // give call targets and variable names per instruction.
                List<DARV32AmulateAction> amulateactions = rv32_amulate.Amulate(rv32_entry, 0, rv32_entry.Insts.Count);
                /// <增加绑定基础元件>
                Dictionary<DARV32Inst, string> var_names = new Dictionary<DARV32Inst, string>();
                foreach (DARV32AmulateAction acta in amulateactions)
                {
                    if(acta.HappenInst == null)
                    {
                        continue;
                    }
                    // When several actions hit the same instruction, the last non-empty name wins.
                    // The continue statements inside the switch continue the foreach loop.
                    switch (acta.E)
                    {
                        case Enum_DARV32AmulateAction.Call:
                            {
                                if (string.IsNullOrEmpty(acta.CallName))
                                {
                                    continue;
                                }
                                var_names[acta.HappenInst] = string.Format("<{0}>", acta.CallName);
                                break;
                            }
                        case Enum_DARV32AmulateAction.Load:
                        case Enum_DARV32AmulateAction.Save:
                            {
                                if (string.IsNullOrEmpty(acta.VarName))
                                {
                                    continue;
                                }
                                var_names[acta.HappenInst] = string.Format("<{0}>", acta.VarName);
                                break;
                            }
                        default:
                            break;
                    }
                }
                /// </增加绑定基础元件>
                /// <增加程序单元梯形图绑定>
                Dictionary<DARV32Inst, ILadUnit> lad_units_one_begin = new Dictionary<DARV32Inst, ILadUnit>();
                Dictionary<DARV32Inst, ILadUnit> lad_units_one_end = new Dictionary<DARV32Inst, ILadUnit>();
                Dictionary<DARV32Inst, IStlUnit> stl_units_one_begin = new Dictionary<DARV32Inst, IStlUnit>();
                Dictionary<DARV32Inst, IStlUnit> stl_units_one_end = new Dictionary<DARV32Inst, IStlUnit>();
                Dictionary<DARV32Inst, IFbdUnit> fbd_units_one_begin = new Dictionary<DARV32Inst, IFbdUnit>();
                Dictionary<DARV32Inst, IFbdUnit> fbd_units_one_end = new Dictionary<DARV32Inst, IFbdUnit>();
                Dictionary<DARV32Inst, IStObject> st_objects_one_begin = new Dictionary<DARV32Inst, IStObject>();
                Dictionary<DARV32Inst, IStObject> st_objects_one_end = new Dictionary<DARV32Inst, IStObject>();
                /// 查找入口程序。
                DALad dalad = this.ladmap.Values.FirstOrDefault(_dalad => _dalad.OtherASM_Exec?.EntryName == rv32_entry.Name);
                if(dalad != null)
                {
                    // The block tree is walked breadth-first. STL, FBD and ST blocks found on the
                    // way are queued and walked afterwards in their own loops.
                    Queue<DALadBlock> que_block = new Queue<DALadBlock>();
                    Queue<DAStlBlock> que_stl = new Queue<DAStlBlock>();
                    Queue<DAFbdBlock> que_fbd = new Queue<DAFbdBlock>();
                    Queue<DAStBlock> que_st = new Queue<DAStBlock>();

                    foreach (DALadBlock top_block in dalad.Blocks)
                    {
                        que_block.Enqueue(top_block);
                    }
                    while (que_block.Count > 0)
                    {
                        DALadBlock dablock = que_block.Dequeue();

                        if (dablock.One != null)
                        {
                            int first_index = dablock.ThumbIndex;
                            // The last index is first + count - 1. For example, index 10 with 3
                            // instructions ends at 12. A count of 0 puts the end before the start.
                            int last_index = dablock.ThumbCount;
                            last_index += first_index;
                            last_index -= 1;
                            if(first_index >= 0 && first_index < rv32_entry.Insts.Count)
                            {
                                // A later block starting at the same instruction replaces the
                                // earlier marker. Each instruction shows at most one begin and one
                                // end marker per language.
                                lad_units_one_begin[rv32_entry.Insts[first_index]] = dablock.One;
                            }
                            if (last_index >= 0 && last_index < rv32_entry.Insts.Count)
                            {
                                lad_units_one_end[rv32_entry.Insts[last_index]] = dablock.One;
                            }
                        }
                        if (dablock.StlBlock != null)
                        {
                            que_stl.Enqueue(dablock.StlBlock);
                        }
                        if (dablock.FbdBlock != null)
                        {
                            que_fbd.Enqueue(dablock.FbdBlock);
                        }
                        foreach (DALadBlock child in dablock.Items)
                        {
                            que_block.Enqueue(child);
                        }

                        /// st。
                        if (dablock.One?.Type?.E == Enum_ILadUnitType.STB)
                        {
                            List<DAStBlock> st_include_blocks = null;
                            if(DALadBlock.STB_IncludedBlocks.TryGetValue(dablock.One, out st_include_blocks))
                            {
                                foreach(DAStBlock stblock in st_include_blocks)
                                {
                                    que_st.Enqueue(stblock);
                                }
                            }
                        }
                    }
                    while (que_stl.Count > 0)
                    {
                        DAStlBlock dastlblock = que_stl.Dequeue();
                        if (dastlblock.One != null && dastlblock.DAUnit != null)
                        {
                            int first_index = dastlblock.DAUnit.ThumbIndex;
                            int last_index = dastlblock.DAUnit.ThumbCount;
                            last_index += first_index;
                            last_index -= 1;
                            if (first_index >= 0 && first_index < rv32_entry.Insts.Count)
                            {
                                stl_units_one_begin[rv32_entry.Insts[first_index]] = dastlblock.One;
                            }
                            if (last_index >= 0 && last_index < rv32_entry.Insts.Count)
                            {
                                stl_units_one_end[rv32_entry.Insts[last_index]] = dastlblock.One;
                            }
                        }
                        foreach (DAStlBlock child in dastlblock.Items)
                        {
                            que_stl.Enqueue(child);
                        }
                    }
                    while (que_fbd.Count > 0)
                    {
                        DAFbdBlock dafbdblock = que_fbd.Dequeue();
                        if (dafbdblock.One != null && dafbdblock.DAUnit != null)
                        {
                            int first_index = dafbdblock.DAUnit.ThumbIndex;
                            int last_index = dafbdblock.DAUnit.ThumbCount;
                            last_index += first_index;
                            last_index -= 1;
                            if (first_index >= 0 && first_index < rv32_entry.Insts.Count)
                            {
                                fbd_units_one_begin[rv32_entry.Insts[first_index]] = dafbdblock.One;
                            }
                            if (last_index >= 0 && last_index < rv32_entry.Insts.Count)
                            {
                                fbd_units_one_end[rv32_entry.Insts[last_index]] = dafbdblock.One;
                            }
                        }
                        foreach (DAFbdBlock child in dafbdblock.Items)
                        {
                            que_fbd.Enqueue(child);
                        }
                    }
                    while (que_st.Count > 0)
                    {
                        DAStBlock dastblock = que_st.Dequeue();
                        // ST blocks without instructions get no markers.
                        if (dastblock.ThumbCount > 0)
                        {
                            int first_index = dastblock.ThumbIndex;
                            int last_index = dastblock.ThumbCount;
                            last_index += first_index;
                            last_index -= 1;

                            if (first_index >= 0 && first_index < rv32_entry.Insts.Count)
                            {
                                st_objects_one_begin[rv32_entry.Insts[first_index]] = dastblock.Core;
                            }
                            if (last_index >= 0 && last_index < rv32_entry.Insts.Count)
                            {
                                st_objects_one_end[rv32_entry.Insts[last_index]] = dastblock.Core;
                            }
                        }
                        foreach (DAStBlock child in dastblock.Children)
                        {
                            que_st.Enqueue(child);
                        }
                    }
                }
                /// </增加程序单元梯形图绑定>
                for(int i = 0; i < rv32_entry.Insts.Count(); i++)
                {
                    DARV32Inst instr = rv32_entry.Insts[i];

                    ILadUnit unit_one_begin = null;
                    ILadUnit unit_one_end = null;
                    IStlUnit unit_stl_begin = null;
                    IStlUnit unit_stl_end = null;
                    IFbdUnit unit_fbd_begin = null;
                    IFbdUnit unit_fbd_end = null;
                    IStObject unit_st_begin = null;
                    IStObject unit_st_end = null;
                    lad_units_one_begin.TryGetValue(instr, out unit_one_begin);
                    lad_units_one_end.TryGetValue(instr, out unit_one_end);
                    stl_units_one_begin.TryGetValue(instr, out unit_stl_begin);
                    stl_units_one_end.TryGetValue(instr, out unit_stl_end);
                    fbd_units_one_begin.TryGetValue(instr, out unit_fbd_begin);
                    fbd_units_one_end.TryGetValue(instr, out unit_fbd_end);
                    st_objects_one_begin.TryGetValue(instr, out unit_st_begin);
                    st_objects_one_end.TryGetValue(instr, out unit_st_end);

                    /// _Unit打印开始
                    if(unit_one_begin != null)
                    {
                        // All begin markers print before the instruction and all end markers after
                        // it, with the emulator's name appended to the instruction line.
                        sw.WriteLine("==== {0} BEGIN", unit_one_begin);
                    }
                    if(unit_stl_begin != null)
                    {
                        sw.WriteLine("==== {0} BEGIN", unit_stl_begin);
                    }
                    if(unit_fbd_begin != null)
                    {
                        sw.WriteLine("==== {0} BEGIN", unit_fbd_begin);
                    }
                    if (unit_st_begin?.Core != null)
                    {
                        sw.WriteLine("==== {0} BEGIN", this.FirstLine(unit_st_begin));
                    }
                    /// 打印最重要的数据。
                    if (showindex)
                    {
                        sw.Write("[{0}]{1}", i, instr.ToDisasmDebugString(showaddress));
                    }
                    else
                    {
                        sw.Write(instr.ToDisasmDebugString(showaddress));
                    }
                    string varname = null;
                    if (var_names.TryGetValue(instr, out varname))
                    {
                        sw.Write(string.Format(" {0}", varname));
                    }
                    sw.WriteLine();
                    /// _Unit打印结束。
                    if (unit_one_end != null)
                    {
                        sw.WriteLine("==== {0} END", unit_one_end);
                    }
                    if (unit_stl_end != null)
                    {
                        sw.WriteLine("==== {0} END", unit_stl_end);
                    }
                    if (unit_fbd_end != null)
                    {
                        sw.WriteLine("==== {0} END", unit_fbd_end);
                    }
                    if (unit_st_end?.Core != null)
                    {
                        sw.WriteLine("==== {0} END", this.FirstLine(unit_st_end));
                    }
                }
            }
        }

        /// <summary>
        /// 本函数仅用于反汇编打印文件的场合。
        /// </summary>
        /// <param name="st_obj"></param>
        /// <returns></returns>
        private string FirstLine(IStObject st_obj)
        {
            IStCore st_core = st_obj.Core;
            if(st_core == null)
            {
                return string.Empty;
            }

            // SafeSub takes the object's span of source text, and an empty span gives an empty
            // line.
            string substr = st_core.Code.SafeSub(st_obj.TextIndex, st_obj.TextLength);
            if (string.IsNullOrEmpty(substr))
            {
                return string.Empty;
            }
            // Only the first line of the ST source is printed, trimmed.
            int n_pos = substr.IndexOf('\n');
            if(n_pos >= 0)
            {
                substr = substr.SafeSub(0, n_pos);
            }
            substr = substr.Trim();
            return substr;
        }

        public IList<ILibThumbInfo> GetInitLibThumbInfoList(ILad lad)
        {
            List<ILibThumbInfo> libthumbinfos = new List<ILibThumbInfo>();
            DALad dalad = null;
            // A program that has no cache entry gets a new empty list, not null.
            if (!this.ladmap.TryGetValue((Lad)lad, out dalad))
            {
                return libthumbinfos;
            }
            // Only the Info of each init relink record is returned, in the context's order.
            libthumbinfos.AddRange(dalad.ExeCtx.InitTiRelinks.Select(relink => relink.Info));
            return libthumbinfos;
        }

        public IList<ILibThumbInfo> GetLibThumbInfoList(ILad lad)
        {
            List<ILibThumbInfo> libthumbinfos = new List<ILibThumbInfo>();
            DALad dalad = null;
            if (!this.ladmap.TryGetValue((Lad)lad, out dalad))
            {
                return libthumbinfos;
            }
            libthumbinfos.AddRange(dalad.ExeCtx.TiRelinks.Select(relink => relink.Info));
            return libthumbinfos;
        }

        protected void MBB_Initialize()
        {
            // The folder is downg/block under the application path. Directory.GetFiles throws when
            // it does not exist.
            string path = Path.Combine(App.Path, "downg", "block");
            this.mbbs.Clear();
            foreach(string filename in Directory.GetFiles(path))
            {
                // The extension check is case-sensitive, so a file ending in .BIN is not loaded.
                if(Path.GetExtension(filename) == ".bin")
                {
                    string binarist_tsk = filename;
                    // Every .bin file needs a companion file with .txt appended to its full name.
                    string binarist_ini = binarist_tsk + ".txt";

                    DAMachineBinaryBlock binarist_block = new DAMachineBinaryBlock();
                    // The binary is loaded before its text file, and the block is then keyed by
                    // the Name read from them.
                    binarist_block.LoadBin(binarist_tsk);
                    binarist_block.LoadTxt(binarist_ini);

                    this.mbbs.Add(binarist_block.Name, binarist_block);
                }
            }
            this.mbb_relies.Clear();
            foreach(DAMachineBinaryBlock block in this.mbbs.Values)
            {
                foreach(DAMachineBinaryBlockEntry entry in block.Entries)
                {
                    // An entry name may belong to only one block. A duplicate throws here.
                    this.mbb_relies.Add(entry.Name, block);
                }
            }
        }

        /// <summary>
        /// This patches an already written image: it appends every used block and rewrites each
        /// entry's stub as a branch into the block.
        /// </summary>
        public void MBB_EmergencyRepair(string binfile)
        {
            uint address = 0x08060000;
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                // File.OpenWrite keeps the existing image. Blocks are appended after it and stubs
                // are patched inside it.
                fs = File.OpenWrite(binfile);
                bw = new BinaryWriter(fs);

                if (!App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("StartAddress", out address))
                {
                    address = 0x08060000;
                }

                DAMachineCoder mcer = new DAMachineCoder();

                foreach (DAMachineBinaryBlock block in this.mbb_useds.Values)
                {
                    // Each used block is appended at the current end of the file. Its final
                    // address is StartAddress plus its file offset. For example, with a file
                    // length of 0x2000 and a start of 0x08060000, the block lands at 0x08062000.
                    fs.Position = fs.Length;
                    block.FinalAddress = (uint)(address + fs.Position);
                    bw.Write(block.Binary, 0, block.Binary.Length);

                    foreach (DAMachineBinaryBlockEntry entry in block.Entries)
                    {
                        DADetailThumb thumb = new DADetailThumb(Enum_DAThumb.B)
                        {
                            Operands =
                            {
                                string.Format("#{0}", (int)block.FinalAddress + entry.Address - entry.JumpFromAddress - 4)
                            }
                        };
                        thumb.Analyze();
                        DAMachineCode mc = new DAMachineCode(thumb);
                        mc.Size = 4;
                        mc.Address = entry.JumpFromAddress;
                        // The code is fixed at 4 bytes before it is written, so it fills exactly
                        // the stub slot that TryRelinkEabi reserved.
                        mcer.DetermineKeepSize(mc);
                        // The stub is written back in place inside the image. JumpFromAddress must
                        // lie at or above StartAddress, or the file position would be negative.
                        fs.Position = entry.JumpFromAddress - address;
                        mc.Write(bw);
                    }
                }
            }
            catch(Exception e)
            {
                // Errors are only logged. Blocks and stubs written before the failure stay in the
                // file.
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
        #endregion

        public int GetGlobalMemorySize(ILad lad)
        {
            // This builds and caches the program if needed, the same as GetOrCreate.
            return this.GetOrCreate(lad).GetGlobalMemorySize();
        }

        /// <summary>
        /// A network without a parent program uses no global memory.
        /// </summary>
        public int GetGlobalMemorySize(ILadNet net)
        {
            ILad lad = net.Parent;
            if (lad == null)
            {
                // For example, a network whose Parent is null reports 0 and builds nothing.
                return 0;
            }
            return this.GetOrCreate(lad).GetGlobalMemorySize(net);
        }

        public bool IsElementInitializeByProgram()
        {
            return DASystem.ElementInitializeInMain;
        }
    }
}
