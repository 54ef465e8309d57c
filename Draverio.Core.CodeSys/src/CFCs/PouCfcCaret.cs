/*
 * Tracks the current selection in a CFC editor as an observable list of caret items, each pairing
 * a selected object with the kind of spot that was hit. Click replaces the selection with one item
 * and Shift toggles one item in or out. Click, Shift and Contains all first turn the hit zone into
 * an item through _CreateItem, so the same hit always maps to the same item. Every change of the
 * list is passed on to CollectionChanged listeners, with the caret as sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcCaret : IPouCfcCaret
    {
        #region cfc_caret
        #region datum

        /// <summary>
        /// Selected items in the order they were added. Items exposes this same list, so edits made
        /// through it also raise CollectionChanged.
        /// </summary>
        protected ObservableCollection<PouCfcCaretItem> items;

        #endregion

        public PouCfcCaret()
        {
            // allocing.
            items = new ObservableCollection<PouCfcCaretItem>();
            // event.
            items.CollectionChanged += new NotifyCollectionChangedEventHandler(OnItemsCollectionChanged);
        }

        public IList<PouCfcCaretItem> Items { get { return items; } }

        /// <summary>
        /// Maps a hit to an item. An argument with a route becomes the route itself (RouteSource)
        /// when the argument is its source; otherwise it becomes the route target entry whose
        /// Target is that argument (RouteTarget, null if none matches). A route hit gives
        /// RouteSource with the route. Anything else, including an argument without a route, keeps
        /// its own object with kind None.
        /// </summary>
        protected PouCfcCaretItem _CreateItem(IPouCfcJudgeZone judge)
        {
            // ret.
            var e = Enum_PouCfcCaret.None;
            var obj = judge.Obj as PouCfcObject;
            // with argument.
            if(judge.Obj is PouCfcArgument)
            {
                // new.
                var arg = ( PouCfcArgument ) obj;
                if(arg.Route != null)
                {
                    // route.
                    var route = arg.Route as PouCfcRoute;
                    // source or target.
                    if(arg.Route.Source == arg)
                    {
                        // source.
                        e = Enum_PouCfcCaret.RouteSource;
                        obj = route;
                    }
                    else
                    {
                        // target.
                        e = Enum_PouCfcCaret.RouteTarget;
                        obj = route.Targets.FirstOrDefault(_target => _target.Target == arg);
                    }
                }
            }
            // with route.
            else if(judge.Obj is PouCfcRoute)
            {
                // retrive route.
                e = Enum_PouCfcCaret.RouteSource;
            }
            // new.
            return new PouCfcCaretItem(e, obj);
        }

        public void Clear() { items.Clear(); }

        public void Click(IPouCfcJudgeZone judge)
        {
            // new.
            var item = _CreateItem(judge);
            // clear.
            items.Clear();
            // push.
            items.Add(item);
        }

        /// <summary>
        /// Toggles the item: if an equal item (same kind and same object) is already selected it is
        /// removed, otherwise it is appended. Shift-clicking the same spot twice leaves the
        /// selection as it was.
        /// </summary>
        public void Shift(IPouCfcJudgeZone judge)
        {
            // new.
            var item = _CreateItem(judge);
            // contain.
            if(items.Contains(item))
            {
                // remove.
                items.Remove(item);
            }
            // not-contain.
            else
            {
                // push.
                items.Add(item);
            }
        }

        public bool Contains(IPouCfcJudgeZone judge)
        {
            // new.
            var item = _CreateItem(judge);
            // contains.
            return items.Contains(item);
        }

        /// <summary>
        /// When nothing matches, FirstOrDefault gives the default item, whose Obj is null. That
        /// never equals a non-null obj, so the result is false.
        /// </summary>
        public bool Contains(IPouCfcObject obj)
        {
            // invalid.
            if(null == obj) return false;
            // try.
            return items.FirstOrDefault(_item => _item.Obj == obj).Obj == obj;
        }

        #region IQList<PouCfcObject>

        public int Count { get { return items.Count(); } }

        /// <summary>
        /// Returns null instead of throwing when id is outside 0..Count-1.
        /// </summary>
        public IPouCfcObject this[int id]
        {
            get
            {
                // assert id.
                if(0 > id || id >= Count) return null;
                // get.
                return items[id].Obj;
            }
        }

        /// <summary>
        /// Out-of-range ids give None, the same kind that a hit without a route gets.
        /// </summary>
        public Enum_PouCfcCaret GetEnum(int id)
        {
            // assert object.
            if(0 <= id && id < Count)
            {
                // get enum.
                return items[id].E;
            }
            // invalid.
            return Enum_PouCfcCaret.None;
        }

        #endregion

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// Re-raises the inner list's change with the caret as sender, so listeners subscribe to
        /// the caret and not to the list.
        /// </summary>
        private void OnItemsCollectionChanged(Object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // try.
            if(null != CollectionChanged)
                CollectionChanged(this, e);
        }

        #endregion
    }
}
