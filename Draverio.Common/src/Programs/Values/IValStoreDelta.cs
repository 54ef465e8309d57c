namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// The difference between two stores. IsValid tells whether it can be expanded as a binary
	/// operator expression.
	/// </summary>
	public interface IValStoreDelta
	{

		/// <summary>
		/// 差分の左辺を取得します。
		/// </summary>
		IValStore Store0
		{
			get;
		}


		/// <summary>
		/// 差分の右辺を取得します。
		/// </summary>
		IValStore Store1
		{
			get;
		}


		/// <summary>
		/// このインスタンスの 2 つのインスタンス間の距離が有効であるかどうかの状態を返します。
		/// つまり、２進項演算子として展開できるかどうかを示すフラグです。
		/// </summary>
		bool IsValid();
		
	}
}
