using System;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 事件
    /// </summary>
    public enum UDVWpfEvent
    {
        /// <summary>
        /// 界面更新
        /// </summary>
        Update,

        /// <summary>
        /// 数值改变中
        /// </summary>
        ValueChanging,

        /// <summary>
        /// 数值改变完成
        /// </summary>
        ValueChanged,
    }

    /// <summary>
    /// 控制块的事件Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void UDVWpfEventHandler(Object sender, UDVWpfEventArgs e);
}
