using System;
using Draverio.Common;

namespace Draverio.Translators.XD
{
    /// <summary>
    /// Reads a project file of the other tool into an XDProject: its ladders, then which
    /// instructions use each register. The layout of that file is not known to this program, so
    /// reading the ladders refuses it.
    /// </summary>
    public class XDTranslator : IDisposable
    {
        private string filename;

        public XDTranslator(string _filename)
        {
            filename = _filename;
        }

        public string FileName { get { return filename; } }

        public void Dispose()
        {
            filename = null;
        }

        /// <exception cref="NotSupportedException">The file layout is not known.</exception>
        public XDProject Translate(IProjectWritableProgress prog)
        {
            XDProject project = new XDProject();
            ReadLadders(project);
            project.GatherInteracts();
            return project;
        }

        protected void ReadLadders(XDProject project)
        {
            throw new NotSupportedException(string.Format("{0}: the layout of this project file is not known.", filename));
        }
    }
}
