using System;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV animation
    /// 
    /// UDV 动画
    /// </summary>
    public interface IUDVAnimValue : IUDVValue
    {
        /// <summary>
        /// Whether to repeat
        /// 
        /// 是否重复
        /// </summary>
        bool Repeat { get; set; }

        /// <summary>
        /// Time span
        /// 
        /// 时间间隔
        /// </summary>
        int TimeSpan { get; set; }
    }

    /// <summary>
    /// UDV animation
    /// 
    /// UDV 动画
    /// </summary>
    /// <typeparam name="T">Value's type, 值的类型</typeparam>
    public interface IUDVAnimValue<T> : IUDVValue<T>, IUDVAnimValue
    {
        /// <summary>
        /// From
        /// 
        /// 自
        /// </summary>
        T From { get; set; }

        /// <summary>
        /// To
        /// 
        /// 至
        /// </summary>
        T To { get; set; }

        /// <summary>
        /// Step
        /// 
        /// 每步增值
        /// </summary>
        T Step { get; set; }
    }
}
