using System;
using System.ComponentModel;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  /// <summary>
  /// Works out the concrete Sync0 cycle and shift time from an operating mode and a sync unit
  /// cycle.
  /// </summary>
  public interface IOpModeCalculator : IDisposable, INotifyPropertyChanged
  {
    IOpModeWrapper OpMode { get;}
    int SyncUnitCycle { get; set; }

    int CycleTime0 { get; }
    int ShiftTime0 { get; }

    //                            ^
    //                             data from
    //            ptreq  Sync0   Sync1      payload 
    // ----------X-------X----------------X---------> time
    // ^         ^     ^  \               \         ^
    // timer     Sync0  out              In        Sync1
  }
}
