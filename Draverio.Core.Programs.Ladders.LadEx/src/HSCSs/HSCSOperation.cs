/*
 * Wraps one HSCS operation value and supplies its localized display text, which HSCSItem also uses
 * to match operations read from a tree.
 */
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
	public class HSCSOperation
	{
		// 動作
		private Enum_HSCSOperation	e;
		
		public HSCSOperation( Enum_HSCSOperation _e )
		{
			e = _e;
		}

		/// <summary>
		/// 列挙型を取得します。
		/// </summary>
		public Enum_HSCSOperation E
		{
			get
			{
				return	e;
			}
		}

		/// <summary>
		/// 文字列に変換します。
		/// </summary>
		/// <returns>文字列を返却します。</returns>
		public override string ToString()
		{
			switch( e )
			{
				case Enum_HSCSOperation.Set		:	return	Resources.HSCS_Set;
				case Enum_HSCSOperation.Reset	:	return	Resources.HSCS_Reset;
				case Enum_HSCSOperation.Call	:	return	Resources.HSCS_Call;
			}

			// Values other than set, reset and call fall back to object's ToString, which returns
			// the type name.
			return	base.ToString();
		}
	}
}
