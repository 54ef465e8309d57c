/*
 * Turns values and calls recovered by emulating disassembled Thumb instructions into ladder units
 * on a LadNet. BuildSave picks a unit type for a value saved to an output symbol, then passes the
 * operand symbols to BuildOne. It chooses from the value's operator, any constant second operand
 * and the output's data type. BuildPolar and BuildCallm re-run a cloned emulation from the
 * instruction after thumbindex and read arguments out of specific calls. Each path leaves its
 * result in the shared field one, so callers read one afterwards; a path that builds nothing
 * leaves one as it was.
 */
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders
{
	public partial class DALadDisasmUnit
	{
		#region Build 取值可指

		/// <summary>
		/// output is the destination symbol; datatype is the caller's type for it, which may be
		/// overridden to BOOL below. The chosen unit is built through BuildOne, with source
		/// operands first and output last.
		/// </summary>
		public void BuildSave(DADMemoryStream ms, DADAmulateValue value, DADEntry entry, LadNet net, string output, Enum_IValDataType datatype)
		{
			Enum_ILadUnitType enumunittype = Enum_ILadUnitType.NULL;
			string arg0 = null;
			string arg1 = null;
			#region
			// Forces BOOL when output analyses as a Bit access on a base whose default type is
			// BOOL, or as a Meta access; an analysis that reports an Error leaves datatype as
			// given.
			IValAna ana = MC.Pro.VS.GetAna(output);
			if (ana != null && ana.Error == null)
			{
				if (ana.Bas != null && ana.Bas.DefaultDataType?.E == Enum_IValDataType.BOOL)
				{
					if (ana.Acc != null && ana.Acc.E == Enum_IValAccessType.Bit)
					{
						datatype = Enum_IValDataType.BOOL;
					}
				}
				if (ana.Acc != null && ana.Acc.E == Enum_IValAccessType.Meta)
				{
					datatype = Enum_IValDataType.BOOL;
				}
			}
			#endregion
			// Each case only picks the unit type; operands are resolved in the second switch.
			// Items[0] and Items[1] are the operator's first and second operands.
			switch (value.EnumOper)
			{
				case Enum_DAThumb.ADD:
					#region ADD
					// Adding the constant 1 becomes an increment, INCD for DWORD and INC
					// otherwise.
					if (value.Items[1].E == Enum_DADAmulateValue.Integer && value.Items[1].Binary == 1)
					{
						if (datatype == Enum_IValDataType.DWORD)
						{
							enumunittype = Enum_ILadUnitType.INCD;
						}
						else
						{
							enumunittype = Enum_ILadUnitType.INC;
						}
					}
					else if (value.Items[1].E == Enum_DADAmulateValue.Integer && value.Items[1].Binary == 0xffffffffu)
					{
						// 0xffffffff is -1 in 32 bits, so adding it is a decrement: x + 0xffffffff
						// wraps to x - 1.
						if (datatype == Enum_IValDataType.DWORD)
						{
							enumunittype = Enum_ILadUnitType.DECD;
						}
						else
						{
							enumunittype = Enum_ILadUnitType.DEC;
						}
					}
					else if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.ADDD;
					else enumunittype = Enum_ILadUnitType.ADD;
					break;
				#endregion
				case Enum_DAThumb.SUB:
					#region SUB
					// Subtracting the constant 1 is a decrement; any other SUB keeps the SUB or
					// SUBD form.
					if (value.Items[1].E == Enum_DADAmulateValue.Integer && value.Items[1].Binary == 1)
					{
						if (datatype == Enum_IValDataType.DWORD)
						{
							enumunittype = Enum_ILadUnitType.DECD;
						}
						else
						{
							enumunittype = Enum_ILadUnitType.DEC;
						}
					}
					else if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.SUBD;
					else enumunittype = Enum_ILadUnitType.SUB;
					break;
				#endregion
				case Enum_DAThumb.MUL:
					#region MUL
					// Point units multiply as MULP; every other datatype maps to MULD.
					if (this.IsUnitOf(Enum_IValDataType.Point)) enumunittype = Enum_ILadUnitType.MULP;
					else if (datatype == Enum_IValDataType.Double) enumunittype = Enum_ILadUnitType.MULD;
					else enumunittype = Enum_ILadUnitType.MULD;
					break;
				#endregion
				case Enum_DAThumb.SDIV:
					#region SDIV
					if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.DIVD;
					else enumunittype = Enum_ILadUnitType.DIV;
					break;
				#endregion
				case Enum_DAThumb.AND:
					#region AND
					// A BOOL output, or one that cannot hold datatype, turns AND into SETB when
					// the output can be BOOL; otherwise the exception stops the build.
					if (datatype == Enum_IValDataType.BOOL || !this.CanAsDataType(net, output, datatype))
					{
						if (this.CanAsDataType(net, output, Enum_IValDataType.BOOL)) enumunittype = Enum_ILadUnitType.SETB;
						else throw new Exception(string.Format("{0}不能作为AND指令（类型{1}）的输出使用。", output, datatype));
					}
					else if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.ANDD;
					else enumunittype = Enum_ILadUnitType.ANDW;
					break;
				#endregion
				case Enum_DAThumb.ORR:
					#region OR
					if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.ORD;
					else enumunittype = Enum_ILadUnitType.ORW;
					break;
				#endregion
				case Enum_DAThumb.EOR:
					#region EOR
					// XOR with all ones flips every bit, e.g. 0x0000000F ^ 0xFFFFFFFF =
					// 0xFFFFFFF0, so it maps to NEG or NEGD, the same units MVN maps to below.
					if (value.Items[1].E == Enum_DADAmulateValue.Integer && value.Items[1].Binary == 0xfffffffful)
					{
						if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.NEGD;
						else enumunittype = Enum_ILadUnitType.NEG;
					}
					else
					{
						if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.XORD;
						else enumunittype = Enum_ILadUnitType.XORW;
					}
					break;
				#endregion
				case Enum_DAThumb.LSL:
					#region LSL
					if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.SHLD;
					else enumunittype = Enum_ILadUnitType.SHL;
					break;
				#endregion
				case Enum_DAThumb.LSR:
					#region LSR
					// A right shift of a CLZ result becomes a single CLZ unit when the CLZ operand
					// resolves to the output symbol itself. The break leaves the switch with CLZ
					// chosen; any other case stays a shift.
					if (value.Items[0].EnumOper == Enum_DAThumb.CLZ)
					{
						arg0 = this.GetValueSymbol(0, value.Items[0].Items[0], entry, net, Enum_IValDataType.BOOL);
						if (output.Equals(arg0))
						{
							enumunittype = Enum_ILadUnitType.CLZ;
							break;
						}
					}
					if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.SHRD;
					else enumunittype = Enum_ILadUnitType.SHR;
					break;
				#endregion
				case Enum_DAThumb.MVN:
					#region MVN
					if (datatype == Enum_IValDataType.DWORD) enumunittype = Enum_ILadUnitType.NEGD;
					else enumunittype = Enum_ILadUnitType.NEG;
					break;
				#endregion
				// These operators choose no unit here, so they fall to the BOOL or move defaults
				// below.
				case Enum_DAThumb.ADC:
				case Enum_DAThumb.SBC:
				case Enum_DAThumb.RSB:
				case Enum_DAThumb.UDIV:
				case Enum_DAThumb.ORN:
				case Enum_DAThumb.BIC:
				case Enum_DAThumb.ASR:
					break;
				default: break;
			}
			// Reached only with no unit chosen: a BOOL output written with constant 0 is RST, with
			// 1 is SET, and with anything else is SETB.
			if (enumunittype == Enum_ILadUnitType.NULL && datatype == Enum_IValDataType.BOOL)
			{
				#region
				if (value.E == Enum_DADAmulateValue.Integer && value.Binary == 0)
				{
					enumunittype = Enum_ILadUnitType.RST;
				}
				else if (value.E == Enum_DADAmulateValue.Integer && value.Binary == 1)
				{
					enumunittype = Enum_ILadUnitType.SET;
				}
				else enumunittype = Enum_ILadUnitType.SETB;
				#endregion
			}
			// Anything still unchosen is a plain move, with Point taking precedence over DWORD.
			if (enumunittype == Enum_ILadUnitType.NULL)
			{
				#region
				if (this.IsUnitOf(Enum_IValDataType.Point))
				{
					enumunittype = Enum_ILadUnitType.MOVP;
				}
				else if (datatype == Enum_IValDataType.DWORD)
				{
					enumunittype = Enum_ILadUnitType.MOVD;
				}
				else enumunittype = Enum_ILadUnitType.MOV;
				#endregion
			}
			// BuildOne fills unit slots in argument order, so each case passes sources before
			// output.
			switch (enumunittype)
			{
				case Enum_ILadUnitType.SETB:
				case Enum_ILadUnitType.CLZ:
					#region
					// SETB and CLZ take only the output.
					this.BuildOne(net, enumunittype, output);
					break;
				#endregion
				case Enum_ILadUnitType.SET:
				case Enum_ILadUnitType.RST:
					#region
					// SET and RST get the output and the literal K1.
					this.BuildOne(net, enumunittype, output, "K1");
					break;
				#endregion
				case Enum_ILadUnitType.MOVD:
				case Enum_ILadUnitType.MOV:
					// A move copies the whole value rather than one operand, so value itself is
					// resolved.
					arg0 = this.GetValueSymbol(0, value, entry, net, datatype);
					this.BuildOne(net, enumunittype, arg0, output);
					break;
				case Enum_ILadUnitType.MOVP:
					#region
					// datatype is switched to Point so the source symbol resolves as a point.
					datatype = Enum_IValDataType.Point;
					arg0 = this.GetValueSymbol(0, value, entry, net, datatype);
					this.BuildOne(net, enumunittype, arg0, output);
					break;
				#endregion
				case Enum_ILadUnitType.NEG:
				case Enum_ILadUnitType.NEGD:
				case Enum_ILadUnitType.INCD:
				case Enum_ILadUnitType.INC:
				case Enum_ILadUnitType.DECD:
				case Enum_ILadUnitType.DEC:
					#region
					// Unary forms take only the first operand; any constant second operand, such
					// as 1 or all ones, is implied by the unit type.
					arg0 = this.GetValueSymbol(0, value.Items[0], entry, net, datatype);
					this.BuildOne(net, enumunittype, arg0, output);
					break;
				#endregion
				case Enum_ILadUnitType.MULP:
					// A point multiply resolves both operands as Double, whatever datatype is.
					arg0 = this.GetValueSymbol(0, value.Items[0], entry, net, Enum_IValDataType.Double);
					arg1 = this.GetValueSymbol(1, value.Items[1], entry, net, Enum_IValDataType.Double);
					this.BuildOne(net, enumunittype, arg0, arg1, output);
					break;
				case Enum_ILadUnitType.ANDD:
				case Enum_ILadUnitType.ANDW:
				case Enum_ILadUnitType.ORD:
				case Enum_ILadUnitType.ORW:
				case Enum_ILadUnitType.XORD:
				case Enum_ILadUnitType.XORW:
					#region
					arg0 = this.GetValueSymbol(0, value.Items[0], entry, net, datatype);
					arg1 = this.GetValueSymbol(1, value.Items[1], entry, net, datatype);
					// XORW needs arg0, arg1 and output all usable as Double, and XORD needs all
					// three usable as DWORD. If one is not, the output gets SETB when it can be
					// BOOL; otherwise no unit is built and one keeps its earlier value.
					if (enumunittype == Enum_ILadUnitType.XORW)
					{
						if (!this.CanAsDataType(net, arg0, Enum_IValDataType.Double) ||
							!this.CanAsDataType(net, arg1, Enum_IValDataType.Double) ||
							!this.CanAsDataType(net, output, Enum_IValDataType.Double))
						{
							if (!this.CanAsDataType(net, output, Enum_IValDataType.BOOL)) break;
							this.BuildOne(net, Enum_ILadUnitType.SETB, output);
							break;
						}
					}
					if (enumunittype == Enum_ILadUnitType.XORD)
					{
						if (!this.CanAsDataType(net, arg0, Enum_IValDataType.DWORD) ||
							!this.CanAsDataType(net, arg1, Enum_IValDataType.DWORD) ||
							!this.CanAsDataType(net, output, Enum_IValDataType.DWORD))
						{
							if (!this.CanAsDataType(net, output, Enum_IValDataType.BOOL)) break;
							this.BuildOne(net, Enum_ILadUnitType.SETB, output);
							break;
						}
					}
					// True when name starts with S in any case and what SafeSub(1) returns parses
					// as an int.
					Func<string, bool> hasana = (name) =>
					{
						int sep = 0;
						if (string.IsNullOrEmpty(name)) return false;
						if (!name.StartsWith("S", StringComparison.CurrentCultureIgnoreCase)) return false;
						if (!int.TryParse(name.SafeSub(1), out sep)) return false;
						return true;
					};
					// An operand that resolved to an empty symbol, or one that matches hasana,
					// reduces the logic op to SETB on the output.
					if (string.IsNullOrEmpty(arg0) || string.IsNullOrEmpty(arg1))
					{
						this.BuildOne(net, Enum_ILadUnitType.SETB, output);
						break;
					}
					if (hasana(arg0) || hasana(arg1))
					{
						this.BuildOne(net, Enum_ILadUnitType.SETB, output);
						break;
					}
					this.BuildOne(net, enumunittype, arg0, arg1, output);
					break;
				#endregion
				case Enum_ILadUnitType.ADDD:
				case Enum_ILadUnitType.ADD:
				case Enum_ILadUnitType.SUBD:
				case Enum_ILadUnitType.SUB:
				case Enum_ILadUnitType.MULD:
				case Enum_ILadUnitType.DIVD:
				case Enum_ILadUnitType.DIV:
				case Enum_ILadUnitType.SHLD:
				case Enum_ILadUnitType.SHL:
				case Enum_ILadUnitType.SHRD:
				case Enum_ILadUnitType.SHR:
					#region
					// Binary arithmetic and shifts resolve both operands with the output's
					// datatype.
					arg0 = this.GetValueSymbol(0, value.Items[0], entry, net, datatype);
					arg1 = this.GetValueSymbol(1, value.Items[1], entry, net, datatype);
					this.BuildOne(net, enumunittype, arg0, arg1, output);
					break;
				#endregion
				default: break;
			}
		}

		/// <summary>
		/// Creates a unit of the given type on net and fills its slots in order from arguments;
		/// extra arguments are ignored and slots past the end keep their defaults. The new unit
		/// replaces one, takes plsid only when IsPlsId holds, and is then repaired, rebuilt and
		/// loaded into its Ex, in that order.
		/// </summary>
		public void BuildOne(LadNet net, Enum_ILadUnitType enumunittype, params string[] arguments)
		{
			LadUnitType type = LadUnitType.Get(enumunittype);
			LadUnit one = LadUnit.Create(net, type);
			for (int i = 0; i < one.Count; i++)
			{
				if (i >= arguments.Length) break;
				one[i].Text = arguments[i];
			}
			this.one = one;
			if (this.IsPlsId()) this.one.PlsId = this.plsid;
			this.one.AnothorRepair();
			this.one.Rebuild();
			this.one.Ex?.Load(this.one);
		}

		/// <summary>
		/// Works on a clone with this unit's Spi, so the caller's emulator keeps its state. Builds
		/// enumunittype from the first call that resolves to _CI_POLYLINEI or _CI_POLYLINEF.
		/// </summary>
		public void BuildPolar(DADEntry entry, DADAmulate amulate, LadNet net, Enum_ILadUnitType enumunittype)
		{
			amulate = amulate.Clone();
			amulate.Spi = this.Spi;
			// Emulation starts at thumbindex + 1 and runs with thumbcount; only the Call actions
			// are used below, each resolved by its Items[0] as the call target name.
			List<DADAmulateAction> actions = amulate.Amulate(entry, this.thumbindex + 1, this.thumbcount);
			var savevalues = actions.Where((_action) => { return _action.E == Enum_DADAmulateAction.Save; }).ToList();
			var loadvalues = actions.Where((_action) => { return _action.E == Enum_DADAmulateAction.Load; }).ToList();
			var savecalls = actions.Where((_action) => { return _action.E == Enum_DADAmulateAction.Call; }).ToList();
			var savecallnames = savecalls.Select((_action) => { return GetAddressSymbol(-1, _action.Items[0], entry, net); }).ToList();
			List<string> values = new List<string>();
			for (int i = 0; i < savecallnames.Count(); i++)
			{
				var n = savecallnames[i];
				var m = savecalls[i];
				string o = null;
				// The third call item, Items[2], is read as Double and becomes the single argument
				// of the unit; plsid is then copied whether or not IsPlsId holds. A matching name
				// with two or fewer items is skipped, and with no match nothing is built.
				if (n == "_CI_POLYLINEI" || n == "_CI_POLYLINEF")
				{
					if (m.Items.Count() > 2)
					{
						o = this.GetValueSymbol(0, m.Items[2], entry, net, Enum_IValDataType.Double);
						this.BuildOne(net, enumunittype, o);
						if (this.one != null) this.one.PlsId = this.plsid;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Builds a CALLM unit for callname, using the real unit type GetReal returns for that name
		/// so the parameter slots and their types follow that call.
		/// </summary>
		public void BuildCallm(DADEntry entry, DADAmulate amulate, LadNet net, string callname)
		{
			LadUnitType type = LadUnitType.Get(Enum_ILadUnitType.CALLM);
			type = type.GetReal(callname) as LadUnitType;
			amulate = amulate.Clone();
			amulate.Spi = this.Spi;
			List<DADAmulateAction> actions = amulate.Amulate(entry, this.thumbindex + 1, this.thumbcount);
			var savevalues = actions.Where((_action) => { return _action.E == Enum_DADAmulateAction.Save; }).ToList();
			var loadvalues = actions.Where((_action) => { return _action.E == Enum_DADAmulateAction.Load; }).ToList();
			var savecalls = actions.Where((_action) => { return _action.E == Enum_DADAmulateAction.Call; }).ToList();
			var savecallnames = savecalls.Select((_action) => { return GetAddressSymbol(-1, _action.Items[0], entry, net); }).ToList();
			List<string> values = new List<string>();
			// _callm is preferred over _callm8; with neither, nothing is built and one is
			// unchanged.
			int index = savecallnames.IndexOf("_callm");
			if (index < 0) index = savecallnames.IndexOf("_callm8");
			if (index < 0) return;
			var call = savecalls[index];
			var ctype = type.CTypeFinal;
			// Unit slot i takes call item i + 1, resolved with slot i's parameter type from
			// CTypeFinal; e.g. slot 1 reads Items[2]. A null parameter type ends the list early.
			for (int i = 1; i < type.Count; i++)
			{
				var cpara = ctype[i];
				if (cpara == null) break;
				var value = this.GetValueSymbol(i, call.Items[i + 1], entry, net, cpara);
				values.Add(value);
			}
			// Slot 0 holds callname and slots 1 onward take the resolved values in order. Unlike
			// BuildOne, this path sets no PlsId and does not call AnothorRepair, Rebuild or
			// Ex.Load.
			var onenew = LadUnit.Create(net, type);
			for (int i = 1; i < onenew.Count; i++)
			{
				if (i - 1 >= values.Count()) break;
				onenew[i].Text = values[i - 1];
			}
			onenew[0].Text = callname;
			this.one = onenew;
		}
		#endregion
	}
}
