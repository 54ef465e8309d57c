/*
 * Assigns free common registers to hold base addresses over stretches of a program, so that memory
 * accesses within offset range of the base can be tied to it. Optimize first marks, in a bitmap,
 * every item index covered by a jump, from its preparation code to its target. It then cuts the
 * program into bands of alternating marked and unmarked runs plus a tail and records the registers
 * each band uses. For each common register it groups consecutive bands where the register is free
 * and calls Use. Use counts the addresses those bands touch, picks the base with the most hits,
 * and marks the reachable addresses handled so later registers skip them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Customs.CodeOpts
{
	/// <summary>
	/// 基于区块的优化器
	/// </summary>
	public class ComBaseOptimizer
	{
		/// <summary>
		/// 安排区块
		/// </summary>
		class Band
		{
			/// <summary>
			/// Inclusive item-index range of one band, with the sets below filled by Optimize and
			/// Use.
			/// </summary>
			public int StartIndex;
			public int EndIndex;
			public readonly SortedSet<string> UsedRegisters = new SortedSet<string>();	/* 用到的寄存器 */
			public readonly SortedSet<string> UnusedRegisters = new SortedSet<string>();	/* 没用到的寄存器 */
			/// <summary>
			/// Kept across all registers within one Optimize call, so once an address is covered by
			/// one register's base, later Use calls skip it in this band.
			/// </summary>
			public readonly SortedSet<uint> HandledAddresses = new SortedSet<uint>();	/* 已处理的地址 */
		}

		/// <summary>
		/// 优化
		/// </summary>
		/// <param name="prog"></param>
		public bool Optimize(IComBaseProgramming prog, List<ComBaseUsedRegister> used_regs)
		{
			/* 有关跳转的元件，跳转的首尾之间都不能使用公共变量寄存器 */
			var bandstart = 0;
			var bandend = 1;
			// Entry j is true when item j lies inside some jump span; the list grows only up to
			// the furthest span end, and items past it fall to the tail band.
			var bitmap = new List<bool>();	// 从0开始

			for (var i = 0; i < prog.Items.Count; i++)
			{
				var item = prog.Items[i];
				if (item.JumpTo == null) continue;
				
				// The span starts JumpPreparedSize items before the jump, or at the target of a
				// backward jump. A negative start is skipped below rather than clamped.
				bandstart = Math.Min(i - item.JumpPreparedSize, item.JumpTo.Index);  /* 考虑到前导代码 */
				// Example: a jump at item 10 back to item 4 with JumpPreparedSize 2 marks items 4
				// to 10; a forward jump at item 3 to item 9 with size 2 marks items 1 to 9.
				bandend = Math.Max(i, item.JumpTo.Index);
				while (bandend >= bitmap.Count)
				{
					bitmap.Add(false);
				}
				for (var j = bandstart; j <= bandend; j++)
				{
					if (j < 0) continue;
					bitmap[j] = true;
				}
			}

			/* 找到首尾，分割 */
			var bands = new List<Band>();
			bandstart = 0;
			for (var i = 1; i < bitmap.Count; i++)
			{
				// Each change of value closes the run before it; for the bitmap F,F,T,T,F this
				// loop yields bands 0-1 and 2-3 and leaves the trailing F run open.
				if (bitmap[bandstart] == bitmap[i]) continue;
				/* 形成第一段 */
				bands.Add(new Band() { StartIndex = bandstart, EndIndex = i - 1 });
				bandstart = i;
			}
			// A trailing marked run is closed here; a trailing unmarked run stays open and becomes
			// the start of the tail band below.
			if (bandstart < bitmap.Count && bitmap[bandstart])
			{
				/* 形成第二段 */
				bands.Add(new Band() {StartIndex = bandstart, EndIndex = bitmap.Count - 1});
				bandstart = bitmap.Count;
			}
			// With no jumps the bitmap is empty and this one band covers the whole program; in the
			// example above the tail band runs from index 4 to the last item.
			if (bandstart < prog.Items.Count)
			{
				/* 形成第三段 */
				bands.Add(new Band() { StartIndex = bandstart, EndIndex = prog.Items.Count - 1 });
			}

			/* 每个band装入相关寄存器 */
			foreach (var band in bands)
			{
				// A band's used set is the union of UsedRegisters over all of its items.
				for (var index = band.StartIndex; index <= band.EndIndex; index++)
				{
					var item = prog.Items[index];
					foreach (var register in item.UsedRegisters)
					{
						/* 从元件装填到每一个band */
						if (band.UsedRegisters.Contains(register)) continue;
						band.UsedRegisters.Add(register);
					}
				}
			}

			/* 每个band反向装入没用到寄存器 */
			foreach (var register in prog.CommonRegisters)
			{
				foreach (var band in bands)
				{
					// A common register counts as free in a band only if no item in the band uses
					// it.
					if (band.UsedRegisters.Contains(register)) continue;
					band.UnusedRegisters.Add(register);
				}
			}

			// used_regs is emptied first, so after the call it holds only this run's results, and
			// the return value is true exactly when it is non-empty.
			used_regs.Clear();
			/* 逐个处理寄存器 */
			foreach (var register in prog.CommonRegisters)
			{
				// regbands gathers a run of consecutive bands where the register is free; a band
				// that uses the register ends the run, which is passed to Use as one stretch.
				var regbands = new List<Band>();
				foreach (var band in bands)
				{
					if (!band.UnusedRegisters.Contains(register))
					{
						/* 这一块用到了寄存器 */
						if (regbands.Count > 0)
						{
							// Because a band that uses the register splits the stretches, one
							// register can produce several ComBaseUsedRegister entries, one for
							// each stretch that finds a base.
							var r = Use(prog, regbands, register);
							if (r != null) used_regs.Add(r);
							regbands.Clear();
						}
						continue;
					}
					else
					{
						regbands.Add(band);
					}
				}
				// A run still open after the last band is passed to Use here.
				if (regbands.Count > 0)
				{
					/* 最后一个band */
					var r = Use(prog, regbands, register);
					if (r != null) used_regs.Add(r);
					regbands.Clear();
				}
			}

			return used_regs.Count > 0;
		}

		/// <summary>
		/// 对符合条件的区块使用寄存器
		/// </summary>
		/// <param name="prog"></param>
		/// <param name="bands"></param>
		/// <param name="reg"></param>
		/// <returns></returns>
		ComBaseUsedRegister Use(IComBaseProgramming prog, List<Band> bands, string reg)
		{
			/* 找出目标地址集合 */
			var addresses = new SortedDictionary<uint, int>();
			// addresses maps each address touched in the stretch to its access count, skipping
			// addresses already handled in that band; e.g. two reads of 0x2000 and one of 0x2004
			// give {0x2000: 2, 0x2004: 1}.
			foreach (var band in bands)
			{
				for (var index = band.StartIndex; index <= band.EndIndex; index++)
				{
					var item = prog.Items[index];
					foreach (var targetaddr in item.UsedAddresses)
					{
						if (band.HandledAddresses.Contains(targetaddr)) continue;
						if (addresses.ContainsKey(targetaddr)) addresses[targetaddr]++;
						else addresses.Add(targetaddr, 1);
					}
				}
			}
			/* 找出地址簇 */
			var meet = new SortedDictionary<uint, int>();
			// prog may fill meet with candidate bases and hit counts and return true. Otherwise
			// the fallback groups the sorted addresses into windows spanning OffsetBelowCapability
			// + OffsetAboveCapability.
			if (!prog.GetPreferredBaseAddresses(addresses, meet))
			{
				/* 如果无法直接获得，就用这种粗糙方法 */
				var rb = 0U;    // 基址，某一个元素开始分段
				var rsteps = 0; // 命中次数
				var rleng = prog.OffsetBelowCapability + prog.OffsetAboveCapability;    // 总长度
				var items = addresses.ToList();
				for (var i = 0; i < items.Count; i++)
				{
					var ab = items[i].Key;
					if (rb == 0U)
					{
						rb = ab;
						rsteps = items[i].Value;
					}
					// A window closes when an address lies more than rleng past its start or the
					// last address is reached. With rleng 0x200, addresses 0x1000, 0x1010 and
					// 0x1400 close a window ending at 0x1010 when 0x1400 arrives, and 0x1400 then
					// becomes its own candidate.
					if (ab - rb > rleng || i + 1 >= items.Count)
					{
						/* 超出操作范围，成立地址方案 */
						var inrange = ab - rb <= rleng;
						if (inrange && i > 0) rsteps += items[i].Value;
						// re is the highest address inside the closing window: the current one if
						// it still fits, otherwise the previous one.
						var re = inrange ? ab : items[i - 1].Key;
						var rbase = rb;
						// If the window's top is beyond the start's upward reach, the base is
						// moved up so re falls just within OffsetAboveCapability, then rounded up
						// to a multiple of 4.
						if (rbase + prog.OffsetAboveCapability <= re)
						{
							// Example: re 0x1010 and OffsetAboveCapability 0x100 give 0xF11,
							// rounded up to 0xF14.
							rbase = (uint)(re - prog.OffsetAboveCapability + 1);
							/* 对齐 */
							while ((rbase & 0x3) != 0) rbase++;
						}
						// A base that is already present keeps its first hit count.
						if (!meet.ContainsKey(rbase)) meet.Add(rbase, rsteps);
						rb = ab;
						rsteps = items[i].Value;
						// A final address lying beyond the last window is added as its own base
						// here, since the loop ends before that window could close.
						if (!inrange && i + 1 >= items.Count && !meet.ContainsKey(rb)) meet.Add(rb, rsteps);
					}
					else
					{
						/* 继续在这基址下摸索 */
						rsteps += items[i].Value;
					}
				}
			}
			/* 找出最佳地址方案 */
			var best = 0U;
			var vmost = 0;
			// Only strictly smaller counts are skipped, so on a tie the later, higher base wins; a
			// best base of 0 or a best count of 0 makes Use return null.
			foreach (var kv in meet)
			{
				if (kv.Value < vmost) continue;
				best = kv.Key;
				vmost = kv.Value;
			}

			if (best == 0U) return null;
			if (vmost == 0) return null;

			/* 生成委派关系集合 */
			var used = new ComBaseUsedRegister(reg, best, bands.FirstOrDefault().StartIndex, bands.LastOrDefault().EndIndex);
			foreach (var addri in addresses)
			{
				var addr = addri.Key;
				// Both bounds are exclusive: with base 0x1000, 0x80 below and 0x100 above,
				// addresses 0xF81 through 0x10FF qualify.
				if (addr > best - prog.OffsetBelowCapability && addr < best + prog.OffsetAboveCapability)
				{
					used.AccessableAdddresses.Add(addr);
					// Marking the address handled in every band of the stretch stops later
					// registers from counting it again there.
					foreach (var band in bands)
					{
						if (band.HandledAddresses.Contains(addr)) continue;
						band.HandledAddresses.Add(addr);
					}
				}
			}

			return used;
		}
	}
}
