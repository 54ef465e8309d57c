/*
 * Abstract base for comparison alert items. It holds the enabled flag, the getter value, the
 * message and the alarm-edge flag, and copies these through Clone, Load and XML Save and Load.
 * Subclasses supply XName, Create, ForEachValue and the Alert check.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace Draverio.UDVs.Alerts
{
	public abstract class UDVCmpAlertItem : IUDVCmpAlertItem
	{
		private bool isenabled = true;
		private IUDVValue getter;
		private string message;
		/// <summary>
		/// Remembers whether the item was in alarm at the last check, so subclasses can report only
		/// new alarms. AlertReset clears it.
		/// </summary>
		protected bool hasalerted = false;

		public abstract string XName { get; }
		public abstract UDVCmpAlertItem Create();
		public bool IsEnabled { get { return isenabled; } set { isenabled = value; IvProp("IsEnabled"); } }
		public IUDVValue Getter { get { return getter; } set { getter = value; IvProp("Getter"); } }
		public ILadVal PlcValue { get { return UDVCmpAlert.GetPlcValue(getter); } }
		public string Message { get { return message; } set { message = value; IvProp("Message"); } }
		public abstract void ForEachValue(Action<IUDVValue> action);

		public virtual UDVCmpAlertItem Clone()
		{
			// Create gives a blank instance of the runtime subclass, and the virtual Load lets
			// overrides copy their own fields.
			UDVCmpAlertItem item = Create();
			item.Load(this);
			return item;
		}
		public virtual void Load(UDVCmpAlertItem that)
		{
			this.IsEnabled = that.IsEnabled;
			this.Getter = that.Getter?.Clone();
			this.Message = that.Message;
		}
		public virtual void Save(XElement xe)
		{
			xe.SetB("IsEnabled", IsEnabled);
			if (Getter != null)
				xe.SetV("Getter", UDVValue.ToStringWithTypeUnknown(Getter));
			xe.SetV("Message", Message);
		}
		public virtual void Load(XElement xe)
		{
			foreach (XAttribute attr in xe.Attributes())
			{
				switch (attr.Name.LocalName)
				{
					case "IsEnabled":
						// Parsed straight into the field, so no IsEnabled event fires, and text
						// that cannot be parsed sets it to false.
						bool.TryParse(attr.Value, out isenabled);
						break;
					case "Getter":
						Getter = UDVValue.ParseWithTypeUnknown(attr.Value);
						break;
					case "Message":
						Message = attr.Value;
						break;
				}
			}
		}
		public abstract bool Alert();

		/// <summary>
		/// After a reset, the next Alert that finds its condition true reports it again.
		/// </summary>
		public void AlertReset()
		{
			hasalerted = false;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
