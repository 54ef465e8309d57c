/*
 * Serializable hardware configuration of a project that holds I/O modules, with an initialization
 * call and a change event for the module list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Draverio.Common.MotionControls.Hardwares
{
    public interface IHardwareConfig : ISerializable, IDisposable
    {
        IProjectMC Parent { get; }

        IEnumerable<IBaseIO> Modules { get; }

        event NotifyCollectionChangedEventHandler ModulesChanged;

        void InitializeModules();
    }
}
