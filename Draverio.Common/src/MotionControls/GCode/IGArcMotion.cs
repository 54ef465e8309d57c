/*
 * Declares a G-code arc motion that adds the arc's angle, 3-D centre point and plane normal to a
 * general motion.
 */
using System;
using Microsoft.Win32;
using System.Windows.Media.Media3D;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.CNCs;

namespace Draverio.Common.MotionControls.GCode
{
  public interface IGArcMotion : IGMotion, IDisposable
  {
    double Angle { get; }
    Point3D Center { get; }
    Vector3D Normal { get; }
  }
}
