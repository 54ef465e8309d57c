/*
 * Base of every hardware-configuration module. It keeps the owning HardwareConfig and a module
 * number, exposes the model type and its group, and raises PropertyChanged. Only the number is
 * saved. Loading keeps the info in the serialization constructor and reads the number in
 * OnDeserialized. Derived modules extend that step: they copy the info, let this level read the
 * number and clear the field, then read their own values from the copy.
 */
using Draverio.Common.MotionControls.Hardwares;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares
{
    /// <summary>
    /// ハードウェアコンフィグのモジュール。番号は装置のモジュール位置です。
    /// </summary>
    [Serializable]
    public abstract class BaseIO : IBaseIO, ISerializable
    {
        protected HardwareConfig parent;
        protected int id;

        public BaseIO(HardwareConfig _parent, int _id)
        {
            parent = _parent;
            id = _id;
        }

        public virtual void Dispose()
        {
        }

        /// <summary>逆シリアル化の後、コンフィグが設定します。</summary>
        public HardwareConfig Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        IHardwareConfig IBaseIO.Parent { get { return parent; } }

        public abstract IIOModelType Type { get; }

        /// <summary>
        /// Null when Type is null; otherwise the group that Type reports.
        /// </summary>
        public IIOModelTypeGroup TypeGroup { get { return Type?.GetGroup(); } }

        public int ID { get { return id; } }

        public virtual bool IsLocal { get { return false; } }

        public abstract string Name { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }

        #region ISerializable

        /// <summary>
        /// Protected so that derived OnDeserialized overrides can test it and copy it before
        /// calling this level, which sets it to null.
        /// </summary>
        protected SerializationInfo _serialinfo;

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected BaseIO(SerializationInfo info, StreamingContext context)
        {
            // The values are applied in OnDeserialized, after the config has set Parent.
            _serialinfo = info;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ID", id);
        }

        public virtual void OnDeserialized()
        {
            if (_serialinfo == null) return;
            var info = _serialinfo;
            // Cleared before reading, so a second call returns early, and derived overrides that
            // test this field stop as well.
            _serialinfo = null;
            id = info.GetInt32("ID");
        }

        #endregion
    }
}
