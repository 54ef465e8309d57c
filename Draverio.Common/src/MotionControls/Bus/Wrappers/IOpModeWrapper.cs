/*
 * Declares an EtherCAT operating mode with its AssignActivate value and Sync0 and Sync1 timing
 * settings, held as fixed values and factors with a Sync0IsFixed switch. Clone and Load copy these
 * settings. GetCalculator returns an IOpModeCalculator for a given sync unit cycle.
 */
using System;
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  public interface IOpModeWrapper : IDisposable, INotifyPropertyChanged
  {
    string Name { get; }
    string Desc { get; }
    bool IsValid { get; }
    HexDecValue AssignActivate { get; }
    bool Sync0IsFixed { get; set; }
    int FixedCycleTime0 { get; set; }
    int CycleTime0Factor { get; set; }
    int FixedShiftTime0 { get; set; }
    int ShiftTime0Factor { get; set; }
    int CycleTime1Factor { get; set; }
    int FixedShiftTime1 { get; set; }

    IOpModeWrapper Clone();
    void Load(IOpModeWrapper that);
    IOpModeCalculator GetCalculator(int syncunitcycle);
  }
}
