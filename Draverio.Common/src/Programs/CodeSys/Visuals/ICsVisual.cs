namespace Draverio.Common.Programs.CodeSys.Visuals
{
    /// <summary>
    /// A visualization screen of a CodeSys project or library.
    /// </summary>
    public interface ICsVisual
    {
    }
}
