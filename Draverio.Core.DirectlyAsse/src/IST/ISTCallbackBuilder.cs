/*
 * Generates small Thumb routines as DAThumb lists assembled by DAMachineCoder: one clears state
 * bits, one clears output bits and one decides whether a step may proceed. When a DALadExeContext
 * carries OtherASM, the clear-state and clear-output builders instead hand the same parameters to
 * that object. Each routine takes its constants from a DAWordZone appended after its code and read
 * with LDR at the zone label plus 0, 4, 8 or 12, so item order in the zone must match those
 * offsets. FindStateRange walks the project's state graph from state 1 or state 2 and yields the
 * span of reachable states above 2 that the clear-state and can-next builders use. Each builder
 * catches any exception and returns null, as it also does when its guards fail.
 */
namespace Draverio.Core.DirectlyAsse.IST
{
	using Draverio.Common;
	using Draverio.Common.Programs.Devices;
	using Draverio.Common.Programs.Values;
	using Draverio.Core.DirectlyAsse.Assemblies;
	using Draverio.Core.DirectlyAsse.Ladders;
	using Draverio.Core.DirectlyAsse.Machines;
	using Draverio.Core.DirectlyAsse.Values;
	using Draverio.Core.Programs.Ladders.LadExs;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Draverio.Common.Programs.SFCs.Analyses2;

