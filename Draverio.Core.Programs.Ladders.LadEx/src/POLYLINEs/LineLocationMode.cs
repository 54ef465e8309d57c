/*
 * Wraps an Enum_LineLocationMode value, fixed at construction and read back through E, so that
 * showing it as text gives the localized relative or absolute resource string.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.POLYLINEs
{
    public class LineLocationMode
    {
        private Enum_LineLocationMode e;
        public LineLocationMode(Enum_LineLocationMode _e)
        {
            e = _e;
        }

        public Enum_LineLocationMode E
        {
            get { return e; }
        }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_LineLocationMode.Relative:
                    return Draverio.Common.Properties.Resources.LadPolyline_Relative;
                case Enum_LineLocationMode.Absolute:
                    return Draverio.Common.Properties.Resources.LadPolyline_Absolute;
            }
            // Values outside the two handled cases fall back to object.ToString, which gives the
            // type name.
            return base.ToString();
        }
    }
}
