/*
 * Turns a client number into a special input key, so 3 shows as text "K3" with comment "socket3",
 * without a space.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class MBUSTCPClientId : ISpecialInputKey
	{
		private int id;
		public MBUSTCPClientId(int _id)
		{
			id = _id;
		}
		public int Id
		{
			get { return id; }
		}
		public string Text
		{
			get
			{
				return "K" + Id.ToString();
			}
		}
		public string Comment
		{
			get
			{
				return "socket" + Id.ToString();
			}
		}
	}
}
