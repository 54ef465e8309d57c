/*
 * Stores a variable address as a base name, an offset and a bit number. The defaults are base
 * "MX", offset 0 and bit 0, and the setters accept any value without a range check.
 */
using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs.Variables
{
	/// <summary>変数のアドレス</summary>
	public class StAddress : StObject, IStAddress
	{

		private string basename;
		private int offset;
		private int bit;

		public StAddress(IStCore _core) : base(_core)
		{
			basename = "MX";
			offset = 0;
			bit = 0;
		}

		public string Base
		{
			get
			{
				return basename;
			}
			set
			{
				basename = value;
			}
		}

		public int Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		public int Bit
		{
			get
			{
				return bit;
			}
			set
			{
				bit = value;
			}
		}

	}

}
