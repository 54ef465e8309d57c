/*
 * Groups six per-device timeouts for state changes and request/response as plain ints, so none can
 * be null; IDevice_ESI.Info returns it.
 */
using System;

namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka Device_Info, Info, DeviceInfo
    /// </summary>
    public interface IInfo_Device : ICloneable
    {
        int PreopTimeout { get; }

        int SafeopTimeout { get; }

        int BackToInitTimeout { get; }

        int BackToSafeopTimeout { get; }

        int RequestTimeout { get; }

        int ResponseTimeout { get; }
    }
}
