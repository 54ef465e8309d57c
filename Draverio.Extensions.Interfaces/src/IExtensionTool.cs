/*
 * Tool tree node returned by IExtension.GetTools, with a command, child tools, an IsShowName flag
 * and a show name that takes a CultureInfo.
 */
using System.Collections.Generic;
using System.Windows;
using System.Globalization;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionTool
    {
        Enum_ExtensionTool E { get; }

        IExtensionCommand Command { get; }

        bool IsShowName { get; }

        IEnumerable<IExtensionTool> Children { get; }

        string GetShowName(CultureInfo ci);
    }
}
