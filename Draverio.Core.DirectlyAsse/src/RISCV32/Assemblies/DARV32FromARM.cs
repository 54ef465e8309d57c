/*
 * Lowers ladder and ST program units into RISC-V instruction lists built from DAThumb objects,
 * serving as the IDAOtherASM back end that the ladder compiler calls for register handling, edge
 * detection, comparisons, arithmetic and helper routines. AllocRegister hands out cloned tasks and
 * records each one's purpose in task2funcs so DeallocRegister can undo it. Status and auxiliary
 * releases are queued in deallocs and replayed later by BeforeAdd or AsStartRegister. BuildThumb
 * wraps each unit it claims in a DAFromLadUnit, filled by BuildThumbInRV32 or by the generic
 * DALadBlock path. Inside STB units, stb_building switches the register methods to ST mode.
 * Comparison flags kept in intcmp_invs are serialized by the OtherAux read and write pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.Protects;
using Draverio.Core.DirectlyAsse.STs;
using Draverio.Core.DirectlyAsse.Values;
using Draverio.Core.Programs.Ladders.LadExs;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
	// 将ARM写在注释写，翻译成RISC-V指令
	// 只侧重于假定架设在RV32G处理器上的情况
	public class DARV32FromARM : IDAOtherASM
	{
		/// <summary>
		/// Records, for each task clone handed out by AllocRegister, the register function it was
		/// allocated for. DeallocRegister looks the task up here to choose how to release it and
		/// returns false for tasks it cannot find. Lookup uses whatever equality DALadExeTask
		/// defines.
		/// </summary>
		private Dictionary<DALadExeTask, OtherASM_RegisterFunction> task2funcs = new Dictionary<DALadExeTask, OtherASM_RegisterFunction>();
		/// <summary>
		/// Maps a task allocated for InternalStatus or AuxiliaryStack back to its parent task when
		/// that parent was itself a RisingEdge allocation. RestoreRegister then computes the saved
		/// copy from the parent instead of from the saved point it was passed.
		/// </summary>
		private Dictionary<DALadExeTask, DALadExeTask> task4risings = new Dictionary<DALadExeTask, DALadExeTask>();
		private Dictionary<DAFromLadUnit, List<DAThumb>> unit2prelist = new Dictionary<DAFromLadUnit, List<DAThumb>>();
		/// <summary>
		/// Holds register releases that have not been emitted yet. DeallocRegister queues them, and
		/// BeforeAdd or AsStartRegister replays them and clears the list.
		/// </summary>
		private List<DeallocRegisterAction> deallocs = new List<DeallocRegisterAction>();
		/// <summary>
		/// Holds one flag per integer comparison emitted by BuildThumbInRV32, in emission order.
		/// DASM_DataWrite_OtherAux drains it into packed bytes, and DASM_DataRead_OtherAux refills
		/// it from them.
		/// </summary>
		private Queue<bool> intcmp_invs = new Queue<bool>();
		/// <summary>
		/// Holds the tasks returned by AllocRegister's first-allocation branch. DeallocRegister
		/// checks this set before anything else, and for a task found here it only ends the
		/// protection of r{RID}.
		/// </summary>
		private HashSet<DALadExeTask> stl_firsttasks = new HashSet<DALadExeTask>();

		/// <summary>
		/// Copied into every DARV32Program that NormalizeThumb creates.
		/// </summary>
		public readonly HashSet<DAThumb> NoStackCalcs = new HashSet<DAThumb>();

		internal Queue<bool> IntCmp_Invs => intcmp_invs;

		/// <summary>
		/// Search order for FreeOnly requests: UseRegister returns the first entry that is not in
		/// exectx.UsingRegisters, so r10 and then r11 are preferred and r27 is the last resort.
		/// Registers 0 to 4 never appear in the list.
		/// </summary>
		static string[] REGS_FreeOnlys = new string[]
		{
			"r10", "r11", "r12", "r13", "r14", "r15", "r16", "r17",
			"r5", "r6", "r7", "r28", "r29", "r30", "r31", "r8", "r9",
			"r18", "r19", "r20", "r21", "r22", "r23", "r24", "r25", "r26", "r27",
		};
		/// <summary>
		/// Set while the generic DALadBlock.BuildThumb fallback runs, so that a nested call into
		/// BuildThumb returns false instead of wrapping the same unit again.
		/// </summary>
		private bool unit2prelist_adding = false;
		/// <summary>
		/// One deferred release: the task's working and standby register numbers, plus the
		/// instructions produced by ending use of the standby register, which are replayed later.
		/// </summary>
		private class DeallocRegisterAction
		{
			public int RID { get; set; }
			public int RID_StandBy { get; set; }
			public List<DAThumb> StackPops { get; private set; } = new List<DAThumb>();
		}
		/// <summary>
		/// deallocs_adding is true while DeallocRegister builds a deferred release, and
		/// deallocs_handling is true while a flush is running. Either flag stops BeforeAdd and
		/// AsStartRegister from flushing, so instructions emitted during those steps cannot start a
		/// second flush.
		/// </summary>
		private bool deallocs_adding = false;
		private bool deallocs_handling = false;

		/// <summary>
		/// True only inside the STB branch of BuildThumbInRV32. It makes InitTask choose ST
		/// defaults and makes AllocRegister skip the first-allocation branch. RestoreRegister,
		/// UpdateStoredRegister and the thumbop overload of DeallocRegister return false without
		/// emitting anything while it is set.
		/// </summary>
		private bool stb_building = false;
		/// <summary>
		/// Holds the program from the most recent NormalizeThumb call with
		/// OtherASM_ProgramWork.Exec. DASM_DataWrite_UsedRegisters reads its Regs_KeepByCallee, and
		/// writes nothing while this field is null.
		/// </summary>
		private DARV32Program prog_exec = null;

		/// <summary>
		/// Integer and float arguments each start at register 10 and take eight registers, 10 to
		/// 17. In the standard RISC-V calling convention these are a0–a7 and fa0–fa7.
		/// </summary>
		public DAHowToInputArgs MakeSure_HowToInputArgs()
		{
			return new DAHowToInputArgs()
			{
				RIStart = 10, RICount = 8,
				RFStart = 10, RFCount = 8,
			};
		}
		/// <summary>
		/// Integer and float return values both use registers 10 and 11, the first two argument
		/// registers of that convention.
		/// </summary>
		public DAHowToReturnValue MakeSure_HowToReturnValue()
		{
			return new DAHowToReturnValue()
			{
				RIStart = 10, RICount = 2,
				RFStart = 10, RFCount = 2,
			};
		}
			
		/// <summary>
		/// Resets a task before ladder code uses it: r8 is the working register in both modes, and
		/// both labels are cleared. Inside an STB unit, the standby counter starts at 0 and FID at
		/// 8, ready for AllocRegister's STInt and STFloat rotations. Otherwise the counter starts
		/// at 17, so the first InternalStatus allocation moves it to 18. Returns true on both
		/// paths.
		/// </summary>
		public bool InitTask(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask task)
		{
			if (stb_building)
			{
				task.RID = 8;
				task.RID_StandBy = 0;
				task.FID = 8;
				task.TrueLabel = null;
				task.FalseLabel = null;
				return true;
			}
			task.RID = 8;
			task.RID_StandBy = 17;
			task.FID = 0;
			task.TrueLabel = null;
			task.FalseLabel = null;
			return true;
		}

		/// <summary>
		/// Replays deferred releases at the start of a register scope, emitting only each action's
		/// recorded pops. Unlike BeforeAdd, it emits no MOV back into r{RID}. It does nothing while
		/// a release is being built or flushed, or when nothing is pending.
		/// </summary>
		public void AsStartRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask starttask)
		{
			if (!deallocs_adding && !deallocs_handling && deallocs.Count > 0)
			{
				deallocs_handling = true;
				foreach (var one in deallocs)
				{
					foreach (var i in one.StackPops)
					{
						exectx.Add(list, i);
					}
				}
				// Cleared after the replay so the same pops cannot be emitted twice.
				deallocs.Clear();
				deallocs_handling = false;
			}
		}

		/// <summary>
		/// Returns a cloned task whose registers are reserved for func; the caller's task is left
		/// unchanged. Outside STB units, a task whose standby counter is below 17, such as an STL
		/// head task starting at 16, takes the first-allocation branch, which only protects r{RID}.
		/// Otherwise the switch on func picks the register rotation. Functions not listed return
		/// null.
		/// </summary>
		public DALadExeTask AllocRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask curtask, OtherASM_RegisterFunction func)
		{
			DALadExeTask one;
			int index;
			// Setting the counter to 17 means the next InternalStatus, AuxiliaryStack or
			// RisingEdge allocation from this clone takes r18.
			if (!stb_building && curtask.RID_StandBy < 17)
			{
				one = curtask.Clone();
				one.RID_StandBy = 17;
				exectx.UsingRegisterBegin(list, $"r{one.RID}");
				stl_firsttasks.Add(one);
				return one;
			}

			switch (func)
			{
				case OtherASM_RegisterFunction.InternalStatus:
				case OtherASM_RegisterFunction.AuxiliaryStack:
					one = curtask.Clone();
					// The standby register rotates through r18, r19 and r20: 17 becomes 18, 18
					// becomes 19, 19 becomes 20, and 20 becomes 21, which wraps to 18.
					// RestoreRegister and UpdateStoredRegister find the same register as
					// savedpoint.RID_StandBy + 1 with the same wrap.
					if ((++one.RID_StandBy) > 20)
					{
						one.RID_StandBy = 18;
					}
					string regname = $"r{one.RID_StandBy}";
					// Adds the register to UsedRegisters so it is counted among the registers the
					// generated code touches; the check keeps the list free of duplicates.
					if (!exectx.UsedRegisters.Contains(regname)) { exectx.UsedRegisters.Add(regname); }
					task2funcs[one] = func;
					exectx.UsingRegisterBegin(list, regname);
					// When the parent is itself a RisingEdge allocation, the parent is remembered
					// so RestoreRegister later computes the saved copy from it.
					if (task2funcs.ContainsKey(curtask) && task2funcs[curtask] == OtherASM_RegisterFunction.RisingEdge)
					{
						task4risings[one] = curtask;
					}
					// Copies the current result r{RID} into the new standby register, which is the
					// copy RestoreRegister later brings back.
					var assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add($"r{one.RID_StandBy}");
					assem.Operands.Add($"r{one.RID}");
					exectx.Add(list, assem);
					return one;

				// Uses the same r18 to r20 rotation without copying r{RID}, because
				// BuildRisingEdgeSignal fills the standby register itself.
				case OtherASM_RegisterFunction.RisingEdge:
					one = curtask.Clone();
					if ((++one.RID_StandBy) > 20)
					{
						one.RID_StandBy = 18;
					}
					string regname_r = $"r{one.RID_StandBy}";
					if (!exectx.UsedRegisters.Contains(regname_r)) { exectx.UsedRegisters.Add(regname_r); }
					task2funcs[one] = func;
					exectx.UsingRegisterBegin(list, regname_r);
					return one;

				// ST integer results rotate r8 → r9 → r15 → r14 → r8, and each wrap back to r8
				// adds one to RID_StandBy, which therefore counts completed rounds. An RID outside
				// these four registers is left unchanged.
				case OtherASM_RegisterFunction.STInt:
					one = curtask.Clone();
					index = one.RID;
					switch (index)
					{
						case 8: one.RID = 9; break;
						case 9: one.RID = 15; break;
						case 15: one.RID = 14; break;
						case 14: one.RID = 8; one.RID_StandBy++; break;
					}
					one.FID_Ok = false;
					// In ST mode InitTask starts the counter at 0, so registers in the first round
					// are not protected. After the first wrap from r14 to r8 the counter is 1, and
					// every later register is protected.
					if (one.RID_StandBy > 0)
					{
						// a0 is first return value,
						// so don't need to protect!
						string regname_ri = $"r{one.RID}";
						exectx.UsingRegisterBegin(list, regname_ri);
					}
					// Dictionary.Add throws if an equal task is already a key, whereas the status
					// branches above overwrite the entry through the indexer.
					task2funcs.Add(one, func);
					return one;

				// ST float results rotate s8 → s9 → s18 → s19 → s8 with no round counter, and the
				// register is protected on every allocation. This branch sets FID_Ok to true,
				// while the STInt branch sets it to false.
				case OtherASM_RegisterFunction.STFloat:
					one = curtask.Clone();
					index = one.FID;
					switch (index)
					{
						case 8: one.FID = 9; break;
						case 9: one.FID = 18; break;
						case 18: one.FID = 19; break;
						case 19: one.FID = 8; break;
					}
					one.FID_Ok = true;
					string regname_fs = $"s{one.FID}";
					exectx.UsingRegisterBegin(list, regname_fs);
					task2funcs.Add(one, func);
					return one;

				default: return null;
			}
		}

		/// <summary>
		/// Copies the saved value back into r{RID}. The copy lives in the standby register that
		/// AllocRegister picked for the clone of savedpoint, that is savedpoint.RID_StandBy + 1
		/// wrapped into 18..20; a saved point at 20, for example, gives r18. If curtask was
		/// allocated under a rising-edge parent, that parent replaces savedpoint.
		/// </summary>
		public bool RestoreRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask curtask, DALadExeTask savedpoint)
		{
			if (stb_building) { return false; }
			DALadExeTask realsaved = null;
			if (task4risings.TryGetValue(curtask, out realsaved))
			{
				savedpoint = realsaved;
			}
			int regnakst = savedpoint.RID_StandBy + 1;
			if (regnakst > 20) { regnakst = 18; }
			var assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($"r{curtask.RID}");
			assem.Operands.Add($"r{regnakst}");
			exectx.Add(list, assem);
			return true;
		}

		/// <summary>
		/// Works in the opposite direction to RestoreRegister: writes r{RID} into the saved-copy
		/// register, computed the same way, so the stored value follows the current one.
		/// </summary>
		public bool UpdateStoredRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask savedpoint, DALadExeTask curtask)
		{
			if (stb_building) { return false; }
			int regnapre = savedpoint.RID_StandBy + 1;
			if (regnapre > 20) { regnapre = 18; }
			var assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($"r{regnapre}");
			assem.Operands.Add($"r{curtask.RID}");
			exectx.Add(list, assem);
			return true;
		}
		/// <summary>
		/// Combines instead of overwriting: saved = saved thumbop r{RID}. With thumbop AND, a saved
		/// 1 and r{RID} 0, the saved register ends up 0.
		/// </summary>
		public bool UpdateStoredRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask savedpoint, DALadExeTask curtask, Enum_DAThumb thumbop)
		{
			if (stb_building) { return false; }
			int regnapre = savedpoint.RID_StandBy + 1;
			if (regnapre > 20) { regnapre = 18; }
			var assem = new DAThumb(thumbop, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($"r{regnapre}");
			assem.Operands.Add($"r{regnapre}");
			assem.Operands.Add($"r{curtask.RID}");
			exectx.Add(list, assem);
			return true;
		}
		
		/// <summary>
		/// Releases what AllocRegister reserved for next; origin is not used in this overload.
		/// Tasks from the first-allocation branch are handled first, and any other task missing
		/// from task2funcs yields false.
		/// </summary>
		public bool DeallocRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask origin, DALadExeTask next)
		{
			if (!stb_building && stl_firsttasks.Contains(next))
			{
				stl_firsttasks.Remove(next);
				exectx.UsingRegisterEnd(list, "r" + next.RID);
				return true;
			}

			OtherASM_RegisterFunction func = OtherASM_RegisterFunction.Unknowned;
			if (!task2funcs.TryGetValue(next, out func)) { return false; }

			switch (func)
			{
				case OtherASM_RegisterFunction.InternalStatus:
				case OtherASM_RegisterFunction.AuxiliaryStack:
					// Status and auxiliary releases are not emitted now. Their pops are generated
					// into a private list and queued in deallocs, to be replayed by BeforeAdd
					// (after a MOV back into r{RID}) or by AsStartRegister.
					deallocs_adding = true;
					List<DAThumb> list2 = new List<DAThumb>();
					string regname = $"r{next.RID_StandBy}";
					// 不要输出stack push
					int old_spi = exectx.Spi;
					exectx.UsingRegisterEnd(list2, regname);
					// Spi is put back after ending use of the register, so the stack position the
					// context tracks does not change now; the recorded pops only reach the output
					// when the action is replayed.
					exectx.Spi = old_spi;
					var deallocaction = new DeallocRegisterAction();
					deallocaction.StackPops.Clear();
					deallocaction.StackPops.AddRange(list2);
					deallocaction.RID = next.RID;
					deallocaction.RID_StandBy = next.RID_StandBy;
					deallocs.Add(deallocaction);
					deallocs_adding = false;
					return true;

				// Rising-edge standby registers are released immediately, with no copy back into
				// r{RID}.
				case OtherASM_RegisterFunction.RisingEdge:
					string regname_r = $"r{next.RID_StandBy}";
					exectx.UsingRegisterEnd(list, regname_r);
					return true;

				// Mirrors AllocRegister's STInt branch: only registers protected there, those with
				// a counter above 0, are released.
				case OtherASM_RegisterFunction.STInt:
					if (next.RID_StandBy > 0)
					{
						string regname_ri = $"r{next.RID}";
						exectx.UsingRegisterEnd(list, regname_ri);
					}
					return true;

				case OtherASM_RegisterFunction.STFloat:
					string regname_fs = $"s{next.FID}";
					exectx.UsingRegisterEnd(list, regname_fs);
					return true;

				default: return false;
			}
		}

		/// <summary>
		/// Folds r{RID} into the saved register with thumbop, then releases next in the usual way.
		/// The result of the inner DeallocRegister is not passed on; outside STB units this
		/// overload returns true.
		/// </summary>
		public bool DeallocRegister(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask origin, DALadExeTask next, Enum_DAThumb thumbop)
		{
			if (stb_building) { return false; }
			UpdateStoredRegister(list, exectx, origin, next, thumbop);
			DeallocRegister(list, exectx, origin, next);
			return true;
		}
		
		/// <summary>
		/// Picks a register for func and starts its protection. STLActiveSignal gets r9 on every
		/// call. FreeOnly returns the first entry of REGS_FreeOnlys that is not in use, or null
		/// when all are busy. FreeFirst falls back to r10 even if r10 is already in use. Other
		/// functions get null.
		/// </summary>
		public string UseRegister(IList<DAThumb> list, DALadExeContext exectx, OtherASM_RegisterFunction func)
		{
			switch (func)
			{
				case OtherASM_RegisterFunction.STLActiveSignal:
					string regname = "r9";
					if (!exectx.UsedRegisters.Contains(regname)) { exectx.UsedRegisters.Add(regname); }
					exectx.UsingRegisterBegin(list, regname);
					return regname;

				case OtherASM_RegisterFunction.FreeFirst:
					string result = UseRegister(list, exectx, OtherASM_RegisterFunction.FreeOnly);
					if (!string.IsNullOrEmpty(result)) { return result; }
					string second = "r10"; // 临时寄存器，只有一个，直接使用
					exectx.UsingRegisterBegin(list, second);
					return second;

				case OtherASM_RegisterFunction.FreeOnly:
					foreach (var one in REGS_FreeOnlys)
					{
						if (!exectx.UsingRegisters.ContainsKey(one))
						{
							exectx.UsingRegisterBegin(list, one);
							return one;
						}
					}
					return null;

				default: return null;
			}
		}
		
		/// <summary>
		/// Never handles a release and returns false for every call.
		/// </summary>
		public bool UnuseRegister(IList<DAThumb> list, DALadExeContext exectx, OtherASM_RegisterFunction func, string reg)
		{
			return false;
		}
		
		/// <summary>
		/// Builds a rising-edge test on r{RID}. A new global slot is allocated; it is loaded into
		/// the standby register while r{RID} is saved into the same slot. BIC then leaves standby =
		/// r{RID} AND NOT loaded value: r{RID} 1 with a loaded 0 gives 1, and a loaded 1 gives 0.
		/// The returned task names the standby register that holds this result.
		/// </summary>
		public DALadExeTask BuildRisingEdgeSignal(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, string falselabel)
		{
			DALadExeTask result = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.RisingEdge);
			string raStandBy = $"r{result.RID_StandBy}";
			string raTolast = $"r{result.RID}";
			// Each call allocates a new global net slot, so every rising-edge contact keeps its
			// own stored value.
			uint iyAddress = exectx.GetGlobalAddress(exectx.AllocNetGU());
			string undefined = exectx.UsingRegisterBegin_FreeFirst(list);
			DALoadAndSaveMemory ilds = new DALoadAndSaveMemory(undefined, iyAddress, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			ilds.EnumSize = exectx.GetGlobalAddress_ThumbEnumSize();
			ilds.LoadRegister = raStandBy;
			ilds.SaveRegister = raTolast;
			exectx.AddTiRelink(DALibThumbInfoRelink.CreateGlobal());
			
			exectx.Add(list, ilds);
			// Here rd equals the third argument, so BIC inverts the standby register in place with
			// sltu #1 and ANDs it with r{RID}. Passing true skips BIC's restore step, leaving the
			// combined result in place.
			exectx.BIC(list, raStandBy, raTolast, raStandBy, true);
			exectx.UsingRegisterEnd(list, undefined);
			// When a false label is given, control jumps to it while r{RID} is zero.
			if (!string.IsNullOrEmpty(falselabel))
			{
				DAThumb cbz = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				cbz.Operands.Add(raTolast);
				cbz.Operands.Add(falselabel);
				exectx.Add(list, cbz);
			}
			return result;
		}
		
		/// <summary>
		/// The edge result lives in the standby register chosen by BuildRisingEdgeSignal.
		/// </summary>
		public string GetRisingEdgeSignalRegister(DALadExeContext exectx, DALadExeTask risingtask)
		{
			return $"r{risingtask.RID_StandBy}";
		}

		/// <summary>
		/// Decides whether this back end claims a ladder unit in the given build mode. If it does,
		/// a DAFromLadUnit placeholder carrying a clone of the task is appended, and its ArmThumbs
		/// are filled with separately built instructions. Modes not listed in the switch are
		/// claimed for every unit type. Returns whether the unit was claimed, and returns false at
		/// once while the generic fallback below is running.
		/// </summary>
		public bool BuildThumb(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, Enum_ILadUnitType seemtype, OtherASM_BuildThumb mode)
		{
			if (unit2prelist_adding) { return false; }
			bool mayhandle = false;
			switch (mode)
			{
				case OtherASM_BuildThumb.Contacting:
					switch (seemtype)
					{
						case Enum_ILadUnitType.LD:
						case Enum_ILadUnitType.LDP:
						case Enum_ILadUnitType.LDF:
						case Enum_ILadUnitType.Contact_Bit_NO_PosNeg:
							mayhandle = true;
							break;
						case Enum_ILadUnitType.LDI:
						case Enum_ILadUnitType.LDPI:
						case Enum_ILadUnitType.LDFI:
						case Enum_ILadUnitType.Contact_Bit_NC_PosNeg:
						case Enum_ILadUnitType.INV:
							mayhandle = true;
							break;
						case Enum_ILadUnitType.LDWGE:
						case Enum_ILadUnitType.LDWLE:
						case Enum_ILadUnitType.LDWL:
						case Enum_ILadUnitType.LDWG:
						case Enum_ILadUnitType.LDWNE:
						case Enum_ILadUnitType.LDWEQ:
						case Enum_ILadUnitType.LDDGE:
						case Enum_ILadUnitType.LDDLE:
						case Enum_ILadUnitType.LDDL:
						case Enum_ILadUnitType.LDDG:
						case Enum_ILadUnitType.LDDNE:
						case Enum_ILadUnitType.LDDEQ:
							mayhandle = true;
							break;
						case Enum_ILadUnitType.LDFGE:
						case Enum_ILadUnitType.LDFLE:
						case Enum_ILadUnitType.LDFL:
						case Enum_ILadUnitType.LDFG:
						case Enum_ILadUnitType.LDFNE:
						case Enum_ILadUnitType.LDFEQ:
							mayhandle = true;
							break;
						case Enum_ILadUnitType.ETS_Start:
						case Enum_ILadUnitType.ETS_End:
							mayhandle = true;
							break;
						default:
							break;
					}
					break;
				case OtherASM_BuildThumb.LogicOutput:
					switch (seemtype)
					{
						case Enum_ILadUnitType.OUT:
						case Enum_ILadUnitType.PLS:
						case Enum_ILadUnitType.PLF:
						case Enum_ILadUnitType.Coil_PosNeg:
						case Enum_ILadUnitType.TONReset:
						case Enum_ILadUnitType.TONR:
						case Enum_ILadUnitType.Coil_AND:
						case Enum_ILadUnitType.Coil_OR:
						case Enum_ILadUnitType.ST_Result:
						case Enum_ILadUnitType.TON:
						case Enum_ILadUnitType.CTUD:
							mayhandle = true;
							break;
						default:
							break;
					}
					break;
				case OtherASM_BuildThumb.DataMoving:
					switch (seemtype)
					{

						case Enum_ILadUnitType.MOV:
						case Enum_ILadUnitType.MOVX:
						case Enum_ILadUnitType.EMOV:
						case Enum_ILadUnitType.BITM:
						case Enum_ILadUnitType.BITR:
						case Enum_ILadUnitType.BITW:
						case Enum_ILadUnitType.BMOV:
							mayhandle = true;
							break;
						default:
							break;
					}
					break;
				default:
					mayhandle = true;
					break;
			}
			if (mayhandle)
			{
				// The placeholder goes into the main list first, while the real instructions are
				// built into armlist, so the two never interleave.
				DAFromLadUnit daOne = new DAFromLadUnit(one, seemtype, Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				daOne.ExeTask = exetask.Clone();
				daOne.BuildMode = mode;
				exectx.Add(list, daOne);
				// ThumbIndex is saved and restored so that building into the side list does not
				// move the context's index into the main list.
				int tiold = exectx.ThumbIndex;
				List<DAThumb> armlist = new List<DAThumb>();
				// When BuildThumbInRV32 has no RISC-V pattern for the unit, the generic DALadBlock
				// builder fills armlist instead. The flag makes any nested BuildThumb call
				// decline, so the generic code does not wrap the unit a second time.
				if (!BuildThumbInRV32(armlist, exectx, exetask, one, seemtype, mode))
				{
					unit2prelist_adding = true;
					DALadBlock.BuildThumb(armlist, exectx, exetask, one, seemtype);
					unit2prelist_adding = false;
				}
				daOne.ArmThumbs.Clear();
				daOne.ArmThumbs.AddRange(armlist);
				exectx.ThumbIndex = tiold;
			}
			return mayhandle;
		}
		/// <summary>
		/// Replays deferred releases when none is being built or flushed. Only the last pending
		/// action gets a MOV that restores r{RID} from its standby register, and every action's
		/// pops follow. The method returns false on every path; the replay is its only effect.
		/// </summary>
		public bool BeforeAdd(IList<DAThumb> list, DAThumb thumb, DALadExeContext exectx)
		{
			if (!deallocs_adding && !deallocs_handling && deallocs.Count > 0)
			{
				deallocs_handling = true; // 必须经过deallocreg调用，不能直接调用exectx.UsingRegisterEnd!
				foreach (var one in deallocs)
				{
					if (one == deallocs.LastOrDefault())
					{
						// 我们这里相当于move注入了，那理论上来说如果场景适合的话，
						// 只输出最后一处move就好
						DAThumb assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add("r" + one.RID);
						assem.Operands.Add("r" + one.RID_StandBy);
						exectx.Add(list, assem);
					}
					foreach (var i in one.StackPops)
					{
						exectx.Add(list, i);
					}
				}
				deallocs.Clear();
				deallocs_handling = false;
			}
			return false;
		}
		/// <summary>
		/// Sets the index to the list length, which is the position the next appended instruction
		/// will take, and reports the call as handled.
		/// </summary>
		public bool UpdateThumbIndex(IList<DAThumb> list, DAThumb thumb, DALadExeContext exectx, ref int thumbindex)
		{
			thumbindex = list.Count;
			return true;
		}
		

		/// <summary>
		/// Logical NOT of a 0/1 value: sltu rd, rs, 1 gives 1 only when rs is 0 (unsigned less than
		/// 1). So rs=0 gives 1, rs=1 gives 0 and rs=7 gives 0. rs_change is not used.
		/// </summary>
		public bool INV_bool(IList<DAThumb> list, DALadExeContext exectx, string rd, string rs, bool rs_change)
		{
			DAThumb assem;
			assem = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(rd);
			assem.Operands.Add(rs);
			assem.Operands.Add("#1");
			exectx.Add(list, assem);
			return true;
		}
		/// <summary>
		/// Integer negation computed as 0 - rs, using register 0, the RISC-V zero register.
		/// </summary>
		public bool INV_int(IList<DAThumb> list, DALadExeContext exectx, string rd, string rs)
		{
			DAThumb assem;
			assem = new DAThumb(Enum_DAThumb.SUB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(rd);
			assem.Operands.Add("r0");
			assem.Operands.Add(rs);
			exectx.Add(list, assem);
			return true;
		}
		/// <summary>
		/// Float negation computed as 0.0 - rs. A scratch float register is taken from the float
		/// argument registers, skipping any that equals rs or rd, so building the zero value cannot
		/// overwrite either operand.
		/// </summary>
		public bool INV_float(IList<DAThumb> list, DALadExeContext exectx, string rd, string rs)
		{
			int i = 0;
			int as_s = exectx.InputArgs.RF(i);
			string r1 = $"s{as_s}";
			while (r1 == rs || r1 == rd) { ++i; as_s = exectx.InputArgs.RF(i); r1 = $"s{as_s}"; }
			exectx.UsingRegisterBegin(list, r1);
			DAThumb assem;
			// fcvt from register 0, which always reads zero, puts 0.0 into the scratch register.
			assem = new DANamedInst("fcvt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(r1);
			assem.Operands.Add("r0");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.VSUB_F32, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(rd);
			assem.Operands.Add(r1);
			assem.Operands.Add(rs);
			exectx.Add(list, assem);
			exectx.UsingRegisterEnd(list, r1);
			return true;
		}
		/// <summary>
		/// Computes rd = r0 AND NOT r1 for 0/1 values. r1 is first inverted in place with sltu #1
		/// and then ANDed; the two-operand AND forms are used when rd already equals one of the
		/// inputs. For example, r0=1 and r1=0: r1 becomes 1, so rd = 1.
		/// </summary>
		public bool BIC(IList<DAThumb> list, DALadExeContext exectx, string rd, string r0, string r1, bool r1_change)
		{
			DAThumb assem;
			assem = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(r1);
			assem.Operands.Add(r1);
			assem.Operands.Add("#1");
			exectx.Add(list, assem);

			if (rd == r0)
			{
				assem = new DAThumb(Enum_DAThumb.AND, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rd);
				assem.Operands.Add(r1);
				exectx.Add(list, assem);
			}
			else if (rd == r1)
			{
				assem = new DAThumb(Enum_DAThumb.AND, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rd);
				assem.Operands.Add(r0);
				exectx.Add(list, assem);
			}
			else
			{
				assem = new DAThumb(Enum_DAThumb.AND, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rd);
				assem.Operands.Add(r0);
				assem.Operands.Add(r1);
				exectx.Add(list, assem);
			}
			
			// When the caller still needs r1, it is inverted again. Applying sltu #1 twice gives 1
			// for any nonzero original and 0 for zero, so a 0/1 value comes back unchanged.
			if (!r1_change)
			{
				assem = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(r1);
				assem.Operands.Add(r1);
				assem.Operands.Add("#1");
				exectx.Add(list, assem);
			}
			
			return true;
		}

		/// <summary>
		/// STL head tasks start with a standby counter of 16, below 17, so their first
		/// AllocRegister call goes through the first-allocation branch.
		/// </summary>
		public bool STL_InitHeadTask(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask headtask)
		{
			headtask.RID = 8;
			headtask.RID_StandBy = 16;
			return true;
		}
		/// <summary>
		/// Calls _stl_reset_status with r10 parked in r8 and restored afterwards. r10 is the first
		/// argument and return register, which a callee may change under the standard convention. A
		/// fixed end label follows.
		/// </summary>
		public bool STL_ResetStatus(IList<DAThumb> list, DALadExeContext exectx)
		{
			DAThumb assem;
			assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r8");
			assem.Operands.Add("r10");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("_stl_reset_status");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r10");
			assem.Operands.Add("r8");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($".RV32_STL_ResetStatus_END");
			exectx.Add(list, assem);
			return true;
		}
		
		/// <summary>
		/// Uses the same save, call and restore frame as STL_ResetStatus, calling InitStackStart.
		/// </summary>
		public bool InitStackStart(IList<DAThumb> list, DALadExeContext exectx)
		{
			DAThumb assem;
			assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r8");
			assem.Operands.Add("r10");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("InitStackStart");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r10");
			assem.Operands.Add("r8");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($".RV32_InitStackStart_END");
			exectx.Add(list, assem);
			return true;
		}

		/// <summary>
		/// Calls CheckStack with r10 cleared first. A nonzero r10 after the call branches straight
		/// to the function's return label, keeping the result in r10; a zero result restores r10
		/// from r8 and continues.
		/// </summary>
		public bool CheckStack(IList<DAThumb> list, DALadExeContext exectx)
		{
			DAThumb assem;
			assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r8");
			assem.Operands.Add("r10");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r10");
			assem.Operands.Add("#0");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("CheckStack");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.CBNZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r10");
			assem.Operands.Add(exectx.ReturnLabel);
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r10");
			assem.Operands.Add("r8");
			exectx.Add(list, assem);
			assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($".RV32_CheckStack_END");
			exectx.Add(list, assem);
			return true;
		}

		/// <summary>
		/// Tries RISC-V specific sequences for a unit: zero-store shortcuts for timer resets and
		/// moves, integer comparisons, small-constant add and sub, FOR loop entry, and STB units.
		/// Returns true when it emitted the unit and false when the caller must fall back to the
		/// generic builder. Every path that returns false has emitted nothing.
		/// </summary>
		private bool BuildThumbInRV32(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, Enum_ILadUnitType seemtype, OtherASM_BuildThumb mode)
		{
			// RISC-V代码，固定寄存器是8-11等，
			// 可以随时使用的寄存器是8-9，15-17
			var lib = App.MC.Pro.CreatingLibrary;
			DAThumb daOne;
			if (seemtype == Enum_ILadUnitType.TONReset || seemtype == Enum_ILadUnitType.TONR)
			{
				// A TONR whose first operand is a non-extended BQV store counts as is_watchdog and
				// is excluded from the shortcut below.
				bool is_watchdog = one.Type.E == Enum_ILadUnitType.TONR
					&& one[0]?.Store != null && one[0].Store.Bas.E == Enum_IValBaseType.BQV && !one[0].Store.IsEx;
				// When the second operand is the constant 1 and the first is not in BQV, BTV or
				// BCV, the unit becomes a store of zero into the first operand. Register 0, which
				// reads zero, is passed as the value source, so no constant load is needed.
				if (!is_watchdog
					&& one[1]?.Store != null && one[1].Store.IsConst && one[1].Store.GetInt() == 1
					&& one[0]?.Store?.Bas?.E != Enum_IValBaseType.BQV
					&& one[0].Store.Bas.E != Enum_IValBaseType.BTV && one[0].Store.Bas.E != Enum_IValBaseType.BCV)
				{
					int ra1_0 = exectx.InputArgs.RI(0);
					string ra1_0r = "r" + ra1_0;
					exectx.UsingRegisterBegin(list, ra1_0r);
					DALadBlock.BuildThumbSave(list, exectx, one[0], ra1_0, 0, true);
					exectx.UsingRegisterEnd(list, ra1_0r);
					return true;
				}
			}
			// Integer comparison contacts. A constant that fits a 12-bit signed immediate
			// (-2048..2047) is folded into the instruction, and a zero constant on the other side
			// is replaced by register 0. Each reachable path enqueues exactly one flag into
			// intcmp_invs.
			if (seemtype == Enum_ILadUnitType.LDWEQ
				|| seemtype == Enum_ILadUnitType.LDDEQ
				|| seemtype == Enum_ILadUnitType.LDWNE
				|| seemtype == Enum_ILadUnitType.LDDNE
				|| seemtype == Enum_ILadUnitType.LDWGE
				|| seemtype == Enum_ILadUnitType.LDDGE
				|| seemtype == Enum_ILadUnitType.LDWLE
				|| seemtype == Enum_ILadUnitType.LDDLE
				|| seemtype == Enum_ILadUnitType.LDWG
				|| seemtype == Enum_ILadUnitType.LDDG
				|| seemtype == Enum_ILadUnitType.LDWL
				|| seemtype == Enum_ILadUnitType.LDDL)
			{
				bool goodbad = false;
				switch (seemtype)
				{
					case Enum_ILadUnitType.LDWEQ:
					case Enum_ILadUnitType.LDDEQ:
						if (one[1].IsConst && one[1].GetInt() >= -2048 && one[1].GetInt() <= 2047)
						{
							int ra1 = exectx.InputArgs.RI(0);
							string ra1r = "r" + ra1;
							// The argument register is protected only when it differs from the
							// task's result register; when the two coincide, the result overwrites
							// it anyway.
							if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
							DALadBlock.BuildThumbLoad(list, exectx, one[0], ra1);
							// Emits slt r{RID}, one[0], #constant and queues false.
							daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add(ra1r);
							daOne.Operands.Add($"#{one[1].GetInt()}");
							exectx.Add(list, daOne);
							intcmp_invs.Enqueue(false);
							if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
							goodbad = true;
						}
						else if (one[0].IsConst && one[0].GetInt() == 0)
						{
							int ra1 = exectx.InputArgs.RI(0);
							string ra1r = "r" + ra1;
							if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
							DALadBlock.BuildThumbLoad(list, exectx, one[1], ra1);
							daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"r0");
							daOne.Operands.Add(ra1r);
							exectx.Add(list, daOne);
							intcmp_invs.Enqueue(false);
							if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
							goodbad = true;
						}
						break;
					case Enum_ILadUnitType.LDWNE:
					case Enum_ILadUnitType.LDDNE:
						if (one[0].IsConst && one[0].GetInt() >= -2048 && one[0].GetInt() <= 2047)
						{
							int ra1 = exectx.InputArgs.RI(0);
							string ra1r = "r" + ra1;
							if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
							DALadBlock.BuildThumbLoad(list, exectx, one[1], ra1);
							daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add(ra1r);
							daOne.Operands.Add($"#{one[0].GetInt()}");
							exectx.Add(list, daOne);
							intcmp_invs.Enqueue(true);
							if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
							goodbad = true;
						}
						else if (one[1].IsConst && one[1].GetInt() == 0)
						{
							int ra1 = exectx.InputArgs.RI(0);
							string ra1r = "r" + ra1;
							if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
							DALadBlock.BuildThumbLoad(list, exectx, one[0], ra1);
							daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"r0");
							daOne.Operands.Add(ra1r);
							exectx.Add(list, daOne);
							intcmp_invs.Enqueue(true);
							if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
							goodbad = true;
						}
						break;
					// Tries each operand as the constant. XOR with the constant followed by sltu
					// #1 sets r{RID} to 1 only when the other operand equals it: 7 xor 7 = 0 gives
					// 1, while 7 xor 3 = 4 gives 0. A zero constant skips the XOR because x xor 0
					// = x. The flag is true when the constant was the left operand (i == 0).
					case Enum_ILadUnitType.LDWGE:
					case Enum_ILadUnitType.LDDGE:
						for (int i = 0; i < 2; i++)
						{
							var lve0 = one[i];
							if (lve0.IsConst)
							{
								int lvc0 = lve0.GetInt();
								if (lvc0 >= -2048 && lvc0 <= 2047)
								{
									var lve1 = one[1 - i];
									int ra1 = exectx.InputArgs.RI(0);
									string ra1r = "r" + ra1;
									if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
									DALadBlock.BuildThumbLoad(list, exectx, lve1, ra1);
									DAThumb boolres = null;
									if (lvc0 != 0)
									{
										boolres = new DAThumb(Enum_DAThumb.EOR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
										boolres.Operands.Add(ra1r);
										boolres.Operands.Add($"#{lvc0}");
										exectx.Add(list, boolres);
									}
									boolres = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
									boolres.Operands.Add($"r{exetask.RID}");
									boolres.Operands.Add(ra1r);
									boolres.Operands.Add("#1");
									exectx.Add(list, boolres);
									intcmp_invs.Enqueue(i == 0);
									if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
									goodbad = true;
									break;
								}
							}
						}
						break;
					// Uses the same folding as above, but sltu r{RID}, r0, reg gives 1 only when
					// the XOR result is nonzero, that is when the operands differ. So 7 against 3
					// gives 1, and 7 against 7 gives 0.
					case Enum_ILadUnitType.LDWLE:
					case Enum_ILadUnitType.LDDLE:
						for (int i = 0; i < 2; i++)
						{
							var lve0 = one[i];
							if (lve0.IsConst)
							{
								int lvc0 = lve0.GetInt();
								if (lvc0 >= -2048 && lvc0 <= 2047)
								{
									var lve1 = one[1 - i];
									int ra1 = exectx.InputArgs.RI(0);
									string ra1r = "r" + ra1;
									if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
									DALadBlock.BuildThumbLoad(list, exectx, lve1, ra1);
									DAThumb boolres = null;
									if (lvc0 != 0)
									{
										boolres = new DAThumb(Enum_DAThumb.EOR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
										boolres.Operands.Add(ra1r);
										boolres.Operands.Add($"#{lvc0}");
										exectx.Add(list, boolres);
									}
									boolres = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
									boolres.Operands.Add($"r{exetask.RID}");
									boolres.Operands.Add("r0");
									boolres.Operands.Add(ra1r);
									exectx.Add(list, boolres);
									intcmp_invs.Enqueue(i == 0);
									if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
									goodbad = true;
									break;
								}
							}
						}
						break;
					// slt followed by sltu #1 inverts the test. With constant c on the left,
					// r{RID} = NOT(one[1] < c), so one[1]=5 and c=3 give 1. With a zero right
					// operand, slt r0, one[0] tests 0 < one[0], and the inversion gives 1 when
					// one[0] <= 0.
					case Enum_ILadUnitType.LDWG:
					case Enum_ILadUnitType.LDDG:
						if (one[0].IsConst && one[0].GetInt() >= -2048 && one[0].GetInt() <= 2047)
						{
							int ra1 = exectx.InputArgs.RI(0);
							string ra1r = "r" + ra1;
							if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
							DALadBlock.BuildThumbLoad(list, exectx, one[1], ra1);
							daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add(ra1r);
							daOne.Operands.Add($"#{one[0].GetInt()}");
							exectx.Add(list, daOne);
							daOne = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add("#1");
							exectx.Add(list, daOne);
							intcmp_invs.Enqueue(true);
							if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
							goodbad = true;
						}
						else if (one[1].IsConst && one[1].GetInt() == 0)
						{
							int ra1 = exectx.InputArgs.RI(0);
							string ra1r = "r" + ra1;
							if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
							DALadBlock.BuildThumbLoad(list, exectx, one[0], ra1);
							daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"r0");
							daOne.Operands.Add(ra1r);
							exectx.Add(list, daOne);
							daOne = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"#1");
							exectx.Add(list, daOne);
							intcmp_invs.Enqueue(true);
							if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
							goodbad = true;
						}
						break;
					// With constant c on the right, r{RID} = NOT(one[0] < c), so one[0]=2 and c=3
					// give 0. With zero on the left, the result is 1 when one[1] <= 0. Both paths
					// queue false.
					case Enum_ILadUnitType.LDWL:
					case Enum_ILadUnitType.LDDL:
						if (one[1].IsConst && one[1].GetInt() >= -2048 && one[1].GetInt() <= 2047)
						{
							int ra1 = exectx.InputArgs.RI(0);
							string ra1r = "r" + ra1;
							if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
							DALadBlock.BuildThumbLoad(list, exectx, one[0], ra1);
							daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add(ra1r);
							daOne.Operands.Add($"#{one[1].GetInt()}");
							exectx.Add(list, daOne);
							daOne = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add("#1");
							exectx.Add(list, daOne);
							intcmp_invs.Enqueue(false);
							if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
							goodbad = true;
						}
						else if (one[0].IsConst && one[0].GetInt() == 0)
						{
							int ra1 = exectx.InputArgs.RI(0);
							string ra1r = "r" + ra1;
							if (exetask.RID != ra1) { exectx.UsingRegisterBegin(list, ra1r); }
							DALadBlock.BuildThumbLoad(list, exectx, one[1], ra1);
							daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"r0");
							daOne.Operands.Add(ra1r);
							exectx.Add(list, daOne);
							daOne = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"r{exetask.RID}");
							daOne.Operands.Add($"#1");
							exectx.Add(list, daOne);
							intcmp_invs.Enqueue(false);
							if (exetask.RID != ra1) { exectx.UsingRegisterEnd(list, ra1r); }
							goodbad = true;
						}
						break;
					default:
						break;
				}
				if (goodbad) { return true; }

				// General case: both operands are loaded into the first two integer argument
				// registers, one[0] first.
				int ra1_1 = exectx.InputArgs.RI(0);
				int ra1_2 = exectx.InputArgs.RI(1);
				string ra1_1r = "r" + ra1_1;
				string ra1_2r = "r" + ra1_2;
				if (exetask.RID != ra1_1) { exectx.UsingRegisterBegin(list, ra1_1r); }
				DALadBlock.BuildThumbLoad(list, exectx, one[0], ra1_1);
				if (exetask.RID != ra1_2) { exectx.UsingRegisterBegin(list, ra1_2r); }
				DALadBlock.BuildThumbLoad(list, exectx, one[1], ra1_2);
				// With a = one[0] and b = one[1]: EQ emits slt a, b and NE emits slt b, a. GE
				// gives 1 when a equals b, and LE gives 1 when they differ, both through XOR and
				// sltu. G gives NOT(b < a) and L gives NOT(a < b).
				switch (seemtype)
				{
					case Enum_ILadUnitType.LDWEQ:
					case Enum_ILadUnitType.LDDEQ:
						daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add(ra1_1r);
						daOne.Operands.Add(ra1_2r);
						exectx.Add(list, daOne);
						intcmp_invs.Enqueue(false);
						break;
					case Enum_ILadUnitType.LDWNE:
					case Enum_ILadUnitType.LDDNE:
						daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add(ra1_2r);
						daOne.Operands.Add(ra1_1r);
						exectx.Add(list, daOne);
						intcmp_invs.Enqueue(true);
						break;
					// The XOR overwrites the copy of one[0] in the first argument register; that
					// copy is scratch and is released right after the switch.
					case Enum_ILadUnitType.LDWGE:
					case Enum_ILadUnitType.LDDGE:
						daOne = new DAThumb(Enum_DAThumb.EOR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add(ra1_1r);
						daOne.Operands.Add(ra1_2r);
						exectx.Add(list, daOne);
						daOne = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add(ra1_1r);
						daOne.Operands.Add("#1");
						exectx.Add(list, daOne);
						intcmp_invs.Enqueue(false);
						break;
					case Enum_ILadUnitType.LDWLE:
					case Enum_ILadUnitType.LDDLE:
						daOne = new DAThumb(Enum_DAThumb.EOR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add(ra1_1r);
						daOne.Operands.Add(ra1_2r);
						exectx.Add(list, daOne);
						daOne = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add("r0");
						daOne.Operands.Add(ra1_1r);
						exectx.Add(list, daOne);
						intcmp_invs.Enqueue(false);
						break;
					case Enum_ILadUnitType.LDWG:
					case Enum_ILadUnitType.LDDG:
						daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add(ra1_2r);
						daOne.Operands.Add(ra1_1r);
						exectx.Add(list, daOne);
						daOne = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add($"#1");
						exectx.Add(list, daOne);
						intcmp_invs.Enqueue(true);
						break;
					case Enum_ILadUnitType.LDWL:
					case Enum_ILadUnitType.LDDL:
						daOne = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add(ra1_1r);
						daOne.Operands.Add(ra1_2r);
						exectx.Add(list, daOne);
						daOne = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add($"r{exetask.RID}");
						daOne.Operands.Add($"#1");
						exectx.Add(list, daOne);
						intcmp_invs.Enqueue(false);
						break;
					default:
						break;
				}
				// Registers are released in reverse order of acquisition, so any save and restore
				// the context emits stays nested.
				if (exetask.RID != ra1_2) { exectx.UsingRegisterEnd(list, ra1_2r); }
				if (exetask.RID != ra1_1) { exectx.UsingRegisterEnd(list, ra1_1r); }
				return true;
			}
			// A MOV or MOVX of the constant 0 becomes a store of register 0 into the destination
			// one[1], with no load.
			if (seemtype == Enum_ILadUnitType.MOV || seemtype == Enum_ILadUnitType.MOVX)
			{
				if (one[0]?.IsConst == true && one[0].GetInt() == 0)
				{
					int ra1_0 = exectx.InputArgs.RI(0);
					string ra1_0r = "r" + ra1_0;
					exectx.UsingRegisterBegin(list, ra1_0r);
					DALadBlock.BuildThumbSave(list, exectx, one[1], ra1_0, 0, true);
					exectx.UsingRegisterEnd(list, ra1_0r);
					return true;
				}
			}
			else if (seemtype == Enum_ILadUnitType.EMOV)
			{
				// An EMOV of 0.0 uses the same integer zero store; this works because +0.0 as a
				// 32-bit float has all bits zero.
				if (one[0]?.IsConst == true && one[0].GetFloat() == 0)
				{
					int ra1_0 = exectx.InputArgs.RI(0);
					string ra1_0r = "r" + ra1_0;
					exectx.UsingRegisterBegin(list, ra1_0r);
					DALadBlock.BuildThumbSave(list, exectx, one[1], ra1_0, 0, true);
					exectx.UsingRegisterEnd(list, ra1_0r);
					return true;
				}
			}
			// Quick add and sub with the result saved into one[2]; a constant operand is folded as
			// an immediate when it fits.
			if (mode == OtherASM_BuildThumb.QuickCalculating)
			{
				Enum_DAThumb thumbop = Enum_DAThumb.UNDEFINED;
				switch (seemtype)
				{
					case Enum_ILadUnitType.ADD:
					case Enum_ILadUnitType.EADD:
						thumbop = Enum_DAThumb.ADD;
						break;
					case Enum_ILadUnitType.SUB:
					case Enum_ILadUnitType.ESUB:
						thumbop = Enum_DAThumb.SUB;
						break;
					default:
						thumbop = Enum_DAThumb.UNDEFINED;
						break;
				}
				if (thumbop != Enum_DAThumb.UNDEFINED)
				{
					bool can_fit_imme_1 = false;
					int imme1 = 0;
					switch (thumbop)
					{
						case Enum_DAThumb.ADD:
							// ADD accepts the 12-bit signed immediate range -2048..2047.
							if (one[1].Store != null && one[1].Store.IsConst)
							{
								imme1 = one[1].GetInt();
								if (imme1 >= -2048 && imme1 <= 2047)
								{
									can_fit_imme_1 = true;
								}
							}
							break;
						case Enum_DAThumb.SUB:
							// SUB accepts -2047..2048, the range whose negation fits -2048..2047.
							// ST_Calculate uses the same range when it rewrites a subtraction as
							// an ADD of the negated constant. For example, 2048 negates to -2048,
							// which fits, while -2048 would need +2048, which does not.
							if (one[1].Store != null && one[1].Store.IsConst)
							{
								imme1 = one[1].GetInt();
								if (imme1 >= -2047 && imme1 <= 2048)
								{
									can_fit_imme_1 = true;
								}
							}
							break;
					}
					bool can_fit_imme_0 = false;
					int imme0 = 0;
					// Only ADD may fold a constant left operand, because c + x = x + c; for SUB, c
					// - x cannot be expressed as a single immediate operation.
					if (thumbop == Enum_DAThumb.ADD && one[0].Store != null && one[0].Store.IsConst)
					{
						imme0 = one[0].GetInt();
						if (imme0 >= -2048 && imme0 <= 2047)
						{
							can_fit_imme_0 = true;
						}
					}
					
					// Right-constant case: one[0] is loaded and combined with the immediate, and
					// the second argument register is reserved only for the save into one[2].
					if (can_fit_imme_1)
					{
						// 小的立即参数
						// 数据图中，左操作数占高位
						int ra2 = exectx.InputArgs.RI(0);
						string ra2r = "r" + ra2;
						exectx.UsingRegisterBegin(list, ra2r);
						DALadBlock.BuildThumbLoad(list, exectx, one[0], ra2);
						DAThumb assem = new DAThumb(thumbop, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(ra2r);
						assem.Operands.Add(ra2r);
						assem.Operands.Add($"#{imme1}");
						exectx.Add(list, assem);

						int ra1 = exectx.InputArgs.RI(1);
						string ra1r = "r" + ra1;
						exectx.UsingRegisterBegin(list, ra1r);
						DALadBlock.BuildThumbSave(list, exectx, one[2], ra1, ra2, false);
						exectx.UsingRegisterEnd(list, ra1r);
						
						exectx.UsingRegisterEnd(list, ra2r);
						return true;
					}
					else if (can_fit_imme_0)
					{
						// 小的立即参数
						// 数据图中，左操作数占高位
						int ra2 = exectx.InputArgs.RI(0);
						string ra2r = "r" + ra2;
						exectx.UsingRegisterBegin(list, ra2r);
						// Left-constant ADD: the roles swap, so one[1] is loaded and one[0]'s
						// constant becomes the immediate.
						DALadBlock.BuildThumbLoad(list, exectx, one[1], ra2);
						DAThumb assem = new DAThumb(thumbop, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(ra2r);
						assem.Operands.Add(ra2r);
						assem.Operands.Add($"#{imme0}");
						exectx.Add(list, assem);

						int ra1 = exectx.InputArgs.RI(1);
						string ra1r = "r" + ra1;
						exectx.UsingRegisterBegin(list, ra1r);
						DALadBlock.BuildThumbSave(list, exectx, one[2], ra1, ra2, false);
						exectx.UsingRegisterEnd(list, ra1r);
						
						exectx.UsingRegisterEnd(list, ra2r);
						return true;
					}
					else
					{
						// 其他情况
						// 数据图中，左操作数占高位
						int ra2 = exectx.InputArgs.RI(0);
						string ra2r = "r" + ra2;
						exectx.UsingRegisterBegin(list, ra2r);
						// When no immediate fits, both operands are loaded and the result lands in
						// the first argument register. The second register no longer holds a
						// needed operand and is reused for the save.
						DALadBlock.BuildThumbLoad(list, exectx, one[0], ra2);

						int ra1 = exectx.InputArgs.RI(1);
						string ra1r = "r" + ra1;
						exectx.UsingRegisterBegin(list, ra1r);
						DALadBlock.BuildThumbLoad(list, exectx, one[1], ra1);

						DAThumb assem = new DAThumb(thumbop, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(ra2r);
						assem.Operands.Add(ra2r);
						assem.Operands.Add(ra1r);
						exectx.Add(list, assem);

						DALadBlock.BuildThumbSave(list, exectx, one[2], ra1, ra2, false);
						
						exectx.UsingRegisterEnd(list, ra1r);
						
						exectx.UsingRegisterEnd(list, ra2r);
						
						return true;
					}
				}
			}
			// Opens a FOR loop. When r{RID} is zero the whole loop is skipped; otherwise a fresh
			// iterator is zeroed and the start label is placed. The count from one[0] is loaded
			// after that label, so it is reloaded each time control returns there. The DALadFor
			// pushed on ForStack keeps the labels and iterator for the code that closes the loop.
			if (seemtype == Enum_ILadUnitType.FOR)
			{
				DALadFor daWord = new DALadFor();
				DAThumb assem = null;

				string ra1r = exectx.UsingRegisterBegin_FreeFirst(list);
				// Both labels come from the shared UsedLabels counter, so every loop gets its own
				// .L names.
				daWord.StartLabel = string.Format(".L{0}", exectx.UsedLabels++);
				daWord.EndLabel = string.Format(".L{0}", exectx.UsedLabels++);
				daWord.Iterator = ra1r;
				exectx.ForStack.Add(daWord);

				assem = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add($"r{exetask.RID}");
				assem.Operands.Add(daWord.EndLabel);
				exectx.Add(list, assem);

				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S, Enum_DAThumb_Condition.None);
				assem.Operands.Add(ra1r);
				assem.Operands.Add("#0");
				exectx.Add(list, assem);
				assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(daWord.StartLabel);
				exectx.Add(list, assem);

				string ra2r = exectx.UsingRegisterBegin_FreeFirst(list);
				// int.Parse of ra2r.SafeSub(1) turns a register name such as "r11" into the number
				// 11 that BuildThumbLoad takes.
				DALadBlock.BuildThumbLoad(list, exectx, one[0], int.Parse(ra2r.SafeSub(1)));
				// bge leaves the loop once iterator >= count, compared as signed values; since the
				// iterator is 0 on entry, a count of 0 or less exits at once.
				assem = new DANamedInst("bge", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(ra1r);
				assem.Operands.Add(ra2r);
				assem.Operands.Add(daWord.EndLabel);
				exectx.Add(list, assem);

				// The iterator is pushed onto the stack before its register is released below.
				exectx.StackPush(list, ra1r);

				exectx.UsingRegisterEnd(list, ra2r);
				exectx.UsingRegisterEnd(list, ra1r);

				return true;
			}
			// Compiles an STB unit in place. Locals get stack space, the ST result registers are
			// protected, each DAStBlock is built with a task initialised in ST mode, and the block
			// list and local size are recorded per unit. stb_building stays true for the whole
			// step. A unit whose Ex is not an ISTB returns false and falls back.
			if (seemtype == Enum_ILadUnitType.STB)
			{
				ISTB stb = one.Ex as ISTB;
				if (stb != null)
				{
					stb_building = true;
					var daStBlocks = new List<DAStBlock>();
					foreach (var one2 in stb.Objects)
					{
						var one3 = new DAStBlock(one2);
						daStBlocks.Add(one3);
					}
					exectx.BuildLocalVariables(daStBlocks);
					// Local space is reserved by lowering sp, and the matching ADD after the
					// blocks gives it back.
					if (exectx.ST_LocalSize > 0)
					{
						var assem = new DAThumb(Enum_DAThumb.SUB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add("sp");
						assem.Operands.Add("sp");
						assem.Operands.Add($"#{exectx.ST_LocalSize}");
						exectx.Add(list, assem);
					}

					// 用0或另一个保留寄存器，都可能撞车
					exectx.UsingRegisterBegin(list, "r8");
					exectx.UsingRegisterBegin(list, "r9");
					exectx.UsingRegisterBegin(list, "r15");
					exectx.UsingRegisterBegin(list, "r14");
					exectx.UsingRegisterBegin(list, "s8");

					// The clone is reset by InitTask while stb_building is true, so it starts at
					// r8 and s8 with a round counter of 0, and the caller's task is not touched.
					var tempTask = exetask.Clone();
					InitTask(list, exectx, tempTask);
					foreach (var one2 in daStBlocks)
					{
						one2.BuildThumb(list, exectx, tempTask);
					}
					// DALadBlock's tables are keyed by the unit, so building the same unit again
					// replaces its earlier entries.
					DALadBlock.STB_IncludedBlocks[one] = daStBlocks;
					DALadBlock.STB_LocalSizes[one] = exectx.ST_LocalSize;

					// Released in reverse order of the protection above, which covers all four ST
					// integer result registers (r8, r9, r15, r14) and the first float one, s8.
					exectx.UsingRegisterEnd(list, "s8");
					exectx.UsingRegisterEnd(list, "r14");
					exectx.UsingRegisterEnd(list, "r15");
					exectx.UsingRegisterEnd(list, "r9");
					exectx.UsingRegisterEnd(list, "r8");

					if (exectx.ST_LocalSize > 0)
					{
						var assem = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add("sp");
						assem.Operands.Add("sp");
						assem.Operands.Add($"#{exectx.ST_LocalSize}");
						exectx.Add(list, assem);
					}
					stb_building = false;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Builds an entry routine. For the main ladder it sets the stack limit when a device is
		/// known, zeroes the global area in a loop, and calls clearedgehub when one is given; other
		/// ladders get only the PUSH/POP frame. Instructions are appended straight to list rather
		/// than through exectx.Add.
		/// </summary>
		public bool ClearEdge(IList<DAThumb> list, DALadExeContext exectx, DALad lad, string clearedgehub)
		{
			DAThumb assem = null;
			// Register tracking is reset first, so the three registers below are chosen from an
			// empty in-use set.
			exectx.UsingRegisterClear();
			string r0 = exectx.UsingRegisterBegin_FreeFirst(list);
			string ra1 = exectx.UsingRegisterBegin_FreeFirst(list);
			string ayGlobal = exectx.UsingRegisterBegin_FreeFirst(list);

			// PUSH {lr} pairs with the POP {pc} at the end, which returns from the routine.
			assem = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($"{{lr}}");
			list.Add(assem);

			IDevice dev = App.MC.Pro?.Device;
			if (lad.Lad.IsMain && dev != null)
			{
				// The first free register carries the limit into SetStackLimit. The variable named
				// r0 holds that free register, not RISC-V register 0.
				int cst = dev.CStackLimit;
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(r0);
				assem.Operands.Add($"#{cst}");
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("SetStackLimit");
				list.Add(assem);
			}

			if (lad.Lad.IsMain)
			{
				int sbyte2 = 4;
				int i4 = (exectx.GlobalUsedValues.Count() - 1) * sbyte2;
				i4 = 0xffc;
				
				if (i4 >= 0)
				{
					// Zeroing loop: the variable r0 holds a byte offset that counts down by 4 from
					// the constant. Each pass stores the literal "r0", the zero register, at
					// GlobalAddress + offset, and the loop stops after writing offset 0. A
					// starting offset of 8, for example, writes at +8, +4 and +0.
					assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None); // 这是遍历次数，指向剩余的空间
					assem.Operands.Add(r0);
					assem.Operands.Add($"#{i4}");
					list.Add(assem);
					// Captured before the MOV is appended, so it is that MOV's position in list,
					// and it becomes the ThumbIndex of the global relink entry.
					int globalbaseindex = list.Count;
					assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None); // 这是遍历步长，指向从哪里开始
					assem.Operands.Add(ra1);
					assem.Operands.Add($"#{exectx.GlobalAddress}");
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add($".Init_GlobalLoop_Begin");
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(ayGlobal);
					assem.Operands.Add(r0);
					assem.Operands.Add(ra1);
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.STR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add($"r0");
					assem.Operands.Add($"[{ayGlobal}, #0]");
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(r0);
					assem.Operands.Add($".Init_GlobalLoop_End");
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.SUB, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(r0);
					assem.Operands.Add(r0);
					assem.Operands.Add($"#{sbyte2}");
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add($".Init_GlobalLoop_Begin");
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add($".Init_GlobalLoop_End");
					list.Add(assem);
					DALibThumbInfoRelink tir;
					tir = DALibThumbInfoRelink.CreateGlobal();
					tir.ThumbIndex = globalbaseindex;
					exectx.InitTiRelinks.Add(tir);
					exectx.IniGPinIndics.Add(1);
				}
			}

			// The clear-edge hub is called only from the main ladder.
			if (lad.Lad.IsMain && !string.IsNullOrEmpty(clearedgehub))
			{
				assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(clearedgehub);
				list.Add(assem);
			}

			exectx.UsingRegisterEnd(list, ayGlobal);
			exectx.UsingRegisterEnd(list, ra1);
			exectx.UsingRegisterEnd(list, r0);

			assem = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($"{{pc}}");
			list.Add(assem);
			return true;
		}
		
		/// <summary>
		/// Handles no ST statements and returns false for every block.
		/// </summary>
		public bool ST_BuildThumb(IList<DAThumb> list, DAStBlock block, DALadExeContext exectx, DALadExeTask exetask)
		{
			return false;
		}

		/// <summary>
		/// Loads a REAL constant. The float's raw 32-bit pattern is read through an unsafe pointer
		/// cast, moved as an integer immediate into r{RID}, and then copied into s{FID}. For 1.0f
		/// the pattern is 0x3F800000, so the immediate is #1065353216. Other constants return
		/// false.
		/// </summary>
		public unsafe bool ST_RegisterLoad(IList<DAThumb> list, DAStBlock block, DALadExeContext exectx, DALadExeTask exetask)
		{
			if (block.Core is IStConst)
			{
				IStConst cast = (IStConst)block.Core;
				if (cast.Type?.DataType?.IsReal() == true)
				{
					var assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					float fx = cast.GetFloat(); uint ix = *(uint*)(&fx);
					// FID和RID应该不想干的
					exetask.FID_Ok = false;
					assem.Operands.Add($"r{exetask.RID}");
					assem.Operands.Add($"#{ix}");
					exectx.Add(list, assem);
					// FID_Ok is false while the integer move is added and true for the float move,
					// and it is left true afterwards.
					exetask.FID_Ok = true;
					assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add($"s{exetask.FID}");
					assem.Operands.Add($"r{exetask.RID}");
					exectx.Add(list, assem);
					return true;
				}
			}
			return false;
		}
		public bool ST_RegisterLoadAddress(IList<DAThumb> list, DAStBlock block, DALadExeContext exectx, DALadExeTask exetask)
		{
			return false;
		}
		public bool ST_RegisterLoadIndex(IList<DAThumb> list, DAStBlock block, DALadExeContext exectx, DALadExeTask exetask, int delta)
		{
			return false;
		}
		public bool ST_RegisterSave(IList<DAThumb> list, DAStBlock block, DALadExeContext exectx, DALadExeTask exetask, string datatype)
		{
			return false;
		}

		/// <summary>
		/// Folds a constant right operand of an integer Add or Sub into a single ADD immediate on
		/// r{RID}. Sub negates the constant, so its allowed range is -2047..2048; Sub 5, for
		/// example, becomes ADD #-5. Other operators, data types or out-of-range constants return
		/// false.
		/// </summary>
		public bool ST_Calculate(IList<DAThumb> list, DAStBlock block, DALadExeContext exectx, DALadExeTask exetask, Enum_StOper oper, string datatype)
		{
			bool otherhandle = false;
			if (oper == Enum_StOper.Add || oper == Enum_StOper.Sub)
			{
				if (datatype == "INT" || datatype == "UINT"
					|| datatype == "DINT" || datatype == "UDINT"
					|| datatype == "LINT" || datatype == "ULINT")
				{
					otherhandle = true;
				}
			}
			if (otherhandle)
			{
				switch (oper)
				{
					case Enum_StOper.Add:
						if (block.Core != null && block.Core is IStConst && ((IStConst)block.Core).Type?.DataType?.IsInteger() == true)
						{
							if (((IStConst)block.Core).GetInt() >= -2048 && ((IStConst)block.Core).GetInt() <= 2047)
							{
								DAThumb assem;
								assem = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
								assem.Operands.Add("r" + exetask.RID);
								assem.Operands.Add("r" + exetask.RID);
								assem.Operands.Add("#" + ((IStConst)block.Core).GetInt());
								exectx.Add(list, assem);
								return true;
							}
						}
						break;
					case Enum_StOper.Sub:
						if (block.Core != null && block.Core is IStConst && ((IStConst)block.Core).Type?.DataType?.IsInteger() == true)
						{
							if (((IStConst)block.Core).GetInt() >= -2047 && ((IStConst)block.Core).GetInt() <= 2048)
							{
								DAThumb assem;
								assem = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
								assem.Operands.Add("r" + exetask.RID);
								assem.Operands.Add("r" + exetask.RID);
								assem.Operands.Add("#" + (-((IStConst)block.Core).GetInt()));
								exectx.Add(list, assem);
								return true;
							}
						}
						break;
					default:
						break;
				}
			}
			return false;
		}
		public bool ST_Calculate(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask lefttask, DALadExeTask righttask, Enum_DAThumb enumthumb)
		{
			return false;
		}
		public bool ST_Calculate(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask lefttask, DALadExeTask righttask, Enum_ILadUnitType seemastype)
		{
			return false;
		}

		public bool ST_Convert(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, string olddatatype, string newdatatype)
		{
			return false;
		}
		/// <summary>
		/// fcvt lists the destination first: the float register si receives the converted value of
		/// ri.
		/// </summary>
		public bool ST_ConvertFloatSi(IList<DAThumb> list, DALadExeContext exectx, string ri, string si)
		{
			DAThumb assem;
			assem = new DANamedInst("fcvt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(si);
			assem.Operands.Add(ri);
			exectx.Add(list, assem);
			return true;
		}
		/// <summary>
		/// The reverse conversion: the integer register ri receives the converted value of si.
		/// </summary>
		public bool ST_ConvertIntRi(IList<DAThumb> list, DALadExeContext exectx, string ri, string si)
		{
			DAThumb assem;
			assem = new DANamedInst("fcvt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(ri);
			assem.Operands.Add(si);
			exectx.Add(list, assem);
			return true;
		}

		/// <summary>
		/// Sets r2 to 1 or 0 by comparing r0 with r1. When GetThumbCondition yields a condition,
		/// the integer set instructions below are used. Otherwise the condition maps to a named eq,
		/// lt or le instruction on float registers, and any operand whose name does not start with
		/// "s" is first converted into s10 or s11.
		/// </summary>
		public bool ST_CompareAndSetResult(IList<DAThumb> list, DALadExeContext exectx, string r0, string r1, string datatype0, string datatype1, string r2, Enum_DAThumb_Condition enumcond)
		{
			Enum_DAThumb_Condition? realcond = DAStBlock.GetThumbCondition(datatype0, datatype1, enumcond);
			DAThumb assem;
			if (realcond != null)
			{
				// LT and GT use slt, with operands swapped for GT. EQ and NE XOR first; sltu #1
				// then gives 1 for a zero difference, and sltu r0, x gives 1 for a nonzero one. GE
				// is NOT(r0 < r1) and LE is NOT(r1 < r0), so r0=4 and r1=4 give GE = 1. The
				// literal "r0" here is the zero register, not the parameter r0.
				switch (realcond.Value)
				{
					case Enum_DAThumb_Condition.LT:
						assem = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r0);
						assem.Operands.Add(r1);
						exectx.Add(list, assem);
						break;
					case Enum_DAThumb_Condition.GT:
						assem = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r1);
						assem.Operands.Add(r0);
						exectx.Add(list, assem);
						break;
					case Enum_DAThumb_Condition.EQ:
						assem = new DAThumb(Enum_DAThumb.EOR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r0);
						assem.Operands.Add(r1);
						exectx.Add(list, assem);
						assem = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r2);
						assem.Operands.Add("#1");
						exectx.Add(list, assem);
						break;
					case Enum_DAThumb_Condition.NE:
						assem = new DAThumb(Enum_DAThumb.EOR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r0);
						assem.Operands.Add(r1);
						exectx.Add(list, assem);
						assem = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add("r0");
						assem.Operands.Add(r2);
						exectx.Add(list, assem);
						break;
					case Enum_DAThumb_Condition.GE:
						assem = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r0);
						assem.Operands.Add(r1);
						exectx.Add(list, assem);
						assem = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r2);
						assem.Operands.Add("#1");
						exectx.Add(list, assem);
						break;
					case Enum_DAThumb_Condition.LE:
						assem = new DANamedInst("slt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r1);
						assem.Operands.Add(r0);
						exectx.Add(list, assem);
						assem = new DANamedInst("sltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
						assem.Operands.Add(r2);
						assem.Operands.Add(r2);
						assem.Operands.Add("#1");
						exectx.Add(list, assem);
						break;
				}
				return true;
			}
			Enum_DARV32Inst enuminst = Enum_DARV32Inst.UNDEFINED;
			bool is_swap = false, is_then_seq = false;
			// Float fallback: GT and GE swap operands to become LT and LE, since a > b is b < a;
			// NE is EQ followed by INV_bool.
			switch (enumcond)
			{
				case Enum_DAThumb_Condition.EQ: enuminst = Enum_DARV32Inst.EQ; break;
				case Enum_DAThumb_Condition.NE: enuminst = Enum_DARV32Inst.EQ; is_then_seq = true; break;
				case Enum_DAThumb_Condition.LT: enuminst = Enum_DARV32Inst.LT; break;
				case Enum_DAThumb_Condition.GT: enuminst = Enum_DARV32Inst.LT; is_swap = true; break;
				case Enum_DAThumb_Condition.LE: enuminst = Enum_DARV32Inst.LE; break;
				case Enum_DAThumb_Condition.GE: enuminst = Enum_DARV32Inst.LE; is_swap = true; break;
			}
			if (enuminst != Enum_DARV32Inst.UNDEFINED)
			{
				// s10 and s11 serve as scratch float registers for the conversions; an operand
				// whose name already starts with "s" is used directly.
				string real_i0 = "s10";
				string real_i1 = "s11";
				if (r0.StartsWith("s")) { real_i0 = r0; }
				else { DAStBlock.ConvertFloatSi(list, exectx, r0, real_i0); }
				if (r1.StartsWith("s")) { real_i1 = r1; }
				else { DAStBlock.ConvertFloatSi(list, exectx, r1, real_i1); }
				assem = new DANamedInst(enuminst.ToString().ToLower(), Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(r2);
				if (is_swap)
				{
					assem.Operands.Add(real_i1);
					assem.Operands.Add(real_i0);
				}
				else
				{
					assem.Operands.Add(real_i0);
					assem.Operands.Add(real_i1);
				}
				exectx.Add(list, assem);
				if (is_then_seq) { INV_bool(list, exectx, r2, r2, true); }
				return true;
			}

			return false;
		}
		/// <summary>
		/// Compare and branch. With an integer condition a single beq, bne, bge or blt is emitted,
		/// with LE and GT swapping operands (a &lt;= b is b &gt;= a, and a &gt; b is b &lt; a).
		/// Otherwise the comparison result is computed into a free register, and CBNZ branches on
		/// it.
		/// </summary>
		public bool ST_CompareAndBranch(IList<DAThumb> list, DALadExeContext exectx, string r0, string r1, string datatype0, string datatype1, string label, Enum_DAThumb_Condition enumcond)
		{
			Enum_DAThumb_Condition? realcond = DAStBlock.GetThumbCondition(datatype0, datatype1, enumcond);
			if (realcond != null)
			{
				Enum_DARV32Inst enuminst = Enum_DARV32Inst.UNDEFINED;
				bool is_swap = false;
				switch (realcond.Value)
				{
					case Enum_DAThumb_Condition.EQ: enuminst = Enum_DARV32Inst.BEQ; break;
					case Enum_DAThumb_Condition.NE: enuminst = Enum_DARV32Inst.BNE; break;
					case Enum_DAThumb_Condition.GE: enuminst = Enum_DARV32Inst.BGE; break;
					case Enum_DAThumb_Condition.LE: enuminst = Enum_DARV32Inst.BGE; is_swap = true; break;
					case Enum_DAThumb_Condition.GT: enuminst = Enum_DARV32Inst.BLT; is_swap = true; break;
					case Enum_DAThumb_Condition.LT: enuminst = Enum_DARV32Inst.BLT; break;
				}
				if (enuminst != Enum_DARV32Inst.UNDEFINED)
				{
					var assem = new DANamedInst(enuminst.ToString().ToLower(), Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					if (is_swap)
					{
						assem.Operands.Add(r1);
						assem.Operands.Add(r0);
					}
					else
					{
						assem.Operands.Add(r0);
						assem.Operands.Add(r1);
					}
					assem.Operands.Add(label);
					exectx.Add(list, assem);
					return true;
				}
			}
			
			// Spi and ThumbIndex are saved so that a failed fallback can roll back the bookkeeping
			// changed while the scratch register was acquired.
			int spi_old = exectx.Spi;
			int i = exectx.ThumbIndex;

			string undefined = exectx.UsingRegisterBegin_FreeOnly(list);
			if (ST_CompareAndSetResult(list, exectx, r0, r1, datatype0, datatype1, undefined, enumcond))
			{
				var assem = new DAThumb(Enum_DAThumb.CBNZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(undefined);
				assem.Operands.Add(label);
				exectx.Add(list, assem);
				exectx.UsingRegisterEnd(list, undefined);
				return true;
			}
			else
			{
				exectx.UsingRegisterEnd(list, undefined);
				exectx.Spi = spi_old;
				exectx.ThumbIndex = i;
			}
			return false;
		}
		public bool ST_BranchIf(IList<DAThumb> list, DAStBlock block, DALadExeContext exectx, DALadExeTask exetask, string label, bool boolvalue)
		{
			return false;
		}

		/// <summary>
		/// Wraps the list in a new DARV32Program tied to this instance, seeded with NoStackCalcs,
		/// and normalizes it. Only the Exec program is kept, for DASM_DataWrite_UsedRegisters.
		/// </summary>
		public IDAOtherASMData NormalizeThumb(IList<DAThumb> list, DALad dalad, DALadExeContext exectx, DALadArgContext argctx, OtherASM_ProgramWork progwork)
		{
			DARV32Program prog = new DARV32Program(this);
			foreach (var thumb in NoStackCalcs)
			{
				prog.NoStackCalcs.Add(thumb);
			}
			prog.NormalizeThumb(list, dalad, exectx, argctx, progwork);
			if (progwork == OtherASM_ProgramWork.Exec) { prog_exec = prog; }
			return prog;
		}

		/// <summary>
		/// Builds the standalone CRST routine. It takes a range in r10 and r11, calls _crst, then
		/// copies ctds value[1] into value[0] for each key inside the range. r8 and r9 hold the
		/// bounds because they are callee-saved in the standard convention and so survive the call,
		/// while r10 and r11 are reused. The PUSH and POP preserve the caller's r8 and r9.
		/// </summary>
		public IDAOtherASMData ToCCounterReset(string filename, DALadExeContext exectx, IDictionary<int, ILadUnit> ctds)
		{
			DALad dalad = new DALad(null);
			dalad.ExeCtx = exectx.Clone();
			dalad.ArgCtx = new DALadArgContext();
			var list = new List<DAThumb>();
			var da = App.DAS;
			DAThumb assem = null;

			da.ValueMap.GetAddress(Enum_IValBaseType.Int);
			
			assem = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($"{{r8, r9, lr}}");
			list.Add(assem);
			dalad.ExeCtx.UsingRegisterBegin(list, "r8");
			dalad.ExeCtx.UsingRegisterBegin(list, "r9");
			assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r8");
			assem.Operands.Add("r10");
			list.Add(assem);
			// r9 = r10 + r11 is the exclusive end: with r10=5 and r11=3, keys 5, 6 and 7 pass the
			// two branches below.
			assem = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("r9");
			assem.Operands.Add("r10");
			assem.Operands.Add("r11");
			list.Add(assem);
			assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("_crst");
			list.Add(assem);
			foreach (var _ad in ctds)
			{
				string label = string.Format(".L{0}", dalad.ExeCtx.UsedLabels++);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r10");
				assem.Operands.Add($"#{_ad.Key}");
				list.Add(assem);
				// Keys below r8, or at or after r9, jump straight to the entry's label and skip
				// the copy.
				assem = new DANamedInst("blt", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r10");
				assem.Operands.Add("r8");
				assem.Operands.Add(label);
				list.Add(assem);
				assem = new DANamedInst("bge", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r10");
				assem.Operands.Add("r9");
				assem.Operands.Add(label);
				list.Add(assem);
				// value[1] is loaded into r10 and then saved into value[0], with register 11
				// passed to the save.
				DALadBlock.BuildThumbLoad(list, dalad.ExeCtx, _ad.Value[1], 10);
				DALadBlock.BuildThumbSave(list, dalad.ExeCtx, _ad.Value[0], 11, 10, false);
				assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(label);
				list.Add(assem);
			}
			dalad.ExeCtx.UsingRegisterEnd(list, "r9");
			dalad.ExeCtx.UsingRegisterEnd(list, "r8");
			assem = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add($"{{r8, r9, pc}}");
			list.Add(assem);
			// Normalized with the CRST work kind; since that is not Exec, prog_exec is left
			// unchanged.
			var dadata = NormalizeThumb(list, dalad, dalad.ExeCtx, dalad.ArgCtx, OtherASM_ProgramWork.CRST);
			dadata.EntryName = "CRST";
			return dadata;
		}

		/// <summary>
		/// Builds the memory-protect routine for one task. It checks the address in the task's
		/// address register against the allowed ranges of task.Range; when none matches, it writes
		/// fixed status values and zeroes the address register. Every exit except the
		/// extended-range return meets at the BeforeSpAdd label. Label names include
		/// task.ToString(), so routines for differently named tasks do not share labels.
		/// </summary>
		public IDAOtherASMData ToMemoryProtect(string filename, DALadExeContext exectx, MemoryProtectTask task)
		{
			DALad dalad = new DALad(null);
			dalad.ExeCtx = exectx.Clone();
			dalad.ArgCtx = new DALadArgContext();
			var list = new List<DAThumb>();
			DAThumb assem = null;

			var dev = App.MC.Pro.Device;
			var da = (DASystem)App.DAS;
			var table = da.ValueMap.Addresses[task.Range];
			var assure = da.ValueMap.Addresses[Enum_IValBaseType.PNT];
			var inputs = da.ValueMap.Addresses[Enum_IValBaseType.INP];
			var ir = dev.Vals.FirstOrDefault(_val => _val.E == task.Range);
			int irsize = ir.DefaultDataType.SizeOf;
			int basn = 2;
			int mul = dev.IsRT1061 ? 1 : 4; // 看AdvImg是否为4倍
			string ra = "r" + task.RiAddress;
			string rt = "r" + task.RiTempory;
			string label_am = $".{task}_OutOfRange";
			string label_bsp = $".{task}_BeforeSpAdd";
			// Devices without the IsRT1061 flag store BOOL elements in 4 bytes, matching their mul
			// of 4.
			if (!dev.IsRT1061 && ir.DefaultDataType.E == Enum_IValDataType.BOOL) { irsize = 4; }

			// CAN module output check: when the word loaded from the input area is zero, control
			// goes to the OutputDisabled block near the end.
			if (task.IsCANModuleOutput)
			{
				string label_nooutput = $".{task}_OutputDisabled";
				assem = new DALoadMemory(rt, (uint)(inputs.Address + 8000 * mul), Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rt);
				assem.Operands.Add(label_nooutput);
				list.Add(assem);
			}

			if (!task.IsNotAssertAddress)
			{
				// Unsigned in-range test: ra below table.Address, or at or after table.Address +
				// Count × irsize, is out of range; otherwise the B below skips to BeforeSpAdd.
				// With Count 100 and irsize 2, the accepted addresses are Address through Address
				// + 199.
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rt);
				assem.Operands.Add($"#{table.Address}");
				list.Add(assem);
				assem = new DANamedInst("bltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(ra);
				assem.Operands.Add(rt);
				assem.Operands.Add(label_am);
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rt);
				assem.Operands.Add($"#{(uint)(table.Address + ir.Count * irsize)}");
				list.Add(assem);
				assem = new DANamedInst("bgeu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(ra);
				assem.Operands.Add(rt);
				assem.Operands.Add(label_am);
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(label_bsp);
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(label_am);
				list.Add(assem);

				// Outside the main range, the extended range [AddressEx, AddressEx + ECount ×
				// irsize) is tried, and an address inside it returns directly with BX lr.
				if (ir.HasEx)
				{
					string label_am2 = $".{task}_OutOfExRange";
					assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(rt);
					assem.Operands.Add($"#{table.AddressEx}");
					list.Add(assem);
					assem = new DANamedInst("bltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(ra);
					assem.Operands.Add(rt);
					assem.Operands.Add(label_am2);
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(rt);
					assem.Operands.Add($"#{(uint)(table.AddressEx + ir.ECount * irsize)}");
					list.Add(assem);
					assem = new DANamedInst("bgeu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(ra);
					assem.Operands.Add(rt);
					assem.Operands.Add(label_am2);
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.BX, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add("lr");
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(label_am2);
					list.Add(assem);
				}
				else if (task.Range == Enum_IValBaseType.Int)
				{
					// Int ranges without an extension get a fixed-size window above AddressEx,
					// checked the same way.
					string label_am2 = $".{task}_OutOf32Range";
					assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(rt);
					assem.Operands.Add($"#{table.AddressEx}");
					list.Add(assem);
					assem = new DANamedInst("bltu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(ra);
					assem.Operands.Add(rt);
					assem.Operands.Add(label_am2);
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(rt);
					assem.Operands.Add($"#{(table.AddressEx + 224)}");
					list.Add(assem);
					assem = new DANamedInst("bgeu", Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(ra);
					assem.Operands.Add(rt);
					assem.Operands.Add(label_am2);
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.BX, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add("lr");
					list.Add(assem);
					assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
					assem.Operands.Add(label_am2);
					list.Add(assem);
				}

				// Reached only when no range matched: fixed values are written to status locations
				// and the address register is set to 0.
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rt);
				assem.Operands.Add($"#1");
				list.Add(assem);
				var assem3 = new DASaveMemory(ra, (uint)(inputs.Address + 8173 * mul), Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem3.ValueRegistor = rt;
				list.Add(assem3);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rt);
				assem.Operands.Add($"#1");
				list.Add(assem);
				assem3 = new DASaveMemory(ra, (uint)(inputs.Address + 8174 * mul), Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem3.ValueRegistor = rt;
				list.Add(assem3);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rt);
				assem.Operands.Add($"#123");
				list.Add(assem);
				assem3 = new DASaveMemory(ra, (uint)(assure.Address + 8176 * basn), Enum_DAThumb_Size.H, Enum_DAThumb_Condition.None);
				assem3.ValueRegistor = rt;
				list.Add(assem3);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(ra);
				assem.Operands.Add($"#0");
				list.Add(assem);
			}
			// Valid addresses, and the case where address checks are turned off, end up at
			// BeforeSpAdd.
			assem = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(label_bsp);
			list.Add(assem);

			if (task.IsCANModuleOutput)
			{
				string label_nooutput = $".{task}_OutputDisabled";
				assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(label_nooutput);
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(rt);
				assem.Operands.Add($"#124");
				list.Add(assem);
				var assem3 = new DASaveMemory(ra, (uint)(assure.Address + 8176 * basn), Enum_DAThumb_Size.H, Enum_DAThumb_Condition.None);
				assem3.ValueRegistor = rt;
				list.Add(assem3);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(ra);
				assem.Operands.Add($"#0");
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add(label_bsp);
				list.Add(assem);
			}

			assem = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add(label_bsp);
			list.Add(assem);
			// Normalized with the MemoryProtect work kind, which leaves prog_exec unchanged.
			var dadata = NormalizeThumb(list, dalad, dalad.ExeCtx, dalad.ArgCtx, OtherASM_ProgramWork.MemoryProtect);
			dadata.EntryName = task.ToString();
			return dadata;
		}

		/// <summary>
		/// Builds IST_ClearState. For each of the two ranges with a non-negative start, r10 gets
		/// the BMV address of the first element, scaled by mul, and r11 the count, before _bitrst
		/// is called; a negative start skips that range. For a start of 16 with mul 4, the address
		/// is base + 64.
		/// </summary>
		public IDAOtherASMData ToISTClearState(string filename, DALadExeContext exectx, int ro_start, int ro_count, int at_start, int at_count)
		{
			DALad dalad = new DALad(null);
			dalad.ExeCtx = exectx.Clone();
			dalad.ArgCtx = new DALadArgContext();
			var list = new List<DAThumb>();
			var da = (DASystem)App.DAS;
			DAThumb assem;

			var dev = App.MC.Pro.Device;
			var bmvoad = da.ValueMap.Addresses[Enum_IValBaseType.BMV];
			int mul = dev.IsRT1061 ? 1 : 4;

			assem = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("{lr}");
			list.Add(assem);
			if (ro_start >= 0)
			{
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r10");
				assem.Operands.Add($"#{(uint)(bmvoad.Address + (ro_start * mul))}");
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r11");
				assem.Operands.Add($"#{ro_count}");
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("_bitrst");
				list.Add(assem);
			}
			if (at_start >= 0)
			{
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r10");
				assem.Operands.Add($"#{(uint)(bmvoad.Address + (at_start * mul))}");
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r11");
				assem.Operands.Add($"#{at_count}");
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("_bitrst");
				list.Add(assem);
			}
			assem = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("{pc}");
			list.Add(assem);
			var dadata = NormalizeThumb(list, dalad, dalad.ExeCtx, dalad.ArgCtx, OtherASM_ProgramWork.IST_ClearState);
			dadata.EntryName = "IST_ClearState";
			return dadata;
		}
		/// <summary>
		/// Works like ToISTClearState for a single range in the BQV area.
		/// </summary>
		public IDAOtherASMData ToISTClearOutput(string filename, DALadExeContext exectx, int y_start, int y_count)
		{
			DALad dalad = new DALad(null);
			dalad.ExeCtx = exectx.Clone();
			dalad.ArgCtx = new DALadArgContext();
			var list = new List<DAThumb>();
			var da = (DASystem)App.DAS;
			DAThumb assem;

			var dev = App.MC.Pro.Device;
			var bqvoad = da.ValueMap.Addresses[Enum_IValBaseType.BQV];
			int mul = dev.IsRT1061 ? 1 : 4;

			assem = new DAThumb(Enum_DAThumb.PUSH, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("{lr}");
			list.Add(assem);
			if (y_start >= 0)
			{
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r10");
				assem.Operands.Add($"#{(uint)(bqvoad.Address + (y_start * mul))}");
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("r11");
				assem.Operands.Add($"#{y_count}");
				list.Add(assem);
				assem = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
				assem.Operands.Add("_bitrst");
				list.Add(assem);
			}
			assem = new DAThumb(Enum_DAThumb.POP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
			assem.Operands.Add("{pc}");
			list.Add(assem);
			var dadata = NormalizeThumb(list, dalad, dalad.ExeCtx, dalad.ArgCtx, OtherASM_ProgramWork.IST_ClearOutput);
			dadata.EntryName = "IST_ClearOutput";
			return dadata;
		}
		

		/// <summary>
		/// Writes nothing and reports success, while the matching read reports the tag as
		/// unhandled.
		/// </summary>
		public bool DASM_DataWrite_WordZoneIndics(DADMemoryStream disasmdata, DALadExeContext exectx)
		{
			return true;
		}
		public bool DASM_DataRead_WordZoneIndics(DADMemoryStream disasmdata, DALad dalad, DALadExeContext exectx, DALadArgContext argctx)
		{
			return false;
		}

		/// <summary>
		/// Writes the tag bytes 6 and 1, then an 8-byte mask of the registers the exec program
		/// keeps for its callee, where register rN sets bit N. Names that are empty, "ra", not
		/// starting with "r", non-numeric, or outside 2..63 are skipped. For r8 and r9 the mask is
		/// 0x300. With no exec program, nothing is written.
		/// </summary>
		public bool DASM_DataWrite_UsedRegisters(DADMemoryStream disasmdata, DALadExeContext exectx)
		{
			// 仅限于被RV32处理过的情况
			if (prog_exec == null) { return true; }
			disasmdata.WriteByte(6); disasmdata.WriteByte(1);
			ulong regs = 0ul;
			foreach (var one in prog_exec.Regs_KeepByCallee)
			{
				if (string.IsNullOrEmpty(one) || one == "ra") { continue; }
				if (!one.StartsWith("r")) { continue; }
				int i = -1;
				if (!int.TryParse(one.SafeSub(1), out i)) { continue; }
				if (i <= 1 || i >= 64) { continue; }
				regs |= (1ul << i);
			}
			// The bytes come out in BitConverter's byte order, which the reader also uses.
			foreach (var one in BitConverter.GetBytes(regs))
			{
				disasmdata.WriteByte(one);
			}
			return true;
		}
		/// <summary>
		/// Reads the 8-byte mask written above and replaces UsedRegisters with "rN" for each set
		/// bit; 0x300, for example, gives r8 and r9.
		/// </summary>
		public bool DASM_DataRead_UsedRegisters(DADMemoryStream disasmdata, DALad dalad, DALadExeContext exectx, DALadArgContext argctx)
		{
			byte[] ensures8bytes = BitConverter.GetBytes(0ul);
			for (int i = 0; i < ensures8bytes.Length; i++)
			{
				ensures8bytes[i] = disasmdata.ReadByte();
			}
			ulong regs = BitConverter.ToUInt64(ensures8bytes, 0);
			exectx.UsedRegisters.Clear();
			for (int i = 0; i < 64; i++)
			{
				if ((regs >> i & 1) > 0)
				{
					exectx.UsedRegisters.Add($"r" + i);
				}
			}
			return true;
		}

		/// <summary>
		/// Local variables are neither written nor read by this back end; both calls return false.
		/// </summary>
		public bool DASM_DataWrite_LocalVariables(DADMemoryStream disasmdata, DALadExeContext exectx)
		{
			return false;
		}
		public bool DASM_DataRead_LocalVariables(DADMemoryStream disasmdata, DALad dalad, DALadExeContext exectx, DALadArgContext argctx)
		{
			return false;
		}

		public bool DASM_DataWrite_ComAddresses_Birth(DADMemoryStream disasmdata, DALadExeContext exectx)
		{
			return true;
		}
		public bool DASM_DataRead_ComAddresses_Birth(DADMemoryStream disasmdata, DALad dalad, DALadExeContext exectx, DALadArgContext argctx)
		{
			return false;
		}

		public bool DASM_DataWrite_ComAddresses_Die(DADMemoryStream disasmdata, DALadExeContext exectx)
		{
			return true;
		}
		public bool DASM_DataRead_ComAddresses_Die(DADMemoryStream disasmdata, DALad dalad, DALadExeContext exectx, DALadArgContext argctx)
		{
			return false;
		}

		/// <summary>
		/// Packs the intcmp_invs flags into bytes with the first flag in the highest bit, draining
		/// the queue; a final partial byte is shifted left so its flags also start at bit 7. For
		/// flags true, false, true: y = 0b101 and n = 3, shifted by 5, giving 0xA0. It then writes
		/// the tag 6, 128, the byte count and the bytes.
		/// </summary>
		public bool DASM_DataWrite_OtherAux(DADMemoryStream disasmdata, DALadExeContext exectx)
		{
			// 暂时只存储了INT对比的符号方向
			var list = new List<byte>();
			byte y = 0, b = 0, n = 0;
			// Each flag shifts the byte left and sets the low bit when true, so earlier flags end
			// up in higher bits.
			while (intcmp_invs.Count() > 0)
			{
				bool one = intcmp_invs.Dequeue();
				n++; y <<= 1;
				if (one) { y |= 1; }
				if (n >= 8)
				{
					list.Add(y);
					y = 0; n = 0;
				}
			}
			if (n > 0)
			{
				// Pads the last byte from the right, keeping the first flag of the group at bit 7.
				y <<= (8 - n);
				list.Add(y);
			}
			disasmdata.WriteByte(6); disasmdata.WriteByte(128);
			disasmdata.WriteNumber(list.Count());
			foreach (var one in list)
			{
				disasmdata.WriteByte(one);
			}
			return true;
		}
		/// <summary>
		/// Handles only tag 6/128: it rebuilds intcmp_invs from bit 7 down in each byte. Padding
		/// bits come back as false entries, so the restored queue holds eight entries per byte;
		/// 0xA0, for example, gives true, false, true followed by five false.
		/// </summary>
		public bool DASM_DataRead_OtherAux(DADMemoryStream disasmdata, DALad dalad, DALadExeContext exectx, DALadArgContext argctx, byte code, byte subcode)
		{
			if (code == 6 && subcode == 128)
			{
				int i = disasmdata.ReadNumber();
				intcmp_invs.Clear();
				while (i-- > 0)
				{
					byte y = disasmdata.ReadByte();
					// Reads bits from highest to lowest, the reverse of the writer's shifting, so
					// the flags come back in their original order.
					for (int o = 7; o >= 0; o--)
					{
						intcmp_invs.Enqueue((y >> o & 1) != 0);
					}
				}
				return true;
			}
			return false;
		}
	}
}
