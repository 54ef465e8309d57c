/*
 * Holds the library catalogue: directories and installed libraries keyed by string, a folder list,
 * and a Guid-to-folder index that RebuildGuidAndFolders regenerates.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.Programs.CodeSys.Libraries.Compiled
{
    public interface ICsLibraryResources
    {
        IDictionary<string, string> FileDirOfLibs { get; }

        IDictionary<string, ICsCompiledLibrary> Installeds { get; }

        IList<CsLibraryResourcesFolder> Folders { get; }

        IDictionary<Guid, CsLibraryResourcesFolder> GuidAndFolders { get; }

        void RebuildGuidAndFolders();

    }
}
