/*
 * Declares a disposable container with two parallel sets of files for a project: local G-code
 * files and remote files. Each set has a count, an enumeration, a lookup by integer id and its own
 * collection-changed event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGCodeCollection : IDisposable
    {
        IProjectMC Parent { get; }
        int FileCount { get; }
        IEnumerable<IGFile> Files { get; }
        IGFile GetFile(int id);
        event NotifyCollectionChangedEventHandler FileChanged;

        int RemoteFileCount { get; }
        IEnumerable<IGRemoteFile> RemoteFiles { get; }
        IGRemoteFile GetRemoteFile(int id);
        event NotifyCollectionChangedEventHandler RemoteFileChanged;
    }
}
