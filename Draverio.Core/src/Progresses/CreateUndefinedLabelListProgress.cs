/*
 * Counts progress while a list of undefined labels is built, and collects those labels in a sorted
 * set.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class CreateUndefinedLabelListProgress : IProjectProgress
    {
        private int count;
        private int finished;
        /// <summary>
        /// The sorted set drops duplicate labels and keeps the rest in default string order, so the
        /// list comes out ordered without a sort step.
        /// </summary>
        private SortedSet<string> results = new SortedSet<string>();

        public CreateUndefinedLabelListProgress()
        {

        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_CreateingUndefinedLabelList;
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

        public SortedSet<string> Results
        {
            get
            {
                return results;
            }
        }

        public double GetValue()
        {
            if (count == 0)
            {
                return 0;
            }
            // Finished over count as a percentage, or 0 when count is 0.
            return finished * 100.0 / count;
        }
    }
}
