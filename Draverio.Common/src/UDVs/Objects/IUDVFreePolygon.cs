using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV free polygon
    /// 
    /// UDV 自由多边形
    /// </summary>
    public interface IUDVFreePolygon : IUDVShape,
        IQObserveList<IUDVPoint>
    {
        /// <summary>
        /// Clear all UDV points
        /// 
        /// 清空所有UDV点
        /// </summary>
        new void Clear();

        /// <summary>
        /// Add point
        /// 
        /// 加入点
        /// </summary>
        /// <param name="point">The point instance, 点的实例</param>
        new void Add(IUDVPoint point);

        /// <summary>
        /// Remove point
        /// 
        /// 删除点
        /// </summary>
        /// <param name="point">The point instance, 点的实例</param>
        new void Remove(IUDVPoint point);

        /// <summary>
        /// Replace point
        /// 
        /// 替换指定的点
        /// </summary>
        /// <param name="i">The position onto be replacing, 要被替换的位置</param>
        /// <param name="point">The point instance, 点的实例</param>
        void Replace(int i, IUDVPoint point);
    }
}
