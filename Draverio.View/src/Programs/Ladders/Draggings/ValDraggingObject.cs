/*
 * Holds the state of a value being dragged: the dragged info, the value and net it would drop
 * onto, two coordinate pairs and a dash animation counter. Every setter stores its value and then
 * raises PropertyChanged with the property name, even when the value is unchanged, so listeners
 * are notified on each assignment.
 */
using System.ComponentModel;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders.Draggings
{
	public class ValDraggingObject : IValDraggingObject, INotifyPropertyChanged
	{
		private IValInfo info;
		private ILadVal droptarget;
		private ILadNet dropnet;
		private int x;
		private int y;
		private int xi;
		private int yi;
		private int dashtick;
		private int dashtickmax;

		public ValDraggingObject(IValInfo _info)
		{
			info = _info;
			droptarget = null;
			xi = 0;
			yi = 0;
			dashtick = 0;
			// DashTickMax starts at 64, so DashTick*8/DashTickMax in the views gives offsets 0 to
			// 7 while DashTick stays within 0 to 63.
			dashtickmax = 64;
		}

		public IValInfo Info { get { return info; } }

		public ILadVal DropTarget
		{
			get { return droptarget; }
			set { _SetDropTarget(value); }
		}

		public ILadNet DropNet
		{
			get { return dropnet; }
			set { _SetDropNet(value); }
		}

		public int X
		{
			get { return x; }
			set { _SetX(value); }
		}

		public int Y
		{
			get { return y; }
			set { _SetY(value); }
		}

		public int XI
		{
			get { return xi; }
			set { _SetXI(value); }
		}

		public int YI
		{
			get { return yi; }
			set { _SetYI(value); }
		}

		public int DashTick
		{
			get { return dashtick; }
			set { _SetDashTick(value); }
		}

		public int DashTickMax
		{
			get { return dashtickmax; }
			set { _SetDashTickMax(value); }
		}

		protected void _SetDropTarget(ILadVal value)
		{
			droptarget = value;
			IvProp("DropTarget");
		}

		protected void _SetDropNet(ILadNet value)
		{
			dropnet = value;
			IvProp("DropNet");
		}

		protected void _SetX(int value)
		{
			x = value;
			IvProp("X");
		}

		protected void _SetY(int value)
		{
			y = value;
			IvProp("Y");
		}

		protected void _SetXI(int value)
		{
			xi = value;
			IvProp("XI");
		}

		protected void _SetYI(int value)
		{
			yi = value;
			IvProp("YI");
		}

		protected void _SetDashTick(int value)
		{
			dashtick = value;
			IvProp("DashTick");
		}

		protected void _SetDashTickMax(int value)
		{
			dashtickmax = value;
			IvProp("DashTickMax");
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The handler is copied to a local first, so an unsubscribe between the null check and the
		/// call cannot leave the call on null.
		/// </summary>
		protected void IvProp(string name)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(name));
		}
	}
}
