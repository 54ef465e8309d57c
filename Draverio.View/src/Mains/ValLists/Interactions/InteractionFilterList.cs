using System;

using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

using Draverio.Core.Programs.Values;

namespace Draverio.View.Mains.ValLists.Interactions {
	/// <summary>
	/// フィルタ
	/// </summary>
	public class InteractionFilterList : IQList<IInteractionItem> {
		/// <summary>
		/// コア
		/// </summary>
		private Interaction core;
		/// <summary>
		/// フィルタ
		/// </summary>
		private Object filter;

		/// <summary>
		/// 参照開始位置
		/// </summary>
		private int start;
		/// <summary>
		/// 参照数
		/// </summary>
		private int count;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="_core">コア</param>
		/// <param name="_filter">フィルタ</param>
		public InteractionFilterList(Interaction _core , Object _filter) {
			core = _core;
			filter = _filter;

			// デフォ初期値

			start = 0;
			// Without a base filter the view covers all of core; a null core gives 0.
			count = core?.Count ?? 0;
			// フィルタ適用

			if( core != null && filter is Draverio.View.Mains.ValLists.ValElems.ValElemBaseFilter ) {
				Draverio.View.Mains.ValLists.ValElems.ValElemBaseFilter valbasefilter = (Draverio.View.Mains.ValLists.ValElems.ValElemBaseFilter)filter;

				// キャッシュされたデータから探し出す。
				// バイナリサーチが効かないので、基本は全部舐める

				start = -1;
				// If nothing matches, start and count are reset to 0 after the scan, so Count reports 0.
				count = -1;
				// This finds only the first run of items whose kind equals the filter's kind, and
				// matches after a gap are left out. For kinds X, D, D, Y, D and filter D, the
				// result is start 1 and count 2.
				for( int i = 0 ; i < core.Count ; i++ ) {
					Enum_IValBaseType? a =  core[ i ]?.LadVal?.Store?.Bas?.E;
					Enum_IValBaseType? b = valbasefilter.Bas?.E;
					// かぶる場所をまず見つける。
					// かぶってから、かぶらない場所を探す。

					if( a == b ) {
						if( start < 0 ) {
							start = i;
						}
					}
					else {
						if( start >= 0 && count < 0 ) {
							count = i - start;
						}
					}
				}

				// 最後まで進んでしまったら、「開始位置」から残り全部
				if( start >= 0 && count < 0 ) {
					// This handles a run that lasts to the end: with 5 items and start 3, count is
					// 2.
					count = core.Count - start;
				}
				// 一致なし
				if( start < 0 ) {
					start = 0;
					count = 0;
				}
			}
		}

		#region IQList

		/// <summary>
		/// 総アイテム数
		/// </summary>
		public int Count {
			get {
				return this.count;
			}
		}
		/// <summary>
		/// アイテム取得
		/// </summary>
		/// <param name="id">添え字</param>
		/// <returns>アイテム</returns>
		public IInteractionItem this[ int id ] {
			get {
				if( core == null ) {
					return null;
				}
				// The id is offset by start and is not range-checked here.
				return core[ start + id ];
			}
		}
		#endregion
	}
}
