/*
 * Inserts a new step or transition into an SFC chart beside the position held by a caret, as a
 * command on a pou. The constructor records the caret's symbol path. Redo parses that path again
 * and picks a target in the order selected range, single object, chart root. InsertAfter decides
 * which side of the target is used. The helpers build the new elements and hand the tree edit to
 * SfcCmdReplaceRange or SfcCmdReplace, returning the result of their Redo; if no target resolves,
 * Redo returns this command.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel.Design;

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
using Draverio.Core.CodeSys.Cmds;

namespace Draverio.Core.CodeSys.SFCs.Cmds
{
	/// <summary>
	/// 添加一个选择或并行分支的命令
	/// </summary>
	public class SfcCmdBranch : PouCmd
	{

		// ###### 指针 ######

		protected Draverio.Core.CodeSys.SFCs.PouSfcCaret caret ;		// Caret 用于指示位置
		/// <summary>
		/// Text form of the caret taken at construction; Redo rebuilds the caret from it, so the
		/// lookup uses whatever objects are in the tree when Redo runs.
		/// </summary>
		protected string caretsymbolpath ;		// Caret 序列化用于保存信息


		// ###### 构造函数 ######

		public SfcCmdBranch( Draverio.Core.CodeSys.Pou _pou , Draverio.Core.CodeSys.SFCs.PouSfcCaret _caret ) : base( _pou )
		{
			this.caret = _caret.Clone( );
			this.caretsymbolpath = this.caret.ToSymbolPath() ;
		}

		// ###### 属性 ######

		public Draverio.Core.CodeSys.SFCs.PouSfcCaret Caret
		{
			get { return this.caret; }
		}

		public string CaretSymbolPath
		{
			get { return this.caretsymbolpath; }
		}

		/// <summary>
		/// False by default, so the command inserts before the target unless the caller sets it.
		/// </summary>
		private bool insertafter;

		/// <Summary>
		/// 向前或向后插入
		/// </Summary>
		public bool InsertAfter
		{
			get { return insertafter; }
			set { insertafter = value; }
		}

		// ###### 实现 ######

		public override Common.Programs.CodeSys.IPouCmd Redo( )
		{
			// The parsed caret may be null; the ?. tests below then skip the range and object
			// cases and fall through to the root.
			this.caret = Draverio.Core.CodeSys.SFCs.PouSfcCaret.ParseSymbolPath( parent , caretsymbolpath ); 

			// 插入的结果目标，按插入前后情况分
			if( this.insertafter )
			{
				if( caret?.Sequ != null ) // 查询范围优先级确认。优先级，范围 > 单对象 > Caret == null
				{
					// 对范围发生的插入，按插入前后，选择进行步—转—步 或 转—步—转 插入
					if( caret.Sequ.E == Draverio.Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.ParallelSequ )
					{
						return this._InsertRangeAfter( ( PouSfcSequ ) caret.Sequ , caret.SequStart , caret.SequCount );
					}
					else if( caret.SequStart + caret.SequCount - 1 >= 0 && caret.SequStart + caret.SequCount - 1 < caret.Sequ.Count )
					{
						return this._InsertAfter( (PouSfcObj) caret.Sequ[ caret.SequStart + caret.SequCount - 1 ] );
					}
				}
				else if( caret?.Obj != null ) // 当前范围没给出，只有对象，直接向这个对象后面插入
				{
					return this._InsertAfter( this.caret.Obj );
				}
				else if( parent.SfcRoot != null ) // 根对象，向根对象后端插入
				{
					return this._InsertAfter( parent.SfcRoot );
				}
			}
			else
			{
				if( caret?.Sequ != null ) // 查询范围优先级确认。优先级，范围 > 单对象 > Caret == null
				{
					// 对范围发生的插入，按插入前后，选择进行步—转—步 或 转—步—转 插入
					if( caret.Sequ.E == Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.ParallelSequ )
					{
						return this._InsertRangeBefore( ( PouSfcSequ ) caret.Sequ , caret.SequStart , caret.SequCount );
					}
					else if( caret.SequStart >= 0 && caret.SequStart < caret.Sequ.Count )
					{
						return this._InsertBefore( (PouSfcObj) caret.Sequ[ caret.SequStart ] );
					}
				}
				else if( caret?.Obj != null ) // 当前范围没给出，只有对象，直接向这个对象前面插入
				{
					return this._InsertBefore( this.caret.Obj );
				}
				else if( parent.SfcRoot != null ) // 根对象，向根对象前端插入
				{
					return this._InsertBefore( parent.SfcRoot );
				}
			}
			// Reached when no target applies, for example a caret that resolves to nothing in a
			// pou with no root; nothing is changed.
			return this;
		}

		/// <summary>
		/// Inserts a new element in front of branches sequstart to sequstart + sequcount - 1 of a
		/// parallel sequence: the branches are grouped into a new parallel sequence, which is
		/// placed after the new element in a fresh sequence, and that fresh sequence replaces the
		/// range.
		/// </summary>
		protected Draverio.Common.Programs.CodeSys.IPouCmd _InsertRangeBefore( PouSfcSequ sequ , int sequstart , int sequcount )
		{
			// Selecting every branch means the whole parallel sequence is the target, so it is
			// handled as one object.
			if( sequstart == 0 && sequcount == sequ.Count )
			{
				// 插入到同其它序列并列的对象之前
				return this._InsertBefore( sequ );
			}
			// 插入到这个序列的中心。步-转-步的结构，由列首对象控制。
			bool stepbefore = this._IsStepBefore( (PouSfcObj) sequ[ sequstart ] );
			var replace = new PouSfcSequ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.ParallelSequ );
			// If the first selected branch starts with a step, the fresh sequence is StepTranSequ
			// led by a new step; otherwise it is TransionStepSequ led by a new transition.
			var newseq = new PouSfcSequ( ( stepbefore ) ? ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.StepTranSequ ) : ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.TransionStepSequ ) );
			for( int i = sequstart ; i < sequstart + sequcount ; ++i )
			{
				// Insert sets each branch's Parent to replace, but the branches stay listed in
				// sequ until the replace command runs.
				replace.Insert( replace.Count , sequ[ i ] );
			}
			if( stepbefore )
			{
				newseq.Insert( 0 , new PouSfcUnit( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.SfcUnit ) );
			}
			else
			{
				newseq.Insert( 0 , new PouSfcTran( ) );
			}
			newseq.Insert( 1 , replace );
			return new Draverio.Core.CodeSys.SFCs.Cmds.SfcCmdReplaceRange( parent ,  sequ , sequstart , sequcount ,  newseq ).Redo( );
		}


		/// <summary>
		/// Mirror of _InsertRangeBefore: the grouped branches come first in the fresh sequence and
		/// the new step or transition follows them.
		/// </summary>
		protected Draverio.Common.Programs.CodeSys.IPouCmd _InsertRangeAfter( PouSfcSequ sequ , int sequstart , int sequcount )
		{
			if( sequstart == 0 && sequcount == sequ.Count )
			{
				// 插入到同其它序列并列的对象之后
				return this._InsertAfter( sequ );
			}
			// 插入到这个序列的中心。步-转-步的结构，由列首对象控制。
			bool stepbefore = this._IsStepBefore( (PouSfcObj) sequ[ sequstart ] );
			var replace = new PouSfcSequ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.ParallelSequ );
			var newseq = new PouSfcSequ( ( stepbefore ) ? ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.StepTranSequ ) : ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.TransionStepSequ ) );
			for( int i = sequstart ; i < sequstart + sequcount ; ++i )
			{
				replace.Insert( replace.Count , sequ[ i ] );
			}
			newseq.Insert( 0 , replace );
			if( stepbefore )
			{
				newseq.Insert( 1 , new PouSfcUnit( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.SfcUnit ) );
			}
			else
			{
				newseq.Insert( 1 , new PouSfcTran( ) );
			}
			return new Draverio.Core.CodeSys.SFCs.Cmds.SfcCmdReplaceRange( parent ,  sequ , sequstart , sequcount ,  newseq ).Redo( );
		}

		/// <summary>
		/// Three cases: if obj is a non-parallel sequence, the new element goes at its start; if
		/// obj's parent is one, it goes at obj's index there; otherwise obj is wrapped after the
		/// new element in a new sequence that replaces obj. The new element is a step when obj
		/// starts with a step and a transition when it does not.
		/// </summary>
		protected Draverio.Common.Programs.CodeSys.IPouCmd _InsertBefore( PouSfcObj obj )
		{
			if( obj is Common.Programs.CodeSys.SFCs.IPouSfcSequ && obj.E != Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.ParallelSequ )
			{
				var seq = ( PouSfcSequ ) obj;
				var cmd = new Draverio.Core.CodeSys.SFCs.Cmds.SfcCmdReplaceRange( parent ,  seq , 0 , 0 );
				if( obj.IsStepFirst( ) )
				{
					cmd.Replaces.Add( new PouSfcUnit( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.SfcUnit ) );
				}
				else
				{
					cmd.Replaces.Add( new PouSfcTran( ) );
				}
				return cmd.Redo( );
			}
			if( obj.Parent is Common.Programs.CodeSys.SFCs.IPouSfcSequ && obj.Parent.E != Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.ParallelSequ )
			{
				var seq = ( PouSfcSequ ) obj.Parent;
				int index = seq.IndexOf( obj );
				var cmd = new Draverio.Core.CodeSys.SFCs.Cmds.SfcCmdReplaceRange( parent ,  seq , index , 0 );
				if( obj.IsStepFirst( ) )
				{
					cmd.Replaces.Add( new PouSfcUnit( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.SfcUnit ) );
				}
				else
				{
					cmd.Replaces.Add( new PouSfcTran( ) );
				}
				return cmd.Redo( );
			}


			var newseq = new PouSfcSequ( ( this._IsStepBefore( obj ) ) ? ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.StepTranSequ ) : ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.TransionStepSequ ) );
			// Kept because newseq.Insert below sets obj.Parent to newseq.
			var pbefore = obj.Parent ;

			if( obj.IsStepFirst( ) )
			{
				newseq.Insert( 0 , new PouSfcUnit( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.SfcUnit ) );
			}
			else
			{
				newseq.Insert( 0 , new PouSfcTran( ) );
			}
			newseq.Insert( 1 , obj );
			// Puts obj's old parent back so obj still points to the place where SfcCmdReplace
			// swaps it out.
			obj.Parent = pbefore ;
			return new Draverio.Core.CodeSys.SFCs.Cmds.SfcCmdReplace( parent , obj , newseq ).Redo( );
		}

		/// <summary>
		/// Same three cases as _InsertBefore on the far side: the end of obj, the index after obj
		/// in its parent, or a new sequence with obj first and the new element second.
		/// </summary>
		protected Draverio.Common.Programs.CodeSys.IPouCmd _InsertAfter( PouSfcObj obj )
		{

			if( obj is Common.Programs.CodeSys.SFCs.IPouSfcSequ && obj.E != Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.ParallelSequ )
			{
				var seq = ( PouSfcSequ ) obj;
				var cmd = new Draverio.Core.CodeSys.SFCs.Cmds.SfcCmdReplaceRange( parent ,  seq , seq.Count , 0 );
				if( obj.IsStepFirst( ) )
				{
					cmd.Replaces.Add( new PouSfcUnit( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.SfcUnit ) );
				}
				else
				{
					cmd.Replaces.Add( new PouSfcTran( ) );
				}
				return cmd.Redo( );
			}
			if( obj.Parent is Common.Programs.CodeSys.SFCs.IPouSfcSequ && obj.Parent.E != Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.ParallelSequ )
			{
				var seq = ( PouSfcSequ ) obj.Parent;
				int index = seq.IndexOf( obj );
				var cmd = new Draverio.Core.CodeSys.SFCs.Cmds.SfcCmdReplaceRange( parent ,  seq , index + 1 , 0 );
				if( obj.IsStepFirst( ) )
				{
					cmd.Replaces.Add( new PouSfcUnit( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.SfcUnit ) );
				}
				else
				{
					cmd.Replaces.Add( new PouSfcTran( ) );
				}
				return cmd.Redo( );
			}

			var newseq = new PouSfcSequ( ( this._IsStepBefore( obj ) ) ? ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.StepTranSequ ) : ( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.TransionStepSequ ) );
			var pbefore = obj.Parent ;

			newseq.Insert( 0 , obj );
			if( obj.IsStepFirst( ) )
			{
				newseq.Insert( 1 , new PouSfcUnit( Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.SfcUnit ) );
			}
			else
			{
				newseq.Insert( 1 , new PouSfcTran( ) );
			}
			obj.Parent = pbefore ;
			return new Draverio.Core.CodeSys.SFCs.Cmds.SfcCmdReplace( parent , obj , newseq ).Redo( );
		}


		/// <summary>
		/// A step gives true, a sequence defers to its first item at any depth, and anything else
		/// gives false; an empty sequence also gives false, since its indexer returns null and null
		/// matches neither interface.
		/// </summary>
		protected bool _IsStepBefore( PouSfcObj obj )
		{
			if( obj is Common.Programs.CodeSys.SFCs.IPouSfcUnit )
			{
				return true;
			}
			if( obj is Common.Programs.CodeSys.SFCs.IPouSfcSequ )
			{
				var seq = ( PouSfcSequ ) obj;
				return _IsStepBefore( (PouSfcObj) seq[ 0 ] );
			}
			return false;
		}

		/// <summary>
		/// Same test applied to the last item, so a sequence ending in a transition gives false.
		/// </summary>
		protected bool _IsStepAfter( PouSfcObj obj )
		{
			if( obj is Common.Programs.CodeSys.SFCs.IPouSfcUnit )
			{
				return true;
			}
			if( obj is Common.Programs.CodeSys.SFCs.IPouSfcSequ )
			{
				var seq = ( PouSfcSequ ) obj;
				return _IsStepAfter( ( PouSfcObj ) seq[ seq.Count - 1 ] );
			}
			return false;
		}

	}
}
