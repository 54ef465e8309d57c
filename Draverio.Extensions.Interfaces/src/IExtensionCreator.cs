/*
 * Factory for extensions: CreateExtension returns a new one and OpenFile returns one for a file
 * name. GetProjectFileExtensions lists project file extensions, each described per culture by
 * GetProjectFileDescription, and GetCommands lists commands.
 */
using System.Collections.Generic;
using Draverio.UDVs.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionCreator
    {
        IExtension CreateExtension();

        IExtension OpenFile(string filename);

        IList<IExtensionCommand> GetCommands();

        IEnumerable<string> GetProjectFileExtensions();

        string GetProjectFileDescription(string ext, CultureInfo ci);
    }
}
