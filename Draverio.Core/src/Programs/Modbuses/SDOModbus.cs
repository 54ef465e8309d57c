/*
 * Represents one SDO Modbus table: a name, a KeyId, an optional MD5 password and an ordered list
 * of SDOModbusItem. Add and Insert hold the list to at most 255 items. Each property setter raises
 * PropertyChanging before the store and PropertyChanged after it, and each list change renumbers
 * every item's ID before it is passed on as CollectionChanged. The table is written either to a
 * BinaryWriter (name and items only) or to a file header that also carries KeyId and the password
 * fields. Find checks each item against a search task, and Compare pairs this table with the one
 * holding the same KeyId in the comparison project.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Compares;
using Draverio.Common.Files;
using Draverio.Common.Mains.Finds;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Properties;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Progresses;

namespace Draverio.Core.Programs.Modbuses
{
    public class SDOModbus : ISDOModbus
    {
        private SDOModbusSystem parent;
        private LadNet virtualnet;

        private ObservableCollection<SDOModbusItem> children;

        private string name;
        /// <summary>
        /// Matched against tables in the comparison project by Compare, and kept unique among the
        /// parent's tables when loading from a header.
        /// </summary>
        private int keyid;

        private bool usepassword;
        private MD5String password = new MD5String();

        #region 构造析构
        public SDOModbus(SDOModbusSystem _parent)
        {
            Parent = _parent;

            children = new ObservableCollection<SDOModbusItem>();
            // Built from the parent's virtual ladder; with a null parent the net gets null.
            virtualnet = new LadNet((Lad)Parent?.Virtual);

            name = "新Modbus表格";

            // Hooked after the list exists; Clear hooks it again if Dispose has dropped the list.
            children.CollectionChanged += OnChildrenCollectionChangd;
        }
        #endregion

        #region 成员变量属性
        public SDOModbusSystem Parent { get => parent; set => _SetParent(value); }
        ISDOModbusSystem ISDOModbus.Parent => Parent;
        public ILadNet Virtual => virtualnet;
        public IList<SDOModbusItem> Children => children;

        public string Name { get => name; set => _SetName(value); }

        public int KeyId { get => keyid; set => _SetKeyId(value); }

        public bool UsePassword { get => usepassword; set => _SetUsePassword(value); }
        public MD5String Password { get => password; set => _SetPassword(value); }
        #endregion

        #region 常用参数属性
        public int Count => children.Count();
        public bool IsReadOnly => false;
        public ISDOModbusItem this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                    return null;
                return children[id];
            }
            set
            {
                // An out-of-range id is ignored without error. A valid set raises a Replace
                // change, which renumbers IDs.
                if (id >= 0 && id < Count)
                    children[id] = (SDOModbusItem)value;
            }
        }
        #endregion

        #region API
        public int IndexOf(ISDOModbusItem item)
        {
            return children.IndexOf((SDOModbusItem)item);
        }
        public void Insert(int index, ISDOModbusItem item)
        {
            // Once the table already holds 255 items, the call returns without adding anything or
            // signalling; Add does the same.
            if (children.Count() >= 255)
                return;
            children.Insert(index, (SDOModbusItem)item);
        }
        public void RemoveAt(int index)
        {
            children.RemoveAt(index);
        }
        public void Add(ISDOModbusItem item)
        {
            if (children.Count() >= 255)
                return;
            children.Add((SDOModbusItem)item);
        }
        public bool Contains(ISDOModbusItem item)
        {
            return children.Contains((SDOModbusItem)item);
        }
        public void CopyTo(ISDOModbusItem[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
            {
                // Stops copying when the array is full instead of throwing, so a short array gets
                // a prefix of the items.
                if (arrayIndex >= array.Length)
                    return;
                array[arrayIndex++] = this[i];
            }
        }
        public bool Remove(ISDOModbusItem item)
        {
            return children.Remove((SDOModbusItem)item);
        }
        public IEnumerator<ISDOModbusItem> GetEnumerator()
        {
            return children.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return children.GetEnumerator();
        }
        #endregion

        #region 成员函数
        protected void _SetParent(SDOModbusSystem value)
        {
            // Both events fire even when the new value equals the old one; the other setters
            // follow the same pattern.
            IvProp0(nameof(Parent));

            parent = value;

            IvProp1(nameof(Parent));
        }
        protected void _SetName(string value)
        {
            IvProp0(nameof(Name));

            name = value;

            IvProp1(nameof(Name));
        }
        protected void _SetKeyId(int value)
        {
            IvProp0(nameof(KeyId));

            keyid = value;

            IvProp1(nameof(KeyId));
        }
        protected void _SetUsePassword(bool value)
        {
            IvProp0(nameof(UsePassword));

            usepassword = value;

            IvProp1(nameof(UsePassword));
        }
        protected void _SetPassword(MD5String value)
        {
            IvProp0(nameof(Password));

            password = value;

            IvProp1(nameof(Password));
        }
        public void Clear()
        {
            // Clearing a live list raises a Reset through the relay, and IvReset below raises a
            // second one, so listeners see two Resets.
            children?.Clear();

            if (children == null)
            {
                children = new ObservableCollection<SDOModbusItem>();
                children.CollectionChanged += OnChildrenCollectionChangd;
            }

            IvReset();
        }
        #endregion

        #region 工程文件读写
        public void Save(XElement xe)
        {

        }
        public void Load(XElement xe)
        {

        }
        public void Save(BinaryWriter bw)
        {
            // Only the name and the items go into this format; KeyId, UsePassword and Password are
            // left out.
            bw.WriteSizedString(Name);
            bw.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                Children[i].Save(bw);
            }
        }
        public void Load(BinaryReader br)
        {
            Clear();

            Name = br.ReadSizedString();
            var count = br.ReadInt32();
            // Items are read back as many times as the saved Int32 count says and appended in
            // order; IDs follow from the collection handler.
            while (count-- > 0)
            {
                var item = new SDOModbusItem(this);
                item.Load(br);
                children.Add(item);
            }
        }
        public void Save(SDOModbusHeader header)
        {
            // All item headers are allocated first. Load walks from lpItem by each header's
            // HeaderSize, so the items come back in list order.
            var fields = children.Select(c => FileFormat.AllocHeader(FileHeaderTypes.SDOModbus_SDOModbusItem, -1)).ToArray();

            FileFormat.AllocHeaderString(header, 0, Name);
            // String slot 0 holds the name and slot 1 the password's text form; Load reads them
            // through spName and spPassword.
            FileFormat.AllocHeaderString(header, 1, Password.ToString());

            header.dwKeyId = KeyId;
            header.dwUsePassword = UsePassword ? 1 : 0;

            header.dwItemCount = Count;
            // -1 marks an empty table; dwItemCount is then 0, so Load reads no items.
            header.lpItem = Count > 0 ? fields[0].LPHeader : -1;

            for (int i = 0; i < Count; i++)
            {
                var item = children[i];

                var itemheader = (SDOModbusItemHeader)(fields[i].Header);

                item.Save(itemheader);
            }
        }
        public void Load(SDOModbusHeader header)
        {
            Clear();
            Name = FileFormat.GetString(header.spName);
            Password = MD5String.Parse(FileFormat.GetString(header.spPassword));

            // Only exactly 1 turns the password on; any other stored value reads as off.
            UsePassword = header.dwUsePassword == 1;
            KeyId = header.dwKeyId;

            var lpitem = header.lpItem;

            for (int i = 0; i < header.dwItemCount; i++)
            {
                var itemheader = (SDOModbusItemHeader)FileFormat.GetHeader(lpitem, FileHeaderTypes.SDOModbus_SDOModbusItem);

                var item = new SDOModbusItem(this);

                item.Load(itemheader);

                children.Add(item);

                lpitem += itemheader.HeaderSize;
            }

            // If a table in the parent's list already has this KeyId, new ones are drawn from a
            // Random seeded by the name's hash. The field is written directly, so no property
            // events fire for this change.
            var random = new Random(name.GetHashCode());
            while (parent.Children.Any(child => child.KeyId == keyid))
                keyid = random.Next();
        }
        #endregion

        #region 工程查找
        public void Find(IFindTask task)
        {
            try
            {
                // The progress is read from the owning project before the task checks. Any
                // exception in the method ends up in the message box below instead of propagating.
                var progress = parent.Parent.Progress as FindProgress;

                //-- task空 ------------------------------------------------
                if (task == null)
                    return;

                //-- 查找公式空 --------------------------------------------
                var format = task.Format;
                if (format == null)
                    return;

                //-- 查找 --------------------------------------------------
                for (int i = 0; i < children.Count(); i++)
                {
                    var item = children[i];
                    var vitem = item.Virtual;
                    // Each item is tested through its Virtual element, but the real item is the
                    // one reported.
                    if (format.Assert(vitem))
                        task.Report(item);

                    //-- 进度有空 ----------------------------------------
                    if (progress != null)
                        progress.Finished++;
                }
            }
            catch (Exception ex)
            {
                MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 工程比较
        public void Compare()
        {
            try
            {
                var progress = MC.Pro.Progress as CompareProgress;
                var comparer = MC.ProComparer;
                var cmppro = MC.CmpPro;
                var cmpsystem = cmppro?.SDOModbus;

                ISDOModbus cmpchild = null;
                if (cmpsystem != null)
                    for (int i = 0; i < cmpsystem.Count; i++)
                    {
                        // The scan stops at the first comparison table whose KeyId equals this
                        // one. When none matches, no comparison is run.
                        var child = cmpsystem[i];
                        var childkeyid = child.KeyId;
                        if (childkeyid.Equals(keyid))
                            cmpchild = child;
                        if (cmpchild != null)
                            break;
                    }

                if (comparer != null && cmppro != null && cmpchild != null)
                    comparer.Compare(this, cmpchild);

                // Advanced even when no matching table was found or compared.
                if (progress != null)
                    progress.SDOModbusFinished++;
            }
            catch (Exception ex)
            {
                MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 事件
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        protected void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        protected void IvReset()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        #endregion

        #region 事件处理
        private void OnChildrenCollectionChangd(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every change renumbers each item's ID to its current position, for example after
            // removing index 1 of three items the former index 2 becomes ID 1. This runs before
            // listeners are notified, so they see the new IDs.
            for (int i = 0; i < children.Count; i++)
                children[i].ID = i;

            CollectionChanged?.Invoke(this, e);
        }
        #endregion

        #region IDisposable成员
        public void Dispose()
        {
            // Setting Parent raises the property events before the children are torn down.
            Parent = null;

            if (children != null)
            {
                foreach (var child in children)
                    child.Dispose();

                // Unhooked before the Clear below, so disposing sends no collection event.
                children.CollectionChanged -= OnChildrenCollectionChangd;
            }

            children?.Clear();

            virtualnet?.Dispose();

            children = null;
            virtualnet = null;
        }
        #endregion

        #region 命令
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
