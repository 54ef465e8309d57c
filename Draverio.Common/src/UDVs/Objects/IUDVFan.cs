namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV fan: an arc closed by two radii back to the centre
    /// 
    /// UDV 扇型
    /// </summary>
    public interface IUDVFan : IUDVArc
    {
    }
}
