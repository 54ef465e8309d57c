/*
 * Owns a project's initial-value lists and its PLC load definitions, and reads and writes both
 * collections through file headers. Construction needs a parent project, because each list is
 * built with the project's value system, and it creates two lists, the first named after the
 * default-table resource. Create and Remove change the lists and raise CollectionChanged for each
 * change, while Load, LoadOldVersion and IvCollectionReset raise a single Reset. Save lays out one
 * list header per child and, for V3_0_2 headers only, one PLC-load header per load. Load reads the
 * same headers back by stepping from the first header by each header's size. IvLang renames lists
 * from the language resources.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Properties;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Progresses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Programs.Values
{
    /// <summary>
    /// A <see cref="IValInitSystem"/> class to represent an inital system for a <see cref="Project"/>.
    /// </summary>
    public class ValInitSystem : IValInitSystem
    {
        private Project parent;
        private List<ValInitList> children;
        private ObservableCollection<IValInitPlcLoad> plcloads;

        /// <summary>
        /// Creates <see cref="ValInitSystem"/> in <paramref name="_parent"/>'s brackets.
        /// </summary>
        /// <param name="_parent">A parent to bring child in.</param>
        /// <exception cref="NullReferenceException">Parent is null.</exception>
        public ValInitSystem(Project _parent)
        {
            this.children = new List<ValInitList>();
            this.plcloads = new ObservableCollection<IValInitPlcLoad>();

            // Parent must be non-null here, because the two lists below read Parent.VS.
            this.Parent = _parent;

            /* Basic */
            this.children.Add(new ValInitList(this, this.Parent.VS)
            {
                Name = Resources.DefaultTable,
            });

            /* First */
            this.children.Add(new ValInitList(this, this.Parent.VS));
        }

        /// <summary>
        /// Disposes in bracket.
        /// </summary>
        public void Dispose()
        {
            // Clearing Parent raises PropertyChanged before the lists are torn down. After Dispose
            // both collections are null, so Count, the indexer and Save can no longer be used.
            this.Parent = null;
            if (this.children != null)
            {
                foreach (ValInitList item in this.children)
                {
                    item.Dispose();
                }
            }

            this.children?.Clear();
            this.plcloads?.Clear();
            this.children = null;
            this.plcloads = null;
        }

        /// -------------------------------------------------------------------------
        /// <summary>Parent.</summary>
        public Project Parent
        {
            get { return this.parent; }
            set { this._SetParent(value); }
        }

        /// <summary>
        /// Exposes the concrete Project through the interface as IProject.
        /// </summary>
        IProject IValInitSystem.Parent { get { return this.Parent; } }

        /// -------------------------------------------------------------------------
        /// <summary>Children.</summary>
        public IList<ValInitList> Children { get { return this.children; } }

        /// -------------------------------------------------------------------------
        /// <summary>Plc Loads.</summary>
        public IList<IValInitPlcLoad> PlcLoads { get { return this.plcloads; } }

        /// -------------------------------------------------------------------------
        /// <summary>Children's count.</summary>
        public int Count { get { return this.children.Count(); } }

        /// -------------------------------------------------------------------------
        /// <summary>Indexer.</summary>
        /// <param name="id">Index.</param>
        /// <returns>children[id]. Null, if it's out of children.</returns>
        public IValInitList this[int id]
        {
            get
            {
                // Returns null for an out-of-range index instead of throwing.
                if (id < 0 || id >= this.Count) return null;
                return this.children[id];
            }
        }

        #region " Protected "

        /// <summary>Sets parent and invokes PropertyChanged event.</summary>
        protected void _SetParent(Project value)
        {
            this.parent = value;
            this.IvProp(nameof(this.Parent));
        }

        #endregion

        /***************************************************************************/
        #region " Public "

        /// -------------------------------------------------------------------------
        /// <summary>
        /// Creates <see cref="ValInitList"/> entitiy and returns.
        /// </summary>
        /// <returns>A created entity.</returns>
        public IValInitList Create()
        {
            ValInitList value = new ValInitList(this, this.parent.VS);
            // The new list is not yet in children, so it is not compared with itself when its
            // default name is made unique.
            value.Name = this.children.GetUniqueName<ValInitList>(value.Name, _list => _list.Name);
            this.children.Add(value);
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value));
            return value;
        }
        /// <summary>
        /// Creates <see cref="ValInitList"/> entitiy in specified name and adds it to children.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>A created entity.</returns>
        public IValInitList Create(string name)
        {
            ValInitList value = new ValInitList(this, this.parent.VS);
            // A null or empty name falls back to the default name that the new list got in its
            // constructor.
            if (string.IsNullOrEmpty(name)) name = value.Name;
            value.Name = this.children.GetUniqueName(name, _list => _list.Name);
            this.children.Add(value);
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value));
            return value;
        }
        /// <summary>
        /// The returned load is not added to PlcLoads; the caller has to add it.
        /// </summary>
        public IValInitPlcLoad CreatePlcLoad()
        {
            return new ValInitPlcLoad();
        }
        /// -------------------------------------------------------------------------
        /// <summary>
        /// Deletes <see cref="ValInitList"/> from children.
        /// </summary>
        /// <param name="list">A <see cref="ValInitList"/> entity you'd like to delete.</param>
        public void Remove(IValInitList list)
        {
            // Objects of any other IValInitList type are ignored, and no event is raised for them.
            if (!(list is ValInitList)) return;
            this.children.Remove((ValInitList)list);
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, list));
        }
        /// -------------------------------------------------------------------------
        /// <summary>
        /// Saves in <paramref name="header"/>.
        /// </summary>
        /// <param name="header">A header you'd like to import data from this instance.</param>
        public void Save(ValInitSystemHeader header)
        {
            FormattedFileSaveProgress FFileSaveProgress = null;
            // Only a save progress of this type gets its Saved counter increased, by one for each
            // list.
            if (this.parent.Progress is FormattedFileSaveProgress) FFileSaveProgress = (FormattedFileSaveProgress)this.parent.Progress;

            /* First. */
            LocatedFileHeader[] arrchild = this.children.Select(list => FileFormat.AllocHeader(FileHeaderTypes.ValInitList)).ToArray();
            // The first allocated header's position is recorded, and -1 marks an empty collection.
            // Load reaches later headers by adding HeaderSize, so this layout expects the
            // allocated headers to follow one another.
            header.dwChildrenCount = arrchild.Length;
            header.lpChildren = arrchild.FirstOrDefault()?.LPHeader ?? -1;

            /* Children. */
            for (int idx = 0; idx < arrchild.Length; idx++)
            {
                ValInitList listA = this.children[idx];
                // Headers and lists are paired by index, so the order in the file matches the
                // order of children.
                ValInitListHeader listB = (ValInitListHeader)arrchild[idx].Header;

                listA.Save(listB);

                if (FFileSaveProgress != null)
                    FFileSaveProgress.Saved++;
            }

            /* PlcLoad */
            if (header is ValInitSystemHeader_V3_0_2)
            {
                // PLC loads are written only for the V3_0_2 header type; older header types store
                // just the lists.
                ValInitSystemHeader_V3_0_2 newVer = (ValInitSystemHeader_V3_0_2)header;

                LocatedFileHeader[] arrpl = this.plcloads.Select(load => FileFormat.AllocHeader(FileHeaderTypes.PlcLoad)).ToArray();
                newVer.dwPlcLoadCount = arrpl.Length;
                newVer.lpPlcLoads = arrpl.FirstOrDefault()?.LPHeader ?? -1;

                for (int idx = 0; idx < arrpl.Length; idx++)
                {
                    // Each entry in PlcLoads is expected to be a ValInitPlcLoad, as the cast
                    // result is used without a null check.
                    ValInitPlcLoad loadA = this.plcloads[idx] as ValInitPlcLoad;
                    ValInitPlcLoadHeader loadB = (ValInitPlcLoadHeader)arrpl[idx].Header;

                    loadA.Save(loadB);
                }
            }
        }
        /// -------------------------------------------------------------------------
        /// <summary>
        /// Load by a header.
        /// </summary>
        /// <param name="header">A header you'd like to import data.</param>
        public void Load(ValInitSystemHeader header)
        {
            // Lists are added until there are as many as the header counts, but extra existing
            // lists are kept. For example, the two lists from the constructor grow to five for a
            // count of 5, while for a count of 1 both stay and only the first is loaded.
            while (this.Count < header.dwChildrenCount)
            {
                ValInitList newList = new ValInitList(this, this.Parent.VS);
                this.children.Add(newList);
            }

            int pos = header.lpChildren;
            for (int idx = 0; idx < header.dwChildrenCount; idx++)
            {
                ValInitList listA = this.children[idx];
                ValInitListHeader listB = (ValInitListHeader)FileFormat.GetHeader(pos, FileHeaderTypes.ValInitList);
                listA.Load(listB);
                // The next list header is found right after this one, by adding its size.
                pos += listB.HeaderSize;
            }

            if (header is ValInitSystemHeader_V3_0_2)
            {
                ValInitSystemHeader_V3_0_2 newVer = (ValInitSystemHeader_V3_0_2)header;

                int posp = newVer.lpPlcLoads;
                // Loaded PLC loads replace the current ones rather than being merged with them.
                this.plcloads.Clear();

                for (int idx = 0; idx < newVer.dwPlcLoadCount; idx++)
                {
                    ValInitPlcLoad loadA = new ValInitPlcLoad();
                    ValInitPlcLoadHeader loadB = (ValInitPlcLoadHeader)FileFormat.GetHeader(posp, FileHeaderTypes.PlcLoad);

                    loadA.Load(loadB);
                    this.plcloads.Add(loadA);
                    posp += loadB.HeaderSize;
                }
            }

            /* 終了検知 */
            this.IvCollectionReset();
        }
        /// <summary>
        /// 古いバージョンのロード処理を掛ける。
        /// </summary>
        public void LoadOldVersion(IValSystem vs)
        {
            // Info entries that carry an old-format initial value are turned into items of the
            // first list, keeping their address and data type; with no lists, nothing is done.
            if (this.Count == 0) return;
            ValInitList first = this.children[0];
            foreach(IValInfo info in vs.GetInfos())
            {
                if(string.IsNullOrEmpty(info.OldVer_InitValue) == false)
                {
                    ValInitItem newitem = new ValInitItem(first);
                    newitem.Name = info.Address;
                    newitem.DataType = info.OldVer_InitDataType;
                    newitem.SetValue = info.OldVer_InitValue;
                    first.Items.Add(newitem);
                }
            }
            this.IvCollectionReset();
        }

        #endregion

        /***************************************************************************/
        #region " IvEvent "

        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion
        #region " IvInvoker "

        protected void IvProp(string name) { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        /// <summary>
        /// Langal for this object.
        /// </summary>
        public void IvLang()
        {
            // The first list always gets the default-table name. Lists that have items keep their
            // names. Each empty list after the first gets NewTable, NewTable_1 and so on, skipping
            // names used by earlier lists. For example, lists [first, empty, empty] become
            // DefaultTable, NewTable, NewTable_1.
            int count = 0;
            foreach (ValInitList list in this.children)
            {
                // The first list is matched by reference.
                if (list == this.children.FirstOrDefault())
                {
                    list.Name = Resources.DefaultTable;
                    continue;
                }
                if (list.Count <= 0)
                {
                    string str = Resources.NewTable;
                    if (count > 0) str = string.Format("{0}_{1}", str, count);

                    /* 変更 */
                    while (true)
                    {
                        bool dup = false;
                        foreach (ValInitList _list in this.children)
                        {
                            // Only lists before the current one are checked for a duplicate name.
                            if (_list == list) break;
                            if (_list.Name.Equals(str)) dup = true;
                            if (dup) break;
                        }
                        if (!dup) break;
                        // On a duplicate, the suffix counter is raised and the loop checks again.
                        str = string.Format("{0}_{1}", Resources.NewTable, ++count);
                    }
                    list.Name = str;
                    count++;
                }
            }
        }

        /// <summary>Invokes CollectionChangeed Resets.</summary>
        public void IvCollectionReset()
        {
            // Reset is raised through App.MW.DispatcherInvoke, while the Add and Remove
            // notifications in Create and Remove are raised directly.
            App.MW.DispatcherInvoke(() => this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)));
        }

        #endregion
    }
}
