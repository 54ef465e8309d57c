namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// Lays out the cells of an SFC chart for its view.
    /// </summary>
    public interface ISfcScanner
    {
    }
}
