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
	}
}
