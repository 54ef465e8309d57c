/*
 * Reports import progress in two phases, unzipping and importing, with a stage value typed
 * Enum_ExportProgress and an ImportAsOne flag.
 */
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class ImportProgress : IProjectProgress
    {
        /// <summary>
        /// This uses the export stage enum, and GetValue does not read it.
        /// </summary>
        private Enum_ExportProgress e;
        private int importcount;
        private int importfinished;
        /// <summary>
        /// ImportAsOne is stored only and does not change the percentage.
        /// </summary>
        private bool importasone;
        private int unzipcount;
        private int unzipfinished;

        /// <summary>
        /// The import counters are zeroed here, while the unzip counters, the flag and the stage
        /// keep their zero defaults.
        /// </summary>
        public ImportProgress()
        {
            importcount = 0;
            importfinished = 0;
        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_ImportProgram;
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

        public int ImportCount
        {
            get
            {
                return importcount;
            }
            set
            {
                importcount = value;
            }
        }

        public int ImportFinished
        {
            get
            {
                return importfinished;
            }
            set
            {
                importfinished = value;
            }
        }

        public bool ImportAsOne
        {
            get
            {
                return importasone;
            }
            set
            {
                importasone = value;
            }
        }

        public int UnzipCount
        {
            get
            {
                return unzipcount;
            }
            set
            {
                unzipcount = value;
            }
        }

        public int UnzipFinished
        {
            get
            {
                return unzipfinished;
            }
            set
            {
                unzipfinished = value;
            }
        }

        public double GetValue()
        {
            // Import and unzip items are pooled. For example, 5 of 5 unzipped and 1 of 5 imported
            // give 6 of 10, which is 60 percent. With both counts at 0 the result is 0.
            int total = importcount + unzipcount;
            if (total == 0)
            {
                return 0;
            }
            return (importfinished + unzipfinished) * 100.0 / total;
        }
    }
}
