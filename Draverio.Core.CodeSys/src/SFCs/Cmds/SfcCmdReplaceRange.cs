///
/// 消息：
/// NONE
///
/// 事件：
/// NONE
#region << 引用 >>
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Core.CodeSys.Cmds;
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace Draverio.Core.CodeSys.SFCs.Cmds
{
    #region << public class SfcCmdReplaceRange : PouCmd >>
    /// <summary>
    /// Undoable edit that removes a run of children from an SFC container and inserts the Replaces
    /// objects at the same position. When no container is resolved, it swaps the Pou's root
    /// instead. Undo uses the Removes captured during Redo to restore the earlier state.
    /// </summary>
    public class SfcCmdReplaceRange : PouCmd
    {
        #region --- var ---
        /// <summary>
        /// The container being edited. It is re-resolved from placesymbolpath on every Redo and
        /// Undo, so the command works against the current tree rather than a reference that may
        /// have gone stale.
        /// </summary>
        private PouSfcObj place;
        private string placesymbolpath;
        private int placestart;
        private int placecount;
        /// <summary>
        /// Removes is refilled by each Redo and read by Undo. Replaces can be filled through the
        /// Replaces property after construction and before Redo, which is how SfcCmdStepTran builds
        /// its commands.
        /// </summary>
        protected List<PouSfcObj> removes;
        protected List<PouSfcObj> replaces;
        #endregion

        #region --- constructor ---
        public SfcCmdReplaceRange(Pou _pou, PouSfcObj _place, int _placestart, int _placecount)
            : base(_pou)
        {
            this.place = _place;
            this.placestart = _placestart;
            this.placecount = _placecount;
            this.removes = new List<PouSfcObj>();
            this.replaces = new List<PouSfcObj>();
            // The caret built over place serves only to produce the symbol path that Redo and Undo
            // later parse to find the container again.
            PouSfcCaret caret = new PouSfcCaret(Enum_PouSfcCaret.迂_元件, place);
            placesymbolpath = caret.ToSymbolPath();
        }
        /// <summary>
        /// Same as the first constructor, except that Replaces starts with the given object.
        /// </summary>
        public SfcCmdReplaceRange(Pou _pou, PouSfcObj _place, int _placestart, int _placecount, PouSfcObj _replace)
            : base(_pou)
        {
            this.place = _place;
            this.placestart = _placestart;
            this.placecount = _placecount;
            this.removes = new List<PouSfcObj>();
            this.replaces = new List<PouSfcObj>() { _replace };
            PouSfcCaret caret = new PouSfcCaret(Enum_PouSfcCaret.迂_元件, place);
            placesymbolpath = caret.ToSymbolPath();
        }
        #endregion

        #region --- public ---
        public PouSfcObj Place
        {
            get
            {
                return place;
            }
        }
        public string PlaceSymbolPath
        {
            get
            {
                return placesymbolpath;
            }
        }
        public int PlaceStart
        {
            get
            {
                return placestart;
            }
        }
        public int PlaceCount
        {
            get
            {
                return placecount;
            }
        }
        /// <summary>
        /// Both return the live lists, so items a caller adds to Replaces before Redo are the ones
        /// that get inserted.
        /// </summary>
        public IList<PouSfcObj> Removes { get { return removes; } }
        public IList<PouSfcObj> Replaces { get { return replaces; } }
        #endregion

        #region --- public cmd ---
        public override IPouCmd Redo()
        {
            //place transform symbol
            PouSfcCaret caret = PouSfcCaret.ParseSymbolPath(parent, placesymbolpath);
            this.place = caret.Obj;
            //remove objs
            this.removes = new List<PouSfcObj>();
            if (place is IPouSfcSequ)
            {
                PouSfcSequ sequ = (PouSfcSequ)place;
                if (placecount > 0)
                {
                    // The slice returned by GetRange is recorded item by item in removes for Undo,
                    // and the wrapper's Parent is cleared.
                    PouSfcSequ sequs = (PouSfcSequ)sequ.GetRange(placestart, placecount);
                    removes.AddRange(sequs.Items);
                    sequs.Parent = null;
                }
                // Inserting in reverse at one index keeps the original order. With replaces [A, B]
                // and placestart 2, B goes to 2, then A goes to 2 and pushes B to 3, giving A, B.
                for (int i = replaces.Count() - 1; i >= 0; i--)
                {
                    sequ.Insert(placestart, replaces[i]);
                }
            }
            else if (place is IPouSfcUnit)
            {
                PouSfcUnit unit = (PouSfcUnit)place;
                if (placecount > 0)
                {
                    // Only indices inside the current action list and non-null actions are
                    // recorded for Undo. RemoveRange still receives the unclamped start and count.
                    for (int i = placestart; i < placestart + placecount; i++)
                    {
                        if (i >= 0 && i < (unit).Actions.Count())
                        {
                            PouSfcAction act = unit.Actions[i];
                            if (act != null)
                            {
                                removes.Add(act);
                            }
                        }
                    }
                    (unit).RemoveRange(placestart, placecount);
                }
                for (int i = replaces.Count() - 1; i >= 0; i--)
                {
                    unit.Insert(placestart, replaces[i]);
                }
            }
            else if (place == null && parent.SfcRoot != null)
            {
                removes.Add(parent.SfcRoot);
                parent.SfcRoot = replaces.FirstOrDefault();
                if (parent.SfcRoot != null)
                {
                    // The new root is cut loose from any earlier parent and bound to this Pou.
                    parent.SfcRoot.Parent = null;
                    parent.SfcRoot.Pou = parent;
                }
            }
            // Each inserted object is refreshed, and a sequence's direct Items are refreshed as
            // well; deeper descendants are not visited here.
            foreach (var item in replaces)
            {
                item.FaceApply();
                item.InvalidateView();
                if (item is PouSfcSequ)
                {
                    foreach (var sequ in ((PouSfcSequ)item).Items)
                    {
                        sequ.FaceApply();
                        sequ.InvalidateView();
                    }
                }
            }
            return this;
        }
        /// <summary>
        /// Resolves the container again, takes each replacement out, then reinserts removes at
        /// placestart in reverse so they regain their original order.
        /// </summary>
        public override IPouCmd Undo()
        {
            PouSfcCaret caret = PouSfcCaret.ParseSymbolPath(parent, placesymbolpath);
            this.place = caret.Obj;
            if (place is IPouSfcSequ)
            {
                PouSfcSequ sequ = (PouSfcSequ)place;
                foreach (var item in replaces)
                {
                    sequ.Remove(item);
                }
                for (int i = removes.Count() - 1; i >= 0; i--)
                {
                    sequ.Insert(placestart, removes[i]);
                }
            }
            else if (place is IPouSfcUnit)
            {
                PouSfcUnit unit = (PouSfcUnit)place;
                foreach (var item in replaces)
                {
                    unit.Remove(item);
                }
                for (int i = removes.Count() - 1; i >= 0; i--)
                {
                    unit.Insert(placestart, removes[i]);
                }
            }
            else if (place == null)
            {
                // Root case: restores the first recorded object. If Redo recorded nothing, the
                // root becomes null.
                parent.SfcRoot = removes.FirstOrDefault();
                if (parent.SfcRoot != null)
                {
                    parent.SfcRoot.Parent = null;
                    parent.SfcRoot.Pou = parent;
                }
            }
            // Refreshes the restored objects the same way Redo refreshes the inserted ones.
            foreach (var item in removes)
            {
                item.FaceApply();
                item.InvalidateView();
                if (item is PouSfcSequ)
                {
                    foreach (var sequ in ((PouSfcSequ)item).Items)
                    {
                        sequ.FaceApply();
                        sequ.InvalidateView();
                    }
                }
            }
            return this;
        }
        #endregion
    }
    #endregion

    #region << public class SfcCmdStepTran : PouCmd >>
    /// <summary>
    /// Inserts a new pair, a 动_元 unit and a PouSfcTran, before or after the position a caret points
    /// at. The actual edit is delegated to SfcCmdReplaceRange or SfcCmdReplace.
    /// </summary>
    public class SfcCmdStepTran : PouCmd
    {
        #region --- var ---
        /// <summary>
        /// The caret is cloned at construction so later changes to the caller's caret do not leak
        /// in. Its symbol path is what Redo parses.
        /// </summary>
        protected PouSfcCaret caret;
        protected string caretsymbolpath;
        /// <summary>
        /// Chooses _InsertAfter over _InsertBefore. It defaults to false, meaning insert before,
        /// and must be set before Redo runs.
        /// </summary>
        private bool insertafter;
        #endregion

        #region --- constructor ---
        public SfcCmdStepTran(Pou _pou, PouSfcCaret _caret)
            : base(_pou)
        {
            this.caret = _caret.Clone();
            this.caretsymbolpath = this.caret.ToSymbolPath();
        }
        #endregion

        #region --- public ---
        public PouSfcCaret Caret
        {
            get
            {
                return caret;
            }
        }
        public string CaretSymbolPath
        {
            get
            {
                return caretsymbolpath;
            }
        }
        public bool InsertAfter
        {
            get
            {
                return insertafter;
            }
            set
            {
                insertafter = value;
            }
        }
        #endregion

        #region --- public cmd ---
        /// <summary>
        /// Picks an anchor from the reparsed caret and delegates to the insert helpers. A Sequ of a
        /// kind other than 步_序 is used whole as the anchor. For a 步_序 selection, the anchor is the
        /// last selected item when inserting after, or the first when inserting before. Without a
        /// Sequ, caret.Obj is tried, then the root.
        /// </summary>
        public override IPouCmd Redo()
        {
            caret = PouSfcCaret.ParseSymbolPath(parent, caretsymbolpath);
            var obj = caret?.Obj;
            if (insertafter)
            {
                if (caret?.Sequ != null)
                {
                    if (caret.Sequ.E != Enum_PouSfcObj.步_序)
                    {
                        return _InsertAfter((PouSfcSequ)caret.Sequ);
                    }
                    // Last selected index is SequStart + SequCount - 1. For example, start 1 and
                    // count 3 gives index 3, which must be below Sequ.Count.
                    if (caret.SequStart + caret.SequCount - 1 >= 0
                        && caret.SequStart + caret.SequCount - 1 < caret.Sequ.Count)
                    {
                        return _InsertAfter((PouSfcObj)caret.Sequ[caret.SequStart + caret.SequCount - 1]);
                    }
                }
                else
                {
                    if (caret.Obj != null)
                    {
                        return _InsertAfter(caret.Obj);
                    }
                    if (parent.SfcRoot != null)
                    {
                        return _InsertAfter(parent.SfcRoot);
                    }
                }
            }
            else
            {
                if (caret?.Sequ != null)
                {
                    if (caret.Sequ.E != Enum_PouSfcObj.步_序)
                    {
                        return _InsertBefore((PouSfcSequ)caret.Sequ);
                    }
                    if (caret.SequStart >= 0
                        && caret.SequStart < caret.Sequ.Count)
                    {
                        return _InsertBefore((PouSfcObj)caret.Sequ[caret.SequStart]);
                    }
                }
                else
                {
                    if (caret.Obj != null)
                    {
                        return _InsertBefore(caret.Obj);
                    }
                    if (parent.SfcRoot != null)
                    {
                        return _InsertBefore(parent.SfcRoot);
                    }
                }
            }
            // Reached when no anchor was found. The command returns itself and the tree is left
            // unchanged.
            return this;
        }
        #endregion

        #region --- protected ---
        /// <summary>
        /// Three cases. If obj is itself a 步_序 sequence, the pair goes at its index 0. If obj's
        /// parent is a 步_序 sequence, the pair goes at obj's index in that parent. Otherwise obj is
        /// wrapped in a new sequence. Pair order follows IsStepFirst: when true the unit precedes
        /// the transition, otherwise the transition leads.
        /// </summary>
        protected IPouCmd _InsertBefore(PouSfcObj obj)
        {
            if (obj is IPouSfcSequ &&
                obj.E == Enum_PouSfcObj.步_序)
            {
                SfcCmdReplaceRange cmd = new SfcCmdReplaceRange(parent, obj, 0, 0);
                if (obj.IsStepFirst())
                {
                    cmd.Replaces.Add(new PouSfcUnit(Enum_PouSfcObj.动_元));
                    cmd.Replaces.Add(new PouSfcTran());
                }
                else 
                {
                    cmd.Replaces.Add(new PouSfcTran());
                    cmd.Replaces.Add(new PouSfcUnit(Enum_PouSfcObj.动_元));
                }
                // Returns the inner command from its Redo, so the caller records that command, not
                // this one, for Undo.
                return cmd.Redo();
            }
            if (obj.Parent is IPouSfcSequ &&
                obj.Parent.E == Enum_PouSfcObj.步_序)
            {
                var parObj = (IPouSfcSequ)obj.Parent;
                // Inserting at obj's own index with count 0 puts the pair directly in front of obj
                // and removes nothing.
                int i = parObj.IndexOf(obj);
                SfcCmdReplaceRange cmd = new SfcCmdReplaceRange(parent, (PouSfcSequ)parObj, i, 0);
                if (obj.IsStepFirst())
                {
                    cmd.Replaces.Add(new PouSfcUnit(Enum_PouSfcObj.动_元));
                    cmd.Replaces.Add(new PouSfcTran());
                }
                else
                {
                    cmd.Replaces.Add(new PouSfcTran());
                    cmd.Replaces.Add(new PouSfcUnit(Enum_PouSfcObj.动_元));
                }
                return cmd.Redo();
            }
            // Fallback when obj is not inside a 步_序 sequence. A new sequence is built holding the
            // pair at indices 0 and 1 and obj at index 2.
            var sequ = new PouSfcSequ(Enum_PouSfcObj.步_序);
            var objPar = obj.Parent;
            if (obj.IsStepFirst())
            {
                sequ.Insert(0, new PouSfcUnit(Enum_PouSfcObj.动_元));
                sequ.Insert(1, new PouSfcTran());
            }
            else
            {
                sequ.Insert(0, new PouSfcTran());
                sequ.Insert(1, new PouSfcUnit(Enum_PouSfcObj.动_元));
            }
            sequ.Insert(2, obj);
            // The parent saved before Insert is put back on obj, so SfcCmdReplace still sees obj
            // under its original parent when it swaps in the new sequence.
            obj.Parent = objPar;
            return new SfcCmdReplace(parent, obj, sequ).Redo();
        }
        /// <summary>
        /// Mirrors _InsertBefore, with the position and pair order driven by IsStepLast. When obj
        /// is not step-last, the unit comes first; otherwise the transition comes first.
        /// </summary>
        protected IPouCmd _InsertAfter(PouSfcObj obj)
        {
            if (obj is IPouSfcSequ &&
                obj.E == Enum_PouSfcObj.步_序)
            {
                // Inserting at Items.Count appends the pair at the end of the sequence.
                SfcCmdReplaceRange cmd = new SfcCmdReplaceRange(parent, obj, ((PouSfcSequ)obj).Items.Count(), 0);
                if (!obj.IsStepLast())
                {
                    cmd.Replaces.Add(new PouSfcUnit(Enum_PouSfcObj.动_元));
                    cmd.Replaces.Add(new PouSfcTran());
                }
                else
                {
                    cmd.Replaces.Add(new PouSfcTran());
                    cmd.Replaces.Add(new PouSfcUnit(Enum_PouSfcObj.动_元));
                }
                return cmd.Redo();
            }
            if (obj.Parent is IPouSfcSequ &&
                obj.Parent.E == Enum_PouSfcObj.步_序)
            {
                var parObj = (IPouSfcSequ)obj.Parent;
                int i = parObj.IndexOf(obj);
                // Using i + 1 places the pair right after obj. For example, obj at index 2 gets
                // the pair at 3 and 4.
                SfcCmdReplaceRange cmd = new SfcCmdReplaceRange(parent, (PouSfcSequ)parObj, i + 1, 0);
                if (!obj.IsStepLast())
                {
                    cmd.Replaces.Add(new PouSfcUnit(Enum_PouSfcObj.动_元));
                    cmd.Replaces.Add(new PouSfcTran());
                }
                else
                {
                    cmd.Replaces.Add(new PouSfcTran());
                    cmd.Replaces.Add(new PouSfcUnit(Enum_PouSfcObj.动_元));
                }
                return cmd.Redo();
            }
            // Fallback: obj takes index 0 of the new sequence and the pair follows at 1 and 2. The
            // original parent is then restored for the same reason as in _InsertBefore.
            var sequ = new PouSfcSequ(Enum_PouSfcObj.步_序);
            var objPar = obj.Parent;
            sequ.Insert(0, obj);
            if (!obj.IsStepLast())
            {
                sequ.Insert(1, new PouSfcUnit(Enum_PouSfcObj.动_元));
                sequ.Insert(2, new PouSfcTran());
            }
            else
            {
                sequ.Insert(1, new PouSfcTran());
                sequ.Insert(2, new PouSfcUnit(Enum_PouSfcObj.动_元));
            }
            obj.Parent = objPar;
            return new SfcCmdReplace(parent, obj, sequ).Redo();
        }
        #endregion
    }
    #endregion
}
