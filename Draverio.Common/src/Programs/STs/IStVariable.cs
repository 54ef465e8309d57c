/*
 * One declared variable, with its group and its declaration and index in that declaration. It also
 * has the group attributes, name, address, data type and initial value.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
namespace Draverio.Common.Programs.STs
{
	public interface IStVariable
	{
		IStVariableGroup Group { get; }
		IStVariableDeclear Declear { get; }
		int IndexOfDeclear { get; }
		/// <summary>
		/// MainAttribute and the three flags mirror the IStVariableGroup members of the same names.
		/// </summary>
		Enum_CsVar MainAttribute { get; }
		bool IsConstant { get; }
		bool IsRetain { get; }
		bool IsPersistent { get; }
		IStName Name { get; }
		IStAddress Address { get; }
		IStDataType DataType { get; }
		IStInitialValue InitialValue { get; }
	}
}
