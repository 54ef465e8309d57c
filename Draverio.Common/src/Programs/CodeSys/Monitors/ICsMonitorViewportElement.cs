/*
 * Viewport element of a monitor object that covers Size units starting at Offset within its
 * parent.
 */
using Draverio.Common.Mains.Monitor;

namespace Draverio.Common.Programs.CodeSys.Monitors
{

    public interface ICsMonitorViewportElement : IMonitorViewportElement
    {
        ICsMonitorObject Parent { get; }

        int Offset { get; }

        int Size { get; }

    }

}
