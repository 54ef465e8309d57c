/*
 * Tracks subroutine creation as a finished count against a total, a success flag and a dictionary
 * of creation records keyed by ladder.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Progresses
{
    public class CreateSubroutineProgress : IProjectProgress
    {
        private int total;
        private int finished;
        private bool issuccess;
        /// <summary>
        /// Keyed by ladder, so each ladder holds at most one creation record. The dictionary is
        /// created with the object and handed out as is, so callers fill it directly.
        /// </summary>
        private Dictionary<ILad, ILadExSubCreate> subcreates = new Dictionary<ILad, ILadExSubCreate>();

        public CreateSubroutineProgress()
        {

        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_CreateSubroutine;
        }

        public int Total
        {
            get
            {
                return total;
            }
            set
            {
                total = value;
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

        public bool IsSuccess
        {
            get
            {
                return issuccess;
            }
            set
            {
                issuccess = value;
            }
        }

        public IDictionary<ILad, ILadExSubCreate> SubCreates
        {
            get
            {
                return subcreates;
            }
        }

        public double GetValue()
        {
            if (total == 0)
            {
                return 0;
            }
            // For example, 3 finished of 12 gives 25, and a total of 0 gives 0 instead of
            // dividing.
            return finished * 100.0 / total;
        }
    }
}
