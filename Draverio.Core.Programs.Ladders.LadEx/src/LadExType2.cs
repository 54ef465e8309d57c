namespace Draverio.Core.Programs.Ladders.LadExs
{
    /// <summary>
    /// The handle code that opens an instruction's block in the project data sent to the PLC;
    /// loading checks it. The codes are the instruction codes of Enum_MitarixPro_InstType.
    /// </summary>
    public enum Enum_LadExType2
    {
        CAM = Common.Programs.Ladders.Enum_MitarixPro_InstType.CAM,
    }
}
