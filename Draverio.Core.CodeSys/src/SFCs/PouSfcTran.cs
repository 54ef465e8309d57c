/*
 * Represents an SFC transition that holds a condition string; setting Condition stores the text
 * and reports the change through IvProp.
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

namespace Draverio.Core.CodeSys.SFCs
{
	#region PouSfcTran： 转移条件
	/// <summary>
	/// Sfc 转移条件.
	/// </summary>
	public class PouSfcTran : PouSfcObj, Draverio.Common.Programs.CodeSys.SFCs.IPouSfcTran
	{
		// ###### 指针 ######

		private string condition ;

		// ###### 属性 ######

		public PouSfcTran() : base( Draverio.Common.Programs.CodeSys.SFCs.Enum_PouSfcObj.TransionCondition )
		{
			// A new transition starts with the condition text "???".
			this.condition = "???" ;
		}

		public string Condition
		{
			get { return this.condition; }
			set { this._SetCondition( value ); }
		}

		// ###### 成员 ######

		protected void _SetCondition( string value )
		{
			condition = value;
			IvProp(
				"Condition"
			);
		}

		// ###### 实现 ######

		public override Draverio.Core.CodeSys.SFCs.PouSfcObj DeepClone( )
		{
			// The clone carries only the condition; it is built through the constructor, and its
			// pou and Parent are not set here.
			return new Draverio.Core.CodeSys.SFCs.PouSfcTran( ) {
				condition = this.condition ,
			};
		}

	}
	#endregion
}
