using System.Collections.Generic;
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Alerts;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV alert scroll
    /// 
    /// UDV 报警滚动
    /// </summary>
    public interface IUDVAlertScroll : IUDVObject, IQObserveList<IUDVAlertScrollItem>
    {
        /// <summary>
        /// The template of item showed, the value of 'Content' will be replaced by unshifted alert item one by one at execution time
        /// 
        /// 显示用的的项目的模板，在运行时每个位移出的报警项目依次替换'Content'的值
        /// </summary>
        IUDVContentControl ItemTemplate { get; set; }

        /// <summary>
        /// The template of text item showed, the value of 'Content' will be replaced by unshifted alert item one by one at execution time
        /// 
        /// 显示用的的文本项目的模板，在运行时每个位移出的报警项目依次替换'Content'的值
        /// </summary>
        IUDVTextItem TextTemplate { get; set; }

        /// <summary>
        /// The alerts
        /// 
        /// 显示的报警项目
        /// </summary>
        IList<IUDVAlertBase> Alerts { get; }

        /// <summary>
        /// Velocity
        /// 
        /// 速度
        /// </summary>
        int Velocity { get; set; }

        /// <summary>
        /// Scroll direction
        /// 
        /// 滚动方向
        /// </summary>
        Enum_UDVAlertScrollDirection Direction { get; set; }

        /// <summary>
        /// Scroll order
        /// 
        /// 滚动项目的次序
        /// </summary>
        Enum_UDVAlertScrollOrder Order { get; set; }
    }
}
