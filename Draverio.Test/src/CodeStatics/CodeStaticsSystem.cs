/*
 * Builds a line-count tree for a path and then fills in the counts. The constructor walks the path
 * recursively, creating a node for every folder and for each file whose name ends with one of the
 * given extensions, and keeps the file nodes in a flat list. Execute counts each listed file
 * through the native GetLineNumber, stores the result on the node so totals roll up to its
 * folders, and posts a background-priority update to the window's dispatcher that shows the
 * current file and refreshes labels along its parent chain.
 */
using Draverio.Common;
using Draverio.Common.UI.TreeViews;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;

namespace Draverio.Test.CodeStatics
{
    public class CodeStaticsSystem
    {
        private CodeStaticsWindow parent;
        private string filename;
        private List<string> exts;
        private MTreeCore roottree;
        private CodeStaticsFile rootfile;
        /// <summary>
        /// File nodes in discovery order; folders are not listed because only files are counted.
        /// </summary>
        private List<CodeStaticsFile> list;
        /// <summary>
        /// Native line counter that takes an ANSI path and returns the count stored on the file
        /// node.
        /// </summary>
        [DllImport("quickreader.dll", CharSet = CharSet.Ansi)]
        private static extern int GetLineNumber(string filename);
        public CodeStaticsSystem(CodeStaticsWindow _parent, string _filename, IEnumerable<string> _exts, MTreeCore _roottree)
        {
            this.parent = _parent;
            this.filename = _filename;
            this.exts = _exts.ToList();
            this.roottree = _roottree;
            this.list = new List<CodeStaticsFile>();
            this.rootfile = _Create(null, _filename);
        }
        public CodeStaticsWindow Parent
        {
            get
            {
                return parent;
            }
        }
        public string Filename
        {
            get
            {
                return filename;
            }
        }
        public IList<string> Exts
        {
            get
            {
                return exts;
            }
        }
        public MTreeCore RootTree
        {
            get
            {
                return roottree;
            }
        }
        public CodeStaticsFile RootFile
        {
            get
            {
                return this.rootfile;
            }
        }
        /// <summary>
        /// Returns null for a file whose extension is not listed and for a path that is neither a
        /// file nor a folder, so the root is null when the starting path is missing or filtered
        /// out.
        /// </summary>
        protected CodeStaticsFile _Create(CodeStaticsFile _parent, string _filename)
        {
            bool isfile = File.Exists(_filename);
            bool isdir = Directory.Exists(_filename);
            CodeStaticsFile selffile = null;
            if (isfile)
            {
                bool available = false;
                // Extensions are matched as case-insensitive name suffixes, so .cs matches
                // Main.CS.
                foreach (string ext in this.exts)
                {
                    if(_filename.EndsWith(ext, StringComparison.CurrentCultureIgnoreCase))
                    {
                        available = true;
                    }
                }
                if (available)
                {
                    if (_parent != null)
                    {
                        selffile = new CodeStaticsFile(_parent, _filename, isfile);
                    }
                    else
                    {
                        selffile = new CodeStaticsFile(this.roottree, _filename, isfile);
                    }
                    this.list.Add(selffile);
                }
            }
            else if (isdir)
            {
                // Folders are always added, even when nothing under them matches.
                if (_parent != null)
                {
                    selffile = new CodeStaticsFile(_parent, _filename, isfile);
                }
                else
                {
                    selffile = new CodeStaticsFile(this.roottree, _filename, isfile);
                }
                string[] entries;
                // An unreadable folder keeps its node but is treated as empty, so the walk
                // continues with its siblings.
                try
                {
                    entries = Directory.GetFileSystemEntries(_filename);
                }
                catch (UnauthorizedAccessException)
                {
                    entries = new string[0];
                }
                foreach (string subfilename in entries)
                {
                    _Create(selffile, subfilename);
                }
            }
            return selffile;
        }
        public void Execute()
        {
            // Runs on the caller's thread: counting happens here, and only the display update is
            // posted to the UI thread.
            for (int i = 0; i < list.Count(); i++)
            {
                CodeStaticsFile file = list[i];
                if (file.IsFile)
                {
                    if (File.Exists(file.Filename))
                    {
                        int num = GetLineNumber(file.Filename);
                        file.LineNumber = num;
                        // Background priority lets input and rendering run ahead of these updates,
                        // and the loop does not wait for them.
                        this.parent.Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            this.parent.TL_Now.Text = file.Filename;
                            // Each ancestor's Header changed along with this count, so every node
                            // up to the root is refreshed.
                            for (CodeStaticsFile self = file; self != null; self = self.Parent)
                            {
                                self.IvProp("Header");
                            }
                        }), DispatcherPriority.Background);
                    }
                }
            }
        }
    }
}
