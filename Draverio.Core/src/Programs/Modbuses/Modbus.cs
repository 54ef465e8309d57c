/*
 * Keeps one Modbus table, which is an ordered list of ModbusItem rows with a name, comment, key id
 * and password lock. It belongs to a ModbusSystem parent and is paired with a virtual ladder net
 * built from the parent's virtual ladder. The class is itself the item list: the indexer, Add,
 * Insert and the enumerators wrap an ObservableCollection, and each change to it renumbers every
 * item's ID to its position and is re-raised as this object's CollectionChanged. Each property
 * setter raises PropertyChanging before storing and PropertyChanged after. The table is written
 * and read in three forms: a length-prefixed binary stream, located file headers, and a
 * byte-counted project data stream. It also takes part in project-wide find and compare runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Collections.Specialized;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.Modbuses;
using Draverio.Core.STs;
using Draverio.Common.MessageBoxs;
using Draverio.Core.Progresses;
using Draverio.Common.Compares;
using System.Windows.Controls;
using Draverio.Common.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Modbuses
{
    /// <summary>
    /// 定义Modbus
    /// 每个Modbus里包含数条数据
    /// 
    /// 在CmAutoTask层面上，modbus作为一种拓展模块，一个modbus可被写进ladder
    /// </summary>
    public class Modbus : IModbus
    {
        #region Fields
        /// <summary>
        /// Written only through the Parent setter, so every change raises property events;
        /// Load(ModbusHeader) and Find dereference it and need it set.
        /// </summary>
        private ModbusSystem parent;
        /// <summary>
        /// Created once in the constructor from the parent's virtual ladder and disposed in
        /// Dispose; it is exposed read-only through Virtual.
        /// </summary>
        private LadNet virtualnet;
        /// <summary>
        /// Subscribed to OnChildrenCollectionChangd wherever it is created (constructor and Clear)
        /// and unsubscribed in Dispose, which then sets it to null.
        /// </summary>
        private ObservableCollection<ModbusItem> children;
        private string name;
        private string comment;

        /// <summary>
        /// Matched against the KeyId of tables in the compared project by Compare;
        /// Load(ModbusHeader) may overwrite this field directly, bypassing the property events.
        /// </summary>
        private int keyid;
        /// <summary>
        /// Read and written only through ModbusHeader_V3_0_20 headers; the binary and project data
        /// formats leave it untouched.
        /// </summary>
        private MD5String password = new MD5String();
        private bool usepassword;

        /// <summary>
        /// While true, every collection change reassigns all item IDs from 0 upward;
        /// Load(ModbusHeader) turns it off for its item loop and sets each ID itself.
        /// </summary>
        private bool _resetid = true;      //指示ID改变是否触发reset，初始始化为否即true
        #endregion

        #region Constructor
        /// <summary>
        /// 创建本结构-该构造包含了父节点
        /// </summary>
        /// <param name="_parent"></param>
        public Modbus( ModbusSystem _parent )
        {
            Parent = _parent;
            children = new ObservableCollection<ModbusItem>();
            // Parent is assigned first because the net is built from Parent?.Virtual; with a null
            // parent the net gets null.
            virtualnet = new LadNet((Lad)Parent?.Virtual);
            name = "新Modbus表格";
            comment = string.Empty;
            children.CollectionChanged += this.OnChildrenCollectionChangd;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Goes through the Parent setter, so subscribers still receive Parent change events
            // during disposal.
            Parent = null;
            if (children != null)
            {
                foreach (ModbusItem item in children)
                    item.Dispose();
                // The handler is removed before the Clear below, so disposal does not renumber IDs
                // or relay a Reset to this object's CollectionChanged subscribers.
                children.CollectionChanged -= this.OnChildrenCollectionChangd;
            }
            children?.Clear();
            virtualnet?.Dispose();
            children = null;
            virtualnet = null;
        }

        /// <summary>
        /// 返回当前的名称
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
        #endregion

        #region Properties
        /// <summary>
        /// 父结构的引用
        /// </summary>
        public ModbusSystem Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }

        /// <summary>
        /// 父结构的引用
        /// </summary>
        IModbusSystem IModbus.Parent
        {
            get { return Parent; }
        }

        /// <summary>
        /// modbus下的子虚网络引用，提供出来，系统可以监测modbus
        /// </summary>
        public ILadNet Virtual
        {
            get { return virtualnet; }
        }

        /// <summary>
        /// 此部分的包含的子节点项
        /// </summary>
        public IList<ModbusItem> Children
        {
            get { return children; }
        }

        /// <summary>
        /// 表名称
        /// 不做重复判定
        /// </summary>
        public string Name
        {
            get { return name; }
            set { _SetName(value); }
        }

        /// <summary>
        /// 表备注
        /// </summary>
        public string Comment
        {
            get { return comment; }
            set { _SetComment(value); }
        }

        /// <summary>
        /// KeyID 用于纯编译站时，自动比对信息的定位
        /// 即专用于在比对时搜寻另外的路线再比对的定位
        /// 
        /// baseline项目的ID/保存的项目的关键字
        /// </summary>
        public int KeyId
        {
            get { return keyid; }
            set { _SetKeyId(value); }
        }

        /// <summary>
        /// 是否开启了访问锁
        /// </summary>
        public bool UsePassword
        {
            get { return usepassword; }
            set { _SetUsePassword(value); }
        }

        /// <summary>
        /// 该修改段的访问密码
        /// </summary>
        public MD5String Password
        {
            get { return password; }
            set { _SetPassword(value); }
        }

        public int Count
        {
            get { return children.Count(); }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public IModbusItem this[int id]
        {
            // An out-of-range read returns null and an out-of-range write is ignored; a write
            // passing an IModbusItem that is not a ModbusItem throws InvalidCastException, and a
            // valid replace renumbers IDs through the change handler.
            get { return id < 0 || id >= Count ? null : children[id]; }
            set { if (id >= 0 && id < Count) children[id] = (ModbusItem)value; }
        }
        #endregion

        #region Methodss
        public int IndexOf(IModbusItem item)
        {
            return children.IndexOf((ModbusItem)item);
        }

        public void Insert(int index, IModbusItem item)
        {
            // Add and Insert silently ignore items once 255 are held, which keeps Count within the
            // single byte written by Save(ICommProjectData); the Children list and the Load
            // methods add without this check.
            if (children.Count() >= 255)
                return;
            children.Insert(index, (ModbusItem)item);
        }

        public void RemoveAt(int index)
        {
            // No bounds check here, so a bad index throws from the collection; after removal the
            // handler renumbers, e.g. removing index 1 of four items leaves IDs 0, 1, 2.
            children.RemoveAt(index);
        }

        public void Add(IModbusItem item)
        {
            if (children.Count() >= 255)
                return;
            children.Add((ModbusItem)item);
        }

        public bool Contains(IModbusItem item)
        {
            return children.Contains((ModbusItem)item);
        }

        public void CopyTo(IModbusItem[] array, int arrayIndex)
        {
            // Copies items in order and stops once the array is full instead of throwing, so a
            // short array receives only the leading items.
            for (int i = 0; i < Count; i++)
            {
                if (arrayIndex >= array.Length) return;
                array[arrayIndex++] = this[i];
            }
        }

        public bool Remove(IModbusItem item)
        {
            return children.Remove((ModbusItem)item);
        }

        public IEnumerator<IModbusItem> GetEnumerator()
        {
            return children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return children.GetEnumerator();
        }
        #endregion

        #region 虚属性操作
        protected void _SetParent( ModbusSystem value )
        {
            // Every _Set method follows this pattern and raises both events even when the new
            // value equals the old one.
            IvProp0("Parent");
            parent = value;
            IvProp1("Parent");
        }

        protected void _SetName( string value )
        {
            IvProp0("Name");
            name = value;
            IvProp1("Name");
        }

        protected void _SetComment( string value )
        {
            IvProp0("Comment");
            comment = value;
            IvProp1("Comment");
        }

        protected void _SetKeyId( int value )
        {
            IvProp0("KeyId");
            keyid = value;
            IvProp1("KeyId");
        }

        protected void _SetUsePassword( bool value )
        {
            IvProp0("UsePassword");
            usepassword = value;
            IvProp1("UsePassword");
        }

        protected void _SetPassword( MD5String value )
        {
            IvProp0("Password");
            password = value;
            IvProp1("Password");
        }
        #endregion

        #region 表属性操作
        /// <summary>
        /// 清空内部的所有数据
        /// </summary>
        public void Clear()
        {
            // When the collection exists, its Clear is relayed as a Reset through the change
            // handler, and IvReset then raises a second Reset. When it is null (after Dispose), a
            // fresh subscribed collection is created so the table can be used again.
            children?.Clear();
            if ( children == null )
            {
                children = new ObservableCollection<ModbusItem>();
                children.CollectionChanged += this.OnChildrenCollectionChangd;
            }
            IvReset();
        }

        /// <summary>
        /// 设置旧项目的common兼容属性
        /// </summary>
        /// <param name="value"></param>
        public void UseOldModbus( bool value )
        {
            // Sets IsTriggerModEnable only on the items present now; items added later keep their
            // own value.
            if (children != null)
                foreach (ModbusItem modItem in children)
                    modItem.IsTriggerModEnable = value;
        }
        #endregion

        #region 本机访问操作
        /// <summary>
        /// 格式化保存
        /// </summary>
        /// <param name="xe"></param>
        public void Save( XElement xe )
        {

        }

        /// <summary>
        /// 格式化读取
        /// </summary>
        /// <param name="xe"></param>
        public void Load( XElement xe )
        {

        }
        #endregion

        #region 文件访问操作
        /// <summary>
        /// 二进制保存
        /// </summary>
        /// <param name="bw"></param>
        public void Save( BinaryWriter bw )
        {
            // Field order is Name, Comment, Int32 item count, then each item; Load(BinaryReader)
            // reads in the same order, so both must change together.
            bw.WriteSizedString(Name);
            bw.WriteSizedString(Comment);

            bw.Write(Count);
            for (int i = 0; i < Count; i++)
                Children[i].Save(bw);
        }

        /// <summary>
        /// 二进制读取
        /// </summary>
        public void Load( BinaryReader br )
        {
            // KeyId, UsePassword and Password are not part of this stream, so they keep whatever
            // values the table held before loading.
            Clear();
            Name = br.ReadSizedString();
            Comment = br.ReadSizedString();

            int n = br.ReadInt32();
            while (n-- > 0)
            {
                ModbusItem item = new ModbusItem(this);
                item.Load(br);
                // Sets the ID to the position the item is about to take; the change handler then
                // assigns the same value again after Add.
                item.ID = Count;
                children.Add(item);
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="header"></param>
        public void Save( ModbusHeader header )
        {
            // One item header is allocated per child before any string. Load(ModbusHeader) walks
            // from lpItem by each HeaderSize, so it relies on these headers lying next to each
            // other.
            LocatedFileHeader[] itemheader =
                children.Select(c => FileFormat.AllocHeader(FileHeaderTypes.Modbus_ModbusItem, -1)).ToArray();
            FileFormat.AllocHeaderString(header, 0, Name);
            FileFormat.AllocHeaderString(header, 1, Comment);
            header.dwItemCount = Count;
            // An empty table stores -1 as the first item pointer, and dwItemCount 0 keeps Load
            // from following it.
            header.lpItem = Count > 0 ? itemheader[0].LPHeader : -1;
            for (int i = 0; i < Count; i++)
            {
                ModbusItem item = children[i];
                ModbusItemHeader hItem = (ModbusItemHeader)itemheader[i].Header;
                item.Save(hItem);
            }

            // Only headers of the matching version types carry the key id and the password fields;
            // older header types store name, comment and items alone.
            if (header is ModbusHeader_Version_2_2_47)
                ((ModbusHeader_Version_2_2_47)header).dwKeyID = KeyId;
            if (header is ModbusHeader_V3_0_20)
            {
                ((ModbusHeader_V3_0_20)header).dwUsePassword = UsePassword ? 1 : 0;
                // String slots are fixed: 0 holds the name, 1 the comment and 2 the password text.
                FileFormat.AllocHeaderString(header, 2, Password.ToString());
            }
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="header"></param>
        public void Load( ModbusHeader header )
        {
            Clear();
            Name = FileFormat.GetString(header.spName);
            Comment = FileFormat.GetString(header.spBrief);
            // Turned off so that each Add does not renumber every item again; the loop assigns ID
            // = i itself, and the flag is restored before any later change.
            _resetid = false;

            int p_item = header.lpItem;
            for (int i = 0; i < header.dwItemCount; i++)
            {
                ModbusItemHeader item =
                    (ModbusItemHeader)FileFormat.GetHeader(p_item, FileHeaderTypes.Modbus_ModbusItem);
                ModbusItem item2 = new ModbusItem(this);
                item2.Load(item);
                item2.ID = i;
                children.Add(item2);
                // Moves to the next item header by the size of the one just read, e.g. headers of
                // 40 bytes starting at 100 are read at 100, 140, 180.
                p_item += item.HeaderSize;
            }

            _resetid = true;
            if (header is ModbusHeader_Version_2_2_47)
            {
                ModbusHeader_Version_2_2_47 h47 = (ModbusHeader_Version_2_2_47)header;
                KeyId = h47.dwKeyID;
            }
            if (header is ModbusHeader_V3_0_20)
            {
                ModbusHeader_V3_0_20 h3020 = (ModbusHeader_V3_0_20)header;
                // Only the stored value 1 turns the lock on; any other number leaves it off.
                UsePassword = h3020.dwUsePassword == 1;
                Password = MD5String.Parse(FileFormat.GetString(h3020.spPassword));
            }

            // While any table in the parent holds this key, new keys are drawn from a Random
            // seeded with the name's hash. The field is written directly, so no property events
            // report the new key.
            Random rdm = new Random(name.GetHashCode());
            while (parent.Children.Any(child => child.KeyId == keyid))
                keyid = rdm.Next();
        }

        /// <summary>
        /// 我的数据-按个数写入-谨慎使用CmAutoTask调试系统
        /// </summary>
        /// <param name="data"></param>
        public void Save( ICommProjectData data )
        {
            // The count is cast to a byte, which holds up to 255; each item then writes itself in
            // list order.
            data.WriteByte((byte)Count);
            foreach (ModbusItem item in children)
                item.Save(data);
        }

        /// <summary>
        /// 我的数据-按个数读取-谨慎使用CmAutoTask调试系统
        /// </summary>
        /// <param name="data"></param>
        public void Load( ICommProjectData data )
        {
            // Items are read without explicit IDs; the change handler numbers them 0 upward as
            // each is added.
            int n = data.ReadByte();
            Clear();
            while (n-- > 0)
            {
                ModbusItem item = new ModbusItem(this);
                item.Load(data);
                children.Add(item);
            }

        }

        /// <summary>
        /// 根据查找条件 和 进度条 显示查到的
        /// </summary>
        /// <param name="task"></param>
        public void Find( IFindTask task )
        {
            try
            {
                // Taken from the grandparent before the null checks; without a FindProgress the
                // search still runs but reports no progress.
                FindProgress Pro = parent.Parent.Progress as FindProgress;
                if (task == null)
                    return;

                IFindFormat format = task.Format;
                if (format == null)
                    return;

                for (int i = 0; i < children.Count(); i++)
                {
                    ModbusItem item = children[i];
                    // Each item is tested through its virtual unit, and the progress counter
                    // advances for every item visited, whether it matched or not.
                    if (format.Assert(item.Virtual))
                        task.Report(item);
                    if (Pro != null)
                        Pro.Finished++;
                }
            }
            catch (Exception err)
            {
                // Any exception ends the search of this table and is shown to the user as an error
                // message, not rethrown.
                App.MW.ShowUnder(err.Message, Enum_MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 将自身/在其他项目中的同线路 做比较 
        /// </summary>
        public void Compare()
        {
            try
            {
                // The progress, comparer and compared project all come from App.MC; any of them
                // may be absent.
                CompareProgress Pro = App.MC.Pro.Progress as CompareProgress;
                IProjectComparer Comparer = App.MC.ProComparer;
                IModbusSystem modbuses = App.MC.CmpPro?.Modbus;
                IModbus other = null;
                
                if (modbuses != null)
                    for (int i = 0; i < modbuses.Count; i++)
                    {
                        // Picks the first table in the compared project whose KeyId equals this
                        // table's key, then stops searching.
                        IModbus othermodbus = ((IQList<IModbus>)modbuses)[i];
                        int oldid = othermodbus.KeyId;
                        if (oldid.Equals(keyid)) other = othermodbus;
                        if (other != null) break;
                    }

                // The comparison runs only when a comparer, a compared project and a matching
                // table all exist.
                if (Comparer != null && App.MC.CmpPro != null && other != null)
                    Comparer.Compare(this, other);

                // Counted for every table, including those with no match, so the progress total
                // reaches all tables.
                if (Pro != null)
                    Pro.ModbusFinished++;
            }
            catch (Exception err)
            {
                App.MW.ShowUnder(err.Message, Enum_MessageBoxIcon.Error);
            }
        }
        #endregion

        #region IvEvent
        /// <summary>
        /// 属性改变事件
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// 属性改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 项目集合改变事件
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        #region Event
        /// <summary>
        /// 属性改变事件
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp0( string name )
        {
            // Raised before the field changes, so handlers still read the old value.
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// 属性改变事件
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp1( string name )
        {
            // Raised after the field is stored, so handlers read the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 项目集合改变事件
        /// </summary>
        protected void IvReset()
        {
            // Sent with the Reset action, which tells listeners to rebuild their view of the whole
            // item list.
            CollectionChanged?.Invoke(
                this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        #endregion

        #region Events
        private void OnChildrenCollectionChangd( object sender, NotifyCollectionChangedEventArgs e )
        {
            // Reassigns IDs 0 to n-1 by position after every add, remove, move or replace, e.g.
            // inserting at index 0 of two items gives IDs 0, 1, 2 with the old items shifted up.
            if (_resetid)
            {
                int n = children.Count();
                for (int i = 0; i < n; i++)
                    children[i].ID = i;
            }
            // The collection's own event arguments are passed through unchanged, with this table
            // as the sender.
            CollectionChanged?.Invoke(this, e);
        }
        #endregion
    }
}
