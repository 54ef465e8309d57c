/*
 * Adds a typed ActualValue beside the object-typed Value of IValStore, for stores whose value type
 * is known.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.Programs.Values
{
	public interface IValStoreT<TValue> : IValStore, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IComparable
	{

		/// <summary>
		/// 設定値を取得または設定します。
		/// 型注釈版
		/// </summary>
		TValue ActualValue
		{
			get;
			set;
		}

	}
}
