namespace Draverio.Common.UI.Tendencies
{
    /// <summary>
    /// Handler for tendency core events, taking a sender and its event args.
    /// </summary>
    public delegate void MTendencyCoreEventHandler(
       object sender, UI.Tendencies.MTendencyCoreEventArgs e);
}
