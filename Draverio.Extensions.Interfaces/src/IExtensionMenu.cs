/*
 * Tree-shaped menu entry returned by IExtension.GetMenus: a command plus child IExtensionMenu
 * entries.
 */
using System.Collections.Generic;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionMenu
    {
        Enum_ExtensionMenu E { get;}

        IExtensionCommand Command { get; }

        IEnumerable<IExtensionMenu> Children { get; }

    }
}
