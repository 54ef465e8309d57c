/*
 * An operator node whose kind E is read-only.
 */
using System.ComponentModel;

namespace Draverio.Common.Programs.STs
{
	public interface IStOper : IStObject, INotifyPropertyChanged
	{
		Enum_StOper E { get; }
	}
}
