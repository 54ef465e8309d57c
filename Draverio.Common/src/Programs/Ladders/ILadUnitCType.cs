using Enum_ILadUnitCType = Draverio.Common.Programs.Ladders.Enum_ILadUnitCType;

using System.Collections.Generic;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>単元素の取扱説明書</summary>
	public interface ILadUnitCType
		: IQList<ILadUnitCPara>

	{
		/// <summary>元素形状情報の列挙列挙子</summary>
		Enum_ILadUnitCType E { get; }
		/// <summary>呼出名</summary>
		string CallName { get; }
		/// <summary>呼出の戻り値</summary>
		int CallOutput { get; }
		/// <summary>呼出専用引数筒番号</summary>
		IList<int> CallInputs { get; }
		/// <summary>条件接点の形式を有するか否か</summary>
		bool HasCondition { get; }
	}
}
