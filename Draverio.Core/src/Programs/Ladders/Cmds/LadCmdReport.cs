/*
 * Collects what a command changed: flags ORed into E by each command's report step, and a list of
 * networks added at most once. IsNetModified is a simple membership test on that list. Dispose
 * only empties the list.
 */
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdReport : ILadCmdReport, IDisposable
    {
        private Enum_ILadCmdReport e;

        private List<ILadNet> nets;

        public LadCmdReport()
        {
            this.e = Enum_ILadCmdReport.None;
            this.nets = new List<ILadNet>();
        }

        public void Dispose()
        {
            this.nets.Clear();
        }

        public Enum_ILadCmdReport E
        {
            get => this.e;
            set => this.e = value;
        }

        /// <summary>
        /// Duplicate adds are ignored, so each network appears once; lookup is a linear search.
        /// </summary>
        public void Add(ILadNet _net)
        {
            if (!this.nets.Contains(_net))
            {
                this.nets.Add(_net);
            }
        }

        public bool IsNetModified(ILadNet _net)
        {
            return this.nets.Contains(_net);
        }
    }
}
