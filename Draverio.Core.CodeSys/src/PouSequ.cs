/*
 * Keeps an ordered list of diagram elements and gives them a shared wiring chosen once at
 * construction. The editing methods keep every member's Parent pointing at this sequence, and each
 * of them invalidates the view. Check must run first: it sets each member's InputType from the
 * sequence's InputType, and the members' OutputTypes decide the sequence's OutputType. Compilation
 * runs in two passes over the same item order with the same push and pop pattern. The _InitLtx
 * methods work on a CsCLocalContext and record stack depths, and the _ToC methods emit through a
 * CsCCodeBuilder. Save and Load store the members as consecutive file headers.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Compile;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CodeSys
{
    /// <summary>
    /// Ordered group of diagram elements. The kind passed to the constructor decides the wiring:
    /// And (serial) chains each item's output into the next item, Or (concurrent) gives every item the same
    /// input and joins the results, and Convert feeds the first item's output to each later item.
    /// </summary>
    public class PouSequ : PouObj, IPouSequ
    {
        /// <summary>
        /// Members in chain order. Item 0 is the one fed by the sequence's own input under And and
        /// Convert.
        /// </summary>
        System.Collections.Generic.List<PouObj> items;

        /// <summary>
        /// Exposes the live list. Adding or removing through it skips the Parent updates and view
        /// invalidation that Insert, Replace, Remove and the range methods perform.
        /// </summary>
        public System.Collections.Generic.IList<PouObj> Items
        {
            get { return items; }
        }

        /// <summary>
        /// The kind reaches the base constructor, and every check, compile and monitor method below
        /// branches on it through e.
        /// </summary>
        public PouSequ(Draverio.Common.Programs.CodeSys.Enum_PouObj _e) : base(_e)
        {
            items = new System.Collections.Generic.List<PouObj>();
        }

        #region I.Collection
        #region +Attribute
        public int Count
        {
            get
            {
                System.Collections.Generic.List<Draverio.Core.CodeSys.PouObj> _items = this.items;
                // The constructor always creates the list, so in practice this is just its size. A
                // null list would count as 0.
                if (_items == null) { return 0; }
                else { return _items.Count(); }
            }
        }
        public Draverio.Common.Programs.CodeSys.IPouObj this[int id]
        {
            get
            {
                // Out-of-range positions give null instead of throwing. For example, with 3 items
                // both 3 and -1 return null.
                if (id < 0 || id >= this.Count) { return null; }
                return this.items[id];
            }
        }
        #endregion
        #region +Method
        public int IndexOf(Draverio.Common.Programs.CodeSys.IPouObj _obj)
        {
            // Only PouObj instances can be members, so any other IPouObj gives -1 without
            // searching.
            if (!(_obj is PouObj)) { return -1; }
            return this.items.IndexOf((Draverio.Core.CodeSys.PouObj)_obj);
        }
        /// <summary>
        /// Index may equal Count, which appends. Indexes outside 0..Count and non-PouObj arguments
        /// are ignored without any change or invalidation.
        /// </summary>
        public void Insert(int index, Draverio.Common.Programs.CodeSys.IPouObj _obj)
        {
            if (index < 0) { return; }
            if (index > this.items.Count()) { return; }
            if (!(_obj is PouObj)) { return; }
            Draverio.Core.CodeSys.PouObj obj = (Draverio.Core.CodeSys.PouObj)_obj;
            obj.Parent = this;
            this.items.Insert(index, obj);
            this.InvalidateView();
        }
        /// <summary>
        /// Only an existing slot can be replaced. The old member is detached before the new one is
        /// attached, so no two members claim the slot.
        /// </summary>
        public void Replace(int index, Draverio.Common.Programs.CodeSys.IPouObj _obj)
        {
            if (index < 0) { return; }
            if (index >= this.items.Count()) { return; }
            if (!(_obj is PouObj)) { return; }
            Draverio.Core.CodeSys.PouObj obj = (Draverio.Core.CodeSys.PouObj)_obj;
            this.items[index].Parent = null;
            obj.Parent = this;
            this.items[index] = obj;
            this.InvalidateView();
        }
        /// <summary>
        /// Clears the object's Parent, then removes its first occurrence from the list.
        /// </summary>
        public void Remove(Draverio.Common.Programs.CodeSys.IPouObj _obj)
        {
            if (!(_obj is PouObj)) { return; }
            Draverio.Core.CodeSys.PouObj obj = (Draverio.Core.CodeSys.PouObj)_obj;
            obj.Parent = null;
            this.items.Remove(obj);
            this.InvalidateView();
        }
        /// <summary>
        /// Arguments are clamped rather than rejected. With 5 items, start 7 and count 3 become
        /// start 4 and count min(3, 1) = 1, so only the last item goes. On an empty list start
        /// becomes 0 and count 0; nothing is removed, but the view is still invalidated. A negative
        /// count removes nothing.
        /// </summary>
        public void RemoveRange(int start, int count)
        {
            start = Math.Min(start, this.Count - 1);
            start = Math.Max(start, 0);
            count = Math.Min(count, this.Count - start);
            for (int i = start; i < start + count; i++) { this.items[i].Parent = null; }
            if (count > 0)
            {
                this.items.RemoveRange(start, count);
            }
            this.InvalidateView();
        }
        /// <summary>
        /// Moves rather than copies: the chosen members are reparented to a new sequence of the
        /// same kind and removed from this one. The clamping matches RemoveRange. With 4 items,
        /// start 1 and count 2, the new sequence holds old items 1 and 2 and this one keeps 0 and
        /// 3. Returns null when nothing is taken, including on an empty sequence.
        /// </summary>
        public Draverio.Common.Programs.CodeSys.IPouSequ GetRange(int start, int count)
        {
            start = Math.Min(start, this.Count - 1);
            start = Math.Max(start, 0);
            count = Math.Min(count, this.Count - start);
            if (count <= 0) { return null; }
            PouSequ seq = new PouSequ(this.e);
            for (int i = start; i < start + count; i++)
            {
                this.items[i].Parent = seq;
            }
            seq.items.AddRange(this.items.GetRange(start, count));
            this.items.RemoveRange(start, count);
            this.InvalidateView();
            return seq;
        }
        #endregion
        /// <summary>
        /// True when obj, or its ancestor that is a direct member here, lies in the half-open range
        /// [start, start + count). A non-member gives index -1, which is false for any start of 0
        /// or more.
        /// </summary>
        public bool Contains(Draverio.Common.Programs.CodeSys.IPouObj obj, int start, int count)
        {
            int index = IndexOfAncestor(obj);
            return (index >= start) && (index < start + count);
        }
        /// <summary>
        /// Level grows with depth. obj is walked up until it sits one level below this sequence,
        /// and then its position is looked up. For example, this Level 2 and obj Level 5 take two
        /// steps up to the level-3 ancestor. The result is -1 when obj is not deeper than this
        /// sequence or its ancestor at that level is not a member.
        /// </summary>
        public int IndexOfAncestor(Draverio.Common.Programs.CodeSys.IPouObj obj)
        {
            int thislevel = this.Level;
            int objlevel = obj.Level;
            if (thislevel >= objlevel)
            {
                return -1;
            }
            while (thislevel + 1 < objlevel)
            {
                obj = obj.Parent;
                objlevel -= 1;
            }
            return this.IndexOf(obj);
        }
        #endregion

        #region I.PouObj
        /// <summary>
        /// The copy shares parent, network and fromtolevel with the source, but it is not added to
        /// that parent's list here. Each member is cloned and added through Insert, so every copy's
        /// Parent is the new sequence.
        /// </summary>
        public override PouObj DeepClone()
        {
            Draverio.Core.CodeSys.PouSequ seq = new Draverio.Core.CodeSys.PouSequ(this.e);
            seq.parent = this.parent;
            seq.network = this.network;
            seq.fromtolevel = this.fromtolevel;
            foreach (Draverio.Core.CodeSys.PouObj item in this.items)
            {
                seq.Insert(seq.Count, item.DeepClone());
            }
            return seq;
        }
        #endregion

        #region I.FileObj
        protected override Draverio.Common.Files.FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_PouSequence;
        }
        /// <summary>
        /// Writes the base header first. Then it locates one header per member and records their
        /// count and the position of the first. Each member then saves into its own header, which
        /// recurses into nested sequences.
        /// </summary>
        public override void Save(FileHeader_CodeSys_PouObject hd)
        {
            base.Save(hd);
            if (!(hd is Draverio.Common.Files.FileHeader_CodeSys_PouSequence)) { return; }
            Draverio.Common.Files.FileHeader_CodeSys_PouSequence hdseq = (Draverio.Common.Files.FileHeader_CodeSys_PouSequence)hd;
            Draverio.Common.Files.LocatedFileHeader[] itemhds = this.items.Select(item => item.LocatedFileHeader()).ToArray();
            hdseq.dwItemsCount = itemhds.Length;
            // An empty sequence stores -1 as its first-member position. Load does not read it
            // then, because dwItemsCount is 0.
            hdseq.lpItems = itemhds.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < itemhds.Length; i++)
            {
                this.items[i].Save((Draverio.Common.Files.FileHeader_CodeSys_PouObject)itemhds[i].Header);
            }
        }
        /// <summary>
        /// Reads dwItemsCount members starting at lpItems and assumes each member's header directly
        /// follows the previous one. For example, lpItems 100 with header sizes 40 and 60 reads
        /// members at 100 and 140. Existing members are dropped first so a reload does not append.
        /// </summary>
        public override void Load(FileHeader_CodeSys_PouObject hd)
        {
            base.Load(hd);
            if (!(hd is Draverio.Common.Files.FileHeader_CodeSys_PouSequence)) { return; }
            Draverio.Common.Files.FileHeader_CodeSys_PouSequence hdseq = (Draverio.Common.Files.FileHeader_CodeSys_PouSequence)hd;
            int lpitem = hdseq.lpItems;
            this.items.Clear();
            for (int i = 0; i < hdseq.dwItemsCount; i++)
            {
                Draverio.Common.Files.FileHeader_CodeSys_PouObject hditem = (Draverio.Common.Files.FileHeader_CodeSys_PouObject)FileFormat.GetHeader(lpitem, FileHeaderTypes.CodeSys_PouObject);
                items.Add(PouObj.LoadFile(lpitem, null, this));
                lpitem += hditem.HeaderSize;
            }
        }
        #endregion

        #region I.Check
        /// <summary>
        /// The caller sets InputType beforehand and reads OutputType afterwards. An empty sequence
        /// of any kind passes its input type through unchanged.
        /// </summary>
        public override void Check(System.Collections.Generic.IList<Draverio.Common.Programs.CodeSys.ICsError> errors)
        {
            base.Check(errors);
            if (this.Count == 0)
            {
                this.OutputType = this.InputType;
            }
            else if (this.e == Enum_PouObj.And)
            {
                // Types flow down the chain: each member's output type becomes the next member's
                // input type, and the last output is the sequence's. For example, a Bool input
                // into a member that outputs Int gives the next member an Int input.
                Draverio.Common.Programs.CodeSys.Values.ICsDataType inputtype = this.InputType;
                for (int i = 0; i < this.Count; i++)
                {
                    Draverio.Core.CodeSys.PouObj obj = this.items[i];
                    obj.InputType = inputtype;
                    obj.Check(errors);
                    inputtype = obj.OutputType;
                }
                this.OutputType = inputtype;
            }
            else if (this.e == Enum_PouObj.Or)
            {
                // Or (concurrent): every item receives the same input type. The first item's output
                // type becomes the reference, and any later non-null output type that differs from
                // it is reported on that item.
                this.OutputType = null;
                for (int i = 0; i < this.Count; i++)
                {
                    Draverio.Core.CodeSys.PouObj obj = this.items[i];
                    obj.InputType = this.InputType;
                    obj.Check(errors);
                    Draverio.Common.Programs.CodeSys.Values.ICsDataType objtype = obj.OutputType;
                    if (i == 0)
                    {
                        this.OutputType = objtype;
                    }
                    else if (objtype != null && this.OutputType != null && this.OutputType.CompareTo(objtype) != 0)
                    {
                        Draverio.Core.CodeSys.PouCaret caret = new PouCaret(Enum_PouCaret.Miss_Link, this.Network, obj);
                        Draverio.Core.CodeSys.PouCaretError error = new Draverio.Core.CodeSys.PouCaretError(Enum_CsError.IlligalDataType, Draverio.Common.Properties.Resources.Message_UnsupportedDataType, caret);
                        errors.Add(error);
                    }
                }
                // The joined type of an Or group is accepted only when it is boolean or integer.
                // Anything else is reported against the sequence itself, in addition to any
                // per-member mismatches found above.
                if (this.OutputType != null && !this.OutputType.IsBoolean() && !this.OutputType.IsInteger())
                {
                    Draverio.Core.CodeSys.PouCaret caret = new PouCaret(Enum_PouCaret.Miss_Link, this.Network, this);
                    Draverio.Core.CodeSys.PouCaretError error = new Draverio.Core.CodeSys.PouCaretError(Enum_CsError.IlligalDataType, Draverio.Common.Properties.Resources.Message_UnsupportedDataType, caret);
                    errors.Add(error);
                }
            }
            else if (this.e == Enum_PouObj.Convert)
            {
                // Count is at least 1 here because the empty case is handled first. The
                // converter's output becomes both the sequence's output and every later member's
                // input; the later members' own output types are not read.
                Draverio.Core.CodeSys.PouObj obj1 = this.items[0];
                obj1.InputType = this.InputType;
                obj1.Check(errors);
                this.OutputType = obj1.OutputType;
                for (int i = 1; i < this.Count; i++)
                {
                    Draverio.Core.CodeSys.PouObj obj = this.items[i];
                    obj.InputType = this.OutputType;
                    obj.Check(errors);
                }
            }
        }
        /// <summary>
        /// An Or group always reports a missing output once the base check has run. Under And only
        /// the last member's output leaves the chain. A Convert group with fewer than two members
        /// has no branch consuming the converted value, so the missing output is reported at the
        /// convert caret. After that, each branch is checked on its own.
        /// </summary>
        public override void CheckOutputMissed(System.Collections.Generic.IList<Draverio.Common.Programs.CodeSys.ICsError> errors)
        {
            base.CheckOutputMissed(errors);
            if (this.e == Enum_PouObj.Or)
            {
                Draverio.Core.CodeSys.PouCaret caret = new PouCaret(Draverio.Common.Programs.CodeSys.Enum_PouCaret.Miss_Link, this.Network, this);
                Draverio.Core.CodeSys.PouCaretError error = new PouCaretError(Draverio.Common.Programs.CodeSys.Enum_CsError.Link_OutputMissed, Draverio.Common.Properties.Resources.Message_MissOutput, caret);
                errors.Add(error);
            }
            else if (this.e == Enum_PouObj.And)
            {
                this.items.LastOrDefault()?.CheckOutputMissed(errors);
            }
            else if (this.e == Enum_PouObj.Convert)
            {
                if (this.Count < 2)
                {
                    Draverio.Core.CodeSys.PouCaret caret = new PouCaret(Draverio.Common.Programs.CodeSys.Enum_PouCaret.OutputConvert, this.Network, this);
                    Draverio.Core.CodeSys.PouCaretError error = new PouCaretError(Draverio.Common.Programs.CodeSys.Enum_CsError.Link_OutputMissed, Draverio.Common.Properties.Resources.Message_MissOutput, caret);
                    errors.Add(error);
                }
                for (int i = 1; i < this.items.Count(); i++)
                {
                    this.items[i].CheckOutputMissed(errors);
                }
            }
        }
        /// <summary>
        /// Every Or member takes the sequence input directly, so each is checked. Under And and
        /// Convert only the first member receives outside input.
        /// </summary>
        public override void CheckInputMissed(System.Collections.Generic.IList<Draverio.Common.Programs.CodeSys.ICsError> errors)
        {
            base.CheckInputMissed(errors);
            if (this.e == Enum_PouObj.Or)
            {
                for (int i = 0; i < this.items.Count(); i++)
                {
                    this.items[i].CheckInputMissed(errors);
                }
            }
            else if (this.e == Enum_PouObj.And)
            {
                this.items.FirstOrDefault()?.CheckInputMissed(errors);
            }
            else if (this.e == Enum_PouObj.Convert)
            {
                this.items.FirstOrDefault()?.CheckInputMissed(errors);
            }
        }
        #endregion

        #region I.Compile
        /// <summary>
        /// The sequence adds no global state of its own and only forwards to each member in order.
        /// </summary>
        internal override void InitGtxFinal(Draverio.Core.CodeSys.Compile.CsCGlobalContext gtx)
        {
            foreach (Draverio.Core.CodeSys.PouObj item in this.items)
            {
                item.InitGtxFinal(gtx);
            }
        }
        /// <summary>
        /// stackaction says how this group's result joins what is already on the logic stack. When
        /// the group opens a level, the outer action travels down as that level's stackback. This
        /// pass must keep the same branches and push/pop order as _ToCFinalStack, or the recorded
        /// stack use will not match the emitted code.
        /// </summary>
        internal override void _InitLtxFinalStack(Compile.CsCLocalContext ltx, Enum_StlLogicType stackaction, Enum_StlLogicType stackback)
        {
            if (this.e == Enum_PouObj.And || this.e == Enum_PouObj.Or)
            {
                Enum_StlLogicType logictype = this.e == Enum_PouObj.And ? Enum_StlLogicType.AND : Enum_StlLogicType.OR;
                if (this.items.Count() == 0)
                {
                    base._InitLtxFinalStack(ltx, stackaction, stackback);
                }
                else if (this.items.Count() == 1)
                {
                    this.items[0]._InitLtxFinalStack(ltx, stackaction, stackback);
                }
                else
                {
                    for (int i = 0; i < this.items.Count(); i++)
                    {
                        Draverio.Core.CodeSys.PouObj obj = this.items[i];
                        // When the group's own operation equals the outer action, for example an
                        // And group under AND, members join the outer result directly and no level
                        // is opened.
                        if (logictype == stackaction)
                        {
                            obj._InitLtxFinalStack(ltx, stackaction, stackback);
                        }
                        else if (i == 0)
                        {
                            // Otherwise the first member opens a new level and passes on the outer
                            // action for folding back later. If the outer action is itself Stack,
                            // the caller's stackback is passed on instead.
                            obj._InitLtxFinalStack(ltx, Enum_StlLogicType.Stack, stackaction == Enum_StlLogicType.Stack ? stackback : stackaction);
                        }
                        else
                        {
                            obj._InitLtxFinalStack(ltx, logictype, stackback);
                        }
                    }
                    // Closes the level opened above. This is skipped for an outer Stack, because
                    // then the first member's level is the one the caller asked for. The same rule
                    // appears in _ToCFinalStack.
                    if (logictype != stackaction && stackaction != Enum_StlLogicType.Stack)
                    {
                        ltx.StackPop();
                    }
                }
            }
            else if (this.e == Enum_PouObj.Convert)
            {
                if (this.items.Count() == 0)
                {
                    base._InitLtxFinalStack(ltx, stackaction, stackback);
                }
                else if (this.items.Count() == 1)
                {
                    this.items[0]._InitLtxFinalStack(ltx, stackaction, stackback);
                }
                else
                {
                    this.items[0]._InitLtxFinalStack(ltx, stackaction, stackback);
                    // With exactly two members the second ANDs onto the converted value directly,
                    // and no saved copy is needed.
                    if (this.items.Count() == 2)
                    {
                        this.items[1]._InitLtxFinalStack(ltx, Enum_StlLogicType.AND, stackback);
                    }
                    else
                    {
                        for (int i = 1; i < this.items.Count(); i++)
                        {
                            Draverio.Core.CodeSys.PouObj obj = this.items[i];
                            if (i == 1)
                            {
                                // With three or more members, the converted value's type is pushed
                                // once before the first branch, and the peak depth is kept in
                                // MStackCount. The push is popped after the last branch.
                                ltx.MStackPush(ltx.GetStackTopDataType());
                                ltx.MStackCount = Math.Max(ltx.MStackCount, ltx.MStackIndex);
                            }
                            obj._InitLtxFinalStack(ltx, Enum_StlLogicType.AND, stackback);
                        }
                        ltx.MStackPop();
                    }
                }
            }
        }
        /// <summary>
        /// Used when the group is an operand of stoper. Several members are always evaluated in a
        /// fresh level with no fold-back operation and then popped once, matching StackBack(stoper)
        /// in _ToCFinalOperator.
        /// </summary>
        internal override void _InitLtxFinalOperator(Compile.CsCLocalContext ltx, Draverio.Common.Programs.CodeSys.STs.IStOper stoper)
        {
            if (this.e == Enum_PouObj.And || this.e == Enum_PouObj.Or)
            {
                Enum_StlLogicType logictype = this.e == Enum_PouObj.And ? Enum_StlLogicType.AND : Enum_StlLogicType.OR;
                if (this.items.Count() == 0)
                {
                    base._InitLtxFinalOperator(ltx, stoper);
                }
                else if (this.items.Count() == 1)
                {
                    this.items[0]._InitLtxFinalOperator(ltx, stoper);
                }
                else
                {
                    for (int i = 0; i < this.items.Count(); i++)
                    {
                        Draverio.Core.CodeSys.PouObj obj = this.items[i];
                        if (i == 0)
                        {
                            obj._InitLtxFinalStack(ltx, Enum_StlLogicType.Stack, Enum_StlLogicType.NONE);
                        }
                        else
                        {
                            obj._InitLtxFinalStack(ltx, logictype, Enum_StlLogicType.NONE);
                        }
                    }
                    ltx.StackPop();
                }
            }
            else if (this.e == Enum_PouObj.Convert)
            {
                if (this.items.Count() == 0)
                {
                    base._InitLtxFinalOperator(ltx, stoper);
                }
                else if (this.items.Count() == 1)
                {
                    this.items[0]._InitLtxFinalOperator(ltx, stoper);
                }
                else
                {
                    // The converter opens its own level, and its result type is pushed on the M
                    // stack before the branches. The peak depth is recorded, then the logic level
                    // and the M stack are popped in reverse order of opening.
                    this.items[0]._InitLtxFinalStack(ltx, Enum_StlLogicType.Stack, Enum_StlLogicType.NONE);
                    for (int i = 0; i < this.items.Count(); i++)
                    {
                        Draverio.Core.CodeSys.PouObj obj = this.items[i];
                        if (i == 0)
                        {
                            ltx.MStackPush(ltx.GetStackTopDataType());
                        }
                        obj._InitLtxFinalStack(ltx, Enum_StlLogicType.AND, Enum_StlLogicType.NONE);
                    }
                    ltx.MStackCount = Math.Max(ltx.MStackCount, ltx.MStackIndex);
                    ltx.StackPop();
                    ltx.MStackPop();
                }
            }
        }
        /// <summary>
        /// Emits code through cb with the same branching and item order as _InitLtxFinalStack, and
        /// returns the builder's stack top for the group.
        /// </summary>
        internal override string _ToCFinalStack(Compile.CsCCodeBuilder cb, Enum_StlLogicType stackaction, Enum_StlLogicType stackback)
        {
            if (this.e == Enum_PouObj.And || this.e == Enum_PouObj.Or)
            {
                Enum_StlLogicType logictype = this.e == Enum_PouObj.And ? Enum_StlLogicType.AND : Enum_StlLogicType.OR;
                if (this.items.Count() == 0)
                {
                    return base._ToCFinalStack(cb, stackaction, stackback);
                }
                else if (this.items.Count() == 1)
                {
                    return this.items[0]._ToCFinalStack(cb, stackaction, stackback);
                }
                else
                {
                    for (int i = 0; i < this.items.Count(); i++)
                    {
                        Draverio.Core.CodeSys.PouObj obj = this.items[i];
                        if (logictype == stackaction)
                        {
                            obj._ToCFinalStack(cb, stackaction, stackback);
                        }
                        else if (i == 0)
                        {
                            obj._ToCFinalStack(cb, Enum_StlLogicType.Stack, stackaction == Enum_StlLogicType.Stack ? stackback : stackaction);
                        }
                        else
                        {
                            obj._ToCFinalStack(cb, logictype, stackback);
                        }
                    }
                    // A level opened here is folded back into the outer result with AND or OR. For
                    // an outer Stack nothing is emitted, because the caller's level stays open.
                    if (logictype != stackaction)
                    {
                        if (stackaction == Enum_StlLogicType.AND)
                        {
                            cb.StackAndBack();
                        }
                        else if (stackaction == Enum_StlLogicType.OR)
                        {
                            cb.StackOrBack();
                        }
                    }
                    return cb.GetStackTop();
                }
            }
            else if (this.e == Enum_PouObj.Convert)
            {
                if (this.items.Count() == 0)
                {
                    return base._ToCFinalStack(cb, stackaction, stackback);
                }
                else if (this.items.Count() == 1)
                {
                    return this.items[0]._ToCFinalStack(cb, stackaction, stackback);
                }
                else
                {
                    // With three or more members the converter's string is the group's result.
                    // With exactly two, the second member's result is returned.
                    string result = this.items[0]._ToCFinalStack(cb, stackaction, stackback);
                    if (this.items.Count() == 2)
                    {
                        return this.items[1]._ToCFinalStack(cb, Enum_StlLogicType.AND, stackback);
                    }
                    else
                    {
                        for (int i = 1; i < this.items.Count(); i++)
                        {
                            Draverio.Core.CodeSys.PouObj obj = this.items[i];
                            // Only one M-stack level serves all branches: it is pushed before
                            // branch 1, repaired before each later branch, and popped once at the
                            // end.
                            if (i == 1)
                            {
                                cb.MStackPush();
                            }
                            else
                            {
                                cb.MStackRepair();
                            }
                            obj._ToCFinalStack(cb, Enum_StlLogicType.AND, stackback);
                        }
                        cb.MStackPop();
                        return result;
                    }
                }
            }
            else
            {
                return base._ToCFinalStack(cb, stackaction, stackback);
            }
        }
        /// <summary>
        /// As an operand of stoper, several members are built in a fresh level, which is then
        /// combined through StackBack(stoper).
        /// </summary>
        internal override string _ToCFinalOperator(Compile.CsCCodeBuilder cb, Draverio.Common.Programs.CodeSys.STs.IStOper stoper)
        {
            if (this.e == Enum_PouObj.And || this.e == Enum_PouObj.Or)
            {
                Enum_StlLogicType logictype = this.e == Enum_PouObj.And ? Enum_StlLogicType.AND : Enum_StlLogicType.OR;
                if (this.items.Count() == 0)
                {
                    return base._ToCFinalOperator(cb, stoper);
                }
                else if (this.items.Count() == 1)
                {
                    return this.items[0]._ToCFinalOperator(cb, stoper);
                }
                else
                {
                    for (int i = 0; i < this.items.Count(); i++)
                    {
                        Draverio.Core.CodeSys.PouObj obj = this.items[i];
                        if (i == 0)
                        {
                            obj._ToCFinalStack(cb, Enum_StlLogicType.Stack, Enum_StlLogicType.NONE);
                        }
                        else
                        {
                            obj._ToCFinalStack(cb, logictype, Enum_StlLogicType.NONE);
                        }
                    }
                    cb.StackBack(stoper);
                    return cb.GetStackTop();
                }
            }
            else if (this.e == Enum_PouObj.Convert)
            {
                if (this.items.Count() == 0)
                {
                    return base._ToCFinalOperator(cb, stoper);
                }
                else if (this.items.Count() == 1)
                {
                    return this.items[0]._ToCFinalOperator(cb, stoper);
                }
                else
                {
                    // The converter is emitted into its own level and its string becomes the
                    // result. After the branches the M stack is repaired once more, the level is
                    // combined through StackBack(stoper), and only then is the M stack popped.
                    string result = this.items[0]._ToCFinalStack(cb, Enum_StlLogicType.Stack, Enum_StlLogicType.NONE);
                    for (int i = 0; i < this.items.Count(); i++)
                    {
                        Draverio.Core.CodeSys.PouObj obj = this.items[i];
                        if (i == 0)
                        {
                            cb.MStackPush();
                        }
                        else
                        {
                            cb.MStackRepair();
                        }
                        obj._ToCFinalStack(cb, Enum_StlLogicType.AND, Enum_StlLogicType.NONE);
                    }
                    cb.MStackRepair();
                    cb.StackBack(stoper);
                    cb.MStackPop();
                    return result;
                }
            }
            else
            {
                return base._ToCFinalOperator(cb, stoper);
            }
        }
        #endregion

        #region I.Monitor
        /// <summary>
        /// Each member handles its own monitor setup, and the sequence adds none.
        /// </summary>
        public override void InitializeMonitor()
        {
            foreach (Draverio.Core.CodeSys.PouObj item in this.items)
            {
                item.InitializeMonitor();
            }
        }
        /// <summary>
        /// Releases monitoring in each member in the same order it was set up.
        /// </summary>
        public override void DisposeMonitor()
        {
            foreach (Draverio.Core.CodeSys.PouObj item in this.items)
            {
                item.DisposeMonitor();
            }
        }
        /// <summary>
        /// Computes display values from an InputValue set by the caller, in the same flow as Check
        /// uses for types.
        /// </summary>
        public override void AnalogMonitor()
        {
            if (this.e == Enum_PouObj.And)
            {
                // Values pass down the chain as in Check: each member's output is the next one's
                // input. An empty And group passes its input straight through, and an empty Or
                // group leaves OutputValue null.
                object value = this.InputValue;
                for (int i = 0; i < this.Count; i++)
                {
                    Draverio.Core.CodeSys.PouObj obj = this.items[i];
                    obj.InputValue = value;
                    obj.AnalogMonitor();
                    value = obj.OutputValue;
                }
                this.OutputValue = value;
            }
            else if (this.e == Enum_PouObj.Or)
            {
                // Or (concurrent) monitoring ORs Int32 outputs together bitwise; for example, 3 | 4
                // gives 7. A non-Int32 output after the first leaves the current result unchanged.
                this.OutputValue = null;
                for (int i = 0; i < this.Count; i++)
                {
                    Draverio.Core.CodeSys.PouObj obj = this.items[i];
                    obj.InputValue = this.InputValue;
                    obj.AnalogMonitor();
                    object objvalue = obj.OutputValue;
                    if (i == 0)
                    {
                        this.OutputValue = objvalue;
                    }
                    else if (objvalue is Int32 && this.OutputValue is Int32)
                    {
                        this.OutputValue = (Int32)objvalue | (Int32)this.OutputValue;
                    }
                }
            }
            else if (this.e == Enum_PouObj.Convert)
            {
                // Convert needs its own empty guard because item 0 is read directly below.
                if (this.Count == 0)
                {
                    this.OutputValue = this.InputValue;
                    return;
                }
                Draverio.Core.CodeSys.PouObj obj1 = this.items[0];
                obj1.InputValue = this.InputValue;
                obj1.AnalogMonitor();
                // The converter's value is the group's displayed output and feeds every later
                // branch; the branches' own outputs are not combined.
                this.OutputValue = obj1.OutputValue;
                for (int i = 1; i < this.Count; i++)
                {
                    Draverio.Core.CodeSys.PouObj obj = this.items[i];
                    obj.InputValue = this.OutputValue;
                    obj.AnalogMonitor();
                }
            }
        }
        #endregion

        #region I.PouChain
        /// <summary>
        /// A sequence reports no neighbour on either side.
        /// </summary>
        public override Draverio.Common.Programs.CodeSys.IPouObj GetAttachLeft()
        {
            return null;
        }
        public override Draverio.Common.Programs.CodeSys.IPouObj GetAttachRight()
        {
            return null;
        }
        /// <summary>
        /// The sequence is marked first and then every member, so the whole subtree redraws.
        /// </summary>
        public override void InvalidateViewDownward()
        {
            base.InvalidateViewDownward();
            foreach (Draverio.Core.CodeSys.PouObj item in this.items)
            {
                item.InvalidateViewDownward();
            }
        }
        /// <summary>
        /// Applies names to the sequence itself and then to each member in order.
        /// </summary>
        public override void NameApply()
        {
            base.NameApply();
            foreach (Draverio.Core.CodeSys.PouObj item in this.items)
            {
                item.NameApply();
            }
        }
        /// <summary>
        /// Rematches the sequence's own links first and then those of each member.
        /// </summary>
        public override void RematchFromTo()
        {
            base.RematchFromTo();
            foreach (Draverio.Core.CodeSys.PouObj item in this.items)
            {
                item.RematchFromTo();
            }
        }
        #endregion
    }
}
