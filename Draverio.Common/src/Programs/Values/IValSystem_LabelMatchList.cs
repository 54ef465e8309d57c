/*
 * Declares an observable list of input keys tied to one value system, together with the input text
 * it watches.
 */
using Draverio.Common.Collection;
using System;


namespace Draverio.Common.Programs.Values
{
	public interface IValSystem_LabelMatchList : IQObserveList<IValInputKey>, IDisposable
	{

		/// <summary>
		/// このインスタンスが所属する値変換系を取得します。
		/// </summary>
		IValSystem VS
		{
			get;
		}


		/// <summary>
		/// このインスタンスの監視対象となった言語文言を取得または設定します。
		/// </summary>
		string InputText
		{
			get;
			set;
		}

	}
}
