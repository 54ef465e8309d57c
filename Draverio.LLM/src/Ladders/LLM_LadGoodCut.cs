/*
 * Splits each ladder into fragments of consecutive rows and builds prompt text for each. Exec
 * scans every network row by row, and a null row, or one whose IsVLineEmpty holds across the full
 * width, closes a block of rows. Blocks join the pending fragment until its unit count would reach
 * LadUnitMaximum. A block containing a unit with an Error forces a cut and is left out. commit_cut
 * turns the pending range into an LLM_LadGoodFrag only when it holds at least LadUnitMinimum
 * units, and TotalOfUnit supplies the counts.
 */
using Draverio.Common.LLM.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.LLM.Ladders
{
    public class LLM_LadGoodCut : ILLM_LadGoodCut
    {
        /// <summary>
        /// These limits are static, so they are shared by every instance and call. commit_cut drops
        /// a pending fragment with fewer units than the minimum instead of merging it, and reaching
        /// the maximum starts a new fragment.
        /// </summary>
        public static int LadUnitMinimum = 20;
        public static int LadUnitMaximum = 200;

        public IList<ILLM_LadGoodFrag> Exec(IEnumerable<ILad> lads)
        {
            var results = new List<ILLM_LadGoodFrag>();
            foreach (var lad in lads)
            {
                // ni0/yi0 mark where the pending fragment starts and ni1/yi1 the last row added.
                // yi1 = -1 makes the first block begin at row 0, and total counts the pending
                // units.
                int ni0 = 0, ni1 = 0, yi0 = 0, yi1 = -1, total = 0;
                var net_comments = new StringBuilder();
                // Holds each commented register once, ordered by IValInfo's default comparer.
                var arg_comments = new SortedSet<IValInfo>();
                Action commit_cut = () =>
                {
                    if (total < LadUnitMinimum) return;
                    // Rejects an empty range, such as the one left right after an error cut, where
                    // yi0 = j + 1 lies past yi1 = j in the same network.
                    if (ni1 > ni0 || (ni1 == ni0 && yi1 >= yi0))
                    {
                        var fragment = new LLM_LadGoodFrag();
                        var prompt = new StringBuilder();
                        fragment.Lad = lad;
                        fragment.NetStart = ni0;
                        fragment.RowStart = yi0;
                        fragment.NetEnd = ni1;
                        fragment.RowEnd = yi1;
                        if (net_comments.Length > 0)
                        {
                            prompt.AppendLine("此段PLC程序的说明：");
                            prompt.AppendLine(net_comments.ToString());
                            prompt.AppendLine();
                        }
                        if (arg_comments.Count > 0)
                        {
                            prompt.AppendLine("此段PLC程序中，所有出现的寄存器的说明：");
                            foreach (IValInfo v in arg_comments)
                            {
                                prompt.AppendLine(string.Format("{0} : {1}",
                                    v.ShowName, v.Comment));
                            }
                            prompt.AppendLine();
                        }
                        fragment.PromptText = prompt.ToString();
                        results.Add(fragment);
                    }
                };
                for (int i = 0; i < lad.Count; i++)
                {
                    ILadNet network = lad[i];
                    if (network is null) continue;
                    if (!string.IsNullOrEmpty(network.Comment))
                    {
                        net_comments.AppendLine(network.Comment);
                    }
                    for (int j = 0; j < network.Height; j++)
                    {
                        ILadRow row = network[j];
                        if (row is null || row.IsVLineEmpty(0, network.Width - 1))
                        {
                            // The block runs from the row after the last closed boundary to row j
                            // inclusive. With boundaries at rows 2 and 5, the blocks are rows 0..2
                            // and 3..5.
                            int yi0t = yi1 + 1, yi1t = j;
                            // A block following one in an earlier network starts at row 0.
                            if (ni1 < i) yi0t = 0;
                            var units = network.GetR(0, network.Width - 1, yi0t, yi1t)
                                .ToList();
                            // 包含编译报错的单元格，则之前必须要切断
                            if (units.Any(_unit => !(_unit.Error is null)))
                            {
                                // Commits what came before, then restarts with an empty range just
                                // after this block, so its rows and registers land in no fragment.
                                // The current network's comment is kept for what follows.
                                commit_cut();
                                ni0 = i;
                                yi0 = j + 1;
                                ni1 = i;
                                yi1 = j;
                                total = 0;
                                arg_comments.Clear();
                                net_comments.Clear();
                                if (!string.IsNullOrEmpty(network.Comment))
                                {
                                    net_comments.AppendLine(network.Comment);
                                }
                            }
                            else
                            {
                                // Counts only this block, not the whole pending range.
                                int totalt = TotalOfUnit(lad, i, yi0t, i, yi1t);
                                total += totalt;
                                // With the default limits, 180 pending units plus a 30-unit block
                                // gives 210, so the 180 are committed and a new fragment starts at
                                // this block with total 30. A block that alone exceeds the maximum
                                // is never split and becomes its own fragment.
                                if (total >= LadUnitMaximum)
                                {
                                    total -= totalt;
                                    commit_cut();
                                    ni0 = i;
                                    yi0 = yi0t;
                                    total = totalt;
                                    arg_comments.Clear();
                                    net_comments.Clear();
                                    if (!string.IsNullOrEmpty(network.Comment))
                                    {
                                        net_comments.AppendLine(network.Comment);
                                    }
                                }
                                ni1 = i;
                                yi1 = j;
                                foreach (var unit in units)
                                {
                                    for (int l = 0; l < unit.Count; l++)
                                    {
                                        // Registers come from each unit element's Store.Parent,
                                        // and only those with a non-empty Comment are listed.
                                        var prompt = unit[l]?.Store?.Parent;
                                        if (!string.IsNullOrEmpty(prompt?.Comment))
                                        {
                                            arg_comments.Add(prompt);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Flushes the ladder's last pending range. State is declared per ladder, so no
                // fragment spans two ladders.
                commit_cut();
            }
            return results;
        }

        /// <summary>
        /// Counts non-line units from row yi0 of network ni0 to row yi1 of network ni1. Within a
        /// single network it covers rows yi0..yi1, giving 0 if they are reversed. Across networks
        /// it takes the tail of the first, each middle network whole and the head of the last, and
        /// null networks add nothing.
        /// </summary>
        int TotalOfUnit(ILad lad, int ni0, int yi0, int ni1, int yi1)
        {
            int total = 0;
            if (ni0 == ni1)
            {
                var network = lad[ni0];
                if (network is null) return 0;
                if (yi0 <= yi1)
                {
                    return TotalOfUnit(network.GetR(0, network.Width - 1, yi0, yi1));
                }
                return 0;
            }
            else if (ni0 < ni1)
            {
                var network = lad[ni0];
                if (!(network is null) && yi0 < network.Height)
                    total += TotalOfUnit(network.GetR(0, network.Width, yi0, network.Height - 1));
                for (int i = ni0 + 1; i < ni1; i++)
                {
                    network = lad[i];
                    if (!(network is null))
                        total += TotalOfUnit(network.GetAll());
                }
                network = lad[ni1];
                if (!(network is null) && yi1 >= 0)
                    total += TotalOfUnit(network.GetR(0, network.Width, 0, yi1));
            }
            return total;
        }
        int TotalOfUnit(IEnumerable<ILadUnit> units)
        {
            int total = 0;
            foreach (var unit in units)
            {
                // Only non-null units that are neither horizontal nor vertical line pieces count.
                if (!(unit is null) && !unit.IsHLine && !unit.IsVLine) total++;
            }
            return total;
        }
    }
}
