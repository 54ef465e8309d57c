/*
 * Emits Thumb instruction rows (DAThumb) for ladder blocks into a caller-owned list, appending
 * each row built here through exectx.Add so the context sees them in order. BuildThumbAnd
 * evaluates an area unit into a scratch register and ANDs it into the caller's result register.
 * BuildThumbEnd pops a callee's argument memory after a call, and BuildThumbReset walks the block
 * tree to emit units again. BuildThumbEx expands shift and serial units using the registers of its
 * input tasks, and the remaining helpers move or load values into registers. Register use is
 * bracketed by UsingRegisterBegin/UsingRegisterEnd pairs, and labels come from the shared
 * exectx.UsedLabels counter.
 */
namespace Draverio.Core.DirectlyAsse.Ladders
{
	using Draverio.Common.Programs.Ladders;
	using Draverio.Core.DirectlyAsse.Assemblies;
	using Draverio.Core.DirectlyAsse.STs;
	using Draverio.Core.Programs.Ladders;
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	using App = Draverio.Common.App;

	public partial class DALadBlock
	{
		#region Build Asse Thumb

		/// <summary>
		/// Only the four area unit kinds emit anything; for every other seemtype the method adds no
		/// rows.
		/// </summary>
		public static void BuildThumbAnd(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, Enum_ILadUnitType seemtype)
		{
			var device = App.MC.Pro.Device.Cpu;
			var crtLib = App.MC.Pro.CreatingLibrary;

			if (seemtype == Enum_ILadUnitType.AreaTimer || seemtype == Enum_ILadUnitType.AreaLimit
				|| seemtype == Enum_ILadUnitType.AreaTimer_IsCallFunc || seemtype == Enum_ILadUnitType.AreaLimit_IsCallFunc)
			{
				// A scratch register is reserved here and its index is parsed from the returned
				// name, so the nested builds below write into it instead of into the caller's
				// register.
				var result = exectx.UsingRegisterBegin_FreeFirst(list);
				var ridx = int.Parse(result.SafeSub(1));

				// The task is cloned so the caller's exetask keeps its RID and labels; the clone
				// points at the scratch register and has cleared labels.
				var tsk = exetask.Clone();
				tsk.RID = ridx;
				tsk.TrueLabel = string.Empty;
				tsk.FalseLabel = string.Empty;

				// The first build uses the enum's zero value; the timer, limit and call-function
				// variants then add P, N or AreaPulse builds on the same clone.
				BuildThumb(list, exectx, tsk, one, default(Enum_ILadUnitType));

				if (seemtype == Enum_ILadUnitType.AreaTimer || seemtype == Enum_ILadUnitType.AreaTimer_IsCallFunc)
				{
					BuildThumb(list, exectx, tsk, one, Enum_ILadUnitType.P);
				}
				if (seemtype == Enum_ILadUnitType.AreaLimit || seemtype == Enum_ILadUnitType.AreaLimit_IsCallFunc)
				{
					BuildThumb(list, exectx, tsk, one, Enum_ILadUnitType.N);
				}
				if (seemtype == Enum_ILadUnitType.AreaTimer_IsCallFunc || seemtype == Enum_ILadUnitType.AreaLimit_IsCallFunc)
				{
					BuildThumb(list, exectx, tsk, one, Enum_ILadUnitType.AreaPulse);
				}

				// Combines the scratch result into the caller's register, so with exetask.RID 2
				// and result "r5" the row is "AND r2, r2, r5".
				var row = new DAThumb(Enum_DAThumb.AND);
				row.Operands.Add("r" + exetask.RID);
				row.Operands.Add("r" + exetask.RID);
				row.Operands.Add(result);
				exectx.Add(list, row);

				// The scratch register is released only after the AND, because the AND still reads
				// it.
				exectx.UsingRegisterEnd(list, result);
			}
		}
		/// <summary>
		/// For CALL or CALLP, looks up the callee's argument context and pops its MemoryOccupied
		/// from the stack; a size of zero emits nothing, and any other unit type is ignored.
		/// </summary>
		public static void BuildThumbEnd(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, ILadUnit one, Enum_ILadUnitType seemtype)
		{
			if (seemtype == Enum_ILadUnitType.CALL || seemtype == Enum_ILadUnitType.CALLP)
			{
				if (one.Type is ILadUnitTypeCallOrAtch)
				{
					var t_Called = ((ILadUnitTypeCallOrAtch)one.Type).Called;
					var t_ArgCtx = ((DASystem)App.DAS).GetOrCreate(t_Called).ArgCtx;
					if (t_ArgCtx.MemoryOccupied > 0)
					{
						// 清空输入参数
						exectx.StackPop(list, t_ArgCtx.MemoryOccupied);
					}
				}
			}
			// Same pop for callees reached through the library call interface.
			if (seemtype == Enum_ILadUnitType.CALL || seemtype == Enum_ILadUnitType.CALLP)
			{
				if (one.Type is ILadUnitTypeCallOrAtchLib)
				{
					var t_Called = ((ILadUnitTypeCallOrAtchLib)one.Type).Called;
					var t_ArgCtx = ((DASystem)App.DAS).GetOrCreate(t_Called).ArgCtx;
					if (t_ArgCtx.MemoryOccupied > 0)
					{
						// 清空输入参数
						exectx.StackPop(list, t_ArgCtx.MemoryOccupied);
					}
				}
			}
		}

