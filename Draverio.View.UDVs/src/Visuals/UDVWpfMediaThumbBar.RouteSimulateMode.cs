using System;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 模拟模式
    /// </summary>
    public enum Enum_RouteSimulateMode
    {
        /// <summary>
        /// 不进行虚拟执行
        /// </summary>
        None,

        /// <summary>
        /// 当路劲类型为 GCode 时，进行 GCode 执行数据推送
        /// </summary>
        GCode,

        /// <summary>
        /// 当路劲类型为 Jog 时，进行 Jog 执行数据推送
        /// </summary>
        Jog,

        /// <summary>
        /// 当路劲类型为 Theme 时，进行 Theme 执行数据推送
        /// </summary>
        Theme,
    }
}
