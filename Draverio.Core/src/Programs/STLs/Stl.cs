/*
 * Holds the statement-list form of one ladder program: its nets are read through the owning Lad,
 * so Count and the indexer reach the ladder's own nets. It also stores those nets in version-3
 * file headers, keeps a display width equal to the widest net, and writes C source in two forms:
 * ToCFinal for the device and ToCSimu for the simulator. Both writers run in the same order: fill
 * global and local contexts from every unit, merge project-wide state when this is the main
 * program, write declarations, an init function, extern prototypes and the run function. Every
 * property setter raises PropertyChanging before the store and PropertyChanged after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

using Draverio.Common;

using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Files;

using Draverio.Core.Compile;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.HSCSs;
using Draverio.Core.Programs.SFCs;

using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;

using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.STLs
{
    public partial class Stl : IStl, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IQList<IStlNet>
    {
        public static bool IsInsertMode;

        /// <summary>
        /// Process-wide switch read only by ToCFinal: when set, the generated InitUserRegisters
        /// also writes the initial values of every used VIS list. ToCSimu writes those values
        /// whether or not this is set.
        /// </summary>
        public static bool InitUserRegistersEnabled;

        /// <summary>
        /// Process-wide switch read only by ToCFinal: when set, the generated InitUserRegisters
        /// also writes the stored data of every project unit whose extension is ILadExWritable.
        /// </summary>
        public static bool InitExUnitsEnabled;

        /// <summary>
        /// Owning project; it supplies Device, VIS, breakpoint counters and the list of all
        /// programs that the main program's code refers to.
        /// </summary>
        Project parent;

        /// <summary>
        /// Ladder program whose nets this view exposes; Count and the indexer both return 0 or null
        /// while it is null.
        /// </summary>
        Lad lad;

        Fbd fbd;

        bool ismodified;

        /// <summary>
        /// ToCFinal and ToCSimu write nothing unless this is true.
        /// </summary>
        bool isaccepted;

        int width;

        /// <summary>
        /// Set by IvNetWidth0 when the net about to change had the same width as this view, so
        /// IvNetWidth1 knows the widest net may have shrunk.
        /// </summary>
        bool ishitwidth;
    }
}

namespace Draverio.Core.Programs.STLs
{
    public partial class Stl : IStl
    {
        /// <summary>
        /// Parent is taken from the ladder, so a null ladder leaves both null. Width starts at
        /// MinWidth, which is a shared setting rather than a per-instance value.
        /// </summary>
        public Stl(Lad _lad)
        {
            parent = _lad?.Parent;
            lad = _lad;
            fbd = null;
            width = MinWidth;
        }

        /// <summary>
        /// Drops every event subscriber and the three references. The ladder, project and diagram
        /// themselves are left untouched.
        /// </summary>
        public void Dispose()
        {
            PropertyChanging = null;
            PropertyChanged = null;

            parent = null;
            lad = null;
            fbd = null;
        }

        public Project Parent
        {
            set
            {
                _SetParent(value);
            }
            get
            {
                return parent;
            }
        }
        /// <summary>
        /// The setter casts, so assigning an IProject that is not a Project throws
        /// InvalidCastException. The Lad and Fbd interface properties below behave the same way.
        /// </summary>
        IProject IStl.Parent
        {
            get => Parent;
            set => Parent = (Project)value;
        }

        public Lad Lad
        {
            set
            {
                _SetLad(value);
            }
            get
            {
                return lad;
            }
        }
        ILad IStl.Lad
        {
            get => Lad;
            set => Lad = (Lad)value;
        }

        public Fbd Fbd
        {
            set
            {
                _SetFbd(value);
            }
            get
            {
                return fbd;
            }
        }
        IFbd IStl.Fbd
        {
            get => Fbd;
            set => Fbd = (Fbd)value;
        }

        public bool IsModified
        {
            set
            {
                _SetIsModified(value);
            }
            get
            {
                return ismodified;
            }
        }

        public bool IsAccepted
        {
            set
            {
                _SetIsAccepted(value);
            }
            get
            {
                return isaccepted;
            }
        }

        public int Width
        {
            set
            {
                _SetWidth(value);
            }
            get
            {
                return width;
            }
        }

        /// <summary>
        /// The four size limits live in App.MC.GS, so setting one on any Stl changes it for every
        /// instance.
        /// </summary>
        public int MinWidth
        {
            set
            {
                App.MC.GS.StlMinWidth = value;
            }
            get
            {
                return App.MC.GS.StlMinWidth;
            }
        }

        public int MaxWidth
        {
            set
            {
                App.MC.GS.StlMaxWidth = value;
            }
            get
            {
                return App.MC.GS.StlMaxWidth;
            }
        }

        public int MinHeight
        {
            set
            {
                App.MC.GS.StlMinHeight = value;
            }
            get
            {
                return App.MC.GS.StlMinHeight;
            }
        }

        public int MaxHeight
        {
            set
            {
                App.MC.GS.StlMaxHeight = value;
            }
            get
            {
                return App.MC.GS.StlMaxHeight;
            }
        }

        public IDevice Device => parent?.Device;

        public bool IsRT1061 => Device?.IsRT1061 ?? false;

        public bool IsHPM => Device?.IsHPM ?? false;

        /// <summary>
        /// Mirrors the ladder's net count, so adding or removing ladder nets changes this view with
        /// no separate bookkeeping.
        /// </summary>
        public int Count => lad?.Count ?? 0;

        /// <summary>
        /// Returns the StlNet attached to ladder net id; null when there is no ladder or the ladder
        /// returns no net.
        /// </summary>
        public IStlNet this[int id] => lad?[id]?.StlNet;

        /// <summary>
        /// Raises both events on every call, even when the value does not change; the other _Set
        /// methods below work the same way.
        /// </summary>
        protected void _SetParent(Project value)
        {
            IvProp0("Parent");
            parent = value;
            IvProp1("Parent");
        }

        protected void _SetLad(Lad value)
        {
            IvProp0("Lad");
            lad = value;
            IvProp1("Lad");
        }

        protected void _SetFbd(Fbd value)
        {
            IvProp0("Fbd");
            fbd = value;
            IvProp1("Fbd");
        }

        protected void _SetIsModified(bool value)
        {
            IvProp0("IsModified");
            ismodified = value;
            IvProp1("IsModified");
        }

        protected void _SetIsAccepted(bool value)
        {
            IvProp0("IsAccepted");
            isaccepted = value;
            IvProp1("IsAccepted");
        }

        protected void _SetWidth(int value)
        {
            IvProp0("Width");
            width = value;
            IvProp1("Width");
        }

        /// <summary>
        /// Allocates every net header in a first pass and only then writes the nets into them. Load
        /// finds header i by starting at lpNets and adding each earlier header's HeaderSize, so the
        /// net headers are expected to sit one after another. With zero nets, lpNets is written as
        /// -1.
        /// </summary>
        public void Save(StlHeader_V3 hd)
        {
            var header = new LocatedFileHeader[Count];
            for (int i = 0; i < Count; i++)
            {
                header[i] = FileFormat.AllocHeader(FileHeaderTypes.StlNet, -1);
            }
            hd.dwNetCount = Count;
            hd.lpNets = header.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < Count; i++)
            {
                var stlnet = (StlNet)this[i];
                var hd_stlnet = (StlNetHeader_V3)header[i].Header;
                stlnet.Save(hd_stlnet);
            }
        }

        /// <summary>
        /// Loads only the first min(Count, dwNetCount) nets. For example, with 5 nets in the
        /// program and dwNetCount 3, nets 0 to 2 are loaded, and nets 3 and 4 keep their current
        /// state. Headers beyond the program's net count are ignored.
        /// </summary>
        public void Load(StlHeader_V3 hd)
        {
            int lpHeader = hd.lpNets;
            for (int i = 0; i < Count; i++)
            {
                if (i >= hd.dwNetCount)
                {
                    break;
                }
                var stlnet = (StlNet)this[i];
                var hd_stlnet = (StlNetHeader_V3)FileFormat.GetHeader(lpHeader, FileHeaderTypes.StlNet);
                stlnet.Load(hd_stlnet);
                lpHeader += hd_stlnet.HeaderSize;
            }
        }

        /// <summary>
        /// Starts from MinWidth and takes the largest net width. For example, with MinWidth 200 and
        /// nets of widths 150 and 320, the width becomes 320; with no nets it becomes 200.
        /// </summary>
        protected void _UpdateWidth()
        {
            int r = MinWidth;
            for (int i = 0; i < Count; i++)
            {
                var net = this[i];
                r = Math.Max(r, net.Width);
            }
            _SetWidth(r);
        }

        /// <summary>
        /// Returns null without writing when the program is not accepted. Otherwise it writes to a
        /// dated name built from "prog" and ".c" and returns that name.
        /// </summary>
        public string ToCFinal()
        {
            if (!IsAccepted)
            {
                return null;
            }
            var filename = FileHelper.GetDatedFileName("prog", ".c");
            ToCFinal(filename);
            return filename;
        }

        /// <summary>
        /// Raw sw.Write calls and CCodeBuilder calls below append to the same writer, so the order
        /// of these calls is the order of the text in the generated C file.
        /// </summary>
        public void ToCFinal(string filename)
        {
            if (!IsAccepted)
            {
                return;
            }
            var dirname = Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname))
            {
                Directory.CreateDirectory(dirname);
            }
            var sw = new StreamWriter(filename, false);
            var cb = new CCodeBuilder(this, sw);
            var gtx = new CGlobalContext();
            var ltx = new CLocalContext();
            var vis = parent.VIS;
            // Falls back to the device of the project held in App.MC.Pro when Parent is null.
            var device = Parent?.Device ?? App.MC.Pro?.Device;
            var cpu = device?.Cpu;

            cb.IsSimu = false;

            // Reserves global bit 0 before any unit claims slots. Non-main programs later name it
            // with GetGlobalBit(0) to hold the previous enable state for falling-edge detection.
            gtx.BitCount++;

            // Each unit first registers what it needs in gtx and ltx. Its StackIndex is then read
            // from ltx after its own registration, and BackLogic is set to Last as a default.
            for (int i = 0; i < Count; i++)
            {
                var net = this[i];
                for (int j = 0; j < net.Count; j++)
                {
                    var unit = net[j];
                    // At j = 0 this asks the net for index -1; the null check below handles a null
                    // result.
                    var backunit = net[j - 1];

                    unit.InitGtxFinal(gtx);
                    unit.InitLtxFinal(ltx);

                    unit.StackIndex = ltx.StackIndex;
                    unit.BackLogic = Enum_StlLogicType.Last;

                    // When the stack depth drops by exactly one from the previous unit, the load
                    // entry at the new depth gets this unit's logic type. For example, a previous
                    // unit at depth 3 followed by this one at depth 2 sets
                    // StackLoads[2].BackLogic, provided at least 3 loads exist.
                    if (backunit != null && unit.StackIndex == (backunit.StackIndex - 1) && unit.StackIndex < ltx.StackLoads.Count())
                    {
                        ltx.StackLoads[unit.StackIndex].BackLogic = unit.Type.Logic;
                    }
                }
            }
            // SFC units take part in the same context setup, so their globals and locals are
            // declared along with the nets.
            if (lad.Sfc != null)
            {
                foreach (var unit in lad.Sfc.GetAll())
                {
                    unit.InitGtxFinal(gtx);
                    unit.InitLtxFinal(ltx);
                }
            }
            // For the main program, a clone runs global setup over every program, including this
            // one again. Only HasIST, the counter tables, the STL usage table and the constant
            // strings are copied back. The main file therefore defines the shared state used
            // anywhere in the project, while its own BitCount and WordCount still count only its
            // own units.
            if (Lad.IsMain)
            {
                var gtx0 = gtx.Clone();
                for (int i = 0; i < parent.LadCount; i++)
                {
                    var lad = parent.GetLad(i);
                    var stl = lad.Stl;
                    for (int j = 0; j < stl.Count; j++)
                    {
                        var net = stl[j];
                        for (int k = 0; k < net.Count; k++)
                        {
                            net[k].InitGtxFinal(gtx0);
                        }
                    }
                    if (lad.Sfc != null)
                    {
                        foreach (var unit in lad.Sfc.GetAll())
                        {
                            unit.InitGtxFinal(gtx0);
                        }
                    }
                }
                gtx.HasIST = gtx0.HasIST;
                Array.Copy(gtx0.CtdUsed, gtx.CtdUsed, gtx.CtdUsed.Length);
                Array.Copy(gtx0.CtdValue, gtx.CtdValue, gtx.CtdValue.Length);
                Array.Copy(gtx0.StlUsed, gtx.StlUsed, gtx.StlUsed.Length);
                gtx.ConstStrings.Clear();
                foreach (var text in gtx0.ConstStrings)
                {
                    gtx.ConstStrings.Add(text);
                }
            }
            cb.Gtx = gtx;
            cb.Ltx = ltx;

            sw.Write("#include <stdint.h>\r\n");
            sw.Write("#include <stdlib.h>\r\n");
            sw.Write("#include <math.h>\r\n");
            sw.Write("#include \"downlib.h\"\n");
            sw.Write("#include \"downf.h\"\r\n");
            sw.Write("#include \"downc.h\"\n");
            sw.Write("#define likely(x) __builtin_expect(!!(x),1)\r\n");
            sw.Write("#define unlikely(x) __builtin_expect(!!(x),0)\r\n");

            // With a traditional CPU set for online download, every variable the main file defines
            // is prefixed with ladder_variable, so GCC places it in the section of that name.
            if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
            {
                sw.Write("#define SECTION(x)         __attribute__((section(x)))\n");
                sw.Write("#define ladder_variable    SECTION(\"ladder_variable\")\n");
            }

            // RT1061 and HPM targets use one int8_t per bit. Other targets pack bits into 32-bit
            // words: ceil(BitCount/32) words, so BitCount 32 gives (31/32)+1 = 1 word and BitCount
            // 33 gives 2 words. The _global pointer to them is set in the init function.
            if (gtx.BitCount > 0)
            {
                if (IsRT1061 || IsHPM)
                {
                    if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                    {
                        sw.Write("ladder_variable\n");
                    }
                    sw.Write("static int8_t _global[{0}];\n", gtx.BitCount);
                }
                else
                {
                    if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                    {
                        sw.Write("ladder_variable\n");
                    }
                    sw.Write("static uint32_t GlobalMemory[{0}];\n", ((gtx.BitCount - 1) / 32 + 1));
                    if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                    {
                        sw.Write("ladder_variable\n");
                    }
                    sw.Write("static volatile uint32_t* _global;\n");
                }
            }

            if (gtx.WordCount > 0)
            {
                if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                {
                    sw.Write("ladder_variable\n");
                }
                sw.Write("static int16_t _global16[{0}];\n", gtx.WordCount);
            }

            // Shared state follows one rule from here on: the main program defines it, and every
            // other program only declares it extern.
            if (gtx.HasIST)
            {
                if (Lad.IsMain)
                {
                    if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                    {
                        sw.Write("ladder_variable\n");
                    }
                    sw.Write("int8_t _ist_last;\n");
                }
                else
                {
                    sw.Write("extern int8_t _ist_last;\n");
                }
            }
            // On HPM even the main program only declares _stlrst extern, so it is not defined in
            // any generated file.
            if (Lad.IsMain && !IsHPM)
            {
                if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                {
                    sw.Write("ladder_variable\n");
                }
                sw.Write("int32_t _stlrst[32];\n");
            }
            else
            {
                sw.Write("extern int32_t _stlrst[];\n");
            }
            if (Lad.IsMain)
            {
                if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                {
                    sw.Write("ladder_variable\n");
                }
                sw.Write("int32_t _iter;\n");
            }
            else
            {
                sw.Write("extern int32_t _iter;\n");
            }
            // Counter indexes below 200 get 16-bit shadows and the rest get 32-bit ones. For
            // example, _ctd_199 is int16_t and _ctd_200 is int32_t.
            for (int i = 0; i < gtx.CtdUsed.Length; i++)
            {
                if (gtx.CtdUsed[i])
                {
                    var type = i < 200 ? "int16_t" : "int32_t";
                    if (Lad.IsMain)
                    {
                        if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                        {
                            sw.Write("ladder_variable\n");
                        }
                        sw.Write("{1} _ctd_{0};\n", i, type);
                    }
                    else
                    {
                        sw.Write("extern {1} _ctd_{0};\n", i, type);
                    }
                }
            }
            if (Lad.IsMain)
            {
                if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                {
                    sw.Write("ladder_variable\n");
                }
                sw.Write("float _buffer[20];\n");
            }
            else
            {
                sw.Write("extern float _buffer[];\n");
            }
            if (Lad.IsMain)
            {
                if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                {
                    sw.Write("ladder_variable\n");
                }
                sw.Write("float _output_a[64];\n");
                if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                {
                    sw.Write("ladder_variable\n");
                }
                sw.Write("void* _output;\n");
            }
            else
            {
                sw.Write("extern float _output_a[];\n");
                sw.Write("extern void* _output;\n");
            }
            sw.Write("extern int32_t _stl_flag;\n");
            sw.Write("extern void IST_ClearState();\n");
            sw.Write("extern void IST_ClearOutput();\n");
            sw.Write("extern void CRST(int16_t start, int16_t count);\n");

            if (Lad.IsMain)
            {
                if (cpu != null && cpu.Tranditional && cpu.OnlineDownloadInTranditional)
                {
                    sw.Write("ladder_variable\n");
                }
                sw.Write("uint32_t _hscshash = 0;\n");
            }
            // The main program defines every constant string found in the project through the
            // merged gtx. Another program declares extern only the strings its own ShowAsString or
            // UIN arguments use, collected in a HashSet so each appears once. Both sides name the
            // array with ToCConstStringVar on the same text.
            if (Lad.IsMain)
            {
                foreach (var text in gtx.ConstStrings)
                {
                    var v = CCodeBuilder.ToCConstStringVar(text);
                    var s = CCodeBuilder.ToCConstStringInput(text);
                    sw.Write("const char {0}[] = \"{1}\";\n", v, s);
                }
            }
            else
            {
                var textsS = new HashSet<string>();
                for (int i = 0; i < Count; i++)
                {
                    var net = this[i];
                    if (net != null)
                    {
                        for (int j = 0; j < net.Count; j++)
                        {
                            var unit = net[j];
                            if (unit != null)
                            {
                                for (int k = 0; k < unit.Count; k++)
                                {
                                    var val = unit[k];
                                    if (val != null)
                                    {
                                        if (val.Type.Ex == Enum_ILadValTypeEx.ShowAsString
                                         || val.Type.Ex == Enum_ILadValTypeEx.UIN)
                                        {
                                            if (val.IsConstString)
                                            {
                                                textsS.Add(val.GetText());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                foreach (var text in textsS)
                {
                    var v = CCodeBuilder.ToCConstStringVar(text);
                    sw.Write("extern const char {0}[];\n", v);
                }
            }

            // The main file declares each other program's init function, with a comment naming it,
            // so its own init can call them.
            if (Lad.IsMain)
            {
                for (int i = 0; i < parent.LadCount; i++)
                {
                    var lad = parent.GetLad(i);
                    if (!lad.IsMain)
                    {
                        sw.Write("// Name={0} KeyId={1}\n", lad.Name, lad.KeyID);
                        sw.Write("extern void {0}();\n", lad.CInit);
                    }
                }
            }

            /// 函数部分
            var hscs_entries = new List<string>();
            // Only the main program collects HSCS call entries, which also writes their
            // prototypes. Other programs write the header comment with an empty list.
            if (Lad.IsMain)
            {
                im(sw, hscs_entries);
            }
            sw.Write("// All HSCS entries\n");
            foreach (var hscs_entry in hscs_entries)
            {
                sw.Write("extern void {0}();\n", hscs_entry);
            }
            // Puts the init function into the section named by the CPU property CSection_ClearEdge
            // for the main program, or CSection_SubRoutines for any other. No attribute is written
            // when the property is absent.
            if (cpu != null)
            {
                var cs_prop = "CSection_ClearEdge";
                string cs = null;
                if (!Lad.IsMain)
                {
                    cs_prop = "CSection_SubRoutines";
                }
                if(cpu.Properties.TryGet(cs_prop, out cs))
                {
                    sw.Write("__attribute__((section(\"{0}\")))\n", cs);
                }
            }
            sw.Write("void {0}(){1}\n", lad.CInit, "{");

            // Main init: resets IST state, points _output at _output_a, and folds the address of
            // every HSCS entry into _hscshash by XOR. It then sets the stack limit, calls
            // InitUserRegisters on HPM, clears _stlrst and calls every other program's init.
            if (Lad.IsMain)
            {
                if (gtx.HasIST)
                {
                    sw.Write("DWord[8048] = 0;\n");
                    sw.Write("_ist_last = 0;\n");
                }
                sw.Write("_output = (void*)(&_output_a[0]);\n");
                sw.Write("_hscshash = 0;\n");
                foreach (var e in hscs_entries)
                {
                    sw.Write("_hscshash = (_hscshash ^ (uint32_t)({0}));\n", e);
                }                
                sw.Write("SetStackLimit({0});\n", Device.CStackLimit);
                if (device.IsHPM)
                {
                    sw.Write("InitUserRegisters();\n");
                }
                sw.Write("for (_iter = 0; _iter < 32; _iter++) _stlrst[_iter] = 0;\n");
                for (int i = 0; i < parent.LadCount; i++)
                {
                    var lad = parent.GetLad(i);
                    if (!lad.IsMain)
                    {
                        sw.Write("{0}();\n", lad.CInit);
                    }
                }
                // Visits every ladder unit in the project so bc0 can write constant MOV values
                // into init; the net callback is deliberately empty.
                App.MC.Pro.ForEachLadUnit((_unit) =>
                {
                    bc0(_unit, sw, cb);
                },
                (_net) =>
                {
                });
            }
            // Every program clears its own globals at init. Non-RT1061/HPM targets also derive the
            // _global pointer from the address of GlobalMemory using the address formula written
            // here.
            if (gtx.BitCount > 0)
            {
                if (!IsRT1061 && !IsHPM)
                {
                    sw.Write("for (_iter = 0 ; _iter < {0:d}; _iter++) GlobalMemory[_iter] = 0;\n", (gtx.BitCount - 1) / 32 + 1);
                    sw.Write("_global = (volatile uint32_t*)(0x22000000 + ((((uint32_t)GlobalMemory - 0x20000000)) << 5));\n");
                }
                else
                {
                    sw.Write("for (_iter = 0 ; _iter < {0:d}; _iter++) _global[_iter] = 0;\n", gtx.BitCount);
                }
            }
            if (gtx.WordCount > 0)
            {
                sw.Write("for (_iter = 0 ; _iter < {0:d} ; _iter++) _global16[_iter] = 0;\n", gtx.WordCount);
            }
            sw.Write("}\n");
            // Each call extern takes uint8_t first, followed by the C type of every non-null
            // argument from index 1. For example, an extern with Count 3 and both arguments
            // present gives "extern void name(uint8_t,T1,T2);".
            foreach (var extern0 in ltx.Externs)
            {
                var line = new StringBuilder();
                line.Append("extern ");
                line.Append("void ");
                line.Append(extern0.CallName);
                line.Append("(uint8_t");
                for (int j = 1; j < extern0.Count; j++)
                {
                    if (extern0[j] != null)
                    {
                        line.Append(",");
                        line.Append(extern0[j].ToCType(cb, null));
                    }
                }
                line.Append(");");
                sw.WriteLine(line);
            }
            // Attach externs take no parameters in the target output; ToCSimu declares them with a
            // single uint8_t.
            foreach (var extern0 in ltx.ExternAttachs)
            {
                var line = new StringBuilder();
                line.Append("extern ");
                line.Append("void ");
                line.Append(extern0.CallName);
                line.Append("(");
                line.Append(");");
                sw.WriteLine(line);
            }
            // Chooses the run function's section: CSection_RunLadder for the main program,
            // CSection_SubRoutines for others.
            if (cpu != null)
            {
                var cs_prop = "CSection_RunLadder";
                string cs = null;
                if (!Lad.IsMain)
                {
                    cs_prop = "CSection_SubRoutines";
                }
                if(cpu.Properties.TryGet(cs_prop, out cs))
                {
                    sw.Write("__attribute__((section(\"{0}\")))\n", cs);
                }
            }
            // Opens the run function; the matching Leave after the body closes it, so every Enter
            // below must be paired before that point.
            cb.Enter(Enum_ICLevelContext.Function, lad.ToCFunctionHeader());
            cb.WriteLine();
            cb.WriteLocal(Lad);
            // The main program starts stack tracking. Other programs, except interrupt programs,
            // return at once when CheckStack(0) is true.
            if (Lad.IsMain)
            {
                sw.Write("InitStackStart();\n");
            }
            else if (!Lad.IsITR)
            {
                sw.Write("if (CheckStack(0)) return;\n");
            }

            // A non-main program detects the enable falling edge: enable_falling is the previous
            // enable (global bit 0) AND NOT the current one, and bit 0 is then updated. Inside
            // that branch each used net's units write their reset code, with enable locked false
            // while they do.
            if (!Lad.IsMain)
            {
                var v0_en = "enable";
                var g0_en = cb.GetGlobalBit(0);
                var enable = "enable_falling";
                // BitIndex is advanced once after slot 0 has been named above.
                gtx.BitIndex++;
                sw.WriteLine("uint8_t {0} = (({1})&&!({2}));", enable, g0_en, v0_en);
                sw.WriteLine("{0} = {1};\n", g0_en, v0_en);
                cb.Enter(Enum_ICLevelContext.If, enable);
                cb.LockEnable(false);
                for (int i = 0; i < Count; i++)
                {
                    var net = this[i];
                    if (net?.LadNet != null && net.LadNet.IsUsed)
                    {
                        for (int j = 0; j < net.Count; j++)
                        {
                            var unit = net[j];
                            if (unit != null)
                            {
                                unit.ToCReset(cb);
                            }
                        }
                    }
                }
                cb.UnlockEnable();
                cb.Leave();
            }
            if (lad.IsMain)
            {
                sw.WriteLine("MBit[8026] = ((_stl_flag & 0x40) != 0);");
            }
            if (lad.IsMain)
            {
                // The call to _stl_reset_status is written through an immediate Enter/Leave pair
                // of the Call context.
                cb.Enter(Enum_ICLevelContext.Call, "_stl_reset_status(");
                cb.Leave();
            }

            // Every non-main body runs only while enable is true; the matching Leave follows the
            // unit code.
            if (!lad.IsMain)
            {
                cb.Enter(Enum_ICLevelContext.If, "enable");
            }
            // Steps go first, each marked with a fresh tick. The grid pass then writes only the
            // transitions not already marked, so no unit is written twice.
            if (lad.Sfc != null)
            {
                var sfc0 = lad.Sfc;
                // A fresh tick means marks left on units by earlier generation runs never match,
                // so no clearing pass is needed.
                var tick = App.MC.CreateTick();
                var steps = sfc0.Steps;

                for (int i = 0; i < steps.Count(); i++)
                {
                    var unit = steps[i];
                    if (unit != null)
                    {
                        unit.Tick0 = tick;
                        unit.ToCFinal(cb);
                    }
                }
                // Scans the grid row by row, left to right, and writes only transition cells;
                // other cell types are skipped here.
                for (int j = 0; j < sfc0.Height; j++)
                {
                    for (int i = 0; i < sfc0.Width;i++)
                    {
                        var unit = sfc0[i, j];
                        if (unit != null && unit.Tick0 != tick && unit.Type.E == Enum_SfcType.Tran)
                        {
                            unit.Tick0 = tick;
                            unit.ToCFinal(cb);
                        }
                    }
                }
            }
            else /// 计算语句
            {
                // After a PUSHSTOP, every POP-family unit until the next POPNTOP is added to
                // gtx.Stlkeepfalseunits, and each PUSHSTOP empties the list. The flag persists
                // across net boundaries. For example, PUSHSTOP, LD, POPD, POPNTOP, POPD leaves
                // only the first POPD in the list.
                bool is_push_stop = false;
                for (int i = 0; i < Count; i++)
                {
                    var net = this[i];
                    if (net?.LadNet != null && net.LadNet.IsUsed)
                    {
                        for (int j = 0; j < net.Count; j++)
                        {
                            var unit = net[j];

                            if (is_push_stop)
                            {
                                switch ((Enum_StlOpCode)unit.Type.E)
                                {
                                    case Enum_StlOpCode.POPU:
                                    case Enum_StlOpCode.POPUM:
                                    case Enum_StlOpCode.POPUN:
                                    case Enum_StlOpCode.POPD:
                                    case Enum_StlOpCode.POPB:
                                    case Enum_StlOpCode.POPBU:
                                    case Enum_StlOpCode.POPBD:
                                    case Enum_StlOpCode.POPBL:
                                    case Enum_StlOpCode.POPBG:
                                    case Enum_StlOpCode.POPBGE:
                                    case Enum_StlOpCode.POPBE:
                                    case Enum_StlOpCode.POPBNE:
                                    case Enum_StlOpCode.POPBLE:
                                    case Enum_StlOpCode.POPF:
                                        {
                                            gtx.Stlkeepfalseunits.Add(unit);
                                            break;
                                        }
                                }
                            }
                            if ((Enum_StlOpCode)unit.Type.E == Enum_StlOpCode.PUSHSTOP)
                            {
                                gtx.Stlkeepfalseunits.Clear();
                                if (!is_push_stop)
                                {
                                    is_push_stop = true;
                                }
                            }
                            if ((Enum_StlOpCode)unit.Type.E == Enum_StlOpCode.POPNTOP)
                            {
                                is_push_stop = false;
                            }
                            // The list is updated before the unit's own ToCFinal runs, so a POP
                            // unit inside a PUSHSTOP range is already listed when it writes its
                            // code.
                            unit.ToCFinal(cb);
                        }
                    }
                }
            }
            if (!lad.IsMain)
            {
                cb.Leave();
            }
            cb.Leave();

            // The main file also defines InitUserRegisters. It sets the SBit of every Start step
            // in any program's SFC, then writes VIS values and writable extension data when the
            // static switches allow.
            if (Lad.IsMain)
            {
                sw.Write("void InitUserRegisters()\n{\n");
                for (int i = 0; i < parent.LadCount; i++)
                {
                    var lad = parent.GetLad(i);
                    if (lad.Sfc != null)
                    {
                        for (int j = 0; j < lad.Sfc.Steps.Count(); j++)
                        {
                            var unit = lad.Sfc.Steps[j];
                            if (unit != null && unit.Type.E == Enum_SfcType.Start)
                            {
                                cb.WriteLine("SBit[{0}] = 1;", unit.Arg0);
                            }
                        }
                    }
                }
                if (InitUserRegistersEnabled)
                {
                    for (int i = 0; i < vis.Count; i++)
                    {
                        var list = vis[i];
                        if (list.IsUsed)
                        {
                            for (int j = 0; j < list.Count; j++)
                            {
                                list[j].ToCCode(cb);
                            }
                        }
                    }
                }
                if (InitExUnitsEnabled)
                {
                    var exws = App.MC.Pro.ExwUnits
                        .Select((_unit) => _unit.Ex as ILadExWritable)
                        .Where((_exw) => _exw != null)
                        .ToList();
                    foreach (var exw in exws)
                    {
                        foreach (var item in exw.GetWrites())
                        {
                            // A BOOL store expands each data byte into 8 bit assignments, least
                            // significant bit first. For example, Idx 10 with Data[0] = 0x05
                            // writes Bit[10] = 1, Bit[11] = 0, Bit[12] = 1 and zeros up to
                            // Bit[17].
                            var dtype = item.Store.Bas.DefaultDataType;
                            if (dtype?.E == Enum_IValDataType.BOOL)
                            {
                                for (int j = 0; j < item.Data.Length; j++)
                                {
                                    for (int k = 0; k < 8; k++)
                                    {
                                        sw.Write("{0}Bit[{1}] = {2};\n", item.Store.Bas, item.Store.Idx + j * 8 + k, (item.Data[j] >> k) & 1);
                                    }
                                }
                            }
                            else
                            {
                                // Other stores pair bytes little-endian into 16-bit words at Idx +
                                // j/2. For example, Idx 100 with Data {0x34, 0x12, 0x56} writes
                                // Word[100] = 0x1234. The odd last byte 0x56 goes only into the
                                // first byte of Word[101] through a char pointer, leaving the
                                // other byte of that word unchanged.
                                for (int j = 0; j < item.Data.Length; j += 2)
                                {
                                    if (j + 1 >= item.Data.Length)
                                    {
                                        sw.Write("*((char*)(&{0}Word[{1}])) = 0x{2:X2};\n", item.Store.Bas, item.Store.Idx + j / 2, item.Data[j]);
                                    }
                                    else
                                    {
                                        sw.Write("{0}Word[{1}] = 0x{2:X4};\n", item.Store.Bas, item.Store.Idx + j / 2, item.Data[j] + ((uint)item.Data[j + 1] << 8));
                                    }
                                }
                            }
                        }
                    }
                }
                sw.Write("}\n");
            }

            // The contexts are detached before the builder is closed, so the builder holds no
            // context once output ends.
            cb.Ltx = null;
            cb.Gtx = null;
            cb.Close();

            // Collects HSCS call entries from units in used nets that belong to a Lad. Every Call
            // item adds its entry name to l, duplicates included, since each entry is both
            // declared and hashed. The prototype set is per unit, so the same header can be
            // written once per unit; C accepts repeated identical extern declarations.
            void im(StreamWriter w, List<string> l)
            {
                parent.ForEachLadUnit(_unit =>
                {
                    if (_unit.Parent == null)
                    {
                        return;
                    }
                    if (!_unit.Parent.IsUsed)
                    {
                        return;
                    }
                    if (!(_unit.Ex is HSCS hscs))
                    {
                        return;
                    }
                    if (!(_unit.Parent.Parent is Lad))
                    {
                        return;
                    }
                    var hashset = new HashSet<string>();
                    foreach (HSCSItem item in hscs.Items)
                    {
                        if (item.Operation?.E == Enum_HSCSOperation.Call && item.Call != null)
                        {
                            string entry = item.Call.ToCName(item);
                            l.Add(entry);
                            if (!hashset.Contains(item.Call.ToCFunctionHeader()))
                            {
                                w.Write("extern ");
                                w.Write(item.Call.ToCFunctionHeader());
                                w.Write(";\n");
                                hashset.Add(item.Call.ToCFunctionHeader());
                            }
                        }
                    }
                },
                null);
            }
            // Writes init code for MOV units in used nets whose source is a constant and whose
            // destination is not in the project's Hold set. Only 2- and 4-byte destinations are
            // handled; other sizes write nothing. For example, a 16-bit destination with constant
            // 0x12345 is masked to 0x2345.
            void bc0(ILadUnit _unit, StreamWriter w, CCodeBuilder _cb)
            {
                if ((_unit?.Type?.E) != Enum_ILadUnitType.MOV)
                {
                    return;
                }
                if (_unit?.Parent == null)
                {
                    return;
                }
                if (!_unit.Parent.IsUsed)
                {
                    return;
                }
                var s0 = ((IMonitorViewportElement)_unit[0])?.Store;
                var s1 = ((IMonitorViewportElement)_unit[1])?.Store;
                if (s0 == null)
                {
                    return;
                }
                if (s1 == null)
                {
                    return;
                }
                if (!_unit[1].IsConst)
                {
                    return;
                }
                if (App.MC.Pro.Para.Hold.Contains(s0))
                {
                    return;
                }
                string ss_base = s0.ToCBase();
                string ss_index = s0.ToCIndexFromBase();
                string ss_text = string.Format("{0}[{1}]", ss_base, ss_index);

                if (s0.Dat.SizeOf == 2)
                {
                    _cb.WriteLine("*((uint16_t*)(&{0})) = 0x{1:X4};",
                                    ss_text,
                                    s1.GetUInt() & 0xffff);
                }
                else if (s0.Dat.SizeOf == 4)
                {
                    _cb.WriteLine("*((uint32_t*)(&{0})) = 0x{1:X8};",
                                    ss_text,
                                    s1.GetUInt());
                }
            }
        }

        /// <summary>
        /// Simulator form of ToCFinal with the same context setup and merge. The differences are:
        /// no reserved bit 0, breakpoint IDs assigned to units, simulator headers, locally defined
        /// IST stubs and CRST, counters seeded in init, VIS and start steps always written in init,
        /// and the body wrapped in em.CallEnter/CallLeave. There is also no enable edge or reset
        /// code for other programs.
        /// </summary>
        public void ToCSimu(string filename)
        {
            if (!IsAccepted)
            {
                return;
            }
            var dirname = Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname))
            {
                Directory.CreateDirectory(dirname);
            }
            var sw = new StreamWriter(filename, false);
            var cb = new CCodeBuilder(this, sw);
            var gtx = new CGlobalContext();
            var ltx = new CLocalContext();

            // Tells the builder to produce simulator code for every unit written below.
            cb.IsSimu = true;

            for (int i = 0; i < Count; i++)
            {
                var net = this[i];
                for (int j = 0; j < net.Count; j++)
                {
                    var unit = net[j];
                    var backunit = net[j - 1];

                    unit.InitGtxSimu(gtx);
                    unit.InitLtxSimu(ltx);

                    unit.StackIndex = ltx.StackIndex;
                    unit.BackLogic = Enum_StlLogicType.Last;

                    if (backunit != null && unit.StackIndex == (backunit.StackIndex - 1) && unit.StackIndex < ltx.StackLoads.Count())
                    {
                        ltx.StackLoads[unit.StackIndex].BackLogic = unit.Type.Logic;
                    }
                }
            }
            if (lad.Sfc != null)
            {
                foreach (var unit in lad.Sfc.GetAll())
                {
                    unit.InitGtxSimu(gtx);
                    unit.InitLtxSimu(ltx);
                }
            }
            if (Lad.IsMain)
            {
                var gtx0 = gtx.Clone();
                for (int i = 0; i < parent.LadCount; i++)
                {
                    var lad = parent.GetLad(i);
                    var stl = lad.Stl;
                    for (int j = 0; j < stl.Count; j++)
                    {
                        var net = stl[j];
                        for (int k = 0; k < net.Count; k++)
                        {
                            net[k].InitGtxSimu(gtx0);
                        }
                    }
                    if (lad.Sfc != null)
                    {
                        foreach (var unit in lad.Sfc.GetAll())
                        {
                            unit.InitGtxSimu(gtx0);
                        }
                    }
                }
                gtx.HasIST = gtx0.HasIST;
                Array.Copy(gtx0.CtdUsed, gtx.CtdUsed, gtx.CtdUsed.Length);
                Array.Copy(gtx0.CtdValue, gtx.CtdValue, gtx.CtdValue.Length);
                Array.Copy(gtx0.StlUsed, gtx.StlUsed, gtx.StlUsed.Length);
                gtx.ConstStrings.Clear();
                foreach (var text in gtx0.ConstStrings)
                {
                    gtx.ConstStrings.Add(text);
                }


            }
            cb.Gtx = gtx;
            cb.Ltx = ltx;


            // Breakpoint IDs come from the project's running counter, which this method only
            // increases, so ranges follow on across programs. For example, with the counter at 10
            // and a net of three units with a LadUnit plus one without, the IDs are 10, 11 and 12,
            // the net's BPIDCount is 3 and the counter ends at 13.
            lad.BPIDStart = parent.BPIDCount;
            for (int i = 0; i < Count; i++)
            {
                var net = this[i];
                net.LadNet.BPIDStart = parent.BPIDCount;
                for (int j = 0; j < net.Count; j++)
                {
                    var unit = net[j];
                    if (unit?.LadUnit != null)
                    {
                        unit.LadUnit.BPID = parent.BPIDCount++;
                    }
                }
                net.LadNet.BPIDCount = parent.BPIDCount - net.LadNet.BPIDStart;
            }
            lad.BPIDCount = parent.BPIDCount - lad.BPIDStart;


            sw.Write("#include <stdint.h>\r\n");
            sw.Write("#include <stdlib.h>\r\n");
            sw.Write("#include <math.h>\r\n");
            sw.Write("#include \"simulib.h\"\n");
            sw.Write("#include \"simuf.h\"\r\n");
            sw.Write("#include \"simuc.h\"\n");
            sw.Write("#define likely(x) (x)\r\n");
            sw.Write("#define unlikely(x) (x)\r\n");
            // These memory arrays are only declared here, so the simulator object linked with this
            // file must define them.
            sw.Write("extern int8_t XBit[];\r\n");
            sw.Write("extern int8_t YBit[];\r\n");
            sw.Write("extern int8_t EXBit[];\r\n");
            sw.Write("extern int8_t EYBit[];\r\n");
            sw.Write("extern int8_t MBit[];\r\n");
            sw.Write("extern int8_t CBit[];\r\n");
            sw.Write("extern int8_t TBit[];\r\n");
            sw.Write("extern int8_t SBit[];\r\n");
            sw.Write("extern int16_t DWord[];\r\n");
            sw.Write("extern int16_t CVWord[];\r\n");
            sw.Write("extern int32_t CVDoubleWord[];\r\n");
            sw.Write("extern int16_t TVWord[];\r\n");
            sw.Write("extern int32_t TVLastTime[];\r\n");
            sw.Write("extern int16_t AIWord[];\r\n");
            sw.Write("extern int16_t AOWord[];\r\n");
            sw.Write("extern int16_t VWord[];\r\n");
            sw.Write("extern int16_t ZWord[];\r\n");
            sw.Write("extern int16_t EAIWord[];\r\n");
            sw.Write("extern int16_t EAOWord[];\r\n");
            sw.Write("extern int8_t XEnable[];\r\n");
            sw.Write("extern int8_t YEnable[];\r\n");
            sw.Write("extern int8_t MEnable[];\r\n");
            sw.Write("extern int8_t CEnable[];\r\n");
            sw.Write("extern int8_t TEnable[];\r\n");
            sw.Write("extern int8_t SEnable[];\r\n");
            sw.Write("extern int8_t DEnable[];\r\n");
            sw.Write("extern int8_t CVEnable[];\r\n");
            sw.Write("extern int8_t TVEnable[];\r\n");
            sw.Write("extern int8_t AIEnable[];\r\n");
            sw.Write("extern int8_t AOEnable[];\r\n");
            sw.Write("extern int8_t VEnable[];\r\n");
            sw.Write("extern int8_t ZEnable[];\r\n");
            sw.Write("extern int8_t LBEnable[];\r\n");
            sw.Write("extern int8_t LWEnable[];\r\n");
            sw.Write("extern int8_t LDEnable[];\r\n");
            sw.Write("extern int8_t LFEnable[];\r\n");
            sw.Write("extern int8_t ARGEnable[];\r\n");
            sw.Write("extern Context ctx;\r\n");
            sw.Write("extern ExportMethods em;\r\n");
            sw.Write("extern ImportMethods im;\r\n");
            if (gtx.BitCount > 0)
            {
                sw.Write("static int8_t _global[{0}];\n", gtx.BitCount);
            }
            if (gtx.WordCount > 0)
            {
                sw.Write("static int16_t _global16[{0}];\n", gtx.WordCount);
            }
            if (gtx.HasIST)
            {
                if (Lad.IsMain)
                {
                    sw.Write("int8_t _ist_last;\n");
                }
                else
                {
                    sw.Write("extern int8_t _ist_last;\n");
                }
            }
            if (Lad.IsMain)
            {
                sw.Write("int32_t _stlrst[32];\n");
            }
            else
            {
                sw.Write("extern int32_t _stlrst[];\n");
            }
            if (Lad.IsMain)
            {
                sw.Write("int32_t _iter;\n");
            }
            else
            {
                sw.Write("extern int32_t _iter;\n");
            }
            for (int i = 0; i < gtx.CtdUsed.Length; i++)
            {
                if (gtx.CtdUsed[i])
                {
                    var type = i < 200 ? "int16_t" : "int32_t";
                    if (Lad.IsMain)
                    {
                        sw.Write("{1} _ctd_{0};\n", i, type);
                    }
                    else
                    {
                        sw.Write("extern {1} _ctd_{0};\n", i, type);
                    }
                }
            }
            if (Lad.IsMain)
            {
                sw.Write("float _buffer[20];\n");
            }
            else
            {
                sw.Write("extern float _buffer[];\n");
            }
            if (Lad.IsMain)
            {
                sw.Write("float _output_a[64];\n");
                sw.Write("void* _output;\n");
            }
            else
            {
                sw.Write("extern float _output_a[];\n");
                sw.Write("extern void* _output;\n");
            }
            sw.Write("extern int32_t _stl_flag;\n");
            // The simulator has no IST runtime, so the main file defines both clear functions as
            // empty bodies.
            if (Lad.IsMain)
            {
                sw.Write("void IST_ClearState() { }\n");
                sw.Write("void IST_ClearOutput() { }\n");
            }
            else
            {
                sw.Write("extern void IST_ClearState();\n");
                sw.Write("extern void IST_ClearOutput();\n");
            }

            // CRST calls _crst, then copies each used counter's shadow back into the visible
            // counter when its index is in [start, start+count). For example, CRST(195, 10) with
            // counters 198 and 201 used sets CVWord[198] = _ctd_198 and CVDoubleWord[1] =
            // _ctd_201.
            if (Lad.IsMain)
            {
                sw.Write("void CRST(int16_t start, int16_t count) {\n");
                sw.Write("_crst(start, count);\n");
                for (int i = 0; i < gtx.CtdUsed.Length; i++)
                {
                    if (gtx.CtdUsed[i])
                    {
                        sw.Write("if ({0}>=start && {0}<start+count) ", i);
                        if (i < 200)
                        {
                            sw.Write("CVWord[{0}] = _ctd_{0};\n", i);
                        }
                        else
                        {
                            sw.Write("CVDoubleWord[{0}-200] = _ctd_{0};\n", i);
                        }
                    }
                }
                sw.Write("}\n");
            }
            else
            {
                sw.Write("extern void CRST(int16_t start, int16_t count);\n");
            }
            if (Lad.IsMain)
            {
                sw.Write("uint32_t _hscshash = 0;\n");
            }
            if (Lad.IsMain)
            {
                for (int i = 0; i < parent.LadCount; i++)
                {
                    var lad = parent.GetLad(i);
                    if (!lad.IsMain)
                    {
                        sw.Write("// Name={0} KeyId={1}\n", lad.Name, lad.KeyID);
                        sw.Write("extern void {0}();\n", lad.CInit);
                    }
                }
            }

            sw.Write("void {0}(){1}\n", lad.CInit, "{");

            if (Lad.IsMain)
            {
                if (gtx.HasIST)
                {
                    sw.Write("DWord[8048] = 0;\n");
                    sw.Write("_ist_last = 0;\n");
                }
                sw.Write("_output = (void*)(&_output_a[0]);\n");
                // Seeds both the shadow and the visible counter with the value gathered in
                // CtdValue. Indexes from 200 up map to CVDoubleWord[i-200].
                for (int i = 0; i < gtx.CtdUsed.Length; i++)
                {
                    if (gtx.CtdUsed[i])
                    {
                        if (i < 200)
                        {
                            sw.Write("_ctd_{0} = CVWord[{0}] = {1};\n", i, gtx.CtdValue[i]);
                        }
                        else
                        {
                            sw.Write("_ctd_{0} = CVDoubleWord[{0}-200] = {1};\n", i, gtx.CtdValue[i]);
                        }
                    }
                }
                sw.Write("_hscshash = 0;\n");
                sw.Write("SetStackLimit({0});\n", Device.CStackLimit);
                sw.Write("for (_iter = 0; _iter < 32; _iter++) _stlrst[_iter] = 0;\n");
                for (int i = 0; i < parent.LadCount; i++)
                {
                    var lad = parent.GetLad(i);
                    if (!lad.IsMain)
                    {
                        sw.Write("{0}();\n", lad.CInit);
                    }
                }
                for (int i = 0; i < parent.LadCount; i++)
                {
                    var lad = parent.GetLad(i);
                    if (lad.Sfc != null)
                    {
                        for (int j = 0; j < lad.Sfc.Steps.Count(); j++)
                        {
                            var unit = lad.Sfc.Steps[j];
                            if (unit != null && unit.Type.E == Enum_SfcType.Start)
                            {
                                cb.WriteLine("SBit[{0}] = 1;", unit.Arg0);
                            }
                        }
                    }
                }
                var vis = parent.VIS;
                for (int i = 0; i < vis.Count; i++)
                {
                    var list = vis[i];
                    if (list.IsUsed)
                    {
                        for (int j = 0; j < list.Count; j++)
                        {
                            list[j].ToCCode(cb);
                        }
                    }
                }
            }
            if (gtx.BitCount > 0)
            {
                // The simulator always uses one int8_t per bit, with no packed word form.
                sw.Write("for (_iter = 0 ; _iter < {0:d}; _iter++) _global[_iter] = 0;\n", gtx.BitCount);
            }
            if (gtx.WordCount > 0)
            {
                sw.Write("for (_iter = 0 ; _iter < {0:d} ; _iter++) _global16[_iter] = 0;\n", gtx.WordCount);
            }
            sw.Write("}\n");
            foreach (var extern0 in ltx.Externs)
            {
                var line = new StringBuilder();
                line.Append("extern ");
                line.Append("void ");
                line.Append(extern0.CallName);
                line.Append("(uint8_t");
                for (int j = 1; j < extern0.Count; j++)
                {
                    if (extern0[j] != null)
                    {
                        line.Append(",");
                        line.Append(extern0[j].ToCType(cb, null));
                    }
                }
                line.Append(");");
                sw.WriteLine(line);
            }
            foreach (var extern0 in ltx.ExternAttachs)
            {
                var line = new StringBuilder();
                line.Append("extern ");
                line.Append("void ");
                line.Append(extern0.CallName);
                // Unlike the target output, attach externs here take a single uint8_t parameter.
                line.Append("(uint8_t);");
                sw.WriteLine(line);
            }
            cb.Enter(Enum_ICLevelContext.Function, lad.ToCFunctionHeader());
            cb.WriteLine();
            cb.WriteLocal(Lad);
            cb.WriteLine("em.CallEnter();");
            // For each 32-bit word i marked in StlUsed, every set bit b of _stlrst[i] clears
            // SBit[i*32+b], and the word is then zeroed. For example, _stlrst[1] = 0x5 clears
            // SBit[32] and SBit[34].
            if (Lad.IsMain)
            {
                cb.WriteLine("for (_iter = 0; _iter < 32; _iter++) {");
                for (int i = 0; i < cb.Gtx.StlUsed.Length; i++)
                {
                    if (cb.Gtx.StlUsed[i])
                    {
                        cb.WriteLine("if ((_stlrst[{0}]>>_iter)&1) SBit[{0}*32+_iter] = 0;", i);
                    }
                }
                cb.WriteLine("}");
                for (int i = 0; i < cb.Gtx.StlUsed.Length; i++)
                {
                    if (cb.Gtx.StlUsed[i])
                    {
                        cb.WriteLine("_stlrst[{0}] = 0;", i);
                    }
                }
            }
            if (lad.Sfc != null)
            {
                var sfc0 = lad.Sfc;
                var tick = App.MC.CreateTick();
                var steps = sfc0.Steps;

                for (int i = 0; i < steps.Count(); i++)
                {
                    var unit = steps[i];
                    if (unit != null)
                    {
                        unit.Tick0 = tick;
                        unit.ToCSimu(cb);
                    }
                }
                for (int j = 0; j < sfc0.Height; j++)
                {
                    for (int i = 0; i < sfc0.Width;i++)
                    {
                        var unit = sfc0[i, j];
                        if (unit != null && unit.Tick0 != tick && unit.Type.E == Enum_SfcType.Tran)
                        {
                            unit.Tick0 = tick;
                            unit.ToCSimu(cb);
                        }
                    }
                }
            }
            else /// 计算语句
            {
                // Same PUSHSTOP tracking as ToCFinal, but the simulator lists only POP, POPN and
                // POPR units.
                bool is_push_stop = false;
                for (int i = 0; i < Count; i++)
                {
                    var net = this[i];
                    if (net.LadNet.IsUsed)
                    {
                        for (int j = 0; j < net.Count; j++)
                        {
                            var unit = net[j];

                            if (is_push_stop)
                            {
                                switch ((Enum_StlOpCode)unit.Type.E)
                                {
                                    case Enum_StlOpCode.POP:
                                    case Enum_StlOpCode.POPN:
                                    case Enum_StlOpCode.POPR:
                                        {
                                            gtx.Stlkeepfalseunits.Add(unit);
                                            break;
                                        }
                                }
                            }
                            if ((Enum_StlOpCode)unit.Type.E == Enum_StlOpCode.PUSHSTOP)
                            {
                                gtx.Stlkeepfalseunits.Clear();
                                if (!is_push_stop)
                                {
                                    is_push_stop = true;
                                }
                            }
                            if ((Enum_StlOpCode)unit.Type.E == Enum_StlOpCode.POPNTOP)
                            {
                                is_push_stop = false;
                            }
                            unit.ToCSimu(cb);
                        }
                    }
                }
            }
            // Pairs with em.CallEnter written at the top of the function body.
            cb.WriteLine("em.CallLeave();");
            cb.Leave();

            cb.Ltx = null;
            cb.Gtx = null;
            cb.Close();
        }

        /// <summary>
        /// XOR-folds each unit's hash code into data, four bytes per unit with the low byte first,
        /// wrapping to index 0 at the end of the buffer. For example, with a 6-byte buffer and two
        /// units, the first unit fills bytes 0 to 3 and the second fills bytes 4, 5, 0 and 1.
        /// </summary>
        public void GetCycledHash(byte[] data)
        {
            int i0 = 0;
            for (int i = 0; i < Count; i++)
            {
                var net = this[i];
                for (int j = 0; j < net.Count; j++)
                {
                    var h = net[j].GetHashCode();
                    for (int k = 0; k < 4; k++)
                    {
                        data[i0++] ^= (byte)(h & 255);
                        h >>= 8;
                        if (i0 >= data.Length)
                        {
                            i0 = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Goes through the ladder's nets directly, and for each unit whose ladder unit is an STB
        /// with an ISTB extension, compiles that block's code text through the ladder's St
        /// compiler.
        /// </summary>
        public void CompileStbs()
        {
            foreach (var net in lad.Nets.Select((_net) => _net.StlNet))
            {
                for (int j = 0; j < net.Count; j++)
                {
                    var unit = net[j];
                    if (unit != null)
                    {
                        var unit0 = unit.LadUnit;
                        if (unit0?.Type?.E != Enum_ILadUnitType.STB)
                        {
                            continue;
                        }
                        var ex = unit.LadUnit.Ex as ISTB;
                        if (ex != null)
                        {
                            lad.St.Compile(ex, new StringIListFace(ex.Code));
                        }
                    }
                }
            }
        }


    }
}

namespace Draverio.Core.Programs.STLs
{
    using PCIA = PropertyChangingEventArgs;
    using PCEH = PropertyChangingEventHandler;

    using PCA = PropertyChangedEventArgs;
    using PCH = PropertyChangedEventHandler;

    public partial class Stl : IStl
    {
        public event PCEH PropertyChanging;
        
        public event PCH PropertyChanged;

        /// <summary>
        /// Public so collaborators can raise the change notifications around changes they make
        /// themselves.
        /// </summary>
        public void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PCIA(name));
        }

        public void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PCA(name));
        }
    }
}


namespace Draverio.Core.Programs.STLs
{
    public partial class Stl : IStl
    {
        /// <summary>
        /// Must be called before a net's width changes. It records whether that net's current width
        /// equals this view's width, meaning it may be the widest net.
        /// </summary>
        public void IvNetWidth0(IStlNet net)
        {
            ishitwidth = Width == net.Width;
        }

        /// <summary>
        /// Must be called after the change. If the net set the width and has shrunk, the width is
        /// recomputed over all nets; if the net grew past the width, its width is taken. For
        /// example, Width 300 held by a net that shrinks to 250 triggers a rescan, and a 200-wide
        /// net growing to 350 sets Width to 350.
        /// </summary>
        public void IvNetWidth1(IStlNet net)
        {
            if (ishitwidth && Width > net.Width)
            {
                _UpdateWidth();
            }
            else if (Width < net.Width)
            {
                _SetWidth(net.Width);
            }
            ishitwidth = false;
        }
    }
}
