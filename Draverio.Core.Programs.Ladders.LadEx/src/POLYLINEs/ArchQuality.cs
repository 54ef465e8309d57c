/*
 * Wraps an Enum_ArchQuality value, fixed at construction and read back through E, so that showing
 * it as text gives the localized resource string for the optimize or inferior setting.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.POLYLINEs
{
    public class ArchQuality
    {
        private Enum_ArchQuality e;
        public ArchQuality(Enum_ArchQuality _e)
        {
            e = _e;
        }

        public Enum_ArchQuality E
        {
            get { return e; }
        }
        public override string ToString()
        {
            switch (e)
            {
                case Enum_ArchQuality.Optimize:
                    return Draverio.Common.Properties.Resources.LadPolyline_Optimize;
                case Enum_ArchQuality.Inferior:
                    return Draverio.Common.Properties.Resources.LadPolyline_Inferior;
            }
            // Values outside the two handled cases fall back to object.ToString, which gives the
            // type name.
            return base.ToString();
        }
    }
}
