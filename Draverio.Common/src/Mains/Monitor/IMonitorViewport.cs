/*
 * A viewport lists its visible elements and accepts a change notice for one element. Each element
 * holds an IValStore and a settable Tick, and range elements add a Count and a settable uint
 * array.
 */
using System.Collections.Generic;
using System.Windows.Controls;

using Draverio.Common.Files;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.Monitor
{
    public interface IMonitorViewport
    {
        IEnumerable<IMonitorViewportElement> Visibles { get; }
        void NoticeChange( IMonitorViewportElement vs );
    }
    public interface IMonitorViewportElement
    {
        IValStore Store { get; }
        int Tick { get; set; }
    }
    public interface IMonitorViewportElementRange :
        IMonitorViewportElement
    {
        int Count { get; }
        uint[] LastData { get; set; }
    }

}
