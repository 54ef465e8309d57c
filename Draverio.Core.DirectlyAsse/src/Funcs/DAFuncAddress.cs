/*
 * Builds a named function-address record and returns null when the name is not identifier-shaped
 * (a letter or underscore, then letters, digits or underscores); for any device other than RT1061,
 * an odd address is rounded down to even.
 */
namespace Draverio.Core.DirectlyAsse.Funcs
{
	using Draverio.Common;
	using System.Linq;

	public class DAFuncAddress
	{
		private string name;
		private uint address;
		private uint size;

		public static DAFuncAddress Create(string name, uint address, uint size = 0)
		{
			// `!= true` also takes this branch when Device is null, so 0x1001 becomes 0x1000 and
			// 0x1000 stays as it is.
			if (App.MC.Pro.Device?.IsRT1061 != true)
			{
				if ((address & 1) == 1)
				{
					address--;
				}
			}
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (!char.IsLetter(name[0]) && name[0] != '_')
			{
				return null;
			}
			if (name.FirstOrDefault(c => !char.IsLetterOrDigit(c) && c != '_') != default(char))
			{
				return null;
			}
			return new DAFuncAddress()
			{
				name = name,
				address = address,
				size = size
			};
		}

		public string Name
		{
			get => this.name;
			set => this.name = value;
		}

		public uint Address
		{
			get => this.address;
			set => this.address = value;
		}

		public uint Size
		{
			get => this.size;
			set => this.size = value;
		}
	}
}
