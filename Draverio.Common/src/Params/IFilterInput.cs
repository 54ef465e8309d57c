/*
 * One input filter entry owned by IFilterParams, holding an ID and a time index.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IFilterInput : IDisposable, INotifyPropertyChanged
    {
        IFilterParams Parent { get; set; }

        int ID { get; set; }
        int TimeIndex { get; set; }
    }
}
