/*
 * One named memory region, given as a byte start and a byte count.
 */
using System.ComponentModel;

namespace Draverio.Common.Programs.Accessments
{
    public interface IMemoryUsed : INotifyPropertyChanged
    {
        string Name { get; }

        int ByteStart { get; }
        int ByteCount { get; }
    }
}
