/*
 * Holds shared state for a set of WPF controls built from IUDVObject instances: one control per
 * object, one event hub per object, and per-value overrides keyed by IUDVValue. GetOrCreate caches
 * controls so repeated requests return the same instance. AddEventListener and InvokeEvent route
 * events through hubs created on first use, and GetValue reads overrides before falling back to
 * the value's own Value. The flag and vector properties raise PropertyChanged on every set, which
 * is how bound controls such as UDVWpfMedia track IsEnabled.
 */
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Draverio.View.UDVs.Visuals
{
	public class UDVWpfRoot : INotifyPropertyChanged
	{
		private Dictionary<IUDVObject, UDVWpfControl> o2c = new Dictionary<IUDVObject, UDVWpfControl>();
		private Dictionary<IUDVObject, UDVWpfEventHandlerObject> evs = new Dictionary<IUDVObject, UDVWpfEventHandlerObject>();
		private Dictionary<IUDVValue, object> vvs = new Dictionary<IUDVValue, object>();

		public bool IsEnabled
		{
			get { return this.isenabled; }
			set
			{
				this.isenabled = value;
				this.IvProp("IsEnabled");
			}
		}
		/// <summary>
		/// Defaults to true, as does isediting, while ismoving starts false.
		/// </summary>
		private bool isenabled = true;
		public bool IsEditing
		{
			get { return this.isediting; }
			set
			{
				this.isediting = value;
				this.IvProp("IsEditing");
			}
		}
		private bool isediting = true;
		public bool IsMoving
		{
			get { return this.ismoving; }
			set
			{
				this.ismoving = value;
				this.IvProp("IsMoving");
			}
		}
		private bool ismoving;
		public Vector MovingTransform
		{
			get { return this.movingtransform; }
			set
			{
				this.movingtransform = value;
				this.IvProp("MovingTransform");
			}
		}
		private Vector movingtransform;

		public void Clear()
		{
			// ToArray takes a snapshot, so the dictionaries are not being enumerated while each
			// Dispose runs.
			foreach (var i in this.o2c.Values.ToArray()) i.Dispose();
			foreach (var i in this.evs.Values.ToArray()) i.Dispose();
			this.o2c.Clear();
			this.evs.Clear();
			this.vvs.Clear();
		}

		public UDVWpfControl GetOrCreate(IUDVObject obj)
		{
			UDVWpfControl ctrl = null;
			if (obj == null) return null;
			// The new control gets the object as its DataContext and is cached, so a later call
			// with the same key returns it.
			if (!this.o2c.TryGetValue(obj, out ctrl))
			{
				ctrl = new UDVWpfControl(this);
				ctrl.DataContext = obj;
				this.o2c.Add(obj, ctrl);
			}
			return ctrl;
		}
		public void AddEventListener(IUDVObject obj, UDVWpfEventHandler listener)
		{
			UDVWpfEventHandlerObject _event = null;
			if (obj == null) return;
			if (!this.evs.TryGetValue(obj, out _event))
			{
				_event = new UDVWpfEventHandlerObject();
				this.evs.Add(obj, _event);
			}
			_event.Event += listener;
		}
		public void RemoveEventListener(IUDVObject obj, UDVWpfEventHandler listener)
		{
			UDVWpfEventHandlerObject _event = null;
			if (obj == null) return;
			// An unknown object is ignored, and a hub whose listeners are all removed stays in the
			// map until Clear.
			if (!this.evs.TryGetValue(obj, out _event)) return;
			_event.Event -= listener;
		}
		public void InvokeEvent(IUDVObject obj, UDVWpfEvent ev)
		{
			UDVWpfEventHandlerObject _event = null;
			if (obj == null) return;
			// If no listener was ever added for obj, the event is dropped without error.
			if (!this.evs.TryGetValue(obj, out _event)) return;
			_event.Invoke(obj, ev);
		}

		public void SetValue(IUDVValue obj, object v)
		{
			if (obj == null) return;
			// Overwrites any existing override for the same key.
			if (this.vvs.ContainsKey(obj)) this.vvs[obj] = v;
			else this.vvs.Add(obj, v);
		}
		public T GetValue<T>(IUDVValue obj)
		{
			object o = null;
			// A stored override wins only if it is a T. A null or mistyped override falls through
			// to the typed Value: an int requested from an IUDVValue<int> whose override is a
			// string returns the value's own Value. Unlike the other methods, obj must not be null
			// here, because the dictionary lookup throws on a null key.
			if (this.vvs.TryGetValue(obj, out o) && o is T) return (T)o;
			else if (obj is IUDVValue<T>) return ((IUDVValue<T>)obj).Value;
			else return default(T);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name) { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
	}
}
