/*
 * Holds the local bus settings of a ProjectMC: three serial ports numbered 0 to 2, one EtherNet
 * config, one EtherCat config and a cycle time, with each child created with this object as its
 * parent. Setting Parent or CycleTime raises PropertyChanged. Custom serialization writes only the
 * five child configs. The deserialization constructor just keeps the SerializationInfo, and
 * OnDeserialized must be called afterwards to read the children back and relink them. Dispose
 * releases the children and drops every reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Draverio.Common;
using Draverio.Common.MotionControls.Bus;

namespace Draverio.Core.MotionControls.Bus
{
    [Serializable]
    public class LocalBusConfig : ILocalBusConfig, INotifyPropertyChanged, IDisposable, ISerializable
    {
        /// <summary>
        /// Not serialized, so after deserialization it stays null until Parent is set.
        /// </summary>
        private ProjectMC parent;
        private SerialPortConfig sp0;
        private SerialPortConfig sp1;
        private SerialPortConfig sp2;
        private EtherNetConfig ethernet;
        private EtherCatConfig ethercat;
        /// <summary>
        /// Not written by GetObjectData, so a deserialized instance reads 0 until CycleTime is set.
        /// </summary>
        private int cycletime;

        public LocalBusConfig(ProjectMC _parent)
        {
            parent = _parent;
            // The index passed to each SerialPortConfig matches its slot: sp0 gets 0, sp1 gets 1
            // and sp2 gets 2.
            sp0 = new SerialPortConfig(this, 0);
            sp1 = new SerialPortConfig(this, 1);
            sp2 = new SerialPortConfig(this, 2);
            ethernet = new EtherNetConfig(this);
            ethercat = new EtherCatConfig(this);

        }

        /// <summary>
        /// The null-conditional calls let Dispose run on an instance whose OnDeserialized was never
        /// called, where the children are still null; afterwards every child getter returns null.
        /// </summary>
        public void Dispose()
        {
            sp0?.Dispose();
            sp1?.Dispose();
            sp2?.Dispose();
            ethernet?.Dispose();
            ethercat?.Dispose();

            sp0 = null;
            sp1 = null;
            sp2 = null;
            ethernet = null;
            ethercat = null;
            parent = null;
        }

        public ProjectMC Parent {
            get { return parent; }
            set
            {
                parent = value;
                IvProp("Parent");
            }
        }
        IProjectMC ILocalBusConfig.Parent { get { return Parent; } }

        public SerialPortConfig SP0
        {
            get { return sp0; }
        }
        ISerialPortConfig ILocalBusConfig.SP0 { get { return SP0; } }
        public SerialPortConfig SP1
        {
            get { return sp1; }
        }
        ISerialPortConfig ILocalBusConfig.SP1 { get { return SP1; } }
        public SerialPortConfig SP2
        {
            get { return sp2; }
        }
        ISerialPortConfig ILocalBusConfig.SP2 { get { return SP2; } }

        public EtherNetConfig EtherNet
        {
            get { return ethernet; }
        }
        IEtherNetConfig ILocalBusConfig.EtherNet { get { return EtherNet; } }

        public EtherCatConfig EtherCat
        {
            get { return ethercat; }
        }
        IEtherCatConfig ILocalBusConfig.EtherCat { get { return EtherCat; } }

        public int CycleTime
        {
            get { return cycletime; }
            set { _SetCycleTime(value); }
        }
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        protected void _SetCycleTime(int value)
        {
            cycletime = value;
            IvProp("CycleTime");
        }

        /// <summary>
        /// Each child gets Parent set before its own OnDeserialized runs. Clearing _info at the end
        /// makes any repeat call return at once, and an instance built by the public constructor
        /// has no _info, so for it the call does nothing.
        /// </summary>
        public void OnDeserialized()
        {
            if (_info == null) return;
            sp0 = _info.GetValue("Serialport0", typeof(SerialPortConfig)) as SerialPortConfig;
            sp0.Parent = this;
            sp0.OnDeserialized();
            sp1 = _info.GetValue("Serialport1", typeof(SerialPortConfig)) as SerialPortConfig;
            sp1.Parent = this;
            sp1.OnDeserialized();
            sp2 = _info.GetValue("Serialport2", typeof(SerialPortConfig)) as SerialPortConfig;
            sp2.Parent = this;
            sp2.OnDeserialized();
            ethernet = _info.GetValue("EtherNet", typeof(EtherNetConfig)) as EtherNetConfig;
            ethernet.Parent = this;
            ethernet.OnDeserialized();
            ethercat = _info.GetValue("EtherCat", typeof(EtherCatConfig)) as EtherCatConfig;
            ethercat.Parent = this;
            ethercat.OnDeserialized();
            _info = null;

        }

        #region シリアライズ関係

        [NonSerialized]
        private SerializationInfo _info;

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected LocalBusConfig(SerializationInfo info, StreamingContext context)
        {
            // Only stores info, so until OnDeserialized runs all five child fields are null.
            _info = info;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These five keys must match the names read back in OnDeserialized.
            info.AddValue("Serialport0", sp0);
            info.AddValue("Serialport1", sp1);
            info.AddValue("Serialport2", sp2);
            info.AddValue("EtherNet", ethernet);
            info.AddValue("EtherCat", ethercat);
        }

        #endregion

        #region プロパティ変更通知

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string propname)
        {
            // Returns when nothing subscribes, since invoking a null event would throw.
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propname));
        }

        #endregion
    }
}
