namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV error
    /// 
    /// UDV 错误
    /// </summary>
    public interface IUDVError
    {
    }
}
