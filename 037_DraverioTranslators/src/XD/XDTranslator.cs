using System;
using Draverio.Common;

namespace Draverio.Translators.XD
{
    /// <summary>
    /// Reads a project file of the other tool into an XDProject. The layout of that file is not
    /// known to this program, so Translate refuses it; the model, the register gathering and the
    /// remap that follow are complete.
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

        /// <exception cref="NotSupportedException">Always: the file layout is not known.</exception>
        public XDProject Translate(IProjectWritableProgress prog)
        {
            throw new NotSupportedException(string.Format("{0}: the layout of this project file is not known.", filename));
        }
    }
}
