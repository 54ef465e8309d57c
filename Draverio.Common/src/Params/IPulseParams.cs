using Draverio.Common.Collection;

namespace Draverio.Common.Params
{
    /// <summary>
    /// 储存脉冲控制的参数集合
    /// </summary>
    public interface IPulseParams : IQList<IPulseAxis>
    {
        /// <summary>
        /// 获得参数集合的基准对象
        /// </summary>
        IProjectParams Parent { get; }
    }
}
