/*
 * Holds the six operands of a FOLLOW ladder call (address, target, period, prefix, multiply,
 * division) and keeps them in step with the body of the called function in the function block's
 * code. Load(ILadUnit) takes the function name and address from the unit's operands. It then scans
 * the function body with a small state machine for assignments into `in` slots and maps slot 0, 2,
 * 3, 4 and 5 onto target, period, prefix, multiply and division. Save(ILadUnit) writes the address
 * back to the unit. Only after a parse has run does it rebuild the body with ToCode and splice it
 * into the block code on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks.Trees;

namespace Draverio.Core.Programs.Ladders.LadExs.FOLLOWs
{
	public class FOLLOWParams
		: ILadEx, INotifyPropertyChanged
	{
		/// <summary>
		/// The three value types are static, so the first constructor call with a non-null parent
		/// creates them and every later instance reuses them, whatever its parent.
		/// </summary>
		public static ILadValType ValType_Address;
		public static ILadValType ValType_Target;
		public static ILadValType ValType_Others;

		private ILadUnit parent;

		private string functionname;
		private ILadVal address;
		private ILadVal target;
		private ILadVal period;
		private ILadVal prefix;
		private ILadVal multiply;
		private ILadVal division;

		/// <summary>
		/// Set at the end of Load(ILadUnit) once the function body is found, or copied in
		/// Load(ILadEx); Save(ILadUnit) regenerates code only when it is true, so a unit whose code
		/// was never read does not overwrite the function.
		/// </summary>
		private bool codeloaded;

		public FOLLOWParams(ILadUnit _parent)
		{
			// `is ILadUnit` is false for null, so with a null parent neither the value types nor
			// the six operand fields are created.
			if(_parent is ILadUnit)
			{
				if(ValType_Address == null)
					ValType_Address = _parent.CreateValType(Enum_IValDataType.WORD,
						"D0");
				if(ValType_Target == null)
					ValType_Target = _parent.CreateValType(Enum_IValDataType.DWORD,
						"D0");
				if(ValType_Others == null)
					ValType_Others = _parent.CreateValType(Enum_IValDataType.WORD,
						"D0",
						"K0");
			}

			this.Parent = _parent;

			if(this.Parent != null)
			{
				address = this.Parent.CreateVal(ValType_Address);
				target = this.Parent.CreateVal(ValType_Target);
				period = this.Parent.CreateVal(ValType_Others);
				prefix = this.Parent.CreateVal(ValType_Others);
				multiply = this.Parent.CreateVal(ValType_Others);
				division = this.Parent.CreateVal(ValType_Others);

				// Defaults: address D0, target D2, and K0 constants for the four remaining
				// operands.
				address.Text = "D0";
				target.Text = "D2";
				period.Text = "K0";
				prefix.Text = "K0";
				multiply.Text = "K0";
				division.Text = "K0";
			}
		}

		public bool IsPlsTable
		{
			get { return false; }
		}

		public bool IsPlsBlock
		{
			get { return false; }
		}

		public bool IsPlsIdUsed
		{
			get { return false; }
		}

		public bool IsFileUsed
		{
			get { return false; }
		}

		public ILadUnit Parent
		{
			get { return this.parent; }
			set { this._SetParent(value); }
		}

		public string FunctionName
		{
			get
			{
				return functionname;
			}
		}

		public ILadVal Address
		{
			get { return this.address; }
		}

		public ILadVal Target
		{
			get { return this.target; }
		}

		public ILadVal Period
		{
			get { return this.period; }
		}

		public ILadVal Prefix
		{
			get { return this.prefix; }
		}

		public ILadVal Multiply
		{
			get { return this.multiply; }
		}

		public ILadVal Division
		{
			get { return this.division; }
		}

		protected virtual void _SetParent(ILadUnit value)
		{
			this.parent = value;
			this.IvProp("Parent");
		}

		/// <summary>
		/// Checks the operands in a fixed order and reports only the first error; null means every
		/// operand parsed.
		/// </summary>
		public ILadExError GetError()
		{
			if(this.address.Error != null)
				return new LadExError(this.address.Error.ToString());
			if(this.target.Error != null)
				return new LadExError(this.target.Error.ToString());
			if(this.period.Error != null)
				return new LadExError(this.period.Error.ToString());
			if(this.prefix.Error != null)
				return new LadExError(this.prefix.Error.ToString());
			if(this.multiply.Error != null)
				return new LadExError(this.multiply.Error.ToString());
			if(this.division.Error != null)
				return new LadExError(this.division.Error.ToString());
			return null;
		}

		public ILadEx Clone(ILadUnit _parent)
		{
			FOLLOWParams newone = new FOLLOWParams(_parent);
			newone.Load(this);
			return newone;
		}

		/// <summary>
		/// Copies operands as text, so each one is re-parsed against this instance's own value
		/// type; an argument of any other ILadEx type leaves this instance unchanged.
		/// </summary>
		public void Load(ILadEx _that)
		{
			if(!(_that is FOLLOWParams))
				return;
			FOLLOWParams that = (FOLLOWParams)_that;

			this.Address.Text = that.Address.Text;
			this.Target.Text = that.Target.Text;
			this.Period.Text = that.Period.Text;
			this.Prefix.Text = that.Prefix.Text;
			this.Multiply.Text = that.Multiply.Text;
			this.Division.Text = that.Division.Text;

			codeloaded = that.codeloaded;
		}

		public void Save(XElement xe)
		{
		}

		public void Load(XElement xe)
		{
		}

		public void Save(BinaryWriter bw)
		{
		}

		public void Load(BinaryReader br)
		{
		}

		public int SaveFile()
		{
			return -1;
		}

		public void LoadFile(int lpheader)
		{
		}

		public void Save(Draverio.Common.Comm.Datas.ICommProjectData data)
		{
		}

		public void Load(Draverio.Common.Comm.Datas.ICommProjectData data)
		{
		}

		public void Save(CsvWriter cw)
		{
		}

		public void Load(CsvReader cr)
		{
		}

		public void Save(ILadUnit unit)
		{
			if(unit == null)
				return;

			// Operand 0 of the unit is the function name (see Load), operand 1 the address.
			if(unit.Count > 1)
				unit[1].Text = this.Address.Text;

			if(!codeloaded)
				return;

			if(unit.Parent?.Parent?.Parent == null)
				return;
			ILadUnitTypeCallM caller = unit.Type as ILadUnitTypeCallM;
			if(caller == null)
				return;
			IFunc func = caller.Func;
			if(func == null)
				return;
			IFuncBlock fb = func.Parent;
			if(fb == null)
				return;
			// Looks the function up again by name in the block, so Index, Length and AttrIndex
			// refer to the block's current code.
			func = fb.FirstOrDefault(_func => _func.Name == func.Name);
			if(func == null)
				return;

			// Builds an attribute line, a `void name(DWORD in)` header and one assignment per
			// operand; slot 1 is not written.
			StringBuilder newcode = new StringBuilder();
			newcode.Append(string.Format(
				"[FOLLOWParams]\nvoid {0}(DWORD in)\n", func.Name));
			newcode.Append("{\n");
			this.ToCode(newcode, this.Target, 0);
			this.ToCode(newcode, this.Period, 2);
			this.ToCode(newcode, this.Prefix, 3);
			this.ToCode(newcode, this.Multiply, 4);
			this.ToCode(newcode, this.Division, 5);
			newcode.Append("}\n");

			// Keeps the code before func.AttrIndex and after func.Index + func.Length, replacing
			// the attribute and function in between with the new text.
			MW.DispatcherInvoke(() =>
			{
				fb.Code = string.Format(
					"{0}{1}{2}",
					fb.Code.SafeSub(0, func.AttrIndex), newcode, fb.Code.SafeSub(func.Index + func.Length));
				FV.ForEach(_fv => _fv.CodeReload());
			});
		}

		/// <summary>
		/// Scanner states in Load: the left side goes Star then Ptr (pointer form) or Array
		/// (bracket form), then Assign, then the right side AssignedStar then AssignedPtr or
		/// AssignedArray.
		/// </summary>
		enum StatEnum
		{
			None,
			Star,
			Ptr,
			Array,
			Assign,
			AssignedStar,
			AssignedPtr,
			AssignedArray,
			StmtEnd,
		}
		public void Load(ILadUnit unit)
		{
			if(unit == null)
				return;
			if(unit.Count > 0)
				this.functionname = unit[0].Text;
			// An operand with an error does not replace the current address.
			if(unit.Count > 1 && unit[1].Error == null)
				this.Address.Text = unit[1].Text;

			if(unit.Parent?.Parent?.Parent == null)
				return;
			ILadUnitTypeCallM caller = unit.Type as ILadUnitTypeCallM;
			if(caller == null)
				return;
			IFunc func = caller.Func;
			if(func == null)
				return;
			IFuncBlock fb = func.Parent;
			if(fb == null)
				return;
			func = fb.FirstOrDefault(_func => _func.Name == func.Name);
			if(func == null)
				return;
			ICodeTree tree_func = null;
			StatEnum stat = StatEnum.None;
			ICodeTree tree_intptr_star, tree_intptr_ptr, tree_array, tree_assign,
				tree_intptr_star2, tree_intptr_ptr2, tree_array2, tree_stmt;
			int tree_intptr_array_index = -1, tree_array2_index = -1;
			IList<char> codes;

			// The first brace-paired tree lying wholly inside the function's span is taken as the
			// function body.
			for(int i = 0; i < fb.Tree.Count; i++)
			{
				ICodeTree tree = fb.Tree[i];
				if(tree != null &&
					tree.Pair?.E == Enum_CodeTreePair.BRACE &&
					tree.Index >= func.Index &&
					tree.Index + tree.Length <= func.Index + func.Length)
				{
					tree_func = tree;
					break;
				}
			}
			if(tree_func == null)
				return;

			stat = StatEnum.None;
			tree_intptr_star = null;
			tree_intptr_ptr = null;
			tree_array = null;
			tree_assign = null;
			tree_intptr_star2 = null;
			tree_intptr_ptr2 = null;
			tree_array2 = null;
			tree_stmt = null;
			tree_intptr_array_index = -1;
			tree_array2_index = -1;
			// Character list of the whole block code, from which CutIn, CutLeft and Cut slice
			// text.
			codes = fb.Code.ToList();
			for(int j = 0; j < tree_func.Count; j++)
			{
				ICodeTree tree = tree_func[j];

				switch(stat)
				{
				// A STAR token starts a pointer-form target such as `*((int16_t*)(in+2))`; a
				// SQUARE pair starts a bracket form such as `in[2]`, and its index j is kept for
				// CutLeft to get the array name.
				case StatEnum.None:
					if(tree?.Format?.E == Enum_CodeTreeFormat.STAR)
					{
						stat = StatEnum.Star;
						tree_intptr_star = tree;
					}
					if(tree?.Pair?.E == Enum_CodeTreePair.SQUARE)
					{
						stat = StatEnum.Array;
						tree_intptr_array_index = j;
						tree_array = tree;
					}
					break;

				case StatEnum.Star:
					if(tree?.Pair?.E == Enum_CodeTreePair.ROUND)
					{
						stat = StatEnum.Ptr;
						tree_intptr_ptr = tree;
					}
					break;

				// Both left-side forms then wait for an ASSIGN token; tokens that do not match the
				// awaited kind leave the state unchanged.
				case StatEnum.Ptr:
				case StatEnum.Array:
					if(tree?.Format?.E == Enum_CodeTreeFormat.ASSIGN)
					{
						stat = StatEnum.Assign;
						tree_assign = tree;
					}
					break;

				// If neither right-side form appears before the statement end, the state stays
				// Assign and the raw text after `=` becomes the value.
				case StatEnum.Assign:
					if(tree?.Format?.E == Enum_CodeTreeFormat.STAR)
					{
						stat = StatEnum.AssignedStar;
						tree_intptr_star2 = tree;
					}
					if(tree?.Pair?.E == Enum_CodeTreePair.SQUARE)
					{
						stat = StatEnum.AssignedArray;
						tree_array2_index = j;
						tree_array2 = tree;
					}
					break;

				case StatEnum.AssignedStar:
					if(tree?.Pair?.E == Enum_CodeTreePair.ROUND)
					{
						stat = StatEnum.AssignedPtr;
						tree_intptr_ptr2 = tree;
					}
					break;
				}

				if(tree == null)
					continue;
				// At each STMT token any completed assignment is applied, then all captured trees
				// and indexes are reset for the next statement.
				if(tree.Format?.E == Enum_CodeTreeFormat.STMT)
				{
					switch(stat)
					{
					case StatEnum.Assign:
					case StatEnum.AssignedArray:
					case StatEnum.AssignedPtr:
						string sizename = null, sizevalue = null;
						string targetsize = null, targetvalue = null;
						string targetvalue2 = null;
						tree_stmt = tree;
						if(tree_array != null)
						{
							// For `in[3]` this gives targetsize "in" and targetvalue "3".
							targetsize = tree_func.CutLeft(codes, tree_intptr_array_index);
							targetvalue = tree_array.CutIn(codes);
						}
						else if(tree_intptr_star != null &&
							tree_intptr_ptr != null)
						{
							string temptext = tree_intptr_ptr.CutIn(codes);
							// For the round-group text `(int16_t*)(in+2)`, group 2 is "in" and
							// group 3 is "2"; a match always has four groups, so the count check
							// passes.
							Match match = Regex_Ptr.Match(temptext);
							if(match.Success && match.Groups.Count > 3)
							{
								targetsize = match.Groups[2].Value;
								targetvalue = match.Groups[3].Value;
							}
						}

						if(tree_array2 != null)
						{
							sizename = tree_func.CutLeft(codes, tree_array2_index);
							sizevalue = tree_array2.CutIn(codes);
						}
						else if(tree_intptr_star2 != null &&
							tree_intptr_ptr2 != null)
						{
							string temptext = tree_intptr_ptr2.CutIn(codes);
							Match match = Regex_Ptr.Match(temptext);
							if(match.Success && match.Groups.Count > 3)
							{
								sizename = match.Groups[2].Value;
								sizevalue = match.Groups[3].Value;
							}
						}
						else
						{
							// A plain right side, e.g. a constant in `in[2]=500;`, is taken as the
							// text between the assign and statement tokens.
							targetvalue2 = tree_func.Cut(codes, tree_assign.Index + 1, tree_stmt.Index - 1);
						}

						// A right side that reads DWord storage becomes a D device name, e.g.
						// `DWord[10]` or `*((int16_t*)(DWord+10))` gives "D10".
						if(targetvalue2 == null && sizename != null && sizevalue != null &&
							sizename.Trim() == "DWord")
							targetvalue2 = string.Format("D{0}", sizevalue);

						int iTarget = 0;
						// Only numeric slots of an array not named DWord count; e.g.
						// `in[2]=DWord[10];` sets Period to "D10", and slots other than 0, 2, 3, 4
						// and 5 are ignored.
						if(int.TryParse(targetvalue, out iTarget) &&
							targetsize != "DWord")
						{
							switch(iTarget)
							{
							case 0:
								this.Target.Text = targetvalue2;
								break;
							case 2:
								this.Period.Text = targetvalue2;
								break;
							case 3:
								this.Prefix.Text = targetvalue2;
								break;
							case 4:
								this.Multiply.Text = targetvalue2;
								break;
							case 5:
								this.Division.Text = targetvalue2;
								break;
							default:
								break;
							}
						}
						break;
					}

					stat = StatEnum.None;
					tree_intptr_star = null;
					tree_intptr_ptr = null;
					tree_array = null;
					tree_intptr_array_index = -1;
					tree_assign = null;
					tree_intptr_star2 = null;
					tree_intptr_ptr2 = null;
					tree_array2 = null;
					tree_array2_index = -1;
				}
			}
	
			// Set once the body is found, even if no assignment matched.
			this.codeloaded = true;
		}

		/// <summary>
		/// Emits one assignment into slot arg_index of `in`, in the form Load parses back. A
		/// D-device operand reads from DWord and any other operand writes its integer value. A WORD
		/// operand D10 in slot 2 gives `in[2]=DWord[10];`, and a DWORD operand D2 in slot 0 gives
		/// `*((uint32_t*)(in+0))=*((uint32_t*)(DWord+2));`.
		/// </summary>
		protected void ToCode(StringBuilder newcode, ILadVal val,
			int arg_index)
		{
			string type = "int16_t*";
			if(val?.Type?.Dat?.E == Enum_IValDataType.DWORD)
				type = "uint32_t*";
			else if(val?.Type?.Dat?.E == Enum_IValDataType.DWORD)
				type = "int32_t*";

			string text = val.GetInt().ToString();
			if(val?.Store?.Bas?.E == Enum_IValBaseType.D)
			{
				if(val?.Type?.Dat?.E == Enum_IValDataType.WORD)
					text = string.Format("DWord[{0}]", val.Store.Idx);
				else
					text = string.Format("*(({0})(DWord+{1}))",
						type, val.Store.Idx);
			}

			if(val?.Type?.Dat?.E == Enum_IValDataType.WORD)
				newcode.Append(string.Format("\tin[{0}]={1};\n",
					arg_index, text));
			else
				newcode.Append(string.Format("\t*(({0})(in+{1}))={2};\n",
					type, arg_index, text));
		}

		/// <summary>
		/// Each call returns a new view; CanEdit accepts only views of this type.
		/// </summary>
		public ILadExView CreateView()
		{
			return new FOLLOWParamsView();
		}

		public bool CanEdit(ILadExView view)
		{
			if(view is FOLLOWParamsView)
				return true;
			return false;
		}

		/// <summary>
		/// Visits the six operands in the same order GetError checks them.
		/// </summary>
		public void ForEachLadVal(Action<ILadVal> action)
		{
			action?.Invoke(this.address);
			action?.Invoke(this.target);
			action?.Invoke(this.period);
			action?.Invoke(this.prefix);
			action?.Invoke(this.multiply);
			action?.Invoke(this.division);
		}


		public void NoticeDeviceChanged()
		{
		}

		public ILadExTree GetTree()
		{
			return new LadExTree("FOLLOW", null);
		}

		public void Load(ILadExTree tree)
		{
		}

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised by _SetParent when Parent is assigned.
		/// </summary>
		protected void IvProp(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		#endregion

		/// <summary>
		/// Matches `(type)(name+offset)` with groups 1, 2 and 3 holding type, name and offset; the
		/// pattern is anchored at both ends and allows no trailing whitespace.
		/// </summary>
		public static readonly Regex Regex_Ptr = new Regex(@"^\s*\(([^\)]+)\)\s*\(([^\+]+)\+([^\)]+)\)$", RegexOptions.Compiled);
	}
}
