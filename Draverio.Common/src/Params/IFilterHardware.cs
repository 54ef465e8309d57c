/*
 * One hardware filter entry owned by IFilterParams, identified by ID, with a selected divide
 * index.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IFilterHardware : IDisposable, INotifyPropertyChanged
    {
        IFilterParams Parent { get; set; }

        int ID { get; set; }
        int DivideIndex { get; set; }
    }
}
