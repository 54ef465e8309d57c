/*
 * Presents only the items of a wrapped list whose info carries a non-empty comment, as a list of
 * their own. The number of such items is cached, and variable system events keep it current,
 * either by a full rescan or by shifting it by one. Lookups by position walk from a remembered
 * cursor: index is the cursor's position in the wrapped list, or -1 when unset, and targetedindex
 * is that item's rank among commented items. The count and cursor are read and changed under a
 * lock on the instance.
 */
using System;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;
using Draverio.Common.Threads;

namespace Draverio.Core.Programs.Values{ //☆MVer.14,x

/// <summary>
/// 変数コメントを持つ変数リスト(IQListインターフェイス)
/// </summary>
public class ValElemList_Commented: IQList<IValElemItem>, IDisposable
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
	public ValElemList_Commented( IQList<IValElemItem> _list )
	{
		list = _list;
		// The handler is attached before the first scan, and the variable system keeps a reference
		// to this instance until Dispose detaches it.
		App.VS.Event += OnValSystemEvent;
		Reset();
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
	/// 添字id番目の要素を取得する
	/// </summary>
	public IValElemItem this[ int id ]
	{get
	{
		lock( this )
		{
			// After ResetKeepCount or ResetMoveCount the cursor is unset, so the first commented
			// item is found again and taken as rank 0; if there is none, null is returned.
			if( index < 0 || index >= list.Count )
			{
				for( int i=0; i<list.Count; i++ )
				{
					IValElemItem it = list[i];
					if( it==null ){ continue; }
					IValInfo info = it.Info;
					if( info==null ){ continue; }
					if( !string.IsNullOrEmpty( info.Comment ))
					{
						index = i;
						targetedindex = 0;
						break;
					}
					
				}
				if( index < 0 || index >= list.Count )
				{
					return null;
				}
			}
			
			// Steps one commented item at a time toward id. For example, with comments at
			// positions 1 and 3 and the cursor at 1 (rank 0), asking for 1 moves the cursor to
			// position 3 (rank 1); asking for 2 finds nothing further, so the loop stops and null
			// is returned, leaving the cursor at 3.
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
						if( !string.IsNullOrEmpty( info.Comment ))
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
						if( !string.IsNullOrEmpty( info.Comment ))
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
		// The flag is read outside the lock, so a call made while a reset is running returns at
		// once instead of waiting.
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
				
				if( !string.IsNullOrEmpty( info.Comment ))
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
	/// Clears the cursor but keeps the cached count, for events that do not change how many items
	/// are commented.
	/// </summary>
	public void ResetKeepCount()
	{
		if( isresetting ){ return; }
		lock( this )
		{
			isresetting = true;
			index = -1;
			targetedindex = 0;
			isresetting = false;
		}
	}

	/// <summary>
	/// Clears the cursor and shifts the cached count by delta instead of rescanning the wrapped
	/// list.
	/// </summary>
	public void ResetMoveCount( int delta )
	{
		if( isresetting ){ return; }
		lock( this )
		{
			isresetting = true;
			index = -1;
			targetedindex = 0;
			count += delta;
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
		
		// Only wrapped lists of these two kinds are tracked, and for a ValElemList_Base the event
		// must concern the same Bas.E value.
		if(    !(list is ValElemList_All)
			&& !(list is ValElemList_Base ))
		{
			return;
		}
		
		if(    list is ValElemList_Base
			&& ((ValElemList_Base)list).Bas?.E != e.ValInfo?.Bas?.E )
		{
			return;
		}
		switch( e.E )
		{
		// An added item can land anywhere, so the count is rebuilt by a full rescan.
		case Enum_ValSystemEvent.Add:
			Reset();
			break;
		case Enum_ValSystemEvent.Reset:
			ResetKeepCount();
			break;
		case Enum_ValSystemEvent.Remove:
			{
				// Removing an item lowers the count only if it had a comment; the cursor is
				// cleared in both cases.
				if( string.IsNullOrEmpty( e.ValInfo.Comment ) )
				{
					ResetKeepCount();
				}
				else
				{
					ResetMoveCount( -1 );
				}
			}
			break;
		case Enum_ValSystemEvent.Property:
			// Only a comment going from empty to non-empty or back changes membership; replacing
			// one non-empty comment with another leaves count and cursor untouched.
			if( e.PropertyName?.Equals( "Comment" ) ?? false )
			{
				string oldv = e.OldValue? .ToString();
				string newv = e.NewValue? .ToString() ;
				if( string.IsNullOrEmpty( oldv ) && !string.IsNullOrEmpty( newv ) )
				{
					ResetMoveCount( 1 );
				}
				else if( !string.IsNullOrEmpty( oldv ) && string.IsNullOrEmpty( newv ) )
				{
					ResetMoveCount( -1 );
				}
			}
			break;
		}
	}
	#endregion
}//クラス
}//名前空間
