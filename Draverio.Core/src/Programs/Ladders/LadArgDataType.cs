/*
 * Describes the data type of a ladder argument as a base data type, an array flag and a
 * special-use kind. The first constructor builds a standard type with no special use. The second
 * builds a special-use type with a fixed base type and no array. ToString picks the display text
 * in order: a resource string for special use, then the array form, then the base type.
 */
using System;
using System.Text;

using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

using Draverio.Core.Programs;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.Ladders
{
	/// <summary>
	/// ラダー引数のデータタイプを扱います。
	/// </summary>
	public class LadArgDataType :
		ILadArgDataType
	{
#region Serializableに含まれる項目
		/// <summary>
		/// データタイプを取得します。
		/// 配列の場合には基礎データタイプを扱います。
		/// </summary>
		private IValDataType dat;
		/// <summary> 配列かどうかを取得します。 </summary>
		private bool isarray;
		/// <summary>
		/// 特殊用途引数の種類を取得します。
		/// 特殊用途引数でない場合にはスタンダードを示します。
		/// この場合はDatIsArrayで扱います。
		/// </summary>
		private Enum_LadArgSpecialUse spuse;
#endregion Serializableに含まれる項目

#region 外部参照用
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LadArgDataType(IValDataType _dat, bool _isarray)
		{
			this.dat = _dat;
			this.isarray = _isarray;
			this.spuse = Enum_LadArgSpecialUse.None;
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LadArgDataType(Enum_LadArgSpecialUse _spuse)
		{
			// The Err kind uses DWord; any other kind uses Word.
			this.dat = _spuse == Enum_LadArgSpecialUse.Err ? ValDataType.DWord : ValDataType.Word;
			this.isarray = false;
			this.spuse = _spuse;
		}

		/// <summary>
		/// 文字列表現を取得します。
		/// </summary>
		public override String ToString()
		{
			if (this.spuse != Enum_LadArgSpecialUse.None)
			{
				// The resource is looked up by the enum member's name.
				return Draverio.Common.Properties.Resources.ResourceManager.GetString(this.spuse.ToString());
			}
			if (this.isarray)
			{
				// When the base type's text is T, the result is "ARRAY OF T".
				return String.Format("ARRAY OF {0}", this.dat);
			}
			return this.dat.ToString();
		}

		/// <summary> データタイプを取得します。 </summary>
		public IValDataType Dat { get { return this.dat; } }
		/// <summary> 配列かどうかを取得します。 </summary>
		public bool IsArray { get { return this.isarray; } }
		/// <summary>
		/// 特殊用途引数の種類を取得します。
		/// 特殊用途引数でない場合にはスタンダードを示します。
		/// この場合はDatIsArrayで扱います。
		/// </summary>
		public Enum_LadArgSpecialUse SpUse { get { return this.spuse; } }
#endregion 外部参照用
	}
}
