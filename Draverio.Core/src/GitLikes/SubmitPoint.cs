/*
 * Holds a time point with a list of per-page byte buffers and a list of bool flags, both exposed
 * as mutable lists without setters.
 */
using System.Collections.Generic;

namespace Draverio.Core.GitLikes
{
    public class SubmitPoint
    {
        private List<byte[]> pagedatas = new List<byte[]>();
        private List<bool> pagediffs = new List<bool>();

        private int timepoint;

        public int TimePoint { get { return timepoint; } set { timepoint = value; } }
        public List<byte[]> PageDatas { get { return pagedatas; } }
        public List<bool> PageDiffs { get { return pagediffs; } }
    }
}
