/*
 * Keeps the local G-code files loaded for a project, and a separate list of remote file entries.
 * LoadLocal clears the current files and walks a file or directory tree recursively. It adds each
 * existing ".nc" file as a GFile, tagged with a dotted tree path built from folder names. It then
 * raises FileChanged once for everything it added. ClearFiles raises a Remove notification before
 * disposing the removed files.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.GCode;
using Draverio.GCode;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace Draverio.Core.MotionControls.GCode
{
    public class GCodeCollection : IGCodeCollection, IDisposable
    {
        ProjectMC parent;
        List<GFile> files;
        List<GRemoteFile> remotefiles;

        public GCodeCollection(ProjectMC _parent)
        {
            parent = _parent;
            files = new List<GFile>();
            remotefiles = new List<GRemoteFile>();
        }

        public void Dispose()
        {
            // The files are disposed while the list still holds them; only then are both lists
            // emptied.
            files.Dispose();
            files.Clear();
            remotefiles.Clear();

            parent = null;
        }
        public ProjectMC Parent { get { return parent; } }
        IProjectMC IGCodeCollection.Parent { get { return Parent; } }

        public IList<GFile> Files { get { return files; } }
        IEnumerable<IGFile> IGCodeCollection.Files { get { return Files; } }
        public int FileCount { get { return Files.Count; } }

        public IList<GRemoteFile> RemoteFiles { get { return remotefiles; } }
        IEnumerable<IGRemoteFile> IGCodeCollection.RemoteFiles { get { return RemoteFiles; } }
        public int RemoteFileCount { get { return RemoteFiles.Count; } }

        public IGFile GetFile(int id)
        {
            // An out-of-range id returns null instead of throwing.
            if (id < 0 || id >= FileCount) return null;
            return files[id];
        }

        public IGRemoteFile GetRemoteFile(int id)
        {
            if (id < 0 || id >= RemoteFileCount) return null;
            return remotefiles[id];
        }

        public void ClearFiles()
        {
            // The copy is taken before clearing, so the event can report the removed files and
            // they can still be disposed afterwards.
            GFile[] arr = files.ToArray();
            files.Clear();

            FileChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, arr));
            // Disposal follows the event, so handlers still see the files before they are
            // disposed.
            arr.Dispose();
        }

        public void LoadLocal(string filename)
        {
            // Loading replaces the current files rather than appending to them.
            this.ClearFiles();
            LoadLocal(filename, string.Empty);
            // One Add event covers all files found; if none are found, it carries an empty array.
            FileChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, files.ToArray()));
        }
        protected void LoadLocal(string filename, string treepath)
        {
            if (Directory.Exists(filename))
            {
                foreach (string path in Directory.GetFileSystemEntries(filename))
                {
                    if (path.EndsWith(".") || path.EndsWith("..")) continue;
                    // Example: loading folder "jobs" that holds "parts/bracket.nc" gives "parts"
                    // the tree "parts" and the file the tree "parts.bracket". The root folder's
                    // own name is never included.
                    string tree = string.IsNullOrEmpty(treepath) ? Path.GetFileNameWithoutExtension(path) : string.Format("{0}.{1}", treepath, Path.GetFileNameWithoutExtension(path));
                    LoadLocal(path, tree);
                }
            }
            else if (filename.EndsWith(".nc", StringComparison.CurrentCultureIgnoreCase))
            {
                // A missing ".nc" path is skipped silently.
                if (!File.Exists(filename)) return;
                GFile file = new GFile(filename, treepath);
                files.Add(file);
            }
        }

        public event NotifyCollectionChangedEventHandler FileChanged; 
        public event NotifyCollectionChangedEventHandler RemoteFileChanged;

    }
}
