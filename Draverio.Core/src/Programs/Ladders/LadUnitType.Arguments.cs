/*
 * Builds and adjusts the argument slot lists (vals) of ladder instruction types, together with
 * their two C call descriptions, ctypesimu and ctypefinal. GetAnothor indexes the Paras of both
 * descriptions by slot position. Library-function kinds get a NAME slot followed by one slot per
 * function argument, and CALL, CALLST and ATCH kinds get theirs from the called ladder in
 * LadUnitTypeCallOrAtch. GetReal resolves a generic type to the concrete type for a named
 * function, ladder or ST. GetAnothor derives a variant type by swapping slots for an alternative,
 * after first copying the registered lists through InvalidateArguments. The remaining members
 * answer capability questions, create the per-kind extension object and report text matches for a
 * search.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Langs;
using Draverio.Common.Mains.Finds;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.CAMs;
using Draverio.Core.Programs.Ladders.LadExs.DVITs;
using Draverio.Core.Programs.Ladders.LadExs.ECAMs;
using Draverio.Core.Programs.Ladders.LadExs.EPIDs;
using Draverio.Core.Programs.Ladders.LadExs.HMIPLINEs;
using Draverio.Core.Programs.Ladders.LadExs.HSCSs;
using Draverio.Core.Programs.Ladders.LadExs.PIDs;
using Draverio.Core.Programs.Ladders.LadExs.POLYLINEs;
using Draverio.Core.Programs.Ladders.LadExs.STBs;
using Draverio.Core.Programs.Ladders.LadExs.TBLs;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs;
using Draverio.Core.Programs.Ladders.LadExs.ZRNRs;
using Draverio.Core.Programs.Values;
using Draverio.Core.STs;
using System;
using System.Linq;
using ILibFunc = Draverio.Common.Libraries.FuncBlocks.ILibFunc;
using ILibFuncArg = Draverio.Common.Libraries.FuncBlocks.ILibFuncArg;
using ILibLad = Draverio.Common.Libraries.Ladders.ILibLad;

namespace Draverio.Core.Programs.Ladders
{
	public partial class LadUnitType : ILadUnitType, IQList<ILadValType>
	{
		/// <summary>
		/// Brings the argument lists of a type made anew for a kind (GetAnothor) in line with the
		/// registered type of that kind, so the full list is there before slots are replaced; the
		/// parameter descriptions are copied, so changing one leaves the registered type alone. The
		/// registered types keep the lists they were built with.
		/// </summary>
		public void InvalidateArguments()
		{
			// Get(e) looks up the registered type of this kind; when there is none, or this object
			// is that registered type, nothing is copied and the current lists stay as they are.
			LadUnitType origin = Get(e);
			if (origin == null || ReferenceEquals(origin, this)) return;
			// Only slot references are copied, so the LadValType objects themselves are shared
			// with the origin, while replacing an entry of this list affects only this list.
			vals.Clear();
			vals.AddRange(origin.vals);
			ctypesimu.Paras.Clear();
			// A null entry stays null through the null-conditional Clone, so each parameter keeps
			// the same position as its slot.
			foreach (var p in origin.ctypesimu.Paras) ctypesimu.Paras.Add(p?.Clone());
			ctypefinal.Paras.Clear();
			foreach (var p in origin.ctypefinal.Paras) ctypefinal.Paras.Add(p?.Clone());
			this.defaultwidth = origin.defaultwidth;
		}
		/// <summary>
		/// Appends a layout for a LibFunc kind: a NAME string slot with its Constant string
		/// parameter, then one slot and one Pointer parameter per argument of func, then the
		/// default width. Slots are appended, not replaced, so any slots already present are kept
		/// in front; other kinds return at once.
		/// </summary>
		public void InvalidateArguments(IFunc func)
		{
			if (e != Enum_ILadUnitType.LibFunc)
				return;
			int vpos = 0;
			{
				LadValType maintype = new LadValType(Enum_ILadValType.In, "NAME") { Dat = ValDataType.String };
				maintype.FullName = maintype.Description = App.LS["Lad.Name"];
				maintype.Ex = Enum_ILadValTypeEx.AnotherButton;
				vals.Add(maintype);
			}
			{
				LadUnitCPara p;
				// One parameter object goes into both lists, so a change made through either list
				// is seen by the other; the per-argument parameters below are separate objects.
				p = new LadUnitCPara(Enum_ILadUnitCPara.Constant) { DataType = ValDataType.String };
				ctypesimu.Paras.Add(p);
				ctypefinal.Paras.Add(p);
			}
			for (int fi = 0; fi < func.Count; fi++)
			{
				IFuncArg arg = func[fi];
				// Pointer arguments become InPtr slots and all others In, which decides both the
				// instance input chosen below and the NeedConvert flag.
				LadValType maintype = new LadValType(arg.IsPtr ? Enum_ILadValType.InPtr : Enum_ILadValType.In, arg.CName);
				maintype.FullName = new LangText(arg.CName);
				maintype.Description = new LangText(string.Empty);
				// An argument without a data type is typed BOOL here, but the switch still sees
				// null and adds no instance input for it.
				maintype.Dat = (ValDataType)(arg.DataType ?? ValDataType.Bool);
				// Only the BOOL, WORD/UWORD, DWORD/UDWORD and FLOAT families get an instance
				// input; pointer BOOL and WORD use the CALLM sets, pointer DWORD and FLOAT the D
				// sets.
				switch (arg.DataType?.E)
				{
					case Enum_IValDataType.BOOL:
						if (arg.IsPtr) maintype.InstanceInputs.Add(LadValType.Bools_CALLM);
						else maintype.InstanceInputs.Add(LadValType.Bools_LD);
						break;
					case Enum_IValDataType.WORD:
					case Enum_IValDataType.UWORD:
						if (arg.IsPtr) maintype.InstanceInputs.Add(LadValType.Words_CALLM);
						else maintype.InstanceInputs.Add(LadValType.Words_In);
						break;
					case Enum_IValDataType.DWORD:
					case Enum_IValDataType.UDWORD:
						if (arg.IsPtr) maintype.InstanceInputs.Add(LadValType.DWords_D);
						else maintype.InstanceInputs.Add(LadValType.DWords_In);
						break;
					case Enum_IValDataType.FLOAT:
						if (arg.IsPtr) maintype.InstanceInputs.Add(LadValType.Floats_D);
						else maintype.InstanceInputs.Add(LadValType.Floats_In);
						break;
				}
				vals.Add(maintype);
				// Runs only after the switch has set InstanceInputs, so the instances reflect the
				// chosen input set.
				maintype.InvalidateInstances();
				if (ctypesimu != null)
				{
					LadUnitCPara p;
					p = new LadUnitCPara(Enum_ILadUnitCPara.Pointer);
					// A FLOAT argument with IsPtr false gets Pointer|NoPtr, while with IsPtr true
					// its slot is InPtr and it gets Pointer|NeedConvert instead.
					if (maintype.E == Enum_ILadValType.In && maintype.Dat.E == Enum_IValDataType.FLOAT) p.E |= Enum_ILadUnitCPara.NoPtr;
					if (maintype.E == Enum_ILadValType.InPtr || maintype.E == Enum_ILadValType.PLeft) p.E |= Enum_ILadUnitCPara.NeedConvert;
					p.DataType = maintype.Dat;
					ctypesimu.Paras.Add(p);
					// CallInputs records fi, the argument's index within func counted from 0,
					// without the NAME slot.
					ctypesimu.CallInputs.Add(fi);
				}
				if (ctypefinal != null)
				{
					LadUnitCPara p;
					p = new LadUnitCPara(Enum_ILadUnitCPara.Pointer);
					if (maintype.E == Enum_ILadValType.In && maintype.Dat.E == Enum_IValDataType.FLOAT) p.E |= Enum_ILadUnitCPara.NoPtr;
					if (maintype.E == Enum_ILadValType.InPtr || maintype.E == Enum_ILadValType.PLeft) p.E |= Enum_ILadUnitCPara.NeedConvert;
					p.DataType = maintype.Dat;
					ctypefinal.Paras.Add(p);
					ctypefinal.CallInputs.Add(fi);
				}
			}
			// Width example: a function with 4 arguments gives 5 slots (NAME plus 4), so 5/3+1 =
			// 2, or 6/3+1 = 3 when an extension is counted; vals.Count() includes slots that were
			// present before this call.
			vpos = vals.Count();
			// GetEx(null) creates a throwaway extension object only to test whether this kind has
			// one.
			if (GetEx(null) != null)
				vpos++;
			this.defaultwidth = vpos / 3 + 1;
		}
		/// <summary>
		/// Same layout as the IFunc overload for a library function description, except that the
		/// data type is cast without the BOOL fallback and the default width is left unchanged.
		/// </summary>
		public void InvalidateArguments(ILibFunc func)
		{
			if (e != Enum_ILadUnitType.LibFunc)
				return;
			{
				LadValType maintype = new LadValType(Enum_ILadValType.In, "NAME") { Dat = ValDataType.String };
				maintype.FullName = maintype.Description = App.LS["Lad.Name"];
				maintype.Ex = Enum_ILadValTypeEx.AnotherButton;
				vals.Add(maintype);
			}
			{
				LadUnitCPara p;
				p = new LadUnitCPara(Enum_ILadUnitCPara.Constant) { DataType = ValDataType.String };
				ctypesimu.Paras.Add(p);
				ctypefinal.Paras.Add(p);
			}
			for (int fi = 0; fi < func.Count; fi++)
			{
				ILibFuncArg arg = func[fi];
				LadValType maintype = new LadValType(arg.IsPtr ? Enum_ILadValType.InPtr : Enum_ILadValType.In, arg.CName);
				maintype.FullName = new LangText(arg.CName);
				maintype.Description = new LangText(string.Empty);
				maintype.Dat = (ValDataType)arg.DataType;
				switch (arg.DataType?.E)
				{
					case Enum_IValDataType.BOOL:
						if (arg.IsPtr) maintype.InstanceInputs.Add(LadValType.Bools_CALLM);
						else maintype.InstanceInputs.Add(LadValType.Bools_LD);
						break;
					case Enum_IValDataType.WORD:
					case Enum_IValDataType.UWORD:
						if (arg.IsPtr) maintype.InstanceInputs.Add(LadValType.Words_CALLM);
						else maintype.InstanceInputs.Add(LadValType.Words_In);
						break;
					case Enum_IValDataType.DWORD:
					case Enum_IValDataType.UDWORD:
						if (arg.IsPtr) maintype.InstanceInputs.Add(LadValType.DWords_D);
						else maintype.InstanceInputs.Add(LadValType.DWords_In);
						break;
					case Enum_IValDataType.FLOAT:
						if (arg.IsPtr) maintype.InstanceInputs.Add(LadValType.Floats_D);
						else maintype.InstanceInputs.Add(LadValType.Floats_In);
						break;
				}
				vals.Add(maintype);
				maintype.InvalidateInstances();
				if (ctypesimu != null)
				{
					LadUnitCPara p;
					p = new LadUnitCPara(Enum_ILadUnitCPara.Pointer);
					if (maintype.E == Enum_ILadValType.In && maintype.Dat.E == Enum_IValDataType.FLOAT) p.E |= Enum_ILadUnitCPara.NoPtr;
					if (maintype.E == Enum_ILadValType.InPtr || maintype.E == Enum_ILadValType.PLeft) p.E |= Enum_ILadUnitCPara.NeedConvert;
					p.DataType = maintype.Dat;
					ctypesimu.Paras.Add(p);
					ctypesimu.CallInputs.Add(fi);
				}
				if (ctypefinal != null)
				{
					LadUnitCPara p;
					p = new LadUnitCPara(Enum_ILadUnitCPara.Pointer);
					if (maintype.E == Enum_ILadValType.In && maintype.Dat.E == Enum_IValDataType.FLOAT) p.E |= Enum_ILadUnitCPara.NoPtr;
					if (maintype.E == Enum_ILadValType.InPtr || maintype.E == Enum_ILadValType.PLeft) p.E |= Enum_ILadUnitCPara.NeedConvert;
					p.DataType = maintype.Dat;
					ctypefinal.Paras.Add(p);
					ctypefinal.CallInputs.Add(fi);
				}
			}
		}
		/// <summary>
		/// Builds a new Announce type with argcount string slots: slot 0 is NAME and every later
		/// slot is an item slot "I", all using AnotherButtonConst. The width is argcount/3+1 but
		/// never below the constructor's value, e.g. 7 slots give 3; with argcount 0 or less no
		/// slot is made and the width is untouched. Only ret is read or written, never this
		/// instance.
		/// </summary>
		public ILadUnitType GetAnnounce(int argcount)
		{
			LadUnitType ret = new LadUnitType(Enum_ILadUnitType.Announce);
			for (int i = 0; i < argcount; i++)
			{
				if (i == 0)
				{
					LadValType maintype = new LadValType(Enum_ILadValType.In, "NAME") { Dat = ValDataType.String };
					maintype.Ex = Enum_ILadValTypeEx.AnotherButtonConst;
					maintype.FullName = maintype.Description = App.LS["Lad.Name"];
					ret.vals.Add(maintype);
				}
				else
				{
					LadValType maintype = new LadValType(Enum_ILadValType.In, "I") { Dat = ValDataType.String };
					maintype.Ex = Enum_ILadValTypeEx.AnotherButtonConst;
					maintype.FullName = maintype.Description = App.LS["Lad.Item"];
					ret.vals.Add(maintype);
				}
				ret.DefaultWidth = Math.Max(ret.DefaultWidth, argcount / 3 + 1);
			}
			return ret;
		}
		/// <summary>
		/// Matches text against either name or oname, ignoring case under the current culture; text
		/// must not be null, since Equals is called on it.
		/// </summary>
		public bool AcceptName(string text)
		{
			return text.Equals(name, StringComparison.CurrentCultureIgnoreCase) || text.Equals(oname, StringComparison.CurrentCultureIgnoreCase);
		}
		/// <summary>
		/// Resolves a call-like type to the concrete type for the callee named by keyarg, using the
		/// open project or else the help project. When nothing matches, or the kind is not LibFunc,
		/// CALL, ATCH or CALLST, this same instance is returned.
		/// </summary>
		public ILadUnitType GetReal(string keyarg)
		{
			if (e == Enum_ILadUnitType.LibFunc)
			{
				IProject pro = App.MC.Pro ?? App.MC.HelpPro;
				// Function names compare exactly and case-sensitively, and the first match
				// decides.
				foreach (var func in pro.Funcs)
					if (func.Name.Equals(keyarg))
					{
						// A matching function that cannot be called by CALLM ends the loop, and
						// control falls through to return this.
						if (!func.CanCALLM)
							break;
						// The cast requires the function's ladder type to be a LadUnitType; any
						// other implementation throws InvalidCastException.
						return (LadUnitType)func.GetLadType();
					}
			}
			if (e == Enum_ILadUnitType.CALL || e == Enum_ILadUnitType.ATCH)
			{
				IProject pro = App.MC.Pro ?? App.MC.HelpPro;
				// A project ladder is tried first, so it wins over a library ladder with the same
				// name.
				ILad lad = pro.GetLad(keyarg);
				if (lad != null)
					return lad.GetLadType(this);
				ILibLad libLad = pro.GetLibLad(keyarg);
				if (libLad != null)
					return libLad.GetLadType(e);
			}
			if (e == Enum_ILadUnitType.CALLST)
			{
				IProject pro = App.MC.Pro ?? App.MC.HelpPro;
				// Ordinal == comparison; only the first ST with that name is used.
				var st = pro.Sts.FirstOrDefault(_st => _st.Name == keyarg);
				if (st != null)
					return st.GetLadType(this);
			}
			return this;
		}
		/// <summary>
		/// Returns a new type of the same kind in which slot argid is replaced by alternative
		/// anoid, along with the further replacements listed in that alternative's operations. An
		/// out-of-range argid or anoid returns this unchanged. The alternative is read from this
		/// instance's slot, while the copy starts from the registered lists.
		/// </summary>
		public ILadUnitType GetAnothor(int argid, int anoid)
		{
			if (argid < 0 || argid >= vals.Count()) return this;
			LadValType mainarg = vals[argid];
			if (anoid < 0 || anoid >= mainarg.Anothors.Count()) return this;
			LadValAnothor ano = mainarg.Anothors[anoid];
			LadUnitType ret = new LadUnitType(e);
			// Must run before the replacements, so that ret.vals and both Paras lists hold entries
			// at argid and at the operation indexes.
			ret.InvalidateArguments();
			ret.V3GetReal();
			mainarg = (LadValType)ano.ValType;
			ret.vals[argid] = mainarg;
			// Each replaced slot's data type is copied into the parameter at the same index in
			// both descriptions, so parameter i must belong to slot i.
			ret.ctypesimu.Paras[argid].DataType = mainarg.Dat;
			ret.ctypefinal.Paras[argid].DataType = mainarg.Dat;
			foreach (LadValAnothorOperation op in ano.Opers)
			{
				// Operations whose ValID is outside ret's slots are skipped; with 3 slots, a ValID
				// of 3 or -1 changes nothing.
				if (op.ValID >= 0 && op.ValID < ret.vals.Count())
				{
					mainarg = (LadValType)op.ValType;
					ret.vals[op.ValID] = mainarg;
					ret.ctypesimu.Paras[op.ValID].DataType = mainarg.Dat;
					ret.ctypefinal.Paras[op.ValID].DataType = mainarg.Dat;
				}
			}
			return ret;
		}
		/// <summary>
		/// Creates a new extension object bound to parent for kinds that carry extra data, and
		/// returns null for every other kind. The six polyline kinds share LadPolyline, and
		/// TECAM_DATASET is made through TECAMDataSet.Create with Input, without parent.
		/// </summary>
		public virtual ILadEx GetEx(ILadUnit parent)
		{
			switch (e)
			{
				case Enum_ILadUnitType.PID:
					return new PID(parent);
				case Enum_ILadUnitType.CAM:
					return new CAM(parent);
				case Enum_ILadUnitType.EPID:
					return new EPID(parent);
				case Enum_ILadUnitType.ECAM:
					return new ECAM(parent);
				case Enum_ILadUnitType.POLYLINEF:
				case Enum_ILadUnitType.POLYLINEI:
				case Enum_ILadUnitType.Polyline3:
				case Enum_ILadUnitType.Polyline4:
				case Enum_ILadUnitType.Polyline5:
				case Enum_ILadUnitType.Polyline6:
					return new LadPolyline(parent);
				case Enum_ILadUnitType.ZRNR:
					return new ZRNR(parent);
				case Enum_ILadUnitType.HMIPLINE:
					return new HMIPLINE(parent);
				case Enum_ILadUnitType.TBL:
					return new TBL(parent);
				case Enum_ILadUnitType.HSCS:
					return new HSCS(parent);
				case Enum_ILadUnitType.TECAM:
					return new TECAM(parent);
				case Enum_ILadUnitType.TECAM_DATASET:
					return TECAMDataSet.Create(Enum_TECAMDataSet.Input);
				case Enum_ILadUnitType.DVIT:
					return new DVIT(parent);
				case Enum_ILadUnitType.STB:
					return new STB(parent);
				default:
					return null;
			}
		}

		/// <summary>
		/// True only for the four boolean combining kinds; every other kind gives false.
		/// </summary>
		public bool CanUseParamsFunc()
		{
			switch (this.E)
			{
				case Enum_ILadUnitType.BoolOr:
				case Enum_ILadUnitType.BoolAnd:
				case Enum_ILadUnitType.BoolXor:
				case Enum_ILadUnitType.BoolXnor:
					return true;
			}
			return false;
		}
		/// <summary>
		/// Reports at most two matches: the first offset in Name where the format matches, with
		/// flag false, and the first in the Description text, with flag true. Each scan tries every
		/// start offset in turn and reports the offset and matched length of the first hit. A null
		/// task or format ends the search without a report, and any exception is shown as an error
		/// message instead of propagating.
		/// </summary>
		public void Find(IFindTask task)
		{
			try
			{
				var plog = App.MC.Pro.Progress;
				if (task == null)
					return;
				IFindFormat fm = task.Format;
				if (fm == null)
					return;
				string nm = this.Name;
				string ds = this.Description.ToString();
				for (int lp = 0, l = nm.Length; lp < l; lp++)
				{
					if (fm.Assert(nm, lp, out int len))
					{
						task.Report(this, lp, len, false);
						break;
					}
				}
				for (int lp = 0, l = ds.Length; lp < l; lp++)
				{
					if (fm.Assert(ds, lp, out int len))
					{
						task.Report(this, lp, len, true);
						break;
					}
				}
			}
			catch (Exception exc)
			{
				App.MW.ShowUnder(exc.Message, Enum_MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Refuses jump, label, branch, CALL, loop and error-handling kinds, STB, and every kind
		/// the base GetEx makes an extension for; every other kind, LibFunc, CALLST and ATCH
		/// included, is allowed.
		/// </summary>
		public bool CanUseInST()
		{
			switch (e)
			{
				case Enum_ILadUnitType.JMP:
				case Enum_ILadUnitType.LBL://とにかく移動命令はダメ
				case Enum_ILadUnitType.If://やっぱり流れを阻害する物はダメ
				case Enum_ILadUnitType.IfEnd:
				case Enum_ILadUnitType.CALL:
				case Enum_ILadUnitType.FOR:
				case Enum_ILadUnitType.TryCatch:
				case Enum_ILadUnitType.SetErrMsg:
				case Enum_ILadUnitType.ResetErr:
					return false;
				case Enum_ILadUnitType.STB:
					return false;
				case Enum_ILadUnitType.TBL:
				case Enum_ILadUnitType.POLYLINEF:
				case Enum_ILadUnitType.POLYLINEI:
				case Enum_ILadUnitType.Polyline3:
				case Enum_ILadUnitType.Polyline4:
				case Enum_ILadUnitType.Polyline5:
				case Enum_ILadUnitType.Polyline6:
				case Enum_ILadUnitType.ZRNR:
				case Enum_ILadUnitType.CAM:
				case Enum_ILadUnitType.HSCS:
				case Enum_ILadUnitType.HMIPLINE:
				case Enum_ILadUnitType.ECAM:
				case Enum_ILadUnitType.EPID:
				case Enum_ILadUnitType.TECAM:
				case Enum_ILadUnitType.TECAM_DATASET:
				case Enum_ILadUnitType.PID:
				case Enum_ILadUnitType.DVIT:
					return false;//データ量が多いので
			}
			return true;
		}
	}
	/// <summary>
	/// Type of a CALL, CALLST or ATCH instruction bound to one called ladder, whose slots and both
	/// C descriptions are built from that ladder's arguments. For any other kind the constructor
	/// only runs the base constructor and stores the ladder.
	/// </summary>
	public class LadUnitTypeCallOrAtch : LadUnitType, ILadUnitTypeCallOrAtch
	{
		/// <summary>
		/// Ladder whose Args supply the trailing slots; for the three call kinds it must not be
		/// null, since its Args and CName are read during construction.
		/// </summary>
		private ILad called;
		/// <summary>
		/// Backing field of AtchEntry; the constructor never sets it, so it is null until assigned.
		/// </summary>
		private string atchentry;
		public LadUnitTypeCallOrAtch(ILadUnitType origintype, ILad _called) : base(origintype.E)
		{
			this.called = _called;
			if (e == Enum_ILadUnitType.CALL || e == Enum_ILadUnitType.CALLST || e == Enum_ILadUnitType.ATCH)
			{
				// The leading slots come before the ladder's arguments: CALL and CALLST have one
				// NAME slot, and ATCH has EV followed by a UWORD INT slot that takes only constant
				// word input.
				if (e == Enum_ILadUnitType.CALL)
				{
					LadValType maintype = new LadValType(Enum_ILadValType.In, "NAME") { Dat = ValDataType.String };
					maintype.FullName = maintype.Description = App.LS["Lad.Name"];
					maintype.Ex = Enum_ILadValTypeEx.AnotherButtonConst;
					vals.Add(maintype);
				}
				if (e == Enum_ILadUnitType.CALLST)
				{
					LadValType maintype = new LadValType(Enum_ILadValType.In, "NAME") { Dat = ValDataType.String };
					maintype.FullName = maintype.Description = App.LS["Lad.Name"];
					maintype.Ex = Enum_ILadValTypeEx.AnotherButtonSt;
					vals.Add(maintype);
				}
				if (e == Enum_ILadUnitType.ATCH)
				{
					LadValType maintype = new LadValType(Enum_ILadValType.In, "EV") { Dat = ValDataType.String };
					maintype.FullName = maintype.Description = App.LS["Lad.Prog"];
					maintype.Ex = Enum_ILadValTypeEx.AnotherButtonConst;
					vals.Add(maintype);
					maintype = new LadValType(Enum_ILadValType.In, "INT") { Dat = ValDataType.UWord };
					maintype.FullName = maintype.Description = App.LS["Lad.Event"];
					maintype.InstanceInputs.Add(LadValType.Words_Const);
					maintype.InvalidateInstances();
					vals.Add(maintype);
				}
				// Each argument of the called ladder becomes one slot, in the ladder's own order.
				foreach (ILadArgVal arg in called.Args)
				{
					LadValTypeToLadArg ret = new LadValTypeToLadArg(arg);
					vals.Add(ret);
				}
				if (ctypesimu != null)
				{
					// An ATCH whose ladder has arguments keeps the call name of the type it was
					// made from; an ATCH without arguments, CALL and CALLST call the ladder's C
					// name directly.
					if (e == Enum_ILadUnitType.ATCH && called.Args.Count() > 0) ctypesimu.CallName = origintype.CTypeSimu.CallName;
					else ctypesimu.CallName = called.CName;
				}
				if (ctypefinal != null)
				{
					if (e == Enum_ILadUnitType.ATCH && called.Args.Count() > 0) ctypefinal.CallName = origintype.CTypeFinal.CallName;
					else ctypefinal.CallName = called.CName;
				}
				// One parameter per slot, leading slots included, keeps Paras aligned with vals.
				// Slot 0 (NAME or EV) is left out of CallInputs, so for ATCH the INT slot at index
				// 1 is the first call input.
				for (int i = 0; i < vals.Count(); i++)
				{
					LadValType argtype = vals[i];
					var arg = (argtype as LadValTypeToLadArg)?.Arg;
					if (ctypesimu != null)
					{
						LadUnitCPara p = new LadUnitCPara(Enum_ILadUnitCPara.Pointer);
						// An argument with a special use gets only NoSoftDevice and skips the
						// NoPtr and NeedConvert rules.
						if (arg != null && arg.SpUse != Enum_LadArgSpecialUse.None) p.E |= Enum_ILadUnitCPara.NoSoftDevice;
						else
						{
							// A FLOAT In slot is passed by value (NoPtr) unless its argument is
							// realized, and a realized argument gets NeedConvert, so a realized
							// FLOAT In argument ends up Pointer|NeedConvert rather than
							// Pointer|NoPtr.
							if (argtype.E == Enum_ILadValType.In && argtype.Dat.E == Enum_IValDataType.FLOAT)
								if (arg?.IsRealize != true)
									p.E |= Enum_ILadUnitCPara.NoPtr;
							if (argtype.E == Enum_ILadValType.ILeft || argtype.E == Enum_ILadValType.PLeft || argtype.E == Enum_ILadValType.InPtr || arg?.IsRealize == true)
								p.E |= Enum_ILadUnitCPara.NeedConvert;
						}
						p.DataType = argtype.Dat;
						ctypesimu.Paras.Add(p);
						if (i > 0) ctypesimu.CallInputs.Add(i);
					}
					if (ctypefinal != null)
					{
						LadUnitCPara p = new LadUnitCPara(Enum_ILadUnitCPara.Pointer);
						if (arg != null && arg.SpUse != Enum_LadArgSpecialUse.None) p.E |= Enum_ILadUnitCPara.NoSoftDevice;
						else
						{
							if (argtype.E == Enum_ILadValType.In && argtype.Dat.E == Enum_IValDataType.FLOAT)
								if (arg?.IsRealize != true)
									p.E |= Enum_ILadUnitCPara.NoPtr;
							if (argtype.E == Enum_ILadValType.ILeft || argtype.E == Enum_ILadValType.PLeft || argtype.E == Enum_ILadValType.InPtr || arg?.IsRealize == true)
								p.E |= Enum_ILadUnitCPara.NeedConvert;
						}
						p.DataType = argtype.Dat;
						ctypefinal.Paras.Add(p);
						if (i > 0) ctypefinal.CallInputs.Add(i);
					}
				}
				// At least 2 wide; a CALL to a ladder with 5 arguments has 6 slots, giving 6/3+1 =
				// 3, while 3 arguments give 4/3+1 = 2.
				this.defaultwidth = Math.Max(2, vals.Count() / 3 + 1);
				V3GetReal();
				// Assigned after V3GetReal, so the final description always leaves construction
				// with HasCondition false.
				this.ctypefinal.HasCondition = false;
			}
		}

		/// <summary>
		/// The ladder passed to the constructor.
		/// </summary>
		public ILad Called => called;

		/// <summary>
		/// アッチ命令の飛び先がどのエントリーになっているかです
		/// </summary>
		public string AtchEntry { get => atchentry; set => atchentry = value; }
	}
}