		/// <summary>
		/// A single-unit block emits its unit again only when ResetWhileConditionFalse is set and
		/// the unit is none of the excluded types; if one is null every inequality holds, so
		/// BuildThumb receives Enum_ILadUnitType.NULL.
		/// </summary>
		public void BuildThumbReset(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask)
		{
			if (this.E == Enum_DALadBlock.One)
			{
				if ((flags & Enum_DALadBlock_Flags.ResetWhileConditionFalse) != 0)
				{
					if (one?.Type?.E != Enum_ILadUnitType.C
					 && one?.Type?.E != Enum_ILadUnitType.ST
					 && one?.Type?.E != Enum_ILadUnitType.SF
					 && one?.Type?.E != Enum_ILadUnitType.MaxNumIs
					 && one?.Type?.E != Enum_ILadUnitType.MinNumIs
					 && one?.Type?.E != Enum_ILadUnitType.DestNum
					 && one?.Type?.E != Enum_ILadUnitType.SET
					 && one?.Type?.E != Enum_ILadUnitType.RST)
					{
						BuildThumb(list, exectx, exetask, one, one?.Type?.E ?? Enum_ILadUnitType.NULL);
					}
				}
			}
			else
			{
				// Composite blocks pass the reset down depth-first, in the order of items.
				foreach (var item in items)
				{
					item.BuildThumbReset(list, exectx, exetask);
				}
			}
		}

