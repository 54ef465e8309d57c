/*
 * An IStError that also carries a variable name and a data type.
 */
namespace Draverio.Common.Programs.STs
{
	public interface IStVariableError : IStError
	{
		string VariableName { get; set; }
		IStDataType DataType { get; set; }
	}
}
