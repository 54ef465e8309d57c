/*
 * Creates one LadUnitType for each Enum_ILadUnitType value and indexes the instances by enum
 * position and by name. Operator aliases such as "D+" are resolved through NameDict before the
 * name lookup. SetDevice turns each type's IsUsed flag on or off to suit the connected device and
 * refreshes the arguments of selected types. Static field initializers run in textual order, so
 * List must come before Dict, HLINE and VLINE. The static constructor body runs after all of them,
 * which means NameDict is still empty until that body fills it.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using MC = Draverio.Common;
using M = Draverio.Core;
using D = Draverio.Common.Programs.Devices;
using L = Draverio.Common.Programs.Ladders;
using LL = Draverio.Core.Programs.Ladders.LadUnits;
using LSI = Draverio.Common.Programs.STLs.IStlUnitType;
using FI = Draverio.Common.Programs.FBDs.IFbdUnitType;
using MCC = Draverio.Common.Collection;

namespace Draverio.Core.Programs.Ladders
{
	public partial class LadUnitType : L.ILadUnitType, MCC.IQList<L.ILadValType>
	{
		/// <summary>
		/// Builds the list in the enum's declaration order, so List[(int)e] returns the type for e
		/// only when the enum's numeric values are 0, 1, 2… with no gaps.
		/// </summary>
		public static readonly List<LadUnitType> List = Enum.GetValues(typeof(L.Enum_ILadUnitType)).Cast<L.Enum_ILadUnitType>().Select((e) =>
		{
			return new LadUnitType(e);
		}).ToList();
		/// <summary>
		/// ToDictionary throws if two types share a Name, and its keys are compared
		/// case-sensitively.
		/// </summary>
		public static readonly Dictionary<string, LadUnitType> Dict = List.ToDictionary(t => t.Name);
		/// <summary>
		/// Maps operator symbols to unit names, for example "E&lt;=" to "LDF&lt;=". Parse keeps
		/// following a value for as long as that value is itself a key.
		/// </summary>
		public static readonly Dictionary<string, string> NameDict = new Dictionary<string, string>();
		/// <summary>
		/// A separate instance from the List entry for the same enum value, so comparing it by
		/// reference with List[(int)NULL] gives false.
		/// </summary>
		public static readonly LadUnitType NULL = new LadUnitType(L.Enum_ILadUnitType.NULL);
		public static readonly LadUnitType HLINE = List[(int)L.Enum_ILadUnitType.HLINE];
		public static readonly LadUnitType VLINE = List[(int)L.Enum_ILadUnitType.VLINE];
		protected bool isused;
		protected L.Enum_ILadUnitType e;
		protected L.ILadUnitOutline outline;
		protected L.ILadUnitShape shape;
		private L.Enum_ILadUnitParamsLayout paramslayout;
		protected LadUnitCType ctypesimu;
		protected LadUnitCType ctypefinal;
		protected string name;
		protected string oname;
		protected bool canrisingedge;
		protected int defaultwidth;
		protected int defaultheight;
		protected List<LadValType> vals;
		protected List<LL.LadEAType> eas;
		protected List<LadValRangeInfo> ranges;
		protected List<L.ILadUnitDefaultArgument> defargs;
		protected LSI stltype;
		protected FI fbdtype;
		protected L.ILadExView exview;
		protected string helpurl;
		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each symbol may appear only once here.
		/// </summary>
		static LadUnitType()
		{
			NameDict.Add("+", "ADD");
			NameDict.Add("-", "SUB");
			NameDict.Add("*", "MULW");
			NameDict.Add("/", "DIVW");
			NameDict.Add("=", "LDW=");
			NameDict.Add("<>", "LDW<>");
			NameDict.Add(">", "LDW>");
			NameDict.Add("<", "LDW<");
			NameDict.Add(">=", "LDW>=");
			NameDict.Add("<=", "LDW<=");
			NameDict.Add("D+", "ADDD");
			NameDict.Add("D-", "SUBD");
			NameDict.Add("D*", "MULD");
			NameDict.Add("D/", "DIVD");
			NameDict.Add("D=", "LDD=");
			NameDict.Add("D<>", "LDD<>");
			NameDict.Add("D>", "LDD>");
			NameDict.Add("D<", "LDD<");
			NameDict.Add("D>=", "LDD>=");
			NameDict.Add("D<=", "LDD<=");
			NameDict.Add("E+", "ADDF");
			NameDict.Add("E-", "SUBF");
			NameDict.Add("E*", "MULF");
			NameDict.Add("E/", "DIVF");
			NameDict.Add("E=", "LDF=");
			NameDict.Add("E<>", "LDF<>");
			NameDict.Add("E>", "LDF>");
			NameDict.Add("E<", "LDF<");
			NameDict.Add("E>=", "LDF>=");
			NameDict.Add("E<=", "LDF<=");
		}
		/// <summary>
		/// Uppercases the name at each step. For example "d*" becomes "D*", which maps to "MULD",
		/// and since "MULD" is not a key the loop stops and Dict is searched. Returns null for an
		/// unknown name. A null name throws at ToUpper.
		/// </summary>
		public static LadUnitType Parse(string name)
		{
			string s = null;
			LadUnitType t = null;
			while (NameDict.TryGetValue(name.ToUpper(), out s))
			{
				name = s;
			}
			Dict.TryGetValue(name.ToUpper(), out t);
			return t;
		}
		public static LadUnitType ParseSt(string name)
		{
			LadUnitType type = Parse(name);
			if (type == null) return null;
			// Accepts only the OutputRect and SERIES shapes. A name that exists but has any other
			// shape gives null, the same result as an unknown name.
			if (type.Shape.E != L.Enum_ILadUnitShape.OutputRect && type.Shape.E != L.Enum_ILadUnitShape.SERIES) return null;
			return type;
		}
		/// <summary>
		/// Has no bounds check, so a value outside the list's range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static LadUnitType Get(L.Enum_ILadUnitType _e)
		{
			return List[(int)_e];
		}
		/// <summary>
		/// A null device leaves every IsUsed flag as it was. Types not named in any case also keep
		/// their current flag.
		/// </summary>
		public static void SetDevice(D.IDevice dev)
		{
			if (dev == null) return;
			foreach (LadUnitType v in List)
			{
				if(v != null)
				{
					switch (v.E)
					{
						case L.Enum_ILadUnitType.SETI:
						case L.Enum_ILadUnitType.RSTI:
						case L.Enum_ILadUnitType.SETQ:
						case L.Enum_ILadUnitType.RSTQ:
						case L.Enum_ILadUnitType.SETM:
						case L.Enum_ILadUnitType.RSTM:
						case L.Enum_ILadUnitType.RST
						:
						case L.Enum_ILadUnitType.HCNT:
						case L.Enum_ILadUnitType.TCNT:
						case L.Enum_ILadUnitType.TCNT10:
						case L.Enum_ILadUnitType.SEG:
						case L.Enum_ILadUnitType.IN16:
						case L.Enum_ILadUnitType.INK:
						case L.Enum_ILadUnitType.FACTOR_TREG:
                        case L.Enum_ILadUnitType.FACTOR_CREG:
                        case L.Enum_ILadUnitType.FACTOR_CNTG:
                        case L.Enum_ILadUnitType.FACTOR_PD:
							{
								// Together with the next group, this makes each plain/"2" pair
								// mutually exclusive. On an RT1061 device SETI is off and SETI2 is
								// on; on any other device it is the other way round.
								v.IsUsed = !dev.IsRT1061;
								break;
							}
						case L.Enum_ILadUnitType.SETI2:
						case L.Enum_ILadUnitType.RSTI2:
						case L.Enum_ILadUnitType.SETQ2:
						case L.Enum_ILadUnitType.RSTQ2:
						case L.Enum_ILadUnitType.SETM2:
						case L.Enum_ILadUnitType.RSTM2:
						case L.Enum_ILadUnitType.RSTCNT:
						case L.Enum_ILadUnitType.RSTCNTS:
						{
                            v.IsUsed = dev.IsRT1061;
                            break;
						}
						case L.Enum_ILadUnitType.CPZ1:
						case L.Enum_ILadUnitType.CPZ2:
						case L.Enum_ILadUnitType.JMP:
						{
							// These are enabled on a non-traditional CPU, or on a traditional CPU
							// that allows online download.
							v.IsUsed = !dev.Cpu.Tranditional || dev.Cpu.OnlineDownloadInTranditional;
							break;
						}
						case L.Enum_ILadUnitType.MC:
						case L.Enum_ILadUnitType.MC_N:
						case L.Enum_ILadUnitType.MC_ACT:
						case L.Enum_ILadUnitType.MCR:
						case L.Enum_ILadUnitType.MCR_ACT:
						case L.Enum_ILadUnitType.PSMCR:
						case L.Enum_ILadUnitType.PSMCR_ACT:
						case L.Enum_ILadUnitType.PSMC:
						case L.Enum_ILadUnitType.PSMC_ACT:
						case L.Enum_ILadUnitType.PSMC_PON:
						case L.Enum_ILadUnitType.LSPSTP:
						case L.Enum_ILadUnitType.AGC:
						case L.Enum_ILadUnitType.NGC:
						case L.Enum_ILadUnitType.LSLOAD:
						case L.Enum_ILadUnitType.LSLOAD_BIT:
						case L.Enum_ILadUnitType.LSSTP:
						case L.Enum_ILadUnitType.LSNLOD:
						case L.Enum_ILadUnitType.LSNLOD_BIT:
						case L.Enum_ILadUnitType.LSNSTP:
						case L.Enum_ILadUnitType.LSPLOD:
						case L.Enum_ILadUnitType.LSPLOD_BIT:
						case L.Enum_ILadUnitType.LSPP:
						case L.Enum_ILadUnitType.LSNP:
						case L.Enum_ILadUnitType.OrThanie:
						case L.Enum_ILadUnitType.andEArr:
						case L.Enum_ILadUnitType.orEArr:
						{
							v.IsUsed = dev.IsMC;
							break;
						}
					}
					// Runs after the flag update for each type. The empty catch means a failure in
					// InvalidateArguments for one type does not stop the remaining types from
					// being processed.
					try {
                        if(v.E == L.Enum_ILadUnitType.INS
                        || v.E == L.Enum_ILadUnitType.INSP
                        || v.E == L.Enum_ILadUnitType.INSN
                        || v.E == L.Enum_ILadUnitType.din
                        || v.E == L.Enum_ILadUnitType.dinp
                        || v.E == L.Enum_ILadUnitType.dinn
                        || v.E == L.Enum_ILadUnitType.out_
                        || v.E == L.Enum_ILadUnitType.LSAND) {
                            v.InvalidateArguments();
                        }
                        else if(v.E == L.Enum_ILadUnitType.INCDEC) {
                            v.InvalidateArguments();
                        }
                    }
                    catch {

                    }
				}
			}
		}
	}
}
