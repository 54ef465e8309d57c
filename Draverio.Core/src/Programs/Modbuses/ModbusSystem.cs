/*
 * Keeps a project's ordered list of Modbus tables and the virtual ladder they share. Tables are
 * created, removed, cleared and disposed here. They are persisted either as a chain of file
 * headers hung off the ProjectHeader or as a byte stream for ICommProjectData, where each table
 * writes its own body. Every change to the list is passed on through this object's own
 * CollectionChanged event. IvLang rebuilds each item's trigger mode and handle code objects once
 * the UI language has changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Properties;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Progresses;

namespace Draverio.Core.Programs.Modbuses
{
    public class ModbusSystem : IModbusSystem
    {
        private Project parent;
        private Lad virtuallad;
        private ObservableCollection<Modbus> children;
        /// <summary>
        /// UI language recorded at construction or at the last IvLang refresh; IvLang compares
        /// against it.
        /// </summary>
        private int lang;

        public ModbusSystem(Project _parent)
        {
            Parent = _parent;

            virtuallad = new Lad(_parent, false);
            children = new ObservableCollection<Modbus>();
            // Wired here and again in Clear when the list is rebuilt, so list changes reach
            // CollectionChanged.
            children.CollectionChanged += OnChildrenChanged;

            lang = LS.Lang;
        }

        #region 成员变量属性
        public Project Parent { get => parent; set => _SetParent(value); }
        IProject IModbusSystem.Parent => Parent;
        public ILad Virtual => virtuallad;
        public IList<Modbus> Children => children;
        public IList<IModbusCode> HandleCodeList => ModbusCode.List;
        #endregion

        #region 常用参数属性
        public int Count => children.Count();
        public IModbus this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                    return null;
                // Out-of-range ids, negative ones included, give null rather than throwing.
                return children[id];
            }
        }
        #endregion

        #region 成员函数
        protected void _SetParent(Project value)
        {
            parent = value;
        }
        public void Clear()
        {
            // Each table is disposed before the list is emptied; the Clear below raises a Reset
            // that CollectionChanged passes on.
            children?.ToList().ForEach(c => c.Dispose());
            children?.Clear();

            // After Dispose the list is null, so Clear builds a new one and hooks it up again,
            // which makes the system usable again.
            if (children == null)
            {
                children = new ObservableCollection<Modbus>();
                children.CollectionChanged += OnChildrenChanged;
            }
        }
        public IModbus Create(string name, string comment)
        {
            var modbus = new Modbus(this);

            modbus.Name = name;

            // The new table starts with whatever KeyId its constructor gave it. While another
            // table holds the same KeyId, a Random seeded from the name's hash draws a
            // replacement.
            var random = new Random(name.GetHashCode());

            while (children.Any(child => child.KeyId == modbus.KeyId))
                modbus.KeyId = random.Next();

            modbus.Comment = comment;

            children.Add(modbus);

            return modbus;
        }
        public void Remove(IModbus modbus)
        {
            children.Remove((Modbus)modbus);
        }
        public void SelectedOldPlc(bool value)
        {
            foreach (var item in children)
                item.UseOldModbus(value);
        }

        public void Save(XElement xe)
        {

        }
        public void Load(XElement xe)
        {

        }
        public void Save(BinaryWriter bw)
        {

        }
        public void Load(BinaryReader br)
        {

        }

        public void Save(ProjectHeader header)
        {
            var progress = parent.Progress as FormattedFileSaveProgress;
            // Every table gets its header before any is written. Load steps from lpModbus by each
            // header's HeaderSize, so the tables are read back in this order.
            var fields = children.Select(m => FileFormat.AllocHeader(FileHeaderTypes.ModbusSystem_Modbus, -1)).ToArray();

            header.dwModbusCount = Count;
            // -1 marks an empty list; Load then runs zero times because the count is 0.
            header.lpModbus = Count > 0 ? fields[0].LPHeader : -1;

            for (int i = 0; i < Count; i++)
            {
                var modbus = children[i];

                var modbusheader = (ModbusHeader)(fields[i].Header);

                modbus.Save(modbusheader);

                if (progress != null)
                    progress.Saved++;
            }
        }
        public void Load(ProjectHeader header)
        {
            Clear();
            var lpmodbus = header.lpModbus;

            for (int i = 0; i < header.dwModbusCount; i++)
            {
                var modbusheader = (ModbusHeader)FileFormat.GetHeader(lpmodbus, FileHeaderTypes.ModbusSystem_Modbus);

                var modbus = new Modbus(this);

                modbus.Load(modbusheader);

                children.Add(modbus);

                lpmodbus += modbusheader.HeaderSize;
            }
        }
        public void Save(ICommProjectData data)
        {
            data.WriteByte(1);
            data.WriteInt(0);
            // The count and each index are written as single bytes, so they carry only up to 255
            // tables; 256 tables would write a count of 0.
            data.WriteByte((byte)Count);
            for (int i = 0; i < Count; i++)
            {
                var modbus = children[i];

                data.WriteByte((byte)i);
                modbus.Save(data);
            }
        }
        public void Load(ICommProjectData data)
        {
            data.Index = 4;         // 跳过地址等共和部分

            data.ReadByte();        // 序号
            data.ReadInt();         // 时间戳
            var count = data.ReadByte();
            while (Count < count) children.Add(new Modbus(this));
            while (Count > count) { children[Count - 1].Dispose(); children.RemoveAt(Count - 1); }
            for (int i = 0; i < count; i++)
            {
                data.ReadByte();    // 项目序号
                children[i].Load(data);
            }
        }
        #endregion

        #region 事件
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }
        #endregion

        #region API
        /// <summary>
        /// Runs only when LS.Lang differs from the stored language. Each item's TriggerMode and
        /// HandleCode are replaced by new instances built from the same enum value, and the stored
        /// language is then updated so the next call does nothing until the language changes again.
        /// </summary>
        public void IvLang()
        {
            if (lang != LS.Lang)
            {
                foreach (var modbus in children)
                    foreach (var item in modbus)
                    {
                        item.TriggerMode = new ModbusTriggerMode(item.TriggerMode.E);
                        item.HandleCode = new ModbusCode(item.HandleCode.E);
                    }
                lang = LS.Lang;
            }
        }
        #endregion

        #region IDisposable成员
        public void Dispose()
        {
            if (children != null)
            {
                foreach (var modbus in children)
                    modbus.Dispose();

                // The handler is unhooked before the Clear below, so disposing raises no Reset to
                // listeners.
                children.CollectionChanged -= OnChildrenChanged;
            }

            children?.Clear();
            virtuallad?.Dispose();

            // Parent, the ladder and the list are set to null last. A later Clear can rebuild the
            // list, but Virtual stays null.
            Parent = null;
            virtuallad = null;
            children = null;
        }
        #endregion

        #region 命令
        public override string ToString()
        {
            return Resources.ModbusSystem;
        }
        #endregion
    }
}
