/*
 * Holds one comparison alert: an address getter, a type, a language and a data type, plus a list
 * of compare or value items built from the getter's address. SetCount generates or trims items,
 * assigning consecutive PLC addresses. Changing Type clears the items, and changing DataType
 * converts the getter and every item value to the new type. Clone, Load and Save copy the alert or
 * persist it as XML, with one child element per item. The alert raises PropertyChanged,
 * CollectionChanged with Reset after bulk changes, and Alerted through InvokeAlert.
 */
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Alerts
{
	public class UDVCmpAlert : IUDVCmpAlert
	{
		/// <summary>
		/// Resolves the PLC address behind a value, looking through one BCD wrapper; any other kind
		/// of value gives null.
		/// </summary>
		public static Common.Programs.Ladders.ILadVal GetPlcValue(IUDVValue getter)
		{
			if (getter is IUDVPlcValue)
				return ((IUDVPlcValue)getter).PlcValue;
			if (getter is IUDVBcdValue && ((IUDVBcdValue)getter).Source is IUDVPlcValue)
				return ((IUDVPlcValue)((IUDVBcdValue)getter).Source).PlcValue;
			return null;
		}


		private int id;

		private string name = "报警登陆";
		/// <summary>
		/// The type, language and data type default to the first entry of each shared list.
		/// </summary>
		private IUDVCmpAlertType type = UDVCmpAlertType.List[0];
		protected IUDVAlertLanguage language = UDVAlertLanguage.List[0];
		protected IUDVAlertDataType datatype = UDVAlertDataType.List[0];
		protected List<UDVCmpAlertItem> items = new List<UDVCmpAlertItem>();

		protected IUDVValue getter = new UDVPlcValue<ushort>();
		protected int timespan = 10;
		protected int timespanlast = 0;

		public override string ToString()
		{
			// The ID is padded to two digits, e.g. ID 3 named Temp gives "W03:Temp".
			return string.Format("W{0:d2}:{1}", ID, Name);
		}
		public string XName { get { return "UDVCmpAlert"; } }
		public int ID { get { return id; } set { id = value; IvProp("ID"); } }
		public string Name { get { return name; } set { name = value; IvProp("Name"); } }
		public IUDVCmpAlertType Type { get { return type; } set { _SetType(value); } }
		public IList<IUDVCmpAlertType> TypeList { get { return UDVCmpAlertType.List; } }
		public IUDVAlertLanguage Language { get { return language; } set { language = value; IvProp("Language"); } }
		public IList<IUDVAlertLanguage> LanguageList { get { return UDVAlertLanguage.List; } }
		public IUDVAlertDataType DataType { get { return datatype; } set { _SetDataType(value); } }
		public IList<IUDVAlertDataType> DataTypeList { get { return UDVAlertDataType.List; } }
		public IEnumerable<IUDVAlertItemBase> Items { get { return items; } }
		public IUDVValue Getter
		{
			get { return getter; }
			set
			{
				getter = value;
				IvProp("Getter");
				IvProp("PlcValue");
			}
		}
		public Common.Programs.Ladders.ILadVal PlcValue { get { return GetPlcValue(Getter); } }
		public int TimeSpan { get { return timespan; } set { timespan = value; IvProp("TimeSpan"); } }
		public int TimeSpanLast { get { return timespanlast; } set { timespanlast = value; IvProp("TimeSpanLast"); } }
		public int Count { get { return items.Count(); } }

		public IUDVCmpAlertItem this[int id]
		{
			get
			{
				// An out-of-range index returns null instead of throwing.
				if (id < 0 || id >= Count) return null;
				return items[id];
			}
		}

		/// <summary>
		/// Changing the type discards all items and signals a Reset, so a later SetCount rebuilds
		/// them with the new item classes.
		/// </summary>
		protected void _SetType(IUDVCmpAlertType value)
		{
			type = value;
			IvProp("Type");

			items.Clear();
			if (CollectionChanged != null) CollectionChanged(this, new NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
		}
		protected void _SetDataType(IUDVAlertDataType value)
		{
			datatype = value;
			// Constant-side values (limits, compare values) are converted with isconst true, while
			// getters are converted with isconst false.
			IvProp("DataType"); Getter = ReplaceNewValue(Getter, false);

			//replace all items data types
			foreach (UDVCmpAlertItem item in items)
			{
				if (item is UDVCmpAlertCmpItem)
				{
					UDVCmpAlertCmpItem _item = (UDVCmpAlertCmpItem)item;
					_item.Getter = ReplaceNewValue(_item.Getter, false);
					_item.UDVLimit = ReplaceNewValue(_item.UDVLimit, true);
				}
				if (item is UDVCmpAlertValItem)
				{
					UDVCmpAlertValItem _item = (UDVCmpAlertValItem)item;
					_item.Getter = ReplaceNewValue(_item.Getter, false);
					_item.UDVCompare = ReplaceNewValue(_item.UDVCompare, true);
				}
			}
		}
		public IUDVValue ReplaceNewValue(IUDVValue oldvalue, bool isconst = false)
		{
			return UDVAlertHelper.ReplaceNewValue(DataType, oldvalue, isconst);
		}

		/// <summary>
		/// Trims the list to newcount*4 items, then validates the getter's address and rebuilds the
		/// items in place. For each of the newcount steps, one item is made or reused per entry of
		/// the item-type list, all sharing the step's address. Errors are shown to the user, not
		/// rethrown, and a Reset is always raised.
		/// </summary>
		public void SetCount(int newcount)
		{
			try
			{
				var vallad = this.PlcValue;
				IValStore valstore = vallad?.Store;
				string base_tagname = "D";
				int base_index = 0;
				int offset_index = 1;

				int j = 0;

				// Trimming runs before validation, so newcount 0 empties the list and returns
				// without checking the address.
				while (Count > newcount * 4)
				{
					items.RemoveAt(items.Count() - 1);
				}
				if(newcount == 0)
				{
					return;
				}

				// Address checks run in order: parse error, no store, bit-word, constant, local;
				// each throws to the catch below.
				if (vallad?.Error != null)
				{
					throw new ArgumentException(vallad.Error.Message);
				}

				if (valstore == null)
				{
					throw new ArgumentException("读取地址不合法！");
				}
				if (valstore.IsBitWord)
				{
					throw new ArgumentException("读取地址不合法！");
				}
				if (valstore.IsConst)
				{
					throw new ArgumentException("读取地址不合法！");
				}
				if (valstore.IsLocal)
				{
					throw new ArgumentException("读取地址不合法！");
				}
				// The base register name comes from the enum name, so a getter at D100 gives "D"
				// and 100.
				base_tagname = valstore.Bas.E.ToString(); base_index = valstore.Idx;
				switch (DataType?.E)
				{
					case Common.UDVs.Alerts.Enum_UDVAlertDataType.Int:
					case Common.UDVs.Alerts.Enum_UDVAlertDataType.Float:
					case Common.UDVs.Alerts.Enum_UDVAlertDataType.UnsignedInt:
					case Common.UDVs.Alerts.Enum_UDVAlertDataType.BcdInt:
						// These data types advance two addresses per step, except for D registers
						// at index 200 or above. With Int, D100 and newcount 2 the steps use D100
						// and D102, while D300 would give D300 and D301.
						if (valstore.Bas.E != Enum_IValBaseType.D || valstore.Idx < 200)
						{
							offset_index = 2;
						}
						break;
				}
				switch (Type?.E)
				{
					case Common.UDVs.Alerts.Enum_UDVCmpAlertType.Value:
						for (int i = 0; i < newcount; i++)
						{
							foreach (var itemtype in UDVCmpAlertValItemType.List)
							{
								UDVCmpAlertValItem item = null;
								// j walks the existing items: those in range are reused with the
								// constant converted to the current data type, and items past the
								// end are created with compare value 0.
								if (j >= Count)
								{
									item = new UDVCmpAlertValItem(itemtype);
									item.UDVCompare = ReplaceNewValue(item.UDVCompare, true);
									item.Compare = "0";
									items.Add(item);
								}
								else
								{
									item = items[j] as UDVCmpAlertValItem;
									item.UDVCompare = ReplaceNewValue(item.UDVCompare, true);
								}
								if (item != null)
								{
									// Each item gets its own clone of the alert's getter, and then
									// only the address text is overwritten.
									item.Getter = this.Getter.Clone();
									item.PlcValue.Text = string.Format("{0}{1}", base_tagname, base_index);
								}
								j++;
							}
							base_index += offset_index;
						}
						break;
					case Common.UDVs.Alerts.Enum_UDVCmpAlertType.ValueCompare:
						for (int i = 0; i < newcount; i++)
						{
							foreach (var itemtype in UDVCmpAlertCmpItemType.List)
							{
								UDVCmpAlertCmpItem item = null;
								if (j >= Count)
								{
									item = new UDVCmpAlertCmpItem(itemtype);
									item.UDVLimit = ReplaceNewValue(item.UDVLimit, true);
									item.Limit = "0";
									items.Add(item);
								}
								else
								{
									item = items[j] as UDVCmpAlertCmpItem;
									item.UDVLimit = ReplaceNewValue(item.UDVLimit, true);
								}
								if (item != null)
								{
									item.Getter = this.Getter.Clone();
									item.PlcValue.Text = string.Format("{0}{1}", base_tagname, base_index);
								}
								j++;
							}
							base_index += offset_index;
						}
						break;
				}
			}
			catch (Exception err)
			{
				// Any failure is shown as an error message under the main window, and the items
				// removed so far stay removed.
				Common.App.MW.ShowUnder(err.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
			}
			finally
			{
				// Runs on every exit, including the newcount 0 return and errors, so bound views
				// always refresh.
				if (CollectionChanged != null) CollectionChanged(this, new NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
			}
		}
		public IUDVCmpAlert Clone()
		{
			UDVCmpAlert alert = new UDVCmpAlert();
			alert.Load(this);
			return alert;
		}
		/// <summary>
		/// Type is set first because its setter clears the items. Getter is set after DataType so
		/// that the clone replaces the converted getter. The items are cloned last.
		/// </summary>
		public void Load(IUDVCmpAlert that)
		{
			this.ID = that.ID;
			this.Name = that.Name;
			this.Type = that.Type;
			this.Language = that.Language;
			this.DataType = that.DataType;
			this.Getter = that.Getter?.Clone();
			this.TimeSpan = that.TimeSpan;
			items.Clear();
			for (int i = 0; i < that.Count; i++)
			{
				var item = (that[i] as UDVCmpAlertItem).Clone();
				items.Add(item);
			}
			if (CollectionChanged != null) CollectionChanged(this, new NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
		}
		/// <summary>
		/// Each item is written as a child element named by its XName, which Load later matches as
		/// "Cmp" or "Val".
		/// </summary>
		public void Save(XElement xe)
		{
			//保存数据
			xe.SetI("ID", ID);
			xe.SetV("Name", Name);
			if (Type != null)
				xe.SetV("Type", Type.E.ToString());
			if (Language != null)
				xe.SetV("Language", Language.E.ToString());
			if (DataType != null)
				xe.SetV("DataType", DataType.E.ToString());
			if (Getter != null)
				xe.SetV("Getter", UDVValue.ToStringWithTypeUnknown(Getter));
			xe.SetI("TimeSpan", TimeSpan);
			foreach (UDVCmpAlertItem item in items)
			{
				item.Save(xe.AddC(item.XName));
			}
		}
		/// <summary>
		/// The enum values are collected during the attribute loop and applied afterwards, so the
		/// Type and DataType setters run once, in a fixed order. ID and TimeSpan go straight into
		/// the fields and raise no change events.
		/// </summary>
		public void Load(XElement xe)
		{
			Enum_UDVCmpAlertType etype = Enum_UDVCmpAlertType.ValueCompare;
			Enum_UDVAlertLanguage elanguage = Enum_UDVAlertLanguage.Chinese;
			Enum_UDVAlertDataType edatatype = Enum_UDVAlertDataType.Short;
			foreach (XAttribute attr in xe.Attributes())
			{
				switch (attr.Name.LocalName)
				{
					case "ID": int.TryParse(attr.Value, out id); break;
					case "Name": Name = attr.Value; break;
					case "Type":
						Enum.TryParse(attr.Value, out etype);
						break;
					case "Language":
						Enum.TryParse(attr.Value, out elanguage);
						break;
					case "DataType":
						Enum.TryParse(attr.Value, out edatatype);
						break;
					case "Getter": Getter = UDVValue.ParseWithTypeUnknown(attr.Value); break;
					case "TimeSpan":
						int.TryParse(attr.Value, out timespan);
						break;
				}
			}
			// FirstOrDefault yields null when no list entry matches the parsed enum.
			Type = TypeList.FirstOrDefault(_type => _type.E == etype);
			Language = LanguageList.FirstOrDefault(_language => _language.E == elanguage);
			// DataType is applied after the Getter attribute, so the parsed getter is converted to
			// the loaded data type. The items are still empty at this point and are read
			// afterwards without conversion.
			DataType = DataTypeList.FirstOrDefault(_datatype => _datatype.E == edatatype);
			items.Clear();
			foreach (XElement item in xe.Elements())
			{
				// Child elements other than "Cmp" and "Val" are ignored, and each item is created
				// with the first item type before its own Load runs.
				switch (item.Name.LocalName)
				{
					case "Cmp":
						var cmpitem = new UDVCmpAlertCmpItem(UDVCmpAlertCmpItemType.List[0]);
						cmpitem.Load(item);
						items.Add(cmpitem);
						break;
					case "Val":
						var valitem = new UDVCmpAlertValItem(UDVCmpAlertValItemType.List[0]);
						valitem.Load(item);
						items.Add(valitem);
						break;
				}
			}
			if (CollectionChanged != null) CollectionChanged(this, new NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
		}
		public void InvokeAlert(IUDVAlertItemBase item)
		{
			Alerted?.Invoke(this, new UDVAlertEventArgs(item));
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public event NotifyCollectionChangedEventHandler CollectionChanged;
		public event UDVAlertEventHandler Alerted;
		/// <summary>
		/// Raises PropertyChanged only when there are subscribers.
		/// </summary>
		protected void IvProp(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
		}
	}
}
