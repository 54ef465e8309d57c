/*
 * Declares a list of interaction items, each tying a ladder value to an address key and a position
 * key. Both keys are comparable, so items can be ordered by either one. GetOccupied gives a list
 * of byte-sized occupation marks for one base type. All five interfaces here are disposable.
 */
using System;
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
namespace Draverio.Common.Programs.Values
{
	public interface IInteraction : INotifyPropertyChanged, IQList<IInteractionItem>, IDisposable
	{
		IProject Parent { get; }
		bool WaitCompile { get; }
		IInteractionOccupied GetOccupied(IValBaseType valtype);
		void Export(string filename);
	}
	public interface IInteractionAddress : IComparable<IInteractionAddress>, IComparable, IDisposable
	{
		ILadVal LadVal { get; }
	}
	public interface IInteractionPosition : IComparable<IInteractionPosition>, IComparable, IDisposable
	{
		ILadVal LadVal { get; }
	}
	public interface IInteractionItem : IDisposable
	{
		ILadVal LadVal { get; }
		IInteractionAddress Address { get; }
		IInteractionPosition Position { get; }
	}
	public interface IInteractionOccupied : IQList<Enum_InteractionOccupied>, IDisposable
	{
		IValBaseType ValType { get; }
	}
	/// <summary>
	/// Backed by a byte, so the implicit values are Disable 1, b 2, F 3, D 4 and W 5.
	/// </summary>
	public enum Enum_InteractionOccupied : byte
	{
		None = 0,
		Disable,
		b, F, D, W
	}
}
