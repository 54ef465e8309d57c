/*
 * Serializes a Pou back into `data`, in the layout that Create reads. The variable string is
 * written first. Only LD style adds its style byte and networks, so other styles are stored as the
 * variable string alone. For each net, freshly created comment and name strings with no text
 * assigned are written, then the byte 0x08. After that come the output, input and coil sections,
 * all taken from the root sequence `net[0]`. Tag bytes use the low nibble for the kind and bit
 * 0x40 for the last list item.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Draverio.Core.CodeSys.Files
{
    public partial class Program
    {
		public void Save(Pou pou)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(stream);
			{
				IntSizedString variable = new IntSizedString();
				IntSizedString code = new IntSizedString();
				variable.Text = pou.VariableCode;
				variable.Save(bw);
				
				if (pou.ProgStyle == Enum_PouProgStyle.LD)
				{
					bw.Write((byte)0x1b);
					bw.Write((short)pou.Count);
					for (int i = 0; i < pou.Count; i++)
					{
						IntSizedString comment = new IntSizedString();
						ByteSizedString name = new ByteSizedString();
						PouNet net = pou.Children[i];
						comment.Save(bw);
						name.Save(bw);
						bw.Write((byte)0x08);
						LDSaveOutput(net[0], bw);
						LDSaveInput(net[0], bw);
						LDSaveCoil(net[0], bw);
					}
				}
			}
			this.data = stream.ToArray();
			bw.Close();
			stream.Close();
		}
		private void LDSaveOutput(IPouObj _obj, BinaryWriter bw)
		{
			if (!(_obj is IPouSequ))
				return;
			IPouSequ _sequ = (IPouSequ)_obj;
			List<IPouUnit> listUnit = new List<IPouUnit>();
			// Index 0 holds the input tree, so outputs are searched from index 1 on, keeping only
			// LOGIC units.
			for (int i = 1; i < _sequ.Count; i++)
				if (_sequ[i] is IPouUnit)
				{
					IPouUnit unit = (IPouUnit)_sequ[i];
					if (unit.LDBaseLogic.E == Enum_LDBaseLogic.LOGIC)
						listUnit.Add(unit);
				}
			if (listUnit.Count() == 0)
			{
				bw.Write((byte)0xff);
				return;
			}
			// The branch is chosen in a fixed order: operator, then function call, then a call to
			// a Pou with an FB or program instance variable (EN block), then a plain block. With
			// two operator units, for example, the bytes are 03 02 … then 43 02 …, where only the
			// first tag of the last item carries 0x40.
			for (int i = 0; i < listUnit.Count(); i++)
			{
				if (listUnit[i].Operator != null)
				{
					bw.Write((byte)((i == listUnit.Count() - 1 ? 0x43 : 3)));
					bw.Write((byte)0x02);
					LDSaveOperatorEN(listUnit[i], bw);
				}
				else if (listUnit[i].CallPou?.E == Enum_Pou.FUNC)
				{
					bw.Write((byte)((i == listUnit.Count() - 1 ? 0x43 : 3)));
					bw.Write((byte)0x04);
					LDSaveFunction(listUnit[i], bw);
				}
				else if (listUnit[i].CallPou?.Variables?.FirstOrDefault((ICsVar _var) =>
					(_var.E == Enum_CsVar.FB_INSTANCE) || (_var.E == Enum_CsVar.PROG_INSTANCE)) != null)
				{
					bw.Write((byte)((i == listUnit.Count() - 1 ? 0x43 : 3)));
					bw.Write((byte)0x05);
					LDSaveBlockEN(listUnit[i], bw);
				}
				else
				{
					bw.Write((byte)((i == listUnit.Count() - 1 ? 0x45 : 5)));
					LDSaveBlockEN(listUnit[i], bw);
				}
			}
		}
		private void LDSaveInput(IPouObj _obj, BinaryWriter bw)
		{
			if (!(_obj is IPouSequ))
				return;
			IPouSequ _sequ = (IPouSequ)_obj;
			{
				// A Root writes only element 0. Any other sequence writes every element, and the
				// last one carries 0x40. For example, a PositiveOut holding two plain expressions
				// is tagged 0x49, then its children 0x0b and 0x4b.
				int start = 0, end = _sequ.Count - 1;
				if (_sequ.E == Enum_PouObj.Root)
					end = 0;
				for (int i = start; i <= end; i++)
				{
					byte bTail = 0;
					// The root's single element gets no 0x40 bit, because the reader returns
					// after the first object there.
					if (i == end && (start < end || _sequ.E != Enum_PouObj.Root))
						bTail |= 0x40;
					if (_sequ[i] is IPouSequ)
					{
						IPouObj obj = (IPouSequ)_sequ[i];
						if (obj.E == Enum_PouObj.PositiveOut)
							bTail |= 9;
						if (obj.E == Enum_PouObj.NegativeOut)
							bTail |= 0xa;
					}
					else if (_sequ[i] is IPouUnit)
					{
						IPouUnit unit = (IPouUnit)_sequ[i];
						if (unit.LDBaseLogic.E == Enum_LDBaseLogic.EXPRESSION && unit.LDBaseLogic.Attributes == Enum_LDBaseLogicAttributes.NONE)
							bTail |= 0xb;
						else if (unit.LDBaseLogic.E == Enum_LDBaseLogic.EXPRESSION && unit.LDBaseLogic.Attributes == Enum_LDBaseLogicAttributes.INVERT)
							bTail |= 0x8b;
						else
							bTail |= 0x05;
					}
					bw.Write(bTail);
					if (_sequ[i] is IPouSequ)
						LDSaveInput(_sequ[i], bw);
					else if (_sequ[i] is IPouUnit)
					{
						IPouUnit unit = (IPouUnit)_sequ[i];
						// Expression units store only the text of their first argument. Other
						// units are written as full blocks.
						if (unit.LDBaseLogic.E == Enum_LDBaseLogic.EXPRESSION)
						{
							ByteSizedString text = new ByteSizedString()
							{ Text = ((IPouArg)unit[0]).Text };
							text.Save(bw);
						}
						else
							LDSaveBlock(unit, bw);
					}
				}
			}
		}
		private void LDSaveCoil(IPouObj _obj, BinaryWriter bw)
		{
			if (!(_obj is IPouSequ))
				return;
			IPouSequ _sequ = (IPouSequ)_obj;
			List<IPouUnit> listCoil = new List<IPouUnit>();
			for (int i = 1; i < _sequ.Count; i++)
				if (_sequ[i] is IPouUnit)
				{
					IPouUnit unit = (IPouUnit)_sequ[i];
					if (unit.LDBaseLogic.E == Enum_LDBaseLogic.COIL)
						listCoil.Add(unit);
				}
			// The coil count is written as Int16. Each coil then gets an attribute code (0 none, 1
			// invert, 2 set, 3 reset) and the text of its first argument, which is the order
			// LDBuildCoil reads.
			bw.Write((short)listCoil.Count());
			for (int i = 0; i < listCoil.Count(); i++)
			{
				IPouUnit unit = listCoil[i];
				ByteSizedString text = new ByteSizedString();
				switch (unit.LDBaseLogic.Attributes)
				{
					case Enum_LDBaseLogicAttributes.NONE:
						bw.Write((byte)0);
						break;
					case Enum_LDBaseLogicAttributes.INVERT:
						bw.Write((byte)1);
						break;
					case Enum_LDBaseLogicAttributes.SET:
						bw.Write((byte)2);
						break;
					case Enum_LDBaseLogicAttributes.RESET:
						bw.Write((byte)3);
						break;
				}
				text.Text = ((IPouArg)unit[0]).Text;
				text.Save(bw);
			}
		}
		/// <summary>
		/// 保存行块功能块
		/// </summary>
		private void LDSaveBlock(IPouUnit unit, BinaryWriter bw)
		{
			if (unit?.CallPou?.E == Enum_Pou.FUNC)
			{
				LDSaveFunction(unit, bw);
				return;
			}
			ByteSizedString text = new ByteSizedString();
			ByteSizedString text2 = new ByteSizedString();
			text.Text = unit.BlockName;
			text.Save(bw);
			LDSaveBlockInput(unit, bw);
			text2.Text = unit.Name;
			text2.Save(bw);
			LDSaveBlockOutput(unit, bw);
		}
		private void LDSaveFunction(IPouUnit unit, BinaryWriter bw)
		{
			ByteSizedString function = new ByteSizedString();
			LDSaveBlockInput(unit, bw);
			function.Text = unit.Name;
			function.Save(bw);
			LDSaveBlockOutput(unit, bw);
		}
		/// <summary>
		/// Writes inputs, then the name, then the outputs. This is the order LDBuildOperatorEN
		/// reads: inputs, name, Int16 count and outputs.
		/// </summary>
		private void LDSaveOperator(IPouUnit unit, BinaryWriter bw)
		{
			ByteSizedString operator2 = new ByteSizedString();
			LDSaveUnitInput(unit, bw);
			operator2.Text = unit.Name;
			operator2.Save(bw);
			LDSaveUnitOutput(unit, bw);
		}
		private void LDSaveBlockEN(IPouUnit unit, BinaryWriter bw)
		{
			LDSaveBlock(unit, bw);
		}
		private void LDSaveOperatorEN(IPouUnit unit, BinaryWriter bw)
		{
			LDSaveOperator(unit, bw);
		}
		private void LDSaveAssign(IPouAssign assign, BinaryWriter bw)
		{
			LDSaveUnitInput(assign, bw);
			LDSaveUnitOutput(assign, bw);
		}
		private void LDSaveBlockInput(IPouUnit unit, BinaryWriter bw)
		{
			LDSaveUnitInput(unit, bw);
		}
		private void LDSaveBlockOutput(IPouUnit unit, BinaryWriter bw)
		{
			LDSaveUnitOutput(unit, bw);
		}
		/// <summary>
		/// Only arguments marked as input are written. With none, a unit with EN writes 0xff and
		/// any other unit writes 0x40. That byte is the bare EN tag, which LDBuildBlockInput reads
		/// as "EN only".
		/// </summary>
		private void LDSaveUnitInput(IPouUnit unit, BinaryWriter bw)
		{
			List<IPouArg> listArgs = new List<IPouArg>();
			for (int i = 0; i < unit.Count; i++)
				if (unit[i] is IPouArg)
				{
					IPouArg arg = (IPouArg)unit[i];
					if (arg.IsInput)
						listArgs.Add(arg);
				}
			if (listArgs.Count() == 0)
			{
				if (unit.IsWithEN)
				{
					bw.Write((byte)0xff);
					return;
				}
				bw.Write((byte)0x40);
				return;
			}
			for (int i = 0; i < listArgs.Count(); i++)
			{
				byte bTail = 0x00;
				IPouArg arg = listArgs[i];
				// For a unit without EN, the first argument is written as nibble 0 with no
				// payload, the slot LDBuildBlockInput reads as EN. For example, the inputs EN and
				// "x" give 0x00, then 0x41 followed by the string "x".
				if (i == listArgs.Count() - 1)
					bTail |= 0x40;
				if (i == 0 && !unit.IsWithEN)
					bTail |= 0x00;
				else if (arg.Ex is IPouAssign)
					bTail |= 0x03;
				else if (arg.Ex is IPouUnit && ((IPouUnit)arg.Ex).Operator != null)
					bTail |= 0x02;
				else if (arg.Ex is IPouUnit)
					bTail |= 0x05;
				else
					bTail |= 0x01;
				bw.Write(bTail);
				if (i == 0 && !unit.IsWithEN)
					continue;
				if (arg.Ex is IPouAssign)
					LDSaveAssign((IPouAssign)arg.Ex, bw);
				else if (arg.Ex is IPouUnit && ((IPouUnit)arg.Ex).Operator != null)
					LDSaveOperator((IPouUnit)arg.Ex, bw);
				else if (arg.Ex is IPouUnit)
					LDSaveBlock((IPouUnit)arg.Ex, bw);
				else
				{
					ByteSizedString text = new ByteSizedString() { Text = arg.Text };
					text.Save(bw);
				}
			}
		}
		/// <summary>
		/// Only arguments marked as output are written. Each is a 0x00 tag followed by its text,
		/// after an Int16 count.
		/// </summary>
		private void LDSaveUnitOutput(IPouUnit unit, BinaryWriter bw)
		{
			List<IPouArg> listArgs = new List<IPouArg>();
			IPouArg callen = null;
			for (int i = 0; i < unit.Count; i++)
				if (unit[i] is IPouArg)
				{
					IPouArg arg = (IPouArg)unit[i];
					if (arg.IsOutput)
						listArgs.Add(arg);
				}
			// For an EN unit calling a non-function Pou, the first output is held back and removed
			// from the counted list, so that it can be written after the tail.
			if ((unit.IsWithEN) && (unit.CallPou != null) && (unit.CallPou.E != Enum_Pou.FUNC))
			{
				callen = listArgs.FirstOrDefault();
				if (listArgs.Count() > 0)
					listArgs.RemoveAt(0);
			}
			bw.Write((short)listArgs.Count());
			for (int i = 0; i < listArgs.Count(); i++)
			{
				IPouArg arg = listArgs[i];
				ByteSizedString text = new ByteSizedString();
				bw.Write((byte)0);
				text.Text = arg.Text;
				text.Save(bw);
			}
			bool tail = false;
			if (!tail)
				tail = (unit.IsWithEN) && (unit.CallPou != null)
				&& (unit.CallPou.E != Enum_Pou.FUNC);
			if (tail)
			{
				// Writes a 4-byte zero, which is the value LDBuildBlock reads and discards. The
				// held-back output follows it with its own Int16 count of 1, the count that
				// LDBuildBlockEN reads.
				bw.Write(0);
				if (callen != null)
				{
					ByteSizedString text = new ByteSizedString();
					bw.Write((short)1);
					bw.Write((byte)0);
					text.Text = callen.Text;
					text.Save(bw);
				}
			}
		}
	}
}
