/*
 * Fixed special input key offering the value "K65535" with the comment "Always".
 */
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class MBUSTCPRetryMax : ISpecialInputKey
	{
		public string Text
		{
			get { return "K65535"; }
		}
		public string Comment
		{
			get { return "Always"; }
		}
	}
}
