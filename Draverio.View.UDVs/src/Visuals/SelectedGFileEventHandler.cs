namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// G Code 选择事件Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void SelectedGFileEventHandler(object sender, SelectedGFileEventArgs e);
}
