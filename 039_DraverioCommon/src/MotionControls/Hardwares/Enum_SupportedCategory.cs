namespace Draverio.Common.MotionControls.Hardwares
{
    /// <summary>
    /// Values are stored in project files; add new ones at the end.
    /// </summary>
    public enum Enum_SupportedCategory
    {
        NULL = 0,
        X = 1,
        Y = 2,
        MD_In = 3,
        SD_Out = 4,
        SM_In = 5,
        SM_Out = 6,
        M = 7,
        DM = 8,
        DM_Bit = 9,
        D = 10,
        CV = 11,
        D_Bit = 12,
        Axis_In = 13,
        Axis_Out = 14,
        Sys_In = 15,
        Sys_Out = 16,
        Hand = 17,
        Spindle = 18,
        Joint = 19,
        LadderAxis = 20,
    }
}