	public class ISTCallbackBuilder
	{
		public DAMachineCodeProgram BuildClearState()
		{
			try
			{
				// A fresh context is used only to see whether OtherASM is set; when it is,
				// BuildClearState_OtherASM is the matching path and this method yields null.
				DALadExeContext exectx = new DALadExeContext();

				if (exectx.OtherASM != null)
				{
					return null;
				}

				IProject pro = App.MC.Pro;
				IStateGraph sg = pro?.SGraph;
				int start1 = -1;
				int count1 = 0;
				int start2 = -1;
				int count2 = 0;

				if (pro == null)
				{
					return null;
				}
				if (sg == null)
				{
					return null;
				}

				// These are the spans of states reachable from state 1 and from state 2. A start
				// of -1 means none was found, which drops that range's _bitrst call below and
				// zero-fills its two words.
				this.FindStateRange(1, out start1, out count1);
				this.FindStateRange(2, out start2, out count2);

				IDevice device = pro.Device;

				DAMachineCoder coder = new DAMachineCoder();
				DAValueAddress addrBit = ((DASystem)App.DAS).ValueMap.Addresses[Enum_IValBaseType.S];
				List<DAThumb> outlist = new List<DAThumb>();
				DAThumb assembly = null;

				string labelName = $"IST_ClearState";
				string startLabel = $".{labelName}_WordStart";
				string endLabel = $".{labelName}_WordEnd";

				// Bit addresses step by 1 on RT1061 and by 4 otherwise, so with base B and start 5
				// the first word is B+5 or B+20.
				int bitSetRstStep = device.IsRT1061 ? 1 : 4;

				// r0 and r1 carry the _bitrst arguments and BL overwrites lr, so all three are
				// saved here, and the closing POP into pc restores them and returns in one step.
				assembly = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("{r0, r1, lr}");
				outlist.Add(assembly);

				if (start1 >= 0)
				{
					// r0 gets the first bit address from zone offset 0 and r1 the bit count from
					// offset 4.
					assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assembly.Operands.Add("r0");
					assembly.Operands.Add($"{startLabel}");
					outlist.Add(assembly);

					assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assembly.Operands.Add("r1");
					assembly.Operands.Add($"{startLabel}+4");
					outlist.Add(assembly);

					assembly = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assembly.Operands.Add("_bitrst");
					outlist.Add(assembly);
				}

				if (start2 >= 0)
				{
					// The second range reads its address and count from offsets 8 and 12.
					assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assembly.Operands.Add("r0");
					assembly.Operands.Add($"{startLabel}+8");
					outlist.Add(assembly);

					assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assembly.Operands.Add("r1");
					assembly.Operands.Add($"{startLabel}+12");
					outlist.Add(assembly);

					assembly = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assembly.Operands.Add("_bitrst");
					outlist.Add(assembly);
				}

				assembly = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("{r0, r1, pc}");
				outlist.Add(assembly);

				// Four words are always written, two per range, so the +8 and +12 loads keep their
				// place even when the first range is absent.
				DAWordZone wordZone = new DAWordZone(startLabel, endLabel);

				if (start1 >= 0)
				{
					wordZone.Items.Add($"{addrBit.Address + (uint)(start1 * bitSetRstStep)}");
					wordZone.Items.Add($"{count1}");
				}
				else
				{
					wordZone.Items.Add($"{0}");
					wordZone.Items.Add($"{0}");
				}

				if (start2 >= 0)
				{
					wordZone.Items.Add($"{addrBit.Address + (uint)(start2 * bitSetRstStep)}");
					wordZone.Items.Add($"{count2}");
				}
				else
				{
					wordZone.Items.Add($"{0}");
					wordZone.Items.Add($"{0}");
				}

				outlist.Add(wordZone);

				return coder.Create(null, labelName, outlist, false);
			}
			catch (Exception ex)
			{
				return null;
			}
		}
		public DAMachineCodeProgram BuildClearOutput()
		{
			try
			{
				DALadExeContext exectx = new DALadExeContext();

				if (exectx.OtherASM != null)
				{
					return null;
				}

				IProject pro = App.MC.Pro;

				if (pro == null)
				{
					return null;
				}

				IDevice device = pro.Device;

				if (device == null)
				{
					return null;
				}

				DAMachineCoder coder = new DAMachineCoder();
				DAValueAddress addrBit = ((DASystem)App.DAS).ValueMap.Addresses[Enum_IValBaseType.Y];
				List<DAThumb> outlist = new List<DAThumb>();
				DAThumb assembly = null;

				string labelName = $"IST_ClearOutput";
				string startLabel = $".{labelName}_WordStart";
				string endLabel = $".{labelName}_WordEnd";

				int bitSetRstStep = device.IsRT1061 ? 1 : 4;

				assembly = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("{r0, r1, lr}");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r0");
				assembly.Operands.Add($"{startLabel}");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r1");
				assembly.Operands.Add($"{startLabel}+4");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("_bitrst");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("{r0, r1, pc}");
				outlist.Add(assembly);

				DAWordZone wordZone = new DAWordZone(startLabel, endLabel);

				// This clears a fixed 128 bits from the start of the Y area, with no state-based
				// offset or scaling.
				wordZone.Items.Add($"{addrBit.Address}");
				wordZone.Items.Add($"{128}");

				outlist.Add(wordZone);

				return coder.Create(null, labelName, outlist, false);
			}
			catch (Exception ex)
			{
				return null;
			}
		}
		/// <summary>
		/// The guards and ranges match BuildClearState, but this runs only when OtherASM is set,
		/// and it passes raw state numbers and counts to ToISTClearState instead of scaled bit
		/// addresses.
		/// </summary>
		public IDAOtherASMData BuildClearState_OtherASM()
		{
			try
			{
				DALadExeContext exectx = new DALadExeContext();

				if (exectx.OtherASM == null)
				{
					return null;
				}

				IProject pro = App.MC.Pro;
				IStateGraph sg = pro?.SGraph;
				int start1 = -1;
				int count1 = 0;
				int start2 = -1;
				int count2 = 0;

				if (pro == null)
				{
					return null;
				}
				if (sg == null)
				{
					return null;
				}

				this.FindStateRange(1, out start1, out count1);
				this.FindStateRange(2, out start2, out count2);

				return exectx.OtherASM.ToISTClearState(string.Empty, exectx, start1, count1, start2, count2);
			}
			catch (Exception ex)
			{
				return null;
			}
		}
		/// <summary>
		/// Passes the Y range with start 0 and count 128 to the OtherASM generator, matching
		/// BuildClearOutput.
		/// </summary>
		public IDAOtherASMData BuildClearOutput_OtherASM()
		{
			try
			{
				DALadExeContext exectx = new DALadExeContext();

				if (exectx.OtherASM == null)
				{
					return null;
				}

				return exectx.OtherASM.ToISTClearOutput(string.Empty, exectx, 0, 128);
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// Emits a routine that takes a state number in r0 and returns 1 in r0 when the step may go
		/// on and 0 when it may not, while r1 and r2 are saved and restored around the body.
		/// </summary>
		public DAMachineCodeProgram BuildCanNext(DALadExeContext exectx)
		{
			try
			{
				IProject pro = App.MC.Pro;

				if (pro == null)
				{
					return null;
				}

				IDevice device = pro.Device;

				if (device == null)
				{
					return null;
				}

				if (pro?.SGraph == null)
				{
					return null;
				}

				int start2 = -1;
				int count2 = 0;

				// Only the state-2 span matters here. With none found, start2 is -1 and the end
				// word is -1 too, so no r0 at or above 0 falls inside it.
				this.FindStateRange(2, out start2, out count2);

				DAMachineCoder coder = new DAMachineCoder();
				DAValueAddress addrBit = ((DASystem)App.DAS).ValueMap.Addresses[Enum_IValBaseType.Y];
				List<DAThumb> outlist = new List<DAThumb>();
				DAThumb assembly = null;

				string labelName = $"IST_CanNext";
				string labelClearOK = $".{labelName}_Label0";
				string labelReturn0 = $".{labelName}_ReturnFalse";
				string labelJudge0 = $".{labelName}_Label1";
				string startLabel = $".{labelName}_WordStart";
				string endLabel = $".{labelName}_WordEnd";

				int bitSetRstStep = device.IsRT1061 ? 1 : 4;

				assembly = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("{r1, r2, lr}");
				outlist.Add(assembly);

				// Two loads follow: first the flag address from word 0, then the flag word itself,
				// which stays in r1 for both bit tests.
				assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r1");
				assembly.Operands.Add($"{startLabel}");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r1");
				assembly.Operands.Add("[r1]");
				outlist.Add(assembly);

				// r2 becomes flag & 1, and a clear bit 0 skips the state checks and jumps straight
				// to the bit 1 test.
				assembly = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r2");
				assembly.Operands.Add("#1");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.AND, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r2");
				assembly.Operands.Add("r1");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r2");
				assembly.Operands.Add(labelClearOK);
				outlist.Add(assembly);

				// With bit 0 set, state 2 and any state in [start2, start2+count2) return 0; the
				// range compares are signed (LT).
				assembly = new DAThumb(Enum_DAThumb.CMP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r0");
				assembly.Operands.Add("#2");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.EQ);
				assembly.Operands.Add(labelReturn0);
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r2");
				assembly.Operands.Add($"{startLabel}+4");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.CMP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r0");
				assembly.Operands.Add("r2");
				outlist.Add(assembly);

				// An r0 below start2 lies outside the span, so it goes on to the bit 1 test.
				assembly = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.LT);
				assembly.Operands.Add(labelClearOK);
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.LDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r2");
				assembly.Operands.Add($"{startLabel}+8");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.CMP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r0");
				assembly.Operands.Add("r2");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.LT);
				assembly.Operands.Add(labelReturn0);
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add(labelClearOK);
				outlist.Add(assembly);

				// Bit 1 blocks only state 2. For flag 3, start2 4 and count2 3, r0 5 returns 0
				// from the range check, r0 8 passes both tests and returns 1, and r0 2 returns 0.
				assembly = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r2");
				assembly.Operands.Add("#2");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.AND, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r2");
				assembly.Operands.Add("r1");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r2");
				assembly.Operands.Add(labelJudge0);
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.CMP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r0");
				assembly.Operands.Add("#2");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.EQ);
				assembly.Operands.Add(labelReturn0);
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add(labelJudge0);
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r0");
				assembly.Operands.Add("#1");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("{r1, r2, pc}");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add(labelReturn0);
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("r0");
				assembly.Operands.Add("#0");
				outlist.Add(assembly);

				assembly = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assembly.Operands.Add("{r1, r2, pc}");
				outlist.Add(assembly);

				DAWordZone wordZone = new DAWordZone(startLabel, endLabel);

				// The word order matches the loads: the flag address at 0, the span start at 4 and
				// the exclusive span end at 8.
				wordZone.Items.Add($"{exectx.StlFlagAddress}");
				wordZone.Items.Add($"{start2}");
				wordZone.Items.Add($"{start2 + count2}");

				outlist.Add(wordZone);

				return coder.Create(null, labelName, outlist, false);
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// Does a breadth-first walk of sg.Transforms from si, queuing each state at most once, and
		/// widens [start, start+count) to cover each reached state above 2. States 2 and below are
		/// neither counted nor followed. If states 5, 3 and 9 are reached in that order, the span
		/// goes from [5,6) to [3,6) with count 3, then to [3,10) with count 7, so it may cover
		/// numbers never reached. Returns true when any state was found.
		/// </summary>
		protected bool FindStateRange(int si, out int start, out int count)
		{
			HashSet<int> sis = new HashSet<int>();
			Queue<int> list = new Queue<int>();
			List<int> stateList = null;
			IProject pro = App.MC.Pro;
			IStateGraph sg = pro?.SGraph;
			start = -1;
			count = 0;

			if (pro == null)
			{
				return false;
			}
			if (sg == null)
			{
				return false;
			}

			list.Enqueue(si);
			sis.Add(si);

			while (list.Count() > 0)
			{
				si = list.Dequeue();

				if (sg.Transforms.TryGetValue(si, out stateList))
				{
					if (stateList != null)
					{
						for (int i = 0; i < stateList.Count; i++)
						{
							int nextsi = stateList[i];

							// A state already inside the span leaves start and count unchanged but
							// is still queued, so its successors are visited.
							if (nextsi > 2 && !sis.Contains(nextsi))
							{
								if (start < 0)
								{
									start = nextsi;
									count = 1;
								}
								else if (nextsi < start)
								{
									count = start + count - nextsi;
									start = nextsi;
								}
								else if (nextsi >= start + count)
								{
									count = nextsi - start + 1;
								}
								list.Enqueue(nextsi);
								sis.Add(nextsi);
							}
						}
					}
				}
			}

			return start >= 0;
		}
	}
}
