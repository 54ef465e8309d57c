/*
 * An undoable rename of a unit that also binds the unit to an operator or a POU. The constructor
 * copies the unit and resolves the new name first as an operator type, then as a POU looked up
 * through the owning Pou. A match sets the copy's name and its binding; with no match the copy
 * keeps its old name. Redo and Undo swap the old and new units with ReplaceAnywhere, and the After
 * hooks move the caret onto the unit now in place.
 */
using System;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdUnitName : PouCmd
    {
        /// <summary>
        /// The parent comes from the unit's network through ?., so a unit without a network gives a
        /// null parent, and then FindPou returns null.
        /// </summary>
        public PouCmdUnitName(PouUnit _unit, string _newname) :
            base(_unit?.Network?.Parent)
        {
            oldunit = _unit;
            oldname = _unit.Name;
            newunit = (PouUnit)oldunit.DeepClone();
            newname = _newname;
            CsOperatorType operator_ = FindOperator(newname);
            Pou pou_ = FindPou(newname);
            if (operator_ != null)
            {
                CsOperator coperator = new CsOperator(operator_);
                // For operators whose inputs can grow, the existing non-EN inputs are kept. For
                // example, a default of 2 with 3 such inputs on the unit gives InputCount 3, and a
                // default of 4 with 3 inputs stays 4.
                if (operator_.EnableInputExtend)
                {
                    int inputcount = ((PouUnit)newunit).Items
                        .Count(_item => _item is PouArg && ((PouArg)_item).IsEN == false && ((PouArg)_item).IsInput);
                    coperator.InputCount = Math.Max(coperator.InputCount, inputcount);
                }
                ((PouUnit)newunit).Name = newname;
                ((PouUnit)newunit).CallPou = null;
                ((PouUnit)newunit).Operator = coperator;
            }
            else if (pou_ != null)
            {
                ((PouUnit)newunit).Name = newname;
                ((PouUnit)newunit).Operator = null;
                ((PouUnit)newunit).CallPou = pou_;
                ((PouUnit)newunit).ExtendBoolInputWithoutFirst();
            }
            // Set after the rebinding above, so the copy ends with the original's FromToLevel
            // whatever the Operator or CallPou assignments do.
            newunit.FromToLevel = oldunit.FromToLevel;
        }

        private PouObj oldunit;
        public PouObj OldUnit { get { return oldunit; } }

        private PouObj newunit;
        public PouObj NewUnit { get { return newunit; } }

        private string oldname;
        public string OldName { get { return oldname; } }

        private string newname;
        public string NewName { get { return newname; } }

        public CsOperatorType FindOperator(string name)
        {
            // A null result means the name is not an operator, which lets the constructor go on to
            // the POU lookup.
            return CsOperatorType.Parse(name);
        }

        public Pou FindPou(string name)
        {
            // Returns null when there is no owning Pou, and the cast expects any result to be a
            // Pou.
            return (Pou)parent?.FindPou(name);
        }

        public override IPouCmd Undo()
        {
            ReplaceAnywhere(newunit, oldunit);
            return this;
        }

        public override IPouCmd Redo()
        {
            ReplaceAnywhere(oldunit, newunit);
            return this;
        }

        public override void AfterExecuted()
        {
            base.AfterExecuted();
            parent.MoveCaret(newunit, Enum_PouCaret.OnNameArgNum);
        }

        public override void AfterRedo()
        {
            base.AfterRedo();
            parent.MoveCaret(newunit);
        }

        public override void AfterUndo()
        {
            base.AfterUndo();
            parent.MoveCaret(oldunit);
        }
    }
}
