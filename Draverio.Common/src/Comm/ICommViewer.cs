/*
 * A viewer with a settable time span that can be started and stopped.
 */
using System;

namespace Draverio.Common.Comm
{
    public interface ICommViewer
    {
        int TimeSpan { get; set; }

        void Start();
        void Stop();
    }
}
