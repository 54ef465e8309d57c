/*
 * Converts DALad's ladder nets to and from a compact byte stream of disassembly records.
 * DisasmDataWrite emits one net record per block, and the parameterless BuildFromThumbs resets the
 * stream and replays it. While replaying, it grows the lad net list and the block list in step,
 * picks an emulator for the call entry, and dispatches each record to per-net rebuilding, register
 * or local-variable loading, or the common-address tables. exectx holds the running thumb index
 * that both directions delta-encode against, so records must be read in the order they were
 * written. BeforeExecute and GlobalRecord append helper thumbs to a thumb list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Amulates;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// 处理直接编译的梯形图程序
    /// </summary>
    public partial class DALad : IDisposable
    {
        /// <summary>
        /// Writes one net record: tag 6, a subcode (0 ladder, 3 STL, 4 FBD), the thumb-index delta,
        /// then the block's own data. A null net or any other program type falls back to subcode 0.
        /// </summary>
        public void DisasmDataWrite(DALadBlock block, ILadNet net)
        {
            byte subcode = 0;
            switch (net?.ProgType)
            {
                case Enum_ProgramType.LADDER: subcode = 0; break;
                case Enum_ProgramType.STL: subcode = 3; break;
                case Enum_ProgramType.Fbd: subcode = 4; break;
            }

            disasmdata.WriteByte(6);
            disasmdata.WriteByte(subcode);
            // Delta-encoded against the previous net: if the last block started at thumb 10 and
            // this one at 25, 15 is written, and the reader's running index adds it back to reach
            // 25. Updating exectx afterwards makes the next delta relative to this block.
            disasmdata.WriteNumber(block.ThumbIndex - exectx.ThumbIndex);
            exectx.ThumbIndex = block.ThumbIndex;

            block.WriteDisasmData(disasmdata, exectx);
        }
        /// <summary>
        /// Reads the leading run of tag-7 records, each holding one word-zone index, into the call
        /// entry. The loop ends on the first byte that isn't 7, and that byte has already been
        /// consumed; an empty run leaves the list empty.
        /// </summary>
        public void DisasmLoadCallEntry()
        {
            disasmdata.Reset();
            callentry.WordZoneIndics.Clear();
            int cmdtype = disasmdata.ReadByte();
            while (cmdtype == 7)
            {
                int wzindic = disasmdata.ReadNumber();
                callentry.WordZoneIndics.Add(wzindic);
                cmdtype = disasmdata.ReadByte();
            }
        }
        public void BuildFromThumbs()
        {
            DASystem sys = (DASystem)App.DAS;
            DADAmulate amulate = new DADAmulate();
            int netindex = 0;
            DADRV32Entry cialtmp = null;

            disasmdata.Reset();
            blocks.Clear();

            // Working on a clone keeps thumb-index and debug-list changes made during parsing off
            // the system's shared context.
            exectx = sys.ExeCtx.Clone();
            exectx.ThumbIndex = 0;
            exectx.DebugThumbListClear();

            // For an RV32 call entry, the emulator wraps an RV32 emulator with its GP set. The
            // entry is held in cialtmp so that BS_Enter runs once, just before the first net or
            // parallel-net record.
            if (callentry?.DataContext is DADRV32Entry)
            {
                DADRV32Entry cial = (DADRV32Entry)callentry.DataContext;
                DARV32Amulate rv32amulate = new DARV32Amulate();
                rv32amulate.SetGP(exectx.GP_Address);
                cialtmp = cial;

                amulate = new DADAmulate_FromOtherASM(rv32amulate);
            }
            else
            {
                // Otherwise, thumbs from index 1 are scanned for the first that isn't a plain LDR
                // (not LDR, an immediate second operand, or r4 as first operand), and the run
                // 1..t-1 before it is emulated. If every later thumb is a plain LDR, nothing is
                // emulated.
                for (int t = 1; t < callentry.Thumbs.Count(); t++)
                {
                    DADThumb thumb = callentry.Thumbs[t];
                    UInt32 tmpi;
                    if (thumb.E != Enum_DAThumb.LDR || thumb.TryGetImme(1, out tmpi) || thumb.Operands[0].Equals("r4"))
                    {
                        amulate.Amulate(callentry, 1, t - 1);
                        break;
                    }
                }
            }

            // Any exception stops parsing and keeps the nets and blocks rebuilt up to that point.
            try
            {
                while (!disasmdata.EndOfStream)
                {
                    // Each record starts with a tag byte: 7 for a word-zone index, 6 for a record
                    // with a subtype byte. Any other tag is read and ignored.
                    byte cmdtype = disasmdata.ReadByte();
                    if (cmdtype == 7) // WordZoneIndics出现
                    {
                        // When no other-ASM handler takes the record, its single number is skipped
                        // to keep the stream aligned.
                        if (!(exectx.OtherASM?.DASM_DataRead_WordZoneIndics(disasmdata, this, exectx, argctx) ?? false)) disasmdata.ReadNumber();
                    }
                    else if (cmdtype == 6) // Net出现
                    {
                        byte subtype = disasmdata.ReadByte();
                        switch (subtype)
                        {
                            case 0x00: // 梯形
                            case 0x03: // STL
                            case 0x04: // FBD
                                {
                                    if (cialtmp != null)
                                    {
                                        ((DARV32Amulate)((DADAmulate_FromOtherASM)amulate).OtherASM).BS_Enter(cialtmp);
                                        cialtmp = null;
                                    }

                                    LadNet net = null;
                                    DALadBlock block = null;

                                    // 梯形网络读取
                                    while (lad.Count <= netindex)
                                    {
                                        net = new LadNet(lad);
                                        lad.Add(net);
                                    }
                                    while (blocks.Count() <= netindex)
                                    {
                                        block = new DALadBlock();
                                        blocks.Add(block);
                                    }
                                    net = lad[netindex] as LadNet;
                                    block = blocks[netindex];

                                    BuildFromThumbs(block, net, amulate, subtype);

                                    // Only these plain net records advance netindex; parallel-net
                                    // records address nets by their own explicit indices.
                                    netindex++; break;
                                }
                            case 0x01: // UsedRegisters
                                if (!(exectx.OtherASM?.DASM_DataRead_UsedRegisters(disasmdata, this, exectx, argctx) ?? false)) exectx.LoadUsedRegisters(disasmdata);
                                break;
                            case 0x02: // LocalVariables
                                if (!(exectx.OtherASM?.DASM_DataRead_LocalVariables(disasmdata, this, exectx, argctx) ?? false)) exectx.LoadLocalVariables(disasmdata, lad);
                                break;
                            case 0x05: // ParaNetBlock对象
                                if (cialtmp != null)
                                {
                                    ((DARV32Amulate)((DADAmulate_FromOtherASM)amulate).OtherASM).BS_Enter(cialtmp);
                                    cialtmp = null;
                                }

                                // Layout: a group count, then per group a start index and a
                                // length, followed by that many nets, each prefixed by a head byte
                                // and a subcode. For example, start 4 with length 2 rebuilds nets
                                // 4 and 5 and pads both lists to 6 entries.
                                int pn_count = disasmdata.ReadNumber();
                                while (pn_count-- > 0)
                                {
                                    int pn_startindex = disasmdata.ReadNumber();
                                    int pn_length = disasmdata.ReadNumber(); ;

                                    while (lad.Count < pn_startindex + pn_length)
                                    {
                                        LadNet net = new LadNet(lad);
                                        lad.Add(net);
                                    }
                                    while (blocks.Count() < pn_startindex + pn_length)
                                    {
                                        DALadBlock block = new DALadBlock();
                                        blocks.Add(block);
                                    }

                                    for (int i = pn_startindex; i < pn_startindex + pn_length; i++)
                                    {
                                        LadNet net = lad.Nets[i];
                                        DALadBlock block = blocks[i];

                                        // The head byte is read only to step past it; the subcode
                                        // selects ladder, STL or FBD handling.
                                        byte chead1 = disasmdata.ReadByte();
                                        byte subcode = disasmdata.ReadByte();

                                        BuildFromThumbs(block, net, amulate, subcode);
                                    }
                                }
                                break;
                            case 0x06:
                                if (!(exectx.OtherASM?.DASM_DataRead_ComAddresses_Birth(disasmdata, this, exectx, argctx) ?? false))
                                {
                                    // Addresses are delta-encoded: a count of 3 with deltas 3, 2,
                                    // 5 gives indices 3, 5, 10.
                                    int comaddrcnt = disasmdata.ReadNumber();
                                    int comaddr = 0;
                                    comaddrindics = new List<int>();
                                    while (comaddrcnt-- > 0)
                                    {
                                        comaddr += disasmdata.ReadNumber();
                                        comaddrindics.Add(comaddr);
                                    }

                                    // If the current emulator isn't a DADAmulateOptimizedProgram,
                                    // a fresh one replaces it for all later nets. The table is
                                    // also kept in the field.
                                    DADAmulateOptimizedProgram amu = amulate as DADAmulateOptimizedProgram;
                                    if (amu == null) amu = new DADAmulateOptimizedProgram();
                                    amu.ComAddrIndics.Clear();
                                    amu.ComAddrIndics.AddRange(comaddrindics);
                                    amulate = amu;
                                }
                                break;
                            case 0x07:
                                if (!(exectx.OtherASM?.DASM_DataRead_ComAddresses_Die(disasmdata, this, exectx, argctx) ?? false))
                                {
                                    int comaddrcnt = disasmdata.ReadNumber();
                                    int comaddr = 0;
                                    // Each entry pairs a delta-encoded address with a second
                                    // number read as UInt32.
                                    comaddrdies = new List<KeyValuePair<int, UInt32>>();
                                    while (comaddrcnt-- > 0)
                                    {
                                        comaddr += disasmdata.ReadNumber();
                                        UInt32 comaddrlst = (UInt32)disasmdata.ReadNumber();
                                        comaddrdies.Add(new KeyValuePair<int, UInt32>(comaddr, comaddrlst));
                                    }

                                    DADAmulateOptimizedProgram amu = amulate as DADAmulateOptimizedProgram;
                                    if (amu == null) amu = new DADAmulateOptimizedProgram();
                                    amu.ComAddrDies.Clear();
                                    amu.ComAddrDies.AddRange(comaddrdies);
                                    amulate = amu;
                                }
                                break;
                            default:
                                // Unknown subtypes go to the other-ASM handler; without one,
                                // nothing more of the record is consumed.
                                exectx.OtherASM?.DASM_DataRead_OtherAux(disasmdata, this, exectx, argctx, cmdtype, subtype);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // 梯形程序流可能传输中断。指令流还没解析完。
            }
        }
        /// <summary>
        /// Rebuilds one net from the current stream position. Subcode 3 switches it to STL with a
        /// fresh STL block over its cleared STL net, and 4 switches it to FBD with a fresh FBD
        /// block; 0 leaves its program type untouched.
        /// </summary>
        public void BuildFromThumbs(DALadBlock block, LadNet net, DADAmulate amulate, int subcode)
        {
            if (subcode == 0x03)
            {
                net.ProgType = Enum_ProgramType.STL;
                net.StlNet.Clear();
                block.StlBlock = new STLs.DAStlBlock(net.StlNet);
            }
            if (subcode == 0x04)
            {
                net.ProgType = Enum_ProgramType.Fbd;
                block.FbdBlock = new FBDs.DAFbdBlock();
            }

            // The thumb-index delta is read before the IsUsed check, so the running index stays
            // cumulative even across unused nets, whose block data is not read here.
            exectx.ThumbIndex += disasmdata.ReadNumber();
            if (!net.IsUsed) return;

            // Resets the block to a default extent of columns 0 to 7 and rows 0 to 1 before its
            // data is read.
            block.X0 = 0; block.X1 = 7; block.Y0 = 0; block.Y1 =  1;

            block.BuildFromDisasmData(disasmdata, exectx, callentry, amulate, net);
        }
        /// <summary>
        /// Only for the main program, and only when no library is being created, adds an STL status
        /// reset. The other-ASM back end may emit it; if it doesn't, a BL to _stl_reset_status is
        /// added through exectx.
        /// </summary>
        protected void BeforeExecute(IList<DAThumb> thumblist)
        {
            if (lad.IsMain && App.MC.Pro.CreatingLibrary == null)
            {
                bool handled = exectx.OtherASM?.STL_ResetStatus(thumblist, exectx) ?? false;
                if (!handled)
                {
                    DAThumb thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("_stl_reset_status");
                    exectx.Add(thumblist, thumb);
                }
            }
        }
        /// <summary>
        /// Appends a LABEL thumb carrying exectx.ReturnLabel, added to the list directly rather
        /// than through exectx.Add.
        /// </summary>
        protected void GlobalRecord(IList<DAThumb> thumblist)
        {
            IDevice dev = App.MC.Pro.Device;

            DAThumb thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            thumb.Operands.Add(exectx.ReturnLabel);
            thumblist.Add(thumb);
        }
    }
}
