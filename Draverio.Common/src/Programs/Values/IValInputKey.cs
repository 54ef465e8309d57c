using System;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// The result of splitting one input entry. E records how the entry was split, and Bas, Info,
	/// Argument and InputText are read according to E.
	/// </summary>
	public interface IValInputKey : IDisposable
	{

		/// <summary>
		/// この登録をどのように分解したかを識別する state を取得します。
		/// </summary>
		Enum_IValInputKey E
		{
			get;
		}


		/// <summary>
		/// 登録をどのように分解したかにより、見合った基本アドレス形式を返します。
		/// </summary>
		IValBaseType Bas
		{
			get;
		}


		/// <summary>
		/// 登録をどのように分解したかにより、選択されている接続点を返します。
		/// </summary>
		IValInfo Info
		{
			get;
		}


		/// <summary>
		/// 登録をどのように分解したかにより、見合った添え字値を返します。
		/// </summary>
		int Argument
		{
			get;
		}


		/// <summary>
		/// 登録をどのように分解したかにより、見合った入力欄の文章内の文字を上書きした文章が作成されます。
		/// </summary>
		string InputText
		{
			get;
		}


		/// <summary>
		/// Label 型である場合に、Label 定義をどのように合わせるかの、
		/// 各 Label 定義に対応するインデクス値を返します。
		/// </summary>
		int MatchIndex
		{
			get;
		}

	}
}
