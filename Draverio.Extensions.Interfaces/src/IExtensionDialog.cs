/*
 * Dialog passed to IAppOperation.ShowDialog, with a per-culture title and Yes and No routed
 * events.
 */
using System.Windows;
using System.Globalization;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionDialog
    {
        string GetTitle(CultureInfo ci);

        event RoutedEventHandler Yes;

        event RoutedEventHandler No;
    }
}
