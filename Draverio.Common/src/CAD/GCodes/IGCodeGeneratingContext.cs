/*
 * Settings that ICADManuAction.Save receives while it writes trajectory commands: a strategy, a
 * length count and an accuracy, all of which can be read and set.
 */
namespace Draverio.Common.CAD.GCodes
{
    public interface IGCodeGeneratingContext
    {
        GCodeStrategy Strategy { get; set; }
        double LengthCount { get; set; }
        double Accuracy { get; set; }
    }
    public enum GCodeStrategy
    {
        None,
        Custom,
        AB0,
        XY,
        Native,
        MachineNativeWithRecord,
        MachineNativeWithRecordAndLaser,
    }
}
