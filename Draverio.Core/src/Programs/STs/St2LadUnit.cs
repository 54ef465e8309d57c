/*
 * Represents a ladder unit built from a structured-text expression, holding one St2LadVal per
 * operand slot of its unit type. Changing the type resizes and retypes that list, and setting the
 * expression hands sub-expressions from the third onward to the operands in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Compile;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.STs
{
	//[!struct-exdat_x.v] メモ: St2LadUnit
	[Serializable]
	public class St2LadUnit : LadUnit
	{
		private IStExpr expr;
		private List<St2LadVal> children;


		//[!struct-exdat_x.v] メモ: コンストラクタ
		public St2LadUnit(IStExpr _expr, LadUnitType _type) : base(null, _type)
		{
			if(children == null) {
				children = new List<St2LadVal>();
			}

			Expr = _expr;
		}

		public override void Dispose()
		{
			// Clearing the expression leaves the operands' own expressions in place.
			Expr = null;
			base.Dispose();
		}


		public IStExpr Expr
		{
			get { return expr; }
			set { _SetExpr(value); }
		}

		public IList<St2LadVal> Children
		{
			get { return children; }
		}

		public override int Count
		{
			get
			{
				List<St2LadVal> list = children;
				if(list == null) return 0;
				return list.Count();
			}
		}

		public override ILadVal this[int id]
		{
			get
			{
				// Out-of-range IDs give null rather than throwing.
				if(id < 0 || id >= Count) return null;
				return children[id];
			}
		}

		/// <summary>
		/// Setting the same type returns early with no notifications. Example: going from five
		/// operands to three disposes and removes the last two, and new operands get the next index
		/// as ID. Size resets to the type defaults on each change, but Ex is created only if none
		/// exists.
		/// </summary>
		protected override void _SetType(LadUnitType value)
		{
			if(type == value) return;

			IvProp0("Type");

			type = value;
			if(children == null) {
				children = new List<St2LadVal>();
			}
			if(value != null) {
				while(children.Count() > value.Count) {
					children.LastOrDefault()?.Dispose();
					children.RemoveAt(Count - 1);
				}
				while(children.Count() < value.Count) {
					var a = new St2LadVal(this, children.Count());
					children.Add(a);
				}

				for(int i = 0; i < value.Count; i++) {
					var a = children[i];
					var b = value[i];
					a.Type = (LadValType)b;
				}
			}
			IvProp1("Type");

			if(type != null) {
				Width = type.DefaultWidth;
				Height = type.DefaultHeight;

				OtherCorpoStylelize();

				if(Ex == null) {
					Ex = type.GetEx(this);
				}
			}

			V3SetType(value);
		}

		/// <summary>
		/// Example: five sub-expressions and two operands give expr[2] to operand 0 and expr[3] to
		/// operand 1, and expr[4] is ignored. A type change does not reassign expressions.
		/// </summary>
		protected void _SetExpr(IStExpr newvalue)
		{
			expr = newvalue;
			if(expr == null) return;

			if(children == null) return;
			for(int i = 2; i < expr.Count; i++) {
				if(i - 2 < children.Count) {
					children[i - 2].Expr = expr[i];
				}
			}
		}
	}
}
