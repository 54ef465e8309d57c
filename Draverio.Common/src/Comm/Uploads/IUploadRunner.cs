/*
 * One upload job: stage, comm system, progress, data buffer and controller info, with getters for
 * app, IAP and device versions; the device version is an int.
 */
using System;

namespace Draverio.Common.Comm.Uploads
{
    public interface IUploadRunner
    {
        Enum_IUploadRunner E { get; }
        ICommSystem Com { get; }
        IUploadProgress Progress { get; }
        Datas.ICommProjectData Data { get; }
        IPlcInfo PlcInfo { get; }

        bool IsFree { get; }

        Version GetPlcAppVersion();
        Version GetPlcIapVersion();
        int GetPlcDevVersion();
    }
}
