/*
 * Synchronizes a controller address. It reports its stage and whether it is free, exposes the
 * caught address and progress, and can be reset or started.
 */
using Draverio.Common.Comm.Catchs;
using System;

namespace Draverio.Common.Comm.Downloads
{
    public interface IIPSynchronizer
    {
        bool IsFree { get; }
        Enum_IPSynchronizer E { get; }
        ICommSystem Com { get; }
        IPlcCatchDynamicIP DynamicIP { get; }
        IDownloadProgress Progress { get; }

        void Reset();
        void Start();
    }
}
