namespace Draverio.Common.UI.Tendencies
{
    /// <summary>
    /// Handler for key point moving events, taking a sender and its event args.
    /// </summary>
    public delegate void MTendencyKeyPointMovingEventHandler(
    object sender, UI.Tendencies.MTendencyKeyPointMovingEventArgs e);
}
