/*
 * Bit flags choosing which SR3 project sections a saver drops and how its output is laid out; the
 * named members through bit 23 each take one distinct bit, so they combine with bitwise OR and
 * test with AND.
 */
namespace Draverio.Files.SR3
{
    public enum Enum_SR3ProjectSaverFlags
    {
        /// <summary>
        /// Zero sets no bit, so a test such as (flags &amp; None) != 0 is never true; check for it
        /// with equality instead.
        /// </summary>
        None = 0,
        RemoveLadderContent = 1,
        RemoveProjectParameters = 1 << 1,
        RemoveFunctionBlock = 1 << 2,
        RemoveModbusContent = 1 << 3,
        RemovePlaneSystem = 1 << 4,
        RemovePulseImage = 1 << 5,
        RemoveValueInfomation = 1 << 6,
        RemoveValueElementList = 1 << 7,
        RemoveValueInitializeList = 1 << 8,
        RemoveValueMonitorList = 1 << 9,
        RemoveValueStories = 1 << 10,
        RemoveValueBoard = 1 << 11,

        RemoveStringMonitorList = 1 << 12,

        ContainsUnusedNetwork = 1 << 13,

        RemoveSDOModbusContent = 1 << 14,

        // What the program's download saves set (010 SR3Saver); this saver reads none of them
        EditStateYes = 1 << 15,
        LadderWhereExceptId = 1 << 16,
        UnitsOnlyByteBoolTimerCounter = 1 << 17,
        AssemblyAtEnd = 1 << 18,
        MRegSmiSqiLqiBsiHsiNum1bSmiSqiLqiHsiNum1b = 1 << 19,
        SequencialPou = 1 << 20,
        SequentialUnit = 1 << 21,
        LadderZipped = 1 << 22,
        MinimumDescription = 1 << 23,

        // A save without comments (010 SR3Saver.DontSaveComment) leaves out the values' comments
        HeadersNoThumb = RemoveValueInfomation
    }
}
