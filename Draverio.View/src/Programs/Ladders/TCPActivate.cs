/*
 * Fixed special input key with text "K0" whose comment is read from the TCP_Activate resource
 * string.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
	public class TCPActivate : ISpecialInputKey
	{
		public string Text
		{
			get
			{
				return "K0";
			}
		}
		public string Comment
		{
			get
			{
				return Common.Properties.Resources.TCP_Activate;
			}
		}
	}
}
