using System.ComponentModel;

namespace Draverio.Common.Programs.STs
{
	/// <summary>
	/// An initial value in round brackets, made of member assignments.
	/// </summary>
	public interface IStInitialRound : IStInitialValue, INotifyPropertyChanged
	{
		int Count { get; }
		IStInitialMember this[int id] { get; }
	}
}
