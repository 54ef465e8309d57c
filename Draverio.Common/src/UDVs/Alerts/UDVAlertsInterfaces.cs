/*
 * Declares the alert model. An alert base holds an ID, a name, timing, XML save and load, and a
 * set of Items, and it exposes InvokeAlert and the Alerted event. Bit, compare and IUDVDisAlert
 * alerts each extend that base as an observable list of their own item type. Items expose an
 * enabled flag, a message, a per-value visitor and an Alert/AlertReset pair. Each choice, such as
 * type, language or data type, is an interface that wraps one enum value and comes with a
 * read-only list of options.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;


namespace Draverio.Common.UDVs.Alerts
{
	public interface IUDVAlertBase : INotifyPropertyChanged
	{

		/// <summary>
		/// IProject からの検索通し IDを取得または設定します。
		/// </summary>
		int ID
		{
			get;
			set;
		}
		

		/// <summary>
		/// テキスト参照の通し IDおよびその他を取得または設定します。
		/// </summary>
		string Name
		{
			get;
			set;
		}


		/// <summary>
		/// 短縮し不要と見なす間隔秒。0であると条件を満たす限り延滞しない。
		/// </summary>
		int TimeSpan
		{
			get;
			set;
		}


		/// <summary>
		/// 最後に機能した日時。
		/// </summary>
		int TimeSpanLast
		{
			get;
			set;
		}


		/// <summary>
		/// XML 参照の通し IDを取得または設定します。
		/// </summary>
		string XName
		{
			get;
		}


		IEnumerable<IUDVAlertItemBase> Items
		{
			get;
		}


		/// <summary>
		/// Save and Load work on an XElement, so an alert writes itself into an XML node that the
		/// caller supplies and reads itself back from it.
		/// </summary>
		void Save(XElement xe);


		void Load(XElement xe);


		void InvokeAlert(IUDVAlertItemBase item);


		event UDVAlertEventHandler Alerted;
	}


	public interface IUDVAlertDataType
	{
		Enum_UDVAlertDataType E
		{
			get;
		}
	}


	public interface IUDVAlertItemBase
	{

		bool IsEnabled
		{
			get;
			set;
		}


		string Message
		{
			get;
			set;
		}


		/// <summary>
		/// action が得る IUDValue インスタンスは、このインスタンスが保有しているインスタンスです。
		/// </summary>
		void ForEachValue(Action<IUDVValue> action);


		/// <summary>
		/// Alert returns a bool for each item, and AlertReset is its parameterless counterpart.
		/// </summary>
		bool Alert();


		void AlertReset();
	}


	public interface IUDVAlertLanguage
	{
		Enum_UDVAlertLanguage E
		{
			get;
		}
	}


	/// <summary>
	/// Type, Language and the value Getter are settable, and the Type and Language choices each
	/// come with a read-only list of options.
	/// </summary>
	public interface IUDVBitAlert : IUDVAlertBase, INotifyPropertyChanged, IQObserveList<IUDVBitAlertItem>
	{

		IUDVBitAlertType Type
		{
			get;
			set;
		}


		IList<IUDVBitAlertType> TypeList
		{
			get;
		}


		IUDVAlertLanguage Language
		{
			get;
			set;
		}


		IList<IUDVAlertLanguage> LanguageList
		{
			get;
		}


		IUDVValue Getter
		{
			get;
			set;
		}


		/// <summary>
		/// SetCount takes the new count as one number.
		/// </summary>
		void SetCount(int newcount);


		/// <summary>
		/// Clone returns an IUDVBitAlert and Load accepts one, so a copy and its source share one
		/// type.
		/// </summary>
		IUDVBitAlert Clone();


		void Load(IUDVBitAlert that);
	}


	/// <summary>
	/// Holds a bit source twice: as a Boolean-typed value and as the string Getter.
	/// </summary>
	public interface IUDVBitAlertBitItem
	{
		IUDVValue<Boolean> UDVGetter
		{
			get;
			set;
		}


		string Getter
		{
			get;
			set;
		}
	}


	public interface IUDVBitAlertItem : IUDVAlertItemBase, INotifyPropertyChanged
	{

		bool IsOffAlert
		{
			get;
			set;
		}


		IUDVAlertLanguage Language
		{
			get;
			set;
		}


		IList<IUDVAlertLanguage> LanguageList
		{
			get;
		}
	}


	public interface IUDVBitAlertType
	{
		Enum_UDVBitAlertType E
		{
			get;
		}
	}


	/// <summary>
	/// Holds both a getter source and a compare source, each as a UInt16-typed value and as a
	/// string.
	/// </summary>
	public interface IUDVBitAlertWordItem
	{

		IUDVValue<UInt16> UDVGetter
		{
			get;
			set;
		}


		IUDVValue<UInt16> UDVCompare
		{
			get;
			set;
		}


		string Getter
		{
			get;
			set;
		}


		string Compare
		{
			get;
			set;
		}
	}


	/// <summary>
	/// Adds a data type choice, with its own option list, to the type and language choices that a
	/// bit alert also has.
	/// </summary>
	public interface IUDVCmpAlert : IUDVAlertBase, INotifyPropertyChanged, IQObserveList<IUDVCmpAlertItem>
	{

		IUDVCmpAlertType Type
		{
			get;
			set;
		}


		IList<IUDVCmpAlertType> TypeList
		{
			get;
		}


		IUDVAlertLanguage Language
		{
			get;
			set;
		}


		IList<IUDVAlertLanguage> LanguageList
		{
			get;
		}


		IUDVAlertDataType DataType
		{
			get;
			set;
		}


		IList<IUDVAlertDataType> DataTypeList
		{
			get;
		}


		IUDVValue Getter
		{
			get;
			set;
		}


		void SetCount(int newcount);


		IUDVCmpAlert Clone();


		void Load(IUDVCmpAlert that);
	}


	/// <summary>
	/// Type is read-only here, and the limit is held both as a value and as a string.
	/// </summary>
	public interface IUDVCmpAlertCmpItem : IUDVCmpAlertItem, INotifyPropertyChanged, IUDVAlertItemBase
	{

		IUDVCmpAlertCmpItemType Type
		{
			get;
		}


		IUDVValue UDVLimit
		{
			get;
			set;
		}


		string Limit
		{
			get;
			set;
		}
	}


	public interface IUDVCmpAlertCmpItemType
	{
		Enum_UDVCmpAlertCmpItemType E
		{
			get;
		}
	}


	public interface IUDVCmpAlertItem : INotifyPropertyChanged, IUDVAlertItemBase
	{
		IUDVValue Getter
		{
			get;
			set;
		}
	}


	public interface IUDVCmpAlertType
	{
		Enum_UDVCmpAlertType E
		{
			get;
		}
	}


	/// <summary>
	/// Type is read-only here, and the compare operand is held both as a value and as a string.
	/// </summary>
	public interface IUDVCmpAlertValItem : IUDVCmpAlertItem, INotifyPropertyChanged, IUDVAlertItemBase
	{

		IUDVCmpAlertValItemType Type
		{
			get;
		}


		IUDVValue UDVCompare
		{
			get;
			set;
		}


		string Compare
		{
			get;
			set;
		}
	}


	public interface IUDVCmpAlertValItemType
	{
		Enum_UDVCmpAlertValItemType E
		{
			get;
		}
	}


	/// <summary>
	/// Items are added and removed one at a time or in batches through Create, CreateRange, Remove
	/// and RemoveRange, not through SetCount.
	/// </summary>
	public interface IUDVDisAlert : IUDVAlertBase, INotifyPropertyChanged, IQObserveList<IUDVDisAlertItem>
	{

		IUDVAlertLanguage Language
		{
			get;
			set;
		}


		IList<IUDVAlertLanguage> LanguageList
		{
			get;
		}


		void Clear();


		IUDVDisAlertItem Create();


		IList<IUDVDisAlertItem> CreateRange(int count);


		void Remove(IUDVDisAlertItem item);


		void RemoveRange(IEnumerable<IUDVDisAlertItem> items);


		IUDVDisAlert Clone();


		void Load(IUDVDisAlert that);
	}


	/// <summary>
	/// ビットアラートが発行されるオフ状態継続については条件を含まないので、
	/// ビットアラートと同様に処理を行う。
	/// @lt
	/// @delay
	/// </summary>
	public interface IUDVDisAlertCondition
	{
		Enum_UDVDisAlertCondition E
		{
			get;
		}


		string Message
		{
			get;
		}


		void Load(IUDVDisAlertCondition that);


		/// <summary>
		/// Alert receives the value to test as its argument.
		/// </summary>
		Boolean Alert(IUDVValue getter);
	}


	/// <summary>
	/// Adds one operand: its name ValueName0 is read-only, while Value0 can be replaced.
	/// </summary>
	public interface IUDVDisAlertCondition1 : IUDVDisAlertCondition, INotifyPropertyChanged
	{

		string ValueName0
		{
			get;
		}

		IUDVValue Value0
		{
			get;
			set;
		}
	}
}
