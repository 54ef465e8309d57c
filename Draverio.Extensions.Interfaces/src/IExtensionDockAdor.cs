/*
 * Dock item passed to IAppOperation.ShowAdornator: an integer DockID, plus a header object and an
 * icon that each take a CultureInfo.
 */
using System.Windows.Media;
using System.Windows;
using System.Globalization;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionDockAdor
    {
        int DockID { get; }

        object GetHeader(CultureInfo ci);

        ImageSource GetIcon(CultureInfo ci);
    }
}
