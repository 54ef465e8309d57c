/*
 * Holds two endpoints, P0 and P1, as settable points; both are null until assigned.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVShapeDashLine:IUDVShapeDashLine
    {
        public IUDVPoint P0 { get { return p0; } set { p0 = value; } }
        public IUDVPoint P1 { get { return p1; } set { p1 = value; } }
        
        private IUDVPoint p0;
        private IUDVPoint p1;
    }
}
