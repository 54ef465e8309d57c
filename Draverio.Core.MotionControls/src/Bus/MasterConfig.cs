/*
 * Keeps the ordered list of slave configs under a master on the local bus and relays every change
 * of that list through the SlavesChanged event. Both constructors create the collection and hook
 * its CollectionChanged, because the deserialization constructor does not run the other one. The
 * slaves are serialized as a plain List. OnDeserialized runs the base class's step first and then
 * rebuilds the slaves, linking each one to the shared parent and to this master.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using Draverio.Common.MotionControls.Bus;

namespace Draverio.Core.MotionControls.Bus
{
    public class MasterConfig : ConfigBase, IMasterConfig
    {
        /// <summary>
        /// Starts with an empty handler, so raising it never meets a null delegate while no one
        /// subscribes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler SlavesChanged = (e, m) => { };

        private ObservableCollection<SlaveConfig> slaves;

        public MasterConfig(LocalBusConfig _parent) : base(_parent)
        {
            slaves = new ObservableCollection<SlaveConfig>();
            slaves.CollectionChanged += OnSlaveCollectionChanged;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Unhooks before clearing so that the Reset raised by Clear does not reach
            // SlavesChanged subscribers.
            slaves.CollectionChanged -= OnSlaveCollectionChanged;
            slaves.Clear();
        }

        public override bool IsMaster { get { return true; } }

        public IList<SlaveConfig> Slaves { get { return slaves; } }
        IEnumerable<ISlaveConfig> IMasterConfig.Slaves { get { return Slaves; } }

        public override void OnDeserialized()
        {
            base.OnDeserialized();
            if (_serialinfo == null) return;
            // The cast matches the List<SlaveConfig> that GetObjectData stores through ToList.
            var slavs = (List<SlaveConfig>)_serialinfo.GetValue("Slaves", typeof(List<SlaveConfig>));
            // Each Add below raises SlavesChanged, so subscribers see a Reset and then one Add per
            // restored slave.
            slaves.Clear();
            foreach(var s in slavs)
            {
                // Each slave is relinked to the same parent as this master and pointed back at it
                // before its own OnDeserialized runs.
                s.Parent = parent;
                s.Master = this;
                s.OnDeserialized();
                slaves.Add(s);
            }
        }

        #region シリアライズ関係

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected MasterConfig(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            slaves = new ObservableCollection<SlaveConfig>();
            slaves.CollectionChanged += OnSlaveCollectionChanged;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Slaves", slaves.ToList());
        }

        #endregion

        public void Add(ISlaveConfig slave)
        {
            slaves.Add(slave as SlaveConfig);
        }

        public void Remove(ISlaveConfig slave)
        {
            // A slave that is not in the list is ignored.
            slaves.Remove(slave as SlaveConfig);
        }

        public void Clear()
        {
            // The slaves leave the project: each gives its port assignment back to the project's
            // registry (taken through EtherCatSlave._SetMapped) and is disposed once the list, and
            // the tree through SlavesChanged, have let it go.
            var removed = slaves.ToList();
            slaves.Clear();
            foreach (var slave in removed)
            {
                parent?.Parent?.IOMA.ExchangeModel((slave as EtherCatSlave)?.Mapped, null);
                slave.Dispose();
            }
        }

        private void OnSlaveCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (SlavesChanged == null) return;
            SlavesChanged(this, e);
        }
    }
}
