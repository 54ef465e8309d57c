/*
 * Wraps an Enum_ArchType value, fixed at construction and read back through E, so that showing it
 * as text gives the localized resource string for two-point, three-point or circle-center arcs.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.POLYLINEs
{
    public class ArchType
    {
        private Enum_ArchType e;
        public ArchType(Enum_ArchType _e)
        {
            e = _e;
        }

        public Enum_ArchType E
        {
            get { return e; }
        }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_ArchType.TwoPoint:
                    return Draverio.Common.Properties.Resources.LadPolyline_TwoPoint;
                case Enum_ArchType.ThreePoint:
                    return Draverio.Common.Properties.Resources.LadPolyline_ThreePoint;
                case Enum_ArchType.CircleCenter:
                    return Draverio.Common.Properties.Resources.LadPolyline_CircleCenter;
            }
            // Any value other than these three cases falls back to object.ToString, which returns
            // the type name instead of a localized string.
            return base.ToString();
        }
    }
}
