/*
 * Reads one FBD network node from the stream, recursing for branches. The low nibble of a tag byte
 * selects the node kind. Bit 0x40 reports through `stackout` that this node is the last in its
 * parent's list. A multi-branch unit keeps reading children until one reports that bit. Nibbles 3
 * and 5 hand off to the LD block readers in the other part of this class.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.Ladders;
using System.IO;

namespace Draverio.Core.CodeSys.Files
{
	partial class Program
	{
		private IPouObj FBDBuild(BinaryReader br, out bool stackout)
		{
			byte tail = br.ReadByte();
			bool _stackout = false;
			stackout = (tail & 0x40) != 0;
			switch (tail & 0x0F)
			{
				case 0x00:
				case 0x01:
					PouArg eh = new PouArg();
					ByteSizedString str = new ByteSizedString();
					str.Load(br);
					eh.Text = str.Text;
					return eh;
				//多分支块
				case 0x02:
					IPouUnit operator_unit = new PouUnit();
					while (_stackout == false)
					{
						// The loop stops on the child's own 0x40 flag, so a branch with no flagged
						// child reads on past its end.
						IPouObj op = FBDBuild(br, out _stackout);
						FBDUnitAdd(operator_unit, op);
					}
					return operator_unit;
				//带EN的块
				case 0x03:
					tail = br.ReadByte();
					if ((tail & 0x0F) == 0x02) // EN  Operator
						return LDBuildOperatorEN(br);
					else if ((tail & 0x0F) == 0x04) // Function
						return LDBuildFunction(br);
					else if ((tail & 0x0F) == 0x05) // 块 EN
						return LDBuildBlockEN(br);
					break;
				//无EN的块
				case 0x05:
					// `noblocktail` makes LDBuildBlockEN stop after the plain block, without its
					// extra output list. It is cleared again so that later EN blocks read their
					// tail.
					noblocktail = true;
					IPouUnit unit = LDBuildBlockEN(br);
					noblocktail = false;
					return unit;
			}
			return null;
		}
		/// <summary>
		/// 在块中添加分支
		/// </summary>
		private void FBDUnitAdd(IPouUnit unit, IPouObj add)
		{
			// Units and other non-argument nodes are wrapped in a PouArg through `Ex`, so a unit's
			// Items hold only arguments.
			if (!(add is IPouArg))
				add = new PouArg() { Ex = add };
			PouUnit _unit = (PouUnit)unit;
			PouObj _add = (PouObj)add;
			_add.Parent = _unit;
			_unit.Items.Add(_add);
		}
	}
}
