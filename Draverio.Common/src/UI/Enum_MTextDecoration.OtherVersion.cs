namespace Draverio.Common.UI
{
	/// <summary>
	/// Underline style for a text run; None is the default because it is the first member.
	/// </summary>
	public enum Enum_MTextDecoration
	{
		None,
		/// <summary>error, red wave line</summary>
		ErrorRedWaveLine,
		/// <summary>database, type, blue underline</summary>
		BlueUnderline
	}
}
