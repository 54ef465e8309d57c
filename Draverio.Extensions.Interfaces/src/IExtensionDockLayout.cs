/*
 * Dock layout exposing only a FileName; returned by IExtension.GetDockLayouts and passed to
 * IAppOperation.SetLayout.
 */
namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionDockLayout
    {
        string FileName { get; }

    }
}
