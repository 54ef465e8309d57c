namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV ellipse filling its layout box
    /// 
    /// UDV 椭圆
    /// </summary>
    public interface IUDVCircle : IUDVShape
    {
    }
}
