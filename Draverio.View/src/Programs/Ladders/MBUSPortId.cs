/*
 * Turns a port number into a special input key, so 2 shows as text "K2" with comment "COM2".
 */
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class MBUSPortId : ISpecialInputKey
	{
		private int id;
		public MBUSPortId(int _id)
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
				return "COM" + Id.ToString();
			}
		}
	}
}
