/*
 * The contract for a download job against a controller. Callers set the target, selection and
 * config flags, then await Start, which yields an ICommError. Password questions raised during the
 * job are answered with PasswordAccept or PasswordReject. The runner can also scan a network,
 * collecting devices and MAC texts keyed by IPAddress, and that scan can be paused, resumed or
 * aborted. The progress of the scan is read through DetectNetworkFinishValue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draverio.Common.Comm.Downloads
{
    using Draverio.Common.Comm.Datas;
    using System.Net;

    public interface IDownloadRunner
    {
        Enum_IDownloadRunner E { get; }
        Enum_DownloadTarget EnumTarget { get; set; }
        Enum_DownloadSelect EnumSelect { get; set; }
        Enum_DownloadConfig EnumConfig { get; set; }
        ICommSystem Com { get; }
        IDownloadProgress Progress { get; }
        ICommProjectData Data { get; }
        bool IsFree { get; }
        bool HotPlugging { get; }
        bool PlugLocked { get; }
        IEnumerable<KeyValuePair<IPAddress, IPlcInfo>> NetworkDevices { get; }
        IEnumerable<KeyValuePair<IPAddress, string>> NetworkMacs { get; }
        IDownloadSuperiorSystem Superior { get; }
        bool SuperiorEnabled { get; set; }
        string UsbSymbolicPath { get; }
        IDownloadSuperiorInfo SuperInfo { get; }
        string PlcDeviceName { get; }
        bool IsDetectSuccess { get; }

        Task<ICommError> Start();
        bool CreateFile(string filename);
        void PasswordAccept();
        void PasswordReject();
        
        void ResetAtom_DownloadSuccess();
        void ResetAtom_DownloadFailed();
        void HandleDownloadSuccessForUI();
        void HandleDownloadFailedForUI(CommActionEventArgs e, string message);
        void HandleMitarixDrawDownloadSuccess();
        void HandleMitarixDrawDownloadFailed(string message);
        /// <summary>
        /// ipv4_tail_start and ipv4_tail_end bound the last part of the IPv4 addresses to probe;
        /// need_device_info decides whether device details are gathered for NetworkDevices.
        /// </summary>
        bool DetectNetwork(bool need_device_info, int ipv4_tail_start, int ipv4_tail_end);
        double DetectNetworkFinishValue();
        void DetectNetworkPause();
        void DetectNetworkResume();
        void DetectNetworkAbort();

        void IvDataPrepare();       
    }
}
