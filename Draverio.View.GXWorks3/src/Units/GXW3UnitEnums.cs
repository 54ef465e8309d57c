/*
 * Holds the option values for paste repetition, contact logic and the categories units are grouped
 * under. Only Enum_GXW3UnitCategory sets a value explicitly; every other member is numbered from 0
 * in declaration order.
 */
namespace Draverio.View.GXWorks3.Units
{
    public enum Enum_GXW3PasteMoreDirection
    {
        Down,
        Right,
    }
    public enum Enum_GXW3PasteMoreItem
    {
        SoftElement,
    }
    public enum Enum_GXW3UnitLogic
    {
        Load,
        And,
        Or,
    }
    public enum Enum_GXW3UnitCategory
    {
        All = 0,
        #region Ladder Block
        /// <summary>
        /// Implicit values continue after All, so Contact is 1 and Step is 8, and the ladder-block
        /// categories fill 1 to 8.
        /// </summary>
        Contact,
        Merge,
        Output,
        Shift,
        PrimaryControl,
        End,
        Stop,
        Step,
        #endregion
        #region Function Block
        /// <summary>
        /// Function-block categories start at Compare = 9 and end at ExDeviceIO = 44. Inserting a
        /// member anywhere above a category shifts that category's value and every later one.
        /// </summary>
        Compare,
        Mathimatical,
        DataTransform,
        Logicalculation,
        DataShift,
        BitProcess,
        DataConversion,
        ProgramBranch,
        ProgramExecuteControl,
        Cycle,
        DataProcess,
        Structure,
        DataListOperation,
        StringOperation,
        DataControl,
        DateAndTime,
        PID,
        Float,
        Random,
        VariantAddress,
        SpecialCounter,
        SpecialTimer,
        FastWayControl,
        InclineSignal,
        Pulses,
        MatrixInput,
        UndirectAddress,
        ClockMeasure,
        ModuleVisit,
        Ethernet,
        Convinence,
        HighCounter,
        HighIO,
        Locate,
        ExDeviceComm,
        ExDeviceIO,
        #endregion
    }
}
