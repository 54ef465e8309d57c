using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs
{
	/// <summary>破綻-構文エラー</summary>
	public class StError : IStError
	{

		private IStCore parent;
		protected Enum_StError e;
		protected Enum_StErrorPlace place;
		protected string message;
		protected int index;
		protected int length;

		public StError(IStCore _parent, Enum_StError _e)
		{
			parent = _parent;
			e = _e;
			place = Enum_StErrorPlace.CompileTime;
			message = string.Empty;
			// Called here so an error has readable text even when whoever creates it sets no
			// Message.
			UpdateMessage();
		}

		public override string ToString() => Message;

		public IStCore Parent
		{
			get
			{
				return parent;
			}
		}

		public Enum_StError E
		{
			get
			{
				return e;
			}
		}

		public Enum_StErrorPlace Place
		{
			get
			{
				return place;
			}
			set
			{
				place = value;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}

		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		public int Length
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}

		public void UpdateMessage()
		{
			// Looks up the resource key "Message_" plus the enum name, e.g. "Message_Unknown" for
			// Enum_StError.Unexpected. A missing or empty resource falls back to the enum name, so
			// Message is never empty after this.
			message = Common.Properties.Resources.ResourceManager.GetString("Message_" + e.ToString());
			if (string.IsNullOrEmpty(message))
			{
				message = e.ToString();
			}
		}

	}
}