		/// <summary>
		/// 生成程序块 Thumb
		/// </summary>
		public void BuildThumbEx(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, IList<DALadExeTask> inputtasks)
		{
			DAThumb row = null;

			// A null unit or a type with no case matches nothing, so no rows are emitted.
			switch (one?.Type?.E)
			{
			// 低位循环移动
			case Enum_ILadUnitType.ShiftLeft:
				{
					// Input-argument register 0 holds the unit's first operand; reserving it
					// before the load and releasing it after the save keeps other code from
					// reusing it in between.
					var ri_All = exectx.InputArgs.RI(0);
					var reg_All = "r" + ri_All;

					exectx.UsingRegisterBegin(list, reg_All);
					BuildThumbLoad(list, exectx, this.one[0], ri_All);
					// Clears in the loaded value the bits set in inputtasks[1]'s register, then
					// ORs the remainder into inputtasks[0]'s register, which is what gets saved.
					exectx.BIC(list, reg_All, reg_All, "r" + inputtasks[1].RID);

					row = new DAThumb(Enum_DAThumb.ORR);
					row.Operands.Add("r" + inputtasks[0].RID);
					row.Operands.Add("r" + inputtasks[0].RID);
					row.Operands.Add(reg_All);
					exectx.Add(list, row);

					BuildThumbSave(list, exectx, this.one[0], ri_All, inputtasks[0].RID);
					exectx.UsingRegisterEnd(list, reg_All);
				}
				break;
			// 算术左移
			case Enum_ILadUnitType.ShiftLeft1:
				{
					var ri_All = exectx.InputArgs.RI(0);
					var reg_All = "r" + ri_All;

					exectx.UsingRegisterBegin(list, reg_All);
					BuildThumbLoad(list, exectx, this.one[0], ri_All);

					// Here the order is reversed: the OR must read inputtasks[0]'s register before
					// the BIC below overwrites it with reg_All cleared by the inputtasks[1] mask.
					row = new DAThumb(Enum_DAThumb.ORR);
					row.Operands.Add(reg_All);
					row.Operands.Add(reg_All);
					row.Operands.Add("r" + inputtasks[0].RID);
					exectx.Add(list, row);

					exectx.BIC(list, "r" + inputtasks[0].RID, reg_All, "r" + inputtasks[1].RID);

					BuildThumbSave(list, exectx, this.one[0], ri_All, inputtasks[0].RID);
					exectx.UsingRegisterEnd(list, reg_All);
				}
				break;
			// 串行输出
			case Enum_ILadUnitType.Transmit:
				{
					// A temporary OUTC unit is created and disposed by the using block; with a
					// first operand whose Store.Idx is 3 its operands become "C3" and "K1".
					using (var left = LadUnit.Create(net as LadNet, LadUnitType.Get(Enum_ILadUnitType.OUTC)))
					{
						// Post-increment yields distinct labels: with UsedLabels at 7 these are
						// ".L7" and ".L8", and the counter ends at 9.
						var label_SkipOutput = string.Format(".L{0}", exectx.UsedLabels++);
						var label_SkipOutputEnd = string.Format(".L{0}", exectx.UsedLabels++);

						left[0].Text = $"C{this.one[0].Store.Idx}";
						left[1].Text = $"K1";

						// CBZ jumps past the BIN build when the first input's register is zero.
						row = new DAThumb(Enum_DAThumb.CBZ);
						row.Operands.Add("r" + inputtasks[0]?.ToString());
						row.Operands.Add(label_SkipOutput);
						exectx.Add(list, row);

						BuildThumb(list, exectx, inputtasks[0], this.one, Enum_ILadUnitType.BIN);

						row = new DAThumb(Enum_DAThumb.LABEL);
						row.Operands.Add(label_SkipOutput);
						exectx.Add(list, row);

						// A second, independent guard lets the second input alone decide whether
						// the OUTC build runs.
						row = new DAThumb(Enum_DAThumb.CBZ);
						row.Operands.Add("r" + inputtasks[1]?.ToString());
						row.Operands.Add(label_SkipOutputEnd);
						exectx.Add(list, row);

						BuildThumb(list, exectx, inputtasks[1], left, Enum_ILadUnitType.OUTC);

						row = new DAThumb(Enum_DAThumb.LABEL);
						row.Operands.Add(label_SkipOutputEnd);
						exectx.Add(list, row);
					}
				}
				break;
			// 串行输入
			case Enum_ILadUnitType.Received:
				{
					// Two temporary units are built: OUTC with the same "C"/"K1" operands as in
					// the transmit case, and MOV copying this unit's operand 0 into operand 1.
					using (var left = LadUnit.Create(net as LadNet, LadUnitType.Get(Enum_ILadUnitType.OUTC)))
					{
						left[0].Text = $"C{this.one[0].Store.Idx}";
						left[1].Text = $"K1";

						using (var right = LadUnit.Create(net as LadNet, LadUnitType.Get(Enum_ILadUnitType.MOV)))
						{
							var label_SkipOutput = string.Format(".L{0}", exectx.UsedLabels++);
							var label_SkipOutputEnd = string.Format(".L{0}", exectx.UsedLabels++);

							right[0].Text = this.one[1].ShowName;    // destination M
							right[1].Text = this.one[0].ShowName;    // source    R

							row = new DAThumb(Enum_DAThumb.CBZ);
							row.Operands.Add("r" + inputtasks[0]?.ToString());
							row.Operands.Add(label_SkipOutput);
							exectx.Add(list, row);

							BuildThumb(list, exectx, inputtasks[0], this.one, Enum_ILadUnitType.BCD);

							row = new DAThumb(Enum_DAThumb.LABEL);
							row.Operands.Add(label_SkipOutput);
							exectx.Add(list, row);

							row = new DAThumb(Enum_DAThumb.CBZ);
							row.Operands.Add("r" + inputtasks[1]?.ToString());
							row.Operands.Add(label_SkipOutputEnd);
							exectx.Add(list, row);

							// Under the second guard the MOV is emitted before the OUTC.
							BuildThumb(list, exectx, inputtasks[1], right, Enum_ILadUnitType.MOV);
							BuildThumb(list, exectx, inputtasks[1], left, Enum_ILadUnitType.OUTC);

							row = new DAThumb(Enum_DAThumb.LABEL);
							row.Operands.Add(label_SkipOutputEnd);
							exectx.Add(list, row);
						}
					}
				}
				break;
			// Three inputs guard three parts in turn: inputtasks[0] the BIN build, inputtasks[1]
			// the BCD build and inputtasks[2] the OUTC build, so inputtasks must hold at least
			// three entries.
			case Enum_ILadUnitType.TransmitReceived:
				{
					using (var left = LadUnit.Create(net as LadNet, LadUnitType.Get(Enum_ILadUnitType.OUTC)))
					{
						var label_SkipOutput = string.Format(".L{0}", exectx.UsedLabels++);
						var label_SkipOutputEnd = string.Format(".L{0}", exectx.UsedLabels++);
						var label_SkipOutputEnd1 = string.Format(".L{0}", exectx.UsedLabels++);

						left[0].Text = $"C{this.one[0].Store.Idx}";
						left[1].Text = $"K1";

						row = new DAThumb(Enum_DAThumb.CBZ);
						row.Operands.Add("r" + inputtasks[0]?.ToString());
						row.Operands.Add(label_SkipOutput);
						exectx.Add(list, row);

						BuildThumb(list, exectx, inputtasks[0], this.one, Enum_ILadUnitType.BIN);

						row = new DAThumb(Enum_DAThumb.LABEL);
						row.Operands.Add(label_SkipOutput);
						exectx.Add(list, row);

						row = new DAThumb(Enum_DAThumb.CBZ);
						row.Operands.Add("r" + inputtasks[1]?.ToString());
						row.Operands.Add(label_SkipOutputEnd);
						exectx.Add(list, row);

						BuildThumb(list, exectx, inputtasks[1], this.one, Enum_ILadUnitType.BCD);

						row = new DAThumb(Enum_DAThumb.LABEL);
						row.Operands.Add(label_SkipOutputEnd);
						exectx.Add(list, row);

						row = new DAThumb(Enum_DAThumb.CBZ);
						row.Operands.Add("r" + inputtasks[2]?.ToString());
						row.Operands.Add(label_SkipOutputEnd1);
						exectx.Add(list, row);

						BuildThumb(list, exectx, inputtasks[2], left, Enum_ILadUnitType.OUTC);

						row = new DAThumb(Enum_DAThumb.LABEL);
						row.Operands.Add(label_SkipOutputEnd1);
						exectx.Add(list, row);
					}
				}
				break;
			}
		}

