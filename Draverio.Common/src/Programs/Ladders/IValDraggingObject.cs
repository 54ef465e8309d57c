/*
 * Bindable state of a dragged value: its info, the cell and network under it, grid positions, and
 * a tick count with its maximum.
 */
using System.ComponentModel;
using System.Windows;

using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	public interface IValDraggingObject : INotifyPropertyChanged
	{
		IValInfo Info { get; }
		ILadVal DropTarget { get; set; }
		ILadNet DropNet { get; set; }
		int X { get; set; }
		int Y { get; set; }
		int XI { get; set; }
		int YI { get; set; }
		int DashTick { get; set; }
		int DashTickMax { get; set; }
	}
}
