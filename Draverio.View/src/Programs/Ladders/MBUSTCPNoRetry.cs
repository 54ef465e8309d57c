/*
 * Fixed special input key offering the value "K0" with the comment "No retry".
 */
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class MBUSTCPNoRetry : ISpecialInputKey
	{
		public string Text
		{
			get { return "K0"; }
		}
		public string Comment
		{
			get { return "No retry"; }
		}
	}
}
