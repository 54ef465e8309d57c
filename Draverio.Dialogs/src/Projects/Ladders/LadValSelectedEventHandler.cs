namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// [委托]触发元件变量选择框触发后响应的函数
    /// </summary>
    public delegate void LadValSelectedEventHandler(object sender, LadValSelectedEventArgs e);
}
