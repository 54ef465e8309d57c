/*
 * Presents only the items of a wrapped list whose info has a non-empty LadVals collection, using
 * the same cached count and cursor walk as the commented view. Unlike that view, every event it
 * accepts triggers a full rescan, and Reset is the only place the cursor is set.
 */
using System;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;
using Draverio.Common.Threads;

namespace Draverio.Core.Programs.Values{ //☆MVer.14,x

/// <summary>
/// 参照回数が１回以上の変数リスト(IQListインターフェイス)
/// </summary>
public class ValElemList_Used: IQList<IValElemItem>, IDisposable
{
	#region フィールド
	IQList<IValElemItem> list;
	int count, index, targetedindex;
	bool isresetting;
	#endregion
		
	#region コンストラクタ

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ValElemList_Used( IQList<IValElemItem> _list )
	{
		list = _list;
		Reset();
		App.VS.Event += OnValSystemEvent;
	}

	/// <summary>
	/// 破棄関数
	/// </summary>
	public void Dispose()
	{
		App.VS.Event -= OnValSystemEvent;
		list = null;
	}
	#endregion

		
	#region プロパティ(+IQList<IValElemItem>)

	/// <summary>
	/// リストに保持される要素の数を取得する
	/// </summary>
	public int Count{ get{ lock( this ){ return count; }}}

	/// <summary>
	/// リストのid番目の要素を取得する
	/// </summary>
	public IValElemItem this[ int id ]
	{get
	{
		lock( this )
		{
			// The indexer does not search for a first match itself; it relies on Reset having
			// placed the cursor, and returns null when the last rescan found no item with LadVals.
			if( index < 0 || index >= list.Count )
			{
				return null;
			}
			
			// Moves forward or backward one qualifying item per step until its rank equals id; an
			// id of Count or more stops at the last such item and yields null.
			while( targetedindex != id )
			{
				bool isnext = false;
				if( targetedindex > id )
				{
					for( int i=index-1; i>=0; i-- )
					{
						IValElemItem it = list[i];
						if( it==null ){ continue; }
						IValInfo info = it.Info;
						if( info==null ){ continue; }
						if( info.LadVals.Count != 0 )
						{
							isnext = true;
							index = i;
							targetedindex--;
							break;
						}
					}
				}
				else if( targetedindex < id )
				{
					for( int i=index+1; i<list.Count; i++ )
					{
						IValElemItem it = list[i];
						if( it==null ){ continue; }
						IValInfo info = it.Info;
						if( info==null ){ continue; }
						if( info.LadVals.Count != 0 )
						{
							isnext = true;
							index = i;
							targetedindex++;
							break;
						}
					}
				}
				if( !isnext )
				{
					break;
				}
			}
			if( targetedindex == id )
			{
				return list[ index ];
			}
			else
			{
				return null;
			}
		}}
	}
	#endregion
		
	#region メソッド

	/// <summary>
	/// リストを再構築する
	/// </summary>
	public void Reset()
	{
		// The flag is read outside the lock, so an overlapping call returns at once instead of
		// waiting.
		if( isresetting ){ return; }
		lock( this )
		{
			isresetting = true;
			count = 0;
			index = -1;
			targetedindex = 0;
			for( int i=0; i<list.Count; i++ )
			{
				IValElemItem it = list[i];
				if( it==null ){ continue; }
				IValInfo info = it.Info;
				if( info==null ){ continue; }
				
				if( info.LadVals.Count != 0 )
				{
					if( index < 0 )
					{
						index = i;
					}
					count ++;
				}
			}
			isresetting = false;
		}
	}
	/// <summary>
	/// 変数システムでイベントが発生すれば
	/// リストを再構築する
	/// </summary>
	private void OnValSystemEvent( object sender, ValSystemEventArgs e )
	{
		// While this is true, events are ignored and the count and cursor stay as they were.
		if( App.MC.Com.IsAlive ){ return; }
		
		// Any event rescans a ValElemList_All; a ValElemList_Base is rescanned only for events
		// whose Bas.E matches, and other wrapped list types are never rescanned after
		// construction.
		if( list is ValElemList_All )
		{
			Reset();
			return;
		}

		if(    list is ValElemList_Base
			&& ((ValElemList_Base)list).Bas?.E == e.ValInfo?.Bas?.E )
		{
			Reset();
		}
	}
	#endregion
}//クラス
}//名前空間
