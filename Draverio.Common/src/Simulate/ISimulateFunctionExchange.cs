using Draverio.Common.Programs.Devices;
using Draverio.Common.Simulate.Breakpoints;


namespace Draverio.Common.Simulate
{
	/// <summary>
	/// Supplies extra C++ code for the simulation build and rewrites the generated source.
	/// </summary>
	public interface ISimulateFunctionExchange
	{

		/// <summary>
		/// このインスタンスによってシミュレーション系が作る cpp への追加実装を提供するソースを作ります。
		/// </summary>
		string ImplementCode();


		/// <summary>
		/// プログラムソースを入力して、変換後のプログラムソースを指定します。
		/// </summary>
		string Exchange(string code);
	}
}
