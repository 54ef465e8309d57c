/*
 * Describes one extension package for IExtensionManager: file path, entry name, name, description,
 * icon, a list of DLL entry strings and the IExtensionCreator list it holds.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionPreloadInfo
    {

        string FilePath { get; }

        string EntryName { get; }


        string Name { get; }

        string Description { get; }

        ImageSource Icon { get; }


        IList<string> DllEntries { get; }

        IList<IExtensionCreator> Creators { get; }

    }
}
