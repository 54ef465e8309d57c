using System;

namespace Draverio.Dock
{
    /// <summary>
    /// 停靠事件处理类
    /// </summary>
    /// <param name="sender">发送者</param>
    /// <param name="e">参数</param>
    public delegate void MDockEventHandler(Object sender, MDockEventArgs e);
}
