/*
 * Decodes the byte array `data` into a Pou. It reads the variable-declaration string, then a style
 * byte: 0x0a and 0x12 give ST text, 0x1b gives LD networks, 0x11 gives FBD networks, and 0x29
 * skips a counted byte list. LD nets are read in three sections (outputs, input contact tree,
 * coils), each attached to the root sequence `net[0]`. Tag bytes share one layout: the low nibble
 * is the kind, 0x40 marks the last item of a list, and 0x80 marks inversion. The fields
 * `noblocktail` and `isfbd` are shared flags that are set around nested reads.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.Ladders;
using System;
using System.IO;

namespace Draverio.Core.CodeSys.Files
{
	public partial class Program : CsBlock
	{
		public Program(CsBlock that) : base(that) { }

		/// <summary>
		/// Returns null when the style byte is not one of the handled values, and also for 0x29,
		/// which only consumes its bytes. The name of every Pou it builds comes from `name`.
		/// </summary>
		public Pou Create(ILad _origin)
		{
			MemoryStream stream = new MemoryStream(data);
			BinaryReader reader = new BinaryReader(stream);
			Pou pou = null;
			{
				IntSizedString variable = new IntSizedString();
				IntSizedString code = new IntSizedString();
				Enum_Pou _type = Enum_Pou.PROGRAM;

				variable.Load(reader);
				byte tail = reader.ReadByte();
				switch (tail)
				{
					case 0x0a:
						code.Load(reader);
						pou = new Pou(_origin, null,
							_type, Enum_PouProgStyle.ST);
						pou.Name = name.Text;
						pou.Code = code.Text;
						pou.VariableCode = variable.Text;
						break;
					case 0x12:
						code.Load(reader);
						pou = new Pou(_origin, null,
							_type, Enum_PouProgStyle.ST_Auto);
						pou.Name = name.Text;
						pou.Code = code.Text;
						pou.VariableCode = variable.Text;
						break;

					case 0x1b:
						// The net count is a signed 16-bit value. Nets are created first with IDs
						// 0, 1, 2 and so on, one per index, so that `pou.Children[i]` exists in
						// the read loop below.
						int ldnet = reader.ReadInt16();
						pou = new Pou(_origin, null,
							_type, Enum_PouProgStyle.LD);
						pou.Name = name.Text;
						pou.VariableCode = variable.Text;
						while (pou.Count < ldnet)
						{
							PouNet net = new PouNet(_origin.CreateMapNet(), pou);
							net.ID = pou.Count;
							pou.Children.Add(net);
						}
						for (int i = 0; i < ldnet; ++i)
						{
							IntSizedString comment = new IntSizedString();
							ByteSizedString func = new ByteSizedString();
							PouNet net = pou.Children[i];
							// Each net's comment and function strings are read and dropped. One
							// more byte is skipped after them (Save writes 0x08 there). The three
							// section reads must keep the order output, input, coil that Save
							// writes.
							comment.Load(reader);
							func.Load(reader);
							reader.ReadByte();
							LDBuildOutput(net[0], reader);
							LDBuildInput(net[0], reader);
							LDBuildCoil(net[0], reader);
						}
						break;

					case 0x11:
						{
							int fbdnet = reader.ReadInt16();
							pou = new Pou(_origin, null,
							_type, Enum_PouProgStyle.FBD);
							pou.Name = name.Text;
							pou.VariableCode = variable.Text;
							while (pou.Count < fbdnet)
							{
								PouNet net = new PouNet(_origin.CreateMapNet(), pou);
								net.ID = pou.Count;
								pou.Children.Add(net);
							}
							for (int i = 0; i < fbdnet; ++i)
							{
								IntSizedString comment = new IntSizedString();
								ByteSizedString func = new ByteSizedString();
								PouNet net = pou.Children[i];
								bool stackout = false;
								comment.Load(reader);
								func.Load(reader);
								isfbd = true;
								// The top-level FBD node becomes the net's first object. Its end
								// flag is not needed here because each net holds exactly one node.
								net.Objs[0] = (PouObj)FBDBuild(reader, out stackout);
								isfbd = false;
							}
							break;
						}
					case 0x29:
						// A negative count leaves the loop empty.
						int things = reader.ReadInt16();
						for (int i = 0; i < things; ++i)
						{
							reader.ReadByte();
						}
						break;
				}
			}
			reader.Close();
			stream.Close();
			return pou;
		}
		/// <summary>
		/// When true, LDBuildBlockEN returns right after LDBuildBlock and reads no trailing output
		/// count or list. It is set only around blocks tagged with nibble 5 alone.
		/// </summary>
		private bool noblocktail = false;
		private bool isfbd = true;
		/// <summary>
		/// 构建输出
		/// </summary>
		private void LDBuildOutput(IPouObj _obj, BinaryReader br)
		{
			if (!(_obj is IPouSequ))
				return;
			IPouSequ meta = (IPouSequ)_obj;
			byte b = br.ReadByte();
			if (b == 0xff)
				return;
			do
			{
				IPouObj str = null;
				if ((b & 0x0f) == 0x03)
				{
					b = br.ReadByte();
					if ((b & 0x0f) == 0x02)
					{ //EN  Operator
						str = LDBuildOperatorEN(br);
					}
					else if ((b & 0x0f) == 0x04)
					{ // Function
						str = LDBuildFunction(br);
					}
					else if ((b & 0x0f) == 0x05)
					{ // 块 EN
						str = LDBuildBlockEN(br);
					}
				}
				else if ((b & 0x0f) == 0x05)
				{      // 块
					noblocktail = true;
					str = LDBuildBlockEN(br);
					noblocktail = false;
				}
				if (str != null)
				{
					// The first block replaces an empty placeholder in slot 1. Later blocks are
					// appended at the end of the sequence.
					if (meta[1] is IPouEmpty)
						meta.Replace(1, str);
					else
						meta.Insert(meta.Count, str);
				}
			} while ((b & 0x40) == 0);
		}
		/// <summary>
		/// 构建输入
		/// </summary>
		private void LDBuildInput(IPouObj _obj, BinaryReader br)
		{
			if (!(_obj is IPouSequ))
				return;
			IPouSequ meta = (IPouSequ)_obj;
			PouNet net = (PouNet)_obj.Network;
			byte tail;
			do
			{
				tail = br.ReadByte();
				ByteSizedString str = new ByteSizedString();
				if (tail == 0x00)
					break;
				IPouObj obj = null;
				if ((tail & 0x0f) == 0x0b)
				{// 常规块
					PouUnit unit = new PouUnit();
					unit.LDBaseLogic.E = Enum_LDBaseLogic.EXPRESSION;
					unit.FillInput(1);
					if ((tail & 0x80) != 0)
						unit.LDBaseLogic.Attributes |= Enum_LDBaseLogicAttributes.INVERT;
					str.Load(br);
					((PouArg)unit[0]).Text = str.Text;
					obj = unit;
				}
				else if ((tail & 0x0f) == 0x09 || (tail & 0x0f) == 0x0a)
				{// 正序、逆序结构
					Enum_PouObj e = Enum_PouObj.PositiveOut;
					if ((tail & 0x0f) == 0x0a)
						e = Enum_PouObj.NegativeOut;
					PouSequ sequ = new PouSequ(e);
					LDBuildInput(sequ, br);
					obj = sequ;
				}
				else if ((tail & 0x0f) == 0x05)
				{// 块
					obj = LDBuildBlock(br);
				}
				if (obj == null)
					break;
				// A Root sequence holds a single input item in slot 0, so the method returns after
				// storing it and does not wait for a 0x40 bit.
				if (meta.E == Enum_PouObj.Root)
				{
					meta.Replace(0, obj);
					return;
				}
				meta.Insert(meta.Count, obj);
			} while ((tail & 0x40) == 0);
		}
		/// <summary>
		/// 构建线圈
		/// </summary>
		private void LDBuildCoil(IPouObj _obj, BinaryReader br)
		{
			if (!(_obj is IPouSequ))
				return;
			IPouSequ meta = (IPouSequ)_obj;
			PouNet net = (PouNet)meta.Network;
			// The coil count is a signed 16-bit value. Each coil is a tag whose low nibble 0 to 3
			// maps to plain, inverted, set or reset, followed by the coil's text.
			int coilLen = br.ReadInt16();
			for (int i = 0; i < coilLen; i++)
			{
				byte tail = br.ReadByte();
				ByteSizedString str = new ByteSizedString();
				Enum_LDBaseLogic logic = Enum_LDBaseLogic.NONE;
				Enum_LDBaseLogicAttributes attr = Enum_LDBaseLogicAttributes.NONE;
				switch (tail & 0x0F)
				{
					case 0x00:
						logic = Enum_LDBaseLogic.COIL;
						break;
					case 0x01:
						logic = Enum_LDBaseLogic.COIL;
						attr = Enum_LDBaseLogicAttributes.INVERT;
						break;
					case 0x02:
						logic = Enum_LDBaseLogic.COIL;
						attr = Enum_LDBaseLogicAttributes.SET;
						break;
					case 0x03:
						logic = Enum_LDBaseLogic.COIL;
						attr = Enum_LDBaseLogicAttributes.RESET;
						break;
				}
				// An entry with any other nibble is skipped, and no string is read for it.
				if (logic == Enum_LDBaseLogic.NONE)
					continue;
				PouUnit unit = new PouUnit();
				unit.LDBaseLogic.E = logic;
				unit.LDBaseLogic.Attributes = attr;
				unit.FillInput(1);
				str.Load(br);
				((PouArg)unit[0]).Text = str.Text;
				if (meta[1] is IPouEmpty)
					meta.Replace(1, unit);
				else
					meta.Insert(meta.Count, unit);
			}
		}
		/// <summary>
		/// The block layout is: type string, inputs, instance-name string, an Int16 output count
		/// with that many outputs, then a 4-byte value that is read and discarded.
		/// </summary>
		private IPouUnit LDBuildBlock(BinaryReader br)
		{
			ByteSizedString type = new ByteSizedString();
			ByteSizedString name = new ByteSizedString();
			PouUnit unit = new PouUnit();
			type.Load(br);
			unit.BlockName = type.Text;
			LDBuildBlockInput(unit, br);
			name.Load(br);
			unit.Name = name.Text;
			int outnum = br.ReadInt16();
			for (int i = 0; i < outnum; ++i)
				LDBuildBlockOutput(unit, br);
			br.ReadInt32();
			return unit;
		}
		/// <summary>
		/// _EN 块有 en 缺省
		/// </summary>
		private IPouUnit LDBuildBlockEN(BinaryReader br)
		{
			PouUnit unit = (PouUnit)LDBuildBlock(br);
			if (noblocktail)
				return unit;
			int num = br.ReadInt16();
			for (int i = 0; i < num; ++i)
				LDBuildBlockOutput(unit, br);
			return unit;
		}
		/// <summary>
		/// 读取 Function 块
		/// </summary>
		private IPouUnit LDBuildFunction(BinaryReader br)
		{
			ByteSizedString name = new ByteSizedString();
			PouUnit unit = new PouUnit();
			LDBuildBlockInput(unit, br);
			name.Load(br);
			unit.Name = name.Text;
			int outnum = br.ReadInt16();
			for (int i = 0; i < outnum; ++i)
				LDBuildBlockOutput(unit, br);
			return unit;
		}
		/// <summary>
		/// Inputs start directly with tagged arguments, with no EN header byte, and are followed by
		/// the name. The outputs are read only by the EN variant.
		/// </summary>
		private IPouUnit LDBuildOperator(BinaryReader br)
		{
			ByteSizedString name = new ByteSizedString();
			PouUnit unit = new PouUnit();
			LDBuildUnitInput(unit, br);
			name.Load(br);
			unit.Name = name.Text;
			return unit;
		}
		/// <summary>
		/// 构建运算块
		/// </summary>
		private IPouUnit LDBuildOperatorEN(BinaryReader br)
		{
			IPouUnit unit = LDBuildOperator(br);
			int outnum = br.ReadInt16();
			for (int i = 0; i < outnum; ++i)
				LDBuildUnitOutput(unit, br);
			return unit;
		}
		/// <summary>
		/// An assignment has inputs and counted outputs but no name string.
		/// </summary>
		private IPouAssign LDBuildAssign(BinaryReader br)
		{
			PouAssign assign = new PouAssign();
			LDBuildUnitInput(assign, br);
			int outnum = br.ReadInt16();
			for (int i = 0; i < outnum; ++i)
				LDBuildUnitOutput(assign, br);
			return assign;
		}
		/// <summary>
		/// 构建块输入
		/// </summary>
		private void LDBuildBlockInput(IPouUnit _unit, BinaryReader br)
		{
			byte b = br.ReadByte();
			if (b == 0xff)
				return;
			if ((b & 0x0F) != 0x00) // 块第一个必须是 EN
				return;
			PouUnit unit = (PouUnit)_unit;
			PouArg arg = new PouArg();
			arg.Parent = unit;
			unit.Items.Add(arg);
			if ((b & 0x40) != 0)// EN 缺省
				return;
			LDBuildUnitInput(unit, br);
		}
		/// <summary>
		/// 构建块输出
		/// </summary>
		private void LDBuildBlockOutput(IPouUnit _unit, BinaryReader br)
		{
			LDBuildUnitOutput(_unit, br);
		}
		/// <summary>
		/// Each argument tag's nibble selects its content: 1 is literal text, 2 an operator, 3 an
		/// assignment, 5 a block. Nested nodes hang off `arg.Ex` with parent links both ways. Any
		/// other nibble, such as the 0 Save writes for a leading EN, adds an empty argument.
		/// </summary>
		private void LDBuildUnitInput(IPouUnit _unit, BinaryReader br)
		{
			PouUnit unit = (PouUnit)_unit;
			//重复构建直到一个块结
			PouArg arg;
			byte tail;
			do
			{
				arg = new PouArg();
				tail = br.ReadByte();
				if ((tail & 0x0F) == 0x01)
				{
					ByteSizedString str = new ByteSizedString();
					str.Load(br);
					arg.Text = str.Text;
				}
				else if ((tail & 0x0F) == 0x02)
				{
					PouUnit op = (PouUnit)LDBuildOperator(br);
					op.Parent = arg;
					arg.Ex = op;
				}
				else if ((tail & 0x0F) == 0x03)
				{
					PouAssign assign = (PouAssign)LDBuildAssign(br);
					assign.Parent = arg;
					arg.Ex = assign;
				}
				else if ((tail & 0x0F) == 0x05)
				{
					PouUnit block = (PouUnit)LDBuildBlock(br);
					block.Parent = arg;
					arg.Ex = block;
				}
				arg.Parent = unit;
				unit.Items.Add(arg);
			} while ((tail & 0x40) == 0);
		}
		/// <summary>
		/// Only nibble 0 is followed by a name string. Any other tag consumes one byte and adds
		/// nothing.
		/// </summary>
		private void LDBuildUnitOutput(IPouUnit _unit, BinaryReader br)
		{
			PouUnit unit = (PouUnit)_unit;
			if ((br.ReadByte() & 0x0F) != 0x00)
				return;
			ByteSizedString str = new ByteSizedString();
			PouArg arg = new PouArg();
			arg.Parent = unit;
			str.Load(br);
			arg.Text = str.Text;
			unit.Items.Add(arg);
		}
	}
}
