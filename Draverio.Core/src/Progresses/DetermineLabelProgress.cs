/*
 * Holds the task that determines labels, together with its count and finished tally, and reports
 * finished over count as a percentage.
 */
using System.Threading.Tasks;
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Progresses
{
    /// <summary>
    /// No ToString override is declared, so the text is the type's full name from object.ToString.
    /// </summary>
    public class DetermineLabelProgress : IProjectProgress
    {
        private IDetermineLabelTask task;
        private int count;
        private int finished;

        public DetermineLabelProgress()
        {

        }

        public IDetermineLabelTask Task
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

        public double GetValue()
        {
            // A zero count gives 0, so the percentage never divides by zero; for example, 7 of 28
            // gives 25.
            if (count == 0)
            {
                return 0;
            }
            return finished * 100.0 / count;
        }
    }
}
