/*
 * Range rule of a ladder part type, holding the integers DI, NI and NC and working out an occupied
 * count for a given unit.
 */
using System.Windows.Controls;

using Draverio.Common;

using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>値域情報</summary>
	public interface ILadValRangeInfo
	{
		/// <summary>回路素子基底型である。</summary>
		ILadUnitType Parent { get; }
		/// <summary>入力方式詳細：various列挙子である。</summary>
		int DI { get; }
		/// <summary>入力筒番号、入力極性などの加減数である。</summary>
		int NI { get; }
		/// <summary>同一型式占有数</summary>
		int NC { get; }

		int GetOccupiedCount(ILadUnit unit);

	}
}
