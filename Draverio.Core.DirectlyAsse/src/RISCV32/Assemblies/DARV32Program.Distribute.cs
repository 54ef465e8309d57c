/*
 * Assigns free RV32 registers to spans of alive regions so that they can hold a base address, a
 * constant or the value 1, and then rewrites the instructions that can use that register.
 * PutInSLTUs fills each region's SLTUs list. AnalyzeAliveRegionMergeRanges sets
 * MergeStart/MergeEnd on the regions from the jump sources in lab2srcs. DistriRV32_FList_Add reads
 * those merge fields to build regused_flist, the free-register spans; Sort orders them and ForEach
 * hands each to a one-argument action such as DistriRV32 or DistriRV32C. Both scorers commit
 * through the multi-argument DistriRV32, which appends to regused_reports and removes the uses it
 * takes from the region lists. The code indexes aliveregions by each region's Id, so Id must equal
 * the list position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    using Ladders;
    using Assemblies = Draverio.Core.DirectlyAsse.Assemblies;

    #region DARV32Program[IDAOtherASMData]
    /// <summary>
    /// RISC-V RV32指令集 装配程序
    /// </summary>
    public partial class DARV32Program : IDAOtherASMData, IDisposable
    {
        #region _analyze_aliveregions_in_suf

        /// <summary>
        /// Adds to arc.SLTUs each sltu whose destination equals its first source, whose last
        /// operand is the text "#1" and whose register bit from GetRegBitInMask is 8..15. A
        /// top-level match is stored as the thumb itself. A match inside a collection is stored as
        /// the collection plus the child's position. Recursion goes one level only: children are
        /// visited with a non-null parent, and a non-null parent skips the collection branch.
        /// </summary>
        private void PutInSLTUs(AliveRegionContext arc, Assemblies.DAThumb thumb, Assemblies.DAThumb parent = null, int subindex = -1)
        {
            // 特征是sltu r1, r1, #1
            if (thumb is Assemblies.DANamedInst)
            {
                Assemblies.DANamedInst nthumb = (Assemblies.DANamedInst)thumb;
                // The operand count is checked before indexing, so shorter operand lists never
                // reach Operands[2].
                if (nthumb.Name == "sltu" && nthumb.Operands.Count() == 3 && nthumb.Operands[0] == nthumb.Operands[1] && nthumb.Operands[2] == "#1")
                {
                    int rb = GetRegBitInMask(nthumb.Operands[0]);
                    if (rb >= 8 && rb <= 15) // rv32c可以应用于sltu的只有rb=8..15
                    {
                        DAThumbAndSubIndex tasi = new DAThumbAndSubIndex(thumb);
                        if (parent != null)
                        {
                            // A collection child is recorded by parent and index, not by the child
                            // object.
                            tasi = new DAThumbAndSubIndex(parent, subindex);
                        }
                        arc.SLTUs.Add(tasi);
                    }
                }
            }
            // 有从属ASM装配指令时, 不处理
            if (thumb is DAFromSTB)
            {
                // The sltu test above has already run for a DAFromSTB. Only the descent into it is
                // stopped.
                return;
            }
            // 如果是装配指令集合时, 就曝出来
            if (thumb is Assemblies.IDAThumbCollection && parent == null)
            {
                Assemblies.IDAThumbCollection natc = (Assemblies.IDAThumbCollection)thumb;
                // Child positions count from 0. The incoming subindex is unused here, because this
                // branch runs only when parent is null.
                subindex = -1;
                foreach (var ntindi in natc.GetThumbs())
                {
                    subindex++;
                    PutInSLTUs(arc, ntindi, thumb, subindex);
                }
            }
        }

        #endregion

        #region _analyze_resargs

        /// <summary>
        /// For every region except the last, finds the span of regions that jumps into the label
        /// ending it reach, and stores it in MergeStart/MergeEnd. A second pass widens each span by
        /// the spans it contains until nothing changes. The last region's merge fields are not set
        /// here.
        /// </summary>
        private void AnalyzeAliveRegionMergeRanges()
        {
            // By default a region merges only with itself and the following region.
            for (int xedi = 0; xedi + 1 < aliveregions.Count; xedi++)
            {
                AliveRegionContext urc = aliveregions[xedi];
                urc.MergeStart = urc;
                urc.MergeEnd = aliveregions[xedi + 1];
                List<Assemblies.DAThumb> dasts;
                // 某个srcs合并起来, 如srci跳转到这个地方srcj跳转到这个地方 srci..srcj+1
                if (lab2srcs.TryGetValue(urc.EndThumb, out dasts))
                {
                    // ssi and ssj become the smallest and largest instruction index among the jump
                    // sources. Sources without an index are ignored, and both stay -1 when none
                    // has one.
                    int ssi = -1;
                    int ssj = -1;
                    foreach (Assemblies.DAThumb ssdast in dasts)
                    {
                        int marki;
                        if (thumb2indics.TryGetValue(ssdast, out marki))
                        {
                            if (ssi < 0 || ssi > marki) ssi = marki;
                            if (ssj < 0 || ssj < marki) ssj = marki;
                        }
                    }
                    // 向前
                    if (ssi >= 0)
                    {
                        // Example: region 5 ends at a label reached from indices 20 and 80. The
                        // backward scan stops at the first region, from 5 down, whose start index
                        // is <= 20, say region 2. The forward scan stops at the first region, from
                        // 6 up, whose end index is >= 80, say region 9. The merge range is then
                        // 2..9.
                        int mi = xedi;
                        for (; mi >= 0; mi--)
                        {
                            AliveRegionContext murc = aliveregions[mi];
                            int indic;
                            // A region whose start thumb has no index does not stop the scan. It
                            // is passed over.
                            if (thumb2indics.TryGetValue(murc.StartThumb, out indic))
                            {
                                if (indic <= ssi) break;
                            }
                        }
                        // If no region qualifies, mi ends at -1 and the default start is kept. The
                        // forward scan below behaves the same way at the end of the list.
                        if (mi >= 0) urc.MergeStart = aliveregions[mi];
                    }
                    // 往后
                    if (ssj >= 0)
                    {
                        int mj = xedi + 1;
                        for (; mj < aliveregions.Count; mj++)
                        {
                            AliveRegionContext murc = aliveregions[mj];
                            int indic;
                            if (thumb2indics.TryGetValue(murc.EndThumb, out indic))
                            {
                                if (indic >= ssj) break;
                            }
                        }
                        if (mj < aliveregions.Count) urc.MergeEnd = aliveregions[mj];
                    }
                }
            }
            // 统一到
            for (int xedi = 0; xedi + 1 < aliveregions.Count; xedi++)
            {
                // Second pass: a span takes in the MergeStart/MergeEnd of every region inside it,
                // end exclusive, until it is stable.
                AliveRegionContext urc = aliveregions[xedi];
                AliveRegionContext ms = urc;
                AliveRegionContext me = aliveregions[xedi + 1];


                // Regions still on their default span are left untouched, even when a neighbour's
                // span covers them.
                if (urc.MergeStart != urc || urc.MergeEnd != me)
                {
                    ms = urc.MergeStart;
                    me = urc.MergeEnd;
                    for (int xj = urc.MergeStart.Id; xj < urc.MergeEnd.Id; xj++)
                    {
                        AliveRegionContext mrc = aliveregions[xj];
                        if (mrc.MergeStart.Id < ms.Id) ms = mrc.MergeStart;
                        if (mrc.MergeEnd.Id > me.Id) me = mrc.MergeEnd;
                    }
                    if (ms != urc.MergeStart || me != urc.MergeEnd)
                    {
                        AliveRegionContext ts = urc.MergeStart;
                        AliveRegionContext te = urc.MergeEnd;
                        urc.MergeStart = ms;
                        urc.MergeEnd = me;
                        // ts/te hold the bounds from before the last widening, so each round scans
                        // only the regions just added on the left [new start, old start) and on
                        // the right [old end, new end). Example: region 3 spans 2..6, region 2
                        // spans 0..4 and region 5 spans 4..8. The first scan gives 0..8, the next
                        // round checks 0..1 and 6..7, and the loop stops once a round adds
                        // nothing.
                        while (ms != ts || me != te)
                        {
                            for (int xj = urc.MergeStart.Id; xj < ts.Id; xj++)
                            {
                                AliveRegionContext mrc = aliveregions[xj];
                                if (mrc.MergeStart.Id < ms.Id) ms = mrc.MergeStart;
                                if (mrc.MergeEnd.Id > me.Id) me = mrc.MergeEnd;
                            }
                            for (int xj = te.Id; xj < urc.MergeEnd.Id; xj++)
                            {
                                AliveRegionContext mrc = aliveregions[xj];
                                if (mrc.MergeStart.Id < ms.Id) ms = mrc.MergeStart;
                                if (mrc.MergeEnd.Id > me.Id) me = mrc.MergeEnd;
                            }
                            ts = urc.MergeStart;
                            te = urc.MergeEnd;
                            urc.MergeStart = ms;
                            urc.MergeEnd = me;
                        }
                    }
                }
            }
        }

        #region _distir_regsue_Clear/Add/Sort/ForEach/DistriRV32/rv32c

        private void DistriRV32_FList_Clear()
        {
            regused_flist.Clear();
        }

        /// <summary>
        /// For register xi, appends one entry to regused_flist for each maximal run of regions
        /// where xi is not used. A run grows by whole merge ranges: it takes in the merge range of
        /// its last region only when every region added is free, and otherwise it stops before that
        /// range. Example: with six regions, xi used only in region 4 and default merges, the run
        /// grows 0→1→2→3 and then stops because region 3's range includes 4. It records 0..3, skips
        /// 4, and records 5..5.
        /// </summary>
        private void DistriRV32_FList_Add(int xi)
        {
            for (int xj = 0; xj < aliveregions.Count; xj++)
            {
                if (!aliveregions[xj].RegisterUsed(xi))
                {
                    int ej = xj;
                    for (; ej + 1 < aliveregions.Count; )
                    {
                        AliveRegionContext erc = aliveregions[ej];
                        int etmsid = xj;
                        int etmeid = ej + 1;
                        // The candidate run is the current run widened by the merge range of
                        // region ej. A null MergeStart keeps the current start, and a null
                        // MergeEnd falls back to the next region.
                        if (erc.MergeStart != null) etmsid = Math.Min(xj, erc.MergeStart.Id);
                        if (erc.MergeEnd != null) etmeid = Math.Max(ej, erc.MergeEnd.Id);
                        bool isused = true;
                        for (int xk = etmsid; xk < xj; xk++)
                        {
                            if (aliveregions[xk].RegisterUsed(xi))
                            {
                                isused = false;
                                break;
                            }
                        }
                        // The regions to the left must all be free before the right side is
                        // checked. Any use stops growth at the current run.
                        if (!isused) break;
                        for (int xk = ej + 1; xk <= etmeid; xk++)
                        {
                            if (aliveregions[xk].RegisterUsed(xi))
                            {
                                isused = false;
                                break;
                            }
                        }
                        if (!isused) break;
                        // The widening is accepted. The start may move left of where the run
                        // began.
                        xj = etmsid;
                        ej = etmeid;
                    }
                    AliveRegionForRegisterUsed arfru = new AliveRegionForRegisterUsed();
                    arfru.StartRegion = aliveregions[xj];
                    arfru.EndRegion = aliveregions[ej];
                    arfru.Xi = xi;
                    regused_flist.Add(arfru);
                    Assemblies.DAThumb st = arfru.StartRegion.StartThumb;
                    Assemblies.DAThumb et = arfru.EndRegion.EndThumb;
                    int si = -1, ei = -1;
                    // Value is the inclusive count of instruction indices from the first thumb of
                    // the start region to the last thumb of the end region. Example: indices 10
                    // and 24 give 15. It stays 0 if either thumb is null or has no index, or if
                    // the order is reversed.
                    arfru.Value = 0;
                    if (st != null && et != null)
                    {
                        if (thumb2indics.TryGetValue(st, out si) && thumb2indics.TryGetValue(et, out ei) && si <= ei)
                        {
                            arfru.Value = (uint)(ei - si + 1);
                        }
                    }
                    // Scanning resumes after the run, since the loop's increment moves past ej.
                    xj = ej;
                }
            }
        }

        private void DistriRV32_FList_Sort()
        {
            // Sort uses AliveRegionForRegisterUsed's own ordering, and Reverse turns it into
            // descending order for ForEach.
            regused_flist.Sort();
            regused_flist.Reverse();
        }

        private void DistriRV32_FList_ForEach(Action<AliveRegionForRegisterUsed> action)
        {
            regused_flist.ForEach(action);
        }

        /// <summary>
        /// For a free span of a register in 9..15, chooses between holding an address base for the
        /// span's address fetches and holding 1 for its sltu patterns. It commits the
        /// higher-scoring choice only if at least two uses benefit. Immediate uses and calls are
        /// not scored here.
        /// </summary>
        private void DistriRV32C(AliveRegionForRegisterUsed freezone)
        {
            int xi = freezone.Xi;
            // rv32c只有从s0到a5可用 8..15 范围
            if (xi < 8) return;
            if (xi > 15) return;
            if (xi == 8) return; // s0: 8 base reg for ld/st in stack instruction
            if (freezone.StartRegion == null) return;
            if (freezone.EndRegion == null) return;
            int si = freezone.StartRegion.Id;
            int ei = freezone.EndRegion.Id;
            // Maps address → fetch uses in the span. The sorted keys let the window below slide in
            // address order. A use on the last region's EndThumb is left out.
            SortedDictionary<uint, List<DAThumbAndSubIndex>> bas = new SortedDictionary<uint, List<DAThumbAndSubIndex>>();
            for (int xj = si; xj <= ei; xj++)
            {
                foreach (KeyValuePair<uint, List<DAThumbAndSubIndex>> xlkv in aliveregions[xj].AddressFetchs)
                {
                    if (xlkv.Value == null) continue;
                    if (xlkv.Value.Count == 0) continue;
                    List<DAThumbAndSubIndex> lists;
                    if (!bas.TryGetValue(xlkv.Key, out lists)) bas[xlkv.Key] = lists = new List<DAThumbAndSubIndex>();
                    foreach (var v in xlkv.Value)
                    {
                        if (v.Thumb != aliveregions[ei].EndThumb)
                        {
                            lists.Add(v);
                        }
                    }
                }
            }
            // Sliding window over sorted keys, from baslist[bi] to baslist[bj], kept narrower than
            // 64. baslistcs[r] sums the cost of keys whose offset from the window's first key is r
            // mod 4, and baslistcsp keeps each key's cost by position.
            var baslist = bas.ToList();
            int bi = 0;
            int bj = 0;
            int[] baslistcs = new int[4];
            int[] baslistcsttc = new int[4];
            uint baslistbase = 0;
            int baslistbasesc = 0;
            List<int> baslistcsp = new List<int>();
            for (; bj < baslist.Count; bj++)
            {
                var v = baslist[bj];
                int ides = (int)(v.Key - baslist[bi].Key);
                int bjtr = ides % 4;
                // A key's cost is the count from DistriRV32_Ok_Count with the key itself as both
                // address and value, in rv32c mode.
                int cscost = DistriRV32_Ok_Count(xi, baslist[bj].Value, HowToRefImme.AddressFetch,
                    baslist[bj].Key, HowToUseRegister.ConstBinary,
                    baslist[bj].Key, true);
                baslistcs[bjtr] += cscost;
                baslistcsp.Add(cscost);
                // While the span reaches 64, the first key is dropped. Its cost leaves bucket 0,
                // which holds offset 0 from itself. The buckets then rotate by beit, which is
                // minus the gap to the new first key mod 4. Example: dropping key 100 when the
                // next key is 102 gives a gap of 2, so old bucket 2 becomes bucket 0.
                for (; bi < bj; bi++)
                {
                    if (ides < 64) break;
                    v = baslist[bj];
                    ides = (int)(v.Key - baslist[bi + 1].Key);
                    int bitr = ides % 4;
                    int beit = (bitr - bjtr + 4) % 4;
                    baslistcsttc[(beit + 4) % 4] = baslistcs[0] - baslistcsp[bi];
                    baslistcsttc[(beit + 5) % 4] = baslistcs[1];
                    baslistcsttc[(beit + 6) % 4] = baslistcs[2];
                    baslistcsttc[(beit + 7) % 4] = baslistcs[3];
                    baslistcs[0] = baslistcsttc[0];
                    baslistcs[1] = baslistcsttc[1];
                    baslistcs[2] = baslistcsttc[2];
                    baslistcs[3] = baslistcsttc[3];
                    ides = (int)(v.Key - baslist[bi + 1].Key);
                    bjtr = ides % 4;
                }
                // Keeps the best bucket seen across all windows. The base is the window's first
                // key plus the bucket index, and the strict > keeps the earlier base on ties.
                for (int bk = 0; bk < 4; bk++)
                {
                    if (baslistcs[bk] > baslistbasesc)
                    {
                        baslistbase = (uint)(baslist[bi].Key + bk);
                        baslistbasesc = baslistcs[bk];
                    }
                }
            }
            // br is the number of sltu matches collected by PutInSLTUs across the span.
            int br = 0;
            for (int xr = si; xr <= ei; xr++)
            {
                AliveRegionContext ra = aliveregions[xr];
                // sltu数量
                br += ra.SLTUs.Count();
            }
            HowToUseRegister hbr = HowToUseRegister.ConstBinary;
            int ybr = baslistbasesc;
            // Xor_1, holding the value 1, wins only when the sltu count is strictly greater than
            // the best address score.
            if (br > ybr)
            {
                hbr = HowToUseRegister.Xor_1;
                ybr = br;
            }
            // A register is worth assigning only if at least two uses benefit.
            if (ybr < 2) return;
            if (hbr == HowToUseRegister.ConstBinary)
            {
                // The folding call runs after the ConstBinary call has removed the uses it
                // accepted, so it sees only the remaining ones.
                DistriRV32(xi, aliveregions[si], aliveregions[ei], HowToUseRegister.ConstBinary, baslistbase, true);
                if (ConstFolding)
                    DistriRV32(xi, aliveregions[si], aliveregions[ei], HowToUseRegister.ConstBinary_Folding, baslistbase, true);
            }
            else if (hbr == HowToUseRegister.Xor_1)
            {
                DistriRV32(xi, aliveregions[si], aliveregions[ei], HowToUseRegister.Xor_1, 1, true);
                if (ConstFolding)
                    DistriRV32(xi, aliveregions[si], aliveregions[ei], HowToUseRegister.ConstBinary_Folding, 1, true);
            }
        }
        #endregion

        #region _distir_flist_ForEach/DistriRV32

        /// <summary>
        /// For a free span of any register except 0..4, 8 and 18..20, gathers address fetches,
        /// immediate uses and calls by value. It scores ConstBinary, ConstBinary_Folding and
        /// CenterAddressOfConstZone, and commits the best if it scores at least 2.
        /// </summary>
        private void DistriRV32(AliveRegionForRegisterUsed freezone)
        {
            int xi = freezone.Xi;
            // x0不可用
            // ra 函数返回地址, 不可用
            // sp 函数局部栈的指针, 不可用
            // gp 链接器常用, 不可用
            // tp 线程指针, 不可用
            switch (xi)
            {
                case 0:
                    return;
                case 1:
                    return;
                case 2:
                    return;
                case 3:
                    return;
                case 4:
                    return;
                default:
                    if (xi == 8) return;
                    if (xi >= 18 && xi <= 20) return;
                    if (freezone.StartRegion == null) return;
                    if (freezone.EndRegion == null) return;
                    int si = freezone.StartRegion.Id;
                    int ei = freezone.EndRegion.Id;
                    // Each use keeps its kind, so one value key may mix fetches, immediates and
                    // calls.
                    SortedDictionary<uint, List<DATASI_HowToRefImme>> bas
                        = new SortedDictionary<uint, List<DATASI_HowToRefImme>>();
                    for (int xj = si; xj <= ei; xj++)
                    {
                        AliveRegionContext urc = aliveregions[xj];
                        foreach (KeyValuePair<uint, List<DAThumbAndSubIndex>> xlkv in urc.AddressFetchs)
                        {
                            if (xlkv.Value == null) continue;
                            if (xlkv.Value.Count == 0) continue;
                            List<DATASI_HowToRefImme> lists;
                            if (!bas.TryGetValue(xlkv.Key, out lists)) bas[xlkv.Key] = lists = new List<DATASI_HowToRefImme>();
                            foreach (var v in xlkv.Value)
                            {
                                if (v.Thumb != aliveregions[ei].EndThumb)
                                {
                                    lists.Add(new DATASI_HowToRefImme(v, HowToRefImme.AddressFetch));
                                }
                            }
                        }
                        foreach (KeyValuePair<uint, List<DAThumbAndSubIndex>> xlkv in urc.ImmeUsings)
                        {
                            if (xlkv.Value == null) continue;
                            if (xlkv.Value.Count == 0) continue;
                            List<DATASI_HowToRefImme> lists;
                            if (!bas.TryGetValue(xlkv.Key, out lists)) bas[xlkv.Key] = lists = new List<DATASI_HowToRefImme>();
                            foreach (var v in xlkv.Value)
                            {
                                if (v.Thumb != aliveregions[ei].EndThumb)
                                {
                                    lists.Add(new DATASI_HowToRefImme(v, HowToRefImme.ImmeUsing));
                                }
                            }
                        }
                        foreach (KeyValuePair<uint, List<DAThumbAndSubIndex>> xlkv in urc.Calls)
                        {
                            if (xlkv.Value == null) continue;
                            if (xlkv.Value.Count == 0) continue;
                            List<DATASI_HowToRefImme> lists;
                            if (!bas.TryGetValue(xlkv.Key, out lists)) bas[xlkv.Key] = lists = new List<DATASI_HowToRefImme>();
                            foreach (var v in xlkv.Value)
                            {
                                if (v.Thumb != aliveregions[ei].EndThumb)
                                {
                                    lists.Add(new DATASI_HowToRefImme(v, HowToRefImme.Call));
                                }
                            }
                        }
                    }
                    var baslist = bas.ToList();
                    int bi = 0;
                    int bj = 0;
                    int bk = 0;
                    uint baslistbase = 0;
                    int baslistcs1 = 0;
                    int baslistcs16 = 0;
                    uint baslistbase60 = 0;
                    int baslistbasesc = 0;
                    HowToUseRegister hbr = HowToUseRegister.ConstBinary;
                    List<int> bgcs = new List<int>();
                    // Cost of one key under ConstBinary against the candidate base baslistbase60.
                    // The lambda reads that captured variable when it runs, so baslistbase60 must
                    // be set before each call.
                    Func<int, int> cscost15_conv = (_fi) =>
                      {
                          List<DAThumbAndSubIndex> natasi015 = new List<DAThumbAndSubIndex>();
                          List<DAThumbAndSubIndex> natasi0163 = new List<DAThumbAndSubIndex>();
                          List<DAThumbAndSubIndex> natasi0c = new List<DAThumbAndSubIndex>();
                          foreach (var v in baslist[_fi].Value)
                          {
                              if (v.RefImme == HowToRefImme.AddressFetch)
                                  natasi015.Add(v.TASI);
                              else
                                  if (v.RefImme == HowToRefImme.ImmeUsing)
                                  natasi0163.Add(v.TASI);
                              else
                                  if (v.RefImme == HowToRefImme.Call)
                                  natasi0c.Add(v.TASI);
                          }
                          return 0
                          + DistriRV32_Ok_Count(xi, natasi015, HowToRefImme.AddressFetch,
                              baslist[_fi].Key, HowToUseRegister.ConstBinary,
                              baslistbase60, false)
                          + DistriRV32_Ok_Count(xi, natasi0163, HowToRefImme.ImmeUsing,
                              baslist[_fi].Key, HowToUseRegister.ConstBinary,
                              baslistbase60, false)
                          + DistriRV32_Ok_Count(xi, natasi0c, HowToRefImme.Call,
                              baslist[_fi].Key, HowToUseRegister.ConstBinary,
                              baslistbase60, false);
                      };
                    // Extra score for a key: only its immediate uses, checked under
                    // ConstBinary_Folding.
                    Func<int, int> cscost16_conv = (_fi) =>
                    {
                        List<DAThumbAndSubIndex> natasis = new List<DAThumbAndSubIndex>();
                        foreach (var v in baslist[_fi].Value)
                        {
                            if (v.RefImme == HowToRefImme.ImmeUsing)
                                natasis.Add(v.TASI);
                        }
                        return 0
                        + DistriRV32_Ok_Count(xi, natasis, HowToRefImme.ImmeUsing,
                            baslist[_fi].Key, HowToUseRegister.ConstBinary_Folding,
                            baslistbase60, false);
                    };
                    {
                        // The strategies are tried in this order. A later strategy replaces the
                        // best only with a strictly higher score.
                        var hutr = new HowToUseRegister[] { HowToUseRegister.ConstBinary, HowToUseRegister.ConstBinary_Folding, HowToUseRegister.CenterAddressOfConstZone };
                        for (int bh = 0; bh < hutr.Length; bh++)
                        {
                            HowToUseRegister huto = hutr[bh];
                            if (huto == HowToUseRegister.CenterAddressOfConstZone)
                            {
                                // CenterAddressOfConstZone scores the total ConstFetchs count in
                                // the span, with base 0.
                                baslistcs1 = 0;
                                baslistbase60 = 0;
                                for (int bk2 = si; bk2 <= ei; bk2++)
                                {
                                    AliveRegionContext ra = aliveregions[bk2];
                                    baslistcs1 += ra.ConstFetchs.Count;
                                }
                                if (baslistcs1 > baslistbasesc)
                                {
                                    baslistbasesc = baslistcs1;
                                    baslistbase = baslistbase60;
                                    hbr = HowToUseRegister.CenterAddressOfConstZone;
                                }
                            }
                            else
                            {
                                // This break leaves the strategy loop, so when ConstFolding is
                                // off, CenterAddressOfConstZone is not scored either.
                                if (huto == HowToUseRegister.ConstBinary_Folding)
                                    if (!ConstFolding) break;
                                // bgcs stores per-key costs in the order keys enter the window, so
                                // bgcs[bj] is the cost to subtract when key bj leaves.
                                bgcs.Clear();
                                baslistcs1 = 0;
                                baslistcs16 = 0;
                                bi = 0;
                                bk = 0;
                                bj = bi;
                                for (; bk < baslist.Count; bk++)
                                {
                                    KeyValuePair<uint, List<DATASI_HowToRefImme>> bk15 = baslist[bk];
                                    switch (huto)
                                    {
                                        case HowToUseRegister.ConstBinary:
                                        case HowToUseRegister.CenterAddressOfConstZone:
                                            int bk1set15cs = (int)(bk15.Key - baslist[bj].Key);
                                            // Keys are dropped from the front while the span
                                            // reaches 4000, and the candidate base is the window
                                            // midpoint. Example: with first key 3000 and current
                                            // key 5500, the base is 4250. Each key's cost uses the
                                            // base in effect when it entered and is not
                                            // recomputed.
                                            while (bj < bk && bk1set15cs >= 4000) // less than SIMM12 4095
                                            {
                                                baslistcs1 -= bgcs[bj];
                                                bk1set15cs = (int)(bk15.Key - baslist[++bj].Key);
                                            }
                                            baslistbase60 = (uint)(baslist[bj].Key + (bk1set15cs / 2));
                                            int bk15cs1 = cscost15_conv(bk);
                                            baslistcs1 += bk15cs1;
                                            bgcs.Add(bk15cs1);
                                            baslistcs16 = 0;
                                            break;
                                        case HowToUseRegister.ConstBinary_Folding:
                                            int bk1set16cs = (int)(bk15.Key - baslist[bj].Key);
                                            // The base is the current key. The window keeps keys
                                            // less than 2000 below it, and bi adds keys less than
                                            // 2000 above it. Example: with current key 5000, keys
                                            // 3001..6999 count.
                                            while (bj < bk && bk1set16cs >= 2000) // max addi simm12 2048
                                            {
                                                baslistcs1 -= bgcs[bj];
                                                bk1set16cs = (int)(bk15.Key - baslist[++bj].Key);
                                            }
                                            baslistbase60 = bk15.Key;
                                            while (bi < baslist.Count)
                                            {
                                                int bibk_set16cs = (int)(baslist[bi].Key - bk15.Key);
                                                if (bibk_set16cs >= 2000) break;
                                                int cps = cscost15_conv(bi++);
                                                baslistcs1 += cps;
                                                bgcs.Add(cps);
                                            }
                                            baslistcs16 = cscost16_conv(bk);
                                            break;
                                    }
                                    // Both ConstBinary strategies record ConstBinary as the
                                    // winner. The folding pass is applied afterwards when
                                    // ConstFolding is set.
                                    if (baslistcs1 + baslistcs16 > baslistbasesc)
                                    {
                                        baslistbasesc = baslistcs1 + baslistcs16;
                                        baslistbase = baslistbase60;
                                        hbr = HowToUseRegister.ConstBinary;
                                    }
                                }
                            }
                        }
                        // Fewer than two benefiting uses means no register is assigned.
                        if (baslistbasesc < 2) return;
                        if (hbr == HowToUseRegister.CenterAddressOfConstZone)
                        {
                            DistriRV32(xi, aliveregions[si], aliveregions[ei], HowToUseRegister.CenterAddressOfConstZone, baslistbase, false);
                        }
                        else
                        {
                            DistriRV32(xi, aliveregions[si], aliveregions[ei], HowToUseRegister.ConstBinary, baslistbase, false);
                            if (ConstFolding)
                                DistriRV32(xi, aliveregions[si], aliveregions[ei], HowToUseRegister.ConstBinary_Folding, baslistbase, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Commits an allocation: adds one record to regused_reports and to every region in the
        /// range. It then removes from each region's pending lists the uses that DistriRV32_Ok
        /// accepts for this register, value and mode. Rejected uses, and any use on the end
        /// region's EndThumb, stay pending. A later call for the same span therefore sees only what
        /// remains.
        /// </summary>
        private void DistriRV32(int xi, AliveRegionContext arstart, AliveRegionContext arend,
            HowToUseRegister how, uint storevalue, bool rv32c = false)
        {
            AliveRegionForRegisterUsed arfru = new AliveRegionForRegisterUsed();
            arfru.StartRegion = arstart;
            arfru.EndRegion = arend;
            arfru.Xi = xi;
            arfru.HowToUse = how;
            arfru.Value = storevalue;
            regused_reports.Add(arfru);
            for (int xk = arstart.Id; xk <= arend.Id; xk++)
                aliveregions[xk].RegisterUsedAdd(arfru);
            for (int xj = arstart.Id; xj <= arend.Id; xj++)
            {
                AliveRegionContext urc = aliveregions[xj];
                if (how == HowToUseRegister.CenterAddressOfConstZone)
                {
                    // A constant-zone allocation clears all constant fetches at once, with no
                    // per-use check.
                    urc.ConstFetchs.Clear();
                }
                else
                {
                    // The key/value pairs are copied with ToArray because entries are replaced or
                    // removed inside the loop.
                    foreach (KeyValuePair<uint, List<DAThumbAndSubIndex>> xlkv in urc.AddressFetchs.ToArray())
                    {
                        List<DAThumbAndSubIndex> natasi = new List<DAThumbAndSubIndex>();
                        foreach (var xv in xlkv.Value)
                        {
                            Assemblies.DAThumb dast = xv.GetThumb();
                            if (dast == arend.EndThumb)
                            {
                                natasi.Add(xv);
                                continue;
                            }
                            if (DistriRV32_Ok(xi, dast, HowToRefImme.AddressFetch, xlkv.Key, how, storevalue, rv32c))
                            {
                                // Accepted memory operands get AddressBase set to the stored
                                // value. Other accepted fetches are only dropped from the list.
                                if (dast is Assemblies.DAOperMemory)
                                    ((Assemblies.DAOperMemory)dast).AddressBase = storevalue;
                                continue;
                            }
                            natasi.Add(xv);
                        }
                        // Emptied keys are removed, so later scans and scorers skip them.
                        if (natasi.Count > 0) urc.AddressFetchs[xlkv.Key] = natasi;
                        else urc.AddressFetchs.Remove(xlkv.Key);
                    }
                    foreach (KeyValuePair<uint, List<DAThumbAndSubIndex>> xlkv in urc.ImmeUsings.ToArray())
                    {
                        List<DAThumbAndSubIndex> natasi = new List<DAThumbAndSubIndex>();
                        foreach (var xv in xlkv.Value)
                        {
                            Assemblies.DAThumb dast = xv.GetThumb();
                            if (dast == arend.EndThumb)
                            {
                                natasi.Add(xv);
                                continue;
                            }
                            if (DistriRV32_Ok(xi, dast, HowToRefImme.ImmeUsing, xlkv.Key, how, storevalue, rv32c))
                            {
                                // With ConstFolding, an accepted immediate is rewritten to use
                                // register "r"+xi. This happens in the folding pass, or in the
                                // ConstBinary pass when the key equals the stored value exactly.
                                // Otherwise it is only dropped from the list.
                                if (ConstFolding)
                                    if (how == HowToUseRegister.ConstBinary_Folding)
                                        const_folding.Apply(dast, "r" + xi.ToString());
                                    else if (how == HowToUseRegister.ConstBinary && xlkv.Key == storevalue)
                                        const_folding.Apply(dast, "r" + xi.ToString());
                                continue;
                            }
                            natasi.Add(xv);
                        }
                        if (natasi.Count > 0) urc.ImmeUsings[xlkv.Key] = natasi;
                        else urc.ImmeUsings.Remove(xlkv.Key);
                    }
                    foreach (KeyValuePair<uint, List<DAThumbAndSubIndex>> xlkv in urc.Calls.ToArray())
                    {
                        List<DAThumbAndSubIndex> natasi = new List<DAThumbAndSubIndex>();
                        foreach (var xv in xlkv.Value)
                        {
                            Assemblies.DAThumb dast = xv.GetThumb();
                            if (dast == arend.EndThumb)
                            {
                                natasi.Add(xv);
                                continue;
                            }
                            if (DistriRV32_Ok(xi, dast, HowToRefImme.Call, xlkv.Key, how, storevalue, rv32c))
                            {
                                continue;
                            }
                            natasi.Add(xv);
                        }
                        if (natasi.Count > 0) urc.Calls[xlkv.Key] = natasi;
                        else urc.Calls.Remove(xlkv.Key);
                    }
                    // The test checks only the value 1 and rv32c mode, so an rv32c ConstBinary
                    // base of 1 also clears the sltu lists.
                    if (storevalue == 1 && rv32c)
                    {
                        // sltu r9, r9, #1已被替换, 清空记录
                        urc.SLTUs.Clear();
                    }
                }
            }
        }
        #endregion

        #endregion
    }
    #endregion
}
