using System;

namespace Draverio.Common
{
    /// <summary>
    /// The event data of CNCToolReadEventHandler.
    /// </summary>
    public class CNCToolReadEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The event data of CNCToolWriteEventHandler.
    /// </summary>
    public class CNCToolWriteEventArgs : EventArgs
    {
    }
}
