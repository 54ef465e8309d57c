/*
 * Turns a socket number into a special input key, so 4 shows as text "K4" with comment "Socket 4",
 * with a space.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class TCPSocket : ISpecialInputKey
	{
		private int id;
		public TCPSocket(int _id)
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
				return "Socket " + Id.ToString();
			}
		}
	}
}
