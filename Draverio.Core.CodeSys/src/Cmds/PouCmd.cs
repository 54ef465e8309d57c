/*
 * Defines the base class for editing commands on a Pou. It holds the owning Pou and defaults Undo
 * and Redo to returning the command itself. Its helpers splice a new object into the logic tree
 * next to the caret by building or extending And, Or and Fork sequences. They also remove an
 * object and fold away sequences left with nothing, with one item or with the same kind as their
 * parent. They replace an object wherever it sits: in a sequence, as an argument's expression, as
 * a top-level network object, or as the SFC root.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Core.CodeSys.SFCs;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Core.CodeSys.LDs;

namespace Draverio.Core.CodeSys.Cmds
{
	public abstract class PouCmd : IPouCmd
	{
		/// <summary>
		/// Owning Pou, set by the constructor and cleared by Dispose; the helpers read ProgStyle
		/// and SfcRoot from it and move its caret.
		/// </summary>
		protected Pou parent;
		public Pou Parent { get { return this.parent; } }

		protected PouCmd(Pou _parent)
		{
			this.parent = _parent;
		}

		public virtual void Dispose()
		{
			this.parent = null;
		}

		IPou IPouCmd.Parent { get { return this.parent; } }

		/// <summary>
		/// Both return this command unchanged, so a subclass that edits the Pou overrides them and
		/// calls the protected helpers below.
		/// </summary>
		public virtual IPouCmd Undo() { return this; }
		public virtual IPouCmd Redo() { return this; }

		public virtual void AfterExecuted() { }
		public virtual void AfterRedo() { }
		public virtual void AfterUndo() { }

		/// <summary>
		/// Picks where obj goes from the caret state, tried in this order: an empty network, a
		/// centered branch, a selected range in a sequence, an argument, or a plain object. All but
		/// the first two delegate to the overload that takes a target and a front flag.
		/// </summary>
		protected IPouCmd RedoCombineLogic(PouCaret caret, PouObj obj, Enum_PouObj logic)
		{
			IPouSequ sequ = null;
			// The new object takes the nesting level of the object under the caret, when there is
			// one.
			if (caret.Obj != null) obj.FromToLevel = caret.Obj.FromToLevel;

			// In an empty network, obj becomes its only top-level object.
			if (caret.Net.Count == 0)
			{
				obj.Network = caret.Net;
				caret.Net.Objs.Add(obj);
			}
			else if ((sequ = caret.GetCenteredBranch()) != null)
			{
				// The branch's first slot decides the result: an empty placeholder is replaced by
				// obj, a sequence of the same kind gets obj appended, and anything else is wrapped
				// with obj in a new sequence of that kind.
				if (sequ[0] is IPouEmpty)
				{
					sequ.Replace(0, obj);
				}
				else if (sequ[0] is IPouSequ && ((IPouSequ)sequ[0]).E == logic)
				{
					IPouSequ sequTmp = (IPouSequ)sequ[0];
					sequTmp.Insert(sequTmp.Count, obj);
				}
				else
				{
					IPouObj tmp = sequ[0];
					PouSequ sequNew = new PouSequ(logic);
					sequNew.FromToLevel = obj.FromToLevel;
					sequ.Replace(0, sequNew);
					sequNew.Insert(0, tmp);
					sequNew.Insert(1, obj);
				}
				return this;
			}
			else if (caret.Sequ != null)
			{
				IPouSequ targetSequ = caret.Sequ;
				// A selection inside a Fork inserts nothing and returns without change.
				if (targetSequ.E == Enum_PouObj.Fork) return this;
				// With the same kind, And inserts before the selection unless PlaceRight, and Or
				// inserts after it unless PlaceUp. Example: And [A,B,C] with B selected (start 1,
				// count 1) gives [A,obj,B,C], or [A,B,obj,C] with PlaceRight.
				if (targetSequ.E == logic)
				{
					if (logic == Enum_PouObj.And && this is PouCmdAnd && ((PouCmdAnd)this).PlaceRight)
						targetSequ.Insert(caret.SequStart + caret.SequCount, obj);
					else if (logic == Enum_PouObj.Or && this is PouCmdOr && ((PouCmdOr)this).PlaceUp)
						targetSequ.Insert(caret.SequStart, obj);
					else if (logic == Enum_PouObj.And)
						targetSequ.Insert(caret.SequStart, obj);
					else if (logic == Enum_PouObj.Or)
						targetSequ.Insert(caret.SequStart + caret.SequCount, obj);
				}
				else
				{
					// When the whole sequence is selected, the sequence itself becomes the target.
					// The default is front for And and back for Or, and PlaceRight or PlaceUp
					// overrides that.
					if (caret.SequStart == 0 && caret.SequCount == targetSequ.Count)
					{
						if (logic == Enum_PouObj.And && this is PouCmdAnd && ((PouCmdAnd)this).PlaceRight)
							return this.RedoCombineLogic((PouObj)targetSequ, obj, logic, false);
						else if (logic == Enum_PouObj.Or && this is PouCmdOr && ((PouCmdOr)this).PlaceUp)
							return this.RedoCombineLogic((PouObj)targetSequ, obj, logic, true);

						if (logic == Enum_PouObj.And)
							return this.RedoCombineLogic((PouObj)targetSequ, obj, logic, true);
						else
							return this.RedoCombineLogic((PouObj)targetSequ, obj, logic, false);
					}
					else
					{
						// For a partial selection, a new sequence of the requested kind pairs obj
						// with the range from GetRange. Obj comes first for And and second for Or,
						// and the pair is inserted at SequStart.
						PouSequ sequNew = new PouSequ(logic);
						IPouSequ sequRange = targetSequ.GetRange(caret.SequStart, caret.SequCount);
						sequNew.FromToLevel = obj.FromToLevel;

						if (logic == Enum_PouObj.And)
						{
							sequNew.Insert(0, obj);
							sequNew.Insert(1, sequRange);
						}
						else if (logic == Enum_PouObj.Or)
						{
							sequNew.Insert(0, sequRange);
							sequNew.Insert(1, obj);
						}
                        targetSequ.Insert(caret.SequStart, sequNew);
						return this;
					}
				}
				return this;
			}
			else if (caret.Obj is PouArg)
			{
				PouArg arg = (PouArg)caret.Obj;
				// In ladder style, an argument with no expression that is EN, ENO or connected
				// hands the combine to its owning unit. For And, an output argument puts obj after
				// the unit and an input argument puts it in front.
				if (this.parent.ProgStyle == Enum_PouProgStyle.LadderDiagram && arg.Ex == null)
				{
					if (arg.IsEN || arg.IsENO || arg.IsConnectedInput || arg.IsConnectedOutput)
					{
						if (logic == Enum_PouObj.And && arg.IsOutput)
							return this.RedoCombineLogic(arg.Parent, obj, logic, false);
						else if (logic == Enum_PouObj.And && arg.IsInput)
							return this.RedoCombineLogic(arg.Parent, obj, logic, true);
						else if (logic == Enum_PouObj.Or && this is PouCmdOr && ((PouCmdOr)this).PlaceUp)
							return this.RedoCombineLogic(arg.Parent, obj, logic, true);

						if (logic == Enum_PouObj.And)
							return this.RedoCombineLogic(arg.Parent, obj, logic, true);
						else
							return this.RedoCombineLogic(arg.Parent, obj, logic, false);
					}
				}
                // Any other argument is itself the target, with obj placed after it.
                return this.RedoCombineLogic(arg, obj, logic, false);
			}
			else
			{
				PouObj target = caret.Obj;
				// With no caret object, the network's first top-level object becomes the target.
				if (target == null)
                    return this.RedoCombineLogic(caret.Net.Objs.FirstOrDefault(), obj, logic, false);

				// For And, a LeftLine caret maps to front = false and a RightLine caret to front =
				// true. After that, PlaceRight or PlaceUp applies, and the default is front for
				// And and back for Or.
				if (logic == Enum_PouObj.And && caret.E == Enum_PouCaret.LeftLine)
					return this.RedoCombineLogic(target, obj, logic, false);
				else if (logic == Enum_PouObj.And && caret.E == Enum_PouCaret.RightLine)
					return this.RedoCombineLogic(target, obj, logic, true);
				else if (logic == Enum_PouObj.And && this is PouCmdAnd && ((PouCmdAnd)this).PlaceRight)
					return this.RedoCombineLogic(target, obj, logic, false);
				else if (logic == Enum_PouObj.Or && this is PouCmdOr && ((PouCmdOr)this).PlaceUp)
					return this.RedoCombineLogic(target, obj, logic, true);

				if (logic == Enum_PouObj.And)
					return this.RedoCombineLogic(target, obj, logic, true);
				else
					return this.RedoCombineLogic(target, obj, logic, false);
			}

			return this;
		}

		/// <summary>
		/// Places obj before (front) or after target, reusing an enclosing sequence of the same
		/// kind or wrapping both in a new one. It handles Fork branches, arguments and top-level
		/// network objects separately.
		/// </summary>
		protected IPouCmd RedoCombineLogic(PouObj target, PouObj obj, Enum_PouObj logic, bool front)
		{
			obj.FromToLevel = target.FromToLevel;
			// For a unit target, these are its first input and output arguments, taken from
			// InputChild and OutputChild or else from Items. They are read only in the final
			// branch.
			PouArg argIn = null, argOut = null;
			if (target is PouUnit)
			{
				PouUnit unitTarget = (PouUnit)target;
				argIn = unitTarget.InputChild as PouArg;
				argOut = unitTarget.OutputChild as PouArg;
				foreach (PouObj item in unitTarget.Items)
				{
					if (item is PouArg)
					{
						PouArg arg = (PouArg)item;
						if (argIn == null && arg.IsInput) argIn = arg;
						if (argOut == null && arg.IsOutput) argOut = arg;
						if (argIn != null && argOut != null) break;
					}
				}
			}

			// A target that is already a sequence of the requested kind takes obj at its start or
			// end.
			if (target.E == logic && target is IPouSequ)
			{
				IPouSequ t = (IPouSequ)target;
				if (front) t.Insert(0, obj);
				else t.Insert(t.Count, obj);
			}
			else if (target.Parent is IPouSequ)
			{
				IPouSequ sequ = (IPouSequ)target.Parent;
				// A target that is a later branch of a Fork is handled differently. With at most
				// two branches, obj joins the first branch. Otherwise the target's slot becomes a
				// new Fork [obj, target]; for example, Fork [A,B,C] with target C becomes Fork
				// [A,B,Fork[obj,C]].
				if (sequ.E == Enum_PouObj.Fork && sequ.IndexOf(target) > 0)
				{
					if (sequ.Count <= 2)
					{
						if (sequ[0] is IPouEmpty)
						{
							sequ.Replace(0, obj);
						}
						else
						{
							if (sequ[0] is IPouSequ && sequ[0].E == logic)
							{
								IPouSequ item = (IPouSequ)sequ[0];
								item.Insert(item.Count, obj);
							}
							else
							{
								IPouObj branch = sequ[0];
								PouSequ sequNew = new PouSequ(logic);
								sequNew.FromToLevel = target.FromToLevel;

								sequ.Replace(0, sequNew);
								sequNew.Insert(0, branch);
                                sequNew.Insert(1, obj);
							}
						}
					}
					else
					{
						int index = sequ.IndexOf(target);
						PouSequ sequNew = new PouSequ(Enum_PouObj.Fork);
						sequNew.FromToLevel = target.FromToLevel;
						sequ.Replace(index, sequNew);
						sequNew.Insert(0, obj);
						sequNew.Insert(1, target);
					}
					return this;
				}
				else if (sequ.E == logic)
				{
					int index = sequ.IndexOf(target);
					if (front) sequ.Insert(index, obj);
					else sequ.Insert(index + 1, obj);
				}
				else
				{
					// A parent of another kind gets a new sequence in target's slot, holding
					// target and obj in the order set by front.
					PouSequ sequNew = new PouSequ(logic);
					int index = sequ.IndexOf(target);
					sequNew.FromToLevel = target.FromToLevel;
					sequ.Replace(index, sequNew);
					if (front)
					{
						sequNew.Insert(0, obj);
						sequNew.Insert(1, target);
					}
					else
					{
						sequNew.Insert(0, target);
						sequNew.Insert(1, obj);
					}
				}
            }
			else if (target is PouArg)
			{
				// An input argument with no expression takes obj as its expression. Otherwise obj
				// is combined after that expression.
				PouArg arg = (PouArg)target;
				if (arg.IsInput)
				{
					if (arg.Ex == null)
					{
						arg.Ex = obj;
						obj.Parent = arg;
					}
					else return this.RedoCombineLogic((PouObj)arg.Ex, obj, logic, false);
				}
				else if (obj is PouUnit)
				{
					// For an output argument and a unit obj, obj takes the place of the argument's
					// unit, and that unit becomes the expression of obj's first input argument. If
					// obj has no input argument, nothing changes.
					PouUnit unitTarget = (PouUnit)target.Parent;
					PouUnit unitObj = (PouUnit)obj;
					PouArg argObj = unitObj.Items.FirstOrDefault(_item => _item is PouArg && ((PouArg)_item).IsInput) as PouArg;
					if (argObj != null)
					{
						this.ReplaceAnywhere(unitTarget, unitObj);
						argObj.Ex = unitTarget;
						unitTarget.Parent = argObj;
						unitTarget.InvalidateViewDownward();
						unitTarget.InvalidateView();
					}
				}
			}
			else
			{
				// For a unit in front, obj is appended after the existing expression on its input
				// argument, so the pair becomes that input's new And expression.
				if (logic == Enum_PouObj.And && front && argIn?.Ex != null)
				{
					PouSequ sequNew = new PouSequ(logic);
					sequNew.FromToLevel = target.FromToLevel;
					sequNew.Insert(0, argIn.Ex);
					sequNew.Insert(1, obj);
					sequNew.Parent = argIn;
					argIn.Ex = sequNew;
				}
				else if (logic == Enum_PouObj.And && !front && argOut?.Ex != null)
				{
					PouSequ sequNew = new PouSequ(logic);
					sequNew.FromToLevel = target.FromToLevel;
					sequNew.Insert(0, obj);
					sequNew.Insert(1, argOut.Ex);
					sequNew.Parent = argOut;
					argOut.Ex = sequNew;
				}
                else if (logic == Enum_PouObj.And && front && target.Parent is PouArg && ((PouArg)target.Parent).IsOutput)
				{
					PouArg argNew = (PouArg)target.Parent;
					PouSequ sequNew = new PouSequ(logic);
					sequNew.FromToLevel = target.FromToLevel;
					sequNew.Insert(0, obj);
					sequNew.Insert(1, target);
					sequNew.Parent = argNew;
					argNew.Ex = sequNew;
				}
				else if (logic == Enum_PouObj.And && !front && target.Parent is PouArg && ((PouArg)target.Parent).IsInput)
				{
					PouArg argNew = (PouArg)target.Parent;
					PouSequ sequNew = new PouSequ(logic);
					sequNew.FromToLevel = target.FromToLevel;
					sequNew.Insert(0, target);
					sequNew.Insert(1, obj);
					sequNew.Parent = argNew;
					argNew.Ex = sequNew;
				}
				else if (target.Parent is IPouArg)
				{
					PouArg argParent = (PouArg)target.Parent;
					PouSequ sequNew = new PouSequ(logic);
					sequNew.FromToLevel = target.FromToLevel;
					sequNew.Parent = argParent;
					argParent.Ex = sequNew;
					if (front)
					{
						sequNew.Insert(0, obj);
						sequNew.Insert(1, target);
					}
					else
					{
						sequNew.Insert(0, target);
						sequNew.Insert(1, obj);
					}
				}
				else if (target.Parent == null && target.Network != null)
				{
					PouNet net = target.Network;
					int index = net.Objs.IndexOf(target);
					PouSequ sequNew = new PouSequ(logic);
					sequNew.FromToLevel = target.FromToLevel;
					if (front)
					{
						sequNew.Insert(0, obj);
						sequNew.Insert(1, target);
					}
					else
					{
						sequNew.Insert(0, target);
						sequNew.Insert(1, obj);
					}
					sequNew.Network = net;
					net.Objs[index] = sequNew;
				}
			}

			return this;
		}

		/// <summary>
		/// Removes obj, then walks up the enclosing sequences for as long as no neighbour has taken
		/// obj's slot. Along the way it restores a placeholder, dissolves a Fork that lost its
		/// first branch, collapses one-item sequences, and merges an And or Or into a parent of the
		/// same kind.
		/// </summary>
		protected IPouCmd UndoRemoveLogic(PouObj obj)
		{
			IPouSequ sequParent = obj?.Parent is IPouSequ ? (IPouSequ)obj.Parent : null;
			PouObj inherited = null;
			// A neighbour attached to obj may take its slot; in that case the tree stays balanced
			// and the loop below is skipped.
			int insertIndex = this.RemoveAnywhere(obj, out inherited);
			
			while (inherited == null && sequParent != null)
			{								
				// A Fork that lost its first branch is handled in three ways. At the top it gets a
				// PouEmpty placeholder in slot 0. If it is empty or holds only a placeholder, it
				// is itself removed and the walk continues. Otherwise its branches move into its
				// parent at its old index.
				if (sequParent.E == Enum_PouObj.Fork && insertIndex == 0)
				{
					if (!(sequParent.Parent is IPouSequ))
					{
						sequParent.Insert(0, new PouEmpty());
						break;
					}
					else if (sequParent.Count == 0 || (sequParent.Count == 1 && sequParent[0] is IPouEmpty))
					{
						IPouSequ sequGrandpa = (IPouSequ)sequParent.Parent;
						insertIndex = RemoveAnywhere((PouObj)sequParent, out inherited);
						sequParent = sequGrandpa;
						continue;
					}

					IPouSequ sequTarget = (IPouSequ)sequParent.Parent;
					insertIndex = sequTarget.IndexOf(sequParent);
					sequTarget.Remove(sequParent);
					// Walking backwards while always inserting at the same index keeps the order:
					// [X, Fork[B,C], Y] with the Fork at 1 becomes [X,B,C,Y].
					for (int i = sequParent.Count - 1; i >= 0; i--)
					{
						IPouObj item = sequParent[i];
						sequParent.Remove(item);
						sequTarget.Insert(insertIndex, item);
					}
					break;
				}
				else if (sequParent.Count == 1)
				{
					IPouObj item = sequParent[0];
					if (item is IPouEmpty)
					{
						IPouSequ sequUpper = sequParent.Parent as IPouSequ;
						insertIndex = RemoveAnywhere((PouObj)sequParent, out inherited);
						sequParent = sequUpper;
						continue;
					}

					sequParent.Remove(item);
					insertIndex = this.ReplaceAnywhere((PouObj)sequParent, (PouObj)item);
					break;
				}
				else if (sequParent.Parent?.E == sequParent.E && (sequParent.E == Enum_PouObj.And || sequParent.E == Enum_PouObj.Or))
				{
					IPouSequ item = (sequParent?.Parent is IPouSequ) ? (IPouSequ)sequParent.Parent : null;
					insertIndex = item.IndexOf(sequParent);
					item.Remove(sequParent);
					for (int i = sequParent.Count - 1; i >= 0; i--)
					{
						IPouObj iitem = sequParent[i];
						item.Insert(insertIndex, iitem);
					}
					break;
				}
				else break;
			}
			return this;
		}

		/// <summary>
		/// Detaches obj and returns the index its slot had: 0 for an argument and -1 if it had no
		/// place. An attached left neighbour, or else a right one, takes the slot instead and is
		/// reported through inherited.
		/// </summary>
		protected int RemoveAnywhere(PouObj obj, out PouObj inherited)
		{
			inherited = null;
			PouObj objLeft = obj.GetAttachLeft() as PouObj;
			PouObj objRight = obj.GetAttachRight() as PouObj;

			if (objLeft != null)
			{
				inherited = objLeft;
				return this.ReplaceAnywhere(obj, objLeft);
			}

			if (objRight != null)
			{
				inherited = objRight;
				return this.ReplaceAnywhere(obj, objRight);
			}

			if (obj.Parent is IPouSequ)
			{
				IPouSequ sequParent = (IPouSequ)obj.Parent;
				int index = sequParent.IndexOf(obj);
				sequParent.Remove(obj);
				return index;
			}
			else if (obj.Parent is IPouArg)
			{
				((IPouArg)obj.Parent).Ex = null;
				obj.Parent = null;
				return 0;
			}
			else if (obj.Parent == null && obj.Network != null)
			{
				PouNet net = obj.Network;
				int index = net.Objs.IndexOf(obj);
				net.Objs.Remove(obj);
				return index;
			}

			return -1;
		}

		/// <summary>
		/// The SFC counterpart returns the index within a sequence, 0 within a unit, and 0 for the
		/// root, in which case SfcRoot is cleared.
		/// </summary>
		protected int RemoveAnywhere(PouSfcObj obj)
		{
			if (obj.Parent is IPouSfcSequ)
			{
				IPouSfcSequ parentSequ = (IPouSfcSequ)obj.Parent;
				int index = parentSequ.IndexOf(obj);
				parentSequ.Remove(obj);
				return index;
			}
			else if (obj.Parent is IPouSfcUnit)
			{
				IPouSfcUnit parentUnit = (IPouSfcUnit)obj.Parent;
				int index = parentUnit.IndexOf(obj);
				parentUnit.Remove(obj);
				return 0;
			}
			else if (obj.Parent == null)
			{
				this.parent.SfcRoot = null;
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// Puts newobj into obj's slot and copies its nesting level. It then rematches from/to
		/// links, applies names and refreshes the views. It returns the slot index, 0 for an
		/// argument, or -1 if obj had no place.
		/// </summary>
		protected int ReplaceAnywhere(PouObj obj, PouObj newobj)
		{
			newobj.FromToLevel = obj.FromToLevel;
			if (obj.Parent is IPouSequ)
			{
				IPouSequ parentSequ = (IPouSequ)obj.Parent;
				int index = parentSequ.IndexOf(obj);
                parentSequ.Replace(index, newobj);

				newobj.RematchFromTo();
				newobj.NameApply();
				newobj.InvalidateViewDownward();
				newobj.InvalidateView();
				return index;
            }
			else if (obj.Parent is IPouArg)
			{
				IPouArg parentArg = (IPouArg)obj.Parent;
				parentArg.Ex = newobj;
				obj.Parent = null;
				newobj.Parent = (PouObj)parentArg;

				newobj.RematchFromTo();
				newobj.NameApply();
				newobj.InvalidateViewDownward();
				newobj.InvalidateView();
				return 0;
			}
			else if (obj.Parent == null && obj.Network != null)
			{
				PouNet net = obj.Network;
				int index = net.Objs.IndexOf(obj);
				net.Objs[index] = newobj;
				newobj.Parent = null;
				newobj.Network = net;

				newobj.RematchFromTo();
				newobj.NameApply();
				newobj.InvalidateViewDownward();
				newobj.InvalidateView();
				return index;
			}

			return -1;
		}
		
		/// <summary>
		/// Unlike the logic overload, this one refreshes no views. In the root case it makes newobj
		/// the Pou's SfcRoot.
		/// </summary>
		protected int ReplaceAnywhere(PouSfcObj obj, PouSfcObj newobj)
		{
			if (obj.Parent is IPouSfcSequ)
			{
				IPouSfcSequ parent = (IPouSfcSequ)obj.Parent;
				int index = parent.IndexOf(obj);
				parent.Replace(index, newobj);
				return index;
			}
			else if (obj.Parent is IPouSfcUnit)
			{
				IPouSfcUnit parent = (IPouSfcUnit)obj.Parent;
				int index = parent.IndexOf(obj);
				parent.Replace(index, newobj);
				return index;
			}
			else if (obj.Parent == null)
			{
				newobj.Parent = null;
				newobj.Pou = this.parent;
				this.parent.SfcRoot = newobj;
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// 执行命令后追加行为
		/// </summary>
		protected virtual void AfterInsert(PouObj obj)
		{
			// The caret moves to the inserted object. For a LOAD or STORE unit whose first item is
			// an argument, it then moves to that argument's text; for a SET unit, it moves to the
			// unit's text.
			parent.MoveCaret(obj);

			if (!(obj is IPouUnit)) return;
			IPouUnit unit = (IPouUnit)obj;
			if (unit.LDBaseLogic.E == Enum_LDBaseLogic.LOAD || unit.LDBaseLogic.E == Enum_LDBaseLogic.STORE)
			{   if (!(unit[0] is IPouArg)) return;
				IPouArg arg = (IPouArg)unit[0];
				this.parent.MoveCaret(arg, Enum_PouCaret.Text);
			}
			else if (unit.LDBaseLogic.E == Enum_LDBaseLogic.SET)
			{
				this.parent.MoveCaret(unit, Enum_PouCaret.Text);
			}
		}

		/// <summary>
		/// 撤销命令后追加行为
		/// </summary>
		protected virtual void AfterRemove(PouObj obj) { }
	}
}
