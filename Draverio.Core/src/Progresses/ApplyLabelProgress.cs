/*
 * Tracks label application as a finished-out-of-count pair, and reports it as a percentage and a
 * localized status message.
 */
using Draverio.Common;
using Draverio.Common.Properties;

namespace Draverio.Core.Progresses
{
    public class ApplyLabelProgress : IProjectProgress
    {
        int count;

        public int Count { get { return this.count; } set { this.count = value; } }
        
        int finished;

        public int Finished { get { return this.finished; } set { this.finished = value; } }

        public double GetValue()
        {
            // A zero count reports 0 instead of dividing by zero. Otherwise, for example, 3
            // finished of 12 gives 25.
            if (this.count == 0)
                return 0;
            return this.finished * 100d / this.count;
        }

        public override string ToString()
        {
            return Resources.Message_ApplyingLabel;
        }
    }
}
