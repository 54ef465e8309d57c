/*
 * Base for bus configuration objects: it holds a parent LocalBusConfig, an enable flag and an
 * icon, and raises PropertyChanged through IvProp whenever any of them is set. Both constructors
 * call the virtual Initialize after their own setup, so subclasses put their defaults there. The
 * serialization constructor only keeps the SerializationInfo and leaves Parent null. GetObjectData
 * and OnDeserialized are empty hooks that subclasses override to write their own entries and later
 * read them back.
 */
using Draverio.Common.MotionControls.Bus;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Media;

namespace Draverio.Core.MotionControls.Bus
{
    [Serializable]
    public abstract class ConfigBase : IConfigBase, ISerializable, INotifyPropertyChanged, IDisposable
    {
        protected LocalBusConfig parent;
        protected bool isenable;
        protected SerializationInfo _serialinfo;

        #region Initialize
        public ConfigBase(LocalBusConfig _parent)
        {
            Parent = _parent;
            // Initialize runs after Parent is set, so overrides can read it; because it is
            // virtual, a derived override runs before the derived constructor body.
            Initialize();
        }

        public virtual void Dispose()
        {
            // Going through the setter means listeners receive a Parent change notification with
            // the new value null.
            Parent = null;
        }

        protected virtual void Initialize()
        {
        }
        #endregion

        #region IConfigBase
        public LocalBusConfig Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }
        ILocalBusConfig IConfigBase.Parent
        {
            get { return Parent; }
        }

        public virtual bool IsMaster
        {
            get { return false; }
        }

        public bool IsEnable
        {
            get { return isenable; }
            set { _SetIsEnable(value); }
        }

        public virtual IPortType PortType
        {
            // Defaults to the first entry of PortType.List, or null when that list is empty;
            // subclasses override it to report their own port.
            get { return global::Draverio.Core.MotionControls.Bus.PortType.List.FirstOrDefault(); }
        }

        private ImageSource icon;
        public ImageSource Icon
        {
            get { return icon; }
            set { _SetIcon(value); }
        }
        #endregion

        #region 对象通用代码。
        #region IvProp
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string propname)
        {
            // Setters call this on every assignment, even when the value does not change.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
        }
        #endregion

        #region set
        protected void _SetParent(LocalBusConfig value)
        {
            parent = value;
            IvProp("Parent");
        }
        protected void _SetIsEnable(bool value)
        {
            isenable = value;
            IvProp("IsEnable");
        }
        protected void _SetIcon(ImageSource value)
        {
            icon = value;
            IvProp("Icon");
        }
        #endregion
        #endregion

        #region Serializable
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected ConfigBase(SerializationInfo info, StreamingContext context)
        {
            // Parent is not restored here and stays null; the info is kept so derived code can
            // read it later.
            _serialinfo = info;
            Initialize();
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }

        public virtual void OnDeserialized()
        {

        }
        #endregion
    }
}
