using Enum_ILadViewportReport = Draverio.Common.Programs.Ladders.Enum_ILadViewportReport;


using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>状態報告</summary>
	public interface ILadViewportReport
	{
		/// <summary>列挙子</summary>
		Enum_ILadViewportReport E { get; }
		/// <summary>
		/// 回路網領域に対する先頭番地
		/// </summary>
		int N0 { get; }
		/// <summary>
		/// 回路網領域内の左上原点からの横幅
		/// </summary>
		int X0 { get; }
		/// <summary>
		/// 回路網領域内の左上原点からの縦幅
		/// </summary>
		int Y0 { get; }
		/// <summary>
		/// 回路網領域に対する最終番地
		/// </summary>
		int N1 { get; }
		/// <summary>
		/// 回路網領域内の左上原点からの横幅
		/// </summary>
		int X1 { get; }
		/// <summary>
		/// 回路網領域内の左上原点からの縦幅
		/// </summary>
		int Y1 { get; }
		/// <summary>
		/// 回路網領域に対する先頭入力筒番地
		/// </summary>
		int YI0 { get; }
		/// <summary>
		/// 回路網領域に対する先頭出力筒番地
		/// </summary>
		int YI1 { get; }
		/// <summary>
		/// 高速境界判定に用いる。<para/>
		/// 指定した多重筒値が内側の領域であるか
		/// </summary>
		bool Inside(int _n, int _x, int _y, int _yi);
		/// <summary>
		/// 高速境界判定に用いる。<para/>
		/// 指定した横位置が内側の領域であるか
		/// </summary>
		bool InsideX(int _x);
		/// <summary>
		/// 高速境界判定に用いる。<para/>
		/// 指定した横位置と入力多重筒値が内側の領域であるか
		/// </summary>
		bool InsideY(int _n,int _y, int _yi);
		/// <summary>
		/// 位置関係の値を返す。-1：内 0：ライン上 1：外
		/// </summary>
		int CompareX(int _x);
		/// <summary>
		/// 位置関係の値を返す。-1：内 0：ライン上 1：外
		/// </summary>
		int CompareY(int _n, int _y, int _yi);
	}
}
