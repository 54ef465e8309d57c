/*
 * Wraps a multicast UDVWpfEventHandler so callers can raise it with an object and a UDVWpfEvent
 * value, which is packed into UDVWpfEventArgs.
 */
namespace Draverio.View.UDVs.Visuals
{
    using Draverio.Common.UDVs.Objects;
    using System;

    public class UDVWpfEventHandlerObject : IDisposable
    {
        #region Event

        public event UDVWpfEventHandler Event;

        #endregion
        #region Method

        /// <summary>
        /// Does nothing when no one subscribes; the object goes out as the sender.
        /// </summary>
        public void Invoke(IUDVObject _obj, UDVWpfEvent _event)
        {
            Event?.Invoke(_obj, new UDVWpfEventArgs(_event));
        }

        #endregion
        #region Method Core

        /// <summary>
        /// Drops every subscriber at once.
        /// </summary>
        public void Dispose()
        {
            this.Event = null;
        }

        #endregion
    }

    public class UDVWpfEventArgs : EventArgs
    {
        #region Init

        public UDVWpfEventArgs(UDVWpfEvent _event)
        {
            this.Event = _event;
        }

        #endregion
        #region Property

        public UDVWpfEvent Event { get; private set; }

        #endregion
    }
}
