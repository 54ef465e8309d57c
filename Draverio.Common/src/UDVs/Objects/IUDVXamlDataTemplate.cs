/*
 * Wraps a WPF DataTemplate; unlike the control template and style wrappers, it doesn't extend
 * IUDVXamlObject and has no Key.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
    public interface IUDVXamlDataTemplate
    {
        DataTemplate Template { get; }
    }
}
