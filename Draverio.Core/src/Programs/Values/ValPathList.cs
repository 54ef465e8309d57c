/*
 * Keeps a named, commented table of trend items plus the subset currently active, and tells
 * observers about changes. Add, Insert, Remove and Clear edit the items and, while IsListObserved
 * is on, post the matching collection event to the main window's dispatcher, so observers hear of
 * it after the call returns. The active subset and each item's IsActive flag drive each other:
 * items change the list through their setter, and OnActiveItemsChanged sets the flags from list
 * changes, then recolors active paths and posts ActivesChanged. Colors come from two fixed
 * palettes of eight frozen brushes, one for light and one for dark backgrounds.
 */
#region Using
using System;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using static Draverio.Common.App;
using Draverio.Common.Files;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI.Themes;

using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.Properties;
#endregion
namespace Draverio.Core.Programs.Values
{
    public class ValPathList :
          IValPathList
        , IDisposable
        , INotifyPropertyChanged
        , IQObserveList<IValPathItem>
    {
        private ValPathSystem                   parent      ;
        private IValSystem                      valsys      ;
        
        private String                          name        ;
        private String                          comment     ;
        private bool                            islistobserved;
        /// <summary>
        /// All items of the table in order; the index carried by the Add, Insert and Remove events
        /// refers to positions here.
        /// </summary>
        private ObservableCollection<ValPathItem>   items;
        /// <summary>
        /// Items whose IsActive is true; an item's position in this collection decides its color.
        /// </summary>
        private ObservableCollection<ValPathItem>   activeitems;
        
        /// <summary>
        /// Indexed by active position modulo their size; Foregrounds serves light backgrounds and
        /// Foregrounds_Dark dark ones.
        /// </summary>
        private List<Brush>                     foregrounds     ;
        private List<Brush>                     foregrounds_dark;

        public ValPathList(ValPathSystem _parent, IValSystem _valsys)
        {
            parent          = _parent;
            valsys          = _valsys;

            name            = Resources.NewTable;
            comment         = String.Empty;
            items           = new ObservableCollection<ValPathItem>();
            activeitems     = new ObservableCollection<ValPathItem>();

            foregrounds     = new List<Brush>();
            foregrounds_dark = new List<Brush>();
            
            // Observation starts on, so the first additions already raise CollectionChanged.
            this.islistobserved = true;
            // This handler turns direct edits of ActiveItems into IsActive changes on the items.
            this.activeitems.CollectionChanged += OnActiveItemsChanged;

            foregrounds.Add(new SolidColorBrush(Color.FromArgb(255, 0, 0, 0 )));
            foregrounds.Add(new SolidColorBrush(Color.FromArgb(255, 0x80, 0, 0 )));
            foregrounds.Add(new SolidColorBrush(Color.FromArgb(255, 0, 0x80, 0 )));
            foregrounds.Add(new SolidColorBrush(Color.FromArgb(255, 0, 0, 0x80)));
            foregrounds.Add(new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0 )));
            foregrounds.Add(new SolidColorBrush(Color.FromArgb(255, 0x80, 0, 0x80 )));
            foregrounds.Add(new SolidColorBrush(Color.FromArgb(255, 0, 0x80, 0x80 )));
            foregrounds.Add(new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0x80)));

            foregrounds_dark.Add(new SolidColorBrush(Color.FromArgb(255, 0xff, 0xff, 0xff )));
            foregrounds_dark.Add(new SolidColorBrush(Color.FromArgb(255, 0x80, 0xff, 0xff)));
            foregrounds_dark.Add(new SolidColorBrush(Color.FromArgb(255, 0xff, 0x80, 0xff )));
            foregrounds_dark.Add(new SolidColorBrush(Color.FromArgb(255, 0xff, 0xff, 0x80)));
            foregrounds_dark.Add(new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0xff)));
            foregrounds_dark.Add(new SolidColorBrush(Color.FromArgb(255, 0x80, 0xff, 0x80 )));
            foregrounds_dark.Add(new SolidColorBrush(Color.FromArgb(255, 0xff, 0x80, 0x80 )));
            foregrounds_dark.Add(new SolidColorBrush(Color.FromArgb(255, 0x80, 0x80, 0x80)));

            // Frozen brushes cannot be changed and may be used from threads other than the one
            // that created them, so every active path can share one instance.
            foreach (Brush bs in foregrounds)
                bs.Freeze();
            foreach (Brush bs in foregrounds_dark)
                bs.Freeze();
        }

        public void Dispose()
        {
            // Detach the handler before clearing, so clearing activeitems does not run the reset
            // handling, recolor or post ActivesChanged for a list being torn down.
            if (activeitems != null)
                activeitems.CollectionChanged -= OnActiveItemsChanged;
            if (items != null)
                items.Clear();
            if (activeitems != null)
                activeitems.Clear();
            parent          = null;
            valsys          = null;
            name            = null;
            comment         = null;
            items           = null;
            activeitems     = null;
            foregrounds     = null;
            islistobserved  = false;
            foregrounds     = null;
        }
        
        public ValPathSystem Parent
        {
            get { return parent; }
        }
        IValPathSystem IValPathList.Parent
        {
            get { return this.Parent; }
        }
        public IValSystem ValSys
        {
            get { return this.valsys; }
        }

        public String Name
        {
            get { return this.name; }
            set { this._SetName(value); }
        }
        public String Comment
        {
            get { return this.comment; }
            set { this._SetComment(value); }
        }
        public bool IsListObserved
        {
            get { return this.islistobserved; }
            set { this._SetIsListObserved(value); }
        }
        public IList<ValPathItem> Items
        {
            get { return this.items; }
        }
        public IList<ValPathItem> ActiveItems
        {
            get { return this.activeitems; }
        }
        public IList<Brush> Foregrounds { get { return this.foregrounds; } }
        public IList<Brush> Foregrounds_Dark { get { return this.foregrounds_dark; } }

        public Int32 Count
        {
            get { return items.Count(); }
        }
        /// <summary>
        /// Returns null instead of throwing for an index outside 0..Count-1.
        /// </summary>
        public IValPathItem this[Int32 id]
        {
            get
            {
                if (id < 0 || Count <= id)
                    return null;
                return items[id];
            }
        }

        protected void _SetName(String value)
        {
            name = value;
            IvProp("Name");
        }

        protected void _SetComment(String value)
        {
            comment = value;
            IvProp("Comment");
        }

        /// <summary>
        /// While observation is off, Add, Insert, Remove and Clear raise nothing, so turning it
        /// back on raises one Reset at once, on the calling thread, letting observers reload the
        /// whole list.
        /// </summary>
        protected void _SetIsListObserved(bool value)
        {
            if (islistobserved == value) return;
            islistobserved = value;
            IvProp("IsListObserved");
            if (islistobserved == true && CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Name is set before DataType because setting Name already picks a default type; the
        /// store's own type then overrides it. The new item is added inactive.
        /// </summary>
        public void Create(IValStore vs)
        {
            ValPathItem valpi = new ValPathItem(this);
            valpi.Name = vs.Address;
            valpi.DataType = vs.Dat;
            this.Add(valpi);
        }

        /// <summary>
        /// A null item is ignored. The item must be a ValPathItem, since the cast throws for any
        /// other implementation.
        /// </summary>
        public void Add(IValPathItem item)
        {
            if (item == null)
                return;
            // Capture the index before adding so it equals the new item's position: with three
            // items, id is 3.
            Int32 id = this.items.Count;
            this.items.Add((ValPathItem)item);
            if (this.islistobserved == true)
            {
                // The event is posted, not raised, so handlers run on the dispatcher thread after
                // Add returns and may find later changes already applied.
                MW.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    if (CollectionChanged != null)
                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, id));
                }));
            }
        }
        public void Insert(Int32 id, IValPathItem item)
        {
            if (item == null)
                return;
            // An id outside 0..Count makes the collection throw before any event is posted.
            this.items.Insert(id, (ValPathItem)item);
            if (this.islistobserved == true)
            {
                MW.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    if (CollectionChanged != null)
                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, id));
                }));
            }
        }
        public bool Remove(IValPathItem item)
        {
            if (item == null)
                return false;
            Int32 id = this.items.IndexOf((ValPathItem)item);
            if (id < 0)
                return false;
            // Deactivate first so the item also leaves ActiveItems and is no longer recolored as
            // an active path.
            item.IsActive = false;
            this.items.RemoveAt(id);
            if (this.islistobserved == true)
            {
                MW.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    if (CollectionChanged != null)
                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, id));
                }));
            }
            return true;
        }

        public void Clear()
        {
            if (items == null)
                return;
            // Each deactivation removes the item from ActiveItems and so runs OnActiveItemsChanged
            // once per active item, recoloring and posting ActivesChanged each time, before the
            // single Reset for items is posted.
            foreach (ValPathItem vpi in items)
            {
                vpi.IsActive = false;
            }
            items.Clear();
            if (this.islistobserved == true)
            {
                MW.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    if (CollectionChanged != null)
                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }));
            }
        }

        /// <summary>
        /// Colors each active item's own path by its position, with the dark palette under a dark
        /// theme and the light one otherwise, including when no theme is set. With ten active
        /// items, position 9 gets brush 9 % 8 = 1.
        /// </summary>
        public void RebrushActiveItems()
        {
            for (Int32 c = 0; c < activeitems.Count(); c++)
            {
                if (MUITheme.Now?.IsBackgroundDark == true)
                    activeitems[c].Data.Foreground = foregrounds_dark[c % foregrounds_dark.Count()];
                else
                    activeitems[c].Data.Foreground = foregrounds[c % foregrounds.Count()];
            }
        }
        /// <summary>
        /// Applies the same position-based colors to the paths a timeline keeps per item; active
        /// items the timeline has no path for are skipped.
        /// </summary>
        public void RebrushActiveItems(IValPathTimeline timeline)
        {
            for (Int32 c = 0; c < activeitems.Count(); c++)
            {
                MQuickTendencyPath mqt = null;
                if (timeline.Item2Paths.TryGetValue(activeitems[c], out mqt) == true)
                {
                    if (MUITheme.Now?.IsBackgroundDark == true)
                        mqt.Foreground = foregrounds_dark[c % foregrounds_dark.Count()];
                    else
                        mqt.Foreground = foregrounds[c % foregrounds.Count()];
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// Posted through the dispatcher with the same arguments activeitems raised, after flags
        /// and colors are updated.
        /// </summary>
        public event NotifyCollectionChangedEventHandler ActivesChanged;
        protected void IvProp(String name) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name)); }

        private void OnActiveItemsChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset, such as from clearing ActiveItems, carries no old or new items, so the
            // flags are rebuilt from the whole collection: items missing from it are deactivated
            // and the rest activated.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (ValPathItem vpi in items)
                {
                    if (vpi.IsActive == true && activeitems.Contains(vpi)== false)
                        vpi.IsActive = false;
                }
                // Iterating a copy keeps the loop valid even if a flag change alters activeitems.
                foreach (ValPathItem vpi in activeitems.ToArray())
                {
                    if (vpi.IsActive == false)
                        vpi.IsActive = true;
                }
            }
            if (e.OldItems != null)
            {
                // Flags change only when they differ, and _SetIsActive then finds the list already
                // matching, so nothing bounces back into activeitems.
                foreach (ValPathItem vpi in e.OldItems)
                {
                    if (vpi.IsActive == true)
                        vpi.IsActive = false;
                }
            }
            // A Replace carries both old and new items, so both branches can run for one event.
            if (e.NewItems != null)
            {
                foreach (ValPathItem vpi in e.NewItems)
                {
                    if (vpi.IsActive == false)
                        vpi.IsActive = true;
                }
            }
            // Recolor after every change, since adding or removing an item shifts the positions,
            // and the colors, of the items after it.
            RebrushActiveItems();
            MW.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(()=>
            {
                if (ActivesChanged != null)
                    ActivesChanged(this, e);
            }));
        }
    }
}
