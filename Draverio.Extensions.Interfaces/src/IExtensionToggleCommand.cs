/*
 * Command that adds an IsChecked state to the IExtensionCommand members.
 */
namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionToggleCommand:IExtensionCommand
    {
        bool IsChecked { get; }

    }
}
