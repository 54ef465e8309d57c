namespace Draverio.Common.DXF
{
    public enum EntityType
    {
        Line = 0,
        Arc = 1,
        Ellipse = 2,
        Circle = 3,
        Spline = 4,
        Section = 5,
    }
}
