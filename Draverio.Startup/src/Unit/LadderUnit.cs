/*
 * Holds one ladder element: its kind E, a grid position X and Y, up to two operand texts, and a
 * vertical-line flag. Rand produces random sample elements from two ranges of the enum.
 */
namespace Draverio.Startup.Unit
{
	using System;

	public class LadderUnit
	{
		private Enum_LadderUnit e;
		private int x, y;
		private string text0, text1;
		private bool hasvline;
    
		public Enum_LadderUnit E { get => this.e; set => this.e = value; }
		public int X { get => this.x; set => this.x = value; }
		public int Y { get => this.y; set => this.y = value; }
		public string Text0 { get => this.text0; set => this.text0 = value; }
		public string Text1 { get => this.text1; set => this.text1 = value; }
		public bool HasVLine { get => this.hasvline; set => this.hasvline = value; }

		private static Random random = new Random();

		/// <summary>
		/// Random.Next returns non-negative values, so every modulo result below is non-negative.
		/// Rand never sets X, Y or HasVLine; the local x and y only feed the operand text.
		/// </summary>
		public static LadderUnit Rand()
		{
			LadderUnit ret = new LadderUnit();
			var pick = random.Next();
			var kind = random.Next();
			var x = random.Next();
			var y = random.Next();
			// This branch is taken when both low bits of pick are set, about one time in four. It
			// chooses an enum value from 11 to 28 with two operands, each from D0 to D7999.
			if((pick & 0b11) == 0b11)
			{
				ret.E = (Enum_LadderUnit)(2 + 9 + kind % 18);
				ret.Text0 = "D" + (x % 8000).ToString();
				ret.Text1 = "D" + (y % 8000).ToString();
			}
			else
			{
				// Otherwise the enum value is in the range 2 to 10, and the switch decides the
				// single operand text.
				ret.E = (Enum_LadderUnit)(2 + kind % 9);
				switch (ret.E)
				{
					case Enum_LadderUnit.F2_RisingTriggerContact:
					case Enum_LadderUnit.F3_FallingTriggerContact:
						// This forms "X0" followed by one bit and a value from 0 to 7. For
						// example, an odd x with y = 13 gives "X015".
						ret.Text0 = "X0" + (x & 1) + (y & 0b111);
						break;
					case Enum_LadderUnit.F6_InverseContact:
					case Enum_LadderUnit.F7_RisingEdgeContact:
					case Enum_LadderUnit.F8_FallingEdgeContact:
						// These three kinds leave Text0 null.
						break;
					default:
						ret.Text0 = "M" + (x % 8000);
						break;
				}
			}
			return ret;
		}

		public override string ToString()
		{
			// HasVLine is not included in this text.
			return $"({e},{x},{y},{text0},{text1})";
		}
	}
}
