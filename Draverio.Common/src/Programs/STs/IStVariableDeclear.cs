/*
 * A declaration holds a list of names with one address, one data type and one initial value, and
 * creates an IStVariable for a group and an index.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.STs
{
	public interface IStVariableDeclear : IStObject, INotifyPropertyChanged
	{
		IList<IStName> Names { get; }
		IStAddress Address { get; }
		IStDataType DataType { get; }
		IStInitialValue InitialValue { get; }
		/// <summary>
		/// IStVariable exposes Group and IndexOfDeclear, whose types match these two arguments.
		/// </summary>
		IStVariable CreateVariable(IStVariableGroup group, int index);
	}
}
