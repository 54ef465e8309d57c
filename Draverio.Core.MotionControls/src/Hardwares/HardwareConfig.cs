/*
 * Holds the I/O modules of a motion-control project, builds them from the project's device
 * properties, and saves and restores them through .NET serialization. The public constructor fills
 * the list at once via InitializeModules. The serialization constructor only keeps the stored
 * data, and OnDeserialized must be called afterwards to rebuild the modules. Every change to the
 * list is passed on as ModulesChanged.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Hardwares
{
    [Serializable]
    public class HardwareConfig : Common.MotionControls.Hardwares.IHardwareConfig, ISerializable, IDisposable
    {
        private ProjectMC parent;
        private ObservableCollection<BaseIO> modules;
        private SerializationInfo _serialinfo;

        /// <summary>
        /// _parent and its own Parent must be non-null, because InitializeModules reads the device
        /// through them before this constructor returns.
        /// </summary>
        public HardwareConfig(ProjectMC _parent)
        {
            parent = _parent;
            modules = new ObservableCollection<BaseIO>();
            // The handler is attached before InitializeModules, so the first module adds already
            // raise ModulesChanged.
            modules.CollectionChanged += OnModulesCollectionChanged;

            InitializeModules();
        }

        public void Dispose()
        {
            parent = null;
            modules.CollectionChanged -= OnModulesCollectionChanged;
            modules.Dispose();
            modules.Clear();
        }

        /// <summary>
        /// Returns the same resource string for every instance, whatever modules it holds.
        /// </summary>
        public override string ToString()
        {
            return Common.Properties.Resources.MC_Hardware_Config;
        }


        public  ProjectMC Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
        /// <summary>
        /// The explicit interface members return the same parent and list, typed as the interface
        /// types.
        /// </summary>
        IProjectMC Common.MotionControls.Hardwares.IHardwareConfig.Parent
        {
            get
            {
                return Parent;
            }
        }

        
        public  IList<BaseIO> Modules
        {
            get
            {
                return modules;
            }
        }
        IEnumerable<Common.MotionControls.Hardwares.IBaseIO> Common.MotionControls.Hardwares.IHardwareConfig.Modules
        {
            get
            {
                return Modules;
            }
        }


        #region << ContructorDestructor >>

        public virtual void OnDeserialized()
        {
            // Because _serialinfo is cleared at the end, any later call returns here and does
            // nothing.
            if (_serialinfo == null) return;
            var obj = (List<BaseIO>)_serialinfo.GetValue(nameof(Modules), typeof(List<BaseIO>));
            modules.Clear();
            foreach (var item in obj)
            {
                // Each module gets its parent and runs its own OnDeserialized before it is added,
                // so every Add notification carries a module that is already restored.
                item.Parent = this;
                item.OnDeserialized();
                modules.Add(item);
            }
            _serialinfo = null;
        }

        #endregion

        #region << ISerializable >>

        /// <summary>
        /// parent is not set here and stays null until the Parent setter is called. The list stays
        /// empty until OnDeserialized runs.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected HardwareConfig(SerializationInfo info, StreamingContext context)
        {
            modules = new ObservableCollection<BaseIO>();
            modules.CollectionChanged += OnModulesCollectionChanged;

            _serialinfo = info;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key comes from nameof(Modules), so renaming the property also changes the key
            // that OnDeserialized reads. The list is copied to List<BaseIO> to match the type read
            // back.
            info.AddValue(nameof(Modules), Modules.ToList(), typeof(List<BaseIO>));
        }

        #endregion

        #region << ModulesContainer >>

        public void InitializeModules()
        {
            var device = parent.Parent.Device;
            int modlen = 0;
            // If there is no device or no LocalModulesCount property, the method returns and the
            // current modules are kept.
            if (device == null) return;
            if (!device.Properties.TryGet("LocalModulesCount", out modlen))
                return;

            modules.Dispose();
            modules.Clear();
            // A count of zero or less leaves the list empty.
            for (int i = 0; i < modlen; i++)
            {
                string typename = string.Empty;
                BaseIO module = null;
                // An index whose type property is missing or unknown is skipped, but the device
                // index still goes to each module. For a count of 3 with types LocalA, missing and
                // LocalX, the list holds two modules, built with indexes 0 and 2.
                if (device.Properties.TryGet("LocalModuleType" + i.ToString(), out typename))
                {
                    switch (typename)
                    {
                        case "LocalA":
                            module = new BaseIOs.LocalAModule(this, i);
                            break;
                        case "LocalM":
                            module = new BaseIOs.LocalMModule(this, i);
                            break;
                        case "LocalP":
                            module = new BaseIOs.LocalPModule(this, i);
                            break;
                        case "LocalT":
                            module = new BaseIOs.LocalTModule(this, i);
                            break;
                        case "LocalX":
                            module = new BaseIOs.LocalXModule(this, i);
                            break;
                        case "LocalS":
                            module = new BaseIOs.LocalSModule(this, i);
                            break;
                    }
                    if (module != null)
                        modules.Add(module);
                }
            }
        }

        #endregion

        #region << CollectionChanged Event Handler >>

        public event NotifyCollectionChangedEventHandler ModulesChanged;

        private void OnModulesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The event is raised with this config as sender instead of the inner collection.
            ModulesChanged?.Invoke(this, e);
        }

        #endregion
    }
}
