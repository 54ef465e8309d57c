/*
 * Holds USB port settings for the project: a timeout and an auto-relink flag.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IUsbParams : IDisposable, INotifyPropertyChanged
    {
        IProjectParams Parent { get; set; }

        int Timeout { get; set; }
        bool IsAutoRelink { get; set; }
    }
}
