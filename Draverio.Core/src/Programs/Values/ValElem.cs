/*
 * Keeps a project's lists of value elements: a read-only system list rebuilt from the value
 * system's infos, editable user lists, and a container that also holds an all list and one base
 * list per non-constant base type. The container builds its base lists and one default user list
 * when constructed, and creates, removes, saves and loads user lists through file headers. Adding,
 * removing or resetting items in a user list, or adding and removing whole user lists, tells the
 * value system through IvUnrealizedLabel0 and IvUnrealizedLabel1 about every item that is not
 * realized. Frozener sets IsFrozen on every list and restores the earlier flags when disposed, and
 * a frozen user list stops forwarding its item changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Security.Permissions;
using System.Collections.Specialized;
using System.Threading;
using System.Windows.Controls;
using System.Runtime.ExceptionServices;

using Draverio.Common.Collection;
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Values
{
    /// <summary> システム値リストを規定する型です。 </summary>
    public class ValElemList_System : IValElemList, System.ComponentModel.INotifyPropertyChanged, Draverio.Common.Collection.IQObserveList<IValElemItem>
    {
        private ValElemSystem parent;
        private IValSystem valsys;
        /// <summary>
        /// Holds one item for every info whose IsSystem is set, while itemsd and itemsm hold
        /// separate ValElemItem instances made from the same infos, so one info can appear as
        /// distinct objects in two lists.
        /// </summary>
        private List<IValElemItem> items;
        private List<IValElemItem> itemsd;
        private List<IValElemItem> itemsm;

        public ValElemList_System(ValElemSystem _parent, IValSystem _valsys)
        {
            parent = _parent;
            valsys = _valsys;
            items = new List<IValElemItem>();
            itemsd = new List<IValElemItem>();
            itemsm = new List<IValElemItem>();
        }

        /// <summary>
        /// Calls Clear first so the items are disposed while the lists still exist, and only then
        /// drops the references.
        /// </summary>
        public void Dispose()
        {
            Clear();
            parent = null;
            valsys = null;
            items = null;
            itemsd = null;
            itemsm = null;
        }

        /// <summary> 親プロジェクトを取得します。 </summary>
        public ValElemSystem Parent { get { return parent; } }
        /// <summary>
        /// Explicit interface member that exposes the concrete container as IValElemSystem.
        /// </summary>
        IValElemSystem IValElemList.Parent { get { return Parent; } }
        /// <summary> 値の管理オブジェクト。 </summary>
        public IValSystem ValSys { get { return valsys; } }

        /// <summary> 名前項目として取得します。 </summary>
        public string Name { get { return Draverio.Common.Properties.Resources.ValElemTab_System; } set { } }
        /// <summary> 備考項目として取得します。 </summary>
        public string Comment { get { return string.Empty; } set { } }
        /// <summary> 項目のリストを取得します。 </summary>
        public IList<IValElemItem> Items { get { return items; } }
        /// <summary> D接点なら使用可能項目のリストを取得します。 </summary>
        public IList<IValElemItem> ItemsD { get { return itemsd; } }
        /// <summary> M接点なら使用可能なリストを取得します。 </summary>
        public IList<IValElemItem> ItemsM { get { return itemsm; } }
        /// <summary> データ編纂の凍結状態を取得または設定します。 </summary>
        public bool IsFrozen { get; set; }

        /// <summary> 項目数を取得します。 </summary>
        public int Count { get { return items.Count(); } }
        /// <summary> インデクサ。 </summary>
        public IValElemItem this[int id]
        {
            get
            {
                // An index out of range, such as -1 or Count, returns null instead of throwing.
                if (id < 0 || id >= Count)
                    return null;
                return items[id];
            }
        }

        /// <summary>
        /// Disposes every item in all three lists before emptying them; the null checks let it run
        /// even after Dispose has dropped the lists.
        /// </summary>
        public void Clear()
        {
            if (items != null)
                foreach (var it in items)
                    it.Dispose();
            if (itemsd != null)
                foreach (var it in itemsd)
                    it.Dispose();
            if (itemsm != null)
                foreach (var it in itemsm)
                    it.Dispose();
            items?.Clear();
            itemsd?.Clear();
            itemsm?.Clear();
        }

        /// <summary>
        /// Rebuilds from scratch: after Clear, every system info becomes an item in Items, infos of
        /// base type D, TV or CV also get an item in ItemsD, and infos of base type M or T also get
        /// one in ItemsM. For example, a system info of type T lands in Items and ItemsM but not in
        /// ItemsD.
        /// </summary>
        public void Update()
        {
            this.Clear();
            // When detached, the lists stay empty after Clear and no notification is raised.
            if (this.valsys == null || this.items == null) return;

            foreach (var info in valsys.GetInfos())
            {
                if (info.IsSystem)
                {
                    var item = new ValElemItem(this, info);
                    this.items.Add(item);
                    if (info.Bas.E == Enum_IValBaseType.D ||
                        info.Bas.E == Enum_IValBaseType.TV ||
                        info.Bas.E == Enum_IValBaseType.CV)
                    {
                        var itemd = new ValElemItem(this, info);
                        this.itemsd.Add(itemd);
                    }
                    if (info.Bas.E == Enum_IValBaseType.M ||
                        info.Bas.E == Enum_IValBaseType.T)
                    {
                        var itemm = new ValElemItem(this, info);
                        this.itemsm.Add(itemm);
                    }
                }
            }
            // Only PropertyChanged is raised for the three list properties; CollectionChanged
            // fires only through IvReset.
            IvProp("Items");
            IvProp("ItemsD");
            IvProp("ItemsM");
        }

        // INotifyPropertyChanged
        /// <summary> UIへの通知用イベント。 </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises a Reset on this list's CollectionChanged so listeners re-read the whole list.
        /// </summary>
        public void IvReset()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        /// <summary> プロパティの変更をUIに通知します。 </summary>
        /// <param name="name"> プロパティ名を指定します。 </param>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary> ユーザリストを規定する型です。 </summary>
    public class ValElemList_User : IValElemList, System.ComponentModel.INotifyPropertyChanged, Draverio.Common.Collection.IQObserveList<IValElemItem>
    {
        private ValElemSystem parent;
        private IValSystem valsys;
        private string name;
        private string comment;
        /// <summary>
        /// An observable collection whose own change events are forwarded to the value system by
        /// OnItemCollectionChanged.
        /// </summary>
        private ObservableCollection<IValElemItem> items;
        private bool isfrozen;

        public ValElemList_User(ValElemSystem _parent, IValSystem _valsys)
        {
            parent = _parent;
            valsys = _valsys;
            // Starts with the resource default name; Create in the container then makes it unique
            // among the user lists.
            name = Draverio.Common.Properties.Resources.NewTable;
            comment = string.Empty;
            items = new ObservableCollection<IValElemItem>();
            // The subscription is removed again in Dispose.
            items.CollectionChanged += OnItemCollectionChanged;
        }

        /// <summary>
        /// Unsubscribes before Clear so the Reset raised by clearing is not forwarded to ValSys;
        /// unlike the system list, items are not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (items != null)
            {
                items.CollectionChanged -= OnItemCollectionChanged;
                items.Clear();
            }
            parent = null;
            valsys = null;
            name = null;
            comment = null;
            items = null;
        }

        /// <summary> 親プロジェクトを取得します。 </summary>
        public ValElemSystem Parent { get { return parent; } }
        IValElemSystem IValElemList.Parent { get { return Parent; } }
        /// <summary> 値の管理オブジェクト。 </summary>
        public IValSystem ValSys { get { return valsys; } }

        /// <summary> 名前項目として取得します。 </summary>
        public string Name { get { return name; } set { _SetName(value); } }
        /// <summary> 備考項目として取得します。 </summary>
        public string Comment { get { return comment; } set { _SetComment(value); } }
        /// <summary> 項目のリストを取得します。 </summary>
        public IList<IValElemItem> Items { get { return items; } }
        /// <summary> データ編纂の凍結状態を取得または設定します。 </summary>
        public bool IsFrozen { get { return isfrozen; } set { _SetIsFrozen(value); } }

        /// <summary> 項目数を取得します。 </summary>
        public int Count { get { return items.Count(); } }
        /// <summary> インデクサ。 </summary>
        public IValElemItem this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                    return null;
                return items[id];
            }
        }

        /// <summary>
        /// Raises Name even when the value is unchanged.
        /// </summary>
        protected void _SetName(string value)
        {
            name = value;
            IvProp("Name");
        }
        protected void _SetComment(string value)
        {
            comment = value;
            IvProp("Comment");
        }
        /// <summary>
        /// Setting the same value does nothing. Unfreezing raises a Reset on this list's
        /// CollectionChanged, then IsFrozen is announced in both directions. This event belongs to
        /// the list itself, so OnItemCollectionChanged does not see it.
        /// </summary>
        protected void _SetIsFrozen(bool value)
        {
            if (isfrozen == value) return;
            isfrozen = value;

            if (!isfrozen)
            {
                // Dispatcher.Invoke runs the delegate synchronously on the dispatcher thread, so
                // listeners get the Reset on that thread before _SetIsFrozen returns.
                Draverio.Common.App.MW.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Threading.ThreadStart(() =>
                    {
                        var newargs = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
                        CollectionChanged?.Invoke(this, newargs);
                    }));
            }

            IvProp("IsFrozen");
        }

        /// <summary>
        /// Writes the name into string slot 0 and allocates one item header per item before any is
        /// filled. It then records the count and the position of the first header, or -1 when the
        /// list is empty, and has each item save into its header by index.
        /// </summary>
        public void Save(ValElemListHeader header)
        {
            FileFormat.AllocHeaderString(header, 0, this.Name);

            var children = items.Select(item => FileFormat.AllocHeader(FileHeaderTypes.ValElemItem)).ToArray();

            header.dwItemsCount = this.Count;
            header.lpItems = children.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < this.Count; i++)
            {
                // The cast requires every item to be a ValElemItem, otherwise it throws
                // InvalidCastException.
                var it = (ValElemItem)items[i];
                var sub = (ValElemItemHeader)children[i].Header;
                it.Save(sub);
            }
        }
        /// <summary>
        /// Lets the catch below also receive corrupted-state exceptions such as access violations,
        /// which .NET Framework otherwise does not pass to catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void Load(ValElemListHeader header)
        {
            try
            {
                this.Name = FileFormat.GetString(header.spName);
                int lpsub = header.lpItems;
                // Clearing raises a Reset on items, which OnItemCollectionChanged forwards to the
                // value system unless the list is frozen.
                this.items.Clear();
                // The count is capped, so a header claiming 100000 items reads 65536, and a zero
                // or negative count reads none.
                for (int i = 0, n = Math.Min(65536, header.dwItemsCount); i < n; i++)
                {
                    var it = new ValElemItem(this);
                    var sub = (ValElemItemHeader)FileFormat.GetHeader(lpsub, FileHeaderTypes.ValElemItem);
                    // IsNew is cleared and the item is loaded before it is added, so the Add event
                    // forwarded to ValSys sees the item's loaded IsRealized state.
                    it.IsNew = false;
                    it.Load(sub);
                    this.items.Add(it);
                    // Item headers are read as a contiguous run from lpItems, each one stepping
                    // the position by its own HeaderSize.
                    lpsub += sub.HeaderSize;
                }
            }
            catch (Exception)
            {
                // Any failure leaves the list empty under a marker name instead of keeping a
                // partly loaded state, and the exception is not rethrown.
                this.Name = "#Exception!";
                this.items.Clear();
            }
        }

        // INotifyPropertyChanged

        /// <summary> UIへの通知用イベント。 </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary> プロパティの変更をUIに通知します。 </summary>
        /// <param name="name"> プロパティ名を指定します。 </param>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void IvReset()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Does nothing while frozen. A Reset clears this list's labels in ValSystem and registers
        /// every unrealized item again. Other actions unregister unrealized old items with
        /// IvUnrealizedLabel0 and register unrealized new ones with IvUnrealizedLabel1, so Replace
        /// does both and Move unregisters and re-registers the same item.
        /// </summary>
        private void OnItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsFrozen) return;

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ((ValSystem)this.ValSys).IvUnrealizeLabelClear(this);
                foreach (ValElemItem newItem in items)
                {
                    if (!newItem.IsRealized)
                        ((ValSystem)this.ValSys).IvUnrealizedLabel1(newItem);
                }
                return;
            }

            if (e.OldItems != null)
            {
                foreach (ValElemItem oldItem in e.OldItems)
                {
                    if (!oldItem.IsRealized)
                        ((ValSystem)this.ValSys).IvUnrealizedLabel0(oldItem);
                }
            }
            if (e.NewItems != null)
            {
                foreach (ValElemItem newItem in e.NewItems)
                {
                    if (!newItem.IsRealized)
                        ((ValSystem)this.ValSys).IvUnrealizedLabel1(newItem);
                }
            }
        }
    }
    /// <summary> 値編纂リストを保有する型です。 </summary>
    public class ValElemSystem : IValElemSystem, INotifyPropertyChanged
    {
        /// <summary>
        /// Records IsFrozen of All, every base list and every user list by index and sets them all
        /// to true. Dispose writes back the recorded flags by index, for example restoring base
        /// flags [false, true, false] exactly. A list added in the meantime, such as a second user
        /// list, gets false because its index has no record.
        /// </summary>
        public class Frozener : IDisposable
        {
            private IValElemSystem parent;
            private bool all_isfrozen;
            private List<bool> base_isfrozens = new List<bool>();
            private List<bool> user_isfrozens = new List<bool>();

            public Frozener(IValElemSystem _parent)
            {
                parent = _parent;

                // With no parent nothing is frozen, and Dispose also returns early.
                if (parent == null) return;
                if (parent.All != null)
                {
                    all_isfrozen = parent.All.IsFrozen;
                    parent.All.IsFrozen = true;
                }
                for (int i = 0, n = parent.BaseCount; i < n; i++)
                {
                    // A null list is recorded as not frozen so later indexes stay aligned.
                    var isf = false;
                    var b = parent.GetBase(i);
                    if (b != null)
                    {
                        isf = b.IsFrozen;
                        b.IsFrozen = true;
                    }
                    base_isfrozens.Add(isf);
                }
                for (int i = 0, n = parent.UserCount; i < n; i++)
                {
                    var isf = false;
                    var u = parent.GetUser(i);
                    if (u != null)
                    {
                        isf = u.IsFrozen;
                        u.IsFrozen = true;
                    }
                    user_isfrozens.Add(isf);
                }
            }

            /// <summary>
            /// Clearing parent at the end makes a second Dispose do nothing.
            /// </summary>
            public void Dispose()
            {

                if (parent == null) return;
                if (parent.All != null)
                {
                    parent.All.IsFrozen = all_isfrozen;
                }
                for (int i = 0, n = parent.BaseCount; i < n; i++)
                {
                    var isf = false;
                    if (i < base_isfrozens.Count)
                    {
                        isf = base_isfrozens[i];
                    }
                    var b = parent.GetBase(i);
                    if (b != null)
                    {
                        b.IsFrozen = isf;
                    }
                }
                for (int i = 0, n = parent.UserCount; i < n; i++)
                {
                    var isf = false;
                    if (i < user_isfrozens.Count)
                    {
                        isf = user_isfrozens[i];
                    }
                    var u = parent.GetUser(i);
                    if (u != null)
                    {
                        u.IsFrozen = isf;
                    }
                }
                parent = null;
            }
        }

        private Project parent;
        private ValElemList_All all;
        private ValElemList_System sys;
        private ObservableCollection<ValElemList_Base> bases;
        private ObservableCollection<ValElemList_User> users;

        /// <summary>
        /// All and Sys use the parent's VS, or App.VS when there is no parent. The users
        /// subscription comes first so the default user list added by Initialize passes through
        /// OnUserListCollectionChanged. Parent must be set before Initialize, which reads it, and
        /// ListenBases is called once Initialize has filled bases.
        /// </summary>
        public ValElemSystem(Project _parent)
        {
            bases = new ObservableCollection<ValElemList_Base>();
            users = new ObservableCollection<ValElemList_User>();
            all = new ValElemList_All(this, _parent?.VS ?? App.VS);
            sys = new ValElemList_System(this, _parent?.VS ?? App.VS);
            users.CollectionChanged += OnUserListCollectionChanged;

            Parent = _parent;
            Initialize();
            all.ListenBases();
        }

        /// <summary>
        /// Stops listening to bases before anything is torn down. The users subscription is removed
        /// before Clear, so the handler, which reads parent.VS, does not run after Parent has been
        /// set to null.
        /// </summary>
        public void Dispose()
        {
            all.CancelListenBases();
            Parent = null;
            if (bases != null)
            {
                foreach (var b in bases) b.Dispose();
                bases?.Clear();
            }
            if (users != null)
            {
                foreach (var u in users) u.Dispose();
                users.CollectionChanged -= OnUserListCollectionChanged;
                users.Clear();
            }
            sys?.Dispose();
            all?.Dispose();

            bases = null;
            users = null;
            all = null;
            sys = null;
        }

        /// <summary>
        /// 親プロジェクトを取得または設定します。
        /// </summary>
        public Project Parent { get { return parent; } set { _SetParent(value); } }

        IProject IValElemSystem.Parent { get { return Parent; } }

        /// <summary>
        /// 全項目を取得します。
        /// </summary>
        public ValElemList_All All { get { return all; } }

        IValElemList IValElemSystem.All { get { return All; } }

        /// <summary>
        /// システム項目を取得します。
        /// </summary>
        public ValElemList_System Sys { get { return sys; } }

        IValElemList IValElemSystem.Sys { get { return Sys; } }

        /// <summary>
        /// 標準項目のリストを取得します。
        /// </summary>
        public System.Collections.Generic.IList<ValElemList_Base> Bases { get { return bases; } }

        /// <summary>
        /// ユーザ項目のリストを取得します。
        /// </summary>
        public System.Collections.Generic.IList<ValElemList_User> Users { get { return users; } }

        /// <summary>
        /// Counts only base and user lists; All and Sys are not part of the index space.
        /// </summary>
        public int Count { get { return bases.Count() + users.Count(); } }
        /// <summary>
        /// Bases come first, then users: with 3 base lists and 2 user lists, ids 0 to 2 return
        /// bases, 3 returns users[0], 4 returns users[1], and 5 returns null.
        /// </summary>
        public IValElemList this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                    return null;
                if (id < bases.Count())
                    return bases[id];
                return users[id - bases.Count()];
            }
        }
        int IValElemSystem.BaseCount { get { return bases.Count(); } }
        int IValElemSystem.UserCount { get { return users.Count(); } }
        IValElemList IValElemSystem.GetBase(int id)
        {
            if (id < 0 || id >= bases.Count())
                return null;
            return bases[id];
        }
        IValElemList IValElemSystem.GetUser(int id)
        {
            if (id < 0 || id >= users.Count())
                return null;
            return users[id];
        }
        /// <summary>
        /// Returns the first base list whose base type matches by E, or null when none does.
        /// </summary>
        IValElemList IValElemSystem.GetBase(IValBaseType bas)
        {
            return this.Bases.FirstOrDefault(lb => lb.Bas.E.Equals(bas.E));
        }

        /// <summary>
        /// Returned as IDisposable so callers can scope the freeze with a using block, as ShowAll
        /// does.
        /// </summary>
        IDisposable IValElemSystem.Frozener()
        {
            return new Frozener(this);
        }

        protected void _SetParent(Project value)
        {
            parent = value;
            IvProp("Parent");
        }

        /// <summary>
        /// Does nothing without a parent. Otherwise it rebuilds one base list for each non-constant
        /// type, in ValBaseType.List order, plus one default user list, then raises a Reset.
        /// Clearing users raises a Reset that makes OnUserListCollectionChanged call
        /// IvUnrealizeLabelClearUsers.
        /// </summary>
        protected void Initialize()
        {
            if (parent == null) return;
            bases.Clear();
            users.Clear();
            foreach (var bas in ValBaseType.List.Where(bas => !bas.IsConst))
            {
                var b = new ValElemList_Base(this, parent.VS, bas);
                bases.Add(b);
            }
            var user = new ValElemList_User(this, parent.VS);
            users.Add(user);

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// 現在参照されている値情報を標準リストの項目に統合し表示範囲を拡張します。
        /// </summary>
        public void UpdateBases()
        {
            // Calls Update on each base list in list order.
            foreach (var b in bases)
            {
                b.Update();
            }
        }

        /// <summary>
        /// ユーザ項目のリストを作成します。
        /// </summary>
        public IValElemList Create()
        {
            // The default name is made unique among the existing user list names before the list
            // is added, and the Add notification is raised after it is in users.
            var v = new ValElemList_User(this, parent.VS);
            v.Name = users.GetUniqueName(v.Name, _list => _list.Name);
            users.Add(v);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, v));
            return v;
        }
        /// <summary>
        /// ユーザ項目のリストを作成します。
        /// </summary>
        /// <param name="name"> 項目名を指定します。 </param>
        public IValElemList Create(string name)
        {
            var v = new ValElemList_User(this, parent.VS);
            // A null or empty name falls back to the resource default name from the constructor.
            if (string.IsNullOrEmpty(name))
                name = v.Name;
            v.Name = users.GetUniqueName(name, _list => _list.Name);
            users.Add(v);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, v));
            return v;
        }
        /// <summary>
        /// ユーザ項目のリストを削除します。
        /// </summary>
        /// <param name="list"> 削除するリストを指定します。 </param>
        public void Remove(IValElemList list)
        {
            // Only user lists can be removed; any other list is ignored. Removing the list makes
            // OnUserListCollectionChanged unregister its unrealized items.
            if (!(list is ValElemList_User)) return;
            users.Remove((ValElemList_User)list);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, list));
        }

        /// <summary>
        /// Inside a freeze, calls GetInfo on the value system for every index of each variable base
        /// type, over the inclusive ranges Start to End and EStart to EEnd. The returned infos are
        /// discarded, so the loops run only for what GetInfo does inside the value system. For
        /// example, Start 0 and End 99 give 100 calls, and EStart above EEnd gives none.
        /// </summary>
        public void ShowAll()
        {
            var vs = parent?.VS;
            if (vs == null) return;
            using (((IValElemSystem)this).Frozener())
            {
                foreach (var bas in ValBaseType.ListVar)
                {
                    // Locals and arguments have no addresses to list and are skipped.
                    if (bas.E == Enum_IValBaseType.LB || bas.E == Enum_IValBaseType.LW ||
                        bas.E == Enum_IValBaseType.LD || bas.E == Enum_IValBaseType.LF ||
                        bas.E == Enum_IValBaseType.ARG)
                    {
                        continue;
                    }
                    for (int index = bas.Start; index <= bas.End; index++)
                    {
                        vs.GetInfo(bas, index);
                    }
                    for (int index = bas.EStart; index <= bas.EEnd; index++)
                    {
                        vs.GetInfo(bas, index);
                    }
                }
            }
        }

        /// <summary>
        /// ヘッダ情報に保存します。フォーマットの更新に対応していません。リスト配下のオブジェクトを保存します。
        /// </summary>
        /// <param name="header"> ヘッダ情報を受け下ろす対象。 </param>
        public void Save(ValElemSystemHeader header)
        {
            // Progress is counted only when the project's Progress is a FormattedFileSaveProgress,
            // rising by one per saved user list. Only user lists are written, not the base, all or
            // system lists.
            Progresses.FormattedFileSaveProgress p = null;
            if (this.Parent.Progress is Progresses.FormattedFileSaveProgress)
            {
                p = (Progresses.FormattedFileSaveProgress)this.Parent.Progress;
            }
            var children = users.Select(user => FileFormat.AllocHeader(FileHeaderTypes.ValElemList)).ToArray();

            header.dwChildrenCount = users.Count();
            // When there are no user lists, -1 marks that there is no first child header.
            header.lpChildren = children.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < users.Count(); i++)
            {
                var user = users[i];
                var sub = (ValElemListHeader)children[i].Header;
                user.Save(sub);
                if (p != null)
                    p.Saved++;
            }
        }
        /// <summary>
        /// Adds new user lists until their number reaches the header count but never removes any,
        /// so lists beyond that count keep their content. Each list is then loaded from a
        /// contiguous run of list headers, and a Reset is raised at the end.
        /// </summary>
        public void Load(ValElemSystemHeader header)
        {
            while (users.Count() < header.dwChildrenCount)
            {
                var user = new ValElemList_User(this, parent.VS);
                users.Add(user);
            }
            int lpsub = header.lpChildren;
            for (int i = 0; i < header.dwChildrenCount; i++)
            {
                var user = users[i];
                var sub = (ValElemListHeader)FileFormat.GetHeader(lpsub, FileHeaderTypes.ValElemList);
                user.Load(sub);
                lpsub += sub.HeaderSize;
            }
            IvCollectionReset();
        }

        // INotifyPropertyChanged
        
        /// <summary> UIへの通知用イベント。 </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// ユーザリストがコレクションの変更を通知したときの動作を規定します。
        /// </summary>
        private void OnUserListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                parent.VS.IvUnrealizeLabelClearUsers();
                foreach (var list in users)
                {
                    foreach (ValElemItem newItem in list.Items)
                    {
                        if (!newItem.IsRealized)
                            parent.VS.IvUnrealizedLabel1(newItem);
                    }
                }
                return;
            }
            if (e.OldItems != null)
            {
                foreach (ValElemList_User oldUser in e.OldItems)
                {
                    foreach (ValElemItem oldItem in oldUser.Items)
                    {
                        if (!oldItem.IsRealized)
                            parent.VS.IvUnrealizedLabel0(oldItem);
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (ValElemList_User newUser in e.NewItems)
                {
                    foreach (ValElemItem newItem in newUser.Items)
                    {
                        if (!newItem.IsRealized)
                            parent.VS.IvUnrealizedLabel1(newItem);
                    }
                }
            }
        }

        /// <summary> プロパティの変更をUIに通知します。 </summary>
        /// <param name="name"> プロパティ名を指定します。 </param>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// 項目名や備考の表記言語を更新します。
        /// </summary>
        public void IvLang()
        {
            // Renames only empty user lists, to the localized default name T with a suffix when
            // needed, checking each candidate against the lists before it. For example, with
            // [empty, a list named "T_1", empty], the first becomes "T" and n becomes 1. The third
            // tries "T_1", collides and becomes "T_2", and n becomes 3.
            int n = 0;
            foreach (var user in this.users)
            {
                if (user.Count <= 0)
                {
                    string name = Draverio.Common.Properties.Resources.NewTable;
                    if (n > 0)
                        name = string.Format("{0}_{1}", name, n);
                    do
                    {
                        bool decline = false;
                        foreach (var user2 in this.users)
                        {
                            // Only lists earlier in the order are compared, so the loop stops on
                            // reaching the list being renamed.
                            if (user2 == user) break;
                            if (user2.Name.Equals(name))
                                decline = true;
                            if (decline)
                                break;
                        }
                        if (!decline) break;
                        name = string.Format("{0}_{1}", Draverio.Common.Properties.Resources.NewTable, ++n);
                    } while (true);
                    user.Name = name;
                    n++;
                }
            }
        }


        /// <summary>
        /// Raises a Reset on the container's CollectionChanged through App.MW.DispatcherInvoke.
        /// </summary>
        public void IvCollectionReset()
        {
            App.MW.DispatcherInvoke(() =>
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            });
        }
    }
}
