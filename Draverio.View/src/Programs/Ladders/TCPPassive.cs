/*
 * Fixed special input key with text "K1" whose comment is read from the TCP_Passive resource
 * string.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class TCPPassive : ISpecialInputKey
	{
		public string Text
		{
			get { return "K1"; }
		}
		public string Comment
		{
			get
			{
				return Common.Properties.Resources.TCP_Passive;
			}
		}
	}
}
