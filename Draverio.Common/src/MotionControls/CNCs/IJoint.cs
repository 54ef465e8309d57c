/*
 * Declares a CNC joint. It extends the shared axis settings with a linear or angular type, a pitch
 * compensation table, backlash and follow-difference limits. It also holds homing velocities,
 * offsets and options, and a rule for reaching a hard limit while homing. Clone and Load copy a
 * joint, and the Pitch methods edit the table by position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.MotionControls.CNCs
{
  public enum Enum_JointType
  {
    Linear, Angular
  }

  public interface IJointType
  {
    Enum_JointType E { get; }
  }

  public interface IJointConfig : IAxisConfigBase
  {
    bool IsPitchEnable { get; set; }
    string PitchMessage { get; }
    IEnumerable<IPitchParams> Pitches { get; }
    IJointType Type { get; set; }

    double BackLash { get; set; }
    double MaxFollowDiff { get; set; }
    double MinFollowDiff { get; set; }
    bool IgnoreFollowDiffAlert { get; set; }
    double HomeFinalVelocity { get; set; }
    double HomeSearchVelocity { get; set; }
    double HomeCatchVelocity { get; set; }
    bool HomeAbsEncode { get; set; }
    double HomeOffset { get; set; }
    double HomeFinal { get; set; }
    bool UsedZPulse { get; set; }
    IHomeHardLimitProc HomeHardLimitProc { get; set; }

    IJointConfig Clone();
    void Load(IJointConfig that);

    void ResetZ();
    void ResetNZ();

    void PitchAddFirst();
    void PitchAddLast();
    void PitchInsert(Int32 index);
    /// <summary>
    /// PitchRemove, PitchUp and PitchDown act on a run of count rows beginning at start, while
    /// PitchInsert takes a single position.
    /// </summary>
    void PitchRemove(Int32 start, Int32 count);
    void PitchUp(Int32 start, Int32 count);
    void PitchDown(Int32 start, Int32 count);
  }

  public enum Enum_HomeHardLimitProc
  {
    IgnoreLimitSignal, SlowlyStopAndAlert, SlowlyStopAndReverse, StopAtOtherLimit
  }

  public interface IHomeHardLimitProc
  {
    Enum_HomeHardLimitProc E { get; }
  }

  public interface IPitchParams : INotifyPropertyChanged
  {
    double Target { get; set; }
    double Forward { get; set; }
    double Backward { get; set; }
  }
}
