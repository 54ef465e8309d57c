using System;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// The base address kind and index that a range limit applies to.
	/// </summary>
	public interface IValLimit
	{

		/// <summary>
		/// 基本アドレスの種類を取得します。
		/// </summary>
		IValBaseType Bas
		{
			get;
		}


		/// <summary>
		/// インデックスの値を取得します。
		/// </summary>
		int Idx
		{
			get;
		}
		
	}


	/// <summary>
	/// Generic bounds for a value. T must implement IComparable&lt;T&gt;, so callers compare values
	/// against Minimum and Maximum through CompareTo.
	/// </summary>
	public interface IValLimit<T> : IValLimit
	where T : IComparable<T>
	{
		
		/// <summary>
		/// 許容できる最小値を取得します。
		/// </summary>
		T Minimum
		{
			get;
		}


		/// <summary>
		/// 許容できる最大値を取得します。
		/// </summary>
		T Maximum
		{
			get;
		}
	}
}
