/*
 * Classifies a transform as identity (0), translation, scaling or unknown; each non-identity value
 * is a separate bit.
 */
using System.Windows.Media.Media3D;
using System.Windows;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Common.Maths.Geometries
{
  internal enum MatrixTypes
  {
    TRANSFORM_IS_IDENTITY = 0,
    TRANSFORM_IS_TRANSLATION = 1,
    TRANSFORM_IS_SCALING = 2,
    TRANSFORM_IS_UNKNOWN = 4,
  }
}
