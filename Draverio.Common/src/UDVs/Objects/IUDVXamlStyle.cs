/*
 * Keyed XAML object holding a WPF Style, written System.Windows.Style because only
 * System.Windows.Controls is imported here.
 */
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
    public interface IUDVXamlStyle : IUDVXamlObject
    {
        System.Windows.Style Style { get; }
    }
}
