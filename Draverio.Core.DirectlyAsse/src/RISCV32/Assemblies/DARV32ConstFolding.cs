/*
 * Removes moves of an immediate into r10..r17 from selected ladder units and puts a caller-chosen
 * operand into the instructions that follow each removed move. Find scans the parent program and
 * records each qualifying move in contexts, and Able lets a caller test a thumb against that set.
 * Apply stores the replacement text and queues the context under its unit in applieds, and
 * Exec(unit) drains that queue and runs the rewrite for each move. The rewrite walks forward from
 * the removed move, using OpGet to classify each operand as read or written and OpSet to store new
 * text, and stops at the first instruction that writes the same register. OpCount, OpGet and OpSet
 * share one index scheme per thumb type, so a change to one must be made in the other two as well.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    /// <summary>
    /// Folds "mov rN, #imm" (N in 10..17) into later readers of rN. Order of use: Find collects
    /// candidates, Apply picks a replacement operand per candidate, Exec rewrites one unit at a
    /// time.
    /// </summary>
    public class DARV32ConstFolding : IDisposable
    {
        /// <summary>
        /// Pairs one qualifying move with the unit that holds it; Rf stays null until Apply
        /// supplies the operand text that takes the place of the move's register.
        /// </summary>
        public class FoldingContext
        {
            /// <summary>
            /// The move itself; the per-move Exec finds it in the unit by reference and reads its
            /// operand 0 as the register to replace.
            /// </summary>
            private DAThumb thumb;
            /// <summary>
            /// The unit whose ArmThumbs list contains the move; Apply uses it as the key under
            /// which this context is queued.
            /// </summary>
            private DAFromLadUnit unit;
            private String rf;
            public FoldingContext(DAThumb _thumb, DAFromLadUnit _unit)
            {
                this.thumb = _thumb;
                this.unit = _unit;
            }

            public DAThumb Thumb
            {
                get
                {
                    return thumb;
                }
            }

            public DAFromLadUnit Unit
            {
                get
                {
                    return unit;
                }
            }

            /// <summary>
            /// Set only by Apply, which may overwrite it any number of times before Exec runs; the
            /// last value written is the one substituted.
            /// </summary>
            public String Rf
            {
                get
                {
                    return rf;
                }
                set
                {
                    this.rf = value;
                }
            }
        }

        /// <summary>
        /// Program whose ThumbList Find scans; it is null after Dispose, which turns Find into a
        /// no-op.
        /// </summary>
        private DARV32Program parent;
        /// <summary>
        /// Candidate moves keyed by the move thumb; each Find rebuilds it, and Able and Apply read
        /// it.
        /// </summary>
        private Dictionary<DAThumb, FoldingContext> contexts = new Dictionary<DAThumb, FoldingContext>();
        /// <summary>
        /// Contexts queued by Apply, grouped by unit in the order Apply first saw them; Find does
        /// not clear this map, so entries queued before a new Find stay until Exec or Dispose
        /// removes them.
        /// </summary>
        private Dictionary<DAFromLadUnit, List<FoldingContext>> applieds = new Dictionary<DAFromLadUnit, List<FoldingContext>>();
        public DARV32ConstFolding(DARV32Program _parent)
        {
            this.parent = _parent;
        }

        public void Dispose()
        {
            // With both maps empty, Able returns false and Apply and Exec do nothing after
            // disposal.
            this.contexts.Clear();
            this.applieds.Clear();
            this.parent = null;
        }

        public DARV32Program Parent
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Rebuilds the candidate set from scratch; does nothing when the parent has been disposed
        /// or was never set.
        /// </summary>
        public void Find()
        {
            if (this.parent == null)
            {
                return;
            }
            // Clearing first means candidates from an earlier scan drop out even if their thumb is
            // still in the program.
            this.contexts.Clear();
            foreach (DAThumb thumb in this.parent.ThumbList)
            {
                // Only top-level ladder-unit thumbs are inspected; other thumbs are skipped, and
                // the inner loop does not descend into anything nested inside ArmThumbs.
                if (thumb is DAFromLadUnit)
                {
                    DAFromLadUnit unit = (DAFromLadUnit)thumb;
                    // Units containing labels or conditional branches are the only ones scanned,
                    // and every candidate found belongs to one of them.
                    if (!unit.ArmThumbs.Any((DAThumb _sub) =>
                    {
                        // Named instructions are matched by mnemonic and everything else by its E
                        // kind; a B counts only when it carries a condition, while any LABEL
                        // qualifies.
                        if (_sub is DANamedInst)
                        {
                            switch (((DANamedInst)_sub).Name)
                            {
                                case "bge":
                                case "bgeu":
                                case "blt":
                                case "bltu":
                                    {
                                        return true;
                                    }
                            }
                        }
                        else
                        {
                            switch (_sub.E)
                            {
                                case Enum_DAThumb.LABEL:
                                case Enum_DAThumb.B when _sub.EnumCond != Enum_DAThumb_Condition.None:
                                    {
                                        return true;
                                    }
                            }
                        }
                        return false;
                    }))
                    {
                        // Every qualifying move in a selected unit becomes a candidate, wherever
                        // it sits relative to the labels or branches that selected the unit.
                        foreach (var armth in unit.ArmThumbs)
                        {
                            // ri receives the parsed register number: "r10" gives 10, while "r9"
                            // or "r18" parse but fail the range check.
                            Int32 ri = 0;
                            // Only two-operand moves of an immediate into r10..r17 qualify; a
                            // register like "r1" or a non-numeric suffix fails the TryParse or
                            // range check.
                            if (armth.E == Enum_DAThumb.MOV
                                && armth.Operands.Count == 2
                                && armth.Operands[0].StartsWith("r")
                                && armth.Operands[1].StartsWith("#")
                                && Int32.TryParse(armth.Operands[0].SafeSub(1), out ri)
                                && ri >= 10
                                && ri <= 17)
                            {
                                FoldingContext ctx = new FoldingContext(armth, unit);
                                // Indexer assignment means a thumb met twice keeps a single
                                // context, the later one.
                                this.contexts[armth] = ctx;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for moves recorded by the latest Find, and false for everything once Dispose
        /// has run.
        /// </summary>
        public bool Able(DAThumb thumb)
        {
            return this.contexts.ContainsKey(thumb);
        }

        /// <summary>
        /// Ignored for thumbs Find did not record. Calling it again for the same thumb overwrites
        /// Rf but does not add a second entry to the unit's list.
        /// </summary>
        public void Apply(DAThumb thumb, String rf)
        {
            FoldingContext ctx = null;
            if (!this.contexts.TryGetValue(thumb, out ctx))
            {
                return;
            }
            // Rf is set on the shared context object, so an entry already queued for the unit sees
            // the new value without being added again.
            ctx.Rf = rf;

            List<FoldingContext> list = null;
            if (!this.applieds.TryGetValue(ctx.Unit, out list))
            {
                // A unit's list is created on the first Apply that targets it.
                this.applieds[ctx.Unit] = list = new List<FoldingContext>();
            }
            // FoldingContext does not override Equals, so this check is by reference: a context
            // created by a later Find for the same thumb is a different object and would be queued
            // as a second entry.
            if (!list.Contains(ctx))
            {
                list.Add(ctx);
            }
        }

        /// <summary>
        /// The unit's list is removed before running, so a second Exec on the same unit does
        /// nothing until Apply is called again.
        /// </summary>
        public void Exec(DAFromLadUnit unit)
        {
            List<FoldingContext> list = null;
            if (!this.applieds.TryGetValue(unit, out list))
            {
                return;
            }
            this.applieds.Remove(unit);
            // Contexts run in the order they were first applied; each run removes only its own
            // move, and the next one finds its move by reference, so earlier removals shifting the
            // indexes do not matter.
            if (list != null)
            {
                list.ForEach((FoldingContext _ctx) =>
                {
                    this.Exec(unit, _ctx);
                });
            }
        }

        /// <summary>
        /// Removes the move, then rewrites reads of its register in the following instructions
        /// until one writes that register. The i-- keeps the loop from skipping the element that
        /// slides into the removed slot.
        /// </summary>
        protected void Exec(DAFromLadUnit unit, FoldingContext ctx)
        {
            // start turns true once the move is found; instructions before the move are never
            // touched.
            Boolean start = false;
            String rs = null;
            String rd = null;
            for (Int32 i = 0; i < unit.ArmThumbs.Count; i++)
            {
                DAThumb thumb = unit.ArmThumbs[i];
                // The comparison is by reference, so an identical-looking move elsewhere in the
                // unit is not taken for this one; if the move is no longer in the list, the unit
                // is left unchanged.
                if (object.ReferenceEquals(thumb, ctx.Thumb))
                {
                    // rs is the move's destination text as written, for example "r12"; later
                    // operands are rewritten only when they produce exactly this text.
                    rs = thumb.Operands[0];
                    rd = ctx.Rf;
                    unit.ArmThumbs.RemoveAt(i--);
                    start = true;
                }
                else if (start)
                {
                    // For example, after "mov r12, #3" is removed, a following instruction whose
                    // operand 1 is "r12" gets Rf in that slot, and the scan goes on until an
                    // instruction marks r12 as written.
                    this.ReplaceRead(thumb, rs, rd);
                    this.ReplaceRead_Fake2Eyes(thumb, rs, rd);
                    // Reads in the writing instruction itself are already rewritten above before
                    // the loop stops, since a source operand may equal the destination.
                    if (this.HasWrite(thumb, rs))
                    {
                        // A NOP, B or BL that is not a DANamedInst and has operand 0 equal to rs,
                        // which is always the case after ReplaceRead_Fake2Eyes rewrites it, gets
                        // 'w' for that slot from the generic rule, so the scan ends at that
                        // branch.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites every read operand whose base register equals rs, whether it is a bare register
        /// or the base of a bracketed address. The return value is always false.
        /// </summary>
        protected Boolean ReplaceRead(DAThumb thumb, String rs, String rd)
        {
            Boolean init = false;

            // The loop bound comes from OpCount, so typed thumbs are visited only at the register
            // slots OpGet knows about.
            Int32 opc = this.OpCount(thumb);
            for (Int32 str = 0; str < opc; str++)
            {
                Char rw = '\0';
                String op = null;
                String rs_match = null;
                if (this.OpGet(thumb, str, out rw, out op, out rs_match))
                {
                    // Written slots are left alone here; only HasWrite looks at them.
                    if (rw != 'r')
                    {
                        continue;
                    }
                    // rs_match is the lowercased name from RS, or a typed thumb's raw field, so it
                    // has to equal the move's register text exactly.
                    if (rs_match != rs)
                    {
                        continue;
                    }
                    String op_out;
                    // Replace parses the operand again, so a typed thumb's raw field is rewritten
                    // only if it parses as a register, or as an address whose base register
                    // matches.
                    if (this.Replace(op, rs, rd, out op_out))
                    {
                        this.OpSet(thumb, str, op_out);
                    }
                }
            }

            return init;
        }

        /// <summary>
        /// For branch-like kinds with exactly two operands whose first names rs, the list becomes
        /// rs, rd, then the old second operand, so the count grows to three.
        /// </summary>
        protected Boolean ReplaceRead_Fake2Eyes(DAThumb thumb, String rs, String rd)
        {
            // The three-operand form applies only to these kinds, chosen by E and not by a
            // DANamedInst name.
            switch (thumb.E)
            {
                case Enum_DAThumb.NOP:
                case Enum_DAThumb.B:
                case Enum_DAThumb.CBZ:
                case Enum_DAThumb.CBNZ:
                case Enum_DAThumb.BX:
                case Enum_DAThumb.BL:
                case Enum_DAThumb.BLX:
                    {
                        if (thumb.Operands.Count != 2)
                        {
                            return false;
                        }
                        Char rw = '\0';
                        String op = null;
                        String rs_match = null;
                        // OpGet's read/write flag is not used here, only the register name of
                        // operand 0; if OpGet fails, for instance because operand 0 is neither a
                        // register nor an address, the thumb is left as it was.
                        if (this.OpGet(thumb, 0, out rw, out op, out rs_match))
                        {
                            if (rs_match != rs)
                            {
                                return false;
                            }
                            String op2 = thumb.Operands[1];
                            thumb.Operands.Clear();
                            // Since rs_match equals rs at this point, the original register stays
                            // first and rd is inserted as a new operand 1: operands "r12" and "L1"
                            // become "r12", rd, "L1".
                            thumb.Operands.Add(rs_match);
                            thumb.Operands.Add(rd);
                            thumb.Operands.Add(op2);
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// A write is judged by OpGet's 'w' flag, so for generic instructions operand 0 counts as
        /// written.
        /// </summary>
        protected Boolean HasWrite(DAThumb thumb, String rs)
        {
            // Uses OpGet's classification, so it sees the same slots that ReplaceRead saw.
            Int32 opc = this.OpCount(thumb);
            for (Int32 str = 0; str < opc; str++)
            {
                Char rw = '\0';
                String op = null;
                String rs_match = null;
                if (this.OpGet(thumb, str, out rw, out op, out rs_match))
                {
                    if (rw != 'w')
                    {
                        continue;
                    }
                    if (rs_match != rs)
                    {
                        continue;
                    }
                    // The first written slot naming rs is enough; later slots are not inspected.
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Extracts the register name in lower case from a bare register or an address base; other
        /// operand forms yield false with rs empty.
        /// </summary>
        protected Boolean RS(String op, out String rs)
        {
            // Whatever Parse returns that is neither a register nor an address, such as an
            // immediate or a label, ends in the final false.
            DADetailThumbItem item = DADetailThumbItem.Parse(op);
            rs = String.Empty;
            if (item is DADetailThumbRegister)
            {
                var item_rt = (DADetailThumbRegister)item;
                rs = item_rt.ToString().ToLower();
                return true;
            }
            else if (item is DADetailThumbAddress)
            {
                var item_ad = (DADetailThumbAddress)item;
                // An address counts only when its base is a register; the offset is never
                // examined.
                if (item_ad.Bas is DADetailThumbRegister)
                {
                    var item_bas = (DADetailThumbRegister)item_ad.Bas;
                    rs = item_bas.ToString().ToLower();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An address operand is rebuilt as "[rd, ofs]", so any other text in the original bracket
        /// form is not kept.
        /// </summary>
        protected Boolean Replace(String op, String rs, String rd, out String op_out)
        {
            DADetailThumbItem item = DADetailThumbItem.Parse(op);
            Boolean ret = false;
            // op_out starts as the input text, so a false return leaves the operand unchanged.
            op_out = op;
            if (item is DADetailThumbRegister)
            {
                var item_rt = (DADetailThumbRegister)item;
                // The parsed name is lowercased but rs is not, so rs has to be lowercase already
                // to match; moves accepted by Find start with "r".
                if (item_rt.ToString().ToLower() == rs)
                {
                    ret = true;
                    op = rd;
                }
            }
            else if (item is DADetailThumbAddress)
            {
                var item_ad = (DADetailThumbAddress)item;
                if (item_ad.Bas is DADetailThumbRegister)
                {
                    var item_bas = (DADetailThumbRegister)item_ad.Bas;
                    if (item_bas.ToString().ToLower() == rs)
                    {
                        ret = true;
                        // The base is replaced by rd as given, and the offset is written through
                        // its own string form.
                        op = String.Format("[{0}, {1}]", rd, item_ad.Ofs);
                    }
                }
            }
            op_out = op;
            return ret;
        }

        /// <summary>
        /// Typed load and save thumbs report a fixed count of register slots that OpGet and OpSet
        /// address by index; other thumbs use their operand list length.
        /// </summary>
        protected Int32 OpCount(DAThumb thumb)
        {
            // Each count equals the number of indexes OpGet accepts for that type; for example,
            // DALoadArgument has three slots: Register, AuxRegister and AuxRegister2.
            if (thumb is DALoadMemory)
            {
                return 1;
            }
            else if (thumb is DASaveMemory)
            {
                return 2;
            }
            else if (thumb is DALoadLocal)
            {
                return 1;
            }
            else if (thumb is DALoadLocalAddress)
            {
                return 1;
            }
            else if (thumb is DASaveLocal)
            {
                return 1;
            }
            else if (thumb is DALoadArgument)
            {
                return 3;
            }
            else if (thumb is DALoadArgumentAddress)
            {
                return 2;
            }
            else if (thumb is DASaveArgument)
            {
                return 3;
            }
            // Untyped thumbs, DANamedInst included, use the length of their operand list.
            return thumb.Operands.Count;
        }

        /// <summary>
        /// Index meanings must match OpGet for each thumb type; out-of-range indexes are ignored
        /// rather than thrown.
        /// </summary>
        protected void OpSet(DAThumb thumb, Int32 opindex, String opnew)
        {
            if (thumb is DALoadMemory)
            {
                DALoadMemory mthb = (DALoadMemory)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            mthb.Register = opnew;
                        }
                        break;
                }
                return;
            }
            else if (thumb is DASaveMemory)
            {
                DASaveMemory mthb = (DASaveMemory)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            mthb.ValueRegistor = opnew;
                        }
                        break;
                    case 1:
                        {
                            mthb.Register = opnew;
                        }
                        break;
                }
                return;
            }
            else if (thumb is DALoadLocal)
            {
                DALoadLocal mthb = (DALoadLocal)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            mthb.Register = opnew;
                        }
                        break;
                }
                return;
            }
            else if (thumb is DALoadLocalAddress)
            {
                DALoadLocalAddress mthb = (DALoadLocalAddress)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            mthb.Register = opnew;
                        }
                        break;
                }
                return;
            }
            else if (thumb is DASaveLocal)
            {
                DASaveLocal mthb = (DASaveLocal)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            mthb.Register = opnew;
                        }
                        break;
                }
                return;
            }
            else if (thumb is DALoadArgument)
            {
                DALoadArgument mthb = (DALoadArgument)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            mthb.Register = opnew;
                        }
                        break;
                    case 1:
                        {
                            mthb.AuxRegister = opnew;
                        }
                        break;
                    case 2:
                        {
                            mthb.AuxRegister2 = opnew;
                        }
                        break;
                }
                return;
            }
            else if (thumb is DALoadArgumentAddress)
            {
                DALoadArgumentAddress mthb = (DALoadArgumentAddress)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            mthb.Register = opnew;
                        }
                        break;
                    case 1:
                        {
                            mthb.AuxRegister = opnew;
                        }
                        break;
                }
                return;
            }
            else if (thumb is DASaveArgument)
            {
                DASaveArgument mthb = (DASaveArgument)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            mthb.Register = opnew;
                        }
                        break;
                    case 1:
                        {
                            mthb.AuxRegister = opnew;
                        }
                        break;
                    case 2:
                        {
                            mthb.AuxRegister2 = opnew;
                        }
                        break;
                }
                return;
            }
            // Only untyped thumbs reach this bounds check; DANamedInst has no branch of its own
            // and is written through Operands here.
            if (opindex < 0)
            {
                return;
            }
            if (opindex >= thumb.Operands.Count)
            {
                return;
            }
            thumb.Operands[opindex] = opnew;
        }
        /// <summary>
        /// Reports whether operand opindex is read ('r') or written ('w') and its register name.
        /// Typed thumbs return the raw field as rs without register parsing.
        /// </summary>
        protected Boolean OpGet(DAThumb thumb, Int32 opindex, out Char rw, out String op, out String rs)
        {
            // Outputs start empty, and a false return from a typed branch or a range check leaves
            // them that way; a false from RS instead leaves op set and rs empty.
            rw = '\0';
            op = null;
            rs = null;
            // Typed thumbs are checked before DANamedInst and the generic kinds; load types mark
            // their register fields 'w', and save types mark the stored value 'r'.
            if (thumb is DALoadMemory)
            {
                DALoadMemory mthb = (DALoadMemory)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            rw = 'w';
                            op = rs = mthb.Register;
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else if (thumb is DASaveMemory)
            {
                // For this save, operand 0 is the stored value and is read, while operand 1, the
                // Register field, is marked written.
                DASaveMemory mthb = (DASaveMemory)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            rw = 'r';
                            op = rs = mthb.ValueRegistor;
                            return true;
                        }
                    case 1:
                        {
                            rw = 'w';
                            op = rs = mthb.Register;
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else if (thumb is DALoadLocal)
            {
                DALoadLocal mthb = (DALoadLocal)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            rw = 'w';
                            op = rs = mthb.Register;
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else if (thumb is DALoadLocalAddress)
            {
                DALoadLocalAddress mthb = (DALoadLocalAddress)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            rw = 'w';
                            op = rs = mthb.Register;
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else if (thumb is DASaveLocal)
            {
                DASaveLocal mthb = (DASaveLocal)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            rw = 'r';
                            op = rs = mthb.Register;
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else if (thumb is DALoadArgument)
            {
                // All three argument-load slots are marked written, so HasWrite stops the scan at
                // a DALoadArgument that names rs in any of them.
                DALoadArgument mthb = (DALoadArgument)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            rw = 'w';
                            op = rs = mthb.Register;
                            return true;
                        }
                    case 1:
                        {
                            rw = 'w';
                            op = rs = mthb.AuxRegister;
                            return true;
                        }
                    case 2:
                        {
                            rw = 'w';
                            op = rs = mthb.AuxRegister2;
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else if (thumb is DALoadArgumentAddress)
            {
                DALoadArgumentAddress mthb = (DALoadArgumentAddress)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            rw = 'w';
                            op = rs = mthb.Register;
                            return true;
                        }
                    case 1:
                        {
                            rw = 'w';
                            op = rs = mthb.AuxRegister;
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else if (thumb is DASaveArgument)
            {
                // Register is read, while both auxiliary registers are marked written.
                DASaveArgument mthb = (DASaveArgument)thumb;
                switch (opindex)
                {
                    case 0:
                        {
                            rw = 'r';
                            op = rs = mthb.Register;
                            return true;
                        }
                    case 1:
                        {
                            rw = 'w';
                            op = rs = mthb.AuxRegister;
                            return true;
                        }
                    case 2:
                        {
                            rw = 'w';
                            op = rs = mthb.AuxRegister2;
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else if (thumb is  DANamedInst)
            {
                DANamedInst inst = (DANamedInst)thumb;
                // Same bounds as the generic path; they are checked here because this branch
                // returns before reaching it.
                if (opindex < 0)
                {
                    return false;
                }
                if (opindex >= inst.Operands.Count)
                {
                    return false;
                }
                String instname = inst.Name;
                switch(instname)
                {
                    // These compare two registers and write none, so every operand is a read.
                    case "bge":
                    case "bgeu":
                    case "blt":
                    case "bltu":
                        {
                            rw = 'r';
                            op = thumb.Operands[opindex];
                            return RS(op, out rs);
                        }
                }
                // Any other mnemonic follows the destination-first rule: operand 0 is written and
                // the rest are read.
                rw = opindex == 0 ? 'w' : 'r';
                op = thumb.Operands[opindex];
                return RS(op, out rs);
            }
            // Negative or too-large indexes give false with op still null.
            if (opindex < 0)
            {
                return false;
            }
            if (opindex >= thumb.Operands.Count)
            {
                return false;
            }

            // These kinds only consume operands; any other kind treats operand 0 as the
            // destination.
            switch (thumb.E)
            {
                case Enum_DAThumb.STR:
                case Enum_DAThumb.BX:
                case Enum_DAThumb.BLX:
                case Enum_DAThumb.CBZ:
                case Enum_DAThumb.CBNZ:
                case Enum_DAThumb.CMP:
                case Enum_DAThumb.CMN:
                case Enum_DAThumb.TST:
                case Enum_DAThumb.TEQ:
                case Enum_DAThumb.VSTR:
                    {
                        rw = 'r';
                        op = thumb.Operands[opindex];
                    }
                    break;
                default:
                    {
                        rw = opindex == 0 ? 'w' : 'r';
                        op = thumb.Operands[opindex];
                    }
                    break;
            }
            // The result depends on RS, so an immediate or label operand returns false and callers
            // skip that slot.
            return RS(op, out rs);
        }
    }
}
