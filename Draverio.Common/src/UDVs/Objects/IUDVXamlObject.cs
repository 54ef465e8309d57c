/*
 * Base for XAML resources reachable by a string Key, the value IUDVXamlResources.GetObject looks
 * up.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
    public interface IUDVXamlObject
    {
        string Key { get; }
    }
}
