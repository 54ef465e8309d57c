/*
 * Gathers miscellaneous project settings: watchdog, RTC error reporting and format, holding detect
 * time, hardware restore and program compression.
 */
namespace Draverio.Common.Params
{
    public interface IOtherParams
    {
        IProjectParams Parent { get; set; }

        bool IsWatchDog { get; set; }
        int WatchDogTime { get; set; }

        bool IsRTCErrorReport { get; set; }
        int RTCFormat { get; set; }

        int HoldingDetectTime { get; set; }
        bool IsHardwareRestore { get; set; }

        bool IsRTCBCD { get; }

        bool ProgramZipped { get; set; }
    }
}
