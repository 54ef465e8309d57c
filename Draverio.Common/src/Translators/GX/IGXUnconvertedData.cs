using Draverio.Common.Programs.STLs;


namespace Draverio.Common.Translators.GX
{
	/// <summary>
	/// GX data that could not be converted. Comments can still be looked up by unit or by register
	/// name.
	/// </summary>
	public interface IGXUnconvertedData
	{
		string GetComment(IStlUnit unit);

		string GetComment(string register_name);

		/// <summary>
		/// Register name to comment, as read from the source project (036's remapper moves them).
		/// </summary>
		System.Collections.Generic.IDictionary<string, string> RegisterComments { get; }

		/// <summary>
		/// Output unit to the comment that followed it in the source program.
		/// </summary>
		System.Collections.Generic.IDictionary<IStlUnit, string> OutputComments { get; }
	}
}
