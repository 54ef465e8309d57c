namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// Value types convert
    /// 
    /// 数值转换
    /// 
    /// I0 : interface of source
    /// T0 : type of source
    /// I1 : interface of target
    /// T1 : type of target
    /// </summary>
    public interface IUDVConvert : IUDVValue
    {
        /// <summary>
        /// Source
        /// 
        /// 源
        /// </summary>
        IUDVValue Source { get; set; }
    }

    /// <summary>
    /// Value types convert
    /// 
    /// 数值转换
    /// </summary>
    /// <typeparam name="T0">Source's type, 源的类型</typeparam>
    /// <typeparam name="T1">Target's type, 目标的类型</typeparam>
    public interface IUDVConvert<T0, T1> : IUDVConvert, IUDVValue<T1>
    {
        /// <summary>
        /// Source
        /// 
        /// 源
        /// </summary>
        new IUDVValue<T0> Source { get; set; }
    }
}
