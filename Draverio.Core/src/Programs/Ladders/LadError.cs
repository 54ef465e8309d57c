/*
 * Pairs a ladder error kind with optional explicit text; Message and ToString prefer that text,
 * otherwise they use a localized lookup.
 */
namespace Draverio.Core.Programs.Ladders
{
	public class LadError : Common.Programs.Ladders.ILadError
	{
		private Common.Programs.Ladders.Enum_ILadError e;
		private string message;

		public LadError(Common.Programs.Ladders.Enum_ILadError _e)
		{
			e = _e;
			message = null;
		}
		public LadError(Common.Programs.Ladders.Enum_ILadError _e, string _message)
		{
			e = _e;
			message = _message;
		}
		public override string ToString()
		{
			return Message;
		}
		public Common.Programs.Ladders.Enum_ILadError E { get { return e; } }
		public string Message
		{
			get
			{
				if (!string.IsNullOrEmpty(message))
					return message;
				// The key embeds the kind's enum name, as in "Error.LadError.X"; a null lookup
				// result gives an empty string.
				var s = Common.App.LS[$"Error.LadError.{e}"];
				if (s != null)
					return s.ToString();
				else
					return string.Empty;
			}
		}
	}
}
