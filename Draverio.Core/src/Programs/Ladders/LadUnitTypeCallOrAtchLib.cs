/*
 * Sets up the unit type for CALL, CALLP and CALLDP instructions, which call a library ladder. It
 * appends instruction-specific leading operands to the inherited vals list, then one operand per
 * argument of the called library. Each operand is then registered as a mandatory parameter in the
 * simulation and final code types. For any other enum value, the constructor only stores the
 * library after the base setup.
 */
using System.Linq;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Libraries.Ladders;
using Draverio.Core.Programs.Values;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.Core.Programs.Ladders
{
	public class LadUnitTypeCallOrAtchLib : LadUnitType, ILadUnitTypeCallOrAtchLib
	{
		private ILibLad called;

		public LadUnitTypeCallOrAtchLib(Enum_ILadUnitType e, ILibLad _called)
			: base(e)
		{
			this.called = _called;
			switch (e)
			{
				case Enum_ILadUnitType.CALL:
				case Enum_ILadUnitType.CALLP:
				case Enum_ILadUnitType.CALLDP:
					{
						// The three instructions differ only in their leading operands. CALL has a
						// NAME string marked NON_INTEGRATE. CALLDP has the same NAME flagged
						// Static and IOLetter. CALLP has an EV program string and an INT unsigned
						// word that also accepts word constants.
						if (e == Enum_ILadUnitType.CALL)//  CALL
						{
							LadValType ctname = new LadValType(Enum_ILadValType.KeyDevice, "NAME") { Dat = ValDataType.String };
							ctname.FullName = ctname.Description = App.LS["Lad.Name"];
							ctname.Ex = Enum_ILadValTypeEx.NON_INTEGRATE;
							vals.Add(ctname);
						}
						if (e == Enum_ILadUnitType.CALLDP)//  CALLDP
						{
							LadValType ctname = new LadValType(Enum_ILadValType.KeyDevice, "NAME") { Dat = ValDataType.String };
							ctname.FullName = ctname.Description = App.LS["Lad.Name"];
							ctname.Ex = Enum_ILadValTypeEx.Static | Enum_ILadValTypeEx.IOLetter;
							vals.Add(ctname);
						}
						if (e == Enum_ILadUnitType.CALLP)//  CALLP
						{
							LadValType ev = new LadValType(Enum_ILadValType.KeyDevice, "EV") { Dat = ValDataType.String };
							ev.FullName = ev.Description = App.LS["Lad.Prog"];
							ev.Ex = Enum_ILadValTypeEx.NON_INTEGRATE;
							vals.Add(ev);
							ev = new LadValType(Enum_ILadValType.KeyDevice, "INT") { Dat = ValDataType.UWord };
							ev.FullName = ev.Description = App.LS["Lad.Event"];
							ev.InstanceInputs.Add(LadValType.Words_Const);
							ev.InvalidateInstances();
							vals.Add(ev);
						}
						// Library arguments are appended after the leading operands, in the
						// library's own argument order, each wrapped so its type comes from that
						// argument.
						for (int i = 0; i < called.ArgCount; i++)
						{
							LadValTypeToLibLadArg r = new LadValTypeToLibLadArg(called.GetArg(i));
							vals.Add(r);
						}
						// Every entry in vals, including any from the base type, becomes a MUST
						// parameter whose CallInputs entry is its index in vals. A BOOL key device
						// adds NEAR_BIT, and a Word or Address operand adds NEAR_WORD. Each code
						// type that exists receives identical parameters.
						for (int i = 0; i < vals.Count(); i++)
						{
							LadValType val = vals[i];
							if (ctypesimu != null)
							{
								LadUnitCPara para1 = new LadUnitCPara(Enum_ILadUnitCPara.MUST);
								if (val.E == Enum_ILadValType.KeyDevice && val.Dat.E == Enum_IValDataType.BOOL)
									para1.E |= Enum_ILadUnitCPara.NEAR_BIT;
								if (val.E == Enum_ILadValType.Word || val.E == Enum_ILadValType.Address)
									para1.E |= Enum_ILadUnitCPara.NEAR_WORD;
								para1.DataType = val.Dat;
								ctypesimu.Paras.Add(para1);
								ctypesimu.CallInputs.Add(i);
							}
							if (ctypefinal != null)
							{
								LadUnitCPara para1 = new LadUnitCPara(Enum_ILadUnitCPara.MUST);
								if (val.E == Enum_ILadValType.KeyDevice && val.Dat.E == Enum_IValDataType.BOOL)
									para1.E |= Enum_ILadUnitCPara.NEAR_BIT;
								if (val.E == Enum_ILadValType.Word || val.E == Enum_ILadValType.Address)
									para1.E |= Enum_ILadUnitCPara.NEAR_WORD;
								para1.DataType = val.Dat;
								ctypefinal.Paras.Add(para1);
								ctypefinal.CallInputs.Add(i);
							}
						}
						V3GetReal();
						// HasCondition is cleared after V3GetReal has run, so the final code type
						// ends up unconditional.
						ctypefinal.HasCondition = false;
						break;
					}
			}
		}

		public ILibLad Called => called;
	}
}
