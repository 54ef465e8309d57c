/*
 * Declares a fix scheme tied to one error, fixed code text with two out integers, and the fields
 * of a variable to declare.
 */
namespace Draverio.Common.Programs.STs
{
	public interface IStFixingScheme
	{
		IStError Error { get; }
	}
	public interface IStFixingCode
	{
		string FixedCode(out int mod_start, out int mod_length);
	}
	/// <summary>
	/// All five fields here are strings, while IStVariable's DataType is an IStDataType.
	/// </summary>
	public interface IStFixingRequiredVarInfo
	{
		string VariableName { get; set; }
		string DataType { get; set; }
		string Address { get; set; }
		string InitialValue { get; set; }
		string Comment { get; set; }
	}
}
