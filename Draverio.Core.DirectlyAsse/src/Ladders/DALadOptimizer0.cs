/*
 * Rewrites the ladder's thumb list so that memory loads and stores over a run of paragraphs
 * address through one base register, set once by a MOV, instead of each access loading its own
 * base with a MOV. Optimize first makes one paragraph per ladder block. It records which paragraph
 * spans must be treated as one unit: FOR/NEXT, STL/STLE and MC/MCR pairs, jump-to-label spans, and
 * merged crossing spans. It then builds a register-use mask per paragraph. Next it looks for a
 * register unused across a range, prices base addresses by each memory thumb's size change, and
 * keeps only ranges that shrink. Finally it emits the new list through the ladder's execution
 * context, records where claimed registers stop being needed, and adds the registers found in the
 * masks to the context's used set.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>DALad优化构建0类。</summary>
    public class DALadOptimizer0 : System.IDisposable
    {
        /// <summary>DALad优化构建0类。</summary>
        /// <param name="_lad">DALad。</param>
        /// <param name="_thumblist">用于优化的DAThumb列表。</param>
        public DALadOptimizer0(DALad _lad, IList<DAThumb> _thumblist)
        {
            // Optimize reads the ladder's ExeCtx and Blocks through this reference, so it must
            // stay set until Optimize has run.
            lad = _lad;
            // The field starts as a fresh list, so Clear has nothing to remove. AddRange copies
            // the caller's items into this list, so later replacement of thumblist's contents
            // leaves the caller's list unchanged.
            thumblist.Clear();
            thumblist.AddRange(_thumblist);
        }
        /// <summary>
        /// Drops the ladder and the thumb list. Calling Optimize afterwards throws, because it
        /// dereferences lad and thumblist.
        /// </summary>
        public void Dispose()
        {
            lad = null;
            thumblist?.Clear();
            thumblist = null;
        }
        /// <summary>DALad。</summary>
        public DALad Lad { get => lad; }
        /// <summary>用于优化的DAThumb列表。</summary>
        public List<DAThumb> ThumbList { get => thumblist; }
        /// <summary>阶梯段被指派的DAThumb索引的列表。</summary>
        public List<int> ParagraphThumbIndics { get => parathumbindics; }
        /// <summary>因优化而死亡的DAThumb索引与寄存器位掩码的字典。<para>每次优化时，选取之前的DAThumb，如果包含该DATuhmb，则该寄存器在该DAThumb被结束使用时死亡。</para></summary>
        public IDictionary<int, uint> Indics2Die { get => indics2die; }

        /// <summary>执行优化。</summary>
        public void Optimize()
        {
            // The context numbers thumbs as they are added through c.Add. It is reset and reused
            // twice below: first to remap paragraph starts, then to number the final output.
            DALadExeContext c = lad.ExeCtx;
            // One entry per ladder block, in block order. The position in this list is the
            // paragraph number that every other structure here uses, and the stored value is later
            // remapped to a position in thumblist.
            List<int> parastarts = new List<int>(); // 各阶梯段起始的DAThumb索引。
            // Built only after the stack merge step, with one entry per paragraph. loc3 also ORs
            // in each register it claims, so later passes see that register as busy.
            List<uint> paramasks = new List<uint>(); // 各阶梯段所使用的寄存器掩码。
            List<List<CombineBlock>> comblocks = new List<List<CombineBlock>>(); // 在段索引的下标，存入该段需要组合寄存器的，所有阶梯段块。如果某带特殊跳转指令的地方，将它设置为“复杂”，则组合时相关的阶梯段块都不进行寄存器优化。
            // Both lists hold the same block objects. A paragraph with no blocks may have no entry
            // at all, which is why every lookup checks Count first.
            List<List<CombineBlock>> comblock1s = new List<List<CombineBlock>>(); // 在结束段索引的下标，存入以该段结束的所有阶梯段块。
            // A closing unit pops only the stack of its own kind, so FOR, STL and MC pairs may
            // interleave without matching each other.
            List<int> forstack = new List<int>(); // 用于遍历的，在阶梯段块所处的阶梯段下标的栈集合。
            List<int> stlstack = new List<int>(); // 用于遍历的，在阶梯段块所处的阶梯段下标的栈集合。
            List<int> mcstack = new List<int>(); // 用于遍历的，在阶梯段块所处的阶梯段下标的栈集合。
            // Only the first paragraph carrying a given label id is kept. Later duplicates of that
            // id are ignored.
            Dictionary<int, int> labelparaindexs = new Dictionary<int, int>(); // 标记与其所处于的阶梯段下标的字典，用于综合遍历分析。
            List<OptimizeContext> mems = new List<OptimizeContext>(); // 优化情境列表。
            List<OptimizeAction> acts = new List<OptimizeAction>(); // 优化动作列表。

            // loc2 visits blocks in the same order as loc1, so this counter equals the paragraph
            // number loc1 gave the block being scanned.
            int parareindex = 0; // 遍历时阶梯段计次。
            Action<DALadBlock> loc1, loc2;
            Action<int, int> loc3;

            // 设定内存优化情境列表。
            for (int i = 0; i < thumblist.Count(); i++)
            {
                // Each memory-operating thumb gets a context with no register. Its current size
                // becomes the baseline that size changes are measured against.
                DAThumb th = thumblist[i];
                if (th is DAOperMemory)
                {
                    OptimizeContext mem = new OptimizeContext();
                    mem.Thumb = (DAOperMemory)th;
                    mem.ThumbIndex = i;
                    mem.Register = -1;
                    mem.OptimizedSize = mem.Thumb.GetOccupiedSize();
                    mems.Add(mem);
                }
            }
            // Address order lets loc3 slide address windows upward and lets the base-grouping step
            // walk addresses in order. The list is re-sorted by thumb index only just before
            // emission.
            mems.Sort((mem0, mem1) => mem0.Thumb.Address.CompareTo(mem1.Thumb.Address));

            // 为段添加指派的索引，及组合块。
            Func<int, int, CombineBlock> fn_combadd = (parastart, paraend) =>
            {
                // The same block is filed under its start and under its end, so loc3 can ask which
                // blocks open at a paragraph and which close at it. Example: fn_combadd(2, 5) pads
                // both lists and adds one block to comblocks[2] and comblock1s[5].
                CombineBlock block = new CombineBlock();
                block.ParagraphStart = parastart;
                block.ParagraphEnd = paraend;
                while (comblocks.Count() <= parastart) comblocks.Add(new List<CombineBlock>());
                comblocks[parastart].Add(block);
                while (comblock1s.Count() <= paraend) comblock1s.Add(new List<CombineBlock>());
                comblock1s[paraend].Add(block);
                return block;
            };

            // 遍历。
            loc1 = sub =>
            {
                // Each block becomes one paragraph. After this add, the block's paragraph number
                // is parastarts.Count() - 1, which every case below uses.
                parastarts.Add(sub.ThumbIndex);
                // Only the units inside the block's rectangle of the net are scanned.
                IEnumerable<ILadUnit> arr = sub.Net.GetR(sub.X0, sub.X1, sub.Y0, sub.Y1);
                foreach (LadUnit unit in arr)
                {
                    switch (unit.Type.E)
                    {
                        // ForBegin
                        case Enum_ILadUnitType.FOR:
                            // Opens a FOR at this paragraph. The matching NEXT, possibly in a
                            // later paragraph, closes it into a block.
                            forstack.Add(parastarts.Count() - 1);
                            break;
                        //SubLad
                        case Enum_ILadUnitType.STL:
                            stlstack.Add(parastarts.Count() - 1);
                            break;
                        //MulCall
                        case Enum_ILadUnitType.MC:
                            mcstack.Add(parastarts.Count() - 1);
                            break;
                        //ForEnd
                        case Enum_ILadUnitType.NEXT:
                            // A NEXT without an open FOR adds nothing. When FOR and NEXT are in
                            // the same paragraph, the block's start equals its end.
                            if (forstack.Count() > 0)
                            {
                                fn_combadd(forstack.LastOrDefault(), parastarts.Count() - 1);
                                forstack.RemoveAt(forstack.Count() - 1);
                            }
                            break;
                        //SubLadEnd
                        case Enum_ILadUnitType.STLE:
                            if (stlstack.Count() > 0)
                            {
                                fn_combadd(stlstack.LastOrDefault(), parastarts.Count() - 1);
                                stlstack.RemoveAt(stlstack.Count() - 1);
                            }
                            break;
                        //Label
                        case Enum_ILadUnitType.LBL:
                            // The first operand holds the label id that jumps refer to.
                            int id = unit[0].GetInt();
                            if (!labelparaindexs.ContainsKey(id))
                            {
                                labelparaindexs.Add(id, parastarts.Count() - 1);
                            }
                            break;
                        //MulCallEnd
                        case Enum_ILadUnitType.MCR:
                            if (mcstack.Count() > 0)
                            {
                                fn_combadd(mcstack.LastOrDefault(), parastarts.Count() - 1);
                                mcstack.RemoveAt(mcstack.Count() - 1);
                            }
                            break;
                        //Jump， Halt， Sq
                        case Enum_ILadUnitType.JMP:
                        // Jumps are handled in loc2, once every label's paragraph is known. Halt
                        // and sequence units add no blocks.
                        case Enum_ILadUnitType.Halt:
                        case Enum_ILadUnitType.Sq:
                            break;
                    }
                }
            };

            // 遍历包含JUMP标记，跳跃范围的阶梯段组，产生组合块。
            loc2 = sub =>
            {
                IEnumerable<ILadUnit> arr = sub.Net.GetR(sub.X0, sub.X1, sub.Y0, sub.Y1);
                foreach (LadUnit unit in arr)
                {
                    switch (unit.Type.E)
                    {
                        // Jump
                        case Enum_ILadUnitType.JMP:
                            // A jump to a label id that loc1 never recorded adds nothing.
                            int id = unit[0].GetInt();
                            if (labelparaindexs.ContainsKey(id))
                            {
                                var p1 = parareindex;
                                var p2 = labelparaindexs[id];
                                // Orders the pair so the block always runs from the lower to the
                                // higher paragraph, for forward and backward jumps alike. Example:
                                // a JMP in paragraph 7 to a label in paragraph 3 gives
                                // fn_combadd(3, 7).
                                if (p1 > p2)
                                {
                                    var tp = p1;
                                    p1 = p2;
                                    p2 = tp;
                                }
                                fn_combadd(p1, p2);
                            }
                            break;
                    }
                }
                // Incremented once per block even when it holds no jump, keeping it aligned with
                // paragraph numbers.
                parareindex++;
            };

            // 执行。
            loc3 = (ri0, ri1) =>
            {
                // C# binds minus tighter than shift, so this is ((1 << count) - 1) << ri0.
                // Example: (0, 7) gives 0xFF and (8, 9) gives 0x300.
                uint mask = (1U << (ri1 - ri0 + 1)) - 1U << ri0;
                // i is changed inside the body. It is set to j1 to skip a range with no saving, or
                // decremented to retry the same paragraph with the next free register.
                for (int i = 0; i < parastarts.Count(); i++)
                {
                    // 判断复杂化。
                    bool complex = false;
                    // A paragraph that closes a block starting in an earlier paragraph is never
                    // used as the start of a range. Blocks with equal start and end do not count
                    // here.
                    if (i < comblock1s.Count() && comblock1s[i].Count() > 0)
                        foreach (var blo in comblock1s[i])
                        {
                            if (blo.ParagraphStart < blo.ParagraphEnd) complex = true;
                            if (complex) break;
                        }
                    if (complex) continue;

                    // 参与运算的段，以及其他组合段。
                    uint mcur = paramasks[i];
                    int jcur = i;
                    if (jcur < comblocks.Count() && comblocks[jcur].Count() > 0)
                    {
                        foreach (var blo in comblocks[jcur])
                            jcur = Math.Max(jcur, blo.ParagraphEnd);
                    }
                    for (int j = i + 1; j <= jcur; j++)
                        mcur |= paramasks[j];

                    // 查找优化寻址位置。
                    uint m1 = mcur;
                    int j1 = jcur;
                    // Grows the range group by group while at least one register of the window is
                    // clear in the merged mask and paragraphs remain.
                    while ((m1 & mask) != mask && j1 + 1 < parastarts.Count())
                    {
                        int j2 = j1 + 1;
                        uint m2 = m1;

                        // 判断复杂化。
                        bool complex2 = false;
                        // Extension stops before any next paragraph that closes a block starting
                        // at or before i.
                        if (j2 < comblock1s.Count() && comblock1s[j2].Count() > 0)
                            foreach (var blo in comblock1s[j2])
                            {
                                if (blo.ParagraphStart <= i) complex2 = true;
                            }
                        if (complex2) break;

                        // 参与运算的段，以及其他组合段。
                        if (j1 + 1 < comblocks.Count() && comblocks[j1 + 1].Count() > 0)
                            foreach (var blo in comblocks[j1 + 1])
                                j2 = Math.Max(j2, blo.ParagraphEnd);
                        for (int j = j1 + 1; j <= j2; j++)
                            m2 |= paramasks[j];
                        // If the group would leave no register free, the range ends at j1 without
                        // it. Otherwise the group is accepted and the loop tries the next one.
                        if ((m2 & mask) == mask) break;
                        m1 = m2;
                        j1 = j2;
                    }

                    // 执行优化。
                    if ((m1 & mask) != mask)
                    {
                        // 选取寄存器。
                        int k = ri0;
                        // k is the lowest register in the window clear in m1. Example: window 0xFF
                        // and m1 = 0x0F (r0–r3 busy, as after a BL) gives k = 4.
                        for (; k <= ri1; k++)
                        {
                            if ((m1 >> k & 1) == 0) break;
                        }

                        // 寻找应改进的内存优化情境。
                        int idx0 = parastarts[i];
                        // Thumb range [idx0, idx1) of the chosen paragraphs. The end is the next
                        // paragraph's start, or the list end when j1 is the last paragraph.
                        int idx1 = (j1 + 1 < parastarts.Count() ? parastarts[j1 + 1] : thumblist.Count());
                        var mems2 = new List<OptimizeContext>(); // 经处理的，应改进的内存优化情境。
                        foreach (var mem in mems)
                        {
                            // mems is address-sorted, so mems2 is too, and the window scans below
                            // depend on that order.
                            if (mem.ThumbIndex >= idx0 && mem.ThumbIndex < idx1) mems2.Add(mem);
                        }
                        if (mems2.Count() == 0) continue; // 没有内存情境需要改进。

                        // 计算有效的寻址组，应改进的内存指令数降幅与起始地址，采用最小的。
                        int delta0 = 4; // 以4为起始数。
                        uint second = mems2[0].Thumb.Address; // 表示有效寻址组之间的起始地址值，初始从列表第一个值开始。
                        int delta2 = delta0; // 表示降幅。
                        uint second2 = second;
                        // tail4 and tailsi are the last mems2 indexes priced so far among thumbs
                        // without SI and with SI, respectively.
                        int tail4 = 0;
                        int tailsi = 0;

                        // 限制列表起始的地址，表示有效寻址组可寻址的区域，应删掉过于偏后但负担了相近减少数值的元素。
                        for (int k1 = 0; k1 < mems2.Count(); k1++)
                        {
                            // The first window uses the lowest address as its base. It prices
                            // non-SI thumbs within 4000 and SI thumbs within 0x3E8 of that base,
                            // and stops at the first thumb more than 4000 past it.
                            OptimizeContext cxt1 = mems2[k1];
                            if (cxt1.Thumb.Address - second > 4000) break;
                            if (cxt1.Thumb.IsWithSi())
                            {
                                if (cxt1.Thumb.Address - second > 0x3E8) continue;
                                tailsi = k1;
                            }
                            else
                            {
                                if (cxt1.Thumb.Address - second > 4000) break;
                                tail4 = k1;
                            }

                            // Each size query sets the thumb's AddressBase only for the query,
                            // then restores it from the context, so pricing leaves the thumb as it
                            // was.
                            cxt1.Thumb.AddressBase = second;
                            delta0 -= cxt1.OptimizedSize;
                            delta0 += cxt1.Thumb.GetOccupiedSizeWithBaseAddressAs("r" + k.ToString());
                            cxt1.Thumb.AddressBase = cxt1.AddressBase;
                        }

                        // 计算首个作为起点的降幅。
                        delta2 = delta0;

                        // 计算各有效寻址组的收益。
                        for (int k1 = 1; k1 < mems2.Count(); k1++)
                        {
                            // Slides the base to the next member's address. The member leaving the
                            // window first gives back the change it was priced with.
                            OptimizeContext cxt1 = mems2[k1 - 1], cxt2 = mems2[k1];
                            uint first = second;
                            int tail24 = tail4;
                            second = cxt2.Thumb.Address; // 更新有效寻址组间的起始值。
                            cxt1.Thumb.AddressBase = first;
                            delta0 += cxt1.OptimizedSize;
                            delta0 -= cxt1.Thumb.GetOccupiedSizeWithBaseAddressAs("r" + k.ToString());
                            cxt1.Thumb.AddressBase = cxt1.AddressBase;

                            // 增添新的属于该寻址组的元素。并不是立即就使用该元素。
                            for (; tail4 + 1 < mems2.Count(); tail4++)
                            {
                                // tail4 steps past SI thumbs without pricing them, and stops at
                                // the first non-SI thumb more than 4000 past the new base.
                                OptimizeContext cxt3 = mems2[tail4 + 1];
                                if (cxt3.Thumb.IsWithSi()) continue; // 拥有SI寄存器的指令不能偏移。
                                if (cxt3.Thumb.Address - second > 4000) break;
                                cxt3.Thumb.AddressBase = second;
                                delta0 -= cxt3.OptimizedSize;
                                delta0 += cxt3.Thumb.GetOccupiedSizeWithBaseAddressAs("r" + k.ToString());
                                cxt3.Thumb.AddressBase = cxt3.AddressBase;
                            }
                            for (; tailsi + 1 < mems2.Count(); tailsi++)
                            {
                                // tailsi does the same for SI thumbs, with 0x3E8 as the limit.
                                OptimizeContext cxt3 = mems2[tailsi + 1];
                                if (!cxt3.Thumb.IsWithSi()) continue;
                                if (cxt3.Thumb.Address - second > 0x3E8) break;
                                cxt3.Thumb.AddressBase = second;
                                delta0 -= cxt3.OptimizedSize;
                                delta0 += cxt3.Thumb.GetOccupiedSizeWithBaseAddressAs("r" + k.ToString());
                                cxt3.Thumb.AddressBase = cxt3.AddressBase;
                            }

                            // 移除超出跨度的元素。
                            if (second != first)
                            {
                                // When the base moved, non-SI members from k1 that lie under 128
                                // past the new base are repriced from the old base to the new one.
                                for (int k2 = k1; k2 < mems2.Count(); k2++)
                                {
                                    OptimizeContext cxt3 = mems2[k2];
                                    if (cxt3.Thumb.Address - second >= 128) break; // 该指令的前面的，或者偏移量大于128的，都不必管。
                                    if (!cxt3.Thumb.IsWithSi())
                                    {
                                        // An index past tail24 was added in this step and already
                                        // priced with the new base, so the repricing stops there.
                                        if (k2 - tail24 > 0) break;
                                        cxt3.Thumb.AddressBase = first;
                                        delta0 -= cxt3.Thumb.GetOccupiedSizeWithBaseAddressAs("r" + k.ToString());
                                        cxt3.Thumb.AddressBase = second;
                                        delta0 += cxt3.Thumb.GetOccupiedSizeWithBaseAddressAs("r" + k.ToString());
                                        cxt3.Thumb.AddressBase = cxt3.AddressBase;
                                    }
                                }
                            }

                            // A strictly smaller result is needed, so among equal results the
                            // earliest base wins.
                            if (delta0 < delta2)
                            {
                                delta2 = delta0;
                                second2 = second;
                            }
                        }

                        // 应用最优方案。
                        if (delta2 >= 0)
                        {
                            // There is no net saving, so the search moves on: the loop's i++
                            // continues at j1 + 1, past this range.
                            i = j1;
                        }
                        else
                        {
                            // An action claims register k for the thumbs from parastarts[i] up to
                            // the next start after j1, with base second2.
                            OptimizeAction act = new OptimizeAction();
                            act.ThumbIndex = parastarts[i];
                            act.ThumbEndIndex = (j1 + 1 < parastarts.Count() ? parastarts[j1 + 1] : thumblist.Count());
                            act.Register = k;
                            act.AddressBase = second2;
                            acts.Add(act);
                            for (int k1 = 0; k1 < mems2.Count(); k1++)
                            {
                                OptimizeContext cxt = mems2[k1];
                                // A member joins the action when it is at or above the base and
                                // within 4000. An SI member also needs an offset of at most 0x3E8
                                // that is a multiple of 4. Example: base 1000 and an SI member at
                                // 1006 give offset 6, and 6 & 3 = 2, so it keeps no register.
                                if (cxt.Thumb.Address >= act.AddressBase)
                                {
                                    // Address order means every later member is also too far past
                                    // the base.
                                    if (cxt.Thumb.Address - act.AddressBase > 4000) break;
                                    if (cxt.Thumb.Address - act.AddressBase <= 0x3E8 || !cxt.Thumb.IsWithSi())
                                    {
                                        if (((cxt.Thumb.Address - act.AddressBase) & 0x3) == 0 || !cxt.Thumb.IsWithSi())
                                        {
                                            cxt.Register = act.Register;
                                            cxt.AddressBase = act.AddressBase;
                                            cxt.Thumb.AddressBase = cxt.AddressBase;
                                            // OptimizedSize now holds the register-based size, so
                                            // any later pricing of this member compares against
                                            // it.
                                            cxt.OptimizedSize = cxt.Thumb.GetOccupiedSizeWithBaseAddressAs("r" + act.Register.ToString());
                                        }
                                    }
                                }
                            }
                            // Marks k busy across the range, so the retry below picks another
                            // register or finds none.
                            for (int k1 = i; k1 <= j1; k1++)
                            {
                                paramasks[k1] |= 1U << k;
                            }
                            // Cancels the loop's i++, so paragraph i is tried again with the
                            // updated masks.
                            i--; // 可能还有别的优化。
                        }
                    }
                }
            };

            // 构建阶梯段布局，及标记布局。
            foreach (var sub in lad.Blocks)
            {
                // A collection block adds each of its items as its own paragraph, in item order.
                if (sub.E == Enum_DALadBlock.Collection)
                {
                    foreach (var item in sub.Items)
                    {
                        loc1.Invoke(item);
                    }
                }
                else loc1.Invoke(sub);
            }

            // 开始重新索引。
            {
                // This pass only remaps paragraph starts, and newlist is dropped. Each start is
                // compared with c.ThumbIndex - 1 after an add, turning the context's numbering
                // into a position in thumblist. ips only advances, so starts are expected in
                // ascending order.
                List<DAThumb> newlist = new List<DAThumb>();
                int ips = 0;
                c.ThumbIndex = 0;
                for (int i = 0; i < thumblist.Count(); i++)
                {
                    DAThumb th = thumblist[i];
                    c.Add(newlist, th);
                    for (; ips < parastarts.Count(); ips++)
                    {
                        if (parastarts[ips] != c.ThumbIndex - 1) break;
                        parastarts[ips] = i;
                    }
                }
                for (; ips < parastarts.Count(); ips++)
                {
                    // Starts never matched point at thumblist.Count(), which gives paragraphs with
                    // no thumbs.
                    parastarts[ips] = thumblist.Count();
                }
            }

            // 构建标记阶梯段索引。
            foreach (var sub in lad.Blocks)
            {
                // Runs after loc1 has recorded every label, so jumps to labels in later blocks are
                // also found.
                if (sub.E == Enum_DALadBlock.Collection)
                {
                    foreach (var item in sub.Items)
                    {
                        loc2.Invoke(item);
                    }
                }
                else loc2.Invoke(sub);
            }

            // 优化栈。
            {
                // Merges blocks that cross into one block. Example: [0,3] and [2,5]: at j = 2,
                // [0,3] is popped and [0,5] is added, so loc3 treats paragraphs 0–5 as one unit.
                // Nested [0,5] and [2,3] only stack.
                Stack<CombineBlock> blockstack = new Stack<CombineBlock>();
                for (int j = 0; j < comblocks.Count(); j++)
                {
                    var blc = comblocks[j];
                    if (blc != null && blc.Count() > 0)
                    {
                        CombineBlock last = null;
                        foreach (var blo in blc)
                        {
                            // last is the block opening at j that reaches furthest.
                            if (last == null || last.ParagraphEnd < blo.ParagraphEnd) last = blo;
                        }
                        CombineBlock lp = null;
                        if (blockstack.Count() > 0) lp = blockstack.Peek();
                        // Pops every stacked block that ends at or before last's end. lp is left
                        // as the deepest block popped.
                        while (lp != null && lp.ParagraphEnd <= last.ParagraphEnd)
                        {
                            blockstack.Pop();
                            if (blockstack.Count() == 0) break;
                            var lp2 = blockstack.Peek();
                            if (lp2 != null && lp2.ParagraphEnd <= last.ParagraphEnd)
                            {
                                lp = lp2;
                            }
                            else break;
                        }
                        if (lp != null && lp.ParagraphEnd <= last.ParagraphEnd)
                        {
                            // The merged block runs from that deepest block's start to last's end.
                            // It is filed through fn_combadd so loc3 finds it under both its start
                            // and its end.
                            var lp2 = fn_combadd(lp.ParagraphStart, last.ParagraphEnd);
                            lp2.IsComplex = true;
                            blockstack.Push(lp2);
                        }
                        else blockstack.Push(last);
                    }
                    while (blockstack.Count() > 0)
                    {
                        // Blocks ending at or before paragraph j are finished and leave the stack.
                        if (blockstack.Peek().ParagraphEnd <= j) blockstack.Pop();
                        else break;
                    }
                }
            }

            // 构建段掩码。
            for (int j = 0; j < parastarts.Count(); j++)
            {
                // A paragraph's thumbs run from its start to the next paragraph's start, or to the
                // list end for the last paragraph.
                int idx1 = parastarts[j];
                int idx2 = (j + 1 < parastarts.Count() ? parastarts[j + 1] : thumblist.Count());
                uint mask = 0;
                for (int k = idx1; k < idx2; k++)
                {
                    DAThumb th = thumblist[k];

                    // 常规指令。
                    for (int l = 0; l < th.Operands.Count(); l++)
                    {
                        // An operand written as r or R followed by a number sets that register's
                        // bit. Example: "r5" sets 0x20.
                        string o2 = th.Operands[l];
                        int r2int = 0, offset2 = 0;
                        if (!string.IsNullOrEmpty(o2))
                        {
                            if (o2[0] == 'r' || o2[0] == 'R')
                            {
                                if (int.TryParse(o2.Substring(1), out r2int))
                                {
                                    mask |= 1U << r2int;
                                }
                            }
                            // The register inside an address operand, as reported by
                            // TryGetAddressAndOffset, is counted as well.
                            if (th.TryGetAddressAndOffset(l, out o2, out offset2))
                            {
                                if (int.TryParse(o2.Substring(1), out r2int))
                                {
                                    mask |= 1U << r2int;
                                }
                            }
                        }
                    }

                    // LDR load位。
                    if (th is DALoadMemory)
                    {
                        // Load, save and load-and-save thumbs also keep registers in their own
                        // fields, so those fields are parsed the same way as operands.
                        DALoadMemory th2 = (DALoadMemory)th;
                        int r3int = 0;
                        if (!string.IsNullOrEmpty(th2.Register))
                        {
                            if (th2.Register[0] == 'r' || th2.Register[0] == 'R')
                            {
                                if (int.TryParse(th2.Register.Substring(1), out r3int))
                                {
                                    mask |= 1U << r3int;
                                }
                            }
                        }
                    }

                    // LDRSI load位。
                    if (th is DALoadMemorySi)
                    {
                        DALoadMemorySi th2 = (DALoadMemorySi)th;
                        int r3int = 0;
                        if (!string.IsNullOrEmpty(th2.Register))
                        {
                            if (th2.Register[0] == 'r' || th2.Register[0] == 'R')
                            {
                                if (int.TryParse(th2.Register.Substring(1), out r3int))
                                {
                                    mask |= 1U << r3int;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(th2.LoadRegister))
                        {
                            if (th2.LoadRegister[0] == 'r' || th2.LoadRegister[0] == 'R')
                            {
                                if (int.TryParse(th2.LoadRegister.Substring(1), out r3int))
                                {
                                    mask |= 1U << r3int;
                                }
                            }
                        }
                    }

                    // STR register位。
                    if (th is DASaveMemory)
                    {
                        DASaveMemory th2 = (DASaveMemory)th;
                        int r4int = 0;
                        if (!string.IsNullOrEmpty(th2.Register))
                        {
                            if (th2.Register[0] == 'r' || th2.Register[0] == 'R')
                            {
                                if (int.TryParse(th2.Register.Substring(1), out r4int))
                                {
                                    mask |= 1U << r4int;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(th2.ValueRegistor))
                        {
                            if (th2.ValueRegistor[0] == 'r' || th2.ValueRegistor[0] == 'R')
                            {
                                if (int.TryParse(th2.ValueRegistor.Substring(1), out r4int))
                                {
                                    mask |= 1U << r4int;
                                }
                            }
                        }
                    }

                    // Gm，Set，Rst位。
                    if (th is DALoadAndSaveMemory)
                    {
                        DALoadAndSaveMemory th2 = (DALoadAndSaveMemory)th;
                        int r5int = 0;
                        if (!string.IsNullOrEmpty(th2.Register))
                        {
                            if (th2.Register[0] == 'r' || th2.Register[0] == 'R')
                            {
                                if (int.TryParse(th2.Register.Substring(1), out r5int))
                                {
                                    mask |= 1U << r5int;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(th2.LoadRegister))
                        {
                            if (th2.LoadRegister[0] == 'r' || th2.LoadRegister[0] == 'R')
                            {
                                if (int.TryParse(th2.LoadRegister.Substring(1), out r5int))
                                {
                                    mask |= 1U << r5int;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(th2.SaveRegister))
                        {
                            if (th2.SaveRegister[0] == 'r' || th2.SaveRegister[0] == 'R')
                            {
                                if (int.TryParse(th2.SaveRegister.Substring(1), out r5int))
                                {
                                    mask |= 1U << r5int;
                                }
                            }
                        }
                    }

                    // BL位。
                    if (th.E == Enum_DAThumb.BL)
                    {
                        // BL marks r0–r3 busy, so no register from that part of the low window is
                        // chosen across a range containing a call.
                        mask |= 0xFU;
                    }
                }
                // Appended in paragraph order, so paramasks[j] belongs to paragraph j.
                paramasks.Add(mask);
            }

            // 初始化优化。
            loc3.Invoke(0, 7);
            // Runs after the r0–r7 pass, whose claims are already in paramasks, and tries r8 and
            // r9.
            loc3.Invoke(8, 9);

            // 确定内存优化情境的基地址。
            {
                // idx_st is the current shared base. Zero means no base has been chosen yet.
                uint idx_st = 0;
                // Relies on mems still being address-sorted; the re-sort by thumb index comes
                // after this loop.
                for (int j = 0; j < mems.Count(); j++)
                {
                    OptimizeContext mem = mems[j];
                    if (mem.Register < 0)
                    {
                        // Members without a register are grouped by address. A new base starts at
                        // 4000 or more past the current one, or for SI thumbs at 0x3E8 or more
                        // past it or at an offset that is not a multiple of 4. Example: non-SI
                        // addresses 100, 2000, 4200 give bases 100, 100, 4200.
                        if (idx_st == 0) idx_st = mem.Thumb.Address;
                        else if (mems[j].Thumb.Address >= idx_st + 4000 || (mems[j].Thumb.IsWithSi() && (mems[j].Thumb.Address >= (idx_st + 0x3E8) || ((mems[j].Thumb.Address - idx_st) & 0x3) != 0))) idx_st = mem.Thumb.Address;
                        // The base is stored on both the context and the thumb. The MOV emitted
                        // later for this thumb reads the thumb's value.
                        mems[j].AddressBase = idx_st;
                        mems[j].Thumb.AddressBase = idx_st;
                    }
                }
            }

            // 基于优化，生成新的DAThumb模板，并完成线用标。
            {
                // Each of these indexes only moves forward, because each list is sorted by the key
                // that is compared against i.
                int idx_mem = 0;
                int idx_act = 0;
                int idx_act2 = 0;
                List<DAThumb> newlist = new List<DAThumb>();
                List<OptimizeAction> acts2 = acts.ToList();
                acts2.Sort((act0, act1) => act0.ThumbEndIndex.CompareTo(act1.ThumbEndIndex));
                mems.Sort((mem0, mem1) => mem0.ThumbIndex.CompareTo(mem1.ThumbIndex));
                acts.Sort((act0, act1) => act0.ThumbIndex.CompareTo(act1.ThumbIndex));
                // Restarted so that ThumbIndex counts output positions in newlist, which become
                // the keys of parathumbindics and indics2die.
                c.ThumbIndex = 0;
                c.ThumbReindics.Clear();
                c.DebugThumbListClear();
                for (int i = 0; i < thumblist.Count(); i++)
                {
                    DAThumb th = thumblist[i];
                    bool flagfounded = false, flagpar = false;
                    // The output index before anything for thumb i is emitted. Deaths recorded at
                    // i use it.
                    int endindex = c.ThumbIndex;
                    // Each action starting at this thumb emits one MOV of its base into its
                    // register, ahead of the thumb itself.
                    while (idx_act < acts.Count() && acts[idx_act].ThumbIndex == i)
                    {
                        OptimizeAction act = acts[idx_act++];
                        if (!flagpar)
                        {
                            flagpar = true;
                            // Only the first MOV at a thumb records its output index, so actions
                            // that start together give one entry.
                            parathumbindics.Add(c.ThumbIndex);
                        }
                        DAThumb th2 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        th2.DisabledAsPageStart = true;
                        th2.Operands.Add("r" + act.Register.ToString());
                        th2.Operands.Add("#" + act.AddressBase.ToString());
                        c.Add(newlist, th2);
                    }
                    while (idx_act2 < acts2.Count() && acts2[idx_act2].ThumbEndIndex == i)
                    {
                        uint msk = 0;
                        // This records that the register dies at the output index where its range
                        // ends, before the MOV of any range starting here. Ranges that end at the
                        // same place have their bits merged into one mask.
                        if (!indics2die.TryGetValue(endindex, out msk))
                        {
                            msk = 1U << acts2[idx_act2].Register;
                            indics2die.Add(endindex, msk);
                        }
                        else
                        {
                            msk |= 1U << acts2[idx_act2].Register;
                            indics2die[endindex] = msk;
                        }
                        idx_act2++;
                    }
                    // Called after the MOVs and before the replacement instructions for this
                    // thumb.
                    c.AddThumbReindics(th);
                    // At most one context exists per thumb index, because one context was made per
                    // memory thumb.
                    while (idx_mem < mems.Count() && mems[idx_mem].ThumbIndex == i)
                    {
                        OptimizeContext mem = mems[idx_mem++];
                        // Checked first, so a thumb matching this type never takes the
                        // DALoadMemory branch below.
                        if (th is DALoadMemorySi)
                        {
                            var th2 = (DALoadMemorySi)th;
                            // With a register, one LDR addresses through that register. Without
                            // one, a MOV first loads the thumb's own base into its Register field.
                            if (mem.Register >= 0)
                            {
                                DAThumb th3 = new DAThumb(Enum_DAThumb.LDR, th2.EnumSize, th2.EnumCond);
                                th3.Operands.Add(th2.LoadRegister);
                                th3.Operands.Add(th2.GetAddressOperand("r" + mem.Register.ToString()));
                                c.Add(newlist, th3);
                            }
                            else
                            {
                                DAThumb th3 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                DAThumb th4 = new DAThumb(Enum_DAThumb.LDR, th2.EnumSize, th2.EnumCond);
                                th3.Operands.Add(th2.Register);
                                th3.Operands.Add("#" + th2.AddressBase);
                                th4.DisabledAsPageStart = true;
                                th4.Operands.Add(th2.LoadRegister);
                                th4.Operands.Add(th2.GetAddressOperand());
                                th4.Comment = th2.Comment;
                                c.Add(newlist, th3);
                                c.Add(newlist, th4);
                            }
                            flagfounded = true;
                        }
                        else if (th is DALoadMemory)
                        {
                            DALoadMemory th2 = (DALoadMemory)th;
                            if (mem.Register >= 0)
                            {
                                DAThumb th3 = new DAThumb(Enum_DAThumb.LDR, th2.EnumSize, th2.EnumCond);
                                th3.Operands.Add(th2.Register);
                                th3.Operands.Add(th2.GetAddressOperand("r" + mem.Register.ToString()));
                                c.Add(newlist, th3);
                            }
                            else
                            {
                                DAThumb th3 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                DAThumb th4 = new DAThumb(Enum_DAThumb.LDR, th2.EnumSize, th2.EnumCond);
                                th3.Operands.Add(th2.Register);
                                th3.Operands.Add("#" + th2.AddressBase);
                                th4.DisabledAsPageStart = true;
                                th4.Operands.Add(th2.Register);
                                th4.Operands.Add(th2.GetAddressOperand());
                                th4.Comment = th2.Comment;
                                c.Add(newlist, th3);
                                c.Add(newlist, th4);
                            }
                            flagfounded = true;
                        }
                        else if (th is DASaveMemory)
                        {
                            DASaveMemory th2 = (DASaveMemory)th;
                            if (mem.Register >= 0)
                            {
                                DAThumb th3 = new DAThumb(Enum_DAThumb.STR, th2.EnumSize, th2.EnumCond);
                                th3.Operands.Add(th2.ValueRegistor);
                                th3.Operands.Add(th2.GetAddressOperand("r" + mem.Register.ToString()));
                                c.Add(newlist, th3);
                            }
                            else
                            {
                                DAThumb th3 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                DAThumb th4 = new DAThumb(Enum_DAThumb.STR, th2.EnumSize, th2.EnumCond);
                                th3.Operands.Add(th2.Register);
                                th3.Operands.Add("#" + th2.AddressBase);
                                th4.DisabledAsPageStart = true;
                                th4.Operands.Add(th2.ValueRegistor);
                                th4.Operands.Add(th2.GetAddressOperand());
                                th4.Comment = th2.Comment;
                                c.Add(newlist, th3);
                                c.Add(newlist, th4);
                            }
                            flagfounded = true;
                        }
                        else if (th is DALoadAndSaveMemory)
                        {
                            DALoadAndSaveMemory th2 = (DALoadAndSaveMemory)th;
                            if (mem.Register >= 0)
                            {
                                // Load-and-save becomes an LDR into LoadRegister followed by an
                                // STR from SaveRegister, both through the same base.
                                DAThumb th3 = new DAThumb(Enum_DAThumb.LDR, th2.EnumSize, th2.EnumCond);
                                th3.Operands.Add(th2.LoadRegister);
                                th3.Operands.Add(th2.GetAddressOperand("r" + mem.Register.ToString()));
                                c.Add(newlist, th3);
                                th3 = new DAThumb(Enum_DAThumb.STR, th2.EnumSize, th2.EnumCond);
                                th3.DisabledAsPageStart = true;
                                th3.Operands.Add(th2.SaveRegister);
                                th3.Operands.Add(th2.GetAddressOperand("r" + mem.Register.ToString()));
                                c.Add(newlist, th3);
                            }
                            else
                            {
                                DAThumb th3 = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                th3.Operands.Add(th2.Register);
                                th3.Operands.Add("#" + th2.AddressBase);
                                c.Add(newlist, th3);
                                th3 = new DAThumb(Enum_DAThumb.LDR, th2.EnumSize, th2.EnumCond);
                                th3.DisabledAsPageStart = true;
                                th3.Operands.Add(th2.LoadRegister);
                                th3.Operands.Add(th2.GetAddressOperand());
                                c.Add(newlist, th3);
                                th3 = new DAThumb(Enum_DAThumb.STR, th2.EnumSize, th2.EnumCond);
                                th3.DisabledAsPageStart = true;
                                th3.Operands.Add(th2.SaveRegister);
                                th3.Operands.Add(th2.GetAddressOperand());
                                c.Add(newlist, th3);
                            }
                            flagfounded = true;
                        }
                    }
                    // Non-memory thumbs, and memory thumbs of kinds not handled above, are copied
                    // unchanged.
                    if (!flagfounded)
                    {
                        c.Add(newlist, th);
                    }
                }
                // Actions ending at thumblist.Count() never matched inside the loop, so their
                // registers die at the final output index.
                for (; idx_act2 < acts2.Count(); idx_act2++)
                {
                    uint msk = 0;
                    if (!indics2die.TryGetValue(c.ThumbIndex, out msk))
                    {
                        msk = 1U << acts2[idx_act2].Register;
                        indics2die.Add(c.ThumbIndex, msk);
                    }
                    else
                    {
                        msk |= 1U << acts2[idx_act2].Register;
                        indics2die[c.ThumbIndex] = msk;
                    }
                }
                // The contents are replaced, not the list object, so ThumbList still returns the
                // same instance.
                thumblist.Clear();
                thumblist.AddRange(newlist);
                lad.ThumbReindex(DALad.ThumbReindexFlag.SkipGPinIndics);
                c.SetThumbUnindics();

                // 更新所使用的寄存器。
                {
                    // The paragraph masks include each register claimed by loc3, so the claimed
                    // base registers are reported as used too.
                    uint masks = 0;
                    foreach (var line in paramasks) masks |= line;
                    // Bits 0 to 13 are checked, and each name such as "r4" is added only if it is
                    // not already present.
                    for (int i = 0; i < 14; i++)
                    {
                        if ((masks >> i & 1) != 0)
                        {
                            if (!c.UsedRegisters.Contains("r" + i.ToString())) c.UsedRegisters.Add("r" + i.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>组合块。</summary>
        public class CombineBlock
        {
            /// <summary>开始段。</summary>
            public int ParagraphStart;
            /// <summary>结束段。</summary>
            public int ParagraphEnd;
            /// <summary>是否复杂化。</summary>
            public bool IsComplex;
        }

        /// <summary>优化情境。</summary>
        public class OptimizeContext
        {
            /// <summary>DAOperMemory。</summary>
            public DAOperMemory Thumb;
            /// <summary>加入指派的DAThumb索引。</summary>
            public int ThumbIndex;
            /// <summary>地址基。</summary>
            public uint AddressBase;
            /// <summary>大小。</summary>
            public int OptimizedSize;
            /// <summary>优化中使用的寄存器。不使用优化时应设置为负数。</summary>
            public int Register = -1;
        }

        /// <summary>优化动作。</summary>
        public class OptimizeAction
        {
            /// <summary>加入指派的DAThumb索引。</summary>
            public int ThumbIndex;
            /// <summary>结束指派的DAThumb索引。</summary>
            public int ThumbEndIndex;
            /// <summary>优化中使用的寄存器。</summary>
            public int Register;
            /// <summary>地址基。</summary>
            public uint AddressBase;
        }

        DALad lad; // DALad。
        /// <summary>
        /// Created with the object so the constructor can fill it. Dispose sets it to null.
        /// </summary>
        List<DAThumb> thumblist = new List<DAThumb>(); // 用于优化的DAThumb列表。
        /// <summary>
        /// Filled during emission, in ascending output order.
        /// </summary>
        List<int> parathumbindics = new List<int>(); // 阶梯段被指派的DAThumb索引的列表。
        /// <summary>
        /// Sorted by output index. Each entry's mask combines the registers of every range ending
        /// at that index.
        /// </summary>
        SortedDictionary<int, uint> indics2die = new SortedDictionary<int, uint>(); // 因优化而死亡的DAThumb索引与寄存器位掩码的字典。每次优化时，选取之前的DAThumb，如果包含该DATuhmb，则该寄存器在该DAThumb被结束使用时死亡。
    }
}
