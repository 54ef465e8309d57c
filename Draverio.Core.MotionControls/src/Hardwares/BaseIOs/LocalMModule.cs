/*
 * Local motion module (LocalM). Its ports are grouped per axis in LocalMProperties entries, each
 * with its own number, enable flag and port list. The module owns the entries: Dispose disposes
 * them, and saving writes the list under "Properties" before the base number. On loading, the
 * module's OnDeserialized restores the list, points each entry's Parent back to the module, and
 * then lets each entry read its own values and ports. That order matters, because an entry's
 * Parent is not saved.
 */
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.BaseIOs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares.BaseIOs
{
    /// <summary>
    /// 本体のモーションモジュール（LocalM）。端子は軸ごとの組（LocalMProperties）に分かれ、組ごとに有効・無効を切り替えます。
    /// </summary>
    [Serializable]
    public class LocalMModule : LocalModule, ILocalMModule
    {
        /// <summary>
        /// Entries are kept in the order they were added or loaded.
        /// </summary>
        protected List<LocalMProperties> properties = new List<LocalMProperties>();

        public LocalMModule(HardwareConfig _parent, int _id) : base(_parent, _id)
        {
        }

        public override void Dispose()
        {
            // Each entry disposes its ports and drops its Parent before the list is emptied.
            properties.ForEach(p => p.Dispose());
            properties.Clear();
            base.Dispose();
        }

        public override IIOModelType Type { get { return IOModelType.Get(Enum_IOModelType.LocalM); } }

        public override string GetTypeName() { return "LocalM"; }

        public IList<LocalMProperties> Properties { get { return properties; } }
        IEnumerable<ILocalMProperties> ILocalMModule.Properties { get { return properties; } }

        #region ISerializable

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalMModule(SerializationInfo info, StreamingContext context) : base(info, context) { }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Properties", properties, typeof(List<LocalMProperties>));
            base.GetObjectData(info, context);
        }

        public override void OnDeserialized()
        {
            if (_serialinfo == null) return;
            // The info is copied before base.OnDeserialized, which sets _serialinfo to null,
            // because the entries are read from it afterwards. A second call finds the field null
            // and returns.
            var info = _serialinfo;
            base.OnDeserialized();
            properties = (List<LocalMProperties>)info.GetValue("Properties", typeof(List<LocalMProperties>));
            // Parent is not saved with an entry, so it is set here before the entry's
            // OnDeserialized runs.
            properties.ForEach(p => { p.Parent = this; p.OnDeserialized(); });
        }

        #endregion
    }

    /// <summary>
    /// LocalM モジュールの軸ひとつ分の端子の組。
    /// </summary>
    [Serializable]
    public class LocalMProperties : ILocalMProperties, ISerializable
    {
        /// <summary>
        /// Owning module. It is not saved; LocalMModule.OnDeserialized sets it after loading, and
        /// Dispose sets it to null.
        /// </summary>
        private LocalMModule parent;
        private bool isenable;
        private int id;
        private List<HardwarePort> ports = new List<HardwarePort>();

        public LocalMProperties(LocalMModule _parent, int _id)
        {
            parent = _parent;
            id = _id;
        }

        public void Dispose()
        {
            ports.ForEach(p => p.Dispose());
            ports.Clear();
            parent = null;
        }

        public LocalMModule Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        ILocalMModule ILocalMProperties.Parent { get { return parent; } }

        public bool IsEnable
        {
            get { return isenable; }
            set { isenable = value; IvProp(nameof(IsEnable)); }
        }

        public int ID { get { return id; } }

        public IList<HardwarePort> Ports { get { return ports; } }
        IEnumerable<IHardwarePort> ILocalMProperties.Ports { get { return ports; } }

        #region ISerializable

        /// <summary>
        /// Kept from the serialization constructor until OnDeserialized reads it. Until then the
        /// entry's number is 0, it is disabled, and its port list is empty.
        /// </summary>
        private SerializationInfo _serialinfo;

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalMProperties(SerializationInfo info, StreamingContext context)
        {
            _serialinfo = info;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IsEnable", isenable);
            info.AddValue("ID", id);
            info.AddValue("Ports", ports, typeof(List<HardwarePort>));
        }

        public void OnDeserialized()
        {
            if (_serialinfo == null) return;
            var info = _serialinfo;
            // Cleared first so that a repeated call returns at the check. The loaded port list
            // then replaces the empty one, and each port reads its own saved values.
            _serialinfo = null;
            isenable = info.GetBoolean("IsEnable");
            id = info.GetInt32("ID");
            ports = (List<HardwarePort>)info.GetValue("Ports", typeof(List<HardwarePort>));
            ports.ForEach(p => p.OnDeserialized());
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }
}
