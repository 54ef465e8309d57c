/*
 * Works out, for each named function of a RV32 executable image, a 64-bit mask of the registers it
 * touches: bits 0–31 for X registers and bits 32–63 for F registers, with bits 8, 9 and 18–27
 * removed by CastKeepings. LoadFuncSortedAddresses must first supply the address-sorted function
 * list, and LoadExecutableFile the machine code. GetRegUsedMask then disassembles the bytes from a
 * function's address up to the next function's address and ORs in the registers every instruction
 * names. It follows LUI/AUIPC+JR/JALR and J/JAL call patterns into the callees recursively.
 * Results are cached in func_regusedmasks, which can be saved to and reloaded from an auxiliary
 * file.
 */
using Draverio.Common;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Devices;
using Draverio.Core.DirectlyAsse.Funcs;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public class DARV32_JAL_RegisterOccs
    {
        // 当前分析函数的地址信息。
        private DAFuncAddress func_now;

        // 已加载的原始机器码。
        private Stream bin_sm;
        /// <summary>
        /// Reads from bin_sm. GetRegUsedMask positions bin_sm and then decodes through this reader.
        /// A null reader means no image is loaded, so every uncached lookup falls back to the
        /// all-registers mask.
        /// </summary>
        private BinaryReader bin_br;
        /// <summary>
        /// Address that byte 0 of the loaded image corresponds to; a function's offset in the image
        /// is its address minus this value.
        /// </summary>
        private uint bin_start;

        /// <summary>
        /// Created on the first load or save of records and reused afterwards.
        /// </summary>
        private ICompileAuxFilesManager aux_files;
        private List<DAFuncAddress> func_sortedlist=new List<DAFuncAddress>();
        /// <summary>
        /// Maps a function name to its position in func_sortedlist, so the next entry's address
        /// gives the function's end.
        /// </summary>
        private Dictionary<string, int> func_indexofs=new Dictionary<string, int>();
        /// <summary>
        /// Cache of computed or loaded masks by function name. An entry is also written while its
        /// analysis is still in progress, so a call cycle that leads back into that function stops
        /// at the partial result.
        /// </summary>
        private Dictionary<string, ulong> func_regusedmasks =new Dictionary<string, ulong>();
        /// <summary>获取已加载的排序过的函数列表，这应该等同于地址排序。</summary>
        public IList<DAFuncAddress> Func_SortedList { get { return func_sortedlist; } }
        /// <summary>获取已加载的函数表序号表。</summary>
        public Dictionary<string, int> Func_IndexOfs { get { return func_indexofs; }}  
        /// <summary>获取已分析好的非调用函数被使用的寄存器信息。</summary>
        public Dictionary<string, ulong> Func_RegUsedMasks { get { return func_regusedmasks; } }

        // 加载函数地址排序表。
        public void LoadFuncSortedAddresses(IList<DAFuncAddress> sortedlist)
        {
            // 加载排序的函数地址表。
            func_sortedlist.Clear();
            // Entries are kept in the given order. The binary search and the end-address
            // computation below rely on that order being ascending by address.
            func_sortedlist.AddRange(sortedlist);

            // 加载函数序号表。
            func_indexofs.Clear();
            for(int i=0;i< func_sortedlist.Count();i++)
            {
                DAFuncAddress now = func_sortedlist[i];
                // Nameless entries still take a position, so they bound the size of the function
                // before them, but they cannot be looked up by name. With duplicate names the
                // later index wins.
                if(!string.IsNullOrEmpty(now.Name))
                {
                    func_indexofs[now.Name] = i;
                }
            }
        }

        // 加载可执行文件。
        public void LoadExecutableFile_DownG_Faster()
        {
            try
            {
                // The executable is expected at App.Path/downg/faster/<device name>.bin. Any
                // failure, including a missing project or file, is only logged.
                IDevice dev = App.MC.Pro?.Device;
                if (dev == null) throw new Exception("找不到工程或者型号为空。");
                // 找到可执行文件。
                string file = Path.Combine(App.Path, "downg", "faster", dev.Name + ".bin");
                if (!File.Exists(file)) throw new FileNotFoundException("找不到文件" + file);

                LoadExecutableFile(file);
            }
            catch (Exception e)
            {
                App.Log.WriteDate(e.Message);
                App.Log.WriteDate(e.StackTrace);
            }
        }
        public void LoadExecutableFile(string binfile)
        {
            // 关闭旧的文件。
            CloseExecutableFile();

            FileStream fs = null;
            try
            {
                // 加载原始机器码表。
                fs = File.OpenRead(binfile);
                fs.Position = 0;
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                // The whole file is copied into memory so the file handle can be closed at once,
                // while later seeks in GetRegUsedMask work on the in-memory copy.
                bin_sm = new MemoryStream(bytes);
                bin_sm.Position = 0;
                bin_br = new BinaryReader(bin_sm);
            }
            catch (Exception e)
            {
                App.Log.WriteDate(e.Message);
                App.Log.WriteDate(e.StackTrace);
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            // 加载可执行文件的地址。
            bin_start = 0x8020_0000u;
            uint bin_addr;
            if (App.MC.Pro.Device.Cpu.Properties.TryGet<uint>("BinaryAddress", out bin_addr)) this.bin_start = bin_addr;
        }
        public void CloseExecutableFile()
        {
            try
            {
                // The reader is closed before its underlying stream. Both are nulled so that
                // GetRegUsedMask sees no image afterwards.
                bin_br?.Close(); bin_br = null;
                bin_sm?.Close(); bin_sm = null;
            }
            catch (Exception e)
            {
                App.Log.WriteDate(e.Message);
                App.Log.WriteDate(e.StackTrace);
            }
        }
        public void ClearRegUsedMaskRecords()
        {
            // Cleared masks are computed again on the next GetRegUsedMask call for each function.
            func_regusedmasks.Clear();
        }
        // 加载非调用函数寄存器使用记录数据。
        public void LoadRegUsedMaskRecordsFile()
        {
            try
            {
                // Record kind reg_using with extension bin; the same manager is shared with
                // SaveRegUsedMaskRecordsFile.
                if (aux_files == null) aux_files = App.MC.Cpl.CreateAuxFilesManager("reg_using", "bin");

                // 计算信息码。
                IDevice dev = App.MC.Pro?.Device;
                if (dev == null) throw new Exception("找不到工程或者型号为空。");
                // 找到可执行文件。
                string file = Path.Combine(App.Path, "downg", "faster", dev.Name + ".bin");
                if (!File.Exists(file)) throw new FileNotFoundException("找不到文件" + file);
                // 可执行文件信息。
                FileInfo fi_file = new FileInfo(file);
                // The code handed to the aux manager comes from the executable's last write time,
                // so loading and saving for the same unchanged executable pass the same code along
                // with the device and App.Version_Iap.
                ulong code_file = aux_files.GetMessageCode(fi_file.LastWriteTime);

                using (BinaryReader br = aux_files.GetBinaryReader(dev, App.Version_Iap, code_file))
                {
                    LoadRegUsedMaskRecordsData(br);
                }
            }
            catch (Exception e)
            {
                App.Log.WriteDate(e.Message);
                App.Log.WriteDate(e.StackTrace);
            }
        }
        public void SaveRegUsedMaskRecordsFile()
        {
            try
            {
                if (aux_files == null) aux_files = App.MC.Cpl.CreateAuxFilesManager("reg_using", "bin");

                // 计算信息码。
                IDevice dev = App.MC.Pro?.Device;
                if (dev == null) throw new Exception("找不到工程或者型号为空。");
                // 找到可执行文件。
                string file = Path.Combine(App.Path, "downg", "faster", dev.Name + ".bin");
                if (!File.Exists(file)) throw new FileNotFoundException("找不到文件" + file);
                // 可执行文件信息。
                FileInfo fi_file = new FileInfo(file);
                ulong code_file = aux_files.GetMessageCode(fi_file.LastWriteTime);

                using (BinaryWriter bw = aux_files.GetBinaryWriter(dev, App.Version_Iap, code_file))
                {
                    SaveRegUsedMaskRecordsData(bw);
                }
            }
            catch (Exception e)
            {
                App.Log.WriteDate(e.Message);
                App.Log.WriteDate(e.StackTrace);
            }
        }
        private void LoadRegUsedMaskRecordsData(BinaryReader br)
        {
            // Layout is an Int32 count, then per entry a UInt64 mask followed by the sized name
            // string, matching SaveRegUsedMaskRecordsData. The cache is cleared only after the
            // count is read, so a failure part-way leaves just the entries read so far.
            int count = br.ReadInt32();
            func_regusedmasks.Clear();
            while (count-- > 0)
            {
                ulong mask = br.ReadUInt64();
                string func = br.ReadSizedString();
                func_regusedmasks[func] = mask;
            }
        }
        private void SaveRegUsedMaskRecordsData(BinaryWriter bw)
        {
            // 被正确分析的非调用函数数量。
            bw.Write(func_regusedmasks.Count());
            // Each entry is written mask first, then name, which is the order
            // LoadRegUsedMaskRecordsData reads back.
            foreach (KeyValuePair<string, ulong> kvp in func_regusedmasks)
            {
                bw.Write(kvp.Value);
                bw.WriteSizedString(kvp.Key);
            }
        }
        /// <summary>
        /// Returns the cached mask for func or computes it. A function that cannot be located, lies
        /// outside the image, is last in the sorted list or fails to disassemble gets
        /// ulong.MaxValue passed through CastKeepings, that is, every register except the kept
        /// ones.
        /// </summary>
        public ulong GetRegUsedMask(string func)
        {
            // Null or empty names yield 0 and are not cached.
            if (string.IsNullOrEmpty(func)) return 0;

            // 优先使用已记录过的结果。
            ulong mask;
            // On a miss TryGetValue sets mask to 0, which is the starting value the OR loops below
            // build on.
            if (func_regusedmasks.TryGetValue(func, out mask))
            {
                return mask;
            }

            // 默认认为未能被妥善分析。
            bool analy_false = true;

            // 找到函数地址和机器码。
            int index = -1;
            int index_next = -1;
            if (bin_br != null && func_indexofs.TryGetValue(func, out index))
            {

                index_next = index + 1;
                // The function's end is the next function's start. The last entry in the list is
                // therefore never disassembled, and unless it is already cached it gets the
                // fallback mask.
                if (index >= 0 && index_next < func_sortedlist.Count())
                {
                    DAFuncAddress fa = func_sortedlist[index];
                    DAFuncAddress fa_next = func_sortedlist[index_next];
                    // For example, addresses 0x80200100 and 0x80200180 give a 0x80-byte entry, and
                    // with bin_start 0x80200000 the offset below is 0x100. The whole range must
                    // lie inside the image.
                    DADRV32Entry entry = new DADRV32Entry(func, fa.Address, fa_next.Address - fa.Address);
                    int ofs = (int)(entry.Address - bin_start);
                    if (ofs >= 0 && ofs + entry.Size <= bin_sm.Length)
                    {
                        // func_now marks the function under analysis so GetSubCallMask_FuncAddress
                        // skips calls into it. The previous value is restored in finally because
                        // this method recurses through the callees.
                        DAFuncAddress fn = func_now;
                        func_now = fa;
                        try
                        {
                            // Recursive analysis of callees moves the shared stream, so the
                            // position is set right before this function is decoded.
                            bin_sm.Position = ofs;
                            entry.DisasmFromBinary(bin_br);

                            // 认为被正确分析。
                            analy_false = false;

                            // 汇集本身的整体寄存器保护情况。
                            foreach (DARV32Inst inst in entry.Insts)
                            {
                                mask |= GetRegUsedMask(inst);
                            }
                            mask = CastKeepings(mask);
                            // Storing the own-instruction mask before following calls means a
                            // cycle that comes back here reads this partial mask instead of
                            // recursing without end.
                            func_regusedmasks[func] = mask;

                            // 汇集子调用的寄存器整体使用情况。
                            for (int i = 0; i < entry.Insts.Count; i++)
                            {
                                // Each instruction is checked together with its predecessor for
                                // call patterns, and each recognised callee's mask is merged in.
                                mask |= GetSubCallMask(entry.Insts[i], entry, i);
                            }
                            mask = CastKeepings(mask);
                            func_regusedmasks[func] = mask;

                        }
                        catch (Exception e)
                        {
                            App.Log.WriteDate(e.Message);
                            App.Log.WriteDate(e.StackTrace);
                            // A failure discards any partial result, because the fallback below
                            // overwrites the cached entry.
                            analy_false = true;
                        }
                        finally
                        {
                            func_now = fn;
                        }
                    }
                }
            }

            // 没能被正确分析。
            if (analy_false)
            {
                // 保护了所有寄存器。
                mask = ulong.MaxValue;
                // This clears bits 8, 9 and 18–27 of the all-ones mask.
                mask = CastKeepings(mask);
                func_regusedmasks[func] = mask;
            }

            return mask;
        }
        /// <summary>
        /// Merges the register bits of every operand detail of one instruction. MakeDetails is
        /// called first so that Details is populated.
        /// </summary>
        private ulong GetRegUsedMask(DARV32Inst inst)
        {
            ulong mask = 0;
            // 分解细节。
            inst.MakeDetails();

            foreach (DARV32DetailItem det in inst.Details)
            {
                mask |= GetRegUsedMask(det);
            }
            return mask;
        }
        /// <summary>
        /// An X register sets bit Index and an F register sets bit Index+32, so x10 gives 0x400 and
        /// f10 gives bit 42. For an address operand only its base register counts, and any other
        /// detail gives 0.
        /// </summary>
        private ulong GetRegUsedMask(DARV32DetailItem det)
        {
            ulong mask = 0;

            if (det is DARV32Reg)
            {
                DARV32Reg reg = (DARV32Reg)det;
                if (reg.E == Enum_RV32Register.X)
                {
                    mask |= (1ul << reg.Index);
                }
                else if (reg.E == Enum_RV32Register.F)
                {
                    mask |= (1ul << (reg.Index + 32));
                }
            }
            else if (det is DARV32AAO)
            {
                DARV32AAO aao = (DARV32AAO)det;
                if (aao.Bas != null) mask |= GetRegUsedMask(aao.Bas);
            }

            return mask;
        }
        /// <summary>
        /// Clears bits 8 and 9 (256, 512) and bits 18 through 27 (262144 to 134217728), the X
        /// registers the code labels S0–S11. F register bits and all other X bits pass through.
        /// </summary>
        private ulong CastKeepings(ulong mask)
        {
            // S0 (fp)
            mask &= ~256ul;

            // S1
            mask &= ~512ul;

            // S2 ~ S11
            mask &= ~262144ul;
            mask &= ~524288ul;
            mask &= ~1048576ul;
            mask &= ~2097152ul;
            mask &= ~4194304ul;
            mask &= ~8388608ul;
            mask &= ~16777216ul;
            mask &= ~33554432ul;
            mask &= ~67108864ul;
            mask &= ~134217728ul;

            return mask;
        }
        /// <summary>
        /// Returns the mask of the function called by inst, or 0 when inst is not a recognised call
        /// or its target is not found. The two-instruction patterns pair inst with the previous
        /// instruction and so need index &gt; 0. LUI+JR is tried first, then AUIPC+JR, then a lone
        /// J/JAL.
        /// </summary>
        private ulong GetSubCallMask(DARV32Inst inst, DADRV32Entry entry, int index)
        {
            ulong mask = 0ul;
            if (index>0)
            {
                if(GetSubCallMask_LUI_JR(entry.Insts[index-1], inst, out mask))
                {
                    return mask;
                }
            }
            if (index > 0)
            {
                if (GetSubCallMask_AUIPC_JR(entry.Insts[index - 1], inst, out mask))
                {
                    return mask;
                }
            }
            if(GetSubCallMask_J(inst, out mask))
            {
                return mask;
            }

            mask = 0ul;
            return mask;
        }
        /// <summary>
        /// Matches lui rX, imm followed by jr/jalr whose last detail is an address operand with
        /// base rX and an immediate offset. The target is the absolute address (imm &lt;&lt; 12) +
        /// offset; for example, imm 0x12345 with offset -4 gives 0x12344FFC.
        /// </summary>
        private bool GetSubCallMask_LUI_JR(DARV32Inst lui, DARV32Inst jr, out ulong mask)
        {
            mask = 0ul;
            #region ***lui ra, 0x233***
            if(lui.E!= Enum_DARV32Inst.LUI)
            {
                return false;
            }
            #endregion
            #region ***jr 0x111***
            if (jr.E != Enum_DARV32Inst.JR && jr.E!= Enum_DARV32Inst.JALR)
            {
                return false;
            }
            #endregion
            // 分解细节。
            lui.MakeDetails();
            jr.MakeDetails();
            #region ***分解lui的细节。***
            DARV32Reg builder_rd = null;
            DARV32Imm builder_imm = null;
            DARV32AAO builder_aao = null;
            DARV32Reg jump_rd = null;
            DARV32Imm jump_imm = null;

            // lui must decode into exactly a register and an immediate, in that order.
            if (lui.Details.Count() != 2) return false;
            // 认定为Reg。
            builder_rd = lui.Details[0] as DARV32Reg;
            if (builder_rd == null) return false;
            // 认定为Imm。
            builder_imm = lui.Details[1] as DARV32Imm;
            if (builder_imm == null) return false;
            #endregion
            #region ***分解jr的细节。***
            builder_aao = jr.Details.LastOrDefault() as DARV32AAO;
            if (builder_aao == null) return false;
            // AAO.Bas必须是Reg。
            jump_rd = builder_aao.Bas as DARV32Reg;
            if (jump_rd == null) return false;
            // AAO.Ofs必须是Imm。
            jump_imm = builder_aao.Ofs as DARV32Imm;
            if (jump_imm == null) return false;
            #endregion
            #region ***检查lui的寄存器、jr的基本寄存器寄存器是否一致。***
            // The jump must use the register that lui wrote, otherwise the two instructions do not
            // build one address.
            if (!jump_rd.Equals(builder_rd)) return false;
            #endregion

            // 追溯地址。
            uint addr_call = 0u;
            addr_call |= (uint)(builder_imm.Value << 12);
            addr_call = (uint)(addr_call + jump_imm.Value);

            // 获取被调用函数的寄存器使用情况。
            return GetSubCallMask_FuncAddress(addr_call, out mask);
        }
        /// <summary>
        /// Works like the LUI pattern, but the upper immediate is added to the auipc instruction's
        /// own address.
        /// </summary>
        private bool GetSubCallMask_AUIPC_JR(DARV32Inst apc, DARV32Inst jr, out ulong mask)
        {
            mask = 0ul;
            #region apc
            if (apc.E != Enum_DARV32Inst.AUIPC)
            {
                return false;
            }
            #endregion
            #region ***jr 0x111***
            if (jr.E != Enum_DARV32Inst.JR && jr.E != Enum_DARV32Inst.JALR)
            {
                return false;
            }
            #endregion
            // 分解细节。
            apc.MakeDetails();
            jr.MakeDetails();
            #region ***分解auipc的细节。***
            DARV32Reg builder_rd = null;
            DARV32Imm builder_imm = null;
            DARV32AAO builder_aao = null;
            DARV32Reg jump_rd = null;
            DARV32Imm jump_imm = null;

            if (apc.Details.Count() != 2) return false;
            // 认定为Reg。
            builder_rd = apc.Details[0] as DARV32Reg;
            if (builder_rd == null) return false;
            // 认定为Imm。
            builder_imm = apc.Details[1] as DARV32Imm;
            if (builder_imm == null) return false;
            #endregion
            #region ***分解jr的细节。***
            builder_aao = jr.Details.LastOrDefault() as DARV32AAO;
            if (builder_aao == null) return false;
            // AAO.Bas必须是Reg。
            jump_rd = builder_aao.Bas as DARV32Reg;
            if (jump_rd == null) return false;
            // AAO.Ofs必须是Imm。
            jump_imm = builder_aao.Ofs as DARV32Imm;
            if (jump_imm == null) return false;
            #endregion
            #region ***检查auipc的寄存器、jr的基本寄存器寄存器是否一致。***
            if (!jump_rd.Equals(builder_rd)) return false;
            #endregion

            // 追溯地址。
            uint addr_call = apc.Address;
            // Example: auipc at 0x1000 with immediate 2 and jump offset 8 gives 0x1000 + 0x2000 +
            // 8 = 0x3008.
            addr_call = (uint)(addr_call + (builder_imm.Value << 12));
            addr_call = (uint)(addr_call + jump_imm.Value);

            // 获取被调用函数的寄存器使用情况。
            return GetSubCallMask_FuncAddress(addr_call, out mask);
        }
        /// <summary>
        /// Matches j or jal whose last detail is an immediate, taken as an offset from the
        /// instruction's own address; for example, jal at 0x2000 with offset -0x100 targets 0x1F00.
        /// </summary>
        private bool GetSubCallMask_J(DARV32Inst j, out ulong mask)
        {
            mask = 0ul;
            // 指令要求匹配。
            if (j.E != Enum_DARV32Inst.J && j.E != Enum_DARV32Inst.JAL)
            {
                return false;
            }
            // 分解细节。
            j.MakeDetails();
            // 目标地址。
            DARV32Imm builder_imm = j.Details.LastOrDefault() as DARV32Imm;
            if (builder_imm == null) return false;
            // 追溯地址。
            uint addr_call = j.Address;
            addr_call = (uint)(addr_call + builder_imm.Value);

            return GetSubCallMask_FuncAddress(addr_call, out mask);
        }
        /// <summary>
        /// Finds the function containing addr by binary search over func_sortedlist and returns
        /// that function's mask. index0 and index1 are narrowed until they are adjacent, stopping
        /// early on an exact start-address match.
        /// </summary>
        private bool GetSubCallMask_FuncAddress(uint addr, out ulong mask)
        {
            mask = 0ul;
            int index0 = 0;
            int index1 = func_sortedlist.Count - 1;
            int index = -1;
            // Example with starts 0x100, 0x200, 0x300, 0x400 and addr 0x250: mid 1 (0x200) moves
            // index0 to 1, mid 2 (0x300) moves index1 to 2, and the loop ends with index0 = 1.
            while (index1 - index0 > 1)
            {
                int index_mid = (index0 + index1) / 2;
                DAFuncAddress fa = func_sortedlist[index_mid];
                if (addr == fa.Address)
                {
                    index = index_mid;
                    break;
                }
                else if (addr < fa.Address)
                {
                    index1 = index_mid;
                }
                else
                {
                    index0 = index_mid;
                }
            }
            // Without an exact hit, addr belongs to index0 if it lies in [start of index0, start
            // of index0+1), which also covers an address equal to the first start. Addresses at or
            // after the last start, and lists with fewer than two entries, find nothing.
            if (index < 0)
            {
                int index_next = index0 + 1;
                if (index0 >= 0 && index_next < func_sortedlist.Count())
                {
                    DAFuncAddress fa = func_sortedlist[index0];
                    DAFuncAddress fa_next = func_sortedlist[index_next];
                    if (addr >= fa.Address && addr < fa_next.Address)
                    {
                        index = index0;
                    }
                }
            }

            if (index < 0)
            {
                return false;
            }
            if (index >= func_sortedlist.Count())
            {
                return false;
            }
            // A call into the function currently being analysed contributes nothing, which stops
            // direct self-recursion.
            if (func_sortedlist[index] == func_now)
            {
                return false;
            }

            // A callee without a name yields 0 here, since GetRegUsedMask returns 0 for empty
            // names.
            mask = GetRegUsedMask(func_sortedlist[index].Name);
            return true;
        }
    }
}
