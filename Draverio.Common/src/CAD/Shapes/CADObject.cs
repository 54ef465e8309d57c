/*
 * Two value types, copied on assignment: one holds a data start index, a count and a flag, the
 * other two points and a double distance.
 */
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Common.CAD.Shapes
{
	public struct CADPointFragment
	{
		public int DataStart { get; set; }
		public int DataCount { get; set; }
		public Enum_CADPointFragmentFlag Flag { get; set; }
	}
	public struct CADPointDistCounter
	{
		public PointF P0 { get; set; }
		public PointF P1 { get; set; }
		public double Dist { get; set; }
	}
}
