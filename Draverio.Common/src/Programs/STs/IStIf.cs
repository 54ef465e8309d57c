using System.ComponentModel;

namespace Draverio.Common.Programs.STs
{
	/// <summary>
	/// An IF statement: its branches in order, the IF, then each ELSIF, then any ELSE.
	/// </summary>
	public interface IStIf : IStObject, INotifyPropertyChanged
	{
		int Count { get; }
		IStIfCase this[int id] { get; }
	}
}
