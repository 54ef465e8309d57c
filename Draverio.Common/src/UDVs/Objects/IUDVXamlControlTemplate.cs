/*
 * Exposes a WPF ControlTemplate as a keyed UDV XAML object.
 */
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
    public interface IUDVXamlControlTemplate : IUDVXamlObject
    {
        ControlTemplate Template { get; }
    }
}
