/*
 * Defines the UDV event delegate and a wrapper holding one multicast event, so that a set of
 * handlers can be stored as a single dictionary value. Invoke wraps the event value in
 * UDVWpfEventArgs and calls every subscribed handler. Dispose drops all of them.
 */
using System;

using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVで使用されるEventHandler。
    /// </summary>
    /// <since>2.0.0.0</since>
    public delegate void UDVWpfEventHandler(IUDVObject _obj, UDVWpfEventArgs _e);

    /// <summary>
    /// UDVWpfEventHandlerを、Dictionaryに格納できるように包んだクラス。
    /// Weakでない、複数のハンドラを所持できる。
    /// </summary>
    public class UDVWpfEventHandlerObject : IDisposable
    {
        /// <summary>
        /// UDVWpfEventHandler本体。
        /// </summary>
        public event UDVWpfEventHandler Event;

        /// <summary>
        /// UDVWpfEventHandlerを呼び出す。
        /// </summary>
        public void Invoke(IUDVObject _obj, UDVWpfEvent _event)
        {
            // With no subscribers, Event is null, and the null-conditional call skips both the
            // invocation and the construction of the args object.
            Event?.Invoke(_obj, new UDVWpfEventArgs(_event));
        }

        /// <summary>
        /// 廃棄する。
        /// </summary>
        public void Dispose()
        {
            Event = null;
        }
    }
}
