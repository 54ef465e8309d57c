namespace Draverio.Common.UDVs.Visuals
{
    /// <summary>
    /// The WPF control that shows one UDV object (022's UDVWpfControl). Nothing calls through it.
    /// </summary>
    public interface IUDVWpfControl
    {
    }
}
