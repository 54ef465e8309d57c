/*
 * Declares a G-code assignment that pairs a target variable object with a value object.
 */
using System;
using Microsoft.Win32;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.CNCs;
namespace Draverio.Common.MotionControls.GCode
{
  public interface IGAssign : IGObject, IEquatable<IGObject>, IDisposable
  {
    IGObject Variable { get; set; }
    IGObject Value { get; set; }
  }
}
