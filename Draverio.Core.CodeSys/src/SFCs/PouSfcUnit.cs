/*
 * Represents an SFC step with a name, an initial flag and an ordered list of actions. Its
 * action-editing methods follow the same rules as the sequence's child methods, but they accept
 * only PouSfcAction. They keep each action's Parent in step with the list and invalidate the view.
 * Save stores the name as a header string, the initial flag as bit 0 of bValue0, and the actions
 * through their own headers; Load reads them back in the same layout. A step reports true for both
 * IsStepFirst and IsStepLast.
 */
using System;
using System.Linq;
using System.Text;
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
	#region PouSfcUnit： 步
	/// <summary>
	/// Sfc 步.
	/// </summary>
	public class PouSfcUnit : PouSfcObj, Draverio.Common.Programs.CodeSys.SFCs.IPouSfcUnit
	{
		// ###### 指针 ######

		private bool isinitial;         // 是不是初始对象
		private string name;            // 名称
		/// <summary>
		/// Actions owned by this step; editing through Insert, Replace and Remove, not the Actions
		/// list, is what keeps their Parent set.
		/// </summary>
		private System.Collections.Generic.List< Draverio.Core.CodeSys.SFCs.PouSfcAction > actions;

		// ###### 属性 ######

		public PouSfcUnit( Draverio.Common.Programs.CodeSys.SFCs.Enum_PouSfcObj _e ) : base( _e )
		{
			// A new step is named Step and is not initial.
			this.name = "Step";
			this.actions = new System.Collections.Generic.List< Draverio.Core.CodeSys.SFCs.PouSfcAction >();
		}

		public bool IsInitial
		{
			get { return this.isinitial; }
			set { this._SetIsInitial( value ); }
		}

		public string Name
		{
			get { return this.name; }
			set { this._SetName( value ); }
		}

		public System.Collections.Generic.IList< Draverio.Core.CodeSys.SFCs.PouSfcAction > Actions
		{
			get { return this.actions; }
		}

		public int Count
		{
			get { return this.actions.Count( ); }
		}

		public Draverio.Common.Programs.CodeSys.SFCs.IPouSfcAction this[ int id ]
		{
			get
			{
				// An index out of range gives null instead of an exception.
				if( id < 0 || id >= this.Count )
				{
					return null;
				}
				return actions[ id ];
			}
		}

		// ###### 成员 ######

		protected void _SetIsInitial( bool value )
		{
			// Both property setters go through a helper that stores the value and then reports the
			// property name through IvProp.
			isinitial = value;
			IvProp(
				"IsInitial"
			);
		}

		protected void _SetName( string value )
		{
			name = value;
			IvProp(
				"Name"
			);
		}

		// ###### 实现 ######

		public override Draverio.Core.CodeSys.SFCs.PouSfcObj DeepClone( )
		{
			var dest = new Draverio.Core.CodeSys.SFCs.PouSfcUnit( this.e );
			dest.pou = this.pou;
			// IsInitial is copied, so a cloned step keeps its initial flag.
			dest.isinitial = this.isinitial;
			dest.name = this.name;
			// Actions are deep cloned and added through Insert, which points each copy's Parent at
			// dest.
			foreach( var item in actions )
			{
				dest.Insert( dest.Count , item.DeepClone( ) );
			}
			return dest;
		}

		public override Draverio.Core.CodeSys.SFCs.PouSfcObj FaceClone( )
		{
			// Shares the action objects with the original; Insert moves their Parent to the clone
			// until FaceApply on this step sets it back.
			var dest = new Draverio.Core.CodeSys.SFCs.PouSfcUnit( this.e );
			dest.pou = this.pou;
			dest.isinitial = this.isinitial;
			dest.name = this.name;
			foreach( var item in actions )
			{
				dest.Insert( dest.Count , item );
			}
			return dest;
		}

		public override void FaceApply( )
		{
			foreach( var child in this.actions )
			{
				child.Parent = this;
			}
		}


		protected override Draverio.Common.Files.FileHeaderTypes GetHeaderType( )
		{
			return Draverio.Common.Files.FileHeaderTypes.SfcUnit;
		}

		public override void Save( Draverio.Common.Files.FileHeader_CodeSys_SfcObject _hd )
		{
			// base.Save always runs; the step fields are written only for a step header.
			base.Save( _hd );

			if( !( _hd is Draverio.Common.Files.FileHeader_CodeSys_SfcUnit ) )
			{
				return;
			}
			var hd = ( Draverio.Common.Files.FileHeader_CodeSys_SfcUnit ) _hd;

			var fhs = actions.Select( _action => _action.LocateFileHeader( ) ).ToArray( );
			// The name is stored with AllocHeaderString at slot 0; Load reads it from spName.
			Draverio.Common.Files.FileFormat.AllocHeaderString( hd , 0, Name );
			// Only bit 0 of bValue0 is used: 1 for an initial step, 0 otherwise.
			hd.bValue0 = ( byte ) ( ( this.IsInitial ? 1 : 0 ) << 0 );
			hd.dwActionsCount = actions.Count( );
			// lpActions points at the first action's header, or is -1 when the step has no
			// actions.
			hd.lpActions = fhs.FirstOrDefault( )?.LPHeader ?? -1;
			for( int i = 0 ; i < fhs.Length ; ++i )
			{
				var itemhd = ( Draverio.Common.Files.FileHeader_CodeSys_SfcAction ) fhs[ i ].Header;
				actions[ i ].Save( itemhd );
			}
		}

		public override void Load( Draverio.Common.Files.FileHeader_CodeSys_SfcObject _hd )
		{
			base.Load( _hd );

			if( !( _hd is Draverio.Common.Files.FileHeader_CodeSys_SfcUnit ) )
			{
				return;
			}
			var hd = ( Draverio.Common.Files.FileHeader_CodeSys_SfcUnit ) _hd;

			// Actions are read from consecutive headers starting at lpActions, with pos moving by
			// each header's HeaderSize.
			int pos = hd.lpActions;
			// Assigning through the properties raises IvProp for Name and IsInitial during
			// loading.
			this.Name = Draverio.Common.Files.FileFormat.GetString( hd.spName );
			this.IsInitial = ( ( hd.bValue0 & ( 1 << 0 ) ) != 0 );
			for( int i = 0 ; i < hd.dwActionsCount ; ++i )
			{
				var itemhd = Draverio.Common.Files.FileFormat.GetHeader( pos , Draverio.Common.Files.FileHeaderTypes.SfcAction ) as Draverio.Common.Files.FileHeader_CodeSys_SfcAction;
				// Items that do not load as a PouSfcAction are skipped, while pos still moves past
				// their header.
				Draverio.Core.CodeSys.SFCs.PouSfcObj item = Draverio.Core.CodeSys.SFCs.PouSfcObj.LoadFile( pos , null , this );
				pos += itemhd.HeaderSize;
				if( item is Draverio.Core.CodeSys.SFCs.PouSfcAction )
				{
					actions.Add( (Draverio.Core.CodeSys.SFCs.PouSfcAction) item );
				}
			}
		}

		// ###### SFC 功能 ######

		public override bool IsStepFirst( )
		{
			// A step counts as its own first and last element, so a sequence that starts or ends
			// with a step, at any depth, reports true for that end.
			return true;
		}

		public override bool IsStepLast( )
		{
			return true;
		}

		/// <summary>
		/// 在动作序列中，查找指定动作的 ID
		/// </summary>
		/// <param name="_obj">要查找的动作</param>
		/// <returns>动作的 ID，找不到就 -1</returns>
		public int IndexOf( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj _obj )
		{
			if( !( _obj is Draverio.Core.CodeSys.SFCs.PouSfcAction ) )
			{
				return -1;
			}
			return this.actions.IndexOf( (Draverio.Core.CodeSys.SFCs.PouSfcAction) _obj );
		}

		/// <summary>
		/// 在动作序列中，插入一个【动作】，并自动同步父子关系。
		/// 特别说明 index == Count 是允许的，即添加到末尾。
		/// </summary>
		/// <param name="index">对象插入的 ID</param>
		/// <param name="_obj">要插入的对象</param>
		public void Insert( int index , Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj _obj )
		{
			if( index < 0 )
			{
				return;
			}
			// index may equal the action count, which appends; larger or negative indexes and
			// objects that are not actions are ignored.
			if( index > actions.Count() )
			{
				return;
			}
			if( !( _obj is Draverio.Core.CodeSys.SFCs.PouSfcAction ) )
			{
				return;
			}
			var obj = (Draverio.Core.CodeSys.SFCs.PouSfcAction) _obj;
			obj.Parent = this;
			actions.Insert( index , obj );
			this.InvalidateView( );
		}

		/// <summary>
		/// 在动作序列中，替换一个【动作】，并自动同步父子关系。
		/// </summary>
		/// <param name="index">对象替换的 ID</param>
		/// <param name="_obj">要替换的对象</param>
		public void Replace( int index , Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj _obj )
		{
			if( index < 0 )
			{
				return;
			}
			if( index >= actions.Count( ) )
			{
				return;
			}
			if( !( _obj is Draverio.Core.CodeSys.SFCs.PouSfcAction ) )
			{
				return;
			}
			var obj = (Draverio.Core.CodeSys.SFCs.PouSfcAction) _obj;
			// The old action loses its Parent before the new one takes its slot.
			actions[ index ].Parent = null;
			obj.Parent = this;
			actions[ index ] = obj;
			this.InvalidateView( );
		}

		/// <summary>
		/// 在动作序列中，查找并删除我们指定的一个动作
		/// </summary>
		/// <param name="_obj">需要删除的对象</param>
		public void Remove( Draverio.Common.Programs.CodeSys.SFCs.IPouSfcObj _obj )
		{
			if( !( _obj is Draverio.Core.CodeSys.SFCs.PouSfcAction ) )
			{
				return;
			}
			var obj = (Draverio.Core.CodeSys.SFCs.PouSfcAction) _obj;
			obj.Parent = null;
			actions.Remove( obj );
			this.InvalidateView( );
		}

		/// <summary>
		/// 在动作序列中，删除指定范围的动作
		/// </summary>
		/// <param name="start">范围的起点</param>
		/// <param name="count">范围内动作的数量</param>
		public void RemoveRange( int start , int count )
		{
			// Same clamping as the sequence version. Example: with 3 actions, start 5 and count 2
			// become start 2 and count 1, which removes only the last action.
			start = Math.Min( start , this.Count - 1 );
			start = Math.Max( start , 0 );
			count = Math.Min( count , this.Count - start );
			for( int i = start ; i < start + count ; ++i )
			{
				this.actions[ i ].Parent = null;
			}
			if( count > 0 )
			{
				this.actions.RemoveRange( start , count );
			}
			this.InvalidateView( );
		}
	}
	#endregion
}
