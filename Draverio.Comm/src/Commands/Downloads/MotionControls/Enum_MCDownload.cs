/*
 * Kinds of data a motion-controller download can target. MCDownloadStart maps each kind to its
 * command header, and values 10 to 18 select Joint0 through Joint8.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    public enum Enum_MCDownload
    {
        PlcProject = 0,
        PlcNote = 1,
        PlcConfig = 2,
        HardwareConfig = 3,
        EtherNetConfig = 4,
        EtherCatConfig = 5,
        MotionConfig = 6,
        NewFile = 7,
        GCodeDelete = 8,
        Firmware = 9,
        Joint0 = 10,
        Joint1 = 11,
        Joint2 = 12,
        Joint3 = 13,
        Joint4 = 14,
        Joint5 = 15,
        Joint6 = 16,
        Joint7 = 17,
        Joint8 = 18,
        GCode = 19,
    }
}
