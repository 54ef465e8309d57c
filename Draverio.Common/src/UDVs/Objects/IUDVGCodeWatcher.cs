using System;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV G code watcher
    /// 
    /// UDV G 代码监视器
    /// </summary>
    public interface IUDVGCodeWatcher : IDisposable
    {
        /// <summary>
        /// The target object to watch
        /// 
        /// 被监视的目标对象
        /// </summary>
        IGExecutionMediaPlayer Player { get; set; }

        /// <summary>
        /// Clear all set
        /// 
        /// 清空所有设置
        /// </summary>
        void Clear();

        /// <summary>
        /// Add a UDV value to watching set
        /// 
        /// 添加一个UDV值到监视集
        /// </summary>
        /// <param name="value">The value's instance, 值的实例</param>
        void Add(IUDVGCodeValue value);
    }
}
