using System.Collections.Generic;
using System.ComponentModel;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// A load entry pairing a base address kind and a data type with a start index and a total
	/// count. BasList and DatList give the choices selectable within the series.
	/// </summary>
	public interface IValInitPlcLoad : INotifyPropertyChanged
	{

		/// <summary>
		/// 基本アドレスの種類を取得または設定します。
		/// </summary>
		IValBaseType Bas
		{
			get;
			set;
		}


		/// <summary>
		/// 値のデータ型を取得または設定します。
		/// </summary>
		IValDataType Dat
		{
			get;
			set;
		}


		/// <summary>
		/// 系列内で選択可能な基本アドレスの種類の一覧を取得します。
		/// </summary>
		IList<IValBaseType> BasList
		{
			get;
		}


		/// <summary>
		/// 系列内で選択可能な値のデータ型の一覧を取得します。
		/// </summary>
		IList<IValDataType> DatList
		{
			get;
		}


		/// <summary>
		/// 開始位置として使われるインデックスの値を取得または設定します。
		/// </summary>
		int Start
		{
			// Start and Count are separate values, so a load covers Count entries from Start. For
			// example, Start 100 and Count 10 covers 100 through 109.
			get;
			set;
		}


		/// <summary>
		/// 個数（合計）を取得または設定します。
		/// </summary>
		int Count
		{
			get;
			set;
		}

	}
}
