using Draverio.Common.UI;
using System;
using System.Collections.Generic;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// One recorded timeline file. Open loads it into memory and Close discards it, and the item to
	/// path map reflects the paths stored in the file.
	/// </summary>
	public interface IValPathTimeline : IDisposable
	{

		/// <summary>
		/// 親パス系を取得します。
		/// </summary>
		IValPathSystem Parent
		{
			get;
		}


		/// <summary>
		/// 所属するパス系インスタンスでタイムラインファイルを参照するのに必要なパスです。
		/// </summary>
		string FileName
		{
			get;
		}


		/// <summary>
		/// データを保持する MQuickTendencyBoxCore インスタンスを取得します。
		/// </summary>
		MQuickTendencyBoxCore UICore
		{
			get;
		}


		/// <summary>
		/// ファイルに保存されている ValPathItem と UiPath の対応辞書を取得します。
		/// </summary>
		IDictionary<IValPathItem, MQuickTendencyPath> Item2Paths
		{
			get;
		}


		/// <summary>
		/// 開始時刻を取得します。
		/// </summary>
		int TimeStart
		{
			get;
		}


		/// <summary>
		/// 終了時刻を取得します。
		/// </summary>
		int TimeEnd
		{
			get;
		}


		/// <summary>
		/// ファイルが開かれているかどうかを示す値を取得します。
		/// </summary>
		bool IsOpenned
		{
			get;
		}


		/// <summary>
		/// IsOpenned フラグが false にもかかわらず Open メソッドを呼んだ結果、例外が発生した場合は例外のインスタンスを返します。
		/// </summary>
		Exception OpenException
		{
			get;
		}


		/// <summary>
		/// ファイルをメモリ上に読み込みます。
		/// </summary>
		void Open();


		/// <summary>
		/// メモリ上に読み込んだデータを破棄します。
		/// </summary>
		void Close();
	}
}
