/*
 * Generates the THUMB assembly and the disassembly side data for one ladder program. The body goes
 * into a working list: frame setup, a stack check or stack start, first-scan initialization for
 * the main program, an enable-driven reset for other programs, and then either SFC step-gated nets
 * or all nets in order. The list is normalized and addressed, then written as assembler text
 * unless machine-binary mode is on; the main program also gets an init routine and a hub that
 * calls every other program's init. The shared exectx context carries the register allocation,
 * labels, global units and relinks through all these phases, so the order of the phases matters.
 * Disassembly records (word zones, registers, locals, communication addresses, SFC ranges, per-net
 * data) go into a fresh stream, and the relink tables are sorted by data offset at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses2;
using Draverio.Common.Programs.Values;

using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.DirectlyAsse.Values;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// 对梯形图逻辑代码链的直接汇编解析器
    /// </summary>
    public partial class DALad : IDisposable
    {
        /// <summary>
        /// 转化为最终的THUMB汇编代码
        /// </summary>
        /// <param name="filename">原(源代码)文件名</param>
        /// <param name="sw">输出汇编的数据</param>
        /// <param name="contains_init">是否包含初始化代码</param>
        public void ToCFinal(string filename, StreamWriter sw, bool contains_head, bool contains_init)
        {
            // The stopwatch is never reset, so every Trace message below reports time since entry,
            // not the time of one phase alone.
            var timer = new Stopwatch();
            timer.Start();
            // The cast system object is only read later for its SAttrs lines in the assembler
            // header.
            DASystem sys = (DASystem)App.DAS;

            // filename must contain a directory part. A bare name gives an empty path, and a null
            // name gives null; Directory.CreateDirectory throws on both.
            string path = Path.GetDirectoryName(filename);
            string inithub = string.Empty;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }


            // initlist collects the init routine, inithublist the hub that calls other programs'
            // inits, and thumblist the program body. All three are normalized and emitted
            // separately.
            var initlist = new List<DAThumb>();
            var inithublist = new List<DAThumb>();
            var thumblist = new List<DAThumb>();

            // These become the register lists for the body's prologue and epilogue: list 1 for the
            // push ending in lr, list 2 for the pop ending in pc.
            var binfinalassemblies1 = new List<string>();
            var binfinalassemblies2 = new List<string>();

            IList<ISfcUnitExe> unitexes = null;
            IDevice dev = App.MC.Pro.Device;

            DAWordZone wordzoneend = null;
            // The return label comes from the entry name; for a CName of Main it is
            // ".Main_BeforeReturn". Every early exit and the reset path branch to it.
            exectx.EntryName = lad.CName;
            exectx.ReturnLabel = String.Format(".{0}_BeforeReturn", exectx.EntryName);
            exectx.SetupLadGU(lad);
            exectx.BuildLocalVariables(lad);
            // The local-variable frame is reserved only when BuildLocalVariables produced a
            // nonzero size. StackPop near the end releases the same size, so both must see the
            // same LocalSize.
            if (exectx.LocalSize > 0)
            {
                exectx.StackPush(thumblist, exectx.LocalSize);
            }
            exectx.Spi = 0;
            // On the RISC-V backend r8 is reserved as the working register; every other backend
            // reserves r4. The closing UsingRegisterEnd near the end releases the same register.
            if (exectx.OtherASM is Draverio.Core.DirectlyAsse.RISCV32.Assemblies.DARV32FromARM)
            {
                exectx.UsingRegisterBegin(thumblist, "r8");
            }
            else
            {
                exectx.UsingRegisterBegin(thumblist, "r4");
            }
            // The global base address is cached in the class field before any block code is built,
            // so later phases in this class read it there.
            globaladdress = exectx.GlobalAddress;


            // BeforeExecute writes into thumblist after the working register is reserved and
            // before the stack-start or stack-check sequences.
            BeforeExecute(thumblist);

            // =============== uint_baseaddr || init_address ===================

            Trace.WriteLine(String.Format(
                "[{0}]{1} before execute delay {2} ticks({3} ms).",
                DateTime.Now.ToLongTimeString(),
                lad.Name, timer.ElapsedTicks, timer.ElapsedMilliseconds));

            // Only the main program sets up the stack start; subprograms instead check for
            // overflow below, and interrupt programs do neither.
            if (lad.IsMain)
            {
                // When OtherASM is null or returns false, the default ARM sequence follows: r0 is
                // parked in r4 across the call to InitStackStart and moved back afterwards, so the
                // incoming argument survives the call.
                if (!(exectx.OtherASM?.InitStackStart(thumblist, exectx)??false))
                {
                    DAThumb thumb;
                    thumb = new DAThumb(
                        Enum_DAThumb.MOV,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("r4");
                    thumb.Operands.Add("r0");
                    exectx.Add(thumblist, thumb);

                #region "初始化堆栈起始地址"
                thumb = new DAThumb(
                    Enum_DAThumb.BL,
                    Enum_DAThumb_Size.Default,
                    Enum_DAThumb_Condition.None);
                thumb.Operands.Add("InitStackStart");
                exectx.Add(thumblist, thumb);

                thumb = new DAThumb(
                    Enum_DAThumb.MOV,
                    Enum_DAThumb_Size.Default,
                    Enum_DAThumb_Condition.None);
                thumb.Operands.Add("r0");
                thumb.Operands.Add("r4");
                exectx.Add(thumblist, thumb);
                    }
                #endregion
            }
            // Ordinary subprograms, neither main nor ITR, call CheckStack with r0 = 0. A nonzero
            // result branches straight to the return label and skips the whole body, including the
            // r0 restore from r4.
            if ((!lad.IsMain) && (!lad.IsITR))
            {
                if (!(exectx.OtherASM?.CheckStack(thumblist, exectx)??false))
                {
                    DAThumb thumb;
                    thumb = new DAThumb(
                        Enum_DAThumb.MOV,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("r4");
                    thumb.Operands.Add("r0");
                    exectx.Add(thumblist, thumb);

                    thumb = new DAThumb(
                        Enum_DAThumb.MOV,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("r0");
                    thumb.Operands.Add("#0");
                    exectx.Add(thumblist, thumb);


                    #region "判断堆栈是否溢出"
                    thumb = new DAThumb(
                        Enum_DAThumb.BL,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("CheckStack");
                    exectx.Add(thumblist, thumb);

                    thumb = new DAThumb(
                        Enum_DAThumb.CBNZ,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("r0");
                    thumb.Operands.Add(exectx.ReturnLabel);
                    exectx.Add(thumblist, thumb);

                    thumb = new DAThumb(
                        Enum_DAThumb.MOV,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("r0");
                    thumb.Operands.Add("r4");
                    exectx.Add(thumblist, thumb);
                    #endregion
                }
            }

            // =============== 元素的初始化 || main_init ===================
            if (lad.IsMain)
            {
                // The end label carries the entry name, so two programs' init sections get
                // different labels.
                string endlabel = String.Format(".{0}_InitElemEnd", exectx.EntryName);

                // M8150 is loaded into a free register, and CBZ skips the whole initialization
                // block when it reads zero. The block therefore runs only on scans where that flag
                // is set.
                IValStore dmelem = App.MC.Pro.VS.GetStore("M8150", ValDataType.Bool);
                string r0 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                string r1 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                // BuildThumbLoad and BuildThumbSave take register numbers, not names, so the
                // numeric part of each allocated register name is parsed out; "r5" gives 5.
                DALadBlock.BuildThumbLoad(thumblist, exectx, dmelem, int.Parse(r0.SafeSub(1)));

                DAThumb thumb = new DAThumb(
                    Enum_DAThumb.CBZ,
                    Enum_DAThumb_Size.Default,
                    Enum_DAThumb_Condition.None);
                thumb.Operands.Add(r0);
                thumb.Operands.Add(endlabel);
                exectx.Add(thumblist, thumb);

                // With ElementInitializeInMain set, every non-null init item with a store is
                // written as a MOV of its BinaryWrite value into r0 and a save into the item's
                // store through r1. Null lists, null items and items without a store are skipped.
                if (DASystem.ElementInitializeInMain)
                {
                    foreach (IValInitList list in App.MC.Pro.VIS)
                        if (list != null)
                        {
                            foreach (IValInitItem item in list)
                                if ((item != null) && (item.Store != null))
                                {
                                    thumb = new DAThumb(
                                        Enum_DAThumb.MOV,
                                        Enum_DAThumb_Size.Default,
                                        Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add(r0);
                                    thumb.Operands.Add("#" + item.BinaryWrite.ToString());
                                    exectx.Add(thumblist, thumb);

                                    DALadBlock.BuildThumbSave(thumblist, exectx, item.Store, int.Parse(r1.SafeSub(1)), int.Parse(r0.SafeSub(1)));
                                }
                        }
                }

                // Each qualifying DS unit becomes a constant store at startup. Its parent must be
                // in use, both operands must have stores, operand 1 must be a constant, and
                // operand 0's store must not be listed in Para.Hold, so held stores keep their
                // value. For example, a DS whose operand 1 is the constant 100 emits mov r0,#100
                // and then a save into operand 0's store.
                App.MC.Pro.ForEachLadUnit(
                (_unit) =>
                {
                    if (_unit?.Type?.E != Enum_ILadUnitType.DS)
                        return;

                    if (_unit?.Parent == null)
                        return;

                    if (!_unit.Parent.IsUsed)
                        return;

                    if ((_unit[0] as IMonitorViewportElement)?.Store == null)
                        return;

                    if ((_unit[1] as IMonitorViewportElement)?.Store == null)
                        return;

                    if (_unit[1].IsConst == false)
                        return;

                    if (App.MC.Pro.Para.Hold.Contains((_unit[0]).Store))
                        return;

                    thumb = new DAThumb(
                        Enum_DAThumb.MOV,
                            Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(r0);
                    thumb.Operands.Add("#" + _unit[1].GetUInt().ToString());
                    exectx.Add(thumblist, thumb);

                    DALadBlock.BuildThumbSave(thumblist, exectx, (_unit[0]).Store, int.Parse(r1.SafeSub(1)), int.Parse(r0.SafeSub(1)));
                },
                (_net) =>
                {
                }); // 初始化启动指令

                #region "在启动程序中，初始化其他元素和复位元件（如果有指令执行结束）"
                // Both the M8150-false branch and the fall-through from the stores land here, and
                // the two working registers are released in reverse order of allocation.
                thumb = new DAThumb(
                        Enum_DAThumb.LABEL,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                thumb.Operands.Add(endlabel);
                exectx.Add(thumblist, thumb);

                exectx.UsingRegisterEnd(thumblist, r1);
                exectx.UsingRegisterEnd(thumblist, r0);
            #endregion
            }

            // =============== main直接启动 || main_ex ========================
            if (lad.IsMain&&DASystem.ExUnitInitializeIsMain)
            {
                // This block is emitted only when ExUnitInitializeIsMain is also set. It is gated
                // by the same M8150 test as above but uses its own end label.
                string endlabel = String.Format(".{0}_InitExEnd", exectx.EntryName);

                IValStore dmelem = App.MC.Pro.VS.GetStore("M8150", ValDataType.Bool);
                string r0 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                string r1 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                DALadBlock.BuildThumbLoad(thumblist, exectx, dmelem, int.Parse(r0.SafeSub(1)));

                DAThumb thumb = new DAThumb(
                    Enum_DAThumb.CBZ,
                    Enum_DAThumb_Size.Default,
                    Enum_DAThumb_Condition.None);
                thumb.Operands.Add(r0);
                thumb.Operands.Add(endlabel);
                exectx.Add(thumblist, thumb);

                #region "初始化只有一次的扩展指令（检查所有扩展指令）"
                // Only extension units whose Ex implements ILadExWritable are kept, and each of
                // their writes is emitted once under the gate.
                foreach (ILadExWritable exw in App.MC.Pro.ExwUnits.Select(
                    (_unit) =>
                    {
                        return _unit.Ex as ILadExWritable;
                    }).Where(
                    (_exw) =>
                    {
                        return _exw != null;
                    }).ToList())
                {
                    foreach (ILadExWrite write in exw.GetWrites())
                    {
                        IValStore storeT = write.Store;
                        if (storeT != null)
                        {
                            // The target store is looked up again with its index shifted by the
                            // write's StoreOffset and all other attributes unchanged. A write is
                            // skipped when that shifted store, or its base's address map, cannot
                            // be resolved.
                            storeT = App.MC.Pro.VS.GetStore(storeT.Bas, storeT.Idx + write.StoreOffset, storeT.Vzb, storeT.Vzi, storeT.Dat, storeT.Acc, storeT.Arg, storeT.IsHighHalf);
                            if (storeT != null)
                            {
                                DAValueAddress address = App.DAS.ValueMap.GetAddress(storeT.Bas.E) as DAValueAddress;
                                if (address != null)
                                {

                                    thumb = new DAThumb(
                                        Enum_DAThumb.MOV,
                                            Enum_DAThumb_Size.Default,
                                        Enum_DAThumb_Condition.None);
                                    // Bool-typed bases are addressed through
                                    // GetBitBeltSourceAddress and all others through GetAddress.
                                    // The resulting absolute address is placed in r1 as the base
                                    // for every store of this write.
                                    uint Address = storeT.Bas.DefaultDataType.E == Enum_IValDataType.BOOL? 
                                        address.GetBitBeltSourceAddress(storeT) : address.GetAddress(storeT);

                                    thumb.Operands.Add(r1);
                                    thumb.Operands.Add("#" + Address.ToString());
                                    exectx.Add(thumblist, thumb);

                                    // The data is stored little-endian in whole words, then at
                                    // most one halfword and one byte for the tail. With 7 bytes: a
                                    // word of bytes 0-3 at #0, a halfword of bytes 4-5 at #4, then
                                    // a byte at #6. With 5 bytes: a word at #0, then a byte at #4.
                                    // With 6 bytes: a word, then a halfword at #4, and the loop
                                    // ends because offset reaches 6.
                                    for (int offset = 0; offset < write.Data.Length; offset += 4)
                                    {
                                        if (offset + 4 <= write.Data.Length)
                                        {
                                            uint DataW = 0;
                                            for (int offsetT = offset; offsetT < offset + 4; offsetT++)
                                            {
                                                if(offsetT>=write.Data.Length)
                                                {
                                                    break;
                                                }
                                                // Byte k of the chunk is shifted by 8*k, so the
                                                // first byte lands in the low bits. Bytes 01 02 03
                                                // 04 give 0x04030201.
                                                DataW |= (uint)write.Data[offsetT] << (offsetT - offset) * 8;
                                            }

                                            thumb = new DAThumb(
                                                Enum_DAThumb.MOV,
                                                    Enum_DAThumb_Size.Default,
                                                Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add(r0);
                                            thumb.Operands.Add("#" + DataW.ToString());
                                            exectx.Add(thumblist, thumb);

                                            thumb = new DAThumb(
                                                Enum_DAThumb.STR,
                                                    Enum_DAThumb_Size.Default,
                                                Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add(r0);
                                            thumb.Operands.Add(String.Format("[{0},#{1}]", r1, offset));
                                            exectx.Add(thumblist, thumb);
                                        }
                                        else
                                        {
                                            if (offset + 2 <= write.Data.Length)
                                            {
                                                uint DataW = 0;
                                                for (int offsetT = offset; offsetT < offset + 2; offsetT++)
                                                {
                                                    if (offsetT >= write.Data.Length)
                                                    {
                                                        break;
                                                    }

                                                    DataW |= (uint)write.Data[offsetT] << (offsetT - offset) * 8;
                                                }

                                                thumb = new DAThumb(
                                                    Enum_DAThumb.MOV,
                                                        Enum_DAThumb_Size.Default,
                                                    Enum_DAThumb_Condition.None);
                                                thumb.Operands.Add(r0);
                                                thumb.Operands.Add("#" + DataW.ToString());
                                                exectx.Add(thumblist, thumb);

                                                thumb = new DAThumb(
                                                    Enum_DAThumb.STR,
                                                    Enum_DAThumb_Size.H,
                                                    Enum_DAThumb_Condition.None);
                                                thumb.Operands.Add(r0);
                                                thumb.Operands.Add(String.Format("[{0},#{1}]", r1, offset));
                                                exectx.Add(thumblist, thumb);

                                                // This advance is local to the tail branch; the
                                                // break after the byte store ends the loop, so the
                                                // loop's own +4 step never runs after it.
                                                offset += 2;
                                            }
                                            // When a halfword exactly finishes the data, no byte
                                            // store follows.
                                            if(offset>=write.Data.Length)
                                            {
                                                break;
                                            }

                                            uint DataB = write.Data[offset];
                                            thumb = new DAThumb(
                                                Enum_DAThumb.MOV,
                                                    Enum_DAThumb_Size.Default,
                                                Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add(r0);
                                            thumb.Operands.Add("#" + DataB.ToString());
                                            exectx.Add(thumblist, thumb);

                                            thumb = new DAThumb(
                                                Enum_DAThumb.STR,
                                                    Enum_DAThumb_Size.B,
                                                Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add(r0);
                                            thumb.Operands.Add(String.Format("[{0},#{1}]", r1, offset));
                                            exectx.Add(thumblist, thumb);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // As in the element-init block, the skipped and the completed paths share this
                // label, and r1 and r0 are released in reverse order.
                thumb = new DAThumb(
                        Enum_DAThumb.LABEL,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                thumb.Operands.Add(endlabel);
                exectx.Add(thumblist, thumb);

                exectx.UsingRegisterEnd(thumblist, r1);
                exectx.UsingRegisterEnd(thumblist, r0);
                #endregion
            }

            // =============== 自动复位数据元件 || body_reset ================
            if (!lad.IsMain && !ArgCtx.NoEN)
            {
                // The enable-driven reset is emitted for every non-main program unless ArgCtx.NoEN
                // is set. Its end label is per entry, for example ".Main_ResetEnd".
                string pntl = String.Format(".{0}_ResetEnd", exectx.EntryName);

                // A fresh global unit is allocated to hold state for this reset test. The relink
                // added with the load lets the linker patch its address.
                uint addresstl = exectx.GetGlobalAddress(exectx.AllocLadGU());
                // r0 here is the register that carries the first input argument, for example "r0"
                // when RI(0) is 0. It is reserved explicitly rather than taken from the free pool,
                // so the argument is not overwritten.
                int rid = exectx.InputArgs.RI(0);
                string r0 = "r" + rid.ToString();
                exectx.UsingRegisterBegin(thumblist, r0);

                string r1 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                string r2 = exectx.UsingRegisterBegin_FreeFirst(thumblist);

                // The combined load/save reads the stored unit into r2 and writes the current
                // argument from r0 back to the same address, so the unit holds this call's
                // argument for the next call.
                DALoadAndSaveMemory bsroot = new DALoadAndSaveMemory(r1, addresstl, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                bsroot.LoadRegister = r2;
                bsroot.SaveRegister = r0;
                bsroot.EnumSize = exectx.GetGlobalAddress_ThumbEnumSize();
                exectx.AddTiRelink(DALibThumbInfoRelink.CreateGlobal());
                exectx.Add(thumblist, bsroot);

                // BIC combines the previous value in r2 with the current argument in r0 into r1,
                // and r1 is tested by the CBZ below.
                exectx.BIC(thumblist, r1, r2, r0);

                exectx.UsingRegisterEnd(thumblist, r2);
                exectx.UsingRegisterEnd(thumblist, r1);

                exectx.UsingRegisterEnd(thumblist, r0);

                DAThumb thumb;
                thumb = new DAThumb(
                        Enum_DAThumb.CBNZ,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                // A nonzero argument skips the reset entirely. Otherwise a zero r1 goes straight
                // to the return label, and only a nonzero r1 falls into the reset code.
                thumb.Operands.Add(r0);
                thumb.Operands.Add(pntl);
                exectx.Add(thumblist, thumb);

                thumb = new DAThumb(
                    Enum_DAThumb.CBZ,
                    Enum_DAThumb_Size.Default,
                    Enum_DAThumb_Condition.None);
                thumb.Operands.Add(r1);
                thumb.Operands.Add(exectx.ReturnLabel);
                exectx.Add(thumblist, thumb);
                DALadExeTask task = new DALadExeTask();
                // When OtherASM does not set up the task, it defaults to register 4 with no true
                // or false labels. On non-RISC-V backends that is the working register reserved at
                // the top.
                if (exectx?.OtherASM?.InitTask(thumblist, exectx, task) != true)
                {
                    task.RID = 4;
                    task.TrueLabel = null;
                    task.FalseLabel = null;
                }

                thumb = new DAThumb(
                    Enum_DAThumb.MOV,
                    Enum_DAThumb_Size.Default,
                    Enum_DAThumb_Condition.None);
                // The argument is copied into the task register before the blocks emit their reset
                // code. Every block gets the same task, and the path then branches to the return
                // label, so no net body runs on a reset call.
                thumb.Operands.Add("r" + task.RID);
                thumb.Operands.Add("r" + exectx.InputArgs.RI(0));
                exectx.Add(thumblist, thumb);
                foreach (DALadBlock block in blocks)
                {
                    block.BuildThumbReset(thumblist, exectx, task);
                }

                thumb = new DAThumb(
                                    Enum_DAThumb.B,
                                    Enum_DAThumb_Size.Default,
                                    Enum_DAThumb_Condition.None);
                thumb.Operands.Add(exectx.ReturnLabel);
                exectx.Add(thumblist, thumb);

                thumb = new DAThumb(
                    Enum_DAThumb.LABEL,
                    Enum_DAThumb_Size.Default,
                    Enum_DAThumb_Condition.None);
                thumb.Operands.Add(pntl);
                exectx.Add(thumblist, thumb);
            }

            // =============== 释放被占用的元件
            if (lad.IsMain)
            {
                // A zero STL flag address means no flag was allocated, and the whole sequence is
                // skipped.
                uint glf = exectx.StlFlagAddress;
                if (glf != 0)
                {
                    string r0 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                    string r1 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                    DALoadMemory load = new DALoadMemory(r0, glf);
                    load.Comment = "Load _stl_flag";
                    exectx.Add(thumblist, load);

                    // Shifting right by 7 and masking with 1 extracts bit 7 of the flag. 0x80
                    // gives 1 and 0x7F gives 0. The bit is saved into M8026, and the flag word is
                    // then cleared to 0.
                    DAThumb thumb = new DAThumb(
                        Enum_DAThumb.LSR,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(r0);
                    thumb.Operands.Add(r0);
                    thumb.Operands.Add("#7");
                    exectx.Add(thumblist, thumb);

                    thumb = new DAThumb(
                        Enum_DAThumb.AND,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(r0);
                    thumb.Operands.Add(r0);
                    thumb.Operands.Add("#1");
                    exectx.Add(thumblist, thumb);

                    IValStore storeslsoff = App.MC.Pro.VS.GetStore("M8026", ValDataType.Bool);
                    DALadBlock.BuildThumbSave(thumblist, exectx, storeslsoff, int.Parse(r1.SafeSub(1)), int.Parse(r0.SafeSub(1)));

                    thumb = new DAThumb(
                        Enum_DAThumb.MOV,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(r0);
                    thumb.Operands.Add("#0");
                    exectx.Add(thumblist, thumb);

                    DASaveMemory save = new DASaveMemory(r1, glf);
                    save.ValueRegistor = r0;
                    save.Comment = "Clear _stl_flag";
                    exectx.Add(thumblist, save);

                    exectx.UsingRegisterEnd(thumblist, r1);
                    exectx.UsingRegisterEnd(thumblist, r0);
                }
            }


            Trace.WriteLine(String.Format(
                "[{0}]{1} reset procedure delay {2} ticks({3} ms).",
                DateTime.Now.ToLongTimeString(),
                lad.Name, timer.ElapsedTicks, timer.ElapsedMilliseconds));

            // =============== 主体程序 || body_body ==================
            exectx.DisasmSymbol = ".body";
            // Programs with an SFC run their nets grouped by step, gated by step status; programs
            // without one run every block in order.
            if (lad.Sfc != null)
            {
                // With auto-active start, each Start unit found in the grid scan emits: if M8150
                // is nonzero, set S<Arg0> to 1. The counter gives each one its own label; two
                // start units produce .Init_Status_0 and .Init_Status_1.
                if(lad.Sfc.IsAutoActiveStart)
                {
                    int initcount = 0;
                    for (int y = 0; y < lad.Sfc.Height; y++)
                    {
                        for (int x = 0; x < lad.Sfc.Width; x++)
                        {
                            ISfcUnit unit = lad.Sfc[x, y];
                            if (unit != null)
                                if(unit.Type.E == Enum_SfcType.Start)
                                {
                                    LadVal val0 = new LadVal(null, 0);
                                    LadVal val1 = new LadVal(null, 0);
                                    DAThumb thumb = null;
                                    string r0 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                                    string r1 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                                    int r0num = int.Parse(r0.SafeSub(1));
                                    int r1num = int.Parse(r1.SafeSub(1));
                                    string endlabel = string.Format(".Init_Status_{0}", initcount++);
                                    // val0 and val1 are built by hand as a bool D-type value named
                                    // M8150 and an S-type value for the start unit's status, so
                                    // the generic BuildThumbLoad and BuildThumbSave can address
                                    // them.
                                    val0.Type = new LadValType(Enum_ILadValType.D, "FirstScan");
                                    val0.Type.Dat = ValDataType.Get(Enum_IValDataType.BOOL);
                                    val0.Type.InstanceInputs.Add(new List<string>() { "M0" });
                                    val0.Type.InvalidateInstances();
                                    val0.Text = "M8150";
                                    val1.Type = new LadValType(Enum_ILadValType.S, "InitStatus");
                                    val1.Type.Dat = ValDataType.Get(Enum_IValDataType.BOOL);
                                    val1.Type.InstanceInputs.Add(new List<string>() { "S0" });
                                    val1.Type.InvalidateInstances();
                                    val1.Text = "S" + unit.Arg0;
                                    DALadBlock.BuildThumbLoad(thumblist, exectx, val0, r0num);
                                    thumb = new DAThumb(
                                        Enum_DAThumb.CBZ,
                                        Enum_DAThumb_Size.Default,
                                        Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add(r0);
                                    thumb.Operands.Add(endlabel);
                                    exectx.Add(thumblist, thumb);
                                    thumb = new DAThumb(
                                        Enum_DAThumb.MOV,
                                        Enum_DAThumb_Size.S,
                                        Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add(r1);
                                    thumb.Operands.Add("#1");
                                    thumb.Comment = String.Format("Initialize {0} first scan", val1.Text);
                                    exectx.Add(thumblist, thumb);
                                    DALadBlock.BuildThumbSave(thumblist, exectx, val1, r0num, r1num);
                                    thumb = new DAThumb(
                                        Enum_DAThumb.LABEL,
                                        Enum_DAThumb_Size.Default,
                                        Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add(endlabel);
                                    exectx.Add(thumblist, thumb);
                                    exectx.UsingRegisterEnd(thumblist, r1);
                                    exectx.UsingRegisterEnd(thumblist, r0);
                                }
                        }
                    }
                }
                // The executable units are kept in unitexes because the SFC disassembly record at
                // the end walks the same list.
                unitexes = lad.Sfc.GetUnitExes();
                foreach (ISfcUnitExe unitexe in unitexes)
                {
                    // Units with no condition statuses run their nets unconditionally. Only units
                    // with at least one status get the step-signal gate.
                    if (unitexe.CondStatus.Count() > 0)
                    {
                        DAThumb thumb = null;
                        DAGlobalOccupied occupied = new DAGlobalOccupied((ILadUnit)null);

                        // The step signal normally lives in r8. When OtherASM returns a register
                        // for STLActiveSignal, that register is used instead, and r8 is not
                        // reserved.
                        string useriaload = exectx.OtherASM?.UseRegister(
                            thumblist, 
                            exectx,
                            OtherASM_RegisterFunction.STLActiveSignal);
                        // The Stl fields of exectx stay set while this unit's nets are built and
                        // are reset after its end label. Two fresh .L labels come from the shared
                        // UsedLabels counter.
                        exectx.IsSfcStrategy = true;
                        exectx.StlIndex = unitexe.CondStatus[0];
                        exectx.StlSignal = "r8";
                        exectx.StlEndLabel = String.Format(".L{0}", exectx.UsedLabels++);
                        exectx.StlKeepFalseLabel = String.Format(".L{0}", exectx.UsedLabels++);
                        exectx.StlKeepFalseUnits.Clear();
                        if (!string.IsNullOrEmpty(useriaload))
                        {
                            exectx.StlSignal = useriaload;
                            DALadBlock.BuildThumbLoadS(thumblist, exectx, unitexe.CondStatus[0], int.Parse(useriaload.SafeSub(1)));
                        }
                        else
                        {
                            exectx.UsingRegisterBegin(thumblist, exectx.StlSignal);
                            DALadBlock.BuildThumbLoadS(thumblist, exectx, unitexe.CondStatus[0], 8);
                        }
                        int rtrylocal = exectx.InputArgs.RI(0);
                        exectx.UsingRegisterBegin(thumblist, "r" + rtrylocal);
                        // The signal is the AND of all condition statuses. With statuses [2,5], it
                        // is S2 & S5; the first-argument register serves as scratch for each
                        // further status.
                        for (int subi = 1; subi < unitexe.CondStatus.Count(); subi++)
                        {
                            int Sub = unitexe.CondStatus[subi];
                            DALadBlock.BuildThumbLoadS(thumblist, exectx, Sub, rtrylocal);
                            thumb = new DAThumb(
                                Enum_DAThumb.AND,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(exectx.StlSignal);
                            thumb.Operands.Add(exectx.StlSignal);
                            thumb.Operands.Add("r" + rtrylocal);
                            exectx.Add(thumblist, thumb);
                        }
                        exectx.UsingRegisterEnd(thumblist, "r" + rtrylocal);

                        // occupied与SFC无关 _-------------------->
                        uint address = exectx.GetGlobalAddress(exectx.AllocLadGU());
                        // A byte-sized global unit keeps the previous signal. The old value is
                        // loaded into r0, the new signal is stored over it, and the two are ORed.
                        // CBZ then skips the nets only when the step was inactive both last time
                        // and now: old 1 with new 0 still runs the nets once.
                        string r0 = exectx.UsingRegisterBegin_FreeFirst(thumblist);

                        DALoadMemory load = new DALoadMemory(r0, address, Enum_DAThumb_Size.B);
                            load.EnumSize = exectx.GetGlobalAddress_ThumbEnumSize();
                        exectx.AddTiRelink(DALibThumbInfoRelink.CreateGlobal());
                        exectx.Add(thumblist, load);

                        string r1 = exectx.UsingRegisterBegin_FreeFirst(thumblist);
                        DASaveMemory save = new DASaveMemory(r1, address, Enum_DAThumb_Size.B);
                        save.EnumSize = exectx.GetGlobalAddress_ThumbEnumSize();
                        save.ValueRegistor = exectx.StlSignal;
                        exectx.AddTiRelink(DALibThumbInfoRelink.CreateGlobal());
                        exectx.Add(thumblist, save);
                        thumb = new DAThumb(
                                Enum_DAThumb.ORR,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(r0);
                        thumb.Operands.Add(r0);
                        thumb.Operands.Add(exectx.StlSignal);
                        exectx.Add(thumblist, thumb);

                        // The release instructions are captured in throwaway lists only to test
                        // whether releasing r1 and r0 would emit any code. If either would, the
                        // generator throws instead of emitting the branch.
                        List<DAThumb> restores = new List<DAThumb>();
                        exectx.UsingRegisterEnd(restores, r1);
                        List<DAThumb> restored = new List<DAThumb>();
                        exectx.UsingRegisterEnd(restored, r0);

                        if (restores.Count() == 0 && restored.Count() == 0)
                        {
                            thumb = new DAThumb(
                                Enum_DAThumb.CBZ,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(r0);
                            thumb.Operands.Add(exectx.StlKeepFalseLabel);
                            exectx.Add(thumblist, thumb);
                        }
                        else
                        {
                            throw new Exception("STL:寄存器肯定有空闲，👴懒得处理。");
                        }
                    }

                    // The reset and set status lists are refilled per unit from CondStatus and
                    // TranStatus before its nets are built, so each net sees only its own step's
                    // transition statuses.
                    exectx.TranResetStatus.Clear();
                    exectx.TranSetStatus.Clear();
                    foreach (int status in unitexe.CondStatus)
                    {
                        exectx.TranResetStatus.Add(status);
                    }
                    foreach (int status in unitexe.TranStatus)
                    {
                        exectx.TranSetStatus.Add(status);
                    }
                    // The net range is clipped to the existing blocks: negative indices are
                    // skipped, and the loop stops at the first index past the last block.
                    for (int netidx = unitexe.Unit.NetStart; netidx < unitexe.Unit.NetStart + unitexe.Unit.NetCount; netidx++)
                    {
                        if (netidx < 0)
                            continue;
                        if (netidx >= blocks.Count())
                            break;
                        DALadBlock block = blocks[netidx];

                        DALadExeTask task = new DALadExeTask();
                        exectx.SetupNetGU(block.Net);
                        if (exectx?.OtherASM?.InitTask(thumblist, exectx, task) != true)
                        {
                            task.RID = 4;
                            task.TrueLabel = null;
                            task.FalseLabel = null;
                        }

                        // Each block records the thumb index where its code starts and a zero
                        // count before BuildThumb, and the disassembly data uses that start index
                        // later.
                        block.ThumbIndex = exectx.ThumbIndex;
                        block.ThumbCount = 0;
                        block.BuildThumb(thumblist, exectx, task);
                    }

                    if (unitexe.CondStatus.Count() > 0)
                    {
                        DAThumb thumb = null;
                        // When keep-false units were recorded, the active path branches over the
                        // keep-false section to the end label. With none recorded, the keep-false
                        // label directly precedes the end label and no branch is needed.
                        if (exectx.StlKeepFalseUnits.Count() > 0)
                        {
                            thumb = new DAThumb(
                                Enum_DAThumb.B,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(exectx.StlEndLabel);
                            exectx.Add(thumblist, thumb);
                        }

                        thumb = new DAThumb(
                            Enum_DAThumb.LABEL,
                            Enum_DAThumb_Size.Default,
                            Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(exectx.StlKeepFalseLabel);
                        exectx.Add(thumblist, thumb);
                        if (exectx.StlKeepFalseUnits.Count() > 0)
                        {
                            DALadExeTask task = new DALadExeTask();
                            if (exectx?.OtherASM?.InitTask(thumblist, exectx, task) != true)
                            {
                                task.RID = 4;
                                task.TrueLabel = null;
                                task.FalseLabel = null;
                            }

                            // In the keep-false section, the task register is first set to 0, and
                            // each recorded unit is then emitted with that false input.
                            thumb = new DAThumb(
                                Enum_DAThumb.MOV,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(string.Format("r{0}",task.RID));
                            thumb.Operands.Add("#0");
                            exectx.Add(thumblist, thumb);

                            foreach (ILadUnit unit in exectx.StlKeepFalseUnits.ToArray())
                            {
                                DALadBlock.BuildThumb_StlKeepFalse(thumblist, exectx, task, unit, unit.Type.E);
                            }
                        }
                        thumb = new DAThumb(
                            Enum_DAThumb.LABEL,
                            Enum_DAThumb_Size.Default,
                            Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(exectx.StlEndLabel);
                        exectx.Add(thumblist, thumb);
                        // The signal register is released and every Stl field is restored to its
                        // idle value (-1, null, empty), so the next unit or a non-SFC build starts
                        // clean.
                        exectx.UsingRegisterEnd(thumblist, exectx.StlSignal);
                        exectx.StlIndex = -1;
                        exectx.StlSignal = null;
                        exectx.StlEndLabel = null;
                        exectx.StlKeepFalseLabel = null;
                        exectx.StlKeepFalseUnits.Clear();
                    }
                }
            }
            else
            {
                // Without an SFC, every block is built in order with its own task. The fallback
                // task register is 4, as above.
                foreach (DALadBlock block in blocks)
                {
                    DALadExeTask task = new DALadExeTask();
                    exectx.SetupNetGU(block.Net);
                    if (exectx?.OtherASM?.InitTask(thumblist, exectx, task) != true)
                    {
                        task.RID = 4;
                        task.TrueLabel = null;
                        task.FalseLabel = null;
                    }

                    block.ThumbIndex = exectx.ThumbIndex;
                    block.ThumbCount = 0;
                    block.BuildThumb(thumblist, exectx, task);
                }
            }

            // =========== body_pin =======
            Trace.WriteLine(String.Format(
                "[{0}]{1} execution procedure delay {2} ticks({3} ms).",
                DateTime.Now.ToLongTimeString(),
                lad.Name, timer.ElapsedTicks, timer.ElapsedMilliseconds));

            // The return label is appended directly to the list rather than through exectx.Add.
            // The working register, then the local frame, are released after it, so every branch
            // to the return label passes through this teardown.
            DAThumb ladret = new DAThumb(
                Enum_DAThumb.LABEL,
                Enum_DAThumb_Size.Default,
                Enum_DAThumb_Condition.None);
            ladret.Operands.Add(exectx.ReturnLabel);
            thumblist.Add(ladret);
            exectx.UsingRegisterEnd(thumblist, exectx.OtherASM is Draverio.Core.DirectlyAsse.RISCV32.Assemblies.DARV32FromARM ? "r8" : "r4");
            if (exectx.LocalSize > 0)
            {
                exectx.StackPop(thumblist, exectx.LocalSize);
            }
            exectx.Spi = 0;

            exectx.DisasmSymbol = null;

            // globalsize counts one unit per used global value on RT1061 devices and four per
            // value otherwise, which matches the unit size used by the clearing loop in the init
            // routine.
            if (dev != null && dev.IsRT1061)
            {
                globalsize = (uint)exectx.GlobalUsedValues.Count();
            }
            else
            {
                globalsize = (uint)exectx.GlobalUsedValues.Count() * 4;
            }

            #region "生成重载的THUMB指令"
            NormalizeThumb(thumblist, timer);

            Trace.WriteLine(String.Format(
                "[{0}]{1} normalize THUMB-2 delay {2} ticks({3} ms).",
                DateTime.Now.ToLongTimeString(),
                lad.Name, timer.ElapsedTicks, timer.ElapsedMilliseconds));
            #endregion

            // A trailing word zone after normalization is removed from the body and kept aside.
            // The text output writes it after the final pop, so the data sits after the epilogue.
            if (thumblist.LastOrDefault() is DAWordZone)
            {
                wordzoneend = (DAWordZone)thumblist.LastOrDefault();
                thumblist.RemoveAt(thumblist.Count() - 1);
            }

            if (DASystem.DirectlyAddressWithoutSymbolRelinkStrategy)
            {
                DirectlyAddress(thumblist);
            }
            Trace.WriteLine(String.Format(
                "[{0}]{1} directly addresses delay {2} ticks({3} ms).",
                DateTime.Now.ToLongTimeString(),
                lad.Name, timer.ElapsedTicks, timer.ElapsedMilliseconds));
            // ========

            #region "输出反汇编码"
            foreach (string regname in exectx.UsedRegisters)
            {
                // lr and pc are filtered out of the used registers so that exactly one lr ends the
                // push list and exactly one pc ends the pop list. Used {r4, r5, lr} gives push
                // {r4,r5,lr} and pop {r4,r5,pc}, and the pop returns.
                if (!regname.Equals("lr") && !regname.Equals("pc"))
                {
                    binfinalassemblies1.Add(regname);
                    binfinalassemblies2.Add(regname);
                }
            }
            binfinalassemblies1.Add("lr");
            binfinalassemblies2.Add("pc");

            // All text output is skipped in machine-binary mode, where only the instruction lists
            // and machine coder results are produced.
            if (!DASystem.DirectlyCreateMachineBinary) // 不是机器码模式 ———————————————— ARM ASM >
            {
                // The header adds the system attribute lines, the source file name and a .global
                // for each EABI symbol the body used.
                if (contains_head)
                {
                    sw.WriteLine(".syntax unified");
                    foreach (string attr in sys.SAttrs)
                    {
                        sw.WriteLine(attr);
                    }
                    sw.WriteLine(".syntax unified");
                    sw.WriteLine(".file   \"{0}\"", filename);

                    foreach (string eabi in exectx.UsedEabis)
                    {
                        sw.WriteLine(".global {0}", eabi);
                    }
                }

                // The init routine's section and symbol header are written before its body,
                // because its instructions are streamed to sw one by one as they are built.
                if (contains_init)
                {
                    sw.WriteLine(".section .text.{0},\"ax\",%progbits", lad.CInit);
                    sw.WriteLine(".align 2");
                    sw.WriteLine(".global {0}", lad.CInit);
                    sw.WriteLine(".thumb");
                    sw.WriteLine(".thumb_func");
                    sw.WriteLine(".type {0}, %function", lad.CInit);
                    sw.WriteLine("{0}:", lad.CInit);
                }
            }

            // =========== 初始化程序 || init ==========
            if (contains_init)
            {
                // The init routine is built on a clone of the context, so register state, relinks
                // and other changes made here do not reach the body's context. The saved context
                // is restored once init generation is done.
                DALadExeContext exectxsaved = exectx;
                exectx = exectx.Clone();
                // If OtherASM emits its own clear-edge code, the default push, stack-limit call,
                // global clearing and pop are all skipped.
                bool clearedge = exectx.OtherASM?.ClearEdge(initlist, exectx, this, "ClearEdgeHub") ?? false;
                string r0 = null;
                string r1 = null;
                string r2 = null;
                if (!clearedge)
                {
                    exectx.UsingRegisterClear();
                    r0 = exectx.UsingRegisterBegin_FreeFirst(initlist);
                    r1 = exectx.UsingRegisterBegin_FreeFirst(initlist);
                    r2 = exectx.UsingRegisterBegin_FreeFirst(initlist);

                    DAThumb thumb = new DAThumb(
                        Enum_DAThumb.PUSH,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    // Three free registers plus lr are pushed, and the matching pop at the end
                    // restores the same three and returns through pc.
                    thumb.Operands.Add(String.Format("{{{0}, {1}, {2}, lr}}", r0, r1, r2));
                    initlist.Add(thumb);
                    if (!DASystem.DirectlyCreateMachineBinary)
                    {
                        sw.WriteLine(thumb);
                    }

                    // Only the main program with a known device sets the stack limit, by passing
                    // CStackLimit in the first allocated register to SetStackLimit.
                    if (lad.IsMain && dev != null)
                    {
                        thumb = new DAThumb(
                            Enum_DAThumb.MOV,
                            Enum_DAThumb_Size.Default,
                            Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(r0);
                        thumb.Operands.Add(String.Format("#{0}", dev.CStackLimit));
                        initlist.Add(thumb);
                        if (!DASystem.DirectlyCreateMachineBinary)
                        {
                            sw.WriteLine(thumb);
                        }

                        thumb = new DAThumb(
                            Enum_DAThumb.BL,
                            Enum_DAThumb_Size.Default,
                            Enum_DAThumb_Condition.None);
                        thumb.Operands.Add("SetStackLimit");
                        initlist.Add(thumb);
                        if (!DASystem.DirectlyCreateMachineBinary)
                        {
                            sw.WriteLine(thumb);
                        }
                    }

                    #region "清空全局变量区"
                    // The clearing loop stores zero at base + offset, starting at 4092 and
                    // stepping down by the unit size, then stops once offset 0 has been written.
                    // The zero test follows the store, so offset 0 is cleared as well. With unit
                    // size 4 that is 1024 stores: 4092, 4088, …, 0.
                    if (lad.IsMain)
                    {
                        int unitsize = (dev != null && dev.IsRT1061) ? 1 : 4;
                        int offset = 4092;
                        if (offset >= 0)
                        {
                            thumb = new DAThumb(
                                Enum_DAThumb.MOV,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(r0);
                            thumb.Operands.Add(String.Format("#{0}", offset));
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                sw.WriteLine(thumb);
                            }

                            // This index is the list position of the base-load instruction, and
                            // the relink below targets it.
                            int globalbaseindex = initlist.Count;
                            thumb = new DAThumb(
                                Enum_DAThumb.MOV,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(r1);
                            // The binary base is computed from the global address as ((G -
                            // 0x22000000) >> 5) + 0x20000000. For G = 0x22000400, this is 0x400 >>
                            // 5 = 0x20, giving 0x20000020.
                            thumb.Operands.Add(String.Format("#{0}", ((exectx.GlobalAddress - 0x22000000u) >> 5) + 0x20000000u));
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                // In text form, the base comes from the literal at .Init_L_Const,
                                // which is written after the init body from exectx.GlobalAddress.
                                sw.WriteLine("ldr r1, .Init_L_Const");
                            }

                            thumb = new DAThumb(
                                Enum_DAThumb.MOV,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(r2);
                            thumb.Operands.Add("#0");
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                sw.WriteLine(thumb);
                            }

                            thumb = new DAThumb(
                                Enum_DAThumb.LABEL,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(".Init_GlobalLoop_Begin");
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                sw.WriteLine(thumb);
                            }

                            thumb = new DAThumb(
                                Enum_DAThumb.STR,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(r2);
                            thumb.Operands.Add(String.Format("[{0}, {1}]", r1, r0));
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                sw.WriteLine(thumb);
                            }

                            thumb = new DAThumb(
                                Enum_DAThumb.CBZ,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(r0);
                            thumb.Operands.Add(".Init_GlobalLoop_End");
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                sw.WriteLine(thumb);
                            }

                            thumb = new DAThumb(
                                Enum_DAThumb.SUB,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(r0);
                            thumb.Operands.Add(r0);
                            thumb.Operands.Add(String.Format("#{0}", unitsize));
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                sw.WriteLine(thumb);
                            }

                            thumb = new DAThumb(
                                Enum_DAThumb.B,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(".Init_GlobalLoop_Begin");
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                sw.WriteLine(thumb);
                            }

                            thumb = new DAThumb(
                                Enum_DAThumb.LABEL,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(".Init_GlobalLoop_End");
                            initlist.Add(thumb);
                            if (!DASystem.DirectlyCreateMachineBinary)
                            {
                                sw.WriteLine(thumb);
                            }

                            DALibThumbInfoRelink relink = DALibThumbInfoRelink.CreateGlobal();
                            // The relink points at the instruction of the init list that loads
                            // the global base, so the linker can patch it.
                            relink.ThumbIndex = globalbaseindex;
                            exectx.InitTiRelinks.Add(relink);
                            // This index list is filled together with the relink for the base-load
                            // instruction.
                            exectx.IniGPinIndics.Add(1);
                        }
                    }
                    #endregion
                }

                #region "调用其他程序的初始化"
                // Only the main program gets the hub. It is named ClearEdgeHub and is called from
                // the init routine unless OtherASM took over the clear-edge code.
                if (lad.IsMain)
                {
                    DAThumb thumb = null;
                    inithub = "ClearEdgeHub";
                    inithublist.Clear();
                    if (!clearedge)
                    {
                        thumb = new DAThumb(
                            Enum_DAThumb.BL,
                            Enum_DAThumb_Size.Default,
                            Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(inithub);
                        initlist.Add(thumb);
                        if (!DASystem.DirectlyCreateMachineBinary)
                        {
                            sw.WriteLine(thumb);
                        }
                    }

                    // The hub saves lr, calls CInit of every other program in the parent, and
                    // returns by popping pc. With programs Main, B and C, the hub for Main calls
                    // B's init and C's init.
                    thumb = new DAThumb(
                        Enum_DAThumb.PUSH,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("{lr}");
                    inithublist.Add(thumb);

                    foreach (ILad sublad in lad.Parent.Lads)
                    {
                        // Reference equality leaves the current program out of its own hub, so its
                        // init is not called a second time.
                        if (!object.ReferenceEquals(sublad, lad))
                        {
                            thumb = new DAThumb(
                                Enum_DAThumb.BL,
                                Enum_DAThumb_Size.Default,
                                Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(sublad.CInit);
                            inithublist.Add(thumb);
                        }
                    }

                    thumb = new DAThumb(
                        Enum_DAThumb.POP,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("{pc}");
                    inithublist.Add(thumb);
                }
                #endregion

                // Registers are released in reverse order of allocation before the pop that
                // mirrors the push.
                if (!clearedge)
                {
                    exectx.UsingRegisterEnd(initlist, r2);
                    exectx.UsingRegisterEnd(initlist, r1);
                    exectx.UsingRegisterEnd(initlist, r0);

                    DAThumb thumb = new DAThumb(
                        Enum_DAThumb.POP,
                        Enum_DAThumb_Size.Default,
                        Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(String.Format("{{{0}, {1}, {2}, pc}}", r0, r1, r2));
                    initlist.Add(thumb);
                    if (!DASystem.DirectlyCreateMachineBinary)
                    {
                        sw.WriteLine(thumb);
                    }
                }

                // When OtherASM normalizes both lists, its results carry the entry names.
                // Otherwise, in machine-binary mode, the machine coder builds the init program,
                // and the hub program only when a hub name was set, that is, for the main program.
                otherasm_init = exectx.OtherASM?.NormalizeThumb(initlist, this, exectx, argctx, OtherASM_ProgramWork.Init);
                otherasm_inithub = exectx.OtherASM?.NormalizeThumb(inithublist, this, exectx, argctx, OtherASM_ProgramWork.InitHub);
                if (otherasm_init != null && otherasm_inithub != null)
                {
                    otherasm_init.EntryName = lad.CInit;
                    otherasm_inithub.EntryName = inithub;
                }
                else if (DASystem.DirectlyCreateMachineBinary)
                {
                    DAMachineCoder coder = new DAMachineCoder();
                    initmachineprogram = coder.Create(this, lad.CInit, initlist, false);
                    if (!String.IsNullOrEmpty(inithub))
                    {
                        inithubmachineprogram = coder.Create(this, inithub, inithublist, false);
                    }
                }
                // The body's context is restored here, so the output and disassembly steps below
                // use the body's registers and relinks again.
                exectx = exectxsaved;
            }

            if (contains_init && !DASystem.DirectlyCreateMachineBinary)
            {
                sw.WriteLine(".align 2");
                sw.WriteLine(".Init_L_Const:");
                // The literal pool sits after the init body so that the "ldr r1, .Init_L_Const"
                // written above can reach it.
                sw.WriteLine(".word {0}", exectx.GlobalAddress);
                sw.WriteLine(".size\t{0}, .-{0}", lad.CInit);

                // Unlike the init routine, the hub is written in one piece from its finished list,
                // in its own section.
                if (!String.IsNullOrEmpty(inithub))
                {
                    sw.WriteLine(".section .text.{0},\"ax\",%progbits", inithub);
                    sw.WriteLine(".align 2");
                    sw.WriteLine(".global {0}", inithub);
                    sw.WriteLine(".thumb");
                    sw.WriteLine(".thumb_func");
                    sw.WriteLine(".type {0}, %function", inithub);
                    sw.WriteLine("{0}:", inithub);
                    foreach (var assembly in inithublist)
                    {
                        sw.WriteLine(assembly);
                    }
                    sw.WriteLine(".size\t{0}, .-{0}", inithub);
                }
            }

            // The body is written between a push of the used registers plus lr and a pop that ends
            // in pc, and the word zone removed earlier follows the pop.
            if (!DASystem.DirectlyCreateMachineBinary)
            {
                sw.WriteLine(".section .text.{0},\"ax\",%progbits", lad.CName);
                sw.WriteLine(".align 2");
                sw.WriteLine(".global {0}", lad.CName);
                sw.WriteLine(".thumb");
                sw.WriteLine(".thumb_func");
                sw.WriteLine(".type {0}, %function", lad.CName);
                sw.WriteLine("{0}:", lad.CName);
                // The loop puts a comma between items and a closing brace after the last one. The
                // list always has lr or pc, so it is never empty.
                sw.Write("push {");
                for (int subi = 0; subi < binfinalassemblies1.Count(); subi++)
                {
                    sw.Write(binfinalassemblies1[subi]);
                    sw.Write(subi + 1 >= binfinalassemblies1.Count() ? "}" : ",");
                }
                sw.WriteLine();
                foreach (var assembly in thumblist)
                {
                    sw.WriteLine(assembly);
                }
                sw.Write("pop {");
                for (int subi = 0; subi < binfinalassemblies2.Count(); subi++)
                {
                    sw.Write(binfinalassemblies2[subi]);
                    sw.Write(subi + 1 >= binfinalassemblies2.Count() ? "}" : ",");
                }
                sw.WriteLine();
                if (wordzoneend != null)
                {
                    sw.WriteLine(wordzoneend);
                }
                sw.WriteLine(".size\t{0}, .-{0}", lad.CName);
            }
            #endregion

            // =========== 机器码输出 ==========
            #region "输出BIN机器码"
            List<DAThumb> bsnewthumblist = new List<DAThumb>(); // 总输出流（含_wordzone || _used_registers）
            // A fresh disassembly stream is kept in a field. Each record is a marker byte: 7 for a
            // word zone plus its index, or 6 for a data segment plus a kind byte and its contents.
            disasmdata = new DADMemoryStream(); // 反汇编缓存流

            // ThumbIndex is reset before the body is replayed into a new list, so the word-zone
            // indices recorded here count from the body's first instruction.
            wordzoneindics = new List<int>();
            exectx.ThumbIndex = 0;
            exectx.DebugThumbListClear();
            // Each DASM_DataWrite hook of OtherASM can write its own record; the default record is
            // written only when there is no hook or it returns false.
            if (!(exectx.OtherASM?.DASM_DataWrite_WordZoneIndics(disasmdata, exectx) ?? false))
            {
                for (int subi = 0; subi < thumblist.Count(); subi++)
                {
                    DAThumb thumb = thumblist[subi];
                    if (thumb.E == Enum_DAThumb.WORD_ZONE)
                    {
                        disasmdata.WriteByte(7); // Word_Zone
                        disasmdata.WriteNumber(exectx.ThumbIndex);
                        wordzoneindics.Add(exectx.ThumbIndex);
                    }
                    exectx.Add(bsnewthumblist, thumb);
                }
                // The word zone removed from the end is recorded at ThumbIndex + 1, one past the
                // index reached after the replay.
                if (wordzoneend != null)
                {
                    disasmdata.WriteByte(7); // Word_Zone
                    disasmdata.WriteNumber(exectx.ThumbIndex + 1);
                    wordzoneindics.Add(exectx.ThumbIndex + 1);
                }
            }

            exectx.ThumbIndex = 0;
            exectx.DebugThumbListClear();
            // Kind 1 lists the used registers and kind 2 the local variables. Each is written only
            // when nonempty.
            if (!(exectx.OtherASM?.DASM_DataWrite_UsedRegisters(disasmdata, exectx) ?? false))
            {
                if (exectx.UsedRegisters.Count() > 0)
                {
                    disasmdata.WriteByte(6); // DataSegment
                    disasmdata.WriteByte(1);
                    exectx.SaveUsedRegisters(disasmdata);
                }
            }
            if (!(exectx.OtherASM?.DASM_DataWrite_LocalVariables(disasmdata, exectx) ?? false))
            {
                if (exectx.LocalSize > 0)
                {
                    disasmdata.WriteByte(6); // DataSegment
                    disasmdata.WriteByte(2);
                    exectx.SaveLocalVariables(disasmdata);
                }
            }

            // Kind 6 holds the communication address indices as a count followed by deltas from
            // the previous value. A value lower than its predecessor is written as 0. [3, 10, 8]
            // gives 3, 7, 0.
            if (!(exectx.OtherASM?.DASM_DataWrite_ComAddresses_Birth(disasmdata, exectx) ?? false))
            {
                if (comaddrindics != null)
                {
                    int lastnumber = 0;
                    disasmdata.WriteByte(6);
                    disasmdata.WriteByte(6);
                    disasmdata.WriteNumber(comaddrindics.Count());
                    foreach (int comaddr in comaddrindics)
                    {
                        if (comaddr < lastnumber)
                        {
                            disasmdata.WriteNumber(0);
                        }
                        else
                        {
                            disasmdata.WriteNumber(comaddr - lastnumber);
                        }
                        lastnumber = comaddr;
                    }
                }
            }
            // Kind 7 uses the same delta encoding on the keys and writes each entry's value as a
            // number right after its delta.
            if (!(exectx.OtherASM?.DASM_DataWrite_ComAddresses_Die(disasmdata, exectx) ?? false))
            {
                if (comaddrdies != null)
                {
                    int lastnumber = 0;
                    disasmdata.WriteByte(6);
                    disasmdata.WriteByte(7);
                    disasmdata.WriteNumber(comaddrdies.Count());
                    foreach (var comaddr in comaddrdies)
                    {
                        if (comaddr.Key < lastnumber)
                        {
                            disasmdata.WriteNumber(0);
                        }
                        else
                        {
                            disasmdata.WriteNumber(comaddr.Key - lastnumber);
                        }
                        disasmdata.WriteNumber((int)comaddr.Value);
                        lastnumber = comaddr.Key;
                    }
                }
            }
            // OtherASM can append further records of its own before the per-net data.
            exectx.OtherASM?.DASM_DataWrite_OtherAux(disasmdata, exectx);

            // unitexes is set only in the SFC branch above, so it is read here only under the same
            // condition. Kind 5 lists each unit's net start and count, followed by the data of
            // every net in range. Indices outside the blocks are logged and skipped.
            if (lad.Sfc != null)
            {
                disasmdata.WriteByte(6); // DataSegment
                disasmdata.WriteByte(5);
                disasmdata.WriteNumber(unitexes.Count());
                foreach (ISfcUnitExe unitexe in unitexes)
                {
                    disasmdata.WriteNumber(unitexe.Unit.NetStart);
                    disasmdata.WriteNumber(unitexe.Unit.NetCount);
                    for (int idx = unitexe.Unit.NetStart; idx < unitexe.Unit.NetStart + unitexe.Unit.NetCount; idx++)
                    {
                        if (idx < 0 || idx >= blocks.Count())
                        {
                            App.Log.WriteDate("SFC网络索引异常。{0}不在{1}个网络的范围", idx, blocks.Count());
                            continue;
                        }
                        DALadBlock block = blocks[idx];
                        ILadNet net = lad[idx];
                        DisasmDataWrite(block, net);
                    }
                }
            }
            else
            {
                // Without an SFC, every block is paired with the net of the same index, so the
                // program must have at least as many nets as there are blocks.
                for (int idx = 0; idx < blocks.Count(); idx++)
                {
                    DALadBlock block = blocks[idx];
                    ILadNet net = lad[idx];
                    DisasmDataWrite(block, net);
                }
            }

            #endregion

            // ========== 梯形图程序的二进制数据输出 ==========
            #region "梯形图程序二进制输出"

            exectx.InitTiRelinks.Sort((aa , bb) =>
            {
                // Both relink lists are sorted by ascending data offset, so whatever reads them
                // gets the entries in address order, whatever order they were added in.
                return aa.Info.DataOffset.CompareTo(bb.Info.DataOffset);
            });
            exectx.TiRelinks.Sort((aa, bb) =>
            {
                return aa.Info.DataOffset.CompareTo(bb.Info.DataOffset);
            });

            Trace.WriteLine(String.Format(
                "[{0}]{1} write binary delay {2} ticks({3} ms).",
                DateTime.Now.ToLongTimeString(),
                lad.Name, timer.ElapsedTicks, timer.ElapsedMilliseconds));
            #endregion

            // The stopwatch is stopped only after the last timing message, so the final message
            // covers the whole generation.
            timer.Stop();
        }
    }
}
