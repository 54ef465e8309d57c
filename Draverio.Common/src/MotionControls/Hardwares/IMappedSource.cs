/*
 * Source that can be mapped to an IIOMapped target: it has a direction, a source type, supported
 * categories and the current mapping, and lets outside code raise property changes and set values
 * by index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Draverio.Common.MotionControls.Hardwares
{
    public interface IMappedSource : INotifyPropertyChanged, ISerializable, IDisposable
    {
        bool IsInput { get; }

        MappedSourceType Type { get; }
        IEnumerable<ISupportedCategory> SupportedCategories { get; }
        IIOMapped Mapped { get; set; }

        void RaisePropertyChanged(string propertyName);
        void SetValue(int index, object value);
    }
}
