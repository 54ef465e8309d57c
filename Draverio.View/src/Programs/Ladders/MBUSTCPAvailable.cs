/*
 * Fixed special input key giving the range text "1~0xFFFE" with no comment.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class MBUSTCPAvailable : ISpecialInputKey
	{
		public string Text
		{
			get { return "1~0xFFFE"; }
		}
		public string Comment
		{
			get { return ""; }
		}
	}
}
