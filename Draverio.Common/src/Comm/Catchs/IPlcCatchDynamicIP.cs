/*
 * Exposes a controller address that has been caught: whether it is static or dynamic, how far the
 * catch has got, and the address, mask and gateway as unsigned 32-bit values.
 */
using System;

namespace Draverio.Common.Comm.Catchs
{
    public interface IPlcCatchDynamicIP
    {
        Enum_IP_Attribute Attribute { get; }
        Enum_IP_CatchingStatus Status { get; }

        uint IPAddress { get; }
        uint Mask { get; }
        uint Gateway { get; }
    }

    public enum Enum_IP_Attribute
    {
        Unknown,
        Static,
        Dynamic,
    }

    public enum Enum_IP_CatchingStatus
    {
        Startup,
        Pending,
        Ok,
        Timeout,
        Offline, // DHCP client offline, have not power !
    }
}
