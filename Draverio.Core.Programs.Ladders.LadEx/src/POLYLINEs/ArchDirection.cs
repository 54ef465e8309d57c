/*
 * Wraps an Enum_ArchDirection value, fixed at construction and read back through E, so that
 * showing it as text gives the localized clockwise or counterclockwise resource string.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.POLYLINEs
{
    public class ArchDirection
    {
        private Enum_ArchDirection e;
        public ArchDirection(Enum_ArchDirection _e)
        {
            e = _e;
        }

        public Enum_ArchDirection E
        {
            get { return e; }
        }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_ArchDirection.Clockwise:
                    return Draverio.Common.Properties.Resources.LadPolyline_Clockwise;
                case Enum_ArchDirection.Counterclockwise:
                    return Draverio.Common.Properties.Resources.LadPolyline_CoClockwise;
            }
            // Any value other than the two handled cases falls back to object.ToString, which
            // gives the type name.
            return base.ToString();
        }
    }
}