		/// <summary>
		/// 生成函数 r 到 s 的移动指令
		/// </summary>
		/// <param name="list"></param>
		/// <param name="exectx"></param>
		/// <param name="rid"></param>
		/// <param name="sid"></param>
		public static void BuildThumbR2S(IList<DAThumb> list, DALadExeContext exectx, int rid, int sid)
		{
			// With rid 1 and sid 4 the row is "VMOV s4, r1".
			var row = new DAThumb(Enum_DAThumb.VMOV);
			row.Operands.Add("s" + sid);
			row.Operands.Add("r" + rid);
			exectx.Add(list, row);
		}

		/// <summary>
		/// 生成函数 s 到 r 的移动指令
		/// </summary>
		/// <param name="list"></param>
		/// <param name="exectx"></param>
		/// <param name="sid"></param>
		/// <param name="rid"></param>
		public static void BuildThumbS2R(IList<DAThumb> list, DALadExeContext exectx, int sid, int rid)
		{
			// Reverse direction: with sid 4 and rid 1 the row is "VMOV r1, s4".
			var row = new DAThumb(Enum_DAThumb.VMOV);
			row.Operands.Add("r" + rid);
			row.Operands.Add("s" + sid);
			exectx.Add(list, row);
		}


		/// <summary>
		/// 生成载入变量值的指令
		/// </summary>
		/// <param name="list"></param>
		/// <param name="exectx"></param>
		/// <param name="val"></param>
		/// <param name="rid"></param>
		public static void BuildThumbLoad
			(IList<DAThumb> list, DALadExeContext exectx, ILadVal val, int rid)
		{
			var reg_rx = string.Format("r{0}", rid);

			// Virtual ST values already live in a register, so loading means at most a register
			// move.
			if (val is DAStVirtualLadVal)
			{
				var t_val = (DAStVirtualLadVal)val;

				if (t_val is DAStExprVal)
				{
					var t_val_expr = (DAStExprVal)t_val;
					t_val_expr.StBlock.RegisterLoad(list, exectx, t_val_expr.ExeTask);
					// When the expression block redirects its result into rid itself, no MOV is
					// needed.
					if (t_val_expr.StBlock.RegisterRedirectRi(list, exectx, t_val_expr.ExeTask, rid))
						return;
				}
				// A MOV is added only when the registers differ: with t_val.RID 3 and rid 0 the
				// row is "MOV r0, r3", and with equal indexes nothing is emitted.
				if (rid != t_val.RID)
				{
					DAThumb row = new DAThumb(Enum_DAThumb.MOV);
					row.Operands.Add(reg_rx);
					row.Operands.Add("r" + t_val.RID);
					exectx.Add(list, row);
				}
				return;
			}

			// Argument-backed values with a special use are loaded through BuildThumbIndex with a
			// last argument of 0, and realized arguments through BuildThumbAddress.
			if (val?.Type is ILadValTypeToLadArg)
			{
				var t_arg = ((ILadValTypeToLadArg)val.Type).Arg;
				if (t_arg.SpUse != Enum_LadArgSpecialUse.None)
				{
					BuildThumbIndex(list, exectx, val, rid, 0);
					return;
				}
				if (t_arg.IsRealize)
				{
					BuildThumbAddress(list, exectx, val, rid);
					return;
				}
			}
			// Every other value, including a null one, falls through to the overload that takes
			// the value's Store.
			BuildThumbLoad(list, exectx, val?.Store, rid);
		}

		#endregion
	}
}
