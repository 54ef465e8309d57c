/*
 * Holds an ordered list of SFC child objects as one sequence whose kind is e, such as a
 * step–transition chain or a parallel group. The editing methods keep each child's Parent in step
 * with the list and call InvalidateView after every change. Save writes the children through their
 * own file headers, and Load reads them back one after another from lpItems. IndexOfAncestor and
 * Contains use Level and Parent to find which child a deeper object lies under.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Collections.Generic;

using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.Programs.CodeSys.STs;

using Draverio.Core;
using Draverio.Core.CodeSys;
using Draverio.Core.CodeSys.STs;

namespace Draverio.Core.CodeSys.SFCs
{
	#region PouSfcSequ： 顺序流程
	/// <summary>
	/// Sfc 顺序流程.
	/// </summary>
	public class PouSfcSequ : PouSfcObj, Draverio.Common.Programs.CodeSys.SFCs.IPouSfcSequ
	{
		// ###### 指针 ######

		private System.Collections.Generic.List< Draverio.Core.CodeSys.SFCs.PouSfcObj > items ;

		// ###### 属性 ######

		public PouSfcSequ( Draverio.Common.Programs.CodeSys.SFCs.Enum_PouSfcObj _e ) : base( _e )
		{
			this.e = _e;
			this.items = new System.Collections.Generic.List< Draverio.Core.CodeSys.SFCs.PouSfcObj >();
		}

		/// <summary>
		/// Exposes the live list; changes made through it skip the Parent updates and
		/// InvalidateView that the methods below perform.
		/// </summary>
		public System.Collections.Generic.IList< Draverio.Core.CodeSys.SFCs.PouSfcObj > Items
		{
			get { return this.items; }
		}

		public int Count
		{
			get
			{
				if( this.items == null )
				{
					return 0;
				}
				return this.items.Count();
			}
		}

		/// <summary>
		/// Returns null instead of throwing for an index out of range, so callers can read index 0
		/// of an empty sequence without an exception.
		/// </summary>
		public Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj this[ int id ]
		{
			get
			{
				if( id < 0 || id >= this.Count )
				{
					return null;
				}
				return items[ id ];
			}
		}

		// ###### 实现 ######

		public override Draverio.Core.CodeSys.SFCs.PouSfcObj DeepClone( )
		{
			var dest = new Draverio.Core.CodeSys.SFCs.PouSfcSequ( this.e );
			dest.pou = this.pou;
			// Each child is deep cloned and added with Insert, which points the copy's Parent at
			// dest.
			foreach( var item in items )
			{
				dest.Insert( dest.Count , item.DeepClone( ) );
			}
			return dest;
		}

		/// <summary>
		/// Shallow copy: dest lists the same child objects, and Insert sets their Parent to dest,
		/// so the children point at the clone rather than this sequence until FaceApply runs.
		/// </summary>
		public override Draverio.Core.CodeSys.SFCs.PouSfcObj FaceClone( )
		{
			var dest = new Draverio.Core.CodeSys.SFCs.PouSfcSequ( this.e );
			dest.pou = this.pou;
			foreach( var item in items )
			{
				dest.Insert( dest.Count , item );
			}
			return dest;
		}

		/// <summary>
		/// Points every child back at this sequence, undoing the Parent change made by FaceClone.
		/// </summary>
		public override void FaceApply( )
		{
			foreach( var child in this.items )
			{
				child.Parent = this;
			}
		}


		protected override Draverio.Common.Files.FileHeaderTypes GetHeaderType( )
		{
			return Draverio.Common.Files.FileHeaderTypes.SfcSequence;
		}

		/// <summary>
		/// base.Save runs for every header; the sequence part is written only when _hd is a
		/// sequence header.
		/// </summary>
		public override void Save( Draverio.Common.Files.FileHeader_CodeSys_SfcObject _hd )
		{
			base.Save( _hd );

			if( !( _hd is Draverio.Common.Files.FileHeader_CodeSys_SfcSequence ) )
			{
				return;
			}
			var hd = (Draverio.Common.Files.FileHeader_CodeSys_SfcSequence) _hd;

			// Every child's header is located before any is written, so lpItems can point at the
			// first one; an empty list stores -1.
			var fhs = items.Select( _item => _item.LocateFileHeader( ) ).ToArray( );
			hd.dwItemsCount = items.Count( );
			hd.lpItems = fhs.FirstOrDefault( )?.LPHeader ?? -1;
			for( int i = 0 ; i < items.Count( ) ; ++i )
			{
				var itemhd = (Draverio.Common.Files.FileHeader_CodeSys_SfcObject) fhs[ i ].Header;
				items[ i ].Save( itemhd );
			}
		}

		public override void Load( Draverio.Common.Files.FileHeader_CodeSys_SfcObject _hd )
		{
			base.Load( _hd );

			if( !( _hd is Draverio.Common.Files.FileHeader_CodeSys_SfcSequence ) )
			{
				return;
			}
			var hd = ( Draverio.Common.Files.FileHeader_CodeSys_SfcSequence ) _hd;

			// Children are read from consecutive headers starting at lpItems, with pos moving by
			// each header's HeaderSize; the list is cleared first, so a reload replaces the
			// children instead of appending to them.
			int pos = hd.lpItems;
			items.Clear( );
			for( int i = 0 ; i < hd.dwItemsCount ; ++i )
			{
				var itemhd = Draverio.Common.Files.FileFormat.GetHeader( pos , Draverio.Common.Files.FileHeaderTypes.SfcObject ) as Draverio.Common.Files.FileHeader_CodeSys_SfcObject;
				Draverio.Core.CodeSys.SFCs.PouSfcObj item = Draverio.Core.CodeSys.SFCs.PouSfcObj.LoadFile( pos , pou , this );
				pos += itemhd.HeaderSize;
				// Children that LoadFile cannot build are skipped while pos still moves past them,
				// so Count can end below dwItemsCount.
				if( item != null )
				{
					items.Add( item );
				}
			}
		}

		// ###### SFC 功能 ######

		public override bool IsStepFirst( )
		{
			if( this.Count == 0 )
			{
				return false;
			}
			return items[ 0 ].IsStepFirst( );
		}

		public override bool IsStepLast( )
		{
			if( this.Count == 0 )
			{
				return false;
			}
			return items[ this.Count - 1 ].IsStepLast( );
		}

		/// <summary>
		/// 在当前对象序列中，查找指定对象的 ID
		/// </summary>
		/// <param name="_obj">要查找的对象</param>
		/// <returns>对象的 ID，找不到就 -1</returns>
		public int IndexOf( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj _obj )
		{
			if( !( _obj is Draverio.Core.CodeSys.SFCs.PouSfcObj ) )
			{
				return -1;
			}
			return this.items.IndexOf( (Draverio.Core.CodeSys.SFCs.PouSfcObj) _obj );
		}

		/// <summary>
		/// 在序列中，插入一个【对象】，并自动同步父子关系。
		/// 特别说明 index == Count 是允许的，即添加到末尾。
		/// </summary>
		/// <param name="index">对象插入的 ID</param>
		/// <param name="_obj">要插入的对象</param>
		public void Insert( int index , Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj _obj )
		{
			// Out-of-range indexes and objects that are not PouSfcObj are ignored without error.
			// Only obj.Parent changes; obj is not taken out of any list it is already in, so a
			// caller that moves an object must remove it there as well.
			if( index < 0 )
			{
				return;
			}
			if( index > this.Count )
			{
				return;
			}
			if( !( _obj is Draverio.Core.CodeSys.SFCs.PouSfcObj ) )
			{
				return;
			}
			var obj = (Draverio.Core.CodeSys.SFCs.PouSfcObj) _obj;
			obj.Parent = this;
			this.items.Insert( index , obj );
			this.InvalidateView( );
		}

		/// <summary>
		/// 在序列中，替换一个【对象】，并自动同步父子关系。
		/// </summary>
		/// <param name="index">对象替换的 ID</param>
		/// <param name="_obj">要替换的对象</param>
		public void Replace( int index , Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj _obj )
		{
			if( index < 0 )
			{
				return;
			}
			if( index >= this.Count )
			{
				return;
			}
			if( !( _obj is Draverio.Core.CodeSys.SFCs.PouSfcObj ) )
			{
				return;
			}
			var obj = ( Draverio.Core.CodeSys.SFCs.PouSfcObj ) _obj;
			this.items[ index ].Parent = null;
			obj.Parent = this;
			this.items[ index ] = obj;
			this.InvalidateView( );
		}

		/// <summary>
		/// 在对象序列中，查找并删除我们指定的一个对象
		/// </summary>
		/// <param name="_obj">需要删除的对象</param>
		public void Remove( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj _obj )
		{
			if( !( _obj is Draverio.Core.CodeSys.SFCs.PouSfcObj ) )
			{
				return;
			}
			var obj = ( Draverio.Core.CodeSys.SFCs.PouSfcObj ) _obj;
			obj.Parent = null;
			this.items.Remove( obj );
			this.InvalidateView( );
		}

		/// <summary>
		/// 在对象序列中，删除指定范围的对象
		/// </summary>
		/// <param name="start">范围的起点</param>
		/// <param name="count">范围内对象的数量</param>
		public void RemoveRange( int start , int count )
		{
			// start and count are clamped to the list. Example: with 5 items, start 7 and count 3
			// become start 4 and count 1, removing only the last item; on an empty list both
			// become 0, so nothing is removed but the view is still invalidated.
			start = Math.Min( start , this.Count - 1 );
			start = Math.Max( start , 0 );
			count = Math.Min( count , this.Count - start );
			for( int i = start ; i < start + count ; ++i )
			{
				this.items[ i ].Parent = null;
			}
			if( count > 0 )
			{
				this.items.RemoveRange( start , count );
			}
			this.InvalidateView( );
		}

		/// <summary>
		/// 在对象序列中，取出指定范围的对象，组成新的序列返回
		/// </summary>
		/// <param name="start">范围的起点</param>
		/// <param name="count">范围内对象的数量</param>
		/// <returns>新的序列，范围为空就 null</returns>
		public Draverio.Common.Programs.CodeSys.SFCs.IPouSfcSequ GetRange( int start , int count )
		{
			// Same clamping as RemoveRange. The chosen items are moved, not copied: they leave
			// this list, join a new sequence of the same kind, and get that sequence as their
			// Parent.
			start = Math.Min( start , this.Count - 1 );
			start = Math.Max( start , 0 );
			count = Math.Min( count , this.Count - start );
			if( count <= 0 )
			{
				return null;
			}
			var ret = new Draverio.Core.CodeSys.SFCs.PouSfcSequ( this.e );
			for( int i = start ; i < start + count ; ++i )
			{
				this.items[ i ].Parent = ret;
			}
			ret.items.AddRange( this.items.GetRange( start , count ) );
			this.items.RemoveRange( start , count );
			this.InvalidateView( );
			return ret;
		}

		/// <summary>
		/// 检查一个作为祖先级的对象，是否在一个范围内
		/// </summary>
		/// <param name="obj">指定检查的祖先级对象</param>
		/// <param name="start">一个范围的起点</param>
		/// <param name="count">范围内对象的数量</param>
		/// <returns>返回 true 表示包含</returns>
		public bool Contains( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj obj , int start , int count )
		{
			// start is inclusive and start + count is exclusive. Example: start 1 and count 2
			// accept the children at indexes 1 and 2.
			int thisid = this.IndexOfAncestor( obj );
			return thisid >= start && thisid < start + count;
		}

		/// <summary>
		/// 在当前对象序列中，查找任意深度的祖先（很明确，后代与祖先是多对一）
		/// </summary>
		/// <param name="obj">后代</param>
		/// <returns>祖先，找不到就 -1</returns>
		public int IndexOfAncestor( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj obj )
		{
			// If this is not above obj in Level, the result is -1. Otherwise obj is walked up
			// through Parent until it is one level below this, and that object is then looked up.
			// Example: with this at level 2 and obj at level 5, two steps up reach level 3.
			int level = this.Level;
			int level2 = obj.Level;

			if( level >= level2 )
			{
				return -1;
			}

			while( level + 1 < level2 )
			{
				obj = obj.Parent;
				--level2;
			}

			return this.IndexOf( obj );
		}

	}
	#endregion
}
