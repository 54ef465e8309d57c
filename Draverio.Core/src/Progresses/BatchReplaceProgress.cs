/*
 * Holds the state of a batch replace run: the task being run, item and ladder counts, and a
 * finished tally. Progress is measured as finished replace items against the total.
 */
using Draverio.Common;
using Draverio.Common.Mains.Finds;

namespace Draverio.Core.Progresses
{
    public class BatchReplaceProgress : IProjectProgress
    {
        IBatchReplaceTask task;

        public IBatchReplaceTask Task { get { return this.task; } set { this.task = value; } }
        
        int replaceitemcount;

        public int ReplaceItemCount { get { return this.replaceitemcount; } set { this.replaceitemcount = value; } }

        int laddercount;

        public int LadderCount { get { return this.laddercount; } set { this.laddercount = value; } }

        int ladcount;

        public int LadCount { get { return ladcount; } set { this.ladcount = value; } }

        int finished;

        public int Finished { get { return this.finished; } set { this.finished = value; } }

        public double GetValue()
        {
            // The percentage uses only Finished over ReplaceItemCount. Zero items reports 0, and 7
            // of 28 gives 25.
            if (this.replaceitemcount == 0)
                return 0;
            return this.finished * 100d / this.replaceitemcount;
        }
    }
}
