using Draverio.Common.Collection;

namespace Draverio.Common.Params
{
    /// <summary>
    /// 储存平面接触器的列表数据
    /// </summary>
    public interface IPlaneContactParams : IQList<IPlaneContactItem>
    {
        /// <summary>
        /// 得到参数对象的基准对象
        /// </summary>
        IProjectParams Parent { get; }
    }
}
