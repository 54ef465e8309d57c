/*
 * Indexes network parameters for addresses, ports, timeouts, MTI, DNS and port-level settings,
 * numbered 0 through 36 without gaps, so a table keyed by value needs 37 slots and Name is the
 * last index.
 */
namespace Draverio.Common.Params
{
    public enum Enum_NetArg
    {
        LocalIP = 0,
        SubNetMask = 1,
        Gateway = 2,
        LocalPort = 3,
        MacAddress = 4,
        WorkMode = 5,
        ServerRequestTimeout = 6,
        ServerAutoDisconnectTimeout = 7,
        ClientRequestTimeout = 8,
        ClientReceiveTimeout = 9,
        /// <summary>
        /// MTIStation through MTITimeout (10-13) form one group, as DNSEnabled through DNSTimeout
        /// (18-21) do.
        /// </summary>
        MTIStation = 10,
        MTIFrameInterval = 11,
        MTIRetry = 12,
        MTITimeout = 13,
        TargetIP = 14,
        TargetPort = 15,
        MonitorStation = 16,
        DynamicIP = 17,
        DNSEnabled = 18,
        DNSIP = 19,
        DNSPort = 20,
        DNSTimeout = 21,
        /// <summary>
        /// 22 on: the default peer address and port, the request timing and retry settings, the
        /// keep-alive period and the station name.
        /// </summary>
        PortDefault = 22,
        PortGet = 23,
        TimeoutConnection = 24,
        TimeoutRequest = 25,
        TimeoutBetweenAttempt = 26,
        TimeoutWaitFollowingTimeout = 27,
        AttemptNumber = 28,
        ModeDefault = 29,
        TimeoutClearBuffer = 30,
        SizeReceiveBuffer = 31,
        TimeoutWaitBetweenRequest = 32,
        TimeoutClearBufferBefotreReceive = 33,
        PingPongSec = 34,
        PingPongRead = 35,
        Name = 36
    }
}
