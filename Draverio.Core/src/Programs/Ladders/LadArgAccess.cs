using System;
using System.Collections.Generic;

using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders
{
	/// <summary>
	/// ラダーのアクセス合成情報を扱います。
	/// </summary>
	public class LadArgAccess :
		ILadArgAccess
	{
#region Serializableに含まれる項目
		/// <summary> このアクセス合成の列挙型を取得します。 </summary>
		private Enum_ILadArgAccess e;
#endregion Serializableに含まれる項目

#region 外部参照用
		/// <summary> IN を取得します。 </summary>
		public static readonly LadArgAccess IN = new LadArgAccess(Enum_ILadArgAccess.IN);
		/// <summary> OUT を取得します。 </summary>
		public static readonly LadArgAccess OUT = new LadArgAccess(Enum_ILadArgAccess.OUT);
		/// <summary> INOUT を取得します。 </summary>
		public static readonly LadArgAccess INOUT = new LadArgAccess(Enum_ILadArgAccess.INOUT);
		/// <summary> パラグラフ及び区間の引数を扱います。 </summary>
		public static readonly IList<ILadArgAccess> List = new LadArgAccess[] { IN, OUT, INOUT };
		/// <summary> ファンクションブロックおよびインスタンスの引数を扱います。 </summary>
		public static readonly IList<ILadArgAccess> List_Argument = new LadArgAccess[] { IN, OUT, INOUT };

		/// <summary> コンストラクタ </summary>
		public LadArgAccess(Enum_ILadArgAccess _e)
		{ this.e = _e; }

		/// <summary>
		/// 文字列表現を取得します。
		/// </summary>
		public override String ToString()
		{ return e.ToString(); }

		/// <summary> このアクセス合成の列挙型を取得します </summary>
		public Enum_ILadArgAccess E { get { return this.e; } }
#endregion 外部参照用
	}
}
