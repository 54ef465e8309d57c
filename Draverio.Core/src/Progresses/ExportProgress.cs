/*
 * Reports export progress in two phases, exporting and zipping, plus a stage value of
 * Enum_ExportProgress that callers set.
 */
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class ExportProgress : IProjectProgress
    {
        /// <summary>
        /// Stage marker only; GetValue does not read it.
        /// </summary>
        private Enum_ExportProgress e;
        private int exportcount;
        private int exportfinished;
        private int zipcount;
        private int zipfinished;

        /// <summary>
        /// The export counters are zeroed explicitly, while the zip counters and the stage keep
        /// their field defaults, which are also zero.
        /// </summary>
        public ExportProgress()
        {
            exportcount = 0;
            exportfinished = 0;
        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_ExportProgram;
        }

        public Enum_ExportProgress E
        {
            get
            {
                return e;
            }
            set
            {
                e = value;
            }
        }

        public int ExportCount
        {
            get
            {
                return exportcount;
            }
            set
            {
                exportcount = value;
            }
        }

        public int ExportFinished
        {
            get
            {
                return exportfinished;
            }
            set
            {
                exportfinished = value;
            }
        }

        public int ZipCount
        {
            get
            {
                return zipcount;
            }
            set
            {
                zipcount = value;
            }
        }

        public int ZipFinished
        {
            get
            {
                return zipfinished;
            }
            set
            {
                zipfinished = value;
            }
        }

        public double GetValue()
        {
            // Export and zip items count equally in one pool. For example, 4 of 4 exported and 2
            // of 6 zipped give 6 of 10, which is 60 percent. Before either count is set, the
            // result is 0.
            int total = exportcount + zipcount;
            if (total == 0)
            {
                return 0;
            }
            return (exportfinished + zipfinished) * 100.0 / total;
        }
    }
}
