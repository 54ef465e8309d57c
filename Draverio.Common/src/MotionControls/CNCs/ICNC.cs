/*
 * Declares the CNC configuration contracts. ICNCConfig groups joints and axes, override limits,
 * the length unit, and default and maximum linear and angular motion values under a parent CNC
 * system. IAxisConfigBase holds the id, enable switch, velocity, acceleration and travel limits
 * that axes and joints share, and IAxisConfig adds Reset. Enum_CNCUnit and ICNCUnit wrap the inch
 * or millimetre choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.Common.MotionControls.CNCs
{
  public interface ICNCConfig : IDisposable, INotifyPropertyChanged
  {
    #region [Property]
    ICNCSystem Parent { get;}
    IEnumerable<IJointConfig> Joints { get; }
    IEnumerable<IAxisConfig> Axis { get; }
    IJointConfig GetJoint(int id);
    IAxisConfig GetAxis(int id);

    Double MaxFeedOverride { get; set; }
    Double MaxSpindleOverride { get; set; }

    ICNCUnit Unit { get; set; }
    Double DefaultLinearVelocity { get; set; }
    Double DefaultLinearAccelerate { get; set; }
    Double DefaultAngularVelocity { get; set; }
    Double MaxLinearVelocity { get; set; }
    Double MaxLinearAccelerate { get; set; }
    Double MaxAngularVelocity { get; set; }
    #endregion

    #region [Method]
    void Reset();
    #endregion
  }

  public enum Enum_CNCUnit
  {
    inch, mm
  }

  public interface ICNCUnit
  {
    Enum_CNCUnit E { get; }
  }

  public interface IAxisConfig : IAxisConfigBase
  {
    void Reset();
  }

  public interface IAxisConfigBase : IDisposable, INotifyPropertyChanged
  {
    ICNCConfig Parent { get; }
    int ID { get; set; }
    bool IsEnable { get; set; }
    Double MaxVelocity { get; set; }
    Double MaxAccelerate { get; set; }
    Double MinLimit { get; set; }
    Double MaxLimit { get; set; }
  }
}
