/*
 * A group of variable declarations with its main attribute and its constant, retain and persistent
 * flags.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.STs
{
	public interface IStVariableGroup : IStObject, INotifyPropertyChanged, IQList<IStVariableDeclear>
	{
		Enum_CsVar MainAttribute { get; }
		bool IsConstant { get; }
		bool IsRetain { get; }
		bool IsPersistent { get; }
	}
}
