/*
 * Replaces one SFC object with another in the POU through the inherited ReplaceAnywhere, keeping
 * both objects so the swap can be reversed. Redo puts newobj where oldobj was, and Undo swaps them
 * back. After each swap, FaceApply re-links the incoming object's children and InvalidateView
 * refreshes it.
 */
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
	/// 替换一个对象的命令。从实现上，只需要进行一个步骤
	/// </summary>
	public class SfcCmdReplace : PouCmd
	{

		// ###### 指针 ######

		private Draverio.Core.CodeSys.SFCs.PouSfcObj oldobj ;	// 被替换的对象
		private Draverio.Core.CodeSys.SFCs.PouSfcObj newobj ;	// 替换后的对象


		// ###### 构造函数 ######

		public SfcCmdReplace( Draverio.Core.CodeSys.Pou _pou , Draverio.Core.CodeSys.SFCs.PouSfcObj _oldobj , Draverio.Core.CodeSys.SFCs.PouSfcObj _newobj ) : base( _pou )
		{
			this.oldobj = _oldobj;
			this.newobj = _newobj;
		}

		// ###### 属性 ######

		public Draverio.Core.CodeSys.SFCs.PouSfcObj OldObj
		{
			get { return this.oldobj; }
		}

		public Draverio.Core.CodeSys.SFCs.PouSfcObj NewObj
		{
			get { return this.newobj; }
		}

		// ###### 实现 ######

		public override Common.Programs.CodeSys.IPouCmd Redo( )
		{
			// 需要找到旧对象的父亲，替换对应的引用。
			// 并且，新对象要让它继承父亲
			this.ReplaceAnywhere( oldobj , newobj );
			// FaceApply points the new object's children back at it; for a branch wrapper, this
			// sets the wrapped obj's Parent to the new sequence.
			newobj.FaceApply( );
			newobj.InvalidateView( );
			return this;
		}

		public override Common.Programs.CodeSys.IPouCmd Undo( )
		{
			// 需要找到新对象的父亲，替换对应的引用。
			// 并且，旧对象要让它继承父亲
			this.ReplaceAnywhere( newobj , oldobj );
			// Undo mirrors Redo, so oldobj's own children are re-pointed at it once it is back in
			// place.
			oldobj.FaceApply( );
			oldobj.InvalidateView( );
			return this;
		}

	}
}
