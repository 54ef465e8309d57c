/*
 * Tracks a search for uses of values of one base type, as a count, a finished tally and the
 * targeted base type.
 */
using Draverio.Common;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Progresses
{
    public class FindUsedProgress : IProjectProgress
    {
        /// <summary>
        /// The target base type is stored for callers; the percentage ignores it.
        /// </summary>
        private Enum_IValBaseType targetedbase;
        private int count;
        private int finished;

        public FindUsedProgress()
        {

        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_Finding;
        }

        public Enum_IValBaseType TargetedBase
        {
            get
            {
                return targetedbase;
            }
            set
            {
                targetedbase = value;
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
            if (count == 0)
            {
                return 0;
            }
            // Finished over count as a percentage, for example 3 of 12 gives 25; the result is 0
            // when count is 0.
            return finished * 100.0 / count;
        }
    }
}
