/*
 * Implements a bit alert item that fires when a PLC word read through one ushort value equals a
 * second ushort value. The string properties Getter and Compare edit the address text of those two
 * values. Load and Save copy the values between items or to and from XML attributes. Alert does
 * rising-edge detection using the hasalerted flag.
 */
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Xml.Linq;

namespace Draverio.UDVs.Alerts
{
	public class UDVBitAlertWordItem : UDVBitAlertItem, IUDVBitAlertWordItem
	{
		protected IUDVValue<ushort> udvgetter = new UDVPlcValue<ushort>();
		/// <summary>
		/// Raises both names because the Getter string is derived from this value.
		/// </summary>
		public IUDVValue<ushort> UDVGetter { get { return udvgetter; } set { udvgetter = value; IvProp("UDVGetter"); IvProp("Getter"); } }
		protected IUDVValue<ushort> udvcompare = new UDVPlcValue<ushort>();
		public IUDVValue<ushort> UDVCompare { get { return udvcompare; } set { udvcompare = value; IvProp("UDVCompare"); IvProp("Compare"); } }

		public string Getter
		{
			get
			{
				// Only PLC-backed values have a display name, so any other value kind, or null,
				// shows as empty.
				if (udvgetter is IUDVPlcValue)
					return ((IUDVPlcValue)udvgetter).PlcValue.ShowName;
				return string.Empty;
			}
			set
			{
				IUDVPlcValue<ushort> udv = udvgetter as IUDVPlcValue<ushort>;
				// If the current value is null or not a ushort PLC value, it is replaced by a new
				// PLC value holding the text, and the UDVGetter setter raises the notifications,
				// so the method returns early.
				if (udv == null)
				{
					udv = new UDVPlcValue<ushort>();
					udv.PlcValue.Text = value;
					this.UDVGetter = udv;
					return;
				}
				udv.PlcValue.Text = value;

				IvProp("Getter");
			}
		}
		public string Compare
		{
			get
			{
				if (udvcompare is IUDVPlcValue)
					return ((IUDVPlcValue)udvcompare).PlcValue.ShowName;
				return string.Empty;
			}
			set
			{
				IUDVPlcValue<ushort> udv = udvcompare as IUDVPlcValue<ushort>;
				if (udv == null)
				{
					udv = new UDVPlcValue<ushort>();
					udv.PlcValue.Text = value;
					this.UDVCompare = udv;
					return;
				}
				udv.PlcValue.Text = value;

				IvProp("Compare");
			}
		}

		public override string XName { get { return "Word"; } }
		public override UDVBitAlertItem Create()
		{
			return new UDVBitAlertWordItem();
		}
		public override void Load(UDVBitAlertItem _that)
		{
			base.Load(_that);
			// The base Load copies the common fields, and the word-specific values are copied only
			// when the source is also a word item.
			if (!(_that is UDVBitAlertWordItem)) return;
			UDVBitAlertWordItem that = (UDVBitAlertWordItem)_that;
			// The null-conditional leaves the value null when the source's value is null.
			this.UDVGetter = that.UDVGetter?.Clone();
			this.UDVCompare = that.UDVCompare?.Clone();
		}
		public override void Save(System.Xml.Linq.XElement xe)
		{
			base.Save(xe);
			if (UDVGetter != null)
				xe.SetV("Getter", UDVGetter.ToString());
			if (UDVCompare != null)
				xe.SetV("Compare", UDVCompare.ToString());
		}
		public override void Load(System.Xml.Linq.XElement xe)
		{
			base.Load(xe);
			// Unknown attributes are ignored, and a missing attribute keeps the current value.
			foreach (XAttribute attr in xe.Attributes())
			{
				switch (attr.Name.LocalName)
				{
					case "Getter":
						this.UDVGetter = UDVValue<ushort>.Parse(attr.Value);
						break;
					case "Compare":
						this.UDVCompare = UDVValue<ushort>.Parse(attr.Value);
						break;
				}
			}
		}
		public override void ForEachValue(Action<IUDVValue> action)
		{
			if (udvgetter != null && action != null)
				action.Invoke(udvgetter);
			if (udvcompare != null && action != null)
				action.Invoke(udvcompare);
		}

		/// <summary>
		/// Reports only the change from unequal to equal: reads of unequal, equal, equal, unequal,
		/// equal return false, true, false, false, true.
		/// </summary>
		public override bool Alert()
		{
			if (udvgetter == null) return false;
			if (udvcompare == null) return false;
			bool isalert = (udvgetter.Value == udvcompare.Value);
			bool to_code = (!hasalerted && isalert);
			hasalerted = isalert;
			return to_code;
		}
	}
}
