/*
 * Reports a program's memory use through counts of routines, function blocks, Modbus entries and
 * pulse tables. It also gives step and line counts with their remainders, flash and user RAM
 * capacities, and IMemoryUsed regions for each.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.Accessments
{
    public interface IMemoryAccessment : INotifyPropertyChanged
    {
        int RoutineCount { get; }
        int FunctionBlockCount { get; }
        int ModbusCount { get; }
        int PulseTableCount { get; }

        int StepCount { get; }
        int LineCount { get; }

        int StepRemains { get; }
        int LineRemains { get; }

        int FlashCapacity { get; }
        int UserRamCapacity { get; }

        IEnumerable<IMemoryUsed> FlashUseds { get; }
        IEnumerable<IMemoryUsed> UserRamUseds { get; }
    }
}
