/*
 * Unit categories, numbered in declaration order from zero, with All as 0 and the default. Because
 * the values follow the order, inserting a member anywhere but the end shifts every later value.
 * That matters wherever these values are stored or compared as integers.
 */
using System;

namespace Draverio.View.GXWorks3.Units
{
    public enum Enum_GXW3UnitCategory : int
    {
        All,
        Contact,
        Merge,
        Output,
        Shift,
        PrimaryControl,
        End,
        Stop,
        Step,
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
    }
}
