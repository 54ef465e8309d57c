/*
 * Tracks a library import from a named file in a byte phase and a text phase, which are pooled by
 * length for the percentage. It implements IProjectProgress directly rather than deriving from
 * LoadProgress.
 */
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class LibraryImportProgress : IProjectProgress
    {
        /// <summary>
        /// The file name is stored for callers and plays no part in GetValue.
        /// </summary>
        private string filename;
        private int byteloaded;
        private int bytelength;
        private int textloaded;
        private int textlength;

        public override string ToString()
        {
            return Common.Properties.Resources.Message_LibraryImporting;
        }

        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
            }
        }

        public int ByteLoaded
        {
            get
            {
                return byteloaded;
            }
            set
            {
                byteloaded = value;
            }
        }

        public int ByteLength
        {
            get
            {
                return bytelength;
            }
            set
            {
                bytelength = value;
            }
        }

        public int TextLoaded
        {
            get
            {
                return textloaded;
            }
            set
            {
                textloaded = value;
            }
        }

        public int TextLength
        {
            get
            {
                return textlength;
            }
            set
            {
                textlength = value;
            }
        }

        public double GetValue()
        {
            // For example, 500 of 500 bytes and 500 of 1500 text give 1000 of 2000, which is 50
            // percent. When both lengths are 0 the result is 0.
            int allloaded = byteloaded + textloaded;
            int alllength = bytelength + textlength;
            if (alllength == 0)
            {
                return 0;
            }
            return allloaded * 100.0 / alllength;
        }
    }
}
