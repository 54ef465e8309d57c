/*
 * Axis error codes: zero is no error, 1 to 8 and 48 are specific errors, and 255 marks an
 * undefined error.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public enum Enum_LadderAxisError
    {
        MC_NoError = 0,
        MC_Incorrect_Disable = 1,
        MC_EnableState_incorrect = 2,
        MC_EnableState_MCSTOP = 3,
        MC_CmdAbrted = 4,
        MC_InputError = 5,
        MC_CfgInfoError = 6,
        MC_AxisIdChanged = 7,
        MC_PopStaTransFailed = 8,
        MC_ComNumOverRun = 48,
        MC_Undefined_Error = 255,
    }
}
