namespace Draverio.Common.UI.Tendencies
{
    /// <summary>
    /// Handler for tendency block events, taking a sender and its event args.
    /// </summary>
    public delegate void MTendencyBlockEventHandler(
    object sender, UI.Tendencies.MTendencyBlockEventArgs e);
}
