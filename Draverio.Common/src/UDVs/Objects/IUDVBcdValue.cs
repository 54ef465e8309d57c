namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// BCD value: the source holds the packed-decimal form, the value is its plain number
    /// 
    /// BCD 数值
    /// </summary>
    public interface IUDVBcdValue : IUDVConvert
    {
    }

    /// <summary>
    /// BCD value of type T
    /// 
    /// 类型为 T 的 BCD 数值
    /// </summary>
    public interface IUDVBcdValue<T> : IUDVBcdValue, IUDVConvert<T, T>
    {
    }
}
