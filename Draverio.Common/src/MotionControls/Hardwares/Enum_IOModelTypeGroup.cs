/*
 * Groups I/O module types by kind; Unknown is zero, so a default value reads as Unknown.
 */
namespace Draverio.Common.MotionControls.Hardwares
{
    public enum Enum_IOModelTypeGroup
    {
        Unknown = 0,
        Digital = 1,
        Analog = 2,
        Temperature = 3,
        Axis = 4,
        Local = 5,
        Encoder = 6,
        Limit = 7,
        Home = 8,
        GeneralSignal = 9,
    }
}
