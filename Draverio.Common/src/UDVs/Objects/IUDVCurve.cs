using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV curve
    /// 
    /// UDV 曲线
    /// </summary>
    public interface IUDVCurve : IUDVShape,
        IQObserveList<IUDVPoint>
    {
        /// <summary>
        /// Clear all UDV point
        /// 
        /// 清空所有的点
        /// </summary>
        new void Clear();

        /// <summary>
        /// Add point
        /// 
        /// 加入点
        /// </summary>
        /// <param name="p">The point, 点</param>
        new void Add(IUDVPoint p);

        /// <summary>
        /// Remove point
        /// 
        /// 删除点
        /// </summary>
        /// <param name="p">The point, 点</param>
        new void Remove(IUDVPoint p);
        
        /// <summary>
        /// Replace point
        /// 
        /// 替换指定的点
        /// </summary>
        /// <param name="i">The position whitch to be replace, 要被替换的位置</param>
        /// <param name="p">The new point, 新的点</param>
        void Replace(int i, IUDVPoint p);
    }
}
