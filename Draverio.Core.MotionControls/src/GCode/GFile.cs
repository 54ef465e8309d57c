/*
 * Wraps one G-code file on disk with its name and tree path. It also holds a GProgram built
 * against the application's current MC and given the file's path. Disposing the wrapper disposes
 * the program and clears the reference.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.GCode;
using Draverio.GCode;
using System;

namespace Draverio.Core.MotionControls.GCode
{
   public class GFile :IGFile, IDisposable
    {
        string filename;
        string name;
        string treepath;
        IGProgram core;

        public GFile(string _filename, string _treepath)
        {
            filename = _filename;
            // Name keeps the extension, while the tree path drops it.
            name = System.IO.Path.GetFileName(filename);
            treepath = _treepath;
            // If App.MC.Pro is null, null is passed to the program.
            core = new GProgram(App.MC.Pro?.MC);
            core.Filename = filename;
        }
        public void Dispose()
        {
            ((IDisposable)core)?.Dispose();
            // After Dispose, Core returns null.
            core = null;
        } 

        public override string ToString() { return Name; }
        public string Filename { get { return filename; } }
        public string Name { get { return name; } }
        public string TreePath { get { return treepath; } }
        public IGProgram Core { get { return core; } }
    }
}
