using System;
using Microsoft.Win32;
using System.Windows.Media.Media3D;
using Draverio.Common.Data;
using Draverio.Common.ExtensionMethod;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.MotionControls.GCode.Exceptions;
using Draverio.Common.MotionControls.Layers.CNCs;
using Draverio.Common.Utility.Commons;
using Draverio.Common.Utility.Objects;

namespace Draverio.Common.MotionControls.GCode
{
  /// <summary>
  /// An arc move given by its centre, plane normal and swept angle.
  /// </summary>
  public interface IGArcMotion : IGMotion, IDisposable
  {
    double Angle { get; }
    Point3D Center { get; }
    Vector3D Normal { get; }
  }
}
