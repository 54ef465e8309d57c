/*
 * Turns one ladder program's list of THUMB-2 pseudo-instructions into concrete instructions. It
 * either hands the whole job to the executor that exectx.OtherASM returns, or rebuilds thumblist
 * in place through a fixed run of stages. When CanFreeRegisterProgramming is false, memory-access
 * pseudo-ops are grouped by address into tiles, the most populated tile bases are loaded once into
 * spare registers r4–r9, and every other access gets its own MOV of its base; when it is true,
 * DALadOptimizer0 rewrites the list instead. Argument, local and special-use accesses are then
 * expanded, s-register forms become VLDR/VSTR/VMOV, and Optimize runs. The result is either
 * encoded directly by DAMachineCoder, or given word zones and resolved CBZ/CBNZ targets that are
 * widened until spans settle, with exectx carrying index, relink and register state between
 * stages.
 */
using Draverio.Common;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.DirectlyAsse.Values;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public partial class DALad : IDisposable
    {
        /// <summary>
        /// thumblist is both input and output: its contents are copied, the list is cleared, and it
        /// is refilled with the rewritten instructions. watch is only read, so every trace line
        /// reports time elapsed since the caller started it, not the duration of one stage.
        /// </summary>
        public void NormalizeThumb(IList<DAThumb> thumblist, Stopwatch watch)
        {
            // When an alternative assembler is configured and returns an executor, that executor
            // owns the normalization and the rest of this method is skipped; a null result from
            // either the missing OtherASM or the call falls through to the built-in path.
            otherasm_exec = exectx.OtherASM?.NormalizeThumb(thumblist, this, exectx, argctx, OtherASM_ProgramWork.Exec)
                ?? null;
            if (otherasm_exec != null)
            {
                // The executor is named after the ladder's CName before returning, so later stages
                // that look up the entry by name find it.
                otherasm_exec.EntryName = lad.CName;
                return;
            }

            // Application-wide services are read once: DAS supplies the ValueMap used for
            // special-use argument addresses, and the project's Device is consulted only when
            // choosing the load or store width of BOOL special-use values.
            var DAS = App.DAS;
            var MC = App.MC;
            var pro = MC.Pro;
            var creatinglibrary = pro.CreatingLibrary;

            var devive = pro.Device;

            // This flag splits the method into two paths: false enables the memory tiling,
            // register dedication and MOV-plus-LDR/STR expansion below, and true skips all of that
            // in favour of DALadOptimizer0.
            bool CanFreeRegisterProgramming = DASystem.CanFreeRegisterProgramming(this);
            // A snapshot is taken because thumblist is cleared immediately afterwards and rebuilt,
            // while the original thumbs still have to be read in the passes that follow.
            var list = thumblist.ToList();

            // memories collects every DAOperMemory seen on the tiling path, and assingindics
            // receives exactly one entry per collected memory, in the original order: either the
            // matching TiRelinks entry or null.
            var memories = new List<DAOperMemory>();
            var assingindics = new List<DALibThumbInfoRelink>();
            // Maps each LABEL name to the index of its first occurrence in the final list, so that
            // CBZ/CBNZ placeholders can be pointed at their targets.
            var assincomments_map = new Dictionary<string, int>();
            // Register names for the PUSH and POP wrapped around the program when it is encoded
            // directly to machine code.
            var stackregister = new List<string>();
            var stackrestore = new List<string>();

            // Update assing
            {
                // exectx.ThumbIndex is reset together with the list so that positions recorded
                // during the first pass count from zero again.
                thumblist.Clear();
                exectx.ThumbIndex = 0;

                // lpind is a forward-only cursor into exectx.TiRelinks. It finds matches only if
                // TiRelinks is ordered by ThumbIndex, and it keeps the whole matching pass linear.
                int lpind = 0;

                var thumblist_ex = new List<DAThumb>();
                foreach (var thumb in list)
                {
                    // A MOV with an immediate second operand is given a narrower size when the
                    // value fits. For example, #0xFF gets S, #0x1234 gets W, and #0x12345 keeps
                    // whatever size it already had.
                    if (thumb.E == Enum_DAThumb.MOV)
                    {
                        if (thumb.TryGetImme(1, out var imme))
                        {
                            if (imme < 0x100U)
                                thumb.EnumSize = Enum_DAThumb_Size.S;
                            else if (imme < 0x10000U)
                                thumb.EnumSize = Enum_DAThumb_Size.W;
                        }
                    }

                    // Memory pseudo-ops are gathered only on the tiling path; with free register
                    // programming they pass through untouched to the optimizer.
                    if (CanFreeRegisterProgramming == false && thumb is DAOperMemory m)
                    {
                        memories.Add(m);
                        // The cursor skips relinks whose ThumbIndex lies before the current
                        // exectx.ThumbIndex, then the next check accepts the relink only on an
                        // exact match.
                        while (lpind < exectx.TiRelinks.Count && exectx.TiRelinks[lpind].ThumbIndex < exectx.ThumbIndex)
                            lpind++;
                        if (lpind < exectx.TiRelinks.Count && exectx.TiRelinks[lpind].ThumbIndex == exectx.ThumbIndex)
                        {
                            assingindics.Add(exectx.TiRelinks[lpind]);
                        }
                        else assingindics.Add(null);
                    }
                    // The thumb goes into a scratch list through exectx.Add, so exectx's
                    // bookkeeping runs for it while thumblist itself stays empty.
                    exectx.Add(thumblist_ex, thumb);
                }

                Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (Prepare 0) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));

                // Groups tiles by how many memory accesses share a base: the key is that count,
                // and each value lists (base address, relink) pairs. Because the dictionary is
                // sorted, its last entry always holds the most heavily used tiles.
                var commenttiles_ = new SortedDictionary<int, List<KeyValuePair<uint, DALibThumbInfoRelink>>>();
                {
                    if (CanFreeRegisterProgramming == false)
                    {
                        // Sorting by address lets each tile be built in a single sweep, with a new
                        // tile starting whenever an address falls outside the current one.
                        memories.Sort((m0, m1) => m0.Address.CompareTo(m1.Address));
                        if (memories.Count > 0)
                        {
                            // The first tile starts at the lowest address with its two low bits
                            // cleared. For example, 0x2003 becomes 0x2000, so the base is always
                            // 4-aligned.
                            var addressbase = memories[0].Address;
                            var baserelink = assingindics[0];
                            int tilecount = 1;

                            addressbase = (uint)((int)addressbase & ~0x3);
                            memories[0].AddressBase = addressbase;
                            for (int i = 1; i < memories.Count; i++)
                            {
                                // A new tile starts when the address is 0x1000 or more past the
                                // base, when an IsWithSi access is 0x400 or more past it, or when
                                // exactly one of base and address lies inside [globaladdress,
                                // globaladdress + globalsize). The XOR means a tile never mixes
                                // global and non-global addresses.
                                if (memories[i].Address >= addressbase + 0x1000U ||
                                    (memories[i].IsWithSi() && memories[i].Address >= addressbase + 0x400) ||
                                    ((addressbase >= globaladdress && addressbase < globaladdress + globalsize) ^
                                    (memories[i].Address >= globaladdress && memories[i].Address < globaladdress + globalsize)))
                                {
                                    // The tile being closed is filed under its member count. For
                                    // example, sorted addresses 0x1000, 0x1004, 0x1800, 0x2100
                                    // close tile 0x1000 with count 3 when 0x2100 is reached, and
                                    // 0x2100 starts a new tile.
                                    List<KeyValuePair<uint, DALibThumbInfoRelink>> tiles = null;
                                    if (commenttiles_.TryGetValue(tilecount, out tiles) == false)
                                    {
                                        tiles = new List<KeyValuePair<uint, DALibThumbInfoRelink>>();
                                        commenttiles_.Add(tilecount, tiles);
                                    }
                                    tiles.Add(new KeyValuePair<uint, DALibThumbInfoRelink>(addressbase, baserelink));
                                    addressbase = memories[i].Address;
                                    addressbase = (uint)((int)addressbase & ~0x3);
                                    // The relink kept for the new tile is assingindics at the same
                                    // position as its first member in the sorted memories list.
                                    baserelink = assingindics[i];
                                    // tilecount is reset to zero and then incremented below, so
                                    // the new tile starts with a count of one for the memory that
                                    // opened it.
                                    tilecount = 0;
                                }
                                // Every memory, including the first, receives the aligned base of
                                // its tile; the expansion stage later uses AddressBase to decide
                                // between a dedicated register and an inline MOV.
                                memories[i].AddressBase = addressbase;
                                tilecount++;
                            }
                            // The final tile is never closed inside the loop, so it is filed here.
                            // Continuing the example, tile 0x2100 lands under count 1.
                            if (tilecount > 0)
                            {
                                List<KeyValuePair<uint, DALibThumbInfoRelink>> tiles = null;
                                if (commenttiles_.TryGetValue(tilecount, out tiles) == false)
                                {
                                    tiles = new List<KeyValuePair<uint, DALibThumbInfoRelink>>();
                                    commenttiles_.Add(tilecount, tiles);
                                }
                                tiles.Add(new KeyValuePair<uint, DALibThumbInfoRelink>(addressbase, baserelink));
                            }
                        }
                    }
                }

                Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (Prepare 1) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));

                // Maps a tile base address to the register dedicated to it plus the relink for the
                // MOV that loads it; filled only by the register pass below.
                var memoryindics = new Dictionary<uint, KeyValuePair<string, DALibThumbInfoRelink>>();

                // Optimize
                {
                    {
                        if (CanFreeRegisterProgramming == false)
                        {
                            // optimize
                            {
                                // Each of r4 through r9 that exectx.UsedRegisters does not already
                                // contain is given to the tile with the largest member count still
                                // left, so the most shared bases are served by a register.
                                for (int i = 4; i <= 9; i++)
                                {
                                    string optimize9_reg = "r" + i;
                                    if (!exectx.UsedRegisters.Contains(optimize9_reg))
                                    {
                                        // LastOrDefault on an empty SortedDictionary yields a
                                        // default pair whose list is null, which ends the loop
                                        // once all tiles have been assigned.
                                        KeyValuePair<int, List<KeyValuePair<uint, DALibThumbInfoRelink>>> lasttiles = commenttiles_.LastOrDefault();
                                        var tilelist = lasttiles.Value;
                                        if (tilelist == null)
                                            break;
                                        KeyValuePair<uint, DALibThumbInfoRelink> lasttile = tilelist.LastOrDefault();
                                        var tile_address = lasttile.Key;
                                        lasttile = tilelist.LastOrDefault();
                                        var tile_relink = lasttile.Value;
                                        // The chosen tile's base now maps to the register. Every
                                        // access whose AddressBase equals this key later becomes a
                                        // single LDR or STR through it.
                                        memoryindics.Add(tile_address, new KeyValuePair<string, DALibThumbInfoRelink>(optimize9_reg, tile_relink));
                                        // The assigned tile is removed, and its count bucket too
                                        // once that bucket is empty, so the next free register
                                        // goes to the next-largest tile.
                                        tilelist.RemoveAt(tilelist.Count() - 1);
                                        if (tilelist.Count() == 0)
                                            commenttiles_.Remove(lasttiles.Key);
                                        // Marking the register used keeps later stages from
                                        // reusing it, and makes it part of the PUSH/POP set and of
                                        // the stack offset arithmetic for arguments.
                                        exectx.UsedRegisters.Add(optimize9_reg);
                                    }
                                }
                            }
                        }

                        Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (Optimize) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));

                        // Core optimize
                        {
                            if (CanFreeRegisterProgramming)
                            {
                                // On the free-register path the optimizer's output replaces the
                                // working list, and its paragraph indices and die pairs overwrite
                                // comaddrindics and comaddrdies with fresh lists.
                                var optmzer = new DALadOptimizer0(this, list);
                                optmzer.Optimize();
                                list.Clear();
                                list.AddRange(optmzer.ThumbList);
                                comaddrindics = new List<int>();
                                comaddrindics.AddRange(optmzer.ParagraphThumbIndics);
                                comaddrdies = new List<KeyValuePair<int, uint>>();
                                comaddrdies.AddRange(optmzer.Indics2Die);
                            }
                        }

                        // Designing
                        {
                            Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (Designing) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));

                            // Second rebuild: thumblist, ThumbIndex and the debug thumb list are
                            // reset so that everything emitted from here on is numbered from zero.
                            thumblist.Clear();
                            exectx.ThumbIndex = 0;
                            exectx.DebugThumbListClear();

                            if (CanFreeRegisterProgramming == false)
                            {
                                // assingindics is refilled only with relinks for the
                                // register-loading MOVs; null relinks from the first pass are
                                // dropped.
                                assingindics.Clear();
                                foreach (var address2opint in memoryindics)
                                {
                                    // One MOV per dedicated register, emitted before any program
                                    // instruction, loads the tile base once. It is flagged
                                    // DisabledAsPageStart.
                                    var mvthumb = new DAThumb(Enum_DAThumb.MOV);
                                    mvthumb.DisabledAsPageStart = true;
                                    mvthumb.Operands.Add(address2opint.Value.Key);
                                    mvthumb.Operands.Add("#" + address2opint.Key);
                                    // GPinIndics records the current exectx.ThumbIndex, taken
                                    // before the MOV is added, whenever the loaded base lies in
                                    // the global range.
                                    if (address2opint.Key >= globaladdress && address2opint.Key < globaladdress + globalsize)
                                        exectx.GPinIndics.Add(exectx.ThumbIndex);
                                    if (address2opint.Value.Value != null)
                                    {
                                        // The relink is cloned rather than changed, and the clone
                                        // is moved to this MOV's position so its comment follows
                                        // the new instruction.
                                        var inds = address2opint.Value.Value.Clone();
                                        inds.ThumbIndex = exectx.ThumbIndex;
                                        assingindics.Add(inds);
                                    }
                                    exectx.Add(thumblist, mvthumb);
                                }
                            }


                            Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (Optimize register used) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));


                            {
                                // ThumbReindics is cleared and then fed every original thumb in
                                // order, including those expanded into several instructions, so
                                // the original positions can be mapped onto the new list.
                                exectx.ThumbReindics.Clear();
                                foreach (var thumb in list)
                                {
                                    exectx.AddThumbReindics(thumb);
                                    if (CanFreeRegisterProgramming == false)
                                    {
                                        // DALoadMemorySi is tested before DALoadMemory, so any
                                        // thumb matching both takes this branch and uses
                                        // LoadRegister rather than Register as the destination.
                                        if (thumb is DALoadMemorySi loadsi)
                                        {
                                            var loadsi_assingindics = default(KeyValuePair<string, DALibThumbInfoRelink>);
                                            // When the tile base has a dedicated register, a
                                            // single LDR addressed through that register is
                                            // enough; otherwise the base must first be moved into
                                            // the thumb's own Register.
                                            if (memoryindics.TryGetValue(loadsi.AddressBase, out loadsi_assingindics))
                                            {
                                                var ldthumb = new DAThumb(Enum_DAThumb.LDR, loadsi.EnumSize, loadsi.EnumCond);
                                                ldthumb.Operands.Add(loadsi.LoadRegister);
                                                ldthumb.Operands.Add(loadsi.GetAddressOperand(loadsi_assingindics.Key));
                                                exectx.Add(thumblist, ldthumb);
                                            }
                                            else
                                            {
                                                // Inline form: MOV Register, #base followed by an
                                                // LDR through the default address operand. Only the
                                                // LDR is flagged DisabledAsPageStart, and only this
                                                // form carries the original comment.
                                                var mvthumb = new DAThumb(Enum_DAThumb.MOV);
                                                var ldthumb = new DAThumb(Enum_DAThumb.LDR, loadsi.EnumSize, loadsi.EnumCond);
                                                mvthumb.Operands.Add(loadsi.Register);
                                                mvthumb.Operands.Add("#" + loadsi.AddressBase);
                                                ldthumb.DisabledAsPageStart = true;
                                                ldthumb.Operands.Add(loadsi.LoadRegister);
                                                ldthumb.Operands.Add(loadsi.GetAddressOperand());
                                                ldthumb.Comment = loadsi.Comment;
                                                // The global-range check and GPinIndics entry use
                                                // the index captured before the MOV is added, which
                                                // marks the MOV that loads the base.
                                                if (loadsi.AddressBase >= globaladdress && loadsi.AddressBase < globaladdress + globalsize)
                                                    exectx.GPinIndics.Add(exectx.ThumbIndex);
                                                exectx.Add(thumblist, mvthumb);
                                                exectx.Add(thumblist, ldthumb);
                                            }
                                            continue;
                                        }
                                        else if (thumb is DALoadMemory loads)
                                        {
                                            var loads_optmeminds = default(KeyValuePair<string, DALibThumbInfoRelink>);
                                            // Plain memory load: the value is loaded into Register
                                            // itself, which in the inline form first holds the
                                            // base, so the base register is overwritten by the
                                            // loaded value.
                                            if (memoryindics.TryGetValue(loads.AddressBase, out loads_optmeminds))
                                            {
                                                var ldthumb = new DAThumb(Enum_DAThumb.LDR, loads.EnumSize, loads.EnumCond);
                                                ldthumb.Operands.Add(loads.Register);
                                                ldthumb.Operands.Add(loads.GetAddressOperand(loads_optmeminds.Key));
                                                exectx.Add(thumblist, ldthumb);
                                            }
                                            else
                                            {
                                                var mvthumb = new DAThumb(Enum_DAThumb.MOV);
                                                var ldthumb = new DAThumb(Enum_DAThumb.LDR, loads.EnumSize, loads.EnumCond);
                                                mvthumb.Operands.Add(loads.Register);
                                                mvthumb.Operands.Add("#" + loads.AddressBase);
                                                ldthumb.DisabledAsPageStart = true;
                                                ldthumb.Operands.Add(loads.Register);
                                                ldthumb.Operands.Add(loads.GetAddressOperand());
                                                ldthumb.Comment = loads.Comment;
                                                if (loads.AddressBase >= globaladdress && loads.AddressBase < globaladdress + globalsize)
                                                    exectx.GPinIndics.Add(exectx.ThumbIndex);
                                                exectx.Add(thumblist, mvthumb);
                                                exectx.Add(thumblist, ldthumb);
                                            }
                                            continue;
                                        }
                                        else if (thumb is DASaveMemory savem)
                                        {
                                            var savem_optmeminds = default(KeyValuePair<string, DALibThumbInfoRelink>);
                                            // Stores write ValueRegistor through either the
                                            // dedicated register or a freshly loaded base in
                                            // Register, so the value register and the base
                                            // register must differ.
                                            if (memoryindics.TryGetValue(savem.AddressBase, out savem_optmeminds))
                                            {
                                                var stthumb = new DAThumb(Enum_DAThumb.STR, savem.EnumSize, savem.EnumCond);
                                                stthumb.Operands.Add(savem.ValueRegistor);
                                                stthumb.Operands.Add(savem.GetAddressOperand(savem_optmeminds.Key));
                                                exectx.Add(thumblist, stthumb);
                                            }
                                            else
                                            {
                                                var mvthumb = new DAThumb(Enum_DAThumb.MOV);
                                                var stthumb = new DAThumb(Enum_DAThumb.STR, savem.EnumSize, savem.EnumCond);
                                                mvthumb.Operands.Add(savem.Register);
                                                mvthumb.Operands.Add("#" + savem.AddressBase);
                                                stthumb.DisabledAsPageStart = true;
                                                stthumb.Operands.Add(savem.ValueRegistor);
                                                stthumb.Operands.Add(savem.GetAddressOperand());
                                                stthumb.Comment = savem.Comment;
                                                if (savem.AddressBase >= globaladdress && savem.AddressBase < globaladdress + globalsize)
                                                    exectx.GPinIndics.Add(exectx.ThumbIndex);
                                                exectx.Add(thumblist, mvthumb);
                                                exectx.Add(thumblist, stthumb);
                                            }
                                            continue;
                                        }
                                        else if (thumb is DALoadAndSaveMemory loadsave)
                                        {
                                            var loadsave_optmeminds = default(KeyValuePair<string, DALibThumbInfoRelink>);
                                            // A load-and-save becomes an LDR into LoadRegister
                                            // followed by an STR from SaveRegister to the same
                                            // address, both through the dedicated register when
                                            // one exists.
                                            if (memoryindics.TryGetValue(loadsave.AddressBase, out loadsave_optmeminds))
                                            {
                                                var ldthumb = new DAThumb(Enum_DAThumb.LDR, loadsave.EnumSize, loadsave.EnumCond);
                                                ldthumb.Operands.Add(loadsave.LoadRegister);
                                                ldthumb.Operands.Add(loadsave.GetAddressOperand(loadsave_optmeminds.Key));
                                                exectx.Add(thumblist, ldthumb);
                                                ldthumb = new DAThumb(Enum_DAThumb.STR, loadsave.EnumSize, loadsave.EnumCond);
                                                ldthumb.DisabledAsPageStart = true;
                                                ldthumb.Operands.Add(loadsave.SaveRegister);
                                                ldthumb.Operands.Add(loadsave.GetAddressOperand(loadsave_optmeminds.Key));
                                                exectx.Add(thumblist, ldthumb);
                                            }
                                            else
                                            {
                                                // Inline load-and-save loads the base once and
                                                // reuses it for both the LDR and the STR, which are
                                                // each flagged DisabledAsPageStart.
                                                var mvthumb = new DAThumb(Enum_DAThumb.MOV);
                                                mvthumb.Operands.Add(loadsave.Register);
                                                mvthumb.Operands.Add("#" + loadsave.AddressBase);
                                                if (loadsave.AddressBase >= globaladdress && loadsave.AddressBase < globaladdress + globalsize)
                                                    exectx.GPinIndics.Add(exectx.ThumbIndex);
                                                exectx.Add(thumblist, mvthumb);
                                                var ldthumb = new DAThumb(Enum_DAThumb.LDR, loadsave.EnumSize, loadsave.EnumCond);
                                                ldthumb.DisabledAsPageStart = true;
                                                ldthumb.Operands.Add(loadsave.LoadRegister);
                                                ldthumb.Operands.Add(loadsave.GetAddressOperand());
                                                exectx.Add(thumblist, ldthumb);
                                                ldthumb = new DAThumb(Enum_DAThumb.STR, loadsave.EnumSize, loadsave.EnumCond);
                                                ldthumb.DisabledAsPageStart = true;
                                                ldthumb.Operands.Add(loadsave.SaveRegister);
                                                ldthumb.Operands.Add(loadsave.GetAddressOperand());
                                                exectx.Add(thumblist, ldthumb);
                                            }
                                            continue;
                                        }
                                    }

                                    // branch targeted
                                    if (thumb.E == Enum_DAThumb.CBZ || thumb.E == Enum_DAThumb.CBNZ)
                                    {
                                        // CBZ and CBNZ are wrapped in a DALabelTargeted
                                        // placeholder so their branch distance can be checked once
                                        // labels are resolved. SourceIndex is its position in the
                                        // list at this moment and is set again after word zones
                                        // are inserted.
                                        var th0 = new DALabelTargeted(thumb);
                                        th0.SourceIndex = thumblist.Count();
                                        th0.SpanCapacity = 130;
                                        exectx.Add(thumblist, th0);
                                        continue;
                                    }

                                    // variable read/write
                                    if (thumb is DALoadArgument)
                                    {
                                        var ldarg = (DALoadArgument)thumb;
                                        var offset = 0;
                                        var size = ldarg.GetEnumSize();
                                        argctx.Offsets.TryGetValue(ldarg.Argument, out offset);
                                        // Argument offsets are measured past the locals and past
                                        // the pushed registers plus lr. For example, an argument
                                        // offset 8, LocalSize 16 and three used registers give 8 +
                                        // 16 + 16 = 40. Any register added to UsedRegisters after
                                        // this point would invalidate the offset.
                                        offset += exectx.LocalSize;
                                        offset += (exectx.UsedRegisters.Count() + 1) * 4; // push { regs, lr }
                                        // Special-use arguments are indexes into a value-map area
                                        // rather than values. The area type comes from SpUse and
                                        // whether the store is BOOL: Input, Output and Ioll pick
                                        // UInt16 or UByte, Control and Status pick UInt32 or
                                        // UWord, and any other SpUse keeps UInt32.
                                        if (ldarg.Argument.SpUse != Enum_LadArgSpecialUse.None)
                                        {
                                            Enum_IValBaseType enumvartype = Enum_IValBaseType.UInt32;
                                            switch (ldarg.Argument.SpUse)
                                            {
                                                case Enum_LadArgSpecialUse.Input:
                                                case Enum_LadArgSpecialUse.Output:
                                                case Enum_LadArgSpecialUse.Ioll:
                                                    if (ldarg.Store?.Dat?.E is Enum_IValDataType.BOOL)
                                                        enumvartype = Enum_IValBaseType.UInt16;
                                                    else enumvartype = Enum_IValBaseType.UByte;
                                                    break;
                                                case Enum_LadArgSpecialUse.Control:
                                                case Enum_LadArgSpecialUse.Status:
                                                    if (ldarg.Store?.Dat?.E is Enum_IValDataType.BOOL)
                                                        enumvartype = Enum_IValBaseType.UInt32;
                                                    else enumvartype = Enum_IValBaseType.UWord;
                                                    break;
                                            }
                                            // The area's base address comes from DAS.ValueMap.
                                            // Status arguments of type UWord ask for the address
                                            // at element 200; everything else asks for element 0.
                                            var spaddr = DAS.ValueMap.GetAddress(enumvartype) as DAValueAddress;
                                            var spaddress = 0U;

                                            if (spaddr != null)
                                            {
                                                if (enumvartype == Enum_IValBaseType.UWord)
                                                {
                                                    if (ldarg.Argument.SpUse == Enum_LadArgSpecialUse.Status)
                                                    {
                                                        spaddress = spaddr.GetAddress(200);
                                                    }
                                                    else spaddress = spaddr.GetAddress(0);
                                                }
                                                else spaddress = spaddr.GetAddress(0);
                                            }

                                            // A zero address, including the case where the map has
                                            // no DAValueAddress for the type, emits nothing for
                                            // this load: neither the index load nor the access.
                                            if (spaddress > 0)
                                            {
                                                var thumb0 = new DAThumb(Enum_DAThumb.MOV);
                                                thumb0.Operands.Add(ldarg.AuxRegister);
                                                thumb0.Operands.Add(string.Format("#{0:0}", spaddress));
                                                exectx.Add(thumblist, thumb0);
                                                // The stack slot holds the index, loaded into
                                                // Register, while AuxRegister already holds the area
                                                // base.
                                                exectx.StackLoad(thumblist, ldarg.Register, offset, -ldarg.Spi, size);
                                                var ldarg_store_dtsp = DAValueAddress.GetAddressSpan(ldarg.Store.Dat);
                                                // For Status in a UWord area the base is element
                                                // 200, so 200 is subtracted from the index. For
                                                // example, index 203 becomes 3 relative to
                                                // GetAddress(200).
                                                if (ldarg.Argument.SpUse == Enum_LadArgSpecialUse.Status && enumvartype == Enum_IValBaseType.UWord)
                                                {
                                                    thumb0 = new DAThumb(Enum_DAThumb.SUB);
                                                    thumb0.Operands.Add(ldarg.Register);
                                                    thumb0.Operands.Add("#200");
                                                    exectx.Add(thumblist, thumb0);
                                                }
                                                // The index is scaled to bytes by the element span:
                                                // a span of 4 shifts by 2, and any other span above
                                                // 1 shifts by 1. For example, index 5 with span 2
                                                // becomes 10; a span of 1 needs no shift.
                                                if (ldarg_store_dtsp > 1)
                                                {
                                                    thumb0 = new DAThumb(Enum_DAThumb.LSL);
                                                    thumb0.Operands.Add(ldarg.Register);
                                                    thumb0.Operands.Add(ldarg.Register);
                                                    thumb0.Operands.Add(string.Format("#{0:0}", ldarg_store_dtsp == 4 ? 2 : 1));
                                                    exectx.Add(thumblist, thumb0);
                                                }
                                                // AuxRegister becomes base plus scaled index, which
                                                // is the element's address for the final LDR.
                                                thumb0 = new DAThumb(Enum_DAThumb.ADD);
                                                thumb0.Operands.Add(ldarg.AuxRegister);
                                                thumb0.Operands.Add(ldarg.Register);
                                                exectx.Add(thumblist, thumb0);
                                                // Load/Save To/From Register
                                                if (ldarg.Store.Dat.E == Enum_IValDataType.BOOL)
                                                {
                                                    // A BOOL store is read as a byte only when the
                                                    // project has a device whose IsRT1061 flag is set,
                                                    // otherwise at default width. Status values use
                                                    // default width, and all other special-use values
                                                    // are read as halfwords.
                                                    size = devive == null || devive.IsRT1061 == false ? Enum_DAThumb_Size.Default : Enum_DAThumb_Size.B;
                                                }
                                                else if (ldarg.Argument.SpUse == Enum_LadArgSpecialUse.Status)
                                                    size = Enum_DAThumb_Size.Default;
                                                else size = Enum_DAThumb_Size.H;
                                                thumb0 = new DAThumb(Enum_DAThumb.LDR, size);
                                                thumb0.Operands.Add(ldarg.Register);
                                                thumb0.Operands.Add(string.Format("[{0}]", ldarg.AuxRegister));
                                                exectx.Add(thumblist, thumb0);
                                            }
                                        }
                                        else if (ldarg.Argument.IsRealize)
                                        {
                                            // A realized argument holds a pointer on the stack. An
                                            // address has to live in a core register, so when the
                                            // destination is an s-register the pointer goes into
                                            // AuxRegister and AuxRegister2 serves as the scratch
                                            // register for indexing.
                                            var register = ldarg.Register;
                                            var anxr = ldarg.AuxRegister;
                                            if (register.StartsWith("s"))
                                            {
                                                register = ldarg.AuxRegister;
                                                anxr = ldarg.AuxRegister2;
                                            }
                                            exectx.StackLoad(thumblist, register, offset, -ldarg.Spi, size);
                                            if (ldarg.Store.IsArrayIndex)
                                            {
                                                DALadBlock.BuildThumbArrayIndex(thumblist, exectx, ldarg.Store, register, anxr);
                                            }
                                            // The final load width follows the argument's data
                                            // size: 1 byte gives B, 2 gives H, and any other size
                                            // uses the default width.
                                            int dtsp = (ldarg.Argument).Dat.SizeOf;
                                            switch (dtsp)
                                            {
                                                case 1:
                                                    size = Enum_DAThumb_Size.B;
                                                    break;
                                                case 2:
                                                    size = Enum_DAThumb_Size.H;
                                                    break;
                                                default:
                                                    size = Enum_DAThumb_Size.Default;
                                                    break;
                                            }
                                            var thumb0 = new DAThumb(Enum_DAThumb.LDR, size);
                                            thumb0.Operands.Add(ldarg.Register);
                                            thumb0.Operands.Add(string.Format("[{0}]", register));
                                            exectx.Add(thumblist, thumb0);
                                        }
                                        else
                                        {
                                            // An ordinary argument is loaded straight from its
                                            // stack slot at the computed offset.
                                            exectx.StackLoad(thumblist, ldarg.Register, offset, -ldarg.Spi, size);
                                        }
                                        continue;
                                    }
                                    else if (thumb is DALoadLocal)
                                    {
                                        var loadlcl = (DALoadLocal)thumb;
                                        var offset = 0;
                                        var size = loadlcl.GetEnumSize();
                                        // A local missing from LocalOffsets falls back to offset
                                        // 0, because TryGetValue sets the out value to its
                                        // default. Local offsets need no adjustment for pushed
                                        // registers or locals.
                                        exectx.LocalOffsets.TryGetValue(loadlcl.Local, out offset);
                                        exectx.StackLoad(thumblist, loadlcl.Register, offset, -loadlcl.Spi, size);
                                        continue;
                                    }
                                    else if (thumb is DASaveArgument)
                                    {
                                        var savearg = (DASaveArgument)thumb;
                                        var offset = 0;
                                        var size = savearg.GetEnumSize();
                                        argctx.Offsets.TryGetValue(savearg.Argument, out offset);
                                        // Same offset rule as for loads: the argument's own offset
                                        // plus LocalSize plus four bytes per used register and
                                        // four for lr.
                                        offset += exectx.LocalSize;
                                        offset += (exectx.UsedRegisters.Count() + 1) * 4; // push { regs, lr }
                                        if (savearg.Argument.SpUse != Enum_LadArgSpecialUse.None)
                                        {
                                            Enum_IValBaseType enumvartype = Enum_IValBaseType.UInt32;
                                            switch (savearg.Argument.SpUse)
                                            {
                                                case Enum_LadArgSpecialUse.Input:
                                                case Enum_LadArgSpecialUse.Output:
                                                case Enum_LadArgSpecialUse.Ioll:
                                                    if (savearg.Store?.Dat?.E is Enum_IValDataType.BOOL)
                                                        enumvartype = Enum_IValBaseType.UInt16;
                                                    else enumvartype = Enum_IValBaseType.UByte;
                                                    break;
                                                case Enum_LadArgSpecialUse.Control:
                                                case Enum_LadArgSpecialUse.Status:
                                                    if (savearg.Store?.Dat?.E is Enum_IValDataType.BOOL)
                                                        enumvartype = Enum_IValBaseType.UInt32;
                                                    else enumvartype = Enum_IValBaseType.UWord;
                                                    break;
                                            }
                                            // For a special-use save the index is loaded into
                                            // AuxRegister first, because Register already holds
                                            // the value to be stored. This load is emitted even
                                            // when no area address is found below.
                                            exectx.StackLoad(thumblist, savearg.AuxRegister, offset, -savearg.Spi, size);
                                            var spaddr = DAS.ValueMap.GetAddress(enumvartype) as DAValueAddress;
                                            var spaddress = 0U;

                                            if (spaddr != null)
                                            {
                                                if (enumvartype == Enum_IValBaseType.UWord)
                                                {
                                                    if (savearg.Argument.SpUse == Enum_LadArgSpecialUse.Status)
                                                    {
                                                        spaddress = spaddr.GetAddress(200);
                                                    }
                                                    else spaddress = spaddr.GetAddress(0);
                                                }
                                                else spaddress = spaddr.GetAddress(0);
                                            }

                                            if (spaddress > 0)
                                            {
                                                // AuxRegister2 receives the area base. The SUB and
                                                // LSL adjust the index in AuxRegister, and the ADD
                                                // leaves the element address in AuxRegister2 for the
                                                // STR.
                                                var thumb0 = new DAThumb(Enum_DAThumb.MOV);
                                                thumb0.Operands.Add(savearg.AuxRegister2);
                                                thumb0.Operands.Add(string.Format("#{0:0}", spaddress));
                                                exectx.Add(thumblist, thumb0);
                                                var savearg_store_dtsp = DAValueAddress.GetAddressSpan(savearg.Store.Dat);
                                                if (savearg.Argument.SpUse == Enum_LadArgSpecialUse.Status && enumvartype == Enum_IValBaseType.UWord)
                                                {
                                                    thumb0 = new DAThumb(Enum_DAThumb.SUB);
                                                    thumb0.Operands.Add(savearg.AuxRegister);
                                                    thumb0.Operands.Add("#200");
                                                    exectx.Add(thumblist, thumb0);
                                                }
                                                if (savearg_store_dtsp > 1)
                                                {
                                                    thumb0 = new DAThumb(Enum_DAThumb.LSL);
                                                    thumb0.Operands.Add(savearg.AuxRegister);
                                                    thumb0.Operands.Add(savearg.AuxRegister);
                                                    thumb0.Operands.Add(string.Format("#{0:0}", savearg_store_dtsp == 4 ? 2 : 1));
                                                    exectx.Add(thumblist, thumb0);
                                                }
                                                thumb0 = new DAThumb(Enum_DAThumb.ADD);
                                                thumb0.Operands.Add(savearg.AuxRegister2);
                                                thumb0.Operands.Add(savearg.AuxRegister);
                                                exectx.Add(thumblist, thumb0);
                                                // Load/Save To/From Register
                                                if (savearg.Store.Dat.E == Enum_IValDataType.BOOL)
                                                {
                                                    // Store width follows the same rule as the matching
                                                    // load: byte for BOOL only on an IsRT1061 device,
                                                    // default for BOOL elsewhere and for Status,
                                                    // halfword otherwise.
                                                    size = devive == null || devive.IsRT1061 == false ? Enum_DAThumb_Size.Default : Enum_DAThumb_Size.B;
                                                }
                                                else if (savearg.Argument.SpUse == Enum_LadArgSpecialUse.Status)
                                                    size = Enum_DAThumb_Size.Default;
                                                else size = Enum_DAThumb_Size.H;
                                                thumb0 = new DAThumb(Enum_DAThumb.STR, size);
                                                thumb0.Operands.Add(savearg.Register);
                                                thumb0.Operands.Add(string.Format("[{0}]", savearg.AuxRegister2));
                                                exectx.Add(thumblist, thumb0);

                                            }
                                        }
                                        else if (savearg.Argument.IsRealize == false)
                                        {
                                            // A non-realized argument is stored straight into its
                                            // stack slot.
                                            exectx.StackSave(thumblist, savearg.Register, offset, -savearg.Spi, size);
                                        }
                                        else
                                        {
                                            // A realized argument's pointer is loaded into
                                            // AuxRegister, optionally indexed with AuxRegister2 as
                                            // scratch, and the value in Register is stored through
                                            // it with a width taken from the argument's data size.
                                            exectx.StackLoad(thumblist, savearg.AuxRegister, offset, -savearg.Spi, size);
                                            if (savearg.Store.IsArrayIndex)
                                            {
                                                DALadBlock.BuildThumbArrayIndex(thumblist, exectx, savearg.Store, savearg.AuxRegister, savearg.AuxRegister2);
                                            }
                                            int dtsp = (savearg.Argument).Dat.SizeOf;
                                            switch (dtsp)
                                            {
                                                case 1:
                                                    size = Enum_DAThumb_Size.B;
                                                    break;
                                                case 2:
                                                    size = Enum_DAThumb_Size.H;
                                                    break;
                                                default:
                                                    size = Enum_DAThumb_Size.Default;
                                                    break;
                                            }
                                            var thumb0 = new DAThumb(Enum_DAThumb.STR, size);
                                            thumb0.Operands.Add(savearg.Register);
                                            thumb0.Operands.Add(string.Format("[{0}]", savearg.AuxRegister));
                                            exectx.Add(thumblist, thumb0);
                                        }
                                        continue;
                                    }
                                    else if (thumb is DASaveLocal)
                                    {
                                        var savelcl = (DASaveLocal)thumb;
                                        var offset = 0;
                                        var size = savelcl.GetEnumSize();
                                        exectx.LocalOffsets.TryGetValue(savelcl.Local, out offset);
                                        exectx.StackSave(thumblist, savelcl.Register, offset, -savelcl.Spi, size);
                                        continue;
                                    }
                                    else if (thumb is DALoadArgumentAddress)
                                    {
                                        // Loads an address instead of a value, using the same
                                        // argument offset rule. The special-use form leaves the
                                        // element address in Register rather than loading from it.
                                        var lda = (DALoadArgumentAddress)thumb;
                                        var offset = 0;
                                        argctx.Offsets.TryGetValue(lda.Argument, out offset);
                                        offset += exectx.LocalSize;
                                        offset += (exectx.UsedRegisters.Count() + 1) * 4;
                                        if (lda.Argument.SpUse != Enum_LadArgSpecialUse.None)
                                        {
                                            Enum_IValBaseType enumvartype = Enum_IValBaseType.UInt32;
                                            switch (lda.Argument.SpUse)
                                            {
                                                case Enum_LadArgSpecialUse.Input:
                                                case Enum_LadArgSpecialUse.Output:
                                                case Enum_LadArgSpecialUse.Ioll:
                                                    if (lda.Store?.Dat?.E is Enum_IValDataType.BOOL)
                                                        enumvartype = Enum_IValBaseType.UInt16;
                                                    else enumvartype = Enum_IValBaseType.UByte;
                                                    break;
                                                case Enum_LadArgSpecialUse.Control:
                                                case Enum_LadArgSpecialUse.Status:
                                                    if (lda.Store?.Dat?.E is Enum_IValDataType.BOOL)
                                                        enumvartype = Enum_IValBaseType.UInt32;
                                                    else enumvartype = Enum_IValBaseType.UWord;
                                                    break;
                                            }
                                            // The index is loaded at default width because no size
                                            // is passed, and it is adjusted in Register, so the
                                            // ADD below leaves base plus scaled index in Register.
                                            exectx.StackLoad(thumblist, lda.Register, offset, -lda.Spi);
                                            var spaddr = DAS.ValueMap.GetAddress(enumvartype) as DAValueAddress;
                                            var spaddress = 0U;

                                            if (spaddr != null)
                                            {
                                                if (enumvartype == Enum_IValBaseType.UWord)
                                                {
                                                    if (lda.Argument.SpUse == Enum_LadArgSpecialUse.Status)
                                                    {
                                                        spaddress = spaddr.GetAddress(200);
                                                    }
                                                    else spaddress = spaddr.GetAddress(0);
                                                }
                                                else spaddress = spaddr.GetAddress(0);
                                            }

                                            if (spaddress > 0)
                                            {
                                                var thumb0 = new DAThumb(Enum_DAThumb.MOV);
                                                thumb0.Operands.Add(lda.AuxRegister);
                                                thumb0.Operands.Add(string.Format("#{0:0}", spaddress));
                                                exectx.Add(thumblist, thumb0);
                                                var lda_store_dtsp = DAValueAddress.GetAddressSpan(lda.Store.Dat);
                                                if (lda.Argument.SpUse == Enum_LadArgSpecialUse.Status && enumvartype == Enum_IValBaseType.UWord)
                                                {
                                                    thumb0 = new DAThumb(Enum_DAThumb.SUB);
                                                    thumb0.Operands.Add(lda.Register);
                                                    thumb0.Operands.Add("#200");
                                                    exectx.Add(thumblist, thumb0);
                                                }
                                                if (lda_store_dtsp > 1)
                                                {
                                                    thumb0 = new DAThumb(Enum_DAThumb.LSL);
                                                    thumb0.Operands.Add(lda.Register);
                                                    thumb0.Operands.Add(lda.Register);
                                                    thumb0.Operands.Add(string.Format("#{0:0}", lda_store_dtsp == 4 ? 2 : 1));
                                                    exectx.Add(thumblist, thumb0);
                                                }
                                                thumb0 = new DAThumb(Enum_DAThumb.ADD);
                                                thumb0.Operands.Add(lda.Register);
                                                thumb0.Operands.Add(lda.AuxRegister);
                                                exectx.Add(thumblist, thumb0);
                                            }
                                        }
                                        else if (lda.Argument.IsRealize == false)
                                        {
                                            // A non-realized argument's address is the address of
                                            // its stack slot itself.
                                            exectx.StackAddress(thumblist, lda.Register, offset, -lda.Spi);
                                        }
                                        else
                                        {
                                            // A realized argument already holds a pointer, so
                                            // loading it and applying any array index yields the
                                            // address.
                                            exectx.StackLoad(thumblist, lda.Register, offset, -lda.Spi);
                                            if (lda.Store.IsArrayIndex)
                                            {
                                                DALadBlock.BuildThumbArrayIndex(thumblist, exectx, lda.Store, lda.Register, lda.AuxRegister);
                                            }
                                        }
                                        continue;
                                    }
                                    else if (thumb is DALoadLocalAddress)
                                    {
                                        var ldla = (DALoadLocalAddress)thumb;
                                        var offset = 0;
                                        exectx.LocalOffsets.TryGetValue(ldla.Local, out offset);
                                        // The local's stack-slot address is computed from its
                                        // offset, which is 0 when the local has no entry.
                                        exectx.StackAddress(thumblist, ldla.Register, offset, -ldla.Spi);
                                        continue;
                                    }
                                    else if (thumb is DALoadArgumentIndex)
                                    {
                                        var ldargina = (DALoadArgumentIndex)thumb;
                                        // $args[index] -> *(($args + [index]) + ofs)
                                        var offset = 0;
                                        argctx.Offsets.TryGetValue(ldargina.Argument, out offset);
                                        offset += exectx.LocalSize;
                                        offset += (exectx.UsedRegisters.Count() + 1) * 4;
                                        var size = ldargina.GetEnumSize();
                                        exectx.StackLoad(thumblist, ldargina.Register, offset, -ldargina.Spi, size);

                                        // Delta is folded in with one ADD or SUB of its magnitude,
                                        // and nothing is emitted for zero. For example, Delta -6
                                        // produces SUB Register, #6.
                                        if (ldargina.Delta > 0)
                                        {
                                            var ads = new DAThumb(Enum_DAThumb.ADD);
                                            ads.Operands.Add(ldargina.Register);
                                            ads.Operands.Add(string.Format("#{0}", ldargina.Delta));
                                            exectx.Add(thumblist, ads);
                                        }
                                        else if (ldargina.Delta < 0)
                                        {
                                            var ads = new DAThumb(Enum_DAThumb.SUB);
                                            ads.Operands.Add(ldargina.Register);
                                            ads.Operands.Add(string.Format("#{0}", -ldargina.Delta));
                                            exectx.Add(thumblist, ads);
                                        }
                                        continue;
                                    }
                                    // Every thumb that no branch above expanded, including all
                                    // thumbs on the free-register path, is emitted unchanged.
                                    // After the loop, ThumbReindex runs with SkipGPinIndics.
                                    exectx.Add(thumblist, thumb);
                                }
                                // Paragraph mark
                                ThumbReindex(ThumbReindexFlag.SkipGPinIndics);
                            }
                        }

                        // Runs after the designing pass, on the list that reindexing has just
                        // renumbered.
                        exectx.SetThumbUnindics();

                        // Ouput comments
                        {
                            // TiRelinks is rebuilt with the register-loading relinks first and the
                            // earlier relinks after them. On the free-register path assingindics
                            // is empty, so only the earlier relinks remain.
                            var oldrelinks = exectx.TiRelinks.ToList();
                            exectx.TiRelinks.Clear();
                            foreach (var tirel in assingindics)
                                exectx.TiRelinks.Add(tirel);
                            foreach (var relink in oldrelinks)
                                exectx.TiRelinks.Add(relink);
                        }

                        Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (Make valid 0) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));

                        // Make valid vmov/vldr/vstr registers
                        {
                            // Any LDR, STR or MOV that TryGetSi accepts for its first operand is
                            // switched to its floating-point form; a MOV also qualifies through
                            // its second operand. This runs before Optimize and zone building,
                            // which depend on the V forms.
                            for (int i = 0; i < thumblist.Count; i++)
                            {
                                var thumb = thumblist[i];
                                string op0 = null;
                                string op1 = null;
                                switch (thumb.E)
                                {
                                    case Enum_DAThumb.LDR:
                                        if (thumb.TryGetSi(0, out op0) == false)
                                            break;
                                        thumb.E = Enum_DAThumb.VLDR;
                                        break;
                                    case Enum_DAThumb.STR:
                                        if (thumb.TryGetSi(0, out op0) == false)
                                            break;
                                        thumb.E = Enum_DAThumb.VSTR;
                                        break;
                                    case Enum_DAThumb.MOV:
                                        if (thumb.TryGetSi(0, out op0) == false && thumb.TryGetSi(1, out op1) == false)
                                            break;
                                        thumb.E = Enum_DAThumb.VMOV;
                                        break;
                                }
                            }
                        }

                        Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (Make valid 1) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));

                        // Optimize runs on the fully expanded list, after register types are final
                        // and before any PUSH/POP, word zones or branch widening are added.
                        Optimize(thumblist);

                        Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (Optimize next) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));

                        // To be machine
                        if (DASystem.DirectlyCreateMachineBinary)
                        {

                            // Direct machine-code path: every used register other than lr and pc
                            // is saved. lr is added to the PUSH list and pc to the POP list, so
                            // the POP also returns. For example, r4 and r5 give PUSH {r4,r5,lr}
                            // and POP {r4,r5,pc}.
                            var machine0 = new DAMachineCoder();
                            foreach (var register in exectx.UsedRegisters)
                            {
                                if (register.Equals("lr") || register.Equals("pc")) continue;
                                stackregister.Add(register);
                                stackrestore.Add(register);
                            }
                            stackregister.Add("lr");
                            stackrestore.Add("pc");
                            var thumb2 = new DAThumb(Enum_DAThumb.PUSH);
                            var sb = new System.Text.StringBuilder();
                            foreach (var regt in stackregister)
                            {
                                sb.Append(sb.Length == 0 ? "{" : ",");
                                sb.Append(regt);
                            }
                            sb.Append("}");
                            thumb2.Operands.Add(sb.ToString());
                            // The PUSH is inserted at index 0, which shifts every recorded index
                            // by one. ThumbIndexMove(1) compensates for the encoding call, and
                            // ThumbIndexMove(-1) restores the indexes afterwards.
                            thumblist.Insert(0, thumb2);
                            thumb2 = new DAThumb(Enum_DAThumb.POP);
                            sb = new System.Text.StringBuilder();
                            foreach (var regt in stackrestore)
                            {
                                sb.Append(sb.Length == 0 ? "{" : ",");
                                sb.Append(regt);
                            }
                            sb.Append("}");
                            thumb2.Operands.Add(sb.ToString());
                            thumblist.Add(thumb2);
                            ThumbIndexMove(1, ThumbReindexFlag.None);
                            // The encoded program replaces the list contents. Encoded item 0, the
                            // PUSH, is left out while the POP and every other item are kept, using
                            // ThumbEx for grouped codes and Thumb for single ones.
                            machineprogram = machine0.Create3(this, lad.CName, thumblist, true);
                            ThumbIndexMove(-1, ThumbReindexFlag.None);
                            thumblist.Clear();
                            for (int i = 1; i < machineprogram.Codes.Count(); i++)
                            {
                                var code = machineprogram.Codes[i];
                                if (code is DAMachineCodeCollection codes)
                                    thumblist.Add(codes.ThumbEx);
                                else thumblist.Add(code.Thumb);
                            }
                            Trace.WriteLine(string.Format("[{0}]{1} normalize THUMB-2 (To be machine) delay {2} ticks({3} ms).", DateTime.Now.ToLongTimeString(), lad.Name, watch.ElapsedTicks, watch.ElapsedMilliseconds));
                            return;
                        }

                        // Creating word zones
                        var zonesize = 0;
                        // zonefloat records whether a float-related instruction has been seen
                        // since the last zone, which lowers the size threshold for closing the
                        // zone.
                        var zonefloat = false;
                        string opreg = null;
                        var opoffset = 0;
                        for (int i = 0; i < thumblist.Count(); i++)
                        {
                            DAThumb thumb = thumblist[i];
                            if (thumb is DALabelTargeted)
                            {
                                // A CBZ/CBNZ placeholder counts as 12 here instead of its occupied
                                // size, because it may later be widened.
                                zonesize += 12;
                            }
                            else zonesize += thumb.GetOccupiedSize();

                            // A VLDR or VSTR whose second operand is not a plain
                            // address-and-offset, or a MOV/VMOV whose destination is an
                            // s-register, sets zonefloat.
                            if (thumb.E == Enum_DAThumb.VLDR || thumb.E == Enum_DAThumb.VSTR)
                            {
                                if (thumb.TryGetAddressAndOffset(1, out opreg, out opoffset) == false)
                                    zonefloat = true;
                            }
                            if (thumb.E == Enum_DAThumb.MOV || thumb.E == Enum_DAThumb.VMOV)
                            {
                                if (thumb.TryGetSi(0, out opreg))
                                    zonefloat = true;
                            }
                            // The zone is closed once the running size reaches 800 when zonefloat
                            // is set, or 3600 otherwise. The new zone is inserted after the
                            // current thumb, and ++i steps past it so it is not counted.
                            if (zonesize >= (zonefloat ? 800 : 3600))
                            {
                                var thumb2 = CreateWordZone();
                                thumblist.Insert(++i, thumb2);
                                zonesize = 0;

                                zonefloat = false;
                            }
                        }
                        // Any remainder gets a closing zone at the end, so every instruction is
                        // followed by some zone; an empty list gets none.
                        if (zonesize > 0)
                        {
                            var thumb2 = CreateWordZone();
                            thumblist.Add(thumb2);
                        }
                        // update indexs mov not cpy in wordzone
                        var zonestart = 0;
                        // Each zone serves the instructions between the previous zone and itself.
                        // The first loop collects constants and words, and the second rewrites the
                        // instructions to reference the zone.
                        for (int i = 0; i < thumblist.Count(); i++)
                        {
                            DAThumb zthumb = thumblist[i];
                            if (zthumb is DAWordZone)
                            {
                                var zone = (DAWordZone)zthumb;
                                for (int cp2 = zonestart; cp2 < i; cp2++)
                                {
                                    zthumb = thumblist[cp2];
                                    if (zthumb.E == Enum_DAThumb.MOV || zthumb.E == Enum_DAThumb.VMOV)
                                    {
                                        var imme = 0U;
                                        string sireg = null;
                                        // A MOV or VMOV is kept as it is when its last operand is
                                        // not an immediate, or when it targets a core register
                                        // with an immediate below 0x10000. Otherwise its immediate
                                        // is pooled, and only its first occurrence is recorded.
                                        if (zthumb.TryGetImme(zthumb.Operands.Count()-1, out imme) == false ||
                                            (zthumb.TryGetSi(0, out sireg) == false && imme < 0x10000U) ||
                                            zone.IndexOfConsts.ContainsKey(imme))
                                            continue; // not bind mov or (mov with not imm to reg (Local type=REG with register store index) or imm < 0x10000)
                                        // For example, two MOV r0, #0x12345 in one span record a
                                        // single constant, so both later read the same zone slot.
                                        zone.IndexOfConsts.Add(imme, cp2);
                                    }
                                    foreach (var operand in zthumb.Operands)
                                    {
                                        // Operands written as @name refer to words the zone must
                                        // hold. Each name is recorded at its first occurrence,
                                        // without the @ prefix.
                                        if (operand.StartsWith("@"))
                                        {
                                            var word = operand.SafeSub(1);
                                            if (zone.IndexOfWords.ContainsKey(word) == false)
                                                zone.IndexOfWords.Add(word, cp2);
                                        }
                                    }
                                }
                                // Initialize is called only after both index maps are complete,
                                // and before GetLabelString is used to name any slot.
                                zone.Initialize();
                                for (int cp2 = zonestart; cp2 < i; cp2++)
                                {
                                    zthumb = thumblist[cp2];
                                    if (zthumb.E == Enum_DAThumb.MOV || zthumb.E == Enum_DAThumb.VMOV)
                                    {
                                        var imme = 0U;
                                        string sireg = null;
                                        var constindex = 0;
                                        // Same filter as the collection loop, now looking up the
                                        // shared slot for the immediate.
                                        if (zthumb.TryGetImme(zthumb.Operands.Count()-1, out imme) == false ||
                                            (zthumb.TryGetSi(0, out sireg) == false && imme < 0x10000U) ||
                                            zone.IndexOfConsts.TryGetValue(imme, out constindex) == false)
                                            continue; // not bind mov or (mov with not imm to reg (Local type=REG with register store index) or imm < 0x10000)
                                        // The pooled MOV becomes a default-width LDR, or VLDR for
                                        // an s-register target, and its immediate operand is
                                        // replaced by the zone label.
                                        zthumb.E = Enum_DAThumb.LDR;
                                        if (zthumb.TryGetSi(0, out sireg))
                                            zthumb.E = Enum_DAThumb.VLDR;
                                        zthumb.EnumSize = Enum_DAThumb_Size.Default;
                                        zthumb.Operands[zthumb.Operands.Count() - 1] = zone.GetLabelString(constindex);
                                    }
                                    for (var opi = 0; opi < zthumb.Operands.Count(); opi++)
                                    {
                                        var operand = zthumb.Operands[opi];
                                        if (operand.StartsWith("@"))
                                        {
                                            var word = operand.SafeSub(1);
                                            var wordindex = 0;
                                            if (zone.IndexOfWords.TryGetValue(word, out wordindex))
                                            {
                                                // Each @name operand is replaced by the label of its
                                                // zone word, so all references to that name in the
                                                // span share one slot.
                                                zthumb.Operands[opi] = zone.GetLabelString(wordindex);
                                            }
                                        }
                                    }
                                }
                                // The next zone's span starts just after this zone, so no
                                // instruction is served by two zones.
                                zonestart = i + 1;
                            }
                        }

                        // From Label Count
                        {
                            for (int i = 0; i < thumblist.Count; i++)
                            {
                                var thumb = thumblist[i];
                                // Only the first index of each label name is kept, so a duplicated
                                // label resolves to its earliest position.
                                if (thumb.E == Enum_DAThumb.LABEL && assincomments_map.ContainsKey(thumb.Operands[0]) == false)
                                    assincomments_map.Add(thumb.Operands[0], i);
                            }
                        }

                        // Label Targeted Set
                        {
                            for (int i = 0; i < thumblist.Count; i++)
                            {
                                var thumb = thumblist[i];
                                if (thumb is DALabelTargeted)
                                {
                                    var ltarg = (DALabelTargeted)thumb;
                                    // The placeholder's last operand is taken as the target label.
                                    // Placeholders with an empty last operand or an unknown label
                                    // keep their earlier indexes.
                                    var lastop = ltarg.Operands.LastOrDefault();
                                    if (!string.IsNullOrEmpty(lastop))
                                    {
                                        var targi = 0;
                                        if (assincomments_map.TryGetValue(lastop, out targi))
                                        {
                                            // Source and target are set to indexes in the final
                                            // list, which now includes the word zones. GetSpanSums
                                            // measures spans from these indexes.
                                            ltarg.SourceIndex = i;
                                            ltarg.TargetIndex = targi;
                                            ltarg.SpanCapacity = 130;
                                        }
                                    }
                                }
                            }
                        }

                        // expand
                        var spansums = new List<int>();
                        // Computes the spans of every branch placeholder against the current
                        // layout, before the widening loop checks them.
                        GetSpanSums(thumblist, spansums);

                        var _optimize_finished = false;
                        do
                        {
                            // Each pass copies the list into a fresh one while rebuilding
                            // ThumbIndex, ThumbReindics and the debug list, so every pass leaves
                            // exectx consistent with its output.
                            var thumblist_expand = new List<DAThumb>();
                            _optimize_finished = false;

                            exectx.ThumbIndex = 0;
                            exectx.ThumbReindics.Clear();
                            exectx.DebugThumbListClear();
                            for (int i = 0; i < thumblist.Count; i++)
                            {
                                var thumb = thumblist[i];
                                if (!(thumb is DALabelTargeted))
                                {
                                    exectx.AddThumbReindics(thumb);
                                    exectx.Add(thumblist_expand, thumb);
                                    continue;
                                }
                                var ltarg = (DALabelTargeted)thumb;
                                // Although named overflow_symbol, a true value here means the
                                // compact branch can stay: its span must be at least 0 and below
                                // SpanCapacity, and it must have exactly a register and a label.
                                var overflow_symbol = true;
                                overflow_symbol &= ltarg.MemorySpan >= 0 && ltarg.MemorySpan < ltarg.SpanCapacity;
                                overflow_symbol &= ltarg.Operands.Count() == 2;
                                if (overflow_symbol)
                                {
                                    // Thumb-2 CBZ/CBNZ accept only low registers r0–r7, so a
                                    // placeholder testing any of these registers has to be widened
                                    // whatever its span.
                                    switch (ltarg.Operands[0])
                                    {
                                        case "r8":
                                        case "r9":
                                        case "r10":
                                        case "r11":
                                        case "r12":
                                        case "lr":
                                        case "sp":
                                        case "pc":
                                            overflow_symbol = false;
                                            break;
                                    }
                                }
                                // Placeholders that fit stay as they are; they are still measured
                                // again after other branches grow.
                                if (overflow_symbol)
                                {
                                    exectx.AddThumbReindics(thumb);
                                    exectx.Add(thumblist_expand, thumb);
                                    continue;
                                }
                                // Each widened branch counts one more used label, and its
                                // replacement DACBExtend keeps the original opcode, register and
                                // target label.
                                exectx.UsedLabels++;
                                var ltarg_ext = new DACBExtend(ltarg.E, ltarg.Operands[0], ltarg.Operands[1]);
                                exectx.AddThumbReindics(thumb);
                                exectx.Add(thumblist_expand, ltarg_ext);
                                // A widened branch changes the layout, which can push other
                                // branches out of range, so another pass is required.
                                _optimize_finished = true;
                            }
                            if (_optimize_finished)
                            {
                                thumblist.Clear();
                                foreach (var thumb in thumblist_expand)
                                    thumblist.Add(thumb);
                                // After a pass that widened anything, indexes and spans are
                                // recomputed. The loop repeats until a pass replaces nothing.
                                ThumbReindex(ThumbReindexFlag.None);
                                GetSpanSums(thumblist, spansums);
                            }
                        } while (_optimize_finished);
                    }
                }
            }
        }
    }
}
