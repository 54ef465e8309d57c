namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// Reverse of IUDVBcdValue: the source holds the plain number, the value is its packed-decimal form
    /// 
    /// 反向 BCD 数值
    /// </summary>
    public interface IUDVBcdValueBack<T> : IUDVConvert<T, T>
    {
    }
}
