/*
 * Read-only controller details: run state, the port it talks through, device code and name, app
 * and IAP versions, hash bytes, FPGA version, station, and which of three passwords are set.
 */
using System;

namespace Draverio.Common.Comm
{
    public interface IPlcInfo
    {
        Enum_RunStatus Status { get; }
        Enum_PlcComm PLCComm { get; }

        int DeviceIdenCode { get; }
        string DeviceName { get; }
        Version AppVersion { get; }
        Version IapVersion { get; }
        byte[] HashCode { get; }
        int FPGAVersion { get; }
        int Station { get; }

        bool HasDownloadPassword { get; }
        bool HasUploadPassword { get; }
        bool HasMonitorPassword { get; }
    }

    /// <summary>
    /// Values are explicit bytes: Run is 1 and Stop is 0, so the listed order differs from numeric
    /// order.
    /// </summary>
    public enum Enum_RunStatus : byte
    {
        Run = 0x01,	                /* 运行状态 */
        Stop = 0x00,                /* 停止状态 */
        Iap = 0x02,                 /* IAP状态 */
        Monitor = 0x03,             /* 监视状态 */
        Error = 0x04,               /* 错误状态 */
        UnknownSource = 0xFF,       /* 未知来源 */
    }

    /// <summary>
    /// No member is 0, so default(Enum_PlcComm) is an unnamed value.
    /// </summary>
    public enum Enum_PlcComm : byte
    {
        Com232 = 0x01,				/* RS232串口 */
        Com485 = 0x02,              /* RS485串口 */
        Usb = 0x03,				    /* USB */
        Com485_2 = 0x04,			/* RS485_2 串口 */
    }
}
