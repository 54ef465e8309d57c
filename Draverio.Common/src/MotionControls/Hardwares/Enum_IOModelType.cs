/*
 * Numbers the kinds of I/O model that motion-control hardware can have, with Unknown at 0. Each
 * member has an explicit integer value, so a stored or exchanged number keeps its meaning only
 * while these values stay as they are.
 */
namespace Draverio.Common.MotionControls.Hardwares
{
    /// <summary>
    /// Values 1 to 12 come in groups of three for Digital, Analog, Temperature and Axis; 13 and up
    /// are Local.
    /// </summary>
    public enum Enum_IOModelType
    {
        /// <summary>
        /// As 0, Unknown is the value that any field of this enum type holds until it is assigned.
        /// </summary>
        Unknown = 0,

        DType1 = 1,
        DType2 = 2,
        DType3 = 3,
        AType1 = 4,
        AType2 = 5,
        AType3 = 6,
        TType1 = 7,
        TType2 = 8,
        TType3 = 9,
        AxType1 = 10,
        AxType2 = 11,
        AxType3 = 12,
        LocalM = 13,
        LocalP = 14,
        LocalX = 15,
        LocalT = 16,
        LocalS = 17,
        LocalA = 18,
        X = 19,
        Y = 20,
        Z = 21,
        ExternalPulse = 22,
        EncoderPulse = 23,
        EncoderDirection = 24,
        XyzLimitPositiveInput = 25,
        XyzLimitPositiveEncoder = 26,
        XyzLimitNegetiveInput = 27,
        HomeX = 28,
        HomeY = 29,
        HomeZ = 30,
        Emergency = 31,
        Abeyance = 32,
        Reset = 33,
        HoldPanel = 34,
        CycleStop = 35,
        FeedStop = 36,
    }
}
