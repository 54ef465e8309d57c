/*
 * Rewrites the thumb instruction lists that make up a ladder's compiled code and keeps the thumb
 * indices held by blocks, relinks, pins and common-address lists in step with them. Optimize drops
 * branches that only reach the next instruction and conditional branches made dead by a preceding
 * MOV, then calls ThumbReindex, which maps stored indices through exectx.ThumbReindics.
 * SetThumbUnindics follows each pass, and BookAtUnindex2Initial later walks exectx.ThumbUnindics
 * backwards to recover indices from before the passes. GetSpanSums turns label-targeted thumbs
 * into byte distances, and DirectlyAddress swaps BL symbols for numeric addresses.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Funcs;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.DirectlyAsse.Vars;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.STLs;
using Draverio.Core.DirectlyAsse.FBDs;

namespace Draverio.Core.DirectlyAsse.Ladders
{
	public partial class DALad : IDisposable
	{
		/// <summary>
		/// Bit flags that can be combined with |; each set bit makes ThumbReindex or ThumbIndexMove
		/// leave one group of stored indices untouched, and ThumbIndexMove only checks the first
		/// four.
		/// </summary>
		public enum ThumbReindexFlag
		{
			None = 0x00, SkipDALadBlock = 0x01, SkipDALibInfo = 0x02, SkipPPinIndics = 0x04, SkipGPinIndics = 0x08, SkipCAIndics = 0x10, SkipCADies = 0x20,
		}
		
		/// <summary>
		/// Only BL thumbs are touched; the symbol in Operands[0] is looked up in EabiMap, then
		/// FuncMap, then VarsMap, and finally handed to TryRelinkEabi, and an operand found nowhere
		/// keeps its symbolic text.
		/// </summary>
		public static void DirectlyAddress(IList<DAThumb> thumblist)
		{
			var das = (DASystem)App.DAS;
			foreach (DAThumb thumb in thumblist)
				if (thumb.E == Enum_DAThumb.BL)
				{
					DAFuncAddress faddr = null;
					DAVarsAddress vaddr = null;
					if (das.EabiMap.Addresses.TryGetValue(thumb.Operands[0], out faddr) ||
						das.FuncMap.Addresses.TryGetValue(thumb.Operands[0], out faddr))
					{
						thumb.Operands[0] = faddr.Address.ToString();
					}
					else if (das.VarsMap.Addresses.TryGetValue(thumb.Operands[0], out vaddr))
					{
						thumb.Operands[0] = vaddr.Address.ToString();
					}
					else if (das.TryRelinkEabi(thumb.Operands[0], out faddr))
					{
						thumb.Operands[0] = faddr.Address.ToString();
					}
				}
		}
		/// <summary>
		/// Fills sums with each thumb's byte offset (sizes 2, 4, 2 give 0, 2, 6), then sets each
		/// label-targeted thumb's MemorySpan to target offset minus source offset minus 4, so
		/// source 2 and target 6 give 0; a pair with an index outside sums keeps its old span.
		/// </summary>
		protected void GetSpanSums(IList<DAThumb> thumblist, IList<int> sums)
		{
			int address = 0;
			sums.Clear();
			foreach (DAThumb thumb in thumblist)
			{
				sums.Add(address);
				address += thumb.GetOccupiedSize();
			}
			foreach (DAThumb thumb in thumblist)
				if (thumb is DALabelTargeted)
				{
					var ltargeted = (DALabelTargeted)thumb;
					if (ltargeted.SourceIndex >= 0 && ltargeted.TargetIndex >= 0 &&
						ltargeted.SourceIndex < sums.Count() && ltargeted.TargetIndex < sums.Count())
					{
						ltargeted.MemorySpan = sums[ltargeted.TargetIndex];
						ltargeted.MemorySpan -= sums[ltargeted.SourceIndex];
						ltargeted.MemorySpan -= 4;
					}
				}
		}

		/// <summary>
		/// Takes a fresh number from exectx.UsedLabels on each call, so successive zones get
		/// distinct begin and end label names.
		/// </summary>
		public DAWordZone CreateWordZone()
		{
			int id = this.exectx.UsedLabels++;
			var sblocklabel = string.Format(".L{0}_WordListBegin", id);
			var eblocklabel = string.Format(".L{0}_WordListEnd", id);
			return new DAWordZone(sblocklabel, eblocklabel);
		}
		/// <summary>
		/// Runs two passes, each rebuilding into list, copying back and remapping indices before
		/// the next starts, so the second pass sees the first pass's output.
		/// </summary>
		protected void Optimize(IList<DAThumb> thumblist)
		{
			var list = new List<DAThumb>();
			{
				exectx.ThumbIndex = 0;
				exectx.ThumbReindics.Clear();
				exectx.DebugThumbListClear();
				list.Clear();
				for (int i = 0; i < thumblist.Count(); i++)
				{
					if (thumblist[i].E != Enum_DAThumb.LABEL)
					{
						exectx.AddThumbReindics(thumblist[i]);
						exectx.Add(list, thumblist[i]);
					}
					else
					{
						// At a run of labels, ni scans to its end, then nk walks back through list
						// over labels and B/CBZ/CBNZ thumbs; a branch whose last operand names a
						// label in the run, or one passed on the way, only falls through to it and
						// is removed, with nj counting removals.
						int ni = i;
						int nj = 0;
						int nk = list.Count() - 1; // from  last index, not following. 
						var lablist = new List<DAThumb>();
						for (; ni < thumblist.Count(); ni++)
						{
							if (thumblist[ni].E != Enum_DAThumb.LABEL)
								break;
							lablist.Add(thumblist[ni]);
						}
						while (nk >= 0)
						{
							var test = list[nk];
							if (test.E == Enum_DAThumb.LABEL)
							{
								lablist.Add(test);
								nk--;
							}
							else if (test.E == Enum_DAThumb.B || test.E == Enum_DAThumb.CBZ || test.E == Enum_DAThumb.CBNZ)
							{
								int nl = 0;
								for (; nl < lablist.Count(); nl++)
								{
									if (lablist[nl].Operands[0].Equals(test.Operands.LastOrDefault()))
										break;
								}
								if (nl < lablist.Count())
								{
									list.RemoveAt(nk);
									// These two thumb kinds advance ThumbIndex by two, so removing
									// one gives two back.
									if (test is DACBExtend || test is DAOperImmeExtend)
										exectx.ThumbIndex -= 2;
									else
										exectx.ThumbIndex--;
									nj++;
									nk--;
								}
								else
									break;
							}
							else
								break;
						}
						// In this pass only non-label thumbs get ThumbReindics entries, so the
						// last nj entries belong to the removed branches; pointing them at the
						// current ThumbIndex sends references to them on to the thumb after the
						// labels.
						for (int nl = exectx.ThumbReindics.Count() - nj; nl < exectx.ThumbReindics.Count(); nl++)
							exectx.ThumbReindics[nl] = exectx.ThumbIndex;
						for (int nl = i; nl < ni; nl++)
							exectx.Add(list, thumblist[nl]);
						// Skips the label run just copied; the loop's i++ then lands on its first
						// non-label thumb.
						i = ni - 1;
					}
				}
				{
					thumblist.Clear();
					foreach (DAThumb thumb in list)
						thumblist.Add(thumb);
					this.ThumbReindex();
					exectx.SetThumbUnindics();
				}
			}
			{
				exectx.ThumbIndex = 0;
				exectx.ThumbReindics.Clear();
				exectx.DebugThumbListClear();
				list.Clear();
				for (int i = 0; i < thumblist.Count(); i++)
				{
					var test = thumblist[i];
					if (i <= 0)
					{
						exectx.AddThumbReindics(test);
						exectx.Add(list, test);
					}
					else
					{
						var lasttest = thumblist[i - 1];
						exectx.AddThumbReindics(test);
						// A CBZ right after a MOV of #1 into the same register, or a CBNZ after a
						// MOV of #0, can never branch and is left out; it still got a reindex
						// entry above. The check looks at the previous input thumb, not the last
						// one kept.
						if (lasttest.E == Enum_DAThumb.MOV && test.E == Enum_DAThumb.CBZ && lasttest.Operands[0].Equals(test.Operands[0]) && lasttest.Operands[1].Equals("#1"))
						{ }
						else if (lasttest.E == Enum_DAThumb.MOV && test.E == Enum_DAThumb.CBNZ && lasttest.Operands[0].Equals(test.Operands[0]) && lasttest.Operands[1].Equals("#0"))
						{ }
						else
							exectx.Add(list, test);
					}
				}
				{
					thumblist.Clear();
					foreach (DAThumb thumb in list)
						thumblist.Add(thumb);
					this.ThumbReindex();
					exectx.SetThumbUnindics();
				}
			}
		}
		/// <summary>
		/// Replaces each stored index with ThumbReindics[index] for every group the flag allows;
		/// negative or too-large indices stay as they are, except comaddrdies keys past the end,
		/// which become the current ThumbIndex. With ThumbReindics [0,1,1,2], an index of 2 becomes
		/// 1.
		/// </summary>
		public void ThumbReindex(ThumbReindexFlag flag = ThumbReindexFlag.None)
		{
			if ((flag & ThumbReindexFlag.SkipDALadBlock) == 0)
				foreach (DALadBlock block in this.blocks)
					block.ThumbReindex(this.exectx);

			if ((flag & ThumbReindexFlag.SkipDALibInfo) == 0)
				foreach (DALibThumbInfoRelink irelink in this.exectx.TiRelinks)
				{
					int tindex = irelink.ThumbIndex;
					if (tindex >= 0 && tindex < this.exectx.ThumbReindics.Count())
						irelink.ThumbIndex = this.exectx.ThumbReindics[tindex];
				}

			if ((flag & ThumbReindexFlag.SkipPPinIndics) == 0)
			{
				for (int i = 0; i < exectx.PPinIndics.Count(); i++)
				{
					var pindex = exectx.PPinIndics[i];
					if (pindex >= 0 && pindex < exectx.ThumbReindics.Count())
						exectx.PPinIndics[i] = exectx.ThumbReindics[pindex];
				}
			}
			if ((flag & ThumbReindexFlag.SkipGPinIndics) == 0)
			{
				for (int i = 0; i < exectx.GPinIndics.Count(); i++)
				{
					var pindex = exectx.GPinIndics[i];
					if (pindex >= 0 && pindex < exectx.ThumbReindics.Count())
						exectx.GPinIndics[i] = exectx.ThumbReindics[pindex];
				}
			}
			if ((flag & ThumbReindexFlag.SkipCAIndics) == 0)
			{
				if (this.comaddrindics != null)
				{
					for (int i = 0; i < comaddrindics.Count(); i++)
					{
						var pindex = comaddrindics[i];
						if (pindex >= 0 && pindex < exectx.ThumbReindics.Count())
							comaddrindics[i] = exectx.ThumbReindics[pindex];
					}
				}
			}
			if ((flag & ThumbReindexFlag.SkipCADies) == 0)
			{
				if (this.comaddrdies != null)
				{
					for (int i = 0; i < comaddrdies.Count(); i++)
					{
						var pindex = comaddrdies[i];
						var tindex = pindex.Key;
						if (tindex >= 0 && tindex < exectx.ThumbReindics.Count())
							tindex = exectx.ThumbReindics[tindex];
						else if (tindex >= exectx.ThumbReindics.Count())
							tindex = exectx.ThumbIndex;
						comaddrdies[i] = new KeyValuePair<int, uint>(tindex, pindex.Value);
					}
				}
			}
		}
		public void BookAtReindex(List<DAMachinePageBookAt> bookats)
		{
			foreach(var ba in bookats)
				if (ba.ThumbIndex >= 0 && ba.ThumbIndex < exectx.ThumbReindics.Count())
					ba.ThumbIndex = exectx.ThumbReindics[ba.ThumbIndex];
		}
		/// <summary>
		/// ThumbIndex here is relative to ZoneThumbIndex, so both are made absolute, mapped, then
		/// made relative again: zone 10 with offset 3 maps through 10→8 and 13→10 to zone 8, offset
		/// 2.
		/// </summary>
		public void BookAtReindex(List<DAMachinePageBookAt2Lad> bookats)
		{
			foreach (var ba2lad in bookats)
			{
				var zoneThumbIndex = ba2lad.ZoneThumbIndex;
				var ba2ladThumbIndex = ba2lad.ThumbIndex + zoneThumbIndex;
				if (zoneThumbIndex >= 0 && zoneThumbIndex < exectx.ThumbReindics.Count())
					ba2lad.ZoneThumbIndex = exectx.ThumbReindics[zoneThumbIndex];
				if (ba2ladThumbIndex >= 0 && ba2ladThumbIndex < exectx.ThumbReindics.Count())
					ba2lad.ThumbIndex = exectx.ThumbReindics[ba2ladThumbIndex] - ba2lad.ZoneThumbIndex;
			}
		}
		/// <summary>
		/// Maps each index back through the ThumbUnindics lists from newest to oldest; an index out
		/// of range for one list passes through that step unchanged.
		/// </summary>
		public void BookAtUnindex2Initial(List<DAMachinePageBookAt> bookats)
		{
			foreach (var ba in bookats)
			{
				var oindex = ba.ThumbIndex;
				foreach (var list in exectx.ThumbUnindics.AsEnumerable().Reverse())
				{
					if (oindex >= 0 && oindex < list.Count())
						oindex = list[oindex];
				}
				ba.ThumbIndex = oindex;
			}
		}
		/// <summary>
		/// Same walk for zone-relative entries, tracking the zone start and the absolute position
		/// separately and storing their difference at the end.
		/// </summary>
		public void BookAtUnindex2Initial(List<DAMachinePageBookAt2Lad> bookats)
		{
			foreach (var ba2lad in bookats)
			{
				var zoneOriIndex = ba2lad.ZoneThumbIndex;
				var ba2ladOriIndex = ba2lad.ThumbIndex + zoneOriIndex;
				foreach (var list in exectx.ThumbUnindics.AsEnumerable().Reverse())
				{
					if (zoneOriIndex >= 0 && zoneOriIndex < list.Count())
						zoneOriIndex = list[zoneOriIndex];
					if (ba2ladOriIndex >= 0 && ba2ladOriIndex < list.Count())
						ba2ladOriIndex = list[ba2ladOriIndex];
				}
				ba2lad.ZoneThumbIndex = zoneOriIndex;
				ba2lad.ThumbIndex = ba2ladOriIndex - zoneOriIndex;
			}
		}
		/// <summary>
		/// Adds delta to each allowed group; unlike ThumbReindex it has no step for the
		/// common-address lists, so they are not shifted here.
		/// </summary>
		public void ThumbIndexMove(int delta, ThumbReindexFlag flag = ThumbReindexFlag.None)
		{
			if ((flag & ThumbReindexFlag.SkipDALadBlock) == 0)
				foreach (DALadBlock block in this.blocks)
					block.ThumbIndexMove(delta);
			if ((flag & ThumbReindexFlag.SkipDALibInfo) == 0)
				foreach (DALibThumbInfoRelink irelink in this.exectx.TiRelinks)
					irelink.ThumbIndex += delta;
			if ((flag & ThumbReindexFlag.SkipPPinIndics) == 0)
			{
				for (int i = 0; i < exectx.PPinIndics.Count(); i++)
				{
					var pindex = exectx.PPinIndics[i];
					exectx.PPinIndics[i] = pindex + delta;
				}
			}
			if ((flag & ThumbReindexFlag.SkipGPinIndics) == 0)
			{
				for (int i = 0; i < exectx.GPinIndics.Count(); i++)
				{
					var pindex = exectx.GPinIndics[i];
					exectx.GPinIndics[i] = pindex + delta;
				}
			}
		}
		/// <summary>
		/// Blocks are indexed by net ID, so the next block sits at ID + 1; null comes back for the
		/// last block or a block with no net.
		/// </summary>
		public DALadBlock GetNext(DALadBlock here)
		{
			if (here.Net == null) return null;
			if (here.Net.ID + 1 >= blocks.Count()) return null;
			return blocks[here.Net.ID + 1];
		}
		public DAStlBlock GetNext(DAStlBlock here)
		{
			if (here.StlNet?.LadNet == null) return null;
			if (here.StlNet.LadNet.ID + 1 >= blocks.Count()) return null;
			return blocks[here.StlNet.LadNet.ID + 1]?.StlBlock;
		}
		public DAFbdBlock GetNext(DAFbdBlock here)
		{
			if (here.FbdNet?.LadNet == null) return null;
			if (here.FbdNet.LadNet.ID + 1 >= blocks.Count()) return null;
			return blocks[here.FbdNet.LadNet.ID + 1]?.FbdBlock;
		}

		/// <summary>
		/// Counts one slot when the ladder is not the main one, plus one per unit exe from its SFC,
		/// if any; a non-main ladder whose SFC yields three gives 4.
		/// </summary>
		public int GetGlobalMemorySize()
		{
			int numSize = 0;
			if (!this.lad.IsMain)
				numSize += 1;
			if (this.lad.Sfc != null)
			{
				var sfcExes = this.lad.Sfc.GetUnitExes();
				numSize += sfcExes.Count();
			}
			return numSize;
		}
		/// <summary>
		/// An ID outside blocks gives 0 instead of an index error.
		/// </summary>
		public int GetGlobalMemorySize(ILadNet net)
		{
			if (net.ID < 0) return 0;
			if (net.ID >= blocks.Count()) return 0;
			return blocks[net.ID].GetGlobalMemorySize();
		}
	}
}
