/*
 * Holds the state of a replace: the running task, a count and finished tally, and a LabelOnly
 * flag, with finished over count as the percentage.
 */
using System.Threading.Tasks;
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Mains.Finds;

namespace Draverio.Core.Progresses
{
    /// <summary>
    /// No constructor is declared, so the default one leaves every field zero, false or null.
    /// </summary>
    public class ReplaceProgress : IProjectProgress
    {
        private IReplaceTask task;
        private int count;
        private int finished;
        /// <summary>
        /// LabelOnly is stored for callers; GetValue does not read it.
        /// </summary>
        private bool labelonly;

        public override string ToString()
        {
            return Common.Properties.Resources.Message_Replacing;
        }

        public IReplaceTask Task
        {
            get
            {
                return task;
            }
            set
            {
                task = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        public int Finished
        {
            get
            {
                return finished;
            }
            set
            {
                finished = value;
            }
        }

        public bool LabelOnly
        {
            get
            {
                return labelonly;
            }
            set
            {
                labelonly = value;
            }
        }

        public double GetValue()
        {
            if (count == 0)
            {
                return 0;
            }
            // For example, 9 of 12 gives 75, and a count of 0 gives 0.
            return finished * 100.0 / count;
        }
    }
}
