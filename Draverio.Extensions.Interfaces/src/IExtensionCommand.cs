/*
 * Extends WPF ICommand with an icon, a name, full name and description that each take a
 * CultureInfo, and IsUsed and IsGroup flags.
 */
using System.Windows.Media;
using System.Globalization;
using System.Windows.Input;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionCommand : ICommand
    {
        ImageSource Icon { get; }

        string GetName(CultureInfo ci);

        string GetFullName(CultureInfo ci);

        string GetDescription(CultureInfo ci);


        bool IsUsed { get; }

        bool IsGroup { get; }

    }
}
