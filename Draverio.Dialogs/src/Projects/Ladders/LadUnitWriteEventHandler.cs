namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// 写入、强制、取消强制梯形图单元后触发的事件行为函数包装
    /// </summary>
    public delegate void LadUnitWriteEventHandler(object sender, LadUnitWriteEventArgs e);
}
