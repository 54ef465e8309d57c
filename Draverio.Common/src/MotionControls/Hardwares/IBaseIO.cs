/*
 * Base for I/O modules: each is owned by a hardware config, typed by group and model type, and has
 * an ID, a name and a local flag.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.MotionControls.Hardwares
{
    public interface IBaseIO : IDisposable, INotifyPropertyChanged
    {
        IHardwareConfig Parent { get; }

        IIOModelTypeGroup TypeGroup { get; }
        IIOModelType Type { get; }

        int ID { get; }
        bool IsLocal { get; }
        string Name { get; }
    }
}
